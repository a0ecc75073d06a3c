/*
 * Runs a queue of image requests one at a time on a single hidden GameObject that survives scene
 * loads. DownloadPic appends a request to five parallel lists and starts the StartDownloadPic
 * coroutine if none is running. The coroutine handles the head entry: it loads a cached file from
 * disk or fetches the URL, puts the texture on the UITexture and calls the callback.
 * DownloadNextPic then drops the head and starts the next entry. A five-second Invoke timer and a
 * serial counter let a stalled request be given up so the queue keeps moving.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class DownloadPicture : MonoBehaviour
{
    private const string TAG = "DownloadPicture ";

    static DownloadPicture self;

    /// <summary>
    /// Parallel queues: entry i in each list belongs to one request, and index 0 is the request
    /// being handled until DownloadNextPic removes it from all five lists together.
    /// </summary>
    List<string> urlArr = new List<string>();
    List<string> saveFilePathArr = new List<string>();
    List<bool> isForceDownloadArr = new List<bool>();
    List<UITexture> uiTexArr = new List<UITexture>();
    List<Callback<string, byte[]>> callBackArr = new List<Callback<string, byte[]>>();

    /// <summary>
    /// DownloadPic starts a coroutine only when this is false, so requests are handled in order
    /// rather than at the same time.
    /// </summary>
    private bool isDownloadIng = false;

    private bool isWaitWwwResult = false;
    /// <summary>
    /// Incremented for every request and again on timeout; a coroutine whose captured serial no
    /// longer matches knows its request was given up.
    /// </summary>
    private int waitSerialCount = 0;
    /// <summary>
    /// The head request's URL and callback, kept here so the timeout handler can report failure
    /// without reading the lists.
    /// </summary>
    private string url_CurDownload="";
    private Callback<string, byte[]> callBack_CurDownload=null;

    public static void DownloadPic(string url, string saveFilePath, 
        bool isForceDownload,UITexture uiTex, Callback<string, byte[]> callBack = null, 
        bool isAlpha = false )
    {
        // The fade-in starts when the request is queued, not when the texture arrives: alpha is
        // forced to 0 and the tween runs from 0 to 1 over 0.5 seconds.
        if (isAlpha && uiTex!=null)
        {
            TweenAlpha obj_tween = uiTex.GetComponent<TweenAlpha>();
            if (obj_tween == null)
            {
                obj_tween = uiTex.gameObject.AddComponent<TweenAlpha>();
            }
            //-------------
            uiTex.alpha = 0;
            obj_tween.from = 0;
            obj_tween.to = 1;
            obj_tween.duration = 0.5f;
            obj_tween.enabled = true;
            obj_tween.ResetToBeginning();
            //-------------

        }

        if (self == null)
        {
            GameObject obj = new GameObject(TAG);
            GameObject.DontDestroyOnLoad(obj);
            self = obj.AddComponent<DownloadPicture>();
        }
        self.urlArr.Add(url);
        self.saveFilePathArr.Add(saveFilePath);
        self.isForceDownloadArr.Add(isForceDownload);
        self.uiTexArr.Add(uiTex);
        self.callBackArr.Add(callBack);


        //-------------
        string curMsg = TAG + "下载图片加入 url=" + url + ",saveFilePath=" + saveFilePath + ",isForceDownload=" + isForceDownload + ",callBack=" + callBack + ",isDownloadIng="+self.isDownloadIng;
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), curMsg, true);
        //-------------

        if (!self.isDownloadIng)
        {
            // Only a request added to an idle queue starts the coroutine; later requests wait for
            // DownloadNextPic.
            self.StartCoroutine(self.StartDownloadPic());
        }
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    /// <returns></returns>
    IEnumerator StartDownloadPic()
    {
        isWaitWwwResult = false;
        isDownloadIng = true;
        // The head entry is read but not removed, so DownloadPic calls made in the meantime only
        // append behind it.
        string url = self.urlArr[0]; 
        string saveFilePath = self.saveFilePathArr[0];
        bool isForceDownload = self.isForceDownloadArr[0];
        UITexture uiTex = self.uiTexArr[0];
        Callback<string, byte[]> callBack = self.callBackArr[0];
        url_CurDownload = url;
        callBack_CurDownload = callBack;

        bool nextStartDownload = false;
        bool isNeedDownload = false;
        if (isForceDownload)
        {
            isNeedDownload = true;
        }
        else
        {
            if (File.Exists(saveFilePath))
            {
                // Yielding one frame makes a cached image's callback fire on the next frame rather
                // than inside the DownloadPic call that started the coroutine.
                yield return null;
                Texture2D tex2D = null;
                byte[] bytes_Pic = Sdk.Tools.readFileToBytes(saveFilePath);
                if (bytes_Pic != null)
                {
                    Sdk.Tools.FileExtension fileEx = Sdk.Tools.CheckFileExtension(saveFilePath);
                    if (CPrint.isPrint) { Debug.LogWarning(TAG + "文件存在，文件类型=" + fileEx); }
                    if (fileEx == Sdk.Tools.FileExtension.GIF)
                    {
                        GifDecoder gifDecoder = new GifDecoder();
                        tex2D = gifDecoder.decode2Texture2D(bytes_Pic);
                        SetTexToObj(uiTex, tex2D);
                        CallBack(callBack, url, bytes_Pic);
                        nextStartDownload = true;
                        if (CPrint.isPrint) { Debug.LogWarning(TAG + "文件gif存在，并且取到，准备下载下一个"); }
                    }
                    else
                    {
                        // LoadImage resizes the texture to the decoded image, so the 4x4 size
                        // given here does not limit the result.
                        tex2D = new Texture2D(4, 4, TextureFormat.ARGB4444, false);
                        tex2D.LoadImage(bytes_Pic);
                        SetTexToObj(uiTex, tex2D);
                        CallBack(callBack, url, bytes_Pic);
                        nextStartDownload = true;
                        if (CPrint.isPrint) { Debug.LogWarning(TAG + "文件存在，并且取到，准备下载下一个"); }
                    }
                }
                else
                {
                    isNeedDownload = true;

                    if (CPrint.isPrint) { Debug.LogWarning(TAG + "文件存在，但没取到，需要下载"); }
                }
            }
            else
            {
                isNeedDownload = true;

                if (CPrint.isPrint) { Debug.LogWarning(TAG + "文件不存在，需要下载"); }
            }
        }

        //-------------
        string curMsg = TAG+"开始下载图片 url=" + url + ",saveFilePath=" + saveFilePath + ",isForceDownload="+isForceDownload + ",isNeedDownload="+isNeedDownload+",callBack="+callBack;
        if (CPrint.isPrint) { Debug.LogWarning(curMsg); }
        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), curMsg, true);
        //-------------


        //下载
        if (isNeedDownload && !string.IsNullOrEmpty(url))
        {
            string url_Https = url;

            // Callbacks receive the original url, not the converted url_Https.
            url_Https = Sdk.Tools.HttpToHttps(url_Https);

            WWW www = new WWW(url_Https);

            isWaitWwwResult = true;
            // Each request captures its own serial before waiting, and the new five-second Invoke
            // replaces any timer still pending from an earlier request.
            int waitSerial = ++waitSerialCount;
            CancelInvoke("InvokeWaitWwwResult");
            Invoke("InvokeWaitWwwResult", 5);
            
            yield return www;
            // Returning without DownloadNextPic here keeps this coroutine from removing a second
            // head entry, which now belongs to the next request.
            if (waitSerial != waitSerialCount)
            {
                www.Dispose();
                yield break;
            }
            CancelInvoke("InvokeWaitWwwResult");
            isWaitWwwResult = false;

            //-------------
            curMsg = TAG + "www.error=" + www.error + ",url=" + url +",url_Https="+ url_Https + ",callBack=" + callBack;
            if (CPrint.isPrint) { Debug.LogWarning(curMsg); }
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), curMsg, true);
            //-------------

            if (string.IsNullOrEmpty(www.error))
            {
                // A content type such as image/png is split at '/'. Only a main type of image is
                // saved and shown, and the subtype chooses GIF decoding or LoadImage. A successful
                // response of any other type stores nothing and calls no callback.
                string contentType = www.responseHeaders["CONTENT-TYPE"];
                string[] contents = contentType.Split('/');
                if (contents[0] == "image")
                {
                    if (CPrint.isPrint) { Debug.LogWarning(TAG + "contents[1].ToLower()=" + contents[1].ToLower()); }
                    //获得的数据存储下来
                    Sdk.Tools.writeFileFromBytes(www.bytes, saveFilePath);
                    Texture2D tex2D = null;
                    if (contents[1].ToLower() == "gif")
                    {
                        byte[] bytes_Pic = www.bytes;
                        GifDecoder gifDecoder = new GifDecoder();
                        tex2D = gifDecoder.decode2Texture2D(bytes_Pic);
                        SetTexToObj(uiTex, tex2D);
                        CallBack(callBack, url, bytes_Pic);
                        if (CPrint.isPrint) { Debug.LogWarning(TAG + "文件gif下载到，准备下载下一个"); }
                    }
                    else
                    {
                        tex2D = new Texture2D(4, 4, TextureFormat.ARGB4444, false);
                        tex2D.LoadImage(www.bytes);
                        SetTexToObj(uiTex, tex2D);
                        CallBack(callBack, url, www.bytes);
                        if (CPrint.isPrint) { Debug.LogWarning(TAG + "文件下载到，准备下载下一个"); }
                    }
                }
            }
            else
            {
                CallBack(callBack, url, null);
            }
            nextStartDownload = true;

            www.Dispose();
        }
        else
        {
            // Reached after a cached hit, and also when a download is needed but url is null or
            // empty; that second case calls no callback.
            nextStartDownload = true;
        }

        if (nextStartDownload)
        {
            DownloadNextPic();
        }
    }
        
    private void DownloadNextPic()
    {
        if (self == null)
        {
            return;
        }

        if (self.urlArr.Count <= 0)
        {
            isDownloadIng = false;
        }
        
        try
        {
            // Index 0 is removed from all five lists together; the catch swallows the exception
            // RemoveAt throws when the lists are already empty.
            self.urlArr.RemoveAt(0);
            self.saveFilePathArr.RemoveAt(0);
            self.isForceDownloadArr.RemoveAt(0);
            self.uiTexArr.RemoveAt(0);
            self.callBackArr.RemoveAt(0);
        }
        catch (Exception) { }
                        
        // Starting the next coroutine from here chains the requests; isDownloadIng goes back to
        // false only once the lists are empty.
        if (self.urlArr.Count > 0)
        {
            StartCoroutine(StartDownloadPic());
        }
        else
        {
            isDownloadIng = false;
        }
    }

    /// <summary>
    /// 将图片放在 UITexture 上边去
    /// </summary>
    /// <param name="_uiTex"></param>
    /// <param name="tex2D"></param>
    void SetTexToObj(UITexture _uiTex, Texture2D tex2D)
    {
        if (CPrint.isPrint) { Debug.LogWarning(TAG + "SetTexToObj() _uiTex=" + _uiTex); }
        // A null UITexture is allowed: the image is still decoded and the callback still runs.
        if (_uiTex == null)
        {
            return;
        }
        if (_uiTex is UITexture)
        {
            UITexture uiTex = _uiTex as UITexture;
            uiTex.mainTexture = tex2D;
        }
    }

    /// <summary>
    /// 回调 数据返回，是否成功噢
    /// </summary>
    /// <param name="callBack"></param>
    /// <param name="url"></param>
    /// <param name="data"></param>
    void CallBack(Callback<string, byte[]> callBack, string url, byte[] data)
    {
        if (callBack!=null)
        {
            callBack(url, data);
        }
    }

    /// <summary>
    /// Runs five seconds after a request starts; if the response came first, the Invoke was
    /// cancelled or isWaitWwwResult is false, and nothing happens.
    /// </summary>
    private void InvokeWaitWwwResult()
    {
        if (isWaitWwwResult)
        {
            string msg = TAG + "下载 url=" + url_CurDownload + ",www一直没有返回结果,callBack=" + callBack_CurDownload;
            if (CPrint.isPrint) { Debug.LogError(msg); }
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), msg, true);
            if (!string.IsNullOrEmpty(url_CurDownload) && callBack_CurDownload!=null)
            {
                CallBack(callBack_CurDownload, url_CurDownload, null);
            }
            
            // Advancing here removes the head item while its request may still be running; the
            // coroutine for that request sees the changed serial and stops without advancing.
            waitSerialCount++;
            DownloadNextPic();
        }
    }
}
