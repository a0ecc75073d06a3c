/*
 * Sets a target address, builds connect-request bytes, and turns reply bytes into an int result.
 */
namespace PokerCommon.Net.Interface
{
	public interface IProxy
	{
		void Init();/**  对象初始化 */
		
		void SetConnectInfo(string ip, int iPort);
		byte[] SendConnectInfo();/**  踢链服代为第三方系统发送连接请求数据 */
		
		int JudgeConnectInfoSuccess(byte[] data);/**  踢链服代为第三方系统判断连接请求结果并返回 */
		int GetConnectStatus();
	}
}
