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
}
