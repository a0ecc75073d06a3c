using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BuYu.Server;
using Happy_BuYu.Game;
using UnityEngine;

namespace BuYu.Tests
{
    /// <summary>
    /// The Player (the game from its first scene) in its own process and user folder: typed commands in,
    /// the game's log and `tree` out. The helpers play the log in as a person does.
    /// </summary>
    internal sealed class PlayerRun : IDisposable
    {
        internal const string LoginPanel = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_Login";
        internal const string Alert = "MyRoot/UI_Root/Camera_UI_Top/CenterAnchor/BY_AlertPanel";
        internal const string TopBar = "MyRoot/UI_Root/Camera_UI_Bg/TopAnchor/UI_Lb_Top";
        internal const string BottomBar = "MyRoot/UI_Root/Camera_UI_Bg/BottomAnchor/UI_Lb_Bottom";
        internal const string ModeSelect = "MyRoot/UI_Root/Camera_UI_Bg/CenterAnchor/UI_ModeSelect";
        internal const string Notice = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_LoginNotice";

        const string End = "__end__";
        readonly Process process;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly List<string> log = new List<string>();

        /// <summary>
        /// A new user folder (XDG_DATA_HOME) for the Player, its device settings (the SD card's
        /// config.txt) offering the guest log in. The Player's own folder is HOME/BuYu.
        /// </summary>
        internal static string NewHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "BuYuPlayer_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "BuYu", "jalbero_dev"));
            File.WriteAllText(Path.Combine(home, "BuYu", "jalbero_dev", "config.txt"), "isRelease_MSDK=0\nuseGuest=1\n");
            return home;
        }

        /// <summary>Removes a user folder made by NewHome, leaving it when it is still in use.</summary>
        internal static void DeleteHome(string home)
        {
            try
            {
                Directory.Delete(home, true);
            }
            catch (IOException)
            {
            }
        }

        internal PlayerRun(string home)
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

        /// <summary>The last lines the game printed (for assertion messages).</summary>
        internal string Log { get { lock (log) return string.Join("\n", log.Skip(Math.Max(0, log.Count - 80))); } }

        /// <summary>Whether any line the game printed so far contains the text.</summary>
        internal bool Logged(string text)
        {
            Read(new List<string>());
            lock (log)
                return log.Any(l => l.Contains(text));
        }

        /// <summary>Reads what the Player printed up to the end of the commands sent so far.</summary>
        void Read(List<string> into)
        {
            process.StandardInput.WriteLine("tree " + End);
            string line;
            while (lines.TryTake(out line, 30000) && line != "no object " + End)
            {
                lock (log)
                    log.Add(line);
                into.Add(line);
            }
        }

        /// <summary>The lines `tree PATH` prints, or null when the object is missing or inactive.</summary>
        internal List<string> Tree(string path)
        {
            process.StandardInput.WriteLine("tree " + path);
            List<string> tree = new List<string>();
            Read(tree);
            // The answer starts with the object's own line (its name, then a label's text); the
            // other lines are the game's log.
            string name = path.Substring(path.LastIndexOf('/') + 1);
            int at = tree.FindIndex(l => l == name || l.StartsWith(name + "  \""));
            return at < 0 ? null : tree.Skip(at).ToList();
        }

        /// <summary>The text of the label at PATH, or null.</summary>
        internal string Label(string path)
        {
            List<string> tree = Tree(path);
            if (tree == null || !tree[0].Contains("\""))
                return null;
            string first = tree[0];
            return first.Substring(first.IndexOf('"') + 1).TrimEnd('"');
        }

        /// <summary>One raw Player command (e.g. `mouse 849 321 down`), then a fifth of a second.</summary>
        internal void Command(string line)
        {
            process.StandardInput.WriteLine(line);
            Wait(0.2f);
        }

        /// <summary>Runs the game that many seconds and returns once the Player has run them.</summary>
        internal void Wait(float seconds)
        {
            process.StandardInput.WriteLine("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Read(new List<string>());
        }

        internal void Click(string path)
        {
            Command("click " + path);
        }

        internal void Type(string path, string text)
        {
            Command("type " + path + " " + text);
        }

        /// <summary>Runs the game half a second at a time until the condition holds (at most 40 s).</summary>
        internal bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 80; i++)
            {
                if (condition())
                    return true;
                Wait(0.5f);
            }
            return condition();
        }

        /// <summary>Clicks the object until the condition holds, as a person taps again when a tap is dropped
        /// (panels drop taps while they load); at most as long as Until.</summary>
        internal bool ClickUntil(string path, Func<bool> done)
        {
            return Until(() =>
            {
                if (!done())
                    Click(path);
                return done();
            });
        }

        /// <summary>From the start to the login panel ready to log in (its account buttons show once the
        /// version check is through), answering the first-run question (played fishing games before:
        /// yes) if the game asks it.</summary>
        internal bool ReachLoginPanel()
        {
            return Until(() =>
            {
                if (Tree(Alert + "/alert_confirm_btn") != null)
                    Click(Alert + "/alert_confirm_btn");
                return Tree(LoginPanel + "/btn_QQ") != null;
            });
        }

        /// <summary>Logs in as a guest and waits for the lobby's top bar to show the player.</summary>
        internal bool GuestLogIn()
        {
            if (!ReachLoginPanel())
                return false;
            Click(LoginPanel + "/youkeBtn");
            Click(Alert + "/alert_confirm_btn");
            return InLobby("Guest");
        }

        /// <summary>Logs in with the QQ account of the sign-in stand-in and waits for the lobby.</summary>
        internal bool QQLogIn()
        {
            if (!ReachLoginPanel())
                return false;
            Click(LoginPanel + "/btn_QQ");
            return InLobby("Player");
        }

        /// <summary>The lobby is up: the top bar shows the player's name (the stand-in names guests
        /// "Guest" + id, accounts "Player" + id) and the mode select is shown.</summary>
        bool InLobby(string namePrefix)
        {
            return Until(() => (Label(TopBar + "/tm_RoleHead/lab_Name") ?? "").StartsWith(namePrefix) && Tree(ModeSelect) != null);
        }

        /// <summary>Waits for the notice (UI 148) that starts the lobby's opening panels for a player who has
        /// played before, and closes it (the log in's gifts follow it).</summary>
        internal bool CloseNotice()
        {
            if (!Until(() => Tree(Notice + "/btn_close") != null))
                return false;
            Click(Notice + "/btn_close");
            return Until(() => Tree(Notice) == null);
        }

        /// <summary>The logged-in player's id, from the top bar's name.</summary>
        internal int UserId()
        {
            string name = Label(TopBar + "/tm_RoleHead/lab_Name");
            return int.Parse(new string(name.Where(char.IsDigit).ToArray()));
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

    /// <summary>
    /// Shooting in a fishing room as a person aims: where the stand-in's fish are on the Player's screen
    /// (the room's main camera, BY_BackGroundContain: at (0, -97.3, -30), looking along +z, field of view 25).
    /// </summary>
    internal static class RoomAim
    {
        /// <summary>The room where the player sits (its fish child port session), or null.</summary>
        internal static Room RoomOf(GameServer server, BuYu.Server.Player player)
        {
            return server.AllSessions().FirstOrDefault(s => s.Player == player && s.Port == RoomPort.Child && s.Room != null)?.Room;
        }

        /// <summary>Where a world point of the fish layer is on the 1280x720 screen.</summary>
        internal static Vector2 OnScreen(Vector3 world)
        {
            double half = (world.z + 30) * Math.Tan(12.5 * Math.PI / 180);
            return new Vector2((float)(640 + 640 * world.x / (half * 1280 / 720)), (float)(360 + 360 * (world.y + 97.3) / half));
        }

        /// <summary>Where a live fish will be after the seconds: its track point at its age in 50 ms frames.</summary>
        internal static Vector3 FishAt(LiveFish fish, double seconds)
        {
            BY_FishTrack track = GameRuleTests.Track(GameServerPart.TrackOf(fish));
            int frame = (int)(((DateTime.UtcNow - fish.Born).TotalSeconds + seconds) * 20);
            return GameRuleTests.PointAt(track, Math.Min(frame, track.GetTrackPointSize() - 1));
        }

        /// <summary>A live fish of the player's room (of that type, or any) swimming a track well inside the screen, or null.</summary>
        internal static LiveFish InView(GameServer server, BuYu.Server.Player player, int fishType = -1)
        {
            lock (server.Sync)
                return RoomOf(server, player)?.Fish.Values.FirstOrDefault(f => (fishType < 0 || f.FishType == fishType)
                    && !GameServerPart.FormationPlaces.ContainsKey(f.FishType) && Math.Abs(FishAt(f, 0).x) < 7);
        }

        /// <summary>Where to shoot at a fish: where it will be when the shot arrives (from seat 0's gun at the
        /// bottom, about 930 px a second).</summary>
        internal static Vector2 Ahead(LiveFish target)
        {
            Vector2 aim = OnScreen(FishAt(target, 0));
            for (int i = 0; i < 2; i++)
                aim = OnScreen(FishAt(target, Vector2.Distance(aim, new Vector2(446, 31)) / 930 + 0.3));
            return aim;
        }

        /// <summary>A click (mouse down, a fifth of a second, up) at a screen point.</summary>
        internal static void ClickAt(PlayerRun p, Vector2 at)
        {
            p.Command("mouse " + (int)at.x + " " + (int)at.y + " down");
            p.Command("mouse " + (int)at.x + " " + (int)at.y + " up");
        }
    }
}
