/*
 * Both overloads hash with a fresh MD5 instance and format the 16-byte digest through ToHex, which
 * gives 32 characters.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digests as lower-case hex.
/// </summary>
public static class Util
{
    public static string MD5File(string file)
    {
        // The stream and the hasher are both disposed whether hashing returns or throws.
        using (FileStream stream = File.OpenRead(file))
        using (MD5 md5 = MD5.Create())
        {
            return ToHex(md5.ComputeHash(stream));
        }
    }

    public static string MD5File(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            return ToHex(md5.ComputeHash(data));
        }
    }

    /// <summary>
    /// MD5 of the string's UTF-8 bytes.
    /// </summary>
    public static string MD5String(string str)
    {
        return MD5File(Encoding.UTF8.GetBytes(str));
    }

    private static string ToHex(byte[] hash)
    {
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            // x2 writes each byte as two lower-case hex digits with a leading zero, so 10 becomes
            // 0a.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
