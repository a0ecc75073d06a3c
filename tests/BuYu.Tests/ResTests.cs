using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AssetUpdate;
using BuYu.Server;
using Happy_BuYu.Login;
using UnityEngine;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>Files served over http on 127.0.0.1 (path -> body and content type); anything else is 404.</summary>
    sealed class Loopback : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, (byte[] body, string type)> files = new Dictionary<string, (byte[], string)>();

        public Loopback()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            System.Threading.Tasks.Task.Run(Serve);
        }

        public string Url { get; }

        public void Put(string path, byte[] body, string type = "application/octet-stream")
        {
            lock (files)
                files[path] = (body, type);
        }

        async System.Threading.Tasks.Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try
                {
                    c = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                (byte[] body, string type) f;
                bool found;
                lock (files)
                    found = files.TryGetValue(Uri.UnescapeDataString(c.Request.Url.AbsolutePath), out f);
                if (found)
                {
                    c.Response.ContentType = f.type;
                    c.Response.ContentLength64 = f.body.Length;
                    c.Response.OutputStream.Write(f.body, 0, f.body.Length);
                }
                else
                    c.Response.StatusCode = 404;
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>The login panel's part in a bundle download (UI_LoginBase: BundleResInterface).</summary>
    class BundleCaller : BundleResInterface
    {
        public BundleResDownload download;
        public readonly List<BundleResDownload.ErrorCode_BundleRes> results = new List<BundleResDownload.ErrorCode_BundleRes>();
        public BundleResDownload.ErrorCode_BundleRes? ready;

        public void OnDownloadBdResult(BundleResDownload.ErrorCode_BundleRes err)
        {
            results.Add(err);
            if (err == BundleResDownload.ErrorCode_BundleRes.Code_OK)
                download.InitAssetBundle();
        }

        /// <summary>As the login panel does (BY_DownloadPanel.OpenUI): the panel's prefab with its script.</summary>
        public void OnStartDownloadBd()
        {
            GameObject panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BY/Common/ui/prefab/Login/BY_DownloadPanel"));
            panel.AddComponent<BY_DownloadPanel>();
        }

        public void OnBundlesReady(BundleResDownload.ErrorCode_BundleRes err)
        {
            ready = err;
        }
    }

    /// <summary>An updater's listener: once the lists are compared it downloads what differs.</summary>
    class UpdateListener : AssetUpdateListener
    {
        public DownloadErrorType? differ;
        public List<string> changed;
        public bool all;

        public void fireDownloadFinished(AssetUpdater updater, DownloadInfo info) { }

        public void fireDifferFinished(AssetUpdater updater, DownloadErrorType errorType)
        {
            differ = errorType;
            if (errorType != DownloadErrorType.OK)
                return;
            changed = new List<string>(updater.AssetDiffer.GetDifResult());
            updater.StartDownload();
        }

        public void fireAllFinished(AssetUpdater updater) { all = true; }
    }

    /// <summary>A fixed list of asset paths.</summary>
    class PathsScan : PokerCommon.Resource.IAssetScanMode
    {
        readonly List<string> paths;
        public PathsScan(params string[] paths) { this.paths = new List<string>(paths); }
        public void ScanningAssert() { }
        public bool IsDone() { return true; }
        public List<string> GetAssertPath() { return paths; }
    }

    /// <summary>A scene's part in a resource load: counts the progress calls and the end.</summary>
    class LoadEvent : PokerCommon.Resource.IAssetLoadEvent
    {
        public int total;
        public bool final;
        public void SetCurrentProcess(int iTotalNum, int iCurrentNum) { total = iTotalNum; }
        public void LoadAssetFinal() { final = true; }
        public Happy_BuYu.BaseLogic.ResourceDataInfo GetCurResourceDataInfo() { return null; }
    }

    /// <summary>
    /// Resource loading, updates and the platform SDKs: the start's version check through the
    /// update stand-in, the MSDK log-in answer, the resource list compare, the bundle and picture
    /// downloads and a failed download, each through the first commit's code; the files come from
    /// this test over http on 127.0.0.1.
    /// </summary>
    [Collection("stand-in")]
    public class ResTests : IDisposable
    {
        /// <summary>The user folder: the Player's (HOME/BuYu) when a test runs it, else the engine's own.</summary>
        readonly string home = PlayerRun.NewHome();
        readonly string dir;
        readonly Loopback web = new Loopback();
        readonly GameServer server;
        readonly string resFullPath = GameSet.resFullPath;

        public ResTests(StandInFixture fixture)
        {
            server = fixture.Server;
            dir = Path.Combine(home, "BuYu");
            EngineHost.Reset();
            EngineHost.PersistentDataPath = dir;
            GameSet.resFullPath = dir + "/";
        }

        public void Dispose()
        {
            web.Dispose();
            BundleResManage.Clear();
            BundleResManage.bundleResVer = 0;
            GameSet.resFullPath = resFullPath;
            EngineHost.Reset();
            Directory.Delete(home, true);
        }

        /// <summary>Starts the login panel's bundle download from the test server's version folder.</summary>
        BundleCaller StartDownload(int version)
        {
            BundleCaller caller = new BundleCaller();
            caller.download = new GameObject("UI_Login").AddComponent<BundleResDownload>();
            caller.download.Init(caller, web.Url + "bundleRes/" + version + "/android/server/");
            caller.download.GetServerBundleListFile();
            return caller;
        }

        /// <summary>Runs frames (the downloads run on other threads) until done, for at most 10 s.</summary>
        /// <summary>An updater from the remote root to the local one, its lists being compared.</summary>
        static UpdateListener StartUpdate(string remoteRoot, string localRoot, out AssetUpdater updater)
        {
            updater = new GameObject("updater").AddComponent<AssetUpdater>();
            updater.RemoteRoot = remoteRoot;
            updater.LocalRoot = localRoot;
            UpdateListener listener = new UpdateListener();
            updater.AddListener(listener);
            updater.StartDiffer();
            return listener;
        }

        static bool RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                EngineHost.Frame();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>A zip holding one text file.</summary>
        static byte[] Zip(string name, string text)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (Stream s = zip.CreateEntry(name).Open())
            {
                byte[] b = Encoding.UTF8.GetBytes(text);
                s.Write(b, 0, b.Length);
            }
            return ms.ToArray();
        }

        /// <summary>A resource list as the updater reads it: "path md5" lines.</summary>
        static string List(params (string path, byte[] data)[] files)
        {
            return string.Join("\r\n", files.Select(f => f.path + " " + SimpleMD5.md5(f.data)));
        }

        /// <summary>The start: the version check finds no update, then the login shows its log-in buttons.</summary>
        [Fact]
        public void StartFindsNoUpdateThenShowsTheLogIn()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                Assert.True(p.Until(() => p.Tree(PlayerRun.LoginPanel + "/btn_QQ") != null), p.Log);
                Assert.True(p.Logged("is the newest, no update"), p.Log);
                Assert.True(p.Logged("isCurrentNewest=True"), p.Log);
            }
        }

        /// <summary>The QQ button's log-in: the SDK's answer reaches the login panel, which logs in with
        /// the SDK's local account.</summary>
        [Fact]
        public void QQLogInAnswerReachesTheLoginPanel()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.QQLogIn(), p.Log);
                string openId = File.ReadAllText(Path.Combine(dir, "msdk", "account_2.txt")).Trim();
                Assert.Equal(openId, server.Players.ById(p.UserId()).OpenId);
            }
        }

        [Fact]
        public void ResourceListWithAChangedFileListsExactlyThatFile()
        {
            byte[] a = Encoding.UTF8.GetBytes("fish table"), b = Encoding.UTF8.GetBytes("room table"), b2 = Encoding.UTF8.GetBytes("room table 2");
            string local = Path.Combine(dir, "res");
            Directory.CreateDirectory(Path.Combine(local, "config"));
            File.WriteAllBytes(Path.Combine(local, "a.txt"), a);
            File.WriteAllBytes(Path.Combine(local, "config/b.txt"), b);
            File.WriteAllText(Path.Combine(local, "files.dat"), List(("a.txt", a), ("config/b.txt", b)));
            web.Put("/res/files.dat", Encoding.UTF8.GetBytes(List(("a.txt", a), ("config/b.txt", b2))));
            web.Put("/res/config/b.txt", b2);

            UpdateListener listener = StartUpdate(web.Url + "res", local, out _);

            Assert.True(RunUntil(() => listener.all));
            Assert.Equal(DownloadErrorType.OK, listener.differ);
            Assert.Equal(new[] { "config/b.txt" }, listener.changed);
            Assert.Equal(b2, File.ReadAllBytes(Path.Combine(local, "config/b.txt")));
            Assert.Equal(a, File.ReadAllBytes(Path.Combine(local, "a.txt")));
        }

        /// <summary>A file the server lacks (404): the local list stays the old one, so the next update
        /// lists that file again and gets it.</summary>
        [Fact]
        public void FailedFileDownloadKeepsTheOldListForTheNextUpdate()
        {
            byte[] b = Encoding.UTF8.GetBytes("room table"), b2 = Encoding.UTF8.GetBytes("room table 2");
            string local = Path.Combine(dir, "res");
            Directory.CreateDirectory(Path.Combine(local, "config"));
            File.WriteAllBytes(Path.Combine(local, "config/b.txt"), b);
            File.WriteAllText(Path.Combine(local, "files.dat"), List(("config/b.txt", b)));
            web.Put("/res/files.dat", Encoding.UTF8.GetBytes(List(("config/b.txt", b2))));

            UpdateListener listener = StartUpdate(web.Url + "res", local, out AssetUpdater updater);
            Assert.True(RunUntil(() => listener.all));

            web.Put("/res/config/b.txt", b2);
            listener.all = false;
            updater.StartDiffer();
            Assert.True(RunUntil(() => listener.all));
            Assert.Equal(new[] { "config/b.txt" }, listener.changed);
            Assert.Equal(b2, File.ReadAllBytes(Path.Combine(local, "config/b.txt")));
        }

        /// <summary>The server lacks the resource list (404): the compare reports the failure and the
        /// local list is kept.</summary>
        [Fact]
        public void FailedListDownloadKeepsTheLocalList()
        {
            string local = Path.Combine(dir, "res");
            Directory.CreateDirectory(local);
            File.WriteAllText(Path.Combine(local, "files.dat"), "a.txt 0a1b");

            UpdateListener listener = StartUpdate(web.Url + "res", local, out _);

            Assert.True(RunUntil(() => listener.differ != null));
            Assert.Equal(DownloadErrorType.SOCKET_ERROR, listener.differ);
            Assert.Equal("a.txt 0a1b", File.ReadAllText(Path.Combine(local, "files.dat")));
        }

        /// <summary>A remote root that is no address (no scheme): the list download cannot start, and the
        /// compare reports it.</summary>
        [Fact]
        public void RemoteRootWithNoSchemeReportsTheListDownloadFailure()
        {
            UpdateListener listener = StartUpdate("127.0.0.1/res", Path.Combine(dir, "res"), out _);

            Assert.True(RunUntil(() => listener.differ != null));
            Assert.Equal(DownloadErrorType.SOCKET_ERROR, listener.differ);
        }

        /// <summary>The scene loader that loads one asset a frame takes the other scan modes' paths after the
        /// main one's, as the scenes pass them (BY_GameMain: the room's list, then its dynamic assets).</summary>
        [Fact]
        public void CoroutineLoaderLoadsTheOtherScanModesPaths()
        {
            GameObject warehouse = new GameObject("wearhouses");
            LoadEvent ev = new LoadEvent();
            warehouse.AddComponent<PokerCommon.Resource.AssetCoroutineResourceLoad>().StartLoad(new PathsScan("Game/fish_1"),
                new List<PokerCommon.Resource.IAssetScanMode> { new PathsScan("Game/bg/prefab/bg_1") }, ev, 91, warehouse);
            try
            {
                Assert.True(RunUntil(() => ev.final));
                Assert.Equal(2, ev.total);
                Assert.True(PokerCommon.Util.AssetUtil.HaveAsset(91, "Game/bg/prefab/bg_1"));
            }
            finally
            {
                PokerCommon.Util.AssetUtil.m_dicAssets.Remove(91);
            }
        }

        /// <summary>The compare's rules: a file new in the list is listed, a checksum differing only in
        /// letter case is not, and with no local list yet every file is.</summary>
        [Fact]
        public void DifferListsNewFilesIgnoresChecksumCaseAndStartsFromNothing()
        {
            File.WriteAllText(Path.Combine(dir, "new.dat"), "a.txt 0A1B\r\nb.txt 22\r\nc.txt 33");
            File.WriteAllText(Path.Combine(dir, "old.dat"), "a.txt 0a1b\r\nb.txt 2f");
            AssetUpdateDiffer differ = new AssetUpdateDiffer(false);

            Assert.True(differ.ProcessDif(dir, "old.dat", "new.dat"));
            Assert.Equal(new[] { "b.txt", "c.txt" }, differ.GetDifResult());
            Assert.True(differ.ProcessDif(dir, "none.dat", "new.dat"));
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, differ.GetDifResult());
        }

        [Fact]
        public void BundleDownloadPlacesItsFiles()
        {
            byte[] shaders = Encoding.UTF8.GetBytes("shader bundle"), main = Encoding.UTF8.GetBytes("lobby ui bundle");
            string list = "<files>\r\nshaders:" + SimpleMD5.md5(shaders) + ":" + shaders.Length + "\r\nui`main:" + SimpleMD5.md5(main) + ":" + main.Length
                + "\r\n</files>\r\nui`main:shaders\r\n";
            web.Put("/bundleRes/3/android/server/files.zz", Zip("files.txt", list));
            web.Put("/bundleRes/3/android/server/shaders.zz", shaders);
            web.Put("/bundleRes/3/android/server/ui`main.zz", main);
            BundleResManage.bundleResVer = 3;

            BundleCaller caller = StartDownload(3);

            Assert.True(RunUntil(() => caller.ready != null));
            Assert.Equal(new[] { BundleResDownload.ErrorCode_BundleRes.Code_OK }, caller.results);
            Assert.Equal(BundleResDownload.ErrorCode_BundleRes.Code_OK, caller.ready);
            string bd = dir + "/bdResFiles/";
            Assert.Equal(shaders, File.ReadAllBytes(bd + "shaders.dat"));
            Assert.Equal(main, File.ReadAllBytes(bd + "ui`main.dat"));
            Assert.Contains("ui`main:" + SimpleMD5.md5(main) + ":" + main.Length, File.ReadAllLines(bd + "downloadBdOk.txt"));
            Assert.Equal(1f, BY_DownloadPanel.self.progress_Download.value);
            Assert.True(BundleResManage.isInitedBundle);
        }

        /// <summary>From the start (bundleRes.xml's version 1): the first start downloads the server stand-in's
        /// bundles with the login panel's progress and keeps them; the second start finds them and downloads
        /// nothing. The device settings turn the game's log on (isUseLogout).</summary>
        [Fact]
        public void FirstStartDownloadsTheBundlesAndTheSecondKeepsThem()
        {
            File.AppendAllText(Path.Combine(dir, "jalbero_dev", "config.txt"), "isUseLogout=1\n");
            string bd = Path.Combine(dir, "jalbero_dev", "p6", "bdResFiles");
            string served = Path.Combine(GameServer.WwwPath, "conf", "bundleRes", "1", "android", "server");
            string[] bundles = Directory.GetFiles(served, "*.zz").Select(Path.GetFileNameWithoutExtension).ToArray();
            Assert.Contains("shaders", bundles);
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                Assert.True(p.Logged("BY_DownloadPanel 正在下载资源 100%"), p.Log);
            }
            foreach (string b in bundles)
                Assert.Equal(File.ReadAllBytes(Path.Combine(served, b + ".zz")), File.ReadAllBytes(Path.Combine(bd, b + ".dat")));
            Assert.Equal(bundles.Length + 1, File.ReadAllLines(Path.Combine(bd, "downloadBdOk.txt")).Length);
            DateTime[] kept = bundles.Select(b => File.GetLastWriteTimeUtc(Path.Combine(bd, b + ".dat"))).ToArray();

            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                Assert.True(p.Logged("客户端bundle文件与服务端一样，不用下载"), p.Log);
                Assert.False(p.Logged("正在下载资源"), p.Log);
            }
            Assert.Equal(kept, bundles.Select(b => File.GetLastWriteTimeUtc(Path.Combine(bd, b + ".dat"))).ToArray());
        }

        /// <summary>A bundle the server does not have (404): the download tries three times, then reports
        /// the failure to the login panel and keeps the bundle it got.</summary>
        [Fact]
        public void MissingBundleReportsTheDownloadFailure()
        {
            byte[] shaders = Encoding.UTF8.GetBytes("shader bundle");
            string list = "<files>\r\nshaders:" + SimpleMD5.md5(shaders) + ":" + shaders.Length + "\r\nui`main:00:5\r\n</files>\r\n";
            web.Put("/bundleRes/5/android/server/files.zz", Zip("files.txt", list));
            web.Put("/bundleRes/5/android/server/shaders.zz", shaders);
            BundleResManage.bundleResVer = 5;

            BundleCaller caller = StartDownload(5);

            Assert.True(RunUntil(() => caller.results.Count > 0));
            Assert.Equal(new[] { BundleResDownload.ErrorCode_BundleRes.Code_DownloadBdFileFail }, caller.results);
            Assert.Equal(shaders, File.ReadAllBytes(dir + "/bdResFiles/shaders.dat"));
        }

        [Fact]
        public void MissingBundleListTakesTheNotFoundPath()
        {
            BundleCaller caller = StartDownload(4);

            Assert.Equal(new[] { BundleResDownload.ErrorCode_BundleRes.Code_ServerBdListFileNotFound }, caller.results);
            Assert.False(Directory.EnumerateFiles(dir + "/bdResFiles/", "*.dat").Any());
        }

        [Fact]
        public void PictureDownloadFillsItsTexture()
        {
            web.Put("/head/7.png", new Texture2D(3, 2).EncodeToPNG(), "image/png");
            UITexture head = new GameObject("head").AddComponent<UITexture>();
            byte[] got = null;
            string save = dir + "/head_7.png";

            DownloadPicture.DownloadPic(web.Url + "head/7.png", save, true, head, (url, data) => got = data);

            Assert.True(RunUntil(() => got != null));
            Assert.Equal(3, head.mainTexture.width);
            Assert.Equal(2, head.mainTexture.height);
            Assert.Equal(got, File.ReadAllBytes(save));
        }
    }
}
