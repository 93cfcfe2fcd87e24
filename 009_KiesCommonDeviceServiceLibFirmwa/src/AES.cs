using System;
using System.Security.Cryptography;
using System.Text;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// Encrypts the firmware data that the update keeps in the device DB (DATAA product code,
    /// DATAB software revision, DATAC hidden version): AES over UTF-8 with a key made from the
    /// given key text. The stored plain text starts with _strDefaultKey, so a value that decrypts
    /// without it is taken as forged. IMEI and phone number are read with Decrypt, in the form the
    /// device DB writes them (Kies.Common.Util.AES).
    /// </summary>
    public class AES
    {
        public string _strDefaultKey = "KiesFUSDeviceDB";

        public byte[] EncryptString(string plainText, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText);
            using (Aes aes = Create(key))
            using (ICryptoTransform enc = aes.CreateEncryptor())
            {
                return enc.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>
        /// "" when the data can't be decrypted with the key.
        /// </summary>
        public string DecryptString(byte[] cipher, string key)
        {
            try
            {
                using (Aes aes = Create(key))
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
                }
            }
            catch (CryptographicException)
            {
                return "";
            }
        }

        public string Decrypt(byte[] cipher)
        {
            return Kies.Common.Util.AES.Decrypt(cipher);
        }

        private static Aes Create(string key)
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
            aes.IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
