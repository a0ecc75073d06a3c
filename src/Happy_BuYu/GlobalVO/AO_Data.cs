/*
 * Loads the level-mode configuration from XML files into a shared BY_ConfGameData, then exposes
 * static lookups over the fish and level rows. LoadConfig runs the strengthen, skill and
 * game-table loaders in turn on one reader, and each loader reloads that reader with its own file.
 * ParseConfig reads the lists that loading filled: it points the static fields at those same list
 * objects and passes the data on to AO_Param, AO_StrengthenDataConf and AO_SkillData. The lookups
 * scan linearly by num, and a miss logs an error and returns a fallback value. AdvanceOnSGameData
 * and AdvanceOnCustoms each turn one tab-separated row into a fish or level record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sdk;
using Happy_BuYu.Data;
using Happy_BuYu;

namespace Happy_BuYu.GlobalVO
{
	/// <summary>
	/// 推进机数值配置某个部分的
	/// </summary>
	public class AO_Data
	{
        /// <summary>
        /// Fish rows, searched by num in GetFishAdvanceOnSGameData. ParseConfig replaces this list
        /// with the list held by BY_ConfGameData rather than copying it.
        /// </summary>
        private static List<AdvanceOnSGameData> m_listAdvanceOnSGameAttri = new List<AdvanceOnSGameData>();
		/// <summary>
		/// Level rows in file order. A row's list position is the index used by GetCustomNumByIndex
		/// and GetCustomIndexByNum.
		/// </summary>
		public static List<AdvanceOnCustoms> m_listAdvanceOnCustomsAttri = new List<AdvanceOnCustoms>();
		public static bool ParseConfig(BY_ConfGameData data)
		{
            // These are reference assignments, so later changes to the data's lists show up here
            // too.
            m_listAdvanceOnSGameAttri = data.m_listAdvanceOnSGameAttri;
            m_listAdvanceOnCustomsAttri = data.m_listAdvanceOnCustomsAttri;

            AO_Param.ParseConfig(data);
            AO_StrengthenDataConf.ParseConfig(data);
            AO_SkillData.ParseConfig(data);

            return true;
		}

        /// <summary>
        /// The three loaders share one reader, and each calls LoadStr with its own file before
        /// reading. Each loader only reads sections after its own load, so the order below does not
        /// mix files.
        /// </summary>
        public static void LoadConfig(Utilities.ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            AO_StrengthenDataConf.LoadConfig(m_pConfReader, m_ConfGameData);
            AO_SkillData.LoadConfig(m_pConfReader, m_ConfGameData);
            LoadGameConfig(m_pConfReader, m_ConfGameData);
        }

        /// <summary>
        /// The level mode's own table (AO_GameCof.xml): the gun and stamina settings ([set]), the
        /// fish ([fish], AdvanceOnSGameData rows) and the levels ([custom], AdvanceOnCustoms rows).
        /// </summary>
        private static void LoadGameConfig(Utilities.ConfFileReader reader, BY_ConfGameData data)
        {
            reader.LoadStr(System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/AO_GameCof.xml"));
            // Every setting falls back to the default shown when its key is missing. The string
            // settings are stored unsplit, as raw comma-separated text.
            data.AO_gunInitAtk = reader.GetInt("set", "gunInitAtk", 10);
            data.AO_gunHp = reader.GetInt("set", "gunHp", 100);
            data.AO_passCustomStar = reader.GetString("set", "passCustomStar", "80,50");
            data.AO_gunSendTime = reader.GetFloat("set", "gunSendTime", 0.3f);
            data.AO_exchangerate = reader.GetString("set", "exchangerate", "1,1");
            data.AO_violentAddGunAtkPer = reader.GetFloat("set", "violentAddGunAtkPer", 0.5f);
            data.AO_angerValueMax = reader.GetInt("set", "angerValueMax", 100);
            data.AO_energyLimitMax = reader.GetInt("set", "energyLimitMax", 30);
            data.AO_energyRestoreTime = reader.GetInt("set", "energyRestoreTime", 300000);
            data.AO_energyResstorePoint = reader.GetInt("set", "energyResstorePoint", 1);
            data.AO_pointXArrStr = reader.GetString("set", "pointXArr", "0");
            data.AO_pointYArrStr = reader.GetString("set", "pointYArr", "0");
            // Keys index_1 through index_500 are probed in both the fish and custom sections
            // within the same pass. Missing keys are skipped, so gaps in numbering are allowed.
            // Rows are appended in key order.
            for (int i = 1; i <= 500; i++)
            {
                List<string> fish = Tools.SplitToStrArr(reader.GetString("fish", "index_" + i, string.Empty), '\t');
                // A row needs at least two tab-separated fields; an empty or one-field value is
                // skipped. AdvanceOnSGameData.Init has no try/catch, so a malformed fish row
                // throws out of LoadGameConfig.
                if (fish != null && fish.Count > 1)
                {
                    AdvanceOnSGameData row = new AdvanceOnSGameData();
                    row.Init(fish);
                    data.m_listAdvanceOnSGameAttri.Add(row);
                }
                List<string> custom = Tools.SplitToStrArr(reader.GetString("custom", "index_" + i, string.Empty), '\t');
                if (custom != null && custom.Count > 1)
                {
                    AdvanceOnCustoms row = new AdvanceOnCustoms();
                    row.Init(custom);
                    data.m_listAdvanceOnCustomsAttri.Add(row);
                }
            }
        }

        public static AdvanceOnSGameData GetFishAdvanceOnSGameData(int num)
        {
            for (int i = 0; i < m_listAdvanceOnSGameAttri.Count; i++)
            {
                if (m_listAdvanceOnSGameAttri[i].num == num)
                {
                    return m_listAdvanceOnSGameAttri[i];
                }
            }

            // On a miss, the method logs and falls back to the first fish row. With no rows
            // loaded, the [0] access throws.
            CPrint.printError("数据表中不存在编号为：" + num + " 的鱼数据");
            return m_listAdvanceOnSGameAttri[0];
        }

        /// <summary>
        /// Returns the level's energyAngle, its stamina cost. A missing num logs and yields 0.
        /// </summary>
        public static int GetCustomTiLiByNum(int num)
        {
            for (int i = 0; i < m_listAdvanceOnCustomsAttri.Count; i++)
            {
                if (m_listAdvanceOnCustomsAttri[i].num == num)
                {
                    return m_listAdvanceOnCustomsAttri[i].energyAngle;
                }
            }
            CPrint.printError("没有编号为：" + num + " 的关卡数据");
            return 0;
        }

        public static int GetCustomNumByIndex(int index)
        {
            // Only the upper bound is checked. An index equal to or past Count logs and returns 0.
            if (index < m_listAdvanceOnCustomsAttri.Count)
            {
                return m_listAdvanceOnCustomsAttri[index].num;
            }
            CPrint.printError("没有索引为：" + index + " 的关卡数据");
            return 0;
        }

        public static int GetCustomIndexByNum(int num)
        {
            // A num of zero or below returns -1 without logging. A num that is not found logs and
            // returns 0, which is also the index of the first level.
            if (num <= 0) return -1;
            for (int i = 0; i < m_listAdvanceOnCustomsAttri.Count; i++)
            {
                if (m_listAdvanceOnCustomsAttri[i].num == num)
                {
                    return i;
                }
            }
            CPrint.printError("没有编号为：" + num + " 的关卡数据");
            return 0;
        }
	}







    #region AO_WxData 相关数据

    [Serializable]
    public class AdvanceOnSGameData
    {
        public int num;                       // 编号
        public int fishNum;					// 鱼编号
        public float modelScale;  //仓库阶段模型缩放 
        public int score;					//击杀获得分数
        public int hpValue;               //生命值
        public int dropItemId;                   //掉落道具id
        public int dropItemAmount;               // 掉落道具数量
        public int odds;                       // 掉落几率(0-100)
        public int maxDropAmount;                // 最大掉落数量

        public int atkValue;               //攻击力

        public AdvanceOnSGameData()
            : base()
        { }

        /// <summary>
        /// Reads nine tab-separated columns: num, fishNum, modelScale, score, hp, drop "id,amount",
        /// odds, maxDropAmount and atk. Fewer columns throw.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;

            num = int.Parse(list_Info[0]);
            fishNum = int.Parse(list_Info[1]);
            // Invariant culture makes "1.5" parse the same on any system locale.
            modelScale = float.Parse(list_Info[2], System.Globalization.CultureInfo.InvariantCulture);
            score = int.Parse(list_Info[3]);
            hpValue = int.Parse(list_Info[4]);

            // The drop column is "id,amount", so "3,2" gives id 3 and amount 2. A bare "3" gives
            // id 3 and leaves the amount at its default 0.
            int[] arr = Tools.splitStrToIntArr(list_Info[5], ",", false);
            dropItemId = arr[0];
            if (arr.Length > 1)
                dropItemAmount = arr[1];

            odds = int.Parse(list_Info[6]);
            maxDropAmount = int.Parse(list_Info[7]);
            atkValue = int.Parse(list_Info[8]);
        }
    }

    [Serializable]
    public class AdvanceOnCustoms
    {
        public int num;                       // 关卡编号
        public string lineupStr;
        public List<int> timeList;
        public List<int> numList;
        public List<int> trackNumList;
        public List<int> speedList;
        public int energyAngle;         // 体力消耗
        public string firstPassAwarStr;
        public string normalPassAwardStr;
        public int showPictureType;     // 展示图片种类 0关卡图；1章节图
        public int bulletCountMax;      //子弹数上限

        public AdvanceOnCustoms()
            : base()
        { }

        /// <summary>
        /// Parses columns num, lineup, energyAngle, first-pass award, normal-pass award, picture
        /// type and bullet cap. Any parse error is caught and logged with the row's num, and the
        /// fields set before the error keep their values.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;
            try
            {
                num = int.Parse(list_Info[0]);
                // The lists are created before the lineup is parsed, so a failure part-way leaves
                // them holding only the groups already read.
                timeList = new List<int>();
                numList = new List<int>();
                trackNumList = new List<int>();
                speedList = new List<int>();
                // The lineup is groups split by '|', and each group holds four ','-separated ints:
                // time, count, track and speed. For example, "0,5,2,100|3000,8,1,120" gives
                // timeList [0,3000], numList [5,8], trackNumList [2,1] and speedList [100,120].
                string[][] arrArr = Tools.splitStrToStrArr2(list_Info[1], "|", ",", false);
                for (int i = 0; i < arrArr.Length; i++)
                {
                    timeList.Add(int.Parse(arrArr[i][0]));
                    numList.Add(int.Parse(arrArr[i][1]));
                    trackNumList.Add(int.Parse(arrArr[i][2]));
                    speedList.Add(int.Parse(arrArr[i][3]));
                }
                energyAngle = int.Parse(list_Info[2]);
                firstPassAwarStr = list_Info[3];
                normalPassAwardStr = list_Info[4];
                showPictureType = int.Parse(list_Info[5]);

                bulletCountMax = int.Parse(list_Info[6]);

            }
            catch (Exception e)
            {
                // The caller adds the row to the list even after this error.
                CPrint.printError("e=" + e + "【num:" + list_Info[0] + "】的关卡数据格式有问题");
            }
        }
    }

    
    #endregion

}
