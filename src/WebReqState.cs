using System.IO;
using System.Net;

/// <summary>
/// 下载状态: one http download into a file; the response's stream is read in 1024-byte chunks
/// through m_pBuffer into the file opened for the path.
/// </summary>
public class WebReqState
{
    public byte[] m_pBuffer = new byte[1024];
    public FileStream m_sFileStream;
    public Stream m_sOrginalStream;
    public HttpWebResponse WebResponse;

    public WebReqState(string strPath)
    {
        m_sFileStream = new FileStream(strPath, FileMode.Create, FileAccess.Write);
    }
}
