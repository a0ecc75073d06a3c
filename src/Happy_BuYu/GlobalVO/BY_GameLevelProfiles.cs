/*
 * Turns the per-level experience list and rank-name list from game data into dictionaries keyed by
 * level, starting at 1. LoadConfig appends levelCof.xml rows to the data, and ParseConfig, which
 * must follow it, rebuilds both dictionaries from scratch.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Data;

namespace Happy_BuYu.GlobalVO
{
	public class BY_GameLevelProfiles
	{
        //Info.xml所有数据
        private static Dictionary<int, int> m_dicGameLevel = new Dictionary<int, int>();            //经验值等级对应经验值
        private static Dictionary<int, string> m_dicMilitaryRank = new Dictionary<int, string>();            //军衔名对应等级

        //读取配置文件----资源加载完成后再读资源管理并解析
        public static bool ParseConfig(BY_ConfGameData data)
        {
			m_dicGameLevel.Clear();
			for(int i = 0;i<data.m_lisPlayerLevelConf.Count;i++)
			{
				// List position 0 becomes level 1, so three rows give keys 1, 2 and 3.
				m_dicGameLevel.Add(i+1, data.m_lisPlayerLevelConf[i]);
			}
			
            m_dicMilitaryRank.Clear();
			for(int i = 0;i<data.m_lisMilitaryRankConf.Count;i++)
			{
				m_dicMilitaryRank.Add(i+1, data.m_lisMilitaryRankConf[i]);
			}
            return true;
        }

        /// <summary>
        /// levelCof.xml: the experience each level needs to go up to the next, a row a level from level 1.
        /// </summary>
        public static void LoadConfig(Utilities.ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "levelCof.xml"))
            {
                m_ConfGameData.m_lisPlayerLevelConf.Add(int.Parse(list[0]));
            }
        }

        //获取最大经验值等级
        public static int GetMaxGameLevel()
        {
            // Levels 1 to Count have an experience entry and the top level has none, so 3 rows
            // mean a maximum level of 4, for which GetUpExperience returns -1.
            return m_dicGameLevel.Count + 1;
        }

        //获取升级需要的当前等级对应的经验值
        public static int GetUpExperience(int iLevel)
        {
            if (m_dicGameLevel.ContainsKey(iLevel))
            {
                return m_dicGameLevel[iLevel];
            }

            // -1 marks a level with no entry: the top level, zero, negatives or anything beyond.
            return -1;
        }

        //获取军衔名
        public static string GetMilitaryRank(int iLevel)
        {
            if (m_dicMilitaryRank.ContainsKey(iLevel))
            {
                return m_dicMilitaryRank[iLevel];
            }

            // Empty when no rank name was configured for that level.
            return string.Empty;
        }
	}
}
