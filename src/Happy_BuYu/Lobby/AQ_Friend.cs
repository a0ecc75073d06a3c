/*
 * Runs the aquarium's friend panel. It shows either the player's friends or the records of visits
 * to the player's tank, and it loads the tank of whichever row is chosen. During guide step 3 an
 * NPC row is put in front of the friends. Choosing a row copies that entry into the static
 * sendFriend. For an NPC the fish and furniture are built locally; for a friend, HTTP requests are
 * sent and their handlers parse the binary replies into the static fishTankList, funitureTankList
 * and curSceneNum. While a night effect is still running, the handlers leave the tank update to
 * NightEffectFinished, which reads those statics.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using Sdk;
using Happy_BuYu.UITool;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public partial class AQ_Friend : BY_BasePanel
    {
	    private const string TAG = "AQ_Friend";

	    /// <summary>
	    /// Set in Awake and cleared in DestroyUI; the static reply handlers reach the panel through
	    /// it.
	    /// </summary>
	    public static AQ_Friend self;

	    public UIButton rank_anim_btn_small;

	    public UISprite spr_btn_Friend_Bg01;

	    public UISprite spr_btn_Friend_Bg02;

	    public UIButton btn_Friend01;

	    public UIButton btn_Friend02;

	    public UIButton btn_Recommend01;

	    public UIButton btn_Recommend02;

	    public UIButton btn_LookAsk;

	    public UIButton btn_LookFriend;

	    public UIButton add_friend_btn;

	    public UILabel lab_NoFriend;

	    public UIPanel rank_panel;

	    public UIButton rank_anim_btn;

	    private UIScrollView sv_rank;

	    private UI_MyScrollRect scrollRect;

	    private Transform tm_sv_rank;

	    private bool isNoScroll;

	    public UIButton rankUI;

	    public Transform rankTable;

	    public UIButton rankUI2;

	    public Transform focusIconTrans;

	    public Transform visitTable;

	    private GameObject item_clone;

	    private GameObject visit_clone;

	    private Transform loadingLabTrans;

	    /// <summary>
	    /// Rows of the list now shown, in display order. An index here is the same index that
	    /// setFriendByIndex maps to a friend, so it is rebuilt on every refresh.
	    /// </summary>
	    public List<GameObject> btnRArr = new List<GameObject>();

	    private int dis = 52;

	    public static List<AQ_Fish> fishTankList = new List<AQ_Fish>();

	    public static List<AQ_Funiture> funitureTankList = new List<AQ_Funiture>();

	    /// <summary>
	    /// One shared instance that is overwritten on each selection; the reply handlers and
	    /// NightEffectFinished read the chosen friend from here.
	    /// </summary>
	    public static BYGameFriend sendFriend = new BYGameFriend();

	    /// <summary>
	    /// Index into btnRArr of the selected row, including the NPC row when the guide is active.
	    /// </summary>
	    public static int curFriendIndex = 0;

	    public static int curSceneNum = 0;

	    public static List<AquariumVisitRecord> visitRecordList = new List<AquariumVisitRecord>();

	    /// <summary>
	    /// Compared against the number of friends already loaded to decide whether scrolling past
	    /// the end asks for another page.
	    /// </summary>
	    public static int friendCount = 0;

	    public UISprite rank_spr_font;

	    public UISprite friend_spr_font;

	    public UISprite recommend_spr_font;

	    public UILabel friend_label_title;

	    public UILabel recommend_label_title;

	    public UILabel friend_list_label;

	    public UILabel visit_record_label;

	    public UILabel btn_LookAsk_label;

	    public UISprite list_red_point;

	    public UISprite visit_red_point;

	    private bool isOfficial;

	    private bool isSendRecommen;

	    public Animation anim_main;

	    public AnimationState anim_main_state;

	    /// <summary>
	    /// Is -1 before the first list request, 0 while that request is pending, and 1 once its
	    /// reply has opened the panel.
	    /// </summary>
	    public int SendGetFriendList_state = -1;

	    /// <summary>
	    /// Holds 171 while the visit list is shown; OnClick then ignores row clicks.
	    /// </summary>
	    private int curByMsgType;

	    /// <summary>
	    /// Latch that blocks a second page request until RefreshFriendList clears it.
	    /// </summary>
	    private bool isLoadOver;

	    /// <summary>
	    /// Latch that keeps one over-scroll from firing again until the offset returns to -50 or
	    /// above.
	    /// </summary>
	    private bool isScrollViewRestrict;

	    public override void Awake()
	    {
		    self = this;
		    base.Awake();
	    }

	    public override void HideUI()
	    {
		    base.HideUI();
		    base.gameObject.SetActive(false);
		    // Moves the focus icon back under rankUI, out of whatever pooled row it was parented
		    // to.
		    focusIconTrans.parent = rankUI.transform;
	    }

	    public override void DestroyUI()
	    {
		    base.DestroyUI();
		    self = null;
	    }

	    public override void ShowUI(object objEx)
	    {
		    base.ShowUI(objEx);
		    isSendRecommen = false;
		    isScrollViewRestrict = false;
		    anim_main = GetComponent<Animation>();
		    anim_main_state = anim_main["AQ_Move"];
		    // Sets the clip's playback rate to 100 here; the open and back calls later set the
		    // speed to -1 or 1 before playing.
		    anim_main["AQ_Move"].speed = 100f;
		    base.gameObject.SetActive(true);
		    // The panel gets depth 20, rank_panel 21 and the scroll view's panel 22, so the three
		    // stack in that order.
		    int depth = 20;
		    base.gameObject.GetComponent<UIPanel>().depth = depth;
		    rank_panel.depth = depth + 1;
		    Transform rankPanel = rankUI.transform.FindChild("rankPanel");
		    Transform rankPanel2 = rankUI2.transform.FindChild("rankPanel2");
		    rankTable = rankPanel.FindChild("rankTable");
		    visitTable = rankPanel2.FindChild("visitTable");
		    sv_rank = rankPanel.GetComponent<UIScrollView>();
		    scrollRect = rankPanel.GetComponent<UI_MyScrollRect>();
		    // Hooks the scroll view's bound restriction so that dragging past the end can trigger
		    // paging.
		    sv_rank.onRestrictWithinBounds = new UIScrollView.OnRestrictWithinBounds(OnRestrictWithinBounds);
		    sv_rank.GetComponent<UIPanel>().depth = depth + 2;
		    tm_sv_rank = sv_rank.transform;
		    item_clone = rankUI.transform.FindChild("Item_clone").gameObject;
		    item_clone.SetActive(false);
		    loadingLabTrans = rankTable.FindChild("loading_label");
		    visit_clone = rankUI2.transform.FindChild("visit_clone").gameObject;
		    visit_clone.SetActive(false);
		    focusIconTrans = rankUI.transform.FindChild("focus_icon");
		    lab_NoFriend.text = TextLib.GetText("alert_325");
		    // Resets paging to the first page each time the panel opens; DeleLoadClone moves it
		    // forward.
		    UI_Friend.page_black = 1;
		    spr_btn_Friend_Bg02.gameObject.SetActive(false);
			LabReadMoreFormLib ();
	    }

	    private void LabReadMoreFormLib ()
	    {
		    // The sprites and labels keep their prefab content unless the shared read-from-lib
		    // flag is set.
		    if (!BY_BasePanel.isReadFromLib) {
			    return;
		    }
		    GameTools.SetPicUISprite (rank_spr_font, "by_szx_hylf", true);
		    GameTools.SetPicUISprite (friend_spr_font, "by_szx_hyl", true);
		    GameTools.SetPicUISprite (recommend_spr_font, "by_szx_tj", true);
		    friend_label_title.text = TextLib.GetText("alert_609");
		    recommend_label_title.text = TextLib.GetText("alert_610");
		    friend_list_label.text = TextLib.GetText("alert_611");
		    visit_record_label.text = TextLib.GetText("alert_612");
		    btn_LookAsk_label.text = TextLib.GetText("alert_608");		    
	    }

	    public void OnRestrictWithinBounds(Vector3 constraint)
	    {
		    // Paging fires once per over-scroll, and only while more friends exist than are loaded
		    // and no page request is pending.
		    if (constraint.y < -50f)
		    {
			    if (isScrollViewRestrict)
			    {
				    return;
			    }
			    isScrollViewRestrict = true;
			    if (!isLoadOver && friendCount > FriendManage.friendArr_BYGameFriend.Count)
			    {
				    isLoadOver = true;
				    // The next-page request goes out one second later.
				    base.Invoke("DeleLoadClone", 1f);
			    }
		    }
		    else
		    {
			    isScrollViewRestrict = false;
		    }
	    }

	    private void DeleLoadClone()
	    {
		    // Puts the loading label 40 units below the last row. For example, with 4 friend rows
		    // the last one is at -260, so the label sits at -300; with no rows it sits at 0.
		    float y = 0f;
		    if (btnRArr.Count > 0)
		    {
			    y = btnRArr[btnRArr.Count - 1].transform.localPosition.y - 40f;
		    }
		    loadingLabTrans.localPosition = new Vector3(0f, y, 0f);
		    loadingLabTrans.gameObject.SetActive(true);
		    UI_Friend.page_black++;
		    UI_Friend.SendMsg_GetFriendList(UI_Friend.page_black, 1);
	    }

	    public void CallBack_Send(int byMsgType)
	    {
		    // Always redraws the list. The open animation runs only for the reply to the first
		    // request openFriendUI sends, which is the reply that moves the state from 0 to 1.
		    RefreshFriendList(byMsgType);
		    if (SendGetFriendList_state == 0)
		    {
			    SendGetFriendList_state = 1;
			    // Starting at the clip's end with speed -1 plays AQ_Move backwards.
			    anim_main_state.time = anim_main["AQ_Move"].clip.length;
			    anim_main["AQ_Move"].speed = -1f;
			    anim_main.Play();
		    }
	    }

	    /// <summary>
	    /// Rows are pooled children named "friend_N". All are hidden first and only the first rowCount
	    /// are shown again, so a shorter list leaves no stale rows.
	    /// </summary>
	    private void RefreshFriendList(int byMsgType)
	    {
		    sv_rank.NeedbackPosition = false;
		    rank_panel.gameObject.SetActive(true);
		    curByMsgType = byMsgType;
		    // Hides every pooled row first, so rows past the new count stay hidden when the list
		    // shrinks.
		    for (int i = 0; i < rankTable.gameObject.transform.childCount; i++)
		    {
			    rankTable.gameObject.transform.GetChild(i).gameObject.SetActive(false);
		    }
		    int rowCount = FriendManage.friendArr_BYGameFriend.Count;
		    // During guide step 3 an extra NPC row is added at index 0 and friend j is shown at
		    // row j+1; setFriendByIndex uses the same shift.
		    if (AQ_FishGuideUI.self.IsCurGuide(3))
		    {
			    rowCount++;
		    }
		    bool isFocusShown = false;
		    int rowSpacing = 80;
		    // The empty-list label shows only when there are no rows at all, NPC row included.
		    lab_NoFriend.gameObject.SetActive(rowCount <= 0);
		    btnRArr.Clear();
		    for (int j = 0; j < rowCount; j++)
		    {
			    int userId = 0;
			    string text = string.Empty;
			    string headIconUrl = string.Empty;
			    int level = 1;
			    bool isGuideRow = false;
			    if (AQ_FishGuideUI.self.IsCurGuide(3))
			    {
				    if (j == 0)
				    {
					    AQ_NpcCof m_npcCofAttri = AQ_NpcData.m_npcCofAttri;
					    text = m_npcCofAttri.name;
					    level = m_npcCofAttri.level;
					    isGuideRow = true;
					    // The NPC row gets userId -1, so it matches the focus check only when the
					    // shown tank's friend also has ID -1.
					    userId = -1;
				    }
				    else
				    {
					    BYGameFriend bYGameFriend = FriendManage.friendArr_BYGameFriend[j - 1];
					    text = bYGameFriend.nickName;
					    headIconUrl = bYGameFriend.headIconUrl;
					    level = bYGameFriend.lv;
					    userId = bYGameFriend.userID;
				    }
			    }
			    else
			    {
				    BYGameFriend bYGameFriend = FriendManage.friendArr_BYGameFriend[j];
				    text = bYGameFriend.nickName;
				    headIconUrl = bYGameFriend.headIconUrl;
				    level = bYGameFriend.lv;
				    userId = bYGameFriend.userID;
			    }
			    // Reuses the row named friend_j when one exists and instantiates item_clone
			    // otherwise, so the pool only grows.
			    Transform transform = rankTable.gameObject.transform.FindChild("friend_" + j);
			    if (transform == null)
			    {
				    transform = Sdk.Tools.Instantiate(item_clone, rankTable.gameObject.transform, Vector3.zero, Vector3.one).transform;
			    }
			    // Puts the focus icon on the row of the friend whose tank is showing. isFocusShown records
			    // whether any row matched.
			    if (AQ_Aquarium.aquarium != null && AQ_Aquarium.aquarium.friend != null && AQ_Aquarium.aquarium.friend.userID == userId)
			    {
				    focusIconTrans.parent = transform.transform;
				    focusIconTrans.localPosition = new Vector3(8f, 3f, 0f);
				    focusIconTrans.gameObject.SetActive(true);
				    isFocusShown = true;
			    }
			    transform.gameObject.SetActive(true);
			    transform.name = "friend_" + j;
			    transform.parent = rankTable.gameObject.transform;
			    // Rows are 80 units apart starting at -20: row 0 sits at -20 and row 3 at -260.
			    transform.localPosition = new Vector3(0f, -20 - rowSpacing * j, 0f);
			    transform.localScale = Vector3.one;
			    UITexture headTex = transform.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();
			    if (isGuideRow)
			    {
					// The NPC row takes a fixed texture from the common assets instead of
					// downloading a head image.
					headTex.mainTexture = (UnityEngine.Texture)(UnityEngine.Object) PokerCommon.Util.AssetUtil.GetAsset(0, "Common/texture/by_szx_mry", true);
			    }
			    else
			    {
				    FriendManage.DownloadFriendHead(headIconUrl, null, headTex, null, false);
			    }
			    UILabel nameLab = transform.FindChild("name_lab").GetComponent<UILabel>();
			    nameLab.text = text;
			    // Limits the width of the name label.
			    GameTools.SetLabText_LimitW(nameLab, 120f, 106f);
			    UILabel lvLab = transform.FindChild("Lv_spr/lv_lab").GetComponent<UILabel>();
			    lvLab.text = level.ToString();
			    btnRArr.Add(transform.gameObject);
			    AddClick(transform.gameObject);
		    }
		    if (!isFocusShown)
		    {
			    focusIconTrans.gameObject.SetActive(false);
		    }
		    // Re-arms paging now that the new page is drawn.
		    isLoadOver = false;
	    }

	    public void updateFriend(BYGameFriend friend)
	    {
		    // Only a null friend does anything here: the focus icon is parked under rankUI and
		    // hidden.
		    if (friend == null)
		    {
			    focusIconTrans.parent = rankUI.transform;
			    focusIconTrans.gameObject.SetActive(false);
		    }
	    }

	    private void RefreshVisitList(List<AquariumVisitRecord> recordList)
	    {
		    loadingLabTrans.gameObject.SetActive(false);
		    rank_panel.gameObject.SetActive(false);
		    // Marks the visit list as the current view so that OnClick ignores clicks on its rows.
		    curByMsgType = 171;
		    for (int i = 0; i < visitTable.gameObject.transform.childCount; i++)
		    {
			    visitTable.gameObject.transform.GetChild(i).gameObject.SetActive(false);
		    }
		    int rowSpacing = 80;
		    btnRArr.Clear();
		    int rowIndex = 0;
		    // Walks the records from last to first, so the last record received is drawn at the
		    // top.
		    for (int recordIndex = recordList.Count - 1; recordIndex >= 0; recordIndex--)
		    {
			    AquariumVisitRecord aquariumVisitRecord = recordList[recordIndex];
			    Transform transform = visitTable.gameObject.transform.FindChild("visit_" + rowIndex);
			    if (transform == null)
			    {
				    transform = Sdk.Tools.Instantiate(visit_clone, visitTable.gameObject.transform, Vector3.zero, Vector3.one).transform;
			    }
			    UILabel timeLab = transform.FindChild("time_lab").GetComponent<UILabel>();
			    UILabel nameLab = transform.FindChild("name_lab").GetComponent<UILabel>();
			    UILabel valueLab = transform.FindChild("value_lab").GetComponent<UILabel>();
			    timeLab.text = lastTimeDesc(aquariumVisitRecord.giveTime);
			    // helpWay 1 shows the coins and experience gained; ways 2 and 3 show a fixed
			    // action text instead. Any other value leaves the labels as they were on the
			    // reused row.
			    if (aquariumVisitRecord.helpWay == 1)
			    {
				    nameLab.text = $"[fff000]{aquariumVisitRecord.nickName}[-]帮你获取了";
				    valueLab.text = $"{aquariumVisitRecord.addFishMoney}鱼币,{aquariumVisitRecord.addExp}经验";
			    }
			    else if (aquariumVisitRecord.helpWay == 2)
			    {
				    nameLab.text = $"[fff000]{aquariumVisitRecord.nickName}[-]帮你";
				    valueLab.text = "治疗了鱼";
			    }
			    else if (aquariumVisitRecord.helpWay == 3)
			    {
				    nameLab.text = $"[fff000]{aquariumVisitRecord.nickName}[-]帮你";
				    valueLab.text = "喂食了鱼";
			    }
			    transform.name = "visit_" + rowIndex;
			    transform.parent = visitTable.gameObject.transform;
			    // Visit rows start at y 10 and step down by 80: row 2 sits at -150.
			    transform.localPosition = new Vector3(0f, (float)(10 - rowSpacing * rowIndex), 0f);
			    transform.localScale = Vector3.one;
			    transform.gameObject.SetActive(true);
			    btnRArr.Add(transform.gameObject);
			    AddClick(transform.gameObject);
			    rowIndex++;
		    }
	    }

	    public string lastTimeDesc(long time)
	    {
		    long serverTime = BY_GlobalData.GetServerTime();
		    // Both times are in milliseconds, so dividing by 1000 gives whole seconds, and each
		    // unit below is floored. For example, a gap of 7,500,000 ms is 7500 s, then 125
		    // minutes, then 2 hours, which is less than 24, so the hours text is returned.
		    long seconds = (serverTime - time) / 1000;
		    if (seconds < 60)
		    {
			    return $"{seconds}秒前";
		    }
		    int minutes = (int)(seconds / 60);
		    if (minutes < 60)
		    {
			    return $"{minutes}分钟前";
		    }
		    int hours = minutes / 60;
		    if (hours < 24)
		    {
			    return $"{hours}小时前";
		    }
		    int days = hours / 24;
		    if (days < 30)
		    {
			    return $"{days}天前";
		    }
		    // Months are counted as 30-day blocks: 95 days gives 3.
		    int months = days / 30;
		    return $"{months}个月前";
	    }

	    public void changeFriend(int addIndex)
	    {
		    // Stepping between friends only works while a friend's tank is showing.
		    if (AQ_Aquarium.aquarium.friend == null)
		    {
			    return;
		    }
		    int newIndex = curFriendIndex + addIndex;
		    int count = btnRArr.Count;
		    // Wraps around both ends. With 5 rows, stepping +1 from index 4 gives 0, and stepping
		    // -1 from index 0 gives 4.
		    if (newIndex >= count)
		    {
			    newIndex = 0;
		    }
		    else if (newIndex < 0)
		    {
			    newIndex = count - 1;
		    }
		    if (newIndex != curFriendIndex)
		    {
			    setFriendByIndex(newIndex);
		    }
	    }

	    public void setFriendByIndex(int index)
	    {
		    // Index 0 is the NPC while the guide is at step 3, and friend index-1 otherwise; this
		    // matches how RefreshFriendList lays out the rows.
		    if (AQ_FishGuideUI.self.IsCurGuide(3))
		    {
			    if (index == 0)
			    {
				    AQ_NpcCof m_npcCofAttri = AQ_NpcData.m_npcCofAttri;
				    sendFriend.userID = -1;
				    sendFriend.nickName = m_npcCofAttri.name;
				    sendFriend.lv_vip = 0;
				    sendFriend.friendType = BYGameFriend.BYGameFriendType.Type_Npc;
				    sendFriend.headIconUrl = string.Empty;
				    sendFriend.sex = 0;
				    sendFriend.lv = m_npcCofAttri.level;
			    }
			    else
			    {
				    BYGameFriend bYGameFriend = FriendManage.friendArr_BYGameFriend[index - 1];
				    sendFriend.userID = bYGameFriend.userID;
				    sendFriend.nickName = bYGameFriend.nickName;
				    sendFriend.lv_vip = bYGameFriend.lv_vip;
				    sendFriend.friendType = bYGameFriend.friendType;
				    sendFriend.headIconUrl = bYGameFriend.headIconUrl;
				    sendFriend.sex = bYGameFriend.sex;
				    sendFriend.lv = bYGameFriend.lv;
			    }
		    }
		    else
		    {
			    BYGameFriend bYGameFriend = FriendManage.friendArr_BYGameFriend[index];
			    sendFriend.userID = bYGameFriend.userID;
			    sendFriend.nickName = bYGameFriend.nickName;
			    sendFriend.lv_vip = bYGameFriend.lv_vip;
			    sendFriend.friendType = bYGameFriend.friendType;
			    sendFriend.headIconUrl = bYGameFriend.headIconUrl;
			    sendFriend.sex = bYGameFriend.sex;
			    sendFriend.lv = bYGameFriend.lv;
		    }
		    curFriendIndex = index;
		    // The focus icon is parented to the row at the same index in btnRArr, so the list must
		    // already be drawn.
		    focusIconTrans.parent = btnRArr[index].transform;
		    focusIconTrans.localPosition = new Vector3(8f, 3f, 0f);
		    focusIconTrans.gameObject.SetActive(true);
		    sv_rank.RestrictWithinBounds(true);
		    // An NPC tank is built locally. A friend needs two requests, one for the fish and
		    // scene and one for the furniture, and their replies may arrive in either order.
		    if (sendFriend.friendType == BYGameFriend.BYGameFriendType.Type_Npc)
		    {
			    initNpcFuniture();
		    }
		    else
		    {
			    SendGetFriendInfo(sendFriend.userID);
			    SendGetFriendFunitures(sendFriend.userID);
		    }
		    if (AQ_FishInfo.self != null)
		    {
			    AQ_FishInfo.self.HideUI();
		    }
	    }

	    public void openFriendUI()
	    {
		    list_red_point.gameObject.SetActive(false);
		    // Only the first open sends a request; the reply then runs CallBack_Send, which plays
		    // the animation. Later opens play it at once and redraw from the friends already
		    // loaded.
		    if (SendGetFriendList_state < 0)
		    {
			    SendGetFriendList_state = 0;
			    UI_Friend.SendMsg_GetFriendList(1, 1);
		    }
		    else
		    {
			    anim_main_state.time = anim_main["AQ_Move"].clip.length;
			    anim_main["AQ_Move"].speed = -1f;
			    anim_main.Play();
			    rank_panel.gameObject.SetActive(true);
			    RefreshFriendList(118);
		    }
	    }

	    public void uiToBack()
	    {
		    // Plays AQ_Move forward from the start, the reverse of opening.
		    anim_main_state.time = 0f;
		    anim_main["AQ_Move"].speed = 1f;
		    anim_main.Play();
	    }

	    protected override void OnClick(GameObject go)
	    {
		    if (CPrint.isPrint)
		    {
			    Debug.Log("AQ_FriendOnClick() go=" + go.name);
		    }
		    if (go == rank_anim_btn.gameObject)
		    {
			    uiToBack();
		    }
		    else if (go == rank_anim_btn_small.gameObject)
		    {
			    spr_btn_Friend_Bg02.gameObject.SetActive(false);
			    openFriendUI();
		    }
		    else if (go == btn_Friend02.gameObject)
		    {
			    spr_btn_Friend_Bg01.gameObject.SetActive(true);
			    spr_btn_Friend_Bg02.gameObject.SetActive(false);
			    RefreshFriendList(118);
		    }
		    else if (go == btn_LookAsk.gameObject)
		    {
			    visit_red_point.gameObject.SetActive(false);
			    SendGetVisitInfo();
		    }
		    else if (go == btn_LookFriend.gameObject)
		    {
			    spr_btn_Friend_Bg01.gameObject.SetActive(true);
			    spr_btn_Friend_Bg02.gameObject.SetActive(false);
			    RefreshFriendList(118);
		    }
		    else if (go == add_friend_btn.gameObject)
		    {
			    if (BY_GlobalData.IsGuest())
			    {
				    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_318"), null, null, false, null);
			    }
			    else
			    {
				    UIManager.OpenUI(UI_Id.UIId_AQ_InviteFriend, null);
			    }
		    }
		    else
		    {
			    // Any other click is treated as a row click, but only while the friend list is the
			    // current view.
			    if (curByMsgType == 171)
			    {
				    return;
			    }
			    for (int i = 0; i < btnRArr.Count; i++)
			    {
				    if (go == btnRArr[i])
				    {
					    setFriendByIndex(i);
					    break;
				    }
			    }
		    }
	    }

	    public void PlayMoveAnim()
	    {
		    // Sets the time on the AQ_Move state but the speed on the Small state.
		    anim_main_state.time = 0.4f;
		    anim_main["Small"].speed = 1f;
		    anim_main.Play();
	    }

	    public void SetVisitRedPoint(bool isShow)
	    {
		    list_red_point.gameObject.SetActive(isShow);
		    visit_red_point.gameObject.SetActive(isShow);
	    }

	    public void StartUpdateAquariumInfo(BYGameFriend friend, List<AQ_Fish> tankFishes, float waitTime)
	    {
		    StartCoroutine(IEnumeratorSetAquariumInfo(friend, tankFishes, waitTime));
	    }

	    private IEnumerator<WaitForSeconds> IEnumeratorSetAquariumInfo(BYGameFriend friend, List<AQ_Fish> tankFishes, float waitTime)
	    {
		    // Clears the tank right away, then fills it with the new friend and fish after
		    // waitTime seconds, and finally closes the night effect.
		    AQ_Aquarium.isUpdateAquarium = true;
		    AQ_Aquarium.aquarium.clearTankInfo();
		    yield return new WaitForSeconds(waitTime);
		    AQ_Aquarium.aquarium.refreshTankInfo(friend, tankFishes);
		    AQ_FishGuideUI.self.closeNightEffet();
	    }

	    /// <summary>
	    /// Runs when the night effect ends, and rebuilds the tank entirely from the statics
	    /// sendFriend, fishTankList, curSceneNum and funitureTankList.
	    /// </summary>
	    public static void NightEffectFinished()
	    {
		    AQ_Aquarium.aquarium.updateAquariumInfo(sendFriend, fishTankList, curSceneNum);
		    AQ_Tank.self.updateTankFunitures(funitureTankList);
		    AQ_Tank.self.checkTankFetter(true);
			// The music plays only for a real friend and only when no guide is active.
			if (sendFriend.friendType == BYGameFriend.BYGameFriendType.Type_Friend && !AQ_FishGuideUI.self.hasGuide())
			{
				PokerCommon.Music.MusicManage.PlayMusicByNum("aqu_23", PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
			}
	    }

	    public void initNpcFuniture()
	    {
		    // Registers NightEffectFinished before the lists are built; the lists are filled
		    // synchronously within this call.
		    AQ_FishGuideUI.self.ShowNightEffect(NightEffectFinished);
		    AQ_NpcCof m_npcCofAttri = AQ_NpcData.m_npcCofAttri;
		    float[][] funiturePos = m_npcCofAttri.GetFuniturePos();
		    List<AQ_Funiture> list = new List<AQ_Funiture>();
		    for (int i = 0; i < m_npcCofAttri.funitureIds.Length; i++)
		    {
			    AQ_FunitureCof funitureCof = AQ_FunitureData.getFunitureCof(m_npcCofAttri.funitureIds[i]);
			    AQ_Funiture aQ_Funiture = new AQ_Funiture(i, m_npcCofAttri.funitureIds[i]);
			    // funiturePos[i] holds the x and y for funitureIds[i], so it needs at least as
			    // many entries as there are IDs.
			    aQ_Funiture.position = aQ_Funiture.GetPosition(funiturePos[i][0], funiturePos[i][1]);
			    list.Add(aQ_Funiture);
		    }
		    funitureTankList = list;
		    List<AQ_Fish> fishList = new List<AQ_Fish>();
		    for (int j = 0; j < m_npcCofAttri.fishIds.Length; j++)
		    {
			    int fishCofId = m_npcCofAttri.fishIds[j];
			    AQ_Fish aQ_Fish = new AQ_Fish(fishCofId);
			    // NPC fish are numbered from 1 in configuration order.
			    aQ_Fish.id = j + 1;
			    aQ_Fish.enterTime = BY_GlobalData.GetServerTime();
			    // Produce and sick times are set 60,000 ms after entry, one minute on the
			    // millisecond server clock.
			    aQ_Fish.nextProduceTime = aQ_Fish.enterTime + 60000;
			    aQ_Fish.nextSickTime = aQ_Fish.enterTime + 60000;
			    fishList.Add(aQ_Fish);
			    // Each fish takes the next value of the shared counter, so main IDs keep
			    // increasing across every load.
			    aQ_Fish.m_iMainID = AQ_Tank.Fish_MainID++;
		    }
		    fishTankList = fishList;
	    }

	    public static void SendGetFriendInfo(int friendId)
	    {
		    // Shows the night effect without a callback; HandleInfoRes attaches
		    // NightEffectFinished later if the effect is still running.
		    AQ_FishGuideUI.self.ShowNightEffect(null);
		    CPrint.printString("AQ_FriendSendGetFriendInfo --- 获取水族箱-获取好友信息");
		    sendGetFriendInfo sendGetFriendInfo = new sendGetFriendInfo();
		    sendGetFriendInfo.friendId = friendId;
		    BY_LbHttpMsgReq.HttpSendMsg(169, sendGetFriendInfo);
	    }

	    public static void HandleInfoRes(byte[] pMsg)
	    {
		    if (pMsg == null || pMsg.Length <= 0)
		    {
			    return;
		    }
		    DataInputStream dataInputStream = new DataInputStream(pMsg, 4);
		    List<AQ_Fish> list = new List<AQ_Fish>();
		    // Each fish is read as id, configuration ID, a 32-length name, feed count, then four
		    // times and a steal count. After the fish come the help count and the scene number,
		    // and the read order must match the server's order.
		    int fishCount = dataInputStream.ReadInt();
		    for (int i = 0; i < fishCount; i++)
		    {
			    int iid = dataInputStream.ReadInt();
			    int cof = dataInputStream.ReadInt();
			    AQ_Fish aQ_Fish = new AQ_Fish(cof);
			    aQ_Fish.friendUserID = sendFriend.userID;
			    aQ_Fish.id = iid;
			    aQ_Fish.fishName = dataInputStream.ReadString(32);
			    aQ_Fish.feedCount = dataInputStream.ReadInt();
			    // The times arrive as ints and are multiplied by 1000L before conversion. Because
			    // of the long operand the product is a long, so it cannot overflow an int.
			    long enterTime = dataInputStream.ReadInt();
			    aQ_Fish.enterTime = Sdk.Tools.JavaTimeToUnityTime(enterTime * 1000L);
			    long nextProduceTime = dataInputStream.ReadInt();
			    aQ_Fish.nextProduceTime = Sdk.Tools.JavaTimeToUnityTime(nextProduceTime * 1000L);
			    long nextSickTime = dataInputStream.ReadInt();
			    aQ_Fish.nextSickTime = Sdk.Tools.JavaTimeToUnityTime(nextSickTime * 1000L);
			    aQ_Fish.nextStrealTime = Sdk.Tools.JavaTimeToUnityTime(dataInputStream.ReadInt() * 1000L);
			    aQ_Fish.stealCount = dataInputStream.ReadByte();
			    list.Add(aQ_Fish);
			    aQ_Fish.m_iMainID = AQ_Tank.Fish_MainID++;
		    }
		    fishTankList = list;
		    AQ_Aquarium.helpFriendCount = dataInputStream.ReadInt();
		    if (AQ_Right.self != null)
		    {
			    AQ_Right.self.SetAquariumHelpCount(AQ_Aquarium.helpFriendCount);
		    }
		    curSceneNum = dataInputStream.ReadInt();
		    if (AQ_Aquarium.aquarium != null)
		    {
			    float lastNightTime = AQ_FishGuideUI.self.getLastNightTime();
			    // If the night effect is still running, the tank update waits for
			    // NightEffectFinished; otherwise the tank updates now and the effect closes.
			    if (lastNightTime > 0f)
			    {
				    AQ_FishGuideUI.self.SetNightEffectFinish(NightEffectFinished);
			    }
			    else
			    {
				    AQ_Aquarium.aquarium.updateAquariumInfo(sendFriend, list, curSceneNum);
				    AQ_FishGuideUI.self.closeNightEffet();
			    }
		    }
		    else
		    {
			    // If no aquarium exists yet, the friend's aquarium scene is entered instead of
			    // updating one in place.
			    AQ_GameMain.EnterFriendAquaium();
		    }
	    }

	    public static void SendGetFriendFunitures(int friendId)
	    {
		    ReqGetFriendFunitures reqGetFriendFunitures = new ReqGetFriendFunitures();
		    reqGetFriendFunitures.friendId = friendId;
		    BY_LbHttpMsgReq.HttpSendMsg(263, reqGetFriendFunitures);
	    }

	    public static void HandleInfoRes_GetFunis(byte[] pMsg)
	    {
		    if (pMsg == null || pMsg.Length <= 0)
		    {
			    return;
		    }
		    DataInputStream dataInputStream = new DataInputStream(pMsg, 4);
		    List<AQ_Funiture> list = new List<AQ_Funiture>();
		    int funitureCount = dataInputStream.ReadInt();
		    for (int i = 0; i < funitureCount; i++)
		    {
			    int id = dataInputStream.ReadInt();
			    int cof = dataInputStream.ReadInt();
			    AQ_Funiture aQ_Funiture = new AQ_Funiture(id, cof);
			    float posX = dataInputStream.ReadFloat();
			    float posY = dataInputStream.ReadFloat();
			    aQ_Funiture.scaleRate = dataInputStream.ReadFloat();
			    // A flag byte of 1 means the piece is flipped horizontally; any other value means
			    // it is not.
			    aQ_Funiture.isHorizontalTurn = (dataInputStream.ReadByte() == 1);
			    aQ_Funiture.position = aQ_Funiture.GetPosition(posX, posY);
			    list.Add(aQ_Funiture);
		    }
		    if (AQ_Tank.self != null)
		    {
			    float lastNightTime = AQ_FishGuideUI.self.getLastNightTime();
			    // Furniture is applied now only when no night effect is running; otherwise
			    // NightEffectFinished applies funitureTankList after it has been stored below.
			    if (lastNightTime <= 0f)
			    {
				    AQ_Tank.self.updateTankFunitures(list);
			    }
		    }
		    funitureTankList = list;
	    }

	    public static void SendGetVisitInfo()
	    {
		    CPrint.printString("AQ_FriendSendGetVisitInfo --- 获取水族箱-来访纪录");
		    sendGetVisitInfo sendGetVisitInfo = new sendGetVisitInfo();
		    BY_LbHttpMsgReq.HttpSendMsg(171, sendGetVisitInfo);
	    }

	    public static void HandleInfoRes_Visit(byte[] pMsg)
	    {
		    DataInputStream dataInputStream = new DataInputStream(pMsg, 4);
		    visitRecordList.Clear();
		    int recordCount = dataInputStream.ReadInt();
		    for (int i = 0; i < recordCount; i++)
		    {
			    AquariumVisitRecord aquariumVisitRecord = new AquariumVisitRecord();
			    aquariumVisitRecord.nickName = dataInputStream.ReadString(32);
			    aquariumVisitRecord.giveTime = Sdk.Tools.JavaTimeToUnityTime(dataInputStream.ReadInt() * 1000L);
			    aquariumVisitRecord.helpWay = dataInputStream.ReadInt();
			    // Only help ways 1 and 2 carry coin and experience fields in the reply; for other
			    // ways those fields stay 0.
			    if (aquariumVisitRecord.helpWay == 1 || aquariumVisitRecord.helpWay == 2)
			    {
				    aquariumVisitRecord.addFishMoney = dataInputStream.ReadInt();
				    aquariumVisitRecord.addExp = dataInputStream.ReadInt();
			    }
			    visitRecordList.Add(aquariumVisitRecord);
		    }
		    // Replaces the records and redraws the visit list.
		    self.RefreshVisitList(visitRecordList);
	    }

	    public static void SendGetNpcInfo()
	    {
		    AQ_FishGuideUI.self.ShowNightEffect(null);
		    ReqGetNpcInfo reqGetNpcInfo = new ReqGetNpcInfo();
		    BY_LbHttpMsgReq.HttpSendMsg(265, reqGetNpcInfo);
	    }

	    public static void HandleInfoRes_Npc(byte[] pMsg)
	    {
		    if (pMsg == null || pMsg.Length <= 0)
		    {
			    return;
		    }
		    DataInputStream dataInputStream = new DataInputStream(pMsg, 4);
		    List<AQ_Fish> list = new List<AQ_Fish>();
		    // NPC fish have no steal fields, and no help count or scene number follows them; the
		    // scene is passed as 0.
		    int fishCount = dataInputStream.ReadInt();
		    for (int i = 0; i < fishCount; i++)
		    {
			    int iid = dataInputStream.ReadInt();
			    int cof = dataInputStream.ReadInt();
			    AQ_Fish aQ_Fish = new AQ_Fish(cof);
			    aQ_Fish.id = iid;
			    aQ_Fish.fishName = dataInputStream.ReadString(32);
			    aQ_Fish.feedCount = dataInputStream.ReadInt();
			    aQ_Fish.enterTime = Sdk.Tools.JavaTimeToUnityTime(dataInputStream.ReadInt() * 1000L);
			    aQ_Fish.nextProduceTime = Sdk.Tools.JavaTimeToUnityTime(dataInputStream.ReadInt() * 1000L);
			    aQ_Fish.nextSickTime = Sdk.Tools.JavaTimeToUnityTime(dataInputStream.ReadInt() * 1000L);
			    list.Add(aQ_Fish);
			    aQ_Fish.m_iMainID = AQ_Tank.Fish_MainID++;
		    }
		    float lastNightTime = AQ_FishGuideUI.self.getLastNightTime();
		    if (lastNightTime > 0f)
		    {
			    AQ_FishGuideUI.self.SetNightEffectFinish(NightEffectFinished);
		    }
		    else
		    {
			    AQ_Aquarium.aquarium.updateAquariumInfo(sendFriend, list, 0);
				AQ_FishGuideUI.self.closeNightEffet();
		    }
		    // Stored after the deferred callback has been registered; NightEffectFinished reads
		    // fishTankList when it runs.
		    fishTankList = list;
	    }
    }
}
