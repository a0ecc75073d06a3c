/*
 * Confirmation dialog for enlarging the aquarium. ShowUI shows the current maximum capacity and
 * the next expansion level, looked up with dilatationTimes + 1. It also shows that level's
 * capacity and price, using NGUI color tags to highlight the numbers. Confirm looks up the same
 * level again and sends the expansion request with its currency code.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 水族箱扩容确认界面
    /// </summary>
    public class AQ_ExpandTank : BY_BasePanel
    {
        //--------------------------------------------------------------------
        //  控件
        //--------------------------------------------------------------------
        private const string TAG = "AQ_ExpandTank";
        public static AQ_ExpandTank self;
        // 按钮
        public UIButton canel_btn;
        public UIButton confirm_btn;
        // 文字
        public UILabel cur_capacity_num;
        public UILabel next_capacity_num;

        public UISprite money_icon;
        public UILabel money_label;

        public UILabel capacity_lab;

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

            // The next level is always dilatationTimes + 1, so the dialog reflects the count held
            // in AQ_Aquarium when it opens.
            this.cur_capacity_num.text = AQ_Aquarium.aquarium.GetTankMaxCapacity().ToString();
            AQ_Upgrade temp = AQ_UpgradeData.GetExpandLevel(AQ_Aquarium.aquarium.dilatationTimes + 1);
            this.next_capacity_num.text = temp.roleMax.ToString();
            
            // prices[0] is the currency code and prices[1] the amount. Codes 2, 1 and 6 pick the
            // icon.
            if (temp.prices[0] == 2)
            {
                this.money_icon.spriteName = "by_lobby_dq_icon";
            }
            else if (temp.prices[0] == 1)
            {
                this.money_icon.spriteName = "by_lobby_icon_diamond";
            }
            else if (temp.prices[0] == 6)
            {
                this.money_icon.spriteName = "by_szx_fb";
            }
            // In NGUI, [ffff00] colors the following text yellow and [-] restores the previous
            // color.
            this.money_label.text = string.Format("[ffff00]{0}[-]扩容", temp.prices[1]);
            this.capacity_lab.text = string.Format("容量升至[ffff00]{0}[-]", temp.roleMax);

            this.gameObject.SetActive(true);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == this.canel_btn.gameObject)
            {
                PlayUIOpenVClose(1, "HideUI");
            }
            else if (go == this.confirm_btn.gameObject)
            {
                // 发送扩容消息
                AQ_Upgrade temp = AQ_UpgradeData.GetExpandLevel(AQ_Aquarium.aquarium.dilatationTimes + 1);
                // The request carries the currency code 1 or 6. For any other code no request is
                // sent and the dialog simply closes.
                if (temp.prices[0] == 1)
                {
                    AQ_HelperUI.SendExpandCapacity(1);
                }
                else if (temp.prices[0] == 6)
                {
                    AQ_HelperUI.SendExpandCapacity(6);
                }

                PlayUIOpenVClose(1, "HideUI");
            }
        }
    }
}
