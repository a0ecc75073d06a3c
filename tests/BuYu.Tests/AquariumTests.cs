using System;
using System.Linq;
using BuYu.Server;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Utilities;
using Xunit;
using ServerPlayer = BuYu.Server.Player;

namespace BuYu.Tests
{
    /// <summary>
    /// The aquarium: entering from the lobby's mode select, feeding and curing, the shop and a
    /// furniture placed, expanding the tank, renaming a fish, helping a friend's tank, leaving with the
    /// reminders set; a new player's first guides up to a friend's tank, the storage's other actions and the
    /// visit panel; each played through the Player against the server stand-in, whose aquarium memory
    /// (AquariumStore) the tests read and, for a job's fish and friends, arrange. Also the two level-mode
    /// panels the lobby's bottom bar opens: strengthening the gun and the skills.
    /// </summary>
    public class AquariumTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string Center = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor";
        const string Top = Center + "/AQ_Top";
        const string Bottom = Center + "/AQ_Bottom";
        const string Tank = "AQ_MainUI/fishContain";

        readonly GameServer server;
        readonly AquariumStore store;
        readonly string home = PlayerRun.NewHome();

        public AquariumTests(StandInFixture fixture)
        {
            server = fixture.Server;
            store = AquariumStore.Of(server);
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        Aquarium AquariumOf(ServerPlayer player)
        {
            lock (server.Sync)
                return store.Of(player);
        }

        /// <summary>A fish of that stage in the player's tank, hungry and sick at those times (seconds from now).</summary>
        AquaFish GiveFish(ServerPlayer player, int num, long hungryIn, long sickIn)
        {
            lock (server.Sync)
            {
                AquaFish fish = store.NewFish(store.Of(player), num, true, Now());
                fish.Produce = Now() + hungryIn;
                fish.Sick = Now() + sickIn;
                return fish;
            }
        }

        /// <summary>Logs in (a player who already has a fish, so no first-time guide runs) and enters the aquarium.</summary>
        ServerPlayer Enter(PlayerRun p, long hungryIn = 600, long sickIn = 600)
        {
            Assert.True(p.GuestLogIn(), p.Log);
            ServerPlayer me = server.Players.ById(p.UserId());
            GiveFish(me, 1001, hungryIn, sickIn);
            p.Click(PlayerRun.ModeSelect + "/btn_Mode4");
            Assert.True(p.Until(() => p.Label(Top + "/lab_FishCoin") == "200"), p.Log);
            return me;
        }

        /// <summary>The shop's 装饰 tab, its first goods (furniture 3001) bought and confirmed: it stands in the tank.</summary>
        void BuyFurniture(PlayerRun p, ServerPlayer me)
        {
            p.Click(Bottom + "/btn_Shop");
            Assert.True(p.Until(() => p.Tree(Center + "/AQ_Shop") != null), p.Log);
            p.Click(Center + "/AQ_Shop/tab_btn_item");
            p.Click(Center + "/AQ_Shop/buy_btn");
            Assert.True(p.Until(() => p.Tree(PlayerRun.Alert + "/alert_confirm_btn") != null), p.Log);
            p.Click(PlayerRun.Alert + "/alert_confirm_btn");
            Assert.True(p.Until(() => AquariumOf(me).Funitures.Any(f => f.Num == 3001 && f.InTank)), p.Log);
        }

        bool FishShown(PlayerRun p, string fishNum)
        {
            return (p.Tree(Tank) ?? new System.Collections.Generic.List<string>()).Any(l => l.Trim() == fishNum);
        }

        [Fact]
        public void EnterShowsTheTankAndItsFish()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Enter(p);
                Assert.True(p.Until(() => FishShown(p, "31")), p.Log);
                // No guide runs: the guide panel shows no text and no finger.
                Assert.DoesNotContain(p.Tree(Center + "/AQ_FishGuideUI") ?? new System.Collections.Generic.List<string>(), l => l.Contains("Lab_Content") || l.Contains("Spr_Finger"));
                Assert.Null(p.Tree(PlayerRun.ModeSelect));
                Assert.Equal("10", p.Label(Bottom + "/btn_feed/food_num_lab"));
            }
        }

        [Fact]
        public void FeedAHungryFishThenCureItWhenSick()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                ServerPlayer me = Enter(p, hungryIn: -1, sickIn: 15);
                AquaFish fish = AquariumOf(me).Fish[0];
                // Fed once the tank shows the fish hungry (the game's clock may reach the hungry time a moment later).
                Assert.True(p.Until(() => FishShown(p, "aq_state_hunger")), p.Log);
                p.Click(Bottom + "/btn_feed");
                Assert.True(p.Until(() => fish.FeedCount == 1), p.Log);
                Assert.Equal(9, AquariumOf(me).Item(2201));
                Assert.True(p.Until(() => AquariumOf(me).FishCoin > 200 && p.Label(Top + "/lab_FishCoin") == AquariumOf(me).FishCoin.ToString()), p.Log);

                Assert.True(p.Until(() => fish.Sick < Now() && Now() - fish.Sick > 1), p.Log);
                p.Wait(1);
                p.Click(Bottom + "/btn_cure");
                Assert.True(p.Until(() => fish.Sick > Now()), p.Log);
                Assert.Equal(4, AquariumOf(me).Item(2211));
                Assert.Equal("4", p.Label(Bottom + "/btn_cure/drug_num_lab"));
            }
        }

        [Fact]
        public void BuyFurnitureFromTheShopAndItStandsInTheTank()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                ServerPlayer me = Enter(p);
                BuyFurniture(p, me);
                Assert.Equal(170, AquariumOf(me).FishCoin);
                Assert.True(p.Until(() => FishShown(p, "3001")), p.Log);
            }
        }

        /// <summary>A friend's tank opened from the lobby (the friend's profile), then home: the shop still buys.</summary>
        [Fact]
        public void TheShopBuysAfterAFriendsTankOpenedFromTheLobby()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = server.Players.ById(p.UserId());
                FriendOf(me, "阿丁");
                GiveFish(me, 1001, 600, 600);
                p.Click(PlayerRun.BottomBar + "/btn_Friend");
                string row = Center + "/UI_Friend/listView/table/spr_Game(Clone)";
                Assert.True(p.ClickUntil(Center + "/UI_Friend/btn_2_game", () => p.Label(row + "/name_lab") == "阿丁"), p.Log);
                p.Click(row + "/head_sprBg");
                Assert.True(p.Until(() => p.Label(Center + "/UI_RoleInfo/lab_up_name") == "阿丁"), p.Log);
                p.Click(Center + "/UI_RoleInfo/btn_OpenAQ");
                Assert.True(p.Until(() => p.Label(Top + "/friend_container/fri_lab_Name") == "阿丁"), p.Log);
                p.Click(Bottom + "/btn_home");
                Assert.True(p.Until(() => p.Label(Top + "/lab_FishCoin") == "200"), p.Log);
                BuyFurniture(p, me);
            }
        }

        [Fact]
        public void ExpandTheTank()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                ServerPlayer me = Enter(p);
                p.Click(Center + "/AQ_HelperUI/LeftTab");
                Assert.Equal("5", p.Label(Center + "/AQ_HelperUI/Background/fish_capacity_max_lab"));
                p.Click(Center + "/AQ_HelperUI/Background/expand_btn");
                Assert.True(p.Until(() => p.Tree(Center + "/AQ_ExpandTank") != null), p.Log);
                p.Click(Center + "/AQ_ExpandTank/confirm_btn");
                Assert.True(p.Until(() => p.Label(Center + "/AQ_TankUp/cur_capacity_num") == "8"), p.Log);
                Assert.Equal(1, AquariumOf(me).Dilatation);
                Assert.Equal(80, me.Diamond);
            }
        }

        [Fact]
        public void RenameAFishAndARefusedNameShowsItsAlert()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                ServerPlayer me = Enter(p);
                string rename = Center + "/AQ_FishRename";
                p.Click(Bottom + "/btn_Storage");
                Assert.True(p.Until(() => p.Tree(Center + "/AQ_Storage/btn_rename") != null), p.Log);
                p.Click(Center + "/AQ_Storage/btn_rename");
                Assert.True(p.Until(() => p.Tree(rename) != null), p.Log);
                p.Type(rename + "/input_btn", "a#b");
                p.Click(rename + "/btn_confirm");
                Assert.True(p.Until(() => p.Label(PlayerRun.Alert + "/messageContent") == "名字不能含有#或|"), p.Log);
                Assert.Equal(string.Empty, AquariumOf(me).Fish[0].Name);

                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                p.Type(rename + "/input_btn", "Nemo");
                p.Click(rename + "/btn_confirm");
                Assert.True(p.Until(() => AquariumOf(me).Fish[0].Name == "Nemo"), p.Log);
                Assert.True(p.Until(() => p.Label(PlayerRun.Alert + "/messageContent") == "新的名字修改成功!"), p.Log);
            }
        }

        /// <summary>A new stand-in player, named, and the player's friend both ways.</summary>
        ServerPlayer FriendOf(ServerPlayer me, string nickName)
        {
            ServerPlayer friend = server.Players.Login("aq-" + Guid.NewGuid().ToString("N"), 0);
            friend.NickName = nickName;
            lock (server.Sync)
            {
                SocialWorld world = SocialWorld.Of(server);
                world.Of(me).Friends.Add(friend.UserId);
                world.Of(friend).Friends.Add(me.UserId);
            }
            return friend;
        }

        /// <summary>From the player's tank to the first friend of the rank list, whose tank (its fish 32) shows.</summary>
        void VisitFriend(PlayerRun p, string nickName)
        {
            p.Click(Center + "/AQ_Friend/rank_anim_btn_small");
            string row = Center + "/AQ_Friend/rank_panel/rankUI/rankPanel/rankTable/friend_0";
            Assert.True(p.Until(() => p.Tree(row) != null), p.Log);
            p.Click(row);
            Assert.True(p.Until(() => p.Label(Top + "/friend_container/fri_lab_Name") == nickName && FishShown(p, "32")), p.Log);
        }

        [Fact]
        public void VisitAFriendsTankAndCureItsSickFish()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = server.Players.ById(p.UserId());
                ServerPlayer friend = FriendOf(me, "阿鱼");
                GiveFish(me, 1001, 600, 600);
                AquaFish sick = GiveFish(friend, 2001, 600, -5);

                p.Click(PlayerRun.ModeSelect + "/btn_Mode4");
                Assert.True(p.Until(() => p.Label(Top + "/lab_FishCoin") == "200"), p.Log);
                VisitFriend(p, "阿鱼");

                p.Click(Bottom + "/btn_cure");
                Assert.True(p.Until(() => sick.Sick > Now()), p.Log);
                Assert.Equal(1, AquariumOf(me).HelpCount);
                Assert.True(AquariumOf(friend).Notice);
                // The right bar's help entry, shown on a friend's tank only: helps left of the day's 10.
                Assert.True(p.Until(() => p.Label(Center + "/AQ_Right/aq_friend_operation/operation_label") == "9/10"), p.Log);
            }
        }

        /// <summary>A furniture bought stands once in the player's tank, not in a friend's, and once back home.</summary>
        [Fact]
        public void ABoughtFurnitureStandsOnceAtHomeAndNotInAFriendsTank()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = server.Players.ById(p.UserId());
                ServerPlayer friend = FriendOf(me, "阿戊");
                GiveFish(me, 1001, 600, 600);
                GiveFish(friend, 2001, 600, 600);
                Func<int> pieces = () => (p.Tree(Tank) ?? new System.Collections.Generic.List<string>()).Count(l => l == "  3001");
                p.Click(PlayerRun.ModeSelect + "/btn_Mode4");
                Assert.True(p.Until(() => p.Label(Top + "/lab_FishCoin") == "200"), p.Log);
                BuyFurniture(p, me);
                Assert.True(p.Until(() => pieces() == 1), p.Log);

                VisitFriend(p, "阿戊");
                Assert.Equal(0, pieces());
                p.Click(Bottom + "/btn_home");
                Assert.True(p.Until(() => FishShown(p, "31") && !FishShown(p, "32")), p.Log);
                Assert.Equal(1, pieces());
                // Home again, the bottom bar offers the invite (hidden on the friend's tank).
                Assert.NotNull(p.Tree(Bottom + "/btn_invite"));
            }
        }

        /// <summary>
        /// The tank's help, share and invite panels: the help turns a page and closes; the share hides
        /// the tank's bars, closes and shows them again, and a second time takes the picture, which opens the share
        /// panel; the invite opens from the bottom bar (a friend's id sent) and from the friend bar, and closes.
        /// </summary>
        [Fact]
        public void TheTanksHelpShareAndInviteOpenAndClose()
        {
            const string Help = Center + "/AQ_NewHelp";
            const string Share = Center + "/AQ_Share";
            const string Invite = Center + "/AQ_InviteFriend";
            string[] bars = { Top, Bottom, Center + "/AQ_Right", Center + "/AQ_Friend", Center + "/AQ_HelperUI" };
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = server.Players.ById(p.UserId());
                ServerPlayer friend = FriendOf(me, "阿乙");
                GiveFish(me, 1001, 600, 600);
                p.Click(PlayerRun.ModeSelect + "/btn_Mode4");
                Assert.True(p.Until(() => p.Label(Top + "/lab_FishCoin") == "200"), p.Log);

                p.Click(Top + "/btn_help");
                Assert.True(p.Until(() => p.Tree(Help + "/texture1") != null), p.Log);
                p.Click(Help + "/btn_right");
                Assert.True(p.Until(() => p.Tree(Help + "/texture2") != null && p.Tree(Help + "/texture1") == null), p.Log);
                p.Click(Help + "/btn_close");
                Assert.True(p.Until(() => p.Tree(Help) == null), p.Log);

                p.Click(Bottom + "/btn_Share");
                Assert.True(p.Until(() => p.Tree(Share + "/temp_Spr/spr_Scene") != null && p.Tree(Top) == null), p.Log);
                p.Click(Share + "/temp_Spr/close_btn");
                Assert.True(p.Until(() => p.Tree(Share) == null && bars.All(b => p.Tree(b) != null)), p.Log);
                p.Click(Bottom + "/btn_Share");
                Assert.True(p.Until(() => p.Tree(Share + "/temp_Spr/spr_Scene") != null), p.Log);
                p.Click(Share + "/temp_Spr/spr_Scene");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_GameShare") != null && p.Tree(Share) == null && bars.All(b => p.Tree(b) != null)), p.Log);
                p.Click(Center + "/UI_GameShare/btn_Close");

                p.Click(Bottom + "/btn_invite");
                Assert.True(p.Until(() => p.Tree(Invite + "/btn_invite_friend") != null), p.Log);
                p.Type(Invite + "/input_btn", "11" + friend.UserId);
                p.Click(Invite + "/btn_add_friend");
                Assert.True(p.Until(() => p.Tree(Invite) == null), p.Log);
                p.Click(Center + "/AQ_Friend/add_friend_btn");
                Assert.True(p.Until(() => p.Tree(Invite + "/btn_invite_friend") != null), p.Log);
                p.Click(Invite + "/btn_close");
                Assert.True(p.Until(() => p.Tree(Invite) == null), p.Log);
                Assert.False(p.Logged("Exception"), p.Log);
            }
        }

        /// <summary>
        /// A new player (no fish yet) is guided: the first fish bought, then the friend list, whose first
        /// row is the guide NPC (its head a bundled texture), and the NPC's tank; once the guide ends the
        /// player visits a friend's tank and cures its sick fish with one of the player's medicines.
        /// </summary>
        [Fact]
        public void ANewPlayerIsGuidedToTheNpcsTankThenVisitsAndHelpsAFriend()
        {
            const string Guide = Center + "/AQ_FishGuideUI";
            const string Award = Center + "/UI_ShowAwardUI04";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = server.Players.ById(p.UserId());
                ServerPlayer friend = FriendOf(me, "阿贝");
                AquaFish sick = GiveFish(friend, 2001, 600, -5);

                p.Click(PlayerRun.ModeSelect + "/btn_Mode4");
                Assert.True(p.ClickUntil(Guide + "/tip_arrow_spr", () => p.Label(Top + "/friend_container/fri_lab_Name") == "杰克"), p.Log);
                Assert.Equal(1, AquariumOf(me).Fish.Count);
                // The NPC's tank: a tap (the first only finishes the typing) takes the guide's award, closed; the
                // arrow leads home, then the last pages.
                Assert.True(p.ClickUntil(Guide + "/collision", () => p.Tree(Award) != null), p.Log);
                Assert.True(p.ClickUntil(Award + "/btn_Ok", () => p.Tree(Award) == null), p.Log);
                Assert.True(p.ClickUntil(Guide + "/tip_arrow_spr", () => p.Tree(Center + "/AQ_OldFish_Guide") != null), p.Log);
                Assert.True(p.ClickUntil(Center + "/AQ_OldFish_Guide/confirm_btn", () => p.Tree(Center + "/AQ_MultLogin/close_btn") != null), p.Log);
                Assert.True(p.ClickUntil(Center + "/AQ_MultLogin/close_btn", () => p.Tree(Center + "/AQ_MultLogin") == null), p.Log);
                // Home: the top bar shows the player, not the NPC.
                Assert.Equal(me.NickName, p.Label(Top + "/aquarium_container/aq_lab_Name"));
                Assert.DoesNotContain(p.Tree(Top), l => l.Contains("杰克"));

                p.Click(Center + "/AQ_Friend/rank_anim_btn_small");
                string row = Center + "/AQ_Friend/rank_panel/rankUI/rankPanel/rankTable/friend_0";
                Assert.True(p.Until(() => p.Label(row + "/name_lab") == "阿贝"), p.Log);
                p.Click(row);
                Assert.True(p.Until(() => p.Label(Top + "/friend_container/fri_lab_Name") == "阿贝" && FishShown(p, "32")), p.Log);
                p.Click(Bottom + "/btn_cure");
                Assert.True(p.Until(() => sick.Sick > Now()), p.Log);
                Assert.Equal(1, AquariumOf(me).HelpCount);
                Assert.True(p.Until(() => p.Label(Bottom + "/btn_cure/drug_num_lab") == "4"), p.Log);
            }
        }

        /// <summary>
        /// The storage's actions and the visit panel, for a player with blue crystals (the card of
        /// shop row 102: five for a pufferfish), a clownfish fry (grows into its adult for 20 fish coin), the
        /// seabed scene and a coral in the tank, and whom a friend visited: the crystals exchanged for a
        /// pufferfish; the fry grown, put in storage and back, released for 40; the scene used and taken off,
        /// sold for 50; the coral sold for 15; the visitor shown; a player to befriend shown.
        /// </summary>
        [Fact]
        public void TheStorageExchangesGrowsMovesReleasesUsesAndSellsAndTheVisitPanelShowsPlayers()
        {
            const string Storage = Center + "/AQ_Storage";
            const string Visit = Center + "/AQ_Visit_Friend";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = server.Players.ById(p.UserId());
                ServerPlayer visitor = server.Players.Login("aq-" + Guid.NewGuid().ToString("N"), 0);
                ServerPlayer other = server.Players.Login("aq-" + Guid.NewGuid().ToString("N"), 0);
                visitor.NickName = "阿丙";
                other.NickName = "阿丁";
                AquaFish fry;
                lock (server.Sync)
                {
                    SocialWorld.Of(server).Of(me).Friends.Add(visitor.UserId);
                    // The latest logged in is recommended first.
                    other.LastLogin = DateTime.Now.AddDays(1);
                    Aquarium aq = store.Of(me);
                    aq.Items.Clear();
                    aq.Items[2301] = 1;
                    aq.Funitures.Add(new AquaFuniture { Id = aq.NewId(), Num = 3001, InTank = true, Depth = 20 });
                    aq.Visitors.Add(visitor);
                    aq.Notice = true;
                    fry = store.NewFish(aq, 1001, true, Now());
                    fry.Produce = fry.Sick = Now() + 600;
                }
                // The goods stand-in gives its starter props (blue crystals among them) with the bag's first list.
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_Bag/goodsShowPanel/tm_sw_child/1") != null), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                p.Click(PlayerRun.ModeSelect + "/btn_Mode4");
                Assert.True(p.Until(() => p.Label(Top + "/lab_FishCoin") == "200"), p.Log);
                int crystals;
                lock (server.Sync)
                    crystals = me.Props[350];
                Assert.True(p.ClickUntil(Bottom + "/btn_Storage", () => p.Tree(Storage + "/tab_btn_pokedex") != null), p.Log);

                p.Click(Storage + "/tab_btn_pokedex");
                p.Click(Storage + "/btn_exchange");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => AquariumOf(me).Fish.Count == 2), p.Log);
                Assert.Equal(2001, AquariumOf(me).Fish[1].Cof.num);
                Assert.Equal(crystals - 5, me.Props[350]);
                Assert.True(p.ClickUntil(Center + "/UI_ShowAwardUI04/btn_Ok", () => p.Tree(Center + "/UI_ShowAwardUI04") == null), p.Log);

                p.Click(Storage + "/tab_btn_fish");
                Assert.True(p.Until(() => p.Label(Storage + "/fish_state_label") == "鱼苗"), p.Log);
                p.Click(Storage + "/right_container/fish_btns/btn_uplevel");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(Storage + "/fish_state_label") == "成年鱼"), p.Log);
                Assert.Equal(1002, fry.Cof.num);
                Assert.Equal(180, AquariumOf(me).FishCoin);
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");

                p.Click(Storage + "/right_container/fish_btns/btn_reback_fish");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => !fry.InTank), p.Log);
                p.Click(Storage + "/right_container/fish_btns/btn_reback_fish");
                Assert.True(p.Until(() => fry.InTank), p.Log);
                p.Click(Storage + "/right_container/fish_btns/btn_release");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(Storage + "/lab_Fishcoin") == "220"), p.Log);
                Assert.DoesNotContain(fry, AquariumOf(me).Fish);

                p.Click(Storage + "/tab_btn_item");
                Assert.True(p.Until(() => p.Label(Storage + "/name_label") == "海底布景"), p.Log);
                p.Click(Storage + "/right_container/funi_btns/btn_use");
                Assert.True(p.Until(() => AquariumOf(me).Scene == 1), p.Log);
                p.Click(Storage + "/right_container/funi_btns/btn_use");
                Assert.True(p.Until(() => AquariumOf(me).Scene == 0), p.Log);
                p.Click(Storage + "/right_container/funi_btns/btn_sell");
                p.Click(Center + "/AQ_NumUI/confirm_btn");
                Assert.True(p.Until(() => p.Label(Storage + "/name_label") == "珊瑚"), p.Log);
                Assert.Equal(0, AquariumOf(me).Item(2301));
                p.Click(Storage + "/right_container/funi_btns/btn_sell");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(Storage + "/lab_Fishcoin") == "285"), p.Log);
                Assert.Empty(AquariumOf(me).Funitures);
                p.Click(Storage + "/close_btn");

                Assert.True(p.ClickUntil(Bottom + "/btn_visite_info", () => p.Label(Visit + "/Visit_Container/visitors_con/visitor_con1/name_label") == "阿丙"), p.Log);
                p.Click(Visit + "/tab_recommen_btn");
                Assert.True(p.Until(() => p.Label(Visit + "/Recommen_Container/friend_con1/name_label") == "阿丁"), p.Log);
            }
        }

        /// <summary>A fish tapped in the tank shows its details (UI 199), which close by their close button.</summary>
        [Fact]
        public void AFishsDetailsCloseByTheirCloseButton()
        {
            const string Info = Center + "/AQ_FishInfo";
            using (PlayerRun p = new PlayerRun(home))
            {
                Enter(p);
                Assert.True(p.Until(() => FishShown(p, "31")), p.Log);
                // Taps across the tank, as one looks for the swimming fish, until its details show.
                int tap = 0;
                Assert.True(p.Until(() =>
                {
                    for (int i = 0; i < 6 && p.Tree(Info) == null; i++, tap++)
                        RoomAim.ClickAt(p, new UnityEngine.Vector2(180 + 115 * (tap % 9), 100 + 80 * (tap / 9 % 6)));
                    return p.Tree(Info) != null;
                }), p.Log);
                p.Click(Info + "/close_btn");
                Assert.True(p.Until(() => p.Tree(Info) == null), p.Log);
            }
        }

        [Fact]
        public void LeaveAndTheLobbyShowsTheReminder()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Enter(p, hungryIn: -1);
                Assert.True(p.Until(() => FishShown(p, "31")), p.Log);
                p.Click(Top + "/btn_Pause");
                Assert.True(p.Until(() => p.Tree(PlayerRun.ModeSelect) != null), p.Log);
                Assert.Null(p.Tree("AQ_MainUI"));
                Assert.NotNull(p.Tree(PlayerRun.ModeSelect + "/spr_fishchat"));
                Assert.Equal("你的鱼饿了", p.Label(PlayerRun.ModeSelect + "/spr_fishchat/lab_fishchat"));
            }
        }

        [Fact]
        public void StrengthenTheGunForBeansUpToItsLastLevel()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                string power = Center + "/AO_StrengthenUI/item1";
                // The stand-in's record: 100 beans, every strength at level 0.
                Assert.True(p.ClickUntil(PlayerRun.BottomBar + "/btn_Strengthen", () => p.Label(Center + "/AO_StrengthenUI/lab_bean") == "100"), p.Log);
                Assert.Equal("Lv0", p.Label(power + "/lab_lv"));
                Assert.Equal("0", p.Label(power + "/lab_value"));
                p.Click(power + "/btn_up");
                Assert.True(p.Until(() => p.Label(power + "/lab_lv") == "Lv1"), p.Log);
                Assert.Equal("90", p.Label(Center + "/AO_StrengthenUI/lab_bean"));
                Assert.Equal("5", p.Label(power + "/lab_value"));
                Assert.Equal("20", p.Label(power + "/lab_need"));

                // AO_StrengthenCof.xml: level 3 (10 + 20 + 30 beans) is power's last.
                p.Click(power + "/btn_up");
                Assert.True(p.Until(() => p.Label(power + "/lab_lv") == "Lv2"), p.Log);
                p.Click(power + "/btn_up");
                Assert.True(p.Until(() => p.Label(power + "/lab_need") == "MAX"), p.Log);
                Assert.Equal("40", p.Label(Center + "/AO_StrengthenUI/lab_bean"));
                Assert.Equal("威力强化成功!", p.Label(PlayerRun.Alert + "/messageContent"));
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                p.Click(power + "/btn_up");
                Assert.True(p.Until(() => p.Label(PlayerRun.Alert + "/messageContent") == "已强化到最高等级"), p.Log);
            }
        }

        [Fact]
        public void UpgradeASkillThenResetTheSkillsForDiamonds()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                ServerPlayer me = server.Players.ById(p.UserId());
                string ui = Center + "/AO_SkillUI";
                Assert.True(p.ClickUntil(PlayerRun.BottomBar + "/btn_Skill", () => p.Label(ui + "/lab_point") == "3"), p.Log);
                Assert.Equal("锁定", p.Label(ui + "/skill2/lab_name"));
                p.Click(ui + "/skill2/btn_up");
                Assert.True(p.Until(() => p.Label(ui + "/skill2/lab_lv") == "Lv2"), p.Log);
                Assert.Equal("6s", p.Label(ui + "/skill2/lab_time"));
                Assert.Equal("2", p.Label(ui + "/lab_point"));

                int diamonds = me.Diamond;
                p.Click(ui + "/btn_reset");
                Assert.True(p.Until(() => p.Label(PlayerRun.Alert + "/messageContent") == "花费50钻石重置技能点?"), p.Log);
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(ui + "/skill2/lab_lv") == "Lv1" && p.Label(ui + "/lab_point") == "3"), p.Log);
                Assert.Equal(diamonds - 50, me.Diamond);
                Assert.Equal(me.Diamond.ToString(), p.Label(PlayerRun.TopBar + "/tm_Diamond/lab_Diamond"));
            }
        }
    }

    /// <summary>
    /// The rules the aquarium's jobs rest on, through the game's own classes and its tables under
    /// Assets/ as the game loads them (AQ_Data.LoadConfig).
    /// </summary>
    [Collection("stand-in")]
    public class AquariumRuleTests
    {
        [Fact]
        public void TankCapacityGrowsWithExpansionsAsFarAsTheLevelAllows()
        {
            BY_ConfGameData data = UnityEngine.ScriptableObject.CreateInstance<BY_ConfGameData>();
            AQ_Data.LoadConfig(new ConfFileReader(), data);
            AQ_Data.ParseConfig(data);
            // aquariumBox.xml: level 0 holds 5, level 1 with one expansion 8, level 5 with two 12.
            Assert.Equal(5, AQ_UpgradeData.GetPopulationMax(0, 1));
            Assert.Equal(8, AQ_UpgradeData.GetPopulationMax(1, 1));
            Assert.Equal(8, AQ_UpgradeData.GetPopulationMax(1, 5));
            Assert.Equal(12, AQ_UpgradeData.GetPopulationMax(2, 5));
            // The first expansion costs 20 diamonds (goods 1).
            Assert.Equal(new System.Collections.Generic.List<int> { 1, 20 }, AQ_UpgradeData.GetExpandLevel(1).prices);
        }

        [Fact]
        public void ANamesLengthCountsAWideCharacterTwice()
        {
            Assert.Equal(4, AQ_FishRename.GetLength("Nemo"));
            Assert.Equal(4, AQ_FishRename.GetLength("阿鱼"));
            // Six wide characters pass the limit of 10; five do not.
            Assert.True(AQ_FishRename.GetLength("小丑鱼的名字") > 10);
            Assert.Equal(10, AQ_FishRename.GetLength("小丑鱼名字"));
        }
    }
}
