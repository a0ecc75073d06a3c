using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 自选房消息 (the room list socket, BY_LBGlobalParam.m_strRoomListKey): 0xC0 认证, 0xC1 桌子细节, 0xC2 进自选房
 */
namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 自选房消息号
    /// </summary>
    public class MessageID
    {
        public const int CLIENT_ROOM_CHECK_TABLE = 0xC2;
    }

    /// <summary>
    /// 大厅房间类型: the key of BY_CenterServerManage.m_mapFishLobbyInfo
    /// </summary>
    public class TCP_FISH_LOBBY_TYPE
    {
        /// <summary>
        /// 自选房 (the servers whose tables the player picks)
        /// </summary>
        public const int LOBBY_CXBS = 6;
    }

    //0xC0 自选房认证
    [StructLayout(LayoutKind.Sequential)]
    public class ClientRoomAuthenMsgDef
    {
        public byte cMsgType;
        public int iUserID;
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName = string.Empty;
    }

    //0xC1 房间细节
    [StructLayout(LayoutKind.Sequential)]
    public class ClientRoomTableMsgDef
    {
        public byte cMsgType;
    }

    /// <summary>
    /// 0xC1 回应: each byte holds two tables, the low nibble the even one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ClientRoomTableRes
    {
        public byte cMsgType;
        [MyAttribute(50)]
        public sbyte[] cTablePlayer = new sbyte[50];   // 每桌人数
        [MyAttribute(50)]
        public sbyte[] cTableStatus = new sbyte[50];   // 每桌状态
    }

    //0xC2 进自选房
    [StructLayout(LayoutKind.Sequential)]
    public class ClientRoomCheckTableMsgDef
    {
        public byte cMsgType;
        public int iTableNum;                           // 桌号, 从0开始
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ClientRoomCheckTableResDef
    {
        public byte cMsgType;
        public int status;                              // 0 可进入
        public int iPlayerCount;                        // 桌上人数
    }
}
