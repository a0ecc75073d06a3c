/*
 * Sends lobby requests through a dispatcher and keeps a table of message types that are still
 * waiting for a response. Each tracked send stores the current Time.time under its message type.
 * Another send of that type is dropped until GetMsgRes removes the entry, or until Update expires
 * it after 20 seconds. Update also calls the alert panel's exit callback when the game is not in
 * the in-game state and m_sendMsgTime is more than 1800 seconds old. The Send methods build a
 * request object and choose a route: the tracked HttpSendMsg, the login dispatcher, or the fish
 * HTTP dispatcher key, depending on flags and game state.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class BY_LbHttpMsgReq
    {
        const string TAG = "BY_LbHttpMsgReq ";

        /// <summary>
        /// Empties the pending table so that every message type can be sent again, and zeroes the
        /// four heartbeat counters. m_sendMsgTime is left as it is, so the idle check in Update
        /// still measures from the last stamped send.
        /// </summary>
        public static void ClearReqMsg()
        {
            if (CPrint.isPrint)
            {
                Debug.LogError(TAG + "ClearReqMsg() 清理请求的消息");
            }
            m_dicSendReqMsg.Clear();
            m_iCSendHeartTestCount = 0;
            m_iCReciveHeartTestCount = 0;
            m_iSReciveHeartTestCount = 0;
            m_iHeartTestOutTime = 0;
        }

        //放请求过来还没有返回响应的信息；类型和请求时间
        static Dictionary<int, float> m_dicSendReqMsg = new Dictionary<int, float>();

        /// <summary>
        /// Scratch list for Update: the keys of expired entries are collected here first and
        /// removed afterwards, because removing from a Dictionary while a foreach is enumerating it
        /// throws InvalidOperationException.
        /// </summary>
        static List<int> listRemoveKey = new List<int>();

        /// <summary>
        /// Public heartbeat counters. Within this class they are only written by ClearReqMsg, which
        /// sets them back to 0.
        /// </summary>
        public static int m_iCSendHeartTestCount = 0;
        public static int m_iCReciveHeartTestCount = 0;
        public static int m_iSReciveHeartTestCount = 0;
        public static int m_iHeartTestOutTime = 0;
        /// <summary>
        /// Whole seconds of DateTime.UtcNow.Ticks divided by TicksPerSecond. Both public
        /// HttpSendMsg overloads and the private list overload stamp it, and Update reads it. Sends
        /// that bypass HttpSendMsg do not update it.
        /// </summary>
        public static long m_sendMsgTime = 0;

        /// <summary>
        /// Marks a response as received by dropping its pending entry, which lets the same type be
        /// sent again. A type that is not pending is left alone. Update also uses this method to
        /// expire stale entries.
        /// </summary>
        public static void GetMsgRes(int byMsgType)
        {
            if (m_dicSendReqMsg.ContainsKey(byMsgType))
            {
                m_dicSendReqMsg.Remove(byMsgType);
            }
        }

        /// <summary>
        /// Meant to be called once per frame. It runs an idle-exit check on wall-clock seconds,
        /// then expires pending entries on Unity's Time.time clock.
        /// </summary>
        public static void Update()
        {
            // The idle check only runs outside State_Game.
            if (Happy_BuYu.GlobalVO.BY_GlobalData.GetGameState() != Happy_BuYu.GlobalVO.BY_GlobalData.State_Game.State_Game)
            {
                long nowTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
                // 1800 seconds is 30 minutes. For example, if the last stamped send was at second
                // 1,000,000, the exit callback fires on every Update from second 1,001,801 onward,
                // as long as the state stays outside the game.
                if (nowTime - m_sendMsgTime > 1800L)
                {
                    // Both the panel instance and its callback must exist, otherwise nothing
                    // happens.
                    if (BY_AlertPanel.m_instance != null && BY_AlertPanel.m_instance.exitGameFun != null)
                    {
                        BY_AlertPanel.m_instance.exitGameFun();
                    }
                }
            }


            if (m_dicSendReqMsg.Count > 0)
            {
                // Same clock as the value stored at send time, so the difference is seconds of
                // game time since the request.
                float nowTime = Time.time;
                listRemoveKey.Clear();
                foreach (KeyValuePair<int, float> kvp in m_dicSendReqMsg)
                {
                    // Strictly greater than. A request sent at 100.0 is still pending at exactly
                    // 120.0 and is expired at 120.01.
                    if (nowTime > kvp.Value + 20f)
                    {
                        listRemoveKey.Add(kvp.Key);
                    }
                }

                // Removal happens only after the enumeration above has finished.
                for (int i = 0; i < listRemoveKey.Count; i++)
                {
                    GetMsgRes(listRemoveKey[i]);
                }
            }
        }


        /// <summary>
        /// Returns true as soon as any pending request has waited at least 10 seconds. This is
        /// earlier than the 20 seconds at which Update drops it, so a request sent at 50.0 is
        /// reported from 60.0 until about 70.0. Only the first overdue entry found is logged. If
        /// several are overdue, which one that is depends on Dictionary enumeration order.
        /// </summary>
        public static bool GetReqMsgLongTime()
        {
            float nowTime = Time.time;
            foreach (KeyValuePair<int, float> kvp in m_dicSendReqMsg)
            {
                if (nowTime - kvp.Value >= 10f)
                {
                    short act = (short)kvp.Key;
                    string s = TAG + "请求 " + Sdk.Tools.IntTo0xStr(act) + " 时间过长 ";
                    // The message goes to the "net_" log file under the resource path, whether or
                    // not debug printing is enabled.
                    Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), s, true);
                    // The console log is limited to types that use the screen collider, but true
                    // is returned for every overdue type.
                    if (BY_LbScreenColliderPanel.IsShowScreenCollider(act))
                    {
                        if (CPrint.isPrint)
                        {
                            Debug.Log(TAG + "GetReqMsgLongTime() 请求 " + Sdk.Tools.IntTo0xStr(act) + " 时间过长");
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Default entry point: never forced, so a type that is already pending is refused.
        /// </summary>
        public static void HttpSendMsg(short byMsgType, object obj, bool isOpenScreenColliderPanel = true)
        {
            HttpSendMsg(byMsgType, obj, false, isOpenScreenColliderPanel);
        }

        /// <summary>
        /// Tracked send. It needs the default dispatcher, records the type as pending, and can
        /// optionally cover the screen with the collider panel while waiting.
        /// </summary>
        public static void HttpSendMsg(short byMsgType, object obj, bool isForceSend, bool isOpenScreenColliderPanel)
        {
            // Without a dispatcher it returns before stamping the time or touching the pending
            // table, so nothing is recorded.
            if (DispatcherUtil.GetDispatcher(DispatcherUtil.m_strDefaultDispatcherKey) == null)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError(TAG + "HttpMsgReq() 发送器=null,netKey=" + DispatcherUtil.m_strDefaultDispatcherKey + ",act=" + Sdk.Tools.IntTo0xStr(byMsgType));
                }
                return;
            }
            // The time is stamped before the duplicate check, so even a refused duplicate counts
            // as activity for the idle check in Update.
            m_sendMsgTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
            // A pending type is refused unless isForceSend is true. The refusal is only logged,
            // and the caller gets no signal.
            if (m_dicSendReqMsg.ContainsKey(byMsgType) && !isForceSend)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError(TAG + "HttpMsgReq() 上一个请求没有回应，不能再请求了 act=" + Sdk.Tools.IntTo0xStr(byMsgType));
                }
            }
            else
            {
                // The panel is opened with 28f before the send, and only for types that
                // IsShowScreenCollider accepts.
                if (isOpenScreenColliderPanel)
                {
                    if (BY_LbScreenColliderPanel.IsShowScreenCollider(byMsgType))
                    {
                        BY_LbScreenColliderPanel.OpenUI(28f, false);
                    }
                }
                DispatcherUtil.SendMsg(byMsgType, obj);
                // Recorded after the send. A forced resend overwrites the earlier time, which
                // restarts the 10- and 20-second windows.
                m_dicSendReqMsg[byMsgType] = Time.time;
            }
        }

        /// <summary>
        /// Overload for list payloads. It has no dispatcher check and no force option, and a
        /// pending type is skipped silently. The screen collider check is always applied.
        /// </summary>
        private static void HttpSendMsg(short byMsgType, List<object> objs)
        {
            m_sendMsgTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
            if (!m_dicSendReqMsg.ContainsKey(byMsgType))
            {
                if (BY_LbScreenColliderPanel.IsShowScreenCollider(byMsgType))
                {
                    BY_LbScreenColliderPanel.OpenUI(28f, false);
                }
                DispatcherUtil.SendMsg(byMsgType, objs);
                m_dicSendReqMsg[byMsgType] = Time.time;
            }
        }

        /// <summary>
        /// Sends through SendOtherMsg, passing 120, 0 and the iOS infull key from the global
        /// params. The byte type widens to the same int key as the short overloads, so the two
        /// share pending entries. Unlike the other send paths, it does not stamp m_sendMsgTime.
        /// </summary>
        private static void HttpSendOtherMsg(byte byMsgType, object obj, string extra)
        {
            if (!m_dicSendReqMsg.ContainsKey(byMsgType))
            {
                DispatcherUtil.SendOtherMsg(byMsgType, obj, extra, 120,
                    0, (GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strIOSInfullKey);
                m_dicSendReqMsg[byMsgType] = Time.time;
            }
        }

        /// <summary>
        /// 是否有已请求但还没有返回响应的该类型消息
        /// </summary>
        public static bool MsgTypeWhetherSendReq(byte byMsgType)
        {
            // A byte value widens to the same int key used by the short-typed sends, so for
            // example 0x0b here matches a pending HttpSendMsg(11, ...).
            if (m_dicSendReqMsg.ContainsKey(byMsgType))
            {
                return true;
            }
            return false;
        }

        //0x03:用户登录大厅
        public static void SendUserLoginReq(string szQQOpenId, string szQQOpenKey, int iPid,int guestUserId)
        {
            Happy_BuYu.Login.UserLoginReqDef reqDef = new Happy_BuYu.Login.UserLoginReqDef();
            // Zero tails are removed before the values are stored and their lengths logged.
            szQQOpenId = Utilities.StringUtils.EraseZeroTail(szQQOpenId);
            szQQOpenKey = Utilities.StringUtils.EraseZeroTail(szQQOpenKey);
            reqDef.szQQOpenId = szQQOpenId;
            reqDef.szQQOpenKey = szQQOpenKey;
            reqDef.iPid = iPid;
            reqDef.guestUserId = guestUserId;
            if (Happy_BuYu.GlobalVO.BY_GlobalData.isGameCenterOpen)
            {
                reqDef.isGameCenter = 1;
            }
            else
            {
                reqDef.isGameCenter = 0;
            }

            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "发送 0x03 用户登录大厅,openId=" + reqDef.szQQOpenId + ",len=" + reqDef.szQQOpenId.Length + ",openKey len=" + reqDef.szQQOpenKey.Length + ",pid=" + iPid + ",guestId=" + guestUserId);
            }
            // isConn is true only when GameSet.isUseLoginMsgDo is set and the login message center
            // exists after ConnectSever_LoginMsg(1). Every other case falls back to the tracked
            // send.
            bool isConn = true;
            if (GameSet.isUseLoginMsgDo)
            {
                Happy_BuYu.BaseLogic.BY_SimpleMsgDispatchCenter.ConnectSever_LoginMsg(1);
                if (Happy_BuYu.BaseLogic.BY_SimpleMsgDispatchCenter.msgCenter_LoginMsg == null)
                {
                    isConn = false;
                }
            }
            else
            {
                isConn = false;
            }
            if (!isConn)
            {
                // Fallback path: the request is tracked as pending and the screen collider rules
                // apply.
                HttpSendMsg((short)0x03, reqDef);
            }
            else
            {
                // Login dispatcher path: the request goes out under loginMsgSendKey and is not
                // recorded in the pending table. It is therefore never refused as a duplicate and
                // never stamps m_sendMsgTime.
                DispatcherUtil.SendMsg(0x03, reqDef, Happy_BuYu.BaseLogic.BY_SimpleMsgDispatchCenter.loginMsgSendKey);
            }
        }

        //0x1b:用户认证
        public static void SendUserAuthenReq()
        {

            UserAuthenInsideReqDef reqDef = new UserAuthenInsideReqDef();
            reqDef.phoneInfo = PlatformAPI.GetPhoneInfo();
            reqDef.openId = Happy_BuYu.GlobalVO.BY_GlobalData.g_openId;
            reqDef.openKey = Happy_BuYu.GlobalVO.BY_GlobalData.g_openKey;
            reqDef.payToken = Constant_Tencent.token_Pay;
            reqDef.pf = Constant_Tencent.pf;
            reqDef.pfKey = Constant_Tencent.pfKey;
            reqDef.sessionId = Constant_Tencent.sessionId;
            reqDef.sessionType = Constant_Tencent.sessionType;
            reqDef.zoneid = 2;
            reqDef.infullPlatform = 0;
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "发送 0x1b 用户认证,openId=" + reqDef.openId + ",len=" + reqDef.openId.Length + ",openKey len=" + reqDef.openKey.Length
                    + ",payToken len=" + reqDef.payToken.Length 
                    + ",pf=" + reqDef.pf + ",len=" + reqDef.pf.Length 
                    + ",pfKey len=" + reqDef.pfKey.Length 
                    + ",sessionId=" + reqDef.sessionId + ",sessionType=" + reqDef.sessionType + ",infullPlatform=" + reqDef.infullPlatform + ",phoneInfo=" + reqDef.phoneInfo + ",len=" + reqDef.phoneInfo.Length);
            }
            // Same routing as the login request, except that ConnectSever_LoginMsg is called with
            // 2.
            bool isConn = true;
            if (GameSet.isUseLoginMsgDo)
            {
                Happy_BuYu.BaseLogic.BY_SimpleMsgDispatchCenter.ConnectSever_LoginMsg(2);
                if (Happy_BuYu.BaseLogic.BY_SimpleMsgDispatchCenter.msgCenter_LoginMsg == null)
                {
                    isConn = false;
                }
            }
            else
            {
                isConn = false;
            }
            if (!isConn)
            {
                HttpSendMsg((short)0x1b, reqDef);
            }
            else
            {
                DispatcherUtil.SendMsg(0x1b, reqDef, Happy_BuYu.BaseLogic.BY_SimpleMsgDispatchCenter.loginMsgSendKey);
            }
        }

        
        //0x19:获取中心服务器列表
        public static void SendGetRoomListInfoReq(int iType, int from = -1)
        {
            // A non-negative from works as a one-shot latch on sendGetSceneData_from. For example,
            // after from=3 is stored, a call with from=5 returns early. A stored 0 does not block,
            // because the check is > 0, and calls with the default -1 always skip the latch.
            if (from >= 0)
            {
                if (BY_LbChooseScenePanel.sendGetSceneData_from > 0)
                {
                    return;
                }
                BY_LbChooseScenePanel.sendGetSceneData_from = from;
            }
            GetRoomListInfoReqDef reqDef = new GetRoomListInfoReqDef();
            reqDef.iGameID = 249;
            reqDef.iType = iType;
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "发送 0x19 获取中心服务器列表，获取类型=" + reqDef.iType);
            }
            Happy_BuYu.GlobalVO.BY_GlobalData.State_Game gameState = Happy_BuYu.GlobalVO.BY_GlobalData.GetGameState();
            // In the lobby the request goes through the tracked send as 25, which is 0x19. In game
            // it goes straight to the fish HTTP dispatcher without tracking. In any other state
            // nothing is sent, even though the latch above may already have been set.
            if(gameState== Happy_BuYu.GlobalVO.BY_GlobalData.State_Game.State_Lobby)
            {
                HttpSendMsg(25, reqDef);
            }
            else if (gameState == Happy_BuYu.GlobalVO.BY_GlobalData.State_Game.State_Game)
            {
                DispatcherUtil.SendMsg(0x19, reqDef, (GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishHttpKey);
            }
           
        }

        //0xc4:装备炮台
        public static void SendEquipGunReq(int iGunNum)
        {
            if (CPrint.isPrint)
            {
                Debug.LogError(TAG + "SendEquipGunReq---iGunNum:" + iGunNum+",Goods.sendEquipGunNum=" + Goods.sendEquipGunNum);
            }
            // Goods.sendEquipGunNum works as an in-flight flag. Any value above 0 blocks new equip
            // requests.
            if (Goods.sendEquipGunNum > 0)//上次请求没结束，等这次消息回来再发
            {
                return;
            }
            // The flag keeps the caller's value. For 1000 the flag stays 1000 while the request
            // below carries 0.
            Goods.sendEquipGunNum = iGunNum;
            if (iGunNum == 1000)    //等于最高级的该炮台是1000；需要换为0；
            {
                iGunNum = 0;
            }
            
            EquipGunReqDef reqDef = new EquipGunReqDef();
            reqDef.iGunID = iGunNum;
            // GetGameState is read twice here. If the state is neither lobby nor game, nothing is
            // sent but the flag stays set, so later calls return early until it is set back to 0
            // or below.
            if (Happy_BuYu.GlobalVO.BY_GlobalData.GetGameState() == Happy_BuYu.GlobalVO.BY_GlobalData.State_Game.State_Lobby)
            {
                // 196 is 0xc4. In the lobby the request goes through the tracked send; in game it
                // goes untracked on the fish HTTP key.
                HttpSendMsg(196, reqDef);
            }
            else if( Happy_BuYu.GlobalVO.BY_GlobalData.GetGameState() == Happy_BuYu.GlobalVO.BY_GlobalData.State_Game.State_Game)
            {
                DispatcherUtil.SendMsg(0xc4, reqDef, (GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishHttpKey);
            }
            
        }


        //0x18:使用道具
        public static void SendPropOpenReq(int iPropID, int iPropNum, int sellNum)
        {
            Debug.Log("BY_LbHttpMsgReq SendPropOpenReq iPropID=" + iPropID + ",iPropNum=" + iPropNum + ",sellNum=" + sellNum);
            PropOpenReqDef reqDef = new PropOpenReqDef();
            reqDef.iBoxID = (int)iPropID;
            reqDef.iBoxNum = iPropNum;
            reqDef.sellNum = sellNum;
            // Tracked send, refused while a previous 0x18 is still pending.
            HttpSendMsg(0x18, reqDef);
        }

        //0x0b:获取商城信息
        public static void SendGetShopInfoReq()
        {
            Debug.Log("BY_LbHttpMsgReq SendGetSpeOfferGoodsReq");
            GetShopInfoReqDef reqDef = new GetShopInfoReqDef();
            // 11 is 0x0b, sent through the tracked path.
            HttpSendMsg(11, reqDef);
        }


        //0x12:获取点券
        public static void SendGetPokerPointReq()
        {
            Debug.Log("BY_LbHttpMsgReq SendGetPokerPointReq");
            GetPokerPointReqDef reqDef = new GetPokerPointReqDef();
            HttpSendMsg(0x12, reqDef);
        }

        //0x20:赠送礼物
        public static void SendPresentGiftReq(int iFriendID, int iPropId, int iPropNum, int friendChannel)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BY_LbHttpMsgReq SendPresentGiftReq--iFriendID:" + iFriendID + ",iPropId:" + iPropId + ",iPropNum:" + iPropNum + ",friendChannel:" + friendChannel);
            }
            PresentGiftReqDef reqDef = new PresentGiftReqDef();
            reqDef.iFriendID = iFriendID;
            reqDef.iPropId = iPropId;
            reqDef.iPropNum = iPropNum;
            reqDef.friendChannel = friendChannel;
            // 32 is 0x20.
            HttpSendMsg(32, reqDef);
        }

        //0x1c:找回账号
        public static void SendFindAccountReq(string szPhoneNum, string szPassword)
        {
            Debug.Log("BY_LbHttpMsgReq SendFindAccountReq szPhoneNum:" + szPhoneNum);
            Happy_BuYu.Login.FindAccountReqDef reqDef = new Happy_BuYu.Login.FindAccountReqDef();
            reqDef.szPassword = szPassword;
            reqDef.szPhoneNum = szPhoneNum;
            // 28 is 0x1c.
            HttpSendMsg(28, reqDef);
        }

        //0x21:领取礼物
        public static void SendReceiveGiftReq(int iRecordID)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BY_LbHttpMsgReq SendReceiveGiftReq()  iRecordID" + iRecordID);
            }
            ReceiveGiftReqDef reqDef = new ReceiveGiftReqDef();
            reqDef.iRecordID = iRecordID;
            // 33 is 0x21.
            HttpSendMsg(33, reqDef);
        }

        //0x24:每日领取
        public static void SendDailyGetReq()
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BY_LbHttpMsgReq SendDailyGetReq");
            }
            DailyGetReqDef reqDef = new DailyGetReqDef();
            // 36 is 0x24.
            HttpSendMsg(36, reqDef);
        }
        //0x02:版本校验
        public static void SendVersionCheckReq()
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "发送 0x02 版本校验" + Happy_BuYu.GlobalVO.BY_CenterServerManage.m_szLobbyVersion + "," + GDUtil.globalParams.m_strVersionNum);
            }
            Happy_BuYu.Login.VersionCheckReqDef reqDef = new Happy_BuYu.Login.VersionCheckReqDef();
            // 2 is 0x02. The versions in the log above are only printed, and the request object
            // itself carries no field set here.
            HttpSendMsg(2, reqDef);
        }

        public static void SendActiveReq()
        {
        }

        //0x05:游戏开始
        public static void SendGameStartReq()
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "发送 0x05 游戏开始");
            }
            // If reading the server time fails, the exception is logged and the start request is
            // still sent.
            try
            {
                AO_MyRoot.rememberGameStartTime = Happy_BuYu.GlobalVO.BY_GlobalData.GetServerTime();
            }
            catch (Exception)
            {
                Debug.LogError(TAG + "记录进渔场时间异常---");
            }
            GameStartReqDef reqDef = new GameStartReqDef();
            
            HttpSendMsg((short)0x05, reqDef);
        }

        //0x06:游戏结束
        public static void SendGameEndReq(int iLastGunUUID, int iCurrentGunUUID, int iGunID, int iGunLevel)
        {
            Debug.Log(TAG + "发送 0x06 游戏结束");
            GameEndReqDef reqDef = new GameEndReqDef();
            reqDef.iLastGunUUID = iLastGunUUID;
            reqDef.iCurrentGunUUID = iCurrentGunUUID;
            reqDef.iGunID = iGunID;
            reqDef.iGunLevel = iGunLevel;
            // 0x06 uses the same tracked path, so it is refused while an earlier end request is
            // still pending.
            HttpSendMsg((short)0x06, reqDef);
        }

        //0x28:评论领取奖励
        public static void SendCommentRewardReq()
        {
            Debug.Log("BY_LbHttpMsgReq SendCommentRewardReq");
            CommentRewardReqDef reqDef = new CommentRewardReqDef();
            // 40 is 0x28. It bypasses HttpSendMsg, so it is never refused as a duplicate, opens no
            // collider, is not tracked and does not stamp m_sendMsgTime.
            DispatcherUtil.SendMsg(40, reqDef);
        }
        //0x1f:领取vip炮
        public static void SendReceiveVipGunReq(int iVipLevel)
        {
            Debug.Log("BY_LbHttpMsgReq SendReceiveVipGunReq");
            ReceiveVipGunReqDef reqDef = new ReceiveVipGunReqDef();
            reqDef.iVipLevel = iVipLevel;
            Debug.Log("BY_LbHttpMsgReq iVipLevel" + iVipLevel);
            // 31 is 0x1f.
            HttpSendMsg(31, reqDef);

        }
        //0x2b:兑换奖励
        public static void SendExchangeAwardReq(int iAwardType, int iPropId, string szQQorPhone)
        {
            Debug.Log("BY_LbHttpMsgReq SendExchangeAwardReq");
            ExchangeAwardReqDef reqDef = new ExchangeAwardReqDef();
            reqDef.iAwardType = iAwardType;
            reqDef.iPropId = iPropId;
            reqDef.szQQorPhone = szQQorPhone;
            Debug.Log("BY_LbHttpMsgReq iAwardType" + iAwardType);
            Debug.Log("BY_LbHttpMsgReq iPropId" + iPropId);
            Debug.Log("BY_LbHttpMsgReq szQQorPhone" + szQQorPhone);
            // 43 is 0x2b.
            HttpSendMsg(43, reqDef);


        }
        //0x2d:装备炮台座
        public static void SendEquipGunSeatReq(int iPropId)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BY_LbHttpMsgReq SendEquipGunSeatReq---iPropId=" + iPropId + ",UI_Bag_InfoUI.sending_EquipGunSeatNum=" + UI_Bag_InfoUI.sending_EquipGunSeatNum);
            }
            // Here the idle flag value is -1 or lower. Any value from -1 upward blocks, unlike the
            // gun equip guard, which uses > 0.
            if (UI_Bag_InfoUI.sending_EquipGunSeatNum > -1)//上次请求没结束，等这次消息回来再发
            {
                return;
            }
            UI_Bag_InfoUI.sending_EquipGunSeatNum = iPropId;
            EquipGunSeatReqDef reqDef = new EquipGunSeatReqDef();
            reqDef.iPropId = iPropId;
            Happy_BuYu.GlobalVO.BY_GlobalData.State_Game gameState = Happy_BuYu.GlobalVO.BY_GlobalData.GetGameState();
            // Routing is the same as for the gun equip request. In any other state the flag set
            // above remains and blocks later calls.
            if (gameState== Happy_BuYu.GlobalVO.BY_GlobalData.State_Game.State_Lobby)
            {
                HttpSendMsg(45, reqDef);
            }
            else if (gameState == Happy_BuYu.GlobalVO.BY_GlobalData.State_Game.State_Game)
            {
                DispatcherUtil.SendMsg(45, reqDef, (GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishHttpKey);
            }


        }
        //0x2e:领取首充奖励
        public static void SendReceiveFisrtChargeReq()
        {
            Debug.Log("BY_LbHttpMsgReq SendReceiveFisrtChargeReq");
            ReceiveFisrtChargeReqDef reqDef = new ReceiveFisrtChargeReqDef();
            // 46 is 0x2e.
            HttpSendMsg(46, reqDef);

        }
        //0x2f:领取蓝钻奖励 
        public static void SendReceiveBlueDiamondReq(int iBlueDiamondAwardType, int iLevelOrReceiveTimes)
        {
            Debug.Log("BY_LbHttpMsgReq SendReceiveBlueDiamondReq");
           
            ReceiveBlueDiamondReqDef reqDef = new ReceiveBlueDiamondReqDef();
            // The open id and key are read from the global data at call time, not passed in by the
            // caller.
            reqDef.szQQOpenId = Happy_BuYu.GlobalVO.BY_GlobalData.g_openId;
            reqDef.szQQOpenKey = Happy_BuYu.GlobalVO.BY_GlobalData.g_openKey;
            reqDef.iBlueDiamondAwardType = iBlueDiamondAwardType;
            reqDef.iLevelOrReceiveTimes = iLevelOrReceiveTimes; 
            // 47 is 0x2f.
            HttpSendMsg(47, reqDef);

        }

        //0x30请求点击蓝钻
        public static void SendClickBlueDiamondReq()
        {
            Debug.Log("BY_LbHttpMsgReq SendClickBlueDiamondReq");

            ClickBlueDiamondReqDef reqDef = new ClickBlueDiamondReqDef();
            // 48 is 0x30.
            HttpSendMsg(48, reqDef);

        }
        public static void SendQuitReq()
        {
        }
        //0x33:兑换码
        public static void SendExchangeCodeReq(string szExchangeCode)
        {
            Debug.Log("BY_LbHttpMsgReq SendExchangeCodeReq");
            ExchangeCodeReqDef reqDef = new ExchangeCodeReqDef();
            reqDef.szExchangeCode = szExchangeCode;
            // 51 is 0x33.
            HttpSendMsg(51, reqDef);


        }
        //0x35:获取铸造信息
        public static void SendForgeGunInfoReq()
        {
            Debug.Log("BY_LbHttpMsgReq SendForgeGunInfoReq");
            ForgeGunInfoReqDef reqDef = new ForgeGunInfoReqDef();
            // 53 is 0x35.
            HttpSendMsg(53, reqDef);


        }
        //0x36:铸造
        public static void SendForgeGunReq(int iNextWeaponLevel, int iNeedMaterial0, int iNeedMaterial1, int iNeedMaterial2, int iNeedMaterial3, int iSucNeedEssence)
        {
            Debug.Log("BY_LbHttpMsgReq SendForgeGunReq");
            ForgeGunReqDef reqDef = new ForgeGunReqDef();
            reqDef.iNextWeaponLevel = iNextWeaponLevel;
            reqDef.iNeedMaterial0 = iNeedMaterial0;
            reqDef.iNeedMaterial1 = iNeedMaterial1;
            reqDef.iNeedMaterial2 = iNeedMaterial2;
            reqDef.iNeedMaterial3 = iNeedMaterial3;
            reqDef.iSucNeedEssence = iSucNeedEssence;
            // 54 is 0x36. All six values are copied into the request as given, with no checks.
            HttpSendMsg(54, reqDef);

        }
        //0x37:分解材料
        public static void SendDecomposeMaterialReq(int iPropId, int iPropNum)
        {
            Debug.Log("BY_LbHttpMsgReq SendDecomposeMaterialReq");
            DecomposeMaterialReqDef reqDef = new DecomposeMaterialReqDef();
            reqDef.iPropId = iPropId;
            reqDef.iPropNum = iPropNum;
            // 55 is 0x37.
            HttpSendMsg(55, reqDef);

        }
        //0x23获取用户昵称
        public static void SendGetNickNameReq(int iUserID)
        {
            Debug.Log("BY_LbHttpMsgReq SendGetNickNameReq");
            GetNickNameReqDef reqDef = new GetNickNameReqDef();
            reqDef.iUserID = iUserID;
            Debug.Log("BY_LbHttpMsgReq iUserID" + iUserID);
            // 35 is 0x23.
            HttpSendMsg(35, reqDef);

        }
        public static void SendRankInfoReq()
        {
            GetRankInfoReqDef reqDef = new GetRankInfoReqDef();
            reqDef.pid = int.Parse(Happy_BuYu.GlobalVO.BY_GlobalData.g_pid);
            reqDef.pid = 2;
        }

        public static void SendFriendInfoReq(List<int> lisFriend)
        {
            GetFriendInfoReqDef reqDef = new GetFriendInfoReqDef();
            reqDef.iFriendNum = lisFriend.Count;
            List<object> list = new List<object>();
            list.Add(reqDef);
            for (int i = 0; i < lisFriend.Count; i++)
            {
                list.Add(lisFriend[i]);
            }
        }

        //0x3f:报名快速赛
        public static void SendSignUpFastMtchReq(int iMatchType)
        {
            Debug.Log("BY_LbHttpMsgReq SendSignUpFastMtchReq");
            SignUpFastMtchReqDef reqDef = new SignUpFastMtchReqDef();
            reqDef.iMatchType = iMatchType;
            // 63 is 0x3f, sent through the tracked path.
            HttpSendMsg(63, reqDef);
        }
    }
}
