/*
 * Centralises device handling. It creates the device management and file services, listens for
 * their connection and disconnection events, and keeps one helper per connected device in a locked
 * list, raising events so the host and plug-ins learn of each device. It also grants exclusive
 * access to the phone book, schedule and memo views, lists connected devices for menus and
 * filters, and forwards disc insert and eject events once InitDiscManagement has run. Files queued
 * by AddImortablePCLibraryFile are taken in order by one background thread, started with
 * ExecuteAddToPCLibrary, which adds each file to the matching media database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.MediaDB;
using Kies.Common.Util;
using Kies.Common.DeviceService.Popup;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// The host's device service: it owns the device management (with its data service) and
    /// the file service, keeps one DeviceHelper per connected device and passes the device and
    /// disc events on to the host and the plug-ins. Files taken from a device are queued here
    /// and added to the PC library on one background thread.
    /// </summary>
    public class DeviceCenter : IDeviceCenter, IDisposable
    {
        private readonly IDeviceManagement _deviceManagement;
        private readonly IFileService_ _fileService;
        private DiscManagement _discManagement;
        /// <summary>
        /// One helper per device reference. Every read and write locks the list itself; loops over
        /// helpers copy it first and then work outside the lock.
        /// </summary>
        private readonly List<DeviceHelper> _deviceHelperList = new List<DeviceHelper>();
        /// <summary>
        /// Maps a device UID to its last registration time, written under its own lock.
        /// </summary>
        private readonly Dictionary<string, DateTime> _updateTimeTable = new Dictionary<string, DateTime>();

        /// <summary>
        /// First-in, first-out queue of path and media-type pairs, locked on itself; the background
        /// thread removes entries from the front.
        /// </summary>
        private readonly List<KeyValuePair<string, EMediaType>> _pcLibraryFiles = new List<KeyValuePair<string, EMediaType>>();
        private Thread _addToPCLibThread;
        /// <summary>
        /// Volatile so the background thread sees a stop request, set from another thread, at its
        /// next loop check.
        /// </summary>
        private volatile bool _stopAddToPCLib;

        /// <summary>
        /// Current holder of each exclusive view access, or null when it is free.
        /// </summary>
        private UserControl _phonebookOwner;
        private UserControl _scheduleOwner;
        private UserControl _memoOwner;

        private LoginProperty _loginInfo;
        private bool _isAutoConnect = true;

        public event DeviceEventHandler OnDeviceConnected;
        public event DeviceEventHandler OnDeviceDisconnected;
        public event DeviceEventHandler OnDeviceUnLocked;
        public event DeviceEventHandler OnDeviceErrorBluetooth;
        public event FUSLocalPopUpEventHandler fUSLocalPopUpCheck;
        public event DeviceOpenedEventHandler OnDeviceOpened;
        public event DeviceEventHandler OnThirdpartyDevicesDataMenu;
        public event DirectEventHandler OnDirectCreated;
        public event DirectEventHandler OnDirectDeleted;
        public event DirectEventHandler OnDirectUpdated;
        public event EventHandler<SerialSearchEventArgs> OnSerialSearch;
        public event EventHandler OnDeviceFirstConnected;
        public event DiscManagement.CDEventhandler OnDiscInsertedEvent;
        public event DiscManagement.CDEventhandler OnDiscEjectedEvent;

        /// <summary>
        /// Connection events are subscribed to right away; disc events come only after
        /// InitDiscManagement.
        /// </summary>
        public DeviceCenter(IPluginHost pluginHost)
        {
            this.PluginHost = pluginHost;

            _deviceManagement = new DeviceManagement();
            _deviceManagement.ConnectionEvent += DeviceManagement_ConnectionEvent;
            _deviceManagement.DisConnectedEvent += DeviceManagement_DisConnectedEvent;

            _fileService = new FileService_(pluginHost);
        }

        #region Members the helpers use
        public IPluginHost PluginHost { get; private set; }

        public IDeviceDataService DeviceDataService
        {
            get { return _deviceManagement.DeviceDataService; }
        }

        public IFileService_ FileService
        {
            get { return _fileService; }
        }

        public LoginProperty LoginInfo
        {
            get { return _loginInfo; }
        }

        public void SetLoginProperty(LoginProperty loginInfo)
        {
            _loginInfo = loginInfo;
        }

        /// <summary>
        /// Notes when the device was last registered for the music service, by its UID.
        /// </summary>
        public void SetUpdateTimeTable(IDeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
                return;
            lock (_updateTimeTable)
            {
                _updateTimeTable[deviceInfo.UID] = DateTime.Now;
            }
        }

        // One view at a time may work on the phone book, the schedule and the memos; the
        // owner keeps the access until it releases it.
        private static bool GetAccess(ref UserControl owner, UserControl control)
        {
            // The lock is on the type, so it is shared by every instance and by all three kinds of
            // access.
            lock (typeof(DeviceCenter))
            {
                // A control that already holds the access gets true again. Any other control gets
                // false until the owner releases it.
                if (owner != null && owner != control)
                    return false;
                owner = control;
                return true;
            }
        }

        private static bool ReleaseAccess(ref UserControl owner, UserControl control)
        {
            lock (typeof(DeviceCenter))
            {
                // Only the current owner can release; a release by any other control returns false
                // and changes nothing.
                if (owner != control)
                    return false;
                owner = null;
                return true;
            }
        }

        /// <summary>
        /// Each pair passes its own field by reference, so the shared helpers read and set that
        /// field in place.
        /// </summary>
        public bool GetPhonebookAccess(UserControl control) { return GetAccess(ref _phonebookOwner, control); }
        public bool ReleasePhonebookAccess(UserControl control) { return ReleaseAccess(ref _phonebookOwner, control); }
        public bool GetScheduleAccess(UserControl control) { return GetAccess(ref _scheduleOwner, control); }
        public bool ReleaseScheduleAccess(UserControl control) { return ReleaseAccess(ref _scheduleOwner, control); }
        public bool GetMemoAccess(UserControl control) { return GetAccess(ref _memoOwner, control); }
        public bool ReleaseMemoAccess(UserControl control) { return ReleaseAccess(ref _memoOwner, control); }
        #endregion

        #region PC library
        /// <summary>
        /// Queues a file taken from a device for the PC library; ExecuteAddToPCLibrary adds the
        /// queue.
        /// </summary>
        public void AddImortablePCLibraryFile(string path, EMediaType mediaType)
        {
            lock (_pcLibraryFiles)
            {
                _pcLibraryFiles.Add(new KeyValuePair<string, EMediaType>(path, mediaType));
            }
        }

        public bool IsStartToPCLibThread
        {
            get { return _addToPCLibThread != null && _addToPCLibThread.IsAlive; }
        }

        public void ExecuteAddToPCLibrary()
        {
            // Only one worker runs at a time. A call while it is alive does nothing, and the
            // running worker goes on taking files queued in the meantime.
            if (IsStartToPCLibThread)
                return;
            // The flag is reset before starting, so an earlier stop request does not end the new
            // worker at once.
            _stopAddToPCLib = false;
            _addToPCLibThread = new Thread(AddToPCLibraryThread);
            _addToPCLibThread.IsBackground = true;
            _addToPCLibThread.Start();
        }

        public void StopAddToPCLibThread()
        {
            // Only raises the flag. The worker finishes the file in hand and exits before the next
            // one; the rest stays queued for a later ExecuteAddToPCLibrary. Nothing waits for the
            // thread.
            _stopAddToPCLib = true;
        }

        /// <summary>
        /// Returns null on an empty queue so the loop can tell emptiness from an item. Removing
        /// under the lock keeps a file from being taken twice.
        /// </summary>
        private KeyValuePair<string, EMediaType>? TakePCLibraryFile()
        {
            lock (_pcLibraryFiles)
            {
                if (_pcLibraryFiles.Count == 0)
                    return null;
                KeyValuePair<string, EMediaType> item = _pcLibraryFiles[0];
                _pcLibraryFiles.RemoveAt(0);
                return item;
            }
        }

        private void AddToPCLibraryThread()
        {
            KeyValuePair<string, EMediaType>? item;
            // The worker ends on a stop request or once the queue is empty. Files queued after
            // that need another ExecuteAddToPCLibrary.
            while (!_stopAddToPCLib && (item = TakePCLibraryFile()) != null)
            {
                try
                {
                    AddToPCLibrary(item.Value.Key, item.Value.Value);
                }
                catch (Exception e)
                {
                    // A failing file is logged and skipped, so the rest of the queue is still
                    // processed.
                    OBRARENLogger.Log("[DeviceCenter] AddToPCLibrary : " + e.Message);
                }
            }
        }

        /// <summary>
        /// Reads the file's metadata and adds it, as a managed item, to the library of its kind.
        /// </summary>
        private void AddToPCLibrary(string path, EMediaType mediaType)
        {
            IMetadataManager metadataManager = PluginHost.MetadataManager;
            // A file gone from disk, or a host without a metadata manager, is skipped without
            // error.
            if (metadataManager == null || !File.Exists(path))
                return;

            // Types are tested as flags in the order music, photo, video, e-book, and the first
            // match wins. A value with both the music and video bits goes to the music library
            // only.
            if ((mediaType & EMediaType.MEDIA_TYPE_MUSIC) == EMediaType.MEDIA_TYPE_MUSIC)
            {
                AudioMetadata metadata;
                // The music and e-book stores are used only when they are these concrete database
                // classes; otherwise the file is skipped.
                MusicDB musicDB = PluginHost.MusicDB as MusicDB;
                if (musicDB != null && metadataManager.GetAudioMetadata(path, out metadata))
                    musicDB.AddMusic(metadata, true);
            }
            else if ((mediaType & EMediaType.MEDIA_TYPE_PHOTO) == EMediaType.MEDIA_TYPE_PHOTO)
            {
                ImageMetadata metadata;
                if (PluginHost.PhotoDB != null && metadataManager.GetImageMetadata(path, out metadata))
                    PluginHost.PhotoDB.AddPhoto(metadata, true);
            }
            else if ((mediaType & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO)
            {
                VideoMetadata metadata;
                if (PluginHost.VideoDB != null && metadataManager.GetVideoMetadata(path, out metadata))
                    PluginHost.VideoDB.AddVideo(metadata, true);
            }
            else if ((mediaType & EMediaType.MEDIA_TYPE_EBOOK) == EMediaType.MEDIA_TYPE_EBOOK)
            {
                EBookMetadata metadata;
                EBookDB eBookDB = PluginHost.EBookDB as EBookDB;
                if (eBookDB != null && metadataManager.GetEBookMetadata(path, out metadata))
                    eBookDB.AddEBook(metadata);
            }
        }
        #endregion

        #region Devices
        private DeviceHelper FindHelper(IDeviceInfo deviceInfo)
        {
            lock (_deviceHelperList)
            {
                // Matches the device by reference, not by any ID.
                return _deviceHelperList.FirstOrDefault(h => h.Device == deviceInfo);
            }
        }

        private DeviceHelper AddHelper(IDevice device, out bool isNew)
        {
            // Lookup and add happen under one lock, so two connection events for the same device
            // yield a single helper. isNew tells the caller which case it was.
            lock (_deviceHelperList)
            {
                DeviceHelper helper = _deviceHelperList.FirstOrDefault(h => h.Device == device);
                isNew = helper == null;
                if (isNew)
                {
                    helper = new DeviceHelper(device, this);
                    _deviceHelperList.Add(helper);
                }
                return helper;
            }
        }

        private void DeviceManagement_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            // These two codes are handled before, and without, the check that the sender is a
            // device.
            if (e.ErrorCode == DeviceManagementErrorCode.ActiveSyncError)
            {
                ShowActiveSyncPopup();
                return;
            }
            // The serial search reports its start, each found port ("name|hwid") and its end.
            if (e.ErrorCode == DeviceManagementErrorCode.SerialDeviceEvent)
            {
                // The arguments carry the event's instance ID and message text.
                if (OnSerialSearch != null)
                    OnSerialSearch(this, new SerialSearchEventArgs(e.InstanceID, e.EventStringMessage));
                return;
            }

            IDevice device = sender as IDevice;
            if (device == null)
                return;

            switch (e.ErrorCode)
            {
                case DeviceManagementErrorCode.Connected:
                    bool isFirst;
                    lock (_deviceHelperList)
                    {
                        // Read before adding, so isFirst is true when the list was empty at this
                        // event.
                        isFirst = _deviceHelperList.Count == 0;
                    }
                    bool isNew;
                    DeviceHelper helper = AddHelper(device, out isNew);
                    // A device that connects again reuses its helper and is marked connected.
                    // OnDeviceOpened fires on every Connected event, OnDeviceConnected only for a
                    // new helper, and OnDeviceFirstConnected only for a new helper added to an
                    // empty list.
                    helper.IsDisConnected = false;
                    if (OnDeviceOpened != null)
                        OnDeviceOpened(device);
                    if (isNew && OnDeviceConnected != null)
                        OnDeviceConnected(helper);
                    if (isNew && isFirst && OnDeviceFirstConnected != null)
                        OnDeviceFirstConnected(this, EventArgs.Empty);
                    break;
                case DeviceManagementErrorCode.DeviceUnlocked:
                    // Unlock and Bluetooth errors are passed on only for devices that already have
                    // a helper.
                    DeviceHelper unlocked = FindHelper(device);
                    if (unlocked != null && OnDeviceUnLocked != null)
                        OnDeviceUnLocked(unlocked);
                    break;
                case DeviceManagementErrorCode.BluetoothProfileError:
                    DeviceHelper bluetooth = FindHelper(device);
                    if (bluetooth != null && OnDeviceErrorBluetooth != null)
                        OnDeviceErrorBluetooth(bluetooth);
                    break;
            }
        }

        private void DeviceManagement_DisConnectedEvent(object sender, DeviceManagementEventArgs e)
        {
            IDevice device = sender as IDevice;
            DeviceHelper helper = device == null ? null : FindHelper(device);
            if (helper == null)
                return;

            // The helper leaves the list before the flag is set and the event is raised, so
            // OnDeviceDisconnected handlers no longer find it through GetDeviceHelper.
            lock (_deviceHelperList)
            {
                _deviceHelperList.Remove(helper);
            }
            helper.IsDisConnected = true;
            if (OnDeviceDisconnected != null)
                OnDeviceDisconnected(helper);
        }

        /// <summary>
        /// A Windows Mobile phone needs ActiveSync (Windows Mobile Device Center), which is not
        /// installed: the user is told so on the UI thread.
        /// </summary>
        private void ShowActiveSyncPopup()
        {
            // Without a running WPF application there is nothing to show the popup on.
            if (Application.Current == null)
                return;
            // BeginInvoke queues the popup on the UI dispatcher and returns at once, whatever
            // thread raised the event.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                KiesPopupFrame.Show(Application.Current.MainWindow, new ActiveSyncPopup(), Res.MNU_Notice);
            }));
        }

        public IList<IDeviceInfo> GetConnectedDeviceListAll()
        {
            // Lists every device the device management knows, which can include devices with no
            // helper here; GetConnectedDeviceList returns only devices that have helpers.
            return _deviceManagement.DeviceList.Cast<IDeviceInfo>().ToList();
        }

        public List<IDeviceInfo> GetConnectedDeviceList()
        {
            lock (_deviceHelperList)
            {
                return _deviceHelperList.Select(h => h.Device).ToList();
            }
        }

        public IDeviceHelper GetDeviceHelper(IDeviceInfo deviceInfo)
        {
            return FindHelper(deviceInfo);
        }

        public int GetDeviceHelperListCount()
        {
            lock (_deviceHelperList)
            {
                return _deviceHelperList.Count;
            }
        }

        public ObservableCollection<MenuItem> GetConnectedDeviceMenuItems(ICommand DeviceSelectCommand)
        {
            ObservableCollection<MenuItem> items = new ObservableCollection<MenuItem>();
            foreach (IDeviceInfo device in GetConnectedDeviceList())
            {
                items.Add(new MenuItem { Header = device.DisplayName, Command = DeviceSelectCommand, CommandParameter = device });
            }
            return items;
        }

        /// <summary>
        /// Only the devices that support the given service are listed.
        /// </summary>
        public ObservableCollection<MenuItem> GetConnectedDeviceMenuItems(DeviceServiceEnum deviceServiceEnum, ICommand deviceSelectCommand)
        {
            ObservableCollection<MenuItem> items = new ObservableCollection<MenuItem>();
            List<DeviceHelper> helpers;
            lock (_deviceHelperList)
            {
                // Helpers are copied under the lock and checked outside it, so the support checks
                // do not hold the list lock.
                helpers = _deviceHelperList.ToList();
            }
            foreach (DeviceHelper helper in helpers)
            {
                if (helper.CheckSupportApp(deviceServiceEnum))
                    items.Add(new MenuItem { Header = helper.Device.DisplayName, Command = deviceSelectCommand, CommandParameter = helper.Device });
            }
            return items;
        }

        public ObservableCollection<MenuItem> GetDeviceConnectionMenuItems(IDeviceInfo device, ICommand deviceConnectionSelectCommand)
        {
            ObservableCollection<MenuItem> items = new ObservableCollection<MenuItem>();
            if (device == null)
                return items;
            foreach (IDeviceConnectionInfo con in device.DeviceConnectionList)
            {
                // Only connections that can be browsed become menu items.
                if (con.CanBeBrowsed)
                    items.Add(new MenuItem { Header = con.DisplayVolumeName, Command = deviceConnectionSelectCommand, CommandParameter = con });
            }
            return items;
        }

        public ObservableCollection<IDeviceInfo> GetDeviceListForKTStore()
        {
            return GetDeviceListForKTStore(false);
        }

        /// <summary>
        /// The KT operator's devices; with IsSupportDRM only those whose music goes over as DCF.
        /// </summary>
        public ObservableCollection<IDeviceInfo> GetDeviceListForKTStore(bool IsSupportDRM)
        {
            ObservableCollection<IDeviceInfo> devices = new ObservableCollection<IDeviceInfo>();
            List<DeviceHelper> helpers;
            lock (_deviceHelperList)
            {
                helpers = _deviceHelperList.ToList();
            }
            foreach (DeviceHelper helper in helpers)
            {
                IDeviceInfo device = helper.Device;
                // A device is kept only when its operator string, upper-cased, contains the
                // letters checked; a null or empty operator is skipped.
                if (string.IsNullOrEmpty(device.Operator) || !device.Operator.ToUpperInvariant().Contains("KT"))
                    continue;
                // When DRM is requested, the device must also pass the helper's DCF music check.
                if (IsSupportDRM && !helper.CheckSupportMusicWithCertDosirak())
                    continue;
                devices.Add(device);
            }
            return devices;
        }

        private IDeviceInfo FindByModelName(string modelName)
        {
            // Returns the first connected device with exactly this model name. With none, both
            // lookups below return an empty string.
            return GetConnectedDeviceList().FirstOrDefault(d => d.ModelName == modelName);
        }

        public string GetProfileValueByModelName(string modelName, string category, int ePath)
        {
            IDeviceInfo device = FindByModelName(modelName);
            return device == null ? string.Empty : device.GetPropertyValueFromProfile(category, ePath);
        }

        public string GetProfileValueByModelName(string modelName, string category, string strPath)
        {
            IDeviceInfo device = FindByModelName(modelName);
            IDeviceProfile profile = device == null ? null : device.GetDeviceProfile(category);
            // The result is also empty when the device has no profile for the category.
            return profile == null ? string.Empty : profile.GetPropertyValue(strPath);
        }

        public bool WindowsServiceExecute { get; set; }

        /// <summary>
        /// Closes every device before the firmware update takes the phone over.
        /// </summary>
        public void CloseAllDeviceForFUS()
        {
            // Every connection of every listed device is closed, iterating over copies of both
            // lists rather than the live collections.
            foreach (IDevice device in _deviceManagement.DeviceList.ToList())
            {
                foreach (IDeviceConnectionInfo con in device.DeviceConnectionList.ToList())
                {
                    _deviceManagement.Disconnect(con.DeviceConnectionID, false);
                }
            }
        }

        public void FindConnectedDevice()
        {
            _deviceManagement.SearchDevice();
        }

        public void DofUSLocalPopUpCheckEvent()
        {
            if (fUSLocalPopUpCheck != null)
                fUSLocalPopUpCheck();
        }

        /// <summary>
        /// The tool menu's "add device": searches the serial devices by hand.
        /// </summary>
        public void ToolMenuDeviceAdd()
        {
            _deviceManagement.SearchDeviceManually();
        }

        /// <summary>
        /// Asks the plug-ins of each device to rebuild their third-party data menus.
        /// </summary>
        public void RefreshFileFolderXferMenu()
        {
            if (OnThirdpartyDevicesDataMenu == null)
                return;
            List<DeviceHelper> helpers;
            lock (_deviceHelperList)
            {
                helpers = _deviceHelperList.ToList();
            }
            foreach (DeviceHelper helper in helpers)
                OnThirdpartyDevicesDataMenu(helper);
        }

        public void SearchSerialDevice(object sender, EventArgs e)
        {
            _deviceManagement.SearchDeviceManually();
        }

        /// <summary>
        /// Opens the connection of the known device whose hardware ID the user picked from the
        /// serial search.
        /// </summary>
        public void ConnectSerialDevice(object sender, SerialSearchEventArgs args)
        {
            if (args == null || string.IsNullOrEmpty(args.hwid))
                return;
            // Searches the known connections for the chosen hardware ID, ignoring case, and opens
            // only the first match; an unknown ID does nothing.
            foreach (IDevice device in _deviceManagement.DeviceList.ToList())
            {
                foreach (IDeviceConnectionInfo con in device.DeviceConnectionList.ToList())
                {
                    if (string.Equals(con.HardwareID, args.hwid, StringComparison.OrdinalIgnoreCase))
                    {
                        _deviceManagement.OpenConnectionManually(con.DeviceConnectionID);
                        return;
                    }
                }
            }
        }

        public void ResetConnectionInfo()
        {
            _deviceManagement.ResetDeviceDB();
        }

        public void SetAutoConnect(bool value)
        {
            _isAutoConnect = value;
        }

        public void DeviceHostExcetion(object device, Exception e)
        {
            OBRARENLogger.Log(string.Format("[DeviceCenter] {0} : {1}", device, e));
        }
        #endregion

        #region Disc
        public void InitDiscManagement()
        {
            // A second call is ignored, so the disc events are hooked only once.
            if (_discManagement != null)
                return;
            _discManagement = new DiscManagement();
            // The lambdas read this class's events when a disc event arrives, so handlers added
            // after initialisation still receive it.
            _discManagement.OnDiscInsertedEvent += (drive, isAudioCD) => { if (OnDiscInsertedEvent != null) OnDiscInsertedEvent(drive, isAudioCD); };
            _discManagement.OnDiscEjectedEvent += (drive, isAudioCD) => { if (OnDiscEjectedEvent != null) OnDiscEjectedEvent(drive, isAudioCD); };
        }
        #endregion

        public void Dispose()
        {
            // Sets the stop flag only; the worker may still be finishing its current file after
            // Dispose returns.
            StopAddToPCLibThread();
            if (_discManagement != null)
            {
                _discManagement.Dispose();
                _discManagement = null;
            }
            // Handlers are detached before the device management is disposed.
            _deviceManagement.ConnectionEvent -= DeviceManagement_ConnectionEvent;
            _deviceManagement.DisConnectedEvent -= DeviceManagement_DisConnectedEvent;
            _deviceManagement.Dispose();
        }
    }
}
