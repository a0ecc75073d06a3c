/*
 * Opens a TCP connection with a timeout by starting an asynchronous connect and blocking the
 * calling thread on a shared event until the callback signals or the timeout passes. Connect
 * resets the static result fields under a lock and records its client as the current one.
 * ConnectCallback writes the outcome into the same fields and then sets the event. Because that
 * state is static, only one Connect at a time is tracked, and callbacks from an older client are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace NetComm
{
    class CAsyncTcpClient
    {
        /// <summary>
        /// Exception caught from EndConnect, which Connect rethrows when the callback reports
        /// failure.
        /// </summary>
        static private Exception m_sExceptCatched;

        private static bool m_bConnectOk = false;
        private static ManualResetEvent m_sTimeEvent = new ManualResetEvent(false);
        private static readonly object m_sLock = new object();
        private static TcpClient m_sCurrentClient = null;


        /// <summary>
        /// Resolves the name and returns one of its IPv4 addresses at random, retrying up to five
        /// times 20 ms apart. After five failures the input string is returned unchanged, so
        /// BeginConnect gets it as is. A result with no IPv4 addresses makes the modulo by zero
        /// throw, and the catch handles that like a DNS error.
        /// </summary>
        public static string getHostIp( string ip )
        {
            for (int i = 0; i < 5; ++i)
            {
                try
                {
                    List<string> ips = new List<string>();
                    IPHostEntry hostinfo = Dns.GetHostEntry(ip);
                    foreach (IPAddress ip2 in hostinfo.AddressList)
                    {
                        Debug.Log("Local IP: " + ip + " " + ip2.ToString());
                        if (ip2.AddressFamily == AddressFamily.InterNetwork)
                        {
                            ips.Add(ip2.ToString());
                        }
                    }
                    System.Random rend = new System.Random(System.DateTime.Now.Second);
                    int iRetValue = rend.Next() % ips.Count;
                    Debug.Log("use: " + ips[iRetValue]);
                    return ips[iRetValue];
                }
                catch (Exception e)
                {
                    Debug.Log("dns: except " + e.Message + " " + System.DateTime.Now.Second);
                    Thread.Sleep(20);
                }
            }
            return ip;
        }

        public static  TcpClient Connect(string ip, int port, int timeoutMSec)
        {
            TcpClient ss_TcpClient = new TcpClient();
            // The event is reset and the current client recorded under the same lock the callback
            // takes, so a callback cannot see a half-reset state.
            lock (m_sLock)
            {
                m_sTimeEvent.Reset();
                m_sExceptCatched = null;
                m_bConnectOk = false;
                m_sCurrentClient = ss_TcpClient;
            }

            ss_TcpClient.BeginConnect(CAsyncTcpClient.getHostIp(ip), port, 
				new AsyncCallback(ConnectCallback), ss_TcpClient);
            Thread.Sleep(50);
            if (m_sTimeEvent.WaitOne(timeoutMSec, false))
            {
                if (m_bConnectOk)
                {
                    return ss_TcpClient;
                }
                else
                {
                    ss_TcpClient.Close();
                    throw m_sExceptCatched;
                }
            }
            else
            {
                ss_TcpClient.Close();
                throw new TimeoutException("Connection TimeOut");
            }
        }

        private static void ConnectCallback(IAsyncResult asyncresult)
        {
            lock (m_sLock)
            {
                // Callbacks from a client replaced by a later Connect call are dropped so they
                // cannot overwrite the newer attempt's result.
                if (asyncresult.AsyncState != m_sCurrentClient)
                {
                    return;
                }
                try
                {
                    m_bConnectOk = false;
                    TcpClient tcpclient = asyncresult.AsyncState as TcpClient;
                    // A null socket leaves m_bConnectOk false without recording an exception.
                    if (tcpclient.Client != null)
                    {
                        tcpclient.EndConnect(asyncresult);
                        m_bConnectOk = true;
                    }
                }
                catch (Exception e)
                {
                    m_bConnectOk = false;
                    m_sExceptCatched = e;
                }
                finally
                {
                    // The event is set in finally, so the waiting Connect wakes on success, on
                    // failure and on exception.
                    m_sTimeEvent.Set();
                }
            }
        }
    }
}
