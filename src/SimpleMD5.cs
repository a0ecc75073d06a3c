using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 of a block of bytes as 32 lower-case hex digits, as the version lists hold it.
/// </summary>
public class SimpleMD5
{
    public static string md5(byte[] data)
    {
        StringBuilder sb = new StringBuilder(32);
        foreach (byte b in MD5.HashData(data))
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
