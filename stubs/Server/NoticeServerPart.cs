// Stand-in for the game's servers: the notices, from the data file notices.txt beside the program. The lobby's
// notice request (0x0e, sent at the login scene's start) is answered with them all; a player who comes into a
// fishing room gets their texts as the room's bulletins on the main port, a moment after the fish child port's
// log in (the room shows its bulletin board from then on), as BaseGameLogic reads them: a table notice (0xEE)
// and a line of the scroll bar (0xFE, kind 1, alert type 2).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.Game;
using PokerCommon.Model.Msg;

namespace BuYu.Server
{
    public class NoticeServerPart : IServerPart
    {
        const int NOTICE = 0x0e, LOGIN = BY_UDPConst.UDP_LOGIN_REQUEST_MSG, BULL_NOTICE = 0xEE, GAME_NOTICE = 0xFE,
            RUNNING_LIGHT = 1, LOBBY_BAR = 2, SYSTEM = 1;

        static readonly TimeSpan BulletinDelay = TimeSpan.FromSeconds(2);

        /// <summary>The notices of notices.txt, in its order.</summary>
        public static readonly List<UI_LoginNotice.GameNoticeDef> Notices = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "notices.txt"))
            .Where(line => line.Length > 0 && !line.StartsWith("#"))
            .Select(line => line.Split('\t'))
            .Select(c => new UI_LoginNotice.GameNoticeDef { iNoticeId = int.Parse(c[0]), szTitle = c[1], szContent = c[2] })
            .ToList();

        public void Register(HandlerRegistry r)
        {
            r.Http(NOTICE, req =>
            {
                List<object> parts = Notices.Cast<object>().ToList();
                parts.Insert(0, new UI_LoginNotice.LoginNoticeResDef { iNoticeNum = parts.Count });
                req.Reply(parts.ToArray());
            });
            // After GameServerPart's log in (parts register in name order), which seats the session's player.
            r.Socket(RoomPort.Child, LOGIN, req =>
            {
                Player player = req.Player;
                if (player != null)
                    req.Session.Server.After(BulletinDelay, () => Bulletins(req.Session.Server, player));
            });
        }

        static void Bulletins(GameServer server, Player player)
        {
            foreach (Session s in server.SessionsOf(player, RoomPort.Main).Where(s => s.Room != null))
                foreach (UI_LoginNotice.GameNoticeDef notice in Notices)
                {
                    s.Send(BULL_NOTICE, new BullNotice { cType = SYSTEM, szBullContent = notice.szContent });
                    s.Send(GAME_NOTICE, Wire.Le(w =>
                    {
                        w.Write(new byte[8]);
                        w.Write(RUNNING_LIGHT);
                        w.Write(LOBBY_BAR);
                        w.Str(notice.szContent, 300);
                    }));
                }
        }
    }
}
