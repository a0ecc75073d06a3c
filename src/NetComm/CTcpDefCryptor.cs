/*
 * Wraps AESCrypt for the client: EnCrypt encrypts only while m_bAesEnCrypt is set and otherwise
 * returns the input array unchanged, while DeCrypt always decrypts regardless of the flag and
 * ignores iDataLen.
 */
using System.Security.Cryptography;
using Utilities;

namespace NetComm
{
	public class CTcpDefCryptor : ICryptor
	{
		public CTcpDefCryptor()
		{
		}

		public bool IsCryptEnable()
		{
			return m_bAesEnCrypt;
		}
		
		public void EnableCrypt(bool bEnable)
		{
			m_bAesEnCrypt = bEnable;
		}
		
		public object EnCrypt(object oriData)
		{
			byte[] ret;
			if (m_bAesEnCrypt)
			{
				ret = AESCrypt.Encrypt(((byte[])oriData), "YOUR_AES_KEY");
			}
			else
			{
				ret = (byte[])oriData;
			}
			return ret;

		}
		
		public object DeCrypt(object oriData, int iDataLen)
		{
			return AESCrypt.Decrypt((byte[])oriData, "YOUR_AES_KEY");
		}
		
		public void SetNetClient(INetClient client)
		{
			m_pNetClient = client;
		}
		
		private bool m_bAesEnCrypt;
		protected INetClient m_pNetClient;
	}
}
