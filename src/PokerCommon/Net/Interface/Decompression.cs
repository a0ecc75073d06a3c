/*
 * Carries one decoded response, with its message type, payload bytes and length, as queued by
 * HttpDispatcher and returned by GetMsg.
 */
namespace PokerCommon.Net.Interface
{
    public class Decompression
    {
        public int             iMsgType;
        public byte[]          pMsg;
        public int             iLen;

        public Decompression(int iMsgType, byte[] pMsg, int iLen)
        {
            this.iMsgType = iMsgType;
            this.pMsg = pMsg;
            this.iLen = iLen;
        }
    }
}
