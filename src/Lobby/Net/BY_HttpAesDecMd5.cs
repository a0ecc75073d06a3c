using System;
using System.Security.Cryptography;
using System.Text;
using PokerCommon.Net.Interface;

namespace Lobby.Net
{
    /// <summary>
    /// 大厅http消息签名: a request goes out as its bytes followed by the 32 hex digits of the MD5 of
    /// (bytes + key); the server checks and strips them. Replies come back unsigned.
    /// </summary>
    public class BY_HttpAesDecMd5 : IAesDec
    {
        public const int SIGN_LEN = 32;
        private const string MD5_KEY = "HTTP_KEY_PLACEHOLDER";

        public byte[] Encrypt(byte[] data)
        {
            byte[] sign = Sign(data, data.Length);
            byte[] packet = new byte[data.Length + SIGN_LEN];
            Array.Copy(data, packet, data.Length);
            Array.Copy(sign, 0, packet, data.Length, SIGN_LEN);
            return packet;
        }

        public byte[] Decrypt(byte[] data)
        {
            return data;
        }

        /// <summary>
        /// The message without its signature, or null when the signature does not match.
        /// </summary>
        public static byte[] CheckSign(byte[] packet)
        {
            if (packet == null || packet.Length < SIGN_LEN)
            {
                return null;
            }
            int iLen = packet.Length - SIGN_LEN;
            byte[] sign = Sign(packet, iLen);
            for (int i = 0; i < SIGN_LEN; i++)
            {
                if (sign[i] != packet[iLen + i])
                {
                    return null;
                }
            }
            byte[] data = new byte[iLen];
            Array.Copy(packet, data, iLen);
            return data;
        }

        private static byte[] Sign(byte[] data, int iLen)
        {
            byte[] key = Encoding.ASCII.GetBytes(MD5_KEY);
            byte[] buffer = new byte[iLen + key.Length];
            Array.Copy(data, buffer, iLen);
            Array.Copy(key, 0, buffer, iLen, key.Length);
            return Encoding.ASCII.GetBytes(Convert.ToHexString(MD5.HashData(buffer)));
        }

        public bool IsEnc()
        {
            return true;
        }

        public bool IsDec()
        {
            return false;
        }
    }
}
