/*
 * Holds game-wide vigor, ticket and rate settings in static fields. LoadConfig reads
 * bigPrizeData.xml under the game's data path into a BY_ConfGameData record. ParseConfig then
 * copies that record into these statics, so LoadConfig must run first.
 */
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.Data;
using Sdk;
using Utilities;



namespace Happy_BuYu.Daily
{
    public class DailyData
    {
        private const string TAG = "DailyData ";

        public static int recoverMaxVigorValue;
        public static long recoverVigorTime;
        public static int maxVigorValue;
        public static long lastRecoverVigorTime;
        public static int buyNeedTicketNum;
        public static int buyGetVigourValue;
        public static int rank_get_ticket;
        public static int get_ticket_max;
        //默认弹头数
        public static int dailyGunTime;
        public static int dailyShotNum;



        public static byte updateGradeRate;
        public static int max_upgradeRate;
        public static bool ParseConfig(BY_ConfGameData data)
        {
            maxVigorValue = data.bigPrize_maxVigorValue;
            // The config value in minutes becomes milliseconds: 5 gives 300000.
            recoverVigorTime = data.bigPrize_recoverVigorTime * 60 * 1000;
            recoverMaxVigorValue = data.bigPrize_recoverMaxVigorValue;
            buyNeedTicketNum = data.daily_buyNeedTicketNum;
            buyGetVigourValue = data.daily_buyGetVigourValue;
            dailyGunTime = data.daily_dailyGunTime;

            updateGradeRate = data.updateGradeRate;
            max_upgradeRate = data.max_upgradeRate;

            //斗剑客拿奖
            rank_get_ticket = data.rank_get_ticket;
            get_ticket_max = data.get_ticket_max;
            // Returns true in every case; no value is checked here.
            return true;
        }
        public static void LoadConfig(ConfFileReader m_pConfReader
            , BY_ConfGameData m_ConfGameData)
        {
            string text = string.Empty;
            {
                // File.ReadAllText throws if the file is absent. Each key below goes through Parse
                // with string.Empty as its default, so a missing key throws FormatException and
                // every key is required.
                text = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/bigPrizeData.xml");
                m_pConfReader.LoadStr(text);
                m_ConfGameData.bigPrize_maxVigorValue = int.Parse(m_pConfReader.GetString("bigPrizeCof", "maxVigorValue", string.Empty));
                m_ConfGameData.bigPrize_recoverVigorTime = int.Parse(m_pConfReader.GetString("bigPrizeCof", "recoverVigorTime", string.Empty));
                // The recoverMaxVigorValue setting is read from the key recoverVigorValue.
                m_ConfGameData.bigPrize_recoverMaxVigorValue = int.Parse(m_pConfReader.GetString("bigPrizeCof", "recoverVigorValue", string.Empty));
                m_ConfGameData.daily_buyNeedTicketNum = int.Parse(m_pConfReader.GetString("bigPrizeCof", "buyNeedTicketNum", string.Empty));
                m_ConfGameData.daily_buyGetVigourValue = int.Parse(m_pConfReader.GetString("bigPrizeCof", "buyGetVigourValue", string.Empty));
                m_ConfGameData.daily_dailyGunTime = int.Parse(m_pConfReader.GetString("bigPrizeCof", "dailyGunTime", string.Empty));
                // UPGRADE_RATE is parsed as a byte, so any value outside 0 to 255 throws.
                m_ConfGameData.updateGradeRate = byte.Parse(m_pConfReader.GetString("bigPrizeCof", "UPGRADE_RATE", string.Empty));
                //更新倍率上限
                m_ConfGameData.max_upgradeRate = int.Parse(m_pConfReader.GetString("bigPrizeCof", "MAX_UPGRADE_RATE", string.Empty));
             
                //排名进入页面可领取
                m_ConfGameData.rank_get_ticket = int.Parse(m_pConfReader.GetString("bigPrizeCof", "rank_get_ticket", string.Empty));
                //每天领取上限
                m_ConfGameData.get_ticket_max = int.Parse(m_pConfReader.GetString("bigPrizeCof", "get_ticket_max", string.Empty));
            }
        }
    }
}
