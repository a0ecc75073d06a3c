// Stand-in for the game's servers: the social part's answers about clubs (the player's own club, the list,
// search, create, apply and join, invitations sent as mails and answered, applicants, members and their posts, the
// notice, the member limit, the daily
// check-in that counts as contribution, red packets, dice, the club ranking, the message board) through the
// handler registry (see HandlerRegistry.cs), from SocialWorld. Costs, limits and rewards come from the client's
// own club tables (FactionData's loaders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;

namespace BuYu.Server
{
    class SocialClubServerPart : IServerPart
    {
        const int PAGE = 10;
        public void Register(HandlerRegistry r)
        {
            r.Http(Faction.MSG_GET_SELF_CLUB, Of(SelfClub));
            r.Http((int)MsgHttpType.ClubList_147, Of((req, w, me, club) => List(req, w.Clubs.Where(c => c != club).Take(PAGE))));
            r.Http((int)MsgHttpType.ClubSearch_140, Of((req, w, me, club) =>
            {
                string name = SocialServerPart.Str(req, 0, 64);
                List(req, w.Clubs.Where(c => c.Name.Contains(name)).Take(PAGE));
            }));
            r.Http(130, Of((req, w, me, club) => Detail(req, w.Club(SocialServerPart.Int(req, 0)))));
            r.Http(129, Of(Create));
            r.Http((int)MsgHttpType.ClubApply_134, Of((req, w, me, club) => Join(req, w, me, club, false)));
            r.Http((int)MsgHttpType.DirectApplySuccess_151, Of((req, w, me, club) => Join(req, w, me, club, true)));
            r.Http(131, Mine((req, w, me, club) => Applicants(req, club)));
            r.Http(135, Mine((req, w, me, club) => Admit(req, w, club, new[] { SocialServerPart.Int(req, 0) }, true)));
            r.Http(136, Mine((req, w, me, club) => Admit(req, w, club, new[] { SocialServerPart.Int(req, 0) }, false)));
            r.Http(144, Mine((req, w, me, club) => Admit(req, w, club, club.Applicants.Select(p => p.UserId).ToArray(), true)));
            r.Http(145, Mine((req, w, me, club) => Admit(req, w, club, club.Applicants.Select(p => p.UserId).ToArray(), false)));
            r.Http(133, Mine((req, w, me, club) =>
            {
                club.Flag = SocialServerPart.Int(req, 1);
                club.JoinType = SocialServerPart.Int(req, 2);
                club.LvLimit = SocialServerPart.Int(req, 3);
                req.Reply(0);
            }));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_LIST, Mine((req, w, me, club) => Members(req, club)));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_BASIC_LIST, Mine((req, w, me, club) => BasicMembers(req, club)));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_EXTEND_LIST, Mine((req, w, me, club) => ExtendMembers(req, club)));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_ADJUST_MEMBER, Mine((req, w, me, club) =>
            {
                ClubMember m = club.Member(SocialServerPart.Int(req, 0));
                if (m != null && m.Position != 2)
                    m.Position = SocialServerPart.Int(req, 1);
                req.Reply(0);
            }));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_EXIT, Mine((req, w, me, club) => Leave(w, club, me.Player.UserId, req)));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_REMOVE_MEMBER_REQUEST, Mine((req, w, me, club) =>
            {
                foreach (string id in SocialServerPart.Str(req, 0, 64).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    club.Members.RemoveAll(m => m.Position < 2 && m.Player.UserId.ToString() == id);
                req.Reply(0);
            }));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_CHANGE, Mine((req, w, me, club) =>
            {
                club.Note = SocialServerPart.Str(req, 0, 256);
                req.Reply(0);
            }));
            r.Http((int)MessageDefineLB.ProtocolClient.LB_C_CIP_INVITE, Mine(Invite));
            r.Http(149, Of(AgreeInvite));
            r.Http(150, Of((req, w, me, club) =>
            {
                CoreServerPart.Drop(me.Player, SocialServerPart.Int(req, 0), SystemMsg.KIND_CLUB);
                req.Reply(0);
            }));
            r.Http(157, Mine(RaiseLimit));
            r.Http(0x140, Mine(CheckIn));
            r.Http(0x144, Mine((req, w, me, club) => req.Reply(0)));
            r.Http(325, Mine((req, w, me, club) => req.Reply(0)));
            r.Http(326, Mine((req, w, me, club) =>
            {
                int cost = w.Tables.extendPrices[club.ExtendNum];
                if (me.Player.Coupon < cost)
                {
                    req.Error(9, "奖券不足");
                    return;
                }
                me.Player.Coupon -= cost;
                club.ExtendNum++;
                req.Reply(0);
            }));
            r.Http(327, Of((req, w, me, club) =>
            {
                req.ReplyList(w.Clubs.Where(c => c.ExtendNum > 0).ToList(), (x, c) =>
                {
                    x.Write(c.Id);
                    x.Str(c.Name, 32);
                });
            }));
            r.Http(143, Mine(Draw));
            r.Http(146, Of(ClubRank));
            r.Http(321, Mine((req, w, me, club) => Dice(req, w, me, true)));
            r.Http(322, Mine((req, w, me, club) => Dice(req, w, me, false)));
            r.Http(323, Mine(Claim));
            r.Http(UI_FactionChat.MSG_CHAT_SEND, Mine((req, w, me, club) =>
            {
                string content = SocialServerPart.Str(req, 0, 256);
                if (content.Length > 0)
                    w.Say(club, me.Player, content);
                Chat(req, club.Chat.Skip(Math.Max(0, club.Chat.Count - 1)));
            }));
            r.Http(UI_FactionChat.MSG_CHAT_LOOP, Mine((req, w, me, club) =>
            {
                int after = SocialServerPart.Int(req, 0);
                List<ChatLine> lines = club.Chat.Where(l => l.Index > after).ToList();
                Chat(req, lines.Skip(Math.Max(0, lines.Count - 20)));
            }));
            r.Http(UI_FactionChat.MSG_CHAT_FRONT, Mine((req, w, me, club) =>
            {
                int before = SocialServerPart.Int(req, 0);
                List<ChatLine> lines = club.Chat.Where(l => l.Index < before).ToList();
                Chat(req, lines.Skip(Math.Max(0, lines.Count - 10)));
            }));
        }

        delegate void ClubHandler(HttpRequest req, SocialWorld w, Person me, Club club);

        /// <summary>A handler for a logged-in player and their club (null when they have none); the club's day rolls over first.</summary>
        static Action<HttpRequest> Of(ClubHandler handler)
        {
            return SocialServerPart.Of((req, w, me) =>
            {
                Club club = w.ClubOf(me.Player);
                foreach (Club c in w.Clubs.Where(c => c.Day != DateTime.Now.Date).ToList())
                    w.EndDay(c);
                handler(req, w, me, club);
            });
        }

        /// <summary>As Of, for the requests only a club member may make.</summary>
        static Action<HttpRequest> Mine(ClubHandler handler)
        {
            return Of((req, w, me, club) =>
            {
                if (club == null)
                {
                    req.Error(5, "你还没有加入俱乐部");
                    return;
                }
                handler(req, w, me, club);
            });
        }

        static void SelfClub(HttpRequest req, SocialWorld w, Person me, Club club)
        {
            ClubMember m = club == null ? null : club.Member(me.Player.UserId);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Write(club == null ? 0 : club.Id);
                x.Write(m == null ? 0 : m.Week);
                x.Write(m == null ? 0 : m.Position);
                x.Write(m == null ? 0 : m.Today);
                x.Write(m == null ? 0L : Wire.Ms(m.Joined));
            }));
        }

        static void List(HttpRequest req, IEnumerable<Club> clubs)
        {
            List<object> parts = clubs.Select(c => (object)new UI_FactionList.MsgResult_ClubInfo
            {
                clubId = c.Id, clubName = c.Name, clubLv = c.Lv, memberCount = c.Members.Count,
                todayContribution = c.TodayContribution, flagNum = c.Flag, maxCount = c.MaxCount,
            }).ToList();
            parts.InsertRange(0, new object[] { 0, parts.Count });
            req.Reply(parts.ToArray());
        }

        /// <summary>130: one club as the club panel and the list show it.</summary>
        static void Detail(HttpRequest req, Club club)
        {
            if (club == null)
            {
                req.Error(6, "没有这个俱乐部");
                return;
            }
            Player admin = club.Admin.Player;
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                x.Str(club.Name, 64);
                x.Write(club.Lv);
                x.Write(club.Flag);
                x.Write(club.JoinType);
                x.Write(club.LvLimit);
                x.Str(club.Note, 256);
                x.Write(club.Members.Count);
                x.Str(admin.NickName, 64);
                x.Write(club.TodayContribution);
                x.Write(club.YesContribution);
                x.Write(club.Packets.Count);
                foreach (int money in club.Packets)
                    x.Write(money);
                x.Write(club.Drawn.Count);
                foreach (int[] drawn in club.Drawn)
                {
                    x.Write(drawn[0]);
                    x.Write(drawn[1]);
                }
                x.Write(club.Fired.Count);
                foreach (int id in club.Fired)
                    x.Write(id);
                x.Write((int)admin.Sex);
                x.Write(admin.Vip);
                x.Str(string.Empty, 256);
                x.Write(club.MaxCount);
                x.Write(club.TodayContribution);
                x.Write(admin.UserId);
                x.Str(string.Empty, 0x30);
                x.Str(string.Empty, 0x100);
                x.Write(club.ExtendNum);
            }));
        }

        /// <summary>129: a new club (name, flag, join way, join limit) led by the player, for its diamonds.</summary>
        static void Create(HttpRequest req, SocialWorld w, Person me, Club club)
        {
            string name = SocialServerPart.Str(req, 0, 128).Trim();
            int cost = w.Tables.establishCost;
            if (club != null || name.Length == 0 || w.Clubs.Any(c => c.Name == name) || me.Player.Diamond < cost)
            {
                req.Error(7, club != null ? "你已经加入了俱乐部" : me.Player.Diamond < cost ? "钻石不足" : "俱乐部名字不可用");
                return;
            }
            me.Player.Diamond -= cost;
            Club made = w.NewClub(me.Player, name);
            made.Flag = SocialServerPart.Int(req, 32);
            made.JoinType = SocialServerPart.Int(req, 33);
            made.LvLimit = SocialServerPart.Int(req, 34);
            req.Reply(0, made.Id);
        }

        /// <summary>134 applies, 151 joins at once (clubs whose join way is 3 or more).</summary>
        static void Join(HttpRequest req, SocialWorld w, Person me, Club mine, bool direct)
        {
            Club club = w.Club(SocialServerPart.Int(req, 0));
            if (club == null || mine != null || club.Members.Count >= club.MaxCount || (direct && club.JoinType < 3))
            {
                req.Error(8, mine != null ? "你已经加入了俱乐部" : "不能加入该俱乐部");
                return;
            }
            if (direct)
                club.Members.Add(new ClubMember { Player = me.Player });
            else if (!club.Applicants.Contains(me.Player))
                club.Applicants.Add(me.Player);
            req.Reply(0);
        }

        /// <summary>148: a chairman or vice invites a player without a club: the invitation reaches them as a club mail ("name,id").</summary>
        static void Invite(HttpRequest req, SocialWorld w, Person me, Club club)
        {
            Player target = req.Server.Players.ById(SocialServerPart.Int(req, 0));
            if (target == null || club.Member(me.Player.UserId).Position == 0 || w.ClubOf(target) != null)
            {
                req.Error(9, target == null ? "没有这个玩家" : "不能邀请该玩家");
                return;
            }
            string info = club.Name + "," + club.Id;
            if (!CoreServerPart.Mails(target, SystemMsg.KIND_CLUB).Any(m => m.szInfo == info))
                CoreServerPart.Send(target, SystemMsg.KIND_CLUB, me.Player.NickName, info);
            req.Reply(0);
        }

        /// <summary>149: an invitation mail agreed to (club id, mail id): the player joins the club while there is room, and the mail goes.</summary>
        static void AgreeInvite(HttpRequest req, SocialWorld w, Person me, Club mine)
        {
            Club club = w.Club(SocialServerPart.Int(req, 0));
            if (club == null || mine != null || club.Members.Count >= club.MaxCount)
            {
                req.Error(8, mine != null ? "你已经加入了俱乐部" : "不能加入该俱乐部");
                return;
            }
            CoreServerPart.Drop(me.Player, SocialServerPart.Int(req, 1), SystemMsg.KIND_CLUB);
            club.Members.Add(new ClubMember { Player = me.Player });
            req.Reply(0);
        }

        static void Applicants(HttpRequest req, Club club)
        {
            req.ReplyList(club.Applicants, (x, p) =>
            {
                x.Write(p.UserId);
                x.Str(p.NickName, 64);
                x.Write(p.Level);
                x.Write((int)p.Sex);
                x.Write(p.Vip);
                x.Str(string.Empty, 256);
            });
        }

        /// <summary>135 / 136 / 144 / 145: applicants let in (while there is room and they have no club) or turned away.</summary>
        static void Admit(HttpRequest req, SocialWorld w, Club club, int[] ids, bool agree)
        {
            int admitted = 0;
            foreach (int id in ids)
            {
                Player p = club.Applicants.FirstOrDefault(a => a.UserId == id);
                if (p == null)
                    continue;
                club.Applicants.Remove(p);
                if (agree && w.ClubOf(p) == null && club.Members.Count < club.MaxCount)
                {
                    club.Members.Add(new ClubMember { Player = p });
                    admitted++;
                }
            }
            req.Reply(0, admitted);
        }

        static void Members(HttpRequest req, Club club)
        {
            req.ReplyList(club.Members, (x, m) =>
            {
                x.Write(m.Player.UserId);
                x.Str(m.Player.NickName, 64);
                x.Write(m.Player.Level);
                x.Write((int)m.Player.Sex);
                x.Write(m.Position);
                x.Write(m.Week);
                x.Str(Wire.LastSeen(m.Player), 16);
                x.Str(string.Empty, 256);
                x.Write(m.Player.Vip);
                x.Write(m.Yesterday);
            }, x =>
            {
                foreach (ClubMember m in club.Members)
                    x.Write(m.Today);
            });
        }

        static void BasicMembers(HttpRequest req, Club club)
        {
            req.ReplyList(club.Members, (x, m) =>
            {
                x.Write(m.Player.UserId);
                x.Write(m.Position);
                x.Write(m.Week);
                x.Write(m.Yesterday);
                x.Write(m.Today);
                x.Write(m.Week);
            });
        }

        /// <summary>155: names, levels and heads of the members whose ids are asked ("1,2,3").</summary>
        static void ExtendMembers(HttpRequest req, Club club)
        {
            string[] ids = SocialServerPart.Str(req, 0, 128).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<ClubMember> asked = club.Members.Where(m => ids.Contains(m.Player.UserId.ToString())).ToList();
            req.ReplyList(asked, (x, m) =>
            {
                x.Write(m.Player.UserId);
                x.Str(m.Player.NickName, 32);
                x.Write((int)m.Player.Sex);
                x.Write(m.Player.Level);
                x.Str(string.Empty, 256);
                x.Str(Wire.LastSeen(m.Player), 16);
                x.Write(m.Player.Vip);
            });
        }

        /// <summary>138: a member leaves; a leaving chairman hands the club to the longest member, the last one closes it.</summary>
        static void Leave(SocialWorld w, Club club, int userId, HttpRequest req)
        {
            ClubMember m = club.Member(userId);
            club.Members.Remove(m);
            if (club.Members.Count == 0)
                w.Clubs.Remove(club);
            else if (m.Position == 2)
                club.Members.OrderBy(x => x.Joined).First().Position = 2;
            req.Reply(0);
        }

        /// <summary>157: the member limit raised to the next step of the table, for its coupons.</summary>
        static void RaiseLimit(HttpRequest req, SocialWorld w, Person me, Club club)
        {
            ClubUpLvInfo step = w.Tables.m_listClubUpLvInfo.FirstOrDefault(s => s.countbefor == club.MaxCount);
            if (step == null || me.Player.Coupon < step.costCount)
            {
                req.Error(9, step == null ? "已达到最大上限" : "奖券不足");
                return;
            }
            me.Player.Coupon -= step.costCount;
            club.MaxCount = step.upmemberCount;
            req.Reply(0);
        }

        /// <summary>0x140 (time spent in the club): the day's first visit counts as the member's contribution.</summary>
        static void CheckIn(HttpRequest req, SocialWorld w, Person me, Club club)
        {
            ClubMember m = club.Member(me.Player.UserId);
            if (!m.CheckedIn)
            {
                m.CheckedIn = true;
                m.Today += w.Tables.everydayContribution;
                m.Week += w.Tables.everydayContribution;
            }
            req.Reply(0);
        }

        /// <summary>143: a red packet for a member who contributed yesterday, joined before today and has not drawn one.</summary>
        static void Draw(HttpRequest req, SocialWorld w, Person me, Club club)
        {
            ClubMember m = club.Member(me.Player.UserId);
            if (club.Packets.Count == 0 || !club.Fired.Contains(me.Player.UserId) || m.Joined.Date >= DateTime.Now.Date
                || club.Drawn.Any(d => d[0] == me.Player.UserId))
            {
                req.Error(10, "不能领取红包");
                return;
            }
            int money = club.Packets[w.Random.Next(club.Packets.Count)];
            club.Packets.Remove(money);
            club.Drawn.Add(new[] { me.Player.UserId, money });
            me.Player.Money += money;
            req.Reply(0, money);
        }

        /// <summary>146: the clubs by contribution this week, ten a page, then the player's club's place (0 none).</summary>
        static void ClubRank(HttpRequest req, SocialWorld w, Person me, Club mine)
        {
            List<Club> ranked = w.Clubs.OrderByDescending(c => c.Members.Sum(m => m.Week)).ThenBy(c => c.Id).ToList();
            int page = Math.Max(1, SocialServerPart.Int(req, 0));
            List<object> parts = ranked.Skip((page - 1) * PAGE).Take(PAGE).Select(c => (object)new UI_FactionRank.MsgResult_ClubInfo
            {
                clubId = c.Id, clubName = c.Name, clubLv = c.Lv, memberCount = c.Members.Count,
                weekLiveness = c.Members.Sum(m => m.Week), flagNum = c.Flag, maxCount = c.MaxCount,
            }).ToList();
            parts.InsertRange(0, new object[] { 0, parts.Count });
            parts.Add(mine == null ? 0 : ranked.IndexOf(mine) + 1);
            req.Reply(parts.ToArray());
        }

        /// <summary>321 rolls six dice (rolls a day from the table), 322 throws again those that are not six.</summary>
        static void Dice(HttpRequest req, SocialWorld w, Person me, bool roll)
        {
            if (roll ? me.Rolls >= w.Tables.restRollCount || me.Dice != null : me.Dice == null)
            {
                req.Error(11, roll ? "今日次数已用完" : "请先摇骰子");
                return;
            }
            if (roll)
            {
                me.Rolls++;
                me.Dice = new int[6];
            }
            else
            {
                int cost = FactionCost(w, me);
                if (me.Player.Diamond < cost)
                {
                    req.Error(12, "钻石不足");
                    return;
                }
                me.Player.Diamond -= cost;
                me.Changes++;
                me.RoundChanges++;
            }
            for (int i = 0; i < 6; i++)
                if (roll || me.Dice[i] != 6)
                    me.Dice[i] = w.Random.Next(1, 7);
            req.Reply(Wire.Le(x =>
            {
                x.Write(0);
                foreach (int d in me.Dice)
                    x.Write(d);
            }));
        }

        /// <summary>The next change's diamonds by the panel's rule (UI_FactionDice): free while the day's free changes last;
        /// when they were gone before this roll began, its place in the cost table is this roll's count, else the day's
        /// count past the free ones.</summary>
        static int FactionCost(SocialWorld w, Person me)
        {
            if (me.Changes < w.Tables.freeChangeTime)
                return 0;
            int place = (me.Changes - me.RoundChanges >= w.Tables.freeChangeTime ? me.RoundChanges : me.Changes - w.Tables.freeChangeTime) + 1;
            int cost = 0;
            foreach (ClubDiceCostInfo c in w.Tables.m_listClubDiceCostInfo)
                if (place >= c.min && place <= c.max)
                    cost = c.moneycost;
            return cost;
        }

        /// <summary>323: the dice's fish coins (by the sixes shown) credited to the aquarium's purse; the dice are put away.</summary>
        static void Claim(HttpRequest req, SocialWorld w, Person me, Club club)
        {
            if (me.Dice == null)
            {
                req.Error(13, "请先摇骰子");
                return;
            }
            int sixes = me.Dice.Count(d => d == 6);
            ClubDiceInfo award = w.Tables.m_listClubDiceInfo.FirstOrDefault(a => a.actCount == sixes);
            int coins = award == null ? 0 : award.awardArr[1];
            AquariumStore.Of(req.Server).Of(me.Player).FishCoin += coins;
            me.Dice = null;
            me.RoundChanges = 0;
            req.Reply(0, coins);
        }

        static void Chat(HttpRequest req, IEnumerable<ChatLine> lines)
        {
            List<object> parts = lines.Select(l => (object)new UI_FactionChat.ChatLineDef
            {
                iIndex = l.Index, iUserId = l.From.UserId, szName = l.From.NickName, iVipLv = l.From.Vip, szContent = l.Content,
            }).ToList();
            parts.Insert(0, new UI_FactionChat.ChatListResDef { iNum = parts.Count });
            req.Reply(parts.ToArray());
        }
    }
}
