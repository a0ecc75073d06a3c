/*
 * Holds the VIP compensation gold table. LoadConfig reads vipSupplementGoldCof.xml through the
 * given reader, turns each tab-separated row into a VIPSupplementGold and appends it to the
 * game-data list. ParseConfig then points the static list at that same list, and the two lookups
 * search it by VIP level. Lookups made before ParseConfig see the initial empty list, so they
 * return 0 and false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Sdk;
using Utilities;

namespace Happy_BuYu.Data
{
    public class VIPSupplementGoldData
    {
        /// <summary>
        /// 补偿金币数据信息
        /// </summary>
        private static List<VIPSupplementGold> list_VIPSupplementGoldTipsData = new List<VIPSupplementGold>();
        /// <summary>
        /// 根据VIP等级获取补偿金币数量
        /// </summary>
        /// <param name="vipLv"></param>
        /// <returns></returns>
        public static int GetRankAwardDataByRank(int vipLv)
        {
            // Linear search in file order: the first row whose level matches wins. An unknown
            // level gives 0, the same result as a row that grants 0 gold, so GetIsSupplementGold
            // is what tells the two apart.
            for (int i = 0; i < list_VIPSupplementGoldTipsData.Count; i++)
            {
                if (list_VIPSupplementGoldTipsData[i].vipLv == vipLv)
                {
                    return list_VIPSupplementGoldTipsData[i].gold;
                }
            }
            return 0;
        }
        /// <summary>
        /// 是否VIP金币补偿
        /// </summary>
        /// <param name="vipLv"></param>
        /// <returns></returns>
        public static bool GetIsSupplementGold(int vipLv)
        {
            // True as soon as any row exists for the level, whatever its gold amount.
            for (int i = 0; i < list_VIPSupplementGoldTipsData.Count; i++)
            {
                if (list_VIPSupplementGoldTipsData[i].vipLv == vipLv)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>解析由文件读出来即在进游戏时就存于内存中的的配置信息</summary>
        /// <param name="data">存储配置数据的类</param>
        /// <returns></returns>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // Stores a reference to the game-data list rather than a copy, so rows that LoadConfig
            // appends later are also visible here.
            list_VIPSupplementGoldTipsData = data.m_ListVIPSupplementGoldTips;
            return true;
        }
        
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string xmlContent = string.Empty;
            //读取信息基类
            {
                xmlContent = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/vipSupplementGoldCof.xml");
                m_pConfReader.LoadStr(xmlContent);
                int i = 0;
                // Reads keys index_1 through index_100 of section "info". i is raised before the
                // read, so index_0 is never read. Empty or missing keys are skipped, so the
                // numbering may have gaps.
                while (i < 100)
                {
                    //N行
                    i++;
                    string temp = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
                    if (string.IsNullOrEmpty(temp))
                    {

                    }
                    else
                    {
                        List<string> list = Tools.SplitToStrArr(temp, '\t');
                        if (list == null) { continue; }
                        VIPSupplementGold param = new VIPSupplementGold();
                        param.Init(list);
                        // Rows are appended, so calling LoadConfig twice duplicates them; the
                        // lookups would then still return the first match.
                        m_ConfGameData.m_ListVIPSupplementGoldTips.Add(param);
                    }
                }
            }
        }
    }
    /// <summary>
    /// VIP补偿奖励信息类
    /// </summary>
    [Serializable]
    public class VIPSupplementGold
    {
        /// <summary>VIP等级</summary>
        public int vipLv;
        /// <summary>补偿金币数量</summary>
        public int gold;
        public VIPSupplementGold() { }
        /// <summary>
        /// 初始化VIP补偿奖励
        /// </summary>
        /// <param name="list_Info"></param>
        public void Init(List<string> list_Info)
        {
            // A null or empty row leaves both fields at 0.
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            // Column 0 is the level and column 1 the gold; a non-numeric value makes int.Parse
            // throw.
            vipLv = int.Parse(list_Info[0]);
            gold = int.Parse(list_Info[1]);
        }
    }
}
