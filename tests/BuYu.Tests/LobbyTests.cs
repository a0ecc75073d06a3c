using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using BuYu.Server;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>
    /// The start, the log in and the lobby (issue 5), played as a person plays them: each test runs the
    /// Player (the game from its first scene, in its own process and user folder), types its commands
    /// and reads its `tree`, against the server stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class LobbyTests : IDisposable
    {
        const string LoginPanel = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_Login";
        const string Alert = "MyRoot/UI_Root/Camera_UI_Top/CenterAnchor/BY_AlertPanel";
        const string TopBar = "MyRoot/UI_Root/Camera_UI_Bg/TopAnchor/UI_Lb_Top";
        const string ModeSelect = "MyRoot/UI_Root/Camera_UI_Bg/CenterAnchor/UI_ModeSelect";
        const string BottomBar = "MyRoot/UI_Root/Camera_UI_Bg/BottomAnchor/UI_Lb_Bottom";
        const string Settings = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_Bottom_Settings";

        readonly GameServer server;
        readonly string home = Path.Combine(Path.GetTempPath(), "BuYuLobby_" + Guid.NewGuid().ToString("N"));

        public LobbyTests(StandInFixture fixture)
        {
            server = fixture.Server;
            // The device's debug settings (the SD card's config.txt) offer the guest log in.
            Directory.CreateDirectory(Path.Combine(home, "BuYu", "jalbero_dev"));
            File.WriteAllText(Path.Combine(home, "BuYu", "jalbero_dev", "config.txt"), "isRelease_MSDK=0\nuseGuest=1\n");
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(home, true);
            }
            catch (IOException)
            {
            }
        }

        string PrefsFile { get { return Path.Combine(home, "BuYu", "PlayerPrefs.json"); } }

        Dictionary<string, JsonElement> Prefs()
        {
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(PrefsFile));
        }

        [Fact]
        public void StartReachesLoginPanel()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                Assert.NotNull(p.Tree(LoginPanel + "/youkeBtn"));
                Assert.NotNull(p.Tree(LoginPanel + "/btn_QQ"));
            }
        }

        [Fact]
        public void GuestLogInReachesLobbyWithTheStandInsGold()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                string name = p.Label(TopBar + "/lab_Name");
                BuYu.Server.Player player = server.Players.ById(int.Parse(name.Substring("Guest".Length)));
                Assert.NotNull(player);
                Assert.Equal(player.Money.ToString(), p.Label(TopBar + "/lab_Gold"));
                Assert.Equal(player.Diamond.ToString(), p.Label(TopBar + "/lab_Diamond"));
            }
        }

        [Fact]
        public void RefusedLogInShowsAlertAndCountsFailure()
        {
            // A guest id the stand-in never gave out: the log in is refused.
            File.WriteAllText(PrefsFile, "{\"GuestId\":999999999,\"NewPlayerTeach\":1}");
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.ReachLoginPanel(), p.Log);
                p.Click(LoginPanel + "/youkeBtn");
                p.Click(Alert + "/alert_confirm_btn");
                Assert.True(p.Until(() => (p.Label(Alert + "/messageContent") ?? "").Contains("错误码=1")), p.Log);
                Assert.NotNull(p.Tree(LoginPanel + "/youkeBtn"));
            }
            Assert.Equal(1, Prefs()["LoginJalberoFailCount"].GetInt32());
        }

        [Fact]
        public void SettingsSwitchMusicOffAndItStaysOffAfterRestart()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(BottomBar + "/btn_Up");
                Assert.True(p.Until(() => p.Tree(Settings + "/btn_Music_On") != null), p.Log);
                p.Click(Settings + "/btn_Music_On");
                Assert.NotNull(p.Tree(Settings + "/btn_Music_Off"));
            }
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                p.Click(BottomBar + "/btn_Up");
                Assert.True(p.Until(() => p.Tree(Settings + "/btn_Music_Off") != null), p.Log);
                Assert.Null(p.Tree(Settings + "/btn_Music_On"));
            }
        }

        [Fact]
        public void ChoosingARoomSendsTheEnterRequest()
        {
            ConcurrentBag<int> entered = new ConcurrentBag<int>();
            server.Handlers.Http(0x05, req =>
            {
                if (req.Player != null)
                    entered.Add(req.Player.UserId);
            });
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                int userId = int.Parse(p.Label(TopBar + "/lab_Name").Substring("Guest".Length));
                p.Click(ModeSelect + "/btn_Mode1");
                Assert.True(p.Until(() => p.Tree("God/LbIsland/island_1") != null), p.Log);
                p.Click("God/LbIsland/island_1");
                Assert.True(p.Until(() => entered.Contains(userId)), p.Log);
            }
        }

        /// <summary>The Player in its own process: commands in, the game's log and `tree` out.</summary>
        sealed class PlayerRun : IDisposable
        {
            const string End = "__end__";
            readonly Process process;
            readonly BlockingCollection<string> lines = new BlockingCollection<string>();
            readonly List<string> log = new List<string>();

            public PlayerRun(string home)
            {
                ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                };
                info.Environment["XDG_DATA_HOME"] = home;
                process = Process.Start(info);
                process.OutputDataReceived += (s, e) =>
                {
                    if (e.Data != null)
                        lines.Add(e.Data);
                };
                process.BeginOutputReadLine();
            }

            public string Log { get { lock (log) return string.Join("\n", log.Skip(Math.Max(0, log.Count - 80))); } }

            /// <summary>The lines `tree PATH` prints, or null when the object is missing or inactive.</summary>
            public List<string> Tree(string path)
            {
                process.StandardInput.WriteLine("tree " + path);
                process.StandardInput.WriteLine("tree " + End);
                List<string> tree = new List<string>();
                string line;
                while (lines.TryTake(out line, 30000) && line != "no object " + End)
                {
                    lock (log)
                        log.Add(line);
                    tree.Add(line);
                }
                // The answer starts with the object's own line (its name, then a label's text); the
                // other lines are the game's log.
                string name = path.Substring(path.LastIndexOf('/') + 1);
                int at = tree.FindIndex(l => l == name || l.StartsWith(name + "  \""));
                return at < 0 ? null : tree.Skip(at).ToList();
            }

            /// <summary>The text of the label at PATH, or null.</summary>
            public string Label(string path)
            {
                List<string> tree = Tree(path);
                if (tree == null || !tree[0].Contains("\""))
                    return null;
                string first = tree[0];
                return first.Substring(first.IndexOf('"') + 1).TrimEnd('"');
            }

            public void Click(string path)
            {
                process.StandardInput.WriteLine("click " + path);
                process.StandardInput.WriteLine("wait 0.2");
            }

            /// <summary>Runs the game half a second at a time until the condition holds (at most 40 s).</summary>
            public bool Until(Func<bool> condition)
            {
                for (int i = 0; i < 80; i++)
                {
                    if (condition())
                        return true;
                    process.StandardInput.WriteLine("wait 0.5");
                }
                return condition();
            }

            /// <summary>From the start to the login panel's guest button, answering the first-run
            /// question (played fishing games before: yes) if the game asks it.</summary>
            public bool ReachLoginPanel()
            {
                return Until(() =>
                {
                    if (Tree(Alert + "/alert_confirm_btn") != null)
                        Click(Alert + "/alert_confirm_btn");
                    return Tree(LoginPanel + "/youkeBtn") != null;
                });
            }

            /// <summary>Logs in as a guest and waits for the lobby's top bar to show the player.</summary>
            public bool GuestLogIn()
            {
                if (!ReachLoginPanel())
                    return false;
                Click(LoginPanel + "/youkeBtn");
                Click(Alert + "/alert_confirm_btn");
                return Until(() => (Label(TopBar + "/lab_Name") ?? "").StartsWith("Guest") && Tree(ModeSelect) != null);
            }

            public void Dispose()
            {
                try
                {
                    process.StandardInput.WriteLine("quit");
                    if (!process.WaitForExit(10000))
                        process.Kill(true);
                }
                catch (InvalidOperationException)
                {
                }
                process.Dispose();
            }
        }
    }
}
