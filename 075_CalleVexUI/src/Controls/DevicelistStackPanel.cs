/*
 * Keeps the vertical stack of device tiles in step with the device manager. It turns connection
 * events into UI: it adds and removes DeviceIconCtrl entries, shows progress, recovery and message
 * tiles, and opens the security, disconnect and guidance dialogs. Init must run before the panel
 * loads, because OnLoaded calls LoadNodevice, which reads the manager Init resolves, and Init also
 * subscribes ConnectionEvent and OnWidgetEventCalled. Commands from an icon arrive through the
 * handlers wired in DeviceEvent_Intialize and end in DeviceEasyStart, which checks privacy locks
 * and then raises widget events or opens backup, restore, sync and transfer dialogs. The tracking
 * lists are updated by hand next to Children, so each add or remove touches both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CalleVex.UI;
using CalleVex.Common.Interfaces.DeviceManagement;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using CalleVex.Common;
using System.Diagnostics;
using CalleVex.Media;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Events;
using System.Windows.Threading;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using System.Diagnostics.Contracts;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using CalleVex.UI.Dialogs;

namespace CalleVex.UI.Controls
{
	/// <summary>
	/// Besides hosting the tiles, the panel implements IPreviewClose through CanClose and the
	/// PreviewClose event, so a host can ask it whether closing may go ahead. While closing, it
	/// removes the tile of every connection it still tracks in _deviceList.
	/// </summary>
	public class DeviceListStackPanel : AnimatedStackPanel, CalleVex.UI.Common.IPreviewClose
	{
        /// <summary>
        /// The static constructor assigns all six routed event identifiers, each with the Bubble
        /// strategy, so handlers attached on any ancestor element receive them. Each CLR event
        /// wrapper below only forwards add and remove to AddHandler and RemoveHandler on this
        /// panel.
        /// </summary>
        public static RoutedEvent ConnectionAniStartEvent;
        public static RoutedEvent ConnectionAniStopEvent;
        public event RoutedEventHandler ConnectionAniStart
        {
            add { this.AddHandler(ConnectionAniStartEvent, value); }
            remove { this.RemoveHandler(ConnectionAniStartEvent, value); }
        }
        public event RoutedEventHandler ConnectionAniStop
        {
            add { this.AddHandler(ConnectionAniStopEvent, value); }
            remove { this.RemoveHandler(ConnectionAniStopEvent, value); }
        }

        /// <summary>
        /// AddDevice raises this after a new tile has been created and added to Children, with this
        /// panel as the source.
        /// </summary>
        public static RoutedEvent DeviceConnectedEvent;
        public event RoutedEventHandler DeviceConnected
        {
            add { this.AddHandler(DeviceConnectedEvent, value); }
            remove { this.RemoveHandler(DeviceConnectedEvent, value); }
        }

        /// <summary>
        /// Both RemoveDeviceCtrl overloads raise this after the manager disconnect call, with the
        /// removed DeviceIconCtrl as the event source, so handlers can read which tile went away.
        /// </summary>
        public static RoutedEvent DeviceDisconnectedEvent;
        public event RoutedEventHandler DeviceDisconnected
        {
            add { this.AddHandler(DeviceDisconnectedEvent, value); }
            remove { this.RemoveHandler(DeviceDisconnectedEvent, value); }
        }

        /// <summary>
        /// DeviceEasyStart raises this for WMDM and WINDOWS_RAPIDIRONSIDES backups, and on the
        /// BackupWM path, instead of opening BackupDialog itself. Its registered name differs from
        /// the CLR event name, which matters only to code that looks the event up by name.
        /// </summary>
        public static RoutedEvent DeviceEasyStartAllDataBackupEvent;
        public event RoutedEventHandler DeviceEasyStartAllDataBackup
        {
            add { this.AddHandler(DeviceEasyStartAllDataBackupEvent, value); }
            remove { this.RemoveHandler(DeviceEasyStartAllDataBackupEvent, value); }
        }

        /// <summary>
        /// This is the restore counterpart of the backup event above. It is raised on the same
        /// connection-mode rule by the Restore and RestoreWM paths.
        /// </summary>
        public static RoutedEvent DeviceEasyStartAllDataRecoveryEvent;
        public event RoutedEventHandler DeviceEasyStartAllDataRecovery
        {
            add { this.AddHandler(DeviceEasyStartAllDataRecoveryEvent, value); }
            remove { this.RemoveHandler(DeviceEasyStartAllDataRecoveryEvent, value); }
        }


        /// <summary>
        /// Init sets this field. LoadNodevice, ConnectionEvent, FUSTESTCLOSE and the reconnect path
        /// all read it without a null check of their own.
        /// </summary>
        private IDeviceManagement _deviceManager;

        /// <summary>
        /// Holds the tiles of connected devices in display order and mirrors the DeviceIconCtrl
        /// entries in Children. The hover handlers use positions in this list to find the tile
        /// below the hovered one. AddDevice refuses a device once the list holds more than 3 tiles.
        /// </summary>
        public List<DeviceIconCtrl> _deviceControlList = new List<DeviceIconCtrl>();
        public List<DeviceIconCtrl> DeviceIconList
        {
            get { return _deviceControlList; }
        }

        /// <summary>
        /// Holds tiles taken off screen by the core error code 13 path of SourceConnectionFail. The
        /// code 30 path looks them up again with GetDeviceIconCtrlFromCallingList and moves them
        /// back into _deviceControlList and Children.
        /// </summary>
        public List<DeviceIconCtrl> _deviceCallingList = new List<DeviceIconCtrl>();
        /// <summary>
        /// Holds the connect-progress tiles, keyed by instance ID. PopProgress caps the list at 4
        /// and skips duplicates, and the CloseProgress overloads remove entries from both this list
        /// and Children.
        /// </summary>
        public List<DeviceIconProgressCtrl> _deviceProgressList = new List<DeviceIconProgressCtrl>();
        /// <summary>
        /// Message tiles added by the PopMsgCtrl overloads and PopCallErrorMsgCtrl. Each tile is
        /// also appended to Children.
        /// </summary>
        public List<DeviceIconMsgCtrl> _deviceMsgCtrlList = new List<DeviceIconMsgCtrl>();
        /// <summary>
        /// Recovery tiles, at most one per PID. StartRecovery runs only the first one that is not
        /// yet complete.
        /// </summary>
        public List<DeviceIconRecovery> _deviceRecoveryList = new List<DeviceIconRecovery>();
        private List<IDevice> _deviceList = new List<IDevice>();
        public List<string> _ConnectedList = new List<string>();
        private List<int> _hubPortIndex = new List<int>();
        /// <summary>
        /// The placeholder tile shown at index 0 of Children when no device is present. Several
        /// paths create a new one rather than reuse it, and RemoveNoDevice closes its SubFrame
        /// before taking it out.
        /// </summary>
        public DeviceIconNoDeviceCtrl _deviceNoDeviceCtrl;
        /// <summary>
        /// Kept so the finalizer can remove from the static WidgetEventAgent.WidgetEventCalled the
        /// same delegate that Init added.
        /// </summary>
        private WidgetEventHandler _widgetEventHandler;
        private bool _isConnectGuidePopup = false;
        public bool IsConnectGuidePopup
        {
            get { return _isConnectGuidePopup; }
            set { _isConnectGuidePopup = value; }
        }

        /// <summary>
        /// The tile whose backup or restore dialog is open. subFrame_Closed clears that tile's
        /// _isPopupBackupRestore flag, which lets DeviceEasyStart open another dialog for it.
        /// </summary>
        private DeviceIconCtrl _tempIconCtrl;
        /// <summary>
        /// Init resets this to null, and CloseConnectMsgBox acts only when it and its MainSubFrame
        /// are set.
        /// </summary>
        private DeviceConnMsgWindow _msgWindowHandle;
        /// <summary>
        /// Created for each phonebook sync request on a KIES_QUAVILOR connection whose profile has
        /// the checked field. MetaDataEventHandler disposes it on the UI thread and sets it back to
        /// null.
        /// </summary>
        private CalleVex.Services.DeviceDataServiceImpl.DeviceDataProvider _metaDataProvider;
        /// <summary>
        /// This field and _currDeviceIconCtrl are captured when the metadata reload starts, so the
        /// later MetaDataEventHandler callback knows which connection and tile the sync popup
        /// belongs to.
        /// </summary>
        private IDeviceConnection _currDeviceConnection;
        private DeviceIconCtrl _currDeviceIconCtrl;
        /// <summary>
        /// Connection ID whose metadata MetaDataEventHandler parses. It is -1 until a phonebook
        /// Outlook sync on a KIES_QUAVILOR connection sets it.
        /// </summary>
        private int _MetadataDeviceId = -1;
        /// <summary>
        /// The syncable account names found in the last metadata parse. It is cleared before each
        /// reload and filled by MetaDataEventHandler, which then decides between using one account
        /// directly and showing the chooser.
        /// </summary>
        private List<string> _lstAccount = new List<string>();

        /// <summary>
        /// Wires the lifecycle handlers and gives DeviceDownloadHelper a download manager bound to
        /// this panel. That manager is kept in a static field, so each new panel replaces the
        /// previous one's.
        /// </summary>
        public DeviceListStackPanel()
        {
            Loaded += new RoutedEventHandler(OnLoaded);
            Initialized += new EventHandler(DeviceListStackPanel_Initialized);
            KeyUp += new KeyEventHandler(DeviceListStackPanel_KeyUp);
            Common.DeviceDownloadHelper._manager = new DownLoadManager.DeviceDownloadMgr(this);
        }

        /// <summary>
        /// Removes the handler that Init added to the static WidgetEventCalled event, using the
        /// delegate saved in _widgetEventHandler.
        /// </summary>
        ~DeviceListStackPanel()
        {
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
        }

        void DeviceListStackPanel_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Shows the placeholder once the panel is loaded, but only when the manager lists no
        /// devices.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs args)
        {
            LoadNodevice();
        }

        /// <summary>
        /// Runs once per type. It points the default style key at this class so a theme style keyed
        /// on DeviceListStackPanel applies, and it registers the routed events that the instance
        /// wrappers use.
        /// </summary>
        static DeviceListStackPanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceListStackPanel), new FrameworkPropertyMetadata(typeof(DeviceListStackPanel)));

            ConnectionAniStartEvent = EventManager.RegisterRoutedEvent("ConnectionAniStart", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceListStackPanel));
            ConnectionAniStopEvent = EventManager.RegisterRoutedEvent("ConnectionAniStop", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceListStackPanel));
            DeviceConnectedEvent = EventManager.RegisterRoutedEvent("DeviceConnected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceListStackPanel));
            DeviceDisconnectedEvent = EventManager.RegisterRoutedEvent("DeviceDisconnected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceListStackPanel));
            DeviceEasyStartAllDataBackupEvent = EventManager.RegisterRoutedEvent("device_DeviceEasyStartAllDataBackup", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceListStackPanel));
            DeviceEasyStartAllDataRecoveryEvent = EventManager.RegisterRoutedEvent("device_DeviceEasyStartAllDataRecovery", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceListStackPanel));
        }

        public static void StartDeviceJob(object sender, IDeviceConnection connection)
        {
        }

        public static void EndDeviceJob(object sender, IDeviceConnection connection)
        {
        }

        public static void SetDeviceModification(object sender, IDeviceConnection connection, bool isModified)
        {
        }

        /// <summary>
        /// Subscribes each command, hover, drag and progress event of a tile to this panel's
        /// handlers. AddDevice calls it once per new tile; calling it twice on the same tile would
        /// run every handler twice.
        /// </summary>
        private void DeviceEvent_Intialize(DeviceIconCtrl device)
        {
            device.DeviceConnectionClose += new RoutedEventHandler(Device_Close);
            device.DeviceInfoOpen += new RoutedEventHandler(DeviceInfo_Open);
            device.DeviceBrowserOpen += new RoutedEventHandler(DeviceBrowser_Open);
            device.DeviceModeChange += new RoutedEventHandler(DeviceModeChange_Open);
            device.DeviceProgressInfo += new RoutedEventHandler(DeviceProgressInfo_Open);
            device.DeviceFirmwareOpen += new RoutedEventHandler(DeviceFirmware_Open);
            device.DeviceEasyStartContentSaveToPC += new RoutedEventHandler(device_DeviceEasyStartContentSaveToPC);
            device.DeviceEasyStartContentSync += new RoutedEventHandler(device_DeviceEasyStartContentSync);
            device.DeviceEsayStartPhoneBookSaveToPC += new RoutedEventHandler(device_DeviceEsayStartPhoneBookSaveToPC);
            device.DeviceEsayStartPhoneBookOutlookSync += new RoutedEventHandler(device_DeviceEsayStartPhoneBookOutlookSync);
            device.DeviceEasyStartPhoneBookOtherPhoneSync += new RoutedEventHandler(device_DeviceEasyStartPhoneBookOtherPhoneSync);
            device.DeviceEsayStartShceduleSaveToPC += new RoutedEventHandler(device_DeviceEsayStartShceduleSaveToPC);
            device.DeviceEsayStartScheduleOutlookSync += new RoutedEventHandler(device_DeviceEsayStartScheduleOutlookSync);
            device.DeviceEasyStartScheduleOtherPhoneSync += new RoutedEventHandler(device_DeviceEasyStartScheduleOtherPhoneSync);
            device.DeviceEasyStartAllDataBackup += new RoutedEventHandler(device_DeviceEasyStartAllDataBackup);
            device.DeviceEasyStartAllDataRecovery += new RoutedEventHandler(device_DeviceEasyStartAllDataRecovery);
            device.MouseEnter += new MouseEventHandler(device_MouseEnter);
            device.MouseLeave += new MouseEventHandler(device_MouseLeave);
            device.DeviceEasyStartMDGTransfer += new RoutedEventHandler(device_DeviceEasyStartMDGTransfer);
            device.DragEnter += new DragEventHandler(device_DragEnter);
            device.DragLeave += new DragEventHandler(device_DragLeave);
            device.IsProgressedChanged += new DeviceIconCtrl.IsProgressedHandler(device_IsProgressedChanged);
        }

        /// <summary>
        /// When progress ends while the pointer is elsewhere, this runs the leave animation that
        /// device_MouseLeave skipped during progress. The navigation toggle and the sub-navigation
        /// grid are hidden while progress runs and shown again when it stops.
        /// </summary>
        void device_IsProgressedChanged(DeviceIconCtrl ctrl, BoolEventArgs e)
        {
            if(e.NewValue == false && ctrl.IsMouseOver == false)
            {
                device_MouseLeave(ctrl, null);
            }
            if (e.NewValue == true)
            {
                ctrl.ui_tbtNavigationHide.Visibility = Visibility.Collapsed;
                ctrl.ui_grdSubNavigation.Visibility = Visibility.Collapsed;
            }
            else
            {
                ctrl.ui_tbtNavigationHide.Visibility = Visibility.Visible;
                ctrl.ui_grdSubNavigation.Visibility = Visibility.Visible;
            }
           
        }

        /// <summary>
        /// Drag leave and drag enter reuse the hover logic, so a tile under a drag collapses or
        /// opens its sub-menu as it does for the mouse. The null MouseEventArgs is never read by
        /// those handlers.
        /// </summary>
        void device_DragLeave(object sender, DragEventArgs e)
        {
            device_MouseLeave(sender, null);
        }

        void device_DragEnter(object sender, DragEventArgs e)
        {
            device_MouseEnter(sender, null);
        }

        /// <summary>
        /// Index of the last tile that device_MouseLeave animated. TAMouseLeave_Completed writes
        /// the final margin to the tile at this index.
        /// </summary>
        private int _MouseLeaveDeviceIndex;
        /// <summary>
        /// Finds the tile's position by connection ID and animates every tile below it to a top
        /// margin of -80 over 0.3 s, so they cover the closed sub-menu area. Example: with tiles 0
        /// to 3, leaving tile 1 animates tiles 2 and 3. A tile with progress running keeps its
        /// panel open.
        /// </summary>
        void device_MouseLeave(object sender, MouseEventArgs e)
        {
            DeviceIconCtrl ctrl = sender as DeviceIconCtrl;
            if (ctrl == null) return;

            if (ctrl.IsProgressed)//Progress가 실행중일때는 Panel을 그대로 놓아둔다.
                return;

            int index = -1;
            foreach (DeviceIconCtrl dv in _deviceControlList)
            {
                if (ctrl.DeviceConnection.DeviceConnectionID == dv.DeviceConnection.DeviceConnectionID)
                {
                    index = _deviceControlList.IndexOf(dv);

                    break;
                }
            }

            if (index != -1)
            {                

                for (int i = index + 1; i < _deviceControlList.Count; i++)
                {
                    ThicknessAnimation pos = new ThicknessAnimation(new Thickness(0, -80, 0, 0), TimeSpan.FromSeconds(0.3));
                    // HoldEnd keeps the end value once the animation finishes. A held animation
                    // outranks the local Margin that the completion handler also writes.
                    pos.FillBehavior = FillBehavior.HoldEnd;
                    pos.Completed += new EventHandler(TAMouseLeave_Completed);
                    _MouseLeaveDeviceIndex = i;
                    _deviceControlList[i].BeginAnimation(DeviceIconCtrl.MarginProperty, pos);
                }
            }
        }

        /// <summary>
        /// Copies the end margin into the local value, so the layout keeps -80 even if the
        /// animation is later replaced.
        /// </summary>
        void TAMouseLeave_Completed(object sender, EventArgs e)
        {
            _deviceControlList[_MouseLeaveDeviceIndex].Margin = new Thickness(0, -80, 0, 0);
        }


        /// <summary>
        /// The highest Z-index handed out so far. Each hover raises it, so the hovered tile draws
        /// over its neighbours' sub-menus.
        /// </summary>
        int iZindex = 0;

        /// <summary>
        /// The top margin chosen by the last device_MouseEnter. TAMouseEnter_Completed applies it
        /// to the tile at _MouseEnterDeviceIndex.
        /// </summary>
        double _TopMargin = 0;
        int _MouseEnterDeviceIndex;
        /// <summary>
        /// Brings the tile to the front and then, for supported connections, moves the next tile's
        /// top margin so the hovered sub-menu becomes visible. The margin follows the sub-menu
        /// child count: 0 gives -80, 1 gives -40, 2 gives 0, and any other count keeps 0. Example:
        /// hovering tile 0 with one sub-entry animates tile 1 to -40.
        /// </summary>
        void device_MouseEnter(object sender, MouseEventArgs e)
        {
            DeviceIconCtrl ctrl = sender as DeviceIconCtrl;

            // The new value rises above both the counter and the tile's own value. With iZindex at
            // 2 and the tile at 5, the tile gets 6 and the counter becomes 6.
            int zindex = (int)ctrl.GetValue(Panel.ZIndexProperty);
            if (iZindex < zindex)
                iZindex = zindex;

            iZindex = iZindex + 1;
            ctrl.SetValue(Panel.ZIndexProperty, iZindex);

            // A tile flagged unsupported still comes to the front but does not push the tile below
            // it.
            if (ctrl.UnsupportedMessageType != DeviceIconCtrl.UnsupportedConnectionType.NONE) return;

            int index = -1;
            foreach (DeviceIconCtrl dv in _deviceControlList)
            {
                if (ctrl.DeviceConnection.DeviceConnectionID == dv.DeviceConnection.DeviceConnectionID)
                {
                    index = _deviceControlList.IndexOf(dv);

                    break;
                }
            }

            // The last tile has nothing below it to move, so only tiles with a successor run the
            // animation.
            if (index != -1 && index < _deviceControlList.Count - 1)
            {
                int top = 0;
                int submenucount = _deviceControlList[index].DeviceSubStackPanel.Children.Count;

                if (submenucount == 0)
                    top = -80;
                else if (submenucount == 1)
                    top = -40;
                else if (submenucount == 2)
                    top = 0;

                _TopMargin = top;

                ThicknessAnimation pos = new ThicknessAnimation(new Thickness(0, top, 0, 0), TimeSpan.FromSeconds(0.3));
                pos.FillBehavior = FillBehavior.HoldEnd;
                pos.Completed += new EventHandler(TAMouseEnter_Completed);
                _MouseEnterDeviceIndex = index + 1;
                _deviceControlList[index + 1].BeginAnimation(DeviceIconCtrl.MarginProperty, pos);
            }
        }

        void TAMouseEnter_Completed(object sender, EventArgs e)
        {
            _deviceControlList[_MouseEnterDeviceIndex].Margin = new Thickness(0, _TopMargin, 0, 0);
        }

        /// <summary>
        /// Each command handler below maps one tile command to an EasyStartAction and passes the
        /// tile's main connection ID to DeviceEasyStart. A sender that is not a DeviceIconCtrl is
        /// ignored.
        /// </summary>
        void device_DeviceEasyStartMDGTransfer(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.MDGTrnasfer, device.DeviceConnection.DeviceConnectionID);
            }
        }

        
        /// <summary>
        /// WMDM connections take the RestoreWM path, which raises the recovery routed event and
        /// opens RestoreWindow. All other modes use Restore.
        /// </summary>
        void device_DeviceEasyStartAllDataRecovery(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                if (device.DeviceConnection.ConnectionMode == ConnectionMode.WMDM)
                {
                    DeviceEasyStart(EasyStartAction.RestoreWM, device.DeviceConnection.DeviceConnectionID);
                    return;
                }
                DeviceEasyStart(EasyStartAction.Restore, device.DeviceConnection.DeviceConnectionID);
            }
        }


        /// <summary>
        /// Drops the dialog reference and releases the _isPopupBackupRestore guard that
        /// DeviceEasyStart set on _tempIconCtrl, so the same tile can open backup or restore again.
        /// </summary>
        void subFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            this.SubFrame = null;
            if (_tempIconCtrl != null)
            {
                _tempIconCtrl._isPopupBackupRestore = false;
                _tempIconCtrl = null;
            }
        }

        /// <summary>
        /// The backup or restore dialog frame that DeviceEasyStart opens for connections that are
        /// neither WMDM nor WINDOWS_RAPIDIRONSIDES.
        /// </summary>
        SubFrame SubFrame = null;
        /// <summary>
        /// As with recovery, WMDM connections go to BackupWM, which raises the backup routed event
        /// and opens BackupWindow. All other modes use Backup.
        /// </summary>
        void device_DeviceEasyStartAllDataBackup(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                if (device.DeviceConnection.ConnectionMode == ConnectionMode.WMDM)
                {
                    DeviceEasyStart(EasyStartAction.BackupWM, device.DeviceConnection.DeviceConnectionID);
                    return;
                }
                DeviceEasyStart(EasyStartAction.Backup, device.DeviceConnection.DeviceConnectionID);
            }
        }

        void device_DeviceEsayStartPhoneBookOutlookSync(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.PhoneBookSync, device.DeviceConnection.DeviceConnectionID);
            }
        }

        void device_DeviceEsayStartPhoneBookSaveToPC(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.PhoneBookSaveToPC, device.DeviceConnection.DeviceConnectionID);
            }
        }


        void device_DeviceEasyStartPhoneBookOtherPhoneSync(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.PhoneBookSaveToOtherPhone, device.DeviceConnection.DeviceConnectionID);
            }
        }

        void device_DeviceEsayStartScheduleOutlookSync(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.ScheduleSync, device.DeviceConnection.DeviceConnectionID);
            }
        }

        void device_DeviceEasyStartScheduleOtherPhoneSync(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.ScheduleSaveToOtherPhone, device.DeviceConnection.DeviceConnectionID);
            }
        }

        void device_DeviceEsayStartShceduleSaveToPC(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.ScheduleSaveToPC, device.DeviceConnection.DeviceConnectionID);
            }
        }

        void device_DeviceEasyStartContentSync(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.ContentsSync, device.DeviceConnection.DeviceConnectionID);
            }
        }

        void device_DeviceEasyStartContentSaveToPC(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl device = sender as DeviceIconCtrl;
            if (device != null)
            {
                DeviceEasyStart(EasyStartAction.ContentsSaveToPC, device.DeviceConnection.DeviceConnectionID);
            }
        }

        /// <summary>
        /// Must run before the panel loads and before any connection event arrives. It resolves the
        /// device manager, subscribes ConnectionEvent, and adds OnWidgetEventCalled to the static
        /// widget agent. A second call subscribes both handlers a second time.
        /// </summary>
        public void Init()
        {
            _msgWindowHandle = null;
            _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
            _deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(ConnectionEvent);
            _widgetEventHandler = new CalleVex.UI.Events.WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
        }

        /// <summary>
        /// Inserts the placeholder at the top only when the manager reports no devices. Any
        /// exception, including a manager that Init never resolved, is swallowed, and the panel
        /// then stays empty.
        /// </summary>
        private void LoadNodevice()
        {
            try
            {
                if (_deviceManager.DeviceList.Count == 0)
                {
                    _deviceNoDeviceCtrl = new DeviceIconNoDeviceCtrl(this);
                    this.Children.Insert(0, _deviceNoDeviceCtrl);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deferred to ContextIdle, so it sees Children after the current add or remove has
        /// finished. With tiles present, the placeholder is removed unless Bluetooth mode is
        /// supported; in that case it is kept, or put back at index 0. With no tiles, a fresh
        /// placeholder replaces the old one.
        /// </summary>
        public void RemoveNoDevice()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                if (_deviceControlList.Count > 0) // device가 하나라도 있을 경우                           
                {
                    if (_deviceNoDeviceCtrl != null && !GetSupportBTMode())
                    {
                        // subframe이 존재하는 경우 제거 해줌
                        if (_deviceNoDeviceCtrl.SubFrame != null)
                        {
                            _deviceNoDeviceCtrl.SubFrame.Close();
                        }
                        this.Children.Remove(_deviceNoDeviceCtrl);
                        // After the tracked placeholder is removed, another placeholder sitting at
                        // index 0 is removed as well.
                        DeviceIconNoDeviceCtrl nw = this.Children[0] as DeviceIconNoDeviceCtrl;
                        if (nw != null)
                        {
                            this.Children.RemoveAt(0);
                        }
                    }

                    // If the removals emptied Children, a new placeholder is inserted, so the
                    // panel is never left blank.
                    if (this.Children.Count == 0)
                    {
                        _deviceNoDeviceCtrl = new DeviceIconNoDeviceCtrl(this);
                        this.Children.Insert(0, _deviceNoDeviceCtrl);
                    }
                    else
                    {
                        if (GetSupportBTMode())
                        {
                            DeviceIconNoDeviceCtrl btNw = this.Children[0] as DeviceIconNoDeviceCtrl;
                            if (btNw == null)
                            {
                                _deviceNoDeviceCtrl = new DeviceIconNoDeviceCtrl(this);
                                this.Children.Insert(0, _deviceNoDeviceCtrl);
                            }
                        }
                    }

                }


                else // device가 하나도 없을 경우
                {
                    if (_deviceNoDeviceCtrl != null)
                    {
                        // subframe이 존재하는 경우 제거 해줌
                        if (_deviceNoDeviceCtrl.SubFrame != null)
                        {
                            _deviceNoDeviceCtrl.SubFrame.Close();
                        }
                        this.Children.Remove(_deviceNoDeviceCtrl);
                    }
                    _deviceNoDeviceCtrl = new DeviceIconNoDeviceCtrl(this);
                    this.Children.Insert(0, _deviceNoDeviceCtrl);
                }
            }));
        }

        /// <summary>
        /// Only the region value "KR" turns Bluetooth mode off. A null or missing region counts as
        /// supported.
        /// </summary>
        bool IsSupportRegion(string rg)
        {
            if (rg == "KR") return false;
            return true;
        }

        /// <summary>
        /// Reads the Region value and the Bluetooth DWORD under HKEY_CURRENT_USER. It returns true
        /// only when the DWORD is 1 and the region passes IsSupportRegion. A missing key makes
        /// Registry.GetValue return null, and the int cast of null then throws, which the catch
        /// turns into false.
        /// </summary>
        public bool GetSupportBTMode()
        {
            try
            {
                const string path = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";
                string rg = (string)Registry.GetValue(path, "Region", null);
                string path1 = path + "\\Connect";
                int btsupports = (int)Registry.GetValue(path1, "Bluetooth", 0);
                if (btsupports == 1 && IsSupportRegion(rg))
                    return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Deferred to ContextIdle, this clears every child and _deviceControlList and leaves a
        /// single new placeholder. The progress, recovery, message and calling lists are left as
        /// they are.
        /// </summary>
        public void RemoveDeviceAll()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                this.Children.Clear();
                this._deviceControlList.Clear();
                _deviceNoDeviceCtrl = new DeviceIconNoDeviceCtrl(this);
                this.Children.Insert(0, _deviceNoDeviceCtrl);
            }));
        }

        private void DeviceListStackPanel_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Closes the connect message window on the dispatcher, but only when both the window and
        /// its MainSubFrame exist.
        /// </summary>
        private void CloseConnectMsgBox()
        {
            if (_msgWindowHandle != null && _msgWindowHandle.MainSubFrame != null)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { _msgWindowHandle.CloseWindow(); }));
            }
        }

        /// <summary>
        /// Appends a message tile at the bottom of the stack and tracks it in _deviceMsgCtrlList,
        /// with this panel as its _Parent. This overload also passes a description line to the
        /// tile.
        /// </summary>
        public void PopMsgCtrl(DeviceMsgViewMode mode
                                , string title
                                , string body
                                , bool autoclose
                                , string description)
        {
            DeviceIconMsgCtrl msg = new DeviceIconMsgCtrl(mode, title, body, description);
            msg.IsAutoClose = autoclose;
            msg._Parent = this;

            _deviceMsgCtrlList.Add(msg);
            Children.Add(msg);
        }

        /// <summary>
        /// This overload is the same without a description line.
        /// </summary>
        public void PopMsgCtrl(DeviceMsgViewMode mode
                                , string title
                                , string body
                                , bool autoclose)
        {
            DeviceIconMsgCtrl msg = new DeviceIconMsgCtrl(mode, title, body);
            msg.IsAutoClose = autoclose;
            msg._Parent = this;

            _deviceMsgCtrlList.Add(msg);
            Children.Add(msg);
        }

        /// <summary>
        /// This overload also attaches the IDevice to the tile's _device field. ConnectionEvent
        /// uses it for the timezone DB notice.
        /// </summary>
        public void PopMsgCtrl(DeviceMsgViewMode mode
                                , string title
                                , string body
                                , bool autoclose
                                , IDevice device)
        {
            DeviceIconMsgCtrl msg = new DeviceIconMsgCtrl(mode, title, body);
            msg._device = device;
            msg.IsAutoClose = autoclose;
            msg._Parent = this;

            _deviceMsgCtrlList.Add(msg);
            Children.Add(msg);
        }

        /// <summary>
        /// Sets FromCallError on the tile. The core error code 13 path of SourceConnectionFail uses
        /// this variant.
        /// </summary>
        public void PopCallErrorMsgCtrl(DeviceMsgViewMode mode
                                        , string title
                                        , string body
                                        , bool autoclose)
        {
            DeviceIconMsgCtrl msg = new DeviceIconMsgCtrl(mode, title, body);
            msg.IsAutoClose = autoclose;
            msg.FromCallError = true;
            msg._Parent = this;

            _deviceMsgCtrlList.Add(msg);
            Children.Add(msg);
        }

        /// <summary>
        /// Adds a recovery tile unless 4 or more device tiles are shown, or a tile for the same PID
        /// already exists. For the _isWindowMobile case, any existing _isWindowMobile tile counts
        /// as a match. Tiles added after the first show a close button.
        /// </summary>
        private void PopRecovery(string InstanceID,int PID, bool isWindowMobile)
        {
            if (_deviceControlList.Count >= 4)return;

            bool isExist = false;
            foreach (DeviceIconRecovery rcov in _deviceRecoveryList)
            {
                if (PID == rcov.PID || (isWindowMobile && rcov._isWindowMobile))
                {
                    isExist = true;
                    break;
                }
            }
            if (!isExist)
            {
                DeviceIconRecovery recoverCtrl = new DeviceIconRecovery(PID, InstanceID, isWindowMobile);
                recoverCtrl._Parent = this;
                if (_deviceRecoveryList.Count > 0)
                {
                    recoverCtrl.IsVisibleCloseButton = true;
                }
                this.Children.Add(recoverCtrl);
                _deviceRecoveryList.Add(recoverCtrl);
            }
        }

        /// <summary>
        /// Removes the tile for this PID and re-enables error recovery in the manager. When isNext
        /// is true, it then starts the next incomplete tile, even if no tile matched.
        /// </summary>
        public void CloseRecovery(string InstanceID, int PID, bool isNext)
        {
            bool isExist=false;
            DeviceIconRecovery objfind = null;
            foreach (DeviceIconRecovery rcov in _deviceRecoveryList)
            {
                if (PID == rcov.PID)
                {
                    isExist = true;
                    objfind = rcov;
                    break;
                }
            }
            if (isExist && objfind!=null)
            {
                // A local resolve that shadows the field, so this call does not depend on Init
                // having run.
                IDeviceManagement _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
                _deviceManager.DisableErrorRecovery(false);
                _deviceRecoveryList.Remove(objfind);
                this.Children.Remove(objfind);
                SendToDisableMenu(false);
            }
            if (isNext)
            {
                StartRecovery();
            }
        }

        public void SendToDisableMenu(bool isDisable)
        {
            
        }

        /// <summary>
        /// Starts only the first tile that is not yet complete, so recoveries run one at a time;
        /// CloseRecovery with isNext true chains to the next one.
        /// </summary>
        public void StartRecovery()
        {
            foreach (DeviceIconRecovery rcov in _deviceRecoveryList)
            {
                if (!rcov.isComplete)
                {
                    rcov.StartRecovery();
                    break;
                }
            }
        }

        /// <summary>
        /// Shows one connecting tile per instance ID. A fifth concurrent tile is refused with the
        /// maximum-device warning, and a repeated ID is ignored.
        /// </summary>
        private void PopProgress(string InstanceID)
        {
            bool isExist = false;            
            if (_deviceProgressList.Count >= 4)
            {
                MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, Res.DLS_MSG_MAX_DEVICE);
                return;
            }
            foreach (DeviceIconProgressCtrl prog in _deviceProgressList)
            {
                if (InstanceID == prog.InstanceID)
                {
                    isExist = true;
                    
                    break;
                }
            }
            if (!isExist)
            {
                DeviceIconProgressCtrl progCtrl = new DeviceIconProgressCtrl(InstanceID);
                progCtrl._Parent = this;
                this.Children.Add(progCtrl);
                _deviceProgressList.Add(progCtrl);
            }
        }

        /// <summary>
        /// Removes the tile whose instance ID matches. An empty ID removes every progress tile,
        /// walking the list backwards so each removal leaves the indexes still to visit unchanged.
        /// </summary>
        private void CloseProgress(string instanceID)
        {
            bool isExist= false;
            DeviceIconProgressCtrl objfind = null;
            if(instanceID == "")
            {
                int count = _deviceProgressList.Count - 1;
                for (int i = count; i >= 0; i--)
                {
                    DeviceIconProgressCtrl prog = _deviceProgressList[i];
                    _deviceProgressList.Remove(prog);
                    this.Children.Remove(prog);
                }
                return;
            }

            foreach (DeviceIconProgressCtrl prog in _deviceProgressList)
            {
                if (instanceID == prog.InstanceID)
                {
                    isExist = true;
                    objfind = prog;
                    break;
                }
            }
            if (isExist && objfind != null)
            {
                _deviceProgressList.Remove(objfind);
                this.Children.Remove(objfind);
            }
        }

        /// <summary>
        /// Takes the last backslash-separated segment of the device ID and checks whether the SDK
        /// instance ID contains it. Example: "USB\VID_1&amp;PID_2\ABC123" matches an instance ID
        /// ending in "ABC123". An ID without backslashes is used whole. Contains is case-sensitive,
        /// and the caller upper-cases only the device side.
        /// </summary>
        private bool IsMatchedHWID(string fromDevice, string fromDersdk)
        {
            bool matched = false;
            string[] array = fromDevice.Split('\\');
            int count = array.Length;
            string srcid = array[count-1];            
            if (fromDersdk.Contains(srcid))
            {
                matched=true;
            }
          return matched;
        }

        /// <summary>
        /// Closes the progress tiles of one connection. They are matched on the upper-cased USB
        /// hardware ID, or on HardwareID in Bluetooth mode, and WINDOWS_RAPIDIRONSIDES tiles also
        /// match on the IMEI found in their instance ID. Exceptions are swallowed.
        /// </summary>
        private void CloseProgress(IDeviceConnection connection)
        {
            try
            {
                string devid = connection.USBHWID.ToUpper();
                if (connection.Parent.IsBluetoothMode)
                {
                    devid = connection.HardwareID;
                }
                foreach (DeviceIconProgressCtrl prog in _deviceProgressList)
                {
                    if (IsMatchedHWID(devid, prog.InstanceID))
                    {
                        prog.CloseWindow();
                        _deviceProgressList.Remove(prog);
                        this.Children.Remove(prog);
                    }
                    else if (connection.ConnectionMode == ConnectionMode.WINDOWS_RAPIDIRONSIDES)
                    {
                        if (prog.InstanceID.Contains(connection.GetDeviceDBProperty("IMEI")))
                        {
                            prog.CloseWindow();
                            _deviceProgressList.Remove(prog);
                            this.Children.Remove(prog);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A linear membership test over _hubPortIndex. It returns true on the first equal entry.
        /// </summary>
        private bool CheckHubPort(int index)
        {
            bool isExist = false;

            foreach (int indx in _hubPortIndex)
            {
                if (indx == index)
                {
                    isExist = true;
                    break;
                }
            }

            return isExist;
        }

        /// <summary>
        /// Shows the pattern-lock prompt and reads MsgBoxResult as soon as PopupSubFrame returns.
        /// Any result other than OK or Yes closes every connection of the device through its
        /// manager and removes the progress tile keyed by CompositeID.
        /// </summary>
        private void PopSecurityPatternWindow(IDevice device)
        {
            // 해당 device에 connection이 1개 이프라고 가정한다.

            DeviceSecurityPatternWindow secuWindow = new DeviceSecurityPatternWindow(device, device.DisplayName);
            SubFrame subFrame = new MessageBoxFrame(secuWindow, device.DisplayName);
            secuWindow.SubFrameInstance = subFrame;
            WidgetEventAgent.PopupSubFrame(null, subFrame, true);
            if (secuWindow.MsgBoxResult != MessageBoxResult.OK && secuWindow.MsgBoxResult != MessageBoxResult.Yes)
            {
                foreach (IDeviceConnection connection in device.DeviceConnectionList)
                {
                    device.Parent.TryToCloseReal(connection.DeviceConnectionID);
                }
                CloseProgress(device.CompositeID);
            }
        }

        /// <summary>
        /// Does the same for the password prompt. It is chosen when the device does not support a
        /// pattern lock.
        /// </summary>
        private void PopSecurityWindow(IDevice device)
        {
            // 해당 device에 connection이 1개 이프라고 가정한다.

            DeviceSecurityWindow secuWindow = new DeviceSecurityWindow(device);
            SubFrame subFrame = new MessageBoxFrame(secuWindow, device.DisplayName);
            secuWindow.SubFrameInstance = subFrame;
            WidgetEventAgent.PopupSubFrame(null, subFrame, true);
            if (secuWindow.MsgBoxResult != MessageBoxResult.OK && secuWindow.MsgBoxResult != MessageBoxResult.Yes)
            {
                foreach (IDeviceConnection connection in device.DeviceConnectionList)
                {
                    device.Parent.TryToCloseReal(connection.DeviceConnectionID);
                }
                CloseProgress(device.CompositeID);
            }
        }
        


        /// <summary>
        /// Shows the disconnect window with the retry and guidance texts, titled by model name. Its
        /// result is not read.
        /// </summary>
        private void PopDisconnectedWindow(string modelname, string display_modelname, string msg2, string msg3)
        {
            DeviceDisconnectedWindow discWindow = new DeviceDisconnectedWindow(modelname, display_modelname, msg2, msg3);
            SubFrame subFrame = new MessageBoxFrame(discWindow, modelname);
            discWindow.SubFrameInstance = subFrame;
            WidgetEventAgent.PopupSubFrame(null, subFrame, false);
        }

        /// <summary>
        /// Shows the guidance window for a connection. The frame is stored in the window's
        /// MainSubFrame so the window can close itself.
        /// </summary>
        private void PopDeviceGuidanceWindow(string modelname, IDeviceConnection connection)
        {
            DeviceGuidanceWindow discWindow = new DeviceGuidanceWindow(connection);
            SubFrame subFrame = new MessageBoxFrame(discWindow, modelname);
            discWindow.MainSubFrame = subFrame;

            WidgetEventAgent.PopupSubFrame(null, subFrame, false);
        }

        /// <summary>
        /// Asks the backup/restore widget, through the widget agent, to open for this connection.
        /// </summary>
        private void PopEasyStarter(IDeviceConnection connection)
        {
            PopupBackupRestoreWidget pbrw = new PopupBackupRestoreWidget();
            pbrw.Destination = WidgetEventDestination.Widget_BackupRestore;
            pbrw.EventName = WidgetEventName.PopupBackupRestore;
            pbrw.DeviceConnection = connection;
            WidgetEventAgent.CallEvent(this, pbrw);
        }

        /// <summary>
        /// Returns the first PCLink connection. Failing that it returns the last connection in the
        /// list, and for an empty list it returns null.
        /// </summary>
        private IDeviceConnection GetPCLinkConnection(IDevice device)
        {
            IDeviceConnection connection = null;

            foreach (IDeviceConnection conn in device.DeviceConnectionList)
            {
                if (conn.ServiceMode == ServiceMode.PCLink)
                {
                    connection = conn;
                    break;
                }

                connection = conn;
            }

            return connection;
        }

        /// <summary>
        /// The privacy prompt opened on ConnectionLock. ConnectionUnlock closes it through this
        /// field.
        /// </summary>
        SubFrame _deviceLockedPopup;
        /// <summary>
        /// Handles only connections whose model DCAProgID contains "DU". KOOKPAN connections get
        /// their device profile set, and GALAXY ones ask the manager to enable their drive, where
        /// the first failure returns false at once. A connection whose property lookup throws is
        /// skipped. Otherwise the result is true, also for an empty list.
        /// </summary>
        private bool EnableDrive(IDevice device)
        {
            bool result = true;

            foreach (IDeviceConnection con in device.DeviceConnectionList)
            {
                string dcaid = "";
                try
                {
                    dcaid = con.GetModelDBProperty("DCAProgID");
                }
                catch (Exception)
                {
                    continue;
                }

                if (dcaid != null && dcaid.ToUpper().Contains("DU"))
                {
                    if (con.ConnectionMode == ConnectionMode.KIES_KOOKPAN)
                    {
                        con.SetDeviceProfile();
                    }
                    else if (con.ConnectionMode == ConnectionMode.KIES_GALAXY)
                    {
                        bool enum_result = con.Parent.Parent.EnableDrive((uint)con.DeviceConnectionID);
                        if (enum_result == false)
                        {
                            result = false;
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Asks the manager to close every KOOKPAN connection of the device. Other connection modes
        /// are left alone.
        /// </summary>
        public void FUSTESTCLOSE(IDevice device)
        {
            foreach (IDeviceConnection con in device.DeviceConnectionList)
            {
                if (con.ConnectionMode == ConnectionMode.KIES_KOOKPAN)
                {
                     _deviceManager.FUSKookpanClose(con.DeviceConnectionID);
                }

            }
         
        }
            
        /// <summary>
        /// The central handler for device-manager notifications, branching on ErrorCode. For most
        /// codes the sender is an IDevice; for TransferConnectComplete it is an IDeviceConnection,
        /// so only one of the two casts is non-null. Some branches marshal to the dispatcher, while
        /// others change Children directly.
        /// </summary>
        private void ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            IDevice device = sender as IDevice;
            IDeviceConnection connection = sender as IDeviceConnection;
            // The timezone DB notice replaces the progress tile and is not set to close by itself.
            if (e.ErrorCode == DeviceManagementErrorCode.UpdatingTimeZoneDB)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    CloseProgress(e.InstanceID);
                    PopMsgCtrl(DeviceMsgViewMode.NormalWindow, "", "표준시간 DB를 업데이트 중입니다.", false, device);
                }));
                return;
            }

            // On a completed connection the device gets a tile. If AddDevice refuses, for example
            // for a fifth device, only the first connection is disconnected, with the physical
            // flag set.
            if (e.ErrorCode == DeviceManagementErrorCode.ConnectAlready
                || e.ErrorCode == DeviceManagementErrorCode.ConnectComplete)
            {
                // Unsupported Bluetooth devices are ignored, with no tile and no drive handling.
                if (device.IsBluetoothMode && device.IsNotSupportDevice)
                    return;

                device.CheckExternalMemory();

                // Add Device Overlay
                if (AddDevice(device) == false)
                {
                    foreach (IDeviceConnection conn in device.DeviceConnectionList)
                    {
                        conn.Parent.Parent.Disconnect(conn.DeviceConnectionID, true);
                        break;
                    }
                    return;
                }
                else
                {
                    // For unlocked composite devices in Kies mode whose connection is complete,
                    // drives are enabled. A failed GALAXY enable posts an error tile that closes
                    // by itself.
                    if (device.ConnectionLock != LockInfo.Locked && device.IsCompositeDevice && device.IsCompositeDevice)
                    {
                        if (device.CheckCompleteConnect() && device.IsKiesMode)
                        {
                            bool enable = EnableDrive(device);
                            if (enable == false)
                                PopMsgCtrl(DeviceMsgViewMode.NormalWindow,"",Res.ESY_MTPSync_ErrorDrive,true);                         
                        }                      
                    }
                }

                // The download helper learns of the device here. This also happens when the device
                // already had a tile and only gained a sub-connection.
                Common.DeviceDownloadHelper.AddDevice(device);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.LockDevice)
            {
                // The lock prompts are marshalled to the dispatcher. Pattern-capable devices get
                // the pattern window, the others the password window.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if (device.IsSupportPatternLock)
                    {
                        PopSecurityPatternWindow(device);
                    }
                    else
                    {
                        PopSecurityWindow(device);
                    }
                }));
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.DisconnectAlready)
            {
                // The disconnect path first drops the device from the download helper, then clears
                // Korea-market drives and removes the tiles.
                if (device == null)
                    return;

                try
                {
                    Common.DeviceDownloadHelper.RemoveDevice(device);

                    foreach (IDeviceConnection conn in device.DeviceConnectionList)
                    {
                        string driveLetter = conn.Drive;
                        if (driveLetter == null)
                            driveLetter = string.Empty;

                        try
                        {
                            // Brackets, colon and backslash are trimmed from both ends, so "(E:\)"
                            // becomes "E". Only the first Korea-market KOOKPAN drive is deleted
                            // from FileService_.
                            char[] crt = { '(', ')', ':', '\\' };

                            driveLetter = driveLetter.TrimStart(crt);
                            driveLetter = driveLetter.TrimEnd(crt);
                        }
                        catch (Exception str) { };
                        if (conn.ConnectionMode == ConnectionMode.KIES_KOOKPAN && conn.TargetMarket != null && conn.TargetMarket.ToLower().Contains("korea"))
                        {
                            FileService_.DeleteDrive(driveLetter);
                            break;
                        }
                    }

                    //Check ModemOnly in Composite Device                    
                    if (!device.IsCompositeDevice)
                    {
                        // For non-composite devices every connection's tile is removed. A
                        // KIES_QUAVILOR connection whose DCAProgID contains "DU" goes silently;
                        // any other posts a disconnect tile, using the display name read before
                        // the removal.
                        foreach (IDeviceConnection conn in device.DeviceConnectionList)
                        {
                            if (conn.ConnectionMode == ConnectionMode.KIES_QUAVILOR &&
                                conn.GetModelDBProperty("DCAProgID").Contains("DU"))
                            {
                                RemoveDeviceCtrl(conn,true);
                            }
                            else
                            {
                                string modname = conn.DeviceDisplayName;
                                RemoveDeviceCtrl(conn,true);
                                PopMsgCtrl(DeviceMsgViewMode.TitleWindow, modname, Res.DMI_DISCONNECT, true);
                            }
                        }
                    }
                    else
                    {
                        // For composite devices, only the open KIES_QUAVILOR connection drives the
                        // removal. A disconnect started on the device gets the reconnect guidance
                        // window, while any other origin gets a short notice.
                        foreach (IDeviceConnection conn in device.DeviceConnectionList)
                        {
                            if (conn.OpenState == OpenState.Opened && conn.ConnectionMode == ConnectionMode.KIES_QUAVILOR)
                            {
                                if (conn.Parent.IsBluetoothMode && conn.Parent.IsNotSupportDevice)
                                    return;
                                // The model name and phone number are read before RemoveDeviceCtrl
                                // disconnects the connection. The window shows them joined with no
                                // separator.
                                string modelName = conn.GetDeviceDBProperty("Model Name");
                                string modemPhone = conn.GetDeviceDBProperty("PhoneNumber");
                                RemoveDeviceCtrl(conn, true);

                                if (conn.Parent.DisconnectVia == DisconnectionOrigin.Device)
                                {
                                    PopDisconnectedWindow(modelName, modelName + modemPhone, Res.ESY_MTPSync_RetryConnect, Res.ESY_MTPSync_PCStudio);
                                }
                                else
                                {
                                    string modname = conn.DeviceDisplayName;
                                    PopMsgCtrl(DeviceMsgViewMode.TitleWindow, modname, Res.DMI_DISCONNECT, true);
                                }
                            }

                        }

                    }
                }
                catch (Exception)
                {
                }
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.DisconnectAlreadyWithoutDelete)
            {
                // DeltaTransfer에서 mode가 파일전송에서 이동으로 넘어가면서 연결이 끊어지는 상황에 이 부분이 타게 됨
                if (device == null)
                    return;
                // Only the UI entries go here: RemoveDeviceCtrlForSearch calls neither
                // DisconnectDevice nor the manager's Disconnect, and raises no DeviceDisconnected
                // event.
                foreach (IDeviceConnection session in device.DeviceConnectionList)
                {
                    RemoveDeviceCtrlForSearch(session.DeviceConnectionID, false);
                }
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.ConnectProcessing)
            {
                // Processing codes open or close the connecting tile for the event's instance ID.
                PopProgress(e.InstanceID);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.DisconnectProcessing)
            {
                CloseProgress(e.InstanceID);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.SourceConnectionFail)
            {
                // The event's message text is the popup body for every core error code below.
                string popupBody = e.EventStringMessage;

                if (e.CoreErrorCode == 13)
                {
                    // For core code 13 the device is marked as disconnected from the PC side, an
                    // error tile shows, and its connections are closed. On a composite Kookpan
                    // device the KIES_QUAVILOR connection stays open and its ID is kept, while the
                    // other connections only lose their drive. Every other device has all
                    // connections closed.
                    device.DisconnectVia = DisconnectionOrigin.PhoneManagerPC;

                    PopCallErrorMsgCtrl(DeviceMsgViewMode.TitleWindow, device.DisplayName, Res.DMI_DISCONNECT,true);

                    int devID = -1;
                    foreach (IDeviceConnection conn in device.DeviceConnectionList)
                    {
                        if (device.DeviceSort == SortOfDevice.Kookpan && device.IsCompositeDevice)
                        {
                            if (conn.ConnectionMode == ConnectionMode.KIES_QUAVILOR)
                            {
                                devID = conn.DeviceConnectionID;
                            }
                            else
                            {
                                device.Parent.DisableDrive((uint)conn.DeviceConnectionID);
                            }
                        }
                        else
                        {
                            device.Parent.TryToCloseReal(conn.DeviceConnectionID);
                        }
                    }


                    // The kept tile moves from Children and _deviceControlList into
                    // _deviceCallingList, so the code 30 path can restore it. If that empties the
                    // list, a placeholder goes to index 0 unless one is already there.
                    if (devID >= 0)
                    {
                        DeviceIconCtrl iconCtrl = GetDeviceIconCtrl((uint)devID);
                        if (iconCtrl != null)
                        {
                            this.Children.Remove(iconCtrl);
                            _deviceCallingList.Add(iconCtrl);
                            _deviceControlList.Remove(iconCtrl);

                            if (_deviceControlList.Count == 0)
                            {
                                if (_deviceNoDeviceCtrl == null)
                                {
                                    _deviceNoDeviceCtrl = new DeviceIconNoDeviceCtrl(this);
                                }

                                if (Children[0].GetType() != _deviceNoDeviceCtrl.GetType())
                                {
                                    this.Children.Insert(0, _deviceNoDeviceCtrl);
                                }
                            }
                        }
                    }


                    // The error popup is deferred to SystemIdle, so it appears after the list has
                    // been updated.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                  {
                      WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.NORMAL,
                                       popupBody, Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
                  }));

                }
                else if (e.CoreErrorCode == 30)
                {
                    // For core code 30 the device is restored only if its KIES_QUAVILOR connection
                    // is idle and ready. Otherwise the method returns, and only DisconnectVia has
                    // changed.
                    device.DisconnectVia = DisconnectionOrigin.PhoneManagerPC;

                    int devID = -1;
                    bool isNormal = false;
                    bool transferIdle = false;
                    foreach (IDeviceConnection conn in device.DeviceConnectionList)
                    {
                        if (conn.ConnectionMode == ConnectionMode.KIES_QUAVILOR)
                        {
                            devID = conn.DeviceConnectionID;
                            transferIdle = device.Parent.CheckIdle((uint)conn.DeviceConnectionID);
                            if (transferIdle == true)
                            {
                                isNormal = device.Parent.CheckReady((uint)conn.DeviceConnectionID);
                                if (isNormal == false)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                    }

                    // Passwords are checked again for KOOKPAN connections, then drives are enabled
                    // again for the non-QUAVILOR connections of a composite Kookpan device.
                    foreach (IDeviceConnection conn in device.DeviceConnectionList)
                    {
                        if (conn.ConnectionMode == ConnectionMode.KIES_KOOKPAN)
                        {
                            device.Parent.CheckPassword((uint)conn.DeviceConnectionID, conn.Password);
                        }
                    }

                    foreach (IDeviceConnection devconn in device.DeviceConnectionList)
                    {
                        if (device.DeviceSort == SortOfDevice.Kookpan && device.IsCompositeDevice
                            && devconn.ConnectionMode != ConnectionMode.KIES_QUAVILOR)
                        {
                            device.Parent.EnableDrive((uint)devconn.DeviceConnectionID);
                        }
                    }

                    RemoveNoDevice();
                    // devID stays -1 when no KIES_QUAVILOR connection exists. Cast to uint it
                    // becomes 4294967295 and restores nothing unless some connection has that ID.
                    // A found tile is appended at the end of Children.
                    DeviceIconCtrl iconCtrl = GetDeviceIconCtrlFromCallingList((uint)devID);
                    if (iconCtrl != null)
                    {
                    _deviceCallingList.Remove(iconCtrl);
                    _deviceControlList.Add(iconCtrl);

                    this.Children.Insert(this.Children.Count, iconCtrl);
                    }


                    DeviceManagementEventArgs dmea = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceReconnected,
                    "Reconnected device");

                    // Reports the reconnection through the manager with the DeviceReconnected
                    // code, so its other listeners see the device as back.
                    _deviceManager.FireConnectionEvent2(device, dmea);
                }
                else
                {
                    // Any other core code only posts the message as a titled tile that closes by
                    // itself.
                    PopMsgCtrl(DeviceMsgViewMode.TitleWindow, e.ModelDisplayName, popupBody, true);
                }

            }
            else if (e.ErrorCode == DeviceManagementErrorCode.ResultOk)
            {
                string foo = e.EventStringMessage;

                // The message "Remove" closes the recovery tile for the hub port. Anything else
                // replaces the progress tile with a recovery tile, PID 0 with the mobile flag for
                // the "WindowsMobile" model name, and starts the first pending recovery.
                if (foo == "Remove")
                {
                    this.CloseRecovery(e.InstanceID, e.HubPortIndex, false);
                }
                else
                {

                    CloseProgress(e.InstanceID);

                    if (e.ModelDisplayName == "WindowsMobile")
                    {
                        PopRecovery("windowsmobile", 0, true);
                    }
                    else
                    {
                        this.PopRecovery(e.InstanceID, e.HubPortIndex, false);
                    }
                    this.StartRecovery();
                }
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.NotSupportDevice)
            {
                // A null or empty instance ID clears every progress tile, not just one.
                this.PopMsgCtrl(DeviceMsgViewMode.TitleWindow, e.ModelDisplayName, Res.DMI_MSG_NOT_SUPPORT_DEVICE, true);
                if (e.InstanceID != null && e.InstanceID != "")
                {
                    this.CloseProgress(e.InstanceID);
                }
                else
                    this.CloseProgress("");
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.NoSim)
            {
                this.PopMsgCtrl(DeviceMsgViewMode.NormalWindow, "", Res.DMI_MSG_NOSIM, true);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.FotaUpdateFail)
            {
                this.PopMsgCtrl(DeviceMsgViewMode.TitleWindow, e.ModelDisplayName, e.EventStringMessage, true);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.FirmwareUpdateBegin)
            {
                // The firmware update start notice is a popup titled by the DLS_TITLE resource.
                WidgetEventAgent.MessageBoxPopup(this, e.EventStringMessage, Res.DLS_TITLE);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.FirmwareUpdateEnd)
            {
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.ConnectedForFirmware)
            {
                System.Windows.MessageBox.Show("DeviceManagementErrorCode.ConnectedForFirmware");
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.NotEnoughMemory)
            {
                return;
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.TransferConnectComplete)
            {
                // The sender here is a connection. It leaves the download helper, and the first
                // tile of the same device drops it as a sub-connection.
                Common.DeviceDownloadHelper.RemoveDevice(connection);
                foreach (DeviceIconCtrl dev in _deviceControlList)
                {
                    if (dev.DeviceConnection.Parent == connection.Parent)
                    {
                        dev.RemoveSubConnection(connection);
                        break;
                    }
                }
            }

            else if (e.ErrorCode == DeviceManagementErrorCode.NotIdle)
            {
                // Clears every progress tile before the idle-mode warning, since the event names
                // no instance.
                CloseProgress("");
                this.MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, "장치가 Idle 모드 상태가 아니므로 연결 할 수 없습니다.\n단말의 화면을 기본 화면으로 바꾸어 주시고 USB를 다시 연결해 주십시요.");
                return;
            }

            else if (e.ErrorCode == CalleVex.Common.Interfaces.DeviceManagement.DeviceManagementErrorCode.ConnectionLock)
            {
                // The frame is saved in _deviceLockedPopup, so that a later ConnectionUnlock can
                // close it.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    DeviceSecurityWindow PrivacyLockUnlock = new DeviceSecurityWindow(device);
                    _deviceLockedPopup = new MessageBoxFrame(PrivacyLockUnlock, device.ModelName);
                    PrivacyLockUnlock.SubFrameInstance = _deviceLockedPopup;
                    WidgetEventAgent.PopupSubFrame(null, _deviceLockedPopup, false);
                }
                ));

            }
            else if (e.ErrorCode == DeviceManagementErrorCode.ConnectionUnlock)
            {
                _deviceLockedPopup.Close();
            }
        }

        /// <summary>
        /// Tells the device browser widget to refresh for this device. isAddable is passed through
        /// unchanged.
        /// </summary>
        public void RefreshDeviceBrowser(IDevice device, bool isAddable)
        {
            RefreshDeviceBrowserArgs e = new RefreshDeviceBrowserArgs();
            e.Device = device;
            e.IsAddable = isAddable;
            e.Destination = WidgetEventDestination.DeviceBrowser;
            e.EventName = WidgetEventName.RefreshDevice;
            WidgetEventAgent.CallEvent(this, e);
        }
        /// <summary>
        /// Sends file paths to the tile whose main connection ID equals deviceID. When the first
        /// item is a DeviceFile_, its connection ID is passed as the source, otherwise -1.
        /// fileItems must be non-empty, because fileItems[0] is read.
        /// </summary>
        public void TransferFile(object sender, int deviceID, IFile_[] fileItems)
        {
            foreach (DeviceIconCtrl ctrl in _deviceControlList)
            {
                if (ctrl.DeviceConnection.DeviceConnectionID == deviceID)
                {
					string[] src = new string[fileItems.Length];
					int i = 0;
					foreach (IFile_ file in fileItems)
					{
						src[i++] = file.FullPath;
					}

                    int src_devID = -1;
                    DeviceFile_ df = fileItems[0] as DeviceFile_;
                    
                    if(df != null)
                        src_devID = df.Connection.DeviceConnectionID;
                    
					ctrl.PreTransferFilebyIFile(sender, src, false, src_devID);
                    break;
                }
            }
        }

        /// <summary>
        /// Like TransferFile, but every listed tile receives the same path array and source ID.
        /// </summary>
        public void TransferFileToAllDevices(object sender, IFile_[] fileItems)
        {
            string[] src = new string[fileItems.Length];
            int i = 0;
            foreach (IFile_ file in fileItems)
            {
                src[i++] = file.FullPath;
            }

            int src_devID = -1;
            DeviceFile_ df = fileItems[0] as DeviceFile_;

            if (df != null)
                src_devID = df.Connection.DeviceConnectionID;
            
            foreach (DeviceIconCtrl ctrl in _deviceControlList)
            {
                ctrl.PreTransferFilebyIFile(sender, src, false, src_devID);
            }
        }

        /// <summary>
        /// Returns false when a tile with this main connection ID exists, and true when none does.
        /// </summary>
        private bool CheckDeviceExist(int deviceID)
        {
            foreach (DeviceIconCtrl ctrl in _deviceControlList)
            {
                if (ctrl.DeviceConnection.DeviceConnectionID == deviceID)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows a message box with an OK button labelled by the CMN_Ok resource.
        /// </summary>
        private void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg)
        {
            WidgetEventAgent.MessageBoxPopup(this, msgType, msg, Res.CMN_Ok, MessageBoxOption.OK);
        }

        /// <summary>
        /// Shows a yes/no box with an empty title and returns the user's choice.
        /// </summary>
        private MessageBoxResult MessageBoxPopupSayYes(TypedMessagePanel.MessageType msgType, string msg)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, msgType, msg, "", MessageBoxOption.YESNO);
            return result;
        }

        #region Device UI control functions...

        /// <summary>
        /// Returns the last tile whose connection belongs to the device, or null. Any exception
        /// also gives null.
        /// </summary>
        private DeviceIconCtrl FindDevice(IDevice device)
        {
            try
            {
                DeviceIconCtrl targetCtrl = null;
                foreach (DeviceIconCtrl devCtrl in _deviceControlList)
                {
                    if (devCtrl.DeviceConnection.Parent == device)
                    {
                        targetCtrl = devCtrl;
                    }
                }

                return targetCtrl;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void SetPhoneNumberKookpan(IDevice device)
        {
            // Only composite devices are handled. The device's phone number is copied to its
            // KOOKPAN and GALAXY connections.
            if (device.IsCompositeDevice)
            {
                // kookpan의 경우 전화번호를 알아오지 못하므로 유/무선 겸용 장치에서 
                // 전화번호를 쿡판에 Set 해준다.
                string phoneNumber = device.PhoneNumber;
                foreach (IDeviceConnection conn in device.DeviceConnectionList)
                {
                    if (conn.ConnectionMode == ConnectionMode.KIES_KOOKPAN
                        || conn.ConnectionMode == ConnectionMode.KIES_GALAXY)                       
                    {
                        conn.SetDeviceDBProperty("PhoneNumber", phoneNumber);
                    }
                }
            }
        }

        /// <summary>
        /// 파일 확장자에 따른 format이다.
        /// config 파일에서 해당 확장자를 지원하는지 알수 없기때문에 Enum타입으로 전달한다.
        /// </summary>
        /// <param name="fm"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private EMediaType GetTransferFormatMediaType(FileFormat fm, string path)
        {
            // Tries the supported-type table first and the not-supported table second, so a format
            // known to either one resolves; the result is MT_UNKNOWN only when both miss.
            EMediaType ret = fm.RetrieveFileMediaType(path);
            if (ret == EMediaType.MT_UNKNOWN)
                ret = fm.RetrieveNotSupportMediaType(path);
            return ret;
        }

        /// <summary>
        /// config 파일도 이행이 없이 구형모델은 다른 파일형식은 압축을 풀어서 전송하고 있음.
        /// 특정 파일 확장자에 대해서는 선별적으로 변환작업을 수행해야 하므로 정책을 수립하고 변환과정을 추가해야함.
        /// </summary>
        /// <param name="deviceConnection"></param>
        /// <returns></returns>
        private ObservableCollection<EMediaType> GetTransferFormatList(IDeviceConnection deviceConnection, ref int nDisableCnt)
        {
            // Builds the media types the device accepts for drag-and-drop from its profile, adding
            // fixed extras by market and device type. nDisableCnt grows once for each disabled
            // category, so AddDevice can tell an empty list caused by no profile data from one
            // caused by disabled categories.
            ObservableCollection<EMediaType> Converter = new ObservableCollection<EMediaType>();

            DeviceProfileInfo DP = deviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            // With no profile, or with no music, video and image info, the result is an empty list
            // and the count is unchanged; the etc and flash lists are then not read.
            if (DP == null || (DP._supportMediaType._MusicInfo == null
                                && DP._supportMediaType._VideoInfo == null
                                && DP._supportMediaType._ImageInfo == null))
            {
                return Converter;
            }

            if (deviceConnection.IsDisableAllFiles)
            {
                // All-files-disabled connections count as one disabled category and get no
                // formats.
                nDisableCnt++;
                return Converter;
            }

            FileFormat fileFormat = new FileFormat();
            string pseudoPath;
            EMediaType media;
            bool bOgg = false;

            // _MusicInfo may be null here if only video or image info exists, and the music
            // loop is then skipped.
            if (DP._supportMediaType._MusicInfo != null)
            foreach (SupportMediaDetailInfo whatsthat in DP._supportMediaType._MusicInfo)
            {
                // A disabled music entry counts once and stops the loop. Entries added before it
                // stay in the list.
                if (whatsthat.isDisable)
                {
                    nDisableCnt++;
                    break;
                }

                // Each format string becomes a fake file name such as "test.mp3", so the
                // extension-based lookup can classify it.
                pseudoPath = "test." + whatsthat.mediaFormat.ToLower();

                //ASF는 프로파일에서 WINDOWSMEDIA로 표현 되므로 강제 설정
                if (whatsthat.mediaFormat.ToLower().Contains("asf"))
                    media = EMediaType.MT_AUDIO_WMA;
                else
                    media = GetTransferFormatMediaType(fileFormat, pseudoPath);

                if (media != EMediaType.MT_UNKNOWN)
                {
                    if (media == EMediaType.MT_AUDIO_OGG)
                        bOgg = true;

                    Converter.Add(media);
                }
            }
            // Korea-market phones get five extra audio types. They also get OGG when it is not
            // already present and either the model's operator differs from the compared value or
            // the connection is WMDM. A null TargetMarket throws here, and the catch skips the
            // extras.
            try
            {
                // 국내기종만 아래 실행
                if (deviceConnection != null && deviceConnection.TargetMarket.ToLower().Contains("korea") && deviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    Converter.Add(EMediaType.AUDIO_3DME);
                    Converter.Add(EMediaType.AUDIO_3DMP);
                    Converter.Add(EMediaType.AUDIO_3DSA);
                    Converter.Add(EMediaType.AUDIO_3DSP);
                    Converter.Add(EMediaType.AUDIO_3DWP);
                    if (!bOgg)
                    {
                        if (deviceConnection.ModelName != null && ModeManager.GetOperatorFromModelName((string)deviceConnection.ModelName) != "SKT"  || deviceConnection.ConnectionMode == ConnectionMode.WMDM)
                        {
                            Converter.Add(EMediaType.MT_AUDIO_OGG);
                        }
                    }                    
                }
            }
            catch (Exception ex) { };

            // When the first image entry is enabled, Korea-market phones and tablets get the
            // catch-all photo type, and other devices get each listed format mapped. BMP, GIF, URL
            // and web-archive types are then added for all of them.
            if (DP._supportMediaType._ImageInfo != null && DP._supportMediaType._ImageInfo.Count > 0)
            {
                if (!DP._supportMediaType._ImageInfo[0].isDisable)
                {
                    // 전체 포맷이기 때문에 파일변환을 적용해서 압축된 데이터를 풀지 않음.
                    // 국내 삼성은 MiscType을 직기기 때문에 PC에서 변환해서 보내는 데이터는 장치가 받아들이지 못함.
                    if ((deviceConnection.TargetMarket != null
                        && deviceConnection.TargetMarket.ToLower().Contains("korea")
                        && deviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
                        ||
                        deviceConnection.TypeOfDevice == ConnectedDeviceType.Tablet)	// tab 멀티미디어 지원포맷 결정
                    {
                        Converter.Add(EMediaType.MT_PHOTO_ALL);
                    }
                    else
                    {
                        foreach (SupportMediaDetailInfo whatsthat in DP._supportMediaType._ImageInfo)
                        {
                            pseudoPath = "test." + whatsthat.mediaFormat.ToLower();
                            media = GetTransferFormatMediaType(fileFormat, pseudoPath);
                            if (media != EMediaType.MT_UNKNOWN)
                            {
                                Converter.Add(media);
                            }
                        }
                    }

                    // 아래는 config와 별개로 추가해주는 포맷. 아이콘 덮어쓰기때문에 변환과정 필수
                    Converter.Add(EMediaType.MT_PHOTO_BMP);
                    Converter.Add(EMediaType.MT_PHOTO_BMP);
                    Converter.Add(EMediaType.MT_PHOTO_BMP);
                    Converter.Add(EMediaType.MT_PHOTO_GIF);
                    Converter.Add(EMediaType.MT_PHOTO_GIF);
                    Converter.Add(EMediaType.MT_PHOTO_GIF);

                    // url을 이미지로 인식
                    Converter.Add(EMediaType.IMAGE_URL);
                    Converter.Add(EMediaType.IMAGE_XWEBARCHIVE);
                }
                else
                {
                    nDisableCnt++;
                }
            }

            // When the first video entry is enabled, WMV is always added, M4V for MP3 players and
            // AVI for tablets.
            if (DP._supportMediaType._VideoInfo != null && DP._supportMediaType._VideoInfo.Count > 0)
            {
                if (!DP._supportMediaType._VideoInfo[0].isDisable)
                {
                    Converter.Add(EMediaType.MT_VIDEO_WMV);

                    if (deviceConnection.TypeOfDevice == ConnectedDeviceType.MP3)
                    {
                        Converter.Add(EMediaType.MT_VIDEO_M4V);
                    }
                    else if (deviceConnection.TypeOfDevice == ConnectedDeviceType.Tablet)
                    {
                        Converter.Add(EMediaType.MT_VIDEO_AVI);
                        Converter.Add(EMediaType.MT_VIDEO_AVI);
                    }

                    
                }
                else
                {
                    nDisableCnt++;
                }
            }

            // Unknown etc entries whose format contains "smi" map to the subtitle type. Both this
            // list and the flash list are iterated without a null check, so the profile must
            // provide them.
            foreach (SupportMediaDetailInfo whatsthat in DP._supportMediaType._EtcInfo)
            {
                pseudoPath = "test." + whatsthat.mediaFormat.ToLower();
                media = GetTransferFormatMediaType(fileFormat, pseudoPath);

                if (media != EMediaType.MT_UNKNOWN)
                {
                    Converter.Add(media);
                }
                else if (whatsthat.mediaFormat.ToLower().Contains("smi"))
                {
                    Converter.Add(EMediaType.MT_VIDEO_SMI);
                }
            }

            foreach (SupportMediaDetailInfo whatsthat in DP._supportMediaType._FlashInfo)
            {
                pseudoPath = "test." + whatsthat.mediaFormat.ToLower();
                media = GetTransferFormatMediaType(fileFormat, pseudoPath);

                if (media != EMediaType.MT_UNKNOWN)
                {
                    Converter.Add(media);
                }
            }

            return Converter;
        }

        /// <summary>
        /// Returns false only when 4 tiles already exist or an exception occurs. A device without a
        /// tile gets a new one, with privacy-lock state, drive registration, a drop target, a
        /// firmware check and a DeviceConnected event. A device that already has one gains a
        /// sub-connection, unless refresh was clicked and external memory exists.
        /// </summary>
        private bool AddDevice(IDevice device)
        {
            try
            {
                bool retVal = true;

                // Device 관리자에 존재하는 장치인지 체크 한다.
                DeviceIconCtrl targetCtrl = FindDevice(device);

                // More than 3 tiles means this would be a fifth device: all progress tiles are
                // cleared and the maximum-device warning is shown.
                if (_deviceControlList.Count > 3)
                {
                    CloseProgress("");

                    // 예외처리
                    this.MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, Res.DLS_MSG_MAX_DEVICE);
                    retVal = false;
                }
                else if (targetCtrl == null)
                {
                    // 찾아 놓은 파라미터로 전화번호를 셋팅하는 부분
                    SetPhoneNumberKookpan(device);

                    bool existLockPassword = false;
                    String dcaid;
                    // The first connection's DCAProgID decides where the lock state is read. An
                    // empty connection list throws here, and the catch returns false.
                    dcaid = device.DeviceConnectionList[0].GetModelDBProperty("DCAProgID");

                    // A locked device whose stored key checks out counts as unlocked here. The
                    // connection check below can still set it back to locked.
                    if (device.PrivacyLock == LockInfo.Locked)
                    {
                        string certKey = device.GetCertifiedKey();
                        if (device.CheckCertifiedKey(certKey) == true)
                        {
                            device.PrivacyLock = LockInfo.Unlocked;
                        }
                    }

                        // The lock state is read from KOOKPAN when the first connection's
                        // DCAProgID contains "DU", and from KIES_QUAVILOR otherwise. Models whose
                        // name contains "s8500" skip the read and count as unlocked.
                        foreach (IDeviceConnection conn in device.DeviceConnectionList)
                        {
                            if (dcaid != null && dcaid.ToUpper().Contains("DU"))
                            {
                                if (conn.ConnectionMode == ConnectionMode.KIES_KOOKPAN)
                                {
                                    existLockPassword = conn.IsPrivacyFileLock();
                                    break;
                                }
                            }
                            else
                            {
                                if (conn.ConnectionMode == ConnectionMode.KIES_QUAVILOR)
                                {
                                    if (!conn.ModelName.Contains("s8500"))
                                    {

                                        IDeviceDataService ds = ServiceManager.Resolve<IDeviceDataService>();

                                        IPrivacyLock pivlock = ds.PrivacyLock(conn);

                                        pivlock.InitPrivacyLockOnly(conn);
                                        existLockPassword = conn.IsPrivacyFileLock();
                                    }
                                    break;
                                }

                            }


                        }
                    

                    // A lock found on any connection locks both the privacy and the device lock
                    // state before the tile is built.
                    if (existLockPassword == true)
                    {
                        device.PrivacyLock = LockInfo.Locked;
                        device.Lock = LockInfo.Locked;
                    }
                    
                    // Each trimmed drive letter is registered as privacy-locked when a lock
                    // exists. Korea-market KOOKPAN drives are also registered as hidden, or
                    // through AddVELLAVANDrive for the compared operator.
                    string entireDriveLetter = null;
                    try
                    {
                        foreach (IDeviceConnection connection in device.DeviceConnectionList)
                        {
                            entireDriveLetter = connection.Drive;
                            if (entireDriveLetter == null)
                                entireDriveLetter = string.Empty;

                            try
                            {

                                char[] crt = { '(', ')', ':', '\\' };

                                entireDriveLetter = entireDriveLetter.TrimStart(crt);
                                entireDriveLetter = entireDriveLetter.TrimEnd(crt);
                            }
                            catch (Exception str) { };

                            if (existLockPassword == true)
                            {
                                FileService_.AddPrivacyLockDrive(entireDriveLetter);
                            }

                            if (connection.ConnectionMode == ConnectionMode.KIES_KOOKPAN
                                && connection.TargetMarket != null && connection.TargetMarket.ToLower().Contains("korea"))
                            {

                                if (ModeManager.GetOperatorFromModelName(connection.ModelName) != "SKT")
                                {
                                    FileService_.AddHiddenDrive(entireDriveLetter);
                                }
                                else
                                {
                                    FileService_.AddVELLAVANDrive(entireDriveLetter);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The tile gets the lock flag and its handlers. CloseProgress then removes
                    // this device's connecting tile, and RemoveNoDevice drops the placeholder
                    // later at ContextIdle.
                    DeviceIconCtrl newDevCtrl = new DeviceIconCtrl(device,existLockPassword);
                    newDevCtrl._Parent = this;
                    
                    _deviceControlList.Add(newDevCtrl);
                    
                    DeviceEvent_Intialize(newDevCtrl);
                    newDevCtrl._Parent = this;
                    this.Children.Add(newDevCtrl);
                    CloseProgress(newDevCtrl.DeviceConnection);

                    RemoveNoDevice();

                    int count = 0;
                    ObservableCollection<EMediaType> KKK = GetTransferFormatList(newDevCtrl.DeviceConnection, ref count);
                    // An empty list with a zero count means no profile data. Unless the device is
                    // foreign classic it then gets a my-computer drop mode; otherwise the drop
                    // target is limited to the computed formats.
                    if (KKK.Count == 0 && count == 0)
                    {
                        if(!device.IsForeignClassic)
                            newDevCtrl.SetValue(CalleVex.UI.Common.DragDropManager.DropTargetProperty, (new DeviceCtrlDropTargetAdvisor() { SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer", _isMyComputerMode = true }));
                    }
                    else
                    {
                        newDevCtrl.SetValue(CalleVex.UI.Common.DragDropManager.DropTargetProperty, (new DeviceCtrlDropTargetAdvisor() { SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer", _IsTransferFormatList = KKK }));
                    }

                    // Non-Bluetooth devices get a firmware check on a BackgroundWorker thread. Its
                    // result comes back through the application dispatcher.
                    if (!device.IsBluetoothMode)
                    {
                        BackgroundWorker work = new BackgroundWorker();
                        work.DoWork += new DoWorkEventHandler(CallFUSCheck);
                        work.WorkerReportsProgress = true;
                        work.RunWorkerAsync(newDevCtrl);
                    }

                    RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceConnectedEvent, this);
                    RaiseEvent(newEventArgs);

                    retVal = true;
                }
                else
                {
                    // For a device that already has a tile, a sub-connection is added when refresh
                    // was not clicked. After a refresh click, the sub-connection is added, the
                    // refresh state reset and the browser refreshed only when no external memory
                    // exists.
                    DeviceIconCtrl foundCtrl = targetCtrl;
                    if (!foundCtrl.isRefreshClicked)
                    {
                        foundCtrl.AddSubConnection();
                        retVal = true;
                        return retVal;
                    }
                    else if (!foundCtrl._isExistExternal)
                    {
                        foundCtrl.AddSubConnection();
						foundCtrl.SetVisibleRefreshButton();
                        foundCtrl.isRefreshClicked = false;
						RefreshDeviceBrowser(device, true);
                        retVal = true;
                        return retVal;
                    }
                    return retVal;//기존에 존재하는 장치 추가
                }
                return retVal;
            }
            catch (Exception exception)
            {
                return false;
            }
        }

        /// <summary>
        /// CanClose raises this event. A handler that sets ContinueEvent to false vetoes the close.
        /// </summary>
        public event FeedbackEventHandler PreviewClose;

        #endregion

        #region FUS UI test function
        /// <summary>
        /// The delegate starts as an empty lambda, so invoking it never meets null. The public
        /// event forwards add and remove to this field.
        /// </summary>
        EventHandler<FirmwareUpdateCheckEventArgs> FirmwareEvent = new EventHandler<FirmwareUpdateCheckEventArgs>((sender, args) => { });
        public event EventHandler<FirmwareUpdateCheckEventArgs> FirmwareUpdateCheckEvent
        {
            add
            {
                FirmwareEvent += value;
            }

            remove
            {
                FirmwareEvent -= value;
            }
        }

        /// <summary>
        /// Unsubscribes itself first, so it runs once per subscription. If an update is needed, it
        /// finds the tile's position on the UI thread and sends PopupFirmwareUpdate. DeviceSequence
        /// is that position, plus one when an emergency notice is set: the third tile with the flag
        /// gives 3.
        /// </summary>
        private void FirmwareupdateCheck(object sender, FirmwareUpdateCheckEventArgs args)
        {
            FirmwareEvent -= new EventHandler<FirmwareUpdateCheckEventArgs>(FirmwareupdateCheck);
            String version=null;
            if (CheckFirmwareUpdate(args.DeviceIconCtrl.DeviceConnection,ref version))
            {
                Dispatcher dp = Application.Current.Dispatcher;
                dp.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    int i = 0;
                    if (CalleVex.FirmwareUpdate.Common.FirmwareUpdateInfo.EmergencyNoti) i++;
                    foreach (DeviceIconCtrl cur in _deviceControlList)
                    {
                        if (args.DeviceIconCtrl == cur)
                        {
                            CalleVex.FirmwareUpdate.Common.FirmwareUpdateInfo.WriteTrace(@"DeviceListStackPanel CheckFirmwareUpdate");

                            FirmwareUpdateArgs arg = new FirmwareUpdateArgs();
                            arg.EventName = WidgetEventName.PopupFirmwareUpdate;
                            arg.Destination = WidgetEventDestination.MainStage;
                            arg.Device = args.DeviceIconCtrl.DeviceConnection.Parent;
                            arg.Description = version;
                            arg.DeviceSequence = i;
                            WidgetEventAgent.CallEvent(this, arg);
                            CalleVex.FirmwareUpdate.Common.FirmwareUpdateInfo.WriteTrace(i.ToString() + @" stack " + arg.Description);
                            break;
                        }
                        i++;
                    }
                     
                }));
            }
        }
        /// <summary>
        /// Runs on the worker thread. It subscribes FirmwareupdateCheck and fires the event at once
        /// for the tile passed as the argument, so the version check runs off the UI thread.
        /// </summary>
        private void CallFUSCheck(object sender, DoWorkEventArgs e)
        {
            
            FirmwareEvent += new EventHandler<FirmwareUpdateCheckEventArgs>(FirmwareupdateCheck);
            DeviceIconCtrl ctr = e.Argument as DeviceIconCtrl;
            FirmwareUpdateCheckEventArgs FireEventArgs = new FirmwareUpdateCheckEventArgs();
            FireEventArgs.DeviceIconCtrl = ctr;
            FirmwareEvent(null, FireEventArgs);
        }

        /// <summary>
        /// Wraps NeedFirmwareUpdate, with strVer receiving the version. Exceptions log their stack
        /// trace and count as no update.
        /// </summary>
        private bool CheckFirmwareUpdate(IDeviceConnection deviceConnection, ref string strVer)
        {
            try
            {
                if (CalleVex.FirmwareUpdate.Common.FirmwareUpdateInfo.NeedFirmwareUpdate(deviceConnection, ref strVer))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.StackTrace);
                return false;
            }
        }

        #endregion FUS UI test function

        /// <summary>
        /// Prefers a browsable non-KIES_QUAVILOR connection of the same device, because that
        /// connection owns the drive. It falls back to the connection itself.
        /// </summary>
        private int GetDriveConnectionID(IDeviceConnection connection)
        {
            int DriveConnectionID = connection.DeviceConnectionID;

            foreach (IDeviceConnection conn in connection.Parent.DeviceConnectionList)
            {
                if (conn.ConnectionMode != ConnectionMode.KIES_QUAVILOR
                    && conn.CanBeBrowsed == true)
                {
                    DriveConnectionID = conn.DeviceConnectionID;
                    break;
                }
            }
            return DriveConnectionID;
        }

        /// <summary>
        /// Removes the tile with this main connection ID. It reads ENTIREDRIVE under the drive
        /// connection's DeviceDB key and defers the Devicedisconnected broadcast, then disconnects
        /// the tile, removes it, resets the top margins, disconnects in the manager and raises
        /// DeviceDisconnected. The break keeps the foreach valid after the removal.
        /// </summary>
        private void RemoveDeviceCtrl(int deviceConnectionID,bool isPhysically)
        {
            foreach (DeviceIconCtrl deviceCtrl in _deviceControlList)
            {
                if (deviceConnectionID == deviceCtrl.DeviceConnection.DeviceConnectionID)
                {
                    string path = string.Format(@"\DeviceDB\{0}", GetDriveConnectionID(deviceCtrl.DeviceConnection));

                    string advRemoveEvt = RegistryManager.GetData(path, "ENTIREDRIVE");
					this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
					{
						SendtoAllWidgent(deviceConnectionID, advRemoveEvt);
					}));

                    deviceCtrl.DisconnectDevice();

                    // isDisconnectDevice is read after DisconnectDevice. When it is set, a
                    // deferred warning formats the display name into the disconnect and
                    // interruption texts.
                    if (deviceCtrl.isDisconnectDevice)
                    { 
                        Dispatcher dp = this.Dispatcher;
                        dp.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                        {
                            string open = string.Format(Res.DTR_ACCIDENT_DISCONNECT+"\r\n"+Res.DTR_TRANSFER_INTERRUPT, deviceCtrl.DeviceConnection.DeviceDisplayName);
							WidgetEventAgent.MessageBoxPopup(null, TypedMessagePanel.MessageType.WARNING, open, deviceCtrl.DeviceConnection.DeviceDisplayName, MessageBoxOption.OK);
                        }));
                    }

                    _deviceControlList.Remove(deviceCtrl);
                    this.Children.Remove(deviceCtrl);

                    //첫번째 Device icon의 상단의 Margin을 0으로 바꾸기위한 Animation
                    if (this.Children.Count > 0)
                    {
                        DeviceIconCtrl objectIcon = this.Children[0] as DeviceIconCtrl;
                        if (objectIcon != null)
                        {
                            // With FillBehavior.Stop the 0.1 s animation to a zero margin is
                            // released when it ends, and Margin shows its base value again.
                            ThicknessAnimation pos = new ThicknessAnimation(new Thickness(0, 0, 0, 0), TimeSpan.FromSeconds(0.1));
                            pos.FillBehavior = FillBehavior.Stop;
                            objectIcon.BeginAnimation(DeviceIconCtrl.MarginProperty, pos);
                        }
                    }

                    if (_deviceControlList.Count > 0)
                    {
                        DeviceIconCtrl whatsme = _deviceControlList[0];
                        if (whatsme != null)
                        {
                            ThicknessAnimation pos = new ThicknessAnimation(new Thickness(0, 0, 0, 0), TimeSpan.FromSeconds(0.1));
                            pos.FillBehavior = FillBehavior.Stop;
                            whatsme.BeginAnimation(DeviceIconCtrl.MarginProperty, pos);
                        }
                    }

					deviceCtrl.DeviceConnection.Parent.Parent.Disconnect(deviceConnectionID, isPhysically);

					// The event's source is the removed tile, not this panel.
					RoutedEventArgs connectedEventArgs = new RoutedEventArgs(DeviceDisconnectedEvent, deviceCtrl);
					RaiseEvent(connectedEventArgs);

					break;
                }
            }
        }

        /// <summary>
        /// Removes each connection's trimmed drive from the privacy-lock drive list. A null Drive
        /// makes TrimStart throw; the catch leaves it null, and it becomes empty before the delete
        /// call.
        /// </summary>
        private void RemovePrivacyLock(CalleVex.Common.Interfaces.DeviceManagement.IDevice device)
        {
            foreach (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection cc in device.DeviceConnectionList)
            {
                string privacylockdrive = cc.Drive;

                try
                {
                    char[] crt = { '(', ')', ':', '\\' };

                    privacylockdrive = privacylockdrive.TrimStart(crt);
                    privacylockdrive = privacylockdrive.TrimEnd(crt);
                }
                catch (Exception str) { }
                if (privacylockdrive == null)
                    privacylockdrive = string.Empty;
				CalleVex.Services.FileServiceImpl.FileService_.DeletePrivacyLockDrive(privacylockdrive);
			}
        }

        /// <summary>
        /// Matches by device rather than by connection ID, so any connection of a device removes
        /// that device's tile. Privacy-lock drives are cleared first. The broadcast runs
        /// synchronously after the disconnect, unlike in the int overload. RemoveNoDevice runs even
        /// when no tile matched.
        /// </summary>
        public void RemoveDeviceCtrl(IDeviceConnection deviceConnection, bool isPhysically)
        {
            //삭제 되야하는 장치를 검색
            foreach (DeviceIconCtrl deviceCtrl in _deviceControlList)
            {

                IDevice device = deviceCtrl.DeviceConnection.Parent;

                if (deviceConnection.Parent == device)
                {
                    // Remove가 되기 전에 PrivacyLock이 확인되면 DB의 PrivacyLock Drive를 삭제해준다.
                    if (deviceCtrl.IsFilePrivacylock == true)
                    {
                        RemovePrivacyLock(device);
                    }

                    // Kookpan에서는 등록된 이동식 저장소(PrivacyLock)
                    // Enumeration Result는 언제든 갈릴수 있으니, 방어코드.                        

                    string advRemoveEvt = string.Empty;

                    // The drive letter comes from the first GALAXY or KOOKPAN connection with a
                    // non-empty ENTIREDRIVE value. If none has one it stays empty.
                    foreach (IDeviceConnection conn in deviceConnection.Parent.DeviceConnectionList)
                    {
                        if (conn.ConnectionMode == ConnectionMode.KIES_GALAXY
                            || conn.ConnectionMode == ConnectionMode.KIES_KOOKPAN)
                        {
                            string path = string.Format(@"\DeviceDB\{0}", conn.DeviceConnectionID);
                            advRemoveEvt = RegistryManager.GetData(path, "ENTIREDRIVE");
                            if (!string.IsNullOrEmpty(advRemoveEvt))
                                break;
                        }
                    }

                    deviceCtrl.DisconnectDevice();

                    this._deviceControlList.Remove(deviceCtrl);
                    this.Children.Remove(deviceCtrl);

                    //첫번째 Device icon의 상단의 Margin을 0으로 바꾸기위한 Animation
                    if (this.Children.Count > 0)
                    {
                        DeviceIconCtrl objectIcon = this.Children[0] as DeviceIconCtrl;
                        if (objectIcon != null)
                        {
                            ThicknessAnimation pos = new ThicknessAnimation(new Thickness(0, 0, 0, 0), TimeSpan.FromSeconds(0.1));
                            pos.FillBehavior = FillBehavior.Stop;
                            objectIcon.BeginAnimation(DeviceIconCtrl.MarginProperty, pos);
                        }
                    }

                    if (_deviceControlList.Count > 0)
                    {
                        DeviceIconCtrl whatsme = _deviceControlList[0];
                        if (whatsme != null)
                        {
                            ThicknessAnimation pos = new ThicknessAnimation(new Thickness(0, 0, 0, 0), TimeSpan.FromSeconds(0.1));
                            pos.FillBehavior = FillBehavior.Stop;
                            whatsme.BeginAnimation(DeviceIconCtrl.MarginProperty, pos);
                        }
                    }

                    deviceCtrl.DeviceConnection.Parent.Parent.Disconnect(deviceConnection.DeviceConnectionID, isPhysically);

                    SendtoAllWidgent(deviceConnection.DeviceConnectionID, advRemoveEvt);
                    

                    RoutedEventArgs connectedEventArgs = new RoutedEventArgs(DeviceDisconnectedEvent, deviceCtrl);
                    RaiseEvent(connectedEventArgs);

                    break;
                }
            }

            RemoveNoDevice();
        }

        /// <summary>
        /// A UI-only removal. It drops the tile, sets the first child's margin to zero directly,
        /// animates the first tile, and broadcasts Devicedisconnected with the ENTIREDRIVE value of
        /// this connection's own DeviceDB key.
        /// </summary>
        private void RemoveDeviceCtrlForSearch(int deviceConnectionID, bool isPhysically)
        {
            //삭제 되야하는 장치를 검색
            foreach (DeviceIconCtrl deviceCtrl in _deviceControlList)
            {
                if (deviceConnectionID == deviceCtrl.DeviceConnection.DeviceConnectionID)
                {
                   
                    this._deviceControlList.Remove(deviceCtrl);
                    this.Children.Remove(deviceCtrl);

					if (this.Children.Count > 0)
					{
						DeviceIconCtrl objectIcon = this.Children[0] as DeviceIconCtrl;
						if (objectIcon != null)
						{
							objectIcon.Margin = new Thickness(0, 0, 0, 0);
						}
					}

					if (_deviceControlList.Count > 0)
					{
						DeviceIconCtrl nextDevice = _deviceControlList[0];
						if (nextDevice != null)
						{
							ThicknessAnimation pos = new ThicknessAnimation(new Thickness(0, 0, 0, 0), TimeSpan.FromSeconds(0.1));
							pos.FillBehavior = FillBehavior.Stop;
							nextDevice.BeginAnimation(DeviceIconCtrl.MarginProperty, pos);
						}
					}

                    string path = string.Format(@"\DeviceDB\{0}", deviceConnectionID);
                    string advRemoveEvt = RegistryManager.GetData(path, "ENTIREDRIVE");
                    SendtoAllWidgent(deviceConnectionID, advRemoveEvt);
                    break;
                }
            }
        }

        /// <summary>
        /// Broadcasts the disconnect with the device ID and drive letter. Destination is left at
        /// its default value.
        /// </summary>
        private void SendtoAllWidgent(int deviceID, string driveLetter)
        {
            DeviceDisconnectEventArgs e = new DeviceDisconnectEventArgs();
            e.EventName = WidgetEventName.Devicedisconnected;
            e.DeviceID = deviceID;
            e.DriveLetter = driveLetter;
            WidgetEventAgent.CallEvent(this, e);
        }

		/// <summary>
		/// The int overload of RemoveDeviceCtrl already removes the tile when its main ID matches.
		/// The two removals after it cover a tile that did not match, and do nothing otherwise. The
		/// disconnect is not physical.
		/// </summary>
		void Device_Close(object sender, RoutedEventArgs e)
		{
			DeviceIconCtrl deviceIcon = sender as DeviceIconCtrl;
			// DeviceManager에게 연결 끊음을 알림
			RemoveDeviceCtrl(deviceIcon.DeviceConnection.DeviceConnectionID, false);
			_deviceControlList.Remove(deviceIcon);
			this.Children.Remove(deviceIcon);
		}

        /// <summary>
        /// Public variant for callers that hold the tile. It follows the same rules as the handler
        /// above.
        /// </summary>
        public void Device_Close(DeviceIconCtrl deviceIcon)
        {
            // DeviceManager에게 연결 끊음을 알림
            RemoveDeviceCtrl(deviceIcon.DeviceConnection.DeviceConnectionID, false);

            _deviceControlList.Remove(deviceIcon);
            this.Children.Remove(deviceIcon);
        }

        /// <summary>
        /// Asks MainStage to show the property widget for the tile's main connection. A tile with
        /// no connection is ignored.
        /// </summary>
        void DeviceInfo_Open(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl deviceIcon = sender as DeviceIconCtrl;
            if (deviceIcon.DeviceConnection == null)
                return;
            DevicePropertyEventArgs devicePropertyEventArgs = new DevicePropertyEventArgs();
            devicePropertyEventArgs.Destination = WidgetEventDestination.MainStage;
            devicePropertyEventArgs.EventName = WidgetEventName.DeviceProperty;
            devicePropertyEventArgs.WidgetNamespace = "CalleVex.UI.Controls";
            devicePropertyEventArgs.WidgetArgument = "";
            devicePropertyEventArgs.DeviceConnection = deviceIcon.DeviceConnection;
            WidgetEventAgent.CallEvent(this, devicePropertyEventArgs);
        }

        void DeviceModeChange_Open(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Refuses while maintenance operations run, for all-files-disabled connections, and before
        /// the tile is listed. It then picks the tile's own connection if browsable, else the first
        /// mounted browsable sibling, else a mounted non-browsable one whose DevicePlatform
        /// contains "AD". With no candidate nothing opens.
        /// </summary>
        void DeviceBrowser_Open(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl deviceIcon = sender as DeviceIconCtrl;

            if (deviceIcon.DeviceConnection.GetOperationCount(DeviceConnectionOperation.Maintenance) > 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.DTR_Firmware_error
                                                     , Res.CMN_Ok
                                                     , MessageBoxOption.OK);
                return;
            }

            if (deviceIcon.DeviceConnection.IsDisableAllFiles == true)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING
                                                     , Res.DIC_NotSupport_Browser
                                                     , Res.CMN_Ok
                                                     , MessageBoxOption.OK);
                return;
            }

            if (deviceIcon != null && deviceIcon.IsListed == false)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.CDB_MSG_VERIFY_PREFARE
                                                     , Res.CMN_Ok
                                                     , MessageBoxOption.OK);
                return;
            }

            DeviceBrowserEventArgs deviceBrowserEventArgs = new DeviceBrowserEventArgs();
            deviceBrowserEventArgs.Destination = WidgetEventDestination.MainStage;
            deviceBrowserEventArgs.EventName = WidgetEventName.DeviceBrowser;
            deviceBrowserEventArgs.WidgetNamespace = "CalleVex.MainStage.DeviceBrowser";
            deviceBrowserEventArgs.WidgetArgument = "";
            deviceBrowserEventArgs.DeviceConnection = null;

            if (deviceIcon.DeviceConnection.CanBeBrowsed == false)
            {
                foreach (IDeviceConnection conn in deviceIcon.DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (conn.CanBeBrowsed == true && conn.VolumeInfo != VolumeInfo.NotMounted)
                    {
                        deviceBrowserEventArgs.DeviceConnection = conn;
                        break;
                    }
                }
            }
            else 
            {
                deviceBrowserEventArgs.DeviceConnection = deviceIcon.DeviceConnection;
            }
            
			// Kookpan의 경우 PrivacyMode인 상태에서 Hide drive를 선택하면,
			// 드레이버상 mount 되어있지만 아직 디바이스 정보가 PC로 전달되지 않은 경우가 존재 한다.
			if (deviceBrowserEventArgs.DeviceConnection == null)
			{
				foreach (IDeviceConnection conn in deviceIcon.DeviceConnection.Parent.DeviceConnectionList)
				{
					if (conn.CanBeBrowsed == false && conn.VolumeInfo == VolumeInfo.Mounted)
					{
						string path = string.Format(@"\DeviceDB\{0}", conn.DeviceConnectionID);
						string platform = RegistryManager.GetData(path, "DevicePlatform");
						if (platform != null && platform.Contains("AD"))
						{
							deviceBrowserEventArgs.DeviceConnection = conn;
							break;
						}
					}
				}
			}

            deviceBrowserEventArgs.DisplayName = deviceIcon.DeviceConnection.DeviceDisplayName;
            if (deviceBrowserEventArgs.DeviceConnection != null)
                WidgetEventAgent.CallEvent(this, deviceBrowserEventArgs);
        }

        void DeviceProgressInfo_Open(object sender, RoutedEventArgs e)
        {
            DeviceProgressEventArgs deviceProgressEventArgs = new DeviceProgressEventArgs();
            deviceProgressEventArgs.Destination = WidgetEventDestination.MainStage;
            deviceProgressEventArgs.EventName = WidgetEventName.DeviceProgressInfo;
            WidgetEventAgent.CallEvent(this, deviceProgressEventArgs);
        }

        /// <summary>
        /// Opens the firmware update widget for the tile's device. A non-tile sender is ignored.
        /// </summary>
        void DeviceFirmware_Open(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl deviceIcon = sender as DeviceIconCtrl;
            if (deviceIcon != null)
            {
                RunFirmwareUdate(deviceIcon.DeviceConnection.Parent);
            }
        }

        /// <summary>
        /// Sends FirmwareUpdate to MainStage with the device. Nothing else is checked here.
        /// </summary>
        private void RunFirmwareUdate(IDevice device)
        {
            FirmwareUpgradeEventArgs deviceUpgradeEventArgs = new FirmwareUpgradeEventArgs();
            deviceUpgradeEventArgs.Destination = WidgetEventDestination.MainStage;
            deviceUpgradeEventArgs.EventName = WidgetEventName.FirmwareUpdate;
            deviceUpgradeEventArgs.WidgetNamespace = "CalleVex.Widget.FirmwareUpdate";
            deviceUpgradeEventArgs.WidgetArgument = "";
            deviceUpgradeEventArgs.Device = device;
            WidgetEventAgent.CallEvent(this, deviceUpgradeEventArgs);
        }

        /// <summary>
        /// Finds a tile by any connection ID. Each pass divides the ID by 10000 while it is 10000
        /// or more, so 30005 becomes 3 on the first pass. Composite devices and volumes match any
        /// of their connections; other tiles match only their main connection.
        /// </summary>
        public DeviceIconCtrl GetDeviceIconCtrl(uint deviceID)
        {
            DeviceIconCtrl ctrl = null;
            try
            {
                foreach (DeviceIconCtrl contrl in _deviceControlList)
                {
                    if (deviceID >= 10000)
                        deviceID = deviceID / 10000;
                    //Hash가 들어왔을 경우 그것에 대한 ID를 구함

                    if (contrl.DeviceConnection.Parent.IsCompositeDevice == true ||
                        contrl.DeviceConnection.Parent.IsCompositeVolume == true)
                    {

                        foreach (IDeviceConnection devcon in contrl.DeviceConnection.Parent.DeviceConnectionList)
                        {
                            if (devcon.DeviceConnectionID == deviceID)
                            {
                                return contrl;
                            }
                        }
                        continue;
                    }

                    if (deviceID == contrl.DeviceConnection.DeviceConnectionID)
                    {
                        ctrl = contrl;
                        break;
                    }
                }
                return ctrl;
            }
            catch (Exception e)
            {
                return ctrl;
            }
        }

        /// <summary>
        /// The same lookup over _deviceCallingList, without the division by 10000.
        /// </summary>
        public DeviceIconCtrl GetDeviceIconCtrlFromCallingList(uint deviceID)
        {
            DeviceIconCtrl ctrl = null;

            try
            {
                foreach (DeviceIconCtrl contrl in _deviceCallingList)
                {
                    if (contrl.DeviceConnection.Parent.IsCompositeDevice == true ||
                        contrl.DeviceConnection.Parent.IsCompositeVolume == true)
                    {
                        foreach (IDeviceConnection devcon in contrl.DeviceConnection.Parent.DeviceConnectionList)
                        {
                            if (devcon.DeviceConnectionID == deviceID)
                            {
                                return contrl;
                            }
                        }
                        continue;
                    }

                    if (deviceID == contrl.DeviceConnection.DeviceConnectionID)
                    {
                        ctrl = contrl;
                        break;
                    }
                }
                return ctrl;
            }
            catch (Exception e)
            {
                return ctrl;
            }
        }

        /// <summary>
        /// Handles only events addressed to DeviceStackPannel: transfer to devices, upload to PC
        /// folders, the phonebook and schedule sync popups, and phonebook backup or restore.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.DeviceStackPannel)
            {
                if (args.EventName == WidgetEventName.DeviceFileTransfer)
                {
                    DownloadTransferEventArgs e = args as DownloadTransferEventArgs;
                    int noExit = 0;
                    // Each DeviceID entry is routed to one connection. With no sub ID or a zero
                    // sub ID, the target is found by connection ID, or for WMDM by the ID modulo
                    // 10000 against HarewareIndex, so 30005 gives index 5. A nonzero sub ID
                    // selects the connection whose HarewareIndex equals it.
                    for (int i = 0; i < e.DeviceID.Count; i++)
                    {
                        DeviceIconCtrl devCtrl = GetDeviceIconCtrl((uint)e.DeviceID[i]);
                        if (devCtrl != null)
                        {
                            if (e.DeviceSubID == null || e.DeviceSubID[i] == 0)
                            {
                                // For non-browsable or WMDM targets, the transfer goes through a
                                // sub-tile's TransferManager when the found connection has a
                                // sub-tile, and otherwise through the tile's own TransferManager.
                                if (devCtrl.DeviceConnection.CanBeBrowsed == false || devCtrl.DeviceConnection.ConnectionMode == ConnectionMode.WMDM)
                                {
                                    IDeviceConnection findDevCon = null;

                                    if (devCtrl.DeviceConnection.ConnectionMode == ConnectionMode.WMDM)
                                    {
                                        int hashIndex = e.DeviceID[i] % 10000;

                                        if (devCtrl.DeviceConnection.HarewareIndex == hashIndex)
                                        {
                                            findDevCon = devCtrl.DeviceConnection;
                                        }
                                        else
                                        {
                                            foreach (DeviceIconSubCtrl subDevCtrl in devCtrl._iconSubCtrl)
                                            {
                                                if (subDevCtrl.DeviceConnection.HarewareIndex == hashIndex)
                                                {
                                                    findDevCon = subDevCtrl.DeviceConnection;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (devCtrl.TransferManager.DeviceConnection.DeviceConnectionID == e.DeviceID[i] ||
                                             (devCtrl.MMDAConnection != null && devCtrl.MMDAConnection.DeviceConnectionID == e.DeviceID[i]))
                                    {
                                        findDevCon = devCtrl.DeviceConnection;
                                    }
                                    else
                                    {
                                        foreach (DeviceIconSubCtrl subDevCtrl in devCtrl._iconSubCtrl)
                                        {
                                            if (subDevCtrl.DeviceConnection.DeviceConnectionID == e.DeviceID[i])
                                            {
                                                findDevCon = subDevCtrl.DeviceConnection;
                                                break;
                                            }
                                        }
                                    }
                                    bool doesFind = false;
                                    if (findDevCon != null)
                                    {
                                        foreach (DeviceIconSubCtrl subDevCtrl in devCtrl._iconSubCtrl)
                                        {
                                            if (subDevCtrl.DeviceConnection == findDevCon)
                                            {
                                                doesFind = true;
                                                subDevCtrl.TransferManager.PreTransferFilebyIFile(sender, e.FilePath, false, -1, null, e.TargetPath);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        noExit++;
                                    }

                                    if (findDevCon != null && doesFind == false)
                                    {
                                        if (devCtrl != null)
                                        {
                                            devCtrl.TransferManager.PreTransferFilebyIFile(sender, e.FilePath, false, -1, null, e.TargetPath);
                                        }
                                        else
                                        {
                                            noExit++;
                                        }
                                    }
                                }
                                else
                                {
                                    // A browsable main connection gets a simulated FileDrop
                                    // through ProcessDrop. A browsable sub-connection goes through
                                    // its sub-tile's TransferManager.
                                    if (devCtrl.TransferManager.DeviceConnection.DeviceConnectionID == e.DeviceID[i])
                                    {
                                        IDataObject data = new DataObject();
                                        data.SetData(DataFormats.FileDrop, e.FilePath);
                                        devCtrl.ProcessDrop(data);
                                    }
                                    else
                                    {
                                        foreach (DeviceIconSubCtrl subCtrl in devCtrl._iconSubCtrl)
                                        {
                                            if (subCtrl.DeviceConnection.DeviceConnectionID == e.DeviceID[i])
                                            {
                                                subCtrl.TransferManager.PreTransferFilebyIFile(sender, e.FilePath, false, -1, null, e.TargetPath);
                                                break;
                                            }
                                        }
                                    }
                                }

                            }
                            else // MFG 타겟으로 전송
                            {
                                // A nonzero sub ID is matched against HarewareIndex across all
                                // connections of the device. The main connection is served by the
                                // tile itself and any other by its sub-tile.
                                IDeviceConnection findDevCon = null;
                                for (int j = 0; j < devCtrl.DeviceConnection.Parent.DeviceConnectionList.Count; j++)
                                {
                                    if (devCtrl.DeviceConnection.Parent.DeviceConnectionList[j].HarewareIndex == e.DeviceSubID[i])
                                    {
                                        findDevCon = devCtrl.DeviceConnection.Parent.DeviceConnectionList[j];
                                        break;
                                    }
                                }

                                if (findDevCon != null)
                                {
                                    if (devCtrl.DeviceConnection == findDevCon)
                                    {
                                        devCtrl.PreTransferFilebyIFile(sender, e.FilePath, false, -1, null, e.TargetPath);
                                        continue;
                                    }

                                    foreach (DeviceIconSubCtrl subDevCtrl in devCtrl._iconSubCtrl)
                                    {
                                        if (subDevCtrl.DeviceConnection == findDevCon)
                                        {
                                            subDevCtrl.TransferManager.PreTransferFilebyIFile(sender, e.FilePath, false, -1, null, e.TargetPath);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    noExit++;
                                }
                            }
                        }
                        else
                        {
                            noExit++;
                        }
                    }
                }
                else if (args.EventName == WidgetEventName.DeviceUploadFile)
                {
                    // Copies files into the PC download folder chosen by GetUploadPath. With a
                    // known tile and sender ID -100, it asks before overwriting, pauses
                    // contents-folder monitoring and starts the transfer window. Other sender IDs
                    // go to the tile's UploadFiles. With no tile, files already in their folder
                    // are skipped.
                    DeviceUploadEventArgs e = args as DeviceUploadEventArgs;
                    DeviceIconCtrl devCtrl = GetDeviceIconCtrl((uint)e.targetDeviceID);

                    FileFormat fm = new FileFormat();

                    if (devCtrl != null)
                    {
                        if (e.senderDeviceID == -100)
                        {
                            List<IFileJob_> fileJobList = new List<IFileJob_>();

                            FileXferWindow FileTransferUI = new FileXferWindow(e.sourceFiles.Length);
                            FileTransferUI.IsMyComputer = true;

                            SubFrame frame = new MessageBoxFrame(FileTransferUI, Res.SBR_FileTransfering);
                            FileTransferUI.SubFrameInstance = frame;

                            FileTransferUI.Owner = this.Parent;
                            FileTransferUI.Width = 415;
                            FileTransferUI.Height = 240;

                            bool? isAll = false;
                            bool isCanceled = false;

                          foreach (IFileSystemObject_ srcFile in e.sourceFiles)
                          {
                              if (isCanceled)
                              {
                                  FileTransferUI.FileXferPass();
                                  continue;
                              }

                              EMediaType mediatype = fm.RetrieveFileMediaType(srcFile.FullPath);

                              string uploadPath = GetUploadPath(mediatype);
                              string targetPath = uploadPath + @"\" + srcFile.Name;

                              // If the user ticks the apply-to-all box, isAll becomes true.
                              // Answering No then skips every remaining file through isCanceled,
                              // and answering Yes stops further questions.
                              if (File.Exists(targetPath) && isAll != true)
                              {
                                  string msg = string.Format(Res.SBR_SameFileExist, srcFile.Name);
                                  MessageBoxResult ret = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.QUESTION, Res.CMN_Ok,
                                          msg, null, MessageBoxOption.YESNO, null, out isAll,false, Res.CTM_AllApply);
                                  if (ret != MessageBoxResult.Yes)
                                  {
                                      // 전체적용 체크박스 on off 되어있는지 확인
                                      
                                      if (isAll == true)
                                          isCanceled = true;

                                      FileTransferUI.FileXferPass();
                                      continue;
                                  }
                              }

                              IFileJob_ fileJob = new FileJob_();

                              srcFile.CopyTo(GetIFolderFromPath(uploadPath), ref fileJob);
                              FileTransferUI.InsertFileJobEx(fileJob, srcFile.Name, mediatype);
                              FileTransferUI.SetFolder(srcFile.ParentPath, uploadPath);
                              fileJobList.Add(fileJob);   
                          }
						  if (fileJobList.Count > 0)
						  {
						      FileTransferUI.SetSrcConnection(devCtrl.DeviceConnection);

						      frame.WidgetStartupRect = new Rect(55, 10, FileTransferUI.Width, FileTransferUI.Height);
						      WidgetEventAgent.PopupSubFrame(this.Parent, frame, false);

						      CTMMonitoringFolderEventArgs arg = new CTMMonitoringFolderEventArgs();
						      arg.Destination = WidgetEventDestination.Widget_ContentsManager;
						      arg.EventName = WidgetEventName.Control_CTMMonitoringFolder;
						      arg.IsPause = true;
						      WidgetEventAgent.CallEvent(this, arg);

						      FileTransferUI.Start();
						      return;
						  }
                        }
                        else
                        { 
						    devCtrl.UploadFiles(e.sourceFiles, e.senderDeviceID, e.targetDeviceID);
                        }
                    }
                    else
                    {
                        // Without a tile, the jobs begin before the window shows, and existing
                        // files are not checked.
                        List<IFileJob_> fileJobList = new List<IFileJob_>();

                        FileXferWindow FileTransferUI = new FileXferWindow(e.sourceFiles.Length);
                        FileTransferUI.IsMyComputer = true;
                        SubFrame frame = new MessageBoxFrame(FileTransferUI, Res.SBR_FileTransfering);
                        FileTransferUI.SubFrameInstance = frame;

                        FileTransferUI.Owner = this.Parent;
                        FileTransferUI.Width = 415;
                        FileTransferUI.Height = 240;

                        foreach (IFileSystemObject_ srcFile in e.sourceFiles)
                        {
                            EMediaType mediatype = fm.RetrieveFileMediaType(srcFile.FullPath);

                            string uploadPath = GetUploadPath(mediatype);

                            if (uploadPath == srcFile.ParentPath)
                            {
                                FileTransferUI.FileXferPass();
                                continue;
                            }
                            IFileJob_ fileJob = new FileJob_();

                            srcFile.CopyTo(GetIFolderFromPath(uploadPath), ref fileJob);
                            FileTransferUI.InsertFileJobEx(fileJob, srcFile.Name, mediatype);
                            fileJobList.Add(fileJob);
                            FileTransferUI.SetFolder(srcFile.ParentPath, uploadPath);
                        }

                        if (fileJobList.Count > 0)
                        {
                            foreach (IFileJob_ fileJob in fileJobList)
                            {
                                fileJob.Begin();
                            }
                            frame.WidgetStartupRect = new Rect(55, 10, FileTransferUI.Width, FileTransferUI.Height);
                            WidgetEventAgent.PopupSubFrame(this.Parent, frame, false);
                            return;
                        }
                    }
                }
                else if (args.EventName == WidgetEventName.ExecutePBEzOutlook)
                {
                    // For the matching tile: if the phonebook profile has the checked field and
                    // the connection is KIES_QUAVILOR, the metadata reload runs and
                    // MetaDataEventHandler opens the popup later. With the field but another mode,
                    // nothing happens. Without the field, the sync popup opens at once with no
                    // account.
                    CalleVex.UI.Events.PhonebookEzStartOutlookEventArgs e = args as CalleVex.UI.Events.PhonebookEzStartOutlookEventArgs;

                    foreach (DeviceIconCtrl icon in _deviceControlList)
                    {
                        if (icon.DeviceConnection == e.DeviceConnection)
                        {
                            CalleVex.Common.Util.ProfileAccessor accesor = new CalleVex.Common.Util.ProfileAccessor(icon.DeviceConnection);
                            CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile profile = accesor.GetDeviceProfile("Phonebook");

                            if (profile != null && profile.GetFieldInfo(327760) != null)
                            {
                                if (icon.DeviceConnection.ConnectionMode == ConnectionMode.KIES_QUAVILOR)
                                {
                                    _lstAccount.Clear();
                                    _metaDataProvider = new Services.DeviceDataServiceImpl.DeviceDataProvider(icon.DeviceConnection, "METADATA", "METADATA",
                                    DeviceDataServiceLib.tagDATASTORE.deviceMetaDatabase, DeviceDataServiceLib.tagDATATYPE.deviceMetaData);
                                    _metaDataProvider.Init(icon.DeviceConnection);

                                    _metaDataProvider.ReloadMetadata(MetaDataEventHandler);
                                    _MetadataDeviceId = icon.DeviceConnection.DeviceConnectionID;
                                    _currDeviceConnection = icon.DeviceConnection;
                                    _currDeviceIconCtrl = icon;

                                    // While this flag is set, DeviceEasyStart refuses to start
                                    // another phonebook or schedule sync for the tile.
                                    icon._isPopupOutlookSync = true;
                                    Trace.WriteLine(">>>>>>>ReloadMetadata(MetaDataEventHandler);");
                                }
                            }
                            else
                            {
                                icon._isPopupOutlookSync = true;
                                SubFrame frame = null;
                                CalleVex.UI.Dialogs.OutlookSyncPopup popup
                                    = new CalleVex.UI.Dialogs.OutlookSyncPopup(icon.DeviceConnection, "", true);
                                frame = new MessageBoxFrame(popup, Res.ESY_Title_OutlookSync);
                                ((MessageBoxFrame)frame).IsEnableClose = false;
                                popup.SubFrameInstance = frame;
                                popup.SubFrameInstance.Closed += new SubFrameCloseEventHandler(icon.OnCloseOutlookSync);

                                WidgetEventAgent.PopupSubFrame(null, frame, false);
                            }
                        }
                    }
                }
                else if (args.EventName == WidgetEventName.ExecuteScheEzOutlook)
                {
                    // The schedule sync popup opens at once for the matching tile. Its close
                    // button is disabled, and the tile's close handler is hooked to the frame.
                    CalleVex.UI.Events.ScheduleEzStartOutlookEventArgs e = args as CalleVex.UI.Events.ScheduleEzStartOutlookEventArgs;

                    foreach (DeviceIconCtrl icon in _deviceControlList)
                    {
                        if (icon.DeviceConnection == e.DeviceConnection)
                        {
                            icon._isPopupOutlookSync = true;
                            SubFrame frame = null;
                            CalleVex.UI.Dialogs.OutlookApptSyncPopup popup = new CalleVex.UI.Dialogs.OutlookApptSyncPopup(icon.DeviceConnection, "", true);
                            frame = new MessageBoxFrame(popup, Res.DSW_DeviceEasyStartPhoneBookOutlookSync);
                            ((MessageBoxFrame)frame).IsEnableClose = false;
                            popup.SubFrameInstance = frame;
                            popup.SubFrameInstance.Closed += new SubFrameCloseEventHandler(icon.OnCloseScheduleOutlookSync);

                            WidgetEventAgent.PopupSubFrame(null, frame, false);
                        }
                    }
                }
                else if (args.EventName == WidgetEventName.StartPhonebookBnR)
                {
                    // Maps the backup/restore request to the Backup or Restore action for the
                    // event's connection. Other BnR types are ignored.
                    PopupBackupRestoreWidget e = args as PopupBackupRestoreWidget;

                    if (e.BnRType == BackupNRestoreType.Backup)
                    {
                        DeviceEasyStart(EasyStartAction.Backup, e.DeviceConnection.DeviceConnectionID);
                    }
                    else if (e.BnRType == BackupNRestoreType.Restore)
                    {
                        DeviceEasyStart(EasyStartAction.Restore, e.DeviceConnection.DeviceConnectionID);
                    }
                }
            }
        }
        /// <summary>
        /// Parses the metadata of _MetadataDeviceId and collects the syncable accounts. Then, on
        /// the UI thread, it disposes the provider and opens the sync popup: one account is used
        /// directly, several bring up a chooser whose cancel closes the sync through the tile, and
        /// none gives an empty account.
        /// </summary>
        public void MetaDataEventHandler(bool isFinished)
        {
            Trace.WriteLine(">>>>>>>MetaDataEventHandler(bool isFinished)  " + isFinished.ToString());

            CalleVex.Common.Util.DeviceMetadatParser parser = new CalleVex.Common.Util.DeviceMetadatParser(_MetadataDeviceId);

            // An account is kept only if it is non-empty, of an acceptable type, and its profile
            // does not declare SupportSync as false.
            if (parser != null && parser.LoadXML() == true)
            {
                CalleVex.Common.Util.DevPropertyWrapper value
                    = parser.GetProperty("PB_ACCOUNT", "ACCOUNT_INFO");

                if (value != null && value.ValueEnums != null)
                {
                    CalleVex.Common.Util.ProfileAccessor accesor = new CalleVex.Common.Util.ProfileAccessor(_metaDataProvider.DeviceConnection);
                    foreach (string accountListIdx in value.ValueEnums)
                    {
                        if (string.IsNullOrEmpty(accountListIdx) || CalleVex.Services.DeviceDataServiceImpl.Phonebook.PhonebookDeviceDataStore.IsAcceptableAccountType(accountListIdx) == false)
                            continue;

                        // The profile name takes the text after the first ';', so "a;acct" gives
                        // "Phonebook_acct". Without a ';', IndexOf returns -1 and the whole entry
                        // is used.
                        string profilePath = "Phonebook" + "_"
                                           + accountListIdx.Substring(accountListIdx.IndexOf(";") + 1,
                                                                       accountListIdx.Length - accountListIdx.IndexOf(";") - 1);

                        CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile profile = accesor.GetDeviceProfile("Phonebook");
                        string profilePath1="";

                        // With no profile folder on the device, the path is looked up by model
                        // name. Otherwise the SyncAccountInfo phone-contact marker in the name is
                        // replaced by ".xml", or ".xml" is appended, under that folder.
                        if (_metaDataProvider.DeviceConnection.Parent.ProfilePath == null || _metaDataProvider.DeviceConnection.Parent.ProfilePath.Length == 0)
                        {
                            profilePath1 = accesor.GetDeviceProfilePathByModelName(_metaDataProvider.DeviceConnection.Parent.ModelName, profilePath, true);
                        }
                        else
                        {
                            if (profilePath != null)
                            {
                                if(profilePath.Contains(CalleVex.Common.Data.SyncAccountInfo.PHONE_CONTACT_STRING_FOR_ANDROID_Profile))
                                {
                                    profilePath=profilePath.Replace(CalleVex.Common.Data.SyncAccountInfo.PHONE_CONTACT_STRING_FOR_ANDROID_Profile,".xml");
                                }
                                else
                                    profilePath+=".xml";
                                profilePath1= _metaDataProvider.DeviceConnection.Parent.ProfilePath + @"\" + profilePath;
                            }

                            else
                                profilePath1 = _metaDataProvider.DeviceConnection.Parent.ProfilePath + @"\Phonebook.xml";
                        }

                        CalleVex.Common.Data.SyncAccountInfo lstAccount
                            = new CalleVex.Common.Data.SyncAccountInfo(
                                -1, accountListIdx
                                , CalleVex.Common.Data.PhoneBookData.GetProfileContentString(
                                profile, profilePath1));

                        bool canSyncAccount = true;
                        CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile syncAccountProfile = lstAccount.DeviceProfile;

                        if (syncAccountProfile != null)
                        {
                            string supportStr = syncAccountProfile.GetPropertyValue("Phonebook/SupportSync");
                            if (string.IsNullOrEmpty(supportStr) == false && supportStr.ToLower() == "false")
                            {
                                // 내용 안찍고 넘긴다.
                                canSyncAccount = false;
                            }

                        }

                        if (canSyncAccount && string.IsNullOrEmpty(accountListIdx) == false)
                        {
                            _lstAccount.Add(accountListIdx);
                        }
                    }
                }
            }

            // Runs on the application dispatcher, so the chooser and the popup open on the UI
            // thread.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                _metaDataProvider.Dispose();
                _metaDataProvider = null;

                string account = "";
                // A single account needs no chooser. If the chooser is not closed with OK, the
                // sync ends through the tile's close handler and no popup opens.
                if (_lstAccount.Count == 1)
                {
                    account = _lstAccount[0];
                }
                else if (_lstAccount.Count > 0)
                {
                    SubFrame frame = null;
                    MultiAccountSyncPopup popup = new CalleVex.UI.Dialogs.MultiAccountSyncPopup(_lstAccount);
                    frame = new MessageBoxFrame(popup, Res.MTP_MusicSync_Desc2);
                    popup.SubFrameInstance = frame;

                    WidgetEventAgent.PopupSubFrame(null, frame, true);

                    if (popup != null)
                    {
                        if (!popup.OKClose)
                        {
                            _currDeviceIconCtrl.OnCloseOutlookSync(this, new SubFrameCloseEventArgs(false));
                            return;
                        }
                        else
                        {
                            account = popup.SelectedSyncAccount;
                        }
                    }
                }
                
                SubFrame frame1 = null;
                OutlookSyncPopup popup1
                    = new OutlookSyncPopup(_currDeviceConnection, account, true);
                frame1 = new MessageBoxFrame(popup1, Res.ESY_Title_OutlookSync);
                ((MessageBoxFrame)frame1).IsEnableClose = false;
                popup1.SubFrameInstance = frame1;
                popup1.SubFrameInstance.Closed += new SubFrameCloseEventHandler(_currDeviceIconCtrl.OnCloseOutlookSync);

                WidgetEventAgent.PopupSubFrame(null, frame1, false);
            }));
        }
        
        /// <summary>
        /// Returns true only when the lock initialises, the widget type is locked and the password
        /// is already authenticated. Locked but unauthenticated shows the reconnect message and
        /// returns false. DeInit runs on every path through finally.
        /// </summary>
        public bool CheckWidgetPrivacylockStatus(IDeviceConnection connection, PrivacyWidgetType type)
        {
            bool retVal = false;

            IPrivacyLock privacylock = new CalleVex.Services.DeviceDataServiceImpl.PrivacyLock(connection);

            try
            {
                if (privacylock.Init(connection) == true)
                {
                    retVal = privacylock.CheckPrivacyLock(type);
                }
                else
                {
                    return false;
                }

                if (retVal == true)
                {
                    if (privacylock.IsPasswordAuthentification() == true)
                    {
                        return true;
                    }
                    else
                    {
                        string popupMsg = string.Format(Res.CMN_PrivacyLock_ReConnect, Res.PHB_MainTitle);
                        WidgetEventAgent.MessageBoxPopup(this, popupMsg, Res.CMN_SaveToPc, MessageBoxOption.OK);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                privacylock.DeInit();
            }
        }

        /// <summary>
        /// The gate for DeviceEasyStart, where true means go ahead. A failed init or no lock on the
        /// type lets the action proceed. With a lock and an authenticated password, it still asks
        /// for the password and proceeds only on OK. Without authentication it shows the reconnect
        /// message and stops.
        /// </summary>
        private bool CheckPrivacylock(IDeviceConnection connection, PrivacyWidgetType type)
        {
            bool retVal = false;

            IPrivacyLock privacylock = new CalleVex.Services.DeviceDataServiceImpl.PrivacyLock(connection);

            try
            {
                if (privacylock.Init(connection) == true)
                {
                    retVal = privacylock.CheckPrivacyLock(type);
                }
                else
                {
                    return true;
                }

                if (retVal == true)
                {
                    if (privacylock.IsPasswordAuthentification() == true)
                    {
                        MessageBoxResult ResultEvent = PopSecurityWindow(connection, privacylock);
                        if (ResultEvent != MessageBoxResult.OK)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        string popupMsg = string.Format(Res.CMN_PrivacyLock_ReConnect, Res.PHB_MainTitle);
                        WidgetEventAgent.MessageBoxPopup(this, popupMsg, Res.CMN_SaveToPc, MessageBoxOption.OK);
                        return false;
                    }
                }

                return true;
            }
            finally
            {
                privacylock.DeInit();
            }
        }

        /// <summary>
        /// Opens the widget-mode security prompt owned by this panel and returns its result once
        /// PopupSubFrame returns.
        /// </summary>
        private MessageBoxResult PopSecurityWindow(IDeviceConnection connection, IPrivacyLock privacylock)
        {
            DeviceSecurityWindow secuWindow = new DeviceSecurityWindow(connection, SecureMode.ByWidget, privacylock);

            SubFrame subFrame = new MessageBoxFrame(secuWindow, connection.ModelName);
            secuWindow.SubFrameInstance = subFrame;
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);

            return secuWindow.MsgBoxResult;
        }

        /// <summary>
        /// Trims a trailing backslash, then splits at the last one: "C:\Music\" gives parent "C:"
        /// and name "Music". A path without a backslash gives LastIndexOf -1, and Substring then
        /// throws.
        /// </summary>
        private IFolder_ GetIFolderFromPath(string path)
        {
            path = path.TrimEnd('\\');
            int idxSlash = path.LastIndexOf('\\');
            string parent = path.Substring(0, idxSlash);
            string name = path.Substring(idxSlash + 1);
            IFolder_ folder = FileService_.CreateLocalFolderNode(parent, name);
            return folder;
        }

        /// <summary>
        /// Tests the media-type flag bits in order, so audio wins over video and video over photo.
        /// Anything else goes to the general download folder.
        /// </summary>
        private string GetUploadPath(EMediaType mediaType)
        {
            string retPath = null;

            //MusicDir 또는  Rootdir
            if ((mediaType & EMediaType.MT_AUDIO) > 0)
                retPath = RegistryManager.GetDownloadAudioFolderPath();
            //VideoDir 또는 Rootdir
            else if ((mediaType & EMediaType.MT_VIDEO) > 0)
                retPath = RegistryManager.GetDownloadVideoFolderPath();
            //PhotoDir 또는 RootDir
            else if ((mediaType & EMediaType.MT_PHOTO) > 0)
                retPath = RegistryManager.GetDownloadPhotoFolderPath();

            else
                retPath = RegistryManager.GetDownloadFolderPath();


            return retPath;
        }

        /// <summary>
        /// Counts the tiles with the same display name. If more than one exists, the count is
        /// appended: two tiles named "X" give "X(2)", while one or none leaves "X".
        /// </summary>
        public string GetModelName(string modelName)
        {
            int sameModelNameCount = 0;
            foreach (DeviceIconCtrl deviceCtrl in _deviceControlList)
            {
                if (modelName == deviceCtrl.DeviceConnection.Parent.DisplayName)
                {
                    sameModelNameCount++;
                }
            }
            sameModelNameCount--;
            string newModelName = modelName;

            if (sameModelNameCount > 0)
            {
                newModelName = string.Format("{0}({1})", modelName, sameModelNameCount + 1);
            }
            return newModelName;
        }

        /// <summary>
        /// PreviewClose subscribers can veto the close first. Otherwise it logs and removes the
        /// tile of every connection in _deviceList as a physical disconnect, then returns true.
        /// </summary>
        public bool CanClose()
        {
            if (PreviewClose != null)
            {
                //feedback 전달
                FeedbackEventArgs args = new FeedbackEventArgs();
                PreviewClose(this, args);                
                if (args.ContinueEvent == false)
                    return false;
            }

            OBRARENLogger.Log("Device Deinitalize");

            if (_deviceList.Count > 0)
            {
                foreach (IDevice device in _deviceList)
                {
                    foreach (IDeviceConnection conn in device.DeviceConnectionList)
                    {
                        RemoveDeviceCtrl(conn,true);
                    }
                }
            }
        
            return true;
        }

        /// <summary>
        /// Looks up the tile by main connection ID, then branches on the action. Most branches use
        /// iconCtrl without a null check, so the ID must belong to a listed tile.
        /// </summary>
        public void DeviceEasyStart(EasyStartAction _EasyStart, int _DeviceConnectionID)
        {
            IDeviceConnection device = null;

            DeviceIconCtrl iconCtrl = null;

            foreach (DeviceIconCtrl deviceCtrl in _deviceControlList)
            {
                if (deviceCtrl.DeviceConnection.DeviceConnectionID == _DeviceConnectionID)
                {
                    device = deviceCtrl.DeviceConnection;
                    iconCtrl = deviceCtrl;
                    break;
                }
            }          

            SubFrame subFrame = null;
            
            // Sync requests are dropped while a sync popup is open on the tile. They go on only
            // after the privacy check passes.
            if (_EasyStart == EasyStartAction.PhoneBookSync)
            {
                if (iconCtrl._isPopupOutlookSync)
                {
                    return;
                }

                if (CheckPrivacylock(iconCtrl.DeviceConnection, PrivacyWidgetType.PHONEBOOK) == false)
                {
                    return;
                }
           
                PhonebookEzStartOutlookEventArgs outLookEventArgs = new PhonebookEzStartOutlookEventArgs();
                outLookEventArgs.Destination = WidgetEventDestination.Widget_PhoneBook;
                outLookEventArgs.EventName = WidgetEventName.StartPBEzStartOutllook;
                outLookEventArgs.DeviceConnection = device;
                WidgetEventAgent.CallEvent(this, outLookEventArgs);
            }
            else if (_EasyStart == EasyStartAction.ScheduleSync)
            {
                if (iconCtrl._isPopupOutlookSync)
                {
                    return;
                }
                if (CheckPrivacylock(iconCtrl.DeviceConnection, PrivacyWidgetType.CALENDAR) == false)
                {
                    return;
                }
                ScheduleEzStartOutlookEventArgs outLookEventArgs = new ScheduleEzStartOutlookEventArgs();
                outLookEventArgs.Destination = WidgetEventDestination.Widget_Calendar;
                outLookEventArgs.EventName = WidgetEventName.StartScheEzStartOutllook;
                outLookEventArgs.DeviceConnection = device;
                WidgetEventAgent.CallEvent(this, outLookEventArgs);
            }
            else if (_EasyStart == EasyStartAction.ScheduleSaveToPC)
            {
                // Connections whose DCAProgID contains "atobex" skip the privacy check before the
                // calendar backup widget opens.
                string dcaid = iconCtrl.DeviceConnection.GetModelDBProperty("DCAProgID");
                if(!dcaid.ToLower().Contains("atobex"))
                {
                if (CheckPrivacylock(iconCtrl.DeviceConnection, PrivacyWidgetType.CALENDAR) == false)
                {
                    return;
                }
                }

                CalleVex.UI.Events.PopupBackupRestoreWidget arg = new PopupBackupRestoreWidget();
                arg.Destination = WidgetEventDestination.Widget_Calendar;
                arg.EventName = WidgetEventName.PopupBackupRestore;
                arg.DeviceConnection = device;
                WidgetEventAgent.CallEvent(null, arg);
            }
            else if (_EasyStart == EasyStartAction.PhoneBookSaveToPC)
            {
                string dcaid = iconCtrl.DeviceConnection.GetModelDBProperty("DCAProgID");
                if(!dcaid.ToLower().Contains("atobex"))
                {
                if (CheckPrivacylock(iconCtrl.DeviceConnection, PrivacyWidgetType.PHONEBOOK) == false)
                {
                    return;
                }
                }
   
                CalleVex.UI.Events.PopupBackupRestoreWidget arg = new PopupBackupRestoreWidget();
                arg.Destination = WidgetEventDestination.Widget_PhoneBook;
                arg.EventName = WidgetEventName.PopupBackupRestore;
                arg.DeviceConnection = device;
                WidgetEventAgent.CallEvent(null, arg);
            }
            else if (_EasyStart == EasyStartAction.Backup ||
                _EasyStart == EasyStartAction.Restore)
            {
                // The _isPopupBackupRestore guard allows one backup or restore dialog per tile,
                // and _tempIconCtrl lets subFrame_Closed release the guard.
                if (iconCtrl._isPopupBackupRestore)
                {
                    return;
                }

                _tempIconCtrl = iconCtrl;
                iconCtrl._isPopupBackupRestore = true;
                PopupBackupRestoreWidget arg = new PopupBackupRestoreWidget();
                arg.DeviceConnection = device;
                arg.Device = device.Parent;

                EasyStart.EasyStartWindow easy = new Controls.EasyStart.EasyStartWindow(arg);

                if (_EasyStart == EasyStartAction.Backup)
                {
                    // WMDM and WINDOWS_RAPIDIRONSIDES connections only raise the routed event,
                    // leaving the dialog to handlers up the tree.
                    if (arg.DeviceConnection.ConnectionMode == ConnectionMode.WMDM || arg.DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_RAPIDIRONSIDES)
                    {
                        RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceEasyStartAllDataBackupEvent);
                        RaiseEvent(newEventArgs);
                    }
                    else
                    {
                        EasyStart.BackupRestore.BackupDialog boxBackup = new EasyStart.BackupRestore.BackupDialog(arg.DeviceConnection);
                        this.SubFrame = new MessageBoxFrame(boxBackup, Res.DSW_DeviceEasyStartAllDataBackup);
                        this.SubFrame.Closed += new SubFrameCloseEventHandler(subFrame_Closed);
                        WidgetEventAgent.PopupSubFrame(null, this.SubFrame, false);
                    }
                }
                else if (_EasyStart == EasyStartAction.Restore)
                {
                    if (arg.DeviceConnection.ConnectionMode == ConnectionMode.WMDM || arg.DeviceConnection.ConnectionMode == ConnectionMode.WINDOWS_RAPIDIRONSIDES)
                    {
                        RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceEasyStartAllDataRecoveryEvent);
                        RaiseEvent(newEventArgs);
                    }
                    else
                    {
                        EasyStart.BackupRestore.RestoreDialog boxBackup = new EasyStart.BackupRestore.RestoreDialog(arg.DeviceConnection);
                        this.SubFrame = new MessageBoxFrame(boxBackup, Res.DSW_DeviceEasyStartAllDataRecovery);
                        this.SubFrame.Closed += new SubFrameCloseEventHandler(subFrame_Closed);
                        WidgetEventAgent.PopupSubFrame(null, this.SubFrame, false);
                    }
                }
            }
            else if (_EasyStart == EasyStartAction.BackupWM ||
               _EasyStart == EasyStartAction.RestoreWM)
            {
                // The WM variants raise the routed event and also open their own window. The
                // tile's OnCloseBackupRestore is hooked to the window's frame.
                if (iconCtrl._isPopupBackupRestore)
                {
                    return;
                }

                _tempIconCtrl = iconCtrl;
                iconCtrl._isPopupBackupRestore = true;
                PopupBackupRestoreWidget arg = new PopupBackupRestoreWidget();
                arg.DeviceConnection = device;
                arg.Device = device.Parent;

                if (_EasyStart == EasyStartAction.BackupWM)
                {
                    RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceEasyStartAllDataBackupEvent);
                    RaiseEvent(newEventArgs);
                    CalleVex.UI.Controls.EasyStart.Backup.BackupWindow easy = new CalleVex.UI.Controls.EasyStart.Backup.BackupWindow(device);
                    subFrame = new MessageBoxFrame(easy, device.Parent.DisplayName);
                    easy._mainSubFrame = subFrame;
                    easy._mainSubFrame.Closed += new SubFrameCloseEventHandler(iconCtrl.OnCloseBackupRestore);
                }
                else if (_EasyStart == EasyStartAction.RestoreWM)
                {
                    RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceEasyStartAllDataRecoveryEvent);
                    RaiseEvent(newEventArgs);
                    CalleVex.UI.Controls.EasyStart.Restore.RestoreWindow easy = new CalleVex.UI.Controls.EasyStart.Restore.RestoreWindow(device);
                    subFrame = new MessageBoxFrame(easy, device.Parent.DisplayName);
                    easy._mainSubFrame = subFrame;
                    easy._mainSubFrame.Closed += new SubFrameCloseEventHandler(iconCtrl.OnCloseBackupRestore);
                }
                WidgetEventAgent.PopupSubFrame(null, subFrame, false);
            }
            else if (_EasyStart == EasyStartAction.MDGTrnasfer)
            {
                // The MDG transfer request is sent to MainStage with no privacy check.
                PopupBackupRestoreWidget RestoreEvent = new PopupBackupRestoreWidget();
                RestoreEvent.Destination = WidgetEventDestination.MainStage;
                RestoreEvent.EventName = WidgetEventName.PopupMDGTransfer;
                RestoreEvent.DeviceConnection = device;
                WidgetEventAgent.CallEvent(null, RestoreEvent);
            }

            else if (_EasyStart == EasyStartAction.ScheduleSaveToOtherPhone)
            {
                // Copying to another phone checks the source lock, then picks a target with
                // GetConnetionsForSendToOtherPhone and checks the target's lock for the same type
                // before the transfer event is sent.
                string dcaid = iconCtrl.DeviceConnection.GetModelDBProperty("DCAProgID");
                if (!dcaid.ToLower().Contains("atobex"))
                {
                    if (CheckPrivacylock(iconCtrl.DeviceConnection, PrivacyWidgetType.CALENDAR) == false)
                    {
                        return;
                    }
                }

                IDeviceConnection destConn = GetConnetionsForSendToOtherPhone(iconCtrl, EasyStartAction.ScheduleSaveToOtherPhone);
                if (CheckPrivacylock(destConn, PrivacyWidgetType.CALENDAR) == false)
                {
                    return;
                }


                if (destConn != null)
                {
                    ScheduleDtoDTransferEventArgs calDtoDTransferEventArgs = new CalleVex.UI.Events.ScheduleDtoDTransferEventArgs();
                    calDtoDTransferEventArgs.Destination = WidgetEventDestination.Widget_Calendar;
                    calDtoDTransferEventArgs.EventName = WidgetEventName.StartCalendarDtoDTransfer;
                    calDtoDTransferEventArgs.SrcConnection = iconCtrl.DeviceConnection;
                    calDtoDTransferEventArgs.DstConnection = destConn;
                    WidgetEventAgent.CallEvent(null, calDtoDTransferEventArgs);
                }
            }
            else if (_EasyStart == EasyStartAction.PhoneBookSaveToOtherPhone)
            {
                string dcaid = iconCtrl.DeviceConnection.GetModelDBProperty("DCAProgID");
                if (!dcaid.ToLower().Contains("atobex"))
                {
                    if (CheckPrivacylock(iconCtrl.DeviceConnection, PrivacyWidgetType.PHONEBOOK) == false)
                    {
                        return;
                    }
                }

                IDeviceConnection destConn = GetConnetionsForSendToOtherPhone(iconCtrl, EasyStartAction.PhoneBookSaveToOtherPhone);
                if (CheckPrivacylock(destConn, PrivacyWidgetType.PHONEBOOK) == false)
                {
                    return;
                }

                if (destConn != null)
                {
                    PhonebookDtoDTransferEventArgs pbDtoDTransferEventArgs = new CalleVex.UI.Events.PhonebookDtoDTransferEventArgs();
                    pbDtoDTransferEventArgs.Destination = WidgetEventDestination.Widget_PhoneBook;
                    pbDtoDTransferEventArgs.EventName = WidgetEventName.StartPBDtoDTransfer;
                    pbDtoDTransferEventArgs.SrcConnection = iconCtrl.DeviceConnection;
                    pbDtoDTransferEventArgs.DstConnection = destConn;
                    WidgetEventAgent.CallEvent(null, pbDtoDTransferEventArgs);
                }
            }
            else
            {
                // Media privacy is checked only for phone connections outside the two excluded
                // modes.
                if (iconCtrl.DeviceConnection.ConnectionMode != ConnectionMode.LILLIPUTNOKIA
                        && iconCtrl.DeviceConnection.ConnectionMode != ConnectionMode.KIES_GALAXY
                        && iconCtrl.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE
                        && CheckPrivacylock(iconCtrl.DeviceConnection, PrivacyWidgetType.Media) == false)
                {
                    return;
                }


                // Any processing operation on any connection of the device blocks the contents
                // window.
                int nProcessing = 0;
                foreach (IDeviceConnection conn in iconCtrl.DeviceConnection.Parent.DeviceConnectionList)
                {
                    nProcessing += (int)conn.GetOperationCount(DeviceConnectionOperation.Processing);
                }

                if (nProcessing > 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NotReady_Transfer);
                    return;
                }

                // An already open contents window is brought forward instead of opening a second
                // one.
                if (iconCtrl._isPopupContentsBackup)
                {
                    if (iconCtrl.ContentsBackupFrame != null)
                    {
                        iconCtrl.ContentsBackupFrame.Select();
                    }
                    return;
                }

                iconCtrl._isPopupContentsBackup = true;
                PopupBackupRestoreWidget arg = new PopupBackupRestoreWidget();

                // The first browsable connection becomes the target. A GALAXY one qualifies only
                // when its drive is ready.
                foreach (IDeviceConnection conn in iconCtrl.DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (conn.CanBeBrowsed == true)
                    {
                        if (conn.ConnectionMode != ConnectionMode.KIES_GALAXY || Common.DeviceDownloadHelper.IsDriveReady(conn))
                        {
                            arg.DeviceConnection = conn;
                            break;
                        }
                    }
                }

                // With no usable connection the guard is released, so the user can try again
                // later.
                if (arg.DeviceConnection == null)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NotReady_External);
                    iconCtrl._isPopupContentsBackup = false;
                    return;
                }

                arg.Device = device.Parent;
                EasyStart.EasyStartWindow easy = new Controls.EasyStart.EasyStartWindow(arg);

                subFrame = new MessageBoxFrame(easy, device.Parent.DisplayName);

                iconCtrl.ContentsBackupFrame = subFrame;
                easy._mainSubFrame = subFrame;
                easy._mainSubFrame.Closed += new SubFrameCloseEventHandler(iconCtrl.OnCloseContentsBackup);
                easy.SetActionPage(_EasyStart);
                WidgetEventAgent.PopupSubFrame(null, subFrame, false);
            }
        }

		/// <summary>
		/// Shows one password prompt per device at a time, using its KIES_QUAVILOR or KOOKPAN
		/// connection. The flag is cleared after the modal prompt returns.
		/// </summary>
		public MessageBoxResult PopSecurityWindow(IDeviceConnection connection, SecureMode mode, IPrivacyLock privacyLock, string name)
		{
			IDeviceConnection destConnection = null;

			foreach (IDeviceConnection conn in connection.Parent.DeviceConnectionList)
			{
				if (conn.ConnectionMode == ConnectionMode.KIES_QUAVILOR
					|| conn.ConnectionMode == ConnectionMode.KIES_KOOKPAN)
				{
					destConnection = conn;
					break;
				}
			}

			// The secuWindow reference is never null at the end, so the result is always the
			// window's MsgBoxResult. The Cancel branch is only for an already open prompt.
			if (destConnection.IsPopSecurityWindow)
				return MessageBoxResult.Cancel;

			destConnection.IsPopSecurityWindow = true;

			DeviceSecurityWindow secuWindow = new DeviceSecurityWindow(destConnection, mode, privacyLock);

			SubFrame subFrame = new MessageBoxFrame(secuWindow, name);
			secuWindow.SubFrameInstance = subFrame;
			WidgetEventAgent.PopupSubFrame(this, subFrame, true);

			destConnection.IsPopSecurityWindow = false;


			if (secuWindow != null)
				return secuWindow.MsgBoxResult;
			else
				return MessageBoxResult.Cancel;
		}

        /// <summary>
        /// Collects the other tiles' connections, leaving out foreign classic ones. With none it
        /// shows a notice and returns null; with one it returns that one without asking. With
        /// several it shows the SelectDevice chooser using the action's privacy type, and a cancel
        /// returns null.
        /// </summary>
        private IDeviceConnection GetConnetionsForSendToOtherPhone(DeviceIconCtrl devCtrl, EasyStartAction actionCaller)
        {
            CalleVex.Common.Interfaces.DeviceDataService.PrivacyWidgetType wType;

            List<IDeviceConnection> connList = new List<IDeviceConnection>();
            foreach (DeviceIconCtrl icon in _deviceControlList)
            {
                if (icon != devCtrl)
                {
                    if (!icon.IsForeignClassic)
                        connList.Add(icon.DeviceConnection);
                }
            }

            // The notice says that no other device is connected. The caller then gets null.
            if (connList.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.NORMAL,
                Res.CMN_NO_OTHER_DEVICE, Res.CMN_SELECT_DEVICE_TITLE, MessageBoxOption.OK);
                return null;
            }
            else if (connList.Count == 1)
            {
                return connList[0];
            }

            switch (actionCaller)
            {
                case EasyStartAction.PhoneBookSaveToOtherPhone:
                    wType = PrivacyWidgetType.PHONEBOOK;
                    break;
                case EasyStartAction.ScheduleSaveToOtherPhone:
                    wType = PrivacyWidgetType.CALENDAR;
                    break;
                default:
                    wType = PrivacyWidgetType.PHONEBOOK;
                    break;
            }
            SelectDevice sd = new SelectDevice(connList, wType, this);
            SubFrame subFrame = new MessageBoxFrame(sd, Res.CMN_SEND_TO_OTHER);
            sd.SelectDeviceSubFrame = subFrame;
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);

            if (!sd.IsCancled)
            {
                IDeviceConnection selectedConnection = sd.GetSelectedConnection();
                return selectedConnection;
            }
            return null;
        }
	}
}
