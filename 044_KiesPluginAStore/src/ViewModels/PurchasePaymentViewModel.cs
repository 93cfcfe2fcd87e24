/*
 * Drives a purchase payment screen. Construction sets market-dependent labels and requests the
 * payment data. CallbackPurchasePayment turns the XML reply into a PurchasePayment model: it
 * adjusts prices for trial, rental and tnb products and filters coupons before publishing the
 * model. Most coupon, term and card code actions change shared view state and then rerun
 * EnablePurchaseButtonByCondition, which must follow InitPurchaseBtnCouponArea once a model is
 * set. The payment command routes by product type to a try or paid request that is queued on the
 * UI dispatcher. A separate refresh re-requests the same data after card setup and updates only
 * the easy buy flag and PG URIs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Extends PurchasePaymentBaseViewModel and reads its members, such as PurchasePaymentModel,
    /// the coupon state, IsFullDiscounted, Manager and Close. Each override here runs the base
    /// logic first and then adds rules keyed on Manager.CurrentGALSAREN.
    /// </summary>
    public class PurchasePaymentViewModel : PurchasePaymentBaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// Raw card code text. Only the CvcCode setter and OnCVCCode write it, and the getter trims
        /// on read, so "  123 " reads back as "123".
        /// </summary>
        private string _cvcCode = string.Empty;
        private string _cvcCodeStr = string.Empty;
        private string _registCardStr = string.Empty;
        private string _registCardBtnStr = string.Empty;
        /// <summary>
        /// Starts collapsed. Only code paths that check GALSAREN "255" or "432" change it, so in
        /// every other market the card code field stays hidden and never dims the purchase button.
        /// </summary>
        private Visibility _validationCodeAreaVisibility = Visibility.Collapsed;
        
        /// <summary>
        /// Only EnablePurchaseButtonByCondition writes this, and it only ever sets it to true, for
        /// a free rental or tnb product that is not yet purchased.
        /// </summary>
        private bool _isFreeProductYn = false;

        //커맨드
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
        private RelayCommand _cvcCodeCommand;
        private RelayCommand _periodSelectCommand;

        //Easy Buy 정보 설정
        private RelayCommand _registerEasyBuySettingCommand;

        #endregion

        #region Command

        /// <summary>
        /// Each command is created on first read and cached in its field, so every later read
        /// returns the same RelayCommand instance.
        /// </summary>
        public ICommand ViewMyCouponCommand
        {
            get { return _viewMyCouponCommand ?? (_viewMyCouponCommand = new RelayCommand(param => this.OnViewMyCoupon(param))); }
        }

        public ICommand RegisterMyCouponCommand
        {
            get { return _registerMyCouponCommand ?? (_registerMyCouponCommand = new RelayCommand(param => this.OnRegisterMyCoupon(param))); }
        }

        public ICommand PaymentCommand
        {
            get { return _paymentCommand ?? (_paymentCommand = new RelayCommand(param => this.OnPayment(param))); }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(param => this.OnCancel(param))); }
        }

        public ICommand InputCouponCommand
        {
            get { return _inputCouponCommand ?? (_inputCouponCommand = new RelayCommand(param => this.OnInputCoupon(param))); }
        }

        public ICommand SelectCouponCommand
        {
            get { return _selectCouponCommand ?? (_selectCouponCommand = new RelayCommand(param => this.OnSelectCoupon(param))); }
        }

        public ICommand CancelCouponCommand
        {
            get { return _cancelCouponCommand ?? (_cancelCouponCommand = new RelayCommand(param => this.OnCancelCoupon(param))); }
        }

        public ICommand InputRegistCouponCommand
        {
            get { return _inputRegistCouponCommand ?? (_inputRegistCouponCommand = new RelayCommand(param => this.OnInputRegistCoupon(param))); }
        }

        public ICommand CancelRegistCouponCommand
        {
            get { return _cancelRegistCouponCommand ?? (_cancelRegistCouponCommand = new RelayCommand(param => this.OnCancelRegistCoupon(param))); }
        }

        public ICommand DiscountCancelCommand
        {
            get { return _discountCancelCommand ?? (_discountCancelCommand = new RelayCommand(param => this.OnDiscountCancel(param))); }
        }

        public ICommand CVCCodeCommand
        {
            get { return _cvcCodeCommand ?? (_cvcCodeCommand = new RelayCommand(param => this.OnCVCCode(param))); }
        }

        public ICommand PeriodSelectCommand
        {
            get { return _periodSelectCommand ?? (_periodSelectCommand = new RelayCommand(param => this.OnPeriodSelect(param))); }
        }

        #region Easy Buy Setting Command

        public ICommand RegisterEasyBuySettingCommand
        {
            get { return _registerEasyBuySettingCommand ?? (_registerEasyBuySettingCommand = new RelayCommand(param => this.OnRegisterEasyBuySetting(param))); }
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// The base constructor runs first, so base state is set up before InitPurchasePayment sets
        /// labels and starts the data request.
        /// </summary>
        public PurchasePaymentViewModel(AStoreManagedArgs args)
            : base(args)
        {
            this.InitPurchasePayment();
        }

        public string CvcCode
        {
            // Trimmed on every read, so whitespace-only input counts as empty in the IsNullOrEmpty
            // check that dims the purchase button.
            get { return _cvcCode.Trim(); }
            set
            {
                _cvcCode = value;
                this.OnPropertyChanged("CvcCode");
            }
        }

        /// <summary>
        /// Set once in InitPurchasePayment, and only for "255" and "432"; in other markets it keeps
        /// its empty starting value.
        /// </summary>
        public string CvcCodeStr
        {
            get { return _cvcCodeStr; }
            set
            {
                _cvcCodeStr = value;
                this.OnPropertyChanged("CvcCodeStr");
            }
        }


        public Visibility ValidationCodeAreaVisibility
        {
            get { return _validationCodeAreaVisibility; }
            set
            {
                _validationCodeAreaVisibility = value;
                this.OnPropertyChanged("ValidationCodeAreaVisibility");
            }
        }

        /// <summary>
        /// RegistCardStr and RegistCardBtnStr are set in InitPurchasePayment for every market once
        /// Manager exists, with separate texts for "432".
        /// </summary>
        public string RegistCardStr
        {
            get { return _registCardStr; }
            set
            {
                _registCardStr = value;
                this.OnPropertyChanged("RegistCardStr");
            }
        }

        public string RegistCardBtnStr
        {
            get { return _registCardBtnStr; }
            set
            {
                _registCardBtnStr = value;
                this.OnPropertyChanged("RegistCardBtnStr");
            }
        }

        public bool IsFreeProductYn
        {
            get { return _isFreeProductYn; }
            set
            {
                _isFreeProductYn = value;
                this.OnPropertyChanged("IsFreeProductYn");
            }
        }

        /// <summary>
        /// Reuses the request URI of the initial load but routes the reply to
        /// CallbackPurchasePaymentForEasyBuySetting. That callback only refreshes the easy buy flag
        /// and PG URIs on a copy of the current model, and it clears IsLoading. Does nothing while
        /// Manager is null.
        /// </summary>
        public void RefreshPurchasePaymentForEasyBuySetting()
        {
            if (Manager != null)
            {
                this.IsLoading = true;
                Manager.WebDataEngine.Request
                            (PurchasePaymentReqUri, this.CallbackPurchasePaymentForEasyBuySetting, string.Empty);
            }
        }

        #endregion

        #region Override

        /// <summary>
        /// Runs the base coupon logic first so that IsFullDiscounted reflects the new coupon. When
        /// the coupon covers the whole price in "255" or "432", the card code field is hidden,
        /// which also removes the empty-code check in EnablePurchaseButtonByCondition.
        /// </summary>
        protected override void ApplyCoupon(Coupon coupon)
        {
            base.ApplyCoupon(coupon);

            if (IsFullDiscounted)
            {
                if (Manager != null)
                {
                    if (Manager.CurrentGALSAREN == "255" ||
                        Manager.CurrentGALSAREN == "432"
                        )
                    {
                        ValidationCodeAreaVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of ApplyCoupon. Once the discount is removed, the card code field comes back
        /// for "255" and "432", except for TRY products. Reads
        /// PurchasePaymentModel.PurchaseProduct, so the model must already be loaded.
        /// </summary>
        protected override void ResetCouponDiscount()
        {
            base.ResetCouponDiscount();

            if (Manager != null && PurchasePaymentModel.PurchaseProduct.BizType != AStoreProductBizType.TRY)
            {
                if (Manager.CurrentGALSAREN == "255" ||
                        Manager.CurrentGALSAREN == "432"
                        )
                {
                    ValidationCodeAreaVisibility = Visibility.Visible;
                }
            }            
        }

        /// <summary>
        /// The checks are ordered, and each early return skips the rest. A full discount skips
        /// everything. A free, not yet purchased rental or tnb product only sets IsFreeProductYn.
        /// Missing easy buy dims the button, and then the card code rule applies. This override
        /// only ever sets IsEnabledPurchase to false and leaves enabling to the base call.
        /// </summary>
        protected override void EnablePurchaseButtonByCondition()
        {
            base.EnablePurchaseButtonByCondition();

            if (!IsFullDiscounted)
            {
                if (PurchasePaymentModel.RentalYn || PurchasePaymentModel.TnbYn)
                {
                    PurchasePayment purchasePaymentModel = this.PurchasePaymentModel;
                    // FreeYN is compared with the exact string "true", so values such as "True" or
                    // "Y" do not match.
                    if (!purchasePaymentModel.IsPurchased && purchasePaymentModel.PurchaseProduct.FreeYN == "true")
                    {
                        IsFreeProductYn = true;
                        return;   
                    }
                }

                // Example: a paid product with EasyBuyYn false is dimmed here even when a card
                // code was typed, because this return comes before the code check.
                if (!this.PurchasePaymentModel.EasyBuyYn)
                {
                    AStoreLogger.Information(string.Format("[PurchasePaymentViewModel] Purchase button was dimmed because Easybuy is not set!!"));

                    this.IsEnabledPurchase = false;
                    return;
                }

                // GALSAREN "255" and "432" are the only markets where this screen shows the card code
                // field. It is shown here for anything but TRY.
                if (Manager.CurrentGALSAREN == "255" ||
                        Manager.CurrentGALSAREN == "432"
                        )
                {
                    if (PurchasePaymentModel.PurchaseProduct.BizType != AStoreProductBizType.TRY && !IsFullDiscounted)
                    {
                        ValidationCodeAreaVisibility = Visibility.Visible;
                    }
                }

                // The branch above has just made the field visible for non-TRY products, so an
                // empty CvcCode dims the button in these markets. After a full-discount coupon the
                // field stays hidden and this check is skipped.
                if (Manager.CurrentGALSAREN == "255" ||
                        Manager.CurrentGALSAREN == "432"
                        )
                {
                    //CVC Code가 입력되지 않은 경우에는 Disabled
                    if (ValidationCodeAreaVisibility == Visibility.Visible && string.IsNullOrEmpty(CvcCode))
                    {
                        AStoreLogger.Information(string.Format("[PurchasePaymentViewModel] Purchase button was dimmed because CVC code doesn't input!!"));
                        this.IsEnabledPurchase = false;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the button caption and easy buy texts from the product type. TRY without a
        /// ValidDate gets the try caption and empty easy buy texts. RENT and all other types get
        /// their own captions and messages, chosen by EasyBuyYn and market "432". A TRY product
        /// that has a ValidDate falls through to the final branch and is labelled as a purchase.
        /// </summary>
        protected override void InitPurchaseBtnCouponArea()
        {
            base.InitPurchaseBtnCouponArea();

            Product product = this.PurchasePaymentModel.PurchaseProduct;
            if (product.BizType == AStoreProductBizType.TRY && string.IsNullOrEmpty(product.ValidDate))
            {
                this.PurchaseButtonContent = StringResource.TryButtonStr;

                // The header is emptied and the message set to null, so the try screen carries no
                // easy buy hint.
                this.EasyBuyMessageHeader = string.Empty;
                this.EasyBuyOnSetMessage = null;
            }
            else if (product.BizType == AStoreProductBizType.RENT)
            {
                this.PurchaseButtonContent = StringResource.AQuavilorApps401;
                if (Manager != null)
                {
                    if (this.PurchasePaymentModel.EasyBuyYn)
                    {
                        // GALSAREN "432" uses its own easy buy header and message. Without easy buy
                        // only the message is set, and the header keeps its previous value.
                        if (Manager.CurrentGALSAREN == "432")
                        {
                            this.EasyBuyMessageHeader = StringResource.AQuavilorApps524;
                            this.EasyBuyOnSetMessage = StringResource.AQuavilorApps526;
                        }
                        else
                        {
                            this.EasyBuyMessageHeader = StringResource.AQuavilorApps067;
                            this.EasyBuyOnSetMessage = StringResource.AQuavilorApps483;
                        }
                    }
                    else
                    {
                        this.EasyBuyOnSetMessage = StringResource.AQuavilorApps482;
                    }
                }
            }
            else
            {
                this.PurchaseButtonContent = StringResource.PurchaseStr;
                if (Manager != null)
                {
                    if (this.PurchasePaymentModel.EasyBuyYn)
                    {
                        if (Manager.CurrentGALSAREN == "432")
                        {
                            this.EasyBuyMessageHeader = StringResource.AQuavilorApps524;
                            this.EasyBuyOnSetMessage = StringResource.AQuavilorApps523;
                        }
                        else
                        {
                            this.EasyBuyMessageHeader = StringResource.AQuavilorApps067;
                            this.EasyBuyOnSetMessage = StringResource.AQuavilorApps068;
                        }
                    }
                    else
                    {
                        this.EasyBuyOnSetMessage = StringResource.AQuavilorApps577;
                    }
                }
            }
        }

        #endregion

        #region Callback Methods

        /// <summary>
        /// Handles the reply to the initial load. A logged-out user closes the screen whatever the
        /// result. For result "0" it builds a new PurchasePayment, adjusts prices for trial, rental
        /// and tnb products, and stops for products that cannot be bought by card. It then attaches
        /// the product list and filtered coupons, publishes the model and recomputes the button.
        /// Any other code shows a network error and closes.
        /// </summary>
        private void CallbackPurchasePayment(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                Close("close");
            }
            else
            {
                switch (resultCode)
                {
                    case "0":
                        {
                            PurchasePayment purchasePayment = ParsingPurchasePayment(xDoc);

                            double normalPrice = AStoreDataParsingUtil.ParseDoubleValue(purchasePayment.NormalPrice);
                            double sellingPrice = AStoreDataParsingUtil.ParseDoubleValue(purchasePayment.SellingPrice);

                            // Example: normal "5000" and selling "5000" parse equal, so
                            // NormalPrice is cleared and the model carries no separate normal
                            // price. "5000" and "4000" keep both values.
                            if (normalPrice == sellingPrice)
                            {
                                purchasePayment.NormalPrice = string.Empty;
                            }

                            #region Parsing Try, Rental and Expired Tnb Case

                            // TRY and RENT products, and PAID products flagged TnbYn, carry
                            // term-limited data that SetTermLimitedInfo reads from the same
                            // document.
                            if (ReceivedProduct.BizType == AStoreProductBizType.TRY ||
                                ReceivedProduct.BizType == AStoreProductBizType.RENT)
                            {
                                this.SetTermLimitedInfo(xDoc);
                            }
                            else if (ReceivedProduct.BizType == AStoreProductBizType.PAID &&
                                    AStoreDataParsingUtil.ParseBooleanValue(ReceivedProduct.TnbYn))
                            {
                                this.SetTermLimitedInfo(xDoc);

                                // Case of Trial Expires!! Selling price sets index of paid term price
                                ObservableCollection<TermPrice> paidTermPriceList = AStoreCollectionUtil.ToObservableCollection(ReceivedProduct.TermPriceList);
                                if (paidTermPriceList == null || paidTermPriceList.Count < 1)
                                {
                                    AStoreLogger.Error("[PurchasePaymentViewModel] It's trial-expired case but there is no metadata about permanent purchase in rentalTermArray, rentalPriceArray!");
                                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                                    this.Close("close");
                                    return;
                                }
                                else
                                {
                                    // The first term that is not a free trial wins. Example: terms
                                    // [free trial, 30 days at "3000"] set the selling price to
                                    // "3000" on both the new model and ReceivedProduct. If every
                                    // term is a free trial, the selling price stays as parsed.
                                    foreach (TermPrice termPrice in paidTermPriceList)
                                    {
                                        if (!termPrice.IsFreeTrial())
                                        {
                                            purchasePayment.SellingPrice = termPrice.Price;    //Permanent Price set to SellingPrice
                                            ReceivedProduct.SellingPrice = termPrice.Price;
                                            break;
                                        }
                                    }
                                }
                            }

                            #endregion

                            // TRY products skip the credit card check; for them the card code
                            // field is hidden in "255" and "432" instead.
                            if (ReceivedProduct.BizType != AStoreProductBizType.TRY)
                            {
                                if (!AStoreUtil.CheckCanPurchaseByCreditCard(ReceivedProduct.TermPriceList))
                                {
                                    int messageCode = (int)AStoreMessageBoxNormal.CannotPurchaseProduct;

                                    // The screen closes only after the popup's result callback
                                    // runs. The return below keeps the model from being published.
                                    this.OpenMessageLayerPopup((AStoreMessageBoxNormal)messageCode, (result) =>
                                    {
                                        this.Close("close");
                                    });

                                    return;
                                }
                            }
                            else
                            {
                                if (Manager != null)
                                {
                                    if (Manager.CurrentGALSAREN == "255" ||
                                        Manager.CurrentGALSAREN == "432")
                                    {
                                        ValidationCodeAreaVisibility = Visibility.Collapsed;
                                    }
                                }
                            }

                            //Products parsing
                            IEnumerable<Product> tempProducts = AStoreModelParsingUtil.ParsingProductForPurchasePayment(xDoc);
                            if (tempProducts != null)
                            {
                                ObservableCollection<Product> products = AStoreCollectionUtil.ToObservableCollection(tempProducts);
                                // Only the product whose ID matches purchasePayment.ProductId is
                                // updated. It gets the possibly adjusted selling price and a
                                // "name(ID)" device label built from the current device.
                                foreach (Product product in products)
                                {
                                    if (product.ProductID == purchasePayment.ProductId)
                                    {
                                        product.SellingPrice = purchasePayment.SellingPrice;

                                        string availableDevice = string.Format("{0}({1})", AStoreUtil.GetRawPetName(Manager.CurrentSelectedDeviceName), Manager.CurrentSelectedDeviceID);
                                        // In market "466", a device label containing "Wave578" is
                                        // passed through GetRawPetName again and has "Wave578"
                                        // replaced by "Wave588".
                                        if (Manager.CurrentGALSAREN == "466" && availableDevice.Contains("Wave578"))
                                        {
                                            availableDevice = AStoreUtil.GetRawPetName(availableDevice);
                                            availableDevice = availableDevice.Replace("Wave578", "Wave588");
                                        }

                                        product.AvailableDevice = availableDevice;
                                        break;
                                    }
                                }

                                purchasePayment.Products = products;
                            }

                            // Coupon parsing
                            ObservableCollection<Coupon> couponList = this.ParsingCouponList(xDoc);
                            // Coupons are filtered against the final selling price, so for tnb
                            // products the filter uses the permanent price chosen above.
                            purchasePayment.CouponList = this.GetFilteredCouponList(couponList, purchasePayment.SellingPrice);

                            // Purchase product
                            purchasePayment.PurchaseProduct = this.ReceivedProduct.Clone();

                            // Fire Property Changed
                            this.PurchasePaymentModel = purchasePayment;

                            //Callback으로 SellingPrice가 설정된 이후에 Disable 상태를 계산해야 함.
                            this.InitPurchaseBtnCouponArea();
                            this.EnablePurchaseButtonByCondition();

                            break;
                        }
                    default:
                        AStoreLogger.Error(string.Format("[PurchasePaymentViewModel] An unhandled resultCode for purchasePayment.as - resultCode : {0}", resultCode));
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                        this.Close("close");
                        break;
                }
            }
            // Reached after the logout, success and default branches; the early returns inside
            // case "0" exit before it.
            IsLoading = false;
        }

        /// <summary>
        /// Refreshes only the easy buy state after the card setting flow. On result "0" the current
        /// model is copied, the copy gets EasyBuyYn and both PG URIs from the reply, and it
        /// replaces the model; other codes are only logged. In both cases the caption, messages and
        /// enable state are recomputed and IsLoading is cleared.
        /// </summary>
        private void CallbackPurchasePaymentForEasyBuySetting(int requestID, XDocument xDoc, object obj)
        {
             string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
             switch (resultCode)
             {
                 case "0":
                     {
                         PurchasePayment setEasyBuyPurchasePayment = new PurchasePayment(this.PurchasePaymentModel);
                         setEasyBuyPurchasePayment.EasyBuyYn = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(xDoc.Root, "easyBuyYn"));

                         setEasyBuyPurchasePayment.PgUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "pgUri");
                         setEasyBuyPurchasePayment.PgUri2 = AStoreXmlUtil.GetElementValue(xDoc.Root, "pgUri2");

                         // The saved IsPgFlag is consumed once. When it is set and easy buy is
                         // still off, IsPgCardSetting is raised and the flag reset to false, so
                         // later refreshes do not raise it again unless the flag is set anew.
                         if (Settings.Default.IsPgFlag && !setEasyBuyPurchasePayment.EasyBuyYn)
                         {
                             IsPgCardSetting = true;
                             Settings.Default.IsPgFlag = false;
                         }

                         // The model passes through null before a fresh copy is assigned, so
                         // anything watching PurchasePaymentModel sees it replaced by a different
                         // instance.
                         PurchasePaymentModel = null;
                         
                         PurchasePaymentModel = new PurchasePayment(setEasyBuyPurchasePayment);
                         break;
                     }
                 default:
                     AStoreLogger.Error(string.Format("[PurchasePaymentBaseViewModel] An unhandled resultCode for purchasePayment.as for easybuy refresh - resultCode : {0}", resultCode));
                     break;
             }

             this.InitPurchaseBtnCouponArea();
             this.EnablePurchaseButtonByCondition();
             this.IsLoading = false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Labels depend on the GALSAREN: "255" and "432" each get their own card code label, and "432"
        /// gets its own card registration texts. Nothing loads when Manager is null.
        /// </summary>
        private void InitPurchasePayment()
        {
            if (Manager != null)
            {
                if (Manager.CurrentGALSAREN == "255" ||
                    Manager.CurrentGALSAREN == "432")
                {
                    if (Manager.CurrentGALSAREN == "255")
                    {
                        CvcCodeStr = StringResource.AQuavilorApps040;    //SCVC number
                    }
                    else
                    {
                        CvcCodeStr = StringResource.AQuavilorApps514;    //CVC Code
                    }
                }

                if (Manager.CurrentGALSAREN == "432")
                {
                    RegistCardStr = StringResource.AQuavilorApps509;
                    RegistCardBtnStr = StringResource.AQuavilorApps512;
                }
                else
                {
                    RegistCardStr = StringResource.AQuavilorApps577;
                    RegistCardBtnStr = StringResource.CreditCardSettingStr;  
                }

                // The labels are set before LoadModel, so they already exist when the reply
                // arrives and the callback fills in the rest.
                this.LoadModel();
            }
        }

        /// <summary>
        /// Opens the coupon list only if it is not already open, clearing the typed coupon number
        /// first, then recomputes the button state.
        /// </summary>
        private void OnViewMyCoupon(object param)
        {
            if (!IsVisibleCouponList)
            {
                this.InputCouponNum = string.Empty;
                this.IsVisibleCouponList = true;
                this.EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// Works like OnViewMyCoupon but clears the registration input field instead.
        /// </summary>
        private void OnRegisterMyCoupon(object param)
        {
            if (!IsVisibleCouponList)
            {
                this.InputRegistCouponNum = string.Empty;
                this.IsVisibleCouponList = true;
                this.EnablePurchaseButtonByCondition();
            }
        }

        private void OnPayment(object param)
        {
            this.DoPurchase();
        }

        private void OnCancel(object param)
        {
            this.Close("close");
        }

        /// <summary>
        /// Sets IsCouponLoading before handing the trimmed number to the base DoRegistCoupon. Both
        /// coupon inputs end in that same call and differ only in which field they read.
        /// </summary>
        private void OnInputCoupon(object param)
        {
            this.IsCouponLoading = true;

            string couponNumber = InputCouponNum.Trim();
            this.DoRegistCoupon(couponNumber);
        }

        /// <summary>
        /// A parameter that is not a Coupon is ignored. Otherwise the coupon is applied, which may
        /// hide the card code field; then the list closes and the button state is recomputed.
        /// </summary>
        private void OnSelectCoupon(object param)
        {
            Coupon coupon = param as Coupon;
            if (coupon != null)
            {
                this.ApplyCoupon(coupon);

                this.IsVisibleCouponList = false;
                this.EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// Closes the list and hides the warning without touching a coupon that is already applied.
        /// </summary>
        private void OnCancelCoupon(object param)
        {
            this.IsVisibleCouponList = false;
            this.ShowWarningMessage = Visibility.Collapsed;
            this.EnablePurchaseButtonByCondition();
        }

        private void OnInputRegistCoupon(object param)
        {
            this.IsCouponLoading = true;

            string couponNumber = InputRegistCouponNum.Trim();
            DoRegistCoupon(couponNumber);
        }

        private void OnCancelRegistCoupon(object param)
        {
            this.IsVisibleCouponList = false;
            this.ShowWarningMessage = Visibility.Collapsed;
            this.EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// Undoes a coupon discount: full discount off and multi payment back on.
        /// ResetCouponDiscount, which can show the card code field again, runs before the button
        /// state is recomputed, so the empty-code check sees the new visibility.
        /// </summary>
        private void OnDiscountCancel(object param)
        {
            this.IsFullDiscounted = false;
            this.IsMultiPaymentUse = true;
            this.ResetCouponDiscount();
            this.EnablePurchaseButtonByCondition();
        }

        /// <summary>
        /// Writes the field directly, bypassing the CvcCode setter, so no change notification is
        /// raised and the value only feeds the enable check. A parameter that is not a string is
        /// ignored. Example: " 123 " is stored as "123".
        /// </summary>
        private void OnCVCCode(object param)
        {
            string inputCVC = param as string;
            if (inputCVC != null)
            {
                _cvcCode = inputCVC.Trim();

                //화면 조작에 의해 구매 버튼 상태 값 갱신
                this.EnablePurchaseButtonByCondition();
            }
        }

        /// <summary>
        /// Switching the term reprices the screen. Any applied coupon is dropped, and a copy of the
        /// model takes the term price as its selling price. The matching product gets the same
        /// price, and coupons are refiltered against it. Example: choosing a term priced "3000"
        /// filters the coupon list against "3000".
        /// </summary>
        private void OnPeriodSelect(object param)
        {
            TermPrice selectTermPrice = param as TermPrice;
            if (selectTermPrice != null)
            {
                this.CurrentTermPrice = selectTermPrice;

                this.IsVisibleCouponList = false;
                this.IsVouchersUse = true;
                this.IsMultiPaymentUse = true;

                // Runs before the coupon reset below, so it sees the coupon state as it was before
                // the reset.
                this.EnablePurchaseButtonByCondition();

                if (IsApplyCoupon)
                {
                    IsApplyCoupon = false;
                    this.ResetCouponDiscount();
                }

                // The copy is built from the current model before that model is replaced, and its
                // Products collection is the one reused below.
                var _previousPurchasePayment = new PurchasePayment(this.PurchasePaymentModel);

                _previousPurchasePayment.SellingPrice = selectTermPrice.Price;
                _previousPurchasePayment.PurchaseProduct.SellingPrice = selectTermPrice.Price;

                ObservableCollection<Product> tempProducts = _previousPurchasePayment.Products;

                //If You don't clear CouponList, refresh Control will be not working
                PurchasePaymentModel.Products = null;               
                foreach (Product product in tempProducts)
                {
                    if (product.ProductID == _previousPurchasePayment.ProductId)
                    {
                        product.SellingPrice = _previousPurchasePayment.SellingPrice;
                        break;
                    }
                }

                // The current coupons are copied into a new collection before the model is
                // swapped, so the filter works on the list as it was before this selection.
                ObservableCollection<Coupon> tempCoupons 
                    = new ObservableCollection<Coupon>(PurchasePaymentModel.CouponList);

                // On the new model both lists are set to null and then reassigned, so each goes
                // from null to a collection.
                PurchasePaymentModel = _previousPurchasePayment;
                PurchasePaymentModel.CouponList = null;
                PurchasePaymentModel.Products = null;

                ObservableCollection<Coupon> filteredCouponList 
                    = this.GetFilteredCouponList(tempCoupons, selectTermPrice.Price);

                PurchasePaymentModel.CouponList = filteredCouponList;
                PurchasePaymentModel.Products = tempProducts;
            }
        }

        #region Easy Buy Setting

        private void OnRegisterEasyBuySetting(object param)
        {
            SetEasyBuyCreditCardInfo();
        }

        #endregion

        /// <summary>
        /// Starts the initial request; IsLoading stays true until CallbackPurchasePayment finishes.
        /// </summary>
        private void LoadModel()
        {
            if (Manager != null)
            {
                this.IsLoading = true;
                Manager.WebDataEngine.Request
                            (PurchasePaymentReqUri, this.CallbackPurchasePayment, string.Empty);
            }
        }

        /// <summary>
        /// Does nothing without a model, Manager or product. TRY goes to the try request, and RENT
        /// to the rent path with the selected term. PAID without a ValidDate is a plain paid
        /// purchase, and PAID with a ValidDate takes the rent path with the first non-trial term.
        /// Any other type is logged and the screen closed without a purchase.
        /// </summary>
        private void DoPurchase()
        {
            if (PurchasePaymentModel != null && Manager != null)
            {
                Product product = PurchasePaymentModel.PurchaseProduct;
                if (product != null)
                {
                    AStoreLogger.Information(string.Format("[PurchasePaymentViewModel] {0} product's biz type : {1}", product.ProductName, product.BizType.ToString()));

                    switch (product.BizType)
                    {
                        case AStoreProductBizType.TRY:
                            {
                                DoTryPurchase(product);
                                break;
                            }
                        case AStoreProductBizType.RENT:
                            {
                                DoRentPurchase(product, true);
                                break;
                            }
                        case AStoreProductBizType.PAID:
                            {
                                if (string.IsNullOrEmpty(PurchasePaymentModel.ValidDate))
                                {
                                    DoPaidPurchase(product, string.Empty);
                                }
                                else
                                {
                                    //Trial Expired를 경험하지 못한 Post Paid 단말의 경우
                                    DoRentPurchase(product, isOriginalRent: false);
                                }
                                
                                break;
                            }
                        default:
                            {
                                AStoreLogger.Error("[PurchasePaymentViewModel] FREE product never call PurchasePaymentViewModel!"); 
                                Close("close");
                                return;
                            }
                    }

                    // The purchase job is only queued with BeginInvoke, so when called on the UI
                    // thread this Close(null) runs before the job starts.
                    this.Close(null);
                }
            }
        }

        /// <summary>
        /// Sends a free completion request marked "true" that carries the trial term's rental term.
        /// Without TryTermPrice it logs, closes and sends nothing.
        /// </summary>
        private void DoTryPurchase(Product product)
        {
            string productId = product.ProductID;
            string categoryId = product.CategoryID;
            string presenseFreeStr = "true";
            string rentalTerm = string.Empty;

            AStoreFreePurchaseCompleteRequestArgs args = null;

            string galsaren, csc;
            Manager.GetMncCsc(out galsaren, out csc);

            if (this.TryTermPrice == null)
            {
                AStoreLogger.Error("[PurchasePaymentViewModel] Trial TermPrice is null!! cannot process Try purchase!");
                Close("close");
                return;
            }
            
            // The request carries both Manager.CurrentGALSAREN and the galsaren value read from GetMncCsc.
            rentalTerm = this.TryTermPrice.GetRentalTerm();
            args = new AStoreFreePurchaseCompleteRequestArgs(productId, categoryId, presenseFreeStr, this.ItemKey, Manager.CurrentGALSAREN,
                galsaren, csc, rentalTerm);

            // Queued on the application dispatcher rather than run inline, so the job starts only
            // after the current handler returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { Manager.DoTryPurchaseJob(args); }));
        }

        /// <summary>
        /// With isOriginalRent true, the term is the user's selected term, or empty when none is
        /// selected. With false, it is the first non-trial term of the product; example: [free
        /// trial, 1 year] yields the 1-year rental term. Both cases end in DoPaidPurchase, so
        /// rentals are sent as paid purchases with a term.
        /// </summary>
        private void DoRentPurchase(Product product, bool isOriginalRent)
        {
            string rentTerm = string.Empty;
            if (isOriginalRent)
            {
                if (this.CurrentTermPrice != null)
                {
                    //This Case = Selected Termprice is not Trial!!
                    rentTerm = this.CurrentTermPrice.GetRentalTerm();
                }
            }
            else
            {
                foreach (TermPrice termPrice in product.TermPriceList)
                {
                    if (!termPrice.IsFreeTrial())
                    {
                        rentTerm = termPrice.GetRentalTerm();
                        break;
                    }
                }    
            }
            
            DoPaidPurchase(product, rentTerm);
        }

        /// <summary>
        /// Builds the paid completion request from the model and the current coupon state. Boolean
        /// flags go out as lower-case text, so EasyBuyYn true becomes "true".
        /// </summary>
        private void DoPaidPurchase(Product product, string term)
        {
            string productId = product.ProductID;
            string categoryId = product.CategoryID;

            string purchasePrice = string.Empty;
            var currGUID = PurchasePaymentModel.Guid;
            var easyBuyYn = PurchasePaymentModel.EasyBuyYn.ToString().ToLowerInvariant();
            var availableDevice = PurchasePaymentModel.AvailableDevice.ToString().ToLowerInvariant();
            string presenseFreeStr = "false";
            string rentalTerm = term;

            AStorePurchaseCompleteRequestArgs args = null;

            // With a coupon sequence the normal price is sent. Without one, the selling price is
            // sent, which a term selection may have changed.
            if (!string.IsNullOrEmpty(CouponIssuedSEQ))
            {
                purchasePrice = PurchasePaymentModel.NormalPrice;
            }
            else
            {
                purchasePrice = PurchasePaymentModel.SellingPrice;
            }

            string galsaren, csc;
            Manager.GetMncCsc(out galsaren, out csc);

            args = new AStorePaidPurchaseCompleteRequestArgs(productId, categoryId, presenseFreeStr, purchasePrice,
                    currGUID, easyBuyYn, availableDevice, CouponIssuedSEQ, IsFullDiscounted, ItemKey, Manager.CurrentGALSAREN, galsaren, csc, rentalTerm);

            // A card code is attached only for GALSAREN "255" and "432", and only when the price is not
            // fully covered by a coupon. "432" also sends the local IP address.
            if (!IsFullDiscounted)
            {
                if (Manager.CurrentGALSAREN == "255")
                {
                    if (args is AStorePaidPurchaseCompleteRequestArgs)
                    {
                        (args as AStorePaidPurchaseCompleteRequestArgs).CvsCode = this.CvcCode;
                    }    
                }
                else if (Manager.CurrentGALSAREN == "432")
                {
                    if (args is AStorePaidPurchaseCompleteRequestArgs)
                    {
                        (args as AStorePaidPurchaseCompleteRequestArgs).CvsCode = this.CvcCode;
                        (args as AStorePaidPurchaseCompleteRequestArgs).ipAddress = AStoreUtil.GetIPAddress();
                    }
                }
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() => { Manager.DoPaidPurchaseJob(args); }));
        }

        /// <summary>
        /// Opens the card setting popup with PgUri2 when StoreCommon.PGType is "1" and Manager is
        /// set, and with PgUri otherwise; both come from the load or the easy buy refresh. The
        /// popup arguments carry this view model. Any exception is logged and swallowed, so no
        /// popup appears.
        /// </summary>
        private void SetEasyBuyCreditCardInfo()
        {
            string url = string.Empty;

            try
            {
                if (StoreCommon.PGType == "1" && Manager != null)
                {
                    url = PurchasePaymentModel.PgUri2;
                }
                else
                {
                    url = PurchasePaymentModel.PgUri;
                }

                AStoreUrlArgs args = new AStoreUrlArgs(url);
                args.PurchasePaymentVM = this;

                Popup(PopupName.CardSetting, args);
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[PersonalProfileViewModel] An exception has occurred while edit credit card info!", exception);
            }
        }

        #endregion
    }
}
