/*
 * Integer-coded enums for the login platform, share scenes, identity document kind, API name, ad
 * type, log level and screen orientation. Every member has an explicit value.
 */
namespace Msdk
{
	// Msdk.ePlatform
	public enum ePlatform
	{
		/// <summary>
		/// 0 means no platform, and real platforms run from 1 to 5.
		/// </summary>
		ePlatform_None = 0,

		ePlatform_Weixin = 1,
		ePlatform_QQ = 2,
		ePlatform_WTLogin = 3,
		ePlatform_QQHall = 4,
		ePlatform_Guest = 5,
	}

	// Msdk.eWechatScene
	public enum eWechatScene
	{
		WechatScene_Session = 0,
		WechatScene_Timeline = 1,
	}

	// Msdk.eQQScene
	public enum eQQScene
	{
		QQScene_None = 0,
		QQScene_QZone = 1,
		QQScene_Session = 2, //好友
	}

	// Msdk.eIDType
	public enum eIDType
	{
		eIDType_IDCards = 0,
		eIDType_HKMacaoPass = 1,
		eIDType_HKMacaoTaiwanID = 2,
		eIDType_Passport = 3,
		eIDType_PoliceCertificate = 4,
	}

	// Msdk.eApiName
	public enum eApiName
	{
		eApiName_WGSendToQQWithPhoto = 0,
		eApiName_WGJoinQQGroup = 1,
		eApiName_WGAddGameFriendToQQ = 2,
		eApiName_WGBindQQGroup = 3,
	}

	// Msdk.eADType
	public enum eADType
	{
		/// <summary>
		/// Values 1 and 2 are distinct bits, though the enum carries no Flags attribute.
		/// </summary>
		Type_Pause = 0x1,
		Type_Stop = 0x2,
	}

	public enum eBuglyLogLevel
	{
		/// <summary>
		/// Levels run from 0 to 5, from S through V.
		/// </summary>
		eBuglyLogLevel_S = 0,
		eBuglyLogLevel_E = 1,
		eBuglyLogLevel_W = 2,
		eBuglyLogLevel_I = 3,
		eBuglyLogLevel_D = 4,
		eBuglyLogLevel_V = 5,
	}

	// Msdk.eMSDK_SCREENDIR
	public enum eMSDK_SCREENDIR
	{
		eMSDK_SCREENDIR_SENSOR = 0,
		eMSDK_SCREENDIR_PORTRAIT = 1,
		eMSDK_SCREENDIR_LANDSCAPE = 2,
	}
}
