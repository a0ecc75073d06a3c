/*
 * Keeps a list of blocked words and one regular expression, and uses them to mask or detect
 * unwanted text. LoadConfig reads the add-mask-word XML file into a BY_ConfGameData. ParseConfig
 * then copies that data into the static fields. MaskWork and isMaskWork both read those fields, so
 * ParseConfig has to run before either of them is called. MaskWork rewrites matches into
 * asterisks, while isMaskWork only reports whether any match exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Happy_BuYu.Data;
using Utilities;
using UnityEngine;
using Sdk;
using Happy_BuYu.GlobalVO;
using System.Text.RegularExpressions;
using System.IO;

namespace Happy_BuYu.GlobalVO
{
    public class MaskWordNew
    {
        public static List<string> addMaskWordList = new List<string>();
        public static bool isUseNewMaskWord = true;

        public static string maskWord_numStr;

        public static bool ParseConfig(BY_ConfGameData data)
        {
            addMaskWordList = data.addMaskWordList;

            // The configured text becomes a character class that matches runs of five or more
            // characters; for example, "0-9" gives "[0-9]{5,}". The value is inserted without
            // escaping, so regex metacharacters in it change the pattern.
            maskWord_numStr = "[" + data.maskWord_numStr + "]" + "{5,}";

            return true;
        }

        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string text = string.Empty;
            text = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/addmaskword.xml");

            m_pConfReader.LoadStr(text);

            //添加屏蔽字
            for (int i = 1; i <= 100; i++)
            {
                // Keys index_1 through index_100 are probed, and missing keys return empty and are
                // skipped, so the numbering may have gaps.
                string addmaskword_strList = m_pConfReader.GetString("addmaskword", "index_" + i, string.Empty);//读配置文件
                if (string.IsNullOrEmpty(addmaskword_strList))//如果为空
                    continue;//继续循环
                // The split result is only tested for null; the whole unsplit line is what gets
                // stored, so a tab-separated line stays a single list entry.
                List<string> strList = Sdk.Tools.SplitToStrArr(addmaskword_strList, new char[] { '\t' });//分割字符串
                if (strList == null)//如果为空
                    continue;//继续循环
                else
                    m_ConfGameData.addMaskWordList.Add(addmaskword_strList);
            }

            m_ConfGameData.maskWord_numStr = m_pConfReader.GetString("specialmaskword", "specialmaskword", string.Empty);
        }

        public static string MaskWork(string szContent)
        {
            if (string.IsNullOrEmpty(szContent))
            {
                return szContent;
            }

            if (!isUseNewMaskWord)
            {
                return szContent;
            }

            string temp_maskWord = string.Empty;
            for (int i = 0; i < addMaskWordList.Count; i++)
            {
                temp_maskWord = addMaskWordList[i];
                if (szContent.Contains(temp_maskWord))
                {
                    // Every occurrence becomes exactly two asterisks, whatever the word's length;
                    // for example, "abcab" with the word "ab" becomes "**c**". Words are applied
                    // in list order, so an earlier replacement can change what later words can
                    // still match.
                    szContent = szContent.Replace(temp_maskWord, "**");
                }
            }

            // Each qualifying run is replaced by exactly five asterisks, so "1234567" becomes
            // "*****".
            szContent = Regex.Replace(szContent, maskWord_numStr, "*****");

            return szContent;
        }

        public static bool isMaskWork(string szContent)
        {
            if (!isUseNewMaskWord)
            {
                return false;
            }

            if (string.IsNullOrEmpty(szContent))
            {
                return false;
            }

            string temp_maskWord = string.Empty;
            for (int i = 0; i < addMaskWordList.Count; i++)
            {
                temp_maskWord = addMaskWordList[i];
                if (szContent.Contains(temp_maskWord))
                {
                    return true;
                }
            }


            // This returns true only if no listed word matched first, which matches the order
            // MaskWork uses.
            if (Regex.IsMatch(szContent, maskWord_numStr))
            {
                return true;
            }

            return false;
        }

    }
}
