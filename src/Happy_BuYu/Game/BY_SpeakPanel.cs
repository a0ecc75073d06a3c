/*
 * A panel for typing and sending a shout message. HandleSpeak opens it and focuses the input, and
 * the send button or the Enter key runs OnClick. OnClick trims the text through CheckSpeak and
 * then either speaks or shows a tip or confirmation alert. OnSpeak shortens the text and asks the
 * local player node to buy a shout. SendSpeakContent builds the "[name]:text" message, sends it
 * and records it so CheckIsSelfSpeak can later match and drop the echoed copy. The "don't tip
 * again" choice is stored per user ID in PlayerPrefs and read back by Init.
 */
using UnityEngine;
using PokerUtil;
using Happy_BuYu.Common;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using System.Collections.Generic;
using System;

namespace Happy_BuYu.Game
{
    public class BY_SpeakPanel : BY_BasePanel
    {
        private const string TAG = "BY_SpeakPanel ";

        public UIButton send_btn;
        public UIButton close_btn;
        public UIInput speak_content_input;

        public UITexture mask_collider;
        public UILabel cost_lab;
        /// <summary>
        /// True while the panel is open for typing; GetIsInPut exposes it, and HandleSpeak and
        /// SpeakOver set and clear it.
        /// </summary>
        private bool g_bIsInput;
        /// <summary>
        /// Set once a send is under way so further send clicks or Enter presses are ignored;
        /// cleared again by HandleSpeak and SpeakOver.
        /// </summary>
        private bool m_bIsAlreadySpeak;
        /// <summary>
        /// Whether CheckSpeak still asks for a cost confirmation (result 3); set by Init and turned
        /// off by OnSelectNoTipAgain.
        /// </summary>
        private bool m_bIsShowBuyTip;
        /// <summary>
        /// Messages sent by this client that have not yet been matched against an incoming shout by
        /// CheckIsSelfSpeak.
        /// </summary>
        private List<string> m_lisSelfSpeak = new List<string>();

        public UISprite spr_font_send_libpic;
        /// <summary>
        /// Starts hidden, and clears the cost label so HandleSpeak fills it from the room
        /// parameters on first open.
        /// </summary>
        public override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
            g_bIsInput = false;
            m_bIsAlreadySpeak = false;
            cost_lab.text = string.Empty;

            LabReadMoreFormLib();
        }
        /// <summary>
        /// Only the presence of the key matters, not its stored value, so once OnSelectNoTipAgain
        /// has saved it for this user the confirmation stays off.
        /// </summary>
        public void Init()
        {
            if (PlayerPrefs.HasKey("NoTipAgainforBuyShout" + GDUtil.myPlay.m_iUserID))
            {
                m_bIsShowBuyTip = false;
            }
            else
            {
                m_bIsShowBuyTip = true;
            }
        }
        #region ---------------------interface---------------------

        /// <summary>
        /// CheckSpeak codes: 0 go ahead, 1 empty text, 2 too few points, 3 ask for confirmation, 4
        /// VIP level 0.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (go == send_btn.gameObject && !m_bIsAlreadySpeak)
            {
                // While chat is banned the click does nothing and the panel stays open.
                if (UI_Chat.IsBanMsgTime())
                {
                    return;
                }
                BY_GameGlobalParam roomParam = GDUtil.globalParams as BY_GameGlobalParam;
                int iValue = CheckSpeak();
                switch (iValue)
                {
                    case 0:
                        // The flag is set before OnSpeak so an Enter press caught by Update cannot
                        // trigger a second purchase.
                        m_bIsAlreadySpeak = true;
                        OnSpeak();
                        break;
                    case 1:
                        BY_UIMediator.Instance.m_tipsPanel.DisplayMainTips(TextLib.GetText("alert_113"));
                        break;
                    case 2:
                        // Offers the recharge panel as the alert's callback, then closes this
                        // panel at once.
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"), null, ShowChargeGemPanel, true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                        SpeakOver();
                        break;
                    case 3:
                        int iNeedMoney = roomParam.m_iBuyShoutSecondMoney;
                        // Confirming runs OnSpeak; SpeakOver is passed for the other two
                        // callbacks, and OnSelectNoTipAgain as the last one.
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_114",iNeedMoney), null, OnSpeak,
                            true, SpeakOver, 10, SpeakOver, true, OnSelectNoTipAgain);
                        break;
                    case 4:
                        BY_UIMediator.Instance.m_tipsPanel.DisplayMainTips(TextLib.GetText("alert_115"));
                        break;
                    default:
                        Debug.LogError("Get Wrong check result!");
                        break;
                }
            }
            else if (go == mask_collider.gameObject || go == close_btn.gameObject)
            {
                SpeakOver();
            }
        }

        public void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge(null);
        }

        public void HandleSpeak()
        {
            gameObject.SetActive(true);
            // Filled only on the first open, because Start leaves the label empty.
            if (string.Empty == cost_lab.text)
            {
                cost_lab.text = (GDUtil.globalParams as BY_GameGlobalParam).m_iBuyShoutSecondMoney.ToString();
            }
            speak_content_input.value = string.Empty;
            // Puts the same prompt text that the empty-input tip (case 1) uses on the input's
            // label.
            speak_content_input.label.text = TextLib.GetText("alert_113");
            speak_content_input.isSelected = true;
            g_bIsInput = true;
            m_bIsAlreadySpeak = false;
        }
        #endregion
        /// <summary>
        /// Makes Enter act as the send button, but only while the panel is shown and no send is
        /// pending.
        /// </summary>
        private void Update()
        {
            if (gameObject.activeSelf && !m_bIsAlreadySpeak)
            {          
                if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) 
                {                
                    OnClick(send_btn.gameObject); 
                }     
            }       
        }

        /// <summary>
        /// Uses the second nickname when it is non-empty and masks both name and content. With name
        /// A and input hi, the message is "[A]:hi" before masking. It is sent as message 231 with
        /// the room key, and the exact sent string is stored for CheckIsSelfSpeak.
        /// </summary>
        public void SendSpeakContent()
        {
            BY_GamePlayerNode node_data = GDUtil.myPlay as BY_GamePlayerNode;
            string strNickName = string.Empty;
            if (node_data.m_strNickName2.Length > 0)
            {
                strNickName = node_data.m_strNickName2;
            }
            else
            {
                strNickName = node_data.m_strNickName;
            }
            strNickName = MaskWordNew.MaskWork(strNickName);

            ShoutInfoMsg shoutInfo = new ShoutInfoMsg();
            shoutInfo.szChatContent = "[" + strNickName + "]:" + BY_GlobalData.MaskWork(speak_content_input.value);
            DispatcherUtil.SendMsg(231, shoutInfo, (GDUtil.globalParams as BY_GameGlobalParam).m_strKey);
            m_lisSelfSpeak.Add(shoutInfo.szChatContent);
            BY_UIMediator.Instance.m_planeInfoPanel.RestCDTime();
            SpeakOver();
        }

        /// <summary>
        /// Turning the great-grandparent object off and on in one call re-runs its OnDisable and
        /// OnEnable handlers.
        /// </summary>
        private void SpeakOver()
        {
            gameObject.SetActive(false);
            g_bIsInput = false;
            m_bIsAlreadySpeak = false;
            this.transform.parent.parent.parent.gameObject.SetActive(false);
            this.transform.parent.parent.parent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Caps the text at 25 characters, so a 30-character input keeps only its first 25. It does
        /// not send the message; BuyShout on the player node handles the purchase.
        /// </summary>
        private void OnSpeak()
        {
            if (speak_content_input.value.Length > 25)
            {
                speak_content_input.value = speak_content_input.value.Remove(25);
            }
            BY_GamePlayerNode node_data = GDUtil.myPlay as BY_GamePlayerNode;
            node_data.BuyShout();
        }

        public bool GetIsInPut()
        {
            return g_bIsInput;
        }

        /// <summary>
        /// Drops everything from the first newline on and writes the result back to the input. The
        /// checks run in order, so VIP level 0 wins over empty text. For example, VIP 2 with 50
        /// points against a cost of 100 gives 2.
        /// </summary>
        private int CheckSpeak()
        {
            BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam roomParam = GDUtil.globalParams as BY_GameGlobalParam;
            string strContent = speak_content_input.value;
            int iIdx = strContent.IndexOf('\n');
            if (iIdx >= 0)
            {
                strContent = strContent.Remove(iIdx);
            }
            speak_content_input.value = strContent;

            if (myPlayerNode.m_iVipLev == 0)
            {
                return 4;
            }
            else
            {
                if (string.Empty == speak_content_input.value)
                {
                    return 1;
                }
                 else if (myPlayerNode.m_iIntegral < roomParam.m_iBuyShoutSecondMoney)
                {
                    return 2;
                }
                else if (m_bIsShowBuyTip)
                {
                    return 3;
                }
            }
            return 0;
        }

        /// <summary>
        /// Saves the opt-out that Init reads back on later sessions.
        /// </summary>
        public void OnSelectNoTipAgain()
        {
            m_bIsShowBuyTip = false;
            PlayerPrefs.SetInt("NoTipAgainforBuyShout" + GDUtil.myPlay.m_iUserID, 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Normalizes the incoming text with ReduceSurplus and removes only the first stored match,
        /// so a message sent twice is matched once per echo.
        /// </summary>
        public bool CheckIsSelfSpeak(string szContent)
        {
            string szShowContet = BY_Stringutil.ReduceSurplus(szContent);
            for (int i = 0; i < m_lisSelfSpeak.Count; ++i)
            {
                if (string.Compare(szShowContet, m_lisSelfSpeak[i]) == 0)
                {
                    m_lisSelfSpeak.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs only when isReadFromLib is set; it swaps in the library button sprite and prompt
        /// text.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }

            GameTools.SetPicUISprite(spr_font_send_libpic, "by_hy_btn_fs", true);
            speak_content_input.label.text = TextLib.GetText("alert_113");
        }
    }
}
