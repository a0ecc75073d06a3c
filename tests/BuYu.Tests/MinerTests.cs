using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BuYu.Server;
using Happy_BuYu.Data;
using Happy_BuYu.Miner;
using UnityEngine;
using Utilities;
using Xunit;
using static BuYu.Tests.RoomAim;

namespace BuYu.Tests
{
    /// <summary>
    /// The rules the gold-miner's jobs rest on, through the game's own classes and its
    /// tables under Assets/ as the game loads them (BY_LoadNetConf runs the same LoadConfig calls).
    /// </summary>
    [Collection("stand-in")]
    public class MinerRuleTests
    {
        static readonly object tables = new object();

        static void LoadTables()
        {
            lock (tables)
            {
                BY_ConfGameData data = ScriptableObject.CreateInstance<BY_ConfGameData>();
                ConfFileReader reader = new ConfFileReader();
                BY_GoldenMinerData.LoadConfig(reader, data);
                BY_GoldenMinerData.LoadConfig2(reader, data);
                BY_GoldenMinerData.LoadConfig3(reader, data);
                BY_GoldenMinerData.LoadConfig4(reader, data);
                BY_GoldenMinerData.ParseConfig(data);
                BY_GoldenMinerData.ParseConfig2(data);
                BY_GoldenMinerData.ParseConfig3(data);
                BY_GoldenMinerData.ParseConfig4(data);
            }
        }

        [Fact]
        public void LevelAfterTheLastPassedOneIsOpenAndItsScoreGivesItsStars()
        {
            LoadTables();
            BY_GoldenMinerData.m_MinerPassMaxLevelNum = 1;
            BY_MinerLevelBase first = new BY_MinerLevelBase(), second = new BY_MinerLevelBase(), third = new BY_MinerLevelBase();
            // Level 1's stars need 10, 20 and 30 points.
            first.SetLevelData(BY_GoldenMinerData.GetAllLevelData()[0], 25);
            second.SetLevelData(BY_GoldenMinerData.GetAllLevelData()[1], 0);
            third.SetLevelData(BY_GoldenMinerData.GetAllLevelData()[2], 0);

            Assert.Equal((1, 1, 2), (first.mIsOpen, first.mIsPass, first.mLevelPassStar));
            Assert.Equal((1, 0, 0), (second.mIsOpen, second.mIsPass, second.mLevelPassStar));
            Assert.Equal((0, 0, 0), (third.mIsOpen, third.mIsPass, third.mLevelPassStar));
        }

        [Fact]
        public void RecoveredEnergyStopsAtTheCapButBoughtEnergyPassesIt()
        {
            LoadTables();
            BY_GoldenMinerData.m_MinerEnergy = 28;
            BY_GoldenMinerData.ChangeEnergy(5, true);
            Assert.Equal(30, BY_GoldenMinerData.m_MinerEnergy);
            BY_GoldenMinerData.ChangeEnergy(10, false);
            Assert.Equal(40, BY_GoldenMinerData.m_MinerEnergy);

            BY_GoldenMinerData.m_MinerEnergy = 3;
            BY_GoldenMinerData.ChangeEnergy(-5, false);
            Assert.Equal(0, BY_GoldenMinerData.m_MinerEnergy);
        }

        [Fact]
        public void ObstacleCarriesThePropOfItsNumberAndABoughtPropIsCountedOnce()
        {
            LoadTables();
            // Obstacle 2 of the table is number 951: a treasure box the hook takes back.
            BY_MinerPropGoods box = new BY_MinerPropGoods(951);
            Assert.Equal(BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX, box.effectType);
            Assert.Equal(BY_MinerPropGoods.PropUseType.USETYPE_TAKEBACKUSE, box.m_UseType);
            // Obstacle 1 (931) has no prop: touching it only removes it.
            Assert.Null(new BY_MinerPropGoods(931).m_GoodsEffect);

            BY_MinerGoodsManage goods = new BY_MinerGoodsManage();
            goods.AddProp(903, 1);
            goods.AddProp(903, 2);
            Assert.Single(goods.GetSingeTypeGoodsListByType(BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP));
            Assert.Equal(3, goods.GetSingeTypeGoodsListByType(BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP)[0].m_GoodsCount);
        }
    }

    /// <summary>
    /// The gold-miner's jobs, played as a person plays them: the Player from its first scene
    /// against the server stand-in. Level 1 is the miner's tutorial, a fixed-aim level: its first fish
    /// waits where the finger points, at (209, -39) of the 1200x720 layout, and a touch throws the hook
    /// at the touched point (a layout point is on the screen at x + 640, y + 360).
    /// </summary>
    public class MinerTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string Info = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/";
        const string MinerSelect = Info + "UI_MinerModeSelect";
        const string Map = Info + "UI_MinerMap";
        const string Points = Map + "/copymapTexture/tf_parent/point_";
        const string Entry = Info + "UI_MinerEntryAlert";
        const string Props = Info + "UI_MinerChoiceProp";
        const string Game = Info + "UI_GoldenMiner";
        const string Teach = Info + "UI_MinerTeach";
        const string ClassicTeach = Info + "UI_ClassicMinerTeach";
        const string Finger = ClassicTeach + "/Obj_Finger/Obj_Effect";
        const string StarAlert = Info + "UI_MinerStarAlert";
        const string Result = Game + "/panel_Second";
        const string Energy = PlayerRun.TopBar + "/tm_TiLi";
        const string Double = Info + "UI_MinerDouble";
        const string DoubleFail = Double + "/panel_Second/UI_MinerDoubleFail";
        const string DoubleWin = Double + "/panel_Second/UI_MinerDoubleWin";
        const string ChooseScene = Info + "BY_LbChooseScenePanel";
        const string MiniGames = "HappyUI_li/UICamera/TopLeftAnchor/UI_GameTypeChoose";
        const string Mourre = Info + "UI_Mourre";
        const string Seek = Info + "UI_SeekTreasure";
        const string Chest = Seek + "/BackGround/BaoXiang_Group/btn_Treasure_";
        const string Award = Info + "UI_ShowAwardUI04";
        const string MapAward = Info + "UI_ShowBoxAward/LbFirstPackage";

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();

        public MinerTests(StandInFixture fixture)
        {
            server = fixture.Server;
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        /// <summary>Guest log in, the lobby's third mode (the miner), its classic mode: the map.</summary>
        static bool OpenMap(PlayerRun p)
        {
            return p.GuestLogIn() && OpenClassic(p);
        }

        /// <summary>From the lobby: the miner's mode select, its classic mode: the map.</summary>
        static bool OpenClassic(PlayerRun p)
        {
            p.Click(PlayerRun.ModeSelect + "/btn_Mode3");
            if (!p.Until(() => p.Tree(MinerSelect + "/btn_Classic") != null))
                return false;
            p.Click(MinerSelect + "/btn_Classic");
            return p.Until(() => p.Tree(Points + "0/go_Point") != null);
        }

        /// <summary>
        /// The map's level `index` (0: level 1), its entry alert and its prop choice; where the classic mode's
        /// teach shows (level 1, the first time), through its finger, which takes no tap while it speaks.
        /// </summary>
        static bool OpenProps(PlayerRun p, int index)
        {
            p.Click(Points + index + "/go_Point");
            if (!p.Until(() => p.Tree(Entry + "/btn_start") != null))
                return false;
            return p.ClickUntil(p.Tree(Finger) != null ? Finger : Entry + "/btn_start", () => p.Tree(Props + "/btn_start") != null);
        }

        static bool StartLevel(PlayerRun p)
        {
            p.Click(p.Tree(Finger) != null ? Finger : Props + "/btn_start");
            return p.Until(() => p.Tree(Game + "/lb_Score") != null);
        }

        /// <summary>Level 1's tutorial page, closed once its count-down ends.</summary>
        static bool PassTutorialPage(PlayerRun p)
        {
            if (!p.Until(() => p.Label(Teach + "/Lab_time") == "跳过"))
                return false;
            p.Click(Teach + "/Area_boxCollider");
            return true;
        }

        static int Score(PlayerRun p)
        {
            return int.TryParse(p.Label(Game + "/lb_Score"), out int score) ? score : 0;
        }

        /// <summary>Touches the first fish through the tutorial's finger (again while the hook is not ready) until the score rises.</summary>
        static bool CatchFirstFish(PlayerRun p)
        {
            return p.Until(() =>
            {
                if (Score(p) > 0)
                    return true;
                p.Command("mouse 849 321 down");
                p.Click(Teach + "/Obj_Finger");
                p.Command("mouse 849 321 up");
                return false;
            });
        }

        [Fact]
        public void TheClassicTeachShowsOnTheFirstLevel()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(OpenMap(p), p.Log);
                p.Click(Points + "0/go_Point");
                Assert.True(p.Until(() => p.Tree(Entry + "/btn_start") != null && p.Tree(Finger) != null), p.Log);
            }
        }

        [Fact]
        public void GrabbingAFishRaisesTheScore()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(OpenMap(p), p.Log);
                Assert.True(OpenProps(p, 0) && StartLevel(p), p.Log);
                Assert.Equal(0, Score(p));
                Assert.True(PassTutorialPage(p), p.Log);
                Assert.True(CatchFirstFish(p), p.Log);
            }
        }

        /// <summary>The stand-in's miner record of the logged-in player (energy, levels).</summary>
        MinerState State(PlayerRun p)
        {
            return MinerServerPart.State(server.Players.ById(p.UserId()), MinerServerPart.Tables(server));
        }

        /// <summary>A guest who has passed the first levels with those scores (level 1's first) opens the classic map.</summary>
        bool OpenClassicPassed(PlayerRun p, params int[] scores)
        {
            if (!p.GuestLogIn())
                return false;
            Passed(State(p), scores);
            return OpenClassic(p);
        }

        /// <summary>Records the first levels as passed with those scores (level 1's first).</summary>
        static void Passed(MinerState state, params int[] scores)
        {
            state.MaxRound = state.MaxEnter = scores.Length;
            for (int i = 0; i < scores.Length; i++)
                state.Scores[i + 1] = scores[i];
        }

        [Fact]
        public void PassingALevelShowsItsStarsOpensTheNextAndGivesItsChestOnTheMap()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                BuYu.Server.Player player = server.Players.ById(p.UserId());
                int gold = player.Money;
                Assert.True(OpenClassic(p) && OpenProps(p, 0) && StartLevel(p) && PassTutorialPage(p) && CatchFirstFish(p), p.Log);
                // The time left is added to the score; level 1's first star needs 10.
                Assert.True(p.Until(() => p.Tree(Result + "/UI_MinerWin/root_PassRound/UI_btn_Next") != null), p.Log);
                // The button takes clicks once the stars have been counted.
                Assert.True(p.Until(() =>
                {
                    p.Click(Result + "/UI_MinerWin/root_PassRound/UI_btn_Next");
                    return p.Tree(Points + "0/go_Point/spr_star01") != null;
                }), p.Log);
                // The player's figure stands on level 2, now open, and takes its chest: its row's 1000 gold, paid by the server.
                Assert.True(p.Until(() => p.Tree(Points + "1/role_CT") != null), p.Log);
                Assert.True(p.Until(() => p.Label(MapAward + "/SingleGoods/lab_Count") == "1000"), p.Log);
                lock (server.Sync)
                    Assert.Equal(gold + 1000, player.Money);
            }
        }

        /// <summary>Level 1 passed, the map's teach leads into level 2: its prop step picks the new player's prop (902),
        /// which the game's teach then uses (the prop's bar shows it in use).</summary>
        [Fact]
        public void TheSecondLevelsTeachChoosesAndUsesAProp()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(OpenClassicPassed(p, 10), p.Log);
                // Steps 4-8 through the finger: level 2's point, its start, the prop (one taken), its note, the start.
                Assert.True(p.ClickUntil(Finger, () => p.Label(Props + "/trans_propList/choiceProp_0/lb_count") == "0"), p.Log);
                Assert.True(p.ClickUntil(Finger, () => p.Tree(Game + "/lb_Score") != null), p.Log);
                // Steps 9-10 in the level: the prop is used (its bar counts its 10 s), and the teach ends.
                Assert.True(p.ClickUntil(Finger, () => p.Tree(ClassicTeach) == null && (p.Tree(Game + "/trans_Normal/OperationProp") ?? new List<string>()).Any(l => l.Contains("lab_validTime"))), p.Log);
            }
        }

        [Fact]
        public void ALevelIsLostWhenItsTimeRunsOut()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                // The level's time runs once its tutorial page is closed.
                Assert.True(OpenMap(p) && OpenProps(p, 0) && StartLevel(p) && PassTutorialPage(p), p.Log);
                // Level 1 lasts 20 s; the offer of more time closes by itself, then the level is lost.
                Assert.True(p.Until(() => p.Tree(Result + "/UI_MinerTimeRunningOut/btn_Buy") != null), p.Log);
                Assert.True(p.Until(() => p.Tree(Result + "/UI_MinerFail/UI_btn_ok") != null), p.Log);
                Assert.Equal("0", p.Label(Game + "/lb_Score"));
            }
        }

        [Fact]
        public void APropBoughtInTheStoreIsTakenIntoTheLevel()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(OpenMap(p) && OpenProps(p, 0), p.Log);
                // Store row 3: the sight (903), 8 diamonds; a new player has 100, and an add-time prop (902).
                p.Click(Props + "/trans_propList/storeProp_1");
                p.Click(Props + "/panel_buyConfirm/btn_Buy");
                Assert.True(p.Until(() => p.Label(Props + "/trans_propList/choiceProp_1/lb_count") == "1"), p.Log);
                Assert.Equal("92", p.Label(PlayerRun.TopBar + "/tm_Diamond/lab_Diamond"));
                p.Click(Props + "/trans_propList/choiceProp_1");
                Assert.True(p.Until(() => p.Label(Props + "/trans_propList/choiceProp_1/lb_count") == "0"), p.Log);
                // The prop flies into its slot; the panel takes no click before it lands.
                p.Wait(2);
                Assert.True(StartLevel(p) && PassTutorialPage(p), p.Log);
                // The sight draws the hook's aiming line.
                Assert.True(p.Until(() => p.Tree(Game + "/Spr_Gunsight/Hook/Hand/eff_line") != null), p.Log);
            }
        }

        [Fact]
        public void EnergyComesBackWithTimeAndIsBoughtFromTheTopBar()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                // Two energy left a little over a minute ago (one comes back a minute).
                MinerState state = State(p);
                state.Energy = 2;
                state.EnergyStart = MinerServerPart.Now() - 61000;
                Assert.True(OpenClassic(p), p.Log);
                Assert.True(p.Until(() => p.Label(Energy + "/lab_TiLi") == "3"), p.Log);
                // The map keeps the player's head on the top bar beside the energy.
                Assert.NotNull(p.Tree(PlayerRun.TopBar + "/tm_RoleHead/lab_Name"));
                // Ten energy for ten diamonds (store row 1).
                p.Click(Energy + "/btn_TiLi");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(Energy + "/lab_TiLi") == "13"), p.Log);
                Assert.Equal("90", p.Label(PlayerRun.TopBar + "/tm_Diamond/lab_Diamond"));
            }
        }

        [Fact]
        public void ALevelWithoutItsStarsShowsTheStarAlert()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                // Levels 1 and 2 passed with a star each (10 and 20 points); level 3 needs 4.
                Assert.True(OpenClassicPassed(p, 10, 20), p.Log);
                Assert.True(p.ClickUntil(Points + "2/go_Point", () => p.Label(StarAlert + "/lb_CondStar") == "4"), p.Log);
                Assert.Null(p.Tree(Entry + "/btn_start"));
            }
        }

        /// <summary>A friend who has passed level 1 stands on its point with the default head (the map swaps a friend's
        /// picture in only over it) beside the player, who has passed levels 1 and 2.</summary>
        [Fact]
        public void AFriendsHeadStandsOnTheLevelTheFriendHasPassed()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                // A QQ player: the map asks for the friends' ranks for accounts, not for guests.
                Assert.True(p.QQLogIn(), p.Log);
                BuYu.Server.Player me = server.Players.ById(p.UserId());
                BuYu.Server.Player friend = server.Players.Login("miner-" + Guid.NewGuid().ToString("N"), 0);
                lock (server.Sync)
                {
                    SocialWorld.Of(server).Of(me).Friends.Add(friend.UserId);
                    SocialWorld.Of(server).Of(friend).Friends.Add(me.UserId);
                }
                Passed(State(p), 10, 20);
                Passed(MinerServerPart.State(friend, MinerServerPart.Tables(server)), 10);
                Assert.True(OpenClassic(p), p.Log);
                Assert.True(p.Until(() => p.Tree(Points + "0/role_CT/role_tex") != null), p.Log);
            }
        }

        [Fact]
        public void ALevelIsNotEnteredWithoutItsEnergy()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                MinerState state = State(p);
                state.Energy = 2;
                Assert.True(OpenClassic(p) && OpenProps(p, 0), p.Log);
                p.Click(Props + "/btn_start");
                // Level 1 needs 6: the game offers energy instead of entering.
                Assert.True(p.Until(() => p.Tree(PlayerRun.Alert + "/alert_confirm_btn") != null), p.Log);
                p.Wait(2);
                Assert.Null(p.Tree(Game + "/lb_Score"));
                Assert.Equal(2, state.Energy);
            }
        }

        /// <summary>
        /// Guest log in, the miner's double mode, paired with the stand-in's opponent, then `play`; the
        /// stand-in's matches last 10 s meanwhile.
        /// </summary>
        void PlayDouble(Action<PlayerRun> play)
        {
            int seconds = MinerMatchServer.GameSeconds;
            MinerMatchServer.GameSeconds = 10;
            try
            {
                using (PlayerRun p = new PlayerRun(home))
                {
                    Assert.True(p.GuestLogIn(), p.Log);
                    p.Click(PlayerRun.ModeSelect + "/btn_Mode3");
                    Assert.True(p.Until(() => p.Tree(MinerSelect + "/btn_Double") != null), p.Log);
                    p.Click(MinerSelect + "/btn_Double");
                    Assert.True(p.Until(() => (p.Label(Double + "/Obj_PlayHead/Right_PlayHead/lb_Name") ?? "").StartsWith("Robot")), p.Log);
                    play(p);
                }
            }
            finally
            {
                MinerMatchServer.GameSeconds = seconds;
            }
        }

        /// <summary>The match ends with the player's win or loss.</summary>
        static bool DoubleEnded(PlayerRun p)
        {
            return p.Until(() => p.Tree(DoubleFail) != null || p.Tree(DoubleWin) != null);
        }

        [Fact]
        public void ADoubleMatchPairsThePlayerWithAnOpponentAndEnds()
        {
            PlayDouble(p => Assert.True(DoubleEnded(p), p.Label(Double + "/lb_GameTime")));
        }

        [Fact]
        public void ADoubleMatchTriedAgainEndsWithItsResult()
        {
            PlayDouble(p =>
            {
                Assert.True(DoubleEnded(p), p.Label(Double + "/lb_GameTime"));
                // A loss's try-again is on its panel, a win's on the award panel its Ok opens.
                if (p.Tree(DoubleWin) != null)
                {
                    Assert.True(p.ClickUntil(DoubleWin + "/btn_Ok", () => p.Tree(Award) != null), p.Log);
                    Assert.True(p.ClickUntil(Award + "/btn_TryAgain", () => p.Tree(Award) == null), p.Log);
                }
                else
                    Assert.True(p.ClickUntil(DoubleFail + "/btn_TryAgain", () => p.Tree(DoubleFail) == null), p.Log);
                Assert.True(DoubleEnded(p), p.Label(Double + "/lb_GameTime"));
            });
        }

        /// <summary>
        /// A reward row (minerDoubleRewardsPayment.xml) is paid, in the day's currency (gold every day), by
        /// the match whose points reach it: from 198 points any result (a loss gives 2) reaches the
        /// 200-point row's 5000 gold, which the award panel shows with the win's reward; the next match
        /// pays only its win.
        /// </summary>
        [Fact]
        public void ARewardRowIsPaidOnceWhenTheDoubleMatchsPointsReachIt()
        {
            PlayDouble(p =>
            {
                // The player's id from its seat's name (Guest<id>); the top bar is hidden in the match.
                BuYu.Server.Player player = server.Players.ById(int.Parse(p.Label(Double + "/Obj_PlayHead/Left_PlayHead/lb_Name").Substring(5)));
                MinerServerPart.State(player, MinerServerPart.Tables(server)).PvpScore = 198;
                int gold = player.Money, win = MinerServerPart.Tables(server).MatchReward;
                Assert.True(DoubleEnded(p), p.Label(Double + "/lb_GameTime"));
                int pay = 5000 + (p.Tree(DoubleWin) != null ? win : 0);
                Assert.True(p.ClickUntil(pay > 5000 ? DoubleWin + "/btn_Ok" : DoubleFail + "/btn_Exit", () => p.Tree(Award) != null), p.Log);
                Assert.True(p.Until(() => p.Label(Award + "/itemShow/item_Clone/lb_Count") == pay.ToString()), p.Log);
                Assert.Equal(gold + pay, player.Money);
                Assert.True(p.ClickUntil(Award + "/btn_TryAgain", () => p.Tree(Award) == null), p.Log);
                Assert.True(DoubleEnded(p), p.Label(Double + "/lb_GameTime"));
                Assert.True(p.Until(() => player.Money == gold + pay + (p.Tree(DoubleWin) != null ? win : 0)), p.Log);
            });
        }

        /// <summary>One guess of the guessing game (rock), and the state it shows, the only one shown.</summary>
        static bool Guess(PlayerRun p, string state)
        {
            p.Wait(1.5f);
            p.Click(Mourre + "/Pond_BackGround/btn_Pond_1");
            return p.Until(() => p.Tree(Mourre + "/" + state) != null)
                && new[] { "Pond_State_Lose", "Pond_State_Tie", "Pond_State_Win" }.Count(s => p.Tree(Mourre + "/" + s) != null) == 1;
        }

        /// <summary>
        /// The guessing game from a fishing room's mini-game bar (its add button, then the game's
        /// button), for 1000 gold; the stand-in's hands go rock, scissors, paper, so rock ties, wins, loses.
        /// </summary>
        [Fact]
        public void TheGuessingGameShowsATieAWinAndALoss()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                int id = p.UserId();
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                Assert.True(p.Until(() => p.Tree(ChooseScene + "/btn_ChooseRoom/BtnStart") != null), p.Log);
                p.Click(ChooseScene + "/btn_ChooseRoom/BtnStart");
                Assert.True(p.Until(() => p.Tree(MiniGames + "/btn_Add") != null), p.Log);
                p.Click(MiniGames + "/btn_Add");
                Assert.True(p.Until(() => p.Tree(MiniGames + "/btn_Obj_0") != null), p.Log);
                // The game's button takes clicks once the room's operation panel is up.
                Assert.True(p.Until(() =>
                {
                    if (p.Tree(Mourre) == null)
                        p.Click(MiniGames + "/btn_Obj_0");
                    return p.Label(Mourre + "/lab_Pond_num") == "1000+0";
                }), p.Log);
                Assert.True(Guess(p, "Pond_State_Tie/spr_Tie_Title"), p.Log);
                // The state's buttons take a tap once the round is through (3 s after the guess).
                Assert.True(p.ClickUntil(Mourre + "/Pond_State_Tie/btn_Tie_OK", () => p.Tree(Mourre + "/Pond_State_Tie") == null), p.Log);
                Assert.True(Guess(p, "Pond_State_Win/spr_Wing"), p.Log);
                Assert.True(p.ClickUntil(Mourre + "/Pond_State_Win/btn_Win_OK", () => p.Tree(Mourre + "/Pond_State_Win") == null), p.Log);
                Assert.True(Guess(p, "Pond_State_Lose/spr_Lose_content"), p.Log);
                // The loss takes the pond, the base and the win's 1000: the pond and, on settling (once the
                // hands have shown), the award panel show what was lost.
                Assert.Equal("1000+1000", p.Label(Mourre + "/lab_Pond_num"));
                Assert.True(p.Until(() =>
                {
                    if (p.Tree(Mourre + "/Pond_State_Lose/btn_Lose") != null)
                        p.Click(Mourre + "/Pond_State_Lose/btn_Lose");
                    return p.Label(Award + "/itemShow/item_Clone/lb_Count") == "2000";
                }), p.Log);
                // The room's gold (handed to the lobby on leaving) lost the stake, as the server's did.
                Assert.True(p.Until(() => p.Label("HappyUI_li/UICamera/Anchor/BY_PlayMainPanel/widge1/gold_num_lab") == server.Players.ById(id).Money.ToString()), p.Log);
            }
        }

        /// <summary>
        /// Seek-treasure from its fish: room 3 (中级场, where a gun of 100 and 200000 gold go) brings the
        /// seek-treasure fish (26, use type 4) first. Its kill takes the 1000 stake and flies the game's
        /// button into the mini-game bar; the button opens the game. The stand-in's chest 0 is the bomb and
        /// the others add 10% of the base for each chest opened (100, then 200, each counted up on the pool; chest 1
        /// is sent as the client's choice 2); giving up puts the base and the pool on the award panel and pays them.
        /// </summary>
        [Fact]
        public void TheSeekTreasureFishOpensAGameWhoseChestsRaiseThePool()
        {
            BuYu.Server.Player player = server.Players.Login(string.Empty, 0);
            player.Level = 2;
            player.Bet = 100;
            player.Money = 200000;
            File.WriteAllText(Path.Combine(home, "BuYu", "PlayerPrefs.json"), "{\"GuestId\":" + player.GuestId + "}");
            // A shot that misses flies on until it nets a fish (which pays): the gold is read once every shot has.
            int shots = 0, nets = 0;
            server.Handlers.Socket(RoomPort.Child, 0x05, req => { if (req.Player == player) shots++; });
            server.Handlers.Socket(RoomPort.Child, 0x06, req => { if (req.Player == player) nets++; });
            List<byte> picks = new List<byte>();
            server.Handlers.Socket(RoomPort.Child, 130, req => { if (req.Player == player && req.Body[1] == 4) lock (picks) picks.Add(req.Body[3]); });
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                Assert.True(p.Until(() => p.Tree(ChooseScene + "/btn_ChooseRoom/BtnStart") != null), p.Log);
                p.Click(ChooseScene + "/btn_ChooseRoom/BtnStart");
                Assert.True(p.Until(() => RoomOf(server, player)?.Row.RoomId == 3 && p.Tree(MiniGames + "/btn_Add") != null), p.Log);
                Assert.True(p.Until(() =>
                {
                    LiveFish fish = InView(server, player, 26);
                    if (fish != null && p.Tree(MiniGames + "/btn_Obj_0") == null)
                        ClickAt(p, Ahead(fish));
                    return p.Tree(MiniGames + "/btn_Obj_0") != null;
                }), p.Log);
                // The button takes clicks once the room's operation panel is up.
                Assert.True(p.Until(() =>
                {
                    if (p.Tree(Seek) == null)
                        p.Click(MiniGames + "/btn_Obj_0");
                    return p.Label(Seek + "/lab_Pond_Num") == "1000+0";
                }), p.Log);
                // The lose and win states' buttons show only once a result reaches them.
                Assert.DoesNotContain(p.Tree(Seek), l => new[] { "btn_seekTre_Lose", "btn_Win_OK", "btn_Win_Cancel" }.Contains(l.Trim()));
                // The chests take clicks once they have flown out, and again once the last one's rate shows.
                Assert.True(p.ClickUntil(Chest + "1", () => p.Label(Chest + "1/Award/lab_Award") == "10%"), p.Log);
                Assert.True(p.Until(() => p.Label(Seek + "/lab_Pond_Num") == "1000+100"), p.Log);
                Assert.Equal(2, picks[0]);
                Assert.True(p.ClickUntil(Chest + "2", () => p.Label(Chest + "2/Award/lab_Award") == "20%"), p.Log);
                Assert.True(p.Until(() => p.Label(Seek + "/lab_Pond_Num") == "1000+300"), p.Log);
                Assert.True(p.Until(() => { lock (server.Sync) return nets >= shots; }), p.Log);
                int gold;
                lock (server.Sync)
                    gold = player.Money;
                p.Click(Seek + "/btn_Close");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => p.Label(Award + "/itemShow/item_Clone/lb_Count") == "1300"), p.Log);
                Assert.True(p.ClickUntil(Award + "/btn_Ok", () => p.Tree(Seek) == null), p.Log);
                Assert.True(p.Until(() => { lock (server.Sync) return player.Money == gold + 1300; }), p.Log);
            }
        }
    }
}
