namespace Kies.Plugin.AStore.Views.Dialogs
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Utils;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using Kies.Plugin.AStore.Views.Controls;

    /// <summary>
    /// Interaction logic for FindPassword.xaml
    /// </summary>
    public partial class FindPassword : UserControl
    {
        /// <summary>
        /// Hides the error banner three seconds after it is shown; every new error restarts the
        /// countdown.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer;
        private AStoreManager _manager;

        /// <summary>
        /// Initializes a new instance of the FindPassword class.
        /// </summary>
        /// <param name="manager">AStoreManager instance</param>
        public FindPassword(AStoreManager manager)
        {
            this.InitializeComponent();
            this._manager = manager;
            this._timer = new System.Windows.Threading.DispatcherTimer();
            this.InitTimer();
        }

        /// <summary>
        /// Init Timer,set 3 sec timer
        /// </summary>
        private void InitTimer()
        {
            this._timer.Tick += new EventHandler(this._timer_Tick);
            this._timer.Interval = new TimeSpan(0, 0, 3);
            // Leaves the timer set up but stopped until the first error starts it.
            this._timer.IsEnabled = true;
            this._timer.Stop();
        }

        /// <summary>
        /// Btn find password clicked
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event args value.</param>
        private void BtnFindPasswd_Click(object sender, RoutedEventArgs e)
        {
            // Overlay and disabled root grid stay in place until the callback or the error path
            // below releases them.
            this.ui_loadingControl.IsLoading = true;
            this.DisableAllFields();

            //email,year,month,days check
            bool isError = false;

            // Both checks run, so a missing date overwrites the invalid-email message when both
            // fail.
            if (!AStoreFieldValidUtil.CheckEmailValidation(this.ui_tbxEmail.Text))
            {
                this.ui_grdErrorArea.Message = StringResource.CInvalidEmail;
                this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;
                isError = true;
            }

            if (string.IsNullOrEmpty(this.ui_cbbPassYear.Text) || string.IsNullOrEmpty(this.ui_cbbPassMonth.Text) || string.IsNullOrEmpty(this.ui_cbbPassDay.Text))
            {
                this.ui_grdErrorArea.Message = StringResource.CInvalidInfo;
                this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;
                isError = true;
            }

            if (isError)
            {
                // Stop then Start restarts the full three-second display for a repeated error.
                this._timer.Stop();
                this.EnableAllFields();
                this.ui_loadingControl.IsLoading = false;
                this._timer.Start();

                return;
            }

            //Find Password Do
            this.FindPasswordDo();
        }

        /// <summary>
        /// An information is entered in order to find a password
        /// </summary>
        private void FindPasswordDo()
        {
            string email = this.ui_tbxEmail.Text;
            string year = this.ui_cbbPassYear.Text;
            string month = string.Empty;
            // Month is sent as a 1-based number from the selected index; for example index 4 sends
            // "5".
            month = (this.ui_cbbPassMonth.SelectedIndex + 1).ToString();
            string days = this.ui_cbbPassDay.Text;

            // The e-mail address is escaped in the query string; FindPWCallback receives the answer
            // and re-enables the form.
            this._manager.WebDataEngine.Request(AStoreServiceRequest.issuePassword, this.FindPWCallback, string.Format("?email={0}&year={1}&month={2}&days={3}", Uri.EscapeDataString(email), year, month, days));
        }

        /// <summary>
        /// The callback method of sent request to the server about finding.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="xDoc">The XML document.</param>
        private void FindPWCallback(int requestID, XDocument xDoc)
        {
            string responseCode = string.Empty;

            try
            {
                responseCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (responseCode)
                {
                    case "0":
                        //When value of result code is 0, then open FinishPassword
                        FinishPassword findPw = new FinishPassword();

                        // Hides any banner still showing from an earlier failure before the result
                        // replaces the form.
                        this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Hidden;
                        this.ui_cclFindPasswordResult.Content = findPw;
                        this.ui_grdFindPassword.Visibility = System.Windows.Visibility.Hidden;
                        this.ui_cclFindPasswordResult.Visibility = System.Windows.Visibility.Visible;

                        this.ui_cbbPassDay.SetDefaultData();
                        this.ui_cbbPassMonth.SetDefaultData();
                        this.ui_cbbPassYear.SetDefaultData();
                        break;
                    case "1":
                        this._timer.Stop();

                        this.ui_grdErrorArea.Message = StringResource.CInvalidInfo;
                        this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;

                        this._timer.Start();

                        break;
                    // Codes other than "0" or "1", including an empty one, are logged and shown
                    // with the code.
                    default:
                        AStoreLogger.Error(string.Format("[FindPassword] An unhandled resultCode for issuePassword.as - resultCode : {0}", responseCode));
                        this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(responseCode), null);
                        break;
                }
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[FindPassword] An exception has occurred while process issuePassword.as callback!", exp);
                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            // Runs after every outcome, exception included, so the form is always released.
            this.EnableAllFields();
            this.ui_loadingControl.IsLoading = false;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Hidden;
            this._timer.Stop();
        }

        /// <summary>
        /// Disable All Fields.
        /// </summary>
        private void DisableAllFields()
        {
            // Disabling the root grid also disables every child, including the result content.
            this.ui_grdRoot.IsEnabled = false;
        }

        /// <summary>
        /// Enable All Fields.
        /// </summary>
        private void EnableAllFields()
        {
            this.ui_grdRoot.IsEnabled = true;
        }

        /// <summary>
        /// Email lost focus event handler for converting to lower case.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args value.</param>
        private void Email_LostFocus(object sender, RoutedEventArgs e)
        {
            // Lower-casing on focus loss means the click handler validates and sends the
            // normalized address, as clicking the button moves focus away first.
            this.ui_tbxEmail.Text = this.ui_tbxEmail.Text.ToLower().Trim();
        }
    }
}
