/*
 * Runs the coupon registration dialog: Ok_Click (or Enter in the coupon box) trims and validates
 * the typed coupon, then RegisterCouponDo sends a createCoupon request to the store manager, and
 * CreateCouponCallback handles the reply. Invalid input and error replies show a message panel
 * that the shared 3‑second timer hides again. On success the dialog either hands control to a
 * sibling SelectCoupon view and the payment window, or runs the RelayCommand in its DataContext.
 * The _isClicked flag is set before a request goes out and cleared only in the callback, so a
 * second OK press is ignored until the reply arrives.
 */
namespace CalleVex.Widget.AStore.Views.Dialogs
{
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using static CalleVex.Widget.AStore.Models.CommonResource;
    using CalleVex.Widget.AStore.Views.Dialogs;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Xml.Linq;
    using CalleVex.Widget.AStore.Models;
    using CalleVex.Common.Util;

    public partial class RegistrationCoupon : UserControl
    {
        /// <summary>
        /// One timer serves every error display: each path that shows the error panel restarts it,
        /// and its Tick hides the panel three seconds later.
        /// </summary>
        DispatcherTimer _timer;
        /// <summary>
        /// Blocks a second request while one is in flight; the callback resets it on both its
        /// success and its exception paths.
        /// </summary>
        private bool _isClicked;
        /// <summary>
        /// Must be set before a reply arrives whenever a SelectCoupon sibling exists, because both
        /// the request and success paths call into it then.
        /// </summary>
        public PurchaseNPayment paymentWindow;

        /// <summary>
        /// Compared against "PurchaseNPayment.xaml" in ReFrame to decide whether closing should
        /// switch back to the coupon list.
        /// </summary>
        public static readonly DependencyProperty ViewAddressProperty = DependencyProperty.Register("ViewAddress", typeof(string), typeof(RegistrationCoupon), new PropertyMetadata());
        public string ViewAddress
        {
            get { return (string)GetValue(ViewAddressProperty); }
            set { SetValue(ViewAddressProperty, value); }
        }

        public RegistrationCoupon()
        {
            InitializeComponent();
            _timer = new DispatcherTimer();
            InitTimer();
        }

        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            // Enabling and then stopping leaves the timer configured but idle until an error path
            // calls Start.
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (_isClicked)
            {
                return;
            }

            // Shows the spinner and locks the inputs before validating; the error branch below
            // undoes both.
            this.ui_LoadingAni.Visibility = Visibility.Visible;
            DisableAllFields();

            bool isError = false;

            // The trimmed text is written back into the box, so the request later reads the
            // trimmed value from the control.
            string couponID = this.ui_tbxCouponID.Text = this.ui_tbxCouponID.Text.Trim();
            if (string.IsNullOrEmpty(couponID))
            {
                this.ui_tbkErrorMessage.Text = CommonResource.StringResource.CEnterOwnCouponNumber;
                isError = true;
            }
            else if (!AStoreFieldValidUtil.CheckNameField(couponID))
            {
                this.ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidCouponNumber;
                isError = true;
            }

            if (isError)
            {
                // Stop then Start restarts the countdown, so a repeated error still stays visible
                // for a full three seconds.
                _timer.Stop();
                this.ui_spnErrorMesssage.Visibility = Visibility.Visible;
                this.ui_tbxCouponID.Text = string.Empty;
                EnableAllFields();
                this.ui_LoadingAni.Visibility = Visibility.Collapsed;
                _timer.Start();
                return;
            }

            // Set only after validation passes; validation failures leave the guard off so the
            // user can retry at once.
            _isClicked = true;
            RegisterCouponDo();

        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.ui_tbxCouponID.Text = string.Empty;
            ReFrame();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.ui_tbxCouponID.Text = string.Empty;
            ReFrame();
        }

        private void CouponID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                // Enter goes through the same guard and validation as the button; the null sender
                // is not read.
                this.Ok_Click(null, new RoutedEventArgs());
            }
        }

        private void RegisterCouponDo()
        {
            string productId = string.Empty;
            // The product ID is sent only when a SelectCoupon control exists under the parent
            // Grid; otherwise the request carries an empty string.
            SelectCoupon selectCoupon = VisualTreeSearch.GetDescendantByType(this.Parent as Grid, typeof(SelectCoupon)) as SelectCoupon;
            if (null != selectCoupon)
            {
                productId = paymentWindow.GetProductID();
            }

            AStoreCreateCouponArgs args = new AStoreCreateCouponArgs(this.ui_tbxCouponID.Text, productId);
            AStoreStatic.AStoreManagerRef.RequestJob(AStoreServiceRequest.createCoupon, this.CreateCouponCallback, args);
            // Inputs are re-enabled as soon as the request is queued; _isClicked, not the disabled
            // buttons, stops a second submission.
            EnableAllFields();
        }

        private void CreateCouponCallback(int requestID, XDocument xDoc)
        {
            int resultcode = 0;

            try
            {
                // A missing root or resultCode element, or a non-numeric value, throws here and
                // ends in the catch block's network-error popup.
                resultcode = int.Parse(xDoc.Root.Element("resultCode").Value);
                _timer.Stop();
                switch (resultcode)
                {
                    case (int)AStoreResponseCode.ResponseSuccess:
                        this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
                        ((this.Parent as Grid).Parent as Border).Visibility = Visibility.Visible;
                        SelectCoupon selectCoupon = VisualTreeSearch.GetDescendantByType(this.Parent as Grid, typeof(SelectCoupon)) as SelectCoupon;
                        if (null != selectCoupon)
                        {
                            selectCoupon.Refresh();
                            selectCoupon.Visibility = Visibility.Visible;
                            this.Visibility = Visibility.Collapsed;
                            ReFrame();
                            paymentWindow.ShowSelectCoupon();
                        }
                        else
                        {
                            this.Visibility = Visibility.Collapsed;
                            // With no SelectCoupon view, the host must have supplied a
                            // RelayCommand as DataContext to continue.
                            var command = this.DataContext as RelayCommand;
                            command.Execute(null);
                        }
                        ReFrame();
                        break;

                    case (int)AStoreResponseCode.UnknownExceptionError:
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.AQuavilorApps106;
                        break;
                    case (int)AStoreResponseCode.SellerNotFoundException:
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidCouponNumber;
                        break;
                    case (int)AStoreResponseCode.SellerFreeAlreadyDownException:
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.AleadyDownloaded;
                        break;
                    case (int)AStoreResponseCode.DuplicateCreateCouponException:
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.AQuavilorApps063;
                        break;
                    default:
                        this.ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidCouponNumber;
                        break;
                }
                // Any positive code shows the error panel for three seconds; the success branch
                // has already collapsed it, and a positive success code would show it again here.
                if (resultcode > 0)
                {
                    this.ui_spnErrorMesssage.Visibility = Visibility.Visible;
                    _timer.Start();
                }
                // Every parsed reply clears the box, whether it succeeded or failed.
                this.ui_tbxCouponID.Text = string.Empty;
                this.ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
                // Cleared here on a parsed response; the catch below clears it if parsing throws.
                _isClicked = false;
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[RegistrationCoupon] Exception is occured while parse response of createCoupon.as!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
                this.ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
                _isClicked = false;
                // Parse failures are shown to the user as a network error, whatever actually
                // threw.
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, CommonResource.StringResource.CNetworkErrorDesc, CommonResource.StringResource.CNetworkError, MessageBoxOption.OK);
            }
        }

        private void DisableAllFields()
        {
            ui_btnOk.IsEnabled = false;
            ui_btnCancel.IsEnabled = false;
            ui_btnClose.IsEnabled = false;
            ui_tbxCouponID.IsEnabled = false;
        }

        private void EnableAllFields()
        {
            ui_btnOk.IsEnabled = true;
            ui_btnCancel.IsEnabled = true;
            ui_btnClose.IsEnabled = true;
            ui_tbxCouponID.IsEnabled = true;
        }

        private void ReFrame()
        {
            ((this.Parent as Grid).Parent as Border).Visibility = Visibility.Collapsed;
            this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            EnableAllFields();
            // Inside the payment page this view is swapped back for the SelectCoupon list rather
            // than just closing.
            if (this.ViewAddress == "PurchaseNPayment.xaml")
            {
                this.Visibility = Visibility.Collapsed;
                SelectCoupon selectCoupon = VisualTreeSearch.GetDescendantByType(this.Parent as Grid, typeof(SelectCoupon)) as SelectCoupon;
                selectCoupon.Visibility = Visibility.Visible;
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Hides the error text three seconds after it was shown, then stops so the tick fires
            // only once per error.
            this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            _timer.Stop();
        }
    }
}
