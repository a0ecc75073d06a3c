using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using BuYu.Server;
using Happy_BuYu.Data;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Net.Interface;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;
using Xunit;
using static BuYu.Tests.RoomAim;

namespace BuYu.Tests
{
    /// <summary>
    /// The fishing room, played as a person plays it: the Player logs in, enters the classic
    /// room from the lobby and shoots with the mouse, against the server stand-in (GameServerPart).
    /// </summary>
    public class GameTests : IDisposable, IClassFixture<StandInFixture>
    {
        const string ChooseScene = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/BY_LbChooseScenePanel";
        /// <summary>The choose-room panel's first table (its rows share a name; a path finds the first).</summary>
        const string FirstTable = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_ChooseRoomPanel/roomTable/roomInfo(Clone)";
        const string Room = "HappyUI_li/UICamera";
        const string MyGold = Room + "/Anchor/BY_PlayMainPanel/widge1/gold_num_lab";
        const string PlaneInfo = Room + "/CenterAnchor/BY_PlaneInfoPanel";
        const string Operation = Room + "/TopRightAnchor/BY_OperationPanel";
        const string Pause = Operation + "/btn_Pause";
        const string LockStatus = "gunContain/Gun_0/gun_status_6(Clone)";
        const string PausePanel = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_GamePause";
        const string AwardPool = Room + "/TopLeftAnchor/BY_AwardPoolPanel";
        const string Lottery = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_Lottery";
        const string LotteryCards = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_ChooseLotteryPanel";
        const string FishSchool = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_FishSchool";
        const string BullMask = Room + "/BottomAnchor/BY_BullPanel/mask_collider";
        const string MatchAlert = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_ShowLeftDownBtnAlertUI";
        const int Shoot = 0x05, Net = 0x06;

        readonly GameServer server;
        readonly string home = PlayerRun.NewHome();
        readonly BuYu.Server.Player player;
        /// <summary>What the stand-in did for this player, in order: each shot's cost, each net's pay and the fish it killed.</summary>
        readonly List<int> shotCosts = new List<int>();
        readonly List<(int paid, List<LiveFish> killed)> nets = new List<(int, List<LiveFish>)>();
        int lastMoney;

        public GameTests(StandInFixture fixture)
        {
            server = fixture.Server;
            // A guest who has played before (as LobbyTests' log in).
            player = server.Players.Login(string.Empty, 0);
            player.Level = 2;
            File.WriteAllText(Path.Combine(home, "BuYu", "PlayerPrefs.json"), "{\"GuestId\":" + player.GuestId + "}");
            // The room's answers run one at a time: after each shot or net of this player, its gold tells what it cost or paid.
            Dictionary<int, LiveFish> alive = new Dictionary<int, LiveFish>();
            server.Handlers.Socket(RoomPort.Child, Shoot, req =>
            {
                if (req.Player != player)
                    return;
                shotCosts.Add(lastMoney - player.Money);
                lastMoney = player.Money;
                foreach (LiveFish fish in req.Room.Fish.Values)
                    alive[fish.Uid] = fish;
            });
            server.Handlers.Socket(RoomPort.Child, Net, req =>
            {
                if (req.Player != player)
                    return;
                UdpShotNetReqSmall msg = req.Read<UdpShotNetReqSmall>();
                int index = XConvert.GetObjectSize<UdpShotNetReqSmall>();
                List<LiveFish> killed = new List<LiveFish>();
                for (int i = 0; i < msg.cFishNum && index < req.Body.Length; i++)
                {
                    UdpShotDeadFishInfoDef hit = XConvert.ToObject<UdpShotDeadFishInfoDef>(req.Body, ref index);
                    if (alive.Remove((int)hit.iFishMainID, out LiveFish fish) && !req.Room.Fish.ContainsKey(fish.Uid))
                        killed.Add(fish);
                }
                nets.Add((player.Money - lastMoney, killed));
                lastMoney = player.Money;
            });
        }

        public void Dispose()
        {
            PlayerRun.DeleteHome(home);
        }

        /// <summary>The room the player sits in (its fish child port session), or null.</summary>
        Room MyRoom()
        {
            return RoomOf(server, player);
        }

        int MySeat()
        {
            Room room = MyRoom();
            return room == null ? -1 : Array.FindIndex(room.Seats, s => s != null && s.Player == player);
        }

        /// <summary>From the start to the classic room, seated with the gold given (set once the lobby is
        /// up, after any log-in gifts), which the room shows.</summary>
        void EnterRoom(PlayerRun p, int money)
        {
            Assert.True(p.GuestLogIn(), p.Log);
            SitDown(p, money);
        }

        /// <summary>From the lobby to the classic room, seated with the gold given.</summary>
        void SitDown(PlayerRun p, int money)
        {
            p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
            Assert.True(p.Until(() => p.Tree(ChooseScene + "/SceneInfo_1/scene_tex") != null), p.Log);
            player.Money = lastMoney = money;
            p.Click(ChooseScene + "/btn_ChooseRoom/BtnStart");
            Assert.True(p.Until(() => MySeat() >= 0 && p.Label(MyGold) == money.ToString()), p.Log);
        }

        /// <summary>A live fish of the room well inside the screen, once there is one.</summary>
        LiveFish AFish(PlayerRun p)
        {
            LiveFish fish = null;
            Assert.True(p.Until(() => (fish = InView(server, player)) != null), p.Log);
            return fish;
        }

        /// <summary>Shoots once at a fish, aiming where it will be when the shot arrives, and waits for the shot's net.</summary>
        void ShootAtAFish(PlayerRun p)
        {
            LiveFish target = AFish(p);
            int shots = shotCosts.Count, netsBefore = nets.Count;
            ClickAt(p, Ahead(target));
            Assert.True(p.Until(() => shotCosts.Count > shots && nets.Count > netsBefore), p.Log);
        }

        /// <summary>The bullets on the client's screen (the shot layer's active shots).</summary>
        static int Bullets(PlayerRun p)
        {
            return (p.Tree("shotContain") ?? new List<string>()).Count(l => l.StartsWith("  shot_"));
        }

        [Fact]
        public void EnteringARoomSeatsThePlayerAndFishAppear()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 10000);
                Assert.Equal(0, MySeat());
                // The room's fish come on its tracks; the client shows them under its fish layer.
                Assert.True(p.Until(() => MyRoom().Fish.Count > 0 && (p.Tree("fishContain") ?? new List<string>()).Any(l => l.Trim().EndsWith("(Clone)"))), p.Log);
            }
        }

        [Fact]
        public void ANewPlayersCircleGuideShowsNoArrow()
        {
            // Level 1 without experience: the room opens with the newcomer's circle guide.
            player.Level = 1;
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 10000);
                Assert.True(p.Until(() => p.Tree(Operation + "/tip_obj/tm_Circle") != null), p.Log);
                // The hints' arrow and hand sit in tm_Arrow, which the circle guide hides.
                Assert.DoesNotContain(p.Tree(Operation + "/tip_obj"), l => l.Trim() == "spr_Arrow" || l.Trim() == "spr_yingdao_shou");
            }
        }

        [Fact]
        public void ShotAtAFishKillsItAndPaysItsMultipleTimesTheBet()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 100000);
                for (int i = 0; i < 5 && nets.All(n => n.killed.Count == 0); i++)
                    ShootAtAFish(p);
                int bet = player.RoomBet;
                Assert.All(shotCosts, cost => Assert.Equal(bet, cost));
                Assert.Contains(nets, n => n.killed.Count > 0);
                foreach ((int paid, List<LiveFish> killed) in nets)
                    Assert.Equal(killed.Sum(f => f.Multiple) * bet, paid);
                // The client's gold follows: the start, less the shots, plus the kills.
                Assert.Equal(100000 - shotCosts.Sum() + nets.Sum(n => n.paid), player.Money);
                Assert.True(p.Until(() => p.Label(MyGold) == player.Money.ToString()), p.Log);
            }
        }

        [Fact]
        public void ChangingTheBetChangesWhatAShotCosts()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                player.Bet = 50;
                EnterRoom(p, 100000);
                // Sitting down asks for the highest bet the player may use: the gun level.
                Assert.True(p.Until(() => player.RoomBet == 50), p.Log);
                p.Click(PlaneInfo + "/minus_btn");
                Assert.True(p.Until(() => player.RoomBet < 50), p.Log);
                int bet = player.RoomBet;
                // A tap while the gun still takes the new bet (CHANGE_GUN) is dropped: tap again.
                Assert.True(p.Until(() =>
                {
                    if (shotCosts.Count > 0)
                        return true;
                    ClickAt(p, new Vector2(640, 600));
                    return false;
                }), p.Log);
                Assert.Equal(bet, shotCosts[0]);
            }
        }

        [Fact]
        public void FiringWithTooLittleGoldTakesTheBrokePath()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 0);
                // No shot goes out; the seat shows it is broke and offers the relief (a tap while the room's
                // entry still holds the gun is dropped: tap again).
                Assert.True(p.Until(() =>
                {
                    if (p.Tree(PlaneInfo + "/pochan_spr_0") != null && p.Tree(PlaneInfo + "/jiuJiBtn") != null)
                        return true;
                    ClickAt(p, new Vector2(640, 600));
                    return false;
                }), p.Log);
                Assert.Empty(shotCosts);
            }
        }

        [Fact]
        public void GoingBrokeWaitsTheReliefTimeThenPaysTheRelief()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 0);
                Assert.True(p.Until(() =>
                {
                    if (p.Tree(PlaneInfo + "/jiuJiBtn") != null)
                        return true;
                    ClickAt(p, new Vector2(640, 600));
                    return false;
                }), p.Log);
                System.Diagnostics.Stopwatch broke = System.Diagnostics.Stopwatch.StartNew();
                // The first of three claims waits the relief table's second row (reliefCof.xml: 10 s): a tap before brings nothing.
                p.Click(PlaneInfo + "/jiuJiBtn");
                p.Wait(1);
                Assert.Equal(0, player.Money);
                Assert.True(p.Until(() =>
                {
                    p.Click(PlaneInfo + "/jiuJiBtn");
                    return player.Money == GameServerPart.ReliefGold;
                }), p.Log);
                Assert.True(broke.Elapsed.TotalSeconds >= 7, broke.Elapsed.ToString());
                Assert.True(p.Until(() => p.Label(MyGold) == GameServerPart.ReliefGold.ToString()), p.Log);
            }
        }

        [Fact]
        public void APropBoughtInTheRoomCostsItsDiamondsAndIsUsed()
        {
            // The room's shop sells to guns of 10 and more; the gourd (prop_3, 364) sells at 5 diamonds (shopCof.xml).
            player.Bet = 10;
            player.Diamond = 100;
            int used = 0;
            server.Handlers.Socket(RoomPort.Child, 0x63, req => { if (req.Player == player) used++; });
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 10000);
                Assert.Equal(0, player.Props.GetValueOrDefault(BY_PropId.PROP_ID_HULW));
                p.Click(Operation + "/prop_3_btn");
                Assert.True(p.Until(() => p.Tree(PlayerRun.Alert + "/alert_confirm_btn") != null), p.Log);
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                // Bought, the prop is used at once: the gourd is thrown and its fish come.
                Assert.True(p.Until(() => used == 1), p.Log);
                p.Wait(1);
                Assert.Equal(1, used);
                Assert.Equal(95, player.Diamond);
                Assert.Equal(0, player.Props[BY_PropId.PROP_ID_HULW]);
                Assert.True(p.Until(() => p.Label(Room + "/Anchor/BY_PlayMainPanel/widge1/gem_num_lab") == "95"), p.Log);
            }
        }

        [Fact]
        public void TheNumbFishKilledSetsOffItsBlast()
        {
            // Room 2 (a gun of 10) brings the numb fish (27, BY_NumbFish) after its plain fish. Its kill drops a potion
            // (323) to the killer, who picks it, uses it and sets off its blast: the blast's answer (0x2b) pays what it reached.
            player.Bet = 10;
            List<int> sent = new List<int>();
            foreach (int type in new[] { 0x19, 0x18, 0x29 })
                server.Handlers.Socket(RoomPort.Child, type, req => { if (req.Player == player) sent.Add(type); });
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 100000);
                Assert.Equal(2, MyRoom().Row.RoomId);
                LiveFish numb = null;
                Assert.True(p.Until(() => (numb = InView(server, player, 27)) != null), p.Log);
                Assert.True(p.Until(() =>
                {
                    if (nets.Any(n => n.killed.Any(f => f.Uid == numb.Uid)))
                        return true;
                    lock (server.Sync)
                        if (!MyRoom().Fish.ContainsKey(numb.Uid))
                            return false;
                    ClickAt(p, Ahead(numb));
                    return false;
                }), p.Log);
                Assert.True(p.Until(() => sent.Contains(0x29)), p.Log);
                Assert.Equal(new[] { 0x19, 0x18, 0x29 }, sent.SkipWhile(t => t != 0x19).Take(3));
                Assert.Equal(0, player.Props.GetValueOrDefault(323));
                // Once every shot has netted, the gold on screen is the server's, the blast's pay included.
                Assert.True(p.Until(() => p.Label(MyGold) == player.Money.ToString()), p.Log);
            }
        }

        [Fact]
        public void LockWaitsForAFishThenShootsItForTheLockTime()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 100000);
                int locks = player.Props.GetValueOrDefault(BY_PropId.PROP_ID_SUOD);
                Assert.True(locks > 0);
                p.Click(Operation + "/prop_1_btn");
                // The stand-in locks the gun (status 6) for LockSeconds; the gun shows the lock.
                Assert.True(p.Until(() => p.Tree(LockStatus) != null), p.Log);
                Assert.Equal(locks - 1, player.Props[BY_PropId.PROP_ID_SUOD]);
                // Until a fish is picked the lock's time stands still and the gun waits.
                p.Wait(GameServerPart.LockSeconds + 1);
                Assert.NotNull(p.Tree(LockStatus));
                Assert.Empty(shotCosts);
                // A click on a fish picks it: the gun fires at it by itself until the lock's time is out.
                ClickAt(p, OnScreen(FishAt(AFish(p), 0.2)));
                p.Wait(3);
                Assert.True(shotCosts.Count > 3, p.Log);
                Assert.True(p.Until(() => p.Tree(LockStatus) == null), p.Log);
                int shots = shotCosts.Count;
                p.Wait(2);
                Assert.Equal(shots, shotCosts.Count);
            }
        }

        [Fact]
        public void ALockFiresAfterAGuessingRoundsStake()
        {
            const string miniGames = Room + "/TopLeftAnchor/UI_GameTypeChoose";
            const string mourre = "MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_Mourre";
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 100000);
                // The round takes the 1000 stake (act 1), which the room takes off; closed at once, it gives the stake back.
                p.Click(miniGames + "/btn_Add");
                Assert.True(p.Until(() =>
                {
                    if (p.Tree(mourre) == null)
                        p.Click(miniGames + "/btn_Obj_0");
                    return p.Label(mourre + "/lab_Pond_num") == "1000+0";
                }), p.Log);
                p.Click(mourre + "/btn_Close");
                p.Click(PlayerRun.Alert + "/alert_confirm_btn");
                Assert.True(p.ClickUntil("MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_ShowAwardUI04/btn_Ok", () => p.Tree(mourre) == null), p.Log);
                Assert.True(p.Until(() => p.Label(MyGold) == "100000" && player.Money == 100000), p.Log);
                // The gold agrees: the lock's shots are not refused as out of line, and it fires at the fish.
                p.Click(Operation + "/prop_1_btn");
                Assert.True(p.Until(() => p.Tree(LockStatus) != null), p.Log);
                ClickAt(p, OnScreen(FishAt(AFish(p), 0.2)));
                p.Wait(3);
                Assert.True(shotCosts.Count > 3, p.Log);
            }
        }

        [Fact]
        public void TheGunFiresAfterARealignThatCleared20Bullets()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 100000);
                // A press while the gun still takes the room's bet (CHANGE_GUN, as the room opens) is ignored: press again until it fires, then hold.
                Assert.True(p.Until(() =>
                {
                    if (Bullets(p) > 0)
                        return true;
                    p.Command("mouse 640 700 up");
                    p.Command("mouse 640 700 down");
                    return false;
                }), p.Log);
                Assert.True(p.Until(() => Bullets(p) >= 10), p.Log);
                // Gold moved outside the room's answers (GoldChanged, as a friend's gift does): the room's next shot is refused to realign it
                // (0x04 SHOT_FAIL_REALIGN) and the client clears all its bullets at once. The server answers that shot
                // once the held gun has its 20 bullets out, so the refusal clears 20: this player's next shot waits here,
                // letting go of the server's lock meanwhile (Monitor.Wait), so that the other players' requests go on.
                bool hold = true, held = false;
                server.Handlers.Socket(RoomPort.Child, Shoot, req =>
                {
                    if (req.Player != player || !hold)
                        return;
                    held = true;
                    GameServerPart.GoldChanged(player);
                    while (hold)
                        System.Threading.Monitor.Wait(server.Sync);
                });
                Assert.True(p.Until(() =>
                {
                    lock (server.Sync)
                        if (!held)
                            return false;
                    return Bullets(p) == 20;
                }), p.Log);
                lock (server.Sync)
                {
                    hold = false;
                    System.Threading.Monitor.PulseAll(server.Sync);
                }
                p.Command("mouse 640 700 up");
                Assert.True(p.Until(() => Bullets(p) == 0), p.Log);
                // No bullet is out: a tap fires.
                Assert.True(p.Until(() =>
                {
                    if (Bullets(p) > 0)
                        return true;
                    ClickAt(p, new Vector2(640, 700));
                    return false;
                }), p.Log);
            }
        }

        [Fact]
        public void TheFishSchoolComesWhenTheRoomsTollGatePasses()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 10000);
                // The room's toll gate lasts 600 s (toll_gate.asset): its time made up, it passes at the room timer's next fish.
                lock (server.Sync)
                    GameServerPart.TollGateOf(MyRoom()).Start -= TimeSpan.FromSeconds(600);
                // The fish school's panel (UI 5002) shows and the bulletin is masked; the gate's fish are gone.
                Assert.True(p.Until(() => p.Tree(FishSchool) != null), p.Log);
                Assert.NotNull(p.Tree(BullMask));
                lock (server.Sync)
                    Assert.Empty(MyRoom().Fish);
                // The next gate begins: the mask goes and fish come again.
                Assert.True(p.Until(() => p.Tree(BullMask) == null && InView(server, player) != null), p.Log);
            }
        }

        [Fact]
        public void LeavingReturnsToTheLobby()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 10000);
                p.Click(Pause);
                Assert.True(p.Until(() => p.Tree(PausePanel + "/btn_Leave") != null), p.Log);
                p.Click(PausePanel + "/btn_Leave");
                Assert.True(p.Until(() => MySeat() < 0 && p.Tree(PlayerRun.ModeSelect) != null), p.Log);
                Assert.Null(p.Tree(Room));
            }
        }

        [Fact]
        public void LeavingShowsTheRoomsGoldInTheLobby()
        {
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 100000);
                ShootAtAFish(p);
                Assert.True(p.Until(() => p.Label(MyGold) == player.Money.ToString()), p.Log);
                p.Click(Pause);
                Assert.True(p.Until(() => p.Tree(PausePanel + "/btn_Leave") != null), p.Log);
                p.Click(PausePanel + "/btn_Leave");
                // The lobby's top bar shows the gold the room ended with, not that of the log in.
                Assert.True(p.Until(() => MySeat() < 0 && p.Tree(PlayerRun.ModeSelect) != null), p.Log);
                Assert.True(p.Until(() => p.Label(PlayerRun.TopBar + "/tm_Gold/lab_Gold") == player.Money.ToString()), p.Log);
            }
        }

        /// <summary>From the lobby through 自选房 (UI 167) to its first table, once the table shows the players seated there.</summary>
        void ChooseTheFirstTable(PlayerRun p, int seated)
        {
            p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
            Assert.True(p.Until(() => p.Tree(ChooseScene + "/SceneInfo_1/scene_tex") != null), p.Log);
            p.Click(ChooseScene + "/btn_ChooseRoom");
            Assert.True(p.Until(() => p.Label(FirstTable + "/lab_personCount") == "[0A2E03]" + seated + "/4[-]"), p.Log);
            p.Click(FirstTable);
        }

        [Fact]
        public void TwoPlayersSitAtAChosenTableTogether()
        {
            BuYu.Server.Player other = server.Players.Login(string.Empty, 0);
            string otherHome = PlayerRun.NewHome();
            File.WriteAllText(Path.Combine(otherHome, "BuYu", "PlayerPrefs.json"), "{\"GuestId\":" + other.GuestId + "}");
            try
            {
                using (PlayerRun p = new PlayerRun(home))
                using (PlayerRun q = new PlayerRun(otherHome))
                {
                    Assert.True(p.GuestLogIn(), p.Log);
                    Assert.True(q.GuestLogIn(), q.Log);
                    ChooseTheFirstTable(p, 0);
                    Assert.True(p.Until(() => MySeat() >= 0), p.Log);
                    // The other sees the first seated there, chooses the same table and sits at it (the room whose table is chosen, 4).
                    ChooseTheFirstTable(q, 1);
                    Assert.True(q.Until(() => RoomOf(server, other) != null), q.Log);
                    Assert.Same(MyRoom(), RoomOf(server, other));
                    Assert.Equal(4, MyRoom().Row.RoomId);
                    // Each sees the other's place and gun beside their own.
                    foreach ((PlayerRun me, BuYu.Server.Player them) in new[] { (p, other), (q, player) })
                        Assert.True(me.Until(() => (me.Tree(Room + "/Anchor/BY_PlayMainPanel") ?? new List<string>()).Any(l => l.Contains(them.NickName))
                            && (me.Tree("gunContain") ?? new List<string>()).Count(l => l.Trim().StartsWith("gun_barrel_")) == 2), me.Log);
                }
            }
            finally
            {
                PlayerRun.DeleteHome(otherHome);
            }
        }

        [Fact]
        public void APlayerAtTheSecondTablePlaysInTheRoom()
        {
            // Four others sit at table 1 of room 4 over the client's own socket stack, so the panel's quick join takes table 2.
            RoomRow row = server.Rooms.Rows.First(r => r.RoomId == 4);
            List<SocketDispatcher> links = new List<SocketDispatcher>();
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    BuYu.Server.Player other = server.Players.Login(string.Empty, 0);
                    SocketDispatcher link = new SocketDispatcher("table-test-" + i, new AesDecDefault(), new DataPackDefault(), new LogicDataPackDefault());
                    links.Add(link);
                    Assert.True(link.Connect(server.Settings.Ip, (uint)server.PortOf(row), null));
                    link.SendMsg(new AuthenReqDef { iUserID = IPAddress.HostToNetworkOrder(other.UserId), szUserToken = other.Token }, 0xE1);
                    link.SendMsg(new SitDownReqDef { iTableNum = 1 }, 0xE2);
                }
                using (PlayerRun p = new PlayerRun(home))
                {
                    // The lobby's loading screen gone (the panel drops the tables' answer under it), the gold is set.
                    Assert.True(p.GuestLogIn() && p.Until(() => p.Tree("UILoadRoot") == null), p.Log);
                    player.Money = lastMoney = 100000;
                    p.Click(PlayerRun.ModeSelect + "/btn_Mode1");
                    Assert.True(p.Until(() => p.Tree(ChooseScene + "/SceneInfo_1/scene_tex") != null), p.Log);
                    p.Click(ChooseScene + "/btn_ChooseRoom");
                    Assert.True(p.Until(() => p.Label(FirstTable + "/lab_personCount") == "[92080E]4/4[-]"), p.Log);
                    p.Click("MyRoot/UI_Root/Camera_UI_Info/CenterAnchor/UI_ChooseRoomPanel/btn_fastEnterm");
                    // The room loads on the fish child port: the player's gold shows, a shot at a fish is paid as at any table.
                    Assert.True(p.Until(() => MyRoom()?.Table == 2 && p.Label(MyGold) == "100000"), p.Log);
                    ShootAtAFish(p);
                    Assert.True(p.Until(() => p.Label(MyGold) == player.Money.ToString()), p.Log);
                }
            }
            finally
            {
                links.ForEach(link => link.Close());
            }
        }

        [Fact]
        public void TheMatchButtonOpensTheMatchAlert()
        {
            // From a gun of 30 the pool's match button shows while a match is open (speedMatch.xml: the fast match all day);
            // it opens the alert on the fast match (tm_1).
            player.Bet = 30;
            using (PlayerRun p = new PlayerRun(home))
            {
                EnterRoom(p, 10000);
                Assert.True(p.Until(() => p.Tree(AwardPool + "/match_spr") != null), p.Log);
                p.Click(AwardPool + "/match_spr");
                Assert.True(p.Until(() => p.Tree(MatchAlert + "/tm_1") != null), p.Log);
                Assert.Null(p.Tree(MatchAlert + "/tm_2"));
            }
        }

        [Fact]
        public void TheAwardPoolsDrawPaysAPrizeOfItsLevelThatTheRoomAndTheLobbyCount()
        {
            // Each room entered has the pool one award fish short of a draw (lotteryCof.xml: 5 the first, 5 more each next);
            // room 1's award fish are 48, 24 and 20 (roomCof.xml). Draws go on until one drops a prop (diamonds, a lock or a freeze).
            GameServerPart.AwardPool pool;
            lock (server.Sync)
                pool = GameServerPart.PoolOf(server, player);
            Func<int[]> goods = () => { lock (server.Sync) return new[] { player.Money, player.Diamond, player.Props.GetValueOrDefault(310), player.Props.GetValueOrDefault(309) }; };
            int[] won = { 0, 0, 0, 0 };
            using (PlayerRun p = new PlayerRun(home))
            {
                Assert.True(p.GuestLogIn(), p.Log);
                for (int draws = 1; won[1] + won[2] + won[3] == 0; draws++)
                {
                    lock (server.Sync)
                        pool.Caught = pool.Need - 1;
                    int need = pool.Need;
                    SitDown(p, 100000);
                    Assert.True(p.Until(() =>
                    {
                        lock (server.Sync)
                            if (pool.Caught >= pool.Need)
                                return true;
                        LiveFish fish = new[] { 48, 24, 20 }.Select(type => InView(server, player, type)).FirstOrDefault(f => f != null);
                        if (fish != null)
                            ClickAt(p, Ahead(fish));
                        return false;
                    }), p.Log);
                    // The pool offers the draw; its panel (134) shows the fish killed and the level's prizes, its draw deals them (139).
                    Assert.True(p.ClickUntil(AwardPool + "/contain", () => p.Tree(Lottery + "/btn_lottery") != null), p.Log);
                    Assert.Equal(pool.Caught + "/" + need, p.Label(Lottery + "/lab_fishNum"));
                    p.Click(Lottery + "/btn_lottery");
                    Assert.True(p.Until(() => p.Tree(LotteryCards + "/confirm_btn") != null), p.Log);
                    // Every shot fired has netted, so the gold changes only by the prize.
                    Assert.True(p.Until(() => nets.Count == shotCosts.Count), p.Log);
                    int[] before = goods();
                    p.Click(LotteryCards + "/confirm_btn");
                    // Once shuffled (each card glows), a card is chosen: the server pays one of level 0's prizes (1000, 2000 or 5000 gold,
                    // 5 diamonds, a lock, a freeze).
                    Assert.True(p.Until(() => p.Tree(LotteryCards + "/pai_all/pai_2/eff_zhipai_xuanze") != null), p.Log);
                    p.Click(LotteryCards + "/pai_all/pai_2/pai");
                    Assert.True(p.Until(() => { lock (server.Sync) return pool.Caught == 0; }), p.Log);
                    won = goods().Zip(before, (after, was) => after - was).ToArray();
                    Assert.Contains((won[0], won[1], won[2], won[3]), new[] { (1000, 0, 0, 0), (2000, 0, 0, 0), (5000, 0, 0, 0), (0, 5, 0, 0), (0, 0, 1, 0), (0, 0, 0, 1) });
                    Assert.Equal(draws, TaskStore.Of(server, player).Total(Task.T_Lottery_times));
                    Assert.Equal(Math.Min(30, Math.Max(10, need + 5)), pool.Need);
                    // The cards close, and the prize lands: the room's gold, diamonds, locks and freezes end at the server's.
                    Assert.True(p.Until(() => p.Tree(LotteryCards) == null && p.Label(MyGold) == player.Money.ToString()
                        && p.Label(Room + "/Anchor/BY_PlayMainPanel/widge1/gem_num_lab") == player.Diamond.ToString()
                        && p.Label(Operation + "/prop_1_btn/prop_num_lab") == player.Props[310].ToString()
                        && p.Label(Operation + "/prop_2_btn/prop_num_lab") == player.Props[309].ToString()), p.Log);
                    p.Click(Pause);
                    Assert.True(p.Until(() => p.Tree(PausePanel + "/btn_Leave") != null), p.Log);
                    p.Click(PausePanel + "/btn_Leave");
                    Assert.True(p.Until(() => MySeat() < 0 && p.Tree(PlayerRun.ModeSelect) != null), p.Log);
                }
                // The lobby counts the prize too: diamonds on the top bar, a prop in the bag.
                if (won[1] > 0)
                    Assert.True(p.Until(() => p.Label(PlayerRun.TopBar + "/tm_Diamond/lab_Diamond") == player.Diamond.ToString()), p.Log);
                else
                {
                    Assert.True(GoodsTests.SelectInBag(p, won[2] > 0 ? "锁定" : "冰冻"), p.Log);
                    Assert.Equal(player.Props[won[2] > 0 ? 310 : 309].ToString(), p.Label(GoodsTests.Info + "/lab_amount_r/lab_amountNumber_r"));
                }
            }
        }
    }

    /// <summary>The rules the room rests on, through the room's own classes and tables.</summary>
    [Collection("stand-in")]
    public class GameRuleTests
    {
        static readonly object tracks = new object();

        /// <summary>A track of the room's track table (Assets/Resources/BY/Game/speUse/track), as the room loads it.</summary>
        internal static BY_FishTrack Track(int iTrackID)
        {
            lock (tracks)
            {
                if (!FishTrackUtil.IsAlreadyLoaded())
                {
                    BY_FishTrackData data = Resources.Load("BY/" + FishTrackUtil.TRACK_DATA_PATH) as BY_FishTrackData;
                    FishTrackUtil.SetFishTrackData(ref data);
                }
                BY_FishTrack track = new BY_FishTrack();
                track.Reset(iTrackID, true);
                return track;
            }
        }

        internal static Vector3 PointAt(BY_FishTrack track, int iFrame)
        {
            float x = 0, y = 0, z = 0, ax = 0, ay = 0, az = 0;
            int anim = 0;
            Assert.True(track.GetIndexTrackPoint(iFrame, ref x, ref y, ref z, ref ax, ref ay, ref az, ref anim));
            return new Vector3(x, y, z);
        }

        [Fact]
        public void TrackGivesAPositionEachFrameFromItsStartToItsEnd()
        {
            BY_FishTrack track = Track(1);
            // Track 1 crosses the fish layer left to right at one height, a point each 50 ms frame.
            Assert.Equal(400, track.GetTrackPointSize());
            Assert.Equal(-12f, PointAt(track, 0).x, 2);
            Assert.Equal(12f, PointAt(track, 399).x, 2);
            Vector3 before = PointAt(track, 100), after = PointAt(track, 101);
            Assert.True(after.x > before.x);
            Assert.Equal(-95.5f, before.y, 2);
            float x = 0, y = 0, z = 0, ax = 0, ay = 0, az = 0;
            int anim = 0;
            Assert.False(track.GetIndexTrackPoint(400, ref x, ref y, ref z, ref ax, ref ay, ref az, ref anim));
            // Track 2 goes the other way.
            Assert.True(PointAt(Track(2), 0).x > PointAt(Track(2), 399).x);
        }

        static List<CollisionPoint> Box(int x, int y, int half)
        {
            return new List<CollisionPoint>
            {
                new CollisionPoint(x - half, y - half), new CollisionPoint(x + half, y - half),
                new CollisionPoint(x + half, y + half), new CollisionPoint(x - half, y + half),
            };
        }

        [Fact]
        public void ShotMeetsAFishOnlyWhereTheirOutlinesMeet()
        {
            List<CollisionPoint> fish = Box(640, 360, 60);
            Assert.True(BY_FishCollision.OccurCollision(fish, Box(690, 360, 10)));
            Assert.False(BY_FishCollision.OccurCollision(fish, Box(800, 360, 10)));
            // The automatic aim takes a fish whose outline comes within the radius of the point.
            Assert.True(BY_FishCollision.PtInCircle(fish, new CollisionPoint(640, 440), 50));
            Assert.False(BY_FishCollision.PtInCircle(fish, new CollisionPoint(640, 600), 50));
        }

        [Fact]
        public void AnAimCircleMeetsAFishsUprightAndSlopingSidesOnlyWhereTheyComeNear()
        {
            // A fish with an upright side at x = 400 and a side of slope 1/2 from (400, 300) to (800, 500).
            List<CollisionPoint> fish = new List<CollisionPoint> { new CollisionPoint(400, 300), new CollisionPoint(800, 500), new CollisionPoint(400, 500) };
            Assert.True(BY_FishCollision.PtInCircle(fish, new CollisionPoint(370, 400), 50));
            Assert.True(BY_FishCollision.PtInCircle(fish, new CollisionPoint(600, 380), 30));
            // Beyond the sloping side's end: 27 from its line, but 128 from the fish.
            Assert.False(BY_FishCollision.PtInCircle(fish, new CollisionPoint(300, 220), 30));
        }

        /// <summary>A fish status notice as the room's child port sends it (0x37): status, stop bit, seconds.</summary>
        static FishStatusAppearNoticeDef Status(uint iMainID, BY_GameGlobalParam.FishSpeStatus status, bool bStop, int iSeconds)
        {
            return new FishStatusAppearNoticeDef
            {
                iMainID = iMainID, cContinuedTime = (byte)iSeconds,
                iExtraData = (uint)status << 25 | (bStop ? 1u : 0u) << 24,
            };
        }

        [Fact]
        public void FrozenFishStopsForTheStatusTimeAndAgainRefreshesIt()
        {
            GameSet.isUseBingDongBg = false;
            // The fish data reads the room's global data (kept if another test made it already).
            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam), true);
            BY_GameFishData fishData = new BY_GameFishData();
            fishData.AddFishSpeStatus(Status(7, BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS, true, 5));
            Assert.True(fishData.GetPause(7, 0));
            Assert.False(fishData.GetPause(8, 0));
            // Five seconds are 100 ticks of 50 ms; a second freeze at tick 60 starts the time again.
            for (int i = 0; i < 60; i++)
                fishData.Update();
            fishData.AddFishSpeStatus(Status(7, BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS, true, 5));
            for (int i = 0; i < 99; i++)
                fishData.Update();
            Assert.True(fishData.GetPause(7, 0));
            fishData.Update();
            Assert.False(fishData.GetPause(7, 0));
        }

        [Fact]
        public void AnotherSeatsChestLeavesNoEffectOnceItsItemIsGone()
        {
            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam), true);
            if (BY_GameContain.m_instance == null)
                BY_GameContain.m_instance = new GameObject("gameContain").AddComponent<BY_GameContain>();
            AssetUtil.SetAsset(0, string.Empty, null);
            GameObject layer = new GameObject("propContain");
            PropGeneralInfo chest = new PropGeneralInfo { iPos = GDUtil.myPlay.m_iTableNumExtra + 1, iPropId = 606, iPropNum = 1 };
            BY_Item item = new BY_Item();
            item.SetDropPropInfo(chest, Vector3.zero, layer);
            Assert.Contains(layer.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
            // The item reaches its seat (or times out) and goes: its chest effect goes with it.
            item.Destroy();
            Assert.DoesNotContain(layer.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        }

        [Fact]
        public void AReusedAdvanceOnFishPlaysOnTheRecordItHolds()
        {
            AO_FishAnimManage manage = new GameObject("fishContain").AddComponent<AO_FishAnimManage>();
            BY_FishAnimData data = ScriptableObject.CreateInstance<BY_FishAnimData>();
            data.animNames.Add("swim0");
            AO_FishAnimManage.m_dicFishAnimData[1] = data;
            try
            {
                // A pooled fish is registered each time it is used again (AO_Fish.Init).
                AO_Fish fish = (AO_Fish)RuntimeHelpers.GetUninitializedObject(typeof(AO_Fish));
                fish.fishNum = 1;
                manage.Register(fish);
                manage.Play(fish, "swim0");
                manage.Register(fish);
                manage.Play(fish, "swim0");
                Assert.Equal("swim0", fish.m_pAnimationInfo.m_curAnimName);
            }
            finally
            {
                AO_FishAnimManage.Clear();
            }
        }

        /// <summary>Keeps what is sent through it.</summary>
        public class SentMsgs : DispatchProxy
        {
            public readonly List<List<object>> Sent = new List<List<object>>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == "SendMsg" && args[0] is List<object> objs)
                    Sent.Add(objs);
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        [Fact]
        public void TheNumbFishsBlastLeavesOutTheFishRightBesideIt()
        {
            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam), true);
            if (BY_GameContain.m_instance == null)
                BY_GameContain.m_instance = new GameObject("gameContain").AddComponent<BY_GameContain>();
            Camera camera = BY_GameContain.m_instance.m_gunCamera = new GameObject("FishGunCamera").AddComponent<Camera>();
            BY_ShotContain.m_instance = new BY_ShotContain();
            IDispatcher child = DispatchProxy.Create<IDispatcher, SentMsgs>();
            DispatcherUtil.RegisterDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey, child);
            int width = BY_GlobalData.w_Screen;
            BY_GlobalData.w_Screen = 1200;
            try
            {
                // The numb fish (radius 1000, none within 50) with a fish touching it and one 300 away.
                BY_NumbFish numb = new BY_NumbFish { m_iMainID = 1, m_pFishBodyInfo = new GameObject("numb"), m_bExpolorId = true };
                Vector3 at = camera.WorldToScreenPoint(numb.m_pFishBodyInfo.transform.position);
                BY_FishContain fishes = new BY_FishContain();
                foreach (int id in new[] { 2, 3 })
                {
                    BY_FishBase fish = new BY_FishBase { m_iMainID = id, m_iFishType = 1 };
                    fish.GetCollision().AddRange(Box((int)at.x + (id - 2) * 300 + 20, (int)at.y, 10));
                    fishes.m_lisFishs.Add(fish);
                }
                typeof(BY_NumbFish).GetMethod("Electric", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(numb, null);
                List<object> sent = Assert.Single(((SentMsgs)(object)child).Sent);
                Assert.Equal(1, ((BombFishReq)sent[0]).cPosAndcNum & 0x1F);
                Assert.Equal(3u, Assert.IsType<UdpShotDeadFishInfoDef>(Assert.Single(sent.Skip(1))).iFishMainID);
            }
            finally
            {
                BY_GlobalData.w_Screen = width;
            }
        }
    }
}
