// The plug-in's user settings (list sizes, column widths, the last phone and account, the
// download folder and first-run flags), kept per user by ApplicationSettingsBase.
using System.Collections;
using System.Configuration;

namespace Kies.Plugin.AStore.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so it can be read and written from more than one
        /// thread. Every access through Default shares it, so a value set anywhere is seen
        /// everywhere and is written out with the next Save.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The six column-width lists declare no DefaultSettingValue, unlike the string and bool
        /// settings below. In every accessor the key passed to the indexer must equal the property
        /// name, or the settings base finds no such property.
        /// </summary>
        [UserScopedSetting]
        public ArrayList PurchaseHistoryListHeaderSize
        {
            // The stored object is cast to ArrayList; if the base returns null because nothing is
            // stored, the cast passes the null through rather than throwing.
            get { return (ArrayList)this["PurchaseHistoryListHeaderSize"]; }
            set { this["PurchaseHistoryListHeaderSize"] = value; }
        }

        [UserScopedSetting]
        public ArrayList ViewEligibleItemsHeaderSize
        {
            get { return (ArrayList)this["ViewEligibleItemsHeaderSize"]; }
            set { this["ViewEligibleItemsHeaderSize"] = value; }
        }

        [UserScopedSetting]
        public ArrayList MyCouponListHeaderSize
        {
            get { return (ArrayList)this["MyCouponListHeaderSize"]; }
            set { this["MyCouponListHeaderSize"] = value; }
        }

        [UserScopedSetting]
        public ArrayList WishListHeaderSize
        {
            get { return (ArrayList)this["WishListHeaderSize"]; }
            set { this["WishListHeaderSize"] = value; }
        }

        [UserScopedSetting]
        public ArrayList PurchaseHistoryHeaderSize
        {
            get { return (ArrayList)this["PurchaseHistoryHeaderSize"]; }
            set { this["PurchaseHistoryHeaderSize"] = value; }
        }

        [UserScopedSetting]
        public ArrayList MyDownloadHeaderSize
        {
            get { return (ArrayList)this["MyDownloadHeaderSize"]; }
            set { this["MyDownloadHeaderSize"] = value; }
        }

        /// <summary>
        /// An empty DefaultSettingValue makes this and the other empty-default strings read as
        /// empty until a value is stored and saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultAppDownloadFolder
        {
            get { return (string)this["DefaultAppDownloadFolder"]; }
            set { this["DefaultAppDownloadFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastSelectedDeviceId
        {
            get { return (string)this["LastSelectedDeviceId"]; }
            set { this["LastSelectedDeviceId"] = value; }
        }

        /// <summary>
        /// The API level popup writes this as an eight-digit yyyyMMdd string, together with
        /// AndroidStoredIMEI and AndroidStoredApiLevel, and saves all three in one Save call, so
        /// the three describe one entry.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AndroidStoredDate
        {
            get { return (string)this["AndroidStoredDate"]; }
            set { this["AndroidStoredDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string KiesAssemblyVer
        {
            get { return (string)this["KiesAssemblyVer"]; }
            set { this["KiesAssemblyVer"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SNSType
        {
            get { return (string)this["SNSType"]; }
            set { this["SNSType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string EmailAddr
        {
            get { return (string)this["EmailAddr"]; }
            set { this["EmailAddr"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ALP
        {
            get { return (string)this["ALP"]; }
            set { this["ALP"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DisclaimerCheckedStores
        {
            get { return (string)this["DisclaimerCheckedStores"]; }
            set { this["DisclaimerCheckedStores"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AStoreGALSAREN
        {
            get { return (string)this["AStoreGALSAREN"]; }
            set { this["AStoreGALSAREN"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AndroidStoredIMEI
        {
            get { return (string)this["AndroidStoredIMEI"]; }
            set { this["AndroidStoredIMEI"] = value; }
        }

        /// <summary>
        /// Holds only a level that the popup's converter accepted, stored after trimming.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AndroidStoredApiLevel
        {
            get { return (string)this["AndroidStoredApiLevel"]; }
            set { this["AndroidStoredApiLevel"] = value; }
        }

        /// <summary>
        /// The list sizes are kept as strings defaulting to "20", so a reader has to parse them to
        /// a number before using one as a count.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string TopSeeAllListCount
        {
            get { return (string)this["TopSeeAllListCount"]; }
            set { this["TopSeeAllListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string SeeAllListCount
        {
            get { return (string)this["SeeAllListCount"]; }
            set { this["SeeAllListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string WishListCount
        {
            get { return (string)this["WishListCount"]; }
            set { this["WishListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string PurchaseHistoryListCount
        {
            get { return (string)this["PurchaseHistoryListCount"]; }
            set { this["PurchaseHistoryListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string VoucherListCount
        {
            get { return (string)this["VoucherListCount"]; }
            set { this["VoucherListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string QnaListCount
        {
            get { return (string)this["QnaListCount"]; }
            set { this["QnaListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string CategoryListCount
        {
            get { return (string)this["CategoryListCount"]; }
            set { this["CategoryListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string MainTopListCount
        {
            get { return (string)this["MainTopListCount"]; }
            set { this["MainTopListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string SearchListCount
        {
            get { return (string)this["SearchListCount"]; }
            set { this["SearchListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string MainTopSubListCount
        {
            get { return (string)this["MainTopSubListCount"]; }
            set { this["MainTopSubListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string MainFeaturedListCount
        {
            get { return (string)this["MainFeaturedListCount"]; }
            set { this["MainFeaturedListCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public string CategoryTopListCount
        {
            get { return (string)this["CategoryTopListCount"]; }
            set { this["CategoryTopListCount"] = value; }
        }

        /// <summary>
        /// The bool settings cast the stored object straight to bool. When no user value exists
        /// yet, the settings base converts the default text "True" or "False".
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsFirstSignIn
        {
            get { return (bool)this["IsFirstSignIn"]; }
            set { this["IsFirstSignIn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsPgFlag
        {
            get { return (bool)this["IsPgFlag"]; }
            set { this["IsPgFlag"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool MemorableListVisibility
        {
            get { return (bool)this["MemorableListVisibility"]; }
            set { this["MemorableListVisibility"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsTesting
        {
            get { return (bool)this["IsTesting"]; }
            set { this["IsTesting"] = value; }
        }

        /// <summary>
        /// The Android phone guide popup's "don't show again" box writes this for every guide type
        /// except INSTALL_STARTED. It is false by default, so the popup starts out shown.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsCheckedAndroidPopupConnect
        {
            get { return (bool)this["IsCheckedAndroidPopupConnect"]; }
            set { this["IsCheckedAndroidPopupConnect"] = value; }
        }

        /// <summary>
        /// The INSTALL_STARTED counterpart of the flag above; the popup's setter writes only one of
        /// the two, chosen by its GuidType.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsCheckedAndroidPopupInstall
        {
            get { return (bool)this["IsCheckedAndroidPopupInstall"]; }
            set { this["IsCheckedAndroidPopupInstall"] = value; }
        }
    }
}
