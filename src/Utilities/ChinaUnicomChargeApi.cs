/*
 * Runs a phone-bill charge flow as a lazily created singleton component. charge sends order
 * message 41013 through an encrypting CHttpClient. Update pumps replies to HandleMsg on the main
 * thread. A successful order reply, approved by the listener, opens the SMS composer and arms
 * polling: up to 12 type-21 refresh requests, each at least 5 s apart and sent only after the
 * previous reply. Charging counts as successful when the returned money exceeds the points held
 * before charging. Only one charge can be tracked at a time, since the user, old points and poll
 * counter are single fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Utilities;
using Platform;

using NetComm;

//支付失败的错误类型
public enum ChinaUnicomChargeError
{
    ERROR_CANNOT_SEND_SMS = 3004,           //无法发短信.
    ERROR_STEP1_FAILED = 3005,              //产生订单失败.
	ERROR_HTTP_NET_FAILED = 3006,			//Http通信失败
	ERROR_HTTP_SERVER_FAILED = 3007,		//服务器返回错误.
	ERROR_STEP2_RETURN_CODE = 3008,			//第二步返回code错误.
	ERROR_REFRESH_TIME_OUT = 3009,			//轮询时间
};

//中联充值的回调接口.
public interface IChinaUnicomChargeListener
{
    //订单第二步骤成功, 可以发短信了.
    bool notifyOrderStepSucceed(string strToNum, string strContent);                                 

    //充值失败, 失败的原因有很多种, 可能是短信发送不成功, 也可能是server端话费点数没有即使更新.
    void notifyChargeFailed(ChinaUnicomChargeError errType, string errString);  

    //充值成功通知.
    void notifyChargeSucceed(CHttpBaseMsg.GameRefreshUserDataRes msg);
}

//! 暂定只能支持一个 充话费请求.
namespace Utilities
{
public class ChinaUnicomChargeApi : MonoBehaviour, IMsgListener
{
    protected CHttpClient m_pHttpClient;

    protected static ChinaUnicomChargeApi m_pInst = null;

    protected string m_szUserName;

    /// <summary>
    /// Number of refresh polls left; zero means polling is off.
    /// </summary>
    protected int m_iCheckRefresh = 0;
    protected float m_fLastCheckTime = 0.0f;
	protected int m_iOldPokerPoint = 0;
    protected int m_iUserId = 0;

    protected IChinaUnicomChargeListener m_chargeListener;

    protected bool m_bReleaseMode = true;
    protected string m_szDebugUrl = "http://interface.debug.example/MoblieHttpReq/HandleHttpReq.do?v=";
    protected string m_szReleaseUrl = "http://interface.release.example/MoblieHttpReq/HandleHttpReq.do?v=";

    /// <summary>
    /// Set false when a poll is sent and true when any reply arrives, so at most one poll is
    /// outstanding.
    /// </summary>
    protected bool m_bCheckReceived = true;

    /// <summary>
    /// Needs the HTTP client created in Awake and a cryptor of type CHttpDefCryptor. cSource joins
    /// the game id, the last two digits of the reason and the version: game 7, reason 1203, version
    /// 5 gives "73,5".
    /// </summary>
    public void charge(int iUserID, int iGameID, string userName, int chargeAmount, int iOldPokerPoint, int iChargeReason, int iClientVersion)
    {
        if (!CPlatformAPI.sharedInst().CanSendSMS()) {
            Logger.LogError("Can't not send sms!!!!");
            // Reported through a coroutine 0.2 s later, so the listener hears of the failure after
            // charge has returned.
            StartCoroutine(notifyCannotSendSms());
            return;
        }
        //进行加密包头
        CHttpDefCryptor cryptor = (CHttpDefCryptor)m_pHttpClient.GetCryptor();
        cryptor.EnableCrypt(true);
        cryptor.SetGameID(iGameID);

        m_iUserId = iUserID;
        m_szUserName = userName;
        m_iOldPokerPoint = iOldPokerPoint;

        CHttpBaseMsg.LianTongApiOrder msg = new CHttpBaseMsg.LianTongApiOrder();
        msg.iPlatForm = CPlatformAPI.sharedInst().GetPlatformId();
        msg.infullAmount = chargeAmount;
        msg.szUserName = m_szUserName;
        msg.szIMSI = CPlatformAPI.sharedInst().GetIMSI();
        msg.cMac = CPlatformAPI.sharedInst().GetMacAddress();
        msg.cSource = "" + iGameID + "" + (iChargeReason % 100) + "," + iClientVersion;
        m_pHttpClient.Send(41013, msg);
    }


    /// <summary>
    /// Opens the platform SMS composer with the server-supplied text and number. It stores the
    /// point baseline that later polls compare against.
    /// </summary>
    public void StartStep3(string phoneNum, string phoneContent, int iOldPokerPoint)
    {
        CPlatformAPI.sharedInst().OpenSendSMSView(phoneContent, phoneNum);
        m_iOldPokerPoint = iOldPokerPoint;
    }

    public IChinaUnicomChargeListener getListener()
    {
        return m_chargeListener;
    }

    public void setListener(IChinaUnicomChargeListener listener)
    {
        m_chargeListener = listener;
    }

    public CHttpClient getHttpClient()
    {
        return m_pHttpClient;
    }

	public void setHttpClient(CHttpClient client)
	{
		m_pHttpClient = client;
	}

    /// <summary>
    /// Switches the client host to the stored URL for the chosen mode; the two setters below update
    /// the host only when their mode is active.
    /// </summary>
    public void setReleaseMode(bool bRelease)
    {
        m_bReleaseMode = bRelease;
        if (m_bReleaseMode)
        {
            m_pHttpClient.SetMainHost(getReleaseUrl());
        }
        else
        {
            m_pHttpClient.SetMainHost(getDebugUrl());
        }
    }

    public void setDebugUrl(string url)
    {
        m_szDebugUrl = url;
        if(!m_bReleaseMode)
        {
            m_pHttpClient.SetMainHost(url);
        }
    }

    public string getDebugUrl()
    {
        return m_szDebugUrl;
    }

    public void setReleaseUrl(string url)
    {
        m_szReleaseUrl = url;
        if (m_bReleaseMode)
        {
            m_pHttpClient.SetMainHost(url);
        }
    }

    public string getReleaseUrl()
    {
        return m_szReleaseUrl;
    }

    /// <summary>
    /// Creating the component runs Awake at once, so the returned instance already has its HTTP
    /// client.
    /// </summary>
    public static ChinaUnicomChargeApi inst()
    {
        if (m_pInst == null)
        {
            GameObject obj = new GameObject("ChinaUnicomChargeApi");
            m_pInst = obj.AddComponent<ChinaUnicomChargeApi>();
        }
        return m_pInst;
    }

    void Awake()
    {
        m_pHttpClient = new CHttpClient();
        m_pHttpClient.SetListener(this);
    }

    void Update()
    {
        if (m_pHttpClient != null)
        {
            m_pHttpClient.PumpMsg();
        }

        // 检查是否需要刷新金钱.
        checkRefreshMoney();
    }

    /// <summary>
    /// Returns true only for the order (41013) and refresh (21) message types; all others are left
    /// for other listeners.
    /// </summary>
    public bool HandleMsg(int iClientID, int iMsgType, System.Object oMsgContent, int iMsgLen)
    {
        CHttpRequest msg = null;
        if (oMsgContent != null)
        {
            msg = (CHttpRequest)oMsgContent;
        }

        switch (iMsgType)
        {
            case 41013:
                {
                    this.HandleChinaUnicomVacOrder(msg);
                    return true;
                }
            case 21:
                {
                    this.HandleRefreshUserData(msg);
                    return true;
                }
            default:
                break;
        }

        return false;
    }

    private void HandleRefreshUserData(CHttpRequest request)
    {
        // Cleared first so the next poll can go out whatever this reply contains; a network error
        // also zeroes the counter, ending polling.
        m_bCheckReceived = true;
        if (request.GetError() != null)
        {
			m_iCheckRefresh = 0;
			notifyFailed(ChinaUnicomChargeError.ERROR_HTTP_NET_FAILED, "网络连接异常, 充值失败!");
            return;
        }
        CHttpBaseMsg.GameRefreshUserDataRes res = XConvert.ToObject<CHttpBaseMsg.GameRefreshUserDataRes>(request.GetResBytes());
        
        // Any increase over the baseline counts as success.
        if (res.iMoney > m_iOldPokerPoint)
        {
            notifySucceed(res);
        }
        else if (m_iCheckRefresh == 0)
        {
            notifyFailed(ChinaUnicomChargeError.ERROR_REFRESH_TIME_OUT, "订单交易延迟,请重试或联系客服");
        }
    }

    private void HandleChinaUnicomVacOrder(CHttpRequest request)
    {
        if (request.GetError() != null)
        {
			notifyFailed(ChinaUnicomChargeError.ERROR_HTTP_NET_FAILED, "网络连接异常, 充值失败!");
            return;
        }
        int iCursor = 0;
        // The reply is a fixed part read by ToObject, which advances iCursor. It is followed by
        // iMsgLen bytes of SMS text and then iToLen bytes of destination number. On failure,
        // iFailLen bytes of reason text follow the fixed part instead.
        CHttpBaseMsg.LianTongApiOrderRes res = XConvert.ToObject<CHttpBaseMsg.LianTongApiOrderRes>(request.GetResBytes(), ref iCursor);
        if (res.iRt == 1 && res.iType == 0)
        {
            string szContent = StringUtils.GetStringUtf8NoBom(request.GetResBytes(), iCursor, res.iMsgLen);
            string szToNum = StringUtils.GetStringUtf8NoBom(request.GetResBytes(), iCursor+res.iMsgLen, res.iToLen);

            // The listener can veto sending. When it returns false or is unset, no SMS view opens
            // and no polling starts.
            if (m_chargeListener != null && m_chargeListener.notifyOrderStepSucceed(szToNum, szContent))
            {
                StartStep3(szToNum, szContent, m_iOldPokerPoint);
                // 12 polls at intervals of at least 5 s wait roughly a minute or more for the
                // balance to change.
                m_iCheckRefresh = 12;
				// Resetting to zero makes the first poll eligible as soon as realtimeSinceStartup
				// exceeds 5 s, normally on the next Update.
				m_fLastCheckTime = 0f;
            }
        }
        else
        {
            string szFailReason = StringUtils.GetStringUtf8NoBom(request.GetResBytes(), iCursor, res.iFailLen);
			notifyFailed(ChinaUnicomChargeError.ERROR_STEP2_RETURN_CODE, szFailReason);
        }
    }

    //! 定时向服务器刷新自己的钱, 如果钱有改变, 则判定充值成功
    private void checkRefreshMoney()
    {
        //! 每隔一定的时间会去服务器拉取自己的信息
        if (m_iCheckRefresh > 0 && Time.realtimeSinceStartup - m_fLastCheckTime > 5f && m_bCheckReceived)
        {
            m_fLastCheckTime = Time.realtimeSinceStartup;
            m_bCheckReceived = false;
            --m_iCheckRefresh;

            CHttpBaseMsg.GameRefreshUserDataMsg msg = new CHttpBaseMsg.GameRefreshUserDataMsg();
            msg.iUserId = m_iUserId;
            m_pHttpClient.Send(21, msg);
        }
    }

    IEnumerator notifyCannotSendSms()
    {
        yield return new WaitForSeconds(0.2f);
		notifyFailed(ChinaUnicomChargeError.ERROR_CANNOT_SEND_SMS, "您的手机不能发送短信, 充值失败!");
    }

	/// <summary>
	/// With no listener set, failures are dropped silently; the same holds for success below.
	/// </summary>
	protected void notifyFailed(ChinaUnicomChargeError errType, string errString)
	{
		if (m_chargeListener != null)
		{
			m_chargeListener.notifyChargeFailed(errType, errString);
		}
	}

    protected void notifySucceed(CHttpBaseMsg.GameRefreshUserDataRes msg)
    {
        if (m_chargeListener != null)
        {
            m_chargeListener.notifyChargeSucceed(msg);
        }
    }
}
}
