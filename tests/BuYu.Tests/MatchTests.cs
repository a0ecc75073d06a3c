using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BuYu.Server;
using Happy_BuYu.Daily;
using Happy_BuYu.Data;
using Happy_BuYu.GrandPrix;
using UnityEngine;
using Utilities;
using Xunit;
using StandInPlayer = BuYu.Server.Player;

namespace BuYu.Tests
{
    /// <summary>
    /// The matches (issue 10) played as a person plays them: the Player (PlayerRun) from its first scene, the
    /// lobby's match select, the match panels, the challenge in the fishing room, against the server stand-in
    /// (its match part: costs, shots, points, results and rank lists).
    /// </summary>
    [Collection("stand-in")]
    public class MatchTests : IDisposable
    {
        const string Waiting = "waiting on the lobby path (the log in does not reach the lobby yet)";
        const string Center = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor";
        const string MatchModel = Center + "/UI_MatchModel";
        const string FastSignUp = Center + "/UI_FastMatchSignUp";
        const string DailyRoom = Center + "/UI_DailyChoiceRoom";
        const string GrandPrix = Center + "/UI_GrandPrix_ConChallenge";
        const string Tips = "MyRoot/UI_Root/Camera_UI_Top/CenterAnchor/BY_LbTipsPanel";

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();

        public MatchTests(StandInFixture fixture)
        {
            server = fixture.Server;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(home, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>A guest the stand-in knows, arranged by the test, whom the Player logs in as (the tutorial seen).</summary>
        StandInPlayer Guest(Action<StandInPlayer, MatchPlayer> arrange = null)
        {
            StandInPlayer player = server.Players.Login(null, 0);
            lock (server.Sync)
                arrange?.Invoke(player, MatchWorld.Of(player));
            File.WriteAllText(Path.Combine(home, "BuYu", "PlayerPrefs.json"), "{\"NewPlayerTeach\":1,\"GuestId\":" + player.GuestId + "}");
            return player;
        }

        /// <summary>The full path of the first object of that name under ROOT (from `tree`), or null.</summary>
        static string Find(PlayerRun p, string root, string name)
        {
            List<string> tree = p.Tree(root);
            if (tree == null)
                return null;
            List<string> path = new List<string>();
            foreach (string line in tree)
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string part = line.Trim().Split(new[] { "  " }, StringSplitOptions.None)[0];
                path.RemoveRange(Math.Min(depth, path.Count), path.Count - Math.Min(depth, path.Count));
                path.Add(part);
                if (part == name && depth > 0)
                    return root.Substring(0, root.LastIndexOf('/') + 1) + string.Join("/", path);
            }
            return null;
        }

        /// <summary>A text of the game's text table (lib_Text.xml), in its first language.</summary>
        static string Text(string key)
        {
            ConfFileReader reader = new ConfFileReader();
            reader.LoadStr(File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/lib_Text.xml"));
            for (int i = 1; i <= 2000; i++)
            {
                string[] row = reader.GetString("info", "index_" + i, string.Empty).Split('\t');
                if (row[0] == key)
                    return row[1];
            }
            return null;
        }

        /// <summary>Logs in and opens the lobby's match select (the mode select's match mode, UI 253).</summary>
        static void OpenMatchSelect(PlayerRun p)
        {
            Assert.True(p.GuestLogIn(), p.Log);
            p.Click(PlayerRun.ModeSelect + "/btn_Mode2");
            Assert.True(p.Until(() => p.Tree(MatchModel) != null), p.Log);
        }

        /// <summary>Fires at the middle of the screen until the condition holds (the match's shots run out).</summary>
        static bool ShootUntil(PlayerRun p, Func<bool> done)
        {
            return p.Until(() =>
            {
                p.Command("mouse 640 300 down");
                p.Command("mouse 640 300 up");
                return done();
            });
        }

        [Fact(Skip = Waiting)]
        public void MatchSelectOpensTheQuickDailyAndGrandPrixPanels()
        {
            Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_QuickMatch");
                Assert.True(p.Until(() => p.Tree(FastSignUp + "/btn_SignUp") != null), p.Log);
                Assert.Null(p.Tree(MatchModel));
                p.Click(PlayerRun.TopBar + "/btn_Back");
                Assert.True(p.Until(() => p.Tree(MatchModel) != null), p.Log);
                p.Click(MatchModel + "/btn_DailyMatch");
                Assert.True(p.Until(() => p.Tree(DailyRoom + "/table/daily_0") != null), p.Log);
                Assert.Equal("霍比环争霸赛", p.Label(DailyRoom + "/table/daily_0/lab_Title_Name"));
                p.Click(DailyRoom + "/btn_Back");
                Assert.True(p.Until(() => p.Tree(MatchModel) != null), p.Log);
                p.Click(MatchModel + "/btn_BigPrizeMatch");
                Assert.True(p.Until(() => p.Tree(GrandPrix + "/btn_ConChallenge") != null), p.Log);
            }
        }

        [Fact(Skip = Waiting)]
        public void QuickMatchSignUpPaysTheFeeAndWaitsInTheMatchRoom()
        {
            StandInPlayer player = Guest();
            int gold = player.Money;
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_QuickMatch");
                Assert.True(p.Until(() => p.Label(FastSignUp + "/tm_MatchInfo/tm_MatchInfo/lab_Cost") == "1000"), p.Log);
                p.Click(FastSignUp + "/btn_SignUp");
                // The first tier's fee (speedMatch.xml), then room 9: its waiting panel (UI 159) counts the players.
                Assert.True(p.Until(() => Find(p, "MyRoot", "UI_FastMatchWait") != null), p.Log);
                Assert.Equal("0/8", p.Label(Find(p, "MyRoot", "UI_FastMatchWait") + "/lab_PeopleCount"));
                lock (server.Sync)
                    Assert.Equal(gold - 1000, player.Money);
            }
        }

        [Fact(Skip = Waiting)]
        public void ClosedQuickMatchTierIsRefusedAndTheSelectionStays()
        {
            Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_QuickMatch");
                Assert.True(p.Until(() => p.Label(FastSignUp + "/tm_MatchInfo/tm_MatchInfo/lab_Cost") == "1000"), p.Log);
                // Room 12 (the fourth tier) is closed in roomCof.xml: BY_RoomProfiles.IsOpen is false, so the
                // tier tells it (alert_161) and the first tier stays selected.
                p.Click(FastSignUp + "/btn_Match4");
                Assert.True(p.Until(() => p.Label(Tips + "/tipsContent") == Text("alert_161")), p.Log);
                Assert.Equal("1000", p.Label(FastSignUp + "/tm_MatchInfo/tm_MatchInfo/lab_Cost"));
                p.Click(FastSignUp + "/btn_Match2");
                Assert.True(p.Until(() => p.Label(FastSignUp + "/tm_MatchInfo/tm_MatchInfo/lab_Cost") == "5000"), p.Log);
            }
        }

        [Fact(Skip = Waiting)]
        public void DailyMatchChallengeEndsWithItsResultAndTheRankListShowsIt()
        {
            StandInPlayer player = Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_DailyMatch");
                Assert.True(p.Until(() => p.Tree(DailyRoom + "/table/daily_0/btn_ApplyRank") != null), p.Log);
                p.Click(DailyRoom + "/table/daily_0/btn_ApplyRank");
                // Room 5: the challenge's 10 shots; the last one ends it with the result panel (UI 262).
                string result = null;
                Assert.True(ShootUntil(p, () => (result = Find(p, "MyRoot", "UI_DailyMatchResult")) != null), p.Log);
                Assert.Equal("1", p.Label(result + "/UI_win/lab_ranknum"));
                int score;
                lock (server.Sync)
                {
                    MatchPlayer m = MatchWorld.Of(player);
                    Assert.Equal(1, m.DailyTimes[1]);
                    Assert.Equal(4, m.Vigor);
                    score = MatchWorld.Of(server).DailyScores(1).ScoreOf(player);
                }
                Assert.Equal(score.ToString(), p.Label(result + "/lab_CurInteger"));
                // Back in the lobby (the match select again), the match's rank list holds the player first.
                p.Click(result + "/btn_exit");
                Assert.True(p.Until(() => p.Tree(MatchModel) != null), p.Log);
                p.Click(MatchModel + "/btn_DailyMatch");
                Assert.True(p.Until(() => p.Tree(DailyRoom + "/table/daily_0/btn_NameRank") != null), p.Log);
                p.Click(DailyRoom + "/table/daily_0/btn_NameRank");
                string rank = Center + "/UI_DailyMatchRank";
                Assert.True(p.Until(() => p.Label(rank + "/lab_selfRank") == "我的排名：1  积分：" + score), p.Log);
                string row = Find(p, rank, "lab_Name");
                Assert.Equal(player.NickName, p.Label(row));
            }
        }

        [Fact(Skip = Waiting)]
        public void VigorIsBoughtWithCoupons()
        {
            StandInPlayer player = Guest((pl, m) =>
            {
                pl.Coupon = 30;
                m.Vigor = 0;
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                string vigor = PlayerRun.TopBar + "/tm_Vigor";
                Assert.True(p.Until(() => p.Label(vigor + "/lab_Vigor") == "0"), p.Log);
                p.Click(vigor + "/btn_PayVigor");
                Assert.True(p.Until(() => p.Tree(PlayerRun.Alert + "/alert_confirm_btn") != null), p.Log);
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                // 10 coupons buy 5 vigor (bigPrizeData.xml).
                Assert.True(p.Until(() => p.Label(vigor + "/lab_Vigor") == "5"), p.Log);
                lock (server.Sync)
                {
                    Assert.Equal(20, player.Coupon);
                    Assert.Equal(5, MatchWorld.Of(player).Vigor);
                }
            }
        }

        [Fact(Skip = Waiting)]
        public void GrandPrixRulesAndWeekAwardPanelsOpenFromTheChallengePanel()
        {
            Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_BigPrizeMatch");
                Assert.True(p.Until(() => p.Tree(GrandPrix + "/btn_GrandPrixRule") != null), p.Log);
                p.Click(GrandPrix + "/btn_GrandPrixRule");
                string rule = Center + "/UI_GrandPrix_Rule";
                Assert.True(p.Until(() => p.Label(rule + "/lab_Content_Rule") == "每天开放，每次挑战有固定炮弹，打完结算积分。"), p.Log);
                p.Click(rule + "/btn_Rule2");
                Assert.Equal("第一次挑战免费，之后每次挑战需要钻石。", p.Label(rule + "/lab_Content_Rule"));
                p.Click(rule + "/btn_Close");
                Assert.True(p.Until(() => p.Tree(rule) == null), p.Log);
                p.Click(GrandPrix + "/btn_GetAwade");
                string award = Center + "/UI_GrandPrix_ReceiveAward";
                Assert.True(p.Until(() => p.Tree(award + "/btn_Close") != null), p.Log);
                p.Click(award + "/btn_Close");
                Assert.True(p.Until(() => p.Tree(award) == null), p.Log);
            }
        }

        [Fact(Skip = Waiting)]
        public void GrandPrixChallengeShowsItsMainPanelAndEndsWithItsResult()
        {
            StandInPlayer player = Guest();
            int diamonds = player.Diamond;
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_BigPrizeMatch");
                // No attempt yet: the first challenge is free (by_bigmatch_mftz).
                Assert.True(p.Until(() => p.Label(GrandPrix + "/Left/lab_DayIntegral") == "0"), p.Log);
                p.Click(GrandPrix + "/btn_ConChallenge");
                // Room 8: the grand prix bar (the room's UI_GrandPrixMain) shows the first tier to reach.
                Assert.True(p.Until(() => Find(p, "MyRoot", "UI_GrandPrixMain") != null), p.Log);
                Assert.Equal("1000", p.Label(Find(p, "MyRoot", "lab_needIntegral")));
                string windUp = null;
                Assert.True(ShootUntil(p, () => (windUp = Find(p, "MyRoot", "UI_GrandPrix_WindUp")) != null), p.Log);
                lock (server.Sync)
                {
                    MatchPlayer m = MatchWorld.Of(player);
                    Assert.Equal(1, m.GrandTimes);
                    Assert.Equal(0, m.GrandShots);
                    Assert.Equal(m.GrandToday.ToString(), p.Label(windUp + "/lab_Score"));
                    Assert.True(player.Diamond >= diamonds);
                }
                Assert.Equal("1", p.Label(windUp + "/lab_Times"));
                Assert.Equal("1", p.Label(windUp + "/lab_Rank"));
            }
        }
    }

    /// <summary>The match tables as the client's own classes read them: the rules the match jobs rest on.</summary>
    public class MatchTableTests
    {
        [Fact]
        public void DailyMatchesAreOpenAllDayAndCostVigorThenDiamonds()
        {
            BY_ConfGameData data = ScriptableObject.CreateInstance<BY_ConfGameData>();
            DailyMatchTimeData.LoadConfig(new ConfFileReader(), data);
            DailyMatchTimeData.ParseConfig(data);
            List<DailyMatchTimeData.DailyMatchTimeCof> open = DailyMatchTimeData.GetMatchApplyData();
            Assert.Equal(new[] { 1, 2 }, open.Select(m => m.num).OrderBy(n => n));
            Assert.True(open.All(m => m.timeIndex == 0));
            Assert.Equal(0, DailyMatchTimeData.MatchTimeIng(1, Happy_BuYu.GlobalVO.BY_GlobalData.GetServerTime()));
            DailyMatchTimeData.DailyMatchTimeCof first = DailyMatchTimeData.GetMatchDataByNum(1);
            // Attempts 1-3 cost a vigor point each (type 1), then 10 diamonds (type 3).
            Assert.Equal(new[] { 1, 3, 1, 1 }, first.consumeItem[0]);
            Assert.Equal(new[] { 4, 99, 3, 10 }, first.consumeItem[1]);
            // Rank 1 wins 50000 gold and 50 diamonds; one free avatar skill (105) comes with each challenge.
            Assert.Equal(new[] { 1, 1 }, first.awardData[0][0][0]);
            Assert.Equal(new[] { 1, 50 }, first.awardData[0][2][1]);
            Assert.Equal(new[] { 105, 1 }, first.freeTakeData[0]);
        }

        [Fact]
        public void GrandPrixFirstChallengeIsFreeAndLaterOnesCostTenDiamonds()
        {
            BY_ConfGameData data = ScriptableObject.CreateInstance<BY_ConfGameData>();
            GrandPrixData.LoadConfig(new ConfFileReader(), data);
            GrandPrixData.ParseConfig(data);
            Assert.Equal(0, GrandPrixData.GetCostValue(1));
            Assert.Equal(10, GrandPrixData.GetCostValue(2));
            Assert.Equal(10, GrandPrixData.GetCostValue(10));
            Assert.Equal("00:00~24:00", GrandPrixData.open_time);
            Assert.Equal(24 * 3600 * 1000L, GrandPrixData.endTime);
            // The award tiers: rank 1 a cannon seat (608), ranks 4-10 fifty diamonds.
            Assert.Equal(608, GrandPrixData.grandPrix_AwardData[0][2][0]);
            Assert.Equal(new[] { 4, 10 }, GrandPrixData.grandPrix_AwardData[3][0]);
        }
    }
}
