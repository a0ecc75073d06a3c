using System;

namespace Msdk
{
	// Msdk.WakeupDelegate
	public delegate void WakeupDelegate(WakeupRet ret);
	// Msdk.FeedbackDelegate
	public delegate void FeedbackDelegate(int flag, String desc);

	// Msdk.LoginDelegate
	public delegate void LoginDelegate(LoginRet ret);

	// Msdk.RelationDelegate
	public delegate void RelationDelegate(RelationRet ret);

	// Msdk.ShareDelegate
	public delegate void ShareDelegate(ShareRet ret);

	// Msdk.LocateDelegate
	public delegate void LocateDelegate(LocationRet ret);

	// Msdk.NearbyDelegate
	public delegate void NearbyDelegate(RelationRet ret);

	// Msdk.AddWXCardDelegate
	public delegate void AddWXCardDelegate(CardRet ret);

	// Msdk.RealNameAuthDelegate
	public delegate void RealNameAuthDelegate(RealNameAuthRet ret);

	// Msdk.CreateWXGroupDelegate
	public delegate void CreateWXGroupDelegate(GroupRet ret);

	// Msdk.JoinWXGroupDelegate
	public delegate void JoinWXGroupDelegate(GroupRet ret);

	// Msdk.QueryGroupDelegate
	public delegate void QueryGroupDelegate(GroupRet ret);

	// Msdk.BindGroupDelegate
	public delegate void BindGroupDelegate(GroupRet ret);

	// Msdk.UnbindGroupDelegate
	public delegate void UnbindGroupDelegate(GroupRet ret);

	// Msdk.QueryQQGroupKeyDelegate
	public delegate void QueryQQGroupKeyDelegate(GroupRet ret);

	// Msdk.ShowADDelegate
	public delegate void ShowADDelegate(ADRet ret);

	// Msdk.ADBackPressedDelegate
	public delegate void ADBackPressedDelegate(ADRet ret);

	// Msdk.CrashReportMessageDelegate
	public delegate String CrashReportMessageDelegate();

	// Msdk.CrashReportDataDelegate
	public delegate byte[] CrashReportDataDelegate();

	// Msdk.CheckUpdateDelegate
	public delegate void CheckUpdateDelegate(long newApkSize, String newFeature, long patchSize, int status, String updateDownloadUrl, int updateMethod);

	// Msdk.DownloadYYBStateDelegate
	public delegate void DownloadYYBStateDelegate(String url, int state, int errorCode, String errorMsg);

	// Msdk.DownloadYYBProgressDelegate
	public delegate void DownloadYYBProgressDelegate(String url, long receiveDataLen, long totalDataLen);

	// Msdk.DownloadAppStateDelegate
	public delegate void DownloadAppStateDelegate(int state, int errorCode, String errorMsg);

	// Msdk.DownloadAppProgressDelegate
	public delegate void DownloadAppProgressDelegate(long receiveDataLen, long totalDataLen);
}
