// Stand-in for the game's servers: the gold-miner game's lobby requests (BY_MinerNetSender 99-104,
// 176-179, 288, 291), answered from each player's miner state (energy, levels passed, best scores,
// miner props, match record), the player's friends (SocialWorld) and the client's own miner tables under Assets/. The double match itself
// is MinerMatchServer's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PokerCommon.Model.Msg;
using Utilities;

namespace BuYu.Server
{
    /// <summary>One player's miner record.</summary>
    public class MinerState
    {
        public int Energy;
        /// <summary>Java time (ms) the recovery count starts from.</summary>
        public long EnergyStart;
        public int MaxRound;
        public int MaxEnter;
        /// <summary>The level entered and not settled yet (0: none), and the add-time buys in it.</summary>
        public int InRound;
        public int AddTimeBought;
        public readonly Dictionary<int, int> Scores = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Props = new Dictionary<int, int>();
        public int PvpCount, PvpScore, PvpStreak, PvpWins;

        public int Stars(MinerTables tables)
        {
            return Scores.Sum(s => tables.StarsOf(s.Key, s.Value));
        }
    }

    /// <summary>The miner tables the server needs, read with the client's ConfFileReader.</summary>
    public class MinerTables
    {
        public readonly List<List<string>> Levels, Store, AddTime, DoubleFish, DoublePoints, DoubleObstacles, Streak, Rewards;
        public readonly int MaxEnergy, RecoverMinutes, MatchReward;
        /// <summary>The week days (0 Sunday) the double match pays gold on, and fish coin on.</summary>
        public readonly int[] GoldCycle, FishCycle;

        public MinerTables(string dataPath)
        {
            Levels = Rows(dataPath, "minerLevelCof.xml", "minerLevelCof");
            Store = Rows(dataPath, "minerStoreCof.xml", "minerStoreCof");
            AddTime = Rows(dataPath, "minerEndAddTimeCof.xml", "minerEndAddTimeCof");
            DoubleFish = Rows(dataPath, "minerDoubleFishCof.xml", "info");
            DoublePoints = Rows(dataPath, "minerDoubleFishPointCof.xml", "info");
            DoubleObstacles = Rows(dataPath, "minerDoubleObstacleCof.xml", "info");
            Streak = Rows(dataPath, "minerDoubleWinningStreakIntegral.xml", "info");
            Rewards = Rows(dataPath, "minerDoubleRewardsPayment.xml", "info");
            ConfFileReader rewards = Reader(dataPath, "minerDoubleRewardsPayment.xml");
            GoldCycle = Ints(rewards.GetString("param", "goldCycle", string.Empty));
            FishCycle = Ints(rewards.GetString("param", "fishCycle", string.Empty));
            ConfFileReader other = Reader(dataPath, "minerOtherCof.xml");
            MaxEnergy = other.GetInt("minerOtherCof", "maxEnergy", 30);
            RecoverMinutes = other.GetInt("minerOtherCof", "recoverEnergy", 10);
            MatchReward = Ints(Rows(dataPath, "minerDoubleMatchLevelConf.xml", "info")[0][5])[0];
        }

        static ConfFileReader Reader(string dataPath, string file)
        {
            ConfFileReader reader = new ConfFileReader();
            reader.Load(File.ReadAllBytes(Path.Combine(dataPath, "Games_Resource", "BY", "Common", "config", file)));
            return reader;
        }

        static List<List<string>> Rows(string dataPath, string file, string section)
        {
            ConfFileReader reader = Reader(dataPath, file);
            List<List<string>> rows = new List<List<string>>();
            for (int i = 1; i <= 1000; i++)
            {
                string row = reader.GetString(section, "index_" + i, string.Empty);
                if (row.Length > 0)
                    rows.Add(row.Split('\t').ToList());
            }
            return rows;
        }

        public static int[] Ints(string list)
        {
            return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }

        public List<string> Level(int num)
        {
            return Levels.FirstOrDefault(r => int.Parse(r[0]) == num);
        }

        /// <summary>How many of the level's star thresholds the score reaches.</summary>
        public int StarsOf(int level, int score)
        {
            List<string> row = Level(level);
            return row == null ? 0 : Ints(row[3]).Count(t => score >= t);
        }
    }

    public class MinerServerPart : IServerPart
    {
        const int GET_INFO = 99, RECOVER_ENERGY = 100, ENTER_ROUND = 101, PASS_ROUND = 102, EXIT_ROUND = 103, BUY_PROPS = 104,
            GET_FRIEND_RANK = 176, GET_ROUNDINFO = 177, ADD_TIME = 178, GET_FRIEND = 179, MATCH_SERVERINFO = 288, DOUBLE_DATA = 291;
        const int TOKEN_EXPIRY = 97, REFUSED = 1;
        /// <summary>A new player's prop: one add-time (minerPropCof's one prop used by a tap in the level), the prop the classic
        /// teach has it choose and use on level 2 (UI_ClassicMinerTeach steps 6 and 9); the client takes props from GET_INFO only.</summary>
        const int FIRST_PROP = 902;

        static readonly Dictionary<GameServer, MinerTables> tables = new Dictionary<GameServer, MinerTables>();
        static readonly Dictionary<Player, MinerState> states = new Dictionary<Player, MinerState>();

        public void Register(HandlerRegistry r)
        {
            r.Http(GET_INFO, Miner(Info));
            r.Http(RECOVER_ENERGY, Miner((req, t, s) => req.Reply(Le(w => { w.Write(0); w.Write(s.Energy); w.Write(s.EnergyStart); }))));
            r.Http(ENTER_ROUND, Miner(Enter));
            r.Http(PASS_ROUND, Miner(Pass));
            r.Http(EXIT_ROUND, Miner((req, t, s) => { s.InRound = 0; req.Reply(Le(w => w.Write(0))); }));
            r.Http(BUY_PROPS, Miner(Buy));
            r.Http(GET_FRIEND_RANK, Miner(FriendRank));
            r.Http(GET_FRIEND, Miner(FriendInfo));
            r.Http(GET_ROUNDINFO, Miner(RoundScores));
            r.Http(ADD_TIME, Miner(AddTime));
            r.Http(MATCH_SERVERINFO, Miner(MatchServer));
            r.Http(DOUBLE_DATA, Miner((req, t, s) => req.Reply(Le(w => { w.Write(0); w.Write(s.PvpCount); w.Write(s.PvpScore); w.Write(s.PvpStreak); }))));
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static MinerTables Tables(GameServer server)
        {
            lock (tables)
            {
                if (!tables.TryGetValue(server, out MinerTables t))
                    tables[server] = t = new MinerTables(server.Settings.DataPath);
                return t;
            }
        }

        /// <summary>A new log in of the account ends the level it was in: a quit during a level sends no EXIT_ROUND.</summary>
        public static void EndRound(Player player)
        {
            lock (states)
                if (states.TryGetValue(player, out MinerState s))
                    s.InRound = 0;
        }

        /// <summary>The player's miner record, with the energy recovered since its start time.</summary>
        public static MinerState State(Player player, MinerTables t)
        {
            lock (states)
            {
                if (!states.TryGetValue(player, out MinerState s))
                    states[player] = s = new MinerState { Energy = t.MaxEnergy, EnergyStart = Now(), Props = { [FIRST_PROP] = 1 } };
                long step = t.RecoverMinutes * 60000L;
                if (s.Energy >= t.MaxEnergy)
                    s.EnergyStart = Now();
                else if (step > 0)
                {
                    long gained = (Now() - s.EnergyStart) / step;
                    s.Energy = (int)Math.Min(t.MaxEnergy, s.Energy + gained);
                    s.EnergyStart += gained * step;
                }
                return s;
            }
        }

        static Action<HttpRequest> Miner(Action<HttpRequest, MinerTables, MinerState> handler)
        {
            return req =>
            {
                if (req.Player == null)
                {
                    req.Error(TOKEN_EXPIRY, "token expired");
                    return;
                }
                MinerTables t = Tables(req.Server);
                handler(req, t, State(req.Player, t));
            };
        }

        /// <summary>Little-endian bytes, as XConvert packs and DataInputStream.ReadInt reads.</summary>
        public static byte[] Le(Action<BinaryWriter> write)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                write(w);
                w.Flush();
                return ms.ToArray();
            }
        }

        static void Fixed(BinaryWriter w, string text, int len)
        {
            byte[] bytes = new byte[len];
            byte[] str = Encoding.UTF8.GetBytes(text);
            Array.Copy(str, bytes, Math.Min(len, str.Length));
            w.Write(bytes);
        }

        /// <summary>The request's fields after its LBMsgHeadDef.</summary>
        class Fields
        {
            readonly byte[] body;
            int index = XConvert.GetObjectSize<LBMsgHeadDef>();

            public Fields(HttpRequest req)
            {
                body = req.Body;
            }

            public int Int()
            {
                return XConvert.ToObject<int>(body, ref index);
            }

            public string Str(int len)
            {
                int end = index;
                while (end < index + len && end < body.Length && body[end] != 0)
                    end++;
                string text = end > index ? Encoding.UTF8.GetString(body, index, end - index) : string.Empty;
                index += len;
                return text;
            }
        }

        /// <summary>Id,count pairs joined by '|' (UI_RightActiveProp.UsePropListToStr).</summary>
        static IEnumerable<int[]> Pairs(string list)
        {
            return list.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(MinerTables.Ints).Where(p => p.Length == 2);
        }

        static void Info(HttpRequest req, MinerTables t, MinerState s)
        {
            List<KeyValuePair<int, int>> props = s.Props.Where(p => p.Value > 0).ToList();
            req.Reply(Le(w =>
            {
                w.Write(0);
                w.Write(s.Energy);
                w.Write(s.MaxRound);
                w.Write(s.EnergyStart);
                w.Write(s.Stars(t));
                w.Write((byte)props.Count);
                foreach (KeyValuePair<int, int> p in props)
                {
                    w.Write(p.Key);
                    w.Write(p.Value);
                }
                w.Write(s.MaxEnter);
                w.Write(s.PvpCount);
                w.Write(s.PvpScore);
                w.Write(s.PvpStreak);
            }));
        }

        static void Enter(HttpRequest req, MinerTables t, MinerState s)
        {
            int num = new Fields(req).Int();
            List<string> level = t.Level(num);
            if (s.InRound > 0)
                req.Error(REFUSED, "已经进入关卡" + s.InRound);
            else if (level == null || num - 1 > s.MaxRound)
                req.Error(REFUSED, "关卡未开放");
            else if (s.Energy < int.Parse(level[4]))
                req.Error(REFUSED, "体力不足");
            else
            {
                if (s.Energy >= t.MaxEnergy)
                    s.EnergyStart = Now();
                s.Energy -= int.Parse(level[4]);
                s.InRound = num;
                s.AddTimeBought = 0;
                s.MaxEnter = Math.Max(s.MaxEnter, num);
                req.Reply(Le(w => w.Write(0)));
            }
        }

        /// <summary>Settles the round: the props used and found, a best score when it earns a star, and on a first pass the
        /// award of the level it reaches (its row's column 22, the chest's goods: id,count|...), paid and sent for the map.</summary>
        static void Pass(HttpRequest req, MinerTables t, MinerState s)
        {
            Fields f = new Fields(req);
            int score = f.Int();
            string consumed = f.Str(ConstLen.LEN_128);
            f.Str(ConstLen.LEN_512);
            string found = f.Str(ConstLen.LEN_128);
            if (s.InRound == 0)
            {
                req.Error(REFUSED, "请先进入关卡");
                return;
            }
            foreach (int[] p in Pairs(consumed))
                s.Props[p[0]] = Math.Max(0, (s.Props.TryGetValue(p[0], out int n) ? n : 0) - p[1]);
            foreach (int[] p in Pairs(found))
                s.Props[p[0]] = (s.Props.TryGetValue(p[0], out int n) ? n : 0) + p[1];
            string award = string.Empty;
            if (t.StarsOf(s.InRound, score) > 0)
            {
                List<string> reached = s.InRound > s.MaxRound ? t.Level(s.InRound + 1) : null;
                if (reached != null && reached.Count > 22 && reached[22] != "0")
                {
                    award = reached[22];
                    foreach (int[] p in Pairs(award))
                        GoodsStore.Of(req.Player).Add(p[0], p[1]);
                }
                s.MaxRound = Math.Max(s.MaxRound, s.InRound);
                s.Scores[s.InRound] = Math.Max(score, s.Scores.TryGetValue(s.InRound, out int best) ? best : 0);
            }
            s.InRound = 0;
            req.Reply(Le(w =>
            {
                w.Write(0);
                w.Write((byte)0);
                Fixed(w, string.Empty, ConstLen.LEN_256);
                Fixed(w, award, ConstLen.LEN_64);
            }));
        }

        /// <summary>Takes the price (1 diamonds, 2 coupons) and gives the store row's prop or energy.</summary>
        static void Buy(HttpRequest req, MinerTables t, MinerState s)
        {
            int num = new Fields(req).Int();
            List<string> row = t.Store.FirstOrDefault(r => int.Parse(r[0]) == num);
            if (row == null)
            {
                req.Error(REFUSED, "商品不存在");
                return;
            }
            int[] items = MinerTables.Ints(row[3]), price = MinerTables.Ints(row[4]);
            if (!Pay(req.Player, price))
            {
                req.Error(REFUSED, "余额不足");
                return;
            }
            if (row[2] == "2")
                s.Energy += items[1];
            else
                s.Props[items[0]] = (s.Props.TryGetValue(items[0], out int n) ? n : 0) + items[1];
            req.Reply(Le(w => w.Write(0)));
        }

        static bool Pay(Player player, int[] price)
        {
            if (price[0] == 1 && player.Diamond >= price[1])
                player.Diamond -= price[1];
            else if (price[0] == 2 && player.Coupon >= price[1])
                player.Coupon -= price[1];
            else
                return false;
            return true;
        }

        /// <summary>The best scores of one area's levels (100 levels an area), comma separated.</summary>
        static void RoundScores(HttpRequest req, MinerTables t, MinerState s)
        {
            int area = new Fields(req).Int();
            IEnumerable<int> scores = t.Levels.Skip((area - 1) * 100).Take(100)
                .Select(r => s.Scores.TryGetValue(int.Parse(r[0]), out int v) ? v : 0);
            req.Reply(Le(w =>
            {
                w.Write(0);
                Fixed(w, string.Join(",", scores), ConstLen.LEN_512);
            }));
        }

        /// <summary>The player's friends as the social part keeps them (SocialWorld): per friend its id, its best
        /// score in the level asked and the last level it passed.</summary>
        static void FriendRank(HttpRequest req, MinerTables t, MinerState s)
        {
            int level = new Fields(req).Int();
            List<Player> friends = SocialWorld.Of(req.Server).Of(req.Player).Friends
                .Select(id => req.Server.Players.ById(id)).Where(p => p != null).ToList();
            req.Reply(Le(w =>
            {
                w.Write(0);
                w.Write(friends.Count);
                foreach (Player friend in friends)
                {
                    MinerState f = State(friend, t);
                    w.Write(friend.UserId);
                    w.Write(f.Scores.TryGetValue(level, out int score) ? score : 0);
                    w.Write(f.MaxRound);
                }
            }));
        }

        /// <summary>The players of the comma-separated ids: id, 32-byte name, level, sex, 256-byte head url.</summary>
        static void FriendInfo(HttpRequest req, MinerTables t, MinerState s)
        {
            List<Player> players = MinerTables.Ints(new Fields(req).Str(ConstLen.LEN_64))
                .Select(id => req.Server.Players.ById(id)).Where(p => p != null).ToList();
            req.Reply(Le(w =>
            {
                w.Write(0);
                w.Write(players.Count);
                foreach (Player p in players)
                {
                    w.Write(p.UserId);
                    Fixed(w, p.NickName ?? string.Empty, 32);
                    w.Write(p.Level);
                    w.Write((int)p.Sex);
                    Fixed(w, string.Empty, ConstLen.LEN_256);
                }
            }));
        }

        /// <summary>Buys extra time in the running round at the add-time table's price for this buy.</summary>
        static void AddTime(HttpRequest req, MinerTables t, MinerState s)
        {
            int count = s.AddTimeBought + 1;
            List<string> row = t.AddTime.FirstOrDefault(r => count >= int.Parse(r[1]) && count <= int.Parse(r[2])) ?? t.AddTime.Last();
            if (s.InRound == 0)
                req.Error(REFUSED, "请先进入关卡");
            else if (!Pay(req.Player, MinerTables.Ints(row[4])))
                req.Error(REFUSED, "余额不足");
            else
            {
                s.AddTimeBought = count;
                req.Reply(Le(w => w.Write(0)));
            }
        }

        /// <summary>The match server's address (one, on this machine), twice: normal and free-flow.</summary>
        static void MatchServer(HttpRequest req, MinerTables t, MinerState s)
        {
            int port = MinerMatchServer.For(req.Server).Port;
            req.Reply(Le(w =>
            {
                w.Write(0);
                w.Write(1);
                Fixed(w, req.Server.Settings.Ip, 48);
                w.Write(port);
                w.Write(100);
                w.Write(MinerMatchServer.For(req.Server).Playing);
                Fixed(w, req.Server.Settings.Ip, 48);
                w.Write(port);
            }));
        }
    }
}
