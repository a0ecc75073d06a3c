// Stand-in for the game's servers: the capsule machine (扭蛋) through the handler registry (see
// HandlerRegistry.cs). Lucky-coin draws: ten a day, each drawing one prize of the coin prize table in turn
// (the stand-in's table below); event draws spend one event coin (prop 355) for a copy left of the event prizes
// (niudanActiveCof.xml) of the player's platform open now. The winners list keeps the last draws; a player is
// sent the lucky-coin ones and the event ones of the player's own platform. Replies are read from offset 4.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

namespace BuYu.Server
{
    class GoodsNiudanServerPart : IServerPart
    {
        const int AWARD_INFO = 240, DRAW = 241, CHECK_AWARD = 242, WINNERS = 243, ACTIVE_DRAW = 244;
        // DrawType.Type_CoinOne: one draw; any other type draws all that are left.
        const int CoinOne = 2, DrawsPerDay = 10, MaxDrawsAtOnce = 10, EventCoin = 355, WinnersKept = 20;

        [StructLayout(LayoutKind.Sequential)]
        class Prize
        {
            public int type;                    // 1 top prizes (number 1..3), 2 the others
            public int num;
            [MyAttribute(ConstLen.LEN_64)]
            public string award = string.Empty; // "id,count"
        }

        [StructLayout(LayoutKind.Sequential)]
        class DrawRes
        {
            public int result;
            public int isCheck;
            [MyAttribute(ConstLen.LEN_256)]
            public string award = string.Empty; // "id,count|id,count", event draws "number-id,count"
        }

        [StructLayout(LayoutKind.Sequential)]
        class Winner
        {
            public long time;
            [MyAttribute(32)]
            public string name = string.Empty;
            public int prize;                   // 1-based row of the prize table; 1000 + 1-based place among the
                                                // event prizes of the drawer's platform
        }

        static readonly Prize[] Prizes =
        {
            new Prize { type = 1, num = 1, award = "0,500000" }, new Prize { type = 1, num = 2, award = "0,100000" },
            new Prize { type = 1, num = 3, award = "0,50000" }, new Prize { type = 2, num = 1, award = "0,2000" },
            new Prize { type = 2, num = 2, award = "0,1000" }, new Prize { type = 2, num = 3, award = "0,500" },
        };

        /// <summary>Draw order through the table: mostly the small prizes.</summary>
        static readonly int[] Wheel = { 5, 4, 5, 3, 5, 4, 5, 2, 5, 4, 5, 3, 5, 4, 5, 1, 5, 4, 5, 0 };

        readonly Dictionary<int, (DateTime day, int used)> draws = new Dictionary<int, (DateTime, int)>();
        readonly List<(Winner winner, int pid)> winners = new List<(Winner, int)>();
        /// <summary>Event prize row (of niudanActiveCof.xml) -> copies given.</summary>
        readonly Dictionary<int, int> given = new Dictionary<int, int>();
        readonly Random rng = new Random();
        int turn;

        public void Register(HandlerRegistry r)
        {
            r.Http(AWARD_INFO, GoodsStore.Handler((req, g) =>
            {
                List<object> parts = new List<object> { 0, Prizes.Length };
                parts.AddRange(Prizes);
                parts.AddRange(new object[] { DrawsPerDay, Left(g), 1, Prizes.Sum(p => (long)int.Parse(p.award.Split(',')[1])), 1, 1, 1 });
                req.Reply(parts.ToArray());
            }));
            r.Http(DRAW, GoodsStore.Handler(Draw));
            r.Http(ACTIVE_DRAW, GoodsStore.Handler(ActiveDraw));
            r.Http(CHECK_AWARD, GoodsStore.Handler((req, g) => req.Reply(0, 0, new byte[128])));
            r.Http(WINNERS, GoodsStore.Handler((req, g) =>
            {
                Winner[] shown = winners.Where(w => w.winner.prize < 1000 || w.pid == g.Player.Pid).Select(w => w.winner).ToArray();
                req.Reply(new object[] { 0, shown.Length }.Concat(shown).ToArray());
            }));
        }

        int Left(GoodsStore g)
        {
            return draws.TryGetValue(g.Player.UserId, out var d) && d.day == DateTime.UtcNow.Date ? DrawsPerDay - d.used : DrawsPerDay;
        }

        /// <summary>241: one lucky-coin draw (DrawType.Type_CoinOne) or all that are left, at most ten.</summary>
        void Draw(HttpRequest req, GoodsStore g)
        {
            int left = Left(g);
            int count = req.ReadInts<LBMsgHeadDef>(1)[0] == CoinOne ? Math.Min(1, left) : Math.Min(MaxDrawsAtOnce, left);
            List<string> got = new List<string>();
            for (int i = 0; i < count; i++)
            {
                int index = Wheel[turn++ % Wheel.Length];
                got.Add(Prizes[index].award);
                g.Add(new[] { Prizes[index].award.Split(',').Select(int.Parse).ToArray() });
                AddWinner(g, index + 1);
            }
            draws[g.Player.UserId] = (DateTime.UtcNow.Date, DrawsPerDay - left + count);
            TaskStore.Of(req.Server, g.Player).Count(Task.T_Lottery_times, count);
            req.Reply(new DrawRes { result = count > 0 ? 0 : 1, award = string.Join("|", got) });
        }

        /// <summary>
        /// 244: one event coin for one of the copies left (each as likely) of the event prizes of the player's
        /// platform whose time is now (niudanActiveCof.xml: platform, start, end, name, copies, icon, award).
        /// </summary>
        void ActiveDraw(HttpRequest req, GoodsStore g)
        {
            DateTime now = DateTime.Now;
            List<List<string>> rows = GoodsStore.Rows(req.Server, "niudanActiveCof.xml").ToList();
            List<int> copies = Enumerable.Range(0, rows.Count)
                .Where(i => rows[i][0] == g.Player.Pid.ToString() && DateTime.Parse(rows[i][1], CultureInfo.InvariantCulture) <= now
                            && now <= DateTime.Parse(rows[i][2], CultureInfo.InvariantCulture))
                .SelectMany(i => Enumerable.Repeat(i, int.Parse(rows[i][4]) - given.GetValueOrDefault(i))).ToList();
            if (copies.Count == 0 || g.Count(EventCoin) < 1)
            {
                req.Reply(new DrawRes { result = 1 });
                return;
            }
            int row = copies[rng.Next(copies.Count)];
            given[row] = given.GetValueOrDefault(row) + 1;
            g.Add(EventCoin, -1);
            TaskStore.Of(req.Server, g.Player).Count(Task.T_Lottery_times, 1);
            string award = rows[row][6];
            g.Add(new[] { award.Substring(award.IndexOf('-') + 1).Split(',').Select(int.Parse).ToArray() });
            AddWinner(g, 1001 + rows.Take(row).Count(r => r[0] == rows[row][0]));
            req.Reply(new DrawRes { award = award });
        }

        void AddWinner(GoodsStore g, int prize)
        {
            winners.Insert(0, (new Winner { time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), name = g.Player.NickName, prize = prize }, g.Player.Pid));
            if (winners.Count > WinnersKept)
                winners.RemoveAt(WinnersKept);
        }
    }
}
