/*
 * Encrypts and decrypts byte arrays, with IsEnc and IsDec flags for each direction.
 */
namespace PokerCommon.Net.Interface
{
	public interface IAesDec
	{
		byte[] Encrypt(byte[] data);
		byte[] Decrypt(byte[] data);
		bool IsEnc();
		bool IsDec();
	}

}
