// Stand-in for the game's servers (login/lobby http, room tcp ports), on 127.0.0.1 only. It reads the
// addresses from the client's own settings file (Assets/Resources/BY/Common/Profiles/centerManager.txt:
// the http url of [web_url_N], the first room port of [room_server]; each room of the room table listens on
// its own three ports from there, as the room list says), reuses the client's message classes and
// packer, and keeps its players in memory. Start(settings)/Stop() for tests; Program.Main for the console.
// Its http side also serves the download server's files from its www folder (www/conf/... under /conf/:
// the resource bundles, each bundle folder's list files.zz made from the bundles in it), each player's
// head picture (/head/<userId>/<size>: the blank www/head.png) and the pictures the lobby downloads
// (/image/<name>: the same blank picture), and the web pages the game opens (www/page/... under /page/).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Lobby.Net;
using PokerCommon.Net.HttpImpl;
using Utilities;

namespace BuYu.Server
{
    public class ServerSettings
    {
        public string Ip = "127.0.0.1";
        public int HttpPort;
        /// <summary>Room main port; the others at the RoomPort offsets.</summary>
        public int RoomPort;
        /// <summary>The client's Assets folder (tables and settings).</summary>
        public string DataPath;

        /// <summary>The settings the client reads: its centerManager file under dataPath (default: the engine's Application.dataPath).</summary>
        public static ServerSettings Load(string dataPath = null)
        {
            dataPath = dataPath ?? UnityEngine.Application.dataPath;
            ConfFileReader conf = new ConfFileReader();
            conf.Load(File.ReadAllBytes(Path.Combine(dataPath, "Resources", "BY", "Common", "Profiles", "centerManager.txt")));
            int runType = conf.GetInt("run_type", "mb_run_type", 1);
            Uri url = new Uri(conf.GetString("web_url_" + runType, "url_1", string.Empty));
            return new ServerSettings
            {
                Ip = conf.GetString("room_server", "ip", url.Host),
                HttpPort = url.Port,
                RoomPort = conf.GetInt("room_server", "port", 0),
                DataPath = dataPath,
            };
        }
    }

    public class GameServer
    {
        /// <summary>Handlers and room timers run one at a time under this lock.</summary>
        public readonly object Sync = new object();
        public readonly HandlerRegistry Handlers = new HandlerRegistry();
        public readonly PlayerStore Players = new PlayerStore();
        public ServerSettings Settings { get; private set; }
        public RoomTable Rooms { get; private set; }

        HttpListener http;
        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<Session> sessions = new List<Session>();

        public static TextWriter Log = Console.Out;

        /// <summary>Runs the action once after the delay, under the server's lock as handlers run.</summary>
        public void After(TimeSpan delay, Action action)
        {
            System.Threading.Tasks.Task.Delay(delay).ContinueWith(_ =>
            {
                lock (Sync)
                    action();
            });
        }

        public void Start(ServerSettings settings)
        {
            Settings = settings;
            Rooms = new RoomTable(settings.DataPath);
            Handlers.RegisterParts();

            http = new HttpListener();
            http.Prefixes.Add("http://" + settings.Ip + ":" + settings.HttpPort + "/");
            http.Start();
            new Thread(HttpLoop) { IsBackground = true, Name = "stand-in http" }.Start();

            foreach (RoomRow row in Rooms.Rows)
                foreach (RoomPort port in Enum.GetValues(typeof(RoomPort)))
                {
                    TcpListener listener = new TcpListener(IPAddress.Parse(settings.Ip), PortOf(row) + (int)port);
                    listener.Start();
                    listeners.Add(listener);
                    new Thread(() => AcceptLoop(listener, port, row)) { IsBackground = true, Name = "stand-in " + port }.Start();
                }
            Log.WriteLine("server: http " + settings.Ip + ":" + settings.HttpPort + ", room " + settings.RoomPort + "-" + (settings.RoomPort + 3 * Rooms.Rows.Count - 1)
                          + ", " + Rooms.Rows.Count + " rooms");
        }

        public void Stop()
        {
            http?.Close();
            foreach (TcpListener listener in listeners)
                listener.Stop();
            foreach (Session session in AllSessions())
                session.Close();
            Rooms?.StopAll();
        }

        public List<Session> AllSessions()
        {
            lock (sessions)
                return sessions.ToList();
        }

        public IEnumerable<Session> SessionsOf(Player player, RoomPort port)
        {
            return AllSessions().Where(s => s.Player == player && s.Port == port);
        }

        /// <summary>A room row's main port: each row of the room table is its own server, three ports a row from RoomPort.</summary>
        public int PortOf(RoomRow row)
        {
            return Settings.RoomPort + 3 * Rooms.Rows.IndexOf(row);
        }

        void AcceptLoop(TcpListener listener, RoomPort port, RoomRow row)
        {
            try
            {
                while (true)
                {
                    Session session = new Session(this, port, listener.AcceptSocket()) { Row = row };
                    lock (sessions)
                        sessions.Add(session);
                    new Thread(session.ReadLoop) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // Stopped.
            }
        }

        internal void Dispatch(SocketRequest req)
        {
            lock (Sync)
            {
                if (!Handlers.Run(req))
                    Log.WriteLine("server: no handler for " + req.Session.Port + " message 0x" + req.MsgType.ToString("X2"));
            }
        }

        internal void EndSession(Session session)
        {
            lock (sessions)
                sessions.Remove(session);
            lock (Sync)
            {
                Handlers.OnSessionClosed(session);
                session.Room?.Leave(session);
            }
        }

        void HttpLoop()
        {
            try
            {
                while (http.IsListening)
                {
                    HttpListenerContext context = http.GetContext();
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            Answer(context);
                        }
                        catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
                        {
                            // The client has gone: that one answer ends.
                        }
                    });
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Stopped.
            }
        }

        /// <summary>
        /// One lobby request: the hex the client sends (query "hex" or the POST body), signed by
        /// BY_HttpAesDecMd5, its LBMsgHeadDef naming the type; the answer is the reply's hex.
        /// </summary>
        void Answer(HttpListenerContext context)
        {
            string[] parts = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            if (parts.Length > 0 && (parts[0] == "conf" || parts[0] == "head" || parts[0] == "image" || parts[0] == "page"))
            {
                ServeFile(context, parts);
                return;
            }
            string hex = context.Request.QueryString["hex"];
            if (context.Request.HttpMethod == "POST")
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                    hex = reader.ReadToEnd();
            HttpDataPackDefault hexPack = new HttpDataPackDefault();
            byte[] body = BY_HttpAesDecMd5.CheckSign(hexPack.unPack(hex ?? string.Empty));
            byte[] reply;
            lock (Sync)
                reply = body == null ? null : Handle(new HttpRequest(this, body));
            context.Response.StatusCode = reply == null ? 400 : 200;
            byte[] text = Encoding.UTF8.GetBytes(reply == null ? "bad request" : hexPack.Pack(reply));
            context.Response.OutputStream.Write(text, 0, text.Length);
            context.Response.Close();
        }

        /// <summary>The folder of the files the http side serves (copied beside the program).</summary>
        public static string WwwPath { get { return Path.Combine(AppContext.BaseDirectory, "www"); } }

        /// <summary>A player's head picture address, at the server's http side.</summary>
        public string HeadUrl(Player p)
        {
            return "http://" + Settings.Ip + ":" + Settings.HttpPort + "/head/" + p.UserId + "/100";
        }

        /// <summary>
        /// A file of the download server: /conf/PATH from www/conf/PATH (a bundle folder's files.zz listing its
        /// bundles when the folder holds none), /head/USERID/SIZE the blank head picture of a known player,
        /// /image/NAME a blank picture (the daily match cards', the login gift's, the activities'), /page/NAME a web
        /// page from www/page/NAME (the lobby's forum, customer service and QQ tribe).
        /// </summary>
        void ServeFile(HttpListenerContext context, string[] parts)
        {
            byte[] body = null;
            string type = "application/octet-stream";
            int userId;
            if (parts[0] == "head" && parts.Length == 3 && int.TryParse(parts[1], out userId) && Players.ById(userId) != null
                || parts[0] == "image" && parts.Length == 2)
            {
                body = File.ReadAllBytes(Path.Combine(WwwPath, "head.png"));
                type = "image/png";
            }
            else if ((parts[0] == "conf" || parts[0] == "page") && !parts.Contains("..") && !parts.Contains("."))
            {
                string file = Path.Combine(WwwPath, Path.Combine(parts));
                if (parts[0] == "page")
                    type = "text/html; charset=utf-8";
                if (File.Exists(file))
                    body = File.ReadAllBytes(file);
                else if (Path.GetFileName(file) == "files.zz" && Directory.Exists(Path.GetDirectoryName(file)))
                    body = BundleList(Path.GetDirectoryName(file));
            }
            Log.WriteLine("server: http file /" + string.Join("/", parts) + (body == null ? " not found" : " " + body.Length + " bytes"));
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.ContentType = type;
            if (body != null)
                context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// files.zz of a bundle folder, as BundleResDownload reads it: a zip holding files.txt, a line a bundle
        /// ("name:md5:size", name without .zz) between &lt;files&gt; and &lt;/files&gt;, then the lines of the
        /// folder's deps.txt ("bundle:dep1,dep2").
        /// </summary>
        static byte[] BundleList(string dir)
        {
            StringBuilder text = new StringBuilder("<files>\n");
            foreach (string bundle in Directory.GetFiles(dir, "*.zz").OrderBy(f => f, StringComparer.Ordinal))
            {
                byte[] data = File.ReadAllBytes(bundle);
                text.Append(Path.GetFileNameWithoutExtension(bundle) + ":" + Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant() + ":" + data.Length + "\n");
            }
            text.Append("</files>\n");
            string deps = Path.Combine(dir, "deps.txt");
            if (File.Exists(deps))
                text.Append(File.ReadAllText(deps));
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (StreamWriter w = new StreamWriter(zip.CreateEntry("files.txt").Open()))
                w.Write(text.ToString());
            return ms.ToArray();
        }

        byte[] Handle(HttpRequest req)
        {
            if (!Handlers.Run(req))
            {
                Log.WriteLine("server: no handler for http message 0x" + req.MsgType.ToString("X2"));
                req.Error(98, "unknown request " + req.MsgType);
            }
            return req.ReplyBytes ?? new byte[0];
        }
    }
}
