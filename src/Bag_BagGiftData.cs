/*
 * Holds the gift-bag templates read from the giftBag configuration and answers lookups and rule
 * checks for gifts the player owns. LoadConfig reads the XML text, walks keys index_1 to index_500
 * and appends one Bag_BagGift per tab-separated row to the config package's list. ParseConfig then
 * makes the static m_listBagGift refer to that same list. Templates are found by num, while owned
 * gifts are found by id in the current player's bagGiftList. Each Bag_BagGift uses use_Limit[0] to
 * decide how it may be claimed, what it awards, which alert it shows and whether it leaves the bag
 * after use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.Data;
using Utilities;
using System.IO;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;

public class Bag_BagGiftData
{
    private const string TAG = "Bag_BagGiftData ";

    /// <summary>
    /// 礼包数据
    /// </summary>
    public static List<Bag_BagGift> m_listBagGift = new List<Bag_BagGift>();

    /// <summary>
    /// 配置解析
    /// </summary>
    /// <returns></returns>
    public static bool ParseConfig(BY_ConfGameData data)
    {
        // Only the reference is assigned, not a copy, so this field and data.m_listBagGift are one
        // list and additions to either show in both.
        m_listBagGift = data.m_listBagGift;
        return true;
    }

    /** @brief 礼包配置文件加载
	 *  @param  m_pConfReader 配置读取器
	 *  @param  m_ConfGameData 配置数据包 */
    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        string filePath = string.Empty;
        // filePath receives the file's contents rather than a path, and LoadStr is given that text
        // to parse from memory.
        filePath = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/giftBagCof.xml");

        m_pConfReader.LoadStr(filePath);


        int count = 0;
        // Keys run from index_1 to index_500 because count is raised before it is used. Missing or
        // empty keys are skipped, so gaps in the numbering are allowed, and rows past 500 are
        // never read.
        while (count < 500)
        {
            count++;
            var temp = m_pConfReader.GetString("gift_BagInfo", "index_" + Convert.ToString(count), string.Empty);
            if (string.IsNullOrEmpty(temp))
            {
                continue;
            }
            // Each row is split on tabs. Init then reads fields 0 to 5 in order: num, name, sprite
            // name, use limit, contents and explanation.
            List<string> infoList = Sdk.Tools.SplitToStrArr(temp, '\t');
            if (infoList == null)
            {
                continue;
            }
            Bag_BagGift pBagGift = new Bag_BagGift();
            pBagGift.Init(infoList);
            // Rows are appended in key order and nothing checks for a repeated num, so a lookup by
            // num finds the earliest one in the list.
            m_ConfGameData.m_listBagGift.Add(pBagGift);
        }
    }
    /// <summary>
    /// 创建礼包
    /// </summary>
    /// <param name="giftNum"></param>
    /// <returns></returns>
    public static Bag_BagGift CreateBag_BagGift(int giftNum)
    {
        // Returns a fresh object carrying the matching template's fields, so id, lastOpenTime and
        // haveOpenTimes start at their defaults. SetData copies the array references, so the
        // arrays stay shared with the template.
        Bag_BagGift mBagGift = new Bag_BagGift();
        for (int i = 0; i < m_listBagGift.Count; i++)
        {
            if (m_listBagGift[i].num == giftNum)
            {
                mBagGift.SetData(m_listBagGift[i]);
                return mBagGift;
            }
        }
        // The instance built above is dropped when no template has giftNum.
        return null;
    }
    /// <summary>
    /// 通过礼包编号查找礼包
    /// </summary>
    /// <param name="giftNum"></param>
    /// <returns></returns>
    public static Bag_BagGift GetBagGiftByNum(int giftNum)
    {
        for (int i = 0; i < m_listBagGift.Count; i++)
        {
            var bagGift = m_listBagGift[i];
            if (bagGift.num == giftNum)
            {
                // Unlike CreateBag_BagGift, this hands back the template object itself, so changes
                // made to it affect every later lookup.
                return bagGift;
            }
        }
        return null;
    }
    /// <summary>
    /// 通过礼包ID查找礼包
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Bag_BagGift GetBagGiftById(int id)
    {
        // Searches the player's owned gifts rather than the templates. It relies on GDUtil.myPlay
        // being a BY_LbPlayerNode.
        BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
        for (int i = 0; i < play.bagGiftList.Count; i++)
        {
            var bagGift = play.bagGiftList[i];
            if (bagGift.id == id)
            {
                return bagGift;
            }
        }
        return null;
    }
    /// <summary>
    /// 礼包使用或者领取的时候接口
    /// </summary>
    public static void RemoveBagGiftFromBag(Bag_BagGift bagGift)
    {
        // Called after a gift is used or claimed. A gift that IsRemove reports as used up leaves
        // the bag and the bag list is refreshed. Otherwise the gift stays, the info panel (if
        // open) runs SelectProp again, and any exception from that is logged instead of thrown.
        if (bagGift.IsRemove())
        {
            BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
            play.bagGiftList.Remove(bagGift);
            UI_Bag.RefrushItemInfo(false);
        }
        else
        {
            try
            {
                if (UI_Bag_InfoUI.self != null)
                    UI_Bag_InfoUI.self.SelectProp();
            }
            catch (Exception e)
            {
                Debug.LogError("Bag_BagGiftData RemoveBagGiftFromBag---e:" + e);
            }
        }
    }

    /// <summary>
    /// 按礼包编号从大到小排序
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static int CompareBagGift(Bag_BagGift x, Bag_BagGift y)
    {
        // Returns -1 when x has the larger num, so higher numbers sort first. Every other case,
        // equal nums included, returns 1.
        if (x.num > y.num)
        {
            return -1;
        }

        return 1;
    }

    /// <summary>
    /// 礼包数据
    /// </summary>
    [Serializable]
    public class Bag_BagGift
    {
        public int num;//礼包编号，对应sQL数据编号-1
        public string name;//礼包名字
        public string sprName;//图片名字
        public int[] use_Limit;//是否有赠送限制
        public string[] giftBag_contentArr;//礼包奖励内容
        public string explain;//道具说明
        public int id;//礼包使用编号
        public long lastOpenTime;//上次打开时间
        public int haveOpenTimes;//已经领取次数

        /// <summary>
        /// 初始化礼包数据
        /// </summary>
        /// <param name="list_Info"></param>
        public void Init(List<string> list_Info)
        {
            // A null or empty row leaves every field at its default.
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            num = int.Parse(list_Info[0]);
            name = list_Info[1];
            sprName = list_Info[2];
            // use_Limit[0] selects the gift type tested throughout this class. use_Limit[1], when
            // present, holds its threshold or daily open count. The contents are split on '-' into
            // one entry per reward set.
            use_Limit = Sdk.Tools.splitStrToIntArr(list_Info[3], ",", false);//礼包使用要求
            giftBag_contentArr = Sdk.Tools.splitStr(list_Info[4], "-", false);//礼包奖励内容
            explain = list_Info[5];//道具说明

        }

        /// <summary>
        /// 获取礼包名字
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return TextLib.GetText(name);
        }

        /// <summary>
        /// 获取礼包详解
        /// </summary>
        /// <returns></returns>
        public string GetInfo()
        {
            return TextLib.GetText(explain);
        }

        /// <summary>
        /// 获取礼包奖励列表
        /// </summary>
        /// <returns></returns>
        public int[][] GetAward(int times)
        {
            // Daily gifts pick the entry for the given open count, so times 1 reads entry 0 and
            // times 3 reads entry 2; times must run from 1 up to the number of entries. Every
            // other type uses the first entry. The chosen entry goes to splitStrToIntArr2 with '|'
            // and ',' as separators.
            if (use_Limit[0] == ((int)BagGiftType.day_gift))
            {
                return Sdk.Tools.splitStrToIntArr2(this.giftBag_contentArr[times - 1], "|", ",", false);
            }

            return Sdk.Tools.splitStrToIntArr2(this.giftBag_contentArr[0], "|", ",", false);
        }

        /// <summary>
        /// 数据赋值
        /// </summary>
        /// <param name="bagGift"></param>
        public void SetData(Bag_BagGift bagGift)
        {
            this.num = bagGift.num;
            this.name = bagGift.name;
            this.sprName = bagGift.sprName;
            this.use_Limit = bagGift.use_Limit;
            this.giftBag_contentArr = bagGift.giftBag_contentArr;
            this.explain = bagGift.explain;
        }

        /// <summary>
        /// 是否满足领取条件
        /// </summary>
        /// <returns></returns>
        public bool IsHaveGain()
        {
            // A daily gift can be claimed only when lastOpenTime is earlier than the start of the
            // current server day. So a gift last opened yesterday can be claimed, and one opened
            // earlier today cannot.
            if (use_Limit[0] == ((int)BagGiftType.day_gift))
            {
                var todayStartTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);

                return lastOpenTime < todayStartTime;
            }
            else if (use_Limit[0] == (int)BagGiftType.casting_gift)
            {
                // Casting and level gifts compare the player's gun bet or level with use_Limit[1].
                // Without that threshold they fall through to true, as do all other types.
                if (use_Limit.Length > 1)
                {
                    BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
                    return play.m_iGunBetValue >= use_Limit[1];
                }
            }
            else if (use_Limit[0] == (int)BagGiftType.level_gift)
            {
                if (use_Limit.Length > 1)
                {
                    BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
                    return play.m_iBuYuLevel >= use_Limit[1];
                }
            }
            return true;
        }

        /// <summary>
        /// 提示信息
        /// 福利
        /// </summary>
        public void AlertInfo()
        {
            // Sends the refusal message that matches the check in IsHaveGain. Types without a
            // branch send nothing.
            if (use_Limit[0] == ((int)BagGiftType.day_gift))
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_740"));//====今日已领== 
            }
            else if (use_Limit[0] == (int)BagGiftType.casting_gift)
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_742"));//====炮倍未达到====
            }
            else if (use_Limit[0] == (int)BagGiftType.level_gift)
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_741"));//====等级不足====
            }
        }

        /// <summary>
        /// 是否需要从背包移除
        /// </summary>
        /// <returns></returns>
        public bool IsRemove()
        {
            // A daily gift stays until haveOpenTimes reaches use_Limit[1]; with a limit of 7, the
            // seventh open removes it. Without a second value it never leaves. Every other type is
            // removed after a single use.
            if (use_Limit[0] == (int)BagGiftType.day_gift)
            {
                if (use_Limit.Length > 1)
                {
                    return haveOpenTimes >= use_Limit[1];
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }

        }
    }
}
