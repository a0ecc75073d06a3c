/*
 * Loads club configuration from XML files under the game's data folder and answers lookups over
 * it. LoadConfig and LoadConfig2 read each file through the shared ConfFileReader, turn every
 * tab-separated row into a small data object and append it to lists on a BY_ConfGameData.
 * ParseConfig and ParseConfig2 then copy those lists and scalar settings into the static fields of
 * FactionData. Until the matching ParseConfig call runs, the getters see empty lists and the field
 * defaults. The lookup helpers scan the static lists linearly and return null or 0 when no row
 * matches.
 */
namespace Happy_BuYu.GlobalVO
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;

	using Utilities;
	using Sdk;
	using Happy_BuYu;
	using Happy_BuYu.Data;
    using System.IO;

	public class FactionData 
	{
		private const string TAG = "FactionData ";
		/// <summary>
		/// Holds 50 only until ParseConfig copies establishCost over it; everydayContribution
		/// likewise stays 0 until then.
		/// </summary>
		public static int creatCost = 50;
		public static int everydayContribution = 0;
		private static List<FactionLvData> list_factionData = new List<FactionLvData>();
		private static List<FactionFlagData> list_factionflagData = new List<FactionFlagData>();
        private static List<ClubRedPacketData> list_ClubRedPacketData = new List<ClubRedPacketData>();
        private static List<ClubUpLvInfo> list_clubUpInfo = new List<ClubUpLvInfo>();
        private static List<ClubDiceInfo> list_clubDiceInfo = new List<ClubDiceInfo>();
        private static List<ClubDiceCostInfo> list_clubDiceCostInfo = new List<ClubDiceCostInfo>();
        public static int isOpenExpansion = 0; //是否开启联盟扩容 0.关闭不需要开放  1.开放
        public static int extendMaxNum = 100;  //联盟最大扩容人数
        /// <summary>
        /// Stays null until ParseConfig assigns the array parsed by LoadConfig.
        /// </summary>
        public static int[] extendPrices;  //挽留价格
        public static string restTimeStr = string.Empty;
        public static int restRollCount = 0;  //联盟免费骰子局数数量
        public static int freeChangeTime = 0;  //免费换骰子的次数
        /// <summary>
        /// Must run after LoadConfig has filled data. The lists are assigned by reference, so these
        /// static fields and data hold the same List objects. Always returns true.
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
		{
			creatCost = data.establishCost;
			everydayContribution = data.everydayContribution;

			list_factionData = data.m_listFactionLv;
			list_factionflagData = data.m_listFactionFlag;
            isOpenExpansion = data.isOpenExpansion;
            extendMaxNum = data.extendMaxNum;
            extendPrices = data.extendPrices;

            return true;
		}
		/// <summary>
		/// Reads three files in turn. Each LoadStr replaces the reader's content, so every
		/// GetString must come after the LoadStr of its own file. Rows are added to data's existing
		/// lists rather than replacing them, so calling this twice on the same data duplicates
		/// every row. File.ReadAllText throws if a file is absent.
		/// </summary>
		public static void LoadConfig (ConfFileReader m_pConfReader,BY_ConfGameData m_ConfGameData)
		{
			string Namestring = string.Empty;

            Namestring = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/clubOtherInfo.xml");
            m_pConfReader.LoadStr(Namestring);

            // The empty default means a missing key reaches int.Parse as an empty string, which
            // throws FormatException, so all four of these integer keys are required.
            m_ConfGameData.establishCost = int.Parse(m_pConfReader.GetString("clubOtherInfo", "establishCost", string.Empty));
            m_ConfGameData.everydayContribution = int.Parse(m_pConfReader.GetString("clubOtherInfo", "everydayContribution", string.Empty));
            m_ConfGameData.isOpenExpansion = int.Parse(m_pConfReader.GetString("clubOtherInfo", "isOpenExpansion", string.Empty));
            m_ConfGameData.extendMaxNum = int.Parse(m_pConfReader.GetString("clubOtherInfo", "extendMaxNum", string.Empty));
            m_ConfGameData.extendPrices = Tools.splitStrToIntArr(m_pConfReader.GetString("clubOtherInfo", "extendPrices", string.Empty));


            Namestring = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/clubLvCof.xml");
            m_pConfReader.LoadStr(Namestring);

            // i is incremented before use, so the keys read are index_1 through index_50. index_0
            // is never read, and rows past 50 are ignored. A gap skips that row without ending the
            // loop, so index_4 still loads when index_3 is absent.
            for (int i = 0; i < 50;)
			{
				i = i + 1;
				string pString = m_pConfReader.GetString("clubLvCof", String.Format("index_{0}", i), string.Empty);
				if (string.IsNullOrEmpty(pString))
				{
					continue;
				}
                
                // Columns within a row are tab separated. A null result drops the row instead of
                // passing it to Init.
                List<string> namelist = Tools.SplitToStrArr(pString,'\t');
				if(namelist == null)
				{
					continue;
				}
				FactionLvData info = new FactionLvData();
				// Init expects at least four columns in the order lv, adminCount, memberCount,
				// totleGongXian.
				info.Init(namelist);
				m_ConfGameData.m_listFactionLv.Add(info);
			}



            Namestring = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/clubflagCof.xml");
            m_pConfReader.LoadStr(Namestring);

            // Same index_1..index_50 scan as above, run against the flag file that was just
            // loaded.
            for (int i = 0; i < 50;)
			{
				i = i + 1;
				string pString = m_pConfReader.GetString("clubflagCof", String.Format("index_{0}", i), string.Empty);
				if (string.IsNullOrEmpty(pString))
				{
					continue;
				}
                
                List<string> namelist = Tools.SplitToStrArr(pString,'\t');
				if(namelist == null)
				{
					continue;
				}
				FactionFlagData info = new FactionFlagData();
				info.Init(namelist);
				m_ConfGameData.m_listFactionFlag.Add(info);
			}
		}

        /// <summary>
        /// Fills the red packet, upgrade and dice tables plus three dice settings on data.
        /// ParseConfig2 must run afterwards to make them visible to the static getters. It uses the
        /// same scan and required-key rules as LoadConfig.
        /// </summary>
        public static void LoadConfig2(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string Namestring = string.Empty;
            Namestring = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/clubRedPacketInfo.xml");
            m_pConfReader.LoadStr(Namestring);

            for (int i = 0; i < 50;)
            {
                i = i + 1;
                string pString = m_pConfReader.GetString("clubRedPacketInfo", String.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(pString))
                {
                    continue;
                }

                List<string> namelist = Tools.SplitToStrArr(pString, '\t');
                if (namelist == null)
                {
                    continue;
                }
                ClubRedPacketData info = new ClubRedPacketData();
                info.Init(namelist);
                m_ConfGameData.m_listClubRed.Add(info);
            }


            // Replaces the reader content with the upgrade table. From here on, clubRedPacketInfo
            // keys can no longer be read.
            Namestring = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/clubUpLvInfo.xml");
            m_pConfReader.LoadStr(Namestring);

            for (int i = 0; i < 50;)
            {
                i = i + 1;
                string pString = m_pConfReader.GetString("clubUpLvInfo", String.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(pString))
                {
                    continue;
                }

                List<string> namelist = Tools.SplitToStrArr(pString, '\t');
                if (namelist == null)
                {
                    continue;
                }
                ClubUpLvInfo info = new ClubUpLvInfo();
                info.Init(namelist);
                m_ConfGameData.m_listClubUpLvInfo.Add(info);
            }



            Namestring = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/clubDiceData.xml");
            m_pConfReader.LoadStr(Namestring);

            for (int i = 0; i < 50;)
            {
                i = i + 1;
                string pString = m_pConfReader.GetString("clubDiceData", String.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(pString))
                {
                    continue;
                }

                List<string> namelist = Tools.SplitToStrArr(pString, '\t');
                if (namelist == null)
                {
                    continue;
                }
                ClubDiceInfo info = new ClubDiceInfo();
                info.Init(namelist);
                m_ConfGameData.m_listClubDiceInfo.Add(info);
            }
            // No LoadStr comes before this loop. The clubDiceCostData rows and the
            // clubDiceOtherData values below are therefore read from clubDiceData.xml, loaded
            // above.
            for (int i = 0; i < 50;)
            {
                i = i + 1;
                string pString = m_pConfReader.GetString("clubDiceCostData", String.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(pString))
                {
                    continue;
                }

                List<string> namelist = Tools.SplitToStrArr(pString, '\t');
                if (namelist == null)
                {
                    continue;
                }
                ClubDiceCostInfo info = new ClubDiceCostInfo();
                info.Init(namelist);
                m_ConfGameData.m_listClubDiceCostInfo.Add(info);
            }

            // restTimeStr is kept as raw text and is empty when the key is missing. The two counts
            // that follow go through int.Parse, so their keys are required.
            m_ConfGameData.restTimeStr = m_pConfReader.GetString("clubDiceOtherData", "restTime", string.Empty);
            m_ConfGameData.restRollCount = int.Parse(m_pConfReader.GetString("clubDiceOtherData", "restCount", string.Empty));
            m_ConfGameData.freeChangeTime = int.Parse(m_pConfReader.GetString("clubDiceOtherData", "freeChangeTime", string.Empty));
        }

        /// <summary>
        /// Mirrors ParseConfig for the tables loaded by LoadConfig2. It shares the same list
        /// references with data and always returns true.
        /// </summary>
        public static bool ParseConfig2(BY_ConfGameData data)
        {
            list_ClubRedPacketData = data.m_listClubRed;
            list_clubUpInfo = data.m_listClubUpLvInfo;
            list_clubDiceInfo = data.m_listClubDiceInfo;
            list_clubDiceCostInfo = data.m_listClubDiceCostInfo;
            restRollCount = data.restRollCount;
            restTimeStr = data.restTimeStr;
            freeChangeTime = data.freeChangeTime;
            return true;
        }


        /// <summary>
        /// Returns the stored list itself, as every getter here does. A caller that adds or removes
        /// items changes what every later lookup sees.
        /// </summary>
        public static List<FactionLvData> GetAllFactionLvData()
		{
			return list_factionData;
		}

		public static List<FactionFlagData> GetAllFactionFlagData()
		{
			return list_factionflagData;
		}

        public static List<ClubRedPacketData> GetAllClubRedInfo()
        {
            return list_ClubRedPacketData;
        }
        public static List<ClubUpLvInfo> GetAllClubUpLvInfo()
        {
            return list_clubUpInfo;
        }
        public static List<ClubDiceInfo> GetAllDiceInfo()
        {
            return list_clubDiceInfo;
        }
        public static List<ClubDiceCostInfo> GetAllDiceCostInfo()
        {
            return list_clubDiceCostInfo;
        }
        /// <summary>
        /// Linear scan that stops at the first row whose lv equals the argument. It returns null
        /// when none matches, which includes any call before ParseConfig.
        /// </summary>
        public static FactionLvData GetFactionDataByLv(int lv)
		{
			FactionLvData info = null;

			for(int i = 0 ; i < list_factionData.Count ; i ++)
			{
				if(list_factionData[i].lv == lv)
				{
					info = list_factionData[i];
					break;
				}
			}
			return info;
		}

        /// <summary>
        /// Returns the first row whose inclusive memNumMin..memNumMax range contains num. For
        /// example, with rows 1–10 and 11–20, num 10 selects the first row and num 11 the second.
        /// Returns null when no range contains num.
        /// </summary>
        public static ClubRedPacketData GetRedDataByNum(int num)
        {
            ClubRedPacketData info = null;

            for (int i = 0; i < list_ClubRedPacketData.Count; i++)
            {
                if (list_ClubRedPacketData[i].memNumMin <= num && list_ClubRedPacketData[i].memNumMax >= num)
                {
                    info = list_ClubRedPacketData[i];
                    break;
                }
            }
            return info;
        }
        /// <summary>
        /// Uses the same inclusive range test as GetRedDataByNum but has no break. When ranges
        /// overlap, the last matching row's redScale is returned, whereas GetRedDataByNum returns
        /// the first. Returns 0 when nothing matches.
        /// </summary>
        public static float GetYesScaleByNum(int num)
        {
            float scale = 0;
            for (int i = 0; i < list_ClubRedPacketData.Count; i++)
            {
                ClubRedPacketData info = list_ClubRedPacketData[i];
                if(info.memNumMax >= num && info.memNumMin <= num)
                {
                    scale = info.redScale;
                }
            }
            return scale;
        }

        /// <summary>
        /// Exact match on num. The first matching row wins, and the result is null when none
        /// matches.
        /// </summary>
        public static FactionFlagData GetFactionFlagByNum(int num)
		{
			FactionFlagData info = null;

			for(int i = 0 ; i < list_factionflagData.Count ; i ++)
			{
				if(list_factionflagData[i].num == num)
				{
					info = list_factionflagData[i];
					break;
				}
			}
			return info;
		}
        /// <summary>
        /// Exact match on countbefor, the first column of each upgrade row. Returns null when no
        /// row has that value.
        /// </summary>
        public static ClubUpLvInfo GetUpLvData(int countBefore)
        {
            ClubUpLvInfo info = null;

            for (int i = 0; i < list_clubUpInfo.Count; i++)
            {
                if (list_clubUpInfo[i].countbefor == countBefore)
                {
                    info = list_clubUpInfo[i];
                    break;
                }
            }
            return info;
        }

        /// <summary>
        /// Returns the second element of awardArr for the first row whose actCount equals num, so
        /// that row's award text must yield at least two values. Returns 0 when no row matches.
        /// </summary>
        public static int GetDiceAwadStrByNum(int num)
        {
            int award = 0;
            for (int i = 0; i < list_clubDiceInfo.Count; i++)
            {
                ClubDiceInfo info = list_clubDiceInfo[i];
                if (info.actCount == num)
                {
                    award =  info.awardArr[1];
                    break;
                }
            }
            return award;
        }
        /// <summary>
        /// Uses an inclusive min..max test with no break, so the last matching row decides. For
        /// example, rows 0–2 costing 0 and 3–5 costing 10 give 10 for changeCount 4. No match also
        /// returns 0, which cannot be told apart from a zero-cost row.
        /// </summary>
        public static int GetDiceCostByChangTime(int changeCount)
        {
            int cost = 0;
            for (int i = 0; i < list_clubDiceCostInfo.Count; i++)
            {
                ClubDiceCostInfo info = list_clubDiceCostInfo[i];
                if(changeCount >= info.min && changeCount <= info.max)
                {
                    cost = info.moneycost;
                }
            }
            return cost;
        }

    }
    [Serializable]
	public class FactionLvData
	{
		public int lv;
		public int adminCount;
		public int memberCount;
		public int totleGongXian;

		/// <summary>
		/// A null or empty list leaves every field at 0. Otherwise four columns are needed, and a
		/// shorter list throws ArgumentOutOfRangeException from the indexer.
		/// </summary>
		public void Init(List<string> list_Info)
		{
			if (list_Info == null || list_Info.Count <= 0){
				return;
			}

			this.lv = int.Parse(list_Info[0]);
			this.adminCount = int.Parse(list_Info[1]);
			this.memberCount = int.Parse(list_Info[2]);
			this.totleGongXian  = int.Parse(list_Info[3]); 
		}
	}

	[Serializable]
	public class FactionFlagData
	{
		public int num;
		public string icon_flag;

		/// <summary>
		/// Column 0 is the number matched by GetFactionFlagByNum. Column 1 is kept as raw text, and
		/// a single-column row throws.
		/// </summary>
		public void Init(List<string> list_Info)
		{
			if (list_Info == null || list_Info.Count <= 0){
				return;
			}

			this.num = int.Parse(list_Info[0]);
			this.icon_flag = list_Info[1];
		}
	}
    [Serializable]
    public class ClubRedPacketData
    {
        public int num;
        public int memNumMin;
        public int memNumMax;
        public float RedMax;
        public float RedMin;
        public float redScale;
        /// <summary>
        /// Needs six fields. Note the column order: max comes before min for the red amounts.
        /// float.Parse uses the invariant culture.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }

            this.num = int.Parse(list_Info[0]);
            this.memNumMin = int.Parse(list_Info[1]);
            this.memNumMax = int.Parse(list_Info[2]);
            this.RedMax = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
            this.RedMin = float.Parse(list_Info[4], System.Globalization.CultureInfo.InvariantCulture);
            this.redScale = float.Parse(list_Info[5], System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class ClubUpLvInfo
    {
        public int countbefor;
        public int upmemberCount;
        public int costCount;

        /// <summary>
        /// countbefor is the key GetUpLvData matches exactly. All three columns must be integers.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }

            this.countbefor = int.Parse(list_Info[0]);
            this.upmemberCount = int.Parse(list_Info[1]);
            this.costCount = int.Parse(list_Info[2]);
        }
    }
    [Serializable]
    public class ClubDiceInfo
    {
        public int actCount;
        public int[] awardArr;
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }

            this.actCount = int.Parse(list_Info[0]);
            // Column 1 is split into integers by Tools.splitStrToIntArr. GetDiceAwadStrByNum reads
            // index 1 of the result.
            this.awardArr = Tools.splitStrToIntArr(list_Info[1]);
        }
    }
    [Serializable]
    public class ClubDiceCostInfo
    {
        public int min;
        public int max;
        public int moneycost;

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }

            // min and max are inclusive bounds that GetDiceCostByChangTime compares with the
            // change count.
            this.min = int.Parse(list_Info[0]);
            this.max = int.Parse(list_Info[1]);
            this.moneycost = int.Parse(list_Info[2]);
        }
    }
}
