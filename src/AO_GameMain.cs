/*
 * Runs one stage of this fishing game mode and owns its per-frame simulation. OpenAO_Game shows a
 * loading screen, whose callback creates or reactivates the stage prefab, hides MyRoot and the
 * entry alert, deducts the stage cost through AO_Param.ChangeTiLi and resets the win and fail
 * counters. After a short load ramp, Update moves each living fish, tests it against active
 * bullets that have no live lock target, and then resolves locked bullets in a second pass. Gun HP
 * and anger are kept here and pushed to AO_BottomUI. ExitAO_Game destroys the prefab and Clear
 * nulls the static singletons before the next session.
 */
using UnityEngine;
using System.Collections.Generic;

using Happy_BuYu.Miner;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using DG.Tweening;

using PokerCommon.Music;
using Sdk;


public class AO_GameMain : MonoBehaviour {
	private const string TAG = "AO_GameMain ";

	/// <summary>
	/// Set in Awake and nulled by Clear; other classes reach this component through it.
	/// </summary>
	public static AO_GameMain self; 

	public Camera CameraFish;
	public Camera CameraGunBullet;

	public Animation CameraBackGround_anim;
	public TwirlEffect CameraBackGround_twirlEffect;



	public GameObject gunContain;
	public GameObject fishContain;
	public GameObject bulletContain;
	public GameObject bgContain;
	[HideInInspector]
	public GameObject shot_clone;
	[HideInInspector]
	public GameObject gunEff_Violent;
	[HideInInspector]
	public GameObject gunSeat;
	[HideInInspector]
	public GameObject fishNet;
	public GameObject[] hitGunbombArr;
	[HideInInspector]
	public GameObject dropItem_clone;
	[HideInInspector]
	public GameObject dropScore_clone;
	public GameObject dropScoreAnim_clone;
	public GameObject bf_DropPanel;

	///////////////////////////
	public List<GameObject[]> gunList = new List<GameObject[]>();
	public List<CollisionPoint> gunScreenBoxList = new List<CollisionPoint>();

	///////////////////////////
	private int bgNum = 2;

	private int shotNum = 1000;
	private int gunNum = 1101;


	///////////////////////////
	private int seatNum;


	public BY_LbPlayerNode lobbyPlayerNode;
	public long startTime;
	public int gunHp;
	public int curAngerValue;

	public Dictionary<int, int> m_fishAward = new Dictionary<int, int>();

	public int customScore;

	public static GameObject AO_GameMainObj;

	/// <summary>
	/// Load progress: starts at 0, CheckIsLoadFinish adds 0.02 per frame, and -1 marks the stage as
	/// started.
	/// </summary>
	private float loadValue;
	///////////////////////////////////

	void Awake()
	{ 
		AO_GameMain.self = this;
	}
		
	///////////////////////////////////
	//初始化血量，能量
	public void SetGunHpToMax()
	{
		gunHp = AO_Param.gunHpMax;
		AO_BottomUI.self.SetGunHp();
		AO_BottomUI.self.SetGunAnger();

	}

	/// <summary>
	/// Reaching zero or below clamps HP to 0 and asks the server to exit the stage; the UI is
	/// refreshed either way.
	/// </summary>
	public void MinusGunHp(int value)
	{
		gunHp = gunHp - value;
		if (gunHp <= 0)
		{
			gunHp = 0;
			AO_NetSender.SendMsgExitCustom ();
		}

		AO_BottomUI.self.ReduceHP();
		AO_BottomUI.self.SetGunHp();
	}

	/// <summary>
	/// Clamps only in the direction of the change. For example, with a max of 100, 95 + 10 gives
	/// 105, which is clamped to 100. The UI receives the requested value, not the clamped one.
	/// </summary>
	public void ChangeAnger(int value)
	{ 
		curAngerValue += value;

		if (value > 0) {
			// 加
			if (curAngerValue > AO_Param.angerValueMax) {
				curAngerValue = AO_Param.angerValueMax;
			}
		} else {
			// 减
			if (curAngerValue < 0) {
				curAngerValue = 0;
			}
		}

		AO_BottomUI.self.ChangeAnger(value);
		AO_BottomUI.self.SetGunAnger();
		AO_BottomUI.self.CheckAngerIsEnough(false);
	}
	///////////////////////////////////
	///////////////////////////////////

	void Update() {
		// While the pause panel is shown, no fish moves and no collision is tested.
		if (AO_GameMain.self.IsPause()) {
			return;
		}	
		// CheckIsLoadFinish advances the load ramp as a side effect, so it must run every frame
		// until it returns true.
		if (!self.CheckIsLoadFinish() || FishManager.self == null) {
			return;
		}
		/////////////////////////////////////
		/////////////////////////////////////
		
		for (int i = 0; i < FishManager.self.fishStoreList.Count; i++) {
			AO_Fish fish = FishManager.self.fishStoreList[i];
			if (fish.isDead) {
				continue;
			}
			// NormalUpdate can kill the fish, hence the second isDead check before testing
			// collisions.
			fish.AddFrame();
			fish.NormalUpdate();
			fish.WorldToScreenPoint();
			if (fish.isDead) {
				continue;
			}
			//////////////////////////////////////////
			//碰撞
			for (int j = BulletManager.self.bulletStoreList.Count -1; j >=0; j--) { //从下标大的写起，遍历的时候可能bullet里就remove,j就-1了
				AO_Bullet bullet = BulletManager.self.bulletStoreList[j];
				if (!bullet.go.activeSelf) { //没激活的
					continue;
				}
				bullet.WorldToScreenPoint();
				// Bullets with a live lock target are handled only in the lock pass below. A
				// bullet whose target has died hits any on-screen fish it overlaps, and the break
				// lets each fish take at most one bullet per frame.
				if (bullet.lockFish == null || bullet.lockFish.isDead) { 
					if (fish.CheckFishIsInScreen() &&  BY_FishCollision.OccurCollision(bullet.GetCollisions(), fish.GetCollisions())) {
						// 其它的鱼
						fish.Deal(bullet);
						bullet.HitFish();

						break;
					}
				}
			}
			//////////////////////////////////////////
		}
		//处理锁定
		for (int i = BulletManager.self.bulletStoreList.Count -1; i >=0; i--) {
			AO_Bullet bullet = BulletManager.self.bulletStoreList[i];
			if (bullet.lockFish == null) {
				continue;
			}
			bullet.WorldToScreenPoint();
			//////////////////////////////////////////
			//锁定碰撞
			bullet.CheckLockFish_BulletHitFish();
			//////////////////////////////////////////
		}
	}

	////////////////////////////////////////////////////////////////////



	public bool CheckIsLoadFinish() {
		if (loadValue == -1) {
			return true;
		}
		// Roughly fifty frames pass before the value reaches 1. The next call then falls through
		// to the one-time start below.
		if (loadValue >= 0 && loadValue < 1) {
			loadValue = loadValue + 0.02f;
			if (loadValue > 1) {
				loadValue = 1;
			}
			return false;
		} else {
			// One-time stage start: begins the fish countdown, records the server start time and
			// picks the background music.
			loadValue = -1;
			AO_CreateFish.self.CreateFishCountDown();
			startTime = BY_GlobalData.GetServerTime ();
			PokerCommon.Music.MusicManage.ResumeMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic);
			int customNum = AO_Data.GetCustomNumByIndex(AO_Custom.customIndex);
			// 金鱼场,背景换成金鱼场
			if (customNum % 10 == 0) {
				PokerCommon.Music.MusicManage.PlayMusicByNum("by_bg_goldfish", -1);
			} else {
				PokerCommon.Music.MusicManage.PlayMusicByNum("bgm_20", -1);
			}
			return true;
		}
	}


	////////////////////////////////////
	//总开始
	public static void OpenAO_Game() {

		// OpenAO_GameNew is passed to UI_Loading as a callback rather than called directly.
		UI_Loading.Init(OpenAO_GameNew, null, true);
	}

	static void OpenAO_GameNew(object value) {
		/////////////////////////

		if (UI_MinerChoiceProp.self != null && UI_MinerChoiceProp.self.eff_tili != null) {
			UI_MinerChoiceProp.self.eff_tili.gameObject.SetActive(false);
		}
		///////////////

		if (AO_GameMain.AO_GameMainObj == null) {
			string url = string.Empty;
			url = "BY/SGamePrefab/AdvanceOn/AO_MainUI";

			AO_GameMain.AO_GameMainObj = Tools.makeInstance(url, null, Vector3.zero, Quaternion.identity, Vector3.one);
		} else {
			AO_GameMain.AO_GameMainObj.SetActive(true);
		}

		////////////////
		MyRoot.self.gameObject.SetActive(false);

		PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic);

		UI_MinerEntryAlert.self.gameObject.SetActive(false);
		/////////////////////////
		AO_Param.ChangeTiLi(-AO_Data.GetCustomTiLiByNum(AO_Custom.customIndex + 1), false);
		AO_NetSender.winCount = 0;
		AO_NetSender.failCount = 0;

		// 每种场次进入任务
		Task.AddTaskTimes(Task.T_JoinAOGame_times, 1);
	}


	public static void ExitAO_Game() {
		MyRoot.self.gameObject.SetActive(true);
		// AO_GameMainObj itself is not reset. After DestroyImmediate, Unity's overloaded == treats
		// it as null, so the next open instantiates the prefab again.
		GameObject.DestroyImmediate(AO_GameMain.AO_GameMainObj);
		AO_GameMain.Clear();
	}

	public static void Clear() {
		GunLogic.self = null;
		AO_Gun.Clear();
		AO_DropItem.Clear();
		AO_FishAnimManage.Clear();
		AO_Custom.Clear();
		AO_OperationUI.self = null;
		AO_SpecialUse.self = null;
		AO_CreateFish.self = null;
		FishManager.self = null;
		BulletManager.self = null;
		AO_GameMain.self = null;
		AO_Load.Clear();
		MusicManage.PlayMusicByNum("by_bg", -1);
		// Restores normal time flow in case the stage had changed it.
		Time.timeScale = 1;
	}

	//手机返回键
	public void ExitByPhysicalKey(){
		// The back key is ignored while a win or fail panel is showing.
		if (AO_WinUI.self.gameObject.activeSelf || AO_FailUI.self.gameObject.activeSelf) {
			return;
		}
		// Shows a confirmation alert whose confirm callback sends the exit-stage message.
		BY_AlertPanel.m_instance.Display (TextLib.GetText ("alert_002"), TextLib.GetText ("alert_001"), AO_NetSender.SendMsgExitCustom, true, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
	}

	public bool IsPause()
	{
		if (UI_GamePause.self != null && UI_GamePause.self.gameObject.activeSelf)
		{
			return true;
		}
		return false;
	}
}
