/*
 * Popup that asks for an account ID and password for a purchase method, requests that account's
 * cash balance through the manager, and shows one of three panels: login, confirmation or error.
 * The load handler reads the purchase method and a balance-payment reference from the popup args,
 * and closes the popup if either is missing. Confirm sends a checkCashBalance job. Its callback
 * either passes the balance to the payment reference, which decides whether it is enough, or shows
 * an error that also resets the balance held by the reference. The _canClose flag, reported
 * through Closing, keeps the popup open while a request is outstanding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Dialogs;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class CheckingAccount : UserControl, IPopupFrame, IPopupFrameClosing
    {
        /// <summary>
        /// Starts false so the host cannot close the popup before Loaded has validated the args.
        /// Confirm sets it false again until CallbackCashBalance runs.
        /// </summary>
        private bool _canClose= false;

        /// <summary>
        /// Trimmed credentials from the last Confirm. They are kept after the request so
        /// ShowBalance can pass them to the payment reference and display the ID.
        /// </summary>
        private string _checkedId;
        private string _checkedPw;

        private AStoreManager _manager;
        private AStoreObjectArgs _args;

        private Kies.Plugin.AStore.Interfaces.IAStoreBalancePayment _purchaseNPaymentRef;
        private PurchaseMethodInfo _currentPurchaseMethodInfo;

        public event Close Closed;
        public bool DialogResult { get; set; }
        public new event SetTitle TitleChange;

        /// <summary>
        /// Reports to the popup host through Cancel. It stays true while _canClose is false, that
        /// is before a successful load and between Confirm and its callback.
        /// </summary>
        public void Closing(out bool Cancel)
        {
            Cancel = false;

            // 원격지에서 CyberCash 접속 이벤트 처리 중인 경우 팝업을 닫지 않습니다.
            if (!_canClose)
            {
                Cancel = true;
            }
        }
        public new void Close() { }	
        public new void SetTitle(string title)
        {
            SetTitle nt = TitleChange;

            if (nt != null)
            {
                nt.Invoke(title);
            }
        }

        /// <summary>
        /// Confirm starts disabled, and CheckAccountString enables it once both fields hold
        /// non-blank text. Args that are not AStoreObjectArgs become null here, which makes Loaded
        /// close the popup.
        /// </summary>
        public CheckingAccount(AStoreManager manager, AStoreManagedArgs args)
        {
            InitializeComponent();

            ui_btnConfirm.IsEnabled = false;

            _manager = manager;

            _args = args as AStoreObjectArgs;
            // this._canClose와 연관이 있습니다. 이벤트 처리가 끝나지 않은 경우 팝업 종료를 막습니다.
            this.Loaded += CheckingAccount_Loaded;
            this.Unloaded += CheckingAccount_Unloaded;
        }
        /// <summary>
        /// Result code "0" hands the balance element to ShowBalance. Every other code clears the
        /// password box and shows an error: "100" and "300" share one message, and unlisted codes
        /// are formatted into a generic one. When xDoc is null no panel changes, but the loading
        /// animation is still hidden and closing is allowed again.
        /// </summary>
        private void CallbackCashBalance(int requestId, XDocument xDoc, object obj)
        {
            // global resultCode
            string globalResultCode = "9999";
            if (xDoc != null)
            {
                globalResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (globalResultCode)
                {
                    case "0":
                        string CyberCashBalance = AStoreXmlUtil.GetElementValue(xDoc.Root, "balance");
                        ShowBalance(CyberCashBalance);
                        break;
                    case "100":
                    case "300":
                        ui_pwbPassword.Password = String.Empty;
                        ShowError(StringResource.AQuavilorApps186);
                        break;
                    case "200":
                        ui_pwbPassword.Password = String.Empty;
                        ShowError(StringResource.AQuavilorApps187);
                        break;
                    default:
                        ui_pwbPassword.Password = String.Empty;
                        ShowError(String.Format(StringResource.AQuavilorApps189, globalResultCode));
                        break;
                }
            }

            ui_LoadingAniCheckingAccount.Visibility = System.Windows.Visibility.Collapsed;
            _canClose = true;
        }

        /// <summary>
        /// Unsubscribes first so this setup runs once even if the control is loaded again. Only
        /// when DeliveryObject is a PurchaseMethodInfo and TempRef is non-null does it fill the
        /// three name labels and allow closing; otherwise it asks the host to close.
        /// </summary>
        void CheckingAccount_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= CheckingAccount_Loaded;

            if (_args == null)
            {
                ClosePopup();
                return;
            }

            PurchaseMethodInfo _methodInfo = _args.DeliveryObject as PurchaseMethodInfo;
            if (_methodInfo != null)
            {
                if ((_purchaseNPaymentRef = _args.TempRef) != null)
                {
                    _currentPurchaseMethodInfo = _methodInfo;

                    ui_tbkLoginPurchaseMethodName.Text =
                    ui_tbkPurchaseMethodName.Text =
                    ui_tbkErrPurchaseMethodName.Text =
                    _currentPurchaseMethodInfo.PurchaseMethodName;

                    _canClose = true;
                    return;
                }
            }
            ClosePopup();
        }
        /// <summary>
        /// Drops the references to the manager, payment reference, method info and args when the
        /// control leaves the tree.
        /// </summary>
        void CheckingAccount_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= CheckingAccount_Unloaded;

            _manager = null;
            _purchaseNPaymentRef = null;
            _currentPurchaseMethodInfo = null;
            _args = null;
        }

        private void ui_tbkId_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckAccountString();
        }
        private void ui_pwbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckAccountString();
        }
        private void OnGoToWeb_Click(object sender, RoutedEventArgs e)
        {
            if (_currentPurchaseMethodInfo != null &&
                !String.IsNullOrEmpty(_currentPurchaseMethodInfo.WebUri))
            {
                AStoreUtil.LaunchWebUrl(_currentPurchaseMethodInfo.WebUri);
            }
        }
        /// <summary>
        /// Checks the trimmed input again. If either value is blank, it writes back the trimmed ID,
        /// clears the password, disables Confirm and shows the all-fields error. Otherwise it shows
        /// the loading animation and blocks closing until CallbackCashBalance sets _canClose again.
        /// </summary>
        private void OnConfirm_Click(object sender, RoutedEventArgs e)
        {
            _checkedId = ui_tbkId.Text.Trim();
            _checkedPw = ui_pwbPassword.Password.Trim();

            if (String.IsNullOrEmpty(_checkedId) || String.IsNullOrEmpty(_checkedPw))
            {
                ui_tbkId.Text = _checkedId;
                ui_pwbPassword.Password = _checkedId = _checkedPw = String.Empty;

                ui_btnConfirm.IsEnabled = false;

                ShowError(StringResource.CAllFieldMullFill);
                return;
            }
            
            ui_LoadingAniCheckingAccount.Visibility = System.Windows.Visibility.Visible;
            _canClose = false;

            _manager.RequestJob(AStoreServiceRequest.checkCashBalance, new Action<int, XDocument, object>(CallbackCashBalance),
                                new AStoreCheckCashBalanceRequestArgs(_currentPurchaseMethodInfo.PurchaseMethodId, _checkedId, _checkedPw));

        }
        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void CheckingAccountOk_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        /// <summary>
        /// Goes back from the error panel to the login panel so the user can try again.
        /// </summary>
        private void OnErrorBtn_Click(object sender, RoutedEventArgs e)
        {
            ui_grdErrorForCheckingAccount.Visibility = Visibility.Collapsed;
            ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
            ui_grdLoginForCheckingAccount.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// A balance that is blank after trimming is shown as an error. Otherwise the payment
        /// reference decides whether the balance suffices. On true, the confirm panel shows the ID
        /// and the formatted balance. On false, the error panel shows the same message used for
        /// code "200", followed by the formatted balance line. If no payment reference is set, no
        /// panel changes.
        /// </summary>
        private void ShowBalance(string balance)
        {
            balance = balance.Trim();
            if (String.IsNullOrEmpty(balance))
            {
                ShowError(StringResource.AQuavilorApps189);
                return;
            }
            
            if (_purchaseNPaymentRef != null)
            {
                // 잔액이 충분한지 _purchaseNPaymentRef 쪽에서 체크
                if (_purchaseNPaymentRef.UpdateCyberCashBalance(balance, _checkedId, _checkedPw, _currentPurchaseMethodInfo.PurchaseMethodId))
                {
                    ui_grdConfirmForCheckingAccount.Visibility = Visibility.Visible;
                    ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;
                    ui_grdErrorForCheckingAccount.Visibility = Visibility.Collapsed;

                    ui_tbkCheckingAccountId.Text = _checkedId;
                    ui_tbkCashInfomation.Text = String.Format(StringResource.AQuavilorApps185, balance);
                }
                else
                {
                    ui_grdErrorForCheckingAccount.Visibility = Visibility.Visible;
                    ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
                    ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;

                    string s = String.Format(StringResource.AQuavilorApps185, balance);
                    ui_tbkErrorAccountId.Text = _checkedId;
                    ui_tbkCyberCashErrorMessage.Text = String.Format("{0}\n{1}", StringResource.AQuavilorApps187, s);
                }
            }

        }
        
        /// <summary>
        /// Switches to the error panel and calls InitCyberCashBalance so the payment reference
        /// holds no balance after a failed check.
        /// </summary>
        private void ShowError(string Message)
        {
            ui_grdErrorForCheckingAccount.Visibility = Visibility.Visible;
            ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
            ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;

            ui_tbkCyberCashErrorMessage.Text = Message;

            // 잔액이 null 확정
            if (_purchaseNPaymentRef != null)
                _purchaseNPaymentRef.InitCyberCashBalance();
        }
        /// <summary>
        /// Confirm stays enabled only while both the trimmed ID and the trimmed password are
        /// non-empty; for example, a password made only of spaces keeps it disabled.
        /// </summary>
        private void CheckAccountString()
        {
            string scId = ui_tbkId.Text.Trim();
            string scPw = ui_pwbPassword.Password.Trim();

            if (String.IsNullOrEmpty(scId) || String.IsNullOrEmpty(scPw))
            {
                ui_btnConfirm.IsEnabled = false;
                return;
            }

            ui_btnConfirm.IsEnabled = true;
        }
        /// <summary>
        /// Raises Closed through a local copy so the null check and the call see the same delegate.
        /// </summary>
        private void ClosePopup()
        {
            Close c = Closed;
            if (c != null)
            {
                c();
            }
        }
    }
}
