using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// AStore가 제공하는 회원가입 성공 다이얼로그 입니다.
    /// </summary>
    public partial class SignUpSuccess : UserControl
    {
        /// <summary>
        /// KiesSubFrame을 담당하는 SubFrame 개체입니다.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }

        private AStoreManager _manager;
        private string _email;
        private string _pgUrl;

        /// <summary>
        /// SignUpSuccess의 생성자 입니다.
        /// </summary>
        public SignUpSuccess(AStoreManager manager, AStoreSignUpPopupArgs args)
        {
            InitializeComponent();

            this._manager = manager;
            // args must be non-null; the email and payment URL are copied here because the manager
            // is cleared on unload.
            this._email = args.Email;
            this._pgUrl = args.Url;

            // PG URL 이 없는 경우 Hiding 처리한다.
            if (string.IsNullOrEmpty(this._pgUrl) || !this._manager.IsEnableCreditCard || AStoreStatic.IsGlobalFreeStore || this._manager.IsGlobalFreeStore)
            {
                // Hidden keeps the button's slot in the row, unlike the prepaid button which
                // collapses.
                this.ui_btnCardSettings.Visibility = Visibility.Hidden;
            }

            // Prepaid setup button shows only when the manager enables prepaid cards.
            this.ui_btnPerPaidSettings.Visibility = this._manager.IsEnablePrepaidCard ? Visibility.Visible : Visibility.Collapsed;

            this.Unloaded += new RoutedEventHandler(SignUpSuccess_Unloaded);
        }

        /// <summary>
        /// SignUpSuccess가 Unload 될 때의 내부 이벤트핸들러 입니다.
        /// </summary>
        private void SignUpSuccess_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= new RoutedEventHandler(SignUpSuccess_Unloaded);
            // After unload the click handlers would dereference a null manager, so they must not
            // run once the dialog is gone.
            this._manager = null;
            this._email = string.Empty;
            this._pgUrl = string.Empty;
        }

        /// <summary>
        /// SignIn 버튼 클릭시 내부 이벤트 핸들러 입니다.
        /// </summary>
        private void OnSignIn_Click(object sender, RoutedEventArgs e)
        {
            this._manager.UserEmail = this._email;
            this._manager.UserPassword = string.Empty;

            // The sign-in popup is queued rather than opened now, so it runs after this frame has
            // closed below.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._manager.Popup(PopupName.SignIn);
                }));

            // KiesSubFrame must be set by the caller before any button is clicked.
            this.KiesSubFrame.Close();
        }

        /// <summary>
        /// CardSettings 버튼 클릭시 내부 이벤트 핸들러 입니다.
        /// </summary>
        private void OnCreditCardSettings_Click(object sender, RoutedEventArgs e)
        {
            // The new account's email is prefilled and the password cleared for the following
            // sign-in popup.
            this._manager.UserEmail = this._email;
            this._manager.UserPassword = string.Empty;

            // 회원가입 결과가 웹페이지라, 서브프레임 전환시 문제가 되므로 Dispatch 처리합니다.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Sign-in carries the card-setting job and the payment URL so setup continues
                    // after sign-in.
                    this._manager.Popup(PopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.CardSetting, this._pgUrl));
                }));

            this.KiesSubFrame.Close();
        }

        private void OnPerPaidCardSettings_Click(object sender, RoutedEventArgs e)
        {
            this._manager.UserEmail = this._email;
            this._manager.UserPassword = string.Empty;

            // 회원가입 결과가 웹페이지라, 서브프레임 전환시 문제가 되므로 Dispatch 처리합니다.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Prepaid setup needs no URL, only the job type.
                this._manager.Popup(PopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PrePaidCardSetting));
            }));

            this.KiesSubFrame.Close();
        }

        private void BtnMyCoupon_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the frame; no follow-up popup is queued.
            this.KiesSubFrame.Close();
        }
    }
}
