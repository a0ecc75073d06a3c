/*
 * Drives the activity panel. It shows each activity the manager reports as showable as a tab,
 * shows the selected one's time range, note and content, and turns clicks into claim, exchange,
 * jump and rebate requests. ShowUI either requests activity data or calls InitTabList, which
 * fills, sorts and selects tabs. SelectTab sets the manager's current activity, then
 * SetContentShow picks a layout by show type and activity type. The static sendActivityItem holds
 * the item of the last claim or exchange for callbacks, timeouts and status queries, and the
 * manager's isSendBill flag blocks every click while set. Static DownLoadPic fetches tab pictures
 * in steps during loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using UnityEngine;
using LitJson;
using Sdk;
using DG.Tweening;
using PokerCommon.Music;
using PokerCommon.Resource;
using PokerCommon.Util;

namespace Happy_BuYu.CustomActivity
{
	/// <summary>
	/// Awake publishes the instance through the static self, which static code such as
	/// GoToActivity's share branch reads, so those calls need a live panel.
	/// </summary>
	public class UI_CustomizeActivity : BY_BasePanel
	{
		private const string TAG = "UI_CustomizeActivity ";
		
		/// <summary>
		/// Pictures fetched per DownLoadPic step; step n starts at index (n - 1) * 3 of the
		/// showable list.
		/// </summary>
		private const int downloadPicture_everStep_PicCount = 3;
		/// <summary>
		/// Last step number. At this step the per-step cap no longer applies, so step 5 takes every
		/// remaining activity from index 12 on.
		/// </summary>
		private const int downloadPicture_stepMax = 5;
		
		
		/// <summary>
		/// Set in Awake and set back to null in DestroyUI.
		/// </summary>
		public static UI_CustomizeActivity self;
		
		
		public UIPanel panel_Close;
		
		public UIButton btn_Close;
	
		public UIButton btn_TabArrow;
		
		public UIButton btn_TopTabNotice;
		
		public UISprite spr_NoticeRedPoint;
		
		
		public UISprite spr_Title;
		
		
		public Transform trans_MainPic;//图片型活动信息展示区
		public Transform trans_ContentBgClick;
		public UITexture tex_MainPic;
		
		
		
		public UIPanel panel_ActivityTitle;
		
		public UISprite spr_TabBg;
		
		public UIScrollView scroll_List_Tab;
		
		public UIGrid grid_Tab;
		
		/// <summary>
		/// Tab objects, in creation order until InitTabList reorders them. Surplus tabs stay in the
		/// list but are deactivated.
		/// </summary>
		public List<GameObject> list_Tab;
		
		
		public UIScrollView scroll_List_Horizontal;
		
		public UIGrid grid_Horizontal;
		
		/// <summary>
		/// Reusable rows for the two exchange layouts. They are grown by cloning and never removed,
		/// only deactivated.
		/// </summary>
		public List<GameObject> list_Horizontal;
		
		
		public UIScrollView scroll_List_Vertical;
		
		public UITable table_Vertical;
		
		/// <summary>
		/// Reusable rows for progress-type activities; SortActivityList replaces this list with a
		/// reordered copy.
		/// </summary>
		public List<GameObject> list_Vertical;
		
		public UIDragScrollView bg_ClickDrag;
		
		
		public Transform trans_LotteryNote;
		
		public UISprite spr_LotteryExchangeIcon;
		
		public Transform root_LotteryTicket;
		
		public UILabel lb_LotteryTicketAmount;
		
		public UISprite spr_ExchangeRecord;
		
		public UILabel lb_KillTips;
		
		public UISprite spr_Lottery;
		
		public UIButton btn_ChangeRecord;
		
		
		/// <summary>
		/// Compared by equality with an exchange item's daily limit before a paid exchange is sent.
		/// </summary>
		public int todayExchangeAmount = 0;
		
		/// <summary>
		/// Set to true just before HandleOrdinaryActivity requests the limited-prop item's award
		/// status.
		/// </summary>
		public bool isGetTodayExchangeAmount = false;
		
		public Transform trans_ActivityPropExchange;
		
		
		public UISprite spr_ActivityPropExchangeIcon;
		
		public UILabel lb_ActivityPropExchangeCount;

		public UISprite spr_ActivityPropIcon;

		public UISprite spr_ActivityPropConsumeIcon;

		public UILabel lb_ActivityPropConsumeCount;

		public UILabel lb_ActivityPropCount;

		public UIButton btn_ActivityPropShowRecond;
		
		public UISprite spr_ActivityPropShowlRecond;
		
		public UILabel lb_ActivityPropTips;
		
		public UIButton btn_ActivityPropExchange;

		public UISprite spr_ActivityPropExchangeText;
		
		/// <summary>
		/// Localized prefix placed before the player's prop count in SetActivityPropCountShow.
		/// </summary>
		public string playerActivityPropCountStr;
		
		
		
		
		public GameObject go_TimeBg;
		public Transform root_Note;
		public UILabel lb_ActivityNote;
		public UILabel lb_LimitNumber;
		public UILabel lb_ATimeStartYear;
		public UILabel lb_ATimeStartMonthDay;
		public UILabel lb_ATimeStartHour;
		public UILabel lb_ATimeEndYear;
		public UILabel lb_ATimeEndMonthDay;
		public UILabel lb_ATimeEndHour;
		public UILabel lb_ActivityTime;
		
		
		public UIPanel panel_CallExchangeSuccess;
		
		public UIButton btn_CallClose;
		
		public UIButton btn_CallConfirm;
		
		public UILabel lb_SuccessTips;
		
		
		public UIPanel panel_Loading;
		
		
		
		
		/// <summary>
		/// Localized alert texts, cached once in Awake and reused by the click handlers and
		/// ExchangeOverTime.
		/// </summary>
		public string exchangeOvertimeStr;
		
		public string insufficientTipsStr;
		
		public string maxTodayAmountStr;
		
		public string exchangeFailStr;
		
		public string todayRemainingStr;
		
		public int ActivityPropExchangeCallCount = 0;
		
		
		
		public Transform trans_TestRebate;
		
		public UIButton btn_TestRebate;
		
		public UILabel lb_TestRebateNote;

        public UILabel lab_getTestRebate_lib;

        public UILabel lb_GetDota;
		
		/// <summary>
		/// Templates found under the "Clone" child in Awake and copied by InitTabList and
		/// InitQuotaList.
		/// </summary>
		public GameObject clone_ActivityTab;
		public GameObject clone_Goods;
		public GameObject clone_QuotaVertical;
		public GameObject clone_QuotaHorizental;
		public GameObject clone_FastMatchRank;


		/// <summary>
		/// Replaced on every InitTabList with the manager's showable list; entry i is bound to tab
		/// i before sorting.
		/// </summary>
		public List<CustomizeActivity> list_ShowActivity;

		public int sendGetRankInfoId=0;
		
		
		
		
		
		
		
		
		public UILabel lb_FastMatchLoad;

        public static bool isloadOver = true;

        /// <summary>
        /// Base address for activity pictures. DownLoadPic overwrites it with the center server's
        /// image address before it downloads anything.
        /// </summary>
        public static string staticUrl = "http://res.gameimages.example/wximages";

		
		/// <summary>
		/// Item of the most recent claim or exchange. It is set before each request so that the
		/// confirmation callbacks, the timeout, the status query and the count refresh all use the
		/// same item. Cleared in DestroyUI.
		/// </summary>
		public static CustomizeActivityItemBase sendActivityItem;
		
		/// <summary>
		/// The highlighted tab. Clicking it again does nothing, and SelectTab uses it to restore
		/// the previous tab's look.
		/// </summary>
		public GameObject curActivityTab;
		
		/// <summary>
		/// First-open flags, reset in Awake. isFirstOpenHorizental is cleared after the first
		/// horizontal layout, so the x offset 0 applies only once.
		/// </summary>
		public bool isFirstOpenVertical = true;
		
		public bool isFirstOpenHorizental = true;
		
		public bool isFirstOpenFastMatch = true;
		
		/// <summary>
		/// Counts DownLoadPicCallBack calls across all steps; only Clear resets it.
		/// </summary>
		public static int downIndex = 0;
		
		/// <summary>
		/// Showable activity count from the latest DownLoadPic. Loading counts as finished when
		/// downIndex reaches twice this value.
		/// </summary>
		public static int showActivityCount = 0;
		
		public bool isClickButtonEnter = true;
		
		
		private BY_LbPlayerNode lobbyPlayerNode;
		
		/// <summary>
		/// While true, tab clicks and the tab arrow are ignored.
		/// </summary>
		public bool isSend = false;
		
		/// <summary>
		/// Value passed to ShowUI. With 2, an empty activity list shows a message; HideUI resets it
		/// to 0.
		/// </summary>
		public int from;
		
		/// <summary>
		/// Current step set by DownLoadPic. It is 1-based, as the start index (step - 1) * 3 shows.
		/// </summary>
		private static int downloadPicture_step;
		

        public override void ShowUI(object objEx)
        {
            // The argument must be a boxed int or null; a non-null value of another type throws
            // InvalidCastException on the unboxing cast.
            if (objEx != null)
            {
                from = (int)objEx;
            }
			base.ShowUI(null);

           
            ShowAllBaseUI();
			// Cast with as, so the prop counts read later need the player object to be a
			// BY_LbPlayerNode.
			lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			// Both timestamps are reduced to midnight, so only the day matters.
			// rememberLast_SendActivityInfo is multiplied by 10000, so it is read as milliseconds
			// turned into DateTime ticks.
			long time_zero = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
			long rememberLast_SendActivityInfoDateTime = Sdk.Tools.GetTime_TodaySomeTime(new DateTime(CustomizeActivityManage.self.rememberLast_SendActivityInfo * 10000), 0, 0, 0);            
            // Goods data of type 1 is requested on every open, whichever activity branch runs
            // below.
            GoodsNetSender.SendGetGoodsDataByType(new int[] {1});
            // A new server day since the last activity request forces a fresh request. For
            // example, a request at 23:00 yesterday gives yesterday's midnight, which is smaller
            // than today's.
            if (time_zero > rememberLast_SendActivityInfoDateTime)
            {
                CustomizeActivityNetSender.SendGetActivityInfo(BY_CustomizeActivityData.sActivityKey);
            }
            else
            {
                // On the same day, cached activities are reused only if the manager holds some and
                // progress was already requested; otherwise the info is requested anyway.
                if (CustomizeActivityManage.self.list_CustomizeActivity.Count > 0 && GameRedPointAndReSendAct.isHaveSendGetActivityProgress)
                {
                    InitTabList();
                    // Tabs are built first, so the lobby's red dot is computed from the same data
                    // the tabs show.
                    UI_Lb_Right.self.SetActivityRedDotTag(UI_CustomizeActivity.CheckRedDot());
                }
                else
                {
                    CustomizeActivityNetSender.SendGetActivityInfo(BY_CustomizeActivityData.sActivityKey);
                }

            }
            this.spr_NoticeRedPoint.gameObject.SetActive(UI_LoginNotice.CheckIsShowRedPoint_all());
			UIManager.HideUI(UI_Id.UIId_DayTask);
		}
		
		
		/// <summary>
		/// Resets the picture-download counter and destroys the panel; the panel's DestroyUI resets
		/// the other statics.
		/// </summary>
		public static void Clear()
		{
			downIndex = 0;
			UIManager.DestroyUI(UI_Id.UIId_CustomizeActivity);
		}
		
		/// <summary>
		/// Deactivates the object, publishes self, finds the child parts, creates the object lists,
		/// caches texts and sets fixed icons. InitTabList and InitQuotaList need these lists, so
		/// Awake must have run first.
		/// </summary>
		public override void Awake()
		{
			gameObject.SetActive(false);
			self = this;
			base.Awake();
			
			list_Tab = new List<GameObject>();
			list_Horizontal = new List<GameObject>();
			list_Vertical = new List<GameObject>();
			list_ShowActivity = new List<CustomizeActivity>();

			// Every part below is looked up by child name. If a child is renamed, FindChild
			// returns null and the chained calls throw.
			Transform trans_Block = transform.FindChild("trans_Block");
			Transform trans_Clone = transform.FindChild("Clone");






			trans_MainPic = trans_Block.FindChild("trans_MainPic");
			root_LotteryTicket = trans_Block.FindChild("trans_LotteryTicket");
			root_Note = trans_Block.FindChild("trans_Note");
			trans_LotteryNote = root_LotteryTicket.FindChild("trans_LotteryNote");
			clone_ActivityTab = trans_Clone.FindChild("ActivityTab").gameObject;
			clone_Goods = trans_Clone.FindChild("Goods").gameObject;
			clone_QuotaVertical = trans_Clone.FindChild("QuotaVertical").gameObject;
			clone_QuotaHorizental = trans_Clone.FindChild("QuotaHorizental").gameObject;


            trans_TestRebate = trans_Block.FindChild("trans_TestRebate");

			trans_ContentBgClick = trans_Block.FindChild("trans_ContentBgClick");
			bg_ClickDrag = trans_ContentBgClick.GetComponent<UIDragScrollView>();
			
			trans_ActivityPropExchange = trans_Block.FindChild("trans_ActivityPropExchange");

			go_TimeBg = root_Note.FindChild("trans_TimeBg").gameObject;
			
			// The rebate button is registered for OnClick here; cloned tabs are registered in
			// InitTabList.
			AddClick(btn_TestRebate.gameObject);
			
			
			GameTools.SetPicUISprite(spr_ActivityPropExchangeIcon, "by_hd_dhzz_pic1");
			spr_ActivityPropExchangeIcon.transform.localScale = Vector3.one * 0.8f;
			
			GameTools.SetPicUISprite(spr_ActivityPropIcon, "by_hd_dhzz_pic2");
			spr_ActivityPropIcon.transform.localScale = Vector3.one * 0.8f;
			
			// Creates the manager if none exists, so the showable list below can be read.
			if (CustomizeActivityManage.self == null)
			{
				CustomizeActivityManage.self = new CustomizeActivityManage();
			}
			// The consume icon comes from the first limited-prop exchange activity: its first
			// item's mCondNum gives the sprite name "by_prop_" + id. The loop stops at the first
			// match and leaves the icon unchanged when there is none; the casts throw if that
			// first item is not an exchange item.
			List<CustomizeActivity> list_CanShowActivity = CustomizeActivityManage.self.GetCanShowCustomizeActivity();
			for (int i = 0; i < list_CanShowActivity.Count; i++)
			{
				if (list_CanShowActivity[i].mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp)
				{
					int tMethod = ((CustomizeActivityItemExchange)((CustomizeActivity_Ordinary)list_CanShowActivity[i]).list_ActivityItem[0]).mCondNum;
					GameTools.SetPicUISprite(spr_ActivityPropConsumeIcon, "by_prop_" + tMethod);
					break;
				}
			}
			lb_ActivityPropTips.text = TextLib.GetText("alert_666");
			
			exchangeOvertimeStr = TextLib.GetText("alert_669");
			playerActivityPropCountStr = TextLib.GetText("alert_670");
			insufficientTipsStr = TextLib.GetText("alert_671");
			maxTodayAmountStr = TextLib.GetText("alert_674");
			exchangeFailStr = TextLib.GetText("alert_675");
			todayRemainingStr = TextLib.GetText("alert_676");
			
			lb_TestRebateNote.text = TextLib.GetText("testRebate");
			
			isFirstOpenHorizental = true;
			isFirstOpenVertical = true;
			isFirstOpenFastMatch = true;
			
			
			
			
			
		}
		
		/// <summary>
		/// Clears from, hides the frame, content and red packet panel, puts the note back at (100,
		/// 118), and destroys the exchange record UI.
		/// </summary>
		public override void HideUI()
		{
			from = 0;
			base.HideUI();
			
			HideAllBaseUI();
			
			if (UI_WeiXinRedPacket.self != null)
			{
				UI_WeiXinRedPacket.self.HideUI();
			}
			
			
			Vector3 tMethod = Vector3.zero;
			tMethod.x = 100f;
			tMethod.y = 118f;
			root_Note.localPosition = tMethod;
			trans_TestRebate.gameObject.SetActive(false);
			UIManager.DestroyUI(UI_Id.UIId_ActivityCallExchangeInfo);

		}
		
		/// <summary>
		/// Resets the statics tied to this instance, destroys the fast match and novice sub-panels,
		/// empties the object lists and clears self. downIndex is left for Clear.
		/// </summary>
		public override void DestroyUI()
		{
			 if (CPrint.isPrint)
 {
     Debug.Log("UI_CustomizeActivity 活动DestroyUI");
 }
 			base.DestroyUI();
			
			showActivityCount = 0;
			sendActivityItem = null;
			
			UI_ActivityFastMatch.Destroy();
			UI_NoviceActivity.Destroy();
			
			
			list_Tab.Clear();
			list_Horizontal.Clear();
			list_Vertical.Clear();
			list_ShowActivity.Clear();
			
			self = null;
			
			if (UI_WeiXinRedPacket.self != null)
			{
				UI_WeiXinRedPacket.self.DestroyUI();
			}
			
		}
		
		
		
		/// <summary>
		/// Shows the frame parts; the tab grid stays as it is until InitTabList activates it.
		/// </summary>
		public void ShowAllBaseUI()
		{
			this.spr_TabBg.gameObject.SetActive(true);
			this.btn_Close.gameObject.SetActive(true);
			this.panel_ActivityTitle.gameObject.SetActive(true);
			this.lb_GetDota.gameObject.SetActive(true);



		}
		
		/// <summary>
		/// Hides the frame and the tab grid, and through HideMainUI every content part.
		/// </summary>
		public void HideAllBaseUI()
		{
			this.spr_TabBg.gameObject.SetActive(false);
			this.btn_Close.gameObject.SetActive(false);
			this.panel_ActivityTitle.gameObject.SetActive(false);
			this.lb_GetDota.gameObject.SetActive(false);
			this.grid_Tab.gameObject.SetActive(false);
			HideMainUI();
		}
		
		/// <summary>
		/// Dispatches by object identity or by name prefix, and the first matching branch wins.
		/// Item rows' buttons are recognized only by the "btn_Get", "btn_Go" and "btn_Exchange"
		/// prefixes.
		/// </summary>
		protected override void OnClick(GameObject go)
		{
			CPrint.printString("UI_CustomizeActivity  click:" + go.name + " isSendBill：" + CustomizeActivityManage.self.isSendBill);
			// Every click, including close, is ignored while a paid exchange is waiting for its
			// result.
			if (CustomizeActivityManage.self.isSendBill) return;
			if (go == this.btn_Close.gameObject)
			{
				self.GetComponent<Animation>().enabled = true;
				UIManager.HideUI(UI_Id.UIId_CustomizeActivity);
				// If the login open sequence stands at SendGainJiuJiJin, closing the panel
				// continues that sequence.
				if (LoginGameOpenUI.openSortUI == LoginGameOpenUI.SendGainJiuJiJin)
				{
					LoginGameOpenUI.OpenSortUI();
				}
			}
			else if (go.name.StartsWith("ActivityTab_"))
			{
				// Re-clicking the current tab, or clicking any tab while isSend is set, does
				// nothing.
				if (this.curActivityTab == go || isSend) return;
				scroll_List_Horizontal.ResetPosition();
				scroll_List_Vertical.ResetPosition();
				SelectTab(go);
			}
			else if (go == this.btn_TabArrow.gameObject)
			{
				if (isSend) return;
				// Takes the index of the current tab. If no tab matches, index stays 0 and the
				// arrow selects the second tab.
				int index = 0;
				for(int i = 0; i < list_Tab.Count; i++)
				{
					if(list_Tab[i] == curActivityTab)
					{
						index = i;
					}
				}
				// At the last tab the arrow does nothing; for example, with 5 tabs and the current
				// one at index 4, the check 4 < 4 fails.
				if(index < list_Tab.Count - 1)
				{
					scroll_List_Horizontal.ResetPosition();
					scroll_List_Vertical.ResetPosition();
					// The tab's ScrollviewItemFit is told about the selection before SelectTab
					// switches the content.
					list_Tab[(index + 1)].GetComponent<ScrollviewItemFit>().SelectItem();
					SelectTab(list_Tab[(index + 1)]);
				}
			}
			else if (go.name.StartsWith("btn_Get"))
			{
				// Item buttons sit directly under the row object whose Link holds the
				// ActivityItem_Ordinary wrapper that SetQuota created.
				ActivityItem_Ordinary tItem = (ActivityItem_Ordinary)go.transform.parent.GetComponent<Link>().LinkObject;
				// Claims are allowed only inside the activity's start and end server times, both
				// inclusive; outside that window alert_852 is shown.
				if(BY_GlobalData.GetServerTime() >= tItem.mActivityItem.mBelongActivity.mStartTime
				   && tItem.mActivityItem.mBelongActivity.mEndTime >= BY_GlobalData.GetServerTime())
		{
			
			// Inside the window only items in State_Finish are claimed; other states do nothing.
			if (tItem.mActivityItem.mState == CustomizeActivityItemBase.ActivityState.State_Finish)
			{
				// Stored before sending, so that later code in this class refers to the same item.
				sendActivityItem = tItem.mActivityItem;
				CustomizeActivityNetSender.SendGetActivityAward(((CustomizeActivity_Ordinary)tItem.mActivityItem.mBelongActivity).mId, tItem.mActivityItem.mIndex);
			}
			
		}
		else
		{
			BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_852"), string.Empty,null, false, null, 10,null, false, BY_AlertPanel.ShowType.type_Common);
		}
			}
			else if (go.name.StartsWith("btn_Go"))
			{

				// Jumps are skipped entirely when the jump function is off.
				if (!FunctionControl.GetJumpIsOpen())
					return;
                // Click-to-open is turned off in UIManager before the panel hides and jumps to the
                // activity's mGoNum.
                UIManager.isAllowClickOpenUI =false;    
				ActivityItem_Ordinary tItem = (ActivityItem_Ordinary)go.transform.parent.GetComponent<Link>().LinkObject;
				CustomizeActivity_Ordinary tAct = (CustomizeActivity_Ordinary)tItem.mActivityItem.mBelongActivity;
				UIManager.HideUI(UI_Id.UIId_CustomizeActivity);
				UI_CustomizeActivity.GoToActivity(tAct.mGoNum.ToString(), (int) tAct.mType);
				LoginGameOpenUI.SetFinish(true);
			}
			else if (go.name.StartsWith("btn_Exchange"))
			{

				ActivityItem_Exchange exchangeItem = (ActivityItem_Exchange)go.transform.parent.GetComponent<Link>().LinkObject;
				
				// A gift exchange pays with the prop whose id is the item's mCondNum; every other
				// exchange type goes through ClickLottreyExchangeHandle.
				if (exchangeItem.mActivityItem.mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift)
				{
					int methodID = ((CustomizeActivityItemExchange) exchangeItem.mActivityItem).mCondNum;
					
					String[] curPropStr = GameTools.GetGoodsInfoStrArrByNumId(methodID);
					
					// Stock is checked before asking for confirmation; for example, holding 3 when
					// mCondCount is 5 shows the insufficient alert.
					if (lobbyPlayerNode.GetPropCount(methodID) < exchangeItem.mActivityItem.mCondCount)
					{
						//消耗的道具不足
						BY_AlertPanel.m_instance.Display(this.insufficientTipsStr, null, null, true, null);
						return;
					}
					
					String[] tStr = GameTools.GetGoodsInfoStrArrByNumId(exchangeItem.mActivityItem.mGainAward[0][0]);
					
					sendActivityItem = exchangeItem.mActivityItem;
					// The confirmation text gets the cost, the first award's name and amount as
					// "name×n", and the name of the prop being paid.
					string alertText=TextLib.GetText("alert_082", exchangeItem.mActivityItem.mCondCount, tStr[0] + "×" + (int) exchangeItem.mActivityItem.mGainAward[0][1], curPropStr[0]);
					// ActivityPropExchangeCallBack sends the request only after the player
					// confirms.
					BY_AlertPanel.m_instance.Display(alertText, null, ActivityPropExchangeCallBack, false, null, 0,null, true);
				}
				else
				{
					ClickLottreyExchangeHandle(exchangeItem);
				}
			}
			else if (go == btn_ChangeRecord.gameObject)
			{
				UIManager.OpenUI(UI_Id.UIId_ActivityCallExchangeInfo, null, 0f, 0f);
			}
			else if (go == btn_CallClose.gameObject || go == btn_CallConfirm.gameObject)
			{
				panel_CallExchangeSuccess.gameObject.SetActive(false);
			}
			else if (go == btn_ActivityPropExchange.gameObject)
			{
				// The limited-prop exchange always uses the first item of the current activity.
				sendActivityItem = ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[0];
				
				int methodID = ((CustomizeActivityItemExchange) sendActivityItem).mCondNum;
				
				if (lobbyPlayerNode.GetPropCount(methodID) < sendActivityItem.mCondCount)
				{
					//消耗的道具不足
					BY_AlertPanel.m_instance.Display(this.insufficientTipsStr, null, null, true, null);
					return;
				}
				
				// Paid items pass three more gates: no paid request may be pending, today's count
				// must not equal the daily limit, and the item must not be received already.
				if (((CustomizeActivityItemExchange) sendActivityItem).mIsBill)
				{
					if (CustomizeActivityManage.self.isSendBill)
					{
						InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_572"));
						return;
					}
					if (UI_CustomizeActivity.self.todayExchangeAmount == ((CustomizeActivityItemExchange) sendActivityItem).mDayLimit)
					{
						BY_AlertPanel.m_instance.Display(this.maxTodayAmountStr, null, null, true, null);
						return;
					}
					if (sendActivityItem.mState == CustomizeActivityItemBase.ActivityState.State_AlreadyReceive)
					{
						InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_571"));
						return;
					}
				}
				
				// After sending, Invoke runs ExchangeOverTime by name 30 seconds later; renaming
				// that method silently drops the timeout.
				CustomizeActivityNetSender.SendGetActivityAward(((CustomizeActivity_Ordinary) sendActivityItem.mBelongActivity).mId, sendActivityItem.mIndex);
				UI_CustomizeActivity.self.Invoke ("ExchangeOverTime",30);
			}
			else if (go == this.btn_ActivityPropShowRecond.gameObject)
			{
				
				UIManager.OpenUI(UI_Id.UIId_ActivityCallExchangeInfo, null, 0f, 0f);
			}
			else if (go == btn_TestRebate.gameObject)
			{

				// Per-user PlayerPrefs values, with keys ending in the user id, block the rebate
				// when the no-reward flag or the complete flag is 1, or when the stored day count
				// equals iTestRebateGetDay.
				if (PlayerPrefs.GetInt("testRebate_NoReward_" + BY_GlobalData.m_iUserId) == 1)
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_784"), string.Empty,null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
					return ;
				}
				if (PlayerPrefs.GetInt("testRebate_Complete_" + BY_GlobalData.m_iUserId) == 1)
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_785"), string.Empty,null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
					return ;
				}
				if (PlayerPrefs.GetInt("testRebateGetDay_" + BY_GlobalData.m_iUserId) == BY_CustomizeActivityData.iTestRebateGetDay)
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_798"), string.Empty,null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
					return ;
				}
				
				
				// A stored last claim time blocks another claim on the same calendar day: today's
				// midnight is compared with that day's 23:59:59.
				string date = PlayerPrefs.GetString("testRebateGetTime_" + BY_GlobalData.m_iUserId, string.Empty);
				if (!string.IsNullOrEmpty(date))
				{
					DateTime time = Sdk.Tools.getDateTimeByStr(date);
					long tiemDay = Sdk.Tools.GetTime_TodaySomeTime(time, 23, 59, 59);
					// Example: a claim at 10:00 on day D gives D 23:59:59. Any time on D gives D
					// 00:00, which is not larger, so the claim is refused. On D+1 the midnight is
					// larger and the claim goes on.
					long nowday = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);

					if (nowday <= tiemDay)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_797"), string.Empty,null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
						return ;
					}
				}
				// The rebate request is sent only inside the current activity's time window.
				if(BY_GlobalData.GetServerTime() >= CustomizeActivityManage.self.curActivity.mStartTime && CustomizeActivityManage.self.curActivity.mEndTime >= BY_GlobalData.GetServerTime())
				{
					CustomizeActivityNetSender.SendGetFeedbackBeta();
				}
				else
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_794"), string.Empty,null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				}
				
				
			}
			else if (go == this.tex_MainPic.gameObject)
			{
				MusicManage.PlayMusicByNum("by_lobby_btn_1");
				string[] strSplit=Tools.splitStr( ((CustomizeActivity_Ordinary)CustomizeActivityManage.self.curActivity).mMainPic,"#http://",false);
				MsdkBaseModule.WGOpenUrl("http://"+strSplit[1],0);
			}
			else if (go == this.btn_TopTabNotice.gameObject)
			{
				MusicManage.PlayMusicByNum("by_lobby_btn_1");
				// An empty notice list shows a short message instead of opening the notice panel.
				if ((UI_LoginNotice.gameNoticeList).Count <= 0)
				{
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_855"));
					return;
				}
				else
				{
					UIManager.OpenUI(UI_Id.UIId_LoginNotice, 1, 0f, 0f);
					UIManager.HideUI(UI_Id.UIId_CustomizeActivity);
				}
			}
		}
		
		/// <summary>
		/// //打开常用的UI
		/// </summary>
		/// <param name="num">Number.</param>
		/// <param name="type">Type.</param>
		public static void GoToActivity(string num,int type = 5)
		{
			// Jump codes are compared as strings; the listed codes get special handling.
			CPrint.printString("跳转编号："+num);
			// From the common mode screen, the panel returns to mode select before jumping.
			if(UI_ModeSelect.index_ModeSelected==UI_ModeSelect.ModeIndex.Index_Common){
				UI_ModeSelect.BackToModeSelect();
			}
			if (num == "203")
			{
				// If the room list must first be requested, the jump stops here.
				if (BY_LbChooseScenePanel.CheckAndSendGetRoomListInfoReq(2))
				{
					return ;
				}
				UI_ModeSelect.self.OnClickBtnToSecondLobby();
			}
			else if (num == "155")
			{
				// Shares a picture from the local activity folder, then schedules SendShare on the
				// panel.
				string tUrl = GameSet.resFullPath + "CustomizeActivity/"+2+".png";
				GameShare.Share_StructuredMessage(1, "http://icons.example/app_icon/96", tUrl,false,null,null);
				
				// Uses the static self, so the panel must exist; SendShare runs three seconds
				// after the share call.
				self.Invoke("SendShare", 3);
			}
			else if (num == "253" || num=="158")
			{
				UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Match);
			}
			else if (num == "101" || num == "103" || num == "102")
			{
				UI_Pay.OpenUI(num, null);
			}
			else if (num == "219")
			{
				OpenMinerModelSelect();
			}
			else if (type == 5 && int.Parse(num) == 0)
			{
				OpenMinerModelSelect();
			}
			else
			{
				// Any other code is treated as a UI id. For type 5, the check above has already
				// run int.Parse on it, which throws FormatException for a non-numeric code.
				UIManager.OpenUI(num, null, 0f, 0f);
			}
		}
		
		/// <summary>
		/// Runs when the player confirms a gift exchange and claims the item stored in
		/// sendActivityItem by OnClick.
		/// </summary>
		private void ActivityPropExchangeCallBack()
		{
			CustomizeActivityNetSender.SendGetActivityAward(((CustomizeActivity_Ordinary) sendActivityItem.mBelongActivity).mId, sendActivityItem.mIndex);
		}
		
		
		/// <summary>
		/// Runs when the player confirms a lottery exchange. Paid items are sent only in
		/// State_Finish and then get the 30-second timeout; paid items in other states do nothing.
		/// Unpaid items go through the exchange shop.
		/// </summary>
		private void LotteryExchangeCallBack()
		{
			if (((CustomizeActivityItemLottery) sendActivityItem).isBill)
			{
				if (sendActivityItem.mState == CustomizeActivityItemBase.ActivityState.State_Finish)
				{
					CustomizeActivityNetSender.SendGetActivityAward(((CustomizeActivity_Ordinary) sendActivityItem.mBelongActivity).mId, sendActivityItem.mIndex);
					UI_CustomizeActivity.self.Invoke ("ExchangeOverTime",30);
				}
			}
			else
			{
				ExChangeGoods();
			}
		}
		
		/// <summary>
		/// Fires 30 seconds after a paid request and acts only if isSendBill is still set. It
		/// clears the flag, zeroes the status query counter, hides loading and shows the timeout
		/// alert.
		/// </summary>
		private void ExchangeOverTime()
		{
			if(CustomizeActivityManage.self.isSendBill)
			{
				CustomizeActivityNetSender.getActivityAwardStatusCount = 0;
				CustomizeActivityManage.self.isSendBill = false;
				panel_Loading.gameObject.SetActive(false);
				BY_AlertPanel.m_instance.Display(this.exchangeOvertimeStr, null, null, true, null);
			}
		}
		
		public void ExChangeGoods()
		{
			
			// The exchange shop's left slot is filled when the first award's goods id is 1, the
			// right slot otherwise, each with the exchange id, the price from mCondCount and the
			// group count from the award amount.
			if (sendActivityItem.mGainAward[0][0] == 1)
			{
				UI_ExchangeShop.leftExAttri = new SysExchangeAttribute();
				UI_ExchangeShop.leftExAttri.m_iGoodsID = ((CustomizeActivityItemLottery) sendActivityItem).mExChangeId;
				UI_ExchangeShop.leftExAttri.m_iExPrice = sendActivityItem.mCondCount;
				UI_ExchangeShop.leftExAttri.m_iExGroupNum = sendActivityItem.mGainAward[0][1];
			}
			else
			{
				UI_ExchangeShop.rightExAttri = new SysExchangeAttribute();
				UI_ExchangeShop.rightExAttri.m_iGoodsID = ((CustomizeActivityItemLottery) sendActivityItem).mExChangeId;
				UI_ExchangeShop.rightExAttri.m_iExPrice = sendActivityItem.mCondCount;
				UI_ExchangeShop.rightExAttri.m_iExGroupNum = sendActivityItem.mGainAward[0][1];
			}
			
			// The goods id is recorded in sendNums before the exchange message is sent.
			UI_ExchangeShop.sendNums.Add(sendActivityItem.mGainAward[0][0]);
			UI_ExchangeShop.SendMsg(((CustomizeActivityItemLottery) sendActivityItem).mExChangeId);
		}
		
		
		private void CallBack(string str, byte[] data)
		{

		}
		
		public static void OpenMinerModelSelect()
		{
			UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_CopyMap);
		}
		
		#region SelectTab
		
		private void SelectTab(GameObject go)
		{
			
			// The previous tab returns to its blue background and 0x006c8a outline; the new tab
			// gets the red background and 0xb74b00.
			if (curActivityTab != null)
			{
				curActivityTab.transform.FindChild("spr_BlueBg").gameObject.SetActive(true);
				curActivityTab.transform.FindChild("spr_RedBg").gameObject.SetActive(false);
				curActivityTab.transform.FindChild("lb_ActivityName").GetComponent<UILabel>().effectColor = Tools.GetColor("0x006c8a");
			}
			go.transform.FindChild("spr_BlueBg").gameObject.SetActive(false);
			go.transform.FindChild("spr_RedBg").gameObject.SetActive(true);
			go.transform.FindChild("lb_ActivityName").GetComponent<UILabel>().effectColor = Tools.GetColor("0xb74b00");
			
			
			this.curActivityTab = go;
			
			
			// The manager's current activity must be set before SetContentShow, which reads only
			// curActivity.
			CustomizeActivityManage.self.SetCurActivity((CustomizeActivity) this.curActivityTab.GetComponent<Link>().LinkObject);
			SetContentShow();
		}
		
		#endregion
		
		#region InitActivityTabList
		
		public void InitTabList()
		{
			list_ShowActivity = CustomizeActivityManage.self.GetCanShowCustomizeActivity();
			CPrint.printWarning("UI_CustomizeActivity 当前可以显示的活动数量=" + list_ShowActivity.Count);

			// The tab grid is shown whether or not any activity exists.
			lb_GetDota.gameObject.SetActive(false);
			grid_Tab.gameObject.SetActive(true);
			// With nothing to show, the grid stays empty; the message appears only when the panel
			// was opened with from == 2.
			if(list_ShowActivity.Count <= 0){
				if(from == 2){
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_575"));
				}
				return;
			}
			
			// Existing tabs are reused first and new ones are cloned only for the surplus; for
			// example, 3 tabs and 5 activities reuse tabs 0–2 and clone tabs 3 and 4.
			if (list_ShowActivity.Count > list_Tab.Count)
			{
				for (int i = 0; i < list_ShowActivity.Count; i++)
				{
					if (i < list_Tab.Count)
					{
						SetTab(i, list_ShowActivity[i]);
					}
					else
					{
						GameObject tActivityTab = Tools.Instantiate(clone_ActivityTab, grid_Tab.transform, Vector3.zero, Vector3.one);
						// Names get a two-digit index: i = 8 gives "ActivityTab_09" and i = 9
						// gives "ActivityTab_10". OnClick recognizes tabs by the "ActivityTab_"
						// prefix.
						if (i < 9)
						{
							tActivityTab.name = "ActivityTab_0" + (i + 1);
						}
						else
						{
							tActivityTab.name = "ActivityTab_" + (i + 1);
						}
						AddClick(tActivityTab);
						list_Tab.Add(tActivityTab);
						SetTab(i, list_ShowActivity[i]);
					}
				}
			}
			else
			{
				// With fewer activities than tabs, the extra tabs are deactivated but stay in
				// list_Tab.
				for (int i = 0; i < list_Tab.Count; i++)
				{
					if (i < list_ShowActivity.Count)
					{
						SetTab(i, list_ShowActivity[i]);
					}
					else
					{
						list_Tab[i].SetActive(false);
					}
				}
			}
			
			//有红点的排前面
			grid_Tab.repositionNow = true;
			// OrderByDescending is a stable sort, so tabs whose red dot is active (value 5000)
			// move to the front and the rest keep their order.
			list_Tab = list_Tab.OrderByDescending(a => GetTabSortValue(a)).ToList<GameObject>();
			// Names are rewritten to follow the new order.
			SetTabListIndex();
			
			if (list_Tab.Count > 0)
			{
				// list_Tab[0] is selected, so a red-dot tab opens first when there is one.
				SelectTab(list_Tab[0]);
			}
			scroll_List_Tab.ResetPosition();
		}
		
		
		/// <summary>
		/// Returns 5000 for a linked tab whose red dot is active and 0 otherwise; unlinked tabs
		/// also count as 0.
		/// </summary>
		public int GetTabSortValue(GameObject go)
		{
			int tValue = 0;
			CustomizeActivity tLink = (CustomizeActivity) Link.GetLinkObj(go);
			if (tLink != null)
			{
				GameObject RedDot = go.transform.FindChild("spr_RedDot").gameObject;
				if (RedDot.activeSelf)
				{
					tValue += 5000;
				}
			}
			return tValue;
		}
		
		public void SetTabListIndex()
		{
			for (int i = 0; i < list_Tab.Count; i++)
			{
				if (i < 9)
				{
					list_Tab[i].name = "ActivityTab_0" + (i + 1);
				}
				else
				{
					list_Tab[i].name = "ActivityTab_" + (i + 1);
				}
			}
		}
		
		#endregion
		
		/// <summary>
		/// Moves the note block and switches it off and on; Unity then runs the disable and enable
		/// handlers of the widgets under it.
		/// </summary>
		public void SetNoteVec(Vector3 vec3)
		{
			root_Note.localPosition = vec3;
			root_Note.gameObject.SetActive(false);
			root_Note.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// Reparents the note (keeping the current parent when null) and renames it. Inside the
		/// vertical table it is named "VerticalItem_00", ahead of item names that start at 01.
		/// </summary>
		public void SetNoteParent(Transform parent, string name = "FastMatchRank_00")
		{
			if (parent != null)
			{
				root_Note.parent = parent;
			}
			root_Note.name = name;
			root_Note.gameObject.SetActive(false);
			root_Note.gameObject.SetActive(true);
		}
		
		
		/// <summary>
		/// Routes drags on the content background to the given scroll view and puts that view's
		/// panel one depth above this panel.
		/// </summary>
		public void SetBgClick(UIScrollView scrollView)
		{
			bg_ClickDrag.scrollView = scrollView;
			scrollView.panel.depth = transform.GetComponent<UIPanel>().depth + 1;
		}
		
		/// <summary>
		/// Binds an activity to the tab at index, resets the tab to the unselected look, starts
		/// loading its pictures and sets its red dot. "|" in the name becomes a line break.
		/// </summary>
		private void SetTab(int index, CustomizeActivity activity)
		{
			
			Link.SetLinkObj(list_Tab[index], activity);
			list_Tab[index].transform.FindChild("spr_BlueBg").gameObject.SetActive(true);
			list_Tab[index].transform.FindChild("spr_RedBg").gameObject.SetActive(false);
			UILabel tName = list_Tab[index].transform.FindChild("lb_ActivityName").GetComponent<UILabel>();

            UITexture tNameTex = list_Tab[index].transform.FindChild("tex_ActivityName").GetComponent<UITexture>();
			UITexture tTabPic = list_Tab[index].transform.FindChild("tex_TabPic").GetComponent<UITexture>();
			tName.effectColor = Tools.GetColor("0x006c8a");
			tName.text = activity.mName.Replace("|", "\n");


            #region 切标签图
            // Downloads use staticUrl + "/" + mTitlePic + ".png" with an md5 key added and a local
            // copy under activityTex; "icon_pub" is loaded from bundled assets instead.
            string sStaticTitlePicPath = staticUrl + "/" + activity.mTitlePic + ".png";
            sStaticTitlePicPath = PicLib.AddDownloadResMd5Key(sStaticTitlePicPath, activity.mTitlePic);
			// Only the last tab's download gets SetTexCallBack, which resizes the pictures of all
			// tabs once that one picture arrives.
			if (index == list_Tab.Count - 1)
			{
                if (activity.mTitlePic.Equals("icon_pub"))
				{
					tTabPic.mainTexture = AssetUtil.GetAsset(PokerCommon.Resource.AssetResourceLoad.AssetType.AssetCommon, ("Textures-GUI/" + "icon_pub")) as Texture;
				}
				else
				{
                    DownloadPicture.DownloadPic(sStaticTitlePicPath, GameSet.resFullPath + "activityTex/" + activity.mTitlePic + ".png", false, tTabPic, SetTexCallBack);
				}
			}
			else
			{
                if (activity.mTitlePic.Equals("icon_pub"))
				{
					tTabPic.mainTexture = AssetUtil.GetAsset(PokerCommon.Resource.AssetResourceLoad.AssetType.AssetCommon, ("Textures-GUI/" + "icon_pub")) as Texture;
				}
				else
				{
                    DownloadPicture.DownloadPic(sStaticTitlePicPath, GameSet.resFullPath + "activityTex/" + activity.mTitlePic + ".png", false, tTabPic);
				}
			}

            #endregion

			if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_SinglePicActivity)
			{
				string[] tSplitNumAndPct = Tools.splitStr(((CustomizeActivity_Ordinary) activity).mMainPic, "#http://");
				Texture tTex = AssetUtil.GetAsset(PokerCommon.Resource.AssetResourceLoad.AssetType.AssetCommon, ("Textures-GUI/" + tSplitNumAndPct[0])) as Texture;
				if (tTex == null)
				{
                    string StaticPicPath = staticUrl + "/" + tSplitNumAndPct[0] + ".png";
                    StaticPicPath = PicLib.AddDownloadResMd5Key(StaticPicPath, tSplitNumAndPct[0]);
                    DownloadPicture.DownloadPic(StaticPicPath, GameSet.resFullPath + "activityTex/" + tSplitNumAndPct[0] + ".png", false, tex_MainPic);
				}
				else
				{
					tex_MainPic.mainTexture = tTex;
				}
			}
			
			// The red dot is decided by CheckSingleActivityRedDot and is later read by
			// GetTabSortValue.
			GameObject RedDot = list_Tab[index].transform.FindChild("spr_RedDot").gameObject;
			RedDot.SetActive(CheckSingleActivityRedDot(activity));
		}
		
		/// <summary>
		/// Sets the name and tab pictures of every tab, active or not, to their pixel-perfect size;
		/// the arguments are ignored.
		/// </summary>
		public void SetTexCallBack(string str, byte[] data)
		{
			for (int i = 0; i < list_Tab.Count; i++)
			{
				UITexture tNameTex = list_Tab[i].transform.FindChild("tex_ActivityName").GetComponent<UITexture>();
				UITexture tTabPic = list_Tab[i].transform.FindChild("tex_TabPic").GetComponent<UITexture>();

                tNameTex.MakePixelPerfect();
                tTabPic.MakePixelPerfect();
            }
		}
		
		#region DownLoadPic
		
		/// <summary>
		/// Loads one step of tab pictures during game loading. The step is stored for the chunk
		/// calculation, the image address is refreshed, and the showable count is recorded for
		/// DownLoadPicCallBack.
		/// </summary>
		public static void DownLoadPic(int step)
		{
			downloadPicture_step = step;
			staticUrl = BY_CenterServerManage.GetDownLoadImageUrl();
			if (CustomizeActivityManage.self == null)
			{
				CustomizeActivityManage.self = new CustomizeActivityManage();
			}
			List<CustomizeActivity> list_CanShowActivity = CustomizeActivityManage.self.GetCanShowCustomizeActivity();
			showActivityCount = list_CanShowActivity.Count;
			// One texture object receives every picture of the step; only the completion callback
			// is used here.
			UITexture texture = new UITexture();
			
			string mLog = "UI_CustomizeActivity 显示活动数量 =" + list_CanShowActivity.Count;
			Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), mLog);
			
			// With no showable activity, the wait flag is removed at once and the load progress
			// target is set to 96.
			if (list_CanShowActivity.Count > 0)
			{
				List<CustomizeActivity> iDown = new List<CustomizeActivity>();
				
				// Chunking with 8 showable activities: step 1 takes indices 0–2, step 2 takes 3–5,
				// step 3 takes 6–7. At step 5 the cap of 3 is lifted and the rest is taken.
				for (int f = (downloadPicture_step - 1) * downloadPicture_everStep_PicCount; f < list_CanShowActivity.Count; f++)
				{
					iDown.Add(list_CanShowActivity[f]);
					if (downloadPicture_step < downloadPicture_stepMax && iDown.Count >= downloadPicture_everStep_PicCount)
					{
						break;
					}
				}
				mLog = "UI_CustomizeActivity 第" + downloadPicture_step + "步的载图数量：" + iDown.Count;
				Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), mLog);
				for (int i = 0; i < iDown.Count; i++)
				{
					CustomizeActivity tAct = iDown[i];
					string StaticPicPath = staticUrl + "/" + tAct.mTitlePic + ".png";
					StaticPicPath = PicLib.AddDownloadResMd5Key(StaticPicPath, tAct.mTitlePic);
					DownloadPicture.DownloadPic(StaticPicPath, GameSet.resFullPath + "activityTex/" + tAct.mTitlePic + ".png", false, texture, DownLoadPicCallBack);
				}
			}
			else
			{
				RemoveWaitFlag();
				AssetResourceLoad.SetLoadPerValue_Taget(96);
			}
			
		}
		
		//活动图下载的回调
		public static void DownLoadPicCallBack(string str, byte[] data)
		{
			string mLog = "UI_CustomizeActivity " + " downIndex =" + downIndex + ",";
			Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), mLog);
			
		
			
			// Counts every callback across all steps; loading finishes only when the count equals
			// twice showActivityCount, so 4 showable activities finish on the eighth callback.
			downIndex++;
			//double download for pic
			if(downIndex == showActivityCount * 2)
			{
				RemoveWaitFlag();
				AssetResourceLoad.SetLoadPerValue_Taget(96);
			}
		}
		
		/// <summary>
		/// Removes the "WaitFlag_GetCustomizeActivity" flag so the loading screen stops waiting for
		/// activity pictures.
		/// </summary>
		public static void RemoveWaitFlag()
		{
			UI_Loading.RemoveWaitFlag("WaitFlag_GetCustomizeActivity");
		}
		#endregion

		/// <summary>
		/// Paid lottery items pass the same three gates as the prop exchange. The player's lottery
		/// ticket count must then cover mCondCount; for example, 80 tickets against a cost of 100
		/// shows alert_081 with 100.
		/// </summary>
		private void ClickLottreyExchangeHandle(ActivityItem_Exchange item_lottery)
		{
			if (((CustomizeActivityItemLottery) item_lottery.mActivityItem).isBill)
			{
				if (CustomizeActivityManage.self.isSendBill)
				{
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_572"));
					return;
				}
				if (UI_CustomizeActivity.self.todayExchangeAmount == ((CustomizeActivityItemLottery) item_lottery.mActivityItem).mDayLimit)
				{
					BY_AlertPanel.m_instance.Display(this.maxTodayAmountStr, null, null, true, null);
					return;
				}
				if (item_lottery.mActivityItem.mState == CustomizeActivityItemBase.ActivityState.State_AlreadyReceive)
				{
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_571"));
					return;
				}
			}

            int sItemNum = BY_GlobalData.lotteryTicketNum;
            CPrint.printString("奖券数量：" + sItemNum);

			if (sItemNum < item_lottery.mActivityItem.mCondCount)
			{
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_081", item_lottery.mActivityItem.mCondCount), null, null, true, null);
				return;
			}
			// The confirmation text uses the cost, the first award's name and the name of goods
			// 51.
			String[] curGoodsStr = GameTools.GetGoodsInfoStrArrByNumId( item_lottery.mActivityItem.mGainAward[0][0]);
			String[] curPropStr = GameTools.GetGoodsInfoStrArrByNumId(51);
			sendActivityItem = item_lottery.mActivityItem;
			string str=TextLib.GetText("alert_082", item_lottery.mActivityItem.mCondCount, curGoodsStr[0], curPropStr[0]);
			// LotteryExchangeCallBack runs only after the player confirms.
			BY_AlertPanel.m_instance.Display(str, null, LotteryExchangeCallBack, false, null, 0,null, true);
		}
		//设置活动开始结束时间
		private void SetActivityTime(long startTime, long endTime)
		{
			// Times are milliseconds scaled to ticks (1 ms = 10,000 ticks), so the value counts
			// from DateTime's zero point.
			DateTime dateTime = new DateTime(startTime * 10000);
			this.lb_ATimeStartMonthDay.text = dateTime.ToString("M/d");
			float monthDayLabelWidth = Tools.GetUILabelW(this.lb_ATimeStartMonthDay);
			this.lb_ATimeStartYear.text = dateTime.Year + "/";
			Vector3 localPosition = this.lb_ATimeStartYear.transform.localPosition;
			// The start year label sits left of the month/day label by that label's width; for
			// example, month/day at x = -40 with width 30 puts the year at x = -70.
			localPosition.x = -(Math.Abs(this.lb_ATimeStartMonthDay.transform.localPosition.x) + monthDayLabelWidth);
			this.lb_ATimeStartYear.transform.localPosition = localPosition;
			this.lb_ATimeStartHour.text = dateTime.ToString("HH:mm");
			
			dateTime = new DateTime(endTime * 10000);
			this.lb_ATimeEndYear.text = dateTime.Year + "/";
			this.lb_ATimeEndMonthDay.text = dateTime.ToString("M/d");
			
			//计算年份 月日的宽度的
			monthDayLabelWidth = Tools.GetUILabelW(this.lb_ATimeEndMonthDay);
			localPosition = this.lb_ATimeEndMonthDay.transform.localPosition;
			// The end hour label follows the end month/day with a gap of 4; for example, x = 60
			// and width 30 give 94.
			localPosition.x = this.lb_ATimeEndMonthDay.transform.localPosition.x + monthDayLabelWidth + 4;
			this.lb_ATimeEndHour.transform.localPosition = localPosition;
			
			this.lb_ATimeEndHour.text = dateTime.ToString("HH:mm");
			
			this.lb_ATimeStartYear.gameObject.SetActive(true);
			this.lb_ATimeStartMonthDay.gameObject.SetActive(true);
			this.lb_ATimeStartHour.gameObject.SetActive(true);
			this.lb_ATimeEndYear.gameObject.SetActive(true);
			this.lb_ATimeEndMonthDay.gameObject.SetActive(true);
			this.lb_ATimeEndHour.gameObject.SetActive(true);
			
		}

		//设置并显示选中的模块内容对应的信息
		private void SetContentShow()
		{
			Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 23, 59, 59);
			// The time block is hidden when the start time equals what Sdk.Tools returns for local
			// midnight of 1970-01-01. Any other start shows both the one-line range and the split
			// labels.
			if (CustomizeActivityManage.self.curActivity.mStartTime == Sdk.Tools.GetTime_TodaySomeTime(TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)), 0, 0, 0))
			{
				go_TimeBg.SetActive(false);
			}
			else
			{
				go_TimeBg.SetActive(true);
				string startTime = Sdk.Tools.UnityTimeToFormat(CustomizeActivityManage.self.curActivity.mStartTime, "yyyy/M/d HH:mm");
				string endTime = Sdk.Tools.UnityTimeToFormat(CustomizeActivityManage.self.curActivity.mEndTime, "yyyy/M/d HH:mm");
				lb_ActivityTime.text = startTime + " — " + endTime;
				SetActivityTime(CustomizeActivityManage.self.curActivity.mStartTime, CustomizeActivityManage.self.curActivity.mEndTime);
			}
			
			// Escaped "\n" sequences in the note become real line breaks.
			lb_ActivityNote.text = CustomizeActivityManage.self.curActivity.mNote.Replace("\\n", "\n");
			
			// The note's collider follows the label height and is centered half a height below the
			// label origin; for example, height 120 gives center y -60 and size y 120.
			BoxCollider tBox = lb_ActivityNote.GetComponent<BoxCollider>();
			Vector3 tV3 = tBox.center;
			tV3.y = -lb_ActivityNote.height / 2;
			tBox.center = tV3;
			tV3 = tBox.size;
			tV3.y = lb_ActivityNote.height;
			tBox.size = tV3;
			// All content is hidden first, so each layout only turns on what it needs.
			HideMainUI();
			// Show type 1 goes to HandleOrdinaryActivity and every other show type to
			// HandleOhteryActivity.
			if(CustomizeActivityManage.self.curActivity.mShowType == 1)
			{
				HandleOrdinaryActivity();
			}
			else
			{
				HandleOhteryActivity();
			}
		}
		
		
		
		#region 处理道具
		
		/// <summary>
		/// Builds item rows for the current activity. The two exchange types use the horizontal
		/// grid; every other type uses the vertical table.
		/// </summary>
		private void InitQuotaList()
		{
			List<GameObject> tList;
			GameObject tClone;
			Transform tParent;
			UIScrollView tView;
			string tName;
			if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange
				|| CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift)
			{
				//奖券兑换
				if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift)
				{
					// Gift exchange hides the kill tips and record, shows the player's count of
					// the prop being paid, moves the note beside the background and sets the label
					// and list heights.
					lb_KillTips.gameObject.SetActive(false);
					spr_ExchangeRecord.gameObject.SetActive(false);
					
					
					//找出兑换的道具ID
					int tMethod = ((CustomizeActivityItemExchange) ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[0]).mCondNum;
					
					lb_LotteryTicketAmount.text = lobbyPlayerNode.GetPropNum(tMethod).ToString();
					GameTools.SetGoodsIconUISprite(spr_LotteryExchangeIcon, tMethod);
					
					root_Note.gameObject.SetActive(true);
					lb_ActivityNote.gameObject.SetActive(true);
					Vector3 tV3 = Vector3.zero;
					tV3.x = 130f;
					tV3.y = 110f;

					SetNoteParent(trans_ContentBgClick.transform.parent);
					SetNoteVec(tV3);
					
					//奖券兑换label
					tV3 = spr_Lottery.transform.localPosition;
					tV3.y = 86;
					spr_Lottery.transform.localPosition = tV3;
					
					
					tV3 = scroll_List_Horizontal.transform.localPosition;
					tV3.y = -94;
					scroll_List_Horizontal.transform.localPosition = tV3;
				}
				else
				{
					// Lottery exchange shows the icon of goods 51, the ticket note, the record
					// entry and the player's ticket count.
					GameTools.SetGoodsIconUISprite(spr_LotteryExchangeIcon, 51);
					//奖券兑换label
					Vector3 tV3 = spr_Lottery.transform.localPosition;
					tV3.y = 106;
					spr_Lottery.transform.localPosition = tV3;
					tV3 = scroll_List_Horizontal.transform.localPosition;
					tV3.y = -67;
					scroll_List_Horizontal.transform.localPosition = tV3;
					trans_LotteryNote.gameObject.SetActive(true);
					lb_KillTips.gameObject.SetActive(true);
					spr_ExchangeRecord.gameObject.SetActive(true);
					lb_LotteryTicketAmount.text = BY_GlobalData.lotteryTicketNum.ToString();
				}
				// Both exchange types shrink the icon to 0.6 and show the grid and the ticket
				// block.
				spr_LotteryExchangeIcon.transform.localScale = Vector3.one * 0.6f;
				
				Vector3 tVec3 = Vector3.zero;
				tVec3.x = 130f;
				tVec3.y = 110f;
				
				
				grid_Horizontal.gameObject.SetActive(true);
				root_LotteryTicket.gameObject.SetActive(true);

				tName = "HorizontalItem_";
				tList = list_Horizontal;
				tClone = clone_QuotaHorizental;
				tParent = grid_Horizontal.transform;
				// The horizontal list's x offset is 22 for exactly two items, 0 on the first open
				// with more than two, and -68 otherwise, including 0 or 1 items and later opens
				// with more than two.
				tView = scroll_List_Horizontal;
				
				//只有两个道具时先偏右
				if (((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem.Count == 2)
				{
					Vector3 tV3 = scroll_List_Horizontal.transform.localPosition;
					tV3.x = 22;
					scroll_List_Horizontal.transform.localPosition = tV3;
				}
				else if (isFirstOpenHorizental && ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem.Count > 2)
				{
					Vector3 tempV3 = scroll_List_Horizontal.transform.localPosition;
					tempV3.x = 0;
					scroll_List_Horizontal.transform.localPosition = tempV3;
				}
				else
				{
					Vector3 tempV3 = scroll_List_Horizontal.transform.localPosition;
					tempV3.x = -68;
					scroll_List_Horizontal.transform.localPosition = tempV3;
				}
				isFirstOpenHorizental = false;
			}
			else
			{
				root_Note.gameObject.SetActive(true);
				lb_ActivityNote.gameObject.SetActive(true);
				table_Vertical.gameObject.SetActive(true);
				tName = "VerticalItem_";
				// Only an activity with exactly four items moves the note to (130, 110).
				if (((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem.Count == 4)
				{
					Vector3 tVec3 = Vector3.zero;
					tVec3.x = 130f;
					tVec3.y = 110f;
					SetNoteVec(tVec3);
				}

				// The note joins the vertical table and background drags scroll the vertical list.
				SetNoteParent(table_Vertical.transform, tName + "00");
				SetBgClick(scroll_List_Vertical);
				
				tView = scroll_List_Vertical;
				tList = list_Vertical;
				tClone = clone_QuotaVertical;
				tParent = table_Vertical.transform;
			}
			// Rows are reused, grown or hidden as in InitTabList; for example, 6 rows and 4 items
			// fill rows 0–3 and deactivate rows 4 and 5.
			if (((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem.Count > 0)
			{
				if (((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem.Count > tList.Count)
				{
					for (int i = 0; i < ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem.Count; i++)
					{
						if (i < tList.Count)
						{
							SetQuota(tList[i], ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[i]);
						}
						else
						{
							GameObject tQuota = Tools.Instantiate(tClone, tParent, Vector3.zero, Vector3.one);
							if (i < 9)
							{
								tQuota.name = tName + "0" + (i + 1);
							}
							else
							{
								tQuota.name = tName + (i + 1);
							}
							tList.Add(tQuota);
							SetQuota(tList[i], ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[i]);
						}
					}
				}
				else
				{
					for (int i = 0; i < tList.Count; i++)
					{
						if (i < ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem.Count)
						{
							SetQuota(tList[i], ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[i]);
						}
						else
						{
							tList[i].SetActive(false);
						}
					}
				}
			}
			
			// The note is switched off and on again. Exchange layouts keep the server order and
			// get fixed x positions; all other layouts are sorted.
			root_Note.gameObject.SetActive(false);
			root_Note.gameObject.SetActive(true);
			//奖券兑换排序不需要改变的
			if (CustomizeActivityManage.self.curActivity.mType != BY_CustomizeActivityData.ActivityType.CA_LotteryExchange && CustomizeActivityManage.self.curActivity.mType != BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift)
			{
				GetAwardSortList();
			}
			else
			{
				SetLotteryPos();
				grid_Horizontal.Reposition();
			}
		}
		//设置道具图标
		private void SetQuota(GameObject go, CustomizeActivityItemBase activityItem)
		{
			// Each row gets its wrapper once, through an added Link component; later calls reuse
			// it through SetShow. Exchange rows wrap ActivityItem_Exchange; other rows wrap
			// ActivityItem_Ordinary and need a CustomizeActivityItemProgress item, or the cast
			// throws.
			if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange || CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift)
			{
				if (go.GetComponent<Link>() != null)
				{
					((ActivityItem_Exchange) go.GetComponent<Link>().LinkObject).SetShow(activityItem);
				}
				else
				{
					ActivityItem_Exchange tItem = new ActivityItem_Exchange(go, activityItem);
					go.AddComponent<Link>().LinkObject = tItem;
				}
			}
			else
			{
				if (go.GetComponent<Link>() != null)
				{
					((ActivityItem_Ordinary) go.GetComponent<Link>().LinkObject).SetShow((CustomizeActivityItemProgress) activityItem);
				}
				else
				{
					ActivityItem_Ordinary tItem = new ActivityItem_Ordinary(go, (CustomizeActivityItemProgress) activityItem);
					go.AddComponent<Link>().LinkObject = tItem;
				}
			}
			go.SetActive(true);
		}
		#endregion
		
		#region ActivityAwardSortList
		
		//活动排序
		public void GetAwardSortList()
		{
			// Re-sorts the vertical rows, lets the table reposition, and springs the scroll view
			// back to (-144, 238) with strength 100.
			if (CustomizeActivityManage.self.curActivity.mType != BY_CustomizeActivityData.ActivityType.CA_LotteryExchange && CustomizeActivityManage.self.curActivity.mType != BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift)
			{
				SortActivityList();
				table_Vertical.repositionNow = true;
				scroll_List_Vertical.ResetPosition();
				Vector3 tV3 = scroll_List_Vertical.transform.localPosition;
				tV3.x = -144;
				tV3.y = 238;
				SpringPanel.Begin(scroll_List_Vertical.gameObject, tV3, 100);
			}
		}
		
		
		/// <summary>
		/// Orders rows by GetSortValue, descending, and renames them so their names match the
		/// order.
		/// </summary>
		private void SortActivityList()
		{
			if (list_Vertical.Count > 0)
			{
				list_Vertical = list_Vertical.OrderByDescending(a => GetSortValue(a)).ToList<GameObject>();
			}
			for (int i = 0; i < list_Vertical.Count; i++)
			{
				if (i < 9)
				{
					list_Vertical[i].name = "VerticalItem_0" + (i + 1);
				}
				else
				{
					list_Vertical[i].name = "VerticalItem_" + (i + 1);
				}
			}
		}
		
		
		/// <summary>
		/// Places the rows 105 apart starting at x = 310, with y and z at 0: row 0 at 310, row 2 at
		/// 520.
		/// </summary>
		private void SetLotteryPos()
		{
			Vector3 tV3 = Vector3.zero;
			for (int i = 0; i < list_Horizontal.Count; i++)
			{
				tV3.x = 310 + i * 105;
				list_Horizontal[i].transform.localPosition = tV3;
			}
		}
		
		/// <summary>
		/// 获取排序时的排序值
		/// 已领取：排在最后，其余按序号顺序排列
		/// </summary>
		/// <returns>The sort value.</returns>
		/// <param name="go">Go.</param>
		public static int GetSortValue(GameObject go)
		{
			// Received items get -500 and every item loses 10 per index, so in descending order
			// unreceived items come by index, then received ones. For example, index 0 received
			// (-500) sorts after index 3 unreceived (-30). Rows without a Link score 0.
			int tValue = 0;
			if (go.gameObject.GetComponent<Link>() != null)
			{
				ActivityItem_Ordinary tItem = (ActivityItem_Ordinary) go.GetComponent<Link>().LinkObject;
				if (tItem != null && tItem.mActivityItem.mState == CustomizeActivityItemBase.ActivityState.State_AlreadyReceive)
				{
					tValue = -500;
				}
				tValue += -10 * tItem.mActivityItem.mIndex;
			}
			return tValue;
		}
		
		/// <summary>
		/// Refreshes the amount label for the item in sendActivityItem: the ticket count for
		/// lottery exchange, otherwise the count of the prop in its mCondNum.
		/// </summary>
		public void SetLotteryCountShow()
		{
			if (lb_LotteryTicketAmount != null)
			{
				if (sendActivityItem.mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange)
				{
					lb_LotteryTicketAmount.text = BY_GlobalData.lotteryTicketNum.ToString();
				}
				else
				{
					lb_LotteryTicketAmount.text = lobbyPlayerNode.GetPropNum(((CustomizeActivityItemExchange) sendActivityItem).mCondNum).ToString();
				}
			}
		}
		
		/// <summary>
		/// Shows the cached prefix plus the player's count of the prop paid by the current
		/// activity's first item.
		/// </summary>
		public void SetActivityPropCountShow()
		{
			int tMethod = ((CustomizeActivityItemExchange) ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[0]).mCondNum;
			lb_ActivityPropCount.text = playerActivityPropCountStr + lobbyPlayerNode.GetPropNum(tMethod).ToString();
		}
		
		#endregion
		#region CheckRedDot
		/// <summary>
		/// 检测红点公用方法
		/// </summary>
		/// <returns><c>true</c>, if red dot was checked, <c>false</c> otherwise.</returns>
		public static bool CheckRedDot()
		{
			// Returns false without a manager. Otherwise it returns true as soon as one showable
			// activity needs a red dot.
			if (CustomizeActivityManage.self == null) return false;
			List<CustomizeActivity> tList = CustomizeActivityManage.self.GetCanShowCustomizeActivity();
			
			bool mBool = false;
			if (tList != null)
			{
				for (int i = 0; i < tList.Count; i++)
				{
					mBool =  CheckSingleActivityRedDot(tList[i]);

					if (mBool)
					{
						break;
					}
					
				}
			}
			return mBool;
		}
		
		
		
		/// <summary>
		/// Decides whether an activity's tab shows a red dot; the lobby uses the same rule through
		/// CheckRedDot.
		/// </summary>
		public static bool CheckSingleActivityRedDot(CustomizeActivity activity)
		{
			//新手礼包单独处理
			if (activity.mShowType == 2)
			{
				// Show type 2 lights the dot only for the novice activity, through NewActivity.
				if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_NoviceActivity)
				{
					return NewActivity.CheckIsHaveNewActivityAwardGain();
				}
				else
				{
					return false;
				}
			}
			
			bool tReturn = false;
			// Outside its time window an activity never gets a red dot; every other show type is
			// cast to CustomizeActivity_Ordinary.
			if (activity.mStartTime <= BY_GlobalData.GetServerTime() && activity.mEndTime >= BY_GlobalData.GetServerTime())
			{
				for (int i = 0; i < ((CustomizeActivity_Ordinary) activity).list_ActivityItem.Count; i++)
				{
					CustomizeActivityItemBase tItem = ((CustomizeActivity_Ordinary) activity).list_ActivityItem[i];
					if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange)
					{
						// For lottery exchange, enough tickets for any item lights the dot, but an
						// item whose first award id is 401 must also not be received yet. For
						// example, 50 tickets against a cost of 30 for an unreceived item gives
						// true.
						if (BY_GlobalData.lotteryTicketNum >= tItem.mCondCount)
						{
							if (tItem.mGainAward[0][0] == 401)
							{
								if (tItem.mState != CustomizeActivityItemBase.ActivityState.State_AlreadyReceive)
								{
									tReturn = true;
									break;
								}
							}
							else
							{
								tReturn = true;
								break;
							}
						}
					}
					else if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp)
					{
						BY_LbPlayerNode lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
						// Limited-prop exchange compares the player's count of the first item's
						// prop with each item's cost and applies the same 401 rule.
						if (lobbyPlayerNode.GetPropNum(((CustomizeActivityItemExchange) ((CustomizeActivity_Ordinary) activity).list_ActivityItem[0]).mCondNum) >= tItem.mCondCount)
						{
							if (tItem.mGainAward[0][0] == 401)
							{
								if (tItem.mState != CustomizeActivityItemBase.ActivityState.State_AlreadyReceive)
								{
									tReturn = true;
									break;
								}
							}
							else
							{
								tReturn = true;
								break;
							}
						}
					}
					else
					{
						// Every other type lights the dot when any item is in State_Finish.
						if (tItem.mState == CustomizeActivityItemBase.ActivityState.State_Finish)
						{
							tReturn = true;
							break;
						}
					}
				}
			}
			return tReturn;
		}

        /// <summary>
        /// Finds the tab that shows the given activity and recomputes its red dot. It returns false
        /// on every path, so callers only see the effect on the tab.
        /// </summary>
        public bool RefreshSingleActivityRedDot(CustomizeActivity activity)
        {
			if(activity == null){
				return false;
			}
			bool tReturn = false;
			for (int i = 0; i < list_Tab.Count; i++)
			{
				if(list_Tab[i].GetComponent<Link>() != null)
				{
					CustomizeActivity exitAct = (CustomizeActivity) list_Tab[i].GetComponent<Link>().LinkObject;
					// Two show-type-1 activities match by mId; otherwise a tab matches by type. A
					// match also needs the tab's activity to be inside its time window, and the
					// first match ends the search.
					if(exitAct.mShowType == 1 && activity.mShowType == 1){
						CustomizeActivity_Ordinary exitActOrdinary = (CustomizeActivity_Ordinary) exitAct;
						if(exitActOrdinary.mId == ((CustomizeActivity_Ordinary) activity).mId && exitActOrdinary.mStartTime <= BY_GlobalData.GetServerTime() 
						   && exitActOrdinary.mEndTime >= BY_GlobalData.GetServerTime())
						{
							GameObject RedDot = list_Tab[i].transform.FindChild("spr_RedDot").gameObject;
			                RedDot.SetActive(CheckSingleActivityRedDot(activity));
							break;
						}
					}
					else if(exitAct.mType == activity.mType
					   && exitAct.mStartTime <= BY_GlobalData.GetServerTime() && exitAct.mEndTime >= BY_GlobalData.GetServerTime())
                    {
						GameObject RedDot = list_Tab[i].transform.FindChild("spr_RedDot").gameObject;
						RedDot.SetActive(CheckSingleActivityRedDot(activity));
						break;
					}
				}
			}
			return tReturn;
		}
		
		#endregion
		/// <summary>
		/// Requests the status of sendActivityItem, so that field must already be set.
		/// </summary>
		public void SendGetActivityAwardStatus()
		{
			CustomizeActivityNetSender.SendGetActivityAwardStatus(((CustomizeActivity_Ordinary) sendActivityItem.mBelongActivity).mId, sendActivityItem.mIndex);
		}
		/// <summary>
		/// Opens the success popup with the given text; btn_CallClose or btn_CallConfirm closes it
		/// in OnClick.
		/// </summary>
		public void ShowCallExchangeSuccess(string str)
		{
			panel_CallExchangeSuccess.gameObject.SetActive(true);
			lb_SuccessTips.text = str;
		}
		
		
		
		#region handle 不同类型的活动控制
		//处理原始类型的活动
		public void HandleOrdinaryActivity()
		{
			// Fast match ranking hands over to UI_ActivityFastMatch, limited-prop exchange fills
			// the exchange block, and a single picture shows the main picture. All other types
			// build item rows.
			if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_FastMatchRaceRank)
			{
				lb_ActivityNote.gameObject.SetActive(true);
				root_Note.gameObject.SetActive(true);
				UI_ActivityFastMatch.ShowUI(this.transform);
			}
			else if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp)
			{
				lb_ActivityNote.gameObject.SetActive(true);
				Vector3 tVec3 = Vector3.zero;
				tVec3.x = 130f;
				tVec3.y = 110f;
				root_Note.gameObject.SetActive(true);
				SetNoteParent(trans_ContentBgClick.transform.parent);
				SetNoteVec(tVec3);
				
				
				//显示我的道具个数
				SetActivityPropCountShow();
				
				//设置消耗道具数量
				lb_ActivityPropConsumeCount.text = ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[0].mCondCount.ToString();
				
				// The first item is stored in sendActivityItem and isGetTodayExchangeAmount is set
				// before its award status is requested.
				sendActivityItem = ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[0];
				UI_CustomizeActivity.self.isGetTodayExchangeAmount = true;
				CustomizeActivityNetSender.SendGetActivityAwardStatus(((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).mId, ((CustomizeActivity_Ordinary) CustomizeActivityManage.self.curActivity).list_ActivityItem[0].mIndex);
			}
			else if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_SinglePicActivity)
			{
				trans_MainPic.gameObject.SetActive(true);
			}
			else
			{
				InitQuotaList();
			}
		}
		
		//处理其他类型的活动
		public void HandleOhteryActivity()
		{
			// Test rebate shows its block and note, and novice hands over to UI_NoviceActivity.
			// Red packet and free coins open their own UIs with the activity; any other type
			// leaves the content area empty.
			if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_TestRebate)
			{
				root_Note.gameObject.SetActive(true);
				lb_ActivityNote.gameObject.SetActive(true);
				trans_TestRebate.gameObject.SetActive(true);
				Vector3 tVec3 = Vector3.zero;
				tVec3.x = 130f;
				tVec3.y = 110f;
				SetNoteParent(trans_ContentBgClick.transform.parent);
				SetNoteVec(tVec3);
			}
			else if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_NoviceActivity)
			{
				lb_ActivityNote.gameObject.SetActive(true);
				root_Note.gameObject.SetActive(true);
				UI_NoviceActivity.ShowUI(this.transform);
			}
			else if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_WeiXinRedPacket)
			{
				UIManager.OpenUI(UI_Id.UIId_WeiXinRedPacket, CustomizeActivityManage.self.curActivity, 0f, 0f);
			}
			
			else if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_FreeGetCoins)
			{
				UIManager.OpenUI(UI_Id.UIId_FriendRecruit, CustomizeActivityManage.self.curActivity, 0f, 0f);
			}
		}
		
		
		
		/// <summary>
		/// Hides every content part and sub-panel; each layout branch then turns on only its own
		/// parts.
		/// </summary>
		public void HideMainUI()
		{
			if (UI_WeiXinRedPacket.self != null)
			{
				UI_WeiXinRedPacket.self.HideUI();
			}
			
			if (UI_FriendRecruit.self != null)
			{
				UI_FriendRecruit.self.HideUI();
			}


			UI_ActivityFastMatch.HideUI();
			UI_NoviceActivity.HideUI();

			trans_MainPic.gameObject.SetActive(false);
			table_Vertical.gameObject.SetActive(false);
			grid_Horizontal.gameObject.SetActive(false);
			root_LotteryTicket.gameObject.SetActive(false);
			trans_ActivityPropExchange.gameObject.SetActive(false);
			lb_ActivityNote.gameObject.SetActive(false);
			trans_TestRebate.gameObject.SetActive(false);
			root_Note.gameObject.SetActive(false);
			trans_LotteryNote.gameObject.SetActive(false);
		}
		#endregion
		
	}
}
