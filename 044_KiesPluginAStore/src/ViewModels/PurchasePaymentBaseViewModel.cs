/*
 * Holds the state that a checkout popup binds to, and the shared steps around it. The constructor
 * takes the request address, the item key and the product from the manager's args.
 * ParsingPurchasePayment turns the server answer into PurchasePaymentModel, and the coupon steps
 * (apply, reset, filter, register) change flags that EnablePurchaseButtonByCondition combines into
 * IsEnabledPurchase. Coupon registration is a chain of two requests: createCoupon.as, and on
 * success the purchasePayment.as address again, whose coupon list is filtered against the selling
 * price and then replaces the model's list. Every bindable setter raises PropertyChanged under its
 * own name, even when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;

    /// <summary>
    /// The purchase and payment popup's shared part for every store (the Korean, Chinese and
    /// global checkouts derive from it): the product received for purchase, the purchase model
    /// built for it, and the coupon and purchase-button steps each checkout extends.
    /// </summary>
    public abstract class PurchasePaymentBaseViewModel : LayerPopupViewModelBase
    {
        private PurchasePayment _purchasePaymentModel;
        private bool _isVisibleCouponList;
        private bool _isFullDiscounted;
        /// <summary>
        /// These two start true, so other payment methods and vouchers stay usable until a coupon
        /// covers the whole price.
        /// </summary>
        private bool _isMultiPaymentUse = true;
        private bool _isVouchersUse = true;
        private bool _isCouponLoading;
        private bool _isApplyCoupon;
        private bool _isEnabledPurchase;
        private bool _isPgCardSetting;
        private string _easyBuyOnSetMessage;
        /// <summary>
        /// These strings start empty rather than null so bound text shows blank; only
        /// _easyBuyOnSetMessage starts as null.
        /// </summary>
        private string _easyBuyMessageHeader = string.Empty;
        private string _purchaseButtonContent = string.Empty;
        private string _inputCouponNum = string.Empty;
        private string _inputRegistCouponNum = string.Empty;
        private string _warningMessage = string.Empty;
        private Visibility _showWarningMessage = Visibility.Collapsed;
        private TermPrice _currentTermPrice;

        /// <summary>
        /// args is the AStorePurchaseNPaymentArgs the manager opens this popup with: the
        /// purchasePayment.as address, the download item's key and the product to buy.
        /// </summary>
        protected PurchasePaymentBaseViewModel(AStoreManagedArgs args)
        {
            // Args of any other type leave the uri, the key and the product null, so later steps
            // such as DoRegistCoupon and SetTermLimitedInfo check for a null product.
            AStorePurchaseNPaymentArgs purchaseArgs = args as AStorePurchaseNPaymentArgs;
            if (purchaseArgs != null)
            {
                PurchasePaymentReqUri = purchaseArgs.BuyUri;
                ItemKey = purchaseArgs.ItemKey;
                ReceivedProduct = purchaseArgs.Product;
            }
        }

        #region Properties

        /// <summary>
        /// These three are set only in the constructor, so they stay fixed for the life of the
        /// popup.
        /// </summary>
        public string PurchasePaymentReqUri { get; private set; }

        public string ItemKey { get; private set; }

        public Product ReceivedProduct { get; private set; }

        /// <summary>
        /// The issued number of the coupon that is applied; empty when none is.
        /// </summary>
        public string CouponIssuedSEQ { get; protected set; }

        /// <summary>
        /// The free trial term of a trial or TnB product (set by SetTermLimitedInfo).
        /// </summary>
        public TermPrice TryTermPrice { get; protected set; }

        /// <summary>
        /// Assigning a new model does not reset the coupon state; InitPurchaseBtnCouponArea is a
        /// separate step.
        /// </summary>
        public PurchasePayment PurchasePaymentModel
        {
            get { return _purchasePaymentModel; }
            set
            {
                _purchasePaymentModel = value;
                OnPropertyChanged("PurchasePaymentModel");
            }
        }

        public TermPrice CurrentTermPrice
        {
            get { return _currentTermPrice; }
            set
            {
                _currentTermPrice = value;
                OnPropertyChanged("CurrentTermPrice");
            }
        }

        public bool IsVisibleCouponList
        {
            get { return _isVisibleCouponList; }
            set
            {
                _isVisibleCouponList = value;
                OnPropertyChanged("IsVisibleCouponList");
            }
        }

        public bool IsFullDiscounted
        {
            get { return _isFullDiscounted; }
            set
            {
                _isFullDiscounted = value;
                OnPropertyChanged("IsFullDiscounted");
            }
        }

        public bool IsMultiPaymentUse
        {
            get { return _isMultiPaymentUse; }
            set
            {
                _isMultiPaymentUse = value;
                OnPropertyChanged("IsMultiPaymentUse");
            }
        }

        public bool IsVouchersUse
        {
            get { return _isVouchersUse; }
            set
            {
                _isVouchersUse = value;
                OnPropertyChanged("IsVouchersUse");
            }
        }

        public bool IsCouponLoading
        {
            get { return _isCouponLoading; }
            set
            {
                _isCouponLoading = value;
                OnPropertyChanged("IsCouponLoading");
            }
        }

        public bool IsApplyCoupon
        {
            get { return _isApplyCoupon; }
            set
            {
                _isApplyCoupon = value;
                OnPropertyChanged("IsApplyCoupon");
            }
        }

        public bool IsEnabledPurchase
        {
            get { return _isEnabledPurchase; }
            set
            {
                _isEnabledPurchase = value;
                OnPropertyChanged("IsEnabledPurchase");
            }
        }

        /// <summary>
        /// Raised when the card page of the payment gateway is to be shown (no easy buy yet).
        /// </summary>
        public bool IsPgCardSetting
        {
            get { return _isPgCardSetting; }
            set
            {
                _isPgCardSetting = value;
                OnPropertyChanged("IsPgCardSetting");
            }
        }

        public string EasyBuyOnSetMessage
        {
            get { return _easyBuyOnSetMessage; }
            set
            {
                _easyBuyOnSetMessage = value;
                OnPropertyChanged("EasyBuyOnSetMessage");
            }
        }

        public string EasyBuyMessageHeader
        {
            get { return _easyBuyMessageHeader; }
            set
            {
                _easyBuyMessageHeader = value;
                OnPropertyChanged("EasyBuyMessageHeader");
            }
        }

        public string PurchaseButtonContent
        {
            get { return _purchaseButtonContent; }
            set
            {
                _purchaseButtonContent = value;
                OnPropertyChanged("PurchaseButtonContent");
            }
        }

        public string InputCouponNum
        {
            get { return _inputCouponNum; }
            set
            {
                // A null value is stored as an empty string, so the getter never returns null.
                _inputCouponNum = value ?? string.Empty;
                OnPropertyChanged("InputCouponNum");
            }
        }

        public string InputRegistCouponNum
        {
            get { return _inputRegistCouponNum; }
            set
            {
                _inputRegistCouponNum = value ?? string.Empty;
                OnPropertyChanged("InputRegistCouponNum");
            }
        }

        /// <summary>
        /// The text of the coupon warning that ShowWarningMessage shows.
        /// </summary>
        public string WarningMessage
        {
            get { return _warningMessage; }
            set
            {
                _warningMessage = value;
                OnPropertyChanged("WarningMessage");
            }
        }

        public Visibility ShowWarningMessage
        {
            get { return _showWarningMessage; }
            set
            {
                _showWarningMessage = value;
                OnPropertyChanged("ShowWarningMessage");
            }
        }

        #endregion

        #region Steps each checkout extends

        /// <summary>
        /// Applies coupon to the shown price: its issued number goes with the purchase, and a
        /// coupon that covers the whole price needs no payment method.
        /// </summary>
        protected virtual void ApplyCoupon(Coupon coupon)
        {
            if (coupon == null || PurchasePaymentModel == null)
            {
                return;
            }

            double price = AStoreDataParsingUtil.ParseDoubleValue(PurchasePaymentModel.SellingPrice);
            CouponIssuedSEQ = coupon.CouponIssuedSEQ;
            IsApplyCoupon = true;
            // Worked example: with a selling price of "1000", a 10 percent rate coupon takes off
            // 100, so the price is not fully discounted and other payment stays on. A fixed coupon
            // of 1000 or more makes IsFullDiscounted true, which turns IsMultiPaymentUse off.
            IsFullDiscounted = GetCouponDiscount(coupon, price) >= price;
            IsMultiPaymentUse = !IsFullDiscounted;
        }

        protected virtual void ResetCouponDiscount()
        {
            // This undoes the four values that ApplyCoupon sets. Unlike InitPurchaseBtnCouponArea,
            // it leaves the voucher flag, the coupon list and the warning as they are.
            CouponIssuedSEQ = string.Empty;
            IsApplyCoupon = false;
            IsFullDiscounted = false;
            IsMultiPaymentUse = true;
        }

        /// <summary>
        /// The purchase can be sent once the answer is in, no coupon is being registered and the
        /// coupon list is closed; each checkout adds its own conditions and can only turn it off.
        /// </summary>
        protected virtual void EnablePurchaseButtonByCondition()
        {
            // Example: with a model loaded and the coupon list closed, IsCouponLoading being true
            // still keeps the button off. The registration callbacks clear that flag and call this
            // method again, which turns the button back on.
            IsEnabledPurchase = PurchasePaymentModel != null && !IsCouponLoading && !IsVisibleCouponList;
        }

        /// <summary>
        /// A newly loaded model starts with no coupon applied and the coupon area closed.
        /// </summary>
        protected virtual void InitPurchaseBtnCouponArea()
        {
            CouponIssuedSEQ = string.Empty;
            IsApplyCoupon = false;
            IsFullDiscounted = false;
            IsMultiPaymentUse = true;
            // This also makes vouchers usable again, which ResetCouponDiscount does not touch.
            IsVouchersUse = true;
            IsVisibleCouponList = false;
            ShowWarningMessage = Visibility.Collapsed;
        }

        #endregion

        #region Answer parsing

        /// <summary>
        /// Reads a purchasePayment.as answer; the products and coupons it holds are read by
        /// AStoreModelParsingUtil.ParsingProductForPurchasePayment and ParsingCouponList.
        /// </summary>
        protected PurchasePayment ParsingPurchasePayment(XDocument xDoc)
        {
            XElement root = xDoc.Root;
            // Each value is read by element name under the root. The Yn flags go through
            // ParseBooleanValue, and prices stay as text until they are compared. Note that
            // availableYn fills AvailableDevice and buyYn fills IsPurchased.
            return new PurchasePayment
            {
                ProductId = AStoreXmlUtil.GetElementValue(root, "productId"),
                NormalPrice = AStoreXmlUtil.GetElementValue(root, "normalPrice"),
                SellingPrice = AStoreXmlUtil.GetElementValue(root, "sellingPrice"),
                ValidDate = AStoreXmlUtil.GetElementValue(root, "validDate"),
                Guid = AStoreXmlUtil.GetElementValue(root, "guid"),
                PgUri = AStoreXmlUtil.GetElementValue(root, "pgUri"),
                PgUri2 = AStoreXmlUtil.GetElementValue(root, "pgUri2"),
                EasyBuyYn = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(root, "easyBuyYn")),
                RentalYn = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(root, "rentalYn")),
                TnbYn = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(root, "tnbYn")),
                PpcYn = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(root, "ppcYn")),
                AvailableDevice = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(root, "availableYn")),
                IsPurchased = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(root, "buyYn"))
            };
        }

        protected ObservableCollection<Coupon> ParsingCouponList(XDocument xDoc)
        {
            // The parsed coupons are wrapped in a new collection, so the result can be bound and
            // later replaced as a whole.
            return new ObservableCollection<Coupon>(AStoreModelParsingUtil.ParsingCoupons(xDoc));
        }

        /// <summary>
        /// The coupons that can be used on price: none on a free price, and no fixed-amount coupon
        /// worth more than the price.
        /// </summary>
        protected ObservableCollection<Coupon> GetFilteredCouponList(IEnumerable<Coupon> coupons, string price)
        {
            ObservableCollection<Coupon> filtered = new ObservableCollection<Coupon>();
            double priceValue = AStoreDataParsingUtil.ParseDoubleValue(price);
            // No coupons, or a price of 0 or less, returns an empty collection and never null.
            if (coupons == null || priceValue <= 0)
            {
                return filtered;
            }

            foreach (Coupon coupon in coupons)
            {
                // Worked example: with a price of 500, a rate coupon always passes, a fixed coupon
                // of 500 passes because equal is allowed, and a fixed coupon of 600 is dropped.
                if (IsRateCoupon(coupon) || AStoreDataParsingUtil.ParseDoubleValue(coupon.DiscountPrice) <= priceValue)
                {
                    filtered.Add(coupon);
                }
            }

            return filtered;
        }

        /// <summary>
        /// Reads the terms of a trial, rental or TnB product from the answer (rentalTermArray and
        /// rentalPriceArray) into ReceivedProduct; its free trial term becomes TryTermPrice.
        /// </summary>
        protected void SetTermLimitedInfo(XDocument xDoc)
        {
            if (ReceivedProduct == null)
            {
                return;
            }

            // Both arrays must be present to overwrite the product's terms; if either one is
            // missing, the product keeps the terms it already had.
            string terms = AStoreXmlUtil.GetElementValue(xDoc.Root, "rentalTermArray");
            string prices = AStoreXmlUtil.GetElementValue(xDoc.Root, "rentalPriceArray");
            if (!string.IsNullOrEmpty(terms) && !string.IsNullOrEmpty(prices))
            {
                ReceivedProduct.SetRentalTermArray = terms;
                ReceivedProduct.SetRentalPriceArray = prices;
            }

            // Cleared first, so a product with no term list or no free-trial entry ends with null
            // rather than a term left over from an earlier answer.
            TryTermPrice = null;
            if (ReceivedProduct.TermPriceList != null)
            {
                TryTermPrice = ReceivedProduct.TermPriceList.FirstOrDefault(tp => tp.IsFreeTrial());
            }
        }

        #endregion

        #region Coupon registration

        /// <summary>
        /// Registers a coupon number for this product (createCoupon.as); on success the purchase
        /// answer is asked again so that the new coupon is listed, else the reason is shown.
        /// </summary>
        protected void DoRegistCoupon(string couponNum)
        {
            if (string.IsNullOrEmpty(couponNum))
            {
                // Empty input fails on the spot with the invalid-number warning, and nothing is
                // sent.
                IsCouponLoading = false;
                WarningMessage = StringResource.InvalidCouponNumber;
                ShowWarningMessage = Visibility.Visible;
                return;
            }

            string productId = ReceivedProduct != null ? ReceivedProduct.ProductID : string.Empty;
            // The number is uppercased with the invariant culture before sending. Without a
            // product, the product id goes out as an empty string.
            AStoreCreateCouponArgs args = new AStoreCreateCouponArgs(couponNum.ToUpperInvariant(), productId);
            // A missing Manager or a request id of 0 or less counts as not sent, so loading ends
            // here with no warning shown.
            if (Manager == null || Manager.RequestJob(AStoreServiceRequest.createCoupon, CallbackRegistCoupon, args) <= 0)
            {
                IsCouponLoading = false;
            }
        }

        private void CallbackRegistCoupon(int requestID, XDocument xDoc, object obj)
        {
            // Handles the createCoupon.as answer. Codes "1" to "4" each choose a warning text. Any
            // other code is logged and shown in a popup, and the warning area below is still made
            // visible with whatever text it already held.
            string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
            switch (resultCode)
            {
                case "0":
                    ShowWarningMessage = Visibility.Collapsed;
                    // On success the purchasePayment.as address is requested again and the method
                    // returns at once, so IsCouponLoading stays set until
                    // CallbackRefreshCouponList ends.
                    Manager.WebDataEngine.Request(PurchasePaymentReqUri, CallbackRefreshCouponList, string.Empty);
                    return;
                case "1":
                    WarningMessage = StringResource.AQuavilorApps106;
                    break;
                case "2":
                    WarningMessage = StringResource.InvalidCouponNumber;
                    break;
                case "3":
                    WarningMessage = StringResource.AQuavilorApps275;
                    break;
                case "4":
                    WarningMessage = StringResource.AQuavilorApps063;
                    break;
                default:
                    AStoreLogger.Error(string.Format("[PurchasePaymentBaseViewModel] An unhandled resultCode for createCoupon.as - resultCode : {0}", resultCode));
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode));
                    break;
            }

            // Every code except "0" ends here: the warning shows, loading ends and the purchase
            // button is recomputed.
            ShowWarningMessage = Visibility.Visible;
            IsCouponLoading = false;
            EnablePurchaseButtonByCondition();
        }

        private void CallbackRefreshCouponList(int requestID, XDocument xDoc, object obj)
        {
            // When the answer fails or there is no model, the old list and the typed numbers stay,
            // but loading still ends and the button is recomputed.
            if (AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode") == "0" && PurchasePaymentModel != null)
            {
                // The fresh list is filtered against the model's current selling price before it
                // replaces the old one, and both coupon input boxes are then cleared.
                PurchasePaymentModel.CouponList = GetFilteredCouponList(ParsingCouponList(xDoc), PurchasePaymentModel.SellingPrice);
                InputCouponNum = string.Empty;
                InputRegistCouponNum = string.Empty;
            }

            IsCouponLoading = false;
            EnablePurchaseButtonByCondition();
        }

        #endregion

        private static bool IsRateCoupon(Coupon coupon)
        {
            // A coupon counts as a rate coupon only when it has a rate and no fixed price; a
            // coupon with both is treated as fixed.
            return !string.IsNullOrEmpty(coupon.DiscountRate) && string.IsNullOrEmpty(coupon.DiscountPrice);
        }

        private static double GetCouponDiscount(Coupon coupon, double price)
        {
            if (IsRateCoupon(coupon))
            {
                // Example: a price of 2000 with a rate of "15" gives 2000 * 15 / 100 = 300.
                return price * AStoreDataParsingUtil.ParseDoubleValue(coupon.DiscountRate) / 100.0;
            }

            return AStoreDataParsingUtil.ParseDoubleValue(coupon.DiscountPrice);
        }
    }
}
