/*
 * Keeps one collection of data services for a single data category (phonebook, messages, diary,
 * calendar, timetable or memo). It builds those services for connected devices, local files or CSV
 * files, and reacts to device and connection events. The constructor subscribes to the device
 * manager's connection event and registers the provider in a static list. Initialize then walks
 * the manager's device list, builds one service per device through CreateDeviceService and
 * initializes them. Later device-added events create more services, and connection close or crash
 * events drive OnClosing and removal. Every service added through AddService receives the
 * provider's state-change and notify handlers, and Dispose removes all services, unsubscribes and
 * unregisters the provider.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    #region Serrvice Provider

    /// <summary>
    /// Each instance serves one PROFILECATEGORY_DEVICE value fixed at construction. That value
    /// picks the concrete service class to build and prefixes every log line.
    /// </summary>
    public class ServiceProvider : IDisposable
    {
        #region Private Members
        /// <summary>
        /// Resolved only when the constructor gets isDevice true. Otherwise it stays null and the
        /// provider can only host file services.
        /// </summary>
        private IDeviceManagement _deviceManager;
        private PROFILECATEGORY_DEVICE _profileCategory;
        /// <summary>
        /// The provider owns the services in this list: RemoveService unsubscribes and disposes
        /// them, and Dispose empties the list.
        /// </summary>
        private ObservableCollection<IService> _services = new ObservableCollection<IService>();
        #endregion

        /// <summary>
        /// Every constructed provider is added here, whatever the isDevice flag. Only Dispose(true)
        /// takes it out again.
        /// </summary>
        private static ObservableCollection<ServiceProvider> _serviceProviders = new ObservableCollection<ServiceProvider>();

        /// <summary>
        /// Exposed as an ObservableCollection, so bindings see each Add and Remove made by
        /// AddService and RemoveService.
        /// </summary>
        public ObservableCollection<IService> Services
        {
            get { return _services; }
        }

        private PROFILECATEGORY_DEVICE ProfileCategory
        {
            get { return _profileCategory; }
            set { _profileCategory = value; }
        }

        public static ObservableCollection<ServiceProvider> ServiceProviders
        {
            get { return _serviceProviders; }
        }

        /// <summary>
        /// Passed to every service constructor and assigned again in AddService, so file and device
        /// services share one state-change callback.
        /// </summary>
        public OnStateChanged _stateChanged = null;
        /// <summary>
        /// AddService copies this into each service it adds. Services already in the list keep
        /// whatever handler they had when they were added.
        /// </summary>
        private OnNotify _onNotifyHandler = null;
        private bool _isDisposed = false;
        /// <summary>
        /// Set by Initialize from isEasyStart. When true, backup-only devices skip the DevMode
        /// registry gate and count as supported when no category connection exists.
        /// </summary>
        private bool _isBackupOnlyMode = false;
        /// <summary>
        /// Backs IsBackUpOnly and is overwritten by every IsBackUpOnlyDevice call, so it reflects
        /// the last device checked.
        /// </summary>
        private bool _isBackupOnlySupported = false;
        /// <summary>
        /// CreateDeviceService resets this to true on each call and sets it false only when the
        /// fallback connection is not in SYNC service mode.
        /// </summary>
        private bool _isSupportedMode = false;

        /// <summary>
        /// Returns the category enum value itself, not a text label.
        /// </summary>
        public PROFILECATEGORY_DEVICE DisplayName
        {
            get { return _profileCategory; }
        }

        public OnNotify OnNotifyHandler
        {
            set { _onNotifyHandler = value; }
            get { return _onNotifyHandler; }
        }

        public bool IsBackUpOnly
        {
            set { _isBackupOnlySupported = value; }
            get { return _isBackupOnlySupported; }
        }

        public bool IsSupportedMode
        {
            set { _isSupportedMode = value; }
            get { return _isSupportedMode; }
        }

        #region Contructor & Destructor
        /// <summary>
        /// Shortcut for a device-backed provider (isDevice true).
        /// </summary>
        public ServiceProvider(PROFILECATEGORY_DEVICE profileCategory, OnStateChanged stateChangeHandler)
            : this(profileCategory, stateChangeHandler, true)
        {
        }

        /// <summary>
        /// With isDevice false no device manager is resolved, so Initialize, which reads
        /// _deviceManager.DeviceList, needs a provider built with isDevice true.
        /// </summary>
        public ServiceProvider(PROFILECATEGORY_DEVICE profileCategory, OnStateChanged stateChangeHandler, bool isDevice)
        {
            Log("");
            if (isDevice == true)
            {
                _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
                _deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(this.OnDeviceManager_Connected);
            }
            _profileCategory = profileCategory;
            _stateChanged = stateChangeHandler;
            _serviceProviders.Add(this);
        }

        /// <summary>
        /// The finalizer path runs Dispose(false). That removes the services but leaves the event
        /// subscription and the static registration in place.
        /// </summary>
        ~ServiceProvider()
        {
            this.Dispose(false);
        }

        #endregion

        #region Initialize / Close

        /// <summary>
        /// Chain: Initialize() calls Initialize(true), which calls Initialize(true, false), so the
        /// default is metadata reload on and easy start off.
        /// </summary>
        public void Initialize()
        {
            this.Initialize(true);
        }

        /// <summary>
        /// The isSIMServiceIncluded flag is forwarded as needReloadMetadata.
        /// </summary>
        public void Initialize(bool isSIMServiceIncluded)
        {
            this.Initialize(isSIMServiceIncluded, false);
        }

        /// <summary>
        /// Creates services for all devices already known to the device manager, then initializes
        /// them in bulk unless the phonebook metadata-reload path handles initialization itself.
        /// </summary>
        public void Initialize(bool needReloadMetadata, bool isEasyStart)
        {
            Log(string.Format("- begin with {0} devices.", _deviceManager.DeviceList.Count.ToString()));

            // Must be set before the device loop, because CreateDeviceService reads
            // _isBackupOnlyMode to decide on the registry gate.
            _isBackupOnlyMode = isEasyStart;

            // A connection event can change DeviceList while it is enumerated, which makes the
            // foreach throw InvalidOperationException. The retry pass then adds only devices that
            // have no service yet, so devices handled before the exception are not added twice.
            try
            {
                foreach (IDevice device in _deviceManager.DeviceList)
                {
                    this.AddDeviceService(device, needReloadMetadata);
                }
            }
            catch (System.InvalidOperationException)
            {
                Log("'DeviceList' is changed during perform foreach.", LOG_LEVEL.ERROR);
                foreach (IDevice device in _deviceManager.DeviceList)
                {
                    if (!IsDeviceExist(device))
                        this.AddDeviceService(device, needReloadMetadata);
                }
            }

            // The bulk pass is skipped only for a phonebook provider with reload requested. In
            // that case AddDeviceService has already initialized each service or deferred that to
            // OnMetaDataReloaded.
            if (_profileCategory != PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK ||
                needReloadMetadata == false)
            {
                try
                {
                    foreach (IService service in this.Services)
                    {
                        service.Initialize();
                    }
                }
                catch (System.InvalidOperationException)
                {
                    // After the collection changes mid-loop, the retry initializes only services
                    // still in the None state, so services initialized before the exception are
                    // not started again.
                    Log("'Services' is changed during perform foreach.", LOG_LEVEL.ERROR);
                    foreach (IService service in this.Services)
                    {
                        if (service.State == ServiceState.None)
                            service.Initialize();
                    }
                }
            }

            Log(string.Format("- end. {0} services.", this.Services.Count.ToString()));
        }

        /// <summary>
        /// Returns true when any service's connection belongs to the given device; an empty
        /// Services list gives false.
        /// </summary>
        private bool IsDeviceExist(IDevice device)
        {
            bool ret = false;
            foreach (IService service in this.Services)
            {
                if (service.DeviceConnection.Parent == device)
                {
                    ret = true;
                    break;
                }
            }

            if (ret == false)
                return false;

            return true;
        }

        /// <summary>
        /// Closes at most one service per call and returns its response. Services in SYNCING or
        /// BACKGROUND_QUICK take priority over Ready or Failed ones. Example: states [Ready,
        /// SYNCING] force-close only the SYNCING service; if nothing matches, OK is returned.
        /// </summary>
        public ClosingResponseType Close()
        {
            Log("");

            ClosingResponseType retValue = ClosingResponseType.OK;

            #region first close SYNCING services
            foreach (IService service in this.Services)
            {
                if (service.State != ServiceState.Closed && service.State != ServiceState.None)
                {
                    if (service.State == ServiceState.SYNCING || service.State == ServiceState.BACKGROUND_QUICK)
                    {
                        retValue = service.OnClosing(ClosingActionType.FORCE, null);
                        return retValue;
                    }
                }
            }
            #endregion

            #region close READY and ERROR services
            // Reached only when no service is syncing; the first Ready or Failed service is
            // force-closed and its response returned.
            foreach (IService service in this.Services)
            {
                if (service.State == ServiceState.Ready 
                    || service.State == ServiceState.Failed)
                {
                    retValue = service.OnClosing(ClosingActionType.FORCE,null);
                    return retValue;
                }
            }
            #endregion

            return retValue;
        }

        #endregion

        #region Handling Device Manager Events.

        // Device Connection Scenario (Add a device service and do the 'Initialize()' method.)
        // Service Provider
        // |--> Device Manager
        // |--> Service 1
        //   |--> DeviceConnection
        // |--> Service 2
        //   |--> DeviceConnection
        // |--> Service 3
        //   |--> DeviceConnection
        private bool IsAvailableConnection(IDevice device)
        {
            // Starts false, so a device with an empty connection list counts as unavailable.
            bool isAvailable = false;

            foreach (IDeviceConnection connection in device.DeviceConnectionList)
            {
                // A connection qualifies only if its mode is none of MTP, MAPI, DISKEMUL or
                // PCSync. One qualifying connection is enough, so the loop stops at the first.
                if (connection.ConnectionMode != ConnectionMode.MTP
                    && connection.ConnectionMode != ConnectionMode.MAPI
                    && connection.ConnectionMode != ConnectionMode.DISKEMUL
                    && connection.ConnectionMode != ConnectionMode.PCSync)
                {
                    isAvailable = true;
                    break;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Treats a device as backup-only when its "Device" profile exists and defines the
        /// BackUpOnly field. It records the answer in IsBackUpOnly as a side effect.
        /// </summary>
        private bool IsBackUpOnlyDevice(IDevice device)
        {            
            IDeviceProfile dp = device.GetDeviceProfile("Device");      
            DataFieldInfo fi = null != dp ? dp.GetFieldInfo((int)CalleVex.Common.Util.PROFILECATEGORY_DEVICE.BackUpOnly) : null;
            this.IsBackUpOnly = (null != fi);
            return IsBackUpOnly;
        }
                
        /// <summary>
        /// Builds a device service for one device and category, or returns null when the device has
        /// no usable connection, already has a service, fails the DevMode gate or lacks a model
        /// name. Unless isStandAlone is true, it adds the service to Services without initializing
        /// it.
        /// </summary>
        public IService CreateDeviceService(PROFILECATEGORY_DEVICE category, IDevice device, bool isStandAlone)
        {
            IService service = null;            
            // Either the first connection that supports this provider's category, or null, which
            // sends the method to the fallback branch below.
            IDeviceConnection connection = GetSupportConnection(device, _profileCategory);
            bool isSupportedMode = true;
            IsSupportedMode = true;
            if (!IsAvailableConnection(device))
                return null;

            // Starting support value. The fallback branch below may override it with true for
            // backup-only easy start, or with false for a non-SYNC connection.
            isSupportedMode = device.CheckSupportAppEx(_profileCategory, true);               
            // The registry gate applies only to foreign classic devices that are backup-only, and
            // only outside easy-start mode. A missing key yields null from Registry.GetValue,
            // which becomes 0 through the ?? operator.
            if (IsBackUpOnlyDevice(device) && _isBackupOnlyMode == false && device.IsForeignClassic == true)
            {
                // HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect\DevMode 값을 읽는다.
                const string DEVMODE = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect";
                int Value = (int)(Registry.GetValue(DEVMODE, "DevMode", 0) ?? 0);
                // 1(Advanced) 모드가 아닐 경우는 읽지 않는다.
                // 0(Basic) 모드이거나 DevMode 항목/키가 없어도 읽지 않는다.
                if (Value != 1)
                    return null;
            }

            // With no category-specific connection, the device's first connection is used instead.
            // Example: a device whose only connection is in a non-SYNC mode gets a service built
            // with isSupportedMode false.
            if (null == connection)
            {
                if (IsBackUpOnlyDevice(device) && _isBackupOnlyMode == true)
                {
                    isSupportedMode = true;
                }

                // Any existing service for this device stops creation here, whatever its support
                // state.
                foreach (IService isvc in this.Services)
                {
                    if (isvc.DeviceConnection != null && isvc.DeviceConnection.Parent == device)
                    {
                        Log("device is already aded.");
                        return null;
                    }
                }

                if (device.DeviceConnectionList.Count > 0)
                {
                    connection = device.DeviceConnectionList[0];
                    if (connection.ServiceMode != ServiceMode.SYNC)
                    {
                        isSupportedMode = false;
                        IsSupportedMode = false;
                    }
                }
                else
                {
                    Log("device.DeviceConnectionList.Count is " + device.DeviceConnectionList.Count.ToString(), LOG_LEVEL.ERROR);
                    return null;
                }

            }
            else
            {
                // With a category connection, an existing unsupported service for the same device
                // is removed and replaced. A supported one stops creation. The break is needed
                // because RemoveService changes Services, and continuing the foreach would throw.
                foreach (IService isvc in (ObservableCollection<IService>)this.Services)
                {
                    bool exist = !(isvc.DeviceConnection == null);
                    if (exist)
                    {
                        if (isvc.DeviceConnection.Parent == device)
                        {
                            if (isvc.IsSupportedDevice == false)
                            {
                                RemoveService(isvc);
                                break;
                            }
                            Log("device is already aded.");
                            return null;
                        }
                    }
                }
            }

            // Checked after connection selection and before any service is built, so a connection
            // without a model name creates nothing and subscribes to nothing.
            if (string.IsNullOrEmpty(connection.ModelName))
            {
                Log("skip. deviceConnection.ModelName is null.");
                return null;
            }

            // Each category maps to one concrete device service class. Any other category throws
            // below, which AddDeviceService catches and treats as no service.
            if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK)
            {
                service = new PhonebookDeviceService(connection, _stateChanged, isSupportedMode);
                service.TwoPhoneSupport = (connection as IDeviceConnection).TwoPhoneSupport;
                service.TwoPhoneService = (connection as IDeviceConnection).TwoPhoneService;

                if ((connection as IDeviceConnection).TwoPhoneSupport)
                {
                    // Maps the connection's TwoPhoneMode to TwoPhoneModeType: CDMA_2PHONE to
                    // CDMA_2PHONE, GSM_2PHONE to GSM_2PHONE, anything else to None. Connections
                    // without two-phone support always get None.
                    if ((connection as IDeviceConnection).CurrentTwoPhoneMode == TwoPhoneMode.CDMA_2PHONE)
                        service.TwoPhoneMode = TwoPhoneModeType.CDMA_2PHONE;
                    else if ((connection as IDeviceConnection).CurrentTwoPhoneMode == TwoPhoneMode.GSM_2PHONE)
                        service.TwoPhoneMode = TwoPhoneModeType.GSM_2PHONE;
                    else
                        service.TwoPhoneMode = TwoPhoneModeType.None;
                }
                else
                {
                    service.TwoPhoneMode = TwoPhoneModeType.None;
                }
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MMS)
            {
                // Message services take their TwoPhoneMode from the connection but, unlike
                // phonebook and memo, do not copy TwoPhoneSupport or TwoPhoneService.
                service = new MessageDevService(connection, _stateChanged, isSupportedMode);

                if ((connection as IDeviceConnection).TwoPhoneSupport)
                {
                    if ((connection as IDeviceConnection).CurrentTwoPhoneMode == TwoPhoneMode.CDMA_2PHONE)
                        service.TwoPhoneMode = TwoPhoneModeType.CDMA_2PHONE;
                    else if ((connection as IDeviceConnection).CurrentTwoPhoneMode == TwoPhoneMode.GSM_2PHONE)
                        service.TwoPhoneMode = TwoPhoneModeType.GSM_2PHONE;
                    else
                        service.TwoPhoneMode = TwoPhoneModeType.None;
                }
                else
                {
                    service.TwoPhoneMode = TwoPhoneModeType.None;
                }
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MYDIARY)
            {
                service = new MyDiaryDeviceService(connection, _stateChanged, isSupportedMode);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_CALENDAR)
            {
                // Calendar is the only device service built with an extra trailing true argument.
                service = new CalendarDeviceService(connection, _stateChanged, isSupportedMode, true);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_TIMETABLE)
            {
                service = new TimetableDeviceService(connection, _stateChanged, isSupportedMode);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MEMO)
            {
                // Memo device services are marked IsDevice true, while MemoLocalService sets it to
                // false, so memo code can tell the two sources apart.
                service = new MemoDeviceService(connection, _stateChanged, isSupportedMode);
                service.TwoPhoneSupport = (connection as IDeviceConnection).TwoPhoneSupport;
                service.TwoPhoneService = (connection as IDeviceConnection).TwoPhoneService;
                service.IsDevice = true;

                if ((connection as IDeviceConnection).TwoPhoneSupport)
                {
                    if ((connection as IDeviceConnection).CurrentTwoPhoneMode == TwoPhoneMode.CDMA_2PHONE)
                        service.TwoPhoneMode = TwoPhoneModeType.CDMA_2PHONE;
                    else if ((connection as IDeviceConnection).CurrentTwoPhoneMode == TwoPhoneMode.GSM_2PHONE)
                        service.TwoPhoneMode = TwoPhoneModeType.GSM_2PHONE;
                    else
                        service.TwoPhoneMode = TwoPhoneModeType.None;
                }
                else
                {
                    service.TwoPhoneMode = TwoPhoneModeType.None;
                }

                service.SupportImageIcon = true;
            }
            else
            {
                throw new NotImplementedException();
            }

            // Subscribes so that close and crash events from this connection reach
            // OnDeviceConnectionStateChanged. RemoveService and the Closed handler unsubscribe
            // again.
            if (connection != null)
                connection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(this.OnDeviceConnectionStateChanged);
            service.IsStandAlone = isStandAlone;
            // Stand-alone services are returned to the caller without being added to Services.
            // Added ones are not initialized here (initNow false), because AddDeviceService or
            // Initialize does that.
            if ((service != null) && (isStandAlone == false))
            {
                AddService(service, false);
            }
            return service;
        }

        /// <summary>
        /// Builds a service backed by a local file for the given category. Unless it is
        /// stand-alone, it is added and initialized at once (initNow true), so a bad file surfaces
        /// during this call.
        /// </summary>
        public IService CreateLocalFileService(PROFILECATEGORY_DEVICE category, string filePath, string modelName, bool isStandAlone, string password)
        {
            IService service = null;

            if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK)
            {
                service = new PhonebookLocalService(filePath, modelName, _stateChanged, password);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MMS)
            {
                // The message file service is the only local service that takes no model name.
                service = new MessageLocalService(filePath, _stateChanged, password);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MYDIARY)
            {
                service = new MyDiaryLocalService(filePath, modelName, _stateChanged, password);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_CALENDAR)
            {
                service = new CalendarLocalService(filePath, modelName, _stateChanged, password);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_TIMETABLE)
            {
                service = new TimetableLocalService(filePath, modelName, _stateChanged, password);
            }
            else if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MEMO)
            {
                service = new MemoLocalService(filePath, modelName, _stateChanged, password);
                service.IsDevice = false;
            }

            service.IsStandAlone = isStandAlone;

            if ((isStandAlone == false) && (service != null))
            {
                AddService(service, true);
            }

            return service;
        }

        /// <summary>
        /// Only phonebook CSV import is handled; other categories throw. The returned service is
        /// not added to Services, so the caller holds and drives it.
        /// </summary>
        public IService CreateCSVFileService(PROFILECATEGORY_DEVICE category, string filePath, CSVEncodingConfig encodingConfig, bool isForSaveOnly)
        {
            IService service = null;

            if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK)
            {
                service = new PhonebookLocalService(filePath, _stateChanged, encodingConfig);
            }
            else
            {
                throw new NotImplementedException();
            }

            return service;
        }

        /// <summary>
        /// A null parsingData chooses the PhonebookLocalService constructor that takes a null
        /// second argument. isForSaveOnly also becomes IsStandAlone, and when it is false the
        /// service is added and initialized immediately.
        /// </summary>
        public IService CreateCSVFileService(PROFILECATEGORY_DEVICE category, string filePath, CSVPasringData parsingData, bool isForSaveOnly)
        {
            IService service = null;

            if (category == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK)
            {
                if (parsingData == null)
                {
                    service = new PhonebookLocalService(filePath, null, _stateChanged);
                }
                else
                {
                    service = new PhonebookLocalService(filePath, _stateChanged, parsingData);
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            service.IsStandAlone = isForSaveOnly;

            if ((isForSaveOnly == false) && (service != null))
            {
                AddService(service, true);
            }

            return service;
        }

        /// <summary>
        /// Returns the first service that has a connection with the same DeviceConnectionID and a
        /// StorageLocation other than None. SIM phonebook services share their device's connection
        /// ID, so list order decides which one matches.
        /// </summary>
        private IService FindServiceByConnection(IDeviceConnection connection)
        {
            foreach (IService service in this.Services)
            {
                if (service.DeviceConnection != null &&
                    service.DeviceConnectionID == connection.DeviceConnectionID &&
                    service.StorageLocation != StorageLocationType.None)
                    return service;
            }
            return null;
        }

        /// <summary>
        /// Called both from Initialize and from device-added events. Any exception while building
        /// the service is swallowed and treated like a null result.
        /// </summary>
        private void AddDeviceService(IDevice device, bool needReloadMetadata)
        {
            IService service = null;
            try
            {
                service = this.CreateDeviceService(_profileCategory, device, false);
            }
            catch
            {
                service = null;
            }

            if (null == service)
                return;

            // SIM storage counts only when the model DB property is exactly the string "true";
            // null or any other text means no SIM store.
            string strDataStoreSIM = service.DeviceConnection.GetModelDBProperty("Datastore.SIM");                   // special case for SIM
            bool isDataStoreSIM = (strDataStoreSIM != null && strDataStoreSIM == "true");

            // True when the service's app profile defines either outgoing-address or
            // outgoing-number message fields; a missing profile gives false.
            bool hasOutgoxField = ((service.DeviceProfileForApp != null) && 
                (null != service.DeviceProfileForApp.GetFieldInfo((int)CalleVex.Common.Util.PROFILECATEGORY_MESSAGE.OUTGOX_ADDRESS) || 
                 null != service.DeviceProfileForApp.GetFieldInfo((int)CalleVex.Common.Util.PROFILECATEGORY_MESSAGE.OUTGOX_NUMBER))) ;
            bool isReloadMetadata = false;

            // Example: with needReloadMetadata true, Datastore.SIM "true" and no outgox fields,
            // isReloadMetadata is true. With needReloadMetadata false it stays false whatever the
            // device reports.
            if ( needReloadMetadata == true )
                isReloadMetadata = isDataStoreSIM || hasOutgoxField;

            // Supported phonebook services needing a reload either reload metadata on the UI
            // thread, with initialization deferred to OnMetaDataReloaded, or, in GSM two-phone
            // mode, are initialized directly.
            if ( service.IsSupportedDevice == true && 
                 _profileCategory == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK &&
                 isReloadMetadata != false )
            {
                // Reload Metadata
                if (service.TwoPhoneMode != TwoPhoneModeType.GSM_2PHONE)
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                    {
                        PhonebookDeviceService phoneService = service as PhonebookDeviceService;
                        phoneService.RequestReloadMetaData(OnMetaDataReloaded);
                    }));
                else if (_profileCategory != PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MMS)
                    service.Initialize();
            }
            else
            {
                if ( _profileCategory == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_CALENDAR )
                {
                    // A calendar reload happens only when outgox fields exist. The return skips
                    // the direct Initialize below because OnMetaDataReloaded performs it.
                    if ( isReloadMetadata != false && hasOutgoxField )
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                        {
                            CalendarDeviceService pimsService = service as CalendarDeviceService;
                            pimsService.RequestReloadMetaData(OnMetaDataReloaded);
                        }));

                        return;
                    }
                }

                // Message services are not initialized here. During Initialize they get started by
                // its bulk pass.
                if (_profileCategory != PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MMS)
                    service.Initialize();
            }
        }


        /// <summary>
        /// Callback given to RequestReloadMetaData. It does nothing until isFinished is true, then
        /// creates any SIM phonebook services from the reloaded metadata and initializes
        /// everything. It returns true in every case.
        /// </summary>
        private bool OnMetaDataReloaded(IService service, bool isFinished)
        {
            if (isFinished)
            {
                Log("");

                IDeviceConnection con = service.DeviceConnection;
                IService sim = null;
                IService sim2 = null;
                // The parser reads the reloaded metadata for this connection ID. If LoadXML fails,
                // no SIM services are created, but the main service is still initialized below.
                DeviceMetadatParser parser = new DeviceMetadatParser(con.DeviceConnectionID);
                if (null != parser)
                {
                    if (false == parser.LoadXML())
                    {
                        // in LoadXML(), it write log code.
                    }
                    else if (service is PhonebookDeviceService)
                    {
                        // A SIM phonebook service is created only when its DISPLAY_NAME property
                        // exists with MaxSize above zero. Example: SIM_PHONEBOOK with MaxSize 250
                        // and no SIM_PHONEBOOK2 entry gives exactly one SIM service.
                        DevPropertyWrapper wrap1 = parser.GetProperty("SIM_PHONEBOOK", "DISPLAY_NAME");
                        DevPropertyWrapper wrap2 = parser.GetProperty("SIM_PHONEBOOK2", "DISPLAY_NAME");
                        // should be done this to create a SIM phonebook service
                        if (null != wrap1 && wrap1.MaxSize > 0)
                        {
                            sim = CreateSIMPhonebookService(con, parser, "SIM_PHONEBOOK", DeviceDataServiceLib.tagDATASTORE.DATASTORE_SIM1_PHONEBOOK);
                        }
                        if (null != wrap2 && wrap2.MaxSize > 0)
                        {
                            sim2 = CreateSIMPhonebookService(con, parser, "SIM_PHONEBOOK2", DeviceDataServiceLib.tagDATASTORE.DATASTORE_SIM2_PHONEBOOK);
                        }
                    }
                }

                // and initialize all of service                
                service.Initialize();
                // The main service is initialized before the SIM services, and each SIM service
                // only if it was created.
                if (null != sim)
                    sim.Initialize();
                if (null != sim2)
                    sim2.Initialize();
            }

            return true;
        }

        /// <summary>
        /// The SIM service shares the device's connection and is added without immediate
        /// initialization; OnMetaDataReloaded initializes it. It does not subscribe to
        /// OpenStateEvent itself. RemoveService's phonebook sweep removes it along with the main
        /// service through the shared connection ID.
        /// </summary>
        private IService CreateSIMPhonebookService(IDeviceConnection dc, DeviceMetadatParser parser, string appName, DeviceDataServiceLib.tagDATASTORE dataStore)
        {
            IService service = new PhonebookDeviceService(dc, dataStore, _stateChanged, true, parser);
            if (null != service)
            {
                service.IsStandAlone = false;
                AddService(service, false);
            }

            return service;
        }

        /// <summary>
        /// Sets the provider's handlers on the service, then adds it unless its DisplayName is
        /// empty. A rejected service is neither added nor disposed. Initialization errors when
        /// initNow is true are only traced, and the service stays in the list.
        /// </summary>
        private void AddService(IService service, bool initNow)
        {
            if (null != _stateChanged)
            {
                service.OnStateChangedHandler = _stateChanged;
            }
            if (null != _onNotifyHandler)
            {
                service.OnNotifyHandler = _onNotifyHandler;
            }

            if (string.IsNullOrEmpty(service.DisplayName))
            {
                Log("string.IsNullOrEmpty(service.DisplayName) == true");
                return;
            }

            this.Services.Add(service);

            if (initNow)
            {
                try
                {
                    service.Initialize();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }

            Log(string.Format("- added. [{0}]", this.Services.Count));
        }

        /// <summary>
        /// Unsubscribes the connection event, removes and disposes the service. For phonebook
        /// providers it also removes every other service with the same connection ID, such as SIM
        /// phonebooks. A null argument only calls Remove(null), which leaves the list unchanged.
        /// </summary>
        public void RemoveService(IService service)
        {
            if (service != null)
            {
                if (service.DeviceConnection != null)
                {
                    // The ID is read before Dispose, so the sweep below can match sibling services
                    // after the main one is gone.
                    int connectionId = service.DeviceConnectionID;
                    service.DeviceConnection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(this.OnDeviceConnectionStateChanged);
                    this.Services.Remove(service);
                    service.Dispose();
                    if (_profileCategory == PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_PHONEBOOK)
                    {
                        // Iterates backwards, so removing an entry does not shift the indices
                        // still to be visited.
                        for (int i = this.Services.Count - 1; i >= 0; i--)
                        {
                            if (this.Services[i].DeviceConnectionID == connectionId)
                            {
                                service.DeviceConnection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(this.OnDeviceConnectionStateChanged);
                                this.Services[i].Dispose();
                                this.Services.Remove(this.Services[i]);
                            }
                        }
                    }
                }
                else
                {
                    // Services without a device connection have no event to detach and are simply
                    // disposed and dropped.
                    service.Dispose();
                    this.Services.Remove(service);
                }
            }
            else
            {
                this.Services.Remove(service);
            }


            Log(string.Format("- removed. [{0}]", this.Services.Count));
        }

        /// <summary>
        /// Handles device manager events. Added or connected devices with at least one connection
        /// get a service through AddDeviceService with metadata reload. A multisync disconnect
        /// closes the matching service. An OS upgrade request may trigger a data load. Other codes
        /// change nothing.
        /// </summary>
        private void OnDeviceManager_Connected(object sender, EventArgs e)
        {
            DeviceManagementEventArgs args = e as DeviceManagementEventArgs;

            Log(args.ErrorCode.ToString());

            switch (args.ErrorCode)
            {
                case DeviceManagementErrorCode.INITIALIZE:
                case DeviceManagementErrorCode.DEVICE_ADDED:
                case DeviceManagementErrorCode.MAC_WINDOWS_CONNECTED:
                    string msg = string.Format("Error Code:{0:D} , Message:{1}", args.ErrorCode, args.EventStringMessage);
                    // The sender is the device itself, so connections are looked up on it rather
                    // than on the event args.
                    IDevice device = sender as IDevice;
                    if (device.DeviceConnectionList != null && device.DeviceConnectionList.Count > 0)
                    {
                        AddDeviceService(device, true);
                    }
                    break;
                case DeviceManagementErrorCode.DEVICE_REMOVED:
                case DeviceManagementErrorCode.SYSTEM_RESOURCE_REMOVED:
                case DeviceManagementErrorCode.TYPE_DEVICE_REMOVED:
                case DeviceManagementErrorCode.NONE:
                    string msg1 = string.Format("Error Code:{0:D} , Message:{1}", args.ErrorCode, args.EventStringMessage);
                    break;

                case DeviceManagementErrorCode.MAC_WINDOWS_DISCONNECTED:
                    // CoreErrorCode carries the disconnect reason; only the multisync reason
                    // closes a service, with ClosingActionType.CLOSED.
                    if ((MAC_WINDOWS_DISCONNECT_REASON)(args.CoreErrorCode) ==
                        MAC_WINDOWS_DISCONNECT_REASON.MULTISYNC_STARTED_SYNC_DEVICE_DISCONNECTED)
                    {
                        string msg2 = string.Format("Error Code:{0:D}({1:D}) , Message:{2}", args.ErrorCode, args.CoreErrorCode, args.EventStringMessage);

                        ClosingActionType type = ClosingActionType.None;

                        type = ClosingActionType.CLOSED;

                        IDevice iDevice = sender as IDevice;
                        if (iDevice != null)
                        {
                            IDeviceConnection iDeviceConnection = GetSupportConnection(iDevice, _profileCategory);
                            if (iDeviceConnection != null)
                            {
                                IService iService = FindServiceByConnection(iDeviceConnection);
                                // FindServiceByConnection can return null here, and then nothing
                                // is closed.
                                if (iService != null)
                                {
                                    ClosingResponseType result = iService.OnClosing(type, null); ;
                                }
                            }
                        }
                        break;
                    }
                    else
                    {
                        string msg2 = string.Format("Error Code:{0:D} , Message:{1}", args.ErrorCode, args.EventStringMessage);
                        break;
                    }
                case DeviceManagementErrorCode.MAC_WINDOWS_FAILURE:
                    string msg3 = string.Format("Error Code:{0:D} , Message:{1}", args.ErrorCode, args.EventStringMessage);
                    break;
                case DeviceManagementErrorCode.MAC_WINDOWS_USER_REQUEST_FAILED:
                case DeviceManagementErrorCode.MAC_WINDOWS_UNSUPPORTED_SERVICE_MODE:
                case DeviceManagementErrorCode.MAC_WINDOWS_USER_REQUEST_CANCELLED:
                case DeviceManagementErrorCode.MAC_WINDOWS_USER_REQUEST_SUCCESS:
                case DeviceManagementErrorCode.SYSTEM_RESOURCE_READY:
                case DeviceManagementErrorCode.SYSTEM_RESOURCE_FAILURE:
                case DeviceManagementErrorCode.BIOS_MODE_CONNECTED:
                case DeviceManagementErrorCode.BIOS_MODE_DISCONNECTED:
                case DeviceManagementErrorCode.WINMO_CONNECTED:
                case DeviceManagementErrorCode.WINMO_DISCONNECTED:
                case DeviceManagementErrorCode.WINMO_PB_COMPLETED:
                    break;
                // Finds the service for the device's category connection and calls RequestLoadData
                // only when no service in this provider is in the Ready state.
                case DeviceManagementErrorCode.MAC_WINDOWS_OS_UPGRADE_REQUEST_RECEIVED:
                    {
                        IDevice iDevice = sender as IDevice;
                        if (iDevice != null)
                        {
                            IDeviceConnection iDeviceConnection = GetSupportConnection(iDevice, _profileCategory);
                            if (iDeviceConnection != null)
                            {
                                IService iService = FindServiceByConnection(iDeviceConnection);
                                if (iService != null)
                                {
                                    bool IsSyncing = false;
                                    foreach (IService iter in this.Services)
                                    {
                                        if (iter.State == ServiceState.Ready)
                                        {
                                            IsSyncing = true;
                                            break;
                                        }
                                    }

                                    if (IsSyncing == false)
                                    {
                                        iService.RequestLoadData();
                                    }
                                }
                            }
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Handles open-state events from device connections. Closed leads to OnClosing with
        /// CLOSED_BY_USER or CLOSED, depending on how the parent device was disconnected, and the
        /// service stays in the list. CRASH force-closes the service and removes it on an accepting
        /// response. Any exception is swallowed.
        /// </summary>
        private void OnDeviceConnectionStateChanged(object sender, EventArgs e)
        {
            try
            {
                IDeviceConnection connection = sender as IDeviceConnection;
                IService service = FindServiceByConnection(connection);
                if (service == null)
                {
                    Log("service == null!!", LOG_LEVEL.FATAL);
                    return;
                }

                DeviceConnectionEventArgs args = e as DeviceConnectionEventArgs;
                ClosingActionType type = ClosingActionType.None;

                Log(args.ErrorCode.ToString());

                if (args.ErrorCode == DeviceConnectionErrorCode.Closed)
                {
                    // Unsubscribing first keeps later events from this connection away from a
                    // service that is already closing.
                    connection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(this.OnDeviceConnectionStateChanged);

                    if (connection.Parent.DisconnectVia == DisconnectionOrigin.BY_USER)
                    {
                        type = ClosingActionType.CLOSED_BY_USER;
                    }
                    else
                    {
                        type = ClosingActionType.CLOSED;
                    }

                    service.OnClosing(type, args);
                }
                else if (args.ErrorCode == DeviceConnectionErrorCode.CRASH)
                {
                    if (service.State == ServiceState.SYNCING || service.State == ServiceState.BACKGROUND_QUICK)
                    {
                        type = ClosingActionType.SYNCING_FROM_CRUSH;
                    }
                    else
                    {
                        type = ClosingActionType.SYNCING_FROM_CRUSH;
                    }

                    // The service is removed only when closing answers OK, APPEND or UPDATE. Any
                    // other response keeps it in Services.
                    ClosingResponseType result = service.OnClosing(ClosingActionType.FORCE, args);
                    if (result == ClosingResponseType.OK || result == ClosingResponseType.APPEND || result == ClosingResponseType.UPDATE)
                    {
                        this.RemoveService(service);
                    }
                }
            }
            catch
            {
                // not found this device or that application
                // ignore message
            }
        }


        /// <summary>
        /// Returns the first connection the device reports for the category, or null when the query
        /// throws or returns an empty list. The query uses _profileCategory, and every caller here
        /// passes that same value.
        /// </summary>
        private IDeviceConnection GetSupportConnection(IDevice device, PROFILECATEGORY_DEVICE profileCategory)
        {
            List<IDeviceConnection> iDeviceConnection = null;

            try
            {
                iDeviceConnection = device.GetSupportAppConnection(_profileCategory);
            }
            catch
            {
                Log("failed to GetSupportAppConnection.");
            }

            if (iDeviceConnection != null && iDeviceConnection.Count > 0)
            {
                return iDeviceConnection[0];
            }

            return null;
        }
        #endregion

        #region Dispose Pattern
        /// <summary>
        /// Standard dispose: the full cleanup runs and the finalizer is suppressed.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; later calls return at the guard. RemoveService may take several services per
        /// call through the phonebook sweep, so the loop keeps removing index 0 until the list is
        /// empty. The event unsubscribe and static unregistration run only when isDisposing is
        /// true.
        /// </summary>
        public void Dispose(bool isDisposing)
        {
            if (_isDisposed)
            {
                return;
            }

            Log(string.Format("{0} remained services will be removed.", this.Services.Count));

            while (this.Services.Count > 0)
            {
                this.RemoveService(this.Services[0]);
            }

            if (isDisposing)
            {
                if (_deviceManager != null)
                {
                    _deviceManager.ConnectionEvent -= new EventHandler<DeviceManagementEventArgs>(this.OnDeviceManager_Connected);
                }

                if (_serviceProviders.Contains(this))
                {
                    _serviceProviders.Remove(this);
                }
            }

            Log("- finished.");
            _isDisposed = true;
        }
        #endregion

        #region debug codes
        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are dropped from non-DEBUG builds. It
        /// sends a Closed connection event to one service to simulate a disconnect.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void SetDebugStateDisconnect(IService service, ClosingActionType type)
        {
            DeviceConnectionEventArgs args = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.Closed, "Closed");
            service.OnClosing(type, args);
        }

        #endregion

        #region Log Util

        private void Log(string msg)
        {
            // The 3 passed to OBRARENLogger is an argument of that logger. Every message is prefixed
            // with the category name, so the log shows which provider wrote it.
            OBRARENLogger.Log(string.Format("{0} {1}", (_profileCategory).ToString(), msg), 3);
        }

        /// <summary>
        /// Same as the single-argument overload, but forwards an explicit log level.
        /// </summary>
        private void Log(string msg, LOG_LEVEL level)
        {
            OBRARENLogger.Log(string.Format("{0} {1}", (_profileCategory).ToString(), msg), level, 3);
        }

        #endregion
    }

    #endregion
}
