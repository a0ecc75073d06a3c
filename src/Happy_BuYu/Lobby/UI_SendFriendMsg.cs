/*
 * Confirmation panel for sending a message to a friend. ShowUI stores the target openid from its
 * argument and shows the prompt. The send button hides the panel and opens an alert. Its confirm
 * callback, OnClickBtnOK_Delete, sends through QQModule or WXModule depending on g_pid, adds one
 * share to the activity progress and posts an inside message.
 */
using Happy_BuYu.UITool;
using Sdk;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_SendFriendMsg : BY_BasePanel
    {
        private const string TAG = "UI_SendFriendMsg ";

        private const string pfbName = "UI_SendFriendMsg";
        //--控件属性 begin---------------

        public static UI_SendFriendMsg self = null;

        public UIButton btn_cancle;
        public UIButton btn_send;
        public UIButton btn_SCclose;


        public UILabel lab_msg;

        //--控件属性 end---------------
        public static bool isSending = false;
        string openid_Send;
        //--Unity回调 begin---------------------------------------------------
        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void Start()
        {
            
            base.Start();
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_SendFriendMsg OnClick() go=" + go.name + ",isSending=" + isSending);
            // Clicks are ignored while isSending is set.
            if (isSending)
            {
                return;
            }

            if (go == btn_cancle.gameObject)
            {
                // Cancelling posts an inside message with code -206 before the close animation.
                // The confirm path uses the same code with different text.
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_355"));
                PlayUIOpenVClose(1, "HideUI");

            }
            else if (go == btn_send.gameObject)
            {
                // The panel hides first. The message is sent only if the player confirms in the
                // alert.
                HideUI();
                string content = TextLib.GetText("alert_867");
                MessageCallBack Sure = OnClickBtnOK_Delete;
                BY_AlertPanel.m_instance.Display(content, TextLib.GetText("alert_001"), Sure, false, null, 0, null, true);
            }
            else if (go == btn_SCclose.gameObject)
            {
                PlayUIOpenVClose(1, "HideUI");

            }
        }
        public void OnClickBtnOK_Delete()
        {
            // pid "1" selects the QQModule call and pid "2" the WXModule call. For any other pid,
            // nothing is sent and no progress is counted, but the inside message is still posted.
            if (GlobalVO.BY_GlobalData.g_pid == 1 + "")
            {
                QQModule.WGSendToQQGameFriend(1, openid_Send, TextLib.GetText("alert_352"), TextLib.GetText("alert_353"),
                     QQModule.GetShareUrl("gameobj.msg_heart"), "http://pp.myapp.com/ma_icon/0/icon_12257750_1465377920/96", "猎鱼达人 好友赠送金币", "MSG_HEART_SEND");
                GlobalVO.CustomizeActivityManage.UpdateActivityProgress(Happy_BuYu.CustomActivity.BY_CustomizeActivityData.ActivityType.CA_Share, 1);
            }
            else if(GlobalVO.BY_GlobalData.g_pid == 2 + "")
            {
                WXModule.WGSendToWXGameFriend(openid_Send,TextLib.GetText("alert_352"),TextLib.GetText("alert_353"),
                "http://url.cn/2IAEBpC", "MSG_heart_send", string.Empty, string.Empty);
                GlobalVO.CustomizeActivityManage.UpdateActivityProgress(Happy_BuYu.CustomActivity.BY_CustomizeActivityData.ActivityType.CA_Share, 1);
            }
            InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_354"));
        }
        private void Close()
        {
            HideUI();
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isSending = false;
            lab_msg.text = TextLib.GetText("alert_321");
            // The argument holds the target openid; an argument of any type other than string
            // makes this cast throw.
            openid_Send = (string)objEx;
            PlayUIOpenVClose(0, null);
        }
    }

}
