/*
 * Drives the lobby banner that cycles through club promotions, together with a scrolling marquee
 * label. AddClubExtend keeps at most 50 promotions in hosClubExtends, which UI_ClubExtend_List
 * also reads. ShowNextClubExtend shows one entry and restarts the position and alpha tweens. When
 * the position tween finishes, ClubExtendTweenFinish moves to the next index, wrapping to 0, so
 * the rotation continues with no timer. The marquee moves a label 2 units left per Invoke step
 * until its right edge passes stopX, then destroys it and schedules either the next label or
 * hiding of the background.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class UI_RunningPackLlight : BY_BasePanel
	{
		const string TAG = "UI_RunningPackLlight ";
		private const int CLUB_EXTEND_SHOW_TIME = 5;
		public static UI_RunningPackLlight self;

		public UITexture Background;
		private GameObject runningPackLlight_o;
		private Transform runningPackLlight_tm;
		public UILabel runningPackLlight_lab;

		private GameObject clubExtendObj;
		//俱乐部推广
		public UISprite clubBackground;
		public UIButton btn_join_club;
		public UIButton btn_show_more;
		public UILabel club_extend_lab;
		public UILabel join_font_label;
		public UILabel join_line_label;
		//多个俱乐部要不断切换推广
		private TweenPosition clubExtendTweenPos;
		private TweenAlpha[] clubExtendTweenAlphas;

		private List<UILabel> runningPackLlightLabList = new List<UILabel>();
		private List<float> runningPackLlightWList = new List<float>();

		/// <summary>
		/// Marquee labels start at x = 248 and are removed once their right edge goes past stopX =
		/// -252.
		/// </summary>
		private Vector3 runningPackLlight_labPos = new Vector3(248, -2, 0);
		private float stopX = -252f;


		public int curClubId;
		private bool isShowClubExtend = false;
		/// <summary>
		/// Holds the Time.realtimeSinceStartup value from when the current promotion was shown.
		/// </summary>
		private float showClubExtendTime = 0f;
		//当前正在显示的内容下标
		private int curExtendIndex = 0;

		/// <summary>
		/// Text keys resolved through TextLib. Each resolved text takes the club name as its format
		/// argument.
		/// </summary>
		public static string[] CLUB_EXTEND_DESCS = new string[] { "jlb_tg_01", "jlb_tg_02", "jlb_tg_03", "jlb_tg_04", "jlb_tg_05" };
		/// <summary>
		/// 一直在轮播的俱乐部推广内容
		/// </summary>
		public List<ClubExtend> hosClubExtends = new List<ClubExtend>();

		/// <summary>
		/// A single promotion entry. Its description text is chosen at random when the entry is
		/// created.
		/// </summary>
		public class ClubExtend{
			public int id;
			public string name;
			public int maxNum;
			public int descIndex;

			public ClubExtend(int id, string name){
				this.id = id;
				this.name = name;
				// Random.Next excludes its upper bound, so descIndex falls in 0..4, a valid index
				// into CLUB_EXTEND_DESCS.
				descIndex = Sdk.Tools.ran.Next(0, CLUB_EXTEND_DESCS.Length);
			}
		}

		public override void Awake ()
		{
			self = this;
			base.Awake ();
			UI_Faction.SendMsg_GetPushExtend ();
		}

		public override void HideUI()
		{
			base.HideUI ();
			this.gameObject.SetActive (false);
		}

		public override void DestroyUI()
		{
			base.DestroyUI ();
			self = null;
		}

		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);
			this.gameObject.SetActive (true);
			// The panel depth is 40 and the marquee's own panel is 41, so the marquee draws above
			// the banner.
			this.gameObject.GetComponent<UIPanel>().depth = 40;

			runningPackLlight_tm = runningPackLlight_lab.transform.parent;
			runningPackLlight_tm.GetComponent<UIPanel>().depth = 41;
			runningPackLlight_o = runningPackLlight_tm.gameObject;
			runningPackLlight_o.SetActive (false);

			//俱乐部推广
			Transform tmClubExtend = transform.FindChild("Club_extend");
			clubExtendTweenPos = tmClubExtend.FindChild("extend_content").GetComponent<TweenPosition>();
			// This callback is what chains one promotion to the next.
			clubExtendTweenPos.tweenFinish = ClubExtendTweenFinish;
			clubExtendObj = tmClubExtend.gameObject;
			// The alpha tweens are looked up only on the first ShowUI and reused after that.
			if(clubExtendTweenAlphas == null){
				clubExtendTweenAlphas = new TweenAlpha[3];
				clubExtendTweenAlphas[0] = club_extend_lab.transform.GetComponent<TweenAlpha>();
				clubExtendTweenAlphas[1] = join_font_label.transform.GetComponent<TweenAlpha>();
				clubExtendTweenAlphas[2] = join_line_label.transform.GetComponent<TweenAlpha>();
			}

			// Restores the banner visibility that ShowNextClubExtend last set.
			if (isShowClubExtend) {
				clubExtendObj.SetActive (true);
			} else {
				clubExtendObj.SetActive (false);
			}
		}



		/// <summary>
		/// 添加俱乐部的推广
		/// </summary>
		public void AddClubExtend(int clubId, string clubName)
		{
			ClubExtend he = null;
			// At 50 entries the oldest object is overwritten, removed from index 0 and appended
			// again. The count stays at 50, and every later entry shifts down by one index.
			if(hosClubExtends.Count >= 50){
				he = hosClubExtends[0];
				he.id = clubId;
				he.name = clubName;
				he.descIndex = Sdk.Tools.ran.Next(0, CLUB_EXTEND_DESCS.Length);
				hosClubExtends.RemoveAt(0);
			}else{
				he = new ClubExtend(clubId, clubName);
			}
			hosClubExtends.Add(he);

		}

		/// <summary>
		/// 显示下一个俱乐部的推广
		/// </summary>
		public void ShowNextClubExtend(int index)
		{
			//没有推广内容，就隐藏
			if (hosClubExtends.Count == 0) {
				// With no entries the rotation stops. The next rotation starts only when
				// ShowNextClubExtend is called again.
				isShowClubExtend = false;
				clubExtendObj.SetActive (false);
				return;
			}

			// The index must be below hosClubExtends.Count. ClubExtendTweenFinish wraps it before
			// calling.
			curExtendIndex = index;
			showClubExtendTime = Time.realtimeSinceStartup;

			curClubId = hosClubExtends [index].id;
			club_extend_lab.text = string.Format (TextLib.GetText (CLUB_EXTEND_DESCS[hosClubExtends [index].descIndex]), hosClubExtends [index].name);

			//把菜单动画重置
			clubExtendTweenPos.transform.localPosition = new Vector3(30, 0, 0);
			// Resetting and re-enabling the tween replays the slide-in animation for each new
			// promotion.
			clubExtendTweenPos.ResetToBeginning();
			clubExtendTweenPos.enabled = true;
			// Setting white restores full alpha, in case the previous fade left the labels
			// transparent.
			club_extend_lab.color = Color.white;
			join_font_label.color = Color.white;
			join_line_label.color = Color.white;
			for (int i = 0; i < clubExtendTweenAlphas.Length; i++) {
				clubExtendTweenAlphas[i].ResetToBeginning();
				clubExtendTweenAlphas[i].enabled = true;
			}

			//判断有没有加入俱乐部
			if (BY_GlobalData.isAddClub) {
				btn_join_club.gameObject.SetActive (false);
			} else {
				btn_join_club.gameObject.SetActive (true);
			}
			clubExtendObj.SetActive (true);
		}

		public void ClubExtendTweenFinish(GameObject obj, object param)
		{
			//换成下一个俱乐部
			curExtendIndex ++;
			// With 3 entries, index 2 becomes 3 and wraps to 0, so the rotation loops.
			if(curExtendIndex >= hosClubExtends.Count){
				curExtendIndex = 0;
			}
			ShowNextClubExtend(curExtendIndex);
		}

		private void PlayRunningPackLlight()
		{
			if (runningPackLlightLabList.Count <= 0) return;
			Invoke ("MoveRunningPackLlight", 0.01f);
		}

		private void MoveRunningPackLlight()
		{
			UILabel lab = runningPackLlightLabList [0];
			Transform tm = lab.transform;
			Background.gameObject.SetActive (true);
			tm.gameObject.SetActive (true);
			float labWidth = runningPackLlightWList [0];
			// The label is gone when x + width < -252. With a width of 300 that means x < -552,
			// which takes 401 steps of 2 from 248.
			if (tm.localPosition.x + labWidth < stopX) {
				runningPackLlightLabList.RemoveAt (0);
				runningPackLlightWList.RemoveAt (0);
				// The label is removed from both parallel lists before it is destroyed, so index 0
				// stays aligned between them.
				GameObject.DestroyImmediate (lab.gameObject);
				if (runningPackLlightLabList.Count <= 0) {
					// When the queue is empty, the background hides after 2s and a refill is
					// attempted after 10s.
					Invoke ("HideBg", 2f);
					Invoke ("AddRunningPackLlightToList", 10f);
				} else {
					Invoke ("PlayRunningPackLlight", 0.01f);
				}
			}else{
				tm.localPosition = new Vector3 (tm.localPosition.x - 2, tm.localPosition.y, tm.localPosition.z);
				Invoke ("MoveRunningPackLlight", 0.01f);
			}
		}

		private void HideBg()
		{
			runningPackLlight_o.SetActive (false);
			Background.gameObject.SetActive (false);
		}

		public static Vector2 GetUILabelWH(UILabel label)
		{
			// A null label measures as zero.
			if (label == null) {
				return new Vector2 (0, 0);
			}

			// printedSize is multiplied by localScale, so a label 200 wide at scale 0.5 measures
			// 100.
			Vector2 desp = label.printedSize;
			float w = desp.x * label.transform.localScale.x;
			float h = desp.y * label.transform.localScale.y;

			return new Vector2 (w, h);
		}

		protected override void OnClick(GameObject go)
		{
			if (go == btn_join_club.gameObject) {
				// Applies to whichever club the banner is showing now.
				UI_FactionList.SendMsg_DirectApply(curClubId);
				return;
			}else if(go == btn_show_more.gameObject){
				//打开全部的推广
				UIManager.OpenUI(UI_Id.UIId_ClubExtend_List, null, 0f, 0f);
				return;
			}else{
				return;
			}
		}


	}

}
