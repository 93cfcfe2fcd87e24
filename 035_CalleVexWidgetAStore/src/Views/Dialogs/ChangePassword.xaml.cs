/*
 * A dialog that validates a temporary, a new and a confirm password and sends a change-password
 * job through AStoreManager. On a zero result code it signs in again with the new password and
 * closes its SubFrame. While a request is pending, the fields are disabled and a loading animation
 * is shown, and every exit path re-enables them. Error text appears in an area that a three-second
 * DispatcherTimer hides again, so each error display restarts the timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.ViewModels;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class ChangePassword : UserControl
    {
        /// <summary>
        /// Must be assigned by the caller before a successful result arrives, since the success
        /// branch closes it.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }

        private AStoreManager _manager;
        private AStoreChangePasswordArgs _accountInfo;

        /// <summary>
        /// Kept between the request and its callback so the follow-up sign-in uses the password
        /// that was sent.
        /// </summary>
        private string _newPassword;

        private DispatcherTimer _timer;

        public ChangePassword(AStoreManager manager, AStoreChangePasswordArgs accountInfo)
        {
            InitializeComponent();
            _manager = manager;
            _accountInfo = accountInfo;

            _timer = new DispatcherTimer();
            InitTimer();
        }

        private void InitTimer()
        {
            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 3);

            // Enabling and then stopping leaves the timer idle; it only runs after an error calls
            // Start.
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        private void BtnChangePasswd_Click(object sender, RoutedEventArgs e)
        {
            DisableAllFields();

            ui_LoadingAni.Visibility = Visibility.Visible;

            var invalidEmailFlag = false;

            // The checks run in order and each failure overwrites the message, so the last failing
            // check is shown. For example, if new and confirm differ and the new one also fails
            // the rule, InvalidPassword is displayed.
            if (string.IsNullOrEmpty(ui_tbxTempPasswd.Password) || string.IsNullOrEmpty(ui_tbxNewPasswd.Password) || string.IsNullOrEmpty(ui_tbxConfirmPasswd.Password))
            {
                ui_tbkErrorMessage.Text = CommonResource.StringResource.CAllFieldMullFill;
                invalidEmailFlag = true;
            }

            if (!ui_tbxNewPasswd.Password.Equals(ui_tbxConfirmPasswd.Password))
            {
                ui_tbkErrorMessage.Text = CommonResource.StringResource.DidNotMatchEachOther;
                invalidEmailFlag = true;
            }

            if (!AStoreFieldValidUtil.CheckPasswordValidation(ui_tbxNewPasswd.Password))
            {
                ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidPassword;
                invalidEmailFlag = true;
            }

            if (invalidEmailFlag)
            {
                ui_grdErrorArea.Visibility = Visibility.Visible;


                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
                // Stop then Start resets the countdown, so a repeated error stays visible for a
                // full three seconds.
                _timer.Stop();
                _timer.Start();
                return;
            }

            ChangePasswordDo();
        }

        private void ChangePasswordDo()
        {

            var currPW = ui_tbxTempPasswd.Password;
            var newPW = ui_tbxNewPasswd.Password;

            _newPassword = newPW;
            _manager.DoManagerJob(AStoreManagerJob.ChangePassword, null,
                                  new MyProfileChangePasswordRequestArgs(currPW, newPW),
                                  ChangePWCallback);
        }

        private void ChangePWCallback(int requestID, XDocument xDoc)
        {
            var resultCode = 0;

            try
            {
                // A missing resultCode element, a non-numeric value or a null document throws and
                // lands in the catch block.
                resultCode = int.Parse(xDoc.Root.Element("resultCode").Value);

                switch (resultCode)
                {
                    case 0: // 성공
                        _manager.MessageBoxPopup(AStoreMessageBoxNormal.PasswordChanged);
                        _manager.DoManagerJob(AStoreManagerJob.SignIn, null,
                                              new UserLoginRequestArgs(_accountInfo.ID, _newPassword));
                        KiesSubFrame.Close();
                        break;

                    default: // 실패
                        // Any nonzero code is reported as an invalid password.
                        ui_tbkErrorMessage.Text = CommonResource.StringResource.InvalidPassword;
                        ui_grdErrorArea.Visibility = Visibility.Visible;
                        _timer.Stop();
                        _timer.Start();
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ChangePassword] Exception is occured while parse response of changePassword.as!");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
            }

            // Runs after success, failure and exception alike, undoing the disabling done by the
            // click handler.
            ui_LoadingAni.Visibility = Visibility.Collapsed;
            EnableAllFields();
        }

        /// <summary>
        /// Hides the error once and stops, which makes the timer a one-shot.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            ui_grdErrorArea.Visibility = Visibility.Collapsed;
            _timer.Stop();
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

    }
}
