/*
 * Runs the gold-miner mini-game as one scene object. EnterGame opens the mode's panel, builds or
 * reuses that object and sets the starting state; Awake creates the gun and fish managers and
 * loads the map. Each frame, Update drives both managers according to stateGame and the remaining
 * fish, and PushListener applies server pushes to guns and fish by seat index. The static self
 * field is the instance every static call goes through. CleanAllData destroys the object and
 * clears self so the next EnterGame rebuilds everything, while HideUI and ShowUI only toggle
 * visibility.
 */
using System;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Miner
{
	public class BY_MinerGame : MonoBehaviour
	{
    private const string TAG = "BY_MinerGame ";
    
    /// <summary>
    /// Root object that carries this component; CleanAllData destroys it.
    /// </summary>
    private static GameObject Obj_MinerGame;
    /// <summary>
    /// Set in Awake and cleared in CleanAllData; static methods test it for null to tell whether a
    /// game object currently exists.
    /// </summary>
    private static BY_MinerGame self;
    
    public GameObject Clone_HookBody;
    
    public GameObject go_GameBg;
    public GameObject Clone_Prop;
    
    /// <summary>
    /// Created on the first HandleAddFreeze call and then reused, so later freezes only rewind its
    /// animation.
    /// </summary>
    private GameObject effect_Freeze;
    
    private Animator animator_BingDong;
    
    /// <summary>
    /// Update uses this to decide whether fish and guns advance; EnterGame, PlayRedayGo and the
    /// push handlers rewrite it.
    /// </summary>
    public BY_MinerGame.GameState stateGame = BY_MinerGame.GameState.GAME_INGAME;

    /// <summary>
    /// Seat of the local player's gun in minerGunManage.m_arrGun; it stays 0 unless the two-player
    /// payload or the multiplayer setup changes it.
    /// </summary>
    public byte selfPosIndex;
    
    public BY_MinerGunManage minerGunManage;
    
    public BY_MinerFishManage fishManage;
    
    public Camera Camera3D;
    
    private BY_MinerGame.MinerGameModel gameModel;
    
    public bool isSendFinish;
    
    public static BY_MinerGame GetInstance()
    {
        return BY_MinerGame.self;
    }
    
    /// <summary>
    /// objEx carries a different thing per mode: in classic a non-null value starts the tutorial
    /// state instead of the ready-go, and in two-player mode it is the byte payload that Init
    /// parses. When a game object already exists, only ShowUI runs and the payload is ignored.
    /// </summary>
    public static void EnterGame(BY_MinerGame.MinerGameModel model, object objEx = null)
    {
        if (model == BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE)
        {
            UIManager.OpenUI(UI_Id.UIId_GoldenMiner, null, 0f, 0f);
        }
        else if (model == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
        {
            UIManager.OpenUI(UI_Id.UIId_MinerDouble, null, 0f, 0f);
        }
        else if (model == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
        {
            UIManager.OpenUI(UI_Id.UIId_MinerMultiplayer, null, 0f, 0f);
        }
        if (BY_MinerGame.self == null)
        {
            BY_MinerGame.Obj_MinerGame = new GameObject("Obj_MinerGame");
            // Unity runs Awake inside AddComponent, so self is already assigned on the next line;
            // gameModel must be set before Init because Init branches on it.
            BY_MinerGame.Obj_MinerGame.AddComponent<BY_MinerGame>();
            BY_MinerGame.self.gameModel = model;
            BY_MinerGame.self.Init(objEx);
            BY_GlobalMethod.SetDesignInfo();
        }
        else
        {
            BY_MinerGame.self.ShowUI(null);
        }
        // Assigned again so that a reused instance takes the newly requested mode.
        BY_MinerGame.self.gameModel = model;
        if (BY_MinerGame.self.gameModel == BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE)
        {
            if (objEx == null)
            {
                BY_MinerGame.self.PlayRedayGo();
                return;
            }
            BY_MinerGame.self.stateGame = BY_MinerGame.GameState.GAME_TEACH;
            return;
        }
        else
        {
            if (BY_MinerGame.self.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
            {
                BY_MinerGame.self.stateGame = BY_MinerGame.GameState.GAME_WAIT;
                return;
            }
            if (BY_MinerGame.self.gameModel == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
            {
                // PlayRedayGo immediately overwrites this with GAME_REDAYGO, so multiplayer ends
                // up in the ready-go state.
                BY_MinerGame.self.stateGame = BY_MinerGame.GameState.GAME_WAIT;
                BY_MinerGame.self.PlayRedayGo();
                return;
            }
            return;
        }
    }
    
    /// <summary>
    /// Runs before Init and ShowUI, so the managers, the hook-body prefab and the map all exist by
    /// the time the mode-specific setup runs.
    /// </summary>
    private void Awake()
    {
        BY_MinerGame.self = this;
        UI_GameFriendBeInvite.HideUI_special();
        BY_MinerParamRecord.CreateInstance();
        this.minerGunManage = new BY_MinerGunManage();
        this.fishManage = new BY_MinerFishManage();
        this.fishManage.Init();
        this.Clone_HookBody = (AssetUtil.GetAsset(0, "UIPrefab/GoldenMiner/Spr_Gunsight", true) as GameObject);
        BY_MinerTools.TransformReset(this.Clone_HookBody.transform, base.transform, Vector3.zero, Vector3.one);
        this.LoadMap();
    }
    
    /// <summary>
    /// Adds guns for the mode and shows the scene. In two-player mode the steps must consume the
    /// payload in exactly this order: a short count of (int, short) rows, a short count of (int,
    /// short, int) rows, the seat byte, an int and two UTF strings for the opponent's header, a
    /// robot flag byte and a skin byte.
    /// </summary>
    private void Init(object objEx)
    {
        if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE)
        {
            this.minerGunManage.AddMinerGun(true, this.selfPosIndex);
            this.ShowUI(null);
            return;
        }
        if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
        {
            this.Clone_Prop = (AssetUtil.GetAsset(0, "UIPrefab/GoldenMiner/MinerProp", true) as GameObject);
            BY_MinerTools.TransformReset(this.Clone_Prop.transform, base.transform, Vector3.zero, Vector3.one);
            DataInputStream dataInputStream = new DataInputStream((byte[])objEx, 0);
            int[][][] arrData = new int[2][][];
            short pairCount = dataInputStream.ReadShort2();
            int[][] pairRows = null;
            // Each row is appended to a new array; when the count is 0 the loop does not run and
            // pairRows stays null.
            for (short rowIndex = 0; rowIndex < pairCount; rowIndex += 1)
            {
                int[] item = new int[]
                {
                    dataInputStream.ReadInt2(),
                    dataInputStream.ReadShort2()
                };
                pairRows = Tools.addToIntArr2(pairRows, item);
            }
            arrData[0] = pairRows;
            short tripleCount = dataInputStream.ReadShort2();
            int[][] tripleRows = null;
            for (short rowIndex = 0; rowIndex < tripleCount; rowIndex += 1)
            {
                int[] item2 = new int[]
                {
                    dataInputStream.ReadInt2(),
                    dataInputStream.ReadShort2(),
                    dataInputStream.ReadInt2()
                };
                tripleRows = Tools.addToIntArr2(tripleRows, item2);
            }
            arrData[1] = tripleRows;
            byte seat = dataInputStream.ReadByte();
            // The seat byte picks which side is local; seat is then flipped to the opponent's seat
            // index, so it is used below as the opponent's gun and appended to the head data.
            if (seat == 0)
            {
                this.minerGunManage.AddMinerGun(true, this.selfPosIndex);
                this.minerGunManage.AddMinerGun(false, 1);
                seat = 1;
            }
            else
            {
                // A non-zero seat byte moves the local player to seat 1, and the opponent gets
                // seat 0.
                this.selfPosIndex = 1;
                this.minerGunManage.AddMinerGun(true, this.selfPosIndex);
                this.minerGunManage.AddMinerGun(false, 0);
                seat = 0;
            }
            string[] initData = new string[]
            {
                dataInputStream.ReadInt2().ToString(),
                dataInputStream.readUTF(),
                dataInputStream.readUTF(),
                seat.ToString()
            };
            BY_HookBase hookBase = this.minerGunManage.m_arrGun[seat];
            bool isRobot;
            // Only a flag byte of exactly 1 marks the opponent as a robot.
            if (dataInputStream.ReadByte() == 1)
            {
                isRobot = true;
            }
            else
            {
                isRobot = false;
            }
            byte skinType = dataInputStream.ReadByte();
            hookBase.SetRobot(isRobot, skinType);
            UI_MinerMatching.self.MatchingSetPlayerHead(initData);
            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).InitPlayerHead(initData);
            this.ShowUI(arrData);
            // The two-player panel that EnterGame opened (UI "217") is hidden once the payload is
            // applied.
            UIManager.HideUI(UI_Id.UIId_MinerDouble);
            return;
        }
        if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
        {
            // Seat 0 is the local human player and seats 1 to 3 are robot guns, all with skin type
            // 1.
            this.selfPosIndex = 0;
            this.minerGunManage.AddMinerGun(true, 0);
            this.minerGunManage.m_arrGun[0].SetRobot(false, 1);
            for (int i = 1; i < 4; i++)
            {
                this.minerGunManage.AddMinerGun(false, (byte)i);
                this.minerGunManage.m_arrGun[i].SetRobot(true, 1);
            }
            this.ShowUI(null);
        }
    }
    
    /// <summary>
    /// Scales the background's width by the ratio of screen width to 1200, with a floor of 1.04.
    /// For example, at a width of 1024 and a base x scale of 1, the scale is 0.853 and is raised to
    /// 1.04; at 1920 it becomes 1.6.
    /// </summary>
    private void LoadMap()
    {
        float widthRatio = (float)BY_GlobalData.w_Screen / 1200f;
        this.go_GameBg = Tools.makeInstance("BY/GoldenMiner/pref/DY_BG_1");
        Tools.setLayerRecursively(this.go_GameBg, 15);
        this.go_GameBg.transform.parent = base.transform;
        Transform bgTransform = this.go_GameBg.transform.FindChild("BG");
        Vector3 localScale = bgTransform.localScale;
        localScale.x *= widthRatio;
        if (localScale.x < 1.04f)
        {
            localScale.x = 1.04f;
        }
        bgTransform.localScale = localScale;
        GameObject go = Tools.makeInstance("BY/GoldenMiner/pref/DY_BG_haimian");
        Tools.setLayerRecursively(go, 11);
        go.transform.parent = base.transform;
        go = Tools.makeInstance("BY/GoldenMiner/pref/KG_CJ");
        go.transform.parent = base.transform;
        // PlayerLaunch does not use Camera3D; it raycasts through MyRoot's camera_UI_Info.
        this.Camera3D = go.transform.FindChild("Camera_fish").GetComponent<Camera>();
    }
    
    /// <summary>
    /// Hides the game and restores the lobby but keeps self and its managers alive, so a later
    /// EnterGame only needs to call ShowUI; ExitUI and DestroyUIAndData are the calls that destroy
    /// it.
    /// </summary>
    public static void HideUI()
    {
        UIManager.HideUI(UI_Id.UIId_GoldenMiner);
        UIManager.HideUI(UI_Id.UIId_MinerDouble);
        UIManager.HideUI(UI_Id.UIId_MinerTeach);
        BY_MinerParamRecord.CreateInstance().ClearData();
        if (BY_MinerGame.self != null)
        {
            BY_MinerGame.self.minerGunManage.HideUI();
            BY_MinerGame.self.fishManage.DestroyMinerFish();
            BY_MinerGame.self.go_GameBg.SetActive(false);
        }
        BY_MinerGame.ExitShowUI();
    }
    
    /// <summary>
    /// objEx is used only in two-player mode, where it is the row arrays parsed in Init and is
    /// passed on to the fish manager. Classic mode reads the current level from UI_MinerModeSelect
    /// instead, so that panel's self must exist.
    /// </summary>
    public void ShowUI(object objEx = null)
    {
        this.minerGunManage.ShowUI();
        this.go_GameBg.SetActive(true);
        this.fishManage.Obj_FishNode.SetActive(true);
        if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE)
        {
            this.fishManage.InitFishData(this.gameModel, UI_MinerModeSelect.self.levelManage.curLevel);
        }
        else if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
        {
            this.fishManage.InitFishData(this.gameModel, objEx);
            if (UI_MinerBase.GetInstance() != null)
            {
                ((UI_MinerDouble)UI_MinerDouble.GetInstance()).ShowArrow();
            }
        }
        else
        {
            this.fishManage.InitFishData(this.gameModel, null);
            if (UI_MinerBase.GetInstance() != null)
            {
                ((UI_MinerMultiplayer)UI_MinerMultiplayer.GetInstance()).ShowArrow();
            }
        }
        this.EnterHideUI();
    }
    
    private static void ExitShowUI()
    {
        MyRoot.self.camera_Lb_Bg.gameObject.SetActive(true);
        MyRoot.self.camera_UI_Bg.gameObject.SetActive(true);
        UI_Lb_Bottom.self.ShowUI(null);
        UI_LbBg.self.gameObject.SetActive(true);
        UI_Lb_Top.self.ShowUI(null);
    }
    
    /// <summary>
    /// Each lobby panel is null-checked before it is hidden, because those panels may not have been
    /// created yet.
    /// </summary>
    private void EnterHideUI()
    {
        MyRoot.self.camera_Lb_Bg.gameObject.SetActive(false);
        MyRoot.self.camera_UI_Bg.gameObject.SetActive(false);
        UI_Lb_Bottom.self.HideUI();
        UI_LbBg.self.gameObject.SetActive(false);
        UI_Lb_Top.self.HideUI();
        if (Happy_BuYu.Lobby.BY_LbChooseScenePanel.self != null && Happy_BuYu.Lobby.BY_LbChooseScenePanel.self.btn_ChooseRoom != null)
        {
            Happy_BuYu.Lobby.BY_LbChooseScenePanel.self.btn_ChooseRoom.gameObject.SetActive(false);
        }
        if (Happy_BuYu.Lobby.BY_LbRoomInfoPanel.self != null && Happy_BuYu.Lobby.BY_LbRoomInfoPanel.self.gameObject != null)
        {
            Happy_BuYu.Lobby.BY_LbRoomInfoPanel.self.gameObject.SetActive(false);
        }
        if (Happy_BuYu.Lobby.BY_LbIslandPanel.instance != null)
        {
            Happy_BuYu.Lobby.BY_LbIslandPanel.instance.m_goIsland.SetActive(false);
        }
    }
    
    /// <summary>
    /// Outside INGAME and VICTORY, fish move only during the ready-go countdown. VICTORY keeps the
    /// fish moving but runs no checks and no gun updates. While either tutorial is active, the fish
    /// stand still.
    /// </summary>
    public void Update()
    {
        if (this.stateGame != BY_MinerGame.GameState.GAME_INGAME && this.stateGame != BY_MinerGame.GameState.GAME_VICTORY)
        {
            if (this.stateGame == BY_MinerGame.GameState.GAME_REDAYGO && (!UI_MinerTeach.DoTeaching && !UI_ClassicMinerTeach.DoTeaching))
            {
                this.fishManage.UpdateDelay();
            }
            return;
        }
        if (!UI_MinerTeach.DoTeaching && !UI_ClassicMinerTeach.DoTeaching)
        {
            this.fishManage.UpdateDelay();
        }
        if (this.stateGame == BY_MinerGame.GameState.GAME_VICTORY)
        {
            return;
        }
        // An empty fish list ends the round: classic forces the finish, two-player switches to
        // TIMEOUT, and multiplayer does nothing and returns again on every frame.
        if (this.fishManage.lisFishs.Count <= 0)
        {
            if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE)
            {
                ((UI_GoldenMiner)UI_GoldenMiner.GetInstance()).ForceFinish();
            }
            else if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
            {
                this.SetGameState(BY_MinerGame.GameState.GAME_TIMEOUT);
            }
            else if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
            {
            }
            return;
        }
        // A lost connection sets TIMEOUT, so from the next frame Update returns early and the
        // alert is raised only once; the guns still update during the current frame.
        if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE && BY_MinerDoubleNet.self != null && !BY_MinerDoubleNet.self.socketClient.IsConnect())
        {
            this.SetGameState(BY_MinerGame.GameState.GAME_TIMEOUT);
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_004"), null, new MessageCallBack(BY_MinerGame.self.ExceptionExit), false, null, 0, new MessageCallBack(BY_MinerGame.self.ExceptionExit), 0, BY_AlertPanel.ShowType.type_Common);
        }
        if (this.minerGunManage != null)
        {
            this.minerGunManage.UpdateDelay();
            this.minerGunManage.DetectionGollider(this.fishManage.lisFishs);
        }
    }
    
    public BY_MinerGame.GameState GetGameState()
    {
        return this.stateGame;
    }
    
    /// <summary>
    /// Writes through self rather than this; the two are the same object while the game exists.
    /// </summary>
    public void SetGameState(BY_MinerGame.GameState gameState)
    {
        BY_MinerGame.self.stateGame = gameState;
    }
    
    public BY_MinerGame.MinerGameModel GetGameModel()
    {
        return this.gameModel;
    }
    
    /// <summary>
    /// Sets the state first, then starts the mode panel's countdown animation and places the ships
    /// through minerGunManage.
    /// </summary>
    public void PlayRedayGo()
    {
        BY_MinerGame.self.stateGame = BY_MinerGame.GameState.GAME_REDAYGO;
        if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE)
        {
            ((UI_GoldenMiner)UI_GoldenMiner.GetInstance()).PlayPanda();
        }
        else if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
        {
            ((UI_MinerDouble)UI_MinerDouble.GetInstance()).PlayReadyGo();
        }
        else if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
        {
            ((UI_MinerMultiplayer)UI_MinerMultiplayer.GetInstance()).PlayReadyGo();
        }
        BY_MinerGame.self.minerGunManage.PutShip();
    }
    
    /// <summary>
    /// Returns true only when a collider is hit, the touch lies at or below y 200 in a centred 1200
    /// by 720 space, and the local gun accepts the launch.
    /// </summary>
    public bool PlayerLaunch()
    {
        RaycastHit raycastHit;
        Ray ray = MyRoot.self.camera_UI_Info.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out raycastHit))
        {
            Vector3 touchPos = Vector3.zero;
            touchPos = MyRoot.self.camera_UI_Info.WorldToScreenPoint(raycastHit.point);
            // Maps the screen point into a space centred on the origin. For example, at a screen
            // width of 1920 and height 1080, a touch at (960, 900) becomes (0, 240), which is
            // above 200 and so is rejected.
            touchPos = Tools.GetVector3(touchPos.x * 1200f / (float)BY_GlobalData.w_Screen - 600f, touchPos.y * 720f / (float)BY_GlobalData.h_Screen - 360f, 0f);
            if (touchPos.y > 200f)
            {
                return false;
            }
            if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE && UI_MinerBase.GetInstance() != null)
            {
                ((UI_GoldenMiner)UI_MinerBase.GetInstance()).ClickEffect(touchPos);
            }
            if (this.minerGunManage.m_arrGun[this.selfPosIndex].LaunchHook(touchPos))
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Assumes the two-seat layout: it returns whichever of seats 0 and 1 is not the local one.
    /// </summary>
    public BY_HookBase GetOtherGun()
    {
        if (this.selfPosIndex == 0)
        {
            return this.minerGunManage.m_arrGun[1];
        }
        return this.minerGunManage.m_arrGun[0];
    }
    
    /// <summary>
    /// Removes the fish from the manager by its main id. In the networked modes, a remote human
    /// hook's grab is cleared so that a later catch push for that seat does not count the fish
    /// twice.
    /// </summary>
    public void HandleCaughtFish(BY_MinerFishBase fish, BY_HookBase catchFishHook = null)
    {
        this.fishManage.RemoveFishById(fish.m_iMainID, false);
        if (this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE || this.gameModel == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
        {
            if (catchFishHook != null && !catchFishHook.isSelf && !catchFishHook.robot)
            {
                this.minerGunManage.m_arrGun[catchFishHook.posIndex].grab_fishBase = null;
            }
        }
    }
    
    /// <summary>
    /// On a repeat freeze, any pending hide is cancelled and the animation restarts from time 0 at
    /// normal speed, so overlapping freezes do not hide the effect halfway through.
    /// </summary>
    public void HandleAddFreeze()
    {
        if (this.effect_Freeze == null)
        {
            this.effect_Freeze = (AssetUtil.GetAsset(0, "GoldenMiner/eff_game/eff_KG_bingdong", true) as GameObject);
            this.effect_Freeze.transform.parent = base.transform;
            this.effect_Freeze.transform.position = Tools.GetVector3(0f, -2.613f, 7.69f);
            float widthRatio = (float)BY_GlobalData.w_Screen / 1200f;
            Vector3 localScale = this.effect_Freeze.transform.localScale;
            localScale.x *= widthRatio;
            if (localScale.x < 1.04f)
            {
                localScale.x = 1.04f;
            }
            this.effect_Freeze.transform.localScale = localScale;
            this.animator_BingDong = this.effect_Freeze.GetComponent<Animator>();
        }
        else if (this.animator_BingDong != null)
        {
            base.CancelInvoke("FreezeEffectHide");
            this.animator_BingDong.Play("eff_bingdong_1", 0, 0f);
            this.animator_BingDong.speed = 1f;
            this.animator_BingDong.Play("eff_bingdong_1");
        }
        this.effect_Freeze.SetActive(true);
        this.fishManage.AddFreeze();
    }
    
    /// <summary>
    /// Plays the same clip backward from its end, and hides the effect 0.5 seconds later through
    /// Invoke. The method name string must match FreezeEffectHide, or the effect stays visible.
    /// </summary>
    public void RemoveFreeze()
    {
        if (this.animator_BingDong != null)
        {
            this.animator_BingDong.Play("eff_bingdong_1", 0, 1f);
            this.animator_BingDong.speed = -1f;
            this.animator_BingDong.Play("eff_bingdong_1");
        }
        base.Invoke("FreezeEffectHide", 0.5f);
        this.fishManage.RemoveFreeze();
    }
    
    private void FreezeEffectHide()
    {
        if (this.effect_Freeze != null)
        {
            this.effect_Freeze.SetActive(false);
        }
    }
    
    /// <summary>
    /// Decodes server pushes by action code. Each branch builds its own stream and reads its fields
    /// in a fixed order; unknown codes, and seat bytes beyond the gun array where they are checked,
    /// are ignored.
    /// </summary>
    public void PushListener(int act, byte[] data, int len)
    {
        // Code 5 carries a seat byte and a float angle, and makes that seat's gun launch toward
        // the angle.
        if (act == 5)
        {
            DataInputStream dataInputStream = new DataInputStream(data, 0);
            byte seatIndex = dataInputStream.ReadByte();
            float angle = dataInputStream.ReadFloat2();
            if (seatIndex < this.minerGunManage.m_arrGun.Length)
            {
                this.minerGunManage.m_arrGun[seatIndex].OtherLaunchHook(angle, true);
                return;
            }
        }
        else
        {
            // Codes 6 and 19 skip the first byte and read a result byte. Code 6 applies it to the
            // local seat and code 19 to seat 1, with no range check.
            if (act == 6 || act == 19)
            {
                CPrint.printString("收到捕获时间 = " + Tools.GetTime_Local());
                DataInputStream dataInputStream = new DataInputStream(data, 0);
                dataInputStream.ReadByte();
                byte catchResult = dataInputStream.ReadByte();
                byte seatIndex = this.selfPosIndex;
                if (act == 19)
                {
                    seatIndex = 1;
                }
                if (CPrint.isPrint)
                {
                    CPrint.printString(string.Concat(new object[]
                    {
                        "返回捕获结果 posIndex = ",
                        seatIndex,
                        ", catchResult = ",
                        catchResult
                    }));
                }
                this.minerGunManage.m_arrGun[seatIndex].ColliderResult(catchResult);
                return;
            }
            // Code 7 reports a catch by another seat. If that seat still holds an earlier fish,
            // its score is credited and the fish is removed first; then the new fish is looked up
            // by main id, and the collision result 1 is applied only if it is found.
            if (act == 7)
            {
                DataInputStream dataInputStream = new DataInputStream(data, 0);
                byte seatIndex = dataInputStream.ReadByte();
                int id = dataInputStream.ReadInt2();
                if (CPrint.isPrint)
                {
                    CPrint.printString(string.Concat(new object[]
                    {
                        "收到对方捕获推送 posIndex = ",
                        seatIndex,
                        ", fishMainId = ",
                        id
                    }));
                }
                if (seatIndex < this.minerGunManage.m_arrGun.Length)
                {
                    if (this.minerGunManage.m_arrGun[seatIndex].grab_fishBase != null)
                    {
                        ((UI_MinerDouble)UI_MinerDouble.GetInstance()).TweenBack(this.minerGunManage.m_arrGun[seatIndex].grab_fishBase.score, seatIndex);
                        BY_MinerGame.GetInstance().HandleCaughtFish(this.minerGunManage.m_arrGun[seatIndex].grab_fishBase, this.minerGunManage.m_arrGun[seatIndex]);
                    }
                    this.minerGunManage.m_arrGun[seatIndex].grab_fishBase = this.fishManage.GetFishByMainId(id);
                    if (this.minerGunManage.m_arrGun[seatIndex].grab_fishBase != null)
                    {
                        this.minerGunManage.m_arrGun[seatIndex].ColliderResult(1);
                    }
                    return;
                }
            }
            else if (act == 8)
            {
                DataInputStream dataInputStream = new DataInputStream(data, 0);
                short fishCount = dataInputStream.ReadByte();
                int[][] fishRows = null;
                for (short rowIndex = 0; rowIndex < fishCount; rowIndex += 1)
                {
                    int[] item = new int[]
                    {
                        dataInputStream.ReadInt2(),
                        dataInputStream.ReadShort2(),
                        dataInputStream.ReadInt2()
                    };
                    fishRows = Tools.addToIntArr2(fishRows, item);
                }
                this.fishManage.DoubleAddFish(fishRows, 1);
            }
            else if (act == 12)
            {
                DataInputStream dataInputStream = new DataInputStream(data, 0);
                int mainId = dataInputStream.ReadInt2();
                byte removeType = dataInputStream.ReadByte();
                this.fishManage.RemoveFishById(mainId, true);
                if (removeType == 4)
                {
                    byte locusId = dataInputStream.ReadByte();
                    this.fishManage.ResetFishLocus(locusId);
                }
            }
            else
            {
                if (act == 18)
                {
                    this.fishManage.ResetFishLocus(0);
                    return;
                }
                // Codes 9 and 16 use the same row format as code 8 but add fish with modes 3 and
                // 4.
                if (act == 9 || act == 16)
                {
                    DataInputStream dataInputStream = new DataInputStream(data, 0);
                    short fishCount = dataInputStream.ReadByte();
                    int[][] fishRows = null;
                    for (short rowIndex = 0; rowIndex < fishCount; rowIndex += 1)
                    {
                        int[] item2 = new int[]
                        {
                            dataInputStream.ReadInt2(),
                            dataInputStream.ReadShort2(),
                            dataInputStream.ReadInt2()
                        };
                        fishRows = Tools.addToIntArr2(fishRows, item2);
                    }
                    if (act == 9)
                    {
                        this.fishManage.DoubleAddFish(fishRows, 3);
                        return;
                    }
                    if (act == 16)
                    {
                        this.fishManage.DoubleAddFish(fishRows, 4);
                        return;
                    }
                }
                else if (act == 14)
                {
                    DataInputStream dataInputStream = new DataInputStream(data, 0);
                    float time = dataInputStream.ReadFloat2();
                    byte seatIndex = 0;
                    if (this.selfPosIndex == 0)
                    {
                        seatIndex = 1;
                    }
                    else
                    {
                        seatIndex = 0;
                    }
                    if (seatIndex < this.minerGunManage.m_arrGun.Length)
                    {
                        this.minerGunManage.m_arrGun[seatIndex].SyncTimer(time);
                        return;
                    }
                }
                else if (act == 17)
                {
                    DataInputStream dataInputStream = new DataInputStream(data, 0);
                    int iUserId = dataInputStream.ReadInt2();
                    int skillId = dataInputStream.ReadInt2();
                    byte seatIndex = 0;
                    BY_MinerPropGoods propGoods = new BY_MinerPropGoods(skillId);
                    if (BY_GlobalData.m_iUserId == iUserId)
                    {
                        if (this.selfPosIndex == 0)
                        {
                            seatIndex = 1;
                        }
                        else
                        {
                            seatIndex = 0;
                        }
                        if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_REDUCESPEED)
                        {
                            this.minerGunManage.AddGunState(seatIndex, BY_HookBase.Effect_TYPE.TYPE_SlowSpeed2_STATUS, propGoods);
                        }
                    }
                    else
                    {
                        seatIndex = this.selfPosIndex;
                        if (propGoods != null && propGoods.m_GoodsEffect != null)
                        {
                            if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_INKBALL)
                            {
                                ((BY_GunsightDouble)this.minerGunManage.m_arrGun[this.selfPosIndex]).HandInkBall(propGoods);
                            }
                            else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_REDUCESPEED)
                            {
                                ((BY_GunsightDouble)this.minerGunManage.m_arrGun[this.selfPosIndex]).HandSpeedSlow(propGoods);
                            }
                        }
                    }
                    this.minerGunManage.UserMinerProp(seatIndex, propGoods);
                }
            }
        }
    }
    
    /// <summary>
    /// Full teardown: destroys the game panels and the game object, the two-player network UI and
    /// the matching panel, then restores the lobby.
    /// </summary>
    public static void ExitUI()
    {
        BY_MinerGame.DestroyUIAndData();
        BY_MinerDoubleNet.DestroyUI();
        UIManager.DestroyUI(UI_Id.UIId_MinerMatching);
        BY_MinerGame.ExitShowUI();
    }
    
    /// <summary>
    /// Used as the alert callback when the two-player connection drops. It tears down with reason 2
    /// and reopens the mode-select panel.
    /// </summary>
    public void ExceptionExit()
    {
        BY_MinerGame.ModeExitShowUI(2);
        UIManager.OpenUI(UI_Id.UIId_MinerModeSelect, null, 0f, 0f);
    }
    
    /// <summary>
    /// Reason 1 shows only the top bar, reason 2 also destroys the network and matching UI, and
    /// reason 3 restores the lobby's bottom bar, background and light panel. Any other value,
    /// including the default 0, does only the shared teardown above.
    /// </summary>
    public static void ModeExitShowUI(int reason = 0)
    {
        BY_MinerGame.DestroyUIAndData();
        BY_MinerGame.SetShowHideUI();
        UI_Lb_Top.self.btn_Back.gameObject.SetActive(true);
        UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_CopyMap;
        if (reason == 1)
        {
            UI_Lb_Top.self.ShowUI(null);
            return;
        }
        if (reason == 2)
        {
            BY_MinerDoubleNet.DestroyUI();
            UIManager.DestroyUI(UI_Id.UIId_MinerMatching);
            UI_Lb_Top.self.ShowUI(null);
            return;
        }
        if (reason == 3)
        {
            UI_RunningPackLlight.self.gameObject.SetActive(true);
            UI_Lb_Bottom.self.ShowUI(null);
            UI_LbBg.self.gameObject.SetActive(true);
            UI_Lb_Top.self.ShowUI(null);
        }
    }
    
    public static void SetShowHideUI()
    {
        MyRoot.self.camera_Lb_Bg.gameObject.SetActive(true);
        MyRoot.self.camera_UI_Bg.gameObject.SetActive(true);
        UI_LbBg.self.gameObject.SetActive(true);
        if (UI_RankingPanel.self != null)
        {
            UI_RankingPanel.self.gameObject.SetActive(false);
        }
        if (UI_RunningPackLlight.self != null)
        {
            UI_RunningPackLlight.self.gameObject.SetActive(false);
        }
        MyRoot.self.anchor_Bottom_UI_Bg.gameObject.SetActive(false);
        MyRoot.self.anchor_Right_UI_Bg.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// In two-player mode, every gun's buff props are removed before the managers are cleared,
    /// which relies on each gun being a BY_GunsightDouble.
    /// </summary>
    public static void DestroyUIAndData()
    {
        UIManager.DestroyUI(UI_Id.UIId_GoldenMiner);
        UIManager.DestroyUI(UI_Id.UIId_MinerTeach);
        UIManager.DestroyUI(UI_Id.UIId_MinerDouble);
        UIManager.DestroyUI(UI_Id.UIId_MinerMultiplayer);
        if (BY_MinerGame.self != null)
        {
            if (BY_MinerGame.self.gameModel == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
            {
                for (byte b = 0; b < BY_MinerGame.self.minerGunManage.m_arrGun.Length; b += 1)
                {
                    ((BY_GunsightDouble)BY_MinerGame.self.minerGunManage.m_arrGun[b]).buffProp.RemoveAllProp();
                }
            }
            BY_MinerGame.self.CleanAllData();
        }
    }
    
    /// <summary>
    /// Destroys the root object and clears self, so the next EnterGame runs Awake and Init again.
    /// </summary>
    public void CleanAllData()
    {
        this.minerGunManage.CleanAllData();
        this.fishManage.CleanAllData();
        UnityEngine.Object.Destroy(BY_MinerGame.Obj_MinerGame);
        BY_MinerGame.self = null;
    }
    
    /// <summary>
    /// Values are used by name only; order matters only where the code compares states directly.
    /// </summary>
    public enum GameState
    {
        GAME_TEACH,
        
        GAME_REDAYGO,
        
        GAME_INGAME,
        
        GAME_PAUSE,
        
        GAME_LEAVE,
        
        GAME_VICTORY,
        
        GAME_OVER,
        
        GAME_TIMEOUT,
        
        GAME_STEPOUT,
        
        GAME_WAIT
    }
    
    public enum MinerGameModel
    {
        MODEL_Classic_TYPE,
        
        MODEL_Double_TYPE,
        
        MODEL_Multiplayer_TYPE,

        // Other names of the single-player classic mode used by the hook, fish and gun code.
        MODEL_Common_TYPE = MODEL_Classic_TYPE,

        MODEL_One_Piont_TYPE = MODEL_Classic_TYPE,

        MODEL_STANDALONE_TYPE = MODEL_Classic_TYPE,

        MODEL_Multi = MODEL_Classic_TYPE
    }
}
}
