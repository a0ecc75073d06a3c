/*
 * Shows a received-gift notice. ShowUI reads an optional six-item argument array (atlas, icon
 * name, count text, confirm callback, giver name, goods name), masks the giver's name, and fills
 * the sprite and labels. The OK button reopens the sorted lobby UI, hides the panel and then runs
 * the stored callback.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

// 玩家收到礼物界面
namespace Happy_BuYu.Lobby
{
	public class UI_ReceiveGiftPanel : BY_BasePanel
	{
		private const string TAG = "UI_ReceiveGiftPanel ";
		public static UI_ReceiveGiftPanel self;
		public UIButton ok_btn;
		public UILabel lab_name;
		public UILabel lab_info;
		public UISprite goods_spr;
		public UILabel goods_num_lab;

		private UnityEngine.GameObject collision;
		private MessageCallBack confirmFun;
		private UIAtlas atlas;
		private string iconName;
		private string countStr;
		private string giveName;
		private string goodsName;

		public override void Awake ()
		{
			self = this;
			base.Awake ();
		}

		public override void HideUI (){
			base.HideUI ();
			gameObject.SetActive (false);
		}
		public override void DestroyUI (){
			base.DestroyUI();
			self = null;
		}
		public override void ShowUI (object objEx){
			base.ShowUI (objEx);

			// The child named collision is looked up and registered with AddClick on every show.
			collision = this.transform.FindChild ("collision").gameObject;
			AddClick (collision);

			LabReadMoreFormLib ();

			if (objEx != null) {
				object[] temp = (object[])objEx;
				// If the array is null or has fewer than six items, the values from an earlier
				// show stay in use.
				if (temp.Length >= 6) {
					atlas = (UIAtlas)temp [0];
					iconName = (string)temp [1];
					countStr = (string)temp [2];
					confirmFun = (MessageCallBack)temp [3];
					giveName = (string)temp [4];
					goodsName = (string)temp [5];
					giveName = MaskWordNew.MaskWork (giveName);
				}
			}
			if(atlas != null){
				goods_spr.atlas = atlas;
			}
			GameTools.SetPicUISprite (goods_spr, iconName,false);
			goods_num_lab.text = countStr;
			lab_name.text = giveName;
			// lab_name serves as scratch: the giver name is width-limited to 190, then copied into
			// lab_info with the alert_525 text appended, and only after that is it overwritten
			// with the goods name.
			GameTools.SetLabText_LimitW02 (lab_name,190f);
			lab_info.text = lab_name.text+TextLib.GetText("alert_525");
			lab_name.text = goodsName;
			gameObject.SetActive (true);
		}

		protected override void OnClick (GameObject go)
		{
			if (go == ok_btn.gameObject) {
				// The sorted UI opens and the panel hides before the callback runs.
				LoginGameOpenUI.OpenSortUI ();
				HideUI ();
				if (confirmFun != null) {
					confirmFun ();
				}
			}
		}

		public UISprite spr_ok_libpic;
		public UISprite spr_firstpackage_libpic;

		private void LabReadMoreFormLib()
		{
			// The library artwork is applied only when isReadFromLib is set.
			if (isReadFromLib == false)
				return;

			GameTools.SetPicUISprite(spr_ok_libpic, "by_tk_btn_ok",true);
		}
	}
}
