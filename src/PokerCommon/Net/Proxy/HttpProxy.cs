/*
 * Drives an HTTP CONNECT handshake through a proxy. SendConnectInfo builds the request, for
 * example "CONNECT h:443 HTTP/1.1" followed by a blank line. JudgeConnectInfoSuccess returns 0
 * until a 200 reply arrives, 1 for that reply and 2 afterwards; Init resets it.
 */
using PokerCommon.Net.Interface;
using System;
using System.Text;

namespace PokerCommon.Net.Proxy
{
	public class HttpProxy : IProxy
	{
		private const string TAG = "HttpProxy ";

		private string aimIp;

		private int aimPort;

		private bool m_bSuccess;

		public void Init()
		{
			m_bSuccess = false;
		}

		public void SetConnectInfo(string ip, int iPort)
		{
			aimIp = ip;
			aimPort = iPort;
		}

		public byte[] SendConnectInfo()
		{
			string text = "CONNECT " + aimIp + ":" + aimPort + " HTTP/1.1\r\n\r\n";
			if (CPrint.isPrint)
			{
				UnityEngine.Debug.Log("HttpProxy aimResult:" + text);
			}
			return Encoding.UTF8.GetBytes(text);
		}

		public int JudgeConnectInfoSuccess(byte[] data)
		{
			string text = Encoding.UTF8.GetString(data);
			if (CPrint.isPrint)
			{
				UnityEngine.Debug.Log("HttpProxy receiveStr:" + text);
			}
			if (m_bSuccess)
			{
				return 2;
			}
			// A reply containing a 200 status line for either HTTP/1.0 or HTTP/1.1 counts as
			// success.
			if (text.Contains("HTTP/1.0 200") || text.Contains("HTTP/1.1 200"))
			{
				m_bSuccess = true;
				return 1;
			}
			return 0;
		}

		public int GetConnectStatus()
		{
			if (m_bSuccess)
			{
				return 2;
			}
			return 0;
		}
	}
}
