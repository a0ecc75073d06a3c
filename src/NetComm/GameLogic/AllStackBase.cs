/*
 * Wraps one TCP client as a message listener and routes what it receives into overridable hooks
 * for game-specific stacks. The constructor builds the client, turns on its cryptor and registers
 * this object as listener, so incoming traffic comes back through HandleMsg. HandleMsg splits
 * traffic in two: type -1 carries a connection status, which HandleStatus maps to the connect and
 * disconnect hooks, and every other type goes as raw bytes to HandleAllStack. LoopLogic must be
 * called repeatedly, because it both pumps the client's queued messages and sends keep-alives on a
 * timer.
 */
using UnityEngine;
using NetComm;
using Utilities;
using Logger = Utilities.Logger;

namespace NetComm.GameLogic
{
    public class AllStackBase : IMsgListener
    {
        /// <summary>
        /// Whole seconds of Time.realtimeSinceStartup at the last keep-alive. Because it starts at
        /// zero, the first keep-alive goes out once the clock passes the interval while connected.
        /// </summary>
        protected int m_iLastKeepAliveTM = 0;
        /// <summary>
        /// Minimum gap in seconds between two keep-alives.
        /// </summary>
        protected int m_iKeepAliveInterval = 30;

        protected CTcpClient m_sTcpClient = null;
        protected GameLogicBase m_pGameLogic;

        public AllStackBase(GameLogicBase gameLogic)
        {
            m_sTcpClient = null;
            m_iKeepAliveInterval = 30;
            m_iLastKeepAliveTM = 0;

            m_pGameLogic = gameLogic;
            m_sTcpClient = new CTcpClient();
            m_sTcpClient.GetCryptor().EnableCrypt(true);
            // Registering this object is what makes the client deliver messages and statuses to
            // HandleMsg.
            m_sTcpClient.SetListener(this);
        }

        public virtual void HandleConnectResult(bool bOk)
        {
            Logger.Log("AllStackBase::HandleConnectResulte " + bOk);
        }

        public virtual void HandleDisconnect(bool bCloseByRemote)
        {
            Logger.Log("AllStackBase::HandleDisconnect remote=" + bCloseByRemote);
        }

        public void SendKeepAlive()
        {
            CTcpBaseMsg.KeepAliveDef stMsg = new CTcpBaseMsg.KeepAliveDef();
            m_sTcpClient.Send(224, stMsg);
        }

        //派生类把派生类自己定义的协议交给派生类来处理
        public bool HandleMsg(int iClientID, int iMsgType, object pMsg, int iMsgLen)
        {
            // Type -1 is the status channel. Here pMsg is a boxed NetErrorStatus rather than
            // bytes, so the byte-array cast below must not be reached for it.
            if (iMsgType == -1)
            {
                HandleStatus(iClientID, (NetErrorStatus)pMsg);
                return true;
            }
            // Every non-status type is cast to a byte array and handed on. The base HandleAllStack
            // returns false, meaning unhandled, unless a subclass overrides it.
            return HandleAllStack(iMsgType, (byte[])pMsg, iMsgLen);
        }
        // CONNECT_OK, CONNECT_FAIL, DISCONNECT_LOCALLY, DISCONNECT_REMOTE
        public void HandleStatus(int iClientID, NetErrorStatus status)
        {
            switch (status)
            {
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
                // Statuses other than the four listed are ignored.
                default:
                    break;
            }
        }

        public virtual bool HandleAllStack(int iMsgType, byte[] pMsg, int iMsgLen)
        {
            Logger.Log("recv unknown msg with type=" + iMsgType);
            return false;
        }
        
        public GameLogicBase GetGameLogic()
        {
            return m_pGameLogic;
        }

        public CTcpClient GetTcpClient()
        {
            return m_sTcpClient;
        }

        public virtual void LoopLogic()
        {
            if (m_sTcpClient != null)
            {
                m_sTcpClient.PumpMsg();          
            }
            // The float clock is compared with an int timestamp. For example, with the last send
            // at 31 and an interval of 30, at 61.2 the difference of 30.2 triggers a send, and 61
            // is stored after truncation.
            if (m_sTcpClient.IsConnect()&&((Time.realtimeSinceStartup - m_iLastKeepAliveTM) > m_iKeepAliveInterval))
            {
                SendKeepAlive();
                m_iLastKeepAliveTM = (int)Time.realtimeSinceStartup;
            }
        }
    }
}
