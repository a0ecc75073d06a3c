/*
 * Shows a one-field entry prompt when entering the game, checks the entry and sends it to the
 * server. ShowUI prefills the input with one of two hint texts, chosen by whether g_pid is the
 * string "1". OnClick treats an empty input or an unchanged hint as no entry and repeats that hint
 * in an alert, and rejects non-numeric input with another alert. Otherwise it closes the panel,
 * sends the text through SendMsg and opens the next UI with LoginGameOpenUI.OpenSortUI. Closing
 * without confirming also calls OpenSortUI, and the static self is set in Awake and cleared in
 * DestroyUI.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using Happy_BuYu.Data;

namespace Happy_BuYu.Lobby
{
    public class UI_EnterGameSpecialAlert : UITool.BY_BasePanel
    {

        private const string TAG = "UI_EnterGameSpecialAlert ";

        public static UI_EnterGameSpecialAlert self;

        public UIButton close_btn;
        public UIButton confirm_btn;

        public UIInput exchange_code_input;//输入框

        public UISprite spr_font_ok;     //确认静态图
        public UILabel lab_libtext;      //文字读库
        public UILabel lab_title_libtext;//标题读库

        /// <summary>
        /// Filled only by ShowUI; OnClick indexes it on every confirm click, so a confirm before
        /// ShowUI throws NullReferenceException.
        /// </summary>
        string[] alertInfoArr;//输入提示

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            this.gameObject.SetActive(false);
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

            //初始化
            alertInfoArr = new string[] { TextLib.GetText("alert_077"), TextLib.GetText("alert_078") };

            CPrint.printString("UI_EnterGameSpecialAlert ShowUI() pid=" + GlobalVO.BY_GlobalData.g_pid);

            // "" + 1 is the string "1", so the first hint is used only when g_pid is exactly "1".
            if (GlobalVO.BY_GlobalData.g_pid == "" + 1)
            {
                exchange_code_input.value = alertInfoArr[0];
            }
            else
            {
                exchange_code_input.value = alertInfoArr[1];
            }
            LabReadMoreFormLib();

            this.gameObject.SetActive(true);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == confirm_btn.gameObject)
            {
                if (string.IsNullOrEmpty(exchange_code_input.value) || exchange_code_input.value.Equals(alertInfoArr[0]) || exchange_code_input.value.Equals(alertInfoArr[1]))
                {
                    if (GlobalVO.BY_GlobalData.g_pid == ("" + 1))
                    {
                        BY_AlertPanel.m_instance.Display(alertInfoArr[0], null, null, false, null, 10, null);
                    }
                    else
                    {
                        BY_AlertPanel.m_instance.Display(alertInfoArr[1], null, null, false, null, 10, null);
                    }
                }
                else
                {
                    // Non-numeric input keeps the panel open and sends nothing; numeric input
                    // closes, sends and then opens the next UI.
                    if (!Sdk.Tools.IsNum(exchange_code_input.value))
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_076"), null, null, false, null, 10, null);
                        return;
                    }
                    PlayUIOpenVClose(1, "HideUI");
                    SendMsg(exchange_code_input.value);

                    GlobalVO.LoginGameOpenUI.OpenSortUI();
                }

            }
            else if (go == close_btn.gameObject)
            {
                PlayUIOpenVClose(1, "HideUI");

                GlobalVO.LoginGameOpenUI.OpenSortUI();

            }

        }

        /// <summary>
        /// Does nothing unless isReadFromLib is set; then both labels and the confirm sprite are
        /// filled from the text and picture library.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }
            lab_libtext.text = TextLib.GetText("alert_276");
            lab_title_libtext.text = TextLib.GetText("alert_275");
            GameTools.SetPicUISprite(spr_font_ok, "by_tk_btn_ok", true);
        }

        //发送消息
        public static void SendMsg(string content)
        {
            CPrint.printString("UI_EnterGameSpecialAlert SendMsg");

            sendMsg send = new sendMsg();
            // Each request carries the current free memory value alongside the entered text and
            // goes out as message 83 through HttpSendMsg.
            send.freeMomery = PlatformAPI.GetFreeMemory();
            send.content = content;
            BY_LbHttpMsgReq.HttpSendMsg(83, send, true);
        }

        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg
        {//0x53
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();//消息头部
            public int freeMomery = 0;//手机内存
            [MyAttribute(72)]
            public string content;
        }
    }
}
