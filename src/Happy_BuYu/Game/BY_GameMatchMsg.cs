using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 渔场子端口的比赛消息 (大奖赛、快速赛). Like the other child-port messages each starts with
 * cMsgType; the numbers are in BY_GameMsgIds.cs.
 */
namespace Happy_BuYu.Game
{
    /// <summary>
    /// 比赛报名扣费方式 (MatchSignUp.cCostType)
    /// </summary>
    public enum PokerMatchSignupType
    {
        SIGNUP_COST_COIN = 0,                       // 金币
        SIGNUP_COST_GEM = 1,                        // 宝石
    }

    /// <summary>
    /// 大奖赛报名/开局扣费: cResult 0 成功, 1 钱不够.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MatchSignUp
    {
        public byte cMsgType;
        public byte cPos;                           // 座位
        public byte cResult;
        public byte cCostType;                      // PokerMatchSignupType
        public uint uiCostNum;
    }

    /// <summary>
    /// 大奖赛登录成功
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MatchRankInfo
    {
        public byte cMsgType;
    }

    /// <summary>
    /// 大奖赛状态变更: cStatus 0 还未开始, 1 已经开始, 2 已经结束.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MatchStatusNotice
    {
        public byte cMsgType;
        public byte cStatus;
    }

    /// <summary>
    /// 大奖赛结算: 积分, 炮倍与VIP加成(千分比), 排名(0 未上榜), 奖励宝石.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MatchResult
    {
        public byte cMsgType;
        public byte cPos;
        public short sGunBetAdditionCoeff;
        public short sVipAdditionCoeff;
        public short sGemAwardNum;
        public int iMatchPoint;
        public int iCurRank;
    }

    /// <summary>
    /// 快速赛排名: 自己的名次、积分、剩余炮弹, 以及前四名的积分和剩余炮弹.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FastMatchRankInfo
    {
        public byte cMsgType;
        public int uiSelfRank;
        public int uiSelfRankPoint;
        public int uiSelfLeftShotNum;
        public int uiFirstRankPoint;
        public int uiFirstLeftShotNum;
        public int uiSecondRankPoint;
        public int uiSecondLeftShotNum;
        public int uiThirdRankPoint;
        public int uiThirdLeftShotNum;
        public int uiFourthRankPoint;
        public int uiFourthLeftShotNum;
    }

    /// <summary>
    /// 快速赛排队通知(主端口): 队列人数, 队列中玩家的id和头像, cReady 1 人满开赛.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FastMatchQueueNotice
    {
        public byte cMsgType;
        public byte cReady;
        public byte cPeopleCount;
        [MyAttribute(8)]
        public People[] people = new People[8];

        [StructLayout(LayoutKind.Sequential)]
        public class People
        {
            public int iUserID;                     // 0 空位
            [MyAttribute(ConstLen.LEN_256)]
            public string szHeadUrl = string.Empty;
        }
    }

    /// <summary>
    /// 快速赛中某座位的剩余炮弹和积分
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class QuickMatchExtraInfoNotice
    {
        public byte cMsgType;
        public byte cPos;
        public ushort usQuickMatchShotNum;
        public uint uiQuickMatchPoint;
    }
}
