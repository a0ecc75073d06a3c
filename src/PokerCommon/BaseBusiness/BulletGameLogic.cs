/*
 * Tracks whether the socket link is up. Once it is, the periodic UpdateFiftyMs tick sends a
 * keep-alive on the bull connection, at most once every GameSet.time_SendKeepAlive seconds. Net
 * message type 238 is deserialized into a BullNotice and re-published as the inside message
 * "bullMessage" for other listeners.
 */
namespace PokerCommon.BaseBusiness
{
    using PokerCommon.Model.Msg;
    using PokerCommon.MsgIntercept;
    using PokerCommon.MsgIntercept.Interface;
    using PokerCommon.Util;
    using PokerUtil;
    using System;
    using System.Collections.Generic;

    public class BulletGameLogic: IGameLogicCommand
    {
        private const string TAG = "BulletGameLogic ";
        public const string BULL_MESSAGE = "bullMessage";
        private bool m_bLinkSuccess;
        private long m_lastKeepTime;
        private static Dictionary<string, int> ly;

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            string str = strMsgType;
            if (str != null)
            {
                if (str != "socketLinkSuccess")
                {
                    return;
                }
                // Only "socketLinkSuccess" matters here. Nothing in this class sets the flag back
                // to false.
                this.m_bLinkSuccess = true;
            }
        }

        public void HandleNetMsg(int bMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            int msgType = bMsgType;
            if (msgType == 238)
            {
                BullNotice notice = XConvert.ToObject<BullNotice>(pMsg);
                InsideMsgUtil.SendInsideMsg("bullMessage", notice, GDUtil.globalParams.m_strKey);
            }
        }

        public void UpdateFiftyMs()
        {
            // 0x989680 is 10,000,000 ticks, so nowSeconds counts whole seconds, and time_SendKeepAlive is
            // compared in seconds.
            long nowSeconds = DateTime.UtcNow.Ticks / 0x989680L;
            // m_lastKeepTime starts at 0, so the first tick after the link succeeds sends at once.
            // With an interval of 10 and a send at second 1,000, the next one goes at second
            // 1,010.
            if (this.m_bLinkSuccess && (nowSeconds - this.m_lastKeepTime) >= GameSet.time_SendKeepAlive)
            {
                BaseSendMsg.SendKeepAlive(GDUtil.globalParams.m_strBullKey);
                this.m_lastKeepTime = nowSeconds;
            }
        }
    }
}
