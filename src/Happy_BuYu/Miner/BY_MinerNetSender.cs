/*
 * Builds and sends the miner mode's HTTP requests, decodes their replies, and moves the mode's
 * screens according to the results. Each Send method fills a request class from the protocol
 * region and passes it, with its message id, to BY_LbHttpMsgReq.HttpSendMsg. Replies come back
 * through HandleInfoRes, keyed by the same id. SendOverNetFail handles network failures and
 * HandleCommonError handles server-side errors. The static fields are shared state across these
 * calls: the last enter request is kept so that an enter refused as already active can be closed
 * with a score-0 pass and then sent again. Replies are either mapped onto fixed-layout classes
 * through XConvert or read field by field from a Sdk.DataInputStream, so the field order in both
 * must match the server.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using Utilities;
using System.Runtime.InteropServices;

/*
 * 全作消恶网络消息类
 */
namespace Happy_BuYu.Miner
{
    /// <summary>
    /// Every member is static, so all callers share one set of flags and one reply dispatcher; no
    /// instance is ever needed.
    /// </summary>
    public class BY_MinerNetSender
    {
        //////////////////////////////////////////////////////
        /// 标记
        const string TAG = "BY_MinerNetSender ";

        /// 消息类型
        const short HANDLE_MINER_GET_INFO = 99;
        /// <summary>
        /// Each id here both tags an outgoing request and selects the reply branch in HandleInfoRes
        /// and the error branches below, so changing an id changes both directions at once.
        /// </summary>
        const short HANDLE_MINER_RECOVER_ENERGY = 100;
        const short HANDLE_MINER_ENTER_ROUND = 101;
        const short HANDLE_MINER_PASS_ROUND = 102;
        const short HANDLE_MINER_EXIT_ROUND = 103;
        const short HANDLE_MINER_BUY_PROPS = 104;
        const short HANDLE_MINER_GET_FRIEND_RANK = 176;
        const short HANDLE_MINER_GET_ROUNDINFO = 177;
        const short HANDLE_MINER_ADD_TIME = 178;
        const short HANDLE_MINER_GET_FRIEND = 179;
        const short HANDLE_MATCH_SERVERINFO = 288;
        /// <summary>
        /// The reply to this id refreshes the same three versus-mode counters that the GET_INFO
        /// reply also fills from its trailing record.
        /// </summary>
        const short HANDLE_SENDMINERDOUBLEDATA = 291;

        /// 界面类型
        const string UI_MINER_CHOICE_PROP = "194";
        /// <summary>
        /// These are identifiers for UIManager.HideUI and OpenUI. The choice-prop panel is hidden
        /// on a failed enter. The friend panel opens from the friend reply. Mode select is swapped
        /// for matching once server info arrives.
        /// </summary>
        const string UI_MINER_FRIEND_INFO = "207";
        const string UI_MINER_MODE_SELECT = "219";
        const string UI_MINER_MATCHING = "220";

        /// 参数记录键
        const string CLASS_EVENT_TIMER_ADD = "49";
        ////////////////////////////////////////////////状态//类成员
        /// 
        /// 
        public static bool isSend = false; //是否正在发送请求
                                           /// 
        public static bool isSendEnter = false;//是否操作异常情况
        /// <summary>
        /// SendMinerEnterRound overwrites this on every call. The pass-round reply replays the
        /// enter only while the value is above 0, so 0 means there is nothing to replay.
        /// isSendEnter, just above, is set true only by the already-in-level branch of
        /// HandleCommonError and is cleared by each enter send.
        /// </summary>
        public static int latelyEnterNum = 0;//操作异常时，上一次序列号
        /// <summary>
        /// Replayed unchanged as sUseProp, so it keeps the prop string of the last enter attempt
        /// even when that attempt was refused.
        /// </summary>
        public static string latelyEnterStr = "";//操作异常时，上一次使用的道具信息
        #region 静态变量
        /// 
        public static void Clear()
        {
            // Resets all four shared fields. This drops any pending enter replay and unblocks
            // SendGetMinerInfo even if its reply never arrived.
            isSend = false;
            isSendEnter = false;
            latelyEnterNum = 0;
            latelyEnterStr = "";
        }
        #endregion

        //////////////////////////////////////////////////消息//静态函数
        #region 静态函数
        /**
         * 获取消恶矿工信息
         * **/
        public static void SendGetMinerInfo()
        {
            // Only this request is guarded by isSend; a second call before a reply is handled is
            // silently dropped. HandleInfoRes clears the flag on a reply of any type, so another
            // request's reply also unblocks this one.
            if (isSend) return;
            CPrint.printString(TAG + "SendMsg---SendGetInfo");

            MsgGetMinerInfoReqDef req = new MsgGetMinerInfoReqDef();

            isSend = true;
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_GET_INFO, req, true);
        }

        /**
         * 恢复体力
         * */
        public static void SendMinerRecoverEnergy()
        {
            CPrint.printString(TAG + "SendMsg---SendMinerRecoverEnergy");

            MsgMinerRecoverEnergyReqDef req = new MsgMinerRecoverEnergyReqDef();

            // There is no isSend guard here. Instead, the reply clears isSendRecoverEnergy on
            // UI_MinerEnergy and UI_ModeSelect, whatever the result.
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_RECOVER_ENERGY, req, true);
        }
        /**
         * 发送进入关卡请求
         */
        public static void SendMinerEnterRound(int num, string usePropStr)
        {
            CPrint.printString(TAG + "SendMsg---SendMinerEnterRound");
            MsgMinerEnterRoundReqDef req = new MsgMinerEnterRoundReqDef();
            req.num = num;
            req.sUseProp = usePropStr;

            // Stored before sending so that, if the server answers that a level is already
            // entered, the pass-round reply can resend exactly this num and prop string.
            latelyEnterNum = num;
            latelyEnterStr = usePropStr;
            // Clearing the flag on each enter send ends the replay chain: a replayed enter cannot
            // trigger another replay unless HandleCommonError sets the flag again.
            isSendEnter = false;
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_ENTER_ROUND, req, true);
        }
        /**
        * 发送闯关成功请求
        */
        public static void SendMinerPassRound(int  score, string consumePropStr, string addPropStr)
        {
            CPrint.printString(TAG + "SendMsg---SendMinerPassRound");
            MsgMinerPassRoundReqDef req = new MsgMinerPassRoundReqDef();
            req.iScore = score;
            req.iConsumeProps = consumePropStr;
            // The caller does not pass the parameter string; it is built by BY_MinerParamRecord's
            // GetSendServerParam_Classic at send time.
            req.iParams = BY_MinerParamRecord.CreateInstance().GetSendServerParam_Classic();
            req.iAddProps = addPropStr;

            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_PASS_ROUND, req, true);
        }

        /**
        * 发送退出闯关请求
        */
        public static void SendMinerExitRound(string propStr)
        {
            CPrint.printString(TAG + "SendMsg---SendMinerExitRound");
            MsgMinerExitRoundReqDef req = new MsgMinerExitRoundReqDef();

            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_EXIT_ROUND, req, true);
        }
        /**
         * 发送购买道具请求
         */
        public static void SendMinerBuyItem(int propId)
        {
            CPrint.printString(TAG + "SendMsg---SendMinerBuyProp");
            MsgMinerBuyItemReqDef req = new MsgMinerBuyItemReqDef();
            req.iPropId = propId;
            // The buy and add-time requests fill the same account, payment and session fields from
            // the global login data, with zoneid and infullPlatform fixed by the sender rather
            // than by the caller.
            req.openId = BY_GlobalData.g_openId;
            req.openKey = BY_GlobalData.g_openKey;
            req.payToken = Constant_Tencent.token_Pay;
            req.pf = Constant_Tencent.pf;
            req.pfKey = Constant_Tencent.pfKey;
            req.sessionId = Constant_Tencent.sessionId;
            req.sessionType = Constant_Tencent.sessionType;
            req.zoneid = 2;
            req.infullPlatform = 0; 
           // Logged only when CPrint.isPrint is on. The log line includes openId, pf, sessionId,
           // sessionType and infullPlatform, but not openKey, payToken or pfKey.
           if(CPrint.isPrint == true)
                Debug.Log(TAG + "openId=" + req.openId + ",pf=" + req.pf + ",sessionId=" + req.sessionId + ",sessionType=" + req.sessionType + ",infullPlatform=" + req.infullPlatform);
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_BUY_PROPS, req, true);
        }

        /**
        * 获取该消恶矿工关卡好友排行信息
        */
        public static void SendGetMinerRoundFriendRank(int roundNum)
        {
            CPrint.printString(TAG + "SendMsg---SendGetMinerRoundFriendRank");
            MsgGetMinerRoundFriendRankReqDef req = new MsgGetMinerRoundFriendRankReqDef();
            // iRoundNum is the only payload. The reply fills BY_GoldenMinerData.list_friendData
            // and calls UI_MinerMap.SetFriendRankData.
            req.iRoundNum = roundNum;
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_GET_FRIEND_RANK, req, true);
        }

        /**
        * 获取该消恶矿工事件关卡信息
        */
        public static void SendGetMinerAreaRoundScore(int areaNum)
        {
            CPrint.printString(TAG + "SendMsg---SendGetMinerAreaRoundScore");
            MsgGetMinerRoundScoreReqDef req = new MsgGetMinerRoundScoreReqDef();
            // areaNum is 1-based: the reply stores its scores at levelScoreArr[curGetAreaNum - 1]
            // and may send this request again for the next area.
            req.iAreaNum = areaNum;
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_GET_ROUNDINFO, req, true);
        }

        /**
	 * 发送请求 获得时间
	 * **/
        public static void SendMinerAddTime()
        {
            CPrint.printString(TAG + "SendMsg---SendMinerAddTime");
            MsgMinerAddTimeReqDef req = new MsgMinerAddTimeReqDef();
            req.openId = BY_GlobalData.g_openId;
            req.openKey = BY_GlobalData.g_openKey;
            req.payToken = Constant_Tencent.token_Pay;
            req.pf = Constant_Tencent.pf;
            req.pfKey = Constant_Tencent.pfKey;
            req.sessionId = Constant_Tencent.sessionId;
            req.sessionType = Constant_Tencent.sessionType;
            req.zoneid = 2;
            req.infullPlatform = 0;
            if (CPrint.isPrint == true)
                Debug.Log(TAG + "openId=" + req.openId + ",pf=" + req.pf + ",sessionId=" + req.sessionId + ",sessionType=" + req.sessionType + ",infullPlatform=" + req.infullPlatform);
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_ADD_TIME, req, true);
        }

        /**
        * 获取腾讯好友信息
        */
        public static void SendMinerGetFriendInfo(string idStr)
        {
            CPrint.printString(TAG + "SendMsg---SendMinerAddTime");
            MsgMinerGetFriendInfoReqDef req = new MsgMinerGetFriendInfoReqDef();
            req.sId = idStr;
            // idStr is sent as-is in a 64-length field. Each friend in the reply is added through
            // FriendManage.AddRankFriend.
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MINER_GET_FRIEND, req, true);
        }

        /// <summary>
        /// 获取后端匹配对战数据（ip）
        /// </summary>
        /// <param name="type">关卡类型</param>
        public static void SendGetMinerDoubleServer(int type)
        {
            MsgGetMinerDoubleServerReqDef req = new MsgGetMinerDoubleServerReqDef();
            // The reply rebuilds both server lists in BY_MinerDoubleNet and then replaces mode
            // select with the matching screen.
            req.levelType = type;
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_MATCH_SERVERINFO, req, true);
        }
        /// <summary>
        /// 获取对战模式基础数据（游戏场次、总积分、连胜场次）
        /// </summary>
        public static void SendGetDoubleMinerInfo()
        {
            sendGetMinerDoubleInfoMsg req = new sendGetMinerDoubleInfoMsg();
            // The request carries only the message head; the reply overwrites game count, total
            // score and winning streak in BY_MinerDoubleData.
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_SENDMINERDOUBLEDATA, req, true);
        }
        #endregion
        //////////////////////////////////////////////////响应//静态函数
        #region 静态函数
        /**
         * 处理消恶矿工基本响应
         */
        public static void HandleInfoRes(byte[] pMsg, int type)
        {
            CPrint.printString(TAG + "HandleInfoRes--");
            // Cleared before the null check and before the type is known, so even an empty or
            // unrelated reply releases SendGetMinerInfo.
            isSend = false;
            // A null payload skips every branch: no data is updated, no screen changes and no
            // follow-up request goes out.
            if (pMsg != null)
            {
                CPrint.printString(TAG + "HandleInfoRes-- pMsg");

                // len is the byte cursor handed to XConvert.ToObject by reference. Each
                // fixed-layout branch sets it before reading, because the parse position is chosen
                // here, not carried over.
                int len = 0;

                if (type == HANDLE_MINER_GET_INFO)// 响应获取消恶矿工信息请求
                {
                    ///////////////////////////////////////////////////////////////////
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_GET_INFO");

                    len = 0;
                    // XConvert advances len past the base record, but the code below still
                    // repositions len from computed sizes before each later read.
                    MsgGetMinerInfoResDef res = XConvert.ToObject<MsgGetMinerInfoResDef>(pMsg, ref len);
                    if (res.iResult == 0)
                    {
                        int sizeRes = XConvert.GetObjectSize<MsgGetMinerInfoResDef>();//基本协议大小
                        int sizeTypeRes = XConvert.GetObjectSize<MsgGetMinerPropInfoResDef>();//道具信息协议大小
                        // sizeMinerRoundFloor is the running offset. It starts after the base
                        // record, then moves past the prop-type block, past iPropType prop records
                        // of sizeTypeRes bytes each, and finally reaches the trailing record. With
                        // iPropType = 2, the trailing record starts at sizeRes + size of the type
                        // block + 2 × sizeTypeRes.
                        int sizeMinerRoundFloor = sizeRes;

                        //基本信息解析
                        BY_GoldenMinerData.m_MinerEnergy = res.iEnergy;

                        BY_GoldenMinerData.m_MinerPassMaxLevelNum = res.iMaxRound;
                        // The server timestamp goes through Sdk.Tools.JavaTimeToUnityTime before
                        // it is stored, and UI_MinerEnergy's timer later works from that stored
                        // start time.
                        BY_GoldenMinerData.m_MinerEnergyStartTime = Sdk.Tools.JavaTimeToUnityTime(res.iEnergyStartTime);
                        //累计星星
                        BY_GoldenMinerData.m_MinerAccumulateStar = res.iAccumulateStar;
                        len = sizeMinerRoundFloor;
                        //道具信息解析
                        MsgGetMinerPropTypeResDef typeRes = XConvert.ToObject<MsgGetMinerPropTypeResDef>(pMsg, ref len);

                        // The offset moves past the type block whether or not any props follow, so
                        // with zero props the trailing record sits right after it.
                        sizeMinerRoundFloor += XConvert.GetObjectSize<MsgGetMinerPropTypeResDef>();
                        // With zero prop types the list becomes null, not empty, so code that
                        // reads m_listMinerPropInfo must handle null.
                        if (typeRes.iPropType > 0)
                        {
                            // A fresh list replaces the old one on every successful reply, so
                            // props from an earlier reply are not carried over.
                            BY_GoldenMinerData.m_listMinerPropInfo = new List<MsgGetMinerPropInfoResDef>();
                            MsgGetMinerPropInfoResDef cellRes;
                            for (int i = 0; i < typeRes.iPropType; i++)
                            {
                                len = sizeMinerRoundFloor;
                                // len is reset to the computed offset before each record, so each
                                // read starts exactly sizeTypeRes past the previous one.
                                cellRes = XConvert.ToObject<MsgGetMinerPropInfoResDef>(pMsg, ref len);
                                BY_GoldenMinerData.m_listMinerPropInfo.Add(cellRes);
                                sizeMinerRoundFloor += sizeTypeRes;
                            }
                        }
                        else
                        {
                            BY_GoldenMinerData.m_listMinerPropInfo = null;
                        }
                        //后续关卡信息
                        len = sizeMinerRoundFloor;
                        // Read only after the loop has advanced the offset past every prop record.
                        // Reading it earlier would decode prop bytes as level and versus data.
                        MsgGetMinerInfoSubsequentResDef subRes = XConvert.ToObject<MsgGetMinerInfoSubsequentResDef>(pMsg, ref len);
                        BY_GoldenMinerData.m_MinerMaxEnterLevelNum = subRes.iNum;

                        BY_MinerDoubleData.gameCount = subRes.iPvpCount;
                        BY_MinerDoubleData.accumulatedIntegral = subRes.iPvpScore;
                        BY_MinerDoubleData.winningStreakCount = subRes.iPvpWinningStreak;
                        // A negative streak from the server is clamped to 0; the
                        // HANDLE_SENDMINERDOUBLEDATA reply applies the same rule.
                        if (BY_MinerDoubleData.winningStreakCount <0)
                        {
                            BY_MinerDoubleData.winningStreakCount = 0;
                        }
                        // Mode select opens only on success. A non-zero iResult instead returns to
                        // the lobby mode select with the copy-map index preselected.
                        UI_MinerModeSelect.EnterMinerModelSelect();
                    }
                    else
                    {//处理为0时的状态
                        BackLobbyModelSesect();
                    }
                }
                else if (type == HANDLE_MINER_RECOVER_ENERGY)// 恢复体力响应
                {
                    ///////////////////////////////////////////////////////////////////
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_RECOVER_ENERGY");

                    len = 0;
                    MsgMinerRecoverEnergyResDef res = XConvert.ToObject<MsgMinerRecoverEnergyResDef>(pMsg, ref len);
                    if (res.iResult == 0)
                    {
                        BY_GoldenMinerData.m_MinerEnergy = res.iEnergy;
                        BY_GoldenMinerData.m_MinerEnergyStartTime = Sdk.Tools.JavaTimeToUnityTime(res.iEnergyStartTime);
                        // The energy timer restarts only when the energy UI exists and is active.
                        // The send flags below are cleared whether iResult is 0 or not, which lets
                        // the player retry after a refusal.
                        if (UI_MinerEnergy.self != null && UI_MinerEnergy.self.gameObject.activeSelf == true)
                        {
                            UI_MinerEnergy.self.StartTiLiTime();
                        }
                    }
                    if (UI_MinerEnergy.self != null)
                    {
                        UI_MinerEnergy.self.isSendRecoverEnergy = false;
                    }
                    if (UI_ModeSelect.self != null)
                    {
                        UI_ModeSelect.self.isSendRecoverEnergy = false;
                    }
                }
                else if (type == HANDLE_MINER_ENTER_ROUND)// 进入矿工关卡响应
                {
                    ///////////////////////////////////////////////////////////////////
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_ENTER_ROUND");

                    len = 0;
                    MsgMinerEnterRoundResDef res = XConvert.ToObject<MsgMinerEnterRoundResDef>(pMsg, ref len);
                    if (res.iResult == 0)
                    {
                        // Raises the highest entered level but never lowers it. For example, with
                        // a stored 7, entering level 9 stores 9, while entering level 5 leaves 7.
                        if (UI_MinerModeSelect.self.levelManage.curLevel.levelNum > BY_GoldenMinerData.m_MinerMaxEnterLevelNum)
                        {
                            BY_GoldenMinerData.m_MinerMaxEnterLevelNum = UI_MinerModeSelect.self.levelManage.curLevel.levelNum;
                        }
                        if (UI_MinerChoiceProp.self!=null)
                        {
                            UI_MinerChoiceProp.self.EffPlay_EnterScene();
                        }
            
                        // Heartbeat mode 1 starts once a level is entered; the pass-round error
                        // path in HandleCommonError calls StartSendHeart(0).
                        CHeart.StartSendHeart(1);
                    }
                    else
                    {
                        // On a failed enter the prop choice panel is hidden and energy is shown as
                        // restored.
                        if (UI_MinerEnergy.self != null)
                        {
                            UIManager.HideUI(UI_MINER_CHOICE_PROP);
                            UI_MinerEnergy.self.SetRestoreEnergy();
                        }
                    }
                }
                else if (type == HANDLE_MINER_PASS_ROUND)// 矿工闯关结算响应
                {
                    ///////////////////////////////////////////////////////////////////
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_PASS_ROUND");
                    // This reply is read in stream order: an int result, a byte count, that many
                    // int pairs, a 256-length string, then a 64-length string. The reads must stay
                    // in exactly this order.
                    Sdk.DataInputStream _ms = new Sdk.DataInputStream(pMsg, 0);
                    int res = _ms.ReadInt(); //异常处理需要重新登陆

                    if (res == 0)
                    {
                        UI_MinerChoiceProp.self.ClearIntoPropList();
                        UI_RightActiveProp.self.HandNetResult();
                        CPrint.printString("是否主动退出闯关游戏：" + ((UI_GoldenMiner)UI_MinerBase.GetInstance()).isActiveClickExit);
                        // When the exit flag is set (by the player's own exit or by
                        // HandleCommonError), the rest of the stream is left unread and the reply
                        // only returns to the map.
                        if (((UI_GoldenMiner)UI_MinerBase.GetInstance()).isActiveClickExit == true)
                        {
                            UI_MinerMap.self.activeExitGame();
                            // This is the second half of the already-in-level recovery: the
                            // score-0 pass has closed the stale level, so the remembered enter is
                            // sent again. That enter send clears isSendEnter.
                            if (isSendEnter == true && latelyEnterNum > 0)
                            {
                                SendMinerEnterRound(latelyEnterNum, latelyEnterStr);//批发请求，解决xml交互中途强退问题
                            }
                            return;
                        }
                        //解析恢复
                        MsgGetMinerPropInfoResDef cellRes;
                        // The count is one byte, so at most 255 prop pairs can follow. Each pair
                        // becomes a new record appended to UI_MinerResult.self.list_RandomProp.
                        byte count = _ms.ReadByte();
                        for (int i = 0; i < count; i++)
                        {
                            cellRes = new MsgGetMinerPropInfoResDef();
                            cellRes.iPropId = _ms.ReadInt();
                            cellRes.iPropAmount = _ms.ReadInt();
                            UI_MinerResult.self.list_RandomProp.Add(cellRes);
                        }

                        // Read so that the stream moves past the signature field to the trophy
                        // string after it.
                        string nonce = _ms.ReadString(ConstLen.LEN_256);  // 数字签名
                        //获取奖杯值
                        string gold = _ms.ReadString(ConstLen.LEN_64);

                        // An empty trophy string leaves UI_ShowAwardUI05.AwardData as it was.
                        // Otherwise the string is split using "|" and "," as separators into a
                        // two-level int array.
                        if (gold.Equals(string.Empty) == false)
                        {
                            UI_ShowAwardUI05.AwardData = Sdk.Tools.splitStrToIntArr2(gold, "|", ",", false);
                        }
                        // CheckProgress decides between the win path and the time-over result
                        // screen; the ability to buy extra time is handled by ADD_TIME, not here.
                        if (((UI_GoldenMiner)UI_MinerBase.GetInstance()).CheckProgress() == true)
                        {
                            //胜利结算逻辑
                            if (UI_MinerModeSelect.self.levelManage.curLevel.latelyStar > 0)
                            {
                                int addStar = 0;
                                // First clear of the level: mark it passed, record the new best,
                                // add all of this run's stars to the total and unlock the next
                                // level. refreshCount 2 is used here and 1 for a replay.
                                if (UI_MinerModeSelect.self.levelManage.curLevel.mIsPass < 1)
                                {
                                    UI_MinerMap.self.refreshCount = 2;
                                    UI_MinerModeSelect.self.levelManage.curLevel.mIsPass = 1;
                                    BY_GoldenMinerData.m_MinerPassMaxLevelNum = UI_MinerModeSelect.self.levelManage.curLevel.levelNum;
                                    UI_MinerModeSelect.self.levelManage.curLevel.mPreviousStar = UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar;
                                    UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar = UI_MinerModeSelect.self.levelManage.curLevel.latelyStar;
                                    BY_GoldenMinerData.m_MinerAccumulateStar += UI_MinerModeSelect.self.levelManage.curLevel.latelyStar;
                                    //开启该地图下的下一关
                                    int nextLevelNum = BY_GoldenMinerData.GetLevelNumByIndex(UI_MinerMap.self.curLevelIndex + 1);
                                    if (nextLevelNum > 0)
                                    {
                                        BY_MinerLevelBase levelObj = UI_MinerModeSelect.self.levelManage.GetLevelObjByNum(nextLevelNum);
                                        if (levelObj != null)
                                        {
                                            levelObj.mIsOpen = (int)BY_Level.OpenType.OT_OPEN;
                                        }
                                    }
                                }
                                else
                                {
                                    UI_MinerMap.self.refreshCount = 1;
                                    UI_MinerModeSelect.self.levelManage.curLevel.mPreviousStar = UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar;
                                    // On a replay, only an improvement is added. For example,
                                    // stored 2 stars and this run 3 gives addStar 1 and stored
                                    // becomes 3; this run 1 changes nothing, though mPreviousStar
                                    // is still set to 2.
                                    if (UI_MinerModeSelect.self.levelManage.curLevel.latelyStar > UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar)
                                    {
                                        addStar = UI_MinerModeSelect.self.levelManage.curLevel.latelyStar - UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar;
                                        UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar = UI_MinerModeSelect.self.levelManage.curLevel.latelyStar;
                                        BY_GoldenMinerData.m_MinerAccumulateStar += addStar;
                                    }
                                }

                                // Unity's Invoke calls EndGame by its name after 0.2 s, so
                                // renaming that method would stop this call without a compile
                                // error.
                                UI_MinerBase.GetInstance().Invoke("EndGame", 0.2f);

                                // The activity and the pass task are credited with the level
                                // number, while the energy-use task gets 1 per win.
                                CustomizeActivityManage.UpdateActivityProgress(CustomActivity.BY_CustomizeActivityData.ActivityType.CA_AdvancePassLevel, UI_MinerModeSelect.self.levelManage.curLevel.levelNum);
                                Task.AddTaskTimes((int)Mission_Cons_Type.CT_Mining_Classic_Use_Energy, 1);
                                Task.AddTaskTimes((int)Mission_Cons_Type.CT_Mining_Classic_Pass, UI_MinerModeSelect.self.levelManage.curLevel.levelNum);
                            }
                        }
                        else
                        {
                            UI_MinerResult.self.ShowUI(UI_MinerResult.ResultType.TYPE_TIMEOVER);
                        }
                    }
                    else
                    {
                        // A non-zero pass result only restarts the energy timer; progress and the
                        // result screen are left untouched.
                        UI_MinerEnergy.self.StartTiLiTime();
                    }
                }
                else if (type == HANDLE_MINER_EXIT_ROUND)// 退出矿工关卡响应
                {
                    // The exit reply is only logged; no data or screen depends on it.
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_EXIT_ROUND");
                }
                else if (type == HANDLE_MINER_BUY_PROPS)// 购买道具响应
                {
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_BUY_PROPS");
                    len = 0;
                    MsgMinerBuyItemResDef res = XConvert.ToObject<MsgMinerBuyItemResDef>(pMsg, ref len);
                    if (res.iResult == 0)
                    {
                        // The item type is taken from UI_MinerMap.sendStoreData at reply time, so
                        // that static must still describe the purchase this reply belongs to.
                        if (BY_MinerStoreItem.StoreType.Type_Prop == UI_MinerMap.sendStoreData.type)//道具增加
                        {
                            BY_LbPlayerNode node = (BY_LbPlayerNode)PokerCommon.Util.GDUtil.myPlay;

                            // The price is applied through AddMoneyOrPropEtc with price[0] as the
                            // first argument and the negated price[1] as the amount. The prop
                            // grant comes from includeItemsArr[0] and includeItemsArr[1].
                            node.AddMoneyOrPropEtc(UI_MinerMap.sendStoreData.price[0], -UI_MinerMap.sendStoreData.price[1], true);
                            UI_MinerMap.self.goodsManage.AddProp(UI_MinerMap.sendStoreData.includeItemsArr[0], UI_MinerMap.sendStoreData.includeItemsArr[1]);
                            UI_MinerChoiceProp.self.InitChoicePropShow();
                            UI_MinerChoiceProp.self.panel_buyConfirm.gameObject.SetActive(false);


                        }
                        else if (BY_MinerStoreItem.StoreType.Type_Energy == UI_MinerMap.sendStoreData.type)//体力增加
                        {

                            // An energy purchase adds includeItemsArr[1] through ChangeEnergy
                            // before charging the price. It then shows the common alert with that
                            // amount as the count.
                            BY_GoldenMinerData.ChangeEnergy(UI_MinerMap.sendStoreData.includeItemsArr[1], false);
                            BY_LbPlayerNode node = (BY_LbPlayerNode)PokerCommon.Util.GDUtil.myPlay;
                            node.AddMoneyOrPropEtc(UI_MinerMap.sendStoreData.price[0], -UI_MinerMap.sendStoreData.price[1], true);

                            string title = TextLib.GetText("alert_868");
                            BY_AlertPanel.m_instance.spr_MessPay.gameObject.SetActive(true);
                            BY_AlertPanel.m_instance.lab_Count.text = UI_MinerMap.sendStoreData.includeItemsArr[1].ToString();
                            GameTools.SetGoodsIconUISprite(BY_AlertPanel.m_instance.spr_messageContProp, 52, false);
                            BY_AlertPanel.m_instance.messageContent.transform.localPosition = Sdk.Tools.GetVector3(0, 100.0f, 0f);
                            BY_AlertPanel.m_instance.Display(title, null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                        }

                    }
                }
                else if (type == HANDLE_MINER_GET_FRIEND_RANK)//消恶矿工关卡好友排行
                {
                    ///////////////////////////////////////////////////////////////////
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_GET_FRIEND_RANK");
                    // Stream layout: an int result and an int row count, then three ints per row:
                    // friend id, rank number and feat.
                    Sdk.DataInputStream _ms = new Sdk.DataInputStream(pMsg, 0);
                    int res = _ms.ReadInt(); //异常处理需要重新登陆
                    if (res == 0)
                    {
                        int size = _ms.ReadInt();
                        //rankNum,摇色子奖励遗弃
                        BY_GoldenMinerData.list_friendData.Clear();
                        // The list is replaced by a new one, so rows from a previous rank reply
                        // are not kept.
                        BY_GoldenMinerData.list_friendData = new List<int[]>();
                        for (int i = 0; i < size; i++)
                        {
                            // Slots 3 and 4 are not sent by the server; they always start as 0 and
                            // -1 and are filled locally.
                            int[] friendData = new int[5];
                            friendData[0] = _ms.ReadInt();  //friendId
                            friendData[1] = _ms.ReadInt();  //rakNum
                            friendData[2] = _ms.ReadInt();  //feat
                            friendData[3] = 0;						//diceFlag暂时保留参数
                            friendData[4] = -1;					//最近进入的好友标志
                            // Rows with feat 0 or below are read, to keep the stream aligned, but
                            // not stored, so the list can be shorter than size.
                            if (friendData[2] > 0)
                            {
                                BY_GoldenMinerData.list_friendData.Add(friendData);
                            }
                        }
                        // The loading bar reaches 0.3 here and 0.6 after the friend reply, which
                        // tracks the order of the map-loading chain.
                        UI_Loading.SetProgress(0.3f, false);
                        UI_MinerMap.SetFriendRankData();
                    }
                }
                else if (type == HANDLE_MINER_GET_FRIEND)//响应获取腾讯好友信息请求
                {
                    ///////////////////////////////////////////////////////////////////
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_GET_FRIEND");
                    // Stream layout: an int result and an int count, then per friend an int id, a
                    // 32-length name, int level, int sex and a 256-length icon address.
                    Sdk.DataInputStream _ms = new Sdk.DataInputStream(pMsg, 0);
                    int res = _ms.ReadInt(); //异常处理需要重新登陆

                    if (res == 0)
                    {
                        int size = _ms.ReadInt();
                        // A count of 0 ends handling here: neither the friend panel nor the
                        // level-loading chain continues.
                        if (size > 0)
                        {
                            for (int i = 0; i < size; i++)
                            {
                                Friend pFriend = new Friend();
                                pFriend.userID = _ms.ReadInt(); //userID
                                pFriend.nickName = _ms.ReadString(32); //nickName
                                pFriend.lv = _ms.ReadInt(); //lv
                                pFriend.sex = _ms.ReadInt(); //sex
                                pFriend.headIconUrl = _ms.ReadString(256);//headIconUrl
                                FriendManage.AddRankFriend(pFriend);
                            }
                            // When the friend panel was asked for, it opens only if the top-three
                            // rank array has at least one entry. Otherwise map loading goes on.
                            if (UI_MinerModeSelect.self.isOpenFriendUI == true)
                            {
                                if (BY_GoldenMinerData.m_FriendTopThreeRankDataArr != null && BY_GoldenMinerData.m_FriendTopThreeRankDataArr.Length > 0)
                                {
                                    UIManager.OpenUI(UI_MINER_FRIEND_INFO, null, 0f, 0f);
                                }
                            }
                            else
                            {
                                UI_Loading.SetProgress(0.6f, false);
                                // Levels already in lisLevels are built from cache; otherwise the
                                // area-score chain starts at curGetAreaNum.
                                if (UI_MinerModeSelect.self.levelManage.lisLevels.Count > 0)//从缓存加载
                                {
                                    UI_MinerModeSelect.self.InitClassicModelMapLevel();
                                }
                                else
                                {
                                    SendGetMinerAreaRoundScore(UI_MinerModeSelect.self.curGetAreaNum);
                                }
                            }
                        }
                    }
                }
                else if (type == HANDLE_MINER_GET_ROUNDINFO)//响应获取消恶矿工关卡信息
                {
                    ///////////////////////////////////////////////////////////////////
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_GET_ROUNDINFO");
                    len = 0;
                    MsgGetMinerRoundScoreResDef res = XConvert.ToObject<MsgGetMinerRoundScoreResDef>(pMsg, ref len);
                    if (res.iResult == 0)
                    {
                        // The score string is split on "," into this area's row, at index
                        // curGetAreaNum - 1.
                        UI_MinerModeSelect.self.levelScoreArr[UI_MinerModeSelect.self.curGetAreaNum - 1] = Sdk.Tools.splitStrToIntArr(res.iRoundScore, ",", true);
                        // The chain stops at area count / 100 + 1. For example, 250 levels gives
                        // 250 / 100 + 1 = 3, so areas are fetched one reply at a time until area 3
                        // arrives and the map is built.
                        if ((BY_GoldenMinerData.GetAllLevelData().Count / 100 + 1) == UI_MinerModeSelect.self.curGetAreaNum)
                        {
                            UI_MinerModeSelect.self.InitClassicModelMapLevel();
                        }
                        else
                        {
                            // The pre-increment moves curGetAreaNum forward before the next
                            // request, and the next reply writes to the row for that new area.
                            SendGetMinerAreaRoundScore(++UI_MinerModeSelect.self.curGetAreaNum);
                        }
                    }
                }
                else if (type == HANDLE_MINER_ADD_TIME)//发送操作是否超时请求响应
                {
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_ADD_TIME");
                    len = 0;
                    MsgGetMinerAddTimeResDef res = XConvert.ToObject<MsgGetMinerAddTimeResDef>(pMsg, ref len);
                    if (res.iResult == 0)				// 增加时间
                    {
                        BY_LbPlayerNode node = (BY_LbPlayerNode)PokerCommon.Util.GDUtil.myPlay;
                        // The price comes from UI_TimeRunningOut's addtimeData and uses the same
                        // negated-amount call as the store. The same BuyPrice[1] is added under
                        // CLASS_EVENT_TIMER_ADD in the parameter record.
                        node.AddMoneyOrPropEtc(UI_TimeRunningOut.self.addtimeData.BuyPrice[0], -UI_TimeRunningOut.self.addtimeData.BuyPrice[1], true);
                        BY_MinerParamRecord.CreateInstance().DicAddCount(CLASS_EVENT_TIMER_ADD, UI_TimeRunningOut.self.addtimeData.BuyPrice[1]);

                        ((UI_GoldenMiner)UI_MinerBase.GetInstance()).panel_Second.gameObject.SetActive(false);
                        UI_TimeRunningOut.self.gameObject.SetActive(false);

                        // Time-limited levels get AddTimeOrStep[0]; any other limit type gets
                        // AddTimeOrStep[1]. Both go through AddCurTime before the game returns to
                        // GAME_INGAME.
                        if (((UI_GoldenMiner)UI_MinerBase.GetInstance()).passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
                        {
                            ((UI_GoldenMiner)UI_MinerBase.GetInstance()).AddCurTime(UI_TimeRunningOut.self.addtimeData.AddTimeOrStep[0]);
                        }
                        else
                        {
                            ((UI_GoldenMiner)UI_MinerBase.GetInstance()).AddCurTime(UI_TimeRunningOut.self.addtimeData.AddTimeOrStep[1]);
                        }
                        ((UI_GoldenMiner)UI_MinerBase.GetInstance()).ChangeMinerGameState(BY_MinerGame.GameState.GAME_INGAME);
                        // BuyAmount counts successful time purchases on the panel and is raised
                        // only after the time has been added.
                        UI_TimeRunningOut.self.BuyAmount++;
                    }
                }
                else if(type == HANDLE_MATCH_SERVERINFO)
                {
                    Sdk.DataInputStream _ms = new Sdk.DataInputStream(pMsg, 0);
                    int res = _ms.ReadInt(); //异常处理需要重新登陆
                    if (res == 0)
                    {
                        // Both lists are reset to null so that addToStrArr2 builds them from empty
                        // for this reply.
                        BY_MinerDoubleNet.serverInfo = null;
                        BY_MinerDoubleNet.freeFlowServerInfo = null;
                        int size = _ms.ReadInt();
                        string[] doubleServerInfo = new string[] { "", "", "", "" };
                        for (int i = 0; i < size; i++)
                        {
                            // Each entry in the first list is a 48-length address string and three
                            // ints, all stored as strings.
                            doubleServerInfo = new string[] { _ms.ReadString(48), _ms.ReadInt() + "",_ms.ReadInt()+"",_ms.ReadInt()+"" };
                            BY_MinerDoubleNet.serverInfo = Sdk.Tools.addToStrArr2(BY_MinerDoubleNet.serverInfo, doubleServerInfo, 1);
                            CPrint.printString(TAG + " ip = " + BY_MinerDoubleNet.serverInfo[i][0]);
                        }
                        // The second loop must run after the first. It reads only a 48-length
                        // string and one int per entry and copies slots 2 and 3 from the first
                        // list at the same index. With size 2, the stream holds 2 × (string, int,
                        // int, int) and then 2 × (string, int).
                        for (int i = 0; i < size; i++)
                        {
                            doubleServerInfo = new string[] { _ms.ReadString(48),_ms.ReadInt()+"", BY_MinerDoubleNet.serverInfo[i][2] +"", BY_MinerDoubleNet.serverInfo[i][3] +"" };
                            BY_MinerDoubleNet.freeFlowServerInfo = Sdk.Tools.addToStrArr2(BY_MinerDoubleNet.freeFlowServerInfo, doubleServerInfo, 1);
                            CPrint.printString(TAG + " freeIp = " + BY_MinerDoubleNet.freeFlowServerInfo[i][0]);
                        }
                        //匹配
                        UIManager.HideUI(UI_MINER_MODE_SELECT);
                        // The matching screen opens only after both lists are filled; a non-zero
                        // result only logs an error and stays on mode select.
                        UIManager.OpenUI(UI_MINER_MATCHING, false, 0f, 0f);
                    }
                    else
                    {
                        Debug.LogError("获取失败");
                    }
                }
                else if(type == HANDLE_SENDMINERDOUBLEDATA)
                {
                    Sdk.DataInputStream _ms = new Sdk.DataInputStream(pMsg, 0);
                    int res = _ms.ReadInt(); //异常处理需要重新登陆
                    if (res == 0)
                    {
                        BY_MinerDoubleData.gameCount = _ms.ReadInt();
                        BY_MinerDoubleData.accumulatedIntegral = _ms.ReadInt();
                        BY_MinerDoubleData.winningStreakCount = _ms.ReadInt();
                        // This is the same clamp as in the GET_INFO reply, so a negative streak is
                        // always stored as 0.
                        if (BY_MinerDoubleData.winningStreakCount < 0)
                        {
                            BY_MinerDoubleData.winningStreakCount = 0; 
                        }
                    }
                }
            }
        }


        /**
         * 全作消恶网络请求异常，具体函数归类
         */
        public static bool SendOverNetFail(int reqType)
        {

            // Shows a network-failure alert with a code and a recovery callback for each request
            // group: 1 GET_INFO → BackLobbyModelSesect, 2 PASS_ROUND → BackMapLevel, 3 ENTER_ROUND
            // → EnterLevelFail, 4 rank, friend or round info → BackModelSelect. It returns true
            // for codes 2–4, and false for GET_INFO (after its alert) and for every other type.
            if (HANDLE_MINER_GET_INFO == reqType)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_004") + ",code=1", null, BackLobbyModelSesect);
            }
            else if (HANDLE_MINER_PASS_ROUND == reqType)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_004") + ",code=2", null, BackMapLevel);
                return true;
            }
            else if (HANDLE_MINER_ENTER_ROUND == reqType)
            {

                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_004") + ",code=3", null, EnterLevelFail);
                return true;
            }
            else if (HANDLE_MINER_GET_FRIEND_RANK == reqType
             || HANDLE_MINER_GET_FRIEND == reqType
             || HANDLE_MINER_GET_ROUNDINFO == reqType)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_004") + ",code=4", null, BackModelSelect);
                return true;
            }
            return false;
        }

        /**
         * 处理通用返回的业务异常
         */
        public static void HandleCommonError(int iReqType, string errorInfo)
        {
            // This message prefix is checked before the request type, so for any request it only
            // stops the energy timer and returns.
            if (errorInfo.StartsWith("请先退出关卡再结算体力"))
            {
                if (UI_MinerEnergy.self != null)
                {
                    UI_MinerEnergy.self.StopTiLiTime();
                }
                return;
            }

            if (iReqType == HANDLE_MINER_GET_INFO)
            {
                BackLobbyModelSesect();
            }
        else if (iReqType == HANDLE_MINER_ENTER_ROUND)
            {
                // An enter refused with this prefix is treated as a level still open on the
                // server. The exit flag and isSendEnter are set, then a score-0 pass is sent; its
                // reply returns to the map and resends the remembered enter.
                if (errorInfo.StartsWith("已经进入关卡"))
                {
                    CPrint.printString("BY_MinerNetSender =" + errorInfo);
                    ((UI_GoldenMiner)UI_MinerBase.GetInstance()).isActiveClickExit=true;//操作枢纽什么
                    isSendEnter = true;
                    SendMinerPassRound(0, UI_RightActiveProp.self.UsePropListToStr(), UI_RightActiveProp.self.ObtainPropListToStr());
                     
                }
                else
                {
                    // Any other enter error shows the message and sends the same score-0 pass.
                    // isSendEnter stays false, so the pass reply returns to the map without
                    // entering again.
                    BY_AlertPanel.m_instance.Display(errorInfo, string.Empty,
                                            null, false, null, 10, null, false);

                    //对应操作  常规处理提示后退出（是否需要返回唯一），重登陆，重进游戏
                    ((UI_GoldenMiner)UI_MinerBase.GetInstance()).isActiveClickExit = true;//操作枢纽什么
                    SendMinerPassRound(0, UI_RightActiveProp.self.UsePropListToStr(), UI_RightActiveProp.self.ObtainPropListToStr());
                }

            }
            else if (iReqType == HANDLE_MINER_PASS_ROUND)
            {
                BackMapLevel();
                // A pass error returns to the map and switches the heartbeat to mode 0, the
                // counterpart of the mode 1 started on a successful enter.
                CHeart.StartSendHeart(0);
            }
            else if (iReqType == HANDLE_MINER_GET_FRIEND_RANK
                   || iReqType == HANDLE_MINER_GET_ROUNDINFO
                   || iReqType == HANDLE_MINER_GET_FRIEND)
            {
                // Round, rank and friend errors hide the loading screen and leave the map, the
                // same steps as BackModelSelect.
                UI_Loading.HideLoading();
                UI_MinerMap.self.LeaveMap();
            }
                         
        }
        //退出
        public static void ExceptionExitFun()
        {
            // The quit flag is set before Sdk.Tools.Exit is called.
            BY_LobbyMain.m_bQuitAllGame = true;
            Sdk.Tools.Exit();
        }
        /** 返回关卡选择界面 */
        public static void BackMapLevel()
        {
            // Used as the alert callback for code 2 and directly by the pass error path. The entry
            // prop list is cleared before the map exits the game.
            UI_MinerChoiceProp.self.ClearIntoPropList();
            UI_MinerMap.self.activeExitGame();
        }
        public static void EnterLevelFail()
        {
            // Does the same as the failed-enter reply branch: it does nothing unless the energy UI
            // exists.
            if (UI_MinerEnergy.self != null)
            {
                UIManager.HideUI(UI_MINER_CHOICE_PROP);
                UI_MinerEnergy.self.SetRestoreEnergy();
            }
        }
        public static void BackModelSelect()
        {
            // Callback for code 4; it hides loading and leaves the map, as the common-error branch
            // for round, rank and friend requests does.
            UI_Loading.HideLoading();
            UI_MinerMap.self.LeaveMap();
        }
        public static void BackLobbyModelSesect()
        {
            UI_Loading.HideLoading();
            // The copy-map index is set before BackToModeSelect so that the mode select it returns
            // to has that entry chosen.
            UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_CopyMap;
            UI_ModeSelect.BackToModeSelect();
        }
        #endregion

        #region 通讯协议

        /// <summary>
        /// Requests begin with LBMsgHeadDef. With sequential layout, XConvert handles fields in
        /// declared order, and the ConstLen value on a string field sets its length, so reordering
        /// or resizing any field changes the bytes sent or read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerInfoReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();	// 通用消息头
        }

        /// <summary>
        /// The GET_INFO base record: four ints and a long, in this order. Its size is the offset at
        /// which the prop-type block starts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerInfoResDef
        {
            public int iResult; 						    // 等于0标识获取成功
            public int iEnergy;                             // 当前体力
            public int iMaxRound;                           // 已经通过的关卡数
            public long iEnergyStartTime;                   // 恢复体力的开始时间戳
            public int iAccumulateStar;             //三星累计获得星星数
        }

        /// <summary>
        /// A single byte gives the number of prop records that follow it in the GET_INFO reply.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerPropTypeResDef
        {
            public byte iPropType;                              // 道具种类
        }

        /// <summary>
        /// The trailing GET_INFO record, read after all prop records; the last three fields feed
        /// BY_MinerDoubleData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerInfoSubsequentResDef
        {
            public int iNum;								// 可以进入的最大竞技场

            public int iPvpCount;                       // 当局全作消恶对战场次
            public int iPvpScore;                       // 当局对战总积分
            public int iPvpWinningStreak;               // 当局对战连胜场次
        }

        /// <summary>
        /// A single 256-length string record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerNoteResDef
        {
            [MyAttribute(ConstLen.LEN_256)]
            public string iforbidNote;                            // 禁止发出声音广播信息
        }

        /// <summary>
        /// A single 64-length string record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerBoxResDef
        {
            [MyAttribute(ConstLen.LEN_64)]
            public string iboxNote;							// 宝箱抽奖获取信息
        }

        /// <summary>
        /// Filled by XConvert in the GET_INFO reply and built field by field from the stream in the
        /// pass-round reply; both ways read two ints.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerPropInfoResDef
        {
            public int iPropId;                             // 道具ID
            public int iPropAmount;                         // 道具数量
        }

        //恢复体力协议

        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerRecoverEnergyReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
        }

        /// <summary>
        /// An int result, an int energy value and a long timestamp, read from offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerRecoverEnergyResDef
        {
            public int iResult;                             // 等于0标识获取成功
            public int iEnergy;                             // 恢复体力值
            public long iEnergyStartTime;                   // 恢复体力的开始时间戳
        }

        //进入关卡协议

        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerEnterRoundReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            public int num;                                 // 关卡号*关卡类型*扩展数    关卡号(num)*100 + 关卡类型 (conifgType)*10 +难度系数
            /// <summary>
            /// The prop string for an enter request is given 512 in length here.
            /// </summary>
            [MyAttribute(ConstLen.LEN_512)]
            public string sUseProp;                          // 使用的道具列表    非回合制
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerEnterRoundResDef
        {
            public int iResult;                             // 等于0标识获取成功
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerPassRoundReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            public int iScore;                              // 分数
            /// <summary>
            /// The consumed and gained prop strings are each 128 in length, and the parameter
            /// string is 512.
            /// </summary>
            [MyAttribute(ConstLen.LEN_128)]
            public string iConsumeProps;                    // 所用道具

            //产生指定协议

            [MyAttribute(ConstLen.LEN_512)]
            public string iParams;                          // 参数   模式道具*糖果数*方块数*箭类型*打击数

            [MyAttribute(ConstLen.LEN_128)]
            public string iAddProps;						// 获取的道具
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerPassRoundResDef
        {
            public int iResult;								// 等于0标识获取成功
            public byte iPropType;                         // 道具种类
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerExitRoundReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerExitRoundResDef
        {
            public int iResult;                         // 等于0标识获取成功
        }


        /**
       * 购买竞技场道具请求
       */
        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerBuyItemReqDef
        {
            /// <summary>
            /// The credential fields match the add-time request field for field, and both senders
            /// fill them the same way.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            public int iPropId;                             // 道具ID
            [MyAttribute(ConstLen.LEN_200)]
            public string openId;                            // openId
            [MyAttribute(ConstLen.LEN_200)]
            public string openKey;                           // openKey
            [MyAttribute(ConstLen.LEN_200)]
            public string payToken;                          // 支付token
            [MyAttribute(ConstLen.LEN_100)]
            public string pf;                                // pf
            [MyAttribute(ConstLen.LEN_200)]
            public string pfKey;                             // pfKey
            public int zoneid;                              // 分区id
            [MyAttribute(ConstLen.LEN_200)]
            public string sessionId;							// 登陆类型: QQ登陆 "openid" WX登陆 "hy_gameid"
            [MyAttribute(ConstLen.LEN_200)]
            public string sessionType;                       // 登陆类型: QQ登陆 "kp_actoken"  WX登陆 "wc_actoken"
            public int infullPlatform;//是否为全平台
        }

        /**
        * 购买竞技场道具响应
        */
        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerBuyItemResDef
        {
            public int iResult;                             // 等于0标识获取成功
        }

        /**
        * 消恶矿工,关卡好友排行信息  
        */
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerRoundFriendRankReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            public int iRoundNum;                           // 关卡序号
        }

        /// <summary>
        /// A record pair of result and friend count.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerRoundFriendRankAmountResDef
        {
            public int iResult;                             // 等于0标识获取成功
            public int iFriendAmount;                       // 好友信息个数
        }

        /// <summary>
        /// A friend record with an id, 64-length name, level, sex and 64-length icon string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerRoundFriendInfoResDef
        {
            public int iUserID;                             // 好友用户ID
            [MyAttribute(ConstLen.LEN_64)]
            public string iName;                            // 名字
            public int iLv;                                 // 等级
            public int iSex;                                // 性别，0女1男
            [MyAttribute(ConstLen.LEN_64)]
            public string iHeadUrc;                         // 头像
        }

        /**
        * 消恶矿工,关卡区域对应得分  
        */
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerRoundScoreReqDef
        {
            /// <summary>
            /// The area number, 1-based, follows the message head.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            public int iAreaNum;                           // 区域序号
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerRoundScoreResDef
        {
            public int iResult;                             // 等于0标识获取成功
            /// <summary>
            /// A comma-separated score list for one area, split by the GET_ROUNDINFO branch into
            /// one int row.
            /// </summary>
            [MyAttribute(ConstLen.LEN_512)]
            public string iRoundScore;                      // 关卡分数
        }

        /**
         * 购买时间道具请求
         */
        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerAddTimeReqDef
        {
            /// <summary>
            /// Has the same layout as the buy request without iPropId; the reply carries only
            /// iResult.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            [MyAttribute(ConstLen.LEN_200)]
            public string openId;                            // openId
            [MyAttribute(ConstLen.LEN_200)]
            public string openKey;                           // openKey
            [MyAttribute(ConstLen.LEN_200)]
            public string payToken;                          // 支付token
            [MyAttribute(ConstLen.LEN_100)]
            public string pf;                                // pf
            [MyAttribute(ConstLen.LEN_200)]
            public string pfKey;                             // pfKey
            public int zoneid;                              // 分区id
            [MyAttribute(ConstLen.LEN_200)]
            public string sessionId;							// 登陆类型: QQ登陆 "openid" WX登陆 "hy_gameid"
            [MyAttribute(ConstLen.LEN_200)]
            public string sessionType;                       // 登陆类型: QQ登陆 "kp_actoken"  WX登陆 "wc_actoken"
            public int infullPlatform;//是否为全平台
        }

        /**
         * 时间增加响应
         */
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerAddTimeResDef
        {
            /// <summary>
            /// Only iResult is read; the time and price come from UI_TimeRunningOut's addtimeData.
            /// </summary>
            public int iResult;                             // 等于0标识获取成功
        }

        /**
        * 消恶矿工,以id获取腾讯好友信息
        */
        [StructLayout(LayoutKind.Sequential)]
        public class MsgMinerGetFriendInfoReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            /// <summary>
            /// The id string sent by SendMinerGetFriendInfo, 64 in length.
            /// </summary>
            [MyAttribute(ConstLen.LEN_64)]
            public string sId;                              // "id"
        }

        /// <summary>
        /// 获取匹配后的server数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMinerDoubleServerReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
            /// <summary>
            /// Set from the type argument of SendGetMinerDoubleServer.
            /// </summary>
            public int levelType;                               // 类型：1新手/2经典/3
        }

        /// <summary>
        /// 获取对战数据统计（场次、积分、连胜场次）
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendGetMinerDoubleInfoMsg
        {
            /// <summary>
            /// Only the message head is sent.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();    // 通用消息头
        }

        #endregion
    }
}
