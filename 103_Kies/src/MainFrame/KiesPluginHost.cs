/*
 * Acts as the host object that plug-ins receive. It builds shared services such as databases,
 * progress managers, metadata and firmware-update helpers on first use, and keeps them in fields
 * behind properties. It reads each plug-in's XML description from subfolders of the Plugins
 * directory and places the created plug-in objects in the plugin tree. Device-center events for
 * connect, disconnect, unlock and disc insert or eject add and remove device-host plug-ins, and
 * each real device gets the device plug-ins it reports support for. Shutdown goes through
 * CloseHostService and NormalTerminate, which release services or raise PluginUnloadingEvent for
 * each plug-in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Serialization;
using System.Windows.Controls;

using Microsoft.Win32;
using System.Threading;

using Kies.Locale.Resources;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.Multimedia.Imaging;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.MainUI;
using Kies.Interface.StoreService;
using Kies.Interface.Util;

using Kies.Common.Util;
using Kies.Common.Metadata;
using Kies.Common.Metadata.DRM;
using Kies.Common.StoreManager;
using Kies.Common.MainUI;
using Kies.Common.MediaPlay;
using Kies.Common.MediaDB;
using Kies.Common.CRMManager;
using Kies.Common.DeviceService;
using Kies.Common.DeviceService.Popup;
using Kies.Common.DeviceService.ViewModel;
using Kies.Common.AllShare;
using Kies.UI.Dialogs;
using Kies.Common.DBManager;
using Kies.UI;
using Kies.Interface.AllShare;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader;
using Kies.Properties;
using Kies.Theme;
using RegistryManager = Kies.Common.Util.RegistryManager;

namespace Kies.MainFrame
{
    public class KiesPluginHost : IPluginHost
    {
        /// <summary>
        /// Created together with the host, unlike the services below that wait for their first
        /// read, so the DRMManager property returns it without a null check.
        /// </summary>
        private IDRMManagement _DRMManager = new DRMManagement();

        /// <summary>
        /// These two fields are public, but they are filled only when the CRMManager and
        /// CoreDBManager properties are first read; code that reads the fields directly before that
        /// gets null.
        /// </summary>
        public CRMManager      _crmManager;
        public DBManager       _coreDBManager;

        #region Shared Resources
        /// <summary>
        /// Filled on first read of MainMenu.
        /// </summary>
        MenuControl             _mainMenu;

        // Device host, disc ripping, BAT and device plugin information.
        KiesPluginInfo          _deviceHostPluginInfo;
        /// <summary>
        /// Holds the one disc-host description. LoadPluginConfiguration(string) sets it from the
        /// first DiscHost XML and refuses later ones while it is set. Every disc-host instance is
        /// created from this same object.
        /// </summary>
        KiesPluginInfo          _discHostPluginInfo;

        /// <summary>
        /// Set only in LoadPluginConfiguration(string), in BAT mode, for the first plug-in named
        /// exactly Kies.Plugin.BATPlugin.BATPlugin. SendBATResult and SendBATInternalResult send
        /// nothing while it is null.
        /// </summary>
        IPlugin                 _batPlugin;
        /// <summary>
        /// Kept in ascending OrderInCategory by the insert in LoadPluginConfiguration(string).
        /// These descriptions are only templates: LoadDevicePlugin creates a new device plug-in
        /// from each one for every real device.
        /// </summary>
        IList<KiesPluginInfo>   _devicePluginList;
 
        //Media Play & Image Viewer class
        IPlayManager             _playManager;
        /// <summary>
        /// Depends on the play manager, so both stay null outside full mode or before the main
        /// window exists.
        /// </summary>
        IPlayerControl           _player;

        // Rendering engine.
        IVideoEncoder           _videoEncoder;

        // Log
        LogManager              _logManager;

        // Device Center
        DeviceCenter            _deviceCenter;

        //Allshare Center
        AllShareCenter          _allshareCenter;

        // Plugin tree
        PluginTree              _pluginTree;


        /// <summary>
        /// Three separate progress managers, each bound to the main window's dispatcher when first
        /// created; CloseHostService shuts down all three.
        /// </summary>
        IProgressManager        _progressManager;
        IProgressManager        _wifiprogressManager;
        IProgressManager        _BatChExportImportProgressManager;

        /// <summary>
        /// The helper services below are created on first read by their properties and then reused
        /// for the life of the host.
        /// </summary>
        IMetadataManager        _metaDataManager;
        IMediaFileInfo          _MediaFileInfo;
        ILyricsHelper           _LyricsHelper;
        IEnvironVar             _EnvironVar;
        IDragDropHelper         _DragDropHelper;

        IImageHelper            _ImageHelper;
        /// <summary>
        /// Every media database below is built on the single CoreDBManager instance, so whichever
        /// one is read first triggers the schema migration in CoreDBManager.
        /// </summary>
        PodcastDB               _podcastDB;
        MusicDB                 _musicDB;
        PhotoDB                 _photoDB;
        VideoDB                 _videoDB;
        EBookDB                 _eBookDB;
        StoryAlbumDB            _StoryAlbumDB;
        DiscAlbumDB             _discAlbumDB;
        /// <summary>
        /// Public like the CRM and core database fields; DeviceMediaFileManager fills it on first
        /// read.
        /// </summary>
        public DeviceMediaDBManager _deviceMediaFileManager;
        IFileFormatManager      _fileFormatManager;
        Kies.Common.MainUI.CommonDialog _commonDlg;
        ClipboardManager        _clipboardManager;
        StoreManager            _storeManager;
        LiveUpdater             _liveUpdater;

        //FUS 관련
        IFUSLog                      _fUSLog;
        /// <summary>
        /// Firmware-update helpers. Each one is created on first read of its property and then
        /// shared by every caller.
        /// </summary>
        UpdateDeviceInfo             _fUSUpdateDeviceInfo;
        FirmwareUpdateInfo           _firmwareUpdateInfo;
        FirmwareUpdateInfo.FirmwareException _fUSFirmwareException;
        FileDownloaderFromServer     _fUSFileDownloaderFromServer ;
        FileDownloaderFromServer     _fUSFileDownloaderFromServer_localTest;
                     
        //EPub Converter tool
        EPubConverter           _ePubConverter;

        /// <summary>
        /// A plain flag with no logic attached; IsFusAgentBlocking reads and writes it directly.
        /// </summary>
        bool _IsFusAgentBlocking = false;
        #endregion

        #region Variables
        /// <summary>
        /// Both flags are plain storage. _IsSupportStoryAlbum starts from a registry value in the
        /// constructor and, when changed through the property, loads the story album plug-in
        /// folder.
        /// </summary>
        bool _IsAuthorWork;
        bool _IsSupportStoryAlbum;
        #endregion

        /// <summary>
        /// Set to true by LoadPluginConfiguration() only in full mode, before the folder scan. A
        /// second call in full mode then returns at once. In lite mode it stays false, so the scan
        /// can run again when the mode changes.
        /// </summary>
        public bool IsKiesFullLoaded = false;

        #region IPluginHost member
        /// <summary>
        /// Relative paths, so they resolve against the process's current directory. They are loaded
        /// on demand when a device or disc event finds the matching description field still empty.
        /// </summary>
        private const string DEFAULT_DEVICEHOST_XML_FILENAME = @".\Plugins\DeviceHost\DeviceHost.xml";
        private const string DEFAULT_DISCHOST_XML_FILENAME = @".\Plugins\DiscRipping\DiscRipping.xml";

        /// <summary>
        /// Created on first read and given this host. PluginTree reads this property too, so
        /// building the tree also creates the CRM manager.
        /// </summary>
        public ICRMManager CRMManager
        {
            get
            {
                if (this._crmManager == null)
                {
                    this._crmManager = new CRMManager(this);
                }
                return this._crmManager;
            }
        }

        /// <summary>
        /// The migration in the block below runs once, when the first caller reads this property,
        /// so it sits on the path of the first database access.
        /// </summary>
        public IDBManager CoreDBManager
        {
            get 
            {
                if (this._coreDBManager == null)
                {
                    this._coreDBManager = new Kies.Common.DBManager.DBManager();
                    // Tables of an older layout are migrated before any media table is opened.
                    using (DBMigrationManager migration = new DBMigrationManager(this))
                        migration.Migrate();
                }
                return this._coreDBManager;
            }
        }

        public IMenuControl MainMenu
        {
            get
            {
                if (this._mainMenu == null)
                {
                    this._mainMenu = new MenuControl();
                }
                return this._mainMenu;
            }
        }

        /// <summary>
        /// Never returns null: an empty list is created on first read, and
        /// LoadPluginConfiguration(string) inserts into that same list.
        /// </summary>
        public IList<KiesPluginInfo> DevicePluginList
        {
            get
            {
                if (this._devicePluginList == null)
                {
                    this._devicePluginList = new List<KiesPluginInfo>();
                }

                return this._devicePluginList;
            }
        }

        /// <summary>
        /// PlugInManager에서 호출을 하는 PlayManager
        ///  1. App 의 IsKiesFullMode 가 false일 때 또는 Dispather를 얻을 수 없는 상황이면 무조건 null을 리턴하고
        ///  2. App 의 IsKiesFullMode 가 true일 경우 MediaPlayManager를 생성하여 리턴한다.
        /// </summary>
        private IPlayManager PlayManager
        {
            // MediaPlayManager needs the main window's dispatcher, so creation waits until a main
            // window exists. A null result is not stored, so a later read in full mode can still
            // create the manager.
            get
            {
                if (this._playManager == null && this.IsKiesFullMode && Application.Current != null && Application.Current.MainWindow != null)
                {
                    System.Windows.Threading.Dispatcher dispatcher = Application.Current.MainWindow.Dispatcher;
                    this._playManager = new MediaPlayManager(dispatcher, this);
                }

                return this._playManager;
            }
        }

        /// <summary>
        /// PlugIn에서 호출 하는 PlayerControl
        /// 1. App 의 IsKiesFullMode 가 false일 때 또는 Dispather를 얻을 수 없는 상황이면 무조건 null을 리턴하고
        /// 2. App 의 IsKiesFullMode 가 true일 경우 PlayerControl 을 리턴한다.
        /// </summary>
        public IPlayerControl  Player
        {
            // Reading PlayManager here can itself create the play manager. As there, a null result
            // is not cached, so the player appears on the first read after full mode and the main
            // window are both in place.
            get
            {
                if (this._player == null && this.IsKiesFullMode && this.PlayManager != null)
                {
                    this._player = new PlayerControl(this.PlayManager);
                }

                return this._player;
            }
        }

        public IVideoEncoder VideoEncoderManager
        {
            get
            {
                return this._videoEncoder;
            }
        }

        /// <summary>
        /// Inside this class, unqualified KiesLogger.Log(...) calls go through this property rather
        /// than the static logger type, so the first such call creates the LogManager.
        /// </summary>
        public ILogger KiesLogger
        {
            get
            {
                if (this._logManager == null)
                {
                    this._logManager = new LogManager();
                }

                return this._logManager;
            }
        }

        /// <summary>
        /// LoadPluginCoreModule tests the field, not this property. If this property is read first,
        /// that method finds a device center already in place and skips the COM registration
        /// checks.
        /// </summary>
        public IDeviceCenter DeviceCenter
        {
            get
            {
                if (this._deviceCenter == null)
                {
                    this._deviceCenter = new DeviceCenter(this);
                }

                return this._deviceCenter;
            }
        }

        /// <summary>
        /// The constructor normally creates the sharing center already, with the same two
        /// subscriptions, so this branch runs only when the constructor returned early or after
        /// CloseHostService set the field back to null.
        /// </summary>
        public IAllShareCenter AllShareCenter
        {
            get
            {
                if (this._allshareCenter == null)
                {
                    this._allshareCenter = new AllShareCenter(this);
                    this._allshareCenter.DeviceConnected += AllShareCenter_DeviceConnected;
                    this._allshareCenter.DeviceDisconnected += AllShareCenter_DeviceDisconnected;
                }

                return this._allshareCenter;
            }
        }

        /// <summary>
        /// Has no body; it is a named method so that CloseHostService can remove the same delegate
        /// it added.
        /// </summary>
        void AllShareCenter_DeviceDisconnected(IAllShareDevice device)
        {
        }

        void AllShareCenter_DeviceConnected(IAllShareDevice device)
        {
        }

        /// <summary>
        /// Many methods in this class use the _pluginTree field directly and do not check it for
        /// null, so this property must have been read once before they run.
        /// </summary>
        public IPluginTree PluginTree
        {
            get
            {
                if (this._pluginTree == null)
                {
                    this._pluginTree = new PluginTree(this.CRMManager);
                }
                return this._pluginTree;
            }
        }

        /// <summary>
        /// Same pattern as PlayManager: the instance waits for a main window, and a null result is
        /// not stored, so a later read can still succeed.
        /// </summary>
        public IProgressManager ProgressManager
        {
            get
            {
                if (this._progressManager == null && Application.Current != null && Application.Current.MainWindow != null)
                {
                    System.Windows.Threading.Dispatcher dispatcher = Application.Current.MainWindow.Dispatcher;
                    this._progressManager = new ProgressManager(dispatcher);
                }

                return this._progressManager;
            }
        }

        /// <summary>
        /// A second, independent progress manager on the same dispatcher, so its messages do not
        /// mix with the main one.
        /// </summary>
        public IProgressManager WifiProgressManager
        {
            get
            {
                if (this._wifiprogressManager == null && Application.Current != null && Application.Current.MainWindow != null)
                {
                    System.Windows.Threading.Dispatcher dispatcher = Application.Current.MainWindow.Dispatcher;
                    this._wifiprogressManager = new ProgressManager(dispatcher);
                }
                return this._wifiprogressManager;
            }
        }

        //*** Bat CH export import
        public IProgressManager BatChExportImportProgressManager
        {
            // A third manager for BAT channel export and import progress; it follows the same
            // creation rule as the two above.
            get
            {
                if (this._BatChExportImportProgressManager == null && Application.Current != null && Application.Current.MainWindow != null)
                {
                    System.Windows.Threading.Dispatcher dispatcher = Application.Current.MainWindow.Dispatcher;
                    this._BatChExportImportProgressManager = new ProgressManager(dispatcher);
                }

                return this._BatChExportImportProgressManager;
            }
        }

        /// <summary>
        /// The facade is created on first read and then reused by every plug-in.
        /// </summary>
        public IMetadataManager MetadataManager
        {
            get
            {
                if (this._metaDataManager == null)
                {
                    this._metaDataManager = new MetadataManagerFacade();
                }
                return this._metaDataManager;
            }
        }

        /// <summary>
        /// Returns the instance created with the host; no lazy creation is needed.
        /// </summary>
        public IDRMManagement DRMManager
        {
            get
            {
                return this._DRMManager;
            }
        }

        public IMediaFileInfo MediaFileInfo
        {
            get
            {
                if (this._MediaFileInfo == null)
                {
                    this._MediaFileInfo = new MediaFileInfo();
                }
                return this._MediaFileInfo;
            }
        }

        /// <summary>
        /// The region is read once, when the helper is built, so a region change after the first
        /// read does not reach the lyrics helper.
        /// </summary>
        public ILyricsHelper LyricsHelper
        {
            get
            {
                if (this._LyricsHelper == null)
                {
                    this._LyricsHelper = new LyricsHelper(this.EnvironVar.Region);
                }
                return this._LyricsHelper;
            }
        }

        /// <summary>
        /// The first read runs CheckCommonUtilVersion, which may mark the app as shutting down and
        /// call NormalTerminate. The EnvironVar is still created and returned afterwards. The
        /// constructor reads this property, so the check happens during construction.
        /// </summary>
        public IEnvironVar EnvironVar
        {
            get
            {
                if (this._EnvironVar == null)
                {
                    this.CheckCommonUtilVersion();
                    this._EnvironVar = new EnvironVar();
                }
                return this._EnvironVar;
            }
        }

        public IDragDropHelper DragDropHelper
        {
            get
            {
                if (this._DragDropHelper == null)
                {
                    this._DragDropHelper = new KiesDragDropHelper();
                }
                return this._DragDropHelper;
            }
        }

        public IImageHelper ImageHelper
        {
            get
            {
                if (this._ImageHelper == null)
                {
                    this._ImageHelper = new ImageUtility();
                }
                return this._ImageHelper;
            }
        }

        /// <summary>
        /// Like the other database properties, this passes CoreDBManager, so the first one read
        /// causes the migration.
        /// </summary>
        public IPodcastDB PodcastDB
        {
            get
            {
                if (this._podcastDB == null)
                {
                    this._podcastDB = new PodcastDB(this.CoreDBManager);
                }
                return this._podcastDB;
            }
        }

        /// <summary>
        /// The music, photo and video databases also receive the shared ImageHelper, which this
        /// read creates if it does not exist yet.
        /// </summary>
        public IMusicDB MusicDB
        {
            get
            {
                if (this._musicDB == null)
                {
                    this._musicDB = new MusicDB(this.CoreDBManager, this.ImageHelper);
                }
                return this._musicDB;
            }
        }

        public IPhotoDB PhotoDB
        {
            get
            {
                if (this._photoDB == null)
                {
                    this._photoDB = new PhotoDB(this.CoreDBManager, this.ImageHelper);
                }
                return this._photoDB;
            }
        }

        public IVideoDB VideoDB
        {
            get
            {
                if (this._videoDB == null)
                {
                    this._videoDB = new VideoDB(this.CoreDBManager, this.ImageHelper);
                }
                return this._videoDB;
            }
        }

        /// <summary>
        /// Built on the same shared CoreDBManager as the other media databases.
        /// </summary>
        public IEBookDB EBookDB
        {
            get
            {
                if (this._eBookDB == null)
                {
                    this._eBookDB = new EBookDB(this.CoreDBManager);
                }
                return this._eBookDB;
            }
        }

        public IStoryAlbumDB StoryAlbumDB
        {
            get
            {
                if (this._StoryAlbumDB == null)
                {
                    this._StoryAlbumDB = new StoryAlbumDB(this.CoreDBManager);
                }
                return this._StoryAlbumDB;
            }
        }

        public IDiscAlbumDB DiscAlbumDB
        {
            get
            {
                if (this._discAlbumDB == null)
                {
                    this._discAlbumDB = new DiscAlbumDB(this.CoreDBManager);
                }
                return this._discAlbumDB;
            }
        }

        /// <summary>
        /// Uses the shared core database manager and stores the instance in the public field as
        /// well.
        /// </summary>
        public IDeviceFileDBManager DeviceMediaFileManager
        {
            get
            {
                if (this._deviceMediaFileManager == null)
                {
                    this._deviceMediaFileManager = new DeviceMediaDBManager(this.CoreDBManager);
                }
                return this._deviceMediaFileManager;
            }
        }

        public IFileFormatManager FileFormatManager
        {
            get
            {
                if (this._fileFormatManager == null)
                {
                    this._fileFormatManager = new FileFormat();
                }
                return this._fileFormatManager;
            }
        }

        public ICommonDialog CommonDialog
        {
            get
            {
                if (this._commonDlg == null)
                {
                    this._commonDlg = new Kies.Common.MainUI.CommonDialog();
                }
                return this._commonDlg;
            }
        }

        public IClipboardManager ClipboardManager
        {
            get
            {
                if (this._clipboardManager == null)
                {
                    this._clipboardManager = new ClipboardManager();
                }
                return this._clipboardManager;
            }
        }

        public IStoreManager StoreManager
        {
            get
            {
                if (this._storeManager == null)
                {
                    this._storeManager = new StoreManager(this);
                }
                return this._storeManager;
            }
        }

        /// <summary>
        /// Unlike the other properties, each read builds a new LiveUpdater, replaces the field and
        /// reruns CheckCommonUtilVersion, so CheckPluginUpdate and DownloadPluginUpdate each work
        /// on a different instance.
        /// </summary>
        public ILiveUpdater LiveUpdater
        {
            get
            {
                this.CheckCommonUtilVersion();

                this._liveUpdater = new LiveUpdater(this, ((App)Application.Current).IsKiesFullMode);
                return this._liveUpdater;
            }
        }

        //FUS 관련
        public IFUSLog FUSLog
        {
            get
            {
                if (this._fUSLog == null)
                {
                    this._fUSLog = new Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.Log();
                }
                return this._fUSLog;
            }
        }

        public IFUSUpdateDeviceInfo FUSUpdateDeviceInfo
        {
            get
            {
                if (this._fUSUpdateDeviceInfo == null)
                {
                    this._fUSUpdateDeviceInfo = new UpdateDeviceInfo();
                }
                return (this._fUSUpdateDeviceInfo);
            }
        }

        /// <summary>
        /// The firmware information and exception objects are shared by every caller once created,
        /// so a value written by one caller is what the next caller reads.
        /// </summary>
        public IFUSFirmwareUpdateInfo FirmwareUpdateInfo
        {
            get
            {
                if (this._firmwareUpdateInfo == null)
                {
                    this._firmwareUpdateInfo = new FirmwareUpdateInfo();
                }
                return (this._firmwareUpdateInfo);
            }
        }

        /// <summary>
        /// Starts as an Unknown error with an empty message; callers get this shared instance back
        /// on each later read.
        /// </summary>
        public IFUSFirmwareException FUSFirmwareException
        {
            get
            {
                if (this._fUSFirmwareException == null)
                {
                    this._fUSFirmwareException = new FirmwareUpdateInfo.FirmwareException(ErrorType.Unknown, "");
                }
                return (this._fUSFirmwareException);
            }
        }

        public IFUSFileDownloaderFromServer FUSFileDownloaderFromServer
        {
            get
            {
                if (this._fUSFileDownloaderFromServer == null)
                {
                    this._fUSFileDownloaderFromServer = new FileDownloaderFromServer();
                }
                return (this._fUSFileDownloaderFromServer);
            }
        }

        /// <summary>
        /// Passes the _fUSUpdateDeviceInfo field itself, which is still null until the
        /// FUSUpdateDeviceInfo property has been read once, and the value at that moment stays with
        /// this downloader.
        /// </summary>
        public IFUSFileDownloaderFromServer FUSFileDownloaderFromServer_localTest
        {
            get
            {
                if (this._fUSFileDownloaderFromServer_localTest == null)
                {
                    this._fUSFileDownloaderFromServer_localTest = new FileDownloaderFromServer(this._fUSUpdateDeviceInfo);
                }
                return (this._fUSFileDownloaderFromServer_localTest);
            }
        }

        // EPubConverter
        public IEPubConverter EPubConverter
        {
            get
            {
                if (this._ePubConverter == null)
                {
                    this._ePubConverter = new EPubConverter();
                }
                return (this._ePubConverter);
            }
        }

        /// <summary>
        /// A plain flag; nothing in this class reads it beyond returning it.
        /// </summary>
        public bool IsFusAgentBlocking
        {
            get { return this._IsFusAgentBlocking; }
            set { this._IsFusAgentBlocking = value; }
        }

        /// <summary>
        /// Reads the flag from the running App each time, without caching, so it follows changes
        /// made on the App.
        /// </summary>
        public bool IsKiesBATMode
        {
            get
            {
                return ((App)Application.Current).IsKiesBATMode;
            }
        }

        public bool IsWifiScreenShow
        {
            get
            {
                return ((App)Application.Current).IsWifiScreenShow;
            }
        }

        /// <summary>
        /// Set by LoadDummyPluginConfiguration just before the dummy store plug-in is constructed
        /// with this host, so the value is already in place while that constructor runs.
        /// </summary>
        string _DummyPluginName = "";
        public string DummyPluginName
        {
            get { return this._DummyPluginName; }
            set { this._DummyPluginName = value; }
        }

        /// <summary>
        /// Unlike IsKiesBATMode and IsWifiScreenShow, this tolerates a missing application object
        /// and reports false. The lazy player and play manager then stay null.
        /// </summary>
        public bool IsKiesFullMode
        {
            get
            {
                if ((App)Application.Current == null)
                    return false;
                return ((App)Application.Current).IsKiesFullMode;
            }
        }

        public bool IsAuthorWork
        {
            get { return this._IsAuthorWork; }
            set { this._IsAuthorWork = value; }
        }

        public bool IsSupportStoryAlbum
        {
            get { return this._IsSupportStoryAlbum; }

            set
            {
                // A repeated assignment of the same value does nothing, so the plug-in folder load
                // below runs only on a real change.
                if (this._IsSupportStoryAlbum == value)
                    return;
                this._IsSupportStoryAlbum = value;

                // Runs on both true and false changes and loads the story album plug-in folder
                // through LoadPartPlugin. The constructor writes the field directly, so the
                // initial registry value does not trigger this load.
                LoadPartPlugin("StoryAlbumManager");
            }
        }
        
        /// <summary>
        /// Set by the connect handler when a device appears during detect time or while the
        /// connection guide is shown. It is cleared once a real, non-dummy device host is added.
        /// LoadPluginConfiguration() reads it to decide whether to open the device host node.
        /// </summary>
        bool _isExistPreConnectedDevice = false;
        public bool IsExistPreConnectedDevice
        {
            get { return _isExistPreConnectedDevice; }
            set { _isExistPreConnectedDevice = value; }
        }

        /// <summary>
        /// Starts true. While true, the connect handler treats every connect as pre-connected and
        /// may load the device-host XML for a dummy device.
        /// </summary>
        bool _isDeviceDetectTime = true;
        public bool IsDeviceDetectTime
        {
            get { return _isDeviceDetectTime; }
            set { _isDeviceDetectTime = value; }
        }

        /// <summary>
        /// Created unsignaled, so DownloadPluginUpdate blocks its calling thread until some code
        /// calls Set on this event. Being a manual-reset event, it stays signaled after that and
        /// later waits return at once.
        /// </summary>
        ManualResetEvent _pluginHostLiveUpdateFinishEvent = null;
        public ManualResetEvent PluginHostLiveUpdateFinishEvent 
        {
            get 
            {
                if (this._pluginHostLiveUpdateFinishEvent == null)
                {
                    this._pluginHostLiveUpdateFinishEvent = new ManualResetEvent(false);
                }

                return this._pluginHostLiveUpdateFinishEvent; 
            }
        }

        #endregion IPluginHost member

        /// <summary>
        /// If the App is already shutting down, every field keeps its default value, including
        /// _allshareCenter and the story album flag.
        /// </summary>
        public KiesPluginHost()
        {
            if (((App)Application.Current).IsShutDown)
            {
                return;
            }

            // The first read of EnvironVar here runs the util-version check. If that check starts
            // a shutdown, construction still goes on with the locale, logging and sharing-center
            // setup below.
            Kies.Locale.Resources.Res.Culture = new CultureInfo(this.EnvironVar.Locale);
            Kies.Interface.Util.KiesLogger.InitLogLevel(RegistryManager.LogLevel);
            OBRARENLogger.Log("PluginHost SDK Version:" + this.EnvironVar.SDKVersion);

            // The sharing center is created eagerly, so it can raise device events from the start;
            // AllShareCenter only creates one again if this did not run or after CloseHostService.
            if (this._allshareCenter == null)
            {
                this._allshareCenter = new AllShareCenter(this);
                this._allshareCenter.DeviceConnected += AllShareCenter_DeviceConnected;
                this._allshareCenter.DeviceDisconnected += AllShareCenter_DeviceDisconnected;
            }

            // The registry value under the root path, with a default of 0: 0 gives false and any
            // other number gives true. The field is written directly, so the property setter's
            // plug-in load does not run here.
            if (RegistryManager.GetValue(@"", "IsSupportStoryAlbum", 0) == 0)
                this._IsSupportStoryAlbum = false;
            else
                this._IsSupportStoryAlbum = true;
        }

        #region Load Other Plugins
        /// <summary>
        /// Both COM registrations must succeed before the device center is created. If either
        /// fails, this returns with no device events wired. Handlers are added on each call, so
        /// calling twice subscribes twice. Once wired, the disc watch starts and the devices
        /// already connected are looked for.
        /// </summary>
        public void LoadPluginCoreModule()
        {
            // The device-manager registration (true) is checked first; if it fails, the
            // file-service registration (false) is not tried at all.
            if (this._deviceCenter == null)
            {
                if (!RegisterCOMDeviceManagerIfNotRegistered(true))
                    return;
                if (!RegisterCOMDeviceManagerIfNotRegistered(false))
                    return;
                this._deviceCenter = new DeviceCenter(this);
            }
            // Handlers are attached before the two calls below, so any connect or disc events
            // raised while scanning for devices and drives reach them.
            _deviceCenter.OnDeviceConnected += this.DeviceServiceCenter_OnDeviceConnected;
            _deviceCenter.OnDeviceDisconnected += this.DeviceCenter_OnDeviceDisconnected;
            _deviceCenter.OnDeviceUnLocked += this.DeviceServiceCenter_OnDeviceUnLocked; 
            _deviceCenter.OnDiscInsertedEvent += this.DeviceCenter_OnDiscInsertedEvent;
            _deviceCenter.OnDiscEjectedEvent += this.DeviceCenter_OnDiscEjectedEvent;
            _deviceCenter.InitDiscManagement();
            _deviceCenter.FindConnectedDevice();
        }

        private void PreloadModule()
        {
        }
        #endregion

        /// <summary>
        /// Raises PluginUnloadingEvent before UnloadPlugin, so listeners still see a loaded
        /// plug-in, and removes it from the tree last. An eject on a drive with no matching host
        /// does nothing.
        /// </summary>
        private void DeviceCenter_OnDiscEjectedEvent(string driveLetter, bool isAudioCD)
        {
            DeviceHostVM deviceHostVM = _pluginTree.FindDiscDeviceHostVM(driveLetter);
            if (deviceHostVM == null)
                return;

            if (PluginUnloadingEvent != null)
            {
                PluginUnloadingEvent(deviceHostVM.Plugin);
            }
            deviceHostVM.Plugin.UnloadPlugin();

            _pluginTree.RemovePlugin(deviceHostVM.Plugin);
        }

        /// <summary>
        /// Disc hosts are only created in full mode. The first insert loads the default disc-host
        /// XML; if that still leaves the description empty, the insert is only logged.
        /// </summary>
        private void DeviceCenter_OnDiscInsertedEvent(string driveLetter, bool isAudioCD)
        {
            if (!this.IsKiesFullMode)
                return;

            if (this._discHostPluginInfo == null)
            {
                LoadPluginConfiguration(DEFAULT_DISCHOST_XML_FILENAME);
            }

            if (this._discHostPluginInfo == null)
            {
                KiesLogger.Log("[DiscManager] DiscPluginLoad Fail");
                return;
            }

            // BeginInvoke queues the work on the application dispatcher and returns at once. The
            // plug-in is therefore built and added to the tree on that thread, after this handler
            // has returned.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    try
                    {
                        IDiscHost discHost = (IDiscHost)Activator.CreateInstance(this._discHostPluginInfo.PluginType, new object[] { this });
                        discHost.PluginInfo = this._discHostPluginInfo;
                        // PluginInfo is the one shared _discHostPluginInfo object, so this line
                        // sets DeviceHost as its category for every disc host created from it.
                        discHost.PluginInfo.CategoryType = PluginCategoryEnum.DeviceHost;

                        // When the event already reports an audio CD, the drive letter is handed
                        // to the host. Otherwise the host checks the drive itself and is dropped,
                        // not added, if the drive holds no audio CD.
                        if (!isAudioCD)
                        {
                            if (!discHost.IsAudioCD(driveLetter))
                            {
                                OBRARENLogger.Log(driveLetter + ":\\ not AudioCD.");
                                return;
                            }
                        }
                        else
                        {
                            discHost.DriveLetter = driveLetter;
                        }

                        this._pluginTree.AddPlugin(discHost);
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log(ex.ToString());
                    }
                }));
        }

        /// <summary>
        /// Both the tree and the helper must be non-null. A helper with no matching host in the
        /// tree changes nothing.
        /// </summary>
        private void DeviceCenter_OnDeviceDisconnected(IDeviceHelper deviceHelper)
        {
            if(this._pluginTree!= null && deviceHelper != null)
            {
                DeviceHostVM deviceHostVM = this._pluginTree.FindDeviceHostVM(deviceHelper);

                if (deviceHostVM != null)
                {
                    // Measured before removal: with one device host listed and a device host
                    // currently selected, removing it would leave no device selection. For
                    // example, with a count of 1 while viewing that device, the default plug-in is
                    // expanded after removal.
                    bool hasLastDeviceItem = false;
                    int devicelistCount = _pluginTree.GetDeviceHostVMCount();
                    if ((devicelistCount == 1) && (this.PluginTree.CurrentPlugin is IDeviceHost))
                    {
                        hasLastDeviceItem = true;
                    }

                    // The guide refresh runs whether or not removal throws, so the connection
                    // guide can come back after the last device is gone.
                    try
                    {
                        this._pluginTree.RemovePlugin(deviceHostVM.Plugin);

                        this.RefreshDeviceConnectionGuidePlugin();
                    }
                    catch
                    {
                        this.RefreshDeviceConnectionGuidePlugin();
                    }
                    
                    if (hasLastDeviceItem == true)
                        this._pluginTree.ExpandDefaultPlugin();
                }
                
            }
        }

        /// <summary>
        /// Finds the host by reference equality of its DeviceHelper within the DeviceHost category.
        /// The break leaves only the inner loop, and the type check skips the other categories.
        /// </summary>
        private void DeviceServiceCenter_OnDeviceUnLocked(IDeviceHelper deviceHelper)
        {
            IDeviceHost item;
            try
            {
                foreach (PluginCategoryVM pluginCategoryVM in this._pluginTree.PluginCategoryVMList)
                {
                    if (pluginCategoryVM.CategoryType == PluginCategoryEnum.DeviceHost)
                    {
                        foreach (PluginTreeItemVM pluginVm in pluginCategoryVM.Children)
                        {
                            item = pluginVm.DataContext as IDeviceHost;

                            if (item != null && item.DeviceHelper == deviceHelper)
                            {
                                item.DeviceUnLockView();

                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                OBRARENLogger.Log("[Plugin Host] DeviceServiceCenter_OnDeviceUnLocked" + exception.ToString());
            }
        }
       
        /// <summary>
        /// Order matters here: the pre-connected flag is set first, then the host is created, added
        /// to the tree and given its device plug-ins, and finally the connection guide is
        /// refreshed.
        /// </summary>
        private void DeviceServiceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
           // A connect during detect time, or while the guide plug-in is the current one, counts
           // as a device that was present at start-up, so the start-up expansion later opens the
           // device node.
           if (this.IsDeviceDetectTime || this.PluginTree.CurrentPlugin == this._pluginTree.GetDeviceConnectionGuidePlugin())
            {
                if (!this.IsExistPreConnectedDevice)
                    this.IsExistPreConnectedDevice = true;                   
            }

            try
            {
                // The device-host XML is loaded lazily, and only for a dummy device during detect
                // time. Outside those cases, a missing description makes the check below return
                // without adding a host.
                if (this._deviceHostPluginInfo == null && deviceHelper.Device.IsDummyDevice && this.IsDeviceDetectTime)
                {
                    LoadPluginConfiguration(DEFAULT_DEVICEHOST_XML_FILENAME);
                }

                if (this._deviceHostPluginInfo == null || deviceHelper == null)
                {
                    return;
                }

                IDeviceHost deviceHost = (IDeviceHost)Activator.CreateInstance(this._deviceHostPluginInfo.PluginType, new object[] { this });
                deviceHost.PluginInfo = this._deviceHostPluginInfo;
                deviceHost.DeviceHelper = deviceHelper;

                // The connecting message is shown only for a dummy device that already has a name;
                // it is registered on this host's main progress manager.
                if (!string.IsNullOrEmpty(deviceHost.DeviceHelper.DeviceName) && deviceHost.DeviceHelper.Device.IsDummyDevice)
                {
                    deviceHost.PluginHost.ProgressManager.RegisterMessage(string.Format(Res.MSG_DeviceConnecting, deviceHost.DeviceHelper.DeviceName));
                }

                // The host must be in the tree before LoadDevicePlugin, because that method adds
                // the device plug-ins under it through the tree.
                this._pluginTree.AddPlugin(deviceHost);

                // Each connect builds a new host instance from the one shared description;
                // LoadDevicePlugin then adds the device plug-ins this device supports.
                deviceHost.LoadDevicePlugin();

                this.RefreshDeviceConnectionGuidePlugin();

                // Only a real device clears the pre-connected flag; a dummy device leaves it set
                // for the start-up expansion.
                if (this.IsExistPreConnectedDevice && !deviceHelper.Device.IsDummyDevice)
                    this.IsExistPreConnectedDevice = false;
            }
            catch (System.Exception exception)
            {
                OBRARENLogger.Log("[Plugin Host] DeviceServiceCenter_OnDeviceConnected" + exception.ToString());
            }
        }

        /// <summary>
        /// Decides whether the connection guide, a device host whose DeviceHelper is null, must be
        /// in the tree. Both the tree and the device-host description must exist first.
        /// </summary>
        public void RefreshDeviceConnectionGuidePlugin()
        {
            if (this._pluginTree == null)
                return;

            if (this._deviceHostPluginInfo == null)
                return;

            int devicelistCount = _pluginTree.GetDeviceHostVMCount();
            // A new instance is created on every call, even when it is not added, because
            // IsFusInProgress is read from it.
            IDeviceHost deviceConnectionGuideplugin = (IDeviceHost)Activator.CreateInstance(this._deviceHostPluginInfo.PluginType, new object[] { this });
            // With no device hosts, or with a firmware update running, the guide is added. During
            // an update it is also locked against cancel and selected, so the selection cannot
            // move away.
            if (devicelistCount == 0 || deviceConnectionGuideplugin.IsFusInProgress)
            {
                deviceConnectionGuideplugin.PluginInfo = this._deviceHostPluginInfo;
                deviceConnectionGuideplugin.DeviceHelper = null; // "DeviceConnectionGuide" is controlled by DeviceHelper null.                

                this._pluginTree.AddPlugin(deviceConnectionGuideplugin);
                if (deviceConnectionGuideplugin.IsFusInProgress)
                {
                    // should have lock to change selected plugin
                    deviceConnectionGuideplugin.IsLoadingNonCancelable = true;
                    this._pluginTree.GotoPlugin(deviceConnectionGuideplugin);
                    return;
                }
                else if (_pluginTree.CurrentPlugin == null
                         && (Settings.Default.CurrentPlugin.ToString().Contains("Device")
                         || (Settings.Default.CurrentPlugin.ToString().Contains("PhonebookPlugin"))))
                {  // when every device is disconnected, redirect current plugin to device connection guide plugin.
                    // The guide is selected only when nothing is selected and the saved plug-in
                    // name contains Device or PhonebookPlugin, meaning the user had been on a
                    // device page.
                    this._pluginTree.GotoPlugin(deviceConnectionGuideplugin);
                    return;
                }
            }
            else
            {
                // With hosts present and no update running, the old guide is kept while it reports
                // an update in progress. Otherwise it is removed only when the count is 2 or more;
                // at exactly 1 it stays.
                IPlugin deviceConnectionGuideplugin_Old = _pluginTree.GetDeviceConnectionGuidePlugin();
                if (deviceConnectionGuideplugin_Old != null && deviceConnectionGuideplugin_Old is IDeviceHost)
                {
                    if (((IDeviceHost)deviceConnectionGuideplugin_Old).IsFusInProgress)
                    {
                        return;
                    }
                    else if (devicelistCount > 1)
                    {
                        this._pluginTree.RemovePlugin(deviceConnectionGuideplugin_Old);
                    }
                }
            }
        }

        #region Other Plugin Process
        /// <summary>
        /// Raised through SplashWindowClosed; a subscriber list that is empty makes the call do
        /// nothing.
        /// </summary>
        public event System.Action OnSplashWindowClosed;
        public void SplashWindowClosed()
        {
            if (this.OnSplashWindowClosed != null)
                this.OnSplashWindowClosed();
        }

        /// <summary>
        /// Raised before UnloadPlugin on disc eject and in lite-mode unload. NormalTerminate raises
        /// it for every plug-in without unloading any of them.
        /// </summary>
        public event Action<IPlugin> PluginUnloadingEvent;
        public void ExpandPlugin(IDeviceHost deviceHost)
        {
            this._pluginTree.ExpandPlugin(deviceHost);
        }

        /// <summary>
        /// For each device host already in the tree, device events are re-attached and the device
        /// plug-ins loaded. This includes the guide host, whose null DeviceHelper makes
        /// LoadDevicePlugin skip the adding step.
        /// </summary>
        public void FullModeLoadDeviceHost()
        {
            foreach (PluginCategoryVM pluginCategoryVM in this._pluginTree.PluginCategoryVMList)
            {
                if (pluginCategoryVM.CategoryType == PluginCategoryEnum.DeviceHost)
                {
                    foreach (PluginTreeItemVM pluginVm in pluginCategoryVM.Children)
                    {
                        IDeviceHost deviceHost = pluginVm.DataContext as IDeviceHost;

                        if (deviceHost != null)
                        {
                            deviceHost.AddDeviceEvent();
                            this.LoadDevicePlugin(deviceHost);
                        }
                    }
                }
            }
        }

        public void ExpandDevicePlugin()
        {
            if (this._pluginTree != null)
                this._pluginTree.ExpandDevicePlugin();
        }

        // Notsupportlist is used when death/resurrection.
        List<KiesPluginInfo> _NotsupportPluginLists = new List<KiesPluginInfo>();
        /// <summary>
        /// Maps each device host to the device plug-in descriptions its device did not support at
        /// load time; ReLoadDevicePlugin later tries those again.
        /// </summary>
        Dictionary<IDeviceHost, List<KiesPluginInfo>> _dicNotSupportPlugins = new Dictionary<IDeviceHost, List<KiesPluginInfo>>();
        /// <summary>
        /// DevicePluginAddCompleteEvent fires on every call, even for a guide, dummy or
        /// foreign-classic host that got no plug-ins.
        /// </summary>
        public void LoadDevicePlugin(IDeviceHost deviceHost)
        {
            if (deviceHost.DeviceHelper != null && !deviceHost.DeviceHelper.Device.IsDummyDevice && !deviceHost.DeviceHelper.Device.IsForeignClassic)
            {
                // _NotsupportPluginLists gets a fresh list here, which is then stored by
                // reference in the dictionary, so each host keeps its own entry.
                this._NotsupportPluginLists = new List<KiesPluginInfo>();

                foreach (KiesPluginInfo info in this.DevicePluginList)
                {
                    AddDevicePlugin(deviceHost, info, false);
                }

                // If the same host is loaded twice, the first list stays in the dictionary and the
                // list from the second pass is dropped.
                if (!this._dicNotSupportPlugins.ContainsKey(deviceHost))
                    this._dicNotSupportPlugins.Add(deviceHost, this._NotsupportPluginLists);
            }
            if(this.DevicePluginAddCompleteEvent != null)
            {
                this.DevicePluginAddCompleteEvent();
            }
        }

        /// <summary>
        /// Retries once with isReload true, so entries that are still unsupported are not added
        /// again to _NotsupportPluginLists. That list belongs to whichever host loaded last.
        /// </summary>
        public void ReLoadDevicePlugin(IDeviceHost deviceHost)
        {
            if (this._dicNotSupportPlugins.Count > 0 && this._dicNotSupportPlugins.ContainsKey(deviceHost))
            {
                List<KiesPluginInfo> list = this._dicNotSupportPlugins[deviceHost];
                foreach (KiesPluginInfo info in list)
                {
                    AddDevicePlugin(deviceHost, info, true);
                }

                // The entry is removed after the retry, so a second reload for the same host finds
                // nothing and does nothing.
                this._dicNotSupportPlugins.Remove(deviceHost);
            }
        }

        /// <summary>
        /// Drops the host's pending unsupported list without retrying any of it.
        /// </summary>
        public void RemovePluginDic(IDeviceHost deviceHost)
        {
            if (this._dicNotSupportPlugins.Count > 0 && this._dicNotSupportPlugins.ContainsKey(deviceHost))
            {
                this._dicNotSupportPlugins.Remove(deviceHost);
            }
        }

        /// <summary>
        /// Creates one device plug-in from a description for one host. A supported description
        /// yields a plug-in in the tree; on the first pass an unsupported one is remembered for
        /// ReLoadDevicePlugin.
        /// </summary>
        private void AddDevicePlugin(IDeviceHost deviceHost, KiesPluginInfo devicePluginInfo, bool isReload)
        {
            // A firmware-only device gets no device plug-ins, and nothing is recorded as
            // unsupported either, so a reload has nothing to retry.
            if (deviceHost != null && deviceHost.DeviceHelper != null
                && deviceHost.DeviceHelper.Device != null && deviceHost.DeviceHelper.Device.IsFirmwareOnly)
            {
                //OnlyDownloadDevice return
                return;
            }

            if (devicePluginInfo == null || devicePluginInfo.PluginType == null)
            {
                if (devicePluginInfo.PluginName != null)
                    KiesLogger.Log(devicePluginInfo.PluginName + "을 로딩하는데 문제가 있습니다.");
                return;
            }

            // The device reports support per service type. When it does not, and this is not a
            // reload, the description goes to the host's not-supported list in the last branch.
            if (deviceHost != null && deviceHost.DeviceHelper != null
                && devicePluginInfo != null && deviceHost.DeviceHelper.CheckSupportApp(devicePluginInfo.DeviceServiceType))
            {
                if (devicePluginInfo.PluginType == null)
                {
                    if (devicePluginInfo.PluginName != null)
                        KiesLogger.Log(devicePluginInfo.PluginName + "을 로딩하는데 문제가 있습니다.");
                    return;
                }

                try
                {
                    if (deviceHost == null)
                        return;

                    if (deviceHost.DevicePluginList != null)
                    {
                        foreach (IPlugin curPlugin in deviceHost.DevicePluginList)
                        {
                            // Duplicates are found by comparing the description's PluginName with
                            // each existing plug-in's ToString(); a match stops here so a host
                            // never gets the same plug-in twice.
                            if (curPlugin != null && !string.IsNullOrEmpty(devicePluginInfo.PluginName) && devicePluginInfo.PluginName.Equals(curPlugin.ToString()))
                            {
                                KiesLogger.Log(devicePluginInfo.PluginName + "이미 존재하는 플러그인입니다.");
                                return;
                            }
                        }
                    }
                    // Device plug-ins take both the host and the device host in their constructor,
                    // unlike top-level plug-ins, which take only the host.
                    IDevicePlugin devicePlugin = (IDevicePlugin)Activator.CreateInstance(devicePluginInfo.PluginType, new object[] { this, deviceHost });

                    if (devicePlugin != null)
                    {
                        devicePlugin.PluginInfo = devicePluginInfo;

                        if (!deviceHost.DeviceHelper.CheckSupportApp(devicePlugin.PluginInfo.DeviceServiceType))
                            return;

                        // A story album plug-in is not added for a device connected in web-server
                        // mode.
                        if ((devicePlugin.PluginInfo.DeviceServiceType == DeviceServiceEnum.STORYALBUM) && (deviceHost.DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.WEBSERVER))
                            return;

                        // The first story album plug-in seen while support is off writes 1 to the
                        // registry and sets the property. The setter then loads the
                        // StoryAlbumManager folder that the start-up scan skipped.
                        if (this.IsSupportStoryAlbum == false && devicePlugin.PluginInfo.DeviceServiceType == DeviceServiceEnum.STORYALBUM)
                        {
                            RegistryManager.SetValue("", "IsSupportStoryAlbum", 1, RegistryValueKind.DWord);
                            this.IsSupportStoryAlbum = true;
                        }
                        if (this._pluginTree != null)
                            this._pluginTree.AddDevicePlugin(devicePlugin);
                    }
                }
                catch (System.Exception ex)
                {
                    if (devicePluginInfo != null && devicePluginInfo.PluginName != null)
                        KiesLogger.Log(devicePluginInfo.PluginName + " loading failed.\n");
                    KiesLogger.Log(ex.ToString());
                }
            }
            else if (isReload == false && this._NotsupportPluginLists != null)
            {
                this._NotsupportPluginLists.Add(devicePluginInfo);
            }
        }

        /// <summary>
        /// Reads the EBookTest value under the app's key in HKEY_CURRENT_USER and compares it
        /// upper-cased with TRUE, so any casing of true counts. A missing key or value gives false.
        /// </summary>
        private bool IsSetEBookTestValue()
        {
            RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0");

            bool bEBookTest = false;

            if (k != null)
            {
                string reg_EBookTest = k.GetValue("EBookTest", "false").ToString();

                if (reg_EBookTest.ToUpper().CompareTo("TRUE") == 0)
                {
                    bEBookTest = true;
                }
                else
                {
                    bEBookTest = false;
                }

                k.Close();
            }

            if (!bEBookTest)
                return false;

            return true;
        }

        /// <summary>
        /// Scans every subfolder of Plugins once, then refreshes the connection guide and chooses
        /// which tree node to open first.
        /// </summary>
        public void LoadPluginConfiguration()
        {
            if (this.IsKiesFullLoaded)
            {
                return;
            }
            // The flag is set before the scan, so re-entry during the scan in full mode returns at
            // once.
            if (((App)Application.Current).IsKiesFullMode)
            {
                this.IsKiesFullLoaded = true;
            }


            // Plugin settings
            if (Directory.Exists("Plugins"))
            {
                DirectoryInfo pluginFolder = new DirectoryInfo("Plugins");
                string[] plugins = Directory.GetDirectories(pluginFolder.FullName);

                foreach (string pluginDirName in plugins)
                {
                    // Load device host plugin
                    if (!((App)Application.Current).IsKiesFullMode)
                    {
                        // In lite mode only folders whose path contains DeviceHost are read; the
                        // check is case-sensitive on the full folder path.
                        if (pluginDirName.Contains("DeviceHost"))
                        {
                            string[] deviceHostFiles = Directory.GetFiles(pluginDirName, "*.xml");

                            foreach (string pluginConfig in deviceHostFiles)
                            {
                                this.LoadPluginConfiguration(pluginConfig);
                            }

                        }
                    }
                    else if (this.IsSupportStoryAlbum == false && pluginDirName.Contains("StoryAlbumManager"))
                        continue;
                    else if (pluginDirName.ToLower().Contains("podcastservice") || pluginDirName.ToLower().Contains("musicstore") || pluginDirName.ToLower().Contains("astore"))
                    {
                        // A store folder joins as the story album folder does: a store whose
                        // plug-in has not been downloaded gets the dummy store's entry.
                        LoadPartPlugin(Path.GetFileName(pluginDirName));
                    }
                    else
                    {
                        // Each XML in the folder is loaded in the order Directory.GetFiles returns
                        // them. The device-host and disc-host fields accept only their first
                        // description, so a folder with two of them keeps whichever file comes
                        // first.
                        string[] deviceHostFiles = Directory.GetFiles(pluginDirName, "*.xml");

                        if (deviceHostFiles.Length == 1)
                        {
                            foreach (string pluginConfig in deviceHostFiles)
                            {
                                if (!pluginDirName.ToLower().Contains("podcastservice") && !pluginDirName.ToLower().Contains("musicstore") && !pluginDirName.ToLower().Contains("astore"))
                                    this.LoadPluginConfiguration(pluginConfig);
                            }
                        }
                        else
                        {
                            foreach (string pluginConfig in deviceHostFiles)
                            {
                                if (!pluginDirName.ToLower().Contains("podcastservice") && !pluginDirName.ToLower().Contains("musicstore") && !pluginDirName.ToLower().Contains("astore"))
                                    this.LoadPluginConfiguration(pluginConfig);
                            }
                        }
                    }
                }
            }
            // Runs after the scan because the guide needs the device-host description that the
            // scan may just have loaded.
            this.RefreshDeviceConnectionGuidePlugin();

            // Expand plugin tree nodes
            string lastSelectedPluginName = string.Empty;
            // The start-up plug-in name from the App wins over the saved setting; with neither,
            // the default plug-in is expanded.
            if (!string.IsNullOrEmpty(((App)Application.Current).StartWithPluginName))
            {
                lastSelectedPluginName = ((App)Application.Current).StartWithPluginName;
            }
            else if (!string.IsNullOrEmpty(Settings.Default.CurrentPlugin))
            {
                lastSelectedPluginName = Settings.Default.CurrentPlugin;
            }

            if (string.IsNullOrEmpty(lastSelectedPluginName))
            {
                this._pluginTree.ExpandDefaultPlugin();
                return;
            }

            // A quick launch opens the store category on its store plug-in. If the store is not in
            // the tree, the code moves on to the device and last-selected checks.
            if (((App)Application.Current).IsLaunchQuavilorApps)
            {
                //Quavilor Apps Quick connect launch time
                PluginVM launchStore = this._pluginTree.FindPluginVM("Kies.Plugin.AStore.AStorePlugin");

                if (launchStore != null)
                {
                    PluginCategoryVM launchStoreCategory = launchStore.Parent as PluginCategoryVM;

                    if (launchStoreCategory != null)
                    {
                        this._pluginTree.ExpandPluginCategory(launchStoreCategory._pluginCategory.Type, launchStore.Plugin);
                        return;
                    }
                }
            }

            // With a pre-connected device, only the device host node is tried; if it is not found,
            // the default is expanded and the last-selected plug-in is not tried.
            if (this.IsExistPreConnectedDevice)
            {
                PluginVM deviceHost = this._pluginTree.FindPluginVM("Kies.Plugin.DeviceHost.DeviceHost");

                if (deviceHost != null)
                {
                    PluginCategoryVM deviceHostCategory = deviceHost.Parent as PluginCategoryVM;

                    if (deviceHostCategory != null)
                    {
                        this._pluginTree.ExpandPluginCategory(deviceHostCategory._pluginCategory.Type, deviceHost.Plugin);
                        return;
                    }
                }
            }
            else
            {
                PluginVM expandTarget = this._pluginTree.FindPluginVM(lastSelectedPluginName);

                if (expandTarget != null)
                {
                    PluginCategoryVM expandTargetCategory = expandTarget.Parent as PluginCategoryVM;

                    if (expandTargetCategory != null)
                    {
                        this._pluginTree.ExpandPluginCategory(expandTargetCategory._pluginCategory.Type, expandTarget.Plugin);
                        return;
                    }
                }
            }

            // Reached when no target plug-in was found in the tree or its parent is not a category
            // view model.
            this._pluginTree.ExpandDefaultPlugin();
        }


        /// <summary>
        /// Parses the description and creates an instance to test IsServiceAvailable and attach the
        /// description. The instance is not added to the tree, and no SDK version check runs here.
        /// </summary>
        public bool SePlugintSelectIndex(string pluginConfigXMLFileName)
        {
            // Load device host plugin
            if (!File.Exists(pluginConfigXMLFileName))
            {
                return false;
            }

            KiesPluginInfo pluginInfo = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(KiesPluginInfo));
                using (TextReader tr = new StreamReader(pluginConfigXMLFileName))
                {
                    pluginInfo = xmlSerializer.Deserialize(tr) as KiesPluginInfo;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            if (pluginInfo != null)
            {
                try
                {
                    // A parse failure or a missing file returns before this point; an exception
                    // from creation is only printed to the console.
                    IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginInfo.PluginType, new object[] { this });

                    if (!plugin.IsServiceAvailable)
                        return false;

                    plugin.PluginInfo = pluginInfo;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            return false;
        }

        /// <summary>
        /// Removes a plug-in by its XML description. A missing file or a parse error returns false
        /// before any plug-in is touched.
        /// </summary>
        public bool UnLoadPluginConfiguration(string pluginConfigXMLFileName)
        {

            // Load device host plugin
            if (!File.Exists(pluginConfigXMLFileName))
            {
                return false;
            }

            KiesPluginInfo pluginInfo = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(KiesPluginInfo));
                using (TextReader tr = new StreamReader(pluginConfigXMLFileName))
                {
                    pluginInfo = xmlSerializer.Deserialize(tr) as KiesPluginInfo;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            if (pluginInfo != null)
            {
                try
                {
                    IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginInfo.PluginType, new object[] { this });

                    if (!plugin.IsServiceAvailable)
                        return false;

                    plugin.PluginInfo = pluginInfo;
                    // RemovePlugin receives a newly created instance, not one taken from the tree,
                    // so which entry goes depends on how the tree matches plug-ins.
                    this._pluginTree.RemovePlugin(plugin);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            return false;
        }
        /// <summary>
        /// Removes the dummy plug-in standing for a store, then selects matching items in the
        /// ContentsSharing category.
        /// </summary>
        public bool UnLoadDummyPluginConfiguration(string pluginConfigXMLFileName, string dummystr, string dummydlltypestr)
        {

            // Load device host plugin
            if (!File.Exists(pluginConfigXMLFileName))
            {
                return false;
            }

            KiesPluginInfo pluginInfo = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(KiesPluginInfo));
                using (TextReader tr = new StreamReader(pluginConfigXMLFileName))
                {
                    pluginInfo = xmlSerializer.Deserialize(tr) as KiesPluginInfo;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            if (pluginInfo != null)
            {
                try
                {
                    IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginInfo.PluginType, new object[] { this });

                    if (!plugin.IsServiceAvailable)
                        return false;

                    plugin.PluginInfo = pluginInfo;
                    this._pluginTree.RemoveDummyPlugin(plugin, dummystr);

                    try
                    {
                        foreach (PluginCategoryVM pluginCategoryVM in this._pluginTree.PluginCategoryVMList)
                        {
                            if (pluginCategoryVM.CategoryType == PluginCategoryEnum.ContentsSharing)
                            {
                                foreach (PluginTreeItemVM pluginVm in pluginCategoryVM.Children)
                                {
                                    // The item text is lower-cased before the test but
                                    // dummydlltypestr is not, so only a lower-case argument can
                                    // match. Every matching item is selected, not just the first
                                    // one.
                                    if (pluginVm.DataContext.ToString().ToLower().Contains(dummydlltypestr))
                                        pluginVm.IsSelected = true;
                                }
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        OBRARENLogger.Log("[Plugin Host] DeviceServiceCenter_OnDeviceUnLocked" + exception.ToString());
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            return false;
        }
        /// <summary>
        /// Looks for the dummy store description in any folder whose path contains
        /// DummyStorePlugin. If a matching folder lacks the XML, false is returned at once. Parse
        /// errors are ignored, and with several folders the last one parsed wins.
        /// </summary>
        public bool LoadDummyPluginConfiguration(string dummyPluginName)
        {
            DirectoryInfo pluginFolder = new DirectoryInfo("Plugins");
            string[] plugins = Directory.GetDirectories(pluginFolder.FullName);

            KiesPluginInfo pluginInfo = null;

            foreach (string pluginDirName in plugins)
            {
                if (pluginDirName.Contains("DummyStorePlugin"))
                {
                    // Load device host plugin
                    if (!File.Exists(pluginDirName + @"\DummyStorePlugin.xml"))
                    {
                        return false;
                    }

                    try
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(KiesPluginInfo));
                        using (TextReader tr = new StreamReader(pluginDirName + @"\DummyStorePlugin.xml"))
                        {
                            pluginInfo = xmlSerializer.Deserialize(tr) as KiesPluginInfo;
                        }

                    }
                    catch
                    {
                    }
                }
            }

            if (pluginInfo != null)
            {
                this.DummyPluginName = dummyPluginName;
                // Creates the dummy without the SDK version or IsServiceAvailable checks.
                // LoadPluginConfiguration(string) never creates types whose name contains
                // dummystoreplugin, so this is the only place they are built.
                IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginInfo.PluginType, new object[] { this });
                plugin.PluginInfo = pluginInfo;
                this._pluginTree.AddPlugin(plugin);

                return true;
            }

            return false;
        }
        /// <summary>
        /// Reads one description and routes it by category. Device entries go into a sorted
        /// template list, the device and disc hosts are stored once, BAT commands are refused, and
        /// every other category is created and added to the tree at once.
        /// </summary>
        public bool LoadPluginConfiguration(string pluginConfigXMLFileName)
        {
            // Load device host plugin
            if (!File.Exists(pluginConfigXMLFileName))
            {
                return false;
            }

            KiesPluginInfo pluginInfo = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(KiesPluginInfo));
                using (TextReader tr = new StreamReader(pluginConfigXMLFileName))
                {
                    pluginInfo = xmlSerializer.Deserialize(tr) as KiesPluginInfo;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            if (pluginInfo != null)
            {
                // Versions are compared as strings, character by character from the left. With
                // host version 3.5, a plug-in declaring 3.6 is refused with a message and 3.4 is
                // accepted. A missing version is refused as well.
                if (pluginInfo.SDKVersion == null)
                {
                    KiesMessageBox.Show(Application.Current.MainWindow, pluginInfo.DllName + Res.MSG_CannotPluginLoad + Res.MSG_NoSDKVersionInfo);
                    return false;
                }
                else if (pluginInfo.SDKVersion.CompareTo(this.EnvironVar.SDKVersion) > 0)
                {
                    KiesMessageBox.Show(Application.Current.MainWindow, pluginInfo.DllName + Res.MSG_CannotPluginLoad + Res.MSG_UpperSDKVersionInfo);
                    return false;
                }

                // After the check, the description's version is overwritten with the local
                // version, so later readers of SDKVersion see that value instead of the one in the
                // XML.
                pluginInfo.SDKVersion = this.EnvironVar.LocalVer;

                switch (pluginInfo.CategoryType)
                {
                    case PluginCategoryEnum.Device:
                        {
                            // Finds the first entry with a larger order and inserts in front of
                            // it, so equal orders keep their load order. Orders [1,3,5] plus a new
                            // 3 stop at index 2 and give [1,3,3new,5].
                            int i = 0;
                            for (i = 0; i < this.DevicePluginList.Count; i++)
                            {
                                if (this.DevicePluginList[i].OrderInCategory > pluginInfo.OrderInCategory)
                                    break;
                            }
                            this.DevicePluginList.Insert(i, pluginInfo);
                        }
                        return true;

                    // The first DeviceHost description wins; later ones return false and are
                    // ignored.
                    case PluginCategoryEnum.DeviceHost:
                        if (this._deviceHostPluginInfo != null)
                        {
                            return false;
                        }
                        else
                        {
                            this._deviceHostPluginInfo = pluginInfo;
                        }
                        return true;
                    // BAT command descriptions are not loaded through this path.
                    case PluginCategoryEnum.BATCommand:
                        return false;

                    case PluginCategoryEnum.DiscHost:
                        if (this._discHostPluginInfo != null)
                        {
                            return false;
                        }
                        else
                        {
                            this._discHostPluginInfo = pluginInfo;
                        }
                        return true;

                    // For every other category, a missing plug-in type, or one that throws when
                    // read, logs and returns false.
                    default:
                        try
                        {
                            if (pluginInfo.PluginType == null)
                            {
                                OBRARENLogger.Log(pluginInfo.PluginName + "을 로딩하는데 문제가 있습니다.");
                                return false;
                            }
                        }
                        catch
                        {
                            OBRARENLogger.Log(pluginInfo.PluginName + "을 로딩하는데 문제가 있습니다.");
                            return false;
                        }

                        try
                        {
                            // Dummy store types are skipped here but still return true. A plug-in
                            // that reports no available service is not added, and false is
                            // returned.
                            if (!pluginInfo.PluginType.FullName.ToLower().Contains("dummystoreplugin"))
                            {
                                IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginInfo.PluginType, new object[] { this });

                                if (!plugin.IsServiceAvailable)
                                    return false;

                                plugin.PluginInfo = pluginInfo;
                                this._pluginTree.AddPlugin(plugin);

                                // Exceptions during creation or adding are printed and the method
                                // still returns true.
                                if (this.IsKiesBATMode && this._batPlugin == null && pluginInfo.CategoryType == PluginCategoryEnum.BATPlugin
                                    && pluginInfo.PluginName == "Kies.Plugin.BATPlugin.BATPlugin")
                                {
                                    this._batPlugin = plugin;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When the current plug-in is a device plug-in with a full host, helper and device chain,
        /// it goes to that device. Otherwise it goes to the first device host in category order. If
        /// a device host is already current, nothing changes.
        /// </summary>
        public void SetSelectedPlugin(object sender)
        {
            if (!(this._pluginTree.CurrentPlugin is IDeviceHost))
            {
                if (this._pluginTree.CurrentPlugin is IDevicePlugin)
                {
                    IDevicePlugin devicePluginBase = this._pluginTree.CurrentPlugin as IDevicePlugin;

                    if (devicePluginBase != null && devicePluginBase.DeviceHost != null &&
                        devicePluginBase.DeviceHost.DeviceHelper != null && devicePluginBase.DeviceHost.DeviceHelper.Device != null)
                    {
                        this.PluginTree.GotoDevicePlugin(devicePluginBase.DeviceHost.DeviceHelper.Device);
                        return;
                    }
                }

                // Walks the raw category lists in order; the first IDeviceHost found is selected
                // and the search stops.
                for (int i = 0; i < this._pluginTree._pluginCategoryList.Count; i++)
                {
                    PluginCategory pluginCategory = this._pluginTree._pluginCategoryList[i];

                    for (int j = 0; j < pluginCategory.PluginList.Count; j++)
                    {
                        IPlugin plugin = pluginCategory.PluginList[j];

                        if (plugin is IDeviceHost)
                        {
                            IPlugin deviceConnectionGuideplugin = plugin;
                            if (deviceConnectionGuideplugin != null)
                            {
                                this.PluginTree.GotoPlugin(deviceConnectionGuideplugin);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used when switching to lite mode. Every plug-in except device hosts gets
        /// PluginUnloadingEvent and then UnloadPlugin, but stays in the category lists. The method
        /// returns true.
        /// </summary>
        public bool UnloadPluginForLiteMode(object obj)
        {
            if (this._pluginTree != null)
            {
                this._pluginTree.LastSelectedPlayListTreeItem = null;
            }

            // unload all plug-ins except device hosts.
            for (int i = 0; i < this._pluginTree._pluginCategoryList.Count; i++)
            {
                PluginCategory pluginCategory = this._pluginTree._pluginCategoryList[i];

                for (int j = 0; j < pluginCategory.PluginList.Count; j++)
                {
                    IPlugin plugin = pluginCategory.PluginList[j];

                    // Device hosts stay loaded, so connected devices keep working in lite mode.
                    if (plugin is IDeviceHost)
                        continue;

                    IPlugin temp = plugin;
                    if (temp != null)
                    {
                        if (this.PluginUnloadingEvent != null)
                        {
                            this.PluginUnloadingEvent(temp);
                        }
                        temp.UnloadPlugin();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike the lite-mode unload, this reaches every plug-in, device hosts included.
        /// </summary>
        public void SetModeChange()
        {
            for (int i = 0; i < this._pluginTree._pluginCategoryList.Count; i++)
            {
                PluginCategory pluginCategory = this._pluginTree._pluginCategoryList[i];

                for (int j = 0; j < pluginCategory.PluginList.Count; j++)
                {
                    IPlugin plugin = pluginCategory.PluginList[j];

                    if (plugin != null)
                    {
                        plugin.SetModeChange();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the plug-in's own result. A null target returns false after the failure report.
        /// </summary>
        public bool SendPluginMessage(IPlugin targetPlugin, object param)
        {
            if (targetPlugin == null)
            {
                // Report the failure back to the BAT client instead of sending to a missing plug-in.
                SendBATInternalResult(BATErrorCode.NullReference, param);
                return false;
            }

            return targetPlugin.OnReceivePluginMessage(param);
        }
        public bool SendPluginMessage(PluginCategoryEnum pluginCategoryType, string targetPluginTypeFullName, object param)
        {
            // Finds the target by category and full type name; a miss is reported to the BAT
            // client and returns false.
            PluginVM targetPluginVM = this._pluginTree.FindPluginVM(pluginCategoryType, targetPluginTypeFullName);

            if (targetPluginVM == null)
            {
                // Report the failure back to the BAT client instead of sending to a missing plug-in.
                SendBATInternalResult(BATErrorCode.NullReference, param);
                return false;
            }

            return this.SendPluginMessage(targetPluginVM.Plugin, param);
        }

        /// <summary>
        /// With no BAT plug-in loaded, nothing is sent and false is returned.
        /// </summary>
        public bool SendBATResult(ActionResponse response)
        {
            if (this._batPlugin == null)
            {
                return false;
            }

            return this.SendPluginMessage(this._batPlugin, response);
        }

        /// <summary>
        /// The order matters: the last used plug-in is recorded while the tree still holds it, then
        /// the player, plug-ins, progress managers, device center and sharing center are released
        /// in turn.
        /// </summary>
        public void CloseHostService()
        {
            // Reading PluginTree here creates an empty tree if none exists yet, and CRMManager
            // creates the CRM manager.
            if (this.PluginTree.CurrentPlugin != null)
            {
                this.CRMManager.AddAction(Kies.Interface.Util.CRM_Category.MainFrame, Kies.Interface.Util.MainAction.LastUsedPlugin, this.PluginTree.CurrentPlugin.ToString(), true);
            }

            //Mediaplayer
            if (this.Player != null)
            {
                // Reading Player can create a player in full mode just so it can be stopped and
                // closed here.
                this.Player.Stop();
                this.Player.Close();
            }

            // DisposeAllPlugin runs before the progress managers shut down, so plug-ins can still
            // post progress while they dispose.
            if (this._pluginTree != null)
            {
                this._pluginTree.DisposeAllPlugin();
            }
            // Reading the progress properties may create managers only to shut them down. Only the
            // main manager's field is set back to null; the other two keep their shut-down
            // instances.
            ProgressManager ProgressVM = (ProgressManager)(this.ProgressManager as ProgressManager);
            if (ProgressVM != null)
            {
                ProgressVM.ShutDown();
                this._progressManager = null;
            }
            ProgressManager WifiProgressVM = (ProgressManager)(this.WifiProgressManager as ProgressManager);
            if (WifiProgressVM != null)
            {
                WifiProgressVM.ShutDown();
            }

            ProgressManager BatChExportImportProgressVM = (ProgressManager)this.BatChExportImportProgressManager as ProgressManager;
            if (BatChExportImportProgressVM != null)
            {
                BatChExportImportProgressVM.ShutDown();
            }

            // The device center is disposed but the field keeps it, so a later DeviceCenter read
            // returns the disposed object.
            if (this._deviceCenter != null)
            {
                this._deviceCenter.Dispose();
            }

            // Unsubscribing before Dispose means the sharing center cannot call back into this
            // host while it shuts down. The field is cleared, so a later read builds a new one.
            if (this._allshareCenter != null)
            {
                this._allshareCenter.DeviceConnected -= AllShareCenter_DeviceConnected;
                this._allshareCenter.DeviceDisconnected -= AllShareCenter_DeviceDisconnected;
                this._allshareCenter.Dispose();
                this._allshareCenter = null;
            }
        }

        /// <summary>
        /// With no tree, there is nothing to wait for, so closing is allowed.
        /// </summary>
        public bool IsReadyToClose()
        {
            if (this._pluginTree == null)
                return true;

            return this._pluginTree.IsReadyToClose();
        }

        public string GetConnectecdDevices()
        {
            return string.Empty;
        }

        /// <summary>
        /// Indicate the event when plugin is completed for adding 
        /// </summary>
        public event System.Action DevicePluginAddCompleteEvent;

        /// <summary>
        /// Runs the main window view model's update confirmation command; the cast throws if the
        /// main window's DataContext is of another type.
        /// </summary>
        public bool ShowVersionCheckDlg()
        {
            MainWindowVM vm = (MainWindowVM)Application.Current.MainWindow.DataContext;
            vm.UpdateConfirmCommand_Execute();
            return false;
        }
        public event CallCheckUpdateDeviceCompletedHandler CallCheckedUpdateDeviceCompletedEvent;

        public event QueryMP3PVersionFromServer_Delegator_ForNative QueryMP3PVersionFromServerDelegator;

        /// <summary>
        /// The as-cast yields null when the returned downloader does not implement
        /// IFUSDeviceDownloader.
        /// </summary>
        public IFUSDeviceDownloader CallGetDownloader(string devicePlatform, IFUSUpdateDeviceInfo info, IDeviceHelper deviceHelper)
        {
            return DeviceDownloader.GetDeviceDownloader(devicePlatform, info, deviceHelper) as IFUSDeviceDownloader;
        }

        public bool CallIsFromEclairToFroyoUpdate(string ModelName, string DevicePlatform, string FirmwareVersion, string NewVersion)
        {
            return Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.IsFromEclairToFroyoUpdate(ModelName, DevicePlatform, FirmwareVersion, NewVersion);
        }
        /// <summary>
        /// Firmware type MP3, in any casing, takes the MP3 path, which also uses the device center
        /// and the delegate attached to QueryMP3PVersionFromServerDelegator. Every other type takes
        /// the general path.
        /// </summary>
        public bool CallCheckUpdateDevice(IDeviceInfo deviceInfo)
        {
            UpdateDeviceInfo UpdateInfo;
            FirmwareUpdateInfo.FirmwareException FirmException = new FirmwareUpdateInfo.FirmwareException(ErrorType.Unknown, "");
            bool result = false;

            if (deviceInfo.FirmwareType.ToUpperInvariant().CompareTo("MP3") == 0)
            {
                result = DeviceDownloader.CheckUpdateDevice_MP3(deviceInfo,this.DeviceCenter,out UpdateInfo,ref FirmException ,QueryMP3PVersionFromServerDelegator);
            }
            else
            {
                result = DeviceDownloader.CheckUpdateDevice(deviceInfo, out UpdateInfo, ref FirmException);
            }

            // Raised synchronously without a null check, so at least one handler must be attached
            // or the call throws. Handlers run before the result is returned.
            CallCheckedUpdateDeviceCompletedEvent((IFUSUpdateDeviceInfo)UpdateInfo, (IFUSFirmwareException)FirmException);

            return result;
        }
        /// <summary>
        /// Passes the device center along, so this read may create it.
        /// </summary>
        public string CallGetMP3Version(IDeviceInfo deviceInfo)
        {
            string result = DeviceDownloader.GetMP3Version(deviceInfo, this.DeviceCenter);

            return result;
        }

        /// <summary>
        /// The call to WriteRecoveryRegInfo is passed through unchanged.
        /// </summary>
        public void CallWriteRecoveryRegInfo(string devicePlatform, string deviceID, string downFilePath, bool isFail)
        {
            DownloaderUtil.WriteRecoveryRegInfo(devicePlatform, deviceID, downFilePath, isFail);
        }
        public bool CallIsAdministrator()
        {
            return PCInfo.IsAdministrator();
        }
        public bool CallGetAuthorityAsAdmin()
        {
            return PCInfo.GetAuthorityAsAdmin();
        }

        /// <summary>
        /// Each call builds a new popup and view model, then shows them over the main window.
        /// </summary>
        public void CreateRestoreView()
        {
            FirmwareRestoreListPopup _restoreListView = new FirmwareRestoreListPopup();
            FirmWareRestoreVM _vm = new FirmWareRestoreVM();
            _restoreListView.DataContext = _vm;

            KiesPopupFrame.Show(Application.Current.MainWindow, _restoreListView, Res.MSG_FWU_Recovery_Title);
        }

        /// <summary>
        /// The folders are checked and created one by one; Directory.CreateDirectory also creates
        /// missing parents. The first exception stops the remaining folders and is logged.
        /// </summary>
        public void CreateDefaultFolder()
        {
            try
            {
                if (!Directory.Exists(this.EnvironVar.DefaultFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultPhotoFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultPhotoFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultVideoFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultVideoFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultAudioFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultAudioFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultPIMSFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultPIMSFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultBackupFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultBackupFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultPodcastFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultPodcastFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultApplicationFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultApplicationFolder);
                }

                if (!Directory.Exists(this.EnvironVar.DefaultRingtoneFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultRingtoneFolder);
                }
                if (!Directory.Exists(this.EnvironVar.DefaultEbookFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultEbookFolder);
                }
                if (!Directory.Exists(this.EnvironVar.DefaultStoryAlbumFolder))
                {
                    Directory.CreateDirectory(this.EnvironVar.DefaultStoryAlbumFolder);
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log("PluginHost:CreateDefaultFolder(Exception) : " + ex.Message);
            }


        }

        public void SetRestoreMenuItem()
        {
            MainWindowVM vm = (MainWindowVM)Application.Current.MainWindow.DataContext;
            vm.SetRestoreMenu();
        }

        /// <summary>
        /// Can be called from a worker thread: Invoke runs the menu change on the UI thread and
        /// blocks the caller until it is done.
        /// </summary>
        public void SetFirmwareInitMenuCommand()
        {
            try
            {
                if (Application.Current != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Rechecked inside the lambda because the application or its main window
                        // may be gone by the time the dispatcher runs it.
                        if (Application.Current != null && Application.Current.MainWindow != null)
                        {
                            MainWindowVM vm = (MainWindowVM)Application.Current.MainWindow.DataContext;
                            vm.SetFirmwareInitMenu();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.OutputDebugString(string.Format("[FUS] - PluginHost (InitMenu) => error : {0}", ex.Message));
                OBRARENLogger.OutputDebugString(string.Format("[FUS] - PluginHost (InitMenu) => error :\n {0}", ex.StackTrace));
            }
        }
        public bool CallNeedFirmwareUpdateRecovery()
        {
            return Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.NeedFirmwareUpdateRecovery();
        }

        /// <summary>
        /// Rebinds the emergency recovery entry under the Tool menu to the main window view model's
        /// restore command.
        /// </summary>
        public void UpdateFirmwareRecoveryMenu()
        {
            Kies.Common.DeviceServiceLib.FirmwareUpdate.Common.FirmwareUpdateInfo.NeedFirmwareUpdateRecovery();
            MainWindowVM vm = (MainWindowVM)Application.Current.MainWindow.DataContext;
            this.MainMenu.SetMenuCommand(Res.MNU_Tool, Res.MNU_EmergencyRecoveryFirmWare, vm.StartRestoreMenuItemClickCommand);
        }
        /// <summary>
        /// Raises PluginUnloadingEvent for every plug-in without unloading any, then runs the view
        /// model's close command and shuts the application down. The loop condition also covers a
        /// tree that was never built.
        /// </summary>
        public void NormalTerminate()
        {
            for (int i = 0; this._pluginTree != null && i < this._pluginTree._pluginCategoryList.Count; i++)
            {
                PluginCategory pluginCategory = this._pluginTree._pluginCategoryList[i];

                for (int j = 0; j < pluginCategory.PluginList.Count; j++)
                {
                    IPlugin plugin = pluginCategory.PluginList[j];

                    IPlugin temp = plugin;
                    if (temp != null)
                    {
                        if (this.PluginUnloadingEvent != null)
                        {
                            this.PluginUnloadingEvent(temp);
                        }
                    }
                }
            }

            // A missing main window is tolerated here, because this can run from
            // CheckCommonUtilVersion during construction before any window exists.
            MainWindowVM vm = Application.Current.MainWindow != null ? Application.Current.MainWindow.DataContext as MainWindowVM : null;
            if (vm != null)
                vm.ClosedCommand_Execute();

            Application.Current.Shutdown();

        }

        /// <summary>
        /// Uses a new LiveUpdater for each call, as the LiveUpdater property builds one on every
        /// read.
        /// </summary>
        public bool CheckPluginUpdate(IPluginInfo pluginInfo)
        {
            return this.LiveUpdater.CheckNewPluginVersion(pluginInfo);
        }

        public void DownloadPluginUpdate(IPluginInfo pluginInfo)
        {
            if (pluginInfo == null)
                return;

            // Blocks until PluginHostLiveUpdateFinishEvent is signaled; a null description returns
            // before waiting.
            this.PluginHostLiveUpdateFinishEvent.WaitOne();
            LiveUpdater.StartLiveUpdateService_Plugin(pluginInfo);
        }

        /// <summary>
        /// true checks the device manager's class and interface keys. false checks the file
        /// service's keys plus the ProxyStubClsid32 and TypeLib subkeys of its interface.
        /// </summary>
        public bool IsDeviceManagerCOMRegistered(bool IsDM)
        {
            if (IsDM)
                return (IsRegKeyExist(dmregkey) && IsRegKeyExist(dmfactoryInterfaceKey));
            else
                return (IsRegKeyExist(devregkey) && IsRegKeyExist(devfactoryInterfaceKey) && IsProxyStubClsid32());
        }

        /// <summary>
        /// Both components must pass; either failure gives false.
        /// </summary>
        public bool IsDeviceManagerCOMRegistered()
        {
            if (!IsDeviceManagerCOMRegistered(false) || !IsDeviceManagerCOMRegistered(true))
                return false;
            return true;
        }

        /// <summary>
        /// Registry.GetValue with a null name reads the key's default value. A missing key yields
        /// null and so false, and a key whose default value is empty also gives false. A non-string
        /// default throws in the cast, which is caught and gives false.
        /// </summary>
        public bool IsRegKeyExist(string key)
        {
            try
            {
                string regValue = (string)Registry.GetValue(key, null, null);

                if (!string.IsNullOrEmpty(regValue))
                    return true;
            }
            catch
            {
            }
            return false;
        }

        private bool IsProxyStubClsid32()
        {
            if (IsRegKeyExist(devfactoryInterfaceKey + "\\ProxyStubClsid32")
                && IsRegKeyExist(devfactoryInterfaceKey + "\\TypeLib"))
                return true;
            return false;
        }
        /// <summary>
        /// Full registry paths of the class and interface keys that the registration checks test
        /// for.
        /// </summary>
        static readonly string dmregkey = @"HKEY_CLASSES_ROOT\CLSID\{7A1A13F5-B96B-492A-B591-D7526E0B3013}";
        static readonly string dmfactoryInterfaceKey = @"HKEY_CLASSES_ROOT\Interface\{29D72023-A239-4879-8F27-38165C14C208}";
        static readonly string devregkey = @"HKEY_CLASSES_ROOT\CLSID\{051CAC4C-67FC-4C03-A16C-518E7D00C491}";
        static readonly string devfactoryInterfaceKey = @"HKEY_CLASSES_ROOT\Interface\{097BD2FD-11ED-41e4-8926-C2B7F774E4C6}";

        /// <summary>
        /// Checks registration first and returns true at once if it is there. Otherwise it runs the
        /// registration tool with a switch for the chosen component and checks again.
        /// </summary>
        private bool RegisterCOMDeviceManagerIfNotRegistered(bool IsDM)
        {
            try
            {
                if (IsDeviceManagerCOMRegistered(IsDM))
                    return true;

                // The install folder comes from the WorkingFolder value. Trailing backslashes are
                // trimmed so the tool path is joined with exactly one, for example C:\App\ becomes
                // C:\App\External\DeviceModules\RegisterCOM.exe.
                string kiesInstallfile = RegistryManager.GetValue(String.Empty, "WorkingFolder", string.Empty);

                if (IsDM)
                {
                    OBRARENLogger.Log("DM has not been registered. Trying to Register!");
                    Process.Start((kiesInstallfile.TrimEnd(@"\".ToCharArray()) + @"\External\DeviceModules\RegisterCOM.exe"), "/DEVICEMANAGER");
                }
                else
                {
                    OBRARENLogger.Log("DevFileService has not been registered. Trying to Register!");
                    Process.Start((kiesInstallfile.TrimEnd(@"\".ToCharArray()) + @"\External\DeviceModules\RegisterCOM.exe"), "/DEVFILESERVICE");
                }
                // Process.Start does not wait for the tool to exit, so registration that takes
                // longer than this fixed 500 ms wait counts as a failure.
                Thread.Sleep(500);

                if (IsDeviceManagerCOMRegistered(IsDM))
                {
                    if (IsDM)
                        OBRARENLogger.Log("DM Register Successed");
                    else
                        OBRARENLogger.Log("DevFileService Register Successed");

                    return true;
                }
            }
            catch
            {
            }

            if (IsDM)
                OBRARENLogger.Log("DM Register Failed");
            else
                OBRARENLogger.Log("DevFileService Register Failed");

            return false;
        }

        /// <summary>
        /// Decides by the device data ProgID which rule applies; both the ProgID and the path must
        /// be non-empty. Any exception is logged and gives false.
        /// </summary>
        public bool IsVoiceRecordFile(string DCAProgID, string filePath)
        {
            bool isVoiceRecord = false;
            try
            {
                if(!string.IsNullOrEmpty(DCAProgID) && !string.IsNullOrEmpty(filePath))
                {
                    string checkProgID = DCAProgID.ToLowerInvariant();
                    string checkFolder = Path.GetDirectoryName(filePath).ToLowerInvariant();
                    string checkExt = Path.GetExtension(filePath).ToLowerInvariant();

                    // The first rule needs an exact match with one of two fixed folder paths and
                    // one of four extensions.
                    if (checkProgID.Contains("DeviceDataParagonObex".ToLowerInvariant()))
                    {
                        if ((checkFolder == @"\sounds\voice clips" || checkFolder == @"\sounds\음성메모")
                            && (checkExt == ".amr" || checkExt == ".evrc" || checkExt == ".3ga" || checkExt == ".m4a"))
                        {
                            isVoiceRecord = true;
                        }
                    }
                    else if (checkProgID.Contains("DeviceDataKoreaFenriliaObex".ToLowerInvariant()))
                    {
                        // The second rule accepts any folder whose last six characters are sounds,
                        // with one of the same four extensions. For \Sounds\clip.amr the folder
                        // \sounds has 7 characters and ends in sounds, so it is a voice record.
                        if (checkFolder.Length > 6 && checkFolder.Substring(checkFolder.Length - 6, 6).ToLower() == "sounds")
                        {
                            if (checkExt == ".amr" || checkExt == ".evrc" || checkExt == ".3ga" || checkExt == ".m4a")
                            {
                                isVoiceRecord = true;
                            }
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString(@"[jdoe] Check voice record file Error : " + e.Message);
            }
            return isVoiceRecord;
        }

        /// <summary>
        /// Compares a media type with a device format entry. With phone info, a comma list of
        /// entries is checked and any match is enough; otherwise the whole string is taken as one
        /// name after leading underscores are removed.
        /// </summary>
        private bool IsSupportedMedia(EMediaType mediaType, string formatType, bool usePhoneInfo)
        {
            bool ret = false;

            string szMediaType = mediaType.ToString();

            if (usePhoneInfo)
            {
                // Each entry is upper-cased and stripped of leading and trailing dots, then tested
                // as a substring of the enum name or mapped through PrefixMediaTypeAdapt. For
                // example ".jpeg" becomes JPEG, which MediaType_JPEG contains.
                string[] formatTypeArray = formatType.Split(',');
                foreach (string s in formatTypeArray)
                {
                    string  firstFormatName = s.ToUpperInvariant().TrimStart('.');
                    string  secondFormatName = firstFormatName.TrimEnd('.');

                    if (szMediaType.Contains(secondFormatName))
                    {
                        ret = true;
                        break;
                    }
                    if (this.PrefixMediaTypeAdapt(secondFormatName) == mediaType)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            else
            {
                // Without phone info, no splitting and no dot trimming happen; only leading
                // underscores are removed, so _JPEG becomes JPEG.
                string formatName = formatType.ToUpperInvariant().TrimStart('_');
                if (szMediaType.Contains(formatName))
                {
                    ret = true;
                }
                else if (this.PrefixMediaTypeAdapt(formatName) == mediaType)
                {
                    ret =  true;
                }
            }

            return ret;
        }


        /// <summary>
        /// fileExt is compared case-sensitively with the entry after PrefixFileFormatAdapt, which
        /// upper-cases it. The caller must therefore pass an upper-case, already mapped extension,
        /// as CheckSupportedMediaType does.
        /// </summary>
        private bool IsSupportedMedia(string fileExt, string formatType, bool usePhoneInfo)
        {
            bool ret = false;

            if (usePhoneInfo)
            {
                string[] formatTypeArray = formatType.Split(',');
                foreach (string s in formatTypeArray)
                {
                    string firstFormatName = s.TrimStart('.');
                    // With phone info, a device entry ".jpeg" becomes jpeg and then JPG, so it
                    // matches a file whose extension was mapped to JPG.
                    string secondFormatName = PrefixFileFormatAdapt(firstFormatName.TrimEnd('.'));

                    if (fileExt.Equals(secondFormatName))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            else
            {
                string firstFormatName = formatType.TrimStart('.');
                // Without phone info, leading dots and then leading underscores are removed, so
                // _TIFF is mapped to TIF.
                string secondFormatName = PrefixFileFormatAdapt( firstFormatName.TrimStart('_'));

                if (fileExt.Equals(secondFormatName))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Classifies the file by its content type first. If that is unknown, it falls back to the
        /// extension against the device's own format lists. fixedFileType reports the type that was
        /// decided, or Unknown.
        /// </summary>
        public bool CheckSupportedMediaType(IDeviceHelper deviceHelper, string filePath, out EMediaType fixedFileType)
        {
            EMediaType fileMediaType;
            fixedFileType = EMediaType.Unknown;

            try
            {
                // When the format manager knows the type, the answer comes from the type overload,
                // and fixedFileType is set whatever that answer is.
                fileMediaType =  this.FileFormatManager.RetrieveFileMediaType(filePath);

                if (fileMediaType != EMediaType.Unknown)
                {
                    bool ret = this.CheckSupportedMediaType(deviceHelper, fileMediaType);
                    fixedFileType = fileMediaType;

                    return ret;
                }


                if (deviceHelper != null && deviceHelper.Device != null && !string.IsNullOrEmpty(filePath))
                {
                    // The extension loses its dot and is upper-cased and mapped, so photo.JPEG
                    // yields JPG. A file with no extension returns false.
                    string ext = PrefixFileFormatAdapt(Path.GetExtension(filePath).TrimStart('.'));
                    if (string.IsNullOrEmpty(ext))
                    {
                        return false;
                    }

                    bool usePhoneinfo = deviceHelper.Device.IsUsedPhoneinfo();
                    List<PhotoFormatInfo> photoFormatInfo = deviceHelper.Device.PhotoInfo.FormatInfos;
                    List<MusicFormatInfo> musicFormatInfo = deviceHelper.Device.MusicInfo.FormatInfos;
                    List<VideoFormatInfo> videoFormatInfo = deviceHelper.Device.VideoInfo.FormatInfos;

                    // Photo, music and video lists are checked in that order, and the first hit
                    // wins, so an extension listed for both photo and video is reported as photo.
                    foreach (PhotoFormatInfo info in photoFormatInfo)
                    {
                        if (this.IsSupportedMedia(ext, info.formatType, usePhoneinfo))
                        {
                            fixedFileType = EMediaType.MediaType_Photo;
                            return true;
                        }
                    }
                    foreach (MusicFormatInfo info in musicFormatInfo)
                    {                     
                        if (this.IsSupportedMedia(ext, info.formatType, usePhoneinfo))
                        {
                            fixedFileType = EMediaType.MediaType_Music;
                            return true;
                        }
                    }
                    foreach (VideoFormatInfo info in videoFormatInfo)
                    {
                        if (this.IsSupportedMedia(ext, info.formatType, usePhoneinfo))
                        {
                            fixedFileType = EMediaType.MediaType_Video;
                            return true;
                        }
                    }

                    // SSF and SCC count as story album for every device, whatever its format lists
                    // contain.
                    if (ext=="SSF"||ext=="SCC")
                    {
                        fixedFileType = EMediaType.MediaType_StoryAlbum;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString(string.Format("[jdoe] - PluginHost::CheckSupportedMediaType => error : {0}", e.Message));
                return false;
            }

            return false;
        }

        /// <summary>
        /// Tests the type's flags in a fixed order: music, then PC or sharing, then photo, then
        /// video. A value carrying the full music bits is decided by the music branch even if it
        /// has other bits too. A null device gives false.
        /// </summary>
        public bool CheckSupportedMediaType(IDeviceHelper deviceHelper, EMediaType mediaType)
        {
            bool supportedMedia = false;
            try
            {
                //Check Media Type 1.Music, 2.PC/Sharing, 3.Photo, 4.Video
                if (deviceHelper != null && deviceHelper.Device != null)
                {
                    bool usePhoneinfo = deviceHelper.Device.IsUsedPhoneinfo();
               
                    //1.Check Music
                    if ((mediaType & EMediaType.MediaType_Music) == EMediaType.MediaType_Music)
                    {
                        // Ogg, WMA, OMA and M4A are refused outright; every other music type must
                        // match an entry in the device's music format list.
                        switch (mediaType)
                        {
                            case EMediaType.Ogg_Media:
                            case EMediaType.WMA_Media:
                            case EMediaType.OMA_Media:
                            case EMediaType.M4A_Media:
                                {
                                    supportedMedia = false;
                                    break;
                                }
                            default:
                                {
                                    List<MusicFormatInfo> musicFormatInfo = deviceHelper.Device.MusicInfo.FormatInfos;
                                    foreach (MusicFormatInfo info in musicFormatInfo)
                                    {
                                        if (this.IsSupportedMedia(mediaType, info.formatType, usePhoneinfo))
                                        {
                                            supportedMedia = true;
                                            break;
                                        }
                                    }
                                    break;
                                } 
                        }

                    }//2.Check PC and sharing types
                    else if (((mediaType & EMediaType.PcType) == EMediaType.PcType && mediaType != EMediaType.PcType_CLIP) || (mediaType & EMediaType.SharingType) == EMediaType.SharingType)
                    {
                        // PC and sharing types are accepted without looking at the device's lists,
                        // except PcType_CLIP, which falls through to the photo and video checks.
                        supportedMedia = true;
                    }//3.Check Photo
                    else if ((mediaType & EMediaType.MediaType_Photo) == EMediaType.MediaType_Photo)
                    {
                        List<PhotoFormatInfo> photoFormatInfo = deviceHelper.Device.PhotoInfo.FormatInfos;
                        foreach (PhotoFormatInfo info in photoFormatInfo)
                        {
                            if (this.IsSupportedMedia(mediaType, info.formatType, usePhoneinfo))
                            {
                                supportedMedia = true;
                                break;
                            }
                        }
                    }//4.Check Video
                    else if ((mediaType & EMediaType.MediaType_Video) == EMediaType.MediaType_Video)
                    {
                        // Video is accepted without consulting the device's video format list.
                        supportedMedia = true;
                    }
                }

            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString(string.Format("[jdoe] - PluginHost => error : {0}", e.Message));
                return false;
            }

            return supportedMedia;


        }

        /// <summary>
        /// Trimmed and lower-cased before an exact compare, so outer spaces and case are ignored,
        /// but inner spacing must match one of the two names exactly. Null or empty gives false.
        /// </summary>
        public bool IsDTSAudioCodecFile(string audioCodec)
        {
            bool isDTSAudioCodec = false;
            if(!string.IsNullOrEmpty(audioCodec))
            {
                string checkAudioCodec = audioCodec.Trim().ToLowerInvariant();
                if(checkAudioCodec.Equals("dolby dts (digital theater system)") || checkAudioCodec.Equals("dts(dca) audio")) 
                {
                    isDTSAudioCodec = true;
                }
            }     
            
            return isDTSAudioCodec;
        }

        /// <summary>
        /// Uses the same rule as the DTS check, with the two AC-3 codec names.
        /// </summary>
        public bool IsAC3AudioCodecFile(string audioCodec)
        {
            bool isAC3AudioCodec = false;
            if (!string.IsNullOrEmpty(audioCodec))
            {
                string checkAudioCodec = audioCodec.Trim().ToLowerInvariant();
                if(checkAudioCodec.Equals("dolby ac3 / fast multimedia ag dvm") || checkAudioCodec.Equals("ac-3 audio"))
                {
                    isAC3AudioCodec = true;
                }
            }

            return isAC3AudioCodec;
        }

        /// <summary>
        /// Exact, case-sensitive compare on seven long format names, so the caller must upper-case
        /// first; TIFF gives MediaType_TIFF and anything else gives Unknown.
        /// </summary>
        private EMediaType PrefixMediaTypeAdapt(string extension)
        {
            EMediaType eMediaType = EMediaType.Unknown;

            if (extension.Equals("WBMP"))
            {
                eMediaType = EMediaType.MediaType_WBMP;
            }
            else if (extension.Equals("JPEG"))
            {
                eMediaType = EMediaType.MediaType_JPEG;
            }
            else if (extension.Equals("TIFF"))
            {
                eMediaType = EMediaType.MediaType_TIFF;
            }
            else if (extension.Equals("MP4"))
            {
                eMediaType = EMediaType.MediaType_MP4;
            }
            else if (extension.Equals("MPEG"))
            {
                eMediaType = EMediaType.MediaType_MPEG;
            }
            else if (extension.Equals("RMVB"))
            {
                eMediaType = EMediaType.MediaType_RMVB;
            }
            else if (extension.Equals("FLAC"))
            {
                eMediaType = EMediaType.MediaType_FLAC;
            }


            return eMediaType;

        }

        /// <summary>
        /// Upper-cases the input, then maps long names to short ones: jpeg gives JPG, and 3gpp and
        /// 3gpp2 both give 3GP. Any other name, such as png, comes back upper-cased as PNG.
        /// </summary>
        private string PrefixFileFormatAdapt(string extension)
        {
            string recStr = extension.ToUpperInvariant();

            string retstr = recStr;
            if (recStr.Equals("WBMP"))
            {
                retstr = "BMP";
            }
            else if (recStr.Equals("JPEG"))
            {
                retstr = "JPG";
            }
            else if (recStr.Equals("TIFF"))
            {
                retstr = "TIF";
            }
            else if (recStr.Equals("MPEG"))
            {
                retstr = "MPG";
            }
            else if (recStr.Equals("RMVB"))
            {
                retstr = "RM";
            }
            else if (recStr.Equals("FLAC"))
            {
                retstr = "FLC";
            }
            else if (recStr.Equals("3GPP") || recStr.Equals("3GPP2"))
            {
                retstr = "3GP";
            }

            return retstr;
        }

        public void CloseMenuCommand_Execute()
        {
            MainWindowVM vm = (MainWindowVM)Application.Current.MainWindow.DataContext;
            vm.CloseMenuCommand_Execute();
        }

        /// <summary>
        /// Sends a failure reply only for ActionRequest parameters and only while a BAT plug-in is
        /// loaded. The reply carries the request's ActionID so the client can pair it with the
        /// request. Any other parameter sends nothing and gives false.
        /// </summary>
        private bool SendBATInternalResult(BATErrorCode errorCode, object param)
        {
            if (this._batPlugin != null && param != null)
            {
                ActionRequest request = param as ActionRequest;
                if (request != null)
                {
                    ActionResponse response = new ActionResponse();
                    response.ActionID = request.ActionID;
                    response.Parameter.ErrorCode = errorCode;
                    response.Parameter.ErrorDescription = "Cannot send message to plug-in";

                    return this.SendBATResult(response);
                }
            }

            return false;
        }

        private void CheckCommonUtilVersion()
        {
            // The || stops after the first check that finds a problem, so the pending-delete check
            // does not run when the util DLL check already triggered the shutdown.
            if (this.CheckUnnecessaryCommonUtilFile() || this.CheckPendingDeleteFile())
            {
                ((App)Application.Current).IsShutDown = true;
                this.NormalTerminate();
            }
        }

        /// <summary>
        /// Reports true when Windows has pending file rename or delete operations on a dll or exe
        /// whose file name contains the lower-case tag in the code. The message is shown at most
        /// once.
        /// </summary>
        private bool CheckPendingDeleteFile()
        {
            bool retVal = false;

            // The value is a multi-string in HKEY_LOCAL_MACHINE. A missing key or value makes the
            // as-cast give null, and then nothing is checked.
            string[] pendingDelete = (Microsoft.Win32.Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Session Manager",
                "PendingFileRenameOperations", string.Empty)) as string[];

            if (pendingDelete != null)
            {
                foreach (string s in pendingDelete)
                {
                    // Both the file name and the extension are lower-cased and tested by
                    // substring, so .DLL and .dll both count.
                    if (Path.GetFileName(s).ToLowerInvariant().Contains("kies"))
                    {
                        if (Path.GetExtension(s).ToLowerInvariant().Contains("dll") || Path.GetExtension(s).ToLowerInvariant().Contains("exe"))
                        {
                            if (retVal == false)
                            {
                                System.Windows.MessageBox.Show(Kies.Locale.Resources.Res.MSG_ErrorDeviceManager);
                                retVal = true;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Looks for the common util DLL in the install folder named by InstallPath under
        /// HKEY_CURRENT_USER. Finding it returns true, which makes CheckCommonUtilVersion shut the
        /// app down.
        /// </summary>
        private bool CheckUnnecessaryCommonUtilFile()
        {
            bool retVal = false;

            string installdir = (Microsoft.Win32.Registry.GetValue(
                @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0",
                "InstallPath", string.Empty)) as string;

            if (installdir == null)
                return retVal;

            installdir = installdir.TrimEnd('\\');
            string utilPath = installdir + @"\Kies.Common.Util.dll";
            // For C:\App\ the trimmed folder gives C:\App\ plus the DLL name, and ChangeExtension
            // turns that path into the same name ending in .old.
            string utilOldPath = Path.ChangeExtension(utilPath, ".old");

            if (File.Exists(utilPath))
            {
                System.Windows.MessageBox.Show(Kies.Locale.Resources.Res.MSG_ErrorDeviceManager);

                try
                {
                    File.Delete(utilPath);
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.Message);
                }

                // If the delete failed, the file is renamed to .old instead. A failed rename, for
                // example because an .old file already exists, is only logged, and true is still
                // returned.
                if (File.Exists(utilPath))
                {
                    try
                    {
                        File.Move(utilPath, utilOldPath);
                    }
                    catch (Exception e)
                    {
                        OBRARENLogger.Log(e.Message);
                    }
                }
                retVal = true;
            }
            else
            {
                // When the DLL is absent, a leftover .old copy from an earlier run is deleted, and
                // failures are only logged.
                if (File.Exists(utilOldPath))
                {
                    try
                    {
                        File.Delete(utilOldPath);
                    }
                    catch (Exception e)
                    {
                        OBRARENLogger.Log(e.Message);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Loads the first Plugins subfolder whose full path contains the given name. The match is
        /// case-sensitive and stops after the first folder, whether or not anything loaded.
        /// </summary>
        private void LoadPartPlugin(string PluginFolder)
        {

            // Plugin settings
            if (Directory.Exists("Plugins"))
            {
                DirectoryInfo pluginFolder = new DirectoryInfo("Plugins");
                string[] plugins = Directory.GetDirectories(pluginFolder.FullName);

                foreach (string pluginDirName in plugins)
                {
                    if (pluginDirName.Contains(PluginFolder))
                    {
                        string[] deviceHostFiles = Directory.GetFiles(pluginDirName, "*.xml");

                        // A folder with exactly one XML has that file loaded as an ordinary
                        // plug-in description.
                        if (deviceHostFiles.Length == 1)
                        {
                            foreach (string pluginConfig in deviceHostFiles)
                            {
                                this.LoadPluginConfiguration(pluginConfig);
                            }
                        }
                        else
                        {
                            // A store folder with zero or several XML files gets the dummy store
                            // instead, named by the folder path, and none of its own XML is
                            // loaded.
                            if (pluginDirName.ToLower().Contains("astore") || pluginDirName.ToLower().Contains("podcastservice") || pluginDirName.ToLower().Contains("musicstore"))
                            {
                                this.LoadDummyPluginConfiguration(pluginDirName);
                                return;
                            }
                            foreach (string pluginConfig in deviceHostFiles)
                            {
                                this.LoadPluginConfiguration(pluginConfig);
                            }
                        }

                        return;
                    }
                }
            }
            return;
        }

        #endregion Other Plugin Process

    }

}
