/*
 * Each call builds its own Aes object from the key text and disposes of it, so calls share no
 * state. Key texts whose first 32 UTF-8 bytes match give the same key. Decrypt throws a
 * CryptographicException when the data is not whole blocks or its padding does not check out.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Utilities
{
    /// <summary>
    /// AES (256-bit key from the key text, zero padded; ECB, PKCS7) over whole messages.
    /// </summary>
    public class AESCrypt
    {
        private static Aes Create(string strKey)
        {
            byte[] key = new byte[32];
            byte[] text = Encoding.UTF8.GetBytes(strKey);
            Array.Copy(text, key, Math.Min(text.Length, key.Length));
            Aes aes = Aes.Create();
            aes.Key = key;
            return aes;
        }

        public static byte[] Encrypt(byte[] data, string strKey)
        {
            using (Aes aes = Create(strKey))
            {
                return aes.EncryptEcb(data, PaddingMode.PKCS7);
            }
        }

        public static byte[] Decrypt(byte[] data, string strKey)
        {
            using (Aes aes = Create(strKey))
            {
                return aes.DecryptEcb(data, PaddingMode.PKCS7);
            }
        }
    }
}
