// Stand-in for the game's servers: the social part's answers about players (friends and their applications,
// recommendations and search, gold given to friends and the gift record, the profile, the rank lists, the
// friend ranking, shares and their awards, the address of a reward sent outside the game) through the handler
// registry (see HandlerRegistry.cs), from SocialWorld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using PokerUtil;

namespace BuYu.Server
{
    /// <summary>
    /// Registers HTTP handlers for the social message types, each wrapped by Of. Of answers error 1
    /// when the request's head matches no player; otherwise it passes the server's SocialWorld and
    /// the caller's Person, whose daily counts reset the first time it is fetched on a new day.
    /// Handlers read ints in 4-byte steps after the LBMsgHeadDef and fixed-width strings at byte
    /// offsets after it. They change the in-memory Person sets, player gold and gift lists, then
    /// reply with XConvert message objects or little-endian bytes built by Wire.Le. Lists page from
    /// 1, ten rows a page (twenty for the friend rank), and a page of 0 or below gives the first
    /// page. Of the gold changes, only Give calls GameServerPart.GoldChanged; the share awards only
    /// add to Money.
    /// </summary>
    class SocialServerPart : IServerPart
    {
        const int PAGE = 10;
        const int GIVE_GOLD = 500;
        const int SHARE_AWARD = 500;
        const int SHARES_A_DAY = 5;

        public void Register(HandlerRegistry r)
        {
            r.Http(116, Of((req, w, me) => FriendIds(req, w, me)));
            r.Http(117, Of((req, w, me) => req.Reply(0, 0, 0)));
            r.Http(118, Of((req, w, me) => FriendList(req, w, me, Int(req, 0), me.Friends)));
            r.Http(122, Of((req, w, me) => FriendList(req, w, me, Int(req, 0), me.Applies.Keys)));
            r.Http(113, Of((req, w, me) => Nearby(req, w, me)));
            r.Http(111, Of((req, w, me) => Apply(req, w, me)));
            r.Http(110, Of((req, w, me) => Answer(req, w, me, Int(req, 0), Int(req, 1) == 1)));
            r.Http(107, Of((req, w, me) => Answer(req, w, me, Int(req, 0), true)));
            r.Http(108, Of((req, w, me) => Unfriend(req, w, me, false)));
            r.Http(109, Of((req, w, me) => Unfriend(req, w, me, true)));
            r.Http(123, Of((req, w, me) => req.Reply(0)));
            r.Http(114, Of((req, w, me) => Give(req, w, me)));
            r.Http((int)EnumLBMsgType.MSGID_Invite, Of((req, w, me) => Recommend(req, w, me)));
            r.Http((int)EnumLBMsgType.MSGID_Search, Of((req, w, me) => Search(req, w, me)));
            r.Http(GiveMsg.MSG_GIVE_LIST, Of((req, w, me) => Gifts(req, me)));
            r.Http(224, Of((req, w, me) => Profile(req, w, Int(req, 0))));
            r.Http(225, Of((req, w, me) => SetProfile(req, me)));
            r.Http(119, Of((req, w, me) => FriendRank(req, w, me)));
            foreach (int type in new[] { 69, 198, 193, 194 })
                r.Http(type, Of((req, w, me) => Rank(req, type)));
            r.Http(202, Of((req, w, me) => ShareAward(req, me)));
            r.Http(ShareNetSender.MSG_SHARE_RED_PACKET, Of((req, w, me) => SharePacket(req, w, me)));
            r.Http(ShareNetSender.MSG_INVITE_AWARD_LIST, Of((req, w, me) => req.Reply(new ShareNetSender.InviteAwardListResDef())));
            r.Http(82, Of((req, w, me) => req.Reply(Wire.Le(x => { x.Write(0); x.Write((byte)0); x.Write(0); x.Write((byte)0); x.Str(string.Empty, 8); }))));
            r.Http(UI_MailAddType.MSG_SEND_VIR_AWARD, Of((req, w, me) => SendOut(req, me)));
            r.Http(UI_MailAddType.MSG_SEND_REAL_AWARD, Of((req, w, me) => SendOut(req, me)));
        }

        /// <summary>A handler for a logged-in player: the server's social world and the player's record.</summary>
        internal static Action<HttpRequest> Of(Action<HttpRequest, SocialWorld, Person> handler)
        {
            return req =>
            {
                if (req.Player == null)
                {
                    req.Error(1, "token expired");
                    return;
                }
                SocialWorld world = SocialWorld.Of(req.Server);
                handler(req, world, world.Of(req.Player));
            };
        }

        /// <summary>The request's n-th int after its LBMsgHeadDef.</summary>
        internal static int Int(HttpRequest req, int n)
        {
            int index = XConvert.GetObjectSize<LBMsgHeadDef>() + 4 * n;
            return XConvert.ToObject<int>(req.Body, ref index);
        }

        /// <summary>The fixed-width string at that offset after the LBMsgHeadDef.</summary>
        internal static string Str(HttpRequest req, int offset, int len)
        {
            int start = XConvert.GetObjectSize<LBMsgHeadDef>() + offset;
            len = Math.Max(0, Math.Min(len, req.Body.Length - start));
            return System.Text.Encoding.UTF8.GetString(req.Body, start, len).TrimEnd('\0');
        }

        /// <summary>One player as the friend lists show them (118 and 122 layout).</summary>
        static void WriteFriend(BinaryWriter x, Player p, string head, int type, string message)
        {
            x.Write(p.UserId);
            x.Str(p.NickName, 32);
            x.Write((int)p.Sex);
            x.Str(head, 256);
            x.Write(p.Vip);
            x.Write(p.Level);
            x.Str(Wire.LastSeen(p), 20);
            x.Write(type);
            x.Str(message, 40);
            x.Str(p.OpenId, 52);
            x.Write(0L);
            x.Write(0);
            x.Write(0);
        }

        /// <summary>One player as the recommendation and nearby lists show them.</summary>
        static void WriteStranger(BinaryWriter x, Player p, string head, bool withOpenId)
        {
            x.Write(p.UserId);
            if (withOpenId)
                x.Str(p.OpenId, 52);
            x.Str(p.NickName, 32);
            x.Write((int)p.Sex);
            x.Str(head, 256);
            x.Write(p.Vip);
            x.Write(p.Level);
            x.Str(Wire.LastSeen(p), 20);
            x.Write(0L);
            x.Write(0);
            x.Write(0);
        }

        static void FriendIds(HttpRequest req, SocialWorld w, Person me)
        {
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(me.GivenToday.Count);
                x.Write(0);
                x.Str(string.Join(",", me.GivenToday), 80);
                x.Write(me.Friends.Count);
                foreach (int id in me.Friends)
                    x.Write(id);
                x.Write(0);
                x.Write(0);
                x.Write(0);
            }));
        }

        /// <summary>A page (from 1, ten a page) of friends or of applicants.</summary>
        static void FriendList(HttpRequest req, SocialWorld w, Person me, int page, IEnumerable<int> ids)
        {
            bool applies = req.MsgType == 122;
            List<Player> all = ids.Select(req.Server.Players.ById).Where(p => p != null).ToList();
            List<Player> shown = all.Skip(Math.Max(0, page - 1) * PAGE).Take(PAGE).ToList();
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(all.Count);
                x.Write(shown.Count);
                foreach (Player p in shown)
                    WriteFriend(x, p, req.Server.HeadUrl(p), applies ? 0 : 1, applies ? me.Applies[p.UserId] : string.Empty);
            }));
        }

        static void Nearby(HttpRequest req, SocialWorld w, Person me)
        {
            string[] openIds = Str(req, 0, 400).Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);
            List<Player> near = req.Server.Players.All().Where(p => openIds.Contains(p.OpenId) && p != me.Player).ToList();
            req.ReplyList(near, (x, p) => WriteStranger(x, p, req.Server.HeadUrl(p), true));
        }

        /// <summary>111: an application to a player (once), with its message.</summary>
        static void Apply(HttpRequest req, SocialWorld w, Person me)
        {
            Player target = req.Server.Players.ById(Int(req, 0));
            if (target == null || target == me.Player)
            {
                req.Error(2, "没有这个玩家");
                return;
            }
            Person other = w.Of(target);
            if (!other.Friends.Contains(me.Player.UserId) && !other.Black.Contains(me.Player.UserId))
                other.Applies[me.Player.UserId] = Str(req, 4, 40);
            req.Reply(0);
        }

        /// <summary>110 / 107: an application answered (or a player added back): both become friends when agreed.</summary>
        static void Answer(HttpRequest req, SocialWorld w, Person me, int userId, bool agree)
        {
            Player other = req.Server.Players.ById(userId);
            me.Applies.Remove(userId);
            if (agree && other != null && other != me.Player)
            {
                me.Friends.Add(userId);
                me.Black.Remove(userId);
                w.Of(other).Friends.Add(me.Player.UserId);
                w.Of(other).Applies.Remove(me.Player.UserId);
            }
            req.Reply(0);
        }

        static void Unfriend(HttpRequest req, SocialWorld w, Person me, bool black)
        {
            int userId = Int(req, 0);
            me.Friends.Remove(userId);
            Player other = req.Server.Players.ById(userId);
            if (other != null)
                w.Of(other).Friends.Remove(me.Player.UserId);
            if (black)
                me.Black.Add(userId);
            req.Reply(0);
        }

        /// <summary>114: gold to a friend, once a day each (a room they sit in realigns to it); the answer says whether they can be sent a blessing (they have an open id).</summary>
        static void Give(HttpRequest req, SocialWorld w, Person me)
        {
            Player friend = req.Server.Players.ById(Int(req, 0));
            if (friend == null || !me.Friends.Contains(friend.UserId) || !me.GivenToday.Add(friend.UserId))
            {
                req.Error(3, "今日已赠送");
                return;
            }
            friend.Money += GIVE_GOLD;
            GameServerPart.GoldChanged(friend);
            w.Of(friend).Gifts.Insert(0, new Gift { Time = Wire.Ms(DateTime.Now), PropId = 0, Count = GIVE_GOLD, From = me.Player });
            bool blessing = !string.IsNullOrEmpty(friend.OpenId);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write((byte)(blessing ? 1 : 0));
                x.Str(friend.OpenId, 52);
            }));
        }

        static void Gifts(HttpRequest req, Person me)
        {
            List<object> parts = me.Gifts.Take(10).Select(g => (object)new GiveMsg.GiveInfoDef
            {
                lTime = g.Time, iPropId = g.PropId, iCount = g.Count, szSendName = g.From.NickName,
            }).ToList();
            parts.Insert(0, new GiveMsg.GiveListResDef { iGiveNum = parts.Count });
            req.Reply(parts.ToArray());
        }

        /// <summary>112: up to eight players who are neither this player nor their friends, most recently seen first.</summary>
        static void Recommend(HttpRequest req, SocialWorld w, Person me)
        {
            List<Player> list = req.Server.Players.All()
                .Where(p => p != me.Player && !me.Friends.Contains(p.UserId))
                .OrderByDescending(p => p.LastLogin).Take(8).ToList();
            req.ReplyList(list, (x, p) => WriteStranger(x, p, req.Server.HeadUrl(p), false));
        }

        static void Search(HttpRequest req, SocialWorld w, Person me)
        {
            Player p = req.Server.Players.ById(Int(req, 0));
            if (p == null)
            {
                req.Error(2, "没有这个玩家");
                return;
            }
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(p.UserId);
                x.Str(p.NickName, 32);
                x.Write((int)p.Sex);
                x.Str(req.Server.HeadUrl(p), 256);
                x.Write(p.Vip);
                x.Write(p.Level);
            }));
        }

        /// <summary>
        /// 224: a player's profile: who they are, their gun (the one equipped and the multiple), their club and their
        /// numbers: friends, quick matches finished and won, the miner's levels passed and stars, the aquarium's fish,
        /// the miner double matches played and won.
        /// </summary>
        static void Profile(HttpRequest req, SocialWorld w, int userId)
        {
            Player p = req.Server.Players.ById(userId);
            if (p == null)
            {
                req.Error(2, "没有这个玩家");
                return;
            }
            Person person = w.Of(p);
            Club club = w.ClubOf(p);
            ClubMember member = club == null ? null : club.Member(p.UserId);
            TaskStore tasks = TaskStore.Of(req.Server, p);
            MinerTables tables = MinerServerPart.Tables(req.Server);
            MinerState miner = MinerServerPart.State(p, tables);
            int gun = GoodsStore.Of(p).Guns.Where(g => g.iIsEquiped == 1).Select(g => g.iPropID).FirstOrDefault();
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(p.UserId);
                x.Str(p.NickName, 32);
                x.Write((int)p.Sex);
                x.Write(p.Level);
                x.Str(req.Server.HeadUrl(p), 256);
                x.Write(p.Vip);
                x.Write(gun);
                x.Write(Math.Max(0, Array.IndexOf(Happy_BuYu.GlobalVO.BY_GlobalData.m_allBet, p.Bet)));
                x.Str(club == null ? string.Empty : club.Name, 64);
                x.Write(club == null ? 0 : club.Flag);
                x.Write(member == null ? 0 : member.Position);
                x.Write(person.Friends.Count);
                x.Write(tasks.Total(Task.T_FastMatch_Finish_times));
                x.Write(tasks.Total(Task.T_FastMatch_NoOneTimes));
                x.Write(miner.MaxRound);
                x.Write(miner.Stars(tables));
                x.Write(AquariumStore.Of(req.Server).Of(p).Fish.Count);
                x.Write(miner.PvpCount);
                x.Write(miner.PvpWins);
                x.Write(0L);
                x.Write(0);
                x.Write(0);
                x.Write(person.BirthDay);
                x.Write(person.Star);
                x.Write(person.Marriage);
                x.Str(person.Sign, 128);
            }));
        }

        static void SetProfile(HttpRequest req, Person me)
        {
            me.BirthDay = Int(req, 0);
            me.Star = Int(req, 1);
            me.Marriage = Int(req, 2);
            me.Sign = Str(req, 12, 128);
            req.Reply(0);
        }

        /// <summary>119: this player and their friends by gold, twenty a page.</summary>
        static void FriendRank(HttpRequest req, SocialWorld w, Person me)
        {
            List<Player> all = me.Friends.Select(req.Server.Players.ById).Where(p => p != null)
                .Concat(new[] { me.Player }).OrderByDescending(p => p.Money).ToList();
            List<Player> shown = all.Skip(Math.Max(0, Int(req, 0) - 1) * 20).Take(20).ToList();
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(all.Count);
                x.Write(me.GivenToday.Count);
                x.Write(shown.Count);
                foreach (Player p in shown)
                {
                    x.Write(p.UserId);
                    x.Str(p.NickName, 32);
                    x.Write((int)p.Sex);
                    x.Str(req.Server.HeadUrl(p), 256);
                    x.Write(p.Vip);
                    x.Write(p.Level);
                    x.Write((long)p.Money);
                    x.Write(me.GivenToday.Contains(p.UserId) ? 1 : 0);
                }
                foreach (Player p in shown)
                {
                    x.Write(0L);
                    x.Write(0);
                    x.Write(0);
                }
            }));
        }

        /// <summary>
        /// The rank lists, ten a page, each row with the value it shows: 69 gold; 198 the profit, gold won fishing
        /// (TaskStore.Profit), shown in units of 10,000; 194 level then experience, showing the experience; 193 ranks
        /// seats sold, which the stand-in does not sell, so it is empty.
        /// </summary>
        static void Rank(HttpRequest req, int type)
        {
            Func<Player, long> order = type == 69 ? p => p.Money : type == 198 ? p => TaskStore.Of(req.Server, p).Profit : type == 194 ? p => p.Level * 1000000L + p.Exp : (Func<Player, long>)null;
            Func<Player, long> value = type == 198 ? p => order(p) / 10000 : type == 194 ? p => p.Exp : order;
            List<Player> all = order == null ? new List<Player>() : req.Server.Players.All().OrderByDescending(order).ThenBy(p => p.UserId).ToList();
            int page = Math.Max(1, Int(req, 0));
            List<Player> shown = all.Skip((page - 1) * PAGE).Take(PAGE).ToList();
            List<object> parts = new List<object> { 0, shown.Count };
            for (int i = 0; i < shown.Count; i++)
                parts.Add(new UI_Rank.Ranking
                {
                    rankNum = (page - 1) * PAGE + i + 1,
                    money = (int)Math.Min(int.MaxValue, value(shown[i])),
                    lv = shown[i].Level,
                    nameAndSexAndVip = shown[i].NickName,
                    headUrl = req.Server.HeadUrl(shown[i]),
                });
            parts.Add(Wire.Le(x =>
            {
                foreach (Player p in shown)
                    x.Write(p.Sex);
                foreach (Player p in shown)
                {
                    x.Write((byte)p.Vip);
                    x.Write(p.UserId);
                }
                foreach (Player p in shown)
                {
                    x.Write(0L);
                    x.Write(0);
                    x.Write(0);
                }
            }));
            req.Reply(parts.ToArray());
        }

        /// <summary>
        /// 202: a share reported (isShare, isSucc, shareTo, shareFrom, getAward); a successful share that asks
        /// for its award gets gold, five times a day.
        /// </summary>
        static void ShareAward(HttpRequest req, Person me)
        {
            bool award = Int(req, 0) == 1 && Int(req, 1) == 1 && Int(req, 4) == 1 && me.ShareTimes < SHARES_A_DAY;
            if (Int(req, 1) == 1)
                me.ShareTimes++;
            if (!award)
            {
                req.Reply(0, 0);
                return;
            }
            me.Player.Money += SHARE_AWARD;
            req.Reply(0, 1, 0, SHARE_AWARD);
        }

        /// <summary>75: the red packet of a promotion share, once a day.</summary>
        static void SharePacket(HttpRequest req, SocialWorld w, Person me)
        {
            if (me.SharePacket)
            {
                req.Error(4, "今日红包已领完");
                return;
            }
            me.SharePacket = true;
            int gold = 100 * w.Random.Next(1, 11);
            me.Player.Money += gold;
            req.Reply(new ShareNetSender.ShareAwardResDef { iPropId = 0, iPropNum = gold });
        }

        /// <summary>216 / 217: where to send a reward of a mail; the stand-in only notes it.</summary>
        static void SendOut(HttpRequest req, Person me)
        {
            GameServer.Log.WriteLine("social: player " + me.Player.UserId + " wants mail " + Int(req, 0) + " sent to " + Str(req, 4 + 64, 32));
            req.Reply(0);
        }
    }
}
