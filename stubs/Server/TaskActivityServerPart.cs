// Stand-in for the game's servers: the custom activities (the task part, see TaskServerPart.cs). The activities are
// the rows of Assets/Games_Resource/BY/Common/config/customActivityList.xml; 208 sends them with each player's progress
// and the tiers collected, 209 collects a tier (a progress tier reached, or a prop exchange the player's props pay),
// 213 the exchange records (none kept), 226 the WeChat red packet's share link.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PokerCommon.Model.Msg;
using Utilities;

namespace BuYu.Server
{
    class TaskActivityServerPart : IServerPart
    {
        const int ACTIVITY_INFO = 208, ACTIVITY_AWARD = 209, EXCHANGE_RECORD = 213, RED_PACKET_URL = 226;
        const int ACCUMULATIVE_LOGIN = 2, LEVEL_REACH = 53, PROP_EXCHANGE = 17;
        /// <summary>The key of this activity list: a client that has it gets the progress only.</summary>
        const string Key = "standin-1";

        class Activity
        {
            public int Id, Type, GoNum;
            public string Name, Note;
            public string[] Tiers;
        }

        static List<Activity> activities;

        static List<Activity> All(GameServer server)
        {
            if (activities == null)
            {
                ConfFileReader conf = new ConfFileReader();
                conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "customActivityList.xml")));
                activities = TaskStore.Rows(conf, "info", "index_").Select(f => new Activity
                {
                    Id = int.Parse(f[0]), Name = f[1], Type = int.Parse(f[2]), Note = f[3],
                    Tiers = f[4].Split("##"), GoNum = int.Parse(f[5]),
                }).ToList();
            }
            return activities;
        }

        public void Register(HandlerRegistry r)
        {
            r.Http(ACTIVITY_INFO, TaskServerPart.Handler(Info));
            r.Http(ACTIVITY_AWARD, TaskServerPart.Handler(Collect));
            r.Http(EXCHANGE_RECORD, TaskServerPart.Handler((req, t) => req.Reply(0, 0)));
            r.Http(RED_PACKET_URL, TaskServerPart.Handler((req, t) =>
                req.Reply(new Reply().Int(0).Text("http://127.0.0.1/redpacket?user=" + t.Player.UserId, 256).Bytes())));
        }

        /// <summary>A progress tier's goal (the count before '#'), or -1 for an exchange tier.</summary>
        static int Goal(Activity a, int tier)
        {
            return a.Type == ACCUMULATIVE_LOGIN || a.Type == LEVEL_REACH ? int.Parse(a.Tiers[tier].Split('#')[0]) : -1;
        }

        static int Progress(Activity a, TaskStore t)
        {
            return a.Type == ACCUMULATIVE_LOGIN ? t.LoginDays : a.Type == LEVEL_REACH ? t.Player.Level : 0;
        }

        static bool Taken(TaskStore t, Activity a, int tier)
        {
            return t.ActivityTaken.Contains((a.Id, tier));
        }

        /// <summary>How many progress tiers can be collected now: the lobby's activity red point.</summary>
        public static int CollectCount(GameServer server, TaskStore t)
        {
            return All(server).Sum(a => Enumerable.Range(0, a.Tiers.Length).Count(i => Goal(a, i) >= 0 && Progress(a, t) >= Goal(a, i) && !Taken(t, a, i)));
        }

        /// <summary>
        /// 208: as CustomizeActivityNetSender reads it: a result, each activity's progress and tiers collected ("," per
        /// tier), then a second result: 0 with the list's key and the activities (a client without this key's list), 1
        /// with nothing more.
        /// </summary>
        static void Info(HttpRequest req, TaskStore t)
        {
            string key = req.Read<Happy_BuYu.CustomActivity.CustomizeActivityNetSender.MsgGetActivityInfoReqDef>().sActivityKey;
            List<Activity> list = All(req.Server);
            Reply w = new Reply().Int(0).Int(list.Count);
            foreach (Activity a in list)
            {
                IEnumerable<int> tiers = Enumerable.Range(0, a.Tiers.Length);
                w.Int(a.Id).Text(string.Join(",", tiers.Select(i => Progress(a, t))), 64).Text(string.Join(",", tiers.Select(i => Taken(t, a, i) ? 1 : 0)), 64);
            }
            if (key == Key)
            {
                req.Reply(w.Int(1).Bytes());
                return;
            }
            long start = DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeMilliseconds(), end = DateTimeOffset.UtcNow.AddYears(1).ToUnixTimeMilliseconds();
            w.Int(0).Text(Key, 32).Int(list.Count);
            foreach (Activity a in list)
                w.Int(a.Id).Text(a.Name, 64).Int(a.Type).Long(start).Long(start).Long(end).Text(a.Note, 256).Text(string.Join("##", a.Tiers), 256)
                    .Text(string.Empty, 128).Text("icon_pub#" + a.Name, 128).Int(1).Int(a.GoNum);
            req.Reply(w.Bytes());
        }

        /// <summary>209: collects tier iIndex of activity iId: a progress tier once reached, a prop exchange when the props pay; result 1 otherwise.</summary>
        static void Collect(HttpRequest req, TaskStore t)
        {
            Happy_BuYu.CustomActivity.CustomizeActivityNetSender.MsgGetAwardReqDef msg = req.Read<Happy_BuYu.CustomActivity.CustomizeActivityNetSender.MsgGetAwardReqDef>();
            Activity a = All(req.Server).FirstOrDefault(x => x.Id == msg.iId);
            string[] tier = a == null || msg.iIndex < 0 || msg.iIndex >= a.Tiers.Length ? null : a.Tiers[msg.iIndex].Split('#');
            GoodsStore goods = GoodsStore.Of(t.Player);
            bool ok = tier != null && a.Type == PROP_EXCHANGE
                ? goods.Count(int.Parse(tier[0].Split(',')[0])) >= int.Parse(tier[0].Split(',')[1])
                : tier != null && Goal(a, msg.iIndex) >= 0 && Progress(a, t) >= Goal(a, msg.iIndex) && !Taken(t, a, msg.iIndex);
            if (ok)
            {
                if (a.Type == PROP_EXCHANGE)
                    goods.Add(int.Parse(tier[0].Split(',')[0]), -int.Parse(tier[0].Split(',')[1]));
                else
                    t.ActivityTaken.Add((a.Id, msg.iIndex));
                goods.Add(tier[1].Split('|').Select(p => p.Split(',').Select(int.Parse).ToArray()).ToArray());
            }
            req.Reply(ok ? 0 : 1);
        }
    }
}
