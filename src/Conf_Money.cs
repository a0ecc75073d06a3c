/*
 * Loads purchase items from a local XML config into shared game data, then sorts them into static
 * per-currency lists and two single gift-bag slots that the shop UI reads. LoadConfig fills
 * BY_ConfGameData.confDataArr_Money, and ParseConf then adopts that list and buckets each item by
 * buy type. SetBuyTimes writes purchase counts onto the shared item objects, so the category lists
 * and slots see the same counts. IsHaveBuy_Gold and IsHaveCouponExchange read those counts, and
 * Clear_logout zeroes them.
 */
using System.IO;
using System.Collections.Generic;
using Utilities;
using Happy_BuYu.Data;

public class Conf_Money
{
    private const string TAG = "Conf_Money ";

    /// <summary>
    /// Replaced by reference in ParseConf, so it holds the same item objects as the game data list.
    /// </summary>
    private static List<ConfInfo_Money> confDataArr_Money = new List<ConfInfo_Money>();
    public static List<ConfInfo_Money> confDataArr_Coupon = new List<ConfInfo_Money>();
    public static List<ConfInfo_Money> confDataArr_Gold = new List<ConfInfo_Money>();
    public static List<ConfInfo_Money> confDataArr_Diamond = new List<ConfInfo_Money>();

    /// <summary>
    /// Set only by a Type_3 item with id 49 for this slot and id 50 for confData_Month; otherwise
    /// it stays null.
    /// </summary>
    public static ConfInfo_Money confData_FirstPay = null;
    public static ConfInfo_Money confData_Month = null;

    /// <summary>
    /// 解析充值物品信息
    /// </summary>
    /// <param name="data"></param>
    public static bool ParseConf(BY_ConfGameData data)
    {
        confDataArr_Money = data.confDataArr_Money;

        for (int i = 0; i < confDataArr_Money.Count; i++)
        {
            ConfInfo_Money confInfo = confDataArr_Money[i];
            // Counts start at zero on every parse and are filled later by SetBuyTimes.
            confInfo.Clear();

            // The category lists are appended to and never emptied here, so each ParseConf call
            // adds its items again.
            if (confInfo.typeBuy == ConfInfo_Money.Type_Buy.Type_0)//点券
            {
                confDataArr_Coupon.Add(confInfo);
            }
            else if (confInfo.typeBuy == ConfInfo_Money.Type_Buy.Type_1)//金币
            {
                confDataArr_Gold.Add(confInfo);
            }
            else if (confInfo.typeBuy == ConfInfo_Money.Type_Buy.Type_2)//钻石
            {
                confDataArr_Diamond.Add(confInfo);
            }
            else if (confInfo.typeBuy == ConfInfo_Money.Type_Buy.Type_3)//特惠礼包
            {
                // Type_3 items with any other id go into no list or slot.
                if (confInfo.id == 49)//首充
                {
                    confData_FirstPay = confInfo;
                }
                else if (confInfo.id == 50)//贵族礼包
                {
                    confData_Month = confInfo;
                }
            }
        }
        return true;
    }

    public static void SetBuyTimes(int propId, int _times_Buy)
    {
        // Only the first item with a matching id is updated; an unknown id changes nothing.
        for (int i = 0; i < confDataArr_Money.Count; i++)
        {
            if (propId == confDataArr_Money[i].id)
            {
                confDataArr_Money[i].times_Buy = _times_Buy;
                break;
            }
        }
    }

    /// <summary>
    /// 是否已经兑换过金币
    /// </summary>
    /// <returns></returns>
    public static bool IsHaveBuy_Gold()
    {
        for (int i = 0; i < confDataArr_Gold.Count; i++)
        {
            if (confDataArr_Gold[i].times_Buy > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否有领取兑换需求
    /// </summary>
    /// <returns></returns>
    public static bool IsHaveCouponExchange()
    {
        // Any purchase of gold, diamond, first-pay or month items counts as a pending exchange.
        if (IsHaveBuy_Gold())
        {
            return true;
        }

        // After the diamond scan, the first-pay and month slots are read without a null check, so
        // ParseConf must have filled both.
        for (int i = 0; i < confDataArr_Diamond.Count; i++)
        {
            if (confDataArr_Diamond[i].times_Buy > 0)
            {
                return true;
            }
        }

        //首冲
        if (Conf_Money.confData_FirstPay.times_Buy > 0)
        {
            return true;
        }

        //贵族
        if (Conf_Money.confData_Month.times_Buy > 0)
        {
            return true;
        }

        return false;
    }

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        //------------从本地加载配置表信息------------
        string str_global = string.Empty;
        // File.ReadAllText throws if the file is missing under the application's data path.
        str_global = File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/moneyCof.xml");

        m_pConfReader.LoadStr(str_global);
        // Reads keys index_1 to index_100 in the info section; empty or missing keys are skipped,
        // so gaps are allowed, and anything past index_100 is never read.
        for (int index = 0; index < 100; index++)
        {
            string infoTemp = m_pConfReader.GetString("info", string.Format("index_{0}", (index + 1)), string.Empty);
            if (string.IsNullOrEmpty(infoTemp))
            {
                continue;
            }
            // Fields are tab-separated and must follow the column order that ConfInfo_Money.Init
            // expects.
            List<string> confList_Info = Sdk.Tools.SplitToStrArr(infoTemp, new char[] { '\t' });
            if (confList_Info != null)
            {
                ConfInfo_Money m_ConfInfo = new ConfInfo_Money();
                m_ConfInfo.Init(confList_Info);

                // Items accumulate in the game data list, which ParseConf later takes over.
                m_ConfGameData.confDataArr_Money.Add(m_ConfInfo);
            }
        }

        //------------从本地加载配置表信息------------
    }

    public static void Clear_logout()
    {
        // Zeroes purchase counts on every item but keeps the items and category lists in place.
        if (confDataArr_Money != null)
        {
            for (int i = 0; i < confDataArr_Money.Count; i++)
            {
                ConfInfo_Money item = confDataArr_Money[i];
                if (item != null)
                {
                    item.Clear();
                }
            }
        }
    }
}
