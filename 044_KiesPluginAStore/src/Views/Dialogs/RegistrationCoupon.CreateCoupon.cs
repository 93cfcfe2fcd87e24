/*
 * Submits a coupon (purchase code) entered in the dialog and reacts to the createCoupon result.
 * RegisterCouponDo sends the uppercased code, adding a product id when a SelectCoupon control sits
 * in the same parent Grid, and CreateCouponCallback receives the response. On result 0, the dialog
 * hands control back to the coupon selection view or runs its DataContext command. Codes 1 to 4
 * show a message and restart a timer, and any other code opens a network error popup.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.UI.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Interaction logic for RegistrationCoupon.xaml
    /// </summary>
    public partial class RegistrationCoupon
    {

#region Fields

        /// <summary>
        /// Has to be set before registering while a SelectCoupon exists, since both methods call
        /// into it in that case.
        /// </summary>
        public PurchaseNPayment paymentWindow;

#endregion
#region Constructor
#endregion
#region Methods
#endregion
#region Properties
#endregion
#region Event handler

        /// <summary>
        /// 구매코드 등록
        /// </summary>
        private void RegisterCouponDo()
        {
            string productID = string.Empty;
            var parent = this.Parent as Grid;
            // The product id is requested only when a SelectCoupon is found; otherwise an empty id
            // is sent.
            var selectCoupon = VisualTreeSearch.GetDescendantByType(parent, typeof(SelectCoupon)) as SelectCoupon;
            if (selectCoupon != null)
                productID = this.paymentWindow.GetProductID();

            // Uppercasing makes the entered code case-insensitive; for example, abc12 is sent as
            // ABC12.
            var args = new AStoreCreateCouponArgs(ui_tbxCouponID.Text.ToUpper(), productID);

            AStoreStatic.AStoreManagerRef.RequestJob(AStoreServiceRequest.createCoupon, CreateCouponCallback, args);
            // Fields are re-enabled right after the request is queued, without waiting for the
            // callback.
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
                code = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                // Stops _timer for every result code, including the errors that restart it below.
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
                                    // Reloads payment data through the selection view's owner
                                    // before switching back to that view.
                                    selectCoupon._parent.RequestPurchasePaymentData(null);
                                    selectCoupon.Visibility = Visibility.Visible;
                                    this.Visibility = Visibility.Collapsed;
                                    ReFrame();
                                    this.paymentWindow.ShowSelectCoupon();
                                }
                                else
                                {
                                    this.Visibility = Visibility.Collapsed;
                                    // Without a SelectCoupon, the DataContext is expected to be a
                                    // RelayCommand; if it is not, the dialog just hides.
                                    var command = this.DataContext as RelayCommand;
                                    if (command != null)
                                        command.Execute(null);
                                }
                            }
                        }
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

                // Only the four known error codes show the message and restart _timer; code 0 has
                // already collapsed it, and unknown codes leave it as it was.
                if (code == "1" || code == "4" || code == "3" || code == "2")
                {
                    this._timer.Stop();
                    ui_spnErrorMesssage.Visibility = Visibility.Visible;
                    this._timer.Start();
                }

                // Reached after every handled code, so the input is cleared even on success and
                // the loading animation hides; an exception skips this reset.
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
        #endregion
    }
}
