/*
 * Runs the UDP sub-port side of a fishing table. It reacts to internal socket events, sends a
 * delayed UDP login request, and decodes incoming UDP messages into the shared table, player and
 * global-parameter objects taken from GDUtil. When the sub-port connects, HandleInsideMsg sets
 * m_bLinkSuccess. UpdateFiftyMs then counts down DELAY_SEND_LOGIN_REQ ticks and sends the login
 * request once. The login response handled in HandleNetMsg records the toll gate id, sample ids,
 * server frame and the fish already present, and later notices keep updating the same tableItem
 * state.
 */
using System;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerUtil;
using PokerCommon;
using Happy_BuYus.Util;
using Happy_BuYu.GlobalVO;
using UnityEngine;

namespace Happy_BuYu.Game
{
		/// <summary>
		/// UDP解析协议基类
		/// </summary>
		public class BY_GameUdpTollGateCommand : IGameLogicCommand
		{
				const string TAG = "BY_GameUdpTollGateCommand ";
				public const string ERROR_MSG = "errorMsg";
				public const string DELAY_PASS_TOLL_GATE = "delayPassTollGate";
				public const string PLAY_UPGRADE = "playUpgrade";
				public const int DELAY = 80;
				/// <summary>
				/// Number of UpdateFiftyMs calls to wait after the link succeeds before the login
				/// request is sent.
				/// </summary>
				public const int DELAY_SEND_LOGIN_REQ = 20;
				/// <summary>
				/// Counts down from DELAY_SEND_LOGIN_REQ and stops at 0, so the login request goes
				/// out at most once for each instance of this command.
				/// </summary>
				int m_iCurDelaySendLoginReq = DELAY_SEND_LOGIN_REQ;
				/// <summary>
				/// Set by the socketLinkSuccess message. Until it is set, UpdateFiftyMs does not
				/// advance the login countdown.
				/// </summary>
				bool m_bLinkSuccess = false;
				/// <summary>
				/// Milliseconds of UTC time, taken from DateTime ticks, at which the last
				/// successful login response was handled.
				/// </summary>
				long m_iLastTime = 0;
				/// <summary>
				/// Both handlers declare locals with these names, so these three fields are filled
				/// lazily and read only by UpdateFiftyMs.
				/// </summary>
				BY_GameTableItem tableItem = null;
				BY_GamePlayerNode playerNode = null;
				BY_GameGlobalParam globalParam = null;

        /// <summary>
        /// Dispatches internal messages by their type string. What msgContent is depends on the
        /// case: an IP string, a SocketDetailInfo, or an int array.
        /// </summary>
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
						BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
						BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
						BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
						string str = string.Empty;
						string strLog = string.Empty;
						SocketDetailInfo socketInfo = null;
						switch (strMsgType) {
						// Logs msgContent as the IP, sends record 140 for the user and sets the
						// flag that starts the login countdown in UpdateFiftyMs.
						case "socketLinkSuccess":
								if(CPrint.isPrint)
										Debug.LogWarning (TAG + "连接子端口成功 ip=" + (string)msgContent);
								BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId,140);
								m_bLinkSuccess = true;

								break;
						
						case "socketNotLink":
								// msgContent must be a SocketDetailInfo here, because its fields
								// are read below without a null check.
								socketInfo = msgContent as SocketDetailInfo;
								str = TAG + "Unable to connect subport," + socketInfo.errorContent;
								if(CPrint.isPrint)
										Debug.LogError (str);
								GameLog.Log_Net (str, socketInfo.m_strIp, (int)socketInfo.m_iPort);
								
								// Connection detail in the form ip:port,errorCode. It is appended
								// to the localized alert only when GameSet.isShowErrorMsg is set.
								strLog = socketInfo.m_strIp + ":" + socketInfo.m_iPort + "," + socketInfo.errorCode;
									BY_AlertPanel.m_instance.DisplayExitGame (TextLib.GetText("alert_025") + (GameSet.isShowErrorMsg ? "," + strLog : string.Empty), null, true);
								break;

						case "socketError":
								socketInfo = msgContent as SocketDetailInfo;
								str = TAG + socketInfo.errorContent;
								if(CPrint.isPrint)
										Debug.LogError (str);

								GameLog.Log_Net (str, socketInfo.m_strIp, (int)socketInfo.m_iPort);

								strLog = socketInfo.m_strIp + ":" + socketInfo.m_iPort + "," + socketInfo.errorCode;
									BY_AlertPanel.m_instance.DisplayExitGame (TextLib.GetText("alert_026") + (GameSet.isShowErrorMsg ? "," + strLog : string.Empty), null, true);
								break;

						case "fishOutBoard":
								// The array must hold at least two values. Elements 0 and 1 are
								// passed to RemoveFishAllSpeStatus.
								int[] fishData = (int[])msgContent;
								tableItem.m_fishSpeStatusData.RemoveFishAllSpeStatus (fishData [0], fishData [1]);
								break;
						default:
								break;
						}
        }

        /// <summary>
        /// Decodes a raw UDP message according to iMsgType and writes the result into the table or
        /// player state. Cases that read a seat index ignore seats outside m_ArrSPlayers.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
						BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
						BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
						BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
				string logStr = string.Empty;
				#region udp msg case
				switch (iMsgType) {
				case BY_UDPConst.UDP_LOGIN_RESPONSE_MSG: 
						// The rest tips are shown for any room that is not fast-match, daily or
						// grand-prix. This happens before the login result is checked.
						if (globalParam.m_bIsFastMatchRoom == false && globalParam.m_bIsDailyRoom == false && globalParam.m_bIsGrandPrixRoom == false)
								GameRestTips.ShowUI ();
						//收到 0x02 登录子端口回应
						int offset = 0;
						UdpLoginResDef rsp = PokerUtil.XConvert.ToObject<UdpLoginResDef> (pMsg, ref offset);
						// The low 2 bits carry the result and the bits above them the toll gate
						// id. For example, 0x0D gives result 1 and toll gate 3.
						int isSuccess = (sbyte)(rsp.cResutAndTGID & 0x03); //客户端取低2位
						logStr = TAG + "收到 0x02 登录子端口回应结果(0:失败,1:成功)=" + isSuccess;
						if(CPrint.isPrint)
								Debug.LogWarning( logStr );
						if (isSuccess == 0) {
								// On failure an ERROR_MSG goes to the fish child key. The method
								// returns before any login state is recorded.
								InsideMsgUtil.SendInsideMsg (ERROR_MSG, TextLib.GetText("alert_171"), globalParam.m_strFishChildKey);
								return;
						}
						
						playerNode.m_bUdpLoginSuccess = true;

						m_iLastTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;

						//登入进入关卡成功，回应服务器当前的关卡数
						tableItem.m_iTollGateId = rsp.cResutAndTGID >> 2; //服务器有6位关卡
						// The low byte is the random sample id and the higher bits are the lineup
						// id. For example, 0x0305 gives sample 5 and lineup 3.
						tableItem.m_iRandSwatchId = rsp.cTGSwatchAndLineup & 0xFF;//1个字节的 样本id
						tableItem.m_iLineupId = rsp.cTGSwatchAndLineup >> 8;//1个字节的 队列样本id
						tableItem.m_iServerFrameIndex = rsp.iTGNowFrameIndex;
						if(CPrint.isPrint){						
								Debug.LogWarning(TAG + "随机样本id m_iRandSwatchId:" + tableItem.m_iRandSwatchId);
								Debug.LogWarning(TAG + "固定样本id m_iLineupId:" + tableItem.m_iLineupId);
								Debug.LogWarning(TAG + "关卡id m_iTollGateId:" + tableItem.m_iTollGateId);
								Debug.LogWarning(TAG + "当进入/或者发心跳的时候服务器帧数值 m_iServerFrameIndex: " + tableItem.m_iServerFrameIndex);
						}
						// The low 6 bits hold the fish count (0 to 63) and the next 10 bits the
						// fish data length. For example, 12805 = (200 << 6) | 5 gives 5 fish and
						// length 200.
						int iFishNum = rsp.cFishNumDataLen & 0x3F; //6位鱼的总数
						int iFishLen = rsp.cFishNumDataLen >> 6 & 0x3FF; //10位鱼信息长度
						// The decoded length must equal iLen, or an error is raised and the method
						// returns. The login flag and toll gate fields set above stay as they are.
						if (iFishLen != iLen) {
								InsideMsgUtil.SendInsideMsg (ERROR_MSG, TextLib.GetText("alert_172"), globalParam.m_strFishChildKey);
								return;
						}
						int iSize = XConvert.GetObjectSize<UdpFishInTollGateDef> ();
						int tempOffset = 0;
						//将服务器发过来的当前在场鱼保存起来
						tableItem.m_iEnterMainIDs.Clear();
						tableItem.m_iEnterSubIDs.Clear();
						tableItem.m_lisEnterFishCreateInfo.Clear ();
						if(CPrint.isPrint)
								Debug.LogWarning (TAG + "进入时鱼的总数= " + iFishNum	);
						// The loop stops at the declared count or at the end of the buffer,
						// whichever comes first. offset points just past the header, and record i
						// is read from offset + i*iSize. With iSize 16 and offset 20, fish 2 is
						// read at 52 and needs a buffer of at least 68 bytes.
						for (int i = 0; i < iFishNum && offset + (i + 1) * iSize <= pMsg.Length; i++){
								tempOffset = offset + i * iSize;
								UdpFishInTollGateDef fishDef = XConvert.ToObject<UdpFishInTollGateDef> (pMsg, ref tempOffset);

								LogicSpeFishCreateInfo speFishCreateInfo = new LogicSpeFishCreateInfo ();
								// Bits 12 and up hold the main id, bit 11 is the script flag and
								// the low 11 bits hold the fish type.
								speFishCreateInfo.iFishMainID = (int)(fishDef.iMainIDAndFishType >> 12);
										speFishCreateInfo.iFishType = (int)(fishDef.iMainIDAndFishType & 0x7FF);
						
								speFishCreateInfo.iMultiFlag = fishDef.iMultiFishFlag;
								// Bit 31 is the cycle flag, bits 15 to 30 the track id and the low
								// 15 bits the creation frame.
								speFishCreateInfo.bCycle =Convert.ToBoolean(((fishDef.iTrackAndExtra >>31) &0x01));
								speFishCreateInfo.iCreateFrame = (int)(fishDef.iTrackAndExtra & 0x7FFF);

								// When the script flag is set, the fish type becomes SCRIPT_TYPE
								// and the script id comes from the upper 16 bits of
								// iScriptAndExtra instead of the track bits.
								if (Convert.ToBoolean((fishDef.iMainIDAndFishType >> 11) & 1)) {
										speFishCreateInfo.iFishType = (int)TableType300.SCRIPT_TYPE;
										speFishCreateInfo.iTrackOrScript = (int)((fishDef.iScriptAndExtra) >> 16);
								} else {
										speFishCreateInfo.iTrackOrScript = (int)((fishDef.iTrackAndExtra >> 15) & 0xFFFF);
								}
								tableItem.m_lisEnterFishCreateInfo.Add (speFishCreateInfo);
						}
						// The start time is set back by the frames the server has already run. At
						// frame 100 it becomes now - 100*FRAME_TIME ms, so local elapsed time
						// lines up with the server frame.
						tableItem.m_iTollGateStartTime = (DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
						tableItem.m_iTollGateStartTime -= rsp.iTGNowFrameIndex * BY_GameGlobalParam.FRAME_TIME;

						BY_GlobalData.g_bLoginSuccess = true;

						// Stores the user id under a fixed PlayerPrefs key and saves it right
						// away.
						PlayerPrefs.SetInt ("BY_Test_User_Id", playerNode.m_iUserID);
						PlayerPrefs.Save ();

						break;

				case BY_UDPConst.UDP_HEART_BEAT_NOTICE_MSG: 
						// Resyncs the server frame, then sends 0x2a to ask for experience. The
						// reply is handled by the CURRENT_PLAYER_LEVEL_MSG case.
						UdpHeartBeatNoticeDef hBeatNotice = XConvert.ToObject<UdpHeartBeatNoticeDef> (pMsg);
						tableItem.m_iServerFrameIndex = hBeatNotice.iFrameInServer;
						if (CPrint.isPrint) {
								logStr = TAG + "收到 0x03 心跳通知,服务器每分钟群发一次,用校验当前帧数。将发送 0x2a 请求当前玩家的经验";
								if(CPrint.isPrint)
										Debug.LogWarning (logStr);
						}
						//给服务器发送0X2A查询经验值
						CurrentPlayerLevel req = new CurrentPlayerLevel ();
						req.cMsgType = 0x2a;
						DispatcherUtil.SendMsg (0x2a, req, globalParam.m_strFishChildKey);
						break;
						
				case BY_UDPConst.UDP_TOLL_GATE_NOTICE_MSG: 
						UdpTollGateNoticeDef tollGateNotice = XConvert.ToObject<UdpTollGateNoticeDef> (pMsg);
						// Uses the same layout as the login response: the low 2 bits are the
						// effect and the higher bits are the toll gate id.
						byte cEffect = (byte)(tollGateNotice.cShowEffect & 0x03); //客户端取低2位

//	cEffect == 0 过关效果,不清除屏幕的子弹的鱼  ，在异动轨迹过程中又来一次过关效果的处理
//●cEffect == 1:中途切换轨迹，清除屏幕的子弹的鱼
						if (cEffect == 0)
								tableItem.m_screenStatus = BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE;
						else {
								// Any effect other than 0, including 2 and 3, restarts the toll
								// gate clock at now with the server frame reset to 0.
								tableItem.m_screenStatus = BY_GameTableItem.ScreenStatus.NORMAL;
								tableItem.m_iTollGateStartTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
							tableItem.m_iServerFrameIndex = 0;//后续的帧数应该是 0开始

						}

						tableItem.m_iTollGateId = tollGateNotice.cShowEffect >> 2; //服务器有6位关卡
						if(CPrint.isPrint)
								Debug.LogWarning (TAG + "关卡通知 UDP_TOLL_GATE_NOTICE_MSG cEffect:" + cEffect + "  TollGateID:" +
												  tableItem.m_iTollGateId + " time:" + ((DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond) / 1000));



						tableItem.m_iRandSwatchId = tollGateNotice.cTGSwatchAndLineup & 0xFF;//1个字节的 样本id
					tableItem.m_iLineupId = tollGateNotice.cTGSwatchAndLineup >> 8;//1个字节的 队列样本id
						if(CPrint.isPrint)
								Debug.LogWarning (TAG + "关卡通知 UDP_TOLL_GATE_NOTICE_MSG m_iRandSwatchId:" + tableItem.m_iRandSwatchId + "  m_iLineupId:" + tableItem.m_iLineupId);

						// Only the entered-fish id lists are cleared. m_lisEnterFishCreateInfo
						// keeps its entries.
						tableItem.m_iEnterMainIDs.Clear();  //清除进入鱼mainID列表
					tableItem.m_iEnterSubIDs.Clear ();

						//清除后台影响命令
						if (tableItem.m_iDelayInfluenceTime > 0) {
								// If a delayed influence change is pending, the delay is dropped
								// and the next coefficient is applied immediately.
								tableItem.m_iDelayInfluenceTime = 0;
								tableItem.m_iCurInfluenceCoefficient = tableItem.m_iNextInfluenceCoefficient;
						}
						break;
						
				case BY_UDPConst.SPE_FISH_CREATE_NOTICE_MSG:
						// m_lastSpeFishCreate is a single slot, so each notice overwrites the
						// previous one.
						SpeFishCreateNoticeDef spe_fish = XConvert.ToObject<SpeFishCreateNoticeDef> (pMsg);
						tableItem.m_lastSpeFishCreate.iCreateFrame = (int)spe_fish.iCreateFrame;
						tableItem.m_lastSpeFishCreate.iTrackOrScript =  (int)spe_fish.iTrackOrScript;
						tableItem.m_lastSpeFishCreate.iFishType = spe_fish.sFishType;
						tableItem.m_lastSpeFishCreate.iFishMainID = (int)spe_fish.iMainID;
						tableItem.m_lastSpeFishCreate.iMultiFlag = spe_fish.iMultiFishFlag;
						tableItem.m_lastSpeFishCreate.motherMainID = 0;
						if (spe_fish.cIfGroupFish == 1 ){ //群体鱼  鱼的类型要从TrackScript里面取
								// For group fish, the upper 16 bits of iTrackOrScript give the
								// script id and the fish type is forced to SCRIPT_TYPE.
								tableItem.m_lastSpeFishCreate.iTrackOrScript = (int)((spe_fish.iTrackOrScript) >> 16) &0xFFFF; //高16位脚本ID 低16位鱼类型
								tableItem.m_lastSpeFishCreate.iFishType = (int)TableType300.SCRIPT_TYPE;
						}
						

						//添加限时的鱼
						if (((spe_fish.cFishLifeTime >> 7) & 0x01) == 1){
								// Bit 7 of cFishLifeTime marks a timed fish, and the low 7 bits
								// times 20 give its remaining time. For example, 0x85 gives 100.
								// Entries are keyed by main id, so a repeat replaces the old one.
								LogicSpeLifeInfo info = new LogicSpeLifeInfo ();
								info.iMainID = spe_fish.iMainID;
								info.iFishLeftTime = (spe_fish.cFishLifeTime & 0x7F) * 20;

								tableItem.m_dicLogicSpeLife[info.iMainID] = info;
						}
						
						if (spe_fish.cCycle == 0) {
								tableItem.m_lastSpeFishCreate.bCycle = false;
						} else {
								tableItem.m_lastSpeFishCreate.bCycle = true;
						}
						break;

				case BY_UDPConst.UDP_FISH_ATTACK_NOTICE_MSG:
						FishAttackNoticeDef fishAttack = XConvert.ToObject<FishAttackNoticeDef> (pMsg);
						// The low 4 bits of cAttackPos are the position and bit 4 is the tracking
						// flag. iFishInfo holds the main id from bit 13 up, the type in bits 6 to
						// 12 and the sub id in the low 6 bits. For example, (7<<13)|(3<<6)|2 gives
						// main 7, type 3, sub 2.
						tableItem.m_lastFishShotInfo.cAttackPos = (byte)(fishAttack.cAttackPos & 0xF); //高4位是是否追踪攻击 
						tableItem.m_lastFishShotInfo.cShotID = fishAttack.cShotID;
						tableItem.m_lastFishShotInfo.cShotType = fishAttack.cShotType;
						tableItem.m_lastFishShotInfo.iMainID = (int)(fishAttack.iFishInfo >> 13);
						tableItem.m_lastFishShotInfo.iFishType = (int)((fishAttack.iFishInfo >> 6)&0x7F);
						tableItem.m_lastFishShotInfo.iSubID = (int)(fishAttack.iFishInfo & 0x3F);
						if ((fishAttack.cAttackPos & 0x10) > 0) {
								tableItem.m_lastFishShotInfo.bTrackAttack = true;
						} else {
								tableItem.m_lastFishShotInfo.bTrackAttack = false;
						}
						break;
						
				case 0x24:
						// The decoded melee attack is appended to the list of the player at cPos.
						UdpMeleeAttackDef udpMeleeAttack = XConvert.ToObject<UdpMeleeAttackDef> (pMsg);
						LogicMeleeFishAttack meleeAttack = new LogicMeleeFishAttack ();
						meleeAttack.sMainID = udpMeleeAttack.sMainID;
						meleeAttack.cIntervalTime = udpMeleeAttack.cIntervalTime;
						meleeAttack.cFishType = udpMeleeAttack.usFishType;
						meleeAttack.cFishNum = udpMeleeAttack.cFishNum;
						meleeAttack.cChangeNum = udpMeleeAttack.cChangeNum;
						int iMeleePos = udpMeleeAttack.cPos;
						if (iMeleePos < 0 || iMeleePos >= tableItem.m_ArrSPlayers.Length)
								break;
						((BY_GamePlayerNode)(tableItem.m_ArrSPlayers[iMeleePos])).m_lisMeleeAttack.Add (meleeAttack);
						break;
						
				case 0x18: 
						//当前帧数据,如果同步的是自己.则可以不用解析
						UsePropReq udpusePropReq = XConvert.ToObject<UsePropReq> (pMsg);
						// The low nibble is the position and the high nibble is compared with this
						// client's m_iTableNumExtra. A match restarts the cooldown clock. The prop
						// is consumed and its cooldown set only when the low nibble is 0. For
						// example, 0x20 with m_iTableNumExtra 2 uses the prop.
						int iPlayerPos = udpusePropReq.cPosResult & 0x0F;
						int iResult = udpusePropReq.cPosResult >> 4;
						if (iResult == playerNode.m_iTableNumExtra) {
								//发送该消息，同时让冷却时间开始计算。
								playerNode.m_activeTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
								playerNode.m_bAlreadyUsePropReq = false;
								if (iPlayerPos == 0) {
										playerNode.UseProp (udpusePropReq.iPropID, 1);
										playerNode.m_dicPropCDTime [udpusePropReq.iPropID] = BY_PropManage.GetPropUseCDTime (udpusePropReq.iPropID);
								}
						}
						break;
						
				case BY_UDPConst.CURRENT_PLAYER_LEVEL_MSG:  //收到 0x2A 当前玩家的经验
						// The reply to the 0x2a request sent on each heartbeat. It carries the
						// level, experience and level-up rewards for one seat.
						CurrentPlayerLevel level = XConvert.ToObject<CurrentPlayerLevel> (pMsg);
						int iLevelPos = level.cPlayerPos;
						if (iLevelPos < 0 || iLevelPos >= tableItem.m_ArrSPlayers.Length)
								break;
						BY_GamePlayerNode player = (BY_GamePlayerNode)tableItem.m_ArrSPlayers [iLevelPos];
						for (int tt = 0; tt < level.sPresentPropID.Length && tt < level.sPresentPropNum.Length; tt++) {
								if (level.sPresentPropNum [tt] > 0) { //奖励道具大于0
										// Rewards are skipped when the seat belongs to this
										// client, so only other players' rewards are applied here.
										if(player.m_iTableNumExtra == playerNode.m_iTableNumExtra)
												continue;
						
										uint tempType = level.sPresentPropID[tt];
										// Prop id 0 is gold, which is also queued in
										// m_queExtraAddMoney. Id 1 is gems. Any other id is added
										// as a prop.
										if (tempType == 0) { //金币
												player.AddGold(level.sPresentPropNum [tt]);
												if (level.sPresentPropNum [tt] > 0) {
														player.m_queExtraAddMoney.Enqueue (level.sPresentPropNum [tt]);
												}
												if (player.m_iTableNumExtra == playerNode.m_iTableNumExtra) {
														playerNode.m_iAddMoneyUpgradTotal += level.sPresentPropNum [tt];
												}
										} else if (tempType == 1) {//钻石1
												player.AddGem(level.sPresentPropNum [tt]);
												Debug.LogWarning("BY_GameUdpTollGateCommand level.sPresentPropNum[tt]:" + level.sPresentPropNum[tt]);
										} else {
												player.AddProp((int)level.sPresentPropID[tt], level.sPresentPropNum[tt], 0,0);
										}
								}
						}

						// The previous level is read before it is overwritten. PLAY_UPGRADE is
						// sent only when the new level is higher. Its payload is the seat, the
						// prop ids converted to ushort, and the counts.
						int iCurLevel = (int)player.m_iCurExpLevel;//玩家最新的等级
						int iCurExp = level.iPlayerLevel;
						
						player.m_iCurExpLevel = iCurExp;
						player.m_iCurExpValue = level.iPlayerExp;
						
						if (iCurExp > iCurLevel) {
								InsideMsgUtil.SendInsideMsg (PLAY_UPGRADE, new object[] { (int)level.cPlayerPos, Array.ConvertAll(level.sPresentPropID, id => (ushort)id), level.sPresentPropNum }, globalParam.m_strFishChildKey);
						}
						break;

				case 0x37: 
						//增加一个显示特殊鱼
						FishStatusAppearNoticeDef appear = XConvert.ToObject<FishStatusAppearNoticeDef> (pMsg);
						// Adds a special-status fish entry from the decoded notice.
						tableItem.m_fishSpeStatusData.AddFishSpeStatus (appear);
						break;

				case 0x36: 
						//移除一个显示特殊鱼
						FishStatusDisappearNoticeDef disappear = XConvert.ToObject<FishStatusDisappearNoticeDef> (pMsg);
						// Removes the matching special-status fish entry.
						tableItem.m_fishSpeStatusData.RemoveFishSpeStatus (disappear);
						break;
						
				case 0x66:
						// The forbidden fish type list is fully replaced. Types of 0 or below are
						// skipped.
						tableItem.m_lisForbidRandSwitchFishType.Clear ();
						ForbidRandSwatchCreateFish forbide = XConvert.ToObject<ForbidRandSwatchCreateFish> (pMsg);
						for (int i=0; i<forbide.usFishType.Length; i++) {
							int iFType = forbide.usFishType [i];
							if (iFType <=0)
								continue;
							tableItem.m_lisForbidRandSwitchFishType.Add (iFType);
						}
						break;
				case BY_UDPConst.UDP_CANCEL_FORBIDE_RAND_SWATCH_CREATE_FISH_MSG:
						if (CPrint.isPrint)
							Debug.LogWarning ("BY_GameUdpTollGateCommand 收到 0x67 清除禁止创建轨迹脚本鱼通知");
						// Clears every forbidden fish type set by 0x66.
						tableItem.m_lisForbidRandSwitchFishType.Clear ();
						break;
						
				case 0x68:
						int offset1 = 0;
						// offset1 moves past the header and then through each record. The loop
						// stops at usFishTypeNum or at the end of the buffer.
						tableItem.m_lisGlobalPlayerNumFishType.Clear ();
					PlayerNumInfluenceFishType infulenceFish = XConvert.ToObject<PlayerNumInfluenceFishType> (pMsg, ref offset1);
					int iInfulenceSize = XConvert.GetObjectSize<InfulenceFishDataInfo> ();
					for (int i=0; i<infulenceFish.usFishTypeNum && offset1 + iInfulenceSize <= pMsg.Length; i++) {
							InfulenceFishDataInfo fishInfo = XConvert.ToObject<InfulenceFishDataInfo> (pMsg, ref offset1);
						tableItem.m_lisGlobalPlayerNumFishType.Add (fishInfo.cFishType);
					}
						break;
						
				case 0x09:  //喊话花钻石
						ShoutReq shoutReq = XConvert.ToObject<ShoutReq> (pMsg);
						int iShoutPos = shoutReq.cPos;
						if (iShoutPos < 0 || iShoutPos >= tableItem.m_ArrSPlayers.Length)
								break;
						BY_GamePlayerNode shoutPlayer = (BY_GamePlayerNode)tableItem.m_ArrSPlayers [iShoutPos];
						// The spending flag is cleared for the seat whatever the result. A nonzero
						// result for this client's seat shows a tip: 1 means not enough gems,
						// anything else means muted. A result of 0 deducts m_iBuyShoutSecondMoney
						// from that seat's player.
						shoutPlayer.m_bSpendingRedGem = false;
						if (shoutReq.cResult != 0 && shoutReq.cPos == playerNode.m_iTableNumExtra) {
							string msg = string.Empty;
							if (shoutReq.cResult == 1) {
								msg = "钻石数量不足";
							} else {
								msg = "你已被禁言";
							}
							InsideMsgUtil.SendInsideMsg ("tipsShow", msg, globalParam.m_strFishChildKey);
						} else if (shoutReq.cResult == 0) {
							shoutPlayer.ReduceGem (globalParam.m_iBuyShoutSecondMoney); //减钻石
						}
						break;
				default:
						break;
				}
				#endregion
        }
		
		/// <summary>
		/// Updates the special-status data on every call, then runs the login countdown, which only
		/// proceeds after the link succeeds.
		/// </summary>
		public void UpdateFiftyMs ()
				{
						if (tableItem == null) {
								tableItem = GDUtil.tableItem as BY_GameTableItem;
						}
						
						tableItem.m_fishSpeStatusData.Update ();

						//固定更新50 ms再色
						if (m_bLinkSuccess == false)
							return;
						// Starting at 20, each call after the link decrements the counter. The
						// 20th call brings it to 0 and sends the request. Later calls return here,
						// so the request is not sent again.
						if (m_iCurDelaySendLoginReq <= 0)
							return;
						m_iCurDelaySendLoginReq--;
						if (m_iCurDelaySendLoginReq > 0)
							return;
						
						if (playerNode == null) {
								playerNode = GDUtil.myPlay as BY_GamePlayerNode;
						}
						if (globalParam == null) {
								globalParam = GDUtil.globalParams as BY_GameGlobalParam;
						}
						
						UdpLoginReqDef udpLoginRequest = new UdpLoginReqDef ();
						udpLoginRequest.iUserID = playerNode.m_iUserID;
						// The server counts tables from 0 while m_iTableNum counts from 1.
						udpLoginRequest.iTableID = playerNode.m_iTableNum - 1; //服务器是从0开始的
						udpLoginRequest.szUserToken = globalParam.m_strUserToken;
						if(CPrint.isPrint)
								Debug.LogWarning (TAG + "发送 0x01 子端口连接成功后登录请求");
						DispatcherUtil.SendMsg (BY_UDPConst.UDP_LOGIN_REQUEST_MSG, udpLoginRequest, globalParam.m_strFishChildKey);
				}
		}
}
