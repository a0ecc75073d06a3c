using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

/// <summary>
/// Tencent payment: the center server issues an order number, the Tencent pay SDK charges it, and
/// the wait panel then polls until the goods are on the account. An order the SDK reported paid
/// is kept in PlayerPrefs until its goods arrive.
/// </summary>
public class PayWay_TencentAndroid : PayWayBase
{
	private const string TAG = "PayWay_TencentAndroid ";

	/// <summary>
	/// 下单 and 查询到账 (lobby http).
	/// </summary>
	public const short MSG_GET_ORDER_NO = 56;

	public const short MSG_CHECK_TO_ACCOUNT = 60;

	private const string PREFS_NO_TO_ACCOUNT_ORDER = "BY_noToAccountOrder";

	/// <summary>
	/// The paid order whose goods have not arrived: order number and money-table id. Null when
	/// there is none.
	/// </summary>
	public static string[] infoArr_NoToAccountOrder;

	public override void Send_GetOrderNo()
	{
		ConfInfo_Money confInfo = UI_PayWait.confInfo_CurBuy;
		GetOrderNoReqDef req = new GetOrderNoReqDef();
		req.iPropId = confInfo.id;
		// Coupon items keep their price at ten times the yuan (PayItemInfo shows price / 10).
		req.iChargeAmount = confInfo.price / 10;
		req.szProductId = confInfo.productId;
		req.openId = BY_GlobalData.g_openId;
		req.pf = Constant_Tencent.pf;
		req.zoneid = 2;
		Debug.Log(TAG + "Send_GetOrderNo() id=" + req.iPropId + ",price=" + req.iChargeAmount);
		BY_LbHttpMsgReq.HttpSendMsg(MSG_GET_ORDER_NO, req, true);
	}

	public override void NetResultDo_GetOrderNo(byte[] pMsg)
	{
		GetOrderNoResDef res = XConvert.ToObject<GetOrderNoResDef>(pMsg);
		if (res.iResult != 0 || string.IsNullOrEmpty(res.szOrderNo))
		{
			UI_PayWait.Self.OnInfullQuit(TextLib.GetText("pay_order_fail"));
			return;
		}
		PayWayBase.centerOrderNum = res.szOrderNo;
		this.isSdkPaying = true;
		TencentSdkHelper.SdkPay(res.szOrderNo, UI_PayWait.confInfo_CurBuy.price / 10, 2);
	}

	/// <summary>
	/// A paid order starts the to-account countdown; one still in progress polls for the short
	/// time; a failed or cancelled one closes the wait panel with its alert.
	/// </summary>
	public override void SdkCallBack_PayResult(int result, string[] infoArr)
	{
		Debug.Log(TAG + "SdkCallBack_PayResult() result=" + result);
		this.isSdkPaying = false;
		if (result == PayWayBase.SUCCESS)
		{
			infoArr_NoToAccountOrder = new string[] { PayWayBase.centerOrderNum, UI_PayWait.confInfo_CurBuy.id.ToString() };
			SavePrefsData_NoToAccountOrder();
			UI_PayWait.Self.DoSomething_StartCountdownToAccount();
			StartCountdown(UI_PayWait.SUCCESS_WAIT_TIME);
		}
		else if (result == PayWayBase.ING)
		{
			StartCountdown(UI_PayWait.FAIL_WAIT_TIME);
		}
		else if (result == PayWayBase.CANCEL)
		{
			UI_PayWait.Self.OnInfullQuit(TextLib.GetText("pay_cancel"));
		}
		else
		{
			UI_PayWait.Self.OnInfullQuit(TextLib.GetText("pay_fail"));
		}
	}

	private static void StartCountdown(int seconds)
	{
		if (UI_PayWait.payFrom == UI_PayWait.PayFrom.From_FishScene)
		{
			UI_PayWait.Self.StartCountdown_ToAccount_FishScene(seconds, null);
		}
		else
		{
			UI_PayWait.Self.StartCountdown_ToAccount(seconds);
		}
	}

	public override void Send_CheckToAccount(int totalPayRMB, PayWayBase.CallFrom_CheckToAccount callFrom = PayWayBase.CallFrom_CheckToAccount.From_Common)
	{
		CheckToAccountReqDef req = new CheckToAccountReqDef();
		req.iTotalInfullNum = totalPayRMB;
		req.szOrderNo = infoArr_NoToAccountOrder != null ? infoArr_NoToAccountOrder[0] : PayWayBase.centerOrderNum;
		// The login check runs without the wait panel's screen cover.
		BY_LbHttpMsgReq.HttpSendMsg(MSG_CHECK_TO_ACCOUNT, req, callFrom == PayWayBase.CallFrom_CheckToAccount.From_Common);
	}

	/// <summary>
	/// A bought QQ membership is reported to the server, which grants it; otherwise the SDK's
	/// message is shown.
	/// </summary>
	public override void SdkCallBack_BuyMonth(int result, string[] infoArr)
	{
		this.isSdkPaying = false;
		if (result == PayWayBase.SUCCESS)
		{
			UI_OpenQQVip.SendMsg_OpenQQVip(UI_OpenQQVip.openType, 1);
		}
		else
		{
			BY_AlertPanel.m_instance.Display(TextLib.GetText(result == PayWayBase.CANCEL ? "pay_cancel" : "pay_fail"), string.Empty, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
		}
	}

	public static void SavePrefsData_NoToAccountOrder()
	{
		string key = PREFS_NO_TO_ACCOUNT_ORDER + BY_GlobalData.m_iUserId;
		if (infoArr_NoToAccountOrder == null)
		{
			PlayerPrefs.DeleteKey(key);
		}
		else
		{
			PlayerPrefs.SetString(key, string.Join("|", infoArr_NoToAccountOrder));
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Loads this user's paid order that had not arrived when the game last closed, so the next
	/// to-account check asks for it.
	/// </summary>
	public static void LoadPrefsData_NoToAccountOrder()
	{
		string str = PlayerPrefs.GetString(PREFS_NO_TO_ACCOUNT_ORDER + BY_GlobalData.m_iUserId, string.Empty);
		infoArr_NoToAccountOrder = string.IsNullOrEmpty(str) ? null : str.Split('|');
	}
}
