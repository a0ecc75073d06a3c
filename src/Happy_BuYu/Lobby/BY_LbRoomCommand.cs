/*
 * Runs the client side of the self-select room server. A socket link success sends a 0xC0
 * authentication, and a socket failure either moves on to the next center server or shows an
 * alert. Once linked, the 50 ms UpdateFiftyMs tick sends periodic 0xC1 table refreshes and
 * keepalives. The 0xC1 reply fills the shared m_cRoomNums and m_cRoomStatus arrays on the
 * BY_LBGlobalParam instance in GDUtil.globalParams. The 0xC2 reply either starts the game or rolls
 * back the selected room's UI.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Util;
using PokerUtil;
using PokerCommon.Net;
using PokerCommon.Net.Interface;
using PokerCommon.BaseBusiness;
using System.Collections.Generic;

namespace Happy_BuYu.Lobby
{
    class BY_LbRoomCommand : IGameLogicCommand
    {
        private const string TAG = "BY_LbRoomCommand ";

        private const int MSG_ROOM_AUTHEN = 0xC0;		//自选房认证
        private const int MSG_ROOM_TABLE = 0xC1;		//房间细节
        private const int MSG_ROOM_CHECK_TABLE = 0xC2;	//进自选房

        /// <summary>
        /// Time in whole seconds after which the next 0xC1 refresh may be sent; UpdateFiftyMs and
        /// HandleClientRoomTableRes both move it forward.
        /// </summary>
        long m_lastCallUpdateTick;		//最后调用updateTime的时间
        /// <summary>
        /// Set as soon as the socket links, not when a 0xC0 reply arrives; it gates both the table
        /// refresh and the keepalive.
        /// </summary>
        bool m_bAuthenSucess = false;	//认证是否成功
        /// <summary>
        /// Seconds value of the last keepalive; it starts at 0, so the first keepalive goes out on
        /// the first tick after the link.
        /// </summary>
        long m_lastKeepTime;			//发送心跳时间
        Happy_BuYu.Lobby.BY_LbPlayerNode pLBPlayerNode;

        static Dictionary<String, int> ft;

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            switch(strMsgType)
            {
                case "socketLinkSuccess":
                    if (CPrint.isPrint)
                    {
                        UnityEngine.Debug.LogWarning(TAG + "连接自选房服务器成功，准备发送 0XC0");
                    }
                    // The flag is set before the game-state check, so keepalives start even when
                    // authentication is skipped below.
                    m_bAuthenSucess = true;
                    ClientRoomAuthenMsgDef xmsg = new ClientRoomAuthenMsgDef();
                    // While a game is running, no authentication is sent.
                    if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
                    {
                        return;
                    }
                    //快速进入->防止自选房登录刷新失败报错 涉及不仅一方
                    BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
                    xmsg.iUserID = BY_GlobalData.m_iUserId;
                    xmsg.szNickName = myPlay.m_szNickName;
                    //发送认证
                    DispatcherUtil.SendMsg(MSG_ROOM_AUTHEN, xmsg, BY_LBGlobalParam.m_strRoomListKey);
                    break;
                case "socketNotLink":
                case "socketError":
                    SocketDetailInfo socketContent = msgContent as SocketDetailInfo;
                    bool isSuccess = false;
                    // When the failure happened while connecting to a center server, the failed
                    // address is marked unreachable and the next lobby is tried. The error is
                    // shown only when no further server can be tried.
                    if (BY_GlobalData.isConnecting_CenterServer)
                    {
                        BY_LbChooseScenePanel.SetFishLobbyInfo_IsUnableToConnect(
                            socketContent.m_strIp, (int)socketContent.m_iPort, 2);
                        SocketDispatcher.isTest_EnterNextFishLobby_CanConnect = false;
                        if (CPrint.isPrint) UnityEngine.Debug.LogWarning(TAG + "连接中心服务器失败,将试试连接其它中心服务器");
                        // 如果成功
                        if (BY_LbChooseScenePanel.EnterNextFishLobby_CanConnect(2, BY_LBGlobalParam.m_strRoomListKey))
                        {
                        }
                        else
                        {
                            isSuccess = true;
                        }
                    }
                    else
                    {
                        isSuccess = true;
                    }

                    // Despite its name, isSuccess being true means the failure is final and must
                    // be reported to the player.
                    if (isSuccess)//连接失败
                    {
                        BY_GlobalData.isConnecting_CenterServer = false;
                        string showMessage = TAG + socketContent.errorContent;
                        if (CPrint.isPrint)
                        {
                            UnityEngine.Debug.LogError(showMessage);
                        }

                        GameLog.Log_Net(showMessage, socketContent.m_strIp, (int)socketContent.m_iPort);

                        // The address text has the form "ip:port,errorCode". It is appended to the
                        // alert only when GameSet.isShowErrorMsg is set.
                        string _address = socketContent.m_strIp + ":" + socketContent.m_iPort + ","
                            + socketContent.errorCode;
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_025") + (GameSet.isShowErrorMsg ? "," + _address : string.Empty)
                            , null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                    }

                    break;
            }
            
        }
        
        /// <summary>
        /// Only the 0xC1 and 0xC2 replies are handled here; every other message type is ignored.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {

            switch(iMsgType)
            {
                case MSG_ROOM_TABLE:
                    HandleClientRoomTableRes(pMsg);
                    break;
                case MSG_ROOM_CHECK_TABLE:
                    HandleClientRoomCheckTableRes(pMsg);
                    break;
            }
        }

        /// <summary>
        /// 刷新请求
        /// </summary>
        public void UpdateFiftyMs()
        {
            // DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds, the unit
            // used for all the timers in this class.
            long currentTicket = DateTime.UtcNow.Ticks / 10000000;

            if (pLBPlayerNode == null)
            {
                pLBPlayerNode = GDUtil.myPlay as Happy_BuYu.Lobby.BY_LbPlayerNode;
            }
            
            // Refresh runs only while the player node shows the choose-room view and the scheduled
            // second has passed.
            if (m_bAuthenSucess && pLBPlayerNode.m_bShowChooseRoom && 
                m_lastCallUpdateTick < currentTicket)
            {
                // If no reply arrives, the next request goes out 11 seconds later, because the
                // check is a strict less-than (now+10 < now+11). A reply shortens this through
                // HandleClientRoomTableRes.
                m_lastCallUpdateTick = currentTicket + 10;
                RefreshRoomDetails();
            }
            //设置发心跳时间
            if (m_bAuthenSucess && (currentTicket - m_lastKeepTime) >= GameSet.time_SendKeepAlive)
            {
                BaseSendMsg.SendKeepAlive(BY_LBGlobalParam.m_strRoomListKey);
                m_lastKeepTime = currentTicket;
            }

        }

        /// <summary>
        /// 调用0XC1指令刷新房间细节
        /// </summary>
        private void RefreshRoomDetails()
        {
            ClientRoomTableMsgDef xmsg = new ClientRoomTableMsgDef();
            DispatcherUtil.SendMsg(MSG_ROOM_TABLE, xmsg, BY_LBGlobalParam.m_strRoomListKey);
        }

        /// <summary>
        /// 处理房间细节res
        /// </summary>
        /// <param name="pMsg"></param>
        private void HandleClientRoomTableRes(byte[] pMsg)
        {
            BY_LBGlobalParam myRoomGlobalData = GDUtil.globalParams as BY_LBGlobalParam;
            ClientRoomTableRes objMsg = (ClientRoomTableRes)XConvert.ToObject<ClientRoomTableRes>(pMsg);
            long currentTicket = DateTime.UtcNow.Ticks / 10000000;
            // After a reply, the next refresh may be sent 4 seconds later (strict comparison
            // against now+3).
            m_lastCallUpdateTick = currentTicket + 3;

            sbyte roomData;
            int cnt = 0;
            // Each reply byte packs two tables, so 100 tables need 50 bytes.
            int arrayLen = BY_LBGlobalParam.m_iRoomDetailTables / 2;
            for (int i = 0; i < arrayLen; i++)
            {
                roomData = objMsg.cTablePlayer[i];
                // These checks stop the writes once m_iRoomDetailTables entries are filled, even
                // if the loop bound and the array size ever disagree.
                if (cnt >= BY_LBGlobalParam.m_iRoomDetailTables)
                {
                    break;
                }
                // The low nibble is the even table and the high nibble the odd one. For example,
                // byte 0x32 gives table 0 = 2 players and table 1 = 3 players.
                myRoomGlobalData.m_cRoomNums[cnt++] = (sbyte)(roomData & 0x0f);
                if (cnt >= BY_LBGlobalParam.m_iRoomDetailTables)
                {
                    break;
                }
                myRoomGlobalData.m_cRoomNums[cnt++] = (sbyte)(roomData >> 4);
            }

            // Only the status parse is guarded. If it throws, the counts already written stay in
            // place and the statuses keep whatever part was copied.
            try
            {
                cnt = 0;
                sbyte roomStateData;
                for (int i = 0; i < arrayLen; i++)
                {
                    roomStateData = objMsg.cTableStatus[i]; ;
                    if (cnt >= BY_LBGlobalParam.m_iRoomDetailTables)
                    {
                        break;
                    }
                    myRoomGlobalData.m_cRoomStatus[cnt++] = (sbyte)(roomStateData & 0x0f);
                    if (cnt >= BY_LBGlobalParam.m_iRoomDetailTables)
                    {
                        break;
                    }
                    myRoomGlobalData.m_cRoomStatus[cnt++] = (sbyte)(roomStateData >> 4);
                }
            }
            catch (Exception ex)
            {
                
                UnityEngine.Debug.LogError("解析自选房桌子状态error=" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 处理进自选房res
        /// </summary>
        /// <param name="pMsg"></param>
        private void HandleClientRoomCheckTableRes(byte[] pMsg)
        {
            ClientRoomCheckTableResDef clientRoomCheckTableResDef = (ClientRoomCheckTableResDef)XConvert.ToObject<ClientRoomCheckTableResDef>(pMsg);
            if (CPrint.isPrint)
            {
                UnityEngine.Debug.LogWarning(TAG + "收到 0XC2-进自选房，人数=" + clientRoomCheckTableResDef.iPlayerCount + ",status=" + clientRoomCheckTableResDef.status);
            }
            // A nonzero status means entry was refused. The status value itself is stored as the
            // selected room's new state.
            if (clientRoomCheckTableResDef.status != 0)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_687")
                    , null, null, true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);

                #region 进自选房失败-ui刷新桌子状态
                // The UI is patched only when the choose-room panel exists, is active and has a
                // selected room. m_iIndex addresses the same 0–99 slots that the 0xC1 parse fills.
                if (UI_ChooseRoomPanel.self != null && UI_ChooseRoomPanel.self.gameObject != null
                    && UI_ChooseRoomPanel.self.gameObject.activeSelf && UI_ChooseRoomPanel.self.curSelectRoom != null)
                {
                    try
                    {
                        BY_LBGlobalParam currentLbGlobalData = GDUtil.globalParams as BY_LBGlobalParam;
                        currentLbGlobalData.m_cRoomStatus[UI_ChooseRoomPanel.self.curSelectRoom.m_iIndex] = (sbyte)clientRoomCheckTableResDef.status;
                        UI_ChooseRoomPanel.self.curSelectRoom.SetRoomInfo();
                    }
                    catch (Exception)
                    {
                        UnityEngine.Debug.LogError("进自选房 重新刷新状态error");
                    }
                    
                }
                #endregion
                // Clearing this flag lets the panel send another enter request after a refusal.
                UI_ChooseRoomPanel.isSendEnterRoom = false;
                return;
            }

            // With fewer than 4 players present, the room type is set to the self-select room
            // before the game start request is sent. With 4 or more, only an alert with the count
            // is shown.
            if (clientRoomCheckTableResDef.iPlayerCount < 4)
            {
                BY_GlobalData.m_serverRoomType =
                            BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJIZIXUAN;
                BY_LbHttpMsgReq.SendGameStartReq();
            }
            else
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_029") + ",0XC2 PlayerCount=" + clientRoomCheckTableResDef.iPlayerCount
                    , null, null, true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
            }
        }


    }
}
