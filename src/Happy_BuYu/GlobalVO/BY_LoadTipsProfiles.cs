/*
 * Stores loading-screen tip text keys read from tipsInfo.xml and returns one of them, localized,
 * either at random or at a forced index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Data;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
	public class BY_LoadTipsProfiles
	{
		     //Info.xml所有数据
        private static List<string> m_listTips = new List<string>();      //载入提示

        //读取配置文件----资源加载完成后再读资源管理并解析
        public static bool ParseConfig(BY_ConfGameData data)
        {
			// Takes the data's list by reference.
			m_listTips = data.m_listTips;
            return true;
        }

        /// <summary>
        /// 获取随机的载入提示
        /// </summary>
        public static string GetRandomTips(int forceIndex=-1)
        {
            if (m_listTips == null || m_listTips.Count < 1)
                return string.Empty;

            string sText = string.Empty;
            // Integer Random.Range excludes its upper bound, so the pick is 0 to Count-1.
            int iIndexRandom = UnityEngine.Random.Range(0, m_listTips.Count);
			
			// A forced index replaces the random pick; one outside the list yields an empty
			// string.
			if(forceIndex >= 0)
			{
				iIndexRandom = forceIndex;
			}
            if (iIndexRandom >= 0 && iIndexRandom < m_listTips.Count)
            {
                sText = m_listTips[iIndexRandom];
				// Entries are text keys, resolved through TextLib.
				sText = TextLib.GetText(sText);
            }
            return sText;
		}

		public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
		{
			string _path = string.Empty;

            _path = (System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/tipsInfo.xml"));
            m_pConfReader.LoadStr(_path);

			int index = 0;
			// Reads tips_1 up to tips_100 and stops at the first missing or empty key, so
			// numbering must be contiguous from 1.
			while (index < 100)
			{
				index = index + 1;
				
				string info_data = m_pConfReader.GetString("load_tips", string.Format("tips_{0}", index), string.Empty);
				if (info_data == null || info_data == string.Empty)
				{
					break;
				}
				m_ConfGameData.m_listTips.Add(info_data);
			}
		}
	}
}
