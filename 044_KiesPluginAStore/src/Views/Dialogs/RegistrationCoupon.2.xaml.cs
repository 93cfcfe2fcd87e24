using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.UI.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for RegistrationCoupon.xaml
    /// </summary>
    public partial class RegistrationCoupon : UserControl
    {
        #region Fields
        public static readonly DependencyProperty ViewAddressProperty =
            DependencyProperty.Register("ViewAddress", typeof(string), typeof(RegistrationCoupon), new PropertyMetadata());

        private DispatcherTimer _timer;
        private bool _isClicked;

        public PurchaseNPayment paymentWindow;
        #endregion

        #region Constructor
        public RegistrationCoupon()
        {
            InitializeComponent();

            this._timer = new DispatcherTimer();
            this.InitTimer();
        }
        #endregion

        #region Methods
        private void InitTimer()
        {
            this._timer.Tick += new System.EventHandler(this._timer_Tick);
            // Interval of 3 seconds sets how long an error message stays visible before the tick
            // hides it.
            this._timer.Interval = new TimeSpan(0, 0, 3);
            this._timer.IsEnabled = true;
            // Enabling then stopping leaves the timer idle until an error starts it.
            this._timer.Stop();
        }
        #endregion

        #region Properties
        public string ViewAddress
        {
            get { return (string)GetValue(ViewAddressProperty); }
            set { SetValue(ViewAddressProperty, value); }
        }
        #endregion

        #region Event handler
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Guards against a second request while one is pending; Enter in the text box also
            // routes here.
            if (_isClicked)
                return;

            ui_LoadingAni.Visibility = Visibility.Visible;
            DisableAllFields();

            bool isOccuredError = false;
            // The trimmed value is written back into the box so the request later reads the same
            // text.
            string couponID = ui_tbxCouponID.Text = ui_tbxCouponID.Text.Trim();
            if (string.IsNullOrEmpty(couponID))  // empty
            {
                ui_spnErrorMesssage.Message = StringResource.CEnterOwnCouponNumber;
                isOccuredError = true;
            }
            else if (!AStoreFieldValidUtil.CheckNameField(couponID))
            {
                ui_spnErrorMesssage.Message = StringResource.InvalidCouponNumber;
                isOccuredError = true;
            }

            if (isOccuredError)
            {
                // Stop before Start restarts the 3-second window, so a repeated error is shown for
                // the full period.
                this._timer.Stop();
                ui_spnErrorMesssage.Visibility = Visibility.Visible;
                ui_tbxCouponID.Text = string.Empty;
                EnableAllFields();
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                this._timer.Start();

                return;
            }

            // Set only once validation passes; the callback clears it, so if the callback throws
            // it stays set and further Ok clicks are ignored.
            _isClicked = true;
            RegisterCouponDo();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxCouponID.Text = string.Empty;
            ReFrame();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxCouponID.Text = string.Empty;
            ReFrame();
        }

        private void CouponID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                Ok_Click(null, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// 구매코드 등록
        /// </summary>
        private void RegisterCouponDo()
        {
            string productID = string.Empty;
            // Product ID stays empty unless a SelectCoupon sibling exists in the parent grid; then
            // paymentWindow must be set or this throws.
            var parent = this.Parent as Grid;
            var selectCoupon = VisualTreeSearch.GetDescendantByType(parent, typeof(SelectCoupon)) as SelectCoupon;
            if (selectCoupon != null)
                productID = this.paymentWindow.GetProductID();

            // Coupon codes are sent upper-cased, whatever case was typed.
            var args = new AStoreCreateCouponArgs(ui_tbxCouponID.Text.ToUpper(), productID);

            AStoreStatic.AStoreManagerRef.RequestJob(AStoreServiceRequest.createCoupon, CreateCouponCallback, args);
            // Fields are re-enabled right after queuing the request; _isClicked, not disabled
            // controls, blocks duplicates.
            EnableAllFields();
        }

        /// <summary>
        /// 구매코드 등록결과 핸들러
        /// </summary>
        /// <param name="requestID">요청ID</param>
        /// <param name="xDoc">결과값</param>
        private void CreateCouponCallback(int requestID, XDocument xDoc)
        {
            string code = string.Empty;

            try
            {
                // resultCode "0" is success; "1" to "4" show an inline message; any other code,
                // including empty, opens the network error popup.
                code = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
                this._timer.Stop();
                switch (code)
                {
                    case "0":
                        ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
                        var parent = this.Parent as Grid;
                        if (parent != null)
                        {
                            var parentBorder = parent.Parent as Border;
                            if (parentBorder != null)
                            {
                                parentBorder.Visibility = Visibility.Visible;

                                var selectCoupon = VisualTreeSearch.GetDescendantByType(parent, typeof(SelectCoupon)) as SelectCoupon;
                                if (selectCoupon != null)
                                {
                                    selectCoupon._parent.RequestPurchasePaymentData(null);
                                    selectCoupon.Visibility = Visibility.Visible;
                                    this.Visibility = Visibility.Collapsed;
                                    ReFrame();
                                    this.paymentWindow.ShowSelectCoupon();
                                }
                                else
                                {
                                    this.Visibility = Visibility.Collapsed;
                                    var command = this.DataContext as RelayCommand;
                                    if (command != null)
                                        command.Execute(null);
                                }
                            }
                        }
                        // ReFrame may run twice on success when a SelectCoupon was found; it only
                        // hides and shows views, so repeating it is harmless.
                        ReFrame();
                        break;
                    case "1": // 치명적 오류
                        ui_spnErrorMesssage.Message = StringResource.AQuavilorApps106;
                        break;
                    case "2":
                        ui_spnErrorMesssage.Message = StringResource.InvalidCouponNumber;
                        break;
                    case "3":
                        ui_spnErrorMesssage.Message = StringResource.AQuavilorApps275;
                        break;
                    case "4":
                        ui_spnErrorMesssage.Message = StringResource.AQuavilorApps063;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[RegistrationCoupon] An unhandled resultCode for createCoupon.as - resultCode : {0}", code));

                        // Unknown error!
                        AStoreStatic.AStoreManagerRef.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode,
                            new AStoreSimpleArgs(code), null);
                        break;
                }

                // Only inline-message codes show the error text and start the 3-second hide timer.
                if (code == "1" || code == "4" || code == "3" || code == "2")
                {
                    this._timer.Stop();
                    ui_spnErrorMesssage.Visibility = Visibility.Visible;
                    this._timer.Start();
                }

                ui_tbxCouponID.Text = string.Empty;
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
                _isClicked = false;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[RegistrationCoupon] An exception has occurred while parse response of createCoupon.as!", ex);

                // 실패 다이얼로그
                Kies.UI.Dialogs.KiesMessageBox.Show(StringResource.CNetworkErrorDesc, StringResource.CNetworkError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 다이얼로그 안의 컨트롤 비활성화
        /// </summary>
        private void DisableAllFields()
        {
            ui_btnOk.IsEnabled = false;
            ui_btnCancel.IsEnabled = false;
            ui_btnClose.IsEnabled = false;
            ui_tbxCouponID.IsEnabled = false;
        }

        /// <summary>
        /// 다이얼로그 안의 컨트롤 활성화
        /// </summary>
        private void EnableAllFields()
        {
            ui_btnOk.IsEnabled = true;
            ui_btnCancel.IsEnabled = true;
            ui_btnClose.IsEnabled = true;
            ui_tbxCouponID.IsEnabled = true;
        }

        /// <summary>
        /// 다이얼로그 화면 Reframe
        /// </summary>
        private void ReFrame()
        {
            var parent = this.Parent as Grid;
            if (parent != null)
            {
                var parentBorder = parent.Parent as Border;
                if (parentBorder != null)
                    parentBorder.Visibility = Visibility.Collapsed;
            }

            ui_spnErrorMesssage.Visibility = Visibility.Collapsed;

            EnableAllFields();

            // Inside the payment page the dialog hands back to the SelectCoupon view instead of
            // just hiding its border.
            if (ViewAddress == "PurchaseNPayment.xaml")
            {
                this.Visibility = Visibility.Collapsed;
                if (parent != null)
                {
                    var selectCoupon =
                        VisualTreeSearch.GetDescendantByType(parent, typeof(SelectCoupon)) as SelectCoupon;
                    if (selectCoupon != null)
                        selectCoupon.Visibility = Visibility.Visible;
                }
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            this._timer.Stop();
        }
        #endregion
    }
}
