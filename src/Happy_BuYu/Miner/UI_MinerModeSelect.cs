/*
 * Mode selection panel for the miner game, offering a classic single-player mode and a timed
 * double battle. Static flags isGetInfo, isEnterMatching and isAlert block further clicks while
 * map data loads or a match is being sought. HandleStartMatch arms a 3 s timer that lets later
 * clicks show a "still matching" message, and CloseInvoke resets it. ShowUI builds the reward text
 * from BY_MinerDoubleData and rearranges the shared top bar; HideUI puts the bar back. Update
 * switches the room animations whenever the double mode opens or closes. Classic entry either
 * reuses cached level data or requests it, and InitClassicModelMapLevel feeds it to levelManage
 * before opening the copy map.
 */
using System;
using System.Collections.Generic;
using PokerCommon;
using PokerCommon.Util;
using Happy_BuYu.UITool;
using UnityEngine;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Miner {
    public class UI_MinerModeSelect : BY_BasePanel {

        private const string TAG = "UI_MinerModeSelect ";

        public static UI_MinerModeSelect self;

        public UIButton btn_Classic;
        public UISprite spr_SinglePerson;
        public UIButton btn_Double;
        public UISprite spr_DoubleBattle;
        public UIToggle tog_choose;
        public GameObject go_StartTime, go_Matching;
        public UILabel lb_DoubleOpenTime;
        public UISprite spr_Award;
        public UILabel lb_AwardCount;

        public UnityEngine.Animator UI_zzl_room01;

        public UnityEngine.GameObject go_Mode1Eff;

        public UnityEngine.Animator UI_zzl_room02;

        public UnityEngine.Animator hetun;
        public UnityEngine.GameObject hetunEye;

        public string awardTipsStr;

        public UILabel lb_MatchCount;

        public UIButton btn_DoubleTips;
        public UITexture trans_DoubleTips;
        public UILabel lb_DoubleTipsContent;
        public UIButton btn_DoubleTipsClose;

        public UILabel lb_SendActivityTips;

        public string fishTipsStr;
        public string goldTipsStr;

        public UISprite spr_title_libpic;


        public Vector3 rememberGoldVPos, rememberDiamondVPos, rememberEnenyVPos;

        /// <summary>
        /// One row per block of 100 levels, plus one more. With 250 levels this gives 250 / 100 + 1
        /// = 3 rows, each null until assigned.
        /// </summary>
        public int[][] levelScoreArr;
        public BY_MinerLevelManage levelManage;

        /// <summary>
        /// 当前获取Area的数量
        /// </summary>
        public int curGetAreaNum = 1;

        public static bool isGetInfo;
        public static bool isEnterMatching;
        public static bool isAlert;

        public static void Clear() {
            isGetInfo = false;
            isEnterMatching = false;
            isAlert = false;
        }

        public override void Awake() {
            self = this;
            base.Awake();

            // Row count must match the loop bound in InitClassicModelMapLevel, which indexes this
            // array with the same formula.
            levelScoreArr = new int[BY_GoldenMinerData.GetAllLevelData().Count / 100 + 1][];
            levelManage = new BY_MinerLevelManage();

            lb_DoubleOpenTime.text = BY_MinerDoubleData.GetMinerDoubleOpenTimeAndEndTime() + TextLib.GetText("alert_132");
            go_StartTime = btn_Double.transform.FindChild("trans_StartTime").gameObject;
            go_Matching = btn_Double.transform.FindChild("trans_Matching").gameObject;

            UI_zzl_room01 = btn_Classic.transform.FindChild("spr/UI_zzl_room01").GetComponent<Animator>();
            go_Mode1Eff = UI_zzl_room01.transform.FindChild("eff").gameObject;

            UI_zzl_room02 = btn_Double.transform.FindChild("spr/UI_zzl_room02").GetComponent<Animator>();
            hetun = UI_zzl_room02.transform.FindChild("hetun").GetComponent<Animator>();
            hetunEye = hetun.transform.FindChild("eye").gameObject;

            awardTipsStr = TextLib.GetText("alert_693");
            lb_DoubleTipsContent.text = TextLib.GetText("alert_713");
            lb_SendActivityTips.text = TextLib.GetText("alert_718");

            fishTipsStr = TextLib.GetText("alert_715");
            goldTipsStr = TextLib.GetText("alert_716");

            LabReadMoreFormLib();

            curGetAreaNum = 1;
        }

        /// <summary>
        /// Runs as the UI_Loading callback. Setting isGetInfo first makes OnClick ignore every
        /// button until EnterMinerModelSelect or Clear resets it. Guests open the map at once.
        /// Other players need friend data first, so an empty list sends a friend rank request
        /// instead of opening.
        /// </summary>
        private void BtnClassic_operation(object value) {
            isGetInfo = true;
            if(BY_GlobalData.IsGuest()) {
                GetMapDataAndOpen();
            } else {
                if(BY_GoldenMinerData.list_friendData.Count > 0) {
                    GetMapDataAndOpen();
                } else {
                    BY_MinerNetSender.SendGetMinerRoundFriendRank(1);
                }
            }
        }

        protected override void OnClick(UnityEngine.GameObject go) {
            Debug.Log("UI_MinerModeSelect OnClick() go = " + go.name);
            // While data loads or a match is pending, every click is swallowed. During matching
            // the click may also show the waiting message, once SetAlert has fired.
            if(isGetInfo || isEnterMatching) {
                if(isEnterMatching) {
                    ResponseMatching();
                }
                return;
            }
            if(go == btn_Classic.gameObject) {
                if(FunctionControl.GetFunctionIsOpen("169", true)) {
                    UI_Loading.Init(BtnClassic_operation, null, true);
                }
            } else if(go == btn_Double.gameObject) {
                if(FunctionControl.GetFunctionIsOpen("217", true)) {
                    // Double battle needs, in order: its function flag, fewer games played than
                    // maxMatch, and the mode being open now. A closed mode shows its open and end
                    // times; too many games shows a different message.
                    if(BY_MinerDoubleData.gameCount < BY_MinerDoubleData.maxMatch) {
                        if(!BY_MinerDoubleData.GetMinerDoubleIsOpen()) {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_083", BY_MinerDoubleData.GetMinerDoubleOpenTimeAndEndTime()), String.Empty, null, false, null, 0, null, false,BY_AlertPanel.ShowType.type_Common);
                            return;
                        }
                        // The matching flag is raised before the server request, so clicks made
                        // while the reply is pending are already blocked.
                        HandleStartMatch();
                        BY_MinerNetSender.SendGetMinerDoubleServer(1);
                    } else {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_712"));
                    }
                }
            } else if(go == tog_choose.gameObject) {
                // Saves the toggle as 1 or 0 in BY_GlobalData.isDoublePush, then stores it locally
                // and sends it on.
                if(tog_choose.value) {
                    BY_GlobalData.isDoublePush = 1;
                } else {
                    BY_GlobalData.isDoublePush = 0;
                }
                NotifyLocal.SavePrefsData_IsPush();
                NotifyLocal.SetPushToServiceByFunction();
            } else if(go == btn_DoubleTipsClose.gameObject || go == trans_DoubleTips.gameObject) {
                // Closing the tips restores the classic-room effect. Deactivating and reactivating
                // UI_zzl_room01 makes its Animator start over; opening the tips does the same but
                // hides the effect.
                go_Mode1Eff.SetActive(true);
                UI_zzl_room01.gameObject.SetActive(false);
                UI_zzl_room01.gameObject.SetActive(true);
                trans_DoubleTips.gameObject.SetActive(false);
            } else if(go == btn_DoubleTips.gameObject) {
                go_Mode1Eff.SetActive(false);
                UI_zzl_room01.gameObject.SetActive(false);
                UI_zzl_room01.gameObject.SetActive(true);
                trans_DoubleTips.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The alert timer is only scheduled while this panel exists and is active. Until it fires,
        /// clicks during matching stay silent.
        /// </summary>
        public void HandleStartMatch() {
            isEnterMatching = true;
            if(self != null && self.gameObject.activeSelf) {
                self.Invoke("SetAlert", 3f);
            }
        }

        public void SetAlert() {
            isAlert = true;
        }

        /// <summary>
        /// Static so it can be called without the panel instance; it only posts the message once
        /// isAlert has been set by the timer.
        /// </summary>
        public static void ResponseMatching() {
            if(isAlert) {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_862"));
            }
        }

        /// <summary>
        /// Clears both matching flags and cancels any pending SetAlert, so a later match starts
        /// with a fresh 3 s delay.
        /// </summary>
        public static void CloseInvoke() {
            isEnterMatching = false;
            isAlert = false;
            if(self != null) {
                self.CancelInvoke("SetAlert");
            }
        }

        public override void HideUI() {
            base.HideUI();
            SetTopBarShow(false);
        }

        public override void DestroyUI() {
            // Level data is cleared before the base teardown, and the static self is dropped so
            // static callers stop using this instance.
            levelManage.CleanAllData();
            base.DestroyUI();
            self = null;
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        public override void ShowUI(object objEx) {
            base.ShowUI(objEx);
            // Resetting curModel to ModelType_No ensures the next Update sees a change and applies
            // the room visuals, whatever the mode was last time.
            curModel = ModelType.ModelType_No;
            isOpenFriendUI = false;

            if(BY_GlobalData.isDoublePush == 1) {
                tog_choose.value = true;
            } else { //为0或其他情况
                tog_choose.value = false;
            }
            int goldType = BY_MinerDoubleData.GetCurCurrency();
            // payData is the reward tier matched to the accumulated integral; null means no tier
            // was matched.
            MinerDoubleRewardPaymentData payData = BY_MinerDoubleData.GetRewardPaymentByIntegral(BY_MinerDoubleData.accumulatedIntegral);
            string str = String.Empty;

            if(BY_MinerDoubleData.GetMinerDoubleIsOpen()) {
                if(payData != null) {
                    string[] strArr = GameTools.GetGoodsInfoStrArrByNumId(goldType);
                    // With a tier and no games played yet, only the reward amount is shown.
                    // goldType 0 picks goldReward and 6 picks fishCoinReward; any other type
                    // leaves the amount at 0.
                    if(BY_MinerDoubleData.gameCount <= 0) {
                        int gTempCount = 0;
                        if(goldType == 0) {
                            gTempCount = payData.goldReward;
                        } else if(goldType == 6) { //渔币
                            gTempCount = payData.fishCoinReward;
                        }
                        str = TextLib.GetText("alert_722", gTempCount) + strArr[0];
                    } else {
                        // Points still needed. For example, a lower limit of 500 and 320
                        // accumulated gives 500 - 320 = 180.
                        int subIntegral = payData.integralLowerLimit - BY_MinerDoubleData.accumulatedIntegral; //还差积分
                        int gTempCount = 0;
                        if(goldType == 0) {
                            gTempCount = payData.goldReward;
                        } else if(goldType == 6) { //渔币
                            gTempCount = payData.fishCoinReward;
                        }
                        str = TextLib.GetText("alert_706", subIntegral,
                                                        gTempCount, BY_MinerDoubleData.accumulatedIntegral,
                                                        BY_MinerDoubleData.winningStreakCount) + strArr[0];
                    }
                } else { //没有达标
                    int awardTemp = BY_MinerDoubleData.GetAwardSumByGoldType(goldType);
                    str = TextLib.GetText("alert_721", BY_MinerDoubleData.accumulatedIntegral, awardTemp);
                }
                lb_MatchCount.text = TextLib.GetText("alert_707", BY_MinerDoubleData.gameCount);
                lb_MatchCount.gameObject.SetActive(true);
            } else {
                lb_MatchCount.gameObject.SetActive(false);
                if(goldType == 0) { //是金币
                    str = goldTipsStr;
                } else if(goldType == 6) { //渔币
                    str = fishTipsStr;
                }
            }
            lb_AwardCount.text = str;
            SetTopBarShow(true);

            this.gameObject.SetActive(true);
        }

        public enum ModelType {
            /// <summary>
            /// 经典模式
            /// </summary>
            ModelType_Classic,
            /// <summary>
            /// 双人对战
            /// </summary>
            ModelType_Double,
            ModelType_No
        }

        /// <summary>
        /// 当前显示的模式
        /// </summary>
        public ModelType curModel;

        /// <summary>
        /// Polls the open state every frame but only touches the scene objects when the mode flips.
        /// Classic shows the start-time marker and room 1 effects; double shows the matching marker
        /// and the room 2 and hetun animators.
        /// </summary>
        private void Update() {
            ModelType old = curModel;
            if(BY_MinerDoubleData.GetMinerDoubleIsOpen()) {
                curModel = ModelType.ModelType_Double;
            } else {
                curModel = ModelType.ModelType_Classic;
            }
            if(old != curModel) {
                if(curModel == ModelType.ModelType_Classic) { //目前是经典模式
                    go_StartTime.SetActive(true);
                    go_Matching.SetActive(false);
                    UI_zzl_room01.enabled = true;
                    go_Mode1Eff.SetActive(true);
                    UI_zzl_room02.enabled = false;
                    hetun.enabled = false;
                    hetunEye.SetActive(false);
                } else { //目前是双人对战
                    go_StartTime.SetActive(false);
                    go_Matching.SetActive(true);
                    UI_zzl_room01.enabled = false;
                    go_Mode1Eff.SetActive(false);
                    UI_zzl_room02.enabled = true;
                    hetun.enabled = true;
                    hetunEye.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Static entry point that finishes and hides the loading screen, clears isGetInfo so
        /// clicks work again, opens this panel, and hides the bottom bar and UI "-201".
        /// </summary>
        public static void EnterMinerModelSelect() {
            UI_Loading.SetProgress(1f, false);
            UI_Loading.HideLoading();
            isGetInfo = false;
            UIManager.OpenUI(UI_Id.UIId_MinerModeSelect, null, 0f, 0f);
            UI_Lb_Bottom.self.gameObject.SetActive(false);
            UIManager.HideUI("-201");
        }

        /// <summary>
        /// Hides this panel by its Num before opening the copy map with argument 1.
        /// </summary>
        public void EnterClassic() {
            UIManager.HideUI(this.Num);
            UIManager.OpenUI(UI_Id.UIId_Lb_CopyMap, 1, 0f, 0f);
        }

        /// <summary>
        /// 当前玩家是否打开好友的UI
        /// </summary>
        public bool isOpenFriendUI = false;

        /// <summary>
        /// 点击金币模式时获取地图数据并进入
        /// </summary>
        public void GetMapDataAndOpen() {
            // Goes through the static self, not this. Cached levels are initialised and opened at
            // once; with no levels, the area round score for curGetAreaNum is requested and
            // nothing opens here.
            if(self.levelManage.lisLevels.Count > 0) {
                InitClassicModelMapLevel();
            } else {
                BY_MinerNetSender.SendGetMinerAreaRoundScore(curGetAreaNum);
            }
        }

        public void InitClassicModelMapLevel() {
            // Loops over the same row count levelScoreArr was sized with, passing each row and its
            // index to levelManage before the map opens.
            for(int i = 0;i < BY_GoldenMinerData.GetAllLevelData().Count / 100 + 1;i++) {
                levelManage.Init(levelScoreArr[i], i);
            }
            EnterClassic();
        }

        public List<UnityEngine.GameObject> hideList = new List<UnityEngine.GameObject>();
        public List<UnityEngine.GameObject> showList = new List<UnityEngine.GameObject>();

        /// <summary>
        /// Showing moves the tm_Coupon child to x 240, saving its old position in
        /// rememberDiamondVPos. It moves tm_TiLi to x 30, saving its old position in
        /// rememberEnenyVPos, and attaches the energy behaviour. An active tm_Diamond is hidden.
        /// Moved and hidden objects are recorded in showList and hideList.
        /// </summary>
        private void SetTopBarShow(bool isShow) {
            if(hideList == null) {
                hideList = new List<UnityEngine.GameObject>();
                showList = new List<UnityEngine.GameObject>();
            }
            if(isShow) {
                for(int i = 0;i < UI_Lb_Top.self.transform.childCount;i++) {
                    Transform trans = UI_Lb_Top.self.transform.GetChild(i);
                    if(trans.name.Equals("tm_Coupon")) {
                        rememberDiamondVPos = trans.localPosition;
                        trans.localPosition = new Vector3(240, trans.localPosition.y, trans.localPosition.z);
                        showList.Add(trans.gameObject);
                    } else if(trans.name.Equals("tm_TiLi")) {
                        rememberEnenyVPos = trans.localPosition;
                        trans.localPosition = new Vector3(30, trans.localPosition.y, trans.localPosition.z);
                        UI_MinerEnergy.AddAO_TiLiClassToTiliObj(trans.gameObject);
                        showList.Add(trans.gameObject);
                    } else if(trans.name.Equals("tm_Diamond")) {
                        if(trans.gameObject.activeSelf) {
                            trans.gameObject.SetActive(false);
                            hideList.Add(trans.gameObject);
                        }
                    }
                }
            } else {
                // Hiding restores the saved positions and reactivates only the objects this panel
                // hid. It then sets both lists to null, which the null check above uses to create
                // fresh lists on the next show.
                for(int i = 0;i < showList.Count;i++) {
                    Transform trans = showList[i].transform;
                    if(trans.name.Equals("tm_Coupon")) {
                        trans.localPosition = rememberDiamondVPos;
                    } else if(trans.name.Equals("tm_TiLi")) {
                        trans.localPosition = rememberEnenyVPos;
                        UI_MinerEnergy.self.HideTiLi();
                    }
                }
                for(int i = 0;i < hideList.Count;i++) {
                    Transform trans = hideList[i].transform;
                    trans.gameObject.SetActive(true);
                }
                hideList = null;
                showList = null;
            }
        }

        private void LabReadMoreFormLib() {
            // Sprite swaps run only when the inherited isReadFromLib flag is set; otherwise the
            // prefab's own sprites stay.
            if(!isReadFromLib) {
                return;
            }
            GameTools.SetPicUISprite(spr_SinglePerson, "by_kg_drs_title", true);
            GameTools.SetPicUISprite(spr_DoubleBattle, "by_kg_srs_title", true);
            GameTools.SetPicUISprite(spr_Award, "by_kg_srs_jj", true);
            GameTools.SetPicUISprite(spr_title_libpic, "by_tk_title", true);
        }

    }
}
