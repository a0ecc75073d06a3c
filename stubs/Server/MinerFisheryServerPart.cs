// Stand-in for the game's servers: the fishing room's two mini-games on the fish child port, the
// guessing game (129, Fishery.UI_MourreSender) and seek-treasure (130, UI_SeekTreasureSender). A round
// costs BaseMoney of the player's gold. The guessing game starts from the room's add button (act 2 ->
// act 1, then act 3 opens it after StartDelay); seek-treasure starts when the player's shot kills a
// seek-treasure fish (use type 4, GameServerPart.SmallGameFishCaught): act 1 offers the game's button
// for EntrySeconds (unused, it is given up and the stake comes back), and the player's act 2 opens it at once (act 3). Each
// pick is answered with act 5 and the round ends with act 7 and its award. The stand-in's hands and
// chests are fixed, not random: the guessing game shows rock, scissors, paper in turn (round 1, 2, 3
// ...), and in seek-treasure the first chest (the client's choice 1) is the bomb while every other
// chest adds ChestRate% of the base per chest opened so far. A lost round keeps its pool (the client shows
// base + pool, what was lost) and pays nothing. The client takes the stake off at act 1 and adds the award at
// act 7 after a give-up (the client's or the stand-in's act 6), or else when the game's panel closes: the room's
// gold follows the server's without a realign.
using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

namespace BuYu.Server
{
    class MinerFisheryServerPart : IServerPart
    {
        const int MOURRE = 129, SEEK = 130;
        const byte FEE_TAKEN = 1, APPLY = 2, START = 3, PICK = 4, RESULT = 5, GIVE_UP = 6, END = 7;
        public const int BaseMoney = 1000, RoundSeconds = 30, StartDelay = 3, EntrySeconds = 30, Picks = 3, ChestRate = 10;

        class Round
        {
            public int Game, Pool, Left, Picked;
            public bool Over, Waiting;
            public Session Session;
        }

        // Static, as the kill hook is (a second GameServer in the process registers it again).
        static readonly Dictionary<Player, Round> rounds = new Dictionary<Player, Round>();

        public void Register(HandlerRegistry r)
        {
            foreach (int game in new[] { MOURRE, SEEK })
                r.Socket(RoomPort.Child, game, req => Handle(req, game));
            GameServerPart.SmallGameFishCaught = Caught;
            r.SessionClosed += session =>
            {
                if (session.Player != null && rounds.TryGetValue(session.Player, out Round round) && round.Session == session)
                    Finish(session.Player, round, 0);
            };
        }

        void Handle(SocketRequest req, int game)
        {
            if (req.Player == null || req.Body.Length < 4)
                return;
            byte act = req.Body[1], choice = req.Body[3];
            rounds.TryGetValue(req.Player, out Round round);
            if (act == APPLY && (round == null || round.Over))
                Apply(req, game);
            else if (round == null || round.Over || round.Game != game)
                return;
            else if (act == APPLY && round.Waiting)
                Open(req.Player, round, req.Session.Server);
            else if (act == PICK && round.Left > 0)
                Pick(req.Player, round, choice);
            else if (act == GIVE_UP)
            {
                Send(round, GIVE_UP);
                Finish(req.Player, round, BaseMoney + round.Pool);
            }
        }

        /// <summary>Takes the base stake; the round opens StartDelay seconds later (on the server's lock).</summary>
        void Apply(SocketRequest req, int game)
        {
            Player player = req.Player;
            if (player.Money < BaseMoney)
            {
                Send(new Round { Game = game, Left = Picks, Session = req.Session }, START, startResult: 1);
                return;
            }
            Round round = TakeStake(player, req.Session, game, StartDelay);
            GameServer server = req.Session.Server;
            server.After(TimeSpan.FromSeconds(StartDelay), () => { if (!round.Over) Open(player, round, server); });
        }

        /// <summary>
        /// A seek-treasure fish killed by the player with no round on: the stake is taken and the game's
        /// button offered for EntrySeconds; a round not opened by then is given up (act 6), the stake given back.
        /// </summary>
        static void Caught(SocketRequest req, int useType)
        {
            Player player = req.Player;
            bool playing = rounds.TryGetValue(player, out Round open) && !open.Over;
            if (useType != BY_FishProfiles.m_fishUseType_SmallGameFish_Box || playing || player.Money < BaseMoney)
                return;
            Round round = TakeStake(player, req.Session, SEEK, EntrySeconds);
            round.Waiting = true;
            req.Session.Server.After(TimeSpan.FromSeconds(EntrySeconds), () => { if (round.Waiting) { Send(round, GIVE_UP); Finish(player, round, BaseMoney); } });
        }

        /// <summary>A new round of the game: the stake is taken and act 1 tells the client (with its seconds).</summary>
        static Round TakeStake(Player player, Session session, int game, int leftSecond)
        {
            Round round = new Round { Game = game, Left = Picks, Session = session };
            player.Money -= BaseMoney;
            rounds[player] = round;
            Send(round, FEE_TAKEN, leftSecond: leftSecond);
            return round;
        }

        /// <summary>Opens the round (act 3); when its RoundSeconds are over it ends with what it holds.</summary>
        static void Open(Player player, Round round, GameServer server)
        {
            round.Waiting = false;
            Send(round, START, leftSecond: RoundSeconds, leftTimes: Picks);
            server.After(TimeSpan.FromSeconds(RoundSeconds + 2), () => Finish(player, round, BaseMoney + round.Pool));
        }

        void Pick(Player player, Round round, byte choice)
        {
            round.Left--;
            round.Picked++;
            int add = 0;
            if (round.Game == MOURRE)
            {
                // 1 rock, 2 scissors, 3 paper; rock beats scissors, scissors paper, paper rock.
                int hand = (round.Picked - 1) % 3 + 1;
                int result = choice == hand ? 0 : (choice % 3 + 1 == hand ? 2 : 1);
                if (result == 2)
                    round.Pool += add = BaseMoney;
                Send(round, RESULT, choice: choice, add: add, serverChoose: (byte)hand, last: (byte)result);
                if (result == 1)
                    Finish(player, round, 0);
            }
            else
            {
                bool bomb = choice == 1;
                if (!bomb)
                    round.Pool += add = BaseMoney * ChestRate * round.Picked / 100;
                Send(round, RESULT, choice: choice, add: add, rate: bomb ? 0 : ChestRate * round.Picked, last: (byte)(bomb ? 2 : 1));
                if (bomb)
                    Finish(player, round, 0);
            }
        }

        /// <summary>Ends the round once: act 7 with the award, which the player's gold gets.</summary>
        static void Finish(Player player, Round round, int award)
        {
            if (round.Over)
                return;
            round.Over = true;
            player.Money += award;
            Send(round, END, award: award);
        }

        /// <summary>
        /// The reply both games read by hand: type, act, startResult, choice (bytes), then leftSecond,
        /// baseMoney, poolMoney, leftTimes, addPoolMoney, and the guessing game's award with its hands
        /// (bytes), or seek-treasure's rate and award with the chest result (a byte).
        /// </summary>
        static void Send(Round round, byte act, byte startResult = 0, byte choice = 0, int leftSecond = 0, int leftTimes = -1,
            int add = 0, int award = 0, int rate = 0, byte serverChoose = 0, byte last = 0)
        {
            byte[] data = MinerServerPart.Le(w =>
            {
                w.Write((byte)round.Game);
                w.Write(act);
                w.Write(startResult);
                w.Write(choice);
                w.Write(leftSecond);
                w.Write(BaseMoney);
                w.Write(round.Pool);
                w.Write(leftTimes < 0 ? round.Left : leftTimes);
                w.Write(add);
                if (round.Game == MOURRE)
                {
                    w.Write(award);
                    w.Write(serverChoose);
                }
                else
                {
                    w.Write(rate);
                    w.Write(award);
                }
                w.Write(last);
            });
            round.Session.Send(round.Game, data);
        }
    }
}
