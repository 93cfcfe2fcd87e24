/*
 * A coupon-entry dialog. Ok or Enter trims and checks the typed code, disables the fields, shows a
 * loading animation, and sends a createCoupon request with the code in upper case.
 * CallbackCreateCoupon reads the response's resultCode and chooses between three outcomes:
 * switching to a sibling SelectCoupon or running a command from the DataContext, showing an error
 * message, or opening a network-error popup. Error messages are hidden again by a three-second
 * timer. The _isClicked flag blocks further submits from the moment a request is sent until its
 * callback runs. ReFrame hides the hosting border and, on the payment page, returns to the
 * SelectCoupon view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

using Kies.UI.Util;
using Kies.UI.Dialogs;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Views.Controls;
using System.Windows.Threading;
using Kies.MVVM;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class RegistrationCoupon : UserControl
    {
        public string ViewAddress
        {
            get
            {
                return (string)GetValue(ViewAddressProperty);
            }
            set
            {
                SetValue(ViewAddressProperty, value);
            }
        }
        /// <summary>
        /// ReFrame compares this value with "PurchaseNPayment.xaml" to decide whether to swap back
        /// to SelectCoupon.
        /// </summary>
        public static readonly DependencyProperty ViewAddressProperty = DependencyProperty.Register(
                                                                            "ViewAddress",
                                                                            typeof(string),
                                                                            typeof(RegistrationCoupon),
                                                                            new PropertyMetadata()
                                                                        );

        /// <summary>
        /// One timer is shared by every error display; each display stops and restarts it, so the
        /// message stays up for a full interval.
        /// </summary>
        DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Set only once a request is actually sent; the callback clears it on both its normal and
        /// exception paths.
        /// </summary>
        bool _isClicked = false;

        public RegistrationCoupon()
        {
            InitializeComponent();
            InitTimer();
        }

        private void InitTimer()
        {
            _timer.Tick += _timer_Tick;
            // Three seconds is how long an error message stays visible before _timer_Tick hides
            // it.
            _timer.Interval = new TimeSpan(0, 0, 3);
            // Setting IsEnabled starts the timer and Stop halts it straight away, so it sits idle
            // until the first error is shown.
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        private void CallbackCreateCoupon(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            try
            {
                // A null document or root throws here and ends in the catch block, which
                // re-enables the fields and shows a network-error box.
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                _timer.Stop();
                switch(resultCode)
                {
                    // "0" means success. When hosted in a Grid inside a Border, the border is
                    // shown and either a SelectCoupon under that grid is revealed in place of this
                    // dialog, or this dialog hides and runs the RelayCommand held in its
                    // DataContext.
                    case "0":
                        
                        this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
                        Grid parentGrid = this.Parent as Grid;
                        if (parentGrid != null)
                        {
                            Border parentBorder = parentGrid.Parent as Border;
                            if (parentBorder != null)
                            {
                                parentBorder.Visibility = Visibility.Visible;
                                SelectCoupon selectCoupon = VisualTreeSearch.GetDescendantByType(parentGrid, typeof(SelectCoupon)) as SelectCoupon;
                                if (selectCoupon != null)
                                {
                                    selectCoupon.Visibility = Visibility.Visible;
                                    this.Visibility = Visibility.Collapsed;
                                    ReFrame();
                                }
                                else
                                {
                                    this.Visibility = Visibility.Collapsed;
                                    RelayCommand externalAccepter = this.DataContext as RelayCommand;
                                    if (externalAccepter != null)
                                    {
                                        externalAccepter.Execute(null);
                                    }
                                }
                            }
                        }
                        ReFrame();
                        break;
                    // Codes 2, 3 and 4 only set the message text; the check below makes it
                    // visible.
                    case "2":
                        this.ui_spnErrorMesssage.Message = StringResource.InvalidCouponNumber;
                        break;
                    case "3":
                        this.ui_spnErrorMesssage.Message = StringResource.AQuavilorApps275;
                        break;
                    case "4":
                        this.ui_spnErrorMesssage.Message = StringResource.AQuavilorApps063;
                        break;
                    // Any other code, for example "9", is logged and reported in a popup that
                    // carries the code.
                    default:
                        AStoreLogger.Error(String.Format("[RegistrationCoupon] An unhandled resultCode for createCoupon.as - resultCode : {0}",
                            resultCode));
                        AStoreStatic.AStoreManagerRef.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }

                // Only codes 2, 3 and 4 get here. Stopping before starting restarts the countdown,
                // so for "3" the message shows and _timer_Tick hides it three seconds later.
                if (resultCode != "0"
                    && (resultCode == "4"
                    || resultCode == "3"
                    || resultCode == "2"))
                {
                    _timer.Stop();
                    this.ui_spnErrorMesssage.Visibility = Visibility.Visible;
                    _timer.Start();
                }

                // Every handled code clears the entry, hides the loading animation and re-enables
                // input, so another Ok is accepted.
                this.ui_tbxCouponID.Text = string.Empty;
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
                _isClicked = false;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[RegistrationCoupon] An exception has occurred while parse response of createCoupon.as!", e);
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
                _isClicked = false;

                KiesMessageBox.Show(
                      StringResource.CNetworkErrorDesc
                    , StringResource.CNetworkError
                    , MessageBoxButton.OK
                    , MessageBoxImage.Error
                );
            }
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            _timer.Stop();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // A click or Enter press while a request is pending is ignored.
            if (_isClicked == true)
            {
                return;
            }
            ui_LoadingAni.Visibility = Visibility.Visible;
            DisableAllFields();
            bool isFail = false;
            // The trimmed text is also written back to the box, so "  ab12 " becomes "ab12" both
            // on screen and in the request.
            string stCouponNumber = ui_tbxCouponID.Text = ui_tbxCouponID.Text.Trim();

            if (string.IsNullOrEmpty(stCouponNumber))
            {
                this.ui_spnErrorMesssage.Message = StringResource.CEnterOwnCouponNumber;
                isFail = true;
            }
            else if (!AStoreFieldValidUtil.CheckNameField(stCouponNumber))
            {
                this.ui_spnErrorMesssage.Message = StringResource.InvalidCouponNumber;
                isFail = true;
            }

            // On failure the UI is restored without setting _isClicked, and no request is sent.
            if (isFail)
            {
                _timer.Stop();
                this.ui_spnErrorMesssage.Visibility = Visibility.Visible;
                this.ui_tbxCouponID.Text = string.Empty;
                EnableAllFields();
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                _timer.Start();
                return;
            }
            _isClicked = true;
            DoRegisterCoupon();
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
                // Enter goes through the same validation and pending-request guard as the Ok
                // button.
                Ok_Click(null, new RoutedEventArgs());
            }
        }

        private void DoRegisterCoupon()
        {
            string memberID = string.Empty;
            // The code is upper-cased with the invariant culture, so "ab12" is sent as "AB12".
            AStoreCreateCouponArgs args = new AStoreCreateCouponArgs(ui_tbxCouponID.Text.ToUpperInvariant(), memberID);
            // The response is handled in CallbackCreateCoupon, which resets _isClicked and the
            // loading state.
            AStoreStatic.AStoreManagerRef.RequestJob(AStoreServiceRequest.createCoupon, CallbackCreateCoupon, args);
            EnableAllFields();
        }

        private void ReFrame()
        {
            // The dialog expects to sit in a Grid whose parent is a Border; with any other parent,
            // only the message and field states change.
            Grid parentGrid = this.Parent as Grid;
            if (parentGrid != null)
            {
                Border parentBorder = parentGrid.Parent as Border;
                if (parentBorder != null)
                {
                    parentBorder.Visibility = Visibility.Collapsed;
                }
            }
            this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            EnableAllFields();
            // Only on the payment page does the dialog hide itself and show the SelectCoupon found
            // under the same grid.
            if (ViewAddress == "PurchaseNPayment.xaml") // free buy
            {
                this.Visibility = Visibility.Collapsed;
                if (parentGrid != null)
                {
                    SelectCoupon selectCoupon = VisualTreeSearch.GetDescendantByType(parentGrid, typeof(SelectCoupon)) as SelectCoupon;
                    if (selectCoupon != null)
                    {
                        selectCoupon.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        #region Disable AllFields
        /// <summary>
        /// Ok, Cancel, Close and the entry box are disabled together while a submit is being
        /// handled.
        /// </summary>
        private void DisableAllFields()
        {
            this.ui_btnOk.IsEnabled = false;
            this.ui_btnCancel.IsEnabled = false;
            this.ui_btnClose.IsEnabled = false;
            this.ui_tbxCouponID.IsEnabled = false;
        }
        #endregion

        #region Enable AllFields
        /// <summary>
        /// Re-enables the same four controls that DisableAllFields turns off.
        /// </summary>
        private void EnableAllFields()
        {
            this.ui_btnOk.IsEnabled = true;
            this.ui_btnCancel.IsEnabled = true;
            this.ui_btnClose.IsEnabled = true;
            this.ui_tbxCouponID.IsEnabled = true;
        }
        #endregion
    }
}
