// Stand-in for the game's servers: the players (in memory) and the rooms, from the client's own tables
// under Assets/ (Games_Resource/BY/Common/config/roomCof.xml for the rooms and their fish,
// fishCof.xml for each fish's multiple and use type), read with the client's ConfFileReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Utilities;

namespace BuYu.Server
{
    public class Player
    {
        public int UserId;
        public string Token;
        public int GuestId;
        public string OpenId = string.Empty;
        /// <summary>The platform of the last log in (1 QQ, 2 WeChat, 3 guest).</summary>
        public int Pid;
        public string NickName;
        public int Money = 10000;
        public int Diamond = 100;
        public int Coupon;
        public int Level = 1;
        public int Exp;
        public int Vip;
        public byte Sex = 1;
        public bool IsNew = true;
        /// <summary>The gun level: the highest bet the player may use (unlocking in a room and the forge raise it).</summary>
        public int Bet = 1;
        /// <summary>The bet chosen in a room (0x60), up to the gun level.</summary>
        public int RoomBet = 1;
        /// <summary>Paid in total (cents) and month card days left: kept by the goods part's handlers.</summary>
        public int TotalInfull;
        public int MonthCardDays;
        /// <summary>True when the last log in was the first of its day.</summary>
        public bool TodayFirstLogin;
        public DateTime LastLogin;
        /// <summary>Prop id -> count.</summary>
        public readonly Dictionary<int, int> Props = new Dictionary<int, int>();

        static List<int> levelNeeds;

        /// <summary>
        /// Experience earned: past the level's need (the client's levelCof.xml) it carries into the next level,
        /// and at the top level it stops.
        /// </summary>
        public void AddExp(GameServer server, int exp)
        {
            levelNeeds ??= GoodsStore.Rows(server, "levelCof.xml").Select(f => int.Parse(f[0])).ToList();
            Exp += exp;
            while (Level - 1 < levelNeeds.Count && Exp > levelNeeds[Level - 1])
            {
                Exp -= levelNeeds[Level - 1];
                Level++;
            }
            if (Level - 1 >= levelNeeds.Count)
                Exp = 0;
        }
    }

    public class PlayerStore
    {
        readonly List<Player> players = new List<Player>();
        readonly Random random = new Random();
        int nextId = 100001;

        /// <summary>
        /// The player an open id or a guest id names; a new one for a new open id or guest id 0; null for
        /// a guest id this server never gave out.
        /// </summary>
        public Player Login(string openId, int guestId)
        {
            lock (players)
            {
                Player player = !string.IsNullOrEmpty(openId)
                    ? players.FirstOrDefault(p => p.OpenId == openId)
                    : players.FirstOrDefault(p => guestId != 0 && p.GuestId == guestId);
                if (player == null && string.IsNullOrEmpty(openId) && guestId != 0)
                    return null;
                if (player == null)
                {
                    player = new Player { UserId = nextId++, OpenId = openId ?? string.Empty };
                    player.GuestId = string.IsNullOrEmpty(openId) ? player.UserId : 0;
                    player.NickName = (string.IsNullOrEmpty(openId) ? "Guest" : "Player") + player.UserId;
                    players.Add(player);
                }
                else
                {
                    player.IsNew = false;
                }
                player.TodayFirstLogin = player.LastLogin.Date != DateTime.Now.Date;
                player.LastLogin = DateTime.Now;
                player.Token = random.Next(0x10000000, int.MaxValue).ToString("x8") + random.Next(0x10000000, int.MaxValue).ToString("x7");
                return player;
            }
        }

        /// <summary>Every player the server knows (a copy).</summary>
        public List<Player> All()
        {
            lock (players)
                return players.ToList();
        }

        public Player ById(int userId)
        {
            lock (players)
                return players.FirstOrDefault(p => p.UserId == userId);
        }

        /// <summary>The player whose id and current token these are, or null.</summary>
        public Player ByToken(int userId, string token)
        {
            Player player = ById(userId);
            return player != null && player.Token == token ? player : null;
        }
    }

    /// <summary>One row of the room table.</summary>
    public class RoomRow
    {
        public int RoomId;
        public string Name;
        public int MinBet;
        public int GoldMin;
        public int GoldMax;
        public bool Open;
        public List<int> FishTypes = new List<int>();
    }

    public class LiveFish
    {
        public int Uid;
        public int FishType;
        public int Multiple;
        public DateTime Born;
    }

    /// <summary>
    /// A table of a room in use: up to four seats, and fish that the room's timer brings in from the room's fish
    /// list (one every FishInterval, each gone after FishLife). A shot that hits a live fish kills it and
    /// pays the fish's multiple times the bet; the shot itself costs the bet.
    /// </summary>
    public class Room
    {
        public const int MaxSeats = 4;
        public static TimeSpan FishInterval = TimeSpan.FromSeconds(2);
        public static TimeSpan FishLife = TimeSpan.FromSeconds(30);

        public readonly RoomRow Row;
        /// <summary>The table chosen on the room list (from 1), which players share; 0 a table of one's own.</summary>
        public int Table;
        public readonly Session[] Seats = new Session[MaxSeats];
        public readonly Dictionary<int, LiveFish> Fish = new Dictionary<int, LiveFish>();
        readonly GameServer server;
        readonly Dictionary<int, int> multiples;
        Timer timer;
        int nextFishUid = 1;
        int nextFishIndex;

        /// <summary>Raised (under GameServer.Sync) when the timer brings a fish in, and when one leaves the room alive.</summary>
        public event Action<LiveFish> FishBorn;
        public event Action<LiveFish> FishGone;

        internal Room(GameServer server, RoomRow row, Dictionary<int, int> multiples)
        {
            this.server = server;
            Row = row;
            this.multiples = multiples;
        }

        internal void StartTimer()
        {
            timer = new Timer(_ => { lock (server.Sync) Tick(DateTime.UtcNow); }, null, FishInterval, FishInterval);
        }

        internal void StopTimer()
        {
            timer?.Dispose();
        }

        /// <summary>One timer step: fish past their life leave, and the next fish of the room's list comes in.</summary>
        public void Tick(DateTime now)
        {
            foreach (LiveFish gone in Fish.Values.Where(f => now - f.Born > FishLife).ToList())
            {
                Fish.Remove(gone.Uid);
                FishGone?.Invoke(gone);
            }
            if (Row.FishTypes.Count == 0 || Seats.All(s => s == null))
                return;
            Bring(now);
        }

        /// <summary>The next fish of the room's list comes in.</summary>
        public void Bring(DateTime now)
        {
            int type = Row.FishTypes[nextFishIndex++ % Row.FishTypes.Count];
            LiveFish fish = new LiveFish { Uid = nextFishUid++, FishType = type, Multiple = multiples.TryGetValue(type, out int m) ? m : 1, Born = now };
            Fish[fish.Uid] = fish;
            FishBorn?.Invoke(fish);
        }

        /// <summary>Seats a session (its wished seat if free, else the first free one); -1 when full.</summary>
        public int Seat(Session session, int wished)
        {
            int seat = Array.IndexOf(Seats, session);
            if (seat >= 0)
                return seat;
            seat = wished >= 0 && wished < MaxSeats && Seats[wished] == null ? wished : Array.IndexOf(Seats, null);
            if (seat < 0)
                return -1;
            Seats[seat] = session;
            session.Room = this;
            return seat;
        }

        public int SeatOf(Session session)
        {
            return Array.IndexOf(Seats, session);
        }

        public void Leave(Session session)
        {
            int seat = SeatOf(session);
            if (seat >= 0)
                Seats[seat] = null;
            session.Room = null;
        }

        /// <summary>
        /// A shot at a fish with the player's bet: the bet is paid, and when the fish is alive it dies and
        /// pays multiple x bet. Returns the pay (0 for a miss), or -1 when the player cannot pay the bet.
        /// </summary>
        public int Shoot(Player player, int fishUid, int bet)
        {
            if (bet <= 0 || player.Money < bet)
                return -1;
            player.Money -= bet;
            if (!Fish.TryGetValue(fishUid, out LiveFish fish))
                return 0;
            Fish.Remove(fishUid);
            int pay = fish.Multiple * bet;
            player.Money += pay;
            return pay;
        }

        /// <summary>To every seated session of this room's player on the given port.</summary>
        public void Broadcast(RoomPort port, int msgType, object[] parts)
        {
            foreach (Session seated in Seats.Where(s => s != null))
                foreach (Session session in server.SessionsOf(seated.Player, port))
                    session.Send(msgType, parts);
        }
    }

    /// <summary>The room table and the fish multiples and use types, and the rooms in use.</summary>
    public class RoomTable
    {
        public readonly List<RoomRow> Rows = new List<RoomRow>();
        public readonly Dictionary<int, int> Multiples = new Dictionary<int, int>();
        /// <summary>Fish type -> its use type (the last column: 0 a plain fish, BY_FishProfiles' mini-game fish 3 and 4).</summary>
        public readonly Dictionary<int, int> UseTypes = new Dictionary<int, int>();
        readonly List<Room> rooms = new List<Room>();

        public RoomTable(string dataPath)
        {
            string config = Path.Combine(dataPath, "Games_Resource", "BY", "Common", "config");
            foreach (List<string> f in Rows_(Path.Combine(config, "roomCof.xml"), 11))
                Rows.Add(new RoomRow
                {
                    RoomId = int.Parse(f[0]),
                    MinBet = int.Parse(f[2]),
                    GoldMin = int.Parse(f[4]),
                    GoldMax = int.Parse(f[5]),
                    FishTypes = f[6].Split('|', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList(),
                    Open = f[8] == "1",
                    Name = f[10],
                });
            foreach (List<string> f in Rows_(Path.Combine(config, "fishCof.xml"), 2))
            {
                Multiples[int.Parse(f[0])] = int.Parse(f[1]);
                UseTypes[int.Parse(f[0])] = f.Count > 22 ? int.Parse(f[22]) : 0;
            }
        }

        /// <summary>The table's [info] index_N rows (tab separated), as BY_RoomProfiles/BY_FishProfiles read them.</summary>
        static IEnumerable<List<string>> Rows_(string file, int minFields)
        {
            if (!File.Exists(file))
                yield break;
            ConfFileReader reader = new ConfFileReader();
            reader.LoadStr(File.ReadAllText(file));
            for (int i = 1; i <= 2000; i++)
            {
                string row = reader.GetString("info", "index_" + i, string.Empty);
                List<string> fields = row.Split('\t').ToList();
                if (fields.Count >= minFields)
                    yield return fields;
            }
        }

        /// <summary>
        /// A table of the room of that id for a player coming in: the chosen table (from 1) that is open, where
        /// the players who chose it sit together; else (table 0) a new one (its timer started) of the player's
        /// own, so players in the same room who did not choose a table never share seats or fish. The tables no
        /// session is at any more close. Null when the table has no such room.
        /// </summary>
        internal Room Get(GameServer server, int roomId, int table = 0)
        {
            RoomRow row = Rows.FirstOrDefault(r => r.RoomId == roomId);
            if (row == null)
                return null;
            List<Session> sessions = server.AllSessions();
            foreach (Room idle in rooms.Where(r => !sessions.Any(s => s.Room == r)).ToList())
            {
                idle.StopTimer();
                rooms.Remove(idle);
            }
            Room room = table > 0 ? rooms.FirstOrDefault(r => r.Row == row && r.Table == table) : null;
            if (room != null)
                return room;
            room = new Room(server, row, Multiples) { Table = table };
            rooms.Add(room);
            server.Handlers.OnRoomCreated(room);
            room.StartTimer();
            return room;
        }

        /// <summary>The players seated at that chosen table (from 1) of the room of that id.</summary>
        internal int Seated(int roomId, int table)
        {
            return rooms.Where(r => r.Row.RoomId == roomId && r.Table == table).Sum(r => r.Seats.Count(s => s != null));
        }

        internal void StopAll()
        {
            foreach (Room room in rooms)
                room.StopTimer();
        }
    }
}
