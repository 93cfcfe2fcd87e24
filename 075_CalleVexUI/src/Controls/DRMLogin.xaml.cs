/*
 * Logs a user in by posting the entered ID and password through a hidden browser, then finishes
 * the login when the browser's static download-completed event delivers the reply. The reply
 * handler decrypts the returned token and asks the store plugin whether the member exists and has
 * agreed. It then authenticates with a newly encrypted token and parses the XML answer into user
 * data. The login button is disabled on click and re-enabled on every exit path. `subFrame` must
 * be set before a successful login, because closing the popup calls `Close` on it and also removes
 * the static event subscription.
 */
using System;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Runtime.InteropServices;

using StorePluginLib;

using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Media.DRM;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI.Common;

namespace CalleVex.UI.Controls
{
    public partial class DRMLogin : UserControl
    {
        #region [ DLL Imports ]

        /// <summary>
        /// Windows connection-state call; only the boolean result is used, and the reserved
        /// argument must be 0.
        /// </summary>
        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Set by the host before use; `ClosePopup` calls `Close` on it after a successful login,
        /// so leaving it null makes that step throw.
        /// </summary>
        public SubFrame subFrame;

        private DummyBrowser _browser;
        private ContainerPlugin _plugin;
        /// <summary>
        /// Read only after the member-exist check; this class sets it to true for auth type "1" and
        /// never resets it to false, so a true value carries over to later logins on the same
        /// instance.
        /// </summary>
        private bool _isAgreement;
        public bool IsAgreement
        {
            get
            {
                return _isAgreement;
            }
            set
            {
                if (IsAgreement != value)
                {
                    _isAgreement = value;
                }
            }
        }

        private string _joinurl = "http://member.example/member/accountManager.do";
        private string _searchIDPasswordUrl = "http://member.example/member/accountCheck.do";

        /// <summary>
        /// Compared with the integer parsed from the sign-in result attribute; in the switch below,
        /// any value other than 2 follows the success path.
        /// </summary>
        public enum ESignInError
        {
            SUCCESS = 1,
            WORNG_ID_PASSWORD = 2,
        }

        #endregion

        #region [ Constructor ]

        /// <summary>
        /// The completion handler is stored in `_browserEvent` so that `ClosePopup` can detach the
        /// same delegate from the static event; the subscription lasts until then.
        /// </summary>
        public DRMLogin()
        {
            InitializeComponent();
            _plugin = new ContainerPlugin();
            _browser = new DummyBrowser();
            _browserEvent = new BrowserEventHandler(DummyBrowser_BrowserDownloadCompleted);
            DummyBrowser.BrowserDownloadCompleted += _browserEvent;
        }

        #endregion

        #region [Control Event]

        /// <summary>
        /// Also called with null arguments from the Enter key handler; the arguments are never
        /// read. The button is disabled first, and every early return re-enables it. After
        /// navigation it stays disabled until the completion handler's paths re-enable it.
        /// </summary>
        private void OnBtnLogin_Click(object sender, RoutedEventArgs e)
        {
            string id = ui_tbxID.Text;
            string password = ui_pbxPassword.Password;

            ui_btnLogin.IsEnabled = false;

            // 아이디/패스워드 체크..
            if (id == string.Empty)
            {
                // Only an exactly empty string is rejected here; an ID made of spaces is posted to
                // the server.
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CONFIRM, Res.GARTENIX_Input_Id, Res.CMN_Confirm, MessageBoxOption.OK);
                ui_btnLogin.IsEnabled = true;
                return;
            }
            if (password == string.Empty)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CONFIRM, Res.GARTENIX_Input_Pw, Res.CMN_Confirm, MessageBoxOption.OK);
                ui_btnLogin.IsEnabled = true;
                return;
            }

            // Checks only the local connection state reported by Windows, not whether the login
            // server can be reached.
            if (IsConnected())
            {
                //TID 인증페이지로 넘기고 TID 인증 성공시 TokenData를 가지고 돌아온다.
                string url = "http://auth.example/siteminderagent/forms/sso.fcc";
                // The ID and password are URL-encoded before formatting, so characters such as `&`
                // or `=` cannot split the form fields; for example, a password `a&b` is sent as
                // `a%26b`.
                string postParam = string.Format("target=http://auth.example/redirect.jsp?TARGET=http://member.example/login/anypathLoginDo.do?where=renlenix&smauthreason=0&user={0}&password={1}&siteID=X", System.Web.HttpUtility.UrlEncode(id), System.Web.HttpUtility.UrlEncode(password));

                byte[] postData;
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                // After URL encoding, the form string holds only ASCII characters, so ASCII bytes
                // carry it without loss.
                postData = encoding.GetBytes(postParam);

                // Returns without a result; the server reply arrives later through the static
                // event in `DummyBrowser_BrowserDownloadCompleted`.
                _browser.Navigate(url, postData);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.GARTENIX_Internet_Connect_Comment, Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
                ui_btnLogin.IsEnabled = true;
            }
        }

        /// <summary>
        /// Checks marker words in a fixed order (`LoginFail`, then `NoUser`, then `ReNavigate`), so
        /// the first match wins. A reply containing none of them is treated as an encrypted token.
        /// A null reply throws at the first `Contains` call.
        /// </summary>
        public void DummyBrowser_BrowserDownloadCompleted(string encResult)
        {
            // 성공/실패 체크
            if (encResult.Contains("LoginFail"))
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CONFIRM, Res.GARTENIX_PWD_Confirm, Res.CMN_Confirm, MessageBoxOption.OK);
                // A wrong password keeps the ID but clears the password, whereas `NoUser` below
                // clears both fields.
                ui_pbxPassword.Password = "";
                ui_tbxID.Focus();
                ui_btnLogin.IsEnabled = true;
                return;
            }
            else if (encResult.Contains("NoUser"))
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CONFIRM, Res.GARTENIX_No_User, Res.CMN_Confirm, MessageBoxOption.OK);
                ui_tbxID.Text = "";
                ui_pbxPassword.Password = "";
                ui_tbxID.Focus();
                ui_btnLogin.IsEnabled = true;
                return;
            }
            else if (encResult.Contains("ReNavigate"))
            {
                // Posts the same form again, using the current text box values rather than those
                // captured at click. The button stays disabled because this return comes before
                // the `try`/`finally` block.
                string url = "http://auth.example/siteminderagent/forms/sso.fcc";
                string postParam = string.Format("target=http://auth.example/redirect.jsp?TARGET=http://member.example/login/anypathLoginDo.do?where=renlenix&smauthreason=0&user={0}&password={1}&siteID=X", System.Web.HttpUtility.UrlEncode(ui_tbxID.Text), System.Web.HttpUtility.UrlEncode(ui_pbxPassword.Password));

                byte[] postData;
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                postData = encoding.GetBytes(postParam);

                _browser.Navigate(url, postData);

                return;
            }

            // From here on, the `finally` block re-enables the button on every path, including
            // decryption failure, server errors and exceptions.
            try
            {
                RijndaelEncryption rijndaelDecryption = new RijndaelEncryption();

                // Token Data의 특정항목 복호화 - 복호화된 값은 paramter에 세팅됨
                smdecryptionLib.PublicDecryptor publicDecryption = new smdecryptionLib.PublicDecryptorClass();
                // A return value of 0 means success; on success, the decoded fields are read from
                // the same decryptor object through the getters below.
                double ret = publicDecryption.decodeMessage("<DECRYPTION_KEY>", encResult);

                if (ret != 0)
                {
                    // 복호화 실패
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.GARTENIX_SSO_Decrypt_Error, Res.GARTENIX_SSO_Error_Title, MessageBoxOption.OK);
                    // Returning here still runs the `finally` block, so the user can try again.
                    return;
                }

                // 성공한 항목만 확인
                string id = publicDecryption.GetID();
                string name = publicDecryption.GetName();
                publicDecryption.GetEmail();
                publicDecryption.GetAnycall();
                publicDecryption.GetSens();
                publicDecryption.GetYepp();
                string customerId = publicDecryption.GetCustomerID();
                publicDecryption.GetTelNumber();
                string gender = publicDecryption.GetGender();
                string birthday = publicDecryption.GetBirthday();

                // memberExist시에 다중아이디 조회
                string memberExistData = String.Empty;
                // Asks the plugin, using the decrypted ID and customer ID, for an XML answer about
                // the member and its agreement state.
                _plugin.MemberExist(id, customerId, out memberExistData);
                // Only null is skipped; an empty or malformed string reaches `LoadXml`, whose
                // exception leaves this handler after the `finally` block runs.
                if (memberExistData != null)
                {
                    XmlDocument agreementXml = new XmlDocument();
                    agreementXml.LoadXml(memberExistData);
                    XmlNode root = agreementXml.DocumentElement;
                    if (root != null)
                    {
                        // The root's first child decides the case. An element named `ErrorCode`
                        // means a server error, whose message is the root's last child. Otherwise,
                        // the first attribute of the first child holds the auth type.
                        string AuthType = root.FirstChild.Name.ToString();
                        if (AuthType == "ErrorCode")
                        {
                            // 인증시 오류발생
                            string errorcode = root.FirstChild.InnerText;
                            string comments = root.LastChild.InnerText;

                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, comments, Res.GARTENIX_Server_Error, MessageBoxOption.OK);
                        }
                        else
                        {
                            string authType = root.FirstChild.Attributes[0].Value;

                            // 인증실패시 동의창으로 유도
                            if (authType == "0")
                            {
                                // Auth type "0" opens the agreement page, passing this control to
                                // it. The `_isAgreement` check below reads whatever value the flag
                                // holds when the popup call returns.
                                AgreementPage agreementPage = new AgreementPage(this);
                                SubFrame sf = new MessageBoxFrame(agreementPage, Res.GARTENIX_Agreement_Title);
                                agreementPage.AgreementSubFrame = sf;
                                sf.Height = 400;
                                sf.Width = 360;
                                WidgetEventAgent.PopupSubFrame(this, sf, true);
                            }
                            else if (authType == "1")
                            {
                                // 바로로그인 처리 
                                _isAgreement = true;
                            }

                            // 인증성공시 페이지로 Url,TokenData URLEncode 해서 전송
                            if (_isAgreement)
                            {
                                // Builds a new token from the customer ID, ID, name, gender and
                                // birthday, and URL-encodes it before passing it to
                                // `Authenticate`.
                                string TokenData = rijndaelDecryption.TokenDataEncryption(customerId, id, name, gender, birthday);

                                string encodeUrl_TokenData = System.Web.HttpUtility.UrlEncode(TokenData);

                                // 로그인 요청
                                object authenticateResult = ASyncActivator.MethodCall(() => AuthenticateThread(encodeUrl_TokenData));
                                // The result is the string returned by `AuthenticateThread`; a
                                // null result shows the generic login error instead.
                                if (authenticateResult != null)
                                {
                                    string singInResult = string.Empty;
                                    RENLENIXUserData userData = new RENLENIXUserData();

                                    // 5. 서버에서 전달된 XML파일 해석
                                    userData = LoginXmlParser((string)authenticateResult, ref singInResult);

                                    // The parser sets the code to "0" whenever the reply's first
                                    // element is not `ErrorCode`, so any other value comes from
                                    // the server's error element.
                                    if (userData._errorCode != "0")
                                    {
                                        // 서버에서 오류사항 있는 경우 처리
                                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, userData._errorComment, Res.GARTENIX_Server_Error, MessageBoxOption.OK);
                                        return;
                                    }

                                    // inWidget DRM 인증처리부분
                                    switch (int.Parse(singInResult))
                                    {
                                        // `int.Parse` throws if the result attribute is not a
                                        // number. Because `default` shares the success block, a
                                        // result such as "3" is treated as success; only 2 is
                                        // handled as a wrong ID or password.
                                        case (int)ESignInError.SUCCESS:
                                        default:
                                            {
                                                // DRM 연동 시작...인증 성공
                                                Application.Current.MainWindow.SetValue(DependencyProperties.KTFDRMUserDataProperty, userData);

                                                DRMManager drmManager = new DRMManager();

                                                // 메인쓰레드에서 라이센스 요청
                                                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate()
                                                {
                                                    // Queued on the dispatcher, so the license update
                                                    // runs after this handler returns: the login event
                                                    // and `ClosePopup` run first. The lambda captures
                                                    // `userData`, so it reads that object's user number.
                                                    drmManager.UpdateLicense("<DRM_PROVIDER_ID>", userData._userNo, false);
                                                });

                                                GARTENIXLoginEventArgs args = new GARTENIXLoginEventArgs();
                                                args.Destination = WidgetEventDestination.Widget_OnlineShop;
                                                args.EventName = WidgetEventName.UnlimitedFile_Login;
                                                // This is the ID decrypted from the token, not the
                                                // text typed into the box.
                                                args.UserId = id;

                                                WidgetEventAgent.CallEvent(this, args);

                                                // Detaches the static browser event and closes the
                                                // host frame; `subFrame` must be non-null here.
                                                ClosePopup(this, null);
                                            }
                                            break;
                                        case (int)ESignInError.WORNG_ID_PASSWORD:
                                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CONFIRM, Res.GARTENIX_PWD_Confirm, Res.CMN_Confirm, MessageBoxOption.OK);
                                            // Clears both fields; the `finally` block re-enables
                                            // the button.
                                            ui_tbxID.Text = "";
                                            ui_pbxPassword.Password = "";
                                            break;
                                    }
                                }
                                else
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.GARTENIX_Login_Error, Res.CMN_Error, MessageBoxOption.OK);
                                }
                            }
                            else
                            {
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.CONFIRM, Res.GARTENIX_Agreement_Comment, Res.CMN_Confirm, MessageBoxOption.OK);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (!ui_btnLogin.IsEnabled)
                    ui_btnLogin.IsEnabled = true;
            }
        }

        /// <summary>
        /// 인터넷 연결 여부 확인
        /// </summary>
        private bool IsConnected()
        {
            int connState;
            // The connection description flags are discarded.
            return InternetGetConnectedState(out connState, 0);
        }

        //Processing Sign In func with thread 
        private object AuthenticateThread(object encodeUrl_TokenData)
        {
            string result;
            _plugin.Authenticate(encodeUrl_TokenData as string, out result);

            return result;
        }

        private void ClosePopup(object sender, RoutedEventArgs args)
        {
            // Removes the exact delegate added in the constructor; this happens before closing so
            // that later browser replies no longer reach this control.
            DummyBrowser.BrowserDownloadCompleted -= _browserEvent;
            subFrame.Close();
        }

        /// <summary>
        /// Holds the delegate that the constructor attaches and `ClosePopup` detaches; both must
        /// use this same instance.
        /// </summary>
        private BrowserEventHandler _browserEvent;

        /// <summary>
        /// 서버와 연동 후 서버에서 XML파일로 전달된 
        /// login 인증 응답 문자열을 파싱해서 RENLENIXUserData형태로 전달해주는 Method
        /// </summary>
        /// <param name="result">서버에서 xml파일로 전달된 String</param>
        /// <param name="singInResult">결과값을 저장할 result parameter</param>
        /// <returns>RENLENIXUserData형태로 파싱해서 return</returns>
        public RENLENIXUserData LoginXmlParser(string result, ref string singInResult)
        {
            RENLENIXUserData userData = new RENLENIXUserData();

            try
            {
                // create xml document object
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(result);
                // get root data
                XmlNode oNode = xmldoc.DocumentElement;

                if (oNode != null)
                {
                    string authType = oNode.FirstChild.Name.ToString();
                    if (authType == "ErrorCode") // 인증시 오류 발생한 경우
                    {
                        userData._errorCode = oNode.FirstChild.InnerText;
                        userData._errorComment = oNode.LastChild.InnerText;
                    }
                    else
                    {
                        userData._errorCode = "0";
                        // single in result
                        // 서버에서 받아온 응답결과를 singInResult에 저장해서 반환
                        singInResult = oNode.FirstChild.FirstChild.Attributes[0].Value;

                        // Every child of the record is scanned, including the element that carried
                        // the result attribute; that element is stored only if its name matches
                        // one below.
                        XmlNodeList oAttributeSection = oNode.FirstChild.ChildNodes;
                        if (oAttributeSection != null)
                        {
                            foreach (XmlNode node in oAttributeSection)
                            {
                                if (node.Name == "UserID")
                                {
                                    userData._userId = node.InnerText;
                                }
                                else if (node.Name == "UserNo")
                                {
                                    userData._userNo = node.InnerText;
                                }
                                else if (node.Name == "StreamingExpireDate")
                                {
                                    userData._streamingExpireDate = node.InnerText;
                                }
                                else if (node.Name == "PeriodExpireDate")
                                {
                                    userData._periodExpireDate = node.InnerText;
                                }
                                else if (node.Name == "DeviceList")
                                {
                                    // Split on `|`, so "A|B" gives two entries and empty text
                                    // gives one empty string.
                                    userData._deviceList = node.InnerText.Split('|');
                                }
                                else if (node.Name == "BoughtPack")
                                {
                                    userData._boughtPack = node.InnerText;
                                }
                                else if (node.Name == "RemainDownload")
                                {
                                    userData._remainDownload = node.InnerText;
                                }
                                else if (node.Name == "IsAdult")
                                {
                                    userData._isAdult = node.InnerText;
                                }
                                else if (node.Name == "VideoSupportedDevice")
                                {
                                    userData._videoSupportedDevice = node.InnerText;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return userData;
        }

        private void OnBtnJoinIn_Click(object sender, RoutedEventArgs e)
        {
            // Opens the member sign-up page with the system's default handler for the address.
            System.Diagnostics.Process.Start(_joinurl);
        }

        private void OnBtnSearchId_Click(object sender, RoutedEventArgs e)
        {
            // Opens the ID and password lookup page with the system's default handler.
            System.Diagnostics.Process.Start(_searchIDPasswordUrl);
        }

        #endregion

        private void Password_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box runs the same path as clicking the login button.
            if (e.Key.Equals(Key.Return) == true)
            {
                this.OnBtnLogin_Click(null, null);
            }

        }

    }
}
