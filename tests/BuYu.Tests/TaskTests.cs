using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BuYu.Server;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>
    /// Tasks, activities, gifts and red points, played through the Player (PlayerRun) against the
    /// server stand-in: each test logs in, opens a panel from the lobby button the code wires to it, and reads
    /// the panel's `tree`.
    /// </summary>
    public class TaskTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string Center = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor";
        const string RightBar = "MyRoot/UI_Root/Camera_UI_Bg/RightAnchor/UI_Lb_Right";
        const string DayTask = Center + "/UI_DayTask";
        const string FirstRow = DayTask + "/listView/table/spr_Clone";
        const string LoginGift = Center + "/UI_EverydayLoginGift";
        const string Activity = Center + "/UI_CustomizeActivity";

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();

        public TaskTests(StandInFixture fixture)
        {
            server = fixture.Server;
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        /// <summary>A guest's first log in; the stand-in's record of that guest.</summary>
        BuYu.Server.Player LogIn(PlayerRun p)
        {
            Assert.True(p.GuestLogIn(), p.Log);
            return server.Players.ById(p.UserId());
        }

        /// <summary>The task panel from the lobby's task button, shown once its progress (88) has come.</summary>
        static void OpenTasks(PlayerRun p)
        {
            p.Click(PlayerRun.BottomBar + "/btn_Task");
            Assert.True(p.Until(() => p.Tree(FirstRow + "/spr_barBg/lab_progress") != null), p.Log);
        }

        /// <summary>The first room, from the lobby's first mode and its first island.</summary>
        internal static void EnterRoom(PlayerRun p)
        {
            p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
            Assert.True(p.Until(() => p.Tree("God/LbIsland/island_1") != null), p.Log);
            p.Click("God/LbIsland/island_1");
        }

        [Fact]
        public void TasksShowTheirProgressOnEachTab()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                LogIn(p);
                OpenTasks(p);
                // Daily: the log in task is done and sorts first, ready to collect; the shooting task has not started.
                Assert.Equal("1/1", p.Label(FirstRow + "/spr_barBg/lab_progress"));
                Assert.NotNull(p.Tree(FirstRow + "/btn_gain"));
                Assert.Contains(p.Tree(DayTask + "/listView/table"), l => l.Contains("\"0/30\""));
                p.Click(DayTask + "/btn_2");
                Assert.Contains(p.Tree(DayTask + "/listView02/table02"), l => l.Contains("\"0/300\""));
                p.Click(DayTask + "/btn_3");
                Assert.Equal("0/100", p.Label(DayTask + "/listView02/table02/spr_Clone/spr_barBg/lab_progress"));
            }
        }

        /// <summary>
        /// The panel's first open after a log in, for a player who collected the novice shooting task's first stage
        /// (50) and has fired 109 shots: its fourth tab shows the next stage's progress, with no exception.
        /// </summary>
        [Fact]
        public void FirstOpenAfterALogInShowsTheNoviceStageReached()
        {
            BuYu.Server.Player player = server.Players.Login(string.Empty, 0);
            TaskStore t = TaskStore.Of(server, player);
            t.Stages[502] = 1;
            t.Count(Task.T_Shoot_times, 109);
            System.IO.File.WriteAllText(System.IO.Path.Combine(home, "BuYu", "PlayerPrefs.json"), "{\"GuestId\":" + player.GuestId + "}");
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                OpenTasks(p);
                p.Click(DayTask + "/btn_4");
                Assert.Contains(p.Tree(DayTask + "/listView02/table02"), l => l.Contains("\"109/300\""));
                Assert.False(p.Logged("Exception"), p.Log);
            }
        }

        [Fact]
        public void FishingProgressesTheShootingTaskWhoseAwardIsThenCollected()
        {
            BuYu.Server.Player player;
            TaskRow shooting = null;
            using (PlayerRun p = new PlayerRun(home))
            {
                player = LogIn(p);
                shooting = TaskRow.All(server).Find(r => r.Num == 1);
                EnterRoom(p);
                // Firing at the sea: each shot the room takes counts for the shooting tasks (30 for the daily one).
                Assert.True(p.Until(() =>
                {
                    p.Command("mouse 640 300 down");
                    p.Command("mouse 640 300 up");
                    return TaskStore.Of(server, player).Progress(shooting) >= 30;
                }), p.Log);
            }
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                OpenTasks(p);
                Assert.Equal("30/30", p.Label(FirstRow + "/spr_barBg/lab_progress"));
                p.Click(FirstRow + "/btn_gain");
                Assert.True(p.Until(() => TaskStore.Of(server, player).DayActive == 20), p.Log);
                p.Click(DayTask + "/btn_3");
                Assert.NotEqual("0/100", p.Label(DayTask + "/listView02/table02/spr_Clone/spr_barBg/lab_progress"));
            }
        }

        [Fact]
        public void NewcomerTaskShowsInTheRoomWithTheList()
        {
            const string NewTask = Center + "/UI_NewTask";
            using (PlayerRun p = new PlayerRun(home))
            {
                LogIn(p);
                EnterRoom(p);
                // The room's entry animation ends with the first newcomer task: catch 3 small fish.
                Assert.True(p.Until(() => p.Label(NewTask + "/top/jianzhou_di/renwu/fish_all/max/lab_maxCount") == "3"), p.Log);
                Assert.Equal("0", p.Label(NewTask + "/top/jianzhou_di/renwu/fish_all/lab_lab/1"));
                p.Click(NewTask + "/top/tf_click");
                Assert.Equal(3, p.Tree(NewTask + "/Panel_second/listView/table").FindAll(l => l.Trim().StartsWith("spr_Clone")).Count);
            }
        }

        [Fact]
        public void CollectedTaskFillsTheActivityThatOpensItsChest()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                BuYu.Server.Player player = LogIn(p);
                int money = player.Money;
                OpenTasks(p);
                Assert.Equal("0", p.Label(DayTask + "/spr_daytask_top/lab_dayActiveNum"));
                p.Click(FirstRow + "/btn_gain");
                // Collected: the row shows its tick and sorts last, and its 20 activity fill the bar at once.
                Assert.True(p.Until(() => p.Tree(DayTask + "/listView/table").Any(l => l.Trim() == "spr_havegain")), p.Log);
                Assert.Equal("20", p.Label(DayTask + "/spr_daytask_top/lab_dayActiveNum"));
                Assert.Equal(20, TaskStore.Of(server, player).DayActive);
                // 20 opens the first chest (1000 gold); the second needs 40 and stays closed.
                p.Click(DayTask + "/spr_daytask_top/panel_award/tf_award_1");
                Assert.True(p.Until(() => player.Money == money + 1000), p.Log);
                p.Click(DayTask + "/spr_daytask_top/panel_award/tf_award_2");
                Assert.Equal("活跃度达到40可领取", p.Label(DayTask + "/plane_dt_top_info/lab_alert_dttopinfo"));
                Assert.Equal(money + 1000, player.Money);
            }
        }

        [Fact]
        public void ANewPlayersFirstDayShowsNoLoginGiftDayTaken()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                LogIn(p);
                Assert.True(p.Until(() => p.Tree(LoginGift + "/gain_btn") != null), p.Log);
                // The week's seven days show, none collected yet: no day carries the "taken" mark.
                List<string> days = p.Tree(LoginGift + "/daily");
                Assert.Equal(7, days.Count(l => l.Trim().StartsWith("lab_name")));
                Assert.DoesNotContain(days, l => l.Trim() == "have_spr");
            }
        }

        [Fact]
        public void DailyLoginGiftIsCollectedAndTheContinuousGiftOpensOnTheSecondDay()
        {
            // A guest who has played before, last in yesterday (a new player's first day gives the first package
            // in place of the day's gift).
            BuYu.Server.Player player = server.Players.Login(string.Empty, 0);
            player.Level = 2;
            player.LastLogin = DateTime.Today.AddDays(-1);
            System.IO.File.WriteAllText(System.IO.Path.Combine(home, "BuYu", "PlayerPrefs.json"), "{\"GuestId\":" + player.GuestId + "}");
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn() && p.CloseNotice(), p.Log);
                Assert.True(p.Until(() => p.Tree(LoginGift + "/gain_btn") != null), p.Log);
                Assert.Equal("第1天", p.Label(LoginGift + "/daily/day1/lab_name"));
                // The server gave the day's 1000 gold at the log in; the bar holds it back until it is collected,
                // and the award panel's confirm shows it.
                Assert.Equal((player.Money - 1000).ToString(), p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold"));
                p.Click(LoginGift + "/gain_btn");
                Assert.True(p.ClickUntil(Center + "/UI_ShowAwardUI_More/confirm_btn", () => p.Tree(Center + "/UI_ShowAwardUI_More") == null), p.Log);
                Assert.Equal(player.Money.ToString(), p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold"));
            }
            // The next day: a run of two days reaches the first continuous gift (2000 gold).
            TaskStore t = TaskStore.Of(server, player);
            t.LastLoginDay = DateTime.Today.AddDays(-1);
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn() && p.CloseNotice(), p.Log);
                Assert.True(p.Until(() => p.Tree(LoginGift + "/spr_barBg/spr_continue_1") != null), p.Log);
                int money = player.Money;
                p.Click(LoginGift + "/spr_barBg/spr_continue_1");
                Assert.True(p.Until(() => player.Money == money + 2000), p.Log);
                // The second needs four days: its tip (10 diamonds) shows and nothing is given.
                p.Click(LoginGift + "/spr_barBg/spr_continue_2");
                Assert.Equal("钻石", p.Label(LoginGift + "/spr_TanC/lab_TacTit"));
                Assert.Equal(money + 2000, player.Money);
            }
        }

        [Fact]
        public void CustomActivitiesCollectTheirTiersAndExchange()
        {
            BuYu.Server.Player player;
            using (PlayerRun p = new PlayerRun(home))
            {
                player = LogIn(p);
            }
            player.Level = 5;
            player.Coupon = 100;
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.BottomBar + "/btn_Activity");
                // Tabs with something to collect come first, in the table's order: the novice activity, the
                // accumulative log in, the level, the coupon exchange; then the prop exchange.
                Assert.True(p.Until(() => p.Tree(Activity + "/scroll_List_Tab/grid_Tab/ActivityTab_07") != null), p.Log);
                p.Click(Activity + "/scroll_List_Tab/grid_Tab/ActivityTab_02");
                int money = player.Money;
                // Ordinary: the first log in tier (1 day) gives 1000 gold.
                p.Click(Activity + "/scroll_List_Vertical/table_Vertical/VerticalItem_01/btn_Get");
                Assert.True(p.Until(() => player.Money == money + 1000), p.Log);
                // Progress: level 5 reaches the tiers of 2 and 5 (2000 gold, then 10 diamonds).
                p.Click(Activity + "/scroll_List_Tab/grid_Tab/ActivityTab_03");
                p.Click(Activity + "/scroll_List_Vertical/table_Vertical/VerticalItem_01/btn_Get");
                Assert.True(p.Until(() => player.Money == money + 3000), p.Log);
                // Exchange: five of prop 300 for 3000 gold, after the confirm.
                p.Click(Activity + "/scroll_List_Tab/grid_Tab/ActivityTab_05");
                int props = player.Props[300];
                p.Click(Activity + "/scroll_List_Horizontal/grid_Horizontal/HorizontalItem_01/btn_Exchange");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => player.Props[300] == props - 5 && player.Money == money + 6000), p.Log);
                // Lottery: 100 coupons for 10 diamonds through the coupon exchange.
                p.Click(Activity + "/scroll_List_Tab/grid_Tab/ActivityTab_04");
                int diamonds = player.Diamond;
                p.Click(Activity + "/scroll_List_Horizontal/grid_Horizontal/HorizontalItem_01/btn_Exchange");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => player.Diamond == diamonds + 10 && player.Coupon == 0), p.Log);
            }
        }

        [Fact]
        public void NoviceActivityRecruitingAndRedPacketActivities()
        {
            ConcurrentBag<int> asked = new ConcurrentBag<int>();
            server.Handlers.Http(226, req =>
            {
                if (req.Player != null)
                    asked.Add(req.Player.UserId);
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                BuYu.Server.Player player = LogIn(p);
                int money = player.Money;
                p.Click(PlayerRun.BottomBar + "/btn_Activity");
                const string Novice = Activity + "/UI_NoviceActivity/scroll_List/table/Quota_01";
                Assert.True(p.Until(() => p.Tree(Novice + "/btn_Get") != null), p.Log);
                // Logged in on one day: the novice activity's first stage gives 1000 gold and moves to 3 days.
                p.Click(Novice + "/btn_Get");
                Assert.True(p.Until(() => player.Money == money + 1000), p.Log);
                Assert.True(p.Until(() => p.Label(Novice + "/spr_BarBg/lb_Progress") == "1/3"), p.Log);
                p.Click(Activity + "/scroll_List_Tab/grid_Tab/ActivityTab_07");
                p.Click(Center + "/UI_FriendRecruit/btn_sendReruit");
                Assert.True(p.Logged("WebView opens http://127.0.0.1/recruit"), p.Log);
                p.Click(Activity + "/scroll_List_Tab/grid_Tab/ActivityTab_06");
                p.Click(Center + "/UI_WeiXinRedPacket/btn_sendPacket");
                Assert.True(p.Until(() => asked.Contains(player.UserId)), p.Log);
            }
        }

        [Fact]
        public void LobbyRedPointsFollowWhatCanBeCollected()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                LogIn(p);
                // The log in task and the first log in tier can be collected.
                Assert.NotNull(p.Tree(PlayerRun.BottomBar + "/btn_Task/spr_Task_finishTag"));
                Assert.NotNull(p.Tree(RightBar + "/btn_Notice/spr_RedPoint_Notice"));
                OpenTasks(p);
                p.Click(FirstRow + "/btn_gain");
                // Its activity (20) opens the first chest, still to collect; once it is, nothing is left.
                Assert.True(p.Until(() => p.Label(DayTask + "/spr_daytask_top/lab_dayActiveNum") == "20"), p.Log);
                Assert.NotNull(p.Tree(PlayerRun.BottomBar + "/btn_Task/spr_Task_finishTag"));
                p.Click(DayTask + "/spr_daytask_top/panel_award/tf_award_1");
                Assert.True(p.Until(() => p.Tree(PlayerRun.BottomBar + "/btn_Task/spr_Task_finishTag") == null), p.Log);
            }
        }
    }
}

namespace BuYu.Tests
{
    using System.Collections.Generic;
    using Happy_BuYu.GlobalVO;

    /// <summary>The rules the task jobs rest on: how a task counts, caps and sorts, and how a growth task moves on.</summary>
    [Collection("stand-in")]
    public class TaskRuleTests
    {
        static DTask Daily(string row)
        {
            DTask task = new DTask();
            task.Init(new List<string>(row.Split('\t')));
            task.Clear(true);
            return task;
        }

        [Fact]
        public void CountsAddExceptLevelsReplaceAndSingleWinsKeepTheMost()
        {
            Task shots = new Task { type = Task.T_Shoot_times };
            Assert.Equal(8, shots.AddProgress_sub(5, 3));
            Task level = new Task { type = Task.T_Lv };
            Assert.Equal(5, level.AddProgress_sub(5, 3));
            Task money = new Task { type = Task.T_ExceedMoney };
            Assert.Equal(8000, money.AddProgress_sub(5000, 8000));
            Assert.Equal(9000, money.AddProgress_sub(9000, 8000));
        }

        [Fact]
        public void KillMultipleCountsFromItsThresholdOtherFiltersMatchExactly()
        {
            DTask bei = Daily("7\t4,50,10\t2\tx\t20\t1\tk\t0");
            bei.AddProgress(1, 100);
            bei.AddProgress(1, 30);
            Assert.Equal(1, bei.progress);
            DTask fish = Daily("8\t23,21,10\t2\tx\t20\t1\tk\t0");
            fish.AddProgress(1, 21);
            fish.AddProgress(1, 23);
            Assert.Equal(1, fish.progress);
            fish.AddProgress(2, null);
            Assert.Equal(3, fish.progress);
        }

        [Fact]
        public void ProgressCapsAtTheTargetAndFinishedUncollectedSortsFirstCollectedLast()
        {
            DTask shots = Daily("1\t3,30\t2\tx\t20\t1\tk\t0");
            DTask login = Daily("2\t28,1\t0\tx\t20\t1\tk\t0");
            DTask forge = Daily("3\t11,1\t11\tx\t20\t1\tk\t0");
            shots.SetProgress(45);
            Assert.Equal(30, shots.progress);
            Assert.True(shots.isFinish);
            login.SetProgress(1);
            login.isGain = true;
            List<DTask> list = new List<DTask> { login, forge, shots };
            list.Sort(DayTask.CompareDayTask);
            Assert.Equal(new[] { 1, 3, 2 }, list.ConvertAll(t => t.num));
        }

        [Fact]
        public void GrowthTaskMovesToItsNextStageWithTheCountSoFar()
        {
            GTask grow = new GTask();
            grow.Init(new List<string>("201\t3|100|500|2000\t2\tx\t0,2000,5000,20000\t3\tk\t0".Split('\t')));
            grow.Clear(true);
            grow.curMaxProgress = 300;
            grow.SetProgress(300);
            Assert.True(grow.isFinish);
            Assert.Equal(new[] { 0, 2000 }, grow.GetAwardArr());
            grow.SetNextIndex();
            Assert.False(grow.isFinish);
            Assert.Equal(300, grow.progress);
            Assert.Equal(500, grow.GetMaxProgress());
            Assert.Equal(new[] { 0, 5000 }, grow.GetAwardArr());
        }
    }
}
