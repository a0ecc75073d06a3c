/*
 * Sends account, login, payment, phone-registration and version-check requests over an HTTP client
 * and reports the outcomes to an IosAppHelperListener. Each public method fills a message and
 * sends it. Replies come back when Update pumps the client, and HandleMsg routes each one by
 * message type to its handler. Every handler checks the transport first, then the leading int32
 * result code, and calls the listener's failure callback with -1 for transport errors or with the
 * server code and text otherwise. Payment and phone registration are multi-step flows that keep
 * state in private fields and continue through native callbacks invoked by method name on this
 * GameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using NetComm;

namespace Utilities
{
  public class IosAppHelper : MonoBehaviour, IMsgListener
  {
    public CHttpClient HttpClient { get; set; }
    public IosAppHelperListener Listener { get; set; }
    public string UserName { get; set; }

    private int m_iGameId;
    public int GameId
    {
      get
      {
        return m_iGameId;
      }
      // HttpClient must already exist, since the new ID is pushed into its cryptor; assign GameId
      // only after Awake has run.
      set
      {
        //game id changed,update cryptor
        m_iGameId = value;
        CHttpDefCryptor cryptor = HttpClient.GetCryptor() as CHttpDefCryptor;
        cryptor.SetGameID(m_iGameId);
      }
    }
    public int UserId { get; set; }
    public int ClientVersion { get; set; }
    public int AgentId { get; set; }

    /// <summary>
    /// Creates the client and registers this object as its listener, so replies come back through
    /// HandleMsg. Encryption is turned on for all requests.
    /// </summary>
    void Awake()
    {
      HttpClient = new CHttpClient();
      HttpClient.SetListener(this);
      CHttpDefCryptor cryptor = HttpClient.GetCryptor() as CHttpDefCryptor;
      cryptor.EnableCrypt(true);
    }

    void Update()
    {
      // Pumps the client every frame so queued replies reach HandleMsg.
      HttpClient.PumpMsg();
    }

    /// <summary>
    /// Fails on any request error or an empty body. On success, bytes holds the response body.
    /// </summary>
    private bool _checkNetIsOk(CHttpRequest request, out byte[] bytes)
    {
      bytes = null;
      if (request.GetError() != null)
      {
        return false;
      }

      bytes = request.GetResBytes();
      if (bytes.Length <= 0)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Reads the first four bytes as the result code. For a non-zero code the body is read again as
    /// CHttpErrorRes to get its text; for 0 the text stays null.
    /// </summary>
    private int _checkResultOk(byte[] bytes, out string szMsgText)
    {
      szMsgText = null;
      int iRes = BitConverter.ToInt32(bytes, 0);
      if (iRes != 0)
      {
        CHttpErrorRes msg = XConvert.ToObject<CHttpErrorRes>(bytes);
        szMsgText = msg.szMsgText;
      }

      return iRes;
    }

    public void RandRegistAccount(string szUdid, string szSpreadName)
    {
      CHttpBaseMsg.RandRegMsg msg = new CHttpBaseMsg.RandRegMsg();
      msg.iMsgType = (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_RAND_USER;
      msg.szMac = Platform.CPlatformAPI.sharedInst().GetMacAddress();
      msg.szUdid = szUdid;
      msg.iAgentId = AgentId;
      msg.cSpreadName = szSpreadName;
      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_RAND_USER, msg);
    }

    void HandleRandRegistRes(CHttpRequest request)
    {
      byte[] bytes;
      if (!_checkNetIsOk(request, out bytes))
      {
        if (Listener != null)
        {
          Listener.OnRegFailed(-1, null);
        }
        return;
      }

      string szMsgText;
      int iRes;
      iRes = _checkResultOk(bytes, out szMsgText);
      if (iRes != 0)
      {
        if (Listener != null)
        {
          Listener.OnRandRegFailed(iRes, szMsgText);
        }
        return;
      }

      CHttpBaseMsg.RandRegRes msg = XConvert.ToObject<CHttpBaseMsg.RandRegRes>(bytes);

      // The returned strings are padded, so EraseZeroTail trims them before they reach the
      // listener.
      msg.szUserName = StringUtils.EraseZeroTail(msg.szUserName);
      msg.szPasswd = StringUtils.EraseZeroTail(msg.szPasswd);

      if (Listener != null)
      {
        Listener.OnRandRegOk(msg.szUserName, msg.szPasswd);
      }
    }

    public void RegistAccount( string szUserName, string szPasswd, string szSpreadName)
    {
      // Stores the name for the later Login and login-log messages.
      this.UserName = szUserName;

      CHttpBaseMsg.OrdinaryRegMsg msg = new CHttpBaseMsg.OrdinaryRegMsg();
      msg.iMsgType = (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_NORMAL_REG;
      msg.szUserName = UserName;
      msg.szPassword = szPasswd;
      msg.szMac = Platform.CPlatformAPI.sharedInst().GetMacAddress();
      msg.szOsName = Platform.CPlatformAPI.sharedInst().GetCheckVersionOsTypeName().ToLower();
      msg.iVersionNum = ClientVersion;
      msg.iAgentId = AgentId;

      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_NORMAL_REG, msg);
    }

    void HandleRegistRes(CHttpRequest request)
    {
      byte[] bytes;
      if (!_checkNetIsOk(request, out bytes))
      {
        if (Listener != null)
        {
          Listener.OnRegFailed(-1, null);
        }
        return;
      }

      string szMsgText;
      int iRes;
      iRes = _checkResultOk(bytes, out szMsgText);
      if (iRes != 0)
      {
        if (Listener != null)
        {
          Listener.OnRegFailed(iRes, szMsgText);
        }
        return;
      }

      if (Listener != null)
      {
        Listener.OnRegOk();
      }
    }

    public void Login(string szPasswd)
    {
      CHttpBaseMsg.UserLoginMsg msg = new CHttpBaseMsg.UserLoginMsg();
      msg.szUserName = UserName;
      // Only an MD5 of the password is sent. UserName must already be set, by RegistAccount, phone
      // registration or the property.
      msg.szPassword = StringUtils.StrToMD5(szPasswd);
      msg.szMac = Platform.CPlatformAPI.sharedInst().GetMacAddress();
      msg.szOsName = Platform.CPlatformAPI.sharedInst().GetCheckVersionOsTypeName().ToLower();
      msg.iSpecialReqFlag = 0;//0:普通登录验证算法 1:玩家一机Token
      msg.iVersionNum = ClientVersion;
      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_INPUT_LOGIN_REQ, msg);
    }

    void HandleLoginRes(CHttpRequest request)
    {
      byte[] bytes;
      if (!_checkNetIsOk(request, out bytes))
      {
        if (Listener != null)
        {
          Listener.OnLoginFailed(-1, null);
        }
        return;
      }

      string szMsgText;
      int iRes;
      iRes = _checkResultOk(bytes, out szMsgText);
      if (iRes != 0)
      {
        if (Listener != null)
        {
          Listener.OnLoginFailed(iRes, szMsgText);
        }
        return;
      }

      CHttpBaseMsg.UserLoginRes msg = XConvert.ToObject<CHttpBaseMsg.UserLoginRes>(bytes);

      if (Listener != null)
      {
        Listener.OnLoginOk(msg);
      }

      // A login-log message follows each successful login. Its reply type has no case in
      // HandleMsg, so that reply is not handled here.
      SendLoginLogMsg();
    }

    void SendLoginLogMsg()
    {
      CHttpBaseMsg.LobbyLoginLogMsg msg = new CHttpBaseMsg.LobbyLoginLogMsg();
      msg.iUserID = UserId;
      msg.szUserName = UserName;
      msg.szMac = Platform.CPlatformAPI.sharedInst().GetMacAddress();
      msg.szConnMode = Platform.CPlatformAPI.sharedInst().GetNetMode();
      msg.szOsName = Platform.CPlatformAPI.sharedInst().GetCheckVersionOsTypeName().ToLower();
      // Reports the resolution as width x height, e.g. "1136x640".
      msg.szResolution = Screen.width + "x" + Screen.height;
      msg.szOSVersion = Platform.CPlatformAPI.sharedInst().GetOsVersion();
      msg.iVersionNum = ClientVersion;
      msg.iLoginType = 0;// 0:一般登陆1:快速游戏2:机器人配牌3:机器人重连 4:维护账户登陆
      msg.iAgentID = AgentId;

      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_LOBBY_LOGIN_LOG, msg);
    }

    private int m_iTmpRMB;
    private int m_iTmpGamePoint;
    private int m_iTmpMoneyType;
    private string m_strIdentifier;
    public void AppStoreCharge(int iRMB, int iGamePoint, int iMoneyType, string strIdentifier)
    {
      CHttpBaseMsg.ChargeCheckMsgDef msg = new CHttpBaseMsg.ChargeCheckMsgDef();
      msg.szUserName = UserName;
      msg.iUserID =  UserId;
      msg.iAppendAmount = iRMB;

      // These values are kept for the later native purchase callback and the final charge message
      // and reply.
      m_iTmpRMB = iRMB;
      m_iTmpGamePoint = iGamePoint;
      m_iTmpMoneyType = iMoneyType;
      m_strIdentifier = strIdentifier;

      msg.iClientVerNum = 1401;

      Debug.Log("appstorecharge: "+msg.szUserName+" "+msg.iUserID);

      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_CHECK_CHARGE_MONEY, msg);
    }



    void HttpHandleCheckChargeMoneyMsg(CHttpRequest request)
    {
      byte[] bytes;
      if (!_checkNetIsOk(request, out bytes))
      {
        if (Listener != null)
        {
          Listener.OnCheckChargeFailed(-1, null);
        }
        return;
      }

      string szMsgText;
      int iRes;
      iRes = _checkResultOk(bytes, out szMsgText);
      if (iRes != 0)
      {
        if (Listener != null)
        {
          Listener.OnCheckChargeFailed(iRes, szMsgText);
        }
        return;
      }

      // The native store purchase starts only if the listener approves. OnAppStorePayResult is
      // registered by name on this GameObject as its callback.
      if (Listener != null && Listener.OnCheckChargeOk())
      {
        Platform.CPlatformAPI.sharedInst().SetCallBack(gameObject.name, "OnAppStorePayResult");
        Platform.CPlatformAPI.sharedInst().AppStoreCharge(m_iTmpRMB, m_strIdentifier);
      }
    }

    void OnAppStorePayResult(string strResult)
    {
      // Expects "code|message|receipt". Code 0 uses the third part as the receipt; any other code
      // reports the second part as the error text.
      string[] strResults = strResult.Split('|');
      int iRes;
      // An unparsable code leaves iRes at 0, which is taken as success.
      int.TryParse(strResults[0], out iRes);
      if (iRes == 0)
      {
        if (Listener != null && Listener.OnAppStoreOk(m_iTmpRMB, m_iTmpGamePoint, strResults[2]))
        {
          HttpSendChargeMoneyMsg(m_iTmpRMB, m_iTmpMoneyType, strResults[2]);
        }
      }
      else
      {
        if (Listener != null)
        {
          Listener.OnAppStoreFailed(iRes, strResults[1]);
        }
      }
    }

    /// <summary>
    /// Sends the fixed-size charge struct followed directly by the UTF-8 receipt bytes in one raw
    /// payload.
    /// </summary>
    void HttpSendChargeMoneyMsg(int iRMB, int iMoneyType, string strReceiptData)
    {
      CHttpBaseMsg.ChargeCommonMsgDef msg = new CHttpBaseMsg.ChargeCommonMsgDef();
      msg.iMsgType = (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_CHARGE_MONEY;
      msg.iAppendAmount = iRMB;
      Logger.Log("ChargeMoney: " + iRMB);
      msg.iUserID = UserId;
      msg.szUserName = UserName;
      msg.iIOSDataLen = strReceiptData.Length;
      msg.iMoneyType = iMoneyType;
      msg.iAppendType = 0xe;
      msg.iPlatformType = 5;

      Debug.Log("HttpSendChargeMoneyMsg: receipt len:+" + strReceiptData.Length);

      byte[] tmpBytes = XConvert.ToByte(msg);
      byte[] looong = System.Text.Encoding.UTF8.GetBytes(strReceiptData);

      byte[] data = new Byte[tmpBytes.Length + looong.Length];
      Array.Copy(tmpBytes, 0, data, 0, tmpBytes.Length);
      Array.Copy(looong, 0, data, tmpBytes.Length, looong.Length);
      HttpClient.SendRaw((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_CHARGE_MONEY, data);
    }

    void HttpHandleChargeMoneyMsg(CHttpRequest request)
    {
      byte[] bytes;
      if (!_checkNetIsOk(request, out bytes))
      {
        if (Listener != null)
        {
          Listener.OnChargeFailed(-1, null);
        }
        return;
      }

      string szMsgText;
      int iRes;
      iRes = _checkResultOk(bytes, out szMsgText);
      if (iRes != 0)
      {
        if (Listener != null)
        {
          Listener.OnChargeFailed(iRes, szMsgText);
        }
        return;
      }

      if (Listener != null)
      {
        // Reports the amounts saved by the most recent AppStoreCharge call.
        Listener.OnChargeOk(m_iTmpRMB, m_iTmpGamePoint);
      }
    }

    private string m_strPhoneNum;
    private string m_szPhoneRegSeq = string.Empty;

    /// <summary>
    /// Set by the phone-registration handler when the server answers with a code other than 0 or 1.
    /// CheckSendPhoneRegMsg polls it to learn that a reply arrived.
    /// </summary>
    private CHttpBaseMsg.PhoneRegRes m_cTmpMsgRes;

    public void PhoneRegistAccount(string strPhoneNum)
    {
      CHttpBaseMsg.GetPhoneRegSeqMsg msg = new CHttpBaseMsg.GetPhoneRegSeqMsg();
      msg.iMsgType = (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_GET_PHONEREG_SEQ;
      msg.iUserID = 0;//需要上层设置
      // Kept as the SMS recipient for when the sequence reply arrives.
      m_strPhoneNum = strPhoneNum;
      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_GET_PHONEREG_SEQ, msg);
    }

    void HttpHandleGetPhoneRegSeq(CHttpRequest request)
    {
      byte[] bytes;
      if (!_checkNetIsOk(request, out bytes))
      {
        if (Listener != null)
        {
          Listener.OnPhoneRegSeqFailed(-1, null);
        }
        return;
      }

      string szMsgText;
      int iRes;
      iRes = _checkResultOk(bytes, out szMsgText);
      if (iRes != 0)
      {
        if (Listener != null)
        {
          Listener.OnPhoneRegSeqFailed(iRes, szMsgText);
        }
        return;
      }
      CHttpBaseMsg.GetPhoneRegSeqRes msg = XConvert.ToObject<CHttpBaseMsg.GetPhoneRegSeqRes>(bytes);
      msg.szValue = StringUtils.EraseZeroTail(msg.szValue);


      string[] str = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "0", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
      // Pads a short sequence to 18 characters: two random symbols, then the server value, then
      // more random symbols. For example, a 10-character value gets 2 symbols before it and 6
      // after. A value of 16 or more characters is used as is.
      if(msg.szValue.Length < 16)
      {
        string rand = msg.szValue;
        string szPhoneRegSeq = string.Empty;
        szPhoneRegSeq += str[UnityEngine.Random.Range(0, str.Length)];
        szPhoneRegSeq += str[UnityEngine.Random.Range(0, str.Length)];
        szPhoneRegSeq += rand;
        for (int i = 0; i < 18 - msg.szValue.Length - 2; i++)
          szPhoneRegSeq += str[UnityEngine.Random.Range(0, str.Length)];
        m_szPhoneRegSeq = szPhoneRegSeq;
      }else{ 
        m_szPhoneRegSeq = msg.szValue;
      }
      if (Listener != null)
      {
        Listener.OnPhoneRegSeqOk(m_szPhoneRegSeq);

        // The SMS view opens only when a listener is set. It sends a fixed prefix plus the
        // sequence, and its outcome comes back through OnSendRegSMSFinished.
        Platform.CPlatformAPI.sharedInst().SetCallBack(gameObject.name, "OnSendRegSMSFinished");
        Platform.CPlatformAPI.sharedInst().OpenSendSMSView("nsjzc" + m_szPhoneRegSeq, m_strPhoneNum);
      }
    }

    void OnSendRegSMSFinished(string strResult)
    {
      // "0" means the SMS was sent and starts polling. "1" and any other value are reported as
      // failure codes 1 and 2.
      if (strResult == "0")
      {
        if (Listener != null)
        {
          Listener.OnPhoneRegSmsSendOk();
        }
        // Stopping first ensures only one polling coroutine runs if the SMS is sent again.
        StopCoroutine("CheckSendPhoneRegMsg");
        StartCoroutine("CheckSendPhoneRegMsg");
      }
      else if (strResult == "1")
      {
        if (Listener != null)
        {
          Listener.OnPhoneRegSmsSendFailed(1);
        }
      }
      else
      {
        if (Listener != null)
        {
          Listener.OnPhoneRegSmsSendFailed(2);
        }
      }
    }

    /// <summary>
    /// Sends the registration request, waits for a pending reply, and resends 8 seconds later,
    /// eight requests in all; after the eighth pending reply it reports OnPhoneRegFailed(2). A
    /// reply with code 0 or 1, or a transport failure, goes straight to the listener and leaves
    /// m_cTmpMsgRes null, so the coroutine keeps yielding each frame until it is stopped.
    /// </summary>
    IEnumerator CheckSendPhoneRegMsg()
    {
      m_cTmpMsgRes = null;
      HttpSendPhoneNumRegMsg(Platform.CPlatformAPI.sharedInst().GetPhoneNum());
      for (int i = 0; i < 7; ++i)
      {
        while (m_cTmpMsgRes == null)
        {
          yield return 0;
        }

        yield return new WaitForSeconds(8);
        m_cTmpMsgRes = null;
        HttpSendPhoneNumRegMsg(Platform.CPlatformAPI.sharedInst().GetPhoneNum());
      }

      while (m_cTmpMsgRes == null)
      {
        yield return 0;
      }

      m_cTmpMsgRes = null;

      if (Listener != null)
      {
        Listener.OnPhoneRegFailed(2, TextLib.GetText("alert_293"));
      }
    }

    void HttpSendPhoneNumRegMsg(string szPhoneNum)
    {
      CHttpBaseMsg.PhoneRegMsg msg = new CHttpBaseMsg.PhoneRegMsg();
      msg.szPhoneNum = szPhoneNum;
      msg.szMac = Platform.CPlatformAPI.sharedInst().GetMacAddress();
      msg.szPhoneRegSeq = m_szPhoneRegSeq;
      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_PHONE_REG, msg);
    }

    void HttpHandlePhoneNumRegMsg(CHttpRequest request)
    {
      byte[] bytes;
      if (!_checkNetIsOk(request, out bytes))
      {
        if (Listener != null)
        {
          Listener.OnPhoneRegFailed(-1, null);
        }
        return;
      }

      string szMsgText;
      int iRes;
      iRes = _checkResultOk(bytes, out szMsgText);
      // Code 1 is a final failure and 0 a final success. Any other code means pending and is
      // passed to CheckSendPhoneRegMsg through m_cTmpMsgRes.
      if (iRes == 1)
      {
        if (Listener != null)
        {
          Listener.OnPhoneRegFailed(iRes, szMsgText);
        }
        return;
      }

      CHttpBaseMsg.PhoneRegRes msg = XConvert.ToObject<CHttpBaseMsg.PhoneRegRes>(bytes);

      if (iRes == 0)
      {
        // The returned user name becomes UserName for a later Login.
        UserName = StringUtils.EraseZeroTail(msg.szUserName);
        msg.szPasswd = StringUtils.EraseZeroTail(msg.szPasswd);
        if (Listener != null)
        {
          Listener.OnPhoneRegOk(UserName, msg.szPasswd);
        }
      }
      else
      {
        m_cTmpMsgRes = msg;
      }
    }

    public void CheckUpdate()
    {
      CHttpBaseMsg.EnterGameMsg msg = new CHttpBaseMsg.EnterGameMsg();
      msg.iEnterGameID = GameId;
      msg.iVersionGameID = GameId;
      msg.iCheckVersionNum = ClientVersion;
      msg.szOsName = Platform.CPlatformAPI.sharedInst().GetOsName();
      msg.iFlag = 1;

      HttpClient.Send((int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_GET_VERSION, msg);
    }

    void HttpHandleGetVersion(CHttpRequest request)
    {
      byte[] bytes;
      if ( !_checkNetIsOk(request, out bytes ) )
      {
        if (Listener != null)
        {
          Listener.OnVersionDisabled(null);
        }
        return;
      }

      string szMsgText;
      int iRes = BitConverter.ToInt32(bytes, 0);
      int iVersionNum = BitConverter.ToInt32(bytes, 1);
      int iBottomVersion = BitConverter.ToInt32(bytes, 2);

      if (Listener != null)
      {
        // 2 means the version is current, 0 disables the game, and 1 disables it with text from
        // the server. Any other value is read as a full EnterGameRes update notice.
        if ( iRes == 2 )
        {
          Listener.OnVersionOk();
        }
        else if ( iRes == 0)
        {
          //游戏强制关闭
          Listener.OnVersionDisabled(TextLib.GetText("alert_292"));
        }
        else if ( iRes == 1 )
        {
          //从偏移12开始的256长度的字节为服务器下发的文本
          szMsgText = System.Text.Encoding.UTF8.GetString(bytes, 12, 256);
          szMsgText = StringUtils.EraseZeroTail(szMsgText);
          Listener.OnVersionDisabled(szMsgText);
        } 
        else
        {
          //更新或者强更
          CHttpBaseMsg.EnterGameRes msg = XConvert.ToObject<CHttpBaseMsg.EnterGameRes>(bytes);
          msg.szMsgText = StringUtils.EraseZeroTail(msg.szMsgText);
          msg.szUpdateURL = StringUtils.EraseZeroTail(msg.szUpdateURL);
          //如果需要强更数字置为1,并且处于wifi状态
          if ((msg.iSpecialFlag & 0x01) != 0 && msg.iResult == 4 && Platform.CPlatformAPI.sharedInst().GetNetMode() == "WIFI")
            msg.iResult = 3;
          // After the WIFI promotion, any result other than 3 is offered as an optional update.
          if (msg.iResult == 3) //强制更新
          {
            Listener.OnForceUpdate(msg.szMsgText, msg.szUpdateURL);
          }
          else
          {
            Listener.OnOptionUpdate(msg.szMsgText, msg.szUpdateURL);
          }
        }
        
      }
    }

    /// <summary>
    /// Casts the payload to CHttpRequest (left null when absent) and routes it by message type.
    /// Types this class does not handle return false.
    /// </summary>
    public bool HandleMsg(int iClientID, int iMsgType, object oMsgContent, int iMsgLen)
    {
      CHttpRequest request = null;
      if (oMsgContent != null)
      {
        request = (CHttpRequest)oMsgContent;
      }

      switch (iMsgType)
      {
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_RAND_USER:
          {
            HandleRandRegistRes(request);
            break;
          }
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_NORMAL_REG:
          {
            HandleRegistRes(request);
            break;
          }
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_INPUT_LOGIN_REQ:
          {
            HandleLoginRes(request);
            break;
          }
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_CHECK_CHARGE_MONEY:
          {
            HttpHandleCheckChargeMoneyMsg(request);
            break;
          }
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_CHARGE_MONEY:
          {
            HttpHandleChargeMoneyMsg(request);
            break;
          }
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_GET_PHONEREG_SEQ:
          {
            HttpHandleGetPhoneRegSeq(request);
            break;
          }
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_USER_PHONE_REG:
          {
            HttpHandlePhoneNumRegMsg(request);
            break;
          }
        case (int)CHttpMsgDef.MAIN_HTTP_MSG_DEF.LR_GET_VERSION:
          {
            HttpHandleGetVersion(request);
            break;
          }
        default:
          {
            return false;
          }
      }

      return true;
    }
  }
}
