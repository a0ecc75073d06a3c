/*
 * Confirmation dialog for buying a shop entry in a chosen quantity. ShowUI takes an AQ_ShopCof and
 * fills the icon and name from the fish, furniture or item tables according to its type. It starts
 * at a quantity of 1. The arrow buttons step the quantity by 10: down to a floor of 1, and up to
 * what the player's currency of buyList[0] can cover, with a cap of 99. Each step recomputes the
 * price as buyList[1] times the count, and the buy button hands the entry and count to
 * AQ_Shop.buyShopItem.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Model.Msg;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 购买商品确认界面
    /// </summary>
    public class AQ_BuyItemUI : BY_BasePanel
    {
        //--------------------------------------------------------------------
        //  控件
        //--------------------------------------------------------------------
        private const string TAG = "AQ_BuyItemUI";
        public static AQ_BuyItemUI self;
        // 按钮
        public UIButton close_btn;
        public UIButton arrow_left;
        public UIButton arrow_right;
        public UIButton buy_btn;
        // 图标
        public UISprite item_icon;
        // 文字
        public UILabel name_label;
        public UILabel state_label;
        public UILabel value_label;
        public UISprite money_icon;
        public UILabel money_value_lab;

        /// <summary>
        /// Set only in ShowUI, so the click handlers depend on ShowUI having run first.
        /// </summary>
        private AQ_ShopCof shopCof;
        private int count;

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            this.PlayUIOpenVClose(0, null);
            // objEx must be an AQ_ShopCof. Types 1, 2 and 3 pick the fish, furniture and item
            // tables; state_label is shown only for fish.
            this.shopCof = (AQ_ShopCof)objEx;
            this.count = 1;
            if (this.shopCof.type == 1)
            {
                AQ_FishCof temp = AQ_FishData.GetAQ_FishCofByNum(this.shopCof.itemNum);
                GameTools.SetPicUISprite(this.item_icon, temp.GetFishIconName());
                this.name_label.text = temp.GetFishName();
                this.state_label.text = temp.GetFishGrowName();
                this.state_label.gameObject.SetActive(true);
            }
            else if (this.shopCof.type == 2)
            {
                AQ_FunitureCof temp = AQ_FunitureData.getFunitureCof(this.shopCof.itemNum);
                GameTools.SetPicUISprite(this.item_icon, temp.icon);
                item_icon.transform.localScale = Vector3.one;
                this.name_label.text = temp.getFunitureName();
                this.state_label.gameObject.SetActive(false);
            }
            else if (this.shopCof.type == 3)
            {
                AQ_ItemCof temp = AQ_ItemData.getItemCof(this.shopCof.itemNum);
                GameTools.SetPicUISprite(this.item_icon, temp.icon);
                item_icon.transform.localScale = Vector3.one;
                this.name_label.text = temp.getItemName();
                this.state_label.gameObject.SetActive(false);
            }
            this.value_label.text = this.count.ToString();

            // buyList[0] is the currency code and buyList[1] the unit price. Codes 2, 1 and 6 pick
            // the icon; any other code leaves the previous icon.
            if (this.shopCof.buyList[0] == 2)
            {
                this.money_icon.spriteName = "by_lobby_dq_icon";
            }
            else if (this.shopCof.buyList[0] == 1)
            {
                this.money_icon.spriteName = "by_lobby_icon_diamond";
            }
            else if (this.shopCof.buyList[0] == 6)
            {
                this.money_icon.spriteName = "by_szx_fb";
            }
            this.money_value_lab.text = (this.shopCof.buyList[1] * this.count).ToString();

            this.gameObject.SetActive(true);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == this.close_btn.gameObject)
            {
                PlayUIOpenVClose(1, "HideUI");
            }
            else if (go == this.arrow_left.gameObject)
            {
                // The count steps down by 10 and never drops below 1: 15 becomes 5, and 5 becomes
                // 1.
                this.count -= 10;
                if (this.count < 1)
                {
                    this.count = 1;
                }
                this.value_label.text = this.count.ToString();
                this.money_value_lab.text = (this.shopCof.buyList[1] * this.count).ToString();
            }
            else if (go == this.arrow_right.gameObject)
            {
                BY_LbPlayerNode player = (BY_LbPlayerNode)GDUtil.myPlay;
                // The limit is how many units the matching balance can pay for. Code 2 uses
                // coupon, 1 uses m_iIntegral and 6 uses fish coin; other codes keep 10.
                int limitCount = 10;
                if (this.shopCof.buyList[0] == 2)
                {
                    limitCount = (int)player.coupon / this.shopCof.buyList[1];
                }
                else if (this.shopCof.buyList[0] == 1)
                {
                    limitCount = player.m_iIntegral / this.shopCof.buyList[1];
                }
                else if (this.shopCof.buyList[0] == 6)
                {
                    limitCount = AQ_Aquarium.aquarium.fishCoin / this.shopCof.buyList[1];
                }
                // Starting from a price of 30 and 250 coupons, the limit is 8, so a count of 1
                // jumps to 8. A count of 95 with a limit of 200 would reach 105, which the 99 cap
                // cuts back.
                int diff = limitCount - this.count;
                if (diff <= 0)
                {
                    return;
                }

                if (diff > 10)
                {
                    diff = 10;
                }
                this.count += diff;
                if (this.count > 99)
                {
                    this.count = 99;
                }

                this.value_label.text = this.count.ToString();
                this.money_value_lab.text = (this.shopCof.buyList[1] * this.count).ToString();
            }
            else if (go == this.buy_btn.gameObject)
            {
                PlayUIOpenVClose(1, "HideUI");
                // The purchase is sent with the count chosen when the button was pressed, while
                // the close animation plays.
                AQ_Shop.buyShopItem(shopCof, count);
            }
        }
    }
}
