/*
 * Keeps the lobby's friend data in static lists and fields and fills them from three sources:
 * comma-separated channel strings passed to CallBack_Sdk, small JSON files under
 * GameSet.resFullPath keyed by the account openId, and PlayerPrefs keys keyed by the user id.
 * GetChannelFriend reloads the last saved channel string and replays it through CallBack_Sdk with
 * saving off. It also sets the flag that makes DownloadFriendHead ask DownloadPicture for
 * compressed pictures. DownloadFriendHead shows a placeholder, normalises the avatar url and
 * derives a cache file name from it. Clear resets the lists and the channel state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.UITool;
using LitJson;
using System.IO;
using Happy_BuYu.Lobby;
using DG.Tweening;

public class FriendManage
{
	private const  string TAG            = "FriendManage ";
	
	//所有文件夹的文件名
	public  const  string  dirName_FriendHead     = "FriendHead"; 			    // 好友头像文件夹

	public  static List<BYGameFriend> 	friendArr_ChannelGameFriend = new List<BYGameFriend> (); 	// 渠道的游戏好友列表
	public  static List<BYGameFriend> 	arr_NearbyPerson            = new List<BYGameFriend> (); 	// 附近的人列表
	public  static List<BYGameFriend> 	friendArr_BYGameFriend      = new List<BYGameFriend>(); 		// 游戏好友列表
	public  static List<BYGameFriend> 	friendArr_BlackFriend       = new List<BYGameFriend>(); 		// 黑名单好友列表
	public  static List<BYGameFriend> 	friendArr_ApplyFriend       = new List<BYGameFriend>(); 		// 申请好友列表
	public  static List<Friend>       	minerRank_FriendArr         = new List<Friend>(); 			// 好友挖矿排行榜的好友列表
	public  static List<int>            haveapplyInfo               = new List<int>();              // 已经申请过的好友列表
	public  static List<int>            haveCallInfo                = new List<int>();              // 已经召回过的好友列表

	/// <summary>
	/// Set to true only by a nearby-person reply (dataType 2), whatever its result; only Clear sets
	/// it back to false.
	/// </summary>
	public  static bool isCallBack     = false; 	// sdk回调结果
	
	/// 获取失败原因
	public  static string      str_GetNearError = string.Empty;			  

	public  static string inviteInfo;			// 邀请信息
	public  static string applyIDstr;           // 保存申请成功后申请的好友Iid
	public  static string callIDstr;            // 保存召回成功后召回的好友Iid

	public  static long saveTime;				// 保存申请好友ID的时间
	public  static long saveTime_Call;			// 保存召回好友ID的时间
	
	/// <summary>
	/// Filled by CallBack_Sdk when saving or by LoadChannelFriendInfo; the info string holds the
	/// raw entries joined with '|'.
	/// </summary>
	private static string time_SaveChannelFriendInfo; 	// 保存好友时间
	private static string info_SaveChannelFriendInfo; 	// 保存好友信息
	
	/// <summary>
	/// Set by GetChannelFriend once saved data is replayed; while true, DownloadFriendHead passes
	/// compression on to DownloadPicture, and only Clear resets it.
	/// </summary>
	private static bool isGetInfoFromChannel;	// 是否从渠道获得的头像信息,从渠道拿下来的是GameFriendPersonHeadTest

	///  调用SDK接口,获取rank 好友回调函数(针对Android)
	/// 这个方法要求返回String格式是一条一条的：“男，土豪1号，WXTest_1，dhdgfhjyuigu“
	public static void CallBack_Sdk(int result, string[] infoArr, bool isSave = true, int dataType = 1)
	{
        CPrint.printWarning (TAG + "CallBack_Sdk() 渠道好友信息,result=" + result + ",isSave=" + isSave + ",dataType=" + dataType);

		// dataType 1 fills the channel friend list and 2 fills the nearby list; any other value
		// parses the entries but stores none of them.
		if (dataType == 2)
		{
			isCallBack = true;
		}
		
		// A non-zero result or a null array leaves both lists as they were.
		if (result == 0 && infoArr != null)
		{
			// Only channel data is persisted, and the save is skipped when replaying from file, so
			// the file is not rewritten with the same data and a new time.
			if (isSave && dataType == 1)
			{
				time_SaveChannelFriendInfo = Sdk.Tools.GetTime_Local().ToString();
				info_SaveChannelFriendInfo = string.Empty;
				// Joins the entries with '|', e.g. ["a","b"] becomes "a|b"; GetChannelFriend
				// splits on the same character, so an entry containing '|' comes back as two
				// entries.
				for (int i = 0; i < infoArr.Length; i++)
				{
					info_SaveChannelFriendInfo += infoArr[i];
					
					if (i != infoArr.Length - 1)
					{
						info_SaveChannelFriendInfo += "|";
					}
				}
				SaveChannelFriendInfo ();
			}

			// The target list is emptied before refilling, so each reply replaces its contents
			// rather than adding to them; it is recreated if it was set to null.
			if (dataType == 1)
			{
				if (friendArr_ChannelGameFriend == null)
				{
					friendArr_ChannelGameFriend = new List<BYGameFriend> ();
				}
				else
				{
					friendArr_ChannelGameFriend.Clear ();
				}
			}
			else if (dataType == 2)
			{
				if (arr_NearbyPerson == null)
				{
					arr_NearbyPerson = new List<BYGameFriend> ();
				}
				else
				{
					arr_NearbyPerson.Clear ();
				}
			}

			for (int i = 0; i < infoArr.Length; i++) {
				string info = infoArr [i];
				// Expects sex, nickname, openId and head url separated by ASCII commas; entries
				// with fewer than four parts are skipped and extra parts are ignored.
				string[] parts = info.Split (',');
					
				if (parts.Length < 4)
				{
					continue;
				}

				BYGameFriend gameFriend = new BYGameFriend ();

				// Only the exact text 男 gives 0; anything else, including an empty part, gives 1.
				gameFriend.sex 			= parts[0] == "男" ? 0 : 1;
				gameFriend.nickName 	= parts[1]; 
				gameFriend.openId 			= parts[2];

				// An empty openId in channel data falls back to the current account's openId,
				// while nearby entries keep it empty.
				if (string.IsNullOrEmpty (gameFriend.openId) && dataType == 1) 
				{
					gameFriend.openId = BY_GlobalData.g_openId;
				}
					
				gameFriend.headIconUrl 	    = parts[3];

				if (dataType == 1)
				{
					friendArr_ChannelGameFriend.Add (gameFriend);
				}
				else if (dataType == 2)
				{
					arr_NearbyPerson.Add (gameFriend);
				}
			}
		}
	}

	/// 存储渠道好友信息
	private static void SaveChannelFriendInfo()
	{
		// Written as a two-element JSON array [time, joined info]; LoadChannelFriendInfo reads the
		// values back at index 0 and 1.
		List<object> jsonDataArr = JSON.MakeArray ();
		jsonDataArr.Add (time_SaveChannelFriendInfo);		// 存储时间
		jsonDataArr.Add (info_SaveChannelFriendInfo);		// 存储渠道获取的渠道好友信息
		
		string saveStr = JSON.ToJson (jsonDataArr);

		if (CPrint.isPrint)
		{
			CPrint.printString (TAG + "存储渠道好友信息=" + saveStr);
		}

		// Uses one file per account openId, so accounts on the same device keep separate channel
		// data.
		string path    = GameSet.resFullPath + "ChannelFriendInfo_" + BY_GlobalData.g_openId;
		Sdk.Tools.writeFileFromString (saveStr, path);
	}
	
	/// 读取渠道好友信息
	private static void LoadChannelFriendInfo()
	{
		string path = GameSet.resFullPath + "ChannelFriendInfo_" + BY_GlobalData.g_openId;
		
		// With no file, the static fields keep whatever they held before.
		if (!File.Exists (path))
		{
			if (CPrint.isPrint)
			{
				CPrint.printWarning (TAG + "1读取渠道好友信息失败,没有此文件");
			}
			
			return;
		}
		
		// Any exception from reading or parsing is logged only when printing is on and is
		// otherwise swallowed, leaving the fields unchanged or partly set.
		try
		{
			string infoJson = File.ReadAllText(path);
			
			if (!string.IsNullOrEmpty (infoJson))
			{
				JSONObject data  = JSON.Load(infoJson);
				time_SaveChannelFriendInfo = ((string)data[0]);
				info_SaveChannelFriendInfo = ((string)data[1]);
			}
			else
			{
				if (CPrint.isPrint)
				{
					CPrint.printWarning (TAG + "2读取渠道好友信息失败,数据为空");
				}
			}
		}
		catch (Exception ex)
		{
			if (CPrint.isPrint) 
			{
				CPrint.printException (ex);
			}
		}
	}


	/// 获取渠道好友: the channel (QQ/WeChat) game friends saved on this device for this account
	public static void GetChannelFriend()
	{
		// Guest accounts load nothing.
		if (BY_GlobalData.IsGuest ())
		{
			return;
		}
		LoadChannelFriendInfo ();
		// Replays the saved entries through CallBack_Sdk as a successful channel reply (result 0,
		// dataType 1) with saving turned off.
		if (!string.IsNullOrEmpty (info_SaveChannelFriendInfo))
		{
			isGetInfoFromChannel = true;
			CallBack_Sdk (0, info_SaveChannelFriendInfo.Split ('|'), false, 1);
		}
	}

	/// 下载玩家头像
	public static void DownloadFriendHead_Alpha(string url, string fileName, UITexture uiTex)
	{
		// Same as DownloadFriendHead, with a fade-in and no callback.
		DownloadFriendHead (url, fileName, uiTex, null, true);
	}

    /// 下载玩家头像
    public static void DownloadFriendHead(string url, string fileName, UITexture uiTex, Callback<string, byte[]> callBack = null, bool isAlpha = false)
    {
        // Starts a 0.5 s fade from 0 to 1, adding a TweenAlpha if none exists; the fade restarts
        // even when the url later turns out to be empty.
        if (isAlpha)
        {
            TweenAlpha ta = uiTex.GetComponent<TweenAlpha> ();

            if (ta == null)
            {
                ta = uiTex.gameObject.AddComponent<TweenAlpha> ();
            }

            uiTex.alpha = 0f;
            ta.from = 0f;
            ta.to = 1f;
            ta.duration = 0.5f;
            ta.enabled = true;
            ta.ResetToBeginning ();
        }

		// The placeholder is set first, so it stays visible when the url is empty or unusable, and
		// until a download replaces it.
		uiTex.mainTexture = (Texture)AssetUtil.GetAsset(AssetPathType.Texture, "Common/texture/by_mail_head", true);
		
		if (string.IsNullOrEmpty (url))
		{
			return;
		}
		else
		{
			if (CPrint.isPrint)
			{
				Debug.LogWarning (TAG + "DownloadFriendHead() 开始 1url=" + url);
			}
		}

		// A url with no '/' cannot be split into a size and a name, so only the placeholder
		// remains.
		int pos = url.LastIndexOf( "/" );
		if ( pos < 0 )
			return;

		try
		{
			// Urls ending in /small or .png keep their ending. Otherwise the last segment is read
			// as a width and replaced: '.../abc/96' keeps '/96', and '.../abc/40' becomes
			// '.../abc/100'.
			if (url.EndsWith ("/small"))
			{

			}
			else if (!url.EndsWith (".png"))
			{
				// 取得url最后一个/位置
				string strTemp 	= url.Substring( pos + 1, url.Length - pos - 1);

				int widthSmall 	= Convert.ToInt32(strTemp);

				if (widthSmall == 96) {
					url = url.Substring (0, pos) + "/96";
				} else {
					url = url.Substring (0, pos) + "/100";
				}
			}
		}
		catch (Exception)
		{
			// A last segment that is not a number makes Convert.ToInt32 throw, and '/96' is
			// appended instead, e.g. '.../abc/xyz' becomes '.../abc/xyz/96'.
			url += "/96";
		}

        // When no name is given, the segment before the last '/' becomes the name: '.../abc/100'
        // gives 'abc', and '.../abc/xyz/96' gives 'xyz'.
        if (string.IsNullOrEmpty (fileName))
        {
            pos = url.LastIndexOf("/");

            int posHead 		= url.Substring (0, pos).LastIndexOf ("/");
            fileName       		= url.Substring (posHead + 1, pos - posHead - 1);
        }
		
		if (CPrint.isPrint)
		{
			Debug.LogWarning (TAG + "DownloadFriendHead() 2fileName=" + fileName + ",2url=" + url);
		}

		// An empty derived name, as with '...//96', ends the call with only the placeholder shown.
		if (string.IsNullOrEmpty( fileName ))
        	return;
		
		// Cached as resFullPath + FriendHead/<name>.png, so urls that yield the same name share
		// one file.
		string path             = GameSet.resFullPath + dirName_FriendHead + "/" + fileName + ".png";

		bool isNeedCompress = false;

		if (isGetInfoFromChannel)
		{
			isNeedCompress = true;
		}
		
		DownloadPicture.DownloadPic(url, path, isNeedCompress, uiTex, callBack, false);
	}
	
	/// <summary>
	/// Replaces the lists with new ones instead of clearing them, so code still holding an old list
	/// keeps its old contents. The applied and recalled id lists, the invite text and the saved
	/// times are left untouched. The lobby top head texture is reset only when that panel and its
	/// texture exist.
	/// </summary>
	public static void Clear()
	{
		friendArr_ChannelGameFriend = new List<BYGameFriend>();
        arr_NearbyPerson            = new List<BYGameFriend>();
		friendArr_BYGameFriend	    = new List<BYGameFriend>();
		friendArr_BlackFriend	    = new List<BYGameFriend>();
		friendArr_ApplyFriend	    = new List<BYGameFriend>();
		minerRank_FriendArr			= new List<Friend>();

		time_SaveChannelFriendInfo  = null;
		info_SaveChannelFriendInfo  = null;
		
		isCallBack			        = false;
		isGetInfoFromChannel		= false;

		UI_Lb_Top top = UI_Lb_Top.self;

		if ( top == null )
			return;

		if ( top.tex_RoleHead == null )
			return;

		top.tex_RoleHead.mainTexture = (Texture)AssetUtil.GetAsset(AssetPathType.Texture, "Textures-GUI/by_lobby_head_", true);
	}

	/// 通过好友关系类型获取好友列表
	public static List<BYGameFriend> GetFriendListByType(BYGameFriend.BYGameFriendType type)
	{
		// Returns a new list on each call, in stored order and empty when nothing matches; the
		// shared list is not changed.
		List<BYGameFriend> friendList = new List<BYGameFriend> ();
		
		for (int i = 0; i < friendArr_BYGameFriend.Count; i++)
		{
			if (friendArr_BYGameFriend [i].friendType == type)
			{
				friendList.Add (friendArr_BYGameFriend [i]);
			}
		}
		
		return friendList;
	}

	/// 更新排行榜好友数据
	public static void UpdateFriendData(List<Friend> friendRankData)
	{
		if (friendRankData == null)
		{
			return;
		}

		// Adds each entry through AddRankFriend, so a null list does nothing and repeated userIDs
		// are dropped.
		for (int i = 0; i < friendRankData.Count; ++i)
		{
			AddRankFriend(friendRankData[i]);
		}
	}

	/// 插入排行榜数据
	public static void AddRankFriend(Friend friend)
	{
		if (friend == null)
		{
			return;
		}

		// A linear scan by userID: the first friend stored for an id is kept, and later ones with
		// the same id are ignored, not merged.
		bool isHave = false;
		for (int i = 0; i < minerRank_FriendArr.Count; ++i)
		{
			if (minerRank_FriendArr[i].userID == friend.userID)
			{
				isHave = true;
				break;
			}
		}

		if (!isHave)
		{
			minerRank_FriendArr.Add(friend);
		}
	}

	/// 获得某个好友信息
	public static Friend GetRankFriendById(int friendId)
	{
		// Returns the first match, or null when the id is not in the ranking list.
		for (int i = 0; i < minerRank_FriendArr.Count; ++i)
		{
			if (minerRank_FriendArr[i].userID == friendId)
			{
				return minerRank_FriendArr[i];
			}
		}

		return null;
	}

	/// 存储后台配置的邀请信息，字符串拼接
	public static void SaveInviteInfo(string inforStr)
	{
		// Stored as a one-element JSON array; LoadInviteInfo reads index 0 back into inviteInfo.
		List<object> jsonDataArr = JSON.MakeArray ();
		jsonDataArr.Add (inforStr);		// 存储EInviteTitle + "|" + EInviteContext + "|" + EInviteReward

		string saveStr = JSON.ToJson (jsonDataArr);

		if (CPrint.isPrint)
		{
			CPrint.printString (TAG + "存储邀请信息=" + saveStr);
		}

		// Keyed by openId, while the applied-id prefs are keyed by the user id.
		string path    = GameSet.resFullPath + "InviteFriendInfo_" + BY_GlobalData.g_openId;
		Sdk.Tools.writeFileFromString (saveStr, path);
	}
	
	/// 读取邀请信息
	public static void LoadInviteInfo()
	{
		string path = GameSet.resFullPath + "InviteFriendInfo_" + BY_GlobalData.g_openId;
		
		// With no file, or with an empty or unreadable one, inviteInfo keeps its previous value.
		if (!File.Exists (path))
		{
			if (CPrint.isPrint)
			{
				CPrint.printWarning (TAG + "1读取邀请信息失败,没有此文件");
			}
			
			return;
		}
		
		try
		{
			string infoJson = File.ReadAllText(path);
			
			if (!string.IsNullOrEmpty (infoJson))
			{
				JSONObject data  = JSON.Load(infoJson);
				inviteInfo       = ((string)data[0]);
			}
			else
			{
				if (CPrint.isPrint)
				{
					CPrint.printWarning (TAG + "2读取邀请信息失败,数据为空");
				}
			}
		}
		catch (Exception ex)
		{
			if (CPrint.isPrint) 
			{
				CPrint.printException (ex);
			}
		}
	}

	/// 存储保存的申请成功后的好友id
	public static void SavePrefsData_HaveAppList(long time , string str_list)	
	{
		// Stores the list as given and the time as its decimal text; PlayerPrefs.Save writes both
		// to disk straight away.
		PlayerPrefs.SetString ("saveAppltList_" + BY_GlobalData.m_iUserId , str_list);
		PlayerPrefs.SetString ("saveAppltTime_" + BY_GlobalData.m_iUserId , "" + time);
		PlayerPrefs.Save ();
	}
	
	/// 读取保存的申请成功后的好友id
	public static void LoadPrefsData_HaveApplyInfo()	
	{
		string str_Data = PlayerPrefs.GetString ("saveAppltList_" + BY_GlobalData.m_iUserId, "");
		string str_time = PlayerPrefs.GetString ("saveAppltTime_" + BY_GlobalData.m_iUserId, "");

		if (CPrint.isPrint)
		{
			Debug.Log (TAG + "LoadPrefsData_HaveApplyInfo() str_Data=" + str_Data + ",userId=" + BY_GlobalData.m_iUserId);
		}
		
		// long.Parse throws on text that is not a number, and nothing here catches it.
		if (string.IsNullOrEmpty (str_time))
		{
			saveTime = 0;
		}
		else
		{
			saveTime = long.Parse (str_time);
		}
		
		if (string.IsNullOrEmpty(str_Data))
		{
			applyIDstr = string.Empty;
		}
		else
		{
			applyIDstr = str_Data;
			// Ids are separated by '|', e.g. '12|34|' gives 12 and 34 with the empty piece
			// skipped; they are appended to whatever haveapplyInfo already holds.
			string[] parts = str_Data.Split ('|');

			for (int i = 0; i < parts.Length; i++)
			{
				if (!string.IsNullOrEmpty(parts[i]))
				{
					int id = int.Parse(parts[i]);
					haveapplyInfo.Add (id);
				}
			}
		}
	}

	/// 存储已经召回的好友信息
	public static void SavePrefsData_HaveCallList(string inforStr)
	{
		// Despite the Prefs in its name, this writes a one-element JSON array to a file for each
		// openId.
		List<object> jsonDataArr = JSON.MakeArray ();
		jsonDataArr.Add (inforStr);		// 存储已经召回的好友id信息

		string saveStr = JSON.ToJson (jsonDataArr);

		if (CPrint.isPrint)
		{
			CPrint.printString (TAG + "存储召回信息=" + saveStr);
		}

		string path    = GameSet.resFullPath + "CallBackFriendInfo_" + BY_GlobalData.g_openId;
		Sdk.Tools.writeFileFromString (saveStr, path);
	}

	/// 读取已经召回的好友信息
	public static void LoadPrefsData_HaveCallInfo()	
	{
		// Only callIDstr is set here; haveCallInfo is not filled.
		string path = GameSet.resFullPath + "CallBackFriendInfo_" + BY_GlobalData.g_openId;
		
		if (!File.Exists (path))
		{
			if (CPrint.isPrint)
			{
				CPrint.printWarning (TAG + "1读取召回信息失败,没有此文件");
			}
			
			return;
		}
		
		try
		{
			string infoJson = File.ReadAllText(path);
			
			if (!string.IsNullOrEmpty (infoJson))
			{
				JSONObject data  = JSON.Load(infoJson);
				callIDstr        = ((string)data[0]);
			}
			else
			{
				if (CPrint.isPrint)
				{
					CPrint.printWarning (TAG + "2读取召回信息失败,数据为空");
				}
			}
		}
		catch (Exception ex)
		{
			if (CPrint.isPrint) 
			{
				CPrint.printException (ex);
			}
		}
	}
}

/// 游戏好友
public class BYGameFriend : Friend
{
	private const string TAG = "BYGameFriend ";
	
	/// <summary>
	/// The values are set explicitly and do not follow declaration order: Type_Apply is 0 and
	/// Type_No is -1.
	/// </summary>
	public enum BYGameFriendType
	{
		Type_No 	= -1,
		Type_Friend = 1,
		Type_Blacklist = 2,
        Type_Apply = 0,
        Type_Recommend = 3,
        Type_Npc = 4,
	}
	
	public int  	lv_vip;
	public long 	time_OnlineTime;					// 上次在线的时间戳，bigint类型
	public string 	message;							// 发送请求好友的验证信息
	public BYGameFriendType friendType;
	public long  centerTime;
    public int platform;
    public int  qqMemberType;
	/// 打印自身信息
	public void Print ()
	{
		// Builds one line from the inherited and the own fields and passes it to
		// CPrint.printString.
		CPrint.printString (TAG + "userID = " + this.userID + 
			",nickName = " + this.nickName +
			",sex = " + this.sex +
			",headiconurl = " + this.headIconUrl + 
			",lv_vip = " + this.lv_vip + 
			",lv = " + this.lv +
			",time = " + this.time_OnlineTime +
            "friendType = " + this.friendType + 
            ",message = " + this.message +
            ",openId = " + this.openId +
            ",centerTime = " + this.centerTime +
            ",platform = " + this.platform +
            ",qqMemberType = " + this.qqMemberType);
	}
}

/// 好友
public class Friend
{
	private const string TAG = "Friend ";
	public int  	userID;
	public int  	lv;							// 玩家等级
	public int  	sex;        				// 性别
	public string 	nickName;					// 昵称
	public string 	openId;						// openId
	public string 	headIconUrl;				// 玩家头像url
    public int 		totalExpAq;					// 玩家捕捞渔力值
    public int      money;                      // 渠道有的石头
    public int      fishCoin;                   // 渠道有的贝壳

    public UITexture uiTex_Head; 				// 头像UI
}
