/*
 * Runs the aquarium shop panel: it lays out a three-column grid of shop entries for the fish, item
 * or exchange tab, previews the focused entry as a 3D model with its stats, and sends purchase or
 * exchange requests to the server. Each grid cell carries its AQ_ShopCof in a Link component, and
 * clicks, focus changes and async model-load callbacks read the entry back from there. A purchase
 * stores the entry and quantity in static fields (costShopCof, buyCount), checks the player's
 * balance, asks for confirmation and then calls SendBuy. The static isSending flag blocks further
 * shop clicks until HandleInfoRes, HandleInfoResMerge, error or the next ShowUI clears it. The
 * response handlers use costShopCof.type to decide how to parse the reply, so it must still hold
 * the entry that was sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Model.Msg;
using Happy_BuYu.UITool;
using PokerCommon.Music;
using Happy_BuYu.CustomActivity;
using Sdk;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Singleton-style panel: the static self points at the live instance between ShowUI and
    /// HideUI/DestroyUI, so static callbacks can reach it and check it for null.
    /// </summary>
    class AQ_Shop : BY_BasePanel
    {
        private const string TAG = "AQ_Shop";
        /// <summary>
        /// Currency codes compared against buyList[0] of a shop entry and passed to
        /// GetBuyCountByType; they also pick the price icon in RefreshShopCofInfo.
        /// </summary>
        public const int BUY_TYPE_DIAMOND = 1;
        public const int BUY_TYPE_COUPON = 2;
        public const int BUY_TYPE_FISHCOIN = 6;

        public static AQ_Shop self;

        /// <summary>
        /// Dim, half-transparent tint for the icons of locked entries; unlocked icons are reset to
        /// white so reused cells do not keep the tint.
        /// </summary>
        public static Color LIMIT_ICON_COLOR = new Color(0.35f, 0.35f, 0.35f, 0.5f);
        public UIButton close_btn;
        public UIButton btn_PayCoupon;
        public UIButton btn_PayDiamond;

        public UIButton tab_btn_fish;
        public UIButton tab_btn_item;
        public UIButton tab_btn_change;
        public UIScrollView scrollView;
        public UIButton buy_btn;
        public UIButton exchange_btn;
        public UIButton btn_show_fetter;
        /// <summary>
        /// Set from outside the panel; ShowUI uses it once to show the item tab's red dot and then
        /// clears it.
        /// </summary>
        public static bool isItemRedPoint = false;

        public Transform tabFocusSprTrans;
        public Transform modelPosTrans;
        private Transform funitureModelPosTrans;
        /// <summary>
        /// Holder model shown under furniture previews and hidden for item previews.
        /// </summary>
        private GameObject funitureTableObj; //家具所属的家的模型.
        public UILabel lab_Coupon;
        public UILabel lab_Diamond;
        public UILabel lab_Fishcoin;
        public UILabel name_label;//鱼的名字.
        public UILabel fish_state_label; //鱼的品种.
        public UILabel content_label;
        public UILabel feed_time_lab;
        public UILabel people_value_lab;
        public UILabel exp_lab;
        public UILabel fish_money_lab;
        public UILabel money_lab;
        public UISprite buy_font_spr;
        public UISprite buy_icon;
        public UILabel buy_value_label;
        public UISprite lib_spr_font_fish;
        public UISprite lib_spr_font_item;
        public UISprite lib_spr_font_change;
        public UILabel lib_feed_title;
        public UILabel lib_people_title;
        public UILabel lib_produce_title;
        public UILabel notice_label;
        public UISprite tab_item_red_point;

        GameObject grid_clone;
        /// <summary>
        /// Pool of grid cells kept across openings; cells are reused by index and never destroyed,
        /// only hidden when a tab has fewer entries.
        /// </summary>
        private List<GameObject> gridTransforms = new List<GameObject>();
        /// <summary>
        /// Currently focused cell; its Link holds the entry that the buy, fetter, model-click and
        /// prefab-load callbacks act on.
        /// </summary>
        public GameObject curGridObj;

        /// <summary>
        /// Starts at -1 so no tab counts as current before the first UpdatePage; changeTab skips a
        /// rebuild only when the requested tab equals this value.
        /// </summary>
        private int tabType = -1;

        GameObject curModelObj;

        /// <summary>
        /// Static, so it survives across panel instances and is shared by the static send and
        /// receive methods.
        /// </summary>
        private static bool isSending = false; //是否在等待协议返回的过渡状态中
        /// <summary>
        /// Entry of the last purchase or exchange request; the response handlers read its type, num
        /// and cardList, so it must not be replaced while a request is pending.
        /// </summary>
        public static AQ_ShopCof costShopCof;
        /// <summary>
        /// Quantity of the pending purchase, set only by buyShopItem and read by the fish-coin
        /// check, confirmBuyShopItem and the award popup in HandleInfoRes.
        /// </summary>
        private static int buyCount; //购买数量
        /// <summary>
        /// Request body for message 165 built by SendBuy; Sequential layout keeps the fields in
        /// declared order, and the MyAttribute values on the strings go with that layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendBuy
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();

            public Int32 num;
            public Int32 buyType;
            public Int32 buyCount;

            [MyAttribute(200)]
            public String openId;
            [MyAttribute(200)]
            public String openKey;
            [MyAttribute(200)]
            public String payToken;
            [MyAttribute(100)]
            public String pf;
            [MyAttribute(200)]
            public String pfKey;
            public Int32 zoneid;
            [MyAttribute(200)]
            public String sessionId;
            [MyAttribute(200)]
            public String sessionType;
            public Int32 infullPlatform; //渠道ID.平台来源.0:QQ手Q 1:QQ空间 2:微信好友 3:微博 4:人人 10:朋友圈.
        }

        /// <summary>
        /// Request body for message 161 built by SendMerge, carrying only the shop entry number
        /// after the shared header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendMerge
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();

            public Int32 num;
        }




        /// <summary>
        /// Registers the instance before base setup and hides the exchange tab when
        /// BY_GlobalData.IsIosAuditVer() returns true.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            if (BY_GlobalData.IsIosAuditVer()) {
                tab_btn_change.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Deactivates the panel and drops the static reference so callbacks that check self stop
        /// touching it.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
            // UpdatePage parents the focus sprite under a tab button; putting it back under
            // left_tabs matters because ShowUI finds it again by the path left_tabs/tab_focus_spr.
            tabFocusSprTrans.parent = transform.FindChild("left_tabs");
            self = null;
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /// <summary>
        /// Opens the panel on the tab index passed in objEx, unboxed as int, or tab 0 when objEx is
        /// null. It resolves the scene references by path on every opening, builds the initial cell
        /// pool once, shows the item-tab red dot, resets isSending, then fills the grid through
        /// UpdatePage.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            PlayUIOpenVClose(0);
            int type = 0;
            if (objEx != null)
            {
                type = (int)objEx;
            }
            notice_label.gameObject.SetActive(false);
            // Lookups by path that run on every opening; they rely on HideUI having restored the
            // focus sprite's parent.
            tabFocusSprTrans = transform.FindChild("left_tabs/tab_focus_spr");
            Transform tm = transform.FindChild("left_container/grid_container/grid");
            grid_clone = tm.FindChild("grid_clone").gameObject;
            grid_clone.SetActive(false);
            scrollView = tm.parent.GetComponent<UIScrollView>();

            modelPosTrans = transform.FindChild("right_container/model_pos");
            AddClick(modelPosTrans.gameObject);
            funitureModelPosTrans = transform.FindChild("right_container/funiture_model_pos");
            funitureTableObj = funitureModelPosTrans.FindChild("by_szx_funiture_di").gameObject;


            // Builds 12 cells, four rows of three, only the first time the pool is empty; later
            // openings reuse them.
            int gridCols = 3;
            int gridRows = 12;
            float gridWidth = 130;
            float gridHeigth = 130;
            if (gridTransforms.Count == 0)
            {
                for (int i = 0; i < gridRows; i++)
                {
                    // Row-major layout with 130-unit cells; for i = 4, x = 4 % 3 * 130 = 130 and y
                    // = -4 / 3 * 130 = -130, so the second cell of the second row.
                    float x = i % gridCols * gridWidth;
                    float y = -i / gridCols * gridHeigth;
                    GameObject gridObj = Tools.Instantiate(grid_clone, tm, new Vector3(x, y, 0), Vector3.one);

                    TweenPosition tweenPosition = gridObj.GetComponent<TweenPosition>();
                    if (tweenPosition != null)
                    {
                        tweenPosition.from = new Vector3(x, y - 200, 0);
                        tweenPosition.to = new Vector3(x, y, 0);
                        // Each row's slide-in starts 0.1 s after the previous one on top of a 0.4
                        // s base; row 0 waits 0.5 s and row 1 waits 0.6 s.
                        tweenPosition.delay = 0.1f * (i / gridCols + 1) + 0.4f;
                    }

                    TweenAlpha tweenAlpha = gridObj.GetComponent<TweenAlpha>();
                    if (tweenAlpha != null)
                    {
                        tweenAlpha.delay = 0.1f * (i / gridCols + 1) + 0.4f;
                    }

                    AddClick(gridObj);
                    gridObj.SetActive(true);
                    gridTransforms.Add(gridObj);
                }
            }

            // Opening the shop clears the shop red dot on the bottom bar, and the item-tab dot
            // shown here is consumed by resetting the static flag.
            AQ_Bottom.self.SetShopRedPoint(false);

            if (isItemRedPoint)
            {
                tab_item_red_point.gameObject.SetActive(true);
            }
            else
            {
                tab_item_red_point.gameObject.SetActive(false);
            }
            isItemRedPoint = false;


            MusicManage.PlayMusicByNum("by_lobby_btn_1");

            // Clears any stuck pending state from an earlier request so the tabs and buy button
            // respond after reopening.
            isSending = false;
            refreshMoney();
            UpdatePage(type);

            // Resets the panel position before the open tweens run through ActiveTransformTweens.
            transform.localPosition = new Vector3(0, 0, 400);
            this.gameObject.SetActive(true);
            ActiveTransformTweens(transform);

            this.notice_label.text = TextLib.GetText("alert_800");

            self = this;





        }

        /// <summary>
        /// Copies the coupon, diamond and fish-coin balances into the three labels; also called by
        /// HandleInfoRes after a purchase updates them.
        /// </summary>
        public void refreshMoney()
        {
            var player = GDUtil.myPlay as BY_LbPlayerNode;
            lab_Coupon.text = player.coupon.ToString();
            lab_Diamond.text = player.m_iIntegral.ToString();
            lab_Fishcoin.text = AQ_Aquarium.aquarium.fishCoin.ToString();
        }
        /// <summary>
        /// Rebuilds the grid only when the tab actually changes, then replays the cell animation
        /// for the three-column layout with a 0.1 step.
        /// </summary>
        private void changeTab(int type)
        {
            if (tabType == type)
            {
                return;
            }

            UpdatePage(type);
            ActiveGridAnimation(scrollView.transform, 3, 0.1f);
        }

        /// <summary>
        /// Shows one tab: it swaps the buy and exchange buttons, hides the fish stat rows and fish
        /// model slot on the item tab, moves the focus sprite under the chosen tab button, fills
        /// cells with that tab's list, pads the last row with blank cells, hides the rest and
        /// focuses the first entry.
        /// </summary>
        private void UpdatePage(int type)
        {
            tabType = type;
            scrollView.ResetPosition();

            // Tab 2 is the exchange tab, which uses the exchange button instead of the buy button.
            if (tabType == 2)//tab_exchange
            {
                buy_btn.gameObject.SetActive(false);
                exchange_btn.gameObject.SetActive(true);
            }
            else
            {
                buy_btn.gameObject.SetActive(true);
                exchange_btn.gameObject.SetActive(false);
            }


            // Tab 1 lists furniture and items, which have no feeding, population or production
            // stats and preview in the furniture slot instead of the fish slot.
            if (tabType == 1)//tab_item
            {
                feed_time_lab.transform.parent.parent.gameObject.SetActive(false);
                people_value_lab.transform.parent.parent.gameObject.SetActive(false);
                exp_lab.transform.parent.parent.gameObject.SetActive(false);
                fish_money_lab.transform.parent.parent.gameObject.SetActive(false);
                money_lab.transform.parent.parent.gameObject.SetActive(false);
                modelPosTrans.gameObject.SetActive(false);
                funitureModelPosTrans.gameObject.SetActive(true);
            }
            else
            {
                feed_time_lab.transform.parent.parent.gameObject.SetActive(true);
                people_value_lab.transform.parent.parent.gameObject.SetActive(true);
                exp_lab.transform.parent.parent.gameObject.SetActive(true);
                fish_money_lab.transform.parent.parent.gameObject.SetActive(true);
                money_lab.transform.parent.parent.gameObject.SetActive(true);
                modelPosTrans.gameObject.SetActive(true);
                funitureModelPosTrans.gameObject.SetActive(false);
            }

            //列表
            List<AQ_ShopCof> itemList = null;
            // Tabs other than 0, 1 or 2 leave itemList null.
            if (type == 0)
            {
                tabFocusSprTrans.parent = tab_btn_fish.transform;
                itemList = AQ_ShopData.shopFishList;
            }
            else if (type == 1)
            {
                tabFocusSprTrans.parent = tab_btn_item.transform;
                itemList = AQ_ShopData.shopItemList;
            }
            else if (type == 2)
            {
                tabFocusSprTrans.parent = tab_btn_change.transform;
                itemList = AQ_ShopData.shopExchangeList;
            }
            // Re-seats the focus sprite at a fixed offset inside its new parent, with unit scale,
            // after the reparent.
            tabFocusSprTrans.localPosition = new Vector3(7, 0, 0);
            tabFocusSprTrans.localScale = Vector3.one;

            //创建奖品对象.
            int gridCols = 3;
            float gridWidth = 130;
            float gridHeigth = 130;
            // Reuses pooled cells by index and creates new ones with the same layout and tweens
            // when a list is longer than the pool.
            for (int i = 0; i < itemList.Count; i++)
            {
                AQ_ShopCof shopCof = itemList[i];

                GameObject gridObj;
                // Cells added here stay in gridTransforms, so the pool grows to the longest list
                // shown and is reused afterwards.
                if (i < gridTransforms.Count)
                {
                    gridObj = gridTransforms[i];
                }
                else
                {
                    float x = i % gridCols * gridWidth;
                    float y = -i / gridCols * gridHeigth;
                    gridObj = Tools.Instantiate(grid_clone, grid_clone.transform.parent, new Vector3(x, y, 0), Vector3.one);

                    TweenPosition tweenPosition = gridObj.GetComponent<TweenPosition>();
                    if (tweenPosition != null)
                    {
                        tweenPosition.from = new Vector3(x, y - 200, 0);
                        tweenPosition.to = new Vector3(x, y, 0);
                        tweenPosition.delay = 0.1f * (i / gridCols + 1) + 0.4f;
                    }

                    TweenAlpha tweenAlpha = gridObj.GetComponent<TweenAlpha>();
                    if (tweenAlpha != null)
                    {
                        tweenAlpha.delay = 0.1f * (i / gridCols + 1) + 0.4f;
                    }

                    AddClick(gridObj);
                    gridTransforms.Add(gridObj);
                }

                RefreshOne_shopCof(gridObj.transform, shopCof);
                gridObj.SetActive(true);
            }

            //补齐剩余格子,避免底部露出空洞
            int n = gridCols - itemList.Count % gridCols;
            // n is gridCols minus the remainder, so it is 1 to 3; with 7 entries, 7 % 3 = 1 gives
            // n = 2 blank cells at indexes 7 and 8, and with 9 entries the remainder 0 gives n =
            // 3, a full blank row.
            if (n > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    int index = i + itemList.Count;

                    GameObject gridObj;
                    if (index < gridTransforms.Count)
                    {
                        gridObj = gridTransforms[index];
                    }
                    else
                    {
                        float x = index % gridCols * gridWidth;
                        float y = -index / gridCols * gridHeigth;
                        gridObj = Tools.Instantiate(grid_clone, grid_clone.transform.parent, new Vector3(x, y, 0), Vector3.one);

                        TweenPosition tweenPosition = gridObj.GetComponent<TweenPosition>();
                        if (tweenPosition != null)
                        {
                            tweenPosition.from = new Vector3(x, y - 200, 0);
                            tweenPosition.to = new Vector3(x, y, 0);
                            tweenPosition.delay = 0.1f * (i / gridCols + 1) + 0.4f;
                        }

                        TweenAlpha tweenAlpha = gridObj.GetComponent<TweenAlpha>();
                        if (tweenAlpha != null)
                        {
                            tweenAlpha.delay = 0.1f * (i / gridCols + 1) + 0.4f;
                        }

                        AddClick(gridObj);
                        gridTransforms.Add(gridObj);
                    }

                    // Blank cells get a null entry, which shows the empty icon and leaves a Link
                    // with no entry that the grid click handler ignores.
                    RefreshOne_shopCof(gridObj.transform, null);
                    gridObj.SetActive(true);
                }
            }
            //隐藏剩余格子
            int mod = gridTransforms.Count - itemList.Count - n;
            // Hides every pooled cell past the entries and padding; with a pool of 15 and 7
            // entries plus 2 blanks, cells 9 to 14 are hidden.
            if (mod > 0)
            {
                for (int i = itemList.Count + n; i < gridTransforms.Count; i++)
                {
                    gridTransforms[i].SetActive(false);
                }
            }
            // Focuses the first cell, which makes the first entry the default buy target.
            setFocusGridObj(gridTransforms[0], itemList[0]);//设置焦点.
        }

        /// <summary>
        /// Draws one cell from its entry and stores the entry in the cell's Link so clicks can
        /// recover it later. A null entry gives a blank cell; otherwise it picks a fish icon on the
        /// fish and exchange tabs or a furniture or item icon by entry type, dims locked icons and
        /// fills the description badge with unlock conditions or the exchange card count.
        /// </summary>
        private void RefreshOne_shopCof(Transform tm, AQ_ShopCof shopCof)
        {
            UISprite empty_icon = tm.FindChild("child/back_icon").GetComponent<UISprite>();
            UISprite fish_icon = tm.FindChild("child/fish_icon").GetComponent<UISprite>();
            UISprite funiture_icon = tm.FindChild("child/funiture_icon").GetComponent<UISprite>();
            UILabel descLabel = tm.FindChild("child/desc_back_icon/desc_label").GetComponent<UILabel>();
            GameObject red_piont = tm.FindChild("child/red_piont_icon").gameObject;

            //设置mValue.
            Link li = tm.gameObject.GetComponent<Link>();
            // The Link is added on first use and then reused, so a recycled cell always has its
            // entry replaced, including with null.
            if (li == null)
            {
                li = tm.gameObject.AddComponent<Link>();
            }
            li.LinkObject = shopCof;

            if (shopCof == null)
            {
                empty_icon.gameObject.SetActive(true);
                fish_icon.gameObject.SetActive(false);
                funiture_icon.gameObject.SetActive(false);
                descLabel.transform.parent.gameObject.SetActive(false);
                red_piont.SetActive(false);
                return;
            }

            empty_icon.gameObject.SetActive(false);
            //刷新icon.
            bool isLimit = shopCof.isLimit;     //是否被限制，不被允许购买
            // The fish icon is used on both the fish and exchange tabs, since itemNum is looked up
            // as a fish there.
            if (tabType == 0 || tabType == 2)
            {
                AQ_FishCof fishCof = AQ_FishData.GetAQ_FishCofByNum(shopCof.itemNum);
                GameTools.SetPicUISprite(fish_icon, fishCof.GetFishIconName(), true);
                fish_icon.gameObject.SetActive(true);
                if (isLimit)
                {
                    fish_icon.color = LIMIT_ICON_COLOR;
                }
                else
                {
                    fish_icon.color = Color.white;
                }
                funiture_icon.gameObject.SetActive(false);
            }
            else
            {
                funiture_icon.gameObject.SetActive(true);
                fish_icon.gameObject.SetActive(false);
                // On the item tab, type 2 entries take their icon from the furniture table and
                // type 3 entries from the item table; any other type keeps the cell's previous
                // sprite.
                if (shopCof.type == 2)
                {
                    //家具icon名称.
                    AQ_FunitureCof funitureCof = AQ_FunitureData.getFunitureCof(shopCof.itemNum);
                    GameTools.SetPicUISprite(funiture_icon, funitureCof.icon, true);
                }
                else if (shopCof.type == 3)
                {
                    //道具icon名称.
                    AQ_ItemCof itemCof = AQ_ItemData.getItemCof(shopCof.itemNum);
                    GameTools.SetPicUISprite(funiture_icon, itemCof.icon, true);
                }
                if (isLimit)
                {
                    funiture_icon.color = LIMIT_ICON_COLOR;
                }
                else
                {
                    funiture_icon.color = Color.white;
                }
            }

            // Locked entries list their unlock conditions in the badge, one line each.
            if (isLimit)
            {
                BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
                int vipLevel = BY_VipProfiles.GetVipLevel(player.m_iTotalInfullNum / 100);
                StringBuilder sb = new StringBuilder();
                // lockConditionArr is read as (type, value) pairs; [1, 20, 2, 3] gives the
                // alert_633 text with 20 and, on a new line, the alert_634 text with 3. A trailing
                // odd element is skipped by the division by 2, and unknown types add nothing.
                for (int i = 0; i < shopCof.lockConditionArr.Count / 2; i++)
                {
                    int type = shopCof.lockConditionArr[i * 2];
                    int value = shopCof.lockConditionArr[i * 2 + 1];
                    if (type == 1)  //等级
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("\n");
                        }
                        sb.Append(string.Format(TextLib.GetText("alert_633"), value));
                    }
                    else if (type == 2) //VIP
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("\n");
                        }
                        sb.Append(string.Format(TextLib.GetText("alert_634"), value));
                    }
                    else if (type == 3) //炮倍
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("\n");
                        }
                        sb.Append(string.Format("炮倍{0}开放", value));
                    }
                }

                descLabel.transform.parent.gameObject.SetActive(true);
                descLabel.text = sb.ToString();
            }
            else
            {
                if (tabType == 2)   //tab_exchange
                {
                    //兑换金额文本.
                    int cardId = shopCof.cardList[0];
                    // cardList holds the required card id at 0 and the needed count at 1; owning 3
                    // of 10 shows "3/10".
                    int needCount = shopCof.cardList[1];

                    BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
                    int count = player.GetPropCount(cardId);
                    descLabel.text = count.ToString() + "/" + needCount.ToString();
                    descLabel.transform.parent.gameObject.SetActive(true);

                }
                else
                {
                    descLabel.transform.parent.gameObject.SetActive(false);
                }
            }

            //刷新红点
            if (shopCof.isRedPoint)
            {
                red_piont.SetActive(true);
            }
            else
            {
                red_piont.SetActive(false);
            }

        }

        /// <summary> 设置焦点格子. </summary>
        public void setFocusGridObj(GameObject gridObj, AQ_ShopCof shopCof)
        {

            //旧的焦点格子 去掉 焦点边框
            if (curGridObj != null)
            {
                // Resets the previous cell to the normal frame before the new cell gets the
                // highlighted frame; if both are the same cell, it ends up highlighted.
                UISprite gridSprite = curGridObj.GetComponent<UISprite>();
                gridSprite.spriteName = "by_szx_sd_gzbg";
            }
            // Records the new focus first because RefreshShopCofInfo and the async model callbacks
            // read the entry from curGridObj's Link.
            curGridObj = gridObj;
            //设置焦点格子的 焦点边框
            UISprite focusSprite = curGridObj.GetComponent<UISprite>();
            focusSprite.spriteName = "by_szx_sd_gzbg2";


            RefreshShopCofInfo(gridObj.transform, shopCof);

            // Types 1 and 2 have a fetter info page, opened from btn_show_fetter in OnClick; type
            // 3 does not.
            if (shopCof.type == 1 || shopCof.type == 2)
            {
                btn_show_fetter.gameObject.SetActive(true);
            }
            else
            {
                btn_show_fetter.gameObject.SetActive(false);
            }

            //去掉红点.
            shopCof.isRedPoint = false;
            // Focusing an entry marks it as seen, both in the entry data and on the cell's dot.
            GameObject red_piont = gridObj.transform.FindChild("child/red_piont_icon").gameObject;
            red_piont.SetActive(false);
        }

        /// <summary> 设置焦点格子 . </summary>
        public void setFocusGridIndex(int index)
        {
            // Moves focus to the first grid cell paired with the first entry of the fish list.
            setFocusGridObj(gridTransforms[0], AQ_ShopData.shopFishList[0]);
        }

        /// <summary>
        /// Replaces the preview model and fills the info labels for the focused entry. Type 1 shows
        /// a fish model and stats, type 2 a furniture model on its holder and type 3 an item
        /// object; the price row shows the currency from buyList[0] and the amount from buyList[1],
        /// or "???" while IsLimit() is true.
        /// </summary>
        private void RefreshShopCofInfo(Transform tm, AQ_ShopCof shopCof)
        {
            //刷新模型.
            if (curModelObj != null)
            {
                // The old preview goes back to the pool before a new one is placed, so only one
                // model is shown at a time.
                PoolManager.DestroyAddPool(curModelObj, 10);
                curModelObj = null;
            }

            if (shopCof.type == 1)
            {
                //鱼.
                AQ_FishCof fishCof = AQ_FishData.GetAQ_FishCofByNum(shopCof.itemNum);
                // Gets a fish model for the preview; when this returns null, prefabFishFinish is
                // passed as the callback that places the model once it loads.
                GameObject cacheObj = AQ_FishManager.self.GetFishByFishNum(fishCof.fishNum, modelPosTrans, prefabFishFinish);
                if (cacheObj != null)
                {
                    curModelObj = cacheObj;
                    curModelObj.transform.localRotation = Quaternion.Euler(0, fishCof.showAngle, 0);

                    // showScale is multiplied by 100 before it is applied; a showScale of 0.8
                    // gives a local scale of 80.
                    curModelObj.transform.localScale = Vector3.one * fishCof.showScale * 100;

                    Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);
                }

                //---名字.
                name_label.text = fishCof.GetFishName();
                //---鱼品种名.
                fish_state_label.text = fishCof.GetFishGrowName();
                fish_state_label.gameObject.SetActive(true);
                //---描述.
                content_label.text = fishCof.GetFishDesc();
                //---其他.
                feed_time_lab.text = Tools.formatTime(fishCof.productionTime * 60);
                people_value_lab.text = fishCof.population.ToString();
                money_lab.text = AQ_Data.getGoldLvDesc(fishCof.getProduceGold());
                exp_lab.text = AQ_Data.getExpLvDesc(fishCof.productionExp);
                fish_money_lab.text = AQ_Data.getFishMoneyLvDesc(fishCof.productionFishCoin);

                //---购买数量大于0显示提示文本.
                int couponCount = shopCof.GetBuyCountByType(BUY_TYPE_COUPON);
                // The notice label is shown for a fish only when it has a coupon price.
                if (couponCount > 0)
                {
                    notice_label.gameObject.SetActive(true);
                }
                else
                {
                    notice_label.gameObject.SetActive(false);
                }
            }
            else
            {
                notice_label.gameObject.SetActive(false);
                fish_state_label.gameObject.SetActive(false);
                if (shopCof.type == 2)
                {
                    //家具.
                    AQ_FunitureCof funitureCof = AQ_FunitureData.getFunitureCof(shopCof.itemNum);

                    // Tries a direct load from the furniture prefab folder; if it returns nothing,
                    // an async pool load is started and prefabFunitureFinish places the model
                    // later.
                    curModelObj = ResourceManager.LoadGameObject(funitureCof.num.ToString(), "BY/SGamePrefab/Aquarium/funiture");
                    if (curModelObj != null)
                    {
                        curModelObj.transform.parent = funitureModelPosTrans;
                        curModelObj.transform.localPosition = Vector3.zero;
                        curModelObj.transform.localScale = Vector3.one * funitureCof.showScale * 100;
                        curModelObj.transform.localRotation = Quaternion.Euler(350, funitureCof.showAngle, 0);
                        Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);
                    }
                    else
                    {
                        ResourceManager.CreatePrefabPoolAsync("funiture", funitureCof.num.ToString(), prefabFunitureFinish);
                    }

                    //---名字.
                    name_label.text = funitureCof.getFunitureName();

                    //---描述.
                    content_label.text = funitureCof.getFunitureDesc();

                    funitureTableObj.SetActive(true);
                }
                else if (shopCof.type == 3)
                {
                    //道具
                    AQ_ItemCof itemCof = AQ_ItemData.getItemCof(shopCof.itemNum);
                    curModelObj = itemCof.createObj(funitureModelPosTrans);
                    // Items of type 2 are raised by 80 units in the preview slot; all others sit
                    // at the slot origin.
                    if (itemCof.type == 2)
                    {
                        curModelObj.transform.localPosition = new Vector3(0, 80, 0);
                    }
                    else
                    {
                        curModelObj.transform.localPosition = Vector3.zero;
                    }

                    Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);

                    //---名字.
                    name_label.text = itemCof.getItemName();

                    //---描述.
                    content_label.text = itemCof.getItemDesc();

                    funitureTableObj.SetActive(false);
                }


            }

            //---购买消耗.
            if (shopCof.buyList[0] == BUY_TYPE_COUPON)
            {
                // buyList[0] is the currency code; a code other than the three constants leaves
                // the icon unchanged.
                buy_icon.spriteName = "by_lobby_dq_icon";
            }
            else if (shopCof.buyList[0] == BUY_TYPE_DIAMOND)
            {
                buy_icon.spriteName = "by_lobby_icon_diamond";
            }
            else if (shopCof.buyList[0] == BUY_TYPE_FISHCOIN)
            {
                buy_icon.spriteName = "by_szx_fb";
            }
            // Locked entries hide their price as "???" instead of buyList[1].
            bool islimit = shopCof.IsLimit();
            if (islimit)
            {
                buy_value_label.text = "???";
            }
            else
            {
                buy_value_label.text = shopCof.buyList[1].ToString();
            }

        }

        /// <summary>
        /// Async callback for a fish model load; it reads the entry from the focused cell, so a
        /// load that finishes after the focus has moved is checked against the current selection.
        /// </summary>
        public void prefabFishFinish(GameObject cacheObj)
        {
            Link li = curGridObj.GetComponent<Link>();
            AQ_ShopCof shopCof = (AQ_ShopCof)li.LinkObject;
            if (shopCof.type == 1)
            {
                //鱼.
                AQ_FishCof fishCof = AQ_FishData.GetAQ_FishCofByNum(shopCof.itemNum);
                // The loaded prefab's name is compared with the fish number as text, and a model
                // for a fish that is no longer focused is dropped.
                if (!fishCof.fishNum.ToString().Equals(cacheObj.name)) //当前选中的鱼，和创建的鱼不是一致的，就不处理了
                {
                    return;
                }
                if (curModelObj != null)
                {
                    PoolManager.DestroyAddPool(curModelObj, 10);
                    curModelObj = null;
                }
                // The preview is a fresh instance of the loaded prefab, not the prefab itself.
                curModelObj = Tools.Instantiate(cacheObj, modelPosTrans, Vector3.zero, Vector3.one);
                // Unity appends "(Clone)" to instantiated names; removing it keeps the name equal
                // to the number string used in the comparisons above.
                curModelObj.name = curModelObj.name.Replace("(Clone)", string.Empty);
                curModelObj.transform.localRotation = Quaternion.Euler(0, fishCof.showAngle, 0);

                curModelObj.transform.localScale = Vector3.one * fishCof.showScale * 100;

                Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);
            }

        }

        /// <summary>
        /// Async callback for a furniture model load; it applies the same stale-selection check as
        /// prefabFishFinish, then places the model in the furniture slot.
        /// </summary>
        public void prefabFunitureFinish(GameObject cacheObj)
        {
            Link li = curGridObj.GetComponent<Link>();
            AQ_ShopCof shopCof = (AQ_ShopCof)li.LinkObject;
            if (shopCof.type == 2)
            {
                //家具.
                AQ_FunitureCof funitureCof = AQ_FunitureData.getFunitureCof(shopCof.itemNum);

                // Compares the prefab name with the furniture number as text, so a load for an
                // earlier selection is ignored.
                if(!funitureCof.num.ToString().Equals(cacheObj.name)) //当前选中的家具，和创建的家具不是一致的，就不处理了
                {
                    return;
                }

                if (curModelObj != null)
                {
                    PoolManager.DestroyAddPool(curModelObj, 10);
                    curModelObj = null;
                }
                curModelObj = Tools.Instantiate(cacheObj, modelPosTrans, Vector3.zero, Vector3.one);
                curModelObj.name = curModelObj.name.Replace("(Clone)", string.Empty);
                // Created under the fish slot and then moved under the furniture slot before
                // position, scale and the tilted rotation are set.
                curModelObj.transform.parent = funitureModelPosTrans;
                curModelObj.transform.localPosition = Vector3.zero;
                curModelObj.transform.localScale = Vector3.one * funitureCof.showScale * 100;
                curModelObj.transform.localRotation = Quaternion.Euler(350, funitureCof.showAngle, 0);

                Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);
            }
        }


        /// <summary>
        /// Handles every click on the panel. The close and pay buttons work at any time; all others
        /// are ignored while isSending is true, so no new tab change, purchase or focus change
        /// happens while a request is pending.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            CPrint.printWarning("AQ_Shop _OnClick_go.name=" + go.name + ",isSending=" + isSending);

            // Closing runs the close animation, which then calls HideUI.
            if (go == close_btn.gameObject)
            {
                PlayUIOpenVClose(1, "HideUI");
            }
            else if (go == btn_PayCoupon.gameObject)
            {
                MusicManage.PlayMusicByNum("by_lobby_btn_1");
                UI_Pay.OpenUI("103", null);
            }
            else if (go == btn_PayDiamond.gameObject)
            {
                MusicManage.PlayMusicByNum("by_lobby_btn_1");


                // When BY_GlobalData.IsShowFirstPay() is true, the diamond button opens the
                // first-recharge window with ChargeGem as its callback; otherwise it opens UI_Pay
                // with "102" directly.
                if (BY_GlobalData.IsShowFirstPay())
                {
                    UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(ChargeGem));
                }
                else
                {
                    UI_Pay.OpenUI("102", null);
                }
            }

            // The close and pay branches do not return, so they fall through to this check and to
            // the chain below, where they match nothing.
            if (isSending)
            {
                return;
            }


            if (go == tab_btn_fish.gameObject)
            {
                changeTab((int)ETab.fish);
            }
            else if (go == tab_btn_item.gameObject)
            {
                changeTab((int)ETab.item);
                tab_item_red_point.gameObject.SetActive(false);//去掉布局红点.
            }
            else if (go == tab_btn_change.gameObject)
            {//兑换界面
                // The exchange tab button shows a notice alert here and does not call changeTab.
                BY_AlertPanel.m_instance.Display("功能暂未开启，敬请期待!", null, null, false);
            }

            else if (go == buy_btn.gameObject)
            {//购买按钮
                //购买进入购买的流程
                if (curGridObj != null)
                {
                    Link li = curGridObj.GetComponent<Link>();
                    if (li != null)
                    {
                        AQ_ShopCof shopCof = (AQ_ShopCof)li.LinkObject;
                        // A positive level from IsLimitLevel blocks the purchase with a level
                        // message; zero or less lets it go on.
                        int level = shopCof.IsLimitLevel();
                        if (level > 0)
                        {
                            BY_AlertPanel.m_instance.Display(string.Format("达到{0}级以后可购买", level), null, null, true);
                        }
                        else
                        {
                            //道具需要另外一个弹窗进行购买
                            if (shopCof.type == 3)
                            {
                                // Type 3 entries open UIId_AQ_BuyItemUI with the entry; fish and
                                // furniture are bought one at a time through buyShopItem.
                                UIManager.OpenUI(UI_Id.UIId_AQ_BuyItemUI, shopCof);
                            }
                            else
                            {
                                buyShopItem(shopCof, 1);
                            }

                        }
                    }
                }

            }
                        
            else if (go == btn_show_fetter.gameObject)
            {//展示信息界面
                if (curGridObj != null)
                {
                    Link li = curGridObj.GetComponent<Link>();
                    if (li != null)
                    {
                        if (li.LinkObject != null)
                        {
                            AQ_ShopCof shopCof = (AQ_ShopCof)li.LinkObject;
                            if (shopCof.type == 1)
                            {
                                AQ_FishCof fishCof = AQ_FishData.GetAQ_FishCofByNum(shopCof.itemNum);
                                UIManager.OpenUI(UI_Id.UIId_AQ_Fetter, fishCof);
                            }
                            else if (shopCof.type == 2)
                            {
                                AQ_FunitureCof fc = AQ_FunitureData.getFunitureCof(shopCof.itemNum);
                                UIManager.OpenUI(UI_Id.UIId_AQ_Fetter, fc);

                            }
                        }
                    }
                }
            }
            else if (go == modelPosTrans.gameObject)
            {//点击模型效果(鱼游速加速)
                // Clicking the fish preview speeds up its swim animation, only when the focused
                // entry is a fish.
                if (curGridObj != null)
                {
                    Link li = curGridObj.GetComponent<Link>();
                    if (li != null)
                    {
                        AQ_ShopCof shopCof = (AQ_ShopCof)li.LinkObject;
                        if (shopCof.type == 1)
                        {
                            StartCoroutine(OnEnumeratorChangeSpeed(curModelObj, 2f));
                        }
                    }
                }
            }
            else
            {

                // Any other clicked object is matched against the pooled cells; blank cells have a
                // null entry and do not change focus, and clicking the focused cell again does
                // nothing.
                for (int i = 0; i < gridTransforms.Count; i++)
                {
                    if (go == gridTransforms[i])
                    {
                        if (curGridObj != go)
                        {
                            Link li = go.GetComponent<Link>();
                            if (li != null)
                            {
                                if (li.LinkObject != null)
                                {
                                    AQ_ShopCof shopCof = (AQ_ShopCof)li.LinkObject;
                                    setFocusGridObj(go, shopCof);
                                }
                            }
                        }

                        return;
                    }
                }
            }

        }


        /// <summary>
        /// 改变游戏对象的速度
        /// </summary>
        /// <param name="speed">速度的数值</param>
        /// <returns></returns>
        public static IEnumerator OnEnumeratorChangeSpeed(GameObject obj, float speed)
        {
            // Looks up the swim0 clip on the first Animation found under the model and leaves if
            // that clip is missing.
            Animation anim = obj.GetComponentInChildren<Animation>();
            if (anim["swim0"] == null)
            {
                yield break;
            }

            // Doubles the clip speed for one second of scaled time, then puts it back to 1.
            anim["swim0"].speed = 2f;
            yield return new WaitForSeconds(1);
            anim["swim0"].speed = 1f;
        }

        /// <summary> 用鱼币购买. </summary>
        public static void ShopBuyItemByFishCoin(AQ_ShopCof shopCof)
        {
            // Uses the static buyCount, so buyShopItem must have set the quantity first; the total
            // is the fish-coin unit cost times that count, for example 40 times 3 is 120.
            costShopCof = shopCof;

            int count = shopCof.GetBuyCountByType(BUY_TYPE_FISHCOIN) * buyCount;
            // Too few fish coins shows alert_598 with ReturnToCopyMap as the callback; otherwise
            // alert_595 shows the total and confirmBuyShopItem sends the request on confirm.
            if (AQ_Aquarium.aquarium.fishCoin < count)
            {
                BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_598"), TextLib.GetText("item_name_3")), null, ReturnToCopyMap, true);
            }
            else
            {
                BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_595"), count, TextLib.GetText("item_name_3")), TextLib.GetText("alert_001"), confirmBuyShopItem, true, null, -1, null, true);
            }
        }

        /// <summary> 购买商店物品. </summary>
        public static void buyShopItem(AQ_ShopCof shopCof, int count)
        {
            // Stores the entry and quantity in statics so the confirmation callback and the
            // response handler can read them later.
            costShopCof = shopCof;
            buyCount = count;
            //购买.
            BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
            // buyList[0] picks the currency; fish-coin purchases go to ShopBuyItemByFishCoin, and
            // other codes do nothing.
            int buyType = shopCof.buyList[0];
            if (buyType == BUY_TYPE_COUPON)
            {
                // Cost is the coupon unit cost times the quantity, for example 50 times 2 is 100;
                // if the balance is lower, the alert offers CallBack_AlertBuyCoupon.
                int costCount = shopCof.GetBuyCountByType(BUY_TYPE_COUPON) * buyCount;
                if (player.coupon < costCount)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, CallBack_AlertBuyCoupon, false, null, 0);
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_595"), costCount, TextLib.GetText("item_name_2")), TextLib.GetText("alert_001"), confirmBuyShopItem, true, null, -1, null, true);
                }
            }
            else if (buyType == BUY_TYPE_DIAMOND)
            {
                int costCount = shopCof.GetBuyCountByType(BUY_TYPE_DIAMOND) * buyCount;
                if (player.m_iIntegral < costCount)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_101"), null, ShowChargeGemPanel, true);
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_595"), costCount, TextLib.GetText("item_name_1")), TextLib.GetText("alert_001"), confirmBuyShopItem, true, null, -1, null, true);
                }
            }
            else if (buyType == BUY_TYPE_FISHCOIN)
            {
                ShopBuyItemByFishCoin(shopCof);
            }

        }

        /// <summary>
        /// Callback for the first-recharge window; opens UI_Pay with "102".
        /// </summary>
        private void ChargeGem()
        {
            UI_Pay.OpenUI("102", null);
        }


        /// <summary>
        /// Confirmation callback; sends the stored entry number, its currency code and the stored
        /// quantity.
        /// </summary>
        public static void confirmBuyShopItem()
        {

            SendBuy(costShopCof.num, costShopCof.buyList[0], buyCount);
        }

        /// <summary>
        /// Sends an exchange only for fish entries; other types do nothing.
        /// </summary>
        public static void confirmMergeShopItem()
        {
            if (costShopCof.type == 1)
            {
                SendMerge(costShopCof.num);
            }
        }

        #region 回调函数
        public static void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge(null);
        }

        //弹窗，点击卷的购买
        static void CallBack_AlertBuyCoupon()
        {
            UI_Pay.OpenUI("103", null);
        }
        /// <summary>
        /// Closes the shop if it is open, then runs UIManager.BackSelectUISceneHideUI,
        /// AQ_GameMain.closeAQ_Game and the copy-map mode button of UI_ModeSelect, in that order.
        /// </summary>
        static void ReturnToCopyMap()
        {
            if ((null != self))
            {
                self.PlayUIOpenVClose(1, "HideUI");
            }

            UIManager.BackSelectUISceneHideUI();
            AQ_GameMain.closeAQ_Game();
            UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_CopyMap);
        }

        /// <summary>
        /// Clears the pending flag after a failed request so the shop takes clicks again, and
        /// closes the current aquarium guide step if the guide UI is open.
        /// </summary>
        public static void error()
        {
            //为了保证顺序性,发送一条，就必须等待返回,注销后才能发另外一条
            isSending = false;

            //失败，新手引导当前引导引导中断，开启下一个引导.
            if (AQ_FishGuideUI.self != null)
            {
                AQ_FishGuideUI.self.closeGuide();
            }
        }

        #endregion


        #region 请求协议个返回方法

        //请求水族箱商品购买.
        public static void SendBuy(int num, int buyType, int buyCount)
        {
            CPrint.printString("AQ_ShopDataSendBuy --- 水族箱-商店购买鱼-num:" + num + ",buyType:" + buyType);
            // Set before sending so OnClick rejects further shop actions until a response handler
            // or error clears it.
            isSending = true;
            sendBuy temp = new sendBuy();

            temp.num = num;
            temp.buyType = buyType;
            temp.buyCount = buyCount;

            temp.openId = BY_GlobalData.g_openId;
            temp.openKey = BY_GlobalData.g_openKey;
            temp.payToken = Constant_Tencent.token_Pay;
            temp.pf = Constant_Tencent.pf;
            temp.pfKey = Constant_Tencent.pfKey;
            temp.sessionId = Constant_Tencent.sessionId;
            temp.sessionType = Constant_Tencent.sessionType;
            temp.zoneid = 2;
            temp.infullPlatform = 0;

            if (CPrint.isPrint)
            {
                Debug.Log("AQ_ShopopenId=" + temp.openId + ",pf="
                + temp.pf + ",sessionType=" + temp.sessionType + ",infullPlatform=" + temp.infullPlatform);
            }
            // Sends the request as message 165; the reply is read by HandleInfoRes.
            BY_LbHttpMsgReq.HttpSendMsg(165, temp, true);
        }

        /// <summary>
        /// Reads the purchase reply: the diamond, fish-coin and coupon balances first, then a block
        /// whose layout depends on costShopCof.type. It updates the top bars, the panel and storage
        /// money labels, adds the bought fish, furniture or items to the aquarium, shows the award
        /// popup and clears isSending.
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg)
        {

            // Reading starts at byte offset 4 of the message.
            int index = 4;
            DataInputStream dis = new DataInputStream(pMsg, index);


            BY_LbPlayerNode tarNode = GDUtil.myPlay as BY_LbPlayerNode;
            // The stream is read in a fixed order: diamonds, fish coins and coupons, each as an
            // int, before the per-type block.
            tarNode.m_iIntegral = dis.ReadInt();//钻石数
            //刷新顶部
            UI_Lb_Top.self.SetMoneyEtc((int)UI_Top.MoneyType.Diamond, tarNode.m_iIntegral);
            AQ_Top.self.SetMoneyEtc((int)UI_Top.MoneyType.Diamond, tarNode.m_iIntegral); //刷新水族箱顶部UI

            AQ_Aquarium.aquarium.fishCoin = dis.ReadInt(); //产出:鱼币
            AQ_Top.self.SetMoneyEtc((int)UI_Top.MoneyType.FishCoin, AQ_Aquarium.aquarium.fishCoin);

            // Coupons spent are worked out as old minus new balance; going from 500 to 350 reports
            // 150 to the consumer-rebate activity.
            int couponOlder = (int)tarNode.coupon;
            tarNode.coupon = (TssSdtInt)dis.ReadInt();//卷数量
            UI_Lb_Top.self.SetMoneyEtc((int)UI_Top.MoneyType.Coupon, (int)tarNode.coupon); //刷新顶部
            
            CustomizeActivityManage.UpdateActivityProgress(CustomActivity.BY_CustomizeActivityData.ActivityType.CA_ConsumerRebate, couponOlder-(int)tarNode.coupon);

            if (null != self)
            {
                self.refreshMoney();
            }

            if (AQ_Storage.self != null)
            {
                AQ_Storage.self.refreshMoney();
            }

            // The reply has no type field of its own, so the layout is chosen from the stored
            // costShopCof; if it does not match the entry that was sent, the rest of the stream is
            // misread.
            if (costShopCof.type == 1)		//产出:鱼:
            {//一条鱼可以批量购买
                // Fish block: a byte count, then for each fish an id, a fish number, a position
                // byte and three timestamps in seconds.
                int fishCount = dis.ReadByte(); //产出:数量
                for (int i = 0; i < fishCount; i++)			//产出for:
                {
                    int roomFishid = dis.ReadInt(); //产出:Id
                    int fishNum = dis.ReadInt(); //产出:fishNum

                    AQ_Fish fish = new AQ_Fish(fishNum);
                    fish.id = roomFishid;
                    fish.fishNum = fish.fishCof.fishNum;
                    fish.fishPos_Type = dis.ReadByte(); //产出:fishPos_Type
                    // Seconds are widened to long before multiplying by 1000; a value of
                    // 1,700,000,000 seconds would overflow int as milliseconds.
                    fish.enterTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L); //产出:enterTime
                    fish.nextProduceTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L); //产出:nextProduceTime
                    fish.nextSickTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L); //产出:nextSickTime

                    // Position type 1 puts the fish in the tank and starts its grade state; any
                    // other value puts it in storage.
                    if (fish.fishPos_Type == 1)
                    {
                        AQ_Aquarium.aquarium.AddFishToTank(fish);
                        fish.EnterFishGrade();
                    }
                    else
                    {
                        AQ_Aquarium.aquarium.AddFishToStorage(fish);
                    }
                    //打开红点.
                    fish.isRedPoint = true;
                }
                if (AQ_Storage.self != null)
                {
                    AQ_Storage.self.UpdatePage((int)EStroage.fish);//刷新界面
                }

                //刷新空间值.
                AQ_Aquarium.aquarium.SetSpaceLabel();

                AQ_Bottom.self.SetStoreRedPoint((int)EStroage.fish);
                if (AQ_HelperUI.self != null)
                {
                    AQ_HelperUI.self.ShowHelperUI();
                }

                //新手引导.
                bool isIgnoreGuideFinish = false;
                // The buy-fish guide is queued only if it is not finished yet and the tank already
                // holds at least one fish.
                if (!AQ_FishGuideUI.isGuideFinish((int)AQ_FishGuideUI.EGuideType.buy_fish) && AQ_Aquarium.aquarium.fishTankList.Count > 0)
                {
                    AQ_FishGuideUI.addWaitGuide((int)AQ_FishGuideUI.EGuideType.buy_fish);
                    isIgnoreGuideFinish = true;
                }

                int fishCountSum = fishCount;

                //成就.
                Task.AddTaskTimes((int)TaskNumEnum.NUM_SZX_BUY_FISH, fishCountSum);
            }
            else if (costShopCof.type == 2)		//产出:家具:
            {
                // Furniture block: a byte count, then for each piece an id, a number and a
                // position byte, plus two floats only when the position type is 1.
                int funitureCount = dis.ReadByte(); //产出:数量
                for (int i = 0; i < funitureCount; i++)			//产出for:
                {
                    int roomFunitureid = dis.ReadInt(); //产出:Id
                    int funitureNum = dis.ReadInt(); //产出:funitureNum

                    AQ_Funiture funiture = new AQ_Funiture(roomFunitureid, funitureNum);
                    funiture.posType = dis.ReadByte();
                    // Type 1 furniture is placed in the tank at the position built from the two
                    // floats; anything else goes to storage and has no coordinates in the stream.
                    if (funiture.posType == 1)
                    {
                        float px = dis.ReadFloat();
                        float py = dis.ReadFloat();
                        Vector3 iniPos = funiture.GetPosition(px, py);
                        funiture.Init(iniPos);
                        AQ_Aquarium.aquarium.funiTankList.Add(funiture);
                    }
                    else
                    {
                        AQ_Aquarium.aquarium.funiStorageList.Add(funiture);
                    }
                    //打开红点.
                    funiture.isRedPoint = true;
                }

                AQ_HelperUI.self.SetFunitureSpace();
                if (AQ_Storage.self != null)
                {
                    AQ_Storage.self.UpdatePage((int)EStroage.funiture);//刷新界面
                }

                if (!AQ_FishGuideUI.isGuideFinish((int)AQ_FishGuideUI.EGuideType.buy_funiture))
                {
                    //新手引导.
                    AQ_FishGuideUI.addWaitGuide((int)AQ_FishGuideUI.EGuideType.buy_funiture);
                }

                AQ_Bottom.self.SetStoreRedPoint((int)EStroage.funiture);

                //成就.
                Task.AddTaskTimes((int)TaskNumEnum.NUM_SZX_BUY_FURNITURE, funitureCount);
            }
            else if (costShopCof.type == 3)		//产出:道具:
            {
                // Item block: one prop number and the count, handed to SetAqItem instead of being
                // read as a list.
                int propNum = dis.ReadInt(); //产出:propNum
                int propCount = dis.ReadInt(); //产出:propCount

                AQ_Aquarium.aquarium.SetAqItem(propNum, propCount); //添加数据
                //刷新灌子底下的数量
                if (propNum == 2211)
                {
                    // Prop 2211 refreshes the counter from SetDrugNum and prop 2201 the one from
                    // SetFoodNum on the bottom bar.
                    AQ_Bottom.self.SetDrugNum();
                }
                else if (propNum == 2201)
                {
                    AQ_Bottom.self.SetFoodNum();
                }

                if (AQ_Storage.self != null)
                {
                    AQ_Storage.self.UpdatePage((int)EStroage.funiture);//刷新界面
                }
            }

            // The award popup shows the shop entry number with the requested quantity, not the
            // items read from the reply.
            int[][] list_Award = new int[][]{ 
                new int[]{costShopCof.num, buyCount}
            };
            UI_ShowAwardUI04.ExParam ui_awardParam = new UI_ShowAwardUI04.ExParam();
            ui_awardParam.list_Award = list_Award;
            ui_awardParam.fromType = UI_ShowAwardUI04.FromType.FromType_AquariumShop;
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, ui_awardParam);
            //为了保证顺序性,发送一条，就必须等待返回,注销后才能发另外一条
            isSending = false;
        }

        //请求水族箱商店兑换.
        public static void SendMerge(int num)
        {
            CPrint.printString("AQ_ShopDataSendMerge --- 水族箱-商店兑换鱼-num:" + num);
            // Marks a request as pending before message 161 goes out; HandleInfoResMerge clears
            // the flag.
            isSending = true;
            sendMerge temp = new sendMerge();

            temp.num = num;

            BY_LbHttpMsgReq.HttpSendMsg(161, temp, true);
        }

        /// <summary>
        /// Reads an exchange reply, which is always one fish in the same layout as one purchased
        /// fish without the count byte. It adds the fish to the tank or storage, shows the award
        /// popup, clears isSending, then removes the cards listed in costShopCof.cardList from the
        /// player's props.
        /// </summary>
        public static void HandleInfoResMerge(byte[] pMsg)
        {

            int index = 4;
            DataInputStream dis = new DataInputStream(pMsg, index);

            // Fields are read in order: id, fish number, position byte, then three timestamps in
            // seconds.
            int fishId = dis.ReadInt();
            int fishNum = dis.ReadInt();
            AQ_Fish fish = new AQ_Fish(fishNum);
            fish.id = fishId;
            fish.fishNum = fish.fishCof.fishNum;
            fish.fishPos_Type = dis.ReadByte(); //产出:fishPos_Type
            fish.enterTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L); //产出:enterTime
            fish.nextProduceTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L); //产出:nextProduceTime
            fish.nextSickTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L); //产出:nextSickTime

            if (fish.fishPos_Type == 1)
            {
                AQ_Aquarium.aquarium.AddFishToTank(fish);
                fish.EnterFishGrade();
                if (AQ_HelperUI.self != null)
                {
                    AQ_HelperUI.self.ShowHelperUI();
                }
            }
            else
            {
                AQ_Aquarium.aquarium.AddFishToStorage(fish);
            }

            // The popup reports the exchanged entry with a quantity of 1, since an exchange yields
            // one fish.
            int[][] list_Award = new int[][]{ 
                new int[]{costShopCof.num, 1}
            };
            UI_ShowAwardUI04.ExParam ui_awardParam = new UI_ShowAwardUI04.ExParam();
            ui_awardParam.list_Award = list_Award;
            ui_awardParam.fromType = UI_ShowAwardUI04.FromType.FromType_AquariumShop;
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, ui_awardParam);
            //为了保证顺序性,发送一条，就必须等待返回,注销后才能发另外一条
            isSending = false;

            //打开红点.
            fish.isRedPoint = true;

            //刷新空间值.
            AQ_Aquarium.aquarium.SetSpaceLabel();

            AQ_Bottom.self.SetStoreRedPoint((int)EStroage.fish);

            //消除道具.
            BY_LbPlayerNode node = GDUtil.myPlay as BY_LbPlayerNode;
            // Cards are removed only after the reply arrives, using the stored entry's card id and
            // count, so the exchange count label shows the new value after the storage page
            // refreshes.
            int cardId = costShopCof.cardList[0];
            int cardCount = costShopCof.cardList[1];
            node.UseProp(cardId, cardCount);
            if (AQ_Storage.self != null)
            {
                AQ_Storage.self.UpdatePage((int)EStroage.piece);//刷新界面
            }

            //成就.
            Task.AddTaskTimes((int)TaskNumEnum.NUM_SZX_BUY_FISH, 1);

        }
        #endregion
    }
}
