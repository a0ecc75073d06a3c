// Stand-in for the game's servers: the matches in the fishing room through the handler registry
// (see HandlerRegistry.cs). Entering a match room (5 daily, 8 grand prix, 9-12 quick match) starts a
// challenge: the daily match's cost (vigor, tickets or diamonds by its table) is paid on entering (0xE8
// carries what is left), the grand prix's attempt costs diamonds (0x16) and brings its point tiers (0xFE/5);
// the quick match's queue (0x6f on the main port) fills its 8 seats with stand-in opponents, then is ready.
// The child port's log in (after the sit-down) gives the challenge its shots (0x17). Each shot uses one; each
// net's pay adds to the points, which the room's net answer carries (GameServerPart.MatchNet); the quick
// match's stand-ins have the player's shots and fire one each every RivalStep until they have none, and its
// ranking (0x70) follows each of their steps and each shot and net of the player (who ranks below the
// stand-ins with as many points).
// The last shot ends it (after a moment for its net; the stand-ins fire the shots they have left), or the
// quick match's time (speedMatch.xml): the daily result (0xFE/3), the grand prix's (0xFE/4, and 0xFE/6 the
// first time the day's points reach first_award_require), the quick match's final result (0x72) with its rank
// award paid.
using System;
using System.Collections.Generic;
using System.Linq;
using Happy_BuYu.Daily;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.GrandPrix;
using PokerCommon.Model.Msg;

namespace BuYu.Server
{
    class MatchRoomServerPart : IServerPart
    {
        const int LOGIN = BY_UDPConst.UDP_LOGIN_REQUEST_MSG, SHOOT = (int)MessageIdTable.eID_FISH_CLIENT_SHOOT,
            SIGN_UP = (int)BY_GameUdpMsgType.UDP_MATCH_SIGNUP_RESPONSE, MATCH_INFO = (int)BY_GameUdpMsgType.UDP_QUICK_MATCH_INFO_NOTICE,
            FAST_RANKING = (int)LbMsgType.FastMatchingQueueQueryRanking, FAST_FINAL = (int)LbMsgType.FastMatchingFinalResultNotice,
            AUTHEN_REQ = 0xE1, FAST_QUEUE = (int)LbMsgType.FastMatchingQueueNotice, FAST_SEATS = 8,
            GAME_NOTICE = 0xFE, DAILY_RESULT = 3, GRAND_RESULT = 4, GRAND_PHASES = 5, GRAND_DIAMOND = 6;
        const int COST_VIGOR = 1, COST_ITEM = 2, COST_DIAMOND = 3, PHASES = 14, PHASE_STEP = 500;
        public const int FastShots = 10;
        static readonly TimeSpan EndDelay = TimeSpan.FromSeconds(1.5), QueueStep = TimeSpan.FromSeconds(0.5), RivalStep = TimeSpan.FromSeconds(1);
        static readonly Random Rng = new Random();

        public void Register(HandlerRegistry r)
        {
            NetServerPart.Authenticating -= Authenticating;
            NetServerPart.Authenticating += Authenticating;
            r.Socket(RoomPort.Main, AUTHEN_REQ, Queue);
            r.Socket(RoomPort.Child, LOGIN, Start);
            r.Socket(RoomPort.Child, SHOOT, InMatch(Shot));
            GameServerPart.MatchNet = Scored;
            r.SessionClosed += session =>
            {
                if (session.Port == RoomPort.Main && session.Player != null)
                    Leave(MatchWorld.Of(session.Player));
            };
        }

        /// <summary>
        /// The 0xE8 of a room: entering a daily match (the request names it) pays the attempt's cost, and the
        /// reply carries the vigor left, the challenges made and the item used; the grand prix's, whether
        /// the first diamonds were given.
        /// </summary>
        static void Authenticating(Player player, Room room, AuthenReqDef msg, AuthenResBaseDef res)
        {
            MatchPlayer m = MatchWorld.Of(player);
            if (MatchWorld.KindOf(room.Row.RoomId) == MatchKind.Daily)
            {
                m.Race = msg.raceType;
                int times = (m.DailyTimes.TryGetValue(m.Race, out int t) ? t : 0) + 1;
                int[] cost = MatchWorld.DailyCost(m.Race, times);
                Pay(player, m, cost);
                m.DailyTimes[m.Race] = times;
                res.dayMatchTimes = times;
                if (cost != null && cost[2] == COST_ITEM)
                {
                    res.dayMatchUseItem = cost[3];
                    res.dayMatchItemLeftAmont = m.DailyTickets;
                }
            }
            res.dayMatchEnergy = m.Vigor;
            res.bigMatchHaveGiveDiamond = (byte)(m.GrandDiamondGiven ? 1 : 0);
        }

        static Action<SocketRequest> InMatch(Action<SocketRequest, MatchPlayer> handler)
        {
            return req =>
            {
                if (req.Player == null || req.Room == null)
                    return;
                MatchPlayer m = MatchWorld.Of(req.Player);
                if (m.Kind != MatchKind.None && m.Room == req.Room)
                    handler(req, m);
            };
        }

        static int SeatOf(Room room, Player player)
        {
            return Array.FindIndex(room.Seats, s => s != null && s.Player == player);
        }

        /// <summary>A notice of the room's main port (BaseGameLogic's 0xFE): 8 head bytes, the kind, the values.</summary>
        static void Notice(GameServer server, Player player, int kind, params int[] values)
        {
            byte[] body = Wire.Le(w =>
            {
                w.Write(new byte[8]);
                w.Write(kind);
                foreach (int v in values)
                    w.Write(v);
            });
            foreach (Session s in server.SessionsOf(player, RoomPort.Main))
                s.Send(GAME_NOTICE, body);
        }

        static void Info(Room room, Player player, MatchPlayer m)
        {
            room.Broadcast(RoomPort.Child, MATCH_INFO, new object[]
            {
                new QuickMatchExtraInfoNotice { cPos = (byte)SeatOf(room, player), usQuickMatchShotNum = (ushort)m.Shots, uiQuickMatchPoint = (uint)m.Points },
            });
        }

        /// <summary>Entering a quick match room (after the room's answers to 0xE1): a new queue of stand-ins.</summary>
        static void Queue(SocketRequest req)
        {
            if (req.Player == null || req.Room == null || MatchWorld.KindOf(req.Room.Row.RoomId) != MatchKind.Fast)
                return;
            MatchPlayer m = MatchWorld.Of(req.Player);
            m.Rivals = new int[FAST_SEATS - 1];
            Join(req.Session, m, m.Rivals, 0);
        }

        /// <summary>0x6f: the queue with the player and the stand-ins joined so far (ids 1-7), a stand-in more each step until it is full and ready.</summary>
        static void Join(Session session, MatchPlayer m, int[] rivals, int joined)
        {
            if (m.Rivals != rivals)
                return;
            FastMatchQueueNotice notice = new FastMatchQueueNotice { cPeopleCount = (byte)(joined + 1), cReady = (byte)(joined == rivals.Length ? 1 : 0) };
            for (int i = 0; i <= joined; i++)
                notice.people[i] = new FastMatchQueueNotice.People { iUserID = i == 0 ? session.Player.UserId : i };
            session.Send(FAST_QUEUE, notice);
            if (joined < rivals.Length)
                session.Server.After(QueueStep, () => Join(session, m, rivals, joined + 1));
        }

        /// <summary>0x01 in a match room (after the room's own log in): the challenge starts, or the grand prix's unfinished one goes on.</summary>
        static void Start(SocketRequest req)
        {
            Room room = req.Room;
            MatchKind kind = room == null ? MatchKind.None : MatchWorld.KindOf(room.Row.RoomId);
            if (req.Player == null || kind == MatchKind.None || SeatOf(room, req.Player) < 0)
                return;
            Player p = req.Player;
            MatchPlayer m = MatchWorld.Of(p);
            m.Kind = kind;
            m.Room = room;
            if (kind == MatchKind.Daily)
            {
                m.Shots = MatchWorld.DailyShots;
                m.Points = 0;
            }
            else if (kind == MatchKind.GrandPrix)
            {
                if (m.GrandShots <= 0)
                {
                    m.GrandTimes++;
                    int cost = GrandPrixData.GetCostValue(m.GrandTimes);
                    p.Diamond -= cost;
                    m.GrandShots = GrandPrixData.max_shotNum;
                    m.Points = 0;
                    req.Broadcast(SIGN_UP, new MatchSignUp { cPos = (byte)SeatOf(room, p), cCostType = (byte)PokerMatchSignupType.SIGNUP_COST_GEM, uiCostNum = (uint)cost });
                }
                m.Shots = m.GrandShots;
                Notice(req.Session.Server, p, GRAND_PHASES, Enumerable.Range(1, PHASES).Select(i => (PHASES + 1 - i) * PHASE_STEP).ToArray());
            }
            else
            {
                m.Shots = m.RivalShots = FastShots;
                m.Points = 0;
                int[] rivals = m.Rivals ??= new int[FAST_SEATS - 1];
                GameServer server = req.Session.Server;
                server.After(TimeSpan.FromSeconds(BY_SpeedMatchProfile.time_FastMatch), () =>
                {
                    if (m.Kind == MatchKind.Fast && m.Rivals == rivals)
                        End(server, p, m);
                });
                server.After(RivalStep, () => Rivals(server, p, m, rivals));
            }
            Info(room, p, m);
        }

        /// <summary>A daily attempt's cost row (from, to, type, value, value2): vigor, an item (daily tickets) or diamonds.</summary>
        static void Pay(Player p, MatchPlayer m, int[] cost)
        {
            if (cost == null)
                return;
            if (cost[2] == COST_VIGOR)
                m.Vigor = Math.Max(0, m.Vigor - cost[3]);
            else if (cost[2] == COST_DIAMOND)
                p.Diamond -= cost[3];
            else if (cost[2] == COST_ITEM && cost[3] == MatchWorld.DailyTicketId)
                m.DailyTickets = Math.Max(0, m.DailyTickets - cost[4]);
        }

        static void Shot(SocketRequest req, MatchPlayer m)
        {
            if (m.Shots <= 0)
                return;
            m.Shots--;
            if (m.Kind == MatchKind.GrandPrix)
                m.GrandShots = m.Shots;
            GameServer server = req.Session.Server;
            Player p = req.Player;
            if (m.Kind == MatchKind.Fast)
                Ranking(server, p, m);
            if (m.Shots == 0)
                server.After(EndDelay, () =>
                {
                    if (m.Kind != MatchKind.None)
                        End(server, p, m);
                });
        }

        /// <summary>A step of the quick match's stand-ins while its challenge lasts and they have shots.</summary>
        static void Rivals(GameServer server, Player p, MatchPlayer m, int[] rivals)
        {
            if (m.Kind != MatchKind.Fast || m.Rivals != rivals || m.RivalShots <= 0)
                return;
            RivalsShoot(m);
            Ranking(server, p, m);
            server.After(RivalStep, () => Rivals(server, p, m, rivals));
        }

        /// <summary>The stand-ins fire a shot each: each nets a fish a time in three (2-9 x the first turn's bet).</summary>
        static void RivalsShoot(MatchPlayer m)
        {
            m.RivalShots--;
            for (int i = 0; i < m.Rivals.Length; i++)
                m.Rivals[i] += Rng.Next(3) == 0 ? Rng.Next(2, 10) * BY_SpeedMatchProfile.m_iTurnBet[0] : 0;
        }

        /// <summary>
        /// The room's net answer asks for the match score: the gold the net paid adds to the challenge's
        /// points (the quick match's ranking goes to its players; the grand prix's first diamonds come
        /// once the day's points reach first_award_require). Null outside a challenge.
        /// </summary>
        static Tuple<ushort, uint> Scored(Room room, Player p, int paid)
        {
            MatchPlayer m = MatchWorld.Of(p);
            if (m.Kind == MatchKind.None || m.Room != room)
                return null;
            m.Points += paid;
            GameServer server = room.Seats.First(s => s != null && s.Player == p).Server;
            if (m.Kind == MatchKind.Fast)
                Ranking(server, p, m);
            else if (m.Kind == MatchKind.GrandPrix && !m.GrandDiamondGiven && m.GrandToday + m.Points >= GrandPrixData.first_NeedIntegral)
            {
                m.GrandDiamondGiven = true;
                p.Diamond += GrandPrixData.first_diamondAward;
                Notice(server, p, GRAND_DIAMOND, GrandPrixData.first_diamondAward);
            }
            return Tuple.Create((ushort)m.Shots, (uint)m.Points);
        }

        /// <summary>0x70 to a quick match player: its rank, points and shots, and the first four's.</summary>
        static void Ranking(GameServer server, Player p, MatchPlayer m)
        {
            int[][] best = m.Rivals.Select(r => new[] { r, m.RivalShots }).Append(new[] { m.Points, m.Shots }).OrderByDescending(x => x[0]).ToArray();
            FastMatchRankInfo info = new FastMatchRankInfo
            {
                uiSelfRank = m.FastRank(), uiSelfRankPoint = m.Points, uiSelfLeftShotNum = m.Shots,
                uiFirstRankPoint = best[0][0], uiFirstLeftShotNum = best[0][1], uiSecondRankPoint = best[1][0], uiSecondLeftShotNum = best[1][1],
                uiThirdRankPoint = best[2][0], uiThirdLeftShotNum = best[2][1], uiFourthRankPoint = best[3][0], uiFourthLeftShotNum = best[3][1],
            };
            foreach (Session s in server.SessionsOf(p, RoomPort.Child))
                s.Send(FAST_RANKING, info);
        }

        /// <summary>The challenge's end: its result, and its score in the day's (and the grand prix's week) list.</summary>
        static void End(GameServer server, Player p, MatchPlayer m)
        {
            MatchWorld world = MatchWorld.Of(server);
            if (m.Kind == MatchKind.Daily)
            {
                int times = m.DailyTimes[m.Race];
                int rate = MatchWorld.AddRate(times);
                int score = m.Points * (100 + rate) / 100;
                Scores scores = world.DailyScores(m.Race);
                scores.Add(p, score);
                Notice(server, p, DAILY_RESULT, 0, p.UserId, scores.RankOf(p), score, times, rate, 0);
            }
            else if (m.Kind == MatchKind.GrandPrix)
            {
                int rate = Math.Min(m.GrandTimes - 1, GrandPrixData.max_challengeRate);
                int score = m.Points * (100 + rate) / 100;
                m.GrandToday += score;
                m.GrandWeek += score;
                world.GrandDay.Add(p, m.GrandToday);
                world.GrandWeek.Add(p, m.GrandWeek);
                int rank = world.GrandDay.RankOf(p);
                Notice(server, p, GRAND_RESULT, 0, p.UserId, rank > 0 ? 1 : 0, rank, score, m.GrandTimes, m.Points, 0, rate, 0);
            }
            else if (m.Kind == MatchKind.Fast)
            {
                while (m.RivalShots > 0)
                    RivalsShoot(m);
                Ranking(server, p, m);
                int rank = m.FastRank();
                TaskStore.Of(server, p).Count(Task.T_FastMatch_Finish_times, 1);
                TaskStore.Of(server, p).Count(Task.T_FastMatch_NoOneTimes, rank == 1 ? 1 : 0);
                speedMatchAttri tier = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType(m.Room.Row.RoomId);
                if (tier != null && rank <= tier.lisAwardNums.Count)
                {
                    if (tier.lisAwardIDs[rank - 1] == 1)
                        p.Diamond += tier.lisAwardNums[rank - 1];
                    else
                        p.Money += tier.lisAwardNums[rank - 1];
                }
                foreach (Session s in server.SessionsOf(p, RoomPort.Child))
                    s.Send(FAST_FINAL, new byte[] { 0, 1, (byte)rank, 0 });
            }
            m.Kind = MatchKind.None;
        }

        /// <summary>Leaving the room drops the challenge (the grand prix keeps its shots left for a later attempt).</summary>
        static void Leave(MatchPlayer m)
        {
            m.Kind = MatchKind.None;
            m.Room = null;
            m.Rivals = null;
        }
    }
}
