/*
 * Runs the aquarium mode: entering it from the lobby, building its scene and UI, and tearing it
 * all down on exit. OpenAQ_Game hands OpenAQ_GameNew to the loading screen, which records whether
 * a friend's aquarium is visited and creates or reactivates the main prefab. Awake stores the
 * static self and starts Init, which hides lobby panels, calls AQ_Load.Load, opens the aquarium
 * windows and sends the first requests. closeAQ_Game reverses this: it copies coins and tank
 * timers back into lobby state, picks the next feed or sickness reminder, destroys the prefab and
 * windows, and restores the lobby panels.
 */
using PokerCommon.Net;
using Sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using DG.Tweening;
using PokerCommon.Music;
using PokerCommon.Util;
using UnityEngine;

public class AQ_GameMain : MonoBehaviour
{
	private const string TAG = "AQ_GameMain ";
	/// <summary>
	/// Stays true after the first Init, so AssetBundleManager.Init runs at most once per process
	/// even when the aquarium is entered several times.
	/// </summary>
	public static bool isLoadVersion = false;
    public Camera CameraFish;
	public RaycastHit CameraFish_hit;
	public Ray CameraFish_ray;
    public GameObject bgContain;
    public GameObject fishContain;
	
	public static GameObject AQ_GameMainObj;
	
	public static int screenW;
	public static int screenH;
	public BY_FishAnimManage fishAnimManage;
	public static bool isFriendAq = false;
	public List<GameObject> rememberList = new List<GameObject>();
	public string[] excludeArr = new string[]{
		"UI_Lb_Top"
	};
	/// <summary>
	/// Restore reactivates every object in this list when the aquarium closes.
	/// </summary>
	public List<GameObject> rememberTopList = new List<GameObject>();
	
	/// <summary>
	/// Set in Awake; AQ_Load.Load and DownloadAssetBundle both read it, so neither may run before
	/// Awake.
	/// </summary>
	public static AQ_GameMain self = null;
	void Awake()
	{
		self = this;
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		if (isLoadVersion == false) 
		{
			isLoadVersion = true;
			// Waits for the asset bundle manager before any aquarium asset is loaded below. The
			// wait sits outside the try block because C# forbids yield return inside a try that
			// has a catch clause.
			yield return ResourceManager.Instance().StartCoroutine(AssetBundleManager.Init());
		}
		LoginGameOpenUI.isForbidClick = true;
		AQ_Storage.isSendGetStorageFish = false;
		AQ_Aquarium.helpFriendCount = 0;
		
		// Any exception is only logged and every later step is skipped, so the aquarium can open
		// with part of its UI or requests missing.
		try {
			
        	if(MyRoot.self != null)
	        {
	            MyRoot.self.camera_Lb_Bg.enabled = false;
	        }
	        if (UI_RankingPanel.self != null)
	        {
	            UI_RankingPanel.self.gameObject.SetActive(false);
	        }
	        if (UI_Lb_Bottom.self != null)
	        {
	            UI_Lb_Bottom.self.gameObject.SetActive(false);
	        }
	        if (UI_Lb_Bottom2.self != null)
	        {
	            UI_Lb_Bottom2.self.gameObject.SetActive(false);
	        }
	        if (UI_Lb_Top2.self != null)
	        {
	            UI_Lb_Top2.self.gameObject.SetActive(false);
	        }
	        if (UI_ModeSelect.self != null)
	        {
	            UI_ModeSelect.self.gameObject.SetActive(false);
	        }
			if (UI_Lb_Top.self != null)
	        {
	            UI_Lb_Top.self.gameObject.SetActive(false);
	        }
	        if (UI_Lb_Right.self != null)
	        {
	            UI_Lb_Right.self.gameObject.SetActive(false);
	        }
	        if (UI_LbBg.self != null)
	        {
	            UI_LbBg.self.gameObject.SetActive(false);
	        }
			if (UI_RunningPackLlight.self != null)
	        {
	            UI_RunningPackLlight.self.gameObject.SetActive(false);
	        }
	
	        MusicManage.PlayMusicByNum("bg_szx", -1);
	        ResourceManager.Instance();
	        PoolManager.Instance(); // 初始化PoolManager
	        
	        // Needs self, fishContain and bgContain to be ready, and creates the fish manager used
	        // on the next line.
	        AQ_Load.Load();
	        AQ_FishManager.self.LoadFishBodys();

	        AQ_ShopData.FilterShopCof();
	        UIManager.OpenUI(UI_Id.UIId_AQ_Top, null);
	        UIManager.OpenUI(UI_Id.UIId_AQ_Right, null);
	        UIManager.OpenUI(UI_Id.UIId_AQ_Bottom, null);
	        UIManager.OpenUI(UI_Id.UIId_AQ_Friend, null);
	        UIManager.OpenUI(UI_Id.UIId_AQ_FishTopUi, null);
	        UIManager.OpenUI(UI_Id.UIId_AQ_FishGuideUI, null);
	        UIManager.OpenUI(UI_Id.UIId_AQ_HelperUI, null);
			
	        if(UI_Lb_Right.self != null){
	            UI_Lb_Right.self.btn_GetAlms.gameObject.SetActive(false);
	        }
	        
			UI_Loading.SetProgress(0.2f);
			GoodsNetSender.SendGetGoodsDataByType(new int[]{1});

			// The friend's data comes from AQ_Friend.sendFriend, which OpenAQ_GameNew sets before
			// the prefab is created.
			if(isFriendAq){
				AQ_Friend.SendGetFriendInfo(AQ_Friend.sendFriend.userID);
				AQ_Friend.SendGetFriendFunitures(AQ_Friend.sendFriend.userID);
				AQ_Aquarium.SendGetItems();
			}else{
				AQ_Aquarium.SendGetInfo();
			}

		}catch(Exception e){
			Debug.LogError("aq main Init e = "+e.Message);
		}
    }
	
	/// <summary>
	/// Starts a fresh AQ_Aquarium seeded with the player's coin count, ends the night effect and
	/// closes the loading screen at full progress.
	/// </summary>
	public static void EnterFriendAquaium()
	{
		CPrint.printError("AQ_GameMain 333333");
		UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_Aquarium;
		AQ_Aquarium.aquarium = new AQ_Aquarium();
		
		BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
        AQ_Aquarium.aquarium.fishCoin = play.fishCoin;
		
		AQ_Friend.NightEffectFinished();

		AQ_FishGuideUI.self.closeNightEffet();

		UIManager.HideUI(UI_Id.UIId_ShowEnterAquariumUI);
		UI_Loading.SetProgress(1f);
		UI_Loading.HideLoading();
	}
	
	public static void OpenAQ_Game(BYGameFriend sendFriend)
	{
		UI_Loading.Init(OpenAQ_GameNew, sendFriend);
	}
	
	/// <summary>
	/// A null argument opens the player's own aquarium; an argument that is not a BYGameFriend is
	/// logged and treated the same way, because param stays null.
	/// </summary>
	public static void OpenAQ_GameNew(object para)
	{
		BYGameFriend param = null;
		if(para != null)
		{
			try{
				param = (BYGameFriend)para;
			}catch(Exception e)
			{
				Debug.LogError("AQ_GameMain  e:"+e);
			}
		}
		UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_Aquarium;
		if(param != null){
			isFriendAq = true;
			AQ_Friend.sendFriend = param;
		}else{
			isFriendAq = false;
		}
		// After closeAQ_Game destroys the object, Unity's overloaded equality makes it compare
		// equal to null, so the prefab is instantiated again.
		if(AQ_GameMainObj == null)
		{
			string aqui = "BY/SGamePrefab/Aquarium/AQ_MainUI";
        	AQ_GameMainObj = Tools.makeInstance(aqui, null, Vector3.zero, Quaternion.identity, Vector3.one);
		}else{
			AQ_GameMainObj.SetActive(true);
		}
        
	}

	public static void closeAQ_Game()
	{
		UI_ShowSpecialInfo.aq_fishTankList.Clear();
		AQ_Aquarium.feedTimeList.Clear();
		AQ_Aquarium.illTimeList.Clear();

		if(AQ_Aquarium.aquarium != null){
			CHeart.StartSendHeart(0);
			BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
	        play.fishCoin = AQ_Aquarium.aquarium.fishCoin;
	
	        // Server times are in milliseconds, so the stay is sent in whole seconds, for example
	        // 95,500 ms becomes 95.
	        long duTime = BY_GlobalData.GetServerTime() - AQ_Aquarium.aquarium.enterTime;
	        AQ_Aquarium.SendExitAquarium((int)(duTime / 1000));
	
			// State 2 takes precedence over 1, and 0 is used when neither exists.
			if(AQ_Aquarium.aquarium.HasStateFish(2))
			{
				UI_ModeSelect.SetAQ_FishState(2);
			}
			else if(AQ_Aquarium.aquarium.HasStateFish(1))
			{
				UI_ModeSelect.SetAQ_FishState(1);
			}
			else
			{
				UI_ModeSelect.SetAQ_FishState(0);
			}

			for (int i = 0; i < AQ_Aquarium.aquarium.fishTankList.Count; i++) {
				UI_ShowSpecialInfo.aq_fishTankList.Add(AQ_Aquarium.aquarium.fishTankList[i]);
				AQ_Aquarium.feedTimeList.Add(AQ_Aquarium.aquarium.fishTankList[i].nextProduceTime);
				AQ_Aquarium.illTimeList.Add(AQ_Aquarium.aquarium.fishTankList[i].nextSickTime);
			}
		}else{
			UI_ModeSelect.SetAQ_FishState(0);
		}

		if(AQ_Aquarium.feedTimeList.Count > 0){
			// Each list is sorted on its own, so index i holds the i-th earliest time of that kind
			// and not the times of one tank.
			AQ_Aquarium.feedTimeList.Sort((long a, long b) =>
			{
			    return a.CompareTo(b);
			});
			AQ_Aquarium.illTimeList.Sort((long a, long b) =>
			{
			    return a.CompareTo(b);
			});
			
			long fTime = AQ_Aquarium.feedTimeList[0];
			long iTime = AQ_Aquarium.illTimeList[0];
			for (int i = 0; i < AQ_Aquarium.feedTimeList.Count; i++) 
			{
				// 21600000 ms is six hours. Sickness is checked before feeding at each index. A
				// time inside the window clamps the reminder to six hours from now. Since both
				// lists are ascending, only the first entries can fall inside the window.
				if(AQ_Aquarium.illTimeList[i] <= BY_GlobalData.GetServerTime() + 21600000)
				{
					BY_GlobalData.nextillTime = BY_GlobalData.GetServerTime() + 21600000;
					break;
				}else if(AQ_Aquarium.feedTimeList[i] <= BY_GlobalData.GetServerTime() + 21600000)
				{
					BY_GlobalData.nextfeedTime = BY_GlobalData.GetServerTime() + 21600000;
					break;
				}
			}
			// When nothing falls inside the window, the earlier of the two earliest times is used,
			// and a tie goes to sickness; for example, fTime 5000 and iTime 8000 set nextfeedTime
			// to 5000.
			if(BY_GlobalData.nextillTime == 0 && BY_GlobalData.nextfeedTime == 0)
			{
				if(fTime < iTime)
				{
					BY_GlobalData.nextfeedTime = fTime;
				}else
				{
					BY_GlobalData.nextillTime = iTime;
				}
			}

			NotifyLocal.SetPushToServiceByFunction();
		}
		
		if (AQ_GameMainObj != null) 
		{
			UnityEngine.Object.Destroy(AQ_GameMainObj);
		}
		
		MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_BgMusic);
		
        if (UI_LbBg.self != null)
        {
            UI_LbBg.self.gameObject.SetActive(true);
        }
		// Runs while AQ_Aquarium.aquarium still exists; the aquarium itself is cleared next and
		// set to null only at the end.
		AQ_Load.Clear();
		if (AQ_Aquarium.aquarium != null)
		{
        	AQ_Aquarium.aquarium.clear();
		}
		if(self != null)
		{
			self.Restore();
		}
		AQ_FishGuideUI.waitGuideList.Clear();
		
		if (UI_RunningPackLlight.self != null)
        {
            UI_RunningPackLlight.self.gameObject.SetActive(true);
        }
        LoginGameOpenUI.isForbidClick = false;
        MusicManage.PlayMusicByNum("by_bg", -1);
        if(AQ_FishMono.helpUIFishMono != null)
        {
        	AQ_FishMono.helpUIFishMono.CancelInvoke("OpenHelperUI");
        }
        UIManager.DestroyUI(UI_Id.UIId_AQ_Top);
        UIManager.DestroyUI(UI_Id.UIId_AQ_Right);
        UIManager.DestroyUI(UI_Id.UIId_AQ_Bottom);
        UIManager.DestroyUI(UI_Id.UIId_AQ_Friend);
        UIManager.DestroyUI(UI_Id.UIId_AQ_FishTopUi);
        UIManager.DestroyUI(UI_Id.UIId_AQ_FishGuideUI);
        UIManager.DestroyUI(UI_Id.UIId_AQ_HelperUI);
		// From here on, Update stops ticking the tank.
		AQ_Aquarium.aquarium = null;
		UI_Loading.HideLoading();
	}
	
	void Update()
	{
		// The tank is ticked only between entering and closing the aquarium.
		if(AQ_Aquarium.aquarium != null)
		{
			AQ_Tank.self.Update();
		}
	}

	/// <summary>
	/// Re-enables the lobby camera and the lobby panels that Init hid.
	/// </summary>
	public void Restore()
	{
		MyRoot.self.camera_Lb_Bg.enabled = true;
		if(UI_RankingPanel.self != null)
		{
			UI_RankingPanel.self.SetUIShowAndDelayEnabledAnim();
		}
		if (UI_Lb_Bottom.self != null)
        {
			UI_Lb_Bottom.self.gameObject.SetActive(true);
        }
		
		if (UI_ModeSelect.self != null)
		{
			UI_ModeSelect.self.gameObject.SetActive(true);
		}
		
		for (int i = 0; i < rememberTopList.Count; i++)
		{
			rememberTopList[i].SetActive(true);
		}
		if (UI_Lb_Top.self != null)
		{
			UI_Lb_Top.self.gameObject.SetActive(true);
		}
		if (UI_Lb_Right.self != null)
		{
			UI_Lb_Right.self.gameObject.SetActive(true);
		}
	}

	public static void DownloadAssetBundle(string url, AQ_Funiture funiture)
	{
		self.StartCoroutine(self.StartDownloadAssetBundle(url, funiture));
	}
	
	/// <summary>
	/// On a download error nothing is done, so the furniture object is never initialized.
	/// </summary>
	IEnumerator StartDownloadAssetBundle(string url, AQ_Funiture funiture)
	{
		url = Tools.HttpToHttps(url);
		WWW www = new WWW(url);
		yield return www;
		
		if(string.IsNullOrEmpty(www.error))  
		{
			AssetBundle bundle = www.assetBundle;
			funiture.InitObj(bundle.mainAsset as GameObject);
		}
	}
}
