using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// The store's common settings read from its answer to the start request (currency, shop,
    /// purchase methods, icons, theme and tabs, age limit, SNS services) and the flags that the
    /// plug-in keeps beside them. One shared instance is held by CommonResource.StoreCommon.
    /// </summary>
    public class StoreCommon : AStoreModelBase
    {
        public string Currency { get; set; }
        public string CurrencyUnitPrecedes { get; set; }
        public string ShopID { get; set; }
        public IEnumerable<PurchaseMethod> PurchaseMethods { get; set; }
        public string LicenseUrl { get; set; }
        public string disclaimerVersion { get; set; }
        public string SellerMedalIconGold { get; set; }
        public string SellerMedalIconSilver { get; set; }
        public string SellerMedalIconBronze { get; set; }
        public string SellerMedalIconPartner { get; set; }
        public string CouponIconNew { get; set; }
        public string QnaIconNew { get; set; }
        public string OsIcon { get; set; }
        public bool IsFreeFirst { get; set; }
        public int AgeLimit { get; set; }
        public bool IsServiceTwitter { get; set; }
        public bool IsServiceFaceBook { get; set; }
        public bool IsServiceYouTube { get; set; }
        public string PGType { get; set; }
        public bool IsGlobalFree { get; set; }
        public bool IsAgreeRecommend { get; set; }
        public bool ExistNotification { get; set; }
        public string MinPrice { get; set; }
        public string StoreThemeType { get; set; }
        public IEnumerable<StoreTab> StoreTabList { get; set; }
        public string StoreTabDispName { get; set; }
        public string RandKey { get; set; }
        public bool IsModelInitialized { get; set; }
    }
}
