// Stand-in for the game's servers: the goods part's answers (the bag's goods, selling, presents, gun seats and
// scene backgrounds, gift packs, exchange codes, forging, the QQ membership) through the handler registry
// (see HandlerRegistry.cs). Each player's goods live in memory (GoodsStore.Of); a new player starts with the
// stand-in's starter goods, and the log in's goods (the first package, the month card's day, the VIP level's
// daily gold) go to the player before its reply is written. Prices, sell values and gift packs come from the
// client's own tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using Utilities;

namespace BuYu.Server
{
    /// <summary>One player's goods besides the props and currencies the net part keeps on Player.</summary>
    public class GoodsStore
    {
        static readonly Dictionary<int, GoodsStore> all = new Dictionary<int, GoodsStore>();

        public readonly Player Player;
        public readonly List<EquipmentInfoDef> Guns = new List<EquipmentInfoDef>();
        public readonly List<EquipmentInfoDef> FishBgs = new List<EquipmentInfoDef>();
        public readonly List<BagGiftInfoDef> Gifts = new List<BagGiftInfoDef>();
        public readonly Dictionary<int, int> BuyTimes = new Dictionary<int, int>();
        public readonly HashSet<string> UsedCodes = new HashSet<string>();
        public int GunSeat;
        public int FishBg;
        /// <summary>The day the first package was given in place of that day's login gift (MinValue: never).</summary>
        public DateTime FirstPackageDay;
        int nextGiftId = 1;
        string awardedToken;

        /// <summary>The starter goods: crystals and essence to forge with, cards to give, a gun seat, two gift packs.</summary>
        static readonly int[][] StarterProps =
        {
            new[] { 300, 30 }, new[] { 309, 5 }, new[] { 310, 5 }, new[] { 350, 20 }, new[] { 351, 20 }, new[] { 352, 20 },
            new[] { 353, 20 }, new[] { 354, 100 }, new[] { 355, 3 }, new[] { 606, 1 },
        };

        GoodsStore(Player player)
        {
            Player = player;
            foreach (int[] p in StarterProps)
                Add(p[0], p[1]);
            Guns.Add(new EquipmentInfoDef { iPropID = 1000, iPropNum = 1, iIsEquiped = 1 });
            Guns.Add(new EquipmentInfoDef { iPropID = 1001, iPropNum = 1 });
            FishBgs.Add(new EquipmentInfoDef { iPropID = 2001, iPropNum = 1 });
            AddGift(3001);
            AddGift(3002);
        }

        public static GoodsStore Of(Player player)
        {
            if (!all.TryGetValue(player.UserId, out GoodsStore goods))
                all[player.UserId] = goods = new GoodsStore(player);
            return goods;
        }

        /// <summary>Equips a gun the player owns (0: the plain gun 1000); false, and nothing changed, for one not owned.</summary>
        public bool EquipGun(int id)
        {
            id = id == 0 ? 1000 : id;
            if (!Guns.Any(gun => gun.iPropID == id))
                return false;
            foreach (EquipmentInfoDef gun in Guns)
                gun.iIsEquiped = gun.iPropID == id ? 1 : 0;
            return true;
        }

        /// <summary>The gun equipped (1000 when none is).</summary>
        public int EquippedGun
        {
            get { return Guns.FirstOrDefault(gun => gun.iIsEquiped == 1)?.iPropID ?? 1000; }
        }

        /// <summary>
        /// What a log in (once a token) gives before its 0x1b reply is written, so that the reply's gold and props
        /// hold it (the client holds each back until its panel is collected): to a player new to the game (level 1,
        /// no experience), once a day, the first package's goods of the login day (firstPackageCof.xml, three a
        /// day); the first log in of a day, the month card's daily goods while its days remain (monthCardCof.xml)
        /// and the daily gold of the VIP level the total paid reaches (vipCof.xml, vipSupplementGoldCof.xml). True
        /// when the VIP gold was given.
        /// </summary>
        public bool LogInAwards(GameServer server)
        {
            if (awardedToken == Player.Token)
                return false;
            awardedToken = Player.Token;
            TaskStore t = TaskStore.Of(server, Player);
            int loginDay = t.LastLoginDay == DateTime.Today ? t.LoginDays : t.LoginDays + 1;
            List<List<string>> package = Rows(server, "firstPackageCof.xml").Skip((loginDay - 1) * 3).Take(3).ToList();
            if (Player.Level == 1 && Player.Exp == 0 && FirstPackageDay != DateTime.Today && package.Count > 0)
            {
                FirstPackageDay = DateTime.Today;
                foreach (List<string> row in package)
                    Add(int.Parse(row[0]), int.Parse(row[1]));
            }
            if (!Player.TodayFirstLogin)
                return false;
            if (Player.MonthCardDays > 0)
                foreach (List<string> row in Rows(server, "monthCardCof.xml"))
                    Add(int.Parse(row[0]), int.Parse(row[1]));
            int vip = Rows(server, "vipCof.xml").Where(r => int.Parse(r[1]) <= Player.TotalInfull / 100).Select(r => int.Parse(r[0])).DefaultIfEmpty(0).Max();
            List<string> gold = Rows(server, "vipSupplementGoldCof.xml").FirstOrDefault(r => r[0] == vip.ToString());
            if (gold != null)
                Add(0, int.Parse(gold[1]));
            return gold != null;
        }

        public void AddGift(int num)
        {
            Gifts.Add(new BagGiftInfoDef { id = nextGiftId++, num = num });
        }

        public int Count(int id)
        {
            switch (id)
            {
                case 0: return Player.Money;
                case 1: return Player.Diamond;
                case 2: return Player.Coupon;
                default: return Player.Props.TryGetValue(id, out int n) ? n : 0;
            }
        }

        /// <summary>Adds (or with a negative count takes) gold 0, diamonds 1, coupons 2 or a prop.</summary>
        public void Add(int id, int count)
        {
            switch (id)
            {
                case 0: Player.Money += count; break;
                case 1: Player.Diamond += count; break;
                case 2: Player.Coupon += count; break;
                default: Player.Props[id] = Count(id) + count; break;
            }
        }

        public void Add(int[][] awards)
        {
            foreach (int[] a in awards)
                Add(a[0], a[1]);
        }

        /// <summary>The rows of one of the client's tables (Games_Resource/BY/Common/config/FILE under the data path).</summary>
        public static IEnumerable<List<string>> Rows(GameServer server, string file, string section = "info")
        {
            ConfFileReader conf = new ConfFileReader();
            conf.LoadStr(File.ReadAllText(Path.Combine(server.Settings.DataPath, "Games_Resource", "BY", "Common", "config", file)));
            for (int i = 1; i <= 500; i++)
            {
                string row = conf.GetString(section, "index_" + i, string.Empty);
                if (!string.IsNullOrEmpty(row))
                    yield return row.Split('\t').ToList();
            }
        }

        /// <summary>BY_LBGlobalParam.BaseErrorCode.TOKEN_EXPIRY, as the net part answers.</summary>
        const int TokenExpiry = 97;

        /// <summary>A lobby request of a logged-in player, with that player's goods; others get the token error.</summary>
        public static Action<HttpRequest> Handler(Action<HttpRequest, GoodsStore> handler)
        {
            return req =>
            {
                if (req.Player == null)
                    req.Error(TokenExpiry, "token expired");
                else
                    handler(req, Of(req.Player));
            };
        }
    }

    class GoodsServerPart : IServerPart
    {
        const int PROP_OPEN = 24, PRESENT_GIFT = 32, EQUIP_GUN_SEAT = 45, EXCHANGE_CODE = 51, FORGE_INFO = 53, FORGE = 54,
            DECOMPOSE = 55, EQUIP_FISH_BG = 86, OPEN_GIFT = 337, OPEN_QQ_VIP = 338, GET_GOODS = 339,
            USE_EQUIPMENT = (int)BY_GameUdpMsgType.UDP_USE_EQUIPMENT_RESPONSE;

        /// <summary>Exchange codes: each gives its goods once per player.</summary>
        static readonly Dictionary<string, int[][]> Codes = new Dictionary<string, int[][]>
        {
            { "HAPPYBUYU", new[] { new[] { 2, 200 }, new[] { 0, 5000 } } },
            { "VIPGIFT", new[] { new[] { 1, 20 }, new[] { 310, 5 } } },
        };

        /// <summary>Forging: each step raises the gun multiple by 500 up to 5000, for 5 of each crystal; with the essence it always works, without it fails and leaves 10 essence.</summary>
        const int ForgeStep = 500, ForgeMax = 5000, ForgeCrystals = 5, ForgeEssence = 50, FailEssence = 10, DecomposeEssence = 5;

        public void Register(HandlerRegistry r)
        {
            r.Http(GET_GOODS, GoodsStore.Handler(GetGoods));
            r.Http(PROP_OPEN, GoodsStore.Handler(Sell));
            r.Http(PRESENT_GIFT, GoodsStore.Handler(Present));
            r.Http(EQUIP_GUN_SEAT, GoodsStore.Handler((req, g) =>
            {
                int id = req.Read<EquipGunSeatReqDef>().iPropId;
                bool ok = id == 0 || g.Count(id) > 0;
                if (ok)
                    g.GunSeat = id;
                req.Reply(new EquipGunSeatResDef { iResult = ok ? 0 : 1 });
            }));
            r.Http(EQUIP_FISH_BG, GoodsStore.Handler((req, g) =>
            {
                int id = req.ReadInts<LBMsgHeadDef>(1)[0];
                bool ok = id == 0 || g.FishBgs.Any(b => b.iPropID == id);
                if (ok)
                    g.FishBg = id;
                req.Reply(ok ? 0 : 1);
            }));
            r.Http(OPEN_GIFT, GoodsStore.Handler(OpenGift));
            r.Http(EXCHANGE_CODE, GoodsStore.Handler(ExchangeCode));
            r.Http(FORGE_INFO, GoodsStore.Handler((req, g) =>
            {
                ForgeGunInfoResDef res = new ForgeGunInfoResDef { iGunBetValue = g.Player.Bet, iSucNeedEssence = ForgeEssence };
                res.iNextWeaponLevel = NextBet(g.Player.Bet);
                res.iNeedMaterial0 = res.iNeedMaterial1 = res.iNeedMaterial2 = res.iNeedMaterial3 = ForgeCrystals;
                req.Reply(res);
            }));
            r.Http(FORGE, GoodsStore.Handler(Forge));
            r.Http(DECOMPOSE, GoodsStore.Handler((req, g) =>
            {
                DecomposeMaterialReqDef msg = req.Read<DecomposeMaterialReqDef>();
                bool ok = msg.iPropId >= 350 && msg.iPropId <= 353 && msg.iPropNum > 0 && g.Count(msg.iPropId) >= msg.iPropNum;
                int essence = ok ? msg.iPropNum / 10 * DecomposeEssence : 0;
                if (ok)
                {
                    g.Add(msg.iPropId, -msg.iPropNum);
                    g.Add(354, essence);
                }
                req.Reply(new DecomposeMaterialResDef { iResult = ok ? 0 : 1, iAddEssenceNum = essence });
            }));
            r.Http(OPEN_QQ_VIP, GoodsStore.Handler((req, g) => req.Reply(0)));
            r.Socket(RoomPort.Child, USE_EQUIPMENT, EquipGun);
        }

        /// <summary>
        /// 339: the goods of the types asked ("-1" all): ids 0..2 the currencies, 10 the other props, 11 the
        /// forge materials 350..355; all also brings the guns, scene backgrounds and gift packs. What is equipped
        /// is marked: the gun and the background (iIsEquiped), the gun seat (its prop's iPropUsed).
        /// </summary>
        static void GetGoods(HttpRequest req, GoodsStore g)
        {
            int[] types = req.Read<GetGoodsDataReqDef>().szTypes.Split(',').Select(s => int.TryParse(s, out int t) ? t : -2).ToArray();
            bool all = types.Contains(-1);
            List<int> ids = new List<int>();
            foreach (int id in new[] { 0, 1, 2 }.Concat(g.Player.Props.Keys))
            {
                int type = id <= 2 ? id : id >= 350 && id <= 355 ? (int)GoodTabType.task : (int)GoodTabType.consume;
                if (all || types.Contains(type))
                    ids.Add(id);
            }
            List<object> parts = new List<object>
            {
                new GetGoodsDataResDef
                {
                    iPropNum = ids.Count, iEquipmentNum = all ? g.Guns.Count : 0,
                    iFishBgNum = all ? g.FishBgs.Count : 0, iBagGiftNum = all ? g.Gifts.Count : 0,
                },
            };
            parts.AddRange(ids.Select(id => (object)new PropInfoDef { iPropID = id, iPropNum = g.Count(id), iPropUsed = id > 2 && id == g.GunSeat ? 1 : 0 }));
            foreach (EquipmentInfoDef bg in g.FishBgs)
                bg.iIsEquiped = bg.iPropID == g.FishBg ? 1 : 0;
            if (all)
                parts.AddRange(g.Guns.Concat(g.FishBgs).Cast<object>().Concat(g.Gifts));
            req.Reply(parts.ToArray());
        }

        /// <summary>24: sells sellNum of a prop for its sell value in gold (propCof.xml).</summary>
        static void Sell(HttpRequest req, GoodsStore g)
        {
            PropOpenReqDef msg = req.Read<PropOpenReqDef>();
            List<string> row = GoodsStore.Rows(req.Server, "propCof.xml").FirstOrDefault(r => r[0] == msg.iBoxID.ToString());
            int price = row != null && row.Count > 20 ? int.Parse(row[20]) : 0;
            if (price <= 0 || msg.sellNum <= 0 || g.Count(msg.iBoxID) < msg.sellNum)
            {
                req.Reply(new PropOpenResDef { iResult = 1 });
                return;
            }
            g.Add(msg.iBoxID, -msg.sellNum);
            g.Add(0, price * msg.sellNum);
            req.Reply(new PropOpenResDef { iAwardValue = price * msg.sellNum, iLeftBoxNum = g.Count(msg.iBoxID) });
        }

        /// <summary>32: moves props to another player, who must exist and not be the giver.</summary>
        static void Present(HttpRequest req, GoodsStore g)
        {
            PresentGiftReqDef msg = req.Read<PresentGiftReqDef>();
            Player friend = req.Server.Players.ById(msg.iFriendID);
            bool ok = friend != null && friend != g.Player && msg.iPropId > 2 && msg.iPropNum > 0 && g.Count(msg.iPropId) >= msg.iPropNum;
            if (ok)
            {
                g.Add(msg.iPropId, -msg.iPropNum);
                GoodsStore.Of(friend).Add(msg.iPropId, msg.iPropNum);
            }
            req.Reply(new PresentGiftResDef { iResult = ok ? 0 : 1 });
        }

        /// <summary>0x61 (fish child port): the room's change of gun; a gun the player owns is equipped and the change goes to the room.</summary>
        static void EquipGun(SocketRequest req)
        {
            if (req.Player == null || req.Room == null)
                return;
            GoodsStore g = GoodsStore.Of(req.Player);
            int id = (int)req.Read<UseEquipmentReq>().iWillUseEquipmentID;
            bool ok = g.EquipGun(id);
            UseEquipmentReq res = new UseEquipmentReq
            {
                cPos = (byte)Array.FindIndex(req.Room.Seats, s => s != null && s.Player == req.Player),
                cErrorType = (byte)(ok ? 0 : 1),
                iWillUseEquipmentID = (uint)id,
            };
            if (ok)
                req.Broadcast(USE_EQUIPMENT, res);
            else
                req.Reply(USE_EQUIPMENT, res);
        }

        /// <summary>337: opens a gift pack of the bag: its awards for this opening (giftBagCof.xml) are given; a daily pack opens once a day.</summary>
        static void OpenGift(HttpRequest req, GoodsStore g)
        {
            int giftId = req.ReadInts<LBMsgHeadDef>(1)[0];
            BagGiftInfoDef gift = g.Gifts.FirstOrDefault(x => x.id == giftId);
            List<string> row = gift == null ? null : GoodsStore.Rows(req.Server, "giftBagCof.xml", "gift_BagInfo").FirstOrDefault(r => r[0] == gift.num.ToString());
            if (row == null)
            {
                req.Error(1, "礼包不存在");
                return;
            }
            // As Bag_BagGift reads the row: limit "type,value"; awards "id,count|..." ("-" between a daily pack's claims).
            int[] limit = row[3].Split(',').Select(int.Parse).ToArray();
            string[] claims = row[4].Split('-');
            bool daily = limit[0] == (int)BagGiftType.day_gift;
            if (daily && DateTimeOffset.FromUnixTimeMilliseconds(gift.lastOpenTime).LocalDateTime.Date == DateTime.Today)
            {
                req.Error(2, "今天已经领取过了，明天再来吧");
                return;
            }
            gift.haveOpenTimes++;
            gift.lastOpenTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            g.Add(claims[daily ? gift.haveOpenTimes - 1 : 0].Split('|').Select(a => a.Split(',').Select(int.Parse).ToArray()).ToArray());
            if (!daily || limit.Length > 1 && gift.haveOpenTimes >= limit[1])
                g.Gifts.Remove(gift);
            req.Reply(0);
        }

        /// <summary>51: a known code not used before by this player gives its goods; others get an error.</summary>
        static void ExchangeCode(HttpRequest req, GoodsStore g)
        {
            string code = req.Read<ExchangeCodeReqDef>().szExchangeCode.Trim().ToUpperInvariant();
            if (!Codes.TryGetValue(code, out int[][] awards))
            {
                req.Error(1, "兑换码无效");
                return;
            }
            if (!g.UsedCodes.Add(code))
            {
                req.Error(2, "兑换码已使用");
                return;
            }
            g.Add(awards);
            // Four award slots (ExchangeCodeAward: id, count) follow; unused ones are zero.
            List<object> parts = new List<object> { new ExchangeCodeResDef { iAwardNum = 4 } };
            for (int i = 0; i < 4; i++)
                parts.AddRange(i < awards.Length ? new object[] { awards[i][0], awards[i][1] } : new object[] { 0, 0 });
            req.Reply(parts.ToArray());
        }

        /// <summary>The multiple forging leads to next: 1000 from below, then a step at a time; 0 at the top.</summary>
        static int NextBet(int bet)
        {
            return bet >= ForgeMax ? 0 : Math.Max(bet + ForgeStep, 1000);
        }

        /// <summary>54: raises the gun multiple one step when the crystals are there (result 3 when not).</summary>
        static void Forge(HttpRequest req, GoodsStore g)
        {
            ForgeGunReqDef msg = req.Read<ForgeGunReqDef>();
            Player p = g.Player;
            ForgeGunResDef res = new ForgeGunResDef { iResult = 3 };
            if (NextBet(p.Bet) > 0 && Enumerable.Range(350, 4).All(id => g.Count(id) >= ForgeCrystals) && g.Count(354) >= msg.iSucNeedEssence)
            {
                foreach (int id in Enumerable.Range(350, 4))
                    g.Add(id, -ForgeCrystals);
                res.iResult = msg.iSucNeedEssence < ForgeEssence ? 2 : 0;
                TaskStore.Of(req.Server, p).Count(Task.T_ForgeGun_times, 1);
                if (res.iResult == 2)
                {
                    g.Add(354, FailEssence);
                    res.iSucNeedEssence = FailEssence;
                }
                else
                {
                    g.Add(354, -msg.iSucNeedEssence);
                    p.Bet = NextBet(p.Bet);
                }
            }
            res.iGunBetValue = p.Bet;
            res.iNextWeaponLevel = NextBet(p.Bet);
            res.iNeedMaterial0 = res.iNeedMaterial1 = res.iNeedMaterial2 = res.iNeedMaterial3 = ForgeCrystals;
            req.Reply(res);
        }
    }
}
