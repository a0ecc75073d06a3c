/*
 * Keeps one seated player's game state: gold, gems, coupons, match counters, bet and gun values,
 * the active gun statuses and the flags for requests still waiting on the server. Each Judge*
 * method checks that state, plus the room settings in GDUtil.globalParams and GDUtil.tableItem,
 * and returns an int code, usually with a text for the player. The matching request method then
 * sends a message through DispatcherUtil.SendMsg with the room's m_strFishChildKey. Most senders
 * set an m_bAlready* flag or m_bSpendingRedGem, and while that flag is set, repeat calls send
 * nothing. The m_dicLogicGunStatus dictionary drives the shot, skill and card permission checks
 * and the gun-level multiplier used when checking whether the player can afford a bet.
 */
using Happy_BuYu;
using Happy_BuYu.Daily;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.GlobalData;
using PokerCommon.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// Seat index, user id, gem count (m_iIntegral), coupon and m_iPokerMoney are not declared in
	/// this class and come from FactoryPlayerNode or its bases.
	/// </summary>
	public class BY_GamePlayerNode : FactoryPlayerNode
	{
		private const string TAG = "BY_GamePlayerNode ";

		public const int GUN_LEVEL = 1;

		public TssSdtInt m_iCurGlodNum = (TssSdtInt)0;

		public TssSdtInt m_iCurExpLevel = (TssSdtInt)0;

		public TssSdtInt m_iCurExpValue = (TssSdtInt)0;

		public TssSdtInt m_iCurBetValue = (TssSdtInt)0;

		public uint m_iCurPower;

		public int m_iGunBasePropId;

		public int m_iDisplayPos = -1;

		public TssSdtInt m_iFastMatchLeftShotNum = (TssSdtInt)0;

		public TssSdtInt m_iFastMatchPoint = (TssSdtInt)0;

		public TssSdtInt m_iDailyShotNum = (TssSdtInt)0;

		public TssSdtInt m_iDailyIntegral = (TssSdtInt)0;

		public TssSdtInt m_iGrandPrixShotNum = (TssSdtInt)0;

		public TssSdtInt m_iGrandPrixIntegral = (TssSdtInt)0;

		public List<GameDailyTaskInfo> m_listDailyTaskInfo = new List<GameDailyTaskInfo>();

		public int m_iNowShotMainID;

		public uint m_iTotalFrame;

		public long m_iEnterTime;

		public long m_lLastLevelTime;

		public bool m_bUdpLoginSuccess;

		public uint m_iOnlineGiftValue;

		public int m_iCurMaxBetValue;

		public uint m_iNextBetValue;

		public uint m_iNextBetRedGemValue;

		public uint m_iNextBetAwardGold;

		public Dictionary<int, LogicGunStatus> m_dicLogicGunStatus = new Dictionary<int, LogicGunStatus>();

		public List<LogicMeleeFishAttack> m_lisMeleeAttack = new List<LogicMeleeFishAttack>();

		public int m_iCanReliefCount;

		public float m_fShotHitFrameAddSpeed;

		public bool m_bViolentStatus;

		public int m_iViolentStatusTime;

		public bool m_bFirstRoomMaxWin;

		/// <summary>
		/// Backing store for currentGameGunNum. changeGunSuccess writes it directly and skips the
		/// setter's rules.
		/// </summary>
		private int curGameGunNum;

		/// <summary>
		/// Holds a millisecond timestamp on the DateTime.UtcNow.Ticks / 10000 clock, set once by
		/// the constructor.
		/// </summary>
		public long m_activeTime;

		public bool m_bSpendingRedGem;

		public bool m_bAlreadyBuyReq;

		public long m_bAlreadyBuyReqTime;

		public bool m_bAlreadyChangeGunReq;

		public long m_lastChangeGunTime;

		public bool m_bAlreadyChangeBetReq;

		public long m_lastChangeBetTime;

		public bool m_bAlreadyUsePropReq;

		public bool m_bAlreadyUseSkillReq;

		public bool m_bAlreadyUseViolent;

		public int m_iCurExistsShot;

		/// <summary>
		/// Three slots indexed by virtual gun position 0–2, the same size as the lock-fish arrays
		/// below. Any other index throws IndexOutOfRangeException.
		/// </summary>
		private bool[] m_bAlreadyShotReq = new bool[3];

		private long[] m_alreadyShotReqTime = new long[3];

		public Dictionary<int, int> m_dicPropCDTime = new Dictionary<int, int>();

		public int m_iNowDoingTask = -1;

		public Dictionary<int, int> m_curTaskFishKillNum = new Dictionary<int, int>();

		public bool m_bAlreadyUseEquipmentReq;

		public bool m_bAlreadySignUpReq;

		public MissionStartNotice m_task;

		public MissionFinishNotice m_taskFinaly;

		public bool m_bAlreadySitedown;

		public bool m_bAlreadyCallBuyPanel;

		public long m_lastChangeSeatTime;

		public bool isFirstLockFish;

		public int iTotalShotNum;

		public int iTotalErrorNum;

		public Dictionary<int, int> m_dicShotMoneyHistroy = new Dictionary<int, int>();

		public Dictionary<int, int> m_dicShotLevelHistroy = new Dictionary<int, int>();

		public Dictionary<int, float> m_dicSuperGunPos = new Dictionary<int, float>();

		public int[] m_iLockFishMainId = new int[3];

		public int[] m_iLockFishSubId = new int[3];

		public int[] m_iLastLockFishMainId = new int[3];

		public int[] m_iLastLockFishSunId = new int[3];

		public int m_iLastLockFishGunIndex = -1;

		public bool[] isWaitClickLockFishArr = new bool[3];

		public List<int> m_lisFailShot = new List<int>();

		public bool m_bIsNeedTax = true;

		public long m_iLastUseGourdTime;

		public bool m_bLockUseGourd;

		public int m_iShotReqConfirCount;

		public Queue<int> m_queShotAddMoney = new Queue<int>();

		public Queue<int> m_queExtraAddMoney = new Queue<int>();

		public bool m_bSupport;

		public bool m_bLockBet;

		private int m_iAppearSupportCardNum;

		public int m_iNoFireFrame;

		public int m_iVipLev;

		public int m_iCurAwardFishNum;

		public int m_iNeedAwardFishNum;

		public int m_iCurAwardPoolGoldNum;

		public int m_iInfullCount;

		public int m_iInfullCountWithPoint;

		public int m_iBlueDiamondType;

		public int m_iBlueDiamondLev;

		public int m_iMatchLeftShotNum;

		public int m_iMatchCurPoint;

		public int m_iMatchSignUpCount;

		public int m_iMatchHighestPoint;

		public bool m_bIsPauseFire;

		private BY_GameGlobalParam globalParam;

		private BY_GameTableItem tableItem;

		public int m_starMoney;

		public int m_iReduceMoneyTotal;

		public int m_iAddMoneyTotal;

		public int m_iAddMoneyShotFailTotal;

		public int m_iAddMoneyUpgradTotal;

		public int m_iAddMoneyLockBetTotal;

		public int m_iAddMoneyReliefTotal;

		public int m_iAddMoneyLottery;

		public int m_viewAddMoney;

		public int m_viewReduceMoney;

		public int m_iRequestShotNum;

		public int m_iResponseShotNum;

		public Dictionary<int, Dictionary<int, int>> m_reduceMoneyLog = new Dictionary<int, Dictionary<int, int>>();

		public Dictionary<int, int> m_addMoneyFailShotLog = new Dictionary<int, int>();

		public Dictionary<int, Dictionary<int, Dictionary<int, int>>> m_addMoneyFishDeadLog = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();

		public int currentGameGunNum
		{
			// For the local user, the getter reads the global gun number once one is equipped,
			// before that the room's own (0x0c). Other players never read below 1000.
			get
			{
				if (m_iUserID == GlobalVO.BY_GlobalData.m_iUserId)
				{
					return GlobalVO.BY_GlobalData.currentGunNum > 0 ? GlobalVO.BY_GlobalData.currentGunNum : curGameGunNum;
				}
				if (curGameGunNum < 1000)
				{
					return 1000;
				}
				return curGameGunNum;
			}
			// For the local user, a write is dropped once the global gun number is positive.
			// Otherwise, and for every other player, values under 1000 are stored as 1000, so 0
			// becomes 1000 and 1005 stays 1005.
			set
			{
				if (m_iUserID == GlobalVO.BY_GlobalData.m_iUserId)
				{
					if (GlobalVO.BY_GlobalData.currentGunNum <= 0)
					{
						if (value < 1000)
						{
							curGameGunNum = 1000;
						}
						else
						{
							curGameGunNum = value;
						}
					}
				}
				else if (value < 1000)
				{
					curGameGunNum = 1000;
				}
				else
				{
					curGameGunNum = value;
				}
			}
		}

		/// <summary>
		/// Ticks / 10000 turns 100-nanosecond ticks into milliseconds, so m_activeTime starts 30
		/// 000 ms (30 seconds) after construction. The shot, gourd and toll-gate checks below use
		/// the same millisecond clock.
		/// </summary>
		public BY_GamePlayerNode()
		{
			m_activeTime = DateTime.UtcNow.Ticks / 10000L + 30000;
		}

		/// <summary>
		/// A negative amount is only logged, not rejected, so AddGold(-50) still lowers the balance
		/// by 50. The other Add, Reduce and Set helpers in this class follow the same log-and-apply
		/// pattern.
		/// </summary>
		public void AddGold(int iAddNum)
		{
			if (iAddNum < 0)
			{
				Debug.Log("add money error: " + iAddNum);
			}
			m_iCurGlodNum += iAddNum;
		}

		public void SetGold(int moneyNum)
		{
			if (moneyNum < 0)
			{
				Debug.Log("Set Money error: " + moneyNum);
			}
			m_iCurGlodNum = moneyNum;
		}

		public int GetGold()
		{
			return m_iCurGlodNum;
		}

		/// <summary>
		/// When this node is the one GDUtil.myPlay points to, the reduction is also added to
		/// BY_GlobalData's daily usage tally. Other seats' nodes only change their own balance.
		/// </summary>
		public void ReduceGold(int iReduceNum)
		{
			if (iReduceNum < 0)
			{
				Debug.Log("reduce money error: " + iReduceNum);
			}
			m_iCurGlodNum -= iReduceNum;
			if (this == GDUtil.myPlay)
			{
				BY_GlobalData.AddValue_TodayUse(0, iReduceNum);
			}
		}

		public void ResetGold(int iGoldNum)
		{
			if (iGoldNum < 0)
			{
				Debug.Log("ResetGold money error: " + iGoldNum);
			}
			m_iCurGlodNum = iGoldNum;
		}

		/// <summary>
		/// Gems are kept in the inherited m_iIntegral. The two prints bracket the change so the log
		/// shows the count before and after.
		/// </summary>
		public void AddGem(int iAddNum)
		{
			CPrint.printString("BY_GamePlayerNode 加钻石，前有 " + m_iIntegral + ",add " + iAddNum);
			m_iIntegral += iAddNum;
			CPrint.printString("BY_GamePlayerNode 加钻石，后有 " + m_iIntegral);
		}

		public void ReduceGem(int iReduceNum)
		{
			if (iReduceNum < 0)
			{
				Debug.Log("reduce gem error: " + iReduceNum);
			}
			m_iIntegral -= iReduceNum;
		}

		public void AddCoupon(int add)
		{
			CPrint.printString("BY_GamePlayerNode 加点券，前有 " + coupon + ",add " + add);
			// The coupon field is a TssSdtInt, so the int amount is cast before it is added.
			coupon += (TssSdtInt)add;
			CPrint.printString("BY_GamePlayerNode 加点券，后有 " + coupon);
		}

		public void ReduceCoupon(int add)
		{
			if (add < 0)
			{
				Debug.Log("BY_GamePlayerNode reduce 点券 error: " + add);
			}
			coupon -= (TssSdtInt)add;
		}

		/// <summary>
		/// The match counters below are TssSdtInt fields, so each int argument is cast before it is
		/// added or subtracted.
		/// </summary>
		public void AddFastMatchPoint(int iAddNum)
		{
			if (iAddNum < 0)
			{
				Debug.Log("add fastMatchPoint error: " + iAddNum);
			}
			m_iFastMatchPoint += (TssSdtInt)iAddNum;
		}

		public void AddFastMatchShot(int iAddNum)
		{
			if (iAddNum < 0)
			{
				Debug.Log("add fastMatchShot error: " + iAddNum);
			}
			m_iFastMatchLeftShotNum += (TssSdtInt)iAddNum;
		}

		public void ReduceFastMatchShot(int iReduceNum)
		{
			if (iReduceNum < 0)
			{
				Debug.Log("reduce fastMatchShot error: " + iReduceNum);
			}
			m_iFastMatchLeftShotNum -= (TssSdtInt)iReduceNum;
		}

		public void AddDailyShot(int iAddNum)
		{
			if (iAddNum < 0)
			{
				Debug.Log("add DailyShot error: " + iAddNum);
			}
			m_iDailyShotNum += (TssSdtInt)iAddNum;
		}

		public void ReduceDailyShot(int iReduceNum)
		{
			if (iReduceNum < 0)
			{
				Debug.Log("reduce DailyShot error: " + iReduceNum);
			}
			m_iDailyShotNum -= (TssSdtInt)iReduceNum;
		}

		public void AddDailyIntegral(int iAddNum)
		{
			if (iAddNum < 0)
			{
				Debug.Log("add Daily error: " + iAddNum);
			}
			m_iDailyIntegral += (TssSdtInt)iAddNum;
		}

		public void AddGrandPrixShot(int iAddNum)
		{
			if (iAddNum < 0)
			{
				Debug.Log("add DailyShot error: " + iAddNum);
			}
			m_iGrandPrixShotNum += (TssSdtInt)iAddNum;
		}

		public void ReduceGrandPrixShot(int iReduceNum)
		{
			if (iReduceNum < 0)
			{
				Debug.Log("reduce DailyShot error: " + iReduceNum);
			}
			m_iGrandPrixShotNum -= (TssSdtInt)iReduceNum;
		}

		public void AddGrandPrixIntegral(int iAddNum)
		{
			if (iAddNum < 0)
			{
				Debug.Log("add Daily error: " + iAddNum);
			}
			m_iGrandPrixIntegral += (TssSdtInt)iAddNum;
		}

		/// <summary>
		/// Returns 0 when the skill may be used. It returns 1 when gold is gone, the bet is above
		/// the unlocked maximum, or a day-match has no shots left; 2 when the skill is not
		/// available; 3 when gems are short. Any non-zero code also puts a text into content.
		/// </summary>
		public int JudgeUseSkill(int iSkillType, ref string content)
		{
			if (m_iCurGlodNum <= 0)
			{
				content = TextLib.GetText("alert_248");
				return 1;
			}
			if (GetCurBetValue() > m_iCurMaxBetValue)
			{
				content = TextLib.GetText("alert_249");
				return 1;
			}
			if ((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH && m_iMatchLeftShotNum <= 0)
			{
				content = TextLib.GetText("alert_250");
				return 1;
			}
			int violent = GetViolent();
			int avatar = GetAvatar();
			// Adding 1000 maps skill types 104–107 onto cases 1104–1107. Every other type falls to
			// default and returns 2.
			switch (iSkillType + 1000)
			{
			default:
				content = TextLib.GetText("alert_251");
				return 2;
			// Skill types 106 and 107 are allowed up to the level GetViolent grants. With VIP 3
			// the grant is 106: asking for 106 passes, asking for 107 gives 2. The price checked
			// belongs to the granted level, not to the requested one.
			case 1106:
			case 1107:
				if (violent >= iSkillType)
				{
					if (m_iIntegral >= BY_SkillProfiles.GetActiveSkillAttri(violent).m_iPrice)
					{
						return 0;
					}
					content = TextLib.GetText("alert_018");
					return 3;
				}
				content = TextLib.GetText("alert_251");
				return 2;
			// Types 104 and 105 follow the same rule against GetAvatar, so VIP 4 or 5 allows 104
			// but not 105.
			case 1104:
			case 1105:
				if (avatar >= iSkillType)
				{
					if (m_iIntegral >= BY_SkillProfiles.GetActiveSkillAttri(avatar).m_iPrice)
					{
						return 0;
					}
					content = TextLib.GetText("alert_018");
					return 3;
				}
				content = TextLib.GetText("alert_251");
				return 2;
			}
		}

		/// <summary>
		/// The skill request is sent only while no earlier one is pending. The flag is set after
		/// sending, and calls made while it stays set do nothing.
		/// </summary>
		public void UseSkillReq(int iSkillType)
		{
			if (!m_bAlreadyUseSkillReq)
			{
				UseSkillReqDef useSkillReqDef = new UseSkillReqDef();
				useSkillReqDef.cPos = (byte)m_iTableNumExtra;
				useSkillReqDef.cSkillId = (byte)iSkillType;
				useSkillReqDef.cIfExtraShotInfo = 0;
				DispatcherUtil.SendMsg(37, useSkillReqDef, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				m_bAlreadyUseSkillReq = true;
			}
		}

		/// <summary>
		/// Returns 3 with no text while support is active or another gem purchase is pending. It
		/// returns 1 when the gem balance is below the shop price, 2 when prop 368 falls outside
		/// its time window, and 0 otherwise.
		/// </summary>
		public int JudgeBuyProp(int iPropId, ref string content)
		{
			if (m_bSupport)
			{
				return 3;
			}
			if (CPrint.isPrint)
			{
				Debug.LogError("BY_GamePlayerNode m_bSpendingRedGem=" + m_bSpendingRedGem);
			}
			if (m_bSpendingRedGem)
			{
				return 3;
			}
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			int iBuyPrice = BY_ShopProfiles.GetSysBuyAttri(iPropId).m_iBuyPrice;
			if (iBuyPrice > m_iIntegral)
			{
				content = TextLib.GetText("alert_253");
				return 1;
			}
			// Elapsed time is measured in milliseconds from the table's toll-gate start. Buying
			// 368 is allowed only between 5 000 ms and 470 000 ms, so a purchase 3 seconds in or 8
			// minutes in is refused.
			if (iPropId == 368)
			{
				long nowTime = DateTime.UtcNow.Ticks / 10000;
				long iTollGateStartTime = (GDUtil.tableItem as BY_GameTableItem).m_iTollGateStartTime;
				if (nowTime - iTollGateStartTime > 470000)
				{
					content = TextLib.GetText("alert_254");
					return 2;
				}
				if (nowTime - iTollGateStartTime < 5000)
				{
					content = TextLib.GetText("alert_255");
					return 2;
				}
			}
			return 0;
		}

		/// <summary>
		/// The quantity sent comes from the shop's group size and is narrowed to a byte.
		/// m_bSpendingRedGem then blocks BuyProp, BuyShout and BuyUnlockBet until it is cleared.
		/// </summary>
		public void BuyProp(int iPropId)
		{
			if (CPrint.isPrint)
			{
				Debug.LogError("BY_GamePlayerNode m_bSpendingRedGem=" + m_bSpendingRedGem);
			}
			if (!m_bSpendingRedGem)
			{
				BuyPropReq buyPropReq = new BuyPropReq();
				buyPropReq.usBuyPropID = (ushort)iPropId;
				buyPropReq.usBuyPropNum = (byte)BY_ShopProfiles.GetSysBuyAttri(iPropId).m_iBuyGroupNum;
				buyPropReq.cPos = (byte)m_iTableNumExtra;
				DispatcherUtil.SendMsg(100, buyPropReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				m_bSpendingRedGem = true;
			}
		}

		/// <summary>
		/// Shares the m_bSpendingRedGem guard with BuyProp, so only one gem-spending request can be
		/// outstanding at a time.
		/// </summary>
		public void BuyShout()
		{
			if (CPrint.isPrint)
			{
				Debug.LogError("BY_GamePlayerNode m_bSpendingRedGem=" + m_bSpendingRedGem);
			}
			if (!m_bSpendingRedGem)
			{
				ShoutReq shoutReq = new ShoutReq();
				shoutReq.cPos = (byte)m_iTableNumExtra;
				DispatcherUtil.SendMsg(9, shoutReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				m_bSpendingRedGem = true;
			}
		}

		/// <summary>
		/// Does nothing while a gem purchase is pending or when m_iNextBetValue is 0.
		/// </summary>
		public void BuyUnlockBet()
		{
			if (CPrint.isPrint)
			{
				Debug.LogError("BY_GamePlayerNode m_bSpendingRedGem=" + m_bSpendingRedGem);
			}
			if (!m_bSpendingRedGem)
			{
				BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
				int iClientKickLimit = gameGlobalParam.serverUdpInfo.iClientKickLimit;
				int leftGold = (int)m_iCurGlodNum - iClientKickLimit;
				if (m_iNextBetValue != 0)
				{
					// If there are not enough gems for the next unlock, a tip is shown and nothing
					// is sent.
					if (m_iIntegral < m_iNextBetRedGemValue)
					{
						InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_167"), gameGlobalParam.m_strFishChildKey);
						return;
					}
					// Once the unlocked maximum reaches 1000, no unlock is requested. The player
					// is told so and asked to switch to that maximum bet, which ChangeBetReq's own
					// guard may suppress.
					if (m_iCurMaxBetValue >= 1000)
					{
						InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_168"), gameGlobalParam.m_strFishChildKey);
						ChangeBetReq((uint)m_iCurMaxBetValue);
						return;
					}
					// Before the unlock request goes out, a line is written to the pay log, and
					// also to the console when printing is on.
					string logContent = "BY_GamePlayerNode 开始发送 0x2c 解锁炮";
					Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), logContent, true);
					if (CPrint.isPrint)
					{
						Debug.LogWarning(logContent);
					}
					NextUnlockBetReq nextUnlockBetReq = new NextUnlockBetReq();
					nextUnlockBetReq.cMsgType = 44;
					DispatcherUtil.SendMsg(44, nextUnlockBetReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					m_bSpendingRedGem = true;
				}
			}
		}

		/// <summary>
		/// Returns 0 when the prop may be used. It returns 3 (no text) while a prop request is
		/// pending, 2 with a text for most refusals, and 4 for the VIP requirement on 368. It
		/// returns 1 (no text) when the player owns none of the prop outside a daily room.
		/// </summary>
		public int JudgeUseProp(int iPropId, ref string content)
		{
			if (m_bAlreadyUsePropReq)
			{
				return 3;
			}
			if (m_bSupport)
			{
				content = TextLib.GetText("alert_256");
				return 2;
			}
			// Prop 310 is refused while a skill is requested or active, or while the bet is above
			// the unlocked maximum.
			if (iPropId == 310)
			{
				if (m_bAlreadyUseSkillReq || bUsingSkill())
				{
					content = TextLib.GetText("alert_257");
					return 2;
				}
				if (GetCurBetValue() > m_iCurMaxBetValue)
				{
					content = TextLib.GetText("alert_258");
					return 2;
				}
			}
			// Prop 368 is refused while a lock status (key 6 or 8) is active. Outside daily rooms
			// it also needs VIP level 2 or higher.
			if (iPropId == 368)
			{
				if (bUsingLock())
				{
					content = TextLib.GetText("alert_259");
					return 2;
				}
				if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom && m_iVipLev < 2)
				{
					content = TextLib.GetText("alert_260");
					return 4;
				}
			}
			BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
			// In ordinary rooms a player with no gold may not use props, except 368.
			if (!gameGlobalParam.m_bIsFastMatchRoom && !gameGlobalParam.m_bIsDailyRoom && m_iCurGlodNum <= 0 && iPropId != 368)
			{
				content = TextLib.GetText("alert_261");
				return 2;
			}
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			if (gameGlobalParam.m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH && m_iMatchLeftShotNum <= 0)
			{
				content = TextLib.GetText("alert_262");
				return 2;
			}
			// In fast-match rooms, props work only during a match turn that still has shots left.
			// Daily and grand-prix rooms only need shots left.
			if (gameGlobalParam.m_bIsFastMatchRoom)
			{
				if (gameTableItem.m_bIsInFastMatchTurn)
				{
					if (m_iFastMatchLeftShotNum <= 0)
					{
						content = TextLib.GetText("alert_263");
						return 2;
					}
				}
				else
				{
					content = TextLib.GetText("alert_264");
					return 2;
				}
			}
			else if (gameGlobalParam.m_bIsDailyRoom)
			{
				if (m_iDailyShotNum <= 0)
				{
					content = TextLib.GetText("alert_263");
					return 2;
				}
			}
			else if (gameGlobalParam.m_bIsGrandPrixRoom && m_iGrandPrixShotNum <= 0)
			{
				content = TextLib.GetText("alert_263");
				return 2;
			}
			// Only daily rooms get a text when none of the prop is owned. Elsewhere the caller
			// receives 1 and content stays unchanged.
			if (GetPropNum(iPropId) <= 0)
			{
				if (gameGlobalParam.m_bIsDailyRoom)
				{
					content = TextLib.GetText("alert_184");
					return 2;
				}
				return 1;
			}
			long nowTime = DateTime.UtcNow.Ticks / 10000;
			long iTollGateStartTime = (GDUtil.tableItem as BY_GameTableItem).m_iTollGateStartTime;
			switch (iPropId)
			{
			case 364:
			{
				// Prop 364 is refused once more than 440 000 ms have passed since the toll-gate
				// start.
				if (nowTime - iTollGateStartTime > 440000)
				{
					content = TextLib.GetText("alert_265");
					return 2;
				}
				// Time since the last gourd use, in whole seconds. While the lock is set, 30 s or
				// less is refused. At 45 s the lock is cleared and the timestamp moves to now. If
				// the lock is not set, neither step runs.
				long gourdElapsedSeconds = (nowTime - m_iLastUseGourdTime) / 1000;
				if (m_bLockUseGourd && gourdElapsedSeconds <= 30)
				{
					content = TextLib.GetText("alert_181");
					return 2;
				}
				if (m_bLockUseGourd && gourdElapsedSeconds > 10)
				{
					m_iLastUseGourdTime = nowTime;
					m_bLockUseGourd = false;
				}
				break;
			}
			case 309:
				// Prop 309 has its own window: from 3 000 ms to 450 000 ms after the toll-gate
				// start.
				if (nowTime - iTollGateStartTime > 450000)
				{
					content = TextLib.GetText("alert_266");
					return 2;
				}
				if (nowTime - iTollGateStartTime < 3000)
				{
					content = TextLib.GetText("alert_267");
					return 2;
				}
				break;
			case 368:
				if (nowTime - iTollGateStartTime > 470000)
				{
					content = TextLib.GetText("alert_254");
					return 2;
				}
				if (nowTime - iTollGateStartTime < 5000)
				{
					content = TextLib.GetText("alert_255");
					return 2;
				}
				break;
			}
			return 0;
		}

		/// <summary>
		/// The action depends on the prop. 364 sends its own request; 368 only opens the aiming UI,
		/// and the request is left to that screen; every other prop sends a generic use request.
		/// </summary>
		public void UseProp(int iPropId)
		{
			switch (iPropId)
			{
			case 364:
			{
				RealseFishReq realseFishReq = new RealseFishReq();
				realseFishReq.cPos = (byte)GDUtil.myPlay.m_iTableNumExtra;
				realseFishReq.cUseType = 0;
				realseFishReq.usUseID = (ushort)iPropId;
				DispatcherUtil.SendMsg(99, realseFishReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				break;
			}
			case 368:
				UIManager.OpenUI(UI_Id.UIId_FishScene_NbombAim, null, 0f, 0f);
				break;
			default:
			{
				UsePropReq usePropReq = new UsePropReq();
				usePropReq.iPropID = (ushort)iPropId;
				// The seat index goes into the upper four bits of the byte, with the low bits
				// zero. Seat 2, for example, becomes 0x20.
				usePropReq.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
				DispatcherUtil.SendMsg(24, usePropReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				break;
			}
			}
			// The pending flag is set for every branch, including 368, which sends no message
			// itself. Until it is cleared, JudgeUseProp returns 3.
			m_bAlreadyUsePropReq = true;
		}

		/// <summary>
		/// A bet change is sent only while no earlier one is pending. ChangeSelfBetShow sets the
		/// same flag without sending anything.
		/// </summary>
		public void ChangeBetReq(uint iBetValue)
		{
			if (!m_bAlreadyChangeBetReq)
			{
				ChangeBetReq changeBetReq = new ChangeBetReq();
				changeBetReq.cPos = (byte)m_iTableNumExtra;
				changeBetReq.cBetValue = iBetValue;
				DispatcherUtil.SendMsg(96, changeBetReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				m_bAlreadyChangeBetReq = true;
			}
		}

		/// <summary>
		/// In daily rooms the level comes from the daily-match data, whatever the VIP level.
		/// Otherwise VIP 5 and above grant 107, VIP 2–4 grant 106, and lower levels grant 0, which
		/// no skill type in JudgeUseSkill reaches.
		/// </summary>
		public int GetViolent()
		{
			if ((GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom)
			{
				return DailyMatchTimeData.freeViolentIndex;
			}
			if (m_iVipLev >= 5)
			{
				return 107;
			}
			if (m_iVipLev >= 2)
			{
				return 106;
			}
			return 0;
		}

		/// <summary>
		/// Same scheme for the other skill pair: daily rooms use the daily data, VIP 6 and above
		/// grant 105, VIP 4–5 grant 104, and lower levels grant 0.
		/// </summary>
		public int GetAvatar()
		{
			if ((GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom)
			{
				return DailyMatchTimeData.freeAvatarIndex;
			}
			if (m_iVipLev >= 6)
			{
				return 105;
			}
			if (m_iVipLev >= 4)
			{
				return 104;
			}
			return 0;
		}

		/// <summary>
		/// For the local user the global gun number is used directly, not the property's fallback.
		/// A gun number of 0 or below is replaced by 1000 before the lookup.
		/// </summary>
		public void CalculateHitFrameAddSpeed()
		{
			float addSpeed = 0f;
			int gunNum = currentGameGunNum;
			if (GlobalVO.BY_GlobalData.m_iUserId == m_iUserID)
			{
				gunNum = GlobalVO.BY_GlobalData.currentGunNum;
			}
			if (gunNum <= 0)
			{
				if (CPrint.isPrint)
				{
					Debug.LogError(string.Concat("BY_GamePlayerNode  CalculateHitFrameAddSpeed--计算玩家子弹反弹增速比 错误炮台编号gunNum=", gunNum, ",m_iUserID:", m_iUserID));
				}
				gunNum = 1000;
			}
			if (CPrint.isPrint)
			{
				Debug.LogError("BY_GamePlayerNode  CalculateHitFrameAddSpeed--计算玩家子弹反弹增速比 gunNum=" + gunNum);
			}
			SpecialGunAttribute equipmentBaseAtt = BY_SpecialGunProfiles.GetEquipmentBaseAtt(gunNum);
			// If the gun lacks passive skill 201, the method returns early and
			// m_fShotHitFrameAddSpeed keeps whatever value it had before.
			int skillIndex = equipmentBaseAtt.m_listPassiveSkill.IndexOf(201);
			if (skillIndex < 0)
			{
				return;
			}
			int skillLevel = equipmentBaseAtt.m_listPassiveSkillLevel[skillIndex];
			PassiveSkillAttribute passiveSkillAttri = BY_SkillProfiles.GetPassiveSkillAttri(201);
			// The skill level is 1-based, so level 3 reads entry 2 of the table. A table value of
			// 20 gives 0.2 after dividing by 100.
			addSpeed += passiveSkillAttri.m_listShotReboundAddSpeed[skillLevel - 1];
			m_fShotHitFrameAddSpeed = addSpeed / 100f;
		}

		/// <summary>
		/// Setting a slot also counts a shot, stamps the slot with the current millisecond time and
		/// bumps m_iNoFireFrame. Clearing a slot only resets its flag and keeps the old timestamp.
		/// </summary>
		public void SetAlreadyShotReq(bool bShotReq, int iVirtualPos)
		{
			if (bShotReq)
			{
				iTotalShotNum++;
				m_bAlreadyShotReq[iVirtualPos] = true;
				m_alreadyShotReqTime[iVirtualPos] = DateTime.UtcNow.Ticks / 10000;
				m_iNoFireFrame++;
			}
			else
			{
				m_bAlreadyShotReq[iVirtualPos] = false;
			}
		}

		public bool GetAlreadyShotReq(int iVirtualPos)
		{
			return m_bAlreadyShotReq[iVirtualPos];
		}

		public long GetShotReqTime(int iVirtualPos)
		{
			return m_alreadyShotReqTime[iVirtualPos];
		}

		/// <summary>
		/// Finds the position of the current bet in m_allBet; if the value appears more than once,
		/// the last match wins. With bets {1,2,5,10} and a current bet of 5, the result is 2.
		/// </summary>
		public uint GetBeforeMultiplyPower(int iCurMultiplyPower)
		{
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
			int betIndex = 0;
			for (int i = 0; i < BY_GlobalData.m_allBet.Length; i++)
			{
				if (BY_GlobalData.m_allBet[i] == iCurMultiplyPower)
				{
					betIndex = i;
				}
			}
			// If the bet is the first entry, is not in the list at all (betIndex stays 0), or
			// equals the room minimum, the result wraps to the unlocked maximum bet.
			if (betIndex == 0 || iCurMultiplyPower == BY_RoomProfiles.GetMinGunBet((int)gameGlobalParam.m_iRoomType))
			{
				return (uint)m_iCurMaxBetValue;
			}
			betIndex--;
			return (uint)BY_GlobalData.m_allBet[betIndex];
		}

		/// <summary>
		/// Steps one entry up the bet list. If the bet is the last entry, it wraps to the room
		/// minimum. A value not in the list leaves betIndex at 0 and so returns m_allBet[1].
		/// </summary>
		public uint GetNextMultiplyPower(int iCurMultiplyPower)
		{
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
			int betIndex = 0;
			for (int i = 0; i < BY_GlobalData.m_allBet.Length; i++)
			{
				if (BY_GlobalData.m_allBet[i] == iCurMultiplyPower)
				{
					betIndex = i;
				}
			}
			if (betIndex == BY_GlobalData.m_allBet.Length - 1)
			{
				return (uint)BY_RoomProfiles.GetMinGunBet((int)gameGlobalParam.m_iRoomType);
			}
			betIndex++;
			return (uint)BY_GlobalData.m_allBet[betIndex];
		}

		/// <summary>
		/// Scans from the highest bet down and returns the first one that is both unlocked and
		/// affordable at the current gun-level multiplier. With 30 gold, multiplier 2 and bets
		/// {…,10,20}: 20 costs 40 and is skipped, 10 costs 20 and is chosen. If nothing qualifies,
		/// the lowest bet is returned.
		/// </summary>
		public uint GetCurAvailableMaxPower()
		{
			for (int i = BY_GlobalData.m_allBet.Length - 1; i >= 0; i--)
			{
				if (BY_GlobalData.m_allBet[i] <= m_iCurMaxBetValue && (long)(BY_GlobalData.m_allBet[i] * CalculateGunLevel()) <= (long)m_iCurGlodNum)
				{
					return (uint)BY_GlobalData.m_allBet[i];
				}
			}
			return (uint)BY_GlobalData.m_allBet[0];
		}

		/// <summary>
		/// Props with no entry report 0 remaining.
		/// </summary>
		public int GetPropCDTimeRemain(int iPropID)
		{
			if (!m_dicPropCDTime.ContainsKey(iPropID))
			{
				return 0;
			}
			return m_dicPropCDTime[iPropID];
		}

		/// <summary>
		/// This and the next three checks require every active status to allow the action. With no
		/// statuses at all, each returns true.
		/// </summary>
		public bool bShot()
		{
			foreach (KeyValuePair<int, LogicGunStatus> item in m_dicLogicGunStatus)
			{
				if (!item.Value.bAbleShot)
				{
					return false;
				}
			}
			return true;
		}

		public bool bChangeGun()
		{
			foreach (KeyValuePair<int, LogicGunStatus> item in m_dicLogicGunStatus)
			{
				if (!item.Value.bAbleChangeGun)
				{
					return false;
				}
			}
			return true;
		}

		public bool bUseCard()
		{
			foreach (KeyValuePair<int, LogicGunStatus> item in m_dicLogicGunStatus)
			{
				if (!item.Value.bAbleCard)
				{
					return false;
				}
			}
			return true;
		}

		public bool bUseSkill()
		{
			foreach (KeyValuePair<int, LogicGunStatus> item in m_dicLogicGunStatus)
			{
				if (!item.Value.bAbleSkill)
				{
					return false;
				}
			}
			return true;
		}

		public bool bImmunity()
		{
			return false;
		}

		/// <summary>
		/// Status keys 2, 4, 9 and 10 count as skill statuses. These are the same keys that
		/// ClearBetStatus removes.
		/// </summary>
		public bool bUsingSkill()
		{
			if (!m_dicLogicGunStatus.ContainsKey(2) && !m_dicLogicGunStatus.ContainsKey(4) && !m_dicLogicGunStatus.ContainsKey(9) && !m_dicLogicGunStatus.ContainsKey(10))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Keys 6 and 8 are the lock statuses that ClearNoMoneyStatus removes.
		/// bContainLockFishStatus runs the same test.
		/// </summary>
		public bool bUsingLock()
		{
			if (!m_dicLogicGunStatus.ContainsKey(6) && !m_dicLogicGunStatus.ContainsKey(8))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only the first status with a multiplier other than 1 counts, in dictionary enumeration
		/// order, and the result is truncated. A multiplier of 2 gives 2, and 1.5 gives 1.
		/// </summary>
		public int CalculateGunLevel()
		{
			int gunLevel = 1;
			foreach (KeyValuePair<int, LogicGunStatus> item in m_dicLogicGunStatus)
			{
				if (!(item.Value.iGunLevelMuch == 1f))
				{
					gunLevel = (int)((float)gunLevel * item.Value.iGunLevelMuch);
					break;
				}
			}
			return gunLevel;
		}

		public int GetCurBetValue()
		{
			return m_iCurBetValue;
		}

		/// <summary>
		/// Fire-frequency changes from all active statuses are summed, so +2 and −1 give +1.
		/// </summary>
		public int iChangeFireFreq()
		{
			int fireFreq = 0;
			foreach (KeyValuePair<int, LogicGunStatus> item in m_dicLogicGunStatus)
			{
				fireFreq += item.Value.iChangeFireFreq;
			}
			return fireFreq;
		}

		/// <summary>
		/// Only other players' gun numbers are stored here. The local user's number is taken from
		/// the global data by the property.
		/// </summary>
		public void changeGunSuccess(int newGunNum)
		{
			if (m_iUserID == GDUtil.myPlay.m_iUserID)
			{
			}
			else
			{
				curGameGunNum = newGunNum;
			}
		}

		public void ChangeSupportNum(int iNum)
		{
			m_iAppearSupportCardNum += iNum;
		}

		/// <summary>
		/// A support-card change is allowed only when no support card is appearing, support and
		/// violent mode are off, and no gem purchase or prop request is pending.
		/// </summary>
		public bool JudgeChangeFenZhi()
		{
			if (m_iAppearSupportCardNum != 0)
			{
				return false;
			}
			if (m_bSupport)
			{
				return false;
			}
			if (m_bViolentStatus)
			{
				return false;
			}
			if (CPrint.isPrint)
			{
				Debug.LogError("BY_GamePlayerNode m_bSpendingRedGem=" + m_bSpendingRedGem);
			}
			if (m_bSpendingRedGem)
			{
				return false;
			}
			if (m_bAlreadyUsePropReq)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns a code for what the player's funds and match state allow next. Some paths also
		/// clear statuses or send a bet change, so a call is not free of side effects. CheckBroke
		/// depends on code 5.
		/// </summary>
		public int JudgeLeaveGame()
		{
			// Room parameters and table are cached on the first call. No other member of this
			// class assigns these fields.
			if (globalParam == null)
			{
				globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			}
			if (tableItem == null)
			{
				tableItem = GDUtil.tableItem as BY_GameTableItem;
			}
			int baseLevel = 1;
			int gunLevel = baseLevel * CalculateGunLevel();
			int iClientKickLimit = globalParam.serverUdpInfo.iClientKickLimit;
			// Gold above the server's kick limit is what counts as spendable. With 500 gold and a
			// limit of 100, leftGold is 400.
			int leftGold = (int)m_iCurGlodNum - iClientKickLimit;
			int minGunBet = BY_RoomProfiles.GetMinGunBet((int)globalParam.m_iRoomType);
			if (globalParam.m_bIsFastMatchRoom)
			{
				// A fast-match player with no shots left, or outside a turn, gets 10, and the lock
				// and skill statuses are cleared.
				if (m_iFastMatchLeftShotNum <= 0 || !tableItem.m_bIsInFastMatchTurn)
				{
					ClearNoMoneyStatus();
					ClearBetStatus();
					return 10;
				}
				// Turns are checked from 2 down to 0, and the first turn whose shot threshold
				// covers the remaining shots sets the required bet. If the current bet differs, a
				// bet change is requested and 13 is returned.
				for (int turn = 2; turn >= 0; turn--)
				{
					if (m_iFastMatchLeftShotNum <= BY_SpeedMatchProfile.m_iTurnLeftShotNum[turn])
					{
						if (m_iCurBetValue != BY_SpeedMatchProfile.m_iTurnBet[turn])
						{
							ChangeBetReq((uint)BY_SpeedMatchProfile.m_iTurnBet[turn]);
							InsideMsgUtil.SendInsideMsg("fastMatchBetUp", null, globalParam.m_strFishChildKey);
							return 13;
						}
						break;
					}
				}
				return 0;
			}
			if (globalParam.m_bIsDailyRoom)
			{
				if (m_iDailyShotNum <= 0)
				{
					ClearNoMoneyStatus();
					ClearBetStatus();
					return 7;
				}
				return 0;
			}
			if (globalParam.m_bIsGrandPrixRoom && m_iGrandPrixShotNum <= 0)
			{
				ClearNoMoneyStatus();
				ClearBetStatus();
				return 7;
			}
			if (globalParam.m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH)
			{
				// When day-match shots run out, the result is 6 if the player has no points,
				// otherwise 7 with statuses cleared.
				if (m_iMatchLeftShotNum <= 0)
				{
					if (m_iMatchCurPoint <= 0)
					{
						return 6;
					}
					ClearNoMoneyStatus();
					ClearBetStatus();
					return 7;
				}
				// A day-match player betting below the unlocked maximum who can afford that
				// maximum gets 8.
				if (m_iCurBetValue < m_iCurMaxBetValue && leftGold >= gunLevel * m_iCurMaxBetValue)
				{
					return 8;
				}
			}
			int curBetValue = GetCurBetValue();
			// From here the checks go in order: 3 if the bet is above the unlocked maximum; 4 if
			// it is below the room minimum and not the best affordable bet; 0 if it is affordable.
			if (curBetValue > m_iCurMaxBetValue)
			{
				return 3;
			}
			if (curBetValue < minGunBet && curBetValue != (long)GetCurAvailableMaxPower())
			{
				return 4;
			}
			// With leftGold 400 and multiplier 2, a bet of 200 returns 0. A bet of 250 needs 500
			// and falls through to the checks below.
			if (leftGold >= gunLevel * curBetValue)
			{
				return 0;
			}
			// While shots are still in flight, the result is 1, because their outcome can still
			// change the balance.
			if (m_iCurExistsShot != 0)
			{
				return 1;
			}
			// 2 means the lowest bet is still affordable at the current multiplier. 1 (with skill
			// statuses cleared) means it is affordable only without the multiplier. 5 means not
			// even the lowest bet is affordable.
			if (leftGold >= gunLevel * BY_GlobalData.m_allBet[0])
			{
				return 2;
			}
			if (leftGold >= BY_GlobalData.m_allBet[0])
			{
				ClearBetStatus();
				return 1;
			}
			ClearNoMoneyStatus();
			ClearBetStatus();
			return 5;
		}

		public bool bContainLockFishStatus()
		{
			if (!m_dicLogicGunStatus.ContainsKey(6) && !m_dicLogicGunStatus.ContainsKey(8))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same lock-status test as bUsingLock, but only for VIP level 3 and above.
		/// </summary>
		public bool bLockSpeedSlow()
		{
			if (m_iVipLev < 3)
			{
				return false;
			}
			if (!m_dicLogicGunStatus.ContainsKey(6) && !m_dicLogicGunStatus.ContainsKey(8))
			{
				return false;
			}
			return true;
		}

		public void ClearNoMoneyStatus()
		{
			RemoveStatus(6);
			RemoveStatus(8);
		}

		public void ClearBetStatus()
		{
			RemoveStatus(2);
			RemoveStatus(4);
			RemoveStatus(9);
			RemoveStatus(10);
		}

		/// <summary>
		/// The UI is notified only when a status was actually present. The message payload is
		/// [seat, status key].
		/// </summary>
		private void RemoveStatus(int iStatus)
		{
			if (m_dicLogicGunStatus.ContainsKey(iStatus))
			{
				m_dicLogicGunStatus.Remove(iStatus);
				InsideMsgUtil.SendInsideMsg("removeGunStatus", new int[2] { m_iTableNumExtra, iStatus }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}

		/// <summary>
		/// Rounds the amount down to the tiers 1000, 500 or 100. So 750 gives 500, and anything
		/// below 100 is returned as is, for example 60.
		/// </summary>
		public int GetInfullPokerMoney()
		{
			if (m_iPokerMoney >= 1000)
			{
				return 1000;
			}
			if (m_iPokerMoney >= 500)
			{
				return 500;
			}
			if (m_iPokerMoney >= 100)
			{
				return 100;
			}
			return (int)m_iPokerMoney;
		}

		/// <summary>
		/// Returns IDs 1–249. After 248 comes 249, and the next call reaches 250 and wraps to 1. ID
		/// 0 is never returned.
		/// </summary>
		public int GetShotMainID()
		{
			m_iNowShotMainID++;
			if (m_iNowShotMainID >= 250)
			{
				m_iNowShotMainID = 1;
			}
			return m_iNowShotMainID;
		}

		public void Rest()
		{
		}

		/// <summary>
		/// Returns true on the first weapon whose prop ID appears in equipmentIds. If either list
		/// is empty, it returns false.
		/// </summary>
		public bool JudgeContain(List<UserWeapon> weapons, List<int> equipmentIds)
		{
			for (int i = 0; i < weapons.Count; i++)
			{
				for (int j = 0; j < equipmentIds.Count; j++)
				{
					if (weapons[i].sPropID == equipmentIds[j])
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// When used as a sort comparison, weapons with a higher cLevelNum come first.
		/// </summary>
		public static int CompareUserWeapon(UserWeapon x, UserWeapon y)
		{
			if (x.cLevelNum > y.cLevelNum)
			{
				return -1;
			}
			return 1;
		}

		/// <summary>
		/// Only the gun to equip is filled in; both unequip fields are 0. The method returns false
		/// in every case.
		/// </summary>
		public bool ChangeGunReq(int gunNum)
		{
			UseEquipmentReq useEquipmentReq;
			useEquipmentReq = new UseEquipmentReq();
			useEquipmentReq.cPos = (byte)m_iTableNumExtra;
			useEquipmentReq.iUnUseEquipmentID = 0u;
			useEquipmentReq.iUnUseEquipUWID = 0u;
			useEquipmentReq.iWillUseEquipmentID = (uint)gunNum;
			DispatcherUtil.SendMsg(97, useEquipmentReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			return false;
		}

		/// <summary>
		/// Fast-match rooms pick between two texts depending on whether a turn is running. Other
		/// rooms change the default text only when gold is exactly 0, or during a day-match with
		/// shots left.
		/// </summary>
		public string GetLeaveGameTip()
		{
			string result = TextLib.GetText("alert_030");
			if ((GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom)
			{
				if ((GDUtil.tableItem as BY_GameTableItem).m_bIsInFastMatchTurn)
				{
					result = TextLib.GetText("alert_268");
				}
				else
				{
					result = TextLib.GetText("alert_269");
				}
				return result;
			}
			if (m_iCurGlodNum == 0)
			{
				if (m_iCanReliefCount <= 0)
				{
					result = TextLib.GetText("alert_270");
				}
				else
				{
					// The relief index grows as relief uses are spent: 3 remaining uses read index
					// 1, and 1 remaining use reads index 3.
					int reliefSeconds = BY_OperationProfiles.GetReliefTimeIndex(3 - m_iCanReliefCount + 1);
					long reliefTimestamp = BY_GlobalData.GetReliefTimestamp(m_iUserID);
					// Milliseconds divided by 1000 give whole seconds. When a relief timestamp
					// exists, the elapsed seconds are subtracted from the configured wait.
					long nowSeconds = DateTime.UtcNow.Ticks / 10000 / 1000;
					if (reliefTimestamp != 0L)
					{
						reliefSeconds -= (int)(nowSeconds - reliefTimestamp);
					}
					if (reliefSeconds <= 0)
					{
						result = TextLib.GetText("alert_271");
					}
					else if (reliefTimestamp == 0L)
					{
						result = TextLib.GetText("alert_272");
					}
					else
					{
						// The minutes are rounded up by adding one after integer division, so 130
						// seconds left shows as 3 minutes.
						int minutes = reliefSeconds / 60;
						minutes++;
						result = TextLib.GetText("alert_273", minutes + "分钟就可以领取[fff000]免费金币[-]了，真的要现在离开游戏吗？");
					}
				}
			}
			else if ((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH && m_iMatchLeftShotNum > 0)
			{
				result = TextLib.GetText("alert_274");
			}
			return result;
		}

		public void LotteryReq(int iLotteryLevl)
		{
			LotteryReq lotteryReq = new LotteryReq();
			lotteryReq.cAwardLvl = (byte)iLotteryLevl;
			DispatcherUtil.SendMsg(48, lotteryReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			Debug.Log("SendMsg UDP_LOTTERY_REQ");
		}

		public void ChooseLotteryAward(int iChooice)
		{
			LotteryChooseReq lotteryChooseReq = new LotteryChooseReq();
			lotteryChooseReq.cPosResult = (byte)iChooice;
			DispatcherUtil.SendMsg(51, lotteryChooseReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			Debug.Log("UDP_LOTTERY_CHOOSE_REQ");
		}

		/// <summary>
		/// Writes a pay-log line before sending, so the log records the forced settlement even if
		/// nothing comes back.
		/// </summary>
		public void FroceAccountReq()
		{
			ForceAccountReq forceAccountReq = new ForceAccountReq();
			forceAccountReq.cPos = (byte)m_iTableNumExtra;
			string logContent = "BY_GamePlayerNode 开始 发送 0x41 充值前强制玩家结算请求";
			Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), logContent, true);
			if (CPrint.isPrint)
			{
				Debug.LogWarning(logContent);
			}
			DispatcherUtil.SendMsg(65, forceAccountReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

		public void InfullCancelNotice()
		{
			InfullCancelNotice infullCancelNotice = new InfullCancelNotice();
			infullCancelNotice.cPos = (byte)m_iTableNumExtra;
			DispatcherUtil.SendMsg(66, infullCancelNotice, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			Debug.Log("BY_GamePlayerNode InfullCancelNotice() UDP_INFULL_CANCEL_NOTICE");
		}

		/// <summary>
		/// Sets the bet-change flag without sending a request, which blocks ChangeBetReq until that
		/// flag is cleared. It then tells the UI which bet to display.
		/// </summary>
		public void ChangeSelfBetShow(int iShowBetValue)
		{
			m_bAlreadyChangeBetReq = true;
			InsideMsgUtil.SendInsideMsg("changeBetSelf", iShowBetValue, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

		public void ChangeSelfBetShow()
		{
			ChangeSelfBetShow(m_iCurMaxBetValue);
		}

		/// <summary>
		/// Requests the room's minimum bet. ChangeBetReq drops the request if a bet change is
		/// already pending.
		/// </summary>
		public void ChangeMinBet()
		{
			uint iBetValue = (uint)BY_RoomProfiles.GetMinGunBet((int)(GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType);
			ChangeBetReq(iBetValue);
		}

		/// <summary>
		/// Runs the full JudgeLeaveGame check, side effects included, and sends the broke request
		/// only when the result is 5.
		/// </summary>
		public void CheckBroke()
		{
			int leaveResult = JudgeLeaveGame();
			if (leaveResult == 5)
			{
				BrokeReq brokeReq = new BrokeReq();
				brokeReq.cPos = (byte)m_iTableNumExtra;
				DispatcherUtil.SendMsg(17, brokeReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}

		public void SendChatReq(string szChatContent)
		{
			ChatReq chatReq = new ChatReq();
			chatReq.cPos = (byte)m_iTableNumExtra;
			chatReq.szChatContent = szChatContent;
			chatReq.cResult = 0;
			DispatcherUtil.SendMsg(18, chatReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

		public void SetPauseFire(bool bIsPause)
		{
			m_bIsPauseFire = bIsPause;
		}

		/// <summary>
		/// The first sign-up (count 0) is free. Later ones cost the initial cost plus count × the
		/// step, capped at the maximum: with initial 10, step 5 and count 3 the cost is 25, and
		/// with a cap of 20 it is 20.
		/// </summary>
		public int GetMatchSignUpCost()
		{
			MatchConfAttribute matchConf = BY_MatchProfiles.GetMatchConf();
			int cost = 0;
			if (m_iMatchSignUpCount > 0)
			{
				cost = matchConf.m_iInitRedGemCost + m_iMatchSignUpCount * matchConf.m_iRedGemAddOnce;
			}
			if (cost > matchConf.m_iMaxRedGemCost)
			{
				cost = matchConf.m_iMaxRedGemCost;
			}
			return cost;
		}

		public void CheckNewerLeaveDirct()
		{
			if (CheckIsNewer())
			{
				InsideMsgUtil.SendInsideMsg("newerFire", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}

		/// <summary>
		/// True only when the newcomer flag is set and every counter still matches a fresh profile:
		/// 200 gold, level 1, no experience, max bet 1, and no shots or errors.
		/// </summary>
		public bool CheckIsNewer()
		{
			if (BY_GlobalData.g_bIsNewer && m_iCurGlodNum == 200 && m_iCurExpLevel == 1 && m_iCurExpValue == 0 && m_iCurMaxBetValue == 1 && iTotalShotNum == 0 && iTotalErrorNum == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rewards always go to the node GDUtil.myPlay points to, not necessarily to this one. Each
		/// entry is read as [type, amount] and must have at least two elements.
		/// </summary>
		public void AddFishSceneGoods(int[][] goodsArr)
		{
			if (goodsArr == null)
			{
				return;
			}
			if (GDUtil.myPlay is BY_GamePlayerNode myPlayer)
			{
				for (int i = 0; i < goodsArr.Length; i++)
				{
					// Type 0 adds gold and type 1 adds gems, each updating both the node and the
					// main panel. Type 56 adds to the global vigor value. Any other type is added
					// as a prop.
					int goodsType = goodsArr[i][0];
					int goodsNum = goodsArr[i][1];
					if (goodsNum > 0)
					{
						int iTableNumExtra = GDUtil.myPlay.m_iTableNumExtra;
						if (goodsType == 0 && goodsNum > 0)
						{
							myPlayer.AddGold(goodsNum);
							BY_UIMediator.Instance.m_playMainPanel.AddMoney(goodsNum, iTableNumExtra);
						}
						else if (goodsType == 1 && goodsNum > 0)
						{
							myPlayer.AddGem(goodsNum);
							BY_UIMediator.Instance.m_playMainPanel.AddGem(goodsNum, iTableNumExtra);
						}
						else if (goodsType == 56 && goodsNum > 0)
						{
							BY_GlobalData.vigorValue += goodsNum;
						}
						else
						{
							myPlayer.AddProp(goodsType, goodsNum, 0, 0);
						}
					}
				}
				// The prop counts in the operation panel are refreshed once, after all entries are
				// applied.
				BY_UIMediator.Instance.m_operationPanel.UpdatePropNum();
			}
		}
	}
}
