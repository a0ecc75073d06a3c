/*
 * Stamps the message type, user ID and token into the header at the front of a serialized message
 * body, changing the caller's array in place. UnPack does nothing and returns 0.
 */
using PokerCommon.Model.Msg;
using PokerCommon.Net.Interface;
using PokerUtil;
using System;

namespace PokerCommon.Net.HttpImpl
{
    public class HttpLogicDataPackDefault : ILogicDataPack
    {
        private int m_iUserID;
        private string m_szUserToken = string.Empty;

        public HttpLogicDataPackDefault(int iUserID, string szUserToken)
        {
            this.m_iUserID = iUserID;
            this.m_szUserToken = szUserToken;
        }

        public void Pack(byte[] pData, int iMsgType)
        {
            // The header is read from the leading bytes, updated, reserialized and copied back
            // over the first tmp.Length bytes, so pData must be at least one header long.
            LBMsgHeadDef head = XConvert.ToObject<LBMsgHeadDef>(pData);
            head.iMsgType = iMsgType;
            head.iUserID = this.m_iUserID;
            head.szUserToken = this.m_szUserToken;
            byte[] tmp = XConvert.ToByte(head);
            Array.Copy(tmp, pData, tmp.Length);
        }

        public int UnPack(byte[] pData)
        {
            return 0;
        }
    }
}
