using System;
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.BaseBusiness;
using PokerCommon.Util;

/// <summary>
/// 平台SDK的挂接对象: kept across scenes, it receives the SDKs' answers (CallBack_Sdk, named to the
/// platform through PlatformAPI.SetCallBack) and runs the delayed jobs of static code through Invoke.
/// </summary>
public class SdkHelper : MonoBehaviour
{
    private const string TAG = "SdkHelper ";

    public static SdkHelper self = null;

    /// <summary>
    /// 网络类型 1:WIFI 2:流量 (0:还未测速)
    /// </summary>
    public static int netType_NetStrength = 0;

    /// <summary>
    /// 网络强度 3:好 2:一般 1:差 (0:还未测速)
    /// </summary>
    public static int showType_NetStrength = 0;

    public static SdkHelper GetInstance()
    {
        if (self == null)
        {
            GameObject go = new GameObject("SdkHelper");
            DontDestroyOnLoad(go);
            self = go.AddComponent<SdkHelper>();
        }
        return self;
    }

    void Awake()
    {
        PlatformAPI.SetCallBack(gameObject.name, "CallBack_Sdk");
    }

    /// <summary>
    /// SDK回调 "infoType|result|info0|info1..."; with no info the array passed on is null.
    /// </summary>
    void CallBack_Sdk(string msg)
    {
        if (CPrint.isPrint)
        {
            Debug.LogWarning(TAG + "CallBack_Sdk() msg=" + msg);
        }
        string[] arr = msg.Split('|');
        string[] infoArr = null;
        if (arr.Length > 2)
        {
            infoArr = new string[arr.Length - 2];
            Array.Copy(arr, 2, infoArr, 0, infoArr.Length);
        }
        TencentSdkHelper.CallBack_Sdk(arr[0], int.Parse(arr[1]), infoArr);
    }

    /// <summary>
    /// 回到登录: leaves the lobby as for a fishing room (its panels hidden, the top and bottom bars
    /// destroyed so that the next lobby builds them for its player, its mediators let go), forgets
    /// the log in (the next one asks for its player and opens its log-in panels again), the goods
    /// that have arrived (the next account's bag asks for its own), the gun equipped (0: the next
    /// account's room fires with the gun the server seats it with), the background, gun seat and
    /// gift packs of the lobby's player (the next account's too; 0: the next account's room shows
    /// the room's own background until its bag marks its own) and the
    /// account's open id (so a guest log in next is the guest), leaves the platform account and
    /// loads the login scene.
    /// </summary>
    void InvokeBackLogin()
    {
        MyRoot.BackLoginHideUI();
        UIManager.EnterFishSceneHideUI();
        UIManager.DestroyUI("-202");
        BY_LbCommMethod.LeaveLobby();
        LoginGameOpenUI.Clear();
        GoodsNetSender.Clear();
        BY_GlobalData.g_bAuthenSuccess = false;
        BY_GlobalData.g_openId = string.Empty;
        BY_GlobalData.g_openKey = string.Empty;
        BY_GlobalData.currentGunNum = 0;
        BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
        player.SetEquipFishSceneBgNum(0);
        player.m_iEquipGunSeatId = 0;
        player.bagGiftList.Clear();
        MsdkBaseModule.Logout();
        Application.LoadLevel(BY_GlobalData.unitySceneNameArr[0]);
    }

    /// <summary>
    /// 再次发起登陆E1请求
    /// </summary>
    void Invoke_SendAuthenReq()
    {
        BaseSendMsg.SendAuthenReq(GDUtil.globalParams.m_strKey);
    }

    /// <summary>
    /// 冰冻背景倒放完后隐藏
    /// </summary>
    void Invoke_HideBingDongBg()
    {
        if (null != BY_GameFishData.go_BingDongBg)
        {
            BY_GameFishData.go_BingDongBg.SetActive(false);
        }
    }
}
