/*
 * Runs a single modal message box over BY_BasePanel. OpenUI loads the prefab once, and Awake
 * stores the instance, hides it and makes Close the default callback. Each Display overload resets
 * the layout and button sprites for a ShowType and stores the confirm, cancel and timeout
 * callbacks. It can also start a one-second countdown that runs timeHandle. OnClick,
 * PhysicalKeyReturn and timeHandle close the panel before running the stored callback. State
 * shared between calls includes m_bCurIsForce, which blocks covering a forced dialog, and static
 * flags that let the memory and network alerts show once.
 */
using System;
using UnityEngine;
using Sdk;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;

/// <summary>
/// 游戏提示框
/// </summary>
public class BY_AlertPanel : BY_BasePanel
{
	private const string TAG = "BY_AlertPanel ";

    /// <summary>
    /// Picks which word and background sprites Display puts on the buttons; type_DiffLogin changes
    /// only the two words, and type_Friend changes only the confirm word and background.
    /// </summary>
    public enum ShowType
    {
        /// <summary>
        /// 通用 好/否
        /// </summary>
        type_Common = 0,
        /// <summary>
        /// 新手开启 试玩/自己玩
        /// </summary>
        type_Teach,
        /// <summary>
        /// 选择是否登陆其他账号
        /// </summary>
        type_DiffLogin,
        type_Friend,
        
    }

    private const string pfbName = "BY_AlertPanel";
    public static BY_AlertPanel m_instance = null;
    /// <summary>
    /// True while a dialog shown with iEnForce == 1 is open, so Display will not cover it.
    /// </summary>
    public bool m_bCurIsForce = false;

    public UIButton alert_cancel_btn;
    public UIButton alert_cancel2_btn;
    public UIButton alert_confirm_btn;
    //用于显示提示信息
    public UILabel messageContent;
    //用于显示提示倒计时或者不显示时的时间
    public UILabel timeDelay;

    public UITexture mask;
    public UISprite Spr_Title;
    public UISprite alert_bg_spr;
    public UISprite alert_bg_spr2;
    public UISprite noTipAgain_box_spr;
    public UISprite noTipAgain_click_spr;

    /// <summary>
    /// Stored by Display and run after the panel closes; selectNoTipFun runs only on confirm while
    /// the no-tip tick is visible.
    /// </summary>
    private MessageCallBack confirmFun;
    private MessageCallBack cancelFun;
    private MessageCallBack timeFun;
    private MessageCallBack selectNoTipFun;

    /// <summary>
    /// Set to Close in Awake; Display substitutes it for any null confirm, cancel or timeout
    /// callback.
    /// </summary>
    public MessageCallBack defaultFun;
    public MessageCallBack closeSocketFun;
    public MessageCallBack exitGameFun; //强制退出游戏
    public MessageCallBack exceptionExitFun;

    /// <summary>
    /// Decremented once per second by timeHandle.
    /// </summary>
    private int time;//倒计时时间，单位为秒
    /// <summary>
    /// Set before Display so that a click on the mask counts as confirm; OnClick clears it once
    /// confirm is taken.
    /// </summary>
    public bool isFullScreenOnClick = false;
    public bool isInClubUI = false;
    public UISprite spr_title_libpic;
    public UILabel noTipAgain_lab;
    public UISprite spr_ok_libpic;
    public UISprite spr_cancal_libpic;
    private UISprite spr_confirm_bg;
    private UISprite spr_cancle_bg;
    public UILabel Lab_title;
    /// <summary>
    /// When true, untimed dialogs keep messageContent where it is, and Close restores the default
    /// background, message and title layout before clearing the flag.
    /// </summary>
    public bool isLoginBase = false;
    public UISprite spr_MessPay;
    public UILabel lab_Count;
    public UISprite spr_messageContProp;
    /// <summary>
    /// Once set, AlertFreeMemoryNotEnough (with isNeedSave) and AlertNetType3G return without
    /// checking; isTestAlertFreeMemoryNotEnough forces the memory alert whatever the free memory.
    /// </summary>
    public static bool isHaveAlertFreeMemoryNotEnough = false;
    public static bool isTestAlertFreeMemoryNotEnough = false;
    public static bool isHaveAlertNetType3G = false;

    /// <summary>
    /// Caches the Background sprites of the confirm and second cancel buttons so Display can
    /// re-skin them; the panel stays hidden until Display shows it.
    /// </summary>
    public override void Awake()
    {
        m_instance = this;
        base.Awake();
        // Requires each button to have a child named "Background".
        spr_confirm_bg = alert_confirm_btn.transform.FindChild("Background").GetComponent<UISprite>();
        spr_cancle_bg = alert_cancel2_btn.transform.FindChild("Background").GetComponent<UISprite>();

        gameObject.SetActive(false);
        defaultFun = Close;
    }

    protected override void OnClick(GameObject go)
    {
        if (CPrint.isPrint)
        {
            Debug.Log(TAG + "OnClick() go=" + go.name);
        }
        // Confirm is either the confirm button, or the mask when full-screen click was enabled and
        // the mask exists.
        if (go == alert_confirm_btn.gameObject || (isFullScreenOnClick && mask != null && mask.gameObject == go))
        {
            isFullScreenOnClick = false;
            if (noTipAgain_box_spr.gameObject.activeSelf && noTipAgain_click_spr.gameObject.activeSelf)
            {
                selectNoTipFun();
            }
            // Closing and stopping the countdown before the callback leaves the panel inactive, so
            // a callback that calls Display gets a new dialog instead of hitting the already-shown
            // return.
            Close();
            CancelInvoke();
            confirmFun();
        }
        else if (go == alert_cancel_btn.gameObject || go == alert_cancel2_btn.gameObject)
        {
            Close();
            CancelInvoke();
            cancelFun();
        }
        else if (go == noTipAgain_box_spr.gameObject || go == noTipAgain_click_spr.gameObject)
        {
            OnClickNoTipAgain();
        }
    }
    /// <summary>
    /// The hardware back key closes the dialog, and acts like cancel only while a cancel button is
    /// shown.
    /// </summary>
    public void PhysicalKeyReturn()
    {
        Close();
        CancelInvoke();
        if (alert_cancel_btn.gameObject.activeSelf || alert_cancel2_btn.gameObject.activeSelf)
            cancelFun();
    }
    /// <summary>
    /// The base overload: time &gt; 0 starts a countdown that runs timeFinal, and iEnForce == 1
    /// marks the dialog as forced.
    /// </summary>
    public void Display(string content, string strConfirmLabel = null, MessageCallBack confirm = null, bool isCancelBtn = false, 
                        MessageCallBack cancel = null, int time = 0, MessageCallBack timeFinal = null, int iEnForce = 0, ShowType type = ShowType.type_Common)
    {
        if (CPrint.isPrint)
        {
            Debug.Log(TAG + "显示提示框 content=" + content);
        }

        //提示框已经显示了，再new提示框出来，作盖顶处理
        if (this.gameObject.activeSelf)
        {
            bool isCover = false;
            if (!m_bCurIsForce && iEnForce == 1)
            {
                isCover = true;
            }
            if (!isCover)
            {
                return;
            }
        }
        // m_bCurIsForce is reset by Close, so it blocks covering only while a forced dialog is
        // open.
        if (iEnForce == 1)
        {
            m_bCurIsForce = true;
        }

        // Stops a covered dialog's countdown so its timeHandle cannot fire into the new one.
        CancelInvoke();

        gameObject.SetActive(false);

        Vector3 confirm_btn_v = alert_confirm_btn.transform.localPosition;
        alert_confirm_btn.transform.localPosition = new Vector3(0, confirm_btn_v.y, confirm_btn_v.z);
        // Default layout: first cancel shown, second hidden, confirm centred at (0, -80); the
        // isCancelBtnDown overload rearranges this afterwards.
        alert_cancel2_btn.gameObject.SetActive(false);
        alert_cancel_btn.gameObject.SetActive(true);
        alert_confirm_btn.transform.localPosition = Tools.GetVector3(0f, -80f, 0f);
        if (isInClubUI)
        {
            PicLib.SetUISpriteByNum(spr_title_libpic, "by_jlb_title_ts", true, 0, 0);
            PicLib.SetUISpriteByNum(Spr_Title, "by_jlb_title_bg", false, 0, 0);
        }
        else
        {
            PicLib.SetUISpriteByNum(spr_title_libpic, "by_tk_title", true, 0, 0); 
            PicLib.SetUISpriteByNum(Spr_Title, "by_tk_title_bg", false, 0, 0);
        }
        if (type == ShowType.type_Common)
        {
            GameTools.SetPicUISprite(spr_ok_libpic, "by_btn_ok_word", true);
            GameTools.SetPicUISprite(spr_cancal_libpic, "by_btn_pass_word", true);
            GameTools.SetPicUISprite(spr_confirm_bg, "by_btn_ok", true);
            GameTools.SetPicUISprite(spr_cancle_bg, "by_btn_pass", true);
        }
        else if (type == ShowType.type_Teach)
        {
            GameTools.SetPicUISprite(spr_ok_libpic, "by_yd_wanguo", true);
            GameTools.SetPicUISprite(spr_cancal_libpic, "by_yd_meiwanguo", true);
            GameTools.SetPicUISprite(spr_confirm_bg, "by_btn_ok", true);
            GameTools.SetPicUISprite(spr_cancle_bg, "by_btn_ok", true);
        }
        else if (type == ShowType.type_DiffLogin)
        {
            GameTools.SetPicUISprite(spr_ok_libpic, "by_yd_bendi", true);
            GameTools.SetPicUISprite(spr_cancal_libpic, "by_yd_laqi", true);
        }
        else if (type == ShowType.type_Friend)
        {
            GameTools.SetPicUISprite(spr_ok_libpic, "by_szx_btn_jwhy", true);
            GameTools.SetPicUISprite(spr_confirm_bg, "by_btn_ok", true);
        }

        // Runs after the title sprites are set, so with isReadFromLib the title word becomes
        // by_tk_title even in the club UI.
        LabReadMoreFormLib();
        messageContent.text = content;

        if (confirm == null)//if no callback,just close
            confirmFun = defaultFun;
        else
            confirmFun = confirm;

        alert_cancel_btn.gameObject.SetActive(isCancelBtn);

        // cancelFun is left unchanged when isCancelBtn is false; PhysicalKeyReturn then does not
        // call it.
        if (isCancelBtn && cancel == null)
            cancelFun = defaultFun;

        if (isCancelBtn && cancel != null)
            cancelFun = cancel;

        // With no countdown, the message y is 100 when spr_MessPay is shown and 36 otherwise,
        // unless isLoginBase.
        if (time <= 0)//no time
        {
            if (!isLoginBase)
            {
                if (spr_MessPay.gameObject.activeSelf)
                {
                    messageContent.transform.localPosition = new Vector3(0f, 100f, 0f);
                }
                else
                {
                    messageContent.transform.localPosition = new Vector3(0f, 36f, 0f);
                }
            }
            timeDelay.text = string.Empty;
        }
        else
        {
            // Example: time 3 shows 3, then timeHandle shows 2 and 1 at one-second steps, and on
            // the third tick it closes and runs timeFun.
            this.time = time;
            timeDelay.text = TextLib.GetText("alert_138", time);

            if (timeFinal == null)
                timeFun = defaultFun;
            else
                timeFun = timeFinal;

            InvokeRepeating("timeHandle", 1f, 1f);
        }
        // Hidden by default; the no-tip overload turns it on after this call.
        noTipAgain_box_spr.gameObject.SetActive(false);
        // Registers the mask so OnClick receives its clicks.
        if (isFullScreenOnClick)
        {
            AddClick(mask.gameObject);
        }

        if (fe != null)
        {
            fe.ResetToBeginning();
        }
        EnterScene();
    }
    /// <summary>
    /// With the choice shown, the countdown is dropped (time 0) and the dialog never covers an open
    /// one; the message is then moved to y 47, or 100 with spr_MessPay.
    /// </summary>
    public void Display(string content, string strConfirmLabel, MessageCallBack confirm, bool isCancelBtn, MessageCallBack cancel, int time, MessageCallBack timeFinal, bool isShowNoTipChoice, MessageCallBack onSelectNoTipAgain)
    {
        if (!isShowNoTipChoice)
        {
            Display(content, strConfirmLabel, confirm, isCancelBtn, cancel, time, timeFinal);
        }
        else
        {
            if (this.gameObject.activeSelf)
                return;
            Display(content, strConfirmLabel, confirm, isCancelBtn, cancel, 0, null);
            if (spr_MessPay.gameObject.activeSelf)
            {
                messageContent.transform.localPosition = new Vector3(0f, 100f, 0f);
            }
            else
            {
                messageContent.transform.localPosition = new Vector3(0f, 47f, 0f);
            }
            
            noTipAgain_box_spr.gameObject.SetActive(true);
            noTipAgain_click_spr.gameObject.SetActive(true);
            selectNoTipFun = onSelectNoTipAgain;
        }
    }

    /// <summary>
    /// Never covers an open dialog (iEnForce 0). With isCancelBtnDown, the second cancel button
    /// replaces the first, confirm moves to (125, -151), and cancelFun is set even when isCancelBtn
    /// is false.
    /// </summary>
    public void Display(string content, string strConfirmLabel, MessageCallBack confirm, bool isCancelBtn,
                MessageCallBack cancel, int time, MessageCallBack timeFinal, bool isCancelBtnDown, ShowType type = ShowType.type_Common)
    {
        if (this.gameObject.activeSelf)
            return;
        Display(content, strConfirmLabel, confirm, isCancelBtn, cancel, time, timeFinal, 0, type);
        if (isCancelBtnDown)
        {
            Vector3 wz = alert_cancel2_btn.transform.localPosition;
            wz.x = -wz.x;
            alert_confirm_btn.transform.localPosition = wz;

            alert_cancel2_btn.gameObject.SetActive(true);
            alert_cancel_btn.gameObject.SetActive(false);
            alert_confirm_btn.transform.localPosition = Tools.GetVector3(125f, -151f, 0f);
            if (cancel == null)
                cancelFun = defaultFun;
            else
                cancelFun = cancel;
        }
    }

    /// <summary>
    /// 用于显示退出游戏提示框专用，退出游戏提示框，最好强制关闭
    /// </summary>
    /// <param name="content"></param>
    /// <param name="strConfirmLabel"></param>
    public void DisplayExitGame(string content, string strConfirmLabel = null, bool bEnforce = false)
    {
        // Index 2 of unitySceneNameArr is the scene BY_LoadingPanel treats as the game room.
        if (Application.loadedLevelName == BY_GlobalData.unitySceneNameArr[2])
        {
            UI_Loading.HideLoading();
            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 170);
        }

        // Forced: no cancel button, and closeSocketFun runs right after the dialog is shown.
        // Otherwise the exit prompt uses the second-cancel layout, with cancel defaulting to
        // Close.
        if (bEnforce)
        {
            Display(content, strConfirmLabel, exitGameFun, false, null, 0, exitGameFun, 1);
            closeSocketFun();
        }
        else
        {
            Display(content, strConfirmLabel, exitGameFun, true, null, 0, null, true);
        }
    }
    /// <summary>
    /// Forced dialog whose confirm and countdown end run the same callback, falling back to
    /// Tools.Exit; the countdown defaults to 10 seconds.
    /// </summary>
    public void DisplayExceptionExit(string content, string strConfirmLabel, int time_Countdown = 10)
    {
        if (exceptionExitFun == null)
        {
            exceptionExitFun = Tools.Exit;
        }
        Display(content, strConfirmLabel, exceptionExitFun, false, null, time_Countdown, exceptionExitFun, 1);
    }

    public void Close()
    {
        if (isLoginBase)
        {
            isLoginBase = false;
            m_instance.alert_bg_spr.height = 300;
            m_instance.alert_bg_spr.transform.localPosition = Tools.GetVector3(-111f, 50f, 0f);
            m_instance.alert_bg_spr2.height = 300;
            m_instance.alert_bg_spr2.transform.localPosition = Tools.GetVector3(111f, 50f, 0f);
            m_instance.messageContent.height = 162;
            m_instance.messageContent.transform.localPosition = Tools.GetVector3(0f, 47.5f, -3f);
            m_instance.Lab_title.transform.localPosition = Tools.GetVector3(0f, 171f, 0f);
        }
        spr_MessPay.gameObject.SetActive(false);
        // Reset on every close; Display repositions the message again for untimed dialogs.
        messageContent.transform.localPosition = Tools.GetVector3(0f, 56f, 0f);
        gameObject.SetActive(false);
        m_bCurIsForce = false;

        // Marks the panel as off screen for BY_BasePanel.
        m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
    }

    /// <summary>
    /// Invoked by name through InvokeRepeating, so renaming it stops the countdown.
    /// </summary>
    private void timeHandle()
    {
        time--;
        if (time <= 0)
        {
            CancelInvoke();

            timeDelay.text = string.Empty;
            gameObject.SetActive(false);

            // Close also clears m_bCurIsForce and the MessPay layout before timeFun runs.
            Close();

            if (timeFun != null)
                timeFun();
        }
        else
        {
            timeDelay.text = TextLib.GetText("alert_138", time);
        }
    }

    private void OnClickNoTipAgain()
    {
        noTipAgain_click_spr.gameObject.SetActive(!noTipAgain_click_spr.gameObject.activeSelf);
    }
    //弹框页面初始化
    public static void OpenUI()
    {
        if (m_instance != null && m_instance.gameObject != null)
            return;
        BY_BasePanel go = UIManager.OpenUI("-103", "Common/ui/prefab/BY_AlertPanel", pfbName, "UI_Root/Camera_UI_Top/CenterAnchor", "UI_Top", null, 0f, 0f, 1f);
        go.HideUI();
    }
    /// <summary>
    /// Returns true only when it shows the alert. Example: freeMemory 80 shows it with call_Ok on
    /// both buttons; with isNeedSave, later calls return false without querying.
    /// </summary>
    public static bool AlertFreeMemoryNotEnough(MessageCallBack call_Ok, bool isNeedSave = true)
    {
        if (isNeedSave)
        {
            if (isHaveAlertFreeMemoryNotEnough) return false;
        }

        int freeMemory = PlatformAPI.GetFreeMemory();
        if (CPrint.isPrint)
        {
            Debug.LogWarning(TAG + "freeMemory=" + freeMemory);
        }
        if (isTestAlertFreeMemoryNotEnough || freeMemory<100)
        {
            if (isNeedSave)
            {
                isHaveAlertFreeMemoryNotEnough = true;
            }
            m_instance.Display(TextLib.GetText("alert_062"), TextLib.GetText("alert_001"), call_Ok, true, call_Ok, 0, null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows a once-only notice when the reported net mode equals "GPRS"; null callbacks make both
    /// buttons just close.
    /// </summary>
    public static void AlertNetType3G()
    {
        if (isHaveAlertNetType3G) return;
        string netName = PlatformAPI.GetNetMode();
        if (netName.Equals("GPRS"))
        {
            isHaveAlertNetType3G = true;
            m_instance.Display(TextLib.GetText("alert_063"), TextLib.GetText("alert_001"), null, true, null, 0, null);
        }
    }
    private void LabReadMoreFormLib()
    {
        if (!isReadFromLib) return;
        GameTools.SetPicUISprite(spr_title_libpic, "by_tk_title", true);
        noTipAgain_lab.text = TextLib.GetText("alert_540");
    }
}
