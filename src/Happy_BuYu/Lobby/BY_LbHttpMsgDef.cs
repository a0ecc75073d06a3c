/*
 * Declares the fixed binary layouts of lobby HTTP requests and replies. Each class becomes bytes,
 * or is read from them, in field declaration order, and MyAttribute gives the fixed size of each
 * string or array. Requests start with an LBMsgHeadDef and then carry their body, while replies
 * start straight with their own fields. Several replies are only a count header, and the reader
 * keeps one running offset to read that many records of another class right after it. Because byte
 * order is field order, adding, removing, reordering or retyping any field changes the message for
 * both sides.
 */
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 大厅http消息: the requests BY_LbHttpMsgReq sends (each starts with the common head) and the
 * replies the lobby handlers read (no head; numbers little-endian, strings fixed length).
 */
namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 错误回应: any reply whose first byte is 0xFF; HttpDispatcher hands it on as "baseErrorInfo".
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CommonRes
    {
        /// <summary>
        /// The flag is the first field so that byte 0 alone tells an error reply from a normal one
        /// before any other parsing; the 0xFF default only matters for objects built locally.
        /// </summary>
        public byte cFlag = 0xFF;                           // 错误标记 0xFF
        public int iErrorCode;                              // BY_LBGlobalParam.BaseErrorCode
        /// <summary>
        /// The text always takes its full ConstLen.LEN_256 slot, whatever its length, so anything
        /// after it sits at a fixed offset.
        /// </summary>
        [MyAttribute(ConstLen.LEN_256)]
        public string szMsgText = string.Empty;             // 提示文字
    }

    //0x1b 用户认证
    [StructLayout(LayoutKind.Sequential)]
    public class UserAuthenInsideReqDef
    {
        /// <summary>
        /// The common head must stay the first field of every request, because the body is laid out
        /// after it.
        /// </summary>
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        /// <summary>
        /// Each credential string fills its own MsgLen slot, so the request body has the same size
        /// whatever the values.
        /// </summary>
        [MyAttribute(MsgLen.phoneInfo)]
        public string phoneInfo = string.Empty;
        [MyAttribute(MsgLen.openId)]
        public string openId = string.Empty;
        [MyAttribute(MsgLen.openKey)]
        public string openKey = string.Empty;
        [MyAttribute(MsgLen.payToken)]
        public string payToken = string.Empty;
        [MyAttribute(MsgLen.pf)]
        public string pf = string.Empty;
        [MyAttribute(MsgLen.pfKey)]
        public string pfKey = string.Empty;
        [MyAttribute(MsgLen.sessionId)]
        public string sessionId = string.Empty;
        [MyAttribute(MsgLen.sessionType)]
        public string sessionType = string.Empty;
        /// <summary>
        /// These two ints follow all the fixed-length strings, so their offset depends on the sum
        /// of the MsgLen sizes above.
        /// </summary>
        public int zoneid;
        public int infullPlatform;
    }

    /// <summary>
    /// 0x1b 回应: the player's record, followed by iPropNum PropInfoDef records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UserAuthenInsideResDef
    {
        public int iResult;                                 // 0 成功
        public int iUserID;
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName = string.Empty;
        public int iMoney;                                  // 金币
        public int iIntegral;                               // 钻石
        public int iCoupon;                                 // 点券
        public int iLevel;
        public int iExp;
        public int iVipLevel;
        public byte cSex;
        /// <summary>
        /// This field is a long, so it takes 8 bytes where its neighbours take 4; changing it to
        /// int would shift every later field.
        /// </summary>
        public long lServerTime;                            // 服务器时间(毫秒)
        public int iGunBetValue;                            // 炮台倍率
        public int iTotalInfullNum;                         // 累计充值(分)
        public int iMonthCardRemainDays;                    // 月卡剩余天数
        public byte cTodayFirstLogin;                       // 1 今日首次登录
        public byte cVipSupplementGold;                     // 1 今日已发VIP金币补助 (UI 244)
        public int iRollTime;                               // 俱乐部骰子: 已投次数
        public int iDiceLen;                                // 手中骰子数 (0 或 6)
        /// <summary>
        /// The array always takes six int slots, even when iDiceLen is 0, so the fields after it
        /// keep fixed offsets.
        /// </summary>
        [MyAttribute(6)]
        public int[] arrDiceNum = new int[6];               // 手中骰子点数
        public int iChangeThisTime;                         // 本轮换骰次数
        public int iChangeTotleTime;                        // 今日换骰次数
        public long lNextResetTime;                         // 下次重置(java毫秒)
        public int iFishCoin;                               // 水族馆鱼币
        /// <summary>
        /// The prop records start right after this field, so the reader must keep the offset where
        /// this struct ends and read iPropNum PropInfoDef records from there.
        /// </summary>
        public int iPropNum;                                // 后面的道具个数
    }

    //0x19 获取中心服务器(房间)列表
    [StructLayout(LayoutKind.Sequential)]
    public class GetRoomListInfoReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iGameID;
        /// <summary>
        /// 0 asks for rooms of every type; the reply repeats the type in its own iType.
        /// </summary>
        public int iType;                                   // 房间类型, 0 全部
    }

    /// <summary>
    /// 0x19 回应, followed by iRoomNum RoomListInfoDef records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RoomListInfoResDef
    {
        public int iResult;
        public int iType;
        /// <summary>
        /// Sets how many RoomListInfoDef records follow; with 0 the reply holds only these three
        /// ints.
        /// </summary>
        public int iRoomNum;
    }

    /// <summary>
    /// One room's entry (the fields of GlobalVO.FishLobbyInfoDef).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RoomListInfoDef
    {
        public int iGameType;                               // 房间类型 (BY_GlobalData.ROOM_ID)
        public int iServerId;
        [MyAttribute(MsgLen.domain)]
        public string szServerIp = string.Empty;
        public int iServerPort;
        [MyAttribute(MsgLen.domain)]
        public string szIntranetIp = string.Empty;
        public int iIntranetPort;
        public int iRoomId;
        public int iMinMoneyLimit;
        public int iMaxMoneyLimit;
        /// <summary>
        /// This field is a short (2 bytes) between ints; keeping its type keeps the offsets of
        /// iBasePoint and the fields after it.
        /// </summary>
        public short sChecked;                              // 1 开放
        public int iBasePoint;
        public int iBegineTime;
        public int iEndTime;
        /// <summary>
        /// The last field is also a short, so each room record's size depends on both short fields.
        /// </summary>
        public short sRoomOnLineNum;
    }

    /// <summary>
    /// 一个房间的在线人数 (BY_CenterServerManage.onlineNums).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class OnlineNumDef
    {
        public int iRoomType;
        /// <summary>
        /// Matches a room by type rather than by server id.
        /// </summary>
        public int iOnlineNum;
    }

    /// <summary>
    /// 公告头: followed by iNoticeNum NoticeContent records (BY_LbNoticePanel).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class NoticeInfo
    {
        /// <summary>
        /// Sets how many NoticeContent records follow in the same buffer.
        /// </summary>
        public int iNoticeNum;
    }

    //0xc4 装备炮台
    [StructLayout(LayoutKind.Sequential)]
    public class EquipGunReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iGunID;
    }

    //0x18 使用道具(开宝箱/出售)
    [StructLayout(LayoutKind.Sequential)]
    public class PropOpenReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iBoxID;
        public int iBoxNum;
        /// <summary>
        /// One message number serves both opening and selling, and this count is carried alongside
        /// iBoxNum in the same request.
        /// </summary>
        public int sellNum;
    }

    /// <summary>
    /// 0x18 reply: what opening gave, plus the boxes and keys left afterwards.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PropOpenResDef
    {
        public int iResult;
        /// <summary>
        /// Tells how iAwardPropID and iAwardValue are to be read.
        /// </summary>
        public int iAwardType;                              // BY_LBGlobalParam.AwardType
        public int iAwardPropID;
        public int iAwardValue;
        public int iLeftBoxNum;
        public int iLeftKeyNum;
    }

    //0x0b 获取商城信息
    [StructLayout(LayoutKind.Sequential)]
    public class GetShopInfoReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    //0x12 获取点券
    [StructLayout(LayoutKind.Sequential)]
    public class GetPokerPointReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    //0x20 赠送礼物
    [StructLayout(LayoutKind.Sequential)]
    public class PresentGiftReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iFriendID;
        public int iPropId;
        public int iPropNum;
        /// <summary>
        /// Sent after the prop fields, in the same request as the friend's id.
        /// </summary>
        public int friendChannel;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PresentGiftResDef
    {
        public int iResult;
    }

    //0x21 领取礼物
    [StructLayout(LayoutKind.Sequential)]
    public class ReceiveGiftReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iRecordID;
    }

    //0x24 每日领取
    [StructLayout(LayoutKind.Sequential)]
    public class DailyGetReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    [StructLayout(LayoutKind.Sequential)]
    public class DailyGetResDef
    {
        public int iResult;
        public int iReceiveGoldMoney;
    }

    //0x05 游戏开始
    [StructLayout(LayoutKind.Sequential)]
    public class GameStartReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    //0x06 游戏结束
    [StructLayout(LayoutKind.Sequential)]
    public class GameEndReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iLastGunUUID;
        public int iCurrentGunUUID;
        public int iGunID;
        public int iGunLevel;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GameEndResDef
    {
        public int iResult;
    }

    //0x28 评论领取奖励
    [StructLayout(LayoutKind.Sequential)]
    public class CommentRewardReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    //0x1f 领取vip炮
    [StructLayout(LayoutKind.Sequential)]
    public class ReceiveVipGunReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iVipLevel;
    }

    //0x2b 兑换奖励
    [StructLayout(LayoutKind.Sequential)]
    public class ExchangeAwardReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iAwardType;
        public int iPropId;
        /// <summary>
        /// One fixed ConstLen.LEN_64 slot holds either a QQ number or a phone number.
        /// </summary>
        [MyAttribute(ConstLen.LEN_64)]
        public string szQQorPhone = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ExchangeAwardResDef
    {
        public int iResult;
    }

    //0x2d 装备炮台座
    [StructLayout(LayoutKind.Sequential)]
    public class EquipGunSeatReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iPropId;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class EquipGunSeatResDef
    {
        public int iResult;
    }

    //0x2e 领取首充奖励
    [StructLayout(LayoutKind.Sequential)]
    public class ReceiveFisrtChargeReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    //0x2f 领取蓝钻奖励
    [StructLayout(LayoutKind.Sequential)]
    public class ReceiveBlueDiamondReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        [MyAttribute(MsgLen.openId)]
        public string szQQOpenId = string.Empty;
        [MyAttribute(MsgLen.openKey)]
        public string szQQOpenKey = string.Empty;
        public int iBlueDiamondAwardType;
        public int iLevelOrReceiveTimes;
    }

    //0x30 点击蓝钻
    [StructLayout(LayoutKind.Sequential)]
    public class ClickBlueDiamondReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    //0x33 兑换码
    [StructLayout(LayoutKind.Sequential)]
    public class ExchangeCodeReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        [MyAttribute(ConstLen.LEN_64)]
        public string szExchangeCode = string.Empty;
    }

    /// <summary>
    /// 0x33 回应, followed by iAwardNum ExchangeCodeAward records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ExchangeCodeResDef
    {
        public int iResult;
        public int iAwardNum;
    }

    //0x35 获取铸造信息
    [StructLayout(LayoutKind.Sequential)]
    public class ForgeGunInfoReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    /// <summary>
    /// 0x35 reply: the next forge step's requirements, with iSucNeedEssence last.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ForgeGunInfoResDef
    {
        public int iResult;
        public int iGunBetValue;
        public int iNextWeaponLevel;
        public int iNeedMaterial0;
        public int iNeedMaterial1;
        public int iNeedMaterial2;
        public int iNeedMaterial3;
        public int iSucNeedEssence;
    }

    //0x36 铸造
    [StructLayout(LayoutKind.Sequential)]
    public class ForgeGunReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iNextWeaponLevel;
        public int iNeedMaterial0;
        public int iNeedMaterial1;
        public int iNeedMaterial2;
        public int iNeedMaterial3;
        public int iSucNeedEssence;
    }

    /// <summary>
    /// 0x36 reply: the same values as the 0x35 reply, but with iSucNeedEssence second, so no single
    /// layout can read both replies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ForgeGunResDef
    {
        public int iResult;                                 // 0 成功 2 失败 3 材料不足
        public int iSucNeedEssence;
        public int iGunBetValue;
        public int iNextWeaponLevel;
        public int iNeedMaterial0;
        public int iNeedMaterial1;
        public int iNeedMaterial2;
        public int iNeedMaterial3;
    }

    //0x37 分解材料
    [StructLayout(LayoutKind.Sequential)]
    public class DecomposeMaterialReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iPropId;
        public int iPropNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class DecomposeMaterialResDef
    {
        public int iResult;
        /// <summary>
        /// The essence gained from the materials given up.
        /// </summary>
        public int iAddEssenceNum;
    }

    //0x23 获取用户昵称
    [StructLayout(LayoutKind.Sequential)]
    public class GetNickNameReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iUserID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GetNickNameResDef
    {
        /// <summary>
        /// The nickname sits after iResult in a fixed ConstLen.LEN_64 slot.
        /// </summary>
        public int iResult;
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName = string.Empty;
    }

    //排行信息
    [StructLayout(LayoutKind.Sequential)]
    public class GetRankInfoReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        /// <summary>
        /// Chooses which ranking is asked for.
        /// </summary>
        public int pid;
    }

    /// <summary>
    /// Followed by iRankNum RankInfo records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class GetRankInfoResDef
    {
        public int iResult;
        public int iRankNum;
    }

    /// <summary>
    /// Followed by iFriendNum int user ids.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class GetFriendInfoReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        /// <summary>
        /// Must equal the number of int user ids written after this struct, or the server reads the
        /// body wrongly.
        /// </summary>
        public int iFriendNum;
    }

    /// <summary>
    /// Followed by iFriendNum FriendInfo records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class GetFriendInfoResDef
    {
        public int iResult;
        /// <summary>
        /// Sets how many FriendInfo records follow; it may be less than the number of ids sent.
        /// </summary>
        public int iFriendNum;
    }

    //0x3f 报名快速赛
    [StructLayout(LayoutKind.Sequential)]
    public class SignUpFastMtchReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        /// <summary>
        /// The kind of fast match being entered.
        /// </summary>
        public int iMatchType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SignUpFastMtchResDef
    {
        public int iResult;
    }
}
