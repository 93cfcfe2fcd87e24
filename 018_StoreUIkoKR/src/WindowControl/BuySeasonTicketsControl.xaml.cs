/*
 * Shows a season-ticket purchase box and runs its commands. The constructor uses the user's cash
 * and point balances to decide whether the action button pays or charges, and loads the display
 * items into DataContext. The radio-button command recomputes that choice for the payment method
 * picked. The payment command sends the purchase and opens a receipt popup on success, and the
 * charge command opens the top-up page. The creator must set PopupSubFrame before any command
 * runs, because the payment, charge and cancel handlers close it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Runtime.InteropServices;
using StoreUI_ko_KR.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using System.Windows.Threading;

namespace StoreUI_ko_KR.WindowControl
{
    /// <summary>
    /// BuySeasonTicketsControl
    /// </summary>
    public partial class BuySeasonTicketsControl : UserControl
    {
        /// <summary>
        /// Defaults to a payment button with cash as the method; the main constructor may still
        /// switch the button to charge.
        /// </summary>
        public BuySeasonTicketsControl(object owner, int reservesCash, int reservesPoint, int payments, string title,
                                        string prodID, string collID, string seqNO)
            : this(owner, reservesCash, reservesPoint, payments, title, prodID, collID, seqNO,
                    ButtonType.payment, PaymentMethod.Cash)
        {
        }

        public SubFrame PopupSubFrame = null;
        /// <summary>
        /// Set to true by the charge command and to false by cancel; the payment command leaves it
        /// as it was.
        /// </summary>
        public bool DialogResult = false;

        private object _owner = null;

        public BuySeasonTicketsControl(object owner, int reservesCash, int reservesPoint, int payments, string title,
            string prodID, string collID, string seqNO, ButtonType buttonType, PaymentMethod paymentMethod)
        {
            _owner = owner;

            // Cash must cover the price plus 10 percent tax. For payments of 10000 the threshold
            // is 11000, so reservesCash of 10500 switches the button to charge. The check runs
            // before the items are built, so the loaded data already carries the chosen button.
            if (reservesCash < payments + (payments * 0.1)) buttonType = ButtonType.charge;//부족한 금액에 대한 부가세 포함
            
            this.InitializeComponent();
            DataContext = InfoBoxItems.LoadSeasonTicketsItem(reservesCash, reservesPoint, payments,
                                                            title, prodID, collID, seqNO, buttonType, paymentMethod);
        }

        private void OnClickPayment(object sender, ExecutedRoutedEventArgs arg)
        {
            string parameterValue = string.Empty, payType = string.Empty;
            string prodID = string.Empty, collID = string.Empty, payseqNO = string.Empty;
            string pageUrl = string.Empty;
            string[] arryPaymentInfo = null;

            IntPtr bufferPtr = IntPtr.Zero;
            // DataContext holds the list built by InfoBoxItems.LoadSeasonTicketsItem; only its
            // first item is read.
            List<SeasonTicketsItem> item = this.DataContext as List<SeasonTicketsItem>;

            payType = item[0].PaymentMethod.ToLower().Trim();
            prodID = item[0].ProdID;
            collID = item[0].CollID;
            payseqNO = item[0].SeqNO;

            pageUrl = string.Format("{0}/xml/purchase/payPackageResult.xml?payType={1}&prodId={2}&collId={3}&paySeqNo={4}",
                                        StoreUITemplate.XAML_DOMAIN, payType, prodID, collID, payseqNO);
            // Utils.GetPage returns the reply through a native pointer, which PtrToStringAuto
            // turns into a string for StringToXmlElement.
            Utils.GetPage(pageUrl, out bufferPtr);
            parameterValue = Marshal.PtrToStringAuto(bufferPtr);

            // On success, arryPaymentInfo is read at indexes 0 to 5 for the receipt control, so
            // the parsed reply must supply six values.
            if (Utils.StringToXmlElement(parameterValue, ref arryPaymentInfo)) //구매가 성공적으로 이루어진 경우
            {
                PopupSubFrame.Close();
                // The receipt popup is queued on the dispatcher, so it opens after this handler
                // returns, with the purchase popup already closed.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                {
                    BillingInfoControl ctrlBillingInfo = new BillingInfoControl(_owner, arryPaymentInfo[0], arryPaymentInfo[1], arryPaymentInfo[2],
                                           arryPaymentInfo[3], arryPaymentInfo[4], arryPaymentInfo[5]);
                    Utils.OpenWidgetPopup(_owner, "결제완료", ctrlBillingInfo, 300, 290, "I");
                }));
            }
            else
            {
                PopupSubFrame.Close();
                Utils.MessageBox(_owner, "결제 요청에 실패하였습니다." + Environment.NewLine + "잠시 후 다시 시도해 주십시오.", "상품 구매 안내", MessageBoxOption.OK);
            }
        }

        private void OnRadioButtonCancel(object sender, ExecutedRoutedEventArgs arg)
        {
            ButtonType buttonType = ButtonType.payment;
            PaymentMethod paymentMethod = PaymentMethod.Cash;

            // The radio button arrives as the command parameter; its Name selects the method and
            // its DataContext supplies the current items.
            string paymentType = (arg.Parameter as RadioButton).Name;
            List<SeasonTicketsItem> item = (arg.Parameter as RadioButton).DataContext as List<SeasonTicketsItem>;

            // Points are compared with Payments alone, while cash below is compared with
            // TotalPayments. Any other name keeps the defaults, a payment button with cash.
            if (paymentType == "radPoint") //하이라이팅을 포인트를 기준으로 사용
            {
                paymentMethod = PaymentMethod.Point;

                if (Convert.ToInt32(item[0].ReservesPoint) < Convert.ToInt32(item[0].Payments))
                    buttonType = ButtonType.charge;
                else
                    buttonType = ButtonType.payment;
            }
            else if (paymentType == "radCash") //하이라이팅을 캐쉬를 기준으로 사용
            {
                paymentMethod = PaymentMethod.Cash;

                if (Convert.ToInt32(item[0].ReservesCash) < Convert.ToInt32(item[0].TotalPayments))
                    buttonType = ButtonType.charge;
                else
                    buttonType = ButtonType.payment;
            }

            // Rebuilds the item list from the first item's values with the new button and method,
            // then looks up the button template again and reapplies it to ccButton.
            this.DataContext = InfoBoxItems.LoadSeasonTicketsItem(Convert.ToInt32(item[0].ReservesCash),
                                                            Convert.ToInt32(item[0].ReservesPoint), Convert.ToInt32(item[0].Payments),
                                                            item[0].TitleContent, item[0].ProdID, item[0].CollID, item[0].SeqNO,
                                                            buttonType, paymentMethod);
            this.ccButton.ContentTemplate = this.TryFindResource("dtInfoBoxButton") as DataTemplate;
        }

        private void OnClickCharge(object sender, ExecutedRoutedEventArgs arg)
        {
            string strPageUrl = string.Empty;

            // Marks the outcome as a charge request before closing the popup; the browser for the
            // charge page is opened afterwards from the dispatcher queue.
            DialogResult = true;
            PopupSubFrame.Close();
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
            {
                strPageUrl = StoreUITemplate.XAML_DOMAIN + "/billing/chargeRequest.do";
                BrowserControl browser = new BrowserControl(_owner, strPageUrl, false);
            }));
        }

        private void OnClickCancel(object sender, ExecutedRoutedEventArgs arg)
        {
            DialogResult = false;
            PopupSubFrame.Close();
        }

        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every command bound to this handler is always enabled.
            e.CanExecute = true;
        }

        private void thisControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing CommandBindings on unload detaches this control's command handlers.
            this.CommandBindings.Clear();
        }
    }
}
