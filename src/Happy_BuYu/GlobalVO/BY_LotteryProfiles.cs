/*
 * Holds the turntable lottery tiers keyed by level and the kill-count rules for draws. LoadConfig
 * reads lotteryCof.xml into shared game data and ParseConf copies it into the statics here.
 * GetCurLotteryLev picks the highest tier whose gold requirement the current amount reaches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Data;
using Sdk;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class BY_LotteryProfiles
    {

        //Info.xml所有数据
		private static Dictionary<int, LotteryAttribute> m_dicLotteryAttri = new Dictionary<int, LotteryAttribute>();        //抽奖信息
		/// <summary>
		/// An own instance: ParseConf copies the four counts into it field by field instead of
		/// sharing the data's object.
		/// </summary>
		private static LotteryLevelAttribute m_tLotteryLevelAttri = new LotteryLevelAttribute();

        //读取配置文件----资源加载完成后再读资源管理并解析
        public static bool ParseConf(BY_ConfGameData data)
        {
            // Cleared so a second parse starts fresh; Add throws on a duplicate level.
            m_dicLotteryAttri.Clear();

            foreach (LotteryAttribute lot in data.m_lisLotteryAttri)
            {
                m_dicLotteryAttri.Add(lot.m_iLevl, lot);            
			}
			m_tLotteryLevelAttri.m_iFishNumNeedAdd = data.m_tLotteryLevelAttri.m_iFishNumNeedAdd;
			m_tLotteryLevelAttri.m_iFishNumNeedFirst = data.m_tLotteryLevelAttri.m_iFishNumNeedFirst;
			m_tLotteryLevelAttri.m_iFishNumNeedMax = data.m_tLotteryLevelAttri.m_iFishNumNeedMax;
			m_tLotteryLevelAttri.m_iFishNumNeedMin = data.m_tLotteryLevelAttri.m_iFishNumNeedMin;

            return true;
        }

        /// <summary>
        /// 获取指定等级抽奖配置
        /// </summary>
        /// <returns>The lottery attri.</returns>
        /// <param name="iLevl">level</param>
        public static LotteryAttribute GetLotteryAttri(int iLevl)
        {
            if (m_dicLotteryAttri.ContainsKey(iLevl))
            {
                return m_dicLotteryAttri[iLevl];
            }

            return null;
        }

        /// <summary>
        /// 根据当前炮弹数得到符合的配置等级
        /// </summary>
        /// <returns>The curr turntable level.</returns>
        /// <param name="iCurGoldNum">current amount.</param>
        public static int GetCurLotteryLev(int iCurGoldNum)
        {
            int iLotteryLev = -1;
            // Indexes the dictionary by position, so levels must be exactly 0 to Count-1 with
            // rising requirements, or the indexer throws KeyNotFoundException. With requirements
            // 100, 500 and 2000, an amount of 800 passes levels 0 and 1, stops at 2 and returns 1;
            // 50 returns -1.
            for (int i = 0; i < m_dicLotteryAttri.Count; i++)
            {
                if (iCurGoldNum >= m_dicLotteryAttri[i].m_iNeedGoldNum)
                {
                    iLotteryLev = i;
                }
                else
                {
                    break;
                }
            }

            return iLotteryLev;
        }
        /// <summary>
        /// 获取第一次抽奖需要击杀的鱼的数量
        /// </summary>
        public static int GetFirstAwardFishNeedNum()
        {
			
			// Count of kills before the first draw, from the [level] section.
			return m_tLotteryLevelAttri.m_iFishNumNeedFirst;
		}

        /// <summary>
        /// 指定等级抽奖需要击杀的鱼的数量
        /// </summary>
        public static int GetLevNeedGoldNum(int iLevel)
        {
            if (m_dicLotteryAttri.ContainsKey(iLevel))
            {
                return m_dicLotteryAttri[iLevel].m_iNeedGoldNum;
            }

            // 0 for a level with no tier.
            return 0;
        }

        /// <summary>
        /// lotteryCof.xml: [info] rows of level, kill gold needed, then the prize names, ids and
        /// counts as comma lists; [level] the fish counts a draw needs.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "lotteryCof.xml"))
            {
                LotteryAttribute lot = new LotteryAttribute();
                lot.m_iLevl = int.Parse(list[0]);
                lot.m_iNeedGoldNum = int.Parse(list[1]);
                // Columns 2 to 4 are comma lists whose entries line up by position: name, prop id
                // and count of each prize.
                lot.m_listPropsName.AddRange(Tools.splitStr(list[2], ",", false));
                lot.m_listPropsID.AddRange(Tools.splitStrToIntArr(list[3], ",", false));
                lot.m_listPropsNum.AddRange(Tools.splitStrToIntArr(list[4], ",", false));
                m_ConfGameData.m_lisLotteryAttri.Add(lot);
            }
            // Written into the data's existing object from the reader's current content; each key
            // falls back to 0 when absent.
            LotteryLevelAttribute lev = m_ConfGameData.m_tLotteryLevelAttri;
            lev.m_iFishNumNeedFirst = m_pConfReader.GetInt("level", "fishNumNeedFirst", 0);
            lev.m_iFishNumNeedMin = m_pConfReader.GetInt("level", "fishNumNeedMin", 0);
            lev.m_iFishNumNeedMax = m_pConfReader.GetInt("level", "fishNumNeedMax", 0);
            lev.m_iFishNumNeedAdd = m_pConfReader.GetInt("level", "fishNumNeedAdd", 0);
        }
    }

    //转盘属性
    [Serializable]
    public class LotteryAttribute
    {
        public int m_iLevl;                     //等级
        public int m_iNeedGoldNum;              //击杀金额数
        public List<string> m_listPropsName = new List<string>();//转盘显示道具名字列表
        public List<int> m_listPropsID = new List<int>();        //转盘奖励道具ID列表
        public List<int> m_listPropsNum = new List<int>();       //转盘道具数量

    }

	//转盘属性
	[Serializable]
	public class LotteryLevelAttribute
	{
		public int m_iFishNumNeedFirst; 		//第一次抽奖需要击杀的鱼的数量
		public int m_iFishNumNeedMin;			//之后抽奖最小需要击杀的鱼的数量
		public int m_iFishNumNeedMax;			//之后抽奖最大需要击杀的鱼的数量
		public int m_iFishNumNeedAdd;			//每次抽奖递增多少鱼的数量
	}
}
