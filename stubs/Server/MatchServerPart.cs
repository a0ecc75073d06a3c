// Stand-in for the game's servers: the matches' lobby requests through the handler registry (see
// HandlerRegistry.cs): the quick match sign-up (its fee), the daily match's vigor, tickets, challenges and
// rank list (DailyNetSender), the grand prix's attempts and rank lists (GrandPrixNetSender). Replies are
// little-endian as DataInputStream reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.Daily;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Lobby.Net;

namespace BuYu.Server
{
    class MatchServerPart : IServerPart
    {
        const int SIGN_UP_FAST_MATCH = 0x3f, DAILY_INFO = 352, RECOVER_VIGOR = 353, BUY_VIGOR = 354, DAILY_RANK = 355,
            GRAND_INFO = 368, GRAND_DAY_RANK = 369, GRAND_WEEK_RANK = 370;
        const int TOKEN_EXPIRY = 97, PAGE = 10;

        public void Register(HandlerRegistry r)
        {
            r.Http(SIGN_UP_FAST_MATCH, Match(SignUpFast));
            r.Http(DAILY_INFO, Match(DailyInfo));
            r.Http(RECOVER_VIGOR, Match((req, m) => req.Reply(new DailyNetSender.MsgRecoverVigorResDef
            {
                iEnergy = m.Vigor, iEnergyStartTime = Wire.Ms(m.VigorStart),
            })));
            r.Http(BUY_VIGOR, Match(BuyVigor));
            r.Http(DAILY_RANK, Match(DailyRank));
            r.Http(GRAND_INFO, Match((req, m) => req.Reply(Wire.Le(w =>
            {
                w.Write(0);
                foreach (int v in new[] { m.GrandTimes, MatchWorld.Of(req.Server).GrandWeek.ScoreOf(req.Player), m.GrandToday, m.GrandShots, 1 })
                    w.Write(v);
            }))));
            r.Http(GRAND_DAY_RANK, Match(GrandDayRank));
            r.Http(GRAND_WEEK_RANK, Match((req, m) =>
            {
                List<KeyValuePair<Player, int>> week = MatchWorld.Of(req.Server).GrandWeek.Ranked();
                req.Reply(Wire.Le(w =>
                {
                    w.Write(0);
                    w.Write(week.Count);
                    Entry(w, week.Count > 0 ? week[0].Key : req.Player, week.Count > 0 ? week[0].Value : 0);
                }));
            }));
        }

        /// <summary>A logged-in player's request with the player's match record (the token-expired error without one).</summary>
        static Action<HttpRequest> Match(Action<HttpRequest, MatchPlayer> handler)
        {
            return req =>
            {
                if (req.Player == null)
                    req.Error(TOKEN_EXPIRY, "token expired");
                else
                    handler(req, MatchWorld.Of(req.Player));
            };
        }

        /// <summary>0x3f: the tier's fee is paid in gold (result 1: a closed room, no such tier or too little gold).</summary>
        static void SignUpFast(HttpRequest req, MatchPlayer m)
        {
            int roomId = req.Read<SignUpFastMtchReqDef>().iMatchType;
            speedMatchAttri tier = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType(roomId);
            RoomRow row = req.Server.Rooms.Rows.FirstOrDefault(x => x.RoomId == roomId);
            bool ok = tier != null && row != null && row.Open && req.Player.Money >= tier.iTicketPrice;
            if (ok)
                req.Player.Money -= tier.iTicketPrice;
            req.Reply(new SignUpFastMtchResDef { iResult = ok ? 0 : 1 });
        }

        /// <summary>352: vigor and when it began to come back, the daily tickets, and today's challenges of each match.</summary>
        static void DailyInfo(HttpRequest req, MatchPlayer m)
        {
            req.Reply(Wire.Le(w =>
            {
                w.Write(0);
                w.Write(m.Vigor);
                w.Write(Wire.Ms(m.VigorStart));
                w.Write((byte)1);
                w.Write(MatchWorld.DailyTicketId);
                w.Write(m.DailyTickets);
                w.Write(m.DailyTimes.Count);
                foreach (KeyValuePair<int, int> t in m.DailyTimes)
                {
                    w.Write(t.Key);
                    w.Write(t.Value);
                }
            }));
        }

        /// <summary>354: DailyData.buyNeedTicketNum coupons for buyGetVigourValue vigor, below maxVigorValue (result 1 otherwise).</summary>
        static void BuyVigor(HttpRequest req, MatchPlayer m)
        {
            bool ok = req.Player.Coupon >= DailyData.buyNeedTicketNum && m.Vigor < DailyData.maxVigorValue;
            if (ok)
            {
                req.Player.Coupon -= DailyData.buyNeedTicketNum;
                m.Vigor += DailyData.buyGetVigourValue;
            }
            req.Reply(Wire.Le(w => w.Write(ok ? 0 : 1)));
        }

        /// <summary>A rank list entry: id, name, level, head url, sex, score.</summary>
        static void Entry(BinaryWriter w, Player p, int score)
        {
            w.Write(p.UserId);
            w.Str(p.NickName, 64);
            w.Write(p.Level);
            w.Str(string.Empty, 256);
            w.Write(p.Sex == 1 ? 0 : 1);
            w.Write(score);
        }

        /// <summary>355: a page (10 a page, from 1) of the match's scores today, then the player's rank and score if any.</summary>
        static void DailyRank(HttpRequest req, MatchPlayer m)
        {
            DailyNetSender.MsgDailyRankReqDef msg = req.Read<DailyNetSender.MsgDailyRankReqDef>();
            Scores scores = MatchWorld.Of(req.Server).DailyScores(msg.raceType);
            List<KeyValuePair<Player, int>> page = scores.Ranked().Skip((Math.Max(1, msg.page) - 1) * PAGE).Take(PAGE).ToList();
            int rank = scores.RankOf(req.Player);
            req.ReplyList(page, (w, e) => Entry(w, e.Key, e.Value), w =>
            {
                w.Write(rank > 0 ? 1 : 0);
                if (rank > 0)
                {
                    w.Write(rank);
                    w.Write(scores.ScoreOf(req.Player));
                }
            });
        }

        /// <summary>369: today's grand prix scores, then the player's rank (0: none) when the list is not empty.</summary>
        static void GrandDayRank(HttpRequest req, MatchPlayer m)
        {
            Scores day = MatchWorld.Of(req.Server).GrandDay;
            List<KeyValuePair<Player, int>> ranked = day.Ranked();
            req.ReplyList(ranked, (w, e) => Entry(w, e.Key, e.Value), w =>
            {
                if (ranked.Count > 0)
                    w.Write(day.RankOf(req.Player));
            });
        }
    }
}
