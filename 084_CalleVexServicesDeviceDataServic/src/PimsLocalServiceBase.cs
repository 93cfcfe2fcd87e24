/*
 * Serves as the base for services backed by a saved file rather than a live device: it reports no
 * connection, a connection ID of -1 and no data provider, and it uses the file name as its display
 * name. Every change to State goes through one setter. The setter records the previous state under
 * _lock, signals _autoResetEvent on Closed or NotSaved, then calls the OnStateChanged handler on
 * the WPF dispatcher thread, passing the shared _eventArgs. OnClosing relies on that synchronous
 * call so the handler can write its answer into the event arguments. Subclasses override the
 * virtual load, save and item hooks, which do nothing by default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Xml.Serialization;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public abstract class PimsLocalServiceBase : IService, IDisposable
    {
        #region C : Field
        /// <summary>
        /// _lock guards reads and the main write of _state in State, but CancelClose and the
        /// setter's failure handling write _state without it.
        /// </summary>
        protected object _lock = new object();
        protected ServiceState _state = ServiceState.BadInitialized;
        /// <summary>
        /// The previous state is never overwritten while the current state is Closed or NotSaved,
        /// so leaving those states never records them as previous.
        /// </summary>
        private ServiceState _prevState = ServiceState.BadInitialized;
        protected OnStateChanged _stateChanged = null;
        /// <summary>
        /// Created unsignalled and set whenever the state becomes Closed or NotSaved; being
        /// auto-reset, it releases one waiter and then resets.
        /// </summary>
        protected AutoResetEvent _autoResetEvent = null;

        /// <summary>
        /// Every state-change callback receives this object; OnClosing stores a ServiceEventArgs
        /// here so the handler can fill in the closing response.
        /// </summary>
        protected EventArgs _eventArgs = null;

        protected IDeviceProfile _deviceProfileForApp = null;

        protected IDeviceProfile _deviceProfileForDevice = null;

        protected IPimsProfile _pimsProfile = null;

        protected StorageLocationType _storageLocation = StorageLocationType.TERMINAL;

        protected TwoPhoneModeType _twoPhoneMode;
        protected bool _twoPhoneSupport = false;
        protected bool _twoPhoneService = false;
        protected string _filePath;
        protected SIMType _simType = SIMType.UNKNOWN;
        protected WidgetListViewStyle _viewType;
        #endregion

        #region C : Readonly
        public bool IsCanPrivacyUnlock { get { return true; } }
        #endregion

        #region C : IService
        protected bool _isSupportedDevice = true;

        //Privacy Lock
        public IPrivacyLock PrivacyLcok { get; set; }

        public string LongDisplayName
        {
            get { return DisplayName; }        
        }

        /// <summary>
        /// Returns only the last segment of _filePath, so "C:\data\backup.xml" gives "backup.xml";
        /// the same text also serves as DisplayName and LongDisplayName.
        /// </summary>
        public virtual string FileName
        {
            get
            {
                return Path.GetFileName(_filePath);
            }
        }

        public string DisplayName
        {
            get
            {
                return FileName;
            }
        }

        public IDeviceConnection DeviceConnection { get { return null; } }

        /// <summary>
        /// A saved file has no device connection and no device data provider.
        /// </summary>
        public int DeviceConnectionID { get { return -1; } }

        public IDataContainer DataProvider { get { return null; } }

        public bool IsSupportedDevice
        {
            get { return this._isSupportedDevice; }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
        }

        public IDeviceProfile DeviceProfileForApp
        {
            get
            {
                return _deviceProfileForApp;
            }
        }

        public IDeviceProfile DeviceProfileForDevice
        {
            get
            {
                return _deviceProfileForDevice;
            }
        }

        public virtual IPimsProfile PIMSProfile
        {
            get
            {
                return this._pimsProfile;
            }
        }

        protected string _modelName = "";

        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                _modelName = value;
            }
        }

        protected ServiceState PrevState { get { return _prevState; } }

        public ServiceState State
        {
            get
            {
                ServiceState retVal;

                lock (_lock)
                {
                    retVal = _state;
                }
                return retVal;
            }
            protected set
            {
                Log("- started");
                lock (_lock)
                {
                    // Skipping Closed and NotSaved here means a later Failed or CancelClose goes
                    // back to the state from before the close, not to the closed state.
                    if ((_state != ServiceState.Closed) && (_state != ServiceState.NotSaved))
                    {
                        _prevState = _state;
                    }

                    _state = value;
                    if (_state == ServiceState.Closed || _state == ServiceState.NotSaved)
                    {
                        _autoResetEvent.Set();
                    }
                }

                // The handler runs outside the lock. Dispatcher.Invoke blocks this thread while
                // the UI thread runs the handler, so a handler that read State under a held lock
                // would wait forever.
                try
                {
                    InvokeOnStateChangeCallback();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(ex.ToString());
                    ServiceEventArgs args = new ServiceEventArgs();
                    args.err = SerivceErrorReason.UserCallbackErrorReason;
                    this._eventArgs = args;
                    _state = ServiceState.Failed;
                    InvokeOnStateChangeCallback();
                    _state = _prevState;
                    Log("-finished.");
                    return;
                }
                // Failed lasts only for the callback. For example, setting Failed while Opening
                // gives _prevState Opening, the handler sees Failed, and the state ends as
                // StopOpen; from any other earlier state it goes back to that state.
                if (_state == ServiceState.Failed)
                {
                    if (_prevState == ServiceState.Opening)
                    {
                        _state = ServiceState.StopOpen;
                    }
                    else
                    {
                        _state = _prevState;
                    }
                }
                Log("-finished.");
            }
        }


        private void InvokeOnStateChangeCallback()
        {
            // Invoke is synchronous, so the setter returns only after the handler has run. Without
            // an Application, or when already on the UI dispatcher, the handler is called directly
            // on this thread.
            if (Application.Current != null && Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        if (this.OnStateChangedHandler != null)
                            this.OnStateChangedHandler(this, _state, this._eventArgs);
                    }));
            }
            else
            {
                if (this.OnStateChangedHandler != null)
                    this.OnStateChangedHandler(this, _state, this._eventArgs);
            }
        }

        public StorageLocationType StorageLocation
        {
            get { return _storageLocation; }
        }

        public TwoPhoneModeType TwoPhoneMode
        {
            get { return _twoPhoneMode; }
            set { _twoPhoneMode = value; }
        }

        public bool TwoPhoneSupport
        {
            get { return _twoPhoneSupport; }
            set { _twoPhoneSupport = value; }
        }

        public bool TwoPhoneService
        {
            get { return _twoPhoneService; }
            set { _twoPhoneService = value; }
        }

        public WidgetListViewStyle ViewType
        {
            get 
            {
                // An unset None is replaced by List, stored and returned, so callers never see
                // None.
                if (_viewType == WidgetListViewStyle.None)
                    _viewType = WidgetListViewStyle.List;

                return _viewType; 
            }
            set { _viewType = value; }
        }

        public bool IsDevice { get; set; }

        public OnStateChanged OnStateChangedHandler
        {
            get { return _stateChanged; }
            set { _stateChanged = value; }
        }

        public OnNotify OnNotifyHandler { get; set; }
        public string PhoneNumber { get { return "010-1234-5678(Test)"; } }
        public bool IsStandAlone { get; set; }
        public string InputPassword { get; set; }
        public int MergedNumber { get; set; }

        public bool SaveButtonActive { get; set; }
        public bool SupportCalendarLeaf { get; set; }
        public bool SupportImageIcon { get; set; }

        public bool AllBlockAddnDelete { get; set; }

        public object DiaryResult { get; set; }

        public bool IsValidAccount { get; set; } 
        #endregion
        #region C : Constructor
        /// <summary>
        /// The state stays BadInitialized until Initialize is called; the constructor itself fires
        /// no state callback.
        /// </summary>
        public PimsLocalServiceBase(string filePath, string modelName, OnStateChanged stateChanged)
        {
            this._filePath = filePath;
            this._stateChanged = stateChanged;
            this.ModelName = modelName;
            this.IsValidAccount = true;

            _autoResetEvent = new AutoResetEvent(false);
            _autoResetEvent.Reset();
        }
        #endregion
        #region C : Meethod : Public
        /// <summary>
        /// Going through the State setter makes the handler hear the move to Initialized.
        /// </summary>
        public void Initialize()
        {
            this.State = ServiceState.Initialized;
        }

        /// <summary>
        /// These virtual defaults return null and -1 unless a subclass overrides them.
        /// </summary>
        public virtual object GetItems()
        {
            return null;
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
        /// 폰으로부터 데이터를 읽는 경우 호출
        /// </summary>
        public virtual void RequestLoadData()
        { }

        /// <summary>
        /// 폰으로부터 데이터를 읽기 취소하는 경우
        /// </summary>
        public virtual void RequestCancelData()
        {
        }

        /// <summary>
        /// ReLoad DeviceDriver
        /// </summary>
        /// <param name="con"></param>
        public virtual void ReLoadDrive(IDeviceConnection con)
        {
        }

        /// <summary>
        /// Unless overridden, a save request reports NoReason and does nothing.
        /// </summary>
        public virtual SaveFailReason RequestSaveData(object obj)
        {
            return SaveFailReason.NoReason;
        }

        public void HandleUserResponseWhenClosing(EventArgs args, ServiceEventArgs closingEventArgs)
        {
        }


        /// <summary>
        /// The current state is stored in the arguments before the move to WaitingUserResponse.
        /// Through the setter, that move runs the handler synchronously, and the handler can set
        /// closingResponse on myArgs. The value it holds afterwards is logged and returned. For
        /// CancelCloseAndCloseDevice, the state is reverted first.
        /// </summary>
        public ClosingResponseType OnClosing(ClosingActionType action, EventArgs args)
        {
            Log("- started.");
            ServiceEventArgs myArgs = new ServiceEventArgs();

            myArgs.ClosingAction = action;
            myArgs.PrevState = this.State;
            this._eventArgs = myArgs;

            State = ServiceState.WaitingUserResponse;

            Log(string.Format("response({0})", myArgs.closingResponse.ToString()));

            if(myArgs.closingResponse == ClosingResponseType.CancelCloseAndCloseDevice)
            {
                CancelClose();
            }

            return myArgs.closingResponse;
        }

        /// <summary>
        /// Puts _state back to _prevState unless that is Closing, Closed or WaitingUserResponse. It
        /// writes the field directly, bypassing the lock and the callback, so no handler hears the
        /// reversion. After OnClosing, _prevState is the state from before WaitingUserResponse.
        /// </summary>
        public void CancelClose()
        {
            Log("");
            if ((_prevState != ServiceState.Closing) && (_prevState != ServiceState.Closed) && (_prevState != ServiceState.WaitingUserResponse))
            {
                _state = _prevState;
            }
        }

        /// <summary>
        /// Disposing only moves the state to WillBeDisposed through the setter, so the handler is
        /// notified.
        /// </summary>
        public void Dispose()
        {
            Log("");
            State = ServiceState.WillBeDisposed;
        }
        #endregion
        #region C : Method : Protected
        /// <summary>
        /// Each entry is prefixed with the display name and the current state, both read without
        /// the lock.
        /// </summary>
        protected void Log(string msg)
        {
            OBRARENLogger.Log(string.Format("{0} {1} {2}", DisplayName, _state, msg), 3);
        }

        /// <summary>
        /// Like Log, but without the state, and with the given stack trace appended after the
        /// message.
        /// </summary>
        protected void ExecptionLog(string msg, string stackTrace)
        {
            OBRARENLogger.Log(string.Format("{0} {1} {2}", DisplayName, msg, stackTrace), 3);
        }

        protected delegate void SimpleThread();

        #endregion

        public virtual void ReloadMetadata()
        { }
    }
}
