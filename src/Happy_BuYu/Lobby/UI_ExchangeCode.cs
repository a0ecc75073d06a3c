/*
 * Shows a redeem-code input panel. On showing it plays the opening animation and fills the input
 * with placeholder text. Confirm rejects an empty value or the unchanged placeholder with an alert
 * and otherwise sends the code; close plays the closing animation with HideUI passed along.
 */
using System;

using PokerCommon.Model.Msg;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_ExchangeCode : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_ExchangeCode ";
        /// <summary>
        /// Live instance, set in Awake and cleared in DestroyUI.
        /// </summary>
        public static UI_ExchangeCode self;


        public UIButton close_btn;
        public UIButton confirm_btn;

        public UIInput exchange_code_input;
        public UISprite spr_font_ok;



        public UI_ExchangeCode()
        {

        }
        #region UI方法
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

            Sdk.Tools.SetUICloseBtnBoxCollider(close_btn);

            PlayUIOpenVClose(0);

            exchange_code_input.value = TextLib.GetText("alert_080");

            // 绑定图片
            LabReadMoreFormLib();
            gameObject.SetActive(true);

        }

        protected override void OnClick(GameObject go)
        {
            if (go == confirm_btn.gameObject)
            {
                // The alert_080 placeholder counts as empty, so confirming without typing shows
                // the alert_079 message instead of sending the placeholder as a code.
                if ((exchange_code_input.value == String.Empty) || exchange_code_input.value.Equals(TextLib.GetText("alert_080")))
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_079"), null, null, false, null);
                }
                else
                {
                    BY_LbHttpMsgReq.SendExchangeCodeReq(exchange_code_input.value);
                }
            }
            else if (go == (close_btn.gameObject))
            {
                PlayUIOpenVClose(1, "HideUI");
            }
        }

        #endregion
        private void LabReadMoreFormLib()
        {
            // isReadFromLib comes from the base panel; without it the OK-button sprite keeps its
            // default.
            if (!isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(spr_font_ok, "by_tk_btn_ok", true);
        }
    }
}
