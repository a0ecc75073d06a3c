using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AssetUpdate;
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
            Task.Run(Serve);
        }

        public string Url { get; }

        public void Put(string path, byte[] body, string type = "application/octet-stream")
        {
            lock (files)
                files[path] = (body, type);
        }

        async Task Serve()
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
            changed = new List<string>(updater.AssetDiffer.GetDifResult());
            updater.StartDownload();
        }

        public void fireAllFinished(AssetUpdater updater) { all = true; }
    }

    [Collection("stand-in")]
    public class ResTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "res_" + Guid.NewGuid().ToString("N"));
        readonly Loopback web = new Loopback();

        public ResTests()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = dir;
        }

        public void Dispose()
        {
            web.Dispose();
            EngineHost.Reset();
            Directory.Delete(dir, true);
        }

        /// <summary>Runs frames (the downloads run on other threads) until done, for at most 10 s.</summary>
        static bool RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                EngineHost.Frame();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>A resource list as the updater reads it: "path md5" lines.</summary>
        static string List(params (string path, byte[] data)[] files)
        {
            return string.Join("\r\n", files.Select(f => f.path + " " + SimpleMD5.md5(f.data)));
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

            AssetUpdater updater = new GameObject("updater").AddComponent<AssetUpdater>();
            updater.RemoteRoot = web.Url + "res";
            updater.LocalRoot = local;
            UpdateListener listener = new UpdateListener();
            updater.AddListener(listener);
            updater.StartDiffer();

            Assert.True(RunUntil(() => listener.all));
            Assert.Equal(DownloadErrorType.OK, listener.differ);
            Assert.Equal(new[] { "config/b.txt" }, listener.changed);
            Assert.Equal(b2, File.ReadAllBytes(Path.Combine(local, "config/b.txt")));
            Assert.Equal(a, File.ReadAllBytes(Path.Combine(local, "a.txt")));
        }
    }
}
