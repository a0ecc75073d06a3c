/*
 * Pack takes data with a message type and returns nothing, while UnPack returns an int.
 */
namespace PokerCommon.Net.Interface
{
	public interface ILogicDataPack
	{
		void Pack(byte[] pData, int iMsgType);
		int UnPack(byte[] pData);
	}
}
