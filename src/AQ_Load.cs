/*
 * Builds and clears the aquarium scene for AQ_GameMain. Load reads AQ_GameMain.self, so it must
 * run after Awake; it then attaches fish animation, creates the fish manager and tank, copies the
 * screen size, spawns the background and loads track data. Clear releases the same parts.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Net;
using Sdk;

public class AQ_Load{
	private const string TAG = "AQ_Load ";
	private static AQ_GameMain self;
	
	public static void Load()
	{
		self = AQ_GameMain.self;
		
        self.fishAnimManage = self.fishContain.AddComponent<BY_FishAnimManage>();
        self.fishAnimManage.Init();
        AQ_FishManager.Self();
        AQ_Tank.Self();
        AQ_Tank.Fish_MainID = 1;
        AQ_GameMain.screenW = BY_GlobalData.w_Screen;
        AQ_GameMain.screenH = BY_GlobalData.h_Screen;
        LoadSceneBg();

		
		FishTrackUtil.LoadAllTrackData();
		AQ_FishTrackBase.InitStaticData();
	}
	
	private static void LoadSceneBg()
	{
		GameObject AQ_TankObj = Tools.makeInstance("BY/SGamePrefab/Aquarium/bg/bg_aq_0", self.bgContain.transform, new Vector3(0, -107, 5), false);
		AQ_TankObj.transform.localEulerAngles = new Vector3(300, 180, 0);
	    Tools.setLayerRecursively(AQ_TankObj, AQ_TankObj.layer);
        AQ_TankObj.SetActive(true);
        MeshRenderer bgRen = AQ_TankObj.GetComponent<MeshRenderer>();
        // AQ_Tank.Self() in Load runs first, so the tank normally exists when the renderer is
        // handed over.
        if (AQ_Tank.self != null)
        {
            AQ_Tank.self.bgRender = bgRen;
        }
	}
	
	public static void Clear()
	{
		AQ_FishManager.self.clear();
        AQ_Tank.self.clear();
		FishTrackUtil.ClearAllTrackData();
	}
}
