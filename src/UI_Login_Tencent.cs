using UnityEngine;
using Msdk;
using Happy_BuYu.GlobalVO;

///<summary>
///腾讯登录界面: the login panel with the QQ and WeChat buttons beside the guest one; an account log
///in goes through MSDK, whose answer comes back through TencentSdkHelper to CallBack_Sdk.
///</summary>
public class UI_Login_Tencent : UI_LoginBase
{
    const string TAG = "UI_Login_Tencent ";

    public UIButton btn_QQ;
    public UIButton btn_WX;

    public override void Awake()
    {
        base.Awake();
        SetAccountBtnShow(false);
    }

    protected override void OnClick(GameObject go)
    {
        base.OnClick(go);

        if (stateLogin != State_Login.State_Login || isLoginIng)
        {
            return;
        }
        if (go == btn_QQ.gameObject)
        {
            SdkLogin(ePlatform.ePlatform_QQ);
        }
        else if (go == btn_WX.gameObject)
        {
            SdkLogin(ePlatform.ePlatform_Weixin);
        }
    }

    public override void InvokeDelayShowCheckVer()
    {
        base.InvokeDelayShowCheckVer();
        SetAccountBtnShow(false);
    }

    public override void StartShowLogin()
    {
        base.StartShowLogin();
        SetAccountBtnShow(!isOnlyGuest);
    }

    void SetAccountBtnShow(bool isShow)
    {
        btn_QQ.gameObject.SetActive(isShow);
        btn_WX.gameObject.SetActive(isShow);
    }

    void SdkLogin(ePlatform platform)
    {
        //波克多次登录失败后，其他登录需要间隔一定时间才可登录
        if (myTime_LoginFail_Jalbero != null && !myTime_LoginFail_Jalbero.IsTimeOut)
        {
            BY_AlertPanel.m_instance.Display("登录失败次数过多，请" + myTime_LoginFail_Jalbero.GetTimeStr(1) + "后再试",
                TextLib.GetText("alert_001"), null, false, null, 0, null, false);
            return;
        }
        isLoginIng = true;
        collider.gameObject.SetActive(true);
        MsdkBaseModule.WGLogin((int)platform);
    }

    /// <summary>
    /// MSDK登录回调: infoArr = { openId, accessToken, ePlatform, payToken, pf, pfKey } on success,
    /// { message } on failure.
    /// </summary>
    public static void CallBack_Sdk(int result, string[] infoArr)
    {
        UI_LoginBase login = UI_LoginBase.self;
        if (CPrint.isPrint) Debug.LogWarning(TAG + "CallBack_Sdk() result=" + result + ",login=" + login);
        if (login == null)
        {
            return;
        }
        if (result != (int)RESULT.DLG_OK || infoArr == null || infoArr.Length < 6)
        {
            login.SetState_LoginJalberoUser(false);
            BY_AlertPanel.m_instance.Display(infoArr != null && infoArr.Length > 0 ? infoArr[0] : TextLib.GetText("alert_047"));
            return;
        }

        BY_GlobalData.g_openId = infoArr[0];
        BY_GlobalData.g_openKey = infoArr[1];
        // The game numbers QQ 1 and WeChat 2, MSDK the other way round.
        BY_GlobalData.g_pid = infoArr[2] == "" + (int)ePlatform.ePlatform_QQ ? "1" : "2";
        BY_GlobalData.g_guestId = 0;
        Constant_Tencent.token_Pay = infoArr[3];
        Constant_Tencent.pf = infoArr[4];
        Constant_Tencent.pfKey = infoArr[5];
        Constant_Tencent.SetSdkInfo();

        login.StartLoginLb();
    }
}
