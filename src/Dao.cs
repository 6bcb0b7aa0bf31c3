/*
 * Sets up a local iBoxDB database in the app's persistent data folder when Start first runs, with
 * a null Server as the guard. Other code reaches the database through Server and Box. The UserMeta
 * table is declared before the database is opened.
 */
using iBoxDB.LocalServer;
using UnityEngine;

public class Dao : Manager<Dao>
{
    public DB Server;
    public DB.AutoBox Box;

    private void Start()
    {
        if (Server == null)
        {
            Debug.Log(Application.persistentDataPath);
            // Root is set before the DB is built, so its files go under persistentDataPath.
            DB.Root(Application.persistentDataPath);
            Xamarin_IL2CPP_MakeSureClassesAreLinked();
            Server = new DB(3, string.Empty);
            InitServerTable();
            Server.MinConfig();
            // Tables are declared on the config before Open, keyed by ID.
            Box = Server.Open(0);
        }
    }

    private void InitServerTable()
    {
        Server.GetConfig().EnsureTable<UserMeta>(BoxTableNames.UserMetas, "ID");
    }


    private static void Xamarin_IL2CPP_MakeSureClassesAreLinked()
    {
        // Ticks is not zero at run time, so this body does not run and only references file and
        // thread types.
        if (System.DateTime.Now.Ticks == 0L)
        {
            System.IO.FileStream newStreamTypeInfo1 = new System.IO.FileStream("", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1);
            System.IO.FileStream newStreamTypeInfo2 = new System.IO.FileStream("", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1, false);
            System.IO.File.Delete(System.IO.FileAccess.ReadWrite.ToString());
            System.IO.File.Exists(System.IO.FileShare.ReadWrite.ToString());
            string.Intern(System.IO.FileOptions.None.ToString());
            System.Threading.Thread.Sleep(System.IO.FileMode.OpenOrCreate.GetHashCode());
        }
    }
}
