/*
 * Contract for a connection that opens either by host and port or by a primary and backup URL. It
 * sends single or batched messages, can be locked and unlocked, and hands out received messages
 * through GetMsg.
 */
using System;
using System.Collections.Generic;

namespace PokerCommon.Net.Interface
{
	public interface IDispatcher
	{
		/**  IP版连接建立 */
		bool Connect(string strHost, uint iPort, AsyncCallback callBack);		

		/// <summary>
		/// The URL form takes a backup URL alongside the main one, and no callback is passed here.
		/// </summary>
		bool Connect(string strUrl, string strBakUrl );

		/// <summary>
		/// 切换IP连接
		/// </summary>
		void ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort);

		/// <summary>
		/// 切换URL连接
		/// </summary>
		void ChangeConnect(string strUrl, string strBakURL);
		/**  消息发送 */
		int SendMsg(object obj, int bType);
		int SendMsg(object obj, int bType, string otherData);
		int SendMsg(object obj, int bType, string otherData, int iTimeOut, int iReplayTime);
			
		/// <summary>
		/// The list overloads mirror the single-object ones, sending several objects under one
		/// bType.
		/// </summary>
		int SendMsg(List<object> objs, int bType);
		int SendMsg(List<object> objs, int bType, string otherData);
		int SendMsg(List<object> objs, int bType, string otherData, int iTimeout, int iReplayTime);
			
		void LockMsg();
		void UnlockMsg();

		/**  关闭连接 */
		void Close();

		/**  获取连接状态 */
		bool IsConnect();
		bool IsProxy();
			
		/// <summary>
		/// 设置代理服务器信息列表
		/// </summary>
		/// <param name="proxyIpArr">代理IP序列</param>
		/// <param name="proxyPortArr">代理端口序列</param>
		/// <param name="aimIp">目标IP</param>
		/// <param name="aimPort">目标端口</param>
		void SetProxyServerInfo(List<string> proxyIpArr, List<int> proxyPortArr, string aimIp, int aimPort);
			
		/**  读取应用层消息 */
		Decompression GetMsg();
		SocketStatusInfo GetSocketStatus();
	}
}
