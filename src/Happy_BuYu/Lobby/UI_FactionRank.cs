/*
 * Shows a paged ranking of clubs, with the selected club's admin details in a side panel, and
 * pulls more rows as the list is scrolled to the bottom. ShowUI resets state and requests page 1.
 * The static MsgResultDo decodes each server reply into Faction objects and the player's own club
 * rank. Page 1 is built at once by InitClubList. Later pages are built by RemoveLoad two seconds
 * after a loading label appears. The static isloadOver and addClubList link the scroll handler,
 * the reply handler and RemoveLoad, so only one extra page is in flight at a time. Clicking a row
 * sends a search for that club, and ShowClubInfo fills the side panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.InteropServices;
using UnityEngine;
using PokerUtil;
using PokerCommon.Model.Msg;
using Sdk;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class UI_FactionRank : BY_BasePanel
    {
        private const String TAG = "UI_FactionRank ";
        private const String pfbName = "UI_FactionRank";
        /// <summary>
        /// Instance of the open panel. The static MsgResultDo reaches the UI through it; it is null
        /// after DestroyUI, and then the reply only updates ranks.
        /// </summary>
        public static UI_FactionRank self;
        public UIButton btn_close;

        public UIScrollView scrollView;//滚动
        public UITable table;

        public UISprite clone_ClubItem;
        public UILabel lab_Load;

        public UILabel lab_Alter;//弹窗提示

        public UIButton btn_lef;
        public UIButton btn_right;
        public UILabel lab_CurPage;
        public UILabel lab_TotlePage;


        public UILabel lab_AdminName;
        public UILabel lab_Notice;
        public UITexture head_tex;
        public UISprite spr_Adminsex;
        public UILabel lab_AdminVip;
        public UILabel lab_MyRank;

        public UILabel lab_Refresh;

        public UISprite spr_ClubBg;
        public UISprite spr_AdminVip;
        public UISprite spr_AdminBg;
        public UISprite head_sprBg;

        public UISprite spr_top;
        public UISprite spr_Member;
        public UISprite spr_Lv;
        public UISprite spr_Name;
        public UISprite spr_Week;
        /// <summary>
        /// Every click is ignored while this is true; ShowUI sets it to false.
        /// </summary>
        public static Boolean isSending = false;
        /// <summary>
        /// The 1-based page last requested; OnDragFinished increments it, ShowUI sets it back to 1.
        /// </summary>
        private int curPage = 1;
        /// <summary>
        /// Clubs from the most recent reply. It is static because the static reply handler fills
        /// it. RemoveLoad reads it to build later pages, and OnDragFinished uses its count to
        /// decide whether more pages exist.
        /// </summary>
        private static List<Faction> addClubList = new List<Faction>();
        /// <summary>
        /// False only while an extra page is being fetched or waiting to be built. It blocks
        /// further page requests and the close button until RemoveLoad or a failed or empty reply
        /// sets it back to true.
        /// </summary>
        private static Boolean isloadOver = true;

        /// <summary>
        /// The club whose details are shown or requested; OnClick compares ids against it to skip a
        /// repeat search.
        /// </summary>
        private Faction obj_Club = null;
        /// <summary>
        /// The row that currently shows the selection sprite, so the highlight can be moved off it
        /// on the next click.
        /// </summary>
        private GameObject go_Rank;//选择的俱乐部

        /// <summary>
        /// Admin id from the last ShowClubInfo call, passed to the role info window when the head
        /// picture is clicked.
        /// </summary>
        private Int32 checkId;//查看资料

        private Transform tm_top_btn_close;
        private Transform tm_tex_bg;

        //-----------------  重写自BY_BasePanel 的方法Begin ------------------//

        public override void Awake()
        {
            // Set before base.Awake so self is already assigned during base initialisation.
            self = this;
            base.Awake();
            // Connects the scroll view's drag-end event to the bottom-of-list check that loads the
            // next page.
            scrollView.onDragFinished = OnDragFinished;
            lab_Refresh.text = TextLib.GetText("alert_645");
            GameTools.SetPicUISprite(spr_top, "by_jlb_title_phb", true);
            GameTools.SetPicUISprite(spr_Member, "by_jlb_xm_cy", true);
            GameTools.SetPicUISprite(spr_Lv, "by_jlb_xm_dj", true);
            GameTools.SetPicUISprite(spr_Name, "by_jlb_xm_mc", true);
            GameTools.SetPicUISprite(spr_Week, "by_jlb_xm_bzhy", true);
            GameTools.SetPicUISprite(spr_ClubBg.transform.FindChild("head_sprBg/spr_AdminVip").GetComponent<UISprite>(), "by_lobby_gz", true);//vip标记
            spr_ClubBg.transform.FindChild("spr_AdminBg/Label").GetComponent<UILabel>().text = TextLib.GetText("alert_489");
            spr_ClubBg.transform.FindChild("lab_Title").GetComponent<UILabel>().text = TextLib.GetText("alert_493");

            // On iPad the close button and background texture are adjusted by their own helpers;
            // otherwise only the close button is placed.
            if (BY_GlobalData.isIPad)
            {
                tm_top_btn_close = btn_close.transform;
                tm_tex_bg = transform.FindChild("Texture");
                GameTools.SetIPadPosY(tm_top_btn_close, 0f);
                GameTools.SetIPadScaleY(tm_tex_bg);
            }
            else
            {
                GameTools.SetRightCloseBtnPos(transform, btn_close);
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

        public void Close()
        {
            //指派
            lab_Load.transform.parent = self.transform;

            // Resets the loading flag so that the next open can fetch pages again.
            isloadOver = true;
            Tools.DestroyChild(table.transform);
            HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }
        //-----------------  重写自BY_BasePanel 的方法End ------------------//


        /// <summary>
        /// 点击切换到另一个俱乐部
        /// </summary>
        /// <param name="club"></param>
        public void ShowClubInfo(Faction club)
        {
            CPrint.printString("显示俱乐部信息");
            // On null nothing changes, so the side panel keeps what it showed before.
            if (club == null)
            {
                CPrint.printString("俱乐部为空");
                return;
            }
            // Turns the panel back on, because OnClick and an empty first page hide it while no
            // club is shown.
            showInfo(true);
            FriendManage.DownloadFriendHead(club.adminHeadUrl, null, head_tex, null);
            lab_AdminName.gameObject.SetActive(true);
            lab_AdminName.text = club.name_Admin;
            // A club with an empty note gets a fixed text instead of a blank label.
            if (String.IsNullOrEmpty(club.inNote))
            {
                lab_Notice.text = TextLib.GetText("alert_717");
            }
            else
            {
                lab_Notice.text = club.inNote;
            }

            // Sex value 1 selects the female icon; any other value, including 0, selects the male
            // icon.
            if (club.adminsex == 1)
            {
                PicLib.SetUISpriteByNum(spr_Adminsex, "by_lobby_rank_female", true);
            }
            else
            {
                PicLib.SetUISpriteByNum(spr_Adminsex, "by_lobby_rank_male", true);
            }
            // The VIP badge shows only for a VIP level above zero, while the level number is
            // always written.
            if (club.adminvip > 0)
            {
                spr_ClubBg.transform.FindChild("head_sprBg/spr_AdminVip").gameObject.SetActive(true);
            }
            else
            {
                spr_ClubBg.transform.FindChild("head_sprBg/spr_AdminVip").gameObject.SetActive(false);
            }
            lab_AdminVip.text = club.adminvip.ToString();

            checkId = club.id_Admin;
        }

        /// <summary>
        /// 带参数显示
        /// </summary>
        /// <param name="objEx">[object] null</param>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // Puts this panel one depth above the UI_Faction panel it is opened from, and its
            // scroll view one above that, so rows draw over the panel's own background.
            gameObject.GetComponent<UIPanel>().depth = UI_Faction.self.runningPackLlight_tm.GetComponent<UIPanel>().depth + 1;
            scrollView.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
            isSending = false;
            curPage = 1;
            lab_Alter.gameObject.SetActive(false);
            lab_Load.gameObject.SetActive(false);
            // Springs the scroll view back to its origin so a reopened list starts at the top.
            SpringPanel.Begin(scrollView.gameObject, new Vector3(0, 0, 0), 100);//回到顶部
            PlayUIOpenVClose(0, null);
            // A stored rank of 0 means the player's club has no place, so a fixed text is shown
            // instead of the number.
            if (UI_Faction.clubRank == 0)
            {
                lab_MyRank.text = TextLib.GetText("alert_487") + TextLib.GetText("alert_539");
            }
            else
            {
                lab_MyRank.text = TextLib.GetText("alert_487") + UI_Faction.clubRank.ToString();
            }
            // Only page 1 is requested here; the reply reaches InitClubList through MsgResultDo.
            SendMsg_GetClubRank(curPage);

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows or hides the whole admin detail area at once.
        /// </summary>
        public void showInfo(bool isShow)
        {
            head_sprBg.gameObject.SetActive(isShow);
            lab_AdminName.gameObject.SetActive(isShow);
            lab_Notice.gameObject.SetActive(isShow);
            spr_AdminBg.gameObject.SetActive(isShow);
            spr_Adminsex.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// 初始化俱乐部列表
        /// </summary>
        private void InitClubList(List<Faction> rankList, Int32 page)
        {
            CPrint.printError("UI_FactionRank  page = " + page);
            Int32 xPosX = 316;
            Int32 perPosY = -45;
            Int32 offsetY = 90;

            // Only an empty first page shows the "no clubs" alert. An empty later page returns
            // early as well, through MsgResultDo and RemoveLoad, without building rows.
            if (rankList.Count == 0 && page == 1)
            {
                lab_Alter.gameObject.SetActive(true);
                lab_Alter.text = TextLib.GetText("alert_482");
                showInfo(false);
                return;
            }
            showInfo(true);
            lab_Alter.gameObject.SetActive(false);
            for (Int32 i = 0; i < rankList.Count; i++)
            {
                // Rows are placed at y = -45 - i * 90, so the third row (i = 2) starts at -225.
                // Setting table.repositionNow later lets the UITable lay them out again.
                Vector3 pos = Tools.GetVector3(xPosX, perPosY - i * offsetY, 0f);
                GameObject xClubItem = Tools.Instantiate(clone_ClubItem.gameObject, table.transform, pos, Vector3.one);
                // The page and index are joined as text and parsed back to a number, for example
                // page 2 and index 3 give 23, before Tools.addPrefix gets "0" and 4. OnClick only
                // checks that the name contains "ClubItem_".
                xClubItem.name = "ClubItem_" + Tools.addPrefix(Tools.str2int(page + string.Empty + i), "0", 4);
                xClubItem.SetActive(true);

                Transform tm = xClubItem.transform.FindChild("tm");
                UISprite spr_flag = tm.FindChild("spr_flag").GetComponent<UISprite>();//旗子
                UILabel lab_lv = tm.FindChild("lab_lv").GetComponent<UILabel>();//等级
                UILabel lab_name = tm.FindChild("lab_name").GetComponent<UILabel>();//名字
                UILabel lab_membernum = tm.FindChild("lab_membernum").GetComponent<UILabel>();//成员数量
                UISprite spr_rank = tm.FindChild("spr_rank").GetComponent<UISprite>();//奖牌
                UILabel lab_Rank = tm.FindChild("lab_Rank").GetComponent<UILabel>();//排名
                UILabel lab_Contribute = tm.FindChild("lab_Contribute").GetComponent<UILabel>();//历史贡献
                UILabel lab_ID = tm.FindChild("lab_ID").GetComponent<UILabel>();//ID
                UISprite spr_select = tm.FindChild("spr_select").GetComponent<UISprite>();//选择

                Faction one = rankList[i];
                // A flag number of zero or below is forced to 1 before the flag table lookup; the
                // Faction object itself is changed.
                if (one.num_Flag <= 0)
                {
                    one.num_Flag = 1;
                }
                PicLib.SetUISpriteByNum(spr_flag, FactionData.GetFactionFlagByNum(one.num_Flag).icon_flag, false);
                lab_lv.text = one.lv.ToString();
                lab_name.text = one.name_Club;
                GameTools.SetLabText_LimitW(lab_name, 140, 100);
                lab_ID.text = TextLib.GetText("alert_573") + BY_GlobalData.GetIdAndServerPlatformNoStr(one.id.ToString());
                lab_membernum.text = one.memberCount + "/" + one.maxCount;
                String spriteName = string.Empty;
                // Global rank assumes 10 clubs per page: page 2, index 0 gives (2 - 1) * 10 + 0 +
                // 1 = 11.
                Int32 rank = (page - 1) * 10 + i + 1;
                // Ranks 1 to 3 get a medal sprite; for the other rows the medal object is hidden
                // and only the number shows.
                if (rank <= 3)
                {
                    lab_Rank.text = rank.ToString();
                    if (rank == 1)
                    {
                        spriteName = "by_level_rank_1st";
                    }
                    else if (rank == 2)
                    {
                        spriteName = "by_level_rank_2nd";
                    }
                    else if (rank == 3)
                    {
                        spriteName = "by_level_rank_3rd";
                    }
                    GameTools.SetPicUISprite(spr_rank, spriteName, false);
                }
                else
                {
                    spr_rank.gameObject.SetActive(false);
                    lab_Rank.text = rank.ToString();
                }

                lab_Contribute.text = one.weekLiveness.ToString();

                // The Faction is stored on the row so OnClick can get it back from the clicked
                // object.
                Link lk = xClubItem.GetComponent<Link>();
                if (lk == null)
                {
                    lk = xClubItem.AddComponent<Link>();
                }
                lk.LinkObject = one;
                // The first club of page 1 is selected by default, and its details are requested
                // at once. Later pages never change the selection.
                if (page == 1 && i == 0)
                {
                    spr_select.gameObject.SetActive(true);
                    obj_Club = one;
                    go_Rank = xClubItem;
                    CPrint.printString("UI_FactionRank club.id = " + one.id);
                    UI_Faction.SenMsg_Search(one.id);//发送搜素指令
                }
                AddClick(xClubItem);
            }
            table.repositionNow = true;
            // Called after every page build, so the scroll view's settings match the new row
            // count.
            GameTools.SetUIScrollViewScroll(scrollView, table.transform, 3);
        }

        /// <summary>
        /// 拖拽结束 - 用来判断是否到底
        /// </summary>
        private void OnDragFinished()
        {
            // The next page is requested only when a drag ends at the bottom of the scroll view
            // while moving downward.
            if (scrollView.dir > 0f && scrollView.isDragFinished && scrollView.isToTopOrBottom)
            {
                CPrint.printError("UI_FactionRank 向下到底了");
                // Fewer than 10 clubs in the last reply is taken as the final page. isloadOver
                // stops a second request while one page is pending.
                if (addClubList.Count >= 10 && isloadOver)
                {
                    curPage++;
                    CPrint.printString("UI_FactionRank  当前页码：" + curPage);
                    // Cleared before sending so that the reply's clubs, not the old ones, are
                    // built by RemoveLoad.
                    addClubList.Clear();
                    isloadOver = false;
                    SendMsg_GetClubRank(curPage);
                }
            }
        }

        /// <summary>
        /// 当被单击时的回调
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_FactionRank OnClick() go=" + go.name + ",isSending=" + isSending);
            if (isSending)
            {
                return;
            }
            if (go == btn_close.gameObject)//按钮 - 关闭
            {
                // Closing is blocked while a page load is pending, so lab_Load is not reparented
                // or the table cleared while RemoveLoad is still due.
                if (!isloadOver) { return; }
                PlayUIOpenVClose(1, "Close");
            }
            else if (go.name.Contains("ClubItem_"))
            {
                Link lk = go.transform.GetComponent<Link>();
                if (lk == null)
                {
                    return;
                }
                object linkObject = lk.LinkObject;
                if (linkObject == null)
                {
                    return;
                }
                // go_Rank is set only when InitClubList selects the first row of page 1, so a
                // non-empty first page must have been built before this line can run.
                go_Rank.transform.FindChild("tm/spr_select").gameObject.SetActive(false);
                go.transform.FindChild("tm/spr_select").gameObject.SetActive(true);
                go_Rank = go;
                Faction club = (Faction)linkObject;
                // The highlight still moves, but clicking the club already shown sends no new
                // search.
                if (club.id == obj_Club.id)
                {
                    return;
                }
                obj_Club = club;
                // The detail area stays hidden until showInfo(true) is called again, for example
                // by ShowClubInfo.
                showInfo(false);
                CPrint.printString("clubID = " + club.id);
                UI_Faction.SenMsg_Search(club.id);//发送搜素指令
            }
            else if (go == head_tex.gameObject)
            {
                // Passes the admin id saved by ShowClubInfo, followed by a 0, to the role info
                // window.
                Int32[] xInfo = { checkId, 0 };
                UIManager.OpenUI(UI_Id.UIId_RoleInfo, xInfo, 0f, 0f);
            }
        }

        //------------------ 网络相关 Begin -------------//

        /// <summary>
        /// 查找俱乐部列表消息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class MsgSend_GetClubRank
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public Int32 page;
        }

        /// <summary>
        /// 查询俱乐部列表回应
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class MsgResult_GetClubList
        {
            public Int32 result;
            public Int32 clubCount;
        }

        /// <summary>
        /// 查询俱乐部回应 - 俱乐部信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgResult_ClubInfo
        {
            public Int32 clubId;
            [MyAttribute(64)]
            public String clubName;
            public Int32 clubLv;
            public Int32 memberCount;
            public Int32 weekLiveness;
            public Int32 flagNum;
            public Int32 maxCount;

            public void Print()
            {
                CPrint.printString("UI_FactionRank 俱乐部信息"
                    + " clubID=" + clubId
                    + ",clubName=" + clubName
                    + ",clubLv=" + clubLv
                    + ",memberNum=" + memberCount
                    + ",weekLiveness=" + weekLiveness
                    + ",flagNum=" + flagNum);
            }
        }

        /// <summary>
        /// 查询俱乐部回应 - 自己的俱乐部排名
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class MsgResult_GetSelfRank
        {
            public Int32 selfRank;
        }


        /// <summary>
        /// 查询俱乐部列表
        /// </summary>
        public static void SendMsg_GetClubRank(Int32 page)
        {
            // Builds the request for one page and sends it through BY_LbHttpMsgReq; the reply is
            // decoded by MsgResultDo.
            CPrint.printString("UI_FactionRank SendMsg_GetClubList() page=" + page);

            MsgSend_GetClubRank xMsgSend = new MsgSend_GetClubRank();
            xMsgSend.page = page;
            BY_LbHttpMsgReq.HttpSendMsg((Int16)146, xMsgSend, true);
        }

        /// <summary>
        /// 处理查找俱乐部列表回应信息
        /// </summary>
        /// <param name="pMsg"></param>
        public static void MsgResultDo(Int32 msgType, Byte[] pMsg)
        {
            // An empty or null payload is ignored, and isloadOver stays unchanged.
            if (pMsg == null || pMsg.Length <= 0)
            {
                CPrint.printWarning("UI_FactionRank pMsg=" + pMsg);
                return;
            }
            Int32 iPosOffset = 0;
            MsgResult_GetClubList xReceive = XConvert.ToObject<MsgResult_GetClubList>(pMsg, ref iPosOffset);
            CPrint.printString("UI_FactionRank msgType=" + msgType + ",result=" + xReceive.result + ",clubCount=" + xReceive.clubCount);
            // On a nonzero result the loading flag is released and nothing else changes, so the
            // ranks and list stay as they were.
            if (xReceive.result != 0)
            {
                isloadOver = true;
                return;
            }
            // A zero count also ends loading here, because RemoveLoad is never scheduled for an
            // empty later page.
            if (xReceive.clubCount == 0)
            {
                isloadOver = true;
            }

            // Each record is read from an offset computed from the header size and record size,
            // not from how far ToObject moved: record i starts at wPackSize + i * clubInfoSize.
            Int32 wPackSize = XConvert.GetObjectSize<MsgResult_GetClubList>();
            Int32 clubInfoSize = XConvert.GetObjectSize<MsgResult_ClubInfo>();
            Int32 posOffset = wPackSize;
            iPosOffset = posOffset;
            List<Faction> list = new List<Faction>();
            addClubList.Clear();
            for (Int32 i = 0; i < xReceive.clubCount; i++)
            {
                MsgResult_ClubInfo clubInfo = XConvert.ToObject<MsgResult_ClubInfo>(pMsg, ref iPosOffset);
                clubInfo.Print();
                Faction club = new Faction();
                club.id = clubInfo.clubId;
                // Names are passed through MaskWordNew.MaskWork before they are stored for
                // display.
                club.name_Club = clubInfo.clubName;
                //添加满足屏蔽词汇
                club.name_Club = MaskWordNew.MaskWork(club.name_Club);

                club.lv = clubInfo.clubLv;
                club.memberCount = clubInfo.memberCount;
                club.weekLiveness = clubInfo.weekLiveness;
                club.num_Flag = clubInfo.flagNum;
                club.maxCount = clubInfo.maxCount;
                list.Add(club);
                posOffset = posOffset + clubInfoSize;
                iPosOffset = posOffset;
            }
            // Stored even when the panel is closed, so the next drag-end check sees this reply's
            // count.
            addClubList = list;
            if (self != null && self.gameObject.activeSelf)
            {
                // Later pages are not built at once: the loading label is parked under the table
                // below the existing rows, and RemoveLoad builds them after 2 seconds.
                if (self.curPage != 1)
                {
                    if (xReceive.clubCount > 0)
                    {
                        self.lab_Load.transform.parent = self.table.transform;
                        // With ten rows of about 97 units per page, page 2 places the label at y =
                        // -50 - 1 * 10 * 97 = -1020.
                        Vector3 vPos = Tools.GetVector3(365f, -50 - (self.curPage - 1) * 10 * 97, 0f);
                        self.lab_Load.transform.localPosition = vPos;
                        self.lab_Load.gameObject.SetActive(true);
                        self.Invoke("RemoveLoad", 2f);
                    }
                }
                else
                {
                    self.InitClubList(list, self.curPage);
                }
            }
            // iPosOffset now points just past the last club record, where the own-rank field
            // starts.
            MsgResult_GetSelfRank xReceive1 = XConvert.ToObject<MsgResult_GetSelfRank>(pMsg, ref iPosOffset);
            CPrint.printString("ClubRank = " + xReceive1.selfRank);
            UI_Faction.clubRank = xReceive1.selfRank;
            // Rank 0 shows a fixed text. Ranks 1 to 9 use lab_Rank3 and all others use lab_Rank,
            // with exactly one of the three labels visible. This runs even when this panel is
            // closed, but UI_Faction.self must exist.
            if (UI_Faction.clubRank == 0)
            {
                UI_Faction.self.lab_Rank2.text = TextLib.GetText("alert_532");
                UI_Faction.self.lab_Rank.gameObject.SetActive(false);
                UI_Faction.self.lab_Rank2.gameObject.SetActive(true);
                UI_Faction.self.lab_Rank3.gameObject.SetActive(false);
            }
            else if (UI_Faction.clubRank < 10)
            {
                UI_Faction.self.lab_Rank.gameObject.SetActive(false);
                UI_Faction.self.lab_Rank2.gameObject.SetActive(false);
                UI_Faction.self.lab_Rank3.gameObject.SetActive(true);
                UI_Faction.self.lab_Rank3.text = UI_Faction.clubRank.ToString();
            }
            else
            {
                UI_Faction.self.lab_Rank.gameObject.SetActive(true);
                UI_Faction.self.lab_Rank2.gameObject.SetActive(false);
                UI_Faction.self.lab_Rank3.gameObject.SetActive(false);
                UI_Faction.self.lab_Rank.text = UI_Faction.clubRank.ToString();
            }
        }

        /// <summary>
        /// Invoked by name from MsgResultDo after the delay. It does nothing on page 1, since page
        /// 1 is built directly.
        /// </summary>
        public void RemoveLoad()
        {
            if (self != null)
            {
                if (self.curPage != 1)
                {
                    // The label is moved back off the table before the rows are built, so later
                    // table clears do not destroy it.
                    lab_Load.transform.parent = self.transform;
                    lab_Load.gameObject.SetActive(false);
                    // Builds the rows saved by MsgResultDo and only then allows the next page
                    // request.
                    InitClubList(addClubList, curPage);
                    isloadOver = true;
                }
            }
        }
        //------------------ 网络相关 End -------------//
    }
}
