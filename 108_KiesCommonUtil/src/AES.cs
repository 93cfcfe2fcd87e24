// Encrypts the device ids (IMEI) that the Kies line keeps in the registry and in backup bundles:
// with the members its callers use (033 reads binary
// registry values with Decrypt(byte[]); 071 turns ids into text with Encrypt and back with
// Decrypt(string)). AES-256-CBC over UTF-8; text form is Base64.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Kies.Common.Util
{
	public static class AES
	{
		private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Kies.Common.Util.AES"));
		private static readonly byte[] IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("Kies.Common.Util.AES"));

		public static string Encrypt(string plain)
		{
			byte[] data = Encoding.UTF8.GetBytes(plain);
			using (Aes aes = Create())
			using (ICryptoTransform enc = aes.CreateEncryptor())
			{
				return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
			}
		}

		public static string Decrypt(string cipher)
		{
			return Decrypt(Convert.FromBase64String(cipher));
		}

		public static string Decrypt(byte[] cipher)
		{
			using (Aes aes = Create())
			using (ICryptoTransform dec = aes.CreateDecryptor())
			{
				return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
			}
		}

		private static Aes Create()
		{
			Aes aes = Aes.Create();
			aes.Key = Key;
			aes.IV = IV;
			return aes;
		}
	}
}
