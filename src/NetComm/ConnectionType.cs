/*
 * Choice of HTTP request method, with GET as 0 and POST as 1.
 */
namespace NetComm {
	// NetComm.ConnectionType
	public enum ConnectionType {
		GET,
		POST,
	}
}
