/*
 * Drives a persistent loading screen. UI_Loading keeps static references into a lazily created
 * UILoadRoot and offers Init, SetProgress, SetTips and HideLoading. The UI_LoadPanel instance held
 * in its static self runs the delayed Invoke steps. Showing runs InitLoad, then PlayLoadAnim(0),
 * then Invoke_ShowUI or Invoke_ShowUI_03 0.8 s later, which calls openLoadCall. Hiding runs
 * HideLoading, then PlayLoadAnim(1), then HideLoading_invoke 0.8 s later, which clears the
 * scene-return flags. While the label sits at 50% on return from the fish scene, a once-a-second
 * check opens an alert after 60 ticks. Static isReStart and reStartProgressValue let a second
 * loading pass continue the bar from where the first half stopped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYus.Util;

using Sdk;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.Game;
using Happy_BuYu.Daily;

public class UI_LoadPanel:MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static helpers below do nothing when no panel instance exists.
    /// </summary>
    public static UI_LoadPanel self;

    UILabel percent;
    UIPanel panel_alert;
    UILabel messageContent;
    UIButton btn_ok;
    UIButton btn_cancel;


    const string TAG = "UI_LoadPanel ";

    void Awake()
    {
        // All child paths are resolved once, so the prefab must contain each of them.
        percent = transform.FindChild("tm_parent/percent").GetComponent<UILabel>();
        panel_alert = transform.FindChild("panel_alert").GetComponent<UIPanel>();
        messageContent = transform.FindChild("panel_alert/messageContent").GetComponent<UILabel>();
        btn_ok = transform.FindChild("panel_alert/btn_ok").GetComponent<UIButton>();
        btn_cancel = transform.FindChild("panel_alert/btn_cancel").GetComponent<UIButton>();

        messageContent.text = TextLib.GetText("alert_724");
        // OK leaves through the login flow, while cancel only closes the alert.
        UIEventListener.Get(btn_ok.gameObject).onClick = Exit;
        UIEventListener.Get(btn_cancel.gameObject).onClick = Close;

        self = this;
    }

    /// <summary>
    /// 开启检测网络不要
    /// </summary>
    public static void StartCheck()
    {
        if (self != null)
        {
            // Resets the tick count; the first check runs 1 s later and then every 1 s.
            self.count = 0;
            self.InvokeRepeating("CheckIsShowAlert", 1f, 1f);
        }
    }

    /// <summary>
    /// Counts ticks seen at 50%. It is reset only by StartCheck, not when the label changes.
    /// </summary>
    int count;

    /// <summary>
    /// Only counts while returning from the fish scene and the label reads exactly "50%",
    /// as SetProgress writes it.
    /// </summary>
    void CheckIsShowAlert()
    {
        if (UI_GameFriendBeInvite.isBackFormFishScene)
        {
            if (percent.text.Equals("50%"))//服务器开始返回了进入场景之后的数据，显示50%了
            {
                count++;

                // 60 one-second ticks, so roughly a minute counted at 50% shows the alert and
                // stops the checking.
                if (count >= 60)
                {
                    CancelInvoke("CheckIsShowAlert");

                    panel_alert.gameObject.SetActive(true);
                }
            }
        }
    }

    public static void HideUI()
    {
        if (self != null && self.panel_alert != null)
        {
            // Stops the stall check so the alert cannot open again after being closed.
            self.CancelInvoke("CheckIsShowAlert");
            self.panel_alert.gameObject.SetActive(false);
        }

        if (UI_Loading.tm_parent != null)
        {
            UI_Loading.tm_parent.gameObject.SetActive(false);
        }
    }

    public void Invoke_HideUI()
    {
        // Target of the delayed Invoke scheduled by the out branch of PlayLoadAnim.
        UI_Loading.HideLoading_invoke();
    }

    public void Invoke_ShowUI()
    {
        // Starts a fresh load from 0%. Invoke_ShowUI_02 alone keeps the current value, which is
        // the call the restart path in InitLoad uses.
        UI_Loading.SetProgress(0f);
        Invoke_ShowUI_02();
    }

    public void Invoke_ShowUI_02()
    {
        if (UI_Loading.tm_parent != null)
        {
            UI_Loading.tm_parent.gameObject.SetActive(true);
        }

        StartCheck();

        //19.03 鱼儿游鱼儿跳
        if (UI_Loading.loading_fish_anim != null)
        {
            UI_Loading.loading_fish_anim.clip = UI_Loading.loading_fish_anim.GetClip("show");
            UI_Loading.loading_fish_anim.Play();

            // Switching the fire object off and then on re-enables it so its effects restart.
            UI_Loading.loading_fire.SetActive(false);
            UI_Loading.loading_fire.SetActive(true);

            CancelInvoke("Invoke_PlayFire");
            // Cancelled first so that repeated shows keep a single 5.03 s replay loop.
            InvokeRepeating("Invoke_PlayFire", 5.03f, 5.03f);
        }

        if (UI_Loading.openLoadCall != null)
        {
            // The caller's callback runs once the screen is visible and receives the object passed
            // to InitLoad.
            UI_Loading.openLoadCall(UI_Loading.para);
        }

    }

	/// <summary>
	/// 无动画显示loading
	/// </summary>
	public void Invoke_ShowUI_03()
	{
		if (UI_Loading.tm_parent != null)
		{
			// Progress stays hidden in this path; only the stall check and the callback run.
			UI_Loading.tm_parent.gameObject.SetActive(false);
		}
		StartCheck();
		if (UI_Loading.loading_fish_anim != null)
		{
			UI_Loading.loading_fire.SetActive(false);
		}
		
		if (UI_Loading.openLoadCall != null)
		{
			UI_Loading.openLoadCall(UI_Loading.para);
		}
	}
    void Invoke_PlayFire()
    {
        if (UI_Loading.loading_fire != null || UI_Loading.loading_fish_anim != null)
        {
            // Stopping and then playing restarts the fish clip from the beginning on each cycle.
            UI_Loading.loading_fish_anim.Stop();
            UI_Loading.loading_fish_anim.Play();

            UI_Loading.loading_fire.SetActive(false);
            UI_Loading.loading_fire.SetActive(true);
        }
    }

    void Close(GameObject go)
    {
        HideUI();
    }

    void Exit(GameObject go)
    {
        UI_LoginBase.BackLogin();
    }

}



/// <summary>
/// 加载界面
/// </summary>
public class UI_Loading
{
    /// <summary>
    /// Created once and kept across scene loads; its active state is what IsLoading reports.
    /// </summary>
    public static GameObject m_loadingGo;

	private static UILabel m_tips,
		m_percent;
	
	/// <summary>
	/// 鱼
	/// </summary>
	public static GameObject loading_fish;
	public static Animation loading_fish_anim;

	private static GameObject yun;
	private static Animation yun_anim;

    public static GameObject loading_fire;

    /// <summary>
    /// Group that holds the tips and percent labels; it is shown or hidden independently of the
    /// root.
    /// </summary>
    public static Transform tm_parent;

    /// <summary>
    /// Stored by InitLoad and invoked by Invoke_ShowUI_02 or Invoke_ShowUI_03; it is not cleared
    /// after use.
    /// </summary>
    public static System.Action<object> openLoadCall;
    public static object para;

    const string TAG = "<color=#FFFF00>UI_Loading </color>";

    /// <summary>
    /// Read only by PrintWaitFlagLog; it does not decide when the screen hides.
    /// </summary>
    static List<string> arr_WaitFlag = new List<string>();

    /// <summary>
    /// 设置是否重新启动，后面bfb 在100%之前的都按照百分之五十计算
    /// 重新启动优先算正常退出
    /// </summary>
    public static bool isReStart = false;

    /// <summary>
    /// First-pass progress saved by SetProgress so that a restarted pass adds its own half on top.
    /// </summary>
    public static float reStartProgressValue = 0f;
    static bool isSetCircleScale = false;

    /// <summary>
    /// 显示loading
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="pa"></param>
    public static void Init(System.Action< object > callBack = null, object pa = null, bool isHide = false)
    {
        InitLoad(false, callBack, pa, isHide);
    }
    public static void InitLoad(bool isWriteLog = false, System.Action<object> callBack = null, object pa = null, bool isHide = false)
    {
        if (CPrint.isPrint)
            Debug.LogError(TAG + "Init 显示Load");

        // Replaces any earlier callback, even when the new one is null.
        openLoadCall = callBack;
        para = pa;

        string writeLogStr = string.Empty;

        if (isReStart)
        {
            // A restart keeps the existing screen and progress: the panel is shown again without
            // replaying the intro or resetting to 0%.
            if (UI_LoadPanel.self != null)
            {
                UI_LoadPanel.self.Invoke_ShowUI_02();
            }

            if (CPrint.isPrint)
                Debug.Log(TAG + "Init() 3");

            writeLogStr = TAG + "Init() 3";

            if (isWriteLog)
            {
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_fishScene_"), writeLogStr, true);
            }
            return;
        }

        if (m_loadingGo == null)
        {
			string assetPath = AssetUtil.resRelativeDir + "Common/uiRoot/prefab/UILoadRoot";
			var asset_obj = AssetUtil.GetAsset(0, assetPath, false);

            m_loadingGo = GameObject.Instantiate(asset_obj) as GameObject;
			BundleResManage.UnloadBundle(assetPath, false);
            m_loadingGo.name = "UILoadRoot";
            // Kept through scene loads so that one instance serves every transition.
            GameObject.DontDestroyOnLoad(m_loadingGo);
            m_loadingGo.SetActive(true);

            Transform loadPanelTm = PokerUtil.TransforUtil.GetBone("LoadPanel", m_loadingGo.transform);

            tm_parent = loadPanelTm.FindChild("tm_parent");
            m_tips = tm_parent.FindChild("LabelTips").GetComponent<UILabel>();
            m_percent = tm_parent.FindChild("percent").GetComponent<UILabel>();

            loading_fish = loadPanelTm.FindChild("tm_fish/loading_fish").gameObject ;
            yun = loadPanelTm.FindChild("yun").gameObject;

            loading_fish_anim = loading_fish.GetComponent<Animation>();
            yun_anim = yun.GetComponent<Animation>();

            loading_fire = loadPanelTm.FindChild("tm_fish/loading_fire").gameObject;

            writeLogStr = TAG + "m_loadingGo == null 进行赋值,";
        }

        // Each fresh show starts with fire and progress hidden and no carried-over restart
        // progress. The alert is closed and its check stopped.
        loading_fire.SetActive(false);
        tm_parent.gameObject.SetActive(false);
        reStartProgressValue = 0f;

        m_loadingGo.SetActive(true);

        UI_LoadPanel.HideUI();

        PlayLoadAnim(0, isHide);

        writeLogStr += "执行完Init()";

        if (CPrint.isPrint)
            Debug.Log(writeLogStr);

        if (isWriteLog)
        {
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_fishScene_"), writeLogStr, true);
        }
    }

    public static void PlayLoadAnim(int type, bool isHide = false)
    {
        // Does nothing until InitLoad has found both animations. Type 0 plays the intro and any
        // other value plays the exit.
        if (loading_fish_anim == null || yun_anim == null)
            return;

        //in
        if (type == 0)
        {
            loading_fish_anim.clip = loading_fish_anim.GetClip("in");
            yun_anim.clip = yun_anim.GetClip("ju");

            if (UI_LoadPanel.self != null)
            {
                if (isHide)
                {
                    //隐藏
                    loading_fire.SetActive(false);
                    loading_fish.SetActive(false);
                    tm_parent.gameObject.SetActive(false);


                    // In hidden mode the visuals stay off, and Invoke_ShowUI_03 runs 0.8 s later
                    // without the fish animation.
                    UI_LoadPanel.self.Invoke("Invoke_ShowUI_03", 0.8f);
                }
                else
                {
                    loading_fire.SetActive(true);
                    loading_fish.SetActive(true);

                    UI_LoadPanel.self.CancelInvoke("Invoke_ShowUI");
                    // Any pending show is cancelled so that only the latest one fires, 0.8 s after
                    // the intro starts.
                    UI_LoadPanel.self.Invoke("Invoke_ShowUI", 0.8f); 
                }
            }
        }
        //out
        else
        {
            loading_fish_anim.clip = loading_fish_anim.GetClip("out");
            yun_anim.clip = yun_anim.GetClip("san");

            if (UI_LoadPanel.self != null)
            {
                // Cancels pending hides before scheduling one, so only one fires 0.8 s later.
                UI_LoadPanel.self.CancelInvoke("Invoke_HideUI");
                UI_LoadPanel.self.Invoke("Invoke_HideUI", 0.8f);
            }

            // Progress is hidden at once, while the root itself stays up until the delayed
            // HideLoading_invoke runs.
            tm_parent.gameObject.SetActive(false);
        }

        loading_fish_anim.Play();
        yun_anim.Play();

    }

    /// <summary>
    /// 显示进度
    /// </summary>
    /// <param name="progress"></param>
    public static void SetProgress(float progress, bool isWriteLog = false)
    {
        string logStr = TAG + "1 progress=" + progress + ",isSetCircleScale=" + isSetCircleScale;
        if (!isSetCircleScale)
        {
            isSetCircleScale = true;
        }

        if (
                (//退出场景返回大厅初始化roominfo前0-50%,初始化后50-100%
                 BY_AwardPoolPanel.isExitFishGameFromNoMoney
                    //用的同样的退出进度条的处理
                 || UI_FastMatchResult.isTryAgain
                 || UI_GameFriendBeInvite.isBackFormFishScene
                 || UI_DailyMatchResult.isTryAgain
                 || UI_GrandPrix_WindUp.isTryAgain
                )
        )
        {
            // Returning from a match or from the fish scene splits the bar into two halves. The
            // first pass maps 0–1 onto 0–50% and remembers the result, and a restarted pass adds
            // its half on top. For example, a first pass ending at 1.0 stores 0.5, and a restart
            // at 0.6 gives 0.3 + 0.5 = 80%.
            progress /= 2f;

            if (isReStart)//还转50%，还加上50%
            {
                progress += reStartProgressValue;
            }
            else
            {
                reStartProgressValue = progress;
            }
        }

        int per = (int)(progress * 100f);
        logStr += ",2 progress=" + progress + ",per=" + per;

        if (per >= 100)
        {
            // The label never reaches 100%: a restart at 1.0 gives 0.5 + 0.5 = 1.0, so per is 100,
            // which is shown as 99%.
            m_percent.text = 99 + "%";
        }
        else
        {
            m_percent.text = per + "%";
        }

        if (isWriteLog)
        {
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_fishScene_"), logStr, true);
        }
    }

    /// <summary>
    /// 显示提示语句
    /// </summary>
    /// <param name="tips"></param>
    public static void SetTips(string tips, int forceIndex = -1)
    {
        if (m_tips != null)
        {
            //镭射灯配的tips
            if (forceIndex >= 0 && !BY_GlobalData.isBackLobbyFromFishScene)
            {
                tips = BY_LoadTipsProfiles.GetRandomTips(forceIndex);
            }

            m_tips.text = tips;
        }
    }

    public static void HideLoading()
    {
        if (CPrint.isPrint)
            Debug.LogError(TAG + "HideLoading 隐藏Load");

        // There is nothing to hide before the first InitLoad or when the screen is already hidden.
        if (m_loadingGo == null || !m_loadingGo.activeSelf)
            return;

        //鱼
        PlayLoadAnim(1);
    }

    public static void HideLoading_invoke()
    {
        if (m_loadingGo == null)
            return;

        // Every flag that makes SetProgress halve the bar is cleared here, so the next load starts
        // as a single pass.
        UI_FastMatchResult.isTryAgain = false;
        isReStart = false;
        UI_DailyMatchResult.isTryAgain = false;
        UI_GrandPrix_WindUp.isTryAgain = false;
        BY_AwardPoolPanel.isExitFishGameFromNoMoney = false;
        UI_GameFriendBeInvite.isBackFormFishScene = false;

        UI_LoadPanel.HideUI();
        m_loadingGo.SetActive(false);
		Sdk.Tools.ResUnload(true);
		BY_GlobalMethod.SetDesignInfo();
        if (CPrint.isPrint)
            Debug.Log(TAG + "加载结束");
    }

    public static bool IsLoading()
    {
        if (m_loadingGo != null)
        {
            return m_loadingGo.activeSelf;
        }

        // False before the root has ever been created.
        return false;
    }


    public static void AddWaitFlag(string waitFlag)
    {
        if (CPrint.isPrint)
            Debug.Log(TAG + "加等待标记 " + waitFlag);

        if (string.IsNullOrEmpty(waitFlag))
            return;

        // Null or empty flags are ignored, and duplicates are allowed.
        arr_WaitFlag.Add(waitFlag);
    }

    public static void RemoveWaitFlag(string waitFlag)
    {
        if (CPrint.isPrint)
            Debug.Log(TAG + "移除等待标记 " + waitFlag);

        if (string.IsNullOrEmpty(waitFlag))
            return;

        // Removes only the first matching entry, so a flag added twice needs two removals.
        arr_WaitFlag.Remove(waitFlag);

        string logF = TAG + "HideLoading 3 移除等待标记 " + waitFlag;

        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), logF, true);

    }

    public static void PrintWaitFlagLog()
    {
        if (arr_WaitFlag != null && arr_WaitFlag.Count > 0)
        {
            string logStr = TAG + "Loading 等待标记还有 ";

            for (int i = 0; i < arr_WaitFlag.Count; i++)
            {
                Debug.Log(TAG + "Loading 等待标记还有 " + arr_WaitFlag[i]);
                logStr += arr_WaitFlag[i] + ",";
            }


            // Lists every remaining flag, comma-separated with a trailing comma, in a common
            // alert.
            BY_AlertPanel.m_instance.
                Display(logStr
                , string.Empty, null, true, null, 0, null, false, BY_AlertPanel.ShowType.type_Common);

            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), logStr, true);
        }
    }
}
