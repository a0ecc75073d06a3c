/*
 * Keeps fish attributes keyed by fish type plus the red-packet tax table. LoadConfig reads
 * fishCof.xml into shared game data, and ParseConf then builds the lookup from it, so loading must
 * come first. The getters fall back to 0, null or an empty value for an unknown type. Gold payouts
 * are derived here: GetFishGoldNum takes a tenth off payouts of 50 or more and, for red-packet
 * fish, a further percentage looked up in the tax table by the untaxed amount. FishAttribute
 * parses one tab-split row and TaxRedFishPercentData one row of amount and percent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Data;
using Happy_BuYu.Game;
using Utilities;
namespace Happy_BuYu.GlobalVO
{
    public class BY_FishProfiles
    {
        /// <summary>
        /// Values of FishAttribute.m_fishUseType that CheckIsSmallGameFish treats as small-game
        /// fish.
        /// </summary>
        public const int m_fishUseType_SmallGameFish_Guess = 3;
        public const int m_fishUseType_SmallGameFish_Box = 4;

        //Info.xml所有数据
        private static ConfFileReader m_pFileFishInfo = new ConfFileReader();
		/// <summary>
		/// Filled only by ParseConf, keyed by FishAttribute.m_iFishType.
		/// </summary>
		private static Dictionary<int, FishAttribute> m_dicFishAttri = new Dictionary<int, FishAttribute>();   //鱼属性 	//TYPE-属性

		/// <summary>
		/// Rows of amount and percent, searched by GetRedFishTaxPercentNum.
		/// </summary>
		private static List<TaxRedFishPercentData> list_TaxRedFishPercentData = new List<TaxRedFishPercentData>();

        //读取配置文件----资源加载完成后再读资源管理并解析
        public static bool ParseConf(BY_ConfGameData data)
        {
            // Cleared so a second parse starts fresh; Add throws ArgumentException if two rows
            // share a fish type.
            m_dicFishAttri.Clear();

            foreach (FishAttribute v in data.m_lisFishConfData)
            {
                m_dicFishAttri.Add(v.m_iFishType, v);            
            }
			// Taken by reference from the game data, not copied.
			list_TaxRedFishPercentData = data.m_listTaxRedFishPercentConData;

            return true;
        }

        /// <summary>
        /// Returns the live dictionary, so a caller that changes it changes every later lookup.
        /// </summary>
        public static Dictionary<int, FishAttribute> GetAllFishAttri()
        {
            return m_dicFishAttri;
        }

        //鱼的属性
        public static FishAttribute GetFishAttri(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                return m_dicFishAttri[iFishType];
            }
            return null;
        }

        //鱼奖赏金额
        public static int GetFishGoldNum(int iFishType)
        {
            // Worked cases: a normal fish worth 100 pays 100 - 10 = 90; a red-packet fish worth
            // 100 with a 20 percent table entry pays 100 - 10 - 20 = 70; a fish worth 40 is below
            // the threshold and pays 40 untaxed.
            int iGoldNum = 0;
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                iGoldNum = m_dicFishAttri[iFishType].m_iGoldNum;

                if (iGoldNum >= 50)
                {
                    //税收在这里计算
                    //红包鱼的税收直接纳入鱼配置表
                    if (BY_GameGlobalParam.IsRedPacketFish(iFishType))
                    {
                        // Multiplies before dividing, with integer truncation: 55 with 15 percent
                        // is 55 - 5 - 825/100 = 55 - 5 - 8 = 42. The table is keyed by the
                        // configured amount.
                        iGoldNum = iGoldNum - (iGoldNum / 10) - iGoldNum * GetRedFishTaxPercentNum(m_dicFishAttri[iFishType].m_iGoldNum) / 100;
                    }
                    else
                    {
                        //正常鱼
                        iGoldNum = iGoldNum - (iGoldNum / 10);
                    }
                }
            }

            return iGoldNum;
        }
        //鱼奖赏金额
		public static int GetFishGoldNumWithoutTax(int iFishType)
        {
            // Raw configured amount, with no threshold and no tax.
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                return m_dicFishAttri[iFishType].m_iGoldNum;
            }

            return 0;
        }

		/// <summary>
		/// Unlike GetFishGoldNum there is no 50 threshold and no tenth taken: only red-packet fish
		/// lose their table percentage, e.g. 100 at 20 percent gives 80, while a normal fish
		/// returns its full amount.
		/// </summary>
		public static int GetFishGoldNumWithoutTax_fishDeal(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                //红包鱼的税收直接纳入鱼配置表
				if (BY_GameGlobalParam.IsRedPacketFish(iFishType))
                {
					return m_dicFishAttri[iFishType].m_iGoldNum - m_dicFishAttri[iFishType].m_iGoldNum * GetRedFishTaxPercentNum(m_dicFishAttri[iFishType].m_iGoldNum) / 100;
                }
				else
				{
                	//正常鱼
					return m_dicFishAttri[iFishType].m_iGoldNum;
				}
            }

            return 0;
        }

        //鱼名
        public static string GetFishName(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                // The name is resolved through TextLib on every call, see
                // FishAttribute.GetFishName.
                return m_dicFishAttri[iFishType].GetFishName();
            }

            return string.Empty;
        }

        //获取鱼属性描述
        public static string GetFishProUseAllText()
        {
            string desc = string.Empty;

            // Names are joined with no separator, in the dictionary's enumeration order.
            foreach (KeyValuePair<int, FishAttribute> v in m_dicFishAttri)
            {
                desc += v.Value.GetFishName();
            }

            return desc;
        }

        //发射音效
        public static List<int> GetFishShot(int iFishType)
        {
            // Returns the attribute's own list, so changes by the caller stick; an unknown type
            // gets a new empty list.
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                return m_dicFishAttri[iFishType].m_listShot;
            }

            return new List<int>();
        }

        //渔网音效
        public static List<int> GetFishNet(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                return m_dicFishAttri[iFishType].m_listNet;
            }

            return new List<int>();
        }

        //鱼死亡音效
        public static string GetFishMusicDead(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                // Null both for an unknown type and for a fish whose config column was "0".
                return m_dicFishAttri[iFishType].m_iMusicDead;
            }

            return null;
        }

        //鱼技能音效
        public static List<int> GetFishMusicSkill(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
            {
                return m_dicFishAttri[iFishType].m_listMusicSkill;
            }

            return new List<int>();
        }
		//获取头像
		public static string GetFishHeadCodeByFishType(int iFishType)
		{
			// Empty both for an unknown type and for a config value of "0".
			if (m_dicFishAttri.ContainsKey(iFishType))
			{
				return m_dicFishAttri[iFishType].m_headCode;
			}
			
			return string.Empty;
		}

		public static string GetFishHeadCodeByFishType_zhuanpan(int iFishType)
		{
			if (m_dicFishAttri.ContainsKey(iFishType))
			{
				// Still null for a fish whose row had too few columns to set it.
				return m_dicFishAttri[iFishType].m_headCode_zhuanpan;
			}
			
			return string.Empty;
		}
		public static int GetFishUseType(int iFishType)
		{
			if (m_dicFishAttri.ContainsKey(iFishType))
			{
				// 0 for an unknown type, the same value the field uses for a normal fish.
				return m_dicFishAttri[iFishType].m_fishUseType;
			}
			return 0;
		}

		/// <summary>
		/// The lookup key is compared against the fish gold amount passed by callers, which the
		/// field holds. Returns 0 when nothing matches, which means no extra
		/// tax.
		/// </summary>
		public static int GetRedFishTaxPercentNum(int fishNum)
		{
			// First row whose amount matches wins; 0 means no red-packet tax.
			for(int i=0;i<list_TaxRedFishPercentData.Count;i++)
			{
				if(fishNum == list_TaxRedFishPercentData[i].fishNum)
				{
					return list_TaxRedFishPercentData[i].per;
				}
			}
			return 0;
		}

		public static float GetFishChuansong_Scale(int iFishType)
		{
			if (m_dicFishAttri.ContainsKey(iFishType))
			{
				// A known fish without the portal columns keeps its default of 1, but an unknown
				// type gives 0.
				return m_dicFishAttri[iFishType].chuansong_Scale;
			}
			return 0;
		}

		public static float GetFishChuansong_OffX(int iFishType)
		{
			if (m_dicFishAttri.ContainsKey(iFishType))
			{
				return m_dicFishAttri[iFishType].chuansong_OffX;
			}
			return 0;
		}

		/// <summary>
		/// Takes a use type, as returned by GetFishUseType, not a fish type.
		/// </summary>
		public static bool CheckIsSmallGameFish(int type){
			if (type == m_fishUseType_SmallGameFish_Guess ||type == m_fishUseType_SmallGameFish_Box) {
				return true;
			} 
			return false;
		}

		public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
		{
			string _path = string.Empty;
            // Reads the file straight from disk under Application.dataPath; File.ReadAllText
            // throws if it is missing.
            _path = (System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/fishCof.xml"));
            m_pConfReader.LoadStr(_path);
			int index = 0;
			// Probes keys index_1 through index_2000 in [info]; missing keys are skipped rather
			// than ending the loop, so numbering may have gaps.
			while (index < 2000)
			{
				index = index + 1;
				
				string info_data = m_pConfReader.GetString("info", string.Format("index_{0}", index), string.Empty);
				
				if (string.IsNullOrEmpty(info_data))
				{
					continue;
				}
				
				List<string> list_info_data = Sdk.Tools.SplitToStrArr(info_data, new char[] { '\t' });
				if (list_info_data == null)
				{
					continue;
				}
				
				FishAttribute data = new FishAttribute();
				// An empty split list leaves the object at its defaults, yet it is still added
				// below.
				data.InitByConfig(list_info_data);
				
				m_ConfGameData.m_lisFishConfData.Add(data);
			}
			
			index = 0;
			// Same probing for [taxredfishpercent], index_1 through index_50, gaps skipped.
			while (index < 50)
			{
				index = index + 1;

				string taxfishData = m_pConfReader.GetString("taxredfishpercent", string.Format("index_{0}", index), string.Empty);
				
				if (string.IsNullOrEmpty(taxfishData))
				{
					continue;
				}
				
				List<string> list_taxfish_data = Sdk.Tools.SplitToStrArr(taxfishData, new char[] { '\t' });
				if (list_taxfish_data == null)
				{
					continue;
				}
				
				TaxRedFishPercentData data = new TaxRedFishPercentData();
				data.Init(list_taxfish_data);
				
				m_ConfGameData.m_listTaxRedFishPercentConData.Add(data);
			}
		}
    }


    //鱼属性
    [Serializable]
    public class FishAttribute
	{
        public int m_iFishType;     //类型
        public int m_iGoldNum;      //金额
        private string m_iFishName;      //鱼名
        public string m_iMusicDead;      //死亡音效
		public int m_iLayer;		//鱼的深度层级
		public string m_iFishNameStrNum;      //鱼名
		public string m_headCode;	//头像
		public float chuansong_OffX;	//传送门修正位置

		public string m_headCode_zhuanpan;	//转盘头像
        
        public List<int> m_rateNoHitSpeak = new List<int>();    //语句1的触发几率
        private List<string> m_NotHitSpeakInfo = new List<string>(); //语句1对应的内容
        public List<int> m_rateHitSpeak = new List<int>();      //语句2的触发几率
        public List<int> m_rateDeadSpeak = new List<int>();     //语句3的触发几率
        public List<int> m_rateNormalSpeak = new List<int>();   //语句4的触发几率

        public List<int> m_listShot = new List<int>();      //发射音效
        public List<int> m_listNet = new List<int>();      //渔网音效
        public List<int> m_listMusicSkill = new List<int>();      //技能音效
        /// <summary>
        /// Default of 1, always overwritten from column 16 by InitByConfig.
        /// </summary>
        public int rotation = 1;
        
        public List<string> m_hitSpeakInfoStrNum = new List<string>();     //语句2对应的内容
        public List<string> m_deadSpeakInfoStrNum = new List<string>();    //语句3对应的内容        
        public List<string> m_NotHitSpeakInfoStrNum = new List<string>();   //语句1对应的内容
        public List<string> m_normalSpeakInfoStrNum = new List<string>();  //语句4对应的内容

		/// <summary>
		/// Default of 1, kept when a row has 20 or fewer columns.
		/// </summary>
		public float chuansong_Scale = 1f;         //传送门尺寸

		public int m_fishUseType;//m_fishUseType = 0,表示正常鱼（包括树等物）,1,线锁鱼 2,吸收鱼(灾祸类) 3，小游戏猜鱼，4，宝箱鱼

        public void InitByConfig(List<string> list_Info)
        {

            // A null or empty row returns before any field is set.
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
			}
			
			//-----------------------------基本配置-------------------------------------
            m_iFishType = int.Parse(list_Info[0]);
            m_iGoldNum = int.Parse(list_Info[1]);
            m_iFishName = list_Info[2];
            Sdk.ext<int>.ArrToList(Sdk.Tools.splitStrToIntArr(list_Info[3], "|", true), ref m_listShot);
            Sdk.ext<int>.ArrToList(Sdk.Tools.splitStrToIntArr(list_Info[4], "|", true), ref m_listNet);
            m_iMusicDead = list_Info[5].Equals("0") ? null : list_Info[5];
            Sdk.ext<int>.ArrToList(Sdk.Tools.splitStrToIntArr(list_Info[6], "|", true), ref m_listMusicSkill);
            m_iLayer = int.Parse(list_Info[7]);
			
			//-----------------------------语句相关-------------------------------------
            Sdk.ext<int>.ArrToList(Sdk.Tools.splitStrToIntArr(list_Info[8], "|", true), ref m_rateHitSpeak);
            
            Sdk.ext<int>.ArrToList(Sdk.Tools.splitStrToIntArr(list_Info[10], "|", true), ref m_rateNoHitSpeak);
            
            Sdk.ext<string>.ArrToList(Sdk.Tools.splitStr(list_Info[11], "|", true), ref m_NotHitSpeakInfo);
            
            Sdk.ext<int>.ArrToList(Sdk.Tools.splitStrToIntArr(list_Info[12], "|", true), ref m_rateDeadSpeak);
            Sdk.ext<int>.ArrToList(Sdk.Tools.splitStrToIntArr(list_Info[14], "|", true), ref m_rateNormalSpeak);

            Sdk.ext<string>.ArrToList(Sdk.Tools.splitStr(list_Info[9], "|", true), ref m_hitSpeakInfoStrNum);
            
            Sdk.ext<string>.ArrToList(Sdk.Tools.splitStr(list_Info[13], "|", true), ref m_deadSpeakInfoStrNum);
            
            Sdk.ext<string>.ArrToList(Sdk.Tools.splitStr(list_Info[15], "|", true), ref m_normalSpeakInfoStrNum);
			
			//-----------------------------其它配置-------------------------------------
            rotation = int.Parse(list_Info[16]);
            
            // Text key later resolved by GetFishName.
            m_iFishNameStrNum = list_Info[17];

            // "0" is stored as empty.
            m_headCode = list_Info[18].Equals("0") ? string.Empty : list_Info[18];

			//传送门配置
			if(list_Info.Count > 20) 
			{
				chuansong_Scale = float.Parse(list_Info[19], System.Globalization.CultureInfo.InvariantCulture);
				chuansong_OffX = float.Parse(list_Info[20], System.Globalization.CultureInfo.InvariantCulture);
			}
			if(list_Info.Count > 21)
			{
				m_headCode_zhuanpan = list_Info[21].Equals("0") ? string.Empty : list_Info[21];
			}
			if(list_Info.Count > 22)
			{
				m_fishUseType = int.Parse(list_Info[22]);
			}
        }

        /// <summary>
        /// Replaces the raw name from column 2 with localized text on each call.
        /// </summary>
        public string GetFishName()
        {
            m_iFishName = TextLib.GetText(m_iFishNameStrNum);
            return m_iFishName;
        }

        /// <summary>
        /// The index must lie within the list, or the indexer throws ArgumentOutOfRangeException;
        /// the same holds for the dead and normal variants.
        /// </summary>
        public string GetHitSpeakInfo(int index)
        {
            return TextLib.GetText(m_hitSpeakInfoStrNum[index]);
        }

        public string GetDeadSpeakInfo(int index)
        {
            return TextLib.GetText(m_deadSpeakInfoStrNum[index]);
        }

        public string GetNotHitSpeakInfo(int index)
        {
            return string.Empty;
        }

        public string GetNormalSpeakInfo(int index)
        {
            return TextLib.GetText(m_normalSpeakInfoStrNum[index]);
        }
    }

	[Serializable]
	public class TaxRedFishPercentData
	{
        public int fishNum;       //鱼的等级(目前是鱼的金额)
        public int per;       //税的百分比

       /// <summary>
       /// Needs at least two integer columns, amount then percent; an empty row leaves both at 0.
       /// </summary>
       public void Init(List<string> list_Info)
		{
			
			if (list_Info == null || list_Info.Count <= 0)
			{
				return;
			}
			
			//-----------------------------基本配置-------------------------------------
			fishNum = int.Parse(list_Info[0]);
			per = int.Parse(list_Info[1]);
			
		}
	}
}
