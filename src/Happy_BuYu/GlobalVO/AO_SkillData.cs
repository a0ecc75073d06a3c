/*
 * Holds the skill definitions and their per-level cooldown table. LoadConfig reads AO_SkillCof.xml
 * into BY_ConfGameData. ParseConfig then resets every skill to level 1, binds the first four rows
 * to AO_Param's frozen, lock, violent and more skill slots, and derives the maximum level.
 * Cooldowns are looked up by level and skill num in the info rows, and AO_Skill's own time and
 * upgrade methods go through that lookup.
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
    /// 技能等级配置文件（技能1  技能2  技能3  技能4） ConfDataManage.confDataArr_AO_SkillInfo
    /// </summary>
    public class AO_SkillData
    {
        /// <summary>
        /// 技能（技能1  技能2  技能3  技能4）
        /// </summary>
        public static List<AO_Skill> m_listAO_SkillAttri = new List<AO_Skill>();

        /// <summary>
        /// Cooldown rows, one per skill type and level, scanned by GetTimeByLvType.
        /// </summary>
        private static List<AO_SkillInfo> confDataArr_AO_SkillInfo = new List<AO_SkillInfo>();

        /// <summary>
        /// 技能的最大等级
        /// </summary>
        public static int skillMaxLv;

        /// <summary>
        /// 加载解析配置数据
        /// </summary>
        /// <param name="data">来自ConfDataManage</param>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // curLv is not stored in the file, so each parse starts every skill at level 1.
            m_listAO_SkillAttri = data.m_listAO_SkillAttri;
            for (int i = 0; i < m_listAO_SkillAttri.Count; i++)
            {
                m_listAO_SkillAttri[i].curLv = 1;
            }
            // The skill slots are bound by position, which follows the order of key numbers in the
            // skill section. There must be at least four rows or this throws.
            AO_Param.skill_frozen = m_listAO_SkillAttri[0];
            AO_Param.skill_lock = m_listAO_SkillAttri[1];
            AO_Param.skill_violent = m_listAO_SkillAttri[2];
            AO_Param.skill_more = m_listAO_SkillAttri[3];
            confDataArr_AO_SkillInfo = data.confDataArr_AO_SkillInfo;

            // This assumes each of the four skill types has the same number of level rows. For
            // example, 40 info rows give a maximum level of 10.
            skillMaxLv = confDataArr_AO_SkillInfo.Count / 4;

            return true;
        }

        /// <summary>
        /// 加载并解析配置数据
        /// </summary>
        /// <param name="m_ConfGameData">来自ConfDataManage</param>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string str = string.Empty;
            str = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/AO_SkillCof.xml");
            m_pConfReader.LoadStr( str );

            // Keys in the skill section are plain numbers "1" to "50", while the info section uses
            // "index_1" to "index_5000". Missing keys are skipped in both.
            for (int i = 0; i < 50; i++)
            {
                string strTemp = m_pConfReader.GetString("skill", (i + 1).ToString(), string.Empty);
                if (string.IsNullOrEmpty(strTemp))
                    continue;
                List<string> list_Info = Tools.SplitToStrArr(strTemp, '\t');
                if (list_Info == null) continue;
                AO_Skill SkillData = new AO_Skill();
                SkillData.Init(list_Info);
                m_ConfGameData.m_listAO_SkillAttri.Add(SkillData);
            }

            for (int i = 0; i < 5000; i++)
            {
                string strTemp = m_pConfReader.GetString("info", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(strTemp))
                    continue;
                List<string> list_Info = Tools.SplitToStrArr(strTemp, '\t');
                if (list_Info == null) continue;
                AO_SkillInfo data = new AO_SkillInfo();
                data.Init(list_Info);
                m_ConfGameData.confDataArr_AO_SkillInfo.Add(data);
            }
        }

        /// <summary>
        /// 获取对应技能类型（实际上就是 技能1  技能2  技能3  技能4）和对应技能等级下的冷却时间
        /// </summary>
        /// <param name="lv">技能等级</param>
        /// <param name="type">技能类型</param>
        /// <returns></returns>
        public static int GetTimeByLvType(int lv, int type)
        {
            // Returns the time of the first row whose level and type both match. It returns -1
            // when none match, for example when asking for the level above the last configured
            // one.
            for (int i = 0; i < confDataArr_AO_SkillInfo.Count; i++)
            {
                if (confDataArr_AO_SkillInfo[i].lv == lv && confDataArr_AO_SkillInfo[i].type == type)
                {
                    return confDataArr_AO_SkillInfo[i].time;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// 技能配置文件数据
    /// </summary>
    [Serializable]
    public class AO_Skill
    {
        /// <summary>
        /// The skill's type, matched against AO_SkillInfo.type in the cooldown lookup.
        /// </summary>
        public int num;
        public string name;
        public int anger;
        /// <summary>
        /// Laid out as [kind, level number]: kind 0 means no condition and kind 1 means a level
        /// must be cleared.
        /// </summary>
        public int[] openConditionArr;
        public string note;

        // 当前等级
        public int curLv;

        public AO_Skill()
            : base()
        { }

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;

            num = int.Parse(list_Info[0]);
            name = list_Info[1];
            anger = int.Parse(list_Info[2]);
            openConditionArr = Tools.splitStrToIntArr(list_Info[3], ",", false);
            note = list_Info[4];
        }

        public string GetOpenConditionStr()
        {
            // Returns null when the skill is open. For example, [1,5] with passMaxCustomNum 3
            // gives the unlock text for level 5, and passMaxCustomNum 5 gives null. Any kind other
            // than 0 or 1 also returns the text.
            if (openConditionArr[0] == 0)
            {
                return null;
            }
            else if (openConditionArr[0] == 1)
            {
                if (openConditionArr[1] <= AO_Param.passMaxCustomNum)
                {
                    return null;
                }
            }
            return "通关第"+ openConditionArr[1] + "关后解锁";
        }

        /// <summary>
        /// 获取技能当前等级冷却时间
        /// </summary>
        /// <returns></returns>
        public int GetCurTime()
        {
            return AO_SkillData.GetTimeByLvType(this.curLv, this.num);
        }
        /// <summary>
        /// 获取技能下一等级冷却时间
        /// </summary>
        /// <returns></returns>
        public int GetNextTime()
        {
            return AO_SkillData.GetTimeByLvType(this.curLv + 1, this.num);
        }
        public float GetFloatCurTime()
        {
            // The table holds milliseconds, so 15000 becomes 15f. A missing row's -1 becomes
            // -0.001f.
            float time = AO_SkillData.GetTimeByLvType(this.curLv, this.num);
            return time / 1000;
        }
        /// <summary>
        /// 技能升级
        /// </summary>
        /// <param name="addLv"></param>
        public void UpgradeLv(int addLv)
        {
            // The level is not clamped to skillMaxLv, so once curLv is past the last configured
            // level the time getters return -1.
            this.curLv += addLv;
        }
    }

    /// <summary>
    /// 技能冷却时间配置文件数据
    /// </summary>
    [Serializable]
    public class AO_SkillInfo
    {
        public int lv;                // 等级
        public int type;              // 技能类型
        public int time;          // 冷却时间(单位毫秒)

        public AO_SkillInfo()
            : base()
        { }

        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;

            lv = int.Parse(list_Info[0]);
            type = int.Parse(list_Info[1]);
            time = int.Parse(list_Info[2]);
        }
    }
}
