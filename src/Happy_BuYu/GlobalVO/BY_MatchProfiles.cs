/*
 * Keeps match configuration: rank awards, sign-up settings, rule text keys and the privilege bet
 * bonus. LoadConfig fills only the privilege from matchCof.xml; ParseConf copies the rank list and
 * takes the other three objects by reference from game data. The getters answer from these
 * statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Happy_BuYu.Data;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
	public class BY_MatchProfiles
	{
		 //Info.xml所有数据
        private static List<MatchAttribute> m_lisMatchAttribute = new List<MatchAttribute>();      //比赛名次奖励配置
		private static MatchConfAttribute m_matchConfAttribute = new MatchConfAttribute();
		private static MatchRule m_matchRule = new MatchRule();
		private static MatchPrivilege m_matchPrivilege = new MatchPrivilege();

        //读取配置文件----资源加载完成后再读资源管理并解析
        public static bool ParseConf(BY_ConfGameData data)
        {
            // The award list is rebuilt as this class's own list holding the same element objects,
            // while the three objects below are shared outright.
            m_lisMatchAttribute.Clear();
			for (int i = 0;i<data.m_lisMatchAttribute.Count;i++)
			{
				m_lisMatchAttribute.Add(data.m_lisMatchAttribute[i]);
			}

			m_matchConfAttribute = data.m_matchConfAttribute;
			m_matchRule = data.m_matchRule;
			m_matchPrivilege = data.m_matchPrivilege;

            return true;
		}

		/// <summary>
		/// Reads the match privilege (the bet bonus the forge panel shows) from matchCof.xml.
		/// </summary>
		public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
		{
			// Reads straight from disk under Application.dataPath; File.ReadAllText throws if the
			// file is missing.
			m_pConfReader.LoadStr(File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/matchCof.xml"));
			MatchPrivilege privilege = m_ConfGameData.m_matchPrivilege;
			// Each privilege key defaults to 0 when absent.
			privilege.m_iMinBetAdd = m_pConfReader.GetInt("privilege", "minBetAdd", 0);
			privilege.m_iPerBetAdd = m_pConfReader.GetInt("privilege", "perBetAdd", 0);
			privilege.m_iPerAdd = m_pConfReader.GetInt("privilege", "perAdd", 0);
			privilege.m_iMaxAdd = m_pConfReader.GetInt("privilege", "maxAdd", 0);
		}

		//是否是比赛开放房间
		public static bool GetIsOpenRoom(int iRoomID)
		{
			// ParseConf may have stored a null object from the data, in which case no room counts
			// as open.
			if(m_matchConfAttribute == null)
			{
				return false;
			}
			for(int i = 0;i<m_matchConfAttribute.m_lisOpenRoom.Count;i++)
			{
				if(m_matchConfAttribute.m_lisOpenRoom[i] == iRoomID)
				{
					return true;
				}
			}
			return false;
		}

		//根据名次获取相应的奖励属性
		public static MatchAttribute GetMatchAttrByOrder(int iOrder)
		{
			// First award with the rank wins; null when no award is configured for that rank.
			for (int i = 0; i < m_lisMatchAttribute.Count; i++)
			{
				if (m_lisMatchAttribute[i].m_iOrder == iOrder)
				{
					return m_lisMatchAttribute[i];
				}
			}

			return null;
		}

		//报名配置
		public static int GetMinBet()
		{
			// Unlike GetIsOpenRoom this has no null check, so it needs ParseConf to have stored a
			// non-null configuration.
			return m_matchConfAttribute.m_iMinBet;
		}

		//获取报名配置
		public static MatchConfAttribute GetMatchConf()
		{
			return m_matchConfAttribute;
		}

		//比赛规则
		public static MatchRule GetMatchRule()
		{
			return m_matchRule;
		}

		//比赛特权
		public static MatchPrivilege GetMatchPrivilege()
		{
			return m_matchPrivilege;
		}

    }
    //比赛名次奖励属性
	[Serializable]
	public class MatchAttribute
	{
		public int m_iOrder;			//排名
		public int m_iAwardType;		//奖励类型
		public string m_szAwardDescribe;		//描述
	}

	[Serializable]
	public class MatchConfAttribute
	{
		public int m_iMinBet;
		public int m_iMaxSignUpCount;
		public int m_iInitRedGemCost;
		public int m_iRedGemAddOnce;
		public int m_iMaxRedGemCost;
		public int m_iMaxShotNum;
		public int m_iRedGemAward;
		public string m_szOpenTime;
		public List<int> m_lisOpenRoom = new List<int>();
	}

	[Serializable]
	public class MatchRule
	{
		public string m_szSignRule;
		public string m_szMatchRule;
		public string m_szRankRule;
		public string m_szAwardRule;

		/// <summary>
		/// Rules are kept as text keys and localized on each get.
		/// </summary>
		public string GetSignRule()
		{
			return TextLib.GetText(m_szSignRule);
		}
		public string GetMatchRule()
		{
			return TextLib.GetText(m_szMatchRule);
		}
		public string GetRankRule()
		{
			return TextLib.GetText(m_szRankRule);
		}
		public string GetAwardRule()
		{
			return TextLib.GetText(m_szAwardRule);
		}
	}

	[Serializable]
	public class MatchPrivilege
	{
		public int m_iMinBetAdd;
		public int m_iPerBetAdd;
		public int m_iPerAdd;
		public int m_iMaxAdd;
	}
}
