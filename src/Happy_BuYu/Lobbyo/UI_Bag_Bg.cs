/*
 * Runs the backdrop panel behind the bag, holding the close button and the buttons for adding gold
 * and diamonds. LoadUI creates the panel once and keeps it in a static field, and Awake publishes
 * the instance through self. On iPad, Awake moves the edge pieces and makes the background taller
 * to fit the screen. OnClick passes clicks on to the bag and the lobby top bar.
 */
using Happy_BuYu.UITool;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Lobbyo
{
	public class UI_Bag_Bg : BY_BasePanel
	{
		private const string TAG = "UI_Bag_Bg ";
		public static UI_Bag_Bg self;
		public UIButton close_btn;
		public UILabel lab_moneyNumber;
		public UILabel lab_diamondNumber;
		public UIButton btn_addMoney;
		public UIButton btn_addDiamond;
		public static GameObject go;
		public Transform tm_top;
		public Transform tm_Background;
		public Transform spr_leftup;
		public Transform spr_leftdown;
		public Transform spr_rightup;
		public Transform spr_rightdown;
		public Transform spr_up_e;
		public Transform spr_down_e;
		private void Awake()
		{
			UI_Bag_Bg.self = this;
			// On iPad the references are looked up again by child path, which replaces any
			// assigned in the Inspector, before the vertical offsets are applied.
			if (GlobalVO.BY_GlobalData.isIPad)
			{
				this.tm_top = base.transform.FindChild("tm_top");
				this.tm_Background = base.transform.FindChild("Background");
				this.spr_leftup = base.transform.FindChild("Background/spr_leftup");
				this.spr_leftdown = base.transform.FindChild("Background/spr_leftdown");
				this.spr_rightup = base.transform.FindChild("Background/spr_rightup");
				this.spr_rightdown = base.transform.FindChild("Background/spr_rightdown");
				this.spr_up_e = base.transform.FindChild("Background/spr_up_e");
				this.spr_down_e = base.transform.FindChild("Background/spr_down_e");
				GameTools.SetIPadPosY(this.tm_top, 0f, 0);
				GameTools.SetIPadPosY(this.spr_leftup, 0f, 0);
				GameTools.SetIPadPosY(this.spr_leftdown, 0f, 0);
				GameTools.SetIPadPosY(this.spr_rightup, 0f, 0);
				GameTools.SetIPadPosY(this.spr_rightdown, 0f, 0);
				GameTools.SetIPadPosY(this.spr_up_e, 0f, 0);
				GameTools.SetIPadPosY(this.spr_down_e, 0f, 0);
				// The background grows by twice the half offset, and the lower corners by 10 more.
				// With a half offset of 44, that adds 88 and 98.
				this.tm_Background.gameObject.GetComponent<UISprite>().height += (int)GlobalVO.BY_GlobalData.ipadY_half_off * 2;
				this.spr_leftdown.gameObject.GetComponent<UISprite>().height += (int)GlobalVO.BY_GlobalData.ipadY_half_off * 2 + 10;
				this.spr_rightdown.gameObject.GetComponent<UISprite>().height += (int)GlobalVO.BY_GlobalData.ipadY_half_off * 2 + 10;
				GameTools.SetIPadPosY(this.close_btn.transform, 0f, 0);
			}
			base.AddClick(this.close_btn.gameObject);
			base.AddClick(this.btn_addMoney.gameObject);
			base.AddClick(this.btn_addDiamond.gameObject);
		}
		public static void LoadUI()
		{
			// The prefab is created only on the first call. Later calls reuse the cached object,
			// so the parent chosen on first load stays in place.
			if (UI_Bag_Bg.go == null)
			{
				if (GlobalVO.BY_GlobalData.isIPad)
				{
					UI_Bag_Bg.go = Tools.makeInstance("BY/UIPrefab/Bag/UI_Bag_Bg", MyRoot.self.anchor_Center_UI_Info, Vector3.zero, Quaternion.identity, Vector3.one);
				}
				else
				{
					UI_Bag_Bg.go = Tools.makeInstance("BY/UIPrefab/Bag/UI_Bag_Bg", MyRoot.self.anchor_Lb_Bg, Vector3.zero, Quaternion.identity, Vector3.one);
				}
			}
			UI_Bag_Bg.go.name = "UI_Bag_Bg";
			if (Happy_BuYu.Lobby.UI_Bag.self != null)
			{
				// Setting the depth one below the bag's panel draws this backdrop behind the bag.
				UI_Bag_Bg.go.GetComponent<UIPanel>().depth = Happy_BuYu.Lobby.UI_Bag.self.GetComponent<UIPanel>().depth - 1;
			}
			UI_Bag_Bg.go.SetActive(true);
		}
		protected override void OnClick(GameObject go)
		{
			CPrint.printString("click" + go.name);
			if (go == this.close_btn.gameObject)
			{
				// Closing is handled by the bag itself, which is expected to exist whenever this
				// backdrop can be clicked.
				Happy_BuYu.Lobby.UI_Bag.self.CloseUI(true);
				return;
			}
			if (go == this.btn_addMoney.gameObject)
			{
				UI_Lb_Top.self.OnClick_gold();
				return;
			}
			if (go == this.btn_addDiamond.gameObject)
			{
				UI_Lb_Top.self.OnClick_diamond();
				return;
			}
		}
	}
}
