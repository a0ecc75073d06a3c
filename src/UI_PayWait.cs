/*
 * Runs the wait-for-payment panel: it screens a purchase, asks the payment channel for an order,
 * then uses Invoke timers to poll the server until the purchase is credited or a countdown runs
 * out. Lobby purchases poll through PayWayBase and compare the server's total recharge with the
 * player's stored total, crediting the differences. Fish-scene purchases poll with message 6. The
 * purchase context lives in static fields (confInfo_CurBuy, payFrom) that are set before polling
 * starts, so both the timers and the server replies read the latest purchase. OnInfullQuit is the
 * shared teardown that stops the timers, hides the panel and resumes firing.
 */
using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using PokerUtil;
using Sdk;
using UnityEngine;

public class UI_PayWait : BY_BasePanel
{
	public const string TAG = "UI_PayWait ";

	private const string pfbName = "UI_PayWait";

	public const int SUCCESS_WAIT_TIME = 30;

	public const int FAIL_WAIT_TIME = 8;

	public UISprite collision;

	public UILabel wait_lab;

	public UILabel count_lab;

	/// <summary>
	/// Where the current purchase began; set in OnInfullAlert and read by every timer and reply
	/// handler.
	/// </summary>
	public static UI_PayWait.PayFrom payFrom;

	public static ConfInfo_Money confInfo_CurBuy;

	/// <summary>
	/// Seconds left on the wait countdown; InvokeCountdown lowers it by one each tick.
	/// </summary>
	private int countdown;

	/// <summary>
	/// Total recharge before the purchase, set in Send_CheckToAccount as the sent total divided by
	/// 100.
	/// </summary>
	private int m_iBeforeTotalInfull;

	private int m_iAfterTotalInfull;

	/// <summary>
	/// One-shot flag: when set, the next purchase on the TENCENT type first shows a confirmation
	/// alert, and the flag is then cleared.
	/// </summary>
	private static bool isInFullAlert;

	/// <summary>
	/// Held in a static field because the first-recharge panel later calls ShowMoneyChargeDirct
	/// with no arguments.
	/// </summary>
	private static MessageCallBack m_MoneyLeaveCallFunc;

	private static MessageCallBack m_RedGemLeaveCallFunc;

	public static bool isForbidPay;

	private static UI_PayWait self;

	public static UI_PayWait Self
	{
		// On first use the panel is opened and hidden at once, so callers get a live instance
		// without it showing.
		get
		{
			if (UI_PayWait.self == null)
			{
				UI_PayWait.self = (UI_PayWait)UIManager.OpenUI(UI_Id.UIId_PayWait, null, 0f, 0f);
				UI_PayWait.self.HideUI();
			}
			return UI_PayWait.self;
		}
	}

	public override void Awake()
	{
		// Registers the instance even when Unity creates it outside the Self getter.
		UI_PayWait.self = this;
		base.Awake();
	}

	protected override void OnClick(GameObject go)
	{
		if (CPrint.isPrint)
		{
			Debug.Log("UI_PayWait OnClick() go=" + go.name);
		}
	}

	public override void HideUI()
	{
		// Stops the countdown and polling timers so a hidden panel does not keep polling.
		base.CancelInvoke();
		base.HideUI();
	}

	public override void DestroyUI()
	{
		base.DestroyUI();
		// Cleared so the next Self access reopens the panel.
		UI_PayWait.self = null;
	}

	public override void ShowUI(object objEx)
	{
		base.ShowUI(objEx);
		UI_GameFriendBeInvite.HideUI_special();
	}

	public static void StartPay(ConfInfo_Money confInfo)
	{
		// The purchase counts as a fish-scene purchase only while the game state is State_Game.
		UI_PayWait.PayFrom payFrom = UI_PayWait.PayFrom.From_Lobby;
		if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
		{
			payFrom = UI_PayWait.PayFrom.From_FishScene;
		}
		UI_PayWait.Self.OnInfullAlert(confInfo, payFrom);
	}

	private void OnInfullAlert(ConfInfo_Money confInfo, UI_PayWait.PayFrom _payFrom)
	{
		// Checks run in order: a forbidden-pay alert, today's usage limit, then a guest prompt;
		// any of them stops the purchase before the context below is stored.
		if (UI_PayWait.isForbidPay)
		{
			BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_072"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
			return;
		}
		if (BY_GlobalData.IsOver_TodayUse(1))
		{
			return;
		}
		if (UI_Pay.IsGuestAlert())
		{
			return;
		}
		UI_PayWait.confInfo_CurBuy = confInfo;
		UI_PayWait.payFrom = _payFrom;
		bool flag = false;
		// The flag is cleared whatever the recharge type, so the confirmation can appear at most
		// once per setting.
		if (UI_PayWait.isInFullAlert)
		{
			if (BY_CenterServerManage.m_infullType == BY_CenterServerManage.INFULL_TYPE.TENCENT)
			{
				flag = true;
			}
			UI_PayWait.isInFullAlert = false;
		}
		if (flag)
		{
			BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_073"), TextLib.GetText("alert_001"), new MessageCallBack(this.OnInfull), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
		}
		else
		{
			this.OnInfull();
		}
	}

	private void OnInfull()
	{
		// In the fish scene the player is settled first, so the balance is current before the
		// order is requested.
		if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_FishScene)
		{
			UI_PayWait.FroceAccount(true);
		}
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到OnInfull方法--------------------新支付", true);
		PayWayBase.StartPay();
		this.wait_lab.text = TextLib.GetText("alert_143");
		// Reopens the panel, which HideUI or OnInfullQuit may have hidden.
		UIManager.OpenUI(UI_Id.UIId_PayWait, null, 0f, 0f);
		this.count_lab.text = string.Empty;
	}

	public static void FroceAccount(bool isSetPauseFire)
	{
		// Pauses firing and clears the player's own shots so nothing changes the balance during
		// the forced settlement.
		if (isSetPauseFire)
		{
			InsideMsgUtil.SendInsideMsg("setPauseFire", true, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			InsideMsgUtil.SendInsideMsg("clearSelfShot", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}
		BY_GamePlayerNode bY_GamePlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
		string text = "UI_PayWait 准备 充值前强制玩家结算请求,playerNode=" + bY_GamePlayerNode;
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), text, true);
		if (CPrint.isPrint)
		{
			Debug.LogWarning(text);
		}
		// With no game player node, the request is only logged and nothing is sent.
		if (bY_GamePlayerNode != null)
		{
			bY_GamePlayerNode.FroceAccountReq();
		}
	}

	private void InvokeCountdown()
	{
		this.countdown--;
		// Example: a countdown of 5 is stored as 6, so ticks at 0.1s, 1.1s, … show 5 down to 0,
		// and at about 5.1s the wait ends here.
		if (this.countdown <= 0)
		{
			Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到InvokeCountdown方法------1", true);
			// Quits first; its CancelInvoke stops both timers, so this branch runs only once.
			this.OnInfullQuit(string.Empty);
			Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到InvokeCountdown方法------2", true);
			if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_FishScene)
			{
				(GDUtil.myPlay as BY_GamePlayerNode).InfullCancelNotice();
			}
			Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到InvokeCountdown方法------3", true);
			string text = TextLib.GetText("alert_074");
			// The timeout message depends on the purchase type: one text for Type_0, another for
			// every other type.
			if (UI_PayWait.confInfo_CurBuy.typeBuy != ConfInfo_Money.Type_Buy.Type_0)
			{
				text = TextLib.GetText("alert_075");
			}
			BY_AlertPanel.m_instance.Display(text, null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
			Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到InvokeCountdown方法------4", true);
		}
		// Still runs after a timeout, so the count label ends on 0.
		this.wait_lab.text = TextLib.GetText("alert_143");
		this.count_lab.text = this.countdown.ToString();
	}

	public void DoSomething_StartCountdownToAccount()
	{
		// Only lobby purchases set this; fish-scene purchases are left as they are.
		if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_Lobby)
		{
			BY_LbPlayerNode bY_LbPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			bY_LbPlayerNode.m_bCanCloseWindow = true;
		}
	}

	public void StartCountdown_ToAccount(int _countdown)
	{
		// One is added because the first tick lowers the value before it is shown.
		this.countdown = _countdown + 1;
		// Clears any earlier timers, so starting again restarts the countdown instead of adding a
		// second set of timers.
		base.CancelInvoke();
		base.InvokeRepeating("InvokeCountdown", 0.1f, 1f);
		// Polls every 5 seconds, starting at 0.5s, until OnInfullQuit cancels it.
		base.InvokeRepeating("InvokeSend_CheckToAccount", 0.5f, 5f);
	}

	private void InvokeSend_CheckToAccount()
	{
		if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_Lobby)
		{
			BY_LbPlayerNode bY_LbPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			this.Send_CheckToAccount(bY_LbPlayerNode.m_iTotalInfullNum, PayWayBase.CallFrom_CheckToAccount.From_Common);
		}
		else if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_FishScene)
		{
			BY_GamePlayerNode bY_GamePlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			// The fish-scene recharge count is multiplied by 100 so it is in the same units as the
			// lobby total.
			this.Send_CheckToAccount(bY_GamePlayerNode.m_iInfullCount * 100, PayWayBase.CallFrom_CheckToAccount.From_Common);
		}
	}

	public void Send_CheckToAccount(int totalPayRMB, PayWayBase.CallFrom_CheckToAccount callFrom = PayWayBase.CallFrom_CheckToAccount.From_Common)
	{
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), string.Concat(new object[]
		{
			"UI_PayWait 执行到Send_CheckToAccount方法,totalPayRMB=",
			totalPayRMB,
			",callFrom=",
			callFrom
		}), true);
		Debug.Log("UI_PayWait Send_CheckToAccount() 发送-查询我们游戏的金币或钻石等是否到账，totalPayRMB（单位：分）=" + totalPayRMB);
		// Example: 12800 is stored as 128; OnInfullSuccess compares this with the total after the
		// purchase.
		this.m_iBeforeTotalInfull = totalPayRMB / 100;
		PayWayBase.Self.Send_CheckToAccount(totalPayRMB, callFrom);
	}

	public void NetResultDo_CheckToAccount(byte[] pMsg)
	{
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到NetResultDo_CheckToAccount方法------1,payFrom=" + UI_PayWait.payFrom, true);
		Debug.Log("UI_PayWait NetResultDo_CheckToAccount() 查询充值结果返回，数据更新及刷新界面");
		int num = 0;
		CheckInfullResDef checkInfullResDef = XConvert.ToObject<CheckInfullResDef>(pMsg, ref num);
		// A failed reply is only logged; polling goes on until the countdown ends.
		if (checkInfullResDef.iResult != 0)
		{
			CPrint.printWarning("UI_PayWait NetResultDo_CheckToAccount() msg.iResult=" + checkInfullResDef.iResult);
			return;
		}
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到NetResultDo_CheckToAccount方法------2", true);
		// Fish-scene replies are not credited here; they switch to a fresh 5-second countdown that
		// polls with message 6.
		if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_FishScene)
		{
			this.StartCountdown_ToAccount_FishScene(5, null);
			return;
		}
		// Gun entries follow the fixed-size reply header back to back, so the first one starts at
		// the header size.
		int objectSize = XConvert.GetObjectSize<CheckInfullResDef>();
		int objectSize2 = XConvert.GetObjectSize<GunInfoDef>();
		int num2 = objectSize;
		BY_LbPlayerNode bY_LbPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
		string text = string.Concat(new object[]
		{
			"msg.iTotalInfullNum=",
			checkInfullResDef.iTotalInfullNum,
			",pLBPlayerNode.m_iTotalInfullNum=",
			bY_LbPlayerNode.m_iTotalInfullNum
		});
		string text2 = string.Concat(new object[]
		{
			"msg.iMoneyNum=",
			checkInfullResDef.iMoneyNum,
			",pLBPlayerNode.m_iMoney=",
			bY_LbPlayerNode.m_iMoney
		});
		string text3 = string.Concat(new object[]
		{
			"msg.iRedGemNum=",
			checkInfullResDef.iRedGemNum,
			",pLBPlayerNode.m_iIntegral=",
			bY_LbPlayerNode.m_iIntegral
		});
		string text4 = string.Concat(new object[]
		{
			"msg.coupon=",
			checkInfullResDef.coupon,
			",pLBPlayerNode.coupon=",
			bY_LbPlayerNode.coupon
		});
		Debug.Log("UI_PayWait NetResultDo_CheckToAccount()1 " + text);
		Debug.Log("UI_PayWait NetResultDo_CheckToAccount()2 " + text2);
		Debug.Log("UI_PayWait NetResultDo_CheckToAccount()3 " + text3);
		Debug.Log("UI_PayWait NetResultDo_CheckToAccount()4 " + text4);
		string text5 = string.Concat(new string[]
		{
			text,
			"|",
			text2,
			"|",
			text3,
			"|",
			text4
		});
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到NetResultDo_CheckToAccount方法------3,logStr=" + text5, true);
		// If the server total has not gone past the stored total, nothing has been credited yet,
		// so this returns and polling continues.
		if (checkInfullResDef.iTotalInfullNum <= bY_LbPlayerNode.m_iTotalInfullNum)
		{
			return;
		}
		// The differences are computed from the local values before the Set calls below overwrite
		// them; the same order is kept for each currency.
		this.OnInfullSuccess(checkInfullResDef.iMoneyNum - (int)bY_LbPlayerNode.m_iMoney, checkInfullResDef.iRedGemNum - bY_LbPlayerNode.m_iIntegral, checkInfullResDef.coupon - (int)bY_LbPlayerNode.coupon);
		// The new total is saved before the gun loop, so the VIP gun check uses the new level.
		bY_LbPlayerNode.m_iTotalInfullNum = checkInfullResDef.iTotalInfullNum;
		BY_GlobalData.g_iTotalInfullNum = bY_LbPlayerNode.m_iTotalInfullNum;
		UI_Lb_Top.self.AddMoneyEtc(0, checkInfullResDef.iMoneyNum - (int)bY_LbPlayerNode.m_iMoney);
		bY_LbPlayerNode.SetMoneyOrPropEtc(0, checkInfullResDef.iMoneyNum);
		UI_Lb_Top.self.AddMoneyEtc(1, checkInfullResDef.iRedGemNum - bY_LbPlayerNode.m_iIntegral);
		bY_LbPlayerNode.SetMoneyOrPropEtc(1, checkInfullResDef.iRedGemNum);
		UI_Lb_Top.self.AddMoneyEtc(2, checkInfullResDef.coupon - (int)bY_LbPlayerNode.coupon);
		bY_LbPlayerNode.SetMoneyOrPropEtc(2, checkInfullResDef.coupon);
		if (checkInfullResDef.iEquipmentNum > 0)
		{
			// The gun list is rebuilt from the reply rather than merged with the old one.
			Goods.gunList.Clear();
			for (int i = 0; i < checkInfullResDef.iEquipmentNum; i++)
			{
				// Example: entry i is read at header size plus i times the GunInfoDef size, since
				// num2 grows by that size on each pass.
				num = num2;
				EquipmentInfoDef equipmentInfoDef = new EquipmentInfoDef();
				GunInfoDef gunInfoDef = XConvert.ToObject<GunInfoDef>(pMsg, ref num);
				equipmentInfoDef.iEndTimeStamp = gunInfoDef.iEndTimeStamp;
				equipmentInfoDef.iIsEquiped = 0;
				equipmentInfoDef.iLevel = 0;
				equipmentInfoDef.iPropID = gunInfoDef.iPropID;
				equipmentInfoDef.iPropNum = 1;
				Goods.AddGoodsToList(equipmentInfoDef, 0);
				if (BY_GlobalData.currentGunNum == equipmentInfoDef.iPropID)
				{
					equipmentInfoDef.iIsEquiped = 1;
				}
				num2 += objectSize2;
			}
			for (int j = 0; j < Goods.gunList.Count; j++)
			{
				EquipmentInfoDef equipmentInfoDef2 = Goods.gunList[j];
				// Sends an equip request for the gun matching the VIP level of the new total
				// divided by 100, if it is not already equipped.
				if (equipmentInfoDef2.iPropID == BY_VipProfiles.GetVipGunID(BY_VipProfiles.GetVipLevel(bY_LbPlayerNode.m_iTotalInfullNum / 100)) && !Goods.IsGunEquiped(equipmentInfoDef2.iPropID))
				{
					BY_LbHttpMsgReq.SendEquipGunReq(equipmentInfoDef2.iPropID);
				}
			}
		}
		UI_Lb_Top.self.RefreshFirstPayBtn();
	}

	public void OnInfullSuccess(int addGold, int addDiamond, int addCoupon)
	{
		string text = string.Concat(new object[]
		{
			"UI_PayWait 执行到OnInfullSuccess方法,addGold=",
			addGold,
			",addDiamond=",
			addDiamond,
			",addCoupon=",
			addCoupon
		});
		// Clears the saved record of the pending, not yet credited order now that the credit has
		// arrived.
		PayWay_TencentAndroid.infoArr_NoToAccountOrder = null;
		PayWay_TencentAndroid.SavePrefsData_NoToAccountOrder();
		this.OnInfullQuit(string.Empty);
		if (UI_PayWait.confInfo_CurBuy.typeBuy == ConfInfo_Money.Type_Buy.Type_0)
		{
			BY_GlobalData.g_iInfullCount++;
		}
		// Purchase id 50 adds 30 days to the month card; in the lobby it goes on the lobby player,
		// and with no lobby player or in the fish scene it goes on the global counter.
		if (UI_PayWait.confInfo_CurBuy.id == 50)
		{
			if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_Lobby)
			{
				BY_LbPlayerNode bY_LbPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				if (bY_LbPlayerNode != null)
				{
					bY_LbPlayerNode.m_iMonthCardRemainDays += 30;
				}
				else
				{
					BY_GlobalData.g_iMonthCardRemainDays += 30;
				}
			}
			else if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_FishScene)
			{
				BY_GlobalData.g_iMonthCardRemainDays += 30;
			}
		}
		string paySuccessTips = UI_PayWait.GetPaySuccessTips(addGold, addDiamond, addCoupon, UI_PayWait.confInfo_CurBuy);
		this.m_iAfterTotalInfull = BY_GlobalData.g_iTotalInfullNum / 100;
		// Adds the change in total recharge to today's usage, the same counter OnInfullAlert
		// checks before allowing a purchase.
		BY_GlobalData.AddValue_TodayUse(1, this.m_iAfterTotalInfull - this.m_iBeforeTotalInfull);
		int vipLevel = BY_VipProfiles.GetVipLevel(this.m_iBeforeTotalInfull);
		int vipLevel2 = BY_VipProfiles.GetVipLevel(this.m_iAfterTotalInfull);
		// The VIP flow runs only when the level goes up and the purchase is Type_0.
		if (vipLevel2 > vipLevel && UI_PayWait.confInfo_CurBuy.typeBuy == ConfInfo_Money.Type_Buy.Type_0)
		{
			Task.AddTaskTimes(16, 1, null);
			// The same callback is given for all three buttons, so any way of closing the alert
			// opens the VIP panel.
			BY_AlertPanel.m_instance.Display(paySuccessTips, null, new MessageCallBack(this.OnVipLevUp), false, new MessageCallBack(this.OnVipLevUp), 0, new MessageCallBack(this.OnVipLevUp), 0, BY_AlertPanel.ShowType.type_Common);
		}
		else
		{
			BY_AlertPanel.m_instance.Display(paySuccessTips, null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
		}
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), text, true);
		if (CPrint.isPrint)
		{
			Debug.LogWarning(text);
		}
	}

	private void OnVipLevUp()
	{
		Debug.Log("UI_PayWait OnVipLevUp() m_iBeforeTotalInfull:" + this.m_iBeforeTotalInfull);
		Debug.Log("UI_PayWait OnVipLevUp() m_iAfterTotalInfull:" + this.m_iAfterTotalInfull);
		// The values are passed through static fields on UI_Vip before opening it, so that panel
		// can show the change in level.
		UI_Vip.m_iBeforeTotalInfull = this.m_iBeforeTotalInfull;
		UI_Vip.m_iAfterTotalInfull = this.m_iAfterTotalInfull;
		UIManager.OpenUI(UI_Id.UIId_Lb_Vip, UI_Vip.openByVipLevUp, 0f, 0f);
	}

	public static string GetPaySuccessTips(int addGold, int addDiamond, int addCoupon, ConfInfo_Money confInfo)
	{
		// The opening text depends on the purchase: a default, another for Type_0, and id 50
		// overrides both.
		string text = TextLib.GetText("alert_144");
		if (confInfo.typeBuy == ConfInfo_Money.Type_Buy.Type_0)
		{
			text = TextLib.GetText("alert_145");
		}
		if (confInfo.id == 50)
		{
			text = TextLib.GetText("alert_146");
		}
		if (addCoupon > 0)
		{
			// Each amount is prefixed with a yellow colour tag. Example: addGold=500 with a
			// non-Type_0 purchase, not id 50, gives alert_144, then the tag, then 500, then
			// alert_149.
			text += "[ffff00]";
			text += addCoupon;
			text += TextLib.GetText("alert_147");
		}
		if (addDiamond > 0)
		{
			text += "[ffff00]";
			text += addDiamond;
			text += TextLib.GetText("alert_148");
		}
		if (addGold > 0)
		{
			text += "[ffff00]";
			text += addGold;
			text += TextLib.GetText("alert_149");
		}
		if (confInfo.id == 50)
		{
			text += TextLib.GetText("alert_150");
		}
		return text;
	}

	public static void GetAwardGoodsTypeCount(int addGold, int addDiamond, int addCoupon, ConfInfo_Money confInfo)
	{
		// Type_0, id 50 or any coupon sets the count to 2; then diamond and gold each add one, so
		// the icon layout is used only when at most one of diamond or gold is positive and none of
		// the others apply.
		int num = 0;
		if (confInfo.typeBuy == ConfInfo_Money.Type_Buy.Type_0)
		{
			num = 2;
		}
		if (confInfo.id == 50)
		{
			num = 2;
		}
		if (addCoupon > 0)
		{
			num = 2;
		}
		if (addDiamond > 0)
		{
			num++;
		}
		if (addGold > 0)
		{
			num++;
		}
		if (num > 1)
		{
			string paySuccessTips = UI_PayWait.GetPaySuccessTips(addGold, addDiamond, addCoupon, confInfo);
			BY_AlertPanel.m_instance.Display(paySuccessTips, null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
		}
		else
		{
			// Sets up the alert's icon and count first; the Display call below then shows it.
			UI_PayWait.GetPaySuccessTips2(addGold, addDiamond, addCoupon, confInfo);
			BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_868"), null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
		}
	}

	public static void GetPaySuccessTips2(int addGold, int addDiamond, int addCoupon, ConfInfo_Money confInfo)
	{
		BY_AlertPanel.m_instance.spr_MessPay.gameObject.SetActive(true);
		if (addDiamond > 0)
		{
			BY_AlertPanel.m_instance.lab_Count.text = addDiamond.ToString();
			GameTools.SetGoodsIconUISprite(BY_AlertPanel.m_instance.spr_messageContProp, 1, false);
		}
		if (addGold > 0)
		{
			// If both amounts were positive, gold would overwrite diamond here, but
			// GetAwardGoodsTypeCount sends that case to the text layout instead.
			BY_AlertPanel.m_instance.lab_Count.text = addGold.ToString();
			GameTools.SetGoodsIconUISprite(BY_AlertPanel.m_instance.spr_messageContProp, 0, false);
		}
		BY_AlertPanel.m_instance.messageContent.transform.localPosition = Tools.GetVector3(0f, 100f, 0f);
	}

	public void OnInfullQuit(string alertStr = "")
	{
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到OnInfullQuit方法------1 alertStr=" + alertStr, true);
		// Cancels both the countdown and the polling timers before the panel is hidden.
		base.CancelInvoke();
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到OnInfullQuit方法------2", true);
		base.gameObject.SetActive(false);
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到OnInfullQuit方法------3", true);
		UIManager.HideUI(UI_Id.UIId_PayWait);
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), "UI_PayWait 执行到OnInfullQuit方法------4", true);
		// Firing is resumed if the purchase began in the fish scene or the game is now in
		// State_Game, which undoes the pause set in FroceAccount.
		if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_FishScene || BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
		{
			InsideMsgUtil.SendInsideMsg("setPauseFire", false, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}
		if (!string.IsNullOrEmpty(alertStr))
		{
			BY_AlertPanel.m_instance.Display(alertStr, string.Empty, null, false, null, 6, null, false, BY_AlertPanel.ShowType.type_Common);
		}
	}

	public void StartCountdown_ToAccount_FishScene(int _countdown, ConfInfo_Money confInfo = null)
	{
		// A null confInfo keeps the purchase already stored, as in the reply handler's restart.
		if (confInfo != null)
		{
			UI_PayWait.confInfo_CurBuy = confInfo;
		}
		// Same timing as StartCountdown_ToAccount, but polling uses message 6 instead of the
		// payment channel.
		this.countdown = _countdown + 1;
		base.CancelInvoke();
		base.InvokeRepeating("InvokeCountdown", 0.1f, 1f);
		base.InvokeRepeating("InvokeSend_CheckToAccount_FishScene", 0.5f, 5f);
	}

	private void InvokeSend_CheckToAccount_FishScene()
	{
		string text = "UI_PayWait 发送 0x06 查询金币或钻石等是否到账";
		Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), text, true);
		if (CPrint.isPrint)
		{
			Debug.LogWarning(text);
		}
		AskAccountInfoReq msg_content = new AskAccountInfoReq();
		// Sent with the game key, not the fish child key used for the firing messages.
		DispatcherUtil.SendMsg(6, msg_content, (GDUtil.globalParams as BY_GameGlobalParam).m_strKey);
	}

	public static void VipInfull()
	{
		UI_Pay.OpenUI("103", null);
	}

	public static void ShowMoneyCharge(MessageCallBack leaveCallFunc = null)
	{
		// A later call replaces this callback before the first one is used.
		UI_PayWait.m_MoneyLeaveCallFunc = leaveCallFunc;
		// When the first-recharge panel applies, it is shown first and given ShowMoneyChargeDirct
		// to open the store afterwards.
		if (BY_GlobalData.IsShowFirstPay())
		{
			UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(UI_PayWait.ShowMoneyChargeDirct), 0f, 0f);
		}
		else
		{
			UI_PayWait.ShowMoneyChargeDirct();
		}
	}

	public static void ShowMoneyChargeDirct()
	{
		UI_Pay.OpenUI("101", UI_PayWait.m_MoneyLeaveCallFunc);
	}

	public static void ShowRedGemCharge(MessageCallBack leaveCallFunc = null)
	{
		UI_PayWait.m_RedGemLeaveCallFunc = leaveCallFunc;
		if (BY_GlobalData.IsShowFirstPay())
		{
			UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(UI_PayWait.ShowRedGemChargeDirct), 0f, 0f);
		}
		else
		{
			UI_PayWait.ShowRedGemChargeDirct();
		}
	}

	public static void ShowRedGemChargeDirct()
	{
		UI_Pay.OpenUI("102", UI_PayWait.m_RedGemLeaveCallFunc);
	}

	public static void UseNewGun()
	{
		BY_GamePlayerNode bY_GamePlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
		// Equips the VIP gun for the player's current VIP level.
		BY_LbHttpMsgReq.SendEquipGunReq(BY_VipProfiles.GetVipGunID(bY_GamePlayerNode.m_iVipLev));
	}

	public enum PayFrom
	{
		From_Lobby,
		From_FishScene
	}
}
