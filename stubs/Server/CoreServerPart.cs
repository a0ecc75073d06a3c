// Stand-in for the game's servers: the core part's answers (the heartbeat, the progress records,
// the reminder switches, the mails) through the handler registry (see HandlerRegistry.cs). Each
// player's mails live in memory; a player starts with one welcome mail carrying 1000 gold, and the
// other parts send more (Send: a club's invitation, SocialClubServerPart).
using System;
using System.Collections.Generic;
using System.Linq;
using Happy_BuYus.Util;

namespace BuYu.Server
{
    public class CoreServerPart : IServerPart
    {
        /// <summary>Each player's reminder switches and aquarium reminder times, as last reported.</summary>
        public static readonly Dictionary<int, NotifyLocal.PushSetReqDef> PushSettings = new Dictionary<int, NotifyLocal.PushSetReqDef>();

        public void Register(HandlerRegistry r)
        {
            r.Http(CHeart.MSG_HEART, req => req.Reply(new CHeart.HeartResDef { lServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }));
            r.Http(BY_GameRecord.MSG_GAME_RECORD, req =>
            {
                BY_GameRecord.GameRecordReqDef rec = req.Read<BY_GameRecord.GameRecordReqDef>();
                GameServer.Log.WriteLine("record user " + rec.iUserID + " step " + rec.iStep);
                req.Reply(0);
            });
            r.Http(BY_GameRecord.MSG_GAME_NODE, req =>
            {
                BY_GameRecord.GameNodeReqDef node = req.Read<BY_GameRecord.GameNodeReqDef>();
                GameServer.Log.WriteLine("record user " + node.iUserID + " node " + node.iNode + " " + node.szInfo);
                req.Reply(0);
            });
            r.Http(NotifyLocal.MSG_PUSH_SET, req =>
            {
                PushSettings[req.Head.iUserID] = req.Read<NotifyLocal.PushSetReqDef>();
                req.Reply(0);
            });
            r.Http(SystemMsg.MSG_MAIL_LIST, req => WithPlayer(req, player =>
            {
                SystemMsg.MailListReqDef msg = req.Read<SystemMsg.MailListReqDef>();
                List<object> parts = MailsOf(player).Where(m => (m.iKind == SystemMsg.KIND_FRIEND) == (msg.iMailType == SystemMsg.MAIL_TYPE_FRIEND)).Cast<object>().ToList();
                parts.Insert(0, new SystemMsg.MailListResDef { iMailType = msg.iMailType, iMailNum = parts.Count });
                req.Reply(parts.ToArray());
            }));
            r.Http(SystemMsg.MSG_MAIL_GET_AWARD, req => WithPlayer(req, player =>
                Claim(req, player, new[] { req.Read<SystemMsg.MailGetAwardReqDef>().iMailId })));
            r.Http(SystemMsg.MSG_MAIL_GET_AWARD_MORE, req => WithPlayer(req, player =>
                Claim(req, player, req.Read<SystemMsg.MailGetAwardMoreReqDef>().szMailIds.Split(',').Select(int.Parse))));
        }

        static readonly Dictionary<int, List<SystemMsg.MailInfoDef>> mails = new Dictionary<int, List<SystemMsg.MailInfoDef>>();

        static List<SystemMsg.MailInfoDef> MailsOf(Player player)
        {
            if (!mails.TryGetValue(player.UserId, out List<SystemMsg.MailInfoDef> list))
            {
                mails[player.UserId] = list = new List<SystemMsg.MailInfoDef>
                {
                    new SystemMsg.MailInfoDef
                    {
                        iMailId = 1, iKind = SystemMsg.KIND_SYSTEM, szName = "系统", szInfo = "欢迎来到捕鱼!",
                        lTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), szAwardId = "0", szAwardNum = "1000",
                    },
                };
            }
            return list;
        }

        /// <summary>The id of the next mail sent (the welcome mails are 1).</summary>
        static int nextMailId = 2;

        /// <summary>A new mail to the player, sent now.</summary>
        public static void Send(Player player, int kind, string name, string info)
        {
            MailsOf(player).Add(new SystemMsg.MailInfoDef
            {
                iMailId = nextMailId++, iKind = kind, szName = name, szInfo = info,
                lTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            });
        }

        /// <summary>The player's mails of that kind (a copy).</summary>
        public static List<SystemMsg.MailInfoDef> Mails(Player player, int kind)
        {
            return MailsOf(player).Where(m => m.iKind == kind).ToList();
        }

        /// <summary>Drops the player's mail of that id and kind; false when they have none.</summary>
        public static bool Drop(Player player, int mailId, int kind)
        {
            return MailsOf(player).RemoveAll(m => m.iMailId == mailId && m.iKind == kind) > 0;
        }

        static void WithPlayer(HttpRequest req, Action<Player> handler)
        {
            if (req.Player == null)
                req.Error(1, "not logged in");
            else
                handler(req.Player);
        }

        /// <summary>Gives the rewards of the player's mails among ids and drops those mails.</summary>
        static void Claim(HttpRequest req, Player player, IEnumerable<int> ids)
        {
            List<SystemMsg.MailInfoDef> list = MailsOf(player);
            List<int> claimed = new List<int>();
            foreach (SystemMsg.MailInfoDef mail in list.Where(m => ids.Contains(m.iMailId) && m.szAwardId.Length > 0).ToList())
            {
                string[] goods = mail.szAwardId.Split(','), counts = mail.szAwardNum.Split(',');
                for (int i = 0; i < Math.Min(goods.Length, counts.Length); i++)
                    Credit(player, int.Parse(goods[i]), int.Parse(counts[i]));
                list.Remove(mail);
                claimed.Add(mail.iMailId);
            }
            req.Reply(new SystemMsg.MailGetAwardResDef { iResult = claimed.Count > 0 ? 0 : 1, szMailIds = string.Join(",", claimed) });
        }

        static void Credit(Player player, int goodsId, int count)
        {
            if (goodsId == 0)
                player.Money += count;
            else if (goodsId == 1)
                player.Diamond += count;
            else if (goodsId == 2)
                player.Coupon += count;
            else
                player.Props[goodsId] = player.Props.GetValueOrDefault(goodsId) + count;
        }
    }
}
