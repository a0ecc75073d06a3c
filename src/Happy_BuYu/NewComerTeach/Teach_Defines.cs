using Happy_BuYu.Game;

/*
 * 新手教学的常量表. The tutorial names with its own words the numbers the fishing room writes
 * out (BY_GamePlayerNode, BY_GunBase, BY_AdvanceGun, BY_AllScreenBomb, BY_GameMsgIds.cs): the
 * values here are those numbers, so both sides agree.
 */
namespace Happy_BuYu.NewComerTeach
{
    public class Teach_GameGlobalParam
    {
        /// <summary>
        /// 炮台状态 (m_dicLogicGunStatus的键), as BY_AdvanceGun: 6 locks and waits for the first
        /// click, 2 and 4 retarget at once when the locked fish is gone.
        /// </summary>
        public enum TeachShotType
        {
            SHOT_MARINE_LIGHTING = 2,
            SHOT_MARINE_METEOR = 4,
            SHOT_MARINE_LOCK_NUM = 6,
        }
    }

    /// <summary>
    /// 炮台状态 (m_dicLogicGunStatus的键), as BY_GamePlayerNode
    /// </summary>
    public enum EGunStatus
    {
        CanMaximize = 2,
        CanReduce = 4,
        CanLockFish = 6,
        CanLockThreeFish = 8,
        CanLockMaximize = 9,
        CanLockReduce = 10,
    }

    /// <summary>
    /// Teach_PlayerNode.JudgeLeaveGame的结果, as BY_GamePlayerNode.JudgeLeaveGame (0 = 不离开)
    /// </summary>
    public enum ELeaveType
    {
        BuLeave = 0,            // 状态正常
        FeiXingLeave = 1,       // 子弹还在飞/降至最低
        DaoXiao = 2,            // 降低炮值即可
        NoShotFeiFa = 3,        // 炮值超过上限
        BetFeiFa = 4,           // 炮值低于房间下限
        QingLingLeave = 5,      // 金币不足
    }

    /// <summary>
    /// Teach_PlayerNode.JudgeUseProp的结果: 正常 = 0; 物品不够 = 1; 不支持 = 2; 已经在使用中 = 3;
    /// 需要VIP = 4
    /// </summary>
    public enum EUpProp
    {
        Good = 0,
        ItemLess = 1,
        Support = 2,
        Bad = 3,
        VipSupport = 4,
    }

    /// <summary>
    /// RealseFishReq.cUseType: 0 = 使用道具
    /// </summary>
    public enum EReleasePropType
    {
        Prop = 0,
    }

    /// <summary>
    /// 子端口请求号 (cMsgType), as BY_AllScreenBomb
    /// </summary>
    public enum EnumNetMsg
    {
        RequestPickPropBuYu = 25,
        RequestShotBombFish = 39,
    }

    /// <summary>
    /// 子端口消息号: the same table as Happy_BuYu.Game.MessageDefine
    /// </summary>
    public enum UdpMessageDefine
    {
        UDP_SVR_FRAME_INDEX_NOTICE_MSG = MessageDefine.UDP_SVR_FRAME_INDEX_NOTICE_MSG,
        UDP_SHOT_REQ_MSG = MessageDefine.UDP_SHOT_REQ_MSG,
        UDP_FISH_DEAD_MSG = MessageDefine.UDP_FISH_DEAD_MSG,
        UDP_TOLL_GATE_NOTICE_MSG = MessageDefine.UDP_TOLL_GATE_NOTICE_MSG,
        UDP_SPE_FISH_CREATE_NOTICE = MessageDefine.UDP_SPE_FISH_CREATE_NOTICE,
    }

    /// <summary>
    /// 购买炮弹请求 (Teach_TableItem.m_lastBuyShot: the tutorial keeps the field, sends none)
    /// </summary>
    public class UdpBuyShotReqDef
    {
    }

    public class BY_ProtoDefine
    {
        /// <summary>
        /// 炮台状态特效, as BY_GunBase.AddStatus: 2 and 4 show the gun's hy effect, 1, 3 and 5 its
        /// kb effect
        /// </summary>
        public enum GunStatus
        {
            GUN_STATUS_DOUBLE = 1,
            GUN_STATUS_ICE = 2,
            GUN_STATUS_NOMORE = 3,
            GUN_STATUS_BINGFREEZE = 4,
            GUN_STATUS_SUPERBUFF = 5,
        }
    }

    public class AllEnum
    {
        /// <summary>
        /// 技能道具编号, as BY_PlaneInfoPanel.ShowSkillLab: 106/107 炸弹, 104/105 幻影风暴, 364 狂暴
        /// </summary>
        public enum ItemId
        {
            ItemId_Storm = 104,
            ItemId_Skill_Storm = 105,
            ItemId_RandBomb = 106,
            ItemId_RandHugeBomb = 107,
            ItemId_Skill_Frenzy = 364,
        }
    }

    /// <summary>
    /// AssetUtil的资源类目: 0 = 常驻 (as BY_FishContain)
    /// </summary>
    public static class AssetFlagType
    {
        public const int Singleton = 0;
    }
}
