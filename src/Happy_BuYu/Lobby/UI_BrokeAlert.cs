/*
 * Shows the broke or relief alert panel and handles closing it, with a static self reference
 * acting as a single instance. Awake sets self and DestroyUI clears it. The static ShowUI_Obj
 * either opens the panel through UIManager or reuses the existing one, then arranges its buttons,
 * labels and backgrounds. It picks one of three layouts: the lobby, in-game with relief remaining,
 * or in-game with no relief left. OnClick asks BY_PlaneInfoPanel to grant relief only when the
 * game is in progress and the player has relief left, and then plays the closing animation, which
 * ends in HideUI.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class UI_BrokeAlert : BY_BasePanel
    {
        public static UI_BrokeAlert self;


        public UIButton close_btn;
        public UIButton ok_btn;
        public UILabel messageContent;
        public UISprite spr_font_title;

        int uiAddMoney = 0;

        public UILabel lab_noMoney;
        public UILabel lab_1_pic;
        public UILabel lab_2_pic;
        public UILabel lab_3_pic;

        public UISprite Background_01;
        public UISprite Background_02;
        public UILabel lab_info02;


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
        public static void HideUI_Obj()
        {
            // Calling this before the panel exists or while it is already hidden does nothing.
            if (self != null && self.gameObject.activeSelf)
            {
                self.HideUI();
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            // With self cleared, the next ShowUI_Obj opens the panel again through UIManager
            // instead of reusing a destroyed object.
            self = null;
        }
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            Sdk.Tools.SetUICloseBtnBoxCollider(close_btn);

            lab_1_pic.text = TextLib.GetText("alert_728");
            lab_2_pic.text = TextLib.GetText("alert_729");
            lab_3_pic.text = TextLib.GetText("alert_730");

            if (objEx != null)
            {
                // When objEx is a bool, it sets visibility directly. ShowUI_Obj passes false so
                // the panel stays hidden until its layout is configured and it is activated
                // explicitly.
                gameObject.SetActive((bool)objEx);
            }

            LabReadMoreFormLib();
        }
        public static void ShowUI_Obj(bool isAtLobby = false)
        {
            if (self == null)
            {
                UIManager.OpenUI(UI_Id.UIId_BrokeAlert, false, 0, 0);
            }
            else
            {
                UIManager.SetUIPanelDepth(self);
                if (!self.gameObject.activeSelf)
                {
                    // Calling ShowUI again re-applies the label texts on a reused but hidden panel
                    // while keeping it inactive.
                    self.ShowUI(false);
                }
            }

            if (isAtLobby)
            {
                self.gameObject.SetActive(true);
                self.PlayUIOpenVClose(0);
                self.close_btn.gameObject.SetActive(true);
                self.ok_btn.gameObject.SetActive(false);
                self.lab_noMoney.gameObject.SetActive(false);
                self.messageContent.gameObject.SetActive(false);

                self.Background_02.gameObject.SetActive(true);
                self.Background_01.gameObject.SetActive(false);
                self.lab_info02.text = TextLib.GetText("alert_731");
            }
            else
            {
                self.Background_02.gameObject.SetActive(false);
                self.Background_01.gameObject.SetActive(true);

                // check 有没有剩余次数
                BY_GamePlayerNode myPlay = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
                // m_iCanReliefCount chooses the in-game layout. A positive count shows the OK
                // button and a message containing the count. Zero or less shows the close button
                // and the alert_110 text.
                if (myPlay.m_iCanReliefCount > 0)
                {
                    UpdateInfo(null, myPlay.m_iCanReliefCount);
                    self.gameObject.SetActive(true);
                    self.PlayUIOpenVClose(0);
                    self.close_btn.gameObject.SetActive(false);
                    self.ok_btn.gameObject.SetActive(true);
                    self.lab_noMoney.gameObject.SetActive(false);
                    self.messageContent.gameObject.SetActive(true);
                }
                else
                {
                    UpdateInfo(null, 0);
                    self.gameObject.SetActive(true);
                    self.PlayUIOpenVClose(0);
                    self.close_btn.gameObject.SetActive(true);
                    self.ok_btn.gameObject.SetActive(false);
                    self.lab_noMoney.gameObject.SetActive(true);
                    self.messageContent.gameObject.SetActive(false);
                    self.lab_noMoney.text = TextLib.GetText("alert_110");
                }
            }

        }

        public static void ShowUI_Obj02(int uiAddMoney)
        {

        }

        public static void UpdateInfo(string timeStr, int remainTime)
        {
            if (self != null)
            {
                // The message is built from alert_727 formatted with remainTime, so
                // UpdateInfo(null, 3) shows the count 3.
                self.messageContent.text = TextLib.GetText("alert_727", remainTime);
            }
        }

        protected override void OnClick(GameObject go)
        {
            // Both buttons take the same path; whichever one is pressed, relief is only requested
            // in the game state when the count is positive.
            if (go == close_btn.gameObject || go == ok_btn.gameObject)
            {
                if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
                {
                    BY_GamePlayerNode myPlay = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
                    if (myPlay.m_iCanReliefCount > 0)
                    {
                        BY_PlaneInfoPanel.instance.HandleJiuJi();
                    }
                }

                // HideUI is passed as the name of the method to run after the closing animation.
                PlayUIOpenVClose(1, "HideUI");
            }
        }

        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }

            // The title sprite is replaced only when isReadFromLib is true; otherwise it keeps its
            // existing image.
            GameTools.SetPicUISprite(spr_font_title, "by_tk_title", true);
        }
    }
}
