// Stand-in for the game's servers: the aquarium's answers (each player's tank and storage, fish coin,
// food and medicine, the shop and its card exchange, expansions, feeding, curing, moving, growing and
// releasing fish, furniture places, selling furniture and items, scene items, names, visiting and helping a
// friend's tank, its visit records, players to befriend, the guide NPC's fish, the awards) through the handler
// registry (see HandlerRegistry.cs). Each player's aquarium lives in memory (AquariumStore.Of); fish, shop,
// tank, item, furniture and NPC rows come from the client's own tables under
// Assets/Games_Resource/BY/Common/config (aquarium*.xml), read with the client's row classes.
// A fish is hungry as soon as it arrives and again each production interval after it eats; it falls sick
// illSpeedRate of an interval after it arrived or was cured. Times go out as whole seconds (java time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Utilities;

namespace BuYu.Server
{
    public class AquaFish
    {
        public int Id;
        public AQ_FishCof Cof;
        public string Name = string.Empty;
        public int FeedCount;
        public long Enter, Produce, Sick, Steal;
        public int StealCount;
        public bool InTank;
    }

    public class AquaFuniture
    {
        public int Id;
        public int Num;
        public bool InTank;
        public float X, Depth, Scale = 1;
        public bool Turn;
    }

    /// <summary>One player's aquarium as the server keeps it.</summary>
    public class Aquarium
    {
        public int FishCoin = 200;
        public int Dilatation;
        public int Scene;
        /// <summary>Bit n: the award of type n is taken (type 2, the login streak's, also sets bit 3).</summary>
        public int AwardState;
        public int HelpCount;
        public bool Notice;
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        public readonly List<AquaFish> Fish = new List<AquaFish>();
        public readonly List<AquaFuniture> Funitures = new List<AquaFuniture>();
        /// <summary>Who visited the tank, latest first, and what friends did in it (time, who, help way).</summary>
        public readonly List<Player> Visitors = new List<Player>();
        public readonly List<Tuple<long, Player, int>> Records = new List<Tuple<long, Player, int>>();
        int nextId = 1;

        public int NewId()
        {
            return nextId++;
        }

        public int Item(int num)
        {
            int count;
            Items.TryGetValue(num, out count);
            return count;
        }

        public IEnumerable<AquaFish> Tank { get { return Fish.Where(f => f.InTank); } }
    }

    /// <summary>The aquarium tables the server needs and every player's aquarium.</summary>
    public class AquariumStore
    {
        static readonly Dictionary<GameServer, AquariumStore> stores = new Dictionary<GameServer, AquariumStore>();

        public readonly List<AQ_FishCof> FishRows = new List<AQ_FishCof>();
        public readonly List<AQ_ShopCof> ShopRows = new List<AQ_ShopCof>();
        public readonly List<AQ_Upgrade> BoxRows = new List<AQ_Upgrade>();
        public readonly List<AQ_ItemCof> ItemRows = new List<AQ_ItemCof>();
        public readonly List<AQ_FunitureCof> FunitureRows = new List<AQ_FunitureCof>();
        public readonly AQ_NpcCof Npc = new AQ_NpcCof();
        public float IllRate;
        public int AssistCeiling;
        public int[][] InitItems;
        public int[][] FriendAward;
        readonly Dictionary<Player, Aquarium> aquariums = new Dictionary<Player, Aquarium>();

        AquariumStore(GameServer server)
        {
            FishRows.AddRange(Table(server, "aquariumFish.xml", "fishdata").Select(f => { AQ_FishCof c = new AQ_FishCof(); c.Init(f); return c; }));
            ShopRows.AddRange(Table(server, "aquariumShop.xml", "shopdata").Select(f => { AQ_ShopCof c = new AQ_ShopCof(); c.Init(f); return c; }));
            BoxRows.AddRange(Table(server, "aquariumBox.xml", "boxdata").Select(f => { AQ_Upgrade c = new AQ_Upgrade(); c.Init(f); return c; }));
            ItemRows.AddRange(Table(server, "aquariumItem.xml", "aquariumItem").Select(f => { AQ_ItemCof c = new AQ_ItemCof(); c.Init(f); return c; }));
            FunitureRows.AddRange(Table(server, "aquariumFuniture.xml", "aquariumFuniture").Select(f => { AQ_FunitureCof c = new AQ_FunitureCof(); c.Init(f); return c; }));
            Npc.Init(Table(server, "aquariumNpc.xml", "aquariumNpc").Select(f => f[1]).ToList());
            ConfFileReader conf = new ConfFileReader();
            conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "aquariumCof.xml")));
            IllRate = float.Parse(conf.GetString("basedata", "illSpeedRate", "0.3"));
            AssistCeiling = int.Parse(conf.GetString("basedata", "assistCeiling", "10"));
            InitItems = Pairs(conf.GetString("basedata", "initialItem", string.Empty));
            FriendAward = Pairs(conf.GetString("basedata", "giveItem", string.Empty));
        }

        static IEnumerable<List<string>> Table(GameServer server, string file, string section)
        {
            ConfFileReader conf = new ConfFileReader();
            conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, file)));
            return TaskStore.Rows(conf, section, "index_").ToList();
        }

        /// <summary>"a,b|c,d" as {a,b},{c,d}.</summary>
        public static int[][] Pairs(string text)
        {
            return text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(',').Select(int.Parse).ToArray()).ToArray();
        }

        public static AquariumStore Of(GameServer server)
        {
            lock (stores)
            {
                AquariumStore store;
                if (!stores.TryGetValue(server, out store))
                    stores[server] = store = new AquariumStore(server);
                return store;
            }
        }

        /// <summary>The player's aquarium; a new one holds the first food and medicine.</summary>
        public Aquarium Of(Player player)
        {
            Aquarium aq;
            if (!aquariums.TryGetValue(player, out aq))
            {
                aquariums[player] = aq = new Aquarium();
                foreach (int[] item in InitItems)
                    aq.Items[item[0]] = item[1];
            }
            return aq;
        }

        public AQ_FishCof Fish(int num)
        {
            return FishRows.First(c => c.num == num);
        }

        /// <summary>The tank's population limit (the client's rule, AQ_UpgradeData.GetPopulationMax).</summary>
        public int Capacity(Aquarium aq, int level)
        {
            for (int i = 0; i < BoxRows.Count; i++)
            {
                if (aq.Dilatation < BoxRows[i].expandCount)
                    return BoxRows[i > 0 ? i - 1 : 0].roleMax;
                if (level <= BoxRows[i].lv)
                    return BoxRows[i].roleMax;
            }
            return BoxRows[BoxRows.Count - 1].roleMax;
        }

        /// <summary>A new fish of that stage: hungry at once, sick after illSpeedRate of its interval.</summary>
        public AquaFish NewFish(Aquarium aq, int num, bool inTank, long now)
        {
            AquaFish fish = new AquaFish { Id = aq.NewId(), Cof = Fish(num), InTank = inTank, Enter = now, Produce = now };
            fish.Sick = now + IllDelay(fish);
            aq.Fish.Add(fish);
            return fish;
        }

        public long Interval(AquaFish fish)
        {
            return fish.Cof.productionTime * 60L;
        }

        public long IllDelay(AquaFish fish)
        {
            return Math.Max(1, (long)(Interval(fish) * IllRate));
        }
    }

    class AquariumServerPart : IServerPart
    {
        /// <summary>How many furniture the tank holds (AQ_HelperUI shows the same 10).</summary>
        const int TANK_FUNITURES = 10;

        public void Register(HandlerRegistry r)
        {
            r.Http(160, Of((req, s, aq, me) => req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(aq.FishCoin);
                x.Write(aq.Dilatation);
                x.Write(aq.Scene);
                x.Write((byte)0);
                x.Write(aq.AwardState);
                x.Write(aq.HelpCount);
                x.Write((byte)(aq.Notice ? 1 : 0));
                WriteFishes(x, aq.Tank.ToList());
            }))));
            r.Http(166, Of((req, s, aq, me) =>
            {
                int type = SocialServerPart.Int(req, 0);
                req.Reply(Wire.Le(x =>
                {
                    x.Write(0);
                    x.Write(type);
                    WriteFishes(x, aq.Fish.Where(f => f.InTank == (type == 1)).ToList());
                }));
            }));
            r.Http(258, Of((req, s, aq, me) =>
            {
                int type = SocialServerPart.Int(req, 0);
                req.Reply(Wire.Le(x =>
                {
                    x.Write(0);
                    x.Write(type);
                    WriteFunitures(x, aq.Funitures.Where(f => f.InTank == (type == 1)).ToList(), type == 1, false);
                }));
            }));
            r.Http(259, Of((req, s, aq, me) => req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(aq.Items.Count);
                foreach (KeyValuePair<int, int> item in aq.Items)
                {
                    x.Write(item.Key);
                    x.Write(item.Value);
                }
            }))));
            r.Http(290, Of((req, s, aq, me) => Award(req, s, aq, me, SocialServerPart.Int(req, 0))));
            r.Http(304, Of((req, s, aq, me) => req.Reply(0)));
            r.Http(165, Of((req, s, aq, me) => Buy(req, s, aq, me)));
            r.Http(163, Of((req, s, aq, me) => Eat(req, s, aq, me, SocialServerPart.Int(req, 0))));
            r.Http(164, Of((req, s, aq, me) => Expand(req, s, aq, me)));
            r.Http(260, Of((req, s, aq, me) => UseItem(req, aq, 2201, () => req.Reply(0, 2201, aq.Item(2201)))));
            r.Http(261, Of((req, s, aq, me) => UseItem(req, aq, 2211, () => req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(2211);
                x.Write(aq.Item(2211));
                List<AquaFish> cured = Cure(s, aq.Tank);
                x.Write((byte)cured.Count);
                foreach (AquaFish fish in cured)
                    WriteTimes(x, fish);
            })))));
            r.Http(173, Of((req, s, aq, me) =>
            {
                AquaFish fish = aq.Fish.First(f => f.Id == SocialServerPart.Int(req, 0));
                fish.Name = SocialServerPart.Str(req, 4, 32);
                req.Reply(Wire.Le(x =>
                {
                    x.Write(0);
                    x.Write(fish.Id);
                    x.Str(fish.Name, 32);
                }));
            }));
            r.Http(256, Of((req, s, aq, me) => PlaceFuniture(req, aq, SocialServerPart.Int(req, 0), SocialServerPart.Int(req, 1))));
            r.Http(257, Of((req, s, aq, me) => MoveFuniture(req, aq)));
            r.Http(305, Of((req, s, aq, me) => req.Reply(0, aq.FishCoin)));
            r.Http(169, Of((req, s, aq, me) => FriendInfo(req, s, me, SocialServerPart.Int(req, 0))));
            r.Http(263, Of((req, s, aq, me) => req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                WriteFunitures(x, FriendOf(req, s, SocialServerPart.Int(req, 0)).Funitures.Where(f => f.InTank).ToList(), true, true);
            }))));
            r.Http(167, Of((req, s, aq, me) => HelpFriend(req, s, aq, me)));
            r.Http(289, Of((req, s, aq, me) => HelpNpc(req, aq, SocialServerPart.Int(req, 0))));
            r.Http(308, Of((req, s, aq, me) => Steal(req, s, aq, me, SocialServerPart.Int(req, 0), SocialServerPart.Int(req, 1))));
            r.Http(161, Of((req, s, aq, me) => Exchange(req, s, aq, me, SocialServerPart.Int(req, 0))));
            r.Http(162, Of((req, s, aq, me) => MoveFish(req, s, aq, me, SocialServerPart.Int(req, 0), SocialServerPart.Int(req, 1))));
            r.Http(168, Of((req, s, aq, me) => UpLevel(req, s, aq, me, SocialServerPart.Int(req, 0), SocialServerPart.Int(req, 1))));
            r.Http(170, Of((req, s, aq, me) => Release(req, aq, me, SocialServerPart.Int(req, 0))));
            r.Http(171, Of((req, s, aq, me) => Visits(req, aq, me)));
            r.Http(172, Of((req, s, aq, me) => Recommend(req, me)));
            r.Http(262, Of((req, s, aq, me) =>
            {
                AquaFuniture f = aq.Funitures.First(x => x.Id == SocialServerPart.Int(req, 0));
                aq.Funitures.Remove(f);
                int[] price = s.FunitureRows.First(c => c.num == f.Num).sellPrices;
                Credit(aq, me, price[0], price[1]);
                req.Reply(0, f.Id, aq.FishCoin);
            }));
            r.Http(264, Of((req, s, aq, me) =>
            {
                int num = SocialServerPart.Int(req, 0), count = Math.Min(SocialServerPart.Int(req, 1), aq.Item(num));
                aq.Items[num] = aq.Item(num) - count;
                int[] price = s.ItemRows.First(c => c.num == num).sellPrices;
                Credit(aq, me, price[0], price[1] * count);
                req.Reply(0, num, aq.Item(num), aq.FishCoin);
            }));
            r.Http(265, Of((req, s, aq, me) => NpcInfo(req, s)));
            r.Http(306, Of((req, s, aq, me) => UseSceneItem(req, s, aq, SocialServerPart.Int(req, 0))));
            r.Http(307, Of((req, s, aq, me) =>
            {
                aq.Scene = 0;
                req.Reply(0);
            }));
        }

        /// <summary>A handler for a logged-in player: the tables and the player's aquarium.</summary>
        static Action<HttpRequest> Of(Action<HttpRequest, AquariumStore, Aquarium, Player> handler)
        {
            return req =>
            {
                if (req.Player == null)
                {
                    req.Error(1, "token expired");
                    return;
                }
                AquariumStore store = AquariumStore.Of(req.Server);
                handler(req, store, store.Of(req.Player), req.Player);
            };
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>A count, then per fish: id, stage, 32-byte name, feed count, enter, produce and sick times.</summary>
        static void WriteFishes(BinaryWriter x, List<AquaFish> fishes)
        {
            x.Write(fishes.Count);
            foreach (AquaFish fish in fishes)
                WriteFish(x, fish);
        }

        static void WriteFish(BinaryWriter x, AquaFish fish)
        {
            x.Write(fish.Id);
            x.Write(fish.Cof.num);
            x.Str(fish.Name, 32);
            x.Write(fish.FeedCount);
            x.Write((int)fish.Enter);
            x.Write((int)fish.Produce);
            x.Write((int)fish.Sick);
        }

        static void WriteTimes(BinaryWriter x, AquaFish fish)
        {
            x.Write(fish.Id);
            x.Write((int)fish.Enter);
            x.Write((int)fish.Produce);
            x.Write((int)fish.Sick);
        }

        /// <summary>A count, then per furniture its id and number, and in the tank its place, scale and flip.</summary>
        static void WriteFunitures(BinaryWriter x, List<AquaFuniture> funitures, bool withPlace, bool flipAsByte)
        {
            x.Write(funitures.Count);
            foreach (AquaFuniture f in funitures)
            {
                x.Write(f.Id);
                x.Write(f.Num);
                if (!withPlace)
                    continue;
                x.Write(f.X);
                x.Write(f.Depth);
                x.Write(f.Scale);
                x.Write((byte)(f.Turn ? 1 : 0));
            }
        }

        static void Award(HttpRequest req, AquariumStore s, Aquarium aq, Player me, int type)
        {
            int[][] awards = type == 1 ? s.FriendAward : new[] { new[] { 6, 100 } };
            if ((aq.AwardState >> type & 1) == 1)
                awards = new int[0][];
            aq.AwardState |= 1 << type;
            if (type == 2)
                aq.AwardState |= 1 << 3;
            foreach (int[] award in awards)
                Credit(aq, me, award[0], award[1]);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(type);
                x.Write(aq.AwardState);
                x.Write(awards.Length);
                foreach (int[] award in awards)
                {
                    x.Write(award[0]);
                    x.Write(award[1]);
                }
            }));
        }

        /// <summary>Goods given: 6 fish coin, 0 gold, 1 diamonds, else a prop.</summary>
        internal static void Credit(Aquarium aq, Player me, int id, int count)
        {
            if (id == 6)
                aq.FishCoin += count;
            else if (id == 0)
                me.Money += count;
            else if (id == 1)
                me.Diamond += count;
            else
                me.Props[id] = (me.Props.TryGetValue(id, out int n) ? n : 0) + count;
        }

        /// <summary>Pays price goods: 1 diamonds, 2 coupons, 6 fish coin; false when short.</summary>
        static bool Pay(Aquarium aq, Player me, int type, int count)
        {
            ref int purse = ref aq.FishCoin;
            if (type == 1)
                purse = ref me.Diamond;
            else if (type == 2)
                purse = ref me.Coupon;
            if (purse < count)
                return false;
            purse -= count;
            return true;
        }

        /// <summary>
        /// 165: the shop row, the currency and how many; reply diamonds, fish coin, coupons, then the
        /// fish (count byte; id, stage, place byte, times), the furniture (count byte; id, number,
        /// place byte, x and depth when it went into the tank) or the item (number, count held).
        /// </summary>
        static void Buy(HttpRequest req, AquariumStore s, Aquarium aq, Player me)
        {
            int num = SocialServerPart.Int(req, 0), buyType = SocialServerPart.Int(req, 1), buyCount = Math.Max(1, SocialServerPart.Int(req, 2));
            AQ_ShopCof row = s.ShopRows.FirstOrDefault(c => c.num == num);
            if (row == null || !Pay(aq, me, buyType, row.GetBuyCountByType(buyType) * buyCount))
            {
                req.Error(2, "货币不足");
                return;
            }
            long now = Now();
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(me.Diamond);
                x.Write(aq.FishCoin);
                x.Write(me.Coupon);
                if (row.type == 1)
                {
                    x.Write((byte)buyCount);
                    for (int i = 0; i < buyCount; i++)
                    {
                        WriteNewFish(x, NewShopFish(s, aq, me, row, now));
                    }
                }
                else if (row.type == 2)
                {
                    x.Write((byte)buyCount);
                    for (int i = 0; i < buyCount; i++)
                    {
                        AquaFuniture f = new AquaFuniture { Id = aq.NewId(), Num = row.itemNum };
                        aq.Funitures.Add(f);
                        Place(aq, f, aq.Funitures.Count(t => t.InTank) < TANK_FUNITURES);
                        x.Write(f.Id);
                        x.Write(f.Num);
                        x.Write((byte)(f.InTank ? 1 : 2));
                        if (!f.InTank)
                            continue;
                        x.Write(f.X);
                        x.Write(f.Depth);
                    }
                }
                else
                {
                    aq.Items[row.itemNum] = aq.Item(row.itemNum) + buyCount;
                    x.Write(row.itemNum);
                    x.Write(aq.Item(row.itemNum));
                }
            }));
        }

        /// <summary>163: a hungry fish ate; it gives its fish coin, gold and exp and is hungry again an interval later.</summary>
        static void Eat(HttpRequest req, AquariumStore s, Aquarium aq, Player me, int fishId)
        {
            AquaFish fish = aq.Fish.First(f => f.Id == fishId);
            long now = Now();
            int exp = 0;
            if (fish.Produce <= now)
            {
                fish.FeedCount++;
                fish.Produce = now + s.Interval(fish);
                aq.FishCoin += fish.Cof.productionFishCoin;
                me.Money += fish.Cof.moneyRange[0];
                exp = fish.Cof.productionExp;
                me.AddExp(req.Server, exp);
            }
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(fish.Id);
                x.Write(fish.FeedCount);
                x.Write((int)fish.Enter);
                x.Write((int)fish.Produce);
                x.Write((int)fish.Sick);
                x.Write(aq.FishCoin);
                x.Write(me.Money);
                x.Write(exp);
            }));
        }

        /// <summary>164: one more expansion at its price (AQ_UpgradeData.GetExpandLevel); reply fish coin, expansions, diamonds.</summary>
        static void Expand(HttpRequest req, AquariumStore s, Aquarium aq, Player me)
        {
            AQ_Upgrade next = s.BoxRows.FirstOrDefault(b => b.expandCount >= aq.Dilatation + 1);
            if (next == null || !Pay(aq, me, next.prices[0], next.prices[1]))
            {
                req.Error(2, "扩容失败");
                return;
            }
            aq.Dilatation++;
            req.Reply(0, aq.FishCoin, aq.Dilatation, me.Diamond);
        }

        /// <summary>Spends one of the item (food, medicine) and answers; an error when none is left.</summary>
        static void UseItem(HttpRequest req, Aquarium aq, int num, Action answer)
        {
            if (aq.Item(num) <= 0)
            {
                req.Error(2, "道具不足");
                return;
            }
            aq.Items[num] = aq.Item(num) - 1;
            answer();
        }

        /// <summary>The sick fish of these become well for an interval.</summary>
        static List<AquaFish> Cure(AquariumStore s, IEnumerable<AquaFish> fishes)
        {
            long now = Now();
            List<AquaFish> sick = fishes.Where(f => f.Sick <= now).ToList();
            foreach (AquaFish fish in sick)
                fish.Sick = now + s.Interval(fish);
            return sick;
        }

        /// <summary>256: a furniture goes to the tank (1, at a free place) or to storage (2).</summary>
        static void PlaceFuniture(HttpRequest req, Aquarium aq, int id, int pos)
        {
            AquaFuniture f = aq.Funitures.First(x => x.Id == id);
            Place(aq, f, pos == 1);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(f.Id);
                x.Write((byte)(f.InTank ? 1 : 2));
                if (!f.InTank)
                    return;
                x.Write(f.X);
                x.Write(f.Depth);
                x.Write(f.Scale);
                x.Write((byte)(f.Turn ? 1 : 0));
            }));
        }

        /// <summary>Into the tank (at the next free place of a 5-wide row) or into storage.</summary>
        static void Place(Aquarium aq, AquaFuniture f, bool inTank)
        {
            f.InTank = false;
            if (!inTank)
                return;
            int placed = aq.Funitures.Count(x => x.InTank);
            f.InTank = true;
            f.X = -6 + 3 * (placed % 5);
            f.Depth = 20 + 4 * (placed / 5);
        }

        /// <summary>257: a furniture's new place, scale and flip (AQ_Tank.sendFunitureOption), sent back as kept.</summary>
        static void MoveFuniture(HttpRequest req, Aquarium aq)
        {
            AQ_Tank.sendFunitureOption msg = req.Read<AQ_Tank.sendFunitureOption>();
            AquaFuniture f = aq.Funitures.First(x => x.Id == msg.funitureId);
            f.X = msg.x;
            f.Depth = Math.Min(35, Math.Max(17, msg.depth));
            f.Scale = Math.Min(1.5f, Math.Max(0.8f, msg.scale));
            f.Turn = msg.turn == 1;
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(f.Id);
                x.Write(f.X);
                x.Write(f.Depth);
                x.Write(f.Scale);
                x.Write((byte)(f.Turn ? 1 : 0));
            }));
        }

        static Aquarium FriendOf(HttpRequest req, AquariumStore s, int friendId)
        {
            Player friend = req.Server.Players.ById(friendId);
            return friend == null ? new Aquarium() : s.Of(friend);
        }

        /// <summary>
        /// 161: the shop row's fish for its cards (cardList: prop id, count), taken from the player's props;
        /// reply the fish: id, stage, place byte (1 tank, 2 storage), enter, produce and sick times.
        /// </summary>
        static void Exchange(HttpRequest req, AquariumStore s, Aquarium aq, Player me, int num)
        {
            AQ_ShopCof row = s.ShopRows.FirstOrDefault(c => c.num == num);
            int have = row == null || row.cardList.Count < 2 ? 0 : me.Props.TryGetValue(row.cardList[0], out int n) ? n : 0;
            if (row == null || row.type != 1 || row.cardList.Count < 2 || have < row.cardList[1])
            {
                req.Error(2, "碎片不足");
                return;
            }
            me.Props[row.cardList[0]] = have - row.cardList[1];
            AquaFish fish = NewShopFish(s, aq, me, row, Now());
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                WriteNewFish(x, fish);
            }));
        }

        /// <summary>The fish of a shop row, new in the tank while the tank's population allows it, else in storage.</summary>
        static AquaFish NewShopFish(AquariumStore s, Aquarium aq, Player me, AQ_ShopCof row, long now)
        {
            int population = aq.Tank.Sum(f => f.Cof.population) + s.Fish(row.itemNum).population;
            return s.NewFish(aq, row.itemNum, population <= s.Capacity(aq, me.Level), now);
        }

        /// <summary>A new fish as the buy and exchange replies carry it: id, stage, place (1 tank, 2 storage), times.</summary>
        static void WriteNewFish(BinaryWriter x, AquaFish fish)
        {
            x.Write(fish.Id);
            x.Write(fish.Cof.num);
            x.Write((byte)(fish.InTank ? 1 : 2));
            x.Write((int)fish.Enter);
            x.Write((int)fish.Produce);
            x.Write((int)fish.Sick);
        }

        /// <summary>162: a fish goes to the tank (1, while it has room) or to storage (2); reply id, place byte, times.</summary>
        static void MoveFish(HttpRequest req, AquariumStore s, Aquarium aq, Player me, int fishId, int pos)
        {
            AquaFish fish = aq.Fish.First(f => f.Id == fishId);
            if (pos == 1 && !fish.InTank && aq.Tank.Sum(f => f.Cof.population) + fish.Cof.population > s.Capacity(aq, me.Level))
            {
                req.Error(2, "鱼缸空间不足");
                return;
            }
            fish.InTank = pos == 1;
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(fish.Id);
                x.Write((byte)(fish.InTank ? 1 : 2));
                x.Write((int)fish.Enter);
                x.Write((int)fish.Produce);
                x.Write((int)fish.Sick);
            }));
        }

        /// <summary>
        /// 168 (the owner's id, the fish id, its grow need, its place): a fish grows into its next stage at once,
        /// for its grow price (grow need 2: diamonds, 3: fish coin); reply the owner's id, diamonds, fish id, the grow time, feed count, enter and sick times, fish coin.
        /// </summary>
        static void UpLevel(HttpRequest req, AquariumStore s, Aquarium aq, Player me, int userId, int fishId)
        {
            AquaFish fish = (userId == me.UserId ? aq : FriendOf(req, s, userId)).Fish.FirstOrDefault(f => f.Id == fishId);
            AQ_FishCof next = fish == null ? null : s.FishRows.FirstOrDefault(c => c.num == fish.Cof.nextNum);
            int need = fish == null ? 0 : fish.Cof.GetGrowNeedType();
            if (next == null || (need != 2 && need != 3) || !Pay(aq, me, need == 2 ? 1 : 6, fish.Cof.getGrowPrice()))
            {
                req.Error(2, "不能成长");
                return;
            }
            fish.Cof = next;
            fish.FeedCount = 0;
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(userId);
                x.Write(me.Diamond);
                x.Write(fish.Id);
                x.Write((int)Now());
                x.Write(fish.FeedCount);
                x.Write((int)fish.Enter);
                x.Write((int)fish.Sick);
                x.Write(aq.FishCoin);
            }));
        }

        /// <summary>170: the fish is released for its sell price (1 fish coin, 2 gold); reply its id and fish coin.</summary>
        static void Release(HttpRequest req, Aquarium aq, Player me, int fishId)
        {
            AquaFish fish = aq.Fish.First(f => f.Id == fishId);
            aq.Fish.Remove(fish);
            if (fish.Cof.sellPriceArr[0] == 1)
                aq.FishCoin += fish.Cof.sellPriceArr[1];
            else
                me.Money += fish.Cof.sellPriceArr[1];
            req.Reply(0, fish.Id, aq.FishCoin);
        }

        /// <summary>One player as the visit panel lists them: 32-byte name, 256-byte head url, sex, vip, level, friend bytes.</summary>
        static void WriteVisitor(BinaryWriter x, Player p, Player me, SocialWorld world)
        {
            x.Str(p.NickName, 32);
            x.Str(string.Empty, 256);
            x.Write(p.Sex);
            x.Write((byte)p.Vip);
            x.Write((byte)p.Level);
            x.Write((byte)(world.Of(me).Friends.Contains(p.UserId) ? 1 : 0));
        }

        /// <summary>171: what friends did in the tank (id, time, the player, help way 3: helped) and who visited it.</summary>
        static void Visits(HttpRequest req, Aquarium aq, Player me)
        {
            SocialWorld world = SocialWorld.Of(req.Server);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(aq.Records.Count);
                foreach (Tuple<long, Player, int> record in aq.Records)
                {
                    x.Write(record.Item2.UserId);
                    x.Write((int)record.Item1);
                    WriteVisitor(x, record.Item2, me, world);
                    x.Write((byte)record.Item3);
                }
                x.Write((byte)aq.Visitors.Count);
                foreach (Player visitor in aq.Visitors)
                {
                    x.Write(visitor.UserId);
                    WriteVisitor(x, visitor, me, world);
                }
            }));
        }

        /// <summary>172: up to 8 players to befriend (not the player nor a friend), the latest logged in first.</summary>
        static void Recommend(HttpRequest req, Player me)
        {
            HashSet<int> friends = SocialWorld.Of(req.Server).Of(me).Friends;
            List<Player> players = req.Server.Players.All().Where(p => p != me && !friends.Contains(p.UserId))
                .OrderByDescending(p => p.LastLogin).Take(8).ToList();
            List<object> parts = new List<object> { new UI_Friend_SceondInfoUI.Msg_result { iResult = 0, mCount = players.Count } };
            parts.AddRange(players.Select(p => new UI_Friend_SceondInfoUI.FriendObj2
            {
                userID = p.UserId, nickName = p.NickName, sex = p.Sex, headiconurl = string.Empty, lv_vip = p.Vip, lv = p.Level, lastTime = Wire.LastSeen(p),
            }));
            req.Reply(parts.ToArray());
        }

        /// <summary>265: the guide NPC's fish (aquariumNpc.xml), as the guide builds them: hungry and sick a minute on.</summary>
        static void NpcInfo(HttpRequest req, AquariumStore s)
        {
            long now = Now();
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(s.Npc.fishIds.Length);
                for (int i = 0; i < s.Npc.fishIds.Length; i++)
                {
                    x.Write(i + 1);
                    x.Write(s.Npc.fishIds[i]);
                    x.Str(string.Empty, 32);
                    x.Write(0);
                    x.Write((int)now);
                    x.Write((int)now + 60);
                    x.Write((int)now + 60);
                }
            }));
        }

        /// <summary>306: uses one of the item (spent when its row says so); a scene item (use effect 1,scene) sets the tank's scene. Reply the scene.</summary>
        static void UseSceneItem(HttpRequest req, AquariumStore s, Aquarium aq, int num)
        {
            AQ_ItemCof row = s.ItemRows.FirstOrDefault(c => c.num == num);
            if (row == null || aq.Item(num) <= 0)
            {
                req.Error(2, "道具不足");
                return;
            }
            if (row.isUseDec)
                aq.Items[num] = aq.Item(num) - 1;
            if (row.getUseType() == 1)
                aq.Scene = row.useEffect[1];
            req.Reply(0, aq.Scene);
        }

        /// <summary>169: the friend's tank fish (with the steal time and count), the player's help count, the friend's scene.</summary>
        static void FriendInfo(HttpRequest req, AquariumStore s, Player me, int friendId)
        {
            Aquarium friend = FriendOf(req, s, friendId);
            friend.Notice = true;
            friend.Visitors.Remove(me);
            friend.Visitors.Insert(0, me);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                List<AquaFish> tank = friend.Tank.ToList();
                x.Write(tank.Count);
                foreach (AquaFish fish in tank)
                {
                    WriteFish(x, fish);
                    x.Write((int)fish.Steal);
                    x.Write((byte)fish.StealCount);
                }
                x.Write(s.Of(me).HelpCount);
                x.Write(friend.Scene);
            }));
        }

        /// <summary>
        /// 167: helps a friend (type 2 cures the fish ids given, with one of the player's medicines); each fish
        /// helped gives its help award in fish coin. Reply type, help count, fish coin, then the fish helped.
        /// </summary>
        static void HelpFriend(HttpRequest req, AquariumStore s, Aquarium aq, Player me)
        {
            AQ_Tank.sendHelpFriend msg = req.Read<AQ_Tank.sendHelpFriend>();
            Aquarium friend = FriendOf(req, s, msg.friendId);
            HashSet<int> ids = new HashSet<int>((msg.fishIds ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
            if (aq.HelpCount >= s.AssistCeiling || aq.Item(2211) <= 0)
            {
                req.Error(2, "今日帮助次数已用完");
                return;
            }
            aq.Items[2211] = aq.Item(2211) - 1;
            aq.HelpCount++;
            List<AquaFish> helped = Cure(s, friend.Tank.Where(f => ids.Contains(f.Id)));
            foreach (AquaFish fish in helped)
                aq.FishCoin += fish.Cof.helpAwardArr.Count > 1 ? fish.Cof.helpAwardArr[1] : 0;
            friend.Notice = true;
            friend.Records.Insert(0, Tuple.Create(Now(), me, 3));
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(msg.type);
                x.Write(aq.HelpCount);
                x.Write(aq.FishCoin);
                x.Write(helped.Count);
                foreach (AquaFish fish in helped)
                    WriteTimes(x, fish);
            }));
        }

        /// <summary>289: helps the guide's NPC (2 cure, 3 feed) with one item; reply type, item, count left, fish coin.</summary>
        static void HelpNpc(HttpRequest req, Aquarium aq, int type)
        {
            int item = type == 2 ? 2211 : 2201;
            UseItem(req, aq, item, () =>
            {
                aq.FishCoin += 10;
                req.Reply(0, type, item, aq.Item(item), aq.FishCoin);
            });
        }

        /// <summary>
        /// 308: takes from a friend's fish ready to produce (half its fish coin, at most maxStolenNumber
        /// times): reply fish id, steal count, next steal time, help count, success byte (else a 128-byte
        /// message), the fish's next produce time, the player's fish coin and gold.
        /// </summary>
        static void Steal(HttpRequest req, AquariumStore s, Aquarium aq, Player me, int friendId, int fishId)
        {
            AquaFish fish = FriendOf(req, s, friendId).Fish.FirstOrDefault(f => f.Id == fishId);
            long now = Now();
            bool ok = fish != null && fish.Produce <= now && fish.Steal <= now && fish.StealCount < AQ_Data.aq_maxStolenNumber;
            if (ok)
            {
                fish.StealCount++;
                fish.Steal = now + 60;
                aq.FishCoin += fish.Cof.productionFishCoin / 2;
            }
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(fishId);
                x.Write(fish == null ? 0 : fish.StealCount);
                x.Write(fish == null ? 0 : (int)fish.Steal);
                x.Write(aq.HelpCount);
                x.Write((byte)(ok ? 1 : 0));
                if (!ok)
                    x.Str("现在不能偷取", 128);
                x.Write(fish == null ? 0 : (int)fish.Produce);
                x.Write(aq.FishCoin);
                x.Write(me.Money);
            }));
        }
    }
}
