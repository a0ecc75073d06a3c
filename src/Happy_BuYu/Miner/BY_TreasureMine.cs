/*
 * Holds the configuration and player state for a gold-miner style mini game inside the fishing
 * game. It turns tab-separated rows from XML config files into fish, swim path, obstacle, prop,
 * level, store and end-bonus records, and also loads tuning values and tutorial click areas.
 * Loading has two steps for each group. First, a LoadConfig method reads a file under
 * Application.dataPath into the lists and fields of a BY_ConfGameData. Then the matching
 * ParseConfig method points the static members of BY_GoldenMinerData at that data, so each
 * LoadConfig call must come before its ParseConfig. Lookups scan the static lists in load order,
 * and ChangeEnergy keeps the shared energy count in bounds and updates the energy UI.
 */
using System;
using System.Collections.Generic;


namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 捕鱼小游戏掘金狂潮黄金矿工的数据类
    /// </summary>
    public class BY_GoldenMinerData {

        private const string TAG = "BY_GoldenMinerData ";

        #region Data

        /// <summary>
        /// Each list starts empty, so a lookup made before the matching ParseConfig returns null,
        /// zero or an empty result instead of throwing. The ParseConfig methods replace these
        /// references with the lists held by BY_ConfGameData, so afterwards both names point at one
        /// list object.
        /// </summary>
        private static List<MinerFishData> list_MinerFishData = new List<MinerFishData>();
        private static List<MinerFishLocus> list_MinerFishLocus = new List<MinerFishLocus>();
        private static List<MinerObstacleData> list_MinerObstacleData = new List<MinerObstacleData>();
        private static List<MinerPropData> list_MinerPropData = new List<MinerPropData>();
        private static List<MinerLevelData> list_MinerLevelData = new List<MinerLevelData>();
        private static List<MinerStoreData> list_MinerPropStoreData = new List<MinerStoreData>();
        private static List<MinerEndAddtime> list_MinerEndAddTimeData = new List<MinerEndAddtime>();
        
        public const int g_iEnergy = 901;        //代表能量的商品ID

        /// <summary>
        /// Factor that turns the 2D start positions of swim paths and obstacles into v3_startPos
        /// inside their Init methods, e.g. (100, 200, 0) becomes (1.5, 3, 0). It is static but not
        /// constant, so a new value affects only records initialised after the change.
        /// </summary>
        public static float CHANGE_SCALE = 0.015f;
        public const byte MinerRankMax = 3;                                            //竞技系统排行榜显示上限
        public static float angleSpeed;                                                //瞄准装置旋转速度
        public static float angleValue;                                                //瞄准装置最大转到角度
        public static float dragSpeed;                                                 //鱼钩拉出速度
        public static float graspSpeed;                                                //收起速度
        public static float obstacleDistance;                                          //障碍物感应最近的1到9碰撞点距离
        public static float borderDistance;                                            //边界碰撞点最近的1到9碰撞点距离
        public static float timeParam;                                                 //时间换算分数转换，一秒多少分
        public static float secondToScore;                                             //时间换算分数转换，10秒可以多少分
        public static float stepToScore;                                               //步数换算分数转换， 一步多少分
        public static float stepParam;                                                 //步数换算分数转换， 一步多少分
        public static int extrPoint;                                                   //最后抢钱阶段的额外获得
        public static int[] ScoreLevel;                                                //星级对分数比例

        public static int[] showTeachNumArr; // 展示新手引导位置的组
        public static int[] stepOneArea; // 点击区域 第一步
        public static int[] stepTwoArea; // 点击区域 第二步
        public static int[] stepThreeArea; // 点击区域 第三步
        public static int[] stepFourArea; // 点击区域 第四步
        public static int[] stepFiveArea; // 点击区域 第五步
        public static int[] stepSixArea; // 点击区域 第六步
        public static int[] stepSevenArea; // 点击区域 第七步
        public static int[] stepEightArea; // 点击区域 第八步
        public static int[] stepNineArea; // 点击区域 第九步
        public static int[] stepTenArea; // 点击区域 第十步
        public static int showFingerNum;                                    // 展示新手引导位置的
        /// <summary>
        /// These four arrays are split from raw comma-separated strings inside ParseConfig.
        /// ScoreLevel and the tutorial arrays above are different: they already arrive split by
        /// LoadConfig.
        /// </summary>
        public static int[] pointXArr;                                                 //1到9点的X方向
        public static int[] pointYArr;                                                 //1到9点的Y方向
        public static int[] smallPointXArr;                                            //小障碍1到9点的X方向
        public static int[] smallPointYArr;                                            //小障碍1到9点的Y方向
        public static int m_MinerMaxBuyEnergyLimit;                                    //能量最大购买上限
        public static int m_MinerMaxEnergyLimit;                                       //能量最大记录上限
        /// <summary>
        /// ParseConfig sets this to the configured minute count times 60000, so the value held here
        /// is in milliseconds, e.g. 5 minutes is stored as 300000.
        /// </summary>
        public static long m_MinerEnergyRecoverTime;                                   //能量恢复时间（分钟）
        public static long m_MinerEnergyStartTime;                                     //统一技纪录的开始时间，用于时间恢复能量
        
        /// <summary>
        /// Starts at 30 until something assigns it. ChangeEnergy adjusts it, never lets a decrease
        /// go below 0, and caps an increase at m_MinerMaxEnergyLimit only when asked to.
        /// </summary>
        public static int m_MinerEnergy = 30;                                          //掘金狂潮记录的能量
        public static int m_MinerPassMaxLevelNum = 0;                                  //掘金狂潮玩家通过的最大关卡编号
        public static int m_MinerAccumulateStar = 0;                                   //掘金狂潮累计获得的星星数
        public static int m_MinerMaxEnterLevelNum = 0;                                 //玩家能进入的最大关卡编号
        public static List<BY_MinerNetSender.MsgGetMinerPropInfoResDef> m_listMinerPropInfo = null;      //掘金狂潮玩家捕鱼小游戏道具排行数据
        public static int[][] m_FriendTopThreeRankDataArr;                            //特权好友的前三排名数据 参加场次:击倒大BOSS数:累积获得金币
        public static int[][] m_FriendMyRankDataArr;                                  //特权好友的个人排名数据 参加场次:击倒大BOSS数:累积获得金币   如果没等级 参数为0
        public static List<int[]> list_friendData = new List<int[]>();                     //特权好友

        #endregion


        #region 鱼的数据处理

        /// <summary>
        /// Returns the shared list itself rather than a copy, so a caller that edits it changes the
        /// configuration for every other user.
        /// </summary>
        public static List<MinerFishData> GetAllFishData()
        {
            return list_MinerFishData;
        }

        /// <summary>
        /// 根据协议中获得鱼的num来获取鱼的基础信息类
        /// </summary>
        public static MinerFishData GetFishBaseDataByNum(int fishNum)
        {
            // Linear scan in load order. If several entries share a num, the first one wins; null
            // means no entry has that num.
            for (int index = 0; index < list_MinerFishData.Count; index++)
            {
                if (list_MinerFishData[index].num == fishNum)
                {
                    return list_MinerFishData[index];
                }
            }
            return null;
        }

        public static MinerFishLocus GetFishLocusByNum(int locusNum)
        {
            // Same first-match scan keyed on locusNum; returns null when nothing matches.
            for (int index = 0; index < list_MinerFishLocus.Count; index++)
            {
                if (list_MinerFishLocus[index].locusNum == locusNum)
                {
                    return list_MinerFishLocus[index];
                }
            }
            return null;
        }

        /// <summary>
        /// 根据轨迹摆放的水平层级，返回合适的摆放位置（x,y）
        /// </summary>
        public static UnityEngine.Vector3 GetLocusPosition(int swimLayer)
        {
            // Only the first swim path on the requested layer is used, and its unscaled
            // StartPos_2D is returned rather than v3_startPos. When no path has that layer, the
            // result is Vector3.zero.
            for (int index = 0; index < list_MinerFishLocus.Count; index++)
            {
                if (list_MinerFishLocus[index].layer == swimLayer)
                {
                    return list_MinerFishLocus[index].StartPos_2D;
                }
            }
            return UnityEngine.Vector3.zero;
        }

        #endregion


        #region 障碍物处理

        public static MinerObstacleData GetObstacleDataByNum(int obstacleNum)
        {
            // Compares against the index field, which comes from the first column of the obstacle
            // row, not against num; returns null when nothing matches.
            for (int index = 0; index < list_MinerObstacleData.Count; index++)
            {
                if (list_MinerObstacleData[index].index == obstacleNum)
                {
                    return list_MinerObstacleData[index];
                }
            }
            return null;
        }

        #endregion


        #region config

        /// <summary>
        /// 解析掘金狂潮的配置
        /// </summary>
        public static bool ParseConfig(Data.BY_ConfGameData data)
        {
            // These assignments share the lists that LoadConfig filled instead of copying them.
            // This method must therefore run after LoadConfig, and later edits on either side are
            // seen by both.
            list_MinerFishData = data.m_listMinerFish;
            list_MinerFishLocus = data.m_listMinerFishLocus;
            list_MinerObstacleData = data.m_listMinerObstacleData;

            angleSpeed = data.Miner_angleSpeed;
            angleValue = data.Miner_angleValue;
            dragSpeed = data.Miner_dragSpeed;
            graspSpeed = data.Miner_graspSpeed;
            obstacleDistance = data.Miner_obstacleDistance;
            borderDistance = data.Miner_borderDistance;
            extrPoint = data.Miner_extrPoint;
            timeParam = data.Miner_timeParam;
            secondToScore = data.Miner_secondToScore;
            stepToScore = data.Miner_stepToScore;
            stepParam = data.Miner_stepParam;
            ScoreLevel = data.Miner_ScoreLevel;

            // The point arrays are split from their stored strings here, while ScoreLevel and the
            // tutorial arrays arrive already split by LoadConfig.
            pointXArr = Sdk.Tools.splitStrToIntArr(data.Miner_pointXArrStr, ",");
            pointYArr = Sdk.Tools.splitStrToIntArr(data.Miner_pointYArrStr, ",");
            smallPointXArr = Sdk.Tools.splitStrToIntArr(data.Miner_smallPointXArrStr, ",");
            smallPointYArr = Sdk.Tools.splitStrToIntArr(data.Miner_smallPointYArrStr, ",");
            m_MinerMaxEnergyLimit = data.Miner_EnergyMaxLimit;
            m_MinerMaxBuyEnergyLimit = data.Miner_BuyEnergyLimit;
            // Converts the configured minutes to milliseconds, e.g. 5 × 1000 × 60 = 300000.
            m_MinerEnergyRecoverTime = data.Miner_EnergyRecoverTime*1000*60;
            showFingerNum = data.Miner_ShowFingerNum;
            showTeachNumArr = data.Miner_ShowTeachNumArr;
            stepOneArea = data.Miner_Teach_StopOneArea;
            stepTwoArea = data.Miner_Teach_StepTwoArea;
            stepThreeArea = data.Miner_Teach_StepThreeArea;
            stepFourArea = data.Miner_Teach_StepFourArea;
            stepFiveArea = data.Miner_Teach_StepFiveArea;
            stepSixArea = data.Miner_Teach_StepSixArea;
            stepSevenArea = data.Miner_Teach_StepSevenArea;
            stepEightArea = data.Miner_Teach_StepEightArea;
            stepNineArea = data.Miner_Teach_StepNineArea;
            stepTenArea = data.Miner_Teach_StepTenArea;
            // Always returns true. No field is checked for being missing or out of range.
            return true;
        }

        /// <summary>
        /// 加载掘金狂潮鱼的配置
        /// </summary>
        public static void LoadConfig(Utilities.ConfFileReader m_pConfReader, Data.BY_ConfGameData m_ConfGameData)
        {
            string strPath = string.Empty;
            // The file text is read from disk under Application.dataPath and handed to the reader.
            // Each later GetString call reads from the text loaded most recently, so every load
            // below must be followed by its own key lookups before the next file replaces it.
            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerFishCof.xml");
            m_pConfReader.LoadStr(strPath);

            // Keys index_1 through index_2000 are probed, because nIndex is incremented before it
            // is used. Rows numbered above 2000 are never read.
            int nIndex = 0;
            while (nIndex < 2000)
            {
                ++nIndex;

                string strFishConfigData = m_pConfReader.GetString("minerFishCof", string.Format("index_{0}", nIndex), string.Empty);
                // An empty or missing row is skipped rather than ending the loop, so the numbering
                // in the file may have gaps.
                if (string.IsNullOrEmpty(strFishConfigData))
                {
                    continue;
                }

                // Each row is split on tabs, and the record's Init then reads the resulting
                // columns by fixed position.
                List<string> list_CountryKeys = Sdk.Tools.SplitToStrArr(strFishConfigData, new[] { '\t' });
                if (list_CountryKeys == null)
                {
                    continue;
                }

                MinerFishData minerFishData = new MinerFishData();
                minerFishData.Init(list_CountryKeys);

                // Records are appended to the list, so entries already there remain and a second
                // call adds the same rows again.
                m_ConfGameData.m_listMinerFish.Add(minerFishData);
            }

            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerFishLocusCof.xml");
            m_pConfReader.LoadStr(strPath);
            // Same probing loop for swim paths, up to key index_2000, filling
            // m_listMinerFishLocus.
            nIndex = 0;
            while (nIndex < 2000)
            {
                ++nIndex;

                string strFishLocusConfigData = m_pConfReader.GetString("minerFishLocusCof", string.Format("index_{0}", nIndex), string.Empty);
                if (string.IsNullOrEmpty(strFishLocusConfigData))
                {
                    continue;
                }

                List<string> list_CountryKeys = Sdk.Tools.SplitToStrArr(strFishLocusConfigData, new[] { '\t' });
                if (list_CountryKeys == null)
                {
                    continue;
                }

                MinerFishLocus minerFishLocus = new MinerFishLocus();
                minerFishLocus.Init(list_CountryKeys);

                m_ConfGameData.m_listMinerFishLocus.Add(minerFishLocus);
            }

            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerObstacleCof.xml");
            m_pConfReader.LoadStr(strPath);
            // Same probing loop for obstacles, up to key index_2000, filling
            // m_listMinerObstacleData.
            nIndex = 0;
            while (nIndex < 2000)
            {
                ++nIndex;

                string strObstacleConfigData = m_pConfReader.GetString("minerObstacleCof", string.Format("index_{0}", nIndex), string.Empty);
                if (string.IsNullOrEmpty(strObstacleConfigData))
                {
                    continue;
                }

                List<string> list_CountryKeys = Sdk.Tools.SplitToStrArr(strObstacleConfigData, new[] { '\t' });
                if (list_CountryKeys == null)
                {
                    continue;
                }

                MinerObstacleData minerObstacleData = new MinerObstacleData();
                minerObstacleData.Init(list_CountryKeys);

                m_ConfGameData.m_listMinerObstacleData.Add(minerObstacleData);
            }

            //掘金狂潮的其他配置
            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerOtherCof.xml");
            // This file holds single named values rather than numbered rows.
            m_pConfReader.LoadStr(strPath);

            // Floats are parsed with the invariant culture, so a '.' decimal separator reads the
            // same on any device locale. A missing key yields an empty string, which makes
            // float.Parse or int.Parse throw a FormatException and ends the load at that point.
            m_ConfGameData.Miner_angleSpeed = float.Parse(m_pConfReader.GetString("minerOtherCof", "angleSpeed", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.Miner_angleValue = float.Parse(m_pConfReader.GetString("minerOtherCof", "angleValue", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.Miner_dragSpeed = float.Parse(m_pConfReader.GetString("minerOtherCof", "dragSpeed", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.Miner_graspSpeed = float.Parse(m_pConfReader.GetString("minerOtherCof", "graspSpeed", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.Miner_obstacleDistance = float.Parse(m_pConfReader.GetString("minerOtherCof", "obstacleDistance", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.Miner_borderDistance = float.Parse(m_pConfReader.GetString("minerOtherCof", "borderDistance", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.Miner_timeParam = float.Parse(m_pConfReader.GetString("minerOtherCof", "timeParam", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            // secondToScore and stepToScore are parsed as integers, so a fractional value in the
            // file throws here even though the static copies are floats.
            m_ConfGameData.Miner_secondToScore = int.Parse(m_pConfReader.GetString("minerOtherCof", "secondToScore", string.Empty));
            m_ConfGameData.Miner_stepToScore = int.Parse(m_pConfReader.GetString("minerOtherCof", "stepToScore", string.Empty));
            m_ConfGameData.Miner_stepParam = float.Parse(m_pConfReader.GetString("minerOtherCof", "stepParam", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
            m_ConfGameData.Miner_extrPoint= int.Parse(m_pConfReader.GetString("minerOtherCof", "extrPoint", string.Empty));
            // The point strings are stored raw and are split only later, in ParseConfig.
            m_ConfGameData.Miner_pointXArrStr = m_pConfReader.GetString("minerOtherCof", "pointxarr", string.Empty);
            m_ConfGameData.Miner_pointYArrStr = m_pConfReader.GetString("minerOtherCof", "pointyarr", string.Empty);
            m_ConfGameData.Miner_smallPointXArrStr = m_pConfReader.GetString("minerOtherCof", "smallPointxarr", string.Empty);
            m_ConfGameData.Miner_smallPointYArrStr = m_pConfReader.GetString("minerOtherCof", "smallPointyarr", string.Empty);
            m_ConfGameData.Miner_EnergyMaxLimit = int.Parse(m_pConfReader.GetString("minerOtherCof", "maxEnergy", string.Empty));
            // Kept in minutes at this stage; ParseConfig multiplies it into milliseconds.
            m_ConfGameData.Miner_EnergyRecoverTime = int.Parse(m_pConfReader.GetString("minerOtherCof", "recoverEnergy", string.Empty));
            m_ConfGameData.Miner_BuyEnergyLimit = int.Parse(m_pConfReader.GetString("minerOtherCof", "maxBuyEnergy", string.Empty));
            // The comma-separated scoreLevel string is split to an int array at load time.
            m_ConfGameData.Miner_ScoreLevel = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "scoreLevel", string.Empty), ",");

            m_ConfGameData.Miner_ShowFingerNum = int.Parse(m_pConfReader.GetString("minerOtherCof", "showFingerNum", string.Empty));
            m_ConfGameData.Miner_ShowTeachNumArr =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "showTeachNumArr", string.Empty), ",");

            // The ten tutorial click areas come from keys ClickArea_1 to ClickArea_10 in order.
            // Each key holds a comma-separated list of integers, and a missing key yields whatever
            // the splitter returns for an empty string.
            m_ConfGameData.Miner_Teach_StopOneArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_1", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepTwoArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_2", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepThreeArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_3", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepFourArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_4", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepFiveArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_5", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepSixArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_6", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepSevenArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_7", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepEightArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_8", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepNineArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_9", string.Empty), ",");
            m_ConfGameData.Miner_Teach_StepTenArea =
                Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("minerOtherCof", "ClickArea_10", string.Empty), ",");
        }

        #endregion

        #region ---------- 道具 ----------

        /// <summary>
        /// Returns the shared prop list itself, not a copy.
        /// </summary>
        public static List<MinerPropData> GetAllPropData() { return list_MinerPropData; }
        public static MinerPropData GetPropDataByNum(int num)
        {
            MinerPropData propData = null;
            // First prop whose num matches, in load order; null if none does.
            for (int index = 0; index < list_MinerPropData.Count; index++)
            {
                if (list_MinerPropData[index].num == num)
                {
                    propData = list_MinerPropData[index];
                    break;
                }
            }

            return propData;
        }
        /// <summary>
        /// This overload matches on effectType, not on a number. It returns the earliest loaded
        /// prop with that effect, so later props of the same type cannot be reached through it.
        /// </summary>
        public static MinerPropData GetPropDataByNum(BY_MinerPropGoods.PropEffectType effectType)
        {
            MinerPropData propData = null;
            for (int index = 0; index < list_MinerPropData.Count; index++)
            {
                if (list_MinerPropData[index].effectType == effectType)
                {
                    propData = list_MinerPropData[index];
                    break;
                }
            }

            return propData;
        }

        public static bool ParseConfig2(Data.BY_ConfGameData data)
        {
            // Shares the loaded list, then runs Parse on every entry so effectParam is built from
            // the raw str_effect that Init stored. Init must therefore have run on each entry
            // first.
            list_MinerPropData = data.m_listMinerProp;
            for (int index = 0; index < list_MinerPropData.Count; index++)
            {
                list_MinerPropData[index].Parse();
            }
            return true;
        }

        public static void LoadConfig2(Utilities.ConfFileReader m_pConfReader, Data.BY_ConfGameData m_ConfGameData)
        {
            string strPath = string.Empty;
            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerPropCof.xml");
            m_pConfReader.LoadStr(strPath);

            int nIndex = 0;
            // Probes keys index_1 to index_200 of the prop file.
            while (nIndex < 200)
            {
                ++nIndex;

                string strConfigData = m_pConfReader.GetString("minerPropCof", string.Format("index_{0}", nIndex), string.Empty);
                if (string.IsNullOrEmpty(strConfigData))
                {
                    continue;
                }

                List<string> list_CountryKeys = Sdk.Tools.SplitToStrArr(strConfigData, new[] { '\t' });
                if (list_CountryKeys == null)
                {
                    continue;
                }

                MinerPropData propData = new MinerPropData();
                propData.Init(list_CountryKeys);

                m_ConfGameData.m_listMinerProp.Add(propData);
            }
        }

        #endregion

        #region ---------- 关卡 ----------

        public static List<MinerLevelData> GetAllLevelData() { return list_MinerLevelData; }
        public static int GetLevelIndexByNum(int num)
        {
            // A non-positive level number returns -1 at once. Otherwise the method returns the
            // list position of the first level with that levelNum, or 0 when none matches.
            if (num <= 0)
            {
                return -1;
            }
            for (int index = 0; index < list_MinerLevelData.Count; index++)
            {
                if (list_MinerLevelData[index].levelNum == num)
                {
                    return index;
                }
            }
            return 0;
        }
        public static int GetLevelNumByIndex(int index)
        {
            // Returns the level number at a list position, or 0 when the position is at or past
            // the end of the list.
            if (index < list_MinerLevelData.Count)
            {
                return list_MinerLevelData[index].levelNum;
            }
            return 0;
        }

        public static bool ParseConfig3(Data.BY_ConfGameData data)
        {
            // As with props, Parse is run on each level to build the jagged arrays from the raw
            // strings kept by Init.
            list_MinerLevelData = data.m_listMinerLevel;
            for (int index = 0; index < list_MinerLevelData.Count; index++)
            {
                list_MinerLevelData[index].Parse();
            }
            return true;
        }

        public static void LoadConfig3(Utilities.ConfFileReader m_pConfReader, Data.BY_ConfGameData m_ConfGameData)
        {
            string strPath = string.Empty;
            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerLevelCof.xml");
            m_pConfReader.LoadStr(strPath);

            int nIndex = 0;
            // Probes keys index_1 to index_1000 of the level file.
            while (nIndex < 1000)
            {
                ++nIndex;

                string strConfigData = m_pConfReader.GetString("minerLevelCof", string.Format("index_{0}", nIndex), string.Empty);
                if (string.IsNullOrEmpty(strConfigData))
                {
                    continue;
                }

                List<string> list_CountryKeys = Sdk.Tools.SplitToStrArr(strConfigData, new[] { '\t' });
                if (list_CountryKeys == null)
                {
                    continue;
                }

                MinerLevelData levelsData = new MinerLevelData();
                levelsData.Init(list_CountryKeys);

                m_ConfGameData.m_listMinerLevel.Add(levelsData);
            }
        }

        #endregion

        #region ---------- 商城 ----------

        public static List<MinerStoreData> GetAllPropStoreData() { return list_MinerPropStoreData; }
        public static List<MinerStoreData> GetStoreDataByType(BY_MinerStoreItem.StoreType storeType)
        {
            // Builds a new list on each call that holds every store entry of the given type, in
            // load order. The result is empty, never null, when nothing matches.
            List<MinerStoreData> list = new List<MinerStoreData>();
            for (int index = 0; index < list_MinerPropStoreData.Count; index++)
            {
                if (list_MinerPropStoreData[index].type == storeType)
                {
                    list.Add(list_MinerPropStoreData[index]);
                }
            }
            return list;
        }
        public static MinerStoreData GetEnergyExchangeData()
        {
            MinerStoreData storeData = null;
            // Returns the first store entry of type Type_Energy, or null when the store has none.
            for (int index = 0; index < list_MinerPropStoreData.Count; index++)
            {
                if (list_MinerPropStoreData[index].type == BY_MinerStoreItem.StoreType.Type_Energy)
                {
                    storeData = list_MinerPropStoreData[index];
                    break;
                }
            }
            return storeData;
        }

        public static bool ParseConfig4(Data.BY_ConfGameData data)
        {
            // Store entries need no second parsing step, because their Init already splits every
            // array column.
            list_MinerPropStoreData = data.m_listMinerPropStore;
            return true;
        }

        public static void LoadConfig4(Utilities.ConfFileReader m_pConfReader, Data.BY_ConfGameData m_ConfGameData)
        {
            string strPath = string.Empty;
            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerStoreCof.xml");
            m_pConfReader.LoadStr(strPath);

            int nIndex = 0;
            // Probes keys index_1 to index_100 of the store file.
            while (nIndex < 100)
            {
                ++nIndex;

                string strConfigData = m_pConfReader.GetString("minerStoreCof", string.Format("index_{0}", nIndex), string.Empty);
                if (string.IsNullOrEmpty(strConfigData))
                {
                    continue;
                }

                List<string> list_CountryKeys = Sdk.Tools.SplitToStrArr(strConfigData, new[] { '\t' });
                if (list_CountryKeys == null)
                {
                    continue;
                }

                MinerStoreData storeData = new MinerStoreData();
                storeData.Init(list_CountryKeys);

                m_ConfGameData.m_listMinerPropStore.Add(storeData);
            }
        }

        #endregion

        #region ---------- 渔场结束随机加赠时间配置 ----------

        public static List<MinerEndAddtime> GetAllEndAddTimeData() { return list_MinerEndAddTimeData; }

        public static bool ParseConfig5(Data.BY_ConfGameData data)
        {
            // Shares the loaded list as it is; these records get no Parse step.
            list_MinerEndAddTimeData = data.m_listMinerEndAddTime;
            return true;
        }

        public static void LoadConfig5(Utilities.ConfFileReader m_pConfReader, Data.BY_ConfGameData m_ConfGameData)
        {
            string strPath = string.Empty;
            strPath = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/minerEndAddTimeCof.xml");
            m_pConfReader.LoadStr(strPath);

            int nIndex = 0;
            // Only keys index_1 to index_20 are probed for the end-of-game extra time rows.
            while (nIndex < 20)
            {
                ++nIndex;

                string strConfigData = m_pConfReader.GetString("minerEndAddTimeCof", string.Format("index_{0}", nIndex), string.Empty);
                if (string.IsNullOrEmpty(strConfigData))
                {
                    continue;
                }

                List<string> list_CountryKeys = Sdk.Tools.SplitToStrArr(strConfigData, new[] { '\t' });
                if (list_CountryKeys == null)
                {
                    continue;
                }

                MinerEndAddtime AddTimeData = new MinerEndAddtime();
                AddTimeData.Init(list_CountryKeys);

                m_ConfGameData.m_listMinerEndAddTime.Add(AddTimeData);
            }
        }
        #endregion

        /// <summary>
        /// 操作能量
        /// </summary>
        /// <param name="value">正数加，负数减</param>
        /// <param name="isLimit">是否限制上限</param>
        public static void ChangeEnergy(int value, bool isLimit)
        {
            // Adds first, then applies bounds according to the sign of value. A value of 0 skips
            // both checks and only refreshes the label.
            m_MinerEnergy += value;
            if (value > 0)
            {
                // The upper cap applies only when isLimit is true, e.g. limit 30, energy 28 and
                // value 5 give 30 with the cap and 33 without it.
                if (m_MinerEnergy > m_MinerMaxEnergyLimit && isLimit)
                {
                    m_MinerEnergy = m_MinerMaxEnergyLimit;
                }
            }
            else if (value < 0)
            {
                // After a decrease, energy is never left below 0.
                if (m_MinerEnergy < 0)
                {
                    m_MinerEnergy = 0;
                }
                // m_MinerEnergy - value rebuilds the amount from before the change. The recovery
                // timer starts only when energy falls from at or above the limit to below it. For
                // example, with limit 30 and energy 30, value -5 gives 25, and 25 + 5 = 30, so the
                // timer starts; a drop from 25 to 20 does not start it again.
                if (m_MinerEnergy < m_MinerMaxEnergyLimit && m_MinerEnergy - value >= m_MinerMaxEnergyLimit)
                {
                    UI_MinerEnergy.self.StartTiLiTime();
                }
            }
            // The label refresh runs on every call, including value 0, as long as the energy UI
            // instance exists.
            if (UI_MinerEnergy.self != null)
            {
                UI_MinerEnergy.self.SetTiLiUILabel();
            }
        }
    }

    #region 鱼

    /// <summary>
    /// One kind of catchable fish, built from one tab-separated row of the fish config. Init reads
    /// the columns by fixed position.
    /// </summary>
    [Serializable]
    public class MinerFishData
    {
        public int num;            //序号
        public int fishType;       //鱼种类
        public int awardNum;       //抓到奖励的种类
        public float bodyScale;    //鱼身体缩放
        public float swimSpeed;    //游动速度
        public float dragSpeedScale;//拖动速度系数
        public int fishDebrisOdds;  //鱼碎片的出现概率
        public int[] fishDebrisAmount; //鱼碎片数量
        public UnityEngine.Vector3 v3_PropScale;//道具相对于鱼的位置
        public int[] collisionSize;//鱼碰撞体积（水平，超平,宽度）
        public int score;          //分数
        public float markBodyScale;//鱼身体缩放的小场景使用
        public int fishDebrisNum; //鱼碎片的种类

        public void Init(List<string> list_Info)
        {
            // A null or empty column list leaves every field at its default. A row with fewer than
            // 15 columns throws as soon as a missing index is read.
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            num = int.Parse(list_Info[0]);
            fishType = int.Parse(list_Info[1]);
            awardNum = int.Parse(list_Info[2]);
            // Floats are parsed with the invariant culture so a '.' separator works on any locale;
            // integers are parsed with the current culture.
            bodyScale = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
            swimSpeed = float.Parse(list_Info[4], System.Globalization.CultureInfo.InvariantCulture);
            dragSpeedScale = float.Parse(list_Info[5], System.Globalization.CultureInfo.InvariantCulture);
            fishDebrisOdds = int.Parse(list_Info[6]);
            fishDebrisAmount = Sdk.Tools.splitStrToIntArr(list_Info[7], ",");
            // Columns 8 and 10 are not read. Column 9 has to yield at least three numbers, or
            // indexing v3Change throws.
            float[] v3Change = Sdk.Tools.splitStrToFloatArr(list_Info[9], ",");
            v3_PropScale = Sdk.Tools.GetVector3(v3Change[0], v3Change[1], v3Change[2]);
            collisionSize = Sdk.Tools.splitStrToIntArr(list_Info[11], ",");
            score = int.Parse(list_Info[12]);
            markBodyScale = float.Parse(list_Info[13], System.Globalization.CultureInfo.InvariantCulture);
            fishDebrisNum = int.Parse(list_Info[14]);
        }
    }

    /// <summary>
    /// One obstacle kind. Init needs at least eight columns and reads them by position.
    /// </summary>
    [Serializable]
    public class MinerObstacleData
    {
        public int index;          //原始轨迹
        public int num;            //序号
        public float bodyScale;    //障碍身体缩放
        public float dragSpeedScale;//拖动速度系数
        public int[] collisionSize;//鱼碰撞体积（水平，超平,宽度）
        public int score;          //分数
        public UnityEngine.Vector3 v3_startPos;//开始位置
        public UnityEngine.Vector3 StartPos_2D; //2D位置
        public int modelNum;       //模型编号标志

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            index = int.Parse(list_Info[0]);
            num = int.Parse(list_Info[1]);
            bodyScale = float.Parse(list_Info[2], System.Globalization.CultureInfo.InvariantCulture);
            dragSpeedScale = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
            // Column 4 is stored as given in StartPos_2D and also scaled by CHANGE_SCALE into
            // v3_startPos, e.g. (200, -100, 0) becomes (3, -1.5, 0).
            float[] v3Change = Sdk.Tools.splitStrToFloatArr(list_Info[4], ",");
            StartPos_2D = Sdk.Tools.GetVector3(v3Change[0], v3Change[1], v3Change[2]);
            v3_startPos = Sdk.Tools.GetVector3(v3Change[0] * BY_GoldenMinerData.CHANGE_SCALE, v3Change[1] * BY_GoldenMinerData.CHANGE_SCALE, v3Change[2] * BY_GoldenMinerData.CHANGE_SCALE);
            collisionSize = Sdk.Tools.splitStrToIntArr(list_Info[5], ",");
            score = int.Parse(list_Info[6]);
            modelNum = int.Parse(list_Info[7]);
        }
    }

    /// <summary>
    /// 鱼的游动的轨迹
    /// </summary>
    [Serializable]
    public class MinerFishLocus
    {
        public int locusNum;       //轨迹编号
        public UnityEngine.Vector3 v3_startPos;//开始位置
        public UnityEngine.Vector3 StartPos_2D; //2D位置
        public byte layer;         //水平层级

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            locusNum = int.Parse(list_Info[0]);
            // As with obstacles, column 1 is kept unscaled in StartPos_2D and multiplied by
            // CHANGE_SCALE into v3_startPos.
            float[] v3Change = Sdk.Tools.splitStrToFloatArr(list_Info[1], ",");
            StartPos_2D = Sdk.Tools.GetVector3(v3Change[0], v3Change[1], v3Change[2]);
            v3_startPos = Sdk.Tools.GetVector3(v3Change[0] * BY_GoldenMinerData.CHANGE_SCALE, v3Change[1] * BY_GoldenMinerData.CHANGE_SCALE, v3Change[2] * BY_GoldenMinerData.CHANGE_SCALE);
            // layer is parsed as a byte, so a value outside 0 to 255 throws an OverflowException.
            // GetLocusPosition matches against this field.
            layer = byte.Parse(list_Info[2]);

        }
    }

    #endregion

    #region 道具

    /// <summary>
    /// Init keeps the effect column as raw text in str_effect. effectParam stays null until Parse
    /// runs, and ParseConfig2 calls Parse for every prop.
    /// </summary>
    [Serializable]
    public class MinerPropData
    {
        public int num;                         //物品序号
        public string name;                     //物品名称
        public string icon;                     //物品图标
        public BY_MinerPropGoods.PropEffectType effectType; //物品效果类型
        public float[][] effectParam;           //物品作用的参数(几率|持续时间)
        public byte LimitCycle;                 //周期限制
        public byte goldHandPierce;             //能不能穿过金手指
        public string str_effect;               //物品作用的参数
        public BY_MinerPropGoods.PropUseType useType;  //物品使用类型
        public string note;                     //说明
        public string multinationalName;        //文本名称

        public void Parse() {
            // Builds the jagged float array from str_effect, passing '|' and ',' as the two
            // separators.
            effectParam = Sdk.Tools.splitStrToFloatArr2(str_effect, "|", ",");
        }

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            num = int.Parse(list_Info[0]);
            // A literal "0" in a text column means no value and is stored as an empty string.
            name = list_Info[1].Equals("0") ? string.Empty : list_Info[1];
            icon = list_Info[2].Equals("0") ? string.Empty : list_Info[2];
            // Effect and use types are cast from integers with no range check, so an unknown
            // number becomes an enum value with no named member.
            effectType = (BY_MinerPropGoods.PropEffectType)int.Parse(list_Info[3]);
            str_effect = list_Info[4];   
            LimitCycle = byte.Parse(list_Info[5]);
            goldHandPierce = byte.Parse(list_Info[6]);
            useType = (BY_MinerPropGoods.PropUseType)int.Parse(list_Info[7]);
            note = list_Info[8].Equals("0") ? string.Empty : list_Info[8];
            multinationalName = list_Info[9].Equals("0") ? string.Empty : list_Info[9];
        }
    }

    #endregion

    #region 关卡

    [Serializable]
    public class MinerLevelData
    {
        public int levelNum;                    //关卡编号（第一位为大关卡）
        public int openCondition;               //开放的条件（大于等于）                 
        public int[] passLimitTypeArr;          //关卡限制条件类型(0大于等于，1小于等于)
        public int[] starRatingArr;             //关卡星级评定条件
        public int consumeEnergy;               //通关关卡消耗的能量
        public int propTypeCountUpperLimit;     //关卡道具类型上限  主线关卡为0
        public int[] firstAppearObstacle;       //第一次出现的障碍编号
        public string targetFish;               //目标鱼类类型种类以及上限
        public int[][] targetFishArr;           //目标鱼类类型种类以及上限
        public string obstacleArea;             //障碍区域以及障碍种类限制
        public int[][] obstacleAreaArr;         //障碍区域以及障碍种类限制
        public int[] obstacleAreaCountArr;      //障碍区域上限限制
        public string levelFish;                //鱼的种类以及其几率
        public int[][] levelFishArr;            //鱼的种类以及其几率
        public string fishTrackNum;             //鱼的轨迹编号以及其概率
        public int[][] fishTrackNumArr;         //鱼的轨迹编号以及其概率
        public string fishCreateDelay;          //产生鱼的延迟时间分布(时间,鱼的朝向)
        public byte[][] fishDirectionArr;       //鱼的朝向
        public int fishCardCountUpperLimit;     //鱼卡数量上限
        public byte fillFish;                   //是否填充鱼
        public byte upperValue;                 //填充鱼顶部位置 0-15
        public string boxIcon;                  //宝箱图标
        public BY_HookBase.LevelPlayWay playWay;//玩法

        /// <summary>
        /// Turns the five raw strings saved by Init into arrays. It must run after Init, and
        /// ParseConfig3 calls it for every level.
        /// </summary>
        public void Parse() {
            targetFishArr = Sdk.Tools.splitStrToIntArr2(targetFish, "|", ",");
            obstacleAreaArr = Sdk.Tools.splitStrToIntArr2(obstacleArea, "|", ",");
            levelFishArr = Sdk.Tools.splitStrToIntArr2(levelFish, "|", ",");
            fishTrackNumArr = Sdk.Tools.splitStrToIntArr2(fishTrackNum, "|", ",");
            // fishDirectionArr is built from the fishCreateDelay string, as a byte jagged array.
            fishDirectionArr = Sdk.Tools.splitStrToByteArr2(fishCreateDelay, "|", ",");
        }

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            // Columns 7 to 11 and column 22 are not read. The row must reach column 23, where
            // playWay is parsed as a byte and cast to the enum.
            levelNum = int.Parse(list_Info[0]);
            openCondition = int.Parse(list_Info[1]);
            passLimitTypeArr = Sdk.Tools.splitStrToIntArr(list_Info[2], ",");
            starRatingArr = Sdk.Tools.splitStrToIntArr(list_Info[3], ",");
            consumeEnergy = int.Parse(list_Info[4]);
            propTypeCountUpperLimit = int.Parse(list_Info[5]);
            firstAppearObstacle = Sdk.Tools.splitStrToIntArr(list_Info[6], ",");
            // These five columns are kept as raw text and turned into arrays only in Parse.
            // obstacleAreaCountArr, in between, is split at once.
            targetFish = list_Info[12];
            obstacleArea = list_Info[13];
            obstacleAreaCountArr = Sdk.Tools.splitStrToIntArr(list_Info[14], ",");
            levelFish = list_Info[15];
            fishTrackNum = list_Info[16];
            fishCreateDelay = list_Info[17];
            fishCardCountUpperLimit = int.Parse(list_Info[18]);
            fillFish = byte.Parse(list_Info[19]);
            upperValue = byte.Parse(list_Info[20]);
            // A "0" in the icon column means the level has no box icon.
            boxIcon = list_Info[21].Equals("0") ? string.Empty : list_Info[21];
            playWay = (BY_HookBase.LevelPlayWay)byte.Parse(list_Info[23]);
        }
    }

    #endregion

    #region 商城

    /// <summary>
    /// One store entry. Its array columns are split on commas inside Init itself, so it needs no
    /// Parse step.
    /// </summary>
    [Serializable]
    public class MinerStoreData
    {
        public int num;                                 //编号
        public string icon;                             //图标
        public BY_MinerStoreItem.StoreType type;   //类型
        public int[] includeItemsArr;                    //包含项目与个数
        public int[] price;                             //价格
        public int[] showType;                          //限定商品类型
        public string note;                             //说明
        public string multinationalName;                //文本名称

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            num = int.Parse(list_Info[0]);
            // A literal "0" in the icon, note or name column becomes an empty string. The type is
            // cast from an integer without a range check.
            icon = list_Info[1].Equals("0") ? string.Empty : list_Info[1];
            type = (BY_MinerStoreItem.StoreType)int.Parse(list_Info[2]);
            includeItemsArr = Sdk.Tools.splitStrToIntArr(list_Info[3], ",");
            price = Sdk.Tools.splitStrToIntArr(list_Info[4], ",");
            showType = Sdk.Tools.splitStrToIntArr(list_Info[5], ",");
            note = list_Info[6].Equals("0") ? string.Empty : list_Info[6];
            multinationalName = list_Info[7].Equals("0") ? string.Empty : list_Info[7];
        }
    }

    #endregion

}
