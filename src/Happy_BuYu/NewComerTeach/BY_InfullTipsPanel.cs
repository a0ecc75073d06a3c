/*
 * Shows a tip panel that offers either a recharge button or an assistant button, chosen from the
 * local player's maximum bet value. Awake hides the panel and may load its gain-gold sprite.
 * ShowPanel reveals the panel and picks the button, and OnClick opens the recharge dialog or the
 * assistant UI with a button sound.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class BY_InfullTipsPanel : BY_BasePanel
    {
        public UIButton coin_btn;
        public UIButton btn_assistant;
        public UISprite spr_gaingold_libpic;

        public BY_InfullTipsPanel()
        {

        }

        public override void Awake()
        {
            base.Awake();
            // Stays hidden until ShowPanel is called.
            this.gameObject.SetActive(false);


            LabReadMoreFormLib();
        }

        public void ShowPanel()
        {
            gameObject.SetActive(true);

            BY_GamePlayerNode m_player = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;

            // A value of 50 or less shows the assistant button; 51 or more shows the recharge
            // button instead.
            if (m_player.m_iCurMaxBetValue <= 50)
            {
                coin_btn.gameObject.SetActive(false);
                btn_assistant.gameObject.SetActive(true);
                this.gameObject.SetActive(true);
            }
            else
            {
                coin_btn.gameObject.SetActive(true);
                btn_assistant.gameObject.SetActive(false);
            }

            // New players also get the assistant UI opened at once, whichever button is shown.
            if (m_player.CheckIsNewer())
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_Assistant, null, 0f, 0f);
            }
        }
        public void HidePanel()
        {
            this.gameObject.SetActive(false);
        }

        protected override void OnClick(GameObject go)
        {
            BY_GamePlayerNode m_player = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;

            if (go == coin_btn.gameObject)
            {
                UI_PayWait.ShowMoneyCharge();

                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            }
            else if (go == btn_assistant.gameObject)
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_Assistant, null, 0f, 0f);
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            }
        }

        #region 图片读取控制
        /// <summary>
        /// 游戏获得更多金币
        /// </summary>
        void LabReadMoreFormLib()
        {
            // When reading from the library is off, the sprite is left unchanged.
            if (!isReadFromLib)
                return;

            GameTools.SetPicUISprite(spr_gaingold_libpic, "by_fight_freedom_btn_getcoins", true);
        }
        #endregion
    }
}
