namespace Kies.Plugin.AStore.Views.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Commons;
    using Kies.Plugin.AStore.Controllers.Utils;
    using Kies.Plugin.AStore.Models.CommonResource;
    using Kies.Plugin.AStore.Views.Controls;

    /// <summary>
    /// Interaction logic for FindEmail.xaml
    /// </summary>
    public partial class FindEmail : UserControl
    {
        /// <summary>
        /// Hides the error banner three seconds after it is shown; only one timer per view, so
        /// every new error restarts it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer;
        private AStoreManager _manager;

        /// <summary>
        /// Initializes a new instance of the FindEmail class.
        /// </summary>
        /// <param name="manager">AStoreManager instance</param>
        public FindEmail(AStoreManager manager)
        {
            // Named controls from the XAML exist only after InitializeComponent, so this must run
            // before anything touches them.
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
            // IsEnabled = true followed by Stop leaves the timer configured but idle; it first
            // runs when an error calls Start.
            this._timer.Tick += new EventHandler(this._timer_Tick);
            this._timer.Interval = new TimeSpan(0, 0, 3);
            this._timer.IsEnabled = true;
            this._timer.Stop();
        }

        /// <summary>
        /// Btn Find Email Click
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">EventArgs object</param>
        private void BtnFindEmail_Click(object sender, RoutedEventArgs e)
        {
            // Loading overlay and disabled inputs stay on until the callback or the error path
            // below turns them off, which blocks a second click while a request is pending.
            this.ui_loadingControl.IsLoading = true;
            this.DisableAllFields();

            // Check the field validation.
            bool isError = false;
            // Trimmed text is written back so the emptiness check and the request both see the
            // same value the user now sees.
            this.ui_tbxFirstName.Text = this.ui_tbxFirstName.Text.Trim();
            this.ui_tbxLastName.Text = this.ui_tbxLastName.Text.Trim();

            // Both checks run in turn, so when both fail, the invalid-name message overwrites the
            // missing-field message.
            if (string.IsNullOrEmpty(this.ui_tbxFirstName.Text) || string.IsNullOrEmpty(this.ui_tbxLastName.Text) || string.IsNullOrEmpty(this.ui_cbbEmailYear.Text) || string.IsNullOrEmpty(this.ui_cbbEmailMonth.Text) || string.IsNullOrEmpty(this.ui_cbbEmailDay.Text))
            {
                this.ui_grdErrorArea.Message = StringResource.CAllFieldMullFill;
                this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;

                isError = true;
            }

            // Runs even when a name is empty, so the empty case depends on how CheckNameField
            // treats an empty string.
            if (!AStoreFieldValidUtil.CheckNameField(this.ui_tbxFirstName.Text) || !AStoreFieldValidUtil.CheckNameField(this.ui_tbxLastName.Text))
            {
                this.ui_grdErrorArea.Message = StringResource.CInvalidInfo;
                this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;

                this.ui_tbxFirstName.Focus();
                isError = true;
            }

            if (isError)
            {
                // Stop before Start restarts the three-second countdown, so a quick second error
                // still gets its full display time.
                this._timer.Stop();
                this.EnableAllFields();
                this.ui_loadingControl.IsLoading = false;
                this._timer.Start();

                return;
            }

            // Find Email Do
            this.FindEmailDo();
        }

        /// <summary>
        /// Clear All Fields
        /// </summary>
        public void ClearAllFields()
        {
            this.ui_tbxFirstName.Text = string.Empty;
            this.ui_tbxLastName.Text = string.Empty;
            this.ui_cbbEmailYear.SetDefaultData();
            this.ui_cbbEmailMonth.SetDefaultData();
            this.ui_cbbEmailDay.SetDefaultData();
        }

        /// <summary>
        /// Find email addresses which have the same first name and last name.
        /// </summary>
        private void FindEmailDo()
        {
            string firstName = this.ui_tbxFirstName.Text;
            string lastName = this.ui_tbxLastName.Text;
            string year = this.ui_cbbEmailYear.Text;
            string month = string.Empty;
            // Month is sent as a 1-based number taken from the selected index, not the shown text;
            // for example index 0 sends "1" and index 11 sends "12".
            month = (this.ui_cbbEmailMonth.SelectedIndex + 1).ToString();
            string day = this.ui_cbbEmailDay.Text;

            // Values are placed into the query string unencoded; the answer arrives in
            // FindEmailCallback, which re-enables the form.
            this._manager.WebDataEngine.Request(AStoreServiceRequest.findEmailList, this.FindEmailCallback, string.Format("?firstName={0}&lastName={1}&year={2}&month={3}&days={4}", firstName, lastName, year, month, day));
        }

        /// <summary>
        /// The callback method of getting result from findEmailList.as
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="xDoc">The XML document.</param>
        private void FindEmailCallback(int requestID, XDocument xDoc)
        {
            string responseCode = string.Empty;

            try
            {
                //Get Result
                responseCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (responseCode)
                {
                    // A success with no findEmail elements still switches to the result page with
                    // an empty list.
                    case "0":
                        //If result value is 0, Make FindResultEmail object and add the items in it, and then show page
                        FindResultEmail findMail = new FindResultEmail(this);
                        IEnumerable<XElement> elements = xDoc.Root.Elements("findEmail");

                        foreach (XElement element in elements)
                        {
                            findMail.Add(AStoreUtil.GetElementValue(element, "Id"));
                        }

                        // The result view replaces the form rather than showing beside it;
                        // FindResultEmail switches back when asked to search again.
                        this.ui_cclFindResultEmail.Content = findMail;
                        this.ui_grdFindEmail.Visibility = System.Windows.Visibility.Hidden;
                        this.ui_cclFindResultEmail.Visibility = System.Windows.Visibility.Visible;

                        // Only the date boxes are reset here; the name boxes keep their text until
                        // InitAllFields runs.
                        this.ui_cbbEmailDay.SetDefaultData();
                        this.ui_cbbEmailMonth.SetDefaultData();
                        this.ui_cbbEmailYear.SetDefaultData();
                        break;
                    case "1":
                        //Find fail, Process timer
                        this._timer.Stop();

                        this.ui_grdErrorArea.Message = StringResource.CFindEmailFailure;
                        this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;

                        this._timer.Start();

                        break;
                    // Any code other than "0" or "1", including an empty string when resultCode is
                    // absent, ends up here.
                    default:
                        AStoreLogger.Error(string.Format("[FindEmail] An unhandled resultCode for findEmail.as - resultCode : {0}", responseCode));
                        this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(responseCode), null);
                        break;
                }
            }
            catch (Exception exp)
            {
                AStoreLogger.Error("[FindEmail] An exception has occurred while process findEmailList.as callback!", exp);
                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            // Runs after every outcome, including the exception, so the form never stays locked.
            this.EnableAllFields();
            this.ui_loadingControl.IsLoading = false;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            this.ui_grdErrorArea.Visibility = System.Windows.Visibility.Hidden;
            // Puts back the default message so the banner does not carry the last error text into
            // the next time it is shown.
            this.ui_grdErrorArea.Message = StringResource.CAllFieldMullFill;
            this._timer.Stop();
        }

        /// <summary>
        /// Disable All Fields.
        /// </summary>
        private void DisableAllFields()
        {
            this.ui_btnFindEmail.IsEnabled = false;
            this.ui_cbbEmailYear.IsEnabled = false;
            this.ui_cbbEmailMonth.IsEnabled = false;
            this.ui_cbbEmailDay.IsEnabled = false;
            this.ui_tbxFirstName.IsEnabled = false;
            this.ui_tbxLastName.IsEnabled = false;
        }

        /// <summary>
        /// Enable All Fields.
        /// </summary>
        private void EnableAllFields()
        {
            this.ui_btnFindEmail.IsEnabled = true;
            this.ui_cbbEmailYear.IsEnabled = true;
            this.ui_cbbEmailMonth.IsEnabled = true;
            this.ui_cbbEmailDay.IsEnabled = true;
            this.ui_tbxFirstName.IsEnabled = true;
            this.ui_tbxLastName.IsEnabled = true;
        }

        /// <summary>
        /// Init All Fields
        /// </summary>
        public void InitAllFields()
        {
            // Index -1 clears the selection, which the emptiness check in BtnFindEmail_Click
            // treats as missing.
            this.ui_cbbEmailYear.SelectedIndex = -1;
            this.ui_cbbEmailMonth.SelectedIndex = -1;
            this.ui_cbbEmailDay.SelectedIndex = -1;
            this.ui_tbxFirstName.Text = string.Empty;
            this.ui_tbxLastName.Text = string.Empty;
        }
    }
}
