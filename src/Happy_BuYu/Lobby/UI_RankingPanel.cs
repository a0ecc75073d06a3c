/*
 * Shows a friends ranking in two lists, a wide one and a narrow one, built from one shared static
 * list of Ranking entries. ShowUI either builds rows from data already held or asks the server for
 * page 1 through SendMsg. HandleInfoRes parses each reply into rankList, always keeping an "add
 * friend" placeholder entry (userId -1) at the end, then calls RefreshList to add rows. Dragging
 * either list to its end requests the next page, up to page 5. OnClick opens player info or the
 * friend search, or sends a coin gift. UpdateGiveMoney later marks that gift as done.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using System.Collections.Generic;
using System;
using Happy_BuYus.Util;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Sdk;
using Happy_BuYu;
using PokerCommon.Util;
using PokerCommon.Model.Msg;

namespace Happy_BuYu.Lobby
{
public class UI_RankingPanel : BY_BasePanel
{
    #region 变量声明

    /// <summary>
    /// Request body for message 119: a header followed by the page number, laid out in declaration
    /// order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class sendRank
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int page;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class Msg_result
    {
        public int iResult;
        /// <summary>
        /// 总个数
        /// </summary>
        public int mCount;
    }


    /// <summary>
    /// Static, so the static HandleInfoRes can fill it while no panel instance exists, and ShowUI
    /// can build rows from it later. Player entries come first and the userId -1 placeholder comes
    /// last.
    /// </summary>
    static List<Ranking> rankList = new List<Ranking>();



    const string TAG = "UI_RankingPanel";

    /// <summary>
    /// Set in Awake and cleared in DestroyUI; static handlers touch instance state only while this
    /// is non-null.
    /// </summary>
    public static UI_RankingPanel self;

    #region 控件
    /// <summary>
    /// 返回按键
    /// </summary>
    public UIButton btn_close_rank_panel;
    public UITexture tex_bg_rank_panel;
    public UITexture tex_bg_rank_panel2;

    /// <summary>
    /// rank_panel is the expanded view that rank_anim_btn2 opens and rank_anim_btn or the close
    /// button hides; rank_panel2 stays visible in both states.
    /// </summary>
    public UIPanel rank_panel;
    public UIPanel rank_panel2;
    public UISprite collider;
    public UISprite collider2;

    public UIButton rank_anim_btn;
    public UIScrollView sv_rank;
    Transform tm_sv_rank;
    bool isNoScroll = false;
    /// <summary>
    /// 按钮
    /// </summary>
    public UIButton rank_anim_btn2;
    /// <summary>
    /// 窄的物体
    /// </summary>
    UIScrollView sv_rank2;
    Transform tm_sv_rank2;

    public UIButton rankUI;
    public UITable table;
    public UIButton rankUI2;
    public UITable table2;

    GameObject item_clone;
    GameObject item_clone2;
    /// <summary>
    /// 说明文本父节点，弹效果用
    /// </summary>
    public UILabel lab_clone;


    /// <summary>
    /// Wide-list row objects in rankList order. RefreshList uses their count to decide where to
    /// resume adding rows.
    /// </summary>
    List<GameObject> itemOArr = new List<GameObject>();
    /// <summary>
    /// Give buttons, one per player row, in the same order as the player entries in rankList.
    /// OnClick treats position i here as rankList[i].
    /// </summary>
    List<GameObject> btnRArr = new List<GameObject>();


    bool isOfficial = false;


    int dis = 52;
    /// <summary>
    /// Row spacing of the narrow list; wide rows use a fixed 115.
    /// </summary>
    int spaceH = 108;
    float rank_anim_btn_parent_y;

    public UILabel lab_Load;
    public UILabel lab_Load2;


    /// <summary>
    /// Reassigned in RefreshList to the button of the most recently built placeholder row, so
    /// OnClick can tell add-friend clicks apart.
    /// </summary>
    public GameObject btn_addfriendBig;
    public GameObject btn_addfriendSmall;



    /// <summary>
    /// Number of gifts already sent, taken from each ranking reply and raised by UpdateGiveMoney;
    /// OnClick refuses gifts once it reaches 5.
    /// </summary>
    public int giveFriendMoneyCount;
    /// <summary>
    /// Entry and button of the gift request in flight; while set, OnClick will not start another
    /// gift.
    /// </summary>
    static Ranking rememberRanking;
    static GameObject rememberBtn;

    bool isSetColseBtnPos = false;
    #endregion
    #endregion


    /// <summary>
    /// One ranking entry. Player data comes from the first block of the reply; WXCenterTime,
    /// platfrom and qqMemberType come from a second block after all rows.
    /// </summary>
    public class Ranking
    {
        /// <summary>
        /// A value of -1 marks the placeholder entry that is drawn as an add-friend button instead
        /// of a player.
        /// </summary>
        public int userId;
        public string userName;
        public int sex;
        public string url;
        public int vipLv;
        public int lv;
        public long money;
        public bool isHaveGive;
        /// <summary>
        /// Passed through JavaTimeToUnityTime before use; 0 hides the badge.
        /// </summary>
        public long WXCenterTime;
        public int platfrom;
        public int qqMemberType;
    }



    #region  方法
    /// <summary>
    /// Replaces the static rankList, so any ranking data parsed before this instance woke is
    /// dropped.
    /// </summary>
    public override void Awake()
    {
        self = this;
        base.Awake();
        rankList = new List<Ranking>();
        GameTools.SetRightCloseBtnPos(transform, btn_close_rank_panel, 0);
    }

    public override void HideUI()
    {
        base.HideUI();
        gameObject.SetActive(false);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }


    /// <summary>
    /// False from the moment a drag requests a page until HandleInfoRes runs, so only one page load
    /// is pending at a time.
    /// </summary>
    static bool isloadOver = true;

    /// <summary>
    /// Last page requested; SendMsg sets it and HandleInfoRes rolls it back when a page comes back
    /// empty.
    /// </summary>
    static int curPage = 1;


    /// <summary>
    /// Midnight of the current server day, compared against each entry's badge day in RefreshList.
    /// </summary>
    static long curTime = 0;



    /// <summary>
    /// Set when the server returns no rows for a page, which stops further page requests from the
    /// wide list.
    /// </summary>
    static bool isSendGetRankDataFinish = false;


    /// <summary>
    /// Either hides the panel when passed the integer 0, or prepares depths, scroll views and row
    /// templates and then fills the lists from held data or from the server.
    /// </summary>
    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        isSendGetRankDataFinish = false;
        if (objEx != null)
        {
            // objEx must be a boxed int here; any other non-null type makes this cast throw.
            int number = (int)objEx;

            if (number == 0)               // 这样是隐藏不销毁
            {
                gameObject.SetActive(false);                                 // 这样是隐藏不销毁
                return;
            }
        }



        Transform tm_parent = transform.parent;
        // Counters the parent's scale so the background keeps its size: a parent scaled 2 gives a
        // background scale of 0.5.
        tex_bg_rank_panel.transform.localScale = new Vector3(1 / tm_parent.transform.localScale.x, 1 / tm_parent.transform.localScale.y, 0);

        BY_GameObjectUtil.SetLayer(rank_panel.transform, "UI_Info");

        // Hours, minutes and seconds of 0 truncate the server time to the start of today.
        curTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);



        LabReadMoreFormLib();


        gameObject.SetActive(true);

        rank_panel.gameObject.SetActive(false);

        rememberRanking = null;
        rememberBtn = null;


        // Layers the panel at 20, both rank panels at 21 and both scroll views at 22. OnClick
        // relies on the scroll view depth when placing popups above it.
        int depth = 20;
        gameObject.GetComponent<UIPanel>().depth = depth;

        rank_panel.depth = depth + 1;
        rank_panel2.depth = depth + 1;

        sv_rank = rankUI.transform.FindChild("rankPanel").GetComponent<UIScrollView>();
        sv_rank2 = rankUI2.transform.FindChild("rankPanel2").GetComponent<UIScrollView>();

        sv_rank.GetComponent<UIPanel>().depth = depth + 2;
        sv_rank2.GetComponent<UIPanel>().depth = depth + 2;

        tm_sv_rank = sv_rank.transform;
        tm_sv_rank2 = sv_rank2.transform;


        item_clone = rankUI.transform.FindChild("Item_clone").gameObject;
        item_clone2 = rankUI2.transform.FindChild("Item_clone2").gameObject;

        Transform tm_rank_anim_btn = rank_anim_btn.transform.parent.parent;

        rank_anim_btn_parent_y = tm_rank_anim_btn.localPosition.y;


        Transform tm_rank_anim_btn2 = rank_anim_btn2.transform.parent.parent;


        // Nothing held yet: either request page 1 or show only the add-friend placeholder.
        if (rankList.Count <= 0)
        {
            try
            {
                string isSend = LocalData.GetString("IsHaveFriend_useRanking");
                // A missing key or "1" allows the request, but only for non-newer players. A
                // non-numeric stored value makes int.Parse throw, and the catch below then
                // requests page 1 anyway.
                if ((string.IsNullOrEmpty(isSend) || int.Parse(isSend) == 1) && !BY_GlobalData.g_bIsNewer)               // 第一次登录不发
                {
                    SendMsg(1);
                }
                else
                {
                    if (BY_GlobalData.g_bIsNewer)
                    {
                        // Newer players get "0" stored, so later openings skip the request until
                        // something else changes the key.
                        LocalData.Save("IsHaveFriend_useRanking", "0");

                    }

                    // A list holding only the placeholder draws one add-friend row in each list.
                    Ranking r = new Ranking();
                    r.userId = -1;
                    rankList.Add(r);
                    lab_clone.gameObject.SetActive(false);
                    RefreshList();
                }



            }
            catch (Exception e)
            {
                Debug.LogError("UI_RankingPanel e" + e);
                SendMsg(1);

            }

        }
        else
        {

            // Data exists but no rows were built, for example when a reply arrived while the panel
            // was hidden.
            if (itemOArr.Count <= 0)
            {
                RefreshList();
            }

        }

        // Assigned on every show; both lists page through the same curPage.
        sv_rank.onDragFinished = OnDragFinished;
        sv_rank2.onDragFinished = OnDragFinished2;


    }

    /// <summary>
    /// Adds rows for entries not yet drawn in both lists and updates their drag and click settings;
    /// player rows are built from the first row not yet drawn.
    /// </summary>
    void RefreshList()
    {
        // With fewer than 4 entries the narrow list does not scroll: its drag collider and each
        // row's drag forwarding are turned off.
        if (rankList.Count < 4)
        {
            collider2.gameObject.SetActive(false);
            for (int i = 0; i < table2.transform.childCount; i++)
            {
                Transform tm = table2.transform.GetChild(i);
                tm.GetComponent<UIDragScrollView>().enabled = false;
            }
        }
        else
        {
            collider2.gameObject.SetActive(true);
            for (int i = 0; i < table2.transform.childCount; i++)
            {
                Transform tm = table2.transform.GetChild(i);
                tm.GetComponent<UIDragScrollView>().enabled = true;
            }
        }



        // Rows are resumed rather than rebuilt. With 11 wide rows drawn (10 players plus the
        // placeholder), count is 10, row 10 is destroyed and building restarts at index 10, where
        // the placeholder has been pushed back by the new entries.
        int count = itemOArr.Count - 1;

        if (count < 0)
        {
            count = 0;
            Sdk.Tools.DestroyChild(table.transform);
            Sdk.Tools.DestroyChild(table2.transform);
        }
        else
        {
            if (itemOArr.Count > 0)
            {
                GameObject.DestroyImmediate(itemOArr[itemOArr.Count - 1]);
                itemOArr.RemoveAt(itemOArr.Count - 1);
            }
        }
        for (int i = count; i < rankList.Count; i++)
        {
            // Hides the old add-friend buttons before new rows are added; a new placeholder row
            // sets them again.
            if (i == count)
            {
                if (btn_addfriendBig != null)
                {
                    btn_addfriendBig.gameObject.SetActive(false);
                }
                if (btn_addfriendSmall != null)
                {
                    btn_addfriendSmall.gameObject.SetActive(false);
                }
            }

            Ranking ranking = rankList[i];
            Vector3 tmp_vt = Vector3.zero;
            // Wide rows stack downward 115 units apart, so index 3 sits at y = -345.
            tmp_vt.y = -115 * i;

            GameObject go = Tools.Instantiate(item_clone, table.transform, tmp_vt, Vector3.one);
            go.SetActive(true);

            Transform tm1 = go.transform;

            GameObject tm = tm1.FindChild("tm").gameObject;
            GameObject btn_addFriend = tm1.FindChild("btn_addFriend").gameObject;
            GameObject btnGive = tm1.FindChild("tm/btnGive").gameObject;

            GameObject bg1 = tm1.FindChild("tm/btnGive/spr_bg_1").gameObject;
            GameObject bg2 = tm1.FindChild("tm/btnGive/spr_bg_2").gameObject;

            UISprite RankSpr = tm1.FindChild("tm/head_sprBg/Rank_spr").GetComponent<UISprite>();
            UILabel Rank_lab = tm1.FindChild("tm/head_sprBg/Rank_spr/rank_lab").GetComponent<UILabel>();


            UITexture head_tex = tm1.FindChild("tm/head_sprBg/head_tex").GetComponent<UITexture>();



            string PngName = string.Empty;

            // Placeholder row: hide the player content and show a clickable add-friend button.
            if (ranking.userId < 0)
            {
                tm.SetActive(false);
                btn_addFriend.SetActive(true);

                btn_addfriendBig = btn_addFriend.gameObject;

                AddClick(btn_addfriendBig);

                // Lets a drag on the button scroll the wide list only when there are at least 5
                // entries.
                btn_addFriend.GetComponent<UIDragScrollView>().enabled = rankList.Count >= 5;

            }
            else
            {



                GameObject widget = tm1.FindChild("tm/widget").gameObject;

                Link li = widget.GetComponent<Link>();
                if (li == null)
                {
                    li = widget.AddComponent<Link>();
                }
                // The Link component carries the userId that OnClick reads to open this player's
                // info.
                li.LinkObject = ranking.userId;
                AddClick(widget);
                // 这是关键（关键中的关键）：优先传递给上一级，不然你短暂的滑动会判定为点击
                widget.GetComponent<UIDragScrollView>().enabled = rankList.Count >= 5;


                tm.SetActive(true);
                btn_addFriend.SetActive(false);
                Rank_lab.gameObject.SetActive(false);
                UISprite bgSpr = tm1.FindChild("tm/head_sprBg/Rank_bg").GetComponent<UISprite>();

                // The first three places get medal sprites; from fourth place on, the number label
                // and its background are shown with no sprite.
                if (i == 0)
                {
                    PngName = "by_phb_img_diyiming";
                }
                else if (i == 1)
                {
                    PngName = "by_phb_img_dierming";
                }
                else if (i == 2)
                {
                    PngName = "by_phb_img_disanming";
                }
                else
                {
                    Rank_lab.gameObject.SetActive(true);
                    Rank_lab.text = (i + 1) + string.Empty;
                    PngName = string.Empty;
                    bgSpr.gameObject.SetActive(true);
                }

                GameTools.SetPicUISprite(RankSpr, PngName, false);
                // Sets the label to i + 1 in every case, including the medal rows where it stays
                // hidden.
                Rank_lab.text = (i + 1) + string.Empty;
                FriendManage.DownloadFriendHead_Alpha(ranking.url, null, head_tex);


                UILabel nameLab = tm1.FindChild("tm/name_lab").GetComponent<UILabel>();
                nameLab.text = ranking.userName;
                Transform gz_spr = tm1.FindChild("tm/gz_spr");
                UILabel gz_lab = gz_spr.FindChild("gz_lab").GetComponent<UILabel>();

                // The VIP badge appears only for a non-zero VIP level.
                if (ranking.vipLv != 0)
                {
                    gz_spr.gameObject.SetActive(true);

                    gz_lab.text = ranking.vipLv + string.Empty;

                }
                else
                {
                    gz_spr.gameObject.SetActive(false);

                }

                UISprite SexSpr = tm1.FindChild("tm/sex_spr").GetComponent<UISprite>();
                // Sex 0 picks the first sprite; any other value picks the second.
                string Sex_picName = ranking.sex == 0 ? "by_phb_img_m" : "by_phb_img_fm";

                GameTools.SetPicUISprite(SexSpr, Sex_picName, true);

                // Keeps the name within 135 units of width.
                GameTools.SetLabText_LimitW02(nameLab, 135f);



                UILabel mo_lab = tm1.FindChild("tm/Mo_spr/mo_lab").GetComponent<UILabel>();
                mo_lab.text = Sdk.Tools.TranslateValueToStr02(ranking.money);

                UILabel lv_lab = tm1.FindChild("tm/Lv_spr/lv_lab").GetComponent<UILabel>();
                lv_lab.text = ranking.lv + string.Empty;


                // The two backgrounds show whether a gift was already sent to this player.
                bg1.SetActive(!ranking.isHaveGive);
                bg2.SetActive(ranking.isHaveGive);


                // The give button is hidden on the player's own row.
                btnGive.gameObject.SetActive(ranking.userId != BY_GlobalData.m_iUserId);

                // Added even when hidden, so positions keep matching rankList.
                btnRArr.Add(btnGive);

                AddClick(btnGive);




                UISprite TQ_spr = tm1.FindChild("tm/head_sprBg/spr_TQ").GetComponent<UISprite>();

                // Badge beside the head. Channels for which IsChannel_Out returns true never show
                // it.
                if (BY_GlobalData.IsChannel_Out())
                {
                    TQ_spr.gameObject.SetActive(false);

                }
                else
                {
                   
                    // The badge time is converted with JavaTimeToUnityTime and truncated to its
                    // midnight, so a match with curTime means the same day. Same day uses the
                    // first sprite, another day the second. Both are shown only for platfrom 1 and
                    // when isOpenAbility is 1.
                    long orderTime = Sdk.Tools.GetTime_TodaySomeTime(Sdk.Tools.getDateTimeByLongTime(Sdk.Tools.JavaTimeToUnityTime(ranking.WXCenterTime)), 0, 0, 0);//转换的Unity通用时间
                    if (orderTime == curTime)                                                                         // 充值当天的 大标记
                    {
                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);

                        if (ranking.platfrom == 1)
                        {
                            GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_wx", true);
                        }
                        else
                        {
                            TQ_spr.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);
                        if (ranking.platfrom == 1)
                        {
                            GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_wx2", true);
                        }
                        else
                        {
                            TQ_spr.gameObject.SetActive(false);
                        }
                    }

                    // A zero time hides the badge set above.
                    if (ranking.WXCenterTime == 0)
                    {
                        TQ_spr.gameObject.SetActive(false);

                    }



                    // qqMemberType 1 or 2 replaces whatever was chosen above, even when the time
                    // was zero, again subject to isOpenAbility.
                    if (ranking.qqMemberType == 1)
                    {
                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);

                        GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_qe", true);
                    }
                    else if (ranking.qqMemberType == 2)
                    {
                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);

                        GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_qe2", true);
                    }
                }


            }


            // Only wide rows are tracked; the narrow row below is not added to itemOArr.
            itemOArr.Add(go);
            //--------------------------------------------------窄的
            tmp_vt.y = -spaceH * i;

            // Narrow copy of the same entry, placed spaceH apart: index 3 sits at y = -324.
            go = Tools.Instantiate(item_clone2, table2.transform, tmp_vt, Vector3.one);
            go.SetActive(true);

            tm1 = go.transform;
            tm = tm1.FindChild("tm").gameObject;
            btn_addFriend = tm1.FindChild("btn_addFriend").gameObject;
            if (ranking.userId < 0)
            {
                tm.SetActive(false);
                btn_addFriend.SetActive(true);
                btn_addfriendSmall = btn_addFriend.gameObject;
                AddClick(btn_addfriendSmall);

                // The narrow list forwards drags from 3 entries, where the wide list needs 5.
                btn_addFriend.GetComponent<UIDragScrollView>().enabled = rankList.Count >= 3;

            }
            else
            {
                // 这是关键（关键中的关键）：优先传递给上一级，不然你短暂的滑动会判定为点击
                GameObject widget = tm1.FindChild("tm/widget").gameObject;

                Link li = widget.GetComponent<Link>();
                if (li == null)
                {
                    li = widget.AddComponent<Link>();
                }
                li.LinkObject = ranking.userId;
                AddClick(widget);
                widget.GetComponent<UIDragScrollView>().enabled = rankList.Count >= 3;


                tm.SetActive(true);
                btn_addFriend.SetActive(false);

                RankSpr = tm1.FindChild("tm/head_sprBg/Rank_spr").GetComponent<UISprite>();
                Rank_lab = tm1.FindChild("tm/head_sprBg/Rank_spr/rank_lab").GetComponent<UILabel>();

                UISprite bgSpr = tm1.FindChild("tm/head_sprBg/rank_bg").GetComponent<UISprite>();

                // Cleared first, so medal rows show no number.
                Rank_lab.text = string.Empty;
                Rank_lab.gameObject.SetActive(false);


                PngName = string.Empty;
                if (i == 0)
                {
                    PngName = "by_phb_img_diyiming";
                }
                else if (i == 1)
                {
                    PngName = "by_phb_img_dierming";
                }
                else if (i == 2)
                {
                    PngName = "by_phb_img_disanming";
                }
                else
                {
                    Rank_lab.gameObject.SetActive(true);
                    Rank_lab.text = (i + 1) + string.Empty;
                    bgSpr.gameObject.SetActive(true);
                    PngName = string.Empty;
                }
                GameTools.SetPicUISprite(RankSpr, PngName, false);

                head_tex = tm1.FindChild("tm/head_sprBg/head_tex").GetComponent<UITexture>();


                FriendManage.DownloadFriendHead_Alpha(ranking.url, null, head_tex);
                // Same badge rules as the wide row.
                UISprite TQ_spr = tm1.FindChild("tm/head_sprBg/spr_TQ").GetComponent<UISprite>();

                if (BY_GlobalData.IsChannel_Out())
                {
                    TQ_spr.gameObject.SetActive(false);

                }
                else
                {


                    long orderTime = Sdk.Tools.GetTime_TodaySomeTime(Sdk.Tools.getDateTimeByLongTime(Sdk.Tools.JavaTimeToUnityTime(ranking.WXCenterTime)), 0, 0, 0);//转换的Unity通用时间
                    if (orderTime == curTime)                       // 充值当天的 大标记
                    {

                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);
                        if (ranking.platfrom == 1)
                        {
                            GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_wx", true);
                        }
                        else
                        {
                            TQ_spr.gameObject.SetActive(false);
                        }

                    }
                    else
                    {

                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);
                        if (ranking.platfrom == 1)
                        {
                            GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_wx2", true);
                        }
                        else
                        {
                            TQ_spr.gameObject.SetActive(false);
                        }

                    }

                    if (ranking.WXCenterTime == 0)
                    {
                        TQ_spr.gameObject.SetActive(false);

                    }



                    if (ranking.qqMemberType == 1)
                    {
                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);

                        GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_qe", true);
                    }
                    else if (ranking.qqMemberType == 2)
                    {
                        TQ_spr.gameObject.SetActive(GameSet.isOpenAbility == 1);

                        GameTools.SetPicUISprite(TQ_spr, "by_hy_tjhy_qe2", true);
                    }

                }


            }



        }

    }




    /// <summary>
    /// Routes clicks by comparing the clicked object with known buttons, then by the name "widget",
    /// and finally against the give buttons.
    /// </summary>
    protected override void OnClick(GameObject go)
    {

        if (UIManager.isAllowClickOpenUI)           // 这是控制弹窗界面打开时，禁止打开UI点击
            return;




        // Collapse: hide the expanded panel, keep the narrow one and show the UI_RunningPackLlight
        // panel again if it exists.
        if (go == rank_anim_btn.gameObject || go == btn_close_rank_panel.gameObject)
        {

            rank_panel.gameObject.SetActive(false);

            rank_panel2.gameObject.SetActive(true);

            if (UI_RunningPackLlight.self != null)
            {
                UI_RunningPackLlight.self.gameObject.SetActive(true);
            }

        }
        else if (go == btn_addfriendSmall || go == btn_addfriendBig)
        {

            // Guests get an alert instead of the friend search.
            if (BY_GlobalData.IsGuest())
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_318"));
                return;
            }
            UIManager.OpenUI(UI_Id.UIId_FriendSearch, null, 0f, 0f);

            // Lifts the opened friend UI one and two depths above the ranking scroll view so it
            // draws on top.
            if (UI_Friend_SceondInfoUI.self != null)
            {
                UI_Friend_SceondInfoUI.self.gameObject.GetComponent<UIPanel>().depth = sv_rank.GetComponent<UIPanel>().depth + 1;
                UI_Friend_SceondInfoUI.self.listView.GetComponent<UIPanel>().depth = sv_rank.GetComponent<UIPanel>().depth + 2;
            }


        }

        else if (go == rank_anim_btn2.gameObject)
        {

            // Expand: show the wide panel and hide the UI_RunningPackLlight panel.
            rank_panel.gameObject.SetActive(true);

            rank_panel2.gameObject.SetActive(true);                        // 一直显示
            if (UI_RunningPackLlight.self != null)
            {
                UI_RunningPackLlight.self.gameObject.SetActive(false);
            }

            // Below 5 entries the wide list does not scroll, so its collider and each row's drag
            // forwarding are switched off.
            if (rankList.Count < 5)
            {
                collider.gameObject.SetActive(false);
                for (int i = 0; i < table.transform.childCount; i++)
                {
                    Transform tm = table.transform.GetChild(i);
                    tm.GetComponent<UIDragScrollView>().enabled = false;
                }

            }
            else
            {
                collider.gameObject.SetActive(true);
                for (int i = 0; i < table.transform.childCount; i++)
                {
                    Transform tm = table.transform.GetChild(i);
                    tm.GetComponent<UIDragScrollView>().enabled = true;
                }
            }







        }
        else if (go.name.Equals("widget"))
        {
            // The id comes from the Link set in RefreshList; the info UI receives the pair {id,
            // 0}.
            Link li = go.GetComponent<Link>();
            int id = (int)li.LinkObject;
            UIManager.OpenUI(UI_Id.UIId_RoleInfo, new int[2] { id, 0 }, 0f, 0f);


            if (UI_RoleInfo.self != null)
            {
                UI_RoleInfo.self.gameObject.GetComponent<UIPanel>().depth = sv_rank.GetComponent<UIPanel>().depth + 1;
            }

        }
        else
        {
            // The position of the clicked give button is used directly as the rankList index.
            for (int i = 0; i < btnRArr.Count; i++)
            {
                if (go == btnRArr[i])
                {
                    if (rankList[i].isHaveGive)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_348"));
                        return;
                    }
                    // At 5 or more gifts the request is refused with an alert.
                    if (giveFriendMoneyCount >= 5)
                    {
                        CPrint.printString("赠送失败");
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_462"));
                        return;
                    }

                    // A gift is already waiting for its result, so this click is ignored.
                    if (rememberRanking != null)
                    {
                        CPrint.printError("UI_RankingPanel rememberRanking=null:" + (rememberRanking == null));
                        return;
                    }

                    // Kept until UpdateGiveMoney marks the entry as given and clears them.
                    rememberRanking = rankList[i];
                    rememberBtn = go;

                    UI_Friend.SendMsg_GiveMoney(rankList[i].userId);




                    return;
                }
            }
        }


    }


    /// <summary>
    /// Has an empty body.
    /// </summary>
    public static void Click_On_UI_LbBg()
    {

    }


    /// <summary>
    /// Has an empty body.
    /// </summary>
    void Play_anim_main_big()
    {

    }

    #endregion
    /// <summary>
    /// Requests the next page when a drag of the wide list ends at an edge with dir above 0,
    /// provided no load is pending and the last page has not come back empty.
    /// </summary>
    void OnDragFinished()
    {
        if (isSendGetRankDataFinish)
            return;
        if (sv_rank.dir > 0 && sv_rank.isDragFinished)
        {
            if (sv_rank.isToTopOrBottom)
            {
                if (isloadOver)
                {
                    // Pages stop at 5: from page 4 a drag loads page 5, and no further requests
                    // follow.
                    if (curPage < 5)
                    {
                        curPage++;
                        CPrint.printString("UI_RankingPanel 当前页码：" + curPage);
                        isloadOver = false;
                        SendMsg(curPage);
                    }

                }

            }
        }


    }
    /// <summary>
    /// Same as OnDragFinished for the narrow list, except that isSendGetRankDataFinish is not
    /// checked.
    /// </summary>
    void OnDragFinished2()
    {
        if (sv_rank2.dir > 0 && sv_rank2.isDragFinished)
        {
            if (sv_rank2.isToTopOrBottom)
            {
                if (isloadOver)
                {
                    if (curPage < 5)
                    {
                        curPage++;
                        CPrint.printString("UI_RankingPanel 当前页码：" + curPage);
                        isloadOver = false;
                        SendMsg(curPage);
                    }

                }

            }
        }

    }

    /// <summary>
    /// Records a finished gift: raises the gift count and flips the give button of the matching
    /// entry to its given state. A positive id finds that entry by userId; otherwise the pending
    /// entry from OnClick is used.
    /// </summary>
    public static void UpdateGiveMoney(int id = 0)
    {
        if (self != null)
        {
            self.giveFriendMoneyCount++;

            // The entry found here at position i takes its button from btnRArr at the same
            // position.
            if (id > 0)
            {
                for (int i = 0; i < rankList.Count; i++)
                {
                    if (rankList[i].userId == id)
                    {
                        rememberRanking = rankList[i];
                        rememberBtn = self.btnRArr[i];
                        break;
                    }
                }
            }


        }

        // Nothing to mark, so the pending state is cleared and the method returns.
        if (rememberRanking == null || rememberBtn == null)
        {
            rememberRanking = null;
            rememberBtn = null;
            return;
        }

        rememberRanking.isHaveGive = true;
        GameObject bg1 = rememberBtn.transform.FindChild("spr_bg_1").gameObject;
        GameObject bg2 = rememberBtn.transform.FindChild("spr_bg_2").gameObject;

        bg1.SetActive(!rememberRanking.isHaveGive);
        bg2.SetActive(rememberRanking.isHaveGive);
        rememberRanking = null;
        rememberBtn = null;




        // Only the id 0 path sends the in-game notice.
        if (id == 0)
        {
            InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_355"));
        }
    }

    /// <summary>
    /// True from SendMsg until HandleInfoRes runs.
    /// </summary>
    static bool isSending;
    /// <summary>
    /// Sends a ranking page request unless one is already in flight; later calls are dropped until
    /// HandleInfoRes clears isSending.
    /// </summary>
    public static void SendMsg(int page)
    {
        if (CPrint.isPrint)
        {
            Debug.LogError("UI_RankingPanelSendMsg --- isSending =" + isSending + ",page=" + page);
        }
        if (isSending)
        {
            return;
        }
        sendRank log = new sendRank();

        log.page = page;

        // SendMsg(1) therefore also resets paging to the first page.
        curPage = page;

        isSending = true;
        BY_LbHttpMsgReq.HttpSendMsg(119, log, true);
    }

    /// <summary>
    /// Parses one ranking page. Page 1 replaces the list, and later pages are inserted before the
    /// placeholder. It then records the gift count and redraws the rows if the panel exists.
    /// </summary>
    public static void HandleInfoRes(byte[] pMsg)
    {
        // Cleared before parsing, so paging can resume even if parsing fails below.
        isloadOver = true;
        isSending = false;
        try
        {
            // Page 1 starts over: a list holding only the placeholder, and every row and button
            // destroyed.
            if (curPage == 1)
            {
                rankList = new List<Ranking>();
                Ranking r = new Ranking();
                r.userId = -1;
                rankList.Add(r);

                if (self != null)
                {
                    self.itemOArr = new List<GameObject>();
                    self.btnRArr = new List<GameObject>();
                    Sdk.Tools.DestroyChild(self.table.transform);
                    Sdk.Tools.DestroyChild(self.table2.transform);
                }
            }


            // An empty reply leaves page 1 reset with no rows redrawn.
            if (pMsg == null || pMsg.Length <= 0)
                return;

            // Reading starts at byte 4, after the gateway id.
            DataInputStream reader = new DataInputStream(pMsg, 4); // 跳过网关Id

            int sCount = reader.ReadInt(); //总朋友数量
            BY_GlobalData.friendCount = sCount;

            int giveFriendMoneyCount = reader.ReadInt();  // 赠送金钱次数

            Debug.LogError("totalCount =" + sCount + ",rankList.Count=" + rankList.Count);
            // 每页朋友数量
            int rowCount = reader.ReadInt();

            // An empty page undoes the page step, so the next drag asks for the same page again,
            // and stops the wide list from asking further.
            if (rowCount <= 0)
            {
                curPage--;
                isSendGetRankDataFinish = true;
            }

            // 每页最多20条数据
            if (rowCount > 20)
                rowCount = 20;

            List<Ranking> tempRankList = new List<Ranking>();
            // Each row reads: id, a 32-byte name, sex, a 256-byte head url, VIP level, level, an
            // 8-byte money value and a gift flag where 1 means given.
            for (int count = 0; count < rowCount; ++count)
            {
                Ranking r = new Ranking();

                r.userId = reader.ReadInt();
                r.userName = reader.ReadString(32);
                r.sex = reader.ReadInt();
                r.url = reader.ReadString(256);
                r.vipLv = reader.ReadInt();
                r.lv = reader.ReadInt();
                r.money = reader.ReadLong();
                r.isHaveGive = reader.ReadInt() == 1;


                // Names pass through the word filter before display.
                r.userName = MaskWordNew.MaskWork(r.userName);// 添加屏蔽显示

                // The player's own row uses the local head icon url; a failed cast or null player
                // only logs the error.
                if (r.userId == BY_GlobalData.m_iUserId)
                {
                    try
                    {
                        BY_LbPlayerNode playN = (GDUtil.myPlay as BY_LbPlayerNode);
                        r.url = playN.headIconUrl;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("UI_RankingPanel e=" + e.StackTrace);

                    }

                }
                // Keeps the placeholder last: [A, placeholder] plus B gives [A, B, placeholder].
                // The list must not be empty here, or Insert(-1) throws and the catch ends
                // parsing.
                rankList.Insert(rankList.Count - 1, r);
                tempRankList.Add(r);



            }

            // The second block holds, for every row in order, badge time, platform and QQ member
            // type.
            for (int i = 0; i < rowCount; i++)
            {
                if (i < tempRankList.Count)
                {
                    tempRankList[i].WXCenterTime = reader.ReadLong();
                    tempRankList[i].platfrom = reader.ReadInt();
                    tempRankList[i].qqMemberType = reader.ReadInt();
                    if (CPrint.isPrint)
                    {
                        Debug.Log("UI_RankingPanelplatfrom = " + tempRankList[i].platfrom + "WXCenterTime = " + tempRankList[i].WXCenterTime + ",转化：" + Tools.JaveTimeToFormat(tempRankList[i].WXCenterTime, "yyyy年MM月dd日 HH:mm") + ",qqMemberType=" +tempRankList[i].qqMemberType);
                    }
                }
            }



            // Adds a placeholder only when the list size equals the reported total, the page had
            // rows and the last entry is a real player, so two placeholders never end up side by
            // side.
            if (rankList.Count == sCount && rowCount > 0)            // 最后一页加上往右边箭头//总数与剩下的页数必须相等
            {
                if (rankList.Count > 0 && rankList[rankList.Count - 1].userId > 0)                 // 最后一个不能空
                {
                    Ranking r = new Ranking();
                    r.userId = -1;
                    rankList.Add(r);
                }

            }

            // Without a panel the parsed data stays in rankList, and ShowUI draws it later.
            if (self != null)
            {
                self.giveFriendMoneyCount = giveFriendMoneyCount;

                self.lab_clone.gameObject.SetActive(false);
                self.RefreshList();
            }
        }
        catch (Exception e)
        {
            // Any parse error is logged; entries read before it stay in the list.
            CPrint.printError("e=" + e.StackTrace);
        }


    }






    /// <summary>
    /// Has an empty body.
    /// </summary>
    public void PlayMoveAnim()
    {

    }

    /// <summary>
    /// Only activates the panel.
    /// </summary>
    public void SetUIShowAndDelayEnabledAnim()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Has an empty body.
    /// </summary>
    public void SetAnimEnabled()
    {

    }

    /// <summary>
    /// Has an empty body, so the call in ShowUI has no effect.
    /// </summary>
    void LabReadMoreFormLib()
    {

    }
}
}
