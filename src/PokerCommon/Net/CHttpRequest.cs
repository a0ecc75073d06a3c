/*
 * Wraps one HTTP request sent through CSimpleHttp, keeping the primary and backup URLs, the retry
 * count, the timeout and the built request string. A poller calls Send, then checks IsLoaded and
 * IsTimeOut. ReSend can switch once to the backup URL for certain message types, and CancelRequest
 * or CancelSend drop the live CSimpleHttp. While a CSimpleHttp exists the getters read results
 * from it; once it is dropped they fall back to stored values.
 */
namespace PokerCommon.Net
{
    using Sdk;
    using System;
    using UnityEngine;

    public class CHttpRequest
    {
        private const string TAG = "CHttpRequest ";
        protected long m_iReqID;
        protected string m_strReqMsg;
        public CSimpleHttp m_cSimpleHttp;
        /// <summary>
        /// Holds the seconds of Time.realtimeSinceStartup at the last Send, truncated to int;
        /// IsTimeOut measures from it.
        /// </summary>
        protected int m_iSendTime;
        protected int m_iTimeOut;
        protected string m_strError;
        protected string m_strURL;
        protected string m_strURL2;
        private string url_Init;
        private string urlBackup_Init;
        private string host_InitUrl;
        private string host_InitUrlBackup;
        protected string m_strMsg;
        protected int m_iMsgType;
        protected string m_otherData;
        protected byte[] m_sResBytes;
        /// <summary>
        /// Counts Send calls, including a backup resend; IsLoaded compares it with
        /// m_iTryConnectMaxCount.
        /// </summary>
        public int m_iAlreadyTryConnect;
        public int m_iTryConnectMaxCount = 5;
        /// <summary>
        /// Set once the request has switched to the backup URL. It blocks further ReSend calls and
        /// makes Send use the backup init URL and host.
        /// </summary>
        public bool m_bRetry;
        protected string m_sDplusIP;

        public CHttpRequest(string url, string url2, string msg, long lRequestID, int iMsgType, string otherData, int iDelayMaxTime, int iTryConnectMaxCount, string dplusip, string url_Init, string host_InitUrl, string urlBackup_Init, string host_InitUrlBackup)
        {
            this.m_strURL = url;
            this.m_strURL2 = url2;
            this.m_strMsg = msg;
            this.m_iReqID = lRequestID;
            this.m_iMsgType = iMsgType;
            this.m_otherData = otherData;
            this.m_iTimeOut = iDelayMaxTime;
            this.m_iTryConnectMaxCount = iTryConnectMaxCount;
            this.m_iAlreadyTryConnect = 0;
            this.m_cSimpleHttp = null;
            this.m_bRetry = false;
            // The full request string is the base URL, the message and the extra data joined with
            // no separator.
            this.m_strReqMsg = url + msg + otherData;
            this.m_sDplusIP = dplusip;
            this.url_Init = url_Init;
            this.host_InitUrl = host_InitUrl;
            this.urlBackup_Init = urlBackup_Init;
            this.host_InitUrlBackup = host_InitUrlBackup;
        }

        public void CancelRequest()
        {
            if (this.m_cSimpleHttp != null)
            {
                try
                {
                    this.m_cSimpleHttp.CancelRequest();
                }
                catch (Exception exception)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning("CHttpRequest CancelRequest() " + this.m_strReqMsg + exception.Message + " cancelled");
                    }
                }
                this.m_cSimpleHttp = null;
                // After a cancel, GetError reports this text, because the CSimpleHttp it would
                // otherwise read is gone.
                this.m_strError = "request is timeout.";
            }
        }

        public void CancelSend()
        {
            if (this.m_cSimpleHttp != null)
            {
                try
                {
                    this.m_cSimpleHttp.CancelSend();
                }
                catch (Exception)
                {
                }
                this.m_cSimpleHttp = null;
            }
            // Unlike CancelRequest, this clears both the stored error and the send time.
            this.m_strError = null;
            this.m_iSendTime = 0;
        }

        public string GetError()
        {
            if (this.m_cSimpleHttp != null)
            {
                return this.m_cSimpleHttp.error;
            }
            return this.m_strError;
        }

        public int GetMsgType()
        {
            return this.m_iMsgType;
        }

        public string GetMsgContent()
        {
            return this.m_strMsg;
        }

        public string GetResMsg()
        {
            if (this.m_cSimpleHttp != null)
            {
                return this.m_cSimpleHttp.text;
            }
            return string.Empty;
        }

        public byte[] GetResBytes()
        {
            // Copies the response bytes on the first call and caches them, so later calls return
            // the same array even after the CSimpleHttp is dropped.
            if (((this.m_sResBytes == null) && (this.m_cSimpleHttp != null)) && (this.m_cSimpleHttp.bytes != null))
            {
                this.m_sResBytes = new byte[this.m_cSimpleHttp.bytes.Length];
                Array.Copy(this.m_cSimpleHttp.bytes, this.m_sResBytes, this.m_sResBytes.Length);
            }
            return this.m_sResBytes;
        }

        public long GetReqID()
        {
            return this.m_iReqID;
        }

        public long GetUniqueID()
        {
            return this.m_iReqID;
        }

        public int GetTimeOut()
        {
            return this.m_iTimeOut;
        }

        public string GetURL()
        {
            return this.m_strURL;
        }

        public string GetURL2()
        {
            return this.m_strURL2;
        }

        /// <summary>
        /// Returns the request string up to the first '?'. With no '?', IndexOf gives -1 and
        /// Substring throws.
        /// </summary>
        public string GetUrl_Prefix()
        {
            string str = this.m_strReqMsg;
            int index = this.m_strReqMsg.IndexOf("?");
            return this.m_strReqMsg.Substring(0, index);
        }

        /// <summary>
        /// Returns 0 while the request is not started or not done. It returns -1 when it is done
        /// with an error and attempts remain, and 1 when it is done without an error or with its
        /// attempts used up. The check is &lt;=, so with m_iTryConnectMaxCount 5, errors after
        /// sends 1 to 5 give -1 and only an error after the sixth send gives 1.
        /// </summary>
        public int IsLoaded()
        {
            if (this.m_cSimpleHttp != null)
            {
                if (this.m_cSimpleHttp.isDone)
                {
                    if (this.GetError() != null)
                    {
                        if (CPrint.isPrint && (this.m_iMsgType != 105))
                        {
                            Debug.LogError("CHttpRequest msgType=" + Tools.IntTo0xStr(this.m_iMsgType) + ",error=" + this.GetError());
                        }
                        if (this.m_iAlreadyTryConnect <= this.m_iTryConnectMaxCount)
                        {
                            return -1;
                        }
                    }
                    return 1;
                }
                return 0;
            }
            return 0;
        }

        public bool IsStarLoad()
        {
            return (this.m_cSimpleHttp != null);
        }

        public bool IsTimeOut()
        {
            // A timeout of 0 or less turns this check off. Otherwise, for a request sent at second
            // 100 with timeout 10, it reports true once the clock passes 110.
            if ((this.m_iTimeOut > 0) && (Time.realtimeSinceStartup > (this.m_iSendTime + this.m_iTimeOut)))
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("CHttpRequest 请求 " + Tools.IntTo0xStr(this.m_iMsgType) + "超时");
                }
                return true;
            }
            return false;
        }

        public bool NeedReSend()
        {
            // Only type 2, or type 0x0e while the game is in its splash state, may fall back to
            // the backup URL.
            if ((this.m_iMsgType != 2) && ((this.m_iMsgType != 0x0e) || (Happy_BuYu.GlobalVO.BY_GlobalData.GetGameState() != Happy_BuYu.GlobalVO.BY_GlobalData.EGameState.GAME_STATE_SPLASH)))
            {
                return false;
            }
            // A fallback also needs a non-empty backup URL that differs from the primary and no
            // earlier retry, so at most one backup resend happens.
            return !string.IsNullOrEmpty(this.m_strURL2) && !this.m_bRetry && !this.m_strURL.Equals(this.m_strURL2);
        }

        public void ReSend()
        {
            if (this.NeedReSend())
            {
                string content = "CHttpRequest 开始使用备用地址重新发送,urlBackup" + this.m_strURL2 + ",url=" + this.m_strURL;
                Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), content, true);
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(content);
                }
                // The request string is rebuilt from the backup URL and the message, and the old
                // CSimpleHttp is dropped before Send creates a new one.
                this.m_strReqMsg = this.m_strURL2 + this.m_strMsg;
                this.m_cSimpleHttp = null;
                this.m_bRetry = true;
                this.Send();
            }
        }

        public void Send()
        {
            // Each send creates a fresh CSimpleHttp, so results from earlier attempts are no
            // longer read.
            this.m_cSimpleHttp = new CSimpleHttp(this.m_iMsgType);
            if (this.m_iMsgType == 58)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("CHttpRequest 使用POST方式 m_iMsgType=" + Tools.IntTo0xStr(this.m_iMsgType));
                }
                this.m_cSimpleHttp.Connection = ConnectionType.POST;
            }
            this.m_cSimpleHttp.ConnectTimeOut = this.m_iTimeOut + 5;
            this.m_cSimpleHttp.Host = null;
            // A backup send sets Host from the primary URL's host, which requires new Uri to get
            // an absolute URL. The first send passes the DplusIP value instead.
            if (this.m_bRetry)
            {
                Uri uri = new Uri(this.m_strURL);
                this.m_cSimpleHttp.Host = uri.Host;
            }
            else
            {
                this.m_cSimpleHttp.DplusIP = this.m_sDplusIP;
            }
            string m_strReqMsg = this.m_strReqMsg;
            // Type 58 is sent as POST: the query part is cut off the URL and the message plus
            // extra data become postStr_Hex, so the request string must contain a '?'.
            if (this.m_iMsgType == 58)
            {
                int index = this.m_strReqMsg.IndexOf("?");
                m_strReqMsg = this.m_strReqMsg.Substring(0, index);
                this.m_cSimpleHttp.postStr_Hex = this.m_strMsg + this.m_otherData;
            }
            this.m_iSendTime = (int)Time.realtimeSinceStartup;
            this.m_iAlreadyTryConnect++;
            string url_Init = this.url_Init;
            string host_InitUrl = this.host_InitUrl;
            // A backup send pairs the backup init URL with its own host. The log below prints all
            // four stored values either way.
            if (this.m_bRetry)
            {
                host_InitUrl = this.host_InitUrlBackup;
                url_Init = this.urlBackup_Init;
            }
            if (CPrint.isPrint)
            {
                string logText = "CHttpRequest Send() act=" + Tools.IntTo0xStr(this.m_iMsgType) + ",发送次数=" + this.m_iAlreadyTryConnect + "," + this.m_iTryConnectMaxCount + ",是否使用备用地址=" + this.m_bRetry + "\r\n,host_InitUrl=" + this.host_InitUrl + ",url_Init=" + this.url_Init + "\r\n,host_InitUrlBackup=" + this.host_InitUrlBackup + ",urlBackup_Init=" + this.urlBackup_Init + "\r\n,url_Last=" + m_strReqMsg;
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(logText);
                }
            }
            this.m_cSimpleHttp.AsyncVisit(url_Init, m_strReqMsg, host_InitUrl);
        }
    }
}
