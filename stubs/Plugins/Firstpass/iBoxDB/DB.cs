// Stand-in for iBoxDB's local database: each table's rows kept by key in an XML file under the root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace iBoxDB.LocalServer
{
    public class DB
    {
        static string root;
        readonly string dir;
        readonly Config config = new Config();

        public static void Root(string path) { root = path; }

        public DB(long address, string path) { dir = Path.Combine(root, "db" + address); }

        public Config GetConfig() { return config; }

        public void MinConfig() { }

        public AutoBox Open(int unused)
        {
            Directory.CreateDirectory(dir);
            return new AutoBox { dir = dir, tables = config.tables };
        }

        public class Config
        {
            internal readonly Dictionary<string, Tuple<Type, string>> tables = new Dictionary<string, Tuple<Type, string>>();

            /// <summary>
            /// Takes one key member here, while iBoxDB's EnsureTable accepts several key names for
            /// a composite key; Delete likewise reads only key[0].
            /// </summary>
            public void EnsureTable<T>(string table, string key) { tables[table] = Tuple.Create(typeof(T), key); }
        }

        public class AutoBox
        {
            internal string dir;
            internal Dictionary<string, Tuple<Type, string>> tables;

            // Only "from <table>" is understood: every row, in key order.
            public IEnumerable<T> Select<T>(string ql)
            {
                var table = ql.Trim().Split(' ').Last();
                return Load(table).OrderBy(r => Key(table, r)).Cast<T>().ToList();
            }

            public bool Insert<T>(string table, T[] rows)
            {
                var all = Load(table);
                if (rows.Any(r => all.Any(a => Equals(Key(table, a), Key(table, r))))) return false;
                all.AddRange(rows.Cast<object>());
                Save(table, all);
                return true;
            }

            public bool Update<T>(string table, T[] rows)
            {
                var all = Load(table);
                foreach (var r in rows)
                {
                    int i = all.FindIndex(a => Equals(Key(table, a), Key(table, r)));
                    if (i < 0) return false;
                    all[i] = r;
                }
                Save(table, all);
                return true;
            }

            public bool Delete(string table, object[] key)
            {
                var all = Load(table);
                int n = all.RemoveAll(a => { var k = Key(table, a); return Equals(k, Convert.ChangeType(key[0], k.GetType())); });
                Save(table, all);
                return n > 0;
            }

            // Increments the counter kept for this position and returns it.
            public long Id(byte pos, long step, bool unused)
            {
                var file = Path.Combine(dir, "id" + pos);
                long id = (File.Exists(file) ? long.Parse(File.ReadAllText(file)) : 0) + step;
                File.WriteAllText(file, id.ToString());
                return id;
            }

            object Key(string table, object row)
            {
                var t = tables[table];
                var f = t.Item1.GetField(t.Item2);
                return f != null ? f.GetValue(row) : t.Item1.GetProperty(t.Item2).GetValue(row, null);
            }

            string FileOf(string table) { return Path.Combine(dir, table + ".xml"); }

            XmlSerializer Xml(string table) { return new XmlSerializer(tables[table].Item1.MakeArrayType()); }

            List<object> Load(string table)
            {
                var file = FileOf(table);
                if (!File.Exists(file)) return new List<object>();
                using (var r = File.OpenRead(file))
                    return ((Array)Xml(table).Deserialize(r)).Cast<object>().ToList();
            }

            void Save(string table, List<object> rows)
            {
                var arr = Array.CreateInstance(tables[table].Item1, rows.Count);
                for (int i = 0; i < rows.Count; i++) arr.SetValue(rows[i], i);
                using (var w = File.Create(FileOf(table))) Xml(table).Serialize(w, arr);
            }
        }
    }
}
