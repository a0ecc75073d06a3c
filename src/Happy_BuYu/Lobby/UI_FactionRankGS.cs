/*
 * Builds the guild member ranking panel, which has two tabs: one ranks members by contribution and
 * the other by red packet award money. ShowUI puts the two tab buttons into topBtnArr and redraws
 * the tab and header art through RefreshTopButton. It then builds the rows with RefreshList, or
 * asks for the member list through UI_FactionMember when the cached list is empty. RefreshList
 * sorts the shared BY_GlobalData.club_Self.homeboys list in place, clones one row per member from
 * a template, and fills the current user's summary labels. OnClick switches tabs, closes the
 * panel, or opens a member's role info from an avatar.
 */
using UnityEngine;
using Sdk;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 工会成员排行
    /// </summary>
    public class UI_FactionRankGS : BY_BasePanel
    {

        #region 字段

        private const string TAG = "UI_FactionRankGS ";
        private const string pfbName = "UI_FactionRankGS";

        /// <summary>
        /// Static handle to the live panel; Awake sets it and DestroyUI clears it.
        /// </summary>
        public static UI_FactionRankGS self = null;

        public UIButton btn_close;
        public UIScrollView scrollView;
        public UITable table;

        public UISprite clone_ClubItem;

        public UILabel lab_member;
        public UISprite spr_yes;
        public UILabel lab_Refresh;

        public UIButton btn_1;
        public UIButton btn_2;

        public UILabel lab_my_1;
        public UILabel lab_my_2;
        public UILabel lab_my_3;

        public UISprite spr_NC;
        public UISprite spr_Week;
        public UISprite spr_XB;

        /// <summary>
        /// Tab values that are compared with type. They are public and mutable. With default
        /// values, t_contribution is 0, matching btn_1 at index 0 of topBtnArr, and t_luck is 1,
        /// matching btn_2.
        /// </summary>
        public static int t_luck=1;
        public static int t_contribution;

        /// <summary>
        /// Selected tab index, starting at 0. Because it is static, it survives closing and
        /// reopening, so ShowUI redraws the last chosen tab.
        /// </summary>
        static int type;

        private Transform tm_top_btn_close;
        private Transform tm_tex_bg;

        /// <summary>
        /// Filled in ShowUI. Index i is the value type takes when that button is picked, and it
        /// also indexes the four sprite name arrays below.
        /// </summary>
        private UIButton[] topBtnArr = new UIButton[2];
        private string[] btnSelectBgArr = { "by_jlb_title_xz_bg", "by_jlb_title_xz_bg" };
        private string[] btnNoSelectBgArr = { "by_jlb_title_wxz_bg", "by_jlb_title_wxz_bg" };
        private string[] btnSelectFontArr =
        {
            "by_jlhb_gxphb",
            "by_jlhb_sqph"
        };
        private string[] btnNoSelectFontArr =
        {
            "by_jlhb_hxphl",
            "by_jlhb_sqphbl"
        };

        #endregion

        #region 生命

        /// <summary>
        /// Sets self before base.Awake, loads fixed art and placeholder refresh text, then places
        /// the close button. iPad builds shift the button and rescale the background texture; other
        /// builds use the right-side close position.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();

            GameTools.SetPicUISprite(btn_1.transform.FindChild("spr_font").GetComponent<UISprite>(), "by_jlb_title_gxph");
            GameTools.SetPicUISprite(btn_2.transform.FindChild("spr_font").GetComponent<UISprite>(), "by_jlb_title_sqph");

            lab_Refresh.text = TextLib.GetText("alert_488", "00:00");

            GameTools.SetPicUISprite(spr_NC, "by_jlb_xm_nc");
            GameTools.SetPicUISprite(spr_Week, "by_jlb_xm_bzgx");
            GameTools.SetPicUISprite(spr_XB, "by_jlb_xm_xb");

            if (BY_GlobalData.isIPad)
            {
                Transform a = this.transform.parent;
                tm_top_btn_close = btn_close.transform;

                tm_tex_bg = transform.FindChild("Texture");

                GameTools.SetIPadPosY(tm_top_btn_close, 0, 0);
                GameTools.SetIPadScaleY(tm_tex_bg);
            }
            else
            {
                GameTools.SetRightCloseBtnPos(transform, btn_close, 0);
            }
        }

        public override void Start()
        {
            base.Start();

        }

        public override void HideUI()
        {
            base.HideUI();


        }

        /// <summary>
        /// 关闭按钮，只隐藏
        /// </summary>
        public void Close()
        {
            // Hides the panel first, then destroys every cloned row under the table so the next
            // RefreshList starts from an empty table.
            HideUI();
            Tools.DestroyChild(table.transform);
        }

        /// <summary>
        /// 销毁UI界面
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            // Cleared after the base teardown so self no longer refers to this panel.
            self = null;
        }

        /// <summary>
        /// 显示UI界面
        /// </summary>
        /// <param name="objEx"></param>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // Puts this panel two depth levels above the UI_Faction panel on runningPackLlight_tm,
            // and the scroll view one level above this panel. For example, a base depth of 10
            // gives 12 and 13. UI_Faction.self must exist at this point.
            gameObject.GetComponent<UIPanel>().depth = UI_Faction.self.runningPackLlight_tm.GetComponent<UIPanel>().depth + 2;
            scrollView.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;

            // 播放开启声音
            PlayUIOpenVClose();
            gameObject.SetActive(true);

            ///显示工会人數
            lab_member.text = TextLib.GetText("alert_492") + BY_GlobalData.club_Self.memberCount + "/" + BY_GlobalData.club_Self.maxCount;

            // The buttons are assigned on every show, before RefreshTopButton reads topBtnArr.
            topBtnArr[0] = btn_1;
            topBtnArr[1] = btn_2;
            RefreshTopButton();

            // With no cached members, no rows are built here. Instead, sendGetMemberNum is reset
            // to 0 and the basic member list for UI_Faction.clubID is requested.
            if (BY_GlobalData.club_Self.homeboys.Count == 0)
            {
                UI_FactionMember.sendGetMemberNum = 0;
                UI_FactionMember.SendMsg_GetMemberBasicList(UI_Faction.clubID);
            }
            else
            {
                RefreshList();
            }
        }

        /// <summary>
        /// Rebuilds all rows from BY_GlobalData.club_Self.homeboys for the current type. It first
        /// moves the template's name, value and level children so every clone inherits that layout.
        /// It then sorts the shared list in place, so the new order stays for any other reader.
        /// Next it copies each member's red packet money from readPacketRecordArr by matching
        /// userID, and finally clones rows in sorted order.
        /// </summary>
        public void RefreshList()
        {
            Tools.DestroyChild(table.transform);

            // 替换昨日排行貢獻值位置,拿到所有排行的位置
            Transform tm_labName = clone_ClubItem.transform.FindChild("lab_name");
            Transform spr_1 = clone_ClubItem.transform.FindChild("spr_1");
            Transform spr_2 = clone_ClubItem.transform.FindChild("spr_2");
            Transform spr_lv = clone_ClubItem.transform.FindChild("spr_lv");

            // The contribution tab sorts with CompareByGongixian and shows the weekly column
            // spr_2. The other tab hides spr_2 and moves the name, value and level to the right to
            // fill the gap, for example the name from x -120 to -40.
            if (type == t_contribution)
            {
                BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByGongixian);

                // 显示周排行貢獻
                spr_2.gameObject.SetActive(true);
                tm_labName.localPosition = new Vector3(-120, -5, 0);
                spr_1.localPosition = new Vector3(37, 5, 0);
                spr_lv.localPosition = new Vector3(-104.0f, 21, 0);
            }
            else
            {
                // 关闭周排行貢獻
                spr_2.gameObject.SetActive(false);
                tm_labName.localPosition = new Vector3(-40, -5, 0);
                spr_1.localPosition = new Vector3(166.5f, 5, 0);
                spr_lv.localPosition = new Vector3(-24.6f, 21, 0);

                // Copies red packet money before CompareByRedCount sorts, taking the first record
                // whose userID matches. Members with no record keep their current
                // redPacketAwardMoney.
                for (int i = 0; i < BY_GlobalData.club_Self.homeboys.Count; i++)
                {
                    if (BY_GlobalData.club_Self.readPacketRecordArr != null)
                    {
                        for (int j = 0; j < BY_GlobalData.club_Self.readPacketRecordArr.Count; j++)
                        {
                            if (BY_GlobalData.club_Self.homeboys[i].userID == BY_GlobalData.club_Self.readPacketRecordArr[j].userID)
                            {
                                BY_GlobalData.club_Self.homeboys[i].redPacketAwardMoney = BY_GlobalData.club_Self.readPacketRecordArr[j].money;
                                break;
                            }
                        }
                    }
                }
                BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByRedCount);
            }

            // Runs for both tabs after sorting, so lab_1 and lab_my_2 show money from
            // readPacketRecordArr whenever a record matches. A null array skips the copy.
            for (int i = 0; i < BY_GlobalData.club_Self.homeboys.Count; i++)
            {
                if (BY_GlobalData.club_Self.readPacketRecordArr != null)
                {
                    for (int j = 0; j < BY_GlobalData.club_Self.readPacketRecordArr.Count; j++)
                    {
                        if (BY_GlobalData.club_Self.homeboys[i].userID == BY_GlobalData.club_Self.readPacketRecordArr[j].userID)
                        {
                            BY_GlobalData.club_Self.homeboys[i].redPacketAwardMoney = BY_GlobalData.club_Self.readPacketRecordArr[j].money;
                            break;
                        }
                    }
                }
            }


            // If the current user is not in the list, tempMy stays null and tempMyRank stays 0.
            // lab_my_1 then shows rank 0, and lab_my_2 and lab_my_3 keep their previous text.
            HomeBoy tempMy = null;
            int tempMyRank = 0;
            for (int i = 0; i < BY_GlobalData.club_Self.homeboys.Count; i++)
            {
                // Each clone is parented to the table at zero position and unit scale, and its
                // name is built from its index.
                GameObject item = Tools.Instantiate(clone_ClubItem.gameObject, table.transform, Vector3.zero, Vector3.one);
                item.name = "ClubItem_" + Tools.addPrefix(i, "0", 4);
                item.SetActive(true);

                Transform tfItem = item.transform;
                UITexture tex_icon = tfItem.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();
                UILabel lab_vip = tfItem.FindChild("head_sprBg/spr_vip/lab_vip").GetComponent<UILabel>();
                GameObject spr_vip = tfItem.FindChild("head_sprBg/spr_vip").gameObject;
                UILabel lab_name = tfItem.FindChild("lab_name").GetComponent<UILabel>();
                UISprite sprite_sex = tfItem.FindChild("spr_sex").GetComponent<UISprite>();
                UILabel lab_lv = tfItem.FindChild("spr_lv/lab_lv").GetComponent<UILabel>();
                UILabel lab_1 = tfItem.FindChild("spr_1/lab_1").GetComponent<UILabel>();
                UILabel lab_2 = tfItem.FindChild("spr_2/lab_2").GetComponent<UILabel>();
                UISprite spr_rank = tfItem.FindChild("spr_rank").GetComponent<UISprite>();
                UILabel lab_rank = tfItem.FindChild("lab_rank").GetComponent<UILabel>();

                HomeBoy boy = BY_GlobalData.club_Self.homeboys[i];

                // lab_1 holds the value the tab ranks by: yesterday's contribution or red packet
                // money. lab_2 always gets the weekly contribution, though its parent spr_2 is
                // hidden on the red packet tab.
                if (type == t_contribution)
                {
                    lab_1.text = boy.yesterdayContribution.ToString();
                }
                else
                {
                    lab_1.text = boy.redPacketAwardMoney.ToString();
                }


                FriendManage.DownloadFriendHead_Alpha(boy.headIconUrl, null, tex_icon);


                lab_vip.text = boy.lv_vip.ToString();
                spr_vip.SetActive(boy.lv_vip > 0);
                lab_name.text = boy.nickName;
                lab_lv.text = boy.lv.ToString();
                GameTools.SetLabText_LimitW(lab_name, 154.0f, 138.0f);
                // A sex of 0 picks the male icon; any other value picks the female one.
                GameTools.SetPicUISprite(sprite_sex, boy.sex == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female");
                lab_2.text = boy.weekContribution.ToString();

                // 根据排序改变图片显示
                string imageName = string.Empty;
                // Ranks are 1-based. Index 0 shows 1 with the first-place sprite. Rows from index
                // 3 onward hide the sprite and show only the number, so index 3 shows 4.
                if (i < 3)
                {
                    lab_rank.text = (i + 1).ToString();

                    if (i == 0)
                    {
                        imageName = "by_level_rank_1st";
                    }
                    else if (i == 1)
                    {
                        imageName = "by_level_rank_2nd";
                    }
                    else if (i == 2)
                    {
                        imageName = "by_level_rank_3rd";
                    }

                    GameTools.SetPicUISprite(spr_rank, imageName, false);
                }
                else
                {
                    spr_rank.gameObject.SetActive(false);
                    lab_rank.text = (i + 1).ToString();
                }


                // Compared against BY_GlobalData.m_iUserId. If the id appears more than once, the
                // later row sets tempMy and tempMyRank.
                if (BY_GlobalData.club_Self.homeboys[i].userID == BY_GlobalData.m_iUserId)
                {
                    tempMy = boy;
                    tempMyRank = i + 1;
                }

                // The avatar texture carries the member's userID in a Link, which OnClick reads
                // back from the object named head_tex. A Link already on the clone is reused
                // rather than added again.
                AddClick(tex_icon.gameObject);
                Link link = tex_icon.GetComponent<Link>();
                if (link == null)
                {
                    link = tex_icon.gameObject.AddComponent<Link>();
                }
                link.LinkObject = boy.userID;
            }

            // After all clones exist, the table is flagged to lay out again. The scroll view is
            // sprung to the fixed local offset (-313, -47) at strength 100, and
            // GameTools.SetUIScrollViewScroll is called with the table and 3.
            table.repositionNow = true;
            SpringPanel.Begin(scrollView.gameObject, new Vector3(-313.0f, -47.0f, 0), 100);
            GameTools.SetUIScrollViewScroll(scrollView, table.transform, 3);

            // 我的昨日排行，昨日获得收益，周成就貢獻
            lab_my_1.text = "[ffffff]" + TextLib.GetText("alert_535") + "[ffff00]" + tempMyRank;
            if (tempMy != null)
            {
                if (type == t_contribution)
                {
                    lab_my_2.text = TextLib.GetText("alert_536") + tempMy.yesterdayContribution;
                }
                else
                {
                    lab_my_2.text = TextLib.GetText("alert_537") + tempMy.redPacketAwardMoney;
                }

                lab_my_3.text = TextLib.GetText("alert_538") + tempMy.weekContribution;
            }
        }

        /// <summary>
        /// Redraws both tabs. The tab whose index equals type gets the selected background, font
        /// and point marker; the other gets the unselected set. MakePixelPerfect resizes each font
        /// sprite to its newly set art. The header then follows RefreshList's row layout by
        /// swapping the spr_yes art and hiding spr_Week on the red packet tab.
        /// </summary>
        private void RefreshTopButton()
        {
            for (int i = 0; i < topBtnArr.Length; i++)
            {
                UISprite btnSprBg = topBtnArr[i].transform.FindChild("spr_bg").GetComponent<UISprite>();
                UISprite btnSprFont = topBtnArr[i].transform.FindChild("spr_font").GetComponent<UISprite>();
                GameObject btnSprPoint = topBtnArr[i].transform.FindChild("spr_point").gameObject;

                if (type == i)
                {
                    GameTools.SetPicUISprite(btnSprBg, btnSelectBgArr[i], false);
                    GameTools.SetPicUISprite(btnSprFont, btnSelectFontArr[i], false);
                    btnSprPoint.SetActive(true);
                }
                else
                {
                    GameTools.SetPicUISprite(btnSprBg, btnNoSelectBgArr[i], false);
                    GameTools.SetPicUISprite(btnSprFont, btnNoSelectFontArr[i], false);
                    btnSprPoint.SetActive(false);
                }

                btnSprFont.MakePixelPerfect();
            }


            // Header positions match the row columns: spr_yes sits at x 84 with the weekly column
            // shown and at x 211 when it is hidden.
            if (type == t_contribution)
            {
                GameTools.SetPicUISprite(spr_yes, "by_jlb_xm_zrgx");


                this.spr_NC.transform.localPosition = new Vector3(-85.7f, 0, 0);
                this.spr_yes.transform.localPosition = new Vector3(84, 0, 0);
                this.spr_Week.gameObject.SetActive(true);
            }
            else
            {
                GameTools.SetPicUISprite(spr_yes, "by_jlb_xm_zrjj");


                this.spr_NC.transform.localPosition = new Vector3(0, 0, 0);
                this.spr_yes.transform.localPosition = new Vector3(211f, 0, 0);
                this.spr_Week.gameObject.SetActive(false);
            }

        }

        #endregion

        #region 接口

        /// <summary>
        /// 按钮点击方法 子类重载实现自身业务
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_FactionRankGS OnClick() go=" + go.name);

            // 公用按钮点击事件放在基类判断，子类定义自己按钮点击事件
            if (go == btn_close.gameObject)
            {
                // Close is not called directly here; its name is passed to PlayUIOpenVClose along
                // with 1.
                PlayUIOpenVClose(1, "Close");

                return;
            }

            for (int i = 0; i < topBtnArr.Length; i++)
            {
                if (go == topBtnArr[i].gameObject)
                {
                    // Clicking the active tab returns early, so the list is not rebuilt or
                    // re-sorted.
                    if (type == i)
                    {
                        // 点击相同,不做处理
                        return;
                    }
                    // type must be set before both refreshes because each one reads it.
                    // RefreshTopButton updates the header, then RefreshList rebuilds the rows.
                    type = i;
                    RefreshTopButton();
                    RefreshList();

                    return;
                }
            }

            // Avatar clicks are recognised by object name because the rows are clones. The Link's
            // userID is sent with 0 as the two-int argument that opens the role info UI.
            if (go.name == "head_tex")
            {
                Link link = go.GetComponent<Link>();
                if (link != null)
                {
                    int[] p = new int[2] { (int)link.LinkObject, 0 };
                    UIManager.OpenUI(UI_Id.UIId_RoleInfo, p, 0f, 0f);
                }
            }
        }
        #endregion
    }

}
