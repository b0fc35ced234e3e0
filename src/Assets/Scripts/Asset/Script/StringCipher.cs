/*
 * Turns a string into base64 text and back with AES-GCM, using one key made by SHA-256 when the
 * type loads. Each Encrypt draws a fresh random nonce, so the same text encrypts differently every
 * time.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameSecurity
{
	// AES-GCM with a fixed key: base64(nonce 12 | tag 16 | cipher); Decrypt throws on anything Encrypt did not make
	public static class StringCipher
	{
		private static readonly byte[] m_Key = SHA256.HashData(Encoding.UTF8.GetBytes("P7A.StringCipher"));

		public static string Encrypt(string plainText)
		{
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			byte[] data = new byte[28 + plain.Length];
			RandomNumberGenerator.Fill(data.AsSpan(0, 12));
			using (AesGcm aes = new AesGcm(m_Key, 16))
				aes.Encrypt(data.AsSpan(0, 12), plain, data.AsSpan(28), data.AsSpan(12, 16));
			return Convert.ToBase64String(data);
		}

		public static string Decrypt(string cipherText)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			// Decoded input shorter than 28 bytes gives a negative length and throws here, before
			// any decryption.
			byte[] plain = new byte[data.Length - 28];
			using (AesGcm aes = new AesGcm(m_Key, 16))
				aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(28), data.AsSpan(12, 16), plain);
			return Encoding.UTF8.GetString(plain);
		}
	}
}
