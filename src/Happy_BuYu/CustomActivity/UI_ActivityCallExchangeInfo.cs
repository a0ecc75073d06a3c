/*
 * Shows a scrolling list of exchange records for the current customized activity and pages more of
 * them in from the server. ShowUI resets the paging state and calls UpdateList. UpdateList either
 * requests page 1 when the shared static infoList is empty, or hides every row and, after a short
 * delayed invoke, redraws all entries through SetListShow. Dragging to an edge of the list
 * requests the next page, up to page 5, and clears isloadOver until RemoveLoad draws the new tail
 * of infoList. infoList, addCount and isloadOver are static, so they outlive any one panel
 * instance.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.CustomActivity
{
	public class UI_ActivityCallExchangeInfo : BY_BasePanel
	{
		public override void Awake()
		{
			UI_ActivityCallExchangeInfo.self = this;
			base.Awake();
			this.playerStr = TextLib.GetText("alert_679");
			this.exchangeStr = TextLib.GetText("alert_680");
			this.monthStr = TextLib.GetText("alert_681");
			this.dayStr = TextLib.GetText("alert_682");
			// Template row. Its header labels are set once here, so every clone made in
			// SetListShow carries them.
			this.infoClone = base.transform.FindChild("InfoClone").gameObject;
			this.infoClone.transform.FindChild("lb_Player").GetComponent<UILabel>().text = this.playerStr;
			this.infoClone.transform.FindChild("lb_Exchange").GetComponent<UILabel>().text = this.exchangeStr;
			this.listView.onDragFinished = new UIScrollView.OnDragFinished(this.OnDragFinished);
			this.LabReadMoreFormLib();
		}

		public override void HideUI()
		{
			base.HideUI();
			base.gameObject.SetActive(false);
		}

		public override void DestroyUI()
		{
			base.DestroyUI();
			UI_ActivityCallExchangeInfo.self = null;
		}

		public override void ShowUI(object objEx)
		{
			base.ShowUI(objEx);
			this.curPage = 1;
			UI_ActivityCallExchangeInfo.addCount = 0;
			UI_ActivityCallExchangeInfo.isloadOver = true;
			// The list's panel sits one depth above the window's own panel so its rows draw over
			// the window.
			this.listView.transform.GetComponent<UIPanel>().depth = base.gameObject.GetComponent<UIPanel>().depth + 1;
			this.lobbyPlayerNode = (GDUtil.myPlay as BY_LbPlayerNode);
			// The list is created only when null, so records loaded earlier survive reopening.
			// UpdateList then recomputes curPage from its size.
			if (UI_ActivityCallExchangeInfo.infoList == null)
			{
				UI_ActivityCallExchangeInfo.infoList = new System.Collections.Generic.List<UI_ActivityCallExchangeInfo.Info>();
			}
			this.UpdateList();
		}

		protected override void OnClick(GameObject go)
		{
			if (go == this.btn_Close.gameObject)
			{
				GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_ActivityCallExchangeInfo);
			}
		}

		public void UpdateList()
		{
			// Ceiling of Count/10, taking ten records per page: 23 records give page 3, 20 give
			// page 2 and none give page 0.
			this.curPage = ((UI_ActivityCallExchangeInfo.infoList.Count % 10 == 0) ? (UI_ActivityCallExchangeInfo.infoList.Count / 10) : (UI_ActivityCallExchangeInfo.infoList.Count / 10 + 1));
			if (this.list_InfoPfb == null)
			{
				this.list_InfoPfb = new System.Collections.Generic.List<GameObject>();
			}
			if (UI_ActivityCallExchangeInfo.infoList.Count <= 0)
			{
				this.lb_RecondTips.gameObject.SetActive(true);
				// With no records, the empty tip is shown and page 1 is requested. No rows are
				// drawn on this path.
				CustomizeActivityNetSender.SendGetCallExchangeRecond(((CustomizeActivity_Ordinary)GlobalVO.CustomizeActivityManage.self.curActivity).mId, 1);
				return;
			}
			this.lb_RecondTips.gameObject.SetActive(false);
			for (int i = 0; i < this.list_InfoPfb.Count; i++)
			{
				this.list_InfoPfb[i].SetActive(false);
			}
			Vector3 pos = new Vector3(5f, -12f, 0f);
			SpringPanel.Begin(this.listView.gameObject, pos, 100f);
			// Cancelling first means repeated calls within 0.05s end in a single redraw.
			base.CancelInvoke("RefreshList_invoke");
			base.Invoke("RefreshList_invoke", 0.05f);
			base.gameObject.SetActive(true);
		}

		private void OnDragFinished()
		{
			// The next page is fetched only when a drag in the positive direction ends at an edge,
			// no load is pending, and curPage is below 5. Clearing isloadOver blocks further
			// requests until RemoveLoad sets it again.
			if (this.listView.dir > 0f && this.listView.isDragFinished && this.listView.isToTopOrBottom && UI_ActivityCallExchangeInfo.isloadOver && this.curPage < 5)
			{
				this.curPage++;
				CPrint.printString("UI_ActivityCallExchangeInfo  当前页码：" + this.curPage);
				UI_ActivityCallExchangeInfo.isloadOver = false;
				CustomizeActivity customizeActivity = GlobalVO.CustomizeActivityManage.self.curActivity;
				int id = ((CustomizeActivity_Ordinary)customizeActivity).mId;
				CustomizeActivityNetSender.SendGetCallExchangeRecond(id, this.curPage);
			}
		}

		private void RefreshList_invoke()
		{
			this.SetListShow(0, -1);
		}

		private void SetListShow(int startCount = 0, int showCount = -1)
		{
			int endIndex = UI_ActivityCallExchangeInfo.infoList.Count;
			if (showCount > 0 && endIndex > startCount + showCount)
			{
				endIndex = startCount + showCount;
			}
			// A positive startCount means the last N entries. With 30 records and startCount 10,
			// drawing starts at index 20. A count larger than the list clamps to index 0.
			if (startCount > 0)
			{
				startCount = UI_ActivityCallExchangeInfo.infoList.Count - startCount;
				if (startCount < 0)
				{
					startCount = 0;
				}
			}
			for (int i = startCount; i < endIndex; i++)
			{
				Transform row;
				// Rows are pooled by list index. Existing ones are reused, and missing ones are
				// cloned from infoClone under the table.
				if (i < this.list_InfoPfb.Count)
				{
					row = this.list_InfoPfb[i].transform;
				}
				else
				{
					row = Tools.Instantiate(this.infoClone, this.table.transform, Vector3.zero, Vector3.one).transform;
					this.list_InfoPfb.Add(row.gameObject);
				}
				Vector3 localPosition = row.transform.localPosition;
				// Rows step 60 units down from y=20, so index 0 sits at 20 and index 3 at -160.
				localPosition.y = (float)(20 - 60 * i);
				row.transform.localPosition = localPosition;
				CustomizeActivity customizeActivity = null;
				if (GlobalVO.CustomizeActivityManage.self != null)
				{
					customizeActivity = GlobalVO.CustomizeActivityManage.self.GetCallExchangeActivity();
				}
				UILabel nameLabel = row.FindChild("lb_PlayerName").GetComponent<UILabel>();
				nameLabel.text = MaskWordNew.MaskWork(UI_ActivityCallExchangeInfo.infoList[i].name);
				nameLabel.text = "[E5F02A]" + nameLabel.text + "[-]";
				GameTools.SetLabText_LimitW(nameLabel, 120f, 100f);
				row.FindChild("lb_Time").GetComponent<UILabel>().text = Tools.UnityTimeToFormat(UI_ActivityCallExchangeInfo.infoList[i].time, "M" + this.monthStr + "d" + this.dayStr + "HH:mm");
				if (customizeActivity != null)
				{
					// The record's index selects the activity item. The first value of that item's
					// first award entry is the goods id whose name is shown. Without an activity,
					// the label keeps its previous text.
					int goodsId = ((CustomizeActivity_Ordinary)customizeActivity).list_ActivityItem[UI_ActivityCallExchangeInfo.infoList[i].index].mGainAward[0][0];
					string[] goodsInfoStrArrByNumId = GameTools.GetGoodsInfoStrArrByNumId(goodsId);
					row.FindChild("lb_GoodsName").GetComponent<UILabel>().text = goodsInfoStrArrByNumId[0];
				}
				row.gameObject.SetActive(true);
			}
		}

		public void RemoveLoad()
		{
			// On page 1 nothing has been appended, so the method returns before lb_Load is hidden.
			if (this.curPage == 1)
			{
				return;
			}
			this.lb_Load.gameObject.SetActive(false);
			// With nothing new to draw, the method returns and isloadOver is left unchanged.
			if (UI_ActivityCallExchangeInfo.addCount <= 0)
			{
				return;
			}
			this.SetListShow(UI_ActivityCallExchangeInfo.addCount, -1);
			GameTools.SetUIScrollViewScroll(this.listView, this.table.transform, 3);
			UI_ActivityCallExchangeInfo.isloadOver = true;
		}

		private void LabReadMoreFormLib()
		{
			if (!BY_BasePanel.isReadFromLib)
			{
				return;
			}
			GameTools.SetPicUISprite(this.spr_font_title, "by_lobby_dhjl_title", true);
		}

		public UI_ActivityCallExchangeInfo()
		{
		}

		private const string TAG = "UI_ActivityCallExchangeInfo ";

		/// <summary>
		/// Static handle to the live panel. It is set in Awake and cleared in DestroyUI.
		/// </summary>
		public static UI_ActivityCallExchangeInfo self;

		public UIButton btn_Close;

		public GameObject infoClone;

		public UIScrollView listView;

		public UITable table;

		public UILabel lb_Load;

		public UILabel lb_RecondTips;

		public UISprite spr_font_title;

		/// <summary>
		/// Number of newest records at the end of infoList that RemoveLoad draws. ShowUI resets it
		/// to 0.
		/// </summary>
		public static int addCount;

		private BY_LbPlayerNode lobbyPlayerNode;

		public int curPage = 1;

		public static bool isloadOver = true;

		public System.Collections.Generic.List<GameObject> list_InfoPfb;

		public string playerStr;

		public string exchangeStr;

		public string monthStr;

		public string dayStr;

		/// <summary>
		/// Shared record store. It is static and is not cleared by DestroyUI.
		/// </summary>
		public static System.Collections.Generic.List<UI_ActivityCallExchangeInfo.Info> infoList;

		public struct Info
		{
			public long time;

			public string name;

			public int index;
		}
	}
}
