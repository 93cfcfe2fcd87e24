/*
 * Declares the state of a WPF view model for a connected device, which derives from ViewModelBase
 * and implements IDisposable, IMultimediaSync, IHasChildContextMenu and IShowLoadingAnimation.
 * Apart from the RestoreVM property, nothing here runs logic. The fields are command objects, bool
 * flags, Visibility values, ObservableCollection lists, threads, timers and device connection
 * objects, some grouped under regions for firmware update, backup, restore, content sync, sync
 * items, the Spare List menu, Outlook folder checks and OBEX. Apart from constants, only two
 * fields have initializers, an int set to 10 and an AutoResetEvent, so every other reference field
 * is null until assigned. Four native functions from kernel32, wininet and a media encoder library
 * close the file, and the Timer alias picks the Windows Forms timer because System.Threading and
 * System.Timers, also imported, each define a Timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DeviceHost.Model;
using DeviceHost.Pims;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.AsynObex;
using Kies.Common.DeviceServiceLib.Util;
using Kies.Common.Multimedia;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Sync;
using Kies.Locale;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.SyncProviderLib;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using DeviceHost.Popup;
using ZipStore;
using System.Timers;
using Kies.Common.DeviceService;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.UI.Controls;
using Timer = System.Windows.Forms.Timer;

using FirmwareUpdateAgentHelper = Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : ViewModelBase, IDisposable, IMultimediaSync, IHasChildContextMenu, IShowLoadingAnimation
	{
        /// <summary>
        /// The literal holds a single backslash before the name, because "\\" is an escaped
        /// backslash in a regular C# string. As a const it is substituted into each use at compile
        /// time, so its value can't change at run time.
        /// </summary>
        private const string _autobackupRegestryRootPath = "\\AutobackupSettings";
		/// <summary>
		/// _FilePath and _PlayListName hold the literal text "FilePath" and "PlayListName", so
		/// every use of either constant shares one spelling.
		/// </summary>
		private const string _FilePath = "FilePath";
		private const string _PlayListName = "PlayListName";
		private bool isAutoBackupItemSelectGuide;
		private bool _ShowBnRChecked;
		/// <summary>
		/// A Thread object can be started only once; calling Start again on the same object throws
		/// ThreadStateException, so each further run needs a new Thread stored here.
		/// </summary>
		private Thread threadLoadHistory;
		private bool _ShowRestoreTabChecked;
		private bool _ShowOtherDeviceTabChecked;
		private BatchInfomationItem EnableBundle;
		
		private BackupMenuViewModel _BatchExportVM;

		/// <summary>
		/// One string per BatchServiceType. Add with a type already present throws
		/// ArgumentException, assigning through the indexer replaces the old string, and reading an
		/// absent type through the indexer throws KeyNotFoundException, so TryGetValue or
		/// ContainsKey is the guarded way to read.
		/// </summary>
		private Dictionary<BatchServiceType, string> _RestoreSupportDic;



















		/// <summary>
		/// The three popups share the BatchExportPopup type and differ only in the view model kept
		/// beside each: BatchBackupViewModel, BatchRestoreViewModel and BatchTransferViewModel. A
		/// change to one pairing has to keep its popup field and view model field in step.
		/// </summary>
		private BatchExportPopup BackupPopup;

		private BatchBackupViewModel BackupPopUpVM;

		private BatchExportPopup RestorePopup;

		private BatchRestoreViewModel RestorePopupVM;

		private BatchExportPopup TransferPopup;

		private BatchTransferViewModel TransferPopupVM;

		/// <summary>
		/// _driveList starts as null and _selctedDriveIndex starts at 0, like any int field. That
		/// index names the first entry only once the array exists and has at least one element.
		/// </summary>
		private string[] _driveList;
        private int _selctedDriveIndex;

        private RelayCommand _photoTransferToAnotherDeviceCommand;

        private RelayCommand _musicTransferToAnotherDeviceCommand;

		private RelayCommand _videoTransferToAnotherDeviceCommand;

        /// <summary>
        /// Like any enum field, this starts at the AppType value whose underlying number is 0 until
        /// assigned; _TargetAppType below follows the same rule.
        /// </summary>
        private SNoteBatchService.AppType appType;

        private RelayCommand _importSNote_ClickCommand;

        private RelayCommand _exportSNote_ClickCommand;

        private RelayCommand _importSMemo2_ClickCommand;

        private RelayCommand _exportSMemo2_ClickCommand;

        private RelayCommand _importTMemo2_ClickCommand;

        private RelayCommand _exportTMemo2_ClickCommand;
        
        /// <summary>
        /// Size fields mix types. _SNoteFileSize and SourceSnoteFileSize are unsigned 64-bit,
        /// ranging from 0 to 18446744073709551615, while _SNoteImportedSize is a signed long.
        /// Comparing or subtracting across them needs an explicit conversion, and an unsigned
        /// subtraction below zero wraps to a huge value in an unchecked context, for example 5
        /// minus 6 gives 18446744073709551615.
        /// </summary>
        private ulong _SNoteFileSize;

        private int _SNoteImportCount;

        private int _SNoteExportCount;

        private int _SNoteImportedCount;

        private long _SNoteImportedSize;

        private bool _SNoteImportExportCanceled;

        private SNoteLocalService _SNoteLocalService;

        /// <summary>
        /// Transfer, export and import each have their own Thread field, so starting one does not
        /// replace another's object, and each object runs at most once.
        /// </summary>
        private Thread _SNoteTransferToDeviceThread;

        private Thread exportSNoteFileThread;

        private Thread importSNoteFileThread;

        private ITaskProvider SNoteTransferToDeviceProvider;

        /// <summary>
        /// Three ActionRequest and ActionResponse pairs are declared in the file: this one,
        /// curBatBackupReq with curBatBackupRes, and curBATImExReq with curBATImExRes. Each request
        /// sits next to its matching response.
        /// </summary>
        private ActionRequest curBatSNoteReq;

        private ActionResponse curBatSNoteRes;

        private string exportFileNameBAT;

        private PhonebookWorkspaceViewModel _pimsVM;

        private MemoWorkspaceViewModel memoVM;

        private ulong SourceSnoteFileSize;

        private Thread transferToOtherDeviceSNoteFileThread;

        private IDeviceInfo TargetDeviceInfoBySNote;

        private IDeviceConnectionInfo TargetDCBySNote;

        private SNoteBatchService.AppType _TargetAppType;

        private RelayCommand _snoteTransferToAnotherDeviceCommand;

        private RelayCommand _smemo2TransferToAnotherDeviceCommand;

        private RelayCommand _tmemo2TransferToAnotherDeviceCommand;

        /// <summary>
        /// Five separate IDeviceConnectionInfo fields hold connections side by side: three named
        /// internal, one system and one external. Each is null until assigned.
        /// </summary>
        private IDeviceConnectionInfo _internalDC;

        private IDeviceConnectionInfo _internalDC_2;

        private IDeviceConnectionInfo _internalDC_3;

        private IDeviceConnectionInfo _systemDCForMMDA;

        private IDeviceConnectionInfo _externalDC;

        private bool _isDeviceDisconnected;

        /// <summary>
        /// Named in full as System.Threading.Timer, unlike the timer field below. Its callback runs
        /// on a thread-pool thread, not the UI thread, so code there that touches WPF objects has
        /// to go through the dispatcher. Keeping the timer in a field also keeps it reachable; an
        /// unreferenced System.Threading.Timer can be collected and stop firing.
        /// </summary>
        private System.Threading.Timer _timerCheckCurrentTaskRunnig;

        private bool _isWifiAutoConnectChecked;

		private ICommand _imortTabCheckedCommand;

		private ICommand _exportTabCheckedCommand;

		private ICommand _transferTabCheckedCommand;

        private ICommand _transferPhotosNotSavedInPcCheckedCommand;

        private ICommand _transferPhotosNotSavedInPcUncheckedCommand;

		private ICommand _importExportTabGridLoadedCommand;

		private CurrentImportExportTransferTab _currentTab;

        private bool _isImportingOrExportingPims;
        
        private bool _isImportingOrExportingMultimedia;

        private bool _isTransferingToOtherDevice;

		private bool _isImportOrExportTab;

		



		

        /// <summary>
        /// Auto sync 
        /// </summary>
       




        private bool bFirstF;









        private bool _IsMDGDonotaskAgainChecked;

        private double _InnerMemoryValue;

        private double _InnerMemoryValue3;

        private double _InnerMemoryValue2;

        private double _ExternalMemoryValue;

        private bool _ShowSyncPage;

        private bool _ShowImportExport;

        private bool _LoadSyncItem;

        private IFUSFirmwareException itfFirmwareException;

        private IFUSUpdateDeviceInfo itfUpdateDeviceinfo;

		private bool _isConfirmUAC;

        private bool IsFirmwareUpdatePopupExcuted;

		private bool _alreadyLatestVersion;

		private bool _existLatestVersion;

		private bool _isExistMRFirmware;

		private string _mrFirmwareVersion;

		private bool _isValidVersion;

		private bool _setRestoreMenu;

		private bool _isShowFirmwareInfo;

		private bool _isShowFirmwareInfoButton;

        private bool _isSystemFolderSelected;

		private bool _bLoadedSyncInfo;

		private ObservableCollection<string> _MemoryListItemsSource;

        /// <summary>
        /// Declared as bool, so it holds only two states rather than a position in a list.
        /// </summary>
        private bool _ExtMemorySelectIndex;

		private bool _syncStartIsCheck;

		private bool _SyncAllIsChecked;

		private bool _SyncAutoIsChecked;

		private bool isCRMAddActionForAutoSync;

		private bool _SyncIsEnabled;

		private bool _isWindowsAddressBookSelected;

		private int _WindowsContactsFolderSelectedIndex;

        /// <summary>
        /// These collections raise CollectionChanged on each add, remove or replace. When one is
        /// bound as a WPF ItemsSource, it has to be changed on the thread that owns the bound
        /// control unless collection synchronization is enabled; otherwise WPF throws
        /// NotSupportedException.
        /// </summary>
        private ObservableCollection<ContactsGroupingListItem> _windowsContactsFolderSource;

        private ObservableCollection<ContactsGroupingListItem> _contactsSelectFolderSource;

        private ObservableCollection<CalendarsGroupingListItem> _calendarSelectFolderSource;

        private ObservableCollection<TodosGroupingListItem> _TodoSelectFolderSource;

        private ObservableCollection<MemosGroupingListItem> _MemoSelectFolderSource;

        /// <summary>
        /// Selected-index ints default to 0, which picks the first item of a list. WPF selectors
        /// use -1 for no selection, so that value has to be set explicitly.
        /// </summary>
        private int _contactsCreatedInDeviceToOutlookFolderSelectedIndex;

        private int _CalendarsCreatedInDeviceToOutlookFolderSelectedIndex;

        private int _TodosCreatedInDeviceToOutlookFolderSelectedIndex;

        private int _MemosCreatedInDeviceToOutlookFolderSelectedIndex;

        /// <summary>
        /// Every Visibility field in the file starts as Visibility.Visible, because that member has
        /// the underlying value 0 (Hidden is 1, Collapsed is 2). A value read from a field that was
        /// never assigned therefore shows the element.
        /// </summary>
        private Visibility _CalendarCreatedInDeviceToOutlookFolderVisbility;

        private Visibility _TodoCreatedInDeviceToOutlookFolderVisbility;

        private Visibility _MemoCreatedInDeviceToOutlookFolderVisbility;

        private RelayCommand _outlookFolderCheckedOrUncheckedCommand;

		private ObservableCollection<GroupingList> _MusicPlayListItemsSource;

		private bool _MusicPlayListIsAllChecked;

		private ObservableCollection<GroupingList> _MusicFolderListItemsSource;
		private bool _MusicFolderListIsAllChecked;
        
        private ObservableCollection<GroupingList> _PhotoAlbumListItemsSource;

		private bool _PhotoAlbumListIsAllChecked;

        private ObservableCollection<GroupingList> _PhotoFolderListItemsSource;

		private bool _PhotoFolderListIsAllChecked;

		private ObservableCollection<GroupingList> _VideoPlayListItemsSource;

		private bool _VideoPlayListIsAllChecked;

		private ObservableCollection<GroupingList> _VideoFolderListItemsSource;

		private bool _VideoFolderListIsAllChecked;

        private ObservableCollection<GroupingList> _PodcastPlayListItemsSource;

        private bool _PodcastPlayListIsAllChecked;

        private ObservableCollection<GroupingThumnailList> _EbookListItemsSource;

		private bool _MusicSyncIsChecked;

		private bool _MusicSyncAllIsChecked;

		private bool _MusicSyncSelectIsChecked;

		private bool _MusicSyncFolderIsChecked;
	
		private bool _PhotoSyncIsChecked;

		private bool _PhotoSyncAllIsChecked;

		private bool _PhotoSyncSelectIsChecked;

		private bool _PhotoSyncFolderIsChecked;

		private bool _VideoSyncIsChecked;

		private bool _VideoSyncAllIsChecked;

		private bool _VideoSyncSelectIsChecked;

		private bool _VideoSyncFolderIsChecked;
	
        private bool _PodcastSyncIsChecked;
		
        private bool _PodcastSyncAllIsChecked;

        private bool _PodcastSyncSelectIsChecked;

        private bool _PodcastSyncEpisodeIsChecked;

        private int _PodcastSyncEpisodeSelectIndex;

        private ObservableCollection<string> _PodcastEpisodeItemsSource;

		private bool _ContactsSyncIsChecked;

		private bool _ContactsSyncAllIsChecked;

		private bool _CalendarSyncCountHigherThanOne;

		private bool _TodoSyncCountHigherThanOne;

		private bool _ContactsSyncOnlyOneIsChecked;

		private bool _ContactsSyncBaseIsChecked;

		private bool _ContactsSyncFolderIsChecked;

		private RelayCommand _refreshOutlookFoldersCommand;

		private RelayCommand _refreshCalendarOutlookFoldersCommand;

		private int _ContactsSelectIndex;

		private int _ContactsFolderSelectIndex;

		private ObservableCollection<string> _ContactsItemsSource;

		private bool _CalendarSyncIsChecked;

		/// <summary>
		/// These are public writable fields, not properties, so code outside the class can set them
		/// directly. No PropertyChanged notification follows a change, and WPF data binding can't
		/// use a field as its source.
		/// </summary>
		public bool IsCalendarGroupMakeInMirrorDB;

		public bool IsTaskGroupMakeInMirrorDB;

		private bool _CalendarSyncAllIsChecked;

		private bool _CalendarSyncBaseIsChecked;

		private bool _CalendarSyncFolderIsChecked;

		private int _CalendarFolderSelectIndex;

		private bool _CalendarSyncDateIsChecked;

		private bool _CalendarSyncOutlookGroupIsChecked;

		private Visibility _CalendarSyncOutlookGroupVisibility;

        private bool _TodoSyncIsChecked;

        private bool _TodoSyncAllIsChecked;

        private bool _TodoSyncBaseIsChecked;

        private bool _TodoSyncFolderIsChecked;

        private int _TodoFolderSelectIndex;

        private bool _TodoSyncDateIsChecked;

        private bool _TodoSyncOutlookGroupIsChecked;

        private Visibility _TodoSyncOutlookGroupVisibility;

        private RelayCommand _refreshTodoOutlookFoldersCommand;

        private bool _EbookSyncIsChecked;

		private bool _EbookSyncAllIsChecked;

		private bool _EbookSyncSelectIsChecked;

		private bool _MemoSyncIsChecked;

        private bool _MemoSyncAllIsChecked;

        private bool _MemoSyncFolderIsChecked;

		private int _MemoFolderSelectIndex;

		private bool _MemoSyncCountHigherThanOne;

		private RelayCommand _refreshMemoOutlookFoldersCommand;

        private Visibility _VisibilityExternal;

        private Visibility _IsValidExternalButton;

		private Visibility _ContactsSyncVisibility;

		private Visibility _CalendarSyncVisibility;

        private Visibility _MemoSyncVisibility;

		private Visibility _IsVisibilityContacts;

		private bool _IsNotOutlook;

		private bool _IsNotVersionOutlook;

		private bool _IsAddAccountText;

		private bool _IsEnableContactsFolder;

		private bool _IsEnableCalendarFolder;

        private bool _IsEnableTodoFolder;

        private bool _IsEnableMemoFolder;

		private int _MusicFolderCount;

		private int _PhotoFolderCount;

		private int _VideoFolderCount;

		private Visibility _MusicFolderCountIsVisibility;

		private Visibility _PhotoFolderCountIsVisibility;

        private Visibility _VideoFolderCountIsVisibility;

		private DeviceMemoryType RememberMemoryType;

		private Visibility _ContactAllCheckFolderLoadTextVisibility;

		private Visibility _CalenderAllCheckFolderLoadTextVisibility;

        private Visibility _TodoAllCheckFolderLoadTextVisibility;

        private Visibility _MemoAllCheckFolderLoadTextVisibility;

		private Visibility _outlookSyncAreaVisibility;

        private bool _ContactsSyncGroupIsChecked;

        private bool _applicationListingPause;

        private int _ExternalCheckCount;

        private bool IsAllCheckedBackupItem;

        private bool allItemsChecked;

        private int _SelectedCount;

        private bool phonebookChecked;

        private bool calendarChecked;

        private bool eBookChecked;

        private bool miniDiaryChecked;

        private bool penMemoChecked;

        private bool sMemoChecked;

        private bool sMemoChecked2;

        private bool sNoteChecked;

        private bool sNote3Checked;

        private bool musicChecked;

        private bool emailChecked;

        private bool photoChecked;

        private bool smsChecked;

        private bool bookmarkChecked;

        private bool videoChecked;

        private bool mmsChecked;

        private bool configChecked;

        private bool memoChecked;

        private bool tmemoChecked;

        private bool networkChecked;

        private bool etcChecked;

        private bool wmmydocChecked;

        private bool wmpimsChecked;

        private bool surpportBackupRestore;

        private Visibility _IsVisibleMusic;

        private bool _AccountChecked;

        private bool _NavigationChecked;

        private bool _ETCChecked;

        private bool _CallChecked;

        private bool _ApplicationChecked;

        private bool _TaskChecked;

        private bool _SPlannerChecked;

        private bool _MessageChecked;

        private bool _OthersChecked;

        private IAutoWiFiConnection autoConnectionChecker;

		/// <summary>
		/// Through the alias this is System.Windows.Forms.Timer. Its Tick runs on the thread that
		/// created it, and only while that thread pumps messages; Interval is in milliseconds with
		/// a default of 100, and the timer stays idle until Start is called or Enabled is set to
		/// true.
		/// </summary>
		private Timer timer;

        private bool _WifiSavedDataAutoSAveToPC;

		private Visibility _WifiMusicVisibility;

        private Visibility _WifiPhotoVisibility;

        private Visibility _WifiVideoVisibility;

        private bool allcheckedFlag;

        private int _WifiSelectedCount;

        private bool WifimusicChecked;

        private bool WifivideoChecked;

        private bool _WifiSnoteChecked;

        private bool _WifiSMemoChecked;

		private bool _checkSavePassword;

		private bool BnRWinMobile;

        private bool _IsApplicationListing;

        private Visibility _ebookHelpIconVisibility;

        private string _contactsParentToolTipText;

        private RelayCommand _ToolTipPopupOpenedCommand;

        private RelayCommand _LoadedCommand;

        private RelayCommand _LoadedPage;

		private bool _isSetTransferOption;

		private bool _hasExecutedLoadedCommand;

		private bool _showPhotoSizeModifyByLcdSizeOption;

		private bool _isPhotoSizeModifyByLcdSizeChecked;

		private RelayCommand _InnerMomory_ExplorerOpenCommand;
        
        private RelayCommand _subwayTransferCommand;

        private RelayCommand _ExternalMomory_ExplorerOpenCommand;

        private RelayCommand _Memory_ExplorerOpenCommand;

		private RelayCommand _SyncStartCommand;

		private bool IsSupportAsync;

		private RelayCommand _SyncIsCheckCommand;

		private RelayCommand _MusicPlayListCheckBoxClickCommand;

		private RelayCommand _MusicPlayListAllCheckCommand;

		private RelayCommand _PhotoAlbumListCheckBoxClickCommand;

		private RelayCommand _PhotoAlbumListAllCheckCommand;

		private RelayCommand _VideoPlayListCheckBoxClickCommand;

		private RelayCommand _VideoPlayListAllCheckCommand;

		private RelayCommand _MusicFolderListCheckBoxClickCommand;

		private RelayCommand _MusicFolderListAllCheckCommand;
        
        private RelayCommand _MusicFolderSelectCommand;

		private RelayCommand _PhotoFolderListCheckBoxClickCommand;

		private RelayCommand _PhotoFolderListAllCheckCommand;

        private RelayCommand _PhotoFolderSelectCommand;

		private RelayCommand _VideoFolderListCheckBoxClickCommand;

		private RelayCommand _VideoFolderListAllCheckCommand;

        private RelayCommand _VideoFolderSelectCommand;

        private RelayCommand _PodcastPlayListCheckBoxClickCommand;

        private RelayCommand _PodcastPlayListAllCheckCommand;

		private RelayCommand _EbookListCheckBoxClickCommand;

        private RelayCommand _SendtoDeviceForMusic_ClickCommand;

        private RelayCommand _SendtoDeviceForFolderMusic_ClickCommand;

        private RelayCommand _SendtoDeviceForRingTone_ClickCommand;

        private RelayCommand _SendtoDeviceForMyImage_ClickCommand;

		private RelayCommand _SendtoDeviceForPhoto_ClickCommand;

        private RelayCommand _SendtoDeviceForFolderPhoto_ClickCommand;

		private RelayCommand _SendtoDeviceForVideo_ClickCommand;

        private RelayCommand _SendtoDeviceForFolderVideo_ClickCommand;

        private Visibility _visibilitySendEBook;

        private RelayCommand _sendtoDeviceForEBook_ClickCommand;

        private RelayCommand _uploadtoPCForEBook_ClickCommand;

		/// <summary>
		/// Public fields, so other classes can read or replace the list manager and the
		/// BnRApplicationInfo list directly. The list's element type is written with its full
		/// namespace.
		/// </summary>
		public BnRApplicationListManager _appListManager;

        public List<Kies.Interface.Framework.BnRApplicationInfo> _tempListAppInfo;
        
        /// <summary>
        /// Keys are IDeviceConnectionInfo objects, so lookups match by the Equals and GetHashCode
        /// of the implementing type, which is reference identity unless that type overrides them. A
        /// different object describing the same connection finds the entry only when equality is
        /// overridden.
        /// </summary>
        private Dictionary<IDeviceConnectionInfo, MultimediaTransferItem> MultimediaDic;

        private RelayCommand _UploadtoPCForMusic_ClickCommand;

        private RelayCommand _UploadtoPCForRingTone_ClickCommand;

		private RelayCommand _UploadtoPCForPhoto_ClickCommand;

		private RelayCommand _UploadtoPCForVideo_ClickCommand;

        private RelayCommand _UploadtoPCForVMemo_ClickCommand;

		private RelayCommand _ListSelectedCommand;

        private RelayCommand _BRAppShowCommand;

		private RelayCommand _BRAppShowForRestoreCommand;

		private RelayCommand _ChangeDeviceNameCommand;

		private RelayCommand _DeviceSyncCommand;
        
		private RelayCommand _DeviceBackupCommand;

        /// <summary>
        /// One of three AsyncObex fields, along with _aobexMDG and _aobex. Each is a separate field
        /// that starts as null.
        /// </summary>
        private AsyncObex _aobexBnR;

        private BnRStartType _BnRStartType;

        private RelayCommand _DeviceRecoveryCommand;

        private RelayCommand _DeviceMDGCommand;

        private RelayCommand _BackUpBtnCommand;

        private bool _isFirmwareTabChecked;

        private RelayCommand _DeviceFirmwareUpgradeCommand;

        private RelayCommand _DevicePhonebookSyncCommand;

        private RelayCommand _DevicePhonebookSyncSettingCommandCommand;

        private RelayCommand _FolderChangedCommand;

        private IDeviceConnectionInfo ConInfoForSpareList;

        private List<string> PathListForSpareList;

        private IEBook _eBookDataService;

        private int _ExportCallCount;

        private ulong _ExportListSizeInt;

        private ulong _ExportListSizeExt;

        private ulong _ExportListSizeSel;

        private int _ExportMemoryCnt;

        private  IDevicePlugin _devicePhotoPlugin;

        private string _selectTarget;

        private BackupCaller Caller;

        private ApplicationsExitPopup APEP;

		/// <summary>
		/// Backing field for the internal RestoreVM property, which reads and writes it with no
		/// check. Null may be stored there, and no change notification is raised.
		/// </summary>
		private RestoreDlgVM vm;

		/// <summary>The restore that the device host runs (DeviceHost.StartRestore), until it is released.</summary>
		internal RestoreDlgVM RestoreVM { get { return vm; } set { vm = value; } }

        private ActionRequest curBatBackupReq;

		private ActionResponse curBatBackupRes;

        private RelayCommand _interMemoryRadioButtonLoadedCommand;

		/// <summary>
		/// These fields hold WPF RadioButton controls, which have thread affinity. Reading or
		/// changing them from a thread other than the creating one throws
		/// InvalidOperationException, so access has to go through that thread or its Dispatcher.
		/// </summary>
		private RadioButton _interMemoryRadioButton;

		private RelayCommand _interMemory2RadioButtonLoadedCommand;

		private RadioButton _interMemory2RadioButton;

		private RelayCommand _interMemory3RadioButtonLoadedCommand;

		private RadioButton _interMemory3RadioButton;

		private RelayCommand _externalMemoryRadioButtonLoadedCommand;

		private RadioButton _externalMemoryRadioButton;

        private RelayCommand _OtherDeviceChangeCommand;
		
		private RelayCommand _setIntMemorySelectCommand;

        private RelayCommand _setIntMemorySelectCommand2;

        private RelayCommand _setIntMemorySelectCommand3;

        private RelayCommand _setExtMemorySelectCommand;
        
        private RelayCommand _startFirmwareInfoPopupCommand;

		private RelayCommand _startFirmwareUpgradeCommand;

        private RelayCommand _openDeviceFolderDialogCommand;

		private Visibility _VisibilitySyncMusicDeviceFolder;

        private Visibility _VisibilitySyncPodcastDeviceFolder;

        private bool _setDefaultPath;

        private RelayCommand _listPlaylistCommand;

		private RelayCommand _createPlaylistCommand;

        private RelayCommand _deletePlaylistCommand;

        private RelayCommand _listPlaylistItemCommand;

        private RelayCommand _InsertPlaylistItemCommand;

        private RelayCommand _deletePlaylistItemCommand;

        private RelayCommand _fileMenuDisableCommand;

        private RelayCommand _fileToDeviceCommand;
        private RelayCommand _folderToDeviceCommand;

        private CheckFirmwareUpdateVersion cuv;    

		private RelayCommand _FUSStartCommand;

        private RelayCommand _startRestoreMenuItemClickCommand;

        private int DeviceID;

		public bool _isAutoSyncing;

        private bool _isSupportToDo;

        private RelayCommand _backUpStartCommand;

		private RelayCommand _PassWordSetChecked;

		public bool bSupportSplanner;

        private RelayCommand _restoreStartCommand;

        private RelayCommand _DeviceCloseCommand;

		private RelayCommand _TaskCancelCommand;

        private RelayCommand _fusBatteryChehckTestCommand;

        private RelayCommand _fusSizeChehckTestCommand;

        private RelayCommand _fusSysScopeChehckTestCommand;

        private RelayCommand _fusEnterFUSModeTestCommand;

        private RelayCommand _fusExtSDCardEncryptionCheckTestCommand;

        private RelayCommand _startFactoryBianryUpgradeMenuItemClickCommand;

        /// <summary>
        /// A WPF ContextMenu, bound to its creating thread like the RadioButton fields.
        /// </summary>
        private ContextMenu _deviceHostContextMenu;

        private bool _showLoadingAnimation;

        private bool _showLoadingAnimation_restore;

        private bool _isAnimationLoading;

        private string _loadingDeviceMessage;

        #region Firmware Update Parameter

        private bool _FusIsAlarmNotify;

        private AgentParameter _AgentParameter;

        private bool _FusDebugMode;

        /// <summary>
        /// Static, so one value is shared by every DeviceHostVM instance; assigning it through one
        /// instance replaces it for all of them.
        /// </summary>
        private static IDeviceCenter _fusDeviceCenter;

        /// <summary>
        /// FirmwareUpdateAgentHelper is the alias declared at the top of the file. A plain using
        /// directive accepts only namespaces, so FactoryFileExist, FactorySupport, ObexSupport and
        /// RootingSupport are types in that namespace.
        /// </summary>
        private FirmwareUpdateAgentHelper.FactoryFileExist _factoryFileExist;

        private FirmwareUpdateAgentHelper.FactorySupport _factorySupport;
        
        private bool _FusIsOSMRSupport;

        private FirmwareUpdateAgentHelper.ObexSupport _FusObexSupport;

		private FirmwareUpdateAgentHelper.RootingSupport _FusRootingSupport;

        /// <summary>
        /// As an int, the largest size this can hold is 2147483647 bytes if counted in bytes, which
        /// is one below 2 GiB.
        /// </summary>
        private int _BinarySize;

        #endregion

        #region Backup Parameter

        private bool bNotiCheckBox;

        private Kies.Interface.MainUI.ITaskProvider progressTaskProvider;

        private IDeviceConnectionInfo conInfoSub;

        private bool subwayCancel;

        private bool _SubwayTransferEnable;

        private bool ExistSubwayFolder;

		private PhoneInfoElement SubElement;

		/// <summary>
		/// Total and current counts are separate ints. A ratio such as 3 of 12 comes out as 25
		/// percent only after converting to a floating type or multiplying by 100 first, because
		/// int division of 3 by 12 yields 0.
		/// </summary>
		private int subway_cab_callBackCount_Total;

		private int subway_cab_callBackCount_Current;

        #endregion

        #region Restore Parameter
        private AsyncObex _aobexMDG;

        private RelayCommand _NokiaDataImportCommand;

        private MDGBackupNotifications MDGBackupNotificationsiew;

        private ActionRequest curBATImExReq;

        private ActionResponse curBATImExRes;
        #endregion

        #region Content Sync

        private List<string> SystemFolder;

        private GroupingList MusicFolderRootItem;

		private GroupingList PhotoFolderRootItem;

		private GroupingList VideoFolderRootItem;

		private SyncJob MusicJob;
		
		private SyncJob PhotoJob;

		private SyncJob VideoJob;

        private SyncJob PodcastJob;

        private SyncJob EbookJob;

		/// <summary>
		/// Holds one connection per FileSyncConnectionOrder key, and a key appears at most once.
		/// </summary>
		private Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> ConnInfoDict;

        /// <summary>
        /// whether last callback is done or not
        /// </summary>
        private int _deviceFolderListCallbackCount = 10;

		/// <summary>
		/// The callback takes a plain object, so the receiving code has to cast the argument back
		/// to its real type.
		/// </summary>
		private Action<object> _folderListCallback;

		private FileSyncEventHandler _fileSyncEventHandler;
		
        /// <summary>
        /// Created unsignaled, so the first WaitOne blocks until Set is called. Each Set releases
        /// one waiting thread and then resets by itself; a Set with no waiter stays pending until
        /// the next wait consumes it.
        /// </summary>
        private AutoResetEvent folderListingEvent = new AutoResetEvent(false);
        #endregion
        #region SyncItem Menu

        #region Mirror Sync Item
        /// <summary>
        /// Keyed by Type with object values, so there is one entry per Type. Each read needs a cast
        /// back to the stored type, and that cast throws InvalidCastException if the stored object
        /// is of a different type.
        /// </summary>
        private Dictionary<Type, object> _pims;

        private Visibility _todoVisibility;

        private Visibility _CalendarVisibility;

        private Visibility _TimetableVisibility;

        private Visibility _PhonebookVisibility;

        private Visibility _MemoVisibility;

        private Visibility _MyDiaryVisibility;

		private Visibility _MessageVisibility ;

        private Visibility _MessageHTMLVisibility;

        private RelayCommand _phonebookImportCommand;

        private RelayCommand _eachItemsImportCommand;

        private RelayCommand _batchTransferItemsCommand;

        private RelayCommand _batchExportCommand;

        private RelayCommand _batchimportCommand;

        private RelayCommand _phonebookExportCommand;

        private RelayCommand _phonebookExportOtherDevicesCommand;

        private IDeviceHelper targetDeviceHelper;

        private RelayCommand _todoExportCommand;

        private RelayCommand _todoImportCommand;

        private RelayCommand _taskExportOtherDevicesCommand;

        private RelayCommand _calendarExportCommand;

        private RelayCommand _calendarImportCommand;

        private RelayCommand _calendarExportOtherDevicesCommand;

        private RelayCommand _sPlannerExportCommand;

        private RelayCommand _sPlannerImportCommand;

        private RelayCommand _sPlannerExportOtherDevicesCommand;

        private RelayCommand _timetableExportCommand;

		private RelayCommand _tiemtableImportCommand;

        private RelayCommand _memoExportCommand;

        private RelayCommand _memoImportCommand;

        private RelayCommand _memoTransferToDeviceButtonClickCommand;

        private RelayCommand _memoExportOtherDevicesCommand;

        private RelayCommand _smemoExportCommand;

		private RelayCommand _smemoImportCommand;

		private RelayCommand _smemoTransferToDeviceButtonClickCommand ; 

        private RelayCommand _smemoExportOtherDevicesCommand;


        private int _myDiaryMemorySelectIndex;

        private RelayCommand _myDiaryImportCommand;

        private RelayCommand _myDiaryExportCommand;

        private RelayCommand _messageImportCommand;

        private RelayCommand _messageExportCommand;

        private RelayCommand _messageExportHTMLCommand;

        private RelayCommand _messageTransferToDeviceButtonClickCommand;

        private RelayCommand _messageExportOtherDevicesCommand;

		private RelayCommand _phonebookTransferToDeviceButtonClickCommand;

		private RelayCommand _calendarTransferToDeviceButtonClickCommand;

        private RelayCommand _sPlannerTransferToDeviceButtonClickCommand;

		private RelayCommand _taskTransferToDeviceButtonClickCommand;
        #endregion
        #endregion 
		#region Spare List

        /// <summary>
        /// Holds WPF MenuItem controls, so both the collection and its items belong to the UI
        /// thread.
        /// </summary>
        private ObservableCollection<MenuItem> _ConnectedDevices;

        private bool _isPhonebookContextMenuOpen;

        private RelayCommand _DeviceSelectCommand;
        #endregion

        /// <summary>
        /// Four public SyncVM_Common fields that outside code can read or replace directly; each
        /// starts as null.
        /// </summary>
        public SyncVM_Common syncvm_phonebook;

        public SyncVM_Common syncvm_schedule;

        public SyncVM_Common syncvm_Task;

        public SyncVM_Common syncvm_memo;

        private bool _Metadatareload;

        private string _LastSyncDatePathForSyncDirection;

        public SyncSettingObject SettingObject;

       

        /// <summary>
        /// Two SyncVM_Helper fields are declared: _syncHelp here and help further down. They are
        /// independent references, and both start as null.
        /// </summary>
        private SyncVM_Helper _syncHelp;

        private LoginPopupVM.eLoginResult ResultState;

        private bool _ContactsWebSyncLoginResult;

        private RelayCommand _command_WebSyncLogin;

        private RelayCommand _command_WebSyncLogout;

        private bool _isContactsFoldersSourceCountHigherThanOne;

        private int _podcastSyncDirectionSelectedIndex;

        private int _syncItemSelectedindex;

        private RelayCommand _command_OutlookSyncFolder;

        private SyncVM_Helper help;

        #region SyncVM Item Event

        /// <summary>
        /// Command handler for site foleder checking.
        /// </summary>
        private ICommand _OutlookFolderItemCheckedCommand;

        private ICommand _OutlookFolderItemUncheckedCommand;

        /// <summary>
        /// Command handler for calendar foleder checking.
        /// </summary>
        private ICommand _OutlookCalendarFolderItemCheckedCommand;

        private ICommand _OutlookCalendarFolderItemUncheckedCommand;

        private ICommand _OutlookTodoFolderItemCheckedCommand;

        private ICommand _OutlookTodoFolderItemUncheckedCommand;

        //Command handler for memo foleder checking.
        private ICommand _OutlookMemoFolderItemCheckedCommand;

        private ICommand _OutlookMemoFolderItemUncheckedCommand;
        #endregion

        #region OBEX Service
        private AsyncObex _aobex;

        private List<AsyncObexInfo> _checkDeviceSatus;

        private IDeviceProfile _deviceProfilePhonebook;

		private IDeviceConnection _deviceConnection;
		#endregion

		#region Registry ini functions
		/// <summary>
		/// Win32 INI reader. It copies the value of key in section of filePath into retVal and
		/// returns the number of characters copied; when the key or section is absent, it copies
		/// def instead. retVal needs a capacity of at least size characters, because size tells the
		/// function how much room it has. With no CharSet given, the strings marshal as ANSI.
		/// </summary>
		[DllImport("kernel32.dll")]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		/// <summary>
		/// The library is loaded from a relative path, and like any DllImport target it is loaded
		/// on the first call. A missing file therefore shows up as DllNotFoundException at that
		/// call rather than at startup. CharSet.Ansi marshals both file names as ANSI strings, and
		/// the encode info struct is passed by value.
		/// </summary>
		[DllImport("..\\..\\External\\MediaModules\\MyPhotoEncoder.dll", CharSet = CharSet.Ansi)]
		public static extern int MyPhotoEncodeEX(DeviceHostVM.TCMENCODEINFO encodeInfo, string bmpFileName, string tcmFileName);

		/// <summary>
		/// Win32 INI writer. It stores val under key in section of filePath, creating the file, the
		/// section or the key when absent.
		/// </summary>
		[DllImport("kernel32.dll")]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

		/// <summary>
		/// Reports whether the machine has an internet connection. It fills lpdwFlags with
		/// connection flags through the ref parameter and expects dwReserved to be 0.
		/// </summary>
		[DllImport("WININET", CharSet = CharSet.Auto)]
		private static extern bool InternetGetConnectedState(ref DeviceHostVM.InternetConnectionState lpdwFlags, int dwReserved);
		#endregion
	}
}
