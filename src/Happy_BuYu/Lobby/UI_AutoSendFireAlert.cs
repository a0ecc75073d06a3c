/*
 * Runs a small upsell popup. It opens with an unlock button and a free-use button under a share
 * caption. Unlocking swaps those buttons for a buy-month-card button. It then shows a month-card
 * caption when BY_GlobalData.todayShareTimes is zero or less, and otherwise hides the popup and
 * opens the month card panel. The free-use button hides the popup and sends a structured share
 * message with a local friend-head icon.
 */
using PokerCommon.Model.Msg;
using Sdk;
using Happy_BuYu.GlobalVO;
using UnityEngine;

using Happy_BuYu.UITool;


namespace Happy_BuYu.Lobby
{
    public class UI_AutoSendFireAlert : BY_BasePanel
    {
        private const string TAG = "UI_AutoSendFireAlert ";

        public static UI_AutoSendFireAlert self;


        #region UI组件

        public UIButton btn_close;


        public UIButton btn_UpLock;
        public UIButton btn_UseFree;
        public UIButton btn_BuyMonth;

        public UISprite spr_font_UpLock;
        public UISprite spr_font_UseFree;
        public UISprite spr_font_BuyMonth;
        public UISprite spr_font_Month;
        public UISprite spr_font_share;
        #endregion

        #region 系统函数
        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI() //设置UI面板可见性为假(当不需要显示该UI面板时，可调用该方法)
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI() //销毁该UI面板 释放本UI资源
        {
            base.DestroyUI();
            UI_AutoSendFireAlert.self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            Tools.SetUICloseBtnBoxCollider(btn_close);
            // Sprite images are only set here when isReadFromLib is true.
            if (BY_BasePanel.isReadFromLib)
            {
                GameTools.SetPicUISprite(spr_font_UpLock, "zi_06");
                GameTools.SetPicUISprite(spr_font_UseFree, "zi_08");
                GameTools.SetPicUISprite(spr_font_BuyMonth, "zi_03");

                GameTools.SetPicUISprite(spr_font_Month, "by_share_banner_gmyk_zi");
                GameTools.SetPicUISprite(spr_font_share, "by_share_banner_zdkp_zi");
            }
            // Every open resets the buttons and captions to the first state, whatever a previous
            // unlock click left.
            btn_UpLock.gameObject.SetActive(true);
            btn_UseFree.gameObject.SetActive(true);
            btn_BuyMonth.gameObject.SetActive(false);

            spr_font_share.gameObject.SetActive(true);
            spr_font_Month.gameObject.SetActive(false);

            PlayUIOpenVClose(0);
        }
        #endregion

        #region 自定义函数
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_AutoSendFireAlert OnClick() go=" + go.name);
            if (go == btn_close.gameObject)
            {
                // Close plays the close animation and then hides the panel rather than destroying
                // it, so self is kept for the next open.
                PlayUIOpenVClose(1, "HideUI");
                return;
            }
            // These are separate ifs, not else-ifs. After the unlock branch the clicked object is
            // still the unlock button, so the buy branch below does not fire on the same click.
            if (go == btn_UpLock.gameObject)
            {
                btn_UpLock.gameObject.SetActive(false);
                btn_UseFree.gameObject.SetActive(false);
                btn_BuyMonth.gameObject.SetActive(true);

                spr_font_share.gameObject.SetActive(false);
                if (BY_GlobalData.todayShareTimes <= 0)
                {
                    spr_font_Month.gameObject.SetActive(true);
                }
                else
                {
                    HideUI();
                    UIManager.OpenUI(UI_Id.UIId_Lb_MonthCard);
                }
            }
            if (go == btn_UseFree.gameObject)
            {
                HideUI();

                // The share icon is friend-head file 2.png under the resource folder.
                string iconPath = GameSet.resFullPath + "FriendHead/" + 2 + ".png";
                GameShare.Share_StructuredMessage(1, "http://pp.myapp.com/ma_icon/0/icon_APP_ID_PLACEHOLDER/96", iconPath, false, null, null);
            }
            if (go == btn_BuyMonth.gameObject)
            {
                HideUI();
                UIManager.OpenUI(UI_Id.UIId_Lb_MonthCard);
            }
        }



        #endregion

    }
}
