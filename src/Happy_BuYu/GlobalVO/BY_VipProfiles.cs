/*
 * Keeps the VIP table as static state and converts between charge totals, VIP levels and VIP guns.
 * LoadConfig reads vipCof.xml rows into the config object, and ParseConfig then shares that list
 * here. GetVipLevel depends on the rows being in rising charge order. GetVipLevel and
 * GetIsMaxVipLev index the last row, so they throw on an empty table.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Utilities;
namespace Happy_BuYu.GlobalVO
{
    public class BY_VipProfiles
    {
        public BY_VipProfiles()
        {
        }

        public static List<VipAttribute> m_lisVipAttribute = new List<VipAttribute>();

        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_lisVipAttribute = data.m_listVipAttri;
            return true;
        }

        /// <summary>
        /// Finds the first row whose charge exceeds the input and returns that row's level minus
        /// one. With rows (0, 0), (1, 100) and (2, 500): 250 returns 1, exactly 500 returns 2, and
        /// 600 matches no row so the last level, 2, is returned.
        /// </summary>
        public static int GetVipLevel(int iChargeNum)
        {
            for (int i = 0; i < m_lisVipAttribute.Count; i++)
            {
                if (m_lisVipAttribute[i].iChargeNum > iChargeNum)
                {
                    return m_lisVipAttribute[i].iVipLevel - 1;
                }
            }
            return m_lisVipAttribute[m_lisVipAttribute.Count-1].iVipLevel;
        }

        public static int GetVipLevelByGun(int iGunID)
        {
            for (int i = 0; i < m_lisVipAttribute.Count; i++)
            {
                if (m_lisVipAttribute[i].iGunID == iGunID)
                {
                    return m_lisVipAttribute[i].iVipLevel;
                }
            }
            // Returns -1 when no level uses that gun.
            return -1;
        }

        public static int GetChargeNum(int iVipLevel)
        {
            for (int i = 0; i < m_lisVipAttribute.Count; i++)
            {
                if (m_lisVipAttribute[i].iVipLevel == iVipLevel)
                {
                    return m_lisVipAttribute[i].iChargeNum;
                }
            }
            // Returns -1 for a level that is not in the table.
            return -1;
        }

        public static int GetVipGunID(int iVipLevel)
        {
            for (int i = 0; i < m_lisVipAttribute.Count; i++)
            {
                if (m_lisVipAttribute[i].iVipLevel == iVipLevel)
                {
                    return m_lisVipAttribute[i].iGunID;
                }
            }
            // Returns -1 for a level that is not in the table.
            return -1;
        }

        public static bool GetIsMaxVipLev(int iVipLevel)
        {
            // Compares with the last row's level, so levels above the table also count as the
            // maximum.
            if (iVipLevel >= m_lisVipAttribute[m_lisVipAttribute.Count - 1].iVipLevel)
                return true;
            return false;
        }

        /// <summary>
        /// vipCof.xml: level, charge needed, VIP gun, skill, privilege text key, match text key; rows
        /// in rising charge.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            // Each row is indexed up to list[5], so it needs at least six fields; a non-numeric
            // number field makes int.Parse throw.
            foreach (List<string> list in ConfRows.Read(m_pConfReader, "vipCof.xml"))
            {
                VipAttribute vip = new VipAttribute();
                vip.iVipLevel = int.Parse(list[0]);
                vip.iChargeNum = int.Parse(list[1]);
                vip.iGunID = int.Parse(list[2]);
                vip.iSkillId = int.Parse(list[3]);
                vip.szPrivilegeDes = list[4];
                vip.szMatchScoreDes = list[5];
                m_ConfGameData.m_listVipAttri.Add(vip);
            }
        }
    }

    [Serializable]
    public class VipAttribute
    {
        public int iVipLevel;
        public int iChargeNum;
        public int iGunID;
        public int iSkillId;
        public string szPrivilegeDes;
        public string szMatchScoreDes;
        public VipAttribute()
        {

        }
        
    }
}
