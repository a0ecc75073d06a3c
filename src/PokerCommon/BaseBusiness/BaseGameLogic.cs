/*
 * Decodes binary server messages for a game table session and turns them into updates of shared
 * global state (GDUtil.myPlay, GDUtil.tableItem, GDUtil.globalParams) and into named inside
 * messages sent through InsideMsgUtil for other modules to act on. HandleNetMsg is the single
 * entry point: it switches on the message type byte and hands the raw payload to one virtual
 * handler per type, each of which reads a fixed structure with XConvert.ToObject and, for
 * variable-length bodies, keeps reading records while carrying an offset forward. Most integer
 * fields arrive in the opposite byte order and are passed through IPAddress.HostToNetworkOrder
 * before being stored. Subclasses override the virtual handlers, and a one-shot timer re-sends the
 * network test after the local player's delay result comes back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using PokerCommon.Model.GlobalData;
using PokerCommon.Model.Msg;
using PokerUtil;
using PokerCommon.MsgIntercept.Interface;
using System.Net;
using Sdk;

namespace PokerCommon.BaseBusiness
{
    /// <summary>
    /// 游戏逻辑类，所有游戏逻辑相关的类都继承此类，方便管理网络交互函数模块
    /// </summary>
    public class BaseGameLogic : IGameLogicCommand
    {
        private const string TAG = "BaseGameLogic ";
		/// <summary>
		/// Becomes true once InitPlayInfo has filled the local player's node from a 0xD0 player
		/// list. Later lists then skip the local player, so the values set by the 0xE8 login
		/// response are not overwritten. Nothing in this class sets it back to false.
		/// </summary>
		private bool m_bInitMyPlayData = false;

        /// <summary>
        /// Static, so it is shared by every instance and subclass. HandleAuthenRes resets it to
        /// false for each 0xE8 response and sets it to true only when the result code is 0.
        /// </summary>
        public static bool isLogicGameSussess=false;
        
        /// <summary>
        /// The field initializer creates the 4000 ms timer before this body runs, so time is never
        /// null here. AutoReset = false makes each Start fire Elapsed exactly once. The handler is
        /// attached and the timer is left stopped, so nothing fires until HandleTestNetRes calls
        /// Start.
        /// </summary>
        public BaseGameLogic()
        {
            time.AutoReset = false;
            time.Enabled = true;
            // System.Timers.Timer raises Elapsed on a thread-pool thread when no
            // SynchronizingObject is set, so sendTestMsg does not run on Unity's main thread.
            time.Elapsed += new System.Timers.ElapsedEventHandler(sendTestMsg);
            time.Stop();
        }
        System.Timers.Timer time = new System.Timers.Timer(4000);

        /// <summary>
        /// While true, HandleMiddleServerNumRes treats any 0xF0 reply as an empty server list and
        /// leaves the lobby list order alone. The handler clears it on that path.
        /// </summary>
        private bool isTest_EnterNextFishLobby_CanConnect = false;
        /// <summary>
        /// Routes one incoming message by its type byte. Nine types have their own virtual handler.
        /// 0xEE (game notice) and 0xFE (a container with its own sub-type) are decoded inline in
        /// the default branch. Any other type is dropped without effect. pMsg is the payload that
        /// follows the type byte.
        /// </summary>
        public virtual void HandleNetMsg(int bMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            switch (bMsgType)
            {
                case 0xE8:
                    HandleAuthenRes(pMsg, iLen);
                    break;
                case 0xD2:
                    if (CPrint.isPrint)
                    {
                        // Logging is gated on CPrint.isPrint throughout this class, so turning
                        // that flag off silences diagnostics without changing behaviour.
                        Debug.LogError("BaseGameLogic  玩家“逃跑”通知" + 0xD2);
                    }
                    HandleEscapeNotice(pMsg, iLen);
                    break;
                case 0xEC:
                    HandleKickOutServerMsg(pMsg, iLen);
                    break;
                case 0xF0:
                    HandleMiddleServerNumRes(pMsg, iLen);
                    break;
                case 0xD0:
                    HandlePlayerInfoNotice(pMsg, iLen);
                    break;
                case 0xD1:
                    HandleReadyNotice(pMsg, iLen);
                    break;
                case 0xE9:
                    HandleSitdownRes(pMsg, iLen);
                    break;
                case 0xF1:
                    HandleTestNetRes(pMsg, iLen);
                    break;
                case 0x9E:
                    HandleUserPropInfoRes(pMsg, iLen);
                    break;
                default:
                    if (0xEE == bMsgType)
                    {
                        // The notice struct is broadcast unchanged under "bullMessage" with the
                        // main connection key. The 0xFE sub-type 1 path builds the same struct so
                        // that both sources reach the same listeners.
                        BullNotice desInfo= XConvert.ToObject<BullNotice>(pMsg);
                        if (CPrint.isPrint)
                        {
                            Debug.LogWarning("BaseGameLogic 收到 0xEE 游戏公告通知 szBullContent=" + desInfo.szBullContent + ",cType=" + desInfo.cType+",cVipType=" + desInfo.cVipType+",cBlueDiamondLevel=" +  desInfo.cBlueDiamondLevel);
                        }
                        InsideMsgUtil.SendInsideMsg("bullMessage", desInfo, GDUtil.globalParams.m_strKey);
                        break;
                    }
                    if (0xFE == bMsgType)
                    {
                        if (CPrint.isPrint)
                        {
                            Debug.LogWarning("BaseGameLogic 收到 0xFE 游戏跑马灯消息");
                        }
                        // The return leaves HandleNetMsg entirely, which is equivalent to the
                        // break because no code follows the switch.
                        if (pMsg == null || pMsg.Length == 0) return;
                        DataInputStream dataInputStream = new DataInputStream(pMsg, 8);
                        // The first int selects the sub-message (1 to 7). Every later read depends
                        // on it, so the field order in each branch below must match the server
                        // layout exactly. An unknown sub-type reads nothing more and is ignored.
                        int msgType = dataInputStream.ReadInt();
                        if (msgType == 1)  //跑马灯
                        {
                            // alertType 1 goes to the table notice channel and alertType 2 goes to
                            // the lobby scrolling list. Any other value is read and then
                            // discarded.
                            int alertType = dataInputStream.ReadInt();
                            string alertContent = dataInputStream.ReadString(300);

                            //桌面级公告
                            if (alertType == 1)
                            {
                                // This wraps the plain text in the same BullNotice shape that 0xEE
                                // delivers, with cType 3 and the VIP and level fields zeroed, so
                                // listeners of "bullMessage" need no separate path for it.
                                BullNotice desInfo = new BullNotice();
                                desInfo.szBullContent = alertContent;
                                desInfo.cType = 3;
                                desInfo.cVipType = 0;
                                desInfo.cBlueDiamondLevel = 0;

                                InsideMsgUtil.SendInsideMsg("bullMessage", desInfo, GDUtil.globalParams.m_strKey);
                            }
                            //大厅滚动条中的公告
                            else if (alertType == 2)
                            {
                                Happy_BuYu.Lobby.UI_RunningPackLlight_Game.AddContentToList(alertContent);
                            }
                        }
                        else if (msgType == 2)  //离开免流量地区时发送到期时间
                        {
                            // A read failure here is caught and only logged, so a short payload
                            // leaves banMsgTime unchanged instead of aborting message handling.
                            // The other sub-types have no such guard.
                            try
                            {
                                int expTime = dataInputStream.ReadInt();
                                PokerCommon.Model.GlobalData.FactoryPlayerNode myPlay = GDUtil.myPlay;
                                // The server sends seconds, and the 1000L multiplier makes the
                                // product a long so it cannot overflow. For example, 3,000,000 s
                                // becomes 3,000,000,000 ms, which is above int.MaxValue
                                // (2,147,483,647).
                                myPlay.banMsgTime = Tools.JavaTimeToUnityTime(expTime * 1000L);
                            }
                            catch (System.Exception e)
                            {
                                if (CPrint.isPrint)
                                {
                                    Debug.LogError("BaseGameLogic e=" + e.StackTrace);
                                }
                            }
                            
                        }
                        else if(msgType == 3)
                        {
                            // Seven ints are read in wire order: result, userId, isInRank,
                            // currScore, times, timesAddRate, clubAddRate.
                            int result = dataInputStream.ReadInt();
                            int userId = dataInputStream.ReadInt();
                            int isInRank = dataInputStream.ReadInt();
                            int currScore = dataInputStream.ReadInt();
                            int times = dataInputStream.ReadInt();
                            int timesAddRate = dataInputStream.ReadInt();
                            int clubAddRate = dataInputStream.ReadInt();
                            if (CPrint.isPrint)
                            {
                                Debug.LogError("BaseGameLogic result = " + result +
                                    " userId = " + userId +
                                    " isInRank =" + isInRank +
                                    " times = " + times +
                                    " currScore = " + currScore +
                                    " timesAddRate = " + timesAddRate +
                                    " clubAddRate = " + clubAddRate);
                            }
                            // The operation panel refreshes its prop cooldown only when an
                            // instance exists. The result UI opens either way.
                            if(Happy_BuYu.Game.BY_OperationPanel.instance != null)
                            {
                                Happy_BuYu.Game.BY_OperationPanel.instance.SetBrokePropCdTime();
                            }
                            // The array order differs from the read order: currScore comes before
                            // timesAddRate, and times is moved after it. The result panel reads by
                            // position, so this order has to stay as written.
                            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_DailyMatch_Result,
                                new int[] { result, userId, isInRank, currScore,timesAddRate,times,clubAddRate}, 0, 0);
                        }
                        else if (msgType == 4)
                        {
                            // Ten ints are read in wire order. Only seven of them (isInRank, rank,
                            // currScore, times, originScore, vipRate, addRate) are passed to the
                            // wind-up UI. result, userId and giveDiamond are only logged.
                            int result = dataInputStream.ReadInt();
                            int userId = dataInputStream.ReadInt();
                            int isInRank = dataInputStream.ReadInt();
                            int rank = dataInputStream.ReadInt();
                            int currScore = dataInputStream.ReadInt();
                            int times = dataInputStream.ReadInt();
                            int originScore = dataInputStream.ReadInt();
                            int vipRate = dataInputStream.ReadInt();
                            int addRate = dataInputStream.ReadInt();
                            int giveDiamond = dataInputStream.ReadInt();
                            if (CPrint.isPrint)
                            {
                                Debug.LogError("BaseGameLogic result = " + result +
                                    " userId = " + userId +
                                    " isInRank =" + isInRank +
                                    " rank = " + rank +
                                    " currScore = " + currScore +
                                    " times = " + times+
                                    " originScore = " + originScore+
                                    " vipRate = " + vipRate +
                                    " addRate = " + addRate +
                                    " giveDiamond = " + giveDiamond);
                            }
                            if (Happy_BuYu.Game.BY_OperationPanel.instance != null)
                            {
                                Happy_BuYu.Game.BY_OperationPanel.instance.SetBrokePropCdTime();
                            }
                            // These statics are updated before the UI opens, so the wind-up panel
                            // sees the new challenge count and a reset shot counter.
                            Happy_BuYu.GrandPrix.GrandPrixData.challengeTime = times;
                            UI_GrandPrix_ConChallenge.shotNum = 0;
                            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_GrandPrix_WindUp,
                                new int[] { isInRank, rank, currScore,times,originScore,vipRate,addRate}, 0, 0);
                        }
                        else if (msgType == 5)
                        {
                            // The array is cleared first, and then each of the 14 ints is passed
                            // to Tools.addToIntArr along with the current array. The previous
                            // phase values are therefore not carried into the new set.
                            Happy_BuYu.GrandPrix.GrandPrixData.phaseIntegralArr = null;
                            for (int i = 0; i < 14; i++)
                            {
                                Happy_BuYu.GrandPrix.GrandPrixData.phaseIntegralArr = Tools.addToIntArr(Happy_BuYu.GrandPrix.GrandPrixData.phaseIntegralArr, dataInputStream.ReadInt());
                            }
                        }
                        else if (msgType == 6)
                        {
                            int diamond = dataInputStream.ReadInt();
                            // The award popup is shown at most once while firstGiveDiamond stays
                            // true. HandleAuthenRes also sets that flag from
                            // bigMatchHaveGiveDiamond, so a reconnect after the award keeps the
                            // popup from showing again.
                            if(diamond > 0 && !Happy_BuYu.GrandPrix.GrandPrixData.firstGiveDiamond)
                            {
                                Happy_BuYu.Lobby.UI_ShowAwardUI04.ExParam param;
                                param = new Happy_BuYu.Lobby.UI_ShowAwardUI04.ExParam();
                                param.list_Award = new int[][] { new int[] { 1, diamond } };
                                param.fromType = Happy_BuYu.Lobby.UI_ShowAwardUI04.FromType.FromType_GrandPrix;
                                Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ShowAwardUI04, param, 0, 0);
                                // The flag is set after opening the popup and before refreshing
                                // the main panel, so a repeated sub-type 6 arriving later is
                                // ignored.
                                Happy_BuYu.GrandPrix.GrandPrixData.firstGiveDiamond = true;
                                if (Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance() != null)
                                {
                                    Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance().NextPhaseValue(0);
                                }
                            }
                        }
                        else if(msgType == 7)
                        {
                            // The free-skill state is rebuilt from scratch on each message, so
                            // both indexes fall back to 0 when no positive time arrives.
                            Happy_BuYu.Daily.DailyMatchTimeData.dic_freeSkill.Clear();
                            Happy_BuYu.Daily.DailyMatchTimeData.freeViolentIndex = 0;
                            Happy_BuYu.Daily.DailyMatchTimeData.freeAvatarIndex = 0;

                            // Slot i maps to key 104 + i, giving keys 104 to 107. Slots 0 and 1
                            // set the avatar index, and slots 2 and 3 set the violent index, each
                            // only when its time is positive. A later positive slot overrides an
                            // earlier one. For example, times {0, 5, 3, 0} give freeAvatarIndex
                            // 105, freeViolentIndex 106, and a dictionary of {104:0, 105:5, 106:3,
                            // 107:0}.
                            int startIndex = 104;
                            for(int i=0;i<4;i++)
                            {
                                int time = dataInputStream.ReadInt();
                                if(time > 0)
                                {
                                    if(i == 0 || i == 1)
                                    {
                                        Happy_BuYu.Daily.DailyMatchTimeData.freeAvatarIndex = startIndex + i;
                                    }
                                    else
                                    {
                                        Happy_BuYu.Daily.DailyMatchTimeData.freeViolentIndex = startIndex + i;
                                    }
                                }
                                // The time is stored even when it is 0 or negative, so all four
                                // keys are always present after this message.
                                Happy_BuYu.Daily.DailyMatchTimeData.dic_freeSkill[startIndex + i] = time;
                            }
                        }
                    }                   
                    break;
            }
        }

        /// <summary>
        /// Handles the 0xE8 login verification response. It copies the player and table fields into
        /// global state whatever the result, advances the loading counter, applies match-specific
        /// data only on success, and then maps cResult to an inside message. The player fields are
        /// written before cResult is checked, so a failed login still overwrites GDUtil.myPlay.
        /// </summary>
        public virtual void HandleAuthenRes(byte[] pMsg, int iLen) {
            if (CPrint.isPrint)
            {
                Debug.LogWarning("BaseGameLogic 收到 0xE8 登陆验证响应");
            }
            AuthenResBaseDef desInfo = XConvert.ToObject<AuthenResBaseDef>(pMsg);

            //复制玩家信息
            FactoryPlayerNode myPlay = GDUtil.myPlay;
            // Each multi-byte int field is byte-swapped with HostToNetworkOrder, which on a
            // little-endian host turns the big-endian wire value into a usable int. The
            // single-byte c-prefixed fields have no byte order and are copied directly.
            myPlay.m_iUserID=IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iUserID);
            myPlay.m_strNickName = desInfo.PlayerInfo.szNickName;
            myPlay.m_iVipType=desInfo.PlayerInfo.cVipType;															
            myPlay.m_iIconNum=desInfo.PlayerInfo.cIconNum;														
            myPlay.m_iSeeTableNumExtra=desInfo.PlayerInfo.cSeeTableNumExtra;							
            myPlay.m_iIfReady=desInfo.PlayerInfo.cIfReady;												
            myPlay.m_iAreaID = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iAreaID);
            myPlay.m_strAreaName = desInfo.PlayerInfo.szAreaName;
            myPlay.m_iLoginType=desInfo.PlayerInfo.cLoginType;													
            myPlay.m_iAmount = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iAmount);
            myPlay.m_iMoney = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iMoney);
            myPlay.m_iTableNum=desInfo.PlayerInfo.cTableNum;													
            myPlay.m_iTableNumExtra=desInfo.PlayerInfo.cTableNumExtra;											
            myPlay.m_iWinNum = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iWinNum);
            myPlay.m_iLostNum = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iLostNum);
            myPlay.m_iIntegral = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iIntegral);
            myPlay.m_iExpTime = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iExpTime);

            myPlay.m_iBuffA0 = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iBuffA0);
            myPlay.m_iBuffA1 = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iBuffA1);
            myPlay.m_iBuffA2 = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iBuffA2);

            myPlay.m_iBuffB0 = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iBuffB0);
            myPlay.m_iBuffB1 = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iBuffB1);
            myPlay.m_iBuffB2 = IPAddress.HostToNetworkOrder(desInfo.PlayerInfo.iBuffB2);

            // The coupon, like the other int fields, must be swapped. Leaving out a swap yields a
            // wildly wrong number rather than an error.
            myPlay.coupon = IPAddress.HostToNetworkOrder(desInfo.coupon);

            // banMsgTime is swapped as a long, and because it is already a long, the * 1000 below
            // converts seconds to milliseconds without int overflow.
            long banMsgTime = IPAddress.HostToNetworkOrder(desInfo.banMsgTime);
            myPlay.banMsgTime = Tools.JavaTimeToUnityTime(banMsgTime * 1000);

            myPlay.sexType_atFishGame = desInfo.sexType;

            // Every 0xE8 response counts as one loading step. The loading screen hides once the
            // shared counter reaches hideLoadingMaxStep, so other steps elsewhere add to the same
            // counter.
            Happy_BuYu.Game.BY_GameMain.hideLoadingStep++;
            if (Happy_BuYu.Game.BY_GameMain.hideLoadingStep >= Happy_BuYu.Game.BY_GameMain.hideLoadingMaxStep)
            {
                UI_Loading.HideLoading();
            } 

            if (desInfo.cResult == 0)
            {
                // The as cast gives null when the global params are not the fish-game type, and
                // both match branches check for that before using it.
                Happy_BuYu.Game.BY_GameGlobalParam globalParam = GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam;
                if (globalParam != null
                    && Happy_BuYu.GlobalVO.BY_GlobalData.IsMatch_Daily(globalParam.m_iRoomType))
                {
                    Happy_BuYu.GlobalVO.BY_GlobalData.vigorValue = desInfo.dayMatchEnergy;
                    // The remaining challenge count is stored under the current raceType. Only
                    // item ids that are already keys of dic_needItem get their remaining amount
                    // updated. Unknown items add no key.
                    Happy_BuYu.Daily.DailyMatchTimeData.dic_ChallengeTime[Happy_BuYu.GlobalVO.BY_GlobalData.raceType] = desInfo.dayMatchTimes;
                    if(desInfo.dayMatchUseItem > 0)
                    {
                        if(Happy_BuYu.Daily.DailyMatchTimeData.dic_needItem.ContainsKey(desInfo.dayMatchUseItem))
                        {
                            Happy_BuYu.Daily.DailyMatchTimeData.dic_needItem[desInfo.dayMatchUseItem] = desInfo.dayMatchItemLeftAmont;
                        }
                        // Item 511 also mirrors its remaining amount into
                        // BY_GlobalData.dailyTicket, in addition to any dic_needItem entry.
                        if(desInfo.dayMatchUseItem == 511)
                        {
                            Happy_BuYu.GlobalVO.BY_GlobalData.dailyTicket = desInfo.dayMatchItemLeftAmont;
                        }
                    }
                }
                else if (globalParam != null
                         && Happy_BuYu.GlobalVO.BY_GlobalData.IsMatch_GrandPrix(globalParam.m_iRoomType))
                {
                    // The server sends 1 when the grand-prix diamond was already given. Any other
                    // value counts as not given, which allows the sub-type 6 popup to appear.
                    Happy_BuYu.GrandPrix.GrandPrixData.firstGiveDiamond
                        = desInfo.bigMatchHaveGiveDiamond == 1 ? true : false;
                }
            }

            ////复制桌子信息
            FactoryTableItem tableItem = GDUtil.tableItem;
            // Point, time, server time, prop maximum and multiple-choice fields are swapped. The
            // server id, centre server id and game type are copied as they arrive.
            tableItem.m_iMinPoint = IPAddress.HostToNetworkOrder(desInfo.iMinPoint);
            tableItem.m_iMaxPoint = IPAddress.HostToNetworkOrder(desInfo.iMaxPoint);
            tableItem.m_iBasePoint = IPAddress.HostToNetworkOrder(desInfo.iBasePoint);
            tableItem.m_iMinTime = IPAddress.HostToNetworkOrder(desInfo.iMinTime);
            tableItem.m_iMaxTime = IPAddress.HostToNetworkOrder(desInfo.iMaxTime);
            tableItem.m_iServerID=desInfo.iServerID;
            tableItem.m_iCenterServerID=desInfo.iCenterServerID;								
            tableItem.m_iGameType=desInfo.iGameType;
            tableItem.m_iServerTime = IPAddress.HostToNetworkOrder(desInfo.iServerTime);
			tableItem.m_iPropMaxNum = IPAddress.HostToNetworkOrder(desInfo.iPropMaxNum);
            tableItem.m_iIfChoiceMultiple = IPAddress.HostToNetworkOrder(desInfo.iIfChoiceMultiple);

            if (CPrint.isPrint)
            {
                Debug.LogWarning("BaseGameLogic 0xE8 登陆验证响应 result=" + desInfo.cResult);
            }
            // The flag is reset before the switch, so only a result of 0 leaves it true. A prior
            // success does not survive a later failure response.
            isLogicGameSussess = false;
            switch (desInfo.cResult)
            {
                // On success only LOGIN_AUTHENTICATION_SUCCESS is sent, with no payload. Every
                // other result sends LOGIN_AUTHENTICATION_ERROR with an object[] of { localized
                // text, result code }, and listeners read that order.
                case 0: //验证通过
                    isLogicGameSussess=true;
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_SUCCESS, null);
                    break;
                // Results 1 and 14 append a ",code=" suffix to the text so that the two cases can
                // be told apart on screen.
                case 1:
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_204") + ",code=5",desInfo.cResult});
                    break;
                case 2: //客户端版本过低”
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_205"), desInfo.cResult});
                    break;
				case 3: //登录验证错误
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_206"),desInfo.cResult});
					break;
				case 4: //二级密码错误
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[]{ TextLib.GetText("alert_207"),desInfo.cResult});
					break;
				case 5: //"暂时不能登录游戏”
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_208"),desInfo.cResult});
					break;
				case 6: //“服务器忙，用户未能成功进入服务器”
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_209"),desInfo.cResult});
					break;
				case 7: //“连接服务器超时”
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_210"),desInfo.cResult});
					break;
				case 8: //"房间IP地址非法”
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_211"),desInfo.cResult});
					break;
				case 9: //"允许更改二级密码”
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_212"),desInfo.cResult});
					break;
				case 10: //“验证正确，但没有获取服务器列表”
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_213"),desInfo.cResult});
					break;
                case 11: //"账号在其他地方登陆,你被迫下线"
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_311"), desInfo.cResult });
                    break;
                case 14: //网银账号不能登录
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_042")+",code=1",desInfo.cResult});
                    break;
                case 17: //服务器满员,应该是房间服务器包间
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_214"), desInfo.cResult });
                    // Result 17 sends a second message after the error, carrying { centre server
                    // id, server id } from the table item that was filled above.
                    InsideMsgUtil.SendInsideMsg(LOGIN_CLIP_ROOM, new int[] { tableItem.m_iCenterServerID, tableItem.m_iServerID });
                    break;
				case 21: //“账户有资金距锁定，不能登录服务器“
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_215"),desInfo.cResult});
					break;
				case 22: //"此账号已使用，不允许登录中心服务器“
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_216"), desInfo.cResult });
					break;
				case 31: //踢出-网络
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_211"), desInfo.cResult });
                    break;
                case 32: //测试网络时，网络延时过高
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_745"), desInfo.cResult });
                    break;
                case 33: //测试网络时，发生网络错误，请尝试重进游戏
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_746"), desInfo.cResult });
                    break;
                case 34: //测试网络时，被拒绝，请尝试刷新网页
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_747"), desInfo.cResult });
                    break;
                case 36: //您的账号被限制登录
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_748"), desInfo.cResult });
                    break;
                case 37: //您的账号不能参加大奖赛
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_786"), desInfo.cResult });
                    break;
                case 38: //请先领取一个模式
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_183"), desInfo.cResult });
                    break;
                case 39: //免费模式次数已用完
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_788"), desInfo.cResult });
                    break;
                case 40: //{0}不足,无法领取当前模式
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_787", "钻石"), desInfo.cResult });
                    break;
                case 41: //房间IP已满
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_831"), desInfo.cResult });
                    break;
                case 42: //抱歉,游戏维护中
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_805"), desInfo.cResult });
                    break;
                case 43: //网站暂未开放
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_840"), desInfo.cResult });
                    break;
                case 44: //此房间不允许国外IP进入
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_835"), desInfo.cResult });
                    break;
                case 45: //此房间不允许内地IP进入
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_836"), desInfo.cResult });
                    break;
                case 46: //此房间不允许香港IP进入
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_837"), desInfo.cResult });
                    break;
                case 47: //此房间不允许澳门IP进入
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_838"), desInfo.cResult });
                    break;
                case 48: //此房间不允许台湾IP进入
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_839"), desInfo.cResult });
                    break;
                case 49: //%s积分不足
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                        new object[] { TextLib.GetText("alert_846"), desInfo.cResult });
                    break;
                case 50: //请再次登录
                    string text50 = "BaseGameLogic 登陆E8返回消息，错误类型加50（请再次登录），接收到这个消息不要提示玩家，等1秒再次发起登陆E1请求（李明要求加的）";
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(text50);
                    }
                    // Result 50 shows no error text and instead asks SdkHelper to run
                    // "Invoke_SendAuthenReq" after 1 second to retry the login. Because 50 is
                    // non-zero, LOGIN_AUTHENTICATION_ERROR_DETAIL is still sent below.
                    SdkHelper.GetInstance().Invoke("Invoke_SendAuthenReq", 1f);
                    break;
                default:
                    // Unlisted codes are formatted into the generic alert_217 text, so new server
                    // codes still produce a message.
                    InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR,
                    new object[] { TextLib.GetText("alert_217", desInfo.cResult), desInfo.cResult});
                    break;
            }

            // Every non-zero result, including 50, also broadcasts the bare result code, for
            // listeners that only need the code.
            if(desInfo.cResult != 0)
            {
                InsideMsgUtil.SendInsideMsg(LOGIN_AUTHENTICATION_ERROR_DETAIL, desInfo.cResult);
            }
        }

        /// <summary>
        /// Names of the inside messages this class broadcasts through InsideMsgUtil. Listeners
        /// subscribe by these exact strings, so renaming a value breaks every receiver.
        /// </summary>
        public const string LOGIN_AUTHENTICATION_ERROR = "loginAuthencationError";
        public const string LOGIN_AUTHENTICATION_SUCCESS = "loginAuthencationSuccess";
        public const string LOGIN_AUTHENTICATION_ERROR_DETAIL = "loginAuthencationErrorDetail";
        public const string LOGIN_CLIP_ROOM = "loginClipRoom";
        public const string PLAYER_ADD = "playerAddCommand";
        public const string PLAYER_REMOVE = "playerRemoveCommand";
        public const string PLAYER_ADD_SERVER = "playerAddServerCommand";
        public const string PLAYER_REMOVE_SERVER = "playerRemoveServerCommand";
        public const string KICK_OUT_SERVER_MSG_COMMAND = "kickOutServrMsgCommand";
        public const string NOT_CENTER_SERVER_NUM = "notCenterServerNum";
        public const string USER_SITDOWN_ERROR = "userSitDownError";
        public const string USER_SITDOWN_SUCCESS = "userSitDownSuccess";
        public const string TEST_SPEED_REFUSE = "testSpeedRefuse";
        public const string ESCAPE_NOTICE_MSG = "escapeNoticeMsg";
        /// <summary>
        /// Handles the 0xD2 escape notice. It looks for the escaping user among the client-ordered
        /// seats and clears that user from both seat arrays. It then always announces the server
        /// seat, whether or not a match was found.
        /// </summary>
        public virtual void HandleEscapeNotice(byte[] pMsg, int iLen)
        {
            EscapeNoticeDef desInfo = XConvert.ToObject<EscapeNoticeDef>(pMsg);
            desInfo.iUserID = IPAddress.HostToNetworkOrder(desInfo.iUserID);
            desInfo.iExpTime = IPAddress.HostToNetworkOrder(desInfo.iExpTime);

            // cPlers is the same array object as tableItem.m_ArrCPlayers, so assigning null below
            // clears the shared table state.
            FactoryPlayerNode[] cPlers = GDUtil.tableItem.m_ArrCPlayers;

            for (int i = 0; i < cPlers.Length; i++)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError("BaseGameLogic  玩家“逃跑”通知 plays[" + i + "]=" + cPlers[i]);
                }
                // Empty seats are skipped, so a user id of 0 never matches a null slot.
                if (cPlers[i] == null)
                {
                    continue;
                }
                if (CPrint.isPrint)
                {
                    Debug.LogError("BaseGameLogic  玩家“逃跑”通知 plays[i].m_iUserID=" + cPlers[i].m_iUserID
                        + ",escapeNotice.iUserID=" + desInfo.iUserID);
                }
                if (cPlers[i].m_iUserID == desInfo.iUserID)
                {
                    // PLAYER_REMOVE carries the client seat index i. The server-side slot is found
                    // from the player's own m_iTableNumExtra, and the break stops after the first
                    // match.
                    InsideMsgUtil.SendInsideMsg(PLAYER_REMOVE, i);
                    GDUtil.tableItem.m_ArrSPlayers[cPlers[i].m_iTableNumExtra] = null;
                    cPlers[i] = null;
                    break;
                }
            }

            if (CPrint.isPrint)
            {
                Debug.LogError("BaseGameLogic  玩家“逃跑”通知 escapeNotice.cTableNumExtra=" + desInfo.cTableNumExtra);
            }
            // This is sent even when no seat matched. cTableNumExtra is cast to int so receivers
            // always get an int payload.
            InsideMsgUtil.SendInsideMsg(ESCAPE_NOTICE_MSG, (int)desInfo.cTableNumExtra);
        }

        /// <summary>
        /// Handles the 0xEC kick-out message by mapping cType to localized text and broadcasting
        /// KICK_OUT_SERVER_MSG_COMMAND with an object[] of { text, cType }.
        /// </summary>
        public virtual void HandleKickOutServerMsg(byte[] pMsg, int iLen)
        {
            KickOutServerDef desInfo = XConvert.ToObject<KickOutServerDef>(pMsg);
            string text = string.Empty;
            switch (desInfo.cType)
            {
                case 3: //你未完成第一次充值
                    text = TextLib.GetText("alert_283");
                    break;
                case 4: //本服务器不受理您选择的支付账号,请更换支付账号或等待服务器更新
                    text = TextLib.GetText("alert_284");
                    break;
                case 8: //您没有修改原始密码，无法继续游戏
                    text = TextLib.GetText("alert_285");
                    break;
                case 9: //未通过年龄验证，您无法继续游戏
                    text = TextLib.GetText("alert_286");
                    break;
                case 11: //由于您最近一次游戏超过1小时未更新游戏，系统已自动判为逃跑，请重新登陆游戏
                    text = TextLib.GetText("alert_287");
                    break;
                case 12: //你在同一地区多次登陆，已被判断为无效用户，在此判定之前有限登陆或者下注的金额不可提现和冲额度。本次登陆不做游戏收益和消耗，次赢家金额全部返回
                    text = TextLib.GetText("alert_288");
                    // For cType 12 the same command is sent twice: first with an empty string,
                    // then with the object[] at the end. Receivers of this command must accept
                    // both payload shapes.
                    InsideMsgUtil.SendInsideMsg(KICK_OUT_SERVER_MSG_COMMAND, string.Empty);
                    break;
                case 13: //您的IP所登录账号过多，请重新登录，然后回到初始登陆的服务器。在登陆之前，您之前下注的金额会在最后一次登陆游戏之前被返回（电子游戏除外）
                    text = TextLib.GetText("alert_288");
                    break;
                case 19: //执行违反规定的命令
                    // Codes 19 and unlisted ones format cType into their text. Codes 31 and 32
                    // share alert_310 with the strings "101" and "102" as arguments.
                    text = TextLib.GetText("alert_289", desInfo.cType);
                    break;
                case 21: //多客户端登陆被关闭
                    text = TextLib.GetText("alert_290");
                    break;
                case 22: //按游戏进度游时过长
                    text = TextLib.GetText("alert_226");
                    break;
                case 29: //请限制您的登陆
                    text = TextLib.GetText("alert_291");
                    break;
                case 30://服务器忙
                    text = TextLib.GetText("alert_004") + ",code=1";
                    break;
                case 31: //同一账号不允许登陆多个游戏房间
                    text = TextLib.GetText("alert_310", "101");
                    break;
                case 32: //您在同一地区登陆使用了大量秒杀分，您的账号已被系统判为秒杀玩家，为保证绝大多数玩家游戏体验，请在相对固定的游戏地区玩游戏，谢谢
                    text = TextLib.GetText("alert_310", "102");
                    break;
                default:
                    text = TextLib.GetText("alert_229", desInfo.cType);
                    break;
            }

            InsideMsgUtil.SendInsideMsg(KICK_OUT_SERVER_MSG_COMMAND,
                        new object[] { text ,desInfo.cType});
        }

        /// <summary>
        /// 处理获得的中心服务的数组（应连前面哪个）
        /// </summary>
        public virtual void HandleMiddleServerNumRes(byte[] pMsg, int iLen)
        {
            // iOffset starts at 0 and is advanced past the header by XConvert, so
            // UnpackMiddleServerNum continues reading the server records right after it.
            int iOffset = 0;
            MiddleSeverNumResDef desInfo = XConvert.ToObject<MiddleSeverNumResDef>(pMsg, ref iOffset);
            if (CPrint.isPrint)
            {
                Debug.LogWarning("BaseGameLogic 收到 0xF0 向中心服务器获取游戏服务器（主端口）" + desInfo.iSeverNum + "个");
            }

            // During an internal probe connection the reply is forced to look empty, so it never
            // triggers a reconnect.
            if (isTest_EnterNextFishLobby_CanConnect)
            {
                desInfo.iSeverNum = 0;//此时是内部试探连接，永不处理消息
            }

            // A count of 0 or less means no game server was given. The code marks this lobby as
            // unreachable, tries the next centre server, and only shows an exit dialog when no
            // other one remains.
            if (desInfo.iSeverNum <= 0)
            {
                bool isShowErr = false;
                if (!isTest_EnterNextFishLobby_CanConnect) //此时是内部试探连接，永不修改列表顺序
                {
                    // The current lobby address is flagged with reason 3 so the lobby list can
                    // reorder it, except during a probe.
                    Happy_BuYu.Lobby.BY_LbChooseScenePanel.SetFishLobbyInfo_IsUnableToConnect(Happy_BuYu.GlobalVO.BY_GlobalData.m_szIp, (int)Happy_BuYu.GlobalVO.BY_GlobalData.m_iPort, 3);
                }
                isTest_EnterNextFishLobby_CanConnect = false; //此时是内部试探连接，永不处理消息
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("BaseGameLogic 收到 0xF0 向中心服务器获取游戏服务器（主端口）数=" + desInfo.iSeverNum + ",将试试连接其它中心服务器");
                }
                // EnterNextFishLobby_CanConnect returning false means there is no further lobby to
                // try, and only then is the error shown to the user.
                if (!Happy_BuYu.Lobby.BY_LbChooseScenePanel.EnterNextFishLobby_CanConnect(3, null))
                {
                    isShowErr = true;  //当前渠道是最后一个，*需要显示错误*
                }

                if (isShowErr)
                {
                    Happy_BuYu.Game.BY_GameGlobalParam desData = GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam;
                    string errMsg = "BaseGameLogic 收到 0xF0 向中心服务器获取游戏服务器（主端口）数=" + desInfo.iSeverNum + ",中心服务器=" + desData.m_strKey + "或" + desData.m_strIP;
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(errMsg);
                    }
                    GameLog.Log_Net(errMsg, desData.m_strIP, 0);
                    // A count of exactly 0 shows alert_121 with code=4, and a negative count shows
                    // alert_065 with code=3. Both are exit-game dialogs.
                    if (desInfo.iSeverNum == 0)
                    {
                        BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_121") + ",code=4", null, true);
                    }
                    else
                    {
                        BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_065") + ",code=3", null, true);
                    }
                }
            }
            else
            {
                // Only a positive count reaches the unpacking step, with the offset already past
                // the header.
                UnpackMiddleServerNum(pMsg, desInfo.iSeverNum, ref iOffset);
            }
        }

        /// <summary>
        /// Reads a server record from pMsg at iOffset, stores its addresses in the global params,
        /// and switches the main and bulletin connections to it. The break at the end of the loop
        /// body means only the first record is ever used, whatever iMiddleNum says.
        /// </summary>
        private void UnpackMiddleServerNum(byte[] pMsg, int iMiddleNum, ref int iOffset)
        {
            FactoryGlobalParams globalParams = GDUtil.globalParams;

            for (int i = 0; i < (long)iMiddleNum; i++)
            {
                SeverInfoDef serverInfo = XConvert.ToObject<SeverInfoDef>(pMsg, ref iOffset);
                string serverIP = serverInfo.szServerIP;

                string serverIP2 = serverInfo.szServerIP2;
                // SetOnlyGameInfo fills m_strIP, m_iPort, m_strIntranetIP and m_iIntranetPort, and
                // the connect calls below read those fields back from globalParams.
                globalParams.SetOnlyGameInfo(serverIP, serverInfo.sServerPort, serverIP2, serverInfo.sIntranetServerPort);
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("BaseGameLogic 获得的游戏服（主端口）=" + globalParams.m_strIP + ":" +
                        globalParams.m_iPort + ",内网=" + globalParams.m_strIntranetIP + ":" + globalParams.m_iIntranetPort);
                    Debug.LogWarning("BaseGameLogic 开始连接此主端口,公告端口网络key(并不定是连接的端口)=" +
                        globalParams.m_strBullKey+ ",公告端口网络对象="+ DispatcherUtil.GetDispatcher(globalParams.m_strBullKey));
                }
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("BaseGameLogic 是否是免流量用户（免流量用内网ip）=" + Happy_BuYu.GlobalVO.BY_CenterServerManage.isUseFreeFlow);
                }
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("BaseGameLogic SocketDispatcher HashCode=" + DispatcherUtil.GetDispatcher(globalParams.m_strKey).GetHashCode());
                }
                // Free-flow users connect through the intranet address for both the primary and
                // the fallback endpoint. Everyone else uses the public address with the intranet
                // address as fallback.
                if (!Happy_BuYu.GlobalVO.BY_CenterServerManage.isUseFreeFlow)
                {
                    DispatcherUtil.GetDispatcher(globalParams.m_strKey).ChangeConnect(globalParams.m_strIP, globalParams.m_iPort, globalParams.m_strIntranetIP, globalParams.m_iIntranetPort);
                }
                else
                {
                    DispatcherUtil.GetDispatcher(globalParams.m_strKey).
                        ChangeConnect(globalParams.m_strIntranetIP, globalParams.m_iIntranetPort,
                        globalParams.m_strIntranetIP, globalParams.m_iIntranetPort);
                }
                // The bulletin connection is re-pointed only when its dispatcher exists and is a
                // SocketDispatcher. It uses the bulletin ports with the same public/intranet
                // choice as above.
                PokerCommon.Net.SocketDispatcher bullDis = DispatcherUtil.GetDispatcher(globalParams.m_strBullKey) as PokerCommon.Net.SocketDispatcher;
                if (bullDis != null)
                {
                    if (!Happy_BuYu.GlobalVO.BY_CenterServerManage.isUseFreeFlow)
                    {
                        if (CPrint.isPrint)
                        {
                            Debug.LogWarning("BaseGameLogic 开始连接-公告端口 " + globalParams.m_strIP + ":" + globalParams.m_iBullPort);
                        }
                        bullDis.ChangeConnect(globalParams.m_strIP, globalParams.m_iBullPort,
                        globalParams.m_strIntranetIP, globalParams.m_iIntranetBullPort);
                    }
                    else
                    {
                        if (CPrint.isPrint)
                        {
                            Debug.LogWarning("BaseGameLogic 开始连接-公告端口 " + globalParams.m_strIntranetIP + ":" + globalParams.m_iIntranetBullPort);
                        }
                        bullDis.ChangeConnect(globalParams.m_strIntranetIP, globalParams.m_iIntranetBullPort,
                           globalParams.m_strIntranetIP, globalParams.m_iIntranetBullPort);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// 玩家信息
        /// </summary>
        public virtual void HandlePlayerInfoNotice(byte[] pMsg, int iLen)
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning("BaseGameLogic 收到 0xD0 玩家信息通知");
            }
            // The offset carries the read position from the header into UnPackPlayerInfo, which
            // reads cPlayerNum records after it.
            int iOffset = 0;
            PlayerInfoNoticeDef desInfo = XConvert.ToObject<PlayerInfoNoticeDef>(pMsg, ref iOffset);
            List<PlayerInfoResExtraDef> players = UnPackPlayerInfo(pMsg, desInfo.cPlayerNum, ref iOffset);
            // These four arrays are indexed by client seat and sized by the table's maximum player
            // count. A value of 0 means the seat was empty. The loops below index them with
            // m_ArrCPlayers.Length, so that array must not be longer than GetMaxPlayerNum.
            int[] oldIds = new int[GDUtil.tableItem.GetMaxPlayerNum()];
            int[] newIds = new int[GDUtil.tableItem.GetMaxPlayerNum()];
            int[] oldSerIds = new int[GDUtil.tableItem.GetMaxPlayerNum()];
            int[] newSerIds = new int[GDUtil.tableItem.GetMaxPlayerNum()];

            // Handles the 0xD0 player list: snapshot the old seating, rebuild the server-ordered
            // seats, remap them to client order, and diff the two to emit add and remove events.
            GDUtil.tableItem.m_iPlayerNum = desInfo.cPlayerNum;

            int i, j;
            // Old ids and server seats are captured before any slot changes, because the diff at
            // the end compares against this snapshot.
            for (i = 0; i < GDUtil.tableItem.m_ArrCPlayers.Length; i++)
            {
                if (GDUtil.tableItem.m_ArrCPlayers[i] != null)
                {
                    oldIds[i] = GDUtil.tableItem.m_ArrCPlayers[i].m_iUserID;
                    oldSerIds[i] = GDUtil.tableItem.m_ArrCPlayers[i].m_iTableNumExtra;
                }
            }
            for (j = 0; j < desInfo.cPlayerNum; j++)
            {
                PlayerInfoResExtraDef playerInfo = players[j];
                // Other players get a fresh node, created from GDUtil.getPlayerType(), only when
                // their server seat is empty or held by a different user. An existing node for the
                // same user is reused. The local player's seat always points at GDUtil.myPlay, so
                // local state is shared rather than copied.
                if (playerInfo.iUserID != GDUtil.globalParams.m_iUserId)
                {
                    if (GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra] == null
                        || GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra].m_iUserID != playerInfo.iUserID)
                    {
                        GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra] = (FactoryPlayerNode)Activator.CreateInstance(GDUtil.getPlayerType());
                    }
                }
                else
                {
                    GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra] = GDUtil.myPlay;
                }
                // cTableNumExtra is used directly as the server seat index, so it must be within
                // m_ArrSPlayers bounds.
                InitPlayInfo(GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra], playerInfo);
            }

            // Every server seat, empty or not, is copied into its client position via SChangeC.
            // Client slots therefore end up null wherever the server slot is null, and stale
            // players are dropped.
            for (i = 0; i < GDUtil.tableItem.m_ArrSPlayers.Length; i++)
            {
                GDUtil.tableItem.m_ArrCPlayers[DealPlayerDataUtil.SChangeC(i)] = GDUtil.tableItem.m_ArrSPlayers[i];
            }
           
            for (i = 0; i < GDUtil.tableItem.m_ArrCPlayers.Length; i++)
            {
                if (GDUtil.tableItem.m_ArrCPlayers[i] != null)
                {
                    newIds[i] = GDUtil.tableItem.m_ArrCPlayers[i].m_iUserID;
                    newSerIds[i] = GDUtil.tableItem.m_ArrCPlayers[i].m_iTableNumExtra;
                }
            }

            // For each client seat: empty to filled sends ADD; filled to empty sends REMOVE; a
            // changed user sends REMOVE then ADD. For example, old {0,7,9,0} and new {5,4,0,8}
            // give ADD at 0, REMOVE and ADD at 1, REMOVE at 2, and ADD at 3.
            for (i = 0; i < oldIds.Length; i++)
            {
                if (oldIds[i] == 0 && newIds[i] != 0)
                {
                    // Each client-index event is paired with a server-seat event. Removals use the
                    // old server seat and additions use the new one.
                    InsideMsgUtil.SendInsideMsg(PLAYER_ADD, i);
                    InsideMsgUtil.SendInsideMsg(PLAYER_ADD_SERVER, newSerIds[i]);
                }
                else if (oldIds[i] != 0 && newIds[i] == 0)
                {
                    InsideMsgUtil.SendInsideMsg(PLAYER_REMOVE, i);
                    InsideMsgUtil.SendInsideMsg(PLAYER_REMOVE_SERVER, oldSerIds[i]);
                }
                else if (oldIds[i] != newIds[i])
                {
                    InsideMsgUtil.SendInsideMsg(PLAYER_REMOVE, i);
                    InsideMsgUtil.SendInsideMsg(PLAYER_REMOVE_SERVER, oldSerIds[i]);
                    InsideMsgUtil.SendInsideMsg(PLAYER_ADD, i);
                    InsideMsgUtil.SendInsideMsg(PLAYER_ADD_SERVER, newSerIds[i]);
                }
            }
        }

        /// <summary>
        /// Reads iPlayerNum consecutive records starting at iOffset, which advances past each one,
        /// and byte-swaps all int fields. A count of 0 returns an empty list. The caller indexes
        /// the result by position, so the list order is the wire order.
        /// </summary>
        private List<PlayerInfoResExtraDef> UnPackPlayerInfo(byte[] pMsg, int iPlayerNum, ref int iOffset)
        {
            List<PlayerInfoResExtraDef> players = new List<PlayerInfoResExtraDef>();
            for (int i = 0; i < (long)iPlayerNum; i++)
            {
                PlayerInfoResExtraDef desinfo = XConvert.ToObject<PlayerInfoResExtraDef>(pMsg, ref iOffset);
                desinfo.iUserID = IPAddress.HostToNetworkOrder(desinfo.iUserID);
                desinfo.iAreaID = IPAddress.HostToNetworkOrder(desinfo.iAreaID);
                desinfo.iAmount = IPAddress.HostToNetworkOrder(desinfo.iAmount);
                desinfo.iMoney = IPAddress.HostToNetworkOrder(desinfo.iMoney);
                desinfo.iWinNum = IPAddress.HostToNetworkOrder(desinfo.iWinNum);
                desinfo.iLostNum = IPAddress.HostToNetworkOrder(desinfo.iLostNum);
                desinfo.iIntegral = IPAddress.HostToNetworkOrder(desinfo.iIntegral);
                desinfo.iExpTime = IPAddress.HostToNetworkOrder(desinfo.iExpTime);
                desinfo.iBuffA0 = IPAddress.HostToNetworkOrder(desinfo.iBuffA0);
                desinfo.iBuffA1 = IPAddress.HostToNetworkOrder(desinfo.iBuffA1);
                desinfo.iBuffA2 = IPAddress.HostToNetworkOrder(desinfo.iBuffA2);
                desinfo.iBuffB0 = IPAddress.HostToNetworkOrder(desinfo.iBuffB0);
                desinfo.iBuffB1 = IPAddress.HostToNetworkOrder(desinfo.iBuffB1);
                desinfo.iBuffB2 = IPAddress.HostToNetworkOrder(desinfo.iBuffB2);
                desinfo.iChitMoney = IPAddress.HostToNetworkOrder(desinfo.iChitMoney);
                players.Add(desinfo);
            }
            return players;
        }

        /// <summary>
        /// Copies one player record into a seat node. When the node already holds this user, the
        /// copy is skipped for other players and also for the local player once it has been
        /// initialized. Only new occupants and the first fill of the local player are written.
        /// </summary>
        private void InitPlayInfo(FactoryPlayerNode playerNode, PlayerInfoResExtraDef playerExtra)
        {
            if (playerNode.m_iUserID == playerExtra.iUserID)
            {
                if (playerExtra.iUserID!=GDUtil.myPlay.m_iUserID)
                {
                    return;
                }
                if (playerExtra.iUserID == GDUtil.myPlay.m_iUserID && m_bInitMyPlayData)
                {
                    return;
                }
            }

            playerNode.m_iUserID = playerExtra.iUserID;
            playerNode.m_strNickName = playerExtra.szNickName;
            playerNode.m_iVipType = playerExtra.cVipType;
            playerNode.m_iIconNum = playerExtra.cIconNum;
            playerNode.m_iSeeTableNumExtra = playerExtra.cSeeTableNumExtra;
            playerNode.m_iIfReady = playerExtra.cIfReady;
            playerNode.m_iAreaID = playerExtra.iAreaID;
            playerNode.m_strAreaName = playerExtra.szAreaName;
            playerNode.m_iLoginType = playerExtra.cLoginType;
            playerNode.m_iAmount = playerExtra.iAmount;
            // Money is not taken from this list for the local player, so the value set by the 0xE8
            // login response stays in place.
            if (playerExtra.iUserID != GDUtil.myPlay.m_iUserID)
            {
                playerNode.m_iMoney = playerExtra.iMoney;
            }

            playerNode.m_iTableNum = playerExtra.cTableNum;
            playerNode.m_iTableNumExtra = playerExtra.cTableNumExtra;

            playerNode.m_iWinNum = playerExtra.iWinNum;
            playerNode.m_iLostNum = playerExtra.iLostNum;
            playerNode.m_iIntegral = playerExtra.iIntegral;
            playerNode.m_iExpTime = playerExtra.iExpTime;

            playerNode.m_iBuffA0 = playerExtra.iBuffA0;
            playerNode.m_iBuffA1 = playerExtra.iBuffA1;
            playerNode.m_iBuffA2 = playerExtra.iBuffA2;

            playerNode.m_iBuffB0 = playerExtra.iBuffB0;
            playerNode.m_iBuffB1 = playerExtra.iBuffB1;
            playerNode.m_iBuffB2 = playerExtra.iBuffB2;

            // The abandon flag is cleared for every newly filled seat.
            playerNode.m_iIfAbandon = 0;

            if (playerExtra.iUserID == GDUtil.myPlay.m_iUserID)
            {
                m_bInitMyPlayData = true;
            }
        }
        /// <summary>
        /// 玩家准备消息
        /// </summary>
        public virtual void HandleReadyNotice(byte[] pMsg, int iLen)
        {
            // Handles the 0xD1 ready notice by marking the player in the given server seat as
            // ready. That seat must already be occupied, because the node is written without a
            // null check.
            ReadyNoticeDef desInfo = XConvert.ToObject<ReadyNoticeDef>(pMsg);
            GDUtil.tableItem.m_ArrSPlayers[desInfo.cTableNumExtra].m_iIfReady = 1;
        }

        /// <summary>
        /// 玩家坐下回应
        /// </summary>
        public virtual void HandleSitdownRes(byte[] pMsg, int iLen)
        {
            // Handles the 0xE9 sit-down reply, where 1 means success. The line is written to the
            // net log file whether or not CPrint.isPrint is set.
            SitDownResDef desInfo = XConvert.ToObject<SitDownResDef>(pMsg);
            string sitDownMsg = "BaseGameLogic 收到 0xE9 玩家“坐下”请求回应 result（1成功）=" + desInfo.cResult;
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), sitDownMsg, true);
            if (CPrint.isPrint)
            {
                Debug.LogWarning(sitDownMsg);
            }
            switch (desInfo.cResult)
            {
                // Every result other than 1 sends USER_SITDOWN_ERROR with localized text. Unlisted
                // codes format the code into alert_229.
                case 0:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_218"));
                    break;
                case -1:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_219"));
                    break;
                // On success, the table number, room number and server seat are stored on the
                // local player, and the player is placed into m_ArrSPlayers so later seat lookups
                // find it. The new seat is then broadcast.
                case 1:
                    GDUtil.myPlay.m_iTableNum = desInfo.iTableNum;
                    GDUtil.myPlay.m_iRoomNum = desInfo.cRoomNum;
                    GDUtil.myPlay.m_iTableNumExtra = desInfo.cTableNumExtra;
                    GDUtil.tableItem.m_ArrSPlayers[GDUtil.myPlay.m_iTableNumExtra] = GDUtil.myPlay;
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_SUCCESS, desInfo.cTableNumExtra);
                    break;
                case 9:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_220"));
                    break;
                case 10:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_221"));
                    break;
                case 11:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_222"));
                    break;
                case 20:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_223") + ",code=6");
                    break;
                case 21:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_224"));
                    break;
                case 22:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_225"));
                    break;
                case 23:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_226"));
                    break;
                case 28:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_227"));
                    break;
                case 29:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_228"));
                    break;
                case 30: //此时是机器人进入游戏
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_687"));
                    break;
                default:
                    InsideMsgUtil.SendInsideMsg(USER_SITDOWN_ERROR, TextLib.GetText("alert_229", desInfo.cResult));
                    break;
            }
        }

        /// <summary>
        /// 测试网络回应
        /// </summary>
        public virtual void HandleTestNetRes(byte[] pMsg, int iLen)
        {
            // Handles the 0xF1 network test. Type 0 is the server's probe, which is echoed back
            // through SendTestSecond. Any other type carries a measured delay for one server seat.
            TestNetMsgDef desInfo = XConvert.ToObject<TestNetMsgDef>(pMsg);
            if (desInfo.cType == 0)
            {
                BaseSendMsg.SendTestSecond(desInfo, GDUtil.globalParams.m_strKey);
            }
            else
            {
                // The delay is stored on the seat's node as sent by the server, without a byte
                // swap, and TEST_SPEED_REFUSE announces which seat changed. The seat must be
                // occupied.
                FactoryPlayerNode player = GDUtil.tableItem.m_ArrSPlayers[desInfo.cTableNumExtra];
                player.m_iNetSpeed = (int)desInfo.iDelayTime; //根据服务器提供，不转换
                Debug.LogWarning("BaseGameLogic playNode.netSpeed:" + player.m_iNetSpeed);
                InsideMsgUtil.SendInsideMsg(TEST_SPEED_REFUSE, desInfo.cTableNumExtra);
                
                // Only the local player's own result restarts the one-shot timer, so another test
                // is sent 4000 ms later and the cycle continues while replies keep arriving.
                if (player.m_iTableNumExtra == GDUtil.myPlay.m_iTableNumExtra)
                {
                    time.Start();
                }
            }
        }

        /// <summary>
        /// Timer callback that sends the next network test on the main connection key. It runs on
        /// the timer's thread-pool thread.
        /// </summary>
        private void sendTestMsg(object source, System.Timers.ElapsedEventArgs e)
        {
            BaseSendMsg.SendTestNet(GDUtil.globalParams.m_strKey);
        }

        /// <summary>
        /// Handles the 0x9E prop list: a header with the count iNum, followed by that many
        /// PropInfoDef records read from the same offset.
        /// </summary>
        public virtual void HandleUserPropInfoRes(byte[] pMsg, int iLen)
        {
            int iOffset = 0;
            UserPropInfoResDef desinfo = XConvert.ToObject<UserPropInfoResDef>(pMsg, ref iOffset);
            Debug.LogWarning("BaseGameLogic Get Props iNum:" + desinfo.iNum);
            UnPackUserPropInfo(pMsg, desinfo.iNum, ref iOffset);
        }

        private void UnPackUserPropInfo(byte[] pMsg, uint iPropNum, ref int iOffset)
        {
            // The unsigned count is cast to int. Each record is stored by iPropID, so a duplicate
            // id keeps the last record. Entries already in the dictionary that are not in this
            // message are kept.
            for (int i = 0; i < (int)iPropNum; i++)
            {
                PropInfoDef desinfo = XConvert.ToObject<PropInfoDef>(pMsg, ref iOffset);
                GDUtil.myPlay.m_dicUserProp[desinfo.iPropID] = desinfo;
            }
        }

        /// <summary>
        /// Empty hook for inside messages. Subclasses override it to react to the names broadcast
        /// above.
        /// </summary>
        public virtual void HandleInsideMsg(string strMsgType, System.Object msgContent)

        {
        }
        /// <summary>
        /// Empty per-tick hook for subclasses. The name suggests a 50 ms cadence, but the caller is
        /// not shown here.
        /// </summary>
        public virtual void UpdateFiftyMs() { }

    }
}
