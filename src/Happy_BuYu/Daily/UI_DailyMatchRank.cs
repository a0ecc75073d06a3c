/*
 * Shows a paged leaderboard for one daily match room, ten rows per page. ShowUI stores the room
 * number, and ResetData hides the old rows, scrolls to the top and requests page 1 through
 * DailyNetSender. ParsePankData takes a page of rows, lays them out with createObj and advances
 * CurrentPage only when a full page arrives. Finishing a drag at the end of the scroll view calls
 * OnDragFinished, which shows a loading label and requests the next page. isSending blocks a
 * second request until ParsePankData clears it, and row objects are cloned once, kept in list and
 * reused by index on later shows.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu;
using Happy_BuYu.Daily;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Daily
{
	/// <summary>
	/// 排行榜界面
	/// </summary>
	public class UI_DailyMatchRank : BY_BasePanel
	{
		private const string TAG = "UI_DailyMatchRank";

		public static UI_DailyMatchRank self;

		public UIButton btn_MatchRankClose;

		public Transform DailyMatchRank_Clone;

		public UIScrollView DailyMatchNoticeGroup;
		
		/// <summary>
		/// Upper bound on pages to request. ResetData starts it at 10, and ParsePankData lowers it
		/// to CurrentPage once a page comes back with fewer than 10 rows.
		/// </summary>
		private int TotalPages;

		public UILabel lab_List_Load;
		
		public UILabel lab_NoRanking;

		//当前页面排行榜数据
		private int CurrentPage = 1;
		//单页排行榜数据
		private int singlePageNum = 10;
		//当前游戏房源
		private int roomNum = 1;

		public UILabel lab_selfRank;

		//排行榜列表
		private List<GameObject> list =new List<GameObject>();
		//是否正在请求数据 ，避免重复请求数据
		private bool isSending = false;

		public UI_DailyMatchRank ()
		{
		}
		
		public override void Awake ()
		{
			self = this;
			isUserFieldValueNew = true;
			base.Awake ();
			// Paging is driven from here: each finished drag on the scroll view calls
			// OnDragFinished.
			DailyMatchNoticeGroup.onDragFinished = OnDragFinished;
		}
		
		protected override void OnClick (GameObject go)
		{
			if (go == btn_MatchRankClose.gameObject) {
				HideUI ();
			}
		}
		
		//加载表，服务器尚未返回数据时先显示列表的空框过渡
		private void LoadInfo ()
		{
			lab_List_Load.transform.parent = DailyMatchNoticeGroup.transform;
			// Rows sit 125 apart, so the label moves 1250 down per page, plus an offset of 200.
			// Page 1 gives y = -1050 and page 2 gives y = -2300, near the bottom of the rows
			// loaded so far.
			Vector3 loadPos = Sdk.Tools.GetVector3 (0, -singlePageNum * CurrentPage * 125 + 200, 0);
			lab_List_Load.transform.localPosition = loadPos;
			lab_List_Load.transform.localScale = Vector3.one;
			lab_List_Load.gameObject.SetActive (true);
		}
		
		//拖动加载数据
		
		public void OnDragFinished ()
		{
			if (!isSending) {
				if (DailyMatchNoticeGroup.dir > 0 && DailyMatchNoticeGroup.isDragFinished && DailyMatchNoticeGroup.isToTopOrBottom) {
					// CurrentPage already names the next page to fetch, since ParsePankData
					// advances it after each full page. For example, after one full page
					// CurrentPage is 2 and TotalPages is still 10, so page 2 is requested.
					if (CurrentPage < TotalPages || (CurrentPage == TotalPages && CurrentPage > 1)) {
						LoadInfo ();
						// Set before sending so further drags are ignored until ParsePankData
						// clears it.
						isSending = true;
						DailyNetSender.SendDailyRankData (roomNum, CurrentPage);
					}
				}
			}
		}
		
		/// <summary>
		/// 设置图片
		/// </summary>
		/// <param name="str">String.</param>
		/// <param name="data">Data.</param>
		public static void SetPixePre (string str, byte[] data)
		{
			// Used as the download callback for award icons. It ignores its arguments and resizes
			// the award texture of every row in list to native pixel size. It reaches the instance
			// through static self, so Awake must have run.
			for (int i = 0; i < self.list.Count; i++) {
				UITexture Award_Icon = self.list [i].transform.FindChild ("Award_Group/tex_Icon").GetComponent <UITexture > ();
				Award_Icon.MakePixelPerfect ();
			}
		}
		
		//解析排行数据
		public void ParsePankData (string[][] rankData)
		{
			if (rankData == null) {
				rankData = new string[0][];
			}
			// Index of this page's first row in list; for example, page 3 starts at 20.
			int startPos = (CurrentPage - 1) * singlePageNum;
			// A page shorter than 10 rows is the last one, so TotalPages is pinned to it. An empty
			// first page shows lab_NoRanking and returns before isSending is cleared.
			if (rankData == null || rankData.Length < singlePageNum) {
				TotalPages = CurrentPage;
				if (rankData.Length == 0 && CurrentPage == 1) {
					lab_NoRanking.gameObject.SetActive (true);
					return;
				}
			} else {
				// Only a full page moves on, so the next drag asks for the following page.
				CurrentPage++;
			}
			if (CurrentPage >= TotalPages) {
				lab_List_Load.gameObject.SetActive (false);
			}
			int endPos = startPos + rankData.Length;
			// Row indexes run across pages: on page 2, rankData[0..9] become rows 10..19.
			for (int i = startPos; i < endPos; i++) {
				createObj (i, rankData [i - startPos]);
			}
			isSending = false;
		}
		
		public void MySelfRankInfo (int[] selfRank)
		{
			// With no own rank, the text depends on whether dic_ChallengeTime holds a value above
			// 0 for this room. Otherwise selfRank[0] and selfRank[1] fill alert_825, so the array
			// needs at least two entries.
			if (selfRank == null || selfRank.Length <= 0) {
				if (DailyMatchTimeData.dic_ChallengeTime.ContainsKey (roomNum) && DailyMatchTimeData.dic_ChallengeTime [roomNum] > 0) {
					lab_selfRank.text = TextLib.GetText ("alert_826");        
				} else {
					lab_selfRank.text = TextLib.GetText ("alert_828");
				}
			} else {
				lab_selfRank.text = TextLib.GetText ("alert_825", new object[] { selfRank [0], selfRank [1] });
			}
		}
		
		private void createObj (int index, string[] data)
		{
			if (data == null) {
				return;
			}
			Transform pos = null;
			// A row is created only when list has none at this index, placed 125 below the
			// previous one. For example, the third row created sits at the clone's y minus 250, so
			// indexes are expected to arrive in order.
			if (list.Count <= index) {
				pos = Sdk.Tools.Instantiate (DailyMatchRank_Clone.gameObject, DailyMatchRank_Clone.parent, Vector3.zero, Vector3.zero).transform;
				pos.localPosition = Sdk.Tools.GetVector3 (DailyMatchRank_Clone.localPosition.x, DailyMatchRank_Clone.localPosition.y - 125 * list.Count, DailyMatchRank_Clone.localPosition.z);
				list.Add (pos.gameObject);
				pos.localScale = Vector3.one;
				pos.gameObject.SetActive (true); 
			} else {
				pos = list [index].transform;
				list [index].SetActive (true);
			}
			if (pos == null) {
				return;
			}
			Transform RankTran = pos.FindChild ("MatchRank_Info");
			UISprite sprRankMark = RankTran.FindChild ("spr_rank_Mark").GetComponent <UISprite > ();
			// Ranks 1 to 3 get their own sprites. From rank 4 on, a shared sprite carries the rank
			// number; for example, index 9 shows 10.
			string nRankImg = string.Empty;
			//排行第一
			if (index == 0) {
				nRankImg = "by_lobby_rank_1";
			} else if (index == 1) {
				nRankImg = "by_lobby_rank_2";
			} else if (index == 2) {
				nRankImg = "by_lobby_rank_3";
			} else {
				UILabel lab_rank_title = sprRankMark.transform.FindChild ("rank_lab").GetComponent<UILabel> ();
				lab_rank_title.gameObject.SetActive (true);
				lab_rank_title.text = (index + 1).ToString ();
				nRankImg = "by_lobby_rank_4";
			}
			GameTools.SetPicUISprite (sprRankMark, nRankImg, true);
			
			UILabel lab_Name = RankTran.FindChild ("lab_Name").GetComponent <UILabel > ();
			// Each row uses column 1 for the name (passed through MaskWordNew), 2 for the level, 3
			// for the head image given to FriendManage, 4 for the sex flag and 5 for lab_JFNum.
			lab_Name.text = MaskWordNew.MaskWork (data [1]);
			GameTools.SetLabText_LimitW (lab_Name, 100, 120);
			UILabel lab_LV = RankTran.FindChild ("lab_LV").GetComponent <UILabel > ();
			lab_LV.text = data [2];
			UISprite spr_sex = RankTran.FindChild ("spr_sex").GetComponent <UISprite > ();
			// int.Parse throws if column 4 is not a number. A value of 0 picks the male sprite and
			// anything else picks the female one.
			GameTools.SetPicUISprite (spr_sex, int.Parse (data [4]) == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female", true);
			UILabel lab_JFNum = RankTran.FindChild ("lab_JFNum").GetComponent <UILabel > ();
			lab_JFNum.text = data [5];
			UITexture tex_Pic = RankTran.FindChild ("texture_head").GetComponent <UITexture > ();
			FriendManage.DownloadFriendHead_Alpha (data [3], null, tex_Pic);
			
			DailyMatchTimeData.DailyMatchTimeCof matchData = DailyMatchTimeData.GetMatchDataByNum (roomNum);
			Transform tran_AwardGroup = pos.FindChild ("Award_Group");
			tran_AwardGroup.gameObject.SetActive (false);
			
			if (matchData != null) {
				int[][][][] awardData = matchData.awardData;
				string url = BY_CenterServerManage.GetDownLoadImageUrl ();
				for (int i = 0; i < awardData.Length; i++) {
					// awardData[i][0][0] holds an inclusive rank range, compared with the 1-based
					// rank. For example, a tier of [4, 10] matches indexes 3 to 9, and the first
					// matching tier wins.
					if (index + 1 >= awardData [i] [0] [0] [0] && index + 1 <= awardData [i] [0] [0] [1]) {
						tran_AwardGroup.gameObject.SetActive (true);
						UISprite Award_One = tran_AwardGroup.FindChild ("spr_Award_One").GetComponent <UISprite > ();
						UISprite Award_Two = tran_AwardGroup.FindChild ("spr_Award_Two").GetComponent <UISprite > ();
						
						UITexture Award_Icon = tran_AwardGroup.Find ("tex_Icon").GetComponent <UITexture > ();
						
						UILabel lab_Award_One = tran_AwardGroup.Find ("lab_Award_One").GetComponent <UILabel > ();
						UILabel lab_Award_Two = tran_AwardGroup.Find ("lab_Award_Two").GetComponent <UILabel > ();
						UILabel lab_Award_One_Dy = tran_AwardGroup.Find ("lab_Award_One_Dy").GetComponent <UILabel > ();
						UILabel lab_Award_Two_Dy = tran_AwardGroup.Find ("lab_Award_Two_Dy").GetComponent <UILabel > ();
						
						// awardData[i][2] lists rewards as pairs of item id and amount. A single
						// reward is moved to x = 60 and the second slot is hidden.
						if (awardData [i] [2].Length == 1) {
							Vector3 localpos = new Vector3 ();
							localpos.x = 60;
							localpos.y = Award_One.transform.localPosition.y;
							localpos.z = Award_One.transform.localPosition.z; 
							Award_One.transform.localPosition = localpos;
							lab_Award_Two.gameObject.SetActive (false);
							lab_Award_Two_Dy.gameObject.SetActive (false);
							
							Vector3 Pos = new Vector3 ();
							Pos.x = 60;
							Pos.y = -30f;
							Pos.z = 0f;
							lab_Award_One.transform.localPosition = Pos;
							lab_Award_One_Dy.transform.localPosition = Pos;
							Award_Two.gameObject.SetActive (false);
							// The type in awardData[i][1][0][0] picks the label. Type 1 shows the
							// bare amount; types 2, 4 and 5 show it with a Y suffix in the Dy
							// label; any other type shows no amount.
							if (awardData [i] [1] [0] [0] == 1) {
								lab_Award_One.gameObject.SetActive (true);
								lab_Award_One.text = awardData [i] [2] [0] [1].ToString ();
								lab_Award_One_Dy.gameObject.SetActive (false);
							} else if (awardData [i] [1] [0] [0] == 2 || awardData [i] [1] [0] [0] == 4 || awardData [i] [1] [0] [0] == 5) {
								lab_Award_One.gameObject.SetActive (false);
								lab_Award_One_Dy.gameObject.SetActive (true);
								lab_Award_One_Dy.text = awardData [i] [2] [0] [1] + "Y";
							} else {
								lab_Award_One.gameObject.SetActive (false);
								lab_Award_One_Dy.gameObject.SetActive (false);
							}
							// The first tier shows matchData.awardIcon instead of an item icon. It
							// is taken from the atlas if PicLib has it; otherwise it is downloaded
							// as a png into activityTex and resized by SetPixePre on arrival.
							if (i == 0) {
								if (PicLib.HaveExistPicNum (matchData.awardIcon)) {
									Award_One.gameObject.SetActive (true);
									Award_Icon.gameObject.SetActive (false);
									GameTools.SetPicUISprite (Award_One, matchData.awardIcon, false);
								} else {
									Award_One.gameObject.SetActive (false);
									Award_Two.gameObject.SetActive (false);
									Award_Icon.gameObject.SetActive (true);
									Award_Icon.transform.localPosition = localpos;
									string stempUrl = url + "/" + matchData.awardIcon + ".png";
									stempUrl = PicLib.AddDownloadResMd5Key (stempUrl, matchData.awardIcon);
									DownloadPicture.DownloadPic (stempUrl, GameSet.resFullPath + "activityTex/" + matchData.awardIcon + ".png", false, Award_Icon, SetPixePre, true);
								}
								break;
							} else {
								Award_Icon.gameObject.SetActive (false);
								GameTools.SetGoodsIconUISprite (Award_One, awardData [i] [2] [0] [0], false);
							}
						} else {
							// With two rewards, both item icons are shown and the first is moved
							// back to x = 0.
							GameTools.SetGoodsIconUISprite (Award_One, awardData [i] [2] [0] [0], false);
							GameTools.SetGoodsIconUISprite (Award_Two, awardData [i] [2] [1] [0], false);
							Award_Two.gameObject.SetActive (true);
							Award_One.transform.localPosition = Sdk.Tools.GetVector3 (0, Award_One.transform.localPosition.y, 0);
							if (awardData [i] [1] [0] [0] == 1) {
								lab_Award_One.gameObject.SetActive (true);
								lab_Award_Two.gameObject.SetActive (true);
								lab_Award_One.text = awardData [i] [2] [0] [1].ToString ();
								lab_Award_Two.text = awardData [i] [2] [1] [1].ToString ();
								lab_Award_One_Dy.gameObject.SetActive (false);
								lab_Award_Two_Dy.gameObject.SetActive (false);
							} else if (awardData [i] [1] [0] [0] == 2 || awardData [i] [1] [0] [0] == 4 || awardData [i] [1] [0] [0] == 5) {
								lab_Award_One_Dy.gameObject.SetActive (true);
								lab_Award_One_Dy.text = awardData [i] [2] [0] [1] + "Y";
								lab_Award_One.gameObject.SetActive (false);
								lab_Award_Two_Dy.gameObject.SetActive (true);
								lab_Award_Two_Dy.text = awardData [i] [2] [1] [1] + "Y";
								lab_Award_Two.gameObject.SetActive (false);
							} else {
								lab_Award_One.gameObject.SetActive (false);
								lab_Award_Two.gameObject.SetActive (false);
								lab_Award_One_Dy.gameObject.SetActive (false);
								lab_Award_Two_Dy.gameObject.SetActive (false);
							}
						}
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// 显示时调用
		/// </summary>
		/// <param name="objEx">传参</param>
		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);
			// objEx must be a boxed int room number; any other type makes this cast throw.
			roomNum = (int)objEx;
			ResetData ();
		}
		
		/// <summary>
		/// 数据重置，请求排行榜数据
		/// </summary>
		private void ResetData ()
		{
			isSending = true;
			CurrentPage = 1;
			TotalPages = 10;
			lab_List_Load.transform.localPosition = Vector3.zero;
			lab_List_Load.gameObject.SetActive (false);
			lab_NoRanking.gameObject.SetActive (false);
			for (int i = 0; i < list.Count; i++) {
				list [i].SetActive (false);
			}
			// Springs the scroll view back to its origin so the list starts at the top.
			SpringPanel.Begin (DailyMatchNoticeGroup.gameObject, Vector3.zero, 100f);
			DailyNetSender.SendDailyRankData (roomNum, CurrentPage);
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
