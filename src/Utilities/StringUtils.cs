using System;
using System.Security.Cryptography;
using System.Text;

namespace Utilities
{
    /// <summary>Text helpers for the fixed-width strings of the network messages.</summary>
    public static class StringUtils
    {
        /// <summary>Cuts a fixed-width field at its first '\0' (null gives an empty string).</summary>
        public static string EraseZeroTail(this string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            int end = str.IndexOf('\0');
            return end < 0 ? str : str.Substring(0, end);
        }

        /// <summary>len bytes at offset as UTF-8 text, a leading byte order mark left out.</summary>
        public static string GetStringUtf8NoBom(byte[] bytes, int offset, int len)
        {
            if (len >= 3 && bytes[offset] == 0xEF && bytes[offset + 1] == 0xBB && bytes[offset + 2] == 0xBF)
            {
                offset += 3;
                len -= 3;
            }
            return Encoding.UTF8.GetString(bytes, offset, len);
        }

        /// <summary>The MD5 of the UTF-8 text as 32 lower-case hex digits.</summary>
        public static string StrToMD5(string str)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str ?? string.Empty));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>A message passed as hex text (two digits a byte, as the launcher writes it) unpacked into T.</summary>
        public static T HexString2Struct<T>(string hex)
        {
            return XConvert.ToObject<T>(Convert.FromHexString(EraseZeroTail(hex)));
        }
    }
}
