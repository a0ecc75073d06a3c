using UnityEngine;
using IIPSMobile;

/// <summary>
/// 阿波罗(Dolphin)版本检测: asks the update service whether a newer version of the app exists; with none,
/// the login goes on to the resource check, otherwise the player is told to update.
/// </summary>
public class DolphinHelper : MonoBehaviour
{
    private const string TAG = "DolphinHelper ";

    /// <summary>
    /// 是否是阿波罗测试环境
    /// </summary>
    public static bool isTest_DolphinEnvironment = false;

    /// <summary>
    /// 是否使用阿波罗测试游戏id
    /// </summary>
    public static bool isTest_DolphinGameId = false;

    private static DolphinHelper self = null;

    /// <summary>
    /// 创建挂接回调的GameObject对象
    /// </summary>
    public static void CreateHelperGo()
    {
        if (self == null)
        {
            GameObject go = new GameObject("DolphinHelper");
            DontDestroyOnLoad(go);
            self = go.AddComponent<DolphinHelper>();
        }
    }

    /// <summary>
    /// 开始检测版本
    /// </summary>
    public static void StartCheckVer()
    {
        CreateHelperGo();
        string curVer = PlatformAPI.GetVer_Name();
        Debug.LogWarning(TAG + "开始检测版本 curVer=" + curVer + ",isTest_DolphinEnvironment=" + isTest_DolphinEnvironment + ",isTest_DolphinGameId=" + isTest_DolphinGameId);
        IIPSMobileVersion.CheckAppVersion(curVer, new VersionCallBack());
    }

    private void OnNewVersionInfo(string newestVersion, bool isCurrentNewest)
    {
        Debug.LogWarning(TAG + "版本信息 newestVersion=" + newestVersion + ",isCurrentNewest=" + isCurrentNewest);
        if (isCurrentNewest)
        {
            // 无更新：检测资源版本
            if (UI_LoginBase.self != null)
            {
                UI_LoginBase.self.StartCheckResVer();
            }
        }
        else
        {
            BY_AlertPanel.m_instance.DisplayExceptionExit("发现新版本" + newestVersion + "，请更新后再进入游戏", null, 10);
        }
    }

    private class VersionCallBack : IIPSMobileVersionCallBack
    {
        public override void OnNewVersionInfo(string newestVersion, bool isCurrentNewest)
        {
            DolphinHelper.self.OnNewVersionInfo(newestVersion, isCurrentNewest);
        }
    }
}
