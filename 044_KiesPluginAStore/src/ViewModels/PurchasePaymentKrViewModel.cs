/*
 * Runs a purchase screen that takes payment either by phone bill with an auth number or by card.
 * The constructor starts the purchase-payment request. Its callback turns the XML reply into a
 * PurchasePayment model, adjusts prices for trial, rental and term-based products, filters the
 * coupons and sets up the purchase button area. Command properties lead to handlers that change
 * coupon, period, payment-method and carrier state, and most of them finish with
 * EnablePurchaseButtonByCondition so the button follows the current choices. DoPurchase sends the
 * chosen product down a try, rent or paid path, and the request jobs are queued on the UI
 * dispatcher. Card payment goes through a popup that calls back into DoInicisPurchaseProcess or
 * CancelInicisPurchaseProcess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers;
using System.Windows.Input;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Coupon, loading, popup and button state comes from PurchasePaymentBaseViewModel through
    /// base. Of the four overrides, only EnablePurchaseButtonByCondition and
    /// InitPurchaseBtnCouponArea add rules of their own.
    /// </summary>
    public class PurchasePaymentKrViewModel : PurchasePaymentBaseViewModel
    {
        private string _cyberCashBalance = string.Empty;
        /// <summary>
        /// The SSN and the mobile number are each typed in parts. Requests join the parts with no
        /// separator, so FirstSSN "123456" and SecondSSN "7" are sent as "1234567".
        /// </summary>
        private string _firstSSN = string.Empty;
        private string _secondSSN = string.Empty;
        private string _firstMobileNum = string.Empty;
        private string _secondMobileNum = string.Empty;
        private string _thirdMobileNum = string.Empty;
        /// <summary>
        /// OnPayment requires this to hold more than whitespace before a phone-bill purchase goes
        /// ahead.
        /// </summary>
        private string _authNum = string.Empty;

        private AStorePaymentMethodKr _tempPaymentMethod;
        /// <summary>
        /// InitPurchaseBtnCouponArea sets this to NOT_SELECTED. OnPaymentSelect changes it, and
        /// EnablePurchaseButtonByCondition forces it back to NOT_SELECTED whenever the price is
        /// fully discounted.
        /// </summary>
        private AStorePaymentMethodKr _paymentMethod;

        /// <summary>
        /// Stays empty until OnMobileCarrierSelect runs with a non-empty parameter.
        /// CheckMicroInputDataForAuthCode rejects an empty value, and GetCarrierMnc turns this name
        /// into the carrier code sent with requests.
        /// </summary>
        private string _currentSelectedCarrier = string.Empty;

        /// <summary>
        /// The purchase stays disabled while this is false, unless the price is fully discounted.
        /// </summary>
        private bool _isPurchaseAgree;

        private bool _isVisiblePaymentMethod;
        /// <summary>
        /// Only a successful auth-number reply sets this to true. Because the field is private and
        /// nothing here clears it, it stays true for the life of this view model.
        /// </summary>
        private bool _isRequestAuthNum;
        /// <summary>
        /// EnablePurchaseButtonByCondition sets this to true in the rental or trial-based case
        /// where the product is free and not yet purchased. Nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool _isFreeProductYn;

        #region Getters & Setters


        /// <summary>
        /// Each command getter builds its RelayCommand on first read and returns that same instance
        /// afterwards. Every command passes the command parameter straight to its handler.
        /// </summary>
        public ICommand ViewMyCouponCommand
        {
            get
            {
                if (_viewMyCouponCommand == null)
                {
                    _viewMyCouponCommand = new RelayCommand((param) => OnViewMyCoupon(param));
                }
                return _viewMyCouponCommand;
            }
        }

        /// <summary>
        /// This opens the same coupon list as ViewMyCouponCommand; the only difference is that it
        /// clears the registration input field instead.
        /// </summary>
        public ICommand RegisterMyCouponCommand
        {
            get
            {
                if (_registerMyCouponCommand == null)
                {
                    _registerMyCouponCommand = new RelayCommand((param) => OnRegisterMyCoupon(param));
                }
                return _registerMyCouponCommand;
            }
        }

        /// <summary>
        /// Leads to OnPayment, which checks the phone-bill fields before DoPurchase runs.
        /// </summary>
        public ICommand PaymentCommand
        {
            get
            {
                if (_paymentCommand == null)
                {
                    _paymentCommand = new RelayCommand((param) => OnPayment(param));
                }
                return _paymentCommand;
            }
        }

        public ICommand CancelCommand
        {
            get 
            { 
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand((param) => OnCancel(param));
                }
                return _cancelCommand; 
            }
        }

        public ICommand InputCouponCommand
        {
            get
            {
                if (_inputCouponCommand == null)
                {
                    _inputCouponCommand = new RelayCommand((param) => OnInputCoupon(param));
                }
                return _inputCouponCommand;
            }
        }

        public ICommand SelectCouponCommand
        {
            get
            {
                if (_selectCouponCommand == null)
                {
                    _selectCouponCommand = new RelayCommand((param) => OnSelectCoupon(param));
                }
                return _selectCouponCommand;
            }
        }

        public ICommand CancelCouponCommand
        {
            get
            {
                if (_cancelCouponCommand == null)
                {
                    _cancelCouponCommand = new RelayCommand((param) => OnCancelCoupon(param));
                }
                return _cancelCouponCommand;
            }
        }

        public ICommand InputRegistCouponCommand
        {
            get
            {
                if (_inputRegistCouponCommand == null)
                {
                    _inputRegistCouponCommand = new RelayCommand((param) => OnInputRegistCoupon(param));
                }
                return _inputRegistCouponCommand;
            }
        }

        public ICommand CancelRegistCouponCommand
        {
            get
            {
                if (_cancelRegistCouponCommand == null)
                {
                    _cancelRegistCouponCommand = new RelayCommand((param) => OnCancelRegistCoupon(param));
                }
                return _cancelRegistCouponCommand;
            }
        }

        public ICommand DiscountCancelCommand
        {
            get
            {
                if (_discountCancelCommand == null)
                {
                    _discountCancelCommand = new RelayCommand((param) => OnDiscountCancel(param));
                }
                return _discountCancelCommand;
            }
        }

        public ICommand PeriodSelectCommand
        {
            get
            {
                if (_periodSelectCommand == null)
                {
                    _periodSelectCommand = new RelayCommand((param) => OnPeriodSelect(param));
                }
                return _periodSelectCommand;
            }
        }

        /// <summary>
        /// Leads to OnRequestAuthNum. A success here is the only way to unlock the purchase button
        /// for phone-bill payment.
        /// </summary>
        public ICommand RequestAuthNumCommand
        {
            get
            {
                if (_requestAuthNumCommand == null)
                {
                    _requestAuthNumCommand = new RelayCommand((param) => OnRequestAuthNum(param));
                }
                return _requestAuthNumCommand;
            }
        }

        public ICommand OpenPaymentTCCommand
        {
            get
            {
                if (_openPaymentTCCommand == null)
                {
                    _openPaymentTCCommand = new RelayCommand((param) => OnOpenPaymentTC(param));
                }
                return _openPaymentTCCommand;
            }
        }

        /// <summary>
        /// The parameter is compared as text against the integer value of MOBILE_PAYMENT. Any other
        /// value selects card payment.
        /// </summary>
        public ICommand PaymentSelectCommand
        {
            get
            {
                if (_paymentSelectCommand == null)
                {
                    _paymentSelectCommand = new RelayCommand((param) => OnPaymentSelect(param));
                }
                return _paymentSelectCommand;
            }
        }

        /// <summary>
        /// The parameter is the index of the chosen carrier as a string, such as "0", "1" or "2".
        /// </summary>
        public ICommand MobileCarrierSelectCommand
        {
            get
            {
                if (_mobileCarrierSelectCommand == null)
                {
                    _mobileCarrierSelectCommand = new RelayCommand((param) => OnMobileCarrierSelect(param));
                }
                return _mobileCarrierSelectCommand;
            }
        }

        /// <summary>
        /// Only InitPurchaseBtnCouponArea sets this to true, and it does so for every product
        /// except a trial with no ValidDate.
        /// </summary>
        public bool IsVisiblePaymentMethod
        {
            get
            {
                return _isVisiblePaymentMethod;
            }
            set
            {
                _isVisiblePaymentMethod = value;
                OnPropertyChanged("IsVisiblePaymentMethod");
            }
        }

        /// <summary>
        /// The setter only raises the change notification. Callers that change the method call
        /// EnablePurchaseButtonByCondition themselves.
        /// </summary>
        public AStorePaymentMethodKr PaymentMethod
        {
            get
            {
                return _paymentMethod;
            }
            set
            {
                _paymentMethod = value;
                OnPropertyChanged("PaymentMethod");
            }
        }

        /// <summary>
        /// IsMinorAuthNum reads the first two characters as year digits and characters 2 to 5 as
        /// month and day, so it needs at least six characters.
        /// </summary>
        public string FirstSSN
        {
            get
            {
                return _firstSSN;
            }
            set
            {
                _firstSSN = value;
                OnPropertyChanged("FirstSSN");
            }
        }

        /// <summary>
        /// The first character of this part chooses the century prefix in IsMinorAuthNum.
        /// </summary>
        public string SecondSSN
        {
            get
            {
                return _secondSSN;
            }
            set
            {
                _secondSSN = value;
                OnPropertyChanged("SecondSSN");
            }
        }

        public string FirstMobileNum
        {
            get
            {
                return _firstMobileNum;
            }
            set
            {
                _firstMobileNum = value;
                OnPropertyChanged("FirstMobileNum");
            }
        }

        public string SecondMobileNum
        {
            get
            {
                return _secondMobileNum;
            }
            set
            {
                _secondMobileNum = value;
                OnPropertyChanged("SecondMobileNum");
            }
        }

        public string ThirdMobileNum
        {
            get
            {
                return _thirdMobileNum;
            }
            set
            {
                _thirdMobileNum = value;
                OnPropertyChanged("ThirdMobileNum");
            }
        }

        public string AuthNum
        {
            get
            {
                return _authNum;
            }
            set
            {
                _authNum = value;
                OnPropertyChanged("AuthNum");
            }
        }

        public bool IsFreeProductYn
        {
            get
            {
                return _isFreeProductYn;
            }
            set
            {
                _isFreeProductYn = value;
                OnPropertyChanged("IsFreeProductYn");
            }
        }

        /// <summary>
        /// The setter re-evaluates the purchase button at once, so ticking the agreement can enable
        /// the purchase without any other action.
        /// </summary>
        public bool IsPurchaseAgree
        {
            get
            {
                return _isPurchaseAgree;
            }
            set
            {
                _isPurchaseAgree = value;
                OnPropertyChanged("IsPurchaseAgree");
                EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// Returns an empty string until CallbackPurchasePayment has assigned PurchasePaymentModel.
        /// </summary>
        public string GetSellingPrice
        {
            get
            {
                if (base.PurchasePaymentModel != null)
                {
                    return base.PurchasePaymentModel.SellingPrice;
                }

                return string.Empty;
            }
        }
        #endregion

        #region Commands
        private RelayCommand _viewMyCouponCommand; 
        private RelayCommand _registerMyCouponCommand; 
        private RelayCommand _paymentCommand;
        private RelayCommand _cancelCommand;
        private RelayCommand _selectCouponCommand;
        private RelayCommand _cancelCouponCommand;
        private RelayCommand _inputCouponCommand;
        private RelayCommand _inputRegistCouponCommand;
        private RelayCommand _cancelRegistCouponCommand;
        private RelayCommand _discountCancelCommand;
        private RelayCommand _periodSelectCommand;
        private RelayCommand _requestAuthNumCommand;
        private RelayCommand _openPaymentTCCommand;
        private RelayCommand _paymentSelectCommand;
        private RelayCommand _mobileCarrierSelectCommand;
        #endregion

        #region CTOR
        /// <summary>
        /// The base is built from args first, and then LoadModel starts the request.
        /// PurchasePaymentModel stays null until CallbackPurchasePayment assigns it.
        /// </summary>
        public PurchasePaymentKrViewModel(AStoreManagedArgs args) : base(args)
        {
            InitPurchasePayment();
        } 

        private void InitPurchasePayment()
        {
            LoadModel();
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// Handles the purchase-payment reply. A logged-out user or a product without phone billing
        /// closes the window before the result code is looked at. Result "0" builds the model, and
        /// any other result shows a network error and closes. The model is assigned to base before
        /// the button area is initialised, because both InitPurchaseBtnCouponArea and
        /// EnablePurchaseButtonByCondition read it.
        /// </summary>
        private void CallbackPurchasePayment(int requestID, XDocument xDoc, object obj)
        {  
            string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                base.Close("close");
                return;
            }

            if (base.ReceivedProduct != null && !base.ReceivedProduct.PhoneBillingYn)
            {
                AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] Cannot purchase {0} because {0}'s phoneBillingYn is false!!", base.ReceivedProduct.ProductName));
                base.Close("close");
                return;
            }

            switch (resultCode)
            {
                case "0":

                    PurchasePayment purchasePayment = ParsingPurchasePayment(xDoc);

                    double normalPrice = AStoreDataParsingUtil.ParseDoubleValue(purchasePayment.NormalPrice);
                    double sellingPrice = AStoreDataParsingUtil.ParseDoubleValue(purchasePayment.SellingPrice);

                    // When both prices parse to the same value, for example "3000" and "3000",
                    // NormalPrice is cleared, so the model carries a separate normal price only
                    // when there is a discount.
                    if (normalPrice == sellingPrice)
                    {
                        purchasePayment.NormalPrice = string.Empty;
                    }

                    // TRY and RENT products always take their term-limited details from the reply.
                    // PAID products take them only when TnbYn parses as true.
                    if (base.ReceivedProduct.BizType == AStoreProductBizType.TRY || base.ReceivedProduct.BizType == AStoreProductBizType.RENT)
                    {
                        SetTermLimitedInfo(xDoc);
                    }
                    else if (base.ReceivedProduct.BizType == AStoreProductBizType.PAID)
                    {
                        if (AStoreDataParsingUtil.ParseBooleanValue(base.ReceivedProduct.TnbYn))
                        {
                            SetTermLimitedInfo(xDoc);

                            // For a PAID product whose TnbYn is true, the term price list must not
                            // be empty. If it is empty, an error is shown and the window closes.
                            ObservableCollection<TermPrice> termPrices = AStoreCollectionUtil.ToObservableCollection<TermPrice>(base.ReceivedProduct.TermPriceList);

                            if (termPrices == null || termPrices.Count < 1)
                            {
                                AStoreLogger.Error("[PurchasePaymentKrViewModel] It's trial-expired case but there is no metadata about permanent purchase in rentalTermArray, rentalPriceArray!");
                                base.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);

                                base.Close("close");
                                return;
                            }

                            // The first entry that is not a free trial supplies the selling price,
                            // both on the model and on ReceivedProduct. If every entry is a free
                            // trial, the parsed selling price is kept.
                            foreach (TermPrice termPrice in termPrices)
                            {
                                if (termPrice.IsFreeTrial() == false)
                                {
                                    purchasePayment.SellingPrice = termPrice.Price;
                                    base.ReceivedProduct.SellingPrice = termPrice.Price;
                                    break;
                                }
                            }
                        }
                    }

                    // Every product type except TRY has to pass CheckCanPurchaseByCreditCard on
                    // its term list. If it fails, a message is shown and the window closes once
                    // the user dismisses it.
                    if (base.ReceivedProduct.BizType != AStoreProductBizType.TRY &&
                        !AStoreUtil.CheckCanPurchaseByCreditCard(base.ReceivedProduct.TermPriceList))
                    {
                        AStoreMessageBoxNormal messageID = AStoreMessageBoxNormal.NormalValidationSelectOnePeriod;
                        Action<MessageBoxResult> closeAction = delegate(MessageBoxResult result)
                                                                     {
                                                                         Close("close");
                                                                     };

                        base.OpenMessageLayerPopup(messageID, closeAction);
                        return;
                    }

                    // The recommended product whose ID matches the purchased product takes the
                    // final selling price and a device label. For example, a pet name "Tab" with
                    // device ID "X1" gives "Tab(X1)". Only the first match is changed.
                    IEnumerable<Product> recommendedProducts = AStoreModelParsingUtil.ParsingProductForPurchasePayment(xDoc);

                    if (recommendedProducts != null)
                    {
                        purchasePayment.Products = AStoreCollectionUtil.ToObservableCollection<Product>(recommendedProducts);

                        foreach (Product product in purchasePayment.Products)
                        {
                            if (product.ProductID == purchasePayment.ProductId)
                            {
                                product.SellingPrice = purchasePayment.SellingPrice;
                                product.AvailableDevice = string.Format("{0}({1})",
                                    AStoreUtil.GetRawPetName(Manager.CurrentSelectedDeviceName),
                                    Manager.CurrentSelectedDeviceID);

                                break;
                            }
                        }
                    }

                    // Coupons are filtered against the final selling price, which the TnbYn branch
                    // above may already have replaced.
                    ObservableCollection<Coupon> couponList = ParsingCouponList(xDoc);
                    purchasePayment.CouponList = GetFilteredCouponList(couponList, purchasePayment.SellingPrice);

                    // PurchaseProduct is a clone of ReceivedProduct, so the price changes that
                    // OnPeriodSelect makes later affect the clone.
                    purchasePayment.PurchaseProduct = base.ReceivedProduct.Clone();
                    base.PurchasePaymentModel = purchasePayment;
                    InitPurchaseBtnCouponArea();
                    EnablePurchaseButtonByCondition();
                    break;
                // Any result code other than "0" ends here: the error is logged, a network-error
                // popup is shown and the window closes.
                default:
                    AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] An unhandled resultCode for purchasePayment.as - resultCode : {0}", resultCode));
                    Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);

                    base.Close("close");
                    break;
            }
            
            // Loading is cleared after either switch branch. The early returns above leave this
            // method before this line.
            base.IsLoading = false;
        }

        /// <summary>
        /// Handles the auth-number reply. Result "0" marks the auth number as requested, shows an
        /// info popup and refreshes the button. Codes 5800 to 5804 each show their own resource
        /// text with the secondary code in brackets. Any other code shows a generic text with both
        /// codes.
        /// </summary>
        private void CallbackCheckMicroAuthCode(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
            string danalCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "danalCode");

            switch (resultCode)
            {
                case "0":
                    // Setting this before EnablePurchaseButtonByCondition runs lets phone-bill
                    // payment pass that method's auth check straight away.
                    _isRequestAuthNum = true;
                    base.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps551));
                    EnablePurchaseButtonByCondition();
                    break;
                case "5800":
                    AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] An error has occurred while request auth num for micro payment! resultCode : {0}, danalCode : {1}", resultCode, danalCode));
                    // With the message text M and a secondary code d, the popup reads "M [d]".
                    ShowErrorMessageLayerPopup(string.Format("{0} [{1}]", StringResource.AQuavilorApps542, danalCode));
                    break;
                case "5801":
                    AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] An error has occurred while request auth num for micro payment! resultCode : {0}, danalCode : {1}", resultCode, danalCode));
                    ShowErrorMessageLayerPopup(string.Format("{0} [{1}]", StringResource.AQuavilorApps548, danalCode));
                    break;
                case "5802":
                    AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] An error has occurred while request auth num for micro payment! resultCode : {0}, danalCode : {1}", resultCode, danalCode));
                    ShowErrorMessageLayerPopup(string.Format("{0} [{1}]", StringResource.AQuavilorApps538, danalCode));
                    break;
                case "5803":
                    AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] An error has occurred while request auth num for micro payment! resultCode : {0}, danalCode : {1}", resultCode, danalCode));
                    ShowErrorMessageLayerPopup(string.Format("{0} [{1}]", StringResource.AQuavilorApps537, danalCode));
                    break;
                case "5804":
                    AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] An error has occurred while request auth num for micro payment! resultCode : {0}, danalCode : {1}", resultCode, danalCode));
                    ShowErrorMessageLayerPopup(string.Format("{0} [{1}]", StringResource.AQuavilorApps550, danalCode));
                    break;
                default:
                    AStoreLogger.Error(string.Format("[PurchasePaymentKrViewModel] An unhandled resultCode for checkMicroAuthCode.as for Mobile Payment - resultCode : {0}, danalCode : {1}", resultCode, danalCode));
                    // For an unlisted result r with secondary code d, the popup reads "M [r-d]",
                    // so both codes are visible.
                    ShowErrorMessageLayerPopup(string.Format("{0} [{1}-{2}]", StringResource.AQuavilorApps308, resultCode, danalCode));
                    break;
            }

            // Loading is cleared whatever result came back, which matches OnRequestAuthNum setting
            // it before the request.
            base.IsLoading = false;
        }
        #endregion

        /// <summary>
        /// When Manager is null, nothing is requested and loading is never set. When it is set,
        /// CallbackPurchasePayment clears loading on its normal paths.
        /// </summary>
        private void LoadModel()
        {
            if (Manager != null)
            {
                base.IsLoading = true;
                Manager.WebDataEngine.Request(base.PurchasePaymentReqUri, CallbackPurchasePayment, string.Empty);
            }
        }

        #region Actions To Command
        /// <summary>
        /// Does anything only while the coupon list is hidden. It clears the typed coupon number
        /// before showing the list.
        /// </summary>
        private void OnViewMyCoupon(object param)
        {
            if (base.IsVisibleCouponList == false)
            {
                InputCouponNum = string.Empty;
                base.IsVisibleCouponList = true;
                EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// Works like OnViewMyCoupon but clears the registration input instead.
        /// </summary>
        private void OnRegisterMyCoupon(object param)
        {
            if (base.IsVisibleCouponList == false)
            {
                InputRegistCouponNum = string.Empty;
                base.IsVisibleCouponList = true;
                EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// A fully discounted order skips every check. For phone-bill payment, the auth number must
        /// be non-blank and the SSN, number, carrier and age checks run again, because the inputs
        /// can change after the auth number was requested. Card payment has no checks here.
        /// </summary>
        private void OnPayment(object param)
        {
            if (base.IsFullDiscounted == false)
            {
                if (PaymentMethod == AStorePaymentMethodKr.MOBILE_PAYMENT)
                {
                    if (string.IsNullOrEmpty(AuthNum.Trim()))
                    {
                        ShowErrorMessageLayerPopup(StringResource.AQuavilorApps537);
                        return;
                    }

                    if (!CheckMicroInputDataForAuthCode())
                    {
                        return;
                    }
                }
            }

            DoPurchase();
        }

        private void OnCancel(object param)
        {
            base.Close("close");
        }

        /// <summary>
        /// Sets coupon loading, then passes the trimmed number to DoRegistCoupon, so leading and
        /// trailing spaces the user typed are dropped.
        /// </summary>
        private void OnInputCoupon(object param)
        {
            base.IsCouponLoading = true;
            string couponNum = InputCouponNum.Trim();
            DoRegistCoupon(couponNum);
        }

        /// <summary>
        /// A parameter that is not a Coupon is ignored. A valid coupon is applied, the list is
        /// hidden and the button is re-evaluated.
        /// </summary>
        private void OnSelectCoupon(object param)
        {
            Coupon selectedCoupon = param as Coupon;

            if (selectedCoupon != null)
            {
                ApplyCoupon(selectedCoupon);

                base.IsVisibleCouponList = false;

                EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// Hides the list and the warning without changing any coupon that is already applied.
        /// </summary>
        private void OnCancelCoupon(object param)
        {
            base.IsVisibleCouponList = false;

            base.ShowWarningMessage = Visibility.Collapsed;

            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// Same flow as OnInputCoupon, but it reads the registration input field.
        /// </summary>
        private void OnInputRegistCoupon(object param)
        {
            base.IsCouponLoading = true;
            string couponNum = InputRegistCouponNum.Trim();
            DoRegistCoupon(couponNum);
        }

        /// <summary>
        /// Does exactly the same as OnCancelCoupon.
        /// </summary>
        private void OnCancelRegistCoupon(object param)
        {
            base.IsVisibleCouponList = false;

            base.ShowWarningMessage = Visibility.Collapsed;

            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// Leaves the full-discount state and re-enables multi-payment. ResetCouponDiscount runs
        /// before the button is re-evaluated, so the button check sees the undiscounted state.
        /// </summary>
        private void OnDiscountCancel(object param)
        {
            base.IsFullDiscounted = false;
            base.IsMultiPaymentUse = true;

            ResetCouponDiscount();

            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// Switching the rental period rebuilds the model around the new term price. An applied
        /// coupon is dropped first, then a copied model gets the new selling price, and the coupon
        /// list is re-filtered against that price.
        /// </summary>
        private void OnPeriodSelect(object param)
        {
            TermPrice selectedTermPrice = param as TermPrice;

            if (selectedTermPrice != null)
            {
                CurrentTermPrice = selectedTermPrice;

                base.IsVisibleCouponList = false;

                base.IsVouchersUse = true;
                base.IsMultiPaymentUse = true;

                EnablePurchaseButtonByCondition();

                // Any applied coupon is removed, so the new term starts with no discount.
                if (base.IsApplyCoupon)
                {
                    base.IsApplyCoupon = false;
                    ResetCouponDiscount();
                }

                // Built from the current model through the copy constructor. Its SellingPrice and
                // its PurchaseProduct price both take the selected term's price.
                PurchasePayment nextPurchasePayment = new PurchasePayment(base.PurchasePaymentModel);

                nextPurchasePayment.SellingPrice = selectedTermPrice.Price;
                nextPurchasePayment.PurchaseProduct.SellingPrice = selectedTermPrice.Price;

                ObservableCollection<Product> recommendedProductList = nextPurchasePayment.Products;
                base.PurchasePaymentModel.Products = null;

                // Only the recommended entry matching the product ID gets the new price; all other
                // entries keep theirs.
                foreach (Product recommendedProduct in recommendedProductList)
                {
                    if (recommendedProduct.ProductID == nextPurchasePayment.ProductId)
                    {
                        recommendedProduct.SellingPrice = nextPurchasePayment.SellingPrice;
                        break;
                    }
                }

                ObservableCollection<Coupon> originCouponList = new ObservableCollection<Coupon>(base.PurchasePaymentModel.CouponList);

                base.PurchasePaymentModel = nextPurchasePayment;
                base.PurchasePaymentModel.CouponList = null;
                base.PurchasePaymentModel.Products = null;

                // Coupons are filtered again against the selected term's price. For example, a
                // term priced "5000" keeps only the coupons that GetFilteredCouponList accepts for
                // "5000".
                ObservableCollection<Coupon> couponList = GetFilteredCouponList(nextPurchasePayment.CouponList, selectedTermPrice.Price);

                base.PurchasePaymentModel.CouponList = couponList;
                base.PurchasePaymentModel.Products = recommendedProductList;
            }
        }

        /// <summary>
        /// The inputs are checked locally first, and an invalid entry stops here with a popup. The
        /// request needs Manager and the model's PurchaseProduct. Loading is set before the job and
        /// cleared by CallbackCheckMicroAuthCode.
        /// </summary>
        private void OnRequestAuthNum(object param)
        {
            if (!CheckMicroInputDataForAuthCode())
            {
                return;
            }

            if (Manager != null &&
                base.PurchasePaymentModel.PurchaseProduct != null)
            {
                // Sends product and app IDs, the user key, the carrier code from GetCarrierMnc,
                // the joined SSN and number, fixed literal codes, the carrier name and the email
                // ID.
                AStoreKorMicroAuthRequestArgs args_checkMicroAuthCode = new AStoreKorMicroAuthRequestArgs(
                    base.PurchasePaymentModel.PurchaseProduct.ProductID,
                    base.PurchasePaymentModel.PurchaseProduct.AppID, 
                    Manager.CurrentGALSAREN,
                    GetCarrierMnc(_currentSelectedCarrier), 
                    (FirstSSN + SecondSSN),
                    (FirstMobileNum + SecondMobileNum + ThirdMobileNum), 
                    "K", 
                    "01",
                    "A", 
                    _currentSelectedCarrier, 
                    Manager.CurrentEMailID);


                base.IsLoading = true;
                RequestJob(AStoreServiceRequest.checkMicroAuthCode, CallbackCheckMicroAuthCode, args_checkMicroAuthCode);
            }
        }
        /// <summary>
        /// The checks run in order: blank fields, then a missing carrier, then the age check. Only
        /// the first failure is shown, each in one error popup, and any failure returns false.
        /// </summary>
        private bool CheckMicroInputDataForAuthCode()
        {
            bool result = true;

            if (string.IsNullOrEmpty(FirstSSN) ||
                string.IsNullOrEmpty(SecondSSN) ||
                string.IsNullOrEmpty(FirstMobileNum) ||
                string.IsNullOrEmpty(SecondMobileNum) ||
                string.IsNullOrEmpty(ThirdMobileNum))
            {
                ShowErrorMessageLayerPopup(StringResource.LeftBlank);
                result = false;
            }
            else if (string.IsNullOrEmpty(_currentSelectedCarrier))
            {
                ShowErrorMessageLayerPopup(StringResource.AQuavilorApps547);
                result = false;
            }
            else if (IsMinorAuthNum())
            {
                ShowErrorMessageLayerPopup(StringResource.AQuavilorApps535);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Opens a fixed terms page through AStoreUtil.LaunchWebUrl. The URL is not affected by the
        /// current model.
        /// </summary>
        private void OnOpenPaymentTC(object param)
        {
            AStoreUtil.LaunchWebUrl("http://web.teledit.com/Danal/Notice/help/quavilor/yak.html");
        }

        /// <summary>
        /// Sets both the temporary and the bound payment method, then re-evaluates the button. For
        /// card payment this can enable the purchase without any auth-number step.
        /// </summary>
        private void OnPaymentSelect(object param)
        {
            if (param.ToString() == ((int)AStorePaymentMethodKr.MOBILE_PAYMENT).ToString())
            {
                PaymentMethod = (_tempPaymentMethod = AStorePaymentMethodKr.MOBILE_PAYMENT);
            }
            else
            {
                PaymentMethod = (_tempPaymentMethod = AStorePaymentMethodKr.INICIS_CREDIT_CARD);
            }

            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// "0", "1" and "2" map to three named carriers. Any other non-empty value becomes
        /// "Unknown", which GetCarrierMnc turns into its fallback code. A null or empty parameter
        /// keeps the previous carrier, and the log line is still written.
        /// </summary>
        private void OnMobileCarrierSelect(object param)
        {
            string selectedCarrier = param as string;

            if (string.IsNullOrEmpty(selectedCarrier) == false)
            {
                switch(selectedCarrier)
                {
                    case "0" :
                        _currentSelectedCarrier = "SKT";
                        break;
                    case "1":
                        _currentSelectedCarrier = "KT";
                        break;
                    case "2":
                        _currentSelectedCarrier = "LGT";
                        break;
                    default :
                        _currentSelectedCarrier = "Unknown";
                        break;
                }                
            }

            AStoreLogger.Information(string.Format("[PurchasePaymentKrViewModel] Carrier has been changed to {0}!!", _currentSelectedCarrier));
        }
        #endregion


        /// <summary>
        /// Sends the model's PurchaseProduct down a path chosen by its business type. The
        /// phone-bill and not-selected cases close the window right away. The card case keeps the
        /// window open, so the card popup can still call DoInicisPurchaseProcess or
        /// CancelInicisPurchaseProcess on it.
        /// </summary>
        private void DoPurchase()
        {
            if (PurchasePaymentModel != null &&
                Manager != null)
            {
                Product purchaseProduct = PurchasePaymentModel.PurchaseProduct;

                if (purchaseProduct != null)
                    {
                    AStoreLogger.Information(string.Format("[PurchasePaymentKrViewModel] {0} product's biz type : {1}", purchaseProduct.ProductName, ((AStoreProductBizType)purchaseProduct.BizType).ToString()));

                    switch (purchaseProduct.BizType)
                    {
                        case AStoreProductBizType.TRY:
                            DoTryPurchase(purchaseProduct);
                            break;
                        case AStoreProductBizType.RENT:
                            DoRentPurchase(purchaseProduct, true);
                            break;
                        case AStoreProductBizType.PAID:

                            // A PAID product with no ValidDate is bought outright with an empty
                            // term. With a ValidDate it goes through DoRentPurchase, which takes
                            // the first term that is not a free trial.
                            if (string.IsNullOrEmpty(PurchasePaymentModel.ValidDate))
                            {
                                DoPaidPurchase(purchaseProduct, string.Empty);
                            }
                            else
                            {
                                DoRentPurchase(purchaseProduct, false);
                            }
                            break;
                        // Business types other than TRY, RENT and PAID log an error and close
                        // without purchasing.
                        default:
                            AStoreLogger.Error("[PurchasePaymentKrViewModel] FREE product never call PurchasePaymentViewModel!");
                            Close("close");
                            return;
                    }

                    // The try, rent and paid methods only queue their jobs through BeginInvoke, so
                    // this Close runs before those jobs execute.
                    if (PaymentMethod == AStorePaymentMethodKr.MOBILE_PAYMENT ||
                        PaymentMethod == AStorePaymentMethodKr.NOT_SELECTED)
                    {
                        Close(null);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a trial-completion request for the current trial term. When TryTermPrice is null,
        /// the window closes without a request. The job is queued on the dispatcher, not run
        /// inline.
        /// </summary>
        private void DoTryPurchase(Product product)
        {
            AStoreFreePurchaseCompleteRequestArgs args = null;
            string productId = product.ProductID;
            string categoryId = product.CategoryID;
            string isRequestComplete = "true";
            string rentalTerm = string.Empty;


            string mnc, csc;
            Manager.GetMncCsc(out mnc, out csc);

            if (TryTermPrice == null)
            {
                AStoreLogger.Error("[PurchasePaymentKrViewModel] Trial TermPrice is null!! cannot process Try purchase!");
                Close("close");
                return;
            }

            rentalTerm = TryTermPrice.GetRentalTerm();

            args = new AStoreFreePurchaseCompleteRequestArgs(productId, categoryId, isRequestComplete, base.ItemKey,
                Manager.CurrentGALSAREN, mnc, csc, rentalTerm);

            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Manager.DoTryPurchaseJob(args);
                }));
        }

        /// <summary>
        /// For an original rental, the term comes from the period the user picked, and stays empty
        /// if none was picked. For a PAID product with a ValidDate, the term comes from the first
        /// entry that is not a free trial, or stays empty if there is none.
        /// </summary>
        private void DoRentPurchase(Product product, bool isOriginalRent)
        {
            string term = string.Empty;

            if (isOriginalRent)
            {
                if (CurrentTermPrice != null)
                {
                    term = CurrentTermPrice.GetRentalTerm();
                }
            }
            else
            {
                foreach (TermPrice termPrice in product.TermPriceList)
                {
                    if (termPrice.IsFreeTrial() == false)
                    {
                        term = termPrice.GetRentalTerm();
                        break;
                    }
                }
            }

            DoPaidPurchase(product, term);
        }

        /// <summary>
        /// Builds the completion request for the chosen payment method. Card payment without a full
        /// discount does not queue a job here; it opens the card popup with an order URL and
        /// returns. Every other path queues DoPaidPurchaseJob on the dispatcher.
        /// </summary>
        private void DoPaidPurchase(Product product, string term)
        {
            string productId = product.ProductID;
            string categoryId = product.CategoryID;
            string validDate = string.Empty;
            string guid = PurchasePaymentModel.Guid;
            string isEasyBuyYn = PurchasePaymentModel.EasyBuyYn.ToString().ToLowerInvariant();
            string isCompatible = PurchasePaymentModel.AvailableDevice.ToString().ToLowerInvariant();
            string isAutoPayment = "false";
            string rentalTerm = term;
            AStorePurchaseCompleteRequestArgs args = null;

            // validDate holds a price, not a date. With a coupon sequence present it takes the
            // normal price, otherwise the selling price, and it is sent as the amount.
            if (!string.IsNullOrEmpty(CouponIssuedSEQ))
            {
                validDate = base.PurchasePaymentModel.NormalPrice;
            }
            else
            {
                validDate = PurchasePaymentModel.SellingPrice;
            }

            string mnc, csc;
            Manager.GetMncCsc(out mnc, out csc);

            // The not-selected case takes the card path as well, so a fully discounted order,
            // which EnablePurchaseButtonByCondition set to NOT_SELECTED, completes here without
            // payment details.
            if (PaymentMethod == AStorePaymentMethodKr.INICIS_CREDIT_CARD || PaymentMethod == AStorePaymentMethodKr.NOT_SELECTED)
            {
                if (base.IsFullDiscounted)
                {
                    args = new AStorePaidPurchaseCompleteRequestArgs(productId, categoryId, isAutoPayment, validDate, guid, isEasyBuyYn,
                    isCompatible, CouponIssuedSEQ, base.IsFullDiscounted, base.ItemKey, Manager.CurrentGALSAREN, mnc, csc, rentalTerm);
                }
                else
                {                       
                    // Eleven name and value pairs follow the store's order path, in a fixed order.
                    // string.Format inserts each value as-is, with no URL encoding.
                    string url = string.Format(
                    "{0}?{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}&{13}={14}&{15}={16}&{17}={18}&{19}={20}&{21}={22}", 
                    "https://" + Manager.GetCurrentStoreAddress + "/order/initInicisPayment.as",                    
                    "totalAmount", validDate, 
                    "guid", guid, 
                    "isCompatible", isCompatible,
                    "couponIssuedSeq", CouponIssuedSEQ, 
                    "productId", productId,
                    "categoryId", categoryId,
                    "galsaren", Manager.CurrentGALSAREN,
                    "mnc", mnc,
                    "csc", csc,
                    "rentalTerm", rentalTerm,
                    "deviceId", Manager.CurrentSelectedDeviceID);

                    

                    AStoreUrlArgs arg = new AStoreUrlArgs(url);
                    // The popup keeps this view model, so it can finish through
                    // DoInicisPurchaseProcess or cancel through CancelInicisPurchaseProcess.
                    arg.PurchasePaymentKrVM = this;

                    Popup(PopupName.CardSetting, arg);

                    return;
                }
            }
            else
            {
                // Phone-bill payment sends the same carrier, SSN and number fields as the auth
                // request, plus AuthNum and the coupon and discount state.
                args = new AStoreKorMicroPurchaseRequestArgs(productId, string.Empty, Manager.CurrentGALSAREN, GetCarrierMnc(_currentSelectedCarrier), (FirstSSN + SecondSSN),
                    (FirstMobileNum + SecondMobileNum + ThirdMobileNum), "K", "01", "K", _currentSelectedCarrier,
                    Manager.CurrentEMailID, AuthNum, categoryId, isAutoPayment, string.Empty, isCompatible, CouponIssuedSEQ,
                    IsFullDiscounted, ItemKey, rentalTerm);
            }

            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Manager.DoPaidPurchaseJob(args);
                }));
        }



        #region Micro Payment
        /// <summary>
        /// The three known carrier names each map to a fixed two-digit code. Any other name,
        /// including "Unknown" and the empty string, maps to a five-digit fallback.
        /// </summary>
        private string GetCarrierMnc(string carrierName)
        {
            string mnc = string.Empty;

            switch (carrierName)
            {
                case "SKT":
                    mnc = "05";
                    break;
                case "KT":
                    mnc = "08";
                    break;
                case "LGT":
                    mnc = "06";
                    break;
                default:
                    mnc = "99999";
                    break;
            }

            return mnc;
        }

        /// <summary>
        /// Works out an age from the SSN parts and returns true when it is under 18. Parts that are
        /// too short, with fewer than six or one characters, return false.
        /// </summary>
        private bool IsMinorAuthNum()
        {
            bool result = false;

            if (!string.IsNullOrEmpty(FirstSSN) &&
                !string.IsNullOrEmpty(SecondSSN) &&
                FirstSSN.Length >= 6 &&
                SecondSSN.Length >= 1)
            {
                int age = 0;

                string birthDay = string.Empty;
                // A second part starting with '1' or '2' gives the prefix "19". Any other first
                // character gives "20".
                if (SecondSSN[0] == '1' || SecondSSN[0] == '2')
                {
                    birthDay = "19";
                }
                else
                {
                    birthDay = "20";
                }

                // Both values are four-digit month-day strings, such as "0715", so the string
                // comparison orders them by month and then by day.
                string monthDay = FirstSSN.Substring(2, 4);
                string registedMonthDay = DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");

                int birthYear = AStoreDataParsingUtil.ParseIntValue((birthDay + FirstSSN.Substring(0, 2)));

                // If today's month-day sorts at or before the stored one, the age is the plain
                // difference of years; otherwise it is one less. For example, with today at
                // "0601", a stored "0715" keeps the full difference and a stored "0501" loses one
                // year.
                if (registedMonthDay.CompareTo(monthDay) <= 0)
                {
                    age = (DateTime.Now.Year - birthYear);
                }
                else
                {
                    age = (DateTime.Now.Year - birthYear - 1);
                }

                if(age < int.Parse("18"))
                {
                    result = true;
                }

            }

            return result;
        }
        #endregion

        /// <summary>
        /// Called by the card popup with the order details. The job is queued on the dispatcher and
        /// this window closes straight away.
        /// </summary>
        public void DoInicisPurchaseProcess(string shopId, string orderId, string productId, string categoryId)
        {
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Manager.DoInicisPurchaseJob(shopId, orderId, productId, categoryId);
                }));

            Close(null);
        }

        /// <summary>
        /// Only shows an error popup; this window and its state stay as they are, so the user can
        /// choose again.
        /// </summary>
        public void CancelInicisPurchaseProcess()
        {
            Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps580));
        }

        private void ShowErrorMessageLayerPopup(string msg)
        {
            base.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(msg));
        }

        /// <summary>
        /// Both coupon overrides only forward to the base implementation.
        /// </summary>
        protected override void ApplyCoupon(Coupon coupon)
        {
            base.ApplyCoupon(coupon);
        }

        protected override void ResetCouponDiscount()
        {
            base.ResetCouponDiscount();
        }

        /// <summary>
        /// The base rules run first. This override can only set IsEnabledPurchase to false, never
        /// to true. For a rental or trial-based product that is free and not yet purchased, it sets
        /// IsFreeProductYn and skips the payment checks. Otherwise it disables the purchase if no
        /// method is chosen, if phone-bill payment has no auth number yet, or if the agreement is
        /// not ticked. A full discount resets the method to NOT_SELECTED.
        /// </summary>
        protected override void EnablePurchaseButtonByCondition()
        {
            base.EnablePurchaseButtonByCondition();

            if (base.IsFullDiscounted == false)
            {
                if (base.PurchasePaymentModel.RentalYn || base.PurchasePaymentModel.TnbYn)
                {
                    PurchasePayment purchasePayment = base.PurchasePaymentModel;
                    if (!purchasePayment.IsPurchased && purchasePayment.PurchaseProduct.FreeYN == "true")
                    {
                        IsFreeProductYn = true;
                        return;
                    }
                }
                if (PaymentMethod == AStorePaymentMethodKr.NOT_SELECTED)
                {
                    base.IsEnabledPurchase = false;
                    return;
                }

                if (PaymentMethod == AStorePaymentMethodKr.MOBILE_PAYMENT &&
                    !_isRequestAuthNum)
                {
                    base.IsEnabledPurchase = false;
                    return;
                }

                if (IsPurchaseAgree == false)
                {
                    base.IsEnabledPurchase = false;
                    return;
                }
            }
            else
            {
                PaymentMethod = AStorePaymentMethodKr.NOT_SELECTED;
            }
        }

        /// <summary>
        /// The base set-up runs first, then the easy-buy text is cleared and the method reset. A
        /// trial with no ValidDate gets the try label and keeps the method section hidden. Every
        /// other product shows the method section, with the rent label for RENT and the purchase
        /// label for everything else.
        /// </summary>
        protected override void InitPurchaseBtnCouponArea()
        {
            base.InitPurchaseBtnCouponArea();

            Product product = PurchasePaymentModel.PurchaseProduct;

            base.EasyBuyMessageHeader = string.Empty;
            base.EasyBuyOnSetMessage = null;

            PaymentMethod = AStorePaymentMethodKr.NOT_SELECTED;

            if (product.BizType == AStoreProductBizType.TRY && string.IsNullOrEmpty(product.ValidDate))
            {
                PaymentMethod = AStorePaymentMethodKr.NOT_SELECTED;
                base.PurchaseButtonContent = StringResource.TryButtonStr;
            }
            else
            {
                IsVisiblePaymentMethod = true;

                if (product.BizType == AStoreProductBizType.RENT)
                {
                    base.PurchaseButtonContent = StringResource.AQuavilorApps401;
                }
                else
                {
                    base.PurchaseButtonContent = StringResource.PurchaseStr;
                }
            }
        }
    }
}
