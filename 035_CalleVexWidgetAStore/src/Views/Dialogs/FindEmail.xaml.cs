/*
 * A find-email form that validates name and birth-date fields, sends them as a query string
 * through Manager.WebDataEngine, and puts the returned IDs into a FindResultEmail shown in the
 * enclosing tab. The fields are disabled while a search is checked or running and are enabled
 * again on a validation error or when the callback finishes. On a validation error, a 3-second
 * DispatcherTimer hides the error area and resets its message.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Views.Controls;
using System.Windows.Threading;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class FindEmail : UserControl
    {
        /// <summary>
        /// One-shot timer that hides the error area; it is restarted on each validation error.
        /// </summary>
        private DispatcherTimer _timer;
        public AStoreManager Manager { get; set; }

        public FindEmail()
        {
            InitializeComponent();
            _timer = new DispatcherTimer();
            InitTimer();
        }

        /// <summary>
        /// Enabling the timer starts it, so the Stop right after leaves it wired to a 3-second
        /// interval but idle until a validation error.
        /// </summary>
        private void InitTimer()
        {
            this._timer.Tick += new EventHandler(_timer_Tick);
            this._timer.Interval = new TimeSpan(0, 0, 3);
            this._timer.IsEnabled = true;
            this._timer.Stop();
        }

        private void BtnFindEmail_Click(object sender, RoutedEventArgs e)
        {
            // Fields are disabled first so a second click cannot start a duplicate request while
            // this one is checked or sent.
            this.DisableAllFields();
            bool errorFlg = false;

            this.ui_tbxFirstName.Text = this.ui_tbxFirstName.Text.Trim();
            this.ui_tbxLastName.Text = this.ui_tbxLastName.Text.Trim();

            // Both checks always run; when both fail, the invalid-name message overwrites the
            // empty-field message.
            if (string.IsNullOrEmpty(this.ui_tbxFirstName.Text) ||
                string.IsNullOrEmpty(this.ui_tbxLastName.Text)  ||
                string.IsNullOrEmpty(this.ui_cbbEmailYear.Text) ||
                string.IsNullOrEmpty(this.ui_cbbEmailMonth.Text) ||
                string.IsNullOrEmpty(this.ui_cbbEmailDay.Text))
            {
                this.ui_tbkErrorMessage.Text = CommonResource.StringResource.CAllFieldMullFill;
                this.ui_grdErrorArea.Visibility =  Visibility.Visible;
                errorFlg = true;
            }

            if (!AStoreFieldValidUtil.CheckNameField(this.ui_tbxFirstName.Text) ||
                !AStoreFieldValidUtil.CheckNameField(this.ui_tbxLastName.Text))
            {
                this.ui_tbkErrorMessage.Text = CommonResource.StringResource.CInvalidInfo;
                this.ui_grdErrorArea.Visibility = Visibility.Visible;
                this.ui_tbxFirstName.Focus();
                errorFlg = true;
            }

            if (errorFlg)
            {
                // Stop then Start restarts the 3-second countdown, so repeated errors each keep
                // the message visible for the full interval.
                this._timer.Stop();
                this.EnableAllFields();
                this._timer.Start();
                return;
            }
            this.FindEmailDo();
        }

        /// <summary>
        /// Empties both name boxes and returns the three date combo boxes to their default data.
        /// </summary>
        public void ClearAllFields()
        {
            this.ui_tbxFirstName.Text = string.Empty;
            this.ui_tbxLastName.Text = string.Empty;
            this.ui_cbbEmailYear.SetDefaultData();
            this.ui_cbbEmailMonth.SetDefaultData();
            this.ui_cbbEmailDay.SetDefaultData();
        }

        private void FindEmailDo()
        {
            string firstName = this.ui_tbxFirstName.Text;
            string lastName = this.ui_tbxLastName.Text;
            string year = this.ui_cbbEmailYear.Text;
            // Month is sent as the 1-based position of the selection, not its text: index 0 gives
            // "1", index 11 gives "12".
            string month = (this.ui_cbbEmailMonth.SelectedIndex + 1)+ "";
            string days = this.ui_cbbEmailDay.Text;

            // The reply is handled asynchronously by FindEmailCallback, which is what enables the
            // fields again on success.
            this.Manager.WebDataEngine.Request(AStoreServiceRequest.findEmailList, this.FindEmailCallback, string.Format("?firstName={0}&lastName={1}&year={2}&month={3}&days={4}", new Object[] { firstName, lastName, year, month, days }));
        }

        private void FindEmailCallback(int requestID, XDocument xDoc)
        {
            try
            {
                // Results are shown only when exactly one findEmailList element is present;
                // otherwise nothing changes apart from the fields being enabled again.
                if (xDoc.Descendants("findEmailList").Count() == 1)
                {
                    // Replaces the content of the selected tab in the nearest TabControl ancestor
                    // with a result view that keeps a reference back to this form.
                    FrameworkElement selector = VisualTreeSearch.FindByParentType(this, typeof(TabControl)) as FrameworkElement;
                    TabControl tbMenuTabControl = selector as TabControl;
                    TabItem tbMenue = tbMenuTabControl.SelectedItem as TabItem;
                    tbMenue.Content = new FindResultEmail(this);
                    // Each findEmail child of the root adds the text of its Id element to the
                    // result view.
                    var Ids = xDoc.Root.Elements("findEmail");

                    foreach (var result in Ids)
                    {
                        ((FindResultEmail)tbMenue.Content).Add(result.Element("Id").Value.ToString());
                    }
                }
            }
            catch
            {
               // Any exception, including a missing TabControl, tab or Id element, is reported as
               // a network error.
               Manager.MessageBoxPopup(MessageBoxPopupName.Error_Network, this);
            }
            // Runs after both success and failure, so the fields never stay disabled once the
            // callback has run.
            this.EnableAllFields();
        }

        /// <summary>
        /// Puts the default empty-field message back so the error text does not linger when the
        /// area is next shown.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            this.ui_grdErrorArea.Visibility = Visibility.Hidden;
            this.ui_tbkErrorMessage.Text = CommonResource.StringResource.CAllFieldMullFill;
            this._timer.Stop();
        }

        private void DisableAllFields()
        {
            this.ui_btnFindEmail.IsEnabled = false;
            this.ui_cbbEmailYear.IsEnabled = false;
            this.ui_cbbEmailMonth.IsEnabled = false;
            this.ui_cbbEmailDay.IsEnabled = false;
            this.ui_tbxFirstName.IsEnabled = false;
            this.ui_tbxLastName.IsEnabled = false;
        }

        private void EnableAllFields()
        {
            this.ui_btnFindEmail.IsEnabled = true;
            this.ui_cbbEmailYear.IsEnabled = true;
            this.ui_cbbEmailMonth.IsEnabled = true;
            this.ui_cbbEmailDay.IsEnabled = true;
            this.ui_tbxFirstName.IsEnabled = true;
            this.ui_tbxLastName.IsEnabled = true;
        }
    }
}
