/*
 * Error codes and a listener for a charge flow. The listener is told of failure with a code and
 * text, of an order step with phone data, and of success with refreshed user data.
 */
using NetComm;

namespace Utilities
{
	public enum ChinaUnicomChargeError
	{
		OK,
		ERROR_CANNOT_SEND_SMS,
		ERROR_HTTP_NET_FAILED,
		ERROR_STEP2_RETURN_CODE,
		ERROR_REFRESH_TIME_OUT,
	}

    public interface IChinaUnicomChargeListener
    {
		void notifyChargeFailed(ChinaUnicomChargeError errorInfo, string errorString);
		/// <summary>
		/// Returns bool, so the listener's answer goes back to whoever raised the step.
		/// </summary>
		bool notifyOrderStepSucceed (string phoneNum, string phoneContent);
		void notifyChargeSucceed (CHttpBaseMsg.GameRefreshUserDataRes msg);
    }
}
