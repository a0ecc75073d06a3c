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

namespace BuYu.Tests
{
    /// <summary>
    /// The rules the gold-miner's jobs rest on (issue 11), through the game's own classes and its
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
    /// The gold-miner's jobs (issue 11), played as a person plays them: the Player from its first scene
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
        const string Result = Game + "/panel_Second";
        const string Energy = PlayerRun.TopBar + "/tm_TiLi";

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();

        public MinerTests(StandInFixture fixture)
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

        /// <summary>Guest log in, the lobby's third mode (the miner), its classic mode: the map.</summary>
        static bool OpenMap(PlayerRun p)
        {
            if (!p.GuestLogIn())
                return false;
            p.Click(PlayerRun.ModeSelect + "/btn_Mode3");
            if (!p.Until(() => p.Tree(MinerSelect + "/btn_Classic") != null))
                return false;
            p.Click(MinerSelect + "/btn_Classic");
            return p.Until(() => p.Tree(Points + "0/go_Point") != null);
        }

        /// <summary>The map's level `index` (0: level 1), its entry alert and its prop choice.</summary>
        static bool OpenProps(PlayerRun p, int index)
        {
            p.Click(Points + index + "/go_Point");
            if (!p.Until(() => p.Tree(Entry + "/btn_start") != null))
                return false;
            p.Click(Entry + "/btn_start");
            return p.Until(() => p.Tree(Props + "/btn_start") != null);
        }

        static bool StartLevel(PlayerRun p)
        {
            p.Click(Props + "/btn_start");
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
    }
}
