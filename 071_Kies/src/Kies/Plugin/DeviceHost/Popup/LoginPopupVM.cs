/*
 * Drives a login dialog for web contact sync. It switches between three exclusive panels:
 * ID/password entry, a loading message, and verification-code entry. It checks connectivity and
 * input, then runs the login on a background thread through SyncVM_Helper.WebSyncLogin, with
 * LoginResult as the callback. On success, LoginResult encrypts and stores the credentials (and,
 * for YAHOO, the auth tokens) in the SyncSettingObject and saves settings. A verification request
 * blocks the calling thread until Confirm releases it. The view must assign parent, whose loginPwd
 * and text boxes the commands read.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.Plugin.SyncProviderLib;
using Kies.Interface.Util;
using Kies.Common.DeviceServiceLib.DeviceDataService;

using System.Runtime.InteropServices;
using DeviceHost.Pims;
using DeviceHost.Model;
using DeviceHost.Popup;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class LoginPopupVM : ViewModelBase
    {
        /// <summary>
        /// Outcome codes of the login callback; LoginResult casts its int argument straight to this
        /// enum, so 0 is SUCCESS, 1 NETWORD_FAIL, 2 WRONG_IDPWD, 3 INPUT_VERIFY and 4
        /// UNKNOWN_ERROR.
        /// </summary>
        public enum eLoginResult { SUCCESS = 0
                                 , NETWORD_FAIL
                                 , WRONG_IDPWD
                                 , INPUT_VERIFY
                                 , UNKNOWN_ERROR
                                 };
        /// <summary>
        /// Dialog that owns this view model; the commands read its loginPwd and text boxes and set
        /// its DialogResult, and commandCancel_Execute dereferences it without a null check.
        /// </summary>
        public LoginPopup parent;
        /// <summary>
        /// Settings object supplied to the constructor; its CONTACTS_ItemSelectText picks the site
        /// and it receives the encrypted credentials after a successful login.
        /// </summary>
        public SyncSettingObject SettingObject = null;

        /// <summary>
        /// Backing fields for the three panels; each setter raises PropertyChanged only when the
        /// value actually changes.
        /// </summary>
        private Visibility _visibilityIDPwd;
        private Visibility _visibilityLoading = Visibility.Collapsed;
        public Visibility visibilityIDPwd
        {
            get { return _visibilityIDPwd; }
            set
            {
                if (_visibilityIDPwd != value)
                {
                    _visibilityIDPwd = value;
                    OnPropertyChanged("visibilityIDPwd");
                }
            }
        }
        public Visibility visibilityLoading
        {
            get { return _visibilityLoading; }
            set
            {
                if (_visibilityLoading != value)
                {
                    _visibilityLoading = value;
                    OnPropertyChanged("visibilityLoading");
                }
            }
        }
        private Visibility _visibilityVerify = Visibility.Collapsed;
        public Visibility visibilityVerify
        {
            get { return _visibilityVerify; }
            set
            {
                if (_visibilityVerify != value)
                {
                    _visibilityVerify = value;
                    OnPropertyChanged("visibilityVerify");
                }
            }
        }
        
        /// <summary>
        /// True while the ID/password panel is visible. Setting it true shows that panel and
        /// collapses the other two; setting it false collapses all three.
        /// </summary>
        public bool View1Show
        {
            get
            {
                if (visibilityIDPwd == Visibility.Visible)
                    return true;
                return false;
            }
            set
            {
                visibilityIDPwd = (value) ? Visibility.Visible : Visibility.Collapsed;
                visibilityLoading = Visibility.Collapsed;
                visibilityVerify = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Same pattern for the loading panel: true shows only the loading panel, false collapses
        /// all three, so View2Show = false leaves no panel visible.
        /// </summary>
        public bool View2Show
        {
            get
            {
                if (visibilityLoading == Visibility.Visible)
                    return true;
                return false;
            }
            set
            {
                visibilityIDPwd = Visibility.Collapsed;
                visibilityLoading = (value) ? Visibility.Visible : Visibility.Collapsed;
                visibilityVerify = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Same pattern for the verification-code panel, which LoginResult shows while it waits for
        /// the user to confirm a code.
        /// </summary>
        public bool View3Show
        {
            get
            {
                if (visibilityVerify == Visibility.Visible)
                    return true;
                return false;
            }
            set
            {
                visibilityIDPwd = Visibility.Collapsed;
                visibilityLoading = Visibility.Collapsed;
                visibilityVerify = (value) ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Set to true only in the SUCCESS branch of LoginResult, just before the dialog closes
        /// with DialogResult true.
        /// </summary>
        public bool isLogin { get; set; }
        private string _loginID = "";
        public string loginID
        {
            get { return _loginID; }
            set
            {
                _loginID = value;
                OnPropertyChanged("loginID");
            }
        }
        private bool _saveID;
        public bool saveID
        {
            get { return _saveID; }
            set
            {
                _saveID = value;
                OnPropertyChanged("saveID");
            }
        }
        private string _loadingMsg = "";
        public string loadingMsg
        {
            get { return _loadingMsg; }
            set
            {
                _loadingMsg = value;
                OnPropertyChanged("loadingMsg");
            }
        }
        /// <summary>
        /// Code typed into the verification panel; it enables Confirm when non-empty and is handed
        /// to SetVerifier after the wait in LoginResult ends.
        /// </summary>
        private string _verifyCode = "";
        public string verifyCode
        {
            get { return _verifyCode; }
            set
            {
                _verifyCode = value;
                OnPropertyChanged("verifyCode");
            }
        }

        private Visibility _visibilityYahoo = Visibility.Collapsed;        
        public Visibility VisibilityYahoo
        {
            get { return _visibilityYahoo; }
            set
            {
                if ( _visibilityYahoo != value )
                {
                    _visibilityYahoo = value;
                    OnPropertyChanged("VisibilityYahoo");
                }
            }
        }

        private Visibility _visibilityLotusnotes= Visibility.Collapsed;        
        public Visibility VisibilityLotusnotes
        {
            get { return _visibilityLotusnotes; }
            set
            {
                if ( _visibilityLotusnotes != value)
                {
                    _visibilityLotusnotes = value;
                    OnPropertyChanged("VisibilityLotusnotes");
                }
            }
        }

        private Visibility _visibilityGoogle = Visibility.Collapsed;        
        public Visibility VisibilityGoogle
        {
            get { return _visibilityGoogle; }
            set
            {
                if ( _visibilityGoogle != value)
                {
                    _visibilityGoogle = value;
                    OnPropertyChanged("VisibilityGoogle");
                }
                
            }
        }


        /// <summary>
        /// Selects the site from CONTACTS_ItemSelectText. Only "GOOGLE" and "YAHOO" set up the
        /// loading text, the entry panel and the site marker; any other value leaves all panels
        /// collapsed. A stored ID for the site is decrypted into loginID, and saveID is ticked so
        /// the user starts with the remembered account.
        /// </summary>
        public LoginPopupVM(SyncSettingObject setting)
        {
            SettingObject = setting;
            
            SyncSettingObject ssoTemp = SettingObject;
            _siteName = SettingObject.CONTACTS_ItemSelectText;
            if (_siteName == "GOOGLE")
            {
                loadingMsg = String.Format( Res.MNU_ToWebProgress, Res.MNU_Google);
                this.View1Show = true;
                _visibilityGoogle = Visibility.Visible;
                if (String.IsNullOrEmpty(ssoTemp.SYNC_Google_ID) == false)
                {
                    this.loginID = WebSync_CryptSettings.Unprotect(ssoTemp.SYNC_Google_ID);
                    this.saveID = true;
                }
            }
            else if (_siteName == "YAHOO")
            {
                loadingMsg = String.Format(Res.MNU_ToWebProgress, Res.MNU_Yahoo);
                this.View1Show = true;
                _visibilityYahoo = Visibility.Visible;
                if (this.View1Show && (String.IsNullOrEmpty(ssoTemp.SYNC_Yahoo_ID) == false))
                {
                    this.loginID = WebSync_CryptSettings.Unprotect(ssoTemp.SYNC_Yahoo_ID);
                    this.saveID = true;
                }
            }
        }

        
        /// <summary>
        /// Finalizer releases the timer if one is still held and drops the event and helper
        /// references.
        /// </summary>
        ~LoginPopupVM()
        {
            if (_waitEvent != null)
                _waitEvent = null;

            if (_syncHelp != null)
                _syncHelp = null;
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Win32 WinINet call. It reports whether the machine has an Internet connection and writes
        /// the connection kind into the flags argument.
        /// </summary>
        [DllImport("wininet.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool InternetGetConnectedState(
            ref InternetConnectionState lpdwFlags,
            int dwReserved);

        [Flags]
        private enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        /// <summary>
        /// Returns only the call's boolean result; the connection-kind flags written into
        /// description are not inspected. Any exception from the native call, such as a failure to
        /// load the DLL, is treated as offline.
        /// </summary>
        public bool IsConnectedToInternet()
        {
            InternetConnectionState description = 0;
            bool success = false;
            try
            {
                success = InternetGetConnectedState(ref description,0);
            }
            catch
            {
                success = false;
            }
            return success;
        }


        private RelayCommand _commandCancel = null;
        /// <summary>
        /// Cancel is always enabled and closes the dialog with a false result.
        /// </summary>
        public ICommand commandCancel
        {
            get
            {
                if (_commandCancel == null)
                    _commandCancel = new RelayCommand(commandCancel_Execute, (canExecute) => { return true; });

                return _commandCancel;
            }
        }

        public void commandCancel_Execute(object sender)
        {
            parent.DialogResult = false;
            parent.Close();
        }

        private RelayCommand _commandJoin = null;
        public ICommand commandJoin
        {
            get
            {
                if (_commandJoin == null)
                    _commandJoin = new RelayCommand(commandJoin_Execute, (canExecute) => { return true; });

                return _commandJoin;
            }
        }

        /// <summary>
        /// Opens the selected site's account registration page through explorer.exe; for any other
        /// site name it does nothing.
        /// </summary>
        public void commandJoin_Execute(object sender)
        {
            if (_siteName == "GOOGLE")
                System.Diagnostics.Process.Start("explorer.exe", "https://www.google.com/accounts/NewAccount");
            else if (_siteName == "YAHOO")
                System.Diagnostics.Process.Start("explorer.exe", "https://edit.yahoo.com/registration");
        }

        private RelayCommand _commandLogin = null;
        public ICommand commandLogin
        {
            get
            {
                if (_commandLogin == null)
                    _commandLogin = new RelayCommand(commandLogin_Execute, (canexecute) => { return commandLogin_CanExecute; });

                return _commandLogin;
            }
        }

        /// <summary>
        /// Enabled only when parent exists and both the ID and the password in the parent's box are
        /// non-empty.
        /// </summary>
        public bool commandLogin_CanExecute
        {
            get
            {
                if (parent == null) return false;

                if (!String.IsNullOrEmpty(loginID)
                    && !String.IsNullOrEmpty(parent.loginPwd))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Order matters. Connectivity is checked first, and when offline the dialog is closed with
        /// a false result instead of letting the user retry. The inputs are then validated again,
        /// since the command may run without CanExecute being consulted. Only after both checks
        /// does it switch to the loading panel and start the background login.
        /// </summary>
        public void commandLogin_Execute(object sender)
        {
            if (parent == null) return;

            //인터넷 연결 확인.
            string title = Res.MNU_Notice;
            if (IsConnectedToInternet() == false)
            {
                string msg = Res.MNU_WebSyncDisconnectNetwork;
                msg += "\n" + Res.MNU_WebSyncNeedConnectNetwork;
                KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, msg, title);
                parent.DialogResult = false;
                parent.Close();
                return;
            }

            if (String.IsNullOrEmpty(loginID) || String.IsNullOrEmpty(parent.loginPwd))
            {
                string msg = Res.MSG_WebSyncLoginInputData;
                msg += "\n" + Res.MSG_WebSyncLoginInputRetry;
                KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, msg, title);

                // Focuses the first empty field, checking the ID before the password.
                if (String.IsNullOrEmpty(loginID))
                    parent.txtbox_id.Focus();
                else
                    parent.txtbox_pwd.Focus();
                return;
            }

            this.View2Show = true;
            threadStart();
        }


        private RelayCommand _commandConfirm = null;
        public ICommand commandConfirm
        {
            get
            {
                if (_commandConfirm == null)
                    _commandConfirm = new RelayCommand(commandConfirm_Execute, (canexecute) => { return commandConfirm_CanExecute; });

                return _commandConfirm;
            }
        }

        public bool commandConfirm_CanExecute
        {
            get
            {
                if (!String.IsNullOrEmpty(verifyCode))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Releases the thread blocked in LoginResult's INPUT_VERIFY branch; if no verification
        /// prompt has created the event yet, it does nothing.
        /// </summary>
        public void commandConfirm_Execute(object sender)
        {
            if (_waitEvent != null)
                _waitEvent.Set();
        }

        AutoResetEvent _waitEvent = null;
        System.Threading.Timer _timer = null;
        string _siteName = "";

        /// <summary>
        /// Disposes and clears the timer before restarting the login, so a later callback that
        /// finds _timer null does not start a second thread.
        /// </summary>
        private void timerCallback_threadStart(Object state)
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
                threadStart();
            }
        }

        private void threadStart()
        {
            // A background thread does not keep the process alive if the application exits while
            // the login is still running.
            Thread thread = new Thread(threadLogin)
            {
                IsBackground = true,
            };
            thread.Start(this.parent);
        }

        SyncVM_Helper _syncHelp = null;
        /// <summary>
        /// Creates the helper lazily and keeps it across retries. LoginResult later uses this same
        /// instance for GetAuthInfos and SetVerifier, so the auth state from this login is what
        /// gets read back.
        /// </summary>
        private void threadLogin(object obj)
        {
            if (_syncHelp == null)
                _syncHelp = new SyncVM_Helper();
            _syncHelp.WebSyncLogin(_siteName, this.loginID, parent.loginPwd, LoginResult);
        }

        /// <summary>
        /// Last outcome passed to LoginResult; it is recorded before the parent null check, so
        /// callers see it even when no dialog is attached.
        /// </summary>
        public eLoginResult ResultState { get; set; }


        /// <summary>
        /// Save failures are logged and swallowed, so LoginResult still goes on to close the dialog
        /// after a failed write.
        /// </summary>
        public void PropertySettingSave()
        {
            try
            {
                Kies.Plugin.DeviceHost.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                KiesLogger.Log(String.Format("[SYNC] Properties Settings Saving Fail - {0}", ex.ToString()));
            }
        }

        /// <summary>
        /// Callback given to WebSyncLogin. UI work is queued with BeginInvoke on the dialog's
        /// dispatcher because the call may come from the login thread. BeginInvoke does not wait,
        /// so the INPUT_VERIFY block at the end runs on the calling thread right away. A result
        /// value outside the enum matches no branch and leaves the view unchanged.
        /// </summary>
        public void LoginResult(int result, string fullid)
        {
            eLoginResult value = (eLoginResult)result;
            ResultState = value;
            if (parent == null)
                return;

            //인터넷 연결 확인.
            if (!value.Equals(eLoginResult.SUCCESS) && IsConnectedToInternet() == false)
            {
                string caption = Res.MNU_Notice;
                string msg = Res.MNU_WebSyncDisconnectNetwork;
                msg += "\n" + Res.MNU_WebSyncNeedConnectNetwork;

                parent.Dispatcher.BeginInvoke(new Action(() =>
                {
                    KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, msg, caption);
                    parent.DialogResult = false;
                    parent.Close();
                }));

                return;
            }

            parent.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (value == eLoginResult.SUCCESS)
                {
                    // A non-empty full ID from the service replaces the typed ID before it is
                    // stored. An empty fullid keeps what the user entered.
                    if (!String.IsNullOrEmpty(fullid))
                    {
                        if (fullid != this.loginID)
                            this.loginID = fullid;
                    }

                    //SettingObject에 데이터 할당.
                    SyncSettingObject ssoTemp = SettingObject;
                    if (ssoTemp.CONTACTS_ItemSelectText == "GOOGLE")
                    {
                        ssoTemp.SYNC_Google_ID = WebSync_CryptSettings.Protect(loginID);
                        ssoTemp.SYNC_Google_Auth = WebSync_CryptSettings.Protect(parent.loginPwd);
                        this.PropertySettingSave();
                        if (SettingObject != null)
                        {
                            SettingObject.SYNC_Google_ID = ssoTemp.SYNC_Google_ID;
                            SettingObject.SYNC_Google_Auth = ssoTemp.SYNC_Google_Auth;
                        }
                    }
                    else if (ssoTemp.CONTACTS_ItemSelectText == "YAHOO")
                    {
                        if (_syncHelp != null)
                        {
                            // The helper's auth list is read by position: item 0 is the token, 1
                            // the secret, 2 the session handle and 3 the user GUID. With only two
                            // items, Session and Guid stay "" and are encrypted as empty strings;
                            // items beyond the fourth are ignored.
                            List<string> results = _syncHelp.GetAuthInfos() as List<string>;
                            int count = 0;
                            string Token = "", Secret = "", Session = "", Guid = "";
                            foreach (string item in results)
                            {
                                if (count == 0)
                                    Token = item;
                                else if (count == 1)
                                    Secret = item;
                                else if (count == 2)
                                    Session = item;
                                else if (count == 3)
                                    Guid = item;
                                count++;
                            }
                            // ID, password and the four tokens are encrypted with
                            // WebSync_CryptSettings.Protect before settings are saved. If
                            // _syncHelp is null, nothing is stored for YAHOO but the dialog still
                            // closes as successful.
                            ssoTemp.SYNC_Yahoo_ID = WebSync_CryptSettings.Protect(this.loginID);
                            ssoTemp.SYNC_Yahoo_Auth = WebSync_CryptSettings.Protect(parent.loginPwd);
                            ssoTemp.SYNC_Yahoo_AuthToken = WebSync_CryptSettings.Protect(Token);
                            ssoTemp.SYNC_Yahoo_AuthTokenSecret = WebSync_CryptSettings.Protect(Secret);
                            ssoTemp.SYNC_Yahoo_AuthSessionHandle = WebSync_CryptSettings.Protect(Session);
                            ssoTemp.SYNC_Yahoo_AuthUserGuid = WebSync_CryptSettings.Protect(Guid);

                            this.PropertySettingSave();
                            if (SettingObject != null)
                            {
                                //copy memory
                                SettingObject.SYNC_Yahoo_ID = ssoTemp.SYNC_Yahoo_ID;
                                SettingObject.SYNC_Yahoo_Auth = ssoTemp.SYNC_Yahoo_Auth;
                                SettingObject.SYNC_Yahoo_AuthToken = ssoTemp.SYNC_Yahoo_AuthToken;
                                SettingObject.SYNC_Yahoo_AuthTokenSecret = ssoTemp.SYNC_Yahoo_AuthTokenSecret;
                                SettingObject.SYNC_Yahoo_AuthSessionHandle = ssoTemp.SYNC_Yahoo_AuthSessionHandle;
                                SettingObject.SYNC_Yahoo_AuthUserGuid = ssoTemp.SYNC_Yahoo_AuthUserGuid;
                            }
                        }
                    }

                    this.isLogin = true;
                    parent.DialogResult = true;
                    parent.Close();
                }
                else if (value == eLoginResult.NETWORD_FAIL)
                {
                    string title = Res.MNU_Notice;
                    string msg = Res.MSG_WebSyncLoginConnectFail;
                    msg += "\n" + Res.MSG_WebSyncLoginConnectFailRetry;
                    KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, msg, title);
                    parent.DialogResult = false;
                    parent.Close();
                }
                else if (value == eLoginResult.WRONG_IDPWD || value == eLoginResult.UNKNOWN_ERROR)
                {
                    string title = Res.MNU_Notice;
                    if ((Common.DeviceServiceLib.DeviceDataService.RegistryManager.Region.ToUpperInvariant() == "KR") && (_siteName == "YAHOO"))
                    {
                        YahooLoginFailNotice popupContents = new YahooLoginFailNotice();
                        Kies.UI.Dialogs.KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, popupContents, title, true);
                    }
                    else
                    {
                        string msg = Res.MSG_WebSyncLoginNoMatch;
                        msg += "\n" + Res.MSG_WebSyncLoginNotMatchRetry;
                        msg += "\n" + Res.MSG_WebSyncLoginCreateAccount;
                        KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, msg, title);
                    }
                    this.View1Show = true;
                    parent.txtbox_id.SelectAll();
                    parent.txtbox_id.Focus();
                }
            }));

            // Blocks the calling thread until Confirm is pressed, then shows the loading panel and
            // hands the entered code to the helper.
            if (value == eLoginResult.INPUT_VERIFY)
            {
                this.View3Show = true;
                if (_waitEvent == null)
                    _waitEvent = new AutoResetEvent(false);

                // Reset discards a signal left by an earlier Confirm press, so WaitOne blocks
                // until the user confirms this prompt.
                _waitEvent.Reset();
                _waitEvent.WaitOne();
                this.View2Show = true;
                if (_syncHelp != null)
                    _syncHelp.SetVerifier(verifyCode);
            }
        }
    }
}
