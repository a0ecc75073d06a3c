/*
 * TCP client that exchanges frames made of a 4-byte big-endian length followed by that many
 * payload bytes. connect starts a background thread running Receive; each frame's first 4 bytes
 * are read as the act code and the rest is queued under queuelock. Broadcast, repeated every 0.01
 * s on the main thread, drains the queue and passes each message to every registered listener, so
 * listeners never run on the socket thread. sendMsg adds the same length prefix. Stop ends the
 * connection from either thread, and Destroy clears listeners and the queue before disconnecting.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sdk;

/// <summary>
/// Socket客户端管理器
/// </summary>
public class SocketClient : MonoBehaviour {

    private const string TAG = "SocketClient ";

    public Socket m_socket;//连接对象

    //是否循环执行
    private bool isRun = false;
    private Thread readThread = null;

    //数据处理
    private List<Callback<int, byte[], int>> listenerList;

    private static SocketClient self; //用于自动析构

    private void Awake() {
        self = this;
    }

    /// <summary>
    /// Refuses a second connect while running. The host name is resolved and only the first address
    /// is used. Any failure in the connect block is logged and reported as false, not thrown.
    /// </summary>
    public bool connect(string ip, int port) {
        if(isRun) {
            throw new Exception("ip = " + ip + ",port = " + port + " , 已链接!!");
        }
       
        IPAddress[] ips = System.Net.Dns.GetHostAddresses(ip);
        m_socket = new Socket(ips[0].AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        try {
            IPEndPoint ipEndPoint = new IPEndPoint(ips[0], port);
            if(CPrint.isPrint) {
                CPrint.printWarning("TCP准备连接" + ip + ":" + port);
            }
            m_socket.Connect(ipEndPoint);
            if(CPrint.isPrint) {
              CPrint.printWarning("TCP连接成功");
            }
            if(readThread!=null) {
                readThread.Abort();
            }
            readThread = new Thread(Receive);
            readThread.Start();
            isRun = true;
            // Broadcast is scheduled once per component and keeps running after later reconnects,
            // because of the IsInvoking check.
            if(!IsInvoking("Broadcast")) {
                InvokeRepeating("Broadcast", 0f, 0.01f);
            }
            return true;
        }
        catch {
            if(CPrint.isPrint) {
                CPrint.printWarning("TCP连接失败" + ip + ":" + port);
            }
        }
        return false;
    }

    /// <summary>
    /// 接收数据
    /// </summary>
    private void Receive() {
        isRun = true;
        Debug.Log("SocketClient 启动tcp接收线程");
        while(isRun) {
            try {
                byte[] recBytes = new byte[1];
                MemoryStream recD = new MemoryStream();
                // The length prefix is read one byte at a time. A receive of 0 bytes means the
                // peer closed the connection, which goes to the catch below and stops the client.
                for(int i = 0;i < 4;i++) {
                    int recCount = m_socket.Receive(recBytes);
                    if(recCount == 0) {
                        isRun = false;
                        throw new Exception();
                    }
                    recD.WriteByte(recBytes[0]);
                }
                byte[] lengthBytes = recD.ToArray();
                // Reversing turns the network-order prefix into the little-endian order
                // BitConverter reads on such hosts. For example, bytes 00 00 01 2C become a length
                // of 300.
                Array.Reverse(lengthBytes);
                int contentLength = System.BitConverter.ToInt32(lengthBytes, 0);

                recD = new MemoryStream();
                for(int i = 0;i < contentLength;i++) {
                    int recCount = m_socket.Receive(recBytes);
                    if(recCount == 0) {
                        throw new Exception();
                    }
                    recD.WriteByte(recBytes[0]);
                }
                byte[] contentBytes = recD.ToArray();
                DealData(contentBytes);
            }
            catch(Exception e) {
                CPrint.printString("SocketClient  ==" + e.ToString());
                Stop("接收异常");
                break;
            }
        }
        Debug.Log("SocketClient 接收线程结束");
    }
    /// <summary>
    /// 判断socket是否连接
    /// </summary>
    public bool IsConnect() {
        return m_socket.Connected;
    }

    public class PushResult {
        public PushResult(int _act, byte[] _pMsg, int _len) {
            this.act = _act;
            this.pMsg = _pMsg;
            this.len = _len;
        }
        public int act;
        public byte[] pMsg;
        public int len;
    }

    /// <summary>
    /// Guards pushResultArr between the receive thread, which enqueues, and the main thread, which
    /// drains.
    /// </summary>
    private object queuelock = new object();
    private Queue<PushResult> pushResultArr = new Queue<PushResult>();

    private void AddNewMsg(int act, byte[] data, int len) {
        lock(queuelock) {
            pushResultArr.Enqueue(new PushResult(act, data, len));
        }
    }

    /// <summary>
    /// Moves every queued message into a new list while holding the lock, so listeners run later
    /// without the lock held. An empty queue gives an empty list.
    /// </summary>
    private List<PushResult> GetPushResultArr() {
        List<PushResult> list = new List<PushResult>();
        lock(queuelock) {
            while(pushResultArr.Count > 0) {
                list.Add(pushResultArr.Dequeue());
            }
            return list;
        }
    }

    /// <summary>
    /// 管理消息监听
    /// </summary>
    public void AddListener(Callback<int, byte[], int> listener) {
        if(listenerList == null) {
            listenerList = new List<Callback<int, byte[], int>>();
        }
        if(!listenerList.Contains(listener)) {
            listenerList.Add(listener);
        }
    }
    public void RemoveListener(Callback<int, byte[], int> listener) {
        if(listenerList != null && listenerList.Contains(listener)) {
            listenerList.Remove(listener);
        }
    }
    public void UnRegisterAllListener() {
        if(listenerList != null) {
            listenerList.Clear();
        }
        if(pushResultArr != null) {
            pushResultArr.Clear();
        }
    }

    /// <summary>
    /// Messages are delivered in arrival order, and each one goes to every listener in registration
    /// order.
    /// </summary>
    public void Broadcast() {
        List<PushResult> list = GetPushResultArr();
        for(int i = 0;list!=null && i < list.Count;i++) {
            for(int j = 0;listenerList!=null && j < listenerList.Count;j++) {
                listenerList[j](list[i].act, list[i].pMsg, list[i].len);
            }
        }
    }

    //TCP连接主动关闭
    public void Disconnect() {
        Debug.Log("SocketClient Socket主动断开");
        Stop("主动断开");
    }
    /// <summary>
    /// 停止连接
    /// </summary>
    private void Stop(string fromStr) {
        // Does nothing unless running. Errors from shutdown or close are ignored so the flags are
        // still cleared. This path is reached both from Receive on the socket thread and from
        // Disconnect.
        try {
            if(isRun) {
                try {
                    if(m_socket != null) {
                        m_socket.Shutdown(SocketShutdown.Both);
                        m_socket.Close();
                    }
                }
                catch(Exception) {
                }
                readThread = null;
                isRun = false;
                Debug.LogWarning("SocketClient 与服务器断开TCP连接:" + fromStr);
            }
        }
        catch(Exception exc) {
            Debug.LogException(exc);
        }
    }

    /// <summary>
    /// The first 4 bytes of the payload are read as the act code and the remaining bytes become the
    /// queued message. A payload shorter than 4 bytes makes the array size negative, which throws
    /// back into Receive and stops the client.
    /// </summary>
    private void DealData(byte[] content) {
        DataInputStream inputStream = new DataInputStream(content, 0);
        int act = inputStream.ReadInt2();
        CPrint.printString("收到 act = " + act + " , 时间 = " + Tools.GetTime_Local());

        byte[] contentTemp = new byte[content.Length - 4];
        System.Array.Copy(content, 4, contentTemp, 0, contentTemp.Length);

        inputStream = new DataInputStream(contentTemp, 0);
        AddNewMsg(act, contentTemp, contentTemp.Length);
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    public void sendMsg(byte[] data) {
        // Sending while stopped throws. Once running, a send error is only logged and the caller
        // is not told.
        try {
            if(!isRun) {
                throw new Exception("发送失败，链接已关闭!!");
            }
            try {
                // Frames the payload with its big-endian length. A 10-byte payload is sent as 14
                // bytes starting 00 00 00 0A.
                byte[] sendData = new byte[data.Length + 4];

                byte[] lenBytes = System.BitConverter.GetBytes(data.Length);
                Array.Reverse(lenBytes);
                Array.Copy(lenBytes, 0, sendData, 0, lenBytes.Length);

                System.Array.Copy(data, 0, sendData, 4, data.Length);
                m_socket.Send(sendData);
            }
            catch {
                CPrint.printString("SocketClient 发送消息失败");
            }
        }
        catch(Exception exc) {
            throw exc;
        }
    }

    /// <summary>
    /// Listeners and queued messages are dropped first, so nothing is delivered after the
    /// disconnect. Disconnect goes through the static self, which is then cleared.
    /// </summary>
    public void Destroy() {
        UnRegisterAllListener();
        if(self!=null) {
            self.Disconnect();
        }
        self = null;
    }
}
