/*
 * Drives the login panel from its delayed first display to a guest login and the later move to the
 * lobby. ShowUI moves through stateLogin: after two one-second delays it loads network config or
 * checks the version. Optional new-player teaching and a bundle update come next, and
 * StartShowLogin ends in State_Login, the only state that accepts clicks. A guest click sets
 * global login data, and a 0.1 s poll then sends the login request once its conditions hold.
 * Failed logins are counted in PlayerPrefs, and from the third failure on, a countdown blocks the
 * guest button.
 */
using UnityEngine;

using Happy_BuYu;
using Happy_BuYu.NewComerTeach;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Login;

using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Sdk;

///<summary>
///UI全民炮王
///</summary>
public class UI_LoginBase : BY_BasePanel, BundleResInterface
{
    const string TAG = "UI_LoginBase ";

    /// <summary>
    /// Set in Awake and cleared in DestroyUI; OpenUI uses a non-null value to avoid opening a
    /// second panel.
    /// </summary>
    public static UI_LoginBase self;
	/// <summary>
	/// Decides whether the guest button is shown, both in Awake outside the download package and
	/// again in StartShowLogin.
	/// </summary>
	public static bool useGuest = false;
	/// <summary>
	/// When true, GuestLogin ignores the saved GuestId and logs in with guest id 0.
	/// </summary>
	public static bool isNewGuest = false;
    /// <summary>
    /// When true, Awake moves the guest button to x = 0 and keeps its y.
    /// </summary>
    public static bool isOnlyGuest = false;

	public UIButton youkeBtn;
	public UILabel info;
	public UISprite circle_spr;
	public UISprite collider;
	public UILabel lab_version;
    public UILabel lab_verTips;

    GameObject loadNetSuccess;

    /// <summary>
    /// Set to true only by GuestLogin and StartLoginLb, and nothing here sets it back to false.
    /// ListernStartUdp sends nothing until it is true.
    /// </summary>
    public bool m_bLoginSucess=false;
    

    /// <summary>
    /// 是否登录中
    /// </summary>
    public bool isLoginIng=false;
    /// <summary>
    /// 是否自动登录中
    /// </summary>
    public bool isAutoLogin=false;
    public bool isDoneAutoLogin = false;

    /// <summary>
    /// Stages in the order the panel passes through them; only State_Login lets OnClick and the
    /// back key act.
    /// </summary>
    public enum State_Login
    {
        State_No=0,
        State_CheckVer=1,
        State_CheckResVer=2,
        State_Login=3,
    }
    public State_Login stateLogin= State_Login.State_No;

    GameObject login;

    public UISprite spr_Btn;

    /// <summary>
    /// 是否开启新手教学提示
    /// </summary>
    public static int isOpenNewPlayerTeach = 1;
    private string name_Record_NewPlayerTeach = "NewPlayerTeach";

    /// <summary>
    /// Stays null unless InitBundleResDownload runs with bundleResVer &gt; 0; when it is null,
    /// StartCheckResVer skips the bundle check.
    /// </summary>
    BundleResDownload bdResDownload;

    /// <summary>
    /// 登录波克失败次数
    /// </summary>
    int count_LoginFail_Jalbero=0;

    /// <summary>
    /// 波克登录失败到可以下次登录的倒计时
    /// </summary>
    public MyTimeManager.MyTime myTime_LoginFail_Jalbero;

    private string name_Record_LoginJalberoFailCount = "LoginJalberoFailCount";

    public override void Awake()
    {
        // The panel starts inactive; CallBack_Cancel_NewPlayerTeach re-activates it when it is
        // still off.
        gameObject.SetActive(false);
        UI_LoginBase.self = this;

        base.Awake();

        info.gameObject.SetActive(false);
        circle_spr.gameObject.SetActive(false);
        collider.gameObject.SetActive(false);
        spr_Btn.gameObject.SetActive(false);

        // loadNetSuccess is created only outside the in-game download package. ListernStartUdp
        // reads loadNetSuccess.activeSelf only when it exists; in the download package it does not wait on it.
        if (!BY_LoginMainMediator.isInGameDownloadPackage)
        {
            loadNetSuccess = new GameObject();
            loadNetSuccess.name = "loadNetSuccess";
            loadNetSuccess.SetActive(false);

            youkeBtn.gameObject.SetActive(useGuest);
        }
        else
        {
            //若是在游戏下载包中，则不显示游客按钮
            youkeBtn.gameObject.SetActive(false);
        }
		
		lab_version.text="version "+ PlatformAPI.GetVer_Name();
        lab_verTips.text = BY_CenterServerManage.verTips;

        if (isOnlyGuest)
        {
            youkeBtn.transform.localPosition = new Vector3(0.0f, youkeBtn.transform.localPosition.y, 0);
        }

        // Only the count is restored, not the countdown, so after a restart the earlier failures
        // still count toward the tiers but no wait is running.
        LoadPrefsData_LoginJalberoFailCount();

        DolphinHelper.CreateHelperGo();
    }
    public override void Start()
    {
        base.Start(); 
    }

    void Update()
    {
        // The back key asks whether to quit once the login panel is ready to log in (EscapeKeyOperation).
        if (stateLogin == State_Login.State_Login && Input.GetKeyDown(KeyCode.Escape))
        {
            EscapeKeyOperation.OnClickEscape();
        }
    }

    /// <summary>
    ///  按钮事件
    /// </summary>
    protected override void OnClick(GameObject go)
    {
        if (CPrint.isPrint) Debug.LogWarning("UI_LoginBase OnClick() go=" + go.name);

        // Clicks that arrive before StartShowLogin has set State_Login are ignored.
        if (stateLogin == State_Login.State_Login)
        {
            if(go == youkeBtn.gameObject)
            {
                //波克多次登录失败后，其他登录需要间隔一定时间才可登录
                if (myTime_LoginFail_Jalbero != null && !myTime_LoginFail_Jalbero.IsTimeOut)
                {
                    // While the countdown runs, the remaining time is shown and no login dialog
                    // opens.
                    BY_AlertPanel.m_instance.Display("登录失败次数过多，请" + myTime_LoginFail_Jalbero.GetTimeStr(1) + "后再试",
                        TextLib.GetText("alert_001"), null, false, null, 0, null,false);
                    return;
                }

                // Sets the alert's sizes and positions before Display, so the guest confirmation
                // uses this login layout.
                BY_AlertPanel.m_instance.alert_bg_spr.height = 400;
                BY_AlertPanel.m_instance.alert_bg_spr.transform.localPosition = Tools.GetVector3(-111, 100);
                BY_AlertPanel.m_instance.alert_bg_spr2.height = 400;
                BY_AlertPanel.m_instance.alert_bg_spr2.transform.localPosition = Tools.GetVector3(111, 100);
                BY_AlertPanel.m_instance.messageContent.height = 600;
                BY_AlertPanel.m_instance.messageContent.transform.localPosition = Tools.GetVector3(0, 100);
                BY_AlertPanel.m_instance.Lab_title.transform.localPosition = Tools.GetVector3(0, 265);
                BY_AlertPanel.m_instance.isLoginBase = true;
                // GuestLogin is passed as the dialog callback; the login itself starts only from
                // there.
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_031"), TextLib.GetText("alert_001"), GuestLogin, false, null, 0, null, true);
            }
        }

    }

    public override void HideUI()
    {
        base.HideUI();
    }
    public override void DestroyUI()
    {
        base.DestroyUI();
        UI_LoginBase.self = null;
    }

    /// <summary>
    /// 显示ui
    /// </summary>
    public override void ShowUI(object objEx)
    {
        // Resets the stage. base.ShowUI is deferred to InvokeDelayShowLogin, and config loading
        // starts about 2 s after this call because of two chained 1 s Invokes.
        stateLogin = State_Login.State_No;

        Invoke("InvokeDelayShowLogin", 1.00f);
    }

    void InvokeDelayShowLogin()
    {
        if (GameLogo_Root.self != null)
        {
            GameLogo_Root.self.gameObject.SetActive(false);
        }
        UIManager.DestroyUI("-106");

        base.ShowUI(null);

        Invoke("StartDownloadGameConfig", 1.00f);
    }

    void StartDownloadGameConfig()
    {
        //游戏下载包：直接开始检测版本
        if (!BY_LoginMainMediator.isInGameDownloadPackage)
        {
            circle_spr.gameObject.SetActive(true);
            // The added BY_LoadNetConf is given loadNetSuccess; ListernStartUdp later waits until
            // that object is active.
            BY_LoadNetConf script = base.gameObject.AddComponent<BY_LoadNetConf>();
            script.startGo = this.loadNetSuccess;
        }
        else
        {
            StartCheckVer();
        }
        
    }

    public void AlertNewPlayerTeach()
    {
        // Runs before either branch, so a later StartCheckResVer finds bdResDownload whenever
        // bundleResVer > 0.
        InitBundleResDownload();

        circle_spr.gameObject.SetActive(false);

        //是否开启中：如果开启则开启教学主线
        if (isOpenNewPlayerTeach == 1)
        {
            if (GameSet.isForceNewPlayerTeach)
            {
                // Deleting the key makes the GetInt below return 0, so the prompt shows again.
                PlayerPrefs.DeleteKey(name_Record_NewPlayerTeach);
            }

            
            //是否是第1次开启：如果是第1次开启则提示是否要教学帮助；如果不是，则跳过此提示，自动开启教学主线
            int flagTeach = PlayerPrefs.GetInt(name_Record_NewPlayerTeach, 0);
            // 0 means the prompt has never been answered; both answers store 1, so it shows only
            // once per install unless forced.
            if (flagTeach == 0)
            {
                BY_AlertPanel.m_instance.Display("亲，您是否玩过捕鱼类游戏？\n(例如[fff000]捕鱼达人、千炮捕鱼[-]等)",
                    null, CallBack_Cancel_NewPlayerTeach, true, CallBack_Ok_NewPlayerTeach, 0, null, true, BY_AlertPanel.ShowType.type_Teach);
            }
            else
            {
                this.CallBack_Cancel_NewPlayerTeach();
            }
        }
        else
        {
            this.CallBack_Cancel_NewPlayerTeach();
        }

    }
    void CallBack_Ok_NewPlayerTeach()
    {
        UI_Loading.Init(CallBack_Ok_NewPlayerTeachNew, null, false);
    }
    void CallBack_Ok_NewPlayerTeachNew(object value)
    {
        // The teaching path hides the login panel and stores the flag, but does not call
        // StartCheckVer.
        BY_NewComerTeachMain.Init();

        UIManager.HideUI("-101");
        PlayerPrefs.SetInt(name_Record_NewPlayerTeach, 1);
        PlayerPrefs.Save();
    }
    public void CallBack_Cancel_NewPlayerTeach()
    {
        // Uses the static self rather than this; the panel may still be inactive from Awake.
        if (!UI_LoginBase.self.gameObject.activeSelf)
        {
            UI_LoginBase.self.gameObject.SetActive(true);
        }

        PlayerPrefs.SetInt(name_Record_NewPlayerTeach, 1);
        PlayerPrefs.Save();

        spr_Btn.gameObject.SetActive(true);

        StartCheckVer();
    }

    /// <summary>
    /// 开始检测版本
    /// </summary>
    public void StartCheckVer()
    {
        Debug.LogWarning("UI_LoginBase 开始检测程序版本（用于检测维护）");

        // Both version-check entries set the same state and indicator; they differ only in which
        // request they send.
        stateLogin = State_Login.State_CheckVer;

        InvokeDelayShowCheckVer();

        BY_LbHttpMsgReq.SendVersionCheckReq();
    }
    /// <summary>
    /// 开始检测版本
    /// </summary>
    public void StartCheckVer_Dolphin()
    {
        Debug.LogWarning("UI_LoginBase 开始检测版本（阿波罗）");

        stateLogin = State_Login.State_CheckVer;

        InvokeDelayShowCheckVer();

        DolphinHelper.StartCheckVer();
    }

    /// <summary>
    /// Virtual so subclasses can change the checking display; the guest button stays hidden until
    /// StartShowLogin.
    /// </summary>
    public virtual void InvokeDelayShowCheckVer()
    {
        youkeBtn.gameObject.SetActive(false);

        info.text = TextLib.GetText("alert_142");
        info.gameObject.SetActive(true);
        circle_spr.gameObject.SetActive(true);
    }


    /// <summary>
    /// 开始检测资源版本
    /// </summary>
    public void StartCheckResVer()
    {
        // With no downloader, the flow skips to the login display; otherwise OnDownloadBdResult
        // continues it.
        if (bdResDownload != null)
        {
            stateLogin = State_Login.State_CheckResVer;

            bdResDownload.GetServerBundleListFile();
        }
        else
        {
            UI_LoginBase.self.StartShowLogin();
        }
    }

    /// <summary>
    /// 开始显示登录界面
    /// </summary>
    public virtual void StartShowLogin()
    {
        // CancelInvoke with no arguments cancels every pending Invoke on this component, including
        // a running ListernStartUdp poll and any delayed show step.
        CancelInvoke();

        stateLogin = State_Login.State_Login;
        youkeBtn.gameObject.SetActive(useGuest);

        info.gameObject.SetActive(false);
        circle_spr.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置波克用户登录状态
    /// isTrue 是否为真
    /// from 是请求来源
    /// </summary>
    public void SetState_LoginJalberoUser(bool isTrue, int from = 0)
    {
        if (CPrint.isPrint) Debug.LogWarning("UI_LoginBase SetState_LoginJalberoUser() isTrue=" + isTrue);

        if (isTrue)
        {
            collider.gameObject.SetActive(true);
            info.gameObject.SetActive (false);
            circle_spr.gameObject.SetActive (true);

            CancelInvoke("ListernStartUdp");
            // The send is polled every 0.1 s until both m_bLoginSucess is set and loadNetSuccess,
            // where it exists, is active. Cancelling first keeps a repeated call from starting two polls at once.
            InvokeRepeating("ListernStartUdp", 0.1f, 0.1f);

        }
        else
        {
            collider.gameObject.SetActive(false);
            info.gameObject.SetActive (false);
            circle_spr.gameObject.SetActive (false);

            isLoginIng = false;
            if (from == 0)
            {
                isAutoLogin = false;
            }
        }
    }

    void ListernStartUdp()
    {
        if (CPrint.isPrint)
            Debug.LogWarning("UI_LoginBase ListernStartUdp() m_bLoginSucess=" + m_bLoginSucess + ",loadNetSuccess.activeSelf=" + (loadNetSuccess != null && loadNetSuccess.activeSelf));

        if (m_bLoginSucess)
        {
            // loadNetSuccess is null in the download package, so there only m_bLoginSucess is
            // checked.
            if (loadNetSuccess == null || loadNetSuccess.activeSelf)
            {
                // g_pid is stored as a string and converted here; on the guest path "3" becomes 3.
                BY_LbHttpMsgReq.SendUserLoginReq(BY_GlobalData.g_openId, BY_GlobalData.g_openKey, Tools.str2int(BY_GlobalData.g_pid), BY_GlobalData.g_guestId);

                // Cancels after the first send, so each poll sends the login request at most once.
                CancelInvoke("ListernStartUdp");
            }
        }
    }
    


    void GuestLogin()
    {
        isLoginIng = true;

        {
            // Defaults to 0 when no GuestId has been saved; this class reads the key but never
            // writes it.
            int old_GuestId = PlayerPrefs.GetInt("GuestId", 0);
            
            //新游客
            if(UI_LoginBase.isNewGuest)
            {
                old_GuestId = 0;
            }

            BY_GlobalData.g_guestId = old_GuestId;

            BY_GlobalData.g_pid = "" + 3;

            m_bLoginSucess = true;

            SetState_LoginJalberoUser(true, 0);
        }
    }

    /// <summary>
    /// Shows the loading screen first; the scene switch happens in its callback, EnterLobbyNew.
    /// </summary>
    public static void EnterLobby()
    {
        UI_Loading.Init(EnterLobbyNew, null, false);
    }
    static void EnterLobbyNew(object value)
    {
        if (UI_DebugInfo.self != null)
        {
            UI_DebugInfo.self.btn_HttpDns.gameObject.SetActive(false);
        }

        QGameKitHelper.InitQGameKit();

        //进入大厅场景
        Application.LoadLevel(BY_GlobalData.unitySceneNameArr[1]);

        UIManager.DestroyUI("-101");
        UIManager.DestroyUI("-102");

        AQ_Aquarium.EnterLobby();
    }

    public static void OpenUI()
    {
        if (UI_LoginBase.self != null)
        {
            return;
        }

        // The first name builds the prefab path "UIPrefab/Login/UI_Login"; the second is passed to
        // UIManager.OpenUI unchanged.
        string _name = "UI_Login";
        string _name2 = "UI_Login_Tencent";
        
        UIManager.OpenUI("-101", "UIPrefab/Login/" + _name, _name2);

        GameLog.DelLog();
    }
    //回退到登录界面
    public static void BackLogin()
    {
        UI_Loading.Init(BackLoginNew, null, false);
    }
    public static void BackLoginNew(object value)
    {
        // Runs InvokeBackLogin on the SdkHelper instance 0.2 s later instead of handling the
        // return here.
        SdkHelper.GetInstance().Invoke("InvokeBackLogin", 0.2f);
    }

    /// <summary>
    /// 登录波克失败次数处理
    /// </summary>
    public void DoLoginFailCount_Jalbero()
    {
        //波克多次登录失败后，其他登录需要间隔一定时间才可登录
        if (myTime_LoginFail_Jalbero != null && !myTime_LoginFail_Jalbero.IsTimeOut)
        {
            // Failures reported while a wait is running are neither counted nor saved.
            return;
        }

        int waitTime = 0;

        // Worked example: a saved count of 2 becomes 3, which sets waitTime 10 and passes 10 *
        // 1000 = 10000 to the timer.
        count_LoginFail_Jalbero++;
        if (CPrint.isPrint) Debug.LogWarning("UI_LoginBase 登录波克失败次数=" + count_LoginFail_Jalbero);

        // Backoff tiers by consecutive failures: 1–2 add no wait, 3–5 wait 10 s, 6 or more wait
        // 300 s. The count is never reset here, so once it passes 6 every later failure re-arms
        // the 300 s wait until SetLoginJalberoFailCount0 runs.
        if(count_LoginFail_Jalbero >= 6)
        {
            waitTime = 300;
        }
        else if (count_LoginFail_Jalbero >= 3)
        {
            waitTime = 10;
        }

        if (waitTime > 0)
        {
            //开始倒计时
            if (myTime_LoginFail_Jalbero == null)
            {
                myTime_LoginFail_Jalbero = MyTimeManager.AddTime1(waitTime * 1000, this.MyTimeCallBack, null); 
            }
            else
            {
                myTime_LoginFail_Jalbero.SetMyTime1(waitTime * 1000);
            }
        }

        // Saved on every counted failure, so the tier carries over to the next launch.
        SavePrefsData_LoginJalberoFailCount();
    }
    //到时回调
    void MyTimeCallBack(MyTimeManager.MyTime myTime, object objEx)
    {
        if (CPrint.isPrint) Debug.LogWarning("UI_LoginBase 倒计时到了回调,myTime=" + myTime + ",objEx=" + objEx);

        // Only the failure timer is cleared here. Setting the field to null is what OnClick and
        // DoLoginFailCount_Jalbero use to tell that the wait is over.
        if (myTime == this.myTime_LoginFail_Jalbero)
        {
            MyTimeManager.RemoveTime(myTime);
            myTime_LoginFail_Jalbero = null;
        }
    }

    /// <summary>
    /// 设置登录波克失败次数为0
    /// </summary>
    public void SetLoginJalberoFailCount0()
    {
        // Resets only the count; a countdown that is already running still blocks until it fires.
        count_LoginFail_Jalbero = 0;
        SavePrefsData_LoginJalberoFailCount();
    }

    //载入保存登录波克失败次数
    void LoadPrefsData_LoginJalberoFailCount()
    {
        count_LoginFail_Jalbero = PlayerPrefs.GetInt(name_Record_LoginJalberoFailCount, 0);
    }
    //保存登录波克失败次数
    void SavePrefsData_LoginJalberoFailCount()
    {
        PlayerPrefs.SetInt(name_Record_LoginJalberoFailCount, count_LoginFail_Jalbero);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// 开始登录LB（获取IP，PID后，断网情况下登录Lb获取openId,openKey）
    /// 
    /// </summary>
    public void StartLoginLb()
    {
        m_bLoginSucess = true;
        SetState_LoginJalberoUser(true, 0);
    }


    void InitBundleResDownload()
    {
        // Builds the downloader at most once. Example: with bundleResVer 5 the URL is confUrl +
        // "/bundleRes/5/android/server/".
        if (bdResDownload == null && BundleResManage.bundleResVer > 0)
        {
            string confUrl = BY_CenterServerManage.GetConfUrl();

            string newUrl = confUrl;
            string strTmp = newUrl;
            newUrl = strTmp + "/bundleRes/" + BundleResManage.bundleResVer + "/android/server/";

            bdResDownload = base.gameObject.AddComponent<BundleResDownload>();
            bdResDownload.Init(this, newUrl);
        }
    }
    #region BundleResInterface
    /// <summary>
    /// Code_OK goes on to InitAssetBundle, whose result comes back in OnBundlesReady. A missing
    /// server bundle list counts as no update and shows the login. Every other code ends in an exit
    /// alert.
    /// </summary>
    public void OnDownloadBdResult(BundleResDownload.ErrorCode_BundleRes err)
    {
        if (CPrint.isPrint) Debug.LogWarning("UI_LoginBase 下载bundle资源的结果回调ErrorCode=" + err);
        if (err == BundleResDownload.ErrorCode_BundleRes.Code_OK)
        {
            bdResDownload.InitAssetBundle();
        }
        else if (err == BundleResDownload.ErrorCode_BundleRes.Code_ServerBdListFileNotFound)
        {
            UI_LoginBase.self.StartShowLogin();
        }
        else if (err == BundleResDownload.ErrorCode_BundleRes.Code_NotEnoughSpace)
        {

            // Any code not handled above shows its numeric value in the message.
            BY_AlertPanel.m_instance.DisplayExceptionExit("资源更新失败，SD卡空间不足，请清理后重试"
                , null
                , 10);
        }
        else
        {
            BY_AlertPanel.m_instance.DisplayExceptionExit("资源更新失败，请退出重试。错误码=" + (int)err
                , null
                , 10);
        }
    }
    /// <summary>
    /// Opens the download progress panel once the downloader reports that downloading has started.
    /// </summary>
    public void OnStartDownloadBd()
    {
        BY_DownloadPanel.OpenUI();
    }
    public void OnBundlesReady(BundleResDownload.ErrorCode_BundleRes err)
    {
        if (CPrint.isPrint) Debug.LogWarning("UI_LoginBase bundle资源准备好的回调ErrorCode=" + err);
        // Only Code_OK continues to the login display; any other code ends in an exit alert with
        // its numeric value.
        if (err == BundleResDownload.ErrorCode_BundleRes.Code_OK)
        {
            UIManager.HideUI("-102");
            UI_LoginBase.self.StartShowLogin();
        }
        else
        {
            BY_AlertPanel.m_instance.DisplayExceptionExit("初始化资源失败，请退出重试。错误码=" + (int)err
                , null
                , 10);
        }
    }
    #endregion //BundleResInterface

}
