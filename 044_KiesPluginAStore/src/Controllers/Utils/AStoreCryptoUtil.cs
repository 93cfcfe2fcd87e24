/*
 * Provides string encryption, decryption and hashing for the store plugin, partly in managed code
 * and partly through a COM object held in the static _plugin. Encrypt and Decrypt (string) use
 * Triple DES in ECB mode with PKCS7 padding, keyed by the MD5 of a disk key that the Key getter
 * fetches from the COM object and caches; their output travels as Base64. GetEncryptedString,
 * GetDecryptedString and GetPhrase instead pin managed arrays and let the COM object process them,
 * exchanging results as uppercase hex. Most entry points first call InitAStoreMarshal and return
 * an empty result when the COM object cannot be created. GetRawPackageHash needs no COM object and
 * hashes the start of a file with SHA-1.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using AStorePluginLib;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// A utility class of AStore representing Cryptographic algorithms.(Encryption & Decryption) 
    /// </summary>
    public sealed class AStoreCryptoUtil
    {
        #region SINGLETON METHODS

        /// <summary>
        /// Disk key cached after GetDiskKey fills it; while it is still empty the Key getter asks
        /// the COM object again on the next read.
        /// </summary>
        private static string _key = string.Empty;

        /// <summary>
        /// Creates the shared COM object on demand, as InitAStoreMarshal does, and returns an empty
        /// string if that fails; otherwise it fetches the disk key only while the cached value is
        /// empty, so later reads reuse it.
        /// </summary>
        public static string Key
        {
            get
            {
                try
                {
                    if (_plugin == null )
                    {
                        _plugin = new MarshalServiceClass();
                    }
                }
                catch (Exception e)
                {
                    AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while initialize AStoreMarshal COM!", e);
                    return string.Empty;
                }
                
                if (string.IsNullOrEmpty(_key))
                {
                    _plugin.GetDiskKey(out _key);
                }
                
                return _key;
            }
        }
             
        #endregion        

        #region CONSTANTS
        /// <summary>
        /// Rounding unit for the buffers handed to the COM block routines: a length n becomes the
        /// next multiple of 16, e.g. 20 bytes give 32 and 16 give 16.
        /// </summary>
        private const int BLOCK_SIZE = 16;
        /// <summary>
        /// Only this many leading bytes of a package file are read into the hash buffer by
        /// GetRawPackageHash.
        /// </summary>
        private const int RAW_PACKAGE_ENCRYPT_SIZE = 10240;
        #endregion

        #region NEW COM STUFFS

        /// <summary>
        /// Single COM instance shared by every method here and by the Key getter; it is created
        /// lazily and this class never releases it.
        /// </summary>
        private static MarshalServiceClass _plugin = null;

        /// <summary>
        /// Counterpart of Decrypt(string): the text is encoded as UTF-8, encrypted with Triple DES
        /// under the disk key and returned as Base64.
        /// </summary>
        public static string Encrypt ( string encryptStr )
        {
            if (!InitAStoreMarshal())
            {
                return string.Empty;
            }

            byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(encryptStr);
            return Encrypt(inputByteArray);
        }

        public static string Decrypt ( string encryptedStr )
        {
            if (!InitAStoreMarshal())
            {
                return string.Empty;
            }

            // Input must be the Base64 produced by Encrypt(string); malformed Base64, or data that
            // fails to decrypt, raises an exception that is not caught here.
            byte[] inputByteArray = Convert.FromBase64String(encryptedStr);
            return Decrypt(inputByteArray);
        }

        /// <summary>
        /// Forwards the four values to the COM object unchanged; a failure is logged and swallowed,
        /// so the caller gets no signal.
        /// </summary>
        public static void GetDiskSpace ( long diskVolume, int diskCount, long diskInfo, int diskInfoCount )
        {
            if (!InitAStoreMarshal())
            {
                return;
            }

            try
            {
                _plugin.GetDiskSpace(diskVolume, diskCount, diskInfo, diskInfoCount);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while get disk space from COM!", e);
            }
        }

        public static string GetPhrase ( string sessionID, string shopID )
        {
            string phrase = string.Empty;

            if (!InitAStoreMarshal())
            {
                return phrase;
            }            

            try
            {
                byte[] nsxSessionID = System.Text.Encoding.ASCII.GetBytes(sessionID);
                byte[] nsxShopId = System.Text.Encoding.ASCII.GetBytes(shopID);

                byte[] result = new byte[20];

                // Pinning stops the garbage collector from moving the arrays while the COM call
                // reads and writes through the raw addresses, which are passed as 64-bit integers.
                GCHandle pinnedPackageArr = GCHandle.Alloc(nsxSessionID, GCHandleType.Pinned);
                GCHandle pinnedEncSessionArr = GCHandle.Alloc(nsxShopId, GCHandleType.Pinned);
                GCHandle pinnedResultArr = GCHandle.Alloc(result, GCHandleType.Pinned);

                _plugin.GetPhraseEx ( pinnedPackageArr.AddrOfPinnedObject().ToInt64(), nsxSessionID.Length,
                    pinnedEncSessionArr.AddrOfPinnedObject().ToInt64 (), nsxShopId.Length,
                    pinnedResultArr.AddrOfPinnedObject().ToInt64(), result.Length, sessionID, shopID);
                // The COM routine fills the fixed 20-byte buffer, so a successful phrase is always
                // 40 uppercase hex characters; on any exception the empty phrase is returned
                // instead.
                phrase = ByteArrToHexString(result);

                if (pinnedPackageArr.IsAllocated)
                {
                    pinnedPackageArr.Free();
                }    

                if (pinnedEncSessionArr.IsAllocated)
                {
                    pinnedEncSessionArr.Free();
                }    
                
                if (pinnedResultArr.IsAllocated)
                {
                    pinnedResultArr.Free();
                } 
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while get phrase from COM!", e);
            }

            return phrase;
        }

        public static string GetEncryptedString ( string originalText )
        {
            if (!InitAStoreMarshal())
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(originalText))
            {
                return string.Empty;
            }

            try
            {
                UTF8Encoding strEncoding = new UTF8Encoding();
                byte[] plainText = strEncoding.GetBytes(originalText.ToCharArray());
                // The output buffer is the UTF-8 length rounded up to a multiple of BLOCK_SIZE: 5
                // bytes give 16, and 17 give 32.
                byte[] cipherText = new byte [ ( ( ( plainText.Length - 1 ) / BLOCK_SIZE  ) + 1 ) * BLOCK_SIZE ];

                GCHandle pinnedPackageArr = GCHandle.Alloc(plainText, GCHandleType.Pinned);
                GCHandle pinnedEncChunkArr = GCHandle.Alloc(cipherText, GCHandleType.Pinned);

                IntPtr pPlainText = pinnedPackageArr.AddrOfPinnedObject();
                IntPtr pCipherText = pinnedEncChunkArr.AddrOfPinnedObject();

                _plugin.GetBlockSpaceEnc(pPlainText.ToInt64(), plainText.Length, pCipherText.ToInt64(), 0);

                if (pinnedPackageArr.IsAllocated)
                {
                    pinnedPackageArr.Free();
                }	

                if (pinnedEncChunkArr.IsAllocated)
                {
                    pinnedEncChunkArr.Free();
                }

                // The whole rounded buffer is hex-encoded, so the result has twice the buffer
                // length in characters, e.g. 64 for a 32-byte buffer; GetDecryptedString expects
                // this form.
                string encryptedStr = ByteArrToHexString(cipherText);

                return encryptedStr;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while GetEncryptedString", ex);
                return string.Empty;
            }
        }

        public static string GetDecryptedString ( string encryptedText )
        {
            if (!InitAStoreMarshal())
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(encryptedText))
            {
                return string.Empty;
            }

            try
            {
                byte[] encryptedArr = HexStringToByteArr(encryptedText);
                // Same rounding as in GetEncryptedString; a 64-character hex string gives 32
                // bytes, already a multiple of 16, so both buffers have the same size.
                byte[] decryptArr = new byte[ ( ( ( encryptedArr.Length - 1 ) / BLOCK_SIZE  ) + 1 ) * BLOCK_SIZE ];

                GCHandle pinnedPackageArr = GCHandle.Alloc(encryptedArr, GCHandleType.Pinned);
                GCHandle pinnedEncChunkArr = GCHandle.Alloc(decryptArr, GCHandleType.Pinned);

                IntPtr pEncPackage = pinnedPackageArr.AddrOfPinnedObject();
                IntPtr pdecryptArr = pinnedEncChunkArr.AddrOfPinnedObject();

                _plugin.GetBlockSpaceDec(pEncPackage.ToInt64(), encryptedArr.Length, pdecryptArr.ToInt64(), 0);

                if (pinnedPackageArr.IsAllocated)
                {
                    pinnedPackageArr.Free();
                }	

                if (pinnedEncChunkArr.IsAllocated)
                {
                    pinnedEncChunkArr.Free();
                }
    
                UTF8Encoding strEncoding = new UTF8Encoding();
                // Every byte of the rounded buffer is decoded, so bytes the COM routine leaves as
                // zero remain in the string as NUL characters.
                string plainText = strEncoding.GetString(decryptArr);

                return plainText;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while GetDecryptedString", ex);
                return string.Empty;
            }
        }

        public static string GetRawPackageHash ( string packagePath )
        {
            string result = string.Empty;
            // Fixed-size buffer: a file shorter than RAW_PACKAGE_ENCRYPT_SIZE leaves the rest as
            // zeros, and those zeros are part of the hashed data.
            byte[] hashBuff = new byte[RAW_PACKAGE_ENCRYPT_SIZE];

            FileStream fs = null;

            try
            {
                fs = new FileStream(packagePath, FileMode.Open);
                // Convert.ToInt32 throws for files larger than Int32.MaxValue bytes; that, a
                // missing file or a read error all end in the catch below with an empty result.
                int packageSize = Convert.ToInt32(fs.Length);
                if (packageSize >= RAW_PACKAGE_ENCRYPT_SIZE)
                {
                    fs.Read(hashBuff, 0, RAW_PACKAGE_ENCRYPT_SIZE);
                }
                else
                {
                    fs.Read(hashBuff, 0, packageSize);
                }

                SHA1CryptoServiceProvider sha1Hasher = new SHA1CryptoServiceProvider();

                sha1Hasher.Initialize();

                // SHA-1 over all 10240 buffer bytes gives 20 bytes, returned as a 28-character
                // Base64 string.
                result = Convert.ToBase64String(sha1Hasher.ComputeHash(hashBuff));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while hash raw package!!", e);
                result = string.Empty;
            }
            finally
            {
                if (fs != null)
                {
                   fs.Close(); 
                }
            }
            return result;
        }
        
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Creates the shared COM object on the first call and reuses it afterwards; returns false,
        /// after logging, only when construction throws.
        /// </summary>
        private static bool InitAStoreMarshal()
        {
            bool result = false;

            try
            {
                if (_plugin == null)
                {
                    _plugin = new MarshalServiceClass();
                }

                result = true;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while initialize AStoreMarshal COM!", e);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// MD5 yields 16 bytes, a length Triple DES accepts as a key, so a disk key string of any
        /// length maps to a key of valid size.
        /// </summary>
        private static byte[] GetHashedKey(string key)
        {
            byte[] result;
         
            var md5 = new MD5CryptoServiceProvider();
            result = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
            md5.Clear();
           
            return result;
        }

        /// <summary>
        /// Each byte becomes two hex digits, then the whole string is upper-cased: { 0x0A, 0xFF }
        /// gives "0AFF". A null array gives an empty string.
        /// </summary>
        private static string ByteArrToHexString(byte[] bin_data)
        {
            string ret_string = string.Empty;
            if (null != bin_data)
            {
                foreach (byte bi in bin_data)
                {
                    ret_string =ret_string + string.Format("{0:x2}", bi);
                }
            }
            return ret_string.ToUpperInvariant();
        }

        /// <summary>
        /// Inverse of ByteArrToHexString. Spaces are removed first and each pair of characters
        /// becomes one byte. A pair that fails to parse is logged and left as 0. With an odd length
        /// the last character is dropped after a logged exception, e.g. "ABC" gives { 0xAB }. Null
        /// or empty input returns null.
        /// </summary>
        private static byte[] HexStringToByteArr(string msg)
        {
            byte[] ret_arr = null;

            if (!string.IsNullOrEmpty(msg))
            {
                msg = msg.Replace(" ", "");
                ret_arr = new byte[msg.Length / 2];
                for (int i = 0; i < msg.Length; i += 2)
                {
                    try
                    {
                        ret_arr[i / 2] = Convert.ToByte(msg.Substring(i, 2), 16);
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error("[AStoreCryptoUtil] An exception has occurred while convert hex string to byte array!!", e);
                    }
                }                
            }
            return ret_arr;
        }

        /// <summary>
        /// Encryption using the disk key
        /// </summary>
        /// <param name="encryptArr">Plain data</param>
        /// <returns>Encrpyed string</returns>
        private static string Encrypt(byte [] encryptArr)
        {
            if (!InitAStoreMarshal())
            {
                return string.Empty;
            }

            // The key is derived the same way on each call from the cached disk key, so Encrypt
            // and Decrypt match as long as the disk key stays the same.
            byte[] arrayDESKey = GetHashedKey(Key);

            var triple = new TripleDESCryptoServiceProvider();
            triple.Key = arrayDESKey;
            // ECB with PKCS7 padding: the output is the input length rounded up to the next
            // multiple of 8, plus a full block when the input is already aligned, e.g. 5 bytes
            // give 8 and 8 bytes give 16.
            triple.Mode = CipherMode.ECB;
            triple.Padding = PaddingMode.PKCS7; //default   

            ICryptoTransform cTransform = triple.CreateEncryptor();
            byte[] resultArr = cTransform.TransformFinalBlock(encryptArr, 0, encryptArr.Length);
            triple.Clear();
            cTransform.Dispose();
            
            return Convert.ToBase64String(resultArr, 0, resultArr.Length);
        }

        /// <summary>
        /// Decryption using the disk key
        /// </summary>
        /// <param name="encryptedArr">Data to decrypt (encrypted using the disk key)</param>
        /// <returns>Decrypted plain Text</returns>
        private static string Decrypt(byte [] encryptedArr)
        {
            if (!InitAStoreMarshal())
            {
                return string.Empty;
            }

            // Must derive the same key and use the same mode and padding as Encrypt(byte[]);
            // otherwise TransformFinalBlock fails its padding check or returns wrong bytes.
            byte[] arrayDESKey = GetHashedKey(Key);

            var triple = new TripleDESCryptoServiceProvider();
            triple.Key = arrayDESKey;
            triple.Mode = CipherMode.ECB;
            triple.Padding = PaddingMode.PKCS7; //default     
           
            ICryptoTransform cTransform = triple.CreateDecryptor();
            byte[] resultArr = cTransform.TransformFinalBlock(encryptedArr, 0, encryptedArr.Length);
            triple.Clear();
            cTransform.Dispose();
            
            return Encoding.UTF8.GetString(resultArr);
        }	     

        #endregion 
    }
}
