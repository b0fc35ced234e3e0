/*
 * Md5Sum gives the MD5 digest of the string's UTF-8 bytes as 32 lowercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameSecurity
{
	public static class EncryptionHash
	{
		public static string Md5Sum(string strToEncrypt)
		{
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt)));
		}
	}
}
