using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class BY_SpecialGroundProfiles
    {
        private static List<SpecialGroundAttribute> m_dicSpecialGroundList = new List<SpecialGroundAttribute>();

        /// <summary>
        /// Keeps the parsed list by reference; lookups return the first entry with a matching ID,
        /// or null.
        /// </summary>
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
    }

    [System.Serializable]
    public class SpecialGroundAttribute
    {
        public int idNum;
        public string name;
        public string iconName;
        public string fishBgTexName;
        public string info;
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
