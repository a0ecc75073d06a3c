/*
 * Loads and indexes the engine-strengthen tables: level rows with their upgrade cost and added
 * value, and per-type display data. LoadConfig reads both sections of AO_StrengthenCof.xml into
 * BY_ConfGameData. ParseConfig then sorts the level rows into six lists, one per type from Type_1
 * to Type_6, keeping file order within each. The lookups go through those lists by type and level,
 * and each returns 0 or an empty string when nothing matches. Maximum level comes from the last
 * row of a type, so level rows must be listed in rising order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Happy_BuYu.Data;
using Sdk;
using Utilities;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 推进器强化 的数据配置
    /// </summary>
    public class AO_StrengthenDataConf
    {
        private static List<AO_StrengthenType> confDataArr_AO_StrengthenType = new List<AO_StrengthenType>();
        /// <summary>
        /// Indexed by type minus one, so Type_1 is [0] and Type_6 is [5]. A type with no rows
        /// leaves its slot null.
        /// </summary>
        private static List<AO_StrengthenData>[] confDataArr_AO_Strengthen;
        /// <summary>
        /// 加载解析配置数据
        /// </summary>
        /// <param name="data">来自ConfDataManage</param>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            confDataArr_AO_StrengthenType = data.confDataArr_AO_StrengthenType;
            // A new array on each call means reparsing rebuilds the groups instead of appending to
            // old ones.
            confDataArr_AO_Strengthen = new List<AO_StrengthenData>[6];
            for (int i = 0; i < data.confDataArr_AO_Strengthen.Count; i++)
            {
                AO_StrengthenData tempData = data.confDataArr_AO_Strengthen[i];
                // Each row's type must be from 1 to 6 to land inside the six slots.
                int type = (int)tempData.type - 1;
                if (confDataArr_AO_Strengthen[type] == null)
                {
                    confDataArr_AO_Strengthen[type] = new List<AO_StrengthenData>();
                }
                confDataArr_AO_Strengthen[type].Add(tempData);
            }
            return true;
        }

        public static AO_StrengthenType Get_AO_StrengthenType(AO_StrengthenData.Type_AO_Strengthen type)
        {
            for (int i = 0; i < confDataArr_AO_StrengthenType.Count; i++)
            {
                if (confDataArr_AO_StrengthenType[i].type == type)
                {
                    return confDataArr_AO_StrengthenType[i];
                }
            }
            // Returns null for an unknown type. The four name, note, icon and picture getters
            // below turn that null into an empty string.
            return null;
        }

        public static string GetName_AO_StrengthenType(AO_StrengthenData.Type_AO_Strengthen type)
        {
            AO_StrengthenType data = Get_AO_StrengthenType(type);
            if (data != null)
            {
                return data.name;
            }
            return string.Empty;
        }

        public static string GetNote_AO_StrengthenType(AO_StrengthenData.Type_AO_Strengthen type)
        {
            AO_StrengthenType data = Get_AO_StrengthenType(type);
            if (data != null)
            {
                return data.note;
            }
            return string.Empty;
        }

        public static string GetIconName_AO_StrengthenType(AO_StrengthenData.Type_AO_Strengthen type)
        {
            AO_StrengthenType data = Get_AO_StrengthenType(type);
            if (data != null)
            {
                return data.iconName;
            }
            return string.Empty;
        }

        public static string GetNamePic_AO_StrengthenType(AO_StrengthenData.Type_AO_Strengthen type)
        {
            AO_StrengthenType data = Get_AO_StrengthenType(type);
            if (data != null)
            {
                return data.namePic;
            }
            return string.Empty;
        }

        public static int GetNeed_AO_StrengthenLvUp(AO_StrengthenData.Type_AO_Strengthen type, int lv)
        {
            int iType = (int)type - 1;
            // This assumes ParseConfig has run and the type has at least one row. It returns 0
            // when no row has the given level, such as one past the maximum.
            List<AO_StrengthenData> list_Data = confDataArr_AO_Strengthen[iType];
            for (int i = 0; i < list_Data.Count; i++)
            {
                AO_StrengthenData data = list_Data[i];
                if (data.lv == lv)
                {
                    return data.need_LvUp;
                }
            }
            return 0;
        }

        public static float GetAddValue_AO_Strengthen(AO_StrengthenData.Type_AO_Strengthen type, int lv)
        {
            int iType = (int)type - 1;
            List<AO_StrengthenData> list_Data = confDataArr_AO_Strengthen[iType];
            for (int i = 0; i < list_Data.Count; i++)
            {
                AO_StrengthenData data = list_Data[i];
                if (data.lv == lv)
                {
                    return data.addValue;
                }
            }
            return 0;
        }

        public static int GetMaxLv_AO_Strengthen(AO_StrengthenData.Type_AO_Strengthen type)
        {
            int iType = (int)type - 1;
            List<AO_StrengthenData> list_Data = confDataArr_AO_Strengthen[iType];
            // Returns the lv of the type's last row in file order, not the largest lv found by
            // search.
            return list_Data[list_Data.Count - 1].lv;
        }

        /// <summary>
        /// 加载推进机强化 配置数据
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string str = string.Empty;
            str = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/AO_StrengthenCof.xml");
            m_pConfReader.LoadStr(str);
            // The level rows use keys index_1 to index_10000 in the info section, and the type
            // rows use index_1 to index_50 in typeInfo. Missing keys are skipped.
            for (int i = 0; i < 10000; i++)
            {
                string strTemp = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(strTemp))
                    continue;
                List<string> list_Info = Tools.SplitToStrArr(strTemp, '\t');
                if (list_Info == null) continue;
                AO_StrengthenData data = new AO_StrengthenData();
                data.Init(list_Info);
                m_ConfGameData.confDataArr_AO_Strengthen.Add(data);
            }
            for (int i = 0; i < 50; i++)
            {
                string strTemp = m_pConfReader.GetString("typeInfo", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(strTemp))
                    continue;
                List<string> list_Info = Tools.SplitToStrArr(strTemp, '\t');
                if (list_Info == null) continue;
                AO_StrengthenType data = new AO_StrengthenType();
                data.Init(list_Info);
                m_ConfGameData.confDataArr_AO_StrengthenType.Add(data);
            }
        }
    }

    /// <summary>
    /// 推进机强化 的类型数据
    /// </summary>
    [Serializable]
    public class AO_StrengthenType
    {
        public AO_StrengthenData.Type_AO_Strengthen type;
        public string name;
        public string note;
        public string iconName;   // 当前阶段对应的图标
        public string namePic;   // 当前阶段对应的名称图片

        public AO_StrengthenType()
            : base()
        { }

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;

            // Columns are type, name, note, icon name and name picture.
            type = (AO_StrengthenData.Type_AO_Strengthen)int.Parse(list_Info[0]);
            name = list_Info[1];
            note = list_Info[2];
            iconName = list_Info[3];
            namePic = list_Info[4];
        }
    }

    /// <summary>
    /// 推进机强化 的无类型数据
    /// </summary>
    [Serializable]
    public class AO_StrengthenData
    {
        /// <summary>
        /// Type_0 is never used as a slot, since ParseConfig maps type n to slot n - 1.
        /// </summary>
        public enum Type_AO_Strengthen
        {
            Type_0 = 0,
            Type_1 = 1,             // (推进机属性) 威力
            Type_2 = 2,             // (推进机属性) 破盾穿透力
            Type_3 = 3,             // (推进机属性) 爆破力
            Type_4 = 4,             // (推进机属性) 射速
            Type_5 = 5,             // (推进机属性) 分数
            Type_6 = 6,             // (推进机属性) 体力
        }
        public int lv;                  // 强化等级
        public Type_AO_Strengthen type;       // 推进器类型
        public int need_LvUp;         // 升级需要的数量
        /// <summary>
        /// The value added at this level, read by GetAddValue_AO_Strengthen.
        /// </summary>
        public float addValue;          // 对应威力、破盾穿透力、爆破力的增量

        public AO_StrengthenData()
            : base()
        { }

        /// <summary>
        /// Columns are level, type, upgrade cost and added value. The value is parsed with
        /// invariant culture so a '.' decimal works on any locale.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;

            lv = int.Parse(list_Info[0]);
            type = (Type_AO_Strengthen)int.Parse(list_Info[1]);
            need_LvUp = int.Parse(list_Info[2]);
            addValue = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
