/*
 * Sends UDP datagrams through the CNetSocket base and turns each received datagram into a Packet
 * on the locked queue, tagged with its sender's address.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace NetComm
{
	public class CNetUdp : CNetSocket
	{
		public CNetUdp()
		{
		}

		public int send(byte [] data, string strHost, int Port)
		{
			// IPAddress.Parse runs before the try below, so a malformed host throws to the caller.
			EndPoint toaddr = new IPEndPoint(IPAddress.Parse(strHost), Port);

			return this.send(data, ref toaddr);
		}

		public int send(byte [] data, ref EndPoint addr)
		{
			// Stays -1 when data is null or the base send throws.
			int ret = -1;

			if (data != null)
			{
				try
				{
					ret = base.send(data, ref addr);
				}
				catch (Exception e)
				{
					Debug.Log("NetUdp.send, exp: " + e.Message);
				}
			}

			return ret;
		}

		protected override void OnRead(byte [] data, int len, ref EndPoint addr)
		{
			Packet pkg = new Packet();

			// Copies only len bytes, and a fresh endpoint below, so the packet owns its data.
			pkg.data = new byte[len];
			Array.Copy(data, pkg.data, len);

			IPEndPoint iep = addr as IPEndPoint;
			pkg.addr = new IPEndPoint(iep.Address, iep.Port);
			this.pushLockPkg(pkg);
		}
	};
}
