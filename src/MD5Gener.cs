using System.Security.Cryptography;
using System.Text;

public static class MD5Gener
{
    /// <summary>
    /// Hex MD5 digest (lower case) of the UTF-8 text.
    /// </summary>
    public static string Md5Sum(string text)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
