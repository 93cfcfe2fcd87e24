/*
 * Provides the abstract generic base for a device data service that moves a data model of type T
 * between a connected device and a set of data stores, reporting every step through one state
 * machine. Loading starts in RequestLoadData and moves through the load stores by callback. When
 * there is more than one store, each is first asked for a count and then asked in turn to load;
 * after the last one, a BackgroundWorker reads every store into _data. Saving starts in
 * RequestSaveData: DoSavingWork on the same worker builds one payload per save store, then sends
 * them one store at a time, blocking on an AutoResetEvent that OnResponseSave or a cancel sets.
 * Every transition goes through the State setter, which marshals the change callback to the
 * application dispatcher and rolls a Failed state back to the previous one, while
 * CancelAllRequests, OnClosing and Dispose share the cancel flag, sync-status flag and progress
 * counters to stop work and tear everything down.
 */
using System;
using System.Data.OleDb;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

using Kies.Interface.Device;
using Kies.Interface.Util;

using Kies.UI.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// T is the data model held in _data and passed to every store. Before RequestLoadData is
    /// called, _dataStores must hold at least one load store, because the load chain starts from
    /// LoadStores[0]. The save path works over whatever SaveStores holds, and with none it
    /// completes with the unchanged _data.
    /// </summary>
    public abstract class PimsDeviceServiceBase<T> : IService, IDisposable, ISupportsCancellation, IReportsProgress where T : class 
    {
        #region Fields
        protected bool _isSupportWaitingDeferedLoading;
        /// <summary>
        /// Starts true and is changed only by IsPrivacyLocked, which sets it to whether the lock it
        /// found accepts password authentication.
        /// </summary>
        protected bool _isCanPrivacyUnlock = true;
        /// <summary>
        /// Holds the last provider time stamp acknowledged through
        /// ResetIsLastModifiedTimeStampDiff; it is -1 before the first reset, so the first
        /// comparison reports a difference unless the provider itself reports -1.
        /// </summary>
        private double _lastModifiedTimeStamp = -1;
        

        /// <summary>
        /// Shared by loading and saving. The DoWork and RunWorkerCompleted handlers are attached
        /// when a run starts and detached in that run's completion handler; Dispose disposes and
        /// nulls it.
        /// </summary>
        protected BackgroundWorker _worker;
        /// <summary>
        /// The current model: load stores add to it by reference in DoLoadingWork, and a finished
        /// save replaces it with the worker's result. The save path uses it as the old side when
        /// building change logs.
        /// </summary>
        protected T _data;
        protected string _profileFilePath = null;
        protected ServiceState _state;
        /// <summary>
        /// Records the last state that was not Loading or Saving, so a failed or cancelled
        /// operation can fall back to the state that came before it.
        /// </summary>
        private ServiceState _prevState;
        protected object _lock = new object();
        protected OnStateChanged _stateChanged = null;
        /// <summary>
        /// Releases DoSavingWork after each store's save has been sent; OnResponseSave sets it on
        /// completion and CancelBackgroundWork sets it on cancel.
        /// </summary>
        protected AutoResetEvent _autoResetEvent;
        /// <summary>
        /// Points to the same event object as _autoResetEvent, so CancelBackgroundWork can restore
        /// it after _autoResetEvent has been nulled.
        /// </summary>
        protected AutoResetEvent _backupResetEvent;
        /// <summary>
        /// Arguments handed to the next state-change callback; InvokeOnStateChangeCallback clears
        /// them afterwards, so each set of arguments goes with one notification.
        /// </summary>
        protected EventArgs _eventArgs;
        protected bool _isSupportDevice = false;
        protected TwoPhoneModeType _twoPhoneMode = TwoPhoneModeType.ALL_TABLET;
        protected WidgetListViewStyle _viewType = WidgetListViewStyle.NormalView;
        protected StorageLocationType _storageLocation = StorageLocationType.Phone;
        private bool isDisposed = false;
        protected SIMType _simType = SIMType.SIM;
        protected string _modelName = "";
        

        protected DeviceProvidersManager _deviceProviders = null;

        /// <summary>
        /// Its LoadStores and SaveStores views decide which stores take part in loading and which
        /// in saving.
        /// </summary>
        public StoresManager _dataStores = new StoresManager();

        protected IDeviceConnection _deviceConnection = null;
        protected IDeviceProfile _deviceProfileForApp = null;
        protected IDeviceProfile _deviceProfileForDevice = null;
        protected IPimsProfile _pimsProfile = null;

        protected Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IDeviceDataService _deviceDataService = null;

        /// <summary>
        /// Total number of items for the current operation, used as the progress total; it is
        /// recomputed for each load or save and zeroed on cancel and after a save completes.
        /// </summary>
        protected int _totalActionCount = 0;
        /// <summary>
        /// Items still expected: starts at the total and drops by one on each progress
        /// notification, after that notification has been sent.
        /// </summary>
        protected int _remainedResponse = 0;
        /// <summary>
        /// Any state change stops and discards this timer; its handler, InvokeTimeOverHandler,
        /// turns a timeout into a Failed state.
        /// </summary>
        protected System.Windows.Threading.DispatcherTimer _timer;

        /// <summary>
        /// Set by CancelAllRequests and read across the service: it blocks a second cancel, stops
        /// OnResponseAllLoad, and makes the next RequestLoadData accept a busy state and reload
        /// metadata before loading.
        /// </summary>
        protected bool _isCancelFlag = false;
        /// <summary>
        /// Cursor into LoadStores while the count and load callbacks step through the stores one by
        /// one; it is also the store whose sync status SetSyncStatusStart and SetSyncStatusEnd
        /// touch.
        /// </summary>
        protected PimsDeviceDataStoreBase<T> _curDataStore = null;
        protected List<PrivacyLockType> _privacyLockTyprForWidgets = null;
        /// <summary>
        /// Holds at most one metadata provider per key from GetMetaDataProviderKeyString; an
        /// existing one is disposed before it is replaced.
        /// </summary>
        private Dictionary<string, DeviceDataProvider> _metaDataProviderDic = new Dictionary<string, DeviceDataProvider>();
        /// <summary>
        /// The caller's callback from the latest RequestReloadMetaData, forwarded by
        /// OnResponseReloadMetaDataInternal.
        /// </summary>
        private ServiceActionResultHandler _onResponseReloadMetaData = null;
        #endregion

        #region properties
        /// <summary>
        /// True only when a data provider exists and its time stamp differs from the one last
        /// acknowledged. Reading it changes nothing; ResetIsLastModifiedTimeStampDiff does that.
        /// </summary>
        public bool IsLastModifiedTimeStampDiff
        { 
            get
            {
                if (_dataProvider != null && _dataProvider.LastModifiedTimeStamp != _lastModifiedTimeStamp)
                    return true;
                else
                    return false;
            }    
        }
        /// <summary>
        /// Adopts the provider's current time stamp, so IsLastModifiedTimeStampDiff reads false
        /// until the provider's stamp changes again; does nothing without a provider.
        /// </summary>
        public void ResetIsLastModifiedTimeStampDiff()
        {
            if (_dataProvider != null && _dataProvider.LastModifiedTimeStamp != _lastModifiedTimeStamp)
                _lastModifiedTimeStamp = _dataProvider.LastModifiedTimeStamp;
        }

        public bool IsSupportAsyncObex { get; set; }
        public IDeviceHelper DeviceHelper { get; set; }
        public IPrivacyLock PrivacyLcok { set; get; }
        public bool IsCanPrivacyUnlock { get { return _isCanPrivacyUnlock; } }
        public OnStateChanged OnStateChangedHandler { set { _stateChanged = value; } get { return _stateChanged; } }
        public OnNotify OnNotifyHandler { get; set; }
        /// <summary>
        /// True from a successful SetSyncStatusStart until SetSyncStatusEnd, so CancelAllRequests
        /// knows whether a sync status is still open.
        /// </summary>
        private bool _isSetSync = false;
        /// <summary>
        /// Working-set and tick snapshots: the start pair is taken in RequestSaveData, and the end
        /// pair each time DoSavingWork is released after a store's save.
        /// </summary>
        protected long _startMemory = 0;
        protected int _startTick = 0;
        protected long _endMemory = 0;
        protected int _endTick = 0;
        protected int requestDengCount = 0;
        protected int responseDengCount = 0;

        protected bool _twoPhoneSupport { get; set; }
        protected bool _twoPhoneService { get; set; }
        public bool IsDevice { get; set; }

        /// <summary>
        /// Resolves the data provider in this order: the first store's provider, else the header
        /// provider of _deviceProviders, else null.
        /// </summary>
        protected DeviceDataProvider _dataProvider
        {
            get
            {
                if (_dataStores != null && _dataStores.Count > 0)
                    return _dataStores[0]._deviceDataProvider;
                else if (_deviceProviders != null)
                    return _deviceProviders.HeaderProvider;
                else
                    return null;
            }
            // Installs a provider only when there is no header provider yet, creating the manager
            // on first use; when a header provider already exists, the value is dropped.
            set
            {
                if (_deviceProviders != null && _deviceProviders.HeaderProvider == null)
                    _deviceProviders.AddProviderLoad(value);
                else if (_deviceProviders == null)
                {

                    _deviceProviders = new DeviceProvidersManager(null);

                    _deviceProviders.AddProviderLoad(value);
                }
            }
        }

        /// <summary>
        /// Reads field 458785 from the app profile and returns its value as text; returns an empty
        /// string when there is no profile or no such field.
        /// </summary>
        public string _supportMMSVersion
        {
            get
            {
                string _supportVersion = "";
                if (_deviceProfileForApp != null)
                {
                    DataFieldInfo fieldInfo = _deviceProfileForApp.GetFieldInfo(458785);
                    if (fieldInfo != null)
                        _supportVersion = fieldInfo.value.ToString();
                }
                return _supportVersion;
            }
        }


        public IDataContainer DataProvider { get { return _dataProvider; } }
        /// <summary>
        /// SIM storage shows the SIM type name; any other storage shows the model name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (StorageLocation == StorageLocationType.SIM)
                    return _simType.ToString();
                else
                    return ModelName;
            }           
        }

        /// <summary>
        /// Builds the model name plus a bracketed suffix. Example: model M, number 123 and SIM
        /// storage with SIM2 give M (123/SIM2); no number with SIM gives M (SIM1); a number on
        /// phone storage gives M (123). The closing bracket is added whenever the result contains
        /// an opening one.
        /// </summary>
        public string LongDisplayName
        {
            get
            {
                string result = ModelName;

                if (!String.IsNullOrEmpty(PhoneNumber))
                {
                    result += " (";
                    result += PhoneNumber;
                }

                if (StorageLocation == StorageLocationType.SIM)
                {
                    if (!result.Contains("("))
                        result += " (";
                    else
                        result += "/";

                    if (_simType == SIMType.SIM)
                        result += "SIM1";
                    else
                        result += _simType;
                }
                if (result.Contains("("))
                    result += ")";

                return result;
            }
        }
        /// <summary>
        /// Returns -1 when there is no connection.
        /// </summary>
        public int DeviceConnectionID
        {
            get
            {
                if (_deviceConnection == null)
                    return -1;

                return _deviceConnection.DeviceConnectionID;
            }
        }
        /// <summary>
        /// With a connected device, it reads UserDisplayName from the device database on each call,
        /// stores it in _modelName, and falls back to the device's DisplayName when that is empty.
        /// Without a connection or parent, it returns a fixed error text.
        /// </summary>
        public string ModelName
        {
            get
            {
                if (_deviceConnection != null && _deviceConnection.Parent != null)
                {
                    _modelName = _deviceConnection.GetDeviceDBProperty("UserDisplayName");

                    if (String.IsNullOrEmpty(_modelName))
                        return _deviceConnection.Parent.DisplayName;
                    else
                        return _modelName;
                }

                return "Error : Invalid";
            }
            set
            { _modelName = value; }
        }
        /// <summary>
        /// Empty unless the primary number is set. SIM2 storage then returns the second number and
        /// every other case the primary one; for example, primary 111 and second 222 with SIM2
        /// storage give 222.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                string phoneNumber = string.Empty;
                if (_deviceConnection != null && !string.IsNullOrEmpty(_deviceConnection.Parent.PhoneNumber))
                {
                    if (this.StorageLocation == StorageLocationType.SIM && this._simType == SIMType.SIM2)
                        phoneNumber = _deviceConnection.Parent.PhoneNumber2;
                    else
                        phoneNumber = _deviceConnection.Parent.PhoneNumber;
                }
                return phoneNumber;
            } 
        }
        public IDeviceProfile DeviceProfileForApp { get { return _deviceProfileForApp; } }
        public IDeviceProfile DeviceProfileForDevice { get { return _deviceProfileForDevice; } }

        /// <summary>
        /// Throws NotImplementedException unless a subclass overrides it.
        /// </summary>
        public virtual IPimsProfile PIMSProfile { 
            get{
                throw new NotImplementedException();
            }           
        }

        /// <summary>
        /// Reads always give an empty string; assigning throws NotImplementedException.
        /// </summary>
        public string FileName
        {
            get{
                return "";
            }
            set{
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Same as FileName: empty on read, throws on write.
        /// </summary>
        public string FilePath
        {
            get
            {
                return "";
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Every state change passes through here. A callback that throws is logged and reported as
        /// an Unknown error while the state rolls back. A Failed value is delivered to the callback
        /// and then rolled back in the finally block. Example: Ready, then Loading, then Failed:
        /// _prevState stays Ready, the callback sees Failed, and State ends as None.
        /// </summary>
        public ServiceState State 
        {
            get { return _state; }
            protected set
            {
                Log("- started");
                // No callback fires in this case, so pending _eventArgs stay for the next real
                // change.
                if (_state == value)    // ignore same status
                    return;

                // Loading and Saving are never recorded as the previous state, so a rollback lands
                // on the state held before the operation started.
                if (_state != ServiceState.Loading && _state != ServiceState.Saving )
                    _prevState = _state;

                _state = value;


                try
                {
                    InvokeOnStateChangeCallback();
                }
                catch (Exception e)
                {
                    Log(e.ToString());
                    ServiceEventArgs args = new ServiceEventArgs();
                    args.err = SerivceErrorReason.Unknown;

                    // Replaces whatever arguments the failed callback was given.
                    _eventArgs = args;

                    _state = ServiceState.Failed;

                    // A rollback from Ready goes to None rather than Ready; any other previous
                    // state is restored as it was.
                    if (_prevState == ServiceState.Ready)
                        _state = ServiceState.None;
                    else
                        _state = _prevState;


                    // Notifies the handler a second time, now with the rolled-back state; if this
                    // call also throws, the exception leaves the setter after the finally block
                    // runs.
                    InvokeOnStateChangeCallback();


                }
                finally
                {
                    // Reached when the new value itself was Failed and the callback succeeded: the
                    // state falls back the same way as in the catch block.
                    if (_state == ServiceState.Failed)
                    {
                        if (_prevState == ServiceState.Ready)
                            _state = ServiceState.None;
                        else
                            _state = _prevState;
                    }
                }

                Log("-finished.");
            }
        }
        /// <summary>
        /// Read by OnNotifyProgress and CancelAllRequests to tell how the current state was
        /// reached.
        /// </summary>
        protected ServiceState PrevState { get { return _prevState; } }
        

        public StorageLocationType StorageLocation { get { return _storageLocation; } }

        /// <summary>
        /// Setting the mode pushes it into every store before keeping it here.
        /// </summary>
        public TwoPhoneModeType TwoPhoneMode
        {
            get { return _twoPhoneMode; }
            set
            {
                foreach (PimsDeviceDataStoreBase<T> store in _dataStores)
                    store._twoPhoneMode = value;

                _twoPhoneMode = value;            
            }
        }
        public bool TwoPhoneSupport { get{ return _twoPhoneSupport; } set{ _twoPhoneSupport = value; }}
        public bool TwoPhoneService { get { return _twoPhoneService; } set { _twoPhoneService = value; } }

        /// <summary>
        /// Stops any pending timeout first. When called off the application's dispatcher thread,
        /// the handler runs synchronously on that thread through Invoke; with no application, or
        /// when already on its thread, the handler runs directly. Clearing _eventArgs afterwards
        /// ties each argument set to one notification.
        /// </summary>
        private void InvokeOnStateChangeCallback()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null && System.Windows.Threading.Dispatcher.CurrentDispatcher != System.Windows.Application.Current.Dispatcher)
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() =>
                {
                    if (OnStateChangedHandler != null)
                        OnStateChangedHandler(this, _state, _eventArgs);
                }));
            else
                if (OnStateChangedHandler != null)
                    OnStateChangedHandler(this, _state, _eventArgs);
            _eventArgs = null;
        }

        /// <summary>
        /// Tick handler for _timer: discards the timer, attaches a Timeout reason and sets Failed,
        /// which the State setter reports and then rolls back.
        /// </summary>
        protected void InvokeTimeOverHandler(object sender, EventArgs e)
        {
            _timer.Stop();
            _timer = null;


            ServiceEventArgs args = new ServiceEventArgs();
            args.err = SerivceErrorReason.Timeout;

            _eventArgs = args;

            State = ServiceState.Failed;
        }

        public IDeviceConnection DeviceConnection { get { return _deviceConnection; } }
        public bool IsSupportedDevice { get { return _isSupportDevice; } }
        public bool IsStandAlone { get; set; }
        public string InputPassword { get; set; }
        public int MergedNumber { get; set; }
        /// <summary>
        /// A stored None is normalised to NormalView on read.
        /// </summary>
        public WidgetListViewStyle ViewType
        {
            get
            {
                if (_viewType == WidgetListViewStyle.None)
                    _viewType = WidgetListViewStyle.NormalView;
                return _viewType; 
            }
            set
            {
                _viewType = value;
            }
        }
        public object DiaryResult { get; set; }

        #endregion

        #region privates
        /// <summary>
        /// _backupResetEvent shares the same event object; IsDevice defaults to true.
        /// </summary>
        public PimsDeviceServiceBase()
        {
            _autoResetEvent = new AutoResetEvent(false);
            _backupResetEvent = _autoResetEvent;
            _worker = new BackgroundWorker();

            _privacyLockTyprForWidgets = new List<PrivacyLockType>();

            IsDevice = true;    
        }
        /// <summary>
        /// Runs the parameterless constructor first and then loads profiles, so deviceConnection
        /// and its Parent must be non-null here.
        /// </summary>
        public PimsDeviceServiceBase(IDeviceConnection deviceConnection, string profileCategoryString, OnStateChanged stateChanged, bool isSupportedDevice)
            : this()
        {
            _deviceConnection = deviceConnection;
            _stateChanged = stateChanged;
            _isSupportDevice = isSupportedDevice;
            InitDeviceProfileInfo(profileCategoryString);
        }

        /// <summary>
        /// Loads the Device profile, the profile for the given category, and the path of that
        /// category's profile, which DoLoadingWork later applies to _data.
        /// </summary>
        protected virtual void InitDeviceProfileInfo(string profileCategoryString)
        {
            IDeviceInfo deviceInfo = _deviceConnection.Parent;
           
            _deviceProfileForDevice = deviceInfo.GetDeviceProfile("Device");
            _deviceProfileForApp = deviceInfo.GetDeviceProfile(profileCategoryString);
            _profileFilePath = deviceInfo.GetDeviceProfilePath(profileCategoryString, true);
        }
        /// <summary>
        /// Passes false, so only the disposed flag is set.
        /// </summary>
        ~PimsDeviceServiceBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Supported devices move from None to Ready and keep any other state; unsupported ones go
        /// to NotSupport whatever their state.
        /// </summary>
        public virtual void Initialize()
        {
            if (_isSupportDevice)
            {
                if (State == ServiceState.None)
                    State = ServiceState.Ready;
            }
            else
                State = ServiceState.NotSupport;
        }
        #endregion 

        #region public functions

        private void SetDeviceProfiles(IDeviceProfile profileForDevice, IDeviceProfile profileForApp)
        {
            _deviceProfileForDevice = profileForDevice;
            _deviceProfileForApp = profileForApp;
        }

        /// <summary>
        /// Default implementations: null and -1 mean the subclass provides no items or counts, and
        /// MakeChangeLog reports zero changes.
        /// </summary>
        public virtual object GetItems() { return null; }
       
        public virtual int GetItemCount() { return -1; }

        public virtual int GetOtherModeItemCount() { return -1; }

        public virtual int GetOtherModeGroupItemCount() { return -1; }

        public virtual object MakeChangeLog(T oldData, T newData, out int totalCount){ totalCount = 0; return null;}
       

        /// <summary>
        /// Starts the load chain and returns false when it cannot start; LoadStores must not be
        /// empty. With one load store the load is requested directly. With several, counting runs
        /// through all stores first (OnResponseCount), then the loads follow (OnResponseLoad),
        /// ending in OnResponseAllLoad.
        /// </summary>
        public virtual bool RequestLoadData()
        {
            Log("");

            // A busy service refuses a new load unless a cancel has been flagged, in which case
            // the old operation is treated as abandoned.
            if (State == ServiceState.Loading || State == ServiceState.Saving)  //already loading/saving 
            {
                if (!_isCancelFlag)
                {
                    Log(string.Format("State{0} is invalid, Ignored.", State.ToString()));
                    return false;
                }
            }

            _curDataStore = _dataStores.LoadStores[0]; 

            // Without the loaded-data cache, the progress total starts again from zero.
            if (!_curDataStore._deviceDataProvider.EnableLoadedDataCache)
                _totalActionCount = 0;

            // If the provider refuses the sync status, nothing is requested and State is left
            // unchanged.
            if (!SetSyncStatusStart())
                return false;

            // After a cancel, the metadata is reloaded first; OnReloadMetaDataForAcount then
            // issues the same count or load request as the branch below.
            if (_isCancelFlag) //if no loaded data, should reload meta
            {
                _isCancelFlag = false;
                RequestReloadMetaData(OnReloadMetaDataForAcount);
            }
            else
            {
                if (_dataStores.LoadStores.Count == 1)
                {
                    _curDataStore.IsRequestCountRequired = false;
                    _curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);                
                }
                else 
                {
                    _curDataStore.IsRequestCountRequired = true;
                    _curDataStore.RequestCount(OnResponseCount, OnNotifyProgress);
                }
            }

            // Set after the requests are issued; the callbacks that follow drive the rest of the
            // chain.
            State = ServiceState.Loading;
            return true;
        }

        /// <summary>
        /// With no current store there is nothing to mark, and it reports success; otherwise it
        /// returns the provider's answer, and _isSetSync records that a status is open.
        /// </summary>
        protected bool SetSyncStatusStart()
        {
            if (_curDataStore == null)
                return true;

            if (!_curDataStore._deviceDataProvider.SetSyncStatusStart(DeviceDataServiceLib.tagDATASTORE.SYNCSTATUS_PROTOCOLPIM))
                return false;

            _isSetSync = true;

            return true;
        }

        /// <summary>
        /// Closes the status opened by SetSyncStatusStart on the same current store; a missing
        /// store or provider makes it a no-op.
        /// </summary>
        private void SetSyncStatusEnd()
        {
            if (_curDataStore == null || _curDataStore._deviceDataProvider == null)
                return;
            _curDataStore._deviceDataProvider.SetSyncStatusEnd(DeviceDataServiceLib.tagDATASTORE.SYNCSTATUS_PROTOCOLPIM);
            _isSetSync = false;
        }

        public virtual void ReLoadDrive(IDeviceConnection con)
        { }

        /// <summary>
        /// Continuation passed to RequestReloadMetaData after a cancel. It ignores its arguments
        /// and repeats the one-store versus several-stores choice of RequestLoadData.
        /// </summary>
        protected bool OnReloadMetaDataForAcount(IService s, bool iseEnd)
        {
            if (_dataStores.LoadStores.Count == 1)
            {
                _curDataStore.IsRequestCountRequired = false;
                _curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);
            }
            else
            {
                _curDataStore.IsRequestCountRequired = true;
                _curDataStore.RequestCount(OnResponseCount, OnNotifyProgress);
            }

            return true;
        }

        /// <summary>
        /// A negative count sets Failed, but processing continues. With one load store, the count
        /// is the total. With several, counts accumulate while the next store is asked; after the
        /// last one, the total becomes the remaining count and loading starts again at the first
        /// store. Example: stores reporting 10, 5 and 0 give a total of 15 before store 0 is asked
        /// to load.
        /// </summary>
        protected virtual void OnResponseCount(int totalCount)
        {
            if (totalCount < 0)
                State = ServiceState.Failed;
            if (_dataStores.LoadStores.Count == 1)
            {
                _totalActionCount = totalCount;
                _remainedResponse = totalCount;
            }
            else
            {
                _totalActionCount += totalCount;

                int idx = _dataStores.LoadStores.IndexOf(_curDataStore);
                if (idx < _dataStores.LoadStores.Count - 1)
                {
                    _curDataStore = _dataStores.LoadStores[idx + 1];
                    _curDataStore.RequestCount(OnResponseCount, OnNotifyProgress);
                }
                else
                {
                    _remainedResponse = _totalActionCount;

                    _curDataStore = _dataStores.LoadStores[0];
                    _curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);
                }
            }
           
        }
        /// <summary>
        /// Ignores responses that are not final. On a final one, it moves to the next load store,
        /// or after the last store hands over to OnResponseAllLoad.
        /// </summary>
        protected void OnResponseLoad(bool isEnd)
        { 
            if (isEnd)
            {
                int idx = _dataStores.LoadStores.IndexOf(_curDataStore);

                bool isEndOfList = (idx == _dataStores.LoadStores.Count - 1);
                if (!isEndOfList)
                {
                    _curDataStore = _dataStores.LoadStores[idx + 1];
                    _curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);
                }
                else
                    OnResponseAllLoad(isEnd);
            }
        }

        /// <summary>
        /// A failure reason while loading, saving, or closing after a save cancels all requests
        /// with that reason and sends no progress. Otherwise the current total and remaining count
        /// go to OnNotifyHandler, and the remaining count then drops by one.
        /// </summary>
        public virtual void OnNotifyProgress(int totalCount, int remainCount, SerivceErrorReason reason)
        {
            if (reason != SerivceErrorReason.Successed && (State == ServiceState.Saving || State == ServiceState.Loading ||
                (State == ServiceState.Closing && PrevState == ServiceState.Saving)))
            {
                ServiceEventArgs args = new ServiceEventArgs();
                args.err = reason;
               
                CancelAllRequests(args);
                return;
            }

            if (OnNotifyHandler != null)
            {
                Log("_totalActionCount != 0");

                ServiceEventArgs newEvnet = new ServiceEventArgs();

                newEvnet.totalActionCount = _totalActionCount;
                newEvnet.remainedActionCount = _remainedResponse;

                // Off the UI thread, the notification is queued with BeginInvoke and does not
                // wait; the event object was filled before the decrement below, so it carries the
                // count from before the decrement.
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher != System.Windows.Application.Current.Dispatcher)
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, (System.Action)(()=>
                    {
                        OnNotifyHandler(this, newEvnet);
                    }));
                else
                    OnNotifyHandler(this, newEvnet);                
            }
            _remainedResponse--;
        }

        /// <summary>
        /// Does nothing on a non-final call or after a cancel. Otherwise it closes the sync status
        /// and starts the worker on DoLoadingWork, whose completion OnLoadingWorkCompleted handles.
        /// </summary>
        protected virtual void OnResponseAllLoad(bool isEnd)
        {            
            if (!isEnd)
                return;

            if (_isCancelFlag)
                return;

            SetSyncStatusEnd();

            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(DoLoadingWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnLoadingWorkCompleted);
            _worker.RunWorkerAsync(null);


        }

        /// <summary>
        /// Runs on the worker thread. Each load store reads into the same _data by reference, in
        /// LoadStores order, so later stores work on what earlier ones produced.
        /// </summary>
        protected virtual void DoLoadingWork(object sender, DoWorkEventArgs ev)
        {
            Log("");

            try
            {
                foreach (PimsDeviceDataStoreBase<T> store in _dataStores.LoadStores)
                    store.LoadDataFromDB(ref _data, _worker, ev);

                //Load from profile.xml, Must be the same as the transmission model.
                if (_data is IPimsDataModel && !String.IsNullOrEmpty(_profileFilePath))
                    (_data as IPimsDataModel).SetProfileContent(_deviceProfileForApp, _profileFilePath);
            }
#pragma warning disable 0168
            catch (System.InvalidOperationException e)
#pragma warning restore 0168
            {
                // An InvalidOperationException is only logged, so the worker completes normally
                // and the service still reaches Loaded; other exceptions end the worker and arrive
                // in the completion event's arguments.
                Log(e.Message);
            }
        }

        protected virtual void OnLoadingCompleted()
        { }

        private void OnLoadingWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Log("");
            // Once the service is Closed, the completion is ignored entirely.
            if (State == ServiceState.Closed)
                return;
            // Removal works with a fresh delegate because delegates for the same method and
            // instance compare equal.
            _worker.DoWork -= new DoWorkEventHandler(DoLoadingWork);
            _worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnLoadingWorkCompleted);
            // Loaded is announced before the OnLoadingCompleted hook runs.
            State = ServiceState.Loaded;

            OnLoadingCompleted();
        }

        public virtual void RequestCancelData() { }

        /// <summary>
        /// abstract cancel function for saving whole data
        /// this includes canceling request for Map, Obex, DB, and background worker for saving data
        /// </summary>
        /// <param name="evReason"> cancel reason(error)</param>
        /// <returns>true if cancel is allowed</returns>
        public virtual bool CancelAllRequests(ServiceEventArgs evReason)
        {
            Log("CancelAllRequests");
            // Refuses a second cancel. With a reason given, it also refuses unless the service is
            // Loading, Saving or Ready; a null reason, as passed by Dispose, skips the state
            // check.
            if (_isCancelFlag
                || (State != ServiceState.Loading && State != ServiceState.Saving && State != ServiceState.Ready && evReason != null))
                return false;

            // Stops the worker and releases a save blocked in DoSavingWork, then cancels every
            // store's requests and ends the device operation.
            CancelBackgroundWork();

            _dataStores.ForEach(dataStore => dataStore.CancelAllRequests());
            // Dereferences the connection's parent, so a cancel needs a live connection object.
            _deviceConnection.Parent.EndOperation(DeviceOperation.Cancel);
            

            if (_isSetSync)
                SetSyncStatusEnd();

            // From here on, OnResponseAllLoad is blocked and the next RequestLoadData reloads
            // metadata; the progress counters are zeroed.
            _isCancelFlag = true;
            _remainedResponse = 0;
            _totalActionCount = 0;



            // A null reason cancels without any state change.
            if (evReason == null)
                return true;
            _eventArgs = evReason;
            // Reasons other than a user cancel go to Failed, which the State setter reports and
            // rolls back.
            if (evReason.err != SerivceErrorReason.User)
            {

                State = ServiceState.Failed;
            }
            else
            {
                // A user cancel closes a service that was Ready or Closed before, returns a
                // loading one to None, and fails anything else.
                if (PrevState == ServiceState.Ready || PrevState == ServiceState.Closed)
                    State = ServiceState.Closed;
                else if (State == ServiceState.Loading)
                    State = ServiceState.None;
                else
                    State = ServiceState.Failed;
            }

            return true;
        }
        /// <summary>
        /// Returns whether the worker was busy. Cancellation is only requested; the event is set
        /// afterwards, so a DoSavingWork waiting in WaitOne wakes and checks CancellationPending.
        /// If _autoResetEvent has been nulled, it is taken from the backup or recreated before
        /// being set.
        /// </summary>
        protected bool CancelBackgroundWork()
        {
            if (_worker != null && _worker.IsBusy == true)
            {
                try
                {
                    Log("canceled.");
                    _worker.CancelAsync();
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    if (_autoResetEvent == null)
                    {
                        if (_backupResetEvent != null)
                        {
                            _autoResetEvent = _backupResetEvent;
                        }
                        else
                        {
                            _autoResetEvent = new AutoResetEvent(false);
                        }
                    }
                    _autoResetEvent.Set();
                }
            }
            else
            {
                Log("not canceled.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// abtract function for saving data using background worker
        /// </summary>
        /// <returns> if no error, SaveFailReason.Success. </returns>
        public virtual SaveFailReason RequestSaveData(object obj)
        {
            // Start snapshots for the save; the end snapshots are taken in DoSavingWork.
            _startMemory = Process.GetCurrentProcess().WorkingSet64;
            _startTick = System.Environment.TickCount;
            // Opens the sync status on the current store, if any, before work starts.
            SetSyncStatusStart();
            _isCancelFlag = false;
            // _data is replaced only when nothing is loaded yet or in async mode; otherwise it
            // stays as the loaded baseline that change logs compare against the new data.
            if (_data == null || IsSupportAsyncObex)
                _data = obj as T;

            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(DoSavingWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnSavingWorkCompletedInternal);
            // obj becomes ev.Argument, the new data that DoSavingWork compares and, when changes
            // exist, returns as the result.
            _worker.RunWorkerAsync( obj);

            // Set after the worker has been started.
            State = ServiceState.Saving;
            return SaveFailReason.Success;
        }

        /// <summary>
        /// Runs on the worker thread in two passes over SaveStores: first it builds one payload per
        /// store, then it sends them store by store. Each successful send blocks on _autoResetEvent
        /// until OnResponseSave reports the end or a cancel releases it, so stores are saved one
        /// after another.
        /// </summary>
        protected virtual void DoSavingWork(object sender, DoWorkEventArgs ev)
        {
            Log("DoSavingWork");
            bool finished = false;

            // Only a PhoneBookData argument can turn on the PC-to-device flag checked below; any
            // other argument leaves it false.
            PhoneBookData newPhonebook = ev.Argument as PhoneBookData;

            _totalActionCount = 0;

            object mtpData = null;
            List<object> mtpDataList = new List<object>();

            BackgroundWorker bw = sender as BackgroundWorker;
            bool immediateseq = false;


            // Item-by-item transfer is chosen only for the phonebook service on non-SIM storage,
            // and only when the model database has both UseMemDB and ImmediateTransfer set to
            // true.
            if (this is PhonebookDeviceService && this._storageLocation != StorageLocationType.SIM
                && (this._deviceConnection.Parent.GetModelDBProperty("UseMemDB") == "true") &&
                (this._deviceConnection.Parent.GetModelDBProperty("ImmediateTransfer") ==
                "true"))
                immediateseq = true;

            foreach (PimsDeviceDataStoreBase<T> store in _dataStores.SaveStores)
                store.IsSavingEachItem = immediateseq;

            // Cleared before anything is sent, so an earlier signal cannot release the first wait.
            _autoResetEvent.Reset();

            //for ExchangeEx

            bool isSupportPimSupport = (DeviceHelper != null && DeviceHelper.Device != null) ? (DeviceHelper.Device.GetAsyncPimsSupport() != null) : false;
            // A device whose connection type reads WIFI, in any letter case, is kept off the
            // import path.
            bool isWifiDevice = (DeviceHelper != null && DeviceHelper.Device != null) ? (DeviceHelper.Device.GetDeviceDBValue("CONNECTIONTYPE").ToUpper() == "WIFI") : false;

            bool isNonAsyncImport = false;

            IDeviceProfile phoneDataProfile = DeviceHelper != null && DeviceHelper.Device != null ? DeviceHelper.Device.GetDeviceProfile("Phonebook") : null;
            DataFieldInfo importModeFieldInfo = null;
            if (phoneDataProfile != null)
            {
                // Only the presence of field 327768 in the Phonebook profile matters here; its
                // value is not read.
                importModeFieldInfo = phoneDataProfile.GetFieldInfo(327768);
            }

            if (newPhonebook != null)
            {
                isNonAsyncImport = newPhonebook.SaveFromPcToDevice;
            }

            if (mtpData == null)
            {
                // First pass: builds every payload before any is sent, checking for cancellation
                // before each store.
                foreach (PimsDeviceDataStoreBase<T> store in _dataStores.SaveStores)
                {
                    if (bw.CancellationPending)
                    {
                        ev.Cancel = true;
                        return;
                    }

                    if (IsSupportAsyncObex)
                    {
                        int type = 0;
                        mtpData = store.MakeMTPData(this._data, ref type);
                    }
                    else
                    {
                        // The import path needs all four conditions: async PIM support, the
                        // profile field, a save not marked PC-to-device, and a non-WIFI
                        // connection. Otherwise a change log between the old _data and the new
                        // argument is built.
                        if (isSupportPimSupport && importModeFieldInfo != null && !isNonAsyncImport && !isWifiDevice)
                        {
                            Log("AsyncImport MakeImportMTPData");
                            mtpData = store.MakeImportMTPData(this._data, ev.Argument as T);//for ExchangeEX
                        }
                        else
                            mtpData = store.MakeChangeLog(this._data, ev.Argument as T);
                    }

                    // Only stores with a payload add to the total, but a null payload is still
                    // added to the list, so list positions keep matching SaveStores positions.
                    if (mtpData != null)
                        _totalActionCount += store.TotalCount;

                    mtpDataList.Add(mtpData);
                }
            }

            // With nothing to send, the worker returns the unchanged _data and no store is
            // contacted.
            if (_totalActionCount == 0)
            {
                ev.Result = this._data;
                return;
            }

            ev.Result = ev.Argument;
            // Progress now counts down from the total of all stores' items.
            _remainedResponse = _totalActionCount;
            try
            {
                foreach (PimsDeviceDataStoreBase<T> store in _dataStores.SaveStores)
                {
                    try
                    {
                        // A pending cancel is thrown here and caught below, which marks the
                        // worker's result as cancelled.
                        if (bw.CancellationPending)
                            throw new ApplicationException("CanceledByUser");

                        if (IsSupportAsyncObex)
                        {
                            store.DeviceHelper = DeviceHelper;
                            // Each store is given the payload built for it above.
                            finished = store.SaveDataByMTP(mtpDataList[_dataStores.SaveStores.IndexOf(store)], bw, ev, OnResponseSave, OnNotifyProgress);
                        }
                        else
                        {
                            if (isSupportPimSupport && importModeFieldInfo != null && !isNonAsyncImport && !isWifiDevice)
                            {
                                Log("AsyncImport SaveDataByImportMTP");
                                store.DeviceHelper = DeviceHelper;
                                // This path dereferences DeviceHelper, which the condition above
                                // already requires to be non-null.
                                store._isRebootAfterRestore = DeviceHelper.IsRebootAfterRestore;
                                finished = store.SaveDataByImportMTP(mtpDataList[_dataStores.SaveStores.IndexOf(store)], bw, ev, OnResponseSave, OnNotifyProgress);
                            }
                            else if (immediateseq)
                            {
                                // Immediate mode opens the store's own sync status and saves item
                                // by item.
                                store.SetSyncStatusStart();
                                finished = store.Save(mtpDataList[_dataStores.SaveStores.IndexOf(store)], bw, ev, OnResponseSave);
                            }
                            else
                            {
                                // Default path: writes to the database first and sends only when
                                // that succeeded.
                                finished = store.SaveDataToDB(mtpDataList[_dataStores.SaveStores.IndexOf(store)], bw, ev);
                                if (finished)
                                {
                                    store.SetSyncStatusStart();
                                    finished = store.RequestSaveToDENG(mtpDataList[_dataStores.SaveStores.IndexOf(store)], bw, ev, OnResponseSave);
                                }
                            }
                            
                        }
                    }
                    catch (ApplicationException)
                    {
                        ev.Cancel = true;
                    }

                    // A store that did not report success is not waited for, and the loop moves
                    // on; after a cancel, no store waits.
                    if (!ev.Cancel)
                    {
                        if (finished)
                        {
                            // Blocks until OnResponseSave signals this store's end or
                            // CancelBackgroundWork releases it; the cancellation check after the
                            // wait tells the two apart.
                            _autoResetEvent.WaitOne();

                            _endTick = Environment.TickCount;
                            _endMemory = Process.GetCurrentProcess().WorkingSet64;
                            if (bw.CancellationPending)
                                ev.Cancel = true;
                            else
                                store.OnSavingWorkCompleted(sender, ev);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and rethrown, so the worker completes with an error.
                Log(e.ToString());
                throw;
            }
        }

        
        /// <summary>
        /// A final response releases DoSavingWork unless cancellation is pending, in which case the
        /// cancel sets the event itself.
        /// </summary>
        protected void OnResponseSave(bool isEnd)
        {
            if (isEnd)
            {
                Log("isEnd == true");
                if (_worker != null && _worker.CancellationPending == false)
                {
                    Log("_autoResetEvent.Set()");
                    _autoResetEvent.Set();
                }
            }
            else
            {
                Log("isEnd is false");
            }
        }

        protected virtual void OnResponseAllSaved(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        /// <summary>
        /// Detaches this run's handlers and zeroes the counters. A cancelled run stops here and
        /// leaves the state to CancelAllRequests; otherwise the sync status is closed and the
        /// result adopted.
        /// </summary>
        private void OnSavingWorkCompletedInternal(object sender, RunWorkerCompletedEventArgs e)
        {
            Log("OnSavingWorkCompletedInternal");

            if (_worker != null)
            {
                _worker.DoWork -= new DoWorkEventHandler(DoSavingWork);
                _worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnSavingWorkCompletedInternal);
                _remainedResponse = 0;
                _totalActionCount = 0;
            }

            if (e.Cancelled)
                return;

            SetSyncStatusEnd();
            try
            {
                // Reading e.Result throws when the worker ended with an exception, which sends the
                // run to the catch block and to Failed unless a cancel was flagged.
                _data = (T)e.Result;
                OnResponseAllSaved(sender, e);
                // Saved is announced after the OnResponseAllSaved hook has run.
                State = ServiceState.Saved;
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                if (e.Cancelled)
                    State = ServiceState.Saved;
                else if (!_isCancelFlag)
                State = ServiceState.Failed;
            }            
        }

        #endregion

        #region protected functions


        /// <summary>
        /// Initialises a privacy lock for the connection and checks the types in order. The first
        /// locked type keeps the lock in PrivacyLcok and sets IsCanPrivacyUnlock from whether
        /// password authentication is possible. Returns false when initialisation fails, the list
        /// is empty, or no type is locked; once initialisation has succeeded, the lock is released
        /// in those cases.
        /// </summary>
        protected bool IsPrivacyLocked(List<PrivacyLockType> widgetTypes)
        {

            PrivacyLock privacylock = new PrivacyLock(_deviceConnection);

            if (privacylock.Init(_deviceConnection))
            {
                foreach (PrivacyLockType type in widgetTypes)
                {
                    if ( privacylock.CheckPrivacyLock(type))
                    {
                        Log("Locked.");
                        PrivacyLcok = privacylock;
                        _isCanPrivacyUnlock = privacylock.IsPasswordAuthentification();

                        if (!_isCanPrivacyUnlock)
                        {
                            privacylock.DeInit();
                            privacylock = null;
                        }
                        return true;
                    }
                }

                privacylock.DeInit();
            }

            return false;
        }

        /// <summary>
        /// Replaces any metadata provider registered for this connection with a new METADATA
        /// provider and starts a reload, whose answer arrives in OnResponseReloadMetaDataInternal.
        /// A database error is reported as LoadingMetaDataFailed with a Failed state. Any other
        /// error calls onResponse at once with isEnd true, so a waiting load carries on without
        /// fresh metadata.
        /// </summary>
        public void RequestReloadMetaData(ServiceActionResultHandler onResponse)
        {
            Log("");
            string metaProviderKeyString = GetMetaDataProviderKeyString(DeviceConnection);
            if (_metaDataProviderDic.ContainsKey(metaProviderKeyString))
            {
                _metaDataProviderDic[metaProviderKeyString].Dispose();
                _metaDataProviderDic.Remove(metaProviderKeyString);
            }

            DeviceDataProvider metaProvider = new DeviceDataProvider(DeviceConnection, "METADATA", "METADATA", 
                                    DeviceDataServiceLib.tagDATASTORE.STORE_METADATA, DeviceDataServiceLib.tagDATATYPE.METADATA);

            if (metaProvider == null)
            {
                Log("DataProvider is null!");
                return;
            }
            try
            {
                // Stored before the reload starts, because OnResponseReloadMetaDataInternal reads
                // it when the reload answers.
                _onResponseReloadMetaData = onResponse;
                metaProvider.Init(DeviceConnection);
                metaProvider.ReloadMetadata(OnResponseReloadMetaDataInternal);

                // Registered only after Init and ReloadMetadata return without throwing.
                _metaDataProviderDic.Add(metaProviderKeyString, metaProvider);
            }
            catch (System.Data.OleDb.OleDbException e)
            {
                metaProvider.Dispose();
                metaProvider = null;
                ServiceEventArgs args = new ServiceEventArgs();
                args.err = SerivceErrorReason.LoadingMetaDataFailed;
                _eventArgs = args;
                State = ServiceState.Failed;
                Log(e.ToString());
            }
            catch
            {
                metaProvider.Dispose();
                metaProvider = null;
                onResponse(this, true);
            }
        }
        
        /// <summary>
        /// Forwards every response to the stored callback, then queues on the application
        /// dispatcher the disposal and removal of this connection's metadata provider.
        /// </summary>
        protected virtual void OnResponseReloadMetaDataInternal(bool isEnd)
        {
            Log("");

            if (_onResponseReloadMetaData != null)
                _onResponseReloadMetaData(this, isEnd);

            string providerKeyString = GetMetaDataProviderKeyString(DeviceConnection);

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if (_metaDataProviderDic.ContainsKey(providerKeyString))
                    {
                        _metaDataProviderDic[providerKeyString].Dispose();
                        _metaDataProviderDic.Remove(providerKeyString);
                    }
                }));
        }

        /// <summary>
        /// The model name followed by the connection id, so ABC and 3 give ABC3; a null connection
        /// gives an empty key.
        /// </summary>
        private static string GetMetaDataProviderKeyString(IDeviceConnection dc)
        {
            if (dc == null)
                return string.Empty;

            return dc.Parent.ModelName + dc.DeviceConnectionID.ToString();
        }

        /// <summary>
        /// Default reaction to a disconnect: stops background work only.
        /// </summary>
        protected virtual void OnDisconnected()
        {
            CancelBackgroundWork();
        }
        #endregion

        #region PimsPCPlugin calls 
        
        /// <summary>
        /// Builds closing arguments from the action, the current state and the caller's args, and
        /// delivers them with the Closing state, so the handler can fill in closingResponse.
        /// Unexpected disconnects stop background work first. Except for the async ask-save action,
        /// the response is acted on immediately; it is returned either way.
        /// </summary>
        public ClosingResponseType OnClosing(ClosingActionType action, EventArgs args)
        {
            Log("- started.");
            ServiceEventArgs closingEventArgs = new ServiceEventArgs();
            ServiceState prevState = State;
            
            closingEventArgs.ClosingAction = action;
            closingEventArgs.PrevState = State;
            if (args != null)
                closingEventArgs.internalEventArgs = args;
            else
                closingEventArgs.internalEventArgs = null;

            if (action == ClosingActionType.Unexpected_AskSave || action == ClosingActionType.Unexpected_AskSave_Async)
                OnDisconnected();

            _eventArgs = closingEventArgs;

            State = ServiceState.Closing;

            if (action != ClosingActionType.Unexpected_AskSave_Async)
                HandleUserResponseWhenClosing(args, closingEventArgs);

            return closingEventArgs.closingResponse;
        }

        /// <summary>
        /// Only two outcomes change anything: DontSave with non-null args closes the service, and
        /// Cancel restores the previous state through CancelClose. Save leaves the state as
        /// Closing.
        /// </summary>
        public void HandleUserResponseWhenClosing(EventArgs args, ServiceEventArgs closingEventArgs)
        {
            Log(string.Format("response({0})", closingEventArgs.closingResponse.ToString()));
           
            if (closingEventArgs.closingResponse == ClosingResponseType.Save)
            {
                if (args != null)
                {
                    return;
                }
            }
            else if (closingEventArgs.closingResponse == ClosingResponseType.DontSave)
            {
                if (args != null)
                {
                    State = ServiceState.Closed;
                }
            }
            else if (closingEventArgs.closingResponse == ClosingResponseType.Cancel)
            {
                CancelClose();
            }
        }

        /// <summary>
        /// Restores _state directly, without notifying the handler, and only when the previous
        /// state was not Saving, Loading or Closing.
        /// </summary>
        public void CancelClose()
        {
            Log("");
            if (_prevState != ServiceState.Saving && _prevState != ServiceState.Loading && _prevState != ServiceState.Closing)
                _state = _prevState;
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because Dispose(true) has already released everything.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once, and does its work only when called from Dispose; the finalizer
        /// releases nothing.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposed)     //when already disposed, return.
                return;

            isDisposed = true;

            if (!isDisposing)
                return;

            Log("");

            // Order matters here: the subclass hook runs first, Closed is announced while the
            // handler is still attached, and the handler is then removed so later changes during
            // teardown notify nobody.
            OnDispose();

            CommonDialogHelper.CloseCommonDialog();

            State = ServiceState.Closed;

            if (OnStateChangedHandler != null)
                OnStateChangedHandler = null;

            // The worker and event are released before CancelAllRequests below, which then finds
            // no worker to cancel.
            CancelBackgroundWork();
            _worker.Dispose();
            _worker = null;
            _autoResetEvent.Close();
            _autoResetEvent = null;

            if (PrivacyLcok != null)
            {
                PrivacyLcok.DeInit();
                PrivacyLcok = null;
            }

          

            // A null reason cancels the stores and the device operation without changing state;
            // the call returns early if a cancel was already flagged.
            CancelAllRequests(null);

            string metaProviderKeyString = GetMetaDataProviderKeyString(DeviceConnection);
            if (_metaDataProviderDic.ContainsKey(metaProviderKeyString))
            {
                _metaDataProviderDic[metaProviderKeyString].Dispose();
                _metaDataProviderDic.Remove(metaProviderKeyString);
            }

            // Each store is disposed before the manager is cleared and released.
            _dataStores.ForEach(dataStore => dataStore.Dispose());
            _dataStores.Clear();
            _dataStores = null;

            if (_deviceProviders != null)
            {
                _deviceProviders.Dispose();
                _deviceProviders = null;    
            }


            if (_privacyLockTyprForWidgets != null)
            {
                _privacyLockTyprForWidgets.Clear();
                _privacyLockTyprForWidgets = null;
            }
        }

        public virtual void OnDispose()
        { }

        /// <summary>
        /// A list of stores that keeps two views: SaveStores holds SaveOnly and SaveAndLoad stores,
        /// and LoadStores holds LoadOnly and SaveAndLoad stores, each in insertion order. Add,
        /// Remove and Clear hide the List members rather than override them, so only calls made
        /// through a StoresManager reference keep the views in step.
        /// </summary>
        public class StoresManager : List<PimsDeviceDataStoreBase<T>> 
        {
            /// <summary>
            /// Rebuilds both views from the list's contents, for use after a store's OperationFlag
            /// changes or after the list was changed through a base-class reference.
            /// </summary>
            public void Reset ()
            {
                _saveStores.Clear();
                _loadStores.Clear();
                foreach (PimsDeviceDataStoreBase<T> store in this)
                {
                    if (store.OperationFlag == DataStoreOperation.SaveAndLoad || store.OperationFlag == DataStoreOperation.SaveOnly)
                        _saveStores.Add(store);

                    if (store.OperationFlag == DataStoreOperation.SaveAndLoad || store.OperationFlag == DataStoreOperation.LoadOnly)
                        _loadStores.Add(store);
                }
            }
            public List<PimsDeviceDataStoreBase<T>> SaveStores { get {  return _saveStores; } }
            public List<PimsDeviceDataStoreBase<T>> LoadStores { get { return _loadStores; } }

            public void Add(PimsDeviceDataStoreBase<T> item)
            {
                if (item.OperationFlag == DataStoreOperation.SaveAndLoad || item.OperationFlag == DataStoreOperation.SaveOnly)
                    _saveStores.Add(item);

                if (item.OperationFlag == DataStoreOperation.SaveAndLoad || item.OperationFlag == DataStoreOperation.LoadOnly)
                    _loadStores.Add(item);

                base.Add(item);
            }
            public bool Remove(PimsDeviceDataStoreBase<T> item)
            {
                if (item.OperationFlag == DataStoreOperation.SaveAndLoad || item.OperationFlag == DataStoreOperation.SaveOnly)
                    _saveStores.Remove(item);

                if (item.OperationFlag == DataStoreOperation.SaveAndLoad || item.OperationFlag == DataStoreOperation.LoadOnly)
                    _loadStores.Remove(item);

                return base.Remove(item);
            }
            public new void Clear()
            {
                _saveStores.Clear();
                _loadStores.Clear();
                base.Clear();
            }
            private List<PimsDeviceDataStoreBase<T>> _saveStores = new List<PimsDeviceDataStoreBase<T>>();
            private List<PimsDeviceDataStoreBase<T>> _loadStores = new List<PimsDeviceDataStoreBase<T>>();

        }

        /// <summary>
        /// Prefixes each message with the display name and current state; the level 3 is passed
        /// through to the logger.
        /// </summary>
        protected void Log(string msg)
        {
            KiesLogger.Log(string.Format("[{0}/{1}/{2}]", DisplayName, _state, msg), 3);
        }

        #endregion
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string CurrentFilePassword
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Creates the folder on every read if it is missing. Example: temp root C:\t, model X and
        /// connection id 2 give C:\t\X_2. Needs a non-null DeviceConnection.
        /// </summary>
        public virtual string PimsTempFileFolder
        {
            get
            {
                string folderPath = string.Format( @"{0}\{1}_{2}", PimsEnvironment._defaultTempFolderPath, ModelName, DeviceConnection.DeviceConnectionID);
                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
                return folderPath;
            }
        }

        /// <summary>
        /// Completion signature used for metadata reloads; isEnd marks the final response.
        /// </summary>
        public delegate bool ServiceActionResultHandler(IService s, bool isEnd);
    }
}
