namespace NetComm.GameLogic
{
    /// <summary>
    /// 游戏服务器(tcp)消息类型, the same numbers PokerCommon.BaseBusiness uses.
    /// </summary>
    public enum TcpMsgType
    {
        TMT_READY_NOTICE = 0xD1,
        TMT_PLAYERINFO_NOTICE = 0xD0,
        TMT_ESCAPE_NOTICE = 0xD2,
        TMT_AGAIN_LOGIN_NOTICE = 0xD3,
        TMT_WAIT_LOGIN_NOTICE = 0xD4,
        TMT_KEEPALIVE_REQ = 0xE0,
        TMT_AUTHEN_REQ = 0xE1,
        TMT_SITDOWN_REQ = 0xE2,
        TMT_READY_REQ = 0xE3,
        TMT_ESCAPE_REQ = 0xE4,
        TMT_AUTHEN_RES = 0xE8,
        TMT_SITDOWN_RES = 0xE9,
        TMT_AGAIN_LOGIN_RES = 0xEA,
        TMT_SERVER_ORHTER_INFO = 0xED,
        TMT_GAMERESULT_RES = 0xEF,
        TMT_UPDATEPROP_NOTICE = 0x9F,
        TMT_PROPINFO_RES = 0x9E,
    }

    /// <summary>
    /// 中心服务器消息类型
    /// </summary>
    public enum EnumMsgCentSrv
    {
        MSG_CENTSERVEMSG_AUTHEN_REQ = 0xE1,
        MSG_CENTSERVEMSG_GAMESRVIP_RES = 0xF0,
    }

    /// <summary>
    /// 客户端---服务器活动信息(0xC1) 的类型
    /// </summary>
    public enum GameLobbyMessageType
    {
        GL_MSG_LOTTERY_RESULT = 1,      // 抽奖结果: 活动币总数
        GL_MSG_LOTTERY_EXP = 2,         // 经验换活动币: 活动币总数
        GL_MSG_LOTTERY_EXCHANGE = 3,    // 兑换: 活动币增量
        GL_MSG_LOTTERY_MISSION = 4,     // 任务: 活动币增量
    }

    /// <summary>
    /// 入座结果
    /// </summary>
    public enum SitDownStatus
    {
        SDS_FAILED = 0,
        SDS_SUCCEED = 1,
    }

    /// <summary>
    /// 房间信息: the centre servers (rooms) the lobby listed, looked up by id.
    /// </summary>
    public class RoomInfo
    {
        public static System.Collections.Generic.List<NetComm.CHttpBaseMsg.HttpServerInfoDef> m_listServer = new System.Collections.Generic.List<NetComm.CHttpBaseMsg.HttpServerInfoDef>();

        public static NetComm.CHttpBaseMsg.HttpServerInfoDef GetServerInfoByID(int iCentServerID)
        {
            return m_listServer.Find(info => info.iCentServerID == iCentServerID);
        }

        public static int GetIfFreeRoomByServerId(int iCentServerID)
        {
            NetComm.CHttpBaseMsg.HttpServerInfoDef info = GetServerInfoByID(iCentServerID);
            return info == null ? 0 : info.iIfFreeRoom;
        }
    }

    /// <summary>
    /// 回传大厅: on the Windows player the game hands results back to the lobby program that
    /// started it, one line on standard output each.
    /// </summary>
    public class Win32Msg
    {
        public static void RetrieveExpToLobby(float fExp)
        {
            System.Console.Out.WriteLine("lobby:exp=" + fExp);
        }

        public static void RetrieveGameInfoToLobby(int iServerID, int iCentServerID)
        {
            System.Console.Out.WriteLine("lobby:game=" + iServerID + "," + iCentServerID);
        }
    }
}
