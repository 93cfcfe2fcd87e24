/*
 * Shows one connected device as a templated button in the device list: its icon, name, extra-info
 * line, progress areas, sub-drive icons and a slide-out menu of quick actions. The constructor
 * stores the device or connection, and OnInitialized then applies the template. That caches the
 * named parts, picks the default connection, wires handlers, creates the DeviceIconTransfer that
 * carries out transfers and builds the sub-connection icons. OnLoaded then decides which menus
 * show, plays the opening slide animation and starts listing or polling. Most user actions end as
 * bubbling routed events or widget events sent through WidgetEventAgent. Drops, uploads and
 * cancels go either to this control's transfer manager or to one of the DeviceIconSubCtrl
 * instances kept in _iconSubCtrl.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.IO;
    using System.Net;
    using System.Windows.Media.Animation;
    using System.Runtime.InteropServices;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;
    using System.Text;

    using CalleVex.UI;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.UI.Events;
    using CalleVex.UI.Common;
    using CalleVex.Common.Util;
    using CalleVex.UI.Dialogs;

    using CalleVex.Common.Resources;

    using static CalleVex.Common.Data.PhotoInfo;
    using CalleVex.Common.Interfaces.FileService;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common;
    using CalleVex.Media.MetaData;



    // These are the parts looked up by name when the template is applied. Every lookup uses 'as',
    // so a missing part leaves its field null. The template must therefore supply the parts that
    // later code uses without a null check, such as the unsupported-connection panel and its
    // confirm button, the sub-navigation grid, the navigation toggle and the menu items.
    [System.Windows.TemplatePart(Name = "PART_tbkModelNumber", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_btnDeviceProcessingIcon", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_tbkTotalCount", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_grdDeviceArea", Type = typeof(System.Windows.Controls.Grid))]
    [System.Windows.TemplatePart(Name = "PART_bdrWaitProgressInfo", Type = typeof(System.Windows.Controls.StackPanel))]
    [System.Windows.TemplatePart(Name = "PART_btnCancelTransfer", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_btnDisconnectDevice", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_btnRefresh", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_btnDeviceModeChange", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_btnBackupRestore", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_btnMusicPhotoBackupSync", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_btnDeviceInfo", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "PART_imgDeviceIcon", Type = typeof(System.Windows.Controls.Image))]
    [System.Windows.TemplatePart(Name = "PART_tbkExtraInfo", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_tbkModelName", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_bdrExtraInfo", Type = typeof(System.Windows.Controls.Border))]
    [System.Windows.TemplatePart(Name = "PART_bdrFirmwareUpdateInfo", Type = typeof(System.Windows.Controls.Border))]

    [System.Windows.TemplatePart(Name = "PART_tbkFirmwareTitle", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_tbkFirmwareStatus", Type = typeof(System.Windows.Controls.TextBlock))]

    [System.Windows.TemplatePart(Name = "PART_stpSubConnection", Type = typeof(System.Windows.Controls.StackPanel))]
    [System.Windows.TemplatePart(Name = "PART_grdProgressInfo", Type = typeof(System.Windows.Controls.Grid))]
    [System.Windows.TemplatePart(Name = "PART_pgbDeviceProgress", Type = typeof(System.Windows.Controls.ProgressBar))]
    [System.Windows.TemplatePart(Name = "PART_tbkUploadCount", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "PART_tbkCurrentCount", Type = typeof(System.Windows.Controls.TextBlock))]

    [System.Windows.TemplatePart(Name = "PART_ProgressWait", Type = typeof(WaitProgress))]
    [System.Windows.TemplatePart(Name = "PART_pgbDeviceProcessing", Type = typeof(System.Windows.Controls.ProgressBar))]
    [System.Windows.TemplatePart(Name = "PART_tbkDeviceProcessing", Type = typeof(System.Windows.Controls.TextBlock))]

    [System.Windows.TemplatePart(Name = "PART_bdrProgressInfo", Type = typeof(System.Windows.Controls.Border))]

    [System.Windows.TemplatePart(Name = "PART_mnuContent", Type = typeof(DeviceSubMenuItem))]
    [System.Windows.TemplatePart(Name = "PART_mnuSchedule", Type = typeof(DeviceSubMenuItem))]
    [System.Windows.TemplatePart(Name = "PART_mnuPhoneBook", Type = typeof(DeviceSubMenuItem))]
    [System.Windows.TemplatePart(Name = "PART_mnuAllData", Type = typeof(DeviceSubMenuItem))]
    [System.Windows.TemplatePart(Name = "ui_stpSeparator", Type = typeof(System.Windows.Controls.StackPanel))]
    [System.Windows.TemplatePart(Name = "ui_itcMenuPresenter", Type = typeof(System.Windows.Controls.ItemsControl))]
    [System.Windows.TemplatePart(Name = "stb_itcSubNavigationOver_BeginStoryboard", Type = typeof(System.Windows.Media.Animation.BeginStoryboard))]
    [System.Windows.TemplatePart(Name = "PART_tbtNavigationHide", Type = typeof(System.Windows.Controls.Primitives.ToggleButton))]
    [System.Windows.TemplatePart(Name = "PART_grdSubNavigation", Type = typeof(System.Windows.Controls.Grid))]
    [System.Windows.TemplatePart(Name = "ui_bdrItemOverArea", Type = typeof(System.Windows.Controls.Border))]
    [System.Windows.TemplatePart(Name = "ui_imgBg0", Type = typeof(System.Windows.Controls.Image))]
    [System.Windows.TemplatePart(Name = "Part_UnsupportedConnectionPanel", Type = typeof(System.Windows.Controls.Grid))]
    [System.Windows.TemplatePart(Name = "Part_UnsupportedConnectionConfirmButton", Type = typeof(System.Windows.Controls.Button))]
    [System.Windows.TemplatePart(Name = "Part_tbkMessage1", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "Part_imgAbroad", Type = typeof(System.Windows.Controls.Image))]
    [System.Windows.TemplatePart(Name = "Part_imgDomestic", Type = typeof(System.Windows.Controls.Image))]
    [System.Windows.TemplatePart(Name = "Part_bdrUnsupportedConnectionModeImage", Type = typeof(System.Windows.Controls.Border))]
    [System.Windows.TemplatePart(Name = "Part_ToolTip_Panel", Type = typeof(System.Windows.Controls.Grid))]
    [System.Windows.TemplatePart(Name = "Part_ToolTip_Message", Type = typeof(System.Windows.Controls.TextBlock))]
	public class DeviceIconCtrl : System.Windows.Controls.Button, IDropable
	{
        // Win32 wininet query used by IsConnected. It returns true when the system reports some
        // internet connection, and the caller ignores the flags written to Description.
        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        #region Icon Information Property
        // Set once the default connection's content has been listed, or at once for modes that
        // need no listing; see OnLoaded and SetRefreshMemoryforSymbian.
        private bool _isListed;
        public bool IsListed
        {
            get { return _isListed; }
            set { _isListed = value; }
        }
        // Backing field for IsProgressed; true while a transfer started through this icon or one
        // of its sub-controls is running.
        private bool _IsProgressed;

        public delegate void IsProgressedHandler(DeviceIconCtrl ctrl, BoolEventArgs e);

        public event IsProgressedHandler IsProgressedChanged;

        // IsProgressedChanged is raised only when the value actually changes, so repeated sets of
        // the same value are silent. While the value is true, the hover handlers still animate the
        // menu but stop raising DeviceIconMouseEnter and DeviceIconMouseLeave. Listeners therefore
        // keep the state they had when the transfer began.
        public bool IsProgressed
        {
            get { return _IsProgressed; }
            set 
            {
                if (_IsProgressed != value)
                {
                    bool oldValue = _IsProgressed;
                    _IsProgressed = value;
                    BoolEventArgs arg = new BoolEventArgs(oldValue, value);
                    IsProgressedChanged(this, arg);
                    
                }
            }
        }

        public bool _isPrivacyLockLoad = false;

        // Subframe of an open contents-backup popup; OnCloseContentsBackup clears it again.
        public SubFrame ContentsBackupFrame = null;

        public System.Windows.Controls.MenuItem ui_mnuOpen;
        public System.Windows.Controls.MenuItem ui_mnuDisconnect;
        public System.Windows.Controls.MenuItem ui_mnuProperty;

        // Set by the disconnect handler after it has cancelled the transfers that were running.
        public bool isDisconnectDevice = false;

        // These flags mark which popups are open; the OnClose* handlers further down reset them
        // when their subframes close.
        public bool _isPopupContentsBackup = false;
        public bool _isPopupBackupRestore = false;
        public bool _isPopupMTPSync = false;
        public bool _isPopupOutlookSync = false;
        public bool _isPopupPhoneBookSave = false;

        // Each CLR event wraps one of the routed events registered in the static constructor.
        // Because all of them bubble, handlers can be attached here or on any ancestor element.
        public event RoutedEventHandler DeviceConnectionClose
        {
            add { AddHandler(DeviceConnectionCloseEvent, value); }
            remove { RemoveHandler(DeviceConnectionCloseEvent, value); }
        }

        public event RoutedEventHandler DeviceInfoOpen
        {
            add { AddHandler(DeviceInfoOpenEvent, value); }
            remove { RemoveHandler(DeviceInfoOpenEvent, value); }
        }

        public event RoutedEventHandler DeviceBrowserOpen
        {
            add { AddHandler(DeviceBrowserOpenEvent, value); }
            remove { RemoveHandler(DeviceBrowserOpenEvent, value); }
        }

        public event RoutedEventHandler DeviceModeChange
        {
            add { AddHandler(DeviceModeChangeEvent, value); }
            remove { RemoveHandler(DeviceModeChangeEvent, value); }
        }

        public event RoutedEventHandler DeviceProgressInfo
        {
            add { AddHandler(DeviceProgressInfoEvent, value); }
            remove { RemoveHandler(DeviceProgressInfoEvent, value); }
        }

        public event RoutedEventHandler DeviceFirmwareOpen
        {
            add { AddHandler(DeviceFirmwareEvent, value); }
            remove { RemoveHandler(DeviceFirmwareEvent, value); }
        }

        public event RoutedEventHandler DeviceIconMouseEnter
        {
            add { AddHandler(DeviceIconMouseEnterEvent, value); }
            remove { RemoveHandler(DeviceIconMouseEnterEvent, value); }
        }

        public event RoutedEventHandler DeviceIconMouseLeave
        {
            add { AddHandler(DeviceIconMouseLeaveEvent, value); }
            remove { RemoveHandler(DeviceIconMouseLeaveEvent, value); }
        }

        public event RoutedEventHandler DeviceEasyStartMDGTransfer
        {
            add { AddHandler(DeviceEasyStartMDGTransferEvent, value); }
            remove { RemoveHandler(DeviceEasyStartMDGTransferEvent, value); }
        }

        public event RoutedEventHandler DeviceEasyStartContentSaveToPC
        {
            add { AddHandler(DeviceEasyStartContentSaveToPCEvent, value); }
            remove { RemoveHandler(DeviceEasyStartContentSaveToPCEvent, value); }
        }

        public event RoutedEventHandler DeviceEasyStartContentSync
        {
            add { AddHandler(DeviceEasyStartContentSyncEvent, value); }
            remove { RemoveHandler(DeviceEasyStartContentSyncEvent, value); }
        }

        public event RoutedEventHandler DeviceEsayStartPhoneBookSaveToPC
        {
            add { AddHandler(DeviceEsayStartPhoneBookSaveToPCEvent, value); }
            remove { RemoveHandler(DeviceEsayStartPhoneBookSaveToPCEvent, value); }
        }

        public event RoutedEventHandler DeviceEsayStartPhoneBookOutlookSync
        {
            add { AddHandler(DeviceEsayStartPhoneBookOutlookSyncEvent, value); }
            remove { RemoveHandler(DeviceEsayStartPhoneBookOutlookSyncEvent, value); }
        }

        public event RoutedEventHandler DeviceEasyStartPhoneBookOtherPhoneSync
        {
            add { AddHandler(DeviceEasyStartPhoneBookOtherPhoneSyncEvent, value); }
            remove { RemoveHandler(DeviceEasyStartPhoneBookOtherPhoneSyncEvent, value); }
        }

        public event RoutedEventHandler DeviceEsayStartShceduleSaveToPC
        {
            add { AddHandler(DeviceEsayStartScheduleSaveToPCEvent, value); }
            remove { RemoveHandler(DeviceEsayStartScheduleSaveToPCEvent, value); }
        }

        public event RoutedEventHandler DeviceEsayStartScheduleOutlookSync
        {
            add { AddHandler(DeviceEsayStartScheduleOutlookSyncEvent, value); }
            remove { RemoveHandler(DeviceEsayStartScheduleOutlookSyncEvent, value); }
        }

        public event RoutedEventHandler DeviceEasyStartScheduleOtherPhoneSync
        {
            add { AddHandler(DeviceEasyStartScheduleOtherPhoneSyncEvent, value); }
            remove { RemoveHandler(DeviceEasyStartScheduleOtherPhoneSyncEvent, value); }
        }

        public event RoutedEventHandler DeviceEasyStartAllDataBackup
        {
            add { AddHandler(DeviceEasyStartAllDataBackupEvent, value); }
            remove { RemoveHandler(DeviceEasyStartAllDataBackupEvent, value); }
        }

        public event RoutedEventHandler DeviceEasyStartAllDataRecovery
        {
            add { AddHandler(DeviceEasyStartAllDataRecoveryEvent, value); }
            remove { RemoveHandler(DeviceEasyStartAllDataRecoveryEvent, value); }
        }

        // Routed event identifiers, assigned once in the static constructor.
        public static RoutedEvent DeviceBrowserOpenEvent;
        public static RoutedEvent DeviceConnectionCloseEvent;
        public static RoutedEvent DeviceFirmwareEvent;
        public static RoutedEvent DeviceInfoOpenEvent;
        public static RoutedEvent DeviceModeChangeEvent;
        public static RoutedEvent DeviceProgressInfoEvent;
        public static RoutedEvent DeviceIconMouseEnterEvent;
        public static RoutedEvent DeviceIconMouseLeaveEvent;
        public static RoutedEvent DeviceEasyStartContentSaveToPCEvent;
        public static RoutedEvent DeviceEasyStartContentSyncEvent;
        public static RoutedEvent DeviceEsayStartPhoneBookSaveToPCEvent;
        public static RoutedEvent DeviceEsayStartPhoneBookOutlookSyncEvent;
        public static RoutedEvent DeviceEsayStartScheduleSaveToPCEvent;
        public static RoutedEvent DeviceEsayStartScheduleOutlookSyncEvent;
        public static RoutedEvent DeviceEasyStartAllDataBackupEvent;
        public static RoutedEvent DeviceEasyStartAllDataRecoveryEvent;
        public static RoutedEvent DeviceEasyStartPhoneBookOtherPhoneSyncEvent;
        public static RoutedEvent DeviceEasyStartScheduleOtherPhoneSyncEvent;
        public static RoutedEvent DeviceEasyStartMDGTransferEvent;

        public static readonly DependencyProperty IsNewFirmwareUpdateProperty;
        public static readonly DependencyProperty IsProcessingProperty;
        public static readonly DependencyProperty IsDragFocusedProperty;
        public static readonly DependencyProperty IsDragFocusedProperty2;

        // Registers every routed event with the bubbling strategy and this type as owner, and
        // registers the boolean dependency properties with a default of false. DefaultStyleKey is
        // overridden so the control takes its template from the style keyed by this type rather
        // than the Button style.
        static DeviceIconCtrl()
        {
            DeviceConnectionCloseEvent = EventManager.RegisterRoutedEvent("DeviceConnectionClose", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceInfoOpenEvent = EventManager.RegisterRoutedEvent("DeviceInfoOpen", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceBrowserOpenEvent = EventManager.RegisterRoutedEvent("DeviceBrowserOpen", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceModeChangeEvent = EventManager.RegisterRoutedEvent("DeviceModeChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceProgressInfoEvent = EventManager.RegisterRoutedEvent("DeviceProgressInfo", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceFirmwareEvent = EventManager.RegisterRoutedEvent("DeviceFirmwareOpen", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceIconMouseEnterEvent = EventManager.RegisterRoutedEvent("DeviceIconMouseEnter", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceIconMouseLeaveEvent = EventManager.RegisterRoutedEvent("DeviceIconMouseLeave", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEasyStartContentSaveToPCEvent = EventManager.RegisterRoutedEvent("DeviceEasyStartContentSaveToPC", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEasyStartContentSyncEvent = EventManager.RegisterRoutedEvent("DeviceEasyStartContentSync", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEsayStartPhoneBookSaveToPCEvent = EventManager.RegisterRoutedEvent("DeviceEsayStartPhoneBookSaveToPC", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEsayStartPhoneBookOutlookSyncEvent = EventManager.RegisterRoutedEvent("DeviceEsayStartPhoneBookOutlookSync", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEsayStartScheduleSaveToPCEvent = EventManager.RegisterRoutedEvent("DeviceEsayStartScheduleSaveToPC", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEsayStartScheduleOutlookSyncEvent = EventManager.RegisterRoutedEvent("DeviceEsayStartScheduleOutlookSync", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEasyStartAllDataBackupEvent = EventManager.RegisterRoutedEvent("DeviceEasyStartAllDataBackup", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEasyStartAllDataRecoveryEvent = EventManager.RegisterRoutedEvent("DeviceEasyStartAllDataRecovery", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEasyStartPhoneBookOtherPhoneSyncEvent = EventManager.RegisterRoutedEvent("DeviceEasyStartPhoneBookOtherPhoneSync", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEasyStartScheduleOtherPhoneSyncEvent = EventManager.RegisterRoutedEvent("DeviceEasyStartScheduleOtherPhoneSync", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            DeviceEasyStartMDGTransferEvent = EventManager.RegisterRoutedEvent("DeviceEasyStartMDGTransfer", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceIconCtrl));

            PropertyMetadata metaData = new PropertyMetadata(false);

            IsProcessingProperty = DependencyProperty.Register("IsProcessing", typeof(bool), typeof(DeviceIconCtrl), metaData);
            PropertyMetadata metaData1 = new PropertyMetadata(false);

            IsDragFocusedProperty = DependencyProperty.Register("IsDragFocused", typeof(bool), typeof(DeviceIconCtrl), metaData1);

            PropertyMetadata metaData2 = new PropertyMetadata(false);

            IsDragFocusedProperty2 = DependencyProperty.Register("IsSubDragFocused", typeof(bool), typeof(DeviceIconSubCtrl), metaData2);

            // Only IsNewFirmwareUpdate has a change callback; that callback drives the fade in and
            // fade out of the firmware notice.
            PropertyMetadata pMetadataIsNewFirmwareUpdate = new PropertyMetadata(false, OnIsNewFirmwareUpdateChanged);
            IsNewFirmwareUpdateProperty = DependencyProperty.Register("IsNewFirmwareUpdate", typeof(bool), typeof(DeviceIconCtrl), pMetadataIsNewFirmwareUpdate);

            DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceIconCtrl), new FrameworkPropertyMetadata(typeof(DeviceIconCtrl)));
        }

        // Template parts filled in when the template is applied; any of them is null if the
        // template lacks that part.
        private System.Windows.Controls.Border ui_bdrExtraInfo;
        private System.Windows.Controls.Border ui_bdrFirmwareUpdateInfo;
        private System.Windows.Controls.Button ui_btnDeviceInfo;
        private System.Windows.Controls.Button ui_btnDeviceModeChange;
        private System.Windows.Controls.Button ui_btnBackupRestore;
        private System.Windows.Controls.Button ui_btnMusicPhotoBackupSync;

        // Sub-drive controls used to route transfers, uploads and cancels. This list is kept apart
        // from ui_stpSubConnections.Children: AddSubConnection can put a control in only one of
        // the two, and checkIcon_Timer rebuilds the panel from this list.
        public List<DeviceIconSubCtrl> _iconSubCtrl = new List<DeviceIconSubCtrl>();
        private System.Windows.Controls.Button ui_btnTransferAllCancel;
        private System.Windows.Controls.Button ui_btnDeviceProcessingIcon;
        private System.Windows.Controls.Button ui_btnDisconnectDevice;
        private System.Windows.Controls.Button ui_btnRefresh;
        private System.Windows.Controls.Image ui_imgDeviceIcon;
        private System.Windows.Controls.TextBlock ui_tbkExtraInfo;
        private System.Windows.Controls.TextBlock ui_tbkModelName;
        private System.Windows.Controls.TextBlock ui_tbkModelNumber;
        private System.Windows.Controls.TextBlock ui_tbkFirmwareStatus;
        private System.Windows.Controls.TextBlock ui_tbkFirmwareTitle;
        // 1-based number of the item now being transferred, shown in ui_tbkCurrentCount.
        // SetTransferCount resets it and AddTransferCount advances it.
        private int _currentCount = 1;
        // Created on first use by the music/photo sync button handler.
        private MTPSyncEngine _engine = null;
        private System.Windows.Controls.StackPanel ui_stpSubConnections;
        private System.Windows.Controls.Grid ui_grdProgressInfo;
        private System.Windows.Controls.ProgressBar ui_pgbDeviceProgress;
        private List<TipGuide> _TipGuideList = new List<TipGuide>();
        public System.Windows.Controls.TextBlock ui_tbkUploadCount;
        public System.Windows.Controls.TextBlock ui_tbkCurrentCount;
        public System.Windows.Controls.TextBlock ui_tbkTotalCount;
        private System.Windows.Controls.ProgressBar ui_pgbDeviceProcessing;
        private System.Windows.Controls.TextBlock ui_tbkDeviceProcessing;
        private System.Windows.Controls.Border ui_bdrProgressInfo;
        private WaitProgress ui_pgbWaitProgress;
        private System.Windows.Controls.Border ui_bdrWaitProgressInfo;
        public System.Windows.Controls.Border ui_brdpanelBg;

        public DeviceSubMenuItem ui_mnuContent;
        public DeviceSubMenuItem ui_mnuSchedule;
        public DeviceSubMenuItem ui_mnuPhoneBook;
        public DeviceSubMenuItem ui_mnuMDG;
        public DeviceSubMenuItem ui_mnuAllData;
        public System.Windows.Controls.StackPanel ui_stpSeparator;
        public System.Windows.Controls.ItemsControl ui_itcMenuPresenter;
        public System.Windows.Media.Animation.BeginStoryboard stb_itcSubNavigationOver_BeginStoryboard;
        public System.Windows.Controls.Primitives.ToggleButton ui_tbtNavigationHide;
        public System.Windows.Controls.Grid ui_grdSubNavigation;
        public System.Windows.Controls.Border ui_bdrItemOverArea;
        public System.Windows.Controls.Image ui_imgBackground;

        public System.Windows.Controls.Grid ui_grdUnsupportedConnectionPanel;
        public System.Windows.Controls.Button ui_btnUnsupportedConnectionConfirm;
        public System.Windows.Controls.Button ui_btnEasyMessageTooltipConfirm;
        public System.Windows.Controls.TextBlock ui_tbkMessage1;
        public System.Windows.Controls.Image ui_imgAbroad;
        public System.Windows.Controls.Image ui_imgDomestic;
        public System.Windows.Controls.Border ui_bdrUnsupportedConnectionModeImage;
        public System.Windows.Controls.Border ui_DeviceItemBackgound;

        public System.Windows.Controls.Grid ui_grdTooltipPanel;
        public System.Windows.Controls.TextBlock ui_tblkTooltipMessage;
        public System.Windows.Controls.Grid ui_grdDeviceArea;
        // The connection this icon acts on. SetDefaultDeviceConnection chooses it and
        // SwapDefaultConnection may replace it.
        private IDeviceConnection _deviceConnection;

        // Set to true the first time the hover handler opens the menu; nothing in this class sets
        // it back.
        public bool IsAnimated = false;
        // When true, the privacy lock is checked before the browser opens. It is cleared once the
        // user passes the security prompt or the lock turns out to be off.
        public bool IsFilePrivacylock = false;

        // Kind of unsupported-connection notice being shown; NONE means the control behaves
        // normally.
        public enum UnsupportedConnectionType
        {
            NONE = 0,
            CompositeDrive,
            Korea,
            Foregin
        };

        // Device behind the icon. The IDevice constructor sets it; with the other constructor it
        // is taken from the connection's parent in OnInitialized.
        private IDevice _device;
        // Containing list panel, used for the security prompt, close notifications, message popups
        // and the once-per-serial music store check. It is assigned from outside this class.
        public DeviceListStackPanel _Parent;

        // Transfer manager for the default connection, created in OnInitialized.
        private DeviceIconTransfer _TransferManager;
        // First USB_KIES_DESKTOP connection of a device that reports phone info elements; found in
        // OnInitialized.
        public IDeviceConnection MMDAConnection;

        private IDeviceDataService _deviceDataService;
        private IContentsStore _contentsStore;
        // Makes sure the external-drive polling timer in AddSubConnection starts at most once for
        // the life of the control; OnLoaded also sets it when it starts its own poll.
        private bool checkExternalMountedFlag = false;
        // Display names that have a disconnect confirmation open, so a second click during the
        // dialog does nothing.
        private List<string> PopupList = new List<string>();
        private SubFrame SubFrame;


        #region AutoHide
        // Ten-second timer that hides the firmware notice; it exists only while the notice is
        // showing.
        private DispatcherTimer firmwareUpdateAutoHideTimer;
        #endregion

        #endregion

        #region Property

        public DeviceIconTransfer TransferManager
        {
            get { return _TransferManager; }
        }

        public Image	DeviceIconImage
        {
            get { return ui_imgDeviceIcon; }
        }

        public string	ModelName
        {
            get { return ui_tbkModelName.Text; }
        }

        public string	ExtraInfo
        {
            get { return ui_tbkExtraInfo.Text; }
        }

        public StackPanel DeviceSubStackPanel
        {
            get { return this.ui_stpSubConnections; }
        }

        public  IDeviceConnection DeviceConnection
        {
            get { return _deviceConnection; }
        }

        public bool IsDragFocused
        {
            get
            {
                return (bool)GetValue(IsDragFocusedProperty);
            }
            set
            {
                SetValue(IsDragFocusedProperty, value);
            }
        }
            
        // Besides storing the value, this sets the ZIndex of the ancestor border named
        // ui_grdDeviceList to 1 while processing and back to 0 afterwards. The list then draws
        // above its siblings while work is running. Nothing changes if no such ancestor exists.
        public bool IsProcessing
        {
            get
            { 
                return (bool)GetValue(IsProcessingProperty); 
            }
            set
            {
                SetValue(IsProcessingProperty, value);

                Border deviceList = VisualTreeSearch.FindParentControlByName(this, "ui_grdDeviceList") as Border;
                if (deviceList != null)
                {
                    Panel.SetZIndex(deviceList, (value == true) ? 1 : 0);
                }
            }
        }

        public bool IsNewFirmwareUpdate
        {
            get
            {
                return (bool)GetValue(IsNewFirmwareUpdateProperty);
            }
            set
            {
                SetValue(IsNewFirmwareUpdateProperty, value);
            }
        }

        // True while the unsupported-connection guide is showing. While it is set, opening the
        // browser from the icon or the menu is blocked and the content menu stays reduced.
        bool _kiesmodeguideshown = false;

        public bool IsDisconnectedDevice { get; set; }        
        public bool IsMessageUse { get; set; }
        
        // Latest state message and flag reported by the connection's WorkingState event.
        public string WorkingMsg { get; set; }
        public string DisplayName { get; set; }


        // Reads _device. When the control was built from a connection, _device stays null until
        // OnInitialized.
        public bool IsForeignClassic
        {
            get
            {
                return _device.IsForeignClassic;
            }
        }
        #endregion
        #region Constructor
        // Builds the icon from a single connection; OnInitialized fills in the device and the
        // default connection later. The control starts fully transparent, accepts drops and has no
        // focus rectangle.
        public DeviceIconCtrl(IDeviceConnection deviceConnection, bool isPrivacyLock)
        {
            IsDisconnectedDevice = false;
            IsFilePrivacylock = isPrivacyLock;
            this.Opacity = 0.0;
            _deviceConnection = deviceConnection;
            this.FocusVisualStyle = null;
            this.Loaded += new RoutedEventHandler(OnLoaded);
            this.AllowDrop = true;
            this.Drop += new DragEventHandler(OnIconDrop);
        }

        // Builds the icon from a device and chooses the default connection at once.
        // SetDefaultDeviceConnection also hooks the open-state and working-state events of one of
        // the device's connections.
        public DeviceIconCtrl(IDevice device, bool isPrivacyLock)
        {
            IsDisconnectedDevice = false;
            IsFilePrivacylock = isPrivacyLock;
            _device = device;
            SetDefaultDeviceConnection(device as IDevice);
            this.Opacity = 0.0;
            this.FocusVisualStyle = null;
            this.Loaded += new RoutedEventHandler(OnLoaded);

            this.AllowDrop = true;
            this.Drop += new DragEventHandler(OnIconDrop);
        }
        #endregion
        #region Public Helper Function
        /// <summary>
        /// Check to see if wan is enabled
        /// </summary>
        public bool IsConnected()
        {
            int desc = 0;
            return (InternetGetConnectedState(out desc, 0));
        }

        // Counts property windows opened from the context menu; ui_mnuProperty_Click opens a new
        // one only while this is zero.
        int DeviceInfoPopupCount = 0;

        SubFrame DeviceInfoSubFrame { get; set; }

        // Scans from the end for the first sub-control whose connection is the given one, removes
        // it from both the panel and _iconSubCtrl, and stops. Nothing happens if none matches.
        public void RemoveSubConnection(IDeviceConnection deviceConnection)
        {
            for (int i = _iconSubCtrl.Count - 1; i >= 0; i--)
            {
                if (_iconSubCtrl[i].DeviceConnection == deviceConnection)
                {
                    ui_stpSubConnections.Children.Remove(_iconSubCtrl[i]);
                    _iconSubCtrl.RemoveAt(i);
                    return;
                }
            }
        }

        // Makes the device's internal UMS or card-reader connection the default for this icon and
        // for its transfer manager. The loop does not stop at a match, so when several connections
        // qualify, the last one wins. For a card reader, the extra-info line is relabelled as
        // internal memory.
        private void SwapDefaultConnection()
        {
            foreach (IDeviceConnection connectionChecker in DeviceConnection.Parent.DeviceConnectionList)
            {
                if (connectionChecker.ConnectionMode == ConnectionMode.UMS || connectionChecker.ConnectionMode == ConnectionMode.UMS_CARD_READER)
                {
                    if (connectionChecker.VolumeInfo == VolumeInfo.Internal)
                    {
                        _deviceConnection = connectionChecker;
                        _TransferManager.DeviceConnection = connectionChecker;
                        if (connectionChecker.ConnectionMode == ConnectionMode.UMS_CARD_READER)
                        {
                            ui_tbkExtraInfo.Text = Res.DLS_INTERNAL_MEMORY;
                        }
                    }
                }
            }
        }

        // True only when the device has more than one connection and the default is a UMS or
        // card-reader connection on an external volume. With a single connection there is nothing
        // to swap to.
        private bool NeedToSwap()
        {
            bool needSwap = false;

            if (DeviceConnection.Parent.DeviceConnectionList.Count == 1)
            {
                return needSwap;
            }
            if (DeviceConnection.ConnectionMode == ConnectionMode.UMS || DeviceConnection.ConnectionMode == ConnectionMode.UMS_CARD_READER)
            {
                if (DeviceConnection.VolumeInfo == VolumeInfo.External)
                {
                    needSwap = true;
                }
            }
            return needSwap;
        }

        // Rebuilds the sub-drive icons for the device. Connections are sorted into internal or
        // extended ones (_subConnections) and external ones (_subExternalDrive), and their display
        // names are refreshed. Sub-controls are then created based on whether external drives
        // exist and on the volume of the default connection. Existing controls are matched by
        // DeviceConnectionID, so repeated calls add no duplicates. The method ends by choosing the
        // panel background from the child count and by showing or clearing the guide.
        public void AddSubConnection()
        {
            // The swap has to happen first, because the rest of the method compares against
            // DeviceConnection, which SwapDefaultConnection may replace.
            bool needSwap = NeedToSwap();

            if (needSwap)
            {
                SwapDefaultConnection();
            }
            IDevice device = _deviceConnection.Parent;

            List<IDeviceConnection> _subConnections = new List<IDeviceConnection>();
            List<IDeviceConnection> _subExternalDrive = new List<IDeviceConnection>();
            // A connection whose VolumeInfo is neither Extend, External nor Internal joins neither
            // list, although UMS and card-reader connections still get their display name set.
            foreach (IDeviceConnection deviceConnectionChecker in device.DeviceConnectionList)
            {
                if (deviceConnectionChecker.VolumeInfo == VolumeInfo.Extend)
                {
                    _subConnections.Add(deviceConnectionChecker);
                    SetDisplayName(deviceConnectionChecker);
                }
                else
                    if (deviceConnectionChecker.VolumeInfo == VolumeInfo.External)
                        _subExternalDrive.Add(deviceConnectionChecker);
                    else
                        if (deviceConnectionChecker.VolumeInfo == VolumeInfo.Internal)
                            _subConnections.Add(deviceConnectionChecker);

                if (deviceConnectionChecker.ConnectionMode == ConnectionMode.UMS_CARD_READER ||
                    deviceConnectionChecker.ConnectionMode == ConnectionMode.UMS)
                {
                    SetDisplayName(deviceConnectionChecker);
                }
            }

            bool isExist;
            // Create Drag Drop Connection
            if (_subExternalDrive.Count == 0)
            {
                // With no external drive, each other browsable internal or extended connection
                // gets a DeviceIconSubCtrl bound to the shared progress bar. These controls go
                // only into _iconSubCtrl, not into the panel, so they route drops and uploads
                // without showing an icon.
                foreach (IDeviceConnection deviceConnection in _subConnections)
                {
                    if (deviceConnection != DeviceConnection && deviceConnection.CanBeBrowsed)
                    {
                        isExist = false;
                        foreach (DeviceIconSubCtrl con in _iconSubCtrl)
                        {
                            if (con.DeviceConnection.DeviceConnectionID == deviceConnection.DeviceConnectionID)
                            {
                                isExist = true;
                                break;
                            }
                        }
                        if (!isExist)
                        {
                            DeviceIconSubCtrl subCtrl = new DeviceIconSubCtrl(deviceConnection, _TransferManager._ActivateDevice, TransferManager, ui_pgbDeviceProgress, this);
                            subCtrl.TransferBeginEvent += subConnection_TransferBeginEvent;
                            subCtrl.TransferEndEvent += subConnection_TransferEndEvent;
                            _iconSubCtrl.Add(subCtrl);
                        }
                    }
                }
            }
            else
            {
                // With external drives present, no sub-controls are made here. Instead, if the
                // default connection cannot be browsed and there are several internal or extended
                // connections, the transfer manager is pointed at the first other browsable one so
                // drops still have a target.
                if (_subConnections.Count > 1 && !DeviceConnection.CanBeBrowsed)
                {
                    foreach (IDeviceConnection deviceConnection in _subConnections)
                    {
                        if (deviceConnection != DeviceConnection && deviceConnection.CanBeBrowsed)
                        {
                            _TransferManager.DeviceConnection = deviceConnection;
                            break;
                        }
                    }
                }
            }
            
            bool _isExist;
            // When the default connection is itself the external drive, the internal and extended
            // connections appear as panel icons. They are checked only against the panel children
            // and are not added to _iconSubCtrl.
            if (DeviceConnection.VolumeInfo == VolumeInfo.External)
            {
                foreach (IDeviceConnection childConnection in _subConnections)
                {
                    if (DeviceConnection != childConnection)
                    {
                        _isExist = false;
                        foreach (DeviceIconSubCtrl child in ui_stpSubConnections.Children)
                        {
                            if (child.DeviceConnection.DeviceConnectionID == childConnection.DeviceConnectionID)
                            {
                                _isExist = true;
                                break;
                            }
                        }

                        if (!_isExist)
                        {
                            SetDisplayName(childConnection);
                            DeviceIconSubCtrl subCtrl = new DeviceIconSubCtrl(childConnection, _TransferManager._ActivateDevice, this);
                            subCtrl.TransferBeginEvent += subConnection_TransferBeginEvent;
                            subCtrl.TransferEndEvent += subConnection_TransferEndEvent;
                            ui_stpSubConnections.Children.Add(subCtrl);
                        }
                    }
                }
            }
            else
            {
                // When the default connection is internal or extended, each external connection
                // becomes both a panel icon and an _iconSubCtrl entry, each added only if it is
                // missing. The five-second checkIcon_Timer is started at most once.
                if (DeviceConnection.VolumeInfo == VolumeInfo.Internal || DeviceConnection.VolumeInfo == VolumeInfo.Extend)
                {
                    foreach (IDeviceConnection childConnection in _subExternalDrive)
                    {
                        if (DeviceConnection != childConnection)
                        {
                            SetDisplayName(childConnection);
                            DeviceIconSubCtrl subCtrl = new DeviceIconSubCtrl(childConnection, _TransferManager._ActivateDevice, this);
                            subCtrl.TransferBeginEvent += new DeviceIconSubCtrl.TransferBegin(subConnection_TransferBeginEvent);
                            subCtrl.TransferEndEvent += new DeviceIconSubCtrl.TransferEnd(subConnection_TransferEndEvent);

                            _isExist = false;
                            foreach (DeviceIconSubCtrl child in ui_stpSubConnections.Children)
                            {
                                if (child.DeviceConnection.DeviceConnectionID == childConnection.DeviceConnectionID)
                                {
                                    _isExist = true;
                                    break;
                                }
                            }
                            if (!_isExist)
                            {
                                ui_stpSubConnections.Children.Add(subCtrl);
                            }

                            _isExist = false;
                            foreach (DeviceIconSubCtrl con in _iconSubCtrl)
                            {
                                if (con.DeviceConnection.DeviceConnectionID == childConnection.DeviceConnectionID)
                                {
                                    _isExist = true;
                                    break;
                                }
                            }
                            if (!_isExist)
                            {
                                _iconSubCtrl.Add(subCtrl);
                            }
                            if (!this.checkExternalMountedFlag)
                            {
                                checkExternalMountedFlag = true;
                                DispatcherTimer _Timer = new DispatcherTimer();
                                _Timer.Interval = TimeSpan.FromSeconds(5);
                                _Timer.Tick += new EventHandler(checkIcon_Timer);
                                _Timer.Start();
                            }                            
                        }
                    }
                }
            }
            // The background image depends on how many icons the panel shows: 0 uses the base
            // image, 1 and 2 each use their own, and 3 or more fall back to the base image.
            Uri bgPath = null;
            if (ui_stpSubConnections.Children.Count == 0)
            {
                // Default
                bgPath = new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/brsDevicePanel_0.png");
                this.ui_imgBackground.Source = new BitmapImage(bgPath);
            }
            else
                if (ui_stpSubConnections.Children.Count == 1)
                {
                    // 1Depth
                    bgPath = new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/brsDevicePanel_1.png");
                    this.ui_imgBackground.Source = new BitmapImage(bgPath);
                }
                else
                    if (ui_stpSubConnections.Children.Count == 2)
                    {
                        // 2Depth
                        bgPath = new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/brsDevicePanel_2.png");
                        this.ui_imgBackground.Source = new BitmapImage(bgPath);
                    }
                    else
                    {
                        // Default
                        bgPath = new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/brsDevicePanel_0.png");
                        this.ui_imgBackground.Source = new BitmapImage(bgPath);
                    }

            // A phone whose parent device has its mode flag set to false gets the
            // unsupported-connection guide. Otherwise the guide flag is cleared, but
            // UnsupportedMessageType keeps whatever value it already had.
            if (_deviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE && device.IsKiesMode == false)
            {
                ShowKiesGuideMessage(true);
            }
            else
            {
                ShowKiesGuideMessage(false);
            }
        }

        // Called when a sub-control starts a transfer. Hover-in runs while IsProgressed is still
        // false, so DeviceIconMouseEnter is raised. The hover-out that follows closes the menu but
        // raises no leave event, because IsProgressed is true by then, so listeners stay in the
        // entered state for the whole transfer.
        public void subConnection_TransferBeginEvent()
        {
            DeviceIconCtrl_MouseEnter(null, null);
            IsProgressed = true;
            DeviceIconCtrl_MouseLeave(null, null);
        }

        // Clearing IsProgressed first lets the hover-out that follows raise DeviceIconMouseLeave,
        // which returns listeners to the left state.
        public void subConnection_TransferEndEvent()
        {
            IsProgressed = false;
            DeviceIconCtrl_MouseLeave(null, null);
        }

        // Chooses the default connection by each connection's DCAProgID model property and its
        // connection mode. No branch breaks out of the loop, so when several connections qualify,
        // the last one wins. The open-state and working-state handlers go on just one connection:
        // in the composite branch the first one with a non-null DCAProgID, otherwise the first in
        // the list.
        public void SetDefaultDeviceConnection(IDevice device)
        {
            bool isFirst = false;
            // Composite devices: connections whose type contains DU are chosen in USB_KIES_DESKTOP
            // mode, all others in USB_MODEM mode. Connections without a DCAProgID are skipped
            // entirely, including for event hooking.
            if (device.IsCompositeDevice)
            {
                foreach (IDeviceConnection deviceConnectionChecker in device.DeviceConnectionList)
                {
                    string deviceType = deviceConnectionChecker.GetModelDBProperty("DCAProgID");
                    if (deviceType == null)
                        continue;
                    deviceType = deviceType.ToUpper();
                    if (deviceType.Contains("DU"))
                    {
                        if (deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_KIES_DESKTOP)
                        {
                            _deviceConnection = deviceConnectionChecker;
                        }
                    }
                    else
                    {
                        if (deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_MODEM)
                        {
                            _deviceConnection = deviceConnectionChecker;
                        }
                    }

                    if (isFirst == false)
                    {
                        deviceConnectionChecker.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(connection_OpenStateEvent);
                        deviceConnectionChecker.WorkingState += new EventHandler<DeviceWorkingEventArgs>(Connection_WorkingState);
                        isFirst = true;
                    }
                }
            }
            else
            {
                // Non-composite devices with a composite volume choose by type string (SYM, WM, DU
                // or other). Without a composite volume, every connection with a type qualifies,
                // so the last one wins. A connection without a type is chosen only if it is first
                // in the list.
                int count = 0;
                foreach (IDeviceConnection deviceConnectionChecker in device.DeviceConnectionList)
                {
                    string deviceType = deviceConnectionChecker.GetModelDBProperty("DCAProgID");
					if (deviceType != null)
					{
						deviceType = deviceType.ToUpper();

						if (deviceConnectionChecker.Parent.IsCompositeVolume)
						{
							if (deviceType.Contains("SYM"))
							{
								if ((deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_MODEM_SYMBIAN ||
									 deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_NORMAL_DESKTOP) &&
									deviceConnectionChecker.VolumeInfo == VolumeInfo.Extend)
								{
									_deviceConnection = deviceConnectionChecker;
								}

							}
							else
								if (deviceType.Contains("WM"))
								{
									if (
										deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP ||
										deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_NORMAL_DESKTOP)
									{
										// For WM types, an original Windows Mobile connection on
										// hardware index 1 that is not on an external volume is
										// chosen; otherwise a connection on hardware index 0 is.
										// Example: index 0 listed before an original internal
										// index 1 ends on the index-1 connection. In the reverse
										// order, the index-0 connection overwrites it and wins.
										if (deviceConnectionChecker.isOriginalWindowMobile &&
											deviceConnectionChecker.HarewareIndex == 1 &&
											deviceConnectionChecker.VolumeInfo != VolumeInfo.External)
										{
											_deviceConnection = deviceConnectionChecker;
										}
										else
											if (deviceConnectionChecker.HarewareIndex == 0) _deviceConnection = deviceConnectionChecker;

									}
								}
								else
									if (deviceType.Contains("DU"))
									{
										if (deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_KIES_DESKTOP)
										{
											_deviceConnection = deviceConnectionChecker;
										}
									}
									else
									{
										_deviceConnection = deviceConnectionChecker;
									}
						}
						else
						{
							_deviceConnection = deviceConnectionChecker;
						}
					}
					else 
					{
						if (count == 0)
							_deviceConnection = deviceConnectionChecker;

					}

                    if (isFirst == false)
                    {
                        deviceConnectionChecker.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(connection_OpenStateEvent);
                        deviceConnectionChecker.WorkingState += new EventHandler<DeviceWorkingEventArgs>(Connection_WorkingState);
                        isFirst = true;
                    }
                    count++;
                }
            }
        }
        #endregion
        #region Drag Drop
        // The drag highlight reuses the hover-in animation. While an unsupported notice is
        // showing, both the highlight and the base drag handling are skipped.
        protected override void OnDragEnter(DragEventArgs e)
        {
            if (UnsupportedMessageType == UnsupportedConnectionType.NONE)
            {
                IsDragFocused = true;
                DeviceIconCtrl_MouseEnter(null, null);
                base.OnDragEnter(e);
            }
        }

        // Mirrors the drag-enter handling: the highlight is cleared and the menu closes, but only
        // while no unsupported notice is showing.
        protected override void OnDragLeave(DragEventArgs e)
        {
            if (UnsupportedMessageType == UnsupportedConnectionType.NONE)
            {
                IsDragFocused = false;
                DeviceIconCtrl_MouseLeave(null, null);
                base.OnDragLeave(e);
            }
        }
        #endregion
		#region WPF EventHandler    
		// Caches every named template part; parts that are missing leave their fields null. The
		// storyboard is taken from the first action of the template's first trigger. A failure
		// there, such as no triggers or a trigger of another type, is swallowed and leaves the
		// field null.
		public override void OnApplyTemplate()
  		{
   			base.OnApplyTemplate();
   
   			ui_btnTransferAllCancel = this.Template.FindName("PART_btnCancelTransfer", this) as System.Windows.Controls.Button;
   			ui_btnDisconnectDevice = this.Template.FindName("PART_btnDisconnectDevice", this) as System.Windows.Controls.Button;
   			ui_btnRefresh = this.Template.FindName("PART_btnRefresh", this) as System.Windows.Controls.Button;
   			ui_btnDeviceModeChange = this.Template.FindName("PART_btnDeviceModeChange", this) as System.Windows.Controls.Button;
   			ui_btnBackupRestore = this.Template.FindName("PART_btnBackupRestore", this) as System.Windows.Controls.Button;
			ui_btnMusicPhotoBackupSync = this.Template.FindName("PART_btnMusicPhotoBackupSync", this) as System.Windows.Controls.Button;
			
            ui_btnDeviceInfo = this.Template.FindName("PART_btnDeviceInfo", this) as System.Windows.Controls.Button;
   			ui_imgDeviceIcon = this.Template.FindName("PART_imgDeviceIcon", this) as System.Windows.Controls.Image;
   			ui_tbkModelName = this.Template.FindName("PART_tbkExtraInfo", this) as System.Windows.Controls.TextBlock;
   			ui_tbkModelNumber = this.Template.FindName("PART_tbkModelNumber", this) as System.Windows.Controls.TextBlock;
            ui_tbkExtraInfo = this.Template.FindName("PART_tbkModelName", this) as System.Windows.Controls.TextBlock;
            ui_bdrExtraInfo = this.Template.FindName("PART_bdrExtraInfo", this) as System.Windows.Controls.Border;
            ui_btnDeviceProcessingIcon = this.Template.FindName("PART_btnDeviceProcessingIcon", this) as System.Windows.Controls.Button;
            ui_bdrFirmwareUpdateInfo = this.Template.FindName("PART_bdrFirmwareUpdateInfo", this) as System.Windows.Controls.Border;
            ui_tbkFirmwareTitle = this.Template.FindName("PART_tbkFirmwareTitle", this) as System.Windows.Controls.TextBlock;
            ui_tbkFirmwareStatus = this.Template.FindName("PART_tbkFirmwareStatus", this) as System.Windows.Controls.TextBlock;
            ui_stpSubConnections = this.Template.FindName("PART_stpSubConnection", this) as System.Windows.Controls.StackPanel;
   			ui_grdProgressInfo = this.Template.FindName("PART_grdProgressInfo", this) as System.Windows.Controls.Grid;
   			ui_pgbDeviceProgress = this.Template.FindName("PART_pgbDeviceProgress", this) as System.Windows.Controls.ProgressBar;
   			ui_tbkUploadCount = this.Template.FindName("PART_tbkUploadCount", this) as System.Windows.Controls.TextBlock;
   			ui_tbkCurrentCount = this.Template.FindName("PART_tbkCurrentCount", this) as System.Windows.Controls.TextBlock;
   			// Starts the current-item text at 1 to match the initial value of _currentCount.
   			if (ui_tbkCurrentCount != null) ui_tbkCurrentCount.Text = "1";
   			ui_tbkTotalCount = this.Template.FindName("PART_tbkTotalCount", this) as System.Windows.Controls.TextBlock;
   			ui_pgbDeviceProcessing = this.Template.FindName("PART_pgbDeviceProcessing", this) as System.Windows.Controls.ProgressBar;
   			ui_tbkDeviceProcessing = this.Template.FindName("PART_tbkDeviceProcessing", this) as System.Windows.Controls.TextBlock;
   			ui_bdrProgressInfo = this.Template.FindName("PART_bdrProgressInfo", this) as System.Windows.Controls.Border;

   			ui_pgbWaitProgress = this.Template.FindName("PART_ProgressWait", this) as WaitProgress;

   			ui_bdrWaitProgressInfo = this.Template.FindName("PART_bdrWaitProgressInfo", this) as System.Windows.Controls.Border;
   			ui_brdpanelBg = this.Template.FindName("PART_brdpanelBg", this) as System.Windows.Controls.Border;
   			ui_mnuContent = this.Template.FindName("PART_mnuContent", this) as DeviceSubMenuItem;
   			ui_mnuSchedule = this.Template.FindName("PART_mnuSchedule", this) as DeviceSubMenuItem;
   			ui_mnuPhoneBook = this.Template.FindName("PART_mnuPhoneBook", this) as DeviceSubMenuItem;
   			ui_mnuMDG = this.Template.FindName("PART_mnuMDG", this) as DeviceSubMenuItem;
   			ui_mnuAllData = this.Template.FindName("PART_mnuAllData", this) as DeviceSubMenuItem;
   			ui_stpSeparator = this.Template.FindName("ui_stpSeparator", this) as System.Windows.Controls.StackPanel;
   			ui_itcMenuPresenter = this.Template.FindName("ui_itcMenuPresenter", this) as System.Windows.Controls.ItemsControl;

   			try
   			{
    			stb_itcSubNavigationOver_BeginStoryboard = (this.Template.Triggers[0] as System.Windows.EventTrigger).Actions[0] as System.Windows.Media.Animation.BeginStoryboard;
   			}
   			catch
   			{
   			}

   			ui_tbtNavigationHide = this.Template.FindName("PART_tbtNavigationHide", this) as System.Windows.Controls.Primitives.ToggleButton;
   			ui_grdSubNavigation = this.Template.FindName("PART_grdSubNavigation", this) as System.Windows.Controls.Grid;
   			ui_bdrItemOverArea = this.Template.FindName("ui_bdrItemOverArea", this) as System.Windows.Controls.Border;
   			ui_imgBackground = this.Template.FindName("ui_imgBg0", this) as System.Windows.Controls.Image;

            ui_mnuOpen = this.Template.FindName("PART_mnuOpen", this) as System.Windows.Controls.MenuItem;

            ui_mnuDisconnect = this.Template.FindName("PART_mnuDisconnect", this) as System.Windows.Controls.MenuItem;
            ui_mnuProperty = this.Template.FindName("PART_mnuProperty", this) as System.Windows.Controls.MenuItem;

            ui_grdUnsupportedConnectionPanel = this.Template.FindName("Part_UnsupportedConnectionPanel", this) as System.Windows.Controls.Grid;
   			ui_btnUnsupportedConnectionConfirm = this.Template.FindName("Part_UnsupportedConnectionConfirmButton", this) as System.Windows.Controls.Button;
   			ui_tbkMessage1 = this.Template.FindName("Part_tbkMessage1", this) as System.Windows.Controls.TextBlock;
   			ui_imgAbroad = this.Template.FindName("Part_imgAbroad", this) as System.Windows.Controls.Image;
   			ui_imgDomestic = this.Template.FindName("Part_imgDomestic", this) as System.Windows.Controls.Image;
   			ui_bdrUnsupportedConnectionModeImage = this.Template.FindName("Part_bdrUnsupportedConnectionModeImage", this) as System.Windows.Controls.Border;            
            ui_DeviceItemBackgound = this.Template.FindName("DeviceItemBackgound", this) as System.Windows.Controls.Border;

   			ui_grdTooltipPanel = this.Template.FindName("Part_ToolTip_Panel", this) as System.Windows.Controls.Grid;
   			ui_tblkTooltipMessage = this.Template.FindName("Part_ToolTip_Message", this) as System.Windows.Controls.TextBlock;
			ui_grdDeviceArea = this.Template.FindName("PART_grdDeviceArea", this) as System.Windows.Controls.Grid;
  		}
         
        private void UpdateDeviceProfile()
        {
            IDevice device = _deviceConnection.Parent;
            foreach (IDeviceConnection deviceConnectionChecker in device.DeviceConnectionList)
            {
                if (deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_MODEM)                    
                {
                    string deviceType = deviceConnectionChecker.GetModelDBProperty("SDP");
                    if (deviceType != null)
                    {
                        if (deviceType.ToUpper().Contains("DYNAMIC"))
                        {
                            deviceConnectionChecker.Parent.Parent.UpdateDeviceProfile((uint)deviceConnectionChecker.DeviceConnectionID, true);
                            break;
                        }
                        else if (deviceType.ToUpper().Contains("CACHE"))
                        {
                            deviceConnectionChecker.Parent.Parent.UpdateDeviceProfile((uint)deviceConnectionChecker.DeviceConnectionID, false);
                            break;
                        }
                    }
                }
            }
        }        

        // Finishes setup once the element is initialized. The template is applied first so the
        // part fields exist before handlers are hooked. The transfer manager has to exist before
        // LoginCheck, which reads its device UID. It also has to exist before AddSubConnection,
        // which hands its activation state to every sub-control it creates.
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.ApplyTemplate();

            // The constructor taking an IDeviceConnection leaves _device null, so the device is
            // taken from the connection and the default connection is chosen here; the IDevice
            // constructor has already done this.
            if (_device == null)
            {
                _device = _deviceConnection.Parent;
                SetDefaultDeviceConnection(_device);
            }
            if (ui_btnTransferAllCancel != null)
            {
                ui_btnTransferAllCancel.Click += new RoutedEventHandler(btnTransferAllCancel_Click);
            }

            if (ui_btnDisconnectDevice != null)
            {
                ui_btnDisconnectDevice.Click += new RoutedEventHandler(btnDisconnectDevice_Click);
            }

            if (ui_btnRefresh != null)
            {
                ui_btnRefresh.Click += new RoutedEventHandler(ui_btnRefresh_Click);
            }

            if (ui_mnuOpen != null)
            {
                ui_mnuOpen.Click += new RoutedEventHandler(ui_mnuOpen_Click);
            }
            
            if (ui_mnuDisconnect != null)
            {
                ui_mnuDisconnect.Click += new RoutedEventHandler(ui_mnuDisconnect_Click);
            }
            
            if (ui_mnuProperty != null)
            {
                ui_mnuProperty.Click += new RoutedEventHandler(ui_mnuProperty_Click);
            }            

            if (ui_btnDeviceModeChange != null)
            {
                // Replaces the button's template with the ui_ctpDeviceModeChange resource.
                // FindResource throws if that key cannot be resolved.
                ui_btnDeviceModeChange.Template = FindResource("ui_ctpDeviceModeChange") as ControlTemplate;
                ui_btnDeviceModeChange.Click += new RoutedEventHandler(btnDeviceModeChange_Click);
            }

            if (ui_btnBackupRestore != null)
            {
                ui_btnBackupRestore.Click += new RoutedEventHandler(ui_btnBackupRestore_Click);
            }

            _TransferManager = new DeviceIconTransfer(this, ui_pgbDeviceProgress, DeviceConnection);
            // The activation result is stored on the manager, and each sub-control created
            // afterwards receives it.
            _TransferManager._ActivateDevice = LoginCheck();

            // get phone information and set phone list
            if (DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
            {
                // Remembers the first USB_KIES_DESKTOP connection, but only for devices that
                // report at least one phone info element.
                foreach (IDeviceConnection connectionChecker in DeviceConnection.Parent.DeviceConnectionList)
                {
                    if (connectionChecker.ConnectionMode == ConnectionMode.USB_KIES_DESKTOP)
                    {
                        MMDAConnection = connectionChecker;
                        break;
                    }
                }
            }

            if (ui_stpSubConnections != null)
            {
                // The stack panel is looked up again just before the sub-connection icons are
                // built into it.
                ui_stpSubConnections = this.Template.FindName("PART_stpSubConnection", this) as System.Windows.Controls.StackPanel;
                AddSubConnection();
            }
            if (ui_btnMusicPhotoBackupSync != null)
            {
                // The music/photo sync button is collapsed here, though its click handler is still
                // attached.
                ui_btnMusicPhotoBackupSync.Visibility = System.Windows.Visibility.Collapsed;
                ui_btnMusicPhotoBackupSync.Click += new RoutedEventHandler(ui_btnMusicPhotoBackupSync_Click);
            }
            if (ui_btnDeviceInfo != null)
            {
                ui_btnDeviceInfo.Style = FindResource("ui_stlInfor") as Style;
                ui_btnDeviceInfo.Click += new RoutedEventHandler(btnDeviceInfo_Click);
            }

            if (ui_tbkExtraInfo != null)
            {
                string strPhoneNumber;

                // The extra-info text is the phone number when there is one. Otherwise, unless the
                // connection is plain UMS, it is a memory label chosen by volume. Example: a
                // card-reader connection on an internal volume with no number shows the
                // internal-memory label.
                strPhoneNumber = GetPhoneNumber();
                if (strPhoneNumber == "" && DeviceConnection.ConnectionMode != ConnectionMode.UMS)
                {
                    if (DeviceConnection.VolumeInfo == VolumeInfo.Internal)
                    {
                        strPhoneNumber = Res.DLS_INTERNAL_MEMORY;
                    }
                    else
                        if (DeviceConnection.VolumeInfo == VolumeInfo.External)
                        {
                            strPhoneNumber = Res.DLS_EXTERNAL_MEMORY;
                        }
                }
                ui_tbkExtraInfo.Text = strPhoneNumber;

                // A second number replaces the first only when the registry entry for this
                // connection marks two-phone mode with the value 2. In that case the device's
                // PhoneNumber is also overwritten with PhoneNumber2.
                strPhoneNumber = GetPhoneNumber2();
                if (strPhoneNumber != "")
                {
                    string _regPath = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", DeviceConnection.DeviceConnectionID);
                    string _twoNumData = (string)Microsoft.Win32.Registry.GetValue(_regPath, "TwoPhoneMode", "");
                    if (_twoNumData != null && _twoNumData != "" && _twoNumData == "2")
                    {
                        ui_tbkExtraInfo.Text = strPhoneNumber;
                        DeviceConnection.Parent.PhoneNumber = DeviceConnection.Parent.PhoneNumber2;
                    }
                }

                // With no extra-info text, the model name gets a 10-unit top margin.
                // SetVisibleWaitProgress and SetVisibleProgress switch this margin between 0 and
                // 10 in the same way.
                if (ui_tbkExtraInfo.Text == "")
                {
                    ui_tbkModelName.Margin = new Thickness(0, 10, 3, 0);
                }
            }

            // Icon priority: first the device's own icon image (a failed cast is swallowed and
            // falls through). Next comes the read-only image for foreign-classic devices. Last is
            // the icon DeviceIconManager returns for the type and model, replaced by the Bluetooth
            // image in Bluetooth mode. A null URI leaves the source unchanged.
            if (ui_imgDeviceIcon != null)
            {
                // Set Icon
                bool isIconImported = false;
                if (DeviceConnection.Parent.IconImage != null)
                {
                    try
                    {
                        ui_imgDeviceIcon.Source = (ImageSource)DeviceConnection.Parent.IconImage;
                        isIconImported = true;
                    }
                    catch
                    {
                        //This code 'catch' is intentionl
                    }
                }
                else if (DeviceConnection.Parent.IsForeignClassic == true)
                {
                    ui_imgDeviceIcon.Source = new BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/phone_read_only.png"));
                }

                if (isIconImported == false && DeviceConnection.Parent.IsForeignClassic == false)
                {
                    if (DeviceConnection != null)
                    {
                        Uri iconUri = DeviceIconManager.GetDeviceIcon(DeviceConnection.TypeOfDevice, DeviceConnection.Parent.ModelName);

                        if (DeviceConnection.Parent.IsBluetoothMode)
                            iconUri = new Uri("pack://application:,,,/CalleVex.UI;component/Image/Device/phone_bluetooth.png");

                        if (iconUri != null)
                            ui_imgDeviceIcon.Source = new BitmapImage(iconUri);
                    }
                }
            }
            // 처리중 icon
            ui_bdrProgressInfo.Visibility = Visibility.Visible;

            // Clicking this over-area is what opens the device browser; see
            // ui_bdrItemOverArea_MouseLeftButtonDown.
            ui_bdrItemOverArea.MouseLeftButtonDown += new MouseButtonEventHandler(ui_bdrItemOverArea_MouseLeftButtonDown);
            
            if (ui_btnDeviceProcessingIcon != null)
            {
                // If the style resource is missing, its stack trace is shown in a message box
                // instead of stopping initialization.
                try
                {
                    ui_btnDeviceProcessingIcon.Style = FindResource("ui_stlInfor") as Style;
                }
                catch (Exception ep)
                {
                    MessageBox.Show("There is no ControlTemplate Key Named 'ui_ctpTransferInfo' \n" + ep.StackTrace);
                }
                ui_btnDeviceProcessingIcon.Click += new RoutedEventHandler(ui_btnDeviceProcessingIcon_Click);
            }

            if (ui_bdrFirmwareUpdateInfo != null)
            {
                ui_bdrFirmwareUpdateInfo.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ui_bdrFirmwareUpdateInfo_PreviewMouseLeftButtonDown);
            }


            this.MouseEnter += (DeviceIconCtrl_MouseEnter);
            this.MouseLeave += (DeviceIconCtrl_MouseLeave);
            // Both progress areas start hidden. SetVisibleProgress(false) also runs the hover-out
            // animation, which needs the sub-navigation parts found when the template was applied.
            SetVisibleWaitProgress(false);
            SetVisibleProgress(false);
            this.KeyUp += new KeyEventHandler(DeviceIconCtrl_KeyUp);
            this.Click += new RoutedEventHandler(DeviceIconCtrl_Click);

            // Needs the unsupported-connection confirm button in the template, because there is no
            // null check on it.
            ui_btnUnsupportedConnectionConfirm.Click += new RoutedEventHandler(ui_btnUnsupportedConnectionConfirm_Click);
        }

        // Confirming the unsupported-connection notice hides it and then fully disconnects the
        // device through Disconnect.
        private void ui_btnUnsupportedConnectionConfirm_Click(object sender, RoutedEventArgs e)
        {
            ui_grdUnsupportedConnectionPanel.Visibility = Visibility.Collapsed;

            Disconnect();

        }
        // Opens at most one property window at a time, using the counter. The close handler
        // decrements the counter and drops the subframe reference.
        private void ui_mnuProperty_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoPopupCount == 0)
            {
                DeviceInfoPopupCount++;
                DevicePropertyWindow newWindow = new DevicePropertyWindow(DeviceConnection);

                DeviceInfoSubFrame = new MessageBoxFrame(newWindow, Res.DBR_PropertiesTitle);
                DeviceInfoSubFrame.Closed += DeviceInfoSubFrame_Closed;

                WidgetEventAgent.PopupSubFrame(this, DeviceInfoSubFrame, true);
            }
        }

        private void DeviceInfoSubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            DeviceInfoPopupCount--;
            DeviceInfoSubFrame = null;
        }

        // The context-menu disconnect runs the same confirmation flow as the disconnect button.
        private void ui_mnuDisconnect_Click(object sender, RoutedEventArgs e)
        {
            btnDisconnectDevice_Click(null, null);
        }
        // Raises DeviceBrowserOpen unless the guide is showing.
        private void ui_mnuOpen_Click(object sender, RoutedEventArgs e)
		{
            if (_kiesmodeguideshown) return;
			RoutedEventArgs args = new RoutedEventArgs(DeviceBrowserOpenEvent);
			RaiseEvent(args);
		}

        public bool isRefreshClicked = false;        
        // Records that a refresh was requested and rescans the card-reader connections.
        private void ui_btnRefresh_Click(object sender, RoutedEventArgs e)
        {            
            isRefreshClicked = true;            
            RefreshDevice();
        }

        private void tempTimer_process(object sender, EventArgs e)
        {
            DispatcherTimer _Timer = sender as DispatcherTimer;
            _Timer.Stop();
            isRefreshClicked = false;
        }

        void DeviceIconCtrl_KeyUp(object sender, KeyEventArgs e)
        {
        }
        // Shows the refresh button only for devices that support external memory and have at least
        // one card-reader connection. Exceptions from a device that is not ready yet are ignored
        // and leave the button collapsed.
        public void SetVisibleRefreshButton()
        {
            try
            {
                ui_btnRefresh.Visibility = System.Windows.Visibility.Collapsed;
                if (DeviceConnection.Parent.IsSupportExternalMemory == true)
                {
                    foreach (IDeviceConnection connectionChecker in DeviceConnection.Parent.DeviceConnectionList)
                    {
                        if (connectionChecker.ConnectionMode == ConnectionMode.UMS_CARD_READER)
                        {
                            ui_btnRefresh.Visibility = System.Windows.Visibility.Visible;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {//ignore too early exception logic 
            }
        }

        public bool _isExistExternal = false;
        private bool _isStoreAvailable;
        // Does nothing while the device is working. Otherwise it collects the IDs of browsable
        // card-reader connections, has the device refresh them, resets card-reader support with
        // the count it returns, and hides the refresh button. If no such connection exists, the
        // button is left as it was.
        public void RefreshDevice()
        {
            if (DeviceConnection.Parent.IsWorking == false)
            {
                List<UInt32> connectionList = new List<UInt32>();
                int count = 0;
                foreach (IDeviceConnection connectionChecker in DeviceConnection.Parent.DeviceConnectionList)
                {
					if (connectionChecker.CanBeBrowsed == true 
						&& connectionChecker.ConnectionMode == ConnectionMode.UMS_CARD_READER)
                    {
                        connectionList.Add((UInt32)connectionChecker.DeviceConnectionID);                        
                    }
                }

                if (connectionList.Count != 0)
                {
                    count = DeviceConnection.Parent.RefreshDevice2(connectionList);
                    DeviceConnection.Parent.ResetSupportMode(ConnectionMode.UMS_CARD_READER, count);
                    ui_btnRefresh.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        IDeviceConnection GetSubConnection()
        {
            IDeviceConnection connectionRef = null;
            IDevice device = DeviceConnection.Parent;
            foreach (IDeviceConnection connectionChecker in device.DeviceConnectionList)
            {
                if (connectionChecker.ConnectionMode == ConnectionMode.UMS_CARD_READER)
                {
                    DeviceConnection.Parent.RefreshDevice((UInt32)connectionChecker.DeviceConnectionID);
                }
            }
            return connectionRef;
        }

        // Sends a firmware-update widget event for this device and then hides the notice at once.
        // Marking the event handled stops the mouse-down from being routed any further.
        private void ui_bdrFirmwareUpdateInfo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FirmwareUpgradeEventArgs eventArgs = new FirmwareUpgradeEventArgs();
            eventArgs.Destination = WidgetEventDestination.Widget_FirmwareUpdate;
            eventArgs.EventName = WidgetEventName.FirmwareUpdate;
            eventArgs.WidgetNamespace = "CalleVex.Widget.FirmwareUpdate";
            eventArgs.WidgetArgument = "";
            eventArgs.Device = _device;
            WidgetEventAgent.CallEvent(this, eventArgs);

            FirmwareUpdateStopAutoHide();

            e.Handled = true;
        }
        #endregion
        #region Callback Function
        private void DeviceIconCtrl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(_kiesmodeguideshown==true)
            {
                return;
            }
            if (e.ButtonState == e.LeftButton)
            {
                Image clickedImage = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "PART_imgDeviceIcon") as Image;
                if (clickedImage != null)
                {
                    RoutedEventArgs args = new RoutedEventArgs(DeviceBrowserOpenEvent);
                    RaiseEvent(args);
                }
            }
        }
        // Asks the device manager whether this connection supports a mode change. If it does, a
        // mode-change widget event goes to the main stage carrying this icon's 1-based position
        // from Sequence; otherwise a not-supported message is shown.
        private void btnDeviceModeChange_Click(object sender, RoutedEventArgs e)
        {

            bool isEnableChange = _deviceConnection.Parent.Parent.SupportModechange(DeviceConnection.DeviceConnectionID);
            if (isEnableChange)
            {
                DeviceModeChangeEventArgs args = new DeviceModeChangeEventArgs();
                args.Destination = WidgetEventDestination.MainStage;
                args.EventName = WidgetEventName.DeviceModeChange;
                args.WidgetNamespace = "CalleVex.UI.Controls";
                args.WidgetArgument = "";
                args.DeviceConnection = DeviceConnection;
                // Sequence needs the icon's logical parent to be the list panel.
                args.DeviceSequence = Sequence(this);
                WidgetEventAgent.CallEvent(this, args);
            }
            else
            {
                MessageBox.Show(Res.DTR_NOT_SUPPORT_MODE_CHANGE);
            }
        }
 
		// The button is disabled only for the duration of the popup call, which guards against
		// re-entry while that call runs.
		private void btnDeviceInfo_Click(object sender, RoutedEventArgs e)
  		{
			ui_btnDeviceInfo.IsEnabled = false;
   			SubFrame subFrame = new MessageBoxFrame(new DevicePropertyWindow(DeviceConnection), Res.DBR_PropertiesTitle);
			WidgetEventAgent.PopupSubFrame(null, subFrame, true);
			ui_btnDeviceInfo.IsEnabled = true;
  		}        
 
		private void connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
  		{
   			if (e.ErrorCode == DeviceConnectionErrorCode.BUSY && DeviceConnection.Parent.IsWorking)
   			{
   			}
   			else if (e.ErrorCode == DeviceConnectionErrorCode.NONE)
   			{
   			}
  		}
        public bool IsWorking = false;
		// Caches the connection's latest working message and flag. Only the one connection chosen
		// in SetDefaultDeviceConnection has this handler.
		private void Connection_WorkingState(object sender, DeviceWorkingEventArgs e)
		{
  			WorkingMsg = e.DeviceStateMsg;
  			IsWorking = e.IsWorking;
		}  
        
        #region Lyric

        // Registers the lyric player description from the device profile with the lyrics library.
        // It runs only for media devices (from OnLoaded) and does nothing when the profile has no
        // player info. Failures are swallowed.
        private void SetLyricValue()
        {

            CalleVex.Media.MetaData.LDBPlayerInfo _player = new CalleVex.Media.MetaData.LDBPlayerInfo();
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            if (profile != null && profile.ldbPlayerInfo != null)
            {
                _player.nDisplayLines = profile.ldbPlayerInfo.nDisplayLines;
                _player.nHiVersion = profile.ldbPlayerInfo.nHiVersion;
                _player.nLoVersion = profile.ldbPlayerInfo.nLoVersion;
                _player.nOneByteDot = profile.ldbPlayerInfo.nOneByteDot;
                _player.nTwoByteDot = profile.ldbPlayerInfo.nTwoByteDot;
                _player.nVBRSupport = profile.ldbPlayerInfo.nVBRSupport;
                _player.nWidthsDot = profile.ldbPlayerInfo.nWidthsDot;
                _player.nWmDrm = profile.ldbPlayerInfo.nWmDrm;
                _player.szLDBMarkType = profile.ldbPlayerInfo.szLDBMarkType;
                _player.szName = profile.ldbPlayerInfo.szName;
                _player.szUnicodeInfoFile = profile.ldbPlayerInfo.szUnicodeInfoFile;

                try
                {
                    bool iRet = Lyrics.PlayerInfoPartialAddW(profile.ldbPlayerInfo.szName,
                                        profile.ldbPlayerInfo.szUnicodeInfoFile,
                                        profile.ldbPlayerInfo.nWidthsDot,
                                        profile.ldbPlayerInfo.nDisplayLines,
                                        profile.ldbPlayerInfo.nTwoByteDot,
                                        profile.ldbPlayerInfo.nOneByteDot,
                                        profile.ldbPlayerInfo.nHiVersion,
                                        profile.ldbPlayerInfo.nLoVersion,
                                        profile.ldbPlayerInfo.nVBRSupport,
                                        profile.ldbPlayerInfo.nWmDrm,
                                        profile.ldbPlayerInfo.szLDBMarkType);
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }                        
        }
        #endregion

        // Decides whether the Calendar or Phonebook menu is shown. Devices whose SDPBase is
        // "domestic" always qualify. Otherwise the first desktop or modem connection, or
        // DeviceConnection if there is none, must report support for the app and must have a
        // profile for the category. Any other category name returns false.
        private bool IsExistProfile(String category)
        {
            if ((DeviceConnection.Parent.SDPBase != null && DeviceConnection.Parent.SDPBase.ToLower() == "domestic"))
            {
                return true;
            }
            IDeviceConnection deviceDefaultConnection = null;
           
            foreach (IDeviceConnection deviceConnectionChecker in DeviceConnection.Parent.DeviceConnectionList)
            {
                if (deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_KIES_DESKTOP || 
                    deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_MODEM ||
                    deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_MODEM_SYMBIAN || 
                    deviceConnectionChecker.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP)
                {
                    deviceDefaultConnection = deviceConnectionChecker;
                    break;
                }
            }
            if (deviceDefaultConnection == null)
            {
                deviceDefaultConnection = DeviceConnection;
            }
            
             bool _found = false;
            if (category == "Calendar")
            {
                _found = deviceDefaultConnection.CheckSupportApp(32);
            }
            else if (category == "Phonebook")
            {
                    _found = deviceDefaultConnection.CheckSupportApp(30);
            }
            if (_found == false)
            {
                return false;
            }

            ProfileAccessor profile = new ProfileAccessor(deviceDefaultConnection);

            IDeviceProfile file = profile.GetDeviceProfile(category);
            if (file != null)
            {
                return true;
            }

            return false;
        }

        // Runs once the control is in the visual tree. It hooks the parent list's PreviewClose,
        // installs the disconnect tooltip, decides which menu entries show, wires the menu
        // buttons, plays the opening slide for supported connections, starts listing or polling,
        // and may start the music store check. Menu visibility has to be settled before
        // GetEasyStartSlideWidth, which sums the visible menus.
        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Requires a DeviceListStackPanel ancestor, since the result of the cast is used
            // without a null check.
            DeviceListStackPanel parentStack = VisualTreeSearch.FindParentControlOfType(this, typeof(DeviceListStackPanel)) as DeviceListStackPanel;
            parentStack.PreviewClose += OnPreviewClose;

            Install_Tooltip();
            {
                // The content menu's top button needs a usable default folder and no guide
                // showing; its bottom button needs media sync over a card reader. If both are
                // hidden, the whole content menu collapses.
                if (IsExistDefaultFolder())
                {
                    if (_kiesmodeguideshown == true)
                    {
                        ui_mnuContent.ui_btnTopMenu.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        ui_mnuContent.ui_btnTopMenu.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    ui_mnuContent.ui_btnTopMenu.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            if (GetSupportContents() && _kiesmodeguideshown == false)
            {
                ui_mnuContent.ui_btnBottomMenu.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Without the bottom entry, the second row is hidden and the top button takes the
                // bottom-button style.
                ui_mnuContent.ui_stpSecondMenu.Visibility = System.Windows.Visibility.Collapsed;
                ui_mnuContent.ui_btnTopMenu.Style = ui_mnuContent.Resources["ui_stlNullButtonBottom"] as System.Windows.Style;
                ui_mnuContent.ui_btnBottomMenu.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (ui_mnuContent.ui_btnTopMenu.Visibility == System.Windows.Visibility.Collapsed && ui_mnuContent.ui_btnBottomMenu.Visibility == System.Windows.Visibility.Collapsed)
            {
                ui_mnuContent.Visibility = System.Windows.Visibility.Collapsed;
            }


            // The schedule and phonebook menus each depend on IsExistProfile for their category.
            // Foreign-classic devices relabel the second entry as sending to another device.
            if (IsExistProfile("Calendar"))
            {
                ui_mnuSchedule.Visibility = System.Windows.Visibility.Visible;
                if (_device.IsForeignClassic)
				{
					ui_mnuSchedule.Menu2Title = Res.CMN_SEND_TO_OTHER;
				}
            }
            else
            {
                ui_mnuSchedule.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (IsExistProfile("Phonebook"))
            {
                ui_mnuPhoneBook.Visibility = System.Windows.Visibility.Visible;
				if (_device.IsForeignClassic)
				{
					ui_mnuPhoneBook.Menu2Title = Res.CMN_SEND_TO_OTHER;
				}
            }
            else
            {
                ui_mnuPhoneBook.Visibility = System.Windows.Visibility.Collapsed;
            }
			
			// Backup-only devices show both menus whatever their profiles say and relabel both
			// second entries. Further down, the standard bottom-button handlers are detached for
			// them, which leaves only the other-phone handler where the device is foreign-classic.
			if (GetSupportBackUpOnly())
			{
				ui_mnuPhoneBook.Visibility = System.Windows.Visibility.Visible;
				ui_mnuSchedule.Visibility = System.Windows.Visibility.Visible;
				
				ui_mnuPhoneBook.Menu2Title = Res.CMN_SEND_TO_OTHER;
				ui_mnuSchedule.Menu2Title = Res.CMN_SEND_TO_OTHER;
			}

            // The all-data menu follows GetSupportBackupRestore.
            if (GetSupportBackupRestore())
            {
                ui_mnuAllData.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ui_mnuAllData.Visibility = System.Windows.Visibility.Collapsed;
            }

            // When the MDG application is installed, its menu shows as a single item with both
            // buttons and the second row collapsed. Mouse-down on the item itself raises
            // DeviceEasyStartMDGTransfer.
            if (IsMDGAppliactionInstalled())
            {
                ui_mnuMDG.Visibility = System.Windows.Visibility.Visible;
                ui_mnuMDG.ui_btnTopMenu.Visibility = System.Windows.Visibility.Collapsed;
                ui_mnuMDG.ui_stpSecondMenu.Visibility = System.Windows.Visibility.Collapsed;
                ui_mnuMDG.ui_btnBottomMenu.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Menu buttons are wired after their visibility is set. For foreign-classic devices
            // the phonebook and schedule bottom buttons raise the other-phone sync events; for all
            // other devices they raise the standard sync events.
            ui_mnuContent.ui_btnTopMenu.Click += new RoutedEventHandler(ui_btnContentTopMenu_Click);
            ui_mnuContent.ui_btnBottomMenu.Click += new RoutedEventHandler(ui_btnContentBottomMenu_Click);

            ui_mnuPhoneBook.ui_btnTopMenu.Click += new RoutedEventHandler(ui_btnPhoneBookTopMenu_Click);
			if (!_device.IsForeignClassic)
			{
				ui_mnuPhoneBook.ui_btnBottomMenu.Click += new RoutedEventHandler(ui_btnPhoneBookBottomMenu_Click);
			}
			else
			{
				ui_mnuPhoneBook.ui_btnBottomMenu.Click += ui_btnPhoneBookSyncOtherPhone_Click;
			}
            ui_mnuSchedule.ui_btnTopMenu.Click += new RoutedEventHandler(ui_btnScheduleTopMenu_Click);
			if (!_device.IsForeignClassic)
			{
				ui_mnuSchedule.ui_btnBottomMenu.Click += new RoutedEventHandler(ui_btnScheduleBottomMenu_Click);
			}
			else
			{
				ui_mnuSchedule.ui_btnBottomMenu.Click += ui_btnScheduleSyncOtherPhone_Click;
			}

            ui_mnuAllData.ui_btnTopMenu.Click += new RoutedEventHandler(ui_btnAllDataTopMenu_Click);
            ui_mnuAllData.ui_btnBottomMenu.Click += new RoutedEventHandler(ui_btnAllDataBottomMenu_Click);

            ui_tbtNavigationHide.Click += new RoutedEventHandler(ui_tbtNavigationHide_Click);
            ui_mnuMDG.MouseLeftButtonDown += new MouseButtonEventHandler(ui_mnuMDG_MouseLeftButtonDown);

			// The removals build new delegates, which still match the ones added above, because
			// delegate equality compares target and method.
			if (GetSupportBackUpOnly())
			{
				ui_mnuPhoneBook.ui_btnBottomMenu.Click -= new RoutedEventHandler(ui_btnPhoneBookBottomMenu_Click);
				ui_mnuSchedule.ui_btnBottomMenu.Click -= new RoutedEventHandler(ui_btnScheduleBottomMenu_Click);
			}

            // The opening slide follows one timeline. Over 300 ms the menu grid widens to the
            // slide width while its left margin moves by the same amount the other way. It stays
            // open until 6.4 s and is closed again by 6.7 s. The toggle button follows the same
            // frames 14 units lower.
            if (UnsupportedMessageType == UnsupportedConnectionType.NONE)
            {
                // EasyStart 3.0
                double easyStartSlideWidth = GetEasyStartSlideWidth();

                DoubleAnimationUsingKeyFrames widthKeyFrames = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame ssdkf1 = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 0)), new KeySpline(0, 1, 1, 1));                SplineDoubleKeyFrame ssdkf2 = new SplineDoubleKeyFrame(easyStartSlideWidth, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 300)), new KeySpline(0, 1, 1, 1));                SplineDoubleKeyFrame ssdkf3 = new SplineDoubleKeyFrame(easyStartSlideWidth, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 400)));                SplineDoubleKeyFrame ssdkf4 = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 700)), new KeySpline(0, 1, 1, 1));
                widthKeyFrames.KeyFrames.Add(ssdkf1);
                widthKeyFrames.KeyFrames.Add(ssdkf2);
                widthKeyFrames.KeyFrames.Add(ssdkf3);
                widthKeyFrames.KeyFrames.Add(ssdkf4);
                this.ui_grdSubNavigation.BeginAnimation(Grid.WidthProperty, widthKeyFrames);

                ThicknessAnimationUsingKeyFrames marginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame sdkf1 = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 0)), new KeySpline(0, 1, 1, 1));                SplineThicknessKeyFrame sdkf2 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 300)), new KeySpline(0, 1, 1, 1));                SplineThicknessKeyFrame sdkf3 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 400)));                SplineThicknessKeyFrame sdkf4 = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 700)), new KeySpline(0, 1, 1, 1));
                marginKeyFrames.KeyFrames.Add(sdkf1);
                marginKeyFrames.KeyFrames.Add(sdkf2);
                marginKeyFrames.KeyFrames.Add(sdkf3);
                marginKeyFrames.KeyFrames.Add(sdkf4);
                this.ui_grdSubNavigation.BeginAnimation(Grid.MarginProperty, marginKeyFrames);

                ThicknessAnimationUsingKeyFrames toggleMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame stkf1 = new SplineThicknessKeyFrame(new Thickness(0, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 0)), new KeySpline(0, 1, 1, 1));                SplineThicknessKeyFrame stkf2 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 300)), new KeySpline(0, 1, 1, 1));                SplineThicknessKeyFrame stkf3 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 400)));                SplineThicknessKeyFrame stkf4 = new SplineThicknessKeyFrame(new Thickness(0, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 700)), new KeySpline(0, 1, 1, 1));
                toggleMarginKeyFrames.KeyFrames.Add(stkf1);
                toggleMarginKeyFrames.KeyFrames.Add(stkf2);
                toggleMarginKeyFrames.KeyFrames.Add(stkf3);
                toggleMarginKeyFrames.KeyFrames.Add(stkf4);
                this.ui_tbtNavigationHide.BeginAnimation(ToggleButton.MarginProperty, toggleMarginKeyFrames);

                // 툴팁 애니메이션
                if (ui_grdTooltipPanel != null)
                {
                    // ActualWidth is 0 before the panel has been laid out, so 214 is used in that
                    // case; the tooltip animations below use the same default.
                    double width = ui_grdTooltipPanel.ActualWidth;
                    if (width == 0)
                        width = 214.0d;
                    ThicknessAnimationUsingKeyFrames tooltipMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                    SplineThicknessKeyFrame stkfa1 = new SplineThicknessKeyFrame(new Thickness(0, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 0)), new KeySpline(0, 1, 1, 1));
                    SplineThicknessKeyFrame stkfa2 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth - width, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 300)), new KeySpline(0, 1, 1, 1));
                    SplineThicknessKeyFrame stkfa3 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth - width, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 400)));
                    SplineThicknessKeyFrame stkfa4 = new SplineThicknessKeyFrame(new Thickness(-width, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 700)), new KeySpline(0, 1, 1, 1));
                    tooltipMarginKeyFrames.KeyFrames.Add(stkfa1);
                    tooltipMarginKeyFrames.KeyFrames.Add(stkfa2);
                    tooltipMarginKeyFrames.KeyFrames.Add(stkfa3);
                    tooltipMarginKeyFrames.KeyFrames.Add(stkfa4);
                    this.ui_grdTooltipPanel.BeginAnimation(Grid.MarginProperty, tooltipMarginKeyFrames);
                }
                // While the menu is open, this item moves up if it is not the first of several
                // icons: 80 units with no sub-controls, 40 with one, and not at all with more. At
                // 6.7 s every such item settles at -80. Example: a second icon with one
                // sub-control goes 0, -40, -40, -80.
                if (_Parent != null)
                {
                    int top = 0;
                    int topFirstItem = 0;
                    if (_Parent.DeviceIconList.Count > 1 && _Parent.DeviceIconList[0] != this)
                    {
                        if (_iconSubCtrl.Count == 0)
                        {
                            top = -80;
                        }
                        else
                        {
                            if (_iconSubCtrl.Count == 1)
                            {
                                top = -40;
                            }
                        }
                        topFirstItem = -80;
                    }
                    ThicknessAnimationUsingKeyFrames deviceItemMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                    SplineThicknessKeyFrame ditkf1 = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 0)), new KeySpline(0, 1, 1, 1));
                    SplineThicknessKeyFrame ditkf2 = new SplineThicknessKeyFrame(new Thickness(0, top, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 300)), new KeySpline(0, 1, 1, 1));
                    SplineThicknessKeyFrame ditkf3 = new SplineThicknessKeyFrame(new Thickness(0, top, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 400)));
                    SplineThicknessKeyFrame ditkf4 = new SplineThicknessKeyFrame(new Thickness(0, topFirstItem, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 6, 700)), new KeySpline(0, 1, 1, 1));
                    deviceItemMarginKeyFrames.KeyFrames.Add(ditkf1);
                    deviceItemMarginKeyFrames.KeyFrames.Add(ditkf2);
                    deviceItemMarginKeyFrames.KeyFrames.Add(ditkf3);
                    deviceItemMarginKeyFrames.KeyFrames.Add(ditkf4);
                    this.BeginAnimation(FrameworkElement.MarginProperty, deviceItemMarginKeyFrames);
                }
            }

            SetVisibleRefreshButton();
            // A browsable modem connection lists its root folder's children on the dispatcher at
            // ContextIdle and sets _isListed when the job ends. The JobEnd handler is attached
            // before Begin, so the end is not missed. USB_MODEM_SYMBIAN connections are marked
            // later by their timer; every other mode counts as listed at once.
            if (DeviceConnection.ConnectionMode == ConnectionMode.USB_MODEM && DeviceConnection.CanBeBrowsed)
            {
                this.Dispatcher.BeginInvoke
                    (System.Windows.Threading.DispatcherPriority.ContextIdle
                    , new Action(delegate()
                    {
                        // Only the root whose connection is the default one is listed, and each
                        // root is cast to a device drive to find it.
                        ObservableCollection<IFolder_> roots = FileService_.RootFolder(DeviceConnection);
                        IFileJob_ job = new FileJob_();
                        foreach (IFolder_ root in roots)
                        {
                            if (((DeviceFolder_)(DeviceDrive_)root).Connection == DeviceConnection)
                            {
                                root.ListChild(ref job);
                                break;
                            }
                        }
                        job.JobEnd += new EventHandler<JobEndEventArgs>((object innerObj, JobEndEventArgs innerEvent) =>
                        {
                            _isListed = true;
                        });
                        job.Begin();
                    }));
            }
            else
            {
                if (DeviceConnection.ConnectionMode != ConnectionMode.USB_MODEM_SYMBIAN)
                    _isListed = true;
            }

            // The music store check runs only for modem connections with no guide showing whose
            // Contents profile has the given property set to "true". It also runs only once per
            // serial number, tracked in the parent's _ConnectedList. Without internet access the
            // state is set to 0 directly.
            String profileString = string.Empty;
            ProfileAccessor profile = new ProfileAccessor(DeviceConnection);
            if (profile != null && DeviceConnection.ConnectionMode == ConnectionMode.USB_MODEM && _kiesmodeguideshown == false)
            {
                IDeviceProfile file = profile.GetDeviceProfile("Contents");
                if (file != null)
                {
                    profileString = file.GetPropertyValue(131082);
                    if (profileString != null && profileString.ToLower().Equals("true"))
                    {
                        bool contains = false;
                        // The serial list lives on the parent panel, so another icon with the same
                        // serial in that list does not repeat the check.
                        foreach(String id in _Parent._ConnectedList)
                        {
                            if(DeviceConnection.Parent.SerialNumber == id)
                            {
                                contains = true;
                                break;
                            }
                        }

                        if(!contains)
                        {
                            _Parent._ConnectedList.Add(DeviceConnection.Parent.SerialNumber);
                            
                            if (IsConnected())
                            {
                                CheckDeviceStore();
                            }
                            else
                            {
                                SetMusicStoreState(0);
                            }
                        }
                    }
                }
                else OBRARENLogger.Log("[MUSICSTORE]GetDeviceProfile() value is null");
            }
            else OBRARENLogger.Log("[MUSICSTORE]ProfileAccessor is null");

            // Deferred to ContextIdle. A UMS first sub-control starts the five-second drive poll
            // and sets the flag that stops AddSubConnection from starting another. A
            // USB_MODEM_SYMBIAN connection gets a one-shot four-second memory refresh, and media
            // devices register their lyric player info.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                delegate()
                {
                    if (_iconSubCtrl.Count > 0 && _iconSubCtrl[0].DeviceConnection.ConnectionMode == ConnectionMode.UMS)
                    {
                        checkExternalMountedFlag = true;
                        DispatcherTimer _Timer = new DispatcherTimer();
                        _Timer.Interval = TimeSpan.FromSeconds(5);
                        _Timer.Tick += new EventHandler(checkIcon_Timer);
                        _Timer.Start();
                    }
                    else if (DeviceConnection.ConnectionMode == ConnectionMode.USB_MODEM_SYMBIAN)
                    {
                        DispatcherTimer _Timer = new DispatcherTimer();
                        _Timer.Interval = TimeSpan.FromSeconds(4);
                        _Timer.Tick += new EventHandler(SetRefreshMemoryforSymbian);
                        _Timer.Start();
                    }

                    if (DeviceConnection.TypeOfDevice == ConnectedDeviceType.Media)
                    {
                        SetLyricValue();
                    }
                }));

            // Supported connections play the template's first-three-seconds storyboard on the
            // device area. Unsupported ones hide the menu toggle and the disconnect button
            // instead.
            if (UnsupportedMessageType == UnsupportedConnectionType.NONE)
            {
                if (ui_grdDeviceArea != null)
                {
                    Storyboard sbFirstThreeSec = this.Template.Resources["ui_stbFirstThreeSecond"] as System.Windows.Media.Animation.Storyboard;
                    sbFirstThreeSec.Begin(this.ui_grdDeviceArea);
                }
            }
            else
            {
                this.ui_tbtNavigationHide.Visibility = Visibility.Collapsed;
                if (this.ui_btnDisconnectDevice != null)
                {
                    this.ui_btnDisconnectDevice.Visibility = Visibility.Collapsed;
                }
            }
        }

        // Looks for the uninstall entry in both the native registry view and the Wow6432Node view.
        // Registry.GetValue returns null only when the key is missing. A key that exists without
        // DisplayName yields the empty default, which still counts as installed.
        private bool IsMDGAppliactionInstalled()
        {
            String path = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\UnInstall\\{DD8E31B0-E088-4430-AA6A-6AB325676710}", "DisplayName", "") as String;
            if (path == null)
            {
                path = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{DD8E31B0-E088-4430-AA6A-6AB325676710}", "DisplayName", "") as String;
                if (path == null)
                {
                    return false;
                }
                else return true;
            }
            else return true;
        }

        // One-shot: stops its own timer, refreshes the modem file info and marks the connection as
        // listed.
        private void SetRefreshMemoryforSymbian(object sender, EventArgs e)
        {
            DispatcherTimer _Timer = sender as DispatcherTimer;
            _Timer.Stop();
            FileService_.RefreshModemFileInfo(DeviceConnection);
            _isListed = true;
        }

        // Every five seconds, rebuilds the panel from _iconSubCtrl, skipping the default
        // connection and calling SetIconimage on each control. The timer stops once a sub-control
        // reports a non-empty connection; a ready UMS drive also triggers a browser refresh and
        // re-enables downloads. Errors for one sub-control are swallowed so the rest are still
        // added. If the panel is empty on a tick, nothing changes and the timer keeps running.
        private void checkIcon_Timer(object sender, EventArgs e)
        {
            DispatcherTimer _Timer = sender as DispatcherTimer;
            if (ui_stpSubConnections.Children.Count > 0)
            {
                this.ui_stpSubConnections.Children.Clear();               

                foreach (DeviceIconSubCtrl _iconSubCtrlCheker in _iconSubCtrl)
                {
                    try
                    {
                        if (DeviceConnection != _iconSubCtrlCheker.DeviceConnection)
                        {
                            if (_iconSubCtrlCheker.IsEmptyConnection == false)
                            {
                                _Timer.Stop();
                                if (_iconSubCtrlCheker.DeviceConnection.ConnectionMode == ConnectionMode.UMS &&
                                    DeviceDownloadHelper.IsDriveReady(_iconSubCtrlCheker.DeviceConnection))
                                {
                                    RefreshDeviceBrowserArgs args = new RefreshDeviceBrowserArgs();
                                    args.Destination = WidgetEventDestination.Widget_MyDiary;
                                    args.EventName = WidgetEventName.RefreshDevice;
                                    args.DeviceConnection = _iconSubCtrlCheker.DeviceConnection;
                                    WidgetEventAgent.CallEvent(this, args);
                                    DeviceDownloadHelper.SetAddDeviceAfterEnable(DeviceConnection.Parent);
                                }
                            }
                            
                            _iconSubCtrlCheker.SetIconimage();
                            ui_stpSubConnections.Children.Add(_iconSubCtrlCheker);                            
                        }
                    }
                    catch (Exception)
                    {
                      
                    }
                }
            }
        }
        // Reads the IMSI through the store service and keeps its first six characters. It then
        // sends two asynchronous HTTP requests that differ only in the type parameter, O or T, and
        // both replies go to GetMusicStoreAvailableCallback. If no store can be obtained, the IMSI
        // stays empty and no request is sent. Any exception sets the state to 0.
        private void CheckDeviceStore()
        {
            try
            {
                IAStore _aStore = null;
                string DEV_AUTH_IMSI = "";
                _aStore = ServiceManager.Resolve<IDeviceDataService>().AStoreEx(DeviceConnection);
                if (null != _aStore)
                {
                    DEV_AUTH_IMSI = _aStore.GetIMSI();

                    if (null != DEV_AUTH_IMSI && DEV_AUTH_IMSI != "")
                    {
                        DEV_AUTH_IMSI = DEV_AUTH_IMSI.Substring(0, 6);
                    }
                    else
                    {
                        DEV_AUTH_IMSI = "000000";
                        OBRARENLogger.Log("[MUSICSTORE]IMSI is Null");
                    }
                }
                else
                {
                    OBRARENLogger.Log("[MUSICSTORE]IAStore is Null!");
                }

                // The store is released right after the IMSI is read, whether or not an IMSI was
                // found.
                if(_aStore != null) _aStore.DeInit();
                if (null == DEV_AUTH_IMSI || DEV_AUTH_IMSI == "")
                {
                    return;
                }

                string request = "http://musicstore.example/my_music/find_url.jsp?pver=1.0&ptype=O&imsi=" + DEV_AUTH_IMSI;

                HttpWebRequest HttpReq = (HttpWebRequest)WebRequest.Create(request);
                HttpReq.UserAgent = "QUAVILOR_KIES";
                HttpReq.BeginGetResponse(new AsyncCallback(GetMusicStoreAvailableCallback), HttpReq);

                request = "http://musicstore.example/my_music/find_url.jsp?pver=1.0&ptype=T&imsi=" + DEV_AUTH_IMSI;

                HttpWebRequest HttpReqT = (HttpWebRequest)WebRequest.Create(request);
                HttpReqT.UserAgent = "QUAVILOR_KIES";
                HttpReqT.BeginGetResponse(new AsyncCallback(GetMusicStoreAvailableCallback), HttpReqT);
            }
            catch (Exception)
            {
                SetMusicStoreState(0);
                OBRARENLogger.Log("[MUSICSTORE]CheckDeviceStore() Exception!");
            }
        }

        // _CallbackCount counts the OK replies received so far; musicState builds up the result
        // across the two callbacks.
        private int _CallbackCount = 0;
        private int musicState;
        // Sends the combined state and resets all three fields, so the next check starts clean.
        private void SendtoDeviceStoreCommand()
        {
            _CallbackCount = 0;
            SetMusicStoreState(musicState);
            _isStoreAvailable = false;
            musicState = 0;
        }

        // Combines the two replies into one state. A success with no earlier success sets 1 for
        // type O or 2 for type T, and a success after an earlier one sets 3. Example: O succeeds,
        // then T succeeds, gives 1 then 3. Only T succeeding gives 2, O succeeding with T failing
        // stays 1, and both failing gives 0. A non-OK status or an exception sends 0 at once
        // without being counted.
        public void GetMusicStoreAvailableCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)asynchronousResult.AsyncState; 
                HttpWebResponse webR = (HttpWebResponse)req.EndGetResponse(asynchronousResult);

                if (webR.StatusCode == HttpStatusCode.OK)
                {
                    if (_CallbackCount == 0) musicState = 0;
                    String strRet;
                    using (Stream responseStream = webR.GetResponseStream())
                    using (StreamReader reader = new StreamReader(responseStream, Encoding.GetEncoding("utf-8")))
                    {
                        strRet = reader.ReadToEnd();
                    }

                    // A reply counts as a success when its body begins with RESULT=SUCCESS,
                    // compared without regard to case.
                    bool b = (strRet.ToUpper().StartsWith("RESULT=SUCCESS"));

                    if (_isStoreAvailable || b == true)
                    {
                        if (!_isStoreAvailable)
                        {
                            if (b == true)
                            {
                                // Each reply is matched to its request by the type parameter in
                                // the response URI.
                                if (webR.ResponseUri.ToString().Contains("ptype=O"))
                                {
                                    musicState = 1;
                                }
                                else if (webR.ResponseUri.ToString().Contains("ptype=T"))
                                {
                                    musicState = 2;
                                }
                            }
                            
                        }

                        if (_isStoreAvailable)
                        {
                            if (b == true)
                            {
                                musicState = 3;
                            }
                        }
                        
                        _isStoreAvailable = true;
                    }

                    // The second OK reply sends the result.
                    if (++_CallbackCount >= 2)
                    {
                        SendtoDeviceStoreCommand();
                    }
                }
                else
                {
                    SetMusicStoreState(0);
                }
            }
            catch (Exception e)
            {
                SetMusicStoreState(0);
                OBRARENLogger.Log("[MUSICSTORE]Error in checking MusicStore available:" + e.ToString());
            }
        }

        // Marshals onto the dispatcher, so the web callbacks can call it; the work itself runs on
        // the UI thread. It acts only when the device has a modem connection, though the store is
        // opened for DeviceConnection. After each call it releases the contents store and disposes
        // the service.
        public void SetMusicStoreState(int state)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                () =>
                {
                    IDeviceConnection con = null;
                    foreach (IDeviceConnection _con in this.DeviceConnection.Parent.DeviceConnectionList)
                    {
                        if (_con.ConnectionMode == ConnectionMode.USB_MODEM)
                        {
                            con = _con;
                            break;
                        }
                    }
                    if (con != null)
                    {
                        _deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
                        if (_deviceDataService != null)
                            _contentsStore = _deviceDataService.ContentsStore(DeviceConnection);
                        else OBRARENLogger.Log("[MUSICSTORE]SetMusicStoreState() : _deviceDataService is Null");
                        if (_contentsStore != null)
                            _contentsStore.SetMusicStoreState(state);
                        else OBRARENLogger.Log("[MUSICSTORE]SetMusicStoreState() : _contentsStore is Null");
                        if (_contentsStore != null) _contentsStore.DeInit();
                        if (_deviceDataService != null) ((IDisposable)_deviceDataService).Dispose();
                    }
                }));
        }


        #region Animation Tooltip 설치
        // Attaches a TipGuide with the disconnect message, placed above the disconnect button, to
        // that button. At ContextIdle it then pops up the tip stored on this control, if there is
        // one.
        private void Install_Tooltip()
        {
            TipGuide tipGuide = new TipGuide(this.ui_btnDisconnectDevice);

            tipGuide.Subject = "";
            tipGuide.Description = Res.DMI_TT_MSG_DISCONNECTBTN_1;
            tipGuide.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
            this.ui_btnDisconnectDevice.SetValue(TipGuideManager.TipGuideProperty, tipGuide);

            string showmsg;
            showmsg = (string)Microsoft.Win32.Registry.GetValue(ShowMsgWindowKey, "ShowConnModeWindowChecked", ("false"));

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                () =>
                {
                    TipGuide tg = (TipGuide)this.GetValue(TipGuideManager.TipGuideProperty);
                    if (tg != null)
                        tg.Popup();
                }));
        }

        string ShowMsgWindowKey = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\";

        // Builds the connected-mode sentence. Phones get their type plus a mode label chosen by
        // connection mode. Cameras, camcorders and media players get a one-argument sentence with
        // their type. Any other device type gets an empty string.
        private string MakeModeDisplayString()
        {
            string strConnectedDeviceType = "";
            string strConnectionMode = "";
            string strConnectModelString = "";

            if (DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE)
            {
                strConnectedDeviceType = Res.DMW_MOBILE;
                if (DeviceConnection.ConnectionMode == ConnectionMode.USB_MODEM)
                {
                    strConnectionMode = Res.DMW_MODEM;  //"modem support"
                }
                else if (DeviceConnection.ConnectionMode == ConnectionMode.USB_KIES_DESKTOP ||
                         DeviceConnection.ConnectionMode == ConnectionMode.USB_MODEM_SYMBIAN ||
                         DeviceConnection.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP
                       )
                {
                    strConnectionMode = Res.DMW_PC_MANAGER;   // "PC Manager support";
                }
                else if (DeviceConnection.ConnectionMode == ConnectionMode.UMS)
                {
                    strConnectionMode = Res.DMW_UMS; //"UMS support";
                }
                else if (DeviceConnection.ConnectionMode == ConnectionMode.UMS_CARD_READER)
                {
                    strConnectionMode = Res.DMW_MTP; // "MTP support";
                }
                else if (DeviceConnection.ConnectionMode == ConnectionMode.USB_NORMAL_DESKTOP)
                {
                    strConnectionMode = Res.DMW_BT; // "BT support";
                }
                strConnectModelString = string.Format(Res.DMW_MSG_CONNECT, strConnectedDeviceType, strConnectionMode);
            }
            else if (DeviceConnection.TypeOfDevice == ConnectedDeviceType.ImageViewer)
            {
                strConnectedDeviceType = Res.DMW_CAMERA;
                strConnectModelString = string.Format(Res.DMI_MODE_TEXT2, strConnectedDeviceType); // "카메라 연결 되었습니다.";
            }
            else if (DeviceConnection.TypeOfDevice == ConnectedDeviceType.ImageViewer_Video)
            {
                strConnectedDeviceType = Res.DMW_CAMCODER;
                strConnectModelString = string.Format(Res.DMI_MODE_TEXT2, strConnectedDeviceType); // "캠코더 연결 되었습니다.";
            }
            else if (DeviceConnection.TypeOfDevice == ConnectedDeviceType.Media)
            {
                strConnectedDeviceType = Res.DMW_MP3;
                strConnectModelString = string.Format(Res.DMI_MODE_TEXT2, strConnectedDeviceType); //"MP3 연결 되었습니다.";
            }

            return strConnectModelString;
        }


        private void ToolTip_MousePrePopup(object sender, EventArgs args)
        {
            TipGuide newTip = sender as TipGuide;
            if (newTip != null)
                foreach (TipGuide tipGuide in _TipGuideList)
                {
                }
        }
        #endregion
        #endregion
        #region Private Member
        // Each call creates a new ten-second timer whose tick hides the notice.
        private void FirmwareUpdateStartAutoHide()
        {
            firmwareUpdateAutoHideTimer = new DispatcherTimer();
            firmwareUpdateAutoHideTimer.Interval = TimeSpan.FromSeconds(10);
            firmwareUpdateAutoHideTimer.Tick += new EventHandler(FirmwareUpdateHideTimer_Tick);
            firmwareUpdateAutoHideTimer.Start();
        }

        // Hides the notice by clearing IsNewFirmwareUpdate, whose change callback fades it out,
        // then stops and drops the timer. Nothing happens when the notice is not showing.
        private void FirmwareUpdateStopAutoHide()
        {
            if (IsNewFirmwareUpdate)
            {
                IsNewFirmwareUpdate = false;
                if (firmwareUpdateAutoHideTimer != null)
                {
                    firmwareUpdateAutoHideTimer.Stop();
                }

                firmwareUpdateAutoHideTimer = null;
            }
        }

        private void FirmwareUpdateHideTimer_Tick(object sender, EventArgs e)
        {
            FirmwareUpdateStopAutoHide();
        }
        // 해당 디바이스가 연결된 다른 디바이스 icon을 리턴합니다.
        private List<DeviceIconCtrl> GetGroupDevice(int did)
        {
            List<DeviceIconCtrl> list = new List<DeviceIconCtrl>();
            // For UMS connections only, collects the other icons in the parent panel whose
            // ENTIREDRIVE registry value contains this connection's value; other modes return an
            // empty list. Example: a value of E: matches an icon whose value is E:F:. An empty
            // value of its own matches every other icon, since every string contains the empty
            // string.
            if (DeviceConnection.ConnectionMode == ConnectionMode.UMS)
            {
                string CHKReg = string.Format(@"\DeviceDB\{0}", did);
                string ThisExtDrive = CalleVex.Common.Util.RegistryManager.GetData(CHKReg, "ENTIREDRIVE");
                for (int i = 0; i < _Parent.Children.Count; i++)
                {
                    DeviceIconCtrl targetDeviceCtrl = _Parent.Children[i] as DeviceIconCtrl;
                    if (targetDeviceCtrl != null)
                    {
                        int CompareDid = targetDeviceCtrl.DeviceConnection.DeviceConnectionID;
                        CHKReg = string.Format(@"\DeviceDB\{0}", CompareDid);
                        string CompareExtDrive = CalleVex.Common.Util.RegistryManager.GetData(CHKReg, "ENTIREDRIVE");


                        if ((did != CompareDid) && CompareExtDrive.Contains(ThisExtDrive))
                        {
                            list.Add(targetDeviceCtrl);
                        }
                    }
                }
            }
            return list;
        }

        public void DropTargetControl(IDataObject dragData, Point point)
        {
        }
        
        // Keeps only the paths whose media type has neither the Album flag nor the Playlist flag.
        // The type is tested as a bit mask, so a value carrying either bit is dropped.
        private string[] GetFilesWithOutAlbum(string[] filepathes)
        {
            List<string> folders = new List<string>();
            Media.EMediaType type;

            foreach (string file in filepathes)
            {
                type = Media.FileFormat.Instance.RetrieveFileMediaType(file);
                if (((int)type & (int)Media.EMediaType.Album) <= 0 && ((int)type & (int)Media.EMediaType.Playlist) <= 0)
                    folders.Add(file);
            }

            return folders.ToArray();
        }

        // Routes dropped data to a transfer manager. Each connection with a privacy file lock
        // shows the security prompt, and any answer other than OK or Yes aborts. USB_WM6_DESKTOP
        // connections match the profile's default music folder to drive root names. When neither
        // the default connection nor the manager's connection is browsable, a ready sub-drive is
        // used; otherwise this icon's manager takes the drop. Every transfer starts later, at
        // SystemIdle, after the drop handler has returned.
        public void ProcessDrop(IDataObject data)
        {
            // Set before anything else, so the hover handlers stop raising enter and leave events
            // from this point.
            IsProgressed = true;
            // Add Privacylock move lock.
            foreach (IDeviceConnection targetConnection in DeviceConnection.Parent.DeviceConnectionList)
            {
                if (targetConnection.IsPrivacyFileLock() == true)
                {
                    switch (_Parent.PopSecurityWindow(DeviceConnection, SecureMode.ByWidget, null, DeviceConnection.DeviceDisplayName))
                    {
                        case MessageBoxResult.OK:
                        case MessageBoxResult.Yes:
                            break;
                        default:
                            return;
                    }                    
                }
            }

            if (DeviceConnection.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP &&
                DeviceConnection.isOriginalWindowMobile)
            {
                // A target path that contains the root's display name, or an empty path on a
                // browsable connection, stays with this icon's manager. Otherwise the sub-control
                // whose first root name appears in the path gets the drop. Failing that, the first
                // browsable sub-control gets it, and then this manager.
                DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                string targetPath = _TransferManager.GetDefaultFolderInProfile("music", profile);
                ObservableCollection<IFolder_> roots = FileService_.RootFolder(_deviceConnection);
                IFolder_ root = (IFolder_)roots[0];
                string _rootDisplayName = root.DisplayName;

                if (targetPath.Contains( _rootDisplayName ) || (targetPath == "" && DeviceConnection.CanBeBrowsed))
                {
                    // support music folder do nothing and transfer the drop files
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(
                    () =>
                    {
                        _TransferManager.OnDropBegin(data);
                    }));
                }
                else
                {
                    bool isExist = false;
                    DeviceIconSubCtrl tempCtrl = null;

                    foreach (DeviceIconSubCtrl subctrl in _iconSubCtrl)
                    {
                        if (tempCtrl == null && subctrl.DeviceConnection.CanBeBrowsed)
                        {
                            tempCtrl = subctrl;
                        }
                        roots = FileService_.RootFolder(subctrl.DeviceConnection);
                        root = (IFolder_)roots[0];
                        _rootDisplayName = root.DisplayName;

                        if (targetPath.Contains(_rootDisplayName))
                        {
                            isExist = true;
                            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(
                            () =>
                            {
                                subctrl.TransferManager.OnDropBegin(data);
                            }));
                            break;
                        }
                    }
                    if (isExist == false)
                    {
                        if (tempCtrl != null)
                        {
                            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(
                            () =>
                            {
                                tempCtrl.TransferManager.OnDropBegin(data);
                            }));
                        }
                        else
                        {
                            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(
                            () =>
                            {
                                _TransferManager.OnDropBegin(data);
                            }));
                        }                        
                    }
                }               
            }
            else if (DeviceConnection.CanBeBrowsed == false && _TransferManager.DeviceConnection.CanBeBrowsed == false)
            {                
                // tempCtrl is set for every ready browsable sub-drive before its free space is
                // tested. If none has free space, the drop goes to the last ready one checked; if
                // no sub-drive is ready, no transfer starts.
                bool isExist = false;
                DeviceIconSubCtrl tempCtrl = null;

                foreach (DeviceIconSubCtrl subctrl in _iconSubCtrl)
                {
                    if (subctrl.DeviceConnection.CanBeBrowsed)                    
                    {
                        // A UMS drive must be ready before its free space is queried; connections
                        // in other modes are queried directly.
                        if (subctrl.DeviceConnection.ConnectionMode != ConnectionMode.UMS ||
                            DeviceDownloadHelper.IsDriveReady(subctrl.DeviceConnection))
                        {

                            UInt64 freeSpace = FileService_.GetDriveFreeSpace(subctrl.DeviceConnection, (UInt32)subctrl.DeviceConnection.HarewareIndex);

                            tempCtrl = subctrl;

                            if (freeSpace > 0)
                            {
                                isExist = true;
                                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(
                                () =>
								{
									subctrl.TransferManager.OnDropBegin(data);
								}));
								break;
							}
						}
					}
				}

				if (!isExist && tempCtrl != null)
				{
					Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(
					()
					 =>
					{
						tempCtrl.TransferManager.OnDropBegin(data);
					}));
				}
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(
                ()
                 =>
                 {
                     _TransferManager.OnDropBegin(data); 
                 }));
            }
        }

        // Drops are ignored while an unsupported notice is showing. Foreign-classic devices only
        // clear the highlight and leave the drop unhandled.
        private void OnIconDrop(object sender, DragEventArgs args)
        {
            if (UnsupportedMessageType == UnsupportedConnectionType.NONE)
            {
                if (!DeviceConnection.Parent.IsForeignClassic)

                {
                    args.Handled = true;
                    IsDragFocused = false;

                    ProcessDrop(args.Data);
                }
                else
                {
                    IsDragFocused = false;
                }
            }
        }

        // Marks the icon and its transfer manager as disconnected and cancels every queued item in
        // the transfer window.
        public void DisconnectDevice()
        {            
            IsDisconnectedDevice = true;
            _TransferManager.IsDisconnectedDevice = true;
            _TransferManager._DataTransferWindow.CancelAllItems(false);
        }

        private bool IsExistExternalMemory()
        {
            string CHKReg = string.Format(@"\DeviceDB\{0}", DeviceConnection.DeviceConnectionID);
            string connectionType = CalleVex.Common.Util.RegistryManager.GetData(CHKReg, "CONNECTIONTYPE");
            if (connectionType == "UMS_MMDA")
            {
                return false;
            }
            string ExternalDrive = CalleVex.Common.Util.RegistryManager.GetData(CHKReg, "ExternalDrive");
            if (ExternalDrive.Length > 0)
            {
                return true;
            }
            string IsInternalMemory = CalleVex.Common.Util.RegistryManager.GetData(CHKReg, "IsInternalMemory");

            if (IsInternalMemory == "false")
            { 
              return true;
            }
            return false;
        }

        // Maps the signed-in user data on the main window to an activation state. An empty device
        // UID gives Not_Support_subscription, no user data gives Before_login, and an empty expiry
        // date gives Not_Support_subscription. A UID found in the user's device list gives
        // Activate_device and sets the secure time. A UID missing from a one-entry list gives
        // Not_Register_device, and from a list of two or more, Full_Register_device.
        public ActivateState LoginCheck()
        {
            if (_TransferManager._deviceUID == String.Empty)
            {
                return ActivateState.Not_Support_subscription;
            }
            RENLENIXUserData _RENLENIXUserData = (RENLENIXUserData)Application.Current.MainWindow.GetValue(DependencyProperties.KTFDRMUserDataProperty);
            if (_RENLENIXUserData == null)
            {
                return ActivateState.Before_login;
            }
            else
            {
                if (_RENLENIXUserData._periodExpireDate == null || _RENLENIXUserData._periodExpireDate == "")
                {
                    return ActivateState.Not_Support_subscription;
                }

                for (int i = 0; i < _RENLENIXUserData._deviceList.Length; i++)
                {
                    if (_RENLENIXUserData._deviceList[i] == _TransferManager._deviceUID)
                    {
                        _TransferManager.SetSecureTime();
                        return ActivateState.Activate_device;
                    }
                }
                if (_RENLENIXUserData._deviceList.Length < 2)
                {
                    return ActivateState.Not_Register_device;
                }
                else
                {
                    return ActivateState.Full_Register_device;
                }
            }
        }

        public void PreTransferFileForPodCast(PodCastTransferItem[] items)
        {
            _TransferManager.PreTransferFileForPodCast(items);
        }

        // Pass-throughs to the transfer manager. The shorter overloads fill in a null playlist
        // name, a null target path and MyImage.NoImage.
        public void PreTransferFilebyIFile(object sender, string[] filePathes, bool isSameDevice, int SenderDeviceID)
        {
            PreTransferFilebyIFile(sender, filePathes, isSameDevice, SenderDeviceID, null, null);
        }

        public void PreTransferFilebyIFile(object sender, string[] filePathes, bool isSameDevice, int SenderDeviceID, string playListName, string targetPath)
        {
            PreTransferFilebyIFile(sender, filePathes, isSameDevice, SenderDeviceID, playListName, targetPath, MyImage.NoImage);
        }

        public void PreTransferFilebyIFile(object sender, string[] filePathes, bool isSameDevice, int SenderDeviceID, string playListName, string targetPath, MyImage setType)
        {
            _TransferManager.PreTransferFilebyIFile(sender, filePathes, isSameDevice, SenderDeviceID, playListName, targetPath, setType);
        }

        public void PreTransferFilebyIFile(object sender, string[] filePathes, bool isSameDevice, int SenderDeviceID, string playListName, string targetPath, MyImage setType, IFolder_ targetFolder, bool isForceOverwrite)
        {
            _TransferManager.PreTransferFilebyIFile(sender, filePathes, isSameDevice, SenderDeviceID, playListName, targetPath, setType, targetFolder, isForceOverwrite);
        }

        public void ErrorPopup(int nTotalCnt, int nErrorCnt, bool isTransferError)
        {
            _TransferManager.ErrorPopup(nTotalCnt, nErrorCnt, isTransferError);
        }

        // When sub-controls exist and the first source file comes from a connection other than
        // DeviceID, the upload goes to the sub-control whose connection ID equals DeviceID, and
        // nothing is sent if none matches. Otherwise this icon's manager uploads. In that first
        // case the first element is cast to DeviceFile_, so the array must not be empty.
        public void UploadFiles(IFileSystemObject_[] sourceFiles, int SenderDeviceID, int DeviceID)
        {
			if (_iconSubCtrl.Count > 0 && ((DeviceFile_)sourceFiles[0]).Connection.DeviceConnectionID != DeviceID)
            {
                foreach (DeviceIconSubCtrl target in _iconSubCtrl)
                {
                    if (target.DeviceConnection.DeviceConnectionID == DeviceID)
                    {                        
                        target.TransferManager.UploadFiles(sourceFiles, SenderDeviceID);
                        break;
                    }
                }
            }
            else
            {
                _TransferManager.UploadFiles(sourceFiles, SenderDeviceID);
            }
        }

        // Showing the wait indicator hides the extra-info line and sets the top margin of an
        // unlabelled model name to 0. Hiding it restores the line and the 10-unit margin.
        public void SetVisibleWaitProgress(bool isVisible)
        {
            if (isVisible)
            {
                if (ui_tbkExtraInfo != null)
                {
                    ui_tbkExtraInfo.Visibility = System.Windows.Visibility.Collapsed;

                    if (ui_tbkExtraInfo.Text == "")
                    {
                        ui_tbkModelName.Margin = new Thickness(0, 0, 3, 0);
                    }
                }
                ui_bdrWaitProgressInfo.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ui_bdrWaitProgressInfo.Visibility = System.Windows.Visibility.Collapsed;
                if (ui_tbkExtraInfo != null)
                {
                    ui_tbkExtraInfo.Visibility = System.Windows.Visibility.Visible;
                    if (ui_tbkExtraInfo.Text == "")
                    {
                        ui_tbkModelName.Margin = new Thickness(0, 10, 3, 0);
                    }
                }
            }
        }
        
        // The same layout switch, applied to the transfer progress area. Hiding the area also runs
        // the hover-out animation, so the menu closes even if the pointer was still over the icon
        // when progress ended.
        public void SetVisibleProgress(bool isVisible)
        {
            if (isVisible)
            {
                if (ui_tbkExtraInfo != null)
                {
                    ui_tbkExtraInfo.Visibility = System.Windows.Visibility.Collapsed;

                    if( ui_tbkExtraInfo.Text == "")
                    {
                        ui_tbkModelName.Margin = new Thickness(0, 0, 3, 0);    
                    }
                }
                ui_bdrProgressInfo.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ui_bdrProgressInfo.Visibility = System.Windows.Visibility.Collapsed;
                // 마지막에 마우스가 icon에 가있을때 사라지지 않는 현상이 발생
                // 일단 SetVisibleProgress가 호출이 되면, MouseLeave를 호출해주고 나머지 이벤트를 처리로 강제 수정.
                DeviceIconCtrl_MouseLeave(null, null);
                if (ui_tbkExtraInfo != null)
                {
                    ui_tbkExtraInfo.Visibility = System.Windows.Visibility.Visible;

                    if (ui_tbkExtraInfo.Text == "")
                    {
                        ui_tbkModelName.Margin = new Thickness(0, 10, 3, 0);
                    }
                }
            }
        }
        #endregion
        
        

        // Checks the profile of the default connection for a usable default folder, switching to
        // the first browsable connection when the default cannot be browsed. Returns false when
        // the folder list is missing or empty, or when its first entry is named DynamicRequest.
        public bool IsExistDefaultFolder()
        {
            IDeviceConnection connection = this.DeviceConnection;
            if ( connection.CanBeBrowsed == false )
            {
                foreach (IDeviceConnection connectionChecker in connection.Parent.DeviceConnectionList)
                {
                    if (connectionChecker.CanBeBrowsed)
                    {
                        connection = connectionChecker;
                        break;
                    }
                }
            }

            DeviceProfileInfo profile = connection.GetDeviceProfileInfo() as DeviceProfileInfo;
            if (profile._DefaultFolder == null || profile._DefaultFolder.Count == 0)
            {
                System.Diagnostics.Trace.WriteLine("[FENLEVEL] DefaultFolder Count = 0");
                return false;
            }
            else if (profile._DefaultFolder[0].FolderName == "DynamicRequest")
            {
                System.Diagnostics.Trace.WriteLine("[FENLEVEL] DefaultFolder = DynamicRequest");
                return false;
            }

            return true;
        }

        // The contents menu is offered only for card-reader connections whose profile is in media
        // sync mode.
        public bool GetSupportContents()
        {
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            if (profile.IsMediaSyncMode && DeviceConnection.ConnectionMode == ConnectionMode.UMS_CARD_READER)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // These checks scan the profile's supported app names with a substring test on the
        // upper-cased name, so the match ignores case and also hits a longer name such as
        // XPHONEBOOKX.
        public bool GetSupportPhonebook()
        {
            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            foreach (SupportAppInfo appInfo in profile._supportApp)
            {
                if (appInfo.AppName.ToUpper().Contains("PHONEBOOK"))
                {
                    return true;
                }
            }
            return false;
        }
		
		public bool GetSupportBackUpOnly()
		{
			DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            foreach (SupportAppInfo appInfo in profile._supportApp)
			{
				if (appInfo.AppName.ToUpper().Contains("BACKUPONLY"))
				{
					return true;
				}
			}
			return false;
		}
		
        // USB_MODEM_SYMBIAN and USB_WM6_DESKTOP connections always qualify, without consulting the
        // profile.
        public bool GetSupportBackupRestore()
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.USB_MODEM_SYMBIAN ||
                DeviceConnection.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP )
            {
                return true;
            }

            DeviceProfileInfo profile = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            foreach (SupportAppInfo appInfo in profile._supportApp)
            {
                if (appInfo.AppName.ToUpper().Contains("BACKUPRESTORE"))
                {
                    return true;
                }
            }
            return false;
        }

        // Resets the display to 1 of 0 at the start of a batch; AddTransferCount then advances the
        // current number by one per item.
        public void SetTransferCount()
        {
            _currentCount = 1;
            ui_tbkCurrentCount.Text = "1";
            ui_tbkTotalCount.Text = "0";
        }

        public void AddTransferCount()
        {
            _currentCount++;
            ui_tbkCurrentCount.Text = _currentCount.ToString();
        }

        public void ClosePhoneBookSave(object sender, SubFrameCloseEventArgs args)
        {
            _isPopupPhoneBookSave = false;
        }

		// Clears the popup flag and tells the phonebook widget that its sync popup has closed.
		public void OnCloseOutlookSync(object sender, SubFrameCloseEventArgs args)
		{
			_isPopupOutlookSync = false;
			PhonebookEzStartOutlookEventArgs pop = new PhonebookEzStartOutlookEventArgs();
			pop.Destination = WidgetEventDestination.Widget_PhoneBook;
			pop.EventName = WidgetEventName.ClosePBEzStartOutlookPopup;
			pop.DeviceConnection = DeviceConnection;

			WidgetEventAgent.CallEvent(this, pop);
		}
		
		// Clears the same popup flag and tells the calendar widget that its sync popup has closed.
		public void OnCloseScheduleOutlookSync(object sender, SubFrameCloseEventArgs args)
		{
			_isPopupOutlookSync = false;
			ScheduleEzStartOutlookEventArgs pop = new ScheduleEzStartOutlookEventArgs();
			pop.Destination = WidgetEventDestination.Widget_Calendar;
			pop.EventName = WidgetEventName.CloseScheEzStartOutlookPopup;
			pop.DeviceConnection = DeviceConnection;

			WidgetEventAgent.CallEvent(this, pop);		
		}
		
        public void OnCloseContentsBackup(object sender, SubFrameCloseEventArgs args)
        {
            _isPopupContentsBackup = false;
            ContentsBackupFrame = null;
        }

        public void OnCloseBackupRestore(object sender, SubFrameCloseEventArgs args)
        {
            _isPopupBackupRestore = false;
        }
        // The guide is shown only once. Showing it sets the flag, picks the Korea type when the
        // device's IsKookpanModem flag is set and CompositeDrive otherwise, shows the panel, and
        // reduces the content menu to its top button. Hiding it only clears the flag;
        // UnsupportedMessageType stays as it was, so hover, drag and drop remain disabled.
        public void ShowKiesGuideMessage(bool bShow)
        {
            if (bShow)
            {
                if (this._kiesmodeguideshown == false)
                {
                    this._kiesmodeguideshown = true;
                    if(this._device.IsKookpanModem == true)
                    {
                        UnsupportedMessageType = UnsupportedConnectionType.Korea;
                    }
                    else
                    {
                        UnsupportedMessageType = UnsupportedConnectionType.CompositeDrive;
                    }
                    ShowUnsupportedConnection(UnsupportedMessageType);
                    this.ui_mnuContent.ui_stpSecondMenu.Visibility = System.Windows.Visibility.Collapsed;
                    this.ui_mnuContent.ui_btnTopMenu.Style = ui_mnuContent.Resources["ui_stlNullButtonBottom"] as System.Windows.Style;
                    this.ui_mnuContent.ui_btnBottomMenu.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                if (this._kiesmodeguideshown == true)
                {
                    this._kiesmodeguideshown = false;
                }
            }
        }

        private UnsupportedConnectionType _UnsupportedMessageType = UnsupportedConnectionType.NONE;

        public UnsupportedConnectionType UnsupportedMessageType
        {
            get { return _UnsupportedMessageType; }
            set { _UnsupportedMessageType = value; }
        }

        // Shows the notice panel 221 units to the left, with the abroad image and the reconnect
        // message.
        private void ShowUnsupportedConnection(UnsupportedConnectionType type)
        {
            ui_grdUnsupportedConnectionPanel.Visibility = Visibility.Visible;

            ui_grdUnsupportedConnectionPanel.Margin = new Thickness(-221, 6, 0, 0);
            if (this.ui_bdrUnsupportedConnectionModeImage != null) this.ui_bdrUnsupportedConnectionModeImage.Visibility = Visibility.Visible;
            if (this.ui_imgAbroad != null) this.ui_imgAbroad.Visibility = Visibility.Visible;
            if (this.ui_imgDomestic != null) this.ui_imgDomestic.Visibility = Visibility.Collapsed;


            if (this.ui_tbkMessage1 != null) ui_tbkMessage1.Text = Res.ESY_RecconectQuavilorKiesMode;

            
        }

        // The message stays visible for five seconds before the fade starts.
        private void ShowEasyStartMessageToopTip(String message, Boolean isAniUsed)
        {
            ShowEasyStartMessageToopTip(message, 5.0d, isAniUsed);
        }

        // Shows the message panel after clearing any running opacity animation, so an earlier fade
        // cannot hide the new message. With animation on, the panel fades from 1 to 0 over 0.3 s
        // after iTime seconds and holds at 0. ani_Completed then collapses the panel and removes
        // the animation.
        private void ShowEasyStartMessageToopTip(String message, double iTime, Boolean isAniUsed)
        {
            ui_grdTooltipPanel.Visibility = Visibility.Visible;
            if (this.ui_tblkTooltipMessage != null)
            {
                ui_tblkTooltipMessage.Text = message;
            }
            if (ui_grdTooltipPanel.HasAnimatedProperties)
            {
                ui_grdTooltipPanel.BeginAnimation(UIElement.OpacityProperty, null);
            }
            if (isAniUsed)
            {
                DoubleAnimation doubleAnimation = new DoubleAnimation(1d, 0d, new System.Windows.Duration(TimeSpan.FromSeconds(0.3d)));
                doubleAnimation.BeginTime = new Nullable<TimeSpan>(System.TimeSpan.FromSeconds(iTime));
                doubleAnimation.AutoReverse = false;
                doubleAnimation.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
                doubleAnimation.Completed += new EventHandler(ani_Completed);
                ui_grdTooltipPanel.BeginAnimation(UIElement.OpacityProperty, doubleAnimation);
            }
        }

        // Hover-out also calls this directly, to hide the foreign-classic message at once.
        private void ani_Completed(object sender, EventArgs e)
        {
            ui_grdTooltipPanel.Visibility = Visibility.Collapsed;
            ui_grdTooltipPanel.BeginAnimation(UIElement.OpacityProperty, null);
        }

        // Opens the device browser from the item area. If a privacy lock was requested, the
        // connection's current lock state is read again. While it is still locked, the security
        // prompt must return OK or Yes. The flag is then cleared so later clicks skip the prompt.
        private void ui_bdrItemOverArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_kiesmodeguideshown == true)
            {
                return;
            }

            if (IsFilePrivacylock == true)
            {
                if (DeviceConnection.IsPrivacyFileLock())
                {
                    IsFilePrivacylock = true;
                }
                else
                {
                    IsFilePrivacylock = false;

                }
                if (IsFilePrivacylock)
                {
                    switch (_Parent.PopSecurityWindow(DeviceConnection, SecureMode.ByWidget, null, DeviceConnection.DeviceDisplayName))
                    {
                        case MessageBoxResult.OK:
                        case MessageBoxResult.Yes:
                            break;
                        default:
                            return;
                    }
                    IsFilePrivacylock = false;
                }
                
            }

            RoutedEventArgs args = new RoutedEventArgs(DeviceBrowserOpenEvent);
            RaiseEvent(args);
        }

        private void DeviceIconCtrl_Click(object sender, RoutedEventArgs e)
        {
            
        }


        #region Memory

        private bool FindAndCloseExternalDevice()
        {
            List<DeviceIconCtrl> lists = GetGroupDevice(DeviceConnection.DeviceConnectionID);

            if (lists.Count > 0)
            {
                foreach (DeviceIconCtrl each in lists)
                {
                    bool result = each.RequestClosing();
                    if ( result == false) return false;
                }
            }
            return true;
        }
        // Cancels transfers in one of three ways. If the manager's connection cannot be browsed
        // and is not USB_KIES_DESKTOP, every browsable non-external sub-drive is cancelled. On
        // USB_WM6_DESKTOP, the default connection is cancelled if it is transferring, otherwise
        // the first sub-drive that is. In all other cases this icon's manager is cancelled.
        private void btnTransferAllCancel_Click(object sender, RoutedEventArgs e)
        {
            if (_TransferManager.DeviceConnection.CanBeBrowsed == false && 
                _TransferManager.DeviceConnection.ConnectionMode != ConnectionMode.USB_KIES_DESKTOP)
            {
                foreach (DeviceIconSubCtrl _subCtrl in _iconSubCtrl)
                {
                    if (_subCtrl.DeviceConnection.CanBeBrowsed &&
                        _subCtrl.DeviceConnection.VolumeInfo != VolumeInfo.External)
                    {
                        _subCtrl.TransferManager.CancelAll();
                    }
                }
            }
            else if (DeviceConnection.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP)
            {
                if (DeviceConnection.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER) > 0)
                {
                    _TransferManager.CancelAll();
                    return;
                }
                else
                {
                    foreach (DeviceIconSubCtrl subCtrl in _iconSubCtrl)
                    {
                        if (subCtrl.DeviceConnection.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER) > 0)
                        {
                            subCtrl.TransferManager.CancelAll();
                            break; 
                        }
                    }
                }
            }
            else
            {
                _TransferManager.CancelAll();
            }
        }

        // Removes the device from the download helper, closes the connection in the device manager
        // and notifies the parent. It reads the model name and number from the device DB before
        // removing the icon, then shows a titled disconnect message with the model name.
        private void Disconnect()
        {
            // register remove
            DeviceDownloadHelper.RemoveDevice(DeviceConnection.Parent);
            DeviceConnection.Parent.Parent.TryToCloseReal(DeviceConnection.DeviceConnectionID);
            _Parent.Device_Close(this);
            string deviceName = DeviceConnection.GetDeviceDBProperty("Model Name");
            string phoneNum = DeviceConnection.GetDeviceDBProperty("PhoneNumber");
            
            _Parent.RemoveDeviceCtrl(DeviceConnection, true);
            
            string msg = string.Format(Res.DMI_MSG_UNKNOWN_DISCONNECT, deviceName);
            
            _Parent.PopMsgCtrl(DeviceMsgViewMode.TitleWindow, deviceName, msg, true);
        }

        // Polled every 500 ms after a disconnect request; it stops its own timer and disconnects
        // once the device is no longer working.
        private void PimsChecker(object sender, EventArgs e)
        {
            if (DeviceConnection.Parent.IsWorking == false)
            {
                DispatcherTimer _Timer = sender as DispatcherTimer;
                _Timer.Stop();
                Disconnect();
            }
        }


        // The disconnect button flow. A confirmation is shown once per display name; after Yes,
        // TryToClose must return no IDs for the disconnect to continue. If any connection has a
        // data transfer running, a second confirmation follows, and then every transfer window is
        // cancelled and the transfer operations ended. Finally the device disconnects at once, or
        // after it stops working, as checked by PimsChecker.
        private void btnDisconnectDevice_Click(object sender, RoutedEventArgs e)
        {
            string message = String.Format("{0}\r\n{1}", _deviceConnection.DeviceDisplayName, Res.ESY_DisconnectMessage);
            var findedItem = false;
            foreach (var popedItem in PopupList)  
                if (popedItem == _deviceConnection.DeviceDisplayName) findedItem = true;

            if (!findedItem) PopupList.Add(_deviceConnection.DeviceDisplayName);
            else return;

            MessageBoxResult result = WidgetEventAgent.StepMessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, message, Res.DMI_DISCONNECT_TEXT, MessageBoxOption.YESNO);

            // The name is removed on both paths, so the dialog can be opened again.
            if (result != MessageBoxResult.Yes)
            {
                // 취소 시 처리
                // if user has cancelled, remove the item in the list.
                PopupList.Remove(_deviceConnection.DeviceDisplayName);
                return;
            }
            PopupList.Remove(_deviceConnection.DeviceDisplayName);
            // Records that the disconnect started here before the device manager is asked to
            // close.
            DeviceConnection.Parent.DisconnectVia = DisconnectionOrigin.Kies;

            int did = DeviceConnection.DeviceConnectionID;
            List<string> uniqueIds = DeviceConnection.Parent.Parent.TryToClose(did);

            // If the list is not empty, the flow ends without disconnecting.
            if (uniqueIds.Count == 0)
            {
                // PIMS가 돌고 있다면 동기화가 종료될때까지 갑니다.                
                bool hasOperation = false;
                uint operationCount = 0;
                
                foreach (IDeviceConnection deviceCon in DeviceConnection.Parent.DeviceConnectionList)
                {
                    hasOperation |= (deviceCon.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER) > 0);
                    operationCount += deviceCon.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER);
                }

                if (hasOperation)
                {
                    message = String.Format("{0}\r\n{1}\r\n{2}", _deviceConnection.DeviceDisplayName,Res.DTR_Transfer_Failed, Res.DTR_Transfer_IsCancel);
                    MessageBoxResult replyMsg = WidgetEventAgent.MessageBoxPopup(
                        this, TypedMessagePanel.MessageType.WARNING,
                        message,
                        Res.DMI_DISCONNECT_TEXT,
                        MessageBoxOption.YESNO);
                    if (replyMsg != MessageBoxResult.Yes)
                        return;

                    foreach (DeviceIconSubCtrl deviceCtrl in _iconSubCtrl)
                    {
                        if (deviceCtrl.DeviceConnection.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER) > 0)
                        {
                            deviceCtrl.TransferManager._DataTransferWindow.CancelAllItems(false);
                        }
                    }

                    if (_deviceConnection.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER) > 0)
                    {
                        _TransferManager._DataTransferWindow.CancelAllItems(false);
                    }

                    operationCount = 0;
                    foreach (IDeviceConnection deviceCon in DeviceConnection.Parent.DeviceConnectionList)
                    {
                        operationCount += deviceCon.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER);
                        // Operations are ended on every connection of the device, not only on
                        // those that were transferring.
                        deviceCon.EndOperation(DeviceConnectionOperation.DATA_TRANSFER);
                    }

                    isDisconnectDevice = true;
                }
                if(DeviceConnection.Parent.IsWorking == true)
                {
                    // The device is still working, so the disconnect waits for PimsChecker.
                    DispatcherTimer _Timer = new DispatcherTimer();
                    _Timer.Interval = TimeSpan.FromMilliseconds(500d);
                    _Timer.Tick += new EventHandler(PimsChecker);
                    _Timer.Start();
                    // wait until transfer or pims
                }
                else
                {
                    Disconnect();
                }                
            }
        }

        private void ui_btnDeviceUpdate_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceInfoOpenEvent);
            RaiseEvent(args);
        }

        private void ui_btnDeviceProcessingIcon_Click(object sender, RoutedEventArgs e)
        {
        }

        // Either text block may be missing from the template; a missing one is skipped.
        internal void SetNewFirmwareInfo(string newFirmwareTitle, string newFirmwareStatus)
        {
            if(ui_tbkFirmwareTitle != null)
            {
                ui_tbkFirmwareTitle.Text = newFirmwareTitle;
            }

            if(ui_tbkFirmwareStatus != null)
            {
                ui_tbkFirmwareStatus.Text = newFirmwareStatus;
            }
        }

        private void ShowDataTransferWindow()
		{
        }

        private void VisibleDeviceProperty()
  		{
		}

        public delegate void VisibleDevicePropertyDelegate();

        public void RunDeviceTranfer()
        {
        }

        // IDC가 몇번째 인지 확인.
        private int Sequence(DeviceIconCtrl deviceCtrl)
        {
            // Returns the 1-based position of the given icon in the parent's _deviceControlList,
            // or the list's count if the icon is not in it. Needs the logical parent to be a
            // DeviceListStackPanel.
            DeviceListStackPanel deviceParent = this.Parent as DeviceListStackPanel;

            int seq = 0;
            foreach (DeviceIconCtrl each in deviceParent._deviceControlList)
            {
                seq++;
                if (each == deviceCtrl) break;
            }
            return seq;
        }

        // Cancels all queued transfers, closes the connection in the device manager and notifies
        // the parent; it returns true in every case.
        public bool RequestClosing()
        {            
            _TransferManager._DataTransferWindow.CancelAllItems(false);
            DeviceConnection.Parent.Parent.TryToCloseReal(DeviceConnection.DeviceConnectionID);
            _Parent.Device_Close(this);
            return true;
        }
        #region easystart

        private void MessageBoxPopupSayOk(TypedMessagePanel.MessageType msgType, string msg)
        {
            WidgetEventAgent.MessageBoxPopup(this, msgType, msg, "", MessageBoxOption.OK);
        }

        private MessageBoxResult MessageBoxPopupSayYes(TypedMessagePanel.MessageType msgType, string msg)
        {
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, msgType, msg, "", MessageBoxOption.YESNO);
            return result;
        }
        #endregion

        // Shortens a display name to the model name plus the first character inside parentheses.
        // Example: model ABC with name ABC(x123) gives ABC(x), and ABC Pro gives ABC. A name equal
        // to the model is returned unchanged. Replace removes every occurrence of the model text,
        // not only a prefix.
        private string GetDisplayName(string model_name, string name)
        {
            string _result = "";

            string _model_name = model_name;
            string _name = name;

            _name = _name.Replace(_model_name, "");

            if (_name == "")
            {
                _result = name;
                return _result;
            }

            string firstChar = _name.Substring(0, 1);
            string secondChar = "";
            if (firstChar == "(")
            {
                secondChar = _name.Substring(1, 1);
                _result = _model_name + "(" + secondChar + ")";
            }
            else
            {
                _result = _model_name;
            }

            return _result;
        }

        private string GetModelName()
        {
            string _result = "";

            DeviceListStackPanel lists = this.Parent as DeviceListStackPanel;

            if (_deviceConnection.ConnectionMode == ConnectionMode.UMS && _deviceConnection.TypeOfDevice == ConnectedDeviceType.Storage)
            {
                _result = "";
            }
            else
            {
                DisplayName = _deviceConnection.DeviceDisplayName;
                string m_name = GetDisplayName(_deviceConnection.Parent.ModelName, DisplayName);

                _result = m_name;
            }

            return _result;
        }

        // A number is returned only in connectivity service mode or on USB_WM6_DESKTOP
        // connections; all others get an empty string.
        private string GetPhoneNumber()
        {
            if (DeviceConnection.ServiceMode != ServiceMode.Connectivity &&
                DeviceConnection.ConnectionMode != ConnectionMode.USB_WM6_DESKTOP)
            {
                return "";
            }
            string phoneNumber = DeviceConnection.Parent.PhoneNumber;
            return phoneNumber;
        }
        // The second number requires connectivity service mode and two-phone service.
        private string GetPhoneNumber2()
        {
            if (DeviceConnection.ServiceMode != ServiceMode.Connectivity)
            {
                return "";
            }
            if (DeviceConnection.TwoPhoneService == false)
            {
                return "";
            }
            string phoneNumber = DeviceConnection.Parent.PhoneNumber2;
            return phoneNumber;
        }

        // Sets the given connection's display name from its drive and volume, then refreshes the
        // name line from the default connection. Media, camera and camcorder devices keep their
        // name unless on an external volume, and a card reader on a non-composite device adds its
        // drive. Other external and internal volumes become memory labels with the drive. Extended
        // volumes keep their name, and any other volume gets an empty string.
        private void SetDisplayName(IDeviceConnection connection)
        {
            string _result = "";
            string _drive = "";
            if (connection.ConnectionMode != ConnectionMode.USB_MODEM)
            {
                _drive = FileService_.GetDriveName(connection, 0);
                // When the file service returns an empty drive name, the connection's drive text
                // is stripped of surrounding parentheses and backslashes, so (E:\) becomes E:.
                // Modem connections use no drive at all.
                if (_drive != null && _drive == "")
                {
                    char[] _char = { '(', ')', '\\' };

                    _drive = connection.Drive.TrimStart(_char).TrimEnd(_char);
                }
            }

            if (connection.TypeOfDevice == ConnectedDeviceType.Media ||
                connection.TypeOfDevice == ConnectedDeviceType.ImageViewer ||
                connection.TypeOfDevice == ConnectedDeviceType.ImageViewer_Video)
            {
                _result = connection.DeviceDisplayName;
                if (connection.VolumeInfo == VolumeInfo.External)
                    _result = Res.DLS_EXTERNAL_MEMORY + "(" + _drive + ")";
            }
            else if (connection.ConnectionMode == ConnectionMode.UMS_CARD_READER && !connection.Parent.IsCompositeDevice)
            {
                _result = connection.DeviceDisplayName + "(" + _drive + ")";
            }
            else 
            if (connection.VolumeInfo == VolumeInfo.External)
            {
                _result = Res.DLS_EXTERNAL_MEMORY + "(" + _drive + ")";
            }
            else
                if (connection.VolumeInfo == VolumeInfo.Internal)
                {
                    _result = Res.DLS_INTERNAL_MEMORY + "(" + _drive + ")";
                }
                else
                    if (connection.VolumeInfo == VolumeInfo.Extend)
                    {
                        _result = connection.DeviceDisplayName;
                    }
            

            connection.DeviceDisplayName = _result;

            // The label is split at its first parenthesis, so Model(D:) shows Model as the name
            // and (D:) as the model number. If there is no name at all, the ancestor border named
            // ui_bdIconName is collapsed.
            if (ui_tbkModelName != null && DeviceConnection != null)
            {
                string fullName = DeviceConnection.DeviceDisplayName;

                // get model number
                if ( fullName == null ) fullName = "";
                int idxParentResisPhoneName = fullName.IndexOf('(');
                if (fullName != "" && idxParentResisPhoneName != -1)
                {
                    ui_tbkModelName.Text = fullName.Substring(0, idxParentResisPhoneName);
                    ui_tbkModelNumber.Visibility = System.Windows.Visibility.Visible;
                    ui_tbkModelNumber.Text = fullName.Substring(idxParentResisPhoneName);
                }
                else
                {
                    ui_tbkModelName.Text = fullName;
                }

                if (string.IsNullOrEmpty(ui_tbkModelName.Text.ToString()))
                {
                    Border backGroundBorder = VisualTreeSearch.FindParentControlByName(ui_tbkModelName, "ui_bdIconName") as Border;
                    if (null != backGroundBorder)
                        backGroundBorder.Visibility = Visibility.Collapsed;
                }
            }
        }

        private string GetExtraInfo()
        {
            string _result = "";

            if (_deviceConnection.ConnectionMode == ConnectionMode.UMS && _deviceConnection.TypeOfDevice != ConnectedDeviceType.Media)
            {
                String ChkReg = string.Format(@"\DeviceDB\{0}", _deviceConnection.DeviceConnectionID);

                string _connectionType = CalleVex.Common.Util.RegistryManager.GetData(ChkReg, "CONNECTIONTYPE");
                if (_connectionType.IndexOf("UMS") < 0)
                {
                    _result = "";
                }

                _connectionType = CalleVex.Common.Util.RegistryManager.GetData(ChkReg, "ENTIREDRIVE");

                if (_connectionType.Length < 2)
                {
                    _result = "";
                }

                _connectionType = CalleVex.Common.Util.RegistryManager.GetData(ChkReg, "IsInternalMemory");
                if (_connectionType == "true")
                {
                    _result = Res.DLS_INTERNAL_MEMORY;
                }
                else if (_connectionType == "false")
                {
                    _result = Res.DLS_EXTERNAL_MEMORY;
                }
                else
                {
                    _result = Res.DLS_EXTERNAL_MEMORY;
                }

                _connectionType = CalleVex.Common.Util.RegistryManager.GetData(ChkReg, "ExternalDrive");
                if (_connectionType.Length > 0)
                {
                    _result = Res.DLS_EXTERNAL_MEMORY;
                }

                if (_result.Length > 0)
                {
                    ui_tbkExtraInfo.Text = _result;
                    ui_bdrExtraInfo.Visibility = Visibility.Visible;
                }
            }
            else if (_deviceConnection.ConnectionMode == ConnectionMode.UMS_CARD_READER )
            {
                string deviceName = _deviceConnection.Parent.DisplayName;
                string displayName = _deviceConnection.Parent.Name;

                if (displayName.Contains("-"))
                {
                    string[] strs = displayName.Split('-');

                    if (strs.Length == 3)
                    {
                        displayName = strs[2].Trim();

                        if (displayName.Length > 0)
                        {
                            ui_tbkExtraInfo.Text = displayName;
                            ui_bdrExtraInfo.Visibility = Visibility.Visible;
                        }
                        _result = displayName;
                    }
                    else
                    {
                        _result = "";
                    }
                }
            }
            else
            {
                string deviceName = _deviceConnection.Parent.DisplayName;
                string displayName = _deviceConnection.Parent.Name;

                displayName = displayName.Replace(deviceName,"");
                displayName = displayName.Replace("(", "");
                displayName = displayName.Replace(")", "");
                displayName = displayName.Trim();

                // MTP DRM으로 자동 활성화를 막기 위해 추가
                bool bMTP_DRM = false;
                if (!displayName.Contains("-"))
                {
                    bMTP_DRM = true;
                }

                bool startWithDash = displayName.StartsWith("-");
                if (startWithDash == true)
                {
                    displayName = displayName.Substring(1);
                }

                displayName = displayName.Trim();

                if (displayName.Length > 0 && bMTP_DRM == false)
                {
                    ui_tbkExtraInfo.Text = displayName;
                    ui_bdrExtraInfo.Visibility = Visibility.Visible;
                }
                _result = displayName;
            }            

            return _result;
        }

        #region Slide Animate 설정

		// Each menu button raises its own bubbling routed event; this control raises these events
		// but does not handle them itself.
		private void ui_btnContentTopMenu_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEasyStartContentSaveToPCEvent);
            RaiseEvent(args);
        }

        private void ui_btnContentBottomMenu_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEasyStartContentSyncEvent);
            RaiseEvent(args);
        }

        private void ui_btnPhoneBookTopMenu_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEsayStartPhoneBookSaveToPCEvent);
            RaiseEvent(args);
        }

        private void ui_btnPhoneBookBottomMenu_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEsayStartPhoneBookOutlookSyncEvent);
            RaiseEvent(args);
        }

        private void ui_btnPhoneBookSyncOtherPhone_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEasyStartPhoneBookOtherPhoneSyncEvent);
            RaiseEvent(args);
        }        

        // USB_WM6_DESKTOP connections raise the backup routed event. Other connections send a
        // widget event asking the phonebook widget to check backup.
        private void ui_btnAllDataTopMenu_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP)
            {
                RoutedEventArgs args = new RoutedEventArgs(DeviceEasyStartAllDataBackupEvent);
                RaiseEvent(args);
            }
            else
            {
                PopupBackupRestoreWidget widget = new PopupBackupRestoreWidget();
                widget.Destination = WidgetEventDestination.Widget_PhoneBook;
                widget.EventName = WidgetEventName.CheckPhonebookBnrR;
                widget.DeviceConnection = _deviceConnection;
                widget.BnRType = BackupNRestoreType.Backup;

                WidgetEventAgent.CallEvent(this, widget);
            }
        }

        // Same split as the top menu: USB_WM6_DESKTOP connections raise the recovery routed event,
        // and other connections send a restore check to the phonebook widget.
        private void ui_btnAllDataBottomMenu_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceConnection.ConnectionMode == ConnectionMode.USB_WM6_DESKTOP)
            {
                RoutedEventArgs args = new RoutedEventArgs(DeviceEasyStartAllDataRecoveryEvent);
                RaiseEvent(args);
            }
            else
            {
                PopupBackupRestoreWidget widget = new PopupBackupRestoreWidget();
                widget.Destination = WidgetEventDestination.Widget_PhoneBook;
                widget.EventName = WidgetEventName.CheckPhonebookBnrR;
                widget.DeviceConnection = _deviceConnection;
                widget.BnRType = BackupNRestoreType.Restore;
                WidgetEventAgent.CallEvent(this, widget);
            }
        }

        private void subFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            this.SubFrame = null;
        }

        // Mouse-down on the MDG item raises the transfer event, since that menu shows no buttons
        // of its own.
        private void ui_mnuMDG_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEasyStartMDGTransferEvent);
            RaiseEvent(args);
        }

        private void ui_btnScheduleTopMenu_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEsayStartScheduleSaveToPCEvent);
            RaiseEvent(args);
        }

        private void ui_btnScheduleBottomMenu_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEsayStartScheduleOutlookSyncEvent);
            RaiseEvent(args);
        }

        private void ui_btnScheduleSyncOtherPhone_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(DeviceEasyStartScheduleOtherPhoneSyncEvent);
            RaiseEvent(args);
        }

        // Works out how far the menu slides from the visible menus. It also shows or hides the
        // separator and hides the toggle when the result is too small. Starting from 253, a hidden
        // phonebook or all-data menu sets 180, or 115 if both are hidden. A hidden content menu
        // subtracts 72, and a visible schedule or MDG menu each add 72.
        public double GetEasyStartSlideWidth()
        {
            double result = 253.0d;
            this.ui_stpSeparator.Visibility = Visibility.Visible;

            if (ui_mnuPhoneBook.Visibility == Visibility.Collapsed)
            {
                ui_stpSeparator.Visibility = Visibility.Collapsed;
                result = 150.0d;
            }

            if (ui_mnuAllData.Visibility == Visibility.Collapsed)
            {
                ui_stpSeparator.Visibility = Visibility.Collapsed;
                if (ui_mnuPhoneBook.Visibility == Visibility.Collapsed)
                {
                    result = 15.0d + 100.0d;
                }
                else
                {
                    result = 30.0d + 150.0d;
                }
            }
            else
            {
                if (ui_mnuPhoneBook.Visibility == Visibility.Collapsed)
                {
                    result = 30.0d + 150.0d;
                }
            }

            if (this.ui_mnuContent.Visibility == Visibility.Collapsed)
            {
                result = result - 72.0d;
            }

            if (this.ui_mnuSchedule.Visibility == Visibility.Visible)
            {
                result = result + 72.0d;
            }

            if (this.ui_mnuMDG.Visibility == Visibility.Visible)
            {
                result = result + 72.0d;
            }

            // Results below 70 become 0 and collapse the toggle. Example: phonebook, all-data,
            // schedule and MDG hidden with content visible gives 115; with content hidden as well
            // it gives 43, hence 0. All menus visible gives 253 + 72 + 72 = 397.
            if (result < 70.0d)
            {
                result = 0.0d;
                ui_tbtNavigationHide.Visibility = Visibility.Collapsed;
            }

            return result;
        }

        // An unchecked toggle slides the menu open to the computed width over 200 ms, moving the
        // toggle and tooltip left with it. A checked toggle collapses the menu to width 0 with a
        // 2-unit margin and makes the toggle fully opaque.
        private void ui_tbtNavigationHide_Click(object sender, RoutedEventArgs e)
        {
            if (ui_tbtNavigationHide.IsChecked == false)
            {
                double easyStartSlideWidth = GetEasyStartSlideWidth();

                DoubleAnimationUsingKeyFrames widthHideKeyFrames = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame ssdkfhide = new SplineDoubleKeyFrame(easyStartSlideWidth, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                widthHideKeyFrames.KeyFrames.Add(ssdkfhide);
                this.ui_grdSubNavigation.BeginAnimation(Grid.WidthProperty, widthHideKeyFrames);

                ThicknessAnimationUsingKeyFrames marginHideKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame sdkfhide = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                marginHideKeyFrames.KeyFrames.Add(sdkfhide);
                this.ui_grdSubNavigation.BeginAnimation(Grid.MarginProperty, marginHideKeyFrames);

                ThicknessAnimationUsingKeyFrames toggleMarginHideKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame stkfhide = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                toggleMarginHideKeyFrames.KeyFrames.Add(stkfhide);
                this.ui_tbtNavigationHide.BeginAnimation(ToggleButton.MarginProperty, toggleMarginHideKeyFrames);

                // 툴팁 애니메이션
                if (ui_grdTooltipPanel != null)
                {
                    double width = ui_grdTooltipPanel.ActualWidth;
                    if (width == 0)
                        width = 214.0d;
                    ThicknessAnimationUsingKeyFrames tooltipMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                    SplineThicknessKeyFrame stkfa1 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth - width, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                    tooltipMarginKeyFrames.KeyFrames.Add(stkfa1);
                    this.ui_grdTooltipPanel.BeginAnimation(Grid.MarginProperty, tooltipMarginKeyFrames);
                }

                DoubleAnimationUsingKeyFrames opacityHideKeyFrames = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame sdkfhide2 = new SplineDoubleKeyFrame(1, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                opacityHideKeyFrames.KeyFrames.Add(sdkfhide2);
                this.ui_grdSubNavigation.BeginAnimation(UIElement.OpacityProperty, opacityHideKeyFrames);


            }
            else
            {
                DoubleAnimationUsingKeyFrames widthShowKeyFrames = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame ssdkfshow = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                widthShowKeyFrames.KeyFrames.Add(ssdkfshow);
                this.ui_grdSubNavigation.BeginAnimation(Grid.WidthProperty, widthShowKeyFrames);

                ThicknessAnimationUsingKeyFrames marginShowKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame sdkfshow = new SplineThicknessKeyFrame(new Thickness(2, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                marginShowKeyFrames.KeyFrames.Add(sdkfshow);
                this.ui_grdSubNavigation.BeginAnimation(Grid.MarginProperty, marginShowKeyFrames);

                ThicknessAnimationUsingKeyFrames toggleMarginShowKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame stkfshow = new SplineThicknessKeyFrame(new Thickness(2, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                toggleMarginShowKeyFrames.KeyFrames.Add(stkfshow);
                this.ui_tbtNavigationHide.BeginAnimation(ToggleButton.MarginProperty, toggleMarginShowKeyFrames);

                if (ui_grdTooltipPanel != null)
                {
                    double width = ui_grdTooltipPanel.ActualWidth;
                    if (width == 0)
                        width = 214.0d;

                    ThicknessAnimationUsingKeyFrames tooltipMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                    SplineThicknessKeyFrame stkfa1 = new SplineThicknessKeyFrame(new Thickness(-width, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                    tooltipMarginKeyFrames.KeyFrames.Add(stkfa1);
                    this.ui_grdTooltipPanel.BeginAnimation(Grid.MarginProperty, tooltipMarginKeyFrames);
                }

                DoubleAnimationUsingKeyFrames opacityShowKeyFrames = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame sdkfshow2 = new SplineDoubleKeyFrame(1, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                opacityShowKeyFrames.KeyFrames.Add(sdkfshow2);
                this.ui_tbtNavigationHide.BeginAnimation(UIElement.OpacityProperty, opacityShowKeyFrames);
            }
        }

        // Hover-in, also used for drag-enter and when a sub-control starts a transfer. Nothing
        // happens while an unsupported notice is showing. With the toggle unchecked, the menu,
        // toggle and tooltip slide open over 200 ms and the menu becomes opaque. Foreign-classic
        // devices also show the backup-only message without a fade. The enter event is raised only
        // while no transfer is in progress.
        private void DeviceIconCtrl_MouseEnter(object sender, MouseEventArgs e)
        {
            if (UnsupportedMessageType != UnsupportedConnectionType.NONE) return;
            if (ui_tbtNavigationHide.IsChecked == false)
            {
                IsAnimated = true;

                double easyStartSlideWidth = GetEasyStartSlideWidth();
                DoubleAnimationUsingKeyFrames widthKeyFrames = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame ssdkf1 = new SplineDoubleKeyFrame(easyStartSlideWidth, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                widthKeyFrames.KeyFrames.Add(ssdkf1);
                this.ui_grdSubNavigation.BeginAnimation(Grid.WidthProperty, widthKeyFrames);

                ThicknessAnimationUsingKeyFrames marginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame sdkf1 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                marginKeyFrames.KeyFrames.Add(sdkf1);
                this.ui_grdSubNavigation.BeginAnimation(Grid.MarginProperty, marginKeyFrames);

                ThicknessAnimationUsingKeyFrames toggleMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame stkf1 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                toggleMarginKeyFrames.KeyFrames.Add(stkf1);
                this.ui_tbtNavigationHide.BeginAnimation(ToggleButton.MarginProperty, toggleMarginKeyFrames);


                if (_device.IsForeignClassic)
                {
                    ShowEasyStartMessageToopTip(string.Format(Res.DMI_MSG_BACKONLY, _device.DisplayName), false);
                }
                if (ui_grdTooltipPanel != null)
                {
                    double width = ui_grdTooltipPanel.ActualWidth;
                    if (width == 0)
                        width = 214.0d;
                    ThicknessAnimationUsingKeyFrames tooltipMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                    SplineThicknessKeyFrame stkfa1 = new SplineThicknessKeyFrame(new Thickness(-easyStartSlideWidth - width, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                    tooltipMarginKeyFrames.KeyFrames.Add(stkfa1);
                    this.ui_grdTooltipPanel.BeginAnimation(Grid.MarginProperty, tooltipMarginKeyFrames);
                }

                DoubleAnimationUsingKeyFrames opacityKeyFrames = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame sdkfa = new SplineDoubleKeyFrame(1, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                opacityKeyFrames.KeyFrames.Add(sdkfa);
                this.ui_grdSubNavigation.BeginAnimation(UIElement.OpacityProperty, opacityKeyFrames);
            }

            if (!IsProgressed)
            {
                RoutedEventArgs args = new RoutedEventArgs(DeviceIconMouseEnterEvent);
                RaiseEvent(args);
            }
        }

        // Hover-out closes the menu whatever the toggle state and fades the toggle to 0. The
        // foreign-classic message is hidden at once. The leave event is suppressed while a
        // transfer is in progress.
        private void DeviceIconCtrl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UnsupportedMessageType != UnsupportedConnectionType.NONE) return;

            DoubleAnimationUsingKeyFrames widthKeyFrames = new DoubleAnimationUsingKeyFrames();
            SplineDoubleKeyFrame ssdkf2 = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
            widthKeyFrames.KeyFrames.Add(ssdkf2);
            this.ui_grdSubNavigation.BeginAnimation(Grid.WidthProperty, widthKeyFrames);

            ThicknessAnimationUsingKeyFrames marginKeyFrames = new ThicknessAnimationUsingKeyFrames();
            SplineThicknessKeyFrame sdkf2 = new SplineThicknessKeyFrame(new Thickness(2, 0, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
            marginKeyFrames.KeyFrames.Add(sdkf2);
            this.ui_grdSubNavigation.BeginAnimation(Grid.MarginProperty, marginKeyFrames);

            ThicknessAnimationUsingKeyFrames toggleMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
            SplineThicknessKeyFrame stkf2 = new SplineThicknessKeyFrame(new Thickness(2, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
            toggleMarginKeyFrames.KeyFrames.Add(stkf2);
            this.ui_tbtNavigationHide.BeginAnimation(ToggleButton.MarginProperty, toggleMarginKeyFrames);

            DoubleAnimationUsingKeyFrames opacityKeyFrames = new DoubleAnimationUsingKeyFrames();
            SplineDoubleKeyFrame sdkfa = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
            opacityKeyFrames.KeyFrames.Add(sdkfa);
            this.ui_tbtNavigationHide.BeginAnimation(UIElement.OpacityProperty, opacityKeyFrames);

            if (_device.IsForeignClassic)
            {
                ani_Completed(null, null);
            }
            if (ui_grdTooltipPanel != null)
            {
                double width = ui_grdTooltipPanel.ActualWidth;
                if (width == 0)
                    width = 214.0d;
                ThicknessAnimationUsingKeyFrames tooltipMarginKeyFrames = new ThicknessAnimationUsingKeyFrames();
                SplineThicknessKeyFrame stkfa1 = new SplineThicknessKeyFrame(new Thickness(-width, 14, 0, 0), KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 200)), new KeySpline(0, 1, 1, 1));
                tooltipMarginKeyFrames.KeyFrames.Add(stkfa1);
                this.ui_grdTooltipPanel.BeginAnimation(Grid.MarginProperty, tooltipMarginKeyFrames);

            }
            if (!IsProgressed)
            {
                RoutedEventArgs args = new RoutedEventArgs(DeviceIconMouseLeaveEvent);
                RaiseEvent(args);
            }
        }


        #endregion

        // Runs when the parent list is about to close while the device is working, and asks the
        // user first. Yes cancels this connection's running transfers and lets the close go ahead;
        // any other answer vetoes the close through ContinueEvent.
        private void OnPreviewClose(object sender, FeedbackEventArgs args)
        {
            if (DeviceConnection.Parent.IsWorking)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, Res.DTR_CLOSE_Kies, MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                {
                    if (_deviceConnection.GetOperationCount(DeviceConnectionOperation.DATA_TRANSFER) > 0)
                    {
                        _TransferManager._DataTransferWindow.CancelAllItems(false);
                    }
                }
                else
                {
                    args.ContinueEvent = false;
                }
            }
        }
        #region Firmware Update

        // When set, fades the notice in over 300 ms and starts the auto-hide timer; when cleared,
        // fades it out and collapses it. FillBehavior.Stop drops the animated value at the end, so
        // Completed writes the final opacity as a local value to keep it.
        private static void OnIsNewFirmwareUpdateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            DeviceIconCtrl device = target as DeviceIconCtrl;
            if (device == null) return;
            
            if ((bool)e.NewValue == true)
            {
                device.ui_bdrFirmwareUpdateInfo.Visibility = Visibility.Visible;

                DoubleAnimation animationMarquee = new DoubleAnimation
                {
                    From = 0.0,
                    To = 1.0,
                    Duration = TimeSpan.FromMilliseconds(300),
                    FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
                };
                animationMarquee.Completed += delegate (Object o, EventArgs e2)
                {
                    device.ui_bdrFirmwareUpdateInfo.Opacity = 1.0;
                };

                device.ui_bdrFirmwareUpdateInfo.BeginAnimation(UIElement.OpacityProperty, animationMarquee);
                device.FirmwareUpdateStartAutoHide();
            }
            else
            {
                DoubleAnimation animationMarquee = new DoubleAnimation
                {
                    From = 1.0,
                    To = 0.0,
                    Duration = TimeSpan.FromMilliseconds(300),
                    FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
                };
                animationMarquee.Completed += delegate (Object o, EventArgs e2)
                {
                    device.ui_bdrFirmwareUpdateInfo.Opacity = 0.0;
                    device.ui_bdrFirmwareUpdateInfo.Visibility = Visibility.Collapsed;
                };

                device.ui_bdrFirmwareUpdateInfo.BeginAnimation(UIElement.OpacityProperty, animationMarquee);
            }
        }
        #endregion
        // Creates the sync engine on the first click, then starts a sync on the first connection
        // of the first device in the device management service's list.
        private void ui_btnMusicPhotoBackupSync_Click(object sender, RoutedEventArgs e)
        {
            if (_engine == null)
            {
                _engine = new MTPSyncEngine();
            }
            IDeviceManagement device = ServiceManager.Resolve<IDeviceManagement>();
            _engine.SyncStart(device.DeviceList[0].DeviceConnectionList[0], false);
        }


#region easystart
        private void ui_btnBackupRestore_Click(object sender, RoutedEventArgs e)
        {
            CallEasyStart();
        }
#endregion

        // Sends a widget event asking the backup/restore widget to pop up for this connection.
        private void CallEasyStart()
        {
            PopupBackupRestoreWidget widget = new PopupBackupRestoreWidget();
            widget.Destination = WidgetEventDestination.Widget_BackupRestore;
            widget.EventName = WidgetEventName.PopupBackupRestore;
            widget.DeviceConnection = DeviceConnection;
            WidgetEventAgent.CallEvent(this, widget);
        }


        #endregion

    }
}
