/*
 * Signs an outgoing byte buffer in place: when enabled, it hashes the bytes after the first 32,
 * plus a key, with MD5 and writes the digest's lowercase hex over those first 32 bytes; decryption
 * returns data unchanged.
 */
using System;
using System.Security.Cryptography;


using NetComm;

public class CNewHttpCryptor : ICryptor
{
	protected bool m_bEnableCrypt = false;
	public byte[] m_szMD5Key;

	public CNewHttpCryptor()
	{
		m_bEnableCrypt = false;

		string strKey = "YOUR_SIGNING_KEY";
		
		m_szMD5Key = new byte[strKey.Length];

		for (int i =0;i < strKey.Length;i ++) {
			m_szMD5Key[i] = (byte)strKey[i];
		}
	}

	public static string[] g_strTable = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f"};
	
	public object EnCrypt(object oriData)
	{
		if (!m_bEnableCrypt) {
			return oriData;
		}
		
		byte[] bytes = ((byte[])oriData);

		int i;

		int iMd5KeyLen=0;
		if (m_szMD5Key != null) {
			iMd5KeyLen = m_szMD5Key.Length;
		}

		// The buffer must be at least 32 bytes; the first 32 are the signature slot and are left
		// out of the hash.
		byte[] szMd5Buff = new byte[bytes.Length-32+iMd5KeyLen];
		
		Array.Copy(bytes, 32, szMd5Buff, 0, bytes.Length-32);
		
		if (iMd5KeyLen > 0) {
			Array.Copy(m_szMD5Key, 0, szMd5Buff, bytes.Length-32, iMd5KeyLen);
		}

		MD5CryptoServiceProvider @MD5 = new MD5CryptoServiceProvider();
		
		byte[] md = @MD5.ComputeHash(szMd5Buff);
		
		// A 16-byte digest yields 32 hex characters, e.g. 0x3A writes '3' then 'a', exactly
		// filling the slot.
		for (i = 0; i < md.Length; i++)
		{
			bytes[2 * i] = (byte)g_strTable[md[i] >> 4][0];
			bytes[2 * i + 1] = (byte)g_strTable[md[i] & 0xf][0];
		}
		
		return bytes;
	}

	public void setMd5Key( string code){
		// An empty code clears the key, so the hash covers only the payload.
		if (string.IsNullOrEmpty (code)) {
			m_szMD5Key = null;
		}
		else{
			m_szMD5Key = new byte [code.Length];
			for (int i =0;i<code.Length;i++){
				m_szMD5Key[i] = (byte)code[i];
			}
		}
	}
	
	public object DeCrypt(object oriData, int iDataLen)
	{
		return oriData;
	}
	
	public bool IsCryptEnable()
	{
		return m_bEnableCrypt;
	}
	
	public void EnableCrypt(bool bEnable)
	{
		m_bEnableCrypt = bEnable;
	}
	
	public void SetNetClient(INetClient client)
	{
	}
}
