// Stand-in for the game's servers: the handler registry (message type -> handler).
//
// How a part adds the answers to its own requests, without editing the net part's files: write
// stubs/Server/<Part>*.cs with a class implementing IServerPart; GameServer.Start finds it by reflection
// and calls Register once (after the net part's own handlers, which are registered first):
//
//   class GoodsServerPart : IServerPart
//   {
//       public void Register(HandlerRegistry r)
//       {
//           r.Http(0x0b, req => req.Reply(new GetShopInfoResDef { ... }));          // lobby http request type
//           r.Socket(RoomPort.Child, 0x21, req => { ... req.Reply(0x21, msg); });   // room socket message type
//           r.RoomCreated += room => room.FishBorn += fish => { ... };              // room timers / events
//       }
//   }
//
// Http requests (BY_LbHttpMsgReq.HttpSendMsg / DispatcherUtil on the lobby key, and the login channel)
// arrive as the client packed them: LBMsgHeadDef first, then the fields; req.Read<T>() unpacks the whole
// message with the client's own XConvert, req.Player is the logged-in player the head names (null when
// the head's id/token match nobody), and req.Reply(parts...) packs the reply objects (or raw byte[]) one
// after another; req.Error(code, text) answers the 0xFF CommonRes the client shows as "baseErrorInfo".
// Socket messages (room main port, fish child port main+1 as GameSet.isReducePort puts it, bulletin
// port main+2) start with their type
// byte; req.Reply / req.Broadcast send messages to this session or to its room (Session.Send to any).
// Several handlers may share a type: they run in registration order. Handlers run one at a time
// (under GameServer.Sync), as do the room timers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BuYu.Server
{
    public interface IServerPart
    {
        void Register(HandlerRegistry registry);
    }

    /// <summary>The room's ports, as offsets from the main port: GameSet.isReducePort (true) puts the fish child port at main + 1.</summary>
    public enum RoomPort
    {
        Main = 0,
        Child = 1,
        Bull = 2,
    }

    public class HandlerRegistry
    {
        readonly Dictionary<int, List<Action<HttpRequest>>> http = new Dictionary<int, List<Action<HttpRequest>>>();
        readonly Dictionary<(RoomPort, int), List<Action<SocketRequest>>> socket = new Dictionary<(RoomPort, int), List<Action<SocketRequest>>>();

        /// <summary>Raised when a room is first used (its timers start right after).</summary>
        public event Action<Room> RoomCreated;

        /// <summary>Raised when a socket session ends (closed by either side), before it leaves its room.</summary>
        public event Action<Session> SessionClosed;

        public void Http(int msgType, Action<HttpRequest> handler)
        {
            Add(http, msgType, handler);
        }

        public void Socket(RoomPort port, int msgType, Action<SocketRequest> handler)
        {
            Add(socket, (port, msgType), handler);
        }

        /// <summary>Adds a handler; a test may add one while requests are answered, so the lists are read as copies.</summary>
        static void Add<TKey, T>(Dictionary<TKey, List<T>> map, TKey key, T handler)
        {
            lock (map)
            {
                if (!map.TryGetValue(key, out List<T> list))
                    map[key] = list = new List<T>();
                list.Add(handler);
            }
        }

        static T[] Of<TKey, T>(Dictionary<TKey, List<T>> map, TKey key)
        {
            lock (map)
                return map.TryGetValue(key, out List<T> list) ? list.ToArray() : null;
        }

        internal bool Run(HttpRequest req)
        {
            Action<HttpRequest>[] list = Of(http, req.MsgType);
            if (list == null)
                return false;
            foreach (Action<HttpRequest> handler in list)
                handler(req);
            return true;
        }

        internal bool Run(SocketRequest req)
        {
            Action<SocketRequest>[] list = Of(socket, (req.Session.Port, req.MsgType));
            if (list == null)
                return false;
            foreach (Action<SocketRequest> handler in list)
                handler(req);
            return true;
        }

        internal void OnRoomCreated(Room room)
        {
            RoomCreated?.Invoke(room);
        }

        internal void OnSessionClosed(Session session)
        {
            SessionClosed?.Invoke(session);
        }

        /// <summary>The net part's handlers first, then every other IServerPart of this program.</summary>
        internal void RegisterParts()
        {
            new NetServerPart().Register(this);
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes()
                         .Where(t => typeof(IServerPart).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(NetServerPart))
                         .OrderBy(t => t.FullName))
                ((IServerPart)Activator.CreateInstance(type)).Register(this);
        }
    }
}
