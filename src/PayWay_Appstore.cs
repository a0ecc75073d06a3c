using PokerUtil;

/// <summary>
/// App Store payment: the store's receipt is submitted to the center server, whose reply tells
/// whether it was accepted. Only then do the goods get polled for.
/// </summary>
public class PayWay_Appstore
{
	public static void NetResultDo_SubmitReceipt(byte[] pMsg)
	{
		GetOrderNoResDef res = XConvert.ToObject<GetOrderNoResDef>(pMsg);
		if (res.iResult != 0)
		{
			UI_PayWait.Self.OnInfullQuit(TextLib.GetText("pay_fail"));
			return;
		}
		PayWayBase.centerOrderNum = res.szOrderNo;
		UI_PayWait.Self.StartCountdown_ToAccount_FishScene(UI_PayWait.SUCCESS_WAIT_TIME, null);
	}
}
