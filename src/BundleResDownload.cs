/*
 * Checks a remote bundle list against a local record of bundles that have already been downloaded.
 * It then fetches the missing bundles into a local folder and reports each stage through the
 * BundleResInterface callbacks. Init must run first, because it sets the folder and the server
 * URL. GetServerBundleListFile then parses the list and schedules CompareBundleFileList, which
 * starts the download coroutine. It can retry itself up to three rounds and rewrites
 * downloadBdOk.txt as it goes. After a successful list fetch, InitAssetBundle hands the dependency
 * lines from that list to BundleResManage.
 */
using Happy_BuYu.Login;
using Ionic.Zip;
using Sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

    public class BundleResDownload : MonoBehaviour
    {
        /// <summary>
        /// Result codes passed to OnDownloadBdResult and OnBundlesReady; Code_OK is an alias with
        /// the same value as Code_NoError, so the two compare equal.
        /// </summary>
        public enum ErrorCode_BundleRes
        {
            Code_NoError,
            Code_GetServerBdListFileFail,
            Code_ServerBdListFileNotFound,
            Code_DownloadBdFileFail,
            Code_NotEnoughSpace,
            Code_InitBundleFail,
            Code_OK = Code_NoError
        }

        private const string TAG = "BundleResDownload ";
        /// <summary>
        /// Record of bundle entries whose files are already on disk: a "ver=" line followed by one
        /// server list entry per line, compared as whole strings.
        /// </summary>
        private const string fileName_DownloadBdOk = "downloadBdOk.txt";
        private string path_BdResDir;
        private string url_ServerBdResDir;

        /// <summary>
        /// Entries from the &lt;files&gt; section of the server list, each split on ':' with the
        /// name at index 0 and the byte size in the last field.
        /// </summary>
        private string[] files_ServerBd;
        /// <summary>
        /// Lines after the &lt;/files&gt; tag, kept until InitAssetBundle passes them to
        /// BundleResManage.Init.
        /// </summary>
        private string[] depList_ServerBd;
        private List<string> bundles_DownloadOk;
        private List<string> bundles_NeedDownload;
        /// <summary>
        /// Number of failed download rounds since the last CompareBundleFileList; reaching 3 ends
        /// the retries.
        /// </summary>
        int count_ReDownloadBd = 0;
        long totalSize_NeedDownloadBds = 0;
        /// <summary>
        /// Bytes of verified bundles so far, used as the progress numerator; it is reset only when
        /// a new comparison starts, so it keeps growing across retry rounds.
        /// </summary>
        long curSize_NeedDownloadBds = 0;

        private BundleResInterface interface_BundleRes;

        public void Init(BundleResInterface caller, string serverBdResDirUrl)
        {
            // Every bundle file and both bookkeeping files live under this folder, which must
            // exist before any FileStream writes into it.
            path_BdResDir = GameSet.resFullPath + "bdResFiles/";
            Tools.EnsureFolders(path_BdResDir);

            interface_BundleRes = caller;
            url_ServerBdResDir = serverBdResDirUrl;
        }

        /// <summary>
        /// 获取服务器上bundle列表文件
        /// </summary>
        public void GetServerBundleListFile()
        {
            // The request below is synchronous, so this call blocks the calling thread until the
            // whole list file is saved or the request fails.
            DateTime start = System.DateTime.Now;
            string downUrl = url_ServerBdResDir + "files.zz";
            if (CPrint.isPrint)
            {
                Debug.Log("BundleResDownload 获取服务器上bundle列表文件 url=" + downUrl);
            }

            //获取服务器上bundle列表文件
            HttpWebRequest serverRequest = null;
            HttpWebResponse serverResponse = null;
            Stream serverReader = null;
            try
            {
                serverRequest = (HttpWebRequest)WebRequest.Create(downUrl);
                serverRequest.AllowAutoRedirect = true;
                serverResponse = (HttpWebResponse)serverRequest.GetResponse();
                HttpStatusCode statusCode_Back = serverResponse.StatusCode;
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("BundleResDownload 下载bundle列表 Code=" + ((int)statusCode_Back));
                }
                // HttpWebRequest normally throws a WebException for non-success statuses, so the
                // 404 and other-status branches here are rarely reached; the catch block below
                // handles most failures.
                if ((int)statusCode_Back == 200)
                {
                    using (serverReader = serverResponse.GetResponseStream())
                    {
                        if (serverReader != null)
                        {
                            // The zipped list is saved to disk first, because
                            // GetBundleFileListContent reads the archive back from this path.
                            string url_save = path_BdResDir + "files.cached";
                            FileStream fs = new FileStream(url_save, FileMode.Create);
                            byte[] buffer = new byte[4096];
                            int len = 0;
                            while ((len = serverReader.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                fs.Write(buffer, 0, len);
                            }
                            serverReader.Close();
                            fs.Close();

                            if (CPrint.isPrint)
                            {
                                Debug.Log(TAG + String.Format("获取服务器上bundle列表文件 用时= {0:0.0000}s", (DateTime.Now - start).TotalSeconds));
                            }

                            string strBundleList = GetBundleFileListContent();
                            // An empty string means the archive or its files.txt entry could not
                            // be read, and that case is reported as a list fetch failure.
                            if (strBundleList.Length > 0)
                            {
                                depList_ServerBd = GetDepList(strBundleList);
                                //拿到bundle列表记录文件
                                files_ServerBd = GetFileList(strBundleList);
                                // Invoke calls the method by name after 0.025 seconds, so renaming
                                // CompareBundleFileList silently breaks this chain.
                                Invoke("CompareBundleFileList", 0.025f);
                            }
                            else
                            {
                                interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_GetServerBdListFileFail);
                            }
                        }
                        else
                        {
                            interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_GetServerBdListFileFail);
                        }
                    }
                }
                else if ((int)statusCode_Back == 404)
                {
                    interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_ServerBdListFileNotFound);
                }
                else
                {
                    interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_GetServerBdListFileFail);
                }
            }
            catch (Exception e)
            {
                CPrint.printException(e);
                string exceptionStr = e.ToString();
                // A 404 raised as an exception is recognised only by the text "404" appearing in
                // the exception's string form.
                if (exceptionStr.IndexOf("404") >= 0)
                {
                    interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_ServerBdListFileNotFound);
                }
                else
                {
                    interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_GetServerBdListFileFail);
                }
            }
        }
        

        private string GetBundleFileListContent()
        {
            string str = string.Empty;
            try
            {
                using (ZipFile zip = ZipFile.Read(path_BdResDir + "files.cached"))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Only the files.txt entry of the archive is read; the indexer yields null
                        // if that entry is absent, which ends up in the catch and returns an empty
                        // string.
                        zip["files.txt"].Extract(ms);
                        ms.Position = 0;
                        using (StreamReader reader = new StreamReader(ms))
                        {
                            str = reader.ReadToEnd();
                        }
                    }
                }
                return str;
            }
            catch (Exception e)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogException(e);
                }
                return string.Empty;
            }
        }

        private string[] GetDepList(string str)
        {
            // Everything after the closing tag is taken, skipping the 8 characters of "</files>";
            // blank lines are dropped by the split.
            int endIndex = str.IndexOf("</files>");
            string depStr = str.Substring((endIndex + 8), (str.Length - endIndex - 8));
            return depStr.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private string[] GetFileList(string str)
        {
            int index_tagBegin = str.IndexOf("<files>");
            int index_tagEnd = str.IndexOf("</files>", index_tagBegin);
            // The text between the tags starts 7 characters past "<files>"; for
            // "<files>\na:b:10\n</files>" this yields the single entry "a:b:10".
            string fileStr = str.Substring((index_tagBegin + 7), (index_tagEnd - index_tagBegin - 7));
            return fileStr.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 和本地的bundle文件列表进行对比，然后获取要下载哪些bundle
        /// </summary>
        private void CompareBundleFileList()
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BundleResDownload 对比bundle文件列表，获得需要下载的bundle文件");
            }
            // This call fills bundles_NeedDownload and bundles_DownloadOk, and the download
            // coroutine depends on both.
            GetFileList_NeedDownloadBundle();
            if (bundles_NeedDownload.Count > 0)
            {
                int freespace = PlatformAPI.GetDiskFreespace();
                string[] strs_ToDownload = bundles_NeedDownload.ToArray();
                totalSize_NeedDownloadBds = TotalSize_AllFile(strs_ToDownload);
                // The byte total is converted with PlatformAPI.MB and compared with
                // GetDiskFreespace, so both must use the same unit.
                int needBytes = (int)(PlatformAPI.MB(totalSize_NeedDownloadBds));
                // Adds a 50% margin: a need of 100 becomes 150, and the download is refused unless
                // at least that much is free.
                needBytes += needBytes / 2;
                if (freespace < needBytes)
                {
                    interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_NotEnoughSpace);
                }
                else
                {
                    interface_BundleRes.OnStartDownloadBd();
                    // Resetting the counters here starts a fresh set of three rounds and restarts
                    // progress from zero.
                    count_ReDownloadBd = 0;
                    curSize_NeedDownloadBds = 0;
                    StartCoroutine(StartDownloadBundle());
                }
            }
            else
            {
                if (CPrint.isPrint)
                {
                    Debug.Log("BundleResDownload 客户端bundle文件与服务端一样，不用下载");
                }
                interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_NoError);
            }
        }
        

        /// <summary>
        /// 获取要下载哪些bundle
        /// </summary>
        private void GetFileList_NeedDownloadBundle()
        {
            // An entry counts as already present only if the identical line, including its size,
            // is in the record; any changed field causes a re-download.
            HashSet<string> bundles_DownLoadedOk = new HashSet<string>();
            string url_DownloadedOk = path_BdResDir + fileName_DownloadBdOk;
            if (File.Exists(url_DownloadedOk))
            {
                string[] strsTemp = File.ReadAllLines(url_DownloadedOk);
                for (int i = 0, size = strsTemp.Length; i < size; i++)
                {
                    bundles_DownLoadedOk.Add(strsTemp[i]);
                }
            }
            bundles_DownloadOk = new List<string>();
            // The record is rebuilt from scratch starting with the current version line, so
            // entries that are no longer on the server are dropped.
            bundles_DownloadOk.Add(string.Format("ver={0}", BundleResManage.bundleResVer));
            bundles_NeedDownload = new List<string>();
            for (int i = 0; i < files_ServerBd.Length; i++)
            {
                string str_bdInfo = files_ServerBd[i];
                if (bundles_DownLoadedOk.Contains(str_bdInfo))
                {
                    bundles_DownloadOk.Add(str_bdInfo);
                }
                else
                {
                    bundles_NeedDownload.Add(str_bdInfo);
                }
            }
            // The pruned record is written before any download starts, so a crash mid-download
            // still leaves only entries that match the current server list.
            File.WriteAllLines(path_BdResDir + fileName_DownloadBdOk, bundles_DownloadOk.ToArray());
        }

        private long TotalSize_AllFile(string[] files)
        {
            long totalSize = 0;
            for (int i = 0, size = files.Length; i < size; i++)
            {
                string file = files[i];
                // The size is the text after the last ':'; for "a:b:2048" it adds 2048, and a
                // non-numeric field makes int.Parse throw.
                string byte_Length_Str = file.Substring(file.LastIndexOf(':') + 1);
                totalSize += int.Parse(byte_Length_Str);
            }
            return totalSize;
        }

        /// <summary>
        /// 开始下载bundle
        /// </summary>
        private IEnumerator StartDownloadBundle()
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BundleResDownload 开始下载bundle资源");
            }
            // Yielding a frame before the work and on each iteration lets the download panel
            // redraw between bundles, although each single transfer still blocks.
            yield return null;
            List<string> bundles_DownloadFail = new List<string>();
            for (int i = 0; i < bundles_NeedDownload.Count; ++i)
            {
                string bundleStr = bundles_NeedDownload[i];
                string[] strArr_Temp = bundleStr.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                // For "a:b:2048", the file is saved as path_BdResDir + "a.dat", fetched from
                // url_ServerBdResDir + "a.zz", and must be exactly 2048 bytes long.
                int bundleSize = int.Parse(strArr_Temp[2]);
                string path_Save = String.Format("{0}{1}.dat", path_BdResDir, strArr_Temp[0]);
                // An entry whose name resolves outside the bundle folder, such as one containing
                // "../", is counted as failed and skipped without stopping the loop.
                if (!IsInsideBdResDir(path_Save))
                {
                    bundles_DownloadFail.Add(bundleStr);
                    if (CPrint.isPrint)
                    {
                        Debug.LogError("BundleResDownload 下载的 " + bundleStr + " 失败，保存路径不在资源目录内");
                    }
                    continue;
                }
                string url = string.Format("{0}{1}.zz", url_ServerBdResDir, strArr_Temp[0]);
                // EscapeUriString leaves '#' as it is, and a raw '#' would start a URL fragment,
                // so it is encoded by hand.
                url = Uri.EscapeUriString(url);
                url = url.Replace("#", "%23");
                
                yield return null;
                HttpWebResponse response = null;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.AllowAutoRedirect = true;
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (Exception e)
                {
                    CPrint.printException(e);
                }
                // A request that threw leaves response null; this counts as a failure and ends the
                // round early.
                if (response == null)
                {
                    bundles_DownloadFail.Add(bundleStr);
                    break;
                }
                HttpStatusCode statusCode = response.StatusCode;
                if ((int)statusCode == 200)
                {
                    using (Stream reader = response.GetResponseStream())
                    {
                        if (reader != null)
                        {
                            FileStream fs = new FileStream(path_Save, FileMode.Create);
                            byte[] buffer = new byte[4096];
                            int len = 0;
                            while ((len = reader.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                fs.Write(buffer, 0, len);
                            }
                            reader.Close();
                            // The entry is recorded only when the written length equals the listed
                            // size; a mismatched file stays on disk but will be fetched again in
                            // the next round.
                            if (bundleSize == fs.Length)
                            {
                                bundles_DownloadOk.Add(bundleStr);
                                curSize_NeedDownloadBds += bundleSize;
                            }
                            else
                            {
                                bundles_DownloadFail.Add(bundleStr);
                                if (CPrint.isPrint)
                                {
                                    Debug.LogError("BundleResDownload 下载的 " + bundleStr + " 的大小=" + fs.Length + ",记录的大小=" + bundleSize + ",不一致");
                                }
                            }
                            fs.Close();
                        }
                        else
                        {
                            bundles_DownloadFail.Add(bundleStr);
                            if (CPrint.isPrint)
                            {
                                Debug.LogError("BundleResDownload 下载的 " + bundleStr + " 失败，reader=null");
                            }
                            break;
                        }
                    }
                }
                else
                {
                    bundles_DownloadFail.Add(bundleStr);
                    if (CPrint.isPrint)
                    {
                        Debug.LogError("BundleResDownload 下载的 " + bundleStr + " 失败，statusCode=" + statusCode);
                    }
                    break;
                }
                // The ratio is against the total fixed in CompareBundleFileList, so it reaches 1
                // only when every listed byte has been verified.
                float ratio = (float)curSize_NeedDownloadBds / totalSize_NeedDownloadBds;
                BY_DownloadPanel.self.SetProcess(ratio);
            }
            if (bundles_DownloadFail.Count <= 0)
            {
                // The record is written only when the whole round succeeds, so the next launch
                // skips all of these bundles.
                File.WriteAllLines(path_BdResDir + fileName_DownloadBdOk, bundles_DownloadOk.ToArray());
                interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_NoError);
            }
            else
            {
                count_ReDownloadBd++;
                if (CPrint.isPrint)
                {
                    Debug.LogError("BundleResDownload 有下载失败的，3秒后重试第 " + count_ReDownloadBd + "次");
                }
                // The counter starts at 0 and rises once per failed round, so the third failed
                // round reports Code_DownloadBdFileFail. Verified entries are saved first so that
                // a later attempt resumes from them.
                if (count_ReDownloadBd >= 3)
                {
                    File.WriteAllLines(path_BdResDir + fileName_DownloadBdOk, bundles_DownloadOk.ToArray());
                    interface_BundleRes.OnDownloadBdResult(ErrorCode_BundleRes.Code_DownloadBdFileFail);
                }
                else
                {
                    // The next round retries only the entries that failed in this one, after a
                    // three-second wait, and runs as a new coroutine.
                    bundles_NeedDownload = bundles_DownloadFail;
                    yield return new WaitForSeconds(3.0f);
                    StartCoroutine(StartDownloadBundle());
                }
            }
        }

        private bool IsInsideBdResDir(string path)
        {
            try
            {
                string baseFull = Path.GetFullPath(path_BdResDir);
                // A trailing separator is added so that a sibling folder such as "bdResFiles2"
                // does not pass the prefix test.
                if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    baseFull += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(path);
                // An ordinal comparison on the fully resolved paths decides containment, and any
                // exception from path resolution counts as outside.
                return full.StartsWith(baseFull, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 初始化AssetBundle
        /// </summary>
        public void InitAssetBundle()
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BundleResDownload 初始化AssetBundle");
            }
            // Existing state in BundleResManage is cleared before initialising again, and the
            // coroutine defers the work by one frame.
            BundleResManage.Clear();
            StartCoroutine(IE_InitAssetBundle());
        }

        private IEnumerator IE_InitAssetBundle()
        {
            yield return null;
            // depList_ServerBd is set only by a successful GetServerBundleListFile, so that call
            // must come before this one.
            if (BundleResManage.Init(path_BdResDir, depList_ServerBd))
            {
                interface_BundleRes.OnBundlesReady(ErrorCode_BundleRes.Code_NoError);
            }
            else
            {
                interface_BundleRes.OnBundlesReady(ErrorCode_BundleRes.Code_InitBundleFail);
            }
        }
    }
