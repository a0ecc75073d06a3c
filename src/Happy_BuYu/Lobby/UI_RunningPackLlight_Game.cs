/*
 * Runs an in-game marquee: text strings queue in runningPackLlightInfoArr and become scrolling
 * labels one at a time. AddContentToList opens the panel with its first string when no instance
 * exists, and otherwise enqueues the string. AddRunningPackLlightToList turns the head string into
 * a label, and only the first label starts the Invoke-driven move loop. Each label scrolls 2 units
 * per step until it passes stopX, then is destroyed. After the last label, the background hides in
 * 2s and a refill is tried in 10s. CancelInvoke calls before rescheduling keep only one pending
 * call of each kind.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class UI_RunningPackLlight_Game : BY_BasePanel
	{
		const string TAG = "UI_RunningPackLlight_Game ";
		public static UI_RunningPackLlight_Game self;
		
		private GameObject runningPackLlight_o;
		private Transform runningPackLlight_tm;
		public UILabel runningPackLlight_lab;
		public UITexture Background;

		private bool isShowRunningPackLlight = false;

		/// <summary>
		/// Strings waiting to become labels, taken first in, first out.
		/// </summary>
		private List<string> runningPackLlightInfoArr = new List<string>();
		
		private List<UILabel> runningPackLlightLabList = new List<UILabel>();
		private List<float> runningPackLlightWList = new List<float>();
		
		private Vector3 runningPackLlight_labPos = new Vector3(248, -2, 0);
		private float stopX = -252f;


		public override void Awake ()
		{
			self = this;
			base.Awake ();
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

			// A string argument replaces any queued strings with that one string.
			if (objEx != null) {
				runningPackLlightInfoArr = new List<string>();
				runningPackLlightInfoArr.Add ((string)objEx);
			}

			// The flag is set just before the check, so every ShowUI starts the marquee.
			isShowRunningPackLlight = true;

			runningPackLlight_tm = runningPackLlight_lab.transform.parent;
			runningPackLlight_o = runningPackLlight_tm.gameObject;

			if (isShowRunningPackLlight) {
				StartRunningPackLlight();
			}

		}

		public static void AddContentToList(string content)
		{
			if (self == null) {
				//界面没有打开的时候，就打开
				UIManager.OpenUI(UI_Id.UIId_RunningPackLlight_Game, content, 0f, 766f);
			} else {
				self.runningPackLlightInfoArr.Add(content);
				self.AddRunningPackLlightToList();
			}
		}
		
		private void StartRunningPackLlight()
		{
			if(runningPackLlightInfoArr == null || runningPackLlightInfoArr.Count <= 0) return;
			AddRunningPackLlightToList ();
		}
		
		private void AddRunningPackLlightToList()
		{
			if(runningPackLlightInfoArr.Count <= 0) return;
			
			// Only the head string is turned into a label per call, since index 0 matches the
			// RemoveAt(0) below.
			int index = 0;
				UILabel lab = Instantiate(runningPackLlight_lab) as UILabel;
				lab.transform.parent = runningPackLlight_tm; 
			lab.transform.localPosition = runningPackLlight_labPos;
			
				lab.transform.localScale = Vector3.one;
				lab.text = runningPackLlightInfoArr[index];
				runningPackLlightLabList.Add(lab);
				// The width is measured now and later used to decide when the label has fully
				// scrolled out.
				runningPackLlightWList.Add(GetUILabelWH(lab).x);
				runningPackLlightInfoArr.RemoveAt(0);
			
			// Only when this is the sole label is the move loop started. Later labels wait until
			// the earlier ones finish.
			if (runningPackLlightLabList.Count == 1) {
				CancelInvoke("HideBg");
				runningPackLlight_o.SetActive (true);
				PlayRunningPackLlight ();
			}
			
		}
		
		private void PlayRunningPackLlight()
		{
			if (runningPackLlightLabList.Count <= 0) return;
			// Cancelling first keeps two move loops from running at once.
			CancelInvoke("MoveRunningPackLlight");
			Invoke ("MoveRunningPackLlight", 0.01f);
		}
		
		private void MoveRunningPackLlight()
		{
			UILabel lab = runningPackLlightLabList [0];
			Transform tm = lab.transform;
			Background.gameObject.SetActive (true);
			tm.gameObject.SetActive (true);
			float labWidth = runningPackLlightWList [0];
			// The label is removed once its right edge, x + width, is left of -252.
			if (tm.localPosition.x + labWidth < stopX) {
				runningPackLlightLabList.RemoveAt (0);
				runningPackLlightWList.RemoveAt (0);
				GameObject.DestroyImmediate (lab.gameObject);
				if (runningPackLlightLabList.Count <= 0) {
					// Cancelling before each Invoke keeps a single pending hide and a single
					// pending refill.
					CancelInvoke("HideBg");
					Invoke ("HideBg", 2f);
					CancelInvoke("AddRunningPackLlightToList");
					Invoke ("AddRunningPackLlightToList", 10f);
				} else {
					CancelInvoke("PlayRunningPackLlight");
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
			if (label == null) {
				return new Vector2 (0, 0);
			}
			
			Vector2 desp = label.printedSize;
			float w = desp.x * label.transform.localScale.x;
			float h = desp.y * label.transform.localScale.y;
			
			return new Vector2 (w, h);
		}
		
		
	}
	
}
