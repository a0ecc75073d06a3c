/*
 * Shows the month card popup, both in the lobby during the login popup sequence and in game.
 * ShowUI reads the remaining card days from the lobby player node in the lobby, or from global
 * data in game. It counts the open in a static counter, fills text from the library and lets Init
 * choose the buttons. OnClick either starts a coupon exchange purchase or, for the claim button,
 * adds the card's rewards through the top bar. It then destroys the panel and moves
 * LoginGameOpenUI to its next UI or ends the sequence.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Sdk;

namespace Happy_BuYu.Lobby
{
    class UI_MonthCard : BY_BasePanel
    {
        private const string TAG = "UI_MonthCard ";
        public static UI_MonthCard self;

        public UIButton btn_close;
        public UIButton btn_gain;
        public UIButton btn_JXbuy;
        public UIButton btn_buy;

        public UILabel lab_day;

        private GameObject tf_bottomVip;
        private GameObject tf_bottom02;

        /// <summary>
        /// Static, so it counts shows across panel instances; the claim button appears only on the
        /// first show.
        /// </summary>
        public static int openTime = 0;

        /// <summary>
        /// Set on every show. Only the lobby path fills lobbyPlayerNode, which the claim path
        /// needs.
        /// </summary>
        private bool isAtLobby;
        private BY_LbPlayerNode lobbyPlayerNode;
        private BY_GamePlayerNode gamePlayerNode;

        public UILabel lab_1_libtext;
        public UILabel lab_2_libtext;
        public UILabel lab_3_libtext;
        public UILabel lab_4_libtext;
        public UILabel lab_5_libtext;
        public UILabel lab_6_libtext;
        public UILabel lab_redalert_libtext;
        public UISprite spr_title_libpic;
        public UISprite spr_bi_1_libpic;
        public UISprite spr_bi_2_libpic;
        public UISprite spr_font_buy_libpic;
        public UISprite Spr_font_gain_libtext;
        public UISprite spr_font_JXbuy_libtext;
        public UILabel Spr_vipFont_libtext;
        public UISprite Spr_1_pic;
        public UISprite Spr_2_pic;
        public UISprite Spr_3_pic;
        public UISprite Spr_4_pic;

        private static int m_iAwardTypeNum = 4;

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
            // Clearing self lets a later instance take over.
            self = null;
        }
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            Tools.SetUICloseBtnBoxCollider(btn_close);

            isAtLobby = BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby;
            PlayUIOpenVClose(0, null);
            // Both bottom areas are found before LabReadMoreFormLib and Init, which use them.
            tf_bottomVip = this.transform.Find("tf_bottom").gameObject;
            tf_bottom02 = this.transform.Find("tf_bottom02").gameObject;

            tf_bottomVip.SetActive(false);

            int money = 0;
            int monthCardRemainDays = 0;

            if (isAtLobby)
            {
                lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
                money = lobbyPlayerNode.m_iTotalInfullNum / 100;
                monthCardRemainDays = lobbyPlayerNode.m_iMonthCardRemainDays;
            }
            else
            {
                gamePlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
                money = gamePlayerNode.m_iInfullCount;
                monthCardRemainDays = BY_GlobalData.g_iMonthCardRemainDays;
            }

            openTime += 1;
            LabReadMoreFormLib();
            this.gameObject.SetActive(true);

            Init(monthCardRemainDays);

            UI_Pay.FroceAccount_CouponExchange();
        }

        /// <summary>
        /// Buy and renew both start the coupon exchange with the month price entry. Claim adds each
        /// configured prop to the top bar only when days remain and it is today's first login.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
                Debug.LogWarning(TAG + "OnClick() go=" + go.name);
            if (go == btn_buy.gameObject
                || go == btn_JXbuy.gameObject
                || go == btn_gain.gameObject)
            {
                if (go != btn_gain.gameObject)
                {
                    UI_Pay.StartCouponExchange(Conf_Money.confData_Month);
                }
                //发放奖励
                else if (lobbyPlayerNode != null)
                {
                    bool isOpenEnd = lobbyPlayerNode.m_iMonthCardRemainDays > 0 && lobbyPlayerNode.m_iTodayFirstLogin == 1;
                    if (isOpenEnd)
                    {
                        for (int i = 0; i < BY_OperationProfiles.m_lisMonthCardAttri.Count; i++)
                        {
                            int iPropId = BY_OperationProfiles.m_lisMonthCardAttri[i].iPropID;
                            int iPropNum = BY_OperationProfiles.m_lisMonthCardAttri[i].iPropNum;
                            UI_Lb_Top.self.AddMoneyEtc(iPropId, iPropNum);
                        }
                    }
                }

                //关闭月卡界面，打开顺序下一个UI
                GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_MonthCard);
                // Claim continues the login sequence with its next UI. A purchase instead clears
                // the click blocks and marks the sequence finished.
                if (go == btn_gain.gameObject)
                {
                    LoginGameOpenUI.OpenSortUI();
                }
                else
                {
                    LoginGameOpenUI.isForbidClick = false;
                    GlobalVO.UIManager.isAllowClickOpenUI = false;
                    LoginGameOpenUI.SetFinish(true);
                }
            }
            else if (go == btn_close.gameObject)
            {
                // Plays the closing animation with "Close" as its callback name, then opens the
                // next UI in the sequence.
                PlayUIOpenVClose(1, "Close");
                LoginGameOpenUI.OpenSortUI();
            }
        }

        /// <summary>
        /// Private method named by the string in OnClick's close path; destroys the panel.
        /// </summary>
        private void Close()
        {
            GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_MonthCard);
        }

        /// <summary>
        /// With days left, shows the count and either the claim button alone, hiding close so the
        /// player must claim, or the renew button. The claim case needs the lobby, today's first
        /// login and the first show. With no days left, shows buy and the VIP tip. For example, 3
        /// days on a second show gives the renew button.
        /// </summary>
        private void Init(int iMonthCardRemainDays)
        {
            if (iMonthCardRemainDays > 0)
            {
                lab_day.text = iMonthCardRemainDays.ToString();
                btn_JXbuy.gameObject.SetActive(false);

                if (
                    lobbyPlayerNode != null
                    && lobbyPlayerNode.m_iTodayFirstLogin == 1
                    && openTime == 1)
                {
                    btn_gain.gameObject.SetActive(true);
                    btn_JXbuy.gameObject.SetActive(false);
                    btn_buy.gameObject.SetActive(false);
                    btn_close.gameObject.SetActive(false);
                }
                else
                {
                    btn_gain.gameObject.SetActive(false);
                    btn_JXbuy.gameObject.SetActive(true);
                    btn_buy.gameObject.SetActive(false);
                }

                ShowVipTip(false);
            }
            else
            {
                btn_JXbuy.gameObject.SetActive(false);
                btn_buy.gameObject.SetActive(true);

                ShowVipTip(true);
            }
        }

        /// <summary>
        /// Exactly one of the two bottom areas is visible after each call.
        /// </summary>
        private void ShowVipTip(bool bIsShow)
        {
            if (bIsShow)
            {
                tf_bottomVip.SetActive(true);
                tf_bottom02.SetActive(false);
            }
            else
            {
                tf_bottom02.SetActive(true);
                tf_bottomVip.SetActive(false);
            }
        }

        /// <summary>
        /// Two labels are set from the library on every show. The rest, including the second bottom
        /// area's label, are set only when isReadFromLib is set.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            lab_redalert_libtext.text = TextLib.GetText("alert_443");

            Spr_vipFont_libtext.text = TextLib.GetText("alert_438");

            if (!isReadFromLib)
                return;

            lab_1_libtext.text = TextLib.GetText("alert_431");
            // The numbers are format arguments passed to TextLib.GetText with their text keys.
            lab_2_libtext.text = TextLib.GetText("alert_432", 20000);
            lab_3_libtext.text = TextLib.GetText("alert_433", 20);
            lab_4_libtext.text = TextLib.GetText("alert_434");
            lab_5_libtext.text = TextLib.GetText("alert_435", 5);
            lab_6_libtext.text = TextLib.GetText("alert_436", 2);


            lab_redalert_libtext.text = TextLib.GetText("alert_443");
            Spr_vipFont_libtext.text = TextLib.GetText("alert_438");
            tf_bottom02.GetComponent<UILabel>().text = TextLib.GetText("alert_437");

            GameTools.SetPicUISprite(spr_title_libpic, "zs_title_2", true);
            GameTools.SetPicUISprite(spr_bi_1_libpic, "zs_bonus_1", true);
            GameTools.SetPicUISprite(spr_bi_2_libpic, "zs_bonus_2", true);

            GameTools.SetPicUISprite(Spr_1_pic, "zs_ui_2", true);
            GameTools.SetPicUISprite(Spr_2_pic, "zs_ui_3", true);
            GameTools.SetPicUISprite(Spr_3_pic, "zs_ui_4", true);
            GameTools.SetPicUISprite(Spr_4_pic, "zs_ui_5", true);
        }
    }
}
