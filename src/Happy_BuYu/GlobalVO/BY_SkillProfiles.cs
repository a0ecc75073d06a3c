/*
 * Looks up active and passive skill records by their m_iSkillType. ParseConfig fills two separate
 * dictionaries from the active and passive lists in BY_ConfGameData. The getters return null for
 * types that are not loaded. The enums name skill type values but are not used by the lookups
 * here.
 */
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class BY_SkillProfiles
    {
        public enum ActiveSkill
        {
            SKILL_TWO_SHOT = 104, //穿透三连
            SKILL_THREE_SHOT = 105, //神盾锁链
            SKILL_VIOLENT_ONE = 106,
            SKILL_VIOLENT_TWO = 107,
        }

        public enum PassiveSkill
        {
            SKILL_IMMUNITY = 200,//免疫
            SKILL_REBOUND_ADD_SPEED = 201,//后坐力提升   发射子弹 或  碰壁时，随即加速的概率 跟  度发射子弹
            SKILL_ADD_MAX_BLOOD = 202,//提升生命上限
            SKILL_ADD_POWER_TIME = 203,//提升蓄力
        }

        private static Dictionary<int, ActiveSkillAttribute> m_dicActiveSkillAttri = new Dictionary<int, ActiveSkillAttribute>();
        private static Dictionary<int, PassiveSkillAttribute> m_dicPassiveSkillAttri = new Dictionary<int, PassiveSkillAttribute>();

        /// <summary>
        /// Each dictionary is cleared just before it is filled. If a duplicate active skill type
        /// makes Add throw, the passive dictionary still holds its previous contents.
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_dicActiveSkillAttri.Clear();
            foreach (var activeSkill in data.m_listActiveSkillAttri)
            {
                m_dicActiveSkillAttri.Add(activeSkill.m_iSkillType, activeSkill);
            }
            m_dicPassiveSkillAttri.Clear();
            foreach (var passiveSkill in data.m_listPassiveSkillAttri)
            {
                m_dicPassiveSkillAttri.Add(passiveSkill.m_iSkillType, passiveSkill);
            }
            return true;
        }

        /// <summary>
        /// Looks only in the passive dictionary, so an active skill type returns null here.
        /// GetActiveSkillAttri is the mirror case.
        /// </summary>
        public static PassiveSkillAttribute GetPassiveSkillAttri(int iSkillType)
        {
            if (m_dicPassiveSkillAttri.ContainsKey(iSkillType))
            {
                return m_dicPassiveSkillAttri[iSkillType];
            }
            return null;
        }

        public static ActiveSkillAttribute GetActiveSkillAttri(int iSkillType)
        {
            if (m_dicActiveSkillAttri.ContainsKey(iSkillType))
            {
                return m_dicActiveSkillAttri[iSkillType];
            }
            return null;
        }
    }

    [System.Serializable]
    public class ActiveSkillAttribute
    {
        public int m_iSkillType;
        public string m_strSkillName;
        public int m_iCdTime;
        public int m_iPrice;
        public List<string> m_listDes = new List<string>();
        public List<string> m_listEff = new List<string>();
    }

    [System.Serializable]
    public class PassiveSkillAttribute
    {
        public int m_iSkillType;
        public string m_strSkillName;
        public List<int> m_listAddMaxHp = new List<int>();
        public List<int> m_listAddSkillTime = new List<int>();
        public List<int> m_listShotReboundAddSpeed = new List<int>();
        public List<int> m_listAddImmuneRate = new List<int>();
        public List<string> m_listDes = new List<string>();
        public List<string> m_listEff = new List<string>();
    }
}
