// Stand-in for the game's servers: the task part's answers (the daily, weekly and growth tasks and their progress,
// collecting a task's award, the daily activity chests, the newcomer tasks, the novice activity) through the handler
// registry (see HandlerRegistry.cs). Each player's task state lives in memory (TaskStore.Of); the tasks come from the
// client's own table Assets/Games_Resource/BY/Common/config/task.xml. Progress counts what the server sees: the
// shots fired in a room (TaskRoomServerPart), the guns forged (GoodsServerPart), the capsule machine's draws
// (GoodsNiudanServerPart), the quick matches finished and won (MatchRoomServerPart), the log ins, the player's level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PokerCommon.Model.Msg;
using Utilities;

namespace BuYu.Server
{
    /// <summary>One task of task.xml: kind 1 daily, 2 weekly, 3 growth, 4 novice activity; a target and an award per stage.</summary>
    public class TaskRow
    {
        public int Num;
        public int Kind;
        public int Type;
        public int[] Targets;
        /// <summary>Per stage, the [id, count] pairs it gives.</summary>
        public int[][][] Awards;

        static List<TaskRow> rows;

        public static List<TaskRow> All(GameServer server)
        {
            if (rows != null)
                return rows;
            ConfFileReader conf = new ConfFileReader();
            conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "task.xml")));
            List<TaskRow> list = new List<TaskRow>();
            foreach (List<string> f in TaskStore.Rows(conf, "daytaskdata", ""))
                list.Add(new TaskRow { Num = int.Parse(f[0]), Kind = 1, Type = Ints(f[1], ',')[0], Targets = new[] { Ints(f[1], ',').Last() }, Awards = new[] { new[] { new[] { 7, int.Parse(f[4]) } } } });
            foreach (List<string> f in TaskStore.Rows(conf, "weektaskdata", ""))
                list.Add(new TaskRow { Num = int.Parse(f[0]), Kind = 2, Type = Ints(f[1], ',')[0], Targets = new[] { Ints(f[1], ',').Last() }, Awards = new[] { new[] { Ints(f[4], ',') } } });
            foreach (List<string> f in TaskStore.Rows(conf, "growtaskdata", ""))
            {
                int[] award = Ints(f[4], ',');
                list.Add(new TaskRow
                {
                    Num = int.Parse(f[0]), Kind = 3, Type = Ints(f[1], '|')[0], Targets = Ints(f[1], '|').Skip(1).ToArray(),
                    Awards = award.Skip(1).Select(n => new[] { new[] { award[0], n } }).ToArray(),
                });
            }
            foreach (List<string> f in TaskStore.Rows(conf, "serviceactivity", "index_"))
                list.Add(new TaskRow
                {
                    Num = int.Parse(f[0]), Kind = 4, Type = Ints(f[1], '|')[0], Targets = Ints(f[1], '|').Skip(1).ToArray(),
                    Awards = f[4].Split('-').Select(s => s.Split('|').Select(a => Ints(a, ',')).ToArray()).ToArray(),
                });
            return rows = list;
        }

        static int[] Ints(string s, char separator)
        {
            return s.Split(separator).Select(int.Parse).ToArray();
        }
    }

    /// <summary>One player's tasks: what was counted today, this week and in total, and what was collected.</summary>
    public class TaskStore
    {
        static readonly Dictionary<Player, TaskStore> all = new Dictionary<Player, TaskStore>();

        public readonly Player Player;
        readonly List<TaskRow> rows;
        readonly Dictionary<int, int> today = new Dictionary<int, int>(), thisWeek = new Dictionary<int, int>(), total = new Dictionary<int, int>();
        DateTime day = DateTime.Today;
        /// <summary>The daily and weekly tasks collected, and each growth or novice task's stages collected.</summary>
        public readonly HashSet<int> Collected = new HashSet<int>();
        public readonly Dictionary<int, int> Stages = new Dictionary<int, int>();
        public int DayActive, WeekActive;
        public readonly HashSet<int> Chests = new HashSet<int>();
        public int NewTaskMax;
        /// <summary>The custom activity tiers collected: (activity id, tier).</summary>
        public readonly HashSet<(int, int)> ActivityTaken = new HashSet<(int, int)>();
        /// <summary>The gold won fishing less the shots' cost (GameServerPart): the profit rank.</summary>
        public long Profit;

        // The log in record (TaskGiftServerPart).
        public DateTime Registered = DateTime.Today;
        public DateTime LastLoginDay;
        public int LoginDays, ContinuousDays;
        public readonly HashSet<int> ContinueTaken = new HashSet<int>();

        TaskStore(GameServer server, Player player)
        {
            Player = player;
            rows = TaskRow.All(server);
        }

        public static TaskStore Of(GameServer server, Player player)
        {
            lock (all)
            {
                if (!all.TryGetValue(player, out TaskStore store))
                    all[player] = store = new TaskStore(server, player);
                store.Roll();
                return store;
            }
        }

        /// <summary>A new day clears the daily counts, collected daily tasks and chests; a new week (from Monday) the weekly ones.</summary>
        void Roll()
        {
            if (day == DateTime.Today)
                return;
            if (Monday(day) != Monday(DateTime.Today))
            {
                thisWeek.Clear();
                WeekActive = 0;
                Collected.RemoveWhere(n => Row(n)?.Kind == 2);
            }
            today.Clear();
            DayActive = 0;
            Chests.Clear();
            Collected.RemoveWhere(n => Row(n)?.Kind == 1);
            day = DateTime.Today;
        }

        static DateTime Monday(DateTime d)
        {
            return d.AddDays(-(((int)d.DayOfWeek + 6) % 7));
        }

        TaskRow Row(int num)
        {
            return rows.FirstOrDefault(r => r.Num == num);
        }

        /// <summary>The server saw `times` events of a task type (Task.T_*).</summary>
        public void Count(int type, int times)
        {
            foreach (Dictionary<int, int> counts in new[] { today, thisWeek, total })
                counts[type] = (counts.TryGetValue(type, out int n) ? n : 0) + times;
        }

        /// <summary>How many events of a task type the server saw in all.</summary>
        public int Total(int type)
        {
            return total.TryGetValue(type, out int n) ? n : 0;
        }

        /// <summary>The stage a growth or novice task is at (1 first), or its last when all are collected.</summary>
        public int Stage(TaskRow row)
        {
            return Math.Min((Stages.TryGetValue(row.Num, out int s) ? s : 0) + 1, row.Targets.Length);
        }

        public int Progress(TaskRow row)
        {
            Dictionary<int, int> counts = row.Kind == 1 ? today : row.Kind == 2 ? thisWeek : total;
            switch (row.Type)
            {
                case 28: return 1;                          // 成功登陆游戏: today's log in
                case 40: return LoginDays;                  // 累积登录
                case 15: case 42: return Player.Level;      // 等级
                default: return counts.TryGetValue(row.Type, out int n) ? n : 0;
            }
        }

        public bool Done(TaskRow row)
        {
            return row.Kind <= 2 ? Collected.Contains(row.Num) : Stages.TryGetValue(row.Num, out int s) && s >= row.Targets.Length;
        }

        public bool CanCollect(TaskRow row)
        {
            return !Done(row) && Progress(row) >= row.Targets[row.Kind <= 2 ? 0 : Stage(row) - 1];
        }

        /// <summary>How many tasks (daily, weekly, growth) and chests can be collected now: the lobby's task red point.</summary>
        public int CollectCount(GameServer server)
        {
            return rows.Count(r => r.Kind <= 3 && CanCollect(r)) + Chest.All(server).Count(c => !Chests.Contains(c.Num) && DayActive >= c.Need);
        }

        public static string ConfigFile(GameServer server, string file)
        {
            return Path.Combine(server.Settings.DataPath, "Games_Resource", "BY", "Common", "config", file);
        }

        /// <summary>A table section's rows (tab separated), keys prefix1 .. prefix100; missing keys are skipped.</summary>
        public static IEnumerable<List<string>> Rows(ConfFileReader conf, string section, string prefix)
        {
            for (int i = 1; i <= 100; i++)
            {
                string row = conf.GetString(section, prefix + i, string.Empty);
                if (!string.IsNullOrEmpty(row))
                    yield return row.Split('\t').ToList();
            }
        }
    }

    /// <summary>A daily activity chest of task.xml's [dayactive]: the activity it needs and its award text.</summary>
    public class Chest
    {
        public int Num;
        public int Need;
        public string Award;

        static List<Chest> chests;

        public static List<Chest> All(GameServer server)
        {
            if (chests == null)
            {
                ConfFileReader conf = new ConfFileReader();
                conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "task.xml")));
                chests = TaskStore.Rows(conf, "dayactive", "index_").Select(f => new Chest { Num = int.Parse(f[0]), Need = int.Parse(f[1]), Award = f[2] }).ToList();
            }
            return chests;
        }
    }

    class TaskServerPart : IServerPart
    {
        // Lobby http request types (UI_DayTask, UI_NewTask).
        const int GAIN_TASK_AWARD = 87, TASK_PROGRESS = 88, NEW_TASK_AWARD = 98, ACTIVE_AWARD = 272;
        /// <summary>BY_LBGlobalParam.BaseErrorCode.COMMON_ERROR.</summary>
        const int CommonError = 98;

        public void Register(HandlerRegistry r)
        {
            r.Http(TASK_PROGRESS, Handler(Progress));
            r.Http(GAIN_TASK_AWARD, Handler(Collect));
            r.Http(ACTIVE_AWARD, Handler(OpenChest));
            r.Http(NEW_TASK_AWARD, Handler(NewTask));
        }

        /// <summary>A lobby request of a logged-in player, with that player's tasks; others get the token error.</summary>
        internal static Action<HttpRequest> Handler(Action<HttpRequest, TaskStore> handler)
        {
            return GoodsStore.Handler((req, goods) => handler(req, TaskStore.Of(req.Server, req.Player)));
        }

        /// <summary>
        /// 88: as UI_DayTask.HandleInfoRes_taskProgress reads it: a result, the daily tasks' progress and the daily
        /// tasks collected (byte ids), the weekly ones (int ids), the growth tasks' progress and stages collected, the
        /// day's and week's activity and the chests opened, then the novice activity's progress and stages.
        /// </summary>
        static void Progress(HttpRequest req, TaskStore t)
        {
            List<TaskRow> rows = TaskRow.All(req.Server);
            Reply w = new Reply();
            w.Int(0);
            foreach (int kind in new[] { 1, 2, 3 })
            {
                List<TaskRow> ofKind = rows.Where(x => x.Kind == kind).ToList();
                w.Int(ofKind.Count);
                ofKind.ForEach(x => w.Int(x.Num).Int(t.Progress(x)));
                if (kind == 1)
                    w.Collected(ofKind.Where(t.Done), x => w.Byte(x.Num));
                else if (kind == 2)
                    w.Collected(ofKind.Where(t.Done), x => w.Int(x.Num));
                else
                    w.Stages(t, ofKind);
            }
            w.Int(t.DayActive).Int(t.WeekActive);
            w.Collected(Chest.All(req.Server).Where(c => t.Chests.Contains(c.Num)), c => w.Int(c.Num));
            List<TaskRow> novice = rows.Where(x => x.Kind == 4).ToList();
            w.Int(novice.Count);
            novice.ForEach(x => w.Int(x.Num).Int(t.Progress(x)));
            w.Stages(t, novice);
            req.Reply(w.Bytes());
        }

        /// <summary>
        /// 87: collects a finished task's award (a daily task's activity points, a growth or novice task's stage). One it
        /// cannot pay (not finished, or its last stage taken) is refused (COMMON_ERROR), as the client pays on any reply.
        /// </summary>
        static void Collect(HttpRequest req, TaskStore t)
        {
            int num = req.ReadInts<LBMsgHeadDef>(1)[0];
            TaskRow row = TaskRow.All(req.Server).FirstOrDefault(x => x.Num == num);
            if (row == null || !t.CanCollect(row))
            {
                req.Error(CommonError, "不能领取");
                return;
            }
            int[][] award = row.Awards[row.Kind <= 2 ? 0 : t.Stage(row) - 1];
            if (row.Kind <= 2)
                t.Collected.Add(num);
            else
                t.Stages[num] = t.Stage(row);
            foreach (int[] a in award)
            {
                if (a[0] == 7)
                {
                    t.DayActive += a[1];
                    t.WeekActive += a[1];
                }
                else
                    GoodsStore.Of(t.Player).Add(a[0], a[1]);
            }
            req.Reply(0);
        }

        /// <summary>272: opens a daily activity chest the day's activity reaches: the result, then its award "id,count|..." (128 bytes).</summary>
        static void OpenChest(HttpRequest req, TaskStore t)
        {
            int num = req.ReadInts<LBMsgHeadDef>(1)[0];
            Chest chest = Chest.All(req.Server).FirstOrDefault(c => c.Num == num);
            bool ok = chest != null && !t.Chests.Contains(num) && t.DayActive >= chest.Need;
            if (ok)
            {
                t.Chests.Add(num);
                GoodsStore.Of(t.Player).Add(chest.Award.Split('|').Select(a => a.Split(',').Select(int.Parse).ToArray()).ToArray());
            }
            req.Reply(new Reply().Int(ok ? 0 : 1).Text(ok ? chest.Award : string.Empty, 128).Bytes());
        }

        /// <summary>
        /// 98: the newcomer tasks up to endNum are finished: their awards (task.xml's newbietaskdata) are given once. A claim
        /// that gives nothing (endNum not past the tasks given) is refused (COMMON_ERROR), as the client adds a claim's awards on a reply.
        /// </summary>
        static void NewTask(HttpRequest req, TaskStore t)
        {
            int endNum = req.ReadInts<LBMsgHeadDef>(1)[0];
            if (endNum <= t.NewTaskMax)
            {
                req.Error(CommonError, "已领取");
                return;
            }
            ConfFileReader conf = new ConfFileReader();
            conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(req.Server, "task.xml")));
            foreach (List<string> f in TaskStore.Rows(conf, "newbietaskdata", ""))
            {
                int num = int.Parse(f[0]);
                int[] award = f[4].Split(',').Select(int.Parse).ToArray();
                if (num > t.NewTaskMax && num <= endNum && award[0] >= 0)
                    GoodsStore.Of(t.Player).Add(award[0], award[1]);
            }
            t.NewTaskMax = Math.Max(t.NewTaskMax, endNum);
            req.Reply(0);
        }
    }

    /// <summary>A reply written field by field, little-endian, as the client's DataInputStream reads it.</summary>
    public class Reply
    {
        readonly List<byte> bytes = new List<byte>();

        public Reply Int(int v)
        {
            bytes.AddRange(BitConverter.GetBytes(v));
            return this;
        }

        public Reply Long(long v)
        {
            bytes.AddRange(BitConverter.GetBytes(v));
            return this;
        }

        public Reply Byte(int v)
        {
            bytes.Add((byte)v);
            return this;
        }

        /// <summary>UTF-8 in a fixed length, zero padded.</summary>
        public Reply Text(string s, int length)
        {
            byte[] text = new byte[length];
            byte[] utf8 = Encoding.UTF8.GetBytes(s ?? string.Empty);
            Array.Copy(utf8, text, Math.Min(utf8.Length, length));
            bytes.AddRange(text);
            return this;
        }

        /// <summary>A byte count, then each item.</summary>
        internal void Collected<T>(IEnumerable<T> items, Action<T> write)
        {
            List<T> list = items.ToList();
            Byte(list.Count);
            list.ForEach(write);
        }

        /// <summary>A byte count, then (num, last stage collected) of each task with a stage collected.</summary>
        internal void Stages(TaskStore t, List<TaskRow> rows)
        {
            Collected(rows.Where(x => t.Stages.ContainsKey(x.Num)), x => Int(x.Num).Int(t.Stages[x.Num]));
        }

        public byte[] Bytes()
        {
            return bytes.ToArray();
        }
    }
}
