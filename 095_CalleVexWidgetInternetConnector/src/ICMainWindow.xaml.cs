/*
 * Provides a WPF control that picks a connected phone acting as a modem and dials a dial-up (RAS)
 * internet connection through it, using a COM RAS wrapper held in _RAS. On first load it scans the
 * device manager for modem connections that pass CheckSupportIC, fills the device combo from
 * _DeviceList and reads saved connection profiles from an XML file; a profile is matched to the
 * selected device by DeviceName. Connecting runs through RasInternetConnect, which writes a
 * phonebook entry and releases the device's connections; when the modem connection reports it is
 * open again, OpenStateEvent sees _mainState == TryToRASConnect and dials through TryRasConnect.
 * RAS state callbacks are queued onto the dispatcher, where they update the status text and
 * InternetStatus, and InternetStatus drives the toggle button and status images. On close the
 * profile list is written back to disk, and connection IDs kept in _clodedDeviceIDs are reopened
 * through the device manager.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using System.Xml.Serialization;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;

namespace CalleVex.Widget.InternetConnector
{
    /// <summary>
    /// ICMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ICMainWindow : UserControl
    {
        /// <summary>
        /// Host frame, read from an inherited dependency property on first load; InitSubFrame and
        /// OnClosed attach and detach its close and caption-menu handlers.
        /// </summary>
        private SubFrame _frame = null;

        /// <summary>
        /// Device manager service, resolved again by each InitEvent call, so it is refreshed on
        /// every reload of the control.
        /// </summary>
        private IDeviceManagement _deviceManager = null;
        /// <summary>
        /// Kept in a field so that DeInitEvent can unsubscribe the same delegate instance that
        /// InitEvent subscribed.
        /// </summary>
        private WidgetEventHandler _widgetEventHandler = null;
        public CultureInfo _cultureinfo;

        /// <summary>
        /// Full path of the saved profile XML, set once by SetFileLocation in the constructor and
        /// used by both load and save.
        /// </summary>
        private string _connectionProfileLocation = "";
        /// <summary>
        /// Pairs each added device entry with the IDs of every connection of its parent device.
        /// DeviceDisconnected_Event uses these IDs to tell whether a disconnect event belongs to
        /// the current device.
        /// </summary>
        public ObservableCollection<MobileDeviceItem> _MobileItems = new ObservableCollection<MobileDeviceItem>();
        /// <summary>
        /// Items source of the device combo. It is a plain List with no change notifications, so
        /// RefleshDeviceCombo calls Items.Refresh after each add or remove.
        /// </summary>
        public List<MobileDeviceInfoItem> _DeviceList = new List<MobileDeviceInfoItem>();
        public List<CountryName> _countryName = new List<CountryName>();
        public List<ProviderName> _providerName = new List<ProviderName>();
        /// <summary>
        /// Profile collection. LoadConnectionProfile replaces it from XML, UpdateConnectionSetting
        /// swaps in the current item by ConnectName, and SaveConnectionProfile writes it back on
        /// close.
        /// </summary>
        public ConnectionSettingItems _connectionSettings = new ConnectionSettingItems();
        /// <summary>
        /// Profile chosen for _currentDevice by SetCurrentSettingItem. When it is null the toggle
        /// click opens the settings window instead of dialing.
        /// </summary>
        public ConnectionSettingItem _currentSettingItem = null;
        public MobileDeviceInfoItem _currentDevice = null;
        public RASWraperLib.Ras _RAS = new RASWraperLib.RasClass();
        /// <summary>
        /// Set to false by the first tick of _connectTimer. The second tick then finds it false and
        /// stops the timer.
        /// </summary>
        private bool _isConnectTimer = true;
        /// <summary>
        /// Stays true until _connectTimer has ticked twice after a connected state. While it is
        /// true, RAS state 7 changes no status text in DisplayLogsForSuccess.
        /// </summary>
        private bool _isConnecting = true;

        public DBManagerForIC _dbManager = new DBManagerForIC();

        /// <summary>
        /// Armed by DisplayLogsForError; its tick calls _RAS.OpenConnect once and then disables
        /// itself. DisconnectDevice disarms it.
        /// </summary>
        private DispatcherTimer _disConnectTimer = new DispatcherTimer();
        /// <summary>
        /// Started when RAS reports the connected state (8192). Its ticks clear _isConnectTimer and
        /// then _isConnecting.
        /// </summary>
        private DispatcherTimer _connectTimer = new DispatcherTimer();
        /// <summary>
        /// Connection IDs of the parent device most recently passed to AddDeviceInfo. OpenRequest
        /// asks the device manager to reopen each one, but only while _isOpenRequest is true.
        /// </summary>
        private List<uint> _clodedDeviceIDs = new List<uint>();

        /// <summary>
        /// Backing field of InternetStatus. _RAS_RasError writes it directly, which skips the
        /// setter's toggle and image updates.
        /// </summary>
        private InternetConnectState _internetState = InternetConnectState.DisConnected;
        /// <summary>
        /// Drives OpenStateEvent: TryToRASConnect makes a reopened modem connection dial, and any
        /// other value treats the open event as a removal. The scan methods set it to
        /// NotSupportDevice, which makes RefleshDeviceCombo show the not-supported text.
        /// </summary>
        private ICWOperation _mainState = ICWOperation.TryToRASConnect;

        /// <summary>
        /// True from construction until the first Loaded event, which runs the one-time setup.
        /// </summary>
        private bool _isFirstStart = false;
        /// <summary>
        /// Set to false when AddDeviceInfo rebuilds _clodedDeviceIDs, and set to true when
        /// OpenStateEvent sees one of those IDs open normally. OpenRequest acts only while it is
        /// true.
        /// </summary>
        private bool _isOpenRequest = false;

        #region Dependency Property
        /// <summary>
        /// Registered under the name "ConnectButtonState" with default false. The CLR property of
        /// that name below computes its value from InternetStatus and does not read this
        /// registration.
        /// </summary>
        public static readonly DependencyProperty CanConnectButtonWorking = DependencyProperty.Register(
            "ConnectButtonState",
            typeof(bool),
            typeof(ICMainWindow),
            new FrameworkPropertyMetadata(false, OnCanConnectButtonWorking)
            );

        private static void OnCanConnectButtonWorking(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Constructor & Event Handler & SubFrame Event Handler
        /// <summary>
        /// Registers the event hooks before the first load. _isFirstStart makes the first Loaded
        /// event run the full setup, and SetFileLocation must run before any profile load or save.
        /// </summary>
        public ICMainWindow()
        {
            InitializeComponent();
            InitEvent();
            _isFirstStart = true;

            SetFileLocation();

            ui_cmbDevice.ItemsSource = _DeviceList;

        }

        /// <summary>
        /// Subscribes to widget events and to the RAS error and state events. Because Loaded calls
        /// it again after each unload, it is always paired with DeInitEvent so that handlers are
        /// not stacked.
        /// </summary>
        private void InitEvent()
        {
            _deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();

            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;

            _RAS.add_RasError(new RASWraperLib._IRasEvents_RasErrorEventHandler(_RAS_RasError));
            _RAS.add_RasState(new RASWraperLib._IRasEvents_RasStateEventHandler(_RAS_RasState));
        }

        /// <summary>
        /// Undoes InitEvent. It runs on every Unloaded event, so while the control is unloaded no
        /// RAS callbacks reach it.
        /// </summary>
        private void DeInitEvent()
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;

            _RAS.remove_RasError(new RASWraperLib._IRasEvents_RasErrorEventHandler(_RAS_RasError));
            _RAS.remove_RasState(new RASWraperLib._IRasEvents_RasStateEventHandler(_RAS_RasState));
        }

        /// <summary>
        /// Builds the profile path from a fixed subfolder of the machine-wide application data
        /// folder. Directory.CreateDirectory does nothing when the folder already exists, and it
        /// ensures the later File.Create in SaveConnectionProfile has a folder to write to.
        /// </summary>
        private void SetFileLocation()
        {
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            folderPath += @"\Quavilor\Kies\InternetConnector\";
            _connectionProfileLocation = folderPath + "ConnectionProfile.xml";

            Directory.CreateDirectory(folderPath);
        }

        /// <summary>
        /// Reads the host frame from the MainSubFrameProperty value on this control and hooks its
        /// preview-close, closed and caption-menu events. It is called once, from the first Loaded
        /// event.
        /// </summary>
        private void InitSubFrame()
        {
            _frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);

            _frame.PreviewClose += OnPreviewClose;
            _frame.Closed += OnClosed;
            _frame.PopupCaptionContextMenu += OnPopupCaptionContextMenu;
        }

        /// <summary>
        /// Setup runs only on the first load. Later loads reinstall the event hooks and recheck
        /// whether the settings link can be used.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The first pass clears the flag at once, so this setup block cannot run twice even
            // when the control is loaded again.
            if (_isFirstStart)
            {
                _isFirstStart = false;
                InternetStatus = InternetConnectState.DisConnected;

                // The order matters here: the tooltips and frame hooks come first, then the
                // country names and profiles, and then GetServiceModules. The device scan may
                // select a device, which calls SetCurrentSettingItem, and that needs
                // _connectionSettings to be loaded already.
                Install_Tooltip();
                InitSubFrame();

                LoadCurrentCountryName();

                // Profiles are loaded unless a current device is WiMAX or PAN. On first load
                // _currentDevice is normally still null, because devices are scanned afterwards.
                if (_currentDevice == null || (_currentDevice.DeviceConnection.ConnectionMode != ConnectionMode.WiMAX) 
                    && (_currentDevice.DeviceConnection.ConnectionMode != ConnectionMode.BT_PAN))
                {
                    LoadConnectionProfile();
                }
                GetServiceModules();

                // Assigns the same list instance that the constructor already set.
                ui_cmbDevice.ItemsSource = _DeviceList;
            }
            else
            {
                InitEvent();
            }

            // With no device selected there is no profile to edit, so the settings link stays
            // disabled until ui_cmbDevice_SelectionChanged enables it.
            if (_currentDevice == null)
            {
                ui_hlSetting.IsEnabled = false;
            }
        }

        /// <summary>
        /// Event hooks are removed on every unload and installed again on the next load.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DeInitEvent();
        }

        /// <summary>
        /// Acts only when the disconnected ID belongs to the current device and the internet state
        /// is Connected. It then hangs up, resets the modem link through InitDM and
        /// DisconnectDevice, disables the combo and drops the device from both lists.
        /// </summary>
        private void DeviceDisconnected_Event(object sender, DeviceManagementEventArgs args)
        {
            bool isRemoveDevice = false;

            foreach (MobileDeviceItem item in this._MobileItems)
            {
                // Only the entry of the current device is checked. The outer break after it ends
                // the scan whether or not an ID matched.
                if (item.item == this._currentDevice)
                {
                    foreach (int id in item._deviceID)
                    {
                        if (args.DeviceID == id && _internetState == InternetConnectState.Connected)
                        {
                            isRemoveDevice = true;
                            // Removing from _MobileItems inside the foreach is only allowed
                            // because both loops break right after it, so the enumerator is not
                            // advanced over the changed collection.
                            _MobileItems.Remove(item);
                            break;
                        }
                    }
                    break;
                }
            }

            if (isRemoveDevice)
            {
                // Unsubscribes from the same parent-of-parent object that
                // ui_cmbDevice_SelectionChanged subscribed to. _currentDevice is still set here,
                // so this call and the RAS calls below can use its connection.
                _currentDevice.DeviceConnection.Parent.Parent.DisConnectedEvent -= DeviceDisconnected_Event;

                RasInternetDisconnect();
                InternetStatus = InternetConnectState.DisConnected;

                // InitDM and DisconnectDevice both read _currentDevice.DeviceConnection, so they
                // must run before the device entry is removed from _DeviceList below.
                InitDM();
                DisconnectDevice();

                DisableDevice();

                // The device entry is matched by its connection object, not by ID. The break again
                // keeps the removal from disturbing the foreach.
                foreach (MobileDeviceInfoItem deviceItem in this._DeviceList)
                {
                    if (deviceItem.DeviceConnection == _currentDevice.DeviceConnection)
                    {
                        _DeviceList.Remove(deviceItem);
                        break;
                    }
                }
                this.ui_cmbDevice.ItemsSource = _DeviceList;
            }
        }

        /// <summary>
        /// A non-null selection subscribes to the device's disconnect event, makes the item current
        /// and looks up its profile. RefleshDeviceCombo setting SelectedIndex = 0 also lands here.
        /// </summary>
        private void ui_cmbDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MobileDeviceInfoItem SelectItem = ui_cmbDevice.SelectedItem as MobileDeviceInfoItem;
            if (SelectItem != null)
            {
                // Subscribes on each selection. DeviceDisconnected_Event removes the handler only
                // when it actually tears down a device.
                SelectItem.DeviceConnection.Parent.Parent.DisConnectedEvent += DeviceDisconnected_Event;

                _currentDevice = SelectItem;
                // SetCurrentSettingItem decides whether the toggle button is enabled: it is
                // enabled when a profile matches the device's DeviceName and left disabled
                // otherwise.
                SetCurrentSettingItem();

                ui_btnPopSetting.IsEnabled = true;
                ui_hlSetting.IsEnabled = true;
            }
            else
            {
                ui_hlSetting.IsEnabled = false;
            }
        }

        public void OnClosed(System.Object sender, EventArgs args)
        {
            _frame.PopupCaptionContextMenu -= OnPopupCaptionContextMenu;
        }

        public void OnPopupCaptionContextMenu(object sender, RoutedEventArgs args)
        {
        }

        #endregion

        /// <summary>
        /// Sets the reconnect timer to 2000 ticks, which is 0.2 milliseconds because TimeSpan(long)
        /// counts 100-nanosecond ticks. It starts disabled and hooks Reconnect_Timer;
        /// DisplayLogsForError is what arms it.
        /// </summary>
        private void InitReConnectTimer()
        {
            _disConnectTimer.Interval = new System.TimeSpan(2000);
            _disConnectTimer.IsEnabled = false;
            _disConnectTimer.Tick += new System.EventHandler(Reconnect_Timer);
        }

        /// <summary>
        /// Runs on each tick of _connectTimer, once a second. First tick: _isConnectTimer goes from
        /// true to false and nothing else happens. Second tick: the flag is already false, so the
        /// timer stops and _isConnecting becomes false.
        /// </summary>
        private void Connect_Timer(object sender, System.EventArgs e)
        {
            if (_isConnectTimer == false)
            {
                _connectTimer.IsEnabled = false;
                _isConnecting = false;
            }
            _isConnectTimer = false;
        }

        /// <summary>
        /// Handles a device-management event for a whole device by walking each of its connections.
        /// Modem-type connections that support this feature, in Modem or MBADapter mode on a device
        /// that is not a tablet, are registered; any other connection sets _mainState to
        /// NotSupportDevice. An unplug only refreshes the combo.
        /// </summary>
        private void ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            if (e.ErrorCode == DeviceManagementErrorCode.Normal)
            {
                IDevice Parent = (IDevice)sender;
                foreach (var connection in Parent.DeviceConnectionList)
                {
                    if (connection.TypeOfDevice == ConnectedDeviceType.Modem)
                    {
                        if (connection.CheckSupportIC())
                        {
                            // An MBADapter connection passes this check but AddDeviceInfo adds
                            // only Modem-mode entries to the lists. For such a connection only
                            // _clodedDeviceIDs is rebuilt.
                            if ((connection.ConnectionMode == ConnectionMode.Modem || connection.ConnectionMode == ConnectionMode.MBADapter)
                                && connection.Parent.DeviceSort != SortOfDevice.TabletPC)
                            {
                                // IsExistPhone runs first. For a device that is already known it
                                // swaps in the new connection object and resets the state, so
                                // AddDeviceInfo is not reached and no duplicate entry is added.
                                bool isExist = IsExistPhone(connection);
                                // Removing the handler before adding it leaves exactly one
                                // subscription on this connection, however many times the device
                                // reconnects.
                                connection.OpenStateEvent -= this.OpenStateEvent;
                                connection.OpenStateEvent += this.OpenStateEvent;

                                if (isExist == false)
                                {
                                    AddDeviceInfo(connection);
                                }
                            }
                            else if(connection.ConnectionMode == ConnectionMode.WiMAX)
                            {
                                _mainState = ICWOperation.NotSupportDevice;
                            }
                            else if (connection.ConnectionMode == ConnectionMode.OBEX)
                            {
                                _mainState = ICWOperation.NotSupportDevice;
                            }
                            else if (connection.ConnectionMode == ConnectionMode.BT_PAN)
                            {
                                _mainState = ICWOperation.NotSupportDevice;
                            }

                           
                        }
                        else
                        {
                            _mainState = ICWOperation.NotSupportDevice;
                        }
                    }
                    else
                    {
                        _mainState = ICWOperation.NotSupportDevice;
                    }
                }

                // A connection checked later in the loop can overwrite _mainState, so the
                // not-supported text shown by RefleshDeviceCombo depends on the last connection
                // that set it.
                RefleshDeviceCombo();
            }

            else if (e.ErrorCode == DeviceManagementErrorCode.Unplugged)
            {
               RefleshDeviceCombo();
            }

        }

        /// <summary>
        /// Runs when a registered connection reports that it has opened. In TryToRASConnect mode a
        /// Modem connection dials once and then unsubscribes; in any other mode the open event
        /// removes the device entry. Errors are caught and their stack trace is shown in a message
        /// box.
        /// </summary>
        private void OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            try
            {
                if (e.ErrorCode == DeviceConnectionErrorCode.Normal)
                {
                    IDeviceConnection Connection = sender as IDeviceConnection;

                    // RasInternetConnect sets TryToRASConnect after it releases the device. The
                    // next normal open of the modem connection is therefore the signal to dial.
                    if (_mainState == ICWOperation.TryToRASConnect)
                    {
                        if (Connection.ConnectionMode == ConnectionMode.Modem)
                        {
                            TryRasConnect();
                            // The handler is removed only after TryRasConnect, so later open
                            // events from this connection do not dial again.
                            Connection.OpenStateEvent -= this.OpenStateEvent;
                        }
                    }
                    else
                    {
                        _mainState = ICWOperation.DeviceDisconnected;
                        DeleteDeviceInfo(Connection);
                    }

                    // If this connection is one of the recorded IDs, OpenRequest is allowed to
                    // reopen the recorded connections later, for example on toggle or close.
                    foreach (uint id in _clodedDeviceIDs)
                    {
                        if (id == Connection.DeviceConnectionID)
                        {
                            _isOpenRequest = true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// Dials with the current profile. Precondition: _currentDevice and _currentSettingItem are
        /// non-null. For a Bluetooth device it enables the DUN service and rewrites the phonebook
        /// entry with the returned modem name. When the APN is set it first claims the port through
        /// ToPhone, and then dials by profile name; any zero return ends as Disconnected with a
        /// warning.
        /// </summary>
        private void TryRasConnect()
        {
            ui_tbSetting.Visibility = Visibility.Collapsed;

            int nDCID = _currentDevice.DeviceConnection.DeviceConnectionID;
            int pID = Process.GetCurrentProcess().Id;


            if (_currentDevice.DeviceConnection.Parent.IsBluetoothMode)
            {
                MessageBoxPopupSayOk(MessageType.WARNING, string.Format(Res.ICW_MSG_Confirm_DUNConnect, "Modem"));

                int telID = 0;
                string ModemName = "";  
                // Both values come back through ref parameters. telID keeps 0 and ModemName stays
                // empty if the call does not fill them.
                _currentDevice.DeviceConnection.EnableBluetoothDUNService(ref telID, ref ModemName);

                if (telID > 0)
                {
                    // Stores the returned ID as a device property only when it is positive. A zero
                    // or negative value leaves the property unchanged.
                    _currentDevice.DeviceConnection.SetDeviceDBProperty("ModemCID", telID.ToString());
                }

                // The Bluetooth modem name must be set before CreatePhonebook, which reads
                // ModemName from the same item.
                this._currentSettingItem.ModemName = ModemName;
                
                bool result = CreatePhonebook();
                if (result == false)
                {
                    DisplayLogsForError("Ras Create Phone Failed");
                    return;
                }
            }

            // ToPhone runs only when the profile has an APN; an empty or null APN skips it and
            // goes straight to RasConnect.
            if (ISCDMA() == false)
            {
                int pSuccess = _RAS.ToPhone(nDCID, pID);
                if (pSuccess == 0)
                {
                    InternetStatus = InternetConnectState.DisConnected;
                    MessageBoxPopupSayOk(MessageType.WARNING, Res.ICW_MSG_USED_OTHERAPP);
                    return;
                }
            }

            // The RAS connection is looked up by the profile's ConnectName, the same name
            // CreatePhonebook used as the entry name.
            string sProfileName = _currentSettingItem.ConnectName;
            int nSuccess = _RAS.RasConnect(sProfileName);
            if (nSuccess == 0)
            {
                InternetStatus = InternetConnectState.DisConnected;
                MessageBoxPopupSayOk(MessageType.WARNING, Res.ICW_MSG_RAS_FAILED);
                // RasInternetDisconnect overwrites the status text with its own success or failure
                // message after the warning is shown.
                RasInternetDisconnect();
            }
        }

        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
           
        }

        private void ui_btnSetting_Click(object sender, RoutedEventArgs e)
        {
            PopupSettingWindow();
        }

        #region Change State
        /// <summary>
        /// Looks for a stored entry with the same DeviceConnectionID. Each match gets the new
        /// connection object, the state resets to DeviceConnected with the internet state
        /// Disconnected, and the toggle is re-enabled. The loop does not break, so every matching
        /// entry is updated.
        /// </summary>
        private bool IsExistPhone(IDeviceConnection connection)
        {
            bool isExist = false;
            foreach (MobileDeviceInfoItem Item in _DeviceList)
            {
                IDeviceConnection idevice = Item.DeviceConnection;
                if (idevice.DeviceConnectionID == connection.DeviceConnectionID)
                {
                    isExist = true;
                    Item.DeviceConnection = connection;
                    _mainState = ICWOperation.DeviceConnected;
                    InternetStatus = InternetConnectState.DisConnected;
                    UpdateSetting();
                }
            }
            return isExist;
        }

        /// <summary>
        /// Creates a device entry only for a Modem-mode connection on a device that is not a
        /// tablet, and makes it the current device. For any modem-type connection it then rebuilds
        /// _clodedDeviceIDs from all connections of the parent device.
        /// </summary>
        private void AddDeviceInfo(IDeviceConnection connection)
        {
            if (connection.TypeOfDevice == ConnectedDeviceType.Modem)
            {
                if (connection.ConnectionMode == ConnectionMode.Modem
                    && connection.Parent.DeviceSort != SortOfDevice.TabletPC)
                {
                    MobileDeviceItem deviceItem = new MobileDeviceItem();
                    MobileDeviceInfoItem Item = new MobileDeviceInfoItem();

                    deviceItem.item = Item;
                    foreach (IDeviceConnection connect in connection.Parent.DeviceConnectionList)
                    {
                        // Records every sibling connection ID, not just the modem's. A disconnect
                        // event for any connection of the device then matches in
                        // DeviceDisconnected_Event.
                        deviceItem._deviceID.Add(connect.DeviceConnectionID);
                    }
                    Item.DeviceConnection = connection;
                    // The newest device becomes current here, before any combo selection happens.
                    // RefleshDeviceCombo later selects index 0, which may be a different entry.
                    _currentDevice = Item;

                    _DeviceList.Add(Item);
                    _MobileItems.Add(deviceItem);

                    _mainState = ICWOperation.DeviceConnected;
                }

                IDevice parent = connection.Parent;
                // The list holds only the latest device's connections. Adding a second device
                // replaces the IDs of the first.
                _clodedDeviceIDs.Clear();
                foreach (var c in parent.DeviceConnectionList)
                {
                    _clodedDeviceIDs.Add((uint)c.DeviceConnectionID);
                    // The flag is cleared inside the loop, so it ends up false whenever the parent
                    // device has at least one connection. An empty list leaves it unchanged.
                    _isOpenRequest = false;
                }
            }
        }

        /// <summary>
        /// Removes the entry whose connection object is the given one. If that entry is current,
        /// the current device and profile are cleared too, so later code sees no selection.
        /// </summary>
        private void DeleteDeviceInfo(IDeviceConnection connection)
        {
            if (connection.TypeOfDevice == ConnectedDeviceType.Modem)
            {
                if (connection.ConnectionMode == ConnectionMode.Modem )
                {
                    foreach (MobileDeviceInfoItem Item in _DeviceList)
                    {
                        if (Item.DeviceConnection == connection)
                        {
                            if (_currentDevice == Item)
                            {
                                _currentDevice = null;
                                _currentSettingItem = null;
                            }
                            
                            // Removing inside the foreach is safe only because of the break that
                            // follows.
                            _DeviceList.Remove(Item);

                            break;
                        }
                    }
                }
                // Refreshes the combo for any modem-type connection, even when no entry was
                // removed.
                RefleshDeviceCombo();
            }

        }
        // 장치 속성 변경 
        private void UpdateDeviceInfo(IDeviceConnection connection)
        {
           
        }

        /// <summary>
        /// Redraws the combo from _DeviceList, which does not notify changes. With at least one
        /// entry it enables the combo and selects the first one, which fires
        /// ui_cmbDevice_SelectionChanged. With none it shows the no-device state.
        /// </summary>
        private void RefleshDeviceCombo()
        {           
            ui_cmbDevice.Items.Refresh();

            if (ui_cmbDevice.Items.Count > 0)
            {
                EnableDevice();
                // Setting index 0 makes the first entry current through the selection handler,
                // regardless of which device AddDeviceInfo made current.
                ui_cmbDevice.SelectedIndex = 0;
            }
            if (ui_cmbDevice.Items.Count == 0)
            {
                DisableDevice();
            }

            // Runs after EnableDevice or DisableDevice, so the not-supported text replaces the
            // status message they just set.
            if (_mainState == ICWOperation.NotSupportDevice)
            {
                DisplayLogsForState(Res.ICW_MSG_NOTSUPPORT_DEVICE);
            }
        }

        /// <summary>
        /// Shows the connected image when InternetStatus is Connected and the not-connected image
        /// in every other state, including Connecting.
        /// </summary>
        private void SetStatusImage()
        {
            if (InternetStatus == InternetConnectState.Connected)
            {
                ui_imgMoblieNo.Visibility = Visibility.Collapsed;
                ui_imgMoblie.Visibility = Visibility.Visible;
            }
            else
            {
                ui_imgMoblieNo.Visibility = Visibility.Visible;
                ui_imgMoblie.Visibility = Visibility.Collapsed;
            }
        }

        private void EnableDevice()
        {
            SetStatusImage();

            ui_cmbDevice.IsEditable = false;
            ui_cmbDevice.IsEnabled = true;
            ui_cmbDevice.Text = "";
            DisplayLogsForState(Res.ICW_MSG_MAIN_DESC);
        }
        /// <summary>
        /// Makes the combo editable so that its Text can show the no-device string. It also
        /// disables the toggle button, and the explicit collapse hides the connected image whatever
        /// SetStatusImage chose.
        /// </summary>
        private void DisableDevice()
        {
            ui_cmbDevice.IsEditable = true;
            ui_cmbDevice.IsEnabled = false;
            ui_cmbDevice.Text = Res.ICW_NO_DEVICE;
            DisplayLogsForState(Res.ICW_MSG_NO_MODEM_DEVICE);

            SetStatusImage();

            ui_imgMoblie.Visibility = Visibility.Collapsed;
            ui_btnToggleConnect.IsEnabled = false;
        }

        #endregion

        #region IC Functional Methods

        /// <summary>
        /// Scans every device known to the device manager at startup and applies nearly the same
        /// filter as ConnectionEvent. One specific display name is rejected outright, and only
        /// Modem mode is accepted here, not MBADapter. It ends with a combo refresh.
        /// </summary>
        private void GetServiceModules()
        {
            foreach (IDevice device in _deviceManager.DeviceList)
            {
                foreach (IDeviceConnection connection in device.DeviceConnectionList)
                {
                    if (connection.TypeOfDevice == ConnectedDeviceType.Modem)
                    {
                        if (connection.CheckSupportIC())
                        {
                            // This check comes before the mode checks, so a device with this
                            // display name is never registered, even in Modem mode.
                            if (connection.DeviceDisplayName == "GT-I6500U")
                            {
                                _mainState = ICWOperation.NotSupportDevice;
                            }
                            else if (connection.ConnectionMode == ConnectionMode.Modem
                                && connection.Parent.DeviceSort != SortOfDevice.TabletPC)
                            {
                                bool isExist = IsExistPhone(connection);

                                // This adds the handler without removing it first, unlike
                                // ConnectionEvent.
                                connection.OpenStateEvent += this.OpenStateEvent;

                                if (isExist == false)
                                {
                                    AddDeviceInfo(connection);
                                }
                            }
                            else if (connection.ConnectionMode == ConnectionMode.WiMAX)
                            {
                                _mainState = ICWOperation.NotSupportDevice;
                            }
                            else if (connection.ConnectionMode == ConnectionMode.OBEX)
                            {
                                _mainState = ICWOperation.NotSupportDevice;
                            }
                            else if (connection.ConnectionMode == ConnectionMode.BT_PAN)
                            {
                                _mainState = ICWOperation.NotSupportDevice;
                            }
                        }
                        else
                        {
                            _mainState = ICWOperation.NotSupportDevice;
                        }
                    }
                    else
                    {
                        _mainState = ICWOperation.NotSupportDevice;
                    }

                }
            }
            RefleshDeviceCombo();
        }
        /// <summary>
        /// Builds a provider-and-phone-number query for one country, sorted by provider name,
        /// together with the column names to read, and passes both to the database manager.
        /// </summary>
        public void LoadAPNInfosFromNTProvider()
        {

            string referName = "select PhoneNumber,[Provider Name] from APN where Country='USA' order by [Provider Name] asc";

            List<string> resName = new List<string>();
            resName.Add("[Provider Name]");
            resName.Add("[PhoneNumber]");

            _dbManager.GetValue(referName, resName);
        }
        /// <summary>
        /// Converts the UI culture to its LCID in four-digit uppercase hex and loads the matching
        /// country names into _countryName. Example: LCID 1033 is 0x409, which ToString("X4") pads
        /// to "0409".
        /// </summary>
        public void LoadCurrentCountryName()
        {
            _cultureinfo = new CultureInfo(RegistryManager.LanguageCulture);

            int lcid = _cultureinfo.LCID;
            string lcidhex = lcid.ToString("X4");

            _dbManager.LoadCountryName(lcidhex, _countryName);

        }
        public void LoadProviderName(string country)
        {
            // Cleared first so that choosing another country replaces the provider list instead of
            // adding to it.
            _providerName.Clear();

            _dbManager.LoadProviderDB(country, _providerName);
        }
        /// <summary>
        /// Returns a new settings item filled from the network database row with the given id.
        /// </summary>
        public ConnectionSettingItem LoadNetworkProvider(int id)
        {
            ConnectionSettingItem item = new ConnectionSettingItem();

            _dbManager.LoadNetworkDB(id, item);

            return item;
        }


        #endregion

        #region IC Connection Profile Methods
        /// <summary>
        /// Deserializes the whole profile collection from the XML file when it exists. If there is
        /// no file, or any exception occurs, the existing collection is kept, which after
        /// construction is the empty default.
        /// </summary>
        public void LoadConnectionProfile()
        {
            try
            {
                if (File.Exists(_connectionProfileLocation))
                {
                    FileStream XmlStream = File.OpenRead(_connectionProfileLocation);
                    XmlSerializer Serializer = new XmlSerializer(typeof(ConnectionSettingItems));
                    _connectionSettings = (ConnectionSettingItems)Serializer.Deserialize(XmlStream);
                    XmlStream.Close();
                }
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// Replaces the stored profile that has the same ConnectName as the current one, or adds
        /// the current one if none matches; the replaced profile moves to the end of the
        /// collection. Precondition: _currentSettingItem is non-null. Nothing is saved to disk
        /// until SaveConnectionProfile runs on close.
        /// </summary>
        public void UpdateConnectionSetting()
        {
            foreach (ConnectionSettingItem item in _connectionSettings)
            {
                if (item.ConnectName == _currentSettingItem.ConnectName)
                {
                    // The break right after the Remove keeps the foreach from advancing over the
                    // changed collection.
                    _connectionSettings.Remove(item);
                    break;
                }
            }
            _connectionSettings.Add(_currentSettingItem);
        }
        /// <summary>
        /// File.Create overwrites any previous file, so the file always holds the full current
        /// collection. Any failure is swallowed.
        /// </summary>
        private void SaveConnectionProfile()
        {
            try
            {
                FileStream XmlStream = File.Create(_connectionProfileLocation);
                XmlSerializer Serializer = new XmlSerializer(typeof(ConnectionSettingItems));
                Serializer.Serialize(XmlStream, _connectionSettings);
                XmlStream.Close();
            }
            catch (System.Exception)
            {

            }
        }
        #endregion

        /// <summary>
        /// Opens the settings view in a message-box frame and gives it a reference to this control.
        /// When the frame closes, SettingWindowClosed redisplays the current profile.
        /// </summary>
        private void PopupSettingWindow()
        {
            Settings SettingWindow = new Settings();
            SettingWindow._MainWindow = this;
            MessageBoxFrame Frame = new MessageBoxFrame(SettingWindow, Res.ICW_WIDGET_NAME);
            SettingWindow.SubFrameInstance = Frame;

            Frame.Closed += new SubFrameCloseEventHandler(SettingWindowClosed);

            WidgetEventAgent.PopupSubFrame(this, Frame, true);
        }

        /// <summary>
        /// Refreshes the profile summary after the settings window closes. It shows nothing if no
        /// profile is current.
        /// </summary>
        private void SettingWindowClosed(object obj, SubFrameCloseEventArgs args)
        {
            DisplayCurrentSetting();
        }

        /// <summary>
        /// Initializes the RAS link for the current connection ID and this process ID. A zero
        /// return shows a plain message box and is not otherwise handled; callers continue either
        /// way.
        /// </summary>
        private void InitDM()
        {
            int nDCID = _currentDevice.DeviceConnection.DeviceConnectionID;
            int pID = Process.GetCurrentProcess().Id;

            int nSuccess = _RAS.InitConnetion(nDCID, pID);
            if (nSuccess == 0)
            {
                System.Windows.MessageBox.Show("InitDM failed");
            }
        }

        /// <summary>
        /// Releases the current device before dialing. It makes up to five passes; each pass
        /// disconnects RAS for every non-modem connection of the same device whose GetDeviceID
        /// returns 1, then checks the modem connection itself. It returns true as soon as the modem
        /// connection returns 1 and is disconnected, and false if none of the five passes sees 1.
        /// </summary>
        private bool DisconnectDeviceConnectionRAS()
        {
            int nDeviceConnectionId = _currentDevice.DeviceConnection.DeviceConnectionID;
            List<int> ConnectionIDList = new List<int>();

            if (_currentDevice.DeviceConnection.Parent.DeviceConnectionList.Count != 0)
            {
                foreach (IDeviceConnection dc in _currentDevice.DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (dc.ConnectionMode != ConnectionMode.Modem)
                    {
                        ConnectionIDList.Add(dc.DeviceConnectionID);
                    }
                }
            }
            
            int pID = Process.GetCurrentProcess().Id;
            int loopCount = 5;
            int RasDeviceID;
            int otherRasDeviceID;
            bool result = false;

            for (int i = 0; i < loopCount; i++)
            {
                foreach (int otherConnection in ConnectionIDList)
                {
                    otherRasDeviceID = _RAS.GetDeviceID(otherConnection, pID);
                    if (otherRasDeviceID == 1)
                    {
                        _RAS.Disconnect();
                    }
                }

                RasDeviceID = _RAS.GetDeviceID(nDeviceConnectionId, pID);
                if (RasDeviceID == 1)
                {
                    _RAS.Disconnect();
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Same retry loop as DisconnectDeviceConnectionRAS, but its list holds only the current
        /// connection. In a pass where GetDeviceID returns 1 the loop disconnects once, then checks
        /// the same ID again and disconnects a second time if it still returns 1. It also disarms
        /// the reconnect timer.
        /// </summary>
        private bool DisconnectDevice()
        {
            int nDeviceConnectionId = _currentDevice.DeviceConnection.DeviceConnectionID;
            List<int> ConnectionIDList = new List<int>();
            ConnectionIDList.Add(nDeviceConnectionId);


            int pID = Process.GetCurrentProcess().Id;
            int loopCount = 5;
            bool result = false;

            for (int i = 0; i < loopCount; i++)
            {
                int otherRasDeviceID;
                foreach (int otherConnection in ConnectionIDList)
                {
                    otherRasDeviceID = _RAS.GetDeviceID(otherConnection, pID);
                    if (otherRasDeviceID == 1)
                    {
                        _RAS.Disconnect();
                    }
                }

                
                int RasDeviceID = _RAS.GetDeviceID(nDeviceConnectionId, pID);
                if (RasDeviceID == 1)
                {
                    _RAS.Disconnect();
                    result = true;
                    break;
                }
            }

            _disConnectTimer.IsEnabled = false;

            return result;
        }

        #region Message Popup
        private void MessageBoxPopupSayOk(MessageType msgType, string msg)
        {
            WidgetEventAgent.MessageBoxPopup(this, msgType, msg, Res.ICW_WIDGET_NAME, MessageBoxOption.OK);
        }
        /// <summary>
        /// Shows a yes/no box and returns the user's choice. The toggle click dials only on Yes.
        /// </summary>
        private MessageBoxResult MessageBoxPopupSayYes(MessageType msgType, string msg)
        {
            MessageBoxResult _result = WidgetEventAgent.MessageBoxPopup(this, msgType, msg, Res.ICW_WIDGET_NAME, MessageBoxOption.YESNO);
            return _result;
        }
        #endregion

        #region Check CDMA APN Empty
        /// <summary>
        /// Returns true when the profile has no APN, whether it is an empty string or null.
        /// TryRasConnect then skips the ToPhone port claim. Precondition: _currentSettingItem is
        /// non-null.
        /// </summary>
        private bool ISCDMA()
        {
            if (_currentSettingItem.APN == "" || _currentSettingItem.APN == null)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region ToopTip
        /// <summary>
        /// Attaches a hover tip above the device combo and another above the connect toggle, each
        /// with a title and body from resources.
        /// </summary>
        private void Install_Tooltip()
        {
            TipGuide tipGuide = new TipGuide(ui_cmbDevice);
            tipGuide.Subject = Res.ICW_TT_CHOICE_TITLE;
            tipGuide.Description = Res.ICW_TT_CHOICE_BODY;
            tipGuide.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            ui_cmbDevice.SetValue(TipGuideManager.TipGuideProperty, tipGuide);


            TipGuide tipGuide2 = new TipGuide(ui_btnToggleConnect);
            tipGuide2.Subject = Res.ICW_TT_CONNECT_DISCONNECT_TITLE;
            tipGuide2.Description = Res.ICW_TT_CONNECT_DISCONNECT_BODY;
            tipGuide2.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            ui_btnToggleConnect.SetValue(TipGuideManager.TipGuideProperty, tipGuide2);

        }
        #endregion

        /// <summary>
        /// One-shot: it disables its own timer before calling OpenConnect, so a single
        /// DisplayLogsForError leads to at most one OpenConnect per arming.
        /// </summary>
        private void Reconnect_Timer(object sender, System.EventArgs e)
        {
            _disConnectTimer.IsEnabled = false;
            _RAS.OpenConnect();
        }


        #region Helper Class
        /// <summary>
        /// Called when a known device reappears. It enables the toggle and sets IsChecked to true,
        /// which in this control is the not-connected look, and hides the settings prompt.
        /// </summary>
        public void UpdateSetting()
        {
            ui_btnToggleConnect.IsEnabled = true;
            ui_btnToggleConnect.IsChecked = true;

            ui_tbSetting.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Writes a RAS phonebook entry from the current profile, with the port, type, supported
        /// flag and sub-entry index passed as zero. It returns false only when the wrapper returns
        /// 0.
        /// </summary>
        private bool CreatePhonebook()
        {
            int Port = 0;
            string ConnectionName = _currentSettingItem.ConnectName;
            string Country = _currentSettingItem.Country;
            string Provider = _currentSettingItem.Provider;
            string APN = _currentSettingItem.APN;
            string PhoneNumber = _currentSettingItem.Number;
            int Type = 0;
            string FisrtDNSAddress = _currentSettingItem.FirstDNS;
            string SecondDNSAddress = _currentSettingItem.SecondDNS;
            string ID = _currentSettingItem.UserID;
            string PW = _currentSettingItem.Password;
            string DeviceName = _currentSettingItem.ModemName;
            int Supported = 0;
            int SubEntryIndex = 0;
            string MinimalDataRate = _currentSettingItem.QosMin;
            string RequiredDataRate = _currentSettingItem.QosRequest;

            int result = _RAS.CreatePhonebook(Port, ConnectionName, Country , Provider , APN, PhoneNumber, Type,
                FisrtDNSAddress, SecondDNSAddress, ID, PW, DeviceName, Supported, SubEntryIndex, MinimalDataRate,RequiredDataRate);

            if (result == 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        /// <summary>
        /// Hangs up through RAS. A zero result shows the stop-failed text and leaves InternetStatus
        /// as it was. Any other result shows the stopped text and sets the state to Disconnected.
        /// </summary>
        private void RasInternetDisconnect()
        {
            int results = _RAS.RasDisconnnect();
            if (results == 0)
            {
                DisplayLogsForDisconnect(false);
            }
            else
            {
                DisplayLogsForDisconnect(true);

                InternetStatus = InternetConnectState.DisConnected;
            }
        }
        /// <summary>
        /// Runs the first half of a connect. It initializes the link, writes the phonebook entry
        /// and releases the device's connections. On success it arms TryToRASConnect so that the
        /// next modem open event dials through TryRasConnect. If the release fails, a device that
        /// is already Ready goes back to DeviceConnected instead.
        /// </summary>
        private void RasInternetConnect()
        {
            int nDCID = _currentDevice.DeviceConnection.DeviceConnectionID;
            int pID = Process.GetCurrentProcess().Id;

            InitDM();
            bool result = CreatePhonebook();
            if (result == false)
            {
                // Returning here leaves _mainState unchanged, so no later open event will dial.
                DisplayLogsForError("Ras Create Phone Failed");
                return;
            }
            
            bool isReleased = DisconnectDeviceConnectionRAS();

            // The settings link stays disabled from here on. Only a new combo selection enables it
            // again.
            ui_hlSetting.IsEnabled = false;

            if (isReleased)
            {
                DisplayLogsForPreparation();
                // Marks this control as the origin of the coming disconnect on the parent device
                // before the reopen, so the device side can tell it apart from other disconnects.
                _currentDevice.DeviceConnection.Parent.DisconnectVia = DisconnectionOrigin.ViaInternetConnector;

                _mainState = ICWOperation.TryToRASConnect;
            }
            else
            {
                if (_currentDevice.DeviceConnection.OpenState == OpenState.Ready)
                {
                    _currentDevice.DeviceConnection.Parent.DisconnectVia = DisconnectionOrigin.NoWhere;

                    _mainState = ICWOperation.DeviceConnected;
                }
            }
        }

        /// <summary>
        /// Every click first hangs up RAS and reopens recorded connections, and only then branches.
        /// The raw RasDisconnnect call does not change InternetStatus, so the branches below still
        /// see the state from before the click.
        /// </summary>
        private void ui_btnToggleConnect_Click(object sender, RoutedEventArgs e)
        {
            _RAS.RasDisconnnect();
            OpenRequest();

            if (_currentDevice != null)
            {
                // Only a Modem-mode connection can dial. In any other mode the user is told to
                // switch modes and the state is reset.
                if (_currentDevice.DeviceConnection.ConnectionMode != ConnectionMode.Modem)
                {
                    this.InternetStatus = InternetConnectState.DisConnected;

                    MessageBoxPopupSayOk( MessageType.WARNING, 
                        string.Format(Res.ICW_MSG_CHANGE_CONNECTING_MODE, "Modem"));                    
                }
                else if (_currentSettingItem == null)
                {
                    InternetStatus = InternetConnectState.DisConnected;
                    PopupSettingWindow();
                }
                else if (InternetStatus == InternetConnectState.Connected)
                {
                    RasInternetDisconnect();
                    OpenRequest();
                }
                else if (InternetStatus == InternetConnectState.DisConnected
                    || InternetStatus == InternetConnectState.Connecting)
                {
                    MessageBoxResult results = MessageBoxPopupSayYes(MessageType.QUESTION, Res.ICW_MSG_CONFIRM_DESCONNECT);
                    if (results == MessageBoxResult.Yes)
                    {
                        // IsChecked false is the connected look in this control, set before the
                        // dial starts. RAS state callbacks then set the real state.
                        ui_btnToggleConnect.IsChecked = false;
                        ui_tbSetting.Visibility = Visibility.Collapsed;
                        RasInternetConnect();
                    }
                    else
                    {
                        InternetStatus = InternetConnectState.DisConnected;
                        ui_btnToggleConnect.IsChecked = true;
                    }
                }
            }
            else
            {
                InternetStatus = InternetConnectState.DisConnected;
                ui_btnToggleConnect.IsChecked = true;

                MessageBoxPopupSayOk(MessageType.WARNING, Res.ICW_MSG_NOTSUPPORT_RETRY);
            }
        }

        /// <summary>
        /// A RAS error shows its message, which also arms the reconnect timer through
        /// DisplayLogsForError, and marks RasError. The state field is written directly, so the
        /// toggle and image are not updated here.
        /// </summary>
        private void _RAS_RasError(int error_number, string error_msg)
        {
            Trace.WriteLine(String.Format("_RAS_RasError==>{0}", error_number));            
            DisplayLogsForError(error_msg);

            _internetState = InternetConnectState.DisConnected;
            _mainState = ICWOperation.RasError;
        }

        /// <summary>
        /// The setter keeps the toggle and image in line with the state. IsChecked is false only
        /// for Connected and true for Disconnected and Connecting.
        /// </summary>
        public InternetConnectState InternetStatus
        {
            get
            {
                return _internetState;
            }
            set
            {
                _internetState = value;
                if (_internetState == InternetConnectState.Connected )
                {
                    ui_btnToggleConnect.IsChecked = false;
                    SetStatusImage();
                }
                else
                {
                    ui_btnToggleConnect.IsChecked = true;
                    SetStatusImage();
                }
            }
        }
        /// <summary>
        /// Reports true only while InternetStatus is Connected. Assignments are discarded.
        /// </summary>
        public bool ConnectButtonState
        {
            get
            {
                if (InternetStatus != InternetConnectState.Connected)
                {
                    return false;
                }
                return true;
            }
            set
            {
            }
        }
        /// <summary>
        /// Queues the state change onto the control's dispatcher at ContextIdle, so status text and
        /// buttons are updated on the UI thread. The text is updated before InternetStatus.
        /// Example: 8192 shows the connected text, starts _connectTimer and then sets Connected.
        /// 8193 shows the profile summary, reopens connections and sets Disconnected. Any other
        /// code sets Connecting.
        /// </summary>
        private void _RAS_RasState(int error_number)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                new Action(
                delegate
                {
                    int results = error_number;
                    Trace.WriteLine(String.Format("_RAS_RasState ======> {0}", results));
                    DisplayLogsForSuccess(results);
                    if (results == 8192)
                    {
                        Trace.WriteLine("RASCS_Connected");
                        InternetStatus = InternetConnectState.Connected;
                        ConnectButtonState = true;
                    }
                    else if (results == 8193)
                    {
                        Trace.WriteLine("RASCS_Disconnected");
                        InternetStatus = InternetConnectState.DisConnected;
                    }
                    else
                    {
                        Trace.WriteLine("Connecting");
                        InternetStatus = InternetConnectState.Connecting;
                    }

                }));
        }
        /// <summary>
        /// Shows the stopped text when the hangup succeeded and the stop-failed text when it did
        /// not.
        /// </summary>
        private void DisplayLogsForDisconnect(bool bSuccess)
        {
            if (bSuccess)
            {
                ui_tbkStatus.Text = Res.ICW_MSG_STOP_CONNECTIONJOB;
            }
            else
            {
                ui_tbkStatus.Text = Res.ICW_MSG_FAIL_CONNECTIONSTOP;
            }
        }
        /// <summary>
        /// Shows the profile as four lines: modem name, country, provider and phone number.
        /// Example: a profile with modem "M", country "C", provider "P" and number "N" yields
        /// "M\nC\nP\nN".
        /// </summary>
        private void DisplayLogsForPreparation()
        {
            string modem = _currentSettingItem.ModemName;
            string country = _currentSettingItem.Country;
            string provider = _currentSettingItem.Provider;
            string apn = _currentSettingItem.APN;

            string msg = _currentSettingItem.ModemName + "\n";
            msg += (_currentSettingItem.Country + "\n");
            msg += (_currentSettingItem.Provider + "\n");
            msg += _currentSettingItem.Number;
            ui_tbkStatus.Text = msg;
        }
        /// <summary>
        /// Each error message also arms the reconnect timer, so one OpenConnect follows at the
        /// timer's next tick.
        /// </summary>
        private void DisplayLogsForError(string msg)
        {
            ui_tbkStatus.Text = msg;
            _disConnectTimer.IsEnabled = true;
        }
        /// <summary>
        /// Maps a RAS progress code to a resource text, and each branch names its state in the
        /// trace. Codes that match no branch leave the status text unchanged.
        /// </summary>
        private void DisplayLogsForSuccess(int state_number)
        {
            if (state_number == 0)
            {
                Trace.WriteLine("RASCS_OpenPort");
                ui_tbkStatus.Text = Res.RAS_OPENPORT;
                ui_tbSetting.Visibility = Visibility.Collapsed;
            }
            else if (state_number == 1)
            {
                Trace.WriteLine("RASCS_PortOpened");
                ui_tbkStatus.Text = Res.RAS_PORTOPENED;
            }
            else if (state_number == 2)
            {
                Trace.WriteLine("RASCS_ConnectDevice");
                ui_tbkStatus.Text = Res.RAS_CONNECTDEVICE;
            }
            else if (state_number == 3)
            {
                Trace.WriteLine("RASCS_DeviceConnected");
                ui_tbkStatus.Text = Res.RAS_DEVICECONNECTED;
            }
            else if (state_number == 4)
            {
                Trace.WriteLine("RASCS_AllDevicesConnected");
                ui_tbkStatus.Text = Res.RAS_ALLDEVICESCONNECTED;
            }
            else if (state_number == 5)
            {
                Trace.WriteLine("RASCS_Authenticate");
                ui_tbkStatus.Text = Res.RAS_AUTHENTICATE;
            }
            else if (state_number == 6)
            {
                Trace.WriteLine("RASCS_AuthNotify");
                ui_tbkStatus.Text = Res.RAS_AUTHNOTIFY;
            }
            else if (state_number == 7 && _isConnecting == false)
            {
                Trace.WriteLine("RASCS_AuthRetry");
                ui_tbkStatus.Text = Res.RAS_DISCONNECTED;
            }
            else if (state_number == 8)
            {
                Trace.WriteLine("RASCS_AuthCallback");
                ui_tbkStatus.Text = Res.RAS_AUTHCALLBACK;
            }
            else if (state_number == 9)
            {
                Trace.WriteLine("RASCS_AuthChangePassword");
                ui_tbkStatus.Text = Res.RAS_AUTHCHANGEPASSWORD;
            }
            else if (state_number == 10)
            {
                Trace.WriteLine("RASCS_AuthProject");
                ui_tbkStatus.Text = Res.RAS_AUTHPROJECT;
            }
            else if (state_number == 11)
            {
                Trace.WriteLine("RASCS_AuthLinkSpeed");
                ui_tbkStatus.Text = Res.RAS_AUTHLINKSPEED;
            }
            else if (state_number == 12)
            {
                Trace.WriteLine("RASCS_AuthAck");
                ui_tbkStatus.Text = Res.RAS_AUTHACK;
            }
            else if (state_number == 13)
            {
                Trace.WriteLine("RASCS_ReAuthenticate");
                ui_tbkStatus.Text = Res.RAS_REAUTHENTICATE;
            }
            else if (state_number == 14)
            {
                Trace.WriteLine("RASCS_Authenticated");
                ui_tbkStatus.Text = Res.RAS_AUTHENTICATED;
            }
            else if (state_number == 15)
            {
                Trace.WriteLine("RASCS_PrepareForCallback");
                ui_tbkStatus.Text = Res.RAS_PREPAREFORCALLBACK;
            }
            else if (state_number == 16)
            {
                Trace.WriteLine("RASCS_WaitForModemReset");
                ui_tbkStatus.Text = Res.RAS_WAITFORMODEMRESET;
            }
            else if (state_number == 17)
            {
                Trace.WriteLine("RASCS_WaitForCallback");
                ui_tbkStatus.Text = Res.RAS_WAITFORCALLBACK;
            }
            else if (state_number == 18)
            {
                Trace.WriteLine("RASCS_Projected");
                ui_tbkStatus.Text = Res.RAS_PROJECTED;
            }
            else if (state_number == 19)
            {
                Trace.WriteLine("RASCS_StartAuthentication");
                ui_tbkStatus.Text = Res.RAS_STARTAUTHENTICATION;
            }
            else if (state_number == 20)
            {
                Trace.WriteLine("RASCS_CallbackComplete");
                ui_tbkStatus.Text = Res.RAS_CALLBACKCOMLETE;
            }
            else if (state_number == 21)
            {
                Trace.WriteLine("RASCS_LogonNetwork");
                ui_tbkStatus.Text = Res.RAS_LOGONNETWORK;
            }
            else if (state_number == 22)
            {
                Trace.WriteLine("RASCS_SubEntryConnected");
                ui_tbkStatus.Text = Res.RAS_SUBENTRYCONNECTED;
            }
            else if (state_number == 23)
            {
                Trace.WriteLine("RASCS_SubEntryDisconnected");
                ui_tbkStatus.Text = Res.RAS_SUBENTRYDISCONNECTED;
            }
            else if (state_number == 4096)
            {
                Trace.WriteLine("RASCS_Interactive");
                ui_tbkStatus.Text = Res.RAS_INTERACTIVE;
            }
            else if (state_number == 4097)
            {
                Trace.WriteLine("RASCS_RetryAuthentication");
                ui_tbkStatus.Text = Res.RAS_RETRYAUTHENTICATION;
            }
            else if (state_number == 4098)
            {
                Trace.WriteLine("RASCS_CallbackSetByCaller");
                ui_tbkStatus.Text = Res.RAS_CALLBACKSETBYCALLER;
            }
            else if (state_number == 4099)
            {
                Trace.WriteLine("RASCS_PasswordExpired");
                ui_tbkStatus.Text = Res.RAS_PASSWORD;
            }
            else if (state_number == 4100)
            {
                Trace.WriteLine("RASCS_InvokeEapUI");
                ui_tbkStatus.Text = "RASCS_InvokeEapUI";
            }
            else if (state_number == 8192)
            {
                Trace.WriteLine("RASCS_Connected");
                ui_tbkStatus.Text = Res.RAS_CONNECTED;
                // The interval is 10,000,000 ticks, which is one second. The Tick handler is added
                // again each time this branch runs.
                _connectTimer.Interval = new System.TimeSpan(10000000);
                _connectTimer.IsEnabled = true;
                _connectTimer.Tick += new System.EventHandler(Connect_Timer);
            }
            else if (state_number == 8193)
            {
                Trace.WriteLine("RASCS_Disconnected");
                // After a disconnect the profile summary replaces the status text, and the
                // recorded connections are reopened if _isOpenRequest is set.
                DisplayLogsForPreparation();
                OpenRequest();
            }
        }
        private void DisplayLogsForState(string msg)
        {
            ui_tbkStatus.Text = msg;
        }

        private void ui_hlSetting_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            PopupSettingWindow();
        }

        private void ui_btnPopSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PopupSettingWindow();
        }

        /// <summary>
        /// Asks the device manager to reopen each connection ID recorded in _clodedDeviceIDs. If
        /// _isOpenRequest is false nothing is reopened, and this method never clears the flag
        /// itself.
        /// </summary>
        private void OpenRequest()
        {
            IDeviceManagement DM = ServiceManager.Resolve<IDeviceManagement>();

            foreach (uint id in _clodedDeviceIDs)
            {
                if (_isOpenRequest == true)
                {
                    DM.OpenRequest(id);
                }
            }
        }

        /// <summary>
        /// Shows modem name, provider, APN and number on separate lines and switches to the state
        /// view, which enables the toggle. With no current profile nothing changes.
        /// </summary>
        private void DisplayCurrentSetting()
        {
            if (_currentSettingItem != null)
            {                
                string tbSetingString = string.Format("{0}\n{1}\n{2}\n{3}\n",
                   _currentSettingItem.ModemName, 
                   _currentSettingItem.Provider, 
                   _currentSettingItem.APN,
                   _currentSettingItem.Number);

                StateDisplayMode(tbSetingString);
            }
        }

        /// <summary>
        /// Finds the profile whose DeviceName equals the current device's and shows it. Each
        /// non-matching profile checked before the match clears the selection and shows the no-info
        /// prompt, and a later match overrides that. Example: profiles [A, B] with device B: A
        /// clears and prompts, then B matches and the loop breaks. With no profiles at all the
        /// prompt is shown but any earlier _currentSettingItem is kept.
        /// </summary>
        private void SetCurrentSettingItem()
        {
            if (_connectionSettings.Count > 0)
            {
                foreach (ConnectionSettingItem item in _connectionSettings)
                {
                    if (_currentDevice.DeviceName == item.DeviceName)
                    {
                        _currentSettingItem = item;
                        SetStatusImage();

                        string tbSetingString = string.Format("{0}\n{1}\n{2}\n{3}\n",
                            _currentSettingItem.ModemName, 
                            _currentSettingItem.Provider,
                            _currentSettingItem.APN, 
                            _currentSettingItem.Number);

                        StateDisplayMode(tbSetingString);
                        break;
                    }
                    else
                    {
                        _currentSettingItem = null;
                        SetStatusImage();
                        ConnectionSettingMode(string.Format("{0}", Res.ICW_MSG_NO_CONNECTING_INFO));
                    }
                }
            }
            else
            {   
                SetStatusImage();
                ConnectionSettingMode(string.Format("{0}", Res.ICW_MSG_NO_CONNECTING_INFO));
            }
        }
        /// <summary>
        /// Shows a message plus the settings prompt and disables the toggle, so dialing is blocked
        /// until a profile exists.
        /// </summary>
        private void ConnectionSettingMode(string msg)
        {
            DisplayLogsForState(msg);
            ui_tbSetting.Visibility = Visibility.Visible;

            ui_btnToggleConnect.IsEnabled = false;
            ui_btnToggleConnect.IsEnabled = false;
        }
        /// <summary>
        /// Shows a message, hides the settings prompt and enables the toggle. It is the counterpart
        /// of ConnectionSettingMode.
        /// </summary>
        private void StateDisplayMode(string msg)
        {
            DisplayLogsForState(msg);
            ui_tbSetting.Visibility = Visibility.Collapsed;
            ui_btnToggleConnect.IsEnabled = true;
        }

        /// <summary>
        /// Before the host frame closes, the profiles are written to disk when the current device
        /// is in neither WiMAX nor PAN mode. Then RAS is hung up in every case and the recorded
        /// connections are reopened when _isOpenRequest is set.
        /// </summary>
        private void OnPreviewClose(object obj, FeedbackEventArgs args)
        {
            // When use close widget 
            if (_currentDevice != null && (_currentDevice.DeviceConnection.ConnectionMode != ConnectionMode.WiMAX) 
                && (_currentDevice.DeviceConnection.ConnectionMode != ConnectionMode.BT_PAN))
            {
                SaveConnectionProfile();
            }

            int results = _RAS.RasDisconnnect();
            OpenRequest();
        }

        #endregion
    }
}
