/*
 * Packs outgoing bytes with an encrypt flag; PushData feeds input in and GetData returns bytes.
 */
namespace PokerCommon.Net.Interface
{
	public interface IDataPack
	{
		byte[] Pack(byte[] data, bool bEncrypt);
		int PushData(byte[] data, int iLen);
		byte[] GetData();
	}
}
