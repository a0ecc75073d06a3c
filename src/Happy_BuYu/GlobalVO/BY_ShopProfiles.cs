/*
 * Gives purchase settings by goods ID. LoadConfig parses up to 100 shopCof.xml rows into
 * SysBuyAttribute objects appended to BY_ConfGameData. ParseConfig then stores a reference to that
 * list, so later changes to it are visible here. GetSysBuyAttri searches the list in order.
 */
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class BY_ShopProfiles
    {
        public enum GOODS_TYPE
        {
            PROP_TYPE = 1,
            EQUIPMENT_TYPE = 2,
        }

        private static List<SysBuyAttribute> m_listSysBuyAttri = new List<SysBuyAttribute>();

        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_listSysBuyAttri = data.m_listSysBuyAttri;
            return true;
        }

        /// <summary>
        /// Linear search returning the first entry with a matching goods ID. With duplicate IDs,
        /// later entries are unreachable. Returns null when nothing matches.
        /// </summary>
        public static SysBuyAttribute GetSysBuyAttri(int iGoodsID)
        {
            for (int i = 0; i < m_listSysBuyAttri.Count; i++)
            {
                if (m_listSysBuyAttri[i].m_iGoodsID == iGoodsID)
                {
                    return m_listSysBuyAttri[i];
                }
            }
            return null;
        }


        /// <summary>
        /// Examines keys index_1 to index_100 of the "info" section in shopCof.xml and skips
        /// missing ones. Each tab-split row is appended, and earlier contents of the list are kept.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string fileStr = string.Empty;
            fileStr = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/shopCof.xml");
            m_pConfReader.LoadStr(fileStr);
            int index = 0;
            while (true)
            {
                index++;
                if (index > 100)
                {
                    break;
                }
                string tmpStr = m_pConfReader.GetString("info", string.Format("index_{0}", index), string.Empty);
                if (string.IsNullOrEmpty(tmpStr))
                {
                    continue;
                }
                List<string> list = Tools.SplitToStrArr(tmpStr, '\t');
                if (null == list)
                {
                    continue;
                }
                SysBuyAttribute sysBuyCof = new SysBuyAttribute();
                sysBuyCof.InitByConfig(list);

                m_ConfGameData.m_listSysBuyAttri.Add(sysBuyCof);
            }
        }
    }

    [System.Serializable]
    public class SysSellAttribute
    {
        public int m_iGoodsType;
        public int m_iGoodsID;
        public int m_iPriceType;
        public int m_iSellPrice;
        public int m_iSellGroupNum;
        public bool m_bSpe;
        public string m_szStartTime;
        public string m_szEndTime;
    }

    [System.Serializable]
    public class SysBuyAttribute
    {
        public int m_iGoodsID;
        public int m_iBuyPrice;
        public int m_iBuyGroupNum;

        /// <summary>
        /// Reads only columns 0 to 2, so a row needs at least three columns and any extra columns
        /// are ignored. int.Parse throws on non-numeric values.
        /// </summary>
        public void InitByConfig(List<string> list_Info)
        {
            if (null == list_Info || list_Info.Count <= 0)
            {
                return;
            }
            m_iGoodsID = int.Parse(list_Info[0]);
            m_iBuyPrice = int.Parse(list_Info[1]);
            m_iBuyGroupNum = int.Parse(list_Info[2]);
        }
    }
}
