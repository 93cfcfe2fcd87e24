/*
 * Form that looks up account emails by first name, last name, and a year, month and day chosen
 * from three combo boxes. The click handler disables the form, validates the input, and then
 * either shows an error banner or sends a findEmailList request. The request's callback either
 * swaps in a FindResultEmail list or shows a failure. A three-second DispatcherTimer hides the
 * error banner after each validation or lookup failure, and the fields are re-enabled on every
 * path that finishes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows.Threading;
using Kies.Plugin.AStore.ViewModels;
using System.Threading;
using System.Windows.Media.Animation;


namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class FindEmail : UserControl
    {        
        /// <summary>
        /// Restarted each time an error banner appears; its tick hides the banner.
        /// </summary>
        private DispatcherTimer _timer;
        private AStoreManager _manager;

        public FindEmail(AStoreManager manager)
        {
            InitializeComponent();
            _manager = manager;
            _timer = new DispatcherTimer();
            InitTimer();
        }

        #region Timer
        /// <summary>
        /// Interval is three seconds. Setting IsEnabled starts the timer and Stop halts it at once,
        /// so it runs only after an error path calls Start.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Both checks run independently, so when both fail the invalid-info message overwrites the
        /// all-fields message. On error no request is sent: the fields are re-enabled, and Stop
        /// followed by Start restarts the three-second countdown.
        /// </summary>
        private void BtnFindEmail_Click(object sender, RoutedEventArgs e)
        {
            ui_loadingControl.IsLoading = true;
            DisableAllFields();
            bool hasError = false;
            // Trimmed values are written back so the checks and the request use the same text the
            // user sees.
            ui_tbxFirstName.Text = ui_tbxFirstName.Text.Trim();
            ui_tbxLastName.Text = ui_tbxLastName.Text.Trim();
            if (String.IsNullOrEmpty(ui_tbxFirstName.Text) || 
                String.IsNullOrEmpty(ui_tbxLastName.Text) || 
                String.IsNullOrEmpty(ui_cbbEmailYear.Text) || 
                String.IsNullOrEmpty(ui_cbbEmailMonth.Text) || 
                String.IsNullOrEmpty(ui_cbbEmailDay.Text))
            {
                ui_grdErrorArea.Message = StringResource.CAllFieldMullFill;
                ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;
                hasError = true;
            }
            if (!AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text) ||
                !AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text))
            {
                ui_grdErrorArea.Message = StringResource.CInvalidInfo;
                ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;
                ui_tbxFirstName.Focus();
                hasError = true;
            }

            if (hasError)
            {
                _timer.Stop();
                EnableAllFields();
                ui_loadingControl.IsLoading = false;
                _timer.Start();
                return;
            }

            FindEmailDo();
        }
        #endregion

        #region Others
        /// <summary>
        /// Resets the combo boxes through SetDefaultData, unlike InitAllFields, which clears their
        /// selection.
        /// </summary>
        public void ClearAllFields()
        {
            ui_tbxFirstName.Text = String.Empty;
            ui_tbxLastName.Text = String.Empty;
            ui_cbbEmailYear.SetDefaultData();
            ui_cbbEmailMonth.SetDefaultData();
            ui_cbbEmailDay.SetDefaultData();
        }

        /// <summary>
        /// Month is sent as SelectedIndex + 1, so the third entry, index 2, is sent as month=3.
        /// Year and day are sent as their displayed text.
        /// </summary>
        private void FindEmailDo()
        {
            string firstName = ui_tbxFirstName.Text;
            string lastName = ui_tbxLastName.Text;
            string year = ui_cbbEmailYear.Text;
            string month;
            string day;
            month = Convert.ToString(ui_cbbEmailMonth.SelectedIndex + 1); ;
            day = ui_cbbEmailDay.Text;
            
            string param = String.Format("?firstName={0}&lastName={1}&year={2}&month={3}&days={4}", firstName, lastName, year, month, day);
            _manager.WebDataEngine.Request(AStoreServiceRequest.findEmailList, CallbackFindEmail, param);
        }

        /// <summary>
        /// Code "0" fills a FindResultEmail with each findEmail element's Id, shows it in place of
        /// the form and resets the date combos. Code "1" shows the failure banner and restarts the
        /// timer. Other codes are logged and shown as a network error with the code. A null
        /// document throws at xDoc.Root and lands in the catch.
        /// </summary>
        private void CallbackFindEmail(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = String.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        FindResultEmail frEmail = new FindResultEmail(this);
                        var Entries = xDoc.Root.Elements("findEmail");
                        foreach (var entry in Entries)
                        {
                            frEmail.Add(AStoreXmlUtil.GetElementValue(entry, "Id"));
                        }
                        ui_cclFindResultEmail.Content = frEmail;
                        ui_grdFindEmail.Visibility = System.Windows.Visibility.Collapsed;
                        ui_cclFindResultEmail.Visibility = System.Windows.Visibility.Visible;
                        ui_cbbEmailDay.SetDefaultData();
                        ui_cbbEmailMonth.SetDefaultData();
                        ui_cbbEmailYear.SetDefaultData();
                        break;
                    case "1":
                        _timer.Stop();
                        ui_grdErrorArea.Message = StringResource.CFindEmailFailure;
                        ui_grdErrorArea.Visibility = System.Windows.Visibility.Visible;
                        _timer.Start();
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[FindEmail] An unhandled resultCode for findEmail.as - resultCode : {0}", resultCode));
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }

            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[FindEmail] An exception has occurred while process findEmailList.as callback!", ex);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
            // Runs after every outcome, including the catch, so the form is usable again after any
            // reply.
            EnableAllFields();
            ui_loadingControl.IsLoading = false;
        }

        /// <summary>
        /// Hides the banner, puts back the all-fields message and stops, so each Start gives one
        /// tick.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            ui_grdErrorArea.Visibility = Visibility.Collapsed;
            ui_grdErrorArea.Message = StringResource.CAllFieldMullFill;
            _timer.Stop();
        }

        /// <summary>
        /// Keeps the user from clicking again or editing while a request is pending.
        /// </summary>
        private void DisableAllFields()
        {
            ui_btnFindEmail.IsEnabled = false;

            ui_cbbEmailYear.IsEnabled = false;
            ui_cbbEmailMonth.IsEnabled = false;
            ui_cbbEmailDay.IsEnabled = false;
            ui_tbxFirstName.IsEnabled = false;
            ui_tbxLastName.IsEnabled = false;
        }

        private void EnableAllFields()
        {
            ui_btnFindEmail.IsEnabled = true;

            ui_cbbEmailYear.IsEnabled = true;
            ui_cbbEmailMonth.IsEnabled = true;
            ui_cbbEmailDay.IsEnabled = true;
            ui_tbxFirstName.IsEnabled = true;
            ui_tbxLastName.IsEnabled = true;
        }

        /// <summary>
        /// Leaves every combo box with no selection and empties both name boxes.
        /// </summary>
        public void InitAllFields()
        {
            ui_cbbEmailYear.SelectedIndex = -1;
            ui_cbbEmailMonth.SelectedIndex = -1;
            ui_cbbEmailDay.SelectedIndex = -1;
            ui_tbxFirstName.Text = String.Empty;
            ui_tbxLastName.Text = String.Empty;
        }
        #endregion
    }
}
