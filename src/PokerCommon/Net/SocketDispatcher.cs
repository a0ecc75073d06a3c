/*
 * Runs one TCP connection to a game server. Connect resolves the host, optionally through the
 * HttpDns lookup, waits up to ten seconds for the connect, and on failure steps through the proxy
 * list given to SetProxyServerInfo by recursing through HandleConnectError. Outgoing objects are
 * serialized, packed, encrypted and framed on the calling thread. Incoming chunks arrive on socket
 * callback threads, are split into frames, decrypted and unpacked, then land in a synchronized
 * queue that the caller polls with GetMsg. Connection changes are queued as SocketStatusInfo
 * entries for GetSocketStatus, while m_bConnect and m_bAlreadyClose decide whether sending and
 * receiving go ahead.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using PokerCommon.Net;
using PokerCommon.Net.Interface;
using PokerCommon.Net.Proxy;
using PokerUtil;
using PokerCommon.Util;

namespace PokerCommon.Net
{
    /// <summary>
    /// Fields here are written both by the calling thread and by the socket's async callbacks, so
    /// the two queues are the hand-off point between them.
    /// </summary>
    public class SocketDispatcher : IDispatcher
    {
        private const string TAG = "SocketDispatcher ";

        //连接是否成功
        public bool m_bConnect;
        //是否被关闭
        public bool m_bAlreadyClose;
        //IP地址
        public string m_strIp = string.Empty;
        //端口
        public uint m_iPort;

        //本次使用的带代理ip，具体进行socket连接的专用ip
        string newIpStr;
        //记录原始ip
        string hostOld;

        /// <summary>
        /// Address the HttpDns lookup returned for the host during the latest Connect; empty when
        /// the lookup is off or returned nothing, and shown as "host|ip" in status details.
        /// </summary>
        public string ip_TencentHttpDns;

        string m_strKey = string.Empty;

        //ConnectCallback使用
        ManualResetEvent connectDone = new ManualResetEvent(false);
        //套接字
        Socket m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //锁
        bool m_isLock;
        /// <summary>
        /// ReceiveCallBack waits on this while m_isLock is true; UnlockMsg sets it, which releases
        /// one waiting receive and then resets automatically.
        /// </summary>
        AutoResetEvent m_ev = new AutoResetEvent(false);
        //消息队列
        Queue m_queMsg = Queue.Synchronized(new Queue());
        //网络状态队列
        Queue m_queSocketExp = Queue.Synchronized(new Queue());

        //Aes解码对象
        public IAesDec m_aesDec;
        //包对象
        public IDataPack m_data;
        //逻辑包对象
        public ILogicDataPack m_logicData;

        //代理模式
        bool m_bProxy;
        //当前使用的代理ip下标
        int index_CurUsedProxpIp;
        //代理服务器ip
        List<string> ipArr_Proxp;
        //代理服务器端口
        List<int> portArr_Proxy;
        //内网ip
        public string m_proxyAimIp = string.Empty;
        //内网port
        public uint m_iProxyAimPort;
        //http断线恢复代理对象
        IProxy m_proxy;

        //局域网测试备用ip用：每个代理ip是否模拟连接失败
        List<bool> testProxpArr;

        //测试用：下次非代理连接成功时按连接失败处理
        public static bool isTest_EnterNextFishLobby_CanConnect;

        /// <summary>
        /// 初始化实例
        /// strKey：唯一标识该对象的字符串
        /// aesDec：Aes解码对象
        /// dataPack：用来处理粘包的对象
        /// logicDataBale：逻辑包对象
        /// </summary>
        public SocketDispatcher(string strKey, IAesDec aesDec, IDataPack dataPack, ILogicDataPack logicDataBale)
        {
            m_strKey = strKey;
            m_aesDec = aesDec;
            m_data = dataPack;
            m_logicData = logicDataBale;

            // Applies to the socket made by the field initializer, which Connect closes and
            // replaces with a new socket before connecting.
            m_socket.NoDelay = false;
        }

        //是否局域网测试备用ip，true则自动控制还是去连接备用ip，达到局域网测试代理的目的,适用于没法连接局域网代理连接测试无备用ip的时候
        public static bool isTestMoreProxp = false;

        //向服务器连接
        public bool Connect(string strHost, uint iPort, AsyncCallback callBack)
        {
            //如果已经连接成功，直接返回
            if (m_bConnect)
            {
                // The new host and port are ignored here; ChangeConnect clears m_bConnect first so
                // that a switch of server reaches the code below.
                return true;
            }


            //切换到https
            strHost = Sdk.Tools.HttpToHttps(strHost);

            //设置m_strIp,m_iPort用来获取网络latency和内网连接使用
            m_strIp = strHost;
            m_iPort = iPort;
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "连接 " + m_strIp + ":" + m_iPort);
            }


            #region 局域网测试备用ip相关(tag_testbakip1)
            //局域网测试备用ip相关宏
            if (SocketDispatcher.isTestMoreProxp && testProxpArr != null && testProxpArr.Count > 0)
            {
                if (!m_bProxy)
                {
                    // The direct attempt uses the extra last flag. With 4 proxies the flags are
                    // [T,T,T,F,T]: the direct attempt and proxies 0 to 2 are made to fail, and
                    // proxy 3 goes on to a real connect.
                    if (testProxpArr[ipArr_Proxp.Count])
                    {
                        // HandleConnectError may call Connect again for the next proxy, which sets
                        // m_bConnect, so the value returned reflects the whole fallback chain.
                        HandleConnectError(0);
                        return m_bConnect;
                    }
                }
                else
                {
                    if (testProxpArr[index_CurUsedProxpIp])
                    {
                        HandleConnectError(0);
                        return m_bConnect;
                    }
                }
            }
            #endregion


            string s = string.Empty;

            // newIpStr is what the socket actually connects to; m_strIp keeps the address as given
            // for logs, status details and the fallback aim.
            newIpStr = m_strIp;
            hostOld = Sdk.Tools.GetHost(m_strIp);
            // Cleared on every attempt so that logs and status lines never show the lookup result
            // of an earlier attempt.
            ip_TencentHttpDns = string.Empty;
            try
            {
                #region //腾讯httpDns实现网络连接
                if (com.tencent.httpdns.HttpDns.isUseHttpDns && !string.IsNullOrEmpty(hostOld))
                {
                    ip_TencentHttpDns = com.tencent.httpdns.HttpDns.GetHostByName(hostOld, "SocketDispatcher");

                    if (!string.IsNullOrEmpty(ip_TencentHttpDns))
                    {
                        // Only the host text inside the address is swapped for the looked-up IP,
                        // so any other parts of the string stay as they were.
                        newIpStr = m_strIp.Replace(hostOld, ip_TencentHttpDns);
                    }
                }

                s += "原ip=" + m_strIp
                    + ",newIp=" + newIpStr
                    + ",port=" + m_iPort
                    + ",httpdnsIp=" + ip_TencentHttpDns
                    + ",hostOld=" + hostOld
                    + ",isUseHttpDns=" + com.tencent.httpdns.HttpDns.isUseHttpDns
                    ;
                #endregion//腾讯httpDns实现网络连接


                #region //ios&&iphone认证之ipV6服务器支持
                // The bracket check only sets a first guess; the family is overwritten below from
                // the first address DNS returns, and that value decides the socket type.
                AddressFamily fm = AddressFamily.InterNetwork;
                if (newIpStr.IndexOf("[") >= 0)
                {
                    fm = AddressFamily.InterNetworkV6;
                }
                // A failed resolve throws, and an empty result makes ips[0] throw; either way the
                // catch below routes to HandleConnectError(2).
                System.Net.IPAddress[] ips = System.Net.Dns.GetHostAddresses(newIpStr);
                System.Net.IPEndPoint ipEndPoint = new System.Net.IPEndPoint(ips[0], (int)m_iPort);
                fm = ips[0].AddressFamily;
                s += ",ips[0]=" + ips[0].ToString() + ",remoteEP=" + ipEndPoint.ToString();
                #endregion


                // Reset before BeginConnect so the wait below is released only by this attempt's
                // callback, not by a signal left over from an earlier one.
                connectDone.Reset();
                if (m_socket != null)
                {
                    // Closing the old socket makes any of its late callbacks see client !=
                    // m_socket in ConnectCallback and return without touching state.
                    m_socket.Close();
                }
                m_socket = new Socket(fm, SocketType.Stream, ProtocolType.Tcp);
                m_socket.BeginConnect(ipEndPoint, new AsyncCallback(ConnectCallback), m_socket);
                // Blocks the caller for at most 10000 ms. On timeout the socket is still not
                // connected, so the failure branch below starts the proxy fallback.
                connectDone.WaitOne(10000, false);


                s += ",m_socket.Connected=" + m_socket.Connected;
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + s);
                }


                string ip_Port_IpTenDns = m_strIp + "|" + ip_TencentHttpDns;
                GameLog.ExecuteGamePing(ip_Port_IpTenDns, "GetGamePingTime");


                // In proxy mode this also succeeds once TCP to the proxy is up, before the proxy
                // has answered; that answer is handled in JudgeProxyReceive.
                if (m_socket.Connected)
                {
                    //开始异步接收信息
                    byte[] buf = new byte[1024 * 4];
                    // The 4 KB buffer travels as the async state, and ReceiveCallBack reuses that
                    // same buffer for every later receive on this socket.
                    m_socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, ReceiveCallBack, buf);

                    //设置连接状态
                    m_bConnect = true;
                    // Cleared so that a dispatcher closed by Close or ExceptClose accepts sends
                    // and receives again after a fresh connect.
                    m_bAlreadyClose = false;
                }
                else
                {
                    s = "SocketDispatcher 1 Socket.Connected=false," + s;

                    Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), s, true);
                    // The from codes only mark where the failure was seen: 0 for the test flags, 1
                    // for a connect that did not complete, 2 for an exception.
                    HandleConnectError(1);
                }
            }
            catch (System.Exception e)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "Connect()" + e.ToString());
                }

                s = "SocketDispatcher 2 " + s + ",Exception=" + e.ToString();

                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), s, true);

                HandleConnectError(2);
            }
            return m_bConnect;
        }

        //处理连接失败的情况：尝试连接备用ip等
        private void HandleConnectError(int from)
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "连接失败 from=" + from + ",m_bProxy=" + m_bProxy + ",index_CurUsedProxpIp=" + index_CurUsedProxpIp + ",地址=" + m_strIp + ":" + m_iPort);
            }

            // Chooses the next step: in proxy mode, move on if a later proxy exists; in direct
            // mode, start at proxy 0 if any proxies are set; otherwise give up. Example with 3
            // proxies: a failure at index 2 leaves iSign 0 and queues socketNotLink with
            // netErrorCode=3.
            int iSign = 0;
            if (m_bProxy)
            {
                if (index_CurUsedProxpIp < ipArr_Proxp.Count - 1)
                {
                    iSign = 1;
                    index_CurUsedProxpIp++;
                }
            }
            else
            {
                if (ipArr_Proxp != null && ipArr_Proxp.Count > 0)
                {
                    iSign = 1;
                    index_CurUsedProxpIp = 0;
                }
            }


            if (iSign == 0)
            {
                PokerCommon.Net.Interface.SocketStatusInfo socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketNotLink",
                    new Interface.SocketDetailInfo(
                        TAG + "3 Proxy=" + m_bProxy + ",connect fail," + m_strIp + "|" + ip_TencentHttpDns + ":" + m_iPort
                        + ",intranetIp=" + m_proxyAimIp + ":" + m_iProxyAimPort
                       , 0, string.Empty, m_strIp + "|" + ip_TencentHttpDns, m_iPort, "netErrorCode=3"
                    )
                );


                m_bConnect = false;
                // This status is how the caller learns the whole chain failed, once it polls
                // GetSocketStatus.
                m_queSocketExp.Enqueue(socketStatus);
            }
            else if (iSign == 1)
            {
                string ip_Proxp = ipArr_Proxp[index_CurUsedProxpIp];
                int port_Proxy = portArr_Proxy[index_CurUsedProxpIp];

                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "连接第" + (index_CurUsedProxpIp + 1) + "个代理ip（共"
                    + ipArr_Proxp.Count
                    + "个）" + ip_Proxp + ":" + port_Proxy);
                }

                // SetProxy(true) switches to proxy mode and queues a socketProxy status naming the
                // proxy about to be tried.
                SetProxy(true, ip_Proxp, port_Proxy);
                if (m_proxy == null)
                {
                    m_proxy = new HttpProxy();
                }
                m_proxy.Init();
                // The proxy is told to reach the target saved by SetProxyServerInfo, which falls
                // back to the direct address when no separate target was given.
                m_proxy.SetConnectInfo(m_proxyAimIp, (int)m_iProxyAimPort);

                // m_bConnect is false at this point, so the recursive Connect does not take its
                // early return; each proxy failure raises the index, so the recursion ends after
                // the last proxy.
                Connect(ip_Proxp, (uint)port_Proxy,null);
            }
        }


        //连接回调函数
        private void ConnectCallback(IAsyncResult ar)
        {
            // Retrieve the socket from the state object.
            Socket client = (Socket)ar.AsyncState;
            // EndConnect throws when the connect failed; the catch returns, but the finally below
            // still releases the wait in Connect, which then sees Connected as false.
            try
            {

                // Complete the connection.
                client.EndConnect(ar);
            }
            catch (System.Exception e)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "ConnectCallback()" + e.ToString());
                }

                return;
            }
            finally
            {
                // Signal that the connection has been made.
                if (client == m_socket)
                {
                    connectDone.Set();
                }
            }

            if (client != m_socket)
            {
                return;
            }


            // In direct mode the result is reported right away. When the test flag is set, a
            // single socketNotLink status is queued in place of success and the flag clears
            // itself.
            if (!m_bProxy)
            {
                #region 非代理模式：通知上层连接结果
                SocketStatusInfo socketStatus = null;
                if (isTest_EnterNextFishLobby_CanConnect)
                {
                    //测试完成后，自动关闭此测试，需要进行此测试的时候再标记为true即可
                    isTest_EnterNextFishLobby_CanConnect = false;

                    socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketNotLink",
                        new PokerCommon.Net.Interface.SocketDetailInfo(
                              TAG + "4 Proxy=" + m_bProxy + ",connect fail," + m_strIp + "|" + ip_TencentHttpDns + ":" + m_iPort
                             + ",intranetIp=" + m_proxyAimIp + ":" + m_iProxyAimPort
                            , 0, string.Empty, m_strIp + "|" + ip_TencentHttpDns, m_iPort, "netErrorCode=4"
                        )
                    );
                }
                else
                {
                    //通知外接连接成功
                    socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketLinkSuccess",
                        m_strIp + ":" + m_iPort + ",代理模式" + m_bProxy
                    );
                }
                m_queSocketExp.Enqueue(socketStatus);
                #endregion
                return;
            }

            if (m_bProxy)
            {
                // In proxy mode the connect request for the target goes out on the new socket;
                // success is reported later, when JudgeProxyReceive sees the proxy's reply.
                byte[] buf = m_proxy.SendConnectInfo();
                m_socket.Send(buf, buf.Length, SocketFlags.None);
            }
        }




        //判断是否连接服务器
        public bool IsConnect()
        {
            // Reads the socket's own state rather than m_bConnect, so in proxy mode it is already
            // true before the proxy handshake finishes.
            return m_socket.Connected;
        }

        //---直接发送单个消息类型，主要用于发送心跳包---20140310
        public int SendMsg(System.Object obj, int iType)
        {
            // The log text is built only when printing is on, so s stays empty otherwise.
            string s = string.Empty;
            if (CPrint.isPrint)
            {
                s = "SocketDispatcher SendMsg(obj) 发送网络消息msgType=" + Sdk.Tools.IntTo0xStr(iType)
                    + ",m_strIp=" + m_strIp + ":" + m_iPort + ",httpdnsIp=" + ip_TencentHttpDns + ",代理模式=" + m_bProxy
                    + ",m_bAlreadyClose=" + m_bAlreadyClose
                    + ",m_bConnect=" + m_bConnect;

                // For message type 226 the line is also appended to the net log file and printed
                // in colour instead of as a warning.
                if (iType == 226)
                {
                    bool isSaveLog_SocketReconnect = !string.IsNullOrEmpty(s);
                    if (isSaveLog_SocketReconnect)
                    {
                        Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), s, true);
                    }

                    if (CPrint.isPrint)
                    {
                        UnityEngine.Debug.Log("<color=#FFFF00>" + s + "</color>");
                    }
                }
                else
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(s);
                    }
                }
            }



            // Both guards return -1 before any serialization; -1 means not sent because the link
            // is closed or was never made.
            if (m_bAlreadyClose)
            {
                return -1;
            }

            if (m_bConnect == false)
            {
                return -1;
            }

            // Stays -3 when framing or sending throws, so callers can tell an exception from a
            // closed link (-1).
            int iLen = -3;

            //得到发送包
            byte[] buf = PokerUtil.XConvert.ToByte(obj);

            //再次封包
            m_logicData.Pack(buf, iType);

            // The pipeline is: serialize, logic pack, encrypt, then frame. The framer is told
            // whether encryption is on, and ReceiveCallBack undoes these steps in reverse order.
            // The result of m_logicData.Pack is not kept, so the bytes encrypted are buf as Pack
            // leaves it.
            byte[] reset = buf;
            //加密处理
            reset = m_aesDec.Encrypt(reset);
            try
            {
                //粘包处理
                byte[] temp = m_data.Pack(reset, m_aesDec.IsEnc());
                GameLog.Log_Flow(TAG, iType, 1, temp.Length);

                //发送一条消息
                iLen = m_socket.Send(temp, temp.Length, SocketFlags.None);
            }
            catch (System.Exception e)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError("SocketDispatcher SendMsg() Exception 4=" + e.ToString());
                }


                s = "SocketDispatcher 5 原ip=" + m_strIp + ",newIp=" + newIpStr
                + ", port=" + m_iPort + ",httpdnsIp=" + ip_TencentHttpDns + ",hostOld=" + hostOld
                + ",Exception=" + e.ToString();
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), s, true);



                // ExceptClose queues socketNotLink and closes only if the link is still marked
                // connected, so a send failure right after a receive failure reports once.
                ExceptClose(4,e.ToString());
            }

            return iLen;
        }

        //---发送多个消息类型--20140310
        public int SendMsg(List<object> objs, int iType)
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning("SocketDispatcher SendMsg(objs) 发送网络消息msgType=" + Sdk.Tools.IntTo0xStr(iType)
                    + ",m_strIp=" + m_strIp + ":" + m_iPort + ",httpdnsIp=" + ip_TencentHttpDns + ",代理模式=" + m_bProxy
                    + ",m_bAlreadyClose=" + m_bAlreadyClose + ",m_bConnect=" + m_bConnect);
            }

            if (m_bAlreadyClose)
            {
                return -1;
            }

            if (m_bConnect == false)
            {
                return -1;
            }

            // A null or empty list returns -1 before anything is serialized.
            if (objs == null || objs.Count <= 0)
            {
                return -1;
            }

            int iLen = -3;
            //------------------------------

            byte[] firstBuf = PokerUtil.XConvert.ToByte(objs[0]);
            List<byte> tempList = new List<byte>();
            tempList.AddRange(firstBuf);
            for (int i = 1; i < objs.Count; i++)
            {
                tempList.AddRange(PokerUtil.XConvert.ToByte(objs[i]));
            }
            byte[] buf = tempList.ToArray();
            //------------------------------
            //再次封包
            m_logicData.Pack(buf, iType);

            byte[] reset = buf;
            //加密处理
            reset = m_aesDec.Encrypt(reset);
            try
            {
                //粘包处理
                byte[] temp = m_data.Pack(reset, m_aesDec.IsEnc());
                GameLog.Log_Flow(TAG, iType, 1, temp.Length);

                //发送一条消息
                iLen = m_socket.Send(temp, temp.Length, SocketFlags.None);

            }
            catch (System.Exception e)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError("SocketDispatcher SendMsg() Exception 3=" + e.ToString());
                }

                string s = "SocketDispatcher 4 原ip=" + m_strIp + ",newIp=" + newIpStr
                + ", port=" + m_iPort + ",httpdnsIp=" + ip_TencentHttpDns + ",hostOld=" + hostOld
                + ",Exception=" + e.ToString();
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), s, true);

                //这里进行socket断开连接处理
                ExceptClose(3, e.ToString());
            }

            return iLen;
        }


        /// <summary>
        /// 获取
        /// </summary>
        public Decompression GetMsg()
        {
            // Returns null instead of blocking when nothing is queued, so the caller polls, for
            // example once per frame.
            if (m_queMsg.Count <= 0)
            {
                return null;
            }

            return m_queMsg.Dequeue() as Decompression;
        }

        /// <summary>
        /// 获取网络连接情况
        /// </summary>
        public SocketStatusInfo GetSocketStatus()
        {
            // Statuses come out in the order queued: socketLinkSuccess, socketNotLink, socketProxy
            // and socketNormal, each built elsewhere in this class.
            if (m_queSocketExp.Count <= 0)
            {
                return null;
            }

            return m_queSocketExp.Dequeue() as SocketStatusInfo;
        }

        /// <summary>
        /// 切换要连接的服务器，替换NetWork连接不同IP机器
        /// </summary>
        public void ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort)
        {
            // Closing here sets neither m_bAlreadyClose nor a status; the receive callback sees a
            // disposed or aborted socket and exits quietly, and statuses still pending are
            // dropped.
            if (m_bConnect)
            {
                m_bConnect = false;
                m_socket.Close();
                m_queSocketExp.Clear();
            }

            //重置解码器类型
            m_aesDec = (IAesDec)Activator.CreateInstance(m_aesDec.GetType());
            //重置包类型
            m_data = (IDataPack)Activator.CreateInstance(m_data.GetType());
            //重置逻辑包类型
            m_logicData = (ILogicDataPack)Activator.CreateInstance(m_logicData.GetType());

            m_strIp = Sdk.Tools.HttpToHttps(strHost);
            m_iPort = iPort;
            // Runs after m_strIp and m_iPort are updated, so an empty intranet host makes the
            // proxy target the new server rather than the old one.
            SetProxyServerInfo(ipArr_Proxp, portArr_Proxy, strIntranetHost, (int)iIntranetPort);

            // Leaves proxy mode, resets the proxy index to 0 and queues socketNormal, so a later
            // failure starts again from the first proxy.
            SetProxy(false, string.Empty, 0);

            // Passes the raw host; Connect applies HttpToHttps itself.
            Connect(strHost, iPort, null);
        }
        #region 上层实现接口函数兼容初期player网络连接服务器使用
        /// <summary>
        /// 发送数据多个，上层使用的时候防止
        /// objs：发送数据集合
        /// type：消息类型
        /// otherData：手机相关(网络类型（wifi？4g？3g？）)
        /// </summary>
        public int SendMsg(List<object> objs, int bType, string otherData)
        {
            // The extra argument is ignored; this only forwards to the two-argument list overload.
            return SendMsg(objs, bType);
        }

        /// <summary>
        /// 发送数据多个，上层使用的时候防止
        /// objs：发送数据集合
        /// type：消息类型
        /// otherData：手机相关(网络类型（wifi？4g？3g？）)
        /// iTimeout：连接超时时间(单位毫秒)
        /// iReplayTime：超时重发次数
        /// </summary>
        public int SendMsg(List<object> objs, int bType, string otherData, int iTimeout, int iReplayTime)
        {
            // Timeout and resend count are not used; sending is a single attempt like the plain
            // overload.
            return SendMsg(objs, bType);
        }

        /// <summary>
        /// 发送单个数据防止上层调用接口错误
        /// obj：发送的数据
        /// bType：消息类型
        /// otherData：手机相关(网络类型（wifi？4g？3g？）)
        /// </summary>
        public int SendMsg(System.Object obj, int bType, string otherData)
        {
            return SendMsg(obj, bType);
        }

        /// <summary>
        /// 发送单个数据防止上层调用接口错误
        /// obj：发送的数据
        /// bType：消息类型
        /// otherData：手机相关(网络类型（wifi？4g？3g？）)
        /// iTimeOut：超时时间
        /// iReplayTime：超时后重发次数
        /// </summary>
        public int SendMsg(System.Object obj, int bType, string otherData, int iTimeOut, int iReplayTime)
        {
            return SendMsg(obj, bType);
        }
        #endregion

        /// <summary>
        /// 锁收包
        /// </summary>
        public void LockMsg()
        {
            // Takes effect for receive callbacks that begin after this; they block on m_ev until
            // UnlockMsg, so incoming data stops reaching the queue.
            m_isLock = true;
        }

        /// <summary>
        /// 解锁收包
        /// </summary>
        public void UnlockMsg()
        {
            m_isLock = false;
            // If no receive is waiting, the event stays set and the next callback that reaches
            // WaitOne passes straight through.
            m_ev.Set();
        }

        /// <summary>
        /// 关闭套接字
        /// </summary>
        public void Close()
        {
            try
            {
                // A dispatcher that never connected, or is already closed, is left as it is.
                if (m_bConnect == false)
                {
                    return;
                }

                if (CPrint.isPrint)
                {
                    Debug.LogWarning("SocketDispatcher Close()");
                }
                // Set before closing so a receive callback racing with Close returns at its first
                // check instead of reporting a broken link.
                m_bAlreadyClose = true;
                m_socket.Close();
                m_bConnect = false;
            }
            catch (System.Exception e)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("SocketDispatcher Close()" + e);
                }
            }
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        private void ReceiveCallBack(IAsyncResult ar)
        {
            //已经关闭的话不再接收数据
            if (m_bAlreadyClose)
            {
                // The wait on m_ev that follows runs on the socket's callback thread, so while
                // locked this thread is parked and no further receive is posted.
                return;
            }

            //-------------------
            if (m_isLock)
            {
                //设置ev，当为true的时候顺畅运行，为false的时候阻塞线程
                m_ev.WaitOne();
            }
            //-------------------

            byte[] pBuf = (byte[])ar.AsyncState;
            try
            {
                // EndReceive returns the bytes read into pBuf; zero means the peer closed the
                // connection.
                int iLength = m_socket.EndReceive(ar);



                #region //断开连接处理
                if (iLength == 0)
                {
                    string s = "SocketDispatcher ReceiveCallBack() Exception 1 len=" + iLength + ",原ip=" + m_strIp + ",newIp=" + newIpStr + ",port=" + m_iPort
                    + ",httpdnsIp=" + ip_TencentHttpDns + ",hostOld=" + hostOld + ",isUseHttpDns=" + com.tencent.httpdns.HttpDns.isUseHttpDns;

                    if (CPrint.isPrint)
                    {
                        Debug.LogError(s);
                    }


                    // Treated as a drop: ExceptClose queues socketNotLink, and no new receive is
                    // posted.
                    ExceptClose(1,s);
                    return;
                }
                #endregion


                //代理模式下的连接响应不交给消息队列
                bool bIsProxyOver_NotTransmit2_SocketDispatcher = JudgeProxyReceive(pBuf);
                if (bIsProxyOver_NotTransmit2_SocketDispatcher)
                {
                    return;
                }


                //粘包处理
                int iPackCount = m_data.PushData(pBuf, iLength);
                for (int i = 0; i < iPackCount; i++)
                {
                    //得到包
                    byte[] buf = m_data.GetData();

                    //解密
                    buf = m_aesDec.Decrypt(buf);

                    //把当前收到的数据再次分类

                    int iType = m_logicData.UnPack(buf);
                    // Each frame is decrypted before UnPack, which reads the message type that
                    // tags the queued Decompression.
                    GameLog.Log_Flow(TAG, iType, 2, buf.Length);

                    //添加到消息队列
                    m_queMsg.Enqueue(new Decompression(iType, buf, buf.Length));
                }
                //继续异步接收数据
                m_socket.BeginReceive(pBuf, 0, pBuf.Length, SocketFlags.None, ReceiveCallBack, pBuf);


            }
            // A receive ended by closing the socket here (Close, ChangeConnect) is no broken link: the runtime
            // reports it as disposed or as aborted.
            catch (Exception e) when (e is ObjectDisposedException || e is SocketException && ((SocketException)e).SocketErrorCode == SocketError.OperationAborted)
            {
                // No status is queued and no receive is posted; the socket was closed on purpose.
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("SocketDispatcher ReceiveCallBack() ObjectDisposedException,but continue");
                }
            }
            catch (System.Exception e)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError("SocketDispatcher HashCode=" + this.GetHashCode() + " ReceiveCallBack() Exception 2=" + e.ToString());
                    if (e is System.Net.Sockets.SocketException)
                    {
                        Debug.LogError("SocketDispatcher HashCode=" + this.GetHashCode() + " ReceiveCallBack() ErrorCode=" + ((System.Net.Sockets.SocketException)e).ErrorCode);
                    }
                }


                string s = "SocketDispatcher 3 原ip=" + m_strIp + ",newIp=" + newIpStr + ", port="
                + m_iPort + ",httpdnsIp=" + ip_TencentHttpDns + ",hostOld=" + hostOld
                + ",Exception=" + e.ToString();
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), s, true);



                //这里进行socket断开连接处理
                ExceptClose(2,e.ToString());
                return;
            }
        }

        //判断是否是代理收包
        private bool JudgeProxyReceive(byte[] buf)
        {
            //是代理收包，并且是http代理连接的socket连接建立（判断方式1、收到的数据包是http）
            //==我们采取尽量不影响逻辑的方法：当代理模式下，收到连接响应信息的时候不往socket消息队列加入消息，通知上层连接代理成功的时候socket队列可以接到数据了.。2015-11-21
            if (m_bProxy)
            {
                // The chunk is inspected only while m_proxy.GetConnectStatus() returns 0;
                // otherwise data goes to the normal framing path.
                if (m_proxy.GetConnectStatus() == 0)
                {
                    int iResult = m_proxy.JudgeConnectInfoSuccess(buf);
                    // A result of 1 queues socketLinkSuccess for the current proxy; 0 queues a
                    // failure; any other result returns false and the chunk goes on to the framer.
                    if (iResult == 1)
                    {
                        PokerCommon.Net.Interface.SocketStatusInfo socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketLinkSuccess",
                            ipArr_Proxp[index_CurUsedProxpIp] + ":" + portArr_Proxy[index_CurUsedProxpIp] + ",代理模式:" + m_bProxy
                        );
                        m_queSocketExp.Enqueue(socketStatus);


                        //---继续收取数据
                        m_socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, ReceiveCallBack, buf);
                        return true;
                    }
                    else if (iResult == 0)
                    {
                        //通知代理连接失败
                        PokerCommon.Net.Interface.SocketStatusInfo socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketNotLink",
                            new Interface.SocketDetailInfo(
                                TAG + "5 Proxy connect fail,"
                                +  ipArr_Proxp[index_CurUsedProxpIp]  + ":" + portArr_Proxy[index_CurUsedProxpIp]
                                + ",intranetIp=" + m_proxyAimIp + ":" + m_iProxyAimPort
                               , 0, string.Empty, m_strIp + "|" + ip_TencentHttpDns, m_iPort, "netErrorCode=5"
                            )
                        );


                        // No new receive is posted on failure, so nothing more is read from this
                        // socket.
                        m_queSocketExp.Enqueue(socketStatus);
                        return true;
                    }
                }
            }
            return false;
        }



        //连接异常之后主动进行断开处理
        private void ExceptClose(int from, string exceptionInfo)
        {
            // The m_bConnect guard makes the first failure report and close; later calls from
            // sends or receives that fail in turn do nothing.
            if (m_bConnect)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogError("SocketDispatcher ExceptClose() HashCode=" + this.GetHashCode() + ",from=" + from);
                }

                //通知进行其他处理
                SocketStatusInfo socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketNotLink",
                    new Interface.SocketDetailInfo(
                        TAG + "6 Exception close " + from + "," + exceptionInfo
                        + ",Proxy=" + m_bProxy + ",connect " + m_strIp + "|" + ip_TencentHttpDns + ":" + m_iPort
                        + ",intranetIp=" + m_proxyAimIp + ":" + m_iProxyAimPort
                       , 0, string.Empty, m_strIp + "|" + ip_TencentHttpDns, m_iPort, "netErrorCode=6,from=" + from
                    )
                );

                m_queSocketExp.Enqueue(socketStatus);



                // m_bAlreadyClose is set next, so receive callbacks still in flight return early.
                m_socket.Close();
                m_bAlreadyClose = true;
                m_bConnect = false;
            }
        }






        public void ChangeConnect(string strUrl, string strBakURL)
        {

        }

        // 连接HOST
        public bool Connect(string strUrl, string strBakUrl)
        {
            return false;
        }



        public bool IsProxy()
        {
            return m_bProxy;
        }

        /// <summary>
        /// 设置代理服务器
        /// </summary>
        public void SetProxyServerInfo(List<string> proxyIpArr, List<int> proxyPortArr, string aimIp, int aimPort)
        {
            // The lists are kept by reference and read by the same index, so the IP and port lists
            // must have equal length.
            this.ipArr_Proxp = proxyIpArr;
            this.portArr_Proxy = proxyPortArr;

            //设置的proxp列表测试
            if (CPrint.isPrint && proxyIpArr != null && proxyIpArr.Count > 0)
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("SocketDispatcher 设置的代理ip数量=" + proxyIpArr.Count);
                }
                if (SocketDispatcher.isTestMoreProxp)
                {
                    testProxpArr = new List<bool>();
                    for (int ini = 0; ini < proxyIpArr.Count; ini++)
                    {
                        // Proxies at index 0 to 2 are marked to fail. With 5 proxies the list
                        // becomes [T,T,T,F,F,T], the last entry covering the direct attempt.
                        testProxpArr.Add(ini < 3);
                    }
                    testProxpArr.Add(true);
                }
            }

            // With no separate target, the proxy tunnels to the direct address as it stands now,
            // so this must run after m_strIp and m_iPort are set.
            if (string.IsNullOrEmpty(aimIp))
            {
                this.m_proxyAimIp = this.m_strIp;
                this.m_iProxyAimPort = m_iPort;
            }
            else
            {
                this.m_proxyAimIp = aimIp;
                this.m_iProxyAimPort = (uint)aimPort;
            }
            if (CPrint.isPrint)
            {
                Debug.LogWarning("SocketDispatcher 设置的内网ip=" + aimIp + ":" + aimPort);
            }
        }

        /// <summary>
        /// 设置代理模式
        /// </summary>
        public void SetProxy(bool bProxy, string ip_Proxp, int port_Proxy)
        {
            this.m_bProxy = bProxy;
            if (this.m_bProxy)
            {
                PokerCommon.Net.Interface.SocketStatusInfo socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketProxy",
                    ip_Proxp + ":" + port_Proxy
                );
                m_queSocketExp.Enqueue(socketStatus);
            }
            else
            {
                // Resetting the index here means the next direct failure retries the proxy list
                // from its start.
                this.index_CurUsedProxpIp = 0;

                PokerCommon.Net.Interface.SocketStatusInfo socketStatus = new PokerCommon.Net.Interface.SocketStatusInfo("socketNormal", m_strIp + ":" + m_iPort);
                m_queSocketExp.Enqueue(socketStatus);
            }
        }




        private void RemoveReceiveCallBack(IAsyncResult ar)
        {
        }


        //测试用
        private string pri(byte[] data)
        {
            // Joins the bytes as decimal numbers, each followed by a comma: [1, 2] becomes "1,2,".
            string temp = string.Empty;
            for (int i = 0; i < data.Length; i++)
            {
                temp += (data[i] + ",");
            }
            return temp;
        }



        /// <summary>
        /// 通过netKey获取SocketDispatcher
        /// </summary>
        public static SocketDispatcher GetSocketDispatcherByNetKey(string netKey)
        {
            // A dispatcher of another IDispatcher type registered under this key makes the cast
            // throw instead of returning null.
            IDispatcher dispatcher = DispatcherUtil.GetDispatcher( netKey );
            if (dispatcher != null)
            {
                SocketDispatcher socketDispatcher = (SocketDispatcher)dispatcher;
                if (socketDispatcher != null)
                {
                    return socketDispatcher;
                }
            }
            return null;
        }


        /// <summary>
        /// 通过netKey获取SocketDispatcher的ip
        /// </summary>
        public static string GetSocketDispatcherIpPortByNetKey(string netKey)
        {
            SocketDispatcher sd = GetSocketDispatcherByNetKey(netKey);
            if ( sd != null)
            {
                // Gives the address as given to Connect, after HttpToHttps, with its port; an
                // unknown key gives an empty string.
                return sd.m_strIp + ":" + sd.m_iPort;
            }
            return string.Empty;
        }
    }
}
