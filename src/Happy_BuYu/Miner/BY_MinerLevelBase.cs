/*
 * Holds one level's settings and the player's progress on it. SetLevelData copies every setting
 * from a MinerLevelData record; the arrays are shared by reference, not cloned. It then works out
 * the open, passed and star state by comparing levelNum with
 * BY_GoldenMinerData.m_MinerPassMaxLevelNum and the given score against starRatingArr.
 * BY_MinerLevelManage creates these objects and later changes their star and pass fields.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using UnityEngine;
using PokerCommon;
using Happy_BuYu;

namespace Happy_BuYu.Miner
{
    public class BY_MinerLevelBase
    {
        private const string TAG = "BY_MinerLevelBase ";
        /// <summary>
        /// 关卡类型
        /// </summary>
        public enum MinerLevelType
        {
            /// <summary>
            /// 普通关卡
            /// </summary>
            MINER_LEVELTYPE_COMMON,
            /// <summary>
            /// 特殊关卡
            /// </summary>
            MINER_LEVELTYPE_SPECIAL,
        }
        /// <summary>
        /// 关卡通关限制条件类型
        /// </summary>
        public enum PassLevelLimitType
        {
            /// <summary>
            /// 时间限制（单位：秒）
            /// </summary>
            PASSTYPE_TIME = 1,
            /// <summary>
            /// 子弹限制（单位：发）
            /// </summary>
            PASSTIME_STEP,
        }
        /// <summary>
        /// 关卡数
        /// </summary>
        public int levelNum;
        /// <summary>
        /// 解锁条件（即前面关卡的编号，例如：第三关解锁条件是2（表示第二关后解锁））
        /// </summary>
        public int openCond;
        /// <summary>
        /// 通关限制类型数组（数组长度必须与starRatingArr对应）
        /// 该关卡为时间限制时：单位：秒 
        /// 否则为：子弹限制，单位：发
        /// </summary>
        public int[] passLimitTypeArr;
        /// <summary>
        /// 所需得分
        /// </summary>
        public int[] starRatingArr;
        /// <summary>
        /// 玩一次消耗炮弹数
        /// </summary>
        public int consumeEnergy;
        /// <summary>
        /// 【单人模式】道具类型数量上限
        /// </summary>
        public int propTypeCountUpperLimit;
        /// <summary>
        /// 第一次出现炸弹  是根据条数
        /// </summary>
        public int[] firstAppearObstacle;
        /// <summary>
        /// 目标鱼数组
        /// </summary>
        public int[][] targetFishArr;
        /// <summary>
        /// 障碍块数组
        /// （注意：障碍块目标鱼个数为0）
        /// </summary>
        public int[][] obstacleAreaArr;
        /// <summary>
        /// 每个障碍块数量
        /// index为障碍块类型
        /// 值为数量，出现的数量（-1为随机（1,2,3》
        /// </summary>
        public int[] obstacleAreaCountArr;
        /// <summary>
        /// 关卡鱼列表数组
        /// </summary>
        public int[][] levelFishArr;
        /// <summary>
        /// 鱼的轨迹数量数组
        /// </summary>
        public int[][] fishTrackNumArr;
        /// <summary>
        /// 每条鱼开始出现时方向数组
        /// </summary>
        public byte[][] fishDirection;
        /// <summary>
        /// 关卡相同种类的鱼数量上限
        /// </summary>
        public int fishCardCountUpperLimit;
        /// <summary>
        /// 补偿大鱼
        /// </summary>
        public byte fillFish;
        /// <summary>
        /// 补偿鱼得分的最大值
        /// </summary>
        public byte upperValue;
        /// <summary>
        /// 通关奖励图标
        /// </summary>
        public string boxIcon;
        /// <summary>
        /// 玩法
        /// </summary>
        public BY_HookBase.LevelPlayWay playWay;

        /// <summary>
        /// 历记录上一次星值（过了多少）
        /// </summary>
        public byte mPreviousStar;
        /// <summary>
        /// 通关星级
        /// （0:未通关，1:一星，2:2星，3:3星）
        /// </summary>
        public byte mLevelPassStar;
        /// <summary>
        /// 关卡分数
        /// </summary>
        public int mLevelScore;
        /// <summary>
        /// 是否开启（0：关闭，1：开启）
        /// </summary>
        public byte mIsOpen;
        /// <summary>
        /// 是否通关（0：未通关，1：已通关）
        /// </summary>
        public byte mIsPass;
        public byte latelyStar = 0;
        public bool firstOpen;
        /// <summary>
        /// Always returns true. Any level that counts as passed needs at least three entries in
        /// starRatingArr, or the star checks throw.
        /// </summary>
        public virtual bool SetLevelData(MinerLevelData levelData, int score)
        {
            levelNum = levelData.levelNum;
            openCond = levelData.openCondition;
            passLimitTypeArr = levelData.passLimitTypeArr;
            starRatingArr = levelData.starRatingArr;
            consumeEnergy = levelData.consumeEnergy;
            propTypeCountUpperLimit = levelData.propTypeCountUpperLimit;
            firstAppearObstacle = levelData.firstAppearObstacle;
            targetFishArr = levelData.targetFishArr;
            obstacleAreaArr = levelData.obstacleAreaArr;
            obstacleAreaCountArr = levelData.obstacleAreaCountArr;
            levelFishArr = levelData.levelFishArr;
            fishTrackNumArr = levelData.fishTrackNumArr;
            fishDirection = levelData.fishDirectionArr;
            fishCardCountUpperLimit = levelData.fishCardCountUpperLimit;
            fillFish = levelData.fillFish;
            upperValue = levelData.upperValue;
            boxIcon = levelData.boxIcon;
            playWay = levelData.playWay;
            mLevelScore = score;
            // A level is open when its number is at most one above m_MinerPassMaxLevelNum. Example
            // with 5: level 6 is open but not passed, level 3 is open and passed, and level 7 is
            // locked with zero stars.
            if (levelNum - 1 <= BY_GoldenMinerData.m_MinerPassMaxLevelNum)
            {
                mIsOpen = 1;
                if ((levelNum - 1) == BY_GoldenMinerData.m_MinerPassMaxLevelNum)
                {
                    mIsPass = 0;
                }
                else
                {
                    mIsPass = 1;
                    // Stars come from the highest threshold reached. The one-star test is strict
                    // and the others are inclusive. Example with {100, 200, 300}: 300 gives 3, 250
                    // gives 2 and 150 gives 1. Exactly 100 matches no branch, so mLevelPassStar
                    // keeps its earlier value, which is 0 on a new object.
                    if (score >= starRatingArr[2])
                    {
                        mLevelPassStar = 3;
                    }
                    else if (score >= starRatingArr[1])
                    {
                        mLevelPassStar = 2;
                    }
                    else if (score > starRatingArr[0])
                    {
                        mLevelPassStar = 1;
                    }
                }
            }
            else
            {
                mIsOpen = 0;
                mIsPass = 0;
                mLevelPassStar = 0;
            }
            // This snapshots the star count as loaded. SetLevelStarByNum in the level manager
            // later changes mLevelPassStar but not this copy.
            mPreviousStar = mLevelPassStar;
            return true;
        }
    }
}
