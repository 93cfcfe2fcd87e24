/*
 * Runs a purchase dialog hosted in a SubFrame. It loads product and coupon XML from an https URI,
 * lets the user apply or cancel a coupon, and, when the GALSAREN is 460, lets the user choose
 * between cyber cash and a prepaid card before a purchase request goes to the AStoreManager. The
 * constructor stores the manager and the URI. OnApplyTemplate points the XAML uriProvider at the
 * URI, and the Loaded handler fills and locks the payment options. XmlDataProvider_DataChanged
 * parses the loaded document and may start a prepaid balance check through UpdatePpcBalance and
 * CallbackPpcBalance. Payment_Click then builds one of three request types, queues
 * DoPaidPurchaseJob and closes the frame.
 */
using CalleVex.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// PurchaseNPayment.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PurchaseNPayment : UserControl
    {

        /// <summary>
        /// Host frame of the dialog. It must be set before Loaded fires, because the Loaded handler
        /// disables its Close button. Payment, cancel and the error popup all close it.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }
        /// <summary>
        /// Read-only access to the manager given to the constructor. Purchase, cancel, popups and
        /// the balance request all go through it.
        /// </summary>
        public AStoreManager Manager
        {
            get { return _manager; }
        }

        /// <summary>
        /// Stays null until SetPrepaid runs after a successful prepaid balance check with result
        /// code "0".
        /// </summary>
        public PrepaidInfo GetCurrentPrepaidInfo
        {
            get { return _currentPrepaidInfo; }
        }

        private AStoreManager _manager = null;
        /// <summary>
        /// Only set in the 460 market, by XmlDataProvider_DataChanged. While it is null,
        /// Payment_Click ignores clicks in that market.
        /// </summary>
        private XDocument _purchasePaymentXML = null;
        /// <summary>
        /// Filled by UpdateCyberCashBalance and cleared by InitCyberCashBalance. The cyber cash
        /// branch of Payment_Click reads its method id, ID and PW, and OnCashChk_Checked allows
        /// purchase only while it is set.
        /// </summary>
        private CyberInfo _currentCyberInfo = null;
        private PrepaidInfo _currentPrepaidInfo = null;

        public static bool waitBrowserResult = false;

        /// <summary>
        /// Guards against a second submission. Payment_Click sets it before building the request
        /// and clears it again only when the prepaid balance is too low; the other paths close the
        /// frame instead.
        /// </summary>
        private bool _isPaymentClick = false;

        private bool _isCheckedPpcBalance = false;

        /// <summary>
        /// Write-only switch for the payment button. CouponList_IsVisibleChanged also sets that
        /// button directly, so whichever runs last decides its state.
        /// </summary>
        private bool CanPurchase
        {
            set { ui_btnPayment.IsEnabled = value; }
        }

        /// <summary>
        /// Set by the constructor from the buy URI with http rewritten to https. OnApplyTemplate
        /// turns it into a Uri, and Cancel_Click splits it on '?'.
        /// </summary>
        public string ProductInfoXMLUri { get; set; }
        public string DeleteWishListItemUri { get; set; }

        public string CouponType { get; set; }
        public string CouponRateorPrice { get; set; }

        /// <summary>
        /// Returns the list price text in ui_tbkRealPrice, not the coupon-discounted price that
        /// ApplyCoupon writes into ui_tbkRealSellingPrice.
        /// </summary>
        public string GetSellingPrice
        {
            get { return ui_tbkRealPrice.Text; }
        }

        #region 쿠폰정보
        /// <summary>
        /// Stays empty until ApplyCoupon runs and is emptied again by DiscountCancel_Unchecked.
        /// Every purchase request carries its current value.
        /// </summary>
        public string CouponIssuedSEQ = string.Empty;//쿠폰발급식별번호를 담는 변수
        public string CouponName = string.Empty;//쿠폰이름을 담는 변수
        #endregion

        /// <summary>
        /// Comes from the constructor arguments. Each purchase request sends it, and Cancel_Click
        /// sends it as the payload of the PurchaseCancel job.
        /// </summary>
        private string _itemKey = string.Empty; // 위시리스트 키.

        /// <summary>
        /// Stores the manager, item key and https URI, links both coupon panels back to this
        /// dialog, and defers option setup to the first Loaded event.
        /// </summary>
        public PurchaseNPayment(AStoreManager manager, AStorePurchaseNPaymentArgs args)
        {
            InitializeComponent();

            _manager = manager;
            _itemKey = args.ItemKey;
            // 구매구간은 https이기 때문에 구매정보조회도 https로 연결해야 한다.
            ProductInfoXMLUri = args.BuyUri.Replace("http://", "https://");
            // Gives the register and select coupon panels a reference to this dialog, so they can
            // reach its internal members such as ApplyCoupon and ShowSelectCoupon.
            ui_brdRegisterCoupon.paymentWindow = this;
            ui_brdSelectCoupon._parent = this;
            this.Loaded += PurchaseNPayment_Loaded;
        }

        /// <summary>
        /// Starts the product data load by handing the https URI to the uriProvider resource, and
        /// shows the loading animation first. In the code here, only CallbackPpcBalance collapses
        /// that animation again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Uri productInfoUri = new Uri(ProductInfoXMLUri);

            if (FindResource("uriProvider") is UriProvider && productInfoUri != null)
            {
                this.ui_LoadingAniPurchaseNPayment.Visibility = System.Windows.Visibility.Visible;
                (FindResource("uriProvider") as UriProvider).Uri = productInfoUri;
            }
            else
            {
                // If the resource is not a UriProvider, no data can load, so the error popup runs
                // and closes the frame.
                ShowNetworkErrorPopup();
            }
        }

        void PurchaseNPayment_Loaded(object sender, RoutedEventArgs e)
        {
            // With the host frame's Close button off, the dialog is left through Payment, Cancel
            // or the error popup.
            this.KiesSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Close, false);

            // Unsubscribing keeps this setup to a single run, even if the control is loaded into
            // the visual tree again.
            this.Loaded -= PurchaseNPayment_Loaded;

            // Only GALSAREN 460 gets the cyber cash and prepaid card choice. Purchase stays blocked
            // there until a balance has been confirmed, and every other market can pay straight
            // away.
            if (_manager.CurrentGALSAREN.Equals("460"))
            {
                CanPurchase = false;

                // Fills the two payment combos first, then disables every option until
                // XmlDataProvider_DataChanged has processed the purchase XML.
                InitPurchaseMethods();
                InitBanders(false);

                // Selects the first entry only when the combo is still visible and has items;
                // InitPurchaseMethods collapses a combo that got no items.
                if (ui_cnbPayment.Visibility == System.Windows.Visibility.Visible && ui_cnbPayment.Items.Count > 0)
                {
                    ui_cnbPayment.SelectedIndex = 0;
                }

                if (ui_cnbCardBander.Visibility == System.Windows.Visibility.Visible && ui_cnbCardBander.Items.Count > 0)
                {
                    ui_cnbCardBander.SelectedIndex = 0;
                }
            }
            else
            {
                CanPurchase = true;
            }
        }

        /// <summary>
        /// Works only in the 460 market. It keeps an XDocument copy of the loaded data for
        /// Payment_Click and reads ppcYn. "true" starts a prepaid balance request, and the options
        /// stay disabled until SetPrepaid enables them. "false" enables the options at once. A
        /// missing or unparsable value, such as "Y", shows the error popup.
        /// </summary>
        private void XmlDataProvider_DataChanged(object sender, EventArgs e)
        {
            #region Quavilor Account [TEST] 2013.05.02
            if (_manager.CurrentGALSAREN.Equals("460") == true)
            {
                XmlDataProvider xml = sender as XmlDataProvider;

                bool isChecked = false;
                if (xml.Document != null)
                {
                    // Round-trips through OuterXml so that Payment_Click can use LINQ to XML on
                    // the same data.
                    _purchasePaymentXML = XDocument.Parse(xml.Document.OuterXml);

                    // Casting a missing element to string gives null, which TryParse rejects, so
                    // the error branch runs.
                    if (Boolean.TryParse((string)_purchasePaymentXML.Root.Element("ppcYn"), out isChecked))
                    {
                        if (isChecked == true)
                        {
                            UpdatePpcBalance();
                        }
                        else
                        {
                            InitBanders(true);
                        }
                    }
                    else
                    {
                        ShowNetworkErrorPopup();
                    }
                }
                else
                {
                    ShowNetworkErrorPopup();
                }

                // Whatever the ppcYn outcome, cyber cash ends up preselected and the card brand
                // combo and card setting button are disabled.
                ui_rdbCyberCashUseChk.IsChecked = true;
                ui_cnbCardBander.IsEnabled = false;
                ui_btnCardSetting.IsEnabled = false;

            }
            #endregion
        }
        /// <summary>
        /// Builds the purchase request from the loaded XML and the selected payment method. It
        /// queues the request on the dispatcher and closes the frame. A missing element or any
        /// other exception is logged and turned into the error popup.
        /// </summary>
        private void Payment_Click(object sender, RoutedEventArgs e)
        {
            if (_isPaymentClick == true)
            {
                return;
            }

            #region Quavilor Account [TEST] 2013.05.02

            // In the 460 market, clicks do nothing until XmlDataProvider_DataChanged has stored
            // the parsed document.
            if (_manager.CurrentGALSAREN.Equals("460") == true)
            {
                if (this._purchasePaymentXML == null)
                    return;
            }
            #endregion

            _isPaymentClick = true;
            ui_tbkErrorMessageFrame.Visibility = Visibility.Collapsed;

            // An empty product list shows the error popup, which also closes the frame.
            if (ui_lsbProductList.Items.Count < 1)
            {
                ShowNetworkErrorPopup();
            }

            try
            {
                XDocument doc = null;

                #region Quavilor Account [TEST] 2013.05.02
                // The 460 market reuses the cached document. Other markets read the provider's
                // current XmlDocument and parse it again.
                if (_manager.CurrentGALSAREN.Equals("460"))
                {
                    doc = _purchasePaymentXML;
                }
                else
                {
                    System.Xml.XmlDocument xmlDoc = (this.FindResource("ui_pvdPurchaseInfo") as XmlDataProvider).Document;
                    doc = XDocument.Parse(xmlDoc.OuterXml);
                }
                #endregion

                // Reads the first productList/productInfo and couponList/couponInfo. A missing
                // element makes the chained Element or Value call throw, and the catch below
                // handles it.
                XElement productInfoXml = doc.Root.Element("productList").Element("productInfo");
                XElement couponInfoXml = doc.Root.Element("couponList").Element("couponInfo");
                string productId = productInfoXml.Element("productId").Value;
                string categoryId = productInfoXml.Element("categoryId").Value;
                string sellingPrice = productInfoXml.Element("sellingPrice").Value;
                string guid = productInfoXml.Element("guid").Value;
                string device = productInfoXml.Element("device").Value;
                string easybuy = doc.Root.Element("easyBuyYn").Value;
                string availableDevice = doc.Root.Element("availableDevice").Value;
                // The request arguments always get "false" for this flag here.
                string cyberPrecheckYn = "false";

                string colorArgs;
                string sizeArgs;

                if (_manager.CurrentDeviceInfo != null)
                {
                    colorArgs = sizeArgs = string.Empty;
                }
                else
                {
                    colorArgs = sizeArgs = string.Empty;
                }

                AStorePurchaseCompleteRequestArgs reqArg = null;

                #region Quavilor Account [TEST] 2013.05.02
                // Picks the request type. With cyber cash checked, the request gets the method id
                // and credentials stored by UpdateCyberCashBalance. With the card checked, the
                // prepaid request is built only when the stored balance covers the price. Any
                // other state shows the error popup. Non-460 markets always use the plain paid
                // request.
                if (_manager.CurrentGALSAREN.Equals("460") == true)
                {
                    if (ui_rdbCyberCashUseChk.IsChecked == true)
                    {
                        reqArg = new AStoreCyberCashPurchaseCompleteRequestArgs(productId,
                                                                        categoryId,
                                                                        cyberPrecheckYn,
                                                                        sellingPrice,
                                                                        guid,
                                                                        easybuy,
                                                                        availableDevice,
                                                                        this.CouponIssuedSEQ,
                                                                        _itemKey,
                                                                        _manager.CurrentGALSAREN, colorArgs, sizeArgs,
                                                                        _currentCyberInfo.CyberPurchaseMethodInfo.PurchaseMethodId,
                                                                        _currentCyberInfo.CyberID,
                                                                        _currentCyberInfo.CyberPW);
                    }
                    else if (ui_rdbCardUseChk.IsChecked == true)
                    {
                        if (this._currentPrepaidInfo != null)
                        {
                            // IsEnoughBalance compares against the list price text. For example,
                            // price 10.00 with balance 7.50 is too low: the prepaid popup reopens,
                            // the click guard is cleared and the dialog stays open for another
                            // try.
                            if (IsEnoughBalance(this._currentPrepaidInfo.Balance))
                            {
                                reqArg = new AStorePrePaidPurchaseCompleteRequestArgs(productId,
                                                                        categoryId,
                                                                        cyberPrecheckYn,
                                                                        sellingPrice,
                                                                        guid,
                                                                        easybuy,
                                                                        availableDevice,
                                                                        this.CouponIssuedSEQ,
                                                                        _itemKey,
                                                                        _manager.CurrentGALSAREN, colorArgs, sizeArgs,
                                                                        this._currentPrepaidInfo.PpcPurchaseMethodInfo.PurchaseMethodId);
                            }
                            else
                            {
                                ShowPpcPopup();
                                _isPaymentClick = false;
                                return;
                            }
                        }
                        else
                        {
                            ShowNetworkErrorPopup();
                        }
                    }
                    else
                    {
                        ShowNetworkErrorPopup();
                    }
                }
                else
                {
                #endregion
                   reqArg = new AStorePaidPurchaseCompleteRequestArgs(productId,
                                                                            categoryId,
                                                                            cyberPrecheckYn,
                                                                            sellingPrice,
                                                                            guid,
                                                                            easybuy,
                                                                            availableDevice,
                                                                            CouponIssuedSEQ,
                                                                            _itemKey,
                                                                            _manager.CurrentGALSAREN, colorArgs, sizeArgs);
                }

                // BeginInvoke queues the purchase job, so it runs after this handler returns and
                // the frame has been closed.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    _manager.DoPaidPurchaseJob(reqArg);
                }));

                KiesSubFrame.Close();
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("purchaseNPayment 구매로직 에러 : {0} - {1}", ex.Message, ex.StackTrace));
                ShowNetworkErrorPopup();
            }
        }

        /// <summary>
        /// Queues a PurchaseCancel job with the wishlist item key as its simple string value, then
        /// closes the frame straight away, before that job runs.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                var argss = ProductInfoXMLUri.Split('?');
                var ss = argss[1].Substring(10, 12);

                AStoreSimpleArgs cargs = new AStoreSimpleArgs();
                cargs.SimpleStringValue = _itemKey;
                _manager.DoManagerJob(AStoreManagerJob.PurchaseCancel, null, cargs);
            }));

            KiesSubFrame.Close();
        }
        /// <summary>
        ///  쿠폰선택창 보이기
        /// </summary>
        private void ViewMyCoupon_Click(object sender, RoutedEventArgs e)
        {
            (this.FindResource("ui_pvdPurchaseInfo") as XmlDataProvider).Refresh();
            // Refreshing the provider reloads the purchase data before the coupon selection panel
            // shows; the register panel is hidden.
            ui_brdSelectCoupon.Visibility = Visibility.Visible;
            ui_brdRegisterCoupon.Visibility = Visibility.Collapsed;
            ui_bdrCouponList.Visibility = Visibility.Visible;
        }
        /// <summary>
        ///  쿠폰등록창 보이기
        /// </summary>
        private void OnRegisterMyCoupon_Click(object sender, RoutedEventArgs e)
        {
            // Swaps to the coupon registration panel while keeping the coupon list border visible.
            ui_brdSelectCoupon.Visibility = Visibility.Collapsed;
            ui_brdRegisterCoupon.Visibility = Visibility.Visible;
            ui_bdrCouponList.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 쿠폰적용
        /// </summary>
        /// <param name="couponName">상품명</param>
        /// <param name="type">할인타입</param>
        /// <param name="rate">비율값</param>
        /// <param name="price">금액값</param>
        /// <param name="seq">발급일련번호</param>
        internal void ApplyCoupon(string couponName, string type, string rate, string price, string seq)
        {
            bool isKiesResourceGALSAREN = false;
            string str_comma = string.Empty;

            //선택한 쿠폰의 할인가격 계산후 리턴
            XmlElement productInfoXml = (XmlElement)ui_lsbProductList.Items[0];
            string sellingPriceStr = productInfoXml.SelectSingleNode("sellingPrice").InnerText;
            if (sellingPriceStr == null)
                return;
            // Invariant culture makes "8.50" parse as 8.5 whatever the user's locale is.
            double sellingPriceDouble = double.Parse(sellingPriceStr, System.Globalization.CultureInfo.InvariantCulture);
            double discountPrice = 0;

            switch (type)
            {
                case "1":
                    discountPrice = sellingPriceDouble - (sellingPriceDouble * (double.Parse(rate, System.Globalization.CultureInfo.InvariantCulture) / 100));
                    break;
                case "2":
                    discountPrice = sellingPriceDouble - (double.Parse(price, System.Globalization.CultureInfo.InvariantCulture));
                    break;
            }

            // Rounds to two decimals, for example 17.3333 becomes 17.33, before the negative clamp
            // below.
            sellingPriceDouble = Math.Round(discountPrice, 2);

            if (sellingPriceDouble < 0)
                sellingPriceDouble = 0;

            // The sequence number stored here is what Payment_Click sends as the coupon on the
            // next purchase.
            this.CouponIssuedSEQ = seq;
            this.CouponName = couponName;
            #region 화폐단위 수정.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                isKiesResourceGALSAREN = AStoreStatic.CurrentGALSAREN.Equals("450");
                // GALSAREN 450 shows the amount in Korean currency format with the won sign stripped,
                // e.g. 8500 becomes "8,500". Other markets use two decimals, e.g. "8.50". When
                // AStoreStatic.CurrentGALSAREN is null, the old text is kept.
                if (isKiesResourceGALSAREN == true)
                {
                    str_comma = string.Format(CultureInfo.GetCultureInfo("ko-kr"), "{0:C}", sellingPriceDouble).Replace("₩", "");
                    ui_tbkRealSellingPrice.Text = str_comma;
                }
                else
                    ui_tbkRealSellingPrice.Text = sellingPriceDouble.ToString("F");
            }
            #endregion

            // Reveals the discounted price and its currency labels, strikes the list price with a
            // red line, and shows the coupon name and the cancel checkbox.
            ui_tbkRealSellingCurrency.Opacity = 1;
            ui_tbkRealSellingCurrencyReverse.Opacity = 1;
            ui_tbkRealSellingPrice.Visibility = Visibility.Visible;
            ui_tbkRealPrice.TextDecorations = new TextDecorationCollection();
            ui_tbkRealPrice.TextDecorations.Add(new TextDecoration(TextDecorationLocation.Strikethrough, new Pen(Brushes.Red, 1.0), 0.0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended));
            ui_tbkCouponDiscountInfo.Text = CouponName;
            ui_tbkCouponDiscountInfo.Visibility = Visibility.Visible;
            ui_chkDiscountCancel.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Undoes ApplyCoupon. It clears the coupon sequence and name, so later requests carry no
        /// coupon, and hides the discount display. Assigning a new empty TextDecorationCollection
        /// removes the strikethrough from the list price.
        /// </summary>
        private void DiscountCancel_Unchecked(object sender, RoutedEventArgs e)//적용한 쿠폰 선택 취소.
        {
            #region 화폐단위 수정
            System.Xml.XmlElement productInfoXml = (XmlElement)ui_lsbProductList.Items[0];

            CouponIssuedSEQ = "";
            CouponName = "";
            #region 화폐단위 수정
            ui_tbkRealSellingPrice.Text = "";
            #endregion

            ui_tbkRealSellingCurrency.Opacity = 0;
            ui_tbkRealSellingCurrencyReverse.Opacity = 0;
            ui_tbkRealSellingPrice.Visibility = Visibility.Collapsed;
            ui_tbkRealPrice.TextDecorations = new TextDecorationCollection();
            ui_tbkRealPrice.TextDecorations.Remove(new TextDecoration(TextDecorationLocation.Strikethrough, new Pen(Brushes.Red, 1.0), 0.0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended));
            ui_tbkCouponDiscountInfo.Text = "";
            ui_tbkCouponDiscountInfo.Visibility = Visibility.Collapsed;
            ui_chkDiscountCancel.Visibility = Visibility.Collapsed;
            #endregion
        }
        /// <summary>
        /// Does the same as ViewMyCoupon_Click, but is internal so that the coupon panels holding a
        /// reference to this dialog can call it.
        /// </summary>
        internal void ShowSelectCoupon()
        {
            (this.FindResource("ui_pvdPurchaseInfo") as XmlDataProvider).Refresh();
            ui_brdSelectCoupon.Visibility = Visibility.Visible;
            ui_brdRegisterCoupon.Visibility = Visibility.Collapsed;
            ui_bdrCouponList.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 선택된 아이템의 PRODUCT ID를 리턴한다.
        /// </summary>
        internal string GetProductID()
        {
            try
            {
                XmlDataProvider xml = this.FindResource("ui_pvdPurchaseInfo") as XmlDataProvider;

                XmlDocument xmldoc = xml.Document;

                if (xmldoc != null)
                {
                    return xmldoc.SelectSingleNode("purchaseProductDetail").SelectSingleNode("productList").SelectSingleNode("productInfo").SelectSingleNode("productID").InnerText;
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Locks both Payment and Cancel while the coupon list border is visible and unlocks both
        /// when it hides. Unlocking sets the payment button to enabled whatever CanPurchase last
        /// set.
        /// </summary>
        private void CouponList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Border ibd = sender as Border;
            if (ibd.IsVisible)
            {
                ui_btnPayment.IsEnabled = false;
                ui_btnCancel.IsEnabled = false;
            }
            else
            {
                ui_btnPayment.IsEnabled = true;
                ui_btnCancel.IsEnabled = true;
            }
        }


        #region 계좌이체 관련.

        /// <summary>
        /// Opens the CheckingAccount popup with the selected cyber cash method, and passes this
        /// dialog as TempRef.
        /// </summary>
        private void OnCheckingAccount_Click(object sender, RoutedEventArgs e)
        {
            object args = ui_cnbPayment.SelectedItem;

            var data = new AStoreObjectArgs(args);
            data.TempRef = this;

            _manager.Popup(PopupName.CheckingAccount, this, true, data);
        }

        /// <summary>
        /// Records a cyber cash balance together with its ID and PW. It selects the combo entry
        /// whose method id matches paymentTypeId; the last match wins, and with no match the
        /// current selection stays. It shows the balance message and enables purchase when the
        /// balance covers the list price. For example, "5000" against a price of 4500 returns true.
        /// </summary>
        public bool UpdateCyberCashBalance(string balance, string id, string pw,string paymentTypeId)
        {
            bool isPurchase = false;

            this._currentCyberInfo = new CyberInfo();
            this._currentCyberInfo.CyberID = id;
            this._currentCyberInfo.CyberPW = pw;

            foreach (PurchaseMethodInfo pmInfo in ui_cnbPayment.Items)
            {
                if (pmInfo.PurchaseMethodId.Equals(paymentTypeId))
                {
                    ui_cnbPayment.SelectedIndex = ui_cnbPayment.Items.IndexOf(pmInfo);
                }
            }
            this._currentCyberInfo.CyberPurchaseMethodInfo = ui_cnbPayment.SelectedItem as PurchaseMethodInfo;

            string message = string.Format(CalleVex.Widget.AStore.Models.CommonResource.StringResource.AQuavilorApps213, balance, CommonResource.StoreCommon.Currency);

            this.ui_tbkCashInfo.Visibility = System.Windows.Visibility.Visible;
            this.ui_tbkCashInfo.Text = message;

            CanPurchase = isPurchase = IsEnoughBalance(balance);

            return isPurchase;
        }

        /// <summary>
        /// Parses both values with the invariant culture. An equal amount counts as enough, so 10
        /// against 10 is true. Text that fails to parse, such as an empty string, returns false.
        /// </summary>
        private bool IsEnoughBalance(string balance)
        {
            bool isPurchase = false;

            try
            {
                double sellingPrice = double.Parse(ui_tbkRealPrice.Text, CultureInfo.InvariantCulture);
                double useBalance = double.Parse(balance, CultureInfo.InvariantCulture);

                if (sellingPrice <= useBalance)
                    isPurchase = true;
                else
                    isPurchase = false;
            }
            catch
            {
                isPurchase = false;
            }

            return isPurchase;
        }

        /// <summary>
        /// Forgets the cyber cash credentials, hides the balance text and disables purchase until a
        /// new balance is recorded.
        /// </summary>
        public void InitCyberCashBalance()
        {
            this._currentCyberInfo = null;

            this.ui_tbkCashInfo.Visibility = System.Windows.Visibility.Collapsed;
            this.ui_tbkCashInfo.Text = string.Empty;

            CanPurchase = false;
        }

        #endregion 계좌이체 관련.

        #region PPC 관련.

        private void OnPpc_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ShowPpcPopup();
        }

        /// <summary>
        /// Opens the PrePaidCardSetting popup with the selected card brand, and passes this dialog
        /// as TempRef. Payment_Click also calls it when the balance falls short.
        /// </summary>
        private void ShowPpcPopup()
        {
            object args = ui_cnbCardBander.SelectedItem;

            var data = new AStoreObjectArgs(args);
            data.TempRef = this;

            _manager.Popup(PopupName.PrePaidCardSetting, this, true, data);
        }

        /// <summary>
        /// Returns how much more is needed: list price minus (input plus stored prepaid balance),
        /// floored at "0". For example, price 30, stored 10 and input "5" give "15". A null or
        /// empty input counts as 0, and a parse failure returns "-1". The result is formatted with
        /// the current culture, while the inputs are parsed invariantly.
        /// </summary>
        public string CheckNeededBalance(string balance)
        {
            string neededBalance = "0";

            if (string.IsNullOrEmpty(balance))
            {
                balance = "0";
            }

            try
            {
                double inputBalance = double.Parse(balance.Trim(), CultureInfo.InvariantCulture);
                double currentBalance = 0;

                if (_currentPrepaidInfo != null)
                {
                    currentBalance = double.Parse(this._currentPrepaidInfo.Balance.Trim(), CultureInfo.InvariantCulture);

                    currentBalance = inputBalance + currentBalance;
                }
                else
                {
                    currentBalance = inputBalance;
                }

                double tempPrice = double.Parse(ui_tbkRealPrice.Text, CultureInfo.InvariantCulture) - currentBalance;

                if (tempPrice >= 0)
                {
                    neededBalance = System.Convert.ToString(tempPrice);
                }
                else
                {
                    neededBalance = "0";
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("{0} : {1}", ex.Message, ex.StackTrace));
                neededBalance = "-1";
            }

            return neededBalance;
        }

        /// <summary>
        /// Shows the loading animation and asks the manager for the prepaid card balance, with
        /// CallbackPpcBalance as the callback.
        /// </summary>
        public void UpdatePpcBalance()
        {
            this.ui_LoadingAniPurchaseNPayment.Visibility = System.Windows.Visibility.Visible;

            _manager.RequestJob(AStoreServiceRequest.checkPrePaidCard, CallbackPpcBalance, new AStoreRequestArgs());
        }

        /// <summary>
        /// Only result code "0" leads to SetPrepaid with the card number and balance. Every other
        /// code, including the listed 55xx codes and a missing code, logs and shows the error
        /// popup, and so does a null document. The loading animation is collapsed on every path.
        /// </summary>
        private void CallbackPpcBalance(int requestId, XDocument xDoc)
        {
            string resultMessage = "9999";

            if (xDoc != null)
            {
                // A missing resultCode element becomes an empty string and falls to the default
                // branch.
                resultMessage = (string)xDoc.Root.Element("resultCode") ?? string.Empty;

                switch (resultMessage)
                {
                    case "0":
                        string cardNumber = (string)xDoc.Root.Element("cardNum") ?? string.Empty;
                        string balance = (string)xDoc.Root.Element("balance") ?? string.Empty;
                        SetPrepaid(cardNumber, balance);
                        break;
                    case "5510":
                    case "5511":
                    case "5512":
                    case "5513":
                    case "5514":
                    case "5515":
                    case "5521":
                    case "5522":
                    default:
                        AStoreLogger.Error(string.Format("[PurchaseNPayment.xaml.cs] An error occured during check PPC balance. Server return error code {0}.", resultMessage));
                        ShowNetworkErrorPopup();
                        break;
                }
            }
            else
            {
                ShowNetworkErrorPopup();
            }
            this.ui_LoadingAniPurchaseNPayment.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Stores the checked card and its balance in a new PrepaidInfo, using the first card brand
        /// entry as the purchase method, so that combo must have items. It shows the balance
        /// message and swaps the card combo for a text label. An empty balance also shows the error
        /// popup.
        /// </summary>
        private void SetPrepaid(string cardNumber, string balance)
        {
            balance = balance.Trim();

            if (string.IsNullOrEmpty(balance))
            {
                ShowNetworkErrorPopup();
            }

            this._currentPrepaidInfo = new PrepaidInfo();
            this._currentPrepaidInfo.CardNumber = cardNumber;
            this._currentPrepaidInfo.Balance = balance;
            this._currentPrepaidInfo.PpcPurchaseMethodInfo = ui_cnbCardBander.Items[0] as PurchaseMethodInfo;

            string message = string.Format(CalleVex.Widget.AStore.Models.CommonResource.StringResource.AQuavilorApps213, balance, CommonResource.StoreCommon.Currency);

            this.ui_tbkPrePaidCardInfo.Text = message;
            this.ui_tbkPrePaidCardInfo.Visibility = System.Windows.Visibility.Visible;

            // InitBanders(true) enables all six option controls, so the card combo and setting
            // button have to be disabled again after it.
            InitBanders(true);

            ui_cnbCardBander.Visibility = System.Windows.Visibility.Collapsed;
            ui_tbkCardBander.Visibility = System.Windows.Visibility.Visible;

            ui_cnbCardBander.IsEnabled = false;
            ui_btnCardSetting.IsEnabled = false;
        }

        #endregion PPC 관련.

        /// <summary>
        /// One handler for both radio buttons, told apart by Name. Cyber cash enables its own
        /// controls, disables the card controls and allows purchase only once a cyber balance was
        /// recorded. The card option disables cyber cash; it then allows purchase with the card
        /// controls locked if a prepaid balance exists, and otherwise opens the card controls and
        /// blocks purchase.
        /// </summary>
        private void OnCashChk_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            if (rb.IsChecked == true)
            {
                ui_tbkSetMessage.Visibility = System.Windows.Visibility.Visible;

                if (rb.Name.Equals("ui_rdbCyberCashUseChk"))
                {
                    ui_cnbPayment.IsEnabled = true;
                    ui_btnCheckingAccount.IsEnabled = true;

                    ui_cnbCardBander.IsEnabled = false;
                    ui_btnCardSetting.IsEnabled = false;

                    ui_tbkSetMessage.Text = CalleVex.Widget.AStore.Models.CommonResource.StringResource.AQuavilorApps182;

                    CanPurchase = _currentCyberInfo != null ? true : false;
                }
                else if (rb.Name.Equals("ui_rdbCardUseChk"))
                {
                    ui_cnbPayment.IsEnabled = false;
                    ui_btnCheckingAccount.IsEnabled = false;

                    if (_currentPrepaidInfo != null)
                    {
                        ui_cnbCardBander.IsEnabled = false;
                        ui_btnCardSetting.IsEnabled = false;

                        ui_tbkSetMessage.Text = CalleVex.Widget.AStore.Models.CommonResource.StringResource.AQuavilorApps203;

                        CanPurchase = true;
                    }
                    else
                    {
                        ui_cnbCardBander.IsEnabled = true;
                        ui_btnCardSetting.IsEnabled = true;

                        ui_tbkSetMessage.Text = CalleVex.Widget.AStore.Models.CommonResource.StringResource.AQuavilorApps199;

                        CanPurchase = false;
                    }
                }
            }
        }

        /// <summary>
        /// One handler for both combos, told apart by Name. The account check button follows
        /// whether a method is selected. The card setting button is enabled only with a selection
        /// and while no prepaid balance is stored.
        /// </summary>
        private void OnPayment_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo.SelectedIndex != -1)
            {
                if (combo.Name.Equals("ui_cnbPayment"))
                {
                    ui_btnCheckingAccount.IsEnabled = true;
                }
                else if (combo.Name.Equals("ui_cnbCardBander"))
                {
                    ui_btnCardSetting.IsEnabled = _currentPrepaidInfo != null ? false : true;
                }
            }
            else
            {
                if (combo.Name.Equals("ui_cnbPayment"))
                {
                    ui_btnCheckingAccount.IsEnabled = false;
                }
                else if (combo.Name.Equals("ui_cnbCardBander"))
                {
                    ui_btnCardSetting.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Maps purchase method type "04" to the cyber cash combo and "05" to the card brand combo;
        /// a later entry of the same type replaces the earlier one. Both selections are then
        /// cleared. A combo that ends up with no items is hidden together with its radio button and
        /// action button.
        /// </summary>
        private void InitPurchaseMethods()
        {
            foreach (PurchaseMethod pmInfo in CommonResource.StoreCommon.PurchaseMethods)
            {
                switch (pmInfo.PurchaseMethodType)
                {
                    case "04":
                        ui_cnbPayment.ItemsSource = pmInfo.PurchaseMethodInfos;
                        break;
                    case "05":
                        ui_cnbCardBander.ItemsSource = pmInfo.PurchaseMethodInfos;
                        break;
                }
            }

            ui_cnbPayment.SelectedIndex = -1;
            ui_cnbCardBander.SelectedIndex = -1;

            if (ui_cnbPayment.Items.Count < 1)
            {
                ui_rdbCyberCashUseChk.Visibility = System.Windows.Visibility.Collapsed;
                ui_cnbPayment.Visibility = System.Windows.Visibility.Collapsed;
                ui_btnCheckingAccount.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (ui_cnbCardBander.Items.Count < 1)
            {
                ui_rdbCardUseChk.Visibility = System.Windows.Visibility.Collapsed;
                ui_cnbCardBander.Visibility = System.Windows.Visibility.Collapsed;
                ui_btnCardSetting.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Enables or disables both payment options together: the radio button, combo and action
        /// button of each.
        /// </summary>
        private void InitBanders(bool isEnable)
        {
            ui_rdbCyberCashUseChk.IsEnabled = isEnable;
            ui_cnbPayment.IsEnabled = isEnable;
            ui_btnCheckingAccount.IsEnabled = isEnable;

            ui_rdbCardUseChk.IsEnabled = isEnable;
            ui_cnbCardBander.IsEnabled = isEnable;
            ui_btnCardSetting.IsEnabled = isEnable;
        }

        /// <summary>
        /// Shows an OK message box with the network error string as both title and text, then
        /// closes the payment frame. Every caller therefore ends the dialog.
        /// </summary>
        private void ShowNetworkErrorPopup()
        {
            WidgetEventAgent.MessageBoxPopup(this
                              , TypedMessagePanel.MessageType.OK
                              , CalleVex.Widget.AStore.Models.CommonResource.StringResource.CNetworkError
                              , CalleVex.Widget.AStore.Models.CommonResource.StringResource.CNetworkError
                              , MessageBoxOption.None);

            KiesSubFrame.Close(); //결제창 닫기.
        }
    }
}
