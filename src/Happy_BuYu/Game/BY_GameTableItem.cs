using System;
using System.Collections.Generic;
using PokerCommon.Model.GlobalData;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 渔场桌面: the room's state kept apart from the panels. The child port's commands write the
    /// last message here (m_lastBaseShot, m_lisLastDeadFishInfo, m_lastSpeFishCreate...) and the
    /// mediators read it when the same message reaches them.
    /// </summary>
    public class BY_GameTableItem : FactoryTableItem
    {
        /// <summary>
        /// 屏幕状态
        /// </summary>
        public enum ScreenStatus
        {
            NORMAL = 0,                                 // 正常
            ALL_FISH_LEAVE,                             // 过关, 所有鱼离开
        }

        /// <summary>
        /// Inside message carrying the gold of one of our nets whose drop was not shown in time.
        /// </summary>
        public const string MYSELF_NET_REPAIR_GOLD = "myselfNetRepairGold";

        /// <summary>
        /// 网子爆炸后等待金币显示的时间(毫秒)
        /// </summary>
        public const int NET_REPAIR_TIME = 5000;

        public ScreenStatus m_screenStatus;
        public int m_iTollGateId;                       // 关卡ID
        public int m_iRandSwatchId;                     // 随机样本ID
        public int m_iLineupId;                         // 阵型ID
        public int m_iServerFrameIndex;                 // 服务器帧
        public long m_iTollGateStartTime;               // 关卡开始时间(毫秒)

        public int m_iLastShotId;                       // 上次网子结果的子弹ID
        public int m_iLastPos = -1;                     // 上次网子结果的座位
        public int m_iLastBetValue;
        public bool m_bLastMatchShot;
        public bool m_bIsLastFreeTax;
        public int m_lastChangeGunPos;
        public int m_lastChangeBetPos;
        public bool m_bIsInFastMatchTurn;

        public LogicShotInfo m_lastBaseShot = new LogicShotInfo();
        public List<LogicFishDeadInfo> m_lisLastDeadFishInfo = new List<LogicFishDeadInfo>();
        public LogicSpeFishCreateInfo m_lastSpeFishCreate = new LogicSpeFishCreateInfo();
        public LogicFishShotInfo m_lastFishShotInfo = new LogicFishShotInfo();
        public LogicBossCreateInfo m_lastBossCreateInfo = new LogicBossCreateInfo();
        public BY_GameFishData m_fishSpeStatusData = new BY_GameFishData();

        public Dictionary<uint, LogicSpeLifeInfo> m_dicLogicSpeLife = new Dictionary<uint, LogicSpeLifeInfo>();
        public List<LogicSpeFishCreateInfo> m_lisEnterFishCreateInfo = new List<LogicSpeFishCreateInfo>();  // 进入时已在场的鱼
        public List<int> m_iEnterMainIDs = new List<int>();
        public List<int> m_iEnterSubIDs = new List<int>();
        public List<int> m_lisForbidRandSwitchFishType = new List<int>();   // 禁止随机样本创建的鱼
        public List<int> m_lisGlobalPlayerNumFishType = new List<int>();    // 受全桌人数影响的鱼
        public List<BY_FishBase> m_listNumbFishInfo = new List<BY_FishBase>();

        public int m_iCurInfluenceCoefficient = 1;      // 全桌人数影响系数
        public int m_iNextInfluenceCoefficient = 1;
        public int m_iDelayInfluenceTime;               // 下一个系数生效前的鱼帧

        /// <summary>
        /// The server seat shown at each display position, -1 when empty.
        /// </summary>
        public int[] m_arrPlayerSIndex = new int[] { -1, -1, -1, -1 };
        public int[] m_playerShotNumArr = new int[4];   // 每个座位在场的子弹数

        // 自己网子打死鱼的金币, 等待掉落显示
        private Dictionary<int, long> m_dicNetExplosionTime = new Dictionary<int, long>();
        private Dictionary<int, int> m_dicNetGold = new Dictionary<int, int>();

        /// <summary>
        /// Keeps the gold our net iNetId earned until its drops show it (ReduceNetExplosionGold).
        /// Gold still kept for a reused net id is paid out first.
        /// </summary>
        public void AddNetExplosionGold(int iNetId, int iGoldNum)
        {
            if (iGoldNum <= 0)
            {
                return;
            }
            RepairNet(iNetId);
            m_dicNetExplosionTime[iNetId] = NowMs();
            m_dicNetGold[iNetId] = iGoldNum;
        }

        /// <summary>
        /// A drop of net iNetId showed iGoldNum of its gold.
        /// </summary>
        public void ReduceNetExplosionGold(int iNetId, int iGoldNum)
        {
            if (!m_dicNetGold.ContainsKey(iNetId))
            {
                return;
            }
            m_dicNetGold[iNetId] -= iGoldNum;
            if (m_dicNetGold[iNetId] <= 0)
            {
                m_dicNetGold.Remove(iNetId);
                m_dicNetExplosionTime.Remove(iNetId);
            }
        }

        /// <summary>
        /// Pays out, through MYSELF_NET_REPAIR_GOLD, what nets older than NET_REPAIR_TIME still keep.
        /// </summary>
        public void CheckNetExplosionGold()
        {
            long lNow = NowMs();
            List<int> lisLate = new List<int>();
            foreach (KeyValuePair<int, long> item in m_dicNetExplosionTime)
            {
                if (lNow - item.Value >= NET_REPAIR_TIME)
                {
                    lisLate.Add(item.Key);
                }
            }
            for (int i = 0; i < lisLate.Count; i++)
            {
                RepairNet(lisLate[i]);
            }
        }

        private void RepairNet(int iNetId)
        {
            int iGold;
            if (m_dicNetGold.TryGetValue(iNetId, out iGold) && iGold > 0)
            {
                InsideMsgUtil.SendInsideMsg(MYSELF_NET_REPAIR_GOLD, iGold, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            m_dicNetGold.Remove(iNetId);
            m_dicNetExplosionTime.Remove(iNetId);
        }

        private static long NowMs()
        {
            return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
        }
    }

    /// <summary>
    /// 上次出现的boss
    /// </summary>
    public class LogicBossCreateInfo
    {
        public int cStoryId;
    }
}
