using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Device;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// One application in the download status list and in My Downloads: what the store said of
    /// the product, the phone and account it was bought for, where its file lies, and how far its
    /// download and install have come. DownloadManager finds it by Key.
    /// </summary>
    public class DownloadStatusItem : AStoreModelBase
    {
        public string Key { get; set; }
        public int HashCode { get; set; }
        public SideLoadingStatus Status { get; set; }
        public AStoreItemButtonStatus ButtonStatus { get; set; }
        public AStoreItemDimmedStatus DimmedStatus { get; set; }
        public bool IsDimmed { get; set; }
        public double DownloadValue { get; set; }
        public string ErrorMsg { get; set; }

        public AStoreApplType ApplType { get; set; }
        public AStoreProductBizType BizType { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string AppId { get; set; }
        public string Version { get; set; }
        public string AppVersion { get; set; }
        public string CategoryName { get; set; }
        public string SellerName { get; set; }
        public string SellingPrice { get; set; }
        public string ContentImgSmall { get; set; }
        public string TempContentImage { get; set; }
        public string FileSize { get; set; }

        /// <summary>
        /// FileSize (megabytes, the unit cut off) as a number.
        /// </summary>
        public double FileSizeDouble
        {
            get { return AStoreDataParsingUtil.ParseDoubleValue(FileSize); }
        }

        public string RealAppSize { get; set; }
        public string RestrictedAge { get; set; }
        public string RecommendReasonType { get; set; }
        public bool FreeYn { get; set; }
        public bool TnbYn { get; set; }
        public bool RentalYn { get; set; }
        public bool UpdateYn { get; set; }
        public IEnumerable<TermPrice> TermPriceList { get; set; }
        public string ValidDate { get; set; }
        public DateTime ValidDateStart { get; set; }
        public DateTime ValidDateEnd { get; set; }
        public DateTime ValidDateCurrent { get; set; }
        public bool IsValidDateExpired { get; set; }

        public string OrderID { get; set; }
        public string EMailID { get; set; }
        public string GALSAREN { get; set; }
        public string Imei { get; set; }
        public AStorePlatformType Platform { get; set; }
        public string PlatformVer { get; set; }
        public string AvailableDevice { get; set; }
        public List<IDeviceInfo> DeviceList { get; set; }

        public string AppPath { get; set; }
        public string DownloadDate { get; set; }
        public string InstallDate { get; set; }
        public int LocalDataVer { get; set; }
        public bool IsHashed { get; set; }
        public bool IsHacked { get; set; }
        public bool IsFromMyDownloads { get; set; }
        public bool IsBulkDownload { get; set; }
        public bool IsReDownload { get; set; }
        public bool IsReadyToInstall { get; set; }

        /// <summary>
        /// Builds Key from the values already set: the product, the account and phone it is for,
        /// and its download date, so the same product bought again or for another phone is a
        /// separate item.
        /// </summary>
        public void SetUniqueKey()
        {
            Key = string.Format("{0}_{1}_{2}_{3}", ProductId, EMailID, Imei, DownloadDate);
        }

        /// <summary>
        /// The term-limited product's terms (isTerm) or prices in the layout the store sends them:
        /// "Num@Term" (or "Num@Price") pairs separated by ';'.
        /// </summary>
        public string GetTermPrice(bool isTerm)
        {
            if (TermPriceList == null)
            {
                return string.Empty;
            }

            return string.Join(";", TermPriceList.Select(t => t.Num + "@" + (isTerm ? t.Term : t.Price)).ToArray());
        }
    }
}
