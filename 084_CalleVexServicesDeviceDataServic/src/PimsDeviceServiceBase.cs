/*
 * Provides an abstract base for a service that loads and saves one data model of type T through an
 * ordered list of device data stores, and reports progress and state changes to subscribers.
 * Loading first gathers item counts store by store, then asks each store in order to load, and
 * finally runs a background worker that reads every store into the shared _data field and reports
 * Loaded. Saving runs the same worker, which builds a change log per store from the old _data and
 * the new object, writes each store and blocks on an AutoResetEvent until the save callback
 * signals the end. Every assignment to State records the previous state, raises the state callback
 * on the WPF UI thread and rolls a Failed state back afterwards. Cancelling, closing and disposal
 * share the cancel flag, the progress counters and the worker, and RequestLoadData needs at least
 * one store in _dataStores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceDataServiceLib;
using System.ComponentModel;

using System.Resources;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using System.Threading;

using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	#region PimsDeviceServiceBase Class

	/// <summary>
	/// T must be a reference type so the save worker can cast its argument with "as T" and the
	/// completion handler can store the worker result in _data.
	/// </summary>
	public abstract class PimsDeviceServiceBase<T> : IService, IDisposable
		where T : class
	{
		protected ServiceState _state = ServiceState.INIT;
		/// <summary>
		/// Not overwritten while leaving Saving or Loading, so it keeps the state held before a
		/// load or save began; CancelClose and the Failed rollback in the State setter return to
		/// it.
		/// </summary>
		ServiceState _prevState = ServiceState.INIT;
		protected OnStateChanged _stateChanged;
		/// <summary>
		/// Set by OnResponseSave when a store's device save ends and by CancelBackgroundWork, to
		/// release the save worker blocked in DoSavingWork; being auto-reset, one Set releases one
		/// wait.
		/// </summary>
		protected AutoResetEvent _autoResetEvent;
		/// <summary>
		/// Arguments passed with the next state callback; InvokeOnStateChangeCallback clears it
		/// after each call, so it must be assigned just before State is set.
		/// </summary>
		protected EventArgs _eventArgs;

		public IPrivacyLock PrivacyLcok { get; set; }

		/// <summary>
		/// Stays true until IsPrivacyLocked finds a lock, then records whether that lock accepts
		/// password authentication.
		/// </summary>
		protected bool _isCanPrivacyUnlock = true;
		public bool IsCanPrivacyUnlock { get { return _isCanPrivacyUnlock; } }

		#region Virtual Constants

		/// <summary>
		/// Value indicate wether service support the device or not.
		/// </summary>
		protected bool _isSupportDevice = false;

		#endregion

		#region IService Members

		#region event handler

		public OnStateChanged OnStateChangedHandler
		{
			get
			{
				return _stateChanged;
			}

			set
			{
				_stateChanged = value;
			}
		}

		public OnNotify OnNotifyHandler { get; set; }

		#endregion event handler

		#endregion

		#region Properties

		#region TwoPhoneMode Service Properties

		/// <summary>
		/// Gets whether Data Store support two phone mode or not.
		/// </summary>
		protected bool _twoPhoneSupport { get; set; }

		/// <summary>
		/// Gets whether Service support two phone mode or not..
		/// </summary>
		protected bool _twoPhoneService { get; set; }

		/// <summary>
		/// Copied into every store by the TwoPhoneMode setter.
		/// </summary>
		protected TwoPhoneModeType _twoPhoneMode;

        public bool IsDevice { get; set; }


		#endregion TwoPhoneMode Service Properties


		/// <summary>
		/// Reads the first store's provider when any store exists, else the head provider of
		/// _deviceProviders, else null. The setter only adds the value when the manager has no head
		/// yet, creating the manager if needed; an existing head is kept and the value is ignored.
		/// </summary>
		protected DeviceDataProvider _dataProvider
		{
			get
			{
				if (_dataStores != null && _dataStores.Count > 0)
				{
					return _dataStores[0]._deviceDataProvider;
				} else if (_deviceProviders != null)
				{
					return _deviceProviders.HeaderProvider;
				} else
				{
					return null;
				}
			}

			set
			{
				if (_deviceProviders != null && _deviceProviders.HeaderProvider == null)
				{
					_deviceProviders.AddProviderLoad(value, null);
				} else if (_deviceProviders == null)
				{
					_deviceProviders = new DeviceProvidersManager(null);
					_deviceProviders.AddProviderLoad(value, null);
				}
			}
		}

		public IDataContainer DataProvider { get { return _dataProvider; } }

		/// <summary>
		/// SIM storage appends the SIM type in parentheses, so a model "M" on the second SIM reads
		/// "M(Two)"; any other storage shows the model name alone.
		/// </summary>
		public string DisplayName
		{
			get
			{
                if (StorageLocation == StorageLocationType.SIM)
				{
					return string.Format("{0}({1})", ModelName, _simType);
				} else
				{
					return ModelName;
				}
			}
		}

		/// <summary>
		/// Builds the model name with phone number and SIM label inside one pair of parentheses.
		/// Examples: model "M", number "010", SIM storage on SIM one gives "M (010/SIM1)"; no
		/// number on SIM two gives "M (Two)"; device storage with no number gives "M".
		/// </summary>
		public string LongDisplayName
		{
			get
			{
				string modelName = ModelName;
                if (!string.IsNullOrEmpty(PhoneNumber))
				{
					modelName += " (";
					modelName += PhoneNumber;
				}

                // A "(" already present means the phone number opened the group, so the SIM label
                // is joined with "/" instead of opening a second group.
                if (StorageLocation == StorageLocationType.SIM)
				{
					if (!modelName.Contains("("))
					{
						modelName += " (";
					} else
					{
						modelName += "/";
					}

                    if (_simType == SIMType.One)
					{
						modelName += "SIM1";
					} else
					{
						modelName += _simType;
					}
				}

				// One closing parenthesis finishes whichever group was opened above.
				if (modelName.Contains("("))
				{
					modelName += ")";
				}

				return modelName;
			}
		}

		public int DeviceConnectionID
		{
			get
			{
				// -1 stands for no connection.
				return _deviceConnection != null ? _deviceConnection.DeviceConnectionID : -1;
			}
		}

		/// <summary>
		/// The getter reads the parent device's display name, with fixed error text when the
		/// connection or its parent is missing.
		/// </summary>
		public string ModelName
		{
			get
			{
                if (_deviceConnection != null && _deviceConnection.Parent != null)
				{
					return _deviceConnection.Parent.DisplayName;
				} else
				{
					return "Error : Invalid";
				}
			}
			set
			{
				_modelName = value;
			}
		}

		/// <summary>
		/// When the connection holds a primary number, SIM two storage takes PhoneNumber2 and every
		/// other case PhoneNumber. Otherwise the same choice of value name is read from the
		/// per-connection key under HKEY_CURRENT_USER, defaulting to an empty string when the value
		/// is absent.
		/// </summary>
		public string PhoneNumber
		{
			get
			{
				string phoneNumber = string.Empty;
                if (_deviceConnection != null && !string.IsNullOrEmpty(_deviceConnection.PhoneNumber))
				{
                    if (StorageLocation == StorageLocationType.SIM && _simType == SIMType.Two)
					{
						phoneNumber = _deviceConnection.PhoneNumber2;
					} else
					{
						phoneNumber = _deviceConnection.PhoneNumber;
					}
				} else
				{
					//PIM 정보에서 번호 가져오는거 조회
					string key = string.Format(@"HKEY_CURRENT_USER\Software" + PimsEnvironment._addedPath + @"\DeviceDB\{0:D}", DeviceConnection.DeviceConnectionID);
                    if (StorageLocation == StorageLocationType.SIM && _simType == SIMType.Two)
					{
						phoneNumber = (string)Microsoft.Win32.Registry.GetValue(key, "PhoneNumber2", "");
					} else
					{
						phoneNumber = (string)Microsoft.Win32.Registry.GetValue(key, "PhoneNumber", "");
					}
				}

				return phoneNumber;
			}
		}

		public IDeviceProfile DeviceProfileForApp { get { return _deviceProfileForApp; } }

		public IDeviceProfile DeviceProfileForDevice { get { return _deviceProfileForDevice; } }

		/// <summary>
		/// Returns null in this base; derived services can override it.
		/// </summary>
		public virtual IPimsProfile PIMSProfile { get { return null;  } }

		public string FileName
		{
			get
			{
				// Always empty; the setter below discards its value.
				return "";
			}
			set
			{
			}
		}

		public string FilePath
		{
			get
			{
				// Always empty; the setter below discards its value.
				return "";
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets the current state of the service.
		/// </summary>
		public ServiceState State
		{
			get
			{
				return _state;
			}
			// Logs, saves the previous state unless leaving Saving or Loading, stores the new one
			// and raises the callback. If the callback throws, the error is logged and Failed is
			// reported with an Exception reason. The finally block then rolls any Failed back: to
			// INIT when the previous state was INITED, otherwise to the previous state. Trace:
			// INITED, then Loading (prev INITED), then Failed is reported and State reads INIT
			// afterwards.
			protected set
			{
				Log("- started");

				if (_state != ServiceState.Saving && _state != ServiceState.Loading)
				{
					_prevState = _state;
				}

				_state = value;

				try
				{
					InvokeOnStateChangeCallback();
				} catch (Exception ex)
				{
                    OBRARENLogger.Log(ex.ToString());
					// A handler exception becomes a Failed report whose arguments carry the
					// Exception reason.
					_eventArgs = new ServiceEventArgs() { err = SerivceErrorReason.Exception };
					_state = ServiceState.Failed;

					InvokeOnStateChangeCallback();
				} finally
				{
					// Subscribers see Failed, but the stored state never stays Failed after this
					// setter returns.
					if (_state == ServiceState.Failed)
					{
						if (_prevState == ServiceState.INITED)
						{
							_state = ServiceState.INIT;
						} else
						{
							_state = _prevState;
						}
					}
				}
				Log("-finished.");
			}
		}

		protected ServiceState PrevState
		{
			get
			{
				return _prevState;
			}
		}

		/// <summary>
		/// Data that to save.
		/// </summary>
		protected T _data;
        /// <summary>
        /// Drives the SIM-specific naming in DisplayName, LongDisplayName and PhoneNumber; defaults
        /// to device storage.
        /// </summary>
        protected StorageLocationType _storageLocation = StorageLocationType.Device;

        public StorageLocationType StorageLocation
		{
			get
			{
				return _storageLocation;
			}
		}

        /// <summary>
        /// Selects the SIM label and, on SIM two, the second phone number.
        /// </summary>
        protected SIMType _simType = SIMType.One;

		/// <summary>
		/// Gets or sets TwoPhoneMode of service.
		/// It's usually used for loading.
		/// </summary>
		public TwoPhoneModeType TwoPhoneMode
		{
			get { return _twoPhoneMode; }
			// Pushes the mode into every store now in _dataStores before storing it; stores added
			// after this call are not updated here.
			set
			{
				foreach (PimsDeviceDataStoreBase<T> store in _dataStores)
				{
					store._twoPhoneMode = value;
				}
				_twoPhoneMode = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicate wether service support two phone mode or not.
		/// It's usually used for loading.
		/// </summary>
		public bool TwoPhoneSupport
		{
			get { return _twoPhoneSupport; }
			set
			{
				_twoPhoneSupport = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicate whether service support two phone mode or not.
		/// Saving has to be called after initializtion time so that we're able to use it for saving.
		/// </summary>
		public bool TwoPhoneService
		{
			get { return _twoPhoneService; }
			set
			{
				_twoPhoneService = value;
			}
		}

		#endregion

		#region Properties defined in PIMEventSource

		/// <summary>
		/// Gets the device connection item.
		/// </summary>
		public IDeviceConnection DeviceConnection
		{
			get { return _deviceConnection; }
		}

		/// <summary>
		/// Checks whether service supports the device or not.
		/// </summary>
		public bool IsSupportedDevice
		{
			get { return _isSupportDevice; }
		}

		/// <summary>
		/// Gets or sets value indicate whether standalone or not.
		/// </summary>
		public bool IsStandAlone { get; set; }

		/// <summary>
		/// Gets or sets input password for encryption
		/// </summary>
		public string InputPassword { get; set; }

		/// <summary>
		/// Gets or sets the number of the merge operation
		/// </summary>
        public int MergedNumber { get; set; }

		/// <summary>
		/// Gets or sets value indicate whether save button is active or not.
		/// </summary>
		public bool SaveButtonActive { get; set; }

        public bool SupportCalendarLeaf { get; set; }

        public bool SupportImageIcon { get; set; }

        public bool AllBlockAddnDelete { get; set; }
		#endregion

		public WidgetListViewStyle ViewType
		{
			get
			{
				// None is replaced by DataGrid on first read, so callers never see None from the
				// getter.
				if (_viewType == WidgetListViewStyle.None)
				{
					_viewType = WidgetListViewStyle.DataGrid;
				}
				return _viewType;
			}
			set
			{
				_viewType = value;
			}
		}

		protected WidgetListViewStyle _viewType;

        public object DiaryResult { get; set; }
        public bool IsValidAccount { get; set; }

		#region Private member vriable

        protected object _lock = new object();

        #endregion Private member variable

		#region Protected member variable

        /// <summary>
        /// Order matters: counts, loads and saves run through the stores in list order, and index 0
        /// always starts a load.
        /// </summary>
        protected List<PimsDeviceDataStoreBase<T>> _dataStores = new List<PimsDeviceDataStoreBase<T>>();

		protected string _modelName = "";


		#region defined in PIMSEventSource

		//! device provider (storage)
		protected DeviceProvidersManager _deviceProviders;

		/// <summary>
		/// Device connection object for profile setup and object.
		/// </summary>
		protected IDeviceConnection _deviceConnection;
		protected IDeviceProfile _deviceProfileForApp;
		protected IDeviceProfile _deviceProfileForDevice;
		protected IPimsProfile _pimsProfile;
		protected IDeviceDataService _deviceDataService;


		/// <summary>
		/// Sum of item counts across stores for the current operation; sent as the total in
		/// progress notifications.
		/// </summary>
		protected int _totalActionCount;
		/// <summary>
		/// Counts down once per progress notification; reset to zero by CancelAllRequests and by
		/// save completion.
		/// </summary>
		protected int _remainedResponse;

		/// <summary>
		/// Stopped and cleared on every state change; InvokeTimeOverHandler expects it to be
		/// non-null when it fires.
		/// </summary>
		protected System.Windows.Threading.DispatcherTimer _timer;

		#endregion

		/// <summary>
		/// Set by CancelAllRequests. It lets RequestLoadData run while Loading or Saving, makes
		/// that load reload metadata first, stops OnResponseAllLoad, and keeps save completion from
		/// reporting Failed.
		/// </summary>
		protected bool _isCancelFlag;
        /// <summary>
        /// The store currently asked for a count, load or save; also the store whose sync status is
        /// started and ended.
        /// </summary>
        protected PimsDeviceDataStoreBase<T> _curDataStore;
        /// <summary>
        /// Widget types checked by IsPrivacyLocked before each load; empty by default, so no lock
        /// can match until a derived service adds types.
        /// </summary>
        protected List<PrivacyWidgetType> _privacyLockTyprForWidgets;

        /// <summary>
        /// Metadata providers keyed by model name plus connection ID, kept from the reload request
        /// until their response arrives.
        /// </summary>
        private Dictionary<string, DeviceDataProvider> _metaDataProviderDic = new Dictionary<string, DeviceDataProvider>();

        #endregion Protected member variable

        /// <summary>
		/// Performs a operation in background thread.
		/// </summary>
		private System.ComponentModel.BackgroundWorker _worker;

		/// <summary>
		/// Initializes the PIMService instance.
		/// </summary>
		public PimsDeviceServiceBase()
		{
			// One worker is created here and reused; load and save attach their handlers per run
			// and detach them when it completes.
			_autoResetEvent = new AutoResetEvent(false);
			_worker = new BackgroundWorker();
			_privacyLockTyprForWidgets = new List<PrivacyWidgetType>();
			IsValidAccount = true;
		}

		/// <summary>
		/// Initializes the PIMService instance.
		/// </summary>
		public PimsDeviceServiceBase(IDeviceConnection deviceConnection, string profileCategoryString, OnStateChanged stateChanged, bool isSupportedDevice)
			: this()
		{
			// InitDeviceProfileInfo is virtual and called here, so an override runs before the
			// derived constructor's body and can rely only on fields set by this point.
			this._deviceConnection = deviceConnection;
            _stateChanged = stateChanged;
            _isSupportDevice = isSupportedDevice;
			InitDeviceProfileInfo( profileCategoryString);
		}

        /// <summary>
        /// Loads the "Device" profile and the category profile from the parent device. The profile
        /// file is the category name plus ".xml" in the parent's ProfilePath, so folder "P" and
        /// category "Cat" give "P\Cat.xml"; with no ProfilePath it is looked up by model name.
        /// Needs a non-null connection with a parent.
        /// </summary>
        protected virtual void InitDeviceProfileInfo(string  profileCategoryString)
        {
            var device = _deviceConnection.Parent;
            _deviceProfileForDevice = device.GetDeviceProfile("Device");
			_deviceProfileForApp = device.GetDeviceProfile(profileCategoryString);

            ProfileAccessor profileAccessor = new ProfileAccessor(_deviceConnection);
			if (_deviceConnection.Parent.ProfilePath == null || _deviceConnection.Parent.ProfilePath.Length == 0)
			{
                _profileFilePath = profileAccessor.GetDeviceProfilePathByModelName(device.ModelName, profileCategoryString, true);
			} else
			{
				_profileFilePath = _deviceConnection.Parent.ProfilePath + @"\" + profileCategoryString + ".xml";
			}
        }

		/// <summary>
		/// Destructor. Validates if Dispose() has already been called.
		/// </summary>
		~PimsDeviceServiceBase()
		{
			// Called with false, Dispose only marks the instance disposed and releases nothing.
			Dispose(false);
		}

		#region IService Members

		/// <summary>
		/// Initializes the service instance.
		/// </summary>
		public virtual void Initialize()
		{
			// Reports INITED for a supported device and NotSupport otherwise; that flag comes from
			// the constructor.
			if (_isSupportDevice)
			{
				State = ServiceState.INITED;
			} else
			{
				State = ServiceState.NotSupport;
			}
		}

		public virtual object GetItems()
		{
			return null;
		}

		public virtual int GetItemCount()
		{
			// -1 in this base stands for no count; derived services override the count methods.
			return -1;
		}

        public virtual int GetOtherModeItemCount()
        {
            return -1;
        }

        public virtual int GetOtherModeGroupItemCount()
        {
            return -1;
        }
		/// <summary>
		/// Make list of items to be changed by old data and new data and numer of complements to be required.
		/// </summary>
		/// <param name="oldData">old data.</param>
		/// <param name="newData">new data.</param>
		/// <returns>List of changed items and complements to count accurately.</returns>
		public virtual object MakeChangeLog(T oldData, T newData, out int totalCount
            )
		{
			// Base version reports no changes; the save worker uses the stores' own MakeChangeLog
			// instead.
			totalCount = 0;
			return null;
		}

		/// <summary>
		/// Does nothing before any store has been made current; otherwise marks the current store's
		/// DB_SYNCHDATA data as syncing, paired with SetSyncStatusEnd.
		/// </summary>
		private void SetSyncStatusStart()
		{
			if (_curDataStore == null)
			{
				return;
			}
			_curDataStore._deviceDataProvider.SetSyncStatusStart(tagDATASTORE.DB_SYNCHDATA);
		}

		private void SetSyncStatusEnd()
		{
			if (_curDataStore == null)
			{
				return;
			}
			_curDataStore._deviceDataProvider.SetSyncStatusEnd(tagDATASTORE.DB_SYNCHDATA);
		}

		public virtual void ReLoadDrive(IDeviceConnection con)
		{
		}

		/// <summary>
		/// Requests loading datas using datafeed from the device
		/// </summary>
		public virtual void RequestLoadData()
		{
			Log("");
			// A load or save already running makes this request a no-op, unless a cancel has set
			// _isCancelFlag.
			if (State == ServiceState.Loading || State == ServiceState.Saving)
			{
				if (!_isCancelFlag)
				{
					return;
				}
			}

			// A privacy lock on any listed widget type reports Locked and returns before any store
			// is asked for data.
			if (IsPrivacyLocked(_privacyLockTyprForWidgets))
			{
				State = ServiceState.Locked;
				return;
			}

			_curDataStore = _dataStores[0];

			SetSyncStatusStart();

			// After a cancel, metadata is reloaded first and the load continues in
			// OnReloadMetaDataForAcount.
			if (_isCancelFlag)
			{
				_isCancelFlag = false;
				RequestReloadMetaData(OnReloadMetaDataForAcount);
			} else if (_dataStores.Count == 1)
			{
				_curDataStore.IsRequestCountRequired = false;
				_curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);
			} else
			{
				_curDataStore.RequestCount(OnResponseCount, OnNotifyProgress);
			}

			State = ServiceState.Loading;
		}

		/// <summary>
		/// Continues RequestLoadData once metadata reload responds, or at once when the reload
		/// could not start; always returns true.
		/// </summary>
		private bool OnReloadMetaDataForAcount(IService s, bool isEnd)
		{
			if (_dataStores.Count == 1)
			{
				_curDataStore.IsRequestCountRequired = false;
				_curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);
			} else
			{
				_curDataStore.RequestCount(OnResponseCount, OnNotifyProgress);
			}
			return true;
		}

        /// <summary>
        /// A negative count reports Failed. With one store, total and remaining both take the
        /// count. With several, counts accumulate and the next store is asked; after the last one,
        /// remaining takes the sum and loading restarts at store 0. Example: three stores counting
        /// 4, 0 and 6, starting from zero, give total 10 before store 0 loads.
        /// </summary>
        private void OnResponseCount(int totalCount)
        {
            if (totalCount < 0)
            {
                State = ServiceState.Failed;
            }

			if (_dataStores.Count == 1)
			{
				_totalActionCount = totalCount;
				_remainedResponse = totalCount;
				return;
			} else
			{
				_totalActionCount += totalCount;

				int delIndex = _dataStores.IndexOf(_curDataStore);
				if (delIndex < _dataStores.Count - 1)
				{
					_curDataStore = _dataStores[delIndex + 1];
					_curDataStore.RequestCount(OnResponseCount, OnNotifyProgress);
					return;
				} else
				{
					_remainedResponse = _totalActionCount;
					_curDataStore = _dataStores[0];
					_curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);
					return;
				}
			}
		}

		/// <summary>
		/// Only end signals count; each finished store hands over to the next, and the last one
		/// leads to OnResponseAllLoad.
		/// </summary>
		private void OnResponseLoad(bool isEnd)
		{
			if (isEnd)
			{
				int delIndex = _dataStores.IndexOf(_curDataStore);
				bool isLast = delIndex == (_dataStores.Count - 1);
				if (!isLast)
				{
					_curDataStore = _dataStores[delIndex + 1];
					_curDataStore.RequestLoadToDENG(OnResponseLoad, OnResponseCount, OnNotifyProgress);
					return;
				} else
				{
					OnResponseAllLoad(isEnd);
				}
			}
		}

        /// <summary>
        /// An error reason during loading, saving, or closing after a save cancels everything with
        /// that reason and skips the notice. Otherwise the counts are copied before the decrement
        /// and posted to the UI thread, so with total 10 the first notice shows 10 remaining and
        /// the field becomes 9.
        /// </summary>
        public void OnNotifyProgress(int totalCount, int remainCount, SerivceErrorReason reason)
        {
            if (reason != SerivceErrorReason.None)
            {
                if (State == ServiceState.Loading ||
                    State == ServiceState.Saving ||
                    (State == ServiceState.Closing && PrevState == ServiceState.Saving))
                {
                    ServiceEventArgs tempargs = new ServiceEventArgs();
                    tempargs.err = reason;

                    CancelAllRequests(tempargs);

                    return;
                }
            }

            if (OnNotifyHandler != null)
            {
                ServiceEventArgs newEvnet = new ServiceEventArgs();
                newEvnet.totalActionCount = _totalActionCount;
                newEvnet.remainedActionCount = _remainedResponse;

                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate()
                    {
                        OnNotifyHandler.Invoke(this, newEvnet);
                    });

            }

            _remainedResponse--;
        }

		/// <summary>
		/// Ignores non-end calls and anything after a cancel, ends the sync status, and starts the
		/// worker with the load handlers. The worker must be idle, since RunWorkerAsync throws
		/// InvalidOperationException while it is busy.
		/// </summary>
		protected virtual void OnResponseAllLoad(bool isEnd)
		{
			if (!isEnd)
			{
				return;
			}

			if (_isCancelFlag)
			{
				return;
			}

			SetSyncStatusEnd();

			_worker.WorkerSupportsCancellation = true;
			_worker.DoWork += new System.ComponentModel.DoWorkEventHandler(DoLoadingWork);
			_worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnLoadingWorkCompleted);
			_worker.RunWorkerAsync();
		}

		/// <summary>
		/// Set by InitDeviceProfileInfo; an empty path skips applying profile content after a load.
		/// </summary>
		protected string _profileFilePath;
		/// <summary>
		/// Runs on the worker thread. Each store loads into _data by reference in list order, so
		/// later stores receive what earlier ones produced; then profile content is applied when
		/// the model implements IPimsDataModel. An InvalidOperationException is logged and
		/// swallowed; other exceptions end the worker with an error.
		/// </summary>
		private void DoLoadingWork(object sender, System.ComponentModel.DoWorkEventArgs ev)
		{
            Log("");

			try
			{
                foreach (PimsDeviceDataStoreBase<T> store in _dataStores)
                {
                    store.LoadDataFromDB(ref _data, _worker, ev);
                }

				if (_data is IPimsDataModel && !string.IsNullOrEmpty(_profileFilePath))
				{
					(_data as IPimsDataModel).SetProfileContent(_deviceProfileForApp, _profileFilePath);
				}
			} catch (System.InvalidOperationException ex)
			{
				Log(ex.Message);
			}
		}

		/// <summary>
		/// Skips everything once Closed. Otherwise detaches the load handlers so the shared worker
		/// can be reused for a save, then reports Loaded.
		/// </summary>
		private void OnLoadingWorkCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
            Log("");

            if (State == ServiceState.Closed)
            {
                return;
            }

			// A new delegate for the same method and instance compares equal, so this removes the
			// handler added in OnResponseAllLoad.
			_worker.DoWork -= new System.ComponentModel.DoWorkEventHandler(DoLoadingWork);
			_worker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(OnLoadingWorkCompleted);

			State = ServiceState.Loaded;
		}

		/// <summary>
		/// Requests cancel all load/save request which are not processing yet. 
		/// requested job, and terminates currently processing containable deleting all channel of underlying layer.
		/// </summary>
		public virtual void RequestCancelData()
		{
		}

		/// <summary>
		/// Cancel all save requests which are not processing yet and terminates currently processing job.
		/// </summary>
		/// <param name="evReason">Reason of deleting the requests.</param>
		/// <returns>true if the all requests are deleted or terminated.</returns>
		public virtual bool CancelAllRequests(ServiceEventArgs evReason)
		{
			// Returns false when a cancel is already in effect, or when a reason is given while
			// neither loading nor saving; a null reason, as from Dispose, passes in any state.
			// Stops every store, ends the PIM operation, cancels the worker and zeroes the
			// counters. A null reason then returns without a state change. Otherwise a non-user
			// reason reports Failed; a user cancel gives Closed when the previous state was
			// INITED, INIT while Loading, and Failed otherwise.
			Log("");
			if (_isCancelFlag || // if already we're in out state
				((State != ServiceState.Loading && State != ServiceState.Saving) && evReason != null))
			{
				return false;
			}

			_dataStores.ForEach(
				delegate(PimsDeviceDataStoreBase<T> dataStore)
				{
					dataStore.CancelAllRequests();
				});

			_deviceConnection.EndOperation(DeviceConnectionOperation.PIM);

			CancelBackgroundWork();
			_isCancelFlag = true;

			_remainedResponse = 0;
			_totalActionCount = 0;

			if (evReason == null)
			{
				return true;
			}
			this._eventArgs = evReason;
			if (evReason.err != SerivceErrorReason.UserCanceled)
			{
				State = ServiceState.Failed;
			} else
			{
				if (PrevState == ServiceState.INITED)
				{
					State = ServiceState.Closed;
				} else if (State == ServiceState.Loading)
				{
					State = ServiceState.INIT;
				} else
				{
					State = ServiceState.Failed;
				}
			}

			return true;
		}

		/// <summary>
		/// Cancels background work.
		/// </summary>
		/// <returns>True if service is busy</returns>
		protected bool CancelBackgroundWork()
		{
			// Acts only while the worker is busy. The event is set even if CancelAsync throws, so
			// a save worker blocked in WaitOne wakes and sees CancellationPending. Returns true
			// only when the worker was busy.
			Log("");
			if (_worker != null && _worker.IsBusy)
			{
				try
				{
					_worker.CancelAsync();
				} finally
				{
					_autoResetEvent.Set();
				}
			} else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Request to save data
		/// </summary>
		public virtual SaveFailReason RequestSaveData(object obj)
		{
			// Marks the current store as syncing, clears any earlier cancel and starts the worker
			// with the new data as its argument. Returns SAVEFAIL_NONE at once; the outcome
			// arrives through later state changes. The worker must be idle.
			SetSyncStatusStart();
			_isCancelFlag = false;

			_worker.WorkerSupportsCancellation = true;
			_worker.DoWork += new System.ComponentModel.DoWorkEventHandler(DoSavingWork);
			_worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnSavingWorkCompletedInternal);
			_worker.RunWorkerAsync(obj);

			State = ServiceState.Saving;

			return (SaveFailReason.SAVEFAIL_NONE);
		}

		/// <summary>
		/// First pass builds one change log per store from the current _data and the new object,
		/// adding a store's TotalCount only when its log is non-null; logs, including nulls, keep
		/// store order. A zero total returns the old _data and writes nothing. Second pass writes
		/// each store and, when both the database write and the device save request return true,
		/// waits for the device to finish.
		/// </summary>
		private void DoSavingWork(object sender, System.ComponentModel.DoWorkEventArgs ev)
		{
			Log("DoSavingWork");
			bool canceled = false;

			_totalActionCount = 0;
			object changeLog = null;
			List<object> changeLogList = new List<object>();
			System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
			if (changeLog == null)
			{
                foreach (PimsDeviceDataStoreBase<T> store in _dataStores)
                {
                    // Cancellation is checked before each store's change log is built.
                    if (worker.CancellationPending)
                    {
                        ev.Cancel = true;
                        return;
                    }

                    changeLog = store.MakeChangeLog(_data, ev.Argument as T);//data befor applying.  
                    if (changeLog != null)
                    {
                        _totalActionCount += store.TotalCount;
                    }

                    changeLogList.Add(changeLog);
                }

                // Example: two stores whose non-null logs count 0 and 3 give 3, so saving goes on;
                // all logs null gives 0 and ends here.
                if (_totalActionCount == 0)
                {//save_none
					ev.Result = _data;
					return;
				}

			}

			// From here the result is the new object, which becomes _data when the worker
			// completes.
			ev.Result = ev.Argument;
			_remainedResponse = _totalActionCount;

			try
			{
				foreach (PimsDeviceDataStoreBase<T> store in _dataStores)
				{
					try
					{
						// changeLogList was filled in store order, so the store's index selects
						// its own change log.
						canceled = store.SaveDataToDB(changeLogList[_dataStores.IndexOf(store)], (sender as System.ComponentModel.BackgroundWorker), ev);

						if (canceled)
						{
							store.SetSyncStatusStart();
							canceled = store.RequestSaveToDENG(changeLogList[_dataStores.IndexOf(store)],
								(sender as System.ComponentModel.BackgroundWorker),
								ev,
								OnResponseSave);
						}
					} catch (ApplicationException aex)
					{
						// A cancel from a store marks the save as cancelled. The later stores
						// are skipped because ev.Cancel stays true.
						ev.Cancel = true;
					}

					// The loop itself keeps running after ev.Cancel is set; this check only stops
					// the wait and the completion call for each later store.
					if (!ev.Cancel)
					{
						if (canceled)
						{
							// Released by OnResponseSave(true) or by CancelBackgroundWork;
							// CancellationPending tells the two apart.
							_autoResetEvent.WaitOne();
							if (worker.CancellationPending)
							{
								ev.Cancel = true;
							} else
							{
								store.OnSavingWorkCompleted(sender, ev);
							}
						}
					}
				}
			} catch (Exception ex)
			{
				// Rethrown so the completion handler sees the error, where reading e.Result throws
				// it again.
				Log(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Only an end signal with no cancellation pending releases the worker; intermediate calls
		/// are only logged.
		/// </summary>
		private void OnResponseSave(bool isEnd)
		{
			if (isEnd)
			{
                Log("isEnd == true");
				if (_worker != null && !_worker.CancellationPending)
				{
					_autoResetEvent.Set();
				}
			} else
			{
				Log("");
			}
		}

		/// <summary>
		/// On response all saved.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event args</param>
		protected virtual void OnResponseAllSaved(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
		}

		/// <summary>
		/// On saving work completed.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event Args</param>
		protected void OnSavingWorkCompletedInternal(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
            // Ends the sync status, detaches the save handlers and resets the counters on every
            // completion. A cancelled run returns without a state change; otherwise the result
            // replaces _data, OnResponseAllSaved runs, and Saved is reported.
            Log("");

			SetSyncStatusEnd();

			if (_worker != null)
			{
				_worker.DoWork -= new System.ComponentModel.DoWorkEventHandler(DoSavingWork);
				_worker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(OnSavingWorkCompletedInternal);

				_remainedResponse = 0;
				_totalActionCount = 0;
			}

			if (e.Cancelled)
			{  
				return;
			}

			try
			{
				// e.Result throws if DoSavingWork threw, and that exception is caught below.
				_data = (T)e.Result;
				OnResponseAllSaved(sender, e);
				State = ServiceState.Saved;
			} catch (Exception excep) 
			{
                Log(excep.ToString());
				// Failed is reported only when no cancel has set _isCancelFlag.
				if (e.Cancelled)
				{
					State = ServiceState.Saved;
				} else if (!_isCancelFlag)//if cancel request was occured, _isCancelFlag must be true.
				{
					State = ServiceState.Failed;
				}
			}
		}

		#endregion

		/// <summary>
		/// Disposes any earlier provider under the same key and creates a fresh METADATA provider.
		/// The callback is held in one field, so a second call before the response replaces the
		/// first callback. The provider is registered only when Init and ReloadMetadata return
		/// without throwing; otherwise it is disposed and the callback is invoked at once with end
		/// true.
		/// </summary>
		public void RequestReloadMetaData(ServiceActionResultHandler onResponse)
		{
			Log("");
			string metaKey = GetMetaDataProviderKeyString(DeviceConnection);
			if (_metaDataProviderDic.ContainsKey(metaKey))
			{
				_metaDataProviderDic[metaKey].Dispose();
				_metaDataProviderDic.Remove(metaKey);
			}

			DeviceDataProvider provider = new DeviceDataProvider(
                DeviceConnection,
				"METADATA",
                              "METADATA",
                              tagDATASTORE.DB_NONE,
                              tagDATATYPE.DN_METADATA);

			if (provider == null)
			{
				Log("DataProvider is null!");
				return;
			}

            try
            {
				_onResponseReloadMetaData = onResponse;
				provider.Init(DeviceConnection);
                provider.ReloadMetadata(OnResponseReloadMetaDataInternal);
			    _metaDataProviderDic.Add(metaKey, provider);
            }
            catch
            {
				provider.Dispose();
				provider = null;
                onResponse.Invoke(this, true);
            }
		}

		/// <summary>
		/// Model name followed by connection ID, so model "M" with ID 7 gives "M7".
		/// </summary>
		private string GetMetaDataProviderKeyString(IDeviceConnection dc)
		{
            string key = dc.Parent.ModelName  
						+ dc.DeviceConnectionID.ToString();
			return key;
		}

		private ServiceActionResultHandler _onResponseReloadMetaData;

		/// <summary>
		/// Forwards every response, end or not, to the stored callback, then removes the provider.
		/// The disposal is posted to the UI dispatcher, so it runs after this method returns rather
		/// than inside the provider's own call.
		/// </summary>
		private void OnResponseReloadMetaDataInternal(bool isEnd)
		{
			Log("");
			if (this._onResponseReloadMetaData != null)
			{
				this._onResponseReloadMetaData.Invoke(this, isEnd);
			}

			string keyString = GetMetaDataProviderKeyString(DeviceConnection);
			if (_metaDataProviderDic.ContainsKey(keyString))
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate
				{
					_metaDataProviderDic[keyString].Dispose();
					_metaDataProviderDic.Remove(keyString);
				});
			}
		}

		/// <summary>
		/// Derived services can extend this; the base only stops the background worker.
		/// </summary>
		protected virtual void OnDisconnected()
		{
			CancelBackgroundWork();
		}

		/// <summary>
		/// Builds closing arguments with the action, the current state and the inner arguments, and
		/// cancels background work for user closing or a direct kill. The same object goes out with
		/// the Closing callback, so subscribers answer by setting closingResponse, which is then
		/// acted on and returned; a direct kill skips that step.
		/// </summary>
		public ClosingResponseType OnClosing(ClosingActionType action, EventArgs args)
		{
			Log("- started.");

			ServiceEventArgs closingEventArgs = new ServiceEventArgs();

			ServiceState curState = this.State;

			closingEventArgs.ClosingAction = action;
			closingEventArgs.PrevState = this.State;

            if (args != null)
            {
                closingEventArgs.internalEventArgs = args;
            }
            else
            {
                closingEventArgs.internalEventArgs = null;
            }


			if ((action == ClosingActionType.USERCLOSING) ||
				(action == ClosingActionType.DIRECTKILL))
			{
				OnDisconnected();
			}

			_eventArgs = closingEventArgs;
			State = ServiceState.Closing;

			if (action != ClosingActionType.DIRECTKILL)
			{
				HandleUserResponseWhenClosing(args, closingEventArgs);
			}

			return closingEventArgs.closingResponse;
		}

        /// <summary>
        /// SAVEALL and NOTSAVEALL set the connection's save flags only when inner arguments were
        /// given, and NOTSAVEALL then reports Closed; Cancel restores the previous state. Any other
        /// response leaves the service in Closing.
        /// </summary>
        public void HandleUserResponseWhenClosing(EventArgs args, ServiceEventArgs closingEventArgs)
        {
            Log(string.Format("response({0})", closingEventArgs.closingResponse.ToString()));

            if (closingEventArgs.closingResponse == ClosingResponseType.SAVEALL)
            {
                if (args != null)
                {
                    _deviceConnection.SaveAll = true;
                    _deviceConnection.NotSaveAll = false;
                }
            }

            else if (closingEventArgs.closingResponse == ClosingResponseType.NOTSAVEALL)
            {
                if (args != null)
                {
                    _deviceConnection.SaveAll = false;
                    _deviceConnection.NotSaveAll = true;
                    State = ServiceState.Closed;
                }
            }

            else if (closingEventArgs.closingResponse == ClosingResponseType.Cancel)
            {
                CancelClose();
            }
        }

		/// <summary>
		/// Cancel the closing operation
		/// </summary>
		public void CancelClose()
		{
			// Writes _state directly, so no state callback is raised. It restores only a settled
			// previous state, so Loaded, then Closing, then cancel gives Loaded again.
			Log("");
			if (_prevState != ServiceState.Saving &&
				_prevState != ServiceState.Loading &&
				_prevState != ServiceState.Closing)
			{
				_state = _prevState;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes the service instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool isDisposed = false;

		/// <summary>
		/// Each message is prefixed with the display name and current state, as in
		/// "[M/Loading/msg]".
		/// </summary>
		protected void Log(string msg)
		{
            OBRARENLogger.Log(string.Format("[{0}/{1}/{2}]", DisplayName, _state, msg), 3);
		}
		#endregion

		#region Protected methods

        /// <summary>
        /// _deviceDataService must be assigned before a load, since it is dereferenced here. After
        /// a successful Init, the first locked widget type keeps the lock object, records whether a
        /// password can unlock it, and leaves it initialized only when it can. No match, or failed
        /// Init, returns false.
        /// </summary>
        protected bool IsPrivacyLocked(List<PrivacyWidgetType> widgetTypes)
        {
            //Check privacy lock status of current device
            var pl = _deviceDataService.PrivacyLock(_deviceConnection);

            if (pl.Init(_deviceConnection))
            {
                foreach (var wt in widgetTypes)
                {
                    //When device is privacy locked
                    if (pl.CheckPrivacyLock(wt))
                    {
                        Log("Locked.");
                        this.PrivacyLcok = pl;
                        _isCanPrivacyUnlock = pl.IsPasswordAuthentification();

                        if (!_isCanPrivacyUnlock)
                        {
                            pl.DeInit();
                        }

                        return true;
                    }
                }

                pl.DeInit();
            }

            return false;
        }

		/// <summary>
		/// Dispose the service instance.
		/// </summary>
		/// <remarks>
		/// 1. Terminates all the request.
		/// 2. Unloading the all container instance by handing the unmanaged object holding.
		/// </remarks>
		protected virtual void Dispose(bool isDisposing)
		{
			// Guards against a second Dispose and against the finalizer running after an explicit
			// Dispose. The finalizer releases nothing.
			if (isDisposed)
			{
				return;
			}

			isDisposed = true;

			if (!isDisposing)
			{
				return;
			}

            Log("");
			
			// The derived hook runs first, while stores, worker and providers are still live.
			OnDispose();

			// CLOSED is reported before the handler is removed.
			State = ServiceState.Closed;

			if (OnStateChangedHandler != null)
			{
				OnStateChangedHandler = null;
			}
			// Stops a running load or save before the worker is released.
			CancelBackgroundWork();
			_worker.Dispose();
			_worker = null;

			_autoResetEvent.Close();
			_autoResetEvent = null;

			if (this.PrivacyLcok != null)
			{
				this.PrivacyLcok.DeInit();
				this.PrivacyLcok = null;
			}

			// The worker was cancelled and nulled above, so CancelBackgroundWork finds no worker
			// here and does not touch the closed event.
			CancelAllRequests(null);

			// Stores are disposed and the list set to null, so later calls that touch _dataStores
			// throw.
			_dataStores.ForEach(dataStore => dataStore.Dispose());
			_dataStores.Clear();
			_dataStores = null;

			if (_deviceDataService != null)
			{
				_deviceDataService.Dispose();
				_deviceDataService = null;
			}

			if (_deviceProviders != null)
			{
				_deviceProviders.Dispose();
				_deviceProviders = null;
			}

			if (this._privacyLockTyprForWidgets != null)
			{
				this._privacyLockTyprForWidgets.Clear();
				this._privacyLockTyprForWidgets = null;
			}
		}


		/// <summary>
		/// Empty hook for derived services, called from Dispose(true) before Closed is reported.
		/// </summary>
		public virtual void OnDispose()
		{
        }

		#endregion

		#region Methods

		/// <summary>
		/// Invokes the OnStateChange callback.
		/// </summary>
		private void InvokeOnStateChangeCallback()
		{
			
			// Any pending timeout timer is stopped first, so a state change also ends its timeout.
			if (_timer != null)
			{
				_timer.Stop();
				_timer = null;
			}
			//이벤트 콜백 전달 스레드가 UI 스레드가 아닐경우.....
			if (System.Windows.Application.Current != null && 
				System.Windows.Threading.Dispatcher.CurrentDispatcher != System.Windows.Application.Current.Dispatcher)
			{
				// Invoke waits for the handler, so its exceptions reach the State setter's catch
				// and _eventArgs is still set when the handler reads it. Without an Application,
				// or on the UI thread, the handler runs directly.
				System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
				{
					if (OnStateChangedHandler != null)
					{
						OnStateChangedHandler(this, _state, _eventArgs);
					}
				});
			}
			else
			{
				if (OnStateChangedHandler != null)
				{
					OnStateChangedHandler(this, _state, _eventArgs);
				}
			}
			_eventArgs = null;
			
		}

		/// <summary>
		/// On timeover of requests
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event Args</param>
		protected void InvokeTimeOverHandler(object sender, EventArgs e)
		{
			// Timer tick handler: stops the timer, attaches a Timeout reason and reports Failed,
			// which the State setter then rolls back.
			_timer.Stop();
			_timer = null;
			_eventArgs = new ServiceEventArgs() { err = SerivceErrorReason.Timeout };
			State = ServiceState.Failed;
		}

        #endregion Methods

        /// <summary>
        /// Callback for metadata reload: isEnd carries the response's end flag;
        /// RequestReloadMetaData does not read the returned value.
        /// </summary>
        public delegate bool ServiceActionResultHandler(IService s, bool isEnd);
    }

	#endregion

}
