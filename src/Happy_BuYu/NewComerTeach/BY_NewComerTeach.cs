/*
 * Runs the newcomer tutorial scene from start to teardown. Start fills global run data, builds a
 * SceneMainInitInfo and then loads its resource entries one at a time: LoadAsset starts an entry,
 * and LoadAssetFinal either starts the next one or, after the last, runs InitStart. InitStart
 * creates the UI, collects the mediators and commands, starts a 50 ms tick and calls InitFinal,
 * which seeds global parameters and the tutorial player from BY_NewComerTeachData. Four seconds
 * later DestroyLoad starts the toll gate, hides the loading screen and allows the window to close.
 * The static Clear releases the mediator singletons and unloads the bundles kept in the instance
 * reachable through self.
 */
using System.Collections.Generic;
using System;
using Happy_BuYu.Game;
using PokerCommon.MsgIntercept.Interface;
using PokerUtil;
using UnityEngine;
using PokerCommon.Music;

namespace Happy_BuYu.NewComerTeach
{
	public class BY_NewComerTeach : MonoBehaviour, PokerCommon.Resource.IAssetLoadEvent
	{
		private const string TAG = "BY_GameTutorial ";


		/// <summary>
		/// 当前已经加载完成的资源个数
		/// </summary>
		private int m_iCurAlreadyAssetLoadNum = 0;

		/// <summary>
		/// 涉及到出Load资源外的所有东西
		/// </summary>
		public SceneMainInitInfo m_sceneMainInitInfo;

		/// <summary>
		/// 全部退出游戏
		/// </summary>
		public static bool m_bQuitAllGame = false;

		/// <summary>
		/// 是否可以关闭窗口
		/// </summary>
		public bool m_bCanCloseWindow = false;

		/// <summary>
		/// 控件集合
		/// </summary>
		private List<Component> m_lisComponents = new List<Component>();

		/// <summary>
		/// 逻辑对象
		/// </summary>
		private List<IGameLogicMediator> m_lisMediators = new List<IGameLogicMediator>();

		/// <summary>
		/// 命令对象
		/// </summary>
		private List<IGameLogicCommand> m_lisCommands = new List<IGameLogicCommand>();

		/// <summary>
		/// 音乐管理器
		/// </summary>
		private BY_MusicMediator musicMediator = null;

		/// <summary>
		/// 关卡管理器
		/// </summary>
		private Teach_TollGateMediator tollGateMediator = null;

		/// <summary>
		/// 炮台管理器
		/// </summary>
		private Teach_GunMediator gunMediator = null;

		/// <summary>
		/// UI管理器
		/// </summary>
		private Teach_UIMediator uiMediator = null;

		/// <summary>
		/// 玩家数据
		/// </summary>
		private Teach_PlayerNode playerNode;


		/// <summary>
		/// Handed to the AssetBundleLoad component in GetMainInitInfo when Resources loading is not
		/// used; Clear calls Unload(true) on each entry in it.
		/// </summary>
		private List<AssetBundle> m_lisAssetBundle = new List<AssetBundle>();




		private string curLoadScreenName = string.Empty;

        /// <summary>
        /// Set in AwakeInitInfo and reset to null by Clear. The static Clear has no instance of its
        /// own, so it reaches the bundle list through this field.
        /// </summary>
        public static BY_NewComerTeach self = null;

		/// <summary>
		/// Hook that InitAsset calls last with the reflected panel components. It is empty here,
		/// and it also runs when UI init is skipped, in which case it gets the empty initial list.
		/// </summary>
		protected virtual void OtherInitAsset( List<Component> lisComponents )
        {}

		//------------------------------------------------------------------------------------------------------

		private void Awake()
		{
			// Normalises the global screen size to landscape, with width as the longer side. For
			// 720x1280 the globals become w_Screen=1280 and h_Screen=720. When width is already at
			// least height the globals are left untouched.
			int w = Screen.width;
			int h = Screen.height;

			if(w < h)
			{
				GlobalVO.BY_GlobalData.w_Screen = h;
				GlobalVO.BY_GlobalData.h_Screen = w;
			}

			Debug.Log("Screen.width=" + Screen.width + "," + GlobalVO.BY_GlobalData.w_Screen);
			Debug.Log("Screen.height=" + Screen.height + "," + GlobalVO.BY_GlobalData.h_Screen);

			AwakeInitInfo();
		}

		private void AwakeInitInfo()
		{
            // Must be set before Clear can run, because Clear only unloads bundles when self is
            // non-null.
            self = this;
			m_bCanCloseWindow = false;
			Happy_BuYus.Util.BY_GameRecord.getInstance().SendRecord(GlobalVO.BY_GlobalData.m_iUserId , 77 );
		}







		private void Start()
		{
			// Must come first. It calls GDUtil.init with the concrete types that GetConfData and
			// InitFinal later cast to, and it fills m_iUserId, which GetMainInitInfo uses in its
			// records.
			InitBefore();

			m_sceneMainInitInfo = GetMainInitInfo();

			// On a null result the method stops before playerNode is created, and none of the
			// loading or init steps run.
			if (m_sceneMainInitInfo == null)
			{
				Debug.LogError("screenMain Init Info = null");
				return;
			}

			// Created before loading starts, so InitFinal has a node to fill once the resources
			// are done.
			playerNode = new Teach_PlayerNode();



			//--------------如果先跳Load资源场景,则需要把资源加载放在这里-------------------------------
			if( m_sceneMainInitInfo.m_bLoadAsset )
			{
				// GetMainInitInfo always sets m_bLoadAsset to true, so this scene takes the
				// chained-load path.
				LoadAsset();
			}
			else
			{
				InitStart(); //---如果Load资源是一次性跳转下一场景完成的则无需此代码----
			}
			//-------------------------------------------------------------------------------------

		}
			

		private void LoadAsset()
		{
			// Uses the count of finished entries as the index of the next one to load. It needs at
			// least one entry in m_lisResourceDataInfos.
			ResourceDataInfo info = m_sceneMainInitInfo.m_lisResourceDataInfos[ m_iCurAlreadyAssetLoadNum ];

			// Passes this component as the IAssetLoadEvent receiver, together with the entry's
			// scan modes, type and container object.
			info.assetLoad.StartLoad( info.assetScanMode , info.lisOtherAssetScanMode ,this, info.iType , info.wearhouses );
		}

		/// <summary>
		/// 设置当前进度
		/// </summary>
		public void SetCurrentProcess( int iTotalNum , int iCurrentNum )
		{
			// Reorders the arguments for CallBackCurrentProcess: current count first, then total.
			// It also adds the one-based number of the entry being loaded and the number of
			// entries.
			CallBackCurrentProcess( iCurrentNum , iTotalNum ,m_iCurAlreadyAssetLoadNum + 1 , m_sceneMainInitInfo.m_lisResourceDataInfos.Count );
		}

		/// <summary>
		/// Load资源完成
		/// </summary>
		public void LoadAssetFinal()
		{
			// Advances to the next entry. Once every entry is done, the list is cleared, unused
			// assets are released and a GC is forced before init.
			m_iCurAlreadyAssetLoadNum ++;
			if( m_iCurAlreadyAssetLoadNum >= m_sceneMainInitInfo.m_lisResourceDataInfos.Count )
			{
				m_sceneMainInitInfo.m_lisResourceDataInfos.Clear();
				Resources.UnloadUnusedAssets();
				GC.Collect();
				// Invoke with zero delay defers InitStart instead of running it inside this call.
				Invoke("InitStart" , 0.0f );
			}
			else
			{
				// Chains the next entry, so entries load strictly one after another in list order.
				LoadAsset();
			}
		}

		//--- Load资源场景需要放到这里去执行代码逻辑 ---------------------------------------------------------------

		private void InitStart()
		{
			// 初始化UI信息
			InitAsset();

			// 初始化逻辑信息
			InitMediator();

			// 初始化命令
			InitCommand();

			// Starts only after InitMediator has filled m_lisMediators, so the first tick already
			// reaches every mediator.
			InvokeRepeating("UpdateFiftyMS", 0.0f, 0.05f);

			InitFinal();
		}







		/// <summary>
		/// 初始化资源
		/// </summary>
		private void InitAsset()
		{ 
			if( m_sceneMainInitInfo.m_bInitUIAsset )
			{
				// Loads the main UI root prefab whose type and path GetMainInitInfo set, with the
				// last argument true.
				GameObject goUIRoot = PokerCommon.Util.AssetUtil.GetAsset (m_sceneMainInitInfo.m_sMainUIAssetType ,m_sceneMainInitInfo.m_sMainUIAssetPath, true) as GameObject ;
                if (goUIRoot != null) 
                {
					goUIRoot.SetActive(true);
					// Moves the root up one level, under its former grandparent.
					goUIRoot.transform.parent = goUIRoot.transform.parent.parent;
                }
				SetMainUIGO( goUIRoot );
                if (goUIRoot != null) 
                {
					// Replaces m_lisComponents with the scripts the reflection helper attaches to
					// the root's UIPanels, looked up in the configured panel namespace.
					// OtherInitMediator later wires these into the UI mediator.
					m_lisComponents = Happy_BuYu.UITool.BY_UIReflection.UIViewAddScript (goUIRoot.GetComponentsInChildren<UIPanel> () , m_sceneMainInitInfo.m_sMainUIPanelNameSpace );
				}
			}

			OtherInitAsset( m_lisComponents );
		}

		/// <summary>
		/// 初始化逻辑
		/// </summary>
		private void InitMediator()
		{
			// An empty namespace skips the reflection lookup. This scene never sets one, so only
			// the three explicitly listed mediators are collected.
			if( m_sceneMainInitInfo.m_sMediatorNameSpace != string.Empty )
			{
				m_lisMediators.AddRange( PokerCommon.Util.CommandGetterUtil.GetMediator( m_sceneMainInitInfo.m_sMediatorNameSpace ) );
			}
			m_lisMediators.AddRange( m_sceneMainInitInfo.m_lisGameLogicMediator );
			// Runs after the list is complete; it uses the component list to wire panels into the
			// UI mediator.
			OtherInitMediator( m_lisMediators , m_lisComponents );
		}

		/// <summary>
		/// 初始化命令
		/// </summary>
		private void InitCommand()
		{
			// Neither a command namespace nor explicit commands are set in GetMainInitInfo, so
			// m_lisCommands stays empty in this scene.
			if( m_sceneMainInitInfo.m_sCommandNameSpace != string.Empty )
			{
				m_lisCommands.AddRange( PokerCommon.Util.CommandGetterUtil.GetCommand(m_sceneMainInitInfo.m_sCommandNameSpace ) );
			}
			m_lisCommands.AddRange( m_sceneMainInitInfo.m_lisGameLogicCommand );
		}


		private void OnDestroy()
		{
			// Teardown exceptions are logged, not rethrown. If Destory throws, MusicManage.Destroy
			// is skipped.
			try
			{
				Destory();

				MusicManage.Destroy();
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
		//-----------------------------------------------------------------------------------------------------

		protected void InitBefore()
		{
			PokerCommon.Util.GDUtil.init(	typeof(BY_GamePlayerNode),
											typeof(BY_GameTableItem),
											typeof(BY_GameGlobalParam),false);

			ChangeTips();

			// Order matters: GetConfData copies the connection and user values that SetRunData
			// fills.
			SetRunData();
			GetConfData();

			curLoadScreenName = Application.loadedLevelName;
		}

		/// <summary>
		/// 设置运行参数
		/// </summary>
		private void SetRunData()
		{
			// A zero user id means no game data was set yet. User id, token, IP and port are then
			// copied from the center server manager, with the port cast to uint.
			if( GlobalVO.BY_GlobalData.m_iUserId == 0 )
			{
				GlobalVO.BY_GlobalData.m_iUserId = GlobalVO.BY_CenterServerManage.m_iUserId;
				GlobalVO.BY_GlobalData.m_szUserToken = GlobalVO.BY_CenterServerManage.m_szUserToken;
				GlobalVO.BY_GlobalData.m_szIp = GlobalVO.BY_CenterServerManage.m_s_strServerIP;
                GlobalVO.BY_GlobalData.m_iPort = (uint)GlobalVO.BY_CenterServerManage.m_s_iPort;

			}
			else
			{
				Debug.Log("userId:"+GlobalVO.BY_GlobalData.m_iUserId);
				// Logs only whether a token exists: "***" when set, an empty string otherwise.
				Debug.Log("m_szUserToken:"+(string.IsNullOrEmpty(GlobalVO.BY_GlobalData.m_szUserToken) ? "" : "***"));
				Debug.Log("m_szIp:"+GlobalVO.BY_GlobalData.m_szIp);
				Debug.Log("m_iPort:"+GlobalVO.BY_GlobalData.m_iPort);
				Debug.Log("m_roomStatus:"+GlobalVO.BY_GlobalData.m_serverRoomType);
				Debug.Log("m_serverId:"+GlobalVO.BY_GlobalData.m_iServerID);
			}

			// Runs in both branches, so the version number always comes from the center server
			// manager.
			PokerCommon.Util.GDUtil.globalParams.m_strVersionNum = GlobalVO.BY_CenterServerManage.m_szLobbyVersion;

		}

		private void GetConfData()
		{
			BY_GameGlobalParam gameGlobalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;

			// 替换掉登陆服务器返回IP中的空字符.
			GlobalVO.BY_GlobalData.m_szIp = BY_Stringutil.ReduceSurplus(GlobalVO.BY_GlobalData.m_szIp);

			// Passes both the external and the intranet endpoints; the intranet port is cast to
			// uint.
			gameGlobalParam.SetGameInfo( GlobalVO.BY_GlobalData.m_szIp , GlobalVO.BY_GlobalData.m_iPort , GlobalVO.BY_GlobalData.g_szIntranetIp , (uint)GlobalVO.BY_GlobalData.g_iIntranetPort );
			gameGlobalParam.m_iUserId = GlobalVO.BY_GlobalData.m_iUserId;
			gameGlobalParam.m_strUserToken = GlobalVO.BY_GlobalData.m_szUserToken;
			gameGlobalParam.m_iServerId = GlobalVO.BY_GlobalData.m_iServerID;
			gameGlobalParam.m_iRoomType = GlobalVO.BY_GlobalData.m_serverRoomType;

		
			Debug.Log( PokerCommon.Util.GDUtil.globalParams.m_strKey );
		}


		protected SceneMainInitInfo GetMainInitInfo()
		{
			Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(GlobalVO.BY_GlobalData.m_iUserId ,125 , "BY_GameTutorial 开始加载资源" );
			SceneMainInitInfo tempInfo = new SceneMainInitInfo();

			// Forces the chained resource load in Start rather than a direct InitStart.
			tempInfo.m_bLoadAsset = true;

			// One container object holds the loader and scan components and is also recorded as
			// the entry's wearhouses.
			GameObject goBundle = new GameObject( "wearseHouse" );
			ResourceDataInfo tempInfo2 = new ResourceDataInfo();
			// Picks between two loaders. When IfResourcesLoad is true, an AssetResourceLoad is
			// used with a plain XML scan-mode object. Otherwise an AssetScanXmlMode component is
			// added and initialised with the same path and tag, and an AssetBundleLoad is used.
			if( GlobalVO.BY_GlobalMethod.IfResourcesLoad() )
			{
				tempInfo2.assetScanMode = new Happy_BuYu.UITool.BY_AssetGameUIResourceMode();

				tempInfo2.lisOtherAssetScanMode.Add( new PokerCommon.Resource.AssetScanResourceXmlMode( "Game/GameAssetPath" , "Game" )  );
				tempInfo2.lisOtherAssetScanMode.Add( new BY_AssetDynamicScanMode() );

				tempInfo2.assetLoad = goBundle.AddComponent<PokerCommon.Resource.AssetResourceLoad>();
			}
			else
			{
				PokerCommon.Resource.AssetScanXmlMode xmlmode2 = goBundle.AddComponent<PokerCommon.Resource.AssetScanXmlMode>();
				xmlmode2.Init("Game/GameAssetPath" , "Game");
				tempInfo2.assetScanMode = new Happy_BuYu.UITool.BY_AssetGameUIResourceMode();

				tempInfo2.lisOtherAssetScanMode.Add( xmlmode2 );
				tempInfo2.lisOtherAssetScanMode.Add( new BY_AssetDynamicScanMode() );

				PokerCommon.Resource.AssetBundleLoad bundleLoad = goBundle.AddComponent<PokerCommon.Resource.AssetBundleLoad>();

				// Gives the bundle loader m_lisAssetBundle, the same list that Clear later
				// unloads.
				bundleLoad.SetLisAssetBundle( this.m_lisAssetBundle );
				tempInfo2.assetLoad = bundleLoad;
			}

			tempInfo2.iType = 0;
			tempInfo2.wearhouses = goBundle;
			// Only one entry is added, so the LoadAsset/LoadAssetFinal loop runs once.
			tempInfo.m_lisResourceDataInfos.Add( tempInfo2 );

			//----------------------------------------------------------------------------------------
			tempInfo.m_bInitUIAsset = true;
			// This path is also the key SetMainUIGO uses to look up sub-panels, and the namespace
			// is where BY_UIReflection looks for panel scripts.
			tempInfo.m_sMainUIAssetPath = "Common/uiRoot/prefab/HappyUI_li";
			tempInfo.m_sMainUIPanelNameSpace = "Happy_BuYu.NewComerTeach";
			tempInfo.m_sMainUIAssetType = 0;

			// 关卡冒泡管理器
			var tollGateMediator = Teach_TollGateMediator.CreateInstance();
			// Each mediator is created and its Instance is added to the explicit list that
			// InitMediator appends to m_lisMediators.
			tempInfo.m_lisGameLogicMediator.Add(Teach_TollGateMediator.Instance);
			
			// 炮台冒泡管理器
			var gunMediator = Teach_GunMediator.CreateInstance();
			tempInfo.m_lisGameLogicMediator.Add(Teach_GunMediator.Instance);

			// UI 冒泡管理器
			var uiMediator = Teach_UIMediator.CreateInstance();
			tempInfo.m_lisGameLogicMediator.Add(Teach_UIMediator.Instance);

			Happy_BuYus.Util.BY_GameRecord.getInstance().SendRecord(GlobalVO.BY_GlobalData.m_iUserId ,78 );
			return tempInfo;
		}

		public void CallBackCurrentProcess( int iCurNum , int iCurLoadTotalNum , int iCurLoadFinishalNum ,int iTotalNum )
		{
			// Gives each entry an equal share of the bar and adds the shares of earlier entries.
			// For 2 entries with entry 2 at 30 of 60 items: 30/60 × 1/2 + (2−1)/2 = 0.75. With
			// this scene's single entry, 30/60 gives 0.5.
			float fCurProcess = (float)iCurNum / (float)iCurLoadTotalNum * (1.0f / (float)iTotalNum ) + (float)(iCurLoadFinishalNum - 1 ) /(float)iTotalNum;

			UI_Loading.SetProgress( fCurProcess, false );
		}
		//-----------------------------------------------------------------------------------------------------
		protected void InitFinal()
		{
			Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(GlobalVO.BY_GlobalData.m_iUserId , 126 , "BY_GameTutorial  资源加载成功");
			BY_GameGlobalParam gameGlobalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
			BY_GameTableItem gameTableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;

			
			// Replaces the fire, movement and shot limits and the table's swatch, lineup and toll
			// gate ids with fixed tutorial values.
			gameGlobalParam.m_iFireSpeed = BY_NewComerTeachData.iFireSpeed;
			gameGlobalParam.m_fMoveSpeed = BY_NewComerTeachData.fMoveSpeed;
			gameGlobalParam.m_iShotMaxNum = BY_NewComerTeachData.iShotMaxNum;
			gameGlobalParam.m_fShotMoveMaxSpeed = BY_NewComerTeachData.fShotMoveMaxSpeed;
			gameTableItem.m_iRandSwatchId = BY_NewComerTeachData.iRandSwatchId;
			gameTableItem.m_iLineupId = BY_NewComerTeachData.iLineupId;
			gameTableItem.m_iTollGateId = BY_NewComerTeachData.iTollGateId;


			playerNode.m_iTableNumExtra = 0;
			playerNode.m_iCurGlodNum = BY_NewComerTeachData.initGlodNum;
			playerNode.m_iIntegral = BY_NewComerTeachData.initIntegral;
			playerNode.coupon = BY_NewComerTeachData.initCoupon;
			playerNode.m_iDisplayPos = BY_NewComerTeachData.initDisplayPos;
			playerNode.m_iCurBetValue = BY_NewComerTeachData.initGunValue;
			// The max bet starts equal to the current bet, both set to the tutorial's initial gun
			// value.
			playerNode.m_iCurMaxBetValue = BY_NewComerTeachData.initGunValue;
			playerNode.m_iNeedAwardFishNum = BY_NewComerTeachData.iNeedAwardFishNum;
			playerNode.m_iCurAwardFishNum = 0;
			playerNode.m_bIsNeedTax = BY_NewComerTeachData.bIsNeedTax;


			// Prop ids and counts are paired by index, so initPropNumArr must be at least as long
			// as initPropIdArr.
			for( int i = 0; i < BY_NewComerTeachData.initPropIdArr.Length; i++ )
			{
				playerNode.AddProp( BY_NewComerTeachData.initPropIdArr[i], BY_NewComerTeachData.initPropNumArr[i], 0, 0 );
			}


			// Derives the next gun upgrade step from the current bet value; its value, diamond
			// cost and gold reward are stored on the player.
			NewComerGun gun = BY_NewComerTeachData.GetGunNextValueByValue( (int)playerNode.m_iCurBetValue );
			playerNode.m_iNextBetValue = (uint)gun.m_iValue;
			playerNode.m_iNextBetRedGemValue = (uint)gun.m_iDiamond;
			playerNode.m_iNextBetAwardGold = (uint)gun.m_iRewardsGold;

			#region 当前进入大厅的战场

			// These fields hold the results of fresh CreateInstance calls here. DestroyLoad later
			// uses tollGateMediator.
			tollGateMediator = Teach_TollGateMediator.CreateInstance();
			tollGateMediator.InitFishSystem() ;

			gunMediator = Teach_GunMediator.CreateInstance();
			gunMediator.InitGunSystem();
			// A starter weapon is added to the player's equipment before AddGun is called.
			UserWeapon equipWeapon = new UserWeapon();
			equipWeapon.iLastTime 			= 0;
			equipWeapon.sPropID 			= 1000;
			equipWeapon.sWearNum 			= 0;
			equipWeapon.cLevelNum 			= 0;
			equipWeapon.cPropUsed 			= 1;
			equipWeapon.sExperienceNum 		= 0;
			playerNode.m_equipmentWeapons.Add( equipWeapon );
           
			gunMediator.AddGun();

			// DestroyLoad runs four seconds after init to start play and close the loading screen.
			Invoke( "DestroyLoad" , 4.0f);

			
			GlobalVO.BY_GlobalData.g_bPlayerDead = false;
			// Resets BY_GameMain's flag; this class's own m_bQuitAllGame is left unchanged.
			BY_GameMain.m_bQuitAllGame = false;
			
			// Loads track, script, swatch, toll gate and lineup data after the mediators are set
			// up.
			FishTrackUtil.LoadAllTrackData();
			FishScriptUtil.LoadAllScriptData();
			FishRandSwatchUtil.LoadAllRandSwatchData();
			FishTollGateUtil.LoadAllTollGateData();
			FishLineupUtil.LoadAllFishLieupData();

			Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(GlobalVO.BY_GlobalData.m_iUserId ,127 , "BY_GameTutorial  Load鱼轨迹完成"  );
			#endregion

		}

		private void UpdateFiftyMS()
		{
			// Ticks every mediator in list order on each 50 ms repeat.
			for ( int i = 0; i < m_lisMediators.Count; i++ )
			{
				m_lisMediators[i].UpdateFiftyMs();
			}
		}


		private void ChangeTips()
		{
			UI_Loading.SetTips( GlobalVO.BY_LoadTipsProfiles.GetRandomTips( -1 ), 1 );
		}

		private void DestroyLoad()
		{
			// Needs tollGateMediator from InitFinal and uiMediator from OtherInitMediator; both
			// exist by now because InitStart ran earlier.
			tollGateMediator.GameStart();
			uiMediator.LoginOver();
			Lobby.BY_LbHttpMsgReq.ClearReqMsg();

			UI_Loading.HideLoading();

			// From now on OnApplicationQuit shows an exit prompt instead of silently cancelling
			// the quit.
			m_bCanCloseWindow = true;

			Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(GlobalVO.BY_GlobalData.m_iUserId ,130 , "BY_GameTutorial 进到捕鱼场景中");

			// Each of these UI notifications is skipped when its singleton is not present.
			if( UI_NewPlayerTeach.self != null )
			{
				UI_NewPlayerTeach.self.LoadFinish();
			}
			
			if( GlobalVO.BY_GlobalData.isIPad && BY_PlaneInfoPanel.instance != null )
			{
				BY_PlaneInfoPanel.instance.SetIPadPos();
			}
		}

		protected void SetMainUIGO( GameObject mainUIGo )
		{
			Happy_BuYus.Util.BY_GameRecord.getInstance().SendRecord(GlobalVO.BY_GlobalData.m_iUserId ,79 );
			// Looks up the sub-panels configured for the main UI path. Each one is loaded, renamed
			// and attached under its named anchor bone in the main UI.
			List<GlobalVO.BY_SonPanelInfo> tempList = GlobalVO.BY_GlobalUIConfInfo.GetSonPanel(m_sceneMainInitInfo.m_sMainUIAssetPath);

			GameObject goParent = null;
			GlobalVO.BY_SonPanelInfo sonPanelInfo = null;

			Vector3 temp = Vector3.zero;

			for ( int i = 0; i < tempList.Count; i++ )
			{
				sonPanelInfo = tempList[i];
				goParent = PokerUtil.TransforUtil.GetBone(sonPanelInfo.m_anchorName , mainUIGo.transform).gameObject;
                   
				GameObject goMain =  PokerCommon.Util.AssetUtil.GetAsset( 0 , sonPanelInfo.m_path, true) as GameObject;
				goMain.name = sonPanelInfo.m_name;


                    
				goMain.SetActive( true );
				// The local position is saved first because assigning transform.parent keeps the
				// world position. Restoring it afterwards keeps the prefab's own offset relative
				// to the anchor.
				temp = goMain.transform.localPosition;


				goMain.transform.parent = goParent.transform;
				goMain.transform.localScale = Vector3.one;

				goMain.transform.localPosition = temp;

				Happy_BuYus.Util.BY_GameObjectUtil.SetLayer( goMain.transform , "GameUI" );
			}

			goParent = PokerUtil.TransforUtil.GetBone("CenterAnchor" , mainUIGo.transform).gameObject;

			// Loads the overlay UIs and background after the sub-panels are in place.
			GlobalVO.UI_DebugInfo.LoadUI();

			UI_Chat.LoadUI();
			UI_NbombAim.LoadUI();

			//背景加载到这里,登录加载场景时无场景切换,进来之前已经显示了动画文字
			Game.BY_BackGroundContain.PrefabLoad();

			//BOSS出现特效脚本
			UI_BossFishCome.LoadUI();
			UI_LvUp.LoadUI();

			Lobby.UI_ShowQingTongPaoZuo.LoadUI();
			Lobby.UI_ShowAwardUI.LoadUI();
			Lobby.UI_ShowAwardUI06.LoadUI();

			// Routes the alert panel's exit and socket-close actions to this scene. ReturnLobby is
			// empty here.
			BY_AlertPanel.m_instance.exitGameFun = ReturnLobby;
			BY_AlertPanel.m_instance.closeSocketFun = CloseSocket;

			Happy_BuYus.Util.BY_GameRecord.getInstance().SendRecord(GlobalVO.BY_GlobalData.m_iUserId ,80 );
		}



		/// <summary>
		/// Matches each component by type in the else-if order shown. A later component of the same
		/// type overwrites the earlier one. The operation and plane-info panels are also published
		/// as their static instances.
		/// </summary>
		protected void OtherInitMediator( List<IGameLogicMediator> lisMediators , List<Component> lisComponents )
		{
			uiMediator = Teach_UIMediator.CreateInstance();

			for ( int i = 0; i < lisComponents.Count; i++ )
			{
				if( lisComponents[i] is BY_OperationPanel  )
				{
					uiMediator.m_operationPanel = lisComponents[i] as BY_OperationPanel;
					BY_OperationPanel.instance =  lisComponents[i] as BY_OperationPanel;
				}
				else if( lisComponents[i] is BY_PlaneInfoPanel )
				{
					uiMediator.m_planeInfoPanel = lisComponents[i] as BY_PlaneInfoPanel;
					BY_PlaneInfoPanel.instance = lisComponents[i] as BY_PlaneInfoPanel;
				}
				else if( lisComponents[i] is BY_PlayMainPanel )
				{
					uiMediator.m_playMainPanel = lisComponents[i] as BY_PlayMainPanel;
				}
				else if( lisComponents[i] is BY_DropPanel )
				{
					uiMediator.m_dropPanel = lisComponents[i] as BY_DropPanel;
				}
				else if( lisComponents[i] is BY_LockBetPanel )
				{
					uiMediator.m_lockBetPanel = lisComponents[i] as BY_LockBetPanel;
				}
				else if( lisComponents[i] is BY_AwardPoolPanel )
				{
					uiMediator.m_awardPoolPanel = lisComponents[i] as BY_AwardPoolPanel;
				}
			}


		}

		//-----------------------------------------------------------------------------------------------------
		public void Destory()
		{
			// Delegates to the static Clear.
			Clear();
		}
		//------------------------------------------------------------------------------------------------------------------

		void OnApplicationQuit()
		{
			// Applies only on the Windows player. Before DestroyLoad a quit is cancelled silently.
			// After it, unless m_bQuitAllGame is set, an exit prompt with the player's leave tip
			// is shown and the quit is cancelled. When the flag is set, the quit goes ahead.
			if( Application.platform == RuntimePlatform.WindowsPlayer )
            {
                if( !m_bCanCloseWindow ){
                    Application.CancelQuit();
                    return;
                }
				else if( !m_bQuitAllGame )
				{
					BY_AlertPanel.m_instance.DisplayExitGame(this.playerNode.GetLeaveGameTip(), null, false);
					Application.CancelQuit();
				}
			}
		}

		//------------------------------------------------------------------------------------------------------------------

		public static void Clear()
		{
			// Releases the three tutorial mediator singletons and the music mediator, then
			// destroys the loaded assets.
			Teach_UIMediator.ReleaseInstance();
			Teach_GunMediator.ReleaseInstance();
			Teach_TollGateMediator.ReleaseInstance();
			Teach_MusicMediator.ReleaseInstance();
            
            PokerCommon.Util.AssetUtil.DestoryAsset();
            
			if(self != null) {
				for(int i = 0 ; i < self.m_lisAssetBundle.Count ; ++ i){
					// Unload(true) also unloads the objects loaded from each bundle. When self is
					// already null, no bundles are unloaded.
					self.m_lisAssetBundle[i].Unload(true);
				}
			}
            self = null;
		}

		//------------------------------------------------------------------------------------------------------------------

		public void ReturnLobby()
		{
		}

		/// <summary>
		/// Closes and destroys the dispatchers for the fish-child, main and bull keys; each key is
		/// handled on its own and only when its dispatcher exists.
		/// </summary>
		private void CloseSocket()
		{
			BY_GameGlobalParam gameGlobalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;

			if( PokerCommon.Util.DispatcherUtil.GetDispatcher(gameGlobalParam.m_strFishChildKey) != null )
			{
				PokerCommon.Util.DispatcherUtil.GetDispatcher( gameGlobalParam.m_strFishChildKey ).Close();
				PokerCommon.Util.DispatcherUtil.DestorySocketDispatcher( gameGlobalParam.m_strFishChildKey );
			}
			if( PokerCommon.Util.DispatcherUtil.GetDispatcher(gameGlobalParam.m_strKey) != null )
			{
				PokerCommon.Util.DispatcherUtil.GetDispatcher( gameGlobalParam.m_strKey ).Close();
				PokerCommon.Util.DispatcherUtil.DestorySocketDispatcher( gameGlobalParam.m_strKey );
			}
			if( PokerCommon.Util.DispatcherUtil.GetDispatcher(gameGlobalParam.m_strBullKey) != null )
			{
				PokerCommon.Util.DispatcherUtil.GetDispatcher( gameGlobalParam.m_strBullKey ).Close();
				PokerCommon.Util.DispatcherUtil.DestorySocketDispatcher( gameGlobalParam.m_strBullKey );
			}
		}

		public Happy_BuYu.BaseLogic.ResourceDataInfo GetCurResourceDataInfo()
		{
			return null;
		}


	}

	/// <summary>
	/// Scene configuration read by BY_NewComerTeach. m_bLoadAsset and m_lisResourceDataInfos drive
	/// the load loop. The UI fields drive InitAsset and SetMainUIGO. An empty namespace string
	/// means no reflection lookup, so only the explicit lists are used.
	/// </summary>
	public class SceneMainInitInfo
	{
		public bool m_bLoadAsset;

		// UI
		public bool m_bInitUIAsset;
		public string m_sMainUIAssetPath = string.Empty;
		public int m_sMainUIAssetType;
		public string m_sMainUIPanelNameSpace = string.Empty;
		public bool m_bBullConnect;

		public Dictionary<string , string> m_dicSonPanelInfo = new Dictionary<string, string>();

		// 命令
		public string m_sCommandNameSpace = string.Empty;
		public List<IGameLogicCommand> m_lisGameLogicCommand = new List<IGameLogicCommand>();

		// 逻辑
		public string m_sMediatorNameSpace = string.Empty;
		public List<IGameLogicMediator> m_lisGameLogicMediator = new List<IGameLogicMediator>();

		// 资源加载
		public List<ResourceDataInfo> m_lisResourceDataInfos = new List<ResourceDataInfo>();
	}

	/// <summary>
	/// One load step. Its fields are passed to IAssetLoad.StartLoad as they are, and wearhouses is
	/// the object that holds the loader components.
	/// </summary>
	public class ResourceDataInfo
	{
		public PokerCommon.Resource.IAssetScanMode assetScanMode;//资源扫描方式
		public List<PokerCommon.Resource.IAssetScanMode> lisOtherAssetScanMode = new List<PokerCommon.Resource.IAssetScanMode>();
		public PokerCommon.Resource.IAssetLoad assetLoad;//资源加载方式
		public GameObject wearhouses;//资源容器
		public int iType = 0;//资源加载类目,是否永久保留
	}

}
