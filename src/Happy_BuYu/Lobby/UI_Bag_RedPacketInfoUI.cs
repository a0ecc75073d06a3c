/*
 * Shows an info panel for a red packet. ShowInfoUI finds its child widgets by path and fills in
 * the award amount, the time left until the point given by GetTime_DayOfNextWeekZeroPoint, and a
 * description, then activates itself. The enter button checks whether function "174" is open, then
 * closes the bag and opens the faction list.
 */
using PokerCommon;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using DG.Tweening;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class UI_Bag_RedPacketInfoUI : BY_BasePanel
	{
		public static UI_Bag_RedPacketInfoUI self;
		
		public UIButton btn_enter;
		public UILabel lab_award;
		public UILabel lab_time;
		public UILabel lab_info;
		
		public UISprite spr_font_enter;
		
		public UILabel goods_name_lab;  //道具名称
		
		public UISprite select_prop_spr;

		
		void Awake()
		{
			self=this;
			base.Awake();
		}
		
		public void ShowInfoUI()
		{
			AddClick(btn_enter.gameObject);
			// Looks up the fields by child path on every show, so renaming those children in the
			// hierarchy makes these lookups fail.
			lab_award=transform.FindChild("lab_award").GetComponent<UILabel>();
			lab_time=transform.FindChild("lab_time").GetComponent<UILabel>();
			lab_info=transform.FindChild("lab_info").GetComponent<UILabel>();
			
			spr_font_enter=transform.FindChild("btn_enter/spr_font_enter").GetComponent<UISprite>();
			
			goods_name_lab=transform.FindChild("goods_name_lab").GetComponent<UILabel>();
			
			select_prop_spr=transform.FindChild("spr_iconbg/select_prop_spr").GetComponent<UISprite>();
			
			
			lab_award.text=TextLib.GetText("alert_368",BY_GlobalData.clubMoney);

			long endTime=Sdk.Tools.GetTime_DayOfNextWeekZeroPoint(BY_GlobalData.GetServerDateTime(),2);
			// Time left is the end time minus the server time, formatted by getTimeStr3 and
			// prefixed with a colour tag.
			lab_time.text="[fb8d1a]"+TextLib.GetText("alert_369",Sdk.Tools.getTimeStr3(endTime-BY_GlobalData.GetServerTime(),2));

			lab_info.text=TextLib.GetText("alert_367");

			PicLib.SetUISpriteByNum(select_prop_spr, "by_jlhb_hb",false,0,0);
			LabReadMoreFormLib();
			gameObject.SetActive(true);
		}

		
		protected override void OnClick(GameObject go)
		{
			CPrint.printString ("click" + go.name);
			if (go == btn_enter.gameObject)
			{
				if(!FunctionControl.GetFunctionIsOpen("174",true)) return;//功能是否开启
				
				// Closes the bag only when an instance exists, then opens the faction list either
				// way.
				if(UI_Bag.self!=null)UI_Bag.self.CloseUI(true);
				
				UIManager.OpenUI(UI_Id.UIId_FactionList,null,0,0);
				

			}
		}

		private	void LabReadMoreFormLib()
		{
			if (!isReadFromLib)
			{
				return;
			}
			GameTools.SetPicUISprite (spr_font_enter, "by_jlhb_jr", true);//进入
		}

	}
}
