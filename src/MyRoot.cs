/*
 * Holds the persistent root object whose cameras and anchors parent the lobby and full-screen UI,
 * reached through the static self. LoadRoot instantiates the prefab once, and Awake caches each
 * camera and anchor by child name. The other static methods switch those cameras and anchors
 * between the lobby, fish-scene and full-screen states. PauseOrResume reacts to app lifecycle
 * notes.
 */
using UnityEngine;


using Sdk;

using PokerUtil;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.Game;





public class MyRoot : UnityEngine.MonoBehaviour
{
	private const string TAG = "MyRoot ";

	/// <summary>
	/// Set in Awake and not cleared in this class. IsTouchUI, BackLobbyShowUI and the full-screen
	/// pair dereference it without a null check.
	/// </summary>
	public static MyRoot self;

	public static string pfbPath = "UIPrefab/MyRoot/MyRoot";

	public GameObject go_XueHua;

	//锚点放在这里管理更方便
	public Camera camera_Lb_Bg;
	public Transform anchor_Lb_Bg;

	public Camera camera_UI_Bg;
	public Transform anchor_Center_UI_Bg;
	public Transform anchor_Top_UI_Bg;
	public Transform anchor_Bottom_UI_Bg;
	public Transform anchor_Left_UI_Bg;
	public Transform anchor_Right_UI_Bg;

	public Transform uiPanel_TempSave;


	public Camera camera_UI_Info;
	public Transform anchor_UI_Info;
	public Transform anchor_Center_UI_Info;
	public Transform anchor_Right_UI_Info;


	private Camera camera_UI_Top;
	public Transform anchor_Center_UI_Top;

	public bool isEnterAquarium;



	private void Awake()
	{
        self = this;
		// Keeps the root and its cameras across scene loads, which is why LoadRoot's guard can
		// find an existing root and skip instantiating it again.
		DontDestroyOnLoad(gameObject);
		gameObject.name = "MyRoot";


		// Each camera and anchor is found by child name, so the prefab hierarchy must keep these
		// names. The anchors are looked up under the camera found just before them.
		camera_Lb_Bg = TransforUtil.GetBone("Camera_Lb_Bg",this.transform).GetComponent<Camera>();
		anchor_Lb_Bg = camera_Lb_Bg.transform.Find("Anchor");



		camera_UI_Bg = TransforUtil.GetBone("Camera_UI_Bg", this.transform).GetComponent<Camera>();
		anchor_Center_UI_Bg = camera_UI_Bg.transform.Find("CenterAnchor");
		anchor_Top_UI_Bg = camera_UI_Bg.transform.Find("TopAnchor");
		anchor_Bottom_UI_Bg = camera_UI_Bg.transform.Find("BottomAnchor");
		anchor_Left_UI_Bg = camera_UI_Bg.transform.Find("LeftAnchor");
		anchor_Right_UI_Bg = camera_UI_Bg.transform.Find("RightAnchor");

		uiPanel_TempSave = anchor_Center_UI_Bg.transform.Find("Panel_Test");

		camera_UI_Info = TransforUtil.GetBone("Camera_UI_Info", this.transform).GetComponent<Camera>();
		anchor_UI_Info = camera_UI_Info.transform.Find("Anchor");
		go_XueHua = anchor_UI_Info.transform.Find("BG_xuhua").gameObject;
		// The snow object starts hidden. EnterFishSenceHideUI hides it again, and no method in
		// this class turns it on.
		go_XueHua.SetActive(false);
		anchor_Center_UI_Info = camera_UI_Info.transform.Find("CenterAnchor");
		anchor_Right_UI_Info = camera_UI_Info.transform.Find("RightAnchor");



		camera_UI_Top = TransforUtil.GetBone("Camera_UI_Top", this.transform).GetComponent<Camera>();
		// This anchor is looked up under the top camera.
		anchor_Center_UI_Top = camera_UI_Top.transform.Find("CenterAnchor");

       

		

		

        // On iPad the side anchors are scaled by the vertical factor on every axis, because the
        // whole vector is multiplied. For example, a scale of (1,1,1) with ipad_scaleY 0.8 becomes
        // (0.8,0.8,0.8).
        if (BY_GlobalData.isIPad)
        {
            anchor_Left_UI_Bg.localScale *= BY_GlobalData.ipad_scaleY;
            anchor_Right_UI_Bg.localScale *= BY_GlobalData.ipad_scaleY;
        }


		


	}

	


	


    /// <summary>
    /// 当点击的是UI界面时，不响应
    /// </summary>
    public static bool IsTouchUI()
    {
        RaycastHit hit;
        Ray ray_Lb_bg = self.camera_Lb_Bg.ScreenPointToRay(Input.mousePosition);
        Ray ray_UI_bg = self.camera_UI_Bg.ScreenPointToRay(Input.mousePosition);
        Ray ray_UI_info = self.camera_UI_Info.ScreenPointToRay(Input.mousePosition);
        Ray ray_UI_Top = self.camera_UI_Top.ScreenPointToRay(Input.mousePosition);

        // Casts from the mouse position through each of the four cameras, up to 100 units,
        // filtered by that camera's own culling mask. The || chain stops at the first hit, and any
        // hit counts as touching UI.
        if (Physics.Raycast(ray_Lb_bg, out hit, 100, self.camera_Lb_Bg.cullingMask) ||
            Physics.Raycast(ray_UI_bg, out hit, 100, self.camera_UI_Bg.cullingMask) ||
            Physics.Raycast(ray_UI_info, out hit, 100, self.camera_UI_Info.cullingMask) || 
            Physics.Raycast(ray_UI_Top, out hit, 100, self.camera_UI_Top.cullingMask))
        {
              return true;
        }


        return false;
    }


    public static void ShowRootGo()
    {
        if (self != null && self.gameObject != null)
        {
            self.gameObject.SetActive(true);
        }
    }

    public static void HideRootGo()
    {
        if (self != null && self.gameObject != null)
        {
            self.gameObject.SetActive(false);
        }
    }

	



	/// <summary>
	/// 加载 大厅UI与 全屏UI父节点
	/// </summary>
	public static void LoadRoot()
	{
		// The guard makes repeated calls harmless. The alert panel is opened only on the call that
		// creates the root.
		if (self != null && self.gameObject != null)
		{
			return;
		}


		Tools.makeInstance(AssetUtil.resRelativeDir + pfbPath, null, Vector3.zero, true, true);


        BY_AlertPanel.OpenUI();
        
    }


	public void PauseOrResume(string note)
	{
		if (CPrint.isPrint)
		{
			UnityEngine.Debug.Log("MyRoot 游戏暂停或恢复的回调note=" + note);
		}
		
		// Only the exact strings onPause, onResume and onDestroy are acted on. Any other note is
		// just logged.
		if ("onPause".Equals(note))
		{
			QGameKitHelper.doOnPause();
		}
		else if ("onResume".Equals(note))
		{
            //如果登陆界面 还锁住着
            if(BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_LoginScene 
               && UI_LoginBase.self !=null)
            {
                UI_LoginBase.self.SetState_LoginJalberoUser(false, (int)PropState.loginBtn);
            }

            // An SDK payment still marked in progress on resume is reported with result code 1 and
            // null data.
            if(PayWayBase.Self!=null && PayWayBase.Self.isSdkPaying)
            {
                PayWayBase.Self.SdkCallBack_PayResult(1, null);
            }
            
			//游戏分享
			if(BY_GlobalData.g_bAuthenSuccess && BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
			{
				UI_ShareMain.GameShareSuccess();
			}




			QGameKitHelper.doOnResume();
		}
		else if ("onDestroy".Equals(note))
		{
			
			
			if (CPrint.isPrint)
			{
				UnityEngine.Debug.Log("MyRoot PauseOrResume() onDestroy");
			}
			
			// OnDestroy also sends the quit request, so a single shutdown can send it from both
			// places.
			BY_LbHttpMsgReq.SendQuitReq();
		}
	}

	/// <summary>
	/// 加载大厅界面
	/// </summary>
	public static void LoadLobbyUI()
	{
		LoadRoot();


        // An existing top bar means the lobby UI was already built. The call is treated as a
        // return from the fish scene, and the panels are shown again instead of loaded.
        if (UI_Lb_Top.self!=null && UI_Lb_Top.self.gameObject !=null)
        {
            BackLobbyShowUI();
            return;
        }


		UI_LbBg.LoadUI();
        UI_ModeSelect.LoadUI();
		UI_Lb_Top.LoadUI();
        UI_Lb_Bottom.LoadUI();
        UI_Lb_Right.LoadUI();


        
	}


	/// <summary>
	/// 角色开始选择时，进入捕鱼场景之前、、、需要隐藏的UI
	/// </summary>
	public static void EnterFishSenceHideUI()
	{
		// Loads the root if it is missing. The lines below dereference self without checking
		// again.
		if (self == null)
		{
			LoadRoot();
		}

		self.camera_Lb_Bg.gameObject.SetActive(false);
		self.go_XueHua.SetActive(false);




		//右上角 三个图标 专用摄像机 >>> 有点复杂，自定义截图
		self.anchor_Right_UI_Info.gameObject.SetActive(false);

		//从任务页面进入  进鱼场后把模式选择界面挪动到top
		if(BY_LbChooseScenePanel.self != null && BY_GlobalData.IsFastMatchRoom(BY_LbChooseScenePanel.self.m_iEnterRoomType) )
		{
			UI_ModeSelect.BackToModeSelect();
		}






        UIManager.EnterFishSceneHideUI();//优先处理

		UIManager.isAllowClickOpenUI = false;



        if (BY_LbChooseScenePanel.self != null)
		{
			BY_LbChooseScenePanel.self.btn_ChooseRoom.gameObject.SetActive(false);
		}

		//处理UI
        for (int i = 0; i < self.camera_UI_Bg.transform.childCount; i++)
        {
            self.camera_UI_Bg.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The loop above hides every child of the UI_Bg camera. Only the left anchor is switched
        // back on, so it stays visible in the fish scene.
        self.anchor_Left_UI_Bg.gameObject.SetActive(true);
        FishSceneOpenSpecialUI.Clear();
        UI_ExchangeShopInfo.infoList = null;
        UI_ShowSpecialInfo.aq_fishShowList_remember.Clear();
        UI_ShowEnterAquariumUI.isEnterFishScene = true;
        BY_LbIslandPanel.ResetParameter();

        //邀请好友是否可用
        BY_PlaneInfoPanel.haveAddFriendIdList.Clear();
        UI_GameFriend.dict.Clear();

        // Drops any pending lobby open-type, so EnterLobbyDoThing on the way back only acts on a
        // code set after this point.
        EnterLobby.Clear();



    }


	/// <summary>
	/// 从捕鱼场景返回大厅
	/// </summary>
	private static void BackLobbyShowUI()
	{
		self.camera_Lb_Bg.gameObject.SetActive(true);

		// Re-enables every child of the UI_Bg camera that EnterFishSenceHideUI hid, along with the
		// left anchor it kept on.
		for (int i = 0; i < self.camera_UI_Bg.transform.childCount; i++)
		{
			self.camera_UI_Bg.transform.GetChild(i).gameObject.SetActive(true);
		}




		//右上角 三个图标 专用摄像机
		self.anchor_Right_UI_Info.gameObject.SetActive(true);




		if(UI_ModeSelect.self != null)
		{
			UI_ModeSelect.self.ShowUI(null);
		}
		else
		{
			UI_ModeSelect.LoadUI();
		}




		//NBOSS
		if(UI_BossFishCome.self != null)
		{
			UI_BossFishCome.self.PlayCancel();
		}



		//优先
		UIManager.FishSceneBackLobbyHideUI();

		//Aquairum下 回到大厅后左侧主菜单的特殊处理
		UI_ModeSelect.BackToModeSelect();

	}



	/// <summary>
	/// 从前处理部分需要隐藏的界面
	/// </summary>
	public static void BackLoginHideUI()
	{
		UIManager.HideUI("-201");

		if(BY_LbChooseScenePanel.self != null)
		{
			BY_LbChooseScenePanel.self.HideUI();
			BY_LbChooseScenePanel.self.btn_ChooseRoom.gameObject.SetActive(false);
		}

		UIManager.HideUI("-105");


		UIManager.HideUI("-205");
		
		UIManager.DestroyUI("-203");
	}



	/// <summary>
	/// 点击全屏按钮 UI上处理 
	/// </summary>
	public static void Exit_FullScreenUI_Show()
	{
		BY_LbIslandPanel.Set_IslandCamera(true);


		// This method and Enter_FullScreenUI_Hide mirror each other. They toggle the camera
		// components rather than their GameObjects, so rendering stops or resumes while the
		// children keep their active state.
		self.camera_Lb_Bg.enabled = true;
		self.camera_UI_Bg.enabled = true;

		if (BY_LbChooseScenePanel.self != null && BY_LbChooseScenePanel.self.gameObject != null)
		{
			BY_LbChooseScenePanel.self.gameObject.SetActive(true);

		}
	}

	public static void Enter_FullScreenUI_Hide()
	{
		BY_LbIslandPanel.Set_IslandCamera(false);

		self.camera_Lb_Bg.enabled = false;
		self.camera_UI_Bg.enabled = false;
		
		if (BY_LbChooseScenePanel.self != null && BY_LbChooseScenePanel.self.gameObject != null)
		{
			BY_LbChooseScenePanel.self.gameObject.SetActive(false);
			
		}
	}






	void OnDestroy()
	{
		
		if (CPrint.isPrint)
		{
			UnityEngine.Debug.Log("MyRoot OnDestroy()");
		}
		
		BY_LbHttpMsgReq.SendQuitReq();
		QGameKitHelper.TearDown();
        
	}
}
