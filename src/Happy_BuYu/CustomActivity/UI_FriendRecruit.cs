/*
 * Shows the friend recruit activity panel. ShowUI takes the activity record passed in by the panel
 * system and fills in its start and end dates and the localized title and rule text. A click on
 * the send button opens a web view at the link held in BY_CustomizeActivityData.qqRedEnvelopelink.
 * The static self points at the live panel from Awake until DestroyUI.
 */
using PokerCommon.Music;
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Sdk;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.CustomActivity
{
    public class UI_FriendRecruit : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_FriendRecruit";
        public static UI_FriendRecruit self;
        //_start

        public UIButton btn_sendReruit;
        public UILabel title_label;
        public UILabel rule_label;
        public UILabel start_time_label;
        public UILabel end_time_label;
        private UISprite bg_mask_spr;
        //_end		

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
            gameObject.SetActive(true);

            // 根据活动生效时间设置界面上的起止日期
            CustomizeActivity activityInfo = (CustomizeActivity)objEx;
            // mStartTime is read as milliseconds counted from 0001-01-01, because one millisecond
            // is 10000 DateTime ticks; for example 1000 ms becomes 10000000 ticks, one second past
            // that base.
            System.DateTime startTick = new System.DateTime(activityInfo.mStartTime * 10000);
            System.DateTime endTick = new System.DateTime(activityInfo.mEndTime * 10000);
            SetActionTime(startTick, endTick);

            // 文本本地化
            title_label.text = TextLib.GetText("alert_871");
            rule_label.text = TextLib.GetText("alert_872");
        }

        private void SetActionTime(System.DateTime startTime, System.DateTime endTime)
        {
            start_time_label.text = startTime.ToString("yyyy/MM/dd");
            end_time_label.text = endTime.ToString("yyyy/MM/dd");
        }

        protected override void OnClick(GameObject go)
        {
            // Only the send button reacts here; clicks on any other object are ignored.
            if (go == btn_sendReruit.gameObject)
            {
                PlatformAPI.OpenWebView(BY_CustomizeActivityData.qqRedEnvelopelink, "点击免费得Q币", true, "招好友玩猎鱼，得免费Q币！");
            }
        }
    }
}
