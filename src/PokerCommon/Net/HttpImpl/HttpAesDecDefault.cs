/*
 * Default IAesDec that passes data through unchanged: Encrypt and Decrypt return the same array,
 * so HttpDispatcher sends and reads the packed bytes as they are. IsEnc reports true and IsDec
 * false.
 */
using PokerCommon.Net.Interface;

namespace PokerCommon.Net.HttpImpl
{
    public class HttpAesDecDefault : IAesDec
    {
        public static string[] m_strTable = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F" };

        private int m_iGameId;
        private byte[] m_strMD5Key;
        private string m_strCode = "HTTP_KEY_PLACEHOLDER";//Http密钥

        public HttpAesDecDefault(int iGameID)
        {
            this.m_iGameId = iGameID;
            m_strMD5Key = new byte[m_strCode.Length];
            // Each char is cast to byte, keeping only its low 8 bits.
            for (int i = 0; i < m_strCode.Length; ++i)
            {
                m_strMD5Key[i] = (byte)m_strCode[i];
            }
        }

        public byte[] Encrypt(byte[] data)
        {
            return data;
        }

        public byte[] Decrypt(byte[] data)
        {
            return data;
        }

        public bool IsDec()
        {
            return false;
        }

        public bool IsEnc()
        {
            return true;
        }
    }
}
