using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BuYu.Server;
using Happy_BuYu.BaseLogic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.Login;
using Lobby.Net;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Net.HttpImpl;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>
    /// The stand-in on the ports the client's settings name, started once for all the tests (each class
    /// driving its own Player runs beside the others); it ends with the test process.
    /// </summary>
    public class StandInFixture
    {
        static GameServer shared;

        public readonly GameServer Server;

        public StandInFixture()
        {
            lock (typeof(StandInFixture))
            {
                if (shared == null)
                {
                    GameServer server = new GameServer();
                    server.Start(ServerSettings.Load());
                    shared = server;
                }
                Server = shared;
            }
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }

    [Collection("stand-in")]
    public class NetTests
    {
        readonly GameServer server;

        public NetTests(StandInFixture fixture)
        {
            server = fixture.Server;
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "BuYuNetTests");
            EngineHost.Reset();
            // Where the net code writes its log (set at the game's start).
            GameSet.resFullPath = Path.Combine(EngineHost.PersistentDataPath, "res") + "/";
        }

        /// <summary>Runs engine frames, in real time, until the condition holds or the seconds pass.</summary>
        static bool RunUntil(Func<bool> done, float seconds)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done() && DateTime.UtcNow < end)
            {
                EngineHost.Frame();
                Thread.Sleep(5);
            }
            return done();
        }

        static ServerSettings Elsewhere(int offset)
        {
            ServerSettings s = ServerSettings.Load();
            return new ServerSettings { Ip = s.Ip, HttpPort = s.HttpPort + offset, RoomPort = s.RoomPort + offset, DataPath = s.DataPath };
        }

        /// <summary>A lobby request as the client packs it (BY_HexUtil: head, signature, hex) over the client's http class.</summary>
        static T HttpRequest<T>(object msg, int msgType, int userId = 0, string token = "")
        {
            ServerSettings s = ServerSettings.Load();
            string url = "http://" + s.Ip + ":" + s.HttpPort + HandleMsgPath(msg, msgType, userId, token);
            CSimpleHttp http = new CSimpleHttp(msgType);
            http.AsyncVisit(url, url, null);
            for (int i = 0; i < 500 && !http.isDone; i++)
                Thread.Sleep(10);
            Assert.True(http.isDone);
            Assert.Null(http.error);
            return XConvert.ToObject<T>(new HttpDataPackDefault().unPack(http.text));
        }

        /// <summary>The lobby address path of a request as the client packs it.</summary>
        static string HandleMsgPath(object msg, int msgType, int userId = 0, string token = "")
        {
            BY_HexUtil.m_logicDataPack = new HttpLogicDataPackDefault(userId, token);
            BY_HexUtil.m_aesDec = new BY_HttpAesDecMd5();
            BY_HexUtil.m_httpDataPack = new HttpDataPackDefault();
            return "/data/handleMsg.do?hex=" + BY_HexUtil.GetHexString(msg, msgType);
        }

        [Fact]
        public void MessagePackedByClientIsReadByStandInAndBack()
        {
            UserLoginReqDef login = new UserLoginReqDef { iPid = 3 };
            UserLoginResDef first = HttpRequest<UserLoginResDef>(login, 0x03);
            Assert.Equal(0, first.iResult);
            Assert.Equal(first.iUserID, first.guestUserId);
            Assert.False(string.IsNullOrEmpty(first.szUserToken));

            // The stand-in read the guest id the client packed: the same guest is found again.
            login.guestUserId = first.guestUserId;
            UserLoginResDef again = HttpRequest<UserLoginResDef>(login, 0x03);
            Assert.Equal(first.iUserID, again.iUserID);
            Assert.Equal(0, again.cIsNewer);

            // And it read the head: the token names the player, whose record comes back.
            // One who has played before (a new player's log in gives the first package).
            server.Players.ById(again.iUserID).Level = 2;
            server.Players.ById(again.iUserID).Money = 12345;
            UserAuthenInsideResDef record = HttpRequest<UserAuthenInsideResDef>(new UserAuthenInsideReqDef(), 0x1b, again.iUserID, again.szUserToken);
            Assert.Equal(again.iUserID, record.iUserID);
            // (the gold the stand-in holds: 12345 and the day's login gift, given before the record is written)
            Assert.Equal(server.Players.ById(again.iUserID).Money, record.iMoney);
            Assert.NotEqual(10000, record.iMoney);
            CommonRes refused = HttpRequest<CommonRes>(new UserAuthenInsideReqDef(), 0x1b, again.iUserID, "wrong");
            Assert.Equal(0xFF, refused.cFlag);
        }

        [Fact]
        public void ServerGoesOnAfterClientLeavesMidReply()
        {
            // A client sends a lobby request and goes (its link reset) while the stand-in works on it: the
            // reply meets a gone client. The server (in this process) answers the next request.
            ServerSettings s = ServerSettings.Load();
            string request = "GET " + HandleMsgPath(new VersionCheckReqDef(), 0x02) + " HTTP/1.1\r\nHost: " + s.Ip + "\r\n\r\n";
            lock (server.Sync)
            {
                using (TcpClient client = new TcpClient(s.Ip, s.HttpPort))
                {
                    client.GetStream().Write(Encoding.ASCII.GetBytes(request));
                    // (the server reads the request and waits for the lock held here)
                    Thread.Sleep(500);
                    client.LingerState = new LingerOption(true, 0);
                }
            }
            Assert.Equal(0, HttpRequest<VersionCheckResDef>(new VersionCheckReqDef(), 0x02).iResult);
        }

        [Fact]
        public void AccountWithoutKeyIsRefused()
        {
            UserLoginResDef res = HttpRequest<UserLoginResDef>(new UserLoginReqDef { szQQOpenId = "someone" }, 0x03);
            Assert.Equal(2, res.iResult);
        }

        [Fact]
        public void SocketMessageGoesBothWays()
        {
            // The client's own socket stack (framing, type byte) to the room's main port and back.
            BuYu.Server.Player player = server.Players.Login(string.Empty, 0);
            ServerSettings s = ServerSettings.Load();
            SocketDispatcher link = new SocketDispatcher("net-test", new AesDecDefault(), new DataPackDefault(), new LogicDataPackDefault());
            Assert.True(link.Connect(s.Ip, (uint)s.RoomPort, null));
            link.SendMsg(new AuthenReqDef { iUserID = IPAddress.HostToNetworkOrder(player.UserId), szUserToken = player.Token }, 0xE1);
            Decompression reply = null;
            for (int i = 0; i < 500 && (reply == null || reply.iMsgType != 0xE8); i++)
            {
                Thread.Sleep(10);
                reply = link.GetMsg() ?? reply;
            }
            link.Close();
            Assert.NotNull(reply);
            AuthenResBaseDef res = XConvert.ToObject<AuthenResBaseDef>(reply.pMsg);
            Assert.Equal(0, res.cResult);
            Assert.Equal(player.UserId, IPAddress.NetworkToHostOrder(res.PlayerInfo.iUserID));
            Assert.Equal(player.NickName, res.PlayerInfo.szNickName);
            Assert.Equal(player.Money, IPAddress.NetworkToHostOrder(res.PlayerInfo.iMoney));
        }

        [Fact]
        public void LoginOverTheClientsClassesReachesTheLoginHandlers()
        {
            BY_CenterServerManage.LoadFile();
            BY_LoginCommand.m_userLoginRes = null;
            // The first commit's sender opens the login channel (loginMsg.do) with the login command.
            BY_LbHttpMsgReq.SendUserLoginReq(string.Empty, string.Empty, 3, 0);
            Assert.True(RunUntil(() => BY_LoginCommand.m_userLoginRes != null, 20), "no 0x03 reply");
            UserLoginResDef res = BY_LoginCommand.m_userLoginRes;
            BuYu.Server.Player player = server.Players.ById(res.iUserID);
            Assert.Equal(0, res.iResult);
            Assert.Equal(player.NickName, res.szNickName);
            Assert.Equal(player.UserId, BY_GlobalData.m_iUserId);
            Assert.Equal(player.Token, BY_GlobalData.m_szUserToken);
            Assert.Equal(player.GuestId, BY_GlobalData.g_guestId);
        }

        [Fact]
        public void LostLobbyLinkIsSentAgainOnceTheServerIsBack()
        {
            // The lobby's http link to a server that is down: the dispatcher's resend path (every 5 s)
            // delivers the request once the server is up again.
            ServerSettings s = Elsewhere(300);
            GameObject go = new GameObject("net-test-http");
            HttpDispatcher http = go.AddComponent<HttpDispatcher>();
            http.m_bUseDPlus = false;
            http.Init("net-test-http", new BY_HttpAesDecMd5(), new HttpDataPackDefault(), new HttpLogicDataPackDefault(0, string.Empty));
            string url = "http://" + s.Ip + ":" + s.HttpPort + "/data/handleMsg.do?hex=";
            http.Connect(url, url);
            http.SendMsg(new VersionCheckReqDef(), 0x02);
            Assert.False(RunUntil(() => http.GetMsg() != null, 2));
            GameServer back = new GameServer();
            back.Start(s);
            try
            {
                Decompression reply = null;
                Assert.True(RunUntil(() => (reply = reply ?? http.GetMsg()) != null, 30), "no resend");
                Assert.Equal(0x02, reply.iMsgType);
                Assert.Equal(0, XConvert.ToObject<VersionCheckResDef>(reply.pMsg).iResult);
            }
            finally
            {
                back.Stop();
            }
        }

        [Fact]
        public void DroppedRoomLinkReachesTheNextCentreServer()
        {
            // Entering a room, the first centre server of the room's list is down: BY_GameLogicCommand's
            // reconnect path marks it and links the next one (the stand-in).
            ServerSettings s = ServerSettings.Load();
            FishLobbyInfoDef down = new FishLobbyInfoDef { szServerIp = s.Ip, iServerPort = s.RoomPort + 400, szIntranetIp = s.Ip, iIntranetPort = s.RoomPort + 400, sChecked = 1, iEndTime = 24 };
            FishLobbyInfoDef up = new FishLobbyInfoDef { szServerIp = s.Ip, iServerPort = s.RoomPort, szIntranetIp = s.Ip, iIntranetPort = s.RoomPort, sChecked = 1, iEndTime = 24 };
            BY_CenterServerManage.m_mapFishLobbyInfo[2] = new List<FishLobbyInfoDef> { down, up };
            BY_GlobalData.m_serverRoomType = (BY_GlobalData.ROOM_ID)2;
            BY_GlobalData.isConnecting_CenterServer = true;
            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam));
            GDUtil.globalParams.SetGameInfo(s.Ip, (uint)down.iServerPort, s.Ip, (uint)down.iServerPort);
            int before = server.AllSessions().Count(x => x.Port == RoomPort.Main);

            DispatcherInitInfo info = new DispatcherInitInfo();
            info.m_dispatcherKey = GDUtil.globalParams.m_strKey;
            info.m_strIp = s.Ip;
            info.m_iPort = (uint)down.iServerPort;
            BY_SimpleMsgDispatchCenter center = new GameObject("net-test-room").AddComponent<BY_SimpleMsgDispatchCenter>();
            center.Init(info);
            center.AddCommand(new BY_GameLogicCommand());
            center.StartAction(false);

            // Other tests' players link rooms meanwhile: the new link counts once the first server is marked.
            Assert.True(RunUntil(() => down.isUnableToConnect && server.AllSessions().Count(x => x.Port == RoomPort.Main) > before, 15), "no reconnect");
            DispatcherUtil.DestorySocketDispatcher(info.m_dispatcherKey);
        }

        [Fact]
        public void KeylessAesTextLongerThanABlockComesBackWhole()
        {
            // AESHelper's pair without an IV (an internal class): decrypting reads every block, not one read's worth.
            Type aes = typeof(Utilities.AESCrypt).Assembly.GetType("Utilities.AESHelper");
            Type[] args = { typeof(string), typeof(string) };
            string text = "{\"userId\":100001,\"token\":\"0123456789\"}";
            object cipherText = aes.GetMethod("aesEncrypt", args).Invoke(null, new object[] { text, "key" });
            Assert.Equal(text, aes.GetMethod("aesDecrypt", args).Invoke(null, new object[] { cipherText, "key" }));
        }

        [Fact]
        public void PackerKeepsFieldsInOrderAndFixedLengths()
        {
            AuthenReqDef req = new AuthenReqDef { cMsgType = 0xE1, iUserID = IPAddress.HostToNetworkOrder(123), szUserToken = "0123456789abcdefXYZ", cRoomNum = 2, raceType = -7 };
            byte[] bytes = XConvert.ToByte(req);
            Assert.Equal(XConvert.GetObjectSize<AuthenReqDef>(), bytes.Length);
            Assert.Equal(0xE1, bytes[0]);
            Assert.Equal(new byte[] { 0, 0, 0, 123 }, bytes[1..5]);
            int index = 0;
            AuthenReqDef back = XConvert.ToObject<AuthenReqDef>(bytes, ref index);
            Assert.Equal(bytes.Length, index);
            Assert.Equal("0123456789abcdef", back.szUserToken);
            Assert.Equal(-7, back.raceType);
            Assert.Equal(2, back.cRoomNum);
        }
    }
}
