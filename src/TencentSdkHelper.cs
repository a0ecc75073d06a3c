/*
 * Sends named results from a native SDK on to game screens and managers, reads payment details
 * from a Java helper, and sends pay and monthly-card requests to it. CallBack_Sdk switches on an
 * infoType string and hands the int result and the string array to the matching handler. For group
 * events it often sets the static UI_Faction flags isNoQQGroup and isNoJoin, then refreshes the
 * group button if the faction panel is active. GetPlayInfo parses the pay string into a
 * TencentPayInfo and also copies pf, pfKey and the pay token into Constant_Tencent.
 */
using UnityEngine;
using SdkTools;
using Happy_BuYu.GlobalVO;
using Happy_BuYu;
using Happy_BuYu.Lobby;

/// <summary>
/// GetPlayInfo fills these payment fields. The strings start empty, so they stay non-null when the
/// native string is too short.
/// </summary>
public class TencentPayInfo
{
	public string pf = string.Empty;
	public string pfkey = string.Empty;
	public string openid = string.Empty;
	public string openkey = string.Empty;
	public string payToken = string.Empty;
	public string sessionId = string.Empty;
	public string sessionType = string.Empty;
	public int infullType = 1; // 必需 1-点卷 2-月费 
	public int infullPlatform = 1; // 必需 1-QB 2-应用宝
	public string source = string.Empty; // 非必需
}

public class TencentSdkHelper
{
	private const string TAG = "TencentSdkHelper ";
	/// <summary>
	/// Java class used by GetPlayInfo, setPayEnv, SdkPay and SdkBuyMonth.
	/// </summary>
	private static string g_strSdkPackageName = "com.base.TencentSdkLogic.TencentSdkLogic";
	public static bool isRelease_MSDK = true;
	public static int platform_OnWakeup = 0;

	
	public static void Awake_Msdk ()
	{
	}
	
	private static void CallBack_LocalAccounts ()
	{
	}
	
	/// <summary>
	/// After logging out, sends a DLG_OK DiffLogin event through CallBack_Sdk, which returns to
	/// login only from the lobby or game states.
	/// </summary>
	private static void CallBack_PullAccounts ()
	{
		MsdkBaseModule.Logout();
		CallBack_Sdk("DiffLogin", (int)RESULT.DLG_OK, null);
	}
	
	public static void Start_Msdk ()
	{
	}
	
	public static void CallBack_Sdk (string infoType, int result, string[] infoArr)
	{
		switch (infoType) {
		case "SdkLogin":
			UI_Login_Tencent.CallBack_Sdk (result, infoArr);
			break;
			
		case "DiffLogin":
			// 是否从后台返回
			BY_GlobalData.State_Game gameState = BY_GlobalData.GetGameState();
			UI_DebugInfo.str_Test += ",4=" + gameState + " ";
			if (gameState == BY_GlobalData.State_Game.State_Lobby || 
			    gameState == BY_GlobalData.State_Game.State_Game)
			{
				UI_LoginBase.BackLogin ();
			}
			break;
			
		case "SdkPayResult": // 充值
			PayWayBase.Self.SdkCallBack_PayResult (result, infoArr);
			break;
		case "SdkBuyMonth": // 购买月卡
			PayWayBase.Self.SdkCallBack_BuyMonth (result, infoArr);
			break;

		case "CommandResult": // 结果返回，若请求失败推荐使用后台ping做网络质量拨测兜底
			// These two cases read only infoArr[0], so they expect an array with at least one
			// entry.
			GameLog.WGReportEvent_Ping (infoArr[0]);
			break;
		case "CommandTracerouteResult": // 结果返回，若请求失败推荐使用后台ping做路由质量拨测兜底
			GameLog.WGReportEvent_Traceroute (infoArr[0]);
			break;
		case "GameFriendsInfo":
			FriendManage.CallBack_Sdk (result, infoArr, true, 1);
			break;
		case "SendToQQGameFriend": // 分享游戏
			UI_GameShare.HandleShareResult(result);
			// On error, the first message chooses the alert: one not-installed text shows the
			// localized alert_326 and the other shows the fixed message. Any other error text
			// shows no alert.
			if (result == (int)RESULT.DLG_ERROR)
			{ // 若游戏分享面板未弹出：
				if(infoArr != null)
				{
					if ("Weixin NOT Installed".Equals(infoArr[0]))
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_326"));
					}
					else if ("抱歉，您未安装手机QQ".Equals(infoArr[0]))
					{
						BY_AlertPanel.m_instance.Display("抱歉，您未安装手机QQ");
					}
				}
			}
			else
			{
				if (CPrint.isPrint)
				{
					Debug.LogWarning("TencentSdkHelper 分享游戏成功 后端分享-QQ");
				}
			}
			break;
		// Both share kinds use this handler. An error shows infoArr[0] as it is; a result other
		// than DLG_ERROR or DLG_OK only reaches HandleShareResult.
		case "WGSendToQQWithPhoto":
		case "WGSendToQQ":
			UI_GameShare.HandleShareResult(result);
			if (result == (int)RESULT.DLG_ERROR)
			{
				// 若游戏分享面板未弹出：请在WGSendToQQ()返回参数infoArr[0]中读取错误信息即可
				if (infoArr != null)
				{
					BY_AlertPanel.m_instance.Display(infoArr[0]);
				}
			}
			else if (result == (int)RESULT.DLG_OK)
			{ // 若游戏分享面板弹出，并且授权成功
				if (CPrint.isPrint)
				{
					Debug.LogWarning("TencentSdkHelper 分享游戏成功");
				}
			}
			break;
			
		case "GetNearbyPersonInfo":
			// isCallBack is set before the branch, so it is set for both outcomes. On error only
			// the message is stored in str_GetNearError and FriendManage.CallBack_Sdk is skipped.
			FriendManage.isCallBack = true;
			if (result == (int)RESULT.DLG_ERROR)
			{
				if (infoArr != null)
				{
					FriendManage.str_GetNearError = infoArr[0];
				}
			}
			else
			{
				FriendManage.CallBack_Sdk (result, infoArr, false, 2);
			}
			break;
		case "Feedback":
			if (infoArr != null)
			{
				BY_AlertPanel.m_instance.Display(infoArr[0]);
			}
			break;
			

		/******************MSDK QQ群的操作***********************/
		case "WGBindQQGroup": // 绑定QQ群
			if (result == (int)RESULT.DLG_OK)
			{
				if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
				{
					// Runs StartChack one second later, and only while the faction panel is
					// active.
					UI_Faction.self.Invoke ("StartChack", 1);
				}
			}
			else
			{
				if(infoArr!=null)
				{
					BY_AlertPanel.m_instance.Display(infoArr[0]);
				}
			}
			break;
		case "WGQueryQQGroupInfo": // 查询是否绑定了QQ群
			if (result == (int)RESULT.DLG_OK)
			{
				if (infoArr != null)
				{
					UI_Faction.isNoQQGroup = false;
					UI_Faction.isNoJoin = false;
					if (CPrint.isPrint)
					{
						Debug.LogWarning("TencentSdkHelper infoArr[0] = " + infoArr[0]);
					}

					// infoArr[0] is read as "name,openid,key"; for example, "G,o1,k1" gives the
					// group name G, openid o1 and key k1. It needs at least three parts.
					string[] strArr_1 = Sdk.Tools.splitStr (infoArr [0], ",");

					string name = strArr_1[0];
					string openid = strArr_1[1];
					string key = strArr_1[2];
					// The bind is sent to the server only when the club has no stored group openid
					// yet. The local group info is updated in both cases.
					if (string.IsNullOrEmpty(BY_GlobalData.club_Self.groupOpenID))
					{ // 老玩家绑定过，添加到数据库中
						UI_Faction.SendMsg_Bind(openid, key);
					}
					UI_Faction.SetQQGroupInfo(openid, key);
					UI_Faction.qqGroupName = name;
					
					// 当群面板打开状态
					if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
					{ // 之前的群合理，是服务器返回的值
						if (UI_Faction.isFromJionBtn)
						{
							BY_AlertPanel.m_instance.Display("绑定成功");
							UI_Faction.isFromJionBtn = false;
						}
						UI_Faction.self.SetGroupButton();
					}
				}
			}
			else
			{ // 没有绑定记录，走添加记录操作
				if(infoArr != null)
				{
					// The failure text sets the state. No binding, or a group that was dissolved,
					// sets both flags; not yet joined clears isNoQQGroup but sets isNoJoin. Any
					// other message is just shown.
					if (("查询失败，当前公会没有绑定记录！").Equals(infoArr[0]) ||
					    ("查询失败，QQ群已经解散或者不存在！").Equals(infoArr[0]))
					{
						UI_Faction.isNoQQGroup = true;
						UI_Faction.isNoJoin = true;
						
						if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
						{ // 之前的群合理，是服务器返回的值
							UI_Faction.self.SetGroupButton();
						}
					}
					else if(("查询失败，当前用户尚未加入QQ群，请先加入QQ群！").Equals(infoArr[0]))
					{
						UI_Faction.isNoQQGroup = false;
						UI_Faction.isNoJoin = true;
						if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
						{ // 之前的群合理，是服务器返回的值
							UI_Faction.self.SetGroupButton();
						}
					}
					else
					{
						BY_AlertPanel.m_instance.Display(infoArr[0]);
					}
				}
			}
			break;
		case "WGQueryQQGroupKey": // 查询QQ群加群时的GroupKey
			if (result == (int)RESULT.DLG_ERROR)
			{
				if(infoArr!=null)
				{
					BY_AlertPanel.m_instance.Display(infoArr[0]);
				}
			}
			break;
		case "WGUnbindQQGroup ": // 解绑公会绑定的QQ群
			if (result == (int)RESULT.DLG_ERROR)
			{
				if(infoArr != null)
				{
					BY_AlertPanel.m_instance.Display(infoArr[0]);
				}
			}
			else
			{
				if (CPrint.isPrint)
				{
					Debug.LogWarning("TencentSdkHelper 解绑QQ群成功");
				}
				BY_AlertPanel.m_instance.Display("解绑QQ群成功");
				
				// On success the flags go back to the unbound state, the server is told through
				// UI_FactionAudit.SendMsg_UnBind, and the unbind button on the audit panel is
				// hidden.
				UI_Faction.isNoQQGroup = true;
				UI_Faction.isNoJoin = true;

				UI_FactionAudit.SendMsg_UnBind();
				UI_FactionAudit.self.btn_JieBang.gameObject.SetActive(false);
				
				if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
				{ // 之前的群合理，是服务器返回的值
					UI_Faction.self.SetGroupButton();
				}
			}
			break;
			
		/********************微信群***************************/
		case "WGCreateWXGroup": // 创建群
			if (result == (int)RESULT.DLG_OK)
			{
				UI_Faction.isNoQQGroup = false;
				UI_Faction.isNoJoin = false;
				if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
				{ // 之前的群合理，是服务器返回的值
					UI_Faction.self.SetGroupButton();
				}
			}
			else
			{
				if(infoArr != null)
				{
					// This one error text is replaced with a fixed message about the five-group
					// limit per account. Other errors are shown as they are.
					if (("系统错误，游戏没有建群权限，请重试").Equals(infoArr[0]))
					{
						BY_AlertPanel.m_instance.Display ("每个账号最多能绑定5个微信群");
					}
					else
					{
						BY_AlertPanel.m_instance.Display(infoArr[0]);
					}
				}
			}
			break;
		case "WGJoinWXGroup": // 加群
			if (result == (int)RESULT.DLG_OK)
			{
				UI_Faction.isNoQQGroup = false;
				UI_Faction.isNoJoin = false;
				if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
				{ // 之前的群合理，是服务器返回的值
					UI_Faction.self.SetGroupButton();
				}
			}
			else
			{
				if(infoArr != null)
				{
					BY_AlertPanel.m_instance.Display(infoArr[0]);
				}
			}
			break;
		case "WGQueryWXGroupInfo": // 查询微信群
			if (result == (int)RESULT.DLG_ERROR)
			{
				UI_Faction.isNoQQGroup = true;
				UI_Faction.isNoJoin = true;
			}
			else
			{
				// On success, an empty first entry clears isNoQQGroup but sets isNoJoin; a
				// non-empty entry clears both flags.
				if (string.IsNullOrEmpty (infoArr [0]))
				{
					UI_Faction.isNoQQGroup = false;
					UI_Faction.isNoJoin = true;
				}
				else
				{
					UI_Faction.isNoQQGroup = false;
					UI_Faction.isNoJoin = false;
				}
			}
			if (infoArr != null)
			{
				if (CPrint.isPrint)
				{
					Debug.LogWarning("TencentSdkHelper infoArr[0] = " + infoArr[0]);
				}
			}
			// Unlike the other group cases, this one refreshes the button for every result, not
			// only on success.
			if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
			{ // 之前的群合理，是服务器返回的值
				UI_Faction.self.SetGroupButton();
			}
			break;
		}
	}
	
	//获取QQ腾讯财付通支付所需要的参数openid,openkey,pf,pfKey,userToken
	public static TencentPayInfo GetPlayInfo ()
	{
		TencentPayInfo payInfo = new TencentPayInfo ();
		
		string payInfoStr = string.Empty;
		//使用AndroidJavaClass和AndroidJavaObject调用android函数可以参考官方文档 **如何调用特定平台的API**
		AndroidJavaClass xmp = new AndroidJavaClass (g_strSdkPackageName);
		payInfoStr = xmp.CallStatic<string> ("getPayInfo");
		if (CPrint.isPrint)
		{
			Debug.LogWarning("TencentSdkHelper GetPlayInfo() TencentSdk.getPayInfo()");
		}
		string[] tempArray = payInfoStr.Split ('|');
		// The string is read as pf, pfkey, openid, openkey, payToken, sessionId and sessionType,
		// separated by '|'. With fewer than seven fields, every field keeps its empty default.
		if (tempArray != null && tempArray.Length > 6)
		{
			payInfo.pf = tempArray [0];
			payInfo.pfkey = tempArray [1];
			payInfo.openid = tempArray [2];
			payInfo.openkey = tempArray [3];
			payInfo.payToken = tempArray [4];
			payInfo.sessionId = tempArray [5];
			payInfo.sessionType = tempArray [6];
		}
		// Any sessionId other than "openid" sets the source to WECHAT.
		if (payInfo.sessionId == "openid")
		{ // sessionId ：“openid"  , sessionType：”kp_actoken "     ：QQ来源
			payInfo.source = "QQ";
		}
		else
		{ //  sessionId:”hy_gameid”  , sessionType: “wc_actoken ”   ：WX来源
			payInfo.source = "WECHAT";
		}

		Constant_Tencent.SetSdkInfo ();
		// These assignments run after SetSdkInfo, so they replace any value it set for these three
		// fields.
		Constant_Tencent.pf = payInfo.pf;
		Constant_Tencent.pfKey = payInfo.pfkey;
		Constant_Tencent.token_Pay = payInfo.payToken;

		return payInfo;
	}

	//沙盒为false，正式环境为true
	public static void setPayEnv (bool isRelease)
	{
		string flag = "release";
		if (!isRelease)
		{
			flag = "test";
		}
		AndroidJavaClass xmp = new AndroidJavaClass (g_strSdkPackageName);
		xmp.CallStatic ("setPayEnv", flag);
	}

	public static void SdkPay (string orderId, int iChargeAmount, int zoneId)
	{
		// The amount is multiplied by 10 before it is sent; for example, 6 becomes 60.
		iChargeAmount *= 10;
		AndroidJavaClass cls = new AndroidJavaClass (g_strSdkPackageName);
		cls.CallStatic ("sdkPay", orderId, iChargeAmount, zoneId);
	}

	public static void SdkBuyMonth (string buyNum, bool isCanChange,
									bool autoPay, int monthType, bool isShowElse,
	                                int serviceNameIndex, string iconName)
	{
		AndroidJavaClass cls = new AndroidJavaClass (g_strSdkPackageName);
		cls.CallStatic ("buyMonth", buyNum, isCanChange, autoPay, monthType, 
		                isShowElse, serviceNameIndex, iconName);
	}
}
