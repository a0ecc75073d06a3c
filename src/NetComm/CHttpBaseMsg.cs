// The legacy http messages are named CHttpBaseMsg.X from the Utilities files too.
global using CHttpBaseMsg = NetComm.CHttpBaseMsg;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

namespace NetComm
{
    /// <summary>
    /// 通用http错误回应: a reply whose iResult is not 0 carries the text to show.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CHttpErrorRes
    {
        public int iResult;
        [MyAttribute(ConstLen.LEN_256)]
        public string szMsgText = string.Empty;
    }

    public class CHttpMsgDef
    {
        /// <summary>
        /// 大厅http消息类型
        /// </summary>
        public enum MAIN_HTTP_MSG_DEF
        {
            /// <summary>
            /// These are the numbers 1 to 9 in order; as message types they must not be renumbered.
            /// </summary>
            LR_GET_VERSION = 1,
            LR_RAND_USER = 2,
            LR_USER_NORMAL_REG = 3,
            LR_INPUT_LOGIN_REQ = 4,
            LR_LOBBY_LOGIN_LOG = 5,
            LR_CHECK_CHARGE_MONEY = 6,
            LR_USER_CHARGE_MONEY = 7,
            LR_GET_PHONEREG_SEQ = 8,
            LR_USER_PHONE_REG = 9,
        }
    }

    /// <summary>
    /// New http head (HttpPacker's CNewHttpUpperPacker writes it over the message's first bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MsgNewHead
    {
        /// <summary>
        /// Two ints, iMsgType then iTimestamp, kept in that order by the Sequential layout.
        /// </summary>
        public int iMsgType;
        public int iTimestamp;
    }
}

/*
 * 老大厅http消息. A request starts with its int type (CHttpUpperPacker writes it); replies have no head.
 */
namespace NetComm.CHttpBaseMsg
{
    /// <summary>
    /// Holds only the leading iMsgType that every request class here also starts with, so it can
    /// read the type of any of them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PkgHeadDef
    {
        public int iMsgType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class EnterGameMsg
    {
        /// <summary>
        /// The type comes first, as the namespace rule requires; the other fields follow in
        /// declaration order.
        /// </summary>
        public int iMsgType;
        public int iEnterGameID;
        public int iVersionGameID;
        public int iCheckVersionNum;
        public int iFlag;
        [MyAttribute(32)]
        public string szOsName = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class EnterGameRes
    {
        public int iResult;                     // 3 强制更新 4 可选更新
        public int iSpecialFlag;
        [MyAttribute(ConstLen.LEN_256)]
        public string szMsgText = string.Empty;
        [MyAttribute(ConstLen.LEN_256)]
        public string szUpdateURL = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class RandRegMsg
    {
        public int iMsgType;
        public int iAgentId;
        /// <summary>
        /// The width of szMac comes from MsgLen.szMac, which every message that sends a mac shares,
        /// so changing it changes all of them.
        /// </summary>
        [MyAttribute(MsgLen.szMac)]
        public string szMac = string.Empty;
        [MyAttribute(ConstLen.LEN_64)]
        public string szUdid = string.Empty;
        [MyAttribute(32)]
        public string cSpreadName = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class RandRegRes
    {
        /// <summary>
        /// This is also the layout of PhoneRegRes, which inherits it unchanged.
        /// </summary>
        public int iResult;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
        [MyAttribute(32)]
        public string szPasswd = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class OrdinaryRegMsg
    {
        public int iMsgType;
        public int iAgentId;
        public int iVersionNum;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
        [MyAttribute(32)]
        public string szPassword = string.Empty;
        [MyAttribute(MsgLen.szMac)]
        public string szMac = string.Empty;
        [MyAttribute(32)]
        public string szOsName = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UserLoginMsg
    {
        /// <summary>
        /// Same layout as OrdinaryRegMsg except for the second int, iSpecialReqFlag in place of
        /// iAgentId, so both serialize to the same size.
        /// </summary>
        public int iMsgType;
        public int iSpecialReqFlag;
        public int iVersionNum;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
        [MyAttribute(32)]
        public string szPassword = string.Empty;
        [MyAttribute(MsgLen.szMac)]
        public string szMac = string.Empty;
        [MyAttribute(32)]
        public string szOsName = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UserLoginRes
    {
        public int iResult;
        public int iUserID;
        [MyAttribute(MsgLen.szUserToken)]
        public string szUserToken = string.Empty;
    }

    /// <summary>
    /// The start-up login data a PC/android launcher hands over (user, token, names, password).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class UserLoginDataDef
    {
        public int iUserID;
        [MyAttribute(MsgLen.szUserToken)]
        public string szUserToken = string.Empty;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName = string.Empty;
        [MyAttribute(32)]
        public string szPasswd = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class LobbyLoginLogMsg
    {
        public int iMsgType;
        public int iUserID;
        public int iVersionNum;
        public int iLoginType;
        public int iAgentID;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
        [MyAttribute(MsgLen.szMac)]
        public string szMac = string.Empty;
        [MyAttribute(16)]
        public string szConnMode = string.Empty;
        [MyAttribute(32)]
        public string szOsName = string.Empty;
        [MyAttribute(16)]
        public string szResolution = string.Empty;
        [MyAttribute(32)]
        public string szOSVersion = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ChargeCheckMsgDef
    {
        public int iMsgType;
        public int iUserID;
        public int iAppendAmount;
        public int iClientVerNum;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class CheckChargeMoneyResDef
    {
        public int iResult;
    }

    /// <summary>
    /// Followed by iIOSDataLen bytes of the store receipt.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ChargeCommonMsgDef
    {
        public int iMsgType;
        public int iUserID;
        public int iAppendAmount;
        public int iAppendType;
        public int iPlatformType;
        public int iMoneyType;
        public int iIOSDataLen;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GetPhoneRegSeqMsg
    {
        public int iMsgType;
        public int iUserID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GetPhoneRegSeqRes
    {
        public int iResult;
        [MyAttribute(32)]
        public string szValue = string.Empty;
    }

    /// <summary>
    /// szPhoneRegSeq is 32 wide, the same size as szValue in GetPhoneRegSeqRes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PhoneRegMsg
    {
        public int iMsgType;
        [MyAttribute(16)]
        public string szPhoneNum = string.Empty;
        [MyAttribute(MsgLen.szMac)]
        public string szMac = string.Empty;
        [MyAttribute(32)]
        public string szPhoneRegSeq = string.Empty;
    }

    /// <summary>
    /// Adds nothing: the inherited fields keep RandRegRes's order, so both replies read the same
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PhoneRegRes : RandRegRes
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public class RoomInfoResDef
    {
        public int iResult;
        /// <summary>
        /// A count of 0 means no server records follow; with 3, the reader takes three
        /// HttpServerInfoDef in a row.
        /// </summary>
        public int iServerNum;                  // followed by iServerNum HttpServerInfoDef
    }

    [StructLayout(LayoutKind.Sequential)]
    public class HttpServerInfoDef
    {
        public int iCentServerID;
        /// <summary>
        /// The address is a packed 32-bit number, not text, so it must be turned into an address
        /// before connecting.
        /// </summary>
        public uint iGameServerIP;
        public int iGameServerPort;
        public int iIfFreeRoom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GameRefreshUserDataMsg
    {
        public int iMsgType;
        public int iUserId;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GameRefreshUserDataRes
    {
        public int iResult;
        public int iMoney;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class LianTongApiOrder
    {
        public int iMsgType;
        public int iPlatForm;
        public int infullAmount;
        [MyAttribute(32)]
        public string szUserName = string.Empty;
        [MyAttribute(32)]
        public string szIMSI = string.Empty;
        [MyAttribute(MsgLen.szMac)]
        public string cMac = string.Empty;
        [MyAttribute(32)]
        public string cSource = string.Empty;
    }

    /// <summary>
    /// Followed by the order text (iMsgLen bytes) and the number to send it to (iToLen bytes), or by
    /// the failure reason (iFailLen bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class LianTongApiOrderRes
    {
        /// <summary>
        /// Uses iRt instead of iResult, and 1 means success.
        /// </summary>
        public int iRt;                         // 1 成功
        public int iType;
        public int iMsgLen;
        public int iToLen;
        /// <summary>
        /// Example: iRt 1, iMsgLen 20 and iToLen 11 mean that 20 bytes of order text, then 11 bytes
        /// of the number, follow the five ints; on failure only iFailLen bytes follow.
        /// </summary>
        public int iFailLen;
    }
}
