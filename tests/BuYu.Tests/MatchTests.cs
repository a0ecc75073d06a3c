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
    /// The matches played as a person plays them: the Player (PlayerRun) from its first scene, the
    /// lobby's match select, the match panels, the challenge in the fishing room, against the server stand-in
    /// (its match part: costs, shots, points, results and rank lists).
    /// </summary>
    public class MatchTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string Center = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor";
        const string MatchModel = Center + "/UI_MatchModel";
        const string FastSignUp = Center + "/UI_FastMatchSignUp";
        const string DailyRoom = Center + "/UI_DailyChoiceRoom";
        const string DailyResult = Center + "/UI_DailyMatchResult";
        const string GrandPrix = Center + "/UI_GrandPrix_ConChallenge";
        const string Tips = "MyRoot/UI_Root/Camera_UI_Top/CenterAnchor/BY_LbTipsPanel";
        const string GrandPrixBar = "HappyUI_li/UICamera/TopRightAnchor/UI_GrandPrixMain";

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();

        public MatchTests(StandInFixture fixture)
        {
            server = fixture.Server;
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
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

        [Fact]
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
                // The daily screen hides the top bar's gold (its button, background and amount).
                Assert.DoesNotContain(p.Tree(PlayerRun.TopBar), l => l.Contains("lab_Gold") || l.Contains("btn_PayGold"));
                p.Click(DailyRoom + "/btn_Back");
                Assert.True(p.Until(() => p.Tree(MatchModel) != null), p.Log);
                p.Click(MatchModel + "/btn_BigPrizeMatch");
                Assert.True(p.Until(() => p.Tree(GrandPrix + "/btn_ConChallenge") != null), p.Log);
            }
        }

        [Fact]
        public void QuickMatchSignUpWaitsForItsEightPlaysItsShotsAndShowsTheRank()
        {
            StandInPlayer player = Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_QuickMatch");
                Assert.True(p.Until(() => p.Label(FastSignUp + "/tm_MatchInfo/tm_MatchInfo/lab_Cost") == "1000"), p.Log);
                int gold;
                lock (server.Sync)
                    gold = player.Money;
                p.Click(FastSignUp + "/btn_SignUp");
                // The first tier's fee (speedMatch.xml), then room 9: its waiting panel (UI 159) counts the
                // stand-in opponents the queue notices (0x6f) bring up to 8, then the start effect (UI 163).
                Assert.True(p.Until(() => p.Label(Center + "/UI_FastMatchWait/lab_PeopleCount") == "8/8"), p.Log);
                lock (server.Sync)
                    Assert.Equal(gold - 1000, player.Money);
                Assert.True(p.Until(() => p.Tree(Center + "/UI_FastMatchStartEff") != null), p.Log);
                // Seated after it: the 10 shots (0x17); the last one ends the match with its result (0x72).
                const string result = Center + "/UI_FastMatchResult";
                Assert.True(ShootUntil(p, () => !string.IsNullOrEmpty(p.Label(result + "/lab_self_ranknum"))), p.Log);
                int rank, points;
                lock (server.Sync)
                {
                    MatchPlayer m = MatchWorld.Of(player);
                    Assert.Equal(0, m.Shots);
                    rank = m.FastRank();
                    points = m.Points;
                }
                Assert.NotNull(p.Tree(result));
                Assert.Equal(rank.ToString(), p.Label(result + "/lab_self_ranknum"));
                // The ranking (0x70): the player's rank of 8, its row's points.
                const string ranking = "HappyUI_li/UICamera/TopLeftAnchor/UI_FastMatchRanking";
                Assert.Equal(rank.ToString(), p.Label(ranking + "/tm_CurRanking/2"));
                Assert.Equal("/8", p.Label(ranking + "/lab_LastRanking"));
                Assert.Equal(points.ToString(), p.Label(ranking + "/tm_RankingItem/RankingItem_5/lab_Integral"));
            }
        }

        [Fact]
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

        /// <summary>From the match select into the first daily match's room (5), its challenge started.</summary>
        void StartDailyChallenge(PlayerRun p, StandInPlayer player)
        {
            p.Click(MatchModel + "/btn_DailyMatch");
            // The vigor is asked for as the match screens show it on the top bar: signing up waits for it.
            int vigor;
            lock (server.Sync)
                vigor = MatchWorld.Of(player).Vigor;
            Assert.True(p.Until(() => p.Tree(DailyRoom + "/table/daily_0/btn_ApplyRank") != null
                && p.Label(PlayerRun.TopBar + "/tm_Vigor/lab_Vigor") == vigor.ToString()), p.Log);
            p.Click(DailyRoom + "/table/daily_0/btn_ApplyRank");
            Assert.True(p.Until(() => { lock (server.Sync) return MatchWorld.Of(player).Kind == MatchKind.Daily; }), p.Log);
        }

        [Fact]
        public void DailyMatchChallengeEndsWithItsResult()
        {
            StandInPlayer player = Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                StartDailyChallenge(p, player);
                // Room 5: the challenge's 10 shots; the last one ends it with the result panel (UI 262).
                Assert.True(ShootUntil(p, () => p.Tree(DailyResult) != null), p.Log);
                int score, rank;
                lock (server.Sync)
                {
                    MatchPlayer m = MatchWorld.Of(player);
                    Assert.Equal(1, m.DailyTimes[1]);
                    Assert.Equal(4, m.Vigor);
                    score = MatchWorld.Of(server).DailyScores(1).ScoreOf(player);
                    rank = MatchWorld.Of(server).DailyScores(1).RankOf(player);
                }
                Assert.Equal(rank.ToString(), p.Label(DailyResult + "/UI_win/lab_ranknum"));
                Assert.Equal(score.ToString(), p.Label(DailyResult + "/lab_CurInteger"));
                // Back in the lobby: the match select again.
                p.Click(DailyResult + "/btn_exit");
                Assert.True(p.Until(() => p.Tree(MatchModel) != null), p.Log);
            }
        }

        [Fact]
        public void DailyMatchRoomsShotsAndKillsCountPointsNotGold()
        {
            StandInPlayer player = Guest();
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                StartDailyChallenge(p, player);
                int gold;
                lock (server.Sync)
                    gold = player.Money;
                // The challenge's shots, aimed at the room's fish: they cost no gold and their nets pay points.
                Assert.True(p.Until(() =>
                {
                    LiveFish fish = RoomAim.InView(server, player);
                    RoomAim.ClickAt(p, fish == null ? new Vector2(640, 300) : RoomAim.Ahead(fish));
                    return p.Tree(DailyResult) != null;
                }), p.Log);
                lock (server.Sync)
                    Assert.Equal(gold, player.Money);
                // Back in the lobby the gold is as it was (the first attempt costs vigor); the match
                // select hides the gold, the lobby's mode select shows it again.
                p.Click(DailyResult + "/btn_exit");
                Assert.True(p.Until(() => p.Tree(MatchModel) != null), p.Log);
                Assert.DoesNotContain(p.Tree(PlayerRun.TopBar), l => l.Contains("lab_Gold") || l.Contains("btn_PayGold"));
                p.Click(PlayerRun.TopBar + "/btn_Back");
                Assert.True(p.Until(() => p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold") == gold.ToString()), p.Log);
            }
        }

        [Fact]
        public void DailyMatchRankListShowsTheDaysScoresAndThePlayersRank()
        {
            StandInPlayer other = server.Players.Login(null, 0);
            StandInPlayer player = Guest((pl, m) =>
            {
                Scores scores = MatchWorld.Of(server).DailyScores(1);
                scores.Add(other, 900000);
                scores.Add(pl, 800000);
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_DailyMatch");
                // The first match's card (number 1): its rank list (UI 264) from the stand-in (355).
                Assert.True(p.Until(() => p.Tree(DailyRoom + "/table/daily_0/btn_NameRank") != null), p.Log);
                p.Click(DailyRoom + "/table/daily_0/btn_NameRank");
                string rank = Center + "/UI_DailyMatchRank";
                Assert.True(p.Until(() => p.Label(rank + "/lab_selfRank") == "我的排名：2  积分：800000"), p.Log);
                List<string> rows = p.Tree(rank + "/DailyMatchNoticeGroup");
                int first = rows.FindIndex(l => l.Contains("\"" + other.NickName + "\""));
                Assert.True(first >= 0 && first < rows.FindIndex(l => l.Contains("\"" + player.NickName + "\"")), p.Log);
                Assert.Contains(rows, l => l.Contains("\"900000\""));
            }
        }

        [Fact]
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

        [Fact]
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

        [Fact]
        public void GrandPrixPanelListsTodaysLeadersByAwardTier()
        {
            StandInPlayer first = server.Players.Login(null, 0), second = server.Players.Login(null, 0);
            StandInPlayer player = Guest((pl, m) =>
            {
                Scores day = MatchWorld.Of(server).GrandDay;
                day.Add(first, 900000);
                day.Add(second, 850000);
                day.Add(pl, 800000);
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_BigPrizeMatch");
                // The award tiers (bigMatchInfo.xml) with today's leaders (369), and the player's own rank.
                string tiers = GrandPrix + "/Right_GrandPrixRank/GrandPrix_";
                Assert.True(p.Until(() => p.Label(tiers + "0/lab_AwardDay_Name") == first.NickName), p.Log);
                Assert.Equal("900000", p.Label(tiers + "0/lab_IndividualPoints_txt/lab_DayIndividualPoints"));
                Assert.Equal(second.NickName, p.Label(tiers + "1/lab_AwardDay_Name"));
                Assert.Equal("4-10", p.Label(tiers + "3/DayRank_Title/lab_Ranking"));
                Assert.Equal("3", p.Label(GrandPrix + "/Left/lab_DayRank"));
            }
        }

        [Fact]
        public void GrandPrixChallengeGoesOnWithItsShotsLeftAndEndsWithItsResult()
        {
            // Today's attempt was left with 3 of its shots and 500 points: the challenge goes on with them.
            StandInPlayer player = Guest((pl, m) =>
            {
                m.GrandTimes = 1;
                m.GrandShots = 3;
                m.GrandToday = 500;
            });
            int diamonds = player.Diamond;
            using (PlayerRun p = new PlayerRun(home))
            {
                OpenMatchSelect(p);
                p.Click(MatchModel + "/btn_BigPrizeMatch");
                // Shots left: the button goes on (by_bigmatch_jxtz) and shows no diamond cost.
                Assert.True(p.Until(() => p.Label(GrandPrix + "/Left/lab_DayIntegral") == "500"), p.Log);
                Assert.Null(p.Tree(GrandPrix + "/btn_ConChallenge/spr_Daimond"));
                p.Click(GrandPrix + "/btn_ConChallenge");
                // Room 8: the grand prix bar (the room's UI_GrandPrixMain) shows the first award's points.
                // (The bar is made shown and hides itself at its Start until the room shows it: its label is waited for.)
                Assert.True(p.Until(() => p.Label(GrandPrixBar + "/Spr_Target/lab_needIntegral") == "1000"), p.Log);
                const string windUp = Center + "/UI_GrandPrix_WindUp";
                Assert.True(ShootUntil(p, () => p.Tree(windUp) != null), p.Log);
                int score, rank;
                lock (server.Sync)
                {
                    MatchPlayer m = MatchWorld.Of(player);
                    Assert.Equal(1, m.GrandTimes);
                    Assert.Equal(0, m.GrandShots);
                    // The attempt's score (lab_Score) adds to the day's 500.
                    score = m.GrandToday - 500;
                    rank = MatchWorld.Of(server).GrandDay.RankOf(player);
                    Assert.True(player.Diamond >= diamonds);
                }
                Assert.Equal(score.ToString(), p.Label(windUp + "/lab_Score"));
                Assert.Equal(rank.ToString(), p.Label(windUp + "/lab_Rank"));
                Assert.Equal("1", p.Label(windUp + "/lab_Times"));
            }
        }
    }

    /// <summary>The match tables as the client's own classes read them: the rules the match jobs rest on.</summary>
    [Collection("stand-in")]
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

        /// <summary>
        /// The quick match's result screen, with no lucky coins and a rank that has no row in the
        /// prize list (rank 0, which its confirm button takes back to the lobby), shows the rank and
        /// no prize, and offers no share (UI_FastMatchResult.ShowResult).
        /// </summary>
        [Fact]
        public void QuickMatchResultForARankOutsideThePrizeListShowsNoPrize()
        {
            BY_ConfGameData data = ScriptableObject.CreateInstance<BY_ConfGameData>();
            Happy_BuYu.GlobalVO.BY_SpeedMatchProfile.LoadConfig(new ConfFileReader(), data);
            Happy_BuYu.GlobalVO.BY_SpeedMatchProfile.ParseConfig(data);
            PokerCommon.Util.GDUtil.init(typeof(Happy_BuYu.Game.BY_GamePlayerNode), typeof(Happy_BuYu.Game.BY_GameTableItem), typeof(Happy_BuYu.Game.BY_GameGlobalParam));
            ((Happy_BuYu.Game.BY_GameGlobalParam)PokerCommon.Util.GDUtil.globalParams).m_iRoomType = Happy_BuYu.GlobalVO.BY_GlobalData.ROOM_ID.ROOM_ID_CHUJI_QUICKMATCH;
            Transform panel = new GameObject("UI_FastMatchResult").transform;
            Transform award1 = Child<Transform>(panel, "award_1");
            Transform award2 = Child<Transform>(panel, "award_2");
            Child<UISprite>(award1, "spr_award_1");
            Child<UILabel>(award1, "lab_award_1");
            Child<UISprite>(award2, "spr_award_2");
            Child<UILabel>(award2, "lab_award_2");
            foreach (string label in new[] { "lab_di_alert_top", "lab_self_ranknum", "lb_AwardTips" })
                Child<UILabel>(panel, label);
            Child<UIButton>(panel, "ok_btn");
            Child<UIButton>(panel, "share_btn");
            UI_FastMatchResult result = panel.gameObject.AddComponent<UI_FastMatchResult>();
            result.ShowResult(0, 0);
            Assert.Equal("0", result.lab_self_ranknum.text);
            Assert.Equal("0", result.lab_award_1.text);
            Assert.False(result.share_btn.gameObject.activeSelf);
        }

        static T Child<T>(Transform parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }
    }
}
