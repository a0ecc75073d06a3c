/*
 * Holds the grand-prix match settings as static state. LoadConfig reads the match section of an
 * XML file into a BY_ConfGameData instance. ParseConfig then copies those values into the static
 * fields here. It also expands the packed award, cost and opening-time strings into jagged arrays
 * and into start and end offsets from the start of the server day. GetCostValue, GetRankByIndex
 * and isMatchIng read what ParseConfig builds, so ParseConfig has to run before them.
 */
using Happy_BuYu.Data;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Sdk;
using System.IO;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GrandPrix
{
    public class GrandPrixData
    {
        private static string TAG = "GrandPrixData ";

        /// <summary>
        /// One int[][] per award group, split from grandPrix_str_award; GetRankByIndex reads
        /// element [0][1] of the group at its index.
        /// </summary>
        public static int[][][] grandPrix_AwardData;
        public static string grandPrix_str_award = null;
        public static int min_bet;  // 允许参加大奖赛最小下注金额
        public static int max_ChallengeTime; //挑战上限
        public static int max_shotNum;  // 每轮上限射击炮弹数
        public static string grandPrix_str_Cost;
        /// <summary>
        /// Rows of the cost table: column 0 is the lower bound, column 1 the upper bound or -1 for
        /// no limit, and column 3 the value GetCostValue returns.
        /// </summary>
        public static int[][] grandPrix_CostData;
        public static string open_time;
        /// <summary>
        /// Offsets added to the server's midnight timestamp in isMatchIng; ParseConfig builds both
        /// from open_time.
        /// </summary>
        public static long startTime;
        public static long endTime;

        public static int first_NeedIntegral;  // 第一次挑战的积分
        public static int first_diamondAward;  // 第一次给的钻石数
        public static int startAdditionBet;    // 起始金额(小于限制金 + 倍率乘10)
        public static int addPhaseBet;         // 累加区间(每种渔机上限5000分)
        public static int additionRatio;       // 累加倍率(乘10)
        public static int maxAddition;         // 最大累加倍率(不乘10)
        public static int max_challengeRate;   // 最大挑战倍率

        public static bool isOpenBigPrizeMatch;     // 是否在比赛中
        public static int challengeTime;            // 打开游戏时从服务器获取的当前挑战次数
        public static bool firstGiveDiamond;        // 是否是第一次挑战
        public static int[] phaseIntegralArr;       // 积分分级
        public static int min_JoinBet;              // 报名金额
        public static int min_switchBet;            // 可切换炮台金额
        public static int min_moneyNum;             // 保留游戏币(报名下限)

        /// <summary>
        /// Fills the instance fields of m_ConfGameData, not the static fields of this class, from
        /// the matchInfo section of bigMatchInfo.xml under the game data path. A missing key falls
        /// back to an empty string, so int.Parse or bool.Parse throws FormatException on any absent
        /// or non-numeric entry, and the keys after it are never read.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string strConfContent = string.Empty;
            strConfContent = System.IO.File.ReadAllText(Application.dataPath + ("/Games_Resource/" + "BY" + "/Common/config/" + "bigMatchInfo.xml"));
            m_pConfReader.LoadStr(strConfContent);

            m_ConfGameData.grandPrix_str_award = m_pConfReader.GetString("matchInfo", "big_match_award", string.Empty);
            m_ConfGameData.min_bet = int.Parse(m_pConfReader.GetString("matchInfo", "min_bet", string.Empty));
            m_ConfGameData.max_ChallengeTime = int.Parse(m_pConfReader.GetString("matchInfo", "max_sign_up_count", string.Empty));
            m_ConfGameData.max_shotNum = int.Parse(m_pConfReader.GetString("matchInfo", "max_shot_num", string.Empty));
            m_ConfGameData.grandPrix_str_Cost = m_pConfReader.GetString("matchInfo", "big_match_cost", string.Empty);
            m_ConfGameData.open_time = m_pConfReader.GetString("matchInfo", "open_time", string.Empty);

            m_ConfGameData.first_NeedIntegral = int.Parse(m_pConfReader.GetString("matchInfo", "first_award_require", string.Empty));
            m_ConfGameData.first_diamondAward = int.Parse(m_pConfReader.GetString("matchInfo", "first_diamond_award", string.Empty));

            m_ConfGameData.startAdditionBet = int.Parse(m_pConfReader.GetString("matchInfo", "min_bet_additional", string.Empty));
            m_ConfGameData.addPhaseBet = int.Parse(m_pConfReader.GetString("matchInfo", "add_bet_per_additional", string.Empty));
            m_ConfGameData.additionRatio = int.Parse(m_pConfReader.GetString("matchInfo", "additional_per_addbet", string.Empty));
            m_ConfGameData.maxAddition = int.Parse(m_pConfReader.GetString("matchInfo", "additional_max", string.Empty));
            m_ConfGameData.max_challengeRate = int.Parse(m_pConfReader.GetString("matchInfo", "max_play_times_count", string.Empty));
            m_ConfGameData.isOpenBigPrizeMatch = bool.Parse(m_pConfReader.GetString("matchInfo", "isOpenBigPrizeMatch", string.Empty));
            m_ConfGameData.min_JoinBet = int.Parse(m_pConfReader.GetString("matchInfo", "min_JoinBet", string.Empty));
            m_ConfGameData.min_switchBet = int.Parse(m_pConfReader.GetString("matchInfo", "min_switchBet", string.Empty));
            m_ConfGameData.min_moneyNum = int.Parse(m_pConfReader.GetString("matchInfo", "min_moneyNum", string.Empty));
        }

        public static bool isMatchIng()
        {
            // todayZeroTime is the current server day at 00:00:00; adding startTime and endTime to
            // it gives today's opening and closing instants.
            long todayZeroTime = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            long currTime = BY_GlobalData.GetServerTime();
            // Both bounds are exclusive. If endTime is not after startTime, as with a window that
            // crosses midnight, this test can never pass.
            if (currTime > (todayZeroTime + startTime) && currTime < (todayZeroTime + endTime))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns column 3 of the first row whose range holds challengeTime, or 0 if no row does.
        /// With rows {1,3,x,100} and {4,-1,x,200}, a value of 2 gives 100, a value of 9 gives 200
        /// because -1 leaves the top open, and 0 gives 0. grandPrix_CostData must already be built
        /// and each row needs at least four columns.
        /// </summary>
        public static int GetCostValue(int challengeTime)
        {
            for (int i = 0; i < grandPrix_CostData.Length; i++)
            {
                if (challengeTime >= grandPrix_CostData[i][0])
                {
                    if (challengeTime <= grandPrix_CostData[i][1] || grandPrix_CostData[i][1] == -1)
                    {
                        return grandPrix_CostData[i][3];
                    }
                }
            }
            return 0;
        }
        public static int GetRankByIndex(int index)
        {
            // Only the upper bound is checked, so callers must pass index >= 0, as NextPhaseValue
            // does.
            if (grandPrix_AwardData != null && index < grandPrix_AwardData.Length)
            {
                return grandPrix_AwardData[index][0][1];
            }
            return 0;
        }

        public static bool ParseConfig(BY_ConfGameData data)
        {
            grandPrix_str_award = data.grandPrix_str_award;
            min_bet = data.min_bet;
            max_ChallengeTime = data.max_ChallengeTime;
            max_shotNum = data.max_shotNum;
            grandPrix_str_Cost = data.grandPrix_str_Cost;
            open_time = data.open_time;

            first_NeedIntegral = data.first_NeedIntegral;
            first_diamondAward = data.first_diamondAward;

            startAdditionBet = data.startAdditionBet;
            addPhaseBet = data.addPhaseBet;
            additionRatio = data.additionRatio;
            maxAddition = data.maxAddition;
            isOpenBigPrizeMatch = data.isOpenBigPrizeMatch;
            max_challengeRate = data.max_challengeRate;
            min_JoinBet = data.min_JoinBet;
            min_switchBet = data.min_switchBet;
            min_moneyNum = data.min_moneyNum;

            // Award groups are separated by "--". Each group is then parsed into rows split on "-"
            // and columns split on ",".
            string[] cost = Tools.splitStr(grandPrix_str_award, "--", false);
            grandPrix_AwardData = new int[cost.Length][][];
            for (int j = 0; j < cost.Length; j++)
            {
                grandPrix_AwardData[j] = Tools.splitStrToIntArr2(cost[j], "-", ",", false);
            }

            grandPrix_CostData = Tools.splitStrToIntArr2(grandPrix_str_Cost, "--", ",", false);

            // Each side of "start-end" gets ":00" appended before conversion, so "10:00-22:00" is
            // converted as "10:00:00" and "22:00:00".
            string[] strArr = Tools.splitStr(open_time, "-", false);
            // The 1000L factor keeps the product in long and scales it to the units that
            // isMatchIng adds to the server's day start.
            startTime = Tools.getTimeFromString(strArr[0] + ":00") * 1000L;
            endTime = Tools.getTimeFromString(strArr[1] + ":00") * 1000L;
            // The replace must come after the split, which still needs "-"; the display text
            // becomes "10:00~22:00".
            open_time = open_time.Replace("-", "~");

            return true;
        }
    }
}
