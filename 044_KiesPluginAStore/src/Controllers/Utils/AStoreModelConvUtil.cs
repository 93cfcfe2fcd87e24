/*
 * Converts app records into DownloadStatusItem objects and back. A catalogue Product, a stored
 * AStoreAppFileInfo or a DataRow can each become a DownloadStatusItem, and a DownloadStatusItem
 * can become an AStoreAppFileInfo again. The reverse conversion writes ApplType as its enum name
 * and the device id as a one-element list, which is the form the file-info reader looks for. Every
 * path into DownloadStatusItem works out Platform from AvailableDevice with the same
 * case-insensitive match and calls SetUniqueKey once the fields are filled. The file-info and
 * DataRow conversions log any exception and return null, so callers must check for null; the
 * Product conversion has no catch and lets exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers.Utils
{
	/// <summary>
	/// Holds only static conversion methods and no state, so the methods can be called in any
	/// order.
	/// </summary>
	public sealed class AStoreModelConvUtil
	{
		/// <summary>
		/// Builds a fresh item ready for download: the date is stamped with the local time, Status
		/// is Ready, and only a PurchaseProduct adds order, IMEI and update data.
		/// </summary>
		public static DownloadStatusItem Product2DownloadStatusItem(Product product)
		{
			DownloadStatusItem downloadStatusItem = new DownloadStatusItem();
			downloadStatusItem.ProductId = product.ProductID;
			downloadStatusItem.ProductName = product.ProductName;
			downloadStatusItem.CategoryName = product.CategoryName;
			// Only an exact empty string falls back to the big image, so a null small image is
			// copied as null; TempContentImage below keeps the original small value either way.
			downloadStatusItem.ContentImgSmall = ((product.ContentImgSmall == string.Empty) ? product.ContentImgBig : product.ContentImgSmall);
			downloadStatusItem.SellerName = product.SellerName;
			downloadStatusItem.Version = product.ProductVersion;
			// Uses the same 14-digit yyyyMMddHHmmss layout that the file-info conversion joins
			// onto the product id to build FileName.
			downloadStatusItem.DownloadDate = DateTime.Now.ToString("yyyyMMddHHmmss");
			downloadStatusItem.SellingPrice = product.SellingPrice;
			downloadStatusItem.FileSize = product.FileSize;
			// Cuts "MB" and everything after it, so "12.5MB" becomes "12.5" and "12.5 MB" becomes
			// "12.5 " with its trailing space kept; sizes in any other unit pass through
			// unchanged.
			if (downloadStatusItem.FileSize.Contains("MB"))
			{
				downloadStatusItem.FileSize = downloadStatusItem.FileSize.Remove(downloadStatusItem.FileSize.IndexOf("MB"));
			}
			downloadStatusItem.AvailableDevice = product.AvailableDevice;
			// Maps the numeric content type code to ApplType. Codes "1" and "6" both give
			// Native_App, "2" and "7" both give Native_Widget, and any unlisted code, null
			// included, falls back to Native_App.
			switch (product.ContentType)
			{
			case "1":
				downloadStatusItem.ApplType = AStoreApplType.Native_App;
				break;
			case "2":
				downloadStatusItem.ApplType = AStoreApplType.Native_Widget;
				break;
			case "3":
				downloadStatusItem.ApplType = AStoreApplType.Java_App;
				break;
			case "4":
				downloadStatusItem.ApplType = AStoreApplType.Agent_App;
				break;
			case "5":
				downloadStatusItem.ApplType = AStoreApplType.Theme_App;
				break;
			case "6":
				downloadStatusItem.ApplType = AStoreApplType.Native_App;
				break;
			case "7":
				downloadStatusItem.ApplType = AStoreApplType.Native_Widget;
				break;
			case "8":
				downloadStatusItem.ApplType = AStoreApplType.Web_App;
				break;
			case "9":
				downloadStatusItem.ApplType = AStoreApplType.Flash_App;
				break;
			case "10":
				downloadStatusItem.ApplType = AStoreApplType.Content_App;
				break;
			case "11":
				downloadStatusItem.ApplType = AStoreApplType.AdobeAir_App;
				break;
			default:
				downloadStatusItem.ApplType = AStoreApplType.Native_App;
				break;
			}
			// Only purchase records have these fields, so a plain Product leaves OrderID, Imei,
			// UpdateYn and ButtonStatus at their defaults.
			PurchaseProduct purchaseProduct = product as PurchaseProduct;
			if (purchaseProduct != null)
			{
				downloadStatusItem.OrderID = purchaseProduct.OrderID;
				downloadStatusItem.Imei = purchaseProduct.Imei;
				downloadStatusItem.UpdateYn = AStoreDataParsingUtil.ParseBooleanValue(purchaseProduct.UpdateYN);
				// ButtonStatus is changed only when an update is flagged; otherwise it keeps the
				// item's default.
				if (downloadStatusItem.UpdateYn)
				{
					downloadStatusItem.ButtonStatus = AStoreItemButtonStatus.UPDATE;
				}
			}
			downloadStatusItem.FreeYn = AStoreDataParsingUtil.ParseBooleanValue(product.FreeYN);
			downloadStatusItem.TnbYn = AStoreDataParsingUtil.ParseBooleanValue(product.TnbYn);
			downloadStatusItem.RentalYn = AStoreDataParsingUtil.ParseBooleanValue(product.RentalYn);
			downloadStatusItem.RecommendReasonType = product.RecommendReasonType;
			downloadStatusItem.ValidDate = product.ValidDate;
			downloadStatusItem.ValidDateStart = product.ValidDateStart;
			downloadStatusItem.ValidDateEnd = product.ValidDateEnd;
			downloadStatusItem.ValidDateCurrent = product.ValidDateCurrent;
			downloadStatusItem.IsValidDateExpired = product.IsValidDateExpired;
			downloadStatusItem.TermPriceList = product.TermPriceList;
			downloadStatusItem.BizType = product.BizType;
			// Compares the platform name without regard to case, so "android" and "ANDROID" both
			// give Android; any other name gives Unknown.
			string devicePlatformFromDeviceGroupIdList = AStoreUtil.GetDevicePlatformFromDeviceGroupIdList(downloadStatusItem.AvailableDevice);
			if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
			{
				downloadStatusItem.Platform = AStorePlatformType.Windows_Mobile;
			}
			else if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "Android".ToLowerInvariant())
			{
				downloadStatusItem.Platform = AStorePlatformType.Android;
			}
			else if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "BADA".ToLowerInvariant())
			{
				downloadStatusItem.Platform = AStorePlatformType.Bada;
			}
			else
			{
				downloadStatusItem.Platform = AStorePlatformType.Unknown;
			}
			downloadStatusItem.IsBulkDownload = product.IsBulkDownload;
			downloadStatusItem.RestrictedAge = product.RestrictedAge;
			downloadStatusItem.TempContentImage = product.ContentImgSmall;
			// Runs after every field is assigned, so any later change to the fields it reads must
			// come before this call.
			downloadStatusItem.SetUniqueKey();
			downloadStatusItem.Status = SideLoadingStatus.Ready;
			return downloadStatusItem;
		}

		/// <summary>
		/// Rebuilds an item from a stored file record. Any exception inside the try, such as an
		/// empty supportedModels list or a null ShopID, is logged and makes the method return null.
		/// </summary>
		public static DownloadStatusItem AppFileInfo2DownloadStatusItem(AStoreAppFileInfo info)
		{
			DownloadStatusItem downloadStatusItem = new DownloadStatusItem();
			try
			{
				downloadStatusItem.AppPath = info.FilePath;
				downloadStatusItem.CategoryName = info.category;
				downloadStatusItem.UpdateYn = false;
				downloadStatusItem.DownloadDate = info.downloadDate;
				// This value is replaced a few lines below by the path-based image name, so
				// reserveString1 does not end up in the result.
				downloadStatusItem.ContentImgSmall = info.reserveString1;
				downloadStatusItem.FileSize = info.FileSize.ToString();
				downloadStatusItem.RealAppSize = info.RealAppSize;
				downloadStatusItem.ProductId = info.productID;
				downloadStatusItem.AppId = info.AppID;
				downloadStatusItem.ProductName = info.title;
				downloadStatusItem.SellerName = info.sellerID;
				downloadStatusItem.SellingPrice = info.sellingPrice;
				// The thumbnail is expected next to the app file as "<FilePath>.img". If that file
				// is missing, it is extracted from the stored Thumbnail bytes, and the path is
				// kept whether or not extraction succeeds.
				downloadStatusItem.ContentImgSmall = info.FilePath + ".img";
				if (!System.IO.File.Exists(downloadStatusItem.ContentImgSmall))
				{
					AStoreLocalDataEngineUtil.ExtractThumbnailImg(info.Thumbnail, info.FilePath);
				}
				// Any value other than 1 counts as not installed.
				downloadStatusItem.Status = ((info.installComplete == 1) ? SideLoadingStatus.Installed : SideLoadingStatus.NotInstalled);
				// targetPlatform holds an enum member name, as written by
				// DownluadStatusItem2AppFileInfo, so the names must stay in step with
				// AStoreApplType. An unmatched value gives Native_App.
				if (info.targetPlatform == AStoreApplType.Native_Widget.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Native_Widget;
				}
				else if (info.targetPlatform == AStoreApplType.Java_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Java_App;
				}
				else if (info.targetPlatform == AStoreApplType.Agent_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Agent_App;
				}
				else if (info.targetPlatform == AStoreApplType.Theme_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Theme_App;
				}
				else if (info.targetPlatform == AStoreApplType.Web_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Web_App;
				}
				else if (info.targetPlatform == AStoreApplType.Content_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Content_App;
				}
				else if (info.targetPlatform == AStoreApplType.Flash_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Flash_App;
				}
				else if (info.targetPlatform == AStoreApplType.AdobeAir_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.AdobeAir_App;
				}
				else
				{
					downloadStatusItem.ApplType = AStoreApplType.Native_App;
				}
				downloadStatusItem.Version = info.version;
				downloadStatusItem.AppVersion = info.AppVersion;
				downloadStatusItem.EMailID = info.EMailID;
				downloadStatusItem.InstallDate = ((info.installDate == null) ? "" : info.installDate);
				// Reads only the first supported model. A non-string element becomes null through
				// the as-cast.
				downloadStatusItem.AvailableDevice = info.supportedModels[0] as string;
				downloadStatusItem.Imei = info.installDevIMEI;
				// When no ShopID is stored, the order id is the 19 characters after the last '='
				// in installURL; for "...?order=1234567890123456789" that is
				// "1234567890123456789". With no '=', the search starts at index 0. Fewer than 19
				// characters left sends control to the catch below.
				if (info.ShopID.Equals(string.Empty))
				{
					try
					{
						downloadStatusItem.OrderID = info.installURL.Substring(info.installURL.LastIndexOf('=') + 1, 19);
					}
					catch (ArgumentOutOfRangeException ex)
					{
						// Logs a warning and uses nineteen zeros as the order id, so a bad URL
						// does not discard the whole record.
						AStoreLogger.Warning(string.Format("[AStoreLocalDataEngine] {0}, The installURL have incorrect value. (installURL : {1})\n{2}", ex.Message, info.installURL, ex.StackTrace));
						downloadStatusItem.OrderID = "0000000000000000000";
					}
				}
				else
				{
					// DownluadStatusItem2AppFileInfo stores OrderID here and leaves installURL
					// empty, so records it writes are read back through this branch.
					downloadStatusItem.OrderID = info.ShopID;
				}
				downloadStatusItem.IsHashed = info.IsHashed;
				downloadStatusItem.IsHacked = info.IsHacked;
				downloadStatusItem.LocalDataVer = info.LocalDataVer;
				downloadStatusItem.PlatformVer = info.PlatformVer;
				string devicePlatformFromDeviceGroupIdList = AStoreUtil.GetDevicePlatformFromDeviceGroupIdList(downloadStatusItem.AvailableDevice);
				if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
				{
					downloadStatusItem.Platform = AStorePlatformType.Windows_Mobile;
				}
				else if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "Android".ToLowerInvariant())
				{
					downloadStatusItem.Platform = AStorePlatformType.Android;
				}
				else if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "BADA".ToLowerInvariant())
				{
					downloadStatusItem.Platform = AStorePlatformType.Bada;
				}
				else
				{
					downloadStatusItem.Platform = AStorePlatformType.Unknown;
				}
				// Items rebuilt from local storage are never marked as bulk downloads.
				downloadStatusItem.IsBulkDownload = false;
				downloadStatusItem.SetUniqueKey();
			}
			catch (Exception innerException)
			{
				AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while convert AStoreAppInfo to DownloadStatusItem!", innerException);
				downloadStatusItem = null;
			}
			return downloadStatusItem;
		}
		
		/// <summary>
		/// Builds the stored file record from an item. On any exception it logs the error and
		/// returns null.
		/// </summary>
		public static AStoreAppFileInfo DownluadStatusItem2AppFileInfo(DownloadStatusItem item)
		{
			AStoreAppFileInfo aStoreAppFileInfo = new AStoreAppFileInfo();
			try
			{
				aStoreAppFileInfo.productID = item.ProductId;
				aStoreAppFileInfo.AppID = item.AppId;
				aStoreAppFileInfo.downloadDate = item.DownloadDate;
				aStoreAppFileInfo.title = item.ProductName;
				// FileName is the 14-digit download date followed directly by the product id, with
				// no separator.
				aStoreAppFileInfo.FileName = aStoreAppFileInfo.downloadDate + aStoreAppFileInfo.productID;
				aStoreAppFileInfo.category = item.CategoryName;
				aStoreAppFileInfo.sellerID = item.SellerName;
				aStoreAppFileInfo.sellingPrice = item.SellingPrice;
				aStoreAppFileInfo.version = item.Version;
				aStoreAppFileInfo.AppVersion = item.AppVersion;
				// A one-element list, matching the supportedModels[0] read in
				// AppFileInfo2DownloadStatusItem.
				aStoreAppFileInfo.supportedModels = new System.Collections.ArrayList(1);
				aStoreAppFileInfo.supportedModels.Add(item.AvailableDevice);
				aStoreAppFileInfo.reserveString1 = item.ContentImgSmall;
				aStoreAppFileInfo.ShopID = item.OrderID;
				aStoreAppFileInfo.targetPlatform = item.ApplType.ToString();
				// The thumbnail bytes are loaded from the path held in ContentImgSmall, which is
				// the path the reader later checks for "<FilePath>.img".
				aStoreAppFileInfo.Thumbnail = AStoreLocalDataEngineUtil.GetThumbnailArray(aStoreAppFileInfo.reserveString1);
				string clippedIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);
				// Checks the clipped IMEI, but the else branch stores the unclipped item.Imei.
				if (clippedIMEI.Equals(string.Empty) || clippedIMEI.Equals("000000000000000"))
				{
					// An empty or all-zero IMEI writes the not-installed form: fourteen zeros for
					// the date, fifteen zeros for the IMEI, and installComplete 0, which reads
					// back as NotInstalled.
					aStoreAppFileInfo.installDate = "00000000000000";
					aStoreAppFileInfo.installDevIMEI = "000000000000000";
					aStoreAppFileInfo.installComplete = 0;
				}
				else
				{
					// Appends six zeros to the install date, so an 8-digit day becomes the
					// 14-digit yyyyMMddHHmmss form also used for downloadDate. A date already
					// 14 digits long is kept as it is.
					aStoreAppFileInfo.installDate = (item.InstallDate != null && item.InstallDate.Length == 14) ? item.InstallDate : item.InstallDate + "000000";
					aStoreAppFileInfo.installDevIMEI = item.Imei;
					aStoreAppFileInfo.installComplete = 1;
				}
				// installURL is written empty, so the order id can only come back through ShopID.
				aStoreAppFileInfo.installURL = string.Empty;
				aStoreAppFileInfo.FilePath = item.AppPath;
				aStoreAppFileInfo.EMailID = item.EMailID;
				// These fields get fixed values whatever the item holds. FileSize is 0, so a round
				// trip through this record gives FileSize "0", while RealAppSize is kept.
				aStoreAppFileInfo.LCID = 0;
				aStoreAppFileInfo.rate = 0;
				aStoreAppFileInfo.ageLimit = 0;
				aStoreAppFileInfo.FileSize = 0L;
				aStoreAppFileInfo.normalPrice = string.Empty;
				aStoreAppFileInfo.releaseDate = "00000000000000";
				aStoreAppFileInfo.RealAppSize = item.RealAppSize;
				aStoreAppFileInfo.PlatformVer = item.PlatformVer;
			}
			catch (Exception innerException)
			{
				AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get AStoreAppFileInfo from DownloadStatusItem.", innerException);
				aStoreAppFileInfo = null;
			}
			return aStoreAppFileInfo;
		}

		/// <summary>
		/// Rebuilds an item from a database row using fixed column names. A missing column or an
		/// unconvertible value throws into the catch, which logs the error and returns null.
		/// </summary>
		public static DownloadStatusItem DataRow2DownloadStatusItem(DataRow row)
		{
			DownloadStatusItem downloadStatusItem = new DownloadStatusItem();
			try
			{
				// ToString on a DBNull cell gives an empty string, so null text columns become "".
				// The Convert calls on the flag and version columns throw on DBNull instead.
				downloadStatusItem.AppPath = row["App_File_Path"].ToString();
				downloadStatusItem.CategoryName = row["Category"].ToString();
				downloadStatusItem.UpdateYn = false;
				downloadStatusItem.DownloadDate = row["Download_Date"].ToString();
				downloadStatusItem.ContentImgSmall = string.Empty;
				downloadStatusItem.FileSize = row["App_File_Size"].ToString();
				downloadStatusItem.RealAppSize = row["Real_App_Size"].ToString();
				downloadStatusItem.ProductId = row["Product_ID"].ToString();
				downloadStatusItem.AppId = row["App_ID"].ToString();
				downloadStatusItem.ProductName = row["Title"].ToString();
				downloadStatusItem.SellerName = row["Seller_ID"].ToString();
				downloadStatusItem.SellingPrice = row["Selling_Price"].ToString();
				// Only the image path is set here. Unlike the file-info conversion, no thumbnail
				// is extracted if the file is missing.
				downloadStatusItem.ContentImgSmall = row["App_File_Path"].ToString() + ".img";
				// Any value Convert.ToBoolean reads as true, such as a non-zero number, counts as
				// installed.
				downloadStatusItem.Status = ((!Convert.ToBoolean(row["Install_Complete"])) ? SideLoadingStatus.NotInstalled : SideLoadingStatus.Installed);
				// The column holds an enum member name, compared exactly. An unknown name gives
				// Native_App.
				if (row["Application_Type"].ToString() == AStoreApplType.Native_Widget.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Native_Widget;
				}
				else if (row["Application_Type"].ToString() == AStoreApplType.Java_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Java_App;
				}
				else if (row["Application_Type"].ToString() == AStoreApplType.Agent_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Agent_App;
				}
				else if (row["Application_Type"].ToString() == AStoreApplType.Theme_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Theme_App;
				}
				else if (row["Application_Type"].ToString() == AStoreApplType.Web_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Web_App;
				}
				else if (row["Application_Type"].ToString() == AStoreApplType.Content_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Content_App;
				}
				else if (row["Application_Type"].ToString() == AStoreApplType.Flash_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.Flash_App;
				}
				else if (row["Application_Type"].ToString() == AStoreApplType.AdobeAir_App.ToString())
				{
					downloadStatusItem.ApplType = AStoreApplType.AdobeAir_App;
				}
				else
				{
					downloadStatusItem.ApplType = AStoreApplType.Native_App;
				}
				downloadStatusItem.Version = row["Version"].ToString();
				downloadStatusItem.AppVersion = row["App_Version"].ToString();
				downloadStatusItem.EMailID = row["User_ID"].ToString();
				downloadStatusItem.InstallDate = row["Install_Date"].ToString();
				downloadStatusItem.AvailableDevice = row["Supported_Device"].ToString();
				downloadStatusItem.Imei = row["IMEI"].ToString();
				// The order id is read directly from its column, with no URL parsing or zero
				// fallback.
				downloadStatusItem.OrderID = row["Order_ID"].ToString();
				downloadStatusItem.IsHashed = Convert.ToBoolean(row["Is_Hashed_App"]);
				downloadStatusItem.IsHacked = Convert.ToBoolean(row["Is_Hacked_App"]);
				downloadStatusItem.LocalDataVer = Convert.ToInt32(row["Local_Data_Version"]);
				downloadStatusItem.PlatformVer = Convert.ToString(row["Platform_Version"]);
				string devicePlatformFromDeviceGroupIdList = AStoreUtil.GetDevicePlatformFromDeviceGroupIdList(downloadStatusItem.AvailableDevice);
				if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
				{
					downloadStatusItem.Platform = AStorePlatformType.Windows_Mobile;
				}
				else if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "Android".ToLowerInvariant())
				{
					downloadStatusItem.Platform = AStorePlatformType.Android;
				}
				else if (devicePlatformFromDeviceGroupIdList.ToLowerInvariant() == "BADA".ToLowerInvariant())
				{
					downloadStatusItem.Platform = AStorePlatformType.Bada;
				}
				else
				{
					downloadStatusItem.Platform = AStorePlatformType.Unknown;
				}
				// Row-based items are never marked as bulk downloads, and like the other paths the
				// key is set only after all fields are filled.
				downloadStatusItem.IsBulkDownload = false;
				downloadStatusItem.SetUniqueKey();
			}
			catch (Exception innerException)
			{
				AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while convert DataRow to DownloadStatusItem!", innerException);
				downloadStatusItem = null;
			}
			return downloadStatusItem;
		}
	}
}
