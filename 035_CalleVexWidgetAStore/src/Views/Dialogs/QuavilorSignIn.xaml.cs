/*
 * Runs a sign-in dialog whose success fills the SignUp form with the account's profile. Clicking
 * sign-in, or pressing Enter in the password box, disables the form and sends the trimmed ID and
 * password to the current store through an XmlDataProvider. provider_DataChanged reads the reply.
 * It either copies the profile fields and closes KiesSubFrame, or shows an error that the timer
 * hides after three seconds. KiesSubFrame must be assigned before any of these paths close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.UI.Controls;
using System.Xml.Linq;
using System.Windows.Threading;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class QuavilorSignIn 
    {
        private AStoreManager _manager;

        private SignUp _signUpPopup;
        private DispatcherTimer _timer;

        public SubFrame KiesSubFrame { get; set; }

        /// <summary>
        /// The second argument is expected to be a SignUp. Anything else leaves _signUpPopup null,
        /// which the Loaded handler reports before closing the frame.
        /// </summary>
        public QuavilorSignIn(AStoreManager manager, FrameworkElement signUp) : base()
        {
            InitializeComponent();

            _manager = manager;
            _signUpPopup = signUp as SignUp;

            _timer = new DispatcherTimer();
            InitTimer();
        }

        /// <summary>
        /// Setting IsEnabled starts the timer, so Stop follows at once; the timer then runs only
        /// when SignInFail restarts it.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            DisableAllButtons();

            DoSignIn();
        }

        private void OnCancel_Click(object sender, RoutedEventArgs e)
        {
            KiesSubFrame.Close();
        }

        private void OnPwd_KeyDown(object sender, KeyEventArgs e)
        {
            // Disabling ui_grdRoot also disables the button inside it, so Enter is ignored while a
            // request is pending.
            if (e.Key == Key.Return && ui_btnSignIn.IsEnabled == true)
            {
                DisableAllButtons();
                DoSignIn();
            }
        }

        private void QuavilorSignIn_Loaded(object sender, RoutedEventArgs e)
        {
            if (_signUpPopup == null)
            {
                AStoreLogger.Error(@"[QuavilorSignIn] Failed to get SignUp reference!");

                // Queued through the dispatcher, so the message box opens only after this handler
                // has closed the frame and returned.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate { _manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError); }));

                KiesSubFrame.Close();
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            ui_spnErrorMessage.Visibility = Visibility.Collapsed;
            _timer.Stop();
        }

        private void provider_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider provider = sender as XmlDataProvider;
            XDocument xDoc = null;

            int result = 0;

            try
            {
                // A missing resultCode element throws here and is handled like a network failure
                // in the catch. Missing profile elements just become empty strings.
                xDoc = XDocument.Parse(provider.Document.InnerXml);
                result = int.Parse(xDoc.Root.Element("resultCode").Value);

                string firstName = (string)xDoc.Root.Element("firstName") ?? string.Empty;
                string lastName = (string)xDoc.Root.Element("lastName") ?? string.Empty;
                string emailID = (string)xDoc.Root.Element("emailId") ?? string.Empty;
                string genderCode = (string)xDoc.Root.Element("genderCode") ?? string.Empty;
                string birthYear = (string)xDoc.Root.Element("birthYear") ?? string.Empty;
                string birthMonth = (string)xDoc.Root.Element("birthMonth") ?? string.Empty;
                string birthDate = (string)xDoc.Root.Element("birthDate") ?? string.Empty;

                int resultCode = result;
                switch (resultCode)
                {
                    case 0:
                        _signUpPopup.FirstName = firstName;
                        _signUpPopup.LastName = lastName;
                        _signUpPopup.EmailID = emailID;
                        // Gender code 0 sets IsMister to true; any other or empty code sets it to
                        // false.
                        _signUpPopup.IsMister = genderCode.Equals("0") ? true : false;
                        _signUpPopup.BirthYear = birthYear;
                        _signUpPopup.BirthMonth = birthMonth;
                        _signUpPopup.BirthDate = birthDate;

                        KiesSubFrame.Close();
                        break;

                    default:
                        SignInFail();
                        break;
                }
            }
            catch (Exception exp)
            {
                AStoreLogger.Error(@"[QuavilorSignIn] Exception is occured while parse response of signUpSfc.as!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);

                EnableAllButtons();

                ((AStoreCore)_manager).MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
            }

            // Hides the loading animation after success, failure and exception alike.
            ui_LoadingAni.Visibility = Visibility.Collapsed;
        }

        private void DoSignIn()
        {
            // The trimmed values are written back into the boxes. An empty ID or password fails
            // locally without sending a request.
            string id = ui_txtID.Text = ui_txtID.Text.Trim();
            string pwd = ui_txtPwd.Password = ui_txtPwd.Password.Trim();

            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pwd))
            {
                SignInFail();
                return;
            }

            ui_LoadingAni.Visibility = Visibility.Visible;

            string url = @"http://" + _manager.GetCurrentStoreAddress + string.Format(@"/member/signUpSfc.as?sfcId={0}&password={1}", Uri.EscapeDataString(id), Uri.EscapeDataString(pwd));

            XmlDataProvider provider = new XmlDataProvider();
            provider.DataChanged += new EventHandler(provider_DataChanged);
            // Setting Source starts the load; the reply arrives later through
            // provider_DataChanged.
            provider.Source = new Uri(@url);
        }

        /// <summary>
        /// Re-enables the form, clears the password and selects the ID for retyping. Stop then
        /// Start restarts the three-second countdown even if an earlier error is still showing.
        /// </summary>
        private void SignInFail()
        {
            EnableAllButtons();

            ui_spnErrorMessage.Visibility = Visibility.Visible;
            ui_txtPwd.Password = string.Empty;
            ui_txtID.Focus();
            ui_txtID.SelectAll();

            _timer.Stop();
            _timer.Start();
        }

        private void EnableAllButtons()
        {
            ui_grdRoot.IsEnabled = true;
        }

        private void DisableAllButtons()
        {
            ui_grdRoot.IsEnabled = false;
        }
    }
}
