/*
 * Drives a purchase payment screen that offers two balance-based payment methods: a cyber-cash
 * account and a prepaid card (PPC). Construction picks those two methods out of the shared
 * purchase-method list and requests purchase-payment data. CallbackPurchasePayment then builds
 * PurchasePaymentModel, fixes prices, filters coupons and, when PpcYn is set, chains a
 * card-balance request. User commands move PaymentCase between INIT, None and the registered or
 * not-registered state of each method, and EnablePurchaseButtonByCondition dims the purchase
 * button while no usable method is chosen. DoPurchase dispatches on product biz type, builds
 * request args for the chosen method and queues the job on the UI dispatcher.
 */
using System;
using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using System.Collections.ObjectModel;
using Kies.Plugin.AStore.Controllers;
using System.Windows.Input;
using System.Windows;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Globalization;



namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Extends the shared purchase-payment base with the two balance methods. The public methods at
    /// the end (balance updates, needed-balance check, method-info setter) are what any holder of
    /// this instance can call, and the popups opened here receive the instance as TempRef.
    /// </summary>
    public class PurchasePaymentCnViewModel : PurchasePaymentBaseViewModel, Kies.Plugin.AStore.Interfaces.IAStoreBalancePayment
    {       
        /// <summary>
        /// -1 means no cyber-cash entry is selected; InitPurchaseMethods moves it to 0 only when
        /// the cyber-cash method has at least one info entry.
        /// </summary>
        int _paymentSelectedIndex = -1;
        /// <summary>
        /// Same convention as PaymentSelectedIndex, but for the prepaid-card list.
        /// </summary>
        int _cardBanderSelectedIndex = -1;
        string _cyberCashBalance = string.Empty;
        string _cashInfo = string.Empty;
        string _prePaidCardInfo = string.Empty;
        /// <summary>
        /// Filled by InitPurchaseBtnCouponArea for non-try products and rewritten by
        /// SetChineseNoticeMsg whenever a method is chosen.
        /// </summary>
        string _chineseNoticeMessage = string.Empty;

        bool _isCyberCashVisible = false;
        bool _isPPCVisible = false;
        bool _isVisibleChina = false;
        /// <summary>
        /// Set by DoPaidPurchase when the card balance is short; DoPurchase reads it to decide
        /// which Close argument to use, then clears it.
        /// </summary>
        bool _notPpcRegistered = false;

        PurchaseMethod _cyberCashPurchaseMethod = null;
        PurchaseMethod _ppcPurchaseMethod = null;
        /// <summary>
        /// Holds the cyber-cash account id, password and method id from UpdateCyberCashBalance. A
        /// non-null value is what makes OnCyberCashSelect report CYBERCASH_REGISTERED and lets
        /// DoPaidPurchase build cyber-cash args. InitCyberCashBalance and OnCyberCashPayment reset
        /// it to null.
        /// </summary>
        CyberInfo _currentCyberInfo = null;
        /// <summary>
        /// Built only by SetPpcInfo after a successful balance check; it stays null until then. It
        /// feeds OnPPCSelect, CheckNeededBalance and the prepaid branch of DoPaidPurchase.
        /// </summary>
        PrepaidInfo _currentPrepaidInfo = null;
        /// <summary>
        /// Method info handed to the cyber-cash and prepaid-card popups. It starts as the first
        /// cyber-cash info after loading, and selections or SetPurchaseMethodInfoFromDialog replace
        /// it.
        /// </summary>
        PurchaseMethodInfo _currentMethodInfo = null;

        /// <summary>
        /// Payment state machine: INIT after loading, None after a period change, discount cancel
        /// or full discount, and a registered or not-registered value per method after a selection.
        /// </summary>
        AStoreChinaSelectCase _paymentCase;

        #region COMMAND DECLARATION

        RelayCommand _viewMyCouponCommand = null;
        /// <summary>
        /// Each command property builds its RelayCommand on first read and returns the cached one
        /// afterwards, so every binding shares a single instance per command.
        /// </summary>
        public ICommand ViewMyCouponCommand
        {
            get
            {
                if (_viewMyCouponCommand == null)
                    _viewMyCouponCommand = new RelayCommand(param => OnViewMyCoupon(param));
                return _viewMyCouponCommand;
            }
        }

        RelayCommand _registerMyCouponCommand = null;
        public ICommand RegisterMyCouponCommand
        {
            get
            {
                if (_registerMyCouponCommand == null)
                    _registerMyCouponCommand = new RelayCommand(param => OnRegisterMyCoupon(param));
                return _registerMyCouponCommand;
            }
        }

        RelayCommand _checkingAccountCommand = null;
        public ICommand CheckingAccountCommand
        {
            get
            {
                if (_checkingAccountCommand == null)
                    _checkingAccountCommand = new RelayCommand(param => OnCheckingAccount(param));
                return _checkingAccountCommand;
            }
        }

        RelayCommand _settingPPCCommand = null;
        public ICommand SettingPPCCommand
        {
            get
            {
                if (_settingPPCCommand == null)
                    _settingPPCCommand = new RelayCommand(param => OnSettingPPC(param));
                return _settingPPCCommand;
            }
        }

        RelayCommand _paymentCommand = null;
        public ICommand PaymentCommand
        {
            get
            {
                if (_paymentCommand == null)
                    _paymentCommand = new RelayCommand(param => OnPayment(param));
                return _paymentCommand;
            }
        }

        RelayCommand _cancelCommand = null;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new RelayCommand(param => OnCancel(param));
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Backing fields for the remaining commands, which use the same lazy build-once pattern as
        /// the properties above.
        /// </summary>
        RelayCommand _selectCouponCommand = null;
        RelayCommand _cancelCouponCommand = null;
        RelayCommand _inputCouponCommand = null;
        RelayCommand _inputRegistCouponCommand = null;
        RelayCommand _cancelRegistCouponCommand = null;
        RelayCommand _cyberCashSelectCommand = null;
        RelayCommand _ppcSelectCommand = null;
        RelayCommand _cyberCashPaymentCommand = null;
        RelayCommand _ppcCPaymentCommand = null;
        RelayCommand _discountCancelCommand = null;
        RelayCommand _periodSelectCommand = null;

        public ICommand InputCouponCommand
        {
            get
            {
                if (_inputCouponCommand == null)
                    _inputCouponCommand = new RelayCommand(param => OnInputCoupon(param));
                return _inputCouponCommand;
            }
        }

        public ICommand SelectCouponCommand
        {
            get
            {
                if (_selectCouponCommand == null)
                    _selectCouponCommand = new RelayCommand(param => OnSelectCoupon(param));
                return _selectCouponCommand;
            }
        }

        public ICommand CancelCouponCommand
        {
            get
            {
                if (_cancelCouponCommand == null)
                    _cancelCouponCommand = new RelayCommand(param => OnCancelCoupon(param));
                return _cancelCouponCommand;
            }
        }

        public ICommand InputRegistCouponCommand
        {
            get
            {
                if (_inputRegistCouponCommand == null)
                    _inputRegistCouponCommand = new RelayCommand(param => OnInputRegistCoupon(param));
                return _inputRegistCouponCommand;
            }
        }
        public ICommand CancelRegistCouponCommand
        {
            get
            {
                if (_cancelRegistCouponCommand == null)
                    _cancelRegistCouponCommand = new RelayCommand(param => OnCancelRegistCoupon(param));
                return _cancelRegistCouponCommand;
            }
        }

        public ICommand CyberCashSelectCommand
        {
            get
            {
                if (_cyberCashSelectCommand == null)
                    _cyberCashSelectCommand = new RelayCommand(param => OnCyberCashSelect(param));
                return _cyberCashSelectCommand;
            }
        }

        public ICommand PPCSelectCommand
        {
            get
            {
                if (_ppcSelectCommand == null)
                    _ppcSelectCommand = new RelayCommand(param => OnPPCSelect(param));
                return _ppcSelectCommand;
            }
        }

        public ICommand CyberCashPaymentCommand
        {
            get
            {
                if (_cyberCashPaymentCommand == null)
                    _cyberCashPaymentCommand = new RelayCommand(param => OnCyberCashPayment(param));
                return _cyberCashPaymentCommand;
            }
        }

        public ICommand PPCPaymentCommand
        {
            get
            {
                if (_ppcCPaymentCommand == null)
                    _ppcCPaymentCommand = new RelayCommand(param => OnPPCPayment(param));
                return _ppcCPaymentCommand;
            }
        }

        public ICommand DiscountCancelCommand
        {
            get
            {
                if (_discountCancelCommand == null)
                    _discountCancelCommand = new RelayCommand(param => OnDiscountCancel(param));
                return _discountCancelCommand;
            }
        }

        public ICommand PeriodSelectCommand
        {
            get
            {
                if (_periodSelectCommand == null)
                    _periodSelectCommand = new RelayCommand(param => OnPeriodSelect(param));
                return _periodSelectCommand;
            }
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Taken from the shared purchase-method list entry whose type code is "04"; if several
        /// entries carry that code, the last one wins.
        /// </summary>
        public PurchaseMethod CyberCashPurchaseMethod
        {
            get { return _cyberCashPurchaseMethod; }
            set
            {
                _cyberCashPurchaseMethod = value;
                OnPropertyChanged("CyberCashPurchaseMethod");
            }
        }

        /// <summary>
        /// Taken from the entry whose type code is "05"; as with cyber cash, a later duplicate
        /// overwrites an earlier one.
        /// </summary>
        public PurchaseMethod PPCPurchaseMethod
        {
            get { return _ppcPurchaseMethod; }
            set
            {
                _ppcPurchaseMethod = value;
                OnPropertyChanged("PPCPurchaseMethod");
            }
        }

        public bool IsVisibleChina
        {
            get { return _isVisibleChina; }
            set
            {
                _isVisibleChina = value;
                OnPropertyChanged("IsVisibleChina");
            }
        }

        public string ChineseNoticeMessage
        {
            get { return _chineseNoticeMessage; }
            set
            {
                _chineseNoticeMessage = value;
                OnPropertyChanged("ChineseNoticeMessage");
            }
        }

        /// <summary>
        /// Every setter call raises a change notification, even when the value is unchanged, so
        /// views bound to it re-read the case on each assignment.
        /// </summary>
        public AStoreChinaSelectCase PaymentCase
        {
            get { return _paymentCase; }
            set
            {
                _paymentCase = value;
                OnPropertyChanged("PaymentCase");
            }
        }

        public bool IsCyberCashVisible
		{
			get { return _isCyberCashVisible; }
			set
			{
                _isCyberCashVisible = value;
                OnPropertyChanged("IsCyberCashVisible");
			}
		}

        public string CashInfo
        {
            get { return _cashInfo; }
            set
            {
                _cashInfo = value;
                OnPropertyChanged("CashInfo");
            }
        }

        public int PaymentSelectedIndex
        {
            get { return _paymentSelectedIndex; }
            set
            {
                _paymentSelectedIndex = value;
                OnPropertyChanged("PaymentSelectedIndex");
            }
        }

        public bool IsPPCVisible
		{
			get { return _isPPCVisible; }
			set
			{
                _isPPCVisible = value;
                OnPropertyChanged("IsPPCVisible");
			}
		}

        public string PrePaidCardInfo
        {
            get { return _prePaidCardInfo; }
            set
            {
                _prePaidCardInfo = value;
                OnPropertyChanged("PrePaidCardInfo");
            }
        }

        public int CardBanderSelectedIndex
        {
            get { return _cardBanderSelectedIndex; }
            set
            {
                _cardBanderSelectedIndex = value;
                OnPropertyChanged("CardBanderSelectedIndex");
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification; only DoPurchase
        /// and DoPaidPurchase use it.
        /// </summary>
        public bool NotPpcRegisterd
        {
            get { return _notPpcRegistered; }
            set 
            { 
                _notPpcRegistered = value; 
            }
        }

        /// <summary>
        /// Starts collapsed, and nothing in this class changes it.
        /// </summary>
        Visibility _validationCodeAreaVisibility = Visibility.Collapsed;
        public Visibility ValidationCodeAreaVisibility
        {
            get { return _validationCodeAreaVisibility; }
            set
            {
                _validationCodeAreaVisibility = value;
                OnPropertyChanged("ValidationCodeAreaVisibility");
            }
        }
        #endregion

        #region INIT
        /// <summary>
        /// The base constructor runs first, so Manager and the shared state are ready before
        /// InitPurchasePayment reads them.
        /// </summary>
        public PurchasePaymentCnViewModel(AStoreManagedArgs args) 
            : base(args)
        {
            InitPurchasePayment();
        }

        /// <summary>
        /// Does nothing when Manager is null, leaving every field at its default. Methods are
        /// resolved before LoadModel because the load callback reads CyberCashPurchaseMethod to
        /// pick the default method info.
        /// </summary>
        void InitPurchasePayment()
        {
            if (Manager != null)
            {
                IsVisibleCouponList = false;

                InitPurchaseMethods();
                LoadModel();
            }
        }

        /// <summary>
        /// When the shared list is null, an error popup is shown but the screen stays open with
        /// both methods hidden. Codes other than "04" and "05" are only logged. Example: a list
        /// with types "04", "07" and "05" sets both properties and writes a warning for "07".
        /// </summary>
        void InitPurchaseMethods()
        {
            if (CommonResource.StoreCommon.PurchaseMethods == null)
            {
                AStoreLogger.Error(String.Format("[PurchasePaymentViewModel] CommonResource.StoreCommon.PurchaseMethods is null"));
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                return;
            }

            foreach (PurchaseMethod pm in CommonResource.StoreCommon.PurchaseMethods)
            {
                switch (pm.PurchaseMethodType)
                {
                    case "04":
                        CyberCashPurchaseMethod = pm;
                        break;
                    case "05":
                        PPCPurchaseMethod = pm;
                        break;
                    default:
                        AStoreLogger.Warning(String.Format("[PurchasePaymentViewModel] Cannot identify purchase method - {0}", pm.PurchaseMethodType));
                        break;
                }
            }

            // A method becomes visible, with its first entry selected, only if it exists and has
            // at least one info entry; otherwise its visibility flag and index keep their defaults
            // of false and -1.
            if (CyberCashPurchaseMethod != null && CyberCashPurchaseMethod.PurchaseMethodInfos.ToObservableCollection().Count > 0)
            {
                IsCyberCashVisible = true;
                PaymentSelectedIndex = 0;
            }

            if (PPCPurchaseMethod != null && PPCPurchaseMethod.PurchaseMethodInfos.ToObservableCollection().Count > 0)
            {
                IsPPCVisible = true;
                CardBanderSelectedIndex = 0;
            }

        }
        #endregion

        /// <summary>
        /// Once a coupon covers the whole price, no payment method is needed, so the case drops to
        /// None. EnablePurchaseButtonByCondition then skips its dimming rule because
        /// IsFullDiscounted is true.
        /// </summary>
        protected override void ApplyCoupon(Coupon coupon)
        {
            base.ApplyCoupon(coupon);
            if (IsFullDiscounted) { PaymentCase = AStoreChinaSelectCase.None; }
        }

        /// <summary>
        /// Adds nothing to the base reset; callers such as OnDiscountCancel set PaymentCase
        /// themselves.
        /// </summary>
        protected override void ResetCouponDiscount()
        {
            base.ResetCouponDiscount();
        }

        #region OVERRIDE
        /// <summary>
        /// This override can only disable the button after the base decides, never enable it. The
        /// button is dimmed when there is no full discount, the product is not TRY, and the case is
        /// INIT, None or one of the two not-registered cases. Example: a PAID product in
        /// PPC_REGISTERED keeps whatever the base chose.
        /// </summary>
        protected override void EnablePurchaseButtonByCondition()
        {
            base.EnablePurchaseButtonByCondition();

            if (!IsFullDiscounted)
            {
                if (PaymentCase == AStoreChinaSelectCase.INIT || PaymentCase == AStoreChinaSelectCase.None || PaymentCase ==AStoreChinaSelectCase.CYBERCASH_NOT_REGISTERED || PaymentCase == AStoreChinaSelectCase.PPC_NOT_REGISTERED)
                {
                    if (!IsFullDiscounted && PurchasePaymentModel.PurchaseProduct.BizType != AStoreProductBizType.TRY)
                    {
                        AStoreLogger.Information(String.Format("[PurchasePaymentViewModel] Purchase button was dimmed because China billing doesn't selected!"));
                        IsEnabledPurchase = false;
                    }
                }
            }
        }

        /// <summary>
        /// A TRY product with an empty ValidDate hides the payment area and clears the easy-buy
        /// texts. Every other product, including TRY with a ValidDate, shows the area and turns on
        /// multi-payment, and only RENT gets its own button and easy-buy strings.
        /// </summary>
        protected override void InitPurchaseBtnCouponArea()
        {
            base.InitPurchaseBtnCouponArea();

            Product product = PurchasePaymentModel.PurchaseProduct;
            if (product.BizType == AStoreProductBizType.TRY && String.IsNullOrEmpty(product.ValidDate))
            {
                IsVisibleChina = false;
                PurchaseButtonContent = StringResource.TryButtonStr;
                EasyBuyMessageHeader = string.Empty;
                EasyBuyOnSetMessage = null;
            }
            else
            {
                ChineseNoticeMessage = StringResource.AQuavilorApps182;
                IsVisibleChina = true;
                IsMultiPaymentUse = true;

                if (product.BizType == AStoreProductBizType.RENT)
                {
                    PurchaseButtonContent = StringResource.AQuavilorApps401;
                    EasyBuyOnSetMessage = StringResource.AQuavilorApps482;
                }
                else
                {
                    PurchaseButtonContent = StringResource.PurchaseStr;
                    EasyBuyOnSetMessage = StringResource.AQuavilorApps176;
                }
            }
        }
        #endregion

        #region CALLBACK METHOD - purchasePayment.as
        /// <summary>
        /// Handles the purchasePayment response. A logged-out user closes the screen before the
        /// result code is read. Only "0" is treated as success; any other value, including a
        /// missing element, shows a network error and closes.
        /// </summary>
        void CallbackPurchasePayment(int requestID, XDocument xDoc, object obj)
        {
            var resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                Close("close");
                return;
            }

            switch (resultCode)
            {
                case "0":
                       PurchasePayment model = ParsingPurchasePayment(xDoc);

                       double normalPrice = model.NormalPrice.ParseDoubleValue();
                       double sellingPrice = model.SellingPrice.ParseDoubleValue();

                       // Matching prices blank out NormalPrice, so no separate original price is
                       // kept. Example: normal "12" and selling "12" leave NormalPrice empty,
                       // while "12" and "9" keep both values.
                       if (normalPrice == sellingPrice)
                       {
                           model.NormalPrice = String.Empty;
                       }

                       //Try product is send the product value set in AQuavilorApps.html  
                       //Rental product is sent by content lockers. so server response is empty.
                       //Paid product is hander in Cnviewmodel.
                       if (ReceivedProduct.BizType == AStoreProductBizType.TRY || ReceivedProduct.BizType == AStoreProductBizType.RENT)
                       {                           
                           SetTermLimitedInfo(xDoc);
                       }
                       else if (ReceivedProduct.BizType == AStoreProductBizType.PAID)
                       {
                           // For a PAID product with TnbYn set, the selling price on both the
                           // model and ReceivedProduct becomes the first non-free-trial term
                           // price. Example: terms [free trial, 30 days at 6.00] give a selling
                           // price of 6.00. An empty term list ends the screen instead.
                           if (ReceivedProduct.TnbYn.ParseBooleanValue())
                           {
                               SetTermLimitedInfo(xDoc);

                               //new product model is made when insert info of Free trial period
                               //so purchase product should be reset by sending productInfo.as
                               ObservableCollection<TermPrice> trials = ReceivedProduct.TermPriceList.ToObservableCollection();
                               if(trials == null || trials.Count < 1)
                               {
                                   AStoreLogger.Error("[PurchasePaymentViewModel] It's trial-expired case but there is no metadata about permanent purchase in rentalTermArray, rentalPriceArray!");
                                   OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                                   Close("close");
                                   return;
                               }

                               foreach(TermPrice tp in trials)
                               {
                                   if(!tp.IsFreeTrial())
                                   {
                                       model.SellingPrice = tp.Price;
                                       ReceivedProduct.SellingPrice = tp.Price;
                                       break;
                                   }
                               }
                           }
                       }

                       // Every non-TRY product must pass the credit-card check on its term list.
                       // On failure the screen closes only after the user dismisses the popup, and
                       // the rest of the setup is skipped.
                       if (ReceivedProduct.BizType != AStoreProductBizType.TRY)
                       {
                           if (!AStoreUtil.CheckCanPurchaseByCreditCard(ReceivedProduct.TermPriceList))
                           {
                               OpenMessageLayerPopup(AStoreMessageBoxNormal.CannotPurchaseAvailableTimes, (MessageBoxResult result) =>
                               {
                                   Close("close");
                               });
                               return;
                           }
                       }

                       // to check product price changed using productInfo.as
                       IEnumerable<Product> productList = AStoreModelParsingUtil.ParsingProductForPurchasePayment(xDoc);
                       if (productList != null)
                       {
                           ObservableCollection<Product> products = productList.ToObservableCollection();
                           // Only the first product whose id matches the model gets the final
                           // selling price and a device label built as "pet name(device id)".
                           foreach (Product p in products)
                           {
                               if (p.ProductID == model.ProductId)
                               {
                                   p.SellingPrice = model.SellingPrice;
                                   p.AvailableDevice = String.Format("{0}({1})", AStoreUtil.GetRawPetName(Manager.CurrentSelectedDeviceName), Manager.CurrentSelectedDeviceID);
                                   break;
                               }
                           }

                           model.Products = products;
                       }

                       ObservableCollection<Coupon> coupons = ParsingCouponList(xDoc);
                       // Coupons are filtered against the selling price after the trial adjustment
                       // above, so the choice tracks the price actually charged.
                       model.CouponList = GetFilteredCouponList(coupons, model.SellingPrice);

                       // A clone is stored, so later edits to the model's product, such as the
                       // period change setting SellingPrice, go to the clone and not to
                       // ReceivedProduct.
                       model.PurchaseProduct = ReceivedProduct.Clone();

                       PurchasePaymentModel = model;

                       // This must run after PurchasePaymentModel is assigned, because it reads
                       // PurchasePaymentModel.PurchaseProduct.
                       InitPurchaseBtnCouponArea();
                       

                       #region CHINA Payment Setting

                       // Payment setup runs only when the shared method list exists. The default
                       // method info is the first cyber-cash entry, and PaymentCase goes to INIT,
                       // which dims the button until the user picks a method.
                       if (CommonResource.StoreCommon.PurchaseMethods != null)
                       {
                           if(CyberCashPurchaseMethod != null && CyberCashPurchaseMethod.PurchaseMethodInfos != null)
                           {
                               ObservableCollection<PurchaseMethodInfo> infos = CyberCashPurchaseMethod.PurchaseMethodInfos.ToObservableCollection();
                               if (infos.Count > 0)
                               {
                                   _currentMethodInfo = infos[0];
                               }
                           }
       
                           PaymentCase = AStoreChinaSelectCase.INIT;

                           // PPC balance is must be retreived.
                           if (PurchasePaymentModel.PpcYn)
                           {
                               UpdatePpcBalance();
                               EnablePurchaseButtonByCondition();
                               return;
                           }
                       }
                       #endregion

                       EnablePurchaseButtonByCondition();
                       break;

                default:
                    AStoreLogger.Error(String.Format("[PurchasePaymentViewModel] An unhandled resultCode for purchasePayment.as - resultCode : {0}", resultCode));
                    Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                    Close("close");
                    break;
            }

            IsLoading = false;
        }

        /// <summary>
        /// errCode starts as "9999" but is overwritten whenever a document arrives, and a null
        /// document goes straight to an error popup and close. Success stores the card and balance
        /// and re-evaluates the button. The listed card-validation codes share one message and keep
        /// the screen open. Unknown codes close it.
        /// </summary>
        void CallbackPpcBalance(int requestId, XDocument xDoc, object obj)
        {
            string errCode = "9999";

            if (xDoc != null)
            {
                errCode = AStoreXmlUtil.GetElementValue(xDoc.Root, AStoreXmlConstant.TAG_RESULTCODE);

                switch (errCode)
                {
                    case AStoreResultCode.SUCCESS:
                        string cardNumber = AStoreXmlUtil.GetElementValue(xDoc.Root, AStoreXmlConstant.TAG_CARDNUM);
                        string balance = AStoreXmlUtil.GetElementValue(xDoc.Root, AStoreXmlConstant.TAG_BALANCE);

                        SetPpcInfo(cardNumber, balance);
                        EnablePurchaseButtonByCondition();
                        break;
                    
                    case AStoreResultCode.AUTH_ERROR:  // SHOW AGREEMENT AREA
                        // This branch returns early, so IsLoading is not cleared here; the
                        // account-change flow closes the screen through the callback given to it.
                        Manager.ChangeAccountConfirm(()=> Close("close"));
                        return;

                    case AStoreResultCode.CHECK_PPC_NO_INFO:
                    case AStoreResultCode.CHECK_PPC_INVALID_INPUT_CARD_NUM:
                    case AStoreResultCode.CHECK_PPC_INVALID_CHARACTER_AT_CARD_NUM:
                    case AStoreResultCode.CHECK_PPC_INVALID_INPUT_VALIDATION_NUM:
                    case AStoreResultCode.CHECK_PPC_INVALID_CHARACTER_AT_VALIDATION_NUM:
                    case AStoreResultCode.CHECK_PPC_INVALID_FORMAT_VALIDATION_NUM:
                    case AStoreResultCode.CHECK_PPC_CANNOT_USE_CARD:
                    case AStoreResultCode.CHECK_PPC_NOT_MATCHING_CARDNUM_VALIDNUM:

                        OpenMessageLayerPopup(AStoreMessageBoxChina.AStoreErrorCode06_0000, null);
                        break;                  

                    default:
                        AStoreLogger.Error(String.Format("[PurchasePaymentViewModel] An error occured during check PPC balance. Server return error code {0}.",errCode));
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                        Close("close");
                        break;
                }
            }
            else
            {
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                Close("close");
            }

            IsLoading = false;
        }
        #endregion


        #region CHINA handler
        /// <summary>
        /// Runs only while the coupon list is hidden. It clears the typed coupon number, shows the
        /// list and turns off multi-payment, so coupon selection and payment-method selection are
        /// not shown together.
        /// </summary>
        void OnViewMyCoupon(object param)
        {
            if (!IsVisibleCouponList)
            {
                InputCouponNum = string.Empty;
                IsVisibleCouponList = true;
                IsMultiPaymentUse = false;
                EnablePurchaseButtonByCondition();
            }
        }
        /// <summary>
        /// Same as OnViewMyCoupon, but it clears the registration input box instead.
        /// </summary>
        void OnRegisterMyCoupon(object param)
        {
            if (!IsVisibleCouponList)
            {
                InputRegistCouponNum = string.Empty;
                IsVisibleCouponList = true;
                IsMultiPaymentUse = false;
                EnablePurchaseButtonByCondition();
            }
        }
        void OnCheckingAccount(object param)
        {
            ShowCyberCashDialog();
        }

        /// <summary>
        /// The notice text is rebuilt from the current PaymentCase right after the card popup is
        /// requested.
        /// </summary>
        void OnSettingPPC(object param)
        {
            ShowPpcDialog();
            SetChineseNoticeMsg();
        }

        void OnPayment(object param)
        {
            DoPurchase();
        }
        void OnCancel(object param)
        {
            Close("close");
        }

        /// <summary>
        /// Shows the coupon spinner before the trimmed number goes to the base registration call.
        /// Example: "  AB12 " is sent as "AB12".
        /// </summary>
        void OnInputCoupon(object param)
        {
            IsCouponLoading = true;
            string couponNum = InputCouponNum.Trim();
            DoRegistCoupon(couponNum);
        }

        /// <summary>
        /// Any parameter that is not a Coupon is ignored, and then the list stays open and the
        /// button is not re-evaluated.
        /// </summary>
        void OnSelectCoupon(object param)
        {
            Coupon coupon = param as Coupon;
            if (coupon != null)
            {
                ApplyCoupon(coupon);

                IsVisibleCouponList = false;
                EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// Closing the coupon list restores multi-payment, hides the warning, and re-checks the
        /// button, since the payment case may still be unset.
        /// </summary>
        void OnCancelCoupon(object param)
        {
            IsVisibleCouponList = false;
            IsMultiPaymentUse = true;
            ShowWarningMessage = System.Windows.Visibility.Collapsed;
            EnablePurchaseButtonByCondition();
        }

        void OnInputRegistCoupon(object param)
        {
            IsCouponLoading = true;
            string couponNum = InputRegistCouponNum.Trim();
            DoRegistCoupon(couponNum);
        }

        void OnCancelRegistCoupon(object param)
        {
            IsVisibleCouponList = false;
            IsMultiPaymentUse = true;
            ShowWarningMessage = System.Windows.Visibility.Collapsed;
            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// The chosen entry becomes the current method info. Registration depends only on whether
        /// account details are already held. Example: after a successful UpdateCyberCashBalance the
        /// case is CYBERCASH_REGISTERED; before it, CYBERCASH_NOT_REGISTERED, and the button stays
        /// dimmed.
        /// </summary>
        void OnCyberCashSelect(object param)
        {
            SetPurchaseMethodInfo(param);

            if (_currentCyberInfo != null)
            {
                PaymentCase = AStoreChinaSelectCase.CYBERCASH_REGISTERED;
            }
            else
            {
                PaymentCase = AStoreChinaSelectCase.CYBERCASH_NOT_REGISTERED;
            }

            SetChineseNoticeMsg();
            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// Picking a different cyber-cash entry throws away the stored credentials, so the account
        /// has to be checked again before the button can be enabled.
        /// </summary>
        void OnCyberCashPayment(object param)
        {
            SetPurchaseMethodInfo(param);

            // reset - registered cyber info
            _currentCyberInfo = null;
            PaymentCase = AStoreChinaSelectCase.CYBERCASH_NOT_REGISTERED;
            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// The card counts as registered if the server reported one (PpcYn) or a balance has been
        /// loaded into _currentPrepaidInfo during this session.
        /// </summary>
        void OnPPCSelect(object param)
        {
            SetPurchaseMethodInfo(param);

            if (PurchasePaymentModel.PpcYn || _currentPrepaidInfo != null)
            {
                PaymentCase = AStoreChinaSelectCase.PPC_REGISTERED;
            }
            else
            {
                PaymentCase = AStoreChinaSelectCase.PPC_NOT_REGISTERED;
            }

            SetChineseNoticeMsg();
            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// The two PPC cases pick a RENT-specific or general string. Both cyber-cash cases share
        /// one string. INIT, None and any other case leave the current message untouched.
        /// </summary>
        void SetChineseNoticeMsg()
        {
            switch (PaymentCase)
            {
                case AStoreChinaSelectCase.PPC_REGISTERED:
                    if (PurchasePaymentModel.PurchaseProduct != null && PurchasePaymentModel.PurchaseProduct.BizType == AStoreProductBizType.RENT)
                        ChineseNoticeMessage = StringResource.AQuavilorApps485;
                    else
                        ChineseNoticeMessage = StringResource.AQuavilorApps203;
                    break;

                case AStoreChinaSelectCase.PPC_NOT_REGISTERED:
                    if (PurchasePaymentModel.PurchaseProduct != null && PurchasePaymentModel.PurchaseProduct.BizType == AStoreProductBizType.RENT)
                        ChineseNoticeMessage = StringResource.AQuavilorApps484;
                    else
                        ChineseNoticeMessage = StringResource.AQuavilorApps199;
                    break;

                case AStoreChinaSelectCase.CYBERCASH_REGISTERED:
                case AStoreChinaSelectCase.CYBERCASH_NOT_REGISTERED:
                    ChineseNoticeMessage = StringResource.AQuavilorApps182;
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Only records the selected card entry; PaymentCase and the button state stay as they
        /// were.
        /// </summary>
        void OnPPCPayment(object param)
        {
            SetPurchaseMethodInfo(param);
        }

        /// <summary>
        /// IsFullDiscounted is cleared before the reset and the button check, so the check applies
        /// its dimming rule to the None case and the user must pick a method again, unless the
        /// product is TRY.
        /// </summary>
        void OnDiscountCancel(object param)
        {
            IsFullDiscounted = false;
            IsMultiPaymentUse = true;
            PaymentCase = AStoreChinaSelectCase.None;
            ResetCouponDiscount();
            EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// A new term price resets the payment case, hides coupons and drops any applied coupon. It
        /// then builds a new model priced at the term. Example: picking a term priced 4.50 sets the
        /// model, its product and the matching entry in Products to 4.50, and the coupons are
        /// refiltered against 4.50.
        /// </summary>
        void OnPeriodSelect(object param)
        {
            TermPrice tp = param as TermPrice;
            if (tp != null)
            {

                PaymentCase = AStoreChinaSelectCase.None;
                CurrentTermPrice = tp;
             
                IsVisibleCouponList = false;

                IsVouchersUse = true;
                IsMultiPaymentUse = true;
                EnablePurchaseButtonByCondition();

                //init applied coupon to reset purchase button
                if (IsApplyCoupon)
                {
                    IsApplyCoupon = false;
                    ResetCouponDiscount();                
                }

                // To draw availables total price must be reset all.
                PurchasePayment model = new PurchasePayment(PurchasePaymentModel);

                model.SellingPrice = tp.Price;
                model.PurchaseProduct.SellingPrice = tp.Price;

                ObservableCollection<Product> products = model.Products;

                // The products collection, taken from the new model before this line, is kept in a
                // local and reattached at the end, after its matching entry is repriced.
                PurchasePaymentModel.Products = null;

                foreach (Product p in products)
                {
                    if (p.ProductID == model.ProductId)
                    {
                        p.SellingPrice = model.SellingPrice;
                        break;
                    }
                }

                // The coupon list is copied into a new collection before the model is swapped, so
                // the filter below starts from every coupon known before the change.
                ObservableCollection<Coupon> coupons = new ObservableCollection<Coupon>(PurchasePaymentModel.CouponList);

                PurchasePaymentModel = model;

                // CouponList and Products are cleared and then assigned their final values, so
                // both properties end up holding the filtered coupons and the repriced products.
                PurchasePaymentModel.CouponList = null;
                PurchasePaymentModel.Products = null;

                ObservableCollection<Coupon> filterdCoupons = GetFilteredCouponList(coupons, tp.Price);
                PurchasePaymentModel.CouponList = filterdCoupons;
                PurchasePaymentModel.Products = products;
            }
        }
        #endregion

        #region LOAD MODEL
        

        /// <summary>
        /// Raises the loading flag and requests purchase-payment data, with CallbackPurchasePayment
        /// as the response handler. With no Manager, nothing is requested and the flag stays down.
        /// </summary>
        private void LoadModel()
        {
            if (Manager != null)
            {         
                IsLoading = true;
                Manager.WebDataEngine.Request(PurchasePaymentReqUri, CallbackPurchasePayment, string.Empty);
            }
        }
        #endregion

        #region PRIVATE - METHOD
        /// <summary>
        /// Accepts either a SelectionChangedEventArgs, using its first added item, or a
        /// PurchaseMethodInfo directly. Any other parameter, or a selection event with no added
        /// items, keeps the previous method info.
        /// </summary>
        void SetPurchaseMethodInfo(object param)
        {
            PurchaseMethodInfo mehodInfo = null;

            if (param is SelectionChangedEventArgs)
            {
                SelectionChangedEventArgs e = param as SelectionChangedEventArgs;
                if (e != null && e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    mehodInfo = e.AddedItems[0] as PurchaseMethodInfo;

                    if (mehodInfo != null)
                    {
                        _currentMethodInfo = mehodInfo;
                    }
                }
            }
            else if (param is PurchaseMethodInfo)
            {
                _currentMethodInfo = param as PurchaseMethodInfo;
            }
        }

        /// <summary>
        /// Needs both a model and a Manager, or nothing happens. TRY, RENT and PAID each route to
        /// their own request builder, where a PAID product with a ValidDate is sent through the
        /// rent path as a post-trial purchase. Any other biz type is logged and closes the screen.
        /// </summary>
        void DoPurchase()
        {
            if (PurchasePaymentModel != null && Manager != null)
            {
                Product product = PurchasePaymentModel.PurchaseProduct;
                if (product != null)
                {              
                    AStoreLogger.Information(String.Format("[PurchasePaymentViewModel] {0} product's biz type : {1}", product.ProductName, product.BizType.ToString()));

                    switch (product.BizType)
                    {
                        case AStoreProductBizType.TRY:
                            DoTryPurchase(product);
                            break;

                        case AStoreProductBizType.RENT:
                            DoRentPurchase(product, true);
                            break;

                        case AStoreProductBizType.PAID:
                            if(String.IsNullOrEmpty(PurchasePaymentModel.ValidDate))
                            {
                                DoPaidPurchase(product, String.Empty);
                            }
                            else
                            {
                                DoRentPurchase(product, false);
                            }
                            break;

                        default:
                            AStoreLogger.Error("[PurchasePaymentViewModel] FREE product never call PurchasePaymentViewModel!");
                            Close("close");
                            return;
                    }

                    // The close happens right after the request is queued or skipped. A short card
                    // balance closes with "close" and clears the flag; every other path closes
                    // with null.
                    if (NotPpcRegisterd)
                    {
                        Close("close");
                        NotPpcRegisterd = false;
                    }
                    else
                    {
                        Close(null);
                    }
                }
            }
        }

        /// <summary>
        /// Requires the trial term price from the base class; without it the screen closes and no
        /// request is made. The term's rental string goes out as validDateInfo, and the job is
        /// queued with BeginInvoke, so it runs after the current handler returns.
        /// </summary>
        void DoTryPurchase(Product product)
        {
            string productId = product.ProductID;
            string cateId = product.CategoryID;
            string isTouchWizNeeded = "true";
            string validDateInfo = String.Empty;

            AStoreFreePurchaseCompleteRequestArgs args = null;
            string mnc;
            string csc;
            Manager.GetMncCsc(out mnc, out csc);


            // request parameter - validDateInfo = [various usage for each BizType 
            //                                       ex1> delivery type is rental => rentalCode
            //                                       ex2> delivery type is try or paid => tryDate ]

            if (TryTermPrice == null)
            {
                AStoreLogger.Error("[PurchasePaymentViewModel] Trial TermPrice is null!! cannot process Try purchase!");
                Close("close");
                return;                
            }

            validDateInfo = TryTermPrice.GetRentalTerm();

            args = new AStoreFreePurchaseCompleteRequestArgs(productId, cateId, isTouchWizNeeded, ItemKey,
                                                             Manager.CurrentGALSAREN, mnc, csc, validDateInfo);
            Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                Manager.DoTryPurchaseJob(args);
            }));
        }

        /// <summary>
        /// An original rental uses the selected term and sends an empty term if none is selected. A
        /// post-trial purchase uses the first non-free-trial entry in the product's term list. Both
        /// paths then go through DoPaidPurchase.
        /// </summary>
        void DoRentPurchase(Product product, bool isOriginalRent)
        {
            string termInfo = String.Empty;
            if (isOriginalRent)
            {
                if (CurrentTermPrice != null)
                {
                    termInfo = CurrentTermPrice.GetRentalTerm();
                }
            }
            else
            {
                // When try period finished...
                foreach(TermPrice tp in product.TermPriceList)
                {
                    if(!tp.IsFreeTrial())
                    {
                        termInfo = tp.GetRentalTerm();
                        break;
                    }
                }
            }

           DoPaidPurchase(product, termInfo);
        }

        /// <summary>
        /// Builds the paid-purchase request. It is sent as built only when a coupon covers the full
        /// price. Otherwise the args are rebuilt for the registered cyber-cash or prepaid method,
        /// or no request is queued at all.
        /// </summary>
        void DoPaidPurchase(Product product, string term)
        {
            // request parameter
            string productId = product.ProductID;
            string cateId = product.CategoryID;
            string sellingprice = String.Empty;
            string guid = PurchasePaymentModel.Guid;
            // Boolean flags are sent as lowercase text, for example "true" or "false".
            string easyBuyYn = PurchasePaymentModel.EasyBuyYn.ToString().ToLowerInvariant();
            string availableDevice = PurchasePaymentModel.AvailableDevice.ToString().ToLowerInvariant();
            string isTouchWizNeeded = "false";
            string validDateInfo = term;

            AStorePurchaseCompleteRequestArgs args = null;

            // With an issued coupon the normal price is sent, otherwise the selling price.
            // Example: normal "10" and selling "8" with a coupon send "10" together with the
            // coupon sequence; without a coupon, "8" is sent.
            if (!String.IsNullOrEmpty(CouponIssuedSEQ))
            {
                sellingprice = PurchasePaymentModel.NormalPrice;
            }
            else
            {
                sellingprice = PurchasePaymentModel.SellingPrice;
            }

            string mnc;
            string csc;
            Manager.GetMncCsc(out mnc, out csc);

            args = new AStorePaidPurchaseCompleteRequestArgs(productId, cateId, isTouchWizNeeded, sellingprice, guid,
                                                             easyBuyYn, availableDevice,
                                                             CouponIssuedSEQ, IsFullDiscounted,
                                                             ItemKey, Manager.CurrentGALSAREN, mnc, csc,
                                                             validDateInfo);

            if (!IsFullDiscounted)
            {
                // Cleared so that a missing or unusable method never falls back to the generic
                // paid request.
                args = null;

                // Cyber cash needs both the registered case and stored account info, and its args
                // also carry the method id, account id and password.
                if (PaymentCase == AStoreChinaSelectCase.CYBERCASH_REGISTERED && _currentCyberInfo != null)
                {
                    args = new AStoreCyberCashPurchaseCompleteRequestArgs(productId, cateId, isTouchWizNeeded, sellingprice, guid,
                                                                          easyBuyYn, availableDevice, CouponIssuedSEQ, IsFullDiscounted,
                                                                          ItemKey, Manager.CurrentGALSAREN, mnc, csc,
                                                                          _currentCyberInfo.CyberPurchaseMethodInfo.PurchaseMethodId, _currentCyberInfo.CyberID, _currentCyberInfo.CyberPW,
                                                                          validDateInfo);
                }
                else if (PaymentCase == AStoreChinaSelectCase.PPC_REGISTERED && _currentPrepaidInfo != null)
                {
                    // The prepaid card must cover the selling price. Example: a balance of "5"
                    // against a price of "8" sets NotPpcRegisterd, opens the card popup and queues
                    // nothing.
                    if (IsEnoughBalance(_currentPrepaidInfo.Balance))
                    {
                        args = new AStorePrePaidPurchaseCompleteRequestArgs(productId, cateId, isTouchWizNeeded, sellingprice, guid,
                                                                            easyBuyYn, availableDevice, CouponIssuedSEQ, IsFullDiscounted,
                                                                            ItemKey, Manager.CurrentGALSAREN, mnc, csc,
                                                                            _currentPrepaidInfo.PpcPurchaseMethodInfo.PurchaseMethodId,
                                                                            validDateInfo);
                    }
                    else
                    {
                        NotPpcRegisterd = true;
                        ShowPpcDialog();
                        return;
                    }
                }
                else
                {
                    // Reached when neither method is ready, for example CYBERCASH_REGISTERED while
                    // _currentCyberInfo is null; no job is queued, and DoPurchase still closes the
                    // screen.
                    AStoreLogger.Error("[PurchasePaymentViewModel] Purchase action is started without payment method setting!");
                    return;
                }
            }
            Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                Manager.DoPaidPurchaseJob(args);
            }));
        }

        /// <summary>
        /// Passes the current method info as the popup argument and this view model as TempRef.
        /// </summary>
        void ShowPpcDialog()
        {
            if (Manager != null)
            {
                Manager.Popup(PopupName.PrePaidCardSetting, 
                              new AStoreObjectArgs(_currentMethodInfo) { TempRef = this } as AStoreManagedArgs);
            }
        }

        /// <summary>
        /// A blank balance after trimming counts as a failed check and closes the screen. The
        /// method id is looked up from the shared "05" method, not from the card entry the user
        /// selected.
        /// </summary>
        void SetPpcInfo(string cardNumber, string balance)
        {
            balance = balance.Trim();
            
            if(String.IsNullOrEmpty(balance))
            {
                AStoreLogger.Error("[PurchasePaymentViewModel] Cannot receive balance of ppc!!");
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                Close("close");
                return;
            }

            _currentPrepaidInfo = new PrepaidInfo();
            _currentPrepaidInfo.CardNumber = cardNumber;
            _currentPrepaidInfo.Balance = balance;
            _currentPrepaidInfo.PpcPurchaseMethodInfo = new PurchaseMethodInfo();
            _currentPrepaidInfo.PpcPurchaseMethodInfo.PurchaseMethodId = GetPpcPurchaseMethodId();

            PrePaidCardInfo = String.Format(StringResource.AQuavilorApps213, balance, CommonResource.StoreCommon.Currency);
        }
        void ShowCyberCashDialog()
        {
            if(Manager != null)
            {
                Manager.Popup(PopupName.CheckingAccount,
                              new AStoreObjectArgs(_currentMethodInfo) { TempRef = this } as AStoreManagedArgs);
            }
        }
        #endregion

        #region CYBERCASH METHOD
        /// <summary>
        /// Forgets the cyber-cash account and clears its text. PaymentCase is left unchanged, so
        /// the button check keeps whatever case was last set.
        /// </summary>
        public void InitCyberCashBalance()
        {
            _currentCyberInfo = null;
            CashInfo = String.Empty;
            EnablePurchaseButtonByCondition();
        }
        /// <summary>
        /// Stores the account details and shows the balance text. It sets the button state straight
        /// from the balance comparison instead of calling EnablePurchaseButtonByCondition. Example:
        /// a balance of "20" against a price of "15" enables the button, sets CYBERCASH_REGISTERED
        /// and returns true.
        /// </summary>
        public bool UpdateCyberCashBalance(string balance, string id, string pw, string paymentTypeId)
        {
            bool isEnough = false;

            _currentCyberInfo = new CyberInfo();
            _currentCyberInfo.CyberID = id;
            _currentCyberInfo.CyberPW = pw;
            _currentCyberInfo.CyberPurchaseMethodInfo = new PurchaseMethodInfo();
            _currentCyberInfo.CyberPurchaseMethodInfo.PurchaseMethodId = paymentTypeId;

            string cashInfo = String.Format(StringResource.AQuavilorApps213, balance
                             , CommonResource.StoreCommon.Currency);

            CashInfo = cashInfo;

            isEnough = IsEnoughBalance(balance);

            IsEnabledPurchase = isEnough;
            PaymentCase = AStoreChinaSelectCase.CYBERCASH_REGISTERED;

            return isEnough;
        }

        #endregion

        #region PPC METHOD
        /// <summary>
        /// Null until a card balance has been loaded successfully through CallbackPpcBalance.
        /// </summary>
        public PrepaidInfo GetCurrentPrepaidInfo { get { return _currentPrepaidInfo; } }

        /// <summary>
        /// Raises the loading flag, if it is not already up, and sends the card-balance request.
        /// Its result reaches CallbackPpcBalance, which clears the flag on most paths.
        /// </summary>
        public void UpdatePpcBalance()
        {
            if (!IsLoading)
            {
                IsLoading = true;
            }

            Manager.RequestJob(AStoreServiceRequest.checkPrePaidCard, CallbackPpcBalance, new AStoreRequestArgs());
        }

        /// <summary>
        /// Returns, as text, how much more is needed: the selling price minus the given amount plus
        /// any stored card balance, clamped at "0". Example: price 30, stored balance "10" and
        /// input "5" give "15". Empty input counts as "0", and a parse failure is logged and
        /// returns "-1".
        /// </summary>
        public string CheckNeededBalance(string balance)
        {
            string neededBalnace = "0";

            if (String.IsNullOrEmpty(balance)) balance = "0";

            try
            {
                double currentBalance = double.Parse(balance.Trim(), CultureInfo.InvariantCulture);
                double paymentBalance = 0;

                if (_currentPrepaidInfo != null)
                {
                    double prevBalnace = double.Parse(_currentPrepaidInfo.Balance.Trim(), CultureInfo.InvariantCulture);
                    paymentBalance = currentBalance + prevBalnace;
                }
                else
                {
                    paymentBalance = currentBalance;
                }

                double price = GetSellingPrice.ParseDoubleValue();

                double needed = price - paymentBalance;
                if (needed >= 0)
                {
                    neededBalnace = Convert.ToString(needed);
                }
                else
                {
                    neededBalnace = "0";
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("{0} : {1}", e.Message, e.StackTrace));
                neededBalnace = "-1";
            }

            return neededBalnace;
        }

        /// <summary>
        /// Empty when no model has loaded yet; otherwise the model's selling price as received or
        /// as adjusted by trial and period logic.
        /// </summary>
        public string GetSellingPrice
        {
            get
            {
                if (PurchasePaymentModel != null)
                    return PurchasePaymentModel.SellingPrice;

                return String.Empty;
            }
        }
        #endregion

        /// <summary>
        /// An exact match counts as enough: a price of 15 and a balance of "15" give true. Both
        /// values go through ParseDoubleValue, and a null PurchasePaymentModel is not handled.
        /// </summary>
        bool IsEnoughBalance(string balance)
        {
            bool isEnough = false;

            double sellingPirce = PurchasePaymentModel.SellingPrice.ParseDoubleValue();
            double balnaceValue = balance.ParseDoubleValue();

            isEnough = (sellingPirce <= balnaceValue) ? true : false;

            return isEnough;
        }

        /// <summary>
        /// Returns the id of the first info entry of the first "05" method that has any entries, or
        /// an empty string when the shared list is missing or has no such entry.
        /// </summary>
        string GetPpcPurchaseMethodId()
        {
            if (CommonResource.StoreCommon.PurchaseMethods != null)
            {
                ObservableCollection<PurchaseMethod> methods = CommonResource.StoreCommon.PurchaseMethods.ToObservableCollection();
                foreach (PurchaseMethod method in methods)
                {
                    if (method.PurchaseMethodType == "05")
                    {
                        ObservableCollection<PurchaseMethodInfo> infos = method.PurchaseMethodInfos.ToObservableCollection();
                        foreach (PurchaseMethodInfo info in infos)
                        {
                            return info.PurchaseMethodId;
                        }
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Replaces the current method info; in this class that value is read only when the
        /// cyber-cash or prepaid-card popup is opened next.
        /// </summary>
        public void SetPurchaseMethodInfoFromDialog(PurchaseMethodInfo info)
        {
            _currentMethodInfo = info;
        }
    }
}
