/*
 * Runs a file-backed PIMS data service: it keeps the loaded data in _data, tracks a ServiceState
 * under a lock, and reports each change made through the State setter to a callback, marshalled
 * onto the WPF application dispatcher when one exists. Saving asks a derived class for a temp file
 * of raw data through MakeOriginalDataTempFile, optionally packs it with GZip or a ZLib archive,
 * and writes it through StreamCrypto with a HeaderData header into _filePath. The Load* methods go
 * the other way: they read the header, return Locked on a wrong password, decrypt and unpack into
 * a per-instance temp folder, and pass the result to a virtual loadOriginal* method that a derived
 * class overrides. RequestLoadData and RequestSaveData run the virtual DoLoadingWork and
 * DoSavingWork on a BackgroundWorker, and CancelAllRequests stops that work and chooses the
 * resulting state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Kies.Common.Multimedia;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.Locale;
using System.Threading;
using System.IO;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface;

using ZipStore;
using System.ComponentModel;
using ZLibNet;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{    
    /// <summary>
    /// T is the type of the loaded or to-be-saved object; the base class never inspects it, it only
    /// stores it in _data and returns it from GetItems.
    /// </summary>
    public class PimsLocalServiceBase<T> : IService, IDisposable, ISupportsCancellation, IReportsProgress
    {        
        #region Fields

        /// <summary>
        /// Public and returned as-is by GetItems; in this class only the data constructor assigns
        /// it.
        /// </summary>
        public T _data;                 // save, load 대상 데이터
        /// <summary>
        /// Guards reads and writes of _state and _prevState inside the State property; CancelClose
        /// and the failure branches of the setter assign _state outside it.
        /// </summary>
        protected object _lock = new object();

        /// <summary>
        /// Read and written through State under _lock; Log reads this field directly, without the
        /// lock.
        /// </summary>
        protected ServiceState _state;  // 현재 상태
        /// <summary>
        /// Updated by the State setter only when the state being left is not Loading or Saving, so
        /// after a load or save it still holds the state from before the run; CancelClose, the
        /// setter's Failed handling and CancelAllRequests fall back to it.
        /// </summary>
        private ServiceState _prevState; // 직전 상태
        /// <summary>
        /// Backing field of OnStateChangedHandler; it may be null, and then state changes are only
        /// logged.
        /// </summary>
        protected OnStateChanged _stateChanged;  // 상태가 변경되었을대 호출되는 콜백
        /// <summary>
        /// Set whenever the state becomes Loading or Saving and by CancelBackgroundWork; reset when
        /// a load or save is requested.
        /// </summary>
        protected AutoResetEvent _autoResetEvent;
        /// <summary>
        /// The one argument object passed to every state-change callback; it keeps whatever was
        /// last assigned (closing info, error details, cancel reason) until something replaces it.
        /// </summary>
        protected EventArgs _eventArgs;
        protected IDeviceProfile _deviceProfileForApp = null;
        protected IDeviceProfile _deviceProfileForDevice = null;
        protected IPimsProfile _pimsProfile = null;        

        /// <summary>
        /// Receives the password from the file constructor; the load methods read a fresh
        /// HeaderData from the file instead of using this one.
        /// </summary>
        public HeaderData _header = new HeaderData();
        protected TwoPhoneModeType _twoPhoneMode;
        protected bool _twoPhoneSupport;
        protected bool _twoPhoneService;
        protected bool _isSupportedDevice = true;
        protected string _modelName = string.Empty;
        protected StorageLocationType _storageLocation = StorageLocationType.Local;
        protected SIMType _simType = SIMType.SIM;
        protected WidgetListViewStyle _viewType;

        //secure파일 경로 및 이름
        protected string _filePath = null;

        /// <summary>
        /// Set to true when cleanup after SaveZipAndEncryptFile() throws, or when any step of the
        /// ZLib save overload throws; nothing in this class sets it back to false.
        /// </summary>
        public bool IsZipEncryptFileComputerErrorSave = false;

        /// <summary>
        /// Backing field for PimsTempFileFolder, filled on first use.
        /// </summary>
        private string _pimsTempFileFolder = null;

        #endregion

        public bool IsCanPrivacyUnlock
        {
            get
            {
                return true;
            }
        } 
        public bool IsSupportAsyncObex { get; set; }
        public IDeviceHelper DeviceHelper { get; set; }
        public IPrivacyLock PrivacyLcok { get; set; }

        public IDataContainer DataProvider
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public PROFILECATEGORY_DEVICE ProfileCategory
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public string LongDisplayName
        {
            get 
            { 
                return DisplayName; 
            }
        }

        /// <summary>
        /// Alias for FilePassword, so each read opens the file and parses its header again.
        /// </summary>
        public string CurrentFilePassword
        {
            get
            {
                return FilePassword;
            }
        }

        #region Initialize (Constructors etc.)

        /// <summary>
        /// File constructor: the state is not assigned here, so it keeps the enum's default value
        /// until Initialize or a request changes it. The password given here becomes InputPassword,
        /// which the load methods compare against the header password.
        /// </summary>
        public PimsLocalServiceBase(string filePath, string password, OnStateChanged stateChanged)
		{
			_filePath = filePath;
            _stateChanged = stateChanged;
            ModelName = string.Empty;
            _header.password = password;
            InputPassword = password;
            IsDevice = false;
			_autoResetEvent = new AutoResetEvent(false);
			_autoResetEvent.Reset();
		}

        /// <summary>
        /// Data constructor: the object already holds its data, so the state goes straight to
        /// Loaded through the setter, which also calls the callback passed in.
        /// </summary>
        public PimsLocalServiceBase(T data, OnStateChanged stateChanged)
        {
            _data = data;
            _stateChanged = stateChanged;
            State = ServiceState.Loaded;
        }

        public override string ToString()
        {
            if (!String.IsNullOrEmpty(DisplayName)) return DisplayName;
            return base.ToString();
        }

        #endregion

        public void Initialize()
        {
            State = ServiceState.Ready; ;  // Ready 상태로 신호만 보낸다. 실제 데이터 Load는 하지 않는다.
        }

        #region Data Handling (save, load etc.)

        // 로딩의 단순화를 위해 모든 load 가능한 객체는 이 메소드를 기본으로 가지고 있다.
        // 이 메소드는 default implementation을 가지고 있고, 필요시 override 해 쓸 수 있다.
        public virtual object GetItems()
        {
            return _data;
        }

        public virtual int GetOtherModeItemCount()
        {
            // Returns -1 unless a derived service overrides it; the group variant below does the
            // same.
            return -1;
        }

        public virtual int GetOtherModeGroupItemCount()
        {
            return -1;
        }

        public virtual void ReLoadDrive(IDeviceConnection con)
        {
            return;
        }

        #endregion

        public void HandleUserResponseWhenClosing(EventArgs args, ServiceEventArgs closingEventArgs)
        {            
        }

        public ClosingResponseType OnClosing(ClosingActionType action, EventArgs args)
        {
            // The closing handshake runs through the callback: the ServiceEventArgs is stored in
            // _eventArgs, the State setter passes it to OnStateChangedHandler, and whatever
            // closingResponse the handler writes into it is read back afterwards.
            Log("- started.");
            
            // Closing 이벤트를 통지하다.
            ServiceEventArgs ev = new ServiceEventArgs();
            ev.ClosingAction = action;
            // Captured before the switch to Closing so the handler can see which state the service
            // was in.
            ev.PrevState = this.State;            
            _eventArgs = ev;
            
            // 현재상태를 closing으로 바꾼다.
            State = ServiceState.Closing;                        

            Log(string.Format("response({0})", ev.closingResponse.ToString()));

            // 통지받에 유저로부터 closing에 대한 요청이나 취소요청이 전달된다.
            if (ev.closingResponse == ClosingResponseType.Cancel)
            {
                // 그럴 경우, 이 객체는 직전 상태로 복귀한다.
                CancelClose();                                
            }
            
            // If no handler changed it, the default closingResponse of ServiceEventArgs is
            // returned.
            return ev.closingResponse;
        }

        public void CancelClose()
        {
            // Writes _state directly, so no callback fires for the restore. Example: Loaded, then
            // OnClosing sets Closing with _prevState Loaded, and a cancel restores Loaded; if
            // _prevState were Saving, Loading or Closing the state would stay Closing.
            Log("");
            // 데이터처리가 불가능한 경우에는 복귀하지 않는다. 화면만 바뀌었을때만, 원래 상태로 돌아간다.
            if (_prevState != ServiceState.Saving && _prevState != ServiceState.Loading && _prevState != ServiceState.Closing)
                _state = _prevState;
        }

        public void Dispose()
        {
            Log("");
            // Moves to Closed and notifies; OnLoadingSavingWorkCompleted checks for Closed and
            // then leaves the worker as it is.
            State = ServiceState.Closed;
        }

        protected void Log(string msg)
        {
            // Each line carries the display name and the current state; the level argument 3 is
            // passed to KiesLogger unchanged.
            KiesLogger.Log(String.Format("[KIES]{0} {1} {2}", DisplayName, _state.ToString(), msg), 3);
        }

        protected void ExecptionLog(string msg, string stackTrace)
        {
            // Same prefix as Log but without the state, followed by the message and a stack trace.
            KiesLogger.Log(String.Format("[KIES]{0} {1} {2}", DisplayName, msg, stackTrace), 3);
        }

		virtual public string DisplayName
		{
            // Defaults to the bare file name, which also names the temp folder and prefixes every
            // log line.
            get { return FileName; }
		}

        public int DeviceConnectionID
        {
            get
            {
                return -1;
            }
        }

        public IDeviceConnection DeviceConnection
        {
            get
            {
                return null;
            }
        }

        public bool IsSupportedDevice
        {
            get { return _isSupportedDevice; }
        }

		virtual public string FileName
		{
			get
			{
				// Path.GetFileName returns null when _filePath is null, as it is after the data
				// constructor.
				return Path.GetFileName(_filePath);
			}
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
            get { return _deviceProfileForApp; }
        }

        public IDeviceProfile DeviceProfileForDevice
        {
            get { return _deviceProfileForDevice; }
        }

        virtual public IPimsProfile PIMSProfile
        {
            get { return _pimsProfile; }
        }

		public string ModelName
		{
			get { return _modelName; }
			set { _modelName = value; }
		}

		virtual public string FilePassword
		{
			get 
            {
                // Each read opens the file with a new StreamCrypto, parses the header and returns
                // its password; on any exception the error is logged and an empty string is
                // returned, so empty means either no password or an unreadable header.
                FileInfo fileInfo = new FileInfo(_filePath);
                StreamCrypto cryptor = null;

                try
                {
                    cryptor = new StreamCrypto(_filePath);
                    cryptor.Initialize();   
                    HeaderData hdr = cryptor.GetHeaderData();
                    cryptor.Close();
                    return hdr.password;
                }
                catch (Exception ex)
                {
                    Log(ex.Message + ex.StackTrace);
                }
                return string.Empty;    
            }
		}

        #region Event Handling (onChange, onClosing)

        public ServiceState State
        {
            get
            {
                ServiceState state;
                // Copies _state under the same lock the setter takes, so a read does not
                // interleave with the setter's locked update of _state and _prevState.
                lock (_lock)
                {
                    state = _state;
                }
                return state;
            }

            protected set
            {
                // Steps: record the previous state, store the new one and signal the event under
                // the lock, then run the callback outside the lock, then undo a Failed state.
                Log("- started");

                // 상태를 변경한다.
                lock (_lock)
                {
                    // Leaving Loading or Saving does not overwrite _prevState, so it keeps the
                    // state from before the run. Example: Ready to Loading sets _prevState to
                    // Ready; Loading to Loaded leaves it at Ready, not Loading.
                    switch (_state)
                    {
                        case ServiceState.Loading:
                        case ServiceState.Saving:
                            break;
                        default:
                            _prevState = _state;
                            break;
                    }
                    _state = value;

                    switch (value)  // 락 내부에서 특정 상태에 대한 처리가 있다.
                    {
                        case ServiceState.Loading:
                        case ServiceState.Saving:
                            // Entering Loading or Saving signals the auto-reset event;
                            // RequestLoadData and RequestSaveData reset it around starting the
                            // worker.
                            _autoResetEvent.Set();
                            break;
                    }  // switch
                }  // lock

                // onchange 를 callback
                try
                {
                    InvokeOnStateChangeCallback();
                }
                catch (Exception ex)
                {
                    Log(ex.ToString());
                    // If the callback throws, the state is reported once more as Failed with the
                    // exception in _eventArgs, then _state goes back to _prevState with no further
                    // callback; these writes are made outside the lock.
                    ServiceEventArgs ev = new ServiceEventArgs();
                    ev.err = SerivceErrorReason.Unknown;
                    ev.errExcetion = ex;

                    _eventArgs = ev;

                    _state = ServiceState.Failed;
                    InvokeOnStateChangeCallback();  //  onchange 를 다시 통지

                    _state = _prevState;            // 예외 발생시 원래 상태로 복귀
                    Log("-finished.");
                    return ;
                    
                }

                // After a normal callback a Failed state is not kept: it becomes None when the
                // previous state was Ready, otherwise the previous state, with no extra callback.
                // Example: Ready to Failed notifies Failed and then leaves None; Loaded to Failed
                // notifies Failed and then returns to Loaded.
                if (_state == ServiceState.Failed)
                {
                    if (_prevState == ServiceState.Ready)
                        _state = ServiceState.None;
                    else
                        _state = _prevState;    // 이전 유효 상태 설정.
                }
                Log("-finished.");

            }
        }

        protected ServiceState PrevState
        {
            // Exposes _prevState to derived classes; CancelAllRequests uses it to choose the state
            // after a user cancel.
            get { return _prevState; }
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
                // Unknown is replaced by NormalView on the first read and stored, so later reads
                // return NormalView even without a set.
                if (_viewType == WidgetListViewStyle.Unknown)
                    _viewType = WidgetListViewStyle.NormalView;
                return _viewType;
            }
            set
            {
                _viewType = value;
            }
        }

        public bool IsDevice { get; set; }

        private void InvokeOnStateChangeCallback()
        {
            // The state is copied before dispatching so the handler receives the value at the time
            // of the call, even if _state changes before the delegate runs.
            ServiceState currentState = _state;

            // WindowsBase.dll 에 의존하는 코드라, App 외부에서 실행되는 상태에서는 System.Windows.Application.Current가 null이된다. NULL 는 검사가 필요하다.
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null
                    && System.Windows.Threading.Dispatcher.CurrentDispatcher != Application.Current.Dispatcher )
            {
                // From a thread other than the application dispatcher's, Dispatcher.Invoke runs
                // the handler on the UI thread and blocks this call until the handler returns.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, 
                    new Action(
                        delegate 
                        {
                            if (OnStateChangedHandler != null)
						    OnStateChangedHandler(this, currentState, _eventArgs); 

                        }
                        )
                    );  // onchange callback함수를 호출한다.
            }
            else
            {
                // Outside a WPF application (Application.Current is null) or when already on its
                // dispatcher thread, the handler runs directly on the calling thread.
                if (OnStateChangedHandler != null)
                    OnStateChangedHandler(this, currentState, _eventArgs);  // onchange callback함수를 호출한다.
            }
        }

        public OnStateChanged OnStateChangedHandler
        {
            get { return _stateChanged; }
            set { _stateChanged = value; }
        }

        #endregion // ~IService interface

        public OnNotify OnNotifyHandler { get; set; }

        public string PhoneNumber 
        {
            get { return "010-1234-5678(Test)"; }
        }

        public bool IsStandAlone { get; set; }

        /// <summary>
        /// The password the user entered; the load methods compare it with the header password, and
        /// the save methods write it into the header.
        /// </summary>
        public string InputPassword { get; set; }

        public int MergedNumber { get; set; }

        public object DiaryResult { get; set; }

        private IDevice Device { get; set; }

        public virtual void ReloadMetadata()
        {
            return;
        }

        #region last modified Item & metadata 반영 확인용
        public bool IsLastModifiedTimeStampDiff
        {
            get
            {
                return false;
            }
        }

        public void ResetIsLastModifiedTimeStampDiff()
        {
        }
        #endregion

        virtual public string _oldDBVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// _currentDBVersion and _superKey go into the header written by the save methods; their
        /// setters are private and this class does not assign them, so a derived class supplies the
        /// values by overriding the getters.
        /// </summary>
        virtual public string _currentDBVersion
        {
            get;
            private set;
        }

        virtual public string _superKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Decides whether SaveZipAndEncryptFile() compresses: only GZip triggers MakeZippingFile,
        /// and the value is also written into the header.
        /// </summary>
        public virtual ZipType FileZipType
        {
            get;
            private set;
        }

        #region PC 저장
        /// <summary>
        /// Compress & Encrypt Save
        /// </summary>
        public void SaveZipAndEncryptFile()
        {
            // A null stream from MakeOriginalDataTempFile (the base default) skips both zipping
            // and encryption and leaves only the cleanup, so nothing is written to _filePath.
            Stream dataStream = MakeOriginalDataTempFile();
            Stream zippedDataStream = dataStream;
            // When the type is not GZip, the raw stream is encrypted directly and both variables
            // point at the same stream; closing it twice then has no further effect, and the
            // second delete finds no file.
            if (FileZipType == ZipType.GZip && dataStream != null)
                zippedDataStream = MakeZippingFile(dataStream);    // Zipping Process

            // Reports 50 of 100 remaining between packing and encryption.
            UpdateProgressMessage(50);
            if (zippedDataStream != null)
                SaveEncryptionFile(zippedDataStream, _filePath);   // Encription Process
            try
            {
                if (dataStream != null)
                    dataStream.Close();
                if (zippedDataStream != null)
                    zippedDataStream.Close();

                // Temp files are found through FileStream.Name, so streams of other types are
                // closed but no file is deleted for them.
                if (dataStream is FileStream)
                {
                    string dataFilePath = (dataStream as FileStream).Name;
                    if (!string.IsNullOrEmpty(dataFilePath) && File.Exists(dataFilePath))
                        File.Delete(dataFilePath);
                }
                if (zippedDataStream is FileStream)
                {
                    string zippedFilePath = (zippedDataStream as FileStream).Name;
                    if (!string.IsNullOrEmpty(zippedFilePath) && File.Exists(zippedFilePath))
                        File.Delete(zippedFilePath);
                }
            }
            catch (Exception ex)
            {
                Log(String.Format("메모리 정리 및 TempFile삭제하다 예외발생 : {0}", ex.ToString()));
                IsZipEncryptFileComputerErrorSave = true;
            }
        }

        /// <summary>
        /// calendar, messages 의 G-Sync를 Zlib으로 저장해야 한다.
        /// </summary>
        /// <param name="type"></param>
        public void SaveZipAndEncryptFile(String type)
        {
            // The data file is closed first because Zipper reads it, or its whole folder, from
            // disk rather than through the stream.
            Stream dataStream = MakeOriginalDataTempFile();

            try 
            {
                if (dataStream != null)
                    dataStream.Close();

                Zipper zipper = new Zipper();                
                zipper.ZipFile = this.PimsTempFileFolder + "\\ZipFile.zip";
                String TargetForlder = "";

                if (dataStream is FileStream)
                {
                    // The type is compared upper-cased. For SNOTE and CALENDAR the body file name
                    // in the path is replaced with *.*, so every file next to it is archived; for
                    // example <folder>\snote_body.xml becomes <folder>\*.*. Other types archive
                    // only the data file.
                    if (type.ToUpper() == "SNOTE")
                    {
                        TargetForlder = (dataStream as FileStream).Name.Replace("snote_body.xml", "*.*");
                    }
                    else if (type.ToUpper() == "CALENDAR")
                    {
                        TargetForlder = (dataStream as FileStream).Name.Replace("splanner_body.xml", "*.*");
                    }
                    else
                    {
                        TargetForlder = (dataStream as FileStream).Name;
                    }

                    zipper.ItemList.Add(new string[] { TargetForlder });
                    zipper.PathInZip = enPathInZip.DefaultLevel;
                    // Recurse with DefaultLevel paths includes subfolders; the archive is written
                    // to ZipFile.zip inside the instance temp folder.
                    zipper.Recurse = true;
                    zipper.Zip();
                }

                // The archive is reopened as a file, encrypted with ZLib recorded in the header
                // whatever FileZipType says, and then deleted.
                FileStream zippedDataStream = new FileStream(zipper.ZipFile, FileMode.Open);

                UpdateProgressMessage(50);
                if (zippedDataStream != null)
                {                    
                    SaveEncryptionFileZLib(zippedDataStream, _filePath);
                    zippedDataStream.Close();

                    System.IO.File.Delete(zipper.ZipFile);
                }   // Encryption Process                
            }
            catch (Exception ex)
            {
                // Any failure in this overload sets the flag and is rethrown, whereas the other
                // overload only flags cleanup errors and swallows them.
                Log(String.Format("메모리 정리 및 TempFile삭제하다 예외발생 : {0}", ex.ToString()));
                IsZipEncryptFileComputerErrorSave = true;
                throw;
            }
        }

        public virtual System.IO.Stream MakeOriginalDataTempFile()
        {
            // Derived services override this to write their data into a temp file and return it
            // open; the base returns null, which makes SaveZipAndEncryptFile() write nothing.
            return null;
        }

        private void UpdateProgressMessage(int remainedCount)
        {
            if (this == null) return;
            // Reads the handler set through the explicit IReportsProgress property, not the public
            // OnNotifyHandler; the two properties have separate storage.
            OnNotify notifyHandler = ((IReportsProgress)this).OnNotifyHandler;
            if (notifyHandler != null)
            {
                ServiceEventArgs eventArgs = new ServiceEventArgs();
                // Progress uses a fixed scale of 100, with remainedActionCount as the part still
                // to do: 50 means half done, 0 means finished.
                eventArgs.totalActionCount = 100;
                eventArgs.remainedActionCount = remainedCount;

                notifyHandler(this, eventArgs);
            }
        }

        private Stream MakeZippingFile(System.IO.Stream dataStream)
        {
            // Returns the input unchanged for ZipType.None; any other type is GZip-compressed,
            // though the caller only calls this for GZip.
            if (FileZipType == ZipType.None) return dataStream;

            // The compressed copy goes to a random file in the temp folder; the using closes the
            // writer before the file is reopened for reading, and the caller deletes it after
            // encryption.
            string tempFilePath = string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName());
            using (Stream outputZippedDataStream = new FileStream(tempFilePath, FileMode.Create))
            {
                try
                {
                    GZip.Zip(dataStream, outputZippedDataStream);
                }
                catch (Exception ex)
                {
                    Log(String.Format("Zip 중 예외발생 : {0}", ex.ToString()));
                    throw;
                }
            }
            return new FileStream(tempFilePath, FileMode.Open);
        }

        private void SaveEncryptionFile(Stream dataStream, string saveFilePath)
        {
            StreamCrypto cryptor = null;

            try
            {
                //encript는 var9에서 사용하지 않으므로, 
                //var8에서는 파일명이 보일경우 null, 없을 경우 empty 표시해야 한다.
                cryptor = new StreamCrypto(saveFilePath);
                // The header carries the DB version, the user's input password, the super key, a
                // null fourth argument and the zip type; on load, InputPassword is compared
                // against this stored password.
                HeaderData hdr = new HeaderData(_currentDBVersion, InputPassword, _superKey, null, this.FileZipType);
                // A false return is turned into InvalidDataException so every failure leaves
                // through the same log-and-rethrow path; the finally closes the cryptor either
                // way.
                if (cryptor.SaveToFileStream(hdr, dataStream) == false)
                {
                    throw new System.IO.InvalidDataException();
                }
            }
            catch (Exception ex)
            {
                Log(String.Format("crypto 중 예외발생 : {0}", ex.ToString()));
                throw;
            }
            finally
            {
                if (cryptor != null)
                    cryptor.Close();
            }
        }

        private void SaveEncryptionFileZLib(FileStream dataStream, string saveFilePath)
        {
            StreamCrypto cryptor = null;

            try
            {
                //encript는 var9에서 사용하지 않으므로, 
                //var8에서는 파일명이 보일경우 null, 없을 경우 empty 표시해야 한다.
                cryptor = new StreamCrypto(saveFilePath);
                // Same as SaveEncryptionFile, except the header always records ZLib as the zip
                // type.
                HeaderData hdr = new HeaderData(_currentDBVersion, InputPassword, _superKey, null, ZipType.ZLib);
                if (cryptor.SaveToFileStream(hdr, dataStream) == false)
                {
                    throw new System.IO.InvalidDataException();
                }
            }
            catch (Exception ex)
            {
                Log(String.Format("crypto 중 예외발생 : {0}", ex.ToString()));
                throw;
            }
            finally
            {
                if (cryptor != null)
                    cryptor.Close();
            }
        }
        #endregion

        #region part2
		/// <summary>
		/// Calender, Memo는 secure 파일의 경우 GZip으로 압축해제, 일반 파일의 경우 바로 decrypt
		/// Contact, Message는 secure 파일 여부와 상관없이 바로 decrypt
		/// </summary>
		/// <param name="zipType"></param>
		/// <param name="dataStream"></param>
		/// <example> test code 
		/// AddressBook ab = new AddressBook(HeaderData headerData, MemoryStream loadedStream);
		/// </example>
		virtual public ServiceState loadOriginalData(HeaderData headerData, Stream dataStream)
		{
            // The base returns Failed, which the Load methods pass through, so a derived class has
            // to override this to parse the decrypted stream.
            return ServiceState.Failed;
		}

        //CenvexsCardDB 관련 작업.
        virtual public ServiceState loadOriginalvCardData(HeaderData headerData, ArrayList fileList)
        {
            // Receives the list of extracted CONTACT.BIN and GROUPBULK.BIN paths from the SPBA
            // loader; the base returns Failed.
            return ServiceState.Failed;
        }

        //calender vcalender 병합->보여주기
        virtual public ServiceState loadOriginalvCalendarData(HeaderData headerData, ArrayList fileList)
        {
            // Called by LoadZipAndEncryptFileForSSCA with the same kind of file list; the base
            // returns Failed.
            return ServiceState.Failed;
        }

        // vcfrevamp7, vcal200 분리
        #region Load secure file(Calendar, Memo) & check file is secure or not
        /// <summary>
        /// Secure파일을 Load 한다. 
        /// </summary>
        /// <returns></returns>
        public ServiceState LoadZipAndEncryptFile(ref string headerVer)
        {
            // Returns Locked on a password mismatch, Failed when an exception escapes or
            // loadOriginalData returns Failed, and Loaded for any other loader result.
            ServiceState state = ServiceState.None;
            StreamCrypto cryptor = null;
            FileStream dataStream = null;
            string tempFilePath = "";
            try
            {
                cryptor = new StreamCrypto(_filePath);
                cryptor.Initialize();               // Header를 참고하여 암호화 처리를 초기화 한다.
                HeaderData hdr = cryptor.GetHeaderData();

                // A file counts as plain and unencrypted only when every header field is null and
                // the zip type is None; then the file itself is opened and passed to
                // loadOriginalData.
                bool bIsKiesScurityFile = true;
                if (hdr.guiTemplete == null && hdr.password == null && hdr.superKey == null
                   && hdr.version == null && hdr.zipType == ZipType.None)
                    bIsKiesScurityFile = false;

                if (bIsKiesScurityFile)
                {
                    // headerVer is written only when the version contains Kies3.0 or Kies4.0;
                    // otherwise the caller's value stays.
                    if (hdr.version.Contains("Kies3.0") || hdr.version.Contains("Kies4.0")) headerVer = hdr.version;
                }

                // Secure files decrypt into a random temp file, while plain files reuse _filePath;
                // this is why the finally deletes tempFilePath only when it differs from
                // _filePath.
                tempFilePath = bIsKiesScurityFile ? string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName()) : _filePath;
                dataStream = new FileStream(tempFilePath, FileMode.OpenOrCreate);   // Temp File

                if (bIsKiesScurityFile)
                {
                    // 암호가 파일에 저장되어 있는 경우, 암호를 체크하여 Locked 상태로 반환한다.
                    if (!String.IsNullOrEmpty(hdr.password))
                    {
                        // A null or empty stored password means no check; otherwise InputPassword
                        // must match it exactly (ordinal, case-sensitive), or Locked is returned
                        // before anything is decrypted, and the finally still closes and deletes
                        // the temp file.
                        if (InputPassword == null || !hdr.password.Equals(InputPassword))
                        {
                            ServiceEventArgs p = new ServiceEventArgs();
                            p.Password = hdr.password;
                            return ServiceState.Locked;
                        }
                    }


                    // Zip Format을 참조하여, GZip일 경우, 압축해제, 없을 경우 그대로
                    if (hdr.zipType != ZipType.None)
                    {
                        #region zip Format

                        string unzipFilePath = string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName());
                        FileStream outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.Create);
                        // The decrypted payload goes into a second random file, which one of up to
                        // three attempts then unpacks into dataStream.
                        cryptor.LoadStream(outputUnzipDataStream);
                        
                        try
                        {
                            try
                            {
                                // First attempt: treat the payload as a GZip stream and inflate it
                                // straight into dataStream.
                                GZip.unZip(outputUnzipDataStream, dataStream);
                            }
                            catch
                            {
                                outputUnzipDataStream.Close();
                                dataStream.Close(); dataStream.Dispose(); 

                                // Second attempt: close both streams, let ZLibNet extract every
                                // entry into the temp folder, and use the first .xml file
                                // Directory.GetFiles finds there.
                                ZLibNet.UnZipper unZip = new UnZipper();
                                unZip.Destination = PimsTempFileFolder; 
                                unZip.IfFileExist = enIfFileExist.DoNothing;
                                unZip.ItemList.Add(new string[] { "*.*" });
                                unZip.Recurse = true;
                                unZip.ZipFile = unzipFilePath;
                                unZip.UnZip();

                                String[] temp = Directory.GetFiles(unZip.Destination,"*.xml");
                                if (File.Exists(temp[0])) dataStream = new FileStream(temp[0], System.IO.FileMode.Open);

                            }
                        }
                        catch
                        {
                            // Third attempt, reached when the ZLibNet path also throws: reopen the
                            // payload as a zip with ZipStorer, extract every entry and use the
                            // last entry ending in .xml; a failure here is only logged.
                            dataStream.Close(); dataStream.Dispose();
                            try
                            {
                                outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.OpenOrCreate);

                                string ssavtemp = string.Empty;
                                ZipStorer zip = ZipStore.ZipStorer.Open(outputUnzipDataStream, FileAccess.Read);

                                zip.EncodeUTF8 = true;
                                List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                                foreach (ZipStorer.ZipFileEntry entry in dir)
                                {
                                    // Entry names are turned into bytes with code page 437 and
                                    // decoded with the system default encoding before extraction;
                                    // for plain ASCII names such as contact.xml this changes
                                    // nothing. GetPathInTempFolder throws for names that resolve
                                    // outside the temp folder.
                                    String filePath = System.Text.Encoding.Default.GetString(System.Text.Encoding.GetEncoding(437).GetBytes(entry.FilenameInZip));
                                    zip.ExtractFile(entry, GetPathInTempFolder(filePath));
                                    if (Path.GetExtension(entry.FilenameInZip).ToUpper() == ".XML")
                                    {
                                        ssavtemp = GetPathInTempFolder(entry.FilenameInZip);
                                    }
                                }
                                zip.Close();
                                outputUnzipDataStream.Close();
                                dataStream = new FileStream(ssavtemp, FileMode.Open);
                            }
                            catch (Exception ex)
                            {
                                Log("[LoadUnzipAndDecrypt]unzip 에러" + ex.ToString());
                            }
                        }
                        // The payload file is closed and deleted on every path that reaches this
                        // point; extracted entries remain in the temp folder.
                        outputUnzipDataStream.Close();
                        outputUnzipDataStream.Dispose();
                        File.Delete(unzipFilePath);                            
                        #endregion
                    }
                    else
                    {
                        // Secure files without a zip type are decrypted straight into dataStream,
                        // except header version 0.95, whose dataStream is passed on as the newly
                        // created temp file without decrypting into it.
                        if (hdr.version != "0.95")
                            cryptor.LoadStream(dataStream);  // GZip을 사용하지 않는 경우 그대로 decrypt (calendar, memo)
                    }
                }

                // Progress goes to 50 before parsing and to 0 after the try completes; the early
                // Locked and Failed returns skip the final report.
                UpdateProgressMessage(50);
                state = loadOriginalData(hdr, dataStream);
                // hdr is local, so overwriting its password with InputPassword is visible only to
                // whatever loadOriginalData kept a reference to.
                hdr.password = InputPassword;
                if (state != ServiceState.Failed)
                    state = ServiceState.Loaded;
            }
            catch (Exception ex)
            {
                Log(String.Format("SPB파일 Load중 실패 : {0}", ex.ToString()));
                return ServiceState.Failed;
            }
            finally
            {
                if (dataStream != null) dataStream.Close();
                if (cryptor != null) cryptor.Close();
                // The temp file is deleted only when it is not the user's own file, which means
                // only for secure files.
                if(!_filePath.Equals(tempFilePath)) if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
            }
            
            UpdateProgressMessage(0);
            return state;
        }


        public ServiceState LoadEncryptFileForEBK(ref string bkFilePath)
        {
            ServiceState state = ServiceState.None;
            StreamCrypto cryptor = null;
            try
            {
                cryptor = new StreamCrypto(_filePath);
                cryptor.Initialize();                                
                string fileName = Path.GetFileName(_filePath);

                string tempFilePath = this.PimsTempFileFolder + "\\MTpUtil";
                if (!Directory.Exists(tempFilePath))
                    Directory.CreateDirectory(tempFilePath);
                tempFilePath = string.Format("{0}\\{1}", tempFilePath, "temp" + fileName);
                
                // FileMode.Create overwrites a file left by an earlier run with the same name.
                FileStream dataStream = new FileStream(tempFilePath, FileMode.Create);   // Temp File
                cryptor.LoadStream(dataStream);
                dataStream.Close();
                dataStream.Dispose();
                
                UpdateProgressMessage(50);

                // Failed only when the decrypted file did not appear; an existing but empty file
                // still counts as Loaded.
                if (!File.Exists(tempFilePath))
                    state = ServiceState.Failed;

                bkFilePath = tempFilePath;
                if (state != ServiceState.Failed)
                    state = ServiceState.Loaded;
            }
            catch (Exception ex)
            {
                Log(String.Format(".ebk파일 Load중 실패 : {0}", ex.ToString()));
                return ServiceState.Failed;
            }
            finally
            {
                if (cryptor != null) cryptor.Close();
            }
            
            UpdateProgressMessage(0);
            return state;
        }

        //GSYNC
        public ServiceState LoadZipAndEncryptFileForSPBA(ref string headerVer)
        {
            // Same header and password handling as LoadZipAndEncryptFile, but headerVer is always
            // set, and a zipped payload is always read as a zip archive of which only CONTACT.BIN
            // and GROUPBULK.BIN are kept and passed to loadOriginalvCardData as a list of paths.
            ServiceState state = ServiceState.None;
            StreamCrypto cryptor = null;
            FileStream dataStream = null;
            string tempFilePath = "";
            try
            {
                cryptor = new StreamCrypto(_filePath);
                cryptor.Initialize();               // Header를 참고하여 암호화 처리를 초기화 한다.
                HeaderData hdr = cryptor.GetHeaderData();

                bool bIsKiesScurityFile = true;
                if (hdr.guiTemplete == null && hdr.password == null && hdr.superKey == null
                   && hdr.version == null && hdr.zipType == ZipType.None)
                    bIsKiesScurityFile = false;

                headerVer = hdr.version;
                tempFilePath = bIsKiesScurityFile ? string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName()) : _filePath;
                dataStream = new FileStream(tempFilePath, FileMode.OpenOrCreate);   // Temp File
                ArrayList zipfiles = new ArrayList();

                if (bIsKiesScurityFile)
                {
                    // 암호가 파일에 저장되어 있는 경우, 암호를 체크하여 Locked 상태로 반환한다.
                    if (!String.IsNullOrEmpty(hdr.password))
                    {
                        if (InputPassword == null || !hdr.password.Equals(InputPassword))
                        {
                            ServiceEventArgs p = new ServiceEventArgs();
                            p.Password = hdr.password;
                            return ServiceState.Locked;
                        }
                    }


                    // Zip Format을 참조하여, GZip일 경우, 압축해제, 없을 경우 그대로
                    if (hdr.zipType != ZipType.None)
                    {
                        #region zip Format

                        string unzipFilePath = string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName());
                        FileStream outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.Create);
                        cryptor.LoadStream(outputUnzipDataStream);

                        try
                        {
                            // The decrypt writer is closed and the file reopened, so ZipStorer
                            // reads a fresh stream that starts at position 0.
                            outputUnzipDataStream.Close();
                            outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.OpenOrCreate);

                            ZipStorer zip = ZipStore.ZipStorer.Open(outputUnzipDataStream, FileAccess.Read);
                            
                            zip.EncodeUTF8 = true;
                            List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                            foreach (ZipStorer.ZipFileEntry entry in dir)
                            {
                                String filePath = System.Text.Encoding.Default.GetString(System.Text.Encoding.GetEncoding(437).GetBytes(entry.FilenameInZip));
                                zip.ExtractFile(entry, GetPathInTempFolder(filePath));
                                // Names are compared upper-cased, so contact.bin also matches;
                                // every other extracted entry is deleted right away.
                                if (entry.FilenameInZip.ToUpper() == "CONTACT.BIN" || entry.FilenameInZip.ToUpper() == "GROUPBULK.BIN")
                                {
                                    zipfiles.Add(GetPathInTempFolder(entry.FilenameInZip));
                                }
                                else
                                {
                                    File.Delete(GetPathInTempFolder(entry.FilenameInZip));
                                }
                            }
                            zip.Close();
                            outputUnzipDataStream.Close();
                        }
                        catch (Exception ex)
                        {
                            // Unzip errors are only logged; loading continues with whatever paths
                            // were collected, possibly none, and the finally removes the payload
                            // file.
                            Log("[LoadUnzipAndDecrypt]unzip 에러" + ex.ToString());
                        }
                        finally
                        {
                            outputUnzipDataStream.Close();
                            outputUnzipDataStream.Dispose();
                            File.Delete(unzipFilePath);
                        }
                        #endregion
                    }
                }

                UpdateProgressMessage(50);
                // For plain files and for secure files without a zip type, the list is empty.
                state = loadOriginalvCardData(hdr, zipfiles);
                hdr.password = InputPassword;
                if (state != ServiceState.Failed)
                    state = ServiceState.Loaded;
            }
            catch (Exception ex)
            {
                Log(String.Format("SPB파일 Load중 실패 : {0}", ex.ToString()));
                return ServiceState.Failed;
            }
            finally
            {
                if (dataStream != null) dataStream.Close();
                if (cryptor != null) cryptor.Close();
                // Same cleanup rule as the other loaders: the random temp file is deleted, and the
                // user's plain file is kept.
                if (!_filePath.Equals(tempFilePath)) if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
            }

            UpdateProgressMessage(0);
            return state;
        }

        //GSYNC vcalender 모드
        public ServiceState LoadZipAndEncryptFileForSSCA(ref string headerVer)
        {
            // Same flow as the SPBA loader, including the CONTACT.BIN/GROUPBULK.BIN filter, except
            // that the list goes to loadOriginalvCalendarData and failures are logged as SSCA.
            ServiceState state = ServiceState.None;
            StreamCrypto cryptor = null;
            FileStream dataStream = null;
            string tempFilePath = "";
            try
            {
                cryptor = new StreamCrypto(_filePath);
                cryptor.Initialize();               // Header를 참고하여 암호화 처리를 초기화 한다.
                HeaderData hdr = cryptor.GetHeaderData();

                bool bIsKiesScurityFile = true;
                if (hdr.guiTemplete == null && hdr.password == null && hdr.superKey == null
                   && hdr.version == null && hdr.zipType == ZipType.None)
                    bIsKiesScurityFile = false;

                headerVer = hdr.version;
                tempFilePath = bIsKiesScurityFile ? string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName()) : _filePath;
                dataStream = new FileStream(tempFilePath, FileMode.OpenOrCreate);   // Temp File
                ArrayList zipfiles = new ArrayList();

                if (bIsKiesScurityFile)
                {
                    // 암호가 파일에 저장되어 있는 경우, 암호를 체크하여 Locked 상태로 반환한다.
                    if (!String.IsNullOrEmpty(hdr.password))
                    {
                        if (InputPassword == null || !hdr.password.Equals(InputPassword))
                        {
                            ServiceEventArgs p = new ServiceEventArgs();
                            p.Password = hdr.password;
                            return ServiceState.Locked;
                        }
                    }


                    // Zip Format을 참조하여, GZip일 경우, 압축해제, 없을 경우 그대로
                    if (hdr.zipType != ZipType.None)
                    {
                        #region zip Format

                        string unzipFilePath = string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName());
                        FileStream outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.Create);
                        cryptor.LoadStream(outputUnzipDataStream);

                        try
                        {
                            outputUnzipDataStream.Close();
                            outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.OpenOrCreate);

                            ZipStorer zip = ZipStore.ZipStorer.Open(outputUnzipDataStream, FileAccess.Read);

                            zip.EncodeUTF8 = true;
                            List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                            foreach (ZipStorer.ZipFileEntry entry in dir)
                            {
                                String filePath = System.Text.Encoding.Default.GetString(System.Text.Encoding.GetEncoding(437).GetBytes(entry.FilenameInZip));
                                zip.ExtractFile(entry, GetPathInTempFolder(filePath));
                                if (entry.FilenameInZip.ToUpper() == "CONTACT.BIN" || entry.FilenameInZip.ToUpper() == "GROUPBULK.BIN")
                                {
                                    zipfiles.Add(GetPathInTempFolder(entry.FilenameInZip));
                                }
                                else
                                {
                                    File.Delete(GetPathInTempFolder(entry.FilenameInZip));
                                }
                            }
                            zip.Close();
                            outputUnzipDataStream.Close();
                        }
                        catch (Exception ex)
                        {
                            Log("[LoadUnzipAndDecrypt]unzip 에러" + ex.ToString());
                        }
                        finally
                        {
                            outputUnzipDataStream.Close();
                            outputUnzipDataStream.Dispose();
                            File.Delete(unzipFilePath);
                        }
                        #endregion
                    }
                }

                UpdateProgressMessage(50);
                state = loadOriginalvCalendarData(hdr, zipfiles);
                hdr.password = InputPassword;
                if (state != ServiceState.Failed)
                    state = ServiceState.Loaded;
            }
            catch (Exception ex)
            {
                Log(String.Format("SSCA파일 Load중 실패 : {0}", ex.ToString()));
                return ServiceState.Failed;
            }
            finally
            {
                if (dataStream != null) dataStream.Close();
                if (cryptor != null) cryptor.Close();
                if (!_filePath.Equals(tempFilePath)) if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
            }

            UpdateProgressMessage(0);
            return state;
        }

        public ServiceState LoadZipAndEncryptFileForSPlanner()
        {
            // Variant of LoadUnzipAndDecrypt: only ZipType.GZip is unpacked, and the zip-archive
            // path is taken only for versions exactly equal to Kies3.0 or Kies4.0; any other zip
            // type is decrypted directly like an unzipped file, and no header version is reported
            // back.
            ServiceState state = ServiceState.None;
            StreamCrypto cryptor = null;
            FileStream dataStream = null;
            string tempFilePath = "";
            try
            {
                cryptor = new StreamCrypto(_filePath);
                cryptor.Initialize();               // Header를 참고하여 암호화 처리를 초기화 한다.
                HeaderData hdr = cryptor.GetHeaderData();

                bool bIsKiesScurityFile = true;
                if (hdr.guiTemplete == null && hdr.password == null && hdr.superKey == null
                   && hdr.version == null && hdr.zipType == ZipType.None)
                    bIsKiesScurityFile = false;

                tempFilePath = bIsKiesScurityFile ? string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName()) : _filePath;
                dataStream = new FileStream(tempFilePath, FileMode.OpenOrCreate);   // Temp File

                if (bIsKiesScurityFile)
                {
                    // 암호가 파일에 저장되어 있는 경우, 암호를 체크하여 Locked 상태로 반환한다.
                    if (!String.IsNullOrEmpty(hdr.password))
                    {
                        if (InputPassword == null || !hdr.password.Equals(InputPassword))
                        {
                            ServiceEventArgs p = new ServiceEventArgs();
                            p.Password = hdr.password;
                            return ServiceState.Locked;
                        }
                    }


                    // Zip Format을 참조하여, GZip일 경우, 압축해제, 없을 경우 그대로
                    if (hdr.zipType == ZipType.GZip)
                    {
                        #region zip Format

                        string unzipFilePath = string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName());
                        FileStream outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.Create);
                        cryptor.LoadStream(outputUnzipDataStream);
                        // Example: version Kies3.0 is read as a zip archive, while version Kies3.5
                        // fails the exact comparison and goes through GZip.unZip.
                        if (hdr.version == "Kies3.0" || hdr.version == "Kies4.0")
                        {
                            try
                            {
                                string ssavtemp = string.Empty;
                                // ZipStorer reads outputUnzipDataStream as it is, without
                                // reopening it; the last .xml entry becomes the new dataStream
                                // after the empty temp stream is closed.
                                ZipStorer zip = ZipStore.ZipStorer.Open(outputUnzipDataStream, FileAccess.Read);

                                zip.EncodeUTF8 = true;
                                List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                                foreach (ZipStorer.ZipFileEntry entry in dir)
                                {
                                    String filePath = System.Text.Encoding.Default.GetString(System.Text.Encoding.GetEncoding(437).GetBytes(entry.FilenameInZip));
                                    zip.ExtractFile(entry, GetPathInTempFolder(filePath));
                                    if (Path.GetExtension(entry.FilenameInZip).ToUpper() == ".XML")
                                    {
                                        ssavtemp = GetPathInTempFolder(entry.FilenameInZip);
                                    }
                                }
                                zip.Close();
                                dataStream.Close();
                                dataStream = new FileStream(ssavtemp, FileMode.Open);

                            }
                            catch (Exception ex)
                            {
                                Log("[Calendar]unzip 에러" + ex.ToString());
                            }
                        }
                        else
                        {
                            // Other GZip payloads are inflated into dataStream; an exception here
                            // is not caught locally and ends the load with Failed.
                            GZip.unZip(outputUnzipDataStream, dataStream);
                        }
                        outputUnzipDataStream.Close();
                        outputUnzipDataStream.Dispose();
                        File.Delete(unzipFilePath);
                        #endregion
                    }
                    else
                    {
                        // Same 0.95 exception as in LoadZipAndEncryptFile; other versions decrypt
                        // straight into dataStream.
                        if (hdr.version != "0.95") cryptor.LoadStream(dataStream);  // GZip을 사용하지 않는 경우 그대로 decrypt (calendar, memo)
                    }
                }

                UpdateProgressMessage(50);
                state = loadOriginalData(hdr, dataStream);
                hdr.password = InputPassword;
                if (state != ServiceState.Failed)
                    state = ServiceState.Loaded;
            }
            catch (Exception ex)
            {
                Log(String.Format("SPB파일 Load중 실패 : {0}", ex.ToString()));
                return ServiceState.Failed;
            }
            finally
            {
                if (dataStream != null) dataStream.Close();
                if (cryptor != null) cryptor.Close();
                if (!_filePath.Equals(tempFilePath)) if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
            }

            UpdateProgressMessage(0);
            return state;
        }

        /// <summary>
        /// Secure파일을 Load 한다. 
        /// </summary>
        /// <returns></returns>
        public ServiceState LoadUnzipAndDecrypt()
        {
            // Same as LoadZipAndEncryptFileForSPlanner, except that the zip-archive branch matches
            // any version containing Kies3 or Kies4 (for example Kies3.5 or Kies4.0), and other
            // versions go through GZip.unZip.
            ServiceState state = ServiceState.None;
            StreamCrypto cryptor = null;
            FileStream dataStream = null;
            string tempFilePath = "";
            try
            {
                cryptor = new StreamCrypto(_filePath);
                cryptor.Initialize();               // Header를 참고하여 암호화 처리를 초기화 한다.
                HeaderData hdr = cryptor.GetHeaderData();

                bool bIsKiesScurityFile = true;
                if (hdr.guiTemplete == null && hdr.password == null && hdr.superKey == null
                   && hdr.version == null && hdr.zipType == ZipType.None)
                    bIsKiesScurityFile = false;

                tempFilePath = bIsKiesScurityFile ? string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName()) : _filePath;
                dataStream = new FileStream(tempFilePath, FileMode.OpenOrCreate);   // Temp File
                

                if (bIsKiesScurityFile)
                {
                    // 암호가 파일에 저장되어 있는 경우, 암호를 체크하여 Locked 상태로 반환한다.
                    if (!String.IsNullOrEmpty(hdr.password))
                    {
                        if (InputPassword == null || !hdr.password.Equals(InputPassword))
                        {
                            ServiceEventArgs p = new ServiceEventArgs();
                            p.Password = hdr.password;
                            return ServiceState.Locked;
                        }
                    }


                    // Zip Format을 참조하여, GZip일 경우, 압축해제, 없을 경우 그대로
                    if (hdr.zipType == ZipType.GZip)
                    {
                        #region zip Format

                        string unzipFilePath = string.Format("{0}\\{1}", PimsTempFileFolder, Path.GetRandomFileName());

                        FileStream outputUnzipDataStream = new FileStream(unzipFilePath, FileMode.Create);
                        cryptor.LoadStream(outputUnzipDataStream);
                        if (hdr.version.Contains("Kies3") || hdr.version.Contains("Kies4"))
                        {
                            try
                            {
                                string ssavtemp = string.Empty;
                                ZipStorer zip = ZipStore.ZipStorer.Open(outputUnzipDataStream, FileAccess.Read);
                                
                                zip.EncodeUTF8 = true;
                                List<ZipStorer.ZipFileEntry> dir = zip.ReadCentralDir();
                                foreach (ZipStorer.ZipFileEntry entry in dir)
                                {
                                    String filePath = System.Text.Encoding.Default.GetString(System.Text.Encoding.GetEncoding(437).GetBytes(entry.FilenameInZip));
                                    zip.ExtractFile(entry, GetPathInTempFolder(filePath));
                                    if (Path.GetExtension(entry.FilenameInZip).ToUpper() == ".XML")
                                    {
                                        ssavtemp = GetPathInTempFolder(entry.FilenameInZip);
                                    }
                                }
                                zip.Close();
                                dataStream.Close();
                                dataStream = new FileStream(ssavtemp, FileMode.Open);
                            }
                            catch (Exception ex)
                            {
                                Log("[LoadUnzipAndDecrypt]unzip 에러" + ex.ToString());
                            }
                        }
                        else
                        {
                            // An exception from this inflate is not caught locally and ends the
                            // load with Failed through the outer catch.
                            GZip.unZip(outputUnzipDataStream, dataStream);
                        }
                        outputUnzipDataStream.Close();
                        outputUnzipDataStream.Dispose();
                        File.Delete(unzipFilePath);
                        #endregion
                    }
                    else
                    {
                        if (hdr.version != "0.95") cryptor.LoadStream(dataStream);  // GZip을 사용하지 않는 경우 그대로 decrypt (calendar, memo)
                    }
                }

                UpdateProgressMessage(50);
                state = loadOriginalData(hdr, dataStream);
                hdr.password = InputPassword;
                if (state != ServiceState.Failed)
                    state = ServiceState.Loaded;
            }
            catch (Exception ex)
            {
                Log(String.Format("SPB파일 Load중 실패 : {0}", ex.ToString()));
                return ServiceState.Failed;
            }
            finally
            {
                if (dataStream != null) dataStream.Close();
                if (cryptor != null) cryptor.Close();
                if (!_filePath.Equals(tempFilePath)) if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
            }

            UpdateProgressMessage(0);
            return state;
        }

        #endregion

        #endregion

        public virtual string PimsTempFileFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_pimsTempFileFolder))
                {
                    _pimsTempFileFolder = string.Format("{0}\\{1}_{2}"
                        , PimsEnvironment._defaultTempFolderPath, FileName.Replace(".", ""), DateTime.Now.ToString("yyyyMMddhhmmss"));
                    if (!Directory.Exists(_pimsTempFileFolder))
                        Directory.CreateDirectory(_pimsTempFileFolder);
                }

                return _pimsTempFileFolder;
            }
        }

        private string GetPathInTempFolder(string entryName)
        {
            // The entry is joined to the temp folder and fully resolved, and the result must still
            // start with the folder path plus a separator, compared case-insensitively. Example:
            // ..\x.xml resolves to the parent folder and throws InvalidDataException naming the
            // entry, while sub\a.xml returns <temp>\sub\a.xml.
            string baseFolder = Path.GetFullPath(PimsTempFileFolder).TrimEnd('\\', '/') + "\\";
            string targetPath = PimsTempFileFolder + "\\" + entryName;
            if (!Path.GetFullPath(targetPath).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException(entryName);
            return targetPath;
        }

        #region Data Handling
        #region Load
        /// <summary>
        /// Holds the BackgroundWorker of the current load or save; each request replaces it and the
        /// completion handler clears it.
        /// </summary>
        protected BackgroundWorker _worker = null;
        protected delegate void SimpleThread();

		/// <summary>
        /// Load를 요구한다.
		/// 
		/// 작업대기
		/// - 해당 서비스는 'Load가 완료'될 때까지 IService객체를 통해 어떠한 view에 대한 요청 처리도 하지 않는다. 
		/// - 밖에서 HasOpenRequests() 함수를 통해 작업이 끝났는지 확인할 수 있다.
        /// 
        /// 비동기, 취소가능
		/// </summary>
		virtual public bool RequestLoadData()  // 작업완료는 onChange 통해서 완료를 통보한다.
        {
            // Always returns true. The worker starts before the state turns Loading, so
            // DoLoadingWork may already be running when the Loading callback fires.
            _worker = new BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(DoLoadingWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnLoadingSavingWorkCompleted);  // 객체 삭제

            // 비동기 실행
            _worker.RunWorkerAsync();
            // Reset clears any earlier signal, and the Loading transition right after it sets the
            // event again.
            _autoResetEvent.Reset();
            this.State = ServiceState.Loading;  // 작업 완료 후 onStateChanged 는 외부에서 호출되어야한다.
            return true;
        }

        #endregion

        #region Save

		/// <summary>
        /// Save를 요구한다.
		/// 
		/// 작업대기
		/// - 해당 서비스는 'Save가 완료'될 때까지 IService객체를 통해 어떠한 view에 대한 요청 처리도 하지 않는다. 
		/// - 밖에서 HasOpenRequests() 함수를 통해 작업이 끝났는지 확인할 수 있다.
        /// 
        /// 비동기, 취소가능
		/// </summary>
        /// 
        /// <param name="obj"></param>
		virtual public SaveFailReason RequestSaveData(object obj)  // 작업완료는 onChange 통해서 완료를 통보한다.
        {
            // Unlike loading, the event is reset before the worker starts. Impossible is returned
            // only if State reads Failed right after the Saving transition; Success means the save
            // was started, not that it finished.
            _worker = new BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(DoSavingWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnLoadingSavingWorkCompleted);  // 객체 삭제

            // 비동기 실행
            _autoResetEvent.Reset();
            _worker.RunWorkerAsync();
            this.State = ServiceState.Saving;
            if (this.State == ServiceState.Failed)
                return SaveFailReason.Impossible;
            return SaveFailReason.Success;
        }

        private void OnLoadingSavingWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Log("");
            // After Dispose (Closed) the worker is left as it is; otherwise the DoLoadingWork and
            // completion handlers are detached and the reference is dropped, so the next request
            // builds a new worker.
            if (this.State == ServiceState.Closed)
                return;

            _worker.DoWork -= new DoWorkEventHandler(DoLoadingWork);
            _worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnLoadingSavingWorkCompleted);  // 객체 삭제
            _worker = null;
        }

        #endregion // Save

        virtual public void RequestCancelData()
        {
            // User as the reason lets CancelAllRequests choose Closed, None or Failed from the
            // current state instead of always choosing Failed.
            ServiceEventArgs evReason = new ServiceEventArgs();
            evReason.err = SerivceErrorReason.User;  // 작업 중단에 대한 원인은 사용자 취소이다.
            CancelAllRequests(evReason);
        }

        /// <summary>
        /// The base loading work is empty; a derived class runs its load here on the
        /// BackgroundWorker's thread.
        /// </summary>
        virtual protected void DoLoadingWork(object sender, DoWorkEventArgs ev)            
        {
        }

        // ev.result에 최종 처리 성공유부 등의 정보를 셋팅한다.
        virtual protected void DoSavingWork(object sender, DoWorkEventArgs ev)
        {
        }

		#region Cancel

		virtual public bool CancelAllRequests(ServiceEventArgs evReason)
        {
            Log("CancelAllRequests!!!");
            // A non-null reason is accepted only in Loading, Saving or Ready. A null reason skips
            // this check, cancels the worker and returns true without changing the state. Example:
            // in state Loaded a reason gives false, while null gives true.
            if (State != ServiceState.Loading && State != ServiceState.Saving && State != ServiceState.Ready && evReason != null)
                return false;   // Loading, Saving 혹은 Ready 상태에서만 cancel 할 수 있다.

            CancelBackgroundWork();

            // Cancelling a save deletes the file at FilePath, and delete errors are ignored; State
            // still reads Saving here because CancelAsync only requests cancellation.
            if (State == ServiceState.Saving && File.Exists(FilePath))
            {
                Log(FilePath + "<-- 삭제됨");
                try
                {
                    File.Delete(FilePath);
                }
                catch (Exception) 
                {
                    // 아무것도 하지 않는다.
                }
            }

            if (evReason == null)   // 이벤트 처리 없이 state정도만 바꾼다.
                return true;

            _eventArgs = evReason;

            // Result: a non-user reason gives Failed; a user cancel with PrevState Ready or Closed
            // gives Closed; otherwise a user cancel while Loading gives None; anything else gives
            // Failed. Example: Ready, then Loading, then a user cancel gives Closed, not None,
            // because PrevState is Ready. A Failed assignment is reported to the callback and then
            // rolled back by the setter.
            if (evReason.err != SerivceErrorReason.User)
            {
                State = ServiceState.Failed;
            }
            else if (PrevState == ServiceState.Ready || PrevState == ServiceState.Closed)
            {
                State = ServiceState.Closed;
            }
            else if (State == ServiceState.Loading)
            {
                State = ServiceState.None;
            }
            else
            {
                State = ServiceState.Failed;
            }
            
            return true;
        }

        virtual protected void CancelBackgroundWork()
        {
            // Only a busy worker is cancelled. CancelAsync just sets CancellationPending, so
            // DoLoadingWork and DoSavingWork have to check it themselves. The finally always sets
            // the event, even when the exception is rethrown, so anything waiting on it is
            // released.
            if (_worker != null && _worker.IsBusy)
            {
                try
                {
                    // DoLoadingWork에 대해 취소 신호를 보낸다.
                    Log("canceled.");
                    if (_worker.WorkerSupportsCancellation == false)
                    {
                        Log("_worker는 마쳤는데, 또 cancle시도!");
                    }
                    _worker.CancelAsync();             // 비동기 작업 실행을 취소시킨다.
                }
                catch (Exception ex)
                {
                    // 취소할 쓰레드가 이미 없다거나, 아직 동기화되지 않은 상태라거나, 뭐시기 뭐시기.
                    Log(ex.ToString());
                    throw ex;
                }
                finally
                {
                    _autoResetEvent.Set();
                }
            }
            else
            {
                Log("not canceled.");
            }
        }
		#endregion  // ~Cancel

		#endregion   // Data Handling

        #region IReportsProgress Members
        /// <summary>
        /// Explicit implementation with its own auto-property storage: UpdateProgressMessage reads
        /// this one, so progress handlers have to be set through an IReportsProgress reference, and
        /// setting the public OnNotifyHandler does not reach it.
        /// </summary>
        OnNotify IReportsProgress.OnNotifyHandler
        {
            get;
            set;
        }


        #endregion

        public String SanitizeXmlString(String xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // Builds a copy that keeps only the characters IsLegalXmlChar accepts; null throws
            // ArgumentNullException and an empty string returns empty. Example: a, U+0001, b, tab
            // gives a, b, tab.
            StringBuilder buffer = new StringBuilder(xml.Length);

            char ch;
            foreach (char tempLoopVar_ch in xml)
            {
                ch = tempLoopVar_ch;
                if (IsLegalXmlChar(ch))
                {
                    buffer.Append(ch);
                }
            }

            return buffer.ToString();
        }

        public Boolean IsLegalXmlChar(int character)
        {
            // Accepts tab, LF, CR and the ranges 0x20–0xD7FF, 0xE000–0xFFFD and 0x10000–0x10FFFF.
            // Example: 0x0B fails both the first and second range checks and is below 0x10000, so
            // false; 0xFFFE is above 0xFFFD and below 0x10000, so false; 0x41 passes the first
            // range check at once.
            if (character != '\t' && character != '\n' && character != '\r')
            {
                if (character < ' ' || character > 0xd7ff)
                {
                    if (character < 0xe000 || character > 0xfffd)
                    {
                        return (character >= 0x10000 && character <= 0x10ffff);
                    }
                }
            }
            return true;
        }
    }
}
