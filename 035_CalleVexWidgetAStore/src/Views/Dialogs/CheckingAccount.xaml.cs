/*
 * Lets the user check a cyber cash account balance for a chosen purchase method inside a sub
 * frame. On load it takes the purchase method and the purchase-and-payment object from the popup
 * arguments and shows the method name on each panel. The id and password fields enable the confirm
 * button, and confirming sends a balance request through the manager. The reply comes back in
 * CallbackCashBalance, which either hands the balance to the purchase object or shows an error.
 * Three grids (login, confirm, error) are switched so only one is visible after each outcome.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers;
using System.Xml.Linq;
using System.Diagnostics;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// CheckingAccount.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CheckingAccount : UserControl
    {
        #region Field
        private AStoreManager _manager;
        private AStoreObjectArgs _args;
        /// <summary>
        /// Shared purchase object that receives the checked balance and credentials, and is reset
        /// whenever an error is shown.
        /// </summary>
        private PurchaseNPayment _purchaseNPaymentRef;
        private PurchaseMethodInfo _currentPurchaseMethodInfo;
        /// <summary>
        /// Trimmed credentials kept from the last confirm so the callback can pass them on with the
        /// balance.
        /// </summary>
        private string _checkedId;
        private string _checkedPw;
        #endregion

        #region Constructor
        /// <summary>
        /// 생성자
        /// </summary>
        public CheckingAccount(AStoreManager manager, AStoreManagedArgs args)
        {
            InitializeComponent();
            // Confirm stays disabled until CheckAccountString finds both fields non-empty.
            this.ui_btnConfirm.IsEnabled = false;

            this._manager = manager;
            // If args is not an AStoreObjectArgs this becomes null, and the Loaded handler closes
            // the frame.
            this._args = args as AStoreObjectArgs;

            this.Loaded += new RoutedEventHandler(CheckingAccount_Loaded);
            this.Unloaded += new RoutedEventHandler(CheckingAccount_Unloaded);
        }
        #endregion

        #region Property
        /// <summary>
        /// Must be assigned before the control loads, since the Loaded handler and the buttons call
        /// Close on it.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }
        #endregion

        #region Event
        /// <summary>
        /// Checking Account 팝업이 로딩될 때, Popup Manage를 통하여 전달되어진 
        /// 정보인 Purchase Method Info와 Purchase and Payment를 배정해준다.
        /// </summary>
        private void CheckingAccount_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first makes the setup run only on the first load.
            this.Loaded -= new RoutedEventHandler(CheckingAccount_Loaded);

            if (this._args == null)
            {
                this.KiesSubFrame.Close();
                return;
            }

            PurchaseMethodInfo purchaseMethodInfo = _args.DeliveryObject as PurchaseMethodInfo;
            this._purchaseNPaymentRef = _args.TempRef;

            // Closes when the delivered object is not a PurchaseMethodInfo or no purchase object
            // came with the arguments.
            if (purchaseMethodInfo == null || _purchaseNPaymentRef == null)
            {
                this.KiesSubFrame.Close();
                return;
            }

            this._currentPurchaseMethodInfo = purchaseMethodInfo;
            // The same method name is shown on the login, confirm and error panels.
            this.ui_tbkLoginPurchaseMethodName.Text = this._currentPurchaseMethodInfo.PurchaseMethodName;
            this.ui_tbkPurchaseMethodName.Text = this._currentPurchaseMethodInfo.PurchaseMethodName;
            this.ui_tbkErrPurchaseMethodName.Text = this._currentPurchaseMethodInfo.PurchaseMethodName;
        }

        private void CheckingAccount_Unloaded(object sender, RoutedEventArgs e)
        {
            // Drops the references to the manager and purchase data once the dialog leaves the
            // tree.
            this.Unloaded -= new RoutedEventHandler(CheckingAccount_Unloaded);

            this._manager = null;
            this._purchaseNPaymentRef = null;
            this._currentPurchaseMethodInfo = null;
            this._args = null;
        }

        private void ui_tbkId_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckAccountString();
        }

        /// <summary>
        /// 패스워드가 변경되었을 때, 텍스트의 양에 따라서 확인이 가능한지?를 결정짓는 함수를 호출한다.
        /// </summary>
        private void ui_pwbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckAccountString();
        }

        /// <summary>
        /// 로그인을 하지 않고 방문했을 때, Purchase Method Info에 웹 URI가 있다면, 웹 페이지로 이동하게 해주는 함수
        /// </summary>
        private void OnGoToWeb_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the purchase method has no web address.
            if (!string.IsNullOrEmpty(this._currentPurchaseMethodInfo.WebUri))
            {
                Process.Start(this._currentPurchaseMethodInfo.WebUri);
            }
        }

        /// <summary>
        /// 확인 버튼을 클릭했을 때, 사이바사인 코드를 통하여 요청을 하는 함수
        /// </summary>
        private void OnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Values are trimmed, so an id of spaces counts as empty.
            _checkedId = this.ui_tbkId.Text.Trim();
            _checkedPw = this.ui_pwbPassword.Password.Trim();

            if (string.IsNullOrEmpty(this._checkedId) || string.IsNullOrEmpty(this._checkedPw))
            {
                this.ui_tbkId.Text = _checkedId;
                // Clears the password and both stored credentials, then shows the must-fill error
                // panel.
                this.ui_pwbPassword.Password = this._checkedId = this._checkedPw = string.Empty;
                this.ui_btnConfirm.IsEnabled = false;
                this.ShowError(CommonResource.StringResource.CAllFieldMullFill);
                return;
            }

            // The loading animation stays visible until CallbackCashBalance collapses it.
            this.ui_LoadingAniCheckingAccount.Visibility = Visibility.Visible;

            // The request carries the purchase method id with the trimmed id and password, and its
            // answer arrives in CallbackCashBalance.
            this._manager.RequestJob(
                        AStoreServiceRequest.checkCashBalance,
                        this.CallbackCashBalance,
                        new AStoreCheckCashBalanceRequestArgs(
                                this._currentPurchaseMethodInfo.PurchaseMethodId,
                                _checkedId,
                                _checkedPw));
        }

        /// <summary>
        /// 취소버튼을 눌렀을 때 서브프레임을 종료
        /// </summary>
        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            KiesSubFrame.Close();
        }

        /// <summary>
        /// 확인버튼을 눌러 스토어로 돌아감
        /// </summary>
        private void CheckingAccountOk_Click(object sender, RoutedEventArgs e)
        {
            KiesSubFrame.Close();
        }

        private void OnErrorBtn_Click(object sender, RoutedEventArgs e)
        {
            //에러발생시 다시입력 화면으로 이동
            this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Collapsed;
            // Returning to the login panel keeps the id text; the password was already cleared by
            // the error paths in the callback.
            this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
            this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Visible;
        }
        #endregion

        #region CallBack
        /// <summary>
        /// 사이버사인으로부터 Checking Account로 정보를 요청 한 후, 그 응답을 받아 처리하는 함수
        /// 사이버사인을 통과했다면, 유로 컨텐츠를 구매할 수 있다.
        /// </summary>
        private void CallbackCashBalance(int requestId, System.Xml.Linq.XDocument xDoc)
        {
            // A null response keeps the code "9999", which falls into the default case and shows
            // the generic error with 9999 filled in.
            string resultCode = "9999";

            if (xDoc != null)
            {
                // A missing resultCode element gives an empty code, which also lands in the
                // default case.
                resultCode = (string)xDoc.Root.Element("resultCode") ?? string.Empty;
            }

            switch (resultCode)
            {
                case "0":
                    // Code "0" means success; a missing balance element becomes empty and is
                    // reported as an error by ShowBalance.
                    string balance = (string)xDoc.Root.Element("balance") ?? string.Empty;
                    ShowBalance(balance);
                    break;

                case "200":
                    // 잘못된 계정정보
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps187);
                    break;

                // Codes 100 and 300 share the locked-account message.
                case "100":
                case "300":
                    // 잠금 계정정보
                    this.ui_pwbPassword.Password = string.Empty;
                    ShowError(CommonResource.StringResource.AQuavilorApps186);
                    break;

                default:
                    this.ui_pwbPassword.Password = string.Empty;
                    // The unexpected result code is placed into the generic error text, e.g.
                    // "9999" for a null reply.
                    ShowError(string.Format(CommonResource.StringResource.AQuavilorApps189, resultCode));
                    break;
            }
        
            // Runs after every branch, so the loading animation always hides once a reply is
            // handled.
            this.ui_LoadingAniCheckingAccount.Visibility = Visibility.Collapsed;
        }

        private void ShowBalance(string balance)
        {
            // Trimming first means a balance of only spaces is treated as empty.
            balance = balance.Trim();

            if (string.IsNullOrEmpty(balance))
            {
                ShowError(CommonResource.StringResource.AQuavilorApps189);
                return;
            }

            // The purchase object decides whether the balance is accepted; on true the confirm
            // panel shows the id and balance, otherwise the error panel does.
            if (this._purchaseNPaymentRef.UpdateCyberCashBalance(balance, _checkedId, _checkedPw, this._currentPurchaseMethodInfo.PurchaseMethodId))
            {
                this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Visible;
                this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;
                this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Collapsed;

                this.ui_tbkCheckingAccountId.Text = string.Format("ID : {0}", _checkedId);
                this.ui_tbkCashInfomation.Text = string.Format(CommonResource.StringResource.AQuavilorApps185, balance);
            }
            else
            {
                //구매자의 잔액이 구매하려는 아이템에 비해 모자르다면, 잔액 보고하는 부분에 문제가 발생했다고 알려주어야 한다.
                this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Visible;
                this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
                this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;
                string yourBalance = string.Format(CommonResource.StringResource.AQuavilorApps185, balance);

                this.ui_tbkErrorAccountId.Text = string.Format("ID : {0}", _checkedId);
                // The error text combines the account message with the formatted balance on a
                // second line.
                this.ui_tbkCyberCashErrorMessage.Text = string.Format("{0}\n{1}", CommonResource.StringResource.AQuavilorApps187, yourBalance);
            }
        }

        /// <summary>
        /// CheckingAccount에서 일어나는 모든 에러의 메시지를 보여주는 함수
        /// </summary>
        /// <param name="Message">보여줄 메시지</param>
        private void ShowError(string Message)
        {
            // Every error path switches to the error panel and resets the cyber cash balance held
            // by the purchase object.
            this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Visible;
            this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
            this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;

            this.ui_tbkCyberCashErrorMessage.Text = Message;
            this._purchaseNPaymentRef.InitCyberCashBalance();
        }
        #endregion

        #region Inner Method
        /// <summary>
        /// CheckingAccount에서 붙여주는 텍스트가 문자열을 가지고 있는지를 확인 해주는 함수
        /// </summary>
        private void CheckAccountString()
        {
            // Called on every id or password change, so the button state always follows the
            // current field contents.
            string id = this.ui_tbkId.Text.Trim();
            string pw = this.ui_pwbPassword.Password.Trim();

            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pw))
            {
                this.ui_btnConfirm.IsEnabled = false;
            }
            else
            {
                this.ui_btnConfirm.IsEnabled = true;
            }
        }
        #endregion
    }
}
