/*
 * Plain holders for what the game logic reads from network messages: a shot, a dead fish, a fish's
 * attack, special fish creation, a fish's remaining life, a gun's status and a melee attack. These
 * are followed by constant tables of prop ids, skill types and fish ids, plus small enums. The
 * types carry no behaviour, and their frame counts are 50 ms server frames.
 */
namespace Happy_BuYu.Game
{
    /// <summary>
    /// 网络发来的一颗子弹(BY_GameTableItem.m_lastBaseShot)
    /// </summary>
    public class LogicShotInfo
    {
        public int iShotID;
        public int iPos;                                // 服务器座位
        public int iVirtual;                            // 虚拟炮序号
        public int iShotLevel = 1;                      // 狂暴等级, 子弹花费 = 等级*倍值*穿透数
        public int iBetValue;
        /// <summary>
        /// Defaults to 1, like iShotLevel, so an unfilled shot costs just its bet. With bet 10 that
        /// is 1*10*1 = 10, while level 2 with 3 penetrations costs 2*10*3 = 60.
        /// </summary>
        public int iPenetrateNum = 1;
        public int iShotBodyType;
        public int iSignFlag;
        public float fAngleValue;
        public uint iExtraData;
        public BY_GameGlobalParam.ShotClassType iShotType;
    }

    /// <summary>
    /// 一条被打死的鱼
    /// </summary>
    public class LogicFishDeadInfo
    {
        public int iMainID;
        public int iSubID;
        public int iFishType;
        public int iExtraGoldNum;                       // 额外倍数
        /// <summary>
        /// Two drop slots, each with an id, a count and a click id; sPropID1Extra and sPropID2Extra
        /// hold each slot's extra value.
        /// </summary>
        public int iPropOneId;
        public int iPropOneNum;
        public int iPropOneClickId;
        public int iPropTwoId;
        public int iPropTwoNum;
        public int iPropTwoClickId;
        public int iEquipmentID;
        public int iEquipClickID;
        public int sPropID1Extra;
        public int sPropID2Extra;
        public bool bDoubleMatchScore;
    }

    /// <summary>
    /// 鱼向玩家发射的炮弹(鱼攻击通知)
    /// </summary>
    public class LogicFishShotInfo
    {
        public int iMainID;
        public int iSubID;
        public int iFishType;
        public byte cAttackPos;                         // 被攻击的座位
        public byte cShotID;
        public byte cShotType;
        public bool bTrackAttack;

        public int iMainId { get { return iMainID; } }
        public int iSubId { get { return iSubID; } }
        /// <summary>
        /// The three properties give int views of the fields; iMyId returns the attacked seat
        /// cAttackPos.
        /// </summary>
        public int iMyId { get { return cAttackPos; } }
    }

    /// <summary>
    /// 特殊鱼(boss、鱼群等)的创建信息
    /// </summary>
    public class LogicSpeFishCreateInfo
    {
        public int iFishMainID;
        public int iFishType;
        public int iTrackOrScript;
        public int iCreateFrame;
        public uint iMultiFlag;
        public int motherMainID;
        public bool bCycle;
    }

    /// <summary>
    /// 限时出现的鱼的剩余时间
    /// </summary>
    public class LogicSpeLifeInfo
    {
        public uint iMainID;
        /// <summary>
        /// At 50 ms a frame, 200 frames leave 10 seconds.
        /// </summary>
        public int iFishLeftTime;                       // 50ms帧
    }

    /// <summary>
    /// 炮台状态(锁定、狂暴、分身...)
    /// </summary>
    public class LogicGunStatus
    {
        public int iGunStatus;
        public int iInteralFrame;
        public int iContinueBloodChange;
        public int iChangeFireFreq;
        public int iCurRemainFrame;                     // 50ms帧
        /// <summary>
        /// Starts at 1, and the four flags below start true, so a fresh status restricts nothing.
        /// </summary>
        public float iGunLevelMuch = 1f;                // 子弹倍数
        public bool bAbleSkill = true;
        public bool bAbleCard = true;
        public bool bAbleShot = true;
        public bool bAbleChangeGun = true;
    }

    /// <summary>
    /// 近身攻击鱼的攻击
    /// </summary>
    public class LogicMeleeFishAttack
    {
        public uint sMainID;
        public ushort cFishType;
        public byte cIntervalTime;
        public byte cFishNum;
        public byte cChangeNum;
    }

    //////////////////////////////////////////////////// 常量

    public static class BY_PropId
    {
        public const int PROP_ID_BINGD = 309;           // 冰冻
        public const int PROP_ID_SUOD = 310;            // 锁定
        public const int PROP_ID_HULW = 364;            // 葫芦娃
        public const int PROP_ID_HSUD = 368;            // 核弹
    }

    public static class BY_SkillMisc
    {
        /// <summary>
        /// Double and triple come in pairs: 104 and 105 for 分身, 106 and 107 for 狂暴.
        /// </summary>
        public const int TYPE_BASIC_DOUBLE_ARRANGE = 104;       // 分身
        public const int TYPE_BASIC_TRIPLE_ARRANGE = 105;
        public const int TYPE_BASIC_DOUBLE_AGGRESSIVE = 106;    // 狂暴
        public const int TYPE_BASIC_TRIPLE_AGGRESSIVE = 107;
    }

    public static class AssetType
    {
        /// <summary>
        /// All three constants are 0, so a switch cannot give them separate cases.
        /// </summary>
        public const int ASSET_TYPE_TXT = 0;
        public const int TEXTURE = 0;
        public const int AT_Data = 0;
    }

    public class GameGlobal
    {
        public enum GameId
        {
            BUYU_GAME = 0,
        }
    }

    public enum G_LAYER
    {
        GODRAY = 9,
    }

    public enum ERRECHARGE_TYPE
    {
        CHIP_FREQUENTLY_KEY = 0,
    }

    /// <summary>
    /// 会发射特殊炮弹的鱼
    /// </summary>
    public enum FishIDDef
    {
        /// <summary>
        /// The values come from BY_GameGlobalParam's constants and follow any change there at
        /// compile time.
        /// </summary>
        FISH_SEAHORSE = BY_GameGlobalParam.g_iGaintSeaHorse,     // 小马群攻
        FISH_PUFFERFISH = BY_GameGlobalParam.g_iPufferKing,      // 河豚王群体攻击
        FISH_OCTOPUS = BY_GameGlobalParam.g_iBigOctopus,         // 大章鱼冰冻
    }

    /// <summary>
    /// 死鱼音效按价值挑鱼时特殊处理的鱼 (as BY_MusicMediator.HandleFishDeadMusic)
    /// </summary>
    public enum FishTypeDef
    {
        special_crab_attack = 27,
        magic_wand = 29,
        dragon_new = 32,
        king_bear = 55,
        stuff_treasure = 57,
        /// <summary>
        /// The bomb types sit at 1000 and 1001, apart from the other fish type numbers here.
        /// </summary>
        bomb = 1000,
        bomb_boss = 1001,
    }

    public enum TableType300
    {
        SCRIPT_TYPE = 300,
    }

    /// <summary>
    /// 没有用到的充值信息
    /// </summary>
    public class BY_InfullBase
    {
    }

    public static class BY_KeyNodeName
    {
        public const int Send_Use_Prop_Req = 0x18;
    }
}

namespace Happy_BuYu
{
    /// <summary>
    /// 炮台状态号(LogicGunStatus.iGunStatus) of the violent skill, see BY_GameGlobalParam.GunStatus
    /// </summary>
    public static class GunStatus
    {
        /// <summary>
        /// 9 and 10 are the status numbers for double and triple crit.
        /// </summary>
        public const int BaoJiX2 = 9;
        public const int BaoJiX3 = 10;
    }
}
