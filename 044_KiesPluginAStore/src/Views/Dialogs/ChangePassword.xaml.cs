/*
 * Password change form that validates its three password boxes locally, sends the current and new
 * password through the manager, and reacts to the result code in the response. While a request is
 * pending, all fields are disabled and a loading animation shows; CallbackChangePassword restores
 * both after the switch or the catch. A three-second DispatcherTimer hides the error area after
 * each error is shown. On success the user is signed in again with the new password.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;


namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// PopUp window for a password change
    /// </summary>
    public partial class ChangePassword : UserControl
    {
        /// <summary>
        /// Kept from DoChangePassword until the response arrives, because the success path signs in
        /// again with it.
        /// </summary>
        private string _newPassword;
        private AStoreManager _manager;
        private AStoreChangePasswordArgs _accountInfo;

        private DispatcherTimer _timer;

        public ChangePassword()
        {
            InitializeComponent();
        }

        public ChangePassword(AStoreManager manager, AStoreChangePasswordArgs args) : this()
        {
            _manager = manager;
            _accountInfo = args;
            _timer = new DispatcherTimer();
        	InitTimer(); 
        }
		
        /// <summary>
        /// 비밀번호 변경 정책에 따른 timer 제어 
        /// </summary>
        private void InitTimer()
        {
            // Setting IsEnabled starts the timer and Stop halts it at once. This leaves it idle
            // with its interval set until an error starts it.
            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// Result code 0 means success, 1 a wrong current password and 2 an invalid new password.
        /// Any other code opens a network error popup showing the code, and a parse exception opens
        /// a plain network error.
        /// </summary>
        private void CallbackChangePassword(int requestID, System.Xml.Linq.XDocument xDoc, object obj)
        {
            string responseCode = string.Empty;

            try
            {
                responseCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (responseCode)
                {
                    case "0":
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.PasswordChangedAndLogin, delegate(MessageBoxResult result)
                        {
                            // Runs when the success message is closed, whatever the result value:
                            // signs in with the stored account fields and the new password, then
                            // clears the cached password.
                            _manager.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(_accountInfo.EMailID, _accountInfo.UserID, _newPassword, _accountInfo.NameAuthYn, _accountInfo.RealAge));
                            _manager.CachedUserPassword = string.Empty;
                        });
                        break;
                    case "1": // 기존 password 일치하지 않음
                        AStoreLogger.Error(string.Format("[ChangePassword] Current Password is invalid - resultCode : {0}", responseCode));
                        // Stop then Start restarts the three-second countdown, so the message
                        // stays up for three seconds after the latest error.
                        _timer.Stop();
                        ui_grdErrorArea.Message = StringResource.AQuavilorApps141;
                        ui_grdErrorArea.Visibility = Visibility.Visible;
                        _timer.Start();
                        break;
                    case "2": // 신규  password 일치하지 않음
                        AStoreLogger.Error(string.Format("[ChangePassword] New Password is invalid - resultCode : {0}", responseCode));
                        _timer.Stop();
                        ui_grdErrorArea.Message = StringResource.AQuavilorApps142;
                        ui_grdErrorArea.Visibility = Visibility.Visible;
                        _timer.Start();
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[ChangePassword] An unhandled resultCode for changePassword.as - resultCode : {0}", responseCode));
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(responseCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ChangePassword] An exception has occurred while parse response of changePassword.as!", ex);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
            // Reached after both the switch and the catch, so the form becomes usable again once a
            // response is handled.
            this.ui_LoadingAni.Visibility = Visibility.Collapsed;
            EnableAllFields();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Hidden rather than Collapsed keeps the error area's space in the layout. Stopping
            // here makes each Start a one-shot three-second delay.
            this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Hidden;
            _timer.Stop();
        }

        private void BtnChangePasswd_Click(object sender, RoutedEventArgs e)
        {
            // Fields lock before any checking. The error branch unlocks them, while the request
            // path leaves them locked until CallbackChangePassword runs.
            DisableAllFields();
            ui_LoadingAni.Visibility = System.Windows.Visibility.Visible;

            bool isError = false;
            // Checks run in order and each later one is skipped after an error, so only the first
            // failing message shows: an empty field, then a new/confirm mismatch, then the
            // new-password rule. Only the new password goes through CheckPasswordValidation.
            if ((ui_tbxTempPasswd.Password == string.Empty) || (ui_tbxNewPasswd.Password == string.Empty) || (ui_tbxConfirmPasswd.Password == string.Empty))
            {
                ui_grdErrorArea.Message = StringResource.CAllFieldMullFill;
                isError = true;
            }
            if (isError == false)
            {
                if (ui_tbxNewPasswd.Password.Equals(ui_tbxConfirmPasswd.Password) == false)
                {
                    ui_grdErrorArea.Message = StringResource.DidNotMatchEachOther;
                    isError = true;
                }
            }

            if (isError == false)
            {
                if (AStoreFieldValidUtil.CheckPasswordValidation(ui_tbxNewPasswd.Password) == false)
                {
                    ui_grdErrorArea.Message = StringResource.AQuavilorApps142;
                    isError = true;
                }
            }
            if (isError)
            {
                this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;
                ui_LoadingAni.Visibility = System.Windows.Visibility.Collapsed;
                EnableAllFields();
                _timer.Stop();
                _timer.Start();
            }
            else
            {
                DoChangePassword();
            }
        }

        private void DoChangePassword()
        {
            string tmpPasswd = ui_tbxTempPasswd.Password;
            string newPasswd = ui_tbxNewPasswd.Password;
            _newPassword = newPasswd;

            // The current password is sent as typed, and the response goes to
            // CallbackChangePassword.
            _manager.DoManagerJob(AStoreManagerJob.ChangePassword, null, new MyProfileChangePasswordRequestArgs(tmpPasswd, newPasswd), CallbackChangePassword);
        }

        private void DisableAllFields()
        {
            ui_btnChangePasswd.IsEnabled = false;
            ui_tbxTempPasswd.IsEnabled = false;
            ui_tbxNewPasswd.IsEnabled = false;
            ui_tbxConfirmPasswd.IsEnabled = false;
        }

        private void EnableAllFields()
        {
            ui_btnChangePasswd.IsEnabled = true;
            ui_tbxTempPasswd.IsEnabled = true;
            ui_tbxNewPasswd.IsEnabled = true;
            ui_tbxConfirmPasswd.IsEnabled = true;
        }

        /// <summary>
        /// 비밀번호 입력 필드에서 공백 입력을 차단
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChkPasswdPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handling PreviewKeyDown stops the key before the password box receives it.
            // ImeProcessed covers keys consumed by an input method editor, so composed input is
            // blocked as well as spaces.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }
    }
}
