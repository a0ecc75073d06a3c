// Stand-in for the QGameKit live-broadcast SDK (Penguin e-sports): set up with the player's account, but
// this machine cannot capture its screen, so live broadcasting is not supported; the live hall opens in
// the web view stand-in and closes on the back key.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class QGameKit
{
    public enum Environment { Release, Debug }
    public enum CaptureType { Screen = 9 }
    public enum LoginPlatform { QQ, WeChat, Guest }
    public enum LiveStatus { Prepared, LiveStarting, LiveStarted, LivePaused, LiveStopping, LiveStopped }
    public enum WebViewStatus { Opened, Closed }
    public enum CommentType { Normal, System, Anchor, RoomManager, LiveManager, SuperManager, Edit }

    public class UserAccount
    {
        public LoginPlatform platform;
        public string appId;
        public string id;
        public string token;
    }

    public class LiveComment
    {
        public CommentType type;
        public string content;
        public string nick;
    }

    public class ShareContent
    {
        public string title;
        public string description;
        public string targetUrl;
        public string imageUrl;
        public string fopenId;
    }

    public delegate UserAccount UserAccountDelegate();

    const int errorNotSupported = 1;
    static UserAccountDelegate account;
    static Action<WebViewStatus> onWebViewStatus;
    static Action<string> onLog;
    static bool hallOpen;
    static int error;

    static void Log(string text)
    {
        Debug.Log("QGameKit " + text);
        if (onLog != null)
            onLog(text);
    }

    public static bool Setup(string qqAppId, string gameId, CaptureType captureType, UserAccountDelegate accountDelegate, Environment environment)
    {
        account = accountDelegate;
        Log("set up for " + gameId + " (" + environment + ")");
        return true;
    }

    public static bool IsLiveBroadcastSupported() { return false; }
    public static bool IsSupportCamera() { return false; }
    /// <summary>Never broadcasting, so always ready to start.</summary>
    public static LiveStatus GetLiveBroadcastStatus() { return LiveStatus.Prepared; }
    public static int GetErrorCode() { return error; }

    /// <summary>
    /// This stub drops the delegate and only logs, so no live status change is ever reported,
    /// whereas the SDK keeps the delegate and calls it as a broadcast changes state.
    /// </summary>
    public static void SetLiveStatusDelegate(Action<LiveStatus> d) { Log("no status changes without a broadcast"); }
    public static void SetWebViewStatusChangedDelegate(Action<WebViewStatus> d) { onWebViewStatus = d; }
    public static void SetLogDelegate(Action<string> d) { onLog = d; }
    public static void SetCommentReceiveDelegate(Action<List<LiveComment>> d) { Log("no comments without a broadcast"); }
    public static void SetShareDelegate(Action<ShareContent> d) { Log("no shares without a broadcast"); }

    public static void EnterLiveHallInGame()
    {
        UserAccount user = account == null ? null : account();
        HappyWebView.Open("qgame://livehall?id=" + (user == null ? "" : user.id), "live hall");
        hallOpen = true;
        if (onWebViewStatus != null)
            onWebViewStatus(WebViewStatus.Opened);
    }

    public static void DoOnBackPressed()
    {
        if (!hallOpen)
            return;
        hallOpen = false;
        if (onWebViewStatus != null)
            onWebViewStatus(WebViewStatus.Closed);
    }

    public static void StartLiveBroadcast(string title, string description)
    {
        error = errorNotSupported;
        Log("cannot broadcast \"" + title + "\": no screen capture on this machine");
    }

    public static void StopLiveBroadcast() { Log("not broadcasting"); }

    public static void ShareLiveBroadcast() { Log("nothing to share: not broadcasting"); }
    public static void ShowCamera() { Log("no camera"); }
    public static void HideCamera() { Log("no camera"); }
    public static void DoOnResume() { Log("resume"); }
    public static void DoOnPause() { Log("pause"); }
    public static void DoOnDestroy() { Log("destroy"); }

    public static void TearDown()
    {
        account = null;
        onWebViewStatus = null;
        onLog = null;
        Log("torn down");
    }
}
