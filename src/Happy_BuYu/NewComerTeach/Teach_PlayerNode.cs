/*
 * Models the player in the newcomer tutorial of the fishing game. It holds gold, gems, bet values,
 * active gun statuses and shot bookkeeping, and decides whether a bet change, a prop use or
 * staying at the table is allowed. Gold and gems change through AddGold, ReduceGold, ResetGold,
 * AddGem and ReduceGem. Bet selection walks BY_GlobalData.m_allBet, capped by the unlocked maximum
 * m_iCurMaxBetValue and scaled by CalculateGunLevel, which reads the multipliers of the statuses
 * in m_dicLogicGunStatus. The constructor publishes the node through the static m_instance, and
 * ChangeBetReq writes through that reference before it refreshes the gun and UI mediators.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PokerCommon.Model;
using PokerCommon.Util;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_PlayerNode : BY_GamePlayerNode
    {
        private const string TAG = "Teach_PlayerNode ";
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed node; ChangeBetReq
        /// and the 310 branch of UseProp act on it rather than on this.
        /// </summary>
        public static Teach_PlayerNode m_instance;

        public const int GUN_LEVEL = 1;	//普通炮台特有	当前子弹消耗(dou)是多少倍子弹基础消耗()

        public int m_iReduceMoneyTotal = 0;
        public uint m_iCurPower = 0;
        public int m_iGunBasePropId = 0;
        public int m_iNowShotMainID = 0;
        public uint m_iTotalFrame = 0;         //总帧数
        public long m_iEnterTime = 0;          //进入时的时间戳
        /// <summary>
        /// Highest unlocked bet. JudgeLeaveGame treats a current bet above it as illegal, and
        /// GetCurAvailableMaxPower never picks an entry above it.
        /// </summary>
        public int m_iCurMaxBetValue = 0;
        //解锁炮台值
        public uint m_iNextBetValue = 0;
        /// <summary>
        /// Gem price and gold reward of the next unlock level. BuyUnlockBet charges the first, pays
        /// the second and reloads all three from BY_NewComerTeachData; a next bet of 0 stops any
        /// further unlocking.
        /// </summary>
        public uint m_iNextBetRedGemValue = 0;
        public uint m_iNextBetAwardGold = 0;

        public float m_fShotHitFrameAddSpeed = 0.0f;  //子弹命中频率增加百分比

        public int m_iCurExistsShot = 0;
        public long m_lastChangeBetTime = 0;
        public bool m_bSupport = false;
        public bool m_bLockBet = false;
        public bool m_bAlreadyUseProp = false;              //不可以叠加使用的工具
        public int m_iRequestShotNum = 0;                   //子弹
        public int m_iResponseShotNum = 0;
        public int m_iNoFireFrame = 0;                      //未开炮时用于计算Cd时间，开炮后清零
        /// <summary>
        /// Changed only by ChangeSupportNum; any nonzero value makes JudgeChangeFenZhi refuse a bet
        /// rise.
        /// </summary>
        private int m_iAppearSupportCardNum = 0;

        public TssSdtInt m_iMoney;
        public TssSdtInt _m_iIntegral;
        //奖券
        public TssSdtInt coupon;
        /// <summary>
        /// 记录机器聊天气泡的说话时间
        /// </summary>
        public int m_iExpTime = 0;

        //当前游戏中，玩家赢得的所有金币数目
        public int m_iBonusAllNum = 0;

        public List<UserWeapon> m_equipmentWeapons = new List<UserWeapon>();		//玩家当前装备了的武器
        public List<UserWeapon> m_packWeapons = new List<UserWeapon>();		//玩家背包里的武器

        public List<GameDailyTaskInfo> m_listDailyTaskInfo = new List<GameDailyTaskInfo>();
        public Dictionary<int, LogicGunStatus> m_dicLogicGunStatus = new Dictionary<int, LogicGunStatus>();
        public Dictionary<int, int> m_dicPropCDTime = new Dictionary<int, int>();

        public Teach_GameFishData m_fishSpeStatusData = new Teach_GameFishData();

        //锁定炮台需要的内容
        public int[] m_iLockFishMainId = new int[3];
        public int[] m_iLockFishSubId = new int[3];
        public int[] m_iLastLockFishMainId = new int[3];
        public int[] m_iLastLockFishSunId = new int[3];
        public int m_iLastLockFishGunIndex = -1;
        public bool[] isWaitClickLockFishArr = new bool[3] { false, false, false };

        public int m_viewAddMoney;//查看
        public int m_viewReduceMoney;//查看

        public List<Teach_FishBase> m_listNumbFishInfo = new List<Teach_FishBase>();

        /// <summary>
        /// 记录同时打中鱼数目的判断
        /// </summary>
        public bool isFirstLockFish;//用于锁定炮台时，鱼数目的显示
        public int iTotalShotNum;
        public int iTotalErrorNum;//仅UI端用于判断出错比(暂时表意不明)

        /// <summary>
        /// 记录子弹历史值
        /// </summary>
        public Dictionary<int, int> m_dicShotMoneyHistroy = new Dictionary<int, int>();
        public Dictionary<int, int> m_dicShotLevelHistroy = new Dictionary<int, int>();

        /// <summary>
        /// 查看奖励的记录
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> m_reduceMoneyLog =
            new Dictionary<int, Dictionary<int, int>>();

        public Queue<int> m_queShotAddMoney = new Queue<int>();
        /// <summary>
        /// BuyUnlockBet enqueues each nonzero unlock award here, after the gold has already been
        /// added to the balance.
        /// </summary>
        public Queue<int> m_queExtraAddMoney = new Queue<int>();

        public TssSdtInt m_iCurGlodNum = (TssSdtInt)0;
        public TssSdtInt m_iCurExpLevel = (TssSdtInt)0;
        public TssSdtInt m_iCurExpValue = (TssSdtInt)0;
        public TssSdtInt m_iCurBetValue = (TssSdtInt)0;
        public TssSdtInt m_iFastMatchLeftShotNum = (TssSdtInt)0;
        public TssSdtInt m_iFastMatchPoint = (TssSdtInt)0;

        public int m_iDisplayPos = -1;

        /// <summary>
        /// 显示座位 (m_iDisplayPos): 0 and 1 are the lower seats, 2 and 3 the upper ones; the
        /// tutorial player sits at SK_SELF.
        /// </summary>
        public enum seatKind
        {
            SK_SELF = 0,
            SK_RIGHT_UP = 1,
        }


        public int m_playerShotNumArr = 0;

        public int m_iTableNumExtra = 0;

        /// <summary>
        /// Indexed by virtual position, so SetAlreadyShotReq and GetShotReqTime accept only
        /// positions 0 to 2.
        /// </summary>
        private bool[] m_bAlreadyShot = new bool[3];
        private long[] m_alreadyShotTime = new long[3];
        private Teach_TableItem tableItem = null;
        public List<int> m_lisFailShot = new List<int>();

        public Teach_PlayerNode()
        {
            m_instance = this;
        }

        /// <summary>
        /// Exposes the TssSdtInt gem field as a plain int; every read and write converts through
        /// TssSdtInt.
        /// </summary>
        public int m_iIntegral
        {
            get { return (int)_m_iIntegral; }
            set { _m_iIntegral = (TssSdtInt)value; }
        }

        /// <summary>
        /// Negative amounts are logged but still applied, so a negative argument lowers the gold.
        /// </summary>
        public void AddGold(int iAddNum)
        {
            if (iAddNum < 0)
            {
                UnityEngine.Debug.Log("add money error: " + iAddNum);
            }
            m_iCurGlodNum = (TssSdtInt)((int)m_iCurGlodNum + iAddNum);
        }

        /// <summary>
        /// Besides lowering gold, records the amount in BY_GlobalData's today-use tally under index
        /// 0; a negative amount is logged and still applied to both.
        /// </summary>
        public void ReduceGold(int iReduceNum)
        {
            if (iReduceNum < 0)
            {
                UnityEngine.Debug.Log("reduce money error: " + iReduceNum);
            }
            m_iCurGlodNum = (TssSdtInt)((int)m_iCurGlodNum - iReduceNum);
            BY_GlobalData.AddValue_TodayUse(0, iReduceNum);
        }
        /// <summary>
        /// Overwrites the gold with the given value; negative values are logged, not rejected.
        /// </summary>
        public void ResetGold(int iGoldNum)
        {
            if (iGoldNum < 0)
            {
                UnityEngine.Debug.Log("ResetGold money error: " + iGoldNum);
            }
            m_iCurGlodNum = (TssSdtInt)iGoldNum;
        }

        /// <summary>
        /// Adds without any sign check and logs the gem count before and after the change.
        /// </summary>
        public void AddGem(int iAddNum)
        {
            CPrint.printString("Teach_PlayerNode 加钻石，前有 " + m_iIntegral + ",add " + iAddNum);
            m_iIntegral += iAddNum;

            CPrint.printString("Teach_PlayerNode 加钻石，后有 " + m_iIntegral);
        }
        /// <summary>
        /// A negative amount is logged and then applied, which raises the gem count.
        /// </summary>
        public void ReduceGem(int iReduceNum)
        {
            if (iReduceNum < 0)
            {
                UnityEngine.Debug.Log("reduce gem error: " + iReduceNum);
            }
            m_iIntegral -= iReduceNum;
        }


        /// <summary>
        /// True while either lock-fish status is present in m_dicLogicGunStatus; bUsingLock
        /// performs the same test.
        /// </summary>
        public bool bContainLockFishStatus()
        {
            if (m_dicLogicGunStatus.ContainsKey((int)EGunStatus.CanLockFish) ||
                m_dicLogicGunStatus.ContainsKey((int)EGunStatus.CanLockThreeFish))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sums iChangeFireFreq over every active gun status; with no statuses the result is 0.
        /// </summary>
        public int iChangeFireFreq()
        {
            int iChangeFireFreq = 0;
            foreach (KeyValuePair<int, LogicGunStatus> keyValue in m_dicLogicGunStatus)
            {
                iChangeFireFreq += keyValue.Value.iChangeFireFreq;
            }
            return iChangeFireFreq;
        }
        /// <summary>
        /// A true shot counts toward iTotalShotNum and m_iNoFireFrame and stamps this position with
        /// the milliseconds since DateTime.MinValue. False only clears the flag and keeps the old
        /// time.
        /// </summary>
        public void SetAlreadyShotReq(bool bShot, int iVirtualPos)
        {
            if (bShot)
            {
                iTotalShotNum++;
                m_bAlreadyShot[iVirtualPos] = true;
                m_alreadyShotTime[iVirtualPos] = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                m_iNoFireFrame++;
            }
            else
            {
                m_bAlreadyShot[iVirtualPos] = false;
            }
        }
        public long GetShotReqTime(int iVirtualPos)
        {
            return m_alreadyShotTime[iVirtualPos];
        }
        /// <summary>
        /// Starts at 1 and multiplies by the first status, in dictionary enumeration order, whose
        /// iGunLevelMuch is not 1, then stops, so only one multiplier ever applies. The float
        /// product is truncated: 2.0 gives 2 and 1.5 gives 1.
        /// </summary>
        public int CalculateGunLevel()
        {
            //计算炮台等级
            int iGunLevel = 1;
            foreach (KeyValuePair<int, LogicGunStatus> keyValue in m_dicLogicGunStatus)
            {
                if (keyValue.Value.iGunLevelMuch != 1)
                {
                    iGunLevel = (int)(iGunLevel * keyValue.Value.iGunLevelMuch);
                    break;
                }
            }
            return iGunLevel;
        }

        public int GetCurBetValue()
        {
            return (int)m_iCurBetValue;
        }
        public void ClearNoMoneyStatus()
        {
            RemoveStatus((int)EGunStatus.CanLockFish);
            RemoveStatus((int)EGunStatus.CanLockThreeFish);
        }
        /// <summary>
        /// Removes the four bet-changing statuses; RemoveStatus skips any that are absent.
        /// </summary>
        public void ClearBetStatus()
        {
            RemoveStatus((int)EGunStatus.CanMaximize);
            RemoveStatus((int)EGunStatus.CanReduce);
            RemoveStatus((int)EGunStatus.CanLockMaximize);
            RemoveStatus((int)EGunStatus.CanLockReduce);
        }
        private void RemoveStatus(int iStatus)
        {
            if (m_dicLogicGunStatus.ContainsKey(iStatus))
            {
                m_dicLogicGunStatus.Remove(iStatus);
            }
        }

        //主加入计时器函数，检测当前是否应该离开游戏，此函数为发送往服务器的条件，与客户端无矛盾
        //返回离开游戏的离开类型，如果不应该离开返回0
        public int JudgeLeaveGame()
        {
            // Caches the tutorial table on the first call.
            if (tableItem == null)
            {
                tableItem = Teach_TableItem.m_instance;
            }
            // The checks run in a fixed order and the first match wins. Example: gun level 2, and
            // a bet of 10 that is within the unlocked maximum and the room minimum. With 25 gold,
            // 25 ≥ 2×10, so the result is BuLeave. With 15 gold and no shot in flight, the result
            // depends on m_allBet[0]: if it is 1, then 15 ≥ 2×1 and the result is DaoXiao.
            int iLowSwitch = 1;

            int iMinShotValue = iLowSwitch * CalculateGunLevel();
            int iCurGlodNum = (int)m_iCurGlodNum;
            int minMoney = BY_RoomProfiles.GetMinGunBet(1);
            int iCurShotValue = GetCurBetValue();

            // A bet above the unlocked maximum is rejected before gold is considered.
            if (iCurShotValue > m_iCurMaxBetValue)
            {
                return (int)ELeaveType.NoShotFeiFa;					//非法
            }
            else if (iCurShotValue < minMoney && iCurShotValue != (int)GetCurAvailableMaxPower())
            {
                // Reached when the bet is below the minimum for room type 1 and is also not the
                // highest bet the player can currently afford.
                return (int)ELeaveType.BetFeiFa;
            }
            else if (iCurGlodNum >= iMinShotValue * iCurShotValue)
            {
                //状态正常
                return (int)ELeaveType.BuLeave;
            }
            else if (m_iCurExistsShot != 0)
            {
                //子弹不足，但屏幕上有子弹飞行
                return (int)ELeaveType.FeiXingLeave;
            }
            else if (iCurGlodNum >= iMinShotValue * BY_GlobalData.m_allBet[0])
            {
                //位置是0，炮值不是最大
                return (int)ELeaveType.DaoXiao;
            }
            else if (iCurGlodNum >= BY_GlobalData.m_allBet[0])
            {
                //降至最低
                ClearBetStatus();
                // Gold covers the smallest bet only without the gun multiplier, so the bet
                // statuses are cleared while FeiXingLeave is still returned.
                return (int)ELeaveType.FeiXingLeave;
            }
            else
            {
                // Not even the smallest bet is affordable, so both the lock and the bet statuses
                // are dropped.
                ClearNoMoneyStatus();
                ClearBetStatus();
                return (int)ELeaveType.QingLingLeave;
            }
        }

        /// <summary>
        /// Cycles shot IDs through 1 to 249. Starting from 0, the first call returns 1, and the
        /// call after 249 wraps to 1 instead of returning 250.
        /// </summary>
        public int GetShotMainID()
        {
            m_iNowShotMainID++;
            if(m_iNowShotMainID >= 250)
            {
                m_iNowShotMainID = 1;
            }
            return m_iNowShotMainID;
        }

        /// <summary>
        /// Stores the bet and its change time in milliseconds before notifying the gun container
        /// and the info panel, which read the new value for the seat in m_iDisplayPos. Then it
        /// plays the change sound.
        /// </summary>
        public void ChangeBetReq(uint iBetValue)
        {
            m_instance.m_iCurBetValue = (TssSdtInt)((int)iBetValue);
            m_instance.m_lastChangeBetTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            Teach_GunMediator.CreateInstance().m_gunContain.ChangeBet(m_instance.m_iDisplayPos);
            Teach_UIMediator.CreateInstance().m_planeInfoPanel.OnChangeBet();
            PokerCommon.Music.MusicManage.PlayMusicByNum("gunchange", -1);
        }


        //解锁炮台

        public void ChangeMinBet()
        {
            // Uses the minimum bet for the room type held in the global params, whereas
            // JudgeLeaveGame always asks for room type 1.
            uint minBet = (uint)BY_RoomProfiles.GetMinGunBet((int)(PokerCommon.Util.GDUtil.globalParams
                as BY_GameGlobalParam).m_iRoomType);
            ChangeBetReq(minBet);
        }
        /// <summary>
        /// Unlocks the next bet level by paying gems. It returns without change when no next level
        /// exists or the gems fall short. At an unlocked maximum of 1000 or more it only resets the
        /// bet to that maximum. JudgeChangeFenZhi must also allow the change. Otherwise the gem
        /// price is charged, the award gold is credited and queued, the maximum advances, the
        /// following level is loaded and the bet jumps to the new maximum.
        /// </summary>
        public void BuyUnlockBet()
        {
            int iMoneyCtr = (int)m_iCurGlodNum;
            if (m_iNextBetValue == 0)//炮台等级为1级的情况下
            {
                return;
            }

            if (m_iIntegral < m_iNextBetRedGemValue)
            {
                return;
            }
            //四个判断条件 是否还有炮台等级  解锁炮台价格  解锁炮台价格（动画） 	收费权限
            if (m_iCurMaxBetValue >= 1000)
            {
                // 降最大值至当前值
                ChangeBetReq((uint)m_iCurMaxBetValue);
                return;
            }
            if (!JudgeChangeFenZhi())
            {
                return;
            }
            ReduceGem((int)m_iNextBetRedGemValue);
            AddGold((int)m_iNextBetAwardGold);

            Teach_UIMediator.CreateInstance().m_playMainPanel.ReductionGem((int)m_iNextBetRedGemValue, m_iDisplayPos);
            Teach_UIMediator.CreateInstance().m_lockBetPanel.BetSuccess((int)m_iNextBetAwardGold);
            //升至下一值
            if (m_iNextBetAwardGold > 0)
            {
                m_queExtraAddMoney.Enqueue((int)m_iNextBetAwardGold);
            }
            // The maximum must advance before the lookup, because GetGunNextValueByValue is keyed
            // by the new maximum.
            m_iCurMaxBetValue = (int)m_iNextBetValue;
            NewComerGun nextVal = BY_NewComerTeachData.GetGunNextValueByValue(m_iCurMaxBetValue);
            m_iNextBetValue = (uint)nextVal.m_iValue;
            m_iNextBetRedGemValue = (uint)nextVal.m_iDiamond;
            m_iNextBetAwardGold = (uint)nextVal.m_iRewardsGold;
            ChangeBetReq((uint)m_iCurMaxBetValue);
        }


        /// <summary>
        /// Steps one entry down m_allBet. The last matching index is used, and an unmatched value
        /// counts as index 0. Index 0, or the room minimum bet, wraps to the unlocked maximum. With
        /// m_allBet {1,2,5,10}, 5 gives 2 and 1 gives m_iCurMaxBetValue.
        /// </summary>
        public uint GetBeforeMultiplyPower(int iCurMultiplyPower)
        {
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            BY_GameGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;

            int index = 0;
            for (int i = 0; i < BY_GlobalData.m_allBet.Length; i++)
            {
                if (BY_GlobalData.m_allBet[i] == iCurMultiplyPower)
                {
                    index = i;
                }
            }
            if (index == 0 || iCurMultiplyPower == BY_RoomProfiles.GetMinGunBet((int)globalParam.m_iRoomType))
            {
                return (uint)m_iCurMaxBetValue;
            }
            index -= 1;
            return (uint)BY_GlobalData.m_allBet[index];
        }
        /// <summary>
        /// Steps one entry up m_allBet and wraps from the last entry to the room minimum. An
        /// unmatched value counts as index 0 and so returns m_allBet[1]. With {1,2,5,10}, 5 gives
        /// 10 and 10 gives the room minimum.
        /// </summary>
        public uint GetNextMultiplyPower(int iCurMultiplyPower)
        {
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            BY_GameGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;

            int index = 0;
            for (int i = 0; i < BY_GlobalData.m_allBet.Length; i++)
            {
                if (BY_GlobalData.m_allBet[i] == iCurMultiplyPower)
                {
                    index = i;
                }
            }
            if (index == BY_GlobalData.m_allBet.Length - 1)
            {
                return (uint)BY_RoomProfiles.GetMinGunBet((int)globalParam.m_iRoomType);
            }
            index += 1;
            return (uint)BY_GlobalData.m_allBet[index];
        }

        /// <summary>
        /// Scans from the highest bet down, skips entries above the unlocked maximum, and returns
        /// the first whose cost times the gun level fits the gold; if none fits, it falls back to
        /// m_allBet[0]. Example: {1,2,5,10}, maximum 5, gun level 2, 7 gold. 10 is skipped, 5×2 =
        /// 10 is too much and 2×2 = 4 fits, so the result is 2.
        /// </summary>
        public uint GetCurAvailableMaxPower()
        {
            //当前合法的最大炮值
            for (int i = BY_GlobalData.m_allBet.Length - 1; i >= 0; i--)
            {
                if (BY_GlobalData.m_allBet[i] > m_iCurMaxBetValue)
                {
                    continue;
                }
                if ((BY_GlobalData.m_allBet[i] * CalculateGunLevel()) <= m_iCurGlodNum)
                {
                    return (uint)BY_GlobalData.m_allBet[i];
                }
            }
            return (uint)BY_GlobalData.m_allBet[0];
        }
        public bool bUsingLock()
        {
            if (m_dicLogicGunStatus.ContainsKey((int)EGunStatus.CanLockFish) ||
                m_dicLogicGunStatus.ContainsKey((int)EGunStatus.CanLockThreeFish))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Looks up the player's record in m_dicUserProp and returns null for a prop the player has
        /// no entry for.
        /// </summary>
        public PokerCommon.Model.Msg.PropInfoDef GetPropIDInfo(int iPropID)
        {
            if (m_dicUserProp.ContainsKey(iPropID) == false)
            {
                return null;
            }
            return m_dicUserProp[iPropID];
        }
        //返回值说明：正常 = 0;已经在使用中 = 3;所有支持时 = 2;物品不够 = 1;其他情况 = 2;
        //电磁炮和锁定炮会返回 = 4
        public int JudgeUseProp(int iPropId, ref string content)
        {
            // Checks run in order and the first failing one decides. content is filled only for
            // refusals that show a text, so ItemLess and a pending request leave it untouched.
            if (m_bAlreadyUsePropReq)
            {
                return (int)EUpProp.Bad;
            }
            if (m_bSupport)
            {
                content = TextLib.GetText("alert_256");
                return (int)EUpProp.Support;
            }
            // Prop 310 is refused while a skill is requested or active, or while the bet exceeds
            // the unlocked maximum.
            if (iPropId == 310)
            {
                if (m_bAlreadyUseSkillReq ||
                   bUsingSkill())
                {
                    content = TextLib.GetText("alert_257");
                    return (int)EUpProp.Support;
                }
                if (GetCurBetValue() > m_iCurMaxBetValue)
                {
                    content = TextLib.GetText("alert_258");
                    return (int)EUpProp.Support;
                }
            }
            // Prop 368 is refused while a lock status is active, and outside daily rooms for VIP
            // levels below 2.
            if (iPropId == 368)
            {
                if (bUsingLock())
                {
                    content = TextLib.GetText("alert_259");
                    return (int)EUpProp.Support;
                }
                if (!((PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom) && m_iVipLev < 2)
                {
                    UnityEngine.Debug.LogError((PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom
                        + "=== (GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom");
                    content = TextLib.GetText("alert_260");
                    return (int)EUpProp.VipSupport;
                }
            }


            //都可以叠加,鱼雷也可以使用
            if (m_iCurGlodNum <= 0 && iPropId != 368)
            {
                // Only prop 368 may be used with no gold left.
                content = TextLib.GetText("alert_261");
                return (int)EUpProp.Support;
            }

            BY_GameGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            // In fast-match rooms, props work only during a match turn and only while shots
            // remain.
            if (globalParam.m_bIsFastMatchRoom)
            {
                if (tableItem.m_bIsInFastMatchTurn)
                {
                    if (m_iFastMatchLeftShotNum <= 0)
                    {
                        content = TextLib.GetText("alert_263");
                        return (int)EUpProp.Support;
                    }
                }
                else
                {
                    content = TextLib.GetText("alert_264");
                    return (int)EUpProp.Support;
                }
            }

            if (GetPropNum(iPropId) <= 0)
            {
                return (int)EUpProp.ItemLess;
            }

            // Time windows are measured in milliseconds from the table's m_iTollGateStartTime.
            // Prop 364 is allowed until 440 s, 309 from 3 s to 450 s, and 368 from 5 s to 470 s.
            long now = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            long iLastComePropTime = (PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_iTollGateStartTime;
            switch (iPropId)
            {
                case 364:
                    if (now - iLastComePropTime > 440 * 1000)
                    {
                        content = TextLib.GetText("alert_265");
                        return (int)EUpProp.Support;
                    }
                    // While the gourd lock is set, a use within 30 s of m_iLastUseGourdTime is
                    // refused. Reaching the else branch means more than 30 s have passed, so the
                    // timer restarts and the lock clears.
                    long iTime = (now - m_iLastUseGourdTime) / 1000;
                    if (m_bLockUseGourd && iTime <= 30)
                    {
                        content = TextLib.GetText("alert_181");
                        return (int)EUpProp.Support;
                    }
                    else if (m_bLockUseGourd && iTime > 10)
                    {
                        m_iLastUseGourdTime = now;
                        m_bLockUseGourd = false;
                    }
                    break;
                case 309:
                    //3s为裁剪到达时间
                    if (now - iLastComePropTime > 450 * 1000)
                    {
                        content = TextLib.GetText("alert_266");
                        return (int)EUpProp.Support;
                    }
                    if (now - iLastComePropTime < 3 * 1000)
                    {
                        content = TextLib.GetText("alert_267");
                        return (int)EUpProp.Support;
                    }
                    break;
                case 368:
                    if (now - iLastComePropTime > 470 * 1000)
                    {
                        content = TextLib.GetText("alert_254");
                        return (int)EUpProp.Support;
                    }
                    if (now - iLastComePropTime < 5 * 1000)
                    {
                        content = TextLib.GetText("alert_255");
                        return (int)EUpProp.Support;
                    }
                    break;
            }

            return (int)EUpProp.Good;
        }
        public void UseProp(int iPropId)
        {
            switch (iPropId)
            {
                case 364:
                    RealseFishReq realseReq = new RealseFishReq();
                    realseReq.cPos = (byte)PokerCommon.Util.GDUtil.myPlay.m_iTableNumExtra;
                    realseReq.cUseType = (int)EReleasePropType.Prop;
                    realseReq.usUseID = (ushort)iPropId;
                    break;
                case 368:
                    break;
                case 310:
                    {
                        Teach_PlayerNode playerNode = m_instance;
                        // Ticks divided by 10000 give milliseconds, the same unit as the other
                        // timestamps here.
                        playerNode.m_activeTime = DateTime.UtcNow.Ticks / 10000;

                        playerNode.m_dicPropCDTime[310] = BY_PropManage.GetPropUseCDTime(310);

                        // The two-argument UseProp overload consumes one unit before the operation
                        // panel refreshes its cooldown and count.
                        playerNode.UseProp(310, 1);

                        Teach_UIMediator.CreateInstance().m_operationPanel.UpdatePropCdTime(310);
                        Teach_UIMediator.CreateInstance().m_operationPanel.UpdatePropNum();

                        BY_DropPanel.self.UpdateLockFish();

                        Teach_GunMediator.m_Instance.m_gunContain.AddGunStatus(0, (int)EGunStatus.CanLockFish);
                        LogicGunStatus logicGunStatus = new LogicGunStatus();
                        logicGunStatus.iGunStatus = (int)EGunStatus.CanLockFish;

                        logicGunStatus.iInteralFrame = 10;
                        logicGunStatus.iGunLevelMuch = 1f;
                        logicGunStatus.iChangeFireFreq = 0;
                        int iGunSkillLimitTime = 1;
                        // Converts the one-second limit into frames: 1000 ms divided by
                        // BY_GameGlobalParam.FRAME_TIME.
                        logicGunStatus.iCurRemainFrame = iGunSkillLimitTime * 1000 / BY_GameGlobalParam.FRAME_TIME;

                        // Indexing by status replaces any existing CanLockFish entry, and
                        // bContainLockFishStatus and bUsingLock then see it.
                        playerNode.m_dicLogicGunStatus[logicGunStatus.iGunStatus] = logicGunStatus;
                    }
                    break;
                default:
                    UsePropReq req = new UsePropReq();
                    req.iPropID = (ushort)iPropId;
                    req.cPosResult = (byte)(PokerCommon.Util.GDUtil.myPlay.m_iTableNumExtra << 4);
                    break;
            }
        }
        /// <summary>
        /// Adds the delta, positive or negative, with no clamping; any nonzero total blocks
        /// JudgeChangeFenZhi.
        /// </summary>
        public void ChangeSupportNum(int iNum)
        {
            m_iAppearSupportCardNum += iNum;
        }

        /// <summary>
        /// Gates BuyUnlockBet. It returns false while the support counter is nonzero, while
        /// m_bSupport is set, or while m_bAlreadyUseProp is set.
        /// </summary>
        public bool JudgeChangeFenZhi()
        {
            //炮值上升的条件 
            // 1、场地上没有支援炮
            // 2、不是支援炮
            // 3、没有双倍子弹技能
            // 4、没有电磁炮技能
            if (m_iAppearSupportCardNum != 0)
            {
                return false;
            }
            if (m_bSupport)
            {
                return false;
            }
            if (m_bAlreadyUseProp)
            {
                return false;
            }
            return true;
        }
    }
}
