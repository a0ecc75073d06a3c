/*
 * Encrypts strings with AES (Rijndael) and decrypts them again: plaintext is UTF-8 encoded, run
 * through a CBC encryptor with PKCS7 padding, and returned as Base64, and the decrypt methods
 * reverse these steps. One overload pair takes a key padded or cut to 32 bytes plus a separate
 * 16-byte vector. The other pair derives a 16-byte key and uses those same bytes as the IV. Text
 * made by one pair decrypts only with the same pair and the same key strings.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;


namespace Utilities 
{
	class AESHelper 
	{
		//Encrypt with iv
        public static string aesEncrypt(string Data, string Key, string Vector) 
		{
			Byte[] toEncryptArray = Encoding.UTF8.GetBytes(Data);  
			
			Byte[] bKey = new Byte[32];
			// Key is padded with spaces to 32 characters, UTF-8 encoded and cut to its first 32
			// bytes, giving a 256-bit key; e.g. "abc" becomes its 3 bytes followed by 29 spaces,
			// and a 40-character ASCII key loses its last 8 characters.
			Array.Copy(Encoding.UTF8.GetBytes(Key.PadRight(bKey.Length)), bKey, bKey.Length);
			Byte[] bVector = new Byte[16];//IV
 			// The vector is derived the same way at 16 bytes, the AES block size.
 			Array.Copy(Encoding.UTF8.GetBytes(Vector.PadRight(bVector.Length)), bVector, bVector.Length);
            
			Byte[] Cryptograph = null; // 加密后的密文   
			Rijndael Aes = Rijndael.Create();
			try 
			{
				// 开辟一块内存流   
				using (MemoryStream Memory = new MemoryStream())
				{
					// 把内存流对象包装成加密流对象   
					using (CryptoStream Encryptor = new CryptoStream(Memory,Aes.CreateEncryptor(bKey, bVector),CryptoStreamMode.Write))
					{
						// 明文数据写入加密流   
						Encryptor.Write(toEncryptArray, 0, toEncryptArray.Length);
						// FlushFinalBlock writes the PKCS7-padded last block before Memory is
						// read, so 5 plaintext bytes give 16 ciphertext bytes and exactly 16 give
						// 32.
						Encryptor.FlushFinalBlock();
						
						Cryptograph = Memory.ToArray();
					}
				
				}
			}
			catch 
			{
					Cryptograph = null; 
			}
			 
			return Convert.ToBase64String(Cryptograph);
		}
		
		//Decrypt with iv
		public static string aesDecrypt(string Data,string Key, string Vector)
		{
			// Data must be Base64 such as aesEncrypt returns, otherwise this throws before the try
			// block.
			Byte[] toEncryptArray = Convert.FromBase64String(Data);
				
			Byte[] bKey = new Byte[32];
			// Key and vector must be derived exactly as in the matching encrypt overload; any
			// other bytes give wrong output or a padding error.
			Array.Copy(Encoding.UTF8.GetBytes(Key.PadRight(bKey.Length)), bKey, bKey.Length);			
			Byte[] bVector = new Byte[16];//IV
 			Array.Copy(Encoding.UTF8.GetBytes(Vector.PadRight(bVector.Length)), bVector, bVector.Length);
            
			Byte[] Original = null; // 解密后的明文   
			Rijndael Aes = Rijndael.Create();
			try 
			{
				// 开辟一块内存流，存储密文   
				using (MemoryStream Memory = new MemoryStream(toEncryptArray))
				{
					// 把内存流对象包装成加密流对象   
					using (CryptoStream Decryptor = new CryptoStream(Memory,Aes.CreateDecryptor(bKey, bVector),CryptoStreamMode.Read))
					{
						// 明文存储区   
						using (MemoryStream originalMemory = new MemoryStream())
						{ 
							Byte[] Buffer = new Byte[1024]; 
							Int32 readBytes = 0;
							// Reads plaintext in 1024-byte chunks until Read returns 0; the
							// decryptor removes the padding at the end of the stream.
							while((readBytes = Decryptor.Read(Buffer, 0, Buffer.Length)) > 0)
							{
								originalMemory.Write(Buffer, 0, readBytes);
							}
							
							Original = originalMemory.ToArray();
						}
					}
				}
			}
			catch
			{
					Original = null ;
			}
			 
			return Encoding.UTF8.GetString(Original);
		}
		
		//Encrypt without iv
        public static string aesEncrypt(string Data, string Key) 
		{
			MemoryStream Memory = new MemoryStream();
			RijndaelManaged RMCrypto = new RijndaelManaged();  
			  
			Byte[] toEncryptArray = Encoding.UTF8.GetBytes(Data);  
			  
			Byte [] bKey = new Byte[16];  
			// Here the key is space-padded and cut to 16 bytes, a 128-bit key.
			Array.Copy(Encoding.UTF8.GetBytes(Key.PadRight(bKey.Length)), bKey, bKey.Length);
			  
			Byte[] bVector = new Byte[128];  
			Array.Copy(bKey, bVector, bKey.Length);  
			  
			RMCrypto.Mode = CipherMode.CBC;
			RMCrypto.Padding = PaddingMode.PKCS7;
			  
			RMCrypto.Key = bKey;
            RMCrypto.GenerateIV();

            // Logs the block size in bits and the length of the freshly generated IV.
            Debug.Log("len:" + RMCrypto.BlockSize + " " + RMCrypto.IV.Length);

            // The generated IV is replaced by the key bytes, so the two-argument aesDecrypt can
            // rebuild both key and IV from Key alone.
            RMCrypto.IV = bKey;

            CryptoStream EncryptStrm = new CryptoStream(Memory, RMCrypto.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);  
			  
			try   
			{  
				EncryptStrm.Write(toEncryptArray, 0, toEncryptArray.Length);  
				EncryptStrm.FlushFinalBlock();  
				  
				return Convert.ToBase64String(Memory.ToArray());
			}  
			finally  
			{  
				// Runs after the return value is built, closing both streams and clearing the
				// algorithm object.
				EncryptStrm.Close();  
				Memory.Close();  
				RMCrypto.Clear();  
			}  
        }
        
		//Decrypt without iv
        public static string aesDecrypt(string Data, string Key) 
		{
			Byte[] toEncryptArray = Convert.FromBase64String(Data);
				
			Byte[] bKey = new Byte[16];  
			Array.Copy(Encoding.UTF8.GetBytes(Key.PadRight(bKey.Length)), bKey, bKey.Length);
			  
			MemoryStream Memory = new MemoryStream(toEncryptArray);  
  
			RijndaelManaged RMCrypto = new RijndaelManaged();  
			RMCrypto.Mode =  CipherMode.CBC;
			RMCrypto.Padding = PaddingMode.PKCS7;
			RMCrypto.Key = bKey;
			// Key bytes double as the IV, matching the two-argument encrypt.
			RMCrypto.IV = bKey;  
			  
			CryptoStream DecryptStrm = new CryptoStream(Memory, RMCrypto.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Read);  
			  
			try   
			{  
				// Decrypted output is never longer than the ciphertext, so this buffer holds all
				// of it; each read advances the write offset until Read returns 0.
				byte[] ddd = new byte[toEncryptArray.Length+32];
				int iDecryLen = 0;
				Int32 readBytes = 0;
				while((readBytes = DecryptStrm.Read(ddd, iDecryLen, ddd.Length - iDecryLen)) > 0)
				{
					iDecryLen += readBytes;
				}
				
				// Trims the buffer to the bytes actually decrypted before UTF-8 decoding.
				byte[] xxx = new byte[iDecryLen];
				System.Array.Copy( ddd, 0, xxx, 0, iDecryLen);
				
				return Encoding.UTF8.GetString(xxx);
			}  
			finally  
			{  
				DecryptStrm.Close();  
				Memory.Close();  
				RMCrypto.Clear();  
			}  
			  
        } 
	}
	
}
