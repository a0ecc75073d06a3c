/*
 * Runs the lobby friend panel, whose five tabs are picked by the static sub_type: 1 channel
 * friends, 2 game friends, 3 friend applications, 4 nearby players, 5 the share screen. OnClick
 * switches tabs and calls RefreshlefBtn or SetGetListSendMsg, which either draw a cached
 * FriendManage list through InitFriendList or send a numbered HTTP request through one of the
 * static SendMsg_* methods. The static HandleInfoRes decodes each reply by message id, fills the
 * FriendManage lists and redraws through self. Row objects are pooled: they are taken from hidden
 * holder objects or cloned from templates, parented under table, and moved back to the holders
 * when a list is cleared. Requests and replies share static state: friendHandle is the target of
 * the pending request, isSending blocks clicks, and loadTime with page_black drive paging. ShowUI
 * must run before any click, because it fills the tab button array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.Lobby;
using Sdk;
using PokerUtil;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.CustomActivity;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using PokerCommon.Model;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// A single live instance is reached through the static self, which Awake sets and DestroyUI
	/// clears. The static lists, flags and paging counters are not tied to the instance, so they
	/// keep their values between openings unless ShowUI, Close or ClearFriendList reset them.
	/// </summary>
	public class UI_Friend : Happy_BuYu.UITool.BY_BasePanel
	{
		private const string TAG = "UI_Friend ";

		private const string pfbName = "UI_Friend";

		/// <summary>
		/// Static handle to the open panel. Several reply branches in HandleInfoRes check it for
		/// null before redrawing, but replies 113, 110 and 123 use it directly.
		/// </summary>
		public static Happy_BuYu.Lobby.UI_Friend self;

		/// <summary>
		/// Current tab, 1 to 5, with the same values as the subType enum; tab n goes with
		/// lefBtnArr[n - 1]. Close resets it to 1 and ShowUI sets it from its argument.
		/// </summary>
		public static int sub_type = 1;

		/// <summary>
		/// While true, OnClick returns at once and ignores every click.
		/// SendMsg_GetWeixinOrQQFriend, SendMsg_GetFriendList and SendMsg_GiveMoney (the last only
		/// while the panel is active) set it; replies 117, 118, 122 and 114, InitFriendList,
		/// openSending and ShowUI clear it.
		/// </summary>
		public static bool isSending = false;

		public UIButton btn_close;

		public UIButton btn_1_weixin;

		public UIButton btn_2_game;

		public UIButton btn_3_apply;

		public UIButton btn_4_nearly;

		public UIButton btn_5_recommend;

		public UIButton btn_6_Invite;

		public UIButton btn_0_Clone;

		public UIButton btn_6_Clone;

		public UISprite spr_6_font;

		public UISprite spr_0_font;

		public UISprite spr_6;

		public UISprite spr_0;

		public UIButton btn_addfriend;

		public UIButton btn_change;

		public UIButton btn_invite;

		public UIScrollView listView;

		public UITable table;

		public UISprite spr_Apply;

		public UISprite spr_Black;

		public UISprite spr_Friend;

		public UISprite spr_Game;

		public UIToggle tog_position;

		public UIToggle tog_man;

		public UIToggle tog_recemassage;

		public UIToggle tog_woman;

		public UILabel lab_Clone;

		public UIPanel panel_Remove;

		public UIButton btn_delete;

		public UIButton btn_lahei;

		public UIButton btn_SCclose;

		public UILabel lab_Tishi;

		public UIButton btn_send;

		public UIButton btn_cancle;

		public UILabel lab_msg;

		public UIButton btn_mask;

		public UISprite spr_topfont;

		public UISprite spr_point;

		public UISprite spr_CallBackBg;

		public UILabel lab_CallCount;

		public UISprite spr_CallBackBg2;

		public UISprite spr_CallBackBg3;

		public UILabel lab_CallCount2;

		public UIScrollView listView_friend;

		public UITable table_friend;

		public UIScrollView listView_Game;

		public UITable table_Game;

		public Transform tm_Shuiyuan;

		public UIButton btn_day;

		public UIButton btn_hour;

		public GameObject clone_search;

		public UIScrollView listView_search;

		public Transform table_search;

		public UIPanel panel_choselimit;

		public UIScrollView scrollR_limit;

		public Transform table_limit;

		public GameObject limit_Clone;

		public UILabel lab_fron_online;

		public UILabel lab_font_hour;

		public UILabel lab_font_sex;

		public UIInput searchIDInput;

		public UIToggle tog_city;

		public UIButton btn_reset;

		public UIButton btn_search;

		public UIButton btn_paobei;

		public UIButton btn_sex;

		public UILabel lab_font_paobei;

		public UIToggle tog_man_Check;

		public UIToggle tog_woman_Check;

		/// <summary>
		/// Tab buttons in tab order; ShowUI fills them from btn_1_weixin through btn_5_recommend,
		/// and until then every entry is null.
		/// </summary>
		private UIButton[] lefBtnArr = new UIButton[5];

		public Transform tab_suiyuan;

		/// <summary>
		/// The friend that the latest add, remove, blacklist, apply, give or recall request was
		/// sent for. Reply handlers 107 to 110, 114 and 123 act on this single value, so a second
		/// request sent before the first reply arrives changes the target of that first reply.
		/// </summary>
		public static BYGameFriend friendHandle;

		/// <summary>
		/// The loading label while it is parented under table during a page load; DeleLoadClone
		/// hides it and moves it back under the panel.
		/// </summary>
		private static GameObject labObj;

		/// <summary>
		/// Comma-joined user IDs, taken from strUserID in reply 116 and extended by each reply 114.
		/// </summary>
		private static string userIDArr;

		/// <summary>
		/// The list on screen. It is usually assigned a FriendManage list itself rather than a
		/// copy, so trimming or clearing the cache changes it too; on tab 4 InitFriendList replaces
		/// it with a new list filtered by sex.
		/// </summary>
		public static List<BYGameFriend> friendlist = new List<BYGameFriend>();

		/// <summary>
		/// Nearby players decoded from reply 113, leaving out anyone whose ID is already in
		/// friendIDArr.
		/// </summary>
		public static List<BYGameFriend> nearlyList = new List<BYGameFriend>();

		public static List<BYGameFriend> suiyuanList = new List<BYGameFriend>();

		/// <summary>
		/// Number of 10-row pages already appended to the current list. InitFriendList draws rows
		/// from loadCount * loadTime, and OnDragFinished raises it by one per extra page.
		/// </summary>
		private static int loadTime = 0;

		/// <summary>
		/// numBefor is the start of the next batch in FriendManage.arr_NearbyPerson and
		/// countRefresh counts batches sent; GetNearPlayer and the btn_change click use them to
		/// send at most 9 openIds per request, and go back to 0 once the end is reached.
		/// </summary>
		private static int numBefor = 0;

		private static int countRefresh = 0;

		/// <summary>
		/// The tab that was active before the last click on a tab button.
		/// </summary>
		private static int index_bef = 1;

		/// <summary>
		/// User IDs already given to, rebuilt from reply 116 and extended by reply 114. The
		/// btn_Tili click refuses a repeat ID and refuses any gift once the list holds 5 entries.
		/// </summary>
		private static List<int> GiveIdArr = new List<int>();

		/// <summary>
		/// Game-friend user IDs from reply 116, kept current by the add (107), remove (108/109) and
		/// apply (110) replies; isHaveWeixinFriend checks against it.
		/// </summary>
		public static List<int> friendIDArr = new List<int>();

		private TweenPosition tween_ListView;

		public Transform tm_ListView;

		/// <summary>
		/// 1 for agree and 2 for refuse, set just before request 110; reply 110 reads it to adjust
		/// the counters and then sets it back to 0.
		/// </summary>
		private static int applyHandle = 0;

		/// <summary>
		/// Set when a give click first has to send add-friend request 107; reply 107 then goes on
		/// to the VIP check and opens the bag screen.
		/// </summary>
		private static bool isFromSend = false;

		/// <summary>
		/// Set when a btn_Tili click first has to send add-friend request 107; reply 107 then sends
		/// give request 114 for friendHandle.
		/// </summary>
		private static bool isFromJinbi = false;

		/// <summary>
		/// The btn_Tili object last clicked; reply 114 swaps its Background sprite and OnClickBtnOK
		/// hides it.
		/// </summary>
		private static GameObject go_Btn = null;

		/// <summary>
		/// The btn_Recall object last clicked; reply 123 hides it and disables its button.
		/// </summary>
		private static GameObject go_btn_Call = null;

		/// <summary>
		/// Server page number for the paged list requests. A tab change, ShowUI and Close set it to
		/// 1, and DeleLoadClone raises it before asking for the next page.
		/// </summary>
		public static int page_black = 1;

		/// <summary>
		/// friendType of the last request 118. Reply 118 clears the cached game-friend list only
		/// when this is 1 and page_black is 1, so later pages are appended.
		/// </summary>
		private static int searchType = -1;

		/// <summary>
		/// Total from reply 117, lowered by one when g_pid is "2"; OnDragFinished uses it as the
		/// full size of tab 1.
		/// </summary>
		private static int relationNum = 0;

		/// <summary>
		/// Server total of game friends, set from reply 118 on page 1 and moved by the add, remove
		/// and agree replies. RefreshlefBtn fetches again when it differs from
		/// BY_GlobalData.friendIDList.Count.
		/// </summary>
		private static int gameFriendNum = 0;

		/// <summary>
		/// Entries of the form "openId,time" for invited friends, joined with '|' to save through
		/// FriendManage.SaveInviteInfo and split again in ShowUI.
		/// </summary>
		public static List<string> INvitedIdArr = new List<string>();

		/// <summary>
		/// Recall records in the same "openId,time" form, saved through
		/// FriendManage.SavePrefsData_HaveCallList and loaded from FriendManage.callIDstr in
		/// ShowUI.
		/// </summary>
		public static List<string> CallInfoArr = new List<string>();

		/// <summary>
		/// The way value of the last request 111 or 110; reply 111 shows its toast only when this
		/// is 0, and ShowUI resets it to -1.
		/// </summary>
		public static int joinWay = -1;

		/// <summary>
		/// Long texts for the day dropdown; dayStrArr2 holds the short texts at the same indexes
		/// for the button label, so both arrays must keep the same order and length.
		/// </summary>
		private string[] dayStrArr = new string[]
		{
			"工作日 (周一-周五)",
			"周末 (周六-周日)"
		};

		private string[] dayStrArr2 = new string[]
		{
			"工作日",
			"周末"
		};

		/// <summary>
		/// Long texts for the hour dropdown, matched index by index with the short label texts in
		/// hourStrArr2.
		/// </summary>
		private string[] hourStrArr = new string[]
		{
			"上午 (7:00-11:00)",
			"中午 (11:00-13:00)",
			"下午 (13:00-19:00)",
			"夜间生物 (19:00-次日7:00)"
		};

		private string[] hourStrArr2 = new string[]
		{
			"上午",
			"中午",
			"下午",
			"夜间"
		};

		/// <summary>
		/// Used both for the dropdown rows and for the button label, so the row index chosen is
		/// written to the label unchanged.
		/// </summary>
		private string[] paobeiStrArr = new string[]
		{
			"1-30",
			"35-100",
			"150-300",
			"350-1000",
			"1500-3000",
			"3000以上"
		};

		/// <summary>
		/// Index 0 is the value that btn_reset and RestoreInitial restore.
		/// </summary>
		private string[] sexStrArr = new string[]
		{
			"不限",
			"男",
			"女"
		};

		private Vector3[] vecPosArr = new Vector3[]
		{
			new Vector3(- 480f, 305f, 0f),
			new Vector3(- 440f, 203f, 0f),
			new Vector3(- 400f, 115f, 0f),
			new Vector3(- 370f, 19f, 0f),
			new Vector3(- 400f, - 73.5f, 0f),
			new Vector3(- 440f, - 163.4f, 0f),
			new Vector3(- 480f, - 253.5f, 0f)
		};

		/// <summary>
		/// Sprite names for the tab labels: index i is tab i + 1, this array in the normal state
		/// and sprfont_ChoseArr in the selected state. RefreshTopAndBtn picks between them.
		/// </summary>
		private string[] sprfont_btnArr = new string[]
		{
			"by_hy_tjhy_hy",
			"by_hy_tjhy_yxhy",
			"by_hy_tjhy_sqlb",
			"by_hy_tjhy_fjdr",
			"by_hy_tjhy_tjdj"
		};

		private string[] sprfont_ChoseArr = new string[]
		{
			"by_hy_tjhy_hy2",
			"by_hy_tjhy_yxhy2",
			"by_hy_tjhy_sqlb2",
			"by_hy_tjhy_fjdr2",
			"by_hy_tjhy_tjdj2"
		};

		/// <summary>
		/// Grid layout for InitShuiList: two columns at x = start_x and start_x + 386, with rows
		/// dis_y apart starting at y = -start_y.
		/// </summary>
		private float start_y = 124f;

		private float start_x = 180f;

		private float dis_y = 160f;

		/// <summary>
		/// Row layout for the friend list: row i sits at x = 425, y = -start_y_1 - i * dis_y_1 =
		/// 59.6 - 116.6 i, so row 2 sits at y = -173.6.
		/// </summary>
		private float start_y_1 = - 59.6f;

		private float start_x_1 = 425f;

		private float dis_y_1 = 116.6f;

		/// <summary>
		/// Page size for the friend list, used both for the range of rows drawn and for the check
		/// of whether more remain.
		/// </summary>
		private int loadCount = 10;

		/// <summary>
		/// Base scroll offset used by InitFriendList when it moves the view after a later page is
		/// appended.
		/// </summary>
		private float y_scroll = 180f;

		/// <summary>
		/// Cleared by OnDragFinished while a page load is pending and set again by InitFriendList,
		/// so a second drag to the end cannot start a second load.
		/// </summary>
		public bool isLoadOver = true;

		private bool isOverList = true;

		[HideInInspector]
		public int listCount;

		private int blackCount = 0;

		/// <summary>
		/// Head texture of the spr_Friend template, captured in ShowUI. SetList_Friend puts it back
		/// on every row before the download starts, so a reused row does not keep the previous
		/// friend's head.
		/// </summary>
		private Texture default_Texture;

		/// <summary>
		/// Comma-joined openIds of the nearby batch being requested with message 113.
		/// </summary>
		private static string openIDStr = string.Empty;

		/// <summary>
		/// CheckBack gives up on the nearby search once this exceeds 15; SetGetListSendMsg resets
		/// it to 0.
		/// </summary>
		private int nearLoadTime = 0;

		/// <summary>
		/// Start of the current server day, set in ShowUI; SetList_Friend compares it with the
		/// start of the day of a friend's centerTime to choose the badge sprite.
		/// </summary>
		private long curTime;

		private List<GameObject> list_ChoseGo = new List<GameObject>();

		/// <summary>
		/// Which dropdown is open: 0 day, 1 hour, 2 paobei, 3 sex. InitChoseLimit and the
		/// Choselimit_ click handler both branch on it.
		/// </summary>
		private int choseBtnIndex = 0;

		private float rememberX = 0f;

		public UITexture Texture_Bg;

		private int index_Before;

		private string[] topLabArr = new string[6];

		/// <summary>
		/// Hidden holder objects that keep idle rows for reuse: tab_friend for spr_Friend rows,
		/// tab_Game for spr_Game, tab_apply for spr_Apply and tab_apply1 for spr_Black. Rows are
		/// sent back to the holder that matches their name.
		/// </summary>
		private GameObject tab_friend;

		private GameObject tab_apply;

		private GameObject tab_apply1;

		public GameObject tab_Game;

		/// <summary>
		/// Bottom bar, hidden on tab 5 and shown on the other tabs.
		/// </summary>
		private GameObject tm_bottom;

		public UILabel lab_boxCollider;

		/// <summary>
		/// While true, OnClick ignores every click and OnPress ignores presses on lab_boxCollider.
		/// </summary>
		public bool isMove = false;

		private int moveCount = 0;

		/// <summary>
		/// Looks up the holder objects and tm_bottom by child name, so the prefab must contain
		/// children with exactly these names or the .gameObject access throws. It also hooks the
		/// list's drag-finished event to OnDragFinished for paging and moves the layout on iPad.
		/// </summary>
		public override void Awake()
		{
			self = this;
			isUserFieldValueNew = true;
			base.Awake();
			tab_friend = base.transform.FindChild("tab_friend").gameObject;
			tab_apply = base.transform.FindChild("tab_apply").gameObject;
			tab_apply1 = base.transform.FindChild("tab_apply1").gameObject;
			tog_position.transform.FindChild("lab_font").GetComponent<UILabel>().text = TextLib.GetText("alert_475");
			listView.onDragFinished = OnDragFinished;
			tm_bottom = base.transform.FindChild("tm_bottom").gameObject;
			if (BY_GlobalData.isIPad)
			{
				GameTools.SetIPadPosY(btn_close.transform, 0f);
				GameTools.SetIPadScaleY(Texture_Bg.transform);
			}
		}

		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Result callback for the invite share; it only logs the result string.
		/// </summary>
		private void CallBack(string str, byte[] data)
		{
			CPrint.printString("UI_Friend str=" + str);
		}

		/// <summary>
		/// One handler for every click on the panel. It checks the isSending and isMove guards
		/// first, then the close button, then the tab buttons, and then a chain matched either by
		/// object or by the name of a row button. A row button finds its friend through the Link
		/// component on its parent row, which SetList_Friend fills.
		/// </summary>
		protected override void OnClick(GameObject go)
		{
			CPrint.printString("UI_Friend OnClick() go=" + go.name + ",isSending=" + isSending);
			if (isSending)
			{
				return;
			}
			if (isMove)
				return;
			if (go == btn_close.gameObject)
			{
				PlayUIOpenVClose(1, "Close");
				return;
			}
			// Saved before the loop, so it holds the earlier tab even when the click switches
			// tabs.
			index_bef = sub_type;
			for (int i = 0; i < lefBtnArr.Length; i++)
			{
				if (go == lefBtnArr[i].gameObject)
				{
					// Clicking the tab that is already open does nothing.
					if (sub_type == i + 1)
					{
						return;
					}
					sub_type = i + 1;
					// Tab 5 hides the list, the bottom bar and the add and invite buttons, then
					// shows a tip or the share screen depending on GameSet.isopenTuijian, and
					// returns without loading a list.
					if (sub_type == 5)
					{
						tm_bottom.SetActive(false);
						lab_Tishi.gameObject.SetActive(false);
						listView.gameObject.SetActive(false);
						UI_Friend_Bg.self.btn_addfriend.gameObject.SetActive(false);
						UI_Friend_Bg.self.btn_invite.gameObject.SetActive(false);

						//显示tips信息
						if (GameSet.isopenTuijian == 0)
						{
							lab_Tishi.text = TextLib.GetText("alert_161");
							lab_Tishi.gameObject.SetActive(true);
						}
						else
						{
							UI_ShareMain.ShowUI();
						}
						UI_ShareAward.DestroyUI();

						RefreshTopAndBtn();
						spr_CallBackBg3.gameObject.SetActive(false);
						return;
					}
					UI_Friend_Bg.self.btn_addfriend.gameObject.SetActive(true);
					UI_Friend_Bg.self.btn_invite.gameObject.SetActive(true);
					listView.gameObject.SetActive(true);
					UI_ShareMain.HideUI();
					UI_ShareAward.DestroyUI();
					tm_bottom.SetActive(true);
					// A new tab starts paging again at its first page.
					loadTime = 0;
					isOverList = false;

					//更新左侧按钮
					if (sub_type != 4)
						RefreshlefBtn();
					// Tab 4 skips RefreshlefBtn here, because SetGetListSendMsg clears nearlyList,
					// redraws the tab buttons and starts the nearby request itself. Tabs 1 to 3
					// are loaded by RefreshlefBtn, and for them SetGetListSendMsg only shows the
					// guest tip on tab 1.
					SetGetListSendMsg();
				}
			}

			if (go == btn_addfriend.gameObject)
			{
				GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_FriendSearch, null, 0f, 0f);

			}
			else if (go == tog_man.gameObject
			         || go == tog_woman.gameObject
			         || go == tog_position.gameObject)
			{
				// The sex toggles exclude each other: turning one on turns the other off, but both
				// may be off, which InitFriendList treats as no filter.
				if (go == tog_woman.gameObject)
				{
					if (tog_woman.value && tog_man.value)
					{
						tog_man.value = false;
					}
					RefreshlefBtn();
				}
				else if (go == tog_man.gameObject)
				{
					if (tog_man.value)
					{
						if (tog_woman.value)
						{
							tog_woman.value = false;
						}
					}
					RefreshlefBtn();
				}
				else if (go == tog_position.gameObject)
				{
					// Turning position on with no nearby data only shows a message; with data,
					// nearlyList is drawn. Turning it off calls RefreshlefBtn, which clears the
					// rows, and InitFriendList then stops early because position is off.
					if (tog_position.value)
					{
						if (FriendManage.arr_NearbyPerson == null || FriendManage.arr_NearbyPerson.Count == 0)
						{
							CPrint.printString("状态2");
							InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_350"));
						}
						else
						{
							CPrint.printString("已经勾选定位");
							CPrint.printString("openIDStr = " + openIDStr);
							friendlist = nearlyList;
							InitFriendList();
						}
					}
					else
					{
						RefreshlefBtn();
					}
				}
			}
			else if (go == tog_recemassage.gameObject)
			{

			}
			else if (go == btn_change.gameObject)
			{
				// Requests the next batch of up to 9 nearby players. For 20 entries, the first
				// click covers indexes 0 to 8 (iEnd = min(20, 9)), the second 9 to 17, and the
				// third 18 and 19 (iEnd = min(20, 27)); after that numBefor is 20, which is not
				// below the count, so the next click starts again at 0.
				if (!tog_position.value)
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_351"), null, null, false);
					return;
				}
				if (FriendManage.arr_NearbyPerson == null || FriendManage.arr_NearbyPerson.Count == 0)
				{
					CPrint.printString("状态2");
					InsideMsgUtil.SendInsideMsg("-206", (object)TextLib.GetText("alert_350"));
				}

				nearlyList.Clear();
				openIDStr = string.Empty;

				if (numBefor >= FriendManage.arr_NearbyPerson.Count)
				{
					countRefresh = 0;
					numBefor = 0;
				}

				int iEnd = Math.Min(FriendManage.arr_NearbyPerson.Count, 9 * (countRefresh + 1));
				// Keeps each batch to 9 entries even when countRefresh has run ahead of numBefor.
				if (iEnd - numBefor > 9)
				{
					iEnd = 9 + numBefor;
				}

				for (int i = numBefor; i < iEnd; i++)
				{
					if (i < iEnd - 1)
					{
						openIDStr = openIDStr + FriendManage.arr_NearbyPerson[i].openId + ",";
					}
					else
					{
						openIDStr += FriendManage.arr_NearbyPerson[i].openId;
					}
				}
				countRefresh++;
				numBefor = iEnd;
				// The mask stays up for 10 seconds until HideBtn runs; a click on it during that
				// time only shows an alert.
				btn_mask.gameObject.SetActive(true);
				Invoke("HideBtn", 10);

				CPrint.printString("openIDStr = " + openIDStr);
				// An empty batch sends no request and redraws the tab with an empty nearlyList.
				if (openIDStr == string.Empty)
				{
					nearlyList.Clear();
					RefreshlefBtn();
				}
				else
				{
					SendMsg_Nearly((int.Parse(BY_GlobalData.g_pid)), openIDStr);
				}
			}
			else if (go == btn_invite.gameObject)
			{
				// Shares a structured message with a local head image path built from
				// GameSet.resFullPath; CallBack only logs the result.
				string iconPreviewLocalPath = GameSet.resFullPath + "FriendHead/" + 2 + ".png";
				GameShare.Share_StructuredMessage(1, "http://pp.myapp.com/ma_icon/0/icon_12257750_1465377920/96", iconPreviewLocalPath, false, null, CallBack);
			}
			else if (go == btn_delete.gameObject)
			{
				// Request 108 removes friendHandle; the dialog closes without waiting for the
				// reply.
				SendMsg_RemoveFriend(108, friendHandle);
				panel_Remove.gameObject.SetActive(false);
			}
			else if (go == btn_lahei.gameObject)
			{
				SendMsg_BlackList(friendHandle);
				panel_Remove.gameObject.SetActive(false);
			}
			else if (go == btn_send.gameObject)
			{
				//点击点赞按钮，分享出去
				if (BY_GlobalData.g_pid == ((int)PayPfDefine.QQ).ToString())
				{
					//QQ
					QQModule.WGSendToQQGameFriend(1, friendHandle.openId, TextLib.GetText("alert_352"), TextLib.GetText("alert_353"), QQModule.GetShareUrl("gameobj.msg_heart"), "http://pp.myapp.com/ma_icon/0/icon_12257750_1465377920/96", "猎鱼达人 好友赠送金币", "MSG_HEART_SEND");
					CustomizeActivityManage.UpdateActivityProgress(BY_CustomizeActivityData.ActivityType.CA_Share, 1);
				}
				else if (BY_GlobalData.g_pid == ((int)PayPfDefine.WX).ToString())
				{
					//微信
					WXModule.WGSendToWXGameFriend(friendHandle.openId, TextLib.GetText("alert_352"), TextLib.GetText("alert_353"), "http://url.cn/2IAEBpC", "MSG_heart_send");
					CustomizeActivityManage.UpdateActivityProgress(BY_CustomizeActivityData.ActivityType.CA_Share, 1);
				}

				// The g_pid value picks the platform share call, and both branches add one share
				// to the activity progress. The toast and the closing of the dialog happen
				// whichever branch ran.
				InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_354"));
				panel_Remove.gameObject.SetActive(false);
			}
			else if (go == btn_cancle.gameObject)
			{
				InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_355"));
				panel_Remove.gameObject.SetActive(false);
			}
			else if (go == btn_SCclose.gameObject)
			{
				panel_Remove.gameObject.SetActive(false);
			}
			else if (go.name == "btn_Chat")
			{
				// Every row's chat button only shows a tip text.
				InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
			}
			else if (go.name == "btn_Give")
			{
				Link numBtn = go.transform.parent.GetComponent<Link>();
				if (numBtn == null)
				{
					return;
				}
				object numObject = numBtn.LinkObject;
				if (numObject == null)
				{
					return;
				}
				BYGameFriend nick = (BYGameFriend)numObject;
				friendHandle = nick;
				// On tab 1, a friend who is not yet a game friend gets add request 107 first, with
				// isFromSend set so that reply 107 carries on to the gift step. Otherwise the VIP
				// level, worked out from m_iTotalInfullNum / 100 with integer division, must reach
				// presentLimitVipLv before the bag screen opens with {"1", userID, nickName} and
				// the panel hides.
				if (sub_type == 1 && !isHaveWeixinFriend(nick))
				{
					isFromSend = true;
					SendMsg_AddFriend(nick);
				}
				else
				{
					BY_LbPlayerNode lbplayer = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
					int vipLevel = BY_VipProfiles.GetVipLevel(lbplayer.m_iTotalInfullNum / 100);
					if (vipLevel < BY_GlobalData.presentLimitVipLv)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_330", new object[]
						{
							BY_GlobalData.presentLimitVipLv
						}), string.Empty, null, false, null, 10, null, false);
					}
					else
					{
						string[] stri_arr = new string[]{"1",nick.userID.ToString(),nick.nickName};
						GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Bag, stri_arr, 0f, 0f);
						gameObject.SetActive(false);
					}
				}
			}
			else if (go.name == "btn_Delete")
			{
				Link timeBtn = go.transform.parent.GetComponent<Link>();
				if (timeBtn == null)
				{
					return;
				}
				object timeObject = timeBtn.LinkObject;
				if (timeObject == null)
				{
					return;
				}
				friendHandle = (BYGameFriend)timeObject;
				lab_msg.text = TextLib.GetText("alert_320");
				// The delete only runs after the alert's OK button, which calls
				// OnClickBtnOK_Delete with the friendHandle set here.
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_320"), TextLib.GetText("alert_001"), new MessageCallBack(OnClickBtnOK_Delete), false, null, 0, null, true);
				return;


			}
			else if (go.name == "btn_Tili")
			{
				Link tiliBtn = go.transform.parent.GetComponent<Link>();
				if (tiliBtn == null)
				{
					return;
				}
				object tiliObject = tiliBtn.LinkObject;
				if (tiliObject == null)
				{
					return;
				}
				BYGameFriend tili = (BYGameFriend)tiliObject;

				//是否要求跳转至微信平台
				bool isNeed2RelatesPlatform = false;

				// Uses the same add-first pattern as btn_Give: isFromJinbi makes reply 107 send
				// give request 114 once the friend has been added.
				if (sub_type == 1 && !isHaveWeixinFriend(tili))
					isNeed2RelatesPlatform = true;

				if (isNeed2RelatesPlatform)
				{
					isFromJinbi = true;
					go_Btn = go;
					SendMsg_AddFriend(tili);
				}
				else
				{
					//検查是否已经赠送
					if (isHaveNum(tili.userID))
					{
						// A friend already in GiveIdArr cannot be given to again, and once
						// GiveIdArr holds 5 IDs no further gift is sent.
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_348"), null, null, false);
						return;
					}

					CPrint.printString("UI_Friend GiveIdArr.Count = " + GiveIdArr.Count);

					if (GiveIdArr.Count >= 5)
					{
						CPrint.printString("赠送失败");
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_462"), null, null, false);
						return;
					}
					UI_Friend.friendHandle = tili;
					go_Btn = go;

					// friendHandle and go_Btn are set before the request because reply 114
					// restyles go_Btn.
					UI_Friend.SendMsg_GiveMoney(tili.userID);
				}
			}
			else if (go.name == "btn_Add")
			{
				Link addBtn = go.transform.parent.GetComponent<Link>();
				if (addBtn == null)
				{
					return;
				}
				object addObject = addBtn.LinkObject;
				if (addObject == null)
				{
					return;
				}
				BYGameFriend add = (BYGameFriend)addObject;
				friendHandle = add;

				string[] arr_str = {add.userID.ToString(),add.nickName};
				// Opens the add-friend dialog with {userID, nickName}.
				GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_UI_AQ_AddFriend, arr_str, 0f, 0f);
			}
			else if (go.name == "btn_Back")
			{
				Link backBtn = go.transform.parent.GetComponent<Link>();
				if (backBtn == null)
				{
					return;
				}
				object backObject = backBtn.LinkObject;
				if (backObject == null)
				{
					return;
				}
				BYGameFriend back = (BYGameFriend)backObject;
				// A nearby row's back button sends remove request 108.
				SendMsg_RemoveFriend(108, back);
			}
			else if (go.name == "btn_Agree")
			{
				Link agreeBtn = go.transform.parent.GetComponent<Link>();
				if (agreeBtn == null)
				{
					return;
				}
				object agreeObject = agreeBtn.LinkObject;
				if (agreeObject == null)
				{
					return;
				}
				BYGameFriend agree = (BYGameFriend)agreeObject;
				friendHandle = agree;
				// applyHandle tells reply 110 whether the application was accepted (1) or refused
				// (2).
				applyHandle = 1;
				SendMsg_OperationApply(agree.userID, 1);
			}
			else if (go.name == "btn_Refuse")
			{
				Link refuseBtn = go.transform.parent.GetComponent<Link>();
				if (refuseBtn == null)
				{
					return;
				}
				object refuseObject = refuseBtn.LinkObject;
				if (refuseObject == null)
				{
					return;
				}
				BYGameFriend refuse = (BYGameFriend)refuseObject;
				friendHandle = refuse;
				applyHandle = 2;
				SendMsg_OperationApply(refuse.userID, 2);
			}
			else if (go == btn_mask.gameObject)
			{
				// The alert depends on whether position is on when the mask is clicked.
				if (tog_position.value)
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_356"), null, null, false);
				}
				else
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_351"), null, null, false);
				}
			}
			else if (go.name == "head_sprBg")
			{
				Link headBtn = go.transform.parent.GetComponent<Link>();
				if (headBtn == null)
				{
					return;
				}
				object headObject = headBtn.LinkObject;
				if (headObject == null)
				{
					return;
				}
				BYGameFriend head = (BYGameFriend)headObject;
				friendHandle = head;

				// The role info screen receives {userID, flag}, where the flag is 1 only when the
				// head was clicked on the applications tab.
				int isAlreadyRequest = 0;

				if (sub_type == 3)
					isAlreadyRequest = 1;

				int[] hui = {head.userID,isAlreadyRequest};
				GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_RoleInfo, hui, 0f, 0f);
			}
			else if (go.name == "btn_Recall")
			{
				CPrint.printString("UI_Friend haveCallRoleCount = " + ShareData.haveCallRoleCount);
				Link recallLink = go.transform.parent.GetComponent<Link>();
				if (recallLink == null)
				{
					return;
				}
				object recallObject = recallLink.LinkObject;
				if (recallObject == null)
				{
					return;
				}
				// The recall share goes out through the platform chosen by g_pid before request
				// 123; reply 123 hides go_btn_Call and records the recall.
				go_btn_Call = go;
				friendHandle = (BYGameFriend)recallObject;

				//点击召回按钮，分享出去
				if (BY_GlobalData.g_pid == ((int)PayPfDefine.QQ).ToString())
				{
					//QQ
					QQModule.WGSendToQQGameFriend(1, friendHandle.openId, TextLib.GetText("alert_352"), TextLib.GetText("alert_353"), QQModule.GetShareUrl("gameobj.msg_heart"), "http://pp.myapp.com/ma_icon/0/icon_12257750_1465377920/96", "猎鱼达人 好友赠送金币", "MSG_HEART_SEND");
					CustomizeActivityManage.UpdateActivityProgress(BY_CustomizeActivityData.ActivityType.CA_Share, 1);
				}
				else if (BY_GlobalData.g_pid == ((int)PayPfDefine.WX).ToString())
				{
					//微信
					WXModule.WGSendToWXGameFriend(friendHandle.openId, TextLib.GetText("alert_352"), TextLib.GetText("alert_353"), "http://url.cn/2IAEBpC", "MSG_heart_send");
					CustomizeActivityManage.UpdateActivityProgress(BY_CustomizeActivityData.ActivityType.CA_Share, 1);
				}

				SendMsg_FriendCall(friendHandle.userID);
			}

				//右侧按钮
			else if (go == btn_day.gameObject)
			{
				// Each dropdown button toggles: clicking the button whose list is open closes it,
				// and any other click rebuilds the list for that button and opens it.
				if (panel_choselimit.gameObject.activeSelf && choseBtnIndex == 0)
				{
					panel_choselimit.gameObject.SetActive(false);
				}
				else
				{
					choseBtnIndex = 0;
					InitChoseLimit();
					panel_choselimit.gameObject.SetActive(true);
				}
			}
			else if (go == btn_hour.gameObject)
			{
				if (panel_choselimit.gameObject.activeSelf && choseBtnIndex == 1)
				{
					panel_choselimit.gameObject.SetActive(false);
				}
				else
				{
					choseBtnIndex = 1;
					InitChoseLimit();
					panel_choselimit.gameObject.SetActive(true);
				}
			}
			else if (go == btn_paobei.gameObject)
			{
				if (panel_choselimit.gameObject.activeSelf && choseBtnIndex == 2)
				{
					panel_choselimit.gameObject.SetActive(false);
				}
				else
				{
					choseBtnIndex = 2;
					InitChoseLimit();
					panel_choselimit.gameObject.SetActive(true);
				}
			}
			else if (go == btn_sex.gameObject)
			{
				if (panel_choselimit.gameObject.activeSelf && choseBtnIndex == 3)
				{
					panel_choselimit.gameObject.SetActive(false);
				}
				else
				{
					choseBtnIndex = 3;
					InitChoseLimit();
					panel_choselimit.gameObject.SetActive(true);
				}
			}
			else if (go.name.Contains("Choselimit_"))
			{
				Link choseLink = go.transform.GetComponent<Link>();
				if (choseLink == null)
				{
					return;
				}
				object choseIndex = choseLink.LinkObject;
				if (choseIndex == null)
				{
					return;
				}
				// The Link on an option row holds the int index set by InitChoseLimit. Day and
				// hour write the short text at that index; paobei and sex reuse the same array as
				// the dropdown.
				int index_Chose = (int)choseIndex;
				CPrint.printString("UI_Friend index_Chose = " + index_Chose);
				if (choseBtnIndex == 0)
				{
					lab_fron_online.text = dayStrArr2[index_Chose];
				}
				else if (choseBtnIndex == 1)
				{
					lab_font_hour.text = hourStrArr2[index_Chose];
				}
				else if (choseBtnIndex == 2)
				{
					lab_font_paobei.text = paobeiStrArr[index_Chose];
				}
				else
				{
					lab_font_sex.text = sexStrArr[index_Chose];
				}
				panel_choselimit.gameObject.SetActive(false);
			}
			else if (go == btn_reset.gameObject)
			{
				// Resets every filter label to index 0, turns both sex checks on and clears the ID
				// box.
				lab_fron_online.text = dayStrArr2[0];
				lab_font_hour.text = hourStrArr2[0];
				lab_font_paobei.text = paobeiStrArr[0];
				lab_font_sex.text = sexStrArr[0];
				tog_man_Check.value = true;
				tog_woman_Check.value = true;
				searchIDInput.value = string.Empty;
			}
			else if (go == btn_search.gameObject)
			{
				// An empty box does nothing; any other text must parse as an int, because
				// int.Parse throws on text that is not a number.
				if (string.IsNullOrEmpty(searchIDInput.value))
					return;

				//跳转至個人信息界面
				UI_RoleInfo.SendGetInfo(int.Parse(searchIDInput.value), false);
			}
			else if (go == lab_boxCollider.gameObject)
			{
				// Stores the x position of the mouse when the collider label is clicked.
				rememberX = (Input.mousePosition.x);
			}
		}

		/// <summary>
		/// Lays out 10 search cards under table_search, reusing existing children first and cloning
		/// clone_search for the rest. Card i goes to x = 180 + (i % 2) * 386 and y = -124 - (i / 2)
		/// * 160, so card 5 sits at (566, -444); each card starts at scale zero and its scale tween
		/// starts after a delay of 0.2 * i seconds.
		/// </summary>
		public void InitShuiList()
		{
			int childCount = table_search.transform.childCount;
			int Count = table_search.childCount;
			for (int i = 0; i < 10; i++)
			{
				GameObject obj = null;
				if (i < Count)
				{
					obj = table_search.GetChild(i).gameObject;
				}
				else
				{
					obj = UnityEngine.Object.Instantiate(clone_search);
					obj.transform.parent = table_search.transform;
				}

				Transform tranObj = obj.transform;
				tranObj.localPosition = new Vector3(start_x + i % 2 * 386, -start_y - (i / 2) * dis_y, 0f);
				tranObj.localScale = Vector3.zero;
				tranObj.GetComponent<Delay>().delayTime = 0.2f * i;
				tranObj.GetComponent<TweenScale>().enabled = true;
				obj.SetActive(true);

				UITexture head_icon = tranObj.FindChild("head_sprBg").GetComponent<UITexture>();
				UILabel name_lab = tranObj.FindChild("name_lab").GetComponent<UILabel>();
				UISprite sex_spr = tranObj.FindChild("spr_sex").GetComponent<UISprite>();
				UILabel level_lab = tranObj.FindChild("tm_PaoBei/lab_paobei").GetComponent<UILabel>();
				UISprite paobeibg_Spr = tranObj.FindChild("tm_PaoBei/spr_PaoBei").GetComponent<UISprite>();
				UISprite paobei_tox = tranObj.FindChild("spr_PaoBeiBg").GetComponent<UISprite>();
				UILabel online_lab = tranObj.FindChild("lab_OnlineTime").GetComponent<UILabel>();
				UILabel level_Count_Lab = tranObj.FindChild("lv_lab").GetComponent<UILabel>();
				UISprite vip_spr = tranObj.FindChild("spr_VipBg").GetComponent<UISprite>();
			}

			// Moves the search view back to its origin and refreshes its scroll bounds.
			SpringPanel.Begin(listView_search.gameObject, new Vector3(0, 0f, 0), 100f);
			GameTools.SetUIScrollViewScroll(listView_search, table_search.transform);
		}

		/// <summary>
		/// Builds the option list for the dropdown given by choseBtnIndex, reusing children of
		/// table_limit and cloning limit_Clone when more are needed. Each row is named
		/// "Choselimit_" + i, which is how OnClick recognises an option click, and its Link holds
		/// the index i.
		/// </summary>
		public void InitChoseLimit()
		{
			string[] tempStrArr = new string[2];
			int legth = 0;
			if (choseBtnIndex == 0)
			{
				legth = dayStrArr.Length;
			}
			else if (choseBtnIndex == 1)
			{
				legth = hourStrArr.Length;
			}
			else if (choseBtnIndex == 2)
			{
				legth = paobeiStrArr.Length;
			}
			else
			{
				legth = sexStrArr.Length;
			}


			int childCount = table_limit.transform.childCount;
			float dis_limit = 50f;
			for (int i = 0; i < legth; i++)
			{
				GameObject obj = null;
				if (i < childCount)
				{
					obj = table_limit.transform.GetChild(i).gameObject;
				}
				else
				{
					obj = UnityEngine.Object.Instantiate(limit_Clone);
					obj.transform.parent = table_limit.transform;
				}

				if (obj != null)
				{
					list_ChoseGo.Add(obj);
					obj.name = "Choselimit_" + i;
					// Centers the rows around y = 0, 50 apart. With 4 rows (even), the first sits
					// at 25 + (2 - 1) * 50 = 75, giving 75, 25, -25, -75; with 3 rows (odd), the
					// first sits at (2 - 1) * 50 = 50, giving 50, 0, -50.
					if (legth % 2 == 0)
					{
						obj.transform.localPosition = new Vector3(147f, (dis_limit / 2 + (legth / 2 - 1) * dis_limit - i * dis_limit), 0f);
					}
					else
					{
						obj.transform.localPosition = new Vector3(147f, ((legth + 1) / 2 - 1) * dis_limit - i * dis_limit, 0f);
					}
					obj.transform.localScale = Vector3.one;
					obj.SetActive(true);
					AddClick(obj);

					UILabel lab_limitFont = obj.transform.FindChild("lab_font_1").GetComponent<UILabel>();
					if (choseBtnIndex == 0)
					{
						lab_limitFont.text = dayStrArr[i];
					}
					else if (choseBtnIndex == 1)
					{
						lab_limitFont.text = hourStrArr[i];
					}
					else if (choseBtnIndex == 2)
					{
						lab_limitFont.text = paobeiStrArr[i];
					}
					else
					{
						lab_limitFont.text = sexStrArr[i];
					}

					Link index_link = obj.GetComponent<Link>();
					if (index_link == null)
					{
						obj.AddComponent<Link>().LinkObject = i;
					}
					else
					{
						index_link.LinkObject = i;
					}
				}
			}
			// Children beyond the current option count are left over from a longer list and are
			// hidden.
			if (childCount > legth)
			{
				for (int i = legth; i < childCount; i++)
				{
					GameObject obj = table_limit.transform.GetChild(i).gameObject;
					obj.SetActive(false);
				}
			}
			SpringPanel.Begin(scrollR_limit.gameObject, new Vector3(- 11, 0f, 0), 100f);
			GameTools.SetUIScrollViewScroll(scrollR_limit, table_limit.transform, 2);
		}

		/// <summary>
		/// OK callback of the delete confirmation started by btn_Delete.
		/// </summary>
		public void OnClickBtnOK_Delete()
		{
			SendMsg_RemoveFriend(108, friendHandle);
		}

		/// <summary>
		/// Hides the clicked invite button, records the invite for friendHandle, then saves the
		/// whole list. An existing entry for the openId gets a new time and a new openId is
		/// appended; the entries are joined with '|', so two entries save as "a,t1|b,t2".
		/// </summary>
		public void OnClickBtnOK()
		{
			go_Btn.SetActive(false);
			if (IsContainId(UI_Friend.friendHandle.openId))
			{
				for (int i = 0; i < UI_Friend.INvitedIdArr.Count; i++)
				{
					string[] arr = UI_Friend.INvitedIdArr[i].Split(',');
					if (arr[0] == UI_Friend.friendHandle.openId)
					{
						UI_Friend.INvitedIdArr[i] = UI_Friend.friendHandle.openId + "," + Sdk.Tools.GetTime_Local();
					}
				}
			}
			else
			{
				UI_Friend.INvitedIdArr.Add(UI_Friend.friendHandle.openId + "," + Sdk.Tools.GetTime_Local());
			}
			string str = string.Empty;
			for (int i = 0; i < UI_Friend.INvitedIdArr.Count; i++)
			{
				if (i < UI_Friend.INvitedIdArr.Count - 1)
				{
					str = str + UI_Friend.INvitedIdArr[i] + "|";
				}
				else
				{
					str += UI_Friend.INvitedIdArr[i];
				}
			}
			FriendManage.SaveInviteInfo(str);
			InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_623"));
		}

		/// <summary>
		/// True when an entry for openId is at most 30 days old: (server time - stored time) / 1000
		/// &lt;= 2,592,000, with both times in milliseconds. Every entry must contain a comma,
		/// because arr[1] is read without a check.
		/// </summary>
		private bool IsHaveInvited(string openId)
		{
			for (int i = 0; i < INvitedIdArr.Count; i++)
			{
				string[] arr = UI_Friend.INvitedIdArr[i].Split(',');
				string time__Str = arr[1];
				long time = Sdk.Tools.str2Long(time__Str);
				if (arr[0] == openId && ((BY_GlobalData.GetServerTime() - time) / 1000) <= 30 * 24 * 60 * 60)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike IsHaveInvited, this matches an entry of any age; OnClickBtnOK uses it to choose
		/// between updating an entry and adding one.
		/// </summary>
		private bool IsContainId(string openId)
		{
			for (int i = 0; i < INvitedIdArr.Count; i++)
			{
				string[] arr = UI_Friend.INvitedIdArr[i].Split(',');
				if (arr[0] == openId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether userId is in GiveIdArr, i.e. already given to; SetList_Friend uses it to pick
		/// the gift button sprite.
		/// </summary>
		private bool isHaveNum(int userId)
		{
			for (int i = 0; i < GiveIdArr.Count; i++)
			{
				if (GiveIdArr[i] == userId)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Matches a recall record of any age; OnCallBackBtn uses it to choose between updating and
		/// adding.
		/// </summary>
		public bool IsHaveCall(string openId)
		{
			for (int i = 0; i < CallInfoArr.Count; i++)
			{
				string[] arr = CallInfoArr[i].Split(',');
				if (arr[0] == openId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when openId was recalled within the last 3 days: (server time - stored time) / 1000
		/// &lt;= 259,200. SetList_Friend hides the recall button while this holds.
		/// </summary>
		private bool IsHaveCallBack(string openId)
		{
			for (int i = 0; i < CallInfoArr.Count; i++)
			{
				string[] arr = CallInfoArr[i].Split(',');
				string time__Str = arr[1];
				long time = Sdk.Tools.str2Long(time__Str);
				if (arr[0] == openId && ((BY_GlobalData.GetServerTime() - time) / 1000) <= 3 * 24 * 60 * 60)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called from reply 123. It hides the recall button, updates or adds the "openId,time"
		/// entry for friendHandle, and saves the list joined with '|'.
		/// </summary>
		public void OnCallBackBtn()
		{
			go_btn_Call.SetActive(false);
			if (IsHaveCall(UI_Friend.friendHandle.openId))
			{
				for (int i = 0; i < UI_Friend.CallInfoArr.Count; i++)
				{
					string[] arr = UI_Friend.CallInfoArr[i].Split(',');
					if (arr[0] == UI_Friend.friendHandle.openId)
					{
						UI_Friend.CallInfoArr[i] = UI_Friend.friendHandle.openId + "," + Sdk.Tools.GetTime_Local();
					}
				}
			}
			else
			{
				UI_Friend.CallInfoArr.Add(UI_Friend.friendHandle.openId + "," + Sdk.Tools.GetTime_Local());
			}
			string str = string.Empty;
			for (int i = 0; i < UI_Friend.CallInfoArr.Count; i++)
			{
				if (i < UI_Friend.CallInfoArr.Count - 1)
				{
					str = str + UI_Friend.CallInfoArr[i] + "|";
				}
				else
				{
					str += UI_Friend.CallInfoArr[i];
				}
			}
			FriendManage.SavePrefsData_HaveCallList(str);
		}

		/// <summary>
		/// Checks the nearby search; Close cancels it by the name "CheckBack". There are three
		/// outcomes: more than 15 tries reports failure on tab 4; a location reply that has not
		/// come back yet (FriendManage.isCallBack false) clears the rows on tab 4; a finished reply
		/// on tab 4 requests the next batch.
		/// </summary>
		public void CheckBack()
		{
			if (nearLoadTime > 15)
			{
				lab_Clone.gameObject.SetActive(false);
				if (sub_type == 4 && self != null)
				{
					InsideMsgUtil.SendInsideMsg("-206", "定位失败，请重新获取");
					nearlyList.Clear();
					RefreshlefBtn();
				}
				return;
			}
			if (!FriendManage.isCallBack)
			{
				if (sub_type == 4)
				{
					lab_Tishi.gameObject.SetActive(false);
					if (table.transform.childCount > 0)
					{
						int number = table.transform.childCount;
						for (int i = 0; i < number; i++)
						{
							// Always takes child 0, because moving a child to another parent
							// shifts the remaining children down by one.
							Transform listTrans = table.transform.GetChild(0);
							if (listTrans.gameObject.name.Contains("lab_Clone"))
							{
								listTrans.parent = self.transform;
							}
							else if (listTrans.gameObject.name.Contains("spr_Friend"))
							{
								listTrans.parent = tab_friend.transform;
							}
							else if (listTrans.gameObject.name.Contains("spr_Black"))
							{
								listTrans.parent = tab_apply1.transform;
							}
							else if (listTrans.gameObject.name.Contains("spr_Apply"))
							{
								listTrans.parent = tab_apply.transform;
							}
							else if (listTrans.gameObject.name.Contains("spr_Game"))
							{
								listTrans.parent = tab_Game.transform;
							}
						}
					}
				}
				else
				{
					lab_Clone.gameObject.SetActive(false);
				}
			}
			else
			{
				CPrint.printString("加载结束");
				lab_Clone.gameObject.SetActive(false);
				if (sub_type == 4 && self != null)
				{
					GetNearPlayer();
				}
			}
		}

		/// <summary>
		/// Clears isSending only while a panel instance exists.
		/// </summary>
		public void openSending()
		{
			if (self != null)
			{
				isSending = false;
			}
		}

		/// <summary>
		/// Target of the 10-second Invoke set when btn_change is clicked.
		/// </summary>
		private void HideBtn()
		{
			btn_mask.gameObject.SetActive(false);
		}

		/// <summary>
		/// Loading step for a newly chosen tab: on tab 1 it only shows the guest tip, and on tab 4
		/// it clears nearlyList, resets nearLoadTime and requests the first batch.
		/// </summary>
		private void SetGetListSendMsg()
		{
			if (sub_type == 1)
			{
				if (BY_GlobalData.IsGuest())
				{
					lab_Tishi.text = TextLib.GetText("alert_314");
					lab_Tishi.gameObject.SetActive(true);
				}
			}
			else if (sub_type == 4)
			{
				nearlyList.Clear();
				RefreshTopAndBtn();
				nearLoadTime = 0;
				GetNearPlayer();
			}
		}

		/// <summary>
		/// Works the same way as the btn_change click: it builds the next window of at most 9
		/// openIds from FriendManage.arr_NearbyPerson, moves numBefor and countRefresh on, and
		/// sends message 113 with g_pid as an int. An empty window sends nothing and redraws the
		/// tab instead.
		/// </summary>
		void GetNearPlayer()
		{
			openIDStr = string.Empty;

			if (numBefor >= FriendManage.arr_NearbyPerson.Count)
			{
				countRefresh = 0;
				numBefor = 0;
			}

			CPrint.printString("FriendManage.arr_NearbyPerson.Count = " + FriendManage.arr_NearbyPerson.Count + ",countRefresh = " + countRefresh + ",numBefor = " + numBefor);

			int iEnd = Math.Min(FriendManage.arr_NearbyPerson.Count, 9 * (countRefresh + 1));

			if (iEnd - numBefor > 9)
			{
				iEnd = 9 + numBefor;
			}
			CPrint.printString("numBefor = " + numBefor);
			for (int i = numBefor; i < iEnd; i++)
			{
				if (i < iEnd - 1)
				{
					openIDStr = openIDStr + FriendManage.arr_NearbyPerson[i].openId + ",";
				}
				else
				{
					openIDStr += FriendManage.arr_NearbyPerson[i].openId;
				}
			}
			countRefresh++;
			numBefor = iEnd;

			CPrint.printString("openIDStr = " + openIDStr);


			if (openIDStr == string.Empty)
			{
				nearlyList.Clear();
				RefreshlefBtn();
			}
			else
			{
				SendMsg_Nearly((int.Parse(BY_GlobalData.g_pid)), openIDStr);
			}
		}

		/// <summary>
		/// The background panel is a separate object, so hiding this panel hides it as well.
		/// </summary>
		public override void HideUI()
		{
			UI_Friend_Bg.self.gameObject.SetActive(false);
			base.HideUI();
		}

		/// <summary>
		/// Counts openings on g_pid "4"; the notice alert appears only on the first of them, and
		/// Clear resets the count.
		/// </summary>
		public static int showTime = 0;

		public static void Clear()
		{
			showTime = 0;
		}

		/// <summary>
		/// Stops the nearby check, resets the static tab and page to their defaults, unmarks every
		/// tab button, updates the lobby red dot, leaves full-screen mode and destroys the panel.
		/// </summary>
		public void Close()
		{
			CancelInvoke("CheckBack");
			CPrint.printString("UI_Friend Close() friendArr_BYGameFriend.Count = " + FriendManage.friendArr_BYGameFriend.Count);
			UI_Friend.page_black = 1;
			UI_Friend.sub_type = 1;
			for (int i = 0; i < lefBtnArr.Length; i++)
			{
				UISprite but_spr = lefBtnArr[i].transform.FindChild("spr_select").GetComponent<UISprite>();
				but_spr.gameObject.SetActive(false);
			}
			CheckLbBtnPoint();
			
			MyRoot.Exit_FullScreenUI_Show();
			UI_Friend_Bg.self.gameObject.SetActive(false);
			DestroyUI();
		}

		/// <summary>
		/// A press on lab_boxCollider stores the mouse y position unless isMove is set.
		/// </summary>
		protected override void OnPress(GameObject go, bool state)
		{
			if (CPrint.isPrint)
				Debug.Log("UI_Friend OnPress" + go.name);
			
			if (go == lab_boxCollider.gameObject)
			{
				if(isMove)
					return;

				rememberX = (Input.mousePosition.y);
				return;
			}
		}

		/// <summary>
		/// 左边按钮
		/// </summary>
		public void RefreshTopAndBtn()
		{
			// Gives the current tab the selected label and background sprites and every other tab
			// the normal ones, by index i for tab i + 1.
			for (int i = 0; i < lefBtnArr.Length; i++)
			{
				UISprite fontSpr = lefBtnArr[i].transform.FindChild("spr_font").GetComponent<UISprite>();
				UISprite backSpr = lefBtnArr[i].transform.FindChild("Background").GetComponent<UISprite>();
				if (sub_type == i + 1)
				{
					GameTools.SetPicUISprite(fontSpr, sprfont_ChoseArr[i]);
					GameTools.SetPicUISprite(backSpr, "by_hy_tjhy_an");
				}
				else
				{
					GameTools.SetPicUISprite(fontSpr, sprfont_btnArr[i]);
					GameTools.SetPicUISprite(backSpr, "by_hd_fnt_rank1_daanniu");
				}
			}
		}

		/// <summary>
		/// 刷新左侧按钮
		/// </summary>
		public void RefreshlefBtn()
		{
			//清理掉头部信息
			if (table.transform.childCount > 0)
			{
				// Sends every row under table back to the holder that matches its name, and the
				// loading label back under the panel, so the new tab starts with an empty table.
				// The loop takes child 0 each time, because every move shifts the rest down.
				int number = table.transform.childCount;
				for (int i = 0; i < number; i++)
				{
					Transform listTrans = table.transform.GetChild(0);
					if (listTrans.gameObject.name.Contains("lab_Clone"))
					{
						listTrans.parent = self.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Friend"))
					{
						listTrans.parent = tab_friend.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Black"))
					{
						listTrans.parent = tab_apply1.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Apply"))
					{
						listTrans.parent = tab_apply.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Game"))
					{
						listTrans.parent = tab_Game.transform;
					}
				}
			}

			RefreshTopAndBtn();
			lab_Clone.gameObject.SetActive(false);

			// Only tab 4 shows spr_CallBackBg3, and it also hides the add and invite buttons on
			// the background panel.
			if (sub_type != 4)
			{
				spr_CallBackBg3.gameObject.SetActive(false);
			}
			else
			{
				spr_CallBackBg3.gameObject.SetActive(true);
				UI_Friend_Bg.self.btn_addfriend.gameObject.SetActive(false);
				UI_Friend_Bg.self.btn_invite.gameObject.SetActive(false);
			}

			//刷新微信好友
			if (sub_type == 1)
			{
				// Tab 1 draws from the cache when it holds entries and otherwise requests page 1.
				// The cache is cut to its first 10 entries, because loadTime has just been reset
				// to 0 and paging starts again from page 1.
				UI_Friend.page_black = 1;
				loadTime = 0;
				if (FriendManage.friendArr_ChannelGameFriend.Count == 0)
				{
					UI_Friend.SendMsg_GetWeixinOrQQFriend((int.Parse(BY_GlobalData.g_pid)), 1);
				}
				else
				{
					if (FriendManage.friendArr_ChannelGameFriend.Count > 10)
						FriendManage.friendArr_ChannelGameFriend.RemoveRange(10,FriendManage.friendArr_ChannelGameFriend.Count-10);

					friendlist = FriendManage.friendArr_ChannelGameFriend;

					InitFriendList();
				}
				tog_recemassage.gameObject.SetActive(false);
				if (BY_GlobalData.g_pid == string.Empty + 4)
				{
					btn_invite.gameObject.SetActive(false);
				}
				else
				{
					btn_invite.gameObject.SetActive(false);
				}
				btn_addfriend.gameObject.SetActive(false);
				tog_position.gameObject.SetActive(false);
				tog_man.gameObject.SetActive(false);
				tog_woman.gameObject.SetActive(false);
				btn_change.gameObject.SetActive(false);
				lab_Tishi.gameObject.SetActive(false);
				btn_mask.gameObject.SetActive(false);
			}
			//刷新游戏好友/申请好友
			else if (sub_type == 2 || sub_type == 3)
			{
				UI_Friend.page_black = 1;
				loadTime = 0;
				if (sub_type == 2)
				{
					CPrint.printString("UI_Friend friendArr_BYGameFriend.Count = " + FriendManage.friendArr_BYGameFriend.Count);
					// The game-friend list is fetched again when the cache is empty or when the ID
					// count from reply 116 differs from gameFriendNum; otherwise the cache, cut to
					// 10 entries, is drawn. After a request, friendlist points at the cache that
					// reply 118 will fill.
					if (FriendManage.friendArr_BYGameFriend.Count == 0)
					{
						UI_Friend.SendMsg_GetFriendList(page_black, 1);
						friendlist = FriendManage.friendArr_BYGameFriend;
					}
					else if (BY_GlobalData.friendIDList.Count != gameFriendNum)
					{
						UI_Friend.SendMsg_GetFriendList(page_black, 1);
						friendlist = FriendManage.friendArr_BYGameFriend;
					}
					else
					{
						if (FriendManage.friendArr_BYGameFriend.Count > 10)
							FriendManage.friendArr_BYGameFriend.RemoveRange(10,FriendManage.friendArr_BYGameFriend.Count-10);
						friendlist = FriendManage.friendArr_BYGameFriend;
						InitFriendList();
					}
				}
				else
				{
					// Applications are always fetched again from page 1; reply 122 fills the list
					// and draws it.
					FriendManage.friendArr_ApplyFriend.Clear();
					UI_Friend.SendMsg_GetApplyList(1);
					friendlist = FriendManage.friendArr_ApplyFriend;
					CPrint.printString("申请好友数量：" + friendlist.Count);
				}
				tog_recemassage.gameObject.SetActive(false);
				btn_invite.gameObject.SetActive(false);
				btn_addfriend.gameObject.SetActive(false);
				tog_position.gameObject.SetActive(false);
				tog_man.gameObject.SetActive(false);
				tog_woman.gameObject.SetActive(false);
				btn_change.gameObject.SetActive(false);
				btn_mask.gameObject.SetActive(false);
			}
				//刷新附近的人
			else if (sub_type == 4)
			{
				// Tab 4 draws nearlyList, and InitFriendList applies the position and sex toggles.
				friendlist = nearlyList;
				tog_recemassage.gameObject.SetActive(false);
				btn_invite.gameObject.SetActive(false);
				btn_addfriend.gameObject.SetActive(false);
				tog_position.gameObject.SetActive(true);
				tog_man.gameObject.SetActive(true);
				tog_woman.gameObject.SetActive(true);
				btn_change.gameObject.SetActive(true);
				lab_Tishi.gameObject.SetActive(false);
				InitFriendList();
			}
		}

		/// <summary>
		/// Brings the rows in line with a list that just shrank after a removal. Rows beyond the
		/// list count are sent back to their holders from the end, and every remaining row is bound
		/// again by index with isRefresh set, which keeps the row's button visibility. For example,
		/// 10 rows and 9 entries send one row back and bind rows 0 to 8.
		/// </summary>
		public void RefreshList()
		{

			if (table.transform.childCount > friendlist.Count)
			{
				int sanshiershi = table.transform.childCount - friendlist.Count;
				for (int i = 0; i < sanshiershi; i++)//清除数量
				{
					Transform listTrans = table.transform.GetChild(table.transform.childCount - 1 - i);
					if (listTrans.gameObject.name.Contains("lab_Clone"))
					{
						listTrans.parent = self.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Friend"))
					{
						listTrans.parent = tab_friend.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Black"))
					{
						listTrans.parent = tab_apply1.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Apply"))
					{
						listTrans.parent = tab_apply.transform;
					}
					else if (listTrans.gameObject.name.Contains("spr_Game"))
					{
						listTrans.parent = tab_Game.transform;
					}
				}
			}

			if (sub_type == 1)
			{
				friendlist = FriendManage.friendArr_ChannelGameFriend;
			}
			else if (sub_type == 2)
			{
				friendlist = FriendManage.friendArr_BYGameFriend;
			}
			else if (sub_type == 3)
			{
				friendlist = FriendManage.friendArr_ApplyFriend;
			}
			else if (sub_type == 4)
			{
				friendlist = nearlyList;
				// With position off, tab 4 leaves the rows as they are.
				if (!tog_position.value)
				{
					return;
				}
				
				List<BYGameFriend> list = new List<BYGameFriend>();
				for (int i = 0; i < friendlist.Count; i++)
				{
					if (!tog_woman.value && !tog_man.value)
					{
						list.Add(friendlist[i]);
					}
					else
					{
						if (tog_man.value)
						{
							list.Add(friendlist[i]);
						}
						if (tog_woman.value)
						{
							list.Add(friendlist[i]);
						}
					}
				}
				friendlist = list;
			}
			// An empty list shows a tip chosen by tab and, on tab 1, by g_pid, and scrolls back to
			// the top.
			if (friendlist == null || friendlist.Count == 0)
			{
				if (sub_type == 1)
				{
					if (BY_GlobalData.g_pid == string.Empty + 2)
					{
						lab_Tishi.text = TextLib.GetText("alert_315");
						lab_Tishi.gameObject.SetActive(true);
					}
					else if (BY_GlobalData.g_pid == string.Empty + 1)
					{
						lab_Tishi.text = TextLib.GetText("alert_316");
						lab_Tishi.gameObject.SetActive(true);
					}
				}
				else if (sub_type == 2)
				{
					lab_Tishi.text = TextLib.GetText("alert_317");
					lab_Tishi.gameObject.SetActive(true);
				}
				else if (sub_type == 3)
				{
					lab_Tishi.text = TextLib.GetText("alert_357");
					lab_Tishi.gameObject.SetActive(true);
				}

				SpringPanel.Begin(listView.gameObject, new Vector3(-235, 0f, 0), 100f);
			}
			else
			{
				lab_Tishi.gameObject.SetActive(false);

				// With three rows or fewer the view is scrolled back to the top.
				if (table.transform.childCount <= 3)
				{
					SpringPanel.Begin(listView.gameObject, new Vector3(-235, 0f, 0), 100f);
				}

				for (int i = 0; i < table.transform.childCount; i++)
				{
					//加好友头像
					GameObject obj = table.transform.GetChild(i).gameObject;
					Transform tranObj = obj.transform;
					BYGameFriend friend = friendlist[i];
					SetList_Friend(friend, obj, true);
				}

				table.repositionNow = true;
				GameTools.SetUIScrollViewScroll(listView, table.transform);
			}
		}

		/// <summary>
		/// Loads the next page when the list is dragged past its end and the total is larger than
		/// the rows drawn so far. With a total of 23, loadTime 0 gives 23 &gt; 10 and a load,
		/// loadTime 1 gives 23 &gt; 20 and a load, and loadTime 2 gives 23 &gt; 30, so nothing more
		/// is loaded. The total comes from relationNum on tab 1, gameFriendNum on tab 2, the list
		/// size on tab 4 and listCount otherwise.
		/// </summary>
		private void OnDragFinished()
		{
			if (listView.dir > 0f
				&& listView.isDragFinished
				&& listView.isToTopOrBottom)
			{
				int totleNum = 0;
				if (sub_type == 4)
				{
					totleNum = friendlist.Count;
				}
				else if (sub_type == 1)
				{
					totleNum = relationNum;
				}
				else if (sub_type == 2)
				{
					totleNum = gameFriendNum;
				}
				else
				{
					totleNum = listCount;
				}
				
				if (totleNum > (loadTime + 1) * loadCount && isLoadOver)
				{
					lab_Clone.text = TextLib.GetText("alert_455");
					labObj = lab_Clone.gameObject;
					labObj.SetActive(true);
					Transform labTranf = labObj.transform;
					labTranf.parent = table.transform;
					loadTime++;
					isLoadOver = false;
					CPrint.printString("UI_Friend loadTime=" + loadTime + ",x = " + start_x_1 + ",y = " + (-start_y_1 - loadCount * loadTime * dis_y_1));
					// Puts the loading label in the first row slot of the new page: after loadTime
					// becomes 1, y = 59.6 - 10 * 1 * 116.6 = -1106.4, which is where row 10 goes.
					labTranf.localPosition = new Vector3(start_x_1, -start_y_1 - loadCount * loadTime * dis_y_1, 0f);
					labTranf.localScale = Vector3.one;

					// DeleLoadClone runs one second later and asks for the next page.
					Invoke("DeleLoadClone", 1f);
				}
			}
		}

		/// <summary>
		/// True when the friend's userID is in friendIDArr, the game-friend IDs from reply 116; tab
		/// 1 uses this to decide whether a gift needs an add request first.
		/// </summary>
		bool isHaveWeixinFriend(BYGameFriend friend)
		{
			for (int i = 0; i < friendIDArr.Count; i++)
			{
				if (friend.userID == friendIDArr[i])
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the loading label, then asks the server for page_black + 1 on tabs 1 to 3. Tab 4
		/// already holds all nearby entries, so it only draws the next slice through
		/// InitFriendList.
		/// </summary>
		private void DeleLoadClone()
		{
			labObj.SetActive(false);
			labObj.transform.parent = self.transform;
			if (sub_type == 1)
			{
				Debug.LogError("加载微信好友");
				UI_Friend.page_black++;
				UI_Friend.SendMsg_GetWeixinOrQQFriend((int.Parse(BY_GlobalData.g_pid)), page_black);
			}
			else if (sub_type == 2)
			{
				Debug.LogError("加载游戏好友");
				UI_Friend.page_black++;
				UI_Friend.SendMsg_GetFriendList(page_black, 1);
			}
			else if (sub_type == 3)
			{
				UI_Friend.page_black++;
				UI_Friend.SendMsg_GetApplyList(page_black);
			}
			else
			{
				InitFriendList();
			}
		}


		/// <summary>
		/// Fills one row with a friend's data and wires its buttons for the current tab, then
		/// stores the friend in the row's Link so that the button handlers can find it. With
		/// isRefresh true it skips resetting the visibility of the Give and Tili buttons, so a row
		/// redrawn by RefreshList keeps those states.
		/// </summary>
		private void SetList_Friend(BYGameFriend go_Friend, GameObject go, bool isRefresh = false)
		{
			Transform tranObj = go.transform;
			UILabel name_lab = tranObj.FindChild("name_lab").GetComponent<UILabel>();
			name_lab.text = go_Friend.nickName;
			GameTools.SetLabText_LimitW(name_lab, 150f, 120f);

			UITexture head_icon = tranObj.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();
			GameObject head_Mask = tranObj.FindChild("head_sprBg/head_Mask").gameObject;
			// The default head is set before the download, so a reused row never shows the
			// previous friend's head.
			head_icon.mainTexture = default_Texture;
			FriendManage.DownloadFriendHead(go_Friend.headIconUrl, null, head_icon);

			UISprite spr_key = tranObj.FindChild("head_sprBg/spr_tq").GetComponent<UISprite>();
			//等级
			UILabel level_Count_Lab = tranObj.FindChild("Sprite/lab_Lv").GetComponent<UILabel>();
			//VIP
			Transform VipBg = tranObj.FindChild("spr_VipBg");
			UILabel vip_Lab = VipBg.FindChild("lab_vip").GetComponent<UILabel>();
			vip_Lab.text = go_Friend.lv_vip.ToString();
			if (go_Friend.lv_vip > 0)
			{
				VipBg.gameObject.SetActive(true);
			}
			else
			{
				VipBg.gameObject.SetActive(false);
			}
			level_Count_Lab.text = go_Friend.lv.ToString();

			// Tabs 1, 2 and 4 share the sex sprite; tab 3 rows have a different layout with agree
			// and refuse buttons and the application message.
			if (sub_type != 3)
			{
				//性别
				UISprite sex_spr = tranObj.FindChild("spr_sex").GetComponent<UISprite>();
				if (go_Friend.sex == 1)
				{
					//设置图片
					PicLib.SetUISpriteByNum(sex_spr, "by_phb_img_fm");
				}
				else
				{
					//设置图片

					PicLib.SetUISpriteByNum(sex_spr, "by_phb_img_m");
				}

				//微信好友/游戏好友
				if (sub_type == 1 || sub_type == 2)
				{
					GameObject btn_Chat = tranObj.FindChild("btn_Chat").gameObject;
					GameObject btn_Give = tranObj.FindChild("btn_Give").gameObject;
					GameObject btn_Tili = tranObj.FindChild("btn_Tili").gameObject;
					UILabel alert_Lab = tranObj.FindChild("lab_alert").GetComponent<UILabel>();
					UISprite btn_jbBg = btn_Tili.transform.FindChild("Background").GetComponent<UISprite>();
					UISprite btn_jbSpr = btn_Tili.transform.FindChild("spr_yq").GetComponent<UISprite>();

					//点赞图片
					UISprite btn_godlike = tranObj.FindChild("spr_OnLine").GetComponent<UISprite>();

					btn_jbSpr.gameObject.SetActive(false);
					btn_jbBg.gameObject.SetActive(true);


					btn_Chat.SetActive(false);

					//個人信息界面进入
					UIButton head_iconSprBg = tranObj.FindChild("head_sprBg").GetComponent<UIButton>();
					AddClick(head_iconSprBg.gameObject);

					//召回按鈕設置
					UIButton btn_recall = tranObj.FindChild("btn_Recall").GetComponent<UIButton>();
					AddClick(btn_recall.gameObject);

					if(BY_GlobalData.IsIosAuditVer())
					{
						btn_Chat.SetActive(false);
					}
					
					// The gift button sprite shows whether this user has already been given to
					// today, according to GiveIdArr.
					if (isHaveNum(go_Friend.userID))
					{
						PicLib.SetUISpriteByNum(btn_jbBg, "by_friend_send02");
					}else
					{
						PicLib.SetUISpriteByNum(btn_jbBg, "by_friend_send01");
					}

					// A nonzero time_OnlineTime gives a last-seen text built from the elapsed
					// server time; zero shows the colored online text. The recall button appears
					// only on tab 1, only when the friend has been offline for more than
					// 259,200,000 ms (3 days), only when isopenTuijian is 1, and only when no
					// recall was made in the last 3 days.
					if (go_Friend.time_OnlineTime > 0)
					{
						btn_godlike.gameObject.SetActive(false);
						alert_Lab.gameObject.SetActive(true);
						alert_Lab.text = "最近上线 " + Tools.getTimeStr2((BY_GlobalData.GetServerTime() - Tools.JavaTimeToUnityTime(go_Friend.time_OnlineTime)));
						//微信好友設置
						if ((BY_GlobalData.GetServerTime() - Tools.JavaTimeToUnityTime(go_Friend.time_OnlineTime)) > 259200000L)
						{
							if (sub_type == 1)
							{
								btn_recall.gameObject.SetActive(GameSet.isopenTuijian == 1);
								if (IsHaveCallBack(go_Friend.openId))
								{
									btn_recall.gameObject.SetActive(false);
								}
							}
							else
							{
								btn_recall.gameObject.SetActive(false);
							}
						}
						else
						{
							btn_recall.gameObject.SetActive(false);
						}
					}
					else
					{
						alert_Lab.gameObject.SetActive(true);
						alert_Lab.text = "[00ff00]在线";
						btn_godlike.gameObject.SetActive(false);
					}
					// Buttons are placed 72 apart from x = 369. On tab 1: Tili 369, Give 297,
					// Recall 225. On tab 2: Delete 369, Tili 297, Give 225.
					int transX = 369;
					int disX = 72;//按鈕距離
					if (sub_type == 1)
					{
						spr_key.gameObject.SetActive(false);
						btn_Tili.transform.localPosition = new Vector3(transX, (btn_Tili.transform.localPosition.y), btn_Tili.transform.localPosition.z);
						btn_Give.transform.localPosition = new Vector3(transX - disX, btn_Give.transform.localPosition.y, btn_Give.transform.localPosition.z);
						
						btn_recall.transform.localPosition = new Vector3(transX - disX*2, btn_Tili.transform.localPosition.y, btn_Tili.transform.localPosition.z);
					}
					else
					{
						GameObject btn_Delete = tranObj.FindChild("btn_Delete").gameObject;
						btn_Delete.gameObject.SetActive(true);
						AddClick(btn_Delete);

						btn_Tili.transform.localPosition = new Vector3(transX - disX, (btn_Tili.transform.localPosition.y), btn_Tili.transform.localPosition.z);
						btn_Give.transform.localPosition = new Vector3(transX - disX*2, btn_Give.transform.localPosition.y, btn_Give.transform.localPosition.z);
						btn_Delete.transform.localPosition = new Vector3(transX, btn_Delete.transform.localPosition.y, btn_Delete.transform.localPosition.z);
					}
					AddClick(btn_Chat);
					AddClick(btn_Give);
					AddClick(btn_Tili);
					if (!isRefresh)
					{
						// A userID of 0 or less hides Give and turns Tili into the invite icon,
						// unless an invite was sent in the last 30 days, in which case Tili is
						// hidden.
						if (go_Friend.userID <= 0)
						{
							btn_Give.SetActive(false);
							if (IsHaveInvited(go_Friend.openId))
							{
								btn_Tili.SetActive(false);
							}
							else
							{
								btn_Tili.SetActive(true);
								btn_jbBg.gameObject.SetActive(false);
								btn_jbSpr.gameObject.SetActive(true);
							}
						}
						else
						{
							btn_Give.SetActive(true);
							btn_Tili.SetActive(true);
							btn_jbBg.gameObject.SetActive(true);
							btn_jbSpr.gameObject.SetActive(false);
						}
					}
				}
					//附近的人
				else if (sub_type == 4)
				{
					// Nearby rows show the add button with the back button hidden, and the head
					// opens the role info screen.
					GameObject btn_Add = tranObj.FindChild("btn_Add").gameObject;
					GameObject btn_Back = tranObj.FindChild("btn_Back").gameObject;
					UIButton head_iconSprBg = tranObj.FindChild("head_sprBg").GetComponent<UIButton>();
					AddClick(head_iconSprBg.gameObject);
					btn_Add.SetActive(true);
					btn_Back.SetActive(false);
					AddClick(btn_Add);
					AddClick(btn_Back);
				}
			}
			else
			{
				GameObject btn_Agree = tranObj.FindChild("btn_Agree").gameObject;
				GameObject btn_Refuse = tranObj.FindChild("btn_Refuse").gameObject;
				UILabel info_lab = tranObj.FindChild("lab_info").GetComponent<UILabel>();
				UISprite sex_spr = tranObj.FindChild("spr_sex").GetComponent<UISprite>();
				if (go_Friend.sex == 1)
				{
					//设置图片
					PicLib.SetUISpriteByNum(sex_spr, "by_phb_img_fm");
				}
				else
				{
					//设置图片
					PicLib.SetUISpriteByNum(sex_spr, "by_phb_img_m");
				}

				UIButton head_iconSprBg = tranObj.FindChild("head_sprBg").GetComponent<UIButton>();
				AddClick(head_iconSprBg.gameObject);
				

				AddClick(btn_Agree);
				AddClick(btn_Refuse);
				if (go_Friend.message == null)
				{
					go_Friend.message = string.Empty;
				}
				// A null application message is replaced by an empty string before the prefix text
				// is added.
				info_lab.text = TextLib.GetText("alert_459") + go_Friend.message;


				GameTools.SetLabText_LimitW(info_lab, 216, 190f);
			}

			// The badge is worked out in steps and later steps win: first a sprite by whether
			// centerTime falls on today; then hidden when centerTime is 0 or platform is 0 or 3;
			// then qqMemberType 1 or 2 sets its own sprite and shows the badge again when
			// isOpenAbility is 1.
			if (Happy_BuYu.GlobalVO.BY_GlobalData.IsChannel_Out())
			{
				spr_key.gameObject.SetActive(false);
			}
			else
			{
				spr_key.gameObject.SetActive(GameSet.isOpenAbility == 1);

				long activeTime = Tools.GetTime_TodaySomeTime(Tools.getDateTimeByLongTime(Tools.JavaTimeToUnityTime(go_Friend.centerTime)),0,0,0);
				if (activeTime == curTime)
				{
					spr_key.gameObject.SetActive(GameSet.isOpenAbility == 1);
					if (go_Friend.platform == 1)
					{
						GameTools.SetPicUISprite(spr_key, "by_hy_tjhy_wx");
					}
					else
					{
						spr_key.gameObject.SetActive(false);
					}
				}
				else
				{
					spr_key.gameObject.SetActive(GameSet.isOpenAbility == 1);
					if (go_Friend.platform == 1)
					{
						GameTools.SetPicUISprite(spr_key, "by_hy_tjhy_wx2");
					}
					else
					{
						spr_key.gameObject.SetActive(false);
					}
				}
				if (go_Friend.centerTime == 0)
				{
					spr_key.gameObject.SetActive(false);
				}

				if (go_Friend.platform == 0 || go_Friend.platform == 3)
				{
					spr_key.gameObject.SetActive(false);
				}
				

				int sprType = go_Friend.qqMemberType;

				if (sprType == 1)
				{ 
					spr_key.gameObject.SetActive(GameSet.isOpenAbility == 1);
					GameTools.SetPicUISprite(spr_key, "by_hy_tjhy_qe");
				}
				else if (sprType == 2)
				{ 
					spr_key.gameObject.SetActive(GameSet.isOpenAbility == 1);
					GameTools.SetPicUISprite(spr_key, "by_hy_tjhy_qe2");
				}
			}

			// The Link is added once and overwritten on reuse, so a pooled row always points at
			// the friend it currently shows.
			Link friendLink = go.GetComponent<Link>();
			if (friendLink == null)
			{
				go.AddComponent<Link>().LinkObject = go_Friend;
			}
			else
			{
				friendLink.LinkObject = go_Friend;
			}
		}

		/// <summary>
		/// Appends page loadTime of friendlist to table: entries from 10 * loadTime up to
		/// min(count, 10 * (loadTime + 1)), so with 23 entries page 2 draws 20 to 22. Rows come
		/// from the tab's holder when one is free and are otherwise cloned from the tab's template;
		/// tab 4 has no holder check and always clones spr_Black.
		/// </summary>
		private void InitFriendList()
		{
			UISprite tab_spr = null;
			UIScrollView new_listView = listView;
			UITable new_table = table;
			// An empty list ends the load: it sets isLoadOver, shows the tab's tip, scrolls to the
			// top and clears isSending.
			if (friendlist == null || friendlist.Count == 0)
			{
				isLoadOver = true;

				if (sub_type == 1)
				{
					if (BY_GlobalData.g_pid == string.Empty + 2)
					{
						lab_Tishi.text = TextLib.GetText("alert_315");
						lab_Tishi.gameObject.SetActive(true);
					}
					else if (BY_GlobalData.g_pid == string.Empty + 1)
					{
						lab_Tishi.text = TextLib.GetText("alert_316");
						lab_Tishi.gameObject.SetActive(true);
					}
				}
				else if (sub_type == 2)
				{
					lab_Tishi.text = TextLib.GetText("alert_317");
					lab_Tishi.gameObject.SetActive(true);
				}
				else if (sub_type == 3)
				{
					lab_Tishi.text = TextLib.GetText("alert_357");
					lab_Tishi.gameObject.SetActive(true);
				}
				else if (sub_type == 4)
				{
					CPrint.printString("状态3");
				}

				SpringPanel.Begin(listView.gameObject, new Vector3(-235, 0f, 0), 100f);
				isSending = false;
				return;
			}
			else
			{
				lab_Tishi.gameObject.SetActive(false);
			}
			CPrint.printString("friendlistcount =" + friendlist.Count);

			// On tab 4 the list is filtered by the sex toggles: man keeps sex 0, woman keeps sex
			// 1, and with both off every entry stays. With position off nothing is drawn.
			if (sub_type == 4)
			{
				if (!tog_position.value)
				{
					CPrint.printString("未开启定位");
					return;
				}
				
				List<BYGameFriend> list = new List<BYGameFriend>();
				list.Clear();
				for (int i = 0; i < friendlist.Count; i++)
				{
					if (!tog_woman.value && !tog_man.value)
					{
						list.Add(friendlist[i]);
					}
					else
					{
						if (tog_man.value && friendlist[i].sex == 0)
						{
							list.Add(friendlist[i]);
						}
						if (tog_woman.value && friendlist[i].sex == 1)
						{
							list.Add(friendlist[i]);
						}
					}
				}
				friendlist = list;
				CPrint.printString("newlist =" + list.Count);
			}

			if (sub_type == 1)
			{
				tab_spr = spr_Friend;
			}
			else if (sub_type == 2)
			{
				tab_spr = spr_Game;
			}
			else if (sub_type == 4)
			{
				tab_spr = spr_Black;
			}

			else
			{
				tab_spr = spr_Apply;
			}

			int CountMax = Mathf.Min(friendlist.Count, loadCount * (loadTime + 1));
			CPrint.printString("数量：" + (CountMax-loadCount*loadTime));
			for (int i = loadCount * loadTime; i < CountMax; i++)
			{
				//加好友头像
				GameObject obj = null;
				if (sub_type == 1 && tab_friend.transform.childCount > 0)
				{
					obj = tab_friend.transform.GetChild(0).gameObject;
				}
				else if (sub_type == 2 && tab_Game.transform.childCount > 0)
				{
					obj = tab_Game.transform.GetChild(0).gameObject;
				}
				else if (sub_type == 3 && tab_apply.transform.childCount > 0)
				{
					obj = tab_apply.transform.GetChild(0).gameObject;
				}
				else
				{
					obj = UnityEngine.Object.Instantiate(tab_spr.gameObject);
				}

				obj.SetActive(true);
				Transform tranObj = obj.transform;
				tranObj.parent = new_table.transform;
				// Rows are placed by their absolute index, so a later page continues below the
				// rows already drawn.
				tranObj.localPosition = new Vector3(start_x_1, -start_y_1 - i * dis_y_1, 0);
				tranObj.localScale = Vector3.one;
				BYGameFriend friend = friendlist[i];
				
				SetList_Friend(friend, obj);
			}
			isSending = false;
			table.repositionNow = true;
			// The first page scrolls to the top. A later page scrolls to y = 180 + 5 * 116.6 +
			// (loadTime - 1) * 10 * 116.6, which is 763 for loadTime 1 and 1929 for loadTime 2.
			if (loadTime == 0)
			{
				SpringPanel.Begin(new_listView.gameObject, new Vector3(- 235, 0f, 0), 100f);
			}
			else
			{
				SpringPanel.Begin(new_listView.gameObject, new Vector3(- 235, y_scroll + (loadCount - 5) * dis_y_1 + (loadTime - 1) * loadCount * dis_y_1, 0), 100f);
			}
			GameTools.SetUIScrollViewScroll(new_listView, new_table.transform);
			isLoadOver = true;
		}

		//检测点背景
		public void CheckPoint()
		{
			// The applications tab gets a red dot while any application is held.
			if (FriendManage.friendArr_ApplyFriend.Count > 0)
			{
				spr_point.gameObject.SetActive(true);
			}
			else
			{
				spr_point.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Updates the lobby bottom-bar tag from the application list and, when the share award
		/// panel exists, the right-bar tag from its award count.
		/// </summary>
		public static void CheckLbBtnPoint()
		{
			if (FriendManage.friendArr_ApplyFriend.Count > 0)
			{
				UI_Lb_Bottom.self.SetApplyFriendTag(true);
			}
			else
			{
				UI_Lb_Bottom.self.SetApplyFriendTag(false);
			}
			//领取推荐奖励红点检测
			if (UI_ShareAward.self != null)
			{
				UI_Lb_Right.self.SetTuiJiamTag(UI_ShareAward.self.awardList.Count > 0);
			}
		}

		/// <summary>
		/// Handles the list after an application error the same way reply 110 does. When listCount
		/// is still larger than the entries held minus one, more remain on the server, so the
		/// current page's entries and rows are dropped and the page is requested again; otherwise
		/// friendHandle is removed locally and the rows are redrawn.
		/// </summary>
		public void CallBackError()
		{
			listCount--;
			if (self.listCount > FriendManage.friendArr_ApplyFriend.Count - 1)//
			{
				for (int i = 0; i < self.loadCount - 1; i++)
				{
					CPrint.printString("黑名单 i=" + i + ",数量count = " + FriendManage.friendArr_ApplyFriend.Count);
					if (FriendManage.friendArr_ApplyFriend[loadTime * self.loadCount] != null)
					{
						FriendManage.friendArr_ApplyFriend.RemoveAt(loadTime * self.loadCount);
						Transform aaa = self.table.transform.GetChild(0);
						aaa.parent = self.tab_apply.transform;
					}
				}
				SendMsg_GetApplyList(page_black);
			}
			else
			{
				FriendManage.friendArr_ApplyFriend.Remove(friendHandle);
				self.RefreshList();
			}

			CheckPoint();
		}

		/// <summary>
		/// Clears self, so the static reply handlers that check it leave the panel alone after it
		/// is gone.
		/// </summary>
		public override void DestroyUI()
		{
			base.DestroyUI();
			self = null;
		}


		/// <summary>
		/// Opens the panel. objEx must be null or a boxed int. 0 opens tab 1, or tab 3 when
		/// BY_GlobalData.isHaveApply is set; any other value opens that tab with the share screen.
		/// </summary>
		public override void ShowUI(object objEx)
		{
			base.ShowUI(objEx);

			isSending = false;
			
			int index = 0;
			//从Invite进来，查看邀請好友列表
			if (objEx != null)
			{
				index = (int)objEx;
			}

			page_black = 1;
			// The tab buttons are filled here, before RefreshTopAndBtn and before any OnClick can
			// use them.
			lefBtnArr[0] = btn_1_weixin;
			lefBtnArr[1] = btn_2_game;
			lefBtnArr[2] = btn_3_apply;
			lefBtnArr[3] = btn_4_nearly;
			lefBtnArr[4] = btn_5_recommend;

			lab_CallCount.gameObject.SetActive(false);
			lab_CallCount2.text = TextLib.GetText("alert_854");
			//加载UI_Friend_Bg
			UI_Friend_Bg.LoadUI();
			isLoadOver = true;

			// Old rows and cache entries beyond the first page are cleared before the list is
			// drawn again from page 1.
			ClearFriendList();
			RestoreInitial();

			this.index_Before = UI_Friend.sub_type;
			// Taken from the template row, so it is the head texture that new rows start with.
			this.default_Texture = this.spr_Friend.transform.FindChild("head_sprBg/head_tex").GetComponent<UITexture>().mainTexture;
			
			lab_Clone.gameObject.SetActive(false);
			loadTime = 0;
			numBefor = 0;
			joinWay = -1;
			countRefresh = 0;


			this.listView.transform.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
			// Guests only see a tip; none of the requests or tab setup below run for them.
			if (BY_GlobalData.IsGuest())
			{
				lab_Tishi.text = TextLib.GetText("alert_318");
				lab_Tishi.gameObject.SetActive(true);
			}
			else
			{

				// Loads the saved recall records into CallInfoArr, which SetList_Friend checks for
				// the 3-day limit on recalls.
				FriendManage.LoadPrefsData_HaveCallInfo();
				if (string.IsNullOrEmpty(FriendManage.callIDstr))
				{
					CPrint.printString("UI_Friend 邀请信息为空");
				}
				else
				{
					string[] arr = FriendManage.callIDstr.Split('|');
					foreach (string temp in arr)
					{
						CPrint.printString("UI_Friend inviteArr = " + temp);
						CallInfoArr.Add(temp);
					}
				}

				// Requests the game-friend IDs and gift state (reply 116), which decide the
				// add-first checks and the gift button sprites.
				UI_Friend.SendMsg_GetFriendId();

				// Start of today on the server, compared with each friend's centerTime day in
				// SetList_Friend.
				curTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);

				if(index == 0)
				{
					// Tab 1 draws from the cache when it holds entries and otherwise waits for
					// reply 117.
					if (!BY_GlobalData.isHaveApply)
					{
						UI_Friend.sub_type = 1;
						if (FriendManage.friendArr_ChannelGameFriend.Count == 0)
						{
							UI_Friend.SendMsg_GetWeixinOrQQFriend((int.Parse(BY_GlobalData.g_pid)), 1);
						}
						else
						{
							friendlist = FriendManage.friendArr_ChannelGameFriend;
							InitFriendList();
						}
					}
					else
					{
						UI_Friend.sub_type = 3;
						UI_Friend.SendMsg_GetApplyList(1);
					}
				}
				else
				{
					//选择好友列表
					UI_Friend.sub_type = index;

					UI_ShareMain.LoadUI(this.transform, new Vector3(0f,0f,0f));
					UI_ShareMain.ShowUI();
					lab_CallCount2.gameObject.SetActive(true);
				}

				UISprite UIspr = btn_1_weixin.transform.FindChild("spr").GetComponent<UISprite>();
				UISprite UIspr_Font = btn_1_weixin.transform.FindChild("spr_font").GetComponent<UISprite>();
				// g_pid sets the icon on the first tab and whether the nearby tab is shown. Value
				// "4" also loads the saved invites and moves the applications button into the
				// nearby button's place.
				if (BY_GlobalData.g_pid == string.Empty + 1)
				{
					GameTools.SetPicUISprite(UIspr, "by_hy_tjhy_qq");
					btn_4_nearly.gameObject.SetActive(true);
					btn_invite.gameObject.SetActive(false);
				}
				else if (BY_GlobalData.g_pid == string.Empty + 2)
				{
					GameTools.SetPicUISprite(UIspr, "by_hy_tjhy_weixin");
					btn_invite.gameObject.SetActive(false);
					btn_4_nearly.gameObject.SetActive(true);
				}
				else if (BY_GlobalData.g_pid == string.Empty + 4)
				{
					FriendManage.LoadInviteInfo();
					if (string.IsNullOrEmpty(FriendManage.inviteInfo))
					{
						CPrint.printString("UI_Friend 邀请信息为空");
					}
					else
					{
						string[] arr = FriendManage.inviteInfo.Split('|');
						foreach (string temp in arr)
						{
							CPrint.printString("UI_Friend inviteArr = " + temp);
							INvitedIdArr.Add(temp);
						}
					}

					btn_4_nearly.gameObject.SetActive(false);
					btn_invite.gameObject.SetActive(false);
					btn_3_apply.transform.localPosition = new Vector3(-322f,0f,0f);
					showTime++;
					if (showTime == 1)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_607"), null, null, false);
					}
				}

				UIspr_Font.MakePixelPerfect();
				RefreshTopAndBtn();
				// The add and invite buttons on the background panel are hidden only on tab 5.
				if (sub_type != 5)
				{
					UI_Friend_Bg.self.btn_addfriend.gameObject.SetActive(true);
					UI_Friend_Bg.self.btn_invite.gameObject.SetActive(true);
				}
				else
				{
					UI_Friend_Bg.self.btn_addfriend.gameObject.SetActive(false);
					UI_Friend_Bg.self.btn_invite.gameObject.SetActive(false);
				}
				PlayUIOpenVClose(0);//打开动画

				// The share screen is loaded under the panel when isopenTuijian is 1, so tab 5 can
				// show it later.
				if (GameSet.isopenTuijian == 1)
				{
					UI_ShareMain.LoadUI(this.transform, new Vector3(0f,0f,0f));
				}

				MyRoot.Enter_FullScreenUI_Hide();
			}

		}

		/// <summary>
		/// Destroys every pooled row under table and the holders, clears INvitedIdArr, which ShowUI
		/// loads again for g_pid "4", cuts the channel and game caches to their first page of 10,
		/// and clears the application and blacklist caches.
		/// </summary>
		void ClearFriendList()
		{
			INvitedIdArr.Clear();
			SpringPanel.Begin(listView.gameObject, new Vector3(-235, 0f, 0), 100f);
			Sdk.Tools.DestroyChild(table.transform);
			Sdk.Tools.DestroyChild(tab_friend.transform);
			Sdk.Tools.DestroyChild(tab_apply.transform);
			Sdk.Tools.DestroyChild(tab_apply1.transform);
			
			if(FriendManage.friendArr_ChannelGameFriend.Count>10)
				FriendManage.friendArr_ChannelGameFriend.RemoveRange(10,FriendManage.friendArr_ChannelGameFriend.Count-10);

			if(FriendManage.friendArr_BYGameFriend.Count>10)
				FriendManage.friendArr_BYGameFriend.RemoveRange(10,FriendManage.friendArr_BYGameFriend.Count-10);

			FriendManage.friendArr_ApplyFriend.Clear();
			FriendManage.friendArr_BlackFriend.Clear();
		}

		/// <summary>
		/// Hides the holders and the tab-specific controls and resets the filter labels and the
		/// search box to their first values.
		/// </summary>
		void RestoreInitial()
		{
			tab_friend.SetActive(false);
			tab_apply.SetActive(false);
			tab_apply1.SetActive(false);
			tab_Game.SetActive(false);
			btn_mask.gameObject.SetActive(false);
			panel_Remove.gameObject.SetActive(false);
			tog_recemassage.gameObject.SetActive(false);
			btn_addfriend.gameObject.SetActive(false);
			tog_position.gameObject.SetActive(false);
			tog_man.gameObject.SetActive(false);
			tog_woman.gameObject.SetActive(false);
			btn_change.gameObject.SetActive(false);
			lab_Tishi.gameObject.SetActive(false);
			lab_fron_online.text = dayStrArr2[0];
			lab_font_hour.text = hourStrArr2[0];
			lab_font_paobei.text = paobeiStrArr[0];
			lab_font_sex.text = sexStrArr[0];
			searchIDInput.value = string.Empty;
		}

		/// <summary>
		/// Checks membership in BY_GlobalData.friendIDList, the ID list filled by reply 116.
		/// </summary>
		public static bool isBYFriend(int memberID)
		{
			for (int i = 0; i < BY_GlobalData.friendIDList.Count; i++)
			{
				if (memberID == BY_GlobalData.friendIDList[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same as the five-argument overload with isForceSend false.
		/// </summary>
		public static void SendMsg_ApplyAddFriend(int playerID, string str_YZ, int way, int pid)
		{
			SendMsg_ApplyAddFriend(playerID, str_YZ, way, pid, false);
			
		}

		/// <summary>
		/// Sends application request 111 through lobby HTTP in the lobby and through DispatcherUtil
		/// with the game's HTTP key in a game; in any other state nothing is sent. joinWay is
		/// stored for reply 111.
		/// </summary>
		public static void SendMsg_ApplyAddFriend(int playerID, string str_YZ, int way, int pid, bool isForceSend)
		{
			CPrint.printString("SendMsg_AddFriend pid = " + pid);
			sendMsg_Apply send = new sendMsg_Apply();
			send.playerID = playerID;
			send.yanzheng = str_YZ;
			UI_Friend.joinWay = way;
			if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
			{
				BY_LbHttpMsgReq.HttpSendMsg(111, send, isForceSend, true);
			}
			else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
			{
				DispatcherUtil.SendMsg(111, send, (GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishHttpKey);
			}
		}



		/// <summary>
		/// Page 1 clears the cached channel list, so reply 117 builds it again; later pages are
		/// appended.
		/// </summary>
		private static void SendMsg_GetWeixinOrQQFriend(int pid, int page)
		{
			CPrint.printString("SendMsg_GetWeixinOrQQFriend page = " + page);
			sendMsg_GetWXOrQQ send = new sendMsg_GetWXOrQQ();
			CPrint.printString("pid = " + pid);
			send.page = page;
			if (page == 1)
			{
				FriendManage.friendArr_ChannelGameFriend.Clear();
			}
			UI_Friend.isSending = true;
			BY_LbHttpMsgReq.HttpSendMsg(117, send, true);
		}

		/// <summary>
		/// The cache for the current tab is cleared only on page 1 and only while the AQ_Friend
		/// screen is closed, because reply 118 also feeds that screen.
		/// </summary>
		public static void SendMsg_GetFriendList(int page, int friendType)
		{
			CPrint.printString("SendMsg_GetFriendList");
			sendMsg_List send = new sendMsg_List();
			send.page = page;
			send.friendType = friendType;
			UI_Friend.searchType = friendType;
			if (AQ_Friend.self == null && UI_Friend.page_black == 1)//不是搜索赠送界面，清除信息
			{
				
				if(sub_type == 2)
				{
					FriendManage.friendArr_BYGameFriend.Clear();
				}
				else if(sub_type == 3)
				{
					FriendManage.friendArr_ApplyFriend.Clear();
				}
			}
			UI_Friend.isSending = true;
			BY_LbHttpMsgReq.HttpSendMsg(118, send, true);
		}

		/// <summary>
		/// Stores the friend in friendHandle before sending 107, because reply 107 acts on it.
		/// </summary>
		public static void SendMsg_AddFriend(BYGameFriend friend)
		{
			CPrint.printString("SendMsg_AddFriend userID = " + friend.userID);
			sendMsg send = new sendMsg();
			send.pid = friend.userID;
			UI_Friend.friendHandle = friend;
			BY_LbHttpMsgReq.HttpSendMsg(107, send, true);
		}

		/// <summary>
		/// The pid argument is only logged; the request carries only the comma-joined openIds.
		/// </summary>
		public static void SendMsg_Nearly(int pid, string openIDstr)
		{
			CPrint.printString("SendMsg_Nearly");
			sendMsg_Near send = new sendMsg_Near();
			send.openIDstr = openIDstr;
			CPrint.printString("openIDstr = " + openIDstr);
			BY_LbHttpMsgReq.HttpSendMsg(113, send, true);
		}

		/// <summary>
		/// User ID of the last give request, read by reply 114.
		/// </summary>
		public static int userId_Give = 0;

		/// <summary>
		/// isSending is set only while the panel is active, so a give sent from another screen does
		/// not block this panel.
		/// </summary>
		public static void SendMsg_GiveMoney(int id)
		{
			CPrint.printString("SendMsg_GiveMoney");
			sendMsg send = new sendMsg();
			send.pid = id;
			userId_Give = id;
			//赠送金币专用
			if (self != null && self.gameObject.activeSelf)
			{
				isSending = true;
			}
			BY_LbHttpMsgReq.HttpSendMsg(114, send, true);
		}

		/// <summary>
		/// Sent through lobby HTTP in the lobby and through DispatcherUtil in a game, like
		/// SendMsg_ApplyAddFriend.
		/// </summary>
		public static void SendMsg_GetFriendId()
		{
			CPrint.printString("SendMsg_GetFriendId");
			sendMsg_FriendID send = new sendMsg_FriendID();
			if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
			{
				BY_LbHttpMsgReq.HttpSendMsg(116, send, true);
			}
			else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
			{
				DispatcherUtil.SendMsg(116, send, (GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishHttpKey);
			}
		}

		public static void SendMsg_FriendCall(int friendId)
		{
			CPrint.printString("SendMsg_FriendCall friendId = " + friendId);
			sendMsg send = new sendMsg();
			send.pid = friendId;
			BY_LbHttpMsgReq.HttpSendMsg(123, send, true);
		}

		/// <summary>
		/// Decodes every friend reply by message id. List payloads are read with DataInputStream
		/// from offset 4, and strings are read at fixed widths: openId 52, name 32, head URL 256,
		/// online time as 20 characters turned into a long, message 40. In replies 118 and 122 the
		/// friend type and message come before openId, unlike replies 117 and 113, so the read
		/// order must match each layout exactly.
		/// </summary>
		public static void HandleInfoRes(int byMsgType, byte[] pMsg)
		{
			CPrint.printWarning("UI_Friend byMsgType=" + Sdk.Tools.IntTo0xStr(byMsgType) + ",pMsg=" + pMsg);
			// Reply 117: channel friends. It clears isSending first, even for an empty payload.
			if (byMsgType == 117)
			{
				UI_Friend.isSending = false;
				if (pMsg == null || pMsg.Length <= 0)
				{
					return;
				}
				DataInputStream resp = new DataInputStream(pMsg, 4);
				int count = resp.ReadInt();//总人数
				if (self != null)
				{
					self.listCount = count;
				}
				// relationNum is one less than the server total when g_pid is "2" and equal to it
				// otherwise; OnDragFinished compares against it.
				if (BY_GlobalData.g_pid == string.Empty + 2)
				{
					relationNum = count - 1;
				}
				else
				{
					relationNum = count;
				}
				CPrint.printString("totleCount = " + count);
				int friendCount = resp.ReadInt();
				CPrint.printString("mCount=" + friendCount);
				for (int i = 0; i < friendCount; i++)
				{
					BYGameFriend friend = new BYGameFriend();
					friend.userID = resp.ReadInt();
					friend.openId = resp.ReadString(52);
					friend.nickName = resp.ReadString(32);
					
					friend.nickName = MaskWordNew.MaskWork(friend.nickName);
					
					friend.sex = resp.ReadInt();
					friend.headIconUrl = resp.ReadString(256);
					friend.lv_vip = resp.ReadInt();
					friend.lv = resp.ReadInt();
					friend.time_OnlineTime = Tools.str2Long(resp.ReadString(20));
					friend.centerTime = resp.ReadLong();//用户中心id
					friend.platform = resp.ReadInt();//平台
					friend.qqMemberType = resp.ReadInt();
					
					// The player's own ID is left out of the channel list.
					if (friend.userID != BY_GlobalData.m_iUserId)
					{
						FriendManage.friendArr_ChannelGameFriend.Add(friend);
					}
					friend.Print();
				}

				// The list is redrawn only when the panel is active and tab 1 is open; otherwise
				// the data just stays in the cache.
				if (self != null && self.gameObject != null && self.gameObject.activeSelf 
				    && sub_type == (int)subType.type_Weixin)
				{
					friendlist = FriendManage.friendArr_ChannelGameFriend;
					self.InitFriendList();
				}
			}
			else if (byMsgType == 113)
			{
				// Reply 113: nearby players. nearlyList is rebuilt from scratch and game friends
				// are left out.
				if (pMsg == null || pMsg.Length <= 0)
				{
					return;
				}
				DataInputStream resp = new DataInputStream(pMsg, 4);
				int friendCount = resp.ReadInt();
				CPrint.printString("len=" + friendCount);
				UI_Friend.nearlyList.Clear();
				for (int i = 0; i < friendCount; i++)
				{
					BYGameFriend friend = new BYGameFriend();
					friend.userID = resp.ReadInt();
					friend.openId = resp.ReadString(52);
					friend.nickName = resp.ReadString(32);
									
					friend.nickName = MaskWordNew.MaskWork(friend.nickName);
					
					friend.sex = resp.ReadInt();
					friend.headIconUrl = resp.ReadString(256);
					friend.lv_vip = resp.ReadInt();
					friend.lv = resp.ReadInt();
					friend.time_OnlineTime = Tools.str2Long(resp.ReadString(20));
					friend.centerTime = resp.ReadLong();
					friend.platform = resp.ReadInt();//平台
					friend.qqMemberType = resp.ReadInt();
					friend.Print();
					if (!self.isHaveWeixinFriend(friend))
					{
						nearlyList.Add(friend);
					}
				}
				self.RefreshlefBtn();

			}
			else if (byMsgType == 118)
			{
				// Reply 118: game friends, blacklist and applications in one list, split by friend
				// type. An empty payload also lets UI_GiveNew ask for data again.
				UI_Friend.isSending = false;
				if (pMsg == null || pMsg.Length <= 0)
				{
					UI_GiveNew.isSending_getData = false;
					return;
				}



				DataInputStream resp = new DataInputStream(pMsg, 4);
				int count = resp.ReadInt();//总人数
				CPrint.printString("count =" + count);
				AQ_Friend.friendCount = count;
				LocalData.Save("IsHaveFriend_useRanking", "1");

				int friendCount = resp.ReadInt();
				CPrint.printString("len=" + friendCount);

				// The game-friend cache is reset only on page 1 of a friendType 1 request, so
				// later pages are appended to it.
				if (searchType == 1 && UI_Friend.page_black == 1)
				{
					gameFriendNum = count;
					if (FriendManage.friendArr_BYGameFriend == null)
					{
						FriendManage.friendArr_BYGameFriend = new List<BYGameFriend>();
					}
					else
					{
						FriendManage.friendArr_BYGameFriend.Clear();
					}
				}
				if (self != null)
				{
					self.listCount = count;
				}
				for (int i = 0; i < friendCount; i++)
				{
					BYGameFriend friend = new BYGameFriend();
					friend.userID = resp.ReadInt();
					friend.nickName = resp.ReadString(32);
					friend.nickName = MaskWordNew.MaskWork(friend.nickName);
					friend.sex = resp.ReadInt();
					friend.headIconUrl = resp.ReadString(256);
					friend.lv_vip = resp.ReadInt();
					friend.lv = resp.ReadInt();
					friend.time_OnlineTime = Tools.str2Long(resp.ReadString(20));
					friend.friendType = (BYGameFriend.BYGameFriendType)resp.ReadInt();
					friend.message = resp.ReadString(40);
					friend.openId = resp.ReadString(52);
					friend.centerTime = resp.ReadLong();//用户中心id
					friend.platform = resp.ReadInt();//平台
					friend.qqMemberType = resp.ReadInt();
					if (friend.friendType == BYGameFriend.BYGameFriendType.Type_Friend)
					{
						FriendManage.friendArr_BYGameFriend.Add(friend);
					}
					else if (friend.friendType == BYGameFriend.BYGameFriendType.Type_Blacklist)
					{
						FriendManage.friendArr_BlackFriend.Add(friend);
					}
					else if (friend.friendType == BYGameFriend.BYGameFriendType.Type_Apply)
					{
						CPrint.printString("添加申请小明");
						FriendManage.friendArr_ApplyFriend.Add(friend);
					}
					friend.Print();
				}

				//检查刷新
				if (AQ_Friend.self != null && AQ_Friend.self.gameObject && AQ_Friend.self.gameObject.activeSelf)
				{
					// An open AQ_Friend or UI_GiveNew screen takes the reply and returns early,
					// which also skips the red-dot update at the end.
					AQ_Friend.self.CallBack_Send(byMsgType);
					return;
				}
				else if (UI_GiveNew.self != null && UI_GiveNew.self.gameObject && UI_GiveNew.self.gameObject.activeSelf)
				{
					UI_GiveNew.self.CallBack_Send(count, 1);
					UI_GiveNew.isSending_getData = false;
					return;
				}
				else if (self != null)
				{
					//申请界面才更新
					if (sub_type == (int)subType.type_apply)
					{
						// Only the applications and game tabs redraw from this reply.
						friendlist = FriendManage.friendArr_ApplyFriend;
						self.InitFriendList();
					}
						//游戏好友才更新
					else if (sub_type == (int)subType.type_game)
					{
						friendlist = FriendManage.friendArr_BYGameFriend;
						self.InitFriendList();
					}
					if (self.gameObject != null && self.gameObject.activeSelf)
					{
						self.CheckPoint();
					}
				}
				CheckLbBtnPoint();
			}


			else if (byMsgType == 108
			         || byMsgType == 109)
			{
				// Replies 108 (remove) and 109 (blacklist). They need friendHandle, and the list
				// is rebuilt only when the game tab is open.
				if (friendHandle != null)
				{
					if (sub_type == (int)subType.type_apply)
					{
						int index = 0;
						for (int i = 0; i < friendlist.Count; i++)
						{
							if (friendHandle.userID == friendlist[i].userID)
							{
								index = i;
								break;
							}
						}
						friendHandle.friendType = BYGameFriend.BYGameFriendType.Type_No;
						FriendManage.friendArr_BYGameFriend.Remove(friendHandle);
					}
					else if (sub_type == (int)subType.type_game)
					{
						if (byMsgType == 108)
						{
							// After removing, if the lowered listCount is still larger than the
							// entries held minus one, more friends remain on the server, so this
							// page's entries and rows are dropped and the page is fetched again.
							// With 15 left and 10 held, 15 > 9 fetches again; with 8 left and 9
							// held, 8 > 8 fails and the friend is removed locally.
							friendHandle.friendType = BYGameFriend.BYGameFriendType.Type_No;
							self.listCount--;
							if (self.listCount > FriendManage.friendArr_BYGameFriend.Count - 1)//
							{
								for (int i = 0; i < self.loadCount; i++)
								{
									CPrint.printString("黑名单 i=" + i + ",数量count = " + FriendManage.friendArr_BYGameFriend.Count);
									if (FriendManage.friendArr_BYGameFriend[loadTime * self.loadCount] != null)
									{
										FriendManage.friendArr_BYGameFriend.RemoveAt(loadTime * self.loadCount);
										Transform aaa = self.table.transform.GetChild(0);
										aaa.parent = self.tab_friend.transform;
									}
								}
								SendMsg_GetFriendList(page_black, 1);
							}
							else
							{
								FriendManage.friendArr_BYGameFriend.Remove(friendHandle);
								self.RefreshList();
							}
							//调整红点信息
							Task.AddTaskTimes((int)MissionType.MT_UseRanking, -1);

						}
						else if (byMsgType == 109)
						{
							// Blacklisting moves the friend into the blacklist cache and then uses
							// the same fetch-again or remove-locally choice as removal.
							FriendManage.friendArr_BlackFriend.Add(friendHandle);
							self.blackCount++;

							self.listCount--;
							CPrint.printString("self.listCount = " + self.listCount + "==>FriendManage.friendArr_BYGameFriend.Count = " + FriendManage.friendArr_BYGameFriend.Count);
							if (self.listCount > FriendManage.friendArr_BYGameFriend.Count - 1)//
							{
								for (int i = 0; i < self.loadCount - 1; i++)
								{
									CPrint.printString("本地好友 i=" + i + ",数量count = " + FriendManage.friendArr_BYGameFriend.Count);
									if (FriendManage.friendArr_BYGameFriend[loadTime * self.loadCount] != null)
									{
										FriendManage.friendArr_BYGameFriend.RemoveAt(loadTime * self.loadCount);
										Transform aaa = self.table.transform.GetChild(0);
										aaa.parent = self.tab_friend.transform;
									}
								}
								SendMsg_GetFriendList(page_black, 1);
							}
							else
							{
								FriendManage.friendArr_BYGameFriend.Remove(friendHandle);
								self.RefreshList();
							}
						}
						// Keeps friendIDArr in step and, once gameFriendNum reaches 0, saves "0"
						// for the IsHaveFriend_useRanking key.
						friendIDArr.Remove(friendHandle.userID);
						//保存信息
						if (self != null)
						{
							gameFriendNum--;
							if (gameFriendNum == 0)//删除之后为0，保存添加的好友作为原始退出位置
							{
								LocalData.Save("IsHaveFriend_useRanking", "0");
							}
						}
					}
				}
			}
			else if (byMsgType == 107)
			{
				// Reply 107: the add succeeded. The pending isFromSend or isFromJinbi action
				// continues here and its flag is cleared.
				if (isFromSend)
				{
					//判断VIP等级
					BY_LbPlayerNode lbplayer = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
					// Same VIP gate as the btn_Give click, using m_iTotalInfullNum / 100.
					int vipLevel = BY_VipProfiles.GetVipLevel(lbplayer.m_iTotalInfullNum / 100);

					if (vipLevel < BY_GlobalData.presentLimitVipLv)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_330", new object[]
						{
							BY_GlobalData.presentLimitVipLv
						}), string.Empty, null, false, null, 10, null, false);
					}
					else
					{
						string[] stri_arr = new string[]{"1",friendHandle.userID.ToString(),friendHandle.nickName};
						GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Bag, stri_arr, 0f, 0f);//打开赠送界面
						self.gameObject.SetActive(false);
					}
					isFromSend = false;
				}

				if (isFromJinbi)
				{
					//请求发送金币
					SendMsg_GiveMoney(friendHandle.userID);
					isFromJinbi = false;
				}

				// On the applications tab the friend is marked as a friend and the tab is
				// reloaded; on other tabs it is added to the game-friend cache and to friendIDArr.
				if (sub_type == 3)
				{
					if (friendHandle != null)
					{
						int index = 0;
						for (int i = 0; i < friendlist.Count; i++)
						{
							if (friendHandle.userID == friendlist[i].userID)
							{
								index = i;
								break;
							}
						}
						friendHandle.friendType = BYGameFriend.BYGameFriendType.Type_Friend;
						self.RefreshlefBtn();
					}
				}
				else
				{
					friendHandle.friendType = BYGameFriend.BYGameFriendType.Type_Friend;
					FriendManage.friendArr_BYGameFriend.Add(friendHandle);
					friendIDArr.Add(friendHandle.userID);
				}
				//保存信息
				LocalData.Save("IsHaveFriend_useRanking", "1");
				// Every successful add raises gameFriendNum and the ranking task count.
				gameFriendNum++;
				Task.AddTaskTimes((int)MissionType.MT_UseRanking, 1);
			}
			else if (byMsgType == 111)
			{
				// Reply 111: application sent. The send time is recorded for UI_RoleInfo, and when
				// joinWay is 0 the applied ID is added to the applied list, saved joined with '|',
				// and the recommend list is redrawn.
				CPrint.printString("UI_Friend 好友申请验证");
				UI_RoleInfo.time_SendAdd = BY_GlobalData.GetServerTime();
				if (UI_Friend.joinWay == 0)
				{
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_328"));
					if (UI_Friend_SceondInfoUI.self != null && UI_Friend_SceondInfoUI.self.gameObject != null && UI_Friend_SceondInfoUI.self.gameObject.activeSelf
					    && UI_Friend_SceondInfoUI.friend_Add != null)
					{
						FriendManage.haveapplyInfo.Add(UI_Friend_SceondInfoUI.friend_Add.userID);
						FriendManage.applyIDstr = FriendManage.applyIDstr + "|" + UI_Friend_SceondInfoUI.friend_Add.userID;
						FriendManage.SavePrefsData_HaveAppList(BY_GlobalData.GetServerTime(), FriendManage.applyIDstr);
						UI_Friend_SceondInfoUI.self.initRecomList();
						UI_Friend_SceondInfoUI.friend_Add = null;
					}
				}
			}
			else if (byMsgType == 114)
			{
				// Reply 114: gift result. The ID is recorded in GiveIdArr before the payload is
				// read, so the gift counts toward the limit of 5 even when the first byte says the
				// player does not qualify.
				DataInputStream resp = new DataInputStream(pMsg, 4);
				int id = 0;
				id = userId_Give;
				userIDArr = userIDArr + "," + userId_Give.ToString();
				GiveIdArr.Add(userId_Give);
				bool isHaveOpenId = resp.ReadByte() == 1;//是否有赠送资格 0：没有资格 1 有资格。
				CPrint.printString("UI_Friend isHaveOpenId = " + isHaveOpenId);
				// A first byte of 1 is followed by a 52-character openId; the message screen opens
				// only when isOpenAbility is 1 and is drawn 50 depth levels above the ranking
				// view.
				if (isHaveOpenId)
				{
					string callOpenId = resp.ReadString(52);//接收方openId
					CPrint.printString("UI_Friend callOpenId = " + callOpenId);
					if(GameSet.isOpenAbility == 1)
					{
						GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_SendFriendMsg, callOpenId, 0f, 0f);//打开送祝福界面
						if (UI_SendFriendMsg.self != null)
						{
							UI_SendFriendMsg.self.gameObject.GetComponent<UIPanel>().depth = UI_RankingPanel.self.sv_rank.GetComponent<UIPanel>().depth + 50;
						}
					}
					else
					{
						InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_355"));
					}
				}
				else
				{
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_355"));
				}
				
				// go_Btn must still point at the clicked btn_Tili when the panel is active,
				// because its Background sprite is swapped here.
				if (self != null && self.gameObject.activeSelf)
				{
					UISprite btn_jbBg = go_Btn.transform.FindChild("Background").GetComponent<UISprite>();
					PicLib.SetUISpriteByNum(btn_jbBg, "by_friend_send02");
				}
				UI_RankingPanel.UpdateGiveMoney(id);
				UI_Friend.isSending = false;
			}
			else if (byMsgType == 116)
			{
				// Reply 116: game-friend IDs and gift state. A fixed header is read with XConvert,
				// then mCount friendID records, then the recall counters and the list of claimed
				// award values.
				if (pMsg == null || pMsg.Length <= 0)
				{
					return;
				}
				int skip = 0;
				//内容信息
				Msg_result_FriendID msg = XConvert.ToObject<Msg_result_FriendID>(pMsg, ref skip);
				CPrint.printString("countGive=" + msg.countGive);
				CPrint.printString("countReceive=" + msg.countReceive);
				CPrint.printString("strUserID=" + msg.strUserID);
				CPrint.printString("iResult=" + msg.iResult);
				CPrint.printString("mCount=" + msg.mCount);
				// GiveIdArr is rebuilt from the comma-separated strUserID; a null string leaves it
				// empty.
				UI_Friend.GiveIdArr.Clear();
				if (msg.strUserID == null)
				{
					userIDArr = string.Empty;
					UI_Friend.GiveIdArr = new List<int>();
				}
				else
				{
					userIDArr = msg.strUserID;
					int[] GiveIdIntArr = Tools.splitStrToIntArr(msg.strUserID, ",", false);
					for (int i = 0; i < GiveIdIntArr.Length; i++)
					{
						CPrint.printString("UI_Friend GiveIdIntArr[k]" + GiveIdIntArr[i]);
						UI_Friend.GiveIdArr.Add(GiveIdIntArr[i]);
					}
					Debug.LogError("GiveIdArr = " + UI_Friend.GiveIdArr.Count);
				}

				// The friend records follow the header directly. With a header of size S, records
				// of size F and mCount 3, the reads happen at S, S + F and S + 2F, and skip ends
				// at S + 3F, where the counters begin.
				if (msg.iResult == 0)
				{
					int size = XConvert.GetObjectSize<Msg_result_FriendID>();
					int sizeFriend = XConvert.GetObjectSize<friendID>();
					int iSize = size;
					skip = iSize;
					if (BY_GlobalData.friendIDList == null)
					{
						BY_GlobalData.friendIDList = new List<int>();
					}
					else
					{
						BY_GlobalData.friendIDList.Clear();
					}		
					friendIDArr.Clear();
					for (int i = 0; i < msg.mCount; i++)
					{
						friendID friendId = XConvert.ToObject<friendID>(pMsg, ref skip);
						CPrint.printString("msg.id =" + friendId.userID);
						BY_GlobalData.friendIDList.Add(friendId.userID);
						friendIDArr.Add(friendId.userID);
						iSize += sizeFriend;
						skip = iSize;
					}

					DataInputStream resp = new DataInputStream(pMsg, skip);
					ShareData.haveCallRoleCount = resp.ReadInt();
					ShareData.haveCallBackRoleCount = resp.ReadInt();

					int giftCount = resp.ReadInt();
					ShareData.haveGainCallBackAwardList.Clear();

					
					CPrint.printString("UI_Friend ShareData.haveCallRoleCount = " + ShareData.haveCallRoleCount + "haveCallBackRoleCount = " + ShareData.haveCallBackRoleCount);

					// Each claimed award value marks the first m_listCallAwardByMeAttri entry with
					// the same num as gained.
					for(int i=0;i<giftCount;i++)
					{
						int temp = resp.ReadInt();
						ShareData.haveGainCallBackAwardList.Add(temp);
						//召回好友领取次数
						for (int b = 0; b < ShareData.m_listCallAwardByMeAttri.Count; b++)
						{
							if (ShareData.m_listCallAwardByMeAttri[b].num == temp)
							{
								ShareData.m_listCallAwardByMeAttri[b].isGain = true;
								break;
							}
						}
					}
				}
			}
			else if (byMsgType == 123)
			{
				// Reply 123: recall sent. The button is hidden and disabled and the recall is
				// recorded; the award is granted and haveCallRoleCount raised only while the count
				// is below 10.
				InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_354"));
				go_btn_Call.SetActive(false); 
				go_btn_Call.GetComponent<UIButton>().enabled = false;
				go_btn_Call.transform.FindChild("Background").gameObject.SetActive(false);
				self.OnCallBackBtn();
				if (ShareData.haveCallRoleCount >= 10)
				{
					return;
				}
				++ShareData.haveCallRoleCount;
				GoodsNetSender.AddAward(new int[][]{new int[] { 0, 200 }});


			}
			else if (byMsgType == 110)
			{
				// Reply 110: application handled. It acts only while the applications tab is open,
				// and an agree also adds the friend to the game-friend cache.
				if (sub_type == 3)
				{
					if (applyHandle == 1)
					{
						FriendManage.friendArr_BYGameFriend.Add(friendHandle);
						friendIDArr.Add(friendHandle.userID);
						self.listCount--;
						gameFriendNum++;
						//保存信息
						LocalData.Save("IsHaveFriend_useRanking", "1");
						Task.AddTaskTimes((int)MissionType.MT_UseRanking, 1);
					}
					else if (applyHandle == 2)
					{
						self.listCount--;
					}

					// The same fetch-again or remove-locally choice as the removal reply, applied
					// to the application list.
					if (self.listCount > FriendManage.friendArr_ApplyFriend.Count - 1)//
					{
						for (int i = 0; i < self.loadCount - 1; i++)
						{
							CPrint.printString("黑名单 i=" + i + ",数量count = " + FriendManage.friendArr_ApplyFriend.Count);
							if (FriendManage.friendArr_ApplyFriend[loadTime * self.loadCount] != null)
							{
								FriendManage.friendArr_ApplyFriend.RemoveAt(loadTime * self.loadCount);
								Transform aaa = self.table.transform.GetChild(0);
								aaa.parent = self.tab_apply.transform;
							}
						}
						SendMsg_GetApplyList(page_black);
					}
					else
					{
						FriendManage.friendArr_ApplyFriend.Remove(friendHandle);
						self.RefreshList();
					}

					applyHandle = 0;

					//检查红点
					self.CheckPoint();
				}
			}
			else if (byMsgType == 122)
			{
				// Reply 122: a page of applications, appended to the cache; only entries of type
				// Type_Apply are kept.
				UI_Friend.isSending = false;
				if (pMsg == null || pMsg.Length <= 0)
				{
					return;
				}
				DataInputStream resp = new DataInputStream(pMsg, 4);
				int count = resp.ReadInt();//总人数
				CPrint.printString("count =" + count);
				int friendCount = resp.ReadInt();
				CPrint.printString("len=" + friendCount);

				if (self != null)
				{
					self.listCount = count;
				}
				for (int i = 0; i < friendCount; i++)
				{
					BYGameFriend friend = new BYGameFriend();
					friend.userID = resp.ReadInt();
					friend.nickName = resp.ReadString(32);
					friend.nickName = MaskWordNew.MaskWork(friend.nickName);
					friend.sex = resp.ReadInt();
					friend.headIconUrl = resp.ReadString(256);
					friend.lv_vip = resp.ReadInt();
					friend.lv = resp.ReadInt();
					friend.time_OnlineTime = Tools.str2Long(resp.ReadString(20));
					friend.friendType = (BYGameFriend.BYGameFriendType)resp.ReadInt();
					friend.message = resp.ReadString(40);
					friend.openId = resp.ReadString(52);
					friend.centerTime = resp.ReadLong();//用户中心id
					friend.platform = resp.ReadInt();//平台
					friend.qqMemberType = resp.ReadInt();
					if (friend.friendType == BYGameFriend.BYGameFriendType.Type_Apply)
					{
						CPrint.printString("添加申请小明");
						FriendManage.friendArr_ApplyFriend.Add(friend);
					}
					friend.Print();
				}

				// friendlist is pointed at the application cache and drawn whatever tab is open,
				// as long as the panel exists.
				if (self != null)
				{
					friendlist = FriendManage.friendArr_ApplyFriend;
					self.InitFriendList();
					if (self.gameObject != null && self.gameObject.activeSelf)
					{
						self.CheckPoint();
					}
				}

				CheckLbBtnPoint();
			}
		}

		/// <summary>
		/// The byte message type lets the same payload serve both removal (108) and the delete
		/// confirmation.
		/// </summary>
		public static void SendMsg_RemoveFriend(byte msgType, BYGameFriend friend)
		{
			CPrint.printString("SendMsg_RemoveFriend");
			sendMsg send = new sendMsg();
			send.pid = friend.userID;
			UI_Friend.friendHandle = friend;
			BY_LbHttpMsgReq.HttpSendMsg(msgType, send, true);
		}

		public static void SendMsg_BlackList(BYGameFriend friend)
		{
			CPrint.printString("SendMsg_OperatorFriend");
			sendMsg send = new sendMsg();
			send.pid = friend.userID;
			UI_Friend.friendHandle = friend;
			BY_LbHttpMsgReq.HttpSendMsg(109, send, true);
		}

		/// <summary>
		/// way 1 agrees and 2 refuses; it is also stored in joinWay.
		/// </summary>
		public static void SendMsg_OperationApply(int playerID, int way)
		{
			sendMsg_Operation send = new sendMsg_Operation();
			send.playerID = playerID;
			send.handleWay = way;
			UI_Friend.joinWay = way;
			BY_LbHttpMsgReq.HttpSendMsg(110, send, true);
		}

		/// <summary>
		/// Reuses the page-only payload of the channel-friend request, under message id 122.
		/// </summary>
		public static void SendMsg_GetApplyList(int page)
		{
			sendMsg_GetWXOrQQ send = new sendMsg_GetWXOrQQ();
			send.page = page;
			BY_LbHttpMsgReq.HttpSendMsg(122, send, true);
		}


		/// <summary>
		/// The request and reply classes use sequential layout, so their fields are written and
		/// read in declaration order; every request starts with an LBMsgHeadDef header.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		class sendMsg
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int pid;
		}

		[StructLayout(LayoutKind.Sequential)]
		class sendMsg_FriendList
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();

		}

		[StructLayout(LayoutKind.Sequential)]
		class sendMsg_List
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int page;
			public int friendType;
		}

		[StructLayout(LayoutKind.Sequential)]
		class sendMsg_Near
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			[MyAttribute(400)]
			public string openIDstr;
		}

		[StructLayout(LayoutKind.Sequential)]
		class sendMsg_Apply
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int playerID;
			[MyAttribute(40)]
			public string yanzheng;
		}

		[StructLayout(LayoutKind.Sequential)]
		class sendMsg_GetWXOrQQ
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int page;
		}

		[StructLayout(LayoutKind.Sequential)]
		class sendMsg_FriendID
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		}



		[StructLayout(LayoutKind.Sequential)]
		class Msg_result
		{ 
			public int iResult;
			public int mCount;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class friendID
		{
			public int userID;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class Msg_result_WXOrQQ
		{
			public int iResult;
			public int totleCount;
			public int mCount;
		}

		[StructLayout(LayoutKind.Sequential)]
		class Msg_result_game
		{
			public int iResult;
			public int count;
			public int mCount;
		}

		/// <summary>
		/// Fixed header of reply 116. XConvert.GetObjectSize of this class is where the friendID
		/// records begin.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		class Msg_result_FriendID
		{
			public int iResult;
			public int countGive;
			public int countReceive;
			[MyAttribute(80)]
			public string strUserID;
			public int mCount;
		}

		[StructLayout(LayoutKind.Sequential)]
		class sendMsg_Operation
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int playerID;
			public int handleWay;
		}

		/// <summary>
		/// The tab ids 1 to 5; sub_type is compared with these values cast to int.
		/// </summary>
		private enum subType
		{
			type_Weixin = 1,
			type_game,
			type_apply,
			type_near,
			type_recommend
		}
	}
}
