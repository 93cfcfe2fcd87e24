/*
 * Converts app records between DownloadStatusItem and three other shapes: store Product or
 * PurchaseProduct objects, AStoreAppFileInfo records, and DataRow rows of a local table.
 * Product2DownloadStatusItem catches nothing, while the other three methods wrap all their work in
 * a try block, log any exception and return null, so their callers must test for null.
 * AppFileInfo2DownloadStatusItem and DownluadStatusItem2AppFileInfo mirror each other: the
 * application type travels as the enum name, the order ID as ShopID and the device as the first
 * supportedModels entry. Each DownloadStatusItem built here has SetUniqueKey called after its
 * fields are filled.
 */
namespace Kies.Plugin.AStore.Controllers.Utils
{
    using Kies.Plugin.AStore.Models;
    using System;
    using System.Data;
    using System.IO;

    public sealed class AStoreModelConvUtil
    {
        /// <summary>
        /// Builds a Ready item from a catalog or purchase product and stamps the current time as
        /// the download date; nothing is caught, so any exception reaches the caller.
        /// </summary>
        public static DownloadStatusItem Product2DownloadStatusItem(Product product)
        {
            DownloadStatusItem item = new DownloadStatusItem();
            item.ProductId = product.ProductID;
            item.ProductName = product.ProductName;
            item.CategoryName = product.CategoryName;
            // Falls back to the big image only when the small one is exactly empty; a null small
            // image stays null.
            item.ContentImgSmall = (product.ContentImgSmall == string.Empty) ? product.ContentImgBig : product.ContentImgSmall;
            item.SellerName = product.SellerName;
            item.Version = product.ProductVersion;
            // The pattern gives 14 digits, year down to second, in local time.
            item.DownloadDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            item.SellingPrice = product.SellingPrice;
            item.FileSize = product.FileSize;
            // Cuts from the first "MB" to the end, e.g. "12.5MB" becomes "12.5" and "3MB (approx)"
            // becomes "3".
            if (item.FileSize.Contains("MB"))
            {
                item.FileSize = item.FileSize.Remove(item.FileSize.IndexOf("MB"));
            }
            item.AvailableDevice = product.AvailableDevice;
            bool freeYn = false;
            // Same parsing rule as the update flag: only text bool.TryParse accepts counts as
            // free.
            bool.TryParse(product.FreeYN, out freeYn);
            item.FreeYn = freeYn;
            // Codes 1 and 6 both give Native_App, codes 2 and 7 both give Native_Widget, and any
            // other code, null included, falls to Native_App.
            switch (product.ContentType)
            {
                case "1":
                    item.ApplType = AStoreApplType.Native_App;
                    break;

                case "2":
                    item.ApplType = AStoreApplType.Native_Widget;
                    break;

                case "3":
                    item.ApplType = AStoreApplType.Java_App;
                    break;

                case "4":
                    item.ApplType = AStoreApplType.Agent_App;
                    break;

                case "5":
                    item.ApplType = AStoreApplType.Theme_App;
                    break;

                case "6":
                    item.ApplType = AStoreApplType.Native_App;
                    break;

                case "7":
                    item.ApplType = AStoreApplType.Native_Widget;
                    break;

                default:
                    item.ApplType = AStoreApplType.Native_App;
                    break;
            }
            // Only purchases carry an order ID, IMEI and update flag; for a plain Product these
            // keep the values a new DownloadStatusItem starts with.
            if (product is PurchaseProduct)
            {
                item.OrderID = (product as PurchaseProduct).OrderID;
                item.Imei = (product as PurchaseProduct).Imei;
                bool updateYn = false;
                bool.TryParse((product as PurchaseProduct).UpdateYN, out updateYn);
                item.UpdateYn = updateYn;
            }
            // Called once every field above is assigned, before the status is set to Ready.
            item.SetUniqueKey();
            item.Status = SideLoadingStatus.Ready;
            return item;
        }

        /// <summary>
        /// Builds an item from a stored app file record; any exception, including one from a null
        /// record, is logged and makes the result null.
        /// </summary>
        public static DownloadStatusItem AppFileInfo2DownloadStatusItem(AStoreAppFileInfo info)
        {
            DownloadStatusItem item = new DownloadStatusItem();
            try
            {
                item.AppPath = info.FilePath;
                item.CategoryName = info.category;
                item.UpdateYn = false;
                item.DownloadDate = info.downloadDate;
                item.ContentImgSmall = info.reserveString1;
                item.FileSize = info.FileSize.ToString();
                item.RealAppSize = info.RealAppSize;
                item.ProductId = info.productID;
                item.AppId = info.AppID;
                item.ProductName = info.title;
                item.SellerName = info.sellerID;
                item.SellingPrice = info.sellingPrice;
                // The thumbnail path is the app file path plus ".img", and it replaces the value
                // taken from reserveString1 above.
                item.ContentImgSmall = info.FilePath + ".img";
                // When that image file is missing, the embedded Thumbnail data and the app path
                // are passed to ExtractThumbnailImg.
                if (!File.Exists(item.ContentImgSmall))
                {
                    AStoreLocalDataEngineUtil.ExtractThumbnailImg(info.Thumbnail, info.FilePath);
                }
                // Only installComplete equal to 1 means installed; 0 or any other value gives
                // Ready.
                item.Status = (info.installComplete == 1) ? SideLoadingStatus.InstallCompleted : SideLoadingStatus.Ready;
                // Matches the enum names that DownluadStatusItem2AppFileInfo writes; an unknown or
                // null name gives Native_App.
                if (info.targetPlatform == AStoreApplType.Native_Widget.ToString())
                {
                    item.ApplType = AStoreApplType.Native_Widget;
                }
                else if (info.targetPlatform == AStoreApplType.Java_App.ToString())
                {
                    item.ApplType = AStoreApplType.Java_App;
                }
                else if (info.targetPlatform == AStoreApplType.Agent_App.ToString())
                {
                    item.ApplType = AStoreApplType.Agent_App;
                }
                else if (info.targetPlatform == AStoreApplType.Theme_App.ToString())
                {
                    item.ApplType = AStoreApplType.Theme_App;
                }
                else
                {
                    item.ApplType = AStoreApplType.Native_App;
                }
                item.Version = info.version;
                item.AppVersion = info.AppVersion;
                item.EMailID = info.EMailID;
                item.InstallDate = (info.installDate == null) ? string.Empty : info.installDate;
                // Takes the first supported model; an empty list throws, and the outer handler
                // turns that into a null result.
                item.AvailableDevice = info.supportedModels[0] as string;
                item.Imei = info.installDevIMEI;
                // An empty ShopID means the order ID has to be taken from installURL; a null
                // ShopID throws and yields null.
                if (info.ShopID.Equals(string.Empty))
                {
                    try
                    {
                        // Takes the 19 characters after the last '=', e.g.
                        // "...?oid=1234567890123456789" gives "1234567890123456789"; with no '=',
                        // LastIndexOf returns -1, so reading starts at index 0.
                        item.OrderID = info.installURL.Substring((info.installURL.LastIndexOf('=') + 1), 19);
                    }
                    catch (ArgumentOutOfRangeException exception1)
                    {
                        AStoreLogger.Warning(string.Format("[AStoreLocalDataEngine] {0}, The installURL have incorrect value. (installURL : {1})\n{2}", exception1.Message, info.installURL, exception1.StackTrace));
                        item.OrderID = "0000000000000000000";
                    }
                }
                else
                {
                    item.OrderID = info.ShopID;
                }
                item.IsHashed = info.IsHashed;
                item.IsHacked = info.IsHacked;
                item.LocalDataVer = info.LocalDataVer;
                item.PlatformVer = info.PlatformVer;
                item.SetUniqueKey();
            }
            catch (Exception exception2)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while convert AStoreAppInfo to DownloadStatusItem!", exception2);
                item = null;
            }
            return item;
        }

        /// <summary>
        /// Builds a stored app file record from an item, the reverse of
        /// AppFileInfo2DownloadStatusItem; any exception is logged and gives null.
        /// </summary>
        public static AStoreAppFileInfo DownluadStatusItem2AppFileInfo(DownloadStatusItem item)
        {
            AStoreAppFileInfo info = new AStoreAppFileInfo();
            try
            {
                info.productID = item.ProductId;
                info.AppID = item.AppId;
                info.downloadDate = item.DownloadDate;
                info.title = item.ProductName;
                // The file name is the download date and the product ID joined with no separator,
                // e.g. "X" and "123" give "X123".
                info.FileName = info.downloadDate + info.productID;
                info.category = item.CategoryName;
                info.sellerID = item.SellerName;
                info.sellingPrice = item.SellingPrice;
                info.version = item.Version;
                info.AppVersion = item.AppVersion;
                // A one-entry list, so the reverse conversion's read of index 0 finds this device.
                info.supportedModels = new System.Collections.ArrayList(1);
                info.supportedModels.Add(item.AvailableDevice);
                info.reserveString1 = item.ContentImgSmall;
                // The order ID is kept in ShopID, and installURL is left empty below, so
                // converting back reads it from ShopID instead of parsing a URL.
                info.ShopID = item.OrderID;
                info.targetPlatform = item.ApplType.ToString();
                // Thumbnail bytes are loaded through GetThumbnailArray from the small-image path
                // just copied into reserveString1.
                info.Thumbnail = AStoreLocalDataEngineUtil.GetThumbnailArray(info.reserveString1);
                string clippedIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);
                // The clipped IMEI is used only for this test, while the unclipped one is stored;
                // an empty or fifteen-zero result marks the app as not installed, with zero-filled
                // date and IMEI.
                if (clippedIMEI.Equals(string.Empty) || clippedIMEI.Equals("000000000000000"))
                {
                    info.installDate = "00000000000000";
                    info.installDevIMEI = "000000000000000";
                    info.installComplete = 0;
                }
                else
                {
                    // Six zeros are appended, so an eight-digit day value reaches the fourteen
                    // digits of the yyyyMMddHHmmss form used for download dates.
                    info.installDate = item.InstallDate + "000000";
                    info.installDevIMEI = item.Imei;
                    info.installComplete = 1;
                }
                info.installURL = string.Empty;
                info.FilePath = item.AppPath;
                info.EMailID = item.EMailID;
                // Fields with no counterpart on the item get fixed zero or empty values; of the
                // size data, only RealAppSize is carried over.
                info.LCID = 0;
                info.rate = 0;
                info.ageLimit = 0;
                info.FileSize = 0L;
                info.normalPrice = string.Empty;
                info.releaseDate = "00000000000000";
                info.RealAppSize = item.RealAppSize;
                info.PlatformVer = item.PlatformVer;
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get AStoreAppFileInfo from DownloadStatusItem.", exception);
                info = null;
            }
            return info;
        }

        /// <summary>
        /// Reads one row of the local app table by column name; a missing column, or a value
        /// Convert cannot turn into bool or int, throws, and the result is null.
        /// </summary>
        public static DownloadStatusItem DataRow2DownloadStatusItem(DataRow row)
        {
            DownloadStatusItem item = new DownloadStatusItem();
            try
            {
                item.AppPath = row["App_File_Path"].ToString();
                item.CategoryName = row["Category"].ToString();
                item.UpdateYn = false;
                item.DownloadDate = row["Download_Date"].ToString();
                item.ContentImgSmall = string.Empty;
                item.FileSize = row["App_File_Size"].ToString();
                item.RealAppSize = row["Real_App_Size"].ToString();
                item.ProductId = row["Product_ID"].ToString();
                item.AppId = row["App_ID"].ToString();
                item.ProductName = row["Title"].ToString();
                item.SellerName = row["Seller_ID"].ToString();
                item.SellingPrice = row["Selling_Price"].ToString();
                // The thumbnail path is derived from the file path, as in
                // AppFileInfo2DownloadStatusItem, and replaces the empty value set earlier.
                item.ContentImgSmall = row["App_File_Path"].ToString() + ".img";
                // Install_Complete must convert to bool: true gives InstallCompleted and false
                // gives Ready.
                item.Status = Convert.ToBoolean(row["Install_Complete"]) ? SideLoadingStatus.InstallCompleted : SideLoadingStatus.Ready;
                // Compared against enum names as the reverse conversion stores them; unknown text,
                // or DBNull read as an empty string, gives Native_App.
                if (row["Application_Type"].ToString() == AStoreApplType.Native_Widget.ToString())
                {
                    item.ApplType = AStoreApplType.Native_Widget;
                }
                else if (row["Application_Type"].ToString() == AStoreApplType.Java_App.ToString())
                {
                    item.ApplType = AStoreApplType.Java_App;
                }
                else if (row["Application_Type"].ToString() == AStoreApplType.Agent_App.ToString())
                {
                    item.ApplType = AStoreApplType.Agent_App;
                }
                else if (row["Application_Type"].ToString() == AStoreApplType.Theme_App.ToString())
                {
                    item.ApplType = AStoreApplType.Theme_App;
                }
                else
                {
                    item.ApplType = AStoreApplType.Native_App;
                }
                item.Version = row["Version"].ToString();
                item.AppVersion = row["App_Version"].ToString();
                item.EMailID = row["User_ID"].ToString();
                item.InstallDate = row["Install_Date"].ToString();
                item.AvailableDevice = row["Supported_Device"].ToString();
                item.Imei = row["IMEI"].ToString();
                item.OrderID = row["Order_ID"].ToString();
                item.IsHashed = Convert.ToBoolean(row["Is_Hashed_App"]);
                item.IsHacked = Convert.ToBoolean(row["Is_Hacked_App"]);
                // Local_Data_Version must convert to int, so a DBNull or non-numeric text ends in
                // the catch and a null result.
                item.LocalDataVer = Convert.ToInt32(row["Local_Data_Version"]);
                item.PlatformVer = Convert.ToString(row["Platform_Version"]);
                item.SetUniqueKey();
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while convert DataRow to DownloadStatusItem!", exception);
                item = null;
            }
            return item;
        }
    }
}
