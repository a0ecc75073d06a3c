/*
 * Handles the shooting side of a four-seat fishing table: bullets fired locally, shot
 * confirmations and kill results from the server, gun status buffs, seats, bets, props, relief and
 * match counters, plus a periodic tick. HandleInsideMsg takes client-side events, HandleNetMsg
 * decodes server packets, and UpdateFiftyMs counts down cooldowns and gun statuses. All three read
 * and write the shared table, player and global-parameter objects from GDUtil, and they raise
 * follow-up events with InsideMsgUtil under the global fish child key. tableItem.m_lastBaseShot is
 * shared scratch state that each shot-type message overwrites before it is read. A local shot must
 * pass through ADVANCE_MYSELF_SHOT first, because the cost and counters it records are later
 * settled by UDP_SHOT_RESPONSE or refunded by UDP_SHOT_FAIL.
 */
using System;
using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Util;
using UnityEngine;
using PokerUtil;
using Utilities;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Daily;
using Happy_BuYu;
using Happy_BuYus.Util;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// Command object that routes both inside (client) messages and UDP network messages for the
	/// gun and shot logic. It keeps a few cached references and reusable buffers between calls.
	/// </summary>
	public class BY_GameUdpGunCommand : IGameLogicCommand
	{
        const string TAG = "BY_GameUdpGunCommand ";

        /// <summary>
        /// Event names this class sends through InsideMsgUtil. Listeners match on the string
        /// values, so changing a value breaks every receiver that expects the old one.
        /// </summary>
        public const string APPEAR_GUN_STATUS = "appearGunStatus";
        public const string REMOVE_GUN_STATUS = "removeGunStatus";
        
        public const string ADD_AIRCRAFT = "addAircraft";
        public const string REMOVE_AIRCRAFT = "removeAircraft";
        public const string CHANGE_SEAT = "changeSeat";

        /// <summary>
        /// Sent to this command as inside messages when the local player fires a bullet or drops a
        /// virtual net. The client applies these before the server replies so the shot appears
        /// without waiting on the round trip.
        /// </summary>
        public const string ADVANCE_MYSELF_SHOT = "advanceMyselfShot";
        public const string ADVANCE_MYSELF_VIRTUAL_NET = "advanceMyselfVirtualNet";

        /// <summary>
        /// Raised once the local player's award-fish counters have been increased by a kill result.
        /// </summary>
        public const string AWARD_FISH = "awardFish";

        public const string SET_PAUSE_FIRE = "setPauseFire";
        public const string CHANGE_BET_SELF = "changeBetSelf";
        public const string CLEAR_SELF_SHOT = "clearSelfShot";
        /// <summary>
        /// Match-point events, one per room mode. The payload array is point, remaining shot count,
        /// display position.
        /// </summary>
        public const string MATCH_SHOT = "matchPoint";
        public const string FAST_MATCH_SHOT = "fastMatchPoint";
        public const string MATCH_ChangeSelfGunSeat = "ChangeSelfGunSeat";  //新增比赛换炮
        public const string DAILY_MATCH_SHOT = "dailyMatchShot";
        public const string GRANDPRIX_MATCH_SHOT = "grandPrixMatchShot";

        //缓存参数，避免循环创建和销毁
        Dictionary<int, int> temp = new Dictionary<int, int>();
        /// <summary>
        /// lisReadyRemoveStatus collects gun-status keys that run out during a tick, so they can be
        /// removed after the dictionary enumeration has finished. The temp dictionary above plays
        /// the same role for prop cooldown values.
        /// </summary>
        List<int> lisReadyRemoveStatus = new List<int>();
        /// <summary>
        /// These three references are read from GDUtil when the object is built. Only UpdateFiftyMs
        /// uses them, and it fetches any that are still null again, so an instance built before the
        /// table existed catches up on its first tick.
        /// </summary>
        BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
        BY_GameGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
        BY_GamePlayerNode myPlay = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;


        /// <summary>
        /// Bounds check used before indexing arrays with positions or indexes taken from a packet.
        /// A null collection gives false. For example, with 4 seats, index 4 or -1 gives false and
        /// the handler returns without touching state.
        /// </summary>
        private static bool IsInRange(System.Collections.ICollection items, int index)
        {
            return items != null && index >= 0 && index < items.Count;
        }

		/// <summary>
		/// Handles events raised inside the client. msgContent must have the concrete type each
		/// case casts it to: UdpShotReqSmall for a shot, VirtualNet for a net, and a boxed int for
		/// a bet change.
		/// </summary>
		public void HandleInsideMsg(string strMsgType, System.Object msgContent)
		{
            BY_GamePlayerNode myPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam param = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;

			// Message types with no case here are ignored without any effect.
			switch (strMsgType)
			{
                //显示逃跑提示
                case "escapeNoticeMsg":
                    if (CPrint.isPrint)
                    {
                        Debug.LogError("BY_GameUdpGunCommand  玩家“逃跑”通知 msgContent=" + msgContent);
                    }
                    // Passes the escape notice payload on unchanged as a REMOVE_AIRCRAFT event, so
                    // the listener for that event removes the escaped player's aircraft.
                    InsideMsgUtil.SendInsideMsg(REMOVE_AIRCRAFT, msgContent, param.m_strFishChildKey);
                  
                    break;
                //本地点击发射子弹到鱼塘中去
				case ADVANCE_MYSELF_SHOT:
					{
                        // The bet is read before anything else so that the cost, the log key and
                        // m_lastBaseShot all use the same value, even if a bet change comes in
                        // later.
                        int betValue = (int)myPlayerNode.m_iCurBetValue;

                        UdpShotReqSmall msgShotReq = msgContent as UdpShotReqSmall;
                        // extraData packs three 2-bit fields. Bits 7-6 are the seat position, bits
                        // 5-4 the virtual flag and bits 3-2 the shot level. Example: extraData
                        // 0x9C (1001 1100) gives position 2, virtual 1 and level 3.
                        int iPlayerPos = (msgShotReq.extraData >> 6) & 0x03;

                        tableItem.m_lastBaseShot.iVirtual = (msgShotReq.extraData >> 4) & 0x03;
                        tableItem.m_lastBaseShot.iShotLevel = (msgShotReq.extraData >> 2) & 0x03;   //狂暴值挪下
                        tableItem.m_lastBaseShot.iShotID = msgShotReq.cShotID;

                        //真正的子弹角度为发送角度+180度
                        int iGunAngle = msgShotReq.sAngleValue;
                        // The angle is corrected per seat. Seats 0 and 1 add 180 only when the
                        // sent angle is above 90, so 100 becomes 280 while 80 stays 80. Seats 2
                        // and 3 always add 90, so 30 becomes 120.
                        if ((iPlayerPos == 0 || iPlayerPos == 1) && msgShotReq.sAngleValue > 90)
                        {
                            iGunAngle = msgShotReq.sAngleValue + 180;
                        }
                        else
                        {
                            if (iPlayerPos == 2 || iPlayerPos == 3)
                            {
                                iGunAngle = msgShotReq.sAngleValue + 90;
                            }
                        }
                        tableItem.m_lastBaseShot.fAngleValue = iGunAngle;

                        tableItem.m_lastBaseShot.iShotType = BY_GameGlobalParam.ShotClassType.SHOT_NORMAL;
                        tableItem.m_lastBaseShot.iBetValue = betValue;
                        tableItem.m_lastBaseShot.iShotBodyType = BY_SpecialGunProfiles.GetShotBodyType(msgShotReq.usShotBodyType);
                        // If gun status key 5 is active on the local player, the shot type is
                        // switched from normal to penetrate.
                        if (myPlayerNode.m_dicLogicGunStatus.ContainsKey(5))
                        {
                            tableItem.m_lastBaseShot.iShotType = BY_GameGlobalParam.ShotClassType.SHOT_PENETRATE;
                        }
                        tableItem.m_lastBaseShot.iPos = iPlayerPos;
                        // The cost is level × bet × penetrate count. iPenetrateNum is not set in
                        // this method, so it is whatever m_lastBaseShot last held. Example: level
                        // 1, bet 50, penetrate 1 gives 50.
                        float hasUseActCost = tableItem.m_lastBaseShot.iShotLevel * tableItem.m_lastBaseShot.iBetValue * tableItem.m_lastBaseShot.iPenetrateNum;

                        //扣除发出去的子弹的钱
                        if (param.m_bIsFastMatchRoom)
                        {
                        }
                        else if (param.m_bIsDailyRoom)
                        {

                        }
                        else if (param.m_bIsGrandPrixRoom)
                        {
                            // Gold is taken off locally at fire time only in grand-prix and normal
                            // rooms. Fast-match and daily rooms take nothing here. UDP_SHOT_FAIL
                            // gives this amount back.
                            myPlayerNode.ReduceGold((int)hasUseActCost);
                        }
                        else
                        {
                            myPlayerNode.ReduceGold((int)hasUseActCost);
                        }


                        //优化,如果是自己点击了发射，没必要等待服务器再回发射结果，否则子弹发射会有点延迟
                        myPlayerNode.SetAlreadyShotReq(false, tableItem.m_lastBaseShot.iVirtual);

                        // Counts bullets in flight. UDP_SHOT_NET_RESPONSE and UDP_SHOT_FAIL
                        // decrement it again for the local seat.
                        myPlayerNode.m_iCurExistsShot++;
                        // The seat comes from the packet's own position bits, not from the local
                        // player's seat, and it is marked active with a millisecond timestamp
                        // (DateTime ticks are 100 ns, so ticks / 10000 gives ms).
                        BY_GamePlayerNode shotBulletShooter = tableItem.m_ArrSPlayers[tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode;
                        shotBulletShooter.m_activeTime = DateTime.UtcNow.Ticks / 10000;

                        // Cost and level are stored by shot ID. UDP_SHOT_FAIL reads the cost back
                        // by the same ID to refund it, so this entry has to be written before a
                        // failure can arrive. A reused ID overwrites the older entry.
                        myPlayerNode.m_dicShotMoneyHistroy[tableItem.m_lastBaseShot.iShotID] = (int)hasUseActCost;
                        myPlayerNode.m_dicShotLevelHistroy[tableItem.m_lastBaseShot.iShotID] = tableItem.m_lastBaseShot.iShotLevel;

                        // A shot ID that failed before is removed from the fail list when it is
                        // used again. m_iShotReqConfirCount counts shots still awaiting server
                        // confirmation, and UDP_SHOT_RESPONSE and UDP_SHOT_FAIL each decrement it.
                        myPlayerNode.m_lisFailShot.Remove(msgShotReq.cShotID);
                        myPlayerNode.m_iShotReqConfirCount++;

                        // m_reduceMoneyLog is a two-level tally, bet → shot level → number of
                        // shots. The inner dictionary and counter are created on first use.
                        // Example: two level-1 shots at bet 50 leave m_reduceMoneyLog[50][1] == 2.
                        if (!myPlayerNode.m_reduceMoneyLog.ContainsKey(betValue))
                        {
                            myPlayerNode.m_reduceMoneyLog[betValue] = new Dictionary<int, int>();

                        }

                        if (!myPlayerNode.m_reduceMoneyLog[betValue].ContainsKey(tableItem.m_lastBaseShot.iShotLevel))
                        {
                            myPlayerNode.m_reduceMoneyLog[betValue][tableItem.m_lastBaseShot.iShotLevel] = 0;
                        }
                        myPlayerNode.m_reduceMoneyLog[betValue][tableItem.m_lastBaseShot.iShotLevel]++;
                        // Running total of gold spent on the local player's shots. Shot-fail
                        // refunds are tallied separately in m_iAddMoneyShotFailTotal.
                        myPlayerNode.m_iReduceMoneyTotal += (int)hasUseActCost;
                    }
					break;
                case ADVANCE_MYSELF_VIRTUAL_NET:
                    {
                        // Builds a local virtual net straight away from a pooled NetGeneralInfo.
                        // The server echo for the player's own seat is ignored in
                        // UDP_VIRTUAL_NET_RESPONSE, so the net is not added twice.
                        VirtualNet virtualNet = msgContent as VirtualNet;
                        NetGeneralInfo netGeneralInfo = BY_GameContain.Instance().GetIdleNetGeneral();
                        netGeneralInfo.iNetID = -1;
                        netGeneralInfo.iPos = myPlayerNode.m_iTableNumExtra;
                        netGeneralInfo.netType = BY_GameGlobalParam.NetClassType.NET_VIRTUAL;
                        // Net coordinates arrive as integers in hundredths. For example, usNetX
                        // 12345 becomes x = 123.45.
                        netGeneralInfo.position = new Vector3(virtualNet.usNetX / 100.0f,virtualNet.usNetY / 100.0f,virtualNet.usNetZ / 100.0f);
                        netGeneralInfo.iBetValue = (uint)myPlayerNode.m_iCurBetValue;
                        BY_GameContain.Instance().AddNetGeneral(netGeneralInfo);
                    }
                    break;
                case CHANGE_BET_SELF:
                    {
                        // msgContent must be a boxed int, because any other type makes the
                        // unboxing cast throw. Clearing m_bAlreadyChangeBetReq lets the player
                        // send another bet change request.
                        int lastBet = (int)msgContent;
                        myPlayerNode.m_iCurBetValue = (TssSdtInt)lastBet;
                        myPlayerNode.m_bAlreadyChangeBetReq = false;
                    }
                    break;
			}
		}

		//收到服务器端发送的网络消息的处理函数
		//iMsgType 消息类型
		//pMsg	    消息结构体的地址
		//iLen	    消息结构体的大小
		public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen,string strSocketDispatcherKey)
		{
            // The shared objects are read fresh on every packet rather than taken from the cached
            // fields.
            BY_GamePlayerNode myPlay = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam param = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            // Only some cases read with this stream. Most others map the whole packet onto a
            // structure with XConvert.ToObject.
            Sdk.DataInputStream kBuffer = null;
            switch (iMsgType)
            {
                // A heartbeat sends record 160 and refreshes the local player's activity timestamp
                // in milliseconds.
                case (int)BY_GameUdpMsgType.UDP_HEART_NOTICE://心跳通知
                    {
                        Happy_BuYus.Util.BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 160);
                        BY_GamePlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
                        playerNode.m_activeTime = DateTime.UtcNow.Ticks / 10000;

                    }
                    break;
                //处理发射确认
                case (int)BY_GameUdpMsgType.UDP_SHOT_RESPONSE:
                    {
                        int iPlayerPos = 0;

                        // Fields are read one byte at a time in wire order. All six are single
                        // bytes, including angle, body type and bet index.
                        kBuffer = new Sdk.DataInputStream(pMsg, 0);

                        UdpShotResSmall msgShotReq = new UdpShotResSmall();
                        msgShotReq.cMsgType = kBuffer.ReadByte();
                        msgShotReq.cShotID = kBuffer.ReadByte();
                        msgShotReq.sAngleValue = kBuffer.ReadByte();
                        msgShotReq.usShotBodyType = kBuffer.ReadByte();
                        msgShotReq.extraData = kBuffer.ReadByte();
                        msgShotReq.usBetValue = kBuffer.ReadByte();

                        // Uses the same bit layout as ADVANCE_MYSELF_SHOT. usBetValue is an index
                        // into BY_GlobalData.m_allBet, not a bet amount. A bad index or seat drops
                        // the packet before m_lastBaseShot is changed.
                        iPlayerPos = (msgShotReq.extraData >> 6) & 0x03;
                        if (!IsInRange(BY_GlobalData.m_allBet, msgShotReq.usBetValue) || !IsInRange(tableItem.m_ArrSPlayers, iPlayerPos))
                        {
                            return;
                        }
                        // The angle, type, position and bet of m_lastBaseShot are filled in before
                        // any branch below, so the cost worked out for other players uses the bet
                        // from this packet.
                        tableItem.m_lastBaseShot.iVirtual = (msgShotReq.extraData >> 4) & 0x03;
                        tableItem.m_lastBaseShot.iShotLevel = (msgShotReq.extraData >> 2) & 0x03;   //狂暴值挪下

                        
                        BY_GamePlayerNode playerNode1 = tableItem.m_ArrSPlayers[iPlayerPos] as BY_GamePlayerNode;
                        playerNode1.m_activeTime = DateTime.UtcNow.Ticks / 10000;

                        tableItem.m_lastBaseShot.iShotID = msgShotReq.cShotID;

                        //真正的子弹角度为发送角度+180度
                        int iGunAngle = msgShotReq.sAngleValue;
                        // Same seat-dependent angle correction as the local shot path, so local
                        // and remote bullets end up with the same direction.
                        if ((iPlayerPos == 0 || iPlayerPos == 1) && msgShotReq.sAngleValue > 90)
                        {
                            iGunAngle = msgShotReq.sAngleValue + 180;
                        }
                        else
                        {
                            if (iPlayerPos == 2 || iPlayerPos == 3)
                            {
                                iGunAngle = msgShotReq.sAngleValue + 90;
                            }
                        }
                        tableItem.m_lastBaseShot.fAngleValue = iGunAngle;

                        tableItem.m_lastBaseShot.iShotType = BY_GameGlobalParam.ShotClassType.SHOT_NORMAL;
                        tableItem.m_lastBaseShot.iPos = iPlayerPos;
                        // The bet index is looked up in the global bet table. For example, index 3
                        // with m_allBet {1,10,50,100} gives bet 100.
                        tableItem.m_lastBaseShot.iBetValue = BY_GlobalData.m_allBet[msgShotReq.usBetValue];
                        tableItem.m_lastBaseShot.iShotBodyType = BY_SpecialGunProfiles.GetShotBodyType(msgShotReq.usShotBodyType);

                        if (GameSet.isPrint_Frequent && CPrint.isPrint)
                        {
                            Debug.LogError("BY_GameUdpGunCommand  收到发射子弹 0x05 玩家位置="+ iPlayerPos + ",子弹位置="+tableItem.m_lastBaseShot.iVirtual+",子弹id=" + msgShotReq.cShotID 
                            +",狂暴威力="+tableItem.m_lastBaseShot.iShotLevel
                            + ",extraData=" + msgShotReq.extraData
                            + ",子弹模型类型(网络)=" + msgShotReq.usShotBodyType
                            + ",(原始)=" + tableItem.m_lastBaseShot.iShotBodyType
                            + ",子弹角度(原始)=" + tableItem.m_lastBaseShot.fAngleValue
                            + ",(网络1)=" + msgShotReq.sAngleValue
                            +",(网络2)="+ iGunAngle
                            + ",倍值序号="+msgShotReq.usBetValue
                            +",倍值="+ tableItem.m_lastBaseShot.iBetValue);

                        }

                        // For the local player's own shot, gold was already taken off and the
                        // bullet already counted in ADVANCE_MYSELF_SHOT. Here the shot is only
                        // marked as confirmed and answered, and record 180 is sent.
                        if (iPlayerPos == myPlay.m_iTableNumExtra)
                        {
                            myPlay.m_iShotReqConfirCount--;
                            myPlay.m_iResponseShotNum++;

                            Happy_BuYus.Util.BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 180);

                            // The shoot-count task goes up for every room type except daily rooms.
                            if (!param.m_bIsDailyRoom)
                            {
                                Task.AddTaskTimes(Task.T_Shoot_times, 1, null);
                            }
                        }
                        else
                        {
                            BY_GamePlayerNode shotPalyerNode = tableItem.m_ArrSPlayers[tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode;
                            // Another player's bullet costs level × bet × penetrate count, the
                            // same formula as the local shot path. In a grand-prix room the
                            // deduction is applied only when the local player's display position
                            // equals the shot's position.
                            float hasUseActCost = tableItem.m_lastBaseShot.iShotLevel * tableItem.m_lastBaseShot.iBetValue * tableItem.m_lastBaseShot.iPenetrateNum;

                            if (param.m_bIsFastMatchRoom)
                            {
                            }
                            else if (param.m_bIsDailyRoom)
                            {
                            }
                            else if (param.m_bIsGrandPrixRoom)
                            {
                                if (myPlay.m_iDisplayPos == tableItem.m_lastBaseShot.iPos)
                                {
                                    shotPalyerNode.ReduceGold((int)hasUseActCost);
                                }
                            }
                            else
                            {
                                shotPalyerNode.ReduceGold((int)hasUseActCost);
                            }

                            // The shooter's shot-request state is set and then cleared straight
                            // away, passing through the true state once before ending cleared.
                            shotPalyerNode.SetAlreadyShotReq(true, tableItem.m_lastBaseShot.iVirtual);
                            shotPalyerNode.SetAlreadyShotReq(false, tableItem.m_lastBaseShot.iVirtual);
                        }
                    }
                    break;
                case (int)BY_GameUdpMsgType.UDP_FREEZE_REQUEST_REDIRECT:
                    {
                        // A freeze shot has no angle or level. It sets m_lastBaseShot to
                        // SHOT_FREEZE and carries its special data in iExtraData.
                        UdpFreezeReqDef msgFreezeReq = PokerUtil.XConvert.ToObject<UdpFreezeReqDef>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, msgFreezeReq.cPos))
                        {
                            return;
                        }

                        tableItem.m_lastBaseShot.iShotID = msgFreezeReq.cShotID;
                        tableItem.m_lastBaseShot.fAngleValue = 0;
                        tableItem.m_lastBaseShot.iSignFlag = 0;
                        tableItem.m_lastBaseShot.iShotLevel = 0;
                        tableItem.m_lastBaseShot.iShotType = BY_GameGlobalParam.ShotClassType.SHOT_FREEZE;
                        tableItem.m_lastBaseShot.iPos = msgFreezeReq.cPos;
                        tableItem.m_lastBaseShot.iExtraData = msgFreezeReq.uiSpeShotExtraInfo;

                        // For the local seat the request flag is cleared with virtual flag 1 and
                        // the in-flight count goes up, as in the normal local shot path.
                        if (tableItem.m_lastBaseShot.iPos == GDUtil.myPlay.m_iTableNumExtra)
                        {
                            //优化,如果是自己点击了发射，没必要等待服务器再回发射结果，否则子弹发射会有点延迟
                            myPlay.SetAlreadyShotReq(false, 1);
                            myPlay.m_iCurExistsShot++;
                        }
                        BY_GamePlayerNode shotPlayerNode = tableItem.m_ArrSPlayers[tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode;
                        shotPlayerNode.m_activeTime = DateTime.UtcNow.Ticks / 10000;
                    }
                    break;
                case (int)BY_GameUdpMsgType.UDP_SHOT_NET_RESPONSE:
                case (int)BY_GameUdpMsgType.UDP_FILTER_INTERNET_RESPONSE:
                case (int)BY_GameUdpMsgType.UDP_BIGCOIN_INTERNET_RESPONSE:

                    {
                        // iIndex becomes the read offset for the dead-fish records that follow the
                        // fixed header.
                        int iIndex = 0;

                        UdpShotNetResSmall msgShotRes = new UdpShotNetResSmall();

                        kBuffer = new Sdk.DataInputStream(pMsg, 0);

                        // Header wire order: six bytes, then gold, award-pool increase and main
                        // fish ID as ints, then the match shot count as a short and the match
                        // point as an int. Each read advances the stream, so this order must match
                        // the sender.
                        msgShotRes.cMsgType = kBuffer.ReadByte();
                        msgShotRes.cShotID = kBuffer.ReadByte();
                        msgShotRes.usBetIndex = kBuffer.ReadByte();
                        msgShotRes.cFishNum = kBuffer.ReadByte();
                        msgShotRes.extraData = kBuffer.ReadByte();
                        msgShotRes.cPhoneAwardFishNumAdd = kBuffer.ReadByte();
                        msgShotRes.iGoldNum = (uint)kBuffer.ReadInt();
                        msgShotRes.uiPhoneAwardPoolAdd = (uint)kBuffer.ReadInt();
                        msgShotRes.uiNumbFishMainID = (uint)kBuffer.ReadInt();

                        /////////add 3 fields for match mode 
                        msgShotRes.usCurMatchShotNum = (ushort)kBuffer.ReadShort();
                        msgShotRes.usCurMatchPoint = (uint)kBuffer.ReadInt();
                        ////addEnd

                        int iPlayerPos = (msgShotRes.extraData >> 6) & 0x03;
                        // Bits 7-6 of extraData give the seat, as for shots, and bit 5 marks a
                        // match shot. Example: extraData 0x60 gives seat 1 and a match shot.
                        int isMatchShot = (msgShotRes.extraData >> 5) & 0x01;
                        if (!IsInRange(BY_GlobalData.m_allBet, msgShotRes.usBetIndex) || !IsInRange(tableItem.m_ArrSPlayers, iPlayerPos))
                        {
                            return;
                        }
                        // betValue is the real bet found from the index. myPrefitGolden is the
                        // gold total the server sent, which grand-prix rooms use to set gold
                        // directly.
                        int betValue = BY_GlobalData.m_allBet[msgShotRes.usBetIndex];
                        int myPrefitGolden = (int)msgShotRes.iGoldNum;
                        if (GameSet.isPrint_Frequent && CPrint.isPrint)
                        {
                            Debug.LogWarning("BY_GameUdpGunCommand 收到 " + Sdk.Tools.IntTo0xStr(iMsgType)
                            + ",消息len="+pMsg.Length
                            + ",玩家位置="+iPlayerPos
                            + ",是否是比赛子弹="+ isMatchShot
                            + ",extraData=" + msgShotRes.extraData
                            + ",倍值序号="+msgShotRes.usBetIndex
                            + ",倍值="+ betValue
                            + ",打死鱼的数目="+msgShotRes.cFishNum
                            + "剩余子弹="+msgShotRes.usCurMatchShotNum
                            + ",积分="+msgShotRes.usCurMatchPoint
                            );
                        }
                        // Seat, shot ID and bet are stored on the table so other code can read the
                        // result of the latest kill packet.
                        tableItem.m_iLastShotId = msgShotRes.cShotID;
                        tableItem.m_iLastPos = iPlayerPos;
                        tableItem.m_iLastBetValue = betValue;

                        if (isMatchShot == 1)
                        {
                            tableItem.m_bLastMatchShot = true;
                        }
                        else
                        {
                            tableItem.m_bLastMatchShot = false;
                        }

                        if (tableItem.m_iLastPos == myPlay.m_iTableNumExtra)
                        {
                            // The in-flight bullet count goes down only for the plain net
                            // response. The filter and big-coin variants leave it unchanged.
                            if (iMsgType == (int)BY_GameUdpMsgType.UDP_SHOT_NET_RESPONSE)
                            {
                                myPlay.m_iCurExistsShot--;
                            }
                        }

                        bool deadFishGreaterThanZero = true;
                        int deadFishNum = msgShotRes.cFishNum;
                        // The dead-fish list is cleared for every packet, so a packet with no
                        // kills leaves it empty.
                        tableItem.m_lisLastDeadFishInfo.Clear();
                        BY_GamePlayerNode shotPalyerNode = tableItem.m_ArrSPlayers[tableItem.m_iLastPos] as BY_GamePlayerNode;

                        if (tableItem.m_bLastMatchShot)
                        {
                            // For match shots the server's running point total and remaining shots
                            // replace the shooter's values, and the mode-specific event is raised
                            // with the payload array. These are assignments, not increments.
                            int[] paramVoice = new int[] { (int)msgShotRes.usCurMatchPoint, msgShotRes.usCurMatchShotNum ,shotPalyerNode.m_iDisplayPos};

                            //比赛的特殊处理
                            if (param.m_bIsFastMatchRoom)
                            {
                                shotPalyerNode.m_iFastMatchPoint = paramVoice[0];
                                shotPalyerNode.m_iFastMatchLeftShotNum = paramVoice[1];

                                //统一为这条命名,根据效果差异再放到每个模块里面
                                InsideMsgUtil.SendInsideMsg(FAST_MATCH_SHOT, paramVoice, param.m_strFishChildKey);
                            }
                            else if (param.m_bIsDailyRoom)
                            {
                                shotPalyerNode.m_iDailyIntegral = (TssSdtInt)paramVoice[0];
                                shotPalyerNode.m_iDailyShotNum = (TssSdtInt)paramVoice[1];

                                InsideMsgUtil.SendInsideMsg(DAILY_MATCH_SHOT, paramVoice, param.m_strFishChildKey);
                            }
                            else if (param.m_bIsGrandPrixRoom)
                            {
                                shotPalyerNode.m_iGrandPrixIntegral = (TssSdtInt)paramVoice[0];
                                shotPalyerNode.m_iGrandPrixShotNum = (TssSdtInt)paramVoice[1];

                                InsideMsgUtil.SendInsideMsg(GRANDPRIX_MATCH_SHOT, paramVoice, param.m_strFishChildKey);
                            }
                        }

                        // With no dead fish, only a grand-prix room does something: when the local
                        // display position matches the last shot position, gold is set to the
                        // server total and a zero amount is passed to AddMoney.
                        if (!deadFishGreaterThanZero || deadFishNum <= 0)
                        {
                            if (param.m_bIsGrandPrixRoom)
                            {
                                if (myPlay.m_iDisplayPos == tableItem.m_lastBaseShot.iPos)
                                {
                                    shotPalyerNode.SetGold(myPrefitGolden);
                                    BY_UIMediator.Instance.m_playMainPanel.AddMoney(0, myPlay.m_iDisplayPos);

                                }
                            }
                        }
                        else
                        {
                            // A positive award-pool increase marks the kill as taxed. A zero
                            // increase marks it tax-free, and the tax-free gold values are then
                            // used below.
                            if (msgShotRes.uiPhoneAwardPoolAdd > 0)
                            {
                                tableItem.m_bIsLastFreeTax = false;
                            }
                            else
                            {
                                tableItem.m_bIsLastFreeTax = true;
                            }


                            //以下用到的UdpShotResSmall.cShotID,客户端是记录的上一个子弹的ID(客户端本身已经发送了下一个子弹，但是本消息包发送的是上一个子弹的击杀结果，我都用的上一个子弹的id记录的)
                            int iLength = Utilities.XConvert.GetObjectSize<UdpShotNetResSmall>();
                            // Packet layout after the header: deadFishNum fixed-size fish records,
                            // then one extra-info record for each fish whose extra type carries
                            // props. iIndex walks the fish records, and the extra records are
                            // found by computing their offset.
                            iIndex += iLength;
                            int iFishinfoLength = PokerUtil.XConvert.GetObjectSize<UdpShotDeadFishInfoDef>();
                            int iExtraInfoLength = PokerUtil.XConvert.GetObjectSize<UdpDeadFishExtraInfoDef>();
                            int iExtryInfoCount = 0;
                            int iTotalGoldNum = 0, iTotalExtraGoldNum = 0;
                            int iTotalGoldNumWithoutTax = 0;
                            // The two counters are assigned, not summed, so they end up holding
                            // the amount from the last fish whose prop 608 or prop 607 slot had a
                            // positive count.
                            int iToatalFreezeNum = 0, iToatalMightNum = 0;

                            // Becomes true if any dead fish type passes IsRelatedFish. That opens
                            // the big-win popup even on a plain net response.
                            bool bIsExceptExplodeFish = false;
                            for (int i = 0; i < deadFishNum; i++)
                            {
                                // Reading stops at the first record that would run past the
                                // buffer. Fish read before that point are still processed.
                                if (iIndex + iFishinfoLength > pMsg.Length)
                                {
                                    break;
                                }
                                UdpShotDeadFishInfoDef fishinfo = PokerUtil.XConvert.ToObject<UdpShotDeadFishInfoDef>(pMsg, ref iIndex);
                                // Fish whose use type counts as a small-game fish add nothing to
                                // the base or extra gold sums, though they are still added to the
                                // dead-fish list and cleared of special statuses.
                                bool iSmallFish = BY_FishProfiles.CheckIsSmallGameFish(BY_FishProfiles.GetFishUseType(fishinfo.sFishType));
                                LogicFishDeadInfo deadFish = new LogicFishDeadInfo();
                                deadFish.iMainID = (int)fishinfo.iFishMainID;
                                deadFish.iSubID = fishinfo.cFishSubID;
                                deadFish.iFishType = fishinfo.sFishType;
                                if (!iSmallFish)
                                {
                                    iTotalGoldNum += BY_FishProfiles.GetFishGoldNum(deadFish.iFishType);
                                    iTotalGoldNumWithoutTax += BY_FishProfiles.GetFishGoldNumWithoutTax_fishDeal(deadFish.iFishType);
                                }

                                // Only the two prop-gold extra types have an extra-info record.
                                // Every other fish reads none and leaves iExtryInfoCount
                                // unchanged.
                                int iExtraType = fishinfo.cExtraInfo;
                                if (iExtraType == (int)BY_GameGlobalParam.ReturnPlayExtraDataType.EXTRA_PROP_GOLD ||
                                    iExtraType == (int)BY_GameGlobalParam.ReturnPlayExtraDataType.EXTRA_PROP_GOLD_EQUIP)
                                {
                                    // The extra record offset skips the header and every fish
                                    // record, then steps over the extra records already read.
                                    // Example with header 24, fish record 10, extra record 16 and
                                    // 3 fish: the first extra is at 24 + 30 = 54 and the second at
                                    // 70.
                                    int iExtraHandlePos = iLength + deadFishNum * iFishinfoLength + iExtryInfoCount * iExtraInfoLength;
                                    if (iExtraHandlePos + iExtraInfoLength > pMsg.Length)
                                    {
                                        break;
                                    }
                                    UdpDeadFishExtraInfoDef fishextrainfo = PokerUtil.XConvert.ToObject<UdpDeadFishExtraInfoDef>(pMsg, ref iExtraHandlePos);
                                    deadFish.iPropOneId = fishextrainfo.sPropID1;
                                    deadFish.iPropOneNum = fishextrainfo.cPropOneNum;
                                    deadFish.iPropTwoId = fishextrainfo.sPropID2;
                                    deadFish.iPropTwoNum = fishextrainfo.cPropTwoNum;

                                    deadFish.iPropOneClickId = fishextrainfo.cPropClickID1;
                                    deadFish.iPropTwoClickId = fishextrainfo.cPropClickID2;


                                    deadFish.iEquipmentID = fishextrainfo.sEquipmentID;
                                    deadFish.iEquipClickID = fishextrainfo.cEquipClickID;
                                    deadFish.iExtraGoldNum = fishextrainfo.sExtraGoldNum;

                                    deadFish.sPropID1Extra = fishextrainfo.sPropID1Extra;
                                    // The second prop's extra field is always set to 0, while the
                                    // first one is copied from the packet.
                                    deadFish.sPropID2Extra = 0;

                                    // The amount of prop 608 or prop 607 is taken from whichever
                                    // slot holds it, the first slot being checked before the
                                    // second. The values are passed later to the share UI.
                                    if (deadFish.iPropOneId == 608 && deadFish.iPropOneNum > 0)
                                    {
                                        iToatalFreezeNum = deadFish.iPropOneNum;
                                    }
                                    else if (deadFish.iPropTwoId == 608 && deadFish.iPropTwoNum > 0)
                                    {
                                        iToatalFreezeNum = deadFish.iPropTwoNum;
                                    }
                                    if (deadFish.iPropOneId == 607 && deadFish.iPropOneNum > 0)
                                    {
                                        iToatalMightNum = deadFish.iPropOneNum;
                                    }
                                    else if (deadFish.iPropTwoId == 607 && deadFish.iPropTwoNum > 0)
                                    {
                                        iToatalMightNum = deadFish.iPropTwoNum;
                                    }

                                    if (!iSmallFish)
                                    {
                                        iTotalExtraGoldNum += deadFish.iExtraGoldNum;
                                    }

                                    // The extra counter goes up before the prop-description
                                    // checks, so later offsets are right whatever the checks
                                    // decide.
                                    iExtryInfoCount++;
                                    // A prop with no description is zeroed so it is not shown.
                                    // Because this is else-if, the second prop is checked only
                                    // when the first one has a description.
                                    if (BY_PropManage.GetPropDes(deadFish.iPropOneId) == null)
                                    {
                                        deadFish.iPropOneId = 0;
                                        deadFish.iPropOneNum = 0;
                                        deadFish.iPropOneClickId = 0;
                                    }
                                    else if (BY_PropManage.GetPropDes(deadFish.iPropTwoId) == null)
                                    {
                                        deadFish.iPropTwoId = 0;
                                        deadFish.iPropTwoNum = 0;
                                        deadFish.iPropTwoClickId = 0;
                                    }
                                }

                                if (BY_GameGlobalParam.IsRelatedFish(deadFish.iFishType))
                                {
                                    bIsExceptExplodeFish = true;
                                }
                                tableItem.m_lisLastDeadFishInfo.Add(deadFish);

                                // Any special statuses recorded for the dead fish, keyed by main
                                // and sub ID, are removed from the table.
                                tableItem.m_fishSpeStatusData.RemoveFishAllSpeStatus(deadFish.iMainID, deadFish.iSubID);
                            }
                            // For a tax-free kill the taxed sum is replaced by the tax-free sum.
                            if (tableItem.m_bIsLastFreeTax)
                            {
                                iTotalGoldNum = iTotalGoldNumWithoutTax;
                            }
                            // iExplodeGold keeps the sum before it is multiplied by the bet,
                            // measured in bet multiples. The big-win popup tests it.
                            int iExplodeGold = iTotalGoldNum;
                            // Outside grand-prix rooms fish values are multiples of the bet.
                            // Example: fish worth 20 and 30 with bet 10 give 500, extra gold 5
                            // gives 50, and iGoldNum is 550. Grand-prix rooms use the raw sums.
                            if (!param.m_bIsGrandPrixRoom)
                            {
                                iTotalGoldNum *= tableItem.m_iLastBetValue;
                                iTotalExtraGoldNum *= tableItem.m_iLastBetValue;
                            }
                            int iGoldNum = iTotalGoldNum + iTotalExtraGoldNum;

                            // The reward goes to a different place per mode: fast-match points,
                            // daily integral, grand-prix integral, or plain gold.
                            if (param.m_bIsFastMatchRoom)
                            {
                                shotPalyerNode.AddFastMatchPoint(iGoldNum);
                            }
                            else if (param.m_bIsDailyRoom)
                            {
                                shotPalyerNode.AddDailyIntegral(iGoldNum);
                            }
                            else if (param.m_bIsGrandPrixRoom)
                            {
                                shotPalyerNode.AddGrandPrixIntegral(iGoldNum);
                                // In grand-prix rooms the gold change is worked out from the
                                // server total instead. Example: server says 1200 and the client
                                // holds 1000, so iGoldNum becomes 200, which is added only if the
                                // shot position matches the local display position.
                                iGoldNum = myPrefitGolden - shotPalyerNode.GetGold();
                                if (myPlay.m_iDisplayPos == tableItem.m_lastBaseShot.iPos)
                                {
                                    shotPalyerNode.AddGold(iGoldNum);

                                }
                            }
                            else
                            {
                                shotPalyerNode.AddGold(iGoldNum);
                            }

                            // Positive rewards are queued for the shooter's gold-gain display,
                            // except in fast-match and daily rooms.
                            if (iGoldNum > 0 && !param.m_bIsFastMatchRoom && !param.m_bIsDailyRoom)
                            {
                                shotPalyerNode.m_queShotAddMoney.Enqueue(iGoldNum);
                            }

                            if (tableItem.m_iLastPos == myPlay.m_iTableNumExtra)
                            {
                                // Everything below applies only when the kill belongs to the local
                                // seat.
                                tableItem.AddNetExplosionGold(tableItem.m_iLastShotId, iGoldNum);
                                // A nonzero award-fish or pool increase adds to the local award
                                // counters and raises AWARD_FISH so the award display can refresh.
                                if (msgShotRes.cPhoneAwardFishNumAdd > 0
                                        || msgShotRes.uiPhoneAwardPoolAdd > 0)
                                {
                                    // 是有添加捕鱼比赛的捕鱼击杀数量
                                    BY_GamePlayerNode player = myPlay;
                                    player.m_iCurAwardFishNum += msgShotRes.cPhoneAwardFishNumAdd;
                                    player.m_iCurAwardPoolGoldNum += (int)msgShotRes.uiPhoneAwardPoolAdd;

                                    InsideMsgUtil.SendInsideMsg(AWARD_FISH, null, param.m_strFishChildKey);
                                }

                                if (iMsgType == (int)BY_GameUdpMsgType.UDP_FILTER_INTERNET_RESPONSE
                                    || iMsgType == (int)BY_GameUdpMsgType.UDP_BIGCOIN_INTERNET_RESPONSE
                                    || bIsExceptExplodeFish)
                                {
                                    // The big-win UI needs both at least 60 bet multiples and at
                                    // least 60000 gold. Example: 60 multiples at bet 1000 gives
                                    // 60000 and opens it, while 60 multiples at bet 100 does not.
                                    if (iExplodeGold >= 60	// 必须当前倍数的倍数超过60倍
                                        && iGoldNum >= 60000) // 当前倍数的金额
                                    {
                                        UIManager.OpenUI(UI_Id.UIId_FishScene_BaoFu, iGoldNum);
                                    }
                                }
                            }

                            if (tableItem.m_iLastPos == myPlay.m_iTableNumExtra)
                            {
                                //自己玩家加的钱
                                myPlay.m_iAddMoneyTotal += iTotalGoldNum;
                                // Local gold earned from kills, which is iTotalGoldNum plus
                                // iTotalExtraGoldNum. In a grand-prix room iTotalGoldNum is the
                                // raw sum, not the server delta.
                                myPlay.m_iAddMoneyTotal += iTotalExtraGoldNum;

                                List<LogicFishDeadInfo> lisLastDeadFishInfo = tableItem.m_lisLastDeadFishInfo;
                                for (int i = 0; i < lisLastDeadFishInfo.Count; i++)
                                {
                                    int iFishType = lisLastDeadFishInfo[i].iFishType;
                                    // Per-fish earnings are in bet multiples plus extra gold. When
                                    // m_bIsLastFreeTax is false, the WithoutTax_fishDeal value is
                                    // used instead of GetFishGoldNum.
                                    int iEarnMoney = BY_FishProfiles.GetFishGoldNum(iFishType) + lisLastDeadFishInfo[i].iExtraGoldNum;
                                    if (!tableItem.m_bIsLastFreeTax)
                                    {
                                        iEarnMoney = BY_FishProfiles.GetFishGoldNumWithoutTax_fishDeal(iFishType) + lisLastDeadFishInfo[i].iExtraGoldNum;
                                    }

                                    //add for fishDealWith
                                    if (!myPlay.m_addMoneyFishDeadLog.ContainsKey(iFishType))
                                    {
                                        // m_addMoneyFishDeadLog is a three-level tally, fish type
                                        // → earnings → bet → kill count. Each level is created on
                                        // first use before the counter is incremented.
                                        myPlay.m_addMoneyFishDeadLog[iFishType] = new Dictionary<int, Dictionary<int, int>>();

                                    }
                                    if (!myPlay.m_addMoneyFishDeadLog[iFishType].ContainsKey(iEarnMoney))
                                    {
                                        myPlay.m_addMoneyFishDeadLog[iFishType][iEarnMoney] = new Dictionary<int, int>();

                                    }
                                    if (!myPlay.m_addMoneyFishDeadLog[iFishType][iEarnMoney].ContainsKey(betValue))
                                    {
                                        myPlay.m_addMoneyFishDeadLog[iFishType][iEarnMoney][betValue] = 0;
                                    }
                                    myPlay.m_addMoneyFishDeadLog[iFishType][iEarnMoney][betValue]++;

                                    // Each local kill moves new-task progress forward by its fish
                                    // type.
                                    NewTask.AddProgress(lisLastDeadFishInfo[i].iFishType, 0);

                                    // The share UI is shown only when g_pid is "1" or "2", the
                                    // fish type is 55 or 57 and sharing is switched on. It is
                                    // passed the two prop amounts gathered above.
                                    if (BY_GlobalData.g_pid == "" + 1 || BY_GlobalData.g_pid == "" + 2)
                                    {
                                        if (iFishType == 55 || iFishType == 57)
                                        {
                                            if (GameSet.shareOpen == 1)
                                            {
                                                UIManager.OpenUI(UI_Id.UIId_GameShare, new int[] { 2, iFishType, iToatalFreezeNum, iToatalMightNum });
                                            }
                                        }
                                    }
                                    // Called for every local dead fish with code "184" and the
                                    // fish type.
                                    FishSceneOpenSpecialUI.OpenUI("184", iFishType);
                                }
                            }
                        }
                    }
                    break;
                case (int)BY_GameUdpMsgType.UDP_USE_SKILL_NOTICE:
                    {
                        // Clearing m_bAlreadyUseSkillReq for the local seat allows another skill
                        // request whatever the skill type.
                        UseSkillNoticeDef msg = PokerUtil.XConvert.ToObject<UseSkillNoticeDef>(pMsg);
                        if (msg.cPos == myPlay.m_iTableNumExtra)
                        {
                            myPlay.m_bAlreadyUseSkillReq = false;
                        }

                        //宣告类，只需要广播给大家,不用统一处理扣钱
                        if ((msg.cMsgInfo >> 4) == (int)DeclarationSkillRecordFlag.RECORD_DECLARE)
                        {
                            // Only declare-type skills, where the high nibble of cMsgInfo equals
                            // RECORD_DECLARE, change anything here. Daily rooms use up one free
                            // use of the skill, and other rooms take the skill's gem price from
                            // the user.
                            if (param.m_bIsDailyRoom)
                            {
                                Dictionary<int, int> dic_freeSkill = DailyMatchTimeData.dic_freeSkill;
                                // The indexer needs SkillId to be present in dic_freeSkill, and a
                                // missing key throws. The count is decremented with no lower
                                // bound.
                                dic_freeSkill[msg.SkillId] = DailyMatchTimeData.dic_freeSkill[msg.SkillId] - 1;
                            }
                            else
                            {
                                if (!IsInRange(PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers, msg.cPos))
                                {
                                    return;
                                }
                                BY_GamePlayerNode player = PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers[msg.cPos] as BY_GamePlayerNode;
                                player.ReduceGem(BY_SkillProfiles.GetActiveSkillAttri(msg.SkillId).m_iPrice);
                            }
                        }
                    }
                    break;

                case (int)BY_GameUdpMsgType.UDP_APPEAR_GUNSTATUS_NOTICE:
                    {
                        GunStatusAppearNoticeDef msgReq = PokerUtil.XConvert.ToObject<GunStatusAppearNoticeDef>(pMsg);
                        // iExtraData is a 32-bit field. Bits 31-30 give seat, 29-23 status ID,
                        // 22-17 interval frames, bit 16 the sign, 15-10 the amount of blood
                        // change, bits 9-6 four permission flags, and 5-0 the level in tenths.
                        int iPlayerPos = (int)(msgReq.iExtraData >> 30);
                        if (!IsInRange(tableItem.m_ArrSPlayers, iPlayerPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[iPlayerPos] as BY_GamePlayerNode;
                        if (playerNode == null)
                        {
                            return;
                        }
                        LogicGunStatus gunStatus = new LogicGunStatus();
                        gunStatus.iGunStatus = (int)(msgReq.iExtraData >> 23) & 0x7f;
                        gunStatus.iInteralFrame = (int)(msgReq.iExtraData >> 17) & 0x3f;

                        // Sign bit 0 makes the blood change negative. Example: bits 15-10 equal 5
                        // with bit 16 clear gives -5, and with bit 16 set gives +5.
                        if (((msgReq.iExtraData >> 16) & 0x01) == 0)
                        {
                            gunStatus.iContinueBloodChange = 0 - ((int)(msgReq.iExtraData >> 10) & 0x3f);
                        }
                        else
                        {
                            gunStatus.iContinueBloodChange = (int)(msgReq.iExtraData >> 10) & 0x3f;
                        }

                        gunStatus.bAbleSkill = Convert.ToBoolean((msgReq.iExtraData >> 9) & 0x01);
                        gunStatus.bAbleCard = Convert.ToBoolean((msgReq.iExtraData >> 8) & 0x01);
                        gunStatus.bAbleShot = Convert.ToBoolean((msgReq.iExtraData >> 7) & 0x01);
                        gunStatus.bAbleChangeGun = Convert.ToBoolean((msgReq.iExtraData >> 6) & 0x01);

                        // The low six bits are tenths, so a value of 15 gives 1.5.
                        gunStatus.iGunLevelMuch = (float)(msgReq.iExtraData & 0x3f) / 10.0f;

                        // sExtraDataB is negated before it is stored as the fire-frequency change.
                        gunStatus.iChangeFireFreq = 0 - msgReq.sExtraDataB;

                        //剩余时间需要处理
                        bool bIsFloat = Convert.ToBoolean((msgReq.cContinuedTime >> 7));
                        // The top bit of cContinuedTime picks the unit. When it is set, the low
                        // seven bits are multiplied by 60, so 0x85 gives 300. When it is clear
                        // they are used as they are, so 0x05 gives 5.
                        int iRemain = 0;
                        if (bIsFloat)
                        {
                            iRemain = (msgReq.cContinuedTime & 0x7f) * 60;
                        }
                        else
                        {
                            iRemain = msgReq.cContinuedTime & 0x7f;
                        }

                        // The remaining time is multiplied by 1000 and divided by FRAME_TIME to
                        // get frames. UpdateFiftyMs then takes one frame off per tick.
                        gunStatus.iCurRemainFrame = iRemain * 1000 / BY_GameGlobalParam.FRAME_TIME;

                        // If the status already exists it is first removed and REMOVE_GUN_STATUS
                        // is raised, so listeners see a remove and then a fresh appear instead of
                        // two appears in a row.
                        if (playerNode.m_dicLogicGunStatus.ContainsKey(gunStatus.iGunStatus))
                        {
                            InsideMsgUtil.SendInsideMsg(REMOVE_GUN_STATUS, new int[] { iPlayerPos, gunStatus.iGunStatus }, param.m_strFishChildKey);
                            playerNode.m_dicLogicGunStatus.Remove(gunStatus.iGunStatus);
                        }
                        playerNode.m_dicLogicGunStatus[gunStatus.iGunStatus] = gunStatus;

                        // APPEAR_GUN_STATUS carries seat, status ID and remaining frames.
                        InsideMsgUtil.SendInsideMsg(APPEAR_GUN_STATUS, new int[] { iPlayerPos, gunStatus.iGunStatus, gunStatus.iCurRemainFrame }, param.m_strFishChildKey);
                    }
                    break;
                //消失某个状态
                case (int)BY_GameUdpMsgType.UDP_DISAPPEAR_GUNSTATUS_NOTICE:
                    {
                        GunStatusDisappearNoticeDef msgReq = PokerUtil.XConvert.ToObject<GunStatusDisappearNoticeDef>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, msgReq.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[msgReq.cPos] as BY_GamePlayerNode;
                        // REMOVE_GUN_STATUS is raised only when the status was actually present,
                        // so duplicate disappear notices do nothing.
                        if (playerNode.m_dicLogicGunStatus.ContainsKey(msgReq.cRemoveGunStatus))
                        {
                            playerNode.m_dicLogicGunStatus.Remove(msgReq.cRemoveGunStatus);
                            InsideMsgUtil.SendInsideMsg(REMOVE_GUN_STATUS, new int[] { msgReq.cPos, msgReq.cRemoveGunStatus }, param.m_strFishChildKey);
                        }
                    }
                    break;

                //玩家加入桌上的进入动画
                case (int)BY_GameUdpMsgType.UDP_PEOPLE_EXTRA_INFO_NOTICE:
                    {
                        PlayerExtraInfoNoticeDef msgReq = PokerUtil.XConvert.ToObject<PlayerExtraInfoNoticeDef>(pMsg);
                        // The seat byte is cast to sbyte, so values above 127 become negative and
                        // fail the 0..3 check together with values above 3.
                        int playPos = (sbyte)msgReq.cPos;
                        if (CPrint.isPrint)
                        {
                            Debug.LogError("BY_GameUdpGunCommand 收到 0x13 玩家坐下后发送桌上其他玩家信息给他 playPos:" + playPos);
                        }
                        if (playPos < 0 || playPos > 3)
                        {
                            if (CPrint.isPrint)
                            {
                                Debug.Log(string.Format("HandlePlayerExtraInfoServer Error pos cPos = {0}", playPos));
                            }
                            return;
                        }

                        //为玩家设置头像
                        if (tableItem.m_ArrSPlayers[playPos] == null)//首次初始化
                        {
                            // A new player node is created for an empty seat and stored in both
                            // the server-order and client-order seat arrays, using SChangeC to get
                            // the client index.
                            BY_GamePlayerNode tempGamePlayer = new BY_GamePlayerNode();
                            tempGamePlayer.m_iUserID = msgReq.iUserID;
                            tempGamePlayer.m_iTableNumExtra = playPos;
                            tableItem.m_ArrSPlayers[playPos] = tempGamePlayer;
                            tableItem.m_ArrCPlayers[DealPlayerDataUtil.SChangeC(playPos)] = tempGamePlayer;
                        }

                        BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[playPos] as BY_GamePlayerNode;

                        // If the same user is already in the seat with an experience level above
                        // 0, the notice is ignored, so player data already filled in is not
                        // overwritten.
                        if (playerNode.m_iUserID == msgReq.iUserID && playerNode.m_iCurExpLevel > 0)
                        {
                            return;
                        }

                        playerNode.m_iOnlineGiftValue = msgReq.cOnlineGiftValue;
                        playerNode.m_iCurGlodNum = (int)msgReq.iGoldNum;
                        playerNode.m_iCurExpLevel = msgReq.cCurExpLevel;
                        playerNode.m_iCurExpValue = (int)msgReq.iCurExpValue;
                        playerNode.m_iCurBetValue = (int)msgReq.cBetValue;
                        playerNode.m_iDisplayPos = msgReq.cDisplayPos;		//专门为捕鱼大师的位置为0设置的
                        playerNode.m_iGunBasePropId = msgReq.sGunSeatPropId;
                        playerNode.m_iVipLev = msgReq.cVipType;  //vip = 0表示非会员 1表示月卡会员 2表示年卡会员 3表示终身会员
                        playerNode.CalculateHitFrameAddSpeed();
                        // cBlueDiamondLevel is packed, with the type in bits 7-5 and the level in
                        // bits 4-0. Example: 0x43 gives type 2 and level 3.
                        playerNode.m_iBlueDiamondType = (msgReq.cBlueDiamondLevel >> 5);
                        playerNode.m_iBlueDiamondLev = msgReq.cBlueDiamondLevel & 0x1f;

                        playerNode.m_iMatchCurPoint = msgReq.usMatchPoint;
                        playerNode.m_iCurMaxBetValue = msgReq.m_iCurMaxBetValue;
               
                        playerNode.headIconUrl = msgReq.headIconUrl;
                        playerNode.sexType_atFishGame = msgReq.sexType;

                        // The starting money snapshot is taken from the gold value just set.
                        playerNode.m_starMoney = playerNode.m_iCurGlodNum; 

                        //在使用前去掉前后的空格
                        char[] temp = playerNode.m_strNickName.ToCharArray();
                        // Every space and NUL is removed from the stored nickname, inner ones
                        // included, not only those at the ends. Example: " A B\0" becomes "AB".
                        List<char> words = new List<char>();
                        for (int i = 0; i < temp.Length; i++)
                        {
                            if (temp[i] == ' ' || temp[i] == '\0') continue;
                            words.Add(temp[i]);
                        }
                        playerNode.m_strNickName = new string(words.ToArray());
                        break;
                    }
                case (int)BY_GameUdpMsgType.UDP_USE_EQUIPMENT_NOTICE:
                    {
                        if (CPrint.isPrint)
                        {
                            Debug.LogError("BY_GameUdpGunCommand 收到 0x6a 玩家使用的装备通知 ");
                        }
                        // Notices about the local player's own equipment, matched on seat and user
                        // ID, are skipped. The weapon record is read straight after the notice
                        // header, starting at iOffset.
                        int iOffset = 0;
                        UseEquipmentNotice msgUseEquip = PokerUtil.XConvert.ToObject<UseEquipmentNotice>(pMsg, ref iOffset);
                        //只接受别人装备的消息
                        if (msgUseEquip.cPos == myPlay.m_iTableNumExtra && msgUseEquip.iUserID == myPlay.m_iUserID)
                        {
                            break;
                        }
                        int iEqN = msgUseEquip.usEquipmentNum; 
                        if (!IsInRange(tableItem.m_ArrSPlayers, msgUseEquip.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode myPlayerNode = tableItem.m_ArrSPlayers[msgUseEquip.cPos] as BY_GamePlayerNode;
                        if (iEqN > 0)
                        {
                            UserWeapon gun = PokerUtil.XConvert.ToObject<UserWeapon>(pMsg, ref iOffset);
                            if (CPrint.isPrint)
                            {
                                Debug.LogError("BY_GameUdpGunCommand 收到 0x6a 玩家使用的装备通知 玩家位置：" + msgUseEquip.cPos + ",玩家炮台编号：" + gun.sPropID);
                            }
                            // A weapon prop ID of 0 is replaced with 1000 before it is stored as
                            // the current gun.
                            if (gun.sPropID == 0)	// 确定炮台编号
                            {
                                gun.sPropID = 1000;
                            }
                            //修改炮台编号
                            if (myPlayerNode != null)
                            {
                                myPlayerNode.currentGameGunNum = gun.sPropID;
                            }
                        }
                        else
                        {
                            if (CPrint.isPrint)
                            {
                                Debug.LogError("BY_GameUdpGunCommand  没有装备equipmentNum =" + iEqN + ",act-BY_GameUdpMsgType.UDP_USE_EQUIPMENT_NOTICE:" + (int)BY_GameUdpMsgType.UDP_USE_EQUIPMENT_NOTICE);
                            }
                        }
                        if (myPlayerNode == null)
                        {
                            break;
                        }
                        // A player with an experience level above 0 counts as seated. For another
                        // seat with display position up to 5, that sets the sit-down flag and
                        // entry time in seconds and raises ADD_AIRCRAFT.
                        bool bisSiteDown = false;
                        if (myPlayerNode.m_iCurExpLevel > 0)
                        {
                            bisSiteDown = true;
                        }
                        if (bisSiteDown)
                        {
                            if (myPlayerNode.m_iDisplayPos <= 5 && msgUseEquip.cPos != myPlay.m_iTableNumExtra)
                            {
                                myPlayerNode.m_bAlreadySitedown = true;
                                myPlayerNode.m_iEnterTime = DateTime.UtcNow.Ticks / 10000 / 1000;
                                InsideMsgUtil.SendInsideMsg(ADD_AIRCRAFT, (int)msgUseEquip.cPos, param.m_strFishChildKey);
                            }
                        }
                        // The hit-frame speed is worked out again whether or not equipment came
                        // with the notice.
                        myPlayerNode.CalculateHitFrameAddSpeed();
                        break;
                    }
                //改变玩家倍值
                case (int)BY_GameUdpMsgType.UDP_CHANGE_BET_NOTICE:
                    {
                        ChangeBetReq changeBetReq = PokerUtil.XConvert.ToObject<ChangeBetReq>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, changeBetReq.cPos))
                        {
                            return;
                        }
                        // A bet value of 0 means the change was not applied, so the seat keeps its
                        // bet and its pending-request flag. The last changing seat is recorded in
                        // both cases.
                        if (changeBetReq.cBetValue != 0)//成功请求
                        {
                            (tableItem.m_ArrSPlayers[changeBetReq.cPos] as BY_GamePlayerNode).m_iCurBetValue = (int)changeBetReq.cBetValue;
                            (tableItem.m_ArrSPlayers[changeBetReq.cPos] as BY_GamePlayerNode).m_bAlreadyChangeBetReq = false;
                        }
                        tableItem.m_lastChangeBetPos = changeBetReq.cPos;
                    }
                    break;
                //改变装备
                case (int)BY_GameUdpMsgType.UDP_USE_EQUIPMENT_RESPONSE:
                    {
                        UseEquipmentReq changeGunReq = PokerUtil.XConvert.ToObject<UseEquipmentReq>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, changeGunReq.cPos))
                        {
                            return;
                        }
                        // Only an error type of 0 applies the new gun and records which seat
                        // changed gun last.
                        if (changeGunReq.cErrorType == 0)//换炮成功 
                        {

                            (tableItem.m_ArrSPlayers[changeGunReq.cPos] as BY_GamePlayerNode).changeGunSuccess((int)changeGunReq.iWillUseEquipmentID);
                        
                            tableItem.m_lastChangeGunPos = changeGunReq.cPos;
                        }
                    }
                    break;
                //请求选择座位
                case (int)BY_GameUdpMsgType.UDP_SELECT_SEAT_REQ:
                    {
                        SelectSeatReq selectSeatReq = PokerUtil.XConvert.ToObject<SelectSeatReq>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, selectSeatReq.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode selectPlayerNode = tableItem.m_ArrSPlayers[selectSeatReq.cPos] as BY_GamePlayerNode;
                        if (CPrint.isPrint)
                        {
                            Debug.LogError("BY_GameUdpGunCommand 收到 0x6 入座、换座请求selectSeatReq.cPos=" + selectSeatReq.cPos);
                        }
                        // A cost of -1 on the local seat means sitting down failed, and a tip is
                        // shown. Every other reply, including -1 for another seat, is handled as a
                        // successful sit-down or seat change.
                        if (selectSeatReq.cCostMoney == -1 && selectPlayerNode.m_iTableNumExtra == myPlay.m_iTableNumExtra)//入座失败
                        {
                            InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_169"), param.m_strFishChildKey);
                        }
                        else//入座、换座成功
                        {

                            // The previous display position is saved before it is overwritten so
                            // that the seat-change event can carry both the old and new positions.
                            int oldPlayPOS = selectPlayerNode.m_iDisplayPos;
                            selectPlayerNode.m_iDisplayPos = selectSeatReq.cSelectSeat;

                            // The first sit-down plays the entry animation and stamps the entry
                            // time in seconds. Later ones raise CHANGE_SEAT with seat, old display
                            // position and cost.
                            if (!selectPlayerNode.m_bAlreadySitedown)//第一次进入桌面的入场动画
                            {
                                selectPlayerNode.m_bAlreadySitedown = true;
                                selectPlayerNode.m_iEnterTime = DateTime.UtcNow.Ticks / 10000 / 1000;

                                InsideMsgUtil.SendInsideMsg(ADD_AIRCRAFT, (int)selectSeatReq.cPos, param.m_strFishChildKey);
                                if (selectSeatReq.cPos == myPlay.m_iTableNumExtra)
                                {
                                    // When the local player sits down, a bet change is requested:
                                    // 30 if the player left an earlier game for lack of money,
                                    // otherwise the highest unlocked bet.
                                    if (BY_AwardPoolPanel.isExitFishGameFromNoMoney)
                                    {
                                        myPlay.ChangeBetReq(30);
                                    }
                                    else
                                    {
                                        myPlay.ChangeBetReq((uint)myPlay.m_iCurMaxBetValue);
                                    }
                                }
                            }
                            else//改变座位的动画
                            {
                                InsideMsgUtil.SendInsideMsg(CHANGE_SEAT, new object[] { (int)selectSeatReq.cPos, oldPlayPOS, (int)selectSeatReq.cCostMoney }
                                , param.m_strFishChildKey);
                                selectPlayerNode.m_lastChangeSeatTime = DateTime.UtcNow.Ticks / 10000 / 1000;
                            }

                            //更新m_arrPlayerSIndex ，重新计算对于的座位下标

                            for (int i = 0; i < 4; i++)
                            {
                                // m_arrPlayerSIndex maps display position to server seat index and
                                // is rebuilt from scratch after every successful seat change.
                                // Example: a player in server slot 2 with display position 0 sets
                                // index[0] = 2. Display positions outside 0..3 are left unmapped.
                                tableItem.m_arrPlayerSIndex[i] = -1;
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                if (tableItem.m_ArrSPlayers[i] != null)
                                {
                                    BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[i] as BY_GamePlayerNode;
                                    if (playerNode.m_iDisplayPos >= 0
                                        && playerNode.m_iDisplayPos <= 3)
                                    {
                                        tableItem.m_arrPlayerSIndex[playerNode.m_iDisplayPos] = i;
                                    }
                                }
                            }
                        }
                    }
                    break;
              
                //购买
                case (int)BY_GameUdpMsgType.UDP_BUY_PROP_RESPONSE:
                    {
                        BuyPropReq buyPropReq = PokerUtil.XConvert.ToObject<BuyPropReq>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, buyPropReq.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[buyPropReq.cPos] as BY_GamePlayerNode;
                        // The gem-spending flag is cleared before the error check, so a failed
                        // purchase also unlocks the button that depends on it.
                        playerNode.m_bSpendingRedGem = false;
                        if (buyPropReq.cErrorType != 0)//失败
                        {
                            return;
                        }

                        // On success the gem cost is taken off and the bought props are added to
                        // the buying seat, not only for the local player.
                        playerNode.ReduceGem(buyPropReq.usCostMoney);
                        playerNode.AddProp(buyPropReq.usBuyPropID, buyPropReq.usBuyPropNum);
                    }
                    break;
                //请求使用东东，这些使道具
                case (int)BY_GameUdpMsgType.UDP_USE_PROP_RESPONSE:
                    {
                        RealseFishReq useFishReq = PokerUtil.XConvert.ToObject<RealseFishReq>(pMsg);
                        // Only a successful, type-0 use by the local seat uses up one prop and
                        // starts its cooldown. UpdateFiftyMs counts the cooldown down by 50 each
                        // tick.
                        if (useFishReq.cErrorType == 0 && useFishReq.cUseType == 0 && useFishReq.cPos == myPlay.m_iTableNumExtra)
                        {
                            myPlay.m_activeTime = DateTime.UtcNow.Ticks / 10000;
                            myPlay.UseProp(useFishReq.usUseID, 1);
                            myPlay.m_dicPropCDTime[useFishReq.usUseID] = BY_PropManage.GetPropUseCDTime(useFishReq.usUseID);
                        }
                        // The pending-use flag is cleared for the local seat even when the use
                        // failed.
                        if (useFishReq.cPos == myPlay.m_iTableNumExtra)
                        {
                            myPlay.m_bAlreadyUsePropReq = false;
                        }
                    }
                    break;
                case (int)BY_GameUdpMsgType.UDP_SHOT_FAIL:
                    {
                        // A failed shot undoes what ADVANCE_MYSELF_SHOT did for the local seat.
                        // Notices for other seats are ignored.
                        UdpShotFailNoticeDef udpShotResponse = PokerUtil.XConvert.ToObject<UdpShotFailNoticeDef>(pMsg);
                        if (CPrint.isPrint)
                        {
                            Debug.LogError("BY_GameUdpGunCommand 收到 0x04 服务器发送给客户端出子弹失败,子弹id=" + udpShotResponse.cShotID);
                        }

                        if (udpShotResponse.cPos == myPlay.m_iTableNumExtra)
                        {
                            myPlay.iTotalErrorNum++;

                            //扣除子弹数
                            myPlay.m_iCurExistsShot--;
                            // The in-flight and awaiting-confirmation counters are reversed, and
                            // the shot ID joins the fail list until it is fired again.
                            myPlay.m_iShotReqConfirCount--;
                            if (CPrint.isPrint)
                            {
                                Debug.LogError("BY_GameUdpGunCommand 收到 0x04 服务器发送给客户端出子弹失败,等待服务器确认的子弹数量=" + myPlay.m_iShotReqConfirCount);
                            }
                            myPlay.m_lisFailShot.Add(udpShotResponse.cShotID);

                            // A realign failure replaces the local gold with the server's real
                            // amount, clears local shots and resets the money and bet state. There
                            // is no refund in that case, since the server amount already includes
                            // the shot.
                            if (udpShotResponse.cFailType == (int)BY_GameGlobalParam.ShotFailType.SHOT_FAIL_REALIGN)//重新调整倍数和金额
                            {
                                InsideMsgUtil.SendInsideMsg(CLEAR_SELF_SHOT, null, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                                myPlay.ResetGold((int)udpShotResponse.iRealMoney);
                                myPlay.ClearNoMoneyStatus();
                                myPlay.ClearBetStatus();
                            }
                            else
                            {
                                if (param.m_bIsFastMatchRoom)
                                {
                                }
                                else if (param.m_bIsDailyRoom)
                                {
                                }
                                else if (param.m_bIsGrandPrixRoom)
                                {
                                    if (myPlay.m_iDisplayPos == tableItem.m_lastBaseShot.iPos)
                                    {
                                        // The refund is the cost stored by shot ID at fire time,
                                        // so the ID has to be in m_dicShotMoneyHistroy or the
                                        // indexer throws. A no-money failure also drops the player
                                        // to the minimum bet.
                                        myPlay.AddGold(myPlay.m_dicShotMoneyHistroy[udpShotResponse.cShotID]);
                                        if (udpShotResponse.cFailType == (int)BY_GameGlobalParam.ShotFailType.SHOT_FAIL_NOMONEY)
                                        {
                                            myPlay.ChangeMinBet();
                                        }
                                    }
                                }
                                else
                                {
                                    //子弹不够了，钱加回去
                                    myPlay.AddGold(myPlay.m_dicShotMoneyHistroy[udpShotResponse.cShotID]);
                                    if (udpShotResponse.cFailType == (int)BY_GameGlobalParam.ShotFailType.SHOT_FAIL_NOMONEY)
                                    {
                                        myPlay.ChangeMinBet();
                                        if (CPrint.isPrint)
                                        {
                                            Debug.Log("Shot Fail for reason 1");
                                        }

                                    }
                                }

                                // Refunds are tallied as a total and as a count per refund amount.
                                // This runs for every non-realign failure, including fast-match
                                // and daily rooms where no gold was refunded.
                                int curShotConsumeGoldNum = myPlay.m_dicShotMoneyHistroy[udpShotResponse.cShotID];
                                //add for shotFail
                                myPlay.m_iAddMoneyShotFailTotal += curShotConsumeGoldNum;
                                if (!myPlay.m_addMoneyFailShotLog.ContainsKey(curShotConsumeGoldNum))
                                {
                                    myPlay.m_addMoneyFailShotLog[curShotConsumeGoldNum] = 0;
                                }
                                myPlay.m_addMoneyFailShotLog[curShotConsumeGoldNum]++;
                            }

                            // Failed shots count as answered, the same as confirmed shots in
                            // UDP_SHOT_RESPONSE.
                            myPlay.m_iResponseShotNum++;
                        }
                    }
                    break;
                //解锁炮
                case (int)BY_GameUdpMsgType.UDP_BET_UNLOCK_RESPONSE:
                    {
                        NextUnlockBetRes msg = PokerUtil.XConvert.ToObject<NextUnlockBetRes>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, msg.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[msg.cPos] as BY_GamePlayerNode;
                        // The gem-spending flag is cleared before the result check so that a
                        // failed unlock also releases it.
                        playerNode.m_bSpendingRedGem = false;
                        string strLog = "BY_GameUdpGunCommand 收到 0x2d 回应解锁炮,cResult=(0成功)" + msg.cResult + ",cPos=" + msg.cPos + ",playerNode.m_iTableNumExtra=" + myPlay.m_iTableNumExtra;
                        // A nonzero result is a failure. It is written to the pay log file,
                        // printed when logging is on, and the handler returns.
                        if (msg.cResult != 0)//失败
                        {
                            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), strLog, true);

                            if (CPrint.isPrint)
                            {
                                Debug.LogWarning(strLog);
                            }
                            return;
                        }
                        else
                        //成功
                        {
                            // On success the gem cost is taken off, any award gold is added and
                            // queued for display, and the current-max and next-unlock bet
                            // thresholds are replaced with the server's values.
                            playerNode.ReduceGem(msg.usCurBetRedGemNum);
                            playerNode.AddGold((int)msg.uiCurBetAwardGold);
                            if ((int)msg.uiCurBetAwardGold > 0)
                            {
                                playerNode.m_queExtraAddMoney.Enqueue((int)msg.uiCurBetAwardGold);
                            }
                            playerNode.m_iCurMaxBetValue = msg.usCurBetValue;
                            playerNode.m_iNextBetValue = msg.usNextBetValue;
                            playerNode.m_iNextBetRedGemValue = msg.uiNextBetRedGemNum;
                            playerNode.m_iNextBetAwardGold = msg.uiNextBetAwardGold;

                            // For the local seat the activity time and unlock-award total are
                            // updated, and the gem figures are appended to the log line before it
                            // is written.
                            if (msg.cPos == myPlay.m_iTableNumExtra)
                            {
                                myPlay.m_activeTime = DateTime.UtcNow.Ticks / 10000;
                                myPlay.m_iAddMoneyLockBetTotal += (int)msg.uiCurBetAwardGold;

                                strLog += ",本次解锁所花钻石=" + msg.usCurBetRedGemNum + ",剩余钻石=" + myPlay.m_iIntegral;
                            }

                            // If JudgeChangeFenZhi agrees, the local player is moved to the newly
                            // unlocked max bet and the top bar is asked to show its prompt.
                            if (msg.cPos == myPlay.m_iTableNumExtra && myPlay.JudgeChangeFenZhi())
                            {
                                myPlay.ChangeBetReq((uint)myPlay.m_iCurMaxBetValue);
                                if (UI_Lb_Top.self != null)
                                {
                                    UI_Lb_Top.self.IsAlertQuestion(2, myPlay.m_iCurMaxBetValue);
                                }
                            }
                            // Task progress uses the max bet value with progress type 1, and it is
                            // called for any seat's successful unlock.
                            NewTask.AddProgress(myPlay.m_iCurMaxBetValue, 1);
                            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), strLog, true);

                            if (CPrint.isPrint)
                            {
                                Debug.LogWarning(strLog);
                            }
                            break;
                        }
                    }
                //更新玩家的几个属性
                case (int)BY_GameUdpMsgType.UDP_SHOT_EXTRA_PARAM:
                    {

                        MyselfExtraRes msgReq = PokerUtil.XConvert.ToObject<MyselfExtraRes>(pMsg);

                        // Rate and limit parameters for the whole table are copied into the global
                        // params, and the local player's power, bet thresholds and counters are
                        // replaced from the same packet.
                        param.m_iFireSpeed = msgReq.usFireSpeed;
                        param.m_fMoveSpeed = msgReq.cMoveSpeed;
                        param.m_iShotMaxNum = msgReq.cShotMaxNum;
                        param.m_fShotMoveMaxSpeed = msgReq.cShotMoveMaxSpeed;
                        param.m_iPowerMaxNum = (int)msgReq.uiPowerMax;

                        param.m_iBuyFrenzySecondMoney = msgReq.cBuyFrenzySecondMoney;
                        param.m_iBuyShoutSecondMoney = msgReq.cBuyShoutSecondMoney;

                        myPlay.m_iCurPower = msgReq.uiCurPower;
                        myPlay.m_iCurMaxBetValue = msgReq.usCurMaxBetValue;
                        myPlay.m_iNextBetValue = msgReq.usNextBetValue;
                        myPlay.m_iNextBetRedGemValue = msgReq.uiNextBetRedGem;
                        myPlay.m_iNextBetAwardGold = msgReq.uiNextBetAwardGold;
                     
					
						//救助金次数
						myPlay.m_iCanReliefCount = msgReq.cCanReliefCount;
                        // A relief count above 127 is treated as 0 before it is published to
                        // GameRedPointAndReSendAct.
                        if(myPlay.m_iCanReliefCount > 127)
                        {
                            myPlay.m_iCanReliefCount = 0;    
                        }
                        GameRedPointAndReSendAct.getReliefCount = (byte)myPlay.m_iCanReliefCount;

                        //捕鱼大奖相关数值
                        myPlay.m_iCurAwardFishNum = msgReq.cPhoneAwardStepCatched;
                        // Award-fish progress and pool size are replaced, not added to, so this
                        // packet resets any increments from earlier kill results.
                        myPlay.m_iNeedAwardFishNum = msgReq.cPhoneAwardStepNeedCatch;
                        myPlay.m_iCurAwardPoolGoldNum = (int)msgReq.uiPhoneAwardPool;

                        //赋值给所有玩家的在炮台中的累积充值值
                        myPlay.m_iInfullCount = (int)msgReq.uiTotalInfullNum / 100;
                        // m_iInfullCountWithPoint keeps the raw top-up value, while m_iInfullCount
                        // is that value divided by 100 with the remainder dropped. Example: 12345
                        // gives 123.
                        myPlay.m_iInfullCountWithPoint = (int)msgReq.uiTotalInfullNum;

                        //捕鱼比赛房间特殊信息
                        myPlay.m_iMatchLeftShotNum = (int)msgReq.uiMatchLeftShotNum;
                        myPlay.m_iMatchCurPoint = (int)msgReq.uiMatchCurPoint;
                        myPlay.m_iMatchSignUpCount = (int)msgReq.uiMatchSignupCount;
                        myPlay.m_iMatchHighestPoint = (int)msgReq.uiMaxMatchPoint;

                        //钱不足为您切换至最小倍率,因为m_iCurMaxBetValue一定是大于m_iCurBetValue
                        if (myPlay.m_iCurMaxBetValue < BY_RoomProfiles.GetMinGunBet((int)param.m_iRoomType))
                        {
                            // If the highest bet the player can use is below the room's minimum
                            // gun bet, an exit dialog is shown and the handler returns.
                            BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_023", BY_RoomProfiles.GetMinGunBet((int)param.m_iRoomType)));

                            return;
                        }

                        break;
                    }
                case (int)BY_GameUdpMsgType.UDP_VIRTUAL_NET_RESPONSE:
                    {
                        VirtualNet virtualNet = PokerUtil.XConvert.ToObject<VirtualNet>(pMsg);
                        // The server's echo of the local player's own net is ignored, since
                        // ADVANCE_MYSELF_VIRTUAL_NET already created it.
                        if (virtualNet.cPos == myPlay.m_iTableNumExtra)
                        {
                            return;
                        }
                        if (!IsInRange(PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers, virtualNet.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode playerNode = PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers[virtualNet.cPos] as BY_GamePlayerNode;
                        NetGeneralInfo netGeneralInfo = BY_GameContain.Instance().GetIdleNetGeneral();
                        netGeneralInfo.iNetID = -1;
                        netGeneralInfo.iPos = virtualNet.cPos;
                        netGeneralInfo.netType = BY_GameGlobalParam.NetClassType.NET_VIRTUAL;
                        // Another player's net is placed at the packet coordinates divided by 100
                        // and uses that player's current bet.
                        netGeneralInfo.position = new Vector3(virtualNet.usNetX / 100.0f,virtualNet.usNetY / 100.0f,virtualNet.usNetZ / 100.0f);
                        netGeneralInfo.iBetValue = (uint)playerNode.m_iCurBetValue;
                        BY_GameContain.Instance().AddNetGeneral(netGeneralInfo);
                    }
                    break;
                //救助金
                case (int)BY_GameUdpMsgType.UDP_RELIEF_RESPONSE:
                    {
                        ReliefRes msg = PokerUtil.XConvert.ToObject<ReliefRes>(pMsg);
                        // Only relief type 2 is handled, and any other type breaks out without
                        // changes.
                        if (msg.cReliefType != 2) break;
                        if (!IsInRange(tableItem.m_ArrSPlayers, msg.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[msg.cPos] as BY_GamePlayerNode;
                        playerNode.AddGold((int)msg.uiAddMoney);
						if ((int)msg.uiAddMoney > 0)
						{
							playerNode.m_queExtraAddMoney.Enqueue((int)msg.uiAddMoney);
						}
						// The seat's relief count is decremented locally. For the local seat it is
						// then overwritten with the server's leftTimes whenever the two differ.
						playerNode.m_iCanReliefCount--;

                        if (msg.cPos == myPlay.m_iTableNumExtra)
                        {
                            // For the local player the stored relief timestamp is cleared, relief
                            // gold is added to the running total, and the count is published to
                            // GameRedPointAndReSendAct.
                            BY_GlobalData.ClearReliefTimestamp(myPlay.m_iUserID);
                            myPlay.m_activeTime = DateTime.UtcNow.Ticks / 10000;

                            myPlay.m_iAddMoneyReliefTotal += (int)msg.uiAddMoney;

                            if (playerNode.m_iCanReliefCount != msg.leftTimes)
                            {
                                playerNode.m_iCanReliefCount = msg.leftTimes;
                            }
                            GameRedPointAndReSendAct.getReliefCount = (byte)playerNode.m_iCanReliefCount;
                        }
                    }
                    break;

                //选择抽奖的鱼
                case (int)BY_GameUdpMsgType.UDP_PHONE_AWARD_CHOOSE_FISHES_RESPONSE:
                    {
                        LotteryChooseReq msgReq = PokerUtil.XConvert.ToObject<LotteryChooseReq>(pMsg);

                        // cPosResult packs seat in bits 7-6 and a state flag in bits 5-0. Only the
                        // local seat with state 0 resets the award counters. Example: 0x40 is seat
                        // 1 with state 0.
                        int iPos = msgReq.cPosResult >> 6;

                        int iState_Flag = msgReq.cPosResult & 0x3f;
                        if (iPos != myPlay.m_iTableNumExtra || iState_Flag != 0)
                        {
                            return;
                        }
                        //已经抽奖了,条件清零
                        myPlay.m_iCurAwardFishNum = 0;
                        // After a draw the caught count goes back to zero and the needed count and
                        // pool size come from the packet.
                        myPlay.m_iNeedAwardFishNum = msgReq.cNeedFish;
                        myPlay.m_iCurAwardPoolGoldNum = (int)msgReq.uiCurPoolAwardNum;
                    }
                    break;


                case (int)BY_GameUdpMsgType.UDP_MATCH_SIGNUP_RESPONSE:
                    {
						MatchSignUp msgRes = PokerUtil.XConvert.ToObject<MatchSignUp>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, msgRes.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode player = tableItem.m_ArrSPlayers[msgRes.cPos] as BY_GamePlayerNode;

                        if (player == null)
                        {
                            return;
                        }

                        // A result of 1 means there is not enough money, so an alert is shown and
                        // nothing is charged.
                        if (msgRes.cResult == 1)
                        {
                            //钱不够，提示
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_024"));
                            return;
                        }
                        else
						{
							//客户端扣钱
							if (msgRes.cCostType == (int)PokerMatchSignupType.SIGNUP_COST_COIN)
							{
								// The signup cost is taken off in coins or gems according to cost
								// type. Other cost types charge nothing.
								player.ReduceGold((int)msgRes.uiCostNum);
							}
							else if (msgRes.cCostType == (int)PokerMatchSignupType.SIGNUP_COST_GEM)
							{
								player.ReduceGem((int)msgRes.uiCostNum);
							}

							// When the local player signs up, the signup count goes up by one and
							// the shot count and points restart from the match configuration.
							if (myPlay.m_iTableNumExtra == msgRes.cPos)
							{
								myPlay.m_iMatchSignUpCount++;
								myPlay.m_iMatchLeftShotNum = BY_MatchProfiles.GetMatchConf().m_iMaxShotNum;
								myPlay.m_iMatchCurPoint = 0;
							}
						}

                    }
                    break;

                case (int)BY_GameUdpMsgType.UDP_QUICK_MATCH_INFO_NOTICE:
                    {
                        QuickMatchExtraInfoNotice msgTmp = PokerUtil.XConvert.ToObject<QuickMatchExtraInfoNotice>(pMsg);
                        if (!IsInRange(tableItem.m_ArrSPlayers, msgTmp.cPos))
                        {
                            return;
                        }
                        BY_GamePlayerNode player = tableItem.m_ArrSPlayers[msgTmp.cPos] as BY_GamePlayerNode;

                        // Shot count and points are written into the counters for the room's mode.
                        // In a daily room, a seat with the same display position as the local
                        // player also updates DailyData.dailyShotNum.
                        if (param.m_bIsFastMatchRoom)
                        {
                            player.m_iFastMatchLeftShotNum = msgTmp.usQuickMatchShotNum;
                            player.m_iFastMatchPoint = (int)msgTmp.uiQuickMatchPoint;
                        }
                        else if (param.m_bIsDailyRoom)
                        {
                            player.m_iDailyShotNum = msgTmp.usQuickMatchShotNum;
                            player.m_iDailyIntegral = (int)msgTmp.uiQuickMatchPoint;

                            if (player.m_iDisplayPos == (PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos)
                            {
                                DailyData.dailyShotNum = player.m_iDailyShotNum;
                            }
                        }
                        else if (param.m_bIsGrandPrixRoom)
                        {
                            player.m_iGrandPrixShotNum = msgTmp.usQuickMatchShotNum;
                            player.m_iGrandPrixIntegral = (int)msgTmp.uiQuickMatchPoint;

                        }

                    }
                    break;
                case (int)BY_GameUdpMsgType.UDP_CHAT_CLEAR_MSG:
                    {
                        // The stream starts at offset 4, and its first int is the role ID whose
                        // chat messages are cleared when the chat panel exists.
                        Sdk.DataInputStream kBuf = new Sdk.DataInputStream(pMsg, 4);
                        if(UI_Chat.self != null)
                            UI_Chat.self.Clear_ChatByRoleId(kBuf.ReadInt());
                        // This log line reads the next int from the stream, after the role ID.
                        Debug.LogError(" ==========BY_GameMsgType.CLEAR_CHAT_MSG=====,==" + kBuf.ReadInt());
                    }
                    break;

			}
		}
        /// <summary>
        /// Called on a 50 ms tick. It ages prop cooldowns by 50 and gun statuses by one frame for
        /// each occupied seat, then expires statuses that reach zero.
        /// </summary>
        public void UpdateFiftyMs()
	    {
		    // Any cached reference that was null when the object was built is fetched again here,
		    // so the loop can use the shared table once it exists.
		    if (tableItem == null)
		    {
			    tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
		    }
		    if (globalParam == null)
		    {
			    globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
			}
		    if (myPlay == null)
		    {
			    myPlay = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
		    }
		    for (int i = 0; i < tableItem.m_ArrSPlayers.Length; i++)
		    {
			    if (tableItem.m_ArrSPlayers[i] == null)
			    {
				    continue;
			    }
			    // Seats with user ID 0 are skipped along with empty seats.
			    if (tableItem.m_ArrSPlayers[i].m_iUserID == 0)
			    {
				    continue;
			    }
			    // The expiry list is cleared for each seat so keys from the previous seat are not
			    // removed from this one.
			    lisReadyRemoveStatus.Clear();

			    BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[i] as BY_GamePlayerNode;
			    playerNode.m_iTotalFrame++;

			    //update skill cd and gun status
			    temp.Clear();
			    // New cooldown values are gathered in temp and written back after the loop,
			    // because assigning into m_dicPropCDTime during its own foreach would make the
			    // enumerator throw. Only positive values are changed.
			    foreach (KeyValuePair<int, int> kvp in playerNode.m_dicPropCDTime)
			    {
				    if (kvp.Value > 0)
				    {
					    int cdType = kvp.Key;
					    bool isPause = false;
					    // Cooldown 310 does not count down while the plane info panel reports a
					    // pause for this player.
					    if (cdType == 310)
					    {
						    if (BY_PlaneInfoPanel.instance.IsPausePropCdTime(0, playerNode))
						    {
							    isPause = true;
						    }
					    }

					    if (!isPause)
					    {
						    // Values can end below zero. For example, 30 becomes -20, and since
						    // the positive check fails from then on, it stays there.
						    temp[kvp.Key] = kvp.Value - 50;
					    }
				    }
			    }
			    foreach (KeyValuePair<int, int> kvp in temp)
			    {
				    playerNode.m_dicPropCDTime[kvp.Key] = kvp.Value;
			    }

			    temp.Clear();
			    // LogicGunStatus values are decremented through the iteration variable, which only
			    // compiles for a reference type, so the change lands on the stored object itself.
			    foreach (KeyValuePair<int, LogicGunStatus> kvp in playerNode.m_dicLogicGunStatus)
			    {
				    int iGunType = kvp.Key;
				    bool isPause = false;
				    // Gun status 6 shares the pause condition used by cooldown 310 and does not
				    // age while that pause holds.
				    if (iGunType == 6)
				    {
					    if (BY_PlaneInfoPanel.instance.IsPausePropCdTime(0, playerNode))
					    {
						    isPause = true;
					    }
				    }


				    if (!isPause)
				    {
					    kvp.Value.iCurRemainFrame--;
				    }

				    // A status at or below zero is queued for removal. It is removed in the loop
				    // after the enumeration, because removing during it would throw.
				    if (kvp.Value.iCurRemainFrame <= 0)
				    {
					    lisReadyRemoveStatus.Add(iGunType);
				    }
			    }
			    // Each expired status is removed and REMOVE_GUN_STATUS is raised with the seat and
			    // status ID. Expiry of status 6 also clears the first-lock flag.
			    for (int j = 0; j < lisReadyRemoveStatus.Count; j++)
			    {
				    LogicGunStatus gunStatus = playerNode.m_dicLogicGunStatus[lisReadyRemoveStatus[j]];
				    playerNode.m_dicLogicGunStatus.Remove(lisReadyRemoveStatus[j]);
				    InsideMsgUtil.SendInsideMsg(REMOVE_GUN_STATUS, new int[] { playerNode.m_iTableNumExtra, lisReadyRemoveStatus[j] }, globalParam.m_strFishChildKey);

				    if (lisReadyRemoveStatus[j] == 6)
				    {
					    playerNode.isFirstLockFish = false;
				    }
			    }

			    // The violent status counts down one per tick and switches off when the counter
			    // reaches exactly zero.
			    if (playerNode.m_bViolentStatus)
			    {
				    playerNode.m_iViolentStatusTime--;
				    if (playerNode.m_iViolentStatusTime == 0)
				    {
					    playerNode.m_bViolentStatus = false;
				    }
			    }
		    }
	    }
	}
}
