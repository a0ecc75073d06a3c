/*
 * Byte layouts of the fishing room's messages for the child port and, lower down, for the main
 * port. Sequential layout keeps the fields in declaration order. MyAttribute marks the fixed
 * length of a string or array, and each array is created with the same count its attribute gives.
 * Many fields pack several values into one byte or word, as their comments say, and several
 * headers are followed by a counted run of records. Classes that only inherit add no fields and
 * share their base's bytes, which is how one layout serves a request, its answer or a sibling
 * message.
 */
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 渔场子端口消息. Each one starts with cMsgType, which the child port's logic pack fills from the
 * type given to SendMsg; the same class carries a request and the server's echo of it.
 */
namespace Happy_BuYu.Game
{
    //////////////////////////////////////////////////// 登录、心跳、关卡

    [StructLayout(LayoutKind.Sequential)]
    public class UdpLoginReqDef
    {
        public byte cMsgType;
        public int iUserID;                         // 用户ID
        public int iTableID;                        // 桌号(从0开始)
        [MyAttribute(ConstLen.LEN_64)]
        public string szUserToken = string.Empty;
    }

    /// <summary>
    /// Followed by cFishNumDataLen &amp; 0x3F UdpFishInTollGateDef records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UdpLoginResDef
    {
        public byte cMsgType;
        /// <summary>
        /// 0x29 gives result 0x29 &amp; 3 = 1 (success) and toll-gate id 0x29 &gt;&gt; 2 = 10.
        /// </summary>
        public byte cResutAndTGID;                  // 低2位结果(1成功) 高6位关卡ID
        /// <summary>
        /// 0x0302 gives swatch 2 and lineup 3.
        /// </summary>
        public ushort cTGSwatchAndLineup;           // 低8位色板ID 高8位阵型ID
        /// <summary>
        /// Five fish in a 50-byte packet is (50 &lt;&lt; 6) | 5 = 0x0C85; &amp; 0x3F gives 5 and
        /// &gt;&gt; 6 gives 50. Six bits cap the fish records at 63.
        /// </summary>
        public ushort cFishNumDataLen;              // 低6位鱼数 高10位整个包长
        public int iTGNowFrameIndex;                // 关卡当前帧
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpFishInTollGateDef
    {
        /// <summary>
        /// Main id 7, script flag set and fish type 25 pack as (7 &lt;&lt; 12) | (1 &lt;&lt; 11) |
        /// 25 = 30745. Then &amp; 0x7FF gives 25, bit 11 gives the flag and &gt;&gt; 12 gives 7.
        /// </summary>
        public uint iMainIDAndFishType;             // 高20位主ID 第11位脚本标记 低11位鱼类型
        public uint iMultiFishFlag;
        /// <summary>
        /// The frame is &amp; 0x7FFF, the track id is (&gt;&gt; 15) &amp; 0xFFFF and the cycle flag
        /// is &gt;&gt; 31; the frame field tops out at 32767.
        /// </summary>
        public uint iTrackAndExtra;                 // 31位循环 15-30位轨迹ID 低15位创建帧
        public uint iScriptAndExtra;                // 高16位脚本ID
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpHeartBeatNoticeDef
    {
        public byte cMsgType;
        public int iFrameInServer;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpTollGateNoticeDef
    {
        public byte cMsgType;
        /// <summary>
        /// Packed like cResutAndTGID, with the effect in the low 2 bits where the login reply has
        /// its result.
        /// </summary>
        public byte cShowEffect;                    // 低2位效果 高6位关卡ID
        public ushort cTGSwatchAndLineup;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SpeFishCreateNoticeDef
    {
        public byte cMsgType;
        public byte cIfGroupFish;
        public byte cCycle;
        /// <summary>
        /// 0x8A is limited-time with time 10; 0x0A has the same time without the flag.
        /// </summary>
        public byte cFishLifeTime;                  // 最高位限时标记 低7位时间
        public ushort sFishType;
        public uint iMainID;
        public uint iMultiFishFlag;
        public uint iCreateFrame;
        public uint iTrackOrScript;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class FishAttackNoticeDef
    {
        public byte cMsgType;
        /// <summary>
        /// 0x12 is seat 2 with tracking on; LogicFishShotInfo keeps the byte and bTrackAttack
        /// separately.
        /// </summary>
        public byte cAttackPos;                     // 低4位座位 第4位追踪攻击
        public byte cShotID;
        public byte cShotType;
        /// <summary>
        /// The type is (iFishInfo &gt;&gt; 6) &amp; 0x7F and the sub id is iFishInfo &amp; 0x3F, so
        /// the sub id fits 0 to 63 and the type 0 to 127.
        /// </summary>
        public uint iFishInfo;                      // 高位主ID 6-12位鱼类型 低6位子ID
    }

    [StructLayout(LayoutKind.Sequential)]
    public class FishStatusAppearNoticeDef
    {
        public byte cMsgType;
        public byte cSubID;
        public byte cContinuedTime;
        public uint iMainID;
        public uint iExtraData;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class FishStatusDisappearNoticeDef
    {
        public byte cMsgType;
        public byte cSubID;
        public byte cRemoveFishSpeStatus;
        public uint iMainID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class CurrentPlayerLevel
    {
        public byte cMsgType;
        public byte cPlayerPos;
        public int iPlayerLevel;
        public int iPlayerExp;
        [MyAttribute(4)]
        public uint[] sPresentPropID = new uint[4];     // 升级奖励: 0金币 1钻石 其它道具
        [MyAttribute(4)]
        public ushort[] sPresentPropNum = new ushort[4];
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ForbidRandSwatchCreateFish
    {
        public byte cMsgType;
        [MyAttribute(8)]
        public ushort[] usFishType = new ushort[8];
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PlayerNumInfluenceFishType
    {
        public byte cMsgType;
        public ushort usFishTypeNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class InfulenceFishDataInfo
    {
        public byte cFishType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PlayerNumInfluenceCoefficient
    {
        public byte cMsgType;
        public byte cCoefficient;
        public ushort usStartFrameIndex;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpMeleeAttackDef
    {
        public byte cMsgType;
        public byte cPos;
        public byte cIntervalTime;
        public byte cFishNum;
        public byte cChangeNum;
        public ushort usFishType;
        public uint sMainID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class KickOutFishServerDef
    {
        public byte cMsgType;
        public byte cPos;
        public byte cType;
    }

    //////////////////////////////////////////////////// 发射、网、死鱼

    /// <summary>
    /// Six single bytes; BY_GameUdpGunCommand reads the echo byte by byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UdpShotReqSmall
    {
        public byte cMsgType;
        public byte cShotID;
        public byte sAngleValue;                    // 相对座位的角度
        public byte usShotBodyType;
        /// <summary>
        /// 0xB4 is 1011 0100: seat 2, virtual gun 3, level 1.
        /// </summary>
        public byte extraData;                      // 7-6位座位 5-4位虚拟炮 3-2位狂暴等级
        /// <summary>
        /// A byte, so a broadcast can index at most 256 entries of m_allBet.
        /// </summary>
        public byte usBetValue;                     // m_allBet的序号(广播时)
    }

    /// <summary>
    /// Adds no fields, so the broadcast is the same six bytes as the request.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UdpShotResSmall : UdpShotReqSmall
    {
    }

    /// <summary>
    /// Followed by cFishNum UdpShotDeadFishInfoDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UdpShotNetReqSmall
    {
        public byte cMsgType;
        public byte cShotID;
        public byte cFishNum;
    }

    /// <summary>
    /// 24 bytes read field by field (BY_GameUdpGunCommand); followed by cFishNum
    /// UdpShotDeadFishInfoDef, then one UdpDeadFishExtraInfoDef per fish whose cExtraInfo asks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UdpShotNetResSmall
    {
        /// <summary>
        /// The fields sum to the 24 bytes: six single bytes, three uints, a ushort and a uint.
        /// Adding or widening a field changes that count and the field-by-field read.
        /// </summary>
        public byte cMsgType;
        public byte cShotID;
        public byte usBetIndex;
        public byte cFishNum;
        /// <summary>
        /// 0x60 is seat 1 with the match-bullet flag (bit 5) set.
        /// </summary>
        public byte extraData;                      // 7-6位座位 5位比赛子弹
        public byte cPhoneAwardFishNumAdd;
        public uint iGoldNum;
        public uint uiPhoneAwardPoolAdd;
        public uint uiNumbFishMainID;
        public ushort usCurMatchShotNum;
        public uint usCurMatchPoint;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpShotDeadFishInfoDef
    {
        public uint iFishMainID;
        public ushort sFishType;
        public byte cFishSubID;
        /// <summary>
        /// Decides whether a UdpDeadFishExtraInfoDef for this fish follows after all the fish
        /// records.
        /// </summary>
        public byte cExtraInfo;                     // BY_GameGlobalParam.ReturnPlayExtraDataType
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpDeadFishExtraInfoDef
    {
        /// <summary>
        /// Ids are ushort, while counts and click ids are bytes, so a slot's count is at most 255.
        /// </summary>
        public ushort sPropID1;
        public byte cPropOneNum;
        public byte cPropClickID1;
        public ushort sPropID2;
        public byte cPropTwoNum;
        public byte cPropClickID2;
        public ushort sEquipmentID;
        public byte cEquipClickID;
        public short sExtraGoldNum;
        public short sPropID1Extra;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpShotFailNoticeDef
    {
        public byte cMsgType;
        public byte cPos;
        public byte cShotID;
        public byte cFailType;                      // BY_GameGlobalParam.ShotFailType
        public uint iRealMoney;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UdpFreezeReqDef
    {
        public byte cMsgType;
        public byte cShotID;
        public byte cPos;
        public uint uiSpeShotExtraInfo;
    }

    /// <summary>
    /// Followed by cFishNum UdpShotDeadFishInfoDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UdpFreezeNetReqDef
    {
        public byte cMsgType;
        public byte cShotID;
        public byte cPos;
        public byte cFishNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SlowDownFishReq
    {
        public byte cMsgType;
        public byte cShotID;
        public byte iPos;
        public byte cFishNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VirtualNet
    {
        public byte cMsgType;
        public byte cPos;
        /// <summary>
        /// 12.34 is sent as 1234, so a short keeps coordinates between -327.68 and 327.67.
        /// </summary>
        public short usNetX;                        // 坐标*100
        public short usNetY;
        public short usNetZ;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class FishShotHitGunDef
    {
        public byte cMsgType;
        public byte cShotID;
        public byte cIndex;
    }

    /// <summary>
    /// Followed by (cPosAndcNum &amp; 0x1F) UdpShotDeadFishInfoDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class BombFishReq
    {
        public byte cMsgType;
        public byte cShotId;
        public byte cPos;
        /// <summary>
        /// 0x45 is 010 00101: seat 2, five fish; at most 31 fish fit.
        /// </summary>
        public byte cPosAndcNum;                    // 高3位座位 低5位鱼数
        public byte cPower;
        public ushort sPropId;
        public short iClickId;
        public uint iNumbFishMain;
    }

    /// <summary>
    /// 拾取道具, the same layout as BombFishReq.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PickPropReq : BombFishReq
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SupportReq
    {
        public byte cMsgType;
        /// <summary>
        /// 0x23 is seat 2 aiming in direction 3.
        /// </summary>
        public byte cPosAndAimPos;                  // 高4位座位 低4位方向
        public ushort sPropId;
    }

    //////////////////////////////////////////////////// 座位、倍值、道具、技能

    [StructLayout(LayoutKind.Sequential)]
    public class SelectSeatReq
    {
        public byte cMsgType;
        public byte cPos;
        /// <summary>
        /// Both are sbyte so that -1 fits; for cCostMoney that value marks a failed seat.
        /// </summary>
        public sbyte cSelectSeat;
        public sbyte cCostMoney;                    // -1 入座失败
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ChangeBetReq
    {
        public byte cMsgType;
        public byte cPos;
        public uint cBetValue;                      // 0 失败
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UsePropReq
    {
        public byte cMsgType;
        /// <summary>
        /// 0x31 is seat 3 with result 1.
        /// </summary>
        public byte cPosResult;                     // 高4位座位 低4位结果
        public ushort iPropID;
        public short sExtraDataA;
        public short sExtraDataB;
        public int iExtraDataC;
    }

    /// <summary>
    /// 使用特殊炮台(支援)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RealseFishReq
    {
        public byte cMsgType;
        public byte cPos;
        public byte cUseType;
        public byte cErrorType;
        public byte cThrowPoint;                    // 1-5
        public ushort usUseID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class BuyPropReq
    {
        public byte cMsgType;
        public byte cPos;
        public byte cErrorType;
        public ushort usBuyPropID;
        public ushort usBuyPropNum;
        public ushort usCostMoney;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UseSkillReqDef
    {
        public byte cMsgType;
        public byte cPos;
        public byte cSkillId;
        public byte cIfExtraShotInfo;
    }

    /// <summary>
    /// The server's answers to unlock, relief and skill share one layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class NextUnlockBetRes
    {
        public byte cMsgType;
        public byte cPos;
        /// <summary>
        /// Signed, so the server can send negative results.
        /// </summary>
        public sbyte cResult;
        public byte cReliefType;
        /// <summary>
        /// Read with &gt;&gt; 4 and compared against DeclarationSkillRecordFlag.
        /// </summary>
        public byte cMsgInfo;                       // 技能: 高4位状态
        public byte leftTimes;
        public ushort SkillId;
        public ushort usCurBetRedGemNum;
        public ushort usCurBetValue;
        public ushort usNextBetValue;
        public uint uiNextBetRedGemNum;
        public uint uiCurBetAwardGold;
        public uint uiNextBetAwardGold;
        public uint uiAddMoney;
    }

    /// <summary>
    /// ReliefRes and UseSkillNoticeDef add nothing, so whichever name is used, the bytes are
    /// NextUnlockBetRes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ReliefRes : NextUnlockBetRes
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UseSkillNoticeDef : NextUnlockBetRes
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class NextUnlockBetReq
    {
        public byte cMsgType;
    }

    /// <summary>
    /// The one-seat requests: relief, broke, settle before paying, cancel paying.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ReliefReq
    {
        public byte cMsgType;
        public byte cPos;
    }

    /// <summary>
    /// BrokeReq, ForceAccountReq and InfullCancelNotice add nothing, so each is two bytes told
    /// apart only by cMsgType.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class BrokeReq : ReliefReq
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ForceAccountReq : ReliefReq
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class InfullCancelNotice : ReliefReq
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ShoutReq
    {
        public byte cMsgType;
        public byte cPos;
        public byte cResult;                        // 0成功 1钻石不足 其它禁言
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ChatReq
    {
        public byte cMsgType;
        public byte cPos;
        public byte cResult;
        [MyAttribute(ConstLen.LEN_128)]
        public string szChatContent = string.Empty;
    }

    /// <summary>
    /// 喊话内容(本地记录)
    /// </summary>
    public class ShoutInfoMsg
    {
        public string szChatContent = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class LotteryReq
    {
        public byte cMsgType;
        public byte cAwardLvl;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class LotteryReadyNotice
    {
        public byte cMsgType;
        public byte cPos;
        [MyAttribute(6)]
        public ushort[] usAwardID = new ushort[6];      // 六张牌的奖品
        [MyAttribute(6)]
        public uint[] uiAwardNum = new uint[6];
    }

    [StructLayout(LayoutKind.Sequential)]
    public class LotteryChooseReq
    {
        public byte cMsgType;
        /// <summary>
        /// 0x83 is 1000 0011: seat 2, result 3.
        /// </summary>
        public byte cPosResult;                     // 高2位座位 低6位结果
        public byte cLotteryResult;
        public byte cNeedFish;
        public uint uiCurPoolAwardNum;
        public uint uiPropID;
        public uint uiPropNum;
    }

    //////////////////////////////////////////////////// 玩家、炮台

    [StructLayout(LayoutKind.Sequential)]
    public class GunStatusAppearNoticeDef
    {
        public byte cMsgType;
        /// <summary>
        /// 0x85 sets the unit flag with 5 in the low 7 bits, while 0x05 is 5 seconds.
        /// </summary>
        public byte cContinuedTime;                 // 最高位单位标记 低7位秒
        public short sExtraDataB;
        public uint iExtraData;                     // 见BY_GameUdpGunCommand
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GunStatusDisappearNoticeDef
    {
        public byte cMsgType;
        public byte cPos;
        public byte cRemoveGunStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PlayerExtraInfoNoticeDef
    {
        public byte cMsgType;
        public byte cPos;
        public byte cDisplayPos;
        public byte cCurExpLevel;
        public byte cVipType;
        public byte cBlueDiamondLevel;
        public byte cOnlineGiftValue;
        public byte sexType;
        public int iUserID;
        public uint iGoldNum;
        public uint iCurExpValue;
        public uint cBetValue;
        public ushort sGunSeatPropId;
        public int usMatchPoint;
        public int m_iCurMaxBetValue;
        [MyAttribute(ConstLen.LEN_256)]
        public string headIconUrl = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MyselfExtraRes
    {
        public byte cMsgType;
        public byte cMoveSpeed;
        public byte cShotMaxNum;
        public byte cShotMoveMaxSpeed;
        public byte cBuyFrenzySecondMoney;
        public byte cBuyShoutSecondMoney;
        public byte cCanReliefCount;
        public byte cPhoneAwardStepCatched;
        public byte cPhoneAwardStepNeedCatch;
        public ushort usFireSpeed;
        public ushort usCurMaxBetValue;
        public ushort usNextBetValue;
        public uint uiPowerMax;
        public uint uiCurPower;
        public uint uiNextBetRedGem;
        public uint uiNextBetAwardGold;
        public uint uiPhoneAwardPool;
        public uint uiTotalInfullNum;
        public uint uiMatchLeftShotNum;
        public uint uiMatchCurPoint;
        public uint uiMatchSignupCount;
        public uint uiMaxMatchPoint;
    }

    /// <summary>
    /// Followed by usEquipmentNum UserWeapon.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UseEquipmentNotice
    {
        public byte cMsgType;
        public byte cPos;
        public int iUserID;
        public ushort usEquipmentNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UserWeapon
    {
        /// <summary>
        /// An int here, while the dead-fish extra record carries equipment ids as ushort.
        /// </summary>
        public int sPropID;                         // 炮台编号
        public byte cLevelNum;
        public byte cPropUsed;
        public ushort sWearNum;
        public ushort sExperienceNum;
        public int iLastTime;
    }
}

namespace Happy_BuYu.Game
{
    //////////////////////////////////////////////////// 主端口(BY_GameLogicCommand), also typed by their first byte

    /// <summary>
    /// 0x25: followed by iAllPropNum PropInfoDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class BuYuUserPropInfoResDef
    {
        public byte cMsgType;
        public int iAllPropNum;
    }

    /// <summary>
    /// 0x4f: followed by the BuYuMsgTypeDef sub message.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FishMainInfoResDef
    {
        public byte cMsgType;
        /// <summary>
        /// Compared with BuYuMsgTypeDef to pick the layout that follows.
        /// </summary>
        public byte cChildTypeMsg;
    }

    /// <summary>
    /// 0x0c: followed by UserWeapon records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UserWeaponRes
    {
        /// <summary>
        /// Begins with its count and has no cMsgType; the type byte is FishMainInfoResDef's, 0x0c.
        /// </summary>
        public int iAllWeaponNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class AskAccountInfoRes
    {
        /// <summary>
        /// Also starts without a cMsgType, at the seat.
        /// </summary>
        public byte cPos;
        public byte cResult;                        // 1 失败
        public byte cVipType;
        public byte cActivity;
        public uint uiMoney;
        public uint uiRedGem;
        /// <summary>
        /// 12345 means 123.45.
        /// </summary>
        public uint uiServerTotalInfullNum;         // 两位小数
        public int coupon;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PlayerExtraInfoMsg
    {
        public byte cMsgType;
        public byte cPos;
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName2 = string.Empty;
        [MyAttribute(ConstLen.LEN_256)]
        public string headIconUrl = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UserExtraInfoMsg
    {
        public byte cMsgType;
        public int iPokerMoney;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ServerUdpInfoRes
    {
        public byte cMsgType;
        /// <summary>
        /// A fresh object holds 1 until the server's value is read into it.
        /// </summary>
        public int iMaxTableForOnePort = 1;         // 一个子端口的桌子数
        public int iClientKickLimit;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ServerExtraInfoResDef
    {
        public byte cMsgType;
        public int iGameRoomType;
    }
}
