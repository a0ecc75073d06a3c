// Stand-in for the gold-miner double-match server (BY_MinerDoubleNet over SocketClient): frames of a
// big-endian length then an int action and its fields, big-endian (DataOutputStream / ReadInt2). A
// player who joins is paired at once with a stand-in opponent that the client plays as a robot seat
// (it reports its own catches, actions 19 and 15); the server lays out the fish, accepts each catch
// whose check string names a live fish, scores it, brings a new fish in, and ends the match after
// GameSeconds with the winner, the reward (the win's, with each reward row the points reach) and the match
// points (minerDouble* tables).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Sdk;

namespace BuYu.Server
{
    public class MinerMatchServer
    {
        const int REGISTER = 1, ACTION = 5, CATCH = 6, OTHER_CATCH = 7, ADD_FISH = 8, LOADING = 10, ADD_SCORE = 13,
            ROBOT_ADD_SCORE = 15, ROBOT_CATCH = 19, START = 101, END = 102, JOIN = 103;
        /// <summary>The check-string key the client signs catches with (BY_MinerDoubleNet.md5key).</summary>
        const string Md5Key = "PLACEHOLDER_MD5_KEY";
        /// <summary>The stand-in opponent's user id is the player's plus this.</summary>
        public const int RobotIdOffset = 1000000;
        public static int GameSeconds = 60;

        static readonly Dictionary<GameServer, MinerMatchServer> servers = new Dictionary<GameServer, MinerMatchServer>();
        readonly GameServer server;
        readonly TcpListener listener;
        int playing;

        public int Port { get; private set; }
        public int Playing { get { return playing; } }

        MinerMatchServer(GameServer server)
        {
            this.server = server;
            listener = new TcpListener(IPAddress.Parse(server.Settings.Ip), 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "stand-in miner match" }.Start();
        }

        /// <summary>The match server of this game server, started on first use.</summary>
        public static MinerMatchServer For(GameServer server)
        {
            lock (servers)
            {
                if (!servers.TryGetValue(server, out MinerMatchServer m))
                    servers[server] = m = new MinerMatchServer(server);
                return m;
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    Socket socket = listener.AcceptSocket();
                    new Thread(() => new Match(this, socket).Run()) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
        }

        class Fish
        {
            public int Id, Breed, Num, Score;
            public int Catcher = -1;
        }

        /// <summary>One connection: a player and the stand-in opponent (seat 1).</summary>
        class Match
        {
            readonly MinerMatchServer owner;
            readonly Socket socket;
            readonly Dictionary<int, Fish> fish = new Dictionary<int, Fish>();
            readonly int[] points = new int[2];
            readonly MinerTables tables;
            Player player;
            Timer endTimer;
            int nextId = 1, nextRow;
            bool ended;

            public Match(MinerMatchServer owner, Socket socket)
            {
                this.owner = owner;
                this.socket = socket;
                tables = MinerServerPart.Tables(owner.server);
            }

            public void Run()
            {
                Interlocked.Increment(ref owner.playing);
                try
                {
                    byte[] frame;
                    while ((frame = ReadFrame()) != null)
                    {
                        DataInputStream input = new DataInputStream(frame, 0);
                        lock (this)
                            Handle(input.ReadInt2(), input);
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is IOException)
                {
                }
                finally
                {
                    Interlocked.Decrement(ref owner.playing);
                    endTimer?.Dispose();
                    socket.Close();
                }
            }

            byte[] ReadFrame()
            {
                byte[] head = Read(4);
                if (head == null)
                    return null;
                return Read((head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]);
            }

            byte[] Read(int count)
            {
                byte[] bytes = new byte[count];
                for (int done = 0; done < count;)
                {
                    int n = socket.Receive(bytes, done, count - done, SocketFlags.None);
                    if (n == 0)
                        return null;
                    done += n;
                }
                return bytes;
            }

            void Send(int act, Action<DataOutputStream> write = null)
            {
                DataOutputStream body = new DataOutputStream();
                body.writeInt(act);
                write?.Invoke(body);
                byte[] data = body.toByteArray();
                DataOutputStream frame = new DataOutputStream();
                frame.writeInt(data.Length);
                frame.writeBytes(data);
                try
                {
                    socket.Send(frame.toByteArray());
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    // A closed peer (also on the end timer's thread): its read loop ends the match.
                }
            }

            void Handle(int act, DataInputStream input)
            {
                if (act == REGISTER)
                {
                    int userId = input.ReadInt2();
                    player = owner.server.Players.ByToken(userId, input.readUTF());
                    Send(REGISTER, w =>
                    {
                        w.writeByte((byte)(player != null ? 1 : 0));
                        if (player == null)
                            w.writeUTF("token expired");
                    });
                }
                else if (player == null)
                {
                    return;
                }
                else if (act == JOIN)
                {
                    Send(JOIN, w => w.writeByte(1));
                    Begin();
                }
                else if (act == LOADING)
                {
                    Send(START, w => w.writeInt(GameSeconds * 1000));
                    // The client starts play 2 s after this (BY_MinerDoubleNet.DelayStart).
                    endTimer = new Timer(_ => { lock (this) End(); }, null, (GameSeconds + 3) * 1000, Timeout.Infinite);
                }
                else if (act == CATCH || act == ROBOT_CATCH)
                {
                    string check = input.readUTF();
                    int seat = act == ROBOT_CATCH ? input.ReadByte() : 0;
                    Fish caught = fish.Values.FirstOrDefault(f => f.Catcher < 0 && Check(f) == check);
                    if (caught != null)
                        caught.Catcher = seat;
                    Send(act, w =>
                    {
                        w.writeByte(0);
                        w.writeByte((byte)(caught != null ? 1 : 0));
                    });
                }
                else if (act == ADD_SCORE || act == ROBOT_ADD_SCORE)
                {
                    int id = input.ReadInt2();
                    input.ReadFloat2();
                    int seat = act == ROBOT_ADD_SCORE ? input.ReadByte() : 0;
                    if (fish.TryGetValue(id, out Fish f) && f.Catcher == seat)
                    {
                        points[seat] += f.Score;
                        fish.Remove(id);
                        if (f.Breed == 1)
                            Send(ADD_FISH, w =>
                            {
                                w.writeByte(1);
                                WriteFish(w, NewFish());
                            });
                    }
                }
            }

            string Check(Fish f)
            {
                using (MD5 md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(Md5Key + " " + f.Breed + " " + f.Id + " " + f.Num + " " + f.Score))).Replace("-", string.Empty);
            }

            /// <summary>The next fish: the fish table's rows in turn, on the point table's rows in turn.</summary>
            int[] NewFish()
            {
                List<string> row = tables.DoubleFish[nextRow % tables.DoubleFish.Count];
                List<string> point = tables.DoublePoints[nextRow++ % tables.DoublePoints.Count];
                Fish f = new Fish { Id = nextId++, Breed = 1, Num = int.Parse(row[0]), Score = int.Parse(row[6]) };
                fish[f.Id] = f;
                return new[] { f.Id, int.Parse(row[1]), int.Parse(point[0]) };
            }

            static void WriteFish(DataOutputStream w, int[] row)
            {
                w.writeInt(row[0]);
                w.writeShort(row[1]);
                w.writeInt(row[2]);
            }

            /// <summary>Pairs the player with the stand-in opponent: the obstacles, one fish a point, the seats.</summary>
            void Begin()
            {
                fish.Clear();
                points[0] = points[1] = 0;
                ended = false;
                List<Fish> obstacles = tables.DoubleObstacles.Select(r => new Fish { Id = nextId++, Breed = 2, Num = int.Parse(r[0]), Score = int.Parse(r[6]) }).ToList();
                obstacles.ForEach(o => fish[o.Id] = o);
                List<int[]> rows = tables.DoublePoints.Select(_ => NewFish()).ToList();
                Send(LOADING, w =>
                {
                    w.writeShort(obstacles.Count);
                    foreach (Fish o in obstacles)
                    {
                        w.writeInt(o.Id);
                        w.writeShort(o.Num);
                    }
                    w.writeShort(rows.Count);
                    rows.ForEach(r => WriteFish(w, r));
                    w.writeByte(0);
                    w.writeInt(player.UserId + RobotIdOffset);
                    w.writeUTF("Robot" + player.UserId);
                    w.writeUTF(string.Empty);
                    w.writeByte(1);
                    w.writeByte(1);
                });
            }

            /// <summary>
            /// The result: the winner's id, each seat's reward and match points, the reward's currency
            /// (the client's BY_MinerDoubleData.GetCurCurrency: 0 gold on goldCycle's days, 6 fish coin on
            /// fishCycle's only); the player's reward adds each reward row (minerDoubleRewardsPayment)
            /// whose points the match's reach, once; the player's record and purse change with it.
            /// </summary>
            void End()
            {
                if (ended)
                    return;
                ended = true;
                bool won = points[0] >= points[1];
                MinerState s = MinerServerPart.State(player, tables);
                List<string> streak = tables.Streak.LastOrDefault(r => int.Parse(r[0]) <= s.PvpStreak);
                int add = streak == null ? 0 : int.Parse(streak[won ? 1 : 2]);
                int day = (int)DateTime.Now.DayOfWeek;
                int currency = !tables.GoldCycle.Contains(day) && tables.FishCycle.Contains(day) ? 6 : 0;
                int reward = (won ? tables.MatchReward : 0) + tables.Rewards.Where(r => s.PvpScore < int.Parse(r[0]) && int.Parse(r[0]) <= s.PvpScore + add)
                    .Sum(r => int.Parse(r[currency == 6 ? 2 : 1]));
                s.PvpCount++;
                s.PvpScore += add;
                s.PvpStreak = won ? s.PvpStreak + 1 : 0;
                s.PvpWins += won ? 1 : 0;
                lock (owner.server.Sync)
                {
                    if (currency == 6)
                        AquariumStore.Of(owner.server).Of(player).FishCoin += reward;
                    else
                        player.Money += reward;
                }
                Send(END, w =>
                {
                    w.writeInt(won ? player.UserId : player.UserId + RobotIdOffset);
                    w.writeInt(reward);
                    w.writeInt(won ? 0 : tables.MatchReward);
                    w.writeInt(add);
                    w.writeInt(0);
                    w.writeByte((byte)currency);
                });
            }
        }
    }
}
