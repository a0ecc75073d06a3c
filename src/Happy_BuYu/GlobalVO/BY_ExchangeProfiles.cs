/*
 * Exchange rows flow from exchangeCof.xml into shared game data through LoadConfig, and
 * ParseConfig then takes that list by reference so GetSysBuyAttri can find a row by goods id.
 * LoadConfig appends to the data's list without clearing it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Data;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class BY_ExchangeProfiles
    {
        //Info.xml所有数据
        private static List<SysExchangeAttribute> m_listSysExchangeAttri = new List<SysExchangeAttribute>();      //系统回收价格属性

        //读取配置文件----资源加载完成后再读资源管理并解析
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_listSysExchangeAttri = data.m_listSysExchangeAttri;
            return true;
        }

        //获取系统回收价格属性
        public static SysExchangeAttribute GetSysBuyAttri(int iGoodsID)
        {
            // Linear scan where the first row with the goods id wins; null comes back when none
            // matches or nothing was parsed.
            for (int i = 0; i < m_listSysExchangeAttri.Count; i++)
            {
                if (m_listSysExchangeAttri[i].m_iGoodsID == iGoodsID)
                {
                    return m_listSysExchangeAttri[i];
                }
            }

            return null;
        }

        /// <summary>
        /// exchangeCof.xml: goods id, coupon price, award group of one exchange.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "exchangeCof.xml"))
            {
                SysExchangeAttribute ex = new SysExchangeAttribute();
                // Each row needs three integer columns; a short row or non-numeric text makes the
                // indexer or int.Parse throw.
                ex.m_iGoodsID = int.Parse(list[0]);
                ex.m_iExPrice = int.Parse(list[1]);
                ex.m_iExGroupNum = int.Parse(list[2]);
                m_ConfGameData.m_listSysExchangeAttri.Add(ex);
            }
        }
    }


    //系统回收属性
    [Serializable]
    public class SysExchangeAttribute
    {
        public int m_iGoodsID;          //物品ID
        public int m_iExPrice;          //价格
        public int m_iExGroupNum;			//兑换一次奖励组
    }
}
