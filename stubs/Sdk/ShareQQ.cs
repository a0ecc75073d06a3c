// Stand-in for mobile QQ behind the Java class com.example.wegame.QQModule (the game's QQModule calls it
// through AndroidJavaClass): sharing to QQ friends and QQ zone, and the QQ groups a club binds. A share answers
// done (the user sent it) through NativeBridge as the native side does, unless a test's own call to
// QQShare.CancelNext() makes the next one cancelled. The groups a club binds are kept while the program runs.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class QQShare
{
    public const string JavaClass = "com.example.wegame.QQModule";

    static bool cancelNext;
    /// <summary>club (union) id -> "name,group openid,group key"</summary>
    static readonly Dictionary<string, string> groups = new Dictionary<string, string>();

    /// <summary>The calls the game made, as "method arg0 arg1 ...", oldest first.</summary>
    public static readonly List<string> Calls = new List<string>();

    [ModuleInitializer]
    internal static void Install()
    {
        AndroidJavaClass.Register(JavaClass, Call);
    }

    /// <summary>For tests: the next share is cancelled by the user.</summary>
    public static void CancelNext()
    {
        cancelNext = true;
    }

    static object Call(string method, object[] args)
    {
        lock (Calls)
            Calls.Add(method + " " + string.Join(" ", args));
        switch (method)
        {
            case "WGSendToQQ":
            case "WGSendToQQWithPhoto":
            case "WGSendToQQGameFriend":
                bool cancel = cancelNext;
                cancelNext = false;
                Debug.Log("QQShare: " + method + (cancel ? " cancelled" : " sent"));
                NativeBridge.Answer(method == "WGSendToQQGameFriend" ? "SendToQQGameFriend" : method,
                    cancel ? RESULT.DLG_ERROR : RESULT.DLG_OK, cancel ? "用户取消分享" : "分享成功");
                break;
            case "WGBindQQGroup":
                groups[(string)args[0]] = args[1] + ",group" + args[0] + ",key" + args[0];
                NativeBridge.Answer(method, RESULT.DLG_OK);
                break;
            case "WGQueryQQGroupInfo":
                if (groups.TryGetValue((string)args[0], out string group))
                    NativeBridge.Answer(method, RESULT.DLG_OK, group);
                else
                    NativeBridge.Answer(method, RESULT.DLG_ERROR, "查询失败，当前公会没有绑定记录！");
                break;
            case "WGUnbindQQGroup":
                groups.Remove((string)args[1]);
                NativeBridge.Answer("WGUnbindQQGroup ", RESULT.DLG_OK);
                break;
            case "WGJoinQQGroup":
            case "WGQueryQQGroupKey":
                NativeBridge.Answer(method, RESULT.DLG_OK);
                break;
            default:
                Debug.LogWarning("QQShare: " + JavaClass + "." + method + " is not here");
                break;
        }
        return null;
    }
}
