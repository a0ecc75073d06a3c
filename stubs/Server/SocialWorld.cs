// Stand-in for the game's servers: the social part's memory (friends, applications, profiles, clubs with their
// members, applicants, chat, red packets and dice, gifts, shares), one world a server, and the little-endian
// writer its answers use (DataInputStream reads them field by field, strings fixed-width UTF-8).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Utilities;

namespace BuYu.Server
{
    /// <summary>One player's friends, pending applications to them, blacklist, gifts and profile.</summary>
    public class Person
    {
        public readonly Player Player;
        public readonly HashSet<int> Friends = new HashSet<int>();
        public readonly HashSet<int> Black = new HashSet<int>();
        /// <summary>Applications to this player: applicant id -> the message they wrote.</summary>
        public readonly Dictionary<int, string> Applies = new Dictionary<int, string>();
        /// <summary>Friends this player gave gold to today.</summary>
        public readonly HashSet<int> GivenToday = new HashSet<int>();
        /// <summary>Gifts received, newest first: time (ms), prop id, count, giver.</summary>
        public readonly List<Gift> Gifts = new List<Gift>();
        public DateTime Day = DateTime.Now.Date;
        public int ShareTimes;
        public bool SharePacket;
        public int BirthDay = -1, Star, Marriage;
        public string Sign = string.Empty;
        public int Rolls, Changes, RoundChanges;
        public int[] Dice;

        public Person(Player player)
        {
            Player = player;
        }

        /// <summary>The daily counts start again on a new day.</summary>
        public void CheckDay()
        {
            if (Day == DateTime.Now.Date)
                return;
            Day = DateTime.Now.Date;
            GivenToday.Clear();
            ShareTimes = 0;
            SharePacket = false;
            Rolls = 0;
            Changes = 0;
        }
    }

    public class Gift
    {
        public long Time;
        public int PropId, Count;
        public Player From;
    }

    public class ClubMember
    {
        public Player Player;
        public int Position;            // 0 member, 1 vice, 2 chairman
        public int Today, Yesterday, Week;
        public DateTime Joined = DateTime.Now;
        public bool CheckedIn;
    }

    public class ChatLine
    {
        public int Index;
        public Player From;
        public string Content;
    }

    public class Club
    {
        public int Id;
        public string Name;
        public int Lv = 1, Flag = 1, JoinType, LvLimit, MaxCount = 30, ExtendNum;
        public string Note = string.Empty;
        public readonly List<ClubMember> Members = new List<ClubMember>();
        public readonly List<Player> Applicants = new List<Player>();
        public readonly List<ChatLine> Chat = new List<ChatLine>();
        /// <summary>Yesterday's packets left, the ones drawn (user id, money), and who contributed yesterday.</summary>
        public readonly List<int> Packets = new List<int>();
        public readonly List<int[]> Drawn = new List<int[]>();
        public readonly List<int> Fired = new List<int>();
        public int YesContribution;
        public DateTime Day = DateTime.Now.Date;

        public ClubMember Admin { get { return Members.FirstOrDefault(m => m.Position == 2) ?? Members.FirstOrDefault(); } }
        public int TodayContribution { get { return Members.Sum(m => m.Today); } }
        public ClubMember Member(int userId) { return Members.FirstOrDefault(m => m.Player.UserId == userId); }

        /// <summary>
        /// Closes the day: whoever contributed becomes able to draw, and the packets share out the given
        /// part (scale) of the day's contribution, one packet a contributor, each between min and max.
        /// </summary>
        public void EndDay(float scale, int min, int max, System.Random random)
        {
            YesContribution = TodayContribution;
            Fired.Clear();
            Fired.AddRange(Members.Where(m => m.Today > 0).Select(m => m.Player.UserId));
            Packets.Clear();
            Drawn.Clear();
            int pool = (int)(YesContribution * scale * 100);
            for (int i = 0; i < Fired.Count; i++)
            {
                int money = Math.Max(min * 100, Math.Min(max * 100, pool / Math.Max(1, Fired.Count - i) + random.Next(0, 50)));
                Packets.Add(money);
                pool = Math.Max(0, pool - money);
            }
            foreach (ClubMember m in Members)
            {
                m.Yesterday = m.Today;
                m.Today = 0;
                m.CheckedIn = false;
            }
            Day = DateTime.Now.Date;
        }
    }

    /// <summary>The social memory of one server.</summary>
    public class SocialWorld
    {
        static readonly ConditionalWeakTable<GameServer, SocialWorld> worlds = new ConditionalWeakTable<GameServer, SocialWorld>();

        readonly Dictionary<int, Person> people = new Dictionary<int, Person>();
        public readonly List<Club> Clubs = new List<Club>();
        public readonly System.Random Random = new System.Random();
        BY_ConfGameData tables;
        int nextClubId = 1001;
        int nextChat = 1;

        public static SocialWorld Of(GameServer server)
        {
            return worlds.GetValue(server, s => new SocialWorld());
        }

        /// <summary>The client's own club tables (FactionData's loaders).</summary>
        public BY_ConfGameData Tables
        {
            get
            {
                if (tables == null)
                {
                    tables = ScriptableObject.CreateInstance<BY_ConfGameData>();
                    FactionData.LoadConfig(new ConfFileReader(), tables);
                    FactionData.LoadConfig2(new ConfFileReader(), tables);
                }
                return tables;
            }
        }

        /// <summary>Ends the club's day (as midnight does): the packets of the tier the day's contributors reach.</summary>
        public void EndDay(Club club)
        {
            int fired = club.Members.Count(m => m.Today > 0);
            ClubRedPacketData tier = Tables.m_listClubRed.FirstOrDefault(t => t.memNumMin <= fired && t.memNumMax >= fired);
            club.EndDay(tier == null ? 0 : tier.redScale, tier == null ? 0 : (int)tier.RedMin, tier == null ? 0 : (int)tier.RedMax, Random);
        }

        public Person Of(Player player)
        {
            if (!people.TryGetValue(player.UserId, out Person person))
                people[player.UserId] = person = new Person(player);
            person.CheckDay();
            return person;
        }

        public Club ClubOf(Player player)
        {
            return Clubs.FirstOrDefault(c => c.Member(player.UserId) != null);
        }

        public Club Club(int id)
        {
            return Clubs.FirstOrDefault(c => c.Id == id);
        }

        public Club NewClub(Player admin, string name)
        {
            Club club = new Club { Id = nextClubId++, Name = name };
            club.Members.Add(new ClubMember { Player = admin, Position = 2 });
            Clubs.Add(club);
            return club;
        }

        public void Say(Club club, Player from, string content)
        {
            club.Chat.Add(new ChatLine { Index = nextChat++, From = from, Content = content });
        }
    }

    /// <summary>Little-endian replies, as DataInputStream reads them.</summary>
    static class Wire
    {
        public static byte[] Le(Action<BinaryWriter> write)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter w = new BinaryWriter(ms))
                    write(w);
                return ms.ToArray();
            }
        }

        /// <summary>A fixed-width UTF-8 string, zero padded.</summary>
        public static void Str(this BinaryWriter w, string text, int len)
        {
            byte[] bytes = new byte[len];
            byte[] str = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Array.Copy(str, bytes, Math.Min(len, str.Length));
            w.Write(bytes);
        }

        public static long Ms(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        /// <summary>When the player last logged in (java ms), as the lists show it.</summary>
        public static string LastSeen(Player p)
        {
            return Ms(p.LastLogin).ToString();
        }

        /// <summary>The usual list answer: result 0, the count, each item, then what follows the items.</summary>
        public static void ReplyList<T>(this HttpRequest req, ICollection<T> items, Action<BinaryWriter, T> write, Action<BinaryWriter> tail = null)
        {
            req.Reply(Le(x =>
            {
                x.Write(0);
                x.Write(items.Count);
                foreach (T item in items)
                    write(x, item);
                if (tail != null)
                    tail(x);
            }));
        }
    }
}
