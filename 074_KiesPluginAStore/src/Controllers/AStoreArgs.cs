/*
 * Builds the query-string arguments for store requests. Each class stores the values one request
 * needs. Its GenerateArgumentStrings override appends them as "&name=value" pairs to the string it
 * is given, then passes the result to the base class's override. Because each override adds its
 * own pairs before calling up, a derived class's pairs come ahead of its base class's; for
 * example, a paid purchase writes totalAmount through couponIssuedSeq before the shared productId
 * through csc pairs. Values are inserted as given, with string.Format writing a null as an empty
 * value, and only the search keyword is percent-escaped. The purchase, re-download and install
 * args also implement IDownloadStatusItem, returning from GetItemKey the key passed to their
 * constructors.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Kies.Plugin.AStore.Models;
using Settings=Kies.Plugin.AStore.Properties.Settings;

#endregion

namespace Kies.Plugin.AStore.Controllers
{
    public sealed partial class AStorePurchaseHistoryListRequestArgs
    {
    }

    public sealed partial class AStoreWishListRequestArgs
    {
    }
    /// <summary>
    /// Wish-list add request. This override writes only productId and categoryId into the query, so
    /// RestrictedAge and Callback are carried on the object and never sent.
    /// </summary>
    public class AStoreAddWishListRequestArgs : AStoreRequestArgs
    {
        private string _productId;

        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        private string _categoryId;

        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        /// <summary>
        /// Three-argument callback shape. The constructor that takes a two-argument callback adapts
        /// it to this shape.
        /// </summary>
        private Action<int, XDocument, object> _callback;
        public Action<int, XDocument, object> Callback
        {
            get
            {
                return _callback;
            }
            set
            {
                _callback = value;
            }
        }

        /// <summary>
        /// Leaves Callback null.
        /// </summary>
        /// <summary>
        /// The age the product is restricted to; adding it needs the buyer's verified age.
        /// </summary>
        public string RestrictedAge { get; set; }

        /// <summary>
        /// Runs the two-argument constructor first, then records the age; no callback is set on
        /// this path.
        /// </summary>
        public AStoreAddWishListRequestArgs(string productId, string categoryId, string restrictedAge)
            : this(productId, categoryId)
        {
            RestrictedAge = restrictedAge;
        }

        public AStoreAddWishListRequestArgs(string productId, string categoryId)
        {
            _productId = productId;
            _categoryId = categoryId;
        }

        /// <summary>
        /// A given callback is wrapped in a lambda that drops the third argument, so invoking
        /// Callback(5, doc, state) calls callback(5, doc). A null callback leaves _callback null
        /// instead of being wrapped.
        /// </summary>
        public AStoreAddWishListRequestArgs(string productId, string categoryId,Action<int, XDocument> callback)
        {
            _productId = productId;
            _categoryId = categoryId;
            if (callback != null)
            {
                _callback = (requestId, xDoc, obj) => callback(requestId, xDoc);
            }
        }

        /// <summary>
        /// Example: args "a=1", productId "P7" and categoryId "C2" give
        /// "a=1&amp;productId=P7&amp;categoryId=C2" before the base override sees it. A null id
        /// yields an empty value such as "productId=", and ids are not escaped.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            var argument = string.Format("{0}&{1}={2}&{3}={4}", args, "productId", _productId, 
                                                                        "categoryId", _categoryId);

            return base.GenerateArgumentStrings(argument);
        }
    }
    public partial class AStoreDeleteWishListRequestArgs
    {
    }
    public sealed partial class AStoreMyQnaDeleteRequestArgs
    {
    }
    public partial class AStoreMyQnaDeleteItemRequestArgs
    {
    }
    public partial class AStoreDeleteWishItemRequestArgs
    {
    }
    public partial class AStoreProductListRequestArgs
    {
    }

    /// <summary>
    /// Search-results list request. The keyword always goes into the query; the category goes in
    /// only when one is set.
    /// </summary>
    public class AStoreSearchResultListRequestArgs : AStoreProductListRequestArgs
    {
        /// <summary>
        /// Becomes true only through the constructor that takes a categoryId or through the
        /// IsReload setter.
        /// </summary>
        private bool _isReload;

        private string _searchKeyword;
        public string SearchKeyword
        {
            get { return _searchKeyword; }
            set { _searchKeyword = value; }
        }

        private string _categoryId;
        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        public bool IsReload
        {
            get { return _isReload; }
            set { _isReload = value; }
        }

        /// <summary>
        /// Passes a fixed code to the list base constructor. The category stays null, so the query
        /// carries only the keyword.
        /// </summary>
        public AStoreSearchResultListRequestArgs(string searchKeyword)
            : base("06")
        {
            _searchKeyword = searchKeyword;
        }

        /// <summary>
        /// The page size comes from Settings.Default.SearchListCount rather than from the caller,
        /// and no category is set.
        /// </summary>
        public AStoreSearchResultListRequestArgs(string searchKeyword, string pageNo, string status, string sortby)
            : base(Settings.Default.SearchListCount, pageNo, status, sortby)
        {
            _searchKeyword = searchKeyword;

        }

        /// <summary>
        /// Uses the same page-size source as the four-argument overload, but also sets the category
        /// and marks the request as a reload.
        /// </summary>
        public AStoreSearchResultListRequestArgs(string searchKeyword, string categoryId, string pageNo, string status, string sortby)
            : base(Settings.Default.SearchListCount, pageNo, status, sortby)
        {
            _searchKeyword = searchKeyword;
            _categoryId = categoryId;
            _isReload = true;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string argument = string.Empty;

            // A null or empty category drops the categoryId pair entirely, instead of sending
            // "categoryId=".
            if (string.IsNullOrEmpty(_categoryId))
            {
                // EscapeDataString percent-encodes the keyword so spaces or ampersands cannot
                // split the query; for example, "red & blue" becomes "red%20%26%20blue". A null
                // keyword is replaced with "" first, because EscapeDataString throws on null.
                argument = string.Format("{0}&{1}={2}", args, "keyword", System.Uri.EscapeDataString(_searchKeyword ?? string.Empty));
            }
            else
            {
                argument = string.Format("{0}&{1}={2}&{3}={4}", args, "keyword", System.Uri.EscapeDataString(_searchKeyword ?? string.Empty),
                                                                "categoryId", _categoryId);
            }

            return base.GenerateArgumentStrings(argument);
        }
    }

    public partial class SearchResultCategoryListRequestArgs
    {
    }

    /// <summary>
    /// Category product list. Only CategoryId goes into the query; CategoryName is kept on the
    /// object.
    /// </summary>
    public class AStoreCategoryProductListRequestArgs : AStoreProductListRequestArgs
    {
        private string _categoryId;
        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        private string _categoryName;
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        /// <summary>
        /// Uses the list base's parameterless constructor, so paging and sorting stay at whatever
        /// that constructor sets.
        /// </summary>
        public AStoreCategoryProductListRequestArgs(string categoryId, string categoryName)
        {
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        public AStoreCategoryProductListRequestArgs(string categoryId, string categoryName,
                                                       string pageNo, string status, string sortby)
            : base(pageNo, status, sortby)
        {
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        /// <summary>
        /// Lets the caller choose the page size, which the five-argument overload leaves to the
        /// base.
        /// </summary>
        public AStoreCategoryProductListRequestArgs(string categoryId, string categoryName,
                                                       string perPage, string pageNo, string status, string sortby)
            : base(perPage, pageNo, status, sortby)
        {
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // CategoryId is read through the property when the query is built, so a value set
            // after construction is the one sent.
            var argument = string.Format("{0}&{1}={2}", args, "categoryId", CategoryId);

            return base.GenerateArgumentStrings(argument);
        }
    }

    public partial class AStoreSubCategoryProductListRequestArgs
    {
    }

    /// <summary>
    /// Top-five list for one category. It adds the categoryId pair and then defers to the
    /// device-info base override.
    /// </summary>
    public class AStoreCategoryProductTop5ListRequstArgs : AStoreDeviceInfoRequstArgs
    {
        private string _categoryId;

        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        public AStoreCategoryProductTop5ListRequstArgs(string categoryId)
        {
            CategoryId = categoryId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var argument = string.Format("{0}&{1}={2}", args, "categoryId", CategoryId);

            return base.GenerateArgumentStrings(argument);
        }
    }

    public class AStoreBannerProductListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        /// <summary>
        /// Starts empty so the getter returns "" rather than null until the constructor runs. A
        /// null constructor argument still replaces it with null.
        /// </summary>
        private string _bannerListId = string.Empty;
        public string BannerListId
        {
            get { return _bannerListId; }
            set { _bannerListId = value; }
        }

        private string _bannerListTitle = string.Empty;
        public string BannerListTitle
        {
            get { return _bannerListTitle; }
            set { _bannerListTitle = value; }
        }

        /// <summary>
        /// The banner's image, shown on top of the banner's product list.
        /// </summary>
        public string BannerImg { get; set; }

        /// <summary>
        /// True when the list is opened from the promotion popup.
        /// </summary>
        public bool FromPromotion { get; set; }

        /// <summary>
        /// Runs the three-argument constructor, which hands deviceId to the base, and then sets the
        /// image.
        /// </summary>
        public AStoreBannerProductListRequestArgs(string bannerListId, string bannerListTitle, string bannerImg, string deviceId)
            : this(bannerListId, bannerListTitle, deviceId)
        {
            BannerImg = bannerImg;
        }

        public AStoreBannerProductListRequestArgs(string bannerListId, string bannerListTitle, string deviceId)
            : base(deviceId)
        {
            BannerListId = bannerListId;
            BannerListTitle = bannerListTitle;
        }

        /// <summary>
        /// Of this class's values, only BannerListId is written; title, image and FromPromotion
        /// stay on the object.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            var argument = string.Format("{0}&{1}={2}", args, 
                                                        "bannerListId", BannerListId);

            return base.GenerateArgumentStrings(argument);
        }
    }
    /// <summary>
    /// Product detail request. The query gets productId and categoryId, while name, Products,
    /// RestrictedAge and WishItemId are carried on the object only.
    /// </summary>
    public class AStoreProductDetailRequestArgs : AStoreDeviceInfoRequstArgs
    {        
        private string _productId;
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        private string _productName;
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        private string _categoryId;
        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        private string _categoryName;
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        /// <summary>
        /// Has no setter, so Products can be supplied only through the constructors that take a
        /// ProductList.
        /// </summary>
        private ProductList _products;
        public ProductList Products
        {
            get { return _products; }
        }

        /// <summary>
        /// The age the product is restricted to, as the product gives it; the detail page's age
        /// check reads it.
        /// </summary>
        public string RestrictedAge { get; set; }

        /// <summary>
        /// The wish list entry of the product, when it is on the wish list.
        /// </summary>
        public string WishItemId { get; set; }

        /// <summary>
        /// Fills both category fields with "", so the query carries "categoryId=" with an empty
        /// value.
        /// </summary>
        public AStoreProductDetailRequestArgs(string productId, string productName)
            : this(productId, productName, string.Empty, string.Empty)
        {
        }

        public AStoreProductDetailRequestArgs(string productId, string productName, string categoryId, string categoryName, string restrictedAge)
            : this(productId, productName, categoryId, categoryName)
        {
            RestrictedAge = restrictedAge;
        }

        /// <summary>
        /// For the phone with deviceId (the connected phone's IMEI).
        /// </summary>
        public AStoreProductDetailRequestArgs(string productId, string productName, string categoryId, string categoryName, string restrictedAge, string deviceId)
            : this(productId, productName, categoryId, categoryName, restrictedAge)
        {
            // DeviceId is a member of the device-info base. It is set only after the whole
            // constructor chain has run.
            DeviceId = deviceId;
        }

        /// <summary>
        /// Overload resolution matches the fifth argument's type, so products goes to the
        /// ProductList overload, not the restrictedAge one; the age is set last.
        /// </summary>
        public AStoreProductDetailRequestArgs(string productId, string productName, string categoryId, string categoryName, string restrictedAge, ProductList products)
            : this(productId, productName, categoryId, categoryName, products)
        {
            RestrictedAge = restrictedAge;
        }

        public AStoreProductDetailRequestArgs(string productId, string productName, string categoryId, string categoryName)
        {            
            _productId = productId;
            _productName = productName;
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        /// <summary>
        /// The two five-argument constructors differ only in the type of their fifth parameter. A
        /// literal null there is ambiguous and does not compile until it is cast to ProductList or
        /// string.
        /// </summary>
        public AStoreProductDetailRequestArgs(string productId, string productName, string categoryId, string categoryName,ProductList products):this(productId,productName,categoryId,categoryName)
        {
            _products = products;
        }

        protected override string GenerateArgumentStrings(string args)
        {            
            var argument = string.Format("{0}&{1}={2}&{3}={4}", args, 
                                                                "productId", ProductId,
                                                                "categoryId", CategoryId);

            return base.GenerateArgumentStrings(argument);
        }
    }

    /// <summary>
    /// Seller product list. It passes four fixed strings to the list base and adds a sellerId pair
    /// to the query.
    /// </summary>
    public class AStoreProductListBySellerRequestArgs : AStoreProductListRequestArgs
    {
        private string _sellerId;
        public string SellerId
        {
            get { return _sellerId; }
            set { _sellerId = value; }
        }

        /// <summary>
        /// SellerId and DeviceId are assigned after base(...) has run with the fixed values.
        /// </summary>
        public AStoreProductListBySellerRequestArgs(string sellerId, string deviceId):base("10", "1", "01", "03")
        {
            SellerId = sellerId;
            DeviceId = deviceId;           
        }

        /// <summary>
        /// The seller's list filtered by status (all, free, paid, ...).
        /// </summary>
        public AStoreProductListBySellerRequestArgs(string sellerId, string status, string deviceId):this(sellerId, deviceId)
        {
            // Overwrites the status that the fixed-value base call set, so this overload differs
            // from the two-argument one only in Status.
            Status = status;
        }
        
        protected override string GenerateArgumentStrings(string args)
        {
            var argument = string.Format("{0}&{1}={2}", args, "sellerId", SellerId);

            return base.GenerateArgumentStrings(argument);
        }
    }
    public partial class AStoreQnaListRequestArgs
    {
    }

    public partial class AStoreQnaDetailRequestArgs
    {
    }

    public partial class AStoreSeeAllListRequestArgs
    {
    }

    /// <summary>
    /// Common data for completing a purchase. Its override writes productId, categoryId,
    /// freeTrialDownYn, galsaren, mnc and csc, adds rentalTerm only when set, and then calls the
    /// device-info base.
    /// </summary>
    public abstract class AStorePurchaseCompleteRequestArgs : AStoreDeviceInfoRequstArgs, IDownloadStatusItem
    {
        private string _productId;
        private string _categoryId;
        private string _freeTrialDownYn;
        private string _galsaren;
        private string _mnc;
        private string _csc;

        /// <summary>
        /// WishItemId is not part of the query built here.
        /// </summary>
        /// <summary>
        /// "true" when the product is got as a free trial (or, after a full discount, free).
        /// </summary>
        public string FreeTrialDownYn
        {
            get { return _freeTrialDownYn; }
            set { _freeTrialDownYn = value; }
        }

        /// <summary>
        /// The rental term bought; empty for a purchase that is no rental.
        /// </summary>
        public string RentalTerm { get; protected set; }

        private string _wishItemId;
        public string WishItemId
        {
            get { return _wishItemId; }
            set { _wishItemId = value; }
        }

        /// <summary>
        /// Readonly key assigned once in the constructor and returned by GetItemKey.
        /// </summary>
        private readonly string _itemKey;

        public AStorePurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string key, string galsaren, string mnc, string csc)
        {
            _productId = productId;
            _categoryId = categoryId;
            _freeTrialDownYn = freeTrialDownYn;
            _galsaren = galsaren;
            _mnc = mnc;
            _csc = csc;

            _itemKey = key;
        }

        /// <summary>
        /// Runs the seven-argument constructor first. RentalTerm has a protected setter, so only
        /// this chain or a subclass can set it.
        /// </summary>
        public AStorePurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string key, string galsaren, string mnc, string csc, string rentalTerm)
            : this(productId, categoryId, freeTrialDownYn, key, galsaren, mnc, csc)
        {
            RentalTerm = rentalTerm;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var argument = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}", args,
                                                                                            "productId",_productId,
                                                                                            "categoryId", _categoryId,
                                                                                            "freeTrialDownYn", _freeTrialDownYn,
                                                                                            "galsaren", _galsaren,
                                                                                            "mnc", _mnc,
                                                                                            "csc", _csc);

            // A null or empty RentalTerm adds no pair, so purchases that are not rentals send no
            // rentalTerm key.
            if (!string.IsNullOrEmpty(RentalTerm))
            {
                argument = string.Format("{0}&{1}={2}", argument, "rentalTerm", RentalTerm);
            }

            return base.GenerateArgumentStrings(argument);
        }

        #region Implementation of IDownloadStatusItem

        public string GetItemKey
        {
            get { return _itemKey; }
        }

        #endregion
    }
    public partial class AStoreFreePurchaseCompleteRequestArgs
    {
    }

    /// <summary>
    /// Paid completion. Its override writes the payment values, then the optional cvsCode, pgType
    /// and ipAddress, then hands over to the purchase-complete override for the product and carrier
    /// pairs.
    /// </summary>
    public class AStorePaidPurchaseCompleteRequestArgs : AStorePurchaseCompleteRequestArgs
    {
        private string _totalAmount;   
        private string _guid;
        private string _easyBuySettlement;
        private string _isCompatible;
        private string _couponIssuedSeq;

        public string CvsCode { get; set; }

        public string EasyBuySettlement
        {
            get { return _easyBuySettlement; }
            set { _easyBuySettlement = value; }
        }

        /// <summary>
        /// True when a coupon covers the whole price.
        /// </summary>
        public bool IsFullDiscounted { get; private set; }

        /// <summary>
        /// The store's payment gateway type (StoreCommon.PGType), when the store names one.
        /// </summary>
        public string PGType { get; set; }

        /// <summary>
        /// This PC's address, for the payment gateway of the card code stores.
        /// </summary>
        public string ipAddress { get; set; }

        /// <summary>
        /// Runs the twelve-argument constructor and then records IsFullDiscounted, whose private
        /// setter is used nowhere else.
        /// </summary>
        public AStorePaidPurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn,
                                                     string totalAmount, string guid, string easyBuySetlement,
                                                     string isCompatible, string couponIssuedSeq, bool isFullDiscounted,
                                                     string key, string galsaren, string mnc, string csc)
            : this(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, key, galsaren, mnc, csc)
        {
            IsFullDiscounted = isFullDiscounted;
        }

        /// <summary>
        /// The chain runs from this overload to the isFullDiscounted one, then the twelve-argument
        /// one, then the abstract base; RentalTerm is assigned last.
        /// </summary>
        public AStorePaidPurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn,
                                                     string totalAmount, string guid, string easyBuySetlement,
                                                     string isCompatible, string couponIssuedSeq, bool isFullDiscounted,
                                                     string key, string galsaren, string mnc, string csc, string rentalTerm)
            : this(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, isFullDiscounted, key, galsaren, mnc, csc)
        {
            RentalTerm = rentalTerm;
        }

        /// <summary>
        /// Leaves IsFullDiscounted false and RentalTerm unset.
        /// </summary>
        public AStorePaidPurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn,
                                                     string totalAmount, string guid, string easyBuySetlement,
                                                     string isCompatible, string couponIssuedSeq, string key, string galsaren, string mnc, string csc)
            : base(productId, categoryId, freeTrialDownYn, key, galsaren, mnc, csc)
        {
            _totalAmount = totalAmount;            
            _guid = guid;
            _easyBuySettlement = easyBuySetlement;
            _isCompatible = isCompatible;
            _couponIssuedSeq = couponIssuedSeq;    
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: totalAmount "1000", guid "g", easyBuySettlement "N", isCompatible "Y" and a
            // null couponIssuedSeq turn args "a=1" into
            // "a=1&totalAmount=1000&guid=g&easyBuySettlement=N&isCompatible=Y&couponIssuedSeq=".
            var argument = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}", args, "totalAmount", _totalAmount,
                                                                                            "guid", _guid,
                                                                                            "easyBuySettlement", _easyBuySettlement,
                                                                                            "isCompatible", _isCompatible,
                                                                                            "couponIssuedSeq", _couponIssuedSeq);

            // Each of the three optional values is appended only when non-empty, always in the
            // order cvsCode, pgType, ipAddress.
            if (!string.IsNullOrEmpty(CvsCode))
            {
                argument = string.Format("{0}&{1}={2}", argument, "cvsCode", this.CvsCode);
            }

            if (!string.IsNullOrEmpty(PGType))
            {
                argument = string.Format("{0}&{1}={2}", argument, "pgType", this.PGType);
            }

            if (!string.IsNullOrEmpty(ipAddress))
            {
                argument = string.Format("{0}&{1}={2}", argument, "ipAddress", this.ipAddress);
            }

            return base.GenerateArgumentStrings(argument);
        }
    }

    public partial class AStoreCyberCashPurchaseCompleteRequestArgs
    {

        /// <summary>
        /// Forwards the twelve shared purchase values to its base constructor, and keeps the
        /// payment type and the cash account id and password in its own fields.
        /// </summary>
        public AStoreCyberCashPurchaseCompleteRequestArgs(string productId, 
                                                        string categoryId, 
                                                        string freeTrialDownYn,
                                                        string totalAmount, 
                                                        string guid, 
                                                        string easyBuySetlement,
                                                        string isCompatible, 
                                                        string couponIssuedSeq, 
                                                        string key,
                                                        string galsaren,
                                                        string mnc,
                                                        string csc,
                                                        string paymentTypeId,
                                                        string cashId,
                                                        string cashPw)
            : base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, key, galsaren, mnc, csc)
        {
            _paymentTypeId = paymentTypeId;
            _cashId = cashId;
            _cashPw = cashPw;            
        }
        
    }

    public partial class AStorePrePaidPurchaseCompleteRequestArgs
    {

        /// <summary>
        /// Forwards the twelve shared values in the same way as the cyber-cash constructor, keeping
        /// only the payment type id.
        /// </summary>
        public AStorePrePaidPurchaseCompleteRequestArgs(string productId,
                                                        string categoryId,
                                                        string freeTrialDownYn,
                                                        string totalAmount,
                                                        string guid,
                                                        string easyBuySetlement,
                                                        string isCompatible,
                                                        string couponIssuedSeq,
                                                        string key,
                                                        string galsaren,
                                                        string mnc,
                                                        string csc,
                                                        string paymentTypeId)
            : base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, key, galsaren, mnc, csc)
        {
            _paymentTypeId = paymentTypeId;            
        }
    }


    /// <summary>
    /// Purchase request for one product, optionally tied to a phone's imei.
    /// </summary>
    public class AStorePurchaseRequestArgs : AStoreDeviceInfoRequstArgs
    {
        private string _productId;
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        public AStorePurchaseRequestArgs(string productId)
        {
            _productId = productId;
        }

        /// <summary>
        /// Asks about the purchase for the phone with imei.
        /// </summary>
        public AStorePurchaseRequestArgs(string productId, string imei)
            : this(productId)
        {
            Imei = imei;
        }

        public string Imei { get; private set; }

        protected override string GenerateArgumentStrings(string args)
        {
            var argument = string.Format("{0}&{1}={2}", args, "productId", ProductId);
            // The imei pair is added only when the two-argument constructor supplied a non-empty
            // value, and it always follows productId.
            if (!string.IsNullOrEmpty(Imei))
            {
                argument = string.Format("{0}&{1}={2}", argument, "imei", Imei);
            }

            return base.GenerateArgumentStrings(argument);
        }
    }
    
    public partial class AStoreMyCouponListRequestArgs
    {
    }

    public class AStoreSignUpRequestArgs : AStoreRequestArgs
    {
    }

    /// <summary>
    /// Sealed download request that sends deviceId, galsaren, mnc and csc from its own fields, because
    /// it derives from AStoreRequestArgs rather than the device-info args.
    /// </summary>
    public sealed partial class AStoreDownloadRequestArgs
    {

#region Implementation of IDownloadStatusItem

        #endregion
    }

    /// <summary>
    /// Re-download completion. Unlike the other device-info args, it keeps its own deviceId and
    /// writes it into the query itself, between userId and galsaren.
    /// </summary>
    public class AStoreReDownloadCompleteRequestArgs : AStoreDeviceInfoRequstArgs, IDownloadStatusItem
    {
        private string _shopId;
        private string _productId;
        private string _deviceId;
        private string _orderId;
        private string _emailId;
        private string _galsaren;
        private string _mnc;
        private string _csc;

        private string _itemKey;

        public AStoreReDownloadCompleteRequestArgs(string shopId, string productId, string deviceId, string orderId, string emailId, string key, string galsaren, string mnc, string csc)
        {
            _shopId = shopId;
            _productId = productId;
            _deviceId = deviceId;
            _orderId = orderId;
            _emailId = emailId;
            _itemKey = key;

            _galsaren = galsaren;
            _mnc = mnc;
            _csc = csc;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The emailId given to the constructor is sent under the name "userId". Eight pairs
            // are appended in this fixed order.
            var argument = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}&{13}={14}&{15}={16}", args, "shopId", _shopId,
                                                                                            "productId", _productId,
                                                                                            "orderId", _orderId,
                                                                                            "userId", _emailId,
                                                                                            "deviceId", _deviceId,
                                                                                            "galsaren", _galsaren,
                                                                                            "mnc", _mnc,
                                                                                            "csc", _csc);

            return base.GenerateArgumentStrings(argument);
        }

        #region Implementation of IDownloadStatusItem

        public string GetItemKey
        {
            get { return _itemKey; }
        }

        #endregion
    }

    /// <summary>
    /// Install request. It derives from AStoreRequestArgs directly and exposes its key through
    /// IDownloadStatusItem.
    /// </summary>
    public class AStoreInstallRequestArgs : AStoreRequestArgs, IDownloadStatusItem
    {
        /// <summary>
        /// These readonly fields are set only in the constructors. UserId and ProductId stay null
        /// when the three-argument overload is used.
        /// </summary>
        private readonly string OrderId;
        private readonly string Imei;

        private readonly string _itemKey;

        private readonly string UserId;
        private readonly string ProductId;

        public AStoreInstallRequestArgs(string orderId, string imei, string key)
        {
            OrderId = orderId;
            Imei = imei;

            _itemKey = key;

        }

        /// <summary>
        /// The install of productId for the signed-in user userId.
        /// </summary>
        public AStoreInstallRequestArgs(string orderId, string imei, string userId, string key, string productId)
            : this(orderId, imei, key)
        {
            UserId = userId;
            ProductId = productId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Unlike most overrides here, this one puts "?" in front of args; for example, args
            // "x=1", orderId "O9" and imei "I3" give "?x=1&orderId=O9&imei=I3".
            var argument = string.Format("?{0}&{1}={2}&{3}={4}", args, "orderId", OrderId, 
                                                                        "imei", Imei);
            // userId and productId are appended only when non-empty, so the three-argument
            // constructor produces just the orderId and imei pairs.
            if (!string.IsNullOrEmpty(UserId))
            {
                argument = string.Format("{0}&{1}={2}", argument, "userId", UserId);
            }

            if (!string.IsNullOrEmpty(ProductId))
            {
                argument = string.Format("{0}&{1}={2}", argument, "productId", ProductId);
            }

            return base.GenerateArgumentStrings(argument); 
        }

        #region Implementation of IDownloadStatusItem

        public string GetItemKey
        {
            get { return _itemKey; }
        }

        #endregion
    }

    /// <summary>
    /// Profile update request that turns seven MemberProfile values into query pairs.
    /// </summary>
    public class MemberProfileModifyArgs : AStoreRequestArgs 
    {
        /// <summary>
        /// Must not be null, because GenerateArgumentStrings reads its members without a check when
        /// the query is built.
        /// </summary>
        public readonly MemberProfile profileModel;
        public readonly Action<int, XDocument> Callback;

        /// <summary>
        /// Passes a null callback, so Callback stays null for this overload.
        /// </summary>
        public MemberProfileModifyArgs(MemberProfile profileModels)
            : this(profileModels, null)
        {
        }

        public MemberProfileModifyArgs(MemberProfile profileModels, Action<int, System.Xml.Linq.XDocument> callback)
            : base()
        {
            profileModel = profileModels;
            Callback = callback;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Prefixes "?" as the install args do. NewsAgreementYN is sent under the name
            // emailAgreement, and every value is inserted as given.
            var argument = string.Format("?{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}&{13}={14}", args,
                                                                            "firstName", profileModel.FirstName,  
                                                                            "lastName", profileModel.LastName,  
                                                                            "genderCode", profileModel.GenderCode,  
                                                                            "birthYear", profileModel.BirthYear,  
                                                                            "birthMonth", profileModel.BirthMonth,  
                                                                            "birthDate", profileModel.BirthDate,  
                                                                            "emailAgreement", profileModel.NewsAgreementYN);
            return base.GenerateArgumentStrings(argument);
        }
    }

    /// <summary>
    /// Holds the product a seller question is about. It has no GenerateArgumentStrings override, so
    /// the base builds its arguments.
    /// </summary>
    public class AskTheSellerArgs : AStoreRequestArgs
    {
        public readonly PurchaseProduct PurchaseProductData;

        public AskTheSellerArgs(PurchaseProduct product)
            : base()
        {
            PurchaseProductData = product;
        }
    }
    public partial class UserLoginRequestArgs
    {
    }
    public partial class AStoreSignInRequestArgs
    {

        /// <summary>
        /// Stores the credentials in the Id and Password members.
        /// </summary>
        public AStoreSignInRequestArgs(string id, string password)
        {
            Id = id;
            Password = password;
        }
    }

    public partial class MyProfileChangePasswordRequestArgs
    {
    }    
}
