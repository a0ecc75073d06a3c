using System;
using System.Collections.Generic;
using PokerCommon.Net.Interface;

namespace PokerCommon.Net
{
    /// <summary>
    /// 默认的粘包处理: each packet on the stream is a 4-byte length in network order followed by that
    /// many bytes. PushData keeps partial packets until the rest arrives.
    /// </summary>
    public class DataPackDefault : IDataPack
    {
        public const int HEAD_LEN = 4;

        private List<byte> m_lisBuffer = new List<byte>();
        private Queue<byte[]> m_quePacket = new Queue<byte[]>();

        public byte[] Pack(byte[] data, bool bEncrypt)
        {
            byte[] packet = new byte[HEAD_LEN + data.Length];
            packet[0] = (byte)(data.Length >> 24);
            packet[1] = (byte)(data.Length >> 16);
            packet[2] = (byte)(data.Length >> 8);
            packet[3] = (byte)data.Length;
            Array.Copy(data, 0, packet, HEAD_LEN, data.Length);
            return packet;
        }

        /// <summary>
        /// Returns how many whole packets are ready for GetData.
        /// </summary>
        public int PushData(byte[] data, int iLen)
        {
            for (int i = 0; i < iLen; i++)
            {
                m_lisBuffer.Add(data[i]);
            }
            while (m_lisBuffer.Count >= HEAD_LEN)
            {
                int iPackLen = (m_lisBuffer[0] << 24) | (m_lisBuffer[1] << 16) | (m_lisBuffer[2] << 8) | m_lisBuffer[3];
                if (m_lisBuffer.Count < HEAD_LEN + iPackLen)
                {
                    break;
                }
                m_quePacket.Enqueue(m_lisBuffer.GetRange(HEAD_LEN, iPackLen).ToArray());
                m_lisBuffer.RemoveRange(0, HEAD_LEN + iPackLen);
            }
            return m_quePacket.Count;
        }

        public byte[] GetData()
        {
            return m_quePacket.Count > 0 ? m_quePacket.Dequeue() : null;
        }
    }

    /// <summary>
    /// 默认逻辑包: every socket message class starts with `public byte cMsgType;`, so the type is
    /// written into and read from the first byte.
    /// </summary>
    public class LogicDataPackDefault : ILogicDataPack
    {
        public void Pack(byte[] pData, int iMsgType)
        {
            if (pData.Length > 0)
            {
                pData[0] = (byte)iMsgType;
            }
        }

        public int UnPack(byte[] pData)
        {
            return pData.Length > 0 ? pData[0] : -1;
        }
    }

    /// <summary>
    /// 默认不加密
    /// </summary>
    public class AesDecDefault : IAesDec
    {
        public byte[] Encrypt(byte[] data)
        {
            return data;
        }

        public byte[] Decrypt(byte[] data)
        {
            return data;
        }

        public bool IsEnc()
        {
            return false;
        }

        public bool IsDec()
        {
            return false;
        }
    }
}
