using System.Security.Cryptography;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Holds one entry for each of the 256 possible byte values.
    /// </summary>
    public class BY_AesOperation
    {   
        // Placeholder table; supply the real 256-byte values.
        public static byte[] gXorTable = new byte[256];
    }

}
