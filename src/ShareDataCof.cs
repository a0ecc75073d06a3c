/*
 * Holds the share gold quota list. LoadConfig reads it from shareDataCof.xml into BY_ConfGameData,
 * ParseConf copies it into the static array, and CheckShareGoldQuota looks up a money amount in
 * it.
 */
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Utilities;
using System.IO;

public class ShareDataCof
{
    private const string TAG = "ShareDataCof ";

    //-------------------------------------------------------
    public static int[] shareGoldQuotaArr;
    //-------------------------------------------------------

    public static int CheckShareGoldQuota(int money)
    {

        // Returns the first entry not greater than money, in array order; with {1000, 500, 100},
        // money 600 returns 500 and money 50 falls through to 0. ParseConf must have run first.
        for (int i = 0; i < shareGoldQuotaArr.Length; i++)
        {
            if (money >= shareGoldQuotaArr[i])
            {
                return shareGoldQuotaArr[i];
            }
        }

        return 0;
    }


    public static bool ParseConf(BY_ConfGameData data)
    {
        shareGoldQuotaArr = data.shareGoldQuotaArr;
        return true;
    }

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        string allText = string.Empty;
        allText = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/shareDataCof.xml");
        m_pConfReader.LoadStr(allText);
        m_ConfGameData.shareGoldQuotaArr = Sdk.Tools.splitStrToIntArr(m_pConfReader.GetString("info", "goldQuota", string.Empty), ",");
    }

}
