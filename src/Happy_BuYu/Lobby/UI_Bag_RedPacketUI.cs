/*
 * Fills and shows a popup for a phone-credit red packet. ShowUI writes the title, the award text
 * built from the club money value, a countdown to the claim deadline, an info line and the
 * red-packet icon, then activates the object. OnClick either jumps to the faction list (also
 * hiding the bag panel) or just closes the popup. The static self reference is set in Awake and
 * cleared in DestroyUI.
 */
using UnityEngine;
using Sdk;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 收取话费红包详情弹窗界面
    /// </summary>
    public class UI_Bag_RedPacketUI : Happy_BuYu.UITool.BY_BasePanel
    {
        /// <summary>
        /// Points at the live instance only between Awake and DestroyUI, and is null outside that
        /// span.
        /// </summary>
        public static UI_Bag_RedPacketUI self;

        public UIButton BtnPresent;

        // 收取话费红包按钮
        public UIButton close_btn;   // 弹窗关闭按钮

        public UIButton btn_enter;            // 页面中间按键，跳转到VIP界面
        public UILabel lab_title;             // 页面顶部标题文字
        public UILabel lab_award;             // 页面奖励额度文字
        public UILabel lab_time;              // 领取倒计时文字
        public UILabel lab_info;              // 请会员领取文字
        public UISprite spr_font_enter;       // 页面中间按钮
        public UISprite select_prop_spr;      // 领取的话费红包图标

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            // ShowUI turns the object back on as its last step, so hide and show always pair on
            // the active flag.
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /// <summary>
        /// 显示UI
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // 设置关闭按钮的点击范围
            Sdk.Tools.SetUICloseBtnBoxCollider(close_btn);

            // 具体的UI显示设置
            string strAward = TextLib.GetText("alert_368", GlobalVO.BY_GlobalData.clubMoney);
            lab_title.text = TextLib.GetText("alert_370");
            lab_award.text = strAward;                                           // 奖励内容
            // The deadline comes from the server clock, not the device clock, and the countdown is
            // this deadline minus the current server time, so both values must share the same time
            // unit.
            long iCutRealTime = Tools.GetTime_DayOfNextWeekZeroPoint(GlobalVO.BY_GlobalData.GetServerDateTime(), 2);
            lab_time.text = "[fb8d1a]" + TextLib.GetText("alert_369", Tools.getTimeStr3(iCutRealTime - GlobalVO.BY_GlobalData.GetServerTime(), 2)); // 领取截止倒计时            
            lab_info.text = TextLib.GetText("alert_367");
            PicLib.SetUISpriteByNum(select_prop_spr, "by_jlhb_hb", false, 0, 0);                 // 中间的红包图片

            LabReadMoreFormLib();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 单机响应。
        /// </summary>
        /// <param name="go">Go.</param>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            // Only the two button objects are handled, and a click from any other object does
            // nothing.
            if (go == btn_enter.gameObject)
            {
                // The bag panel is hidden together with this popup, so the faction list is left as
                // the visible screen.
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_FactionList);
                GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_Bag);
                HideUI();
            }
            else if (go == close_btn.gameObject)                      // 关闭界面
            {
                HideUI();
            }
        }

        /// <summary>
        /// 读取引入配置表文件
        /// </summary>
        private void LabReadMoreFormLib()
        {
            // isReadFromLib is not declared here, so it comes from the base panel, and when it is
            // false the button keeps its default art.
            if (!isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(spr_font_enter, "by_jlhb_jr", true);
        }
    }
}
