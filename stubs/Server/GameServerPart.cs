// Stand-in for the game's servers: the fishing room's answers (the room's sub-messages on the main port, and
// the whole fish child port) through the handler registry (see HandlerRegistry.cs). The room model is
// World.cs's: its timer brings the fish, each sent to the room as a special-fish notice on one of the room's
// tracks; a shot costs its level x the bet, a net that hits live fish kills them and pays each fish's
// multiple x the bet of the shot, but a mini-game fish (BY_FishProfiles' use types 3 and 4) pays nothing:
// its kill goes to the mini-game part (SmallGameFishCaught). In a daily or quick match room shots and nets
// move no gold: the nets' pay is the match's points (MatchNet). The player's gun level (Player.Bet) is the highest
// bet of the room (Player.RoomBet is the one chosen); unlocking the next bet, the room's shop and the active
// skills are paid in diamonds. The room's award fish (roomCof.xml) fill the player's award pool (AwardPool; their net is taxed, see Pay), whose draw
// (0x30, 0x33) pays a prize of lotteryCof.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerUtil;

namespace BuYu.Server
{
    public class GameServerPart : IServerPart
    {
        // Room main port.
        const int AUTHEN_REQ = 0xE1, SERVER_UDP_INFO = 0x04, SERVER_EXTRA_INFO = 0x05, PROP_INFO = 0x25, FISH_MAIN = 0x4f;

        // Fish child port, client to server.
        const int LOGIN = BY_UDPConst.UDP_LOGIN_REQUEST_MSG, SHOOT = (int)MessageIdTable.eID_FISH_CLIENT_SHOOT, NET = 0x06,
            SHOUT = 0x09, BROKE = 0x11, CHAT = 0x12, USE_PROP = 0x18, PLAYER_LEVEL = BY_UDPConst.CURRENT_PLAYER_LEVEL_MSG,
            RELIEF = 0x45, CHANGE_BET = 0x60, SELECT_SEAT = 0x62, FREEZE_SHOT = (int)BY_GameUdpMsgType.UDP_FREEZE_REQUEST_REDIRECT, FREEZE_NET = 0x55,
            USE_SKILL = 0x25, UNLOCK_BET = 0x2c, USE_SUPPORT = 0x63, BUY_PROP = 0x64, PICK_PROP = 0x19, BOMB_BLAST = 0x27, NUMB_BLAST = 0x29,
            LOTTERY = 0x30, LOTTERY_CHOOSE = 0x33;

        // Fish child port, server to client (the others are BY_GameUdpMsgType's).
        const int FISH_STATUS_APPEAR = 0x37, LOTTERY_READY = 0x31;

        // Props (BY_PropId) and the states they start.
        public const int LockSeconds = 10;
        const int FREEZE_SECONDS = 5;
        const int GUN_LOCK = (int)BY_GameGlobalParam.GunStatus.GUNBASE_LOCKFISH_STATUS;

        /// <summary>The tracks of the room's tables (Assets/Resources/BY/Game/speUse/track.asset) the fish swim.</summary>
        static readonly int[] Tracks = { 1, 2, 3 };
        /// <summary>The formation fish, which sit at a place of their own instead of swimming a track: fish type -> its
        /// places (the bucket: BY_Bucket.m_position 1-4; the mussel: BY_Mejillon.m_position 1-3).</summary>
        public static readonly Dictionary<int, int[]> FormationPlaces = new Dictionary<int, int[]>
        {
            { 1000, new[] { 1, 2, 3, 4 } }, { 1002, new[] { 1, 2, 3 } },
        };
        /// <summary>The prop a fish drops to its killer, whose pick and use set off its blast: the all-screen bomb's
        /// bomb (0x27 answered by 0x28), the numb fish's potion (0x29 answered by 0x2b).</summary>
        public static readonly Dictionary<int, int> DropProps = new Dictionary<int, int> { { 29, 321 }, { 27, 323 } };

        /// <summary>Unlocking in the room raises the gun level a bet of the client's list at a time up to here; the forge goes on from it.</summary>
        public const int UnlockMax = 1000;
        public const int SkillSeconds = 10;
        /// <summary>The fish the gourd (prop 364) brings in.</summary>
        public const int GourdFish = 5;
        static readonly Random rng = new Random();
        public const int ShotInterval = 200;        // ms
        public const int ReliefGold = 1000;
        public const int ReliefTimes = 3;
        public const int FrameMs = 50;              // one toll-gate frame

        /// <summary>A match room's score of a net (room, shooter, gold the net paid): shots left and points, or null.</summary>
        public static Func<Room, Player, int, Tuple<ushort, uint>> MatchNet;
        /// <summary>A mini-game fish's kill (the net's request, the fish's use type), after the net's answer.</summary>
        public static Action<SocketRequest, int> SmallGameFishCaught;
        /// <summary>A draw of the award pool won and paid (the choice's request).</summary>
        public static Action<SocketRequest> LotteryDrawn;

        /// <summary>
        /// A player's award pool: the award fish killed towards a draw and how many it needs (lotteryCof.xml's [level]: the
        /// first draw fishNumNeedFirst, each next fishNumNeedAdd more, from fishNumNeedMin up to fishNumNeedMax), the gold the
        /// kills put in (each award fish's pay), and the level of a draw dealt and not yet chosen (-1 none).
        /// </summary>
        public class AwardPool
        {
            public int Caught, Need, Gold, Dealt = -1;
        }
        static readonly Dictionary<Player, AwardPool> pools = new Dictionary<Player, AwardPool>();
        static Utilities.ConfFileReader lotteryConf;
        /// <summary>Each room's award fish (roomCof.xml), by room id.</summary>
        static readonly Dictionary<int, int[]> awardFish = new Dictionary<int, int[]>();

        /// <summary>
        /// A room's toll gate (a row of the client's toll_gate.asset), and when it began: its frames count from there. Its time
        /// (iTollGateConTime) up, the gate passes (0x08, step InField: the client's fish school comes, its fish swim off) and the
        /// room's fish are gone; none come until, the client's change of background done (BY_BackGroundContain.CHANGE_TOLLGATE_END_TIME
        /// frames), the next gate (iNextTollGateID) begins (0x08, step 1) with its frames from 0. The room's timer turns it.
        /// </summary>
        public class TollGate
        {
            public int Id = 1;
            public DateTime Start = DateTime.UtcNow;
            public bool Passing;
        }
        static readonly Dictionary<Room, TollGate> tollGates = new Dictionary<Room, TollGate>();
        static Dictionary<int, TollGateInfoDef> tollGateRows;
        /// <summary>The bet of each shot in flight, by player and shot id, for its net's pay.</summary>
        readonly Dictionary<(Player, int), int> shotBets = new Dictionary<(Player, int), int>();
        readonly Dictionary<Player, int> reliefTaken = new Dictionary<Player, int>();
        /// <summary>The props dropped to each player and not yet picked, by click id; the blasts each player's used drops may set off.</summary>
        static readonly Dictionary<(Player, int), int> drops = new Dictionary<(Player, int), int>();
        static readonly Dictionary<Player, int> blasts = new Dictionary<Player, int>();
        /// <summary>The players whose gold changed outside the room's own answers in this stay (a stay starts from the server's gold).</summary>
        static readonly HashSet<Player> realign = new HashSet<Player>();

        /// <summary>
        /// The player's gold changed where the room does not see it: the room learns it as the client does from the
        /// server, on the next shot, which is refused as out of line (0x04, SHOT_FAIL_REALIGN) with the gold the server holds.
        /// </summary>
        public static void GoldChanged(Player player)
        {
            realign.Add(player);
        }
        static int nextClick = 1;

        public void Register(HandlerRegistry r)
        {
            r.RoomCreated += room =>
            {
                tollGates[room] = new TollGate();
                room.FishBorn += fish =>
                {
                    if (TurnTollGate(room))
                        room.Fish.Remove(fish.Uid);
                    else
                        room.Broadcast(RoomPort.Child, BY_UDPConst.SPE_FISH_CREATE_NOTICE_MSG, new object[] { FishNotice(room, fish) });
                };
            };
            r.Socket(RoomPort.Main, AUTHEN_REQ, AfterAuthen);
            r.Socket(RoomPort.Child, LOGIN, Login);
            r.Socket(RoomPort.Child, SELECT_SEAT, InRoom(SelectSeat));
            r.Socket(RoomPort.Child, CHANGE_BET, InRoom(ChangeBet));
            r.Socket(RoomPort.Child, SHOOT, InRoom(Shoot));
            r.Socket(RoomPort.Child, NET, InRoom(NetHit));
            r.Socket(RoomPort.Child, USE_PROP, InRoom(UseProp));
            r.Socket(RoomPort.Child, FREEZE_SHOT, InRoom(req =>
                req.Broadcast(FREEZE_SHOT, new UdpFreezeReqDef { cPos = Seat(req), cShotID = req.Read<UdpFreezeReqDef>().cShotID })));
            r.Socket(RoomPort.Child, FREEZE_NET, InRoom(FreezeNet));
            r.Socket(RoomPort.Child, BROKE, InRoom(req => req.Broadcast(BROKE, new BrokeReq { cPos = Seat(req) })));
            r.Socket(RoomPort.Child, RELIEF, InRoom(Relief));
            r.Socket(RoomPort.Child, SHOUT, InRoom(req => req.Broadcast(SHOUT, new ShoutReq { cPos = Seat(req) })));
            r.Socket(RoomPort.Child, CHAT, InRoom(req =>
                req.Broadcast(CHAT, new ChatReq { cPos = Seat(req), szChatContent = req.Read<ChatReq>().szChatContent })));
            r.Socket(RoomPort.Child, BUY_PROP, InRoom(BuyProp));
            r.Socket(RoomPort.Child, USE_SUPPORT, InRoom(UseSupport));
            r.Socket(RoomPort.Child, PICK_PROP, InRoom(PickProp));
            r.Socket(RoomPort.Child, BOMB_BLAST, InRoom(req => Blast(req, (int)BY_GameUdpMsgType.UDP_FILTER_INTERNET_RESPONSE)));
            r.Socket(RoomPort.Child, NUMB_BLAST, InRoom(req => Blast(req, (int)BY_GameUdpMsgType.UDP_BIGCOIN_INTERNET_RESPONSE)));
            r.Socket(RoomPort.Child, USE_SKILL, InRoom(UseSkill));
            r.Socket(RoomPort.Child, UNLOCK_BET, InRoom(UnlockBet));
            r.Socket(RoomPort.Child, LOTTERY, InRoom(Lottery));
            r.Socket(RoomPort.Child, LOTTERY_CHOOSE, InRoom(ChooseLottery));
            r.Socket(RoomPort.Child, PLAYER_LEVEL, InRoom(req => req.Reply(PLAYER_LEVEL, new CurrentPlayerLevel
            {
                cPlayerPos = Seat(req), iPlayerLevel = req.Player.Level, iPlayerExp = req.Player.Exp,
            })));
        }

        /// <summary>A child-port request of a seated player: dropped before the player's log in (0x01).</summary>
        static Action<SocketRequest> InRoom(Action<SocketRequest> handler)
        {
            return req =>
            {
                if (req.Player != null && req.Room != null && SeatOf(req.Room, req.Player) >= 0)
                    handler(req);
            };
        }

        static int SeatOf(Room room, Player player)
        {
            return Array.FindIndex(room.Seats, s => s != null && s.Player == player);
        }

        /// <summary>A daily or quick match room, whose shots and nets count the match's points, not gold.</summary>
        static bool PointsOnly(Room room)
        {
            MatchKind kind = MatchWorld.KindOf(room.Row.RoomId);
            return kind == MatchKind.Daily || kind == MatchKind.Fast;
        }

        static byte Seat(SocketRequest req)
        {
            return (byte)SeatOf(req.Room, req.Player);
        }

        int Frame(Room room)
        {
            return (int)((DateTime.UtcNow - tollGates[room].Start).TotalMilliseconds / FrameMs);
        }

        public static TollGate TollGateOf(Room room)
        {
            return tollGates[room];
        }

        /// <summary>Passes the room's toll gate, or begins the next, when its time is up (see TollGate); true while it passes.</summary>
        static bool TurnTollGate(Room room)
        {
            if (tollGateRows == null)
            {
                tollGateRows = new Dictionary<int, TollGateInfoDef>();
                (UnityEngine.Resources.Load("BY/" + FishTollGateUtil.TOLL_GATE_DATA_PATH) as Happy_BuYu.Data.BY_FishTollGateData).Decompression(ref tollGateRows);
            }
            TollGate gate = tollGates[room];
            TollGateInfoDef row = tollGateRows[gate.Id];
            double seconds = (DateTime.UtcNow - gate.Start).TotalSeconds;
            if (!gate.Passing && seconds >= row.iTollGateConTime)
            {
                gate.Passing = true;
                room.Fish.Clear();
            }
            else if (gate.Passing && seconds >= row.iTollGateConTime + BY_BackGroundContain.CHANGE_TOLLGATE_END_TIME * FrameMs / 1000.0)
            {
                gate.Passing = false;
                gate.Id = row.iNextTollGateID;
                gate.Start = DateTime.UtcNow;
            }
            else
                return gate.Passing;
            TollGateInfoDef next = tollGateRows[row.iNextTollGateID];
            room.Broadcast(RoomPort.Child, BY_UDPConst.UDP_TOLL_GATE_NOTICE_MSG, new object[] { new UdpTollGateNoticeDef
            {
                cShowEffect = (byte)(row.iNextTollGateID << 2 | (gate.Passing ? (int)PokerCommon.NMTable.Model.Define.FieldStep.InField : 1)),
                cTGSwatchAndLineup = (ushort)(next.iFishRandSwatchID | next.iFishFixedLinupID << 8),
            } });
            return gate.Passing;
        }

        /// <summary>The track a fish swims (the room's tables' track id), or a formation fish's place.</summary>
        public static int TrackOf(LiveFish fish)
        {
            int[] tracks = FormationPlaces.TryGetValue(fish.FishType, out int[] places) ? places : Tracks;
            return tracks[fish.Uid % tracks.Length];
        }

        SpeFishCreateNoticeDef FishNotice(Room room, LiveFish fish)
        {
            return new SpeFishCreateNoticeDef
            {
                sFishType = (ushort)fish.FishType, iMainID = (uint)fish.Uid, iTrackOrScript = (uint)TrackOf(fish),
                cFishLifeTime = (byte)(0x80 | (int)Room.FishLife.TotalSeconds),
                iCreateFrame = (uint)(Frame(room) - (int)((DateTime.UtcNow - fish.Born).TotalMilliseconds / FrameMs)),
            };
        }

        /// <summary>
        /// After the net part's 0xE8: the child port's tables (0x04: the one fish child port serves every table of the room
        /// list, so the client's child port for a table, main + 1 + (table - 1) / iMaxTableForOnePort, is main + 1), the room's
        /// type (0x05), the player's props (0x25), the gun (0x4f/0x0c), then the go-ahead to sit down (0x4f/0x0f).
        /// </summary>
        static void AfterAuthen(SocketRequest req)
        {
            if (req.Player == null || req.Room == null)
                return;
            req.Reply(SERVER_UDP_INFO, new ServerUdpInfoRes { iMaxTableForOnePort = Happy_BuYu.Lobby.BY_LBGlobalParam.m_iRoomDetailTables });
            req.Reply(SERVER_EXTRA_INFO, new ServerExtraInfoResDef { iGameRoomType = req.Room.Row.RoomId });
            List<object> props = new List<object> { new BuYuUserPropInfoResDef { iAllPropNum = req.Player.Props.Count } };
            props.AddRange(req.Player.Props.Select(kv => (object)new PokerCommon.Model.Msg.PropInfoDef { iPropID = kv.Key, iPropNum = kv.Value }));
            req.Reply(PROP_INFO, props.ToArray());
            req.Reply(FISH_MAIN, new FishMainInfoResDef { cChildTypeMsg = BuYuMsgTypeDef.USER_RECEIVE_WEAPON_RESP_CLI },
                new UserWeaponRes { iAllWeaponNum = 1 }, Gun(req.Player));
            req.Reply(FISH_MAIN, new FishMainInfoResDef { cChildTypeMsg = BuYuMsgTypeDef.USER_OPTION_RES_CLI });
        }

        /// <summary>The player's equipped gun (the goods part keeps it).</summary>
        static UserWeapon Gun(Player player)
        {
            return new UserWeapon { sPropID = GoodsStore.Of(player).EquippedGun, cPropUsed = 1 };
        }

        /// <summary>
        /// 0x01: the child port's log in (the user and token of the main port's player in that room): the
        /// toll gate (0x02) and the fish now in the room (their notices), the player's gun parameters (0x14),
        /// and each seated player's record and gun to everyone (0x13, 0x6a).
        /// </summary>
        void Login(SocketRequest req)
        {
            UdpLoginReqDef msg = req.Read<UdpLoginReqDef>();
            GameServer server = req.Session.Server;
            Player player = server.Players.ByToken(msg.iUserID, msg.szUserToken);
            Session main = player == null ? null : server.SessionsOf(player, RoomPort.Main).FirstOrDefault(s => s.Room != null);
            if (main == null || SeatOf(main.Room, player) < 0)
            {
                req.Reply(LOGIN + 1, new UdpLoginResDef { cResutAndTGID = 0 });
                return;
            }
            Room room = main.Room;
            req.Session.Player = player;
            req.Session.Room = room;
            player.RoomBet = player.Bet;
            realign.Remove(player);

            req.Reply(LOGIN + 1, new UdpLoginResDef
            {
                cResutAndTGID = (byte)(tollGates[room].Id << 2 | 1),
                cFishNumDataLen = (ushort)(XConvert.GetObjectSize<UdpLoginResDef>() << 6),
                iTGNowFrameIndex = Frame(room),
            });
            // The fish already there come as they came to the others, with their life, which a formation fish needs.
            foreach (LiveFish f in room.Fish.Values)
                req.Reply(BY_UDPConst.SPE_FISH_CREATE_NOTICE_MSG, FishNotice(room, f));
            AwardPool pool = PoolOf(server, player);
            req.Reply((int)BY_GameUdpMsgType.UDP_SHOT_EXTRA_PARAM, new MyselfExtraRes
            {
                usFireSpeed = ShotInterval, cMoveSpeed = 15, cShotMaxNum = 20, cShotMoveMaxSpeed = 30, uiPowerMax = 100,
                usCurMaxBetValue = (ushort)player.Bet, usNextBetValue = (ushort)NextBet(player.Bet), uiNextBetRedGem = (uint)UnlockDiamonds(NextBet(player.Bet)),
                uiNextBetAwardGold = (uint)UnlockGold(NextBet(player.Bet)), cCanReliefCount = (byte)(ReliefTimes - Relieved(player)),
                cBuyShoutSecondMoney = 1, cPhoneAwardStepCatched = (byte)pool.Caught, cPhoneAwardStepNeedCatch = (byte)pool.Need,
                uiPhoneAwardPool = (uint)pool.Gold,
            });
            for (int i = 0; i < Room.MaxSeats; i++)
            {
                Player p = room.Seats[i]?.Player;
                if (p == null)
                    continue;
                room.Broadcast(RoomPort.Child, (int)BY_GameUdpMsgType.UDP_PEOPLE_EXTRA_INFO_NOTICE, new object[]
                {
                    new PlayerExtraInfoNoticeDef
                    {
                        cPos = (byte)i, cDisplayPos = (byte)i, cCurExpLevel = (byte)p.Level, cVipType = (byte)p.Vip, sexType = p.Sex,
                        iUserID = p.UserId, iGoldNum = (uint)p.Money, iCurExpValue = (uint)p.Exp, cBetValue = (uint)p.RoomBet,
                        m_iCurMaxBetValue = p.Bet, sGunSeatPropId = (ushort)GoodsStore.Of(p).GunSeat,
                    },
                });
                room.Broadcast(RoomPort.Child, (int)BY_GameUdpMsgType.UDP_USE_EQUIPMENT_NOTICE, new object[]
                {
                    new UseEquipmentNotice { cPos = (byte)i, iUserID = p.UserId, usEquipmentNum = 1 }, Gun(p),
                });
            }
        }

        /// <summary>0x62: the player sits at the seat the main port gave (the display position is the seat).</summary>
        static void SelectSeat(SocketRequest req)
        {
            byte seat = Seat(req);
            req.Broadcast(SELECT_SEAT, new SelectSeatReq { cPos = seat, cSelectSeat = (sbyte)seat });
        }

        /// <summary>
        /// 0x60: a bet of the client's bet list from the room's min bet up to the player's gun level, or in a quick
        /// match room a turn's bet (BY_SpeedMatchProfile.m_iTurnBet); any other answers 0 (unchanged).
        /// </summary>
        static void ChangeBet(SocketRequest req)
        {
            uint bet = req.Read<ChangeBetReq>().cBetValue;
            bool turn = MatchWorld.KindOf(req.Room.Row.RoomId) == MatchKind.Fast && BY_SpeedMatchProfile.m_iTurnBet.Contains((int)bet);
            bool ok = BY_GlobalData.m_allBet.Contains((int)bet) && (turn || bet <= req.Player.Bet && bet >= req.Room.Row.MinBet);
            if (ok)
                req.Player.RoomBet = (int)bet;
            req.Broadcast(CHANGE_BET, new ChangeBetReq { cPos = Seat(req), cBetValue = ok ? bet : 0 });
        }

        /// <summary>
        /// 0x05: a shot costs its level x the bet; the room sees it fired (0x05), or the shooter alone hears
        /// that the gold is short or out of line (0x04, with the gold the server holds).
        /// </summary>
        void Shoot(SocketRequest req)
        {
            UdpShotReqSmall msg = req.Read<UdpShotReqSmall>();
            Player player = req.Player;
            int level = Math.Max(1, (msg.extraData >> 2) & 0x03);
            int cost = PointsOnly(req.Room) ? 0 : level * player.RoomBet;
            if (realign.Remove(player))
            {
                req.Reply((int)BY_GameUdpMsgType.UDP_SHOT_FAIL, new UdpShotFailNoticeDef
                {
                    cPos = Seat(req), cShotID = msg.cShotID, cFailType = (byte)BY_GameGlobalParam.ShotFailType.SHOT_FAIL_REALIGN,
                    iRealMoney = (uint)player.Money,
                });
                return;
            }
            if (player.Money < cost)
            {
                req.Reply((int)BY_GameUdpMsgType.UDP_SHOT_FAIL, new UdpShotFailNoticeDef
                {
                    cPos = Seat(req), cShotID = msg.cShotID, cFailType = (byte)BY_GameGlobalParam.ShotFailType.SHOT_FAIL_NOMONEY,
                    iRealMoney = (uint)player.Money,
                });
                return;
            }
            player.Money -= cost;
            TaskStore.Of(req.Session.Server, player).Profit -= cost;
            shotBets[(player, msg.cShotID)] = player.RoomBet;
            req.Broadcast(SHOOT, new UdpShotResSmall
            {
                cShotID = msg.cShotID, sAngleValue = msg.sAngleValue, usShotBodyType = msg.usShotBodyType,
                extraData = (byte)(Seat(req) << 6 | (msg.extraData & 0x3F)),
                usBetValue = (byte)Array.IndexOf(BY_GlobalData.m_allBet, player.RoomBet),
            });
        }

        /// <summary>
        /// 0x06: a net of the shot cShotID touched these fish; the live ones die and pay multiple x the
        /// shot's bet (a mini-game fish starts its game instead), and the room sees who died and the
        /// shooter's gold (0x06).
        /// </summary>
        void NetHit(SocketRequest req)
        {
            UdpShotNetReqSmall msg = req.Read<UdpShotNetReqSmall>();
            Player player = req.Player;
            int bet = shotBets.TryGetValue((player, msg.cShotID), out int b) ? b : player.RoomBet;
            shotBets.Remove((player, msg.cShotID));
            int index = XConvert.GetObjectSize<UdpShotNetReqSmall>();
            List<object> dead = new List<object>();
            List<object> extras = new List<object>();
            List<int> games = new List<int>();
            List<LiveFish> paying = new List<LiveFish>();
            int exp = 0;
            for (int i = 0; i < msg.cFishNum && index < req.Body.Length; i++)
            {
                UdpShotDeadFishInfoDef hit = XConvert.ToObject<UdpShotDeadFishInfoDef>(req.Body, ref index);
                if (!req.Room.Fish.TryGetValue((int)hit.iFishMainID, out LiveFish fish))
                    continue;
                req.Room.Fish.Remove(fish.Uid);
                int useType = req.Session.Server.Rooms.UseTypes.GetValueOrDefault(fish.FishType);
                if (BY_FishProfiles.CheckIsSmallGameFish(useType))
                    games.Add(useType);
                else
                {
                    paying.Add(fish);
                    exp += fish.Multiple;
                }
                UdpShotDeadFishInfoDef info = new UdpShotDeadFishInfoDef { iFishMainID = (uint)fish.Uid, sFishType = (ushort)fish.FishType };
                if (DropProps.TryGetValue(fish.FishType, out int prop))
                {
                    int click = nextClick++ % 0x100;
                    drops[(player, click)] = prop;
                    info.cExtraInfo = (byte)BY_GameGlobalParam.ReturnPlayExtraDataType.EXTRA_PROP_GOLD;
                    extras.Add(new UdpDeadFishExtraInfoDef { sPropID1 = (ushort)prop, cPropOneNum = 1, cPropClickID1 = (byte)click });
                }
                dead.Add(info);
            }
            int paid = Pay(req, paying, bet, out int awarded, out int pooled);
            if (!PointsOnly(req.Room))
            {
                player.Money += paid;
                TaskStore.Of(req.Session.Server, player).Profit += paid;
            }
            UdpShotNetResSmall res = new UdpShotNetResSmall
            {
                cShotID = msg.cShotID, usBetIndex = (byte)Math.Max(0, Array.IndexOf(BY_GlobalData.m_allBet, bet)),
                cFishNum = (byte)dead.Count, extraData = (byte)(Seat(req) << 6), iGoldNum = (uint)player.Money,
                cPhoneAwardFishNumAdd = (byte)awarded, uiPhoneAwardPoolAdd = (uint)pooled,
            };
            Tuple<ushort, uint> score = MatchNet?.Invoke(req.Room, player, paid);
            if (score != null)
            {
                res.extraData |= 1 << 5;
                res.usCurMatchShotNum = score.Item1;
                res.usCurMatchPoint = score.Item2;
            }
            dead.Insert(0, res);
            dead.AddRange(extras);
            req.Broadcast(NET, dead.ToArray());
            Earn(req, exp);
            foreach (int useType in games)
                SmallGameFishCaught?.Invoke(req, useType);
        }

        /// <summary>
        /// 0x18: a prop the player holds is used (result 0) and one is taken; without one, result 3. The
        /// lock prop locks the gun LockSeconds (0x0e); the freeze prop's shot comes next (0x35, 0x55).
        /// </summary>
        static void UseProp(SocketRequest req)
        {
            UsePropReq msg = req.Read<UsePropReq>();
            bool ok = TakeOne(req.Player, msg.iPropID);
            if (ok && DropProps.ContainsValue(msg.iPropID))
                blasts[req.Player] = blasts.GetValueOrDefault(req.Player) + 1;
            req.Broadcast(USE_PROP, new UsePropReq
            {
                cPosResult = (byte)(Seat(req) << 4 | (ok ? 0 : 3)), iPropID = msg.iPropID,
                sExtraDataA = msg.sExtraDataA, sExtraDataB = msg.sExtraDataB, iExtraDataC = msg.iExtraDataC,
            });
            if (ok && msg.iPropID == BY_PropId.PROP_ID_SUOD)
                req.Broadcast((int)BY_GameUdpMsgType.UDP_APPEAR_GUNSTATUS_NOTICE, GunStatusNotice(Seat(req), GUN_LOCK, LockSeconds));
        }

        /// <summary>
        /// A gun state for seconds, packed as BY_GameUdpGunCommand reads it: seat, state, a level
        /// multiple of 1.0, and the gun still able to use skills and cards, shoot and change.
        /// </summary>
        public static GunStatusAppearNoticeDef GunStatusNotice(int seat, int status, int seconds)
        {
            return new GunStatusAppearNoticeDef
            {
                cContinuedTime = (byte)seconds,
                iExtraData = (uint)seat << 30 | (uint)status << 23 | 1u << 16 | 0xFu << 6 | 10,
            };
        }

        /// <summary>0x55: the freeze shot's net stops each fish it touched for FREEZE_SECONDS (0x37).</summary>
        static void FreezeNet(SocketRequest req)
        {
            UdpFreezeNetReqDef msg = req.Read<UdpFreezeNetReqDef>();
            int index = XConvert.GetObjectSize<UdpFreezeNetReqDef>();
            for (int i = 0; i < msg.cFishNum && index < req.Body.Length; i++)
            {
                UdpShotDeadFishInfoDef hit = XConvert.ToObject<UdpShotDeadFishInfoDef>(req.Body, ref index);
                if (req.Room.Fish.ContainsKey((int)hit.iFishMainID))
                    req.Broadcast(FISH_STATUS_APPEAR, new FishStatusAppearNoticeDef
                    {
                        iMainID = hit.iFishMainID, cSubID = hit.cFishSubID, cContinuedTime = FREEZE_SECONDS,
                        iExtraData = (uint)BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS << 25 | 1u << 24,
                    });
            }
        }

        /// <summary>Takes one of a prop the player holds; false when they hold none.</summary>
        static bool TakeOne(Player player, int propId)
        {
            bool ok = player.Props.TryGetValue(propId, out int count) && count > 0;
            if (ok)
                player.Props[propId] = count - 1;
            return ok;
        }

        /// <summary>The bet after the gun level in the client's bet list, 0 from UnlockMax on.</summary>
        public static int NextBet(int bet)
        {
            int i = Array.IndexOf(BY_GlobalData.m_allBet, bet);
            return bet >= UnlockMax || i < 0 ? 0 : BY_GlobalData.m_allBet[i + 1];
        }

        /// <summary>The diamonds unlocking a bet costs: a tenth of it, at least 1.</summary>
        static int UnlockDiamonds(int bet)
        {
            return bet == 0 ? 0 : Math.Max(1, bet / 10);
        }

        /// <summary>The gold unlocking a bet gives: ten shots of it.</summary>
        static int UnlockGold(int bet)
        {
            return bet * 10;
        }

        /// <summary>
        /// 0x2c: the gun level goes up to the next bet for its diamonds and gives its gold; the room sees
        /// the new level and the next one's price (0x2d, result 0), or a refusal (result 1).
        /// </summary>
        static void UnlockBet(SocketRequest req)
        {
            Player p = req.Player;
            int next = NextBet(p.Bet), cost = UnlockDiamonds(next);
            NextUnlockBetRes res = new NextUnlockBetRes { cPos = Seat(req), cResult = 1 };
            if (next > 0 && p.Diamond >= cost)
            {
                p.Diamond -= cost;
                p.Bet = next;
                p.Money += UnlockGold(next);
                int after = NextBet(next);
                res.cResult = 0;
                res.usCurBetRedGemNum = (ushort)cost;
                res.uiCurBetAwardGold = (uint)UnlockGold(next);
                res.usCurBetValue = (ushort)next;
                res.usNextBetValue = (ushort)after;
                res.uiNextBetRedGemNum = (uint)UnlockDiamonds(after);
                res.uiNextBetAwardGold = (uint)UnlockGold(after);
            }
            req.Broadcast(UNLOCK_BET + 1, res);
        }

        /// <summary>
        /// 0x64: a prop of the room's shop (the client's shopCof.xml: id, diamonds, count) for its diamonds;
        /// the room sees what was bought and paid (0x64, error 0), or a refusal (error 1: too few diamonds, 3: not sold).
        /// </summary>
        static void BuyProp(SocketRequest req)
        {
            BuyPropReq msg = req.Read<BuyPropReq>();
            List<string> row = GoodsStore.Rows(req.Session.Server, "shopCof.xml").FirstOrDefault(f => f[0] == msg.usBuyPropID.ToString());
            int price = row == null ? 0 : int.Parse(row[1]), count = row == null ? 0 : int.Parse(row[2]);
            bool ok = row != null && req.Player.Diamond >= price;
            if (ok)
            {
                req.Player.Diamond -= price;
                req.Player.Props[msg.usBuyPropID] = req.Player.Props.GetValueOrDefault(msg.usBuyPropID) + count;
            }
            req.Broadcast(BUY_PROP, new BuyPropReq
            {
                cPos = Seat(req), cErrorType = (byte)(ok ? 0 : row == null ? 3 : 1), usBuyPropID = msg.usBuyPropID,
                usBuyPropNum = (ushort)(ok ? count : 0), usCostMoney = (ushort)(ok ? price : 0),
            });
        }

        /// <summary>
        /// 0x63: a support prop the player holds is used (error 0) and one is taken; without one, error 2. The
        /// room sees it thrown at one of the five throw points; the gourd (364) brings GourdFish of the room's
        /// fish in.
        /// </summary>
        static void UseSupport(SocketRequest req)
        {
            RealseFishReq msg = req.Read<RealseFishReq>();
            bool ok = TakeOne(req.Player, msg.usUseID);
            req.Broadcast(USE_SUPPORT, new RealseFishReq
            {
                cPos = Seat(req), cUseType = msg.cUseType, cErrorType = (byte)(ok ? 0 : 2), cThrowPoint = (byte)rng.Next(1, 6), usUseID = msg.usUseID,
            });
            if (ok && msg.usUseID == BY_PropId.PROP_ID_HULW)
                for (int i = 0; i < GourdFish; i++)
                    req.Room.Bring(DateTime.UtcNow);
        }

        /// <summary>0x19: the player picks a prop a dead fish dropped (its click id): it is theirs.</summary>
        static void PickProp(SocketRequest req)
        {
            PickPropReq msg = req.Read<PickPropReq>();
            if (drops.Remove((req.Player, msg.iClickId), out int prop))
                req.Player.Props[prop] = req.Player.Props.GetValueOrDefault(prop) + 1;
        }

        /// <summary>
        /// 0x27 / 0x29: the blast of a used drop (a bomb, a numb potion) reaches these fish: the live ones die and pay
        /// multiple x the bet, and the room sees who died and the blaster's gold (0x28 / 0x2b, the net's form, the
        /// numb fish named). Without a used drop to set it off, nothing.
        /// </summary>
        static void Blast(SocketRequest req, int answer)
        {
            BombFishReq msg = req.Read<BombFishReq>();
            Player player = req.Player;
            if (blasts.GetValueOrDefault(player) <= 0)
                return;
            blasts[player]--;
            int index = XConvert.GetObjectSize<BombFishReq>();
            List<object> dead = new List<object>();
            List<LiveFish> paying = new List<LiveFish>();
            int exp = 0;
            for (int i = 0; i < (msg.cPosAndcNum & 0x1F) && index < req.Body.Length; i++)
            {
                UdpShotDeadFishInfoDef hit = XConvert.ToObject<UdpShotDeadFishInfoDef>(req.Body, ref index);
                if (!req.Room.Fish.TryGetValue((int)hit.iFishMainID, out LiveFish fish) || BY_FishProfiles.CheckIsSmallGameFish(req.Session.Server.Rooms.UseTypes.GetValueOrDefault(fish.FishType)))
                    continue;
                req.Room.Fish.Remove(fish.Uid);
                paying.Add(fish);
                exp += fish.Multiple;
                dead.Add(new UdpShotDeadFishInfoDef { iFishMainID = (uint)fish.Uid, sFishType = (ushort)fish.FishType });
            }
            int paid = Pay(req, paying, player.RoomBet, out int awarded, out int pooled);
            player.Money += paid;
            dead.Insert(0, new UdpShotNetResSmall
            {
                cShotID = msg.cShotId, usBetIndex = (byte)Math.Max(0, Array.IndexOf(BY_GlobalData.m_allBet, player.RoomBet)),
                cFishNum = (byte)(dead.Count), extraData = (byte)(Seat(req) << 6), iGoldNum = (uint)player.Money, uiNumbFishMainID = msg.iNumbFishMain,
                cPhoneAwardFishNumAdd = (byte)awarded, uiPhoneAwardPoolAdd = (uint)pooled,
            });
            req.Broadcast(answer, dead.ToArray());
            Earn(req, exp);
        }

        /// <summary>The experience kills earn (the fish's multiples); the room sees the player's level and experience (0x2a).</summary>
        static void Earn(SocketRequest req, int exp)
        {
            if (exp <= 0)
                return;
            Player p = req.Player;
            p.AddExp(req.Session.Server, exp);
            req.Broadcast(PLAYER_LEVEL, new CurrentPlayerLevel { cPlayerPos = Seat(req), iPlayerLevel = p.Level, iPlayerExp = p.Exp });
        }

        /// <summary>The gun state each active skill (BY_SkillProfiles.ActiveSkill) starts.</summary>
        static readonly Dictionary<int, BY_GameGlobalParam.GunStatus> SkillStatus = new Dictionary<int, BY_GameGlobalParam.GunStatus>
        {
            { 104, BY_GameGlobalParam.GunStatus.GUNBASE_DOUBLESHOT_STATUS }, { 105, BY_GameGlobalParam.GunStatus.GUNBASE_TRIBLESHOT_STATUS },
            { 106, BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_ONE_STATUS }, { 107, BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_TWO_STATUS },
        };

        /// <summary>
        /// 0x25: an active skill is declared to the room (0x25, its record flag RECORD_DECLARE) and puts the gun
        /// in its state for SkillSeconds (0x0e); any other skill id is refused (result 1). The skill's price is
        /// the client's skill table's, which the stand-in does not have: it takes no diamonds.
        /// </summary>
        static void UseSkill(SocketRequest req)
        {
            UseSkillReqDef msg = req.Read<UseSkillReqDef>();
            bool ok = SkillStatus.TryGetValue(msg.cSkillId, out BY_GameGlobalParam.GunStatus status);
            req.Broadcast(USE_SKILL, new UseSkillNoticeDef
            {
                cPos = Seat(req), cResult = (sbyte)(ok ? 0 : 1), SkillId = msg.cSkillId,
                cMsgInfo = (byte)(ok ? (int)DeclarationSkillRecordFlag.RECORD_DECLARE << 4 : 0),
            });
            if (ok)
                req.Broadcast((int)BY_GameUdpMsgType.UDP_APPEAR_GUNSTATUS_NOTICE, GunStatusNotice(Seat(req), (int)status, SkillSeconds));
        }

        /// <summary>The player's award pool (a new one needs the first draw's award fish).</summary>
        public static AwardPool PoolOf(GameServer server, Player player)
        {
            if (!pools.TryGetValue(player, out AwardPool pool))
                pools[player] = pool = new AwardPool { Need = LotteryLevel(server, "fishNumNeedFirst") };
            return pool;
        }

        /// <summary>A number of lotteryCof.xml's [level].</summary>
        static int LotteryLevel(GameServer server, string key)
        {
            if (lotteryConf == null)
            {
                lotteryConf = new Utilities.ConfFileReader();
                lotteryConf.LoadStr(File.ReadAllText(TaskStore.ConfigFile(server, "lotteryCof.xml")));
            }
            return lotteryConf.GetInt("level", key, 0);
        }

        /// <summary>
        /// What a net's (or a blast's) kills pay at a bet: each fish's multiple x the bet. Those of the room's award fish count towards
        /// the killer's draw and put their pay in the award pool; a net that kills one is taxed as the client's BY_FishProfiles.GetFishGoldNum
        /// reads it (a tenth off multiples of 50 and more), the tax going into the pool too. Gives the award fish killed and the pool's gain.
        /// </summary>
        static int Pay(SocketRequest req, List<LiveFish> killed, int bet, out int awarded, out int pooled)
        {
            int room = req.Room.Row.RoomId;
            if (!awardFish.TryGetValue(room, out int[] types))
                awardFish[room] = types = GoodsStore.Rows(req.Session.Server, "roomCof.xml").Where(f => f[0] == room.ToString())
                    .SelectMany(f => f[7].Split('|')).Select(int.Parse).ToArray();
            List<LiveFish> award = killed.Where(f => types.Contains(f.FishType)).ToList();
            int tax = award.Count == 0 ? 0 : killed.Where(f => f.Multiple >= 50).Sum(f => f.Multiple / 10);
            awarded = award.Count;
            pooled = (award.Sum(f => f.Multiple) + tax) * bet;
            if (awarded > 0)
            {
                AwardPool pool = PoolOf(req.Session.Server, req.Player);
                pool.Caught += awarded;
                pool.Gold += pooled;
            }
            return (killed.Sum(f => f.Multiple) - tax) * bet;
        }

        /// <summary>A level's row of lotteryCof.xml (level, pool gold needed, prize names, ids, counts), or null.</summary>
        static List<string> LotteryRow(GameServer server, int level)
        {
            return GoodsStore.Rows(server, "lotteryCof.xml").FirstOrDefault(f => f[0] == level.ToString());
        }

        static int[] Prizes(string list)
        {
            return list.Split(',').Select(int.Parse).ToArray();
        }

        /// <summary>
        /// 0x30: a draw at a level once the award fish a draw needs are killed and the pool's gold reaches the level: the room
        /// sees the level's six prizes dealt (0x31); otherwise no draw.
        /// </summary>
        static void Lottery(SocketRequest req)
        {
            int level = req.Read<LotteryReq>().cAwardLvl;
            AwardPool pool = PoolOf(req.Session.Server, req.Player);
            List<string> row = LotteryRow(req.Session.Server, level);
            if (row == null || pool.Caught < pool.Need || pool.Gold < int.Parse(row[1]))
                return;
            pool.Dealt = level;
            req.Broadcast(LOTTERY_READY, new LotteryReadyNotice
            {
                cPos = Seat(req), usAwardID = Prizes(row[3]).Select(n => (ushort)n).ToArray(), uiAwardNum = Prizes(row[4]).Select(n => (uint)n).ToArray(),
            });
        }

        /// <summary>
        /// 0x33: the card chosen of a dealt draw: one of its six prizes at random is won and paid (gold, diamonds or a prop), the
        /// pool starts again (no award fish, fishNumNeedAdd more needed within fishNumNeedMin..fishNumNeedMax, no gold), and the
        /// room sees the prize's place and the pool (0x33, result 0); without a draw dealt, result 1.
        /// </summary>
        static void ChooseLottery(SocketRequest req)
        {
            GameServer server = req.Session.Server;
            AwardPool pool = PoolOf(server, req.Player);
            List<string> row = pool.Dealt < 0 ? null : LotteryRow(server, pool.Dealt);
            LotteryChooseReq res = new LotteryChooseReq { cPosResult = (byte)(Seat(req) << 6 | (row == null ? 1 : 0)) };
            if (row != null)
            {
                int prize = rng.Next(6), id = Prizes(row[3])[prize], count = Prizes(row[4])[prize];
                GoodsStore.Of(req.Player).Add(id, count);
                pool.Caught = pool.Gold = 0;
                pool.Dealt = -1;
                pool.Need = Math.Min(LotteryLevel(server, "fishNumNeedMax"), Math.Max(LotteryLevel(server, "fishNumNeedMin"), pool.Need + LotteryLevel(server, "fishNumNeedAdd")));
                res.cLotteryResult = (byte)prize;
                res.cNeedFish = (byte)pool.Need;
                res.uiPropID = (uint)id;
                res.uiPropNum = (uint)count;
            }
            req.Broadcast(LOTTERY_CHOOSE, res);
            if (row != null)
                LotteryDrawn?.Invoke(req);
        }

        int Relieved(Player player)
        {
            return reliefTaken.TryGetValue(player, out int n) ? n : 0;
        }

        /// <summary>0x45: a player who cannot pay the room's smallest shot gets ReliefGold, ReliefTimes times.</summary>
        void Relief(SocketRequest req)
        {
            Player player = req.Player;
            int taken = Relieved(player);
            if (taken >= ReliefTimes || player.Money >= req.Room.Row.MinBet)
                return;
            reliefTaken[player] = ++taken;
            player.Money += ReliefGold;
            req.Broadcast(RELIEF, new ReliefRes
            {
                cPos = Seat(req), cReliefType = (byte)ReliefType.NormalRelief, uiAddMoney = ReliefGold, leftTimes = (byte)(ReliefTimes - taken),
            });
        }
    }
}
