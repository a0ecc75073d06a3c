// Stand-in for the Tencent pay SDK behind the Java class com.base.TencentSdkLogic.TencentSdkLogic, which the
// game calls through AndroidJavaClass ("sdkPay" to charge an order, "buyMonth" for a QQ membership). Nothing
// is ever charged here: every call answers "not paid" (SdkPayResult / SdkBuyMonth with the SDK's error code)
// through NativeBridge, as the native side answers. Only a test's own call to Billing.PayNext() makes the
// next answer "paid"; no setting, key or start does.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Billing
{
    public const string JavaClass = "com.base.TencentSdkLogic.TencentSdkLogic";

    static bool payNext;

    /// <summary>The pay calls the game made, as "method arg0 arg1 ...", oldest first.</summary>
    public static readonly List<string> Calls = new List<string>();

    [ModuleInitializer]
    internal static void Install()
    {
        AndroidJavaClass.Register(JavaClass, Call);
    }

    /// <summary>For tests: the next payment answers paid.</summary>
    public static void PayNext()
    {
        payNext = true;
    }

    static object Call(string method, object[] args)
    {
        string call = method + " " + string.Join(" ", args);
        lock (Calls)
            Calls.Add(call);
        string infoType = method == "sdkPay" ? "SdkPayResult" : method == "buyMonth" ? "SdkBuyMonth" : null;
        if (infoType == null)
        {
            Debug.LogWarning("Billing: " + JavaClass + "." + method + " is not here");
            return null;
        }
        RESULT result = payNext ? RESULT.DLG_OK : RESULT.DLG_ERROR;
        payNext = false;
        Debug.Log("Billing: " + call + " -> " + (result == RESULT.DLG_OK ? "paid" : "not paid"));
        NativeBridge.Answer(infoType, result, result == RESULT.DLG_OK ? "paid" : "not paid");
        return null;
    }
}
