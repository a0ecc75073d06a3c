/*
 * Two static popup sequencers share this file. FishSceneOpenSpecialUI shows at most one of the ids
 * "147", "5003" and "184" at a time: curOpenUI_num holds the shown id, later requests wait in
 * nextOpen_dy, and CloseUI frees the slot and reopens one waiting entry through OpenUI.
 * LoginGameOpenUI walks a fixed chain of lobby popups after login. Each OpenSortUI call moves
 * openSortUI to the next step before it opens a UI, or it calls itself to skip the step. Both
 * classes keep all state in static fields, which Clear resets.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.Game;
using PokerCommon.Util;

//登陆游戏逻辑


public class FishSceneOpenSpecialUI{

	public static  string curOpenUI_num = string.Empty;
	//打开包厢首页特殊界面的方法 (同一时刻只允许弹出一個  其他的押入队列中)
	public static Dictionary<string, System.Object> nextOpen_dy = new Dictionary<string, System.Object>();

	/// <summary>
	/// Each branch checks the busy slot only after its own filters pass, so a request that is
	/// filtered out is never queued.
	/// </summary>
	public static void OpenUI(string num, System.Object exObj)
	{
		if(num == "147")
		{
			if(!string.IsNullOrEmpty(curOpenUI_num))
			{
				AddList(num, exObj);
				return;
			}
			curOpenUI_num = num;
			UIManager.OpenUI(num);
		}
		else if(num == "5003")
		{
			if(!string.IsNullOrEmpty(curOpenUI_num))
			{
				AddList(num, exObj);
				return;
			}
			curOpenUI_num = num;
			object[] arr = (object[])exObj;
			UIManager.OpenUI(num, arr);
		}
		else if(num == "184")
		{
			// Unboxing needs a boxed int here; any other value throws.
			int fishId = (int)exObj;
			if(!BY_GameGlobalParam.IsRedPacketFish(fishId))
				return;
			
			// The flag is stored per user id, so each account sees this popup at most once.
			string shownFlag = PlayerPrefs.GetString("FirstKillRedPacketFish_UI" + BY_GlobalData.m_iUserId, string.Empty);
			if(!string.IsNullOrEmpty(shownFlag) && shownFlag.Equals("1"))// 已经弹出的
			{
				return;
			}
			//如果已经加入了公会了，则不弹出
			if(BY_GlobalData.isAddClub)
			{
				// Being in a club marks the popup as shown and gives a text alert in its place, so
				// this check never runs again for this user.
				PlayerPrefs.SetString("FirstKillRedPacketFish_UI" + BY_GlobalData.m_iUserId, "1");
				PlayerPrefs.Save();
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_331"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				return;
			}			

			if(!string.IsNullOrEmpty(curOpenUI_num))
			{
				AddList(num, exObj);
				return;
			}
			curOpenUI_num = num;
			UIManager.OpenUI(num);
		}
	}

	//加入队列
	static void AddList(string num, System.Object exObj)
	{
		// Only one request per id can wait; a repeat request is dropped and its argument is lost.
		if(nextOpen_dy.ContainsKey(num)) return;
		// Null becomes string.Empty because CloseUI calls Equals on each stored value.
		if(exObj == null) exObj = string.Empty;
		nextOpen_dy.Add(num, exObj);
	}

	//关闭界面的方法
	public static void CloseUI(string num)
	{
		if(num == curOpenUI_num)
		{
			curOpenUI_num = string.Empty;
			// The reopened entry stays in nextOpen_dy while it is shown and is removed only here,
			// when it closes.
			nextOpen_dy.Remove(num);
		}

		// This also runs when a different id is closed. If the slot is still busy, OpenUI queues
		// the entry again, and AddList ignores it because the key already exists.
		if(nextOpen_dy.Count > 0)
		{
			foreach( KeyValuePair<string, System.Object> item in nextOpen_dy)
			{
				if(item.Value.Equals(string.Empty))
					OpenUI(item.Key, null);
				else
					OpenUI(item.Key, item.Value as System.Object);
				// Only the first entry the enumeration yields is tried, and a "184" entry is
				// filtered again as it reopens.
				break;
			}
		}
	}
	
	// 清除状态
	public static void Clear()
	{
		curOpenUI_num = string.Empty;
		nextOpen_dy = new Dictionary<string, System.Object>();
	}

	//测试用的
	public static void OpenAll_test()
	{
		OpenUI("147", null);
		OpenUI("184", 81);
		object[] obj = new object[3];
		obj[0] = new ushort[]{1,1,1};
		obj[1] = new ushort[]{1,1,1};
		obj[2] = 1;
		OpenUI("5003", obj);
	}

}


namespace Happy_BuYu.GlobalVO
{
	public class LoginGameOpenUI
	{
		private const string TAG = "LoginGameOpenUI ";

		public static int loginNotice = 1;
		public static int vipSupplementGold = 2;
		public static int newLogicGiftUI = 3;
		public static int monthCardUI = 4;
		public static int EnterGameSpecialAlert = 5;
		public static int ActivityAdvertisementUI = 6;
		public static int CustomizeActivityUI = 7;
		public static int SendGainJiuJiJin = 8;
		public static int finishUI = 9;
		
		public static int openSortUI = loginNotice;
		
		private static int time = 0;
		
		public static bool isForbidClick = false;
		
		public static void StartOpenSortOpenUI()
		{
			// The time counter lets the chain start once until Clear sets it back to zero.
			if(time>0)return;
			time++;
			openSortUI = loginNotice;
			isForbidClick = true;
			OpenSortUI();
		}
		
		public static  void OpenSortUI()
		{
			// Returning here leaves openSortUI unchanged, so the next call resumes at the same
			// step.
			if(BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)return;
			if(openSortUI == finishUI || BY_GlobalData.g_bIsNewer)return;
			BY_LbPlayerNode wmp=GDUtil.myPlay as BY_LbPlayerNode;
			
			if(openSortUI == loginNotice)
			{
				openSortUI = vipSupplementGold;
				UIManager.OpenUI ("148", 1);
			}
			else if(openSortUI == vipSupplementGold)
			{
				openSortUI = newLogicGiftUI;                                      
				if(wmp.isVipSupplementGold)
				{
					UIManager.OpenUI ("244");
				}
				else
				{
					OpenSortUI();  //关闭当前 打开下一个
				}
			}
			else if(openSortUI == newLogicGiftUI)
			{
				openSortUI = monthCardUI;
				UIManager.OpenUI(UI_Id.UIId_Lb_EverydayLoginGift);

			}
			else if(openSortUI == monthCardUI)
			{
				openSortUI = EnterGameSpecialAlert;
				// && binds tighter than ||. With 0 days left the popup always opens; with 5 days
				// left it opens only on today's first login.
				if(wmp.m_iTodayFirstLogin == 1 && wmp.m_iMonthCardRemainDays > 0 || wmp.m_iMonthCardRemainDays <= 0)
				{
				    Debug.LogError("月卡");
					UIManager.OpenUI ("130");
				}
				else
				{
					OpenSortUI();  //关闭当前 打开下一个
				}
			}
			else if(openSortUI == EnterGameSpecialAlert)
			{
				openSortUI = ActivityAdvertisementUI;
				int freeMemory = PlatformAPI.GetFreeMemory();
				
				if(wmp.m_iMoney == 200 && wmp.m_iIntegral == 0 && wmp.m_iTodayFirstLogin != 1 && freeMemory >= 150)
				{
					OpenSortUI();
				}else{
					OpenSortUI();
				}
			}
			else if(openSortUI == ActivityAdvertisementUI)
			{
				openSortUI = CustomizeActivityUI;
				//广告位
				UIManager.OpenUI(UI_Id.UIId_Lb_ActivityAdvertisement);
			}
			else if(openSortUI == CustomizeActivityUI)
			{
				openSortUI = SendGainJiuJiJin;
				//暂时没哟定制活动
				OpenSortUI();
			}
			else if(openSortUI == SendGainJiuJiJin)
			{
				SetFinish ();
				UI_ShowEnterAquariumUI.OpenUIFrom_Other();
				if (UI_ShowEnterAquariumUI.self == null || !UI_ShowEnterAquariumUI.self.gameObject.activeSelf) {
					if (wmp.m_iTodayFirstLogin == 1 && wmp.m_iMoney <= 3000) {
						BY_LbHttpMsgReq.SendDailyGetReq ();
					}
				}
				isForbidClick = false;
			}
		}

		
		public static  void SetFinish(bool isShowForgeTeach = true)
		{
			// The check makes repeat calls do nothing, so the teach toggle and the
			// isAllowClickOpenUI reset run at most once per pass.
			if (openSortUI != finishUI){
				if (isShowForgeTeach)
				{
					UI_Lb_Bottom.SetForgeTeachShowAndHide(true);
				}
				UIManager.isAllowClickOpenUI = false;
				openSortUI = finishUI;
			}
		}
		
		public static  void OpenMonthCardUI()
		{
		}
		
		public static void Clear()
		{
			openSortUI = loginNotice;
			time = 0;
		}
	}
}
