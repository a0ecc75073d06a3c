using Happy_BuYu.GlobalVO;

/// <summary>
/// The Tencent session and payment values that the login and shop requests carry: pf, pfKey and the pay
/// token come with the SDK's log-in answer; the session id and type follow the platform (SetSdkInfo).
/// </summary>
public class Constant_Tencent
{
    public static string pf = string.Empty;
    public static string pfKey = string.Empty;
    public static string token_Pay = string.Empty;
    public static string sessionId = string.Empty;
    public static string sessionType = string.Empty;

    /// <summary>
    /// QQ (pid 1): sessionId "openid", sessionType "kp_actoken"; WeChat (pid 2): "hy_gameid", "wc_actoken".
    /// </summary>
    public static void SetSdkInfo()
    {
        if (BY_GlobalData.g_pid == string.Empty + 2)
        {
            sessionId = "hy_gameid";
            sessionType = "wc_actoken";
        }
        else
        {
            sessionId = "openid";
            sessionType = "kp_actoken";
        }
    }
}
