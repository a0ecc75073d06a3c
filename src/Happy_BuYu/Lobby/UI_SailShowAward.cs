/*
 * Shows the three-item starter package for the player's login day and animates the items into the
 * bag button. ShowUI reads loginDay, picks entries (day-1)*3 to +2 from m_lisFirstPackageAttri and
 * auto-confirms after 5s. Confirming flies the three items in turn toward the bag, hides each one
 * with HashCallN and then calls ShowAlertToFish. That call grants the items once per showing,
 * hides the panel and shows an alert whose callback, ToFish, goes to a room.
 */
using System.Collections;
using System.Timers;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class UI_SailShowAward : BY_BasePanel
	{
		private const string TAG = "UI_SailShowAward ";
		private static int m_iAwardTypeNum = 3;
		public static UI_SailShowAward self;
		
		public UIButton confirm_btn;
		
		public UISprite goods0_spr;
		public UILabel goods_num0_lab;
		private GameObject singleGoods0;
		public UISprite goods1_spr;
		public UILabel goods_num1_lab;
		private GameObject singleGoods1;
		public UISprite goods2_spr;
		public UILabel goods_num2_lab;
		private GameObject singleGoods2;
		
		/// <summary>
		/// Filled in ShowUI so that the confirm loop can index the three items.
		/// </summary>
		private GameObject[] arrSingleGoods = new GameObject[m_iAwardTypeNum];
		
		private GameObject popup;
		private GameObject QHLB;
		private bool bAddMoneyDone;
		
		public UITexture mask;
		
		private int day = 1;
		private string[] texNames = new string[]{"00","by_lobby_lhs_D2_icon","by_lobby_lhs_D3_icon"};

        public UISprite spr_firstpackage_libpic;
        public UISprite spr_confirm_libpic;

        public UI_SailShowAward (){}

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
			bAddMoneyDone = false;
			BY_LbPlayerNode player = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode; 
			// m_lisFirstPackageAttri must hold at least day * 3 entries for this day.
			day = player.loginDay;
            LabReadMoreFormLib();
			this.gameObject.SetActive (true);
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 40);
			
			singleGoods0 = transform.FindChild("LbFirstPackage/singleGoods0").gameObject;
			singleGoods1 = transform.FindChild("LbFirstPackage/singleGoods1").gameObject;
			singleGoods2 = transform.FindChild("LbFirstPackage/singleGoods2").gameObject;
			singleGoods0.SetActive(true);
			singleGoods1.SetActive(true);
			singleGoods2.SetActive(true);
			
			arrSingleGoods[0] = singleGoods0;
			arrSingleGoods[1] = singleGoods1;
			arrSingleGoods[2] = singleGoods2;
			
			popup = transform.FindChild("LbFirstPackage/popup").gameObject;
			QHLB = transform.FindChild("LbFirstPackage/QHLB").gameObject;
			
			// Day 2 gives key 3, so entries 3, 4 and 5 are shown.
			int key = (day-1) * 3;
			GameTools.SetGoodsIconUISprite( goods0_spr,
			                               BY_OperationProfiles.m_lisFirstPackageAttri[key].iPropID,
			                               false);
			GameTools.SetGoodsIconUISprite( goods1_spr,
			                               BY_OperationProfiles.m_lisFirstPackageAttri[key+1].iPropID,
			                               false);
			GameTools.SetGoodsIconUISprite( goods2_spr,
			                               BY_OperationProfiles.m_lisFirstPackageAttri[key+2].iPropID,
			                               false);
			
			goods_num0_lab.text = BY_OperationProfiles.m_lisFirstPackageAttri[key].iPropNum.ToString();
			goods_num1_lab.text = BY_OperationProfiles.m_lisFirstPackageAttri[key+1].iPropNum.ToString();
			goods_num2_lab.text = BY_OperationProfiles.m_lisFirstPackageAttri[key+2].iPropNum.ToString();
			
			// If the player does not press confirm, the same confirm path runs after 5s.
			Invoke("ClickConfirm", 5f);
		}
		
		protected override void OnClick(GameObject go)
		{
			CPrint.printString(TAG + "OnClick() go="+go.name);
			if (go == confirm_btn.gameObject) {
				// Stops the automatic confirm so the sequence runs only once.
				CancelInvoke("ClickConfirm");
				BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 60);
				popup.SetActive(false);
				QHLB.SetActive(false);
				
				Vector3 moveToPos = Vector3.zero;
				Hashtable hash = null;
				// Falls back to x = -39 when the bottom bar or its bag button is missing.
				moveToPos.x = -39f; // 默认值
				if (UI_Lb_Bottom.self != null && UI_Lb_Bottom.self.btn_Bag != null) {
					moveToPos.x = UI_Lb_Bottom.self.btn_Bag.transform.localPosition.x;
				}
				// Divides by the parent scale to convert a target of -320 into local units. At a
				// scale of 0.5 this gives -640.
				moveToPos.y = -320 / transform.parent.localScale.y;
				moveToPos.z = 0;
				
				for (int i= 0 ; i< m_iAwardTypeNum ; i++ )
				{
					hash = new Hashtable();
					hash.Add ("position",moveToPos);
					hash.Add ("time",0.6f);
					hash.Add ("islocal",true);
					// Delays of 0.5, 0.7 and 0.9s plus a 0.6s move end at 1.1, 1.3 and 1.5s, which
					// is exactly when HashCall0..2 fire.
					hash.Add ("delay",0.5f + 0.2f*i);
					hash.Add ("easetype",iTween.EaseType.linear);
					iTween.MoveTo(arrSingleGoods[i],hash);
					
					hash = new Hashtable();
					hash.Add ("scale",Vector3.one/4);
					hash.Add ("time",0.6f);
					hash.Add ("delay",0.5f + 0.2f*i);
					hash.Add ("easetype",iTween.EaseType.linear);
					hash.Add ("myoncomplete",this);
					iTween.ScaleTo(arrSingleGoods[i],hash);
					// The method name is built from i, so only HashCall0, HashCall1 and HashCall2
					// exist for i = 0..2.
					Invoke("HashCall"+i,1.1f + 0.2f*i);
				}
				// ShowAlertToFish is handed to the call as its callback. When the call returns
				// false, it is scheduled at 1.7s instead, after the last item lands at 1.5s.
				if( !BY_AlertPanel.AlertFreeMemoryNotEnough(new MessageCallBack(ShowAlertToFish),false) )
				{
					Invoke("ShowAlertToFish",1.7f);
				}
                BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 110, "UI_SailShowAward 点击领取起航礼包");
				return;
			}else{
				return;
			}
		}
		
		public void ShowAlertToFish()
		{
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 64);
			// bAddMoneyDone makes sure rewards are granted only once per showing, even if this is
			// reached twice.
			if (!bAddMoneyDone) {
				bAddMoneyDone = true;
				BY_LbPlayerNode player = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode; 
				int key = (day-1) * 3;
				
				for ( int i = key ;  i < key + 3 ; i ++ )
				{
					int iPropID = BY_OperationProfiles.m_lisFirstPackageAttri[i].iPropID;
					int iPropNum = BY_OperationProfiles.m_lisFirstPackageAttri[i].iPropNum;
					// Each of the three entries for the day is added to the player's holdings.
					UI_Lb_Top.self.AddMoneyEtc(iPropID,iPropNum);
				}
				
				// The panel hides after granting, so the alert below appears on its own.
				gameObject.SetActive(false);
			}
			BY_AlertPanel.m_instance.isFullScreenOnClick = true;
			// Confirming the alert calls ToFish.
			BY_AlertPanel.m_instance.Display
				(TextLib.GetText("alert_019"), 
				 TextLib.GetText("alert_001"),
				 new MessageCallBack(ToFish),
				 false,
				 null,0,null,0,
				 BY_AlertPanel.ShowType.type_Common
				);
		}
		
		private void ToFish()
		{
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 120, "UI_SailShowAward 点击领取起航礼包");
            // Re-enables clicks that were blocked during the login sequence.
            Happy_BuYu.GlobalVO.LoginGameOpenUI.isForbidClick = false;
			Happy_BuYu.GlobalVO.LoginGameOpenUI.SetFinish(true);
			// The room is entered only when both the lobby mediator and the scene chooser exist.
			if (BY_LbMainMediator.Instance != null && BY_LbChooseScenePanel.self != null) {
				BY_LbChooseScenePanel.self.GotoRoom_GoPlay(false);
			}
		}
		
		private void ClickConfirm()
		{
			// Runs through OnClick so that the manual and automatic paths share one code path.
			OnClick(confirm_btn.gameObject);
		}
		
		private void HashCall0()	//0
		{
			arrSingleGoods[0].SetActive(false);
			UI_Lb_Bottom.self.PlayBagBtnScale();
		}
		
		private void HashCall1()	//1
		{
			arrSingleGoods[1].SetActive(false);
			UI_Lb_Bottom.self.PlayBagBtnScale();
			
		}
		
		private void HashCall2()	//2
		{
			// Clears the mask together with the last item, since this item arrives last.
			mask.alpha = 0;
			arrSingleGoods[2].SetActive(false);
			UI_Lb_Bottom.self.PlayBagBtnScale();
		}

        private void LabReadMoreFormLib()
        {
            // isReadFromLib 检查是否读取图片
            if (isReadFromLib == false)
            {
                return;
            }

            // Sprites are only swapped when isReadFromLib is set.
            GameTools.SetPicUISprite(spr_firstpackage_libpic, "by_gxnhd", true);
            GameTools.SetPicUISprite(spr_confirm_libpic, "zs_ui_21", true);

        }
	}
	
}
