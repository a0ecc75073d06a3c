/*
 * Manages the two TCP connections a player goes through: first a central server that authenticates
 * and returns a list of game servers, then one of those game servers. ServerConnector listens on
 * both sockets, and m_bCentServer records which stage is running so connect and disconnect
 * statuses reach the right handling. After the list arrives, it drops the central connection and
 * tries game servers one by one from a random start, falling back through the list on failure. On
 * the final result it hands the game socket's listener over to the game logic. A failed central
 * connect is retried once through an HTTP proxy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using NetComm;
using NetComm.CTcpBaseMsg;
using Utilities;
using UIComm;

namespace NetComm.GameLogic
{
    //
    // server connection manage utilitiy.
    //
    public class ServerConnector : IMsgListener
    {
        protected CTcpClient m_sCentServerSocket;
        protected CTcpClient m_sServerSocket;
        protected GameLogicBase m_sGameLogic;
        /// <summary>
        /// True while the central connection is the active stage.
        /// </summary>
        protected bool m_bCentServer;
        protected int m_iPlayServerID;
        /// <summary>
        /// Number of servers already tried after the start index; it is added to m_iStartIndex,
        /// modulo the list size, to pick the next server.
        /// </summary>
        protected int m_iCurIndex;
        protected List<IPAndPort> m_listServers = new List<IPAndPort>();
        protected int m_iStartIndex;

        public ServerConnector()
        {
            m_sCentServerSocket = new CTcpClient();
            m_sCentServerSocket.GetCryptor().EnableCrypt(true);
            m_sCentServerSocket.SetProxyInfo(null);
            m_sCentServerSocket.SetListener(this);

            m_sServerSocket = new CTcpClient();
            m_sServerSocket.GetCryptor().EnableCrypt(true);
            m_sServerSocket.SetProxyInfo(null);
            m_sServerSocket.SetListener(this);
        }

        public void ConnectCentServer(string ip, int port)
        {
            m_bCentServer = true;
            m_sCentServerSocket.Connect(ip, (ushort)port);
        }

        public void ConnectServer(int iIndex)
        {
            m_bCentServer = false;
            m_iCurIndex = 0;
            m_iStartIndex = iIndex;
            _connect();
        }

        private void _connect()
        {
            // With 3 servers, start 2 and m_iCurIndex 1, the server at index (1 + 2) % 3 = 0 is
            // tried.
            int iIndex = (m_iCurIndex + m_iStartIndex) % m_listServers.Count;
            m_sServerSocket.Connect(m_listServers[iIndex].ip, m_listServers[iIndex].port);
        }

        public void SendCentAuthenReq()
        {
            AuthenReqDef authReq = new AuthenReqDef();

            // The user id is sent in network byte order.
            authReq.iUserID = System.Net.IPAddress.HostToNetworkOrder(AppInfo.GetUserID());
            authReq.szUserToken = AppInfo.GetToken();
            authReq.szVersionNum = AppInfo.GetClientVer();
            authReq.cRoomNum = m_sGameLogic.GetRoomNum();
            authReq.iServerID = m_iPlayServerID;
			authReq.cNetFlag = 0;

            Logger.Log("SendAuthenMsg() cent " + m_iPlayServerID);
			// The server id is sent once and then reset to 0, so a later authentication does not
			// repeat it unless SetPlayServerID is called again.
			m_iPlayServerID = 0;

            m_sCentServerSocket.Send((int)EnumMsgCentSrv.MSG_CENTSERVEMSG_AUTHEN_REQ, authReq);
        }

        public bool HandleMsg(int iClientID, int iMsgType, object oMsgContent, int iMsgLen)
        {
            // Type -1 carries a NetErrorStatus, boxed as an int, in the content instead of a
            // message.
            if (iMsgType == -1)
            {
                HandleStatus((NetErrorStatus)(int)oMsgContent);
                return true;
            }

            switch (iMsgType)
            {
                case (int)EnumMsgCentSrv.MSG_CENTSERVEMSG_GAMESRVIP_RES:
                    HandleServerListMsg((byte[])oMsgContent, iMsgLen);
                    return true;
            }
            // Returning false tells the caller this listener did not consume the message.
            return false;
        }

        public virtual void HandleServerListMsg(byte[] pMsg, int iLen)
        {
            int iStart = 0;
            // iStart advances past each parsed record, so the header and the iNum server entries
            // are read in sequence from the same buffer.
            CenterServerResDef obj = XConvert.ToObject<CenterServerResDef>(pMsg, ref iStart);

            // A negative count means the servers are closed and zero means they are full. Both
            // cases only show a message and leave the central connection open.
            if (obj.iNum < 0)
            {
                CMsgBox.sharedInst().Show("服务器已关闭!");
            }
            else if (obj.iNum == 0)
            {
                CMsgBox.sharedInst().Show("服务器满员, 请稍候再试!");
            }
            else
            {
                this.ClearServers();

                for (int i = 0; i < obj.iNum; i++)
                {
                    ServerInfoDef info = XConvert.ToObject<ServerInfoDef>(pMsg, ref iStart);
                    this.AddServer(info);
                }

                Logger.Log("HandleServerListMsg: server count=" + obj.iNum);

                // The central socket is disconnected before ConnectServer clears m_bCentServer.
                m_sCentServerSocket.DisConnect();
                System.Threading.Thread.Sleep(50);
                m_sServerSocket.ClearMsg();
                // The integer Random.Range excludes its upper bound, so with 4 servers the start
                // index is 0, 1 or 2; with one server it is 0.
                this.ConnectServer(UnityEngine.Random.Range(0, obj.iNum - 1));
            }
        }

        public virtual void HandleConnectResult(bool bOk)
        {
            if (m_bCentServer)
            {
                if (bOk) this.SendCentAuthenReq();
                else
                {
                    // The first failure reconnects to the same host and port through an HTTP proxy
                    // on port 80. Once a proxy is set, a second failure shows the error message
                    // instead.
                    if (m_sCentServerSocket.GetProxyInfo() == null)
                    {
                        ProxyInfo info = new ProxyInfo();
                        info.mProxyType = CNetProxy.ProxyType.PROXY_HTTP;
                        info.mProxyHost = GetProxyHost();
                        info.mProxyPort = 80;
                        info.mProxyUser = string.Empty;
                        info.mProxyPass = string.Empty;

                        m_sCentServerSocket.DisConnect();
                        m_sCentServerSocket.SetProxyInfo(info);
                        Logger.LogDebug("Connect cent: use proxy " + info.mProxyHost + ":" + (int)info.mProxyPort);
                        m_sCentServerSocket.Connect(m_sCentServerSocket.GetHost(), m_sCentServerSocket.GetPort());
                    }
                    else
                    {
                        CMsgBox.sharedInst().Show("中心服务器连接失败, 请检查网络!");
                    }
                }
            }
            else
            {
                if (bOk)
                {
                    // The game logic becomes the listener before it is told the result, so later
                    // traffic on this socket goes to it rather than to ServerConnector.
                    m_sServerSocket.SetListener(m_sGameLogic);
                    m_sGameLogic.HandleStatus(m_sServerSocket.GetClientID(), NetErrorStatus.NES_CONNECT_OK);
                }
                else
                {
                    // The retries stop once m_iCurIndex reaches Count - 1, so every listed server
                    // is tried once before failure is reported.
                    if (m_iCurIndex < m_listServers.Count - 1)
                    {
                        m_iCurIndex++;
                        m_sServerSocket.DisConnect();
                        _connect();
                    }
                    else
                    {
                        m_sServerSocket.SetListener(m_sGameLogic);
                        m_sGameLogic.HandleStatus(m_sServerSocket.GetClientID(), NetErrorStatus.NES_CONNECT_FAILED);
                    }
                }
            }
        }

        public virtual void HandleDisconnect(bool bCloseByRemote)
        {
            // Only the central stage is handled here; game server status goes to the game logic
            // once it becomes the listener.
            if (m_bCentServer)
            {
                CMsgBox.sharedInst().Show("中心服务器网络断开, 请检查网络!");
            }
        }

        public void HandleStatus(NetErrorStatus status)
        {
            switch (status) {
            case NetErrorStatus.NES_CONNECT_OK:
                HandleConnectResult(true);
                break;
            case NetErrorStatus.NES_CONNECT_FAILED:
                HandleConnectResult(false);
                break;
            case NetErrorStatus.NES_DISCONNECT_LOCALLY:
                HandleDisconnect(false);
                break;
            case NetErrorStatus.NES_DISCONNECT_REMOTE:
                HandleDisconnect(true);
                break;
            }
        }

        //
        // resolve http proxy's address.
        //
        public static string GetProxyHost()
        {
            // Returns an empty string if resolution throws or yields no addresses; otherwise it
            // returns the first address.
            string strRetValue = string.Empty;
            try
            {
                System.Net.IPHostEntry hostInfo = System.Net.Dns.GetHostEntry("proxy.example");
                if (hostInfo != null && hostInfo.AddressList.Length > 0)
                {
                    strRetValue = hostInfo.AddressList[0].ToString();
                }
            }
            catch (Exception err)
            {
                Logger.Log(string.Empty + err.Message);
            }
            return strRetValue;
        }

        public void ClearServers()
        {
            m_listServers.Clear();
        }

        public void AddServer(ServerInfoDef sinfo)
        {
            // The numeric address goes through IPAddress's integer constructor; the port is stored
            // as received.
            System.Net.IPAddress ipAddress = new System.Net.IPAddress(sinfo.iIP);
            this.AddServer(ipAddress.ToString(), sinfo.sPort);
        }

        public void AddServer(string ip, ushort port)
        {
            IPAndPort IP_info = new IPAndPort();
            IP_info.port = port;
            IP_info.ip = ip;
            m_listServers.Add(IP_info);
        }

        public void SetGameLogic(GameLogicBase logic)
        {
            m_sGameLogic = logic;
        }

        public void SetPlayServerID(int iServerID)
        {
            m_iPlayServerID = iServerID;
        }

        public CTcpClient CentServerSocket
        {
            get { return m_sCentServerSocket; }
        }
        public CTcpClient ServerSocket
        {
            get { return m_sServerSocket; }
        }

        public class IPAndPort
        {
            public string ip;
            public ushort port;
        }
    }
}
