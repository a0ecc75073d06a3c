/*
 * Shows a thank-you panel for one of two platforms, picked by an int passed to ShowUI. Value 2
 * shows the QQ block and value 1 the WeChat block, each with its own close button position.
 * Closing plays the close animation and then destroys the panel, not just hiding it.
 */
using System.Timers;
using Happy_BuYu.UITool;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class UI_TqInfo : BY_BasePanel
	{
		const string TAG = "UI_TqInfo ";
		public static UI_TqInfo self;

		public UIButton close_btn;

		public Transform WXGameCenter;
		public Transform QQGameCenter;

		public UI_TqInfo(){}
		public override void Awake ()
		{
			self = this;
			// Sets a base-class flag before base.Awake, so that base.Awake sees it.
			isUserFieldValueNew = true;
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
//			鸣谢平台:1：微聊天大厅2：QQ大厅
			int plateformIndex = (int)objEx;
			if(plateformIndex == 2){
				QQGameCenter.gameObject.SetActive(true);
				WXGameCenter.gameObject.SetActive(false);
				//调整关闭按钮的位置
				close_btn.transform.localPosition = new Vector3(283f,200f,0f);
			}else if(plateformIndex == 1){
				QQGameCenter.gameObject.SetActive(false);
				WXGameCenter.gameObject.SetActive(true);
				close_btn.transform.localPosition = new Vector3(339f,210f,0f);
			}
			this.gameObject.SetActive (true);
			PlayUIOpenVClose(0, null);
		}

		protected override void OnClick(GameObject go)
		{
			CPrint.printString ("click" + go.name);
			if (go == close_btn.gameObject) {
				// Closing ends in DestroyUI, which also clears self.
				PlayUIOpenVClose(1,"DestroyUI");
				return;
			}else{
				return;
			}
		}

	}

}
