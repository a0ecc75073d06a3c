/*
 * Builds a scrollable list of every club promotion held in
 * UI_RunningPackLlight.self.hosClubExtends, with one row and one join button per entry. Rows are
 * pooled in itemTranList and reused on each updateList, and rows beyond the current count are
 * hidden. A join click is matched by position in joinBtnList to the promotion at the same index,
 * so the list must not change between updateList and the click.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class UI_ClubExtend_List : BY_BasePanel
	{
		const string TAG = "UI_ClubExtend_List ";
		public static UI_ClubExtend_List self;

		public UIButton btn_close;
		public Transform listParentTrans;
		public GameObject list_item_clone;

		/// <summary>
		/// Row pool that only grows: a row is created the first time an index needs one and is kept
		/// for later refreshes.
		/// </summary>
		public List<Transform> itemTranList = new List<Transform>();
		/// <summary>
		/// Rebuilt on every updateList in the same order as hosClubExtends, so index i here is the
		/// join button for promotion i.
		/// </summary>
		public List<GameObject> joinBtnList = new List<GameObject>();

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

			// Relies on the panel's content living under the second child of this transform.
			Transform panel = transform.GetChild(1).FindChild("contentPanel");
			listParentTrans = panel.FindChild("list_contain");
			list_item_clone = panel.FindChild("list_item_clone").gameObject;
			list_item_clone.SetActive(false);

			updateList();
		}

		public void updateList()
		{
			joinBtnList.Clear();
			GameObject itemObj = null;
			Transform itemTran = null;
			int count = UI_RunningPackLlight.self.hosClubExtends.Count;
			UI_RunningPackLlight.ClubExtend clubExtend = null;

			for (int i = 0; i < UI_RunningPackLlight.self.hosClubExtends.Count; i ++) {
				clubExtend = UI_RunningPackLlight.self.hosClubExtends[i];
				if(i >= itemTranList.Count){
					// Rows are placed at y = -35 * i, so the row at index 3 sits at y = -105.
					itemObj = Sdk.Tools.Instantiate(list_item_clone, listParentTrans, Vector3.zero, Vector3.one);
					itemTran = itemObj.transform;
					itemTranList.Add(itemTran);
				}else{
					itemTran = itemTranList[i];
				}
				//设置位置
				itemTran.localPosition = new Vector3(0, -35 * i, 0);
				//设置数据
				UILabel lab_content = itemTran.GetChild (0).GetComponent<UILabel> ();
				// descIndex picks one of the five text keys, and the club name fills the format
				// placeholder of that text.
				lab_content.text = string.Format (TextLib.GetText (UI_RunningPackLlight.CLUB_EXTEND_DESCS[clubExtend.descIndex]), clubExtend.name);
				GameObject joinBtnObj = itemTran.GetChild (1).gameObject;
				AddClick (joinBtnObj);
				joinBtnList.Add(joinBtnObj);
				//设置激活
				itemTran.gameObject.SetActive(true);
			}
			//隐藏多余的
			int leftCount = itemTranList.Count - count;
			// With 5 pooled rows and 3 promotions, leftCount is 2 and rows 3 and 4 are hidden.
			if(leftCount > 0){
				for (int i = 0; i < leftCount; i++) {
					itemTranList[count + i].gameObject.SetActive(false);
				}
			}
		}

		protected override void OnClick(GameObject go)
		{
			if (go == btn_close.gameObject) {
				PlayUIOpenVClose(1,"HideUI");
				return;
			}
			for (int i = 0; i < joinBtnList.Count; i ++) {
				if(go == joinBtnList[i].gameObject){
					// Uses the same index as the button, which holds only while hosClubExtends is
					// unchanged since the last updateList.
					UI_RunningPackLlight.ClubExtend clubExtend = UI_RunningPackLlight.self.hosClubExtends[i];
					UI_FactionList.SendMsg_DirectApply(clubExtend.id);
					break;
				}
			}

		}



	}

}
