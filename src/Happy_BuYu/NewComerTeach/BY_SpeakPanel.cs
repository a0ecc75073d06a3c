/*
 * Lets the local player type a shout, send it, and later recognize that shout when it comes back.
 * HandleSpeak opens the panel and resets the input. SendSpeakContent builds the "[name]:text"
 * string, dispatches it, remembers it in m_lisSelfSpeak and closes the panel through SpeakOver.
 * CheckIsSelfSpeak then consumes a remembered entry when a matching shout arrives. Init and
 * OnSelectNoTipAgain read and write a per-user PlayerPrefs flag that sets m_bIsShowBuyTip.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// 说话主界面
    /// </summary>
    public class BY_SpeakPanel : BY_BasePanel
    {
        /// <summary>
        /// 发送按钮
        /// </summary>
        public UIButton send_btn;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public UIButton close_btn;
        /// <summary>
        /// 输入框
        /// </summary>
        public UIInput speak_content_input;
        /// <summary>
        /// 输入框背景
        /// </summary>
        public UITexture mask_collider;
        /// <summary>
        /// 号角的价格
        /// </summary>
        public UILabel cost_lab;
        /// <summary>
        /// 是否正在输入
        /// </summary>
        private bool g_bIsInput;
        /// <summary>
        /// 是否已经喊话
        /// </summary>
        private bool m_bIsAlreadySpeak;
        /// <summary>
        /// 自己发送的喊话
        /// </summary>
        private List<string> m_lisSelfSpeak = new List<string>();
        /// <summary>
        /// 是否显示再次购买提示对话框
        /// </summary>
        private bool m_bIsShowBuyTip = false;
        /// <summary>
        /// 免费喊话小喇叭
        /// </summary>
        public UISprite spr_font_send_libpic;
        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {
            base.Start();

            // The panel starts hidden; only HandleSpeak shows it again.
            gameObject.SetActive(false);
            g_bIsInput = false;
            m_bIsAlreadySpeak = false;
            // An empty cost label means the price has not been filled yet; HandleSpeak fills it on
            // the first open and keeps it for later opens.
            this.cost_lab.text = string.Empty;
            this.LabReadMoreFormLib();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // The key is the fixed prefix followed by the user id, so the flag is stored per
            // account on this device. If the key is absent, the buy tip is still shown.
            if (PlayerPrefs.HasKey("NoTipAgainforBuyShout" + GDUtil.myPlay.m_iUserID))
            {
                m_bIsShowBuyTip = false;
            }
            else
            {
                m_bIsShowBuyTip = true;
            }
        }
        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="go">按钮名</param>
        protected override void OnClick(GameObject go)
        {
          
        }

        /// <summary>
        /// 显示充值界面
        /// </summary>
        public void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge(null);
        }
        /// <summary>
        /// 处理说话
        /// </summary>
        public void HandleSpeak()
        {
            gameObject.SetActive(true);

            if (string.Empty == cost_lab.text)
            {
                // The price comes from the global params, which must be a BY_GameGlobalParam for
                // this cast.
                cost_lab.text = (GDUtil.globalParams as BY_GameGlobalParam).m_iBuyShoutSecondMoney.ToString();
            }

            // Clears the previous text, restores the placeholder label and focuses the input, so
            // every open starts from an empty field.
            this.speak_content_input.value = string.Empty;
            this.speak_content_input.label.text = TextLib.GetText("alert_113");
            this.speak_content_input.isSelected = true;
            g_bIsInput = true;
            m_bIsAlreadySpeak = false;
        }
       

        private void Update()
        {
        }
        /// <summary>
        /// 发送喊话内容
        /// </summary>
        public void SendSpeakContent()
        {
            BY_GamePlayerNode play = GDUtil.myPlay as BY_GamePlayerNode;
            string strOld = string.Empty;
            // A non-empty second nickname takes precedence over the main nickname.
            if (play.m_strNickName2.Length > 0)
            {
                strOld = play.m_strNickName2;
            }
            else
            {
                strOld = play.m_strNickName;
            }
            ShoutInfoMsg msg = new ShoutInfoMsg();
            // For nickname "Tom" and input "hi", this gives "[Tom]:" followed by MaskWork's result
            // for "hi".
            msg.szChatContent = "[" + strOld + "]:" + BY_GlobalData.MaskWork(speak_content_input.value);

            DispatcherUtil.SendMsg(231, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strKey);

            // The exact sent string is recorded so that CheckIsSelfSpeak can match it when the
            // shout is echoed back.
            m_lisSelfSpeak.Add(msg.szChatContent);
            BY_UIMediator.Instance.m_planeInfoPanel.RestCDTime();
            SpeakOver();
        }
        /// <summary>
        /// 说话结束
        /// </summary>
        private void SpeakOver()
        {
            gameObject.SetActive(false);
            g_bIsInput = false;
            m_bIsAlreadySpeak = false;
            // Deactivating and then reactivating the ancestor three levels up runs Unity's
            // OnDisable/OnEnable across that whole hierarchy. The transform must have that many
            // parents.
            this.transform.parent.parent.parent.gameObject.SetActive(false);
            this.transform.parent.parent.parent.gameObject.SetActive(true);
        }
        private void OnSpeak()
        {
        }
        /// <summary>
        /// 获得input状态
        /// </summary>
        /// <returns></returns>
        public bool GetIsInPut()
        {
            return g_bIsInput;
        }
        private int CheckSpeak()
        {
            return 0;
        }
        /// <summary>
        /// 再次购买是否显示提示界面选项
        /// </summary>
        public void OnSelectNoTipAgain()
        {
            m_bIsShowBuyTip = false;
            PlayerPrefs.SetInt("NoTipAgainforBuyShout" + GDUtil.myPlay.m_iUserID, 1);
            PlayerPrefs.Save();
        }
        /// <summary>
        /// 判断该说话人是不是自己
        /// </summary>
        /// <param name="szContent">说话内容</param>
        /// <returns></returns>
        public bool CheckIsSelfSpeak(string szContent)
        {
            // Incoming content is first normalized with ReduceSurplus and then compared with
            // string.Compare, which is culture-sensitive. Only the first match is removed, so two
            // identical sends need two echoes before both are consumed.
            string str = BY_Stringutil.ReduceSurplus(szContent);
            for (int i = 0; i < m_lisSelfSpeak.Count; i++)
            {
                if (string.Compare(str, m_lisSelfSpeak[i]) == 0)
                {
                    m_lisSelfSpeak.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        private void LabReadMoreFormLib()
        {
            // When isReadFromLib is false, the sprite and placeholder keep the values set in the
            // scene.
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(this.spr_font_send_libpic, "by_hy_btn_fs", true);
            this.speak_content_input.label.text = TextLib.GetText("alert_113");
        }
    }
}
