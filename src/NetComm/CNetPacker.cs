using PokerCommon.Net;
using PokerUtil;

namespace NetComm
{
    /// <summary>
    /// tcp 消息层: a message is its packed class, whose first byte is the message type.
    /// </summary>
    public class CTcpUpperPacker : INetPacker
    {
        public object Pack(object oriData, int iType)
        {
            byte[] data = XConvert.ToByte(oriData);
            if (data.Length > 0)
            {
                data[0] = (byte)iType;
            }
            return data;
        }

        public object UnPack(object oriData, int iLen, out int iType)
        {
            byte[] data = (byte[])oriData;
            iType = data != null && data.Length > 0 ? data[0] : 0;
            return oriData;
        }

        public void SetNetClient(INetClient client)
        {
        }
    }

    /// <summary>
    /// tcp 粘包层, framed as DataPackDefault does. UnPack(data, len) adds len received bytes and
    /// returns the first whole packet (or null); UnPack(data, 0) returns the next one received.
    /// </summary>
    public class CTcpLowerPacker : INetPacker
    {
        private DataPackDefault m_dataPack = new DataPackDefault();

        public object Pack(object oriData, int iType)
        {
            return m_dataPack.Pack((byte[])oriData, false);
        }

        public object UnPack(object oriData, int iLen, out int iType)
        {
            if (iLen > 0)
            {
                m_dataPack.PushData((byte[])oriData, iLen);
            }
            byte[] packet = m_dataPack.GetData();
            iType = packet == null ? 0 : packet.Length;
            return packet;
        }

        public void SetNetClient(INetClient client)
        {
        }
    }

    /// <summary>
    /// http 消息层: the message type goes into the first two bytes of the packed class (its int
    /// iMsgType; CHttpDefCryptor puts the game id in the next two). Replies pass unchanged.
    /// </summary>
    public class CHttpUpperPacker : INetPacker
    {
        public object Pack(object oriData, int iType)
        {
            byte[] data = XConvert.ToByte(oriData);
            if (data.Length >= 2)
            {
                data[0] = (byte)iType;
                data[1] = (byte)(iType >> 8);
            }
            return data;
        }

        public object UnPack(object oriData, int iLen, out int iType)
        {
            iType = 0;
            return oriData;
        }

        public void SetNetClient(INetClient client)
        {
        }
    }
}
