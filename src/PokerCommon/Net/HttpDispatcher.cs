/*
 * A Unity component that sends game messages over HTTP one request at a time and hands results
 * back through two polled queues. SendMsg serializes the object, has ILogicDataPack stamp the
 * header, encrypts with IAesDec, hex-packs with IHttpDataPack, swaps each URL's host for its
 * HttpDNS IP when one is known, and appends a CHttpRequest to the ready list. After Init, Update
 * calls ListenerRequest at most every 30 ms. It starts the next ready request only when none is in
 * flight, sends failures to retries or status reports, and queues decoded bodies for GetMsg.
 */
using PokerCommon.Model.Msg;
using PokerCommon.Net.Interface;
using PokerUtil;
using Sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace PokerCommon.Net
{
	public class HttpDispatcher : MonoBehaviour, IDispatcher
	{
		private const string TAG = "HttpDispatcher ";

		public string m_strURL = string.Empty;

		public string m_strBakURL = string.Empty;

		public ILogicDataPack m_logicDataPack;

		public IAesDec m_aesDec;

		public IHttpDataPack m_httpDataPack;

		private List<CHttpRequest> m_readyHttpReq = new List<CHttpRequest>();

		/// <summary>
		/// In-flight requests. ListenerRequest adds to this list only when it is empty, so it never
		/// holds more than one entry. A failed request waiting for a resend stays here and holds
		/// back the whole ready list.
		/// </summary>
		private List<CHttpRequest> m_lisHttpReq = new List<CHttpRequest>();

		private Queue m_queMsg = Queue.Synchronized(new Queue());

		private Queue m_queSocketExp = Queue.Synchronized(new Queue());

		private string m_strDispatcherKey;

		public string ip_TencentHttpDns;

		private string ipBackup_TencentHttpDns;

		private string host_Url;

		private string host_UrlBackup;

		private bool isGetHttpDnsIp;

		private long m_lCurrentRequestID;

		private bool m_bLock;

		private int m_iInteral = 30;

		private long m_lastListenerRequest;

		/// <summary>
		/// Set only by Init; until then Update returns at once and nothing queued is ever sent.
		/// </summary>
		private bool m_bStarListener;

		public bool m_bUseDPlus = true;

		/// <summary>
		/// GetDplusIp picks one entry from this list for each request; Connect or CheckDPlusLink
		/// add the primary URL's host when nothing else has filled it.
		/// </summary>
		public List<string> m_lisDplusIPS = new List<string>();

		public bool isCallback_LinkSuccess = true;

		/// <summary>
		/// Single slot for the failed request awaiting a delayed resend; while it is non-null no
		/// other failure can schedule one, and StartReSend clears it.
		/// </summary>
		private CHttpRequest request_ReSend;

		public void Init(string strDispatcherKey, IAesDec aesDec, IHttpDataPack httpDataPack, ILogicDataPack logicDataBale)
		{
			m_strDispatcherKey = strDispatcherKey;
			m_aesDec = aesDec;
			m_httpDataPack = httpDataPack;
			m_logicDataPack = logicDataBale;
			m_bStarListener = true;
			// Ticks are 100 ns units, so dividing by 10000 gives milliseconds; starting the clock
			// here makes the first poll wait one interval.
			m_lastListenerRequest = DateTime.UtcNow.Ticks / 10000;
		}

		public bool Connect(string strUrl, string strBakUrl)
		{
			strUrl = Tools.HttpToHttps(strUrl);
			strBakUrl = Tools.HttpToHttps(strBakUrl);
			m_strURL = strUrl;
			m_strBakURL = strBakUrl;
			GetHttpDnsIp("HttpDispatcher Connect");
			if (CPrint.isPrint)
			{
				UnityEngine.Debug.LogWarning("HttpDispatcher strUrl=" + strUrl + ",m_bUseDPlus=" + m_bUseDPlus);
			}
			// A URL containing 192.168, or a disabled DPlus path, uses the URL's own host as the
			// only IP and queues success at once when isCallback_LinkSuccess is set. Otherwise the
			// coroutine runs, and CheckDPlusLink falls back to the same host two seconds later.
			if (strUrl.Contains("192.168") || !m_bUseDPlus)
			{
				Uri uri = new Uri(m_strURL);
				m_lisDplusIPS.Add(uri.Host);
				if (isCallback_LinkSuccess)
				{
					SocketStatusInfo info = new SocketStatusInfo("socketLinkSuccess", m_strURL);
					m_queSocketExp.Enqueue(info);
				}
			}
			else
			{
				StartCoroutine(GetDPlusIPArr());
				Invoke("CheckDPlusLink", 2f);
			}
			return true;
		}

		public bool IsConnect()
		{
			return true;
		}

		public int SendMsg(object obj, int iType)
		{
			// These shorter overloads pass 10 for iTime and 5 for iReplayTime to CHttpRequest.
			return SendMsg(obj, iType, string.Empty, 10, 5);
		}

		public int SendMsg(object obj, int iType, string otherData)
		{
			return SendMsg(obj, iType, otherData, 10, 5);
		}

		public int SendMsg(object obj, int iType, string otherData, int iTime, int iReplayTime)
		{
			if (obj == null)
			{
				return 0;
			}
			byte[] bodyBytes = XConvert.ToByte(obj);
			if (m_logicDataPack != null)
			{
				// Pack rewrites the header bytes inside bodyBytes in place, so it must run before
				// encryption for the stamped header to be sent.
				m_logicDataPack.Pack(bodyBytes, iType);
			}
			byte[] encryptedBytes = m_aesDec.Encrypt(bodyBytes);
			string data = m_httpDataPack.Pack(encryptedBytes);
			string url = m_strURL;
			// Every occurrence of the host text in the URL is replaced by the IP only when both
			// are known; otherwise the URL goes out unchanged.
			if (!string.IsNullOrEmpty(ip_TencentHttpDns) && !string.IsNullOrEmpty(host_Url))
			{
				url = url.Replace(host_Url, ip_TencentHttpDns);
			}
			string urlBackup = m_strBakURL;
			if (!string.IsNullOrEmpty(ipBackup_TencentHttpDns) && !string.IsNullOrEmpty(host_UrlBackup))
			{
				urlBackup = urlBackup.Replace(host_UrlBackup, ipBackup_TencentHttpDns);
			}
			// The unrewritten URLs and hosts travel along with the rewritten ones, plus one entry
			// from m_lisDplusIPS, or null when that list is empty.
			CHttpRequest item = new CHttpRequest(url, urlBackup, data, GetNextRequestId(), iType, otherData, iTime, iReplayTime, GetDplusIp(), m_strURL, host_Url, m_strBakURL, host_UrlBackup);
			m_readyHttpReq.Add(item);
			// Returns the encrypted byte count, not the packed string length; with the default hex
			// pack the string is twice as long.
			return encryptedBytes.Length;
		}

		public int SendMsg(List<object> objs, int iType)
		{
			return SendMsg(objs, iType, string.Empty, 10, 5);
		}

		public int SendMsg(List<object> objs, int iType, string otherData)
		{
			return SendMsg(objs, iType, otherData, 10, 5);
		}

		public int SendMsg(List<object> objs, int iType, string otherData, int iTime, int iReplayTime)
		{
			if (objs == null || objs.Count <= 0)
			{
				return 0;
			}
			int totalLength = 0;
			// Only the first object's bytes get the header stamp; the others are appended raw
			// behind it.
			byte[] firstBytes = XConvert.ToByte(objs[0]);
			totalLength = firstBytes.Length;
			if (m_logicDataPack != null)
			{
				m_logicDataPack.Pack(firstBytes, iType);
			}
			List<byte[]> list = new List<byte[]>();
			for (int i = 1; i < objs.Count; i++)
			{
				list.Add(XConvert.ToByte(objs[i]));
				totalLength += list[list.Count - 1].Length;
			}
			int destinationIndex = 0;
			// Example: objects of 10, 4 and 6 bytes give a 20-byte buffer filled at offsets 0, 10
			// and 14.
			byte[] allBytes = new byte[totalLength];
			firstBytes.CopyTo(allBytes, 0);
			destinationIndex += firstBytes.Length;
			for (int j = 0; j < list.Count; j++)
			{
				list[j].CopyTo(allBytes, destinationIndex);
				destinationIndex += list[j].Length;
			}
			byte[] encryptedBytes = m_aesDec.Encrypt(allBytes);
			string data = m_httpDataPack.Pack(encryptedBytes);
			string url = m_strURL;
			if (!string.IsNullOrEmpty(ip_TencentHttpDns) && !string.IsNullOrEmpty(host_Url))
			{
				url = url.Replace(host_Url, ip_TencentHttpDns);
			}
			string urlBackup = m_strBakURL;
			if (!string.IsNullOrEmpty(ipBackup_TencentHttpDns) && !string.IsNullOrEmpty(host_UrlBackup))
			{
				urlBackup = urlBackup.Replace(host_UrlBackup, ipBackup_TencentHttpDns);
			}
			CHttpRequest item = new CHttpRequest(url, urlBackup, data, GetNextRequestId(), iType, otherData, iTime, iReplayTime, GetDplusIp(), m_strURL, host_Url, m_strBakURL, host_UrlBackup);
			m_readyHttpReq.Add(item);
			return encryptedBytes.Length;
		}

		public void ChangeConnect(string strUrl, string strBakURL)
		{
			Connect(strUrl, strBakURL);
		}

		public Decompression GetMsg()
		{
			if (m_queMsg.Count <= 0)
			{
				return null;
			}
			return m_queMsg.Dequeue() as Decompression;
		}

		public SocketStatusInfo GetSocketStatus()
		{
			if (m_queSocketExp.Count <= 0)
			{
				return null;
			}
			return m_queSocketExp.Dequeue() as SocketStatusInfo;
		}

		public void LockMsg()
		{
			// While locked, ListenerRequest neither starts requests nor reads results, but SendMsg
			// keeps adding to the ready list.
			m_bLock = true;
		}

		public void UnlockMsg()
		{
			m_bLock = false;
		}

		private long GetNextRequestId()
		{
			return ++m_lCurrentRequestID;
		}

		private void Update()
		{
			if (!m_bStarListener)
			{
				return;
			}
			long nowMs = DateTime.UtcNow.Ticks / 10000;
			// Fires once more than 30 ms have passed, and at most once per frame because Update
			// drives it.
			if (nowMs - m_lastListenerRequest > m_iInteral)
			{
				ListenerRequest();
				m_lastListenerRequest = nowMs;
			}
		}

		private void ListenerRequest()
		{
			if (m_bLock)
			{
				return;
			}
			if (m_lisHttpReq.Count <= 0 && m_readyHttpReq.Count <= 0)
			{
				return;
			}
			// Starts the oldest ready request only when nothing is in flight, which keeps requests
			// strictly sequential.
			if (m_lisHttpReq.Count <= 0 && m_readyHttpReq.Count > 0)
			{
				m_lisHttpReq.Add(m_readyHttpReq[0]);
				m_readyHttpReq.RemoveAt(0);
				m_lisHttpReq[0].Send();
			}
			for (int i = 0; i < m_lisHttpReq.Count; i++)
			{
				CHttpRequest cHttpRequest = m_lisHttpReq[i];
				bool isFailed = false;
				// A request not yet started, or one still pending without error or timeout, stops
				// the loop until the next poll.
				if (cHttpRequest.m_cSimpleHttp != null)
				{
					if (cHttpRequest.GetError() != null || cHttpRequest.IsTimeOut())
					{
						isFailed = true;
					}
					else if (!cHttpRequest.m_cSimpleHttp.isDone)
					{
						break;
					}
				}
				else
				{
					break;
				}
				if (isFailed)
				{
					// A failure takes one of three paths. Within the try limit, one delayed resend
					// is scheduled. Past the limit but with NeedReSend, the count resets and the
					// request is resent at once. Otherwise socketNotLink is queued and the request
					// is cancelled and dropped.
					bool needReSend = cHttpRequest.NeedReSend();
					if (cHttpRequest.m_iAlreadyTryConnect <= cHttpRequest.m_iTryConnectMaxCount)
					{
						if (request_ReSend == null && request_ReSend != cHttpRequest)
						{
							request_ReSend = cHttpRequest;
							InvokeReSend();
						}
					}
					else if (needReSend)
					{
						cHttpRequest.m_iAlreadyTryConnect = 0;
						cHttpRequest.ReSend();
					}
					else
					{
						string text = "HttpDispatcher send fail,act=" + Tools.IntTo0xStr(cHttpRequest.GetMsgType()) + ",error=" + cHttpRequest.GetError() + ",是否使用备用地址=" + cHttpRequest.m_bRetry + "," + needReSend + ",发送次数=" + cHttpRequest.m_iAlreadyTryConnect + "," + cHttpRequest.m_iTryConnectMaxCount + "\r\n,isUseHttpDns=" + com.tencent.httpdns.HttpDns.isUseHttpDns + ",ip_TencentHttpDns=" + ip_TencentHttpDns + ",host_Url=" + host_Url + ",url=" + m_strURL + "\r\n,ipBackup_TencentHttpDns=" + ipBackup_TencentHttpDns + ",host_UrlBackup=" + host_UrlBackup + ",urlBackup=" + m_strBakURL + "\r\n,info_Error=" + cHttpRequest.m_cSimpleHttp.info_Error;
						Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), text, true);
						if (CPrint.isPrint)
						{
							UnityEngine.Debug.LogError(text);
						}
						SocketDetailInfo content = new SocketDetailInfo(text, cHttpRequest.GetMsgType(), cHttpRequest.GetError(), GetIpStr_Error(cHttpRequest), 0u, "netErrorCode=-1");
						SocketStatusInfo info = new SocketStatusInfo("socketNotLink", content);
						m_queSocketExp.Enqueue(info);
						cHttpRequest.CancelSend();
						m_lisHttpReq.RemoveAt(i);
						i--;
					}
					break;
				}
				// A finished request leaves the in-flight list before its body is checked, so an
				// empty or invalid body is reported once and never retried.
				m_lisHttpReq.RemoveAt(i);
				i--;
				string resMsg = cHttpRequest.GetResMsg();
				if (string.IsNullOrEmpty(resMsg))
				{
					string ipStr_Error = GetIpStr_Error(cHttpRequest);
					string text = "HttpDispatcher Data is empty,act=" + Tools.IntTo0xStr(cHttpRequest.GetMsgType()) + ",error=" + cHttpRequest.GetError() + ",是否使用备用地址=" + cHttpRequest.m_bRetry + "\r\n,isUseHttpDns=" + com.tencent.httpdns.HttpDns.isUseHttpDns + ",ip_TencentHttpDns=" + ip_TencentHttpDns + ",host_Url=" + host_Url + ",url=" + m_strURL + "\r\n,ipBackup_TencentHttpDns=" + ipBackup_TencentHttpDns + ",host_UrlBackup=" + host_UrlBackup + ",urlBackup=" + m_strBakURL + "\r\n,ipStr_Error=" + ipStr_Error;
					Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), text, true);
					if (CPrint.isPrint)
					{
						UnityEngine.Debug.LogError(text);
					}
					// netErrorCode=7 marks an empty body and netErrorCode=8 a body that unpacks to
					// no bytes; both are queued as socketError.
					SocketDetailInfo content = new SocketDetailInfo(text, cHttpRequest.GetMsgType(), string.Empty, ipStr_Error, 0u, "netErrorCode=7");
					SocketStatusInfo info = new SocketStatusInfo("socketError", content);
					m_queSocketExp.Enqueue(info);
					break;
				}
				byte[] responseBytes = m_httpDataPack.unPack(resMsg);
				if (responseBytes.Length <= 0)
				{
					string ipStr_Error = GetIpStr_Error(cHttpRequest);
					string text = "HttpDispatcher invalid data,act=" + Tools.IntTo0xStr(cHttpRequest.GetMsgType()) + ",error=" + cHttpRequest.GetError() + ",是否使用备用地址=" + cHttpRequest.m_bRetry + "\r\n,isUseHttpDns=" + com.tencent.httpdns.HttpDns.isUseHttpDns + ",ip_TencentHttpDns=" + ip_TencentHttpDns + ",host_Url=" + host_Url + ",url=" + m_strURL + "\r\n,ipBackup_TencentHttpDns=" + ipBackup_TencentHttpDns + ",host_UrlBackup=" + host_UrlBackup + ",urlBackup=" + m_strBakURL + "\r\n,ipStr_Error=" + ipStr_Error;
					Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), text, true);
					if (CPrint.isPrint)
					{
						UnityEngine.Debug.LogError(text);
					}
					SocketDetailInfo content = new SocketDetailInfo(text, cHttpRequest.GetMsgType(), string.Empty, ipStr_Error, 0u, "netErrorCode=8");
					SocketStatusInfo info = new SocketStatusInfo("socketError", content);
					m_queSocketExp.Enqueue(info);
					break;
				}
				responseBytes = m_aesDec.Decrypt(responseBytes);
				// A decrypted first byte of 0xFF marks a server error reply, which is queued whole
				// as BaseErrorInfo; anything else is queued as a message tagged with the request's
				// type.
				if (responseBytes[0] == byte.MaxValue)
				{
					BaseErrorInfo content = new BaseErrorInfo(responseBytes, cHttpRequest.GetMsgType());
					SocketStatusInfo info = new SocketStatusInfo("baseErrorInfo", content);
					m_queSocketExp.Enqueue(info);
				}
				else
				{
					m_queMsg.Enqueue(new Decompression(cHttpRequest.GetMsgType(), responseBytes, responseBytes.Length));
				}
			}
		}

		public void Close()
		{
		}

		public bool Connect(string strHost, uint iPort, AsyncCallback callBack)
		{
			return true;
		}

		public void ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort)
		{
		}

		private void CheckDPlusLink()
		{
			// Runs two seconds after Connect; if nothing has filled the IP list by then, it falls
			// back to the URL's own host and reports success.
			if (m_lisDplusIPS.Count <= 0)
			{
				Uri uri = new Uri(m_strURL);
				m_lisDplusIPS.Add(uri.Host);
				if (isCallback_LinkSuccess)
				{
					SocketStatusInfo info = new SocketStatusInfo("socketLinkSuccess", m_strURL);
					m_queSocketExp.Enqueue(info);
				}
				CancelInvoke("CheckDPlusLink");
			}
		}

		private IEnumerator GetDPlusIPArr()
		{
			yield break;
		}

		private string GetDplusIp()
		{
			if (m_lisDplusIPS.Count > 0)
			{
				// Seeded with the current second, so picks made within the same second land on the
				// same index; with 3 entries the index is Next() % 3.
				System.Random random = new System.Random(DateTime.Now.Second);
				int index = random.Next() % m_lisDplusIPS.Count;
				return m_lisDplusIPS[index];
			}
			return null;
		}

		/// <summary>
		/// The UTF-8 key is the DES key, and ECB ignores the null IV. A key length DES rejects
		/// throws inside the try and yields an empty string. Output is lowercase hex: 5 input bytes
		/// pad to one 8-byte block and give 16 characters.
		/// </summary>
		public static string DesEcbPKCS7Encrypt(string key, string str)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(key);
			byte[] bytes2 = Encoding.UTF8.GetBytes(str);
			try
			{
				DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
				dESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
				dESCryptoServiceProvider.Mode = CipherMode.ECB;
				using (MemoryStream stream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(stream, dESCryptoServiceProvider.CreateEncryptor(bytes, null), CryptoStreamMode.Write))
					{
						cryptoStream.Write(bytes2, 0, bytes2.Length);
						cryptoStream.FlushFinalBlock();
						StringBuilder stringBuilder = new StringBuilder();
						byte[] cipherBytes = stream.ToArray();
						foreach (byte b in cipherBytes)
						{
							stringBuilder.AppendFormat("{0:x2}", b);
						}
						return stringBuilder.ToString();
					}
				}
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogError("DesEcbPKCS7Encrypt e:" + ex.Message);
				return string.Empty;
			}
		}

		public string DesEcbPKCS7Decrypt(string stringToDecrypt, string sKey)
		{
			// Inputs shorter than 10 characters return empty. Hex pairs are parsed, a trailing odd
			// character is dropped, and the plaintext is decoded with Encoding.Default. Errors
			// here are not caught.
			if (stringToDecrypt.Length < 10)
			{
				return string.Empty;
			}
			DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
			dESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
			dESCryptoServiceProvider.Mode = CipherMode.ECB;
			byte[] cipherBytes = new byte[stringToDecrypt.Length / 2];
			for (int i = 0; i < stringToDecrypt.Length / 2; i++)
			{
				int value = Convert.ToInt32(stringToDecrypt.Substring(i * 2, 2), 16);
				cipherBytes[i] = (byte)value;
			}
			dESCryptoServiceProvider.Key = Encoding.UTF8.GetBytes(sKey);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateDecryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
			cryptoStream.FlushFinalBlock();
			return Encoding.Default.GetString(memoryStream.ToArray());
		}

		public bool IsProxy()
		{
			return false;
		}

		public void SetProxyServerInfo(List<string> proxyIpArr, List<int> proxyPortArr, string aimIp, int aimPort)
		{
		}

		public void SetProxyAuthenInfo(string authenInfo)
		{
		}

		/// <summary>
		/// Lists bytes as decimal values, each followed by a comma, so {1, 255} gives 1,255, with a
		/// trailing comma.
		/// </summary>
		private string pri(byte[] data)
		{
			string text = string.Empty;
			for (int i = 0; i < data.Length; i++)
			{
				text = text + data[i] + ",";
			}
			return text;
		}

		private void InvokeReSend()
		{
			// Delays the resend by 5 seconds; the log counts the coming attempt as
			// m_iAlreadyTryConnect plus one.
			if (!(request_ReSend == null))
			{
				int delaySeconds = 5;
				if (CPrint.isPrint)
				{
					UnityEngine.Debug.LogWarning("HttpDispatcher " + delaySeconds + "s后第" + (request_ReSend.m_iAlreadyTryConnect + 1) + "次发请求 " + Tools.IntTo0xStr(request_ReSend.GetMsgType()) + "," + Tools.getCurrentDateTimeStr());
				}
				Invoke("StartReSend", delaySeconds);
			}
		}

		private void StartReSend()
		{
			if (request_ReSend != null)
			{
				string text = "HttpDispatcher 开始第" + (request_ReSend.m_iAlreadyTryConnect + 1) + "次发请求 " + Tools.IntTo0xStr(request_ReSend.GetMsgType()) + ",是否使用备用地址=" + request_ReSend.m_bRetry + "\r\n,isUseHttpDns=" + com.tencent.httpdns.HttpDns.isUseHttpDns + ",ip_TencentHttpDns=" + ip_TencentHttpDns + ",host_Url=" + host_Url + ",url=" + m_strURL + "\r\n,ipBackup_TencentHttpDns=" + ipBackup_TencentHttpDns + ",host_UrlBackup=" + host_UrlBackup + ",urlBackup=" + m_strBakURL + "," + Tools.getCurrentDateTimeStr();
				Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), text, true);
				if (CPrint.isPrint)
				{
					UnityEngine.Debug.LogWarning(text);
				}
				// The old send is cancelled before the new one starts; clearing the slot
				// afterwards lets the next failure schedule its own resend.
				request_ReSend.CancelSend();
				request_ReSend.Send();
			}
			request_ReSend = null;
		}

		private string GetIpStr_Error(CHttpRequest request)
		{
			// Joins the URL prefix and the DNS IP of whichever address the request used with a |
			// separator, so the result itself contains that separator.
			if (!request.m_bRetry)
			{
				return request.GetUrl_Prefix() + "|" + ip_TencentHttpDns;
			}
			return request.GetUrl_Prefix() + "|" + ipBackup_TencentHttpDns;
		}

		public void GetHttpDnsIp(string from)
		{
			string content = string.Empty;
			string logText = "HttpDispatcher from=" + from + ",url=" + m_strURL + ",urlBackup=" + m_strBakURL;
			// When HttpDNS is off or its SDK is not initialized, only a log line is written and
			// the host and IP fields keep their earlier values.
			if (!com.tencent.httpdns.HttpDns.isUseHttpDns)
			{
				logText = logText + ",isUseHttpDns=" + com.tencent.httpdns.HttpDns.isUseHttpDns;
				if (CPrint.isPrint)
				{
					UnityEngine.Debug.LogWarning(logText);
				}
				Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), logText, true);
				return;
			}
			if (!com.tencent.httpdns.HttpDns.isInitHttpDnsSdk)
			{
				logText = logText + ",是否初始化了HttpDns=" + com.tencent.httpdns.HttpDns.isInitHttpDnsSdk;
				if (CPrint.isPrint)
				{
					UnityEngine.Debug.LogWarning(logText);
				}
				Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), logText, true);
				return;
			}
			host_Url = Tools.GetHost(m_strURL);
			// The backup host and IP are resolved only when the backup URL differs from the
			// primary; otherwise they stay as before, and SendMsg rewrites the backup URL only
			// when both are set.
			if (!m_strBakURL.Equals(m_strURL))
			{
				host_UrlBackup = Tools.GetHost(m_strBakURL);
			}
			logText = logText + ",host_Url=" + host_Url + ",host_UrlBackup=" + host_UrlBackup;
			ip_TencentHttpDns = com.tencent.httpdns.HttpDns.GetHostByName(host_Url, from);
			if (!m_strBakURL.Equals(m_strURL))
			{
				ipBackup_TencentHttpDns = com.tencent.httpdns.HttpDns.GetHostByName(host_UrlBackup, from);
			}
			isGetHttpDnsIp = true;
			logText = logText + ",ip_TencentHttpDns=" + ip_TencentHttpDns + ",ipBackup_TencentHttpDns=" + ipBackup_TencentHttpDns;
			if (CPrint.isPrint)
			{
				UnityEngine.Debug.LogWarning(logText);
			}
			Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), logText, true);
			if ((int)Happy_BuYu.GlobalVO.BY_GlobalData.GetGameState() != 0)
			{
				content = m_strURL + "|" + ip_TencentHttpDns;
				GameLog.ExecuteGamePing(content, "GetGamePingTime");
			}
		}
	}
}
