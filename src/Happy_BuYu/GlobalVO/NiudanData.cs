using System;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// The capsule machine's event prizes, one list per sign-in platform (QQ 1, WeChat 2), and each
    /// platform's event window taken from its first row.
    /// </summary>
    public class NiudanData
    {
        private static List<NiudanInfoData> m_listQQ = new List<NiudanInfoData>();
        private static List<NiudanInfoData> m_listWX = new List<NiudanInfoData>();

        public static string activeQQOpenTime = string.Empty;
        public static string activeQQEndTime = string.Empty;
        public static string activeWXOpenTime = string.Empty;
        public static string activeWXEndTime = string.Empty;

        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_listQQ.Clear();
            m_listWX.Clear();
            foreach (NiudanInfoData info in data.m_ActivelistNiudan)
            {
                List<NiudanInfoData> list = info.platform == (int)PayPfDefine.QQ ? m_listQQ : m_listWX;
                if (list.Count == 0)
                {
                    if (list == m_listQQ)
                    {
                        activeQQOpenTime = info.openTime;
                        activeQQEndTime = info.endTime;
                    }
                    else
                    {
                        activeWXOpenTime = info.openTime;
                        activeWXEndTime = info.endTime;
                    }
                }
                list.Add(info);
            }
            return true;
        }

        public static List<NiudanInfoData> GetAllQQNiudanInfoData()
        {
            return m_listQQ;
        }

        public static List<NiudanInfoData> GetAllWXNiudanInfoData()
        {
            return m_listWX;
        }

        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "niudanActiveCof.xml"))
            {
                NiudanInfoData info = new NiudanInfoData();
                info.Init(list);
                m_ConfGameData.m_ActivelistNiudan.Add(info);
            }
        }
    }

    /// <summary>
    /// One event prize: awardCount holds "prize number-id,count|id,count", the part after "-" being
    /// the goods given.
    /// </summary>
    [Serializable]
    public class NiudanInfoData
    {
        public int platform;            // 1 QQ, 2 微信
        public string openTime;         // 活动开始 yyyy-MM-dd HH:mm:ss
        public string endTime;          // 活动结束
        public string awardName;        // 奖品名字
        public int awardNum;            // 奖品份数
        public string awardIcon;        // 奖品图片
        public string awardCount;       // 奖品内容

        public void Init(List<string> list_Info)
        {
            platform = int.Parse(list_Info[0]);
            openTime = list_Info[1];
            endTime = list_Info[2];
            awardName = list_Info[3];
            awardNum = int.Parse(list_Info[4]);
            awardIcon = list_Info[5];
            awardCount = list_Info[6];
        }
    }

    /// <summary>
    /// Capsule machine modes (lucky-coin machine, event machine) and the coin draws (one, all).
    /// </summary>
    public enum DrawType
    {
        Type_FastCoin = 0,
        Type_Acitive = 1,
        Type_CoinOne = 2,
        Type_CoinAll = 3,
    }
}
