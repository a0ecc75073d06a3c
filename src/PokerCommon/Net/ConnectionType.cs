/*
 * Same GET and POST pair as NetComm.ConnectionType, but a separate type that cannot be swapped for
 * it.
 */
namespace PokerCommon.Net
{
	public enum ConnectionType {
		GET,
		POST,
	}
}
