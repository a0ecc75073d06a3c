/*
 * Runs the bottom settings panel, which switches music, vibration and push notifications and
 * offers agreement links and logout. Each setting has an on button and an off button, and only one
 * of each pair is shown at a time. Pressing the visible one flips the setting and swaps the pair.
 * ShowUI reads the stored state each time the panel opens to choose which button of each pair
 * appears. Vibration state is shared through the static isVibrate and BY_GlobalData.key_isv, and
 * SetShakeOnOff persists it to PlayerPrefs.
 */
using UnityEngine;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

public class UI_Bottom_Settings : Happy_BuYu.UITool.BY_BasePanel {
    private const string TAG = "UI_Bottom_Settings";
    protected static UI_Bottom_Settings self;

    public UIButton btn_Music_On;//开启音乐（按钮）
    public UIButton btn_Music_Off;//关闭音乐（按钮）
    public UIButton btn_Shake_On;//开启震动（按钮）
    public UIButton btn_Shake_Off;//关闭震动（按钮）
    public UIButton btn_Push_On;//开启消息推送（按钮）
    public UIButton btn_Push_Off;//关闭消息推送（按钮）
    public UIButton btn_close;//关闭按钮
    public UIButton btn_YHXY1;//用户协议
    public UIButton btn_YHXY2;//用户协议
    public UIButton btn_YHXY3;//用户协议
    public UIButton btn_logout;//注销按钮
    public UITexture collision;//碰撞框

    Vector3 vec_Music;//游戏音乐状态坐标
    Vector3 vec_Shake;//游戏震动状态坐标
    Vector3 vec_Push;//游戏推送通知坐标
    /// <summary>
    /// Static, so other code reads the vibration choice without an open panel. The methods below
    /// keep it in step with key_isv.
    /// </summary>
    public static bool isVibrate = true;

    public override void Awake() {
        base.Awake();
        // The collision texture is registered for clicks so that tapping it closes the panel like
        // the close button.
        AddClick(collision.gameObject);
    }

    #region OnClick methods
    protected override void OnClick(GameObject go) {
        base.OnClick(go);
        //关闭音乐
        if (go == btn_Music_On.gameObject) {
            // The on button is the one visible while music plays, so pressing it turns music off
            // and shows the off button.
            MusicManage.SetMusicOnOff(false);
            btn_Music_On.gameObject.SetActive(false);
            btn_Music_Off.gameObject.SetActive(true);
        } else if (go == btn_Music_Off.gameObject) {
            MusicManage.SetMusicOnOff(true);
            btn_Music_On.gameObject.SetActive(true);
            btn_Music_Off.gameObject.SetActive(false);
        } else if (go == btn_Shake_On.gameObject) {
            //关闭震动
            btn_Shake_On.gameObject.SetActive(false);
            btn_Shake_Off.gameObject.SetActive(true);
            // The fields are set directly and then again through SetShakeOnOff, which also writes
            // the value to PlayerPrefs.
            isVibrate = false;
            BY_GlobalData.key_isv = 0;
            SetShakeOnOff(false);
        } else if (go == btn_Shake_Off.gameObject) {
            //开启震动
            btn_Shake_On.gameObject.SetActive(true);
            btn_Shake_Off.gameObject.SetActive(false);
            SetShakeOnOff(true);
            isVibrate = true;
            BY_GlobalData.key_isv = 1;
        } else if (go == btn_Push_On.gameObject) {
            //推送消息OFF
            btn_Push_Off.gameObject.SetActive(true);
            btn_Push_On.gameObject.SetActive(false);
            // Push is stored as three separate flags that this pair switches together.
            SavePrefsData_IsPushOFF();
        } else if (go == btn_Push_Off.gameObject) {
            //推送消息ON
            btn_Push_Off.gameObject.SetActive(false);
            btn_Push_On.gameObject.SetActive(true);
            SavePrefsData_IsPushOn();
        } else if (go == btn_close.gameObject) {
            PlayUIOpenVClose(1, "HideUI");
        } else if (go == btn_YHXY1.gameObject) {
            MsdkBaseModule.OpenYHXY(1);
        } else if (go == btn_YHXY2.gameObject) {
            MsdkBaseModule.OpenYHXY(2);
        } else if (go == btn_YHXY3.gameObject) {
            MsdkBaseModule.OpenYHXY(3);
        } else if (go == btn_logout.gameObject) {
            // Logout goes through a confirmation alert, with UI_LoginBase.BackLogin passed as its
            // callback.
            BY_AlertPanel.m_instance.Display("确认注销？", null, UI_LoginBase.BackLogin, true);
        } else if (go == collision.gameObject) {
            PlayUIOpenVClose(1, "HideUI");
        }

    }
    #endregion

    /************************推送消息 start*************************************************/
    /// <summary>
    /// 保存推送消息
    /// </summary>
    public static void SavePrefsData_IsPushOn() {
        // All three push flags are set to the same value, then NotifyLocal saves them and reports
        // them to the server.
        BY_GlobalData.isFastNeedPush = 1;
        BY_GlobalData.isDoublePush = 1;
        BY_GlobalData.isAQNeedPush = 1;
        NotifyLocal.SavePrefsData_IsPush();
        NotifyLocal.SetPushToServiceByFunction();
    }

    public static void SavePrefsData_IsPushOFF() {
        BY_GlobalData.isFastNeedPush = 0;
        BY_GlobalData.isDoublePush = 0;
        BY_GlobalData.isAQNeedPush = 0;
        NotifyLocal.SavePrefsData_IsPush();
        NotifyLocal.SetPushToServiceByFunction();
    }
    /************************推送消息 end*************************************************/

    /***************************游戏震动 start***************************************************/
    /// <summary>
    /// 获取震动状态
    /// </summary>
    /// <returns></returns>
    public static bool GetShakeOnOff() {
        // A missing key reads as -1 here, and the -1 check then falls back to the default of 1,
        // so a fresh install reads as "on".
        BY_GlobalData.key_isv = UnityEngine.PlayerPrefs.GetInt(BY_GlobalData.KEY_ISVIBRATE, -1);
        if (BY_GlobalData.key_isv == -1) {
            BY_GlobalData.key_isv = UnityEngine.PlayerPrefs.GetInt(BY_GlobalData.KEY_ISVIBRATE, 1);
        }
        // Any stored value other than 1 reads as off. The read also overwrites the global key_isv
        // as a side effect.
        return BY_GlobalData.key_isv == 1;
    }

    /// <summary>
    /// 修改震动状态
    /// </summary>
    /// <param name="on"></param>
    public static void SetShakeOnOff(bool on) {
        if (on) {
            BY_GlobalData.key_isv = 1;
            isVibrate = true;
        } else {
            BY_GlobalData.key_isv = 0;
            isVibrate = false;
        }
        // Save is called right away so the choice is written to PlayerPrefs at once.
        UnityEngine.PlayerPrefs.SetInt(BY_GlobalData.KEY_ISVIBRATE, BY_GlobalData.key_isv);
        UnityEngine.PlayerPrefs.Save();
    }
    /***************************游戏震动 end***************************************************/


    public override void ShowUI(object objEx) {
        base.ShowUI(objEx);
        PlayUIOpenVClose(0, null);
        if (!MusicManage.GetMusicOnOff()) {
            btn_Music_On.gameObject.SetActive(false);
            btn_Music_Off.gameObject.SetActive(true);
        } else {
            btn_Music_On.gameObject.SetActive(true);
            btn_Music_Off.gameObject.SetActive(false);
        }

        if (!UI_Bottom_Settings.GetShakeOnOff()) {
            UI_Bottom_Settings.isVibrate = false;
            btn_Shake_On.gameObject.SetActive(false);
            btn_Shake_Off.gameObject.SetActive(true);
        } else {
            UI_Bottom_Settings.isVibrate = true;
            btn_Shake_On.gameObject.SetActive(true);
            btn_Shake_Off.gameObject.SetActive(false);
        }

        // The push flags are reloaded from storage first. Push counts as on if any one of the
        // three flags is 1.
        NotifyLocal.LoadPrefsData_IsPush();
        if (BY_GlobalData.isFastNeedPush == 1 || BY_GlobalData.isDoublePush == 1 || BY_GlobalData.isAQNeedPush == 1) {
            btn_Push_Off.gameObject.SetActive(false);
            btn_Push_On.gameObject.SetActive(true);
        } else {
            btn_Push_Off.gameObject.SetActive(true);
            btn_Push_On.gameObject.SetActive(false);
        }
    }

    public override void HideUI() {
        base.HideUI();
    }

    public override void DestroyUI() {
        base.DestroyUI();
    }
}
