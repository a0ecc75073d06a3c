/*
 * Carries one queued message, or, with null data, a connection-end signal.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace NetComm
{
	public class Packet
	{
		public int iMsgType;
		public byte[] data;
		public bool bClosed = false;
        public EndPoint addr;
	};
}
