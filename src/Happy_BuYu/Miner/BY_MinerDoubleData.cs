/*
 * Holds the configuration for the two-player miner arena, and answers queries about when the arena
 * is open and which daily currency and rewards apply. Each LoadConfig method reads an XML file
 * under Application.dataPath through ConfFileReader, turns every tab-separated row into a record
 * object and appends it to a BY_ConfGameData instance. The ParseConfig method with the same suffix
 * then copies those lists and values into static fields. The lookup methods scan those fields in a
 * linear pass. Loading must therefore come before parsing, and the lookups see only the empty
 * initial lists or unset arrays until parsing has run.
 */
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utilities;
using Sdk;
using System.IO;
using System.Text;

namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 金币矿工双人竞技游戏数据文件类
    /// </summary>
    public class BY_MinerDoubleData
    {
        private const string TAG = "BY_MinerDoubleData ";

        public static float angleSpeed;                             //钩子角度旋转速度
        public static float angleValue;                             //钩子角度调整值
        public static float dragSpeed;                              //钩子拖拽速度
        public static float graspSpeed;                             //钩子抓取速度
        public static float obstacleDistance;                       //钩子与障碍的安全距离
        public static float borderDistance;                         //钩子与边界安全距离
        /// <summary>
        /// Holds the value parsed from the config time string with ":00" appended, multiplied by
        /// 1000, so it can be added directly to the midnight timestamp returned by
        /// Tools.GetTime_TodaySomeTime.
        /// </summary>
        public static long startMatchTime;                          //开启竞技场的开始时间
        public static long endMatchTime;                            //开启竞技场的结束时间
        public static float specialBorderDistance;                  //钩子与特殊障碍碰撞上下边界的距离
        public static float buffDisappearTime;                      //钩子抓到buff后冷却消失时间
        /// <summary>
        /// Outer index is one "|"-separated piece of the inkPos config value; each piece is further
        /// split on "#" and "," in ParseConfig.
        /// </summary>
        public static float[][][] inkPosArr;                        //墨水球的坐标数组
        public static int statementOdds;                            //伤害加-等效果赔率
        public static int getMoneyAmount;                           //领取钱的数量
        public static int maxMoneyAmount;                           //领钱次数限制
        public static int gameCount;                                //玩的游戏的局数
        public static int winningStreakCount;                       //连胜次数
        public static int accumulatedIntegral;                      //积累的积分
        /// <summary>
        /// Compared against the server date's DayOfWeek cast to int (Sunday is 0, Saturday is 6) in
        /// GetCurCurrency; the gold array is checked before the fish array.
        /// </summary>
        public static int[] goldCycleArr;                           //可用金币类型的循环周期
        public static int[] fishCycleArr;                           //可用渔币类型的循环周期
        /// <summary>
        /// Read from the "param" section with a default of 0 when the key is missing.
        /// </summary>
        public static int maxMatch;                                 //可用金币或渔币的最大值

        /// <summary>
        /// Starts as an empty list, so lookups before ParseConfig return null rather than throwing;
        /// ParseConfig replaces the reference with the list held by BY_ConfGameData instead of
        /// copying its items.
        /// </summary>
        private static List<MinerDoubleFishData> list_MinerDoubleFishData = new List<MinerDoubleFishData>();

        /// <summary>
        /// 获得竞技场是否开放
        /// </summary>
        public static bool GetMinerDoubleIsOpen()
        {
            // Any of these three run types opens the arena regardless of the configured time
            // window.
            if (BY_CenterServerManage.runType_Init == 2 || BY_CenterServerManage.runType_Init == 7 || BY_CenterServerManage.runType_Init == 12)
				return true;

            // Midnight of the current server day; both window ends are offsets from it, so the
            // window repeats every day.
            long date_time = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            long nowTime = BY_GlobalData.GetServerTime();
            long startTime = date_time + startMatchTime;
            long endTime = date_time + endMatchTime;

            // Both bounds are exclusive, so the arena is closed exactly at the start and end
            // instants; if endMatchTime is not greater than startMatchTime, no moment satisfies
            // both tests.
            if (nowTime > startTime && nowTime < endTime)
                return true;

            return false;
        }

        /// <summary>
        /// 获得竞技场开放时间段
        /// </summary>
        public static string GetMinerDoubleOpenTimeAndEndTime()
        {
            long date_time = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);

            // With config times "10:00" and "22:00" this yields "10:00-22:00", using today's
            // midnight plus each stored offset.
            return Tools.UnityTimeToFormat(date_time + startMatchTime, "HH:mm") + "-" + Tools.UnityTimeToFormat(date_time + endMatchTime, "HH:mm");
        }

        /// <summary>
        /// 获得所有鱼的配置数据
        /// </summary>
        public static List<MinerDoubleFishData> GetAllFishData()
        {
            // Returns the shared list itself, so a caller that changes it also changes what
            // GetFishBaseDataByNum finds.
            return list_MinerDoubleFishData;
        }

        /// <summary>
        /// 根据鱼的类型编号获得数据
        /// </summary>
        public static MinerDoubleFishData GetFishBaseDataByNum(int fishNum)
        {
            // Matches on fishType rather than num; the first matching row wins when types repeat,
            // and null is returned when none match or the list is empty.
            for (int i = 0; i < list_MinerDoubleFishData.Count; i++)
            {
                if (list_MinerDoubleFishData[i].fishType == fishNum)
                    return list_MinerDoubleFishData[i];
            }

            return null;
        }

        /// <summary>
        /// 解析配置数据
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // Shares the list instance filled by LoadConfig; the scalar fields below stay at their
            // defaults unless LoadConfig filled BY_ConfGameData first.
            list_MinerDoubleFishData = data.m_listMinerDoubleFish;
            angleSpeed = data.MinerDouble_angleSpeed;
            angleValue = data.MinerDouble_angleValue;
            dragSpeed = data.MinerDouble_dragSpeed;
            graspSpeed = data.MinerDouble_graspSpeed;
            obstacleDistance = data.MinerDouble_obstacleDistance;
            borderDistance = data.MinerDouble_borderDistance;
            // The config holds an hour:minute string such as "10:30"; appending ":00" gives the
            // hour:minute:second form passed to getTimeFromString.
            startMatchTime = Tools.getTimeFromString(data.MinerDouble_startMatchTime + ":00") * 1000L;
            endMatchTime = Tools.getTimeFromString(data.MinerDouble_endMatchTime + ":00") * 1000L;
            specialBorderDistance = data.MinerDouble_specialBorderDistance;
            buffDisappearTime = data.MinerDouble_buffDisappearTime;
            statementOdds = data.statementOdds;
            // Rebuilds the array from the "|"-split strings stored by LoadConfig; each entry
            // becomes a float[][] split first on "#" and then on ",".
            inkPosArr = new float[data.inkPosArr.Length][][];
            for (byte i = 0; i < inkPosArr.Length; i++)
            {
                inkPosArr[i] = Tools.splitStrToFloatArr2(data.inkPosArr[i], "#", ",", false);
            }
            return true;
        }

        /// <summary>
        /// 表格类加载配置数据
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = string.Empty;
            // File.ReadAllText throws if the file is missing, so a missing config file aborts
            // loading before any row is added.
            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleFishCof.xml");
            m_pConfReader.LoadStr(data);
            // Probes the keys index_1 to index_100 in the "info" section; missing or empty keys
            // are skipped, so numbering may have gaps, but rows numbered above 100 are never read.
            for (int i = 0; i < 100; ++i)
            {
                string curStr = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                // Each row is a tab-separated list of columns whose order is fixed by the Init
                // method of the record class.
                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoubleFishData goldMinerFish = new MinerDoubleFishData();
                goldMinerFish.Init(list);
                // Appends without clearing, so running this twice on the same BY_ConfGameData
                // leaves every fish row in the list twice.
                m_ConfGameData.m_listMinerDoubleFish.Add(goldMinerFish);
            }

            // The same reader is reused for a second file; the single values below are read from
            // the "minerDoubleOtherCof" section of this file.
            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleOtherCof.xml");
            m_pConfReader.LoadStr(data);
            // InvariantCulture makes "." the decimal separator whatever the device locale is; a
            // missing key returns string.Empty, and float.Parse then throws a FormatException.
            m_ConfGameData.MinerDouble_angleSpeed = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "angleSpeed", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.MinerDouble_angleValue = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "angleValue", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.MinerDouble_dragSpeed = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "dragSpeed", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.MinerDouble_graspSpeed = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "graspSpeed", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.MinerDouble_obstacleDistance = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "obstacleDistance", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.MinerDouble_borderDistance = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "borderDistance", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            // The window times are kept as raw strings here and converted to offsets only in
            // ParseConfig.
            m_ConfGameData.MinerDouble_startMatchTime = m_pConfReader.GetString("minerDoubleOtherCof", "startMatchTime", string.Empty);
            m_ConfGameData.MinerDouble_endMatchTime = m_pConfReader.GetString("minerDoubleOtherCof", "endMatchTime", string.Empty);
            m_ConfGameData.MinerDouble_specialBorderDistance = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "specialBorderDistance", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            // Parsed with int.Parse and no culture argument; the key is spelled "StatementOdds",
            // with a capital S.
            m_ConfGameData.statementOdds = int.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "StatementOdds", string.Empty));
            m_ConfGameData.MinerDouble_buffDisappearTime = float.Parse(m_pConfReader.GetString("minerDoubleOtherCof", "buffDisappearTime", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            // Only splits on "|" here; the nested "#" and "," splitting happens in ParseConfig.
            m_ConfGameData.inkPosArr = Tools.splitStr(m_pConfReader.GetString("minerDoubleOtherCof", "inkPos", string.Empty), "|", false);
        }

        /// <summary>
        /// Filled only by ParseConfig1, which shares the list from BY_ConfGameData.
        /// </summary>
        private static List<MinerDoubleFishPointData> list_MinerDoubleFishPointData = new List<MinerDoubleFishPointData>();      //鱼出生点配置数据容器
        /// <summary>
        /// 获得所有鱼出生点的配置数据
        /// </summary>
        public static List<MinerDoubleFishPointData> GetAllFishPointData()
        {
            return list_MinerDoubleFishPointData;
        }

        /// <summary>
        /// 根据鱼出生点的编号获得数据
        /// </summary>
        public static MinerDoubleFishPointData GetFishPointDataByNum(int fishPointNum)
        {
            // Matches on the spawn point's num; returns the first match or null.
            for (int i = 0; i < list_MinerDoubleFishPointData.Count; i++)
            {
                if (list_MinerDoubleFishPointData[i].num == fishPointNum)
                    return list_MinerDoubleFishPointData[i];
            }

            return null;
        }

        /// <summary>
        /// 解析配置数据
        /// </summary>
        public static bool ParseConfig1(BY_ConfGameData data)
        {
            // Shares the list that LoadConfig1 filled; call LoadConfig1 on the same
            // BY_ConfGameData first.
            list_MinerDoubleFishPointData = data.m_listMinerDoubleFishPoint;
            return true;
        }

        /// <summary>
        /// 表格类加载配置数据
        /// </summary>
        public static void LoadConfig1(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = string.Empty;
            // Same row-scanning pattern as LoadConfig: index_1 to index_100 under "info",
            // tab-separated columns, appended without clearing.
            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleFishPointCof.xml");

            m_pConfReader.LoadStr(data);
            for (int i = 0; i < 100; ++i)
            {
                string curStr = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoubleFishPointData minerDoubleFishPoint = new MinerDoubleFishPointData();
                minerDoubleFishPoint.Init(list);
                m_ConfGameData.m_listMinerDoubleFishPoint.Add(minerDoubleFishPoint);
            }
        }

        /// <summary>
        /// Filled only by ParseConfig2.
        /// </summary>
        private static List<MinerDoubleObstacleData> list_MinerDoubleObstacleData = new List<MinerDoubleObstacleData>();        //障碍配置数据容器
        /// <summary>
        /// 获得所有障碍配置数据
        /// </summary>
        public static List<MinerDoubleObstacleData> GetAllObstacleData()
        {
            return list_MinerDoubleObstacleData;
        }

        /// <summary>
        /// 根据障碍的类型编号获得数据
        /// </summary>
        public static MinerDoubleObstacleData GetObstacleDataByNum(int obstacleNum)
        {
            // Matches on serialNumber, not on the num column of MinerDoubleObstacleData.
            for (int i = 0; i < list_MinerDoubleObstacleData.Count; i++)
            {
                if (list_MinerDoubleObstacleData[i].serialNumber == obstacleNum)
                    return list_MinerDoubleObstacleData[i];
            }

            return null;
        }

        /// <summary>
        /// 解析配置数据
        /// </summary>
        public static bool ParseConfig2(BY_ConfGameData data)
        {
            // Shares the list that LoadConfig2 filled.
            list_MinerDoubleObstacleData = data.m_listMinerDoubleObstacle;
            return true;
        }

        /// <summary>
        /// 表格类加载配置数据
        /// </summary>
        public static void LoadConfig2(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = string.Empty;
            // Rows follow the same index_1 to index_100 "info" layout as the other tables.
            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleObstacleCof.xml");
            m_pConfReader.LoadStr(data);
            for (int i = 0; i < 100; ++i)
            {
                string curStr = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoubleObstacleData obstacleData = new MinerDoubleObstacleData();
                obstacleData.Init(list);
                m_ConfGameData.m_listMinerDoubleObstacle.Add(obstacleData);
            }
        }

        /// <summary>
        /// Filled only by ParseConfig3, together with the winning-streak and reward-payment lists.
        /// </summary>
        private static List<MinerDoubleMatchLevelData> list_MinerDoubleMatchLevelData = new List<MinerDoubleMatchLevelData>();      //竞技场登场费配置数据容器
        /// <summary>
        /// 获得所有竞技场登场费配置数据
        /// </summary>
        public static List<MinerDoubleMatchLevelData> GetAllMatchLevelData()
        {
            return list_MinerDoubleMatchLevelData;
        }

        /// <summary>
        /// 根据竞技场登场费的编号获得数据
        /// </summary>
        public static MinerDoubleMatchLevelData GetMatchLevelDataByNum(int num)
        {
            // Matches on typeNum; returns null when no entry level has that number.
            for (int i = 0; i < list_MinerDoubleMatchLevelData.Count; i++)
            {
                if (list_MinerDoubleMatchLevelData[i].typeNum == num)
                    return list_MinerDoubleMatchLevelData[i];
            }

            return null;
        }

        /// <summary>
        /// 解析配置数据
        /// </summary>
        public static bool ParseConfig3(BY_ConfGameData data)
        {
            // Unlike the other ParseConfig methods, this one installs three lists and three values
            // loaded by LoadConfig3.
            list_MinerDoubleMatchLevelData = data.m_ListMinerDoubleMatchLevel;
            list_MinerDoubleWinningStreakIntegralData = data.m_ListMinerDoubleStreakIntegral;
            list_MinerDoubleRewardPaymentData = data.m_ListMinerDoubleRewardPayment;
            goldCycleArr = data.MinerDouble_GoldCycleArr;
            fishCycleArr = data.MinerDouble_FishCycleArr;
            maxMatch = data.MinerDouble_MaxMatch;
            // Init stores each row's match-area column only as text; Parse fills matchAreaArr from
            // it, so this loop must run before anything reads matchAreaArr.
            for (int i = 0; i < list_MinerDoubleWinningStreakIntegralData.Count; i++)
            {
                list_MinerDoubleWinningStreakIntegralData[i].Parse();
            }
            return true;
        }

        /// <summary>
        /// 表格类加载配置数据
        /// </summary>
        public static void LoadConfig3(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = string.Empty;
            // LoadConfig3 reads three files in sequence with one reader, and each read replaces
            // the text the reader works on.
            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleMatchLevelConf.xml");

            m_pConfReader.LoadStr(data);
            for (int i = 0; i < 100; ++i)
            {
                string curStr = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoubleMatchLevelData matchLevelData = new MinerDoubleMatchLevelData();
                matchLevelData.Init(list);
                m_ConfGameData.m_ListMinerDoubleMatchLevel.Add(matchLevelData);
            }

            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleWinningStreakIntegral.xml");

            m_pConfReader.LoadStr(data);
            // Winning-streak rows use the same "info" index_N layout.
            for (int i = 0; i < 100; ++i)
            {
                string curStr = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoubleWinningStreakIntegralData streakIntegralData = new MinerDoubleWinningStreakIntegralData();
                streakIntegralData.Init(list);
                m_ConfGameData.m_ListMinerDoubleStreakIntegral.Add(streakIntegralData);
            }

            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleRewardsPayment.xml");

            m_pConfReader.LoadStr(data);
            // Reward-payment rows are appended in file order; GetRewardPaymentByIntegral depends
            // on that order.
            for (int i = 0; i < 100; ++i)
            {
                string curStr = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoubleRewardPaymentData rewardPaymentData = new MinerDoubleRewardPaymentData();
                rewardPaymentData.Init(list);
                m_ConfGameData.m_ListMinerDoubleRewardPayment.Add(rewardPaymentData);
            }

            // These "param" keys are read after the reward-payment file has been loaded, so they
            // come from that file's text; moving these lines above the earlier loads would read
            // them from a different file.
            m_ConfGameData.MinerDouble_GoldCycleArr = Tools.splitStrToIntArr(m_pConfReader.GetString("param", "goldCycle", string.Empty), ",", false);
            m_ConfGameData.MinerDouble_FishCycleArr = Tools.splitStrToIntArr(m_pConfReader.GetString("param", "fishCycle", string.Empty), ",", false);
            // GetInt falls back to 0 when the key is absent.
            m_ConfGameData.MinerDouble_MaxMatch = m_pConfReader.GetInt("param", "maxMatch", 0);
        }

        /// <summary>
        /// Filled only by ParseConfig4.
        /// </summary>
        private static List<MinerDoubleSpecialObstaclesData> list_MinerDoubleSpecialObstaclesData = new List<MinerDoubleSpecialObstaclesData>();     //竞技场特殊障碍物配置数据容器
        /// <summary>
        /// 获得所有竞技场特殊障碍物配置数据
        /// </summary>
        public static List<MinerDoubleSpecialObstaclesData> GetAllSpecialObstaclesData()
        {
            return list_MinerDoubleSpecialObstaclesData;
        }

        /// <summary>
        /// 根据竞技场特殊障碍物的编号获得数据
        /// </summary>
        public static MinerDoubleSpecialObstaclesData GetSpecialObstaclesByNum(int num)
        {
            // Matches on num; returns the first match or null.
            for (int i = 0; i < list_MinerDoubleSpecialObstaclesData.Count; i++)
            {
                if (list_MinerDoubleSpecialObstaclesData[i].num == num)
                    return list_MinerDoubleSpecialObstaclesData[i];
            }

            return null;
        }

        /// <summary>
        /// 解析配置数据
        /// </summary>
        public static bool ParseConfig4(BY_ConfGameData data)
        {
            // Shares the list that LoadConfig4 filled.
            list_MinerDoubleSpecialObstaclesData = data.m_ListMinerDoubleSpecialObstacles;
            return true;
        }

        /// <summary>
        /// 表格类加载配置数据
        /// </summary>
        public static void LoadConfig4(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = string.Empty;
            // Same index_1 to index_100 "info" row layout as the other tables.
            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoubleSpecialObstaclesCof.xml");

            m_pConfReader.LoadStr(data);
            for (int i = 0; i < 100; ++i)
            {
                string curStr = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoubleSpecialObstaclesData specialObstaclesData = new MinerDoubleSpecialObstaclesData();
                specialObstaclesData.Init(list);
                m_ConfGameData.m_ListMinerDoubleSpecialObstacles.Add(specialObstaclesData);
            }
        }

        /// <summary>
        /// Filled only by ParseConfig5.
        /// </summary>
        private static List<MinerDoublePopUpStatementData> list_MinerDoublePopUpStatementData = new List<MinerDoublePopUpStatementData>();    //竞技场替换表情数据容器
        /// <summary>
        /// 获得所有竞技场替换表情数据
        /// </summary>
        public static List<MinerDoublePopUpStatementData> GetAllPopUpStatementData()
        {
            return list_MinerDoublePopUpStatementData;
        }

        /// <summary>
        /// 根据类型获得竞技场替换表情数据
        /// </summary>
        public static List<MinerDoublePopUpStatementData> GetPopUpStatementArrByType(UI_MinerDouble.PopUpStatementType type)
        {
            // Returns a new list on each call, so callers may change it freely; it is empty when
            // no row matches.
            List<MinerDoublePopUpStatementData> listData = new List<MinerDoublePopUpStatementData>();
            for (int i = 0; i < list_MinerDoublePopUpStatementData.Count; i++)
            {
                // A row matches when its first typeParam value equals the enum's integer value;
                // this relies on every row having at least one typeParam value.
                if ((int)type == list_MinerDoublePopUpStatementData[i].typeParam[0])
                {
                    listData.Add(list_MinerDoublePopUpStatementData[i]);
                }
            }

            return listData;
        }

        /// <summary>
        /// 解析配置数据
        /// </summary>
        public static bool ParseConfig5(BY_ConfGameData data)
        {
            // Shares the list that LoadConfig5 filled.
            list_MinerDoublePopUpStatementData = data.m_ListMinerDoublePopUpStatement;
            return true;
        }

        /// <summary>
        /// 表格类加载配置数据
        /// </summary>
        public static void LoadConfig5(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = string.Empty;
            data = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/minerDoublePopUpStatementCof.xml");

            m_pConfReader.LoadStr(data);
            for (int i = 0; i < 100; ++i)
            {
                // This file's rows sit under the "minerDoubleOtherCof" section rather than "info",
                // still with keys index_1 to index_100.
                string curStr = m_pConfReader.GetString("minerDoubleOtherCof", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(curStr))
                    continue;

                List<string> list = Tools.SplitToStrArr(curStr, new char[] { '\t' });
                if (null == list)
                    continue;
                MinerDoublePopUpStatementData popUpStatementData = new MinerDoublePopUpStatementData();
                popUpStatementData.Init(list);
                m_ConfGameData.m_ListMinerDoublePopUpStatement.Add(popUpStatementData);
            }
        }

        /// <summary>
        /// 根据连胜数量获得连胜积分
        /// </summary>
        public static MinerDoubleWinningStreakIntegralData GetWinningStreakIntegralByCount(int count)
        {
            // Exact match on the streak count; a count beyond the last configured row returns
            // null, so callers must handle that case.
            for (int i = 0; i < list_MinerDoubleWinningStreakIntegralData.Count; i++)
            {
                if (list_MinerDoubleWinningStreakIntegralData[i].winningStreakCount == count)
                    return list_MinerDoubleWinningStreakIntegralData[i];
            }
            return null;
        }

        /// <summary>
        /// 根据连胜积分区间获取该积分对应的奖励
        /// </summary>
        public static MinerDoubleRewardPaymentData GetRewardPaymentByIntegral(int integral)
        {
            // Returns the first row, in file order, whose integralLowerLimit is greater than the
            // score; for example, with limits 100, 300 and 600, a score of 250 skips 100 and
            // returns the 300 row, and a score of 600 or more returns null.
            for (int i = 0; i < list_MinerDoubleRewardPaymentData.Count; i++)
            {
                if (integral < list_MinerDoubleRewardPaymentData[i].integralLowerLimit)
                    return list_MinerDoubleRewardPaymentData[i];
            }
            return null;
        }

        /// <summary>
        /// 根据类型获取总数量
        /// </summary>
        public static int GetAwardSumByGoldType(int type)
        {
            // Adds up the reward column for the given currency across every row; type 0 sums gold,
            // type 6 sums fish coins, and any other type or an empty list gives 0.
            int sum = 0;
            for (int i = 0; i < list_MinerDoubleRewardPaymentData.Count; i++)
            {
                if(type == 0)
                {
                    sum += list_MinerDoubleRewardPaymentData[i].goldReward;
                }
                else if(type == 6)
                {
                    sum += list_MinerDoubleRewardPaymentData[i].fishCoinReward;
                }
            }
            return sum;
        }

        /// <summary>
        /// 获取今天获取货币的类型
        /// </summary>
        public static int GetCurCurrency()
        {
            // goldCycleArr and fishCycleArr are null until ParseConfig3 has run, and the loops
            // then throw.
            for (int i = 0; i < goldCycleArr.Length; i++)
            {
                // Gold is checked first, so a weekday listed in both arrays yields 0; for example,
                // with gold days {1,3,5} and fish days {0,2,4,6}, a Tuesday (2) misses the gold
                // list and returns 6.
                if((int)BY_GlobalData.GetServerDateTime().DayOfWeek == goldCycleArr[i])
                {
                    return 0;
                }
            }

            for (int i = 0; i < fishCycleArr.Length; i++)
            {
                if ((int)BY_GlobalData.GetServerDateTime().DayOfWeek == fishCycleArr[i])
                {
                    return 6;
                }
            }

            // A weekday in neither array falls back to 0, the same value as a gold day.
            return 0;
        }

        /// <summary>
        /// Declared at the end of the class, but the static initializers run before any static
        /// member is first used, so these lists already exist when the lookups above run.
        /// </summary>
        private static System.Collections.Generic.List<MinerDoubleWinningStreakIntegralData> list_MinerDoubleWinningStreakIntegralData = new System.Collections.Generic.List<MinerDoubleWinningStreakIntegralData>();      //竞技场连胜积分配置数据容器
        private static System.Collections.Generic.List<MinerDoubleRewardPaymentData> list_MinerDoubleRewardPaymentData = new System.Collections.Generic.List<MinerDoubleRewardPaymentData>();       //竞分奖励数据容器
    }

    /// <summary>
    /// One fish type row from minerDoubleFishCof.xml; Init maps its nine tab-separated columns by
    /// position.
    /// </summary>
    [System.Serializable]
    public class MinerDoubleFishData
    {
        public int num;
        public int fishType;
        public float bodyScale;
        public float swimSpeed;
        public float dragSpeedScale;
        public int[] collisionSize;
        public int score;
        public int scoreStall;
        public int[] theMatchesArr;

        public MinerDoubleFishData()
        {

        }

        /// <summary>
        /// A null or empty list returns early and leaves every field at its default; a list with
        /// fewer than nine columns throws an ArgumentOutOfRangeException when the missing index is
        /// read.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            num = int.Parse(list_Info[0]);
            fishType = int.Parse(list_Info[1]);
            bodyScale = float.Parse(list_Info[2], System.Globalization.CultureInfo.InvariantCulture);
            swimSpeed = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
            dragSpeedScale = float.Parse(list_Info[4], System.Globalization.CultureInfo.InvariantCulture);
            // A comma-separated column such as "40,20" becomes an int array; collisionSize and
            // theMatchesArr are both filled this way.
            collisionSize = Tools.splitStrToIntArr(list_Info[5], ",", false);
            score = int.Parse(list_Info[6]);
            scoreStall = int.Parse(list_Info[7]);
            theMatchesArr = Tools.splitStrToIntArr(list_Info[8], ",", false);
        }
    }

    /// <summary>
    /// One fish spawn point row, holding both the raw position from the config and a scaled copy of
    /// it.
    /// </summary>
    [System.Serializable]
    public class MinerDoubleFishPointData
    {
        public int num;
        public int direction;
        public int hierarchy;
        public int type;
        public Vector3 v3_startPos;
        public Vector3 StartPos_2D;

        public MinerDoubleFishPointData()
        {

        }

        /// <summary>
        /// Column 1 holds the position, so the integer columns 0, 2, 3 and 4 are read first and the
        /// position is split afterwards.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            num = int.Parse(list_Info[0]);
            direction = int.Parse(list_Info[2]);
            hierarchy = int.Parse(list_Info[3]);
            type = int.Parse(list_Info[4]);

            // The position column must contain at least three comma-separated numbers, or the
            // indexing below throws.
            float[] pos = Tools.splitStrToFloatArr(list_Info[1], ",", false);
            StartPos_2D = Tools.GetVector3(pos[0], pos[1], pos[2]);
            // StartPos_2D keeps the config values as written, while v3_startPos multiplies each
            // axis by BY_GoldenMinerData.CHANGE_SCALE; for "100,200,0" the first is (100,200,0)
            // and the second is each of those times CHANGE_SCALE.
            v3_startPos = Tools.GetVector3(pos[0] * BY_GoldenMinerData.CHANGE_SCALE, pos[1] * BY_GoldenMinerData.CHANGE_SCALE, pos[2] * BY_GoldenMinerData.CHANGE_SCALE);
        }
    }

    /// <summary>
    /// One obstacle row whose columns are not in field order: column 4 is the position, 5 the
    /// collision size, 6 the score, 7 the model number and 8 the swim layer.
    /// </summary>
    [System.Serializable]
	public class MinerDoubleObstacleData
    {
        public int serialNumber;
        public int num;
        public float bodyScale;
        public float dragSpeedScale;
        public  int[] collisionSize;
        public int score;
        public Vector3 v3_startPos;
        public Vector3 StartPos_2D;
        public int modelNum;
        public byte swimLayer;

        public MinerDoubleObstacleData()
        {

        }

        /// <summary>
        /// Same early return on a null or empty list as the other records; rows need nine columns.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            serialNumber = int.Parse(list_Info[0]);
            num = int.Parse(list_Info[1]);
            bodyScale = float.Parse(list_Info[2], System.Globalization.CultureInfo.InvariantCulture);
            dragSpeedScale = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
            collisionSize = Tools.splitStrToIntArr(list_Info[5], ",", false);
            score = int.Parse(list_Info[6]);

            float[] pos = Tools.splitStrToFloatArr(list_Info[4], ",", false);
            StartPos_2D = Tools.GetVector3(pos[0], pos[1], pos[2]);
            // Position handling matches MinerDoubleFishPointData: a raw copy and a copy scaled by
            // CHANGE_SCALE.
            v3_startPos = Tools.GetVector3(pos[0] * BY_GoldenMinerData.CHANGE_SCALE, pos[1] * BY_GoldenMinerData.CHANGE_SCALE, pos[2] * BY_GoldenMinerData.CHANGE_SCALE);
            modelNum = int.Parse(list_Info[7]);
            // byte.Parse accepts only 0 to 255; any other value throws an OverflowException.
            swimLayer = byte.Parse(list_Info[8]);
        }
    }

    /// <summary>
    /// One arena entry-level row; GetMatchLevelDataByNum looks these up by typeNum.
    /// </summary>
    [System.Serializable]
	public class MinerDoubleMatchLevelData
    {
        public int typeNum;
        public string name;
        public int openType;
        public int openCond;
        public int ticketPrice;
        public int reward;
        public string iconName;

        public MinerDoubleMatchLevelData()
        {

        }

        /// <summary>
        /// The text columns use "0" to mean "none", which Init turns into string.Empty; the numeric
        /// columns must parse as int or Init throws.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            typeNum = int.Parse(list_Info[0]);
            name = list_Info[1].Equals("0") ? string.Empty : list_Info[1];
            openType = int.Parse(list_Info[2]);
            openCond = int.Parse(list_Info[3]);
            ticketPrice = int.Parse(list_Info[4]);
            reward = int.Parse(list_Info[5]);
            iconName = list_Info[6].Equals("0") ? string.Empty : list_Info[6];
        }
    }

    /// <summary>
    /// One special obstacle row with six columns, looked up by num in GetSpecialObstaclesByNum.
    /// </summary>
    [System.Serializable]
	public class MinerDoubleSpecialObstaclesData
    {
        public int num;
        public int propNum;
        public float bodyScale;
        public float dragSpeedScale;
        public int modelNum;
        public int[] collisionSize;

        public MinerDoubleSpecialObstaclesData()
        {

        }

        /// <summary>
        /// Columns map in order: num, propNum, bodyScale, dragSpeedScale, modelNum, then a
        /// comma-separated collision size.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            num = int.Parse(list_Info[0]);
            propNum = int.Parse(list_Info[1]);
            bodyScale = float.Parse(list_Info[2], System.Globalization.CultureInfo.InvariantCulture);
            dragSpeedScale = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
            modelNum = int.Parse(list_Info[4]);
            collisionSize = Tools.splitStrToIntArr(list_Info[5], ",", false);
        }
    }

    /// <summary>
    /// One pop-up statement row; GetPopUpStatementArrByType filters on the first typeParam value.
    /// </summary>
    [System.Serializable]
    public class MinerDoublePopUpStatementData
    {
        public int num;
        public int[] typeParam;
        public string[] statement;

        public MinerDoublePopUpStatementData()
        {

        }

        /// <summary>
        /// typeParam comes from a comma-separated column and statement from a "|"-separated column,
        /// so one row can carry several statements.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            num = int.Parse(list_Info[0]);
            typeParam = Tools.splitStrToIntArr(list_Info[1], ",", false);
            statement = Tools.splitStr(list_Info[2], "|", false);
        }
    }

    /// <summary>
    /// One winning-streak row; setting it up takes two steps, Init for the raw columns and then
    /// Parse to fill matchAreaArr.
    /// </summary>
    [System.Serializable]
    public class MinerDoubleWinningStreakIntegralData
    {
        public int winningStreakCount;
        public int winIntegral;
        public int failIntegral;
        public string matchAreaStr;
        public int[][] matchAreaArr;

        public MinerDoubleWinningStreakIntegralData()
        {

        }

        /// <summary>
        /// matchAreaStr is split on "|" into groups and each group on "," into ints; called by
        /// ParseConfig3 after Init has set matchAreaStr.
        /// </summary>
        public void Parse()
        {
            matchAreaArr = Tools.splitStrToIntArr2(matchAreaStr, "|", ",", false);
        }

        /// <summary>
        /// Column 3 is stored as raw text only; matchAreaArr stays null until Parse runs.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            winningStreakCount = int.Parse(list_Info[0]);
            winIntegral = int.Parse(list_Info[1]);
            failIntegral = int.Parse(list_Info[2]);
            matchAreaStr = list_Info[3];
        }
    }

    /// <summary>
    /// One reward tier; GetAwardSumByGoldType sums goldReward or fishCoinReward, and
    /// GetRewardPaymentByIntegral compares integralLowerLimit.
    /// </summary>
    [System.Serializable]
    public class MinerDoubleRewardPaymentData
    {
        public int integralLowerLimit;
        public int goldReward;
        public int fishCoinReward;

        public MinerDoubleRewardPaymentData()
        {

        }

        /// <summary>
        /// Three integer columns in order: the score limit, the gold reward and the fish coin
        /// reward.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
                return;

            integralLowerLimit = int.Parse(list_Info[0]);
            goldReward = int.Parse(list_Info[1]);
            fishCoinReward = int.Parse(list_Info[2]);
        }
    }
}
