using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BuYu.Server;
using Happy_BuYu.Lobby;
using Happy_BuYu.Login;
using Lobby.Net;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Net.HttpImpl;
using PokerUtil;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>The stand-in on the ports the client's settings name, started once for these tests.</summary>
    public class StandInFixture : IDisposable
    {
        public readonly GameServer Server = new GameServer();

        public StandInFixture()
        {
            Server.Start(ServerSettings.Load());
        }

        public void Dispose()
        {
            Server.Stop();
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
        }

        /// <summary>A lobby request as the client packs it (BY_HexUtil: head, signature, hex) over the client's http class.</summary>
        static T HttpRequest<T>(object msg, int msgType, int userId = 0, string token = "")
        {
            BY_HexUtil.m_logicDataPack = new HttpLogicDataPackDefault(userId, token);
            BY_HexUtil.m_aesDec = new BY_HttpAesDecMd5();
            BY_HexUtil.m_httpDataPack = new HttpDataPackDefault();
            ServerSettings s = ServerSettings.Load();
            string url = "http://" + s.Ip + ":" + s.HttpPort + "/data/handleMsg.do?hex=" + BY_HexUtil.GetHexString(msg, msgType);
            CSimpleHttp http = new CSimpleHttp(msgType);
            http.AsyncVisit(url, url, null);
            for (int i = 0; i < 500 && !http.isDone; i++)
                Thread.Sleep(10);
            Assert.True(http.isDone);
            Assert.Null(http.error);
            return XConvert.ToObject<T>(new HttpDataPackDefault().unPack(http.text));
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
            UserAuthenInsideResDef record = HttpRequest<UserAuthenInsideResDef>(new UserAuthenInsideReqDef(), 0x1b, again.iUserID, again.szUserToken);
            Assert.Equal(again.iUserID, record.iUserID);
            Assert.Equal(server.Players.ById(again.iUserID).Money, record.iMoney);
            CommonRes refused = HttpRequest<CommonRes>(new UserAuthenInsideReqDef(), 0x1b, again.iUserID, "wrong");
            Assert.Equal(0xFF, refused.cFlag);
        }

        [Fact]
        public void AccountWithoutKeyIsRefused()
        {
            UserLoginResDef res = HttpRequest<UserLoginResDef>(new UserLoginReqDef { szQQOpenId = "someone" }, 0x03);
            Assert.Equal(2, res.iResult);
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
