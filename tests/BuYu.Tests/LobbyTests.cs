using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using BuYu.Server;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>
    /// The start, the log in and the lobby, played as a person plays them: each test runs the
    /// Player (PlayerRun), types its commands and reads its `tree`, against the server stand-in.
    /// </summary>
    public class LobbyTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string Center = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor";
        const string Settings = Center + "/UI_Bottom_Settings";
        const string ChooseScene = Center + "/BY_LbChooseScenePanel";
        const string Pause = "HappyUI_li/UICamera/TopRightAnchor/BY_OperationPanel/btn_Pause";
        const string PausePanel = Center + "/UI_GamePause";

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();

        public LobbyTests(StandInFixture fixture)
        {
            server = fixture.Server;
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        string PrefsFile { get { return Path.Combine(home, "BuYu", "PlayerPrefs.json"); } }

        [Fact]
        public void StartReachesLoginPanel()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                Assert.NotNull(p.Tree(PlayerRun.LoginPanel + "/btn_QQ"));
            }
        }

        string Gold(BuYu.Server.Player player)
        {
            lock (server.Sync)
                return player.Money.ToString();
        }

        /// <summary>The open id of the sign-in stand-in's QQ account in the user folder, a new one.</summary>
        string QQAccount()
        {
            string openId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(home, "BuYu", "msdk"));
            File.WriteAllText(Path.Combine(home, "BuYu", "msdk", "account_2.txt"), openId);
            return openId;
        }

        /// <summary>Logs out from the lobby's settings and waits for the login panel.</summary>
        internal static void LogOut(PlayerRun p)
        {
            p.Click(PlayerRun.BottomBar + "/btn_Up");
            Assert.True(p.Until(() => p.Tree(Settings + "/btn_logout") != null), p.Log);
            p.Click(Settings + "/btn_logout");
            p.Click(PlayerRun.Alert + "/alert_confirm_btn");
            Assert.True(p.ReachLoginPanel(), p.Log);
        }

        [Fact]
        public void GuestLogInReachesLobbyWithTheStandInsGold()
        {
            // A guest who has played before (a new player's bar holds back the first-login gift),
            // with the gold the stand-in holds at the log in (the day's login gift, given at the log
            // in, shows on the bar once it is collected).
            BuYu.Server.Player player = server.Players.Login(string.Empty, 0);
            player.Level = 2;
            player.Money = 12345;
            File.WriteAllText(PrefsFile, "{\"GuestId\":" + player.GuestId + "}");
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.Equal(player.UserId, p.UserId());
                // The bar shows the stand-in's gold (12345, and the day's gift once the lobby collects it).
                Assert.True(p.Until(() => p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold") == Gold(player)), p.Log);
                Assert.Equal(player.Diamond.ToString(), p.Label(PlayerRun.TopBar + "/tm_Diamond/lab_Diamond"));
            }
        }

        [Fact]
        public void LoggingOutAndInWithAnotherAccountShowsThatAccountsLobby()
        {
            // A guest who has played before, then the QQ account of the sign-in stand-in (its open id in
            // the user folder) with gold of its own.
            BuYu.Server.Player guest = server.Players.Login(string.Empty, 0);
            guest.Level = 2;
            File.WriteAllText(PrefsFile, "{\"GuestId\":" + guest.GuestId + "}");
            BuYu.Server.Player qq = server.Players.Login(QQAccount(), 0);
            qq.Level = 2;
            qq.Money = 23456;
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                LogOut(p);
                // Back at the login panel, no lobby panel is left on screen.
                foreach (string panel in new[] { PlayerRun.TopBar, PlayerRun.BottomBar, PlayerRun.ModeSelect, Settings })
                    Assert.Null(p.Tree(panel));
                // The QQ log in shows the QQ account's own name and gold, and the loading panel closes.
                Assert.True(p.QQLogIn(), p.Log);
                Assert.Equal(qq.UserId, p.UserId());
                Assert.True(p.Until(() => p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold") == Gold(qq)), p.Log);
                Assert.True(p.Until(() => p.Tree("UILoadRoot") == null), p.Log);
            }
        }

        /// <summary>A guest who puts on the item in the bag and logs out, then the QQ account, which has it off,
        /// logged in; then the check.</summary>
        void NextAccountAfterEquipping(string item, Action<PlayerRun> check)
        {
            BuYu.Server.Player guest = server.Players.Login(string.Empty, 0);
            guest.Level = 2;
            File.WriteAllText(PrefsFile, "{\"GuestId\":" + guest.GuestId + "}");
            server.Players.Login(QQAccount(), 0).Level = 2;
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.True(GoodsTests.SelectInBag(p, item), p.Log);
                p.Click(GoodsTests.Info + "/BtnEquip");
                Assert.True(p.Until(() => p.Tree(GoodsTests.Info + "/spr_haveEquip_r") != null), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Bag");
                LogOut(p);
                Assert.True(p.QQLogIn(), p.Log);
                check(p);
            }
        }

        [Fact]
        public void TheNextAccountAfterALogOutShowsItsOwnBackgroundInTheBag()
        {
            NextAccountAfterEquipping("海底世界", p =>
            {
                Assert.True(GoodsTests.SelectInBag(p, "海底世界"), p.Log);
                Assert.NotNull(p.Tree(GoodsTests.Info + "/BtnEquip"));
            });
        }

        [Fact]
        public void TheNextAccountAfterALogOutFiresWithItsOwnGun()
        {
            // The guest's gun skin 海浪炮台 is 1001; the QQ account's gun is the stand-in's plain 1000.
            NextAccountAfterEquipping("海浪炮台", p =>
            {
                TaskTests.EnterRoom(p);
                string barrel = null;
                Assert.True(p.Until(() => (barrel = GoodsTests.Child(p, "gunContain/Gun_0", "gun_barrel_")) != null), p.Log);
                Assert.Equal("gunContain/Gun_0/gun_barrel_1000(Clone)", barrel);
            });
        }

        [Fact]
        public void TheNextAccountAfterALogOutShowsItsOwnBackgroundInTheRoom()
        {
            // The guest's 海底世界 is bg_2001; the QQ account's room, its bag not opened, shows the room's own bg_1.
            NextAccountAfterEquipping("海底世界", p =>
            {
                TaskTests.EnterRoom(p);
                string bg = null;
                Assert.True(p.Until(() => (bg = GoodsTests.Child(p, "bgContain", "bg_")) != null), p.Log);
                Assert.Equal("bgContain/bg_1(Clone)", bg);
            });
        }

        [Fact]
        public void RefusedLogInShowsAlertAndCountsFailure()
        {
            // A guest id the stand-in never gave out: the log in is refused. Two failures are on
            // record already, so this third one holds the next log in back for a while.
            File.WriteAllText(PrefsFile, "{\"GuestId\":999999999,\"NewPlayerTeach\":1,\"LoginJalberoFailCount\":2}");
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                p.Click(PlayerRun.LoginPanel + "/youkeBtn");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => (p.Label(PlayerRun.Alert + "/messageContent") ?? "").Contains("错误码=1")), p.Log);
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                p.Click(PlayerRun.LoginPanel + "/youkeBtn");
                Assert.StartsWith("登录失败次数过多", p.Label(PlayerRun.Alert + "/messageContent"));
            }
            Dictionary<string, JsonElement> prefs = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(PrefsFile));
            Assert.Equal(3, prefs["LoginJalberoFailCount"].GetInt32());
        }

        [Fact]
        public void BackKeyAsksToQuit()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                p.Command("key Escape");
                Assert.Equal("确定要退出游戏吗？", p.Label(PlayerRun.Alert + "/messageContent"));
            }
        }

        [Fact]
        public void TheRightBarsMoreButtonOpensAndClosesItsBar()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                // The bar's buttons (the forum among them) show only while the bar is open.
                const string RightBar = "MyRoot/UI_Root/Camera_UI_Bg/RightAnchor/UI_Lb_Right";
                Assert.Null(p.Tree(RightBar + "/spr_bar/btn_Forum"));
                p.Click(RightBar + "/btn_GameHome");
                Assert.NotNull(p.Tree(RightBar + "/spr_bar/btn_Forum"));
                p.Click(RightBar + "/btn_GameHome");
                Assert.Null(p.Tree(RightBar + "/spr_bar/btn_Forum"));
            }
        }

        [Fact]
        public void SettingsSwitchMusicOffAndItStaysOffAfterRestart()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Up");
                Assert.True(p.Until(() => p.Tree(Settings + "/btn_Music_On") != null), p.Log);
                p.Click(Settings + "/btn_Music_On");
                Assert.NotNull(p.Tree(Settings + "/btn_Music_Off"));
            }
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Up");
                Assert.True(p.Until(() => p.Tree(Settings + "/btn_Music_Off") != null), p.Log);
                Assert.Null(p.Tree(Settings + "/btn_Music_On"));
            }
        }

        [Fact]
        public void ChoosingARoomSendsTheEnterRequest()
        {
            ConcurrentBag<int> entered = new ConcurrentBag<int>();
            server.Handlers.Http(0x05, req =>
            {
                if (req.Player != null)
                    entered.Add(req.Player.UserId);
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                int userId = p.UserId();
                // Before a mode is chosen (no room list yet) the room start button is not on screen.
                const string ChooseScene = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/BY_LbChooseScenePanel";
                Assert.DoesNotContain(p.Tree(ChooseScene) ?? new List<string>(), l => l.Trim() == "BtnStart");
                // The classic mode asks for the room list and shows an island a room, and the start button;
                // the first island enters the first room once its leave effect has played.
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                Assert.True(p.Until(() => p.Tree("God/LbIsland/island_1") != null), p.Log);
                Assert.NotNull(p.Tree(ChooseScene + "/btn_ChooseRoom/BtnStart"));
                p.Click("God/LbIsland/island_1");
                Assert.True(p.Until(() => entered.Contains(userId)), p.Log);
            }
        }

        [Fact]
        public void MovingTheRoomCarouselToTheNextRoomKeepsItsRoomsInRingOrder()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                // The classic mode's rooms go round in id order (1, 2, 3, 5, ... 11): 11 | 1 | 2 at the start.
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                Assert.True(p.Until(() => p.Tree(ChooseScene + "/SceneInfo_2/scene_tex_5") != null), p.Log);
                // Twice to the next room (a move takes 0.2 s): 1 | 2 | 3, then 2 | 3 | 5; the slot that wraps
                // round takes the room after the new middle one, so room 5's picture shows in it.
                p.Click(ChooseScene + "/SceneInfo_2");
                Assert.True(p.Until(() => p.Tree(ChooseScene + "/SceneInfo_2/eff") != null), p.Log);
                p.Wait(1);
                p.Click(ChooseScene + "/SceneInfo_0");
                Assert.True(p.Until(() => p.Tree(ChooseScene + "/SceneInfo_0/eff") != null), p.Log);
                Assert.NotNull(p.Tree(ChooseScene + "/SceneInfo_1/scene_tex_9"));
            }
        }

        /// <summary>A new player's first package: the day's login gift hands it over (UI 120), whose goods go
        /// to the bar; the bar then shows the stand-in's gold, which holds them since the log in.</summary>
        void CollectFirstPackage(PlayerRun p)
        {
            BuYu.Server.Player player = server.Players.ById(p.UserId());
            Assert.True(p.ClickUntil(Center + "/UI_EverydayLoginGift/gain_btn", () => p.Tree(Center + "/UI_SailShowAward/confirm_btn") != null), p.Log);
            p.Click(Center + "/UI_SailShowAward/confirm_btn");
            Assert.True(p.Until(() => p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold") == Gold(player)), p.Log);
        }

        [Fact]
        public void TheNextNewAccountAfterALogOutShowsTheServersGoldWithItsFirstPackage()
        {
            QQAccount();
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                CollectFirstPackage(p);
                // The package's alert sends the player fishing; the room's pause panel leaves it.
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Tree(Pause) != null), p.Log);
                p.Click(Pause);
                Assert.True(p.Until(() => p.Tree(PausePanel + "/btn_Leave") != null), p.Log);
                p.Click(PausePanel + "/btn_Leave");
                Assert.True(p.Until(() => p.Tree(PlayerRun.ModeSelect) != null && p.Tree("UILoadRoot") == null), p.Log);
                LogOut(p);
                // A new QQ account: its first package is shown by the lobby's kept panel.
                Assert.True(p.QQLogIn(), p.Log);
                CollectFirstPackage(p);
            }
        }

        [Fact]
        public void NoticesShowAfterTheLogInOnTheNoticeTabAndInTheRoom()
        {
            // A guest who has played before: the lobby's opening panels start with the notice (UI 148).
            BuYu.Server.Player player = server.Players.Login(string.Empty, 0);
            player.Level = 2;
            File.WriteAllText(PrefsFile, "{\"GuestId\":" + player.GuestId + "}");
            List<UI_LoginNotice.GameNoticeDef> notices = NoticeServerPart.Notices;
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.True(p.Until(() => p.Label(PlayerRun.Notice + "/lab_Content") == notices[0].szContent), p.Log);
                Assert.Equal(notices[0].szTitle, p.Label(PlayerRun.Notice + "/lab_Title"));
                Assert.True(p.CloseNotice(), p.Log);
                // The activities' notice tab opens it again.
                p.Click(PlayerRun.BottomBar + "/btn_Activity");
                Assert.True(p.ClickUntil(Center + "/UI_CustomizeActivity/btn_TopTabNotice", () => p.Label(PlayerRun.Notice + "/lab_Content") == notices[0].szContent), p.Log);
                p.Click(PlayerRun.Notice + "/btn_close");
                // In a fishing room: the bulletin board shows the first text, the scroll bar (UI 212) each.
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                Assert.True(p.Until(() => p.Tree(ChooseScene + "/SceneInfo_1/scene_tex") != null), p.Log);
                p.Click(ChooseScene + "/btn_ChooseRoom/BtnStart");
                Assert.True(p.Until(() => p.Label("HappyUI_li/UICamera/BottomAnchor/BY_BullPanel/word_lab") == notices[0].szContent
                    && notices.All(n => (p.Tree(Center + "/UI_RunningPackLlight_Game") ?? new List<string>()).Any(line => line.EndsWith("\"" + n.szContent + "\"")))), p.Log);
            }
        }

        [Fact]
        public void ReadingTheNoticeOnTheActivitiesTabTakesItsRedPointOffTheRightBar()
        {
            // A new guest (no notice among the opening panels) who has collected the log in awards of the activities:
            // the right bar's red point stands for the unread notice alone.
            BuYu.Server.Player player = server.Players.Login(string.Empty, 0);
            TaskStore.Of(server, player).Stages[501] = 1;
            TaskStore.Of(server, player).ActivityTaken.Add((1, 0));
            File.WriteAllText(PrefsFile, "{\"NewPlayerTeach\":1,\"GuestId\":" + player.GuestId + "}");
            const string redPoint = "MyRoot/UI_Root/Camera_UI_Bg/RightAnchor/UI_Lb_Right/btn_Notice/spr_RedPoint_Notice";
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                Assert.NotNull(p.Tree(redPoint));
                p.Click(PlayerRun.BottomBar + "/btn_Activity");
                Assert.True(p.ClickUntil(Center + "/UI_CustomizeActivity/btn_TopTabNotice", () => p.Tree(PlayerRun.Notice + "/btn_close") != null), p.Log);
                Assert.True(p.Until(() => p.Tree(redPoint) == null), p.Log);
            }
        }
    }
}
