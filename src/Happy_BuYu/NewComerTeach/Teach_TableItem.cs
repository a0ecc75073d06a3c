/*
 * Holds the teaching table's non-visual state: IDs, the last shot, prop and fish info received,
 * player seat slots, and bookkeeping for gold owed from the local player's exploded nets. For that
 * gold, AddNetExplosionGold records an amount and a millisecond time per net ID, and
 * ReduceNetExplosionGold subtracts gold already accounted for. When CheckNetExplosionGold is
 * called, it sends any amount older than five seconds as a MYSELF_NET_REPAIR_GOLD message and
 * forgets that net. The constructor stores itself in m_instance.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.Util;
using PokerCommon.Util;
using PokerCommon.Model.GlobalData;
namespace Happy_BuYu.NewComerTeach
{
    /**
    * @brief 新手教学桌面逻辑，保存所有不在界面上的逻辑成分
    */
    public class Teach_TableItem
    {
        //屏幕的当前状态
        public enum ScreenStatus
        {
            NORMAL = 0,                     //正常状态
            ALL_FISH_LEAVE,                 //所有鱼即将离去,炮弹锁
        }
        //网子修复的标记
        public const string MYSELF_NET_REPAIR_GOLD = "myselfNetRepairGold";
        public const int MUTIPLY_POWER_SEC_NUM = 16;
        /// <summary>
        /// Set by the constructor to the most recently built instance.
        /// </summary>
        public static Teach_TableItem m_instance;
        public int m_iTollGateId;           //关卡ID
        public int m_iRandSwatchId;         //色板ID
        public int m_iGlodValue = 10;       //单位金币价值
        public int m_iLineupId;             //阵型ID
        public ScreenStatus m_screenStatus;

        public int m_iServerFrameIndex;         //服务器发来的帧索引值
        public int m_iLastBetValue;             //记录上次的金币数
        public int m_iLastShotId;               //上次的发射炮弹ID
        public bool m_bLastMatchShot;           //上次发射是不是竞赛场

        public bool m_bIsLastFreeTax;           //是保险柜下注赠送的
        public UdpBuyShotReqDef m_lastBuyShot;  //购买炮弹
        public PickPropReq m_lastPickProp;      //拾到道具
        public int m_lastChangeGunPos;          //换炮拾取到道具的位置
        public int m_lastChangeBetPos;          //改变bet值拾取到道具的位置
        public List<int> m_iEnterMainIDs = new List<int>();  //记录大当时能进的大鱼列表
        public List<int> m_iEnterSubIDs = new List<int>();   //记录小当时能进的大鱼列表

        public LogicShotInfo m_lastBaseShot = new LogicShotInfo();               //网络发来的对普通鱼发射信息
        public List<LogicFishDeadInfo> m_lisLastDeadFishInfo = new List<LogicFishDeadInfo>(); //上次信息逻辑鱼死亡信息
        public int m_iLastPos = -1;                                                  //上次发射的新炮弹发射位置
        public LogicSpeFishCreateInfo m_lastSpeFishCreate = new LogicSpeFishCreateInfo();        //当前创建的大鱼(非炮弹创建的)信息: 绝大多数为海星时间点内创建，海星，环境鱼等
        public LogicFishShotInfo m_lastFishShotInfo = new LogicFishShotInfo();  //跟鱼类型相关的发射炮弹信息
        public LogicBossCreateInfo m_lastBossCreateInfo = new LogicBossCreateInfo();  //上次创建点内的boss，用来播放特效
        public BY_GameFishData m_fishSpeStatusData = new BY_GameFishData();      //大当时间点内，鱼的血量，碰撞等数据

        public Dictionary<uint, LogicSpeLifeInfo> m_dicLogicSpeLife = new Dictionary<uint, LogicSpeLifeInfo>();      //只出现在某个时间段大鱼的存活信息
        public List<LogicSpeFishCreateInfo> m_lisEnterFishCreateInfo = new List<LogicSpeFishCreateInfo>(); //当前存储的大当时间点内创建的鱼的信息
        public List<int> m_lisForbidRandSwitchFishType = new List<int>();   //禁止鱼随机色板锁定的类型
        public List<int> m_lisGlobalPlayerNumFishType = new List<int>();        //需要进行全桌人数影响的鱼类型

        public int m_iCurInfluenceCoefficient = 1;   //当前服务器发来的全桌人数影响系数
        public int m_iNextInfluenceCoefficient = 1;  //下一个服务器发来的全桌人数影响系数
        /// <summary>
        /// All four slots start at -1.
        /// </summary>
        public int[] m_arrPlayerSIndex = new int[] { -1,-1,-1,-1}; //具体上下左右各自存储的位置
        public int[] m_playerShotNumArr = new int[4]; //玩家发射炮弹次数，不加炮弹次数，换一次炮加一次
        public long m_iTollGateStartTime;             //关卡变换的开始时间
        public int m_iDelayInfluenceTime;             //延迟影响鱼的时间，工程上的时间单位，50.f/ms

        //网子修复相关
        public Dictionary<int, long> m_lisMyselfNetExplosionTime = new Dictionary<int, long>(); //每个网子爆炸的时间
        public Dictionary<int, int> m_lisMyselfNetGold = new Dictionary<int, int>(); //每个网子打死鱼给玩家的金币
        /// <summary>
        /// Rebuilt on each CheckNetExplosionGold call, so entries are removed after the dictionary
        /// has been enumerated; removing during a foreach over a Dictionary throws.
        /// </summary>
        public List<int> m_lisReadyRepairNet = new List<int>(); //准备修复网子的准备队列
        public List<BY_FishBase> m_listNumbFishInfo = new List<BY_FishBase>(); //活着的鱼的列表，用来检查有没有鱼死亡和
        public bool m_bIsInFastMatchTurn;                   //是否是进入快速子弹的阶段

        //机器人纳入后的标记
        public FactoryPlayerNode[] m_ArrSPlayers;         //有限的服务器人数集
        public FactoryPlayerNode[] m_ArrCPlayers;         //存储的全部的客户端先关类容
        public int m_iPlayerNum;                        //所有玩家的总数量
		public int m_iBonusAllNum;
        public Teach_TableItem()
        {
            m_instance = this;
            m_lisMyselfNetExplosionTime.Clear();
            m_lisMyselfNetGold.Clear();
            m_lisReadyRepairNet.Clear();
        }
        /**
        * @brief 玩家增加自身炮弹死亡掉落的金币
        * 
        * @param [in]   iNetId 打死鱼的网子ID
        * @param [in]   iGoldNum 加的金币数
        */
        public void AddNetExplosionGold(int iNetId, int iGoldNum)
        {
            // Zero or negative gold is ignored and nothing is recorded.
            if (iGoldNum <= 0)
            {
                return;
            }
            // If the same net is reported again with gold left, the old remainder is sent at once
            // before the new entry replaces it. For example, net 7 with 30 left receiving 50 sends
            // 30 and then stores 50 with a fresh time.
            if (m_lisMyselfNetGold.ContainsKey(iNetId) && m_lisMyselfNetGold[iNetId] != 0)
            {
                InsideMsgUtil.SendInsideMsg(MYSELF_NET_REPAIR_GOLD, m_lisMyselfNetGold[iNetId], (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                m_lisMyselfNetGold.Remove(iNetId);
                m_lisMyselfNetExplosionTime.Remove(iNetId);
            }
            // Milliseconds from the local UTC clock: ticks divided by 10,000 ticks per
            // millisecond.
            long lSeverTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            m_lisMyselfNetExplosionTime[iNetId] = lSeverTime;
            m_lisMyselfNetGold[iNetId] = iGoldNum;
        }

        /**
        * @brief 减少网子爆炸后的补充数量
        * 
        * @param [in]   iNetId 服务器发来的网子Id
        * @param [in]   iGoldNum 为玩家计算的金币数
        */
        public void ReduceNetExplosionGold(int iNetId, int iGoldNum)
        {
            // Nets with no entry are ignored, for example ones already sent by
            // CheckNetExplosionGold.
            if (!m_lisMyselfNetExplosionTime.ContainsKey(iNetId) || !m_lisMyselfNetGold.ContainsKey(iNetId))
            {
                return;
            }
            // For example, 50 - 20 leaves 30 and keeps the entry; a further 30 reaches 0 and
            // removes both entries, so nothing is sent later for that net.
            m_lisMyselfNetGold[iNetId] -= iGoldNum;
            if (m_lisMyselfNetGold[iNetId] <= 0)
            {
                m_lisMyselfNetGold.Remove(iNetId);
                m_lisMyselfNetExplosionTime.Remove(iNetId);
            }
        }

        /**
        * @brief 检查有没有到时间的要修复的网爆炸增加的金币数
        */
        public void CheckNetExplosionGold()
        {
            m_lisReadyRepairNet.Clear();
            long lNowTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            int lDetTime = 0;
            foreach (KeyValuePair<int, long> item in m_lisMyselfNetExplosionTime)
            {
                // Age in milliseconds cast to int; 5000 means five seconds.
                lDetTime = (int)(lNowTime - item.Value);
                if (lDetTime >= 5000)
                {
                    m_lisReadyRepairNet.Add(item.Key);
                }
            }
            for (int i = 0; i < m_lisReadyRepairNet.Count; i++)
            {
                int lKeyNetId = m_lisReadyRepairNet[i];
                // Each net that has timed out sends its remaining gold once and is then removed
                // from both dictionaries.
                InsideMsgUtil.SendInsideMsg(MYSELF_NET_REPAIR_GOLD, m_lisMyselfNetGold[lKeyNetId], (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                m_lisMyselfNetGold.Remove(lKeyNetId);
                m_lisMyselfNetExplosionTime.Remove(lKeyNetId);
            }
        }

        public int GetGunShotNetLevel(uint iCurBets)
        {
            // Returns 6 for every bet value.
            return 6;
        }

        /**
        * @brief 获得当前最大的赔率
        */
        public uint GetMaxMultiplyPower()
        {
            // Largest value in BY_GlobalData.m_allBet; an empty array, or one with no value above
            // 0, gives 0.
            int iMaxBet = 0;
            for (int i = 0; i < Happy_BuYu.GlobalVO.BY_GlobalData.m_allBet.Length; i++)
            {
                if (Happy_BuYu.GlobalVO.BY_GlobalData.m_allBet[i] > iMaxBet)
                {
                    iMaxBet = Happy_BuYu.GlobalVO.BY_GlobalData.m_allBet[i];
                }
            }
            return (uint)iMaxBet;
        }
    }
}
