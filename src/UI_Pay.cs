using System.Collections.Generic;
using Happy_BuYu.Common;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Model.GlobalData;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

/// <summary>
/// Pay panel, opened as "101" (gold), "102" (diamonds) or "103" (coupons); the three numbers share
/// one instance and its tabs. Coupons are bought with money through UI_PayWait; gold, diamonds and
/// the gift packs are exchanged for coupons with the lobby server.
/// </summary>
public class UI_Pay : BY_BasePanel
{
	private const string TAG = "UI_Pay ";

	/// <summary>
	/// 奖券兑换 and 奖券信息 (lobby http).
	/// </summary>
	public const short MSG_COUPON_EXCHANGE = 76;

	public const short MSG_COUPON_INFO = 77;

	public static UI_Pay self;

	public UIButton btn_close;

	public UIButton btn_gold;

	public UIButton btn_diamond;

	public UIButton btn_coupon;

	public Transform tm_grid;

	public GameObject singleItem;

	private MessageCallBack leaveCallFunc;

	private List<PayItemInfo> list_Item = new List<PayItemInfo>();

	/// <summary>
	/// The item of the exchange in flight; the reply is matched against it.
	/// </summary>
	private static ConfInfo_Money confInfo_CurExchange;

	public override void Awake()
	{
		self = this;
		isUserFieldValueNew = true;
		base.Awake();
	}

	public override void DestroyUI()
	{
		base.DestroyUI();
		self = null;
	}

	public static void OpenUI(string uiId, MessageCallBack leaveCallFunc = null)
	{
		UIManager.OpenUI(uiId, leaveCallFunc, 0f, 0f);
	}

	public override void ShowUI(object objEx)
	{
		base.ShowUI(objEx);
		leaveCallFunc = objEx as MessageCallBack;
		singleItem.SetActive(false);
		gameObject.SetActive(true);
		ShowItems();
		FroceAccount_CouponExchange();
	}

	public override void HideUI()
	{
		base.HideUI();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Lists the tab's items: the noble pack first on the gold and diamond tabs, then the money
	/// table's items of that kind.
	/// </summary>
	private void ShowItems()
	{
		Sdk.Tools.DestroyChild(tm_grid);
		list_Item.Clear();
		List<ConfInfo_Money> list_Conf = Conf_Money.confDataArr_Coupon;
		PayItemInfo.Type_ChargeInfo type = PayItemInfo.Type_ChargeInfo.Type_Coupon;
		if (Num == UI_Id.UIId_PayGold)
		{
			list_Conf = Conf_Money.confDataArr_Gold;
			type = PayItemInfo.Type_ChargeInfo.Type_Gold;
			AddItem(null, PayItemInfo.Type_ChargeInfo.Type_GoldGiftBag);
		}
		else if (Num == UI_Id.UIId_PayDiamond)
		{
			list_Conf = Conf_Money.confDataArr_Diamond;
			type = PayItemInfo.Type_ChargeInfo.Type_Diamond;
			AddItem(null, PayItemInfo.Type_ChargeInfo.Type_DiamondGiftBag);
		}
		for (int i = 0; i < list_Conf.Count; i++)
		{
			AddItem(list_Conf[i], type);
		}
	}

	private void AddItem(ConfInfo_Money confInfo, PayItemInfo.Type_ChargeInfo type)
	{
		// Items stack down the grid 130 apart.
		GameObject go = Sdk.Tools.Instantiate(singleItem, tm_grid, new Vector3(0f, -130f * list_Item.Count, 0f), Vector3.one);
		go.SetActive(true);
		list_Item.Add(new PayItemInfo(go, confInfo, type, list_Item.Count));
	}

	protected override void OnClick(GameObject go)
	{
		if (go == btn_close.gameObject)
		{
			HideUI();
			if (leaveCallFunc != null)
			{
				leaveCallFunc();
			}
			return;
		}
		if (go == btn_gold.gameObject || go == btn_diamond.gameObject || go == btn_coupon.gameObject)
		{
			string uiId = go == btn_gold.gameObject ? UI_Id.UIId_PayGold : (go == btn_diamond.gameObject ? UI_Id.UIId_PayDiamond : UI_Id.UIId_PayCoupon);
			UIManager.OpenUI(uiId, leaveCallFunc, 0f, 0f);
			return;
		}
		for (int i = 0; i < list_Item.Count; i++)
		{
			if (list_Item[i].btn_Price.gameObject != go)
			{
				continue;
			}
			PayItemInfo item = list_Item[i];
			if (item.confInfo == null)
			{
				UIManager.OpenUI(UI_Id.UIId_Lb_MonthCard, null, 0f, 0f);
			}
			else if (item.type == PayItemInfo.Type_ChargeInfo.Type_Coupon)
			{
				UI_PayWait.StartPay(item.confInfo);
			}
			else
			{
				StartCouponExchange(item.confInfo);
			}
			return;
		}
	}

	/// <summary>
	/// Guests cannot pay: they get an alert and true.
	/// </summary>
	public static bool IsGuestAlert()
	{
		if (!BY_GlobalData.IsGuest())
		{
			return false;
		}
		BY_AlertPanel.m_instance.Display(TextLib.GetText("pay_guest"), string.Empty, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
		return true;
	}

	/// <summary>
	/// Confirm of the "not enough coupons" alert: opens the coupon tab.
	/// </summary>
	public static void CallBack_AlertBuyCoupon()
	{
		OpenUI(UI_Id.UIId_PayCoupon, null);
	}

	/// <summary>
	/// Brings the account up to date before coupons are spent: in a fish scene the room settles
	/// first; then the lobby server is asked for the coupons and buy counts.
	/// </summary>
	public static void FroceAccount_CouponExchange()
	{
		if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
		{
			UI_PayWait.FroceAccount(false);
		}
		// The info request is the exchange request with no item.
		BY_LbHttpMsgReq.HttpSendMsg(MSG_COUPON_INFO, new CouponExchangeReqDef(), false);
	}

	/// <summary>
	/// Exchanges coupons for one item of the money table; without enough coupons the alert offers
	/// the coupon tab instead.
	/// </summary>
	public static void StartCouponExchange(ConfInfo_Money confInfo)
	{
		if (confInfo == null || IsGuestAlert())
		{
			return;
		}
		FactoryPlayerNode player = GDUtil.myPlay;
		if ((int)player.coupon < confInfo.price)
		{
			BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, new MessageCallBack(CallBack_AlertBuyCoupon), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
			return;
		}
		confInfo_CurExchange = confInfo;
		CouponExchangeReqDef req = new CouponExchangeReqDef();
		req.iPropId = confInfo.id;
		BY_LbHttpMsgReq.HttpSendMsg(MSG_COUPON_EXCHANGE, req, true);
	}

	/// <summary>
	/// The exchange's reply: credits the gain, shows it, and refreshes the buy counts.
	/// </summary>
	public static void NetResultDo_CouponExchange(byte[] pMsg)
	{
		CouponExchangeResDef res = XConvert.ToObject<CouponExchangeResDef>(pMsg);
		ConfInfo_Money confInfo = confInfo_CurExchange;
		confInfo_CurExchange = null;
		if (res.iResult != 0 || confInfo == null)
		{
			BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, new MessageCallBack(CallBack_AlertBuyCoupon), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
			return;
		}
		FactoryPlayerNode player = GDUtil.myPlay;
		int addGold = res.iMoney - (int)player.m_iMoney;
		int addDiamond = res.iIntegral - player.m_iIntegral;
		int addCoupon = res.iCoupon - (int)player.coupon;
		SetAccount(res);
		Conf_Money.SetBuyTimes(confInfo.id, confInfo.times_Buy + 1);
		UI_PayWait.GetAwardGoodsTypeCount(addGold, addDiamond, addCoupon > 0 ? addCoupon : 0, confInfo);
		if (self != null)
		{
			for (int i = 0; i < self.list_Item.Count; i++)
			{
				self.list_Item[i].SetItemInfo();
			}
		}
	}

	/// <summary>
	/// The coupon info reply: the account, then the buy count of each item.
	/// </summary>
	public static void HandleInfoRes_GetCouponsInfo(byte[] pMsg)
	{
		int offset = 0;
		CouponExchangeResDef res = XConvert.ToObject<CouponExchangeResDef>(pMsg, ref offset);
		if (res.iResult != 0)
		{
			return;
		}
		SetAccount(res);
		for (int i = 0; i < res.iBuyNum; i++)
		{
			CouponBuyTimesDef times = XConvert.ToObject<CouponBuyTimesDef>(pMsg, ref offset);
			Conf_Money.SetBuyTimes(times.iPropId, times.iTimes);
		}
		if (self != null && self.gameObject.activeSelf)
		{
			self.ShowItems();
		}
	}

	private static void SetAccount(CouponExchangeResDef res)
	{
		BY_LbPlayerNode lobbyPlayer = GDUtil.myPlay as BY_LbPlayerNode;
		if (lobbyPlayer == null)
		{
			FactoryPlayerNode player = GDUtil.myPlay;
			player.m_iMoney = res.iMoney;
			player.m_iIntegral = res.iIntegral;
			player.coupon = res.iCoupon;
			BY_GlobalData.g_iMonthCardRemainDays = res.iMonthCardRemainDays;
			return;
		}
		UI_Lb_Top.self.AddMoneyEtc(0, res.iMoney - (int)lobbyPlayer.m_iMoney);
		lobbyPlayer.SetMoneyOrPropEtc(0, res.iMoney);
		UI_Lb_Top.self.AddMoneyEtc(1, res.iIntegral - lobbyPlayer.m_iIntegral);
		lobbyPlayer.SetMoneyOrPropEtc(1, res.iIntegral);
		UI_Lb_Top.self.AddMoneyEtc(2, res.iCoupon - (int)lobbyPlayer.coupon);
		lobbyPlayer.SetMoneyOrPropEtc(2, res.iCoupon);
		lobbyPlayer.m_iMonthCardRemainDays = res.iMonthCardRemainDays;
		UI_Lb_Top.self.RefreshFirstPayBtn();
	}
}
