/*
 * Code-behind for a popup that asks for the password of a locked device's function. The caller
 * passes the device name, the function name and the expected password, and OnLoaded shows the
 * first two once the control is loaded. Confirm compares the typed password with the expected one.
 * On a mismatch it keeps the popup open with a failure panel, and on a match it closes through
 * PopupHelper. IsSavedPassword records the checkbox state so it can be read after closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.Widget.PodCast.Common;

namespace CalleVex.Widget.PodCast.View.Popup
{
    public partial class InputPasswordPopup : UserControl
    {
        /// <summary>
        /// Shown in the model name text blocks on load, and in the step2 and step3 panels.
        /// </summary>
        public String _deviceName = default(String);
        public String _functionName = default(String);
        /// <summary>
        /// The expected password, held as plain text, that the typed one is compared against.
        /// </summary>
        public String _currentPassword { get; set; }

        public Boolean IsSavedPassword { get; set; }

        /// <summary>
        /// 기본 생성자
        /// </summary>
        public InputPasswordPopup()
        {
            InitializeComponent();
            // Texts are filled on Loaded rather than here, because the three-argument constructor
            // stores the names only after this constructor has run.
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Chains to this() so that the Loaded handler is attached.
        /// </summary>
        public InputPasswordPopup(String deviceName, String functionName, String currentPassword)
            : this()
        {
            InitializeComponent();

            this._deviceName = deviceName;
            this._functionName = functionName;
            this._currentPassword = currentPassword;
        }

        #region Event Handler

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.ui_tbkModelName.Text = this._deviceName;
            this.ui_tbkFunctionName.Text = string.Format(Res.PCW_MessageLockedDevice, this._functionName);
        }

        private void ui_tbxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = e.Source as PasswordBox;
            // Confirm stays disabled until at least four characters are typed.
            if (passwordBox.Password.Length >= 4)
            {
                this.ui_btnConrifm.IsEnabled = true;
            }
            else
            {
                this.ui_btnConrifm.IsEnabled = false;
            }
        }

        private void ui_btnConrifm_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox state is stored on every confirm, even when the password turns out to
            // be wrong.
            this.IsSavedPassword = this.ui_cbxIsSavedPassword.IsChecked.Value;
            // On a mismatch the popup stays open and switches to step1, which shows the failure
            // message next to the input panel.
            if (this._currentPassword != this.ui_tbxPassword.Password)
            {
                this.ChangeStep(@"step1");
                return;
            }

            PopupHelper.Close(this);
        }

        /// <summary>
        /// Cancel, Yes, No and Ok each only close the popup.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            PopupHelper.Close(this);
        }

        private void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {
            PopupHelper.Close(this);
        }

        private void ui_btnNo_Click(object sender, RoutedEventArgs e)
        {
            PopupHelper.Close(this);
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            PopupHelper.Close(this);
        }
        #endregion // end of Event Handler

        /// <summary>
        /// Switches the visible panels by name. step1 shows the failure message with the input
        /// panel, step2 and step3 hide the input and show the first or second max-count panel with
        /// the device name, and any other name changes nothing.
        /// </summary>
        private void ChangeStep(String step)
        {
            switch (step)
            {
                case @"step1":
                    this.ui_spnDefaultMsg.Visibility = Visibility.Collapsed;
                    this.ui_spnFailMsg.Visibility = Visibility.Visible;
                    this.ui_spnInputPassword.Visibility = Visibility.Visible;
                    this.ui_spnMaxPasswordCount1.Visibility = Visibility.Collapsed;
                    this.ui_spnMaxPasswordCount2.Visibility = Visibility.Collapsed;
                    break;

                case @"step2":
                    this.ui_dpnInputPassword.Visibility = Visibility.Collapsed;
                    this.ui_dpnMaxPasswordCount1.Visibility = Visibility.Visible;
                    this.ui_dpnMaxPasswordCount2.Visibility = Visibility.Collapsed;
                    this.ui_spnInputPassword.Visibility = Visibility.Collapsed;
                    this.ui_spnMaxPasswordCount1.Visibility = Visibility.Visible;
                    this.ui_spnMaxPasswordCount2.Visibility = Visibility.Collapsed;
                    this.ui_tbkModelName1.Text = this._deviceName;
                    // The message is built from the function name and the transfer text resource.
                    this.ui_tbkMaxPasswordCountMessage1.Text = string.Format(Res.CMN_MaxPasswordCountMessage2, this._functionName, Res.PHB_Transfer);
                    break;

                case @"step3":
                    this.ui_dpnInputPassword.Visibility = Visibility.Collapsed;
                    this.ui_dpnMaxPasswordCount1.Visibility = Visibility.Collapsed;
                    this.ui_dpnMaxPasswordCount2.Visibility = Visibility.Visible;
                    this.ui_spnInputPassword.Visibility = Visibility.Collapsed;
                    this.ui_spnMaxPasswordCount1.Visibility = Visibility.Collapsed;
                    this.ui_spnMaxPasswordCount2.Visibility = Visibility.Visible;
                    this.ui_tbkModelName2.Text = this._deviceName;
                    break;
            }

        }
    }
}
