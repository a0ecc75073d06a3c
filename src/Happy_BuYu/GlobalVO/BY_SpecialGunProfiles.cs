/*
 * Gives special gun records keyed by m_iGunType. LoadConfig examines keys index_1 to index_500 of
 * the "guninfo" section in specialGunInfo.xml, skips missing ones, and appends each tab-split row,
 * initialised by SpecialGunAttribute.Init, to BY_ConfGameData. ParseConfig then indexes that list
 * by gun type. Lookups return null, 0 or an empty string when nothing matches.
 */
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class BY_SpecialGunProfiles
    {
        public static Dictionary<int, SpecialGunAttribute> m_dicSpecialGunAttri = new Dictionary<int, SpecialGunAttribute>();
        public static List<int> m_lisShotModelType = new List<int>();

        /// <summary>
        /// Rebuilds the index from data.m_listSpecialGunAttri. A repeated gun type makes
        /// Dictionary.Add throw and leaves the index partly filled.
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_dicSpecialGunAttri.Clear();
            foreach (var gunAttri in data.m_listSpecialGunAttri)
            {
                m_dicSpecialGunAttri.Add(gunAttri.m_iGunType, gunAttri);
            }
            return true;
        }

        public static SpecialGunAttribute GetEquipmentBaseAtt(int iEquipmentID)
        {
            if (m_dicSpecialGunAttri.ContainsKey(iEquipmentID))
            {
                return m_dicSpecialGunAttri[iEquipmentID];
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup by a linear scan: returns the gun type of the first entry, in dictionary
        /// enumeration order, whose shotBodyType equals the argument. Returns 0 when nothing
        /// matches.
        /// </summary>
        public static int GetShotBodyType(byte shotBodyType)
        {
            foreach (var pair in m_dicSpecialGunAttri)
            {
                var m_attr = pair.Value;
                if (m_attr.shotBodyType == shotBodyType)
                {
                    return m_attr.m_iGunType;
                }
            }
            return 0;
        }

        public static string GetName_IconName(int num)
        {
            if (m_dicSpecialGunAttri.ContainsKey(num))
            {
                return m_dicSpecialGunAttri[num].name_IconName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the file under Application.dataPath with System.IO.File, so a missing file throws.
        /// Results are appended without clearing the list, so loading twice would give duplicate
        /// gun types that make ParseConfig throw.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string fileStr = string.Empty;
            fileStr = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/specialGunInfo.xml");
            m_pConfReader.LoadStr(fileStr);
            int index = 0;
            while (true)
            {
                index++;
                if (index > 500)
                {
                    break;
                }
                string tmpStr = m_pConfReader.GetString("guninfo", string.Format("index_{0}", index), string.Empty);
                if (string.IsNullOrEmpty(tmpStr))
                {
                    continue;
                }
                List<string> list = Tools.SplitToStrArr(tmpStr, '\t');
                if (null == list)
                {
                    continue;
                }
                SpecialGunAttribute equipment = new SpecialGunAttribute();
                equipment.Init(list);

                m_ConfGameData.m_listSpecialGunAttri.Add(equipment);
            }
        }
    }
}
