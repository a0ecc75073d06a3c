/*
 * Gives NetComm clients one socket at a time, shared by a tcp path and a udp path. Each opened
 * socket gets its own reader thread, which turns received bytes into OnRead calls. Packets go into
 * a locked FIFO that the main loop drains with readLockData. connect closes any earlier socket,
 * waits up to 10 seconds and then starts reading, while the udp send creates and binds its socket
 * lazily. While m_bInProxy is set, the first chunk received is taken as the proxy's answer instead
 * of data.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetComm
{
    public enum PROXY_RESULT
    {
        PRST_NONE,      // 握手中
        PRST_SUCC,      // 代理连接成功
        PRST_FAIL,      // 代理拒绝
    }

    public class CNetProxy
    {
        public enum ProxyType
        {
            PROXY_HTTP,
        }
    }

    public class ProxyInfo
    {
        public CNetProxy.ProxyType mProxyType;
        public string mProxyHost;
        public ushort mProxyPort;
        public string mProxyUser;
        public string mProxyPass;
    }

    /// <summary>
    /// Socket layer of the NetComm clients: a tcp stream (connect/send) or, after the first send to
    /// an address, a udp socket; a background thread reads and hands the bytes to OnRead, and packets
    /// wait in a locked list that the main loop reads. A closed tcp link queues a packet with no data.
    /// Through an http proxy, initProxy sends CONNECT and the first answer decides ProxyState.
    /// </summary>
    public abstract class CNetSocket
    {
        /// <summary>
        /// Shared with the reader thread; send and close copy it into a local first, so a close on
        /// another thread does not swap it out mid-call.
        /// </summary>
        private Socket m_socket;
        private Thread m_thread;
        private readonly object m_lock = new object();
        private List<Packet> m_cLockPackList = new List<Packet>();
        /// <summary>
        /// Volatile because initProxy sets it on the caller's thread and ReadLoop clears it on the
        /// reader thread.
        /// </summary>
        private volatile bool m_bInProxy;
        private PROXY_RESULT m_eProxyState = PROXY_RESULT.PRST_NONE;

        /// <summary>
        /// Called on the reader thread. buf is reused by the next read, so an override must copy
        /// what it keeps; for tcp, addr stays Any:0.
        /// </summary>
        protected abstract void OnRead(byte[] data, int len, ref EndPoint addr);

        protected virtual void PushPkg(Packet pkg)
        {
            pushLockPkg(pkg);
        }

        /// <summary>
        /// True while the proxy handshake is still going on.
        /// </summary>
        public bool IsProxy
        {
            get { return m_bInProxy; }
        }

        public PROXY_RESULT ProxyState
        {
            get { return m_eProxyState; }
        }

        protected bool connect(string strHost, int iPort)
        {
            // Closing first also ends the old reader thread, whose closed packet then has bClosed
            // false.
            close();
            try
            {
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IAsyncResult ar = socket.BeginConnect(strHost, iPort, null, null);
                // Waits at most 10 seconds; a timeout or a failed connect closes the new socket
                // and returns false.
                if (!ar.AsyncWaitHandle.WaitOne(10000) || !socket.Connected)
                {
                    socket.Close();
                    return false;
                }
                socket.EndConnect(ar);
                m_socket = socket;
                StartRead(socket);
                return true;
            }
            catch (Exception e)
            {
                Utilities.Logger.Log("CNetSocket connect " + strHost + ":" + iPort + " " + e.Message);
                return false;
            }
        }

        protected bool initProxy(CNetProxy.ProxyType eType, string strHost, int iPort, string strUser, string strPass)
        {
            // Example: host h and port 80 give the lines CONNECT h:80 HTTP/1.1 and Host: h:80; the
            // blank line that ends the header is added at send.
            string strConnect = "CONNECT " + strHost + ":" + iPort + " HTTP/1.1\r\nHost: " + strHost + ":" + iPort + "\r\n";
            if (!string.IsNullOrEmpty(strUser))
            {
                // The Basic credentials are the base64 of the UTF-8 text user:pass.
                strConnect += "Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(strUser + ":" + strPass)) + "\r\n";
            }
            m_eProxyState = PROXY_RESULT.PRST_NONE;
            // Set before sending, so an answer that arrives at once on the reader thread is
            // already taken as the proxy reply.
            m_bInProxy = true;
            if (send(Encoding.ASCII.GetBytes(strConnect + "\r\n")) <= 0)
            {
                m_bInProxy = false;
                return false;
            }
            return true;
        }

        protected int send(byte[] data)
        {
            Socket socket = m_socket;
            if (socket == null || data == null)
            {
                // -1 means no socket or no data, the same value a send exception gives.
                return -1;
            }
            try
            {
                return socket.Send(data);
            }
            catch (Exception e)
            {
                Utilities.Logger.Log("CNetSocket send " + e.Message);
                return -1;
            }
        }

        protected int send(byte[] data, ref EndPoint addr)
        {
            if (m_socket == null)
            {
                // On the first udp send the socket is created and bound to port 0, which lets the
                // system choose a port, and the reader starts then.
                m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                m_socket.Bind(new IPEndPoint(IPAddress.Any, 0));
                StartRead(m_socket);
            }
            return m_socket.SendTo(data, addr);
        }

        protected void close()
        {
            Socket socket = m_socket;
            // Cleared before Close, so the reader thread sees m_socket differ from its socket and
            // marks the packet bClosed false; a remote close leaves m_socket set and gives true.
            m_socket = null;
            if (socket != null)
            {
                try
                {
                    socket.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private void StartRead(Socket socket)
        {
            m_thread = new Thread(() => ReadLoop(socket));
            // A background thread does not keep the process alive.
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        private void ReadLoop(Socket socket)
        {
            // A stream read returns whatever arrived, up to 8192 bytes, so one message may span
            // several reads or share one.
            byte[] buf = new byte[8192];
            bool bStream = socket.SocketType == SocketType.Stream;
            while (true)
            {
                int len;
                EndPoint addr = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    len = bStream ? socket.Receive(buf) : socket.ReceiveFrom(buf, ref addr);
                }
                catch (Exception)
                {
                    // A read exception is treated like a closed connection.
                    len = 0;
                }
                if (len <= 0)
                {
                    // Only tcp queues the closed packet; a udp reader just ends.
                    if (bStream)
                    {
                        // Closed by us (close() cleared m_socket) or by the remote side.
                        Packet closed = new Packet();
                        closed.bClosed = m_socket == socket;
                        pushLockPkg(closed);
                    }
                    return;
                }
                if (m_bInProxy)
                {
                    string answer = Encoding.ASCII.GetString(buf, 0, len);
                    // Any answer containing " 200 ", such as HTTP/1.1 200 OK, counts as success;
                    // anything else is a failure.
                    m_eProxyState = answer.Contains(" 200 ") ? PROXY_RESULT.PRST_SUCC : PROXY_RESULT.PRST_FAIL;
                    m_bInProxy = false;
                    continue;
                }
                OnRead(buf, len, ref addr);
            }
        }

        protected void pushLockPkg(Packet pkg)
        {
            lock (m_lock)
            {
                m_cLockPackList.Add(pkg);
            }
        }

        protected void pushPkgFront(Packet pkg)
        {
            lock (m_lock)
            {
                // Goes ahead of everything queued, so the next readLockData returns it.
                m_cLockPackList.Insert(0, pkg);
            }
        }

        protected Packet readLockData()
        {
            lock (m_lock)
            {
                // Returns null when the list is empty; otherwise it returns the oldest packet, in
                // arrival order.
                if (m_cLockPackList.Count == 0)
                {
                    return null;
                }
                Packet pkg = m_cLockPackList[0];
                m_cLockPackList.RemoveAt(0);
                return pkg;
            }
        }

        protected void clearLockPkg()
        {
            lock (m_lock)
            {
                // Drops every queued packet, including a queued closed packet.
                m_cLockPackList.Clear();
            }
        }
    }
}
