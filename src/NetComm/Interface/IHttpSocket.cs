/*
 * Abstracts an HTTP fetch that runs either synchronously, returning bytes, or asynchronously. The
 * result is read as text or bytes, and isDone and getError report completion and failure.
 */
using System;

namespace NetComm.Interface
{
	public interface IHttpSocket
	{
		void AsyncVisit(System.String url);     //异步访问
		byte[] SyncVisit(System.String url);    //同步访问
		void CancelRequest();                   //取消请求
		System.String getText();                //获取字符串结果
		byte[] getBytes();                      //获取字节数组结果
		void setHost(System.String host);       //设置主机
		bool isDone();                          //是否结束
		System.String getError();               //获取http result为"NetworkError"后的错误信息
	}
}
