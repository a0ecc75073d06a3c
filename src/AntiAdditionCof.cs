/*
 * Loads anti-addiction settings from antiAdditionCof.xml. LoadConfig fills a BY_ConfGameData with
 * rest-tip rows and per-VIP limit rows, and ParseConf then publishes those lists through the
 * static fields. The VIP lookups scan the published list for the row that matches the current VIP
 * level from BY_GlobalData. LoadConfig has to fill the data object before ParseConf runs, because
 * ParseConf only takes the lists that object holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using UnityEngine;
using Utilities;

public class AntiAdditionCof
{
    private const string TAG = "AntiAdditionCof ";

    public static List<ConfInfo_RestTips> confDataArr_RestTips = new List<ConfInfo_RestTips>();
    /// <summary>
    /// Starts empty, so both VIP lookups return int.MaxValue until ParseConf has assigned the
    /// loaded list.
    /// </summary>
    public static List<AntiAddtion_VipLimit> antiAddtion_VipLimitList = new List<AntiAddtion_VipLimit>();

    public static bool ParseConf(BY_ConfGameData data)
    {
        // Assigns the list reference, so this field and the data object share one list, and later
        // additions through either are seen by both.
        AntiAdditionCof.confDataArr_RestTips = data.confDataArr_RestTips;
        AntiAdditionCof.antiAddtion_VipLimitList = data.antiAddtion_VipLimitList;
        return true;
    }

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        string text = string.Empty;

        text = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/antiAdditionCof.xml");

        m_pConfReader.LoadStr(text);

        int index = 0;
        // The keys read are index_1 through index_100, since index is incremented before use;
        // blank or missing keys are skipped, so gaps in the numbering are allowed.
        while (index < 100)
        {
            index++;
            string str = m_pConfReader.GetString("info", string.Format("index_{0}", index), string.Empty);

            if (string.IsNullOrEmpty(str))
            {

            }
            else
            {
                List<string> list_Info = Sdk.Tools.SplitToStrArr(str, '\t');

                if (list_Info == null)
                {
                    continue;
                }

                ConfInfo_RestTips confInfo = new ConfInfo_RestTips();
                confInfo.Init(list_Info);
                m_ConfGameData.confDataArr_RestTips.Add(confInfo);
            }
        }

        index = 0;
        // Same scan for the vip_limit section, but only index_1 to index_50.
        while (index < 50)
        {
            index++;
            string str = m_pConfReader.GetString("vip_limit", string.Format("index_{0}", index), string.Empty);

            if (string.IsNullOrEmpty(str))
            {

            }
            else
            {
                List<string> list_Info = Sdk.Tools.SplitToStrArr(str, '\t');

                if (list_Info == null)
                {
                    continue;
                }

                AntiAddtion_VipLimit confInfo = new AntiAddtion_VipLimit();
                confInfo.Init(list_Info);
                m_ConfGameData.antiAddtion_VipLimitList.Add(confInfo);
            }
        }
    }

    public static int GetCurSellGunSeatMoneyMax()
    {
        int vipLv = BY_GlobalData.GetCurVipLv();
        // Takes the first row whose vipLv equals the current level; with no match, such as a level
        // absent from the config, it falls back to int.MaxValue.
        for (int i = 0; i < AntiAdditionCof.antiAddtion_VipLimitList.Count; i++)
        {
            if (AntiAdditionCof.antiAddtion_VipLimitList[i].vipLv == vipLv)
            {
                return AntiAdditionCof.antiAddtion_VipLimitList[i].sellGunSeatMoneyMax;
            }
        }

        return int.MaxValue;
    }

    public static int GetCurVipEveryDayExchangeMaxCoupon()
    {
        // Same lookup as GetCurSellGunSeatMoneyMax, returning the row's exchangeCouponMax instead.
        int vipLv = BY_GlobalData.GetCurVipLv();
        for (int i = 0; i < AntiAdditionCof.antiAddtion_VipLimitList.Count; i++)
        {
            if (AntiAdditionCof.antiAddtion_VipLimitList[i].vipLv == vipLv)
            {
                return AntiAdditionCof.antiAddtion_VipLimitList[i].exchangeCouponMax;
            }
        }

        return int.MaxValue;
    }
}

[System.Serializable]
public class ConfInfo_RestTips
{
    public int num;
    public float hour;
    public int type;
    public string content;

    public void Init(List<string> list_Info)
    {
        // A null or empty row leaves every field at its default; a non-empty row needs at least
        // four columns, in the order num, hour, type, content.
        if ((list_Info == null) || (list_Info.Count <= 0))
        {
            return;
        }

        this.num = int.Parse(list_Info[0]);
        // Parsed with the invariant culture, so a comma-decimal locale reads "1.5" the same way.
        this.hour = float.Parse(list_Info[1], System.Globalization.CultureInfo.InvariantCulture);
        this.type = int.Parse(list_Info[2]);
        this.content = list_Info[3];
    }
}

[System.Serializable]
public class AntiAddtion_VipLimit
{
    public int vipLv;
    public int sellGunSeatMoneyMax; //每日炮座出售回收金币当前vip最大值
    public int exchangeCouponMax; //每日vip最大值
    public int recieveGunSeatMax;

    public void Init(List<string> list_Info)
    {
        if ((list_Info == null) || (list_Info.Count <= 0))
        {
            return;
        }

        // Columns are read in the order vipLv, sellGunSeatMoneyMax, exchangeCouponMax,
        // recieveGunSeatMax; int.Parse throws FormatException on a non-numeric column.
        this.vipLv = int.Parse(list_Info[0]);
        this.sellGunSeatMoneyMax = int.Parse(list_Info[1]);
        this.exchangeCouponMax = int.Parse(list_Info[2]);
        this.recieveGunSeatMax = int.Parse(list_Info[3]);
    }
}
