/*
 * Loads shop and aquarium-upgrade rows through a config reader, keeps them in static lists and
 * answers lookups about them. AQ_ShopData.LoadConfig reads tab-separated "shopdata" rows into
 * AQ_ShopCof objects and inserts them into the game-data list in level-then-VIP order. ParseConfig
 * then adopts that list and sorts each entry into up to four area buckets by its showAreas values.
 * FilterShopCof builds the player-visible lists, and CheckShopCofRedPoint compares lock states to
 * flag newly unlocked goods. AQ_UpgradeData follows the same load-then-parse order for "boxdata"
 * rows, so ParseConfig must run after LoadConfig, and filtering after ParseConfig.
 */
using Happy_BuYu.Data;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using Sdk;
using System.Collections.Generic;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class AQ_ShopData
    {
        private const string TAG = "AQ_ShopData";
        public const int TYPE_MARK = 0;
        public const int TYPE_ITEM = 1;
        public const int TYPE_EXCHANGE = 2;
        public const int TYPE_POKEDEX = 3;

        /// <summary>
        /// Holds every loaded entry in level/VIP order. ParseConfig assigns the game-data list
        /// itself, not a copy, so both names refer to one list object.
        /// </summary>
        public static List<AQ_ShopCof> m_lisShopCofAttri = new List<AQ_ShopCof>();

        /// <summary>
        /// Buckets filled by ParseConfig, one per showAreas value 1 to 4. An entry that lists
        /// several areas appears in each of those buckets.
        /// </summary>
        private static List<AQ_ShopCof> m_lisShopFish = new List<AQ_ShopCof>();
        private static List<AQ_ShopCof> m_lisShopItem = new List<AQ_ShopCof>();
        private static List<AQ_ShopCof> m_lisShopExchange = new List<AQ_ShopCof>();
        private static List<AQ_ShopCof> m_lisShopPokedex = new List<AQ_ShopCof>();

        /// <summary>
        /// Rebuilt by FilterShopCof from the buckets above. They hold the same objects, so flags
        /// set through either list are shared.
        /// </summary>
        public static List<AQ_ShopCof> shopFishList = new List<AQ_ShopCof>();
        public static List<AQ_ShopCof> shopItemList = new List<AQ_ShopCof>();
        public static List<AQ_ShopCof> shopExchangeList = new List<AQ_ShopCof>();
        public static List<AQ_ShopCof> shopPokedexList = new List<AQ_ShopCof>();

        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_lisShopCofAttri = data.AQ_listShopCofAttri;
            
            // Clearing first keeps a repeated ParseConfig from appending the same entries a second
            // time.
            m_lisShopFish.Clear();
            m_lisShopItem.Clear();
            m_lisShopExchange.Clear();
            m_lisShopPokedex.Clear();
            
            // Array order fixes the mapping: area 1 goes to fish, 2 to item, 3 to exchange and 4
            // to pokedex.
            List<AQ_ShopCof>[] shopList =
            {
                m_lisShopFish, m_lisShopItem, m_lisShopExchange, m_lisShopPokedex
            };
            for (int i = 0; i < m_lisShopCofAttri.Count; i++)
            {
                AQ_ShopCof shopCof = m_lisShopCofAttri[i];
                for (int j = 0; j < shopCof.showAreas.Count; j++)
                {
                    // Values outside 1..4 are skipped, so the index below stays in range. For
                    // example, showAreas {2,4} puts the entry in the item and pokedex buckets.
                    if (shopCof.showAreas[j] < 1 || shopCof.showAreas[j] > 4)
                        continue;
                    List<AQ_ShopCof> list = shopList[shopCof.showAreas[j] - 1];
                    list.Add(shopCof);
                }
            }
            return true;
        }

        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = null;
            int index = 0;
            // Probes keys index_1 through index_500, since index is incremented before use. A
            // missing key is skipped rather than ending the loop, so the numbering may have gaps.
            while (index < 500)
            {
                index++;
                data = m_pConfReader.GetString("shopdata", "index_" + index, string.Empty);
                if (string.IsNullOrEmpty(data)) continue;

                List<string> list = Tools.SplitToStrArr(data, '\t');
                if (list == null) continue;
                AQ_ShopCof shopCof = new AQ_ShopCof();
                shopCof.Init(list);
                // Inserting in sorted position here saves ParseConfig and later lookups from
                // sorting.
                SortInsertShopCof(m_ConfGameData, shopCof);
            }
        }

        /// <summary>
        /// Places the entry before the first existing one with a higher level limit, or with an
        /// equal level limit and a higher VIP limit; otherwise the entry is appended. Equal keys
        /// therefore keep load order. Example: existing level limits [-1, 5 (VIP 3), 10] and a new
        /// entry with level 5 and VIP 2 goes in at index 1. An entry with no level condition gets
        /// -1 and sorts first.
        /// </summary>
        public static void SortInsertShopCof(BY_ConfGameData m_ConfGameData, AQ_ShopCof shopCof)
        {
            for (int i = 0; i < m_ConfGameData.AQ_listShopCofAttri.Count; i++)
            {
                if (shopCof.GetLvLimit() < m_ConfGameData.AQ_listShopCofAttri[i].GetLvLimit())
                {
                    m_ConfGameData.AQ_listShopCofAttri.Insert(i, shopCof);
                    return;
                }
                else if (shopCof.GetLvLimit() == m_ConfGameData.AQ_listShopCofAttri[i].GetLvLimit() && shopCof.GetVIPLvLimit() < m_ConfGameData.AQ_listShopCofAttri[i].GetVIPLvLimit())
                {
                    m_ConfGameData.AQ_listShopCofAttri.Insert(i, shopCof);
                    return;
                }
            }
            m_ConfGameData.AQ_listShopCofAttri.Add(shopCof);
        }

        public static void FilterShopCof()
        {
            shopFishList.Clear();
            shopItemList.Clear();
            shopExchangeList.Clear();
            shopPokedexList.Clear();
            
            for (int i = 0; i < m_lisShopFish.Count; i++)
            {
                AQ_ShopCof shopCof = m_lisShopFish[i];
                if (shopCof.isOpen && shopCof.IsPlayerShow())
                {
                    shopFishList.Add(shopCof);
                    // Only fish and item entries record their current lock state and clear the red
                    // point here. This gives CheckShopCofRedPoint its baseline; exchange and
                    // pokedex entries are only filtered.
                    shopCof.isLimit = shopCof.IsLimit();
                    shopCof.isRedPoint = false;
                }
            }
            for (int i = 0; i < m_lisShopItem.Count; i++)
            {
                AQ_ShopCof shopCof = m_lisShopItem[i];
                if (shopCof.isOpen && shopCof.IsPlayerShow())
                {
                    shopItemList.Add(shopCof);
                    shopCof.isLimit = shopCof.IsLimit();
                    shopCof.isRedPoint = false;
                }
            }
            for (int i = 0; i < m_lisShopExchange.Count; i++)
            {
                AQ_ShopCof shopCof = m_lisShopExchange[i];
                if (shopCof.isOpen && shopCof.IsPlayerShow())
                    shopExchangeList.Add(shopCof);
            }
            for (int i = 0; i < m_lisShopPokedex.Count; i++)
            {
                AQ_ShopCof shopCof = m_lisShopPokedex[i];
                if (shopCof.isOpen && shopCof.IsPlayerShow())
                    shopPokedexList.Add(shopCof);
            }
        }
        
        /// <summary>
        /// Marks an entry when it was locked at the last check and is unlocked now, then stores the
        /// new state so each unlock is flagged once. Because isLimit starts true, an entry that was
        /// never filtered and is already unlocked counts as a new unlock on the first pass.
        /// </summary>
        public static void CheckShopCofRedPoint()
        {
            bool hasNewUnlock = false;
            for (int nIndex = 0; nIndex < m_lisShopFish.Count; nIndex++)
            {
                AQ_ShopCof shopCof = m_lisShopFish[nIndex];
                bool isLimit = shopCof.IsLimit();
                if (!isLimit && shopCof.isLimit)
                {
                    shopCof.isRedPoint = true;
                    hasNewUnlock = true;
                }
                shopCof.isLimit = isLimit;
            }

            for (int nIndex = 0; nIndex < m_lisShopItem.Count; nIndex++)
            {
                AQ_ShopCof aqShopCof = m_lisShopItem[nIndex];
                bool isLimit = aqShopCof.IsLimit();
                if (!isLimit && aqShopCof.isLimit)
                {
                    aqShopCof.isRedPoint = true;
                    hasNewUnlock = true;
                    // Item unlocks also raise the item-tab flag on AQ_Shop.
                    AQ_Shop.isItemRedPoint = true;
                }
                aqShopCof.isLimit = isLimit;
            }
            // The bottom bar gets whether any unlock happened in this pass, and only when its
            // instance exists.
            if (AQ_Bottom.self != null)
                AQ_Bottom.self.SetShopRedPoint(hasNewUnlock);
        }

        /// <summary>
        /// Linear scan over all entries that returns the first one with a matching num, or null.
        /// </summary>
        public static AQ_ShopCof GetAqShopData(int num)
        {
            for (int i = 0; i < m_lisShopCofAttri.Count; i++)
            {
                AQ_ShopCof shopCof = m_lisShopCofAttri[i];
                if (shopCof.num == num)
                    return shopCof;
            }
            return null;
        }

        /// <summary>
        /// Compares against AQ_ShopCof.TYPE_ITEM (3), not this class's TYPE_ITEM (1). The first
        /// match is returned, or null if none.
        /// </summary>
        public static AQ_ShopCof GetItemShopData(int itemNum)
        {
            for (int i = 0; i < m_lisShopCofAttri.Count; i++)
            {
                AQ_ShopCof shopCof = m_lisShopCofAttri[i];
                if (shopCof.type == AQ_ShopCof.TYPE_ITEM && shopCof.itemNum == itemNum)
                    return shopCof;
            }
            return null;
        }
    }

    /// <summary>
    /// One shop row. The lock, buy and give lists are flat sequences read as (type, value) pairs by
    /// the methods below.
    /// </summary>
    [System.Serializable]
    public class AQ_ShopCof
    {
        public const int TYPE_FISH = 1;
        public const int TYPE_FURNITURE = 2;
        public const int TYPE_ITEM = 3;

        public int num;
        public int type;
        public int itemNum;
        public int showLevel;
        public bool isOpen;
        public bool isShowRebate;
        /// <summary>
        /// isRedPoint and isLimit are runtime state kept out of serialization. isLimit starts true
        /// so the first unlock is detected.
        /// </summary>
        [System.NonSerialized]
        public bool isRedPoint;
        [System.NonSerialized]
        public bool isLimit = true;
        public List<int> showAreas = new List<int>(4);
        public List<int> lockConditionArr = new List<int>();
        public List<int> buyList = new List<int>();
        public List<int> cardList = new List<int>();
        public List<int> giveBuyItem = new List<int>();
        /// <summary>
        /// Player categories allowed to see the entry; a first element of 0 means everyone.
        /// </summary>
        public List<int> playTypeArear = new List<int>(3);

        public AQ_ShopCof()
        {
        }

        /// <summary>
        /// Column layout: 0 num, 1 type, 2 itemNum, 3 showAreas, 4 showLevel, 5 lock pairs, 6 open
        /// flag (1 means open), 7 buy list, 8 card list, 9 rebate flag, 10 give list, 11 play
        /// types. A null or empty list leaves the object unchanged. Fewer than 12 columns or
        /// non-numeric numbers throw from the indexer or int.Parse.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;
            // The lists are recreated so calling Init on a reused object does not append to old
            // values.
            this.showAreas = new List<int>(4);
            this.lockConditionArr = new List<int>();
            this.buyList = new List<int>();
            this.cardList = new List<int>();
            this.giveBuyItem = new List<int>();
            this.playTypeArear = new List<int>(3);
            this.num = int.Parse(list_Info[0]);
            this.type = int.Parse(list_Info[1]);
            this.itemNum = int.Parse(list_Info[2]);
            int[] intSplitArr_tmp = Tools.splitStrToIntArr(list_Info[3], ",", false);
            for (int i = 0; i < intSplitArr_tmp.Length; i++)
                this.showAreas.Add(intSplitArr_tmp[i]);
            this.showLevel = int.Parse(list_Info[4]);
            intSplitArr_tmp = Tools.splitStrToIntArr(list_Info[5], ",", false);
            for (int i = 0; i < intSplitArr_tmp.Length; i++)
                this.lockConditionArr.Add(intSplitArr_tmp[i]);
            this.isOpen = ((int.Parse(list_Info[6])) == 1) ? true : false;
            // Grouped values are flattened into one list so pairs sit next to each other for
            // GetBuyCountByType.
            int[][] intSplitArr = Tools.splitStrToIntArr2(list_Info[7], "|", ",", false);
            for (int i = 0; i < intSplitArr.Length; i++)
            {
                for (int j = 0; j < intSplitArr[i].Length; j++)
                    this.buyList.Add(intSplitArr[i][j]);
            }
            intSplitArr_tmp = Tools.splitStrToIntArr(list_Info[8], ",", false);
            for (int i = 0; i < intSplitArr_tmp.Length; i++)
                this.cardList.Add(intSplitArr_tmp[i]);
            this.isShowRebate = ((int.Parse(list_Info[9])) == 1) ? true : false;
            intSplitArr = Tools.splitStrToIntArr2(list_Info[10], "|", ",", false);
            for (int i = 0; i < intSplitArr.Length; i++)
            {
                for (int j = 0; j < intSplitArr[i].Length; j++)
                    this.giveBuyItem.Add(intSplitArr[i][j]);
            }
            intSplitArr_tmp = Tools.splitStrToIntArr(list_Info[11], ",", false);
            for (int i = 0; i < intSplitArr_tmp.Length; i++)
                this.playTypeArear.Add(intSplitArr_tmp[i]);
        }

        /// <summary>
        /// Reads buyList as (type, count) pairs; a trailing odd element is ignored by the integer
        /// division. Example: [1,100,2,50] with buyType 2 matches at i=1 and returns 50. If no type
        /// matches, the result is 0.
        /// </summary>
        public int GetBuyCountByType(int buyType)
        {
            int buyCount = this.buyList.Count / 2;
            CPrint.printError("buyType =" + buyType);
            for (int i = 0; i < buyCount; i++)
            {
                int type_tmp = this.buyList[i * 2];
                CPrint.printError(i + ":" + type_tmp + "=" + buyType);
                if (type_tmp == buyType)
                    return this.buyList[(i * 2) + 1];
            }
            return 0;
        }

        /// <summary>
        /// Returns the value of the first LEVEL pair, or -1 when none exists. For pairs
        /// (LEVEL,10),(VIP_LV,3) this gives 10, and GetVIPLvLimit gives 3.
        /// </summary>
        public int GetLvLimit()
        {
            for (int i = 0; i < this.lockConditionArr.Count / 2; i++)
            {
                int type_tmp = this.lockConditionArr[i * 2];
                int count = this.lockConditionArr[i * 2 + 1];
                if (type_tmp == (int)LockCondiType.LEVEL)
                    return count;
            }
            return -1;
        }

        public int GetVIPLvLimit()
        {
            for (int i = 0; i < this.lockConditionArr.Count / 2; i++)
            {
                int type_tmp = this.lockConditionArr[i * 2];
                int count = this.lockConditionArr[i * 2 + 1];
                if (type_tmp == (int)LockCondiType.VIP_LV)
                    return count;
            }
            return -1;
        }

        #region Lock

        /// <summary>
        /// Locked when any pair's threshold exceeds the player's value: LEVEL against m_iBuYuLevel,
        /// VIP_LV against the derived VIP level, and LEVEL_NET against m_iGunBetValue. Other types
        /// are ignored, and fewer than two elements means unlocked. GDUtil.myPlay must be a
        /// BY_LbPlayerNode, since the cast result is used without a null check.
        /// </summary>
        public bool IsLimit()
        {
            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            // Integer division drops the remainder before the VIP lookup, so a total of 250 is
            // looked up as 2.
            int VipLevel = BY_VipProfiles.GetVipLevel(myPlay.m_iTotalInfullNum / 100);
            if (this.lockConditionArr.Count > 1)
            {
                for (int i = 0; i < this.lockConditionArr.Count / 2; i++)
                {
                    int lockType = this.lockConditionArr[i * 2];
                    int lockCount = this.lockConditionArr[i * 2 + 1];
                    if (lockType == (int)LockCondiType.LEVEL)
                    {
                        if (lockCount > myPlay.m_iBuYuLevel)
                            return true;
                    }
                    else if (lockType == (int)LockCondiType.VIP_LV)
                    {
                        if (lockCount > VipLevel)
                            return true;
                    }
                    else if (lockType == (int)LockCondiType.LEVEL_NET)
                    {
                        if (lockCount > myPlay.m_iGunBetValue)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan as IsLimit, but the LEVEL condition compares against the aquarium upgrade
        /// level. It returns the first unmet threshold instead of a bool, or -1 when nothing
        /// blocks.
        /// </summary>
        public int IsLimitLevel()
        {
            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            int VipLevel = BY_VipProfiles.GetVipLevel(myPlay.m_iTotalInfullNum / 100);
            if (this.lockConditionArr.Count > 1)
            {
                for (int i = 0; i < this.lockConditionArr.Count / 2; i++)
                {
                    int lockType = this.lockConditionArr[i * 2];
                    int lockCount = this.lockConditionArr[i * 2 + 1];
                    if (lockType == (int)LockCondiType.LEVEL)
                    {
                        if (lockCount > AQ_Aquarium.aquarium.aq_upgrade.lv) return lockCount;
                    }
                    else if (lockType == (int)LockCondiType.VIP_LV)
                    {
                        if (lockCount > VipLevel) return lockCount;
                    }
                    else if (lockType == (int)LockCondiType.LEVEL_NET)
                    {
                        if (lockCount > myPlay.m_iGunBetValue) return lockCount;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// playTypeArear must have at least one element, since index 0 is read unchecked. The pid
        /// checks run before the guest check, so pid "2" maps to 1 and pid "1" maps to 2 even for a
        /// guest; unmatched players default to 1. Example: [2,3] with pid "1" gives type 2, so the
        /// entry is shown.
        /// </summary>
        public bool IsPlayerShow()
        {
            if (this.playTypeArear[0] == 0)
                return true;
            int playerType = 1;
            if (BY_GlobalData.g_pid == 2 + "")
                playerType = 1;
            else if (BY_GlobalData.g_pid == 1 + "")
                playerType = 2;
            else if (BY_GlobalData.IsGuest())
                playerType = 3;
            else if (BY_GlobalData.g_pid == 4 + "")
                playerType = 4;
            for (int i = 0; i < this.playTypeArear.Count; i++)
            {
                if (this.playTypeArear[i] == playerType) return true;
            }
            return false;
        }

        #endregion Lock
    }

    public class AQ_UpgradeData
    {
        public AQ_UpgradeData()
        {
        }

        /// <summary>
        /// ParseConfig shares the game-data list object, as the shop data does.
        /// </summary>
        public static List<AQ_Upgrade> m_listUpgradeAttri = new List<AQ_Upgrade>();
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_listUpgradeAttri = data.AQ_listUpgradeAttri;
            return true;
        }

        /// <summary>
        /// Appends "boxdata" rows index_1 through index_100 in key order. GetCurUpgrade and
        /// GetPopulationMax depend on this order having ascending lv and expandCount.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string data = null;
            int index = 0;
            while (index < 100)
            {
                index++;
                data = m_pConfReader.GetString("boxdata", "index_" + index, string.Empty);
                if (string.IsNullOrEmpty(data))
                {
                    continue;
                }
                List<string> list = Tools.SplitToStrArr(data, '\t');
                if (list == null) continue;
                AQ_Upgrade upgrade = new AQ_Upgrade();
                upgrade.Init(list);
                m_ConfGameData.AQ_listUpgradeAttri.Add(upgrade);
            }
        }

        /// <summary>
        /// Returns the tier before the first one whose lv exceeds level, or the last tier if none
        /// does. Example: lv values [1,2,3] with level 2 stop at i=2 and return the lv 2 tier. The
        /// list must be non-empty and level at least the first lv, since index i-1 and Count-1 are
        /// read unchecked.
        /// </summary>
        public static AQ_Upgrade GetCurUpgrade(int level)
        {
            AQ_Upgrade cur = null;
            for (int i = 0; i < AQ_UpgradeData.m_listUpgradeAttri.Count; i++)
            {
                if (level < AQ_UpgradeData.m_listUpgradeAttri[i].lv)
                {
                    cur = AQ_UpgradeData.m_listUpgradeAttri[i - 1]; break;
                }
            }
            if (cur == null) cur = AQ_UpgradeData.m_listUpgradeAttri[AQ_UpgradeData.m_listUpgradeAttri.Count - 1];
            return cur;
        }

        public static AQ_Upgrade GetNextUpgrade(AQ_Upgrade upgrade)
        {
            // Uses upgrade.lv as a list index, which yields the next tier when lv values run
            // 1,2,3… from index 0. It returns null for the last tier.
            if (AQ_UpgradeData.m_listUpgradeAttri.Count > upgrade.lv) return AQ_UpgradeData.m_listUpgradeAttri[upgrade.lv];
            return null;
        }

        /// <summary>
        /// A tier whose expandCount exceeds dilatationCount caps the result at the previous tier's
        /// roleMax, or the first tier's if it is at index 0. Otherwise a tier whose lv is at least
        /// level gives its own roleMax. Example tiers (lv1,exp0,10),(lv2,exp1,20),(lv3,exp2,30)
        /// with dilatationCount 1 and level 3 reach i=2 and return 20.
        /// </summary>
        public static int GetPopulationMax(int dilatationCount, int level)
        {
            for (int i = 0; i < AQ_UpgradeData.m_listUpgradeAttri.Count; i++)
            {
                AQ_Upgrade ug = AQ_UpgradeData.m_listUpgradeAttri[i];
                if (dilatationCount < ug.expandCount)
                {
                    if (i > 0) return AQ_UpgradeData.m_listUpgradeAttri[i - 1].roleMax;
                    return ug.roleMax;
                }
                else
                {
                    if (level <= ug.lv) return ug.roleMax;
                }
            }
            return AQ_UpgradeData.m_listUpgradeAttri[AQ_UpgradeData.m_listUpgradeAttri.Count - 1].roleMax;
        }

        /// <summary>
        /// Returns the first tier whose expandCount is at least dilatationCount, or null when the
        /// count is beyond every tier.
        /// </summary>
        public static AQ_Upgrade GetExpandLevel(int dilatationCount)
        {
            for (int i = 0; i < AQ_UpgradeData.m_listUpgradeAttri.Count; i++)
            {
                AQ_Upgrade ug = AQ_UpgradeData.m_listUpgradeAttri[i];
                if (ug.expandCount >= dilatationCount) return ug;
            }
            return null;
        }
    }

    /// <summary>
    /// One aquarium upgrade tier row.
    /// </summary>
    [System.Serializable]
    public class AQ_Upgrade
    {
        public int lv;
        public int roleMax;
        public List<int> awardList = new List<int>();
        public int expandCount;
        public List<int> prices = new List<int>();

        public AQ_Upgrade()
        {
        }

        /// <summary>
        /// Column layout: 0 lv, 1 roleMax, 2 award groups flattened into pairs, 3 expandCount, 4
        /// comma-separated prices. A null or empty list leaves the object unchanged.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
                return;
            this.lv = int.Parse(list_Info[0]);
            this.roleMax = int.Parse(list_Info[1]);
            this.awardList = new List<int>();
            int[][] intAward = Tools.splitStrToIntArr2(list_Info[2], "|", ",", false);
            for (int i = 0; i < intAward.Length; i++)
            {
                for (int j = 0; j < intAward[i].Length; j++)
                    this.awardList.Add(intAward[i][j]);
            }
            this.expandCount = int.Parse(list_Info[3]);
            this.prices = new List<int>();
            int[] intPrice = Tools.splitStrToIntArr(list_Info[4], ",", false);
            for (int i = 0; i < intPrice.Length; i++)
                this.prices.Add(intPrice[i]);
        }
    }
}
