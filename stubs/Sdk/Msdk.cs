// Stand-in for Tencent's MSDK (QQ and WeChat sign-in, the SDK's pages and event reports): it logs in a
// local account per platform, kept under persistentDataPath/msdk, and answers through NativeBridge as the
// SDK's native side does. WeChat itself is not on this machine, so WeChat sharing and groups fail.
using System;
using System.IO;
using UnityEngine;

public static class MsdkBaseModule
{
    /// <summary>Msdk.ePlatform of the account logged in, 0 when none.</summary>
    static int platform;

    static string Dir
    {
        get
        {
            string dir = Path.Combine(Application.persistentDataPath, "msdk");
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    static string NewToken() { return Guid.NewGuid().ToString("N").ToUpperInvariant(); }

    /// <summary>Logs in the platform's local account (1 WeChat, 2 QQ: Msdk.ePlatform), made on first use, and
    /// answers "SdkLogin" with: openid, access token, platform, pay token, pf, pf key.</summary>
    public static void WGLogin(int ePlatform)
    {
        if (ePlatform != 1 && ePlatform != 2)
        {
            NativeBridge.Answer("SdkLogin", RESULT.DLG_ERROR, "unsupported platform " + ePlatform);
            return;
        }
        string file = Path.Combine(Dir, "account_" + ePlatform + ".txt");
        if (!File.Exists(file))
            File.WriteAllText(file, NewToken());
        platform = ePlatform;
        string openId = File.ReadAllText(file).Trim();
        string pf = "desktop_m_" + (ePlatform == 1 ? "wx" : "qq");
        Debug.Log("MSDK logged in " + pf + " " + openId);
        NativeBridge.Answer("SdkLogin", RESULT.DLG_OK, openId, NewToken(), ePlatform.ToString(), NewToken(), pf, NewToken());
    }

    public static void Logout()
    {
        Debug.Log("MSDK logged out of platform " + platform);
        platform = 0;
    }

    public static void WGOpenUrl(string url, int screenDir = 0) { HappyWebView.Open(url); }

    /// <summary>Opens the user agreement page of that kind (1 service, 2 privacy, 3 children's privacy).</summary>
    public static void OpenYHXY(int kind) { HappyWebView.Open("msdk://agreement/" + kind); }
    public static void OpenXinYuePage() { HappyWebView.Open("msdk://xinyue"); }
    public static void OpenMiniSNS() { HappyWebView.Open("msdk://minisns"); }
    public static void OpenFreeFlowOrderPage() { HappyWebView.Open("msdk://freeflow"); }

    /// <summary>Reports an event: written to msdk/events.log, one line an event.</summary>
    public static void WGReportEvent(string name, string[] keys, string[] values)
    {
        string line = DateTime.Now.ToString("s") + " " + name;
        for (int i = 0; i < keys.Length && i < values.Length; i++)
            line += " " + keys[i] + "=" + values[i].Replace('\n', ' ');
        File.AppendAllText(Path.Combine(Dir, "events.log"), line + "\n");
    }

    /// <summary>There is no location service here: answers an error.</summary>
    public static void WGGetNearbyPersonInfo()
    {
        NativeBridge.Answer("GetNearbyPersonInfo", RESULT.DLG_ERROR, platform == 0 ? "未登录" : "定位失败");
    }

    /// <summary>Keeps the feedback in msdk/feedback.log and answers "Feedback".</summary>
    public static void WGFeedback(string body)
    {
        File.AppendAllText(Path.Combine(Dir, "feedback.log"), DateTime.Now.ToString("s") + " " + body + "\n");
        NativeBridge.Answer("Feedback", RESULT.DLG_OK, "反馈已提交");
    }
}

public static class WXModule
{
    static void NotInstalled(string api)
    {
        NativeBridge.Answer(api, RESULT.DLG_ERROR, "Weixin NOT Installed");
    }

    public static void WGSendToWeixin(string title, string desc, string mediaTagName, byte[] thumbData) { NotInstalled("WGSendToWeixin"); }
    public static void WGSendToWeixinWithPhoto(int scene, string mediaTagName, byte[] imgData) { NotInstalled("WGSendToWeixinWithPhoto"); }
    public static void WGSendToWeixinWithUrl(int scene, string title, string desc, string url, string mediaTagName, byte[] thumbData, string messageExt) { NotInstalled("WGSendToWeixinWithUrl"); }

    public static void WGSendToWXGameFriend(string fopenId, string title, string desc, string mediaId, string messageExt, string mediaTagName = "", string extInfo = "")
    {
        NotInstalled("WGSendToWXGameFriend");
    }

    public static void WGCreateWXGroup(string unionId, string chatRoomName, string chatRoomNickName) { NotInstalled("WGCreateWXGroup"); }
    public static void WGJoinWXGroup(string unionId, string chatRoomNickName) { NotInstalled("WGJoinWXGroup"); }
    public static void WGQueryWXGroupInfo(string unionId, string openId) { NotInstalled("WGQueryWXGroupInfo"); }
    public static void OpenWxGame() { NotInstalled("OpenWxGame"); }
}

namespace Msdk
{
    // The SDK's answers when delivered through its C# delegates (Msdk/Callback.cs); this stand-in answers
    // through NativeBridge, so they carry nothing.
    public class LoginRet { }
    public class WakeupRet { }
    public class RelationRet { }
    public class LocationRet { }
    public class GroupRet { }
    public class CardRet { }
    public class ShareRet { }
    public class ADRet { }
    public class RealNameAuthRet { }
}
