/*
 * Opens a TcpClient with a time limit. It starts an asynchronous connect and blocks the caller on
 * a ManualResetEvent until the callback signals or the timeout passes. The result travels through
 * static fields shared by Connect and ConnectCallback, so Connect calls must not overlap.
 * IPv6Support.getIPType rewrites the host and picks the address family before the client is
 * created.
 */
namespace PokerCommon.Net
{
    using System;
    using System.Net.Sockets;
    using System.Threading;
    using UnityNewBase_obdelor.Utilities;
    using UnityEngine;

    internal class CAsyncTcpClient
    {
        private const string TAG = "CAsyncTcpClient ";
        private static bool m_bConnectOk = false;
        private static Exception m_sExceptCatched;
        private static ManualResetEvent m_sTimeEvent = new ManualResetEvent(false);
        private static volatile TcpClient m_sCurrentClient;

        public static TcpClient Connect(string host, int port, int timeoutMSec)
        {
            // Resets the shared event and the stale error, so a previous attempt's signal or
            // exception can't be read as this one's.
            m_sTimeEvent.Reset();
            m_sExceptCatched = null;
            AddressFamily familyType = AddressFamily.InterNetwork;
            IPv6Support.getIPType(host, string.Empty + port, out host, out familyType);
            TcpClient client = new TcpClient(familyType);
            m_sCurrentClient = client;
            client.BeginConnect(host, port, new AsyncCallback(CAsyncTcpClient.ConnectCallback), client);
            if (m_sTimeEvent.WaitOne(timeoutMSec, false))
            {
                if (m_bConnectOk)
                {
                    return client;
                }
                throw m_sExceptCatched;
            }
            // On timeout the client is closed and no longer current, so a late callback is ignored.
            m_sCurrentClient = null;
            client.Close();
            throw new TimeoutException("Connection TimeOut");
        }

        private static void ConnectCallback(IAsyncResult asyncresult)
        {
            TcpClient asyncState = asyncresult.AsyncState as TcpClient;
            // A callback from a client that is no longer current, such as one abandoned after a
            // timeout, must not touch the shared result.
            if (asyncState != m_sCurrentClient)
            {
                return;
            }
            try
            {
                m_bConnectOk = false;
                if (asyncState.Client != null)
                {
                    asyncState.EndConnect(asyncresult);
                    m_bConnectOk = true;
                }
            }
            catch (Exception exception)
            {
                m_bConnectOk = false;
                m_sExceptCatched = exception;
            }
            finally
            {
                m_sTimeEvent.Set();
            }
        }
    }
}
