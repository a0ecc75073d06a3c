/*
 * Shows a two-tab membership purchase panel and applies the purchase result. ShowUI takes the
 * starting tab index, ShowQQUI swaps the tab contents and the open-button art based on that tab
 * and BY_GlobalData.memberType, and the open button records openType before starting a Tencent SDK
 * monthly purchase. The static self reference and openType are shared with the static MsgResultDo.
 * For a non-empty reply, MsgResultDo raises memberType, refreshes the top bar and this panel, then
 * grants and displays a fixed award list. MsgResultDo therefore relies on Awake having set self
 * and on the open button having set openType.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using PokerCommon.Model.Msg;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

// 开通QQ会员界面
namespace Happy_BuYu.Lobby
{
	public class UI_OpenQQVip : BY_BasePanel
	{
		private const string TAG = "UI_OpenQQVip ";
		public UIButton close_btn;
		public UIButton btn_1;
		public UIButton btn_2;
		public UILabel lab_myInfo;
		public UIButton btn_Open;
		public UISprite spr_bg_1;
		public UISprite spr_bg_1_2;
		public UISprite spr_font_1;
		public UISprite spr_bg_2;
		public UISprite spr_font_2;
		public UISprite spr_bg_2_2;
		public UISprite spr_font_open;
		public Transform QQVip;
		public Transform SurperVip;
		public static UI_OpenQQVip self=null;

		private int index_UI;
		public static int openType;//1=qq会员，2=超级会员

		/// <summary>
		/// Sequential layout keeps the fields in declaration order: header first, then memberType,
		/// then memberTimeLen.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg_OpenQQVip
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int memberType;
			public int memberTimeLen;
		}

		public override void Awake()
		{
			// The static self is what MsgResultDo uses to reach this panel, and DestroyUI clears
			// it.
			self = this;
			isUserFieldValueNew = true;
			base.Awake();
		}
		public override void HideUI(){
			base.HideUI();
			gameObject.SetActive(false);
		}
		public override void DestroyUI(){
			base.DestroyUI();
			self = null;
		}

		public void ShowQQUI()
		{
			// Tab 0 shows QQVip and hides SurperVip, and each tab swaps which sprite of the two
			// background pairs is visible. The button shows the renewal art only when the player
			// already holds this tab's membership, for example memberType 1 on tab 0.
			if (index_UI == 0)
			{
				QQVip.gameObject.SetActive(true);
				SurperVip.gameObject.SetActive(false);
				spr_bg_1.gameObject.SetActive(false);
				spr_bg_1_2.gameObject.SetActive(true);
				spr_bg_2.gameObject.SetActive(true);
				spr_bg_2_2.gameObject.SetActive(false);
				if (BY_GlobalData.memberType == 0 ||BY_GlobalData.memberType == 2)
				{
					GameTools.SetPicUISprite(spr_font_open,"by_hy_btn_kthy",true);
				}
				else if (BY_GlobalData.memberType == 1)
				{
					GameTools.SetPicUISprite(spr_font_open,"by_hy_btn_hyxf",true);
				}
			}
			else
			{
				QQVip.gameObject.SetActive(false);
				SurperVip.gameObject.SetActive(true);
				spr_bg_1.gameObject.SetActive(true);
				spr_bg_1_2.gameObject.SetActive(false);
				spr_bg_2.gameObject.SetActive(false);
				spr_bg_2_2.gameObject.SetActive(true);
				if (BY_GlobalData.memberType == 0 ||BY_GlobalData.memberType == 1)
				{
					GameTools.SetPicUISprite(spr_font_open,"by_hy_btn_ktcjhy",true);
				}
				else if (BY_GlobalData.memberType == 2)
				{
					GameTools.SetPicUISprite(spr_font_open,"by_hy_btn_hyxf",true);
				}
			}
		}

		public override void ShowUI(object objEx){
			base.ShowUI(objEx);
			ShowMemberInfo();
			// objEx must be a boxed int, otherwise the cast throws.
			index_UI = (int)objEx;
			CPrint.printString ("UI_OpenQQVip index_UI=" + index_UI);
			ShowQQUI();
			gameObject.SetActive(true);
			PlayUIOpenVClose (0, null);
		}

		private void ShowMemberInfo()
		{
			// A memberType of 0 gives the non-member text, 1 the QQ member text, and any other
			// value the super member text.
			if(BY_GlobalData.memberType == 0)
			{
				lab_myInfo.text = "尊敬的用户，你现在不是会员，无法享受会员特权";
			}
			else if(BY_GlobalData.memberType == 1)
			{
				lab_myInfo.text = "尊敬的用户，你现在是QQ会员，尊享会员精彩特权";
			}
			else
			{
				lab_myInfo.text = "尊敬的用户，你现在是超级会员，尊享会员精彩特权";
			}
		}

		protected override void OnClick (GameObject go)
		{
			CPrint.printString("click"+go.name);
			if (go == close_btn.gameObject)
			{
				// The close animation is given the name DestroyUI to call when it finishes, and
				// the return skips the tab checks.
				PlayUIOpenVClose(1, "DestroyUI");
				return;
			}
			if (go == btn_1.gameObject)
			{
				index_UI = 0;
				ShowQQUI();
			}
			else if (go == btn_2.gameObject)
			{
				index_UI = 1;
				ShowQQUI();
			}
			else if (go == btn_Open.gameObject)
			{
				// openType is stored before the SDK call so that MsgResultDo later knows which
				// upgrade to apply. Buying super membership while already a QQ member (memberType
				// 1) passes "1" and 3 instead of an empty string and 1.
				if(index_UI == 0)
				{
					openType = 1;
					TencentSdkHelper.SdkBuyMonth(string.Empty,true,false,1,true,0,"by_sq_vip3");
				}
				else
				{
					openType = 2;
					if(BY_GlobalData.memberType == 1)
					{
						TencentSdkHelper.SdkBuyMonth("1",true,false,3,true,1,"by_sq_svip3");
					}
					else
					{
						TencentSdkHelper.SdkBuyMonth(string.Empty,true,false,1,true,1,"by_sq_svip3");
					}
				}
			}
		}

		public static void SendMsg_OpenQQVip(int memberType,int memberLen = 1)
		{
			CPrint.printString("UI_OpenQQVip SendMsg_OpenQQVip memberType = " + memberType+",memberLen = "+memberLen);
			sendMsg_OpenQQVip msg = new sendMsg_OpenQQVip();
			msg.memberType = memberType;
			msg.memberTimeLen = memberLen;
			BY_LbHttpMsgReq.HttpSendMsg(338,msg,true); 
		}

		private int[][] awardShowArr;
		public static void MsgResultDo(int msgType,byte[] pMsg)
		{
			// A null or empty reply leaves membership and the UI unchanged.
			if (pMsg == null || pMsg.Length <= 0)
			{
				return;
			}
			// openType 1 only lifts a non-member to 1, so a super member stays at 2, while
			// openType 2 always ends at 2.
			if (openType == 1)
			{
				if (BY_GlobalData.memberType == 0)
				{
					BY_GlobalData.memberType = 1;
				}
			}
			else if (openType == 2)
			{
				if (BY_GlobalData.memberType != 2)
				{
					BY_GlobalData.memberType = 2;
				}
			}
			// memberType is updated before these refreshes so that they read the new value.
			UI_Lb_Top.self.RefreshPlayerInfo();
			self.ShowMemberInfo();
			self.ShowQQUI();
			//发放奖励
			if (openType == 1)
			{
				// Each row is a two-int pair passed unchanged to GoodsNetSender.AddAward and to
				// the award display. Super membership gets four rows instead of three.
				self.awardShowArr = new int[3][];
				self.awardShowArr[0] = new int[2]{0,10000};
				self.awardShowArr[1] = new int[2]{6,2000};
				self.awardShowArr[2] = new int[2]{1,50};
			}
			else if (openType == 2)
			{
				self.awardShowArr = new int[4][];
				self.awardShowArr[0] = new int[2]{0,20000};
				self.awardShowArr[1] = new int[2]{6,5000};
				self.awardShowArr[2] = new int[2]{1,100};
				self.awardShowArr[3] = new int[2]{1502,720};
			}
			GoodsNetSender.AddAward(self.awardShowArr,0,true);
			UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI_More, new object[]{self.awardShowArr, null}, 0f, 0f);
		}
	}
}
