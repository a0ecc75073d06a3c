/*
 * Binds one shop entry's UI widgets to a purchase item and fills them in. The constructor fills
 * the widget fields from the GameObject and registers the price button with UI_Pay's click
 * handling. It then renders either a configured item (name, icon, price and bonus badge through
 * SetItemInfo) or, when a gift-bag type has no item, the fixed gift bag priced from
 * Conf_Money.confData_Month. SetItemInfo picks which bonus badge shows and can be called again
 * after purchase counts change.
 */
using UnityEngine;
using Happy_BuYu.UITool;
namespace Happy_BuYu.Common
{
    public class PayItemInfo
    {
        private const string TAG = "PayItemInfo ";

        private GameObject go_Info;

        public Type_ChargeInfo type;
        public ConfInfo_Money confInfo;

        public UILabel lab_Name;
        public UISprite spr_Icon;
        public UISprite spr_Info;

        public UISprite spr_Give;
        public UILabel lab_Give;

        public UISprite spr_Give_Gold;
        public UILabel lab_Give_Gold;

        public UIButton btn_Price;
        public UILabel lab_Price;

        public UISprite spr_RMB;

        public UISprite spr_BtnBg;

        public enum Type_ChargeInfo
        {
            Type_No,
            Type_DiamondGiftBag,
            Type_Diamond,
            Type_GoldGiftBag,
            Type_Gold,
            Type_Coupon,
        }

        public PayItemInfo(GameObject go, ConfInfo_Money _confInfo, Type_ChargeInfo type,int chargeInfoIndex)
        {
            // btn_Price is read on the next line, so this call must have assigned it from go.
            Sdk.Tools.SetUIFieldValue(go, this);
            UI_Pay.self.AddClick(btn_Price.gameObject);

            go_Info = go;
            this.confInfo = _confInfo;
            this.type = type;
            LabReadMoreFormLib();

            if (_confInfo != null)
            {
                // For example, Type_Coupon (5) at index 2 gives "CloneItem_5_2_" followed by the
                // item's display name.
                go.name = "CloneItem_" + (int)type + "_" + chargeInfoIndex + "_" + _confInfo.GetName();
                lab_Name.text = _confInfo.GetName();

                PicLib.SetUISpriteByNum(this.spr_Icon, _confInfo.name_Icon);

                if (type == Type_ChargeInfo.Type_Coupon)
                {
                    // Integer division: a price of 125 shows as "12".
                    this.lab_Price.text = (_confInfo.price / 10).ToString();
                    PicLib.SetUISpriteByNum(this.spr_Give, "dz_ui_25_01");
                    this.spr_Give.gameObject.SetActive(true);
                    this.spr_Give_Gold.gameObject.SetActive(false);
                }
                else
                {
                    this.lab_Price.text = _confInfo.price.ToString();
                    // Non-coupon prices get the by_lobby_dq_icon sprite at 40 by 40.
                    PicLib.SetUISpriteByNum(this.spr_RMB, "by_lobby_dq_icon", false, 40, 40);
                }


                // SetItemInfo can overwrite the badge visibility set just above.
                SetItemInfo();
            }
            else if (type == Type_ChargeInfo.Type_DiamondGiftBag || type == Type_ChargeInfo.Type_GoldGiftBag)
            {
                go.name = "CloneItem_" + (int)type + "_贵族礼包";
                this.lab_Name.text = TextLib.GetText("alert_596");//"貴族爵位禮包"
                PicLib.SetUISpriteByNum(this.spr_Icon, "cz_item_9");



                // Requires Conf_Money.confData_Month to be set; a null item with any other type
                // leaves the widgets unfilled.
                this.lab_Price.text = Conf_Money.confData_Month.price.ToString();
                this.spr_Info.gameObject.SetActive(true);
                this.spr_Give.gameObject.SetActive(false);
                this.spr_Give_Gold.gameObject.SetActive(false);
                PicLib.SetUISpriteByNum(this.spr_RMB, "by_lobby_dq_icon", false, 40, 40);
            }
        }

        public void SetItemInfo()
        {




            // Diamond and coupon items show their bonus count in spr_Give when it is above zero,
            // e.g. count_Ex 20 shows "20".
            if (this.type == Type_ChargeInfo.Type_Diamond || this.type == Type_ChargeInfo.Type_Coupon)
            {
                if (this.confInfo.count_Ex > 0)
                {
                    this.lab_Give.text = this.confInfo.count_Ex.ToString();
                    this.spr_Give.gameObject.SetActive(true);
                    this.spr_Give_Gold.gameObject.SetActive(false);
                    return;
                }
            }

            // Gold items show the bonus only before the first purchase, once times_Buy is above
            // zero it is hidden.
            if (type == Type_ChargeInfo.Type_Gold)
            {
                if (this.confInfo.count_Ex > 0 && this.confInfo.times_Buy <= 0)
                {
                    this.lab_Give_Gold.text = Sdk.Tools.TranslateValueToStr03(this.confInfo.count_Ex);
                    this.spr_Give.gameObject.SetActive(false);
                    this.spr_Give_Gold.gameObject.SetActive(true);
                    return;
                }
            }

            // Both badges are hidden for gift bags, for Type_No and whenever no bonus applies.
            this.spr_Give.gameObject.SetActive(false);
            this.spr_Give_Gold.gameObject.SetActive(false);

        }

    

        private void LabReadMoreFormLib()
        {
            // Sprite setup from the library runs only while BY_BasePanel.isReadFromLib is set.
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }

            PicLib.SetUISpriteByNum(this.spr_Give, "cz_ui_4",true);
            PicLib.SetUISpriteByNum(this.spr_Give, "cz_ui_1",true);
            PicLib.SetUISpriteByNum(this.spr_Info, "cz_ui_0", true);
        }
    }
}
