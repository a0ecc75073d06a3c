/*
 * Wraps device and platform services for a Unity game, mostly by forwarding to
 * UserFobidden.PlatformAPI_Android and by reading Unity's Application, Screen and
 * TouchScreenKeyboard state. Some lookups are cached after the first usable result: the command
 * line and the phone info string in static fields, and the MAC address in BY_GlobalData. Phone
 * info comes back as a JSON array string, which GetPhoneInfoByIndex indexes with the infoIndex
 * constants. The ping and command helpers use its model entry, together with isOpenPing and
 * deviceNamesStr_NoPing, to decide whether a request tagged GetGamePingTime is skipped.
 * DoCommand_Ping turns raw ping output text into a seven-slot string array addressed by
 * PingInfoIndex.
 */
using UnityEngine;

using System;

using Happy_BuYu.GlobalVO;

public class PlatformAPI
{
	/// <summary>
	/// These are the values returned by GetPlatformId, which maps the Windows player and editor,
	/// and any runtime platform it does not test for, to POKER_PC.
	/// </summary>
	public enum PlatformType
	{
		POKER_PC = 0,
		ANDROID = 4,
		IOS = 5,
		WP = 8,
	}
	/// <summary>
	/// This prefix starts the log lines written by this class, and Unity's rich text color tag
	/// tints it yellow in the console.
	/// </summary>
	private const string TAG = "<color=#FFFF00>PlatformAPI </color>";
    /// <summary>
    /// These are positions in the JSON array returned by GetPhoneInfo, meant as the argument to
    /// GetPhoneInfoByIndex; the ping helpers pass 1, the model slot.
    /// </summary>
    public const int infoIndex_Manufacturer = 0; //厂商
	public const int infoIndex_Model = 1; //机型
	public const int infoIndex_SdkVer = 2; //系统
	public const int infoIndex_SdkVerNum = 3; //系统版本号
	public const int infoIndex_ScreenWH = 4; //分辨率
	public const int infoIndex_NetOperatorName = 5; //网络运营商名字
	public const int infoIndex_NetTypeNum = 6; //网络类型数字
	public const int infoIndex_NetType = 7; //网络类型
	public const int infoIndex_Imei = 8; //imei
	public const int infoIndex_MacAddress = 9; //mac地址
	public const int infoIndex_FreeMem = 10; //剩余内存
	public const int infoIndex_Totalmem = 11; //总内存
	public const int infoIndex_Platform = 12; //平台
	public const int infoIndex_Ver = 13; //游戏版本号

	/// <summary>
	/// These are slot positions in the array built by DoCommand_Ping; a slot stays null when its
	/// markers are not found in the ping output.
	/// </summary>
	public enum PingInfoIndex{
		Ping_domian=0,
		Ping_ip=1,
		Ping_received=2,
		Ping_loss=3,
		Ping_min=4,
		Ping_avg=5,
		Ping_max=6
	}
	/// <summary>
	/// This is the length of the array DoCommand_Ping allocates, and it must stay equal to the
	/// number of PingInfoIndex members or a slot write goes out of range.
	/// </summary>
	private const int pingInfoCount = 7;
	/// <summary>
	/// This caches ReadCmdline; null means not read yet, so a null native result is not cached and
	/// is requested again on the next call.
	/// </summary>
	private static string g_strCmdline = null;
	/// <summary>
	/// This caches GetPhoneInfo, and only a non-empty result stops later native calls.
	/// </summary>
	private static string phoneInfoStr;

	/// <summary>
	/// When false, pings and commands whose from argument is GetGamePingTime are dropped; requests
	/// with any other from value are unaffected.
	/// </summary>
	public static bool isOpenPing = false;
	/// <summary>
	/// This text is searched for the device model string, and a GetGamePingTime request is dropped
	/// when the model is found in it.
	/// </summary>
	public static string deviceNamesStr_NoPing =null;
	
	/// <summary>
	/// 获得当前平台ID
	/// </summary>
	public static int GetPlatformId()
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer
		    || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return (int) PlatformType.POKER_PC;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			return (int) PlatformType.ANDROID;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return (int) PlatformType.IOS;
		}
		else if (Application.platform == RuntimePlatform.WP8Player)
		{
			return (int) PlatformType.WP;
		}
		else
		{
			return (int) PlatformType.POKER_PC;
		}
	}

	/// <summary>
	/// 获得MacAddress
	/// </summary>
	public static string GetMacAddress()
	{
		// The cache lives in BY_GlobalData, so any other code that sets or clears that field
		// changes what this method returns.
		if(!string.IsNullOrEmpty(BY_GlobalData.macAddress)){	//如果已经获取到了就直接返回
			return BY_GlobalData.macAddress;
		}
		string str = string.Empty;
		str = UserFobidden.PlatformAPI_Android._GetMacAddress();
		// An empty native result is stored as the literal text null, which is non-empty, so later
		// calls return it from the cache and never query the native layer again.
		if(string.IsNullOrEmpty(str)) {
			str = "null";
		}
        BY_GlobalData.macAddress = str;
		return str;
	}

	/// <summary>
	/// 获得IMSI
	/// </summary>
	public static string GetIMSI()
	{
		return UserFobidden.PlatformAPI_Android._GetIMSI();
	}

	/// <summary>
	/// 获得当前操作系统版本标识文件夹名字
	/// </summary>
	public static string GetCheckVersionOsTypeName()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return "android";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// iPad is returned only for a screen of exactly 1024x768 or 2048x1536 with width
			// first; a portrait 768x1024 screen, any other size, and any platform other than
			// Android or iOS all yield iPhone.
			if((Screen.width == 1024 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1536))
			{
				return "iPad";
			}
			return "iPhone";
		}
		return  "iPhone";
	}
	/// <summary>
	/// 检测是否可以发送SMS
	/// </summary>
	public static bool CanSendSMS()
	{
		return UserFobidden.PlatformAPI_Android._CanSendSMS();
	}
	
	/// <summary>
	/// 检测是否可以打开特定的应用
	/// </summary>
	public static bool CanOpenApp(string strAppUrl)
	{
		return false;
	}

	public static void OpenApp(string strAppUrl)
	{

    }

	/// <summary>
	/// 打开默认的短信应用程序，由用户确认是否发送
	/// </summary>
	public static bool OpenSendSMSView(string szContent, string szTarget)
	{
		return UserFobidden.PlatformAPI_Android._OpenSendSMSView(szContent, szTarget);
	}
	/// <summary>
	/// 设置回调函数
	/// </summary>
	public static void SetCallBack(string strGO, string strFunc)
	{
		UserFobidden.PlatformAPI_Android._SetCallBack (strGO, strFunc);
	}

	/// <summary>
	/// 获取本机号码
	/// </summary>
	public static string GetPhoneNum()
	{
		return UserFobidden.PlatformAPI_Android._GetPhoneNum();
	}
	
	/// <summary>
	/// 打开WebView
	/// </summary>
	public static void OpenWebView(string strURL, string strTitleName, bool bLandscape, string extraInfo)
	{
		// The native call takes one title string and a text flag, so extraInfo is appended to the
		// title and bLandscape becomes 1 or 0; for example, title Shop with extraInfo 2 and
		// landscape true sends Shop2 and 1.
		UserFobidden.PlatformAPI_Android._OpenWebView(strURL, strTitleName + extraInfo, bLandscape ? "1": "0");
	}

	/// <summary>
	/// 打开网页
	/// </summary>
	public static void OpenBrowser(string szUrl)
    {
		UserFobidden.PlatformAPI_Android._OpenBrowser(szUrl);
    }


	public static void OpenURL(string url)
	{
		// The https conversion runs before the empty check, so the check sees its result rather
		// than the caller's argument.
		url = Sdk.Tools.HttpToHttps(url);
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"OpenURL() url="+url);
		}
		if(string.IsNullOrEmpty(url)){
			return ;
		}
		Application.OpenURL(url);
	}

	/// <summary>
	/// 设置标题
	/// </summary>
	public static void SetWindowTitle(string strTitle)
	{
		
	}

	/// <summary>
	/// 获得窗口句柄
	/// </summary>
	public static uint GetHWND()
	{
		return 0u;
	}

	/// <summary>
	/// 发送事件
	/// </summary>
	public static void SendMsg(int hWnd, uint iMsg, uint wParam, uint lParam, bool bSync = true)
	{

	}

	/// <summary>
	/// 收起键盘
	/// </summary>
	public static void HideKeyboard()
	{
		// The native hide call runs only while Unity reports the on-screen keyboard as visible.
		if (TouchScreenKeyboard.visible)
		{
			UserFobidden.PlatformAPI_Android._HideKeyboard();
		}
	}

	#region AppStore支付
	//发送购买流程起始标记
	public static void AppStoreMakeUpOrderCheck(string strProductId)
	{
    }

	//发送购买请求
	public static void AppStoreCharge(string strOrderID, string strProductID)
	{
	}

	//发送关闭订单
	public static void AppStoreCloseOrder(string strOrderID)
	{
	}

    #endregion

	#region Android系统
	/// <summary>
	/// 获得系统版本号
	/// </summary>
	public static string GetOsVersion()
	{
		return UserFobidden.PlatformAPI_Android._GetOsVersion();
	}

	/// <summary>
	/// 获得当前操作系统的名称
	/// </summary>
	public static string GetOsTypeName()
	{
		return UserFobidden.PlatformAPI_Android._GetOsTypeName();
	}
	/// <summary>
	/// 获得当前操作系统的名称
	/// </summary>
	public static string GetOsName()
	{
		return "android";
	}

	/// <summary>
    /// 读取CPU key
    /// </summary>
    public static string ReadCmdline()
    {
        if (g_strCmdline != null)
        {
            return g_strCmdline;
        }

		g_strCmdline = UserFobidden.PlatformAPI_Android._GetCmdline();
        return g_strCmdline;
    }
	
	/// <summary>
	/// 根据网络路径(地址)使用浏览器更新安装apk
	/// </summary>
	public static void UpdateApkByUrl(string strPath)
	{
		// Unlike InstallApp, this forwards only when the game is running on Android, so calls in
		// the editor or on other platforms do nothing.
		if (Application.platform == RuntimePlatform.Android)
		{
			UserFobidden.PlatformAPI_Android._UpdateApkByUrl(strPath);
		}
	}

	/// <summary>
	/// 网络状态
	/// </summary>
	/// <returns></returns>
	public static string GetNetMode(){
		// Carrier data is reported as GPRS whatever the network generation, and a local area
		// network is reported as WIFI; no reachability gives NONE.
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			return "GPRS";
		} else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			return "WIFI";
		} else  {
			return "NONE";
		}
	}

	/// <summary>
	/// 运营商
	/// </summary>
	public static string GetNetWorkOperator(){
		return UserFobidden.PlatformAPI_Android.GetNetWorkOperator();
	}

	/// <summary>
	/// 查看本机SD卡是否可用
	/// </summary>
	/// <returns></returns>
	public static bool IsSDCardExist()
	{
		return UserFobidden.PlatformAPI_Android._IsSDCardExist();
	}

	/// <summary>
	/// 获取sd卡根目录
	/// </summary>
	/// <returns></returns>
	public static string GetSDCardRootPath(){
		return UserFobidden.PlatformAPI_Android._GetSDCardRootPath ();
	}

	/// <summary>
	/// 复制模型
	/// </summary>
	public static bool CopyModelToSdcard(string assetPath,string sdPath){
		return UserFobidden.PlatformAPI_Android._CopyModelToSdcard (assetPath, sdPath);
	}

	/// <summary>
	/// 钩住WndProc
	/// </summary>
	public static void HookWndProc()
	{
	}
	
	/// <summary>
	/// 取消钩住WndProc
	/// </summary>
	public static void UnHookWndProc()
	{
	}
	
	/// <summary>
	/// 获取当前app的版本号
	/// </summary>
	public static string GetSelfAppVersion()
	{
		return UserFobidden.PlatformAPI_Android._GetSelfAppVersion();
	}

	/// <summary>
	/// 震动手机
	/// </summary>
	public static void StartVibrator(int vibTimeLen)
    {
		// The vibration setting is read on every call, so switching it off takes effect on the
		// next call.
		if(!UI_Bottom_Settings.isVibrate){
			return;
		}
		UserFobidden.PlatformAPI_Android._StartVibrator(vibTimeLen);
    }

	/// <summary>
	/// 闪烁任务栏
	/// </summary>
	public static void FlashWindow()
	{
	}

	/// <summary>
	/// /安装apk
	/// </summary>
	public static void InstallApp(string strPath)
	{
		UserFobidden.PlatformAPI_Android._InstallApp(strPath);
	}

	/// <summary>
	/// 获取系统剩余内存 单位M
	/// </summary>
	public static int GetFreeMemory()
	{
		return UserFobidden.PlatformAPI_Android.getFreeMemory();
	}
	
	/// <summary>
	/// 获取系统总内存大小 单位M 
	/// </summary>
	public static int GetTotalMemory()
	{
		return UserFobidden.PlatformAPI_Android.getTotalMemory();
	}

	/// <summary>
	/// 获取当前版本名
	/// </summary>
	public static string GetVer_Name()
	{
		string ver_Name = "1.000";
		ver_Name = UserFobidden.PlatformAPI_Android._GetSelfAppVersion ();
		Debug.LogWarning (TAG+"ver_Name="+ver_Name);
		return ver_Name;
	}


	/// <summary>
	/// 获取当前版本Code
	/// </summary>
	public static int GetVer_Code()
	{
		int ver_Code=0;
		ver_Code= UserFobidden.PlatformAPI_Android.getVersionCode ();
		Debug.LogWarning (TAG+"ver_Code="+ver_Code);
		return ver_Code;
	}

	public static string GetPhoneName()
	{
		string phoneName = string.Empty;
		Debug.LogWarning (TAG+"1设备名="+phoneName);
		if (phoneName.IndexOf ("iPod1,1") >= 0) {
			phoneName = "iTouch1";
		} else if(phoneName.IndexOf ("iPod2,1") >= 0){
			phoneName = "iTouch2";
		} else if(phoneName.IndexOf ("iPod3,1") >= 0){
			phoneName = "iTouch3";
		} else if(phoneName.IndexOf ("iPod4,1")>= 0){
			phoneName = "iTouch4";
		} else if(phoneName.IndexOf ("iPod5,1")>= 0){
			phoneName = "iTouch5";
		}else if(phoneName.IndexOf ("iPhone1,1") >= 0){
			phoneName = "iPhone";
		} else if(phoneName.IndexOf ("iPhone1,2") >= 0){
			phoneName = "iPhone3G";
		} else if(phoneName.IndexOf ("iPhone2,1") >= 0){
			phoneName = "iPhone3GS";
		} else if(phoneName.IndexOf ("iPhone3,1") >= 0
		       ||phoneName.IndexOf ("iPhone3,2") >= 0
		       ||phoneName.IndexOf ("iPhone3,3") >= 0
		         ){
			phoneName = "iPhone4";
		} else if(phoneName.IndexOf ("iPhone4,1")>= 0){
			phoneName = "iPhone4S";
		} else if(phoneName.IndexOf ("iPhone5,1") >= 0
		       ||phoneName.IndexOf ("iPhone5,2") >= 0
		         ){
			phoneName = "iPhone5";
		} else if(phoneName.IndexOf ("iPhone6,2") >= 0
		       ){
			phoneName = "iPhone5S";
		}else if(phoneName.IndexOf ("iPad1,1")>= 0){
			phoneName = "iPad";
		} else if(phoneName.IndexOf ("iPad2,1")>= 0
		       ||phoneName.IndexOf ("iPad2,2")>= 0
		       ||phoneName.IndexOf ("iPad2,3")>= 0
		       ||phoneName.IndexOf ("iPad2,4")>= 0
		         ){
			phoneName = "iPad2";
		} else if(phoneName.IndexOf ("iPad2,5")>= 0
		       ||phoneName.IndexOf ("iPad2,6")>= 0
		       ||phoneName.IndexOf ("iPad2,7")>= 0
		         ){
			phoneName = "iPadMini";
		} else if(phoneName.IndexOf ("iPad3,1")>= 0
		       ||phoneName.IndexOf ("iPad3,2")>= 0
		       ||phoneName.IndexOf ("iPad3,3")>= 0
		         ){
			phoneName = "iPad3";
		}else if(phoneName.IndexOf ("iPad3,4")>= 0
		       ||phoneName.IndexOf ("iPad3,5")>= 0
		       ||phoneName.IndexOf ("iPad3,6")>= 0
		         ){
			phoneName = "iPad4";
		} 
		Debug.LogWarning (TAG+"2设备名="+phoneName);
		return phoneName;
	}

	public static double MB(long bytes) {
		// Divides by 1024 twice, so 3145728 bytes gives 3.0 and 1572864 gives 1.5.
		return bytes / 1024.000000d / 1024.000000d;
	}

	public static string GetPhoneInfo()
	{
		if(!string.IsNullOrEmpty(phoneInfoStr)){
			return phoneInfoStr;
		}
		phoneInfoStr = UserFobidden.PlatformAPI_Android.getPhoneInfo ();
		if (CPrint.isPrint) {
			Debug.LogWarning (TAG+"机器信息="+phoneInfoStr);
		}
		return phoneInfoStr;
	}

	public static string GetPhoneInfoByIndex(int infoIndex)
	{
		// The cached JSON is parsed again on every call, and a null or empty string, an empty
		// array, an index past the end or a null entry all give an empty string.
		string infoStr =  GetPhoneInfo();
		if(!string.IsNullOrEmpty (infoStr)){
			JSONObject jsonObj = JSON.Load(infoStr);
			if(jsonObj!=null && jsonObj.Count > 0){
				int listIndex = (int)infoIndex;
				if (listIndex < jsonObj.Count && jsonObj [listIndex] != null) {
					return (string)jsonObj [listIndex];
				}
			}
		}

		return string.Empty;
	}

	public static string GetLocalIp()
	{
		string localIp = "127.0.0.1";
		localIp = UserFobidden.PlatformAPI_Android.getLocalIP ();
		Debug.LogWarning (TAG+"localIp="+localIp);
		return localIp;
	}

	public static string GetPhoneModel()
	{
		return "Android";
	}

	public static int GetDiskFreespace()
	{
		return UserFobidden.PlatformAPI_Android.GetDiskFreespace ();
	}

	public static string getIPv6(string mHost, string mPort) {
		return mHost;
	}

	public static void RegistNetWorkListener() {
		
	}

	public static void executeCommand_ping(string url,int count,string from){
		if (CPrint.isPrint) {
			Debug.LogWarning(TAG+"将ping "+url+",from="+from+",isOpenPing="+isOpenPing+",deviceNamesStr_NoPing="+deviceNamesStr_NoPing+",deviceName="+GetPhoneInfoByIndex(1));
		}
		// Only requests tagged GetGamePingTime go through this gate; any other from value goes
		// straight to the native ping.
		if ("GetGamePingTime".Equals (from)) {
			if(isOpenPing==false){
				return;
			}
			// The model is looked up with index 1, infoIndex_Model. If that lookup gives an empty
			// string, Contains returns true for it, so any non-empty list drops the ping.
			if(!string.IsNullOrEmpty(deviceNamesStr_NoPing) && deviceNamesStr_NoPing.Contains(GetPhoneInfoByIndex(1))){
				return;
			}
		}
		UserFobidden.PlatformAPI_Android.executeCommand_ping(url,count,from);
	}

	public static void executeCommand(string[] commands,string from){
		if (CPrint.isPrint) {
			Debug.LogWarning(TAG+"执行命令,from="+from+",isOpenPing="+isOpenPing+",deviceNamesStr_NoPing="+deviceNamesStr_NoPing+",deviceName="+GetPhoneInfoByIndex(1));
		}
		// This is the same gate as in executeCommand_ping, checked before the command array is
		// handed to the native layer.
		if ("GetGamePingTime".Equals (from)) {
			if(isOpenPing==false){
				return;
			}
			if(!string.IsNullOrEmpty(deviceNamesStr_NoPing) && deviceNamesStr_NoPing.Contains(GetPhoneInfoByIndex(1))){
				return;
			}
		}
		UserFobidden.PlatformAPI_Android.executeCommand(commands,from);
	}

	/// <summary>
	/// Expects the ping output between the markers successMsg： and ;successMsgEnd. Each field is
	/// then cut out between two fixed markers, and the number added to each found index is the
	/// length of the leading marker.
	/// </summary>
	public static string[] DoCommand_Ping(string pingInfoStr){
		string[] infoArr = new string[pingInfoCount];
		string successMsg = string.Empty;
		int index1 = pingInfoStr.IndexOf ("successMsg：");
		int index2 = pingInfoStr.IndexOf (";successMsgEnd");
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"处理ping的结果信息 index1="+index1+",index2="+index2+",pingInfoStr="+pingInfoStr);
		}
		if (index1 >= 0 && index2 >= 0 && index2 > index1) {
			// 11 is the length of successMsg with its full-width colon, so the cut starts right
			// after that marker and stops before ;successMsgEnd; without both markers in that
			// order the method returns null.
			successMsg = pingInfoStr.Substring (index1+11,index2-index1-11);
		}
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"处理ping的结果信息 successMsg="+successMsg);
		}
		if (string.IsNullOrEmpty (successMsg)) {
			return null;
		}

		// The host is the text between PING and the space before the first opening parenthesis,
		// and 5 skips PING and its trailing space.
		index1 = successMsg.IndexOf ("PING ");
		index2 = successMsg.IndexOf (" (");
		string tempStr = string.Empty;
		if (index1 >= 0 && index2 >= 0 && index2 > index1) {
			tempStr = successMsg.Substring (index1+5,index2-index1-5);
			infoArr [(int)PingInfoIndex.Ping_domian] = tempStr;
		}
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"处理ping的结果信息 域名="+tempStr);
		}

		// The address is taken from the first pair of parentheses in the whole message, which here
		// is the pair that follows the host on the PING line.
		index1 = successMsg.IndexOf ("(");
		index2 = successMsg.IndexOf (")");
		if (index1 >= 0 && index2 >= 0 && index2 > index1) {
			tempStr = successMsg.Substring (index1+1,index2-index1-1);
			infoArr [(int)PingInfoIndex.Ping_ip] = tempStr;
		}
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"处理ping的结果信息 ip="+tempStr);
		}

		// 13 skips transmitted with its comma and space, so for 4 packets transmitted, 4 received
		// the received slot gets 4.
		index1 = successMsg.IndexOf ("transmitted, ");
		index2 = successMsg.IndexOf (" received");
		if (index1 >= 0 && index2 >= 0 && index2 > index1) {
			tempStr = successMsg.Substring (index1+13,index2-index1-13);
			infoArr [(int)PingInfoIndex.Ping_received] = tempStr;
		}
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"处理ping的结果信息 received="+tempStr);
		}

		// 10 skips received with its comma and space, so 0% packet loss stores 0 without the
		// percent sign.
		index1 = successMsg.IndexOf ("received, ");
		index2 = successMsg.IndexOf ("% packet loss");
		if (index1 >= 0 && index2 >= 0 && index2 > index1) {
			tempStr = successMsg.Substring (index1+10,index2-index1-10);
			infoArr [(int)PingInfoIndex.Ping_loss] = tempStr;
		}
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"处理ping的结果信息 loss="+tempStr);
		}

		//rtt min/avg/max/mdev = 189.939/196.396/211.047/8.548 ms
		index1 = successMsg.IndexOf ("rtt min/avg/max/mdev = ");
		// 23 is the length of the summary prefix. With the sample line above, the text before ms
		// is 189.939/196.396/211.047/8.548; it is split on the slash, the first three parts fill
		// min, avg and max, and mdev is not kept.
		if (index1 >= 0) {
			tempStr = successMsg.Substring (index1+23);
			tempStr = tempStr.Substring(0,tempStr.IndexOf(" ms"));
			if(CPrint.isPrint){
				Debug.LogWarning(TAG+"min etc="+tempStr);
			}
			string[] tempArr = Sdk.Tools.splitStr(tempStr,"/",false);
			CPrint.printArray_string1(tempArr,TAG+"处理ping的结果信息 tempArr");
			infoArr[(int)PingInfoIndex.Ping_min] = tempArr[0];
			infoArr[(int)PingInfoIndex.Ping_avg] = tempArr[1];
			infoArr[(int)PingInfoIndex.Ping_max] = tempArr[2];
		}
		CPrint.printArray_string1(infoArr,TAG+"处理ping的结果信息 infoArr");
		return infoArr;
	}

	public static void executeCommand_traceroute(string url){
		if(CPrint.isPrint){
			Debug.LogWarning(TAG+"执行命令traceroute "+url);
		}
		UserFobidden.PlatformAPI_Android.executeCommand_traceroute(url);
	}

	/// <summary>
	/// 获取当前电池电量
	/// </summary>
	/// <returns></returns>
	public static int GetBatteryLevel(){
		int ret = 100;
		try{
			// Reads the battery capacity value from the kernel's sysfs file. Any read or parse
			// failure leaves the default of 100, and int.Parse accepts surrounding white space
			// such as a trailing newline.
			string content= System.IO.File.ReadAllText("/sys/class/power_supply/battery/capacity");
			ret = int.Parse(content);
		}catch (Exception ex){
			if(CPrint.isPrint){
				Debug.LogError(TAG+"Failed to read battery power; "+ex.Message);
			}
		}
		// Clamps the result to 0 through 100, so a reading of 105 reports 100 and -3 reports 0.
		if (ret < 0){
			ret = 0;
		}else if (ret > 100){
			ret = 100;
		}
		if(CPrint.isPrint){
			Debug.Log(TAG+"当前电量="+ret);
		}
		return ret;
	}

	#endregion
}
