/*
 * Shows empty leaderboard rows without filling any content. The row count comes from TotalNum1 on
 * the first show and from TotalNum2 once the close button has raised IntoFlag. Rows are cloned
 * from DailyMatchRank_Clone in pages of 10 and kept in list. ShowUI hides them all and reveals
 * page 1, and each finished drag at the end of the scroll view reveals the next page until
 * TotalPages, derived from TotalNum, is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu;
using Happy_BuYu.Daily;

namespace Happy_BuYu.Daily
{
	/// <summary>
	/// 排行榜界面
	/// </summary>
	public class UI_DailyMatchRank2 : BY_BasePanel
	{
		private const string TAG = "UI_DailyMatchRank";

		public static UI_DailyMatchRank self;

		public UIButton btn_MatchRankClose;

		public Transform DailyMatchRank_Clone;

		public UIScrollView DailyMatchNoticeGroup;
		
		public int TotalPages;

		public UILabel lab_List_Load;
		
		public UILabel lab_NoRanking;

		public int TotalNum;

		public int IntoFlag;
		//当前页面排行榜数据
		public int CurrentPage = 1;
		
		private int roomNum = 1;

		public int TotalNum1 = 3;

		public int TotalNum2 = 13;
		//排行榜列表
		private  List<GameObject> list =new List<GameObject>();

		public UI_DailyMatchRank2 ()
		{
		}
		
		public override void Awake ()
		{
			base.Awake ();
			DailyMatchRank_Clone = transform.Find ("DailyMatchNoticeGroup/DailyMatchRank_Clone");
			DailyMatchNoticeGroup.onDragFinished = OnDragFinished;
		}
		
		public void CloneMatchRankInfo ()
		{
			// Reveals the 10 slots of CurrentPage, cloning missing rows 125 apart. For example,
			// with TotalNum 13 on page 2, rows 10 to 12 are cloned; then list.Count equals
			// TotalNum, and the loading label is hidden for slots 13 to 19.
			int StartPos = (CurrentPage - 1) * 10;
			for (int i = StartPos; i < CurrentPage * 10; i++) {
				if (list.Count < CurrentPage * 10) {
					if (list.Count == TotalNum) {
						if (i < TotalNum) {
							list [i].gameObject.SetActive (true);
						}
						lab_List_Load.gameObject.SetActive (false);
					} else {
						Transform RankPos = Sdk.Tools.Instantiate (DailyMatchRank_Clone.gameObject, DailyMatchRank_Clone.parent, Vector3.zero, Vector3.zero).transform; 
						RankPos.localPosition = Sdk.Tools.GetVector3 (DailyMatchRank_Clone.localPosition.x, DailyMatchRank_Clone.localPosition.y - 125 * list.Count, DailyMatchRank_Clone.localPosition.z);
						list.Add (RankPos.gameObject);
						RankPos.localScale = Vector3.one;
						list [i].gameObject.SetActive (true);
					}
				} else {
					if (i < TotalNum) {
						list [i].SetActive (true);
					}
				}
			}
		}
		
		protected override void OnClick (GameObject go)
		{
			base.OnClick (go);
			if (go == btn_MatchRankClose.gameObject) {
				IntoFlag++;
				HideUI ();
			} 
		}
		
		//加载表
		private void LoadInfo (int page)
		{
			CurrentPage = page;
			lab_List_Load.transform.parent = DailyMatchNoticeGroup.transform;
			
			// For example, page 2 gives y = -2400 + 60 = -2340.
			Vector3 loadPos = Sdk.Tools.GetVector3 (0, -10 * CurrentPage * 120 + (4 - CurrentPage) * 30, 0);
			lab_List_Load.transform.localPosition = loadPos;
			lab_List_Load.transform.localScale = Vector3.one;
			lab_List_Load.gameObject.SetActive (true);
		}
		
		//拖动加载数据
		
		public void OnDragFinished ()
		{
			if (DailyMatchNoticeGroup.dir > 0 && DailyMatchNoticeGroup.isDragFinished && DailyMatchNoticeGroup.isToTopOrBottom) {
				// Ceiling of TotalNum / 10: 13 rows give 2 pages and 10 rows give 1.
				if (TotalNum % 10 > 0) {
					TotalPages = TotalNum / 10 + 1;
				} else {
					TotalPages = TotalNum / 10;
				}
				if (CurrentPage < TotalPages) {
					CurrentPage++;
					LoadInfo (CurrentPage);
					CloneMatchRankInfo ();
				}
				if (CurrentPage == TotalPages) {
					lab_List_Load.gameObject.SetActive (false);
				}
			}
		}
		
		//解析排行数据
		public void ParsePankData (string[][] rankData)
		{
			if (rankData == null) {
				return;
			}	
			// Row contents are ignored; CloneMatchRankInfo runs once per row and shows the same
			// page each time.
			for (int i = 0; i < rankData.Length; i++) {
				CloneMatchRankInfo ();
			}
			CurrentPage++;
			if (CurrentPage == 5) {
				lab_List_Load.gameObject.SetActive (false);
			}	
		}
		
		/// <summary>
		/// 显示时调用
		/// </summary>
		/// <param name="objEx">传参</param>
		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);
			
			for (int i = 0; i < list.Count; i++) {
				list [i].SetActive (false);
			}
			SpringPanel.Begin (DailyMatchNoticeGroup.gameObject, Vector3.zero, 100);
			if (IntoFlag == 0) {
				TotalNum = TotalNum1;
			} else {
				TotalNum = TotalNum2;
			}
			// More than 10 rows means there are more pages to drag into, so the loading label is
			// shown below page 1.
			if (TotalNum > 10) {
				CurrentPage = 1;
				LoadInfo (CurrentPage);
				CloneMatchRankInfo ();
			} else {
				CurrentPage = 1;
				CloneMatchRankInfo ();
			}
		}
		
		public override void HideUI ()
		{
			base.HideUI ();
		}
		
		public override void DestroyUI ()
		{
			base.DestroyUI ();
		}
	}
}
