/*
 * Wraps a live-streaming SDK so the game can initialise it, open its live hall, and start, stop,
 * share or show a camera during a broadcast. Callbacks registered in SetDelegate only store the
 * latest webview or live status in static fields. InvokeUpdate, polled every 0.2 seconds on a
 * component added to the SdkHelper object, turns those stored statuses into UI opens and closes.
 * It then resets each status so that a change is handled once. Every SDK-facing call first checks
 * isInitSucceed and isSupported, so InitQGameKit must succeed before the other methods do
 * anything.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

/// <summary>
/// 腾讯企鹅电竞直播助手
/// </summary>
public class QGameKitHelper : MonoBehaviour
{
    //打印TAG
    private const string TAG = "QGameKitHelper ";

    //日志文件名
    private const string LOG_FILE = "QGameKit_";

    /// 无效的webview状态
    private const QGameKit.WebViewStatus webViewStatusNone = (QGameKit.WebViewStatus)1000;

    /// 无效的直播状态
    private const QGameKit.LiveStatus liveStatusNone = (QGameKit.LiveStatus)1000;

    /// 默认渠道
    private const QGameKit.CaptureType defaultCaptureType = (QGameKit.CaptureType)9;

    /// 是否在游戏内部使用直播大厅功能-进入直播大厅
    public const bool isUseEnterLiveHallInGame = true;

    /// 企鹅电竞的测试环境(目前部分腾讯登陆接口企鹅电竞不支持，故不开放)
    public static bool isTest_QGameKitEnvironment = false;

    /// 是否已初始化成功
    public static bool isInitSucceed = false;

    /// 是否支持直播
    public static bool isSupported = false;

    /// 是否已进入直播大厅
    static bool isEnterLiveHall = false;

    /// 进入直播大厅webview状态
    public static QGameKit.WebViewStatus webViewStatus = webViewStatusNone;

    /// 是否已设置直播联系人数据信息获取的csharp回调
    public static bool isSetCommentReceiveDelegate = false;

    /// 直播状态
    public static QGameKit.LiveStatus liveStatus = liveStatusNone;

    /// 挂接协程的脚本实例
    private static QGameKitHelper self = null;

    //企鹅电竞开放接口

    /// <summary>
    /// 创建脚本挂接协程的GameObject对象
    /// </summary>
    private static void CreateHelperGo()
    {
        //初始化
        webViewStatus = webViewStatusNone;
        liveStatus = liveStatusNone;

        // Without the SdkHelper instance there is nothing to attach to, so self stays null and
        // StartInvokeRepeating only logs.
        if (SdkHelper.GetInstance() == null)
        {
            return;
        }

        //创建GameObject挂接脚本
        if (self == null)
        {            
            // self is cached, so the component is added only once however many times a live action
            // starts. The statuses above are still reset on every call, so a status stored before
            // the timer starts is discarded.
            self = SdkHelper.GetInstance().gameObject.AddComponent<QGameKitHelper>();
        }
    }

    /// <summary>
    /// 开启直播invoke
    /// </summary>
    private static void StartInvokeRepeating()
    {
        //创建GameObject挂接脚本
        CreateHelperGo();

        string log = "QGameKitHelper 直播开启invoke,self=" + self;
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), log, true);
        if (CPrint.isPrint)
        {
            Debug.LogWarning(log);
        }
        // The IsInvoking guard stops a second schedule when EnterLiveHall and StartLiveBroadcast
        // both start the timer. The first run is immediate, then the method repeats every 0.2
        // seconds.
        if ((self != null) && (!self.IsInvoking("InvokeUpdate")))
        {
            self.InvokeRepeating("InvokeUpdate", 0.0f, 0.2f);
        }
    }

    /// <summary>
    /// 关闭直播invoke
    /// </summary>
    private static void EndInvokeRepeating()
    {
        string log = "QGameKitHelper 直播关闭invoke,self=" + self;
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), log, true);
        if (CPrint.isPrint)
        {
            Debug.LogWarning(log);
        }
        // self can be null when SdkHelper was missing at start time; the cancel is then skipped.
        if(self != null)
            self.CancelInvoke("InvokeUpdate");
    }
    
    /// <summary>
    /// Invoke函数
    /// </summary>
    void InvokeUpdate()
    {
        //玩家从webview直播大厅返回
        if (webViewStatus == QGameKit.WebViewStatus.Closed)
        {
            // The webview check and the live-status check are independent, so a single tick can
            // both close the wait screen and open or close the viewing UI.
            UIManager.DestroyUI(UI_Id.UIId_QGameKitWait);

            //屏蔽回调
            webViewStatus = webViewStatusNone;
        }

        //正在直播
        if (liveStatus == QGameKit.LiveStatus.LiveStarted)
        {
            //打开直播观看界面
            UIManager.OpenUI(UI_Id.UIId_Dianjing, null, 0f, 0f); 

            //屏蔽回调
            liveStatus = liveStatusNone;
        }
        //终止直播
        else if (
            (liveStatus == QGameKit.LiveStatus.LiveStopping) 
            || (liveStatus == QGameKit.LiveStatus.LiveStopped)
            )
        {
            // The timer is cancelled only here, once the SDK reports LiveStopping or LiveStopped.
            // StopLiveBroadcast leaves it running.
            UIManager.DestroyUI(UI_Id.UIId_Dianjing);

            //屏蔽回调
            liveStatus = liveStatusNone;

            //关闭invoke
            EndInvokeRepeating();            
        }
    }

    /// <summary>
    /// 初始化企鹅电竞SDK
    /// </summary>
    public static void InitQGameKit()
    {
        //游客模式
        if (BY_GlobalData.IsGuest() || Sdk.Tools.str2int(BY_GlobalData.g_pid) == 2)
            return;

        //环境
        QGameKit.Environment environmentType = QGameKit.Environment.Release;
        // isTest_QGameKitEnvironment selects the SDK's Debug environment and is otherwise Release.
        if (isTest_QGameKitEnvironment)
        {
            environmentType = QGameKit.Environment.Debug;
        }

        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "初始化企鹅电竞 environmentType=" + environmentType);

        //渠道
        QGameKit.CaptureType channelId = defaultCaptureType;

        //初始化
        isInitSucceed = QGameKit.Setup("YOUR_QQ_APP_ID", "YOUR_QGAME_ID", channelId, new QGameKit.UserAccountDelegate(UserAccountDelegate), environmentType);
        // On a failed setup isSupported keeps its earlier value and no delegates are registered,
        // so every guarded method below returns early.
        if (!isInitSucceed)
            return;


        //初始化成功后
        isSupported = QGameKit.IsLiveBroadcastSupported();
        // Resetting isEnterLiveHall makes doOnBackPressed ignore the back key until EnterLiveHall
        // runs again after a re-initialisation.
        isEnterLiveHall = false;
        SetDelegate();
    }
    /// <summary>
    /// The SDK calls this to get the login account. It starts from the QQ defaults and overrides
    /// them for the WeChat pid or a guest. The id and token come from the global login data in
    /// every case.
    /// </summary>
    private static QGameKit.UserAccount UserAccountDelegate()
    {
        QGameKit.UserAccount userAccount = new QGameKit.UserAccount();

        //QQ
        userAccount.platform = QGameKit.LoginPlatform.QQ;
        userAccount.appId = "YOUR_QQ_APP_ID";

        //微信
        if (Sdk.Tools.str2int(BY_GlobalData.g_pid) == 2)
        {
            userAccount.platform = QGameKit.LoginPlatform.WeChat;
            userAccount.appId = "YOUR_WECHAT_APP_ID";
        }
        //游客
        else if (BY_GlobalData.IsGuest())
        {
            userAccount.platform = QGameKit.LoginPlatform.Guest;
            userAccount.appId = string.Empty;
        }

        // The id and token are read each time the SDK asks, so they reflect the current global
        // login values rather than those at setup.
        userAccount.id = BY_GlobalData.g_openId;
        userAccount.token = BY_GlobalData.g_openKey;

        return userAccount;
    }

    /// <summary>
    /// 销毁 SDK 内部占用的资源
    /// </summary>
    public static void TearDown()
    {
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "销毁\u00A0SDK\u00A0内部占用的资源 isInitSucceed=" + isInitSucceed + ",isSupported=" + isSupported);
        // Nothing is released when setup failed or is unsupported. The flags are not cleared here;
        // Clear does that.
        if ((!isInitSucceed) || (!isSupported))
        {
            return;
        }
        QGameKit.TearDown();

        // doOnDestroy repeats the same flag check and then forwards the destroy event to the SDK
        // after its resources are released.
        doOnDestroy();
    }

    /// <summary>
    /// 进入直播大厅
    /// </summary>
    public static void EnterLiveHall()
    {
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "进入直播大厅 EnterLiveHall() isInitSucceed=" + isInitSucceed + ",isSupported=" + isSupported + ",isUseEnterLiveHallInGame=" + isUseEnterLiveHallInGame);
        // The user sees the same not-supported alert for both a failed setup and an unsupported
        // device.
        if ((!isInitSucceed) || (!isSupported))
        {
            BY_AlertPanel.m_instance.Display("抱歉，您的设备不支持直播！");
            return;
        }

        //显示直播大厅自定义界面
        UIManager.OpenUI(UI_Id.UIId_QGameKitWait, null, 0f, 0f);

        //打开定时器
        StartInvokeRepeating();

        //SDK 直接打开直播大厅界面（进入游戏后即立即显示直播大厅时采用, 持续时间约 1 秒)
        QGameKit.EnterLiveHallInGame();
        // This flag lets doOnBackPressed know the hall is showing, so the back key is routed to
        // the SDK.
        isEnterLiveHall = true;
    }

    /// <summary>
    /// webview 页面状态变更委托
    /// </summary>
    /// <param name="status"></param>
    private static void WebViewStatusChanged(QGameKit.WebViewStatus status)
    {
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "WebViewStatusChanged() status=" + status);

        // Only the status is stored. InvokeUpdate acts on it at its next tick and then resets it
        // to the none value.
        webViewStatus = status;
    }

    /// <summary>
    /// 获取直播状态变化委托
    /// </summary>
    /// <param name="newState"></param>
    private static void LiveStatusChanged(QGameKit.LiveStatus newState)
    {
        string log = TAG + "LiveStatusChanged(直播状态变化委托) newState=" + newState;
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), log, true);
        if (CPrint.isPrint)
            Debug.LogWarning(log);

        // The live status is written to the static field, which InvokeUpdate reads at its next
        // tick.
        liveStatus = newState;
    }

    /// <summary>
    /// 开始直播[单局直播上限时间约3小时]
    /// </summary>
    /// <param name="title"></param>
    /// <param name="description"></param>
    public static void StartLiveBroadcast(string title, string description)
    {
        //直播状态
        QGameKit.LiveStatus liveStatus = GetLiveBroadcastStatus();

        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "开始直播 isInitSucceed=" + isInitSucceed + ",isSupported=" + isSupported + ",liveStatus=" + liveStatus);
        if ((!isInitSucceed) || (!isSupported))
        {
            BY_AlertPanel.m_instance.Display("抱歉，您的设备不支持直播！");        
            return;
        }

        // The local liveStatus is read fresh from the SDK, not from the static field. A start is
        // only issued from Prepared or LiveStopped, so a call while a broadcast is starting,
        // running or paused does nothing.
        if (
            (liveStatus == QGameKit.LiveStatus.Prepared) 
            || (liveStatus == QGameKit.LiveStatus.LiveStopped)
            )
        {
            //打开定时器
            StartInvokeRepeating();

            //开始直播
            QGameKit.StartLiveBroadcast(title, description);
        }
    }

    /// <summary>
    /// 终止直播
    /// </summary>
    public static void StopLiveBroadcast()
    {
        string log = TAG + "结束直播 isInitSucceed=" + isInitSucceed + ",isSupported=" + isSupported;
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), log, true);
        if (CPrint.isPrint)
            Debug.LogWarning(log);
        if ((!isInitSucceed) || (!isSupported))
        {
            return;
        }
        // The viewing UI is closed right away. When the stopped status later arrives, InvokeUpdate
        // destroys it again and then cancels the timer.
        QGameKit.StopLiveBroadcast();

        //[定时器不关闭以便游戏内可显示实时评论,外部显示在终止直播SDK界面后关闭]

        //关闭直播观看界面
        UIManager.DestroyUI(UI_Id.UIId_Dianjing);
    }

    /// <summary>
    /// 游戏内是否正处于直播中
    /// </summary>
    /// <returns></returns>
    public static bool IsLiveBroadcast()
    {
        //获取直播状态
        QGameKit.LiveStatus liveStatus = GetLiveBroadcastStatus();

        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "是否在开播中,liveStatus=" + liveStatus);
        // The transitional states count as live. For example, LiveStarting or LiveStopping return
        // true, while Prepared or LiveStopped return false.
        if (
            (liveStatus == QGameKit.LiveStatus.LiveStarting) 
            || (liveStatus == QGameKit.LiveStatus.LiveStarted)
            || (liveStatus == QGameKit.LiveStatus.LivePaused)
            || (liveStatus == QGameKit.LiveStatus.LiveStopping)
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取直播状态
    /// </summary>
    /// <returns></returns>
    public static QGameKit.LiveStatus GetLiveBroadcastStatus()
    {
        // This asks the SDK directly and does not check isInitSucceed.
        return QGameKit.GetLiveBroadcastStatus();
    }

    /// <summary>
    /// 获取 SDK 当前错误码
    /// </summary>
    /// <returns></returns>
    public static int GetErrorCode()
    {
        return QGameKit.GetErrorCode();
    }

    /// <summary>
    /// 生命周期 onResume 事件
    /// </summary>
    public static void doOnResume() 
    {
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "doOnResume() isUseEnterLiveHallInGame=" + isUseEnterLiveHallInGame);
        // doOnResume, doOnPause and doOnDestroy forward the lifecycle event only after a
        // successful, supported setup.
        if ((!isInitSucceed) || (!isSupported))
        {
            return;
        }
        QGameKit.DoOnResume();
    }

    /// <summary>
    /// 生命周期 onPause 事件
    /// </summary>
    public static void doOnPause() 
    {
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "doOnPause() isUseEnterLiveHallInGame=" + isUseEnterLiveHallInGame);
        if ((!isInitSucceed) || (!isSupported))
        {
            return;
        }
        QGameKit.DoOnPause();
    }

    /// <summary>
    /// 生命周期 onDestory 事件
    /// </summary>
    public static void doOnDestroy() 
    {
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "doOnDestroy() isUseEnterLiveHallInGame=" + isUseEnterLiveHallInGame);
        if ((!isInitSucceed) || (!isSupported))
        {
            return;
        }
        QGameKit.DoOnDestroy();
    }

    /// <summary>
    /// 返回键事件
    /// </summary>
    public static bool doOnBackPressed()
    {
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "doOnBackPressed() isUseEnterLiveHallInGame=" + isUseEnterLiveHallInGame + ",isEnterLiveHall=" + isEnterLiveHall);
        // A false return means the back key was not consumed here and the caller should handle it
        // itself.
        if (!isEnterLiveHall)
        {
            return false;
        }
        if ((!isInitSucceed) || (!isSupported))
        {
            return false;
        }

        //会销毁DianjingEnter
        QGameKit.DoOnBackPressed();

        // The flag is cleared before the wait screen is destroyed, so a second back press returns
        // false.
        isEnterLiveHall = false;

        //销毁直播大厅自定义界面
        UIManager.DestroyUI(UI_Id.UIId_QGameKitWait);

        return true;
    }

    /// <summary>
    /// 设置所有委托
    /// </summary>
    private static void SetDelegate()
    {
        // Delegates are only registered when setup succeeded on a supported device.
        if ((!isInitSucceed) || (!isSupported))
        {
            return;
        }
        //是否已设置委托
        if (isSetCommentReceiveDelegate == true)
        {
            return;
        }

        // isSetCommentReceiveDelegate guards all five registrations, not only the comment one.
        // Clear resets it so that the next InitQGameKit registers them again.
        QGameKit.SetLiveStatusDelegate(QGameKitHelper.LiveStatusChanged);//直播状态变化委托
        QGameKit.SetWebViewStatusChangedDelegate(QGameKitHelper.WebViewStatusChanged);//direct直播:webview 页面状态变更委托

        QGameKit.SetCommentReceiveDelegate(QGameKitHelper.CommentReceiveDelegate);//获取直播联系人数据信息
        QGameKit.SetShareDelegate(QGameKitHelper.ShareDelegate);//direct直播:收到直播sdk直播分享信息委托（拿到分享内容，自行完成分享）
        QGameKit.SetLogDelegate(QGameKitHelper.LogDelegate);//direct直播:收到直播sdk日志委托 

        // With this set, later InitQGameKit calls skip re-registration until Clear runs.
        isSetCommentReceiveDelegate = true;
    }

    /// <summary>
    /// 获取直播联系人数据信息
    /// </summary>
    /// <param name="comments"></param>
    private static void CommentReceiveDelegate(System.Collections.Generic.List<QGameKit.LiveComment> comments)
    {
        //返回为空
        if (comments.Count <= 0)
            return;

        //逐条处理评论
        foreach (QGameKit.LiveComment liveComment in comments)
        {
        // Each comment is logged even when the viewing UI is absent. In that case it is not shown,
        // because only the log keeps it.
        string log = TAG + "收到主播评论 type=" + liveComment.type + ",content=" + liveComment.content + ",nick=" + liveComment.nick;
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), log, true);
        if (CPrint.isPrint)
            Debug.LogWarning(log);

        //发送主播说话信息
        if (UI_Dianjing.self != null)
        {
            //系统
            if (liveComment.type == QGameKit.CommentType.System)
            {
                // Entries use bracketed hex colour tags closed by "[-]", with the role label and
                // nick coloured and the content plain. For example, an Anchor comment from nick A
                // saying hi becomes "[ffff5a][主播]A：[-]hi".
                UI_Dianjing.self.m_listSayContent.Add("[00ff00][系统]" + liveComment.nick + "：[-]" + liveComment.content);
            }
            //主播
            else if (liveComment.type == QGameKit.CommentType.Anchor)
            {
                UI_Dianjing.self.m_listSayContent.Add("[ffff5a][主播]" + liveComment.nick + "：[-]" + liveComment.content);
            }
            //房管
            else if (liveComment.type == QGameKit.CommentType.RoomManager)
            {
                UI_Dianjing.self.m_listSayContent.Add("[ff00ff][房管]" + liveComment.nick + "：[-]" + liveComment.content);
            }
            //直播管理员
            else if (liveComment.type == QGameKit.CommentType.LiveManager)
            {
                UI_Dianjing.self.m_listSayContent.Add("[00ffff][直播管理员]" + liveComment.nick + "：[-]" + liveComment.content);
            }
            //超管
            else if (liveComment.type == QGameKit.CommentType.SuperManager)
            {
                UI_Dianjing.self.m_listSayContent.Add("[ff0000][超管]" + liveComment.nick + "：[-]" + liveComment.content);
            }
            //小编
            else if (liveComment.type == QGameKit.CommentType.Edit)
            {
                UI_Dianjing.self.m_listSayContent.Add("[ffff00][小编]" + liveComment.nick + "：[-]" + liveComment.content);
            }
            //普通
            else
            {
                // Any type not matched above, such as an ordinary viewer comment, gets the nick
                // and content with no role label.
                UI_Dianjing.self.m_listSayContent.Add("[00ff00]" + liveComment.nick + "：[-]" + liveComment.content);
            }
        }
        }
    }

    /// <summary>
    /// 收到直播分享信息委托(拿到内容自行完成分享)
    /// </summary>
    /// <param name="shareContent"></param>
    private static void ShareDelegate(QGameKit.ShareContent shareContent)
    {
        //日志
        string log = TAG + "收到直播分享信息,title=" + shareContent.title + ",description=" + shareContent.description + ",targetUrl=" + shareContent.targetUrl + ",imageUrl=" + shareContent.imageUrl + ",fopenId=" + shareContent.fopenId;
        // string.Empty + 1 evaluates to the string "1", so the QQ send below runs only when g_pid
        // is exactly "1". Share content for any other pid is only logged.
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), log, true);
        if (CPrint.isPrint)
            Debug.LogWarning(log);

        //QQ
        if (BY_GlobalData.g_pid == string.Empty + 1)
        {
            //分享给QQ好友
            QQModule.WGSendToQQ(1, shareContent.title, shareContent.description, shareContent.targetUrl, shareContent.imageUrl, shareContent.imageUrl.Length, null);
        }
    }
    private void CallBack_SM(string str, byte[] data)
    {        
        if (data == null)
        {
            BY_AlertPanel.m_instance.Display("未下载到分享的Icon图片，请重试！");
            return;
        }
        //分享图片给QQ好友
        QQModule.WGSendToQQ(1, title_Share, description_Share, targetUrl_Share, str, str.Length, data);
    }
    private static string title_Share;
    private static string description_Share;
    private static string targetUrl_Share;

    /// <summary>
    /// 收到直播日志
    /// </summary>
    /// <param name="log"></param>
    private static void LogDelegate(string log)
    {
        //日志
        string logStr = TAG + "收到直播日志,log=" + log;
        // SDK log lines go to the same per-day QGameKit log file as this helper's own messages.
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), logStr, true);
        if (CPrint.isPrint)
            Debug.LogWarning(logStr);
    }

    /// <summary>
    /// 终止直播SDK界面分享直播
    /// </summary>
    public static void ShareLiveBroadcast()
    {
        //直播状态
        QGameKit.LiveStatus liveStatus = GetLiveBroadcastStatus();

        //日志
        string log = TAG + "发起直播分享,liveStatus=" + liveStatus;
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName(LOG_FILE), log, true);
        if (CPrint.isPrint)
            Debug.LogWarning(log);

        //直播中可分享
        if (
            (liveStatus == QGameKit.LiveStatus.LiveStarted)
            || (liveStatus == QGameKit.LiveStatus.LivePaused)
            )
        {
            // The SDK is asked to share only while the broadcast is Started or Paused. Any other
            // state does nothing, and the content later comes back through ShareDelegate.
            QGameKit.ShareLiveBroadcast();
        }
    }

    /// <summary>
    /// 显示或隐藏摄像头
    /// </summary>
    public static void ShowCamera(bool isShow)
    {
        //直播状态
        QGameKit.LiveStatus liveStatus = GetLiveBroadcastStatus();
        bool isSupportCamera = QGameKit.IsSupportCamera();
        if (CPrint.isPrint)
            Debug.LogWarning(TAG + "ShowCamera() liveStatus=" + liveStatus + ",isSupportCamera=" + isSupportCamera + ",isShow=" + isShow);
        // A device without camera support ignores both the show and hide requests.
        if (isSupportCamera == false)
            return;
        // The camera is toggled only during a Started or Paused broadcast, just like sharing.
        if (
            (liveStatus == QGameKit.LiveStatus.LiveStarted)
            || (liveStatus == QGameKit.LiveStatus.LivePaused)
            )
        {
            if (isShow == true)
            {
                QGameKit.ShowCamera();
            }
            else 
            {
                QGameKit.HideCamera();
            }
        }
    }

    /// <summary>
    /// 清除相关信息
    /// </summary>
    public static void Clear()
    {
        // Only local state and the viewing UI are reset, and the SDK is not called. Because
        // isInitSucceed becomes false, every guarded method returns early until InitQGameKit runs
        // again.
        isInitSucceed = false;
        isSupported = false;
        webViewStatus = webViewStatusNone;
        isSetCommentReceiveDelegate = false;
        liveStatus = liveStatusNone;

        //关闭直播观看界面
        UIManager.DestroyUI(UI_Id.UIId_Dianjing);
    }
}
