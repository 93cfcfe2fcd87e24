namespace Kies.Plugin.AStore.Controllers.Utils
{
    using Kies.Plugin.AStore;
    using Kies.Plugin.AStore.Models;
    using System;
    using System.Data;
    using System.IO;
    using System.Net;

    /// <summary>
    /// Static helpers for the local app store data: file paths, thumbnails, cleaning up temporary
    /// files and checking stored records against the database.
    /// </summary>
    public sealed class AStoreLocalDataEngineUtil
    {
        public static string GetRawPath(string path)
        {
            // Drops only the extension and keeps the directory, e.g. "C:\store\x.app" becomes
            // "C:\store\x".
            string str = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(path);
            return str;
        }

        /// <summary>
        /// Returns null on any error other than a WebException, so callers must handle a null
        /// thumbnail.
        /// </summary>
        public static byte[] GetThumbnailArray(string thumbnailUri)
        {
            WebClient client = new WebClient();
            byte[] buffer = null;
            try
            {
                buffer = client.DownloadData(new Uri(thumbnailUri));
            }
            catch (WebException)
            {
                AStoreLogger.Error("[AStoreLocalDataEngineUtil] img URL is invalid! Return white thumbnail image.");
                // A failed download still returns a non-null, zero-filled buffer of this fixed
                // size rather than null.
                buffer = new byte[0x4731];
            }
            catch (Exception exception2)
            {
                AStoreLogger.Error("[AStoreLocalDataEngineUtil] An exception has occurred while get thumbnail byte array data from img URL.", exception2);
            }
            return buffer;
        }

        public static void ExtractThumbnailImg(byte[] imgArr, string filePath)
        {
            string path = filePath + ".img";
            // An existing .img file is never overwritten; the first extracted thumbnail is kept.
            if (!File.Exists(path))
            {
                FileStream stream = null;
                try
                {
                    // FileShare.Delete lets the cleanup code delete this file while it is still
                    // open.
                    stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Delete);
                    // A null array still leaves an empty .img file behind, which the temporary
                    // file cleanup later removes as zero-length.
                    if (imgArr != null)
                    {
                        stream.Write(imgArr, 0, imgArr.Length);
                    }
                }
                catch (Exception exception1)
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngineUtil] An exception has occurred while extract thumbnail image from local .img file : {0}!", path), exception1);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reports failure as false instead of throwing, so cleanup loops can continue past locked
        /// files.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static string GetLocalDbName()
        {
            // The name is "QuavilorAppsLocalDB14"; the cleanup code builds the database file name
            // from it.
            return ("QuavilorAppsLocalDB" + 14);
        }

        /// <summary>
        /// Every stored field must equal its column text exactly. Any single mismatch logs the
        /// title and returns false.
        /// </summary>
        public static bool CheckLocalDataValidationWithDB(AStoreAppFileInfo fileInfo, DataRow row)
        {
            if (fileInfo.ageLimit.ToString() == row["Age_Limit"].ToString() && fileInfo.AppID == row["App_ID"].ToString() && (fileInfo.AppVersion == row["App_Version"].ToString() && fileInfo.category == row["Category"].ToString()))
            {
                // The integer flag is compared as "True" or "False", so the Install_Complete
                // column has to hold that same text.
                if (Convert.ToBoolean(fileInfo.installComplete).ToString() == row["Install_Complete"].ToString() && fileInfo.installDate == row["Install_Date"].ToString() && fileInfo.installDevIMEI == row["IMEI"].ToString())
                {
                    // Only the first supported model is compared, and an empty list throws here
                    // because nothing in this method catches it.
                    if (fileInfo.LocalDataVer.ToString() == row["Local_Data_Version"].ToString() && fileInfo.PlatformVer == row["Platform_Version"].ToString() && (fileInfo.productID == row["Product_ID"].ToString() && fileInfo.sellerID == row["Seller_ID"].ToString()) && (fileInfo.ShopID == row["Order_ID"].ToString() && fileInfo.supportedModels[0].ToString() == row["Supported_Device"].ToString()) && (fileInfo.title == row["Title"].ToString() && fileInfo.EMailID == row["User_ID"].ToString() && fileInfo.version == row["Version"].ToString()))
                    {
                        return true;
                    }
                }
            }
            AStoreLogger.Error(string.Format("[AStoreLocalDataEngineUtil] Local data info of {0} does not match with DB data info!", fileInfo.title));
            return false;
        }

        /// <summary>
        /// One pass over the top level of the folder. Each file gets the first rule that matches
        /// it, and one exception ends the whole pass.
        /// </summary>
        public static void DeleteTemporaryFiles(string localStoragePath)
        {
            string path = string.Empty;
            string fileName = string.Empty;
            try
            {
                FileInfo info;
                foreach (string str3 in Directory.GetFiles(localStoragePath))
                {
                    info = new FileInfo(str3);
                    path = Path.GetExtension(str3);
                    fileName = Path.GetFileName(str3);
                    // Files with this marker in their name are kept until they are 31 whole days
                    // old (0x1f).
                    if (fileName.Contains("_@_!_+_") && ((DateTime.UtcNow - info.CreationTimeUtc).Days < 0x1f))
                    {
                        continue;
                    }
                    // A .app package smaller than 100 bytes is treated as a broken download.
                    if (path == ".app" && (info.Length < 100L))
                    {
                        if (DeleteFile(str3))
                        {
                            AStoreLogger.Information(string.Format("[AStoreLocalDataEngineUtil] {0} file was removed - too small size file.", Path.GetFileName(str3)));
                        }
                        continue;
                    }
                    if ((path == ".app" && path == ".img") || (info.Length == 0L))
                    {
                        // Zero-length files are deleted, except the local database file named by
                        // GetLocalDbName.
                        if (!(path == ".db3") || !str3.ToLower().Contains(GetLocalDbName().ToLower() + ".db3"))
                        {
                            DeleteFile(str3);
                        }
                        continue;
                    }
                    // Removes a thumbnail whose package is gone. Cutting the last 4 characters
                    // turns "x.app.img" into "x.app".
                    if ((path == ".img") && !File.Exists(str3.Substring(0, str3.Length - 4)))
                    {
                        DeleteFile(str3);
                    }
                }
            }
            catch (Exception exception1)
            {
                AStoreLogger.Error("[AStoreLocalDataEngineUtil] An exception has occurred while delete temporary files.", exception1);
            }
        }

        /// <summary>
        /// Each file gets its own try block, so one failure does not stop the rest from being
        /// deleted. Extensions are compared in lower case.
        /// </summary>
        public static void DeleteTempPackageFiles(string localStoragePath)
        {
            foreach (string str in Directory.GetFiles(localStoragePath))
            {
                try
                {
                    string strB = Path.GetExtension(str).ToLower();
                    if (((strB == ".oap") || (strB == ".wgt")) || ((((strB == ".cab") || (strB == ".deb")) || ((strB == ".apk") || (strB == ".jar"))) || ((strB == ".sis") || (strB == ".xml"))) || (strB == ".png"))
                    {
                        if (!DeleteFile(str))
                        {
                            AStoreLogger.Error(string.Format("[AStoreLocalDataEngineUtil] Failed to remove temporary package file - {0}", str));
                        }
                    }
                }
                catch (Exception exception1)
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngineUtil] An exception has occurred while delete temporary package file : {0}", str), exception1);
                }
            }
        }

        /// <summary>
        /// Matches only when UpdateYN parses as true and both the product and order IDs are equal.
        /// A null list means no update.
        /// </summary>
        public static bool IsUpdatedItem(string productId, string orderId, PurchaseProductList productList)
        {
            if (productList != null)
            {
                foreach (PurchaseProduct product in productList.PurchaseProducts)
                {
                    bool flag = false;
                    bool.TryParse(product.UpdateYN, out flag);
                    if (flag && ((product.ProductID == productId) && (product.OrderID == orderId)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
