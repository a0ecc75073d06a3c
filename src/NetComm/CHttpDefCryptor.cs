/*
 * Signs outgoing messages by appending an MD5 digest, computed over the message followed by a
 * fixed key and written as 32 uppercase hex characters. Decryption is a pass-through. Signing is
 * off until EnableCrypt(true), and the game id set with SetGameID is stamped into the message
 * before the digest is taken.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;


namespace NetComm
{
    public class CHttpDefCryptor : ICryptor
    {
        protected bool m_bEnableCrypt;
        protected int m_iGameID;

        /// <summary>
        /// Each key byte holds the low 8 bits of one key character.
        /// </summary>
        public byte[] m_szMD5Key;

        public CHttpDefCryptor()
        {
            m_bEnableCrypt = false;
            string strKey =  "YOUR_SIGNING_KEY";
            m_szMD5Key = new byte[strKey.Length];
            for (int i = 0; i < strKey.Length; ++i)
            {
                m_szMD5Key[i] = (byte)strKey[i];
            }
        }

        public static string [] g_strTable = new string[] {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F"};

        //
        // Attention: add MD5.
        //
        public object EnCrypt(object oriData)
        {
            if (!m_bEnableCrypt)
            {
                // With signing disabled, the same array is returned untouched.
                return oriData;
            }
            byte[] pMsg = (byte[])oriData;
            if (pMsg.Length < 4)
            {
                return null;
            }

            if (m_iGameID > 0)
            {
                // Bytes 2 and 3 hold the game id little-endian, written only if both are still
                // zero and directly into the caller's array. For example, id 0x0102 gives byte 2 =
                // 0x02 and byte 3 = 0x01.
                if (pMsg[2] == 0 && pMsg[3] == 0)
                {
                    pMsg[2] = (byte)(m_iGameID & 0xff);
                    pMsg[3] = (byte)((m_iGameID >> 8) & 0xff);
                }
                else
                {
                    UnityEngine.Debug.Log("GetHttpMD5Packet:　msg game_id error.");
                }
            }

            //
            // generate md5 code.
            //
            byte[] buffer = new byte[pMsg.Length + m_szMD5Key.Length];
            Array.Copy(pMsg, 0, buffer, 0, pMsg.Length);
            Array.Copy(m_szMD5Key, 0, buffer, pMsg.Length, m_szMD5Key.Length);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // The key is hashed together with the message but is not copied into the packet.
            byte[] md5Buff = md5.ComputeHash(buffer);

            // The result is the message followed by the 16 hash bytes as 32 ASCII hex digits, high
            // nibble first, so a 10-byte message yields 42 bytes.
            byte[] packet = new byte[md5Buff.Length * 2 + pMsg.Length];
            for (int i = 0; i < md5Buff.Length; ++i)
            {
                packet[pMsg.Length + 2 * i] = (byte)CHttpDefCryptor.g_strTable[md5Buff[i] >> 4][0];
                packet[pMsg.Length + 2 * i + 1] = (byte)CHttpDefCryptor.g_strTable[md5Buff[i] & 0xF][0];
            }
            Array.Copy(pMsg, 0, packet, 0, pMsg.Length);

            return packet;
        }

        //
        // no matter
        //
        public object DeCrypt(object oriData, int iDataLen)
        {
            return oriData;
        }

        public bool IsCryptEnable()
        {
            return m_bEnableCrypt;
        }
        public void EnableCrypt(bool bEnable)
        {
            m_bEnableCrypt = bEnable;
        }
        public void SetNetClient(INetClient client)
        {
        }

        public void SetGameID(int iGameID)
        {
            m_iGameID = iGameID;
        }

        public int GetGameID()
        {
            return m_iGameID;
        }
    }
}
