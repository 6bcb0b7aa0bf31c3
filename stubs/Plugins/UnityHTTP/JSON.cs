// Stand-in for UnityHTTP's JSON: Hashtable, ArrayList, string, bool; whole numbers as int (long when larger), fractions as float (CameraSwitcher casts them so).
public class JSON
{
    public static object JsonDecode(string json)
    {
        bool success = true;
        return JsonDecode(json, ref success);
    }

    // success is true when the whole text parsed.
    public static object JsonDecode(string json, ref bool success) { return MiniJSON.Decode(json, false, out success); }

    public static string JsonEncode(object json) { return MiniJSON.jsonEncode(json); }
}
