using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BuYu.Server;
using Xunit;
using ServerPlayer = BuYu.Server.Player;

namespace BuYu.Tests
{
    /// <summary>
    /// The lobby's social panels: friends, club, ranks, mail, share, profile, feedback and the
    /// level-up panel, each played through the ServerPlayer (PlayerRun) against the server stand-in, whose
    /// social memory (SocialWorld) the tests read and, for the other players of a job, arrange.
    /// </summary>
    public class SocialTests : IDisposable, IClassFixture<StandInFixture>
    {

        const string Center = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor";
        const string FriendBg = "MyRoot/UI_Root/Camera_Lb_Bg/Anchor/UI_Friend_Bg";
        const string Friend = Center + "/UI_Friend";
        const string ClubPanel = Center + "/UI_Faction";

        readonly GameServer server;
        readonly SocialWorld world;
        readonly string home = PlayerRun.NewHome();

        public SocialTests(StandInFixture fixture)
        {
            server = fixture.Server;
            world = SocialWorld.Of(server);
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        /// <summary>Another player of the server (a QQ account), with a short name that fits any label.</summary>
        ServerPlayer Other(string name)
        {
            ServerPlayer other = server.Players.Login("social-" + Guid.NewGuid().ToString("N"), 0);
            other.NickName = name;
            return other;
        }

        /// <summary>The QQ account of the sign-in stand-in in a user folder (its open id in the folder's msdk folder), known to the server.</summary>
        ServerPlayer Account(string folder)
        {
            string openId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(folder, "BuYu", "msdk"));
            File.WriteAllText(Path.Combine(folder, "BuYu", "msdk", "account_2.txt"), openId);
            return server.Players.Login(openId, 0);
        }

        ServerPlayer Me(PlayerRun p)
        {
            return server.Players.ById(p.UserId());
        }

        /// <summary>A look at the social memory under the server's lock, as its handlers take it: the other classes'
        /// players change it at the same time (and Of adds the record of a player it has not met).</summary>
        T Look<T>(Func<T> look)
        {
            lock (server.Sync)
                return look();
        }

        void Befriend(ServerPlayer a, ServerPlayer b)
        {
            lock (server.Sync)
            {
                world.Of(a).Friends.Add(b.UserId);
                world.Of(b).Friends.Add(a.UserId);
            }
        }

        /// <summary>A club led by admin, the others members who joined yesterday.</summary>
        Club NewClub(ServerPlayer admin, string name, params ServerPlayer[] members)
        {
            lock (server.Sync)
            {
                Club club = world.NewClub(admin, name);
                club.JoinType = 3;
                foreach (ServerPlayer m in members)
                    club.Members.Add(new ClubMember { Player = m, Joined = DateTime.Now.AddDays(-1) });
                return club;
            }
        }

        bool OpenClub(PlayerRun p)
        {
            p.Click(PlayerRun.BottomBar + "/btn_Faction");
            return p.Until(() => p.Tree(ClubPanel) != null);
        }

        /// <summary>Clicks a button of the club panel until the panel it opens shows, as a person taps again:
        /// the club panel ignores clicks until its member lists have come in.</summary>
        bool OpenFromClub(PlayerRun p, string button, string panel)
        {
            return p.ClickUntil(ClubPanel + "/" + button, () => p.Tree(panel) != null);
        }

        bool OpenFriends(PlayerRun p)
        {
            p.Click(PlayerRun.BottomBar + "/btn_Friend");
            return p.Until(() => p.Tree(Friend) != null);
        }

        /// <summary>Clicks a tab of the friend panel until its first row shows the name, as a person taps again:
        /// the panel ignores clicks while its first lists (platform friends, gifts) are still coming in.</summary>
        bool FriendTab(PlayerRun p, string tab, string row, string name)
        {
            return p.ClickUntil(Friend + "/" + tab, () => p.Label(row + "/name_lab") == name);
        }

        [Fact]
        public void FriendListShowsAFriendAndTheFriendsInfo()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer friend = Other("阿鱼");
                Befriend(Me(p), friend);
                Assert.True(OpenFriends(p), p.Log);
                string row = Friend + "/listView/table/spr_Game(Clone)";
                Assert.True(FriendTab(p, "btn_2_game", row, "阿鱼"), p.Log);
                p.Click(row + "/head_sprBg");
                Assert.True(p.Until(() => p.Label(Center + "/UI_RoleInfo/lab_up_name") == "阿鱼"), p.Log);
                Assert.Equal(friend.Level.ToString(), p.Label(Center + "/UI_RoleInfo/lab_up_lv"));
            }
        }

        [Fact]
        public void TheRecommendTabHidesTheNearbyTabsBar()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                Assert.True(OpenFriends(p), p.Log);
                // The nearby tab shows its bar (location, man, woman, change); the recommend tab hides it.
                Assert.True(p.ClickUntil(Friend + "/btn_4_nearly", () => p.Tree(Friend + "/tm_bottom/btn_change") != null), p.Log);
                p.Click(Friend + "/btn_5_recommend");
                Assert.True(p.Until(() => p.Tree(Friend + "/tm_bottom") == null), p.Log);
                Assert.DoesNotContain(p.Tree(Friend), l => l.Trim() == "btn_change" || l.Trim() == "tog_position");
            }
        }

        [Fact]
        public void SearchingAPlayerByIdSendsThemAFriendApplication()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                ServerPlayer other = Other("阿贝");
                Assert.True(OpenFriends(p), p.Log);
                p.Click(FriendBg + "/btn_addfriend");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_Friend_SceondInfoUI") != null), p.Log);
                // A QQ player's ids are shown and typed with the zone prefix "11".
                p.Type(Center + "/UI_Friend_SceondInfoUI/searchname", "11" + other.UserId);
                p.Click(Center + "/UI_Friend_SceondInfoUI/btn_search");
                Assert.True(p.Until(() => p.Tree(Center + "/UI_AQ_AddFriend") != null), p.Log);
                p.Click(Center + "/UI_AQ_AddFriend/btn_add");
                Assert.True(p.Until(() => Look(() => world.Of(other).Applies.ContainsKey(me.UserId))), p.Log);
                Assert.False(Look(() => world.Of(other).Friends.Contains(me.UserId)));
            }
        }

        [Fact]
        public void AgreeingToAnApplicationMakesBothFriends()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                ServerPlayer other = Other("阿丙");
                lock (server.Sync)
                    world.Of(me).Applies[other.UserId] = "加我";
                Assert.True(OpenFriends(p), p.Log);
                string row = Friend + "/listView/table/spr_Apply(Clone)";
                Assert.True(FriendTab(p, "btn_3_apply", row, "阿丙"), p.Log);
                // The panel drops a tap while one of its lists is still coming in: tap Agree again until the server has it.
                Assert.True(p.Until(() =>
                {
                    if (Look(() => world.Of(me).Friends.Contains(other.UserId)))
                        return true;
                    if (p.Label(row + "/name_lab") == "阿丙")
                        p.Click(row + "/btn_Agree");
                    return false;
                }), p.Log);
                Assert.Contains(me.UserId, Look(() => world.Of(other).Friends.ToList()));
            }
        }

        [Fact]
        public void GivingAFriendGoldSendsThemAMessage()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer friend = Other("阿丁");
                int gold = friend.Money;
                Befriend(Me(p), friend);
                Assert.True(OpenFriends(p), p.Log);
                string row = Friend + "/listView/table/spr_Game(Clone)";
                Assert.True(FriendTab(p, "btn_2_game", row, "阿丁"), p.Log);
                p.Click(row + "/btn_Tili");
                // The friend has a QQ open id, so the blessing message can follow the gold.
                Assert.True(p.Until(() => p.Tree(Center + "/UI_SendFriendMsg") != null), p.Log);
                Assert.True(friend.Money > gold);
                p.Click(Center + "/UI_SendFriendMsg/btn_send");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Logged("QQShare: WGSendToQQGameFriend sent")), p.Log);
            }
        }

        [Fact]
        public void ChattingOnTheClubBoardReachesTheClub()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                ServerPlayer other = Other("阿戊");
                Club club = NewClub(other, "鱼塘", me);
                lock (server.Sync)
                {
                    world.Say(club, other, "大家好");
                    world.Say(club, other, "欢迎");
                }
                Assert.True(OpenClub(p), p.Log);
                string board = Center + "/UI_FactionChat";
                Assert.True(OpenFromClub(p, "btn_chat", board), p.Log);
                Assert.True(p.Until(() => p.Tree(board + "/chat_grid/chat_1_L") != null), p.Log);
                p.Type(board + "/chat_Input", "你好");
                p.Click(board + "/send_btn");
                Assert.True(p.Until(() => club.Chat.Any(l => l.From == me && l.Content == "你好")), p.Log);
                Assert.True(p.Until(() => p.Tree(board + "/chat_grid/chat_2_R") != null), p.Log);
                // Each line has its bubble, and no empty bubble stands beside them.
                Assert.DoesNotContain(p.Tree(board + "/chat_grid"), l => l.Trim() == "chat_L" || l.Trim() == "chat_R");
            }
        }

        /// <summary>From the lobby's bottom bar through the club list to its create panel, whose path it returns.</summary>
        static string OpenClubCreation(PlayerRun p)
        {
            p.Click(PlayerRun.BottomBar + "/btn_Faction");
            string list = Center + "/UI_FactionList";
            Assert.True(p.Until(() => p.Tree(list) != null), p.Log);
            p.Click(list + "/btn_creat");
            string create = Center + "/UI_CreatFaction";
            Assert.True(p.Until(() => p.Tree(create) != null), p.Log);
            return create;
        }

        [Fact]
        public void CreatingAClubRefusesAnEmptyNameAndMakesANamedOne()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                int diamonds = me.Diamond;
                string create = OpenClubCreation(p);
                p.Click(create + "/btn_creat");
                Assert.True(p.Until(() => p.Label(PlayerRun.Alert + "/messageContent") == "请输入俱乐部名字"), p.Log);
                Assert.Null(Look(() => world.ClubOf(me)));
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                p.Type(create + "/nameinput", "捕鱼会");
                p.Click(create + "/btn_creat");
                Assert.True(p.Until(() => p.Label(ClubPanel + "/lab_ClubName") == "捕鱼会"), p.Log);
                Club club = Look(() => world.ClubOf(me));
                Assert.Equal("捕鱼会", club.Name);
                Assert.Equal(2, club.Member(me.UserId).Position);
                Assert.True(me.Diamond < diamonds);
            }
        }

        /// <summary>A create that the server turns down (the name is taken) answered with the refusal's result code in
        /// the create's own reply, as the club list's replies carry theirs: the diamonds stay and no club opens.</summary>
        [Fact]
        public void ARefusedClubCreationKeepsTheDiamondsAndOpensNoClub()
        {
            string name = "同名会" + Guid.NewGuid().ToString("N").Substring(0, 4);
            NewClub(Other("阿同"), name);
            int mine = 0;
            bool refused = false;
            server.Handlers.Http(129, req =>
            {
                if (req.Player != null && req.Player.UserId == Volatile.Read(ref mine))
                {
                    req.Reply(7, 0);
                    refused = true;
                }
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                Volatile.Write(ref mine, p.UserId());
                string diamonds = p.Label(PlayerRun.TopBar + "/tm_Diamond/lab_Diamond");
                string create = OpenClubCreation(p);
                p.Type(create + "/nameinput", name);
                p.Click(create + "/btn_creat");
                Assert.True(p.Until(() => Volatile.Read(ref refused)), p.Log);
                p.Wait(2);
                Assert.Null(p.Tree(ClubPanel));
                Assert.NotNull(p.Tree(create + "/btn_creat"));
                Assert.Equal(diamonds, p.Label(PlayerRun.TopBar + "/tm_Diamond/lab_Diamond"));
            }
        }

        [Fact]
        public void APromotedClubIsJoinedFromTheLobbysMarquee()
        {
            Club club = NewClub(Other("阿推"), "推广会");
            lock (server.Sync)
                club.ExtendNum = 1;
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                // The marquee promotes the clubs that paid for it, with a join button for a player in no club.
                string join = Center + "/UI_RunningPackLlight/Club_extend/extend_content/btn_join_club";
                Assert.True(p.Until(() => p.Tree(join) != null), p.Log);
                p.Click(join);
                Assert.True(p.Until(() => Look(() => world.ClubOf(me)) != null), p.Log);
            }
        }

        [Fact]
        public void SearchingTheClubListByNameAndApplyingJoinsTheClub()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                string name = "钓鱼台" + Guid.NewGuid().ToString("N").Substring(0, 4);
                Club club = NewClub(Other("阿己"), name);
                p.Click(PlayerRun.BottomBar + "/btn_Faction");
                string list = Center + "/UI_FactionList";
                Assert.True(p.Until(() => p.Tree(list) != null), p.Log);
                p.Type(list + "/searchInput", name);
                p.Click(list + "/btn_search");
                // The first club found is selected and its chairman shown.
                Assert.True(p.Until(() => p.Tree(list + "/table/ClubItem_0000") != null && p.Label(list + "/lab_AdminName") == "阿己"), p.Log);
                p.Click(list + "/btn_apply");
                Assert.True(p.Until(() => club.Member(me.UserId) != null), p.Log);
                Assert.True(p.Until(() => p.Tree(ClubPanel) != null), p.Log);
            }
        }

        [Fact]
        public void TheMembersPanelListsTheClubsMembers()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                NewClub(Other("阿庚"), "鱼乐会", Me(p));
                Assert.True(OpenClub(p), p.Log);
                Assert.True(OpenFromClub(p, "btn_member", Center + "/UI_FactionMember"), p.Log);
                string rows = Center + "/UI_FactionMember/panel_Member/table_Member";
                Assert.True(p.Until(() => p.Label(rows + "/MemberItem_0000/lab_name") == "阿庚"), p.Log);
                Assert.NotNull(p.Tree(rows + "/MemberItem_0001"));
            }
        }

        [Fact]
        public void RollingTheClubDiceAndClaimingGivesFishCoins()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                NewClub(Other("阿辛"), "骰子会", me);
                Assert.True(OpenClub(p), p.Log);
                string dice = Center + "/UI_FactionDice";
                Assert.True(OpenFromClub(p, "btn_Task", dice), p.Log);
                p.Click(dice + "/temp_DiceBtn/btn_Roll");
                Assert.True(p.Until(() => Look(() => world.Of(me).Rolls == 1 && world.Of(me).Dice != null)), p.Log);
                int sixes = Look(() => world.Of(me).Dice.Count(d => d == 6));
                int purse = Look(() => AquariumStore.Of(server).Of(me).FishCoin);
                p.Wait(6);
                p.Click(dice + "/temp_DiceBtn/btn_Get");
                Assert.True(p.Until(() => Look(() => world.Of(me).Dice == null)), p.Log);
                int coins = world.Tables.m_listClubDiceInfo.First(a => a.actCount == sixes).awardArr[1];
                Assert.Equal(purse + coins, Look(() => AquariumStore.Of(server).Of(me).FishCoin));
            }
        }

        /// <summary>A new log in brings the dice's state from the server: a roll used today leaves one roll fewer, and the
        /// fish coin is the aquarium's. The day's free changes were used up before the next roll, so its changes are
        /// priced by the roll's count, as the panel shows and takes off.</summary>
        [Fact]
        public void TheClubDiceShowTheRollsLeftAfterANewLogIn()
        {
            ServerPlayer me = Account(home);
            NewClub(Other("阿投"), "掷骰会", me);
            lock (server.Sync)
            {
                world.Of(me).Rolls = 1;
                world.Of(me).Changes = world.Tables.freeChangeTime + 5;
            }
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                Assert.True(OpenClub(p), p.Log);
                string dice = Center + "/UI_FactionDice";
                Assert.True(OpenFromClub(p, "btn_Task", dice), p.Log);
                Assert.Equal((world.Tables.restRollCount - 1).ToString(), p.Label(dice + "/temp_Diceinfo/lab_Today/lab_rollTime"));
                Assert.Equal(Look(() => AquariumStore.Of(server).Of(me).FishCoin).ToString(), p.Label(dice + "/lab_FishCoin"));
                p.Click(dice + "/temp_DiceBtn/btn_Roll");
                Assert.True(p.Until(() => Look(() => world.Of(me).Dice != null)), p.Log);
                p.Wait(6);
                p.Click(dice + "/temp_DiceBtn/btn_Change");
                Assert.True(p.Until(() => Look(() => world.Of(me).RoundChanges == 1)), p.Log);
                Assert.True(p.Until(() => p.Label(dice + "/lab_Diamond") == Look(() => me.Diamond).ToString()), p.Log);
            }
        }

        /// <summary>A club whose yesterday (the player among those who contributed) left red packets; the player
        /// draws one.</summary>
        [Fact]
        public void OpeningAClubRedPacketGivesItsGold()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                Club club = NewClub(Other("阿壬"), "红包会", me);
                lock (server.Sync)
                {
                    club.Member(me.UserId).Today = 10;
                    club.Members[0].Today = 10;
                    world.EndDay(club);
                }
                int packets = club.Packets.Count;
                Assert.True(packets > 0);
                int gold = me.Money;
                Assert.True(OpenClub(p), p.Log);
                string panel = Center + "/UI_FactionRedPacket";
                Assert.True(OpenFromClub(p, "btn_getwelfare", panel), p.Log);
                p.Click(panel + "/btn_award");
                Assert.True(p.Until(() => club.Drawn.Any(d => d[0] == me.UserId)), p.Log);
                int money = club.Drawn.First(d => d[0] == me.UserId)[1];
                Assert.True(money > 0);
                Assert.Equal(gold + money, me.Money);
                Assert.True(p.Until(() => p.Label(Center + "/UI_ShowAwardUI03/Item_clone/tf_count/lab_count") == money.ToString()), p.Log);
                // The panel counts the packets left of all.
                Assert.True(p.Until(() => (p.Label(panel + "/lab_curRedPecket") ?? "").EndsWith((packets - 1) + "/" + packets)), p.Log);
            }
        }

        [Fact]
        public void TheClubRanksListTheClubsByContribution()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                Club club = NewClub(Other("阿癸"), "第一会", Me(p));
                lock (server.Sync)
                    club.Members[0].Week = int.MaxValue / 2;
                Assert.True(OpenClub(p), p.Log);
                Assert.True(p.Until(() => p.Label(ClubPanel + "/lab_Rank3") == "1"), p.Log);
                string rank = Center + "/UI_FactionRank";
                Assert.True(OpenFromClub(p, "btn_rank", rank), p.Log);
                Assert.True(p.Until(() => p.Label(rank + "/table/ClubItem_0010/tm/lab_name") == "第一会"), p.Log);
            }
        }

        /// <summary>The chairman's club panel opens without its upgrade and invite boxes; each shows when its button is tapped.</summary>
        [Fact]
        public void TheClubsUpgradeAndInviteBoxesShowOnlyWhenTapped()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                NewClub(Me(p), "扩容会");
                Assert.True(OpenClub(p), p.Log);
                Assert.DoesNotContain(p.Tree(ClubPanel), l => l.Contains("confirm_btn") || l.Contains("btn_InviteOK"));
                Assert.True(p.ClickUntil(ClubPanel + "/btn_UpLv", () => p.Tree(ClubPanel + "/Panel_secondUI/confirm_btn") != null), p.Log);
                Assert.True(p.ClickUntil(ClubPanel + "/btn_Invite", () => p.Tree(ClubPanel + "/panel_Invite/btn_InviteOK") != null), p.Log);
            }
        }

        [Fact]
        public void TheRankListsShowTheRichestPlayerFirst()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                ServerPlayer me = Me(p);
                lock (server.Sync)
                {
                    me.NickName = "首富";
                    me.Money = int.MaxValue / 2;
                }
                p.Click(PlayerRun.BottomBar + "/btn_Rank");
                string row = Center + "/UI_Rank/table/spr_Clone/tm";
                Assert.True(p.Until(() => p.Label(row + "/lab_Name") == "首富"), p.Log);
                // The first three places show their medal (spr_tag), the number's label hidden.
                Assert.NotNull(p.Tree(row + "/spr_tag"));
                Assert.Null(p.Tree(row + "/spr_tag/lab_rank"));
            }
        }

        /// <summary>The welcome mail is the only one: its claim empties the list, which leaves no claim button to tap again.</summary>
        [Fact]
        public void CollectingTheWelcomeMailsGoldEmptiesTheListAndLeavesNoClaim()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                ServerPlayer me = Me(p);
                int gold = me.Money;
                p.Click(PlayerRun.BottomBar + "/btn_Mail");
                string mail = Center + "/UI_MGMessage";
                Assert.True(p.Until(() => p.Label(mail + "/spr_right/lab_content_right") == "欢迎来到捕鱼!"), p.Log);
                p.Click(mail + "/spr_right/btn_gain");
                Assert.True(p.Until(() => me.Money == gold + 1000), p.Log);
                Assert.True(p.Until(() => p.Tree(mail + "/spr_alert") != null), p.Log);
                Assert.DoesNotContain(p.Tree(mail), l => l.Trim() == "btn_gain");
                p.Click(mail + "/spr_right/btn_gain");
                Assert.False(p.Logged("ArgumentOutOfRangeException"), p.Log);
            }
        }

        /// <summary>A chairman invites a friend from the friend's profile; the friend, logging in beside them, finds
        /// the invitation among the mails and agrees.</summary>
        [Fact]
        public void AClubInvitationArrivesAsAMailAndAgreeingJoinsTheClub()
        {
            string friendHome = PlayerRun.NewHome();
            try
            {
                ServerPlayer admin = Account(home);
                ServerPlayer friend = Account(friendHome);
                Befriend(admin, friend);
                Club club = NewClub(admin, "邀请会");
                using (PlayerRun p = new PlayerRun(home))
                using (PlayerRun f = new PlayerRun(friendHome))
                {
                    Assert.True(p.QQLogIn(), p.Log);
                    // The club panel tells the game the player's club and post, which the profile's invitation needs.
                    Assert.True(OpenClub(p), p.Log);
                    // The panel drops clicks while its lists come in (UI_Faction.OnClick): close until it is gone.
                    Assert.True(p.ClickUntil(ClubPanel + "/btn_close", () => p.Tree(ClubPanel) == null), p.Log);
                    Assert.True(OpenFriends(p), p.Log);
                    string row = Friend + "/listView/table/spr_Game(Clone)";
                    Assert.True(FriendTab(p, "btn_2_game", row, friend.NickName), p.Log);
                    p.Click(row + "/head_sprBg");
                    Assert.True(p.Until(() => p.Label(Center + "/UI_RoleInfo/lab_up_name") == friend.NickName), p.Log);
                    p.Click(Center + "/UI_RoleInfo/btn_invite");
                    Assert.True(p.Until(() => Look(() => CoreServerPart.Mails(friend, SystemMsg.KIND_CLUB).Count == 1)), p.Log);

                    Assert.True(f.QQLogIn(), f.Log);
                    f.Click(PlayerRun.BottomBar + "/btn_Mail");
                    string mail = Center + "/UI_MGMessage";
                    // The invitation comes first, selected: its club's name and id, the chairman as its sender.
                    Assert.True(f.Until(() => f.Label(mail + "/spr_right/lab_content_right") == "邀请会," + club.Id), f.Log);
                    Assert.EndsWith(admin.NickName, f.Label(mail + "/spr_right/lab_title_right"));
                    f.Click(mail + "/spr_right/btn_agree");
                    Assert.True(f.Until(() => Look(() => club.Member(friend.UserId) != null)), f.Log);
                    Assert.Empty(Look(() => CoreServerPart.Mails(friend, SystemMsg.KIND_CLUB)));
                }
            }
            finally
            {
                PlayerRun.DeleteHome(friendHome);
            }
        }

        [Fact]
        public void SharingTheClubGivesTheShareAward()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                NewClub(Other("阿壬"), "分享会", me);
                Assert.True(OpenClub(p), p.Log);
                int gold = me.Money;
                // The red packet panel marks the share award as still to get (fewer than five shares today).
                string packet = Center + "/UI_FactionRedPacket";
                Assert.True(OpenFromClub(p, "btn_getwelfare", packet), p.Log);
                p.Click(packet + "/close_btn");
                Assert.True(p.Until(() => p.Tree(packet) == null), p.Log);
                string share = Center + "/UI_GameShare";
                Assert.True(OpenFromClub(p, "btn_Share", share), p.Log);
                p.Click(share + "/panel_Share/btn_Share_Conversation");
                // The screenshot goes to QQ, which answers sent; the award is asked for four seconds later.
                Assert.True(p.Until(() => Look(() => world.Of(me).ShareTimes == 1)), p.Log);
                Assert.True(p.Until(() => me.Money == gold + 500), p.Log);
            }
        }

        /// <summary>The profile's editor (its save, fields and lists) is on screen only on the player's own profile after
        /// Edit, where it saves the signature; a friend's profile shows none of it.</summary>
        [Fact]
        public void OnlyTheOwnProfileShowsTheEditorAfterEditAndSavesTheSignature()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                ServerPlayer me = Me(p);
                Befriend(me, Other("阿鱼"));
                string info = Center + "/UI_RoleInfo";
                string[] editor = { "confirm_btn", "cancel_btn", "autoInput", "btn_Age", "btn_Star", "btn_Marriage" };
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                // A tap while the lobby still forbids clicks (its entry panels) is dropped: tap again.
                Assert.True(p.ClickUntil(PlayerRun.TopBar + "/tm_RoleHead/spr_HeadBg", () => p.Tree(info) != null), p.Log);
                Assert.True(p.Until(() => p.Label(info + "/lab_up_name") == me.NickName), p.Log);
                Assert.DoesNotContain(p.Tree(info), l => editor.Contains(l.Trim()));
                p.Click(info + "/btn_Edit");
                p.Type(info + "/Panel_secondUI/autoInput", "爱钓鱼");
                p.Click(info + "/Panel_secondUI/confirm_btn");
                Assert.True(p.Until(() => p.Label(info + "/lab_AutoShow") == "爱钓鱼"), p.Log);
                Assert.Equal("爱钓鱼", world.Of(me).Sign);
                p.Click(info + "/close_btn");
                Assert.True(p.Until(() => p.Tree(info) == null), p.Log);
                Assert.True(OpenFriends(p), p.Log);
                string row = Friend + "/listView/table/spr_Game(Clone)";
                Assert.True(FriendTab(p, "btn_2_game", row, "阿鱼"), p.Log);
                p.Click(row + "/head_sprBg");
                Assert.True(p.Until(() => p.Label(info + "/lab_up_name") == "阿鱼"), p.Log);
                Assert.DoesNotContain(p.Tree(info), l => editor.Contains(l.Trim()));
            }
        }

        [Fact]
        public void SendingFeedbackIsAnswered()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                // The feedback panel (UI 126) opens from the activity that jumps to it.
                string activity = Center + "/UI_CustomizeActivity";
                string tab = activity + "/scroll_List_Tab/grid_Tab/ActivityTab_08";
                p.Click(PlayerRun.BottomBar + "/btn_Activity");
                Assert.True(p.Until(() => p.Label(tab + "/lb_ActivityName") == "反馈有礼"), p.Log);
                p.Click(tab);
                p.Click(activity + "/scroll_List_Vertical/table_Vertical/VerticalItem_01/btn_Go");
                string feedback = Center + "/UI_Feedback";
                Assert.True(p.Until(() => p.Tree(feedback) != null), p.Log);
                p.Type(feedback + "/input_Con", "鱼太少了");
                p.Click(feedback + "/btn_Ok");
                Assert.True(p.Until(() => p.Label(PlayerRun.Alert + "/messageContent") == "反馈已提交"), p.Log);
            }
        }

        [Fact]
        public void ALevelRisenInTheRoomShowsTheLevelUpPanel()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                ServerPlayer me = Me(p);
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                Assert.True(p.Until(() => p.Tree("God/LbIsland/island_1") != null), p.Log);
                p.Click("God/LbIsland/island_1");
                Assert.True(p.Until(() => server.SessionsOf(me, RoomPort.Child).Any()), p.Log);
                p.Wait(3);
                lock (server.Sync)
                    me.Level++;
                // The room's heartbeat notice (each minute on the server) makes the client ask its level.
                foreach (Session s in server.SessionsOf(me, RoomPort.Child))
                    s.Send(Happy_BuYu.Game.BY_UDPConst.UDP_HEART_BEAT_NOTICE_MSG, new Happy_BuYu.Game.UdpHeartBeatNoticeDef());
                Assert.True(p.Until(() => p.Tree(Center + "/UI_LvUp") != null), p.Log);
                Assert.NotNull(p.Tree(Center + "/UI_LvUp/level_lab_1"));
            }
        }

        [Fact]
        public void TheLobbyStripRanksThePlayersFriendsByGold()
        {
            string openId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(home, "BuYu", "msdk"));
            File.WriteAllText(Path.Combine(home, "BuYu", "msdk", "account_2.txt"), openId);
            ServerPlayer me = server.Players.Login(openId, 0);
            ServerPlayer rich = Other("阿金");
            ServerPlayer poor = Other("阿铜");
            lock (server.Sync)
            {
                // Not a newcomer (a newcomer's strip shows only the "add friend" cell and asks nothing).
                me.Level = 2;
                rich.Money = 90000;
                poor.Money = 100;
            }
            Befriend(me, rich);
            Befriend(me, poor);
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                string panel = Center + "/UI_RankingPanel";
                string strip = panel + "/rank_panel2/rankUI2/rankPanel2/table2";
                // Three players (the friends and the player) and the "add friend" cell.
                Assert.True(p.Until(() => (p.Tree(strip) ?? new List<string>()).Count(l => l.Trim() == "Item_clone2") == 4), p.Log);
                p.Click(panel + "/rank_panel2/tm_btn/btn/rank_anim_btn2");
                string[] names = (p.Tree(panel + "/rank_panel/rankUI/rankPanel/table") ?? new List<string>())
                    .Select(l => l.Trim()).Where(l => l.StartsWith("name_lab")).Select(l => l.Split('"')[1]).ToArray();
                Assert.Equal(new[] { "阿金", me.NickName, "阿铜" }, names);
            }
        }
    }
}
