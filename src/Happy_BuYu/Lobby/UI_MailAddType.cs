/*
 * Asks for delivery details for a mail reward that is paid outside the game and sends them over
 * lobby http. ShowUI keeps the mail it is given, sets isReal from the mail's first reward, and
 * shows the name and address inputs only for a real reward. OnClick checks the inputs and sends
 * one request. The static HandleInfoRes, reached through self, drops the mail, refreshes the
 * message panel if it is open, shows a tip and destroys this panel.
 */
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 领取游戏外奖励 ("261"): a mail whose reward is outside the game asks where to send it: a
    /// phone number for a virtual reward (216), name, phone and address for a real one (217). The
    /// server's answer closes the panel.
    /// </summary>
    public class UI_MailAddType : BY_BasePanel
    {
        private const string TAG = "UI_MailAddType ";
        public const short MSG_SEND_VIR_AWARD = 216;
        public const short MSG_SEND_REAL_AWARD = 217;

        public static UI_MailAddType self;

        public UIButton btn_close;
        public UIButton btn_ok;
        public UIInput input_name;
        public UIInput input_phone;
        public UIInput input_address;

        /// <summary>
        /// The mail is kept so the request can carry its id and HandleInfoRes can remove this same
        /// object from SystemMsg.sysList.
        /// </summary>
        private SystemMsg.SystemMessage mail;
        private bool isReal;

        /// <summary>
        /// Sequential layout keeps the wire order: the head, the mail id, then the three strings,
        /// each sized by its MyAttribute.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MailAddReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int iMailId;
            [MyAttribute(ConstLen.LEN_64)]
            public string szName = string.Empty;
            [MyAttribute(32)]
            public string szPhone = string.Empty;
            [MyAttribute(ConstLen.LEN_256)]
            public string szAddress = string.Empty;
        }

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /// <summary>
        /// objEx is the mail (SystemMsg.SystemMessage); its first reward decides the kind.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            mail = objEx as SystemMsg.SystemMessage;
            int[][] award = mail.GetAward();
            // An empty award array gives false, so the phone-only form shows; otherwise the first
            // entry of the first reward is the one tested.
            isReal = award.Length > 0 && BY_PropManage.IsGameOutRealAward(award[0][0]);
            // Every input is cleared so details typed for an earlier mail do not carry over.
            input_name.value = string.Empty;
            input_phone.value = string.Empty;
            input_address.value = string.Empty;
            input_name.gameObject.SetActive(isReal);
            input_address.gameObject.SetActive(isReal);
            PlayUIOpenVClose(0);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == btn_close.gameObject)
            {
                PlayUIOpenVClose(1, "DestroyUI");
            }
            else if (go == btn_ok.gameObject)
            {
                // The phone is always required and must pass checkAllNumber; name and address are
                // required only when isReal. Any missing or bad field shows the alert and sends
                // nothing.
                if (string.IsNullOrEmpty(input_phone.value) || !Sdk.Tools.checkAllNumber(input_phone.value)
                    || (isReal && (string.IsNullOrEmpty(input_name.value) || string.IsNullOrEmpty(input_address.value))))
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_375"));
                    return;
                }
                MailAddReqDef req = new MailAddReqDef();
                req.iMailId = mail.id;
                req.szPhone = input_phone.value;
                // A virtual request keeps the empty name and address that the field initializers
                // set.
                if (isReal)
                {
                    req.szName = input_name.value;
                    req.szAddress = input_address.value;
                }
                // Nothing closes the panel here; it waits for HandleInfoRes.
                BY_LbHttpMsgReq.HttpSendMsg(isReal ? MSG_SEND_REAL_AWARD : MSG_SEND_VIR_AWARD, req, true);
            }
        }

        /// <summary>
        /// 216 / 217: the reward will be sent; the mail's reward is taken (the server drops it).
        /// </summary>
        public static void HandleInfoRes()
        {
            // A reply that arrives after the panel was destroyed does nothing, and the mail stays
            // in the list.
            if (self == null)
            {
                return;
            }
            SystemMsg.sysList.Remove(self.mail);
            if (UI_MGMessage.self != null)
            {
                UI_MGMessage.self.MsgResult();
            }
            BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_200"));
            UIManager.DestroyUI(UI_Id.UIId_Fishery_UI_MailAddType);
        }
    }
}
