// Stand-in for the MiniJSON plug-in's global class: JSON text to Hashtable/ArrayList/double/string/bool and back.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public class MiniJSON
{
    static bool lastOk;

    public static object jsonDecode(string json) { return Decode(json, true, out lastOk); }

    public static string jsonEncode(object json)
    {
        var b = new StringBuilder();
        Encode(json, b);
        return b.ToString();
    }

    public static bool lastDecodeSuccessful() { return lastOk; }

    // Shared with UnityHTTP's JSON, which keeps whole numbers as int (long when larger) and fractions as float.
    internal static object Decode(string s, bool doubles, out bool ok)
    {
        ok = false;
        if (s == null) return null;
        try
        {
            int i = 0;
            var v = Value(s, ref i, doubles);
            Ws(s, ref i);
            ok = i == s.Length;
            return ok ? v : null;
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
        {
            return null;
        }
    }

    static void Ws(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

    static object Value(string s, ref int i, bool doubles)
    {
        Ws(s, ref i);
        char c = s[i];
        if (c == '{' || c == '[')
        {
            var h = new Hashtable();
            var a = new ArrayList();
            char end = c == '{' ? '}' : ']';
            i++;
            Ws(s, ref i);
            if (s[i] == end) { i++; return c == '{' ? (object)h : a; }
            while (true)
            {
                if (c == '{')
                {
                    Ws(s, ref i);
                    var k = Str(s, ref i);
                    Ws(s, ref i);
                    if (s[i++] != ':') throw new FormatException();
                    h[k] = Value(s, ref i, doubles);
                }
                else a.Add(Value(s, ref i, doubles));
                Ws(s, ref i);
                if (s[i] == end) { i++; return c == '{' ? (object)h : a; }
                if (s[i++] != ',') throw new FormatException();
            }
        }
        if (c == '"') return Str(s, ref i);
        foreach (var lit in new[] { "true", "false", "null" })
            if (string.CompareOrdinal(s, i, lit, 0, lit.Length) == 0) { i += lit.Length; return lit == "null" ? null : (object)(lit == "true"); }
        int st = i;
        while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
        var n = s.Substring(st, i - st);
        long l;
        if (!doubles && long.TryParse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
            return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
        var d = double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
        return doubles ? (object)d : (float)d;
    }

    static string Str(string s, ref int i)
    {
        if (s[i++] != '"') throw new FormatException();
        var b = new StringBuilder();
        for (char c; (c = s[i++]) != '"';)
        {
            if (c != '\\') { b.Append(c); continue; }
            c = s[i++];
            int k = "bfnrt".IndexOf(c);
            if (k >= 0) b.Append("\b\f\n\r\t"[k]);
            else if (c == 'u') { b.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; }
            else b.Append(c);
        }
        return b.ToString();
    }

    internal static void Encode(object o, StringBuilder b)
    {
        if (o == null) b.Append("null");
        else if (o is string || o is char || o is Enum) Quote(o.ToString(), b);
        else if (o is bool) b.Append((bool)o ? "true" : "false");
        else if (o is IDictionary)
        {
            b.Append('{');
            bool first = true;
            foreach (DictionaryEntry e in (IDictionary)o)
            {
                if (!first) b.Append(',');
                first = false;
                Quote(e.Key.ToString(), b);
                b.Append(':');
                Encode(e.Value, b);
            }
            b.Append('}');
        }
        else if (o is IEnumerable)
        {
            b.Append('[');
            bool first = true;
            foreach (var v in (IEnumerable)o)
            {
                if (!first) b.Append(',');
                first = false;
                Encode(v, b);
            }
            b.Append(']');
        }
        else if (o is IConvertible) b.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
        else Quote(o.ToString(), b);
    }

    static void Quote(string s, StringBuilder b)
    {
        b.Append('"');
        foreach (char c in s)
        {
            int k = "\"\\\b\f\n\r\t".IndexOf(c);
            if (k >= 0) b.Append('\\').Append("\"\\bfnrt"[k]);
            else if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
            else b.Append(c);
        }
        b.Append('"');
    }
}
