/*
 * Defines the PokerCommon game-server message layouts that XConvert converts to and from bytes:
 * one class per message type noted above it, plus a player record reused from NetComm. Outgoing
 * requests are filled, byte-swapped where marked, and packed. Replies are read field by field, so
 * each class's field order and [MyAttribute] lengths must match the server exactly. Count-headed
 * messages such as 0xF0, 0xD0 and 0x9E are read in two steps: the header class first, then that
 * many records from the following bytes.
 */
using System.Runtime.InteropServices;
using UnityEngine;

/*
 * 游戏服务器(tcp)的基础消息. Every socket message starts with its type byte (LogicDataPackDefault
 * writes it); the multi-byte numbers the server fills are in network order, as the handlers swap
 * them with IPAddress.HostToNetworkOrder.
 */
namespace PokerCommon.Model.Msg
{
    //0xE1 登陆验证请求
    [StructLayout(LayoutKind.Sequential)]
    public class AuthenReqDef
    {
        public byte cMsgType;
        public int iUserID;                                 // 网络字节序
        public int iServerID;                               // 网络字节序
        public byte cRoomNum;
        public byte cLoginType;
        public byte cNetFlag;
        public byte cNowVerType;
        public byte cBuffer;
        public int raceType;                                // 比赛场次
        [MyAttribute(MsgLen.szUserToken)]
        public string szUserToken = string.Empty;
        [MyAttribute(MsgLen.szVersion)]
        public string szVersionNum = string.Empty;
        [MyAttribute(MsgLen.szMac)]
        public string szIP = string.Empty;

        /// <summary>
        /// Logs only when CPrint.isPrint is set. The ids are swapped back with NetworkToHostOrder
        /// because the request stores them in network order, while the other fields are printed as
        /// stored.
        /// </summary>
        public void Print()
        {
            if (CPrint.isPrint)
            {
                Debug.Log("AuthenReqDef userId=" + System.Net.IPAddress.NetworkToHostOrder(iUserID) + ",serverId=" + System.Net.IPAddress.NetworkToHostOrder(iServerID)
                    + ",roomNum=" + cRoomNum + ",loginType=" + cLoginType + ",version=" + szVersionNum + ",verType=" + cNowVerType + ",raceType=" + raceType);
            }
        }
    }

    /// <summary>
    /// 玩家信息: one player's record inside 0xE8 and after 0xD0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PlayerInfoResExtraDef : NetComm.CTcpBaseMsg.PlayerInfoResExtraDef
    {
    }

    //0xE8 登陆验证回应
    [StructLayout(LayoutKind.Sequential)]
    public class AuthenResBaseDef
    {
        public byte cMsgType;
        public byte cResult;                                // 0 验证通过
        /// <summary>
        /// Unlike NetComm's AuthenResDef, the player record sits right after cResult, at byte 2,
        /// and the point and time limits follow it.
        /// </summary>
        public PlayerInfoResExtraDef PlayerInfo = new PlayerInfoResExtraDef();
        public int iMinPoint;
        public int iMaxPoint;
        public int iBasePoint;
        public int iMinTime;
        public int iMaxTime;
        public int iServerID;                               // 主机字节序
        public int iCenterServerID;                         // 主机字节序
        public int iGameType;                               // 主机字节序
        public int iServerTime;
        public int iPropMaxNum;
        public int iIfChoiceMultiple;
        public int coupon;
        /// <summary>
        /// Takes 8 bytes; the surrounding ints take 4 and the byte fields 1, with no padding
        /// between them.
        /// </summary>
        public long banMsgTime;                             // 禁言到期(秒)
        public byte sexType;
        public int dayMatchEnergy;                          // 以下主机字节序
        public int dayMatchTimes;
        public int dayMatchUseItem;
        public int dayMatchItemLeftAmont;
        public byte bigMatchHaveGiveDiamond;
    }

    //0xE2 入座请求
    [StructLayout(LayoutKind.Sequential)]
    public class SitDownReqDef
    {
        public byte cMsgType;
        /// <summary>
        /// The request packs to 5 bytes: the type byte, then the 4-byte table number.
        /// </summary>
        public int iTableNum;                               // 桌号, 0 由服务器安排
    }

    //0xE9 入座回应
    [StructLayout(LayoutKind.Sequential)]
    public class SitDownResDef
    {
        public byte cMsgType;
        public sbyte cResult;                               // 1 成功
        /// <summary>
        /// The reply is 8 bytes: type, result, the 4-byte table number, room, then seat.
        /// </summary>
        public int iTableNum;
        public byte cRoomNum;
        public sbyte cTableNumExtra;                        // 座位
    }

    //0xE3 准备
    [StructLayout(LayoutKind.Sequential)]
    public class ReadyReqDef
    {
        public byte cMsgType;
        /// <summary>
        /// An empty string still occupies its 4 bytes as zeros, so the message is always 5 bytes:
        /// the type byte and four zero bytes.
        /// </summary>
        [MyAttribute(4)]
        public string szEmpty = string.Empty;
    }

    //0xD1 准备通知
    [StructLayout(LayoutKind.Sequential)]
    public class ReadyNoticeDef
    {
        public byte cMsgType;
        public sbyte cTableNumExtra;
    }

    //0xE0 保持连接
    [StructLayout(LayoutKind.Sequential)]
    public class KeepAliveDef
    {
        public byte cMsgType;
        /// <summary>
        /// Same 5-byte shape as ReadyReqDef: the type byte followed by four zero bytes while
        /// szEmpty is left empty.
        /// </summary>
        [MyAttribute(4)]
        public string szEmpty = string.Empty;
    }

    //0xE4 逃跑(离开)请求
    [StructLayout(LayoutKind.Sequential)]
    public class EscapeReqDef
    {
        public byte cMsgType;
        public sbyte cType;                                 // NetComm.GameLogic.EscapeType
    }

    //0xD2 逃跑通知
    [StructLayout(LayoutKind.Sequential)]
    public class EscapeNoticeDef
    {
        public byte cMsgType;
        public int iUserID;                                 // 网络字节序
        public sbyte cTableNumExtra;
        /// <summary>
        /// The notice is 10 bytes: type, the 4-byte user id, seat, then the 4-byte time.
        /// </summary>
        public int iExpTime;                                // 网络字节序
    }

    //0xEC 服务器踢出
    [StructLayout(LayoutKind.Sequential)]
    public class KickOutServerDef
    {
        public byte cMsgType;
        public sbyte cType;
    }

    //0xEE 公告
    [StructLayout(LayoutKind.Sequential)]
    public class BullNotice
    {
        public byte cMsgType;
        public byte cType;
        public byte cVipType;
        public byte cBlueDiamondLevel;
        /// <summary>
        /// A longer notice is cut to the fixed length at a UTF-8 character boundary when written;
        /// on reading, the text stops at the first zero byte.
        /// </summary>
        [MyAttribute(ConstLen.LEN_256)]
        public string szBullContent = string.Empty;
    }

    //0xF0 中心服务器给的游戏服务器(主端口)列表, followed by iSeverNum SeverInfoDef
    [StructLayout(LayoutKind.Sequential)]
    public class MiddleSeverNumResDef
    {
        public byte cMsgType;
        /// <summary>
        /// Each following SeverInfoDef is two [MyAttribute(MsgLen.domain)] strings plus two 2-byte
        /// ports, read one after another at the advancing index.
        /// </summary>
        public int iSeverNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SeverInfoDef
    {
        [MyAttribute(MsgLen.domain)]
        public string szServerIP = string.Empty;
        public ushort sServerPort;
        [MyAttribute(MsgLen.domain)]
        public string szServerIP2 = string.Empty;           // 内网ip
        public ushort sIntranetServerPort;
    }

    //0xD0 玩家信息通知, followed by cPlayerNum PlayerInfoResExtraDef
    [StructLayout(LayoutKind.Sequential)]
    public class PlayerInfoNoticeDef
    {
        public byte cMsgType;
        /// <summary>
        /// The count is a single byte, so at most 255 player records can follow.
        /// </summary>
        public byte cPlayerNum;
    }

    //0xF1 测网速
    [StructLayout(LayoutKind.Sequential)]
    public class TestNetMsgDef
    {
        public byte cMsgType;
        public byte cType;                                  // 0 服务器发起, 2 客户端回送
        /// <summary>
        /// The whole message is 7 bytes, and the delay occupies bytes 2 to 5.
        /// </summary>
        public uint iDelayTime;                             // 毫秒
        public sbyte cTableNumExtra;
    }

    //0x9E 玩家道具, followed by iNum PropInfoDef
    [StructLayout(LayoutKind.Sequential)]
    public class UserPropInfoResDef
    {
        public byte cMsgType;
        /// <summary>
        /// The count is unsigned here, unlike the int count in NetComm's UserPropInfoResRadiusDef;
        /// both headers are 5 bytes.
        /// </summary>
        public uint iNum;
    }
}
