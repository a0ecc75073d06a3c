/*
 * Sends a single GET or POST on a background task through one HttpClient shared by all instances,
 * then publishes the outcome through members the caller polls. AsyncVisit builds the request,
 * picks the target host and Host header, and starts Visit. Visit fills bytes, text and the error,
 * then sets the volatile done flag last, so the getters return null until everything is written.
 * CancelRequest, or the timeout, aborts the send and the body read together.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace PokerCommon.Net
{
    /// <summary>
    /// One asynchronous http request (GET, or POST of postStr_Hex), polled through isDone from the
    /// main loop; text/bytes hold the answer and error is null when it succeeded.
    /// </summary>
    public class CSimpleHttp
    {
        /// <summary>
        /// Being static, every request reuses the same client and its connections. UseProxy false
        /// sends requests directly even when a system proxy is configured.
        /// </summary>
        private static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { UseProxy = false });

        public ConnectionType Connection = ConnectionType.GET;
        /// <summary>
        /// Seconds.
        /// </summary>
        public int ConnectTimeOut = 15;
        public string Host;
        public string DplusIP;
        public string postStr_Hex;
        public string info_Error = string.Empty;

        private int m_iMsgType;
        private CancellationTokenSource m_cts;
        private volatile bool m_bDone;
        private string m_strError;
        private string m_strText;
        private byte[] m_bytes;

        public CSimpleHttp(int iMsgType)
        {
            m_iMsgType = iMsgType;
        }

        public bool isDone
        {
            get { return m_bDone; }
        }

        public string error
        {
            get { return m_bDone ? m_strError : null; }
        }

        public string text
        {
            get { return m_bDone ? m_strText : null; }
        }

        public byte[] bytes
        {
            get { return m_bDone ? m_bytes : null; }
        }

        /// <summary>
        /// url is the address to visit; urlInit/hostInit are the configured address and its host,
        /// sent as the Host header when url was rewritten to another ip (DplusIP or httpdns).
        /// </summary>
        public void AsyncVisit(string urlInit, string url, string hostInit)
        {
            Uri uri = new Uri(url);
            string hostHeader = Host;
            // With DplusIP set and different from the url's host, the request goes to DplusIP. The
            // Host header keeps Host, or the url's own host when Host is null, so the server still
            // sees the name it expects.
            if (!string.IsNullOrEmpty(DplusIP) && DplusIP != uri.Host)
            {
                hostHeader = hostHeader ?? uri.Host;
                uri = new UriBuilder(uri) { Host = DplusIP }.Uri;
            }
            else if (hostHeader == null && !string.IsNullOrEmpty(hostInit) && hostInit != uri.Host)
            {
                // Reached when url already points at another host and no explicit Host was given:
                // the configured hostInit is sent instead.
                hostHeader = hostInit;
            }

            HttpRequestMessage request = new HttpRequestMessage(Connection == ConnectionType.POST ? HttpMethod.Post : HttpMethod.Get, uri);
            if (Connection == ConnectionType.POST)
            {
                request.Content = new StringContent(postStr_Hex ?? string.Empty, Encoding.UTF8, "text/plain");
            }
            if (!string.IsNullOrEmpty(hostHeader))
            {
                request.Headers.Host = hostHeader;
            }
            // A ConnectTimeOut of zero or less is raised to one second, and the token bounds the
            // whole exchange, not only the connect.
            m_cts = new CancellationTokenSource(TimeSpan.FromSeconds(Math.Max(1, ConnectTimeOut)));
            System.Threading.Tasks.Task.Run(() => Visit(request, m_cts.Token));
        }

        private async System.Threading.Tasks.Task Visit(HttpRequestMessage request, CancellationToken token)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.SendAsync(request, token))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync(token);
                    m_strText = Encoding.UTF8.GetString(m_bytes);
                    // A non-success status still leaves bytes and text holding the response body.
                    // Only error marks the failure, as the status code and reason, for example
                    // "404 Not Found".
                    if (!response.IsSuccessStatusCode)
                    {
                        m_strError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                // A timeout and a CancelRequest call both end up here with the same message.
                m_strError = e is OperationCanceledException ? "request is timeout." : e.Message;
                info_Error = "msgType=" + m_iMsgType + "," + e.GetType().Name + ":" + e.Message;
            }
            finally
            {
                request.Dispose();
                // Set last and inside finally, so isDone turns true on every path, failures
                // included.
                m_bDone = true;
            }
        }

        public void CancelRequest()
        {
            // Does nothing before AsyncVisit has created the token source.
            if (m_cts != null)
            {
                m_cts.Cancel();
            }
        }

        public void CancelSend()
        {
            CancelRequest();
        }
    }
}
