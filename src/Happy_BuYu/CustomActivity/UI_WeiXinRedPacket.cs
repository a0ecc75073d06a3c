/*
 * Shows the red packet sharing panel and runs a one-request-at-a-time share flow. ShowUI fills in
 * dates and text, clears the request flag and encodes the app icon to JPEG. The send button posts
 * a header-only request. HandleInfo_GetRedPachetUrl later reads the returned URL and, if the panel
 * still exists, shares it with the cached icon bytes through WXModule. The static IsSendRequset
 * flag blocks repeat sends until the reply, error() or the next ShowUI clears it.
 */
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Sdk;
using PokerCommon.Model.Msg;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;


namespace Happy_BuYu.CustomActivity
{
    public class UI_WeiXinRedPacket : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_WeiXinRedPacket";

        [StructLayout(LayoutKind.Sequential)]
        public class Msg_GetRedPachetUrl
        {
            /// <summary>
            /// Sequential layout with only the header field, so the request carries nothing beyond
            /// the header.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }
        public static UI_WeiXinRedPacket self = null;
        //_start
        public UIButton btn_sendPacket;
        public UILabel title_label;
        public UILabel title_lab_1;
        public UILabel rule_label;
        public UILabel start_time_label;
        public UILabel end_time_label;
        public UILabel packet_value_lab;
        public UILabel friend_dev_value_lab;
        public UISprite bg_mask_spr;
        public int packetValue;
        public float friendDevValue;
        //_end
        private int waitTimes;
        private bool isWaitUrl;
        private static string RedPacketUrl;
        private static bool IsSendRequset;
        static long StartUrlTime;
        static long RequestUrlTime;
        byte[] imgBytes;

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

            // 遮罩层
            bg_mask_spr.gameObject.SetActive(false);

            this.packetValue = 0;
            this.friendDevValue = 0f;

            // 根据活动生效时间设置界面上的起止日期
            CustomizeActivity activityInfo = (CustomizeActivity)objEx;
            // Millisecond times become DateTime ticks at 10000 per millisecond.
            System.DateTime startTick = new System.DateTime(activityInfo.mStartTime * 10000);
            System.DateTime endTick = new System.DateTime(activityInfo.mEndTime * 10000);
            SetActionTime(startTick, endTick);

            IsSendRequset = false;
            Texture2D newTexture = Resources.Load("BY/Logo/appicon_url") as Texture2D;
            // The bytes are kept for the share call in HandleInfo_GetRedPachetUrl, encoded at JPEG
            // quality 80 out of 100.
            imgBytes = newTexture.EncodeToJPG(80);

            // 文本本地化
            title_label.text = TextLib.GetText("alert_873");
            title_lab_1.text = TextLib.GetText("alert_874");
            rule_label.text = TextLib.GetText("alert_875");
        }

        void updateUI()
        {
            this.packet_value_lab.text = this.packetValue.ToString();
            // A value of -1 shows as 0. Any other value is divided by 10 as a float, so 25 shows
            // 2.5元.
            if (this.friendDevValue == -1)
            {
                this.friend_dev_value_lab.text = string.Format("{0}元", 0);
            }
            else
            {
                this.friend_dev_value_lab.text = string.Format("{0}元", this.friendDevValue * 1.0f / 10);
            }
        }

        private void SetActionTime(System.DateTime startTime, System.DateTime endTime)
        {
            start_time_label.text = startTime.ToString("yyyy/MM/dd");
            end_time_label.text = endTime.ToString("yyyy/MM/dd");
        }

        protected override void OnClick(GameObject go)
        {
            if (go == btn_sendPacket.gameObject)
            {
                ReqMsg_GetRedPachetUrl();
            }
        }

        public static void error()
        {
            // Clears the in-flight flag so that the button can send again after a failed request.
            IsSendRequset = false;
        }
        public static void ReqMsg_GetRedPachetUrl()
        {
            if (IsSendRequset)
            {
                return;
            }

            IsSendRequset = true;
            Msg_GetRedPachetUrl msg = new Msg_GetRedPachetUrl();

            Happy_BuYu.Lobby.BY_LbHttpMsgReq.HttpSendMsg(0xe2, msg, true);
        }

        public static void HandleInfo_GetRedPachetUrl(byte[] pMsg)
        {
            // Reading starts at byte 4 of the reply, and the URL is then read as a string field of
            // fixed length 256.
            DataInputStream dataInput = new DataInputStream(pMsg, 4);

            RedPacketUrl = dataInput.ReadString(256);

            // An empty URL or a destroyed panel skips the share, but the flag below is cleared in
            // either case.
            if (RedPacketUrl.Length > 0 && self != null)
            {
                WXModule.WGSendToWeixinWithUrl(0, "快来帮我领现金红包！", "玩猎鱼达人直送微信现金红包！别说好事没告你~！", RedPacketUrl, "MSG_RED_BAG", self.imgBytes, "");
            }

            IsSendRequset = false;
        }
    }
}
