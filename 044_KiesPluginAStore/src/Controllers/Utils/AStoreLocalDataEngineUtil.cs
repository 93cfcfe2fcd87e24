/*
 * Groups file-system helpers for the plugin's local storage with lookups in purchase lists.
 * Downloaded thumbnails are saved next to their base file as the base path plus ".img", and
 * DeleteTemporaryFiles later removes an .img whose base file is gone, so the two must agree on
 * that naming. DeleteTemporaryFiles and DeleteTempPackageFiles scan one directory without
 * recursion and delete through DeleteFile, which clears file attributes first and reports failure
 * as false. CheckLocalDataValidationWithDB compares a file's metadata with a database row field by
 * field, and the Is...Item methods search a PurchaseProductList for flags parsed with
 * AStoreDataParsingUtil.ParseBooleanValue.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    ///  A AStore engine utility class closely related to DB, Request, Download items, and storage
    /// </summary>
    public sealed partial class AStoreLocalDataEngineUtil
    {
        // Get path without its extension
        public static string GetRawPath ( string path )
        {
            // Keeps the directory and file name but drops only the last extension: C:\s\a.app
            // gives C:\s\a, and C:\s\a.tar.gz gives C:\s\a.tar.
            string dirName = Path.GetDirectoryName(path);
            char dirChar = Path.DirectorySeparatorChar;
            string fileName = Path.GetFileNameWithoutExtension(path);

            string dataPath = dirName + dirChar + fileName;

            return dataPath;
        }

        // Get thumbnail image - png array
        public static byte[] GetThumbnailArray(string thumbnailUri)
        {
            var webClient = new System.Net.WebClient();
            byte[] imgArr = null;

            try
            {
                // A WebException, such as a failed request, yields a zero-filled 18225-byte array
                // so a thumbnail file can still be written; any other exception, including an
                // invalid URI string, yields null.
                imgArr = webClient.DownloadData(new Uri(thumbnailUri));
            }
            catch (System.Net.WebException)
            {
                AStoreLogger.Error("[AStoreLocalDataEngineUtil] img URL is invalid! Return white thumbnail image.");
                imgArr = new byte[18225];
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngineUtil] An exception has occurred while get thumbnail byte array data from img URL.", ex);
            }
            return imgArr;
        }

        // Write thumbnail image from data array
        public static void ExtractThumbnailImg(byte[] imgArr, string filePath)
        {
            // An existing .img file is kept, so this call never replaces a thumbnail that is
            // already on disk.
            string imgPath = filePath + ".img";
            //If .img already exists, leave it as it is
            if (!File.Exists(imgPath))
            {
                FileStream imgWriter = null;
                try
                {
                    imgWriter = new FileStream(imgPath, FileMode.Create, FileAccess.Write, FileShare.Delete);
                    // With a null array the .img file is still created, but empty;
                    // DeleteTemporaryFiles deletes zero-length files.
                    if (imgArr != null)
                    {
                        imgWriter.Write(imgArr, 0, imgArr.Length);
                    }
                }
                catch (Exception e)
                {
                    AStoreLogger.Error(String.Format("[AStoreLocalDataEngineUtil] An exception has occurred while extract thumbnail image from local .img file : {0}!", imgPath), e);
                }
                finally
                {
                    if (imgWriter != null)
                    {
                        imgWriter.Close();
                    }
                }
            }
        }

        // Delete file
        public static bool DeleteFile(string path)
        {
            try
            {
                // Attributes are reset first because File.Delete fails on a read-only file; any
                // failure is logged and returned as false instead of thrown.
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
            catch ( Exception ex)
            {
                AStoreLogger.Error(String.Format("[AStoreLocalDeviceEngineUtil] Failed to Delete hacked package file! {0}", ex.Message));
                return false;
            }
            return true;
        }

        public static string GetLocalDbName()
        {
            // Adding a number to a string concatenates, giving the prefix followed by "14";
            // DeleteTemporaryFiles uses this name to spare the database file.
            string retVal = "QuavilorAppsLocalDB" + 14;
            return retVal;
        }

        public static bool CheckLocalDataValidationWithDB(AStoreAppFileInfo fileInfo, DataRow row)
        {
            // Each field is compared as text with its column: installComplete goes through
            // Convert.ToBoolean so it compares as "True" or "False", ShopID is checked against
            // Order_ID, and only the first supported model is checked. One differing field logs
            // the title and returns false.
            if (   fileInfo.ageLimit.ToString() == row["Age_Limit"].ToString()
                && fileInfo.AppID               == row["App_ID"].ToString()
                && fileInfo.AppVersion          == row["App_Version"].ToString()
                && fileInfo.category            == row["Category"].ToString() 
                && (Convert.ToBoolean(fileInfo.installComplete).ToString() == row["Install_Complete"].ToString() )
                && fileInfo.installDate         == row["Install_Date"].ToString()
                && fileInfo.installDevIMEI      == row["IMEI"].ToString()
                && fileInfo.LocalDataVer.ToString()      == row["Local_Data_Version"].ToString()   
                && fileInfo.PlatformVer         == row["Platform_Version"].ToString()
                && fileInfo.productID           == row["Product_ID"].ToString()
                && fileInfo.sellerID            == row["Seller_ID"].ToString()
                && fileInfo.ShopID              == row["Order_ID"].ToString()
                && fileInfo.supportedModels[0].ToString() == row["Supported_Device"].ToString()
                && fileInfo.title               == row["Title"].ToString()
                && fileInfo.EMailID             == row["User_ID"].ToString()
                && fileInfo.version             == row["Version"].ToString()
                )
            {
                return true;
            }
            else
            {
                AStoreLogger.Error(String.Format("[AStoreLocalDataEngineUtil] Local data info of {0} does not match with DB data info!", fileInfo.title));
                return false;
            }
        }
        /// <summary>
        /// 기존에 존재하는 임시 파일 정보 삭제:
        /// Delete temporary files
        /// * Could be occured temporary file garbage issue if the app was forced quit in any work and process
        /// </summary>
        /// <param name="localStoragePath"></param>
        public static void DeleteTemporaryFiles ( string localStoragePath )
        {
            string extension = string.Empty;
            string fileName = string.Empty;

            try
            {
                // The try wraps the whole loop, so one exception stops the scan and leaves the
                // remaining files as they are.
                foreach (string filePath in Directory.GetFiles(localStoragePath))
                {
                    FileInfo patchFileInfo = new FileInfo(filePath);
                    extension = Path.GetExtension(filePath);
                    fileName = Path.GetFileName(filePath);

                    // Files with this marker are skipped while they are less than 31 days old by
                    // creation time; older ones fall through to the extension rules below.
                    if (fileName.Contains("_@_!_+_"))
                    {
                        TimeSpan ts = DateTime.UtcNow - patchFileInfo.CreationTimeUtc;
                        if (ts.Days < 31)
                        { // keep such files for about 30 days
                            continue;
                        }
                    }
                    if (extension == ".app")
                    {
                        // .app files under 100 bytes are deleted; larger .app files are kept.
                        if (patchFileInfo.Length < 100)
                        {
                            // Always remove : File size is too small : 100 bytes
                            if (DeleteFile(filePath))
                            {
                                AStoreLogger.Information(String.Format("[AStoreLocalDataEngineUtil] {0} file was removed - too small size file.", Path.GetFileName(filePath)));
                            }           
                        }                        
                    }
                    else if (extension == ".app" && extension == ".img" || patchFileInfo.Length == 0)
                    {
                        // A zero-length .db3 whose path contains the local database name is
                        // spared; other zero-length files that reach here are deleted.
                        if ( extension == ".db3" && filePath.ToLowerInvariant().Contains ( GetLocalDbName().ToLowerInvariant() + ".db3" ) )
                        {
                            // Do nothing to keep database files
                        }
                        else
                        {
                            DeleteFile(filePath);
                        }                             
                    }
                    else if (extension == ".img" && !File.Exists(filePath.Substring(0, filePath.Length - 4)))
                    {
                        //<- remove standalone .img only without its base file
                        DeleteFile(filePath);
                    }                                                                                
                }
            }            
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngineUtil] An exception has occurred while delete temporary files.", e);
            }        
        }

        /// <summary>
        /// To clear temporary package files
        /// </summary>
        /// <param name="localStoragePath"></param>
        public static void DeleteTempPackageFiles ( string localStoragePath )
        {
            // Directory.GetFiles sits outside the per-file try, so a missing directory throws to
            // the caller, while a failure on one file is logged and the loop goes on.
            foreach (var file in Directory.GetFiles(localStoragePath))
            {
                try
                {
                    // Lower-casing makes the match case-insensitive, so "A.APK" is deleted too;
                    // every file in the folder with a listed extension is removed.
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    if ((extension == ".oap")
                        || (extension == ".wgt")
                        || (extension == ".dcf")
                        || (extension == ".cab")
                        || (extension == ".deb")
                        || (extension == ".apk")
                        || (extension == ".jar")
                        || (extension == ".xml")
                        || (extension == ".png")                        
                        )
                    {
                        if (!DeleteFile(file))
                        {
                            AStoreLogger.Error(String.Format("[AStoreLocalDataEngineUtil] Failed to remove temporary package file - {0}", file));
                        }
                    }
                }
                catch (Exception e)
                {
                    AStoreLogger.Error(String.Format("[AStoreLocalDataEngineUtil] An exception has occurred while delete temporary package file : {0}", file), e); 
                }
            }
        }

        public static bool IsUpdatedItem ( string productId, string orderId, string devicePlatformVer, PurchaseProductList productList )
        {
            if ( productList == null )
            {
                return false;
            }

            foreach ( PurchaseProduct product in productList.PurchaseProducts)
            {
                // bool.TryParse accepts only "true" or "false" in any letter case; values such as
                // "Y" or "1" parse as false, so such items never match.
                bool isUpdateYN = AStoreDataParsingUtil.ParseBooleanValue ( product.UpdateYN );
                // Product and order must both match, so the same product bought under another
                // order is not reported; the first match returns true.
                if ( isUpdateYN && product.ProductID == productId && product.OrderID == orderId )
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsTnpItem ( string productId, PurchaseProductList productList )
        {
            if ( productList == null)
            {
                return false;
            }

            foreach ( PurchaseProduct product in productList.PurchaseProducts )
            {
                bool isTnpYN = AStoreDataParsingUtil.ParseBooleanValue ( product.TnbYn );
                // Unlike IsUpdatedItem, only the product ID is matched; the first product with the
                // flag set returns true.
                if ( isTnpYN && product.ProductID == productId )
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsRentItem ( string productId, PurchaseProductList productList )
        {
            if (productList == null)
            {
                return false;
            }

            foreach (PurchaseProduct product in productList.PurchaseProducts)
            {
                // Same search as IsTnpItem, on the rental flag instead.
                bool isRentYN = AStoreDataParsingUtil.ParseBooleanValue ( product.RentalYn );
                if (isRentYN && product.ProductID == productId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
