/*
 * Partial of the coupon-selection control shown inside the purchase window. The coupon list
 * arrives through the parent's RequestPurchasePaymentData. Its callback copies the reply into
 * MyCouponProvider and binds the list view to the couponInfo nodes. Ok_Click reads the checked
 * row's text blocks, applies that coupon through the parent, asks for fresh payment data and hides
 * the surrounding Border. Input_Click checks a typed coupon number and sends a createCoupon
 * request. The reply's result code then either refreshes the list or shows an error message. A
 * DispatcherTimer hides that message again after three seconds.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.UI.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SelectCoupon
    {
        /// <summary>
        /// Holds the XmlDataProvider whose Document the refresh callback replaces with each payment
        /// reply.
        /// </summary>
        public static readonly DependencyProperty MyCouponProviderProperty = DependencyProperty.Register("MyCouponProvider", typeof(XmlDataProvider), typeof(SelectCoupon), new PropertyMetadata());
        /// <summary>
        /// Setting this Uri passes it on to the ui_pvdCouponList resource through
        /// MyCouponUriPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty MyCouponListProperty = DependencyProperty.Register("MyCouponList", typeof(Uri), typeof(SelectCoupon), new PropertyMetadata(new PropertyChangedCallback(MyCouponUriPropertyChanged)));

        /// <summary>
        /// Copies a new Uri into the Source of the ui_pvdCouponList XmlDataProvider. Nothing
        /// happens if the new value is not a Uri or the resource is not an XmlDataProvider. The
        /// first check compares object references, so an equal but separate Uri instance still gets
        /// assigned.
        /// </summary>
        private static void MyCouponUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            SelectCoupon self = d as SelectCoupon;

            if (self != null)
            {
                Object provider = self.FindResource("ui_pvdCouponList");
                if (provider != null)
                {
                    XmlDataProvider wsp = provider as XmlDataProvider;
                    if (wsp != null)
                    {
                        Uri converted = e.NewValue as Uri;
                        if (converted != null)
                        {
                            wsp.Source = converted;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The owning purchase window. Ok_Click, RegisterCouponDo and the reply callbacks call into
        /// it, so those paths need it set.
        /// </summary>
        public PurchaseNPayment _parent { get; set; }

        public XmlDataProvider MyCouponProvider
        {
            get { return (XmlDataProvider)GetValue(MyCouponProviderProperty); }
            set { SetValue(MyCouponProviderProperty, value); }
        }

        public Uri MyCouponList
        {
            get { return (Uri)GetValue(MyCouponListProperty); }
            set { SetValue(MyCouponListProperty, value); }
        }

        /// <summary>
        /// Holds the discount-sequence text of the coupon last applied, which ApplyCoupon receives
        /// as its final argument.
        /// </summary>
        private string _currCouponID;
        /// <summary>
        /// Hides the error message three seconds after it is shown. Every place that shows the
        /// message calls Stop and then Start, so the countdown restarts.
        /// </summary>
        private DispatcherTimer _timer;

        /// <summary>
        /// Wires the tick handler and sets the 3-second interval, leaving the timer stopped. _timer
        /// must already be assigned before this runs.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.Stop();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Only the purchase window sets _parent; in the checkout views the list comes from the
            // view model, so there is nothing to ask for.
            if (_parent != null)
            {
                _parent.RequestPurchasePaymentData(new Action<int, XDocument>(this.CallbackRefreshPurchasePayment));
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Only clicks that start on a Button apply a coupon.
            if (e.OriginalSource is Button)
            {
                // Searched from _parent, so this needs the purchase window to be set.
                CheckBox CancelTarget = VisualTreeSearch.GetDescendantByName(_parent, "ui_chkDiscountCancel") as CheckBox;
                Border containerTarget = VisualTreeSearch.FindByParentType(this, typeof(Border)) as Border;
                ListView ucListView = this.FindName("ui_lsvCoupons") as ListView;
                if (ucListView != null && ucListView.ItemsSource != null)
                {
                    foreach (XmlElement item in ucListView.ItemsSource)
                    {
                        ListViewItem listitem = ucListView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                        // ContainerFromItem returns null for rows with no generated container, and
                        // the scan stops at the first such row.
                        if (listitem == null) break;

                        RadioButton rdoRadioBox = VisualTreeSearch.GetDescendantByType(listitem, typeof(RadioButton)) as RadioButton;

                        if (rdoRadioBox.IsChecked == true)
                        {

                            TextBlock tbCouponID = VisualTreeSearch.GetDescendantByName(listitem, "ui_tbkCouponID") as TextBlock;
                            TextBlock tbDiscountType = VisualTreeSearch.GetDescendantByName(listitem, "ui_tbkDiscountType") as TextBlock;
                            TextBlock tbDiscountPrice = VisualTreeSearch.GetDescendantByName(listitem, "ui_tbkDiscountPrice") as TextBlock;
                            TextBlock tbDiscountSeq = VisualTreeSearch.GetDescendantByName(listitem, "ui_tbkDiscountSeq") as TextBlock;
                            TextBlock tbDiscountRate = VisualTreeSearch.GetDescendantByName(listitem, "ui_tbkDiscountRate") as TextBlock;
                            TextBlock tbCouponName = VisualTreeSearch.GetDescendantByName(listitem, "ui_tbkCouponName") as TextBlock;

                            string couponID = tbCouponID.Text;
                            string discountType = tbDiscountType.Text;
                            string discountPrice = tbDiscountPrice.Text;
                            string discountSeq = tbDiscountSeq.Text;
                            string discountRate = tbDiscountRate.Text;
                            string couponName = tbCouponName.Text; ;
                            // The discount sequence, not the coupon ID text, is what gets stored
                            // and passed to ApplyCoupon as the identifier.
                            _currCouponID = discountSeq;

                            _parent.ApplyCoupon(couponName, discountType, discountRate, discountPrice, _currCouponID);
                            // Payment data is requested again so the list and prices reflect the
                            // coupon just applied.
                            _parent.RequestPurchasePaymentData(new Action<int, XDocument>(this.CallbackRefreshPurchasePayment));
                            containerTarget.Visibility = Visibility.Collapsed;

                            break;
                        }
                    }
                }
                CancelTarget.IsChecked = true;     // Recover to Non-Cancel status
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The panel closes only when this control sits directly in a Grid whose parent is a
            // Border. Otherwise the click does nothing.
            Grid ucGrid = this.Parent as Grid;
            if (ucGrid != null)
            {
                Border ucBorder = ucGrid.Parent as Border;
                if (ucBorder != null)
                {
                    ucBorder.Visibility = System.Windows.Visibility.Collapsed;
                    ui_spnErrorMessage.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The product ID is taken from the part of _parent.ProductInfoXMLUri after the first '?',
        /// using 12 characters from offset 10. For example, "abcdefghij0123456789ABxyz" gives
        /// "0123456789AB". A URI with no '?', or with fewer than 22 characters after it, throws,
        /// and the catch shows the network-error popup. The coupon number is sent in upper case,
        /// and the reply goes to CreateCouponCallback.
        /// </summary>
        private void RegisterCouponDo(string couponID)
        {
            string couponProductID = string.Empty;
            try
            {
                string[] token = _parent.ProductInfoXMLUri.Split(new char[] { '?' });
                couponProductID = token[1].Substring(10, 12);
                
                if (_parent != null)
                {
                    _parent.SetLoadingAni(true);
                }

                AStoreCreateCouponArgs args = new AStoreCreateCouponArgs(couponID.ToUpper(), couponProductID);
                AStoreStatic.AStoreManagerRef.RequestJob(
                    AStoreServiceRequest.createCoupon, new Action<int, XDocument>(this.CreateCouponCallback), args);
            }
            catch
            {
                _parent.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        /// <summary>
        /// Code "0" refreshes the coupon list. Codes "1" to "4" set a message text, which is shown
        /// later below the switch. Any other code is logged and shown in a popup with the code.
        /// Every path turns the loading animation off, either in the catch before returning or at
        /// the end.
        /// </summary>
        private void CreateCouponCallback(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        _parent.RequestPurchasePaymentData(new Action<int, XDocument>(this.CallbackRefreshPurchasePayment));
                        break;

                    case "1":
                        this.ui_spnErrorMessage.Message = StringResource.AQuavilorApps106;
                        break;

                    case "2":
                        this.ui_spnErrorMessage.Message = StringResource.InvalidCouponNumber;
                        break;

                    case "3":
                        this.ui_spnErrorMessage.Message = StringResource.AQuavilorApps275;
                        break;

                    case "4":
                        this.ui_spnErrorMessage.Message = StringResource.AQuavilorApps063;
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[SelectCoupon] An unhandled resultCode for createCoupon.as - resultCode : {0}", resultCode));
                        _parent.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Reached, for example, when the reply has no root element or a parse step throws.
                AStoreLogger.Error(string.Format("[SelectCoupon] An exception has occurred while parse createCoupon.as!"), ex);
                _parent.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                // The loading animation is turned off before returning.
                if (_parent != null)
                {
                    _parent.SetLoadingAni(false);
                }
                return;
            }

            // These four codes are exactly the ones that set a message in the switch. Restarting
            // the timer gives the message a full three seconds.
            if( resultCode != "0" )
            {
                if ((resultCode == "1") ||
                    (resultCode == "4") ||
                    (resultCode == "3") ||
                    (resultCode == "2"))
                {
                    _timer.Stop();
                    ui_spnErrorMessage.Visibility = Visibility.Visible;
                    _timer.Start();
                }
            }

            if (_parent != null)
            {
                _parent.SetLoadingAni(false);
            }
        }

        /// <summary>
        /// Blank or whitespace-only input gets a prompt to enter a coupon number, and input failing
        /// CheckNameField gets the invalid-number message. In both cases the box is cleared and the
        /// message shows for three seconds. Valid input is registered and the box is cleared as
        /// well.
        /// </summary>
        private void Input_Click(object sender, RoutedEventArgs e)
        {
            string couponID = ui_tbxDirectInput.Text;

            if (String.IsNullOrEmpty(couponID.Trim()))
            {
                _timer.Stop();
                ui_spnErrorMessage.Message = StringResource.CEnterOwnCouponNumber;
                ui_spnErrorMessage.Visibility = Visibility.Visible;
                ui_tbxDirectInput.Text = string.Empty;
                _timer.Start();
                return;
            }

            if (!AStoreFieldValidUtil.CheckNameField(couponID))
            {
                _timer.Stop();
                ui_spnErrorMessage.Message = StringResource.InvalidCouponNumber;
                ui_spnErrorMessage.Visibility = Visibility.Visible;
                ui_tbxDirectInput.Text = string.Empty;
                _timer.Start();
                return;
            }

            RegisterCouponDo(couponID);
            ui_tbxDirectInput.Text = string.Empty;
        }

        /// <summary>
        /// Errors here are only logged, and the list keeps its previous binding.
        /// </summary>
        private void CallbackRefreshPurchasePayment(int requestID, XDocument xDoc)
        {
            try
            {
                if (_parent == null) { return; }

                XElement productListElement = xDoc.Root.Element("productList");
                if (productListElement != null)
                {
                    XElement productInfoElement = productListElement.Element("productInfo");
                    if (productInfoElement != null)
                    {
                        string rate = AStoreXmlUtil.GetElementValue(productInfoElement, "normalPrice");
                        string discountPrice = AStoreXmlUtil.GetElementValue(productInfoElement, "sellingPrice");
                        // Prices starting with "0" are left alone. Otherwise, equal prices such as
                        // "1000" and "1000" blank normalPrice, so only one price is shown.
                        if(!rate.StartsWith("0") && !discountPrice.StartsWith("0")) // skip free
                        {
                            if ( rate == discountPrice )
                            {
                                productInfoElement.Element("normalPrice").Value = string.Empty; // hide rate
                            }
                        }
                    }
                }

                Binding aBinding = new Binding();
                XmlDocument purchasePaymentDocument = new XmlDocument();
                // The copy into an XmlDocument happens after the edit above, so the blanked
                // normalPrice reaches the provider. XmlDataProvider.Document takes an XmlDocument,
                // not an XDocument.
                purchasePaymentDocument.Load(xDoc.CreateReader());
                this.MyCouponProvider.Document = purchasePaymentDocument;
                aBinding.Source = this.MyCouponProvider;
                aBinding.XPath = @"purchaseProductDetail/couponList/couponInfo";

                this.Template.FindName("ui_lstPagingButtons", this);

                // If the named list view does not exist yet, no binding is set.
                if (this.ui_lsvCoupons != null)
                {
                    this.ui_lsvCoupons.SetBinding(ListView.ItemsSourceProperty, aBinding);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[SelectCoupon] An exception has occurred while process CallbackRefreshPurchasePayment()!", ex);
            }
        }

        /// <summary>
        /// Stopping here makes each Start show the message for a single three-second period.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            this.ui_spnErrorMessage.Visibility = Visibility.Collapsed;
            _timer.Stop();
        }
    }
}
