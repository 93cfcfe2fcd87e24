/*
 * Drives a sign-in dialog. It checks the typed email and password, sends a login request through
 * the manager's web data engine, and routes the response's resultCode to a success, failure,
 * other-channel, temporary-password or other-store handler. The host sets KiesSubFrame after
 * construction. The outcomes that leave the dialog close that frame, and its Closed handler stops
 * the timer and drops the manager and pending job. On load, the email and password stored in the
 * manager decide whether the form is prefilled and sign-in starts on its own, and successful
 * logins rewrite them from the check boxes. A DispatcherTimer hides the error message three
 * seconds after a failed attempt.
 */
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class SignIn : UserControl
    {
        /// <summary>
        /// Supplies popups, message boxes, the web request engine and the stored email and
        /// password; set to null when the subframe closes.
        /// </summary>
        private AStoreManager _manager;
        /// <summary>
        /// Hides the error message after a failure; each constructor creates one and leaves it
        /// stopped.
        /// </summary>
        private DispatcherTimer _timer = null;
        /// <summary>
        /// Job handed on to the manager after a successful login; it is stored only when the
        /// constructor receives an AStoreSignInNextJobArgs.
        /// </summary>
        private AStoreSignInNextJobArgs _nextJobArgs = null;

        private UI.Controls.SubFrame _kiesSubFrame = null;
        public UI.Controls.SubFrame KiesSubFrame
        {
            get { return _kiesSubFrame; }
            // Subscribes to Closed on the new frame, so this must be assigned before any path that
            // reads KiesSubFrame.IsEnabled or calls Close, such as SignInDo.
            set
            {
                _kiesSubFrame = value;
                _kiesSubFrame.Closed += KiesSubFrame_Closed;
            }
        }

        public SignIn(AStoreManager manager)
        {
            InitializeComponent();

            _manager = manager;
            _timer = new DispatcherTimer();
            InitTimer();
        }

        public SignIn(AStoreManager manager, AStoreManagedArgs nextJobArgs)
        {
            InitializeComponent();

            _manager = manager;
            _timer = new DispatcherTimer();
            InitTimer();

            // Other argument types are not kept, and then no next job follows a successful login.
            var args = nextJobArgs as AStoreSignInNextJobArgs;
            if (args != null)
            {
                _nextJobArgs = args;
            }
            else if (KiesSubFrame != null)
            {
                KiesSubFrame.Close();
            }
            
        }

		/// <summary>
		/// What is kept for the next launch: AutoLogin keeps email and password, RememberEmail
		/// keeps only the email, None keeps neither.
		/// </summary>
		private enum LoginState
		{
            AutoLogin,
            RememberEmail,
            None
		}

		/// <summary>
		/// Where GetLoginState reads from: UserChecked reads the two check boxes, Registry reads
		/// the manager's stored email and password and prefills the form.
		/// </summary>
		private enum LoginStateOf
		{
			UserChecked,
            Registry,
		}

		private void SignIn_Loaded(object sender, RoutedEventArgs e)
        {
			// GetLoginState also fills the fields and check boxes as a side effect, so this call
			// prepares the form even when no automatic sign-in follows.
			if (GetLoginState(LoginStateOf.Registry) == LoginState.AutoLogin)
			{
                SignInDo();
			}
        }

        void KiesSubFrame_Closed(object obj, UI.Controls.SubFrameCloseEventArgs args)
        {
            // Unsubscribes before clearing the field, because KiesSubFrame returns that same
            // field.
            DeinitTimer();

            _manager = null;
            _nextJobArgs = null;

            KiesSubFrame.Closed -= KiesSubFrame_Closed;
            _kiesSubFrame = null;
        }

        private void InitTimer()
        {
            _timer.Tick += _timer_Tick;
            // Enabling and then stopping leaves the timer idle with a three-second interval until
            // SignInFail starts it.
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        private void DeinitTimer()
        {
            _timer.Stop();
            _timer.IsEnabled = false;
            _timer.Tick -= _timer_Tick;
        }

        private void SignUpClick(object sender, RoutedEventArgs e)
        {
            // BeginInvoke only queues the popup, so it opens after the Close call below has
            // returned.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                _manager.Popup(PopupName.SignUp);
            }));
                        
            KiesSubFrame.Close();
        }

        private void BtnFindAccount_Click(object sender, RoutedEventArgs e)
        {
            _manager.Popup(PopupName.FindInfo, this);
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            SignInDo();
        }

		private void ChbRememberEmail_Unchecked(object sender, RoutedEventArgs e)
		{
            // Turning off remember-email also turns off auto-login, so auto-login is not left on
            // by itself.
            ui_chbAutoLogin.IsChecked = false;
        }
        
		private void ChbAutoLogin_Checked(object sender, RoutedEventArgs e)
		{
            // Auto-login needs the email too, so checking it also checks remember-email.
            ui_chbRememberEmail.IsChecked = true;
        }

        private void PwbPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SignInDo();
            }
        }

		private void OnID_LostFocus(object sender, RoutedEventArgs e)
		{
            // Normalizes the ID to lowercase with surrounding spaces removed whenever the box
            // loses focus.
            ui_tbxID.Text = ui_tbxID.Text.ToLower().Trim();
        }

		private void DisableAllFields()
		{
			// Disabling the whole hosting frame blocks input while a request is pending; each
			// result path later re-enables it or closes the frame.
			KiesSubFrame.IsEnabled = false;
		}

		private void EnableAllFields()
		{
			KiesSubFrame.IsEnabled = true;
		}

		private void SignInDo()
		{
			DisableAllFields();

			// Lowercased again because the button or Enter can submit while the ID box still has
			// focus; this path does not trim.
			ui_tbxID.Text = ui_tbxID.Text.ToLower();

			string id = ui_tbxID.Text;
			string pw = ui_pwbPassword.Password;

            // A malformed email or password fails locally without a request and shows the same
            // error as a rejected login.
            if (AStoreFieldValidUtil.CheckEmailValidation(id) == false
                || AStoreFieldValidUtil.CheckPasswordValidation(pw) == false)
            {
                SignInFail();
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _manager.WebDataEngine.Request(AStoreServiceRequest.login, LogInCallback, string.Format("?Id={0}&password={1}", Uri.EscapeDataString(id), Uri.EscapeDataString(pw)));
            }));

            // SignInIndicator hides this again once a response has been handled.
            ui_LoadingAni.Visibility = Visibility.Visible;
		}

        void LogInCallback(int requestID, XDocument xDoc)
        {
            SignInIndicator(xDoc);
        }

        private void SignInIndicator(XDocument xDoc)
        {
            int errorCode = 0;

            try
            {
                // Codes map to handlers: 0 success, 1 failed attempt, 17, 18 and 22 other channel,
                // 19 temporary password, 20 other store; any other code logs an error and
                // re-enables the form.
                errorCode = int.Parse(xDoc.Root.Element("resultCode").Value);
                switch (errorCode)
                {
                    case 0:
                        SignInSuccess(xDoc);
                        break;
                    case 1:
                        SignInFail();
                        break;
                    case 17:
                    case 18:
                    case 22:
                        SignInOtherChannel(xDoc);
                        break;
                    case 19:
                        SignInTempPassword();
                        break;
                    case 20:
                        SignInOtherStoreID(xDoc);
                        break;
                    default:
                        AStoreLogger.Error("[SignIn] Result code of response of login.as is unknown! Received result code is " + errorCode.ToString() + "!");
                        _manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        EnableAllFields();
                        break;
                }
            }
            catch (Exception exception)
            {
                // Reached when resultCode is missing or not numeric, or when a handler throws,
                // e.g. a missing profile element for code 17, and reported as a network error.
                AStoreLogger.Error("[SignIn] Exception is occured while parse response of login.as!");
                AStoreLogger.Error(exception.StackTrace + "\r\n" + exception.Message);
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                EnableAllFields();
            }

            ui_LoadingAni.Visibility = Visibility.Collapsed;
        }

        private void SignInSuccess(XDocument xDoc)
        {
            // Stores the email and password according to the current check boxes before the dialog
            // closes.
            SaveLoginStage(LoginStateOf.UserChecked);

            ui_spnErrorMesssage.Visibility = Visibility.Hidden;

            // The job runs on this thread's dispatcher after Close returns, so the closure reads
            // the boxes and _nextJobArgs at that later time.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                UserLoginRequestArgs args = new UserLoginRequestArgs(ui_tbxID.Text, ui_pwbPassword.Password);
                if (_nextJobArgs != null)
                {
                    args.NextJobArgs = _nextJobArgs;
                }

                _manager.DoManagerJob(AStoreManagerJob.SignIn, null, args);
            }));

            KiesSubFrame.Close();
        }

        private void SignInFail()
        {
            // Restarting the timer on each failure gives the message a full three seconds from the
            // latest attempt.
            _timer.Stop();
            EnableAllFields();

            ui_spnErrorMesssage.Visibility = Visibility.Visible;
            ui_pwbPassword.Password = string.Empty;
            ui_tbxID.Focus();

            _timer.Start();
        }
		
        private void SignInOtherChannel(XDocument xDoc)
		{
            // Without a returnUri nothing is opened and the form is only re-enabled.
            string returnUri = (string)xDoc.Root.Element("returnUri") ?? string.Empty;
            if (!string.IsNullOrEmpty(returnUri))
            {
                // SignInIndicator calls this only for 17, 18 or 22, so one case below always sets
                // channelArg.
                var resultCode = (string)xDoc.Root.Element("resultCode") ?? "9999";
                string email = string.Empty;
                string firstName = string.Empty;
                string lastName = string.Empty;
                string birthDate = string.Empty;
                string osp_Id = string.Empty;

                AStoreOtherChannelArgs channelArg = null;

                switch (resultCode)
                {
                    case "17":
                        email = xDoc.Root.Element("emailId").Value;
                        firstName = xDoc.Root.Element("firstName").Value;
                        lastName = xDoc.Root.Element("lastName").Value;
                        birthDate = xDoc.Root.Element("birthDate").Value;
                        osp_Id = xDoc.Root.Element("userId").Value;

                        // Code 17 passes the profile fields from the response together with the
                        // typed password; code 22 does the same with the Seller channel, and code
                        // 18 passes only the URI.
                        channelArg = new AStoreOtherChannelArgs(returnUri, AStoreOtherChannel.OSP, email, osp_Id, ui_pwbPassword.Password, firstName, lastName, birthDate);
                        break;
                    case "18":
                        channelArg = new AStoreOtherChannelArgs(returnUri, AStoreOtherChannel.ODC);
                        break;
                    case "22":
                        email = xDoc.Root.Element("emailId").Value;
                        firstName = xDoc.Root.Element("firstName").Value;
                        lastName = xDoc.Root.Element("lastName").Value;
                        birthDate = xDoc.Root.Element("birthDate").Value;
                        osp_Id = xDoc.Root.Element("userId").Value;

                        channelArg = new AStoreOtherChannelArgs(returnUri, AStoreOtherChannel.Seller, email, osp_Id, ui_pwbPassword.Password, firstName, lastName, birthDate);
                        break;
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _manager.Popup(PopupName.SignInOtherChannelMember, channelArg);
                }));

                KiesSubFrame.Close();
            }

            EnableAllFields();
        }
	
		private void SignInTempPassword()
		{
			// Saves credentials as a successful login does, then hands the typed ID and password
			// to the change-password popup.
			SaveLoginStage(LoginStateOf.UserChecked);

            ui_spnErrorMesssage.Visibility = Visibility.Hidden;

            _manager.Popup(PopupName.ChangePassword, new AStoreChangePasswordArgs(ui_tbxID.Text, ui_pwbPassword.Password));

            KiesSubFrame.Close();
		}
	
		private void SignInOtherStoreID(XDocument xDoc)
		{
			string storeUri = string.Empty;
			string nationName = string.Empty;

			try
			{
                storeUri = xDoc.Root.Element("returnUri").Value;
                // The first two characters of returnUri are treated as a nation code; a URI
                // shorter than two characters throws here and ends in the network-error path.
                nationName = GalsarenConverter.GALSARENToCountryName(GalsarenConverter.AStoreNationCodeToGALSAREN(storeUri.Substring(0, 2)));
                
                if (ui_chbRememberEmail.IsChecked == true)
				{
                    _manager.UserEmail = xDoc.Root.Element("emailId").Value;
				}
				else
				{
                    _manager.UserEmail = string.Empty;
				}
			}
			catch (Exception exception)
			{
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while sign in with other store ID!");
                AStoreLogger.Error(exception.StackTrace + "\r\n" + exception.Message);
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
				KiesSubFrame.Close();
                return;
			}

            if (string.IsNullOrEmpty(storeUri) == false)
			{
                AStoreCurrentAndNextNationArgs args = new AStoreCurrentAndNextNationArgs(nationName, nationName);
                // The store is reinitialized for that nation and the dialog closed only when the
                // user confirms; any other answer falls through to re-enabling the form.
                if (_manager.MessageBoxPopup(AStoreMessageBoxEx.ConflictAcount, args) == MessageBoxResult.OK)
                {
                    AStoreStoreNationInfoArgs infoArgs = new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(storeUri.Substring(0, 2)));
                    _manager.DoManagerJob(AStoreManagerJob.StoreInit, null, infoArgs);

                    KiesSubFrame.Close();
                }
            }
			else
			{
                AStoreLogger.Error("[AStoreDeviceEngine] returnUri is empty string!");
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                KiesSubFrame.Close();
                return;
			}

            EnableAllFields();
        }

		private LoginState GetLoginState(LoginStateOf loginStateOf)
		{
			// Registry with no stored email returns None at once; a stored email gives
			// RememberEmail, and a stored password on top gives AutoLogin. UserChecked prefers the
			// auto-login box over remember-email, and neither gives None.
			LoginState result = LoginState.None;

			string encPW = string.Empty;
			string loggedEmail = string.Empty;

			switch (loginStateOf)
			{
				case LoginStateOf.Registry:
                    loggedEmail = _manager.UserEmail;

					if (string.IsNullOrEmpty(loggedEmail) == false)
					{
                        ui_tbxID.Text = loggedEmail;
                        ui_pwbPassword.Focus();

                        ui_chbRememberEmail.IsChecked = true;
						result = LoginState.RememberEmail;
					}
					else
					{
                        ui_tbxID.Focus();
                        ui_chbRememberEmail.IsChecked = false;
						result = LoginState.None;
						break;
					}

					// Dispatcher.Invoke runs the delegate synchronously, so result is final before
					// returning; result is always RememberEmail here, because the no-email case
					// broke out above.
					this.Dispatcher.Invoke(new Action(() =>
					{
                        encPW = _manager.UserPassword;

						if (string.IsNullOrEmpty(encPW) == false && result == LoginState.RememberEmail)
						{
                            ui_pwbPassword.Password = encPW;
                            ui_chbAutoLogin.IsChecked = true;

							result = LoginState.AutoLogin;
						}
					}));

					break;
				case LoginStateOf.UserChecked:
                    if (ui_chbAutoLogin.IsChecked == true)
					{
						result = LoginState.AutoLogin;
					}
					else if(ui_chbRememberEmail.IsChecked == true)
					{
						result = LoginState.RememberEmail;
					}
					break;
				default:
					result = LoginState.None;
					break;
			}

			return result;
        }

        private void SaveLoginStage(LoginStateOf loginStateOf)
        {
            // Example: remember-email checked and auto-login unchecked saves the typed ID with an
            // empty password; neither checked clears both values.
            LoginState result = GetLoginState(loginStateOf);

            switch (result)
            {
                case LoginState.AutoLogin:
                    _manager.UserEmail = ui_tbxID.Text;
                    _manager.UserPassword = ui_pwbPassword.Password;
                    break;
                case LoginState.RememberEmail:
                    _manager.UserEmail = ui_tbxID.Text;
                    _manager.UserPassword = string.Empty;
                    break;
                default:
                    _manager.UserEmail = string.Empty;
                    _manager.UserPassword = string.Empty;
                    break;
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Fires once per failure, then stops itself until the next failed attempt.
            ui_spnErrorMesssage.Visibility = Visibility.Hidden;
            _timer.Stop();
        }
    }
}
