/*
 * Status records that HttpDispatcher queues for GetSocketStatus. SocketStatusInfo pairs a type
 * string with content: a URL string for link success, SocketDetailInfo for failures, and
 * BaseErrorInfo for server error replies. Readers switch on m_strMsgType and cast m_content to
 * match.
 */
namespace PokerCommon.Net.Interface
{
	public class SocketStatusInfo
	{
		public const string SOCKET_NOT_LINK = "socketNotLink";

		public const string SOCKET_LINK_SUCCESS = "socketLinkSuccess";

		public const string SOCKET_ERROR = "socketError";

		public const string SUCCESS_D_PLUS = "successDPlus";

		public const string SOCKET_PROXY = "socketProxy";

		public const string SOCKET_NORMAL = "socketNormal";

		public string m_strMsgType;

		public object m_content;

		public SocketStatusInfo(string strMsgType, object content)
		{
			m_strMsgType = strMsgType;
			m_content = content;
		}
	}
	public class SocketDetailInfo
	{
		public string errorContent = string.Empty;

		public int reqType;

		public string reqHttpStatus = string.Empty;

		public string m_strIp = string.Empty;

		public uint m_iPort;

		public string errorCode;

		public SocketDetailInfo(string content, int reqType, string reqHttpStatus, string ipStr, uint port, string errorCode)
		{
			errorContent = content;
			this.reqType = reqType;
			this.reqHttpStatus = reqHttpStatus;
			m_strIp = ipStr;
			m_iPort = port;
			this.errorCode = errorCode;
		}

		/// <summary>
		/// Joins the six fields with |. For example "x", 5, "", "p|q", 0, "netErrorCode=7" gives
		/// x|5||p|q|0|netErrorCode=7; the IP part can itself contain |.
		/// </summary>
		public string JointToStr()
		{
			return errorContent + "|" + reqType + "|" + reqHttpStatus + "|" + m_strIp + "|" + m_iPort + "|" + errorCode;
		}
	}
	public class BaseErrorInfo
	{
		public const string BASE_ERROR_INFO = "baseErrorInfo";

		/// <summary>
		/// Holds the whole decrypted reply, including its leading 0xFF byte.
		/// </summary>
		public byte[] data;

		public int reqType;

		public BaseErrorInfo(byte[] data, int reqType)
		{
			this.data = data;
			this.reqType = reqType;
		}
	}
}
