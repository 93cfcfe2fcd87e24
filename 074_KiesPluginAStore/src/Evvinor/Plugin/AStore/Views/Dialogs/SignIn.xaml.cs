/*
 * Drives a sign-in dialog. On load it can prefill or auto-submit credentials the manager
 * remembers, and it checks the email and password locally before sending a login request through
 * the manager's web engine. LogInCallback hands the XML reply to SignInIndicator, which branches
 * on resultCode to success, failure, another-channel signup, temporary-password change or
 * store-nation change. The manager is shared state throughout: it holds remembered credentials,
 * page navigation and popups. An optional pending job (purchase, wish list, recommend email)
 * travels with the dialog, is passed on after a successful sign-in, and is unwound by
 * RemovePreviousProcess when the user leaves or login ends otherwise.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using System.Security.Cryptography;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    /// <summary>
    /// SignIn.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignIn : UserControl
    {
        /// <summary>
        /// Remembered-credential level: AutoLogin keeps email and password, RememberEmail keeps
        /// only the email, None keeps neither.
        /// </summary>
        private enum LoginState
        {
            AutoLogin,
            RememberEmail,
            None,
        };

        /// <summary>
        /// Source GetLoginState reads from: the current checkboxes, or the values the manager has
        /// stored.
        /// </summary>
        private enum LoginStateOf
        {
            UserChecked,
            Registry,
        }

        private AStoreManager _manager = null;
        private DispatcherTimer _timer = null;
        /// <summary>
        /// Job to resume after sign-in. It stays null when the dialog was opened without one, or
        /// after RemovePreviousProcess has consumed it.
        /// </summary>
        private AStoreSignInNextJobArgs _nextJobArgs = null;

        public SignIn(AStoreManager manager)
        {
            InitializeComponent();
            _manager = manager;
            _timer = new DispatcherTimer();
            InitTimer();
        }

        /// <summary>
        /// Unlike the single-argument constructor, this one keeps nextJobArgs only when it is an
        /// AStoreSignInNextJobArgs; any other type leads to Close instead.
        /// </summary>
        public SignIn(AStoreManager manager, AStoreManagedArgs nextJobArgs)
        {
            InitializeComponent();
            AStoreSignInNextJobArgs args = nextJobArgs as AStoreSignInNextJobArgs;
            if (args != null)
            {
                _nextJobArgs = args;
            }
            else
            {
                Close();
            }
            _manager = manager;
            _timer = new DispatcherTimer();
            InitTimer();
        }

        /// <summary>
        /// Auto-submits only when the manager holds both an email and a password. The Registry
        /// lookup also prefills the fields and checkboxes as a side effect.
        /// </summary>
        private void SignIn_Loaded(object sender, RoutedEventArgs e)
        {
            if (GetLoginState(LoginStateOf.Registry) == LoginState.AutoLogin)
                SignInDo();
        }   

        /// <summary>
        /// Stops the timer, closes the layer popup and drops the manager and job references. A
        /// second call finds _manager null and does not close the popup again.
        /// </summary>
        private void Close()
        {
            DeinitTimer();

            if (_manager != null)
                _manager.CloseLayerPopup(LayerPopupType.Normal);
            _manager = null;
            _nextJobArgs = null;
        }

        /// <summary>
        /// Sets a 3-second interval for hiding the error message. Setting IsEnabled starts the
        /// timer, and the Stop right after leaves it idle until SignInFail starts it.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += _timer_Tick;
            
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        private void DeinitTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.IsEnabled = false;
                _timer.Tick -= _timer_Tick;
            }
        }

        /// <summary>
        /// Unwinds any pending job first, so a waiting purchase or wish-list caller is not left
        /// hanging when the user switches to sign-up.
        /// </summary>
        private void SignUpClick(object sender, RoutedEventArgs e)
        {
            RemovePreviousProcess();
            if (_manager.CurrentPageName != PageName.SignUp)
            {
                _manager.Navigate(PageName.SignUp);
            }
            Close();
        }

        private void BtnFindAccount_Click(object sender, RoutedEventArgs e)
        {
            RemovePreviousProcess();

            if (_manager.CurrentPageName != PageName.FindAccount)
            {
                _manager.Navigate(PageName.FindAccount);
            }
            Close();
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            SignInDo();
        }

        /// <summary>
        /// Auto-login depends on a remembered email, so clearing Remember Email also clears Auto
        /// Login. ChbAutoLogin_Checked enforces the same rule from the other side.
        /// </summary>
        private void ChbRememberEmail_Unchecked(object sender, RoutedEventArgs e)
        {
            ui_chbAutoLogin.IsChecked = false;
        }

        private void ChbAutoLogin_Checked(object sender, RoutedEventArgs e)
        {
            ui_chbRememberEmail.IsChecked = true;
        }

        private void PwbPassword_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
                SignInDo();
        }

        /// <summary>
        /// Normalises the ID to lower case without surrounding spaces as soon as the user leaves
        /// the box. SignInDo only lowercases it again.
        /// </summary>
        private void OnID_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxID.Text = ui_tbxID.Text.ToLower().Trim();
        }

        /// <summary>
        /// Disabling the whole control blocks a second submit while a request is in flight.
        /// SignInIndicator or SignInFail re-enables it.
        /// </summary>
        private void DisableAllFields()
        {
            this.IsEnabled = false;
        }

        private void EnableAllFields()
        {
            this.IsEnabled = true;
        }

        /// <summary>
        /// Validates locally before any network call. Invalid input goes straight to SignInFail,
        /// and no request is sent.
        /// </summary>
        private void SignInDo()
        {
            DisableAllFields();

            ui_tbxID.Text = ui_tbxID.Text.ToLower();
            string userID = string.Empty;
            string password = string.Empty;
            userID = ui_tbxID.Text;
            password = ui_pwbPassword.Password;

            if (!AStoreFieldValidUtil.CheckEmailValidation(userID) || !AStoreFieldValidUtil.CheckPasswordValidation(password))
            {
                SignInFail();
                return;
            }

            // Both values are escaped with Uri.EscapeDataString so characters such as '&' or '='
            // in a password cannot split the query. For example, "a&b" is sent as "a%26b".
            _manager.WebDataEngine.Request(AStoreServiceRequest.login,
                LogInCallback,
                string.Format("?Id={0}&password={1}", Uri.EscapeDataString(userID), Uri.EscapeDataString(password)));

            // The spinner is shown after the request is queued. SignInIndicator collapses it once
            // the reply has been handled.
            ui_LoadingAni.Visibility = Visibility.Visible;
        }

        private void LogInCallback(int requestID, XDocument xDoc)
        {
            SignInIndicator(xDoc);
        }

        //If Email or Password is not enable
        //else load profile and pass next scene
        private void SignInIndicator(XDocument xDoc)
        {
            // Codes "0" and "1" keep the pending job: success passes it on and failure lets the
            // user retry. Every other code, including unknown ones, unwinds it first.
            string resultCode = string.Empty;
            try
            {
                resultCode = xDoc.Root.GetElementValue("resultCode");

                if (resultCode != "0" && resultCode != "1")
                    RemovePreviousProcess();

                switch (resultCode)
                {
                    case "0": //SUCCESS
                        SignInSuccess(xDoc);
                        break;
                    case "1": //W_INVALID_USER
                        SignInFail();
                        break;
                    // Codes 17, 18 and 22 are all handled by SignInOtherChannel, which re-reads
                    // resultCode to choose the channel.
                    case "17":
                    case "18":
                    case "22":
                        SignInOtherChannel(xDoc);
                        break;
                    case "19":
                        SignInTempPassword(xDoc);
                        break;
                    case "20":
                        SignInOtherStoreID(xDoc);
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[SignIn] An unhandled resultCode for logIn.as - resultCode : {0}", resultCode));
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while parse response of logIn.as!", ex);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // Runs after every branch, including the exception path, so the spinner is hidden and
            // the form re-enabled even after a branch has already called Close.
            ui_LoadingAni.Visibility = Visibility.Collapsed;
            EnableAllFields();
        }

        /// <summary>
        /// Stores credentials according to the checkboxes the user ticked before parsing the
        /// profile, so they are saved even if a later step fails.
        /// </summary>
        private void SignInSuccess(XDocument xDoc)
        {
            SaveLoginStage(LoginStateOf.UserChecked);
            ui_spnErrorMesssage.Visibility = Visibility.Collapsed;

            bool isRealNameVerified = false;
            int age = 0;

            try
            {
                // Missing elements fall back to "False" and "0". Text that does not parse is
                // caught below, and both values are reset to those defaults.
                isRealNameVerified = bool.Parse(xDoc.Root.GetElementValue("nameAuthYn", bool.FalseString));
                age = int.Parse(xDoc.Root.GetElementValue("realAge", "0"));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignIn]Parsing Error", e);
                isRealNameVerified = false;
                age = 0;
            }

            string userID = xDoc.Root.GetElementValue("userId");
            UserLoginRequestArgs args = new UserLoginRequestArgs(ui_tbxID.Text, userID,
                                                                 ui_pwbPassword.Password, isRealNameVerified, age);

            // Attaches the pending job so the manager's SignIn job can carry it out after login.
            if (_nextJobArgs != null)
            {
                args.NextJobArgs = _nextJobArgs;
            }

            _manager.DoManagerJob(AStoreManagerJob.SignIn, null, args);

            // A RecommendEmail follow-up keeps the dialog open. Every other outcome closes it.
            if (args.NextJobArgs != null && args.NextJobArgs.NextJobType == AStoreSignInNextJobType.RecommendEmail)
                return;

            Close();
        }

        /// <summary>
        /// Restarting the timer gives each failure its own 3-second display. A second failure after
        /// 2 seconds keeps the message up 3 seconds from that moment, not 1.
        /// </summary>
        private void SignInFail()
        {
            _timer.Stop();
            EnableAllFields();
            ui_spnErrorMesssage.Visibility = Visibility.Visible;
            ui_pwbPassword.Password = string.Empty;
            ui_tbxID.Focus();
            _timer.Start(); 
        }

        private void SignInOtherChannel(XDocument xDoc)
        {
            string resultCode = string.Empty;
            string returnURI = string.Empty;
            string email = string.Empty;
            string firstName = string.Empty;
            string lastName = string.Empty;
            string birthDay = string.Empty;
            string userID = string.Empty;

            AStoreOtherChannelArgs requestMemberInformationArgs = null;

            try
            {
                returnURI = xDoc.Root.GetElementValue("returnUri");
                if (!string.IsNullOrEmpty(returnURI))
                {
                    resultCode = xDoc.Root.GetElementValue("resultCode");
                    email = xDoc.Root.GetElementValue("emailId");
                    firstName = xDoc.Root.GetElementValue("firstName");
                    lastName = xDoc.Root.GetElementValue("lastName");
                    birthDay = xDoc.Root.GetElementValue("birthDate");
                    userID = xDoc.Root.GetElementValue("userId");
                    // Remembers the returned email only when Remember Email is ticked. Otherwise
                    // it clears any stored email.
                    if (ui_chbRememberEmail.IsChecked == true)
                        _manager.UserEmail = email;
                    else
                        _manager.UserEmail = string.Empty;

                    switch (resultCode)
                    { 
                        // The three codes differ only in the channel value passed to the
                        // additional-signup page. The typed password is carried along.
                        case "17": //PaymentSellerOSPUrl
                            requestMemberInformationArgs = new AStoreOtherChannelArgs(returnURI, AStoreOtherChannel.OSP, email, userID, ui_pwbPassword.Password, firstName, lastName, birthDay);
                            break;
                        case "18": //PaymentSellerODCUrl
                            requestMemberInformationArgs = new AStoreOtherChannelArgs(returnURI, AStoreOtherChannel.ODC, email, userID, ui_pwbPassword.Password, firstName, lastName, birthDay);
                            break;
                        case "22": //PaymentSellerUrl
                            requestMemberInformationArgs = new AStoreOtherChannelArgs(returnURI, AStoreOtherChannel.Seller, email, userID, ui_pwbPassword.Password, firstName, lastName, birthDay);
                            break;
                    }

                    _manager.Navigate(PageName.SignUpAdditional, requestMemberInformationArgs);
                    Close();
                }
                else
                {
                    AStoreLogger.Error(string.Format("[SignIn] memberProfileUrl of response of logIn.as is empty!"));
                    _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while sign in other channel!", ex);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }

            EnableAllFields();
        }

        //temporary password is used on case where reset account password.
        private void SignInTempPassword(XDocument xDoc)
        {
            SaveLoginStage(LoginStateOf.UserChecked);
            ui_spnErrorMesssage.Visibility = Visibility.Collapsed;

            string userId = xDoc.Root.GetElementValue("userId");
 
            _manager.Navigate(PageName.ChangeTemporaryPassword, new AStoreChangePasswordArgs(ui_tbxID.Text.Trim(), userId, ui_pwbPassword.Password.Trim()));
            Close();
        }

        /// <summary>
        /// Code 20: the account belongs to another store. The first two characters of returnUri are
        /// converted to a GALSAREN code and then to a country name for the prompt.
        /// </summary>
        private void SignInOtherStoreID(XDocument xDoc)
        {
            string originalStoreAddr = string.Empty;
            string currentGALSAREN = string.Empty;

            try
            {
                originalStoreAddr = xDoc.Root.GetElementValue("returnUri");
                // A returnUri shorter than two characters makes Substring throw. The catch below
                // then shows a network error and closes the dialog.
                currentGALSAREN = GalsarenConverter.GALSARENToCountryName(GalsarenConverter.AStoreNationCodeToGALSAREN(originalStoreAddr.Substring(0,2)));

                if (ui_chbRememberEmail.IsChecked == true)
                    _manager.UserEmail = xDoc.Root.GetElementValue("emailId");
                else
                    _manager.UserEmail = string.Empty;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while sign in with other store ID!", ex);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                Close();
                return;
            }

            if (!string.IsNullOrEmpty(originalStoreAddr))
            {
                AStoreCurrentAndNextNationArgs args = new AStoreCurrentAndNextNationArgs(currentGALSAREN, currentGALSAREN);
                // OK switches the store to the account's nation and closes the dialog. Any other
                // answer leaves it open, and EnableAllFields below lets the user carry on.
                _manager.OpenMessageLayerPopup(AStoreMessageBoxEx.NationChange, args,
                    (result) =>
                    {
                        if (result == MessageBoxResult.OK)
                        {
                            AStoreStoreNationInfoArgs storeInfo = new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(originalStoreAddr.Substring(0,2)));
                            _manager.DoManagerJob(AStoreManagerJob.StoreChange, null, storeInfo);

                            Close();
                        }
                    }
                );

            }
            else
            {
                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] returnUri is empty string!"));
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);

                Close();
                return;
            }

            EnableAllFields();
        }

        //Identify LogIn State
        private LoginState GetLoginState(LoginStateOf loginStateOf)
        {
            LoginState loginState = LoginState.None;
            string encPW = string.Empty;
            string encEmail = string.Empty;

            switch (loginStateOf)
            {
                case LoginStateOf.Registry:
                    encEmail = _manager.UserEmail;
                    if (!string.IsNullOrEmpty(encEmail))
                    {
                        ui_tbxID.Text = encEmail;
                        ui_pwbPassword.Focus();
                        ui_chbRememberEmail.IsChecked = true;
                        loginState = LoginState.RememberEmail;
                    }
                    else
                    {
                        // With no stored email, this exits without looking for a password, so a
                        // stored password alone never triggers auto-login.
                        ui_tbxID.Focus();
                        ui_chbRememberEmail.IsChecked = false;
                        loginState = LoginState.None;
                        break;
                    }

                    // Dispatcher.Invoke runs the delegate synchronously, so any upgrade of
                    // loginState to AutoLogin is complete before the method returns.
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            encPW = _manager.UserPassword;

                            if (!string.IsNullOrEmpty(encPW) && loginState == LoginState.RememberEmail)
                            {
                                ui_pwbPassword.Password = encPW;
                                ui_chbAutoLogin.IsChecked = true;
                                loginState = LoginState.AutoLogin;
                            }
                        })
                    );
                    break;
                case LoginStateOf.UserChecked:
                    if (ui_chbAutoLogin.IsChecked == true)
                        loginState = LoginState.AutoLogin;
                    else if (ui_chbRememberEmail.IsChecked == true)
                        loginState = LoginState.RememberEmail;
                    break;
                default:
                    loginState = LoginState.None;
                    break;
            }

            return loginState;
        }

        //Save LogIn state
        private void SaveLoginStage(LoginStateOf loginStateOf)
        {
            switch (GetLoginState(loginStateOf))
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

        /// <summary>
        /// Fires once per failure: it hides the error and stops until SignInFail starts it again.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            _timer.Stop();
        }

        /// <summary>
        /// Settles the pending job before it is dropped. A purchase has its download-status entry
        /// removed, and a wish-list caller gets a default response through its callback.
        /// _nextJobArgs is then cleared, so a second call returns at the null check.
        /// </summary>
        private void RemovePreviousProcess()
        {
            if (_nextJobArgs == null)
                return;

            switch(GetNextJobType())
            {
                case AStoreSignInNextJobType.Purchase:
                    if(_manager != null)
                    {
                        _manager.RemoveDownloadStatusItemFromSignIn(_nextJobArgs.PurchaseArgs.PurchaseProduct.ProductID);
                    }
                    break;
                case AStoreSignInNextJobType.AddWishList:
                    XDocument emptyXml = AStoreXmlUtil.CreateDefaultResponse("2A", string.Empty);
                    GetAddWishListCallback().Invoke(0, emptyXml);
                    break;
            }

            _nextJobArgs = null;
        }

        /// <summary>
        /// Any exception while reading the job, such as a null _nextJobArgs, yields None rather
        /// than propagating.
        /// </summary>
        public AStoreSignInNextJobType GetNextJobType()
        {
            try
            {
                return _nextJobArgs.NextJobType;
            }
            catch
            {
                // Nothing to do
            }
            return AStoreSignInNextJobType.None;
        }

        /// <summary>
        /// Returns an empty string when any link in the job, purchase or product chain cannot be
        /// read.
        /// </summary>
        public string GetPurchaseItemProductId()
        {
            try
            {
                return _nextJobArgs.PurchaseArgs.PurchaseProduct.ProductID;
            }
            catch
            {
                // Nothing to do
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns null when no wish-list job is attached.
        /// </summary>
        public Action<int, XDocument> GetAddWishListCallback()
        {
            try
            {
                return _nextJobArgs.AddWishListArgs.Callback;
            }
            catch
            {
                //Nothing to do
            }
            return null;
        }
    }
}
