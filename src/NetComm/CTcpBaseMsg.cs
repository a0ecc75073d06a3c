/*
 * Describes the fixed binary layouts of NetComm's game-server messages as plain field lists that
 * XConvert packs and unpacks in declaration order, with no padding. Requests and replies begin
 * with cMsgType. Records such as PlayerInfoResExtraDef, PropInfoMDef and ServerInfoDef carry no
 * type byte and are appended inline or after a count. Several classes derive from
 * PokerCommon.Model.Msg definitions without adding fields, so their wire layout is exactly the
 * base layout.
 */
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 游戏服务器(tcp)基础消息, as the NetComm game logic names them. Like the PokerCommon ones, each
 * message starts with its type byte (CTcpUpperPacker writes it); numbers the server fills are in
 * network order.
 */
namespace NetComm.CTcpBaseMsg
{
    /// <summary>
    /// 玩家信息 (a record, no type byte).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PlayerInfoResExtraDef
    {
        /// <summary>
        /// PokerCommon.Model.Msg.PlayerInfoResExtraDef derives from this class, and XConvert reads
        /// base fields first, so adding or reordering a field here changes both layouts.
        /// </summary>
        public int iUserID;
        /// <summary>
        /// Each string takes exactly its [MyAttribute] length in bytes, zero padded. A longer
        /// nickname is cut at a UTF-8 character boundary.
        /// </summary>
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName = string.Empty;
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName2 = string.Empty;
        public int iAmount;
        public int iMoney;
        public sbyte cTableNum;
        public sbyte cTableNumExtra;
        public sbyte cVipType;
        public sbyte cSeeTableNumExtra;
        public sbyte cIconNum;
        public sbyte cIfReady;
        public sbyte cLoginType;
        public int iWinNum;
        public int iLostNum;
        public int iIntegral;
        public int iAreaID;
        [MyAttribute(ConstLen.LEN_64)]
        public string szAreaName = string.Empty;
        public int iExpTime;
        public int iBuffA0;
        public int iBuffA1;
        public int iBuffA2;
        public int iBuffB0;
        public int iBuffB1;
        public int iBuffB2;
        public int iCompeteAmount;
        public int iChitMoney;
        public int iBankIntergral;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class AuthenReqDef
    {
        /// <summary>
        /// Here cNetFlag comes before cLoginType, the reverse of
        /// PokerCommon.Model.Msg.AuthenReqDef, and there is no cBuffer, raceType or szIP, so the
        /// two requests do not share a layout.
        /// </summary>
        public byte cMsgType;
        public int iUserID;
        public int iServerID;
        public byte cRoomNum;
        public byte cNetFlag;
        public byte cLoginType;
        public sbyte cNowVerType;
        [MyAttribute(MsgLen.szUserToken)]
        public string szUserToken = string.Empty;
        [MyAttribute(MsgLen.szVersion)]
        public string szVersionNum = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class AuthenResDef
    {
        public byte cMsgType;
        public sbyte cResult;
        public int iPlayNum;
        public int iMinPoint;
        public int iMaxPoint;
        public int iBasePoint;
        public int iMinTime;
        public int iMaxTime;
        public int iServerTime;
        public int iCompeteInfo;
        public int iCenterServerID;
        public int iServerID;
        /// <summary>
        /// The player record is packed inline after the twelve leading fields, so it begins at byte
        /// 1 + 1 + 10 × 4 = 42, with no length prefix. It is constructed here so the field is never
        /// null after construction.
        /// </summary>
        public PlayerInfoResExtraDef PlayerInfo = new PlayerInfoResExtraDef();
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SitDownReqDef
    {
        public byte cMsgType;
        /// <summary>
        /// The request packs to 5 bytes: the type byte, then the 4-byte iSitType.
        /// </summary>
        public int iSitType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SitDownResDef
    {
        public byte cMsgType;
        public sbyte cResult;
        public sbyte cTableNumExtra;
    }

    /// <summary>
    /// These five subclasses add no fields, so XConvert packs them exactly as their PokerCommon
    /// bases, and either type can read the other's bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ReadyReqDef : PokerCommon.Model.Msg.ReadyReqDef
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ReadyNoticeDef : PokerCommon.Model.Msg.ReadyNoticeDef
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class KeepAliveDef : PokerCommon.Model.Msg.KeepAliveDef
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class EscapeReqDef : PokerCommon.Model.Msg.EscapeReqDef
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PlayerInfoNoticeDef : PokerCommon.Model.Msg.PlayerInfoNoticeDef
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class EscapeNoticeLiteDef
    {
        public byte cMsgType;
        public int iUserID;
        /// <summary>
        /// 6 bytes in all: the type byte, the 4-byte user id, then cType.
        /// </summary>
        public sbyte cType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class LoginAgainNoticeDef
    {
        public byte cMsgType;
        public sbyte cTableNumExtra;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class WaitLoginAgianNoticeDef
    {
        public byte cMsgType;
        public sbyte cTableNumExtra;
        public sbyte cDisconnectType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ServerOrtherInfoDef
    {
        public byte cMsgType;
        public int iServerVer;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ActivityMsgNoticeClientDef
    {
        public byte cMsgType;
        public int iType;                       // GameLobbyMessageType
        public int iGetNum;
    }

    /// <summary>
    /// Followed by iNum PropInfoMDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UserPropInfoResRadiusDef
    {
        public byte cMsgType;
        /// <summary>
        /// iNum is read first, and the PropInfoMDef records that follow are 16 bytes each, so with
        /// iNum 3 the reply is 5 + 48 = 53 bytes.
        /// </summary>
        public int iNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PropInfoMDef
    {
        public int iPropID;
        public int iPropNum;
        public int iPropUsed;
        public int iLastTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ClientUpdateUserPropDef
    {
        public byte cMsgType;
        public int iType;                       // 1 增加 2 减少 3 删除
        /// <summary>
        /// 21 bytes: the type byte, the 4-byte iType, then the 16-byte PropInfoMDef inline.
        /// </summary>
        public PropInfoMDef propInfo = new PropInfoMDef();
    }

    /// <summary>
    /// 中心服务器给的游戏服务器列表, followed by iNum ServerInfoDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CenterServerResDef
    {
        public byte cMsgType;
        /// <summary>
        /// Each following ServerInfoDef is 6 bytes (a uint address and a ushort port, no padding),
        /// so iNum 2 gives 5 + 12 = 17 bytes.
        /// </summary>
        public int iNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ServerInfoDef
    {
        public uint iIP;
        public ushort sPort;
    }
}
