/*
 * Three BY_BasePanel screens live here. UI_DebugInfo rebuilds an info label every frame from a
 * test string, the current fps and the count of shots still awaiting server confirmation, and its
 * buttons toggle fps sampling, traffic counting, the saved HttpDns switch and an Escape-key test.
 * UI_Dianjing is a draggable live-stream panel that polls m_listSayContent every half second and
 * shows new lines in a chat list capped at 30 recycled labels. UI_EnterFishSceneAnim flies each
 * seated player's head icon from near the screen centre to that seat's gun, fades out and destroys
 * itself. Each panel stores itself in a static self on Awake and clears it in DestroyUI, and
 * static entry points reach the live instance through that field.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using System;
using com.tencent.httpdns;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// Debug overlay that LoadUI opens only when GameSet.isShowDebugInfo is set.
    /// </summary>
    public class UI_DebugInfo:BY_BasePanel
    {
        private const string TAG ="UI_DebugInfo ";
	    // 静态变量
	    private const string pfbName = "UI_DebugInfo";

        /// <summary>
        /// PlayerPrefs key under which OnClick stores the HttpDns switch as 1 or 0.
        /// </summary>
        public const string name_Record_HttpDns = "HttpDns";

        #region  静态变量,  静态函数

	    public static UI_DebugInfo self;

        public static bool isTest_KeyCodeEscape = false;

        /// <summary>
        /// Put at the front of the info label every frame exactly as given, so a caller must add
        /// its own line breaks.
        /// </summary>
        public static string str_Test;


        public override void Awake()
        {
            self = this;
            base.Awake();

            
            // The label is written only here, so it shows the switch as it was when the panel
            // woke, and OnClick does not rewrite it.
            lab_HttpDns.text = "dns开关=" + HttpDns.isUseHttpDns;


        }

        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("UI_DebugInfo OnClick() go=" + go.name);
            }
            // If Fps.self is null, a click on the fps button matches none of the branches and does
            // nothing.
            if (go == this.btn_StartFps.gameObject && Fps.self != null)
            {//fps


                if (!Fps.isStartFps)
                {//点击开始fps,终止fps
                    Fps.self.StartFps();
                    // Each lab_ label names the action its button will perform on the next click,
                    // not the current state.
                    this.lab_StartFps.text = "结束fps";

                    if (CPrint.isPrint)
                    {
                        Debug.Log("UI_DebugInfo targetFrameRate=" + Application.targetFrameRate + ",vSyncCount=" + QualitySettings.vSyncCount);
                    }

                }
                else
                {//点击终止fps,开始fps
                    Fps.self.EndFps();
                    this.lab_StartFps.text = "开始fps";

                }

            }
            else if (go == this.btn_StartFlow.gameObject)
            {//计算流量

                if (!GameLog.isStartFlow)
                {//开始计算流量
                    GameLog.StartFlow();
                    this.lab_StartFlow.text = "结束计算流量";
                }
                else
                {
                    GameLog.EndFlow();
                    this.lab_StartFlow.text = "开始计算流量";
                }

            }
            else if (go == this.btn_HttpDns.gameObject)
            {
                // The new value is saved to PlayerPrefs before the alert opens, so it is kept even
                // if the player closes the game another way.
                HttpDns.isUseHttpDns = !HttpDns.isUseHttpDns;

                PlayerPrefs.SetInt(name_Record_HttpDns, HttpDns.isUseHttpDns ? 1 : 0);
                PlayerPrefs.Save();

                BY_AlertPanel.m_instance.m_bCurIsForce = false;
                // The alert's callback is Sdk.Tools.Exit, so confirming it closes the game.
                BY_AlertPanel.m_instance.Display("dns开关已改变，麻烦您游戏关闭后重新开启游戏试试，拜托！", TextLib.GetText("alert_035"), new MessageCallBack(Sdk.Tools.Exit), false);
                BY_AlertPanel.m_instance.ShowUI(null);

            }
            else if (go == this.btn_EscapeKeyOperation.gameObject)
            {
                EscapeKeyOperation.OnClickEscape();
            }
        }

        /// <summary>
        /// The text is built from scratch each frame: the test string first, then the fps line,
        /// then the pending-shot line. Any part whose condition fails is left out, and if none
        /// apply the label is set to empty.
        /// </summary>
        private void Update()
        {
            string infoStr = string.Empty;
            if (!string.IsNullOrEmpty(UI_DebugInfo.str_Test))
            {
                infoStr += UI_DebugInfo.str_Test;
            }


            if (Fps.self != null && Fps.isStartFps)
            {//打印fps
                infoStr += "fps: " + Fps.self.curFps + "\r\n";
            }


            // The shot counter is read only while no loading screen is up, the global state is
            // State_Game and an own player exists. The cast uses as, so a player node of another
            // type just skips the line.
            if (!UI_Loading.IsLoading() && BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game && GDUtil.myPlay != null)
            {//等待发射状态

                BY_GamePlayerNode pl = GDUtil.myPlay as BY_GamePlayerNode;

                if (pl != null)
                {
                    infoStr += "等待服务器确认的子弹数量: " + pl.m_iShotReqConfirCount + "\r\n";
                }
            }

            lab_Info.text = infoStr;


        }

        public override void HideUI()
        {
            base.HideUI();
        }
        public override void DestroyUI()
        {
            base.DestroyUI();
            // self is cleared after the base teardown, so static code finds no instance once the
            // panel is gone.
            self = null;
        }


        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
        }

        public static void LoadUI()
        {
            // With debug info switched off, the panel is never opened, and self stays null.
            if (!GameSet.isShowDebugInfo)
            {//屏蔽debug信息
                return;
            }


            // The arguments include the prefab path, this class's full type name and the path of
            // the parent anchor under the top UI camera.
            UIManager.OpenUI(
                "-126"
                , "UIPrefab/Debug/UI_DebugInfo"
                , "Happy_BuYu.GlobalVO.UI_DebugInfo"
                , "UI_Root/Camera_UI_Top/CenterAnchor"
                , "UI_Top"
                );
        }

        static void TestWGReportEvent()
        {
            //将所有的网络数据日志发送上去
            string info = GameLog.GetGameNetIpStr();
            // Sends the string from GameLog.GetGameNetIpStr through GameLog.Log_Net.
            GameLog.Log_Net("测试灯塔数据", info);
        }

        #endregion

        #region 成员变量
        public UILabel lab_Info;
        /// <summary>
        /// OnClick tells the buttons apart by comparing the clicked GameObject with each button's
        /// gameObject.
        /// </summary>
        public UIButton btn_StartFps;
        public UILabel lab_StartFps;
        public UIButton btn_StartFlow;
        public UILabel lab_StartFlow;
        public UIButton btn_HttpDns;
        public UILabel lab_HttpDns;
        public UIButton btn_EscapeKeyOperation;
        #endregion
    }
}

/// <summary>
/// Live-broadcast panel holding camera, share and stop controls and a scrolling list of incoming
/// comment lines.
/// </summary>
public class UI_Dianjing : Happy_BuYu.UITool.BY_BasePanel
{
    private const string TAG = "UI_Dianjing ";
    public static UI_Dianjing self;

    public UIButton open_btn;
    public UIButton close_btn;
    public UIButton share_btn;
    public UIButton start_btn;
    public UISprite spr_Switch;

    public UIButton end_btn;
    public UILabel user_name_lab;

    /// <summary>
    /// Parent of every chat label; Refresh repositions its children.
    /// </summary>
    public UITable log_grid;    //回复列表
    //切换聊天面板 Panel_chat
    public UIPanel chat_log_Panel;
    public UILabel lab_Say;

    /// <summary>
    /// Counts lines added since the last HideUI. It gives each label its name and decides when
    /// labels start being recycled.
    /// </summary>
    private int m_iLogNum = 0;//回复总数
    /// <summary>
    /// Once this many labels exist, AddChat reuses the oldest one instead of cloning a new one.
    /// </summary>
    private readonly int m_iLogItemMaxCount = 30;
    /// <summary>
    /// Chat labels on screen, oldest first; index 0 is the next to be recycled.
    /// </summary>
    private List<GameObject> m_ListChatContent = new List<GameObject>();
    /// <summary>
    /// How many entries of m_listSayContent have already been turned into labels.
    /// </summary>
    private int len_Listbefore = 0;
    private bool isOpenCamera = true;
    /// <summary>
    /// Sum of the measured heights of the labels in m_ListChatContent; Refresh uses it to decide on
    /// scrolling.
    /// </summary>
    private float h_labTotle = 0.0f;

    /// <summary>
    /// Incoming lines are appended here from outside; UpDateSayContent only reads it.
    /// </summary>
    public List<string> m_listSayContent = new List<string>();

    public UISprite spr_NoOpenBg;
    public UISprite spr_OpenBg;

    public override void Awake()
    {
        self = this;
        isUserFieldValueNew = true;
        base.Awake();
        
    }
    public override void HideUI()
    {
        // Polling is cancelled first so that no line is added while the labels are destroyed.
        // Every counter is then reset, so the next ShowUI starts with an empty list.
        CancelInvoke("UpDateSayContent");
        Sdk.Tools.DestroyChild(this.log_grid.transform);
        m_listSayContent.Clear();
        m_ListChatContent.Clear();
        m_iLogNum = 0;
        len_Listbefore = 0;
        h_labTotle = 0.0f;
        base.HideUI();
        this.gameObject.SetActive(false);
    }
    public override void DestroyUI()
    {
        CancelInvoke("UpDateSayContent");
        Sdk.Tools.DestroyChild(this.log_grid.transform);
        m_listSayContent.Clear();
        h_labTotle = 0.0f;
        base.DestroyUI();
        self = null;
    }
    /// <summary>
    /// Opens with the camera flag on and the collapsed background showing. The UpDateSayContent
    /// call at the end starts the half-second polling loop.
    /// </summary>
    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        user_name_lab.gameObject.SetActive(false);
        isOpenCamera = true;
        spr_Switch.gameObject.SetActive(false);
        this.gameObject.SetActive(true);

        PlayUIOpenVClose(0, null);
        Refresh();

        chat_log_Panel.gameObject.SetActive(true);
        // spr_Switch is visible exactly when no camera picture is shown: here because the device
        // lacks camera support, and in OnClick after the camera is turned off.
        if (!QGameKit.IsSupportCamera())
        {
            spr_Switch.gameObject.SetActive(true);
        }
        else
        {
            spr_Switch.gameObject.SetActive(false);
            QGameKitHelper.ShowCamera(true);
        }

        spr_NoOpenBg.gameObject.SetActive(true);
        spr_OpenBg.gameObject.SetActive(false);

        UpDateSayContent();
    }

    protected override void OnClick(GameObject go)
    {
        if (go == this.open_btn.gameObject)
        {
            this.spr_NoOpenBg.gameObject.SetActive(false);
            this.spr_OpenBg.gameObject.SetActive(true);
            Refresh();
        }
        else if (go == this.close_btn.gameObject)
        {
            this.spr_OpenBg.gameObject.SetActive(false);
            this.spr_NoOpenBg.gameObject.SetActive(true);
        }
        else if (go == this.share_btn.gameObject)
        {
            QGameKitHelper.ShareLiveBroadcast();
        }
        else if (go == this.start_btn.gameObject)
        {
            if (CPrint.isPrint) { Debug.Log("UI_Dianjing 直播摄像机"); }
            // On a device without camera support, a message is sent and isOpenCamera is left
            // unchanged.
            if (!QGameKit.IsSupportCamera())
            {
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206","不支持摄像机");
                return;
            }
            if (isOpenCamera)
            {
                if (CPrint.isPrint) { Debug.Log("UI_Dianjing 关闭摄像机"); }
                QGameKitHelper.ShowCamera(false);
                spr_Switch.gameObject.SetActive(true);
                isOpenCamera = false;
            }
            else
            {
                if (CPrint.isPrint) { Debug.Log("UI_Dianjing 打开摄像机"); }
                QGameKitHelper.ShowCamera(true);
                spr_Switch.gameObject.SetActive(false);
                isOpenCamera = true;
            }
        }
        else if (go == this.end_btn.gameObject)
        {
            if (CPrint.isPrint) { Debug.Log("UI_Dianjing 关闭直播"); }
            QGameKitHelper.StopLiveBroadcast();
        }
    }

    #region OnDrag 拖动时

    /// <summary>
    /// Drags on either background move the whole panel, clamped to a box. Horizontally the limit is
    /// ±410 divided by the parent's x scale; at scale 0.5 that gives x in [-820, 820]. Vertically
    /// the top is 133 and the bottom is -443 when collapsed or -180 when expanded.
    /// </summary>
    protected override void OnDrag(GameObject go, Vector2 delta)
    {
        if (go == spr_NoOpenBg.gameObject || go == spr_OpenBg.gameObject)
        {
            float w_x = (-538 + 128) / transform.parent.localScale.x;//向左拉动的最大限额
            float h_y = -443;//向下拉动的最大限额
            if(go == spr_OpenBg.gameObject)
            {
                h_y = -180;
            }

            float h_Up_y = 133;
            float detalX = transform.localPosition.x + delta.x;
            float detalY = transform.localPosition.y + delta.y;

            #region 限制左右拖动范围
            if (detalX < w_x)
            {
                detalX = w_x;
            }
            else if (detalX > -w_x)
            {
                detalX = -w_x;
            }
            #endregion

            #region 限制上下拖动范围

            if (detalY < h_y)
            {
                if (go == spr_NoOpenBg.gameObject)
                {
                    detalY = h_y;
                }
                else
                {
                    // The expanded panel can already sit below -180, for example after it was
                    // dragged low while collapsed and then opened. In that case downward drags
                    // hold y, while upward drags pass unchanged so it can climb back. For example,
                    // at y -300 a delta of -5 keeps -300 and +5 gives -295.
                    if (transform.localPosition.y < h_y)
                    {
                        if (delta.y < 0)
                        {
                            detalY = transform.localPosition.y;
                        }
                    }
                    else
                    {
                        detalY = h_y;
                    }
                }

            }
            else if (detalY > h_Up_y)
            {
                detalY = h_Up_y;
            }
            #endregion

            transform.localPosition = Sdk.Tools.GetVector3(detalX, detalY, 0);
        }
    }
    #endregion OnDrag 拖动时

    #region //自动发送弹幕
    /// <summary>
    /// Adds only the lines beyond len_Listbefore, in order. For example, with 5 entries and
    /// len_Listbefore 3, add_Count is 2 and entries 3 and 4 are added. lab_Say shows the newest
    /// entry, and the method reschedules itself every 0.5 s until HideUI or DestroyUI cancels it.
    /// </summary>
    void UpDateSayContent()
    {
        if (m_listSayContent.Count > len_Listbefore)
        {
            int add_Count = m_listSayContent.Count - len_Listbefore;
            if (CPrint.isPrint) { Debug.Log("UI_Dianjing 要添加的评论：add_Count = " + add_Count); }
            for (int i = 0; i < add_Count; i++)
            {
                AddChat(m_listSayContent[m_listSayContent.Count - add_Count + i]);
            }
            len_Listbefore = m_listSayContent.Count;
            lab_Say.text = m_listSayContent[m_listSayContent.Count - 1];
        }
        Invoke("UpDateSayContent", 0.5f);
    }


    #endregion

    #region 添加规则

    public void AddChat(string szChatContent)
    {

        if (CPrint.isPrint) { Debug.Log("UI_Dianjing 添加的评论：szChatContent = " + szChatContent); }
        // A null line is ignored and leaves the counters unchanged.
        if (szChatContent == null)
        {
            return;
        }
        GameObject newChat = null;

        // m_iLogNum and m_ListChatContent are reset together, so reaching the cap means 30 labels
        // exist. The oldest is taken off the front, its height is subtracted, and it is moved to
        // the end with the new text.
        if (m_iLogNum >= m_iLogItemMaxCount)
        {//回复总数大于最大
            //从消息后面插入第一条

            int log_Count = m_ListChatContent.Count;
            newChat = m_ListChatContent[0];
            float heightFirst = GameTools.GetUILabelWH(newChat.GetComponent<UILabel>()).y;
            h_labTotle -= heightFirst;
            m_ListChatContent.RemoveAt(0);
        }
        else
        {
            // user_name_lab is hidden in ShowUI and serves only as the template for new labels;
            // SetActive(true) below makes each clone visible.
            newChat = GameObject.Instantiate(user_name_lab.gameObject) as GameObject;
        }


        newChat.GetComponent<UILabel>().text = szChatContent;

        if (CPrint.isPrint) { Debug.Log("UI_Dianjing newChat.text = " + szChatContent); }

        // The height is measured after the text is set, so h_labTotle tracks the wrapped size of
        // the new line.
        float height = GameTools.GetUILabelWH(newChat.GetComponent<UILabel>()).y;
        h_labTotle += height;
        newChat.name = m_iLogNum.ToString();
        newChat.transform.parent = this.log_grid.transform;
        newChat.transform.localScale = new Vector3(1, 1, 1);
        newChat.SetActive(true);
        if (CPrint.isPrint) { Debug.Log("UI_Dianjing 添加到面板"); }
        m_ListChatContent.Add(newChat);
        if (CPrint.isPrint) { Debug.Log("UI_Dianjing 界面排版"); }
        m_iLogNum++;
        // When the panel is inactive, only the bookkeeping is updated; ShowUI calls Refresh later.
        if (this.gameObject.activeSelf == true)
        {
            Refresh();
        }

    }


    ///重排、滚动玩家说话面板
    private void Refresh()
    {
        // After repositioning, once the content is at least 240 high the panel springs to y =
        // total - 240, keeping the newest lines in view. For example, 300 gives a target of (51,
        // 60, 0); below 240 there is no scrolling.
        if (CPrint.isPrint) { Debug.Log("UI_Dianjing 刷新纪录显示 h_labTotle = " + h_labTotle); }
        log_grid.Reposition();

        if (h_labTotle >= 240f)
        {
            SpringPanel.Begin(
                this.chat_log_Panel.gameObject,
                new Vector3(51, h_labTotle - 240f, 0),
                100);
        }
    }
    #endregion
}



namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Seat-entry animation: ShowUI prepares it hidden, PlayEnterFishSceneAnim starts it, then
    /// Move, SetAlpha and DestroyUI follow through timed Invoke calls.
    /// </summary>
    public class UI_EnterFishSceneAnim : Happy_BuYu.UITool.BY_BasePanel
    {

        private const string TAG = "UI_EnterFishSceneAnim ";
        public static UI_EnterFishSceneAnim self;


        #region 成员变量

        public UISprite head_spr_1;
        public UISprite head_spr_2;
        public UISprite head_spr_3;
        public UISprite head_spr_4;

        private TweenAlpha tweenAlpha;


        #endregion

        private BY_GamePlayerNode playerNode;
        private BY_GameTableItem tableItem;

        /// <summary>
        /// These arrays are indexed like tableItem.m_ArrSPlayers, so entry i always belongs to the
        /// player in seat i.
        /// </summary>
        private UISprite[] spr_headBgArr = new UISprite[4];
        private UITexture[] tex_headArr = new UITexture[4];
        private TweenPosition[] tweenPosArr = new TweenPosition[4];
        private Animation[] animArr = new Animation[4];
        private Delay[] delayArr = new Delay[4];
        private Vector3[] startVecArr = new Vector3[4];
        private Vector3[] endVecArr = new Vector3[4];
        private GameObject[] eff_head_flyArr = new GameObject[4];
        /// <summary>
        /// Marks seats whose head download LoadAndSetUITexture already requested, so
        /// PlayEnterFishSceneAnim requests only the rest.
        /// </summary>
        private bool[] isHaveLoadArr = new bool[4];
        private string printInfoStr = string.Empty;

        public override void Awake()
        {
            self = this;
            base.Awake();
        }
        public override void HideUI()
        {
            base.HideUI();
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// After teardown, the new-task panel is opened. In a daily room, AlertProp is also called.
        /// The try catches any exception, including the NullReferenceException raised when
        /// globalParams is not a BY_GameGlobalParam.
        /// </summary>
        public override void DestroyUI()
        {

            base.DestroyUI();
            self = null;
            UI_NewTask.Open_newTaskUI();

            try
            {
                if ((GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom)
                {//自制鱼
                    BY_UIMediator.Instance.m_operationPanel.AlertProp();

                }
            }
            catch (Exception)
            {

            }
        }
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // GameObject.Find fails with an exception if no FishGunCamera object is active.
            Camera cameraFish = GameObject.Find("FishGunCamera").GetComponent<Camera>();
            tweenAlpha = this.transform.GetComponent<TweenAlpha>();

            #region 手机屏幕适配 只需要计算一次即可
            Transform parent = this.transform.parent;
            float x_scale = parent.transform.localScale.x;
            float y_scale = parent.transform.localScale.y;
            if (CPrint.isPrint)
            {
                Debug.LogError("UI_EnterFishSceneAnim parent_scale_x=" + x_scale + ",parent_scale_Y=" + y_scale);
            }



            for (int i = 0; i < BY_GunContain.m_arrGunPos.Length; i++)
            {
                Vector3 gunWordPos = cameraFish.WorldToScreenPoint(BY_GunContain.m_arrGunPos[i]);
                // Converts screen pixels to a 1200-by-720 frame centred on zero. With w_Screen
                // 1920, pixel x 960 becomes 0 and 1920 becomes 600. y is then moved 30 toward the
                // centre, and a value of exactly 0 stays put.
                gunWordPos = new Vector3(gunWordPos.x * 1200 / GlobalVO.BY_GlobalData.w_Screen - 600, gunWordPos.y * 720 / GlobalVO.BY_GlobalData.h_Screen - 720 / 2, 0);
                this.endVecArr[i] = gunWordPos;
                if (endVecArr[i].y < 0)
                {
                    endVecArr[i].y += 30;
                }
                if (endVecArr[i].y > 0)
                {
                    endVecArr[i].y -= 30;
                }
            }
            #endregion

            playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            tableItem = GDUtil.tableItem as Happy_BuYu.Game.BY_GameTableItem;

            // For own seats 2 and 3, sprites and start points are rotated by half a turn. Seat 0
            // then uses head_spr_3 and starts at (60, 55) instead of head_spr_1 at (-60, -55). The
            // four starts are the corners of a 120-by-110 box around the centre.
            if (playerNode.m_iTableNumExtra == 2 || playerNode.m_iTableNumExtra == 3)
            {//第二 第四炮台
                spr_headBgArr[0] = head_spr_3;
                spr_headBgArr[1] = head_spr_4;
                spr_headBgArr[2] = head_spr_1;
                spr_headBgArr[3] = head_spr_2;

                startVecArr[2] = new Vector3(-60, -55, 0);
                startVecArr[3] = new Vector3(60, -55, 0);

                startVecArr[0] = new Vector3(60, 55, 0);
                startVecArr[1] = new Vector3(-60, 55, 0);
            }
            else
            {
                spr_headBgArr[0] = head_spr_1;
                spr_headBgArr[1] = head_spr_2;
                spr_headBgArr[2] = head_spr_3;
                spr_headBgArr[3] = head_spr_4;

                startVecArr[0] = new Vector3(-60, -55, 0);
                startVecArr[1] = new Vector3(60, -55, 0);

                startVecArr[2] = new Vector3(60, 55, 0);
                startVecArr[3] = new Vector3(-60, 55, 0);
            }

            // Staggers the head animations: seats 0 to 3 wait 0, 0.1, 0.2 and 0.3 seconds.
            int delay = 0;
            for (int i = 0; i < spr_headBgArr.Length; i++)
            {
                Transform trans_spr = spr_headBgArr[i].transform;


                //初始化数组
                animArr[i] = trans_spr.GetComponent<Animation>();
                tweenPosArr[i] = trans_spr.GetComponent<TweenPosition>();
                delayArr[i] = trans_spr.GetComponent<Delay>();
                // Each head sprite needs children named head_tex and eff_head_fly; otherwise the
                // lookup fails with an exception.
                tex_headArr[i] = trans_spr.FindChild("head_tex").GetComponent<UITexture>();
                eff_head_flyArr[i] = trans_spr.FindChild("eff_head_fly").gameObject;

                trans_spr.localPosition = startVecArr[i];
                tweenPosArr[i].from = startVecArr[i];
                tweenPosArr[i].to = endVecArr[i];
                delayArr[i].delayTime = 0.1f * delay;
                delay++;



            }

            // A fresh array drops the flags from an earlier ShowUI before downloads are requested
            // again.
            isHaveLoadArr = new bool[4];
            LoadAndSetUITexture();

            // The panel stays hidden until PlayEnterFishSceneAnim activates it.
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 开场进入鱼场3、4s头像浮动动画
        /// </summary>
        public static void PlayEnterFishSceneAnim()
        {
            // Does nothing when no instance is open. Empty seats are hidden. Heads not requested
            // in ShowUI are downloaded now, each Delay and Animation is enabled, and Move runs one
            // second later.
            if (self != null)
            {
                self.gameObject.SetActive(true);
                for (int i = 0; i < self.spr_headBgArr.Length; i++)
                {
                    if (CPrint.isPrint) { self.printInfoStr += "UI_EnterFishSceneAnim 对象是否为空PlayEnterFishSceneAnim-self.tableItem.m_ArrSPlayers[" + i + "]:" + self.tableItem.m_ArrSPlayers[i] + "\n\t"; }

                    if (self.tableItem.m_ArrSPlayers[i] == null)
                    {
                        self.spr_headBgArr[i].gameObject.SetActive(false);
                        continue;
                    }

                    if (CPrint.isPrint) { self.printInfoStr += "UI_EnterFishSceneAnim 头像是否已读过PlayEnterFishSceneAnim-self.isHaveLoadArr[" + i + "]:" + self.isHaveLoadArr[i] + "\n\t"; }

                    if (!self.isHaveLoadArr[i])
                    {
                        BY_GamePlayerNode gunPlayerNode = self.tableItem.m_ArrSPlayers[i] as BY_GamePlayerNode;//再开场动画里 直接从玩家节点里取头像
                        if (CPrint.isPrint) { self.printInfoStr += "UI_EnterFishSceneAnim 头像网址PlayEnterFishSceneAnim-gunPlayerNode.headIconUrl:" + gunPlayerNode.headIconUrl + "\n\t"; }

                        ///忽略缓存头像

                        FriendManage.DownloadFriendHead(gunPlayerNode.headIconUrl, null, self.tex_headArr[i], null);
                    }

                    self.delayArr[i].enabled = true;
                    self.animArr[i].enabled = true;
                }

                if (CPrint.isPrint)
                {
                    Debug.LogError("PlayEnterFishSceneAnim-self.printInfoStr" + self.printInfoStr);
                    // The accumulated trace is written to a log file only when printing is on.
                    Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("EnterFishAnim_"), self.printInfoStr, true);
                }
                self.Invoke("Move", 1);
            }
        }

        /// <summary>
        /// Starts the position tweens and the fly effect for occupied seats. delay ends up as the
        /// duration of the last occupied seat's tween, and 0 if no seat is occupied. The fade then
        /// starts after that delay.
        /// </summary>
        private void Move()
        {
            float delay = 0f;
            for (int i = 0; i < this.spr_headBgArr.Length; i++)
            {
                if (tableItem.m_ArrSPlayers[i] == null)
                {
                    this.spr_headBgArr[i].gameObject.SetActive(false);
                    continue;
                }
                this.tweenPosArr[i].enabled = true;
                delay = tweenPosArr[i].duration;

                eff_head_flyArr[i].gameObject.SetActive(true);//开启动画
            }
            Invoke("SetAlpha", delay);
        }
        /// <summary>
        /// The fade and then DestroyUI after 0.5 s complete the sequence. In total that is 1 s,
        /// plus the tween duration, plus 0.5 s after PlayEnterFishSceneAnim.
        /// </summary>
        private void SetAlpha()
        {
            this.tweenAlpha.enabled = true;
            Invoke("DestroyUI", 0.5f);
        }

        /// <summary>
        /// 自动加载头像
        /// </summary>
        private void LoadAndSetUITexture()
        {
            // A seat is flagged when its download is requested, not when the texture arrives.
            for (int i = 0; i < tex_headArr.Length; i++)
            {
                if (CPrint.isPrint) { printInfoStr += "UI_EnterFishSceneAnim 对象是否为空LoadAndSetUITexture-m_ArrSPlayers[" + i + "]:" + tableItem.m_ArrSPlayers[i] + "\n\t"; }

                if (tableItem.m_ArrSPlayers[i] == null)
                {
                    continue;
                }


                BY_GamePlayerNode gunPlayerNode = tableItem.m_ArrSPlayers[i] as BY_GamePlayerNode;//再开场动画里 直接从玩家节点里取头像
                if (CPrint.isPrint) { printInfoStr += "UI_EnterFishSceneAnim 头像网址LoadAndSetUITexture-gunPlayerNode.headIconUrl:" + gunPlayerNode.headIconUrl + "\n\t"; }


                ///忽略缓存头像
                FriendManage.DownloadFriendHead(gunPlayerNode.headIconUrl, null, tex_headArr[i], null);

                isHaveLoadArr[i] = true;//加载完头像就置为true
                if (CPrint.isPrint) { self.printInfoStr += "UI_EnterFishSceneAnim 头像已读过LoadAndSetUITexture-self.isHaveLoadArr[" + i + "]:" + self.isHaveLoadArr[i] + "\n\t"; }
            }
        }
    }
}
