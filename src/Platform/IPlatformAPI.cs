/*
 * Gathers platform-specific services behind one contract: device and network queries, SMS and
 * payment, web views and the browser, window-handle messaging, sharing and the app's own version.
 */
using System;

namespace Platform
{
	public interface IPlatformAPI
	{
		int GetPlatformId();
		string GetMacAddress();
		string GetIMSI();
		String GetCheckVersionOsTypeName();
		bool CanSendSMS();
		bool OpenSendSMSView(String szContent, String szTarget);
		void UniPay(String strXml, int iForTest);
		void SetCallBack(String strGO, string strFunc);
		String GetPhoneNum();
		void OpenWebView(String strURL, string strTitleName, bool bLandscape, string extraInfo);
		void SetWindowTitle(String strTitle);
		UInt32 GetHWND();
		/// <summary>
		/// hWnd is an int while GetHWND returns UInt32, so passing one to the other needs an
		/// explicit cast.
		/// </summary>
		void SendMsg(int hWnd, UInt32 iMsg, UInt32 wParam, UInt32 lParam, bool bSync);
		void HideKeyboard();
		void AppStoreCharge(int iMoney, String szCardIdentifier);
		String GetOsVersion();
		String GetOsTypeName();
		String GetOsName();
		String ReadCmdline();
		void UpdateApkByUrl(String strPath);
		void OpenBrowser(String szUrl);
		String GetNetMode();
		String GetNetWorkOperator();
		bool IsSDCardExist();
		String GetSDCardRootPath();
		void GameShare(String strTitle, String strSharedText, String strDownloadUrl, String strAppId, int iIconIndexPlus);
		void HookWndProc();
		/// <summary>
		/// Counterpart of HookWndProc.
		/// </summary>
		void UnHookWndProc();
		String GetSelfAppVersion();
	}
}
