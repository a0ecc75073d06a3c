/*
 * Extends the message listener with a callback for connection outcomes, where only 0 means a
 * successful connect.
 */
namespace NetComm
{
	public enum NetErrorStatus
	{
		NES_CONNECT_OK = 0,
		NES_CONNECT_FAILED = 1,
		NES_DISCONNECT_REMOTE = 2, //Server disconnect
		NES_DISCONNECT_LOCALLY = 3, //Local disconnect
	}

	public interface ITcpClientListener : IMsgListener
	{
		void HandleStatus(NetErrorStatus status);
	}
}
