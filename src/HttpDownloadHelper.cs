/*
 * Downloads one URL to a local file on background threads and reports progress to a callback on
 * Unity's main thread. asyDownload starts an asynchronous request with a five-second connect
 * timeout. responseCallback checks the status, records the content length and streams the body to
 * disk, adding each chunk to a shared byte counter. Cross-thread state is guarded by m_objLock,
 * and a total size of -1 is the shared error signal. checkCallback polls that state and turns it
 * into callbacks, so setCallback and setLocalFilePath should be called before asyDownload.
 */
using UnityEngine;
using System.Net;
using System.Threading;
using System.IO;
using System;

public class HttpDownloadHelper : MonoBehaviour
{
    private const string TAG = "HttpDownloadHelper ";
    private HttpWebRequest m_httpRequest;
    protected string m_strPath;
    /// <summary>
    /// Bytes written so far; reset to zero when a download starts and increased by each chunk
    /// written.
    /// </summary>
    protected long m_iDownLoadSize;
    /// <summary>
    /// Expected size: 0 while waiting for a response, the response's ContentLength once connected,
    /// and -1 after any failure, which checkCallback reports as ERROR.
    /// </summary>
    protected long m_iTotalSize;
    /// <summary>
    /// Set once a 200 response arrives, so that the timeout handler leaves the request alone.
    /// </summary>
    protected bool m_bConnect;
    protected object m_objLock = new object();

    public enum DOWNLOAD_STATUS
    {
        NULL = 0,
        DOWNLOADING,
        ERROR,
        FINISHED,
    }

    public delegate void DownloadCallback(DOWNLOAD_STATUS status, long lFileSize, long lDownSize, float fPro);
    protected DownloadCallback m_pDownCallback;
    protected DOWNLOAD_STATUS m_eStatus;
    /// <summary>
    /// Gives each created GameObject a distinct name suffix.
    /// </summary>
    protected static int g_iIndex = 0;

    /// <summary>
    /// Creates a fresh GameObject for each helper, so each download has its own polling loop and
    /// state.
    /// </summary>
    public static HttpDownloadHelper createHelper()
    {
        GameObject tmpGO = new GameObject("HttpDownloadHelper_" + (g_iIndex++));
        return tmpGO.AddComponent<HttpDownloadHelper>();
    }

    void Awake()
    {
        // Polling runs on the main thread, first after 0.1 seconds and then every 0.1 seconds, so
        // callbacks never run on the download threads.
        InvokeRepeating("checkCallback", 0.1f, 0.1f);
    }

    /// <summary>
    /// Thresholds are strict, so exactly 1024 bytes prints "1024.00B", while 1536 prints "1.50KB".
    /// </summary>
    public static string sizeHumanReadable(long iSize)
    {
        if (iSize > 1024 * 1024 * 1024)
        {
            return (iSize / 1024.0f / 1024.0f / 1024.0f).ToString("F2") + "GB";
        }
        else if (iSize > 1024 * 1024)
        {
            return (iSize / 1024.0f / 1024.0f).ToString("F2") + "MB";
        }
        else if (iSize > 1024)
        {
            return (iSize / 1024.0f).ToString("F2") + "KB";
        }
        return ((float)iSize).ToString("F2") + "B";
    }

    private void checkCallback()
    {
        // Only fires while DOWNLOADING, so once ERROR or FINISHED is set the callback is not
        // called again; while the total is still 0 (no response yet) nothing is reported.
        if (DOWNLOAD_STATUS.DOWNLOADING == m_eStatus && null != m_pDownCallback)
        {
            if (-1 == m_iTotalSize)
            {
                m_eStatus = DOWNLOAD_STATUS.ERROR;
                // Error and finished reports pass zeros for sizes and progress.
                m_pDownCallback(m_eStatus, 0, 0, 0);
            }
            else if (m_iTotalSize == m_iDownLoadSize && m_iTotalSize != 0)
            {
                // A response with unknown length reports ContentLength -1 and is already handled
                // as an error by the branch above.
                m_eStatus = DOWNLOAD_STATUS.FINISHED;
                m_pDownCallback(m_eStatus, 0, 0, 0);
            }
            else if (m_iTotalSize != 0)
            {
                long tmpDownSize = getDownloadSize();
                long tmpTotalSize = getTotalSize();

                // For example, 512 of 2048 bytes gives a progress of 0.25.
                float tmpPro = (float)tmpDownSize / (float)tmpTotalSize;
                m_pDownCallback(m_eStatus, tmpTotalSize, tmpDownSize, tmpPro);
            }
        }
	}

    public void setCallback(DownloadCallback callback)
    {
        m_pDownCallback = callback;
    }

    public void setLocalFilePath(string fileName)
    {
        m_strPath = fileName;
    }

    public void AbortDownload()
    {
        if (null != m_httpRequest)
        {
            m_httpRequest.Abort();
        }
    }

    public void asyDownload(string url)
    {
        // Status is set before the request so that polling starts right away; failures below
        // surface through the -1 total.
        m_eStatus = DOWNLOAD_STATUS.DOWNLOADING;

        string newUrl = url;
        string old_host = null;
        string logStr = "HttpDownloadHelper 下载程序包,url=" + url + ",newUrl=" + newUrl + ",hostOld=" + old_host;
        if(CPrint.isPrint)
            Debug.Log(logStr);

        try
        {
            // Resets the shared counters so a reused helper does not report the previous
            // download's sizes.
            lock (m_objLock)
            {
                m_bConnect = false;
                m_iTotalSize = 0;
                m_iDownLoadSize = 0;
            }
            // Cancels any earlier request held by this helper before replacing it.
            AbortDownload();
            m_httpRequest = (System.Net.WebRequest.Create(newUrl) as HttpWebRequest);
            m_httpRequest.AllowAutoRedirect = true;
            IAsyncResult httpRespons = m_httpRequest.BeginGetResponse(new AsyncCallback(responseCallback), m_httpRequest);

            // Waits up to 5000 ms on the response handle, once; on timeout without a connection
            // the request is aborted, so EndGetResponse throws and the total becomes -1.
            ThreadPool.RegisterWaitForSingleObject(httpRespons.AsyncWaitHandle,
                new WaitOrTimerCallback(TimeoutCallback), m_httpRequest, 5 * 1000, true);
        }
        catch (Exception ex)
        {
            Debug.Log("HttpDownloadHelper asyDownload: " + ex.Message);
            lock (m_objLock)
            {
                m_iTotalSize = -1;
            }
        }
    }

    private void TimeoutCallback(object obj, bool timeout)
    {
        bool bConnect = false;
        lock (m_objLock)
        {
            bConnect = m_bConnect;
        }
        if (timeout && !bConnect)
        {
            HttpWebRequest reqx = (HttpWebRequest)obj;
            reqx.Abort();
        }
    }

    private void responseCallback(IAsyncResult ar)
    {
        try
        {
            HttpWebRequest hwr = ar.AsyncState as HttpWebRequest;
            if (null == hwr)
            {
                lock (m_objLock)
                {
                    m_iTotalSize = -1;
                }
                return;
            }

            HttpWebResponse hwrp = hwr.EndGetResponse(ar) as HttpWebResponse;

            // Any status other than 200, including other success codes, is treated as failure.
            if (200 != (int)hwrp.StatusCode)
            {
                hwrp.Close();
                lock (m_objLock)
                {
                    m_iTotalSize = -1;
                }
                return;
            }

            // Marks the connection so the timeout handler will not abort a request that has
            // already been answered.
            lock (m_objLock)
            {
                m_bConnect = true;
            }

            Debug.Log(TAG + m_strPath + " status: " + hwrp.StatusCode);

            // Ensures the target directory exists before WebReqState is built with the file path.
            Utilities.PathTool.CreateDir(Path.GetDirectoryName(m_strPath));
            WebReqState wrs = new WebReqState(m_strPath);
            wrs.WebResponse = hwrp;
            lock (m_objLock)
            {
                m_iTotalSize = hwrp.ContentLength;
                m_iDownLoadSize = 0;
            }
            Debug.Log("HttpDownloadHelper file_size:" + hwrp.ContentLength);
            wrs.m_sOrginalStream = hwrp.GetResponseStream();

            // Reads the whole body synchronously on this callback thread.
            readDataCallback(wrs);
        }
        catch (Exception ex)
        {
            Debug.Log("HttpDownloadHelper responseCallback: " + ex.Message);
            lock (m_objLock)
            {
                m_iTotalSize = -1;
            }
        }
    }

    private void readDataCallback(WebReqState rs)
    {
        try
        {
            int read = 0;

            do
            {
                // Copies in chunks of at most 1024 bytes, flushing each chunk to disk before
                // counting it.
                read = rs.m_sOrginalStream.Read(rs.m_pBuffer, 0, 1024);
                if (read > 0)
                {
                    rs.m_sFileStream.Write(rs.m_pBuffer, 0, read);
                    rs.m_sFileStream.Flush();
                    lock (m_objLock)
                    {
                        m_iDownLoadSize += read;
                    }
                }
            }
            while (read > 0);

            // Once Read returns 0, closes the file, the body stream and the response, in that
            // order.
            rs.m_sFileStream.Close();
            rs.m_sOrginalStream.Close();
            rs.WebResponse.Close();

            Debug.Log(TAG + m_strPath + ":::: success");
        }
        catch (Exception ex)
        {
            Debug.Log("HttpDownloadHelper readDataCallback: " + ex.Message);
            lock (m_objLock)
            {
                m_iTotalSize = -1;
            }
        }
    }

    /// <summary>
    /// Chained asynchronous variant: each completed read is counted and written, then the next
    /// BeginRead is issued with the same state, and a zero-byte read closes everything.
    /// </summary>
    private void readDataCallback(IAsyncResult ar)
    {
        try
        {
            WebReqState wrs = ar.AsyncState as WebReqState;
            int iReadSize = wrs.m_sOrginalStream.EndRead(ar);
            if (iReadSize > 0)
            {
                lock (m_objLock)
                {
                    m_iDownLoadSize += iReadSize;
                }
                wrs.m_sFileStream.Write(wrs.m_pBuffer, 0, iReadSize);
                wrs.m_sFileStream.Flush();
                wrs.m_sOrginalStream.BeginRead(wrs.m_pBuffer, 0, 1024,
                       new AsyncCallback(readDataCallback), wrs);
            }
            else
            {
                wrs.m_sFileStream.Close();
                wrs.m_sOrginalStream.Close();
                wrs.WebResponse.Close();

                Debug.Log(TAG + m_strPath + ":::: success");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("HttpDownloadHelper readDataCallback: " + ex.Message);
            lock (m_objLock)
            {
                m_iTotalSize = -1;
            }
        }

    }

    /// <summary>
    /// Locked snapshot of the total size; see m_iTotalSize for the meaning of 0 and -1.
    /// </summary>
    public long getTotalSize()
    {
        long tmp = -1;
        lock (m_objLock)
        {
            tmp = m_iTotalSize;
        }
        return tmp;
    }

    /// <summary>
    /// Locked snapshot of the bytes written so far.
    /// </summary>
    public long getDownloadSize()
    {
        long tmp = -1;
        lock (m_objLock)
        {
            tmp = m_iDownLoadSize;
        }
        return tmp;
    }
}
