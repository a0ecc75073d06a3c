// Stand-in for the game's servers: the choose-room server's answers (自选房, the lobby's room list socket,
// BY_LbRoomCommand) through the handler registry (see HandlerRegistry.cs). The room whose table the player
// chooses (BY_GlobalData.ROOM_ID_ZHONGJIZIXUAN, roomCof.xml's room 4) is listed as the room list's lobby type 6
// (TCP_FISH_LOBBY_TYPE.LOBBY_CXBS) on its own ports. The lobby links to its main port (GameSet.isSelfChooseRoomUseMainPort),
// authenticates (0xC0, answered with the tables, on which the lobby shows the panel), asks for the tables' player
// counts and states while the panel is up (0xC1) and for a table (0xC2); the player then comes in on the same main
// port and sits down at that table (0xE2, NetServerPart.SitDown) with the players who chose it.
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;

namespace BuYu.Server
{
    class ChooseRoomServerPart : IServerPart
    {
        const int ROOM_AUTHEN = 0xC0, ROOM_TABLE = 0xC1, CHECK_TABLE = MessageID.CLIENT_ROOM_CHECK_TABLE;
        /// <summary>0xC2's status of a table that cannot be entered (alert_687).</summary>
        const int CLOSED = 1;

        /// <summary>The room list links (main port sessions) by the player their 0xC0 named.</summary>
        readonly Dictionary<Session, Player> linked = new Dictionary<Session, Player>();

        /// <summary>A room's lobby type in the room list: the choose-table room's is LOBBY_CXBS, the others' their room id.</summary>
        public static int LobbyType(RoomRow row)
        {
            return row.RoomId == (int)BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJIZIXUAN ? TCP_FISH_LOBBY_TYPE.LOBBY_CXBS : row.RoomId;
        }

        public void Register(HandlerRegistry r)
        {
            r.Socket(RoomPort.Main, ROOM_AUTHEN, req =>
            {
                Player player = req.Session.Server.Players.ById(req.Read<ClientRoomAuthenMsgDef>().iUserID);
                if (player == null)
                    return;
                linked[req.Session] = player;
                Tables(req);
            });
            r.Socket(RoomPort.Main, ROOM_TABLE, Tables);
            r.Socket(RoomPort.Main, CHECK_TABLE, CheckTable);
            r.SessionClosed += session => linked.Remove(session);
        }

        /// <summary>0xC1: each table's seated players (its status 0: open), two tables a byte, the even one in the low nibble.</summary>
        static void Tables(SocketRequest req)
        {
            ClientRoomTableRes res = new ClientRoomTableRes();
            for (int i = 0; i < BY_LBGlobalParam.m_iRoomDetailTables; i++)
                res.cTablePlayer[i / 2] |= (sbyte)(req.Session.Server.Rooms.Seated(req.Session.Row.RoomId, i + 1) << (i % 2 * 4));
            req.Reply(ROOM_TABLE, res);
        }

        /// <summary>
        /// 0xC2: the table (from 0) and its seated players; a link no player authenticated, or a table the server
        /// does not have, is refused with a status (CLOSED).
        /// </summary>
        void CheckTable(SocketRequest req)
        {
            int table = req.Read<ClientRoomCheckTableMsgDef>().iTableNum;
            bool open = linked.ContainsKey(req.Session) && table >= 0 && table < BY_LBGlobalParam.m_iRoomDetailTables;
            req.Reply(CHECK_TABLE, new ClientRoomCheckTableResDef
            {
                status = open ? 0 : CLOSED, iPlayerCount = open ? req.Session.Server.Rooms.Seated(req.Session.Row.RoomId, table + 1) : 0,
            });
        }
    }
}
