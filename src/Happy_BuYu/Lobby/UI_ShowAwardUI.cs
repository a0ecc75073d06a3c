/*
 * Shows a one-item reward popup that is opened through UIManager and filled by ShowUI from an
 * object array holding an icon name, a count string and a confirm callback. Clicks are ignored for
 * one second after each ShowUI. After that, the confirm button or the full-screen collision object
 * runs the callback and then hands control to whichever of the new-task or daily-login-gift panels
 * is active, or calls LoginGameOpenUI.OpenSortUI when neither is.
 */
namespace Happy_BuYu.Lobby
{
    using Happy_BuYu.GlobalVO;
    using Happy_BuYu.UITool;
    using PokerCommon.Model.Msg;
    using System;
    using UnityEngine;

    public class UI_ShowAwardUI : BY_BasePanel
    {
        private const string TAG = "UI_ShowAwardUI ";
        public static UI_ShowAwardUI self;
        public UIButton gain_btn;
        public UISprite Item_icon_spr;
        public UILabel Item_count_lab;
        public UISprite spr_ok_libpic;
        public UITexture by_sign_get_title;
        private GameObject collision;
        private MessageCallBack confirmFun;
        private string iconName;
        private string countStr;
        private bool isOnClick;

        /// <summary>
        /// Relies on OpenUI having created the panel, whose Awake sets self, and hides it at once
        /// until ShowUI is called.
        /// </summary>
        public static void LoadUI()
        {
            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_ShowAwardUI, null);
            self.gameObject.SetActive(false);
        }

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            base.gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        private void LabReadMoreFormLib()
        {
            if (BY_BasePanel.isReadFromLib)
            {
                GameTools.SetPicUISprite(spr_ok_libpic, "zs_ui_queding", true);
                PicLib.SetUITextureByName(by_sign_get_title, "by_sign_get_title", true, 0, 0, null);
            }
        }

        protected override void OnClick(GameObject go)
        {
            if ((go == gain_btn.gameObject) || (go == collision))
            {
                // isOnClick stays false for one second after each ShowUI, which drops early taps.
                if (!isOnClick)
                {
                    return;
                }
                if (confirmFun != null)
                {
                    confirmFun();
                }
                // The new-task panel takes precedence over the login-gift panel; the panel hides
                // itself in every branch.
                if ((UI_NewTask.self != null) && UI_NewTask.self.gameObject.activeSelf)
                {
                    base.gameObject.SetActive(false);
                    UI_NewTask.self.EnterIntoNextTask(true);
                }
                else if ((UI_EverydayLoginGift.self != null) && UI_EverydayLoginGift.self.gameObject.activeSelf)
                {
                    base.gameObject.SetActive(false);
                    UI_EverydayLoginGift.self.ShowTopAward();
                    UI_EverydayLoginGift.self.PlayLoginAwardAnim();
                }
                else
                {
                    GlobalVO.LoginGameOpenUI.OpenSortUI();
                    base.gameObject.SetActive(false);
                }
            }
        }

        private void SetOnClick()
        {
            this.isOnClick = true;
        }

        /// <summary>
        /// The collision object is looked up and registered on every show, before the argument
        /// check.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            this.collision = base.transform.FindChild("collision").gameObject;
            base.AddClick(this.collision);
            this.LabReadMoreFormLib();
            if (objEx != null)
            {
                object[] objArray = (object[]) objEx;
                // An array with fewer than three elements keeps the previous icon, count and
                // callback; a null argument returns before anything is drawn or shown.
                if (objArray.Length >= 3)
                {
                    this.iconName = (string) objArray[0];
                    this.countStr = (string) objArray[1];
                    this.confirmFun = (MessageCallBack) objArray[2];
                }
            }
            else
            {
                return;
            }
            // The icon for prop 7 goes through the flag-true path; every other icon is drawn with
            // false and forced to 102 by 102.
            if (this.iconName.Equals(GlobalVO.BY_PropManage.GetPropIconName(7)))
            {
                PicLib.SetUISpriteByNum(this.Item_icon_spr, this.iconName, true, 0, 0);
            }
            else
            {
                PicLib.SetUISpriteByNum(this.Item_icon_spr, this.iconName, false, 0, 0);
                this.Item_icon_spr.width = 0x66;
                this.Item_icon_spr.height = 0x66;
            }
            this.Item_count_lab.text = this.countStr;
            this.isOnClick = false;
            base.gameObject.SetActive(true);
            base.PlayUIOpenVClose(0, null);
            // SetOnClick re-enables clicks one second later.
            base.Invoke("SetOnClick", 1f);
        }
    }
}
