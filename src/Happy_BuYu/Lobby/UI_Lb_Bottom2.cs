/*
 * Builds and handles a pop-up strip of lobby buttons. Awake caches each button's text sprite.
 * ShowUI first hides the optional buttons, then picks which ones to show from game settings and
 * lays them out left to right with separator bars, sizing the background to fit. Last, it swaps in
 * the library sprites. OnClick checks two global gates and then routes the clicked object to a UI,
 * a URL, a message or the parent bottom panel.
 */
namespace Happy_BuYu.Lobby
{
    using Happy_BuYu;
    using Happy_BuYu.GlobalVO;
    using Happy_BuYu.UITool;
    using PokerCommon.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UI_Lb_Bottom2 : BY_BasePanel
    {
        public static UI_Lb_Bottom2 self;
        public UIButton btn_BackLogin;
        public UIButton btn_DianJin;
        public UIButton btn_Exchange;
        public UIButton btn_Forum;
        public UIButton btn_FreeFlow;
        public UIButton btn_Invite;
        public UIButton btn_OfficialWeb;
        public UIButton btn_QQVIP;
        public UIButton btn_Service;
        public UIButton btn_Sound;
        public UIButton btn_TQStart;
        public List<UIButton> btnList = new List<UIButton>();
        public UISprite spr_bar_1;
        public UISprite spr_bar_2;
        public UISprite spr_bar_3;
        public UISprite spr_bar_4;
        public UISprite spr_bar_5;
        public UISprite spr_bar_6;
        public UISprite spr_Bg_2;
        public UISprite spr_BackLogin_libpic;
        public UISprite spr_Box;
        public UISprite spr_Exchange_libpic;
        public UISprite spr_Invite_libpic;
        public UISprite spr_Service_libpic;
        public UISprite spr_Sound;
        public UISprite spr_Sound_libpic;
        private List<UISprite> spr_bar_list = new List<UISprite>();

        /// <summary>
        /// Runs at the end of ShowUI. When reading from the library it swaps the five cached text
        /// sprites; otherwise they keep their inspector sprites.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (BY_BasePanel.isReadFromLib)
            {
                GameTools.SetPicUISprite(this.spr_Exchange_libpic, "by_lobby_stbg07", true);
                GameTools.SetPicUISprite(this.spr_Invite_libpic, "by_lobby_stbg03", true);
                GameTools.SetPicUISprite(this.spr_Service_libpic, "by_lobby_stbg15", true);
                GameTools.SetPicUISprite(this.spr_Sound_libpic, "by_lobby_stbg10", true);
                GameTools.SetPicUISprite(this.spr_BackLogin_libpic, "by_lobby_stbg13", true);
            }
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Every optional button starts hidden, and only those added to btnList below are shown
            // again.
            this.btn_Invite.gameObject.SetActive(false);
            this.btn_Service.gameObject.SetActive(false);
            this.btn_FreeFlow.gameObject.SetActive(false);
            this.btn_Sound.gameObject.SetActive(false);
            this.btn_OfficialWeb.gameObject.SetActive(false);
            this.btn_DianJin.gameObject.SetActive(false);
            this.btn_BackLogin.gameObject.SetActive(false);
            this.spr_bar_list = new List<UISprite>();
            this.spr_bar_list.Add(this.spr_bar_1);
            this.spr_bar_list.Add(this.spr_bar_2);
            this.spr_bar_list.Add(this.spr_bar_3);
            this.spr_bar_list.Add(this.spr_bar_4);
            this.spr_bar_list.Add(this.spr_bar_5);
            this.spr_bar_list.Add(this.spr_bar_6);
            this.btnList = new List<UIButton>();
            // List order is left-to-right order. Invite needs isOpenAbility 1, and FreeFlow also
            // needs a channel that is not out. Sound and BackLogin are always added last, so the
            // list holds 2 to 4 buttons.
            if (GameSet.isOpenAbility == 1)
            {
                this.btnList.Add(this.btn_Invite);
            }
            if (!BY_GlobalData.IsChannel_Out() && (GameSet.isOpenAbility == 1))
            {
                this.btnList.Add(this.btn_FreeFlow);
            }
            this.btnList.Add(this.btn_Sound);
            this.btnList.Add(this.btn_BackLogin);
            for (int j = 0; j < this.btnList.Count; j++)
            {
                this.btnList[j].gameObject.SetActive(true);
            }
            // A bar shows only between two shown buttons. With 4 buttons, indices 0 to 2 show;
            // with 2 buttons, only index 0. Indices 3 to 5 never show.
            for (int k = 0; k < this.spr_bar_list.Count; k++)
            {
                this.spr_bar_list[k].gameObject.SetActive(k < (this.btnList.Count - 1));
            }
            // curX starts at the left edge, -500, and advances by each button width, each bar
            // width and a gap of 20. Example: buttons 100 wide and bars 4 wide put the first
            // centre at -450 and the second at -306, so lastRightEdge is -256.
            int gap = 20;
            int startX = -500;
            int curX = startX;
            int lastRightEdge = 0;
            for (int i = 0; i < this.btnList.Count; i++)
            {
                UIButton button = this.btnList[i];
                // Each listed button needs a btn/spr child, and that sprite's width, not the
                // button's, sets the spacing. The division is integer, so an odd width of 101
                // moves curX by 50 and then 50, not 101.
                UISprite component = button.transform.FindChild("btn/spr").GetComponent<UISprite>();
                curX += component.width / 2;
                button.transform.localPosition = new Vector3((float) curX, button.transform.localPosition.y, button.transform.localPosition.z);
                curX += (component.width / 2) + gap;
                // The last button also places its bar and skips past it, even though that bar is
                // hidden. lastRightEdge comes from the button, so the background width is unaffected.
                if (i < this.spr_bar_list.Count)
                {
                    // The bar's x adds a fixed offset to the running position. The offset is not
                    // fed back into curX, so it moves bars only, not the buttons after them.
                    this.spr_bar_list[i].transform.localPosition = new Vector3((float) (curX + 0x21e), this.spr_bar_list[i].transform.localPosition.y, this.spr_bar_list[i].transform.localPosition.z);
                    curX += this.spr_bar_list[i].width + gap;
                }
                if (i == (this.btnList.Count - 1))
                {
                    // Right edge of the last button. Minus startX plus a margin of 80 gives the
                    // background width: in the example above, -256 + 500 + 80 = 324.
                    lastRightEdge = (int) (button.transform.localPosition.x + (component.width / 2));
                }
            }
            this.spr_Bg_2.width = (lastRightEdge - startX) + 80;
            this.LabReadMoreFormLib();
        }

        private const string TAG = "UI_Lb_Bottom2 ";

        /// <summary>
        /// Caches the text sprite from each button's btn/zi child before any ShowUI so
        /// LabReadMoreFormLib can replace them. Each of these buttons must have that child, or
        /// GetComponent is called on null.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            this.spr_Exchange_libpic = this.btn_Exchange.transform.FindChild("btn/zi").GetComponent<UISprite>();
            this.spr_Invite_libpic = this.btn_Invite.transform.FindChild("btn/zi").GetComponent<UISprite>();
            this.spr_Service_libpic = this.btn_Service.transform.FindChild("btn/zi").GetComponent<UISprite>();
            this.spr_Sound = this.btn_Sound.transform.FindChild("btn/spr").GetComponent<UISprite>();
            this.spr_Sound_libpic = this.btn_Sound.transform.FindChild("btn/zi").GetComponent<UISprite>();
            this.spr_BackLogin_libpic = this.btn_BackLogin.transform.FindChild("btn/zi").GetComponent<UISprite>();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        protected override void OnClick(GameObject go)
        {
            // Logs the clicked object only when CPrint.isPrint is set.
            if (CPrint.isPrint)
            {
                Debug.Log("UI_Lb_Bottom2 OnClick() go = " + go.name);
            }
            // Clicks are handled only when the island panel allows them and
            // UIManager.isAllowClickOpenUI is false. Otherwise every click here is ignored.
            if (BY_LbIslandPanel.isAllowOnClick() && !Happy_BuYu.GlobalVO.UIManager.isAllowClickOpenUI)
            {
                if (go == this.btn_Exchange.gameObject)
                {
                    Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ExchangeShop, null, 0f, 0f);
                }
                else if (go == this.btn_Invite.gameObject)
                {
                }
                else if (go == this.btn_Service.gameObject)
                {
                    MsdkBaseModule.WGOpenUrl(GameSet.serviceUrl, 0);
                }
                else if (go == this.btn_Forum.gameObject)
                {
                    // The forum link opens only when forumOpen is 1. Otherwise the same inside
                    // message as the FreeFlow refusal is sent.
                    if (GameSet.forumOpen == 1)
                    {
                        MsdkBaseModule.WGOpenUrl(GameSet.forumUrl, 0);
                    }
                    else
                    {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
                    }
                }
                else if (go == this.btn_Sound.gameObject)
                {
                    Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_BottomSettings, null, 0f, 0f);
                }
                else if (go == this.btn_BackLogin.gameObject)
                {
                    // Closes this strip through the parent bottom panel before returning to login.
                    UI_Lb_Bottom.self.OpenOrCloseLb_Bottom2UI();
                    UI_LoginBase.BackLogin();
                }
                else
                {
                    // openParam is 2 only for btn_TQStart. btn_QQVIP is reached only for a different
                    // object, so it always receives 0.
                    object openParam;
                    if (go == this.btn_TQStart.gameObject)
                    {
                        openParam = 2;
                    }
                    else
                    {
                        openParam = 0;
                    }
                    if (go == this.btn_TQStart.gameObject)
                    {
                        Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_TeQuan, openParam, 0f, 0f);
                    }
                    else if (go == this.spr_Box.gameObject)
                    {
                        // The box does not open anything itself; it toggles this strip through the
                        // parent bottom panel.
                        UI_Lb_Bottom.self.OpenOrCloseLb_Bottom2UI();
                    }
                    else if (go == this.btn_QQVIP.gameObject)
                    {
                        Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_OpenQQVip, openParam, 0f, 0f);
                    }
                    else if (go == this.btn_FreeFlow.gameObject)
                    {
                        // FreeFlow can be visible and still refuse. Its visibility comes from
                        // isOpenAbility and the channel, while opening depends on isOpenFreeFlow.
                        if (GameSet.isOpenFreeFlow)
                        {
                            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FreeWifi, null, 0f, 0f);
                        }
                        else
                        {
                            InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
                        }
                    }
                    else if (go == this.btn_OfficialWeb.gameObject)
                    {
                        MsdkBaseModule.WGOpenUrl(GameSet.wxPubUrl, 0);
                    }
                    else if (go == this.btn_DianJin.gameObject)
                    {
                        QGameKitHelper.EnterLiveHall();
                    }
                }
            }
        }
    }
}
