/*
 * Shows a leaderboard panel with four tabs, and keeps each tab's entries in a static list that
 * survives closing and reopening. ShowUI resets the panel and, after a short delay, either
 * requests page one or redraws the cached list. Dragging to the bottom requests further pages, up
 * to five. The static HandleInfoRes parses each reply into a fixed-size header, fixed-size records
 * and a trailing byte stream. It appends the stream's extra fields to nameAndSexAndVip with
 * divTag, and RefreshList splits them apart again. The static act holds the in-flight message id
 * and blocks new requests. isloadOver blocks clicks and paging while a later page is loading, and
 * sendSelect and sendPage route the reply.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using PokerUtil;
using Sdk;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_Rank : BY_BasePanel
    {
        private const string TAG = "UI_Rank ";

        /// <summary>
        /// Static handle to the live panel, set in Awake and cleared in DestroyUI. The static
        /// SendMsg and HandleInfoRes reach the UI through it.
        /// </summary>
        public static UI_Rank self;
        public UIButton btn_close;
        public UIButton btn_1;
        public UIButton btn_2;
        public UIButton btn_3;
        public UIButton btn_4;
        /// <summary>
        /// Template row, cloned under tm_table whenever RefreshList needs more rows than oList
        /// already holds.
        /// </summary>
        public UISprite spr_Clone;
        public UIScrollView listView;
        public UITable table;
        private Transform tm_table;
        /// <summary>
        /// Loading label. SendMsg reparents it into the table below the last row while a later page
        /// loads, and RemoveLoad hides it again.
        /// </summary>
        public UILabel lab_Load;
        public UILabel lab_bottom_alert;

        /// <summary>
        /// The background takes the checkbox click. The tick sprite below it is shown exactly when
        /// select + 1 is in the player's forbiddenRankTypeList.
        /// </summary>
        public UISprite spr_selectBoxBg;
        public UISprite spr_selectBox;
        public BY_LbPlayerNode lobbyPlayerNode;
        public UITexture collision;
        public UILabel lab_selectBox;

        public UITexture tex_Texture_Bg;

        /** 当前时间 */
        public static long curTime;

        /// <summary>
        /// Indexed by tab number, so topBtnArr[i] is the button for select == i. The four
        /// sprite-name arrays below follow the same index.
        /// </summary>
        private UIButton[] topBtnArr = new UIButton[4];
        private string[] btnSelectBgArr = new string[4] {
            "by_phb_btn_rank1_sel",
            "by_phb_btn_rank2_sel",
            "by_phb_btn_rank2_sel",
            "by_phb_btn_rank1_sel"
        };
        private string[] btnNoSelectBgArr = new string[4] {
            "by_phb_btn_rank1_nor",
            "by_phb_btn_rank2_nor",
            "by_phb_btn_rank2_nor",
            "by_phb_btn_rank1_nor"
        };
        private string[] btnSelectFontArr = new string[4] {
            "by_phb_fnt_rank1_sel",
            "by_phb_fnt_rank2_sel",
            "by_phb_pzb",
            "by_phb_fnt_rank3_sel"
        };
        private string[] btnNoSelectFontArr = new string[4] {
            "by_phb_fnt_rank1_nor",
            "by_phb_fnt_rank2_nor",
            "by_phb_pzb_l",
            "by_phb_fnt_rank3_nor"
        };

        /// <summary>
        /// Current tab, 0 to 3, in the order used by GetRankList: gold, profit, seat, exp. It is
        /// static but reset to 0 in ShowUI.
        /// </summary>
        private static int select = 0;
        /** 协议 */
        public static int act = 0;
        /// <summary>
        /// Message id sent for each tab, filled in ShowUI. OnClick refuses to switch to a tab whose
        /// entry is zero or less.
        /// </summary>
        private static int[] actArr = new int[4];
        /// <summary>
        /// Per-tab caches, kept across openings, so reopening a tab with data redraws it without a
        /// request.
        /// </summary>
        public static List<Ranking> rankGoldList = new List<Ranking>();
        public static List<Ranking> rankExpList = new List<Ranking>();
        public static List<Ranking> rankSeatList = new List<Ranking>();
        public static List<Ranking> rankProfitList = new List<Ranking>();
        /// <summary>
        /// Pool of row objects; row i always reuses oList[i], so rows are only created, never
        /// destroyed here.
        /// </summary>
        private List<GameObject> oList = new List<GameObject>();
        /// 大家现在已经加载加载的个数数量
        private static int curPage = 1;
        /** 每一项高度 */
        private static int rowH = 112;
        /** 离开的时候插入的数量 */
        private static int addCount = 0;
        /** 是否加载完成 */
        private static bool isloadOver = true;

        /// <summary>
        /// Separator between the name and the extra fields HandleInfoRes appends to
        /// nameAndSexAndVip. RefreshList splits on it.
        /// </summary>
        public static string divTag = "#SPLIT#";
        /// <summary>
        /// Names for the tab indices held in select.
        /// </summary>
        private const int sub_gold = 0;
        private const int sub_profit = 1;
        private const int sub_seat = 2;
        private const int sub_exp = 3;

        /// <summary>
        /// self is set before base.Awake so it is already valid during base setup. The drag
        /// callback drives paging.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            listView.onDragFinished = OnDragFinished;
        }

        /// <summary>
        /// Only deactivates the object; cached lists, the row pool and static state stay as they
        /// are.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            this.gameObject.SetActive(false);
        }

        public static void HideUI_obj()
        {
            if (self != null)
            {
                self.HideUI();
            }
        }

        /// <summary>
        /// Clearing self makes a late HandleInfoRes skip all UI work.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            // List is a reference type, so this field is the same list object as the player's.
            // Later Add and Remove calls in OnClick show through both names.
            rememberForbiddenRankTypeList = lobbyPlayerNode.forbiddenRankTypeList;
            Tools.SetUICloseBtnBoxCollider(btn_close);

            lab_bottom_alert.text = TextLib.GetText("alert_605");

            spr_selectBoxBg.gameObject.SetActive(false);
            lab_selectBox.gameObject.SetActive(false);
            lab_selectBox.text = TextLib.GetText("alert_635");
            // select is reset before RefreshSelectBox and RefreshTopButton so both draw the gold
            // tab.
            select = 0;

            // The ids must be set before any SendMsg reads actArr[select]. Their order matches the
            // tab order.
            actArr[0] = 69;
            actArr[1] = 198;
            actArr[2] = 193;
            actArr[3] = 194;

            topBtnArr[0] = btn_1;
            topBtnArr[1] = btn_2;
            topBtnArr[2] = btn_3;
            topBtnArr[3] = btn_4;
            tm_table = table.transform;

            AddClick(spr_selectBoxBg.gameObject);
            RefreshSelectBox();

            RefreshTopButton();
            // Midnight of the current server day. RefreshList compares each row's day against it
            // to pick the badge sprite.
            curTime = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);

            PlayUIOpenVClose(0, null);
            // The first load runs 0.3 s later, after PlayUIOpenVClose(0, ...) has started.
            Invoke("ShowUI_Delay", 0.3F);

            // The background is sized to 1200x720 divided by the parent's scale. For example, a
            // parent scale of 0.5 gives 2400x1440 local units.
            tex_Texture_Bg.width = (int)(1200f / this.transform.parent.localScale.x);
            tex_Texture_Bg.height = (int)(720f / this.transform.parent.localScale.y);

            // Clearing act here lets the delayed first SendMsg go out even if an earlier request
            // never got a successful reply.
            act = 0;
        }

        private void ShowUI_Delay()
        {
            SendAndUpdateRankList();
        }

        private void SendAndUpdateRankList()
        {
            List<Ranking> rankList = GetRankList(select);

            // Rounds the cached count up to whole pages of ten: 23 entries give 3, 20 give 2, and
            // 0 gives 0, which SendMsg then sets to 1.
            curPage = (rankList.Count % 10) == 0 ? (rankList.Count / 10) : ((rankList.Count / 10) + 1);

            // An empty cache triggers a page-one request. Otherwise the cache is redrawn locally
            // without any network traffic.
            if (rankList.Count <= 0)
            {
                SendMsg(select, 1);
            }
            else
            {
                //先隐藏
                for (int i = 0; i < self.oList.Count; i++)
                {
                    self.oList[i].SetActive(false);
                }
                //滑动到顶部
                Vector3 listPos;
                // Resting position for the top of the list; HandleInfoRes uses the same values.
                listPos.x = 5;
                listPos.y = -12;
                listPos.z = 0;
                SpringPanel.Begin(this.listView.gameObject, listPos, 100F);

                // Cancelling first keeps only one pending redraw when tabs are switched quickly.
                CancelInvoke("RefreshList_invoke");
                Invoke("RefreshList_invoke", 0.05F);
                this.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Replaces the cache for the given tab. An index outside 0 to 3 is ignored.
        /// </summary>
        private void SetRankList(int select, List<Ranking> list)
        {
            if (select == 0)
            {
                rankGoldList = list;
            }
            else if (select == 1)
            {
                rankProfitList = list;
            }
            else if (select == 2)
            {
                rankSeatList = list;
            }
            else if (select == 3)
            {
                rankExpList = list;
            }
        }

        /// <summary>
        /// An index outside 0 to 3 returns a fresh list that is not stored, so anything added to it
        /// is lost.
        /// </summary>
        private static List<Ranking> GetRankList(int select)
        {
            if (select == 0)
            {
                return rankGoldList;
            }
            else if (select == 1)
            {
                return rankProfitList;
            }
            else if (select == 2)
            {
                return rankSeatList;
            }
            else if (select == 3)
            {
                return rankExpList;
            }
            return new List<Ranking>();
        }

        private void OnDragFinished()
        {

            // Pages only when dragging in the positive direction, the drag has ended at an edge,
            // no load is pending and fewer than five pages are loaded. From curPage 4, one more
            // drag asks for page 5 and then paging stops.
            if (listView.dir > 0 && listView.isDragFinished && listView.isToTopOrBottom
                && isloadOver && curPage < 5)
            {
                curPage++;
                CPrint.printString("UI_Rank  当前页码：" + curPage);
                // The flag is set before sending, so a second drag cannot queue a duplicate
                // request.
                isloadOver = false;
                SendMsg(select, curPage);
            }
        }

        private void RefreshTopButton()
        {
            for (int i = 0; i < topBtnArr.Length; i++)
            {
                // Each tab button needs children named spr_bg and spr_font.
                var spr_bg = topBtnArr[i].transform.FindChild("spr_bg").GetComponent<UISprite>();
                var spr_font = topBtnArr[i].transform.FindChild("spr_font").GetComponent<UISprite>();
                if (select == i)
                {
                    GameTools.SetPicUISprite(spr_bg, btnSelectBgArr[i], false);
                    GameTools.SetPicUISprite(spr_font, btnSelectFontArr[i], true);
                }
                else
                {
                    GameTools.SetPicUISprite(spr_bg, btnNoSelectBgArr[i], false);
                    GameTools.SetPicUISprite(spr_font, btnNoSelectFontArr[i], true);
                }
                // The label sprites differ in size, so each is re-sized to its new sprite.
                spr_font.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Points at the player's forbidden list after ShowUI.
        /// </summary>
        public List<byte> rememberForbiddenRankTypeList = new List<Byte>();
        /// <summary>
        /// 选择框状态
        /// </summary>
        private void RefreshSelectBox()
        {
            // Forbidden entries are stored as tab index + 1; for example, select 2 matches stored
            // value 3.
            bool isForbidden = false;
            for (int i = 0; i < lobbyPlayerNode.forbiddenRankTypeList.Count; i++)
            {
                if (select + 1 == lobbyPlayerNode.forbiddenRankTypeList[i])
                {
                    isForbidden = true;
                    break;
                }
            }
            spr_selectBox.gameObject.SetActive(isForbidden);
        }

        /// <summary>
        /// Parameterless wrapper, because Invoke can only call methods by name with no arguments.
        /// </summary>
        private void RefreshList_invoke()
        {
            RefreshList(0, -1);
        }

        /// <summary>
        /// 刷新排行榜
        /// 若是第二次刷新就是排除掉前startCount项之外的设置数据
        /// 即是startCount前+add数量的数据
        /// </summary>
        private void RefreshList(int startCount = 0, int showCount = -1)
        {
            List<Ranking> rankList = GetRankList(select);

            // bd is the end index. A positive showCount caps it at startCount + showCount; for
            // example, startCount 0, showCount 5 and 12 entries give bd 5.
            int bd = rankList.Count;
            if (showCount > 0 && bd > (startCount + showCount))
            {
                bd = startCount + showCount;
            }

            // A positive startCount counts newly appended entries from the end and is turned into
            // their first index. With 30 entries and startCount 10, rows 20 to 29 are drawn.
            if (startCount > 0)
            {
                startCount = rankList.Count - startCount;
                if (startCount < 0)
                {
                    startCount = 0;
                }
            }
            for (int i = startCount; i < bd; i++)
            {
                Ranking ranking = rankList[i];

                Transform tm = null; ;
                // Reuses the pooled row for this index, or clones the template into the table and
                // pools it.
                if (i < oList.Count)
                {
                    tm = oList[i].transform;
                }
                else
                {
                    tm = Tools.Instantiate(spr_Clone.gameObject, tm_table, Vector3.zero, Vector3.one).transform;
                    oList.Add(tm.gameObject);
                }
                Vector3 rankingPos;
                rankingPos.x = tm.localPosition.x;
                // Rows are stacked by index at -rowH * i, so row 3 sits at y = -336.
                rankingPos.y = -rowH * i;
                rankingPos.z = tm.localPosition.z;
                tm.localPosition = rankingPos;
                tm.gameObject.SetActive(true);

                UISprite rankSpr = tm.FindChild("tm/spr_tag").GetComponent<UISprite>();
                UILabel rankLab = tm.FindChild("tm/spr_tag/lab_rank").GetComponent<UILabel>();

                rankSpr.enabled = true;
                // The first three ranks use dedicated sprites. Later ranks disable the sprite
                // component and show the number label instead; the label text is set in both
                // cases.
                if (i == 0)
                {
                    GameTools.SetPicUISprite(rankSpr, "by_phb_img_diyiming", true);
                }
                else if (i == 1)
                {
                    GameTools.SetPicUISprite(rankSpr, "by_phb_img_dierming", true);
                }
                else if (i == 2)
                {
                    GameTools.SetPicUISprite(rankSpr, "by_phb_img_disanming", true);
                }
                else
                {
                    rankLab.gameObject.SetActive(true);
                    rankSpr.enabled = false;
                }
                rankLab.text = (i + 1) + "";
                var tm_head_tex = tm.FindChild("tm/head_sprBg/head_tex");
                UITexture texture = tm_head_tex.GetComponent<UITexture>();
                FriendManage.DownloadFriendHead_Alpha(ranking.headUrl, null, texture);
                GameObject tm_spr_vip = tm.FindChild("tm/head_sprBg/spr_vip").gameObject;
                UILabel tm_lab_vip = tm.FindChild("tm/head_sprBg/spr_vip/lab_vip").GetComponent<UILabel>();
                UILabel tm_lab_Name = tm.FindChild("tm/lab_Name").GetComponent<UILabel>();
                UISprite tm_spr_link = tm.FindChild("tm/head_sprBg/spr_TQ").GetComponent<UISprite>();
                // The badge starts hidden and is shown only by the branches below.
                tm_spr_link.gameObject.SetActive(false);

                // After splitting, the fields are [0] name, [1] sex, [2] vip, [3] player id, [4]
                // time, [5] platform type and [6] member type. Index 0 is the server name;
                // HandleInfoRes appends the rest in this order.
                string[] nameSexVipPid = Tools.splitStr(ranking.nameAndSexAndVip, divTag, false);
                if (nameSexVipPid != null)
                {
                    tm_lab_Name.text = nameSexVipPid[0];
                    if (nameSexVipPid.Length > 1)
                    {
                        UISprite sex = tm.FindChild("tm/spr_sex").GetComponent<UISprite>();
                        // A sex value of 0 picks one sprite, and any other value picks the other.
                        GameTools.SetPicUISprite(sex, int.Parse(nameSexVipPid[1]) == 0 ? "by_phb_img_m" : "by_phb_img_fm", true);
                    }
                    if (nameSexVipPid.Length > 2)
                    {
                        // A vip value of "0" hides the vip badge; any other value is shown as
                        // text.
                        if (nameSexVipPid[2].Equals("0"))
                        {
                            tm_spr_vip.SetActive(false);
                        }
                        else
                        {
                            tm_spr_vip.SetActive(true);
                            tm_lab_vip.text = nameSexVipPid[2];
                        }
                    }
                    if (nameSexVipPid.Length > 3)
                    {
                        // The player id is stored in a Link on the head texture. Clicking the head
                        // in OnClick reads it back to open the role-info panel.
                        AddClick(tm_head_tex.gameObject);
                        Link link = tm_head_tex.GetComponent<Link>();
                        if (link == null)
                        {
                            link = tm_head_tex.gameObject.AddComponent<Link>();
                        }
                        link.LinkObject = int.Parse(nameSexVipPid[3]);
                    }

                    if (nameSexVipPid.Length > 4)
                    {
                        // Indices 5 and 6 are read alongside 4, relying on HandleInfoRes writing
                        // time, platform and member type together.
                        long disTime = long.Parse(nameSexVipPid[4]);
                        int platformType = int.Parse(nameSexVipPid[5]);

                        //自己的时间取本地时间
                        if (int.Parse(nameSexVipPid[3]) == GlobalVO.BY_GlobalData.m_iUserId)
                        {
                            disTime = lobbyPlayerNode.gamecenterTime;
                        }

                        // The badge stays hidden when any of these three global checks is true.
                        if (GlobalVO.BY_GlobalData.IsChannel_Out()
                            || GameSet.isOpenAbility == 0
                            || GlobalVO.BY_GlobalData.IsIosAuditVer()
                            )
                        {
                            tm_spr_link.gameObject.SetActive(false);
                        }
                        else
                        {
                            // The time is reduced to the start of its day and compared with
                            // curTime. The same day and another day pick different sprites, and
                            // only platform type 1 shows either.
                            long disDate = Tools.GetTime_TodaySomeTime(Tools.getDateTimeByLongTime(Tools.JavaTimeToUnityTime(disTime)), 0, 0, 0);
                            if (disDate == UI_Rank.curTime)
                            {
                                tm_spr_link.gameObject.SetActive(true);
                                if (platformType == 1)
                                {
                                    GameTools.SetPicUISprite(tm_spr_link, "by_hy_tjhy_wx", true);
                                }
                                else
                                {
                                    tm_spr_link.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                tm_spr_link.gameObject.SetActive(true);
                                if (platformType == 1)
                                {
                                    GameTools.SetPicUISprite(tm_spr_link, "by_hy_tjhy_wx2", true);
                                }
                                else
                                {
                                    tm_spr_link.gameObject.SetActive(false);
                                }
                            }
                            //如果是未登录则不显示
                            if (disTime == 0)
                            {
                                tm_spr_link.gameObject.SetActive(false);
                            }
                            int memberType = int.Parse(nameSexVipPid[6]);
                            if (memberType == 1)
                            {
                                tm_spr_link.gameObject.SetActive(true);
                                GameTools.SetPicUISprite(tm_spr_link, "by_hy_tjhy_qe", true);
                            }
                            else if (memberType == 2)
                            {
                                tm_spr_link.gameObject.SetActive(true);
                                GameTools.SetPicUISprite(tm_spr_link, "by_hy_tjhy_qe2", true);
                            }
                        }
                    }
                }

                // Keeps the name label within the given width limits.
                GameTools.SetLabText_LimitW(tm_lab_Name, 144, 128);

                UISprite spr_showNum = tm.FindChild("tm/spr_showIcon").GetComponent<UISprite>();
                UILabel lab_showNum = tm.FindChild("tm/lab_showNum").GetComponent<UILabel>();

                // The profit tab shows the raw value with a "w" suffix; the other tabs format it
                // through TranslateValueToStr02.
                if (select == 1)
                {
                    lab_showNum.text = ranking.money + "w";
                }
                else
                {
                    lab_showNum.text = Tools.TranslateValueToStr02(ranking.money);
                }

                GameObject tm_spr_seat = tm.FindChild("tm/spr_seat").gameObject;
                Vector3 numPos;
                numPos.y = lab_showNum.transform.localPosition.y;
                numPos.z = lab_showNum.transform.localPosition.z;

                // The value label sits at x = 160 by default. The seat tab hides the icon, shows
                // the seat sprite and moves the label to x = 273.
                numPos.x = 160;

                if (select == 0 || select == 1)
                { //金币 //盈利
                    GameTools.SetPicUISprite(spr_showNum, "by_lobby_zy_jb", false);
                    tm_spr_seat.gameObject.SetActive(false);
                    spr_showNum.gameObject.SetActive(true);
                }
                else if (select == 2)
                { //星位
                    tm_spr_seat.gameObject.SetActive(true);
                    spr_showNum.gameObject.SetActive(false);
                    numPos.x = 273;
                }
                else if (select == 3)
                { //等级

                    GameTools.SetPicUISprite(spr_showNum, "by_phb_img_jingyan", true);
                    tm_spr_seat.gameObject.SetActive(false);
                    spr_showNum.gameObject.SetActive(true);
                }
                lab_showNum.transform.localPosition = numPos;
                UILabel lab_lv = tm.FindChild("tm/spr_lv/lab_lv").GetComponent<UILabel>();
                lab_lv.text = ranking.lv + "";
            }

        }

        /// <summary>
        /// Every click, including close, is ignored while a later page is still loading.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_Rank OnClick() go=" + go.name);
            if (go == btn_close.gameObject)
            {
                if (!isloadOver)
                {
                    return;
                }
                PlayUIOpenVClose(1, "Close");
            }
            else
            {
                if (!isloadOver)
                {
                    return;
                }
                for (int i = 0; i < topBtnArr.Length; i++)
                {
                    if (go == topBtnArr[i].gameObject)
                    {
                        // Clicking the current tab does nothing. A tab with no message id shows an
                        // alert instead of switching.
                        if (select == i)
                        {
                            return;
                        }
                        if (actArr[i] <= 0)
                        {
                            InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
                            return;
                        }
                        // select must change before the three refreshes, since all of them read
                        // it.
                        select = i;
                        RefreshSelectBox();
                        RefreshTopButton();
                        SendAndUpdateRankList();
                        return;
                    }
                }

                // Toggles the tick and keeps the player's forbidden list in step, adding or
                // removing select + 1.
                if (spr_selectBoxBg.gameObject == go)
                {
                    if (spr_selectBox.gameObject.activeSelf)
                    {
                        spr_selectBox.gameObject.SetActive(false);
                        lobbyPlayerNode.forbiddenRankTypeList.Remove((Byte)(select + 1));
                    }
                    else
                    {
                        spr_selectBox.gameObject.SetActive(true);
                        lobbyPlayerNode.forbiddenRankTypeList.Add((Byte)(select + 1));
                    }
                }
                else if (go.name.Equals("head_tex"))
                {
                    Link link = go.GetComponent<Link>();
                    if (link != null)
                    {
                        int[] info = new int[] { (int)link.LinkObject, 0 };
                        UIManager.OpenUI(UI_Id.UIId_RoleInfo, info, 0f, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Named in the PlayUIOpenVClose call in OnClick. It hides every table child, which can
        /// include the reparented loading label, and resets isloadOver.
        /// </summary>
        private void Close()
        {
            //自己的图标先隐藏了否则涉及到图标需要重新刷新的问题
            if (tm_table != null)
            {
                for (int i = 0; i < tm_table.childCount; i++)
                {
                    var child = tm_table.GetChild(i);
                    if (child != null)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
            HideUI();
            isloadOver = true;
        }

        /// <summary>
        /// Runs after a later page arrives. With addCount 10 and 30 cached entries, RefreshList(10)
        /// draws rows 20 to 29 and the view is then scrolled. Page one skips all of this.
        /// </summary>
        public void RemoveLoad()
        {
            if (curPage != 1)
            {
                lab_Load.gameObject.SetActive(false);
                // When no entries were added, this only scrolls back to the end without the extra
                // loading slot; isloadOver was already set by HandleInfoRes.
                if (addCount <= 0)
                {
                    self.UpdateListToEnd(0);
                    return;
                }
                self.RefreshList(addCount);

                GameTools.SetUIScrollViewScroll(listView, table.transform, 3);
                isloadOver = true;
            }
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="select">排榜类型</param>
        /// <param name="page">页码</param>
        public static void SendMsg(int select, int page)
        {
            CPrint.printString("UI_Rank SendMsg --- select =" + select + ",page=" + page + ",act=" + act);
            if (act > 0)
            {
                return;
            }
            curPage = page;

            if (curPage != 1)
            {
                // For pages after the first, the label goes one row below the cached entries: with
                // 10 entries its y is -(112 * 10) + 20 = -1100.
                self.lab_Load.transform.parent = self.table.transform;
                List<Ranking> rankList = GetRankList(select);
                Vector3 lab_LoadPos = Tools.GetVector3(0, -(rowH * rankList.Count) + 20, 0);
                self.lab_Load.transform.localPosition = lab_LoadPos;
                self.lab_Load.gameObject.SetActive(true);

                self.UpdateListToEnd(1);
            }

            var info = new sendRank();
            info.page = page;
            // sendPage and sendSelect record the request in flight for HandleInfoRes.
            sendPage = page;
            sendSelect = select;

            // act holds the sent message id and also serves as the in-flight flag checked above.
            act = actArr[select];
            BY_LbHttpMsgReq.HttpSendMsg((short)act, info, true);
        }

        /// <summary>
        /// Static, so a reply that arrives after a tab switch is still filed under the tab it was
        /// requested for.
        /// </summary>
        private static int sendPage;
        private static int sendSelect;

        public void UpdateListToEnd(int add = 1)
        {
            List<Ranking> rankList = GetRankList(select);
            int dis = 25;
            int count = rankList.Count + add;
            // Scrolls so the last rows are in view: 20 entries with add 1 give 112 * 16 + 60 =
            // 1852. With fewer than five rows the value goes negative; for example, 2 rows with
            // add 0 give -276.
            dis = rowH * (count - 5) + 60;
            Vector3 listPos;
            listPos.x = 5;
            listPos.y = dis;
            listPos.z = 0;
            SpringPanel.Begin(this.listView.gameObject, listPos, 100F);
        }

        /// <summary>
        /// 响应
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg)
        {
            // Set first, so even an empty reply re-enables clicks and paging.
            isloadOver = true;

            int resSelect = sendSelect;
            List<Ranking> rankList = GetRankList(resSelect);
            // Page one builds a new list, which reaches the cache only through SetRankList below.
            // Later pages append directly to the cached list object.
            if (sendPage <= 1)
            {
                rankList = new List<Ranking>();
            }

            CPrint.printString("pMsg.Length=" + (pMsg == null ? 0 : pMsg.Length));
            // An empty reply returns before act is cleared.
            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }
            int offset = 0;
            Msg_result rankMsg = XConvert.ToObject<Msg_result>(pMsg, ref offset);
            CPrint.printString("iResult=" + rankMsg.iResult);
            CPrint.printString("mCount=" + rankMsg.mCount);
            if (rankMsg.iResult == 0)
            {
                // Records are read at a fixed stride after the header, and offset is reset each
                // time. Record i starts at header size + i * record size, whatever ToObject
                // consumed. After the loop, offset points at the trailing stream.
                int typeSize = XConvert.GetObjectSize<Msg_result>();
                int itemSize = XConvert.GetObjectSize<Ranking>();
                int itemOffset = typeSize;
                offset = itemOffset;
                int startcount = rankList.Count; //之前添加前的开始数量
                for (int i = 0; i < rankMsg.mCount; i++)
                {
                    Ranking dis = XConvert.ToObject<Ranking>(pMsg, ref offset);
                    // A missing name gets the placeholder "无", and every name is passed through
                    // MaskWork.
                    if (dis.nameAndSexAndVip == null)
                    {
                        dis.nameAndSexAndVip = "无";
                    }
                    dis.nameAndSexAndVip = GlobalVO.MaskWordNew.MaskWork(dis.nameAndSexAndVip);
                    
                    rankList.Add(dis);
                    itemOffset += itemSize;
                    offset = itemOffset;
                }
                try
                {
                    // The trailing stream holds every new entry's sex byte first, then a vip byte
                    // and an int id per entry, then a long time, an int platform and an int member
                    // type per entry. Appending in this order yields split indices 1 to 6.
                    DataInputStream _dis = new DataInputStream(pMsg, offset);
                    int addLength = rankList.Count - startcount;
                    for (int i = 0; i < addLength; i++)
                    {
                        byte sex = _dis.ReadByte();
                        rankList[startcount + i].nameAndSexAndVip += divTag + sex;
                    }
                    for (int i = 0; i < addLength; i++)
                    {
                        byte vip = _dis.ReadByte();
                        rankList[startcount + i].nameAndSexAndVip += divTag + vip;

                        int pId = _dis.ReadInt();
                        rankList[startcount + i].nameAndSexAndVip += divTag + pId;
                    }
                    for (int i = 0; i < addLength; i++)
                    {
                        long disTime = _dis.ReadLong();  
                        CPrint.printString("UI_Rank dis.centerTime = " + disTime);
                        rankList[startcount + i].nameAndSexAndVip += divTag + disTime;

                        int platfrom = _dis.ReadInt();
                        CPrint.printString("UI_Rank platfrom = " + platfrom);
                        rankList[startcount + i].nameAndSexAndVip += divTag + platfrom;

                        int memberType = _dis.ReadInt();
                        CPrint.printString("UI_Rank memberType=" + memberType);
                        rankList[startcount + i].nameAndSexAndVip += divTag + memberType;
                    }
                }
                catch (Exception e)
                {
                    CPrint.printError(e.StackTrace);
                }

                if (self != null)
                {
                    // For later pages, addCount tells RemoveLoad how many rows to draw from the
                    // end. It runs only if the panel is active.
                    if (sendPage != 1)
                    {
                        addCount = rankMsg.mCount;
                        if (self.gameObject.activeSelf)
                        {
                            self.RemoveLoad();
                        }
                    }
                    else
                    {
                        self.SetRankList(resSelect, rankList);
                        // Page one is stored for its tab but redrawn only if that tab is still
                        // selected.
                        if (resSelect == select)
                        {
                            //先隐藏
                            for (int i = 0; i < self.oList.Count; i++)
                            {
                                self.oList[i].SetActive(false);
                            }
                            self.RefreshList(0);
                            Vector3 listPos;
                            listPos.x = 5;
                            listPos.y = -12;
                            listPos.z = 0;
                            SpringPanel.Begin(self.listView.gameObject, listPos, 100F);
                        }
                    }
                    if (!self.gameObject.activeSelf)
                    {
                        self.gameObject.SetActive(true);
                    }
                }
                // act is cleared only on a successful result; other results keep new requests
                // blocked until ShowUI runs again.
                act = 0;
            }
        }

        public static void SendMsg_set(string rankSet)
        {
            CPrint.printString("UI_Rank SendMsg_set --- rankSet =" + rankSet);
            var info = new sendRank_set();
            info.rankSet = rankSet;
        }

        /// <summary>
        /// Read by XConvert.ToObject at a stride of XConvert.GetObjectSize&lt;Ranking&gt;().
        /// nameAndSexAndVip later gains the divTag-separated fields from the trailing stream.
        /// </summary>
        public class Ranking
        {
            public int rankNum;
            public int money;
            public int lv;
            [MyAttribute(50)]
            public string nameAndSexAndVip;
            [MyAttribute(150)]
            public string headUrl;
        }

        /////////////////////////////////////////
        ///  排行相关
        /////////////////////////////////////////
        /** 您获取的金币排行榜(主动请求) */
        [StructLayout(LayoutKind.Sequential)]
        public class sendRank
        {
            /// <summary>
            /// Sequential layout, so the header goes out before the page number.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            /** 页码 */
            public int page;
        }

        /** 您获取的金币排行榜(主动请求) */
        [StructLayout(LayoutKind.Sequential)]
        public class Msg_result
        {
            /** 0表示成功 */
            public int iResult;
            /// <summary>
            /// Number of Ranking records after the header. For later pages it also becomes
            /// addCount.
            /// </summary>
            public int mCount;
        }

        /** 设置您的排行榜查看权限(主动请求) */
        [StructLayout(LayoutKind.Sequential)]
        public class sendRank_set
        {
            /// <summary>
            /// Header field first, matching sendRank's layout.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            [MyAttribute(32)]
            public string rankSet;
        }
    }
}
