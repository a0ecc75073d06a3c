/*
 * Runs a message client over a TCP CNetSocket: outgoing objects pass through the upper packer,
 * then the cryptor, then the lower packer, and incoming bytes go back through the lower packer,
 * cryptor and upper packer into one of two queues. Types registered as no-lock get their own list,
 * and every other type goes to the locked list, which LockMsg can hold back. PumpMsg, called
 * repeatedly by its owner, hands at most one packet per queue per call to the IMsgListener and
 * reports connection status under message id -1.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using UnityEngine;

namespace NetComm
{
	public class CTcpBaseClient : CNetSocket, INetClient
	{
		/// <summary>
		/// Message id the listener receives with NetErrorStatus events instead of a payload.
		/// </summary>
		public const int NET_STATUS_MSG_ID = -1;
		public static int[] CROSSDOMAIN_PORTLIST = { 843, 11843, 12843 };

		public void PutMsg(byte [] msgData)
		{
			Packet packet = new Packet();
			packet.data = msgData;

			// Wraps raw bytes in a packet with iMsgType 0 and re-queues it through pushPkgFront;
			// dispatchPacket reads the type again from the bytes.
			pushPkgFront(packet);
		}

		public void DisConnect()
		{
			if (m_bConnect)
			{
				if (m_strServer != null)
				{
					Debug.Log("Disconnect(" + m_strServer + ":" + m_iPort + ")");
				}
				close();
				m_bConnect = false;
			}
		}

		public bool IsConnect()
		{
			return m_bConnect;
		}

		public void SetProxyInfo(ProxyInfo proxyInfo)
		{
			m_cProxyInfo = proxyInfo;
		}

		public ProxyInfo GetProxyInfo()
		{
			return m_cProxyInfo;
		}

		public void ClearMsg()
		{
			this.clearLockPkg();
			this.clearNoLockPkg();
		}

		public void Connect(string strDestHost, ushort nDestPort)
		{
			m_strServer = strDestHost;
			m_iPort = nDestPort;
			// A missing proxy or an empty proxy host means a direct connection, whose result is
			// reported right away.
			if (m_cProxyInfo == null || string.IsNullOrEmpty(m_cProxyInfo.mProxyHost))
			{
				m_bProxy = false;
				bool ret = _connectSecurity(strDestHost, nDestPort);
				if (m_pMsgListener != null)
				{
					m_bConnect = ret;
					if (ret)
					{
						m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_CONNECT_OK, 0);
					}
					else
					{
						m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_CONNECT_FAILED, 0);
					}
				}
			}
			else
			{
				// With a proxy, this step only reaches the proxy host; on success m_bProxy stays
				// set and PumpMsg reports the final OK or failure once the proxy handshake ends.
				if (_connectSecurity(m_cProxyInfo.mProxyHost, m_cProxyInfo.mProxyPort))
				{
					if (!initProxy(m_cProxyInfo.mProxyType, strDestHost, nDestPort, m_cProxyInfo.mProxyUser, m_cProxyInfo.mProxyPass))
					{
						if (m_pMsgListener != null)
						{
							m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_CONNECT_FAILED, 0);
						}
					}
					else
					{
						m_bProxy = true;
					}
				}
				else
				{
					if (m_pMsgListener != null)
					{
						m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_CONNECT_FAILED, 0);
					}
				}
			}
		}

		public void PutBackMsg(object msg)
		{
			byte[] data = (byte[])msg;
			this.PutMsg(data);
		}

		protected virtual void OnGameNetMessage(int iMsgType, byte [] pMsg, int len)
		{
			if (m_pMsgListener == null)
			{
				return;
			}

			// Type 0 marks a closed connection: dispatchPacket passes len 1 when the packet's
			// bClosed flag is set (remote close) and 0 otherwise (local).
			if(iMsgType == 0)
			{
				if(len != 0)
				{
					m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_DISCONNECT_REMOTE, 0);
				}
				else
				{
					m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_DISCONNECT_LOCALLY, 0);
				}
			}else{

				m_pMsgListener.HandleMsg (m_iClientID, iMsgType, pMsg, len);
			}
		}

		public int SendRaw(int type, object data)
		{
			// SendRaw skips the upper packer, so data must already be packed bytes, and the lower
			// packer is always given type 0.
			byte[] output = (byte[])m_pCryptor.EnCrypt(data);
			output = (byte[])m_pLowerPacker.Pack(output, 0);
			return this.send(output);
		}

		public int Send(int type, object obj)
		{
			// Stays -2 if a packer, cryptor or object is missing or an exception is thrown;
			// otherwise the socket send's result is returned.
			int ret = -2;

			if(m_pUpperPacker == null || obj == null || m_pCryptor == null)
			{
				return ret;
			}
			try
			{
				byte[] output = (byte[])m_pUpperPacker.Pack(obj, type);
				ret = this.SendRaw(type, output);
			}
			catch (Exception e)
			{
				Debug.Log("GameClient.SendCliMsg, exp: " + e.Message);
			}
			return ret;
		}

		public void LockMsg(bool locking)
		{
			if (locking)
			{
				// Nesting counter: each lock needs a matching unlock, and extra unlocks are
				// clamped back to 0 with a log line.
				m_iLockRef++;
			}
			else
			{
				m_iLockRef--;
				if (m_iLockRef < 0)
				{
					Debug.Log("unlock overflow to " + m_iLockRef);
					m_iLockRef = 0;
				}
			}
		}

		public int GetLockStatus()
		{
			return m_iLockRef;
		}

		protected bool _connectSecurity(string strHost, int Port)
		{
			bool ret = false;
			try {
				if(Application.webSecurityEnabled)
				{
					// Starts at a random port in the list and wraps around, e.g. with three ports
					// and start_index 2 the tried indexes are 2, 0, 1.
					int start_index = UnityEngine.Random.Range(0, CROSSDOMAIN_PORTLIST.Length);
					int i;
					for (i = 0; i < CROSSDOMAIN_PORTLIST.Length; i ++)
					{
						if(Security.PrefetchSocketPolicy(strHost, CROSSDOMAIN_PORTLIST[(start_index + i) % CROSSDOMAIN_PORTLIST.Length]))
						{
							break;
						}
					}
					// i reaches the list length only if every prefetch failed, and then no
					// connection is tried.
					if(i == CROSSDOMAIN_PORTLIST.Length)
					{
						Debug.Log("cross_domain failed, ip=" + strHost);
						return ret;
					}
				}
				ret = connect(strHost, Port);
			}catch
			{

			}
			// Any exception, from the policy prefetch or from connect, is swallowed and yields
			// false.
			return ret;
		}

		public void PumpMsg()
		{
			// While a proxy handshake is pending no messages are dispatched; once IsProxy turns
			// false, ProxyState picks OK or failure, and m_bProxy is cleared so this report
			// happens once.
			if(m_bProxy)
			{
				if(!IsProxy)
				{
					if(ProxyState != PROXY_RESULT.PRST_SUCC)
					{
						m_bConnect = false;
						if (m_pMsgListener != null)
						{
							m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_CONNECT_FAILED, 0);
						}
					}
					else
					{
						m_bConnect = true;
						if (m_pMsgListener != null)
						{
							m_pMsgListener.HandleMsg(m_iClientID, NET_STATUS_MSG_ID, NetErrorStatus.NES_CONNECT_OK, 0);
						}
					}

					m_bProxy = !m_bProxy;
				}
				return;
			}
			Packet msgPk;
			// The no-lock queue is served first and is never held back by LockMsg; the locked
			// queue is skipped while m_iLockRef is above 0.
			msgPk = readNoLockData();
			this.dispatchPacket(msgPk);
			if (m_iLockRef > 0)
			{
				return;
			}
			msgPk = readLockData();
			this.dispatchPacket(msgPk);
		}

		protected void dispatchPacket(Packet msgPk)
		{
			if (msgPk != null)
			{
				if (msgPk.data == null)
				{
					m_bConnect = false;
					this.OnGameNetMessage(0, null, msgPk.bClosed ? 1 : 0);
				}
				else
				{
					int __Type = 0;
					// The message type is re-read from the bytes by the upper packer, not taken
					// from iMsgType.
					m_pUpperPacker.UnPack(msgPk.data, msgPk.data.Length, out __Type);

					this.OnGameNetMessage(__Type, msgPk.data, msgPk.data.Length);
				}
			}
		}

		protected override void OnRead(byte [] data, int len, ref EndPoint addr)
		{
			try
			{
				int read;
				int type = 0;
				// The first call hands the new bytes to the lower packer; each later call passes
				// length 0, and the loop keeps queuing messages until a stage returns null.
				byte[] msg = (byte[])m_pLowerPacker.UnPack(data, len, out read);
				if (msg != null)
				{
					msg = (byte[])m_pCryptor.DeCrypt(msg, msg.Length);
				}
				if (msg != null)
				{
					m_pUpperPacker.UnPack(msg, msg.Length, out type);
				}

				while (msg != null)
				{
					Packet pkg = new Packet();
					pkg.data = msg;
					pkg.iMsgType = type;
					this.PushPkg(pkg);

					msg = (byte[])m_pLowerPacker.UnPack(data, 0, out read);
					if (msg != null)
					{
						msg = (byte[])m_pCryptor.DeCrypt(msg, msg.Length);
					}
					if (msg != null)
					{
						m_pUpperPacker.UnPack(msg, msg.Length, out type);
					}
				}
			}
			catch(System.Exception e)
			{
				// Any failure in unpacking or decrypting closes the socket.
				this.close();
				UnityEngine.Debug.Log("CNetClient: " + e.Message );
			}
		}

		public bool IsNoLockMsg(int iMsgType)
		{
			return m_mapNoLockMsgType.ContainsKey(iMsgType);
		}

		public void AddNoLockMsgType(int iMsgType)
		{
			if (!m_mapNoLockMsgType.ContainsKey(iMsgType))
			{
				m_mapNoLockMsgType.Add(iMsgType, iMsgType);
			}
		}

		public void ClearNoLockMsgType()
		{
			m_mapNoLockMsgType.Clear();
		}

		protected new Packet readNoLockData()
		{
			Packet packet = null;
			// The AutoResetEvent starts signaled and serves as a mutex: WaitOne takes it and Set
			// releases it, so pushes, reads and clears on this list never overlap.
			this.m_cNoLockEvent.WaitOne();
			if (this.m_cNoLockPackList.Count > 0)
			{
				packet = (Packet)this.m_cNoLockPackList[0];
				this.m_cNoLockPackList.RemoveAt(0);
			}
			this.m_cNoLockEvent.Set();

			return packet;
		}

		protected void pushNoLockPkg(Packet pkg)
		{
			this.m_cNoLockEvent.WaitOne();
			this.m_cNoLockPackList.Add(pkg);
			this.m_cNoLockEvent.Set();
		}

		protected void clearNoLockPkg()
		{
			this.m_cNoLockEvent.WaitOne();
			this.m_cNoLockPackList.Clear();
			this.m_cNoLockEvent.Set();
		}

		protected override void PushPkg(Packet pkg)
		{
			if (IsNoLockMsg(pkg.iMsgType))
			{
				this.pushNoLockPkg(pkg);
			}
			else
			{
				this.pushLockPkg(pkg);
			}
		}

		public void SetListener(IMsgListener listener)
		{
			m_pMsgListener = listener;
		}

		public IMsgListener GetListener()
		{
			return m_pMsgListener;
		}

		public void SetUpperPacker(INetPacker packager)
		{
			m_pUpperPacker = packager;
			// Each setter registers this client with the component, so a null argument throws
			// NullReferenceException.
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
			m_iClientID = iID;
		}

		public int GetClientID()
		{
			return m_iClientID;
		}

		public string GetHost()
		{
			return m_strServer;
		}

		public ushort GetPort()
		{
			return (ushort)m_iPort;
		}

		public CTcpBaseClient()
		{
			m_strServer = string.Empty;
			m_iPort = 0;
			m_cProxyInfo = null;
			m_iLockRef = 0;
			m_bConnect = false;
			m_bProxy = false;
		}

		protected string			m_strServer;//dest server
		protected int				m_iPort;//dest port
		protected ProxyInfo m_cProxyInfo;
		protected int m_iLockRef;
		protected bool m_bConnect;
		protected bool m_bProxy;

		protected List<System.Object> m_cNoLockPackList = new List<object>();//no lock msg_list
		protected System.Threading.AutoResetEvent m_cNoLockEvent = new System.Threading.AutoResetEvent(true);//auto reset event
		protected Dictionary<int, int> m_mapNoLockMsgType = new Dictionary<int, int>();

		protected ICryptor m_pCryptor;
		protected INetPacker m_pUpperPacker;
		protected INetPacker m_pLowerPacker;
		protected IMsgListener m_pMsgListener;
		protected int	m_iClientID;
	}
}
