/*
 * Stands in for a network dispatcher by handing packed requests straight to an in-process
 * IVirtualServer. Its answers are read back from two synchronized queues that this class registers
 * with that server. Connect must come first: it registers the queues and enqueues a link-success
 * status, and until then every send returns -1. The message center drains replies through GetMsg
 * and status changes through GetSocketStatus, just as it would with a socket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PokerCommon.Net.Interface;
using PokerUtil;

namespace PokerCommon.Net
{
    /// <summary>
    /// 单机模式: a dispatcher with no link, whose requests go to an in-process virtual server that
    /// answers into the same message queue the message center polls.
    /// </summary>
    public class SingleDispatcher : IDispatcher
    {
        private IVirtualServer m_virtualServer;
        private Queue m_queMsg = Queue.Synchronized(new Queue());
        private Queue m_queSocketExp = Queue.Synchronized(new Queue());
        private bool m_bConnect;

        public SingleDispatcher(IVirtualServer virtualServer)
        {
            m_virtualServer = virtualServer;
        }

        public bool Connect(string strHost, uint iPort, AsyncCallback callBack)
        {
            m_virtualServer.RegisterQueueData(m_queMsg, m_queSocketExp);
            m_bConnect = true;
            m_queSocketExp.Enqueue(new SocketStatusInfo(SocketStatusInfo.SOCKET_LINK_SUCCESS, "single"));
            return true;
        }

        public bool Connect(string strUrl, string strBakUrl)
        {
            return Connect(strUrl, 0, null);
        }

        public void ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort)
        {
        }

        public void ChangeConnect(string strUrl, string strBakURL)
        {
        }

        public int SendMsg(object obj, int bType)
        {
            // Every overload ends in the list version; otherData, timeouts and retry counts have
            // no effect here.
            return SendMsg(new List<object> { obj }, bType);
        }

        public int SendMsg(object obj, int bType, string otherData)
        {
            return SendMsg(obj, bType);
        }

        public int SendMsg(object obj, int bType, string otherData, int iTimeOut, int iReplayTime)
        {
            return SendMsg(obj, bType);
        }

        public int SendMsg(List<object> objs, int bType)
        {
            // -1 means not connected or no list. An empty list still reaches the virtual server
            // with zero bytes and returns 0.
            if (!m_bConnect || objs == null)
            {
                return -1;
            }
            List<byte> msg = new List<byte>();
            for (int i = 0; i < objs.Count; i++)
            {
                // Each object is packed by XConvert and the pieces are concatenated with no
                // separator; a null object contributes no bytes.
                msg.AddRange(XConvert.ToByte(objs[i]));
            }
            // bType travels beside the bytes, not inside them. The return value is the packed
            // length, for example 5 for one PokerCommon SitDownReqDef.
            m_virtualServer.HandleNetMsg(bType, msg.ToArray(), msg.Count);
            return msg.Count;
        }

        public int SendMsg(List<object> objs, int bType, string otherData)
        {
            return SendMsg(objs, bType);
        }

        public int SendMsg(List<object> objs, int bType, string otherData, int iTimeout, int iReplayTime)
        {
            return SendMsg(objs, bType);
        }

        public void LockMsg()
        {
        }

        public void UnlockMsg()
        {
        }

        public void Close()
        {
            // Only clears the flag: the queues stay registered, and replies already queued can
            // still be read.
            m_bConnect = false;
        }

        public bool IsConnect()
        {
            return m_bConnect;
        }

        public bool IsProxy()
        {
            return false;
        }

        public void SetProxyServerInfo(List<string> proxyIpArr, List<int> proxyPortArr, string aimIp, int aimPort)
        {
        }

        public Decompression GetMsg()
        {
            // Returns null when the queue is empty or when the dequeued item is not a
            // Decompression.
            return m_queMsg.Count > 0 ? m_queMsg.Dequeue() as Decompression : null;
        }

        public SocketStatusInfo GetSocketStatus()
        {
            return m_queSocketExp.Count > 0 ? m_queSocketExp.Dequeue() as SocketStatusInfo : null;
        }
    }
}
