// Replacement for the Common.Cryptography AES helper: real AES-256-CBC from .NET, Base64 text out; no salt/iv given means a fixed key and IV per password.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Common.Cryptography
{
	public static class AES
	{
		class Cipher
		{
			public Aes aes;
			public byte[] iv;
		}

		// Key and IV derived once per (password, salt, iv), so repeated calls are cheap.
		static readonly Dictionary<string, Cipher> cache = new Dictionary<string, Cipher>();

		public static string Encrypt(string plainText, string password, string salt, string iv) {
			Cipher c = Get(password, salt, iv);
			return Convert.ToBase64String(c.aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), c.iv));
		}

		public static string Decrypt(string cipherText, string password, string salt, string iv) {
			if (string.IsNullOrEmpty(cipherText)) return string.Empty;
			Cipher c = Get(password, salt, iv);
			return Encoding.UTF8.GetString(c.aes.DecryptCbc(Convert.FromBase64String(cipherText), c.iv));
		}

		static Cipher Get(string password, string salt, string iv) {
			string id = password + "\n" + salt + "\n" + iv;
			Cipher c;
			if (!cache.TryGetValue(id, out c)) {
				c = new Cipher();
				c.aes = Aes.Create();
				c.aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("key:" + password + "\n" + salt));
				c.iv = SHA256.HashData(Encoding.UTF8.GetBytes("iv:" + password + "\n" + iv))[..16];
				cache[id] = c;
			}
			return c;
		}
	}
}
