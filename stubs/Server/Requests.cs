// Stand-in for the game's servers: one request as a handler sees it (see HandlerRegistry.cs).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Happy_BuYu.Lobby;
using Lobby.Net;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Net.Interface;
using PokerUtil;

namespace BuYu.Server
{
    /// <summary>Packs reply parts one after another: message objects through XConvert, byte[] as they are.</summary>
    static class Pack
    {
        internal static byte[] Parts(object[] parts)
        {
            List<byte> bytes = new List<byte>();
            foreach (object part in parts)
                bytes.AddRange(part as byte[] ?? XConvert.ToByte(part));
            return bytes.ToArray();
        }
    }

    public class HttpRequest
    {
        public readonly GameServer Server;
        public readonly int MsgType;
        /// <summary>The whole request as the client packed it, its LBMsgHeadDef first.</summary>
        public readonly byte[] Body;
        public readonly LBMsgHeadDef Head;
        /// <summary>The player the head's user id and token name, or null.</summary>
        public readonly Player Player;
        internal byte[] ReplyBytes;

        internal HttpRequest(GameServer server, byte[] body)
        {
            Server = server;
            Body = body;
            Head = XConvert.ToObject<LBMsgHeadDef>(body);
            MsgType = Head.iMsgType;
            Player = server.Players.ByToken(Head.iUserID, Head.szUserToken);
        }

        public T Read<T>()
        {
            return XConvert.ToObject<T>(Body);
        }

        /// <summary>The int values that follow a T (e.g. the id list after GetFriendInfoReqDef).</summary>
        public int[] ReadInts<T>(int count)
        {
            int index = XConvert.GetObjectSize<T>();
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
                values[i] = XConvert.ToObject<int>(Body, ref index);
            return values;
        }

        public void Reply(params object[] parts)
        {
            ReplyBytes = Pack.Parts(parts);
        }

        /// <summary>The error reply (first byte 0xFF) the client hands on as "baseErrorInfo".</summary>
        public void Error(int code, string text)
        {
            Reply(new CommonRes { iErrorCode = code, szMsgText = text });
        }
    }

    /// <summary>One socket connection to a room port; its player and room once authenticated.</summary>
    public class Session
    {
        public readonly GameServer Server;
        public readonly RoomPort Port;
        public Player Player;
        public Room Room;
        /// <summary>The room row whose ports the session came in on.</summary>
        public RoomRow Row;
        readonly Socket socket;
        readonly IAesDec aes;
        readonly object sendLock = new object();

        internal Session(GameServer server, RoomPort port, Socket socket)
        {
            Server = server;
            Port = port;
            this.socket = socket;
            aes = port == RoomPort.Child ? new BY_FishAesDec() : new AesDecDefault();
        }

        /// <summary>Sends one message: its parts packed, the type in the first byte, encrypted as the port is, framed.</summary>
        public void Send(int msgType, params object[] parts)
        {
            byte[] data = Pack.Parts(parts);
            new LogicDataPackDefault().Pack(data, msgType);
            byte[] frame = new DataPackDefault().Pack(aes.Encrypt(data), aes.IsEnc());
            lock (sendLock)
            {
                try
                {
                    socket.Send(frame);
                }
                catch (Exception)
                {
                    // A closed peer: its read loop ends the session.
                }
            }
        }

        /// <summary>Drops the connection, as a server that goes away does.</summary>
        public void Close()
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
        }

        internal void ReadLoop()
        {
            DataPackDefault framing = new DataPackDefault();
            byte[] buf = new byte[8192];
            try
            {
                int len;
                while ((len = socket.Receive(buf)) > 0)
                {
                    int count = framing.PushData(buf, len);
                    for (int i = 0; i < count; i++)
                    {
                        byte[] data = aes.Decrypt(framing.GetData());
                        Server.Dispatch(new SocketRequest(this, new LogicDataPackDefault().UnPack(data), data));
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
            finally
            {
                Server.EndSession(this);
            }
        }
    }

    public class SocketRequest
    {
        public readonly Session Session;
        public readonly int MsgType;
        /// <summary>The message as the client sent it, its type byte first.</summary>
        public readonly byte[] Body;

        internal SocketRequest(Session session, int msgType, byte[] body)
        {
            Session = session;
            MsgType = msgType;
            Body = body;
        }

        public Player Player { get { return Session.Player; } }
        public Room Room { get { return Session.Room; } }

        public T Read<T>()
        {
            return XConvert.ToObject<T>(Body);
        }

        public void Reply(int msgType, params object[] parts)
        {
            Session.Send(msgType, parts);
        }

        /// <summary>To every session of the room on this port (this one included).</summary>
        public void Broadcast(int msgType, params object[] parts)
        {
            if (Room != null)
                Room.Broadcast(Session.Port, msgType, parts);
        }
    }
}
