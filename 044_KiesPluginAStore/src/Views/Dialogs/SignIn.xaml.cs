/*
 * Code-behind for a sign-in dialog: it collects an ID and password, sends a login request through
 * the manager's web data engine, and routes the server's resultCode to a handler for success,
 * wrong credentials, other-channel, temporary-password, other-store or e-mail-resend. A pending
 * next-job (purchase, wish list and others) can come in through the constructor. On success it is
 * handed to the manager with the login; if the user leaves or the login ends another way,
 * RemovePreviousProcess cancels it. The remember-email checkbox and the manager's cached e-mail
 * are read on load and written back after login. A three-second timer hides the error banner after
 * a failure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Commons;
    using Kies.Plugin.AStore.Controllers.Utils;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using Kies.Plugin.AStore.Properties;
    using Kies.Plugin.AStore.Views.Controls;
    using System.Xml.Linq;
    using System.Windows.Threading;
    public partial class SignIn : System.Windows.Controls.UserControl
    {
        #region Const Value & Private Value


        #region Private Enums

        /// <summary>
        /// Result of GetLoginState: RememberEmail means the e-mail should be cached; None means
        /// caches are cleared.
        /// </summary>
        private enum LoginState { RememberEmail = 0, None = 1 };

        /// <summary>
        /// Source GetLoginState reads from: UserChecked reads only the checkbox, while Registry
        /// reads the manager's cached e-mail and also fills in the form.
        /// </summary>
        private enum LoginStateOf { UserChecked = 0, Registry = 1 };

        #endregion
        /// <summary>
        /// Set to null by Close, so paths that check it for null do nothing once the dialog has
        /// closed.
        /// </summary>
        private AStoreManager _manager = null;
        /// <summary>
        /// Hides the error banner three seconds after a failed sign-in; it is created stopped and
        /// only SignInFail starts it.
        /// </summary>
        private DispatcherTimer _timer = null;


        /// <summary>
        /// Job to resume after signing in. It is null when none was given, and
        /// RemovePreviousProcess or SignInSuccess also set it to null once the job is cancelled or
        /// dropped.
        /// </summary>
        private AStoreSignInNextJobArgs _nextJobArgs = null;

        #endregion

        #region Constructor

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

            // Only sign-in next-job args are kept. For any other type or null, Close runs while
            // _manager and _timer are still null, so it only clears fields, and the assignments
            // below still run.
            var _nextJobArgs = nextJobArgs as AStoreSignInNextJobArgs;
            if (_nextJobArgs != null)
            {
                this._nextJobArgs = _nextJobArgs;
            }
            else
            {
                Close();
            }

            this._manager = manager;
            this._timer = new DispatcherTimer();
            InitTimer();
        }

        #endregion

        #region Control Event Function

        private void SignIn_Loaded(object sender, RoutedEventArgs e)
        {
            // With the Registry source this also fills the ID box, moves focus and sets the
            // checkbox from the cached e-mail.
            LoginState loginState = GetLoginState(LoginStateOf.Registry);
            // No cached e-mail or password and a first sign-in: the checkbox defaults to checked.
            // ChbRememberEmail_Unchecked and SignInDo clear the first-sign-in flag, so the default
            // applies only until then.
            if (loginState == LoginState.None
                    && _manager != null
                    && Settings.Default.IsFirstSignIn
                    && String.IsNullOrEmpty(_manager.CachedUserEmail)
                    && String.IsNullOrEmpty(_manager.CachedUserPassword))
            {
                ui_chbRememberEmail.IsChecked = true;
            }
        }

        /// <summary>
        /// Tears down the dialog. It stops the timer, closes the normal layer popup through the
        /// manager, then drops the manager and next-job references, so it should be the last step
        /// of any handler.
        /// </summary>
        private void Close()
        {
            DeinitTimer();

            if (_manager != null)
            {
                _manager.CloseLayerPopup(LayerPopupType.Normal);
            }

            _manager = null;
            _nextJobArgs = null;
        }

        #endregion
        private void InitTimer()
        {

            // Close's DeinitTimer removes this handler with a new delegate for the same method;
            // delegates compare by target and method, so the removal matches.
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            // The timer ends up stopped here; SignInFail starts it and _timer_Tick stops it after
            // one tick.
            _timer.IsEnabled = true;
            _timer.Stop();
             

        }
		
		private void DeinitTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.IsEnabled = false;
                _timer.Tick -= new EventHandler(_timer_Tick);
            }
        }

        /// <summary>
        /// Cancels any pending next-job first, because the user is leaving the sign-in flow.
        /// </summary>
        private void SignUpClick(object sender, RoutedEventArgs e)
        {
            RemovePreviousProcess();

            if (_manager != null)
            {
                // For this GALSAREN, sign-up opens a web page and the dialog stays open. Otherwise it
                // navigates to the sign-up page, unless already there, and closes.
                if (_manager.CurrentGALSAREN == "450")
                {
                    AStoreUtil.LaunchWebUrl("https://account.example/membership/service/getServieInfoList.do");
                }
                else
                {
                   if (_manager.CurrentPageName != PageName.SignUp)
                	{
            		   _manager.Navigate(PageName.SignUp);
                	}
                    Close();
                }
            }
        }

        /// <summary>
        /// Opens the same external account page as the sign-up branch above, without closing the
        /// dialog.
        /// </summary>
        private void OnPhoneNumberIdCheck_Click(object sender, RoutedEventArgs e)
        {
            AStoreUtil.LaunchWebUrl("https://account.example/membership/service/getServieInfoList.do");
        }

        /// <summary>
        /// Cancels any pending job, goes to the find-account page unless it is already showing, and
        /// always closes the dialog.
        /// </summary>
        private void BtnFindAccount_Click(object sender, RoutedEventArgs e)
        {
            RemovePreviousProcess();
            if (_manager != null)
            {
                if (_manager.CurrentPageName != PageName.FindAccount)
                {
                    _manager.Navigate(PageName.FindAccount);
                }
            }
            Close();
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            SignInDo();
        }

        /// <summary>
        /// Once the user unchecks the box, the first-sign-in default in SignIn_Loaded no longer
        /// applies.
        /// </summary>
        private void ChbRememberEmail_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Settings.Default.IsFirstSignIn)
            {
                Settings.Default.IsFirstSignIn = false;
            }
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
            this.ui_tbxID.Text = this.ui_tbxID.Text.ToLowerInvariant().Trim();
        }

        private void OnPasswordPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels before the PasswordBox handles the key, so marking it handled
            // stops spaces and IME-composed input from reaching the password.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Locks the whole control while a request is pending and hides any earlier error.
        /// CallbackSignIn, or SignInFail on the numeric-ID path, re-enables it.
        /// </summary>
        private void DisableAllFields()
        {
            this.IsEnabled = false;
            ui_spnErrorMesssage.Visibility = Visibility.Hidden;
            if (_manager.CurrentGALSAREN == "404" || _manager.CurrentGALSAREN == "460")
            {
                ui_grdPhonNumberIdMessage.Visibility = Visibility.Hidden;
            }
        }

        private void EnableAllFields()
        {
            this.IsEnabled = true;
        }

        /// <summary>
        /// Sends the login request. Fields stay disabled and the loading animation stays visible
        /// until CallbackSignIn runs, which hides the animation and re-enables the form.
        /// </summary>
        private void SignInDo()
        {
            DisableAllFields();

            // Lowercases but does not trim; trimming happens in OnID_LostFocus.
            this.ui_tbxID.Text = this.ui_tbxID.Text.ToLowerInvariant();
            string emaliLast = this.ui_tbxID.Text;
            string password = this.ui_pwbPassword.Password;

            // An all-numeric ID is rejected before any request is sent. SignInFail(1) re-enables
            // the fields and shows the typo guide.
            if (AStoreFieldValidUtil.CheckIsNumeric(emaliLast))
            {
                SignInFail(1); // isvalid is not email
                return;
            }

            // Controller.LogIn
            _manager.WebDataEngine.Request(AStoreServiceRequest.login,
                                        new Action<int, XDocument, object>(CallbackSignIn),
                                        string.Format("?{0}={1}&{2}={3}&{4}={5}",
                                                      "Id", Uri.EscapeDataString(emaliLast ?? String.Empty),
                                                      "password", Uri.EscapeDataString(password ?? String.Empty),
                                                      "galsaren", Uri.EscapeDataString(_manager.CurrentGALSAREN ?? String.Empty)));

            this.ui_LoadingAni.Visibility = Visibility.Visible;

            if (Settings.Default.IsFirstSignIn)
            {
                Settings.Default.IsFirstSignIn = false;
            }
        }

        /// <summary>
        /// Handles the login response. After the switch, or after an exception, the loading
        /// animation is always hidden and the fields re-enabled, even if a handler already called
        /// Close.
        /// </summary>
        private void CallbackSignIn(Int32 requestID, XDocument xDoc, Object obj)
        {
            string res = string.Empty;
            string emailID = string.Empty;

            try
            {
                // A null xDoc or missing root throws here and lands in the catch, which shows a
                // generic network-error popup.
                res = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                emailID = AStoreXmlUtil.GetElementValue(xDoc.Root, "emailId");

                if (res != "0" && res != "1")
                {
                    RemovePreviousProcess();    // remove downloadItem which under 'Connecting' status if it exist
                }

                // The cached password is cleared on every response, whatever the result code.
                _manager.CachedUserPassword = String.Empty;

                switch (res)
                {  
                    case "0":
                        SignInSuccess(xDoc);
                        break;
                    case "1":  //로그인 실패
                        SignInFail(0);
                        break;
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
                    case "23":
                        // The dialog stays open here; the resend popup gets the e-mail ID taken
                        // from the response.
                        _manager.OpenLayerPopup(LayerPopupName.EmailReSend, new AStoreSimpleArgs(emailID));
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[SignIn] An unhandled resultCode for logIn.as - resultCode : {0}", res));
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(res));
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while parse response of logIn.as!", e);
                if (_manager != null)
                {
                    _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                }
            }

            this.ui_LoadingAni.Visibility = Visibility.Hidden;
            EnableAllFields();
        }

        /// <summary>
        /// Login accepted: it caches the e-mail if the checkbox is checked, reads the
        /// authentication flags, and hands them to the manager's SignIn job.
        /// </summary>
        private void SignInSuccess(XDocument xDoc)
        {
            SaveLoginStage(LoginStateOf.UserChecked);
            ui_spnErrorMesssage.Visibility = Visibility.Hidden;

            bool nameAuthYn = false;
            int realage = 0;
            try
            {
                // Both values are parsed in one try, so if either fails both fall back. For
                // example, nameAuthYn "true" with realAge "abc" throws a FormatException and
                // leaves false and 0.
                nameAuthYn = Boolean.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "nameAuthYn", Boolean.FalseString));
                realage = Int32.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge", "0"));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignIn]Parsing Error", e);
                nameAuthYn = false;
                realage = 0;
            }

            string userId = AStoreXmlUtil.GetElementValue(xDoc.Root, "userId");

            if (AStoreUtil.IsSmartAvailable())
            {
                    // The recommendation-consent flag is read from the response only when
                    // IsSmartAvailable holds; otherwise it is forced to false.
                    StoreCommon.IsAgreeRecommend = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(xDoc.Root, "recommendYn"));
            }
            else
            {
                StoreCommon.IsAgreeRecommend = false;
            }

            // Uses the ID box text (lowercased in SignInDo) and the typed password, not the IDs
            // echoed in the response, except for userId.
            UserLoginRequestArgs userLoginArgs = new UserLoginRequestArgs(ui_tbxID.Text, userId, ui_pwbPassword.Password, nameAuthYn, realage);

            if (_nextJobArgs != null)
            {
                // check already the users had agreed recommend
                if (_nextJobArgs.NextJobType == AStoreSignInNextJobType.AppsForMe && StoreCommon.IsAgreeRecommend)
                {
                    _nextJobArgs = null;
                }
                else
                {
                    userLoginArgs.NextJobArgs = _nextJobArgs;
                }
            }

            _manager.DoManagerJob(AStoreManagerJob.SignIn, null, userLoginArgs);

            // For RecommendEmail or AppsForMe jobs the dialog stays open and Close is not called
            // here.
            if (userLoginArgs.NextJobArgs != null && userLoginArgs.NextJobArgs.NextJobType == AStoreSignInNextJobType.RecommendEmail)
            {
                return;  // do not close sign in page
            }

            if (userLoginArgs.NextJobArgs != null && userLoginArgs.NextJobArgs.NextJobType == AStoreSignInNextJobType.AppsForMe)
            {
                return;  // do not close sign in page
            }

            Close();
        }

        /// <summary>
        /// Shows the error banner. Flag 0 means the server rejected the credentials (resultCode
        /// "1"); flag 1 means the ID was all digits. Other values show the banner with its previous
        /// message.
        /// </summary>
        private void SignInFail(Int32 flag)
        {
            // Restarting the timer gives a fresh three-second countdown, so rapid repeated
            // failures each keep the banner for the full time.
            _timer.Stop();

            EnableAllFields();
            if (flag == 0) // Email, PW 확인
            {
                ui_spnErrorMesssage.Message = StringResource.CEmailPWInvalid;
            }
            else if (flag == 1) // 오타 확인 가이드 추가
            {
                ui_spnErrorMesssage.Message = StringResource.AQuavilorApps649;
                if (_manager.CurrentGALSAREN == "404" || _manager.CurrentGALSAREN == "460")
                {
                    ui_grdPhonNumberIdMessage.Visibility = Visibility.Visible;
                }
            }

            ui_spnErrorMesssage.Visibility = Visibility.Visible;
            // Clears the password and returns focus to the ID box for the next attempt.
            ui_pwbPassword.Password = String.Empty;
            ui_tbxID.Focus();

            _timer.Start();
        }

        /// <summary>
        /// Handles result codes 17, 18 and 22. With a returnUri, it collects the profile fields
        /// from the response and goes to the additional sign-up page, then closes; without one, it
        /// shows a network error and leaves the dialog open.
        /// </summary>
        private void SignInOtherChannel(XDocument xDoc)
        {
            string res = String.Empty;
            string returnUri = string.Empty;
            string emailID = String.Empty;
            string firstName = String.Empty;
            string lastName = String.Empty;
            string birthDate = String.Empty;
            string userId = String.Empty;

            AStoreOtherChannelArgs arg = null;

            try
            {
                returnUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "returnUri");
                if (!String.IsNullOrEmpty(returnUri))
                {
                    res = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                    emailID = AStoreXmlUtil.GetElementValue(xDoc.Root, "emailId");
                    firstName = AStoreXmlUtil.GetElementValue(xDoc.Root, "firstName");
                    // "N/A" name values become empty strings, so the next page gets blank fields
                    // and not the literal text.
                    if (String.Equals(firstName, "N/A"))
                    {
                        firstName = String.Empty;
                    }
                    lastName = AStoreXmlUtil.GetElementValue(xDoc.Root, "lastName");
                    if (String.Equals(lastName, "N/A"))
                    {
                        lastName = String.Empty;
                    }
                    birthDate = AStoreXmlUtil.GetElementValue(xDoc.Root, "birthDate");
                    userId = AStoreXmlUtil.GetElementValue(xDoc.Root, "userId");

                    bool nameAuthYn = false;
                    int realage = 0;
                    try
                    {
                        nameAuthYn = Boolean.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "nameAuthYn", Boolean.FalseString));
                        realage = Int32.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge", "0"));
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error("[SignIn]Parsing Error", e);
                        nameAuthYn = false;
                        realage = 0;
                    }
                    if (ui_chbRememberEmail.IsChecked ?? false)
                    {
                        _manager.CachedUserEmail = emailID;
                    }
                    else
                    {
                        _manager.CachedUserEmail = String.Empty;
                    }

                    if (AStoreUtil.IsSmartAvailable())
                    {
                        StoreCommon.IsAgreeRecommend = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(xDoc.Root, "recommendYn"));
                    }
                    else
                    {
                        StoreCommon.IsAgreeRecommend = false;
                    }

                    // The callers only pass codes 17, 18 and 22, so arg is built each time; any
                    // other code would navigate with a null arg.
                    switch (res)
                    {
                        case "17":
                        case "18":
                        case "22":
                            arg = new AStoreOtherChannelArgs(returnUri, AStoreOtherChannel.OSP, emailID, userId, ui_pwbPassword.Password, firstName, lastName, birthDate, nameAuthYn, realage);
                            break;
                    }
                    _manager.Navigate(PageName.SignUpAdditional, arg);
                    Close();
                }
                else
                {
                    AStoreLogger.Error(String.Format("[SignIn] memberProfileUrl of response of logIn.as is empty!"));
                    _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while sign in other channel!", e);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }

            EnableAllFields();
        }

        /// <summary>
        /// Temporary password: it saves the remember-email state, clears error banners, and goes to
        /// the change-password page with the trimmed ID and password.
        /// </summary>
        private void SignInTempPassword(XDocument xDoc)
        {
            SaveLoginStage(LoginStateOf.UserChecked);
            ui_spnErrorMesssage.Visibility = Visibility.Hidden;
            if (_manager.CurrentGALSAREN == "404" || _manager.CurrentGALSAREN == "460")
            {
                ui_grdPhonNumberIdMessage.Visibility = Visibility.Hidden;
            }

            string userId = AStoreXmlUtil.GetElementValue(xDoc.Root, "userId");

            bool nameAuthYn = false;
            int realage = 0;
            try
            {
                nameAuthYn = Boolean.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "nameAuthYn", Boolean.FalseString));
                realage = Int32.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge", "0"));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignIn]Parsing Error", e);
                nameAuthYn = false;
                realage = 0;
            }

            _manager.Navigate(PageName.ChangeTemporaryPassword, new AStoreChangePasswordArgs(ui_tbxID.Text.Trim(), userId, ui_pwbPassword.Password.Trim(), nameAuthYn, realage));

            Close();
        }

        /// <summary>
        /// Account belongs to another store. Certain country IDs get an info message and the dialog
        /// closes; for others it asks whether to switch stores and runs the store-change job if the
        /// user confirms.
        /// </summary>
        private void SignInOtherStoreID(XDocument xDoc)
        {
            String returnUri = string.Empty;
            string nextNationName = string.Empty;
            string currnetNationName = string.Empty;
            string originalStoreCode = String.Empty;

            try
            {
                returnUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "returnUri");                
                currnetNationName = AStoreXmlUtil.GetElementValue(xDoc.Root, "countryId");
                // Checked case-insensitively as substrings, so "XGLB" also matches "glb".
                if (currnetNationName.ToLowerInvariant().Contains("glb") 
					|| currnetNationName.ToLowerInvariant().Contains("gpl") 
					|| currnetNationName.ToLowerInvariant().Contains("isu"))
                {                    
					 _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps393));
                    Close();
                    return;
                }

                // The store code is the returnUri text before the first '-': "ab-cd" gives "ab".
                // If there is no '-', the whole string is used.
                string[] countryCodeSplit = returnUri.Split(new char[]{'-'});
                if (countryCodeSplit.Length > 0)
                {
                    originalStoreCode = countryCodeSplit[0];
                }
                else
                {
                    originalStoreCode = returnUri.Substring(0, 2);
                }

                nextNationName = GalsarenConverter.GALSARENToCountryName(GalsarenConverter.AStoreNationCodeToGALSAREN(originalStoreCode));

                

                // Caches the response's e-mail ID only when remember-email is checked; otherwise
                // the cache is cleared.
                if (ui_chbRememberEmail.IsChecked ?? false)
                {
                    _manager.CachedUserEmail = AStoreXmlUtil.GetElementValue(xDoc.Root, "emailId");
                }
                else
                {
                    _manager.CachedUserEmail = String.Empty;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while sign in with other store ID!", e);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                Close();
                return;
            }

            if (!string.IsNullOrEmpty(returnUri))
            {
                var arg = new AStoreCurrentAndNextNationArgs(nextNationName, nextNationName);
                // The popup's answer comes through the callback; only OK switches store and
                // closes. On any other answer the dialog stays open with fields re-enabled below.
                _manager.OpenMessageLayerPopup(AStoreMessageBoxEx.StoreChange, arg, result =>
                {
                    if (result == MessageBoxResult.OK)
                    {
                        var Nationarg = new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(originalStoreCode));
                        _manager.DoManagerJob(AStoreManagerJob.StoreChange, null, Nationarg);
                        Close();
                    }
                });
            }
            else
            {
                AStoreLogger.Error("[AStoreDeviceEngine] returnUri is empty string!");
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                Close();
                return;
            }

            EnableAllFields();
        }


        #region LoginState Function
        /// <summary>
        /// Returns None whenever the manager is gone. In Registry mode it also writes to the UI (ID
        /// text, focus, checkbox), so SignIn_Loaded relies on it for pre-filling the form.
        /// </summary>
        private LoginState GetLoginState(LoginStateOf loginStateOf)
        {
            LoginState curState = LoginState.None;
            String userID = String.Empty;

            if (_manager == null)
            {
                return LoginState.None;
            }

            switch (loginStateOf)
            {
                case LoginStateOf.Registry:
                    userID = _manager.CachedUserEmail;
                    if (!String.IsNullOrEmpty(userID))
                    {
                        ui_tbxID.Text = userID;
                        ui_pwbPassword.Focus();

                        ui_chbRememberEmail.IsChecked = true;
                        curState = LoginState.RememberEmail;
                    }
                    else
                    {
                        ui_tbxID.Focus();

                        ui_chbRememberEmail.IsChecked = false;
                        curState = LoginState.None;
                    }
                    break;
                case LoginStateOf.UserChecked:
                    if (ui_chbRememberEmail.IsChecked ?? false)
                    {
                        curState = LoginState.RememberEmail;
                    }
                    break;
                default:
                    curState = LoginState.None;
                    break;
            }

            return curState;
        }

        /// <summary>
        /// Writes the cache from the current checkbox. RememberEmail stores the typed ID; anything
        /// else clears the e-mail. The cached password is cleared in both cases.
        /// </summary>
        private void SaveLoginStage(LoginStateOf loginStateOf)
        {
            LoginState curLoginState = GetLoginState(loginStateOf);
            switch (curLoginState)
            {
                case LoginState.RememberEmail:
                    _manager.CachedUserEmail = ui_tbxID.Text;
                    _manager.CachedUserPassword = String.Empty;
                    break;
                default:
                    _manager.CachedUserEmail = String.Empty;
                    _manager.CachedUserPassword = String.Empty;
                    break;
            }
        }

        #endregion



        /// <summary>
        /// One-shot: it hides the error banner and phone-number guide, then stops so it fires only
        /// once per failure.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            ui_spnErrorMesssage.Visibility = Visibility.Hidden;
            if (_manager.CurrentGALSAREN == "404" || _manager.CurrentGALSAREN == "460")
            {
                ui_grdPhonNumberIdMessage.Visibility = Visibility.Hidden;
            }

            _timer.Stop();  
        }




        /// <summary>
        /// Cancels a pending job when sign-in will not complete it. A purchase has its
        /// download-status entry removed, and a wish-list add has its callback invoked with a
        /// default response carrying result code "2A". The job is then cleared so it cannot be
        /// cancelled twice.
        /// </summary>
        private void RemovePreviousProcess()
        {
            if (_nextJobArgs == null)
            {
                return;
            }

            switch (GetNextJobType())
            {
                case AStoreSignInNextJobType.Purchase:
                    if (_manager != null)
                    {
                        _manager.RemoveDownloadStatusItemFromSignIn(_nextJobArgs.PurchaseArgs.PurchaseProduct.ProductID);
                    }                    
                    break;
                case AStoreSignInNextJobType.AddWishList:
                    XDocument xDoc = AStoreXmlUtil.CreateDefaultResponse("2A", string.Empty);
                    var callbackAddWishList = GetAddWishListCallback();
                    callbackAddWishList(0, xDoc, null);
                    break;
            }

            _nextJobArgs = null;
        }

        /// <summary>
        /// The catch returns None when _nextJobArgs is null or reading it throws, so callers need
        /// no null check.
        /// </summary>
        public AStoreSignInNextJobType GetNextJobType()
        {
            try
            {
                return _nextJobArgs.NextJobType;
            }
            catch
            {
                return AStoreSignInNextJobType.None;
            }
        }

        /// <summary>
        /// Returns an empty string when any link in the args chain is missing.
        /// </summary>
        public string GetPurchaseItemProductId()
        {
            try
            {
                return _nextJobArgs.PurchaseArgs.PurchaseProduct.ProductID;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns null when there is no pending job or no wish-list args.
        /// </summary>
        public Action<Int32, XDocument, object> GetAddWishListCallback()
        {
            try
            {
                return _nextJobArgs.AddWishListArgs.Callback;
            }
            catch
            {
                return null;
            }
        }
    }
}
