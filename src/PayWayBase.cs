/*
 * Starts and tracks store payments through a payment channel chosen once from the center server's
 * recharge type. The Self getter builds its instance on first use and only for the TENCENT type;
 * for any other type it stays null. StartPay asks that instance for an order number.
 * Start_SdkBuyMonth sets isSdkPaying and then hands the monthly purchase to the SDK helper.
 */
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

public abstract class PayWayBase
{
	private const string TAG = "PayWayBase ";

	/// <summary>
	/// Result codes passed to the SDK callbacks below.
	/// </summary>
	public const int SUCCESS = 0;

	public const int FAIL = 1;

	public const int CANCEL = 2;

	public const int ING = 3;

	private static PayWayBase self;

	public static string centerOrderNum;

	public static string platformOrderNum;

	public bool isSdkPaying;

	/// <summary>
	/// Lazily created and cached; later calls return the cached instance without checking the
	/// recharge type again.
	/// </summary>
	public static PayWayBase Self
	{
		get
		{
			if (PayWayBase.self == null)
			{
				if (BY_CenterServerManage.m_infullType == BY_CenterServerManage.INFULL_TYPE.TENCENT)
				{
					PayWayBase.self = new PayWay_TencentAndroid();
				}
			}
			return PayWayBase.self;
		}
	}

	public static void StartPay()
	{
		// Both branches make the same call, so every recharge type requests an order number the
		// same way.
		if (BY_CenterServerManage.m_infullType == BY_CenterServerManage.INFULL_TYPE.Line)
		{
			PayWayBase.Self.Send_GetOrderNo();
		}
		else
		{
			PayWayBase.Self.Send_GetOrderNo();
		}
	}

	public abstract void Send_GetOrderNo();

	public abstract void NetResultDo_GetOrderNo(byte[] pMsg);

	public abstract void SdkCallBack_PayResult(int result, string[] infoArr);

	public abstract void Send_CheckToAccount(int totalPayRMB, PayWayBase.CallFrom_CheckToAccount callFrom = PayWayBase.CallFrom_CheckToAccount.From_Common);

	public static void Start_SdkBuyMonth(string buyNum, bool isCanChange, bool autoPay, int monthType, bool isShowElse, int serviceNameIndex, string iconName)
	{
		// Set before the SDK call so the flag is already raised when the SDK reports back.
		PayWayBase.Self.isSdkPaying = true;
		TencentSdkHelper.SdkBuyMonth(buyNum, isCanChange, autoPay, monthType, isShowElse, serviceNameIndex, iconName);
	}

	public abstract void SdkCallBack_BuyMonth(int result, string[] infoArr);

	public enum CallFrom_CheckToAccount
	{
		From_Common,
		From_LoginCheck
	}
}
