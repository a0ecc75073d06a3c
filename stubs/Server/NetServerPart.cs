// Stand-in for the game's servers: the net part's answers (log in, player info, room list, entering and
// leaving a room, seats, keep-alive) through the handler registry (see HandlerRegistry.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Happy_BuYu.Lobby;
using Happy_BuYu.Login;
using PokerCommon.Model.Msg;

namespace BuYu.Server
{
    class NetServerPart : IServerPart
    {
        // Lobby http request types (BY_LbHttpMsgReq).
        const int VERSION_CHECK = 0x02, USER_LOGIN = 0x03, GAME_START = 0x05, GAME_END = 0x06, ROOM_LIST = 0x19,
            USER_AUTHEN = 0x1b, GET_NICKNAME = 0x23, DAILY_GET = 0x24, EQUIP_GUN = 0xc4, SIGN_UP_FAST_MATCH = 0x3f;

        // Room main port types (BaseSendMsg / BaseGameLogic).
        const int KEEP_ALIVE = 0xE0, AUTHEN_REQ = 0xE1, SITDOWN_REQ = 0xE2, READY_REQ = 0xE3, ESCAPE_REQ = 0xE4,
            AUTHEN_RES = 0xE8, SITDOWN_RES = 0xE9, PLAYER_INFO_NOTICE = 0xD0, READY_NOTICE = 0xD1, ESCAPE_NOTICE = 0xD2,
            TEST_NET = 0xF1, PROP_INFO_RES = 0x9E;

        // BY_LBGlobalParam.BaseErrorCode.TOKEN_EXPIRY
        const int TOKEN_EXPIRY = 97;

        public const int DailyGold = 1000;

        /// <summary>Other parts fill their fields of a successful 0xE8 (from its request) here, just before it goes out (match: the daily/grand prix fields).</summary>
        public static Action<Player, Room, AuthenReqDef, AuthenResBaseDef> Authenticating;

        readonly Dictionary<Player, DateTime> dailyTaken = new Dictionary<Player, DateTime>();

        public void Register(HandlerRegistry r)
        {
            r.Http(VERSION_CHECK, req => req.Reply(new VersionCheckResDef { lServerTime = Now() }));
            r.Http(USER_LOGIN, Login);
            r.Http(USER_AUTHEN, LoggedIn(UserAuthen));
            r.Http(ROOM_LIST, LoggedIn(RoomList));
            r.Http(GAME_START, LoggedIn(req => req.Reply(0)));
            r.Http(GAME_END, LoggedIn(req => req.Reply(new GameEndResDef())));
            r.Http(GET_NICKNAME, LoggedIn(req =>
            {
                Player other = req.Server.Players.ById(req.Read<GetNickNameReqDef>().iUserID);
                req.Reply(new GetNickNameResDef { iResult = other == null ? 1 : 0, szNickName = other == null ? string.Empty : other.NickName });
            }));
            r.Http(DAILY_GET, LoggedIn(DailyGet));
            r.Http(EQUIP_GUN, LoggedIn(req => req.Reply(new EquipGunResDef { iResult = GoodsStore.Of(req.Player).EquipGun(req.Read<EquipGunReqDef>().iGunID) ? 0 : 1 })));
            r.Http(SIGN_UP_FAST_MATCH, LoggedIn(req => req.Reply(new SignUpFastMtchResDef())));

            foreach (RoomPort port in new[] { RoomPort.Main, RoomPort.Bull })
                r.Socket(port, KEEP_ALIVE, req => req.Reply(KEEP_ALIVE, new KeepAliveDef()));
            r.Socket(RoomPort.Main, AUTHEN_REQ, Authen);
            r.Socket(RoomPort.Main, SITDOWN_REQ, SitDown);
            r.Socket(RoomPort.Main, READY_REQ, req => req.Broadcast(READY_NOTICE, new ReadyNoticeDef { cTableNumExtra = (sbyte)req.Room.SeatOf(req.Session) }));
            r.Socket(RoomPort.Main, ESCAPE_REQ, req => Leave(req.Session));
            r.Socket(RoomPort.Main, TEST_NET, req =>
            {
                TestNetMsgDef msg = req.Read<TestNetMsgDef>();
                req.Reply(TEST_NET, new TestNetMsgDef { cType = 1, iDelayTime = msg.iDelayTime, cTableNumExtra = msg.cTableNumExtra });
            });
            r.SessionClosed += session =>
            {
                if (session.Port == RoomPort.Main)
                    Leave(session);
            };
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>A lobby request that needs a logged-in player: without one it gets the token-expired error.</summary>
        static Action<HttpRequest> LoggedIn(Action<HttpRequest> handler)
        {
            return req =>
            {
                if (req.Player == null)
                    req.Error(TOKEN_EXPIRY, "token expired");
                else
                    handler(req);
            };
        }

        /// <summary>
        /// 0x03: a guest (no open id) comes in as a new one with guest id 0, or as the guest its id
        /// names (an id never given out is refused with result 1, 账号不存在); an account log in (an
        /// open id) needs its open key, else it is refused with result 2.
        /// </summary>
        static void Login(HttpRequest req)
        {
            UserLoginReqDef msg = req.Read<UserLoginReqDef>();
            if (!string.IsNullOrEmpty(msg.szQQOpenId) && string.IsNullOrEmpty(msg.szQQOpenKey))
            {
                req.Reply(new UserLoginResDef { iResult = 2, lServerTime = Now() });
                return;
            }
            Player player = req.Server.Players.Login(msg.szQQOpenId, msg.guestUserId);
            if (player == null)
            {
                req.Reply(new UserLoginResDef { iResult = 1, lServerTime = Now() });
                return;
            }
            player.Pid = msg.iPid;
            MinerServerPart.EndRound(player);
            req.Reply(new UserLoginResDef
            {
                iUserID = player.UserId,
                szUserToken = player.Token,
                guestUserId = player.GuestId,
                szNickName = player.NickName,
                cIsNewer = (byte)(player.IsNew ? 1 : 0),
                lServerTime = Now(),
            });
        }

        /// <summary>The prop records that follow a prop count.</summary>
        static object[] PropRecords(Player player)
        {
            return player.Props.Select(p => (object)new PropInfoDef { iPropID = p.Key, iPropNum = p.Value }).ToArray();
        }

        /// <summary>0x1b: the player's record (with the club dice and the aquarium's fish coin) and props, with what the log in gave (GoodsStore.LogInAwards).</summary>
        static void UserAuthen(HttpRequest req)
        {
            Player p = req.Player;
            // A new player's starter goods are made first, then the log in's goods (the first package, the month card,
            // the VIP gold, the day's login gift) are given: the reply's money and props hold them.
            bool vipGold = GoodsStore.Of(p).LogInAwards(req.Server);
            TaskGiftServerPart.CountLogin(req.Server, p);
            Person me = SocialWorld.Of(req.Server).Of(p);
            List<object> parts = new List<object>
            {
                new UserAuthenInsideResDef
                {
                    iUserID = p.UserId, szNickName = p.NickName, iMoney = p.Money, iIntegral = p.Diamond, iCoupon = p.Coupon,
                    iLevel = p.Level, iExp = p.Exp, iVipLevel = p.Vip, cSex = p.Sex, lServerTime = Now(), iGunBetValue = p.Bet,
                    iTotalInfullNum = p.TotalInfull, iMonthCardRemainDays = p.MonthCardDays, cTodayFirstLogin = (byte)(p.TodayFirstLogin ? 1 : 0),
                    cVipSupplementGold = (byte)(vipGold ? 1 : 0),
                    iRollTime = me.Rolls, iDiceLen = me.Dice == null ? 0 : 6, arrDiceNum = me.Dice, iChangeThisTime = me.RoundChanges,
                    iChangeTotleTime = me.Changes, lNextResetTime = new DateTimeOffset(me.Day.AddDays(1)).ToUnixTimeMilliseconds(),
                    iFishCoin = AquariumStore.Of(req.Server).Of(p).FishCoin,
                    iPropNum = p.Props.Count,
                },
            };
            parts.AddRange(PropRecords(p));
            req.Reply(parts.ToArray());
        }

        /// <summary>0x19: the open rooms of the room table (type 0: all) by lobby type, all served by this stand-in's room ports.</summary>
        static void RoomList(HttpRequest req)
        {
            GetRoomListInfoReqDef msg = req.Read<GetRoomListInfoReqDef>();
            ServerSettings s = req.Server.Settings;
            List<object> parts = new List<object>();
            foreach (RoomRow row in req.Server.Rooms.Rows.Where(r => r.Open && (msg.iType == 0 || ChooseRoomServerPart.LobbyType(r) == msg.iType)))
                parts.Add(new RoomListInfoDef
                {
                    iGameType = ChooseRoomServerPart.LobbyType(row), iServerId = row.RoomId, iRoomId = row.RoomId,
                    szServerIp = s.Ip, iServerPort = req.Server.PortOf(row), szIntranetIp = s.Ip, iIntranetPort = req.Server.PortOf(row),
                    iMinMoneyLimit = row.GoldMin, iMaxMoneyLimit = row.GoldMax, sChecked = 1, iBasePoint = row.MinBet, iEndTime = 24,
                    sRoomOnLineNum = (short)req.Server.AllSessions().Count(x => x.Port == RoomPort.Main && x.Room != null && x.Room.Row == row),
                });
            parts.Insert(0, new RoomListInfoResDef { iType = msg.iType, iRoomNum = parts.Count });
            req.Reply(parts.ToArray());
        }

        /// <summary>0x24: the daily gold, once a day.</summary>
        void DailyGet(HttpRequest req)
        {
            DateTime today = DateTime.UtcNow.Date;
            if (dailyTaken.TryGetValue(req.Player, out DateTime taken) && taken == today)
            {
                req.Reply(new DailyGetResDef { iResult = 1 });
                return;
            }
            dailyTaken[req.Player] = today;
            req.Player.Money += DailyGold;
            req.Reply(new DailyGetResDef { iReceiveGoldMoney = DailyGold });
        }

        static PlayerInfoResExtraDef PlayerInfo(Player p, int seat, int tableNum)
        {
            return new PlayerInfoResExtraDef
            {
                iUserID = IPAddress.HostToNetworkOrder(p.UserId), szNickName = p.NickName, szNickName2 = p.NickName,
                iMoney = IPAddress.HostToNetworkOrder(p.Money), iIntegral = IPAddress.HostToNetworkOrder(p.Diamond),
                cVipType = (sbyte)p.Vip, cTableNum = (sbyte)tableNum, cTableNumExtra = (sbyte)seat, cSeeTableNumExtra = -1,
                iExpTime = IPAddress.HostToNetworkOrder(p.Exp),
            };
        }

        /// <summary>
        /// 0xE1: the token checks the player, the server id names the room; the answer is 0xE8 (result 3
        /// for a bad token, 8 for an unknown room) and the player's props (0x9E).
        /// </summary>
        static void Authen(SocketRequest req)
        {
            AuthenReqDef msg = req.Read<AuthenReqDef>();
            GameServer server = req.Session.Server;
            Player player = server.Players.ByToken(IPAddress.NetworkToHostOrder(msg.iUserID), msg.szUserToken);
            int roomId = IPAddress.NetworkToHostOrder(msg.iServerID);
            Room room = server.Rooms.Get(server, roomId != 0 ? roomId : req.Session.Row.RoomId);
            AuthenResBaseDef res = new AuthenResBaseDef { cResult = (byte)(player == null ? 3 : room == null ? 8 : 0) };
            if (res.cResult == 0)
            {
                req.Session.Player = player;
                req.Session.Room = room;
                res.PlayerInfo = PlayerInfo(player, -1, 0);
                res.coupon = IPAddress.HostToNetworkOrder(player.Coupon);
                res.sexType = player.Sex;
                res.iBasePoint = IPAddress.HostToNetworkOrder(room.Row.MinBet);
                res.iMinPoint = IPAddress.HostToNetworkOrder(room.Row.GoldMin);
                res.iMaxPoint = IPAddress.HostToNetworkOrder(room.Row.GoldMax);
                res.iServerID = res.iCenterServerID = res.iGameType = room.Row.RoomId;
                res.iServerTime = IPAddress.HostToNetworkOrder((int)(Now() / 1000));
                Authenticating?.Invoke(player, room, msg, res);
            }
            req.Reply(AUTHEN_RES, res);
            if (res.cResult == 0)
            {
                List<object> parts = new List<object> { new UserPropInfoResDef { iNum = (uint)player.Props.Count } };
                parts.AddRange(PropRecords(player));
                req.Reply(PROP_INFO_RES, parts.ToArray());
            }
        }

        /// <summary>
        /// 0xE2: a seat in the authenticated room (0xE9), at the table chosen on the room list (its number, from 1)
        /// with the players there, or at the player's own (0); then everyone's seats to the table (0xD0).
        /// </summary>
        static void SitDown(SocketRequest req)
        {
            SitDownReqDef msg = req.Read<SitDownReqDef>();
            Room room = req.Room;
            if (room != null && msg.iTableNum > 0)
                room = req.Session.Server.Rooms.Get(req.Session.Server, room.Row.RoomId, msg.iTableNum);
            int seat = room == null ? -1 : room.Seat(req.Session, -1);
            req.Reply(SITDOWN_RES, new SitDownResDef
            {
                cResult = (sbyte)(seat < 0 ? 0 : 1), iTableNum = Math.Max(msg.iTableNum, 1), cRoomNum = 1, cTableNumExtra = (sbyte)seat,
            });
            if (seat >= 0)
                SendSeats(room, Math.Max(msg.iTableNum, 1));
        }

        static void SendSeats(Room room, int tableNum)
        {
            List<object> parts = new List<object>();
            for (int i = 0; i < Room.MaxSeats; i++)
                if (room.Seats[i] != null)
                    parts.Add(PlayerInfo(room.Seats[i].Player, i, tableNum));
            parts.Insert(0, new PlayerInfoNoticeDef { cPlayerNum = (byte)parts.Count });
            room.Broadcast(RoomPort.Main, PLAYER_INFO_NOTICE, parts.ToArray());
        }

        /// <summary>Leaving (0xE4 or a dropped link): the seat frees and the others get 0xD2.</summary>
        static void Leave(Session session)
        {
            Room room = session.Room;
            int seat = room == null ? -1 : room.SeatOf(session);
            room?.Leave(session);
            if (seat >= 0)
                room.Broadcast(RoomPort.Main, ESCAPE_NOTICE, new object[]
                {
                    new EscapeNoticeDef { iUserID = IPAddress.HostToNetworkOrder(session.Player.UserId), cTableNumExtra = (sbyte)seat },
                });
        }
    }
}
