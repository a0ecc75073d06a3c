using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BuYu.Server;
using Player;
using UnityEngine;
using Xunit;
using StandInPlayer = BuYu.Server.Player;

namespace BuYu.Tests
{
    /// <summary>
    /// The lobby's goods played as a person plays them: the StandInPlayer from its first scene, the
    /// lobby's buttons, the panels answered by the server stand-in (a new player's starter goods: 30
    /// medical cards, 20 of each crystal, 100 essence, a daily gift pack...) and by the billing
    /// stand-in, which leaves every payment unpaid.
    /// </summary>
    [Collection("stand-in")]
    public class GoodsTests : IDisposable
    {
        const string Center = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor";
        const string Message = PlayerRun.Alert + "/messageContent";
        const string Bag = Center + "/UI_Bag";
        internal const string Info = Bag + "/spr_rightBg";
        const string BagFrame = "MyRoot/UI_Root/Camera_Lb_Bg/Anchor/UI_Bag_Bg/tm_top";

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();

        public GoodsTests(StandInFixture fixture)
        {
            server = fixture.Server;
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        /// <summary>Writes the Player's PlayerPrefs before it starts (the tutorial already seen).</summary>
        void Prefs(string more)
        {
            File.WriteAllText(Path.Combine(home, "BuYu", "PlayerPrefs.json"), "{\"NewPlayerTeach\":1" + more + "}");
        }

        /// <summary>A guest the stand-in already knows, arranged by the test, whom the StandInPlayer logs in as.</summary>
        StandInPlayer Guest(Action<StandInPlayer> arrange = null, string morePrefs = "")
        {
            StandInPlayer player = server.Players.Login(null, 0);
            arrange?.Invoke(player);
            Prefs(",\"GuestId\":" + player.GuestId + morePrefs.Replace("ID", player.UserId.ToString()));
            return player;
        }

        /// <summary>The QQ account of the sign-in stand-in (its open id in the Player's msdk folder), known to
        /// the stand-in and arranged by the test.</summary>
        StandInPlayer Account(Action<StandInPlayer> arrange = null)
        {
            string openId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(home, "BuYu", "msdk"));
            File.WriteAllText(Path.Combine(home, "BuYu", "msdk", "account_2.txt"), openId);
            StandInPlayer player = server.Players.Login(openId, 0);
            arrange?.Invoke(player);
            Prefs(string.Empty);
            return player;
        }

        /// <summary>The full path of the first child of PARENT whose name starts with the prefix, or null.</summary>
        internal static string Child(PlayerRun p, string parent, string prefix)
        {
            string line = (p.Tree(parent) ?? new List<string>()).Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(prefix));
            return line == null ? null : parent + "/" + line.Split(new[] { "  " }, StringSplitOptions.None)[0];
        }

        static string Why(PlayerRun p, string path)
        {
            return string.Join("\n", p.Tree(path) ?? new List<string> { "no " + path }) + "\n----\n" + p.Log;
        }

        /// <summary>Whether the panel at PATH shows a label with that text.</summary>
        static bool Shows(PlayerRun p, string path, string label, string text)
        {
            List<string> tree = p.Tree(path);
            return tree != null && tree.Any(l => l.Trim() == label + "  \"" + text + "\"");
        }

        /// <summary>Opens the bag from the lobby's bottom bar (the button also closes it) and selects the item
        /// of that name.</summary>
        internal static bool SelectInBag(PlayerRun p, string name)
        {
            if (p.Tree(Bag) == null)
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
            if (!p.Until(() => p.Tree(Bag + "/goodsShowPanel/tm_sw_child/1") != null))
                return false;
            for (int i = 0; i < 20; i++)
            {
                p.Click(Bag + "/goodsShowPanel/tm_sw_child/" + i);
                if (p.Label(Info + "/goods_name_lab") == name)
                    return true;
            }
            return false;
        }

        [Fact]
        public void BagShowsTheStandInsItemsAndAnItemsInfo()
        {
            // Besides the starter goods, a 话费卡 won in the capsule machine's event.
            Guest(pl => pl.Props[401] = 1);
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                Assert.True(p.Until(() => Shows(p, Bag + "/goodsShowPanel/tm_sw_child", "goods_num_lab", "30")), p.Log);
                Assert.True(Shows(p, Bag + "/goodsShowPanel/tm_sw_child", "goods_num_lab", "100"), p.Log);
                Assert.True(SelectInBag(p, "医疗卡"), p.Log);
                Assert.Equal("可赠送给好友", p.Label(Info + "/goods_des_lab"));
                Assert.Equal("30", p.Label(Info + "/lab_amount_r/lab_amountNumber_r"));
                Assert.NotNull(p.Tree(Info + "/BtnPresent"));
                Assert.True(SelectInBag(p, "话费卡"), p.Log);
            }
        }

        [Fact]
        public void OpeningAGiftPackGivesItsGoodsAndTheAwardPanelShowsThem()
        {
            StandInPlayer player = Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.True(SelectInBag(p, "每日礼包"), p.Log);
                int gold, diamonds;
                lock (server.Sync)
                    (gold, diamonds) = (player.Money, player.Diamond);
                p.Click(Info + "/BtnUse");
                // The pack's first opening: 1000 gold and 5 diamonds, shown by the award panel and by the bag's frame.
                Assert.True(p.Until(() => Shows(p, Center + "/UI_ShowAwardUI_More", "goods_num_lab", "1000")), p.Log);
                Assert.True(p.Until(() => Shows(p, Center + "/UI_ShowAwardUI_More", "goods_num_lab", "5")), p.Log);
                lock (server.Sync)
                    Assert.Equal(gold + 1000, player.Money);
                Assert.Equal((gold + 1000).ToString(), p.Label(BagFrame + "/lab_moneyNumber"));
                Assert.Equal((diamonds + 5).ToString(), p.Label(BagFrame + "/lab_diamondNumber"));
            }
        }

        [Fact]
        public void TheDailyPackIsRefusedAgainAfterTheBagsGoodsAreFetchedAgain()
        {
            StandInPlayer player = Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.True(SelectInBag(p, "每日礼包"), p.Log);
                p.Click(Info + "/BtnUse");
                Assert.True(p.Until(() => Shows(p, Center + "/UI_ShowAwardUI_More", "goods_num_lab", "1000")), p.Log);
                int gold;
                lock (server.Sync)
                    gold = player.Money;
                // A log out and in fetches the bag's goods again; the pack opened today is refused by the bag.
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                LobbyTests.LogOut(p);
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.True(SelectInBag(p, "每日礼包"), p.Log);
                p.Click(Info + "/BtnUse");
                Assert.True(p.Until(() => p.Label("MyRoot/UI_Root/Camera_UI_Top/CenterAnchor/BY_LbTipsPanel/tipsContent") == "今天已经领取过了，明天再来吧"), p.Log);
                lock (server.Sync)
                    Assert.Equal(gold, player.Money);
            }
        }

        [Fact]
        public void AfterALogOutTheBagListsOnlyTheNextAccountsGiftPacks()
        {
            // A QQ account with the starter packs, then on the same device a guest who has opened its 新手礼包.
            Account();
            Guest(pl => GoodsStore.Of(pl).Gifts.RemoveAll(g => g.num == 3002));
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                Assert.True(SelectInBag(p, "新手礼包"), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                LobbyTests.LogOut(p);
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.True(SelectInBag(p, "每日礼包"), p.Log);
                Assert.False(SelectInBag(p, "新手礼包"), p.Log);
            }
        }

        [Fact]
        public void GivingAnItemToAPlayerFoundByIdMovesIt()
        {
            // VIP 2 (30 yuan paid): the first level that may give items.
            StandInPlayer me = Account(pl => pl.TotalInfull = 3000);
            StandInPlayer friend = server.Players.Login(Guid.NewGuid().ToString("N"), 0);
            int friendCards;
            lock (server.Sync)
                friendCards = GoodsStore.Of(friend).Count(300);
            const string give = Center + "/UI_GiveNew";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                Assert.True(SelectInBag(p, "医疗卡"), p.Log);
                p.Click(Info + "/BtnPresent");
                // The panel opens on the friends' tab and takes no tab tap until their list has come (isSending_getData): tapped again until the id tab opens.
                Assert.True(p.Until(() =>
                {
                    p.Click(give + "/tm_main/btn_id");
                    return p.Tree(give + "/Obj_Search/Obj_Find/Input_ID") != null;
                }), p.Log);
                // An id is shown and searched with the platform's prefix: QQ ("1") on Android ("1").
                p.Type(give + "/Obj_Search/Obj_Find/Input_ID", "11" + friend.UserId);
                p.Click(give + "/Obj_Search/Obj_Find/btn_Search");
                Assert.True(p.Until(() => p.Tree(give + "/Obj_Search/Obj_ResultRecord") != null), p.Log);
                p.Click(give + "/Obj_Presented/btn_Presented");
                Assert.True(p.Until(() => p.Tree(PlayerRun.Alert + "/alert_confirm_btn") != null), p.Log);
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => { lock (server.Sync) return friend.Props[300] == friendCards + 10; }), p.Label(Message) + "\n" + p.Log);
                lock (server.Sync)
                    Assert.Equal(20, me.Props[300]);
            }
        }

        [Fact]
        public void BuyingCouponsIsLeftUnpaidAndThePanelShowsTheFailure()
        {
            StandInPlayer me = Account();
            const string pay = Center + "/UI_Pay";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                p.Click(PlayerRun.TopBar + "/tm_Coupon/btn_PayCoupon");
                string item = null;
                Assert.True(p.Until(() => (item = Child(p, pay + "/tm_grid", "CloneItem_5_0_")) != null), Why(p, Center));
                p.Click(item + "/btn_Price");
                Assert.True(p.Until(() => p.Label(Message) == "支付未完成"), p.Log);
                Assert.True(p.Logged("Billing: sdkPay"), p.Log);
                lock (server.Sync)
                {
                    Assert.Equal(0, me.Coupon);
                    Assert.Equal(0, me.TotalInfull);
                }
            }
        }

        [Fact]
        public void VipPanelShowsThePlayersLevel()
        {
            // 30 yuan paid: VIP 2 of the VIP table (6, 30, 100... yuan for VIP 1, 2, 3...).
            Account(pl => pl.TotalInfull = 3000);
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                p.Click(PlayerRun.TopBar + "/btn_FirstPay");
                Assert.True(p.Until(() => p.Label(Center + "/UI_Vip/6/lab_b_viplv_L") == "2"), p.Log);
            }
        }

        [Fact]
        public void FirstRechargeAndMonthCardAreExchangedForCoupons()
        {
            StandInPlayer me = Account(pl => pl.Coupon = 360);
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                // Nothing paid yet: the first-pay pack (60 coupons for 60000 gold) comes first.
                p.Click(PlayerRun.TopBar + "/btn_FirstPay");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_FirstRecharge/btn_gain") != null), Why(p, Center));
                int gold;
                lock (server.Sync)
                    gold = me.Money;
                p.Click(Center + "/UI_FirstRecharge/btn_gain");
                Assert.True(p.Until(() => { lock (server.Sync) return me.Coupon == 300; }), p.Log);
                lock (server.Sync)
                    Assert.True(me.Money >= gold + 60000);
                // The noble pack: 300 coupons for 30 days of month card.
                p.Click(PlayerRun.TopBar + "/btn_GiftBag");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_MonthCard/btn_buy") != null), p.Log);
                Assert.Null(p.Tree(Center + "/UI_MonthCard/btn_gain"));
                p.Click(Center + "/UI_MonthCard/btn_buy");
                Assert.True(p.Until(() => { lock (server.Sync) return me.MonthCardDays == 30; }), p.Log);
                lock (server.Sync)
                    Assert.Equal(0, me.Coupon);
            }
        }

        [Fact]
        public void TheMonthCardsDailyClaimIsOfferedOnTheDaysFirstLogIn()
        {
            Account(pl =>
            {
                pl.MonthCardDays = 5;
                pl.LastLogin = DateTime.Now.AddDays(-1);
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                Assert.True(p.ClickUntil(PlayerRun.TopBar + "/btn_GiftBag", () => p.Tree(Center + "/UI_MonthCard") != null), p.Log);
                // Days left on the day's first log in: the claim, neither buy nor renew.
                Assert.NotNull(p.Tree(Center + "/UI_MonthCard/btn_gain"));
                Assert.Null(p.Tree(Center + "/UI_MonthCard/btn_buy"));
                Assert.Null(p.Tree(Center + "/UI_MonthCard/btn_JXbuy"));
                p.Click(Center + "/UI_MonthCard/btn_gain");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_MonthCard") == null), p.Log);
            }
        }

        [Fact]
        public void ForgingRaisesTheGunMultiple()
        {
            // At multiple 1000 the forge tutorial shows once; this player has seen it.
            StandInPlayer player = Guest(pl => pl.Bet = 1000, ",\"teach_forge_tagetID\":\"1\"");
            const string forge = Center + "/UI_Forge";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Forge");
                // The next multiple arrives from the stand-in; the essence (100 of 50) is ticked.
                Assert.True(p.Until(() => p.Label(forge + "/top/tf_top/next_level_lab/lab/2") == "1500"), Why(p, forge));
                p.Click(forge + "/6/forge_btn");
                Assert.True(p.Until(() => { lock (server.Sync) return player.Bet == 1500; }), p.Log);
                Assert.True(p.Until(() => (p.Label(Message) ?? "").Contains("1500")), p.Log);
            }
        }

        [Fact]
        public void CountsShowAtOnceAfterDecomposingSellingOpeningAPackAndForging()
        {
            // At gun multiple 1000 the forge opens (its tutorial seen) and the gun seat may be sold.
            StandInPlayer player = Guest(pl => pl.Bet = 1000, ",\"teach_forge_tagetID\":\"1\"");
            const string blue = Center + "/UI_Forge/material_bg0/lab_needMSuff";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                // Decomposing takes 10 of the 20 blue crystals.
                Assert.True(SelectInBag(p, "蓝水晶"), p.Log);
                p.Click(Info + "/BtnDecompose");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(Info + "/lab_amount_r/lab_amountNumber_r") == "10"), p.Log);
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                // The sold gun seat (300 gold) leaves the bag.
                int gold;
                lock (server.Sync)
                    gold = player.Money;
                // The bag's items, or those showing a count.
                Func<string, int> items = count => p.Tree(Bag + "/goodsShowPanel/tm_sw_child").Count(l => l.Trim().StartsWith("goods_num_lab  \"" + count));
                int shown = items("");
                Assert.True(SelectInBag(p, "青铜炮座"), p.Log);
                p.Click(Info + "/BtnSell");
                p.Click(Bag + "/panel_sell/btn_sell_ui");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold") == (gold + 300).ToString()), p.Log);
                Assert.Equal(shown - 1, items(""));
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                // The beginners' pack brings 10 blue and 10 yellow crystals: blue, red and purple show 20.
                Assert.True(SelectInBag(p, "新手礼包"), p.Log);
                p.Click(Info + "/BtnUse");
                Assert.True(p.Until(() => Shows(p, Center + "/UI_ShowAwardUI_More", "goods_num_lab", "10")), p.Log);
                Assert.Equal(3, items("20\""));
                Assert.True(SelectInBag(p, "蓝水晶"), p.Log);
                Assert.Equal("20", p.Label(Info + "/lab_amount_r/lab_amountNumber_r"));
                // The forge counts the 20, and after a forge the 5 it used.
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                p.Click(PlayerRun.BottomBar + "/btn_Forge");
                Assert.True(p.Until(() => p.Label(blue) == "[ffc027]20[00feb3]/5[-]"), p.Log);
                p.Click(Center + "/UI_Forge/6/forge_btn");
                Assert.True(p.Until(() => p.Label(blue) == "[ffc027]15[00feb3]/5[-]"), p.Log);
                lock (server.Sync)
                    Assert.Equal(15, player.Props[350]);
            }
        }

        [Fact]
        public void CapsuleDrawGivesAPrizeAndShowsIt()
        {
            StandInPlayer player = Guest();
            int gold = player.Money;
            const string niudan = Center + "/UI_NiudanRank";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Niudan");
                // The machine is open from 01:00 to 24:00 of the server's (UTC) day.
                if (DateTime.UtcNow.Hour == 0)
                {
                    Assert.True(p.Until(() => p.Label(PlayerRun.Alert + "/messageContent") == "不在开放时间内"), p.Log);
                    return;
                }
                Assert.True(p.Until(() => p.Label(niudan + "/temp_right/lab_todayCount") == "10"), p.Log);
                p.Click(niudan + "/btn_startOne");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_ShowAwardUI07/itemShow") != null), p.Log);
                lock (server.Sync)
                    Assert.True(player.Money > gold);
                Assert.Equal("9", p.Label(niudan + "/temp_right/lab_todayCount"));
            }
        }

        [Fact]
        public void CapsuleMachineOpensAfterAnotherPlatformsEventDraw()
        {
            // A QQ player draws a lucky-coin prize, then spends a starter event coin (prop 355) on a QQ event prize.
            StandInPlayer qq = Account();
            const string niudan = Center + "/UI_NiudanRank";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Niudan");
                if (DateTime.UtcNow.Hour == 0)
                    return;
                Assert.True(p.Until(() => p.Label(niudan + "/temp_right/lab_todayCount") == "10"), p.Log);
                p.Click(niudan + "/btn_startOne");
                Assert.True(p.ClickUntil(niudan + "/btn_Active", () => p.Tree(niudan + "/btn_Loto") != null), p.Log);
                p.Click(niudan + "/btn_startOne");
                Assert.True(p.Until(() => { lock (server.Sync) return GoodsStore.Of(qq).Count(355) == 2; }), p.Log);
            }
            // A guest, whose platform has no event prizes, opens the machine: its winners ticker names the QQ
            // player's lucky-coin prize.
            Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Niudan");
                Assert.True(p.Until(() => (p.Label(niudan + "/panel_Rank/temp_Rank/clone_Award_0/lab_Award") ?? "").Contains("金币")), p.Log);
            }
        }

        [Fact]
        public void EquippingAGunSkinInTheRoomChangesTheGun()
        {
            // VIP 1 unlocks the skin panel's second cannon, 1001 (the stand-in's players own 1000 and 1001).
            StandInPlayer player = Guest(pl => pl.Vip = 1);
            const string plane = "HappyUI_li/UICamera/CenterAnchor/BY_PlaneInfoPanel";
            const string skins = Center + "/UI_EquipmentGunSkinPanel/gunShowPanel/gunGrid";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                // The room list has arrived once the scenes show their pictures.
                Assert.True(p.Until(() => p.Tree(Center + "/BY_LbChooseScenePanel/SceneInfo_1/scene_tex") != null), p.Log);
                p.Click(Center + "/BY_LbChooseScenePanel/btn_ChooseRoom/BtnStart");
                // Once the player is seated, tapping the own seat (the first) opens the skin panel.
                Assert.True(p.ClickUntil(plane + "/weizhi1_spr", () => p.Tree(skins + "/speGun_1001/op_btn") != null), Why(p, "HappyUI_li/UICamera/CenterAnchor"));
                p.Click(skins + "/speGun_1001/op_btn");
                Assert.True(p.Until(() => { lock (server.Sync) return GoodsStore.Of(player).Guns.Single(g => g.iIsEquiped == 1).iPropID == 1001; }), p.Log);
            }
        }

        [Fact]
        public void AGunSeatEquippedInTheBagIsTheRoomsSeat()
        {
            StandInPlayer player = Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.True(SelectInBag(p, "青铜炮座"), p.Log);
                p.Click(Info + "/BtnEquipGunSeat");
                Assert.True(p.Until(() => { lock (server.Sync) return GoodsStore.Of(player).GunSeat == 606; }), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                TaskTests.EnterRoom(p);
                string seat = null;
                Assert.True(p.Until(() => (seat = Child(p, "gunContain/Gun_0", "gunBase_")) != null), p.Log);
                Assert.Equal("gunContain/Gun_0/gunBase_606(Clone)", seat);
            }
        }

        /// <summary>The game run in this process, for the panel no lobby button opens.</summary>
        static Transform Shown(string path)
        {
            Transform t = EngineHost.Find(path);
            return t != null && t.gameObject.activeInHierarchy ? t : null;
        }

        static string Text(string path)
        {
            return Shown(path)?.GetComponent<UILabel>()?.text;
        }

        static bool RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 80 && !done(); i++)
                EngineHost.Run(0.5f, () => System.Threading.Thread.Sleep(20));
            return done();
        }

        static void Press(string path)
        {
            Commands.Run("click " + path, TextWriter.Null);
            EngineHost.Run(0.2f);
        }

        /// <summary>
        /// Nothing in the lobby opens the exchange code panel (UI 149; the exchange shop's bar, UI_Lb_Bottom2, is
        /// opened by nothing either), so this test runs the game in its own process and opens the panel by its
        /// number, as the code opens its panels.
        /// </summary>
        [Fact]
        public void ExchangeCodeIsRefusedWhenEmptyAndRedeemedWhenKnown()
        {
            StandInPlayer player = Guest();
            int coupons = player.Coupon;
            const string code = Center + "/UI_ExchangeCode";
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(home, "BuYu");
            EngineHost.Start("login");
            try
            {
                Assert.True(RunUntil(() =>
                {
                    if (Shown(PlayerRun.Alert + "/alert_confirm_btn") != null)
                        Press(PlayerRun.Alert + "/alert_confirm_btn");
                    return Shown(PlayerRun.LoginPanel + "/btn_QQ") != null;
                }));
                Press(PlayerRun.LoginPanel + "/youkeBtn");
                Press(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(RunUntil(() => (Text(PlayerRun.TopBar + "/tm_RoleHead/lab_Name") ?? "").StartsWith("Guest")));
                Type.GetType("Happy_BuYu.GlobalVO.UIManager, BuYu").GetMethod("OpenUI", new[] { typeof(string), typeof(object), typeof(float), typeof(float) })
                    .Invoke(null, new object[] { "149", null, 0f, 0f });
                Assert.True(RunUntil(() => Shown(code + "/confirm_btn") != null));
                // The input still holds its hint: the panel's own check refuses it.
                Press(code + "/confirm_btn");
                Assert.True(RunUntil(() => Text(Message) == "请输入兑换码"));
                Press(PlayerRun.Alert + "/alert_confirm_btn");
                Commands.Run("type " + code + "/exchange_code_input HAPPYBUYU", TextWriter.Null);
                Press(code + "/confirm_btn");
                Assert.True(RunUntil(() => Text(Center + "/UI_ShowAwardUI02/LbFirstPackage/singleGoods0/goods_num0_lab") == "200"));
                lock (server.Sync)
                    Assert.Equal(coupons + 200, player.Coupon);
            }
            finally
            {
                EngineHost.Quit();
                EngineHost.Reset();
            }
        }
    }
}
