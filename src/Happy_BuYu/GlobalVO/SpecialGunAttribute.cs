/*
 * Describes one special gun built from a config row. Init maps fixed column positions into the
 * fields and splits the active skill id and active skill level columns on "|". GetName and GetInfo
 * resolve the stored text keys through TextLib.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.Data;

namespace Happy_BuYu.GlobalVO
{
    [Serializable]
    public class SpecialGunAttribute
    {
        //射击枪型
        public int       m_iGunType;
        //枪型
        public string    m_szName;
        //icon
        public string    iconName;
        //星级
        public int      m_iGunStar;
        //名字icon
        public string   name_IconName; 
        public int m_iUnknownNum;
        //描述
        public string m_szGunDes;
        //枪技能描述
        public string   m_szGunDetail;
        public List<int> m_listActiveSkill = new List<int>();
        public List<int> m_listActiveSkillLevel = new List<int>();
        public List<int> m_listPassiveSkill = new List<int>();
        public List<int> m_listPassiveSkillLevel = new List<int>();
        //开炮方式, 1是持续按下才开炮，2是点击开炮
        public byte shotBodyType;
        //显示状态， 0隐藏，1显示
        public byte showState;

        public SpecialGunAttribute()
        {

        }

        /// <summary>
        /// Expects at least nine columns. A tenth column sets showState; without it showState stays
        /// 0, which means hidden.
        /// </summary>
        public void Init(List<string> list_StrArr)
        {
            m_iGunType = int.Parse( list_StrArr[0]);
            m_szName = list_StrArr[1];
            iconName = list_StrArr[2];
            // Each "|"-separated value is parsed to an int and appended, so calling Init twice
            // would append the skills again.
            int[] arrActiveSkillList = Sdk.Tools.splitStrToIntArr(list_StrArr[3], "|", false);
            for (int index = 0; index < arrActiveSkillList.Length; ++index )
            {
                m_listActiveSkill.Add(arrActiveSkillList[index]);
            }
            int[] arrActiveSkillLevelList = Sdk.Tools.splitStrToIntArr(list_StrArr[4], "|", false);
            for (int index = 0; index < arrActiveSkillLevelList.Length; ++index)
            {
                m_listActiveSkillLevel.Add(arrActiveSkillLevelList[index]);
            }
            name_IconName = list_StrArr[5];
            // Column 6 replaces the value taken from column 1, so GetName resolves the column-6
            // key.
            m_szName = list_StrArr[6];
            m_szGunDetail = list_StrArr[7];
            // byte.Parse throws on a value that is not a number from 0 to 255.
            shotBodyType = byte.Parse(list_StrArr[8]);
            if (list_StrArr.Count > 9)
            {
                showState = byte.Parse(list_StrArr[9]);
            }
        }

        public string GetName()
        {
            return TextLib.GetText(m_szName);
        }

        public string GetInfo()
        {
            return TextLib.GetText(m_szGunDetail);
        }
    }
}
