/*
 * Passes sharing and group-management requests from the game to a static Java class on Android,
 * one method per request, and builds the invite link used for sharing. Each WG method logs a
 * warning when CPrint.isPrint is set, loads the same Java class through AndroidJavaClass and calls
 * its static method of the same name. These calls return nothing; TencentSdkHelper.CallBack_Sdk
 * has cases with matching names that handle the results.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu;
using DG.Tweening;
using Happy_BuYu.Lobby;

public class QQModule
{
    private const string TAG = "QQModule ";
    /// <summary>
    /// Java class loaded by each WG method in this class.
    /// </summary>
    private const string name_AndroidJavaClass = "com.example.wegame.QQModule";

	public static string GetShareUrl(string ADTAG)
	{
		string from = "androidqq";
		string originuin = BY_GlobalData.g_openId;
		// The player's openid from BY_GlobalData.g_openId becomes originuin and the caller's ADTAG
		// goes last, so ADTAG "x" makes the link end in "&ADTAG=x".
		string shareURL = "http://gamecenter.qq.com/gcjump?appid=YOUR_QQ_APP_ID&pf=invite&from=" + from + "&plat=qq" 
			+ "&originuin=" + originuin + "&ADTAG="+ ADTAG;
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule QQ分享的url=" + shareURL);
		}
		return shareURL;
	}

    /**
	 * 分享游戏内发文本请求
	 * 
	 * @friendOpenId [IN] QQ好友的openID
	 * @summary    [IN] 推广文案
	 */
	public static void WGSendToQQGameFriend(int act, string friendOpenId, string title, 
	                                        string summary, string targetUrl,  
	                                        string imgNetUrl, string previewText, string gameTag)
	{
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule WGSendToQQGameFriend() 后端分享");
		}
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		// CallStatic finds the Java method by its name and by the types of the arguments passed,
		// so the order and types here must match the Java side.
		cls.CallStatic("WGSendToQQGameFriend", act, friendOpenId, title, 
		               summary, targetUrl, imgNetUrl, previewText, gameTag);
	}
	
	/**
	 * 分享结构化消息给QQ好友接口
	 * 
	 * @act [IN] 分享类型
	 * @title [IN] 分享标题
	 * @desc [IN] 分享描述
	 * @url  [IN] H5链接
	 * @imgNetUrl [IN] 图片地址
	 */
	public static void WGSendToQQ(int act, string title, string desc, string url,
		                          string imgNetUrl, int imgUrlLen, byte[] imgData = null)
	{
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule WGSendToQQ() 结构化消息分享");
		}
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		cls.CallStatic("WGSendToQQ", act, title, desc, url, imgNetUrl, imgUrlLen);
	}

	/**
	 * 分享大图给QQ好友接口
	 * 
	 * @act [IN] 分享类型
	 * @imgLocalUrl [IN] 分享的图片路径
	 */
	public static void WGSendToQQWithPhoto(int act, string imgLocalUrl, byte[] imgData = null)
	{
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule WGSendToQQWithPhoto() 大图消息分享");
		}
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		cls.CallStatic("WGSendToQQWithPhoto", act, imgLocalUrl);
	}
	
	/**
	 * SDK提供函数，用于游戏绑定QQ群
	 * 
	 * @cUnionid [IN] 公会id
	 * @cUnion_name [IN] 群名称
	 * @openid   [IN] 玩家openid
	 */
	public static void WGBindQQGroup(string cUnionid, string cUnion_name, string openid)
	{
		// sigTime is fixed at "0" and goes both into the hashed key and to Java, so the two values
		// stay the same.
		string sigTime = "0";
		string open_id = openid;
		string clientuicode = cUnionid;
		
		// The key string joins openid, app id, app key, union id and sigTime with underscores. For
		// example, openid "A" and union "7" give a string that starts with "A_" and ends with
		// "_7_0". Sdk.Tools.StrToMD5 then hashes it.
		string keyStr = open_id + "_" + "YOUR_QQ_APP_ID" + "_" + "YOUR_QQ_APP_KEY" + "_" + clientuicode + "_" + sigTime;
		
		string md5 = Sdk.Tools.StrToMD5(keyStr);
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule 绑定QQ群,公会ID=" + clientuicode + ",公会名称=" + cUnion_name);
		}
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		// Java receives only the MD5 hash, not the key string.
		cls.CallStatic("WGBindQQGroup", cUnionid, cUnion_name, sigTime, md5);
	}

	/**
	 * SDK提供函数，用于游戏查询QQ群绑定信息
	 * 
	 * @unionid  [IN] 公会id
	 */
	public static void WGQueryQQGroupInfo(string unionid)
	{
		// 时间戳，允许值为Demo平台生成的sigTime，或者为0
		string sigTime = "0";
		
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule 查询公会绑定的群的信息群,公会ID=" + unionid);
		}
		
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		cls.CallStatic("WGQueryQQGroupInfo", unionid, sigTime);
	}
	
	/*
	 * SDK提供函数，用于查询QQ群加群时的GroupKey
	 * 
	 * @cGroupOpenid  [IN] 群的openID
	 */
	public static void WGQueryQQGroupKey(string cGroupOpenid)
	{
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule 查询公会绑定群加群时的GroupKey的信息,群openID=" + cGroupOpenid);
		}
		
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		// The group key is not returned to the caller; CallBack_Sdk handles only the error case
		// under this name.
		cls.CallStatic("WGQueryQQGroupKey", cGroupOpenid);
	}
	
	/**
	 * SDK提供函数，用于游戏内加入QQ群
	 * 
	 * @cQQGroupKey  [IN] 加群用的GroupKey
	 */
	public static void WGJoinQQGroup(string cQQGroupKey)
	{
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule 游戏内加群,cQQGroupKey=" + cQQGroupKey);
		}
		
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		cls.CallStatic("WGJoinQQGroup", cQQGroupKey);
	}

	/**
	 * SDK提供函数，用于游戏解绑QQ群
	 * 
	 * @cGroupOpenid [IN] 群的openID
	 * @cUnionid [IN]  公会的id
	 */
	public static void WGUnbindQQGroup(string cGroupOpenid, string cUnionid)
	{
		if (CPrint.isPrint)
		{
			Debug.LogWarning("QQModule 解绑公会当前绑定的QQ群,公会绑定的群的群openid=" + cGroupOpenid + ",公会ID=" + cUnionid);
		}
		AndroidJavaClass cls = new AndroidJavaClass(name_AndroidJavaClass);
		cls.CallStatic("WGUnbindQQGroup", cGroupOpenid, cUnionid);
	}


	public static void OpenBuluo()
	{
		// This member goes through MsdkBaseModule with the URL stored in BY_GlobalData.buluoURL,
		// not through the Java class above.
		MsdkBaseModule.WGOpenUrl(BY_GlobalData.buluoURL, 0);
	}
}
