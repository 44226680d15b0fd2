/*
 * Encrypts and decrypts byte arrays with AES in ECB mode under one fixed key, and marks encrypted
 * output with a four-byte header. Callers use IsEncryptedByLCAES to check for that header before
 * deciding whether to decrypt. DecryptBytesByLCAES removes the header without checking it.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace WELROFEN
{
	public class LCSecurity
	{
		public LCSecurity () 
		{
		}
		
		private static byte[] headLCAES = new byte[]{ 76, 67, 128, 82 } ;
		private static byte[] keyLCAES = (new ASCIIEncoding()).GetBytes("PLACEHOLDER_AES_KEY_32_BYTES_XX!");

		public static bool IsEncryptedByLCAES ( byte[] bytes )
		{
			// The input must be longer than the header, so four bytes that equal the header alone
			// count as unencrypted.
			if( bytes != null && bytes.Length > headLCAES.Length )
			{
				byte[] tmpByteHead = new byte[headLCAES.Length];
				Array.Copy(bytes, 0, tmpByteHead, 0, headLCAES.Length);
				
				if(tmpByteHead.SequenceEqual(headLCAES))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public static byte[] EncryptBytesByLCAES ( byte[] bytes )
		{
			RijndaelManaged rDel = new RijndaelManaged();
			rDel.Key = keyLCAES;
			rDel.Mode = CipherMode.ECB;
			rDel.Padding = PaddingMode.Zeros;
			ICryptoTransform cTransform = rDel.CreateEncryptor();
			
			// Zero padding rounds the ciphertext up to whole 16-byte blocks, so 20 input bytes
			// give 32, and the 4 header bytes make 36 in total.
			byte[] encryptedByte = cTransform.TransformFinalBlock(bytes, 0, bytes.Length);
			byte[] encodedByte =  new byte[encryptedByte.Length+headLCAES.Length];
			Array.Copy( headLCAES, 0, encodedByte, 0, headLCAES.Length);
			Array.Copy( encryptedByte, 0, encodedByte, headLCAES.Length, encryptedByte.Length);
			cTransform.Dispose();
			rDel.Dispose();
			
			return encodedByte;
		}
		
		public static byte[] DecryptBytesByLCAES ( byte[] bytes )
		{
			byte[] cloneBytes = new byte[bytes.Length-headLCAES.Length];
			Array.Copy( bytes, headLCAES.Length, cloneBytes, 0, bytes.Length-headLCAES.Length);
			RijndaelManaged rDel = new RijndaelManaged();
			rDel.Key = keyLCAES;
			rDel.Mode = CipherMode.ECB;
			rDel.Padding = PaddingMode.Zeros;
			ICryptoTransform cTransform = rDel.CreateDecryptor();

			var decodedByte = cTransform.TransformFinalBlock(cloneBytes, 0, cloneBytes.Length);
			cTransform.Dispose();
			rDel.Dispose();

			// Strip the zero padding that encrypting added.
			int length = decodedByte.Length;
			while( length > 0 && decodedByte[length-1] == 0 ) length--;
			// Trailing zero bytes are trimmed, so 32 decrypted bytes ending in 12 zero bytes
			// shrink back to 20. Zero bytes that ended the original data are removed as well.
			Array.Resize( ref decodedByte, length );

			return decodedByte;
		}
	}
}
