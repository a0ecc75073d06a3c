// Stand-in for the game's servers: the login gifts (the task part, see TaskServerPart.cs). The first log in of a day
// counts the login days, gives that day's gift of the client's table Assets/Games_Resource/BY/Common/config/
// loginGiftCof.xml ([daily], one a day of a run of 7; a new player's first package takes its place), and the 0x1b
// reply carries the player's gift and task record (EverydayLoginGiftData.LoginTaskInfoDef) after the net part's
// fields; 85 gives a continuous-login gift ([continue]) once the run of days reaches it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using Utilities;

namespace BuYu.Server
{
    class TaskGiftServerPart : IServerPart
    {
        const int USER_AUTHEN = 0x1b, CONTINUE_GIFT = 85;

        public void Register(HandlerRegistry r)
        {
            r.Http(USER_AUTHEN, req =>
            {
                if (req.Player != null && req.ReplyBytes != null)
                    req.Reply(req.ReplyBytes, Record(req.Server, TaskStore.Of(req.Server, req.Player)));
            });
            r.Http(CONTINUE_GIFT, TaskServerPart.Handler(ContinueGift));
        }

        /// <summary>The gifts of a section of loginGiftCof.xml: [daily] num, name, icon, award; [continue] num, name, icon, days, award.</summary>
        static List<List<string>> Gifts(GameServer server, string section)
        {
            ConfFileReader conf = new ConfFileReader();
            conf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "loginGiftCof.xml")));
            return TaskStore.Rows(conf, section, "index_").ToList();
        }

        static int[] Award(string text)
        {
            return text.Split(',').Select(int.Parse).ToArray();
        }

        /// <summary>Today's gift: the day of the run of 7 the continuous days reach.</summary>
        static int TodayGift(TaskStore t)
        {
            return (t.ContinuousDays - 1) % 7 + 1;
        }

        /// <summary>
        /// Counts the day's log in once (a run continues when yesterday had one) and gives the day's gift, before the
        /// 0x1b reply's money and props are written: the client holds the uncollected gift back from its top bar
        /// (EverydayLoginGiftData.PriorityReduceAward_TodayFirstLogin) and shows it when it is collected.
        /// </summary>
        public static void CountLogin(GameServer server, Player player)
        {
            TaskStore t = TaskStore.Of(server, player);
            if (t.LastLoginDay != DateTime.Today)
            {
                t.ContinuousDays = t.LastLoginDay == DateTime.Today.AddDays(-1) ? t.ContinuousDays + 1 : 1;
                t.LoginDays++;
                t.LastLoginDay = DateTime.Today;
                List<string> gift = Gifts(server, "daily").FirstOrDefault(g => g[0] == TodayGift(t).ToString());
                // A new player's first package (GoodsStore.LogInAwards) takes the place of that day's gift.
                if (gift != null && GoodsStore.Of(player).FirstPackageDay != DateTime.Today)
                    GoodsStore.Of(player).Add(Award(gift[3])[0], Award(gift[3])[1]);
            }
        }

        /// <summary>
        /// The record the client reads after the props (the net part's 0x1b has counted the day's log in: CountLogin).
        /// </summary>
        static EverydayLoginGiftData.LoginTaskInfoDef Record(GameServer server, TaskStore t)
        {
            EverydayLoginGiftData.LoginTaskInfoDef info = new EverydayLoginGiftData.LoginTaskInfoDef
            {
                iLoginDay = t.LoginDays,
                iRegisterDays = (DateTime.Today - t.Registered).Days + 1,
                iContinousLoginDays = t.ContinuousDays,
                iReceiveContinousLogin = TodayGift(t),
                cDNumCount = (byte)(TodayGift(t) - 1),
                cCNumCount = (byte)t.ContinueTaken.Count,
                iNewTaskFinishMaxNum = t.NewTaskMax,
                iTaskFinishCount = t.CollectCount(server),
                cCustomActi = (byte)TaskActivityServerPart.CollectCount(server, t),
            };
            for (int i = 0; i < info.cDNumCount; i++)
                info.arrDNum[i] = (byte)(i + 1);
            t.ContinueTaken.Select(n => (byte)n).ToArray().CopyTo(info.arrCNum, 0);
            return info;
        }

        /// <summary>85: the continuous-login gift num (1-based row of [continue]) when the run of days reaches it, once.</summary>
        static void ContinueGift(HttpRequest req, TaskStore t)
        {
            int num = req.ReadInts<LBMsgHeadDef>(1)[0];
            List<string> gift = Gifts(req.Server, "continue").ElementAtOrDefault(num - 1);
            if (gift == null || t.ContinueTaken.Contains(num) || t.ContinuousDays < int.Parse(gift[3]))
            {
                req.Reply(1);
                return;
            }
            t.ContinueTaken.Add(num);
            GoodsStore.Of(t.Player).Add(Award(gift[4])[0], Award(gift[4])[1]);
            req.Reply(0);
        }
    }
}
