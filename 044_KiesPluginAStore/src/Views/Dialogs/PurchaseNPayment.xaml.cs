/*
 * Runs the purchase-and-payment popup for one store item: on load it fetches a purchase XML from
 * ProductInfoXMLUri, keeps it in _purchasePaymentXML and copies it into the ui_pvdPurchaseInfo
 * XmlDataProvider for binding. The value of CurrentGALSAREN picks the flow. "460" offers cyber
 * cash or a prepaid card, whose balances arrive through UpdateCyberCashBalance and
 * CallbackPpcBalance. "255" needs a CVC code, and any other value can buy at once. Coupons change
 * the shown price and CouponIssuedSEQ, and Payment_Click passes that to the manager's
 * DoPaidPurchaseJob inside a region-specific args object. Closing the popup before Payment_Click
 * has begun asks the manager to cancel the pending item keyed by _itemKey.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.UI.Dialogs;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class PurchaseNPayment : UserControl, IPopupFrame, IPopupFrameClosing, Kies.Plugin.AStore.Interfaces.IAStoreBalancePayment
    {
        #region Properties
        /// <summary>
        /// Set once in the constructor; every web request, child popup, message box and purchase or
        /// cancel job goes through it.
        /// </summary>
        private AStoreManager _manager = null;

        public AStoreManager Manager
        {
            get { return _manager; }
        }

        public string ProductInfoXMLUri { get; set; }
        /// <summary>
        /// Stays null until CallbackBuyUri receives resultCode "0"; Payment_Click returns early
        /// while it is null, so Buy does nothing before the data arrives.
        /// </summary>
        private XDocument _purchasePaymentXML;

        /// <summary>
        /// Filled by UpdateCyberCashBalance and cleared by InitCyberCashBalance; while it is null,
        /// choosing the cyber cash radio leaves Buy disabled.
        /// </summary>
        private CyberInfo _currentCyberInfo;
        /// <summary>
        /// Filled only by SetPrepaid after a successful balance check. Once it is set, the card
        /// selector and setting button stay locked, and CheckNeededBalance adds its balance to a
        /// new amount.
        /// </summary>
        private PrepaidInfo _currentPrepaidInfo;

        public PrepaidInfo GetCurrentPrepaidInfo
        {
            get { return _currentPrepaidInfo; }
        }

        /// <summary>
        /// Returns the list price text, not the coupon price shown in ui_tbkRealSellingPrice.
        /// </summary>
        public string GetSellingPrice
        {
            get { return ui_tbkRealPrice.Text; }
        }

        /// <summary>
        /// Static, so the value is shared by every instance of this popup.
        /// </summary>
        public static bool waitBrowserResult = false;

        /// <summary>
        /// Empty until ApplyCoupon sets it and emptied again by DiscountCancel_Unchecked; every
        /// purchase args object carries it as it stands.
        /// </summary>
        public string CouponIssuedSEQ = string.Empty;
        public string CouponName = string.Empty;
		/// <summary>
		/// Guards against double submission and tells Closing that the purchase has been taken
		/// over, so the pending item is not cancelled; only the short-prepaid-balance path resets
		/// it.
		/// </summary>
		private bool _isPaymentClick = false;

        /// <summary>
        /// Identifies the pending item; it is passed both to the purchase args and to the
        /// PurchaseCancel job.
        /// </summary>
        private string _itemKey = string.Empty;

        /// <summary>
        /// Write-only: setting it just toggles the Buy button's IsEnabled, so the current state has
        /// to be read from ui_btnPayment.
        /// </summary>
        private bool CanPurchase
        {
            set
            {
                ui_btnPayment.IsEnabled = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the arguments; the XML request is sent later from PurchaseNPayment_Loaded,
        /// once the controls exist.
        /// </summary>
        public PurchaseNPayment(AStoreManager manager, AStorePurchaseNPaymentArgs args)
        {
            InitializeComponent();
            AStoreLogger.Information("[PurchaseNPayment] PurchaseNPayment popup is start.");

            try
            {
                _manager = manager;
                _itemKey = args.ItemKey;
                // A null BuyUri or args throws here and lands in the catch, which shows an error
                // and raises Closed.
                ProductInfoXMLUri = args.BuyUri.Replace("http://", "https://");
            }
            catch(Exception ex)
            {
                // Log Fail
                AStoreLogger.Error("[PurchaseNPayment] An exception has occurred while initialize popup!", ex);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                ClosePopup();
            }            
        }
        #endregion

        #region Request Data
        /// <summary>
        /// The callback receives a request id and the parsed XDocument; from the Loaded handler it
        /// is CallbackBuyUri.
        /// </summary>
        public void RequestPurchasePaymentData(Action<int, XDocument> callback)
        {
            _manager.WebDataEngine.Request(ProductInfoXMLUri, callback);
        }
        #endregion

        private void PurchaseNPayment_Loaded(object sender, RoutedEventArgs e)
        {
            AStoreLogger.Information("[PurchaseNPayment] PurchaseNPayment Dialog loaded is start.");
            // The animation keeps running until CallbackBuyUri turns it off, or until
            // CallbackPpcBalance does on the prepaid path.
            ui_LoadingAniPurchaseNPayment.IsLoading = true;
            ui_brdRegisterCoupon.paymentWindow = this;
            ui_brdSelectCoupon._parent = this;
            
            // For GALSAREN "460" Buy starts disabled until a cyber cash balance or prepaid card is set.
            // The payment controls stay locked until CallbackBuyUri enables them.
            if (_manager.CurrentGALSAREN.Equals("460"))
            {
                CanPurchase = false;
                // InitPurchaseMethods fills both selectors from StoreCommon.PurchaseMethods and
                // hides a payment type that has no entries. InitBanders(false) then locks them
                // until CallbackBuyUri or SetPrepaid calls InitBanders(true).
                InitPurchaseMethods();
                InitBanders(false);
                // Preselects the first entry only when the selector is visible and has items;
                // setting the index raises OnPayment_SelectionChanged for that selector.
                if(ui_cnbPayment.Visibility == Visibility.Visible && ui_cnbPayment.Items.Count > 0)
                {
                    ui_cnbPayment.SelectedIndex = 0;                    
                }
                if (ui_cnbCardBander.Visibility == Visibility.Visible && ui_cnbCardBander.Items.Count > 0)
                {
                    ui_cnbCardBander.SelectedIndex = 0;                    
                }
            }
            else
            {
                // GALSAREN "255" keeps Buy disabled until a CVC code is typed; other regions enable it
                // at once.
                CanPurchase = _manager.CurrentGALSAREN.Equals("255") ? false : true;
            }

            // Request PPRD
            RequestPurchasePaymentData(CallbackBuyUri);            
        }

        #region Payment Process
        /// <summary>
        /// Builds the region-specific purchase args from the stored XML, queues DoPaidPurchaseJob
        /// with them and closes the popup; each failure path shows an error and closes instead.
        /// </summary>
        private void Payment_Click(object sender, RoutedEventArgs e)
        {
            // Ignores repeat clicks and clicks that come before the purchase XML has arrived.
            if (_isPaymentClick) return;
            if (_purchasePaymentXML == null) return;

            // Set before any work, so from here on Closing skips its cancel; the error paths below
            // that want the item cancelled call CancelDownloadStatusItem themselves.
            _isPaymentClick = true;
            ui_tbkErrorMessageFrame.Visibility = Visibility.Collapsed;

            string productID = string.Empty;
            string categoryID = string.Empty;
            string unitProce = string.Empty;
            string guid = string.Empty;
            string device = string.Empty;
            string easyBuyYN = string.Empty;
            string availableDevice = string.Empty;
            
            // No bound product row means nothing to buy, so the pending item is cancelled and the
            // popup closed.
            if (ui_lsbProductList.Items.Count < 1)
            {
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                CancelDownloadStatusItem();
                ClosePopup();
                return;
            }

            try
            {
                productID = string.Empty;
                categoryID = string.Empty;
                unitProce = string.Empty;
                guid = string.Empty;
                device = string.Empty;
                easyBuyYN = string.Empty;
                availableDevice = string.Empty;

                XDocument doc = _purchasePaymentXML;
                XElement productListElement = (XElement)doc.Root.Element("productList");
                // Without a productList element the product fields stay empty strings and the args
                // are still built with them.
                if (productListElement != null)
                {
                    XElement productInfoElement = (XElement)productListElement.Element("productInfo");
                    productID = AStoreXmlUtil.GetElementValue(productInfoElement, "productId");
                    categoryID = AStoreXmlUtil.GetElementValue(productInfoElement, "categoryId");
                    unitProce = AStoreXmlUtil.GetElementValue(productInfoElement, "sellingPrice");
                    guid = AStoreXmlUtil.GetElementValue(productInfoElement, "guid");                    
                    device = AStoreXmlUtil.GetElementValue(productInfoElement, "device");
                }

                easyBuyYN = AStoreXmlUtil.GetElementValue(doc.Root, "easyBuyYn");
                availableDevice = AStoreXmlUtil.GetElementValue(doc.Root, "availableDevice");
                // Always "false" here; the args take it as a string.
                string isNeedRealINameAuth = "false";

                string mNC = "";
                string galsaRen = "";
                // GetMncCsc fills mNC and galsaRen, which are sent in the args beside
                // CurrentGALSAREN.
                Manager.GetMncCsc(out mNC, out galsaRen);

                AStorePurchaseCompleteRequestArgs completeArgs = null;
                // For "460" the checked radio decides between cyber cash and prepaid args; if
                // neither is checked, an error is shown and the popup closes.
                if (_manager.CurrentGALSAREN.Equals("460"))
                {
                    // Uses the method id, id and password captured by UpdateCyberCashBalance; this
                    // radio only enables Buy once _currentCyberInfo is set.
                    if(ui_rdbCyberCashUseChk.IsChecked.Value)
                    {
                        completeArgs = new AStoreCyberCashPurchaseCompleteRequestArgs(productID, categoryID, isNeedRealINameAuth, unitProce, guid, easyBuyYN, availableDevice, CouponIssuedSEQ, _itemKey, _manager.CurrentGALSAREN, mNC, galsaRen,
                                                                                        _currentCyberInfo.CyberPurchaseMethodInfo.PurchaseMethodId, _currentCyberInfo.CyberID, _currentCyberInfo.CyberPW);
                    }
                    else if(ui_rdbCardUseChk.IsChecked.Value)
                    {
                        if (_currentPrepaidInfo != null)
                        {
                            // The balance is checked again against the list price at click time.
                            // Example: price "5000" with balance "3000" fails, so the prepaid
                            // setting popup opens and the click guard is released, letting Buy be
                            // pressed again.
                            if (IsEnoughBalance(_currentPrepaidInfo.Balance))
                            {
                                completeArgs = new AStorePrePaidPurchaseCompleteRequestArgs(productID, categoryID, isNeedRealINameAuth, unitProce, guid, easyBuyYN, availableDevice, CouponIssuedSEQ, _itemKey, _manager.CurrentGALSAREN, mNC, galsaRen, 
                                                                                        _currentPrepaidInfo.PpcPurchaseMethodInfo.PurchaseMethodId);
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
                            _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                            ClosePopup();
                            return;
                        }
                    }
                    else
                    {
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                        ClosePopup();
                        return;
                    }
                }
                else
                {
                    // Any other region gets plain paid args that carry no payment-method data.
                    completeArgs = new AStorePaidPurchaseCompleteRequestArgs(productID, categoryID, isNeedRealINameAuth, unitProce, guid, easyBuyYN, availableDevice, CouponIssuedSEQ, _itemKey, _manager.CurrentGALSAREN, mNC, galsaRen);
                    // Only GALSAREN "255" sends the CVC code typed in the text box; its Buy button
                    // stays disabled until that box holds text.
                    if (_manager.CurrentGALSAREN.Equals("255"))
                    {
                        (completeArgs as AStorePaidPurchaseCompleteRequestArgs).CvsCode = ui_tbxCvcCode.Text.Trim();
                    }
                }

                // Queued on the UI dispatcher rather than run inline, so ClosePopup below runs
                // first and the job starts after this handler returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => _manager.DoPaidPurchaseJob(completeArgs)));
                ClosePopup();
            }
            catch (Exception ex)
            {
                // Log Fail
                AStoreLogger.Error("[PurchaseNPayment] An exception has occurred while progress payment process!", ex);
                // Any exception while reading the XML or building the args cancels the pending
                // item, shows an error and closes.
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                CancelDownloadStatusItem();
                ClosePopup();
            }
        }
        #endregion
        
        /// <summary>
        /// Cancels the pending item and closes without touching _isPaymentClick.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            CancelDownloadStatusItem();
            ClosePopup();
        }

        #region Button Event Functions
        /// <summary>
        /// Handles the CVC box. Input that is only whitespace is cleared, and Buy is enabled only
        /// when trimmed text remains. Example: "  " is emptied and disables Buy, while " 123 "
        /// enables it.
        /// </summary>
        private void ui_tbxCvcCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if(textBox != null)
            {
                string text = textBox.Text.Trim();
                if(string.IsNullOrEmpty(text))
                {
                    textBox.Text = string.Empty;
                }
                CanPurchase = text.Length > 0 ? true : false;
            }
        }

        #region coupon
        #region 선택
        /// <summary>
        /// Shows the coupon list in select mode; CouponList_IsVisibleChanged then locks Buy and
        /// Cancel while the list is visible.
        /// </summary>
        private void ViewMyCoupon_Click(object sender, RoutedEventArgs e)
        {
            ui_brdSelectCoupon.Visibility = System.Windows.Visibility.Visible;
            ui_brdRegisterCoupon.Visibility = System.Windows.Visibility.Collapsed;
            ui_bdrCouponList.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        #region 등록
        /// <summary>
        /// Shows the coupon list in register mode; Buy and Cancel are locked while it is visible.
        /// </summary>
        private void OnRegisterMyCoupon_Click(object sender, RoutedEventArgs e)
        {
            ui_brdSelectCoupon.Visibility = System.Windows.Visibility.Collapsed;
            ui_brdRegisterCoupon.Visibility = System.Windows.Visibility.Visible;
            ui_bdrCouponList.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Computes the discounted price from the first bound product row's sellingPrice and shows
        /// it beside the list price, which is struck through in red.
        /// </summary>
        internal void ApplyCoupon(string couponName, string type, string rate, string price, string seq)
        {
            // Requires at least one bound product row; the items are XmlElement nodes from the
            // XmlDataProvider binding.
            XmlElement item = (XmlElement)ui_lsbProductList.Items[0];
            string unitprice = item.SelectSingleNode("sellingPrice").InnerText;
            if (unitprice == null) return;

            // Parsed with the invariant culture, so the XML value must use '.' as its decimal
            // separator.
            double value = double.Parse(unitprice, CultureInfo.InvariantCulture);
            double discounted = 0;
            if (type != null)
            {
                // Type "1" takes a percentage and type "2" a fixed amount. Example: price 10000
                // with rate "15" gives 10000*(1-0.15)=8500, and with price "12000" gives -2000.
                // Any other type, or a null type, leaves discounted at 0.
                switch (type)
                {
                    case "1":
                        discounted = value * (1 - (double.Parse(rate, CultureInfo.InvariantCulture) / 100));
                        break;

                    case "2":
                        discounted = value - (double.Parse(price, CultureInfo.InvariantCulture));
                        break;
                }
            }
            // Rounded to two decimals, then clamped, so a fixed discount above the price shows 0
            // (the -2000 above becomes 0).
            value = Math.Round(discounted, 2);
            if (value < 0)
            {
                value = 0;
            }
            // The purchase args still carry the XML sellingPrice; the coupon reaches the request
            // only through CouponIssuedSEQ.
            this.CouponIssuedSEQ = seq;
            this.CouponName = couponName;

            var converter = new Controllers.Converters.PriceConverterForCountry();
            // PriceConverterForCountry formats the number for display; it is called directly, with
            // a null target type, parameter and culture.
            var price2 = (string)converter.Convert(value.ToString(), null, null, null);

            ui_tbkRealSellingPrice.Text = price2;
            ui_tbkRealSellingCurrency.Opacity = 1;
            ui_tbkRealSellingCurrencyReverse.Opacity = 1;
            ui_tbkRealSellingPrice.Visibility = System.Windows.Visibility.Visible;
            // A fresh collection replaces any earlier one, so applying a second coupon does not
            // stack strikethrough lines.
            ui_tbkRealPrice.TextDecorations = new TextDecorationCollection();
            ui_tbkRealPrice.TextDecorations.Add(new System.Windows.TextDecoration(
                            TextDecorationLocation.Strikethrough, new Pen(Brushes.Red, 1), 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended));

            ui_tbkCouponDiscountInfo.Text = this.CouponName;
            ui_tbkCouponDiscountInfo.Visibility = System.Windows.Visibility.Visible;
            ui_chkDiscountCancel.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Removes the applied coupon: the SEQ and name are cleared and the discount row is hidden.
        /// Replacing TextDecorations with a new empty collection is what takes the strikethrough
        /// off the list price.
        /// </summary>
        private void DiscountCancel_Unchecked(object sender, RoutedEventArgs e)
        {
            XmlElement item = (XmlElement)ui_lsbProductList.Items[0];            
            
            this.CouponIssuedSEQ = "";
            this.CouponName = "";

            ui_tbkRealSellingPrice.Text = "";
            ui_tbkRealSellingCurrency.Opacity = 0;
            ui_tbkRealSellingCurrencyReverse.Opacity = 0;
            ui_tbkRealSellingPrice.Visibility = System.Windows.Visibility.Collapsed;

            ui_tbkRealPrice.TextDecorations = new TextDecorationCollection();
            ui_tbkRealPrice.TextDecorations.Remove(new System.Windows.TextDecoration(
                            TextDecorationLocation.Strikethrough, new Pen(Brushes.Red, 1), 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended));

            ui_tbkCouponDiscountInfo.Text = "";
            ui_tbkCouponDiscountInfo.Visibility = System.Windows.Visibility.Collapsed;
            ui_chkDiscountCancel.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the same visibility state as ViewMyCoupon_Click, for callers elsewhere in the
        /// assembly.
        /// </summary>
        internal void ShowSelectCoupon()
        {
            ui_brdSelectCoupon.Visibility = System.Windows.Visibility.Visible;
            ui_brdRegisterCoupon.Visibility = System.Windows.Visibility.Collapsed;
            ui_bdrCouponList.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Reads the product id from the provider's XmlDocument by XPath; a missing provider,
        /// document or node, or any exception, yields an empty string.
        /// </summary>
        internal string GetProductID()
        {
            try
            {
                XmlDataProvider xDoc = this.FindResource("ui_pvdPurchaseInfo") as XmlDataProvider;
                if (xDoc != null)
                {
                    XmlDocument doc = xDoc.Document;
                    if (doc != null)
                    {
                        XmlNode node = doc.SelectSingleNode("purchaseProductDetail/productList/productInfo/productID");
                        if (node != null)
                        {
                            return node.InnerText;
                        }
                    }
                }
            }
            catch { }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// While the coupon list is visible, Buy and Cancel are locked; when it hides, both are
        /// enabled again whatever the payment state.
        /// </summary>
        private void CouponList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Border border = sender as Border;
            if(border != null)
            {
                if(border.IsVisible)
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

            // 구입하기 버튼을 비활성화 하기 위해
            if(_manager.CurrentGALSAREN == "255")
            {
                string cvcCode = ui_tbxCvcCode.Text.Trim();
                if(string.IsNullOrEmpty(cvcCode))
                {
                    ui_tbxCvcCode.Text = string.Empty;
                    CanPurchase = false;
                }
            }
        }

        /// <summary>
        /// Passes the selected cyber cash method to the CheckingAccount popup, with this popup in
        /// TempRef.
        /// </summary>
        private void OnCheckingAccount_Click(object sender, RoutedEventArgs e)
        {
            object item = ui_cnbPayment.SelectedItem;
            AStoreObjectArgs args = new AStoreObjectArgs(item);
            args.TempRef = this;            
            _manager.Popup(PopupName.CheckingAccount, this, true, args);
        }

        /// <summary>
        /// Records the cyber cash id, password and method, shows the balance message and enables
        /// Buy only if the balance covers the list price; it returns the same flag.
        /// </summary>
        public bool UpdateCyberCashBalance(string balance, string id, string pw, string paymentTypeId)
        {
            bool isEnough = false;

            // 전달할 정보 생성
            _currentCyberInfo = new CyberInfo();
            _currentCyberInfo.CyberID = id;
            _currentCyberInfo.CyberPW = pw;
            // Selects the method whose id matches; if several match, the last one wins.
            foreach (PurchaseMethodInfo item in ui_cnbPayment.Items)
            {
                if (item.PurchaseMethodId.Equals(paymentTypeId))
                {
                    ui_cnbPayment.SelectedIndex = ui_cnbPayment.Items.IndexOf(item);
                }
            }
            // Taken from the selection after the loop, so an id with no match keeps whatever was
            // selected before.
            _currentCyberInfo.CyberPurchaseMethodInfo = ui_cnbPayment.SelectedItem as PurchaseMethodInfo;

            // Check Balance
            string cashInfo = string.Format(StringResource.AQuavilorApps213, balance, StoreCommon.Currency);
            ui_tbkCashInfo.Visibility = System.Windows.Visibility.Visible;
            ui_tbkCashInfo.Text = cashInfo;
            // Chained assignment: the setter enables or disables Buy and the same bool is
            // returned. Example: balance "3000" against a price of "5000" gives false.
            isEnough = CanPurchase = IsEnoughBalance(balance);

            return isEnough;
        }

        /// <summary>
        /// Compares the balance with ui_tbkRealPrice, the list price, not the coupon price. Equal
        /// values count as enough, so "5000" against "5000" is true. Text on either side that
        /// cannot be parsed yields false instead of throwing.
        /// </summary>
        private bool IsEnoughBalance(string balance)
        {
            bool rslt = false;
            try
            {
                double sellingPrice = double.Parse(ui_tbkRealPrice.Text, CultureInfo.InvariantCulture);
                double enableBalance = double.Parse(balance, CultureInfo.InvariantCulture);

                if (sellingPrice <= enableBalance)
                {
                    rslt = true;
                }
                else
                {
                    rslt = false;
                }
            }
            catch
            {
                rslt = false;
            }

            return rslt;
        }

        /// <summary>
        /// Clears the captured cyber cash data and the balance message, and disables Buy until a
        /// new balance is supplied.
        /// </summary>
        public void InitCyberCashBalance()
        {
            _currentCyberInfo = null;
            ui_tbkCashInfo.Visibility = System.Windows.Visibility.Collapsed;
            ui_tbkCashInfo.Text = string.Empty;
            CanPurchase = false;
        }
        #region Prepaid
        private void OnPpc_Click(object sender, RoutedEventArgs e)
        {
            ShowPpcPopup();
        }

        /// <summary>
        /// Passes the selected card entry, with this popup in TempRef, to the PrePaidCardSetting
        /// popup. Payment_Click also calls it when the stored prepaid balance is short.
        /// </summary>
        private void ShowPpcPopup()
        {
            object item = ui_cnbCardBander.SelectedItem;
            AStoreObjectArgs args = new AStoreObjectArgs(item);
            args.TempRef = this;
            _manager.Popup(PopupName.PrePaidCardSetting, this, true, args);
        }

        /// <summary>
        /// Returns how much more is needed: list price minus (new amount plus any stored prepaid
        /// balance), floored at "0", or "-1" when any value fails to parse. Example: price 5000
        /// with a stored 1000 and balance "3000" gives "1000", while balance "4500" gives "0".
        /// </summary>
        public string CheckNeededBalance(string balance)
        {
            string result = "0";

            // A null or empty amount counts as zero, so only the stored balance is subtracted.
            if (string.IsNullOrEmpty(balance))
            {
                balance = "0";
            }

            // Check Fee
            try
            {
                double price2Check = double.Parse(balance.Trim(), CultureInfo.InvariantCulture);
                double nowBalance = 0;
                if (_currentPrepaidInfo != null)
                {
                    double prevBalance = double.Parse(_currentPrepaidInfo.Balance.Trim(), CultureInfo.InvariantCulture);
                    nowBalance = price2Check + prevBalance;
                }
                else
                {
                    nowBalance = price2Check;
                }

                double sellingPrice = double.Parse(ui_tbkRealPrice.Text, CultureInfo.InvariantCulture);
                double leftBalance = sellingPrice - nowBalance;
                if (leftBalance >= 0)
                {
                    // Convert.ToString(double) uses the current culture, unlike the invariant
                    // parsing above.
                    result = System.Convert.ToString(leftBalance);
                }
                else
                {
                    result = "0";
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error($"{e.Message} : {e.StackTrace}");
                result = "-1";
            }

            return result;
        }

        /// <summary>
        /// Asks the manager for the prepaid card balance; CallbackPpcBalance handles the reply and
        /// stops the animation.
        /// </summary>
        public void UpdatePpcBalance()
        {
            // Start Loading Animation
            if (ui_LoadingAniPurchaseNPayment.IsLoading == false)
                ui_LoadingAniPurchaseNPayment.IsLoading = true;
            _manager.RequestJob(AStoreServiceRequest.checkPrePaidCard, CallbackPpcBalance, new AStoreRequestArgs());
        }

        /// <summary>
        /// Only resultCode "0" stores a card. The listed codes fall through to default with every
        /// other code, so each of them logs, shows an error and closes. A null document does the
        /// same, and the animation is stopped on every path.
        /// </summary>
        private void CallbackPpcBalance(int requestId, XDocument xDoc)
        {
            string resultCode = "9999";
            if (xDoc != null)
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        string cardNumber = AStoreXmlUtil.GetElementValue(xDoc.Root, "cardNum");
                        string balance = AStoreXmlUtil.GetElementValue(xDoc.Root, "balance");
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
                        // Log Fail
                        AStoreLogger.Error(string.Format("[PurchaseNPayment.xaml.cs] An error occured during check PPC balance. Server return error code {0}.", resultCode));
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                        ClosePopup();
                        break;
                }
            }
            else
            {
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                ClosePopup();
            }

            // Stop Loading Animation
            ui_LoadingAniPurchaseNPayment.IsLoading = false;
        }

        /// <summary>
        /// A blank balance after trimming is treated as a failed check. Otherwise the card is
        /// stored with the first card-bander entry as its method, the balance message is shown, and
        /// the selector is swapped for a text block.
        /// </summary>
        private void SetPrepaid(string cardNumber, string balance)
        {
            balance = balance.Trim();
            if (string.IsNullOrEmpty(balance))
            {
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                ClosePopup();
                return;
            }

            _currentPrepaidInfo = new PrepaidInfo();
            _currentPrepaidInfo.CardNumber = cardNumber;
            _currentPrepaidInfo.Balance = balance;
            // Requires the card-bander selector to hold at least one entry.
            _currentPrepaidInfo.PpcPurchaseMethodInfo = (ui_cnbCardBander.Items[0] as PurchaseMethodInfo);
            ui_tbkPrePaidCardInfo.Text = string.Format(StringResource.AQuavilorApps213, balance, StoreCommon.Currency);
            ui_tbkPrePaidCardInfo.Visibility = System.Windows.Visibility.Visible;
            // InitBanders(true) re-enables every payment control, then the two lines below lock
            // the card controls again so the stored card cannot be changed.
            InitBanders(true);
            ui_cnbCardBander.Visibility = System.Windows.Visibility.Collapsed;
            ui_tbkCardBander.Visibility = System.Windows.Visibility.Visible;

            ui_cnbCardBander.IsEnabled = false;
            ui_btnCardSetting.IsEnabled = false;

            // If the card radio is not checked yet, Buy waits until OnCashChk_Checked sees that
            // radio with a stored card.
            if (ui_rdbCardUseChk.IsChecked.GetValueOrDefault() == true)
            {
                CanPurchase = true;
            }
        }
        #endregion
        
        #region Behavior
        /// <summary>
        /// Shared by both radios, which are told apart by Name. Cyber cash unlocks its own selector
        /// and enables Buy only with captured cyber info. Prepaid enables Buy at once if a card is
        /// already stored; otherwise it unlocks card setup and disables Buy.
        /// </summary>
        private void OnCashChk_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if(rb != null)
            {
                if(rb.IsChecked.Value)
                {
                    ui_tbkSetMessage.Visibility = Visibility.Visible;
                    if(rb.Name.Equals("ui_rdbCyberCashUseChk"))
                    {
                        ui_cnbPayment.IsEnabled = true;
                        ui_btnCheckingAccount.IsEnabled = true;
                        ui_cnbCardBander.IsEnabled = false;
                        ui_btnCardSetting.IsEnabled = false;
                        ui_tbkSetMessage.Text = StringResource.AQuavilorApps182;
                        CanPurchase = _currentCyberInfo == null ? false : true;
                    }
                    else if (rb.Name.Equals("ui_rdbCardUseChk"))
                    {
                        ui_cnbPayment.IsEnabled = false;
                        ui_btnCheckingAccount.IsEnabled = false;
                        if (_currentPrepaidInfo != null)
                        {
                            // 이미 등록된 경우
                            ui_cnbCardBander.IsEnabled = false;
                            ui_btnCardSetting.IsEnabled = false;
                            ui_tbkSetMessage.Text = StringResource.AQuavilorApps203;
                            CanPurchase = true;
                        }
                        else
                        {
                            // 등록
                            ui_cnbCardBander.IsEnabled = true;
                            ui_btnCardSetting.IsEnabled = true;
                            ui_tbkSetMessage.Text = StringResource.AQuavilorApps199;
                            CanPurchase = false;
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Shared by both selectors. Making a selection enables that selector's setup button,
        /// though the card button stays off once a prepaid card is stored; clearing the selection
        /// disables the button.
        /// </summary>
        private void OnPayment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cnb = sender as ComboBox;
            if(cnb != null)
            {
                if(cnb.SelectedIndex != -1)
                {
                    if(cnb.Name.Equals("ui_cnbPayment"))
                    {
                        ui_btnCheckingAccount.IsEnabled = true;
                        return;
                    }
                    else if(cnb.Name.Equals("ui_cnbCardBander"))
                    {
                        ui_btnCardSetting.IsEnabled = _currentPrepaidInfo == null ? true : false;
                        return;
                    }
                }
                else
                {
                    if (cnb.Name.Equals("ui_cnbPayment"))
                    {
                        ui_btnCheckingAccount.IsEnabled = false;
                        return;
                    }
                    else if (cnb.Name.Equals("ui_cnbCardBander"))
                    {
                        ui_btnCardSetting.IsEnabled = false;
                        return;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Controller Callback
        /// <summary>
        /// Handles the purchase XML reply. On "0" it stores the document, adjusts normalPrice,
        /// copies the document into the provider and, for "460", starts the prepaid or cyber cash
        /// path according to ppcYn. Any other code, or an exception, closes without an error
        /// message box.
        /// </summary>
        private void CallbackBuyUri(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            AStoreLogger.Information(string.Format("{0}({1}, {2}) is start.", System.Reflection.MethodInfo.GetCurrentMethod().Name, requestID.ToString(), xDoc.Root.Name.LocalName));
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":                        
                        _purchasePaymentXML = xDoc;

                        #region Attribute value changed - Seller Requirement
                        // product/productList/productInfo/normalPrice & sellingPrice attribute value changed
                        XElement productList = xDoc.Root.Element("productList");
                        if(productList != null)
                        {
                            XElement productInfo = productList.Element("productInfo");
                            if(productInfo != null)
                            {
                                string normalPrice = AStoreXmlUtil.GetElementValue(productInfo , "normalPrice");
                                string sellingPrice = AStoreXmlUtil.GetElementValue(productInfo , "sellingPrice");
                                // Example: "12000" and "12000" empty normalPrice in both the
                                // stored and the bound document, while "0" and "0" are kept
                                // because both start with "0".
                                if(!normalPrice.StartsWith("0") && !sellingPrice.StartsWith("0") && normalPrice == sellingPrice)
                                {
                                    productInfo.Element("normalPrice").Value = string.Empty;
                                }
                            }            
                        }
                        #endregion

                        XmlDataProvider provider = Resources["ui_pvdPurchaseInfo"] as XmlDataProvider;
                        if (provider != null)
                        {
                            // The provider needs an XmlDocument, so the XDocument is copied
                            // through a reader; the normalPrice edit above is included in the
                            // copy.
                            var doc = new XmlDocument();
                            doc.Load(_purchasePaymentXML.CreateReader());

                            provider.Document = doc;
                        }

                        // Cyber Cash & Pre Paid Card Check
                        if (_manager.CurrentGALSAREN.Equals("460"))
                        {
                            // ppcYn defaults to "false" when absent; bool.Parse throws on any text
                            // other than true or false, and the catch turns that into a close.
                            if (bool.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "ppcYn", "false")))
                            {
                                // Pre-Paid
                                UpdatePpcBalance();
                            }
                            else
                            {
                                // Cyber Cash
                                InitBanders(true);

                                // Stop Loading Animation
                                ui_LoadingAniPurchaseNPayment.IsLoading = false;
                            }

                            // Checking the cyber cash radio runs OnCashChk_Checked in both
                            // branches; the card controls are then locked again.
                            ui_rdbCyberCashUseChk.IsChecked = true;
                            ui_cnbCardBander.IsEnabled = false;
                            ui_btnCardSetting.IsEnabled = false;
                        }
                        else
                        {
                            // Stop Loading Animation
                            ui_LoadingAniPurchaseNPayment.IsLoading = false;
                        }                        
                        break;

                    default:
                        // Log Fail
                        AStoreLogger.Error(string.Format("[PurchaseNPayment] An unhandled resultCode for purchasePayment.as - resultCode : {0}", resultCode));
                        // Unlike the failures in Payment_Click, no error popup is opened here.
                        ClosePopup();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Log Fail
                AStoreLogger.Error(string.Format("[PurchaseNPayment] An exception has occurred while parse purchasePayment.as!"), ex);
                ClosePopup();
            }
        }
        #endregion

        #region Onit Function
        /// <summary>
        /// Binds the cyber cash ("04") and prepaid ("05") method lists to their selectors; if a
        /// type appears twice, the later list wins, and unknown types are only logged.
        /// </summary>
        private void InitPurchaseMethods()
        {
            // 초기화 호출후 진행되지 않은 경우
            if (StoreCommon.PurchaseMethods == null)
            {
                // On a null list an error is shown but the popup stays open, and the method
                // returns before the hide step, so both selectors stay visible and empty.
                AStoreLogger.Error(string.Format("[PurchaseNPayment] CommonResource.StoreCommon.PurchaseMethods is null"));
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError);
                return;
            }
            
            foreach (PurchaseMethod pm in StoreCommon.PurchaseMethods)
            {
                switch (pm.PurchaseMethodType)
                {
                    case "04":  // Cyber Cash
                        ui_cnbPayment.ItemsSource = pm.PurchaseMethodInfos;
                        continue;

                    case "05":  // Pre Paid Card
                        ui_cnbCardBander.ItemsSource = pm.PurchaseMethodInfos;
                        continue;

                    default:
                        AStoreLogger.Warning(string.Format("[PurchaseNPayment] InitPurchaseMethods()에 정의되지 않은 {0} PurchaseMethodType이 전달되었습니다.", pm.PurchaseMethodType));
                        break;
                }
            }

            // Cleared so nothing is preselected; PurchaseNPayment_Loaded then picks index 0 where
            // items exist.
            ui_cnbPayment.SelectedIndex = -1;
            ui_cnbCardBander.SelectedIndex = -1;

            // A payment type with no entries has its radio, selector and button hidden.
            if(ui_cnbPayment.Items.Count < 1)
            {
                ui_rdbCyberCashUseChk.Visibility = Visibility.Collapsed;
                ui_cnbPayment.Visibility = Visibility.Collapsed;
                ui_btnCheckingAccount.Visibility = Visibility.Collapsed;
            }

            if(ui_cnbCardBander.Items.Count < 1)
            {
                ui_rdbCardUseChk.Visibility = Visibility.Collapsed;
                ui_cnbCardBander.Visibility = Visibility.Collapsed;
                ui_btnCardSetting.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Enables or disables all six payment-method controls at once; callers lock single
        /// controls again afterwards where needed.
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
        /// Queues a PurchaseCancel manager job for _itemKey on this control's dispatcher, so it
        /// runs after the current handler has finished.
        /// </summary>
        private void CancelDownloadStatusItem()
        {
            // Invoke 호출시 Download Manager가 백업(공유) 영역으로 진행 DynamicDowbloadQueue에 PhantomItem 정상삭제됨.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    AStoreSimpleArgs args = new AStoreSimpleArgs(this._itemKey);

                    _manager.DoManagerJob(AStoreManagerJob.PurchaseCancel, null, args);
                }));
        }
        public void SetLoadingAni(bool val)
        {
            ui_LoadingAniPurchaseNPayment.IsLoading = val;
        }
        #endregion

        #region Event & Interface
        /// <summary>
        /// The popup closes itself only through this event; ClosePopup raises it, and does nothing
        /// when no handler is attached.
        /// </summary>
        public event Close Closed = null;
        public event SetTitle TitleChange = null;
        public void SetTitle(string title)
        {
            if(TitleChange != null)
            {
                TitleChange(title);
            }
        }

        public bool DialogResult { get; set; }

        public void Close()
        {
            // None - Interface Implemnet
        }

        private void ClosePopup()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        /// <summary>
        /// Never vetoes the close; it cancels the pending item only while Payment_Click has not
        /// begun.
        /// </summary>
        public void Closing(out bool Cancel)
        {
            Cancel = false;
            // 닫느 경우에는 사용자가 구매하기에 도달하지 못한 경우이므로 취소 처리를 한다.
            // 구매하기의 경우에는 DoPaidPurchaseJob() 진입해 구매 행위를 정상적으로 마쳐야 하기 때문이다.
            if (!_isPaymentClick)
            {
                CancelDownloadStatusItem();
            }
        }

        #endregion
    }
}
