/*
 * Prompts for a device password and unlocks the device, either while connecting it
 * (ByConnectivity) or to lift a privacy lock, depending on _mode. The constructors pick the device
 * and connection. OnLoaded subscribes to the host SubFrame's PreviewClose and, unless
 * ConnectionLock is already Lost, calls InitService to set up the privacy-lock object. The OK
 * button either checks the password at once over a fastMTP connection (DCAProgID containing "DU"
 * on a composite device) or calls ConfirmPrivacyLock, whose outcome arrives in
 * _actionPrivacyLockResultHadler. On success, lock flags are set to Lost, UMSLockInfo and an
 * optional certificate key go to the registry, and the window closes through the dispatcher;
 * Cancel requests closing of COMBO connections.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;

using Microsoft.Win32;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for DeviceSecurityWindow.xaml
    /// </summary>
    public partial class DeviceSecurityWindow : UserControl
    {
        public IDevice _device;
        public IDeviceConnection _deviceConnection;
        /// <summary>
        /// Holds the latest CheckPassword outcome; only the "DU" composite paths of the OK button
        /// set it.
        /// </summary>
        public LockResponseInfo _lockState;
        private IDeviceManagement _deviceManager;
        /// <summary>
        /// Decides whether a successful unlock reconnects and opens the device, which lock flag a
        /// failed callback re-locks, and whether RequestClose closes COMBO connections.
        /// </summary>
        private SecureMode _mode;
        private IPrivacyLock _privacyLock;
        /// <summary>
        /// Created only in InitService, so the asynchronous ConfirmPrivacyLock path has a callback
        /// only after OnLoaded has run InitService.
        /// </summary>
        private ActionResultHandler _ActionPrivacyResultHandler;
        /// <summary>
        /// GetCertKey combines the callback in with += and the callback removes it once it reports
        /// completion.
        /// </summary>
        private ActionResultHandler _ActionCertResultHandler;

        /// <summary>
        /// Must be set by the host before Loaded fires, because OnLoaded subscribes to its
        /// PreviewClose without a null check.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }
        /// <summary>
        /// OK after a successful unlock, Cancel after the Cancel button; OnPreviewClose requests
        /// disconnection only for Cancel.
        /// </summary>
        public MessageBoxResult MsgBoxResult { get; set; }
        /// <summary>
        /// Registers no Loaded handler and sets no device, so none of the unlock logic runs for an
        /// instance built this way.
        /// </summary>
        public DeviceSecurityWindow()
        {
            InitializeComponent();
        }

        public DeviceSecurityWindow(IDevice device)
        {
            InitializeComponent();
            this.Loaded += OnLoaded;

            _device = device;
            
            // Prefers the connection returned by GetPCLinkConnection; if there is none, the loop
            // below keeps the last connection whose CompositeInfo is None, because it has no
            // break. If nothing matches either way, _deviceConnection stays null.
            _deviceConnection = GetPCLinkConnection(_device);
            if (_deviceConnection == null)
            {
                foreach (IDeviceConnection conn in _device.DeviceConnectionList)
                {
                    if (conn.CompositeInfo == CompositeInfo.None)
                    {
                        _deviceConnection = conn;
                    }
                }
            }

            _mode = SecureMode.ByConnectivity;
        }

        /// <summary>
        /// The device is taken from connection.Parent. The privacyLock passed in is replaced by
        /// InitService when OnLoaded runs, and stays in use only when ConnectionLock is already
        /// Lost.
        /// </summary>
        public DeviceSecurityWindow(IDeviceConnection connection, SecureMode mode,IPrivacyLock privacyLock)
        {
            InitializeComponent();
            this.Loaded += OnLoaded;

            _mode = mode;
            _deviceConnection = connection;
            _device = connection.Parent;
            this._privacyLock = privacyLock;
        }

        public void InitService()
        {
            _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
            // user can cancel while connecting device, so event handler must exsit to close window. 
            _deviceManager.ConnectionEvent += ConnectionEvent;

            _ActionPrivacyResultHandler = new ActionResultHandler(_actionPrivacyLockResultHadler);
            IDeviceDataService service = ServiceManager.Resolve<IDeviceDataService>();

            // A privacy-lock object is obtained for this connection and initialised with it.
            // OnPreviewClose and the Cancel button later DeInit it and null the field, so it is
            // released once.
            this._privacyLock = service.PrivacyLock(this._deviceConnection);

            _privacyLock.Init(this._deviceConnection);
        }

        private void ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            // Reacts only to CONNECTION_FAILED raised with this window's own device as sender; the
            // device is compared by reference.
            IDevice device = sender as IDevice;
            if (e.ErrorCode == DeviceManagementErrorCode.CONNECTION_FAILED && _device == device)
            {
                SubFrameInstance.ForcedClose(true);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            SubFrameInstance.PreviewClose+=new FeedbackEventHandler(OnPreviewClose);
           

            // An already-unlocked device shows only the new-password panel and hides Cancel.
            // InitService is skipped here, and the OK button in this state just closes the frame.
            if (_device.ConnectionLock == LockInfo.Lost)
            {
                this.ui_oldInputpassword.Visibility = System.Windows.Visibility.Hidden;
                this.ui_btnCancel.Visibility = System.Windows.Visibility.Hidden;
                this.ui_Newinputpassword.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // A missing DCAProgID becomes an empty string. The save checkbox is kept,
                // relabelled for auto-connection, only for IDs containing "DU", or containing
                // "MITSOBEX" when the model name starts with "SHW-"; otherwise it is hidden.
                string pointNo = (_deviceConnection.GetModelDBProperty("DCAProgID") ?? "").ToUpper();
                if (pointNo.Contains("DU") || (pointNo.Contains("MITSOBEX") && _device.ModelName.StartsWith("SHW-")))
                {
                    this.ui_chkSaveCertKey.Content = Res.PCW_SavePasswordAutoConnection;
                }
                else
                {
                    this.ui_chkSaveCertKey.Visibility = System.Windows.Visibility.Hidden;
                }
                this.InitService();
            }               
        }

        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {

            // The null check and the reset to null let this run after the Cancel button has
            // already released the lock without calling DeInit twice.
            if (this._privacyLock != null)
            {
                _privacyLock.DeInit();
                _privacyLock = null;
                
            }

            if(MsgBoxResult == MessageBoxResult.Cancel)
            {
                RequestClose();
            }

        }      

        private void CloseWindow()
        {
            // Queued at ContextIdle so that work already pending on the UI thread runs first. It
            // closes SubFrameInstance when set; otherwise it walks up the visual tree to the
            // nearest SubFrame.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            { 
                if (SubFrameInstance != null)
                {
                    SubFrameInstance.Close();
                    return;
                }

                SubFrame parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;                
                parent.Close();
            }));      

        }

        /// <summary>
        /// Asks the first fastMTP connection of the device. With no fastMTP connection, the result
        /// stays Failed and no check is made.
        /// </summary>
        private LockResponseInfo CheckPassword(string password)
        {            
            LockResponseInfo resultPassword = LockResponseInfo.Failed;

            foreach (IDeviceConnection connection in _device.DeviceConnectionList)
            {
                if (connection.ConnectionMode == ConnectionMode.fastMTP)
                {
                    resultPassword = connection.CheckPassword(password);
                    break;

                }
            }

            return resultPassword;
        }

        void WriteUMSLockInfo()
        {
            // develop for key: UMSLockInfo
            foreach (IDeviceConnection connection in _deviceConnection.Parent.DeviceConnectionList)
            {
                // Every connection except plain MTP, fastMTP included, gets UMSLockInfo "0" both
                // in the HKCU key for its ID ({0:D} writes ID 12 as "\12") and through the device
                // manager. _deviceManager is set only in InitService.
                if (connection.ConnectionMode != ConnectionMode.MTP)
                {
                    string sKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", connection.DeviceConnectionID);
                    Registry.SetValue(sKey, "UMSLockInfo", "0");
                    _deviceManager.SetConnectionProperty((uint)connection.DeviceConnectionID, "UMSLockInfo", "0");
                }
            }
        }

        /// <summary>
        /// Scans the list of _device and returns its last COMBO connection, or null when it has
        /// none.
        /// </summary>
        IDeviceConnection GetPCLinkConnection(IDevice device)
        {
            IDeviceConnection pclinkConnection = null;          
            
            foreach (IDeviceConnection connection in _device.DeviceConnectionList)
            {
                if (connection.ServiceMode == ServiceMode.COMBO)
                {

                    pclinkConnection = connection;
                }
            }

            return pclinkConnection;
            
        }

        private void RequestClose()
        {   
            // In PrivacyLock mode nothing happens. In ByConnectivity mode, each COMBO connection
            // is marked as disconnected from this window before its parent is asked to close it.
            if (_mode == SecureMode.ByConnectivity)
            {
                foreach (IDeviceConnection connection in _device.DeviceConnectionList)
                {
                    if (connection.ServiceMode == ServiceMode.COMBO)
                    {
                        _device.DisconnectVia = DisconnectionOrigin.DeviceSecurityWindow;
                        _device.Parent.TryToCloseReal(connection.DeviceConnectionID);
                    }
                }
            }

        }

        /// <summary>
        /// Deletes the privacy lock for the drive of every connection of the device.
        /// </summary>
        /// <param name="device"></param>
        private void RemovePrivacyLock(IDevice device)
        {
                string strDrive;
              
                foreach (IDeviceConnection connection in device.DeviceConnectionList)
                {
                    strDrive = connection.Drive;
                    
                    try
                    {
                        // Both ends lose parentheses, colons and backslashes, so "(E:\)" becomes
                        // "E" once TrimStart drops "(" and TrimEnd drops ")", "\" and ":".
                        char[] rchar = { '(', ')', ':', '\\' };

                        strDrive = strDrive.TrimStart(rchar);
                        strDrive = strDrive.TrimEnd(rchar);
                    }
                    catch (Exception) { }
                    
                    // A null Drive makes TrimStart throw; the empty catch swallows that and this
                    // check turns it into an empty string, so DeletePrivacyLockDrive still runs
                    // for that connection.
                    if (strDrive == null)
                    {
                        strDrive = string.Empty;
                    }

                    FileService_.DeletePrivacyLockDrive(strDrive);
                }
        }
        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            // With the connection lock already Lost, OK only closes the frame and no password is
            // checked.
            if (_device.ConnectionLock == LockInfo.Lost)
            {
                SubFrameInstance.Close();
                return;
            }
            
            string password = ui_pswPassword.Password;

            if (password.Length > 0)
            {
                if (_mode == SecureMode.ByConnectivity)
                {
                    string pointNo = (_deviceConnection.GetModelDBProperty("DCAProgID") ?? "").ToUpper();
                    // Composite devices with "DU" in DCAProgID are checked synchronously over
                    // fastMTP. All others go to ConfirmPrivacyLock, and the result is handled in
                    // _actionPrivacyLockResultHadler, which is why that branch returns at once.
                    if (pointNo.Contains("DU")&& _deviceConnection.Parent.IsCompositeDevice)
                    {
                        _lockState = CheckPassword(password);
                        if (_lockState == LockResponseInfo.Success)
                        {
                            //== lock 살린다.
                            if (ui_chkSaveCertKey.IsChecked == true)
                            {
                                GetCertKeyFromDM();
                            }
                            // Both lock flags are set to Lost before SetDeviceLockState,
                            // WriteUMSLockInfo and EnableDrive run. If EnableDrive fails, an error
                            // message appears and disconnection is requested, but the window stays
                            // open.
                            _device.ConnectionLock = LockInfo.Lost;
                            _device.PrivacyLock = LockInfo.Lost;

                            _deviceConnection.SetDeviceLockState();
                            WriteUMSLockInfo();
                            bool result = EnableDrive();
                            if (result)
                            {
                                this.MsgBoxResult = MessageBoxResult.OK;
                                _device.DelayOpen();
                                CloseWindow();
                            }
                            else
                            {
                                //== Drive Access Denined가 발생하였습니다. 접근 권한이 있는지 확인하고, 다시 시도해주세요.
                                this.ui_tbkNotiMsg.Text = Res.DIC_Security_Des3;
                                RequestClose();
                            }


                        }
                        else if (_lockState == LockResponseInfo.Failed)
                        {
                            //= ID/Pass워드가 일치하지 않습니다                         
                            _device.PrivacyLock = LockInfo.Locked;
                            // A wrong password marks the privacy lock Locked and clears the box so
                            // the user can retry.
                            this.ui_tbkNotiMsg.Text = Res.DIC_Security_Error1;
                            this.ui_pswPassword.Password = string.Empty;
                        }
                        else if (_lockState == LockResponseInfo.Lock)
                        {
                            //== 다시 시도할 수 있는 횟수를 넘겼습니다. 
                            _device.PrivacyLock = LockInfo.Locked;
                            // Once attempts are used up, input, OK and the checkbox are hidden and
                            // Cancel is relabelled OK, so Cancel (result Cancel and a
                            // disconnection request) is the only way out.
                            this.ui_tbkNotiMsg.Text = Res.DIC_Security_Error2;
                            this.ui_pswPassword.Password = string.Empty;
                            this.ui_pswPassword.Visibility = System.Windows.Visibility.Hidden;
                            this.ui_btnOk.Visibility = System.Windows.Visibility.Hidden;
                            this.ui_chkSaveCertKey.Visibility = System.Windows.Visibility.Hidden;
                            this.ui_btnCancel.Content = Res.CMN_Ok;
                            this.SubFrameInstance.Height = 200;
                        }
                    }
                    else
                    {
                        _privacyLock.ConfirmPrivacyLock(password, _ActionPrivacyResultHandler);
                        return;
                    }
                }
                else
                {


                     string pointNo = (_deviceConnection.GetModelDBProperty("DCAProgID") ?? "").ToUpper();
                    if (pointNo.Contains("DU")&& _deviceConnection.Parent.IsCompositeDevice)
                    {

                        _lockState = CheckPassword(password);

                        if (_lockState == LockResponseInfo.Success)
                        {
                        //== lock 해지한다.
                        // for ip over usb - deleting privacy Lock
                        RemovePrivacyLock(_deviceConnection.Parent);                        
                        this.WriteUMSLockInfo();
                        _device.PrivacyLock = LockInfo.Lost;

                        _deviceConnection.SetDeviceLockState();

                        this.MsgBoxResult = MessageBoxResult.OK;
                        if (ui_chkSaveCertKey.IsChecked == true)
                        {
                            if (pointNo.Contains("DU") && _deviceConnection.Parent.IsCompositeDevice)
                            {
                                GetCertKeyFromDM();
                                CloseWindow();
                            }
                            else
                            {
                            GetCertKey();
                            }
                        }
                        else
                        {
                            CloseWindow();
                        }
                        #region DM과 쓰레드 Sync가 안맞아 실행이 안되는 문제 
                        // reload할 복구파일이 container 내에 존재하는지 여부를 입력받기 위해
                        // Widget에게 복구파일이 있는지를 물어보고, 과정이 끝나면 창을 닫아준다.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new System.Action(() =>
                        {
                            _device.UnlockedByWidget();
                        }));

                        #endregion

                    }
                        else if (_lockState == LockResponseInfo.Failed)
                        {
                            //= ID/Pass워드가 일치하지 않습니다 
                            _device.PrivacyLock = LockInfo.Locked;
                            this.ui_tbkNotiMsg.Text = Res.DIC_Security_Error1;
                            this.ui_pswPassword.Password = string.Empty;
                        }
                        else if (_lockState == LockResponseInfo.Lock)
                        {
                            //== 다시 시도할 수 있는 횟수를 넘겼습니다. 
                            _device.PrivacyLock = LockInfo.Locked;
                            this.ui_tbkNotiMsg.Text = Res.DIC_Security_Error2;
                            this.ui_pswPassword.Password = string.Empty;
                            this.ui_pswPassword.Visibility = System.Windows.Visibility.Hidden;
                            this.ui_btnOk.Visibility = System.Windows.Visibility.Hidden;
                            this.ui_chkSaveCertKey.Visibility = System.Windows.Visibility.Hidden;
                            this.ui_btnCancel.Content = Res.CMN_Ok;
                            
                            this.SubFrameInstance.Height = 200;
                        }
                   
                    }
                    else
                    {
                        _privacyLock.ConfirmPrivacyLock(password, _ActionPrivacyResultHandler);
                        return;
                    }
                }
            }
            else
            {
                ui_tbkNotiMsg.Text = Res.DIC_Security_InputPass;
            }

        }

        /// <summary>
        /// Acts only on connections of composite smartphones. fastMTP connections just get
        /// SetDeviceProfile. MTP connections get their drive enabled by ID and then the profile
        /// set, and the first failed enable returns false, leaving later connections untouched.
        /// True is returned when no connection qualifies, and any exception shows its stack trace
        /// and counts as failure.
        /// </summary>
        private bool EnableDrive()
        {
            try
            {
                bool result = true;

                foreach (IDeviceConnection connection in _device.DeviceConnectionList)
                {
                    if (connection.Parent.IsCompositeDevice
                    && connection.Parent.DeviceSort == SortOfDevice.SmartPhone)
                    {
                        if (connection.ConnectionMode == ConnectionMode.fastMTP)
                        {
                            connection.SetDeviceProfile();
                        }
                        else if (connection.ConnectionMode == ConnectionMode.MTP)
                        {
                            bool bResult=connection.Parent.Parent.EnableDrive((uint)connection.DeviceConnectionID);
                            connection.SetDeviceProfile();
                            if (bResult==false)
                            {
                                result = false;
                                return result;        
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.StackTrace);
                return false;
            }
            
        }

        /// <summary>
        /// Receives the ConfirmPrivacyLock outcome: true means the password was accepted. The
        /// device manager and UMSLockInfo are touched only for "DU" composite devices and the
        /// connectivity mode.
        /// </summary>
        private void _actionPrivacyLockResultHadler(bool isEnd)
        {
            if (isEnd)
            {
                _device.ConnectionLock = LockInfo.Lost;
                string pointNo = (_deviceConnection.GetModelDBProperty("DCAProgID") ?? "").ToUpper();
                if (pointNo.Contains("DU") && _deviceConnection.Parent.IsCompositeDevice)
                {
                    WriteUMSLockInfo();
                }
                if (_mode == SecureMode.ByConnectivity)
                {

                    // In connectivity mode the device is connected through the device manager and
                    // marked opened, and ConnectionLock is set to Lost again afterwards.
                    _deviceManager.ConnectBySecurityWindow( _device);
                    _device.Opened();
                   
                    _device.ConnectionLock = LockInfo.Lost;
                }
                _device.PrivacyLock = LockInfo.Lost;
                _deviceConnection.SetDeviceLockState();
                this.MsgBoxResult = MessageBoxResult.OK;
                // For non-"DU" devices the certificate key is fetched asynchronously and the
                // window closes in _actionCertResultHandler; every other route closes it here.
                if (ui_chkSaveCertKey.IsChecked == true)
                {
                    if (pointNo.Contains("DU") && _deviceConnection.Parent.IsCompositeDevice)
                    {
                        GetCertKeyFromDM();
                        CloseWindow();
                    }
                    else
                    {
                        GetCertKey();
                    }
                }
                else
                {
                    CloseWindow();
                }
                #region DM과 쓰레드 Sync가 안맞아 실행이 안되는 문제 
                // reload할 복구파일이 container 내에 존재하는지 여부를 입력받기 위해
                // Widget에게 복구파일이 있는지를 물어보고, 과정이 끝나면 창을 닫아준다.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new System.Action(() =>
                 {
                     _device.UnlockedByWidget();
                 }));

                #endregion
            }
            else
            {
                // On rejection the password box is cleared and only the lock flag belonging to the
                // current mode is set back to Locked.
                this.ui_pswPassword.Password = string.Empty;
                if (_mode == SecureMode.ByConnectivity)
                {
                    _device.ConnectionLock = LockInfo.Locked;
                }
                else
                {
                    _device.PrivacyLock = LockInfo.Locked;
                }
                _deviceConnection.SetDeviceLockState();
                this.ui_tbkNotiMsg.Text = Res.DIC_Security_Error1;
            }
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The Cancel result is set before the frame is force-closed, and _privacyLock is
            // nulled first, so a later OnPreviewClose skips DeInit.
            MsgBoxResult = MessageBoxResult.Cancel;

            // ... and we hide the screen, we don't got get security ! 
            RequestClose();
            
            if (this._privacyLock != null)
            {
                _privacyLock.DeInit();
                _privacyLock = null;
            }

			SubFrameInstance.ForcedClose(true);
        }


        #region certificate
        private void GetCertKey()
        {
            // The callback is added with += on each call; _actionCertResultHandler removes it when
            // it reports completion.
            _ActionCertResultHandler += new ActionResultHandler(_actionCertResultHandler);
            _privacyLock.GetCertKey(_ActionCertResultHandler);
        }

        private void GetCertKeyFromDM()
        {
            // Uses this connection's ID when it is fastMTP, otherwise the first fastMTP sibling.
            // With none, the ID stays 0 and the key is still requested and stored under 0.
            int connectionID = 0;
            if (_deviceConnection.ConnectionMode == ConnectionMode.fastMTP)
            {
                connectionID = _deviceConnection.DeviceConnectionID;
            }
            else
            {

                foreach (IDeviceConnection connection in _deviceConnection.Parent.DeviceConnectionList)
                {
                    if (connection.ConnectionMode == ConnectionMode.fastMTP)
                    {
                        connectionID = connection.DeviceConnectionID;
                        break;
                    }
                }
            }
            string certKey = _deviceConnection.Parent.Parent.RequestCertKey((uint)connectionID);
            string sKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", connectionID);

            if (sKey != null && sKey != string.Empty)
            {
                // The key returned for that connection ID is stored as CERTKEY under the HKCU key
                // named by the same ID.
                Registry.SetValue(sKey, "CERTKEY", certKey);
            }

        }

        private void _actionCertResultHandler(bool isEnd)
        {
            // A false result is ignored, which leaves the window open. Removing an equal delegate
            // (same target and method) takes out the one added in GetCertKey.
            if (isEnd)
            {
                #region certificate
                _ActionCertResultHandler -= new ActionResultHandler(_actionCertResultHandler);
                #endregion
                CloseWindow();
            }
        }
        #endregion

    }
}
