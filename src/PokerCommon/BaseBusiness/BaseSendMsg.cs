/*
 * Builds the fixed-layout request messages a client sends over a socket and hands each to
 * DispatcherUtil.SendMsg with a message type code and a connection key (sKey or strKey) that picks
 * the target socket. Most fields are read from shared global state in GDUtil.globalParams,
 * GDUtil.myPlay and BY_GlobalData, so that state must be filled in before a send. SendTestNet and
 * SendTestSecond work as a pair: the first stamps the current millisecond count, and the second
 * answers an echoed stamp with the time elapsed since it.
 */
namespace PokerCommon.BaseBusiness
{
    using PokerCommon.Model.Msg;
    using PokerCommon.Net;
    using PokerCommon.Util;
    using Happy_BuYu.GlobalVO;
    using Sdk;
    using System;
    using System.Net;
    using UnityEngine;

    public class BaseSendMsg
    {
        private const string TAG = "BaseSendMsg ";

        /// <summary>
        /// Fills the 0xE1 authentication request from the global login state. Server and user IDs
        /// are switched to network byte order, so the receiver reads them big-endian. The
        /// byte-sized fields are narrowed with casts that keep only the low 8 bits.
        /// </summary>
        public static void SendAuthenReq(string sKey)
        {
            AuthenReqDef authenReq = new AuthenReqDef();
            authenReq.cRoomNum = (byte) GDUtil.globalParams.m_iRoomNum;
            authenReq.cLoginType = (byte) GDUtil.globalParams.m_iLoginType;
            authenReq.cNetFlag = 0;
            if (CPrint.isPrint)
            {
                Debug.LogWarning("BaseSendMsg 卡房间的BY_GlobalData.m_iCentServerID=" + BY_GlobalData.m_iCentServerID + ",m_iServerID=" + BY_GlobalData.m_iServerID + "," + GDUtil.globalParams.m_iServerId);
            }
            authenReq.iServerID = IPAddress.HostToNetworkOrder(GDUtil.globalParams.m_iServerId);
            authenReq.iUserID = IPAddress.HostToNetworkOrder(GDUtil.globalParams.m_iUserId);
            authenReq.szIP = string.Empty;
            authenReq.szUserToken = GDUtil.globalParams.m_strUserToken;
            authenReq.szVersionNum = GDUtil.globalParams.m_strVersionNum;
            authenReq.cNowVerType = (byte) GDUtil.globalParams.m_iNowVerType;
            authenReq.cBuffer = (byte) GDUtil.globalParams.m_iBuff;
            authenReq.raceType = BY_GlobalData.raceType;
            authenReq.Print();
            if (CPrint.isPrint)
            {
                string ip = SocketDispatcher.GetSocketDispatcherIpPortByNetKey(sKey);
                string logText = "BaseSendMsg 发送 0xE1 玩家登陆验证请求authenReq.raceType=" + authenReq.raceType + ",strIp=" + ip;
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(logText);
                }
            }
            DispatcherUtil.SendMsg(0xE1, authenReq, sKey);
        }

        public static void SendEscapeReq(sbyte bType, string sKey)
        {
            EscapeReqDef msgContent = new EscapeReqDef();
            msgContent.cType = bType;
            DispatcherUtil.SendMsg(0xE4, msgContent, sKey);
        }

        /// <summary>
        /// This is called repeatedly from BulletGameLogic.UpdateFiftyMs, so its log line needs
        /// GameSet.isPrint_Frequent as well as CPrint.isPrint.
        /// </summary>
        public static void SendKeepAlive(string sKey)
        {
            if (CPrint.isPrint && GameSet.isPrint_Frequent)
            {
                string ip = SocketDispatcher.GetSocketDispatcherIpPortByNetKey(sKey);
                string logText = "BaseSendMsg =====================给" + ip + "发送 0xE0 保持连接";
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(logText);
                }
            }
            KeepAliveDef msgContent = new KeepAliveDef();
            msgContent.szEmpty = string.Empty;
            DispatcherUtil.SendMsg(0xE0, msgContent, sKey);
        }

        public static void SendReadyReq(string sKey)
        {
            ReadyReqDef msgContent = new ReadyReqDef();
            msgContent.szEmpty = string.Empty;
            DispatcherUtil.SendMsg(0xE3, msgContent, sKey);
        }

        public static void SendSitDownReq(string strKey, int iTableNum)
        {
            SitDownReqDef msgContent = new SitDownReqDef();
            msgContent.iTableNum = iTableNum;
            string socketDispatcherIpPortByNetKey = SocketDispatcher.GetSocketDispatcherIpPortByNetKey(strKey);
            string content = "BaseSendMsg 向服务器发送0xE2入座请求 iTableNum=" + iTableNum + ",userId=" + BY_GlobalData.m_iUserId + ",strIp=" + socketDispatcherIpPortByNetKey;
            // Unlike the other senders, the sit-down request is always written to the net_ log
            // file and to the console, whatever CPrint.isPrint says.
            Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), content, true);
            Debug.Log("<color=#FFFF00>" + content + "</color>");
            DispatcherUtil.SendMsg(0xE2, msgContent, strKey);
        }

        public static void SendTestNet(string strKey)
        {
            TestNetMsgDef msgContent = new TestNetMsgDef();
            msgContent.cType = 0;
            DateTime time;
            time = new DateTime();
            time = Convert.ToDateTime("1971-01-01 08:00:00");
            // Ticks are 100 ns, so dividing by 0x2710 (10,000) gives milliseconds since the fixed
            // 1971 reference. The cast to uint keeps the low 32 bits, so the stamp wraps about
            // every 49.7 days.
            msgContent.iDelayTime = (uint) ((DateTime.Now.Ticks - time.Ticks) / 0x2710L);
            msgContent.cTableNumExtra = (sbyte) GDUtil.myPlay.m_iTableNumExtra;
            DispatcherUtil.SendMsg(0xF1, msgContent, strKey);
        }

        public static void SendTestSecond(TestNetMsgDef firstNetMsg, string strKey)
        {
            TestNetMsgDef msgContent = new TestNetMsgDef();
            DateTime time;
            time = new DateTime();
            time = Convert.ToDateTime("1971-01-01 08:00:00");
            uint nowMs = (uint) ((DateTime.Now.Ticks - time.Ticks) / 0x2710L);
            msgContent.cType = 2;
            // Subtracting the echoed stamp from the new one gives the round trip in milliseconds:
            // 1,000 then 1,250 gives 250. Because uint subtraction wraps, the result stays right
            // across a stamp wrap as long as the gap is under 2^32 ms.
            msgContent.iDelayTime = nowMs - firstNetMsg.iDelayTime;
            msgContent.cTableNumExtra = (sbyte) GDUtil.myPlay.m_iTableNumExtra;
            DispatcherUtil.SendMsg(0xF1, msgContent, strKey);
        }
    }
}
