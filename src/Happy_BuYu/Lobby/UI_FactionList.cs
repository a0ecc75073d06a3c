/*
 * Runs the lobby club browser. It lists clubs page by page, searches by numeric ID or by name,
 * shows the selected club's admin details, and sends apply or direct-join requests. ShowUI parks
 * any existing rows and requests a page. The static MsgResultDo parses each server reply into
 * Faction objects and hands them to AddClubList on the static self instance. AddClubList reuses
 * parked rows or clones the template, links each row to its club, auto-selects the first row and
 * requests that club's details. A name search moves the normal rows into a hidden holder, and they
 * come back once the search box is emptied. Every list and apply reply goes through self, and
 * Awake sets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;
using Sdk;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
namespace Happy_BuYu.Lobby {
	public class UI_FactionList:BY_BasePanel {  
        private const string TAG = "UI_FactionList ";
		private const string pfbName = "UI_FactionList";
        /// <summary>
        /// Set in Awake and cleared in DestroyUI. MsgResultDo dereferences it for list, search and
        /// apply replies without a null check. Only the direct-join branch checks it for null.
        /// </summary>
        public static UI_FactionList self = null;
        public static UI_Faction factionInfo;//俱乐部信息界面
        public UIButton btn_close;
        public UIButton btn_creat;
        public UIButton btn_search;
        public UIScrollView scrollView;//滑动区
        public UITable table;//底部滑动容器
        public UISprite clone_ClubItem;//俱乐部矩形框
        public UIInput searchInput;//搜索俱乐部Id
        public UILabel lab_Tishi;//提示信息
        public UIButton btn_apply;
        public UILabel lab_AdminName;//管理名
        public UILabel lab_Notice;
        public UITexture head_tex;
        public UISprite spr_Adminsex;
        public UILabel lab_AdminVip;
        public UIButton btn_change;
        public UILabel lab_HaveApply;
        private Transform tempTm_ClubList;
        /// <summary>
        /// Pool of normal-list rows parked under the inactive tempTm_ClubList holder. AddClubList
        /// with type 0 takes rows from the end of it before cloning new ones.
        /// </summary>
        private List<GameObject> tempList_ClubList = new List<GameObject> ();
        public Faction obj_Club;//存储俱乐部信息
        private Transform tempTm_SearchList;
        /// <summary>
        /// Pool of search-result rows parked under tempTm_SearchList. AddClubList with type 1
        /// reuses these.
        /// </summary>
        private List<GameObject> tempList_SearchList = new List<GameObject> ();
        /// <summary>
        /// The row that currently shows spr_select. Clicking a row dereferences it, so it must
        /// already point at a row, which AddClubList and ExitShowSearchListState set when they
        /// select the first row.
        /// </summary>
        private GameObject go_Club;//显示当前根据get信息的Club
        private Link link_ApplyClubItem;
        public UIButton btn_mask;
        public UISprite spr_AdminVip;
        public UISprite spr_Name;
        public UISprite spr_Member;
        public UISprite spr_Lv;
        public UISprite spr_Week;
        public UISprite spr_top;
        public UILabel lab_Title;
        public UISprite spr_Apply;//申请加入按钮
        public UISprite spr_Creat;
        public UISprite spr_Change;
        public UISprite spr_AdminBg;
        public UISprite head_sprBg;
        /// <summary>
        /// Only ever assigned 10 in this class, so every list request, including the change-batch
        /// button, sends page 10.
        /// </summary>
        private int curPage = 10;//当前页数
        public bool isShowSearchListState;//是否显示搜索列表状态
        public bool isGetClubInfo;//是否已收到请求的俱乐部信息
        private int checkId = 0;//用于查看个人信息比对
        /// <summary>
        /// While search results fill the table, this holds the normal-list rows so
        /// ExitShowSearchListState can put them back.
        /// </summary>
        private List<GameObject> tempList2_ClubList = new List<GameObject> ();//用于搜索时保存clubList的item 数组
        /// <summary>
        /// Last club whose details were requested. A repeated click on the same club moves the
        /// highlight but sends no new request.
        /// </summary>
        private int id_CheckClub;//当前请求get信息的俱乐部ID
        /// <summary>
        /// While true, OnClick ignores every click. ShowUI resets it to false.
        /// </summary>
        public static bool isSending;
        private Transform tm_top_btn_close;
        private Transform tm_tex_bg;
		
		
	/// <summary>
	/// Hides the template row and both holders, so parked rows are invisible without being
	/// destroyed. Also localises sprites and labels and places the close button for the device
	/// layout.
	/// </summary>
	public override void Awake () {
            self = this;
            base.Awake ();
            clone_ClubItem.gameObject.SetActive(false);
            //添加搜索输入框事件
            searchInput.onSubmit.Add (new EventDelegate (this.OnSubmit));
            // OnSubmit is bound to onChange as well as onSubmit, so deleting the last character of
            // a search immediately restores the normal list.
            searchInput.onChange.Add (new EventDelegate (this.OnSubmit));
            tempTm_ClubList = transform.Find ("tempTm_ClubList");
            tempTm_ClubList.gameObject.SetActive (false);
            tempTm_SearchList = transform.Find ("tempTm_SearchList");
            tempTm_SearchList.gameObject.SetActive (false);
            //设置提示性信息
            spr_AdminBg.transform.FindChild ("Label").GetComponent<UILabel> ().text = TextLib.GetText ("alert_489");
            GameTools.SetPicUISprite(btn_creat.transform.FindChild("spr_Creat").GetComponent<UISprite>(),"by_jlb_btn_cj",true);
            GameTools.SetPicUISprite(btn_change.transform.FindChild("spr_Change").GetComponent<UISprite>(),"by_jlb_btn_hyp",true);
            searchInput.transform.FindChild ("Label").GetComponent<UILabel> ().text = TextLib.GetText ("alert_408");
            
            GameTools.SetPicUISprite(spr_Name,"by_jlb_xm_mc",true);
            GameTools.SetPicUISprite(spr_Lv,"by_jlb_xm_dj",true);
            GameTools.SetPicUISprite(spr_Member,"by_jlb_xm_cy",true);
            GameTools.SetPicUISprite(spr_Week,"by_jlb_xm_jrhy",true);
            GameTools.SetPicUISprite(spr_top,"by_jlb_title_tj",true);
            GameTools.SetPicUISprite(spr_Apply,"by_jlb_btn_sqjr",true);
            GameTools.SetPicUISprite(spr_Creat,"by_jlb_btn_cj",true);
            GameTools.SetPicUISprite(spr_Change,"by_jlb_btn_hyp",true);
            lab_Title.text = TextLib.GetText("alert_493");
            // On iPad the close button and background are repositioned and scaled. Otherwise the
            // close button is placed at the right edge.
            if(GlobalVO.BY_GlobalData.isIPad){
                Transform tm_Bg = this.transform.parent;
                tm_top_btn_close = btn_close.transform;
                tm_tex_bg = this.transform.FindChild("Texture");
                GameTools.SetIPadPosY(tm_top_btn_close,0);
                GameTools.SetIPadScaleY(tm_tex_bg);
            }else{
                GameTools.SetRightCloseBtnPos(this.transform,btn_close,0);
            }
        }
		public override void Start () {
            base.Start ();
           
		}
		/// <summary>
		/// Routes clicks by comparing the clicked object with each button. Club rows are recognised
		/// by the "ClubItem_" name prefix that AddClubList gives them.
		/// </summary>
		protected override void OnClick (GameObject go) {
            CPrint.printString("UI_FactionList OnClick() go=" + go.name+ ",isSending=" + isSending);
            if (isSending) {
                return;
            }
            //按事件分类
            #region 界面关闭
            if (go == btn_close.gameObject) {//====================关闭
                PlayUIOpenVClose(1, "Close");
            #endregion 

            }else if(go == btn_creat.gameObject) {//===================创建俱乐部
                 UIManager.OpenUI ("178", null); //UI_FactionCreat
            #region 搜索俱乐部或者Id
            } else if (go == btn_search.gameObject) {//=====================搜索按钮
                // An empty search shows an alert and sends nothing.
                if(string.IsNullOrEmpty(searchInput.value)){
                    BY_AlertPanel.m_instance.Display (TextLib.GetText ("alert_375"), null, null, false);
                    return;
                }
                CPrint.printString ("UI_FactionList searchInfo = " + searchInput.value);
                string str_Aft = searchInput.value;


                // An all-digit entry is treated as a club ID. An ID that fails
                // IsSameServerPlatform ends the click with no request and no message. Otherwise
                // the ID is converted by GetRemoveFirstTwoIdStr before parsing, matching the
                // display form built with GetIdAndServerPlatformNoStr.
                if (Sdk.Tools.checkAllNumber(str_Aft)) {
                    isGetClubInfo = false;
                    if (BY_GlobalData.IsSameServerPlatform(str_Aft)) {
                        str_Aft = BY_GlobalData.GetRemoveFirstTwoIdStr(str_Aft);
                    }else{
                        return;
                    }
                    CPrint.printString("str_Aft =" + int.Parse(str_Aft));
                    // An ID search uses the same detail request as selecting a row, not
                    // SendMsg_SearchClub.
                    UI_Faction.SenMsg_Search (int.Parse (str_Aft));
                } else {//按名字搜索
                    SendMsg_SearchClub (str_Aft);
                }
             
            } else if (go == btn_apply.gameObject) {//=================申请加入
                CPrint.printString("obj_Club.joinType = "+obj_Club.joinType);
                // joinType 3 and above sends the direct-join request (151), and lower values send
                // an ordinary application (134). For example, joinType 4 joins directly and
                // joinType 2 applies.
                if (obj_Club.joinType >= 3) {
                    SendMsg_DirectApply (obj_Club.id);
                } else {
                    SendMsg_Apply (obj_Club.id);
                }
            } else if (go.name.Contains ("ClubItem_")) {////====================点击俱乐部列表项

                // This local shadows the field of the same name. The field itself is never
                // assigned here.
                Link link_ApplyClubItem = go.transform.GetComponent<Link> ();
                if (link_ApplyClubItem == null) {
                    return;
                }
                object data = link_ApplyClubItem.LinkObject;
                if (data == null) {
                    return;
                }
                isGetClubInfo = true;//不管点击了几次俱乐部，只要点击了就将该条设为true
                Faction f = (Faction)data;
                obj_Club = f;
                // Clears the highlight on the previously selected row before marking the clicked
                // one.
                go_Club.transform.FindChild ("spr_select").gameObject.SetActive (false);
                go.transform.FindChild ("spr_select").gameObject.SetActive (true);
                go_Club = go;
                CPrint.printString("clubID = "+f.id);
                // Same club as the last request, so no request is re-sent.
                if (f.id == id_CheckClub) {
                    return;
                }
                id_CheckClub = f.id;
                UI_Faction.SenMsg_Search (f.id);
            } else if (go == btn_change.gameObject) {//==========查看更多
                // Shows a mask over the button for 10 seconds, and clicking the mask only shows an
                // alert. HideBtn removes it through Invoke.
                btn_mask.gameObject.SetActive(true);
                Invoke("HideBtn",10.0f);
                // Parks the current rows first, so the reply fills an empty table.
                BackupClubItem ();
                SendMsg_GetClubList (curPage);//下一页暂为10
            } else if(go == btn_mask.gameObject){

                 BY_AlertPanel.m_instance.Display (TextLib.GetText ("alert_356"), null, null, false);
            } else if (go == head_tex.gameObject) {
                // Opens the role-info panel for the admin whose ID ShowClubInfo stored in checkId.
                int[] tmpP = new int[]{checkId,0};
                UIManager.OpenUI(UI_Id.UIId_RoleInfo , tmpP);


            }
            #endregion    // end of region /  按点击分类
		}
        void HideBtn(){
            btn_mask.gameObject.SetActive(false);
        }
        public override void HideUI () {
            base.HideUI ();
        }

        public override void DestroyUI () {
            base.DestroyUI ();
            self = null;
        }

        /// <summary>
        /// Clears isShowSearchListState before emptying the input. The resulting onChange call to
        /// OnSubmit then returns early instead of restoring rows that BackupClubItem has just
        /// parked.
        /// </summary>
        public void Close () {//关闭查看更多界面
            ExitClubUI ();
            BY_AlertPanel.m_instance.isInClubUI = false;
            curPage = 10;
            BackupClubItem ();
            isShowSearchListState = false;//不显示搜索列表
            searchInput.value = string.Empty;//清空输入框
            HideUI ();
        }

        /// <summary>
        /// Restores the lobby panels that ShowUI hid. If no mode was selected, it falls back to the
        /// copy-map mode before returning to mode selection.
        /// </summary>
        public void ExitClubUI(){
            UI_Lb_Bottom.self.ShowUI (null);
            UI_ModeSelect.self.ShowUI (null);
            UI_LbBg.self.gameObject.SetActive (true);     
            if (UI_ModeSelect.index_ModeSelected == UI_ModeSelect.ModeIndex.None) {
                UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_CopyMap;
            }
            UI_ModeSelect.BackToModeSelect ();   
            UI_Lb_Top.self.ShowUI (null);
            if (UI_RankingPanel.self != null) {
                UI_RankingPanel.self.gameObject.SetActive (true);
            }
            if (UI_Friend.self != null) {//当从好友界面进入该界面时退出则退出该界面
                UI_Friend.self.Close ();
            }
        }

       
        /// <summary>
        /// Resets the click lock and page, hides the hint, parks old rows and requests the first
        /// list. It then hides the other lobby panels behind this one.
        /// </summary>
        public override void ShowUI (System.Object objEx) {
            base.ShowUI (objEx);
            Debug.LogError("UI_Lb_Bottom2.applyClubIdArr = "+BY_GlobalData.applyClubIdArrStr);
            isSending = false;
            curPage = 10;
            LabReadMoreFormLib();
            lab_Tishi.gameObject.SetActive (false);
            BackupClubItem ();
            SendMsg_GetClubList (curPage);//10 一次申请都没有（主要是帮推销）        
            BY_AlertPanel.m_instance.isInClubUI = true;//进入俱乐部界面       
            
            PlayUIOpenVClose(0,null); 
            UI_RunningPackLlight.self.gameObject.SetActive (false);
            UI_LbBg.self.gameObject.SetActive (false);           
            if (UI_Bag.self != null) {
                UI_Bag.self.HideUI ();
            }
            UI_ModeSelect.self.HideUI ();
            if (UI_RankingPanel.self != null) {
                UI_RankingPanel.self.HideUI ();
            }
            if (BY_LbIslandPanel.instance !=null) {
                BY_LbIslandPanel.instance.m_goIsland.gameObject.SetActive(false);
            }
        }
        private void LabReadMoreFormLib()
        {
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }
        }
        /// <summary>
        /// Fills the admin panel for a club and decides whether the apply button shows. A club
        /// already applied to, or one the player does not qualify for, shows lab_HaveApply instead
        /// of the button.
        /// </summary>
        public void ShowClubInfo (Faction club) {//显示selected俱乐部对应信息      
            CPrint.printString ("显示俱乐部信息");
            if (club == null) {
                CPrint.printString ("俱乐部为空");
                return;
            }
            FriendManage.DownloadFriendHead (club.adminHeadUrl, null, head_tex);

            lab_AdminName.text = club.name_Admin;

            if (string.IsNullOrEmpty (club.inNote)) {
                lab_Notice.text = TextLib.GetText ("alert_717");
            } else {
                lab_Notice.text = club.inNote;
            }
            if (club.adminsex == 1) {
                PicLib.SetUISpriteByNum (spr_Adminsex, "by_lobby_rank_female", true);
            } else {
                PicLib.SetUISpriteByNum (spr_Adminsex, "by_lobby_rank_male", true);
            }
            if (club.adminvip == 0) {
                spr_AdminVip.gameObject.SetActive (false);
            } else {
                spr_AdminVip.gameObject.SetActive (true);
                lab_AdminVip.text = club.adminvip.ToString ();
            }
            checkId = club.id_Admin;
            if (!string.IsNullOrEmpty (BY_GlobalData.applyClubIdArrStr)) {
                // Commas are added around both the list and the ID so only whole IDs match. With
                // "12,345" and ID 34, the text ",12,345," does not contain ",34,".
                if (("," + BY_GlobalData.applyClubIdArrStr + ",").Contains ("," + club.id.ToString () + ",")) {
                    btn_apply.gameObject.SetActive (false);
                    lab_HaveApply.text = TextLib.GetText ("alert_545");
                    lab_HaveApply.gameObject.SetActive (true);
                    return;
                }
            }
            BY_LbPlayerNode tmP = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            // joinType 1 or 4 checks the player's BuYu level against lvlimit, and 2 or 5 checks
            // the gun bet value against it. Other join types skip both checks.
            if (club.joinType == 1 || club.joinType == 4) {
                if (tmP.m_iBuYuLevel < club.lvlimit) {
                    lab_HaveApply.text = TextLib.GetText ("alert_527", new object[] {
                        club.lvlimit
                    });
                    lab_HaveApply.gameObject.SetActive (true);
                    btn_apply.gameObject.SetActive (false);
                    return;
                }
            } 
            if (club.joinType == 2 || club.joinType == 5) {
                if (tmP.m_iGunBetValue < club.lvlimit) {
                    lab_HaveApply.text = TextLib.GetText ("alert_528", new object[] {
                        club.lvlimit
                    });
                    lab_HaveApply.gameObject.SetActive (true);
                    btn_apply.gameObject.SetActive (false);
                    return;
                }
            }

            // Reached only when the club is not applied to and no limit blocks the player, so the
            // apply button is shown.
            lab_HaveApply.text = TextLib.GetText ("alert_545");
            btn_apply.gameObject.SetActive (true);
            lab_HaveApply.gameObject.SetActive (false);           
        }
        /// <summary>
        /// Toggles the admin detail widgets together. It is used to hide them when a list or search
        /// comes back empty.
        /// </summary>
        public void showInfo(bool isShow){
            head_sprBg.gameObject.SetActive(isShow);
            lab_AdminName.gameObject.SetActive(isShow);
            lab_Notice.gameObject.SetActive(isShow);
            spr_AdminBg.gameObject.SetActive(isShow);
            spr_Adminsex.gameObject.SetActive(isShow);
        }
        /// <summary>
        /// An empty result in normal mode shows the "no clubs" hint and hides the detail panel. In
        /// search mode it changes nothing, so the table keeps its current rows.
        /// </summary>
        public void AddClubList (int type, List<Faction> clubList, int page) {//type==0为正常显示列表，type==1为搜索列表，page为请求的信息页数
            //当搜索俱乐部成功后再发送get信息
            if (clubList == null || clubList.Count <= 0) {
                if (!isShowSearchListState) {//当为显示状态：即搜索状态时进入则不作处理
                lab_Tishi.text = TextLib.GetText ("alert_378");
                lab_Tishi.gameObject.SetActive (true);
                showInfo(false);
                lab_HaveApply.gameObject.SetActive(false);
                btn_apply.gameObject.SetActive (false);
                }
                return;
            }
            showInfo(true);
            lab_Tishi.gameObject.SetActive (false);
            
            for (int i = 0; i < clubList.Count; i++) {
                Faction club = clubList [i];
                if (club == null) {
                    continue;
                }
                GameObject copy_ClubItem = null;
                // Rows come from the pool matching the type. When that pool is empty, a new row is
                // cloned from the hidden template under the table.
                if (type == 0 && tempList_ClubList.Count > 0) {
                    copy_ClubItem = tempList_ClubList[tempList_ClubList.Count - 1];

                    tempList_ClubList.RemoveAt (tempList_ClubList.Count - 1);
                    copy_ClubItem.transform.parent = table.transform;
                } else if (type == 1 && tempList_SearchList.Count > 0) {
                    copy_ClubItem = tempList_SearchList[tempList_SearchList.Count - 1];
                    tempList_SearchList.RemoveAt (tempList_SearchList.Count - 1);
                    copy_ClubItem.transform.parent = table.transform;
                }
                if (copy_ClubItem == null) {
                    copy_ClubItem = Sdk.Tools.Instantiate (clone_ClubItem.gameObject, table.transform, Vector3.zero, Vector3.one);
                }
                // The name joins page and index as text, so page 10 and index 3 give "103". That
                // is converted to a number and passed to addPrefix with "0" and 4. The "ClubItem_"
                // prefix is what OnClick keys on.
                copy_ClubItem.name = "ClubItem_" + Sdk.Tools.addPrefix (Sdk.Tools.str2int ((page + string.Empty + i)), "0", 4);
                
                Transform tm_ClubItem = copy_ClubItem.transform;
                
                AddClick(copy_ClubItem);
                //设置旗帜
                UISprite spr_flag = tm_ClubItem.FindChild ("spr_flag").GetComponent<UISprite> ();
                // A missing flag number is changed to 1 on the Faction itself before the flag icon
                // is looked up.
                if (club.num_Flag <= 0) {
                    club.num_Flag = 1;
                }
                FactionFlagData flagData = FactionData.GetFactionFlagByNum (club.num_Flag);
                if(flagData!=null){
                    PicLib.SetUISpriteByNum (spr_flag, flagData.icon_flag);
                }
                //设置等级
                UILabel lab_lv = tm_ClubItem.FindChild ("lab_lv").GetComponent<UILabel> ();
                lab_lv.text = club.lv.ToString ();
                //设置名字
                UILabel lab_name = tm_ClubItem.FindChild ("lab_name").GetComponent<UILabel> ();
                lab_name.text = club.name_Club;
                GameTools.SetLabText_LimitW(lab_name,140f,100f);

                //设置总人数
                UILabel lab_membernum = tm_ClubItem.FindChild ("lab_membernum").GetComponent<UILabel> ();
                lab_membernum.text = club.memberCount+"/"+club.maxCount;
                //设置名次
                UISprite spr_Rank = tm_ClubItem.FindChild ("spr_rank").GetComponent<UISprite> ();
                UILabel lab_Rank = tm_ClubItem.FindChild ("spr_rank/lab_Rank").GetComponent<UILabel> ();
                // The rank badge is always hidden in this list.
                lab_Rank.gameObject.SetActive (false);
                spr_Rank.gameObject.SetActive (false);
                //设置Id
                UILabel lab_ID = tm_ClubItem.FindChild ("lab_ID").GetComponent<UILabel> ();
                lab_ID.text = TextLib.GetText ("alert_573") + BY_GlobalData.GetIdAndServerPlatformNoStr ( club.id.ToString ());
                //设置贡献值
                UILabel lab_Contribute = tm_ClubItem.FindChild ("lab_Contribute").GetComponent<UILabel> ();
                lab_Contribute.text = club.todayLiveness.ToString ();
                UISprite spr_haveApply = tm_ClubItem.FindChild ("spr_haveApply").GetComponent<UISprite> ();
                UISprite spr_select = tm_ClubItem.FindChild ("spr_select").GetComponent<UISprite> ();
                spr_select.gameObject.SetActive (false);
                
                // Pooled rows keep their Link component, so it is only added on first use.
                // LinkObject is then pointed at this club.
                Link link_ClubItem = copy_ClubItem.GetComponent<Link> ();
                if (link_ClubItem == null) {
                    link_ClubItem = copy_ClubItem.AddComponent<Link> ();
                }
                link_ClubItem.LinkObject = club;
                // The first row is auto-selected, and its details are requested immediately.
                if (i == 0) {
                    isGetClubInfo = true;
                    spr_select.gameObject.SetActive (true);
                    id_CheckClub = club.id;
                    UI_Faction.SenMsg_Search (club.id);
                    go_Club = copy_ClubItem;
                }
                copy_ClubItem.SetActive (true);
            }
            // Re-lays the table, springs the scroll view back to its start offset, and updates
            // scrolling for the new row count.
            table.repositionNow = true;
            SpringPanel.Begin (scrollView.gameObject, new Vector3 (-74, 0, 0), 100);
            GameTools.SetUIScrollViewScroll(scrollView,table.transform,4);
        }
        /// <summary>
        /// Called before AddClubList with type 1. It moves every row currently in the table into
        /// tempList2_ClubList and under the hidden list holder, keeping them out of the pool.
        /// </summary>
        public void EnterShowSearchListState () {
            isShowSearchListState = true;
            for (int i = 0; i < table.transform.childCount; i++) {
                Transform tm_ClubItem = table.transform.GetChild (i);
                tempList2_ClubList.Add (tm_ClubItem.gameObject);
            }
            for (int i = 0; i < tempList2_ClubList.Count; i++) {
                tempList2_ClubList[i].transform.parent = tempTm_ClubList;
            }
        }
        /// <summary>
        /// BackupClubItem in search mode parks the search rows and also adds the saved list rows to
        /// the list pool. They are then removed from that pool and returned to the table, with
        /// highlights cleared.
        /// </summary>
        void ExitShowSearchListState () {
            BackupClubItem ();
            isShowSearchListState = false;
            int isArrLength = tempList2_ClubList.Count;
            for (int i = 0; i < tempList2_ClubList.Count; i++) {
                // Without this Remove, a later AddClubList could take a row from the pool that is
                // already showing in the table.
                tempList_ClubList.Remove (tempList2_ClubList[i]);
                tempList2_ClubList[i].transform.parent = table.transform;
                tempList2_ClubList[i].transform.FindChild ("spr_select").gameObject.SetActive (false);
            }
            tempList2_ClubList.Clear ();
            // When rows were restored, the first one is selected again and its details requested,
            // just as AddClubList does.
            if (table.transform.childCount == 0) {
                lab_Tishi.text =  TextLib.GetText ("alert_378");
                lab_Tishi.gameObject.SetActive (true);
            } else {
                lab_Tishi.gameObject.SetActive (false);
                for (int i = 0; i < table.transform.childCount; i++) {
                    if (i == 0) {
                        isGetClubInfo = true;
                        Link link_ApplyClubItem = table.transform.GetChild (0).transform.GetComponent<Link> ();                       
                        object data = link_ApplyClubItem.LinkObject;
                        Faction f = (Faction)data;
                        id_CheckClub = f.id;
                        UI_Faction.SenMsg_Search (f.id);
                        go_Club = table.transform.GetChild (i).gameObject;
                        table.transform.GetChild (0).transform.FindChild ("spr_select").gameObject.SetActive (true);
                    } else {
                        table.transform.GetChild (i).transform.FindChild ("spr_select").gameObject.SetActive (false);
                    }
                }
            }
            table.repositionNow = true;
            GameTools.SetUIScrollViewScroll(scrollView,table.transform,4);
        }

        /// <summary>
        /// Runs on every edit and on submit. It only acts in search mode, and only restores the
        /// normal list once the box is empty.
        /// </summary>
        void OnSubmit () {//输入完毕时调用
            if(!isShowSearchListState){
                return;
            }
                CPrint.printError ("UI_FactionList OnSubmit()");
                if (string.IsNullOrEmpty (searchInput.value)) {
                    ExitShowSearchListState();
                }
        }
        /// <summary>
        /// Only logs when a downward drag ends at the bottom. No further page is requested here.
        /// </summary>
        void OnDragFinished(){//滑动到底时发送请求
            if (((scrollView.dir > 0) && scrollView.isDragFinished)//向下并且滚动结束
                && scrollView.isToTopOrBottom  ) {//在 底部
                CPrint.printError ("UI_FactionList 向下到底了");
            }
        }
        
        /// <summary>
        /// Moves every table row into the pool that matches the current mode. In search mode it
        /// also returns the saved list rows to the list pool under their holder.
        /// </summary>
        private void BackupClubItem () {
            if (isShowSearchListState) {
                for (int i = 0; i < table.transform.childCount; i++) {
                    Transform tm_ClubItem= table.transform.GetChild (i);
                    tempList_SearchList.Add (tm_ClubItem.gameObject);
                }
                for (int i = 0; i < tempList_SearchList.Count; i++) {
                    tempList_SearchList[i].transform.parent = tempTm_SearchList;
                }
                for (int i = 0; i < tempList2_ClubList.Count; i++) {
                    tempList2_ClubList[i].transform.parent = tempTm_ClubList;
                    tempList_ClubList.Add(tempList2_ClubList[i]);
                }
            } else {
                for (int i = 0; i < table.transform.childCount; i++) {
                    Transform tm_ClubItem = table.transform.GetChild (i);
                    tempList_ClubList.Add (tm_ClubItem.gameObject);
                }
                for (int i = 0; i < tempList_ClubList.Count; i++) {
                    tempList_ClubList[i].transform.parent = tempTm_ClubList;
                }
            }
        }


      
        #region event消息发送
        #region 消息发送体
        /// <summary>
        /// Sequential layout keeps the fields in declared order, which is the order the message
        /// header and page are serialised in.
        /// </summary>
        [StructLayout (LayoutKind.Sequential)]
        class MsgSend_GetClubList {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef ();
            public int page;
        }
        #endregion // end of region 消息体
        private void SendMsg_GetClubList (int page) {
            CPrint.printString ("UI_FactionList SendMsg_GetClubList() page=" + page);
            MsgSend_GetClubList msg = new MsgSend_GetClubList ();
            msg.page = page;
            BY_LbHttpMsgReq.HttpSendMsg((short)MsgHttpType.ClubList_147, msg, true);    
        }

        private void SendMsg_Apply (int clubId) {
            CPrint.printString ("UI_FactionList SendMsg_Apply() clubId=" + clubId);
            MsgSend_SendApply msg = new MsgSend_SendApply ();
            msg.clubId = clubId;
             BY_LbHttpMsgReq.HttpSendMsg ((short)MsgHttpType.ClubApply_134, msg, true);    
        }
        /// <summary>
        /// Static, so it can be called without an open panel. Its reply is handled in MsgResultDo
        /// by type 151.
        /// </summary>
        public static void SendMsg_DirectApply (int clubId) {
            CPrint.printString ("UI_FactionList SendMsg_Apply() clubId=" + clubId);
            MsgSend_SendApply msg = new MsgSend_SendApply ();
            msg.clubId = clubId;
            BY_LbHttpMsgReq.HttpSendMsg ((short)MsgHttpType.DirectApplySuccess_151, msg, true);     
        }

        private void SendMsg_SearchClub (string clubName) {
            CPrint.printString ("UI_FactionList SendMsg_SearchClub() clubName=" + clubName);
            MsgSend_SearchClub msg = new MsgSend_SearchClub ();
            msg.clubName = clubName;
            BY_LbHttpMsgReq.HttpSendMsg ((short)MsgHttpType.ClubSearch_140, msg, true);
        }
        #endregion	// end of region event
        #region event消息传回
        #region 消息传回体

	    /// <summary>
	    /// Reply header for list and search. clubCount records follow it directly.
	    /// </summary>
	    [StructLayout (LayoutKind.Sequential)]
		class MsgResult_GetClubList {
		    public int result;
		    public int clubCount;
		}

        /// <summary>
        /// One fixed-size club record in list and search replies. The name is marked as a 64-length
        /// field, so every record has the same size.
        /// </summary>
        [StructLayout (LayoutKind.Sequential)]
        public class MsgResult_ClubInfo {             
		    public int clubId;
		    [MyAttribute (64)]   
		    public string clubName;
		    public int clubLv;
            public int memberCount;
		    public int todayContribution;
		    public int flagNum;
            public int maxCount;
            public void Print () {
                CPrint.printString ("UI_FactionList 俱乐部信息 clubID="+clubId+",clubName="+clubName+",clubLv="+clubLv +",memberNum="+memberCount+",dayContribution="
                +todayContribution+",flagNum="+flagNum);
            }
		}


        [StructLayout (LayoutKind.Sequential)]
        class MsgSend_SendApply {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef ();
            public int clubId;
        }

        [StructLayout (LayoutKind.Sequential)]
        public class MsgResult_SendApply {
            public int result;
        }
        
        [StructLayout (LayoutKind.Sequential)]
        class MsgSend_SearchClub {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef ();
            [MyAttribute (64)]
            public string clubName;
        }

        #endregion //end of region　消息结构体
        /// <summary>
        /// Parses HTTP replies for list, search, apply and direct join. Empty or null payloads are
        /// logged and dropped.
        /// </summary>
        public static void MsgResultDo (int msgType, byte[] pMsg) {
            if (pMsg == null || pMsg.Length <= 0) {
                CPrint.printWarning ("UI_FactionList pMsg=" + pMsg);
                return;
            }

            if (msgType == (int)MsgHttpType.ClubList_147 || msgType == (int)MsgHttpType.ClubSearch_140) {
                int offset = 0;
                MsgResult_GetClubList msg_GetClubList = PokerUtil.XConvert.ToObject<MsgResult_GetClubList> (pMsg,ref offset);
                CPrint.printString ("UI_FactionList msgType=" + msgType + ",result=" + msg_GetClubList.result + ",clubCount=" + msg_GetClubList.clubCount);
                // Any nonzero result ends handling without touching the panel.
                if (msg_GetClubList.result != 0) {//失败时
                    return;
                }
                // A zero count on a search shows a tip and hides the details. Processing continues
                // with an empty list, and AddClubList then returns early because search mode is
                // already on. A zero count on the normal list reaches AddClubList, which shows the
                // "no clubs" hint.
                if (msg_GetClubList.clubCount == 0) {//若数量为0
                    if (msgType == (int)MsgHttpType.ClubSearch_140) {
                        BY_LbTipsPanel.self.DisplayMainTips (TextLib.GetText ("alert_365"));
                        //否则当搜索俱乐部里没有才提示无俱乐部信息
                         self .showInfo(false);
                         self.btn_apply.gameObject.SetActive(false);
                        self.lab_HaveApply.gameObject.SetActive(false);
                    }
                }
                int size = PokerUtil.XConvert.GetObjectSize<MsgResult_GetClubList>();
                int size_Club = PokerUtil.XConvert.GetObjectSize<MsgResult_ClubInfo>();
                // Each record is read at header size plus i times the record size. The offset is
                // reset from offset_Club every iteration instead of relying on how far ToObject
                // advanced.
                int offset_Club = size;
                offset = offset_Club;
                List<Faction> clubList = new List<Faction> ();
                for (int i = 0; i < msg_GetClubList.clubCount; i++) {

                    MsgResult_ClubInfo clubInfo = PokerUtil.XConvert.ToObject<MsgResult_ClubInfo> (pMsg,ref offset);
                    clubInfo.Print();
                    Faction club = new Faction ();
                    club.id = clubInfo.clubId;
                   
                    club.name_Club = clubInfo.clubName;
                    club.lv = clubInfo.clubLv;
                    club.memberCount = clubInfo.memberCount;
                    club.todayLiveness = clubInfo.todayContribution;
                    club.num_Flag = clubInfo.flagNum;
                    club.maxCount = clubInfo.maxCount;
                    clubList.Add (club);
                    offset_Club += size_Club;
                    offset = offset_Club;
                }
                // List replies fill the normal table with the current page. Search replies first
                // move the normal rows aside, then fill the table as search results.
                if (msgType == (int)MsgHttpType.ClubList_147) {
                    self.AddClubList (0, clubList, self.curPage);
                } else if (msgType == (int)MsgHttpType.ClubSearch_140) {
                    self.EnterShowSearchListState();
                    self.AddClubList (1, clubList, 0);
                }

            } else if (msgType == (int)MsgHttpType.ClubApply_134 ) {
                
                int offset = 0;
                MsgResult_SendApply msg_SendApply = PokerUtil.XConvert.ToObject<MsgResult_SendApply> (pMsg,ref offset);
                CPrint.printString ("UI_FactionList msgType=" + msgType + ",result=" + msg_SendApply.result);
                if (msg_SendApply.result != 0) {//当申请失败
                    return;
                }
                self.lab_HaveApply.text = TextLib.GetText ("alert_545");
                self.btn_apply.gameObject.SetActive (false);
                self.lab_HaveApply.gameObject.SetActive (true);
                // Appends the club ID to the comma-separated applied list that ShowClubInfo
                // checks. A leading comma on an empty list still matches, because ShowClubInfo
                // wraps the list in commas.
                BY_GlobalData.applyClubIdArrStr = BY_GlobalData.applyClubIdArrStr + "," + self.obj_Club.id;
            } else if (msgType == (int)MsgHttpType.DirectApplySuccess_151 ) {
                  
                // With the panel open, it closes the panel, records the join and its server time,
                // and opens panel 174 with this club's ID. Otherwise it reopens 174 with the club
                // ID that panel already holds.
                if (self != null) {
                    self.Close ();
                    BY_GlobalData.isAddClub = true;
                    BY_GlobalData.joinClubTime = BY_GlobalData.GetServerTime();
                    //俱乐部Id , 今日贡献值 , 开启状态1显示加入俱乐部界面，定时奖励时间，上次定时奖励时间
                    int[] arr = new int[] {self.obj_Club.id,BY_GlobalData.todayContribution,0,0};
                    UIManager.OpenUI ("174" ,arr);//174 UI_RunningPackLlight
                    
                } else if(UI_RunningPackLlight.self!=null){
                    //俱乐部Id , 今日贡献值 , 开启状态1显示加入俱乐部界面，定时奖励时间，上次定时奖励时间
                    int[] arr = new int[] {UI_RunningPackLlight.self.curClubId,BY_GlobalData.todayContribution,0,0};
                    UIManager.OpenUI ("174", arr);
                }
                // The success alert and task progress run in both branches, even when neither
                // panel exists.
                BY_AlertPanel.m_instance.Display ("加入俱乐部成功！", null, null, false);
                //添加任务进度--加入属于自己的俱乐部
                Task.AddTaskTimes(Task.T_NA_JoinFation, 1);
            }
           
        }
        #endregion //  end of region  event消息传回

    }

	
}
