#region Header
// -------------
// class : RijndaelEncryption
// ------
// 
// This class encrypt the input string using Rijndael (AES) symmetryic-key encryption algorithm.
// 
// ------------
#endregion
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Data;
using CalleVex.Common.Util;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// RijndaelEncryption class
    /// </summary>
    public class RijndaelEncryption
    {
        /// <summary>
        /// The key used to encrypt the input string
        /// </summary>
        private string _key = "PLACEHOLDERKEYPLACEHOLDERKEY0000";

        /// <summary>
        /// RijndaelEncryption Constructor
        /// </summary>
        public RijndaelEncryption()
        {

        }

        /// <summary>
        /// Encrypt the input string using Rijndael symmetryic-key encryption algorithm.
        /// The class defaults to PKCS#7 padding
        /// </summary>
        /// <param name="inputText">Input string</param>
        /// <returns>Confused string</returns>
        public string EncryptString(string inputText)
        {
            byte[] encryptedBytes = null;

            MemoryStream msEncrypt = null;
            CryptoStream csEncrypt = null;
            RijndaelManaged myRijndael = new RijndaelManaged();

            byte[] bytesToBeEncrypted = System.Text.Encoding.Unicode.GetBytes(inputText);

            // Encode the string
            byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(_key.Length.ToString());

            try
            {
                // Derives a key from a password using an extension of the PBKDF1 algorithm
                PasswordDeriveBytes password = new PasswordDeriveBytes(_key, passwordBytes);

                // Creates a symmetric Rijndael encryptor object
                ICryptoTransform myICryptoTransform = myRijndael.CreateEncryptor(password.GetBytes(16), password.GetBytes(16));

                msEncrypt = new MemoryStream();

                csEncrypt = new CryptoStream(msEncrypt, myICryptoTransform, CryptoStreamMode.Write);

                csEncrypt.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                csEncrypt.FlushFinalBlock();

                encryptedBytes = msEncrypt.ToArray();
            }
            catch (Exception e)
            {
            }
            finally
            {
                if (msEncrypt != null)
                {
                    msEncrypt.Close();
                }
                if (csEncrypt != null)
                {
                    csEncrypt.Close();
                }
            }

            if (encryptedBytes == null)
            {
                return "";
            }

            // Return the encrypted result string
            string outputString = Convert.ToBase64String(encryptedBytes);
            return outputString;
        }

        /// <summary>
        /// Encrypt the input string using Rijndael (AES) symmetryic-key encryption algorithm.
        /// The class defaults to PKCS#7 padding
        /// </summary>
        /// <param name="inputText">Input string</param>
        /// <returns>Confused string</returns>
        public string EncryptStringUnique(string inputText)
        {
            byte[] encryptedBytes = null;
            MemoryStream msEncrypt = null;
            CryptoStream csEncrypt = null;

            // Hard disk serial number
            string hddSerialNo = HardDriveInfo.GetHDDSerialNo();

            // Mac address
            string macAddress = HardDriveInfo.GetMacAddress();

            // Combine two strings
            string str = hddSerialNo + macAddress;
            string _key_1 = string.IsNullOrEmpty(str) ? _key : str;

            RijndaelManaged myRijndael = new RijndaelManaged();

            byte[] bytesToBeEncrypted = System.Text.Encoding.Unicode.GetBytes(inputText);

            // Encode the string
            byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(_key_1.Length.ToString());

            try
            {
                // Derives a key from a password using an extension of the PBKDF1 algorithm
                PasswordDeriveBytes password = new PasswordDeriveBytes(_key_1, passwordBytes);

                // Creates a symmetric Rijndael encryptor object
                ICryptoTransform myICryptoTransform = myRijndael.CreateEncryptor(password.GetBytes(16), password.GetBytes(16));

                msEncrypt = new MemoryStream();

                csEncrypt = new CryptoStream(msEncrypt, myICryptoTransform, CryptoStreamMode.Write);

                csEncrypt.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                csEncrypt.FlushFinalBlock();

                encryptedBytes = msEncrypt.ToArray();
            }
            catch (Exception e)
            {
            }
            finally
            {
                if (msEncrypt != null)
                {
                    msEncrypt.Close();
                }
                if (csEncrypt != null)
                {
                    csEncrypt.Close();
                }
            }

            if (encryptedBytes == null)
            {
                return "";
            }
            string outputString = Convert.ToBase64String(encryptedBytes);
            return outputString;
        }

        /// <summary>
        /// Decrypt the input string using Rijndael symmetryic-key encryption algorithm.
        /// The class defaults to PKCS#7 padding
        /// </summary>
        /// <param name="inputText">Confused encryption string</param>
        /// <returns>Decrypted result string</returns>
        public string DecryptString(string inputText)
        {
            int byteReadCount = 0;
            byte[] decryptedBytes = null;

            MemoryStream msDecrypt = null;
            CryptoStream csDecrypt = null;
            RijndaelManaged myRijndael = new RijndaelManaged();

            // Get the string for decrypt
            byte[] bytesToBeDecrypted = Convert.FromBase64String(inputText);

            // Initial the password bytes
            byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(_key.Length.ToString());

            try
            {
                // Derives a key from a password using an extension of the PBKDF1 algorithm
                PasswordDeriveBytes password = new PasswordDeriveBytes(_key, passwordBytes);

                // Creates a symmetric Rijndael decryptor object
                ICryptoTransform myICryptoTransform = myRijndael.CreateDecryptor(password.GetBytes(16), password.GetBytes(16));

                msDecrypt = new MemoryStream(bytesToBeDecrypted);

                csDecrypt = new CryptoStream(msDecrypt, myICryptoTransform, CryptoStreamMode.Read);

                byteReadCount = 0;

                decryptedBytes = new Byte[bytesToBeDecrypted.Length];

                byteReadCount = csDecrypt.Read(decryptedBytes, 0, decryptedBytes.Length);
            }
            finally
            {
                if (msDecrypt != null)
                {
                    msDecrypt.Close();
                }
                if (csDecrypt != null)
                {
                    csDecrypt.Close();
                }
            }

            if (decryptedBytes == null)
            {
                return "";
            }

            string outputString = System.Text.Encoding.Unicode.GetString(decryptedBytes, 0, byteReadCount);
            return outputString;
        }

        /// <summary>
        /// Decrypt the input string using Rijndael (AES) symmetryic-key encryption algorithm.
        /// The class defaults to PKCS#7 padding
        /// </summary>
        /// <param name="inputText">Confused encryption string</param>
        /// <returns>Decrypted result string</returns>
        public string DecryptStringUnique(string inputText)
        {
            int byteReadCount = 0;
            byte[] decryptedBytes = null;
            MemoryStream msDecrypt = null;
            CryptoStream csDecrypt = null;

            // Hard disk serial number
            string hddSerialNo = HardDriveInfo.GetHDDSerialNo();

            // Mac address
            string macAddress = HardDriveInfo.GetMacAddress();

            // Combine two strings
            string str = hddSerialNo + macAddress;
            string _key_1 = string.IsNullOrEmpty(str) ? _key : str;

            RijndaelManaged myRijndael = new RijndaelManaged();

            // Get the string for decrypt
            byte[] bytesToBeDecrypted = Convert.FromBase64String(inputText);

            // Initial the password bytes
            byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(_key_1.Length.ToString());

            try
            {
                // Derives a key from a password using an extension of the PBKDF1 algorithm
                PasswordDeriveBytes password = new PasswordDeriveBytes(_key_1, passwordBytes);

                // Creates a symmetric Rijndael decryptor object
                ICryptoTransform myICryptoTransform = myRijndael.CreateDecryptor(password.GetBytes(16), password.GetBytes(16));

                msDecrypt = new MemoryStream(bytesToBeDecrypted);

                csDecrypt = new CryptoStream(msDecrypt, myICryptoTransform, CryptoStreamMode.Read);

                byteReadCount = 0;

                decryptedBytes = new Byte[bytesToBeDecrypted.Length];

                byteReadCount = csDecrypt.Read(decryptedBytes, 0, decryptedBytes.Length);
            }
            catch (Exception e)
            {
            }
            finally
            {
                if (msDecrypt != null)
                {
                    msDecrypt.Close();
                }
                if (csDecrypt != null)
                {
                    try
                    {
                        csDecrypt.Close();
                    }
                    catch (CryptographicException)
                    {
                    }
                }
            }

            if (decryptedBytes == null)
            {
                return "";
            }

            string outputString = System.Text.Encoding.Unicode.GetString(decryptedBytes, 0, byteReadCount);
            return outputString;
        }

        /// <summary>
        /// Encrypt the file content using Rijndael (AES) symmetryic-key encryption algorithm.
        /// The class defaults to PKCS#7 padding
        /// </summary>
        /// <param name="fileLocation">Input file</param>
        /// <param name="fileDestination">Encrypted result file</param>
        public void EncryptFile(string fileLocation, string fileDestination)
        {
            int byteReadCount = 0;
            FileStream fileStreamIn = null;
            FileStream fileStreamOut = null;
            CryptoStream csEncrypt = null;
            RijndaelManaged myRijndael = new RijndaelManaged();

            try
            {
                fileStreamIn = new FileStream(fileLocation, FileMode.Open, FileAccess.Read);

                fileStreamOut = new FileStream(fileDestination, FileMode.Create, FileAccess.Write);

                // Initial the password bytes
                byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(_key.Length.ToString());

                // Derives a key from a password using an extension of the PBKDF1 algorithm.
                PasswordDeriveBytes password = new PasswordDeriveBytes(_key, passwordBytes);

                // Creates a symmetric Rijndael encryptor object
                ICryptoTransform myICryptoTransform = myRijndael.CreateEncryptor(password.GetBytes(16), password.GetBytes(16));

                csEncrypt = new CryptoStream(fileStreamOut, myICryptoTransform, CryptoStreamMode.Write);

                while ((byteReadCount = fileStreamIn.ReadByte()) != -1)
                {
                    // Encrypt the content and write it to output stream
                    csEncrypt.WriteByte((byte)byteReadCount);
                }
            }
            finally
            {
                if (csEncrypt != null)
                {
                    csEncrypt.Close();
                }
                if (fileStreamIn != null)
                {
                    fileStreamIn.Close();
                }
                if (fileStreamOut != null)
                {
                    fileStreamOut.Close();
                }
            }
        }

        /// <summary>
        /// Decrypt the file content using Rijndael (AES) symmetryic-key encryption algorithm.
        /// The class defaults to PKCS#7 padding
        /// </summary>
        /// <param name="fileLocation">Encrypted input file which need to be decrypted</param>
        /// <param name="fileDestination">Output stream result file</param>
        public void DecryptFile(string fileLocation, string fileDestination)
        {
            int byteReadCount = 0;
            FileStream inStreamReader = null;
            FileStream outStreamReader = null;
            CryptoStream encStreamReader = null;
            RijndaelManaged myRijndael = new RijndaelManaged();

            try
            {
                // Initial the input stream
                inStreamReader = new FileStream(fileLocation, FileMode.Open, FileAccess.Read);

                // Initial the output stream
                outStreamReader = new FileStream(fileDestination, FileMode.Create, FileAccess.Write);

                // Initial the password bytes
                byte[] passwordBytes = System.Text.Encoding.ASCII.GetBytes(_key.Length.ToString());

                // Derives a key from a password using an extension of the PBKDF1 algorithm
                PasswordDeriveBytes password = new PasswordDeriveBytes(_key, passwordBytes);

                // Creates a symmetric Rijndael decryptor object
                ICryptoTransform myICryptoTransform = myRijndael.CreateDecryptor(password.GetBytes(16), password.GetBytes(16));

                encStreamReader = new CryptoStream(outStreamReader, myICryptoTransform, CryptoStreamMode.Write);

                // Read from the origin file while if it's not EOF, and then write it to output stream
                while ((byteReadCount = inStreamReader.ReadByte()) != -1)
                {
                    encStreamReader.WriteByte((byte)byteReadCount);
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                if (encStreamReader != null)
                {
                    try
                    {
                        encStreamReader.Close();
                    }
                    catch (CryptographicException)
                    {
                    }
                }
                if (inStreamReader != null)
                {
                    inStreamReader.Close();
                }
                if (outStreamReader != null)
                {
                    outStreamReader.Close();
                }
            }
        }

        /// <summary>
        /// Hash Data For Login Cast Server
        /// </summary>
        /// <param name="userNo">current user no</param>
        /// <param name="userId">current userId</param>
        /// <param name="userName">current userName</param>
        /// <param name="userGender">current userGender</param>
        /// <param name="userBirthday">current userBirthday</param>
        /// <returns>encrypted token</returns>
        public string TokenDataEncryption(string userNo, string userId, string userName, string userGender, string userBirthday)
        {
            // Concatenate data into one string
            StringBuilder dataStr = new StringBuilder();
            dataStr.Append("TKN");
            dataStr.Append(userNo);
            dataStr.Append('|');
            dataStr.Append(userId);
            dataStr.Append('|');
            dataStr.Append(userName);
            dataStr.Append('|');
            dataStr.Append(userGender);
            dataStr.Append('|');
            dataStr.Append(userBirthday);
            dataStr.Append('|');
            dataStr.Append(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ssUTC"));
            byte[] dataByteSource = Encoding.UTF8.GetBytes(dataStr.ToString());

            // In order to make tokens different,we need to add random bytes to the beginning of the original data
            byte[] random = new byte[16];
            RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider();
            rand.GetBytes(random);
            byte[] rawBytes = new byte[random.Length + dataByteSource.Length];
            random.CopyTo(rawBytes, 0);
            dataByteSource.CopyTo(rawBytes, random.Length);

            RijndaelManaged rDel = new RijndaelManaged();
            // CBC mode by default
            rDel.KeySize = 128;
            rDel.BlockSize = 128;
            rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
            // Initialize KEY and IV
            rDel.GenerateIV();
            rDel.Key = Convert.FromBase64String(_key); 
            byte[] iv = rDel.IV;
            ICryptoTransform cTransform = rDel.CreateEncryptor(rDel.Key, iv);
            MemoryStream rmsEncrypt = new MemoryStream();
            CryptoStream rcsEncrypt = new CryptoStream(rmsEncrypt, cTransform, CryptoStreamMode.Write);
            rcsEncrypt.Write(rawBytes, 0, rawBytes.Length);
            rcsEncrypt.FlushFinalBlock();
            byte[] toEncryptDataRst = rmsEncrypt.ToArray();
            rmsEncrypt.Close();
            rcsEncrypt.Close();
            // Concatenate IV and ToEncrypt Data
            byte[] dataDes = new byte[iv.Length + toEncryptDataRst.Length];
            iv.CopyTo(dataDes, 0);
            toEncryptDataRst.CopyTo(dataDes, iv.Length);
            string outputString = Convert.ToBase64String(dataDes);
            return outputString;
        }

        public string TokenDataDecryption(string token)
            {
            byte[] tokenBytes = Convert.FromBase64String(token);

            // Get IV From the Encrypted Bytes
            byte[] ivParameters = new byte[16];
            byte[] dataEncrpyted = new byte[tokenBytes.Length - 16];
            for (int i = 0; i < tokenBytes.Length; i++)
        {
                if (i < 16)
                {
                    ivParameters[i] = tokenBytes[i];
                }
                else
                {
                    dataEncrpyted[i - 16] = tokenBytes[i];
                }
            }

            // Decrypt
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.KeySize = 128;
            rDel.BlockSize = 128;
            rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
            rDel.IV = ivParameters;
            rDel.Key = Convert.FromBase64String(_key);
            ICryptoTransform cTransform = rDel.CreateDecryptor(rDel.Key, ivParameters);
            MemoryStream msDecrypt = new MemoryStream(dataEncrpyted);
            CryptoStream decStreamReader = new CryptoStream(msDecrypt, cTransform, CryptoStreamMode.Read);
            byte[] rawBytes = new byte[dataEncrpyted.Length];
            int byteReadCount = decStreamReader.Read(rawBytes, 0, rawBytes.Length);
            msDecrypt.Close();
            decStreamReader.Close();

            string originalString = Encoding.UTF8.GetString(rawBytes, 16, byteReadCount - 16);
            return originalString;
        }
    }
}
