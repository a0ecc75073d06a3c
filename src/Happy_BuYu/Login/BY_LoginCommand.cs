using Happy_BuYu.BaseLogic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net.HttpImpl;
using PokerCommon.Net.Interface;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Login
{
    /// <summary>
    /// 登录命令: the data side of the login replies (the login mediator does the screens). A reply
    /// frees its request type in BY_LbHttpMsgReq; the version reply sets the server time; the
    /// notices' reply keeps the notices (UI_LoginNotice); a successful log in keeps the user id,
    /// token and guest id for the lobby and the login channel.
    /// </summary>
    public class BY_LoginCommand : IGameLogicCommand
    {
        private const string TAG = "BY_LoginCommand ";

        public const int MSG_VERSION_CHECK = 0x02;
        public const int MSG_USER_LOGIN = 0x03;
        public const int MSG_NOTICE = 0x0e;

        public static BY_LoginCommand self = new BY_LoginCommand();

        /// <summary>
        /// The last replies, for the login screens.
        /// </summary>
        public static VersionCheckResDef m_versionCheckRes;
        public static UserLoginResDef m_userLoginRes;

        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            switch (iMsgType)
            {
                case MSG_VERSION_CHECK:
                    BY_LbHttpMsgReq.GetMsgRes(iMsgType);
                    m_versionCheckRes = XConvert.ToObject<VersionCheckResDef>(pMsg);
                    BY_GlobalData.SetServerTime(m_versionCheckRes.lServerTime);
                    break;

                case MSG_USER_LOGIN:
                    BY_LbHttpMsgReq.GetMsgRes(iMsgType);
                    m_userLoginRes = XConvert.ToObject<UserLoginResDef>(pMsg);
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(TAG + "收到 0x03 用户登录大厅 result=" + m_userLoginRes.iResult + ",userId=" + m_userLoginRes.iUserID + ",guestId=" + m_userLoginRes.guestUserId);
                    }
                    if (m_userLoginRes.iResult == 0)
                    {
                        BY_GlobalData.m_iUserId = m_userLoginRes.iUserID;
                        BY_GlobalData.m_szUserToken = m_userLoginRes.szUserToken;
                        BY_GlobalData.SetServerTime(m_userLoginRes.lServerTime);
                        // The login channel's later requests (0x1b user authen) carry this user's id
                        // and token: its next StartAction hands the dispatcher this packer.
                        BY_SimpleMsgDispatchCenter loginCenter = BY_SimpleMsgDispatchCenter.msgCenter_LoginMsg;
                        if (loginCenter != null && loginCenter.m_dispatcherInitInfo != null)
                        {
                            loginCenter.m_dispatcherInitInfo.m_logicDataBale = new HttpLogicDataPackDefault(m_userLoginRes.iUserID, m_userLoginRes.szUserToken);
                        }
                        // A guest keeps its id on this device, so the next guest log in finds the
                        // same player.
                        if (m_userLoginRes.guestUserId > 0)
                        {
                            BY_GlobalData.g_guestId = m_userLoginRes.guestUserId;
                            PlayerPrefs.SetInt("GuestId", m_userLoginRes.guestUserId);
                            PlayerPrefs.Save();
                        }
                    }
                    break;

                case MSG_NOTICE:
                    BY_LbHttpMsgReq.GetMsgRes(iMsgType);
                    UI_LoginNotice.HandleInfoRes(pMsg);
                    break;
            }
        }

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            // A request that failed for good frees its type, so it can be sent again.
            SocketDetailInfo detail = msgContent as SocketDetailInfo;
            if ((strMsgType == SocketStatusInfo.SOCKET_NOT_LINK || strMsgType == SocketStatusInfo.SOCKET_ERROR) && detail != null)
            {
                BY_LbHttpMsgReq.GetMsgRes(detail.reqType);
            }
        }

        public void UpdateFiftyMs()
        {
            // Nothing runs on the timer: every step waits for a reply.
        }
    }
}
