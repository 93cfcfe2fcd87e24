/*
 * A password-reissue dialog that takes an e-mail address and a birth year, month and day and asks
 * the store's web data engine to issue a new password. A click disables the form and validates it.
 * Valid input sends the request, and the form is re-enabled by the callback. Invalid input
 * re-enables the form at once and leaves the error area showing. The shared DispatcherTimer hides
 * the error area three seconds after each Start. Manager must be assigned before the button is
 * clicked, because the request and the error popups both go through it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using CalleVex.Common.Util;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// FindPassword.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FindPassword : UserControl
    {
        private DispatcherTimer _timer;
        public AStoreManager Manager { get; set; }
        
        public FindPassword()
        {
            InitializeComponent();
            // The timer is created before InitTimer runs because InitTimer wires and configures
            // this instance.
            _timer = new DispatcherTimer();
            InitTimer();
        }

        #region Timer

        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            // Setting IsEnabled starts the timer and Stop halts it straight away, so it stays idle
            // until a failed validation or a rejected request calls Start.
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        // Timer that hides error message
        private void _timer_Tick(object sender, EventArgs e)
        {
            ui_grdErrorArea.Visibility = Visibility.Collapsed;
            // Stopping inside the tick makes each Start hide the error exactly once, three seconds
            // later.
            _timer.Stop();            
        }
        
        #endregion

        #region Button Onclick Methods

        private void BtnFindPasswd_Click(object sender, RoutedEventArgs e)
        {
            // The whole form is locked during validation and the request, so a second click cannot
            // send a duplicate request while one is pending.
            DisableAllFields();
            if (CheckValidation())
            {
                FindPasswordDo();
            }
            else
            {
                // Stop followed by Start restarts the three-second countdown, so every failed
                // click shows its error for the full interval.
                _timer.Stop();
                EnableAllFields();
                _timer.Start();
            }
        }

        #endregion

        #region Do Something

        private void Email_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxEmail.Text = ui_tbxEmail.Text.ToLower().Trim();
        }

        private void FindPasswordDo()
        {
            string email = ui_tbxEmail.Text;
            string year = ui_cbbPassYear.Text;
            // The month is sent as a number taken from the combo position, so index 0 becomes "1".
            // This relies on the combo listing months in calendar order, while year and day are
            // sent as their displayed text.
            string month = (ui_cbbPassMonth.SelectedIndex + 1).ToString();
            string date = ui_cbbPassDay.Text;

            // The e-mail address is escaped in the query string, so it is sent exactly as typed.
            Manager.WebDataEngine.Request(AStoreServiceRequest.issuePassword, FindPWCallback,
                string.Format("?email={0}&year={1}&month={2}&days={3}", Uri.EscapeDataString(email), year, month, date));
        }

        private void FindPWCallback(int requestID, XDocument xDoc)
        {
            try
            {
                // Exactly one issuePassword element must appear anywhere in the response. Zero or
                // several are treated as a network error.
                if (xDoc.Descendants("issuePassword").Count() == 1)
                {
                    // A missing resultCode element throws, and the catch below turns that into the
                    // network error popup.
                    if (xDoc.Root.Element("resultCode").Value.Equals("0"))
                    {
                        // On success the dialog replaces the selected tab's content with
                        // FinishPassword. This needs an ancestor TabControl, and if none is found
                        // the null reference falls through to the catch.
                        TabControl tabCtrl = VisualTreeSearch.FindByParentType(this, typeof(TabControl)) as TabControl;
                        TabItem temp = tabCtrl.SelectedItem as TabItem;
                        temp.Content = new FinishPassword();
                        ui_grdErrorArea.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // This one server message is reported as a network error. Any other
                        // failure shows the error area with whatever text ui_tbxErrorMsg last held
                        // and restarts the hide timer.
                        if (xDoc.Root.Element("resultMsg").Value == "System error has occurred.")
                        {
                            Manager.MessageBoxPopup(MessageBoxPopupName.Error_Network, this);
                        }
                        else
                        {
                            ui_grdErrorArea.Visibility = Visibility.Visible;
                            _timer.Stop();
                            _timer.Start();
                        }
                    }
                }
                else
                {
                    Manager.MessageBoxPopup(MessageBoxPopupName.Error_Network, this);
                }

                // The form is re-enabled on every path that completes without throwing, and the
                // catch below does the same after a failure.
                EnableAllFields();
            }
            catch
            {
                Manager.MessageBoxPopup(MessageBoxPopupName.Error_Network, this);
                EnableAllFields();
            }
        }

        #endregion

        #region Check Validate

        // Method that check validation
        private bool CheckValidation()
        {
            // Both checks always run, so when the e-mail and the date are both invalid, the later
            // CInvalidInfo message is the one left showing. True is returned only when both pass.
            bool error = false;

            if (!AStoreFieldValidUtil.CheckEmailValidation(ui_tbxEmail.Text))
            {
                ui_grdErrorArea.Visibility = Visibility.Visible;
                ui_tbxErrorMsg.Text = CommonResource.StringResource.CInvalidEmail;
                error = true;
            }

            if (string.IsNullOrEmpty(ui_cbbPassYear.Text) || string.IsNullOrEmpty(ui_cbbPassMonth.Text) || string.IsNullOrEmpty(ui_cbbPassDay.Text))
            {
                ui_grdErrorArea.Visibility = Visibility.Visible;
                ui_tbxErrorMsg.Text = CommonResource.StringResource.CInvalidInfo;
                error = true;
            }

            return !error;
        }

        #endregion

        private void DisableAllFields()
        {
            // Disabling the root grid disables every input inside it, the button included.
            ui_grdRoot.IsEnabled = false;
        }

        private void EnableAllFields()
        {
            ui_grdRoot.IsEnabled = true;
        }
    }
}
