/*
 * Runs a login popup. The sign-in button or the Enter key checks the ID and password fields, then
 * posts them as form data through a hidden browser to a single sign-on endpoint. The hidden
 * browser's static download-completed event passes the response text back to this control. The
 * response is sorted into a failure, an unknown user, a request to post again, or an encrypted
 * success payload. A success payload is decoded and checked for membership and terms agreement
 * through a plugin, then authenticated; on success the main window's sign-in controls are updated
 * and a DRM license refresh starts on a new thread. Saved-ID and auto sign-in choices are read
 * from the registry, encrypted, when the popup loads and written back when it closes, and the main
 * window's AutoSignInState flag decides whether the handler detaches itself after a result.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using CalleVex.Common.Component.Login;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media.DRM;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using ObrarenCommon = CalleVex.Common;

namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// LoginPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginPopup : UserControl
    {
        /// <summary>
        /// Main window whose sign-in button, user ID label, login data and state flags this control
        /// reads and updates; it is set once, in the constructor.
        /// </summary>
        readonly OnlineshopMainWindow _mainFrame;
        /// <summary>
        /// Plugin that answers the membership check (MemberExist) and the authentication request
        /// (Authenticate), both through out parameters.
        /// </summary>
        readonly StorePluginLib.ContainerPlugin _plugin;

        // 서버 통신 함수 리턴값
        public enum ESignInError
        {
            /// <summary>
            /// Compared with the numeric code that the login XML parser returns through
            /// string_Return; any code other than these two goes to the generic error branch.
            /// </summary>
            SUCCESS = 1,
            WORNG_ID_PASSWORD = 2,
        }

        /// <summary>
        /// Only when this is true does the success path build a token and call Authenticate; the
        /// membership response sets it when its agreement attribute is "1", and the public setter
        /// lets other code set it too.
        /// </summary>
        public bool IsAgreement { get; set; }

        // 웹 연동으로 DRM 제공.
        private DRMManager _drmManager = new DRMManager();

        /// <summary>
        /// Hidden browser that performs the form posts; its responses arrive through the static
        /// DummyBrowser event, not through this instance.
        /// </summary>
        private DummyBrowser _browser = null;     // 로그인 전용.
        /// <summary>
        /// Kept so the handler added in the constructor can be removed from the static event in the
        /// result paths and in ClosePopup.
        /// </summary>
        private BrowserEventHandler _browserEvent = null;    // 로그인 전용.
        /// <summary>
        /// Credential copies taken in SignInProcess and posted again when a response asks for a
        /// second post; GetAnypathUserInfo called directly does not set them.
        /// </summary>
        private string _txtUserId;
        private string _txtUserPassword;
        /// <summary>
        /// Opened in the system's default handler by the join button.
        /// </summary>
        private string _joinurl = "http://portal.example/member/accountManager.do";
        /// <summary>
        /// Opened in the system's default handler by the find ID/password button.
        /// </summary>
        private string _searchIDPasswordUrl = "http://portal.example/member/accountCheck.do";
        /// <summary>
        /// Frame hosting this popup; a successful manual sign-in closes it, so it must be assigned
        /// before that result arrives.
        /// </summary>
        public SubFrame SignInSubFrame { get; set; }

        /// <summary>
        /// Creates the plugin and hidden browser and subscribes the response handler, so results
        /// start arriving as soon as a post is made.
        /// </summary>
        public LoginPopup(OnlineshopMainWindow mainFrame)
        {
            InitializeComponent();
            _mainFrame = mainFrame;
            _plugin = new StorePluginLib.ContainerPluginClass();

            _browser = new DummyBrowser();
            _browserEvent = new BrowserEventHandler(DummyBrowser_BrowserDownloadCompleted);

            // The event is static, so every LoginPopup instance still subscribed handles every
            // response until its handler is removed.
            DummyBrowser.BrowserDownloadCompleted += _browserEvent;
        }

        /// <summary>
        /// Branch order matters because each test uses Contains: "LoginFail" is checked first, then
        /// "NoUser", then "ReNavigate", and any other text is treated as an encrypted success
        /// payload.
        /// </summary>
        private void DummyBrowser_BrowserDownloadCompleted(string encResult)
        {
            String string_Return;
            // 로그인 실패
            if (encResult.Contains("LoginFail"))
            {
                // 사번 or 비밀번호가 일치하지 않습니다.
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notice, Res.GARTENIX_ID_PWD_Confirm, Res.CMN_Confirm);
                // Manual sign-in refills or clears the fields for another try; an automatic
                // sign-in instead detaches the handler and clears the flag.
                if (_mainFrame.AutoSignInState == false)
                {
                    if (RegistryManager.SaveIDOption == (int)ECheckState.Yes)
                    {
                        // The saved ID is decrypted from the registry so the user only has to
                        // retype the password.
                        RijndaelEncryption decrypt = new RijndaelEncryption();
                        string decryptionData = decrypt.DecryptStringUnique(RegistryManager.UserID);
                        // Dispatcher.Invoke is synchronous, so the fields are updated before the
                        // button resets below run.
                        Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                        {
                            ui_txtID.Text = decryptionData;
                            ui_txtID.Focus();
                            // Places the caret at the end of the single-line ID text, ready for
                            // editing.
                            ui_txtID.Select(ui_txtID.GetLineLength(0), 0);
                            ui_txtPassword.Password = "";
                        }));
                    }
                    else
                    {
                        Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                        {
                            ui_txtID.Text = "";        // SignInFailComplete.
                            ui_txtPassword.Password = "";        // SignInFailComplete.
                            ui_txtID.Focus();
                        }));
                    }
                }
                else
                {
                    // Detaching stops this instance from handling later responses after a failed
                    // automatic sign-in.
                    DummyBrowser.BrowserDownloadCompleted -= _browserEvent;
                    _mainFrame.AutoSignInState = false;
                }
                // Both sign-in buttons are re-enabled, and the main window's button caption
                // returns to the login text, whichever branch ran above.
                ui_btnSignIn.IsEnabled = true;
                _mainFrame.ui_btnSignInPopup.IsEnabled = true;
                _mainFrame.ui_btnSignInPopup.Content = Res.CMN_Login;
                OBRARENLogger.Log("[GARTENIX] Login Failed : QuavilorMobile Error");
            }
            // 사용자 ID 존재하지 않음 (로그인 실패)
            else if (encResult.Contains("NoUser"))
            {
                // GARTENIX_No_User
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notice, Res.GARTENIX_No_User, Res.CMN_Confirm);
                // Unlike the LoginFail branch, this one never restores a saved ID and leaves the
                // main window's sign-in button as it is.
                Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    ui_txtID.Text = "";        // SignInFailComplete.
                    ui_txtPassword.Password = "";        // SignInFailComplete.
                    ui_txtID.Focus();
                    ui_btnSignIn.IsEnabled = true;
                }));
                OBRARENLogger.Log("[GARTENIX] NoUser : QuavilorMobile Error");
            }
            // 다시 Navigate 해야합니다.
            else if (encResult.Contains("ReNavigate"))
            {
                // SSO 의 경우 post방식으로 Navigation을 해야함. 
                string url = "https://sso.example/siteminderagent/forms/sso.fcc";
                // Same form body as GetAnypathUserInfo, built from the stored credentials;
                // URL-encoding keeps a '&' or '=' in a password from splitting fields, so "a&b" is
                // posted as "a%26b".
                string userdata = string.Format("target=http://sso.example/redirect.jsp?TARGET=http://portal.example/login/anypathLoginDo.do?where=renlenix&smauthreason=0&user={0}&password={1}&siteID=X", HttpUtility.UrlEncode(_txtUserId), HttpUtility.UrlEncode(_txtUserPassword));
                // HttpUtility.UrlEncode escapes non-ASCII characters as %XX sequences, so the body
                // is pure ASCII before this encoding runs.
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] postData = encoding.GetBytes(userdata);
                _browser.Navigate(url, postData);

                // Nothing else runs for this response; the reply to the new post comes back
                // through the same event.
                return;
            }
            // 로그인 성공
            else
            {
                // Used further down to build the authentication token from the decoded user
                // fields.
                RijndaelEncryption rijndaelEncryption = new RijndaelEncryption();
                smdecryptionLib.PublicDecryptor quavilordecryption = new smdecryptionLib.PublicDecryptorClass();
                // A return value of 0 is treated as a successful decode; any other value takes the
                // error branch that hides the user ID label.
                double decryption_string = quavilordecryption.decodeMessage("<SSO_DECRYPTION_KEY>", encResult);

                // Logs both the raw payload and the decode result code.
                OBRARENLogger.Log("[GARTENIX] SSO Encryption Data : " + encResult.ToString());
                OBRARENLogger.Log("[GARTENIX] SSO Decryption Return value : " + decryption_string.ToString());
                // The finally block re-enables the popup button and undoes an unfinished automatic
                // sign-in, including after the early returns and after exceptions such as XML
                // parse errors.
                try
                {
                    // 성공
                    if (decryption_string == 0)
                    {
                        // These getters are read only after a decode result of 0.
                        String returnID = quavilordecryption.GetID();                           // ID
                        String returnName = quavilordecryption.GetName();                       // 이름
                        String returnEmail = quavilordecryption.GetEmail();                      // 이메일
                        String returnAnycall = quavilordecryption.GetAnycall();                  // K-MOMS 가능여부
                        String returnSensAgree = quavilordecryption.GetSens();                   // SMS 수신여부
                        String returnYappMobileAgree = quavilordecryption.GetYepp();             // YappMobile 등록여부
                        String returnCustmerID = quavilordecryption.GetCustomerID();             // CustomerID
                        String returnTelNumber = quavilordecryption.GetTelNumber();              // 전화번호
                        String returnGender = quavilordecryption.GetGender();                    // 성별
                        String returnBirthday = quavilordecryption.GetBirthday();                // 생년월일

                        String request_int = String.Empty;
                        // The out value is either a status string or an XML document, and each
                        // case is handled separately below.
                        _plugin.MemberExist(returnID, returnCustmerID, out request_int);  // 멤버십확인

                        // 자동로그인 시 포탈로 연결되어 있지 않은데, 네트워크가 연결되면 MemberExist를 호출한다.
                        // 이 때, 포탈로 연결되지 않았으므로 리턴값을 정상적으로 보내지 못한다.

                        if (request_int != null)
                        {
                            // The service-unavailable case shows a message and returns; the
                            // finally block still resets the auto sign-in state.
                            if (request_int == "HTTP_STATUS_SERVICE_UNAVAIL")
                            {
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notice, Res.GARTENIX_Service_Unusable, Res.CMN_Confirm);
                                return;
                            }
                            else if (request_int == "HTTP_ERROR")
                            {
                                // An HTTP error is only logged, and the user sees no message.
                                OBRARENLogger.Log("[GARTENIX] Plugin Http Error : MemberExist()");
                            }
                            else
                            {
                                XmlDocument xmldata = new XmlDocument();
                                // LoadXml throws XmlException on malformed text; the finally block
                                // runs and the exception leaves this handler.
                                xmldata.LoadXml(request_int);

                                XmlNode node = xmldata.DocumentElement;

                                if (node != null)
                                {
                                    // The first child's name decides: an ErrorCode element marks
                                    // an error response whose last child holds the comment;
                                    // otherwise the first child's first attribute carries the
                                    // agreement flag.
                                    String select = node.FirstChild.Name.ToString();

                                    if (select == "ErrorCode")
                                    {
                                        // The error code is read but only the comment is shown.
                                        String errorCode = node.FirstChild.InnerText;
                                        String errorComment = node.LastChild.InnerText;
                                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, errorComment, Res.GARTENIX_Server_Error);
                                    }
                                    else
                                    {
                                        string agree = node.FirstChild.Attributes[0].Value;

                                        // With "0" the terms dialog opens; IsAgreement stays as it
                                        // was, so unless it is already true, the not-agreed notice
                                        // below is shown as well.
                                        if (agree == "0")
                                        {
                                            // 약관동의 페이지
                                            Agreement agreementPage = new Agreement(this);
                                            // The agreement page receives this control and its
                                            // frame, so it can act on this popup.
                                            SubFrame agreementFrame = new MessageBoxFrame(agreementPage, Res.GARTENIX_Agreement_Title);
                                            agreementPage.AgreementSubFrame = agreementFrame;

                                            // 약관동의창 전용 창이므로 크기 수정 불가능하도록
                                            agreementFrame.Height = 470;
                                            // Fixed at 470 high by 340 wide.
                                            agreementFrame.Width = 340;

                                            WidgetEventAgent.PopupSubFrame(this, agreementFrame);
                                        }
                                        else if (agree == "1")
                                        {
                                            IsAgreement = true;
                                        }

                                        if (IsAgreement)
                                        {
                                            // Customer ID, ID, name, gender and birthday are
                                            // packed into one encrypted token, then URL-encoded
                                            // for the plugin.
                                            string requestParam = rijndaelEncryption.TokenDataEncryption(returnCustmerID, returnID, returnName, returnGender, returnBirthday);
                                            string encodeUrl_TokenData = HttpUtility.UrlEncode(requestParam);
                                            // ASyncActivator runs AuthenticateThread; the 'as'
                                            // cast yields null for any result that is not a
                                            // string, which the null check below treats as missing
                                            // data.
                                            string result = ASyncActivator.MethodCall(() => AuthenticateThread(encodeUrl_TokenData)) as string;

                                            if (result != null)
                                            {
                                                if (result == "HTTP_ERROR")
                                                {
                                                    OBRARENLogger.Log("[GARTENIX] Plugin Http Error : Authenticate()");
                                                }
                                                else
                                                {
                                                    string_Return = "";

                                                    XmlParser xmlParser = new XmlParser();
                                                    // The parser fills the main window's login data and
                                                    // returns the numeric result code through
                                                    // string_Return.
                                                    _mainFrame.LoginUserInfoData = xmlParser.LoginXmlParser(result, ref string_Return);

                                                    // 로그인이 되지면 않았다면?..
                                                    if (_mainFrame.LoginUserInfoData._errorCode != "0")
                                                    {
                                                        // 이 경우 이용자에게 보여줘야 한다.
                                                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, _mainFrame.LoginUserInfoData._errorComment, Res.GARTENIX_Server_Error);

                                                        if (_mainFrame.AutoSignInState)
                                                        {
                                                            // Background priority is lower than the Normal
                                                            // priority used by SuccessLoginProcess for the same
                                                            // button.
                                                            Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                                                                                                                                { 
                                                                                                                                    _mainFrame.ui_btnSignInPopup.IsEnabled = true;
                                                                                                                                    _mainFrame.ui_btnSignInPopup.Content = Res.CMN_Login;
                                                                                                                                }));
                                                            DummyBrowser.BrowserDownloadCompleted -= _browserEvent;
                                                            _mainFrame.AutoSignInState = false;
                                                        }
                                                    }
                                                    else if (_mainFrame.AutoSignInState == false)
                                                    {
                                                        // Int32.Parse throws FormatException if the code is
                                                        // not numeric; for example "1" completes sign-in,
                                                        // "2" clears both fields after a notice, and "3"
                                                        // shows a generic error and logs the code.
                                                        switch (Int32.Parse(string_Return))
                                                        {
                                                            case (int)ESignInError.SUCCESS:
                                                                
                                                                // The frame is closed and the online view refreshed
                                                                // before the sign-in UI update.
                                                                SignInSubFrame.Close();
                                                                _mainFrame.OnlineViewFrame.Refresh();
                                                                SuccessLoginProcess();

                                                                // Makes the login data available as a value on the
                                                                // application's main window.
                                                                Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, _mainFrame.LoginUserInfoData);
                                                                break;
                                                            case (int)ESignInError.WORNG_ID_PASSWORD:
                                                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notice, Res.GARTENIX_PWD_Confirm, Res.CMN_Confirm);
                                                                ui_txtID.Text = "";
                                                                ui_txtPassword.Password = "";
                                                                break;
                                                            default:
                                                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_Login_Error, Res.CMN_Error);
                                                                OBRARENLogger.Log("[GARTENIX] Authenticate Result : " + string_Return.ToString());
                                                                break;
                                                        }
                                                    }
                                                    else if (Int32.Parse(string_Return) == (int)ESignInError.SUCCESS)
                                                    {
                                                        _mainFrame.ui_btnSignInPopup.IsEnabled = true;
                                                        SuccessLoginProcess();
                                                        Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, _mainFrame.LoginUserInfoData);
                                                        // Automatic sign-in is done after this success, so
                                                        // the handler detaches.
                                                        DummyBrowser.BrowserDownloadCompleted -= _browserEvent;
                                                    }
                                                    // Because the flag is cleared here for every parsed
                                                    // result, the finally block's auto sign-in cleanup
                                                    // is skipped for these paths.
                                                    _mainFrame.AutoSignInState = false;
                                                }
                                            }
                                            else
                                            {
                                                OBRARENLogger.Log("[GARTENIX] SignIn Xml Data is null");
                                            }
                                        }
                                        else
                                        {
                                            // Shown whenever IsAgreement is still false after the
                                            // agreement check.
                                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notice, Res.GARTENIX_Agreement_Comment, Res.CMN_Confirm);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            OBRARENLogger.Log("[GARTENIX] MemberExist Xml Data is null");
                        }
                        // Ends the success path; the finally block still runs.
                        return;
                    }
                    else
                    {
                        // A decode failure shows an invalid-login message, restores the main login
                        // button and hides the user ID label.
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_SSO_Decrypt_Error, Res.GARTENIX_SSO_Error_Title);  // 로그인 정보가 유효하지 않습니다.

                        _mainFrame.ui_btnSignInPopup.IsEnabled = true;
                        _mainFrame.ui_btnSignInPopup.Content = Res.CMN_Login;

                        _mainFrame.ui_tbkUserId.Visibility = System.Windows.Visibility.Hidden;

                        if (_mainFrame.AutoSignInState == true)
                        {
                            DummyBrowser.BrowserDownloadCompleted -= _browserEvent;
                            _mainFrame.AutoSignInState = false;
                        }
                    }
                }
                finally
                {
                    // SignInProcess disabled this button; this re-enables it whatever the outcome.
                    if (ui_btnSignIn.IsEnabled == false)
                        ui_btnSignIn.IsEnabled = true;

                    if (_mainFrame.AutoSignInState == true)
                    {
                        _mainFrame.ui_btnSignInPopup.IsEnabled = true;
                        _mainFrame.ui_btnSignInPopup.Content = Res.CMN_Login;

                        _mainFrame.AutoSignInState = false;
                        DummyBrowser.BrowserDownloadCompleted -= _browserEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the main window on the dispatcher, then starts the license refresh; Invoke is
        /// synchronous, so SignInState is already true when the thread starts.
        /// </summary>
        void SuccessLoginProcess()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                _mainFrame.ui_btnSignInPopup.Content = Res.CMN_Logout;
                _mainFrame.ui_tbkUserId.Visibility = Visibility.Visible;
                // The label shows the signed-in user ID followed by a resource suffix.
                _mainFrame.ui_tbkUserId.Text = _mainFrame.LoginUserInfoData._userId + Res.GARTENIX_Id_AdditionalWord;
                _mainFrame.SignInState = true;
                _mainFrame.ui_Join.Visibility = Visibility.Collapsed;
            }));

            // A separate thread keeps UpdateLicense off the UI thread; a new Thread is a
            // foreground thread by default, so it keeps the process alive until it finishes.
            System.Threading.Thread t = new System.Threading.Thread(UpdateLicenseThread);
            t.Start();
        }

        private void UpdateLicenseThread()
        {
            // Uses the user number parsed from the login XML.
            _drmManager.UpdateLicense("<DRM_SERVICE_ID>", _mainFrame.LoginUserInfoData._userNo, false);
        }

        /// <summary>
        /// On close, the checkbox choices are saved, the main window is told no popup is open, and
        /// the response handler is detached.
        /// </summary>
        private void ClosePopup(object sender, RoutedEventArgs args)
        {
            SetSignInOption();
            _mainFrame.IsPopup = false;
            DummyBrowser.BrowserDownloadCompleted -= _browserEvent;
        }

        /// <summary>
        /// Fills the fields and checkboxes from the saved registry options when the popup loads.
        /// </summary>
        private void LoadPopup(object sender, RoutedEventArgs args)
        {
            GetSignInOption();
        }

        private void OnBtnSignIn_Click(object sender, RoutedEventArgs e)
        {
            SignInProcess();
        }

        private void OnBtnJoin_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start with a URL hands it to the system's default handler.
            Process.Start(_joinurl);
        }

        private void OnBtnSearchIDPassword_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(_searchIDPasswordUrl);
        }

        /// <summary>
        /// Auto sign-in needs a saved ID because GetSignInOption restores both values, so checking
        /// it forces save-ID on and locks that box.
        /// </summary>
        private void OnAutoSignInChecked(object sender, RoutedEventArgs e)
        {
            if (ui_chkSaveID.IsChecked == false)
                ui_chkSaveID.IsChecked = true;

            ui_chkSaveID.IsEnabled = false;
        }

        /// <summary>
        /// Unchecking only unlocks save-ID; its checked state stays as it was.
        /// </summary>
        private void OnAutoSignInUnChecked(object sender, RoutedEventArgs e)
        {
            ui_chkSaveID.IsEnabled = true;
        }

        private void ui_txtPassword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter in the password box starts sign-in; the handler ignores its arguments, so
                // nulls are passed.
                OnBtnSignIn_Click(null, null);
            }
        }

        /// <summary>
        /// ID 입력후 탭 했을 때, 바로 비밀번호칸에 포커스 이동.
        /// </summary>
        private void ui_txtID_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Selects the existing password so typing replaces it; e.Handled is not set, so
                // Tab still moves focus as usual.
                ui_txtPassword.SelectAll();
            }
        }

        /// <summary>
        /// Takes and returns object so it fits the ASyncActivator call; it returns whatever
        /// Authenticate writes to its out parameter.
        /// </summary>
        private object AuthenticateThread(object encodeUrl_TokenData)
        {
            String responseData;
            _plugin.Authenticate(encodeUrl_TokenData as string, out responseData);
            return responseData;
        }
        #region SignIn Option

        /// <summary>
        /// An option is set to Yes only when its checkbox is checked and its field is non-empty;
        /// for example, auto sign-in checked with an empty password stores No. Setting No leaves
        /// any earlier UserID or UserPwd value in the registry.
        /// </summary>
        private void SetSignInOption()
        {
            // 암호를 저장해둔 상태에서 암호 저장을 체크 해제 한것을 다시 저장했을 때를 대비해서 해놓은것
            string encryptionData;
            RijndaelEncryption encrpyt = new RijndaelEncryption();

            // 아이디 저장
            if (ui_chkSaveID.IsChecked == true)
            {
                if (ui_txtID.Text != string.Empty)
                {
                    encryptionData = encrpyt.EncryptStringUnique(ui_txtID.Text);    // 아이디 저장
                    RegistryManager.UserID = encryptionData;
                    RegistryManager.SaveIDOption = (int)ECheckState.Yes;
                }
                else
                {
                    RegistryManager.SaveIDOption = (int)ECheckState.No;
                }
            }
            else
            {
                RegistryManager.SaveIDOption = (int)ECheckState.No;
            }
            //  암호저장
            if (ui_chkAutoSignIn.IsChecked == true)
            {
                if (ui_txtPassword.Password != string.Empty)
                {
                    encryptionData = encrpyt.EncryptStringUnique(ui_txtPassword.Password);    // 비밀번호저장
                    RegistryManager.UserPwd = encryptionData;
                    RegistryManager.AutoSignInOption = (int)ECheckState.Yes;
                }
                else
                {
                    RegistryManager.AutoSignInOption = (int)ECheckState.No;
                }
            }
            else
            {
                RegistryManager.AutoSignInOption = (int)ECheckState.No;
            }
        }

        #endregion


        /// <summary>
        /// Auto sign-in takes precedence over saved-ID alone; it restores both ID and password and
        /// locks the save-ID box, as OnAutoSignInChecked does.
        /// </summary>
        private void GetSignInOption()
        {
            string decryptionData;
            RijndaelEncryption decrypt = new RijndaelEncryption();

            // 자동로그인 체크시 id,비밀번호 넣어줌.
            if (RegistryManager.AutoSignInOption == (int)ECheckState.Yes)
            {
                // Decryption runs inside the synchronous dispatcher call, on the UI thread.
                this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    decryptionData = decrypt.DecryptStringUnique(RegistryManager.UserID);
                    ui_txtID.Text = decryptionData;
                    decryptionData = decrypt.DecryptStringUnique(RegistryManager.UserPwd);
                    ui_txtPassword.Password = decryptionData;
                    ui_chkAutoSignIn.IsChecked = true;
                    ui_chkSaveID.IsEnabled = false;
                    ui_txtID.Focus();
                    ui_txtID.SelectAll();
                }));
            }
            // 아이디 저장만 체크시.
            else if (RegistryManager.SaveIDOption == (int)ECheckState.Yes)
            {
                this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    decryptionData = decrypt.DecryptStringUnique(RegistryManager.UserID);
                    ui_txtID.Text = decryptionData;
                    ui_chkSaveID.IsChecked = true;
                    ui_txtID.Focus();

                    // The caret is moved to the end only when a non-empty ID was restored.
                    if (ui_txtID.Text.Length > 0)
                    {
                        ui_txtID.Select(ui_txtID.GetLineLength(0), 0);
                    }
                }));
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    ui_txtID.Focus();
                }));
            }
        }

        #region SignIn

        /// <summary>
        /// Disabling the button first blocks repeated submits; validation failures re-enable it,
        /// and otherwise the response handler's result paths do. The ID is checked before the
        /// password, so with both empty only the ID prompt appears.
        /// </summary>
        private void SignInProcess()
        {
            ui_btnSignIn.IsEnabled = false;
            if (ui_txtID.Text == string.Empty)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notice, Res.GARTENIX_Input_Id, Res.CMN_Confirm);
                this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    ui_btnSignIn.IsEnabled = true;
                    ui_txtID.Focus();
                }));
                return;
            }
            else if (ui_txtPassword.Password == string.Empty)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notice, Res.GARTENIX_Input_Pw, Res.CMN_Confirm);
                this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    ui_btnSignIn.IsEnabled = true;
                    ui_txtPassword.Focus();
                }));
                return;
            }
            // Stored so a ReNavigate response can post the same credentials again.
            _txtUserId = ui_txtID.Text;
            _txtUserPassword = ui_txtPassword.Password;
            GetAnypathUserInfo(_txtUserId, _txtUserPassword);
        }

        /// <summary>
        /// 인터넷 연결을 확인한 뒤 SSO 서버로 로그인 요청을 보내는 함수.
        /// </summary>
        public void GetAnypathUserInfo(string txtUserId, string txtUserPassword)
        {
            // Without a connection nothing is posted; the user gets an error message and the
            // button is re-enabled.
            if (_mainFrame.IsConnected())
            {
                string url = "https://sso.example/siteminderagent/forms/sso.fcc";
                // For example, a user "a b" is sent as "a+b", because HttpUtility.UrlEncode turns
                // spaces into '+'.
                string userdata = string.Format("target=http://sso.example/redirect.jsp?TARGET=http://portal.example/login/anypathLoginDo.do?where=renlenix&smauthreason=0&user={0}&password={1}&siteID=X", HttpUtility.UrlEncode(txtUserId), HttpUtility.UrlEncode(txtUserPassword));
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] postData = encoding.GetBytes(userdata);
                // Navigate returns before the reply arrives; the outcome is handled later by
                // DummyBrowser_BrowserDownloadCompleted.
                _browser.Navigate(url, postData);
            }
            else
            {
                // GARTENIX_Internet_Connect_Error
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error);
                this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    ui_btnSignIn.IsEnabled = true;
                }));
            }
        }

        #endregion
    }
}
