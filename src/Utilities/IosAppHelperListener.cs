/*
 * Callback contract for registration, random registration, login, charge checks, App Store
 * purchases, version checks and phone registration. Most operations pair an Ok callback with a
 * Failed callback that carries an integer code and, in all but one case, a message string.
 */
using NetComm;

namespace Utilities
{
    public interface IosAppHelperListener
    {
        void OnRegOk();
        void OnRegFailed(int iFailed, string strFailed);
        void OnRandRegOk(string userName, string passwd);
        void OnRandRegFailed(int iFailed, string strFailed);
        void OnLoginOk(CHttpBaseMsg.UserLoginRes loginRes);
        void OnLoginFailed(int iFailed, string strFailed);
        /// <summary>
        /// OnCheckChargeOk and OnAppStoreOk return bool, so the listener can report back to the
        /// caller.
        /// </summary>
        bool OnCheckChargeOk();
        void OnCheckChargeFailed(int iFailed, string strFailed);
        /// <summary>
        /// Passes the RMB amount, the game points and the store receipt string.
        /// </summary>
        bool OnAppStoreOk(int iRMB, int iGamePoint, string strReceipt);
        void OnAppStoreFailed(int iFailed, string strFailed);
        void OnChargeOk(int iRMB, int iGamePoint);
        void OnChargeFailed(int iFailed, string strFailed);
        /// <summary>
        /// Version results come as four separate callbacks: disabled, forced update, optional
        /// update with a notice and a link, or OK.
        /// </summary>
        void OnVersionDisabled(string strFailed);
        void OnForceUpdate(string strNotice, string strUpdateURL);
        void OnOptionUpdate(string strNotice, string strUpdateURL);
        void OnVersionOk();
        void OnPhoneRegSeqOk(string strSeq);
        void OnPhoneRegSeqFailed(int iFailed, string strFailed);
        void OnPhoneRegSmsSendOk();
        void OnPhoneRegSmsSendFailed(int iFailed);
        void OnPhoneRegOk(string strUserName, string strPasswd);
        void OnPhoneRegFailed(int iFailed, string strFailed);
    }
}
