// Stand-in for the game's servers: the matches' memory: each player's vigor, daily tickets and
// challenges, the grand prix's attempts, shots and points, the day's and week's scores of every match,
// one world a server. The tables are the client's own (DailyData, DailyMatchTimeData, GrandPrixData and
// BY_SpeedMatchProfile loaders).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Happy_BuYu.Daily;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.GrandPrix;
using UnityEngine;
using Utilities;

namespace BuYu.Server
{
    public enum MatchKind
    {
        None,
        Daily,
        GrandPrix,
        Fast,
    }

    /// <summary>What the match part keeps of one player.</summary>
    public class MatchPlayer
    {
        public int Vigor;
        /// <summary>When the vigor began to come back (it comes back a point every DailyData.recoverVigorTime).</summary>
        public DateTime VigorStart = DateTime.UtcNow;
        public int DailyTickets;
        /// <summary>Daily match number -> challenges made today.</summary>
        public readonly Dictionary<int, int> DailyTimes = new Dictionary<int, int>();
        public int GrandTimes, GrandShots, GrandToday, GrandWeek;
        public bool GrandDiamondGiven;
        public DateTime Day = DateTime.Now.Date;

        /// <summary>The challenge being played: its kind, match number, shots left and points.</summary>
        public MatchKind Kind;
        public int Race, Shots, Points;
        public Room Room;
        /// <summary>The quick match's stand-in opponents' points (the other 7 of its 8 seats), from entering its room, and the shots each has left.</summary>
        public int[] Rivals;
        public int RivalShots;

        /// <summary>The quick match rank: 1 + the stand-ins ahead of the player's points or level with them.</summary>
        public int FastRank()
        {
            return 1 + Rivals.Count(r => r >= Points);
        }
    }

    /// <summary>A score list (the best score of each player), highest first.</summary>
    public class Scores
    {
        readonly Dictionary<Player, int> best = new Dictionary<Player, int>();

        public void Add(Player player, int score)
        {
            if (!best.TryGetValue(player, out int old) || score > old)
                best[player] = score;
        }

        public List<KeyValuePair<Player, int>> Ranked()
        {
            return best.OrderByDescending(kv => kv.Value).ThenBy(kv => kv.Key.UserId).ToList();
        }

        /// <summary>1-based rank, 0 when the player has no score.</summary>
        public int RankOf(Player player)
        {
            return Ranked().FindIndex(kv => kv.Key == player) + 1;
        }

        public int ScoreOf(Player player)
        {
            return best.TryGetValue(player, out int s) ? s : 0;
        }
    }

    public class MatchWorld
    {
        static readonly ConditionalWeakTable<GameServer, MatchWorld> worlds = new ConditionalWeakTable<GameServer, MatchWorld>();

        public const int DailyShots = 10;
        public const int DailyTicketId = 511;

        static readonly ConditionalWeakTable<Player, MatchPlayer> players = new ConditionalWeakTable<Player, MatchPlayer>();
        /// <summary>Daily match number -> today's scores.</summary>
        readonly Dictionary<int, Scores> daily = new Dictionary<int, Scores>();
        Scores grandDay = new Scores(), grandWeek = new Scores();
        DateTime day = DateTime.Now.Date;

        public static MatchWorld Of(GameServer server)
        {
            return worlds.GetValue(server, s => new MatchWorld());
        }

        static MatchWorld()
        {
            BY_ConfGameData data = ScriptableObject.CreateInstance<BY_ConfGameData>();
            DailyData.LoadConfig(new ConfFileReader(), data);
            DailyMatchTimeData.LoadConfig(new ConfFileReader(), data);
            GrandPrixData.LoadConfig(new ConfFileReader(), data);
            DailyData.ParseConfig(data);
            DailyMatchTimeData.ParseConfig(data);
            GrandPrixData.ParseConfig(data);
            BY_SpeedMatchProfile.LoadConfig(new ConfFileReader(), data);
            BY_SpeedMatchProfile.ParseConfig(data);
        }

        public static MatchKind KindOf(int roomId)
        {
            return roomId == 5 ? MatchKind.Daily : roomId == 8 ? MatchKind.GrandPrix : roomId >= 9 && roomId <= 12 ? MatchKind.Fast : MatchKind.None;
        }

        /// <summary>The player's record (the tables are one for all servers); a new day clears the day's counts.</summary>
        public static MatchPlayer Of(Player player)
        {
            MatchPlayer m = players.GetValue(player, p => new MatchPlayer { Vigor = DailyData.recoverMaxVigorValue });
            if (m.Day != DateTime.Now.Date)
            {
                m.Day = DateTime.Now.Date;
                m.DailyTimes.Clear();
                m.GrandTimes = m.GrandShots = m.GrandToday = 0;
            }
            Recover(m);
            return m;
        }

        /// <summary>A new day starts the day's lists again, a new week (Monday) the week's.</summary>
        void CheckDay()
        {
            if (day == DateTime.Now.Date)
                return;
            if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
                grandWeek = new Scores();
            day = DateTime.Now.Date;
            daily.Clear();
            grandDay = new Scores();
        }

        public Scores GrandDay { get { CheckDay(); return grandDay; } }

        public Scores GrandWeek { get { CheckDay(); return grandWeek; } }

        /// <summary>The vigor that came back since VigorStart, a point a period, up to DailyData.recoverMaxVigorValue.</summary>
        static void Recover(MatchPlayer m)
        {
            TimeSpan period = TimeSpan.FromMilliseconds(DailyData.recoverVigorTime);
            if (m.Vigor >= DailyData.recoverMaxVigorValue || period <= TimeSpan.Zero)
            {
                m.VigorStart = DateTime.UtcNow;
                return;
            }
            int back = (int)((DateTime.UtcNow - m.VigorStart).Ticks / period.Ticks);
            m.Vigor = Math.Min(DailyData.recoverMaxVigorValue, m.Vigor + back);
            m.VigorStart += TimeSpan.FromTicks(period.Ticks * back);
        }

        public Scores DailyScores(int race)
        {
            CheckDay();
            if (!daily.TryGetValue(race, out Scores s))
                daily[race] = s = new Scores();
            return s;
        }

        /// <summary>The cost row (from, to, type, value, value2) of a daily match's attempt, or null (free).</summary>
        public static int[] DailyCost(int race, int attempt)
        {
            DailyMatchTimeData.DailyMatchTimeCof cof = DailyMatchTimeData.GetMatchDataByNum(race);
            return cof?.consumeItem?.FirstOrDefault(c => attempt >= c[0] && attempt <= c[1]);
        }

        /// <summary>The % a challenge adds to its score: UPGRADE_RATE for each challenge made before, up to MAX_UPGRADE_RATE.</summary>
        public static int AddRate(int times)
        {
            return Math.Min(Math.Max(0, times - 1) * DailyData.updateGradeRate, DailyData.max_upgradeRate);
        }
    }
}
