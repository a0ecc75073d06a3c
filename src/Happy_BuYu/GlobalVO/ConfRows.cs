using System.Collections.Generic;
using Sdk;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// The rows of a config table (Games_Resource/BY/Common/config/NAME): keys index_1 to
    /// index_max of a section, each a tab-separated row; missing keys are skipped.
    /// </summary>
    public class ConfRows
    {
        public static IEnumerable<List<string>> Read(ConfFileReader m_pConfReader, string fileName, string section = "info", int max = 100)
        {
            m_pConfReader.LoadStr(System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/" + fileName));
            for (int i = 1; i <= max; i++)
            {
                string tmpStr = m_pConfReader.GetString(section, "index_" + i, string.Empty);
                List<string> list = string.IsNullOrEmpty(tmpStr) ? null : Tools.SplitToStrArr(tmpStr, '\t');
                if (list != null)
                {
                    yield return list;
                }
            }
        }
    }
}
