/*
 * Gives special ground records by ID. LoadConfig turns each row of the "groundinfo" section of
 * specialGroundInfo.xml, as yielded by ConfRows.Read, into a SpecialGroundAttribute and appends it
 * to BY_ConfGameData. ParseConfig stores a reference to that list. GetGroundBaseAtt searches it in
 * order and returns the first match or null.
 */
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class BY_SpecialGroundProfiles
    {
        private static List<SpecialGroundAttribute> m_dicSpecialGroundList = new List<SpecialGroundAttribute>();

        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_dicSpecialGroundList = data.m_listSpecialGroundAttri;
            return true;
        }

        public static SpecialGroundAttribute GetGroundBaseAtt(int iGroundID)
        {
            for (int i = 0; i < m_dicSpecialGroundList.Count; i++)
            {
                if (m_dicSpecialGroundList[i].idNum == iGroundID)
                {
                    return m_dicSpecialGroundList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// specialGroundInfo.xml [groundinfo]: id, name key, icon, fish-scene texture, description key.
        /// </summary>
        public static void LoadConfig(Utilities.ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            // Every yielded row must have at least five columns. Column 0 goes through int.Parse,
            // which throws on non-numeric text. The list is appended to without being cleared.
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "specialGroundInfo.xml", "groundinfo"))
            {
                SpecialGroundAttribute ground = new SpecialGroundAttribute();
                ground.idNum = int.Parse(list[0]);
                ground.name = list[1];
                ground.iconName = list[2];
                ground.fishBgTexName = list[3];
                ground.info = list[4];
                m_ConfGameData.m_listSpecialGroundAttri.Add(ground);
            }
        }
    }

    [System.Serializable]
    public class SpecialGroundAttribute
    {
        public int idNum;
        public string name;
        public string iconName;
        public string fishBgTexName;
        public string info;
        /// <summary>
        /// name and info hold text keys. These two methods resolve them through TextLib at call
        /// time.
        /// </summary>
        public string GetName()
        {
            return TextLib.GetText(name);
        }
        public string GetInfo()
        {
            return TextLib.GetText(info);
        }
    }
}
