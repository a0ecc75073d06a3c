/*
 * Holds one NetComm http exchange that a caller polls. Send builds the url from the main url, or
 * from the slave url once retried, plus the message text, and starts an async CSimpleHttp visit.
 * The caller then checks IsLoaded and IsTimeOut, reads GetError or GetResMsg, and calls ReSend
 * only while NeedReSend allows it.
 */
using UnityEngine;

namespace NetComm
{
    /// <summary>
    /// One NetComm http request: url + message, sent through PokerCommon.Net.CSimpleHttp, retried
    /// once on the slave url after an error.
    /// </summary>
    public class CHttpRequest
    {
        private string m_strUrl;
        private string m_strUrl2;
        private string m_strMsg;
        private long m_lUniqueID;
        /// <summary>
        /// The timeout is in seconds; 0 or less turns the IsTimeOut check off. Send passes it
        /// truncated to int, so 2.5 becomes 2.
        /// </summary>
        private float m_fTimeOut;
        private float m_fSendTime;
        private int m_iMsgType;
        private bool m_bRetry;
        private string m_strError;
        private byte[] m_resBytes;
        private PokerCommon.Net.CSimpleHttp m_http;

        public CHttpRequest(string strUrl, string strUrl2, string strMsg)
        {
            m_strUrl = strUrl;
            m_strUrl2 = strUrl2;
            m_strMsg = strMsg;
        }

        public void SetUniqueID(long lID)
        {
            m_lUniqueID = lID;
        }

        public long GetUniqueID()
        {
            return m_lUniqueID;
        }

        public void SetTimeOut(float fTimeOut)
        {
            m_fTimeOut = fTimeOut;
        }

        public void SetMsgType(int iMsgType)
        {
            m_iMsgType = iMsgType;
        }

        public int GetMsgType()
        {
            return m_iMsgType;
        }

        public void Send()
        {
            string url = (m_bRetry ? m_strUrl2 : m_strUrl) + m_strMsg;
            m_http = new PokerCommon.Net.CSimpleHttp(m_iMsgType);
            m_http.ConnectTimeOut = (int)m_fTimeOut;
            // The error is cleared on every send, so an error from the first attempt does not
            // outlive a retry.
            m_strError = null;
            m_fSendTime = Time.realtimeSinceStartup;
            m_http.AsyncVisit(url, url, null);
        }

        public bool IsLoaded()
        {
            // This is also true before Send and after ClearRequest, when there is no http object
            // to wait on.
            return m_http == null || m_http.isDone;
        }

        public bool IsTimeOut()
        {
            // Example: with a timeout of 10 and a send at 5.0, this becomes true once the clock
            // passes 15.0.
            return m_fTimeOut > 0 && Time.realtimeSinceStartup - m_fSendTime > m_fTimeOut;
        }

        public string GetError()
        {
            // An error set by SetError or CancelRequest wins over the http object's own error.
            return m_strError ?? (m_http != null ? m_http.error : null);
        }

        public void SetError(string strError)
        {
            m_strError = strError;
        }

        public bool NeedReSend()
        {
            // Allows at most one retry, and only to a non-empty slave url that differs from the
            // main one.
            return !m_bRetry && !string.IsNullOrEmpty(m_strUrl2) && m_strUrl2 != m_strUrl;
        }

        public void ReSend()
        {
            m_bRetry = true;
            Send();
        }

        public void CancelRequest()
        {
            if (m_http != null)
            {
                m_http.CancelRequest();
            }
            m_strError = "request is timeout.";
        }

        public void ClearRequest()
        {
            m_http = null;
        }

        public string GetResMsg()
        {
            return m_http != null ? m_http.text : null;
        }

        public void SetResBytes(byte[] bytes)
        {
            m_resBytes = bytes;
        }

        public byte[] GetResBytes()
        {
            return m_resBytes;
        }
    }
}
