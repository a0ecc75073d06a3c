/*
 * Holds operations configuration such as first packages, month card, blue diamond tiers, login
 * awards and relief timing as public statics. LoadConfig fills only relief times, the first
 * package and the month card from their files; ParseConfig then points every static at the game
 * data's objects, so it must follow loading.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
	//运营配置(包括首充/月卡/续费等)
	public class BY_OperationProfiles
	{
		public static int m_iBlueDiamondRenewalCost;//购买蓝钻续费需求数
		public static int m_iFirstChargeLimitDays;//首充领取天限制
        
		//Info.xml所有数据
		public static List<int> m_lisContinousLoginAward = new List<int>();			//连续登录奖励
		public static List<PackageAttribute> m_lisFirstPackageAttri = new List<PackageAttribute>();  //首购礼包属性
		public static List<PackageAttribute> m_lisFirstChargeAttri = new List<PackageAttribute>();  //首充活动属性
		public static List<PackageAttribute> m_lisMonthCardAttri = new List<PackageAttribute>();	//月卡属性
		public static List<PackageAttribute> m_lisBlueDiamondNoviceAttri = new List<PackageAttribute>();	//购买蓝钻属性-新手
		public static List<PackageAttribute> m_lisBlueDiamondYearAttri = new List<PackageAttribute>();	//购买蓝钻属性-年费
		public static List<PackageAttribute> m_lisBlueDiamondLuxuryAttri = new List<PackageAttribute>();	//购买蓝钻属性-豪华
        public static List<PackageAttribute> m_lisBlueDiamondRenewalAttri = new List<PackageAttribute>();	//购买蓝钻属性-续费
		public static List<LevelPackAttribute> m_lisBlueDiamondDailyAttri = new List<LevelPackAttribute>();	//购买蓝钻属性-日赠
		public static List<LevelPackAttribute> m_lisBlueDiamondGrowAttri = new List<LevelPackAttribute>();	//购买蓝钻属性-基金
		public static List<int> m_lisReliefTimes = new List<int>();	//破产时间
		
		//读取配置文件----资源加载完成后再读资源管理并解析
		public static bool ParseConfig(BY_ConfGameData data)
		{
			// Every list is taken by reference, so changes through either side are seen by both.
			m_lisContinousLoginAward = data.m_lisContinousLoginAward;
			m_lisFirstPackageAttri = data.m_lisFirstPackageAttri;
			m_lisFirstChargeAttri = data.m_lisFirstChargeAttri;
			m_lisMonthCardAttri = data.m_lisMonthCardAttri;
			m_lisReliefTimes = data.m_lisReliefTimes;
			m_lisBlueDiamondNoviceAttri = data.m_lisBlueDiamondNoviceAttri;
			m_lisBlueDiamondYearAttri = data.m_lisBlueDiamondYearAttri;
			m_lisBlueDiamondLuxuryAttri = data.m_lisBlueDiamondLuxuryAttri;
			m_lisBlueDiamondDailyAttri = data.m_lisBlueDiamondDailyAttri;
			m_lisBlueDiamondGrowAttri = data.m_lisBlueDiamondGrowAttri;
            m_lisBlueDiamondRenewalAttri = data.m_lisBlueDiamondRenewalAttri;
			m_iBlueDiamondRenewalCost = data.m_iBlueDiamondRenewalCost;
			m_iFirstChargeLimitDays = data.m_iFirstChargeLimitDays;
			return true;
		}
		
        /// <summary>
        /// reliefCof.xml: the wait (seconds) before each relief claim, a row a claim in order;
        /// firstPackageCof.xml: a new player's first package, three goods a login day;
        /// monthCardCof.xml: the month card's daily goods (goods id, count a row).
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "reliefCof.xml"))
            {
                // Each row's column 0 is appended as a relief wait time, in claim order.
                m_ConfGameData.m_lisReliefTimes.Add(int.Parse(list[0]));
            }
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "firstPackageCof.xml"))
            {
                // Each row gives goods id in column 0 and count in column 1.
                m_ConfGameData.m_lisFirstPackageAttri.Add(new PackageAttribute { iPropID = int.Parse(list[0]), iPropNum = int.Parse(list[1]) });
            }
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "monthCardCof.xml"))
            {
                m_ConfGameData.m_lisMonthCardAttri.Add(new PackageAttribute { iPropID = int.Parse(list[0]), iPropNum = int.Parse(list[1]) });
            }
        }

        //历史救济金领取时间
        public static int GetReliefTimeIndex(int iReliefIndex)
        {
			// iReliefIndex counts from 1, and past the end it clamps to the last entry: with times
			// 60, 300 and 600, index 2 gives 300 and index 5 gives 600. It expects a non-empty
			// list and an index of at least 1, or the indexer throws.
			if(m_lisReliefTimes.Count <= iReliefIndex - 1)
			{
				return m_lisReliefTimes[m_lisReliefTimes.Count - 1];
			}
			return m_lisReliefTimes[iReliefIndex - 1];
        }
	}
	
	//物品属性
	[Serializable]
	public class PackageAttribute
	{
		public int iPropID;	//物品ID
		public int iPropNum;//物品数量
	}
	
	/// <summary>
	/// Pairs a tier with its goods list, the shape of the blue diamond daily and fund lists.
	/// </summary>
	[Serializable]
	public class LevelPackAttribute
	{
		public int iLevel;	//档次
		public List<PackageAttribute> listPackageAttri = new List<PackageAttribute>();
	}
}
