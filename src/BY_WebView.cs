/*
 * Opens a URL in an external GameWebView.exe from the working directory, then polls every 0.3
 * seconds for result.dat. When that file appears, it reads the first line, deletes the file and
 * passes the line to the IWebViewClose callback.
 */
using UnityEngine;
using System.Diagnostics;
using System.IO;
public class BY_WebView : MonoBehaviour {
    private IWebViewClose m_webViewClose;
    public static string run_path = System.Environment.CurrentDirectory +
        "\\GameWebView.exe";
    public static string check_path = System.Environment.CurrentDirectory +
        "\\result.dat";
    public void OpenWeb(string url, IWebViewClose webViewClose)
    {
        // Quotes the URL so it is passed as one argument, with inner quotes encoded as %22; a null
        // URL passes no arguments.
        string arguments = url == null ? null : "\"" + url.Replace("\"", "%22") + "\"";
        Process.Start(run_path, arguments);
        // Deletes any leftover result file so that an old answer is not read as this one.
        if (File.Exists(check_path))
        {
            File.Delete(check_path);
        }
        InvokeRepeating("CheckResultDatFile", 0.3f, 0.3f);
        m_webViewClose = webViewClose;
    }

    void CheckResultDatFile()
    {
        if (!File.Exists(check_path))
        {
            return;
        }
        FileStream fileStream = new
            FileStream(check_path, FileMode.Open);
        StreamReader streamReader = new
            StreamReader(fileStream);
        string str = streamReader.ReadLine();
        streamReader.Close();
        fileStream.Close();
        File.Delete(check_path);
        m_webViewClose.HandleWebClose(str);
        // Stops polling after the first result; CancelInvoke cancels every pending invoke on this
        // component.
        CancelInvoke();
    }
}
