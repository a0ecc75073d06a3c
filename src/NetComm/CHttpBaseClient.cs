/*
 * Sends messages as HTTP requests through a three-stage pipeline and delivers the responses to a
 * listener when polled. Send packs the message with the upper packer, passes it through the
 * cryptor and turns it into a string with the lower packer, then registers a CHttpRequest under a
 * sequential id and starts it. PumpMsg, called repeatedly by the owner, scans the registered
 * requests: it resends failed ones that allow it, cancels timed-out ones, and for finished ones
 * removes them and decodes the response in reverse order before calling the listener. The
 * connection-style members do nothing because each message is its own request.
 */
using System.Security.Cryptography;
using System.Collections.Generic;

namespace NetComm
{
    public class CHttpBaseClient : INetClient
    {
        protected ICryptor m_pCryptor;
        protected INetPacker m_pUpperPacker;
        protected INetPacker m_pLowerPacker;
        protected IMsgListener m_pMsgListener;
        protected string m_strMainUrl;
        protected string m_strSlaveUrl;
        /// <summary>
        /// Requests in flight, keyed by the id from getUniqueID. PumpMsg removes an entry just
        /// before handing it to the listener, and PutBackMsg can add it again.
        /// </summary>
        protected Dictionary<long, CHttpRequest> m_mapAllRequest;
        private long m_iUniqueID;
        /// <summary>
        /// Nesting count from LockMsg; while it is positive, PumpMsg does nothing.
        /// </summary>
        protected int m_iLockRef;
        /// <summary>
        /// Call counter for PumpMsg, which only scans requests when the counter is a multiple of 3.
        /// </summary>
        protected int m_iLastCheck;
        protected float m_fDefTimeOut;
        protected int m_iClientID;

        public CHttpBaseClient()
        {
            m_iClientID = 0;
            m_iUniqueID = 0;
            m_iLastCheck = 0;
            m_iLockRef = 0;
            m_strMainUrl = null;
            m_strSlaveUrl = null;
            m_fDefTimeOut = 20;
            m_mapAllRequest = new Dictionary<long,CHttpRequest>();
        }

        ////////////////////////////////////////////////////////////////////////////////
        //
        // Sending messages
        //
        public int Send(int type, object msg)
        {
            return Send(type, msg, m_fDefTimeOut);
        }

        public int Send(int type, object msg, float fTimeOut)
        {
            // Any missing stage or a null message sends nothing and returns 0.
            if (msg == null || m_pUpperPacker == null || m_pLowerPacker == null || m_pCryptor == null)
            {
                return 0;
            }

            //
            // pack message
            //
            byte[] trueMsg = (byte[])m_pUpperPacker.Pack(msg, type);

            //
            // encrypt message
            //
            trueMsg = (byte[])m_pCryptor.EnCrypt(trueMsg);

            //
            // outter envelop.
            //
            string packedMsg = (string)m_pLowerPacker.Pack(trueMsg, 0);

            //
            // create new request
            //
            CHttpRequest aRequest = new CHttpRequest(m_strMainUrl, m_strSlaveUrl, packedMsg);
            aRequest.SetUniqueID(getUniqueID());
            aRequest.SetTimeOut(fTimeOut);
            aRequest.SetMsgType(type);
            // register the request
            this.m_mapAllRequest.Add(aRequest.GetUniqueID(), aRequest);
            aRequest.Send();

            // The length is that of the lower packer's string, not of the original message. With
            // CHttpLowerPacker each byte becomes two characters, so a 20-byte encrypted payload
            // returns 40.
            return packedMsg.Length;
        }

        /// <summary>
        /// Same as Send but skips the upper packer, so bytesMsg must already be a byte array and
        /// goes straight to the cryptor. The default timeout is always used.
        /// </summary>
        public int SendRaw(int type, object bytesMsg)
        {
            if (bytesMsg == null || m_pLowerPacker == null || m_pCryptor == null)
            {
                return 0;
            }

            //
            // pack message
            //
            byte[] trueMsg = (byte[])bytesMsg;

            //
            // encrypt message
            //
            trueMsg = (byte[])m_pCryptor.EnCrypt(trueMsg);

            //
            // outter envelop2.
            //
            string packedMsg = (string)m_pLowerPacker.Pack(trueMsg, 0);

            //
            // create new request
            //
            CHttpRequest aRequest = new CHttpRequest(m_strMainUrl, m_strSlaveUrl, packedMsg);
            aRequest.SetUniqueID(getUniqueID());
            aRequest.SetTimeOut(m_fDefTimeOut);
            aRequest.SetMsgType(type);
            // register the request
            this.m_mapAllRequest.Add(aRequest.GetUniqueID(), aRequest);
            aRequest.Send();

            return packedMsg.Length;
        }

        /// <summary>
        /// Reverses Send's stages in order: lower unpack, decrypt, upper unpack. iType is written
        /// twice, and the value from the upper packer is the one returned.
        /// </summary>
        public byte[] decodeBytes(string strMsg, out int iType)
        {
            //
            // outter envelop.
            //
            object oMsg = m_pLowerPacker.UnPack(strMsg, 0, out iType);

            //
            // decrypt message
            //
            oMsg = m_pCryptor.DeCrypt((byte[])oMsg, 0);

            //
            // unpack message
            //
            oMsg = m_pUpperPacker.UnPack((byte[])oMsg, 0, out iType);

            return (byte[])oMsg;
        }

        protected void tellListener(CHttpRequest request)
        {
            if (m_pMsgListener == null)
            {
                return;
            }

            int iType;
            byte[] trueMsg3 = decodeBytes(request.GetResMsg(), out iType);

            request.SetResBytes(trueMsg3);
            // A null decode result is recorded on the request as a connection failure, but the
            // listener is still called with it.
            if (trueMsg3 == null)
            {
                request.ClearRequest();
                request.SetError("连接失败，请检查网络！");
            }
            // Type 0 from the decoder falls back to the type recorded when the request was sent.
            if (iType == 0)
            {
                iType = request.GetMsgType();
            }

            //
            // Tell listener.
            //
            m_pMsgListener.HandleMsg(m_iClientID, iType, request, 0);
        }

        public void PumpMsg()
        {
            // Returning before the increment pauses the counter too, so the every-third-call
            // cadence resumes where it left off after unlocking.
            if (m_iLockRef > 0)
            {
                return;
            }

            if (m_iLastCheck % 3 == 0)
            {
                // The keys are copied so entries can be removed inside the loop without
                // invalidating the dictionary's enumerator.
                List<long> ids = new List<long>(m_mapAllRequest.Keys);
                foreach (long id in ids)
                {
                    //Get request state.
                    CHttpRequest request = m_mapAllRequest[id];
                    if (request.IsLoaded())
                    {
                        //Failed load, but need resend.
                        if (request.GetError() != null && request.NeedReSend())
                        {
                            UnityEngine.Debug.Log("try failed 1: " + request.GetError());
                            request.ReSend();
                        }
						else
                        {
							//remove
							m_mapAllRequest.Remove(id);
							//Tell request result to listener.
							this.tellListener(request);
                        }
                    }
                    else if (request.IsTimeOut())
                    {
                        //cancel request
                        request.CancelRequest();
                    }
                }
            }
            // The counter wraps at 100000. Since 99999 and 0 are both multiples of 3, the scans on
            // either side of the wrap run on consecutive calls.
            this.m_iLastCheck = (this.m_iLastCheck + 1) % 100000;
        }

        /// <summary>
        /// Registers a request that PumpMsg removed again, under its existing id. An id that is
        /// already present is left as it is.
        /// </summary>
        public void PutBackMsg(object msg)
        {
            CHttpRequest request = (CHttpRequest)msg;
            if (!m_mapAllRequest.ContainsKey(request.GetUniqueID()))
            {
                m_mapAllRequest.Add(request.GetUniqueID(), request);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        //
        // Operations work as wrappers of cryptor and packagers.
        //
        public void SetMainHost(string strUrl)
        {
            m_strMainUrl = strUrl;
        }

        public string GetMainHost()
        {
            return m_strMainUrl;
        }

        public void SetSlaveHost(string strUrl)
        {
            m_strSlaveUrl = strUrl;
        }

        public string GetSlaveHost()
        {
            return m_strSlaveUrl;
        }

        /// <summary>
        /// HTTP keeps no persistent connection, so Connect, DisConnect and IsConnect do nothing or
        /// report connected.
        /// </summary>
        public void Connect(string strHost, ushort uIP)
        {
            // do noting.
        }

        public string GetHost()
        {
            return this.GetMainHost();
        }

        public ushort GetPort()
        {
            return 0;
        }

        public void SetProxyInfo(ProxyInfo proxyInfo)
        {
        }

        public ProxyInfo GetProxyInfo()
        {
            return null;
        }

        public void DisConnect()
        {
            // do noting.
        }

        public bool IsConnect()
        {
            return true;
        }

        /// <summary>
        /// Calls must be paired: each true needs a matching false before PumpMsg runs again.
        /// </summary>
        public void LockMsg(bool bLock)
        {
            if (bLock)
            {
                m_iLockRef++;
            }
            else
            {
                m_iLockRef--;
            }
        }

        public void SetTimeout(int iTimeOut)
        {
            m_fDefTimeOut = iTimeOut;
        }

        public int GetLockStatus()
        {
            return m_iLockRef;
        }

        public void SetListener(IMsgListener listener)
        {
            m_pMsgListener = listener;
        }

        public IMsgListener GetListener()
        {
            return m_pMsgListener;
        }

        /// <summary>
        /// The packer is told which client owns it; the cryptor and the lower packer get the same
        /// call.
        /// </summary>
        public void SetUpperPacker(INetPacker packager)
        {
            m_pUpperPacker = packager;
            m_pUpperPacker.SetNetClient(this);
        }

        public INetPacker GetUpperPacker()
        {
            return m_pUpperPacker;
        }

        public void SetCryptor(ICryptor cryptor)
        {
            m_pCryptor = cryptor;
            m_pCryptor.SetNetClient(this);
        }

        public ICryptor GetCryptor()
        {
            return m_pCryptor;
        }

        public void SetLowerPacker(INetPacker packager)
        {
            m_pLowerPacker = packager;
            m_pLowerPacker.SetNetClient(this);
        }

        public INetPacker GetLowerPacker()
        {
            return m_pLowerPacker;
        }

        public void SetClientID(int iID)
        {
			this.m_iClientID = iID;
        }

        public int GetClientID()
        {
            return m_iClientID;
        }

        /// <summary>
        /// Post-increment, so the first request gets id 0 and ids do not repeat within one client.
        /// </summary>
        protected long getUniqueID()
        {
            return m_iUniqueID++;
        }
    }
}
