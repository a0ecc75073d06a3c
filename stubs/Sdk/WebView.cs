// Stand-in for the in-app web view plug-in (and the pages the SDKs open in it): nothing is drawn; each
// page opened is recorded in Urls and logged.
using System.Collections.Generic;
using UnityEngine;

public static class HappyWebView
{
    /// <summary>The pages opened, oldest first.</summary>
    public static readonly List<string> Urls = new List<string>();

    /// <summary>Opens url in the web view (backupUrl is the page tried when url fails to load).</summary>
    public static void OpenWebView(string url, string backupUrl, string title, string landscape)
    {
        Open(url, title);
    }

    internal static void Open(string url, string title = "")
    {
        lock (Urls)
            Urls.Add(url);
        Debug.Log("WebView opens " + url + " " + title);
    }
}
