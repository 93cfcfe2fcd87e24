/*
 * A settings page that lists web services as ListData rows in ui_lsvService, with daum.net first
 * only under the ko-KR culture and Youtube.com always present, plus a Flickr show-panel checkbox.
 * Checkbox, username and password handlers set IsModified, which turns on the Apply button of the
 * enclosing SettingMainWindow. ReadFromRegistry rebuilds the rows from RegistryManager and
 * snapshots them into dataTempForPageMove, which ReadPasswordFromData copies back; WriteToRegistry
 * persists each row's show flag and user ID. Row index 0 maps to Daum only under ko-KR, and every
 * other index maps to YouTube. Attached properties let a PasswordBox's Password be bound.
 */
namespace CalleVex.Widget.Setting {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using CalleVex.UI.Common;
    using CalleVex.Media;
    using CalleVex.UI.Events;
    using CalleVex.UI.Dialogs;
    using CalleVex.Common.Util;

    /// <summary>
    /// One service row: use flag, display name, auto-login flag, user name and password. The
    /// setters raise no change notification.
    /// </summary>
    public class ListData
    {
        private bool            _isServiceUse;
        private string          _serviceName;
        private bool            _isAutoLogin;
        private string          _userName;
        private string          _userPass;

        public bool IsServiceUse
        {
            get { return this._isServiceUse; }
            set { this._isServiceUse = value; }
        }

        public string Service
        {
            get { return this._serviceName ; }
            set { this._serviceName = value; }
        }

        public bool IsAutoLogin
        {
            get { return this._isAutoLogin; }
            set { this._isAutoLogin = value; }
        }

        public string User
        {
            get { return this._userName; }
            set { this._userName = value; }
        }

        public string Pass
        {
            get { return this._userPass; }
            set { this._userPass = value; }
        }

        /// <summary>
        /// Arguments follow the field order: use flag, name, auto-login, user, password.
        /// </summary>
        public ListData(bool bIsUse, string strName, bool bIsAutoLogin, string strUser, string strPass)
        {
            this._isServiceUse = bIsUse;
            this._serviceName = strName;
            this._isAutoLogin = bIsAutoLogin;
            this._userName = strUser;
            this._userPass = strPass;
        }
    }

    /// <summary>
    /// SettingService.xaml에 대한 상호 작용 논리를 가지고 있는 SettingService 클래스입니다. 
    /// </summary>
    public partial class SettingService : System.Windows.Controls.Page
    {
        #region [ Instance 변수 ]

        /// <summary>
        /// Each construction overwrites this, so it holds the most recently built page unless the
        /// Instance setter replaces it.
        /// </summary>
        private static SettingService _instance;

        /// <summary>
        /// Writing this public field directly skips the IsModified setter, so the Apply button is
        /// not enabled.
        /// </summary>
        public bool                   _isModified = false;

        #endregion

        #region [ 비밀 번호 암호화 ]

        //Encryption key - Change this to anything you want (16, 24 or 32 chars).
        private const string _rgbKey = "PLACEHOLDER_KEY_32_CHARACTERS_00";

        //IV (Initialization Vector) - Change this to anything you want.
        //Must be 16 bytes!
        private const string _rgbIV = "PLACEHOLDER_IV16";

        #endregion

        /// <summary>
        /// Rows shown in the list view. Handlers pair ListView container i with data[i], so this
        /// collection's order and count must match the view's items.
        /// </summary>
        public ObservableCollection<ListData> data = new ObservableCollection<ListData>();
        /// <summary>
        /// Snapshot of the rows taken by WritePasswordToData and restored by ReadPasswordFromData.
        /// Each row is copied into a new ListData, so edits to data leave the snapshot unchanged.
        /// </summary>
        public ObservableCollection<ListData> dataTempForPageMove = new ObservableCollection<ListData>();

        #region [ 비밀 번호 ]

        /// <summary>
        /// Attached string, default empty, pushed into PasswordBox.Password by
        /// OnPasswordPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
                "Password", typeof(string), typeof(SettingService), new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));


        /// <summary>
        /// When set true on a PasswordBox, Attach subscribes PasswordChanged so typing flows back
        /// into the Password attached property.
        /// </summary>
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
                "Attach", typeof(bool), typeof(SettingService), new PropertyMetadata(false, Attach));

        /// <summary>
        /// Flag that PasswordChanged sets while it copies the box text, so
        /// OnPasswordPropertyChanged does not write the value back into the box it came from.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached(
                "IsUpdating", typeof(bool), typeof(SettingService));



        #endregion

        /// <summary>
        /// Builds the default rows, leaves the Flickr panel checked with its ID combo empty and
        /// disabled, hooks Loaded, and registers itself as the static instance.
        /// </summary>
        public SettingService()
        {
            this.InitializeComponent();

            // Subscribed before the Add calls, so the first Add already assigns the list view's
            // ItemsSource.
            data.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(data_CollectionChanged);

            // Web Data
            if (RegistryManager.LanguageCulture == "ko-KR")
                data.Add(new ListData(true, "daum.net", false, "", ""));
            
            // YouTube is index 1 under ko-KR and index 0 otherwise. The Daum-or-YouTube choice by
            // index in the handlers depends on this order.
            data.Add(new ListData(true, "Youtube.com", false, "", ""));

            // Flickr
            this.ui_chbFickrShowPanel.IsChecked = true;
            this.ui_cbbFlickrID.Items.Clear();
            this.ui_cbbFlickrID.IsEnabled = false;

            this.Loaded += new RoutedEventHandler(SettingService_Loaded);
            _instance = this;
        }

        private bool _isLoaded = false;
        /// <summary>
        /// Loaded can fire each time the page rejoins the visual tree; the _isLoaded flag makes the
        /// margin shift happen only on the first load.
        /// </summary>
        void SettingService_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isLoaded)
            {
                /// korea가 아닌 일반 버젼의 daum.net의 경우 html쪽 ui에서 daum.net을 보여주지 않기 때문에 발생하는 문제이므로 margin조절해줌
                if (RegistryManager.LanguageCulture != "ko-KR")
                    ui_grdFlickr.Margin = new Thickness(0, 61, 0, 0);
                _isLoaded = true;
            }
        }

        /// <summary>
        /// Runs on every Add and Clear and points ItemsSource at data again.
        /// </summary>
        void data_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.ui_lsvService.ItemsSource = data;
        }

        #region [ Property ]

        /// <summary>
        /// Setting true searches up the visual tree for SettingMainWindow and enables its Apply
        /// button. Setting false only clears the flag and leaves the button enabled. If no such
        /// window is found, only the flag changes.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set 
            {
                if (value)
                {
                    SettingMainWindow mainWindow = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (mainWindow != null)
                        mainWindow.ui_btnApply.IsEnabled = true;
                }

                _isModified = value; 
            }
        }

        #endregion [ Property ]

        #region [ static Function ]
        
        /// <summary>
        /// Lazily creates a page when none exists. Since the constructor also assigns _instance,
        /// the getter normally returns the last page built.
        /// </summary>
        public static SettingService Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new SettingService();
                }
                return SettingService._instance; 
            }
            set { _instance = value; }
        }

        #endregion

        #region [ Event ]

        /// <summary>
        /// Header "select all": for each row it sets IsServiceUse, ticks the row's auto-login
        /// checkbox, clears IsAutoLogin, unticks the row's login-check box, and then checks the
        /// Flickr panel.
        /// </summary>
        private void ui_chbColumnHeader_Checked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            for( int i = 0; i < this.ui_lsvService.Items.Count; i ++)
            {
                data[i].IsServiceUse = true;

                // ContainerFromIndex gives null for a row whose container has not been generated.
                // FindByName then returns null, the as-cast yields null, and that row's checkbox
                // is skipped while its data is still updated.
                FrameworkElement obj1 = FindByName("ui_chbAutoLoginCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                CheckBox chb1 = obj1 as CheckBox;
                if (chb1 != null)
                    chb1.IsChecked = true;
                data[i].IsAutoLogin = false;
                
                FrameworkElement obj2 = FindByName("ui_chbOnlyCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                CheckBox chb2 = obj2 as CheckBox;
                if (chb2 != null)
                    chb2.IsChecked = false;
            }
            this.ui_chbFickrShowPanel.IsChecked = true;
        }

        /// <summary>
        /// Mirror of the checked handler: clears every row's use flag and auto-login, unticks both
        /// row checkboxes, and unchecks the Flickr panel.
        /// </summary>
        private void ui_chbColumnHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            for (int i = 0; i < this.ui_lsvService.Items.Count; i++)
            {
                data[i].IsServiceUse = false;

                FrameworkElement obj1 = FindByName("ui_chbAutoLoginCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                CheckBox chb1 = obj1 as CheckBox;
                if (chb1 != null)
                    chb1.IsChecked = false;
                data[i].IsAutoLogin = false;

                FrameworkElement obj2 = FindByName("ui_chbOnlyCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                CheckBox chb2 = obj2 as CheckBox;
                if (chb2 != null)
                    chb2.IsChecked = false;
            }
            this.ui_chbFickrShowPanel.IsChecked = false;
        }

        private void ui_btnFlickrDel_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Sends a Flickr WEB_LOGIN request through WidgetEventAgent with an empty ID and password.
        /// The page is marked modified before the request goes out.
        /// </summary>
        private void ui_btnFlickrAdd_Click(object sender, RoutedEventArgs e)
        {
            //플리커추가버튼 클릭
            IsModified = true;

            TowebLogInEventArgs args = new TowebLogInEventArgs();
            args.Destination = WidgetEventDestination.SETTING_TOWEB;
            args.EventName = WidgetEventName.WEB_LOGIN;
            args.TargetSite = RegistryManager.SettingToWebType.SETTING_FLICKER;
            args.ID = "";
            args.Password = "";

            WidgetEventAgent.CallEvent(this, args);
        }

        private void ui_btnFlickrSel_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Finds which row's username box raised the event by scanning each container, clears that
        /// row's auto-login and unticks its login-check box, then stops at the first match.
        /// </summary>
        private void ui_tbxUsername_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsModified = true;
            for (int i = 0; i < this.ui_lsvService.Items.Count; i ++)
            {
                FrameworkElement obj = FindByName("ui_tbxUsername", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                if (obj.Equals(sender))
                {
                    data[i].IsAutoLogin = false;

                    obj = FindByName("ui_chbOnlyCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                    CheckBox chb = obj as CheckBox;
                    chb.IsChecked = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Same row lookup as the username handler, matched against the row's PasswordBox.
        /// </summary>
        private void ui_tbxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            for (int i = 0; i < this.ui_lsvService.Items.Count; i ++)
            {
                FrameworkElement obj = FindByName("ui_tbxPassword", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                if (obj.Equals(sender))
                {
                    data[i].IsAutoLogin = false;

                    obj = FindByName("ui_chbOnlyCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                    CheckBox chb = obj as CheckBox;
                    chb.IsChecked = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Clicking a row's auto-login checkbox clears that row's IsAutoLogin and unticks its
        /// login-check box.
        /// </summary>
        private void ui_chbAutoLoginCheck_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            for (int i = 0; i < this.ui_lsvService.Items.Count; i++)
            {
                FrameworkElement obj = FindByName("ui_chbAutoLoginCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                if (obj.Equals(sender))
                {
                    data[i].IsAutoLogin = false;

                    obj = FindByName("ui_chbOnlyCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                    CheckBox chb = obj as CheckBox;
                    chb.IsChecked = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Acts only when the box becomes checked. It sends a login request for the clicked row and
        /// reads args.Result right after CallEvent returns. On an ID/password or network error it
        /// shows a popup and unticks the box. Otherwise it writes every row's show flag and user ID
        /// to the registry and shows the apply notice.
        /// </summary>
        private void ui_chbOnlyCheck_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
            if (((CheckBox)sender).IsChecked.Value)
            {
                TowebLogInEventArgs args = new TowebLogInEventArgs();

                for (int i = 0; i < this.ui_lsvService.Items.Count; i++)
                {
                    FrameworkElement obj = FindByName("ui_chbOnlyCheck", (ListViewItem)this.ui_lsvService.ItemContainerGenerator.ContainerFromIndex(i));
                    if (obj.Equals(sender))
                    {
                        // Example: under ko-KR with rows [daum, Youtube], a click on row 1 gives i
                        // = 1 and targets YouTube. Under any other culture the single row sits at
                        // i = 0, the culture test fails, and YouTube is targeted.
                        if (i == 0 && RegistryManager.LanguageCulture == "ko-KR")
                        {
                            args.Destination = WidgetEventDestination.SETTING_TOWEB;
                            args.TargetSite = RegistryManager.SettingToWebType.SETTING_DAUM;
                            args.ID = data[i].User;
                            // The password is sent as the Base64 output of EncryptString; an empty
                            // password is sent as an empty string.
                            args.Password = EncryptString(data[i].Pass);
                        }
                        else
                        {
                            args.Destination = WidgetEventDestination.SETTING_TOWEB;
                            args.TargetSite = RegistryManager.SettingToWebType.SETTING_YOUTUBE;
                            args.ID = data[i].User;
                            args.Password = EncryptString(data[i].Pass);
                        }

                        break;
                    }
                }

                WidgetEventAgent.CallEvent(this, args);
                if (args.Result == TowebLoginResult.TOWEB_LOGIN_ERROR_ID_PW)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Common.Resources.Res.WEB_MSG_LoginErr_IDPW, Common.Resources.Res.WEB_Login, MessageBoxOption.ResultOK);
                    ((CheckBox)sender).IsChecked = false;
                }
                else if (args.Result == TowebLoginResult.TOWEB_LOGIN_ERROR_NETWORK)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, Common.Resources.Res.WEB_MSG_LoginErr_Network, Common.Resources.Res.WEB_Login, MessageBoxOption.ResultOK);
                    ((CheckBox)sender).IsChecked = false;
                }
                else
                {
                    // Same row-to-registry mapping as WriteToRegistry, except that the Flickr flag
                    // is not written here.
                    for (int i = 0; i < this.ui_lsvService.Items.Count; i++)
                    {
                        if (i == 0 && RegistryManager.LanguageCulture == "ko-KR")
                        {
                            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.SETTING_DAUM, data[i].IsServiceUse);
                            RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.SETTING_DAUM, data[i].User);
                        }
                        else
                        {
                            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.SETTING_YOUTUBE, data[i].IsServiceUse);
                            RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.SETTING_YOUTUBE, data[i].User);
                        }
                    }
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Notify, Common.Resources.Res.SET_SERVICE_ApplyAfterStart, Common.Resources.Res.CMN_Ok, MessageBoxOption.ResultOK);
                }
            }
        }

        #endregion

        /// <summary>
        /// Only marks the page modified; WriteToRegistry reads the checkbox state later.
        /// </summary>
        private void ui_chbFickrShowPanel_Click(object sender, RoutedEventArgs e)
        {
            IsModified = true;
        }

        #region [ Region public function ]

        public void RegistryManager_RegistryChanged()
        {

        }

        /// <summary>
        /// Sets every service and the Flickr panel back to shown, then writes to the registry,
        /// raises the registry-changed notice, and reads back. The write must come before the read,
        /// or the read would bring back the old values. The read-back rebuilds rows with auto-login
        /// off and empty passwords.
        /// </summary>
        public void ResetUI()
        {
            IsModified = true;
            for (int i = 0; i < this.ui_lsvService.Items.Count; i++)
            {
                data[i].IsServiceUse = true;
            }
            this.ui_chbFickrShowPanel.IsChecked = true;

            WriteToRegistry();
            CalleVex.Common.Util.RegistryManager.CallRegistryChanged();
            ReadFromRegistry();
        }

        /// <summary>
        /// Clears the rows and rebuilds them from the registry with the same culture-dependent
        /// order as the constructor. IsAutoLogin is always false and Pass always empty, because the
        /// registry holds only the show flag and user ID.
        /// </summary>
        public void ReadFromRegistry()
        {
            data.Clear();
            if (RegistryManager.LanguageCulture == "ko-KR")
            {
                data.Add(new ListData(RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.SETTING_DAUM), "daum.net", false, RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.SETTING_DAUM), ""));
            }
            data.Add(new ListData(RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.SETTING_YOUTUBE), "Youtube.com", false, RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.SETTING_YOUTUBE), ""));

            // The snapshot is taken after the rebuild, so a later ReadPasswordFromData restores
            // these registry-loaded rows, including their empty passwords.
            WritePasswordToData();

            this.ui_chbFickrShowPanel.IsChecked = RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.SETTING_FLICKER);
        }
        /// <summary>
        /// Uses the same index mapping as the login handler: index 0 under ko-KR goes to Daum, and
        /// any other index goes to YouTube. Passwords are never written. The Flickr flag comes from
        /// the checkbox.
        /// </summary>
        public void WriteToRegistry()
        {
            for (int i = 0; i < this.ui_lsvService.Items.Count; i++)
            {
                if (i == 0 && RegistryManager.LanguageCulture == "ko-KR")
                {
                    RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.SETTING_DAUM, data[i].IsServiceUse);
                    RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.SETTING_DAUM, data[i].User);
                }
                else
                {
                    RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.SETTING_YOUTUBE, data[i].IsServiceUse);
                    RegistryManager.SetToWebUserID(RegistryManager.SettingToWebType.SETTING_YOUTUBE, data[i].User);
                }
            }
            RegistryManager.SetToWebShow(RegistryManager.SettingToWebType.SETTING_FLICKER, this.ui_chbFickrShowPanel.IsChecked.Value);
        }

        /// <summary>
        /// Dispatcher.Invoke runs the copy synchronously on the page's UI thread, so callers on
        /// other threads wait until the snapshot is complete.
        /// </summary>
        public void WritePasswordToData()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                this.dataTempForPageMove.Clear();
                foreach (ListData dataOld in data)
                {
                    this.dataTempForPageMove.Add(new ListData(dataOld.IsServiceUse, dataOld.Service, dataOld.IsAutoLogin, dataOld.User, dataOld.Pass));
                }
            }));
        }

        /// <summary>
        /// Replaces data with fresh copies of the snapshot. Each Add raises CollectionChanged, and
        /// the snapshot stays intact, so it can be restored again.
        /// </summary>
        public void ReadPasswordFromData()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                this.data.Clear();
                foreach (ListData dataOld in this.dataTempForPageMove)
                {
                    this.data.Add(new ListData(dataOld.IsServiceUse, dataOld.Service, dataOld.IsAutoLogin, dataOld.User, dataOld.Pass));
                }
            }));
        }

        #endregion [ Region public function ]

        #region [ Region private function ]

        /// <summary>
        /// Empty input is returned unchanged; the equality test does not catch null. Otherwise the
        /// text is written through a Rijndael encrypting stream and the result is Base64 encoded.
        /// With RijndaelManaged's default 16-byte block and PKCS7 padding, "abcde" becomes 16
        /// cipher bytes and 24 Base64 characters, and a 17-character ASCII input becomes 32 bytes
        /// and 44 characters.
        /// </summary>
        private string EncryptString(string inputText)
        {
            if (inputText == string.Empty) return inputText;

            //Set up the encryption objects
            #region Set up the encryption objects
            MemoryStream ms = null;
            CryptoStream cs = null;
            StreamWriter sw = null;
            RijndaelManaged RMCrypto = null;
            try
            {
                RMCrypto = new RijndaelManaged();
                    //Convert Key and IV into byte array.
                    RMCrypto.Key = Encoding.ASCII.GetBytes(_rgbKey);
                RMCrypto.IV = Encoding.ASCII.GetBytes(_rgbIV);
                ICryptoTransform encryptor = RMCrypto.CreateEncryptor(RMCrypto.Key, RMCrypto.IV);

                ms = new MemoryStream();

                cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
                sw = new StreamWriter(cs);
                
                sw.Write(inputText);
            }
            finally
            {
                //Clean up.
                #region Clean up.
                if (sw != null) sw.Close();
                if (cs != null) cs.Close();
                if (ms != null) ms.Close();
                if (RMCrypto != null) RMCrypto.Clear();

                #endregion
            }
            #endregion

            // MemoryStream.ToArray still returns the buffer after Close, so reading it here after
            // the finally block is valid.
            return System.Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// Inverse of EncryptString, using the same key and IV. Empty input is returned as is;
        /// input that is not Base64 makes FromBase64String throw a FormatException.
        /// </summary>
        private string DecryptString(string inputText)
        {
            if (inputText == string.Empty) return inputText;

            string rtn = "";
            //Set up the encryption objects
            #region Set up the encryption objects
            MemoryStream ms = null;
            CryptoStream cs = null;
            StreamReader sr = null;
            RijndaelManaged RMCrypto = null;

            try
            {
                RMCrypto = new RijndaelManaged();
                //Convert Key and IV into byte array.
                RMCrypto.Key = Encoding.ASCII.GetBytes(_rgbKey);
                RMCrypto.IV = Encoding.ASCII.GetBytes(_rgbIV);
                ICryptoTransform decryptor = RMCrypto.CreateDecryptor(RMCrypto.Key, RMCrypto.IV);

                byte[] init = System.Convert.FromBase64String(inputText);
                ms = new MemoryStream(init);

                cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
                sr = new StreamReader(cs);

                rtn = sr.ReadToEnd();
            }
            finally
            {
                //Clean up.
                #region Clean up.
                if (sr != null) sr.Close();
                if (cs != null) cs.Close();
                if (ms != null) ms.Close();
                if (RMCrypto != null) RMCrypto.Clear();

                #endregion
            }
            #endregion

            return rtn;
        }

        #region [ Visual Tree Search Function ]

        /// <summary>
        /// Depth-first search with an explicit stack that returns the first element whose Name
        /// matches, or null for a null root or no match. Children are pushed in order, so the last
        /// child is searched first. Visual children that are not FrameworkElements are skipped
        /// along with their subtrees. Searching within one row's container finds that row's own
        /// templated control.
        /// </summary>
        private FrameworkElement FindByName(string name, FrameworkElement root)
        {
            Stack<FrameworkElement> tree = new Stack<FrameworkElement>();
            if (root != null)
                tree.Push(root);

            while (tree.Count > 0)
            {
                FrameworkElement current = tree.Pop();
                if (current.Name == name)
                    return current;
 
                int count = VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; ++i)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(current, i);
                    if (child is FrameworkElement)
                        tree.Push((FrameworkElement)child);
                }
            }

            return null;
        }

        #endregion

        #region [ Password CallBack ]

        /// <summary>
        /// Static accessors that WPF and XAML use to read and set the Attach attached property on
        /// any element.
        /// </summary>
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        /// <summary>
        /// Removes the box's PasswordChanged handler before setting Password, so the write does not
        /// loop back into this property, then adds it again. The remove-then-add keeps at most one
        /// subscription. When the change came from PasswordChanged, IsUpdating is true and the
        /// write is skipped.
        /// </summary>
        static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            passwordBox.PasswordChanged -= PasswordChanged;

            if (!(bool)GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        /// <summary>
        /// Does nothing for elements that are not PasswordBoxes. Otherwise it sets the font size,
        /// then detaches the handler when the old value was true and attaches it when the new value
        /// is true, so switching to false unsubscribes.
        /// </summary>
        static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;

            if (passwordBox == null)
                return;

            passwordBox.FontSize = 9;

            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }
 
        /// <summary>
        /// Copies the typed text into the Password attached property. IsUpdating brackets the copy
        /// so OnPasswordPropertyChanged leaves the box alone.
        /// </summary>
        static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }

        #endregion

        #endregion
    }
}
