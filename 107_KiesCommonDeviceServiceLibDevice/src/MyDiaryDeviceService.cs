/*
 * Loads and saves a connected device's diary data: schedule, countdown-day and mission records go
 * through three device data providers, and diary, any-log and decoration files are copied to and
 * from the device drives. A load request first checks the device privacy lock. The providers
 * manager then calls ResultOfAllLoad, which starts one thread per kind of data; each thread sets
 * its flag and calls FinishLoad, and the state becomes Loaded only when all four flags are set and
 * nothing was canceled. A save request starts a thread that writes a local mirror database first,
 * sends today and mission changes through provider sessions next, and copies files last, one at a
 * time, waiting on an event that the transfer callback sets. Progress counters are shared fields
 * that are decremented on the UI dispatcher.
 */
using DeviceDataServiceLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.UI;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public partial class MyDiaryDeviceService : PimsDeviceServiceBase<MyDiaryData>
    {
        /// <summary>
        /// Device helper passed to the constructor. It supplies the device model and its connection
        /// list, memory sizes, drive readiness and the file-transfer call that every copy to the
        /// device goes through.
        /// </summary>
        public IDeviceHelper _deviceHelper = null;

        /// <summary>
        /// Set in the finally block of LoadDiaryDataThread whether or not the diary load succeeded.
        /// ReLoadDrive starts an external-memory reload only once this is true.
        /// </summary>
        private bool InternalMemoryLoad { get; set; }

        /// <summary>
        /// Folder under the user's Templates special folder. The constructor creates it when it is
        /// missing.
        /// </summary>
        private String _tempDeviceImagePath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + @"\Quavilor\Kies";

        /// <summary>
        /// Auto-reset event that DiaryFileCallBack sets at the end of each transfer. TransToDevice
        /// waits on it after every TransferToDevice call, so only one file is in flight at a time.
        /// </summary>
        private AutoResetEvent MyDiaryFileTransfer = new AutoResetEvent(false);

        /// <summary>
        /// Created lazily by the save threads when it is still null, and then kept for the rest of
        /// the service's life.
        /// </summary>
        private ServiceEventArgs serviceEvent = null;
        /// <summary>
        /// Diary file loader. LoadDiaryDataThread creates it once and reuses it on later loads, and
        /// RequestCancelData cancels it.
        /// </summary>
        private MyDiaryFileService fileService = null;

        /// <summary>
        /// Providers for missions, calendar schedules and countdown days. They are created only
        /// when a connection exists and the device is supported; otherwise they stay null.
        /// </summary>
        protected DeviceDataProvider _dataProvider_Mission;
        protected DeviceDataProvider _dataProvider_Calendar;
        protected DeviceDataProvider _dataProvider_DDay;

        /// <summary>
        /// Serializes CalendarToDeviceResult, so the progress call and the SaveTodayCount increment
        /// never interleave between provider callbacks.
        /// </summary>
        private Object lockObject = new Object();

        private NotifyProgressHandler _onNotifyProgress;
        /// <summary>
        /// One completion flag per loader thread. RequestLoadData clears them, each loader sets its
        /// own in a finally block, and FinishLoad reports Loaded only when all four are true.
        /// </summary>
        private bool isScheduleLoad = false;
        private bool isDDayLoad = false;
        private bool isMissionLoad = false;

        /// <summary>
        /// Checked by ResultOfAllLoad so that a second diary thread is not started while one is
        /// already running. RequestLoadData clears it.
        /// </summary>
        private bool isDiaryLoading = false;
        private bool isDiaryLoad = false;

        /// <summary>
        /// Data being saved by the active save thread. Both save threads set it from their
        /// argument, and a null or non-MyDiaryData argument ends the thread before anything else
        /// runs.
        /// </summary>
        private MyDiaryData newData = null;
        /// <summary>
        /// Number of files still expected in a transfer pass. It is set to the any-log count plus
        /// the diary count plus the decoration items that have bytes, and DiaryFileCallBack
        /// decrements it once per finished transfer.
        /// </summary>
        private int fileNumber = 0;
        /// <summary>
        /// Drive for the chosen target memory and drive for the other memory. They are set before
        /// each file pass and read by DiaryFileCallBack to map a device path back to the local
        /// staging path.
        /// </summary>
        private string drive = string.Empty;
        private string otherDrive = string.Empty;

        /// <summary>
        /// Incremented once per provider result callback while today items are saved.
        /// </summary>
        private int SaveTodayCount = 0;

        /// <summary>
        /// Set at the end of each provider session for today items. ApplyTodayToDevice(TodayItems)
        /// waits on it once after both kinds have been sent.
        /// </summary>
        private AutoResetEvent ApplyToDevice_ResetEvent_Today = new AutoResetEvent(false);

        /// <summary>
        /// Manual-reset event set when a file job ends.
        /// </summary>
        private ManualResetEvent FileJob = new ManualResetEvent(false);
        /// <summary>
        /// Progress counters shown to the UI. remainCount is decremented on the dispatcher thread
        /// by ProgressUpdate, and TotalCount is passed unchanged to the progress handler.
        /// </summary>
        private int remainCount = 0;
        private int TotalCount = 0;
        private object progressLock = new object();
        private object todayListLock = new object();

        /// <summary>
        /// True while an external-memory diary reload runs. ReLoadDrive ignores new calls while it
        /// is set, and both diary-loaded handlers clear it.
        /// </summary>
        private bool isLoadingExternal = false;
        /// <summary>
        /// Connection passed to ReLoadDrive and read later by ReloadThread on its own thread.
        /// </summary>
        private IDeviceConnection conn = null;
        /// <summary>
        /// Cancel flag read between steps by the loaders and the save threads. Each new load or
        /// save request clears it, and RequestCancelData sets it.
        /// </summary>
        private bool isCanceled = false;
        
        public override IPimsProfile PIMSProfile 
        {
            get 
            {
                return _pimsProfile; 
            }
        }

        /// <summary>
        /// Builds the model name plus optional phone number and SIM slot. For example, state
        /// Loaded, phone "123", SIM storage and SIM type SIM give "M (123/SIM1)". State Ready with
        /// SIM storage gives "M /  (SIM1)", because the " / " suffix has no parenthesis and a new "
        /// (" is opened. A non-SIM type is appended through its enum name.
        /// </summary>
        public string DisplayNameWithSupportMode
        {
            get
            {
                string strDisplayName = ModelName;
                if (State == ServiceState.Ready || State == ServiceState.NotSupport)
                {
                    strDisplayName = strDisplayName + " / ";
                }
                else
                {
                    if (!string.IsNullOrEmpty(PhoneNumber))
                    {
                        strDisplayName += " (";
                        strDisplayName += PhoneNumber;
                    }
                }
                if (StorageLocation == StorageLocationType.SIM)
                {
                    if (strDisplayName.Contains("(") == false)
                    {
                        strDisplayName += " (";
                    }
                    else
                    {
                        strDisplayName += "/";
                    }
                    if (_simType == SIMType.SIM)
                    {
                        strDisplayName += "SIM1";
                    }
                    else
                    {
                        strDisplayName += _simType;
                    }
                }
                // A closing parenthesis is added only when one was opened by the phone number or
                // the SIM part, so the output stays balanced.
                if (strDisplayName.Contains("("))
                {
                    strDisplayName += ")";
                }
                return strDisplayName;
            }
        }

        /// <summary>
        /// Stores the helper, connection and state callback. For a supported device with a
        /// connection, it also creates the three providers in the order mission, calendar,
        /// countdown day, registers each for loading, and creates the data holder. With no
        /// connection or an unsupported device, _data and the providers remain null.
        /// </summary>
        public MyDiaryDeviceService(IDeviceHelper deviceHelper, IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
        {
            _deviceHelper = deviceHelper;
            _deviceConnection = deviceConnection;
            _stateChanged = stateChanged;
            _isSupportDevice = isSupportedDevice;
            IsDevice = true;

            _deviceConnection = deviceConnection;
            if (deviceConnection != null && _isSupportDevice == true)
            {
                // ResultOfAllLoad becomes the callback the providers manager invokes for both
                // per-response progress and the end of a load or save.
                _deviceProviders = new DeviceProvidersManager(ResultOfAllLoad);
                _dataProvider_Mission = DeviceDataProvider.CreateInstance(deviceConnection, "MyDiary_Mission", "MyDiary_Mission", DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_USER_MYDIARY_MISSION, DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_USERDATA_DEFAULT);
                _dataProvider_Mission.Init(deviceConnection);
                _deviceProviders.AddProviderLoad(_dataProvider_Mission);

                _dataProvider_Calendar = DeviceDataProvider.CreateInstance(deviceConnection, "Calendar","Calendar", DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_CALENDAR, DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_CALENDAR);
                _dataProvider_Calendar.Init(deviceConnection);
                _deviceProviders.AddProviderLoad(_dataProvider_Calendar);

                _dataProvider_DDay = DeviceDataProvider.CreateInstance(deviceConnection, "Dday", "Dday", DeviceDataServiceLib.tagDATASTORE.tagDATASTORE_USER_DDAY, DeviceDataServiceLib.tagDATATYPE.tagDATATYPE_USERDATA_DDAY);
                _dataProvider_DDay.Init(deviceConnection);
                _deviceProviders.AddProviderLoad(_dataProvider_DDay);

                // The data holder is tagged with the device model, and its device info is
                // initialized from the helper's device.
                _data = new MyDiaryData(deviceHelper.Device.ModelName);
                _data.DeviceInfo.Initialize(deviceHelper.Device as IDevice);
            }
            // Runs for every construction, supported device or not.
            if (Directory.Exists(_tempDeviceImagePath) == false)
                Directory.CreateDirectory(_tempDeviceImagePath);
        }

        /// <summary>
        /// Finalizer: disposes the three providers when they exist and drops the file service
        /// reference before the base dispose path runs with isDisposing false.
        /// </summary>
        ~MyDiaryDeviceService()
        {
            if (_dataProvider_Mission != null)
            {
                _dataProvider_Mission.Dispose();
                _dataProvider_Mission = null;
            }

            if (_dataProvider_Calendar != null)
            {
                _dataProvider_Calendar.Dispose();
                _dataProvider_Calendar = null;
            }

            if (_dataProvider_DDay != null)
            {
                _dataProvider_DDay.Dispose();
                _dataProvider_DDay = null;
            }
            if (fileService != null)
                fileService = null;
            Dispose(false);
        }

        /// <summary>
        /// Returns a clone of the loaded data, so callers cannot change the service's copy. It
        /// throws unless the state is Loaded or Saved.
        /// </summary>
        public override object GetItems()
        {
            if (State != ServiceState.Loaded && State != ServiceState.Saved)
            {
                throw new InvalidOperationException("DB isn't loaded yet!");
            }
            return _data.Clone();
        }


        public override int GetItemCount()
        {
            return base.GetItemCount();
        }

        public override int GetOtherModeItemCount()
        {
            return base.GetOtherModeItemCount();
        }

        #region Service, Action 요청

        /// <summary>
        /// Starts an asynchronous load. It returns false when a load or save is already running. It
        /// returns true after only switching to Locked when the privacy lock is on. Otherwise it
        /// clears data and flags and asks the providers manager to load, whose end callback
        /// launches the loader threads.
        /// </summary>
        public override bool RequestLoadData()
        {
            PrivacyLock PrivacyLock = new PrivacyLock(_deviceConnection);
            try
            {
                isCanceled = false;
                isDiaryLoading = false;
                if (State == ServiceState.Loading || State == ServiceState.Saving)
                {
                    return false;
                }

                // The lock check runs only when the privacy lock initializes. If initialization
                // fails, loading goes ahead as if unlocked.
                if (PrivacyLock.Init(_deviceConnection))
                {
                    // Either the place lock or the task-manager lock is enough to block loading.
                    if (PrivacyLock.CheckPrivacyLock(PrivacyLockType.MyPlace) || PrivacyLock.CheckPrivacyLock(PrivacyLockType.TaskManager))
                    {
                        Log("Mydiary is Locked.");
                        // Keeps the lock object on the service. The local is set to null
                        // afterwards so the finally block does not de-initialize it a second time.
                        this.PrivacyLcok = PrivacyLock;
                        State = ServiceState.Locked;

                        PrivacyLock.DeInit();
                        PrivacyLock = null;
                        return true;
                    }
                    else
                    {
                        PrivacyLock.DeInit();
                    }
                }

                // Data and all four completion flags are reset before the providers start, because
                // FinishLoad reads those flags as each loader ends.
                _data.Init();
                isMissionLoad = false;
                isDDayLoad = false;
                isScheduleLoad = false;
                isDiaryLoad = false;
                _deviceProviders.ProcessProviderLoadData();
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            finally
            {
                if (PrivacyLock != null)
                {
                    PrivacyLock.DeInit();
                    PrivacyLock = null;
                }
            }
            // Reached whenever the method did not return early, including after a caught
            // exception, so the state shows Loading even if the provider request failed.
            State = ServiceState.Loading;
            return true;
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
        }

        public override void OnDispose()
        {
            base.OnDispose();
        }
        /// <summary>
        /// Starts ApppyChangeToPhoneThread on a new STA thread with the given data and sets the
        /// state to Saving. Success is returned as soon as the thread starts, and the outcome
        /// arrives later as a state change. While a load or save runs it returns None without
        /// starting anything.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            Log("");
            try
            {
                isCanceled = false;
                if (State == ServiceState.Loading || State == ServiceState.Saving)
                {
                    return SaveFailReason.None;
                }

                Thread trd = new Thread(new ParameterizedThreadStart(ApppyChangeToPhoneThread));
                trd.SetApartmentState(ApartmentState.STA);
                trd.Start(obj);
                // State is set after Start, so the worker thread may already be running when
                // Saving is recorded.
                State = ServiceState.Saving;
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }

            return SaveFailReason.Success;
        }

        /// <summary>
        /// Synchronous save of only today and mission changes, on the caller's thread, with no
        /// mirror database write and no file copying. Returns Impossible when the argument is not
        /// MyDiaryData, and None while busy.
        /// </summary>
        public SaveFailReason RequestSaveDB(object obj)
        {
            Log("");
            try
            {
                isCanceled = false;
                if (State == ServiceState.Loading || State == ServiceState.Saving)
                {
                    return SaveFailReason.None;
                }
                MyDiaryData diaryData = obj as MyDiaryData;
                if (diaryData == null)
                {
                    return SaveFailReason.Impossible;
                }
                ApplyTodayToDevice(diaryData.TodayList);
                ApplyMissionToDevice(diaryData.MissionList);
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }

            return SaveFailReason.Success;
        }


        #endregion Service,Action 요청

        #region ErrorMag 처리
        /// <summary>
        /// Has an empty body, so every catch block that calls it ends with the exception discarded.
        /// </summary>
        private void WriteError(Exception ex)
        {
        }
        #endregion ErrorMag 처리

        /// <summary>
        /// Sets the cancel flag in every state. Only while loading does it also stop the file
        /// service, cancel provider requests and return to Ready. A running save only sees the flag
        /// at its next check.
        /// </summary>
        public override void RequestCancelData()
        {
            try
            {
                isCanceled = true;
                if (State == ServiceState.Loading)
                {
                    if (fileService != null)
                    {
                        fileService.Cancel();
                    }

                    _deviceProviders.CancelAllRequest();
                    State = ServiceState.Ready;
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Saves today and mission changes without the mirror-database step or file copying. It
        /// finishes through Completed, with Save on success or DontSave after an exception.
        /// </summary>
        private void ApplyChangeToDB_Thread(object obj)
        {
            // Clears the base class event before new work starts, so an earlier signal cannot
            // carry over.
            _autoResetEvent.Reset();
            newData = null;
            MyDiaryData org = _data;
            newData = obj as MyDiaryData;
            if (this.newData == null) return;
            if (serviceEvent == null) serviceEvent = new ServiceEventArgs();
            try
            {
                MyDiaryData devicediary = new MyDiaryData();
                DataMerge(newData, out devicediary);

                if (this.isCanceled == false)
                {
                    if (this.newData.TodayList.Count > 0)
                    {
                        ApplyTodayToDevice(this.newData.TodayList);
                    }
                }
                if (this.isCanceled == false)
                {
                    if (this.newData.MissionList.Count > 0)
                    {
                        ApplyMissionToDevice(this.newData.MissionList);
                    }
                }
                Completed(ServiceResponseType.Save);
            }
            catch(Exception ex)
            {
                WriteError(ex);
                Completed(ServiceResponseType.DontSave);
            }
        }

        /// <summary>
        /// Sets the same operation mode on every today, mission, diary and any-log item. Decoration
        /// items are left unchanged.
        /// </summary>
        private void ModeChange (MyDiaryData data, OperationMode changeMode)
        {
            foreach (TodayItem item in data.TodayList)
            {
                item.Mode = changeMode;
            }

            foreach (Mission item in data.MissionList)
            {
                item.Mode = changeMode;
            }

            foreach (DiaryItem item in data.DiaryList)
            {
                item.Mode = changeMode;
            }

            foreach (AnyLogItem item in data.AnyLogList)
            {
                item.Mode = changeMode;
            }
        }

        /// <summary>
        /// Starts every progress counter at the item count of the data being saved. Progress then
        /// counts down from that figure as ProgressUpdate runs.
        /// </summary>
        private void InitProgress(MyDiaryData item)
        {
            TotalCount = item.ItemsCount;
            remainCount = item.ItemsCount;
            _totalActionCount = item.ItemsCount;
            _remainedResponse = item.ItemsCount;
            _onNotifyProgress = new NotifyProgressHandler(OnNotifyProgress);
        }

        /// <summary>
        /// Save worker. The order is mirror database, today items, missions, then files. The mirror
        /// step writes the record IDs that the today provider calls then send. Each later step is
        /// skipped once cancel is set. The local staging folders are always removed at the end,
        /// even after an error.
        /// </summary>
        private void ApppyChangeToPhoneThread(object obj)
        {
            _autoResetEvent.Reset();
            newData = null;
            MyDiaryData org = _data;
            newData = obj as MyDiaryData;
            if (this.newData == null) return;
            if (serviceEvent == null) serviceEvent = new ServiceEventArgs();
            try
            {
                #region [backup add]
                MyDiaryData devicediary = new MyDiaryData();
                DataMerge(newData, out devicediary);
                #endregion [backup add]

                // Counters must be set before any step calls ProgressUpdate, which decrements
                // remainCount.
                InitProgress(this.newData);
                // New today items get their record IDs here from the mirror database insert.
                // ApplyTodayToDevice then sends those IDs to the device.
                ApplyMirrorDM(this.newData);
                
                if (this.isCanceled == false)
                {
                    if (this.newData.TodayCount > 0)
                    {
                        ApplyTodayToDevice(this.newData.TodayList);
                    }
                }
                if (this.isCanceled == false)
                {
                    if (this.newData.MissionList.Count > 0)
                    {
                        ApplyMissionToDevice(this.newData.MissionList);
                    }
                }

                if (this.isCanceled == false)
                {
                    // File copying runs only when there are diaries, any-logs or decorations. In
                    // that branch TransToDevice sets Saved itself and Completed is not called.
                    if (this.newData.DiaryCount > 0 || this.newData.AnylogCount > 0 || this.newData.TodayDecoList.Count > 0)
                    {
                        TransToDevice(this.newData, GetDeviceConnection(DeviceConnection, this.newData.TargetMemory), this.newData.TargetMemory);
                    }
                    else
                    {
                        // Cancel was checked just above, so only Save is reached here. Completed
                        // sets Saved for either type.
                        if (this.isCanceled)
                            Completed(ServiceResponseType.Cancel);
                        else
                            Completed(ServiceResponseType.Save);
                    }
                }
                else
                {
                    if (this.isCanceled)
                        Completed(ServiceResponseType.Cancel);
                    else
                        Completed(ServiceResponseType.Save);
                }
                
            }
            catch (Exception ex)
            {
                WriteError(ex);
                Completed(ServiceResponseType.DontSave);
            }
            finally
            {
                // Runs on success, failure and cancel alike, so the local staging copies never
                // outlive the save.
                DeleteFolder();
            }
        }

        // 여기랑!! 똑같은 작업을!! 하는거다!!
        private void ApplyMirrorDM(MyDiaryData data)
        {
            // Today
            foreach (TodayItem item in data.TodayList)
            {
                // Inserts write a new mirror record and keep its ID on the countdown-day or
                // calendar part of the item, chosen by item type. Updates go to
                // ApplyTodayToMirrorDB. Deletes and unchanged items are skipped here.
                if (OperationMode.Insert == item.Mode)
                {
                    if (item.Type == TodayType.DDay)
                        item.DDay.RecordID = InsertTodayToMirrorDB(item);
                    else
                    item.Calendar.RecordID = InsertTodayToMirrorDB(item);
                }
                else if (OperationMode.Update == item.Mode)
                {
                    ApplyTodayToMirrorDB(item);
                }
            }

            // Mission
            SaveMissionImage(data.MissionList);

            // The mission ID comes from the loaded data, not from the data being saved. With no
            // loaded missions, the mirror mission update is skipped.
            int ID = GetCurrentMissionID();
            if (ID < 0) return;

            ApplyMissionToMirrorDB(data.MissionList, ID);
        }

        /// <summary>
        /// Returns the drive of the connection chosen for the memory type. It reads Drive directly,
        /// so it relies on GetDeviceConnection finding a connection.
        /// </summary>
        private string GetPath(MemoryType targetMemoryType)
        {
            IDeviceConnectionInfo TargetConnection = GetDeviceConnection(DeviceConnection, targetMemoryType);
            return TargetConnection.Drive;
        }
        
        /// <summary>
        /// Counts the decoration items that carry file bytes. Items without bytes are not
        /// transferred and are left out of fileNumber.
        /// </summary>
        private int GetTodayDecoFile(TodayDecoItems items)
        {
            int count = 0;

            foreach (TodayDecoItem item in items)
            {
                if (item.fileByte != null)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Starts the same transfers as TransToDevice without waiting on MyDiaryFileTransfer, so
        /// several transfers can be outstanding at once. Its diary source paths and device folder
        /// names use a different layout from TransToDevice.
        /// </summary>
        private void CreateDefaultDirectory(MyDiaryData addDiary, IDeviceConnection dc, MemoryType memorytype)
        {
            Int64 freeMemory = 0;
            Int64 totalMemory = 0;
            string driveLetter = string.Empty;
            drive = GetDrive(dc, memorytype);
            // For Internal, driveLetter is the internal drive. For External, driveLetter is
            // otherDrive, which is again the internal drive. Decoration files therefore always go
            // to internal memory.
            if (memorytype == MemoryType.Internal)
            {
                otherDrive = GetDrive(dc, MemoryType.External);
                driveLetter = this.drive;
            }
            else
            {
                otherDrive = GetDrive(dc, MemoryType.Internal);
                driveLetter = this.otherDrive;
            }
            _deviceHelper.GetMemorySize(dc, ref freeMemory, ref totalMemory);
            // Example: 2 any-logs, 3 diaries and 1 decoration with bytes give fileNumber 6, which
            // DiaryFileCallBack counts down to zero.
            fileNumber = addDiary.AnylogCount + addDiary.DiaryCount + GetTodayDecoFile(addDiary.TodayDecoList); 

            ExecCallback fileCallback = new ExecCallback(DiaryFileCallBack);

            TodayDecoItem item = new TodayDecoItem();
            TodayDecoItems items = new TodayDecoItems();
            if (addDiary.TodayDecoList.Count > 0)
                item = addDiary.TodayDecoList[0];
            foreach (TodayDecoItem deco in addDiary.TodayDecoList)
            {
                if (deco.fileByte != null)
                {
                    _deviceHelper.TransferToDevice(
                       dc,
                       new string[] { MyDiaryData.localMyDiaryFilePath + @"\today" + @"\" + deco.GetFileName() },
                       driveLetter + MyDiaryData.deviceMyDiaryFilePath + @"\today",
                       string.Empty,
                       fileCallback,
                       TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);
                }
            }

            foreach (DiaryItem diary in addDiary.DiaryList)
            {
                if (diary.fileByte != null)
                {
                    // Pads the month to two digits: month 3 becomes "03", while month 12 stays
                    // "12".
                    string strMonth = diary.Date.Month.ToString();
                    if (strMonth.Length < 2)
                    {
                        strMonth = "0" + diary.Date.Month.ToString();
                    }
                    else
                    {
                        strMonth = diary.Date.Month.ToString();
                    }
                    string strPath;
                    string strOtherPath;
                    // A diary goes to the target drive only while free space there is strictly
                    // greater than its size; otherwise it goes to the other drive. Example: 1000
                    // bytes free and a 400-byte file uses the target drive and leaves 600 counted
                    // as free. Space on the other drive is not checked.
                    if (freeMemory > diary.fileByte.Length)
                    {
                        strPath = string.Format(@"{0}{1}\diary\{2}-{3}", drive, MyDiaryData.deviceMyDiaryFilePath,diary.Date.Year, strMonth);
                        if (System.IO.Directory.Exists(strPath) == false)
                        {
                            System.IO.Directory.CreateDirectory(strPath);
                        }
                        _deviceHelper.TransferToDevice(
                            dc,
                            new string[] { MyDiaryData.localMyDiaryFilePath + @"\diary" + @"\" + diary.GetFileName() },
                            strPath,
                            string.Empty,
                            fileCallback,
                            TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);
                        freeMemory = freeMemory - diary.fileByte.Length;

                    }
                    else
                    {
                        strOtherPath = string.Format(@"{0}{1}\diary\" + @"{2}" + @"-{3}", otherDrive, MyDiaryData.deviceMyDiaryFilePath, diary.Date.Year, strMonth);
                        if (System.IO.Directory.Exists(strOtherPath) == false)
                        {
                            System.IO.Directory.CreateDirectory(strOtherPath);
                        }
                        _deviceHelper.TransferToDevice(
                            dc,
                            new string[] { MyDiaryData.localMyDiaryFilePath + @"\diary" + @"\" + diary.GetFileName() },
                            strOtherPath,
                            string.Empty,
                            fileCallback,
                            TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);
                    }
                }
            }
        }

        /// <summary>
        /// Copies decoration, diary and any-log files from the local staging folder to the device
        /// one by one. Each transfer is followed by a wait on MyDiaryFileTransfer and then a
        /// progress update. Diaries and any-logs fall back to the other drive when the tracked free
        /// space of the target is too small.
        /// </summary>
        private void TransToDevice(MyDiaryData addDiary, IDeviceConnection dc, MemoryType memorytype)
        {
            Int64 freeMemory = 0;
            Int64 totalMemory = 0;
            string driveLetter = string.Empty;
            drive = GetDrive(dc, memorytype);
            if (memorytype == MemoryType.Internal)
            {
                otherDrive = GetDrive(dc, MemoryType.External);
                driveLetter = this.drive;
            }
            else
            {
                otherDrive = GetDrive(dc, MemoryType.Internal);
                driveLetter = this.otherDrive;
            }
            // Free space is read once, and only successful transfers to the target drive reduce
            // the local copy. Files sent to the other drive do not change it.
            _deviceHelper.GetMemorySize(dc, ref freeMemory, ref totalMemory);
            fileNumber = addDiary.AnylogCount + addDiary.DiaryCount + GetTodayDecoFile(addDiary.TodayDecoList); 
            
            ExecCallback fileCallback = new ExecCallback(DiaryFileCallBack);

            TodayDecoItem item = new TodayDecoItem();
            TodayDecoItems items = new TodayDecoItems();
            if (addDiary.TodayDecoList.Count > 0)
                item = addDiary.TodayDecoList[0];
            foreach (TodayDecoItem deco in addDiary.TodayDecoList)
            {
                if (deco.fileByte != null)
                {
                    _deviceHelper.TransferToDevice(
                       dc,
                       new string[] { MyDiaryData.localMyDiaryFilePath + @"\today" + @"\" + deco.GetFileName() },
                       driveLetter + MyDiaryData.deviceMyDiaryFilePath + @"\today",
                       string.Empty,
                       fileCallback,
                       TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);

                    // Blocks until DiaryFileCallBack reports the end of this transfer. If that
                    // callback never arrives, this thread waits indefinitely.
                    MyDiaryFileTransfer.WaitOne();
                }

                // Runs for every decoration item, including those without bytes that were not
                // transferred.
                ProgressUpdate();
            }

            foreach (DiaryItem diary in addDiary.DiaryList)
            {
                if (diary.fileByte != null)
                {
                    string strMonth = diary.Date.Month.ToString();
                    if (strMonth.Length < 2)
                    {
                        strMonth = "0" + diary.Date.Month.ToString();
                    }
                    else
                    {
                        strMonth = diary.Date.Month.ToString();
                    }
                    // strMonth becomes "<year>-<MM>", for example "<year>-03". The same text names
                    // both the device folder and the local staging subfolder the file is read
                    // from.
                    strMonth = diary.Date.Year.ToString() + "-" + strMonth;
                    string strPath;
                    string strOtherPath;
                    if (freeMemory > diary.fileByte.Length)
                    {
                        strPath = string.Format(@"{0}{1}\diary\{2}", drive, MyDiaryData.deviceMyDiaryFilePath, strMonth);
                        if (System.IO.Directory.Exists(strPath) == false)
                        {
                            System.IO.Directory.CreateDirectory(strPath);
                        }
                        _deviceHelper.TransferToDevice(
                            dc,
                            new string[] { MyDiaryData.localMyDiaryFilePath + @"\diary" + string.Format(@"\{0}\", strMonth)  + diary.GetFileName() },
                            strPath,
                            string.Empty,
                            fileCallback,
                            TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);

                        MyDiaryFileTransfer.WaitOne();
                        freeMemory = freeMemory - diary.fileByte.Length;

                    }
                    else
                    {
                        // With no other drive, a diary that does not fit is skipped. It gets no
                        // progress update and no fileNumber decrement.
                        if (string.IsNullOrEmpty(otherDrive))
                            continue;
                        strOtherPath = string.Format(@"{0}{1}\diary" + @"\{2}", otherDrive, MyDiaryData.deviceMyDiaryFilePath, strMonth);
                        if (System.IO.Directory.Exists(strOtherPath) == false)
                        {
                            System.IO.Directory.CreateDirectory(strOtherPath);
                        }
                        _deviceHelper.TransferToDevice(
                            dc,
                            new string[] { MyDiaryData.localMyDiaryFilePath + @"\diary" + string.Format(@"\{0}\", strMonth) + diary.GetFileName() },
                            strOtherPath,
                            string.Empty,
                            fileCallback,
                            TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);

                        MyDiaryFileTransfer.WaitOne();
                    }

                    ProgressUpdate();
                }

            }

            // Any-log files go straight into the anylog folder of the chosen drive, with no month
            // subfolder.
            foreach (AnyLogItem anylogItem in addDiary.AnyLogList)
            {
                if (anylogItem.fileByte != null)
                {
                    if (freeMemory > anylogItem.fileByte.Length)
                    {
                        _deviceHelper.TransferToDevice(
                            dc,
                            new string[] { MyDiaryData.localMyDiaryFilePath + @"\anylog" + @"\" + anylogItem.GetFileName() },
                            drive + MyDiaryData.deviceMyDiaryFilePath + @"\anylog",
                            string.Empty,
                            fileCallback,
                            TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);
                        MyDiaryFileTransfer.WaitOne();
                        freeMemory = freeMemory - anylogItem.fileByte.Length;

                    }
                    else
                    {
                        if (string.IsNullOrEmpty(otherDrive))
                            continue;
                        _deviceHelper.TransferToDevice(
                            dc,
                            new string[] { MyDiaryData.localMyDiaryFilePath + @"\anylog" + @"\" + anylogItem.GetFileName() },
                            otherDrive + MyDiaryData.deviceMyDiaryFilePath + @"\anylog",
                            string.Empty,
                            fileCallback,
                            TransferDeviceSyncFlag.SyncFlag_NO_DEVICE_EVENT_NOTIFICATION);
                        MyDiaryFileTransfer.WaitOne();
                    }

                    ProgressUpdate();
                }
            }
            // Every transfer above has already been waited on one by one, so the pass ends here
            // even when fewer files were sent than fileNumber counted.
            State = ServiceState.Saved;
        }

        /// <summary>
        /// Deletes every subfolder of the local staging path. Files lying directly in that path are
        /// kept. It then removes empty month folders under the device diary folder on both
        /// memories.
        /// </summary>
        private void DeleteFolder()
        {
            if (Directory.Exists(MyDiaryData.localMyDiaryFilePath) == true)
            {
                string[] filelist = Directory.GetDirectories(MyDiaryData.localMyDiaryFilePath);
                foreach (string item in filelist)
                {
                    Directory.Delete(item, true);
                }
            }

            RemoveEmptyFolder(MemoryType.Internal);
            RemoveEmptyFolder(MemoryType.External);
        }

        /// <summary>
        /// Looks one level below the device diary folder and deletes each subfolder that holds no
        /// files directly. It does nothing when the memory has no connection or the folder does not
        /// exist.
        /// </summary>
        private void RemoveEmptyFolder(MemoryType type)
        {
            IDeviceConnection conn = GetDeviceConnection(DeviceConnection, type);
            if (conn == null)
                return;
            string drive = GetDrive(conn, type);
            drive = drive + MyDiaryData.deviceMyDiaryFilePath + @"\diary";
            if (Directory.Exists(drive) == false)
                return;
            string [] dirs = Directory.GetDirectories(drive);
            foreach (string dir in dirs)
            {
                string[] files = Directory.GetFiles(dir);
                if(files.Length == 0)
                    Directory.Delete(dir);
            }            
        }

        /// <summary>
        /// Returns the first device connection that is an internal volume, or a single drive in
        /// mass-storage mode, or null when there is none.
        /// </summary>
        private IDeviceConnection GetInternalDrive()
        {
            IDeviceConnection conn = null;
            foreach (IDeviceConnection dc in _deviceHelper.Device.DeviceConnectionList)
            {
                if ((dc.VolumeInfo == VolumeInfo.eInternal)
                    || (dc.VolumeInfo == VolumeInfo.eSingleDrive && dc.ConnectionMode == ConnectionMode.eUMS))
                {
                    conn = dc;

                    break;
                }
            }
            return conn;
        }

        /// <summary>
        /// Transfer callback. At EndTransfer it rewrites the device path to the local staging path,
        /// deletes the local copy, decrements fileNumber and signals the waiting sender. Example:
        /// "&lt;drive&gt;&lt;device diary path&gt;\diary\x" becomes "&lt;local diary
        /// path&gt;\diary\x". Other statuses are ignored, and it returns true for every call.
        /// </summary>
        private bool DiaryFileCallBack(CallbackInfo callbackInfo)
        {
            if (callbackInfo.Status == CallStatus.EndTransfer)
            {
                string path = callbackInfo.FileInfo.Path;
                if(path.Contains(drive))
                    path = path.Replace(drive + MyDiaryData.deviceMyDiaryFilePath, MyDiaryData.localMyDiaryFilePath);
                else
                    path = path.Replace(otherDrive + MyDiaryData.deviceMyDiaryFilePath, MyDiaryData.localMyDiaryFilePath);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                fileNumber--;

                // Each finished transfer lowers fileNumber by one, and when it reaches zero
                // the state becomes Saved. TransToDevice also sets it after its last transfer.
                if (fileNumber == 0)
                {
                    State = ServiceState.Saved;
                }
                // Set after the bookkeeping, so TransToDevice resumes only once the local copy has
                // been deleted and the count lowered.
                MyDiaryFileTransfer.Set();
            }
            return true;
        }

        /// <summary>
        /// Job-end handler. It logs and sets FileJob in a finally block, so waiters are released
        /// every time it runs.
        /// </summary>
        private void fileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            try
            {
            }
            finally
            {
                WriteLog("End FileJob");
                FileJob.Set();
            }
        }

        #region Finish, Clear etc.
        /// <summary>
        /// Ends a save. The type argument does not affect the result: the state is set to Saved on
        /// this thread and once more through the UI dispatcher.
        /// </summary>
        private void Completed(ServiceResponseType type)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    this.State = ServiceState.Saved;
                }));
                State = ServiceState.Saved;
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Splits the items of one provider by mode and sends them as three sessions in the order
        /// delete, update, insert. Unchanged items are dropped.
        /// </summary>
        private void ApplyTodayToDevice(TodayItems items, DeviceDataProvider _dataProvider, TodayType type)
        {
            TodayItems addItem = new TodayItems();
            TodayItems rmItem = new TodayItems();
            TodayItems changeItem = new TodayItems();
            foreach (TodayItem item in items)
            {
                if (item.Mode == OperationMode.Insert)
                {
                    addItem.Add(item);
                }
                else if (item.Mode == OperationMode.Update)
                {
                    changeItem.Add(item);
                }
                else if (item.Mode == OperationMode.Delete)
                {
                    rmItem.Add(item);
                }
            }
            
            ApplyTodayToDevice(_dataProvider, _dataProvider.DeleteItem, (uint)tagACTIONTYPE.TAG_ACTIONTYPE_DELETE, rmItem, type);
            ApplyTodayToDevice(_dataProvider, _dataProvider.UpdateItem, (uint)tagACTIONTYPE.TAG_ACTIONTYPE_UPDATE, changeItem, type);
            ApplyTodayToDevice(_dataProvider, _dataProvider.SaveItemInDevice, (uint)tagACTIONTYPE.TAG_ACTIONTYPE_INSERT, addItem, type);
        }

        /// <summary>
        /// Shape shared by the provider's DeleteItem, UpdateItem and SaveItemInDevice, so one loop
        /// can drive any of the three actions.
        /// </summary>
        private delegate UInt64 _DeviceDataProvider(uint recordID, ActionResultHandler callBack);
        /// <summary>
        /// Opens a provider session sized to the item count, calls the action once per item with
        /// its countdown-day or calendar record ID, pauses 200 ms after each call, ends the session
        /// and signals the today event. A session is opened and closed even when there are no
        /// items.
        /// </summary>
        private void ApplyTodayToDevice(DeviceDataProvider _deviceDataProvider, _DeviceDataProvider dataProvider, uint actionID, TodayItems items, TodayType type)
        {
            UInt64 session = _deviceDataProvider.StartSession(actionID, (UInt32)items.Count, null);
            
            foreach (TodayItem item in items)
            {
                if (TodayType.DDay == type)
                {
                    dataProvider((uint)item.DDay.RecordID, CalendarToDeviceResult);
                    Thread.Sleep(200);
                }
                else
                {
                    dataProvider((uint)item.Calendar.RecordID, CalendarToDeviceResult);
                    Thread.Sleep(200);
                }
            }
            _deviceDataProvider.EndSession(session, null);
            // Each of the three action calls per provider sets this event. An auto-reset event
            // keeps at most one pending signal, and all sessions finish before the caller waits,
            // so the caller's single wait returns at once.
            ApplyToDevice_ResetEvent_Today.Set();
        }

        /// <summary>
        /// Provider result callback for each today action. It ignores isFinal and only advances
        /// progress and the saved count under lockObject.
        /// </summary>
        private void CalendarToDeviceResult(bool isFinal)
        {
            lock (lockObject)
            {
                ProgressUpdate();
                SaveTodayCount++;
            }
        }

        /// <summary>
        /// Today를 Device에 전송하는 함수 : 3가지 Action으로 적용
        /// </summary>
        private bool ApplyTodayToDevice(TodayItems items)
        {
            
            // An empty list returns before any session is opened or any wait is made.
            if (items.Count == 0)
                return true;
            
            TodayItems schedule_item = new TodayItems();
            TodayItems dday_item = new TodayItems();
            foreach (TodayItem item in items)
            {
                // Insert, Update and Delete items are routed here, split into countdown days and
                // schedules.
                if (OperationMode.Insert == item.Mode)
                {
                    if (item.Type == TodayType.DDay)
                        dday_item.Add(item);
                    else
                        schedule_item.Add(item);                    
                }
                else if (OperationMode.Update == item.Mode || OperationMode.Delete == item.Mode)
                {
                     if (item.Type == TodayType.DDay)
                        dday_item.Add(item);
                     else
                     schedule_item.Add(item);
                }
            }
            
            // Countdown days are sent before schedules. Each call runs its delete, update and
            // insert sessions in turn.
            ApplyTodayToDevice(dday_item, _dataProvider_DDay, TodayType.DDay);
            ApplyTodayToDevice(schedule_item, _dataProvider_Calendar, TodayType.Schedule);

            OBRARENLogger.Log(string.Format("[MyDiary] =================== TodayToDevice End==================="));
            // Then the code pauses 500 ms before returning to the save thread.
            ApplyToDevice_ResetEvent_Today.WaitOne();
            Thread.Sleep(500);

            return true;
        }

        #region Misssion
        /// <summary>
        /// Returns the ID of the first loaded mission, or -1 when none are loaded. Every mission
        /// save and mirror update uses this single ID.
        /// </summary>
        private int GetCurrentMissionID()
        {
            if (_data.MissionList.Count <= 0)
                return -1;
            return _data.MissionList[0].ID;
        }

        /// <summary>
        /// Builds the device path of a mission image and deletes that file if it exists. Slashes
        /// become backslashes and "pcsync\" and "mmda\" segments are removed. Example:
        /// "/a/pcsync/b.jpg" becomes "&lt;system drive&gt;\a\b.jpg". Missions without image bytes
        /// are skipped.
        /// </summary>
        private void DeleteMissionImage(Mission mis)
        {
            try
            {
                IDeviceConnection connInfo = null;
                connInfo = MyDiaryFileService.GetSystemDrive(DeviceConnection);
                string devicePath = MyDiaryFileService.GetDrive(connInfo);

                if (!string.IsNullOrEmpty(mis.ImagePath) && mis.ImageByte != null)
                {
                    mis.ImageFullPath = string.Format(@"{0}{1}", devicePath, mis.ImagePath.Replace("/", "\\").Replace("pcsync\\", "").Replace("mmda\\", ""));

                    FileInfo info = new FileInfo(mis.ImageFullPath);
                    if (Directory.Exists(info.DirectoryName) && info.Exists)
                    {
                        File.Delete(mis.ImageFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Writes one version-2 mission image under a generated file name and updates both path
        /// fields to that name. An updated mission's old file is deleted only when no Insert item
        /// in the list points to the same path.
        /// </summary>
        private Mission SaveMissionImage(Mission mis, MissionItems items)
        {
            try
            {
                IDeviceConnection connInfo = null;
                connInfo = MyDiaryFileService.GetSystemDrive(DeviceConnection);
                string devicePath = MyDiaryFileService.GetDrive(connInfo);

                if (!string.IsNullOrEmpty(mis.ImagePath) && mis.ImageByte != null && mis.Version == 2)
                {
                    mis.ImageFullPath = string.Format(@"{0}{1}", devicePath, mis.ImagePath.Replace("/", "\\").Replace("pcsync\\", "").Replace("mmda\\", ""));

                    FileInfo info = new FileInfo(mis.ImageFullPath);
                    if (!Directory.Exists(info.DirectoryName))
                    {
                        Directory.CreateDirectory(info.DirectoryName);
                    }

                    if (mis.Mode == OperationMode.Update && IsExistImage(mis, items))
                    {
                        File.Delete(mis.ImageFullPath);
                    }
                    // The last path segment is the current file name. Both ImageFullPath and
                    // ImagePath then have that text replaced by the new name.
                    string[] splited = mis.ImageFullPath.Split('\\');
                    string fileName = splited[splited.Length - 1];
                    // The new image name is "mission" + the short date with '-' removed + the time
                    // of day with ':' removed + "_" + the mission index + ".jpg". Only '-', '/' and
                    // ':' are removed, so other separators from the culture's short date format stay
                    // in the name.
                    string newName = @"mission" + mis.WriteDate.ToShortDateString().Replace("-", "").Replace("/", "") + mis.WriteDate.TimeOfDay.ToString().Replace(":", "") + "_" + mis.MissionIndex.ToString() + @".jpg";

                    // Both fields are renamed before the write, so the mission ends up pointing at
                    // the new file.
                    mis.ImageFullPath = mis.ImageFullPath.Replace(fileName, newName);
                    mis.ImagePath = mis.ImagePath.Replace(fileName, newName);

                    ImageHelper.SaveImage(mis.ImageByte, mis.ImageFullPath);
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            return mis;
        }

        /// <summary>
        /// Returns false when an Insert mission in the list has the same full image path, which
        /// keeps the file because a new mission uses it. Returns true otherwise, including for an
        /// empty list.
        /// </summary>
        private bool IsExistImage(Mission item, MissionItems items)
        {
            bool isImageDelete = true;
            for (int i = 0; i < items.Count; i++)
            {
                Mission tmp = items[i];
                if (OperationMode.Insert == tmp.Mode)
                {
                    if (!string.IsNullOrEmpty(tmp.ImageFullPath) && tmp.ImageFullPath.Equals(item.ImageFullPath))
                    {
                        isImageDelete = false;
                        return isImageDelete;
                    }
                }
            }

            return isImageDelete;
        }

        /// <summary>
        /// Has an empty body, so the call from ApplyMissionToDevice changes nothing.
        /// </summary>
        private void ReplaceMissionFileName(MissionItems items)
        {
        }

        /// <summary>
        /// Sends mission changes when any mission is not NonChange. It returns false after cancel
        /// or when no mission ID is loaded. Updates and inserts go in two provider sessions, with a
        /// 200 ms pause after each call. Missions in Delete mode are not sent.
        /// </summary>
        private bool ApplyMissionToDevice(MissionItems items)
        {
            if (isCanceled)
            {
                return false;
            }
            if (items.Count == 0)
            {
                return true;
            }

            bool isModify = false;
            foreach (Mission mis in items)
            {
                if (mis.Mode != OperationMode.NonChange)
                {
                    isModify = true;
                    break;
                }
            }


            if (isModify)
            {
                int ID = GetCurrentMissionID();
                if (ID < 0) 
                    return false;

                ReplaceMissionFileName(items);

                MissionItems add = new MissionItems();
                MissionItems change = new MissionItems();
                foreach (Mission tmp in items)
                {
                    if (OperationMode.Insert == tmp.Mode)
                    {
                        add.Add(tmp);
                    }
                    else if (OperationMode.Update == tmp.Mode)
                    {
                        change.Add(tmp);
                    }
                }

                UInt64 session = 0;
                // Each save call inside the sessions passes the single loaded mission ID, not a
                // value from the mission being iterated.
                session = _dataProvider_Mission.StartSession((UInt32)tagACTIONTYPE.TAG_ACTIONTYPE_UPDATE, (UInt32)add.Count, null);
                {
                    foreach (Mission item in change)
                    {
                        _dataProvider_Mission.SaveItemInDevice((uint)ID, null);
                        Thread.Sleep(200);
                    }
                }
                _dataProvider_Mission.EndSession(session, null);

                session = _dataProvider_Mission.StartSession((UInt32)tagACTIONTYPE.TAG_ACTIONTYPE_INSERT, (UInt32)add.Count, null);
                {
                    foreach (Mission item in add)
                    {
                        _dataProvider_Mission.SaveItemInDevice((uint)ID, null);
                        Thread.Sleep(200);
                    }
                }
                _dataProvider_Mission.EndSession(session, null);

                OBRARENLogger.Log(string.Format("[MyDiary] =================== MissionToDevice End==================="));
            }
            return true;
        }      

        /// <summary>
        /// List version of the mission image save. It deletes whatever file already sits at the
        /// computed path before writing under the new name, with no check for other missions using
        /// that path. Errors are logged with message, stack trace and source, and the remaining
        /// missions are skipped.
        /// </summary>
        private void SaveMissionImage(MissionItems items)
        {
            try
            {
                IDeviceConnection connInfo = null;
                connInfo = MyDiaryFileService.GetSystemDrive(DeviceConnection);
                string devicePath = MyDiaryFileService.GetDrive(connInfo);

                foreach (Mission mis in items)
                {
                    if (!string.IsNullOrEmpty(mis.ImagePath) && mis.ImageByte != null && mis.Version == 2)
                    {
                        mis.ImageFullPath = string.Format(@"{0}{1}", devicePath, mis.ImagePath.Replace("/", "\\").Replace("pcsync\\", "").Replace("mmda\\", ""));

                        FileInfo info = new FileInfo(mis.ImageFullPath);
                        if (!Directory.Exists(info.DirectoryName))
                        {
                            Directory.CreateDirectory(info.DirectoryName);
                        }

                        if (File.Exists(mis.ImageFullPath))
                        {
                            File.Delete(mis.ImageFullPath);
                        }

                        string[] splited = mis.ImageFullPath.Split('\\');
                        string fileName = splited[splited.Length - 1];
                        // Same naming as the single-mission overload: "mission", then the short
                        // date and time of day with separators removed, then "_" and the mission
                        // index, then ".jpg".
                        string newName = @"mission" + mis.WriteDate.ToShortDateString().Replace("-", "").Replace("/", "") + mis.WriteDate.TimeOfDay.ToString().Replace(":", "") + "_" + mis.MissionIndex.ToString() + @".jpg";

                        mis.ImageFullPath = mis.ImageFullPath.Replace(fileName, newName);
                        mis.ImagePath = mis.ImagePath.Replace(fileName, newName);

                        ImageHelper.SaveImage(mis.ImageByte, mis.ImageFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(string.Format("[MyDiary] exToString : {0}", ex.ToString()));
                OBRARENLogger.Log(string.Format("[MyDiary] StackTrace : {0}", ex.StackTrace));
                OBRARENLogger.Log(string.Format("[MyDiary] Source : {0}", ex.Source));
            }
        }
        #endregion Misssion

        /// <summary>
        /// Replaces loaded decoration items date by date. For each incoming date it removes every
        /// loaded item with that date, then it adds back the incoming items marked as added and
        /// clears their mark. Example: incoming dates A, A, B remove all loaded A and B items.
        /// Items with the default date never trigger a removal.
        /// </summary>
        private bool ApplyTodayMemoToDevice(TodayDecoItems items)
        {
            DateTime noneVal = new DateTime();
            foreach (TodayDecoItem item in items)
            {
                if (!noneVal.Equals(item.Date))
                {
                    noneVal = item.Date;
                    // Walks from the end so RemoveAt does not shift items that have not been
                    // checked yet.
                    for (int i = _data.TodayDecoList.Count - 1; i >= 0; i--)
                    {
                        if (_data.TodayDecoList[i].Date.Equals(noneVal))
                        {
                            _data.TodayDecoList.RemoveAt(i);
                        }
                    }
                }
            }

            foreach (TodayDecoItem item in items)
            {
                try
                {
                    if (item.IsAddedDeco==true)
                    {
                        _data.TodayDecoList.Add(item);
                        item.IsAddedDeco = false;
                    }
                }
                catch (Exception ex)
                {
                    WriteError(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Inserts one today item into the mirror database file for this connection and returns the
        /// new record ID, or -1 on failure. The file name pads the connection ID to eight digits:
        /// ID 42 gives "\00000042.dat" under the app data path.
        /// </summary>
        private int InsertTodayToMirrorDB(TodayItem item)
        {
            int nRecord = -1;

            MyDiaryDBHandler db = new MyDiaryDBHandler();
            string filename = string.Format(@"\{0:D8}.dat", _deviceConnection.DeviceConnectionID);
            string path = PimsEnvironment._appDataPath + filename;

            try
            {
                db.OpenDB(path);
                nRecord = db.Insert(item);
            }
            catch (Exception ex)
            {
                Log(ex.Message + ex.StackTrace);
            }
            finally
            {
                // The database is closed in every case, including after a failed open or insert.
                db.CloseDB();
            }

            return nRecord;
        }

        /// <summary>
        /// Applies Update or Delete for one today item to the mirror database and returns the
        /// handler's result. Any other mode, and any failure, returns false.
        /// </summary>
        private bool ApplyTodayToMirrorDB(TodayItem item)
        {
            bool flags = false;

            MyDiaryDBHandler db = new MyDiaryDBHandler();
            string filename = string.Format(@"\{0:D8}.dat", _deviceConnection.DeviceConnectionID);
            string path = PimsEnvironment._appDataPath + filename;

            try
            {
                db.OpenDB(path);

                switch (item.Mode)
                {
                    case OperationMode.Update:
                        flags = db.Update(item);;
                        break;

                    case OperationMode.Delete:
                        flags = db.Delete(item);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message + ex.StackTrace);
            }
            finally
            {
                db.CloseDB();
            }

            return flags;
        }

        /// <summary>
        /// Writes all mission rows to the mirror database under the given mission ID. It returns
        /// false after any exception.
        /// </summary>
        private bool ApplyMissionToMirrorDB(MissionItems items, int ID)
        {
            bool flags = false;
            
            MyDiaryDBHandler db = new MyDiaryDBHandler();
            string filename = string.Format(@"\{0:D8}.dat", _deviceConnection.DeviceConnectionID);
            string path = PimsEnvironment._appDataPath + filename;

            try
            {
                db.OpenDB(path);
                flags = db.UpdateMission(items, ID);
            }
            catch (Exception ex)
            {
                Log(ex.Message + ex.StackTrace);
            }
            finally
            {
                db.CloseDB();
            }

            return flags;
        }
                
        /// <summary>
        /// Restarts provider loading without clearing the diary flag, so a diary already loaded is
        /// not fetched again by ResultOfAllLoad.
        /// </summary>
        private void LoadPimsData()
        {
            try
            {
                isMissionLoad = false;
                isDDayLoad = false;
                isScheduleLoad = false;
                _deviceProviders.ProcessProviderLoadData();
            }
            catch (Exception ex)
            {
                WriteError(ex);
                State = ServiceState.Loaded;
            }
            // Runs after the catch as well, so a Loaded state set by a failure is replaced at once
            // by Loading.
            State = ServiceState.Loading;
        }

        /// <summary>
        /// Reads schedules from the calendar provider and adds them to the today list. The lock is
        /// shared with the countdown-day loader because both threads write the same list. On cancel
        /// the whole list is cleared, including the other loader's items. The flag and FinishLoad
        /// always run, even after an error.
        /// </summary>
        private void LoadScheduleDataThread()
        {
            try
            {
                WriteLog("Start Schedule DataProvider.");

                MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
                List<IDataItem> results = _dataProvider_Calendar.GetDataStream("Schedule", "CALENDAR_EVENT");
                WriteLog(string.Format("Schedule Count={0:d}", results.Count));
                lock (todayListLock)
                {
                    foreach (IDataItem item in results)
                    {
                        if (isCanceled)
                        {
                            _data.TodayList.Clear();
                            break;
                        }
                        myDiaryHelper.AddTodayList(_data, item, TodayType.Schedule);
                        ProgressUpdate();
                    }
                }
                results.Clear();
            }
            catch (Exception ex)
            {
                WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
                WriteLog("End Schedule DataProvider.");
                isScheduleLoad = true;
                FinishLoad();
            }
        }

        /// <summary>
        /// Countdown-day loader, the same as the schedule loader but reading the countdown-day
        /// stream and adding items of countdown-day type under the same lock.
        /// </summary>
        private void LoadDDayDataThread()
        {
            try
            {
                WriteLog("Start DDay DataProvider.");
                MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
                List<IDataItem> results = _dataProvider_DDay.GetDataStream("DDay", "DDAY");
                WriteLog(string.Format("DDay Count={0:d}", results.Count));
                lock (todayListLock)
                {
                    foreach (IDataItem item in results)
                    {
                        if (isCanceled)
                        {
                            _data.TodayList.Clear();
                            break;
                        }
                        myDiaryHelper.AddTodayList(_data, item, TodayType.DDay);
                        ProgressUpdate();
                    }
                }
                results.Clear();
            }
            catch (Exception ex)
            {
                WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
                WriteLog("End DDay DataProvider.");
                isDDayLoad = true;
                FinishLoad();
            }
        }

        /// <summary>
        /// Reads missions into the mission list without a lock, because no other loader writes that
        /// list. It then loads each mission's image bytes from the system drive, using the same
        /// path rewriting as the save side.
        /// </summary>
        private void LoadMissionDataThread()
        {
            try
            {
                WriteLog("Start Mission DataProvider.");
                
                MyDiaryHelper myDiaryHelper = new MyDiaryHelper();
                List<IDataItem> results = _dataProvider_Mission.GetDataStream("Mydiary_Mission", "MYDIARY_MISSION");
                WriteLog(string.Format("Mission Count={0:d}", results.Count));
                foreach (IDataItem item in results)
                {
                    if (isCanceled)
                    {
                        _data.MissionList.Clear();
                        break;
                    }
                    myDiaryHelper.AddMissionList(_data, item);
                    ProgressUpdate();
                }

                IDeviceConnection connInfo = null;
                connInfo = MyDiaryFileService.GetSystemDrive(DeviceConnection);
                string devicePath = MyDiaryFileService.GetDrive(connInfo);
                
                // Runs even after a cancel cleared the list; in that case there is nothing to
                // read.
                foreach (Mission mis in _data.MissionList)
                {
                    if (!string.IsNullOrEmpty(mis.ImagePath))
                    {
                        mis.ImageFullPath = string.Format(@"{0}{1}", devicePath, mis.ImagePath.Replace("/", "\\").Replace("pcsync\\", "").Replace("mmda\\", ""));
                        mis.ImageByte = ImageHelper.ImageToBinary(mis.ImageFullPath);
                    }
                }
          
            }
            catch (Exception ex)
            {
                WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
                WriteLog("End Mission DataProvider.");
                isMissionLoad = true;
                FinishLoad();
            }
        }

        /// <summary>
        /// Starts the diary file load. Results arrive later through fileService_Loaded, which sets
        /// the diary flag. The file service is reused across loads, and its handlers are added on
        /// every call and removed again when the load completes.
        /// </summary>
        private void LoadDiaryDataThread()
        {
            try
            {
                if (isDiaryLoading == false)
                    isDiaryLoading = true;
                WriteLog("Start Diary Load");
                if (fileService == null)
                {
                    fileService = new MyDiaryFileService(_deviceConnection, _data);
                }
                fileService.Loaded += new DiaryLoadedHandler(fileService_Loaded);
                fileService.FileLoad += new DiaryFileLoadHandler(diaryFile_Load);                
                fileService.Load();
            }
            catch (Exception ex)
            {
                WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
				// This finally block runs when Load returns, whether or not the diary data has
				// arrived, so InternalMemoryLoad does not mean the diary flag is set.
				WriteLog("End Diary Load");
				InternalMemoryLoad = true;
            }
        }

        private void diaryFile_Load(DiaryFileLoadEventArgs e)
        {
        }

        /// <summary>
        /// Replaces the diary, any-log and device-info data with the loaded results and unhooks
        /// both handlers. Removing a new delegate works because delegates with the same target and
        /// method compare equal. The diary flag and FinishLoad always run.
        /// </summary>
        private void fileService_Loaded(DiaryLoadedEventArgs e)
        {
            try
            {
                isLoadingExternal = false;

                _data.DiaryList = e.Data.DiaryList;
                _data.AnyLogList = e.Data.AnyLogList;
                _data.DeviceInfo = e.Data.DeviceInfo;

                fileService.Loaded -= new DiaryLoadedHandler(fileService_Loaded);
                fileService.FileLoad -= new DiaryFileLoadHandler(diaryFile_Load);
            }
            catch (Exception ex)
            {
                WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
                isDiaryLoad = true;
                FinishLoad();
            }

        }

        /// <summary>
        /// Counts every file under the device diary folder on one memory, top-level files included,
        /// by recursing into subfolders. Returns 0 when the folder is missing.
        /// </summary>
        private int GetDeviceDiaryFileCount(MemoryType type)
        {
            int filecount = 0;
            string drive = GetDrive(DeviceConnection, type);

            string path = drive + MyDiaryData.deviceMyDiaryFilePath;

            if (Directory.Exists(path) == false)
                return 0;

            string[] dirs = Directory.GetDirectories(path);

            foreach (string item in dirs)
            {
                filecount = filecount + GetSubDirFileCount(item);
            }
            filecount += Directory.GetFiles(path).Length;
            return filecount;
        }

        /// <summary>
        /// Recursive count of the files in a folder and all its descendants.
        /// </summary>
        private int GetSubDirFileCount(string path)
        {
            int count = 0;
            string[] dirs = Directory.GetDirectories(path);
            foreach (string item in dirs)
            {
                count = count + GetSubDirFileCount(item);
            }
            count = count + Directory.GetFiles(path).Length;
            return count;
        }

        /// <summary>
        /// Adds the schedule, countdown-day and mission stream counts plus the diary file counts on
        /// both memories to remainCount, then subtracts one. Example: 10+2+3+5+0 gives 20, and 19
        /// becomes the total. It adds to the current remainCount rather than starting from zero,
        /// and it fetches each stream once more besides the loaders.
        /// </summary>
        private void InitProgress()
        {
            remainCount = remainCount + _dataProvider_Calendar.GetDataStream("Schedule", "CALENDAR_EVENT").Count;
            remainCount = remainCount + _dataProvider_DDay.GetDataStream("DDay", "DDAY").Count;
            remainCount = remainCount + _dataProvider_Mission.GetDataStream("Mydiary_Mission", "MYDIARY_MISSION").Count;
            remainCount += GetDeviceDiaryFileCount(MemoryType.Internal);
            remainCount += GetDeviceDiaryFileCount(MemoryType.External);
            remainCount = remainCount - 1;
            TotalCount = remainCount;
            _totalActionCount = remainCount;
            _remainedResponse = TotalCount;
            _onNotifyProgress = new NotifyProgressHandler(OnNotifyProgress);
        }

        public delegate void NotifyCountHandler(int totalCount);
        public delegate void NotifyProgressHandler(int totalCount, int remainCount, SerivceErrorReason reason);

        /// <summary>
        /// Posts one progress step to the UI thread at Send priority. The lock covers only the
        /// posting; the decrement happens on the dispatcher. The handler gets the value before the
        /// decrement, so a remainCount of 3 reports 3 and leaves 2. No report is made once it
        /// reaches zero.
        /// </summary>
        private void ProgressUpdate()
        {
            lock (progressLock)
            {
                OBRARENLogger.Log(string.Format("[MyDiary] Progress.WaitOne() TotalCount : {0} RemainCount : {1}",_totalActionCount, _remainedResponse));
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)(() =>
                {
                    if (_onNotifyProgress != null && remainCount > 0)
                    {
                        this._onNotifyProgress(TotalCount, remainCount--, SerivceErrorReason.Successed);
                    }
                }));
            }
        }

        class DeviceFile_
        {
        }

        public class LocalFile_
        {
            public String Path;
        }

        public class DeviceFolder_
        {
            public String Path;
        }

        /// <summary>
        /// Reports Loaded through the UI dispatcher only when all four loaders have finished and
        /// nothing was canceled. After a cancel, this method never sets Loaded.
        /// </summary>
        private void FinishLoad()
        {
            OBRARENLogger.Log(string.Format("[jdoe] IsScheduleLoad : {0} IsDDayLoad : {1} IsMissionLoad : {2} IsDiaryLoad : {3} IsCanceled : {4}", isScheduleLoad.ToString(), isDDayLoad.ToString(), isMissionLoad.ToString(), isDiaryLoad.ToString(), isCanceled.ToString()));
            if (isScheduleLoad && isDDayLoad && isMissionLoad && isDiaryLoad && isCanceled == false)
            {                
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    this.State = ServiceState.Loaded;
                }));
            }
        }

        /// <summary>
        /// Reloads diary files from external memory on an STA thread. Calls are ignored while a
        /// reload is pending. The flag is set even when the internal diary load has not finished;
        /// in that case no thread starts and the flag stays set until a diary-loaded handler clears
        /// it.
        /// </summary>
        public override void ReLoadDrive(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection con)
        {
            if (isLoadingExternal)
                return;

            isLoadingExternal = true;
            try
            {
                conn = con;
                if (InternalMemoryLoad == true)
                {
                    Thread thread = new Thread(new ThreadStart(ReloadThread));
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    State = ServiceState.Loading;
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Loads external-memory diaries through a second file service, using the connection stored
        /// by ReLoadDrive.
        /// </summary>
        private void ReloadThread()
        {
            MyDiaryFileService2 fileService2 = new MyDiaryFileService2(conn, MemoryType.External);
            fileService2.Loaded += new DiaryLoadedHandler(fileService2_Loaded);
            fileService2.Load();
        }

        /// <summary>
        /// Appends the external diaries and any-logs to the loaded lists instead of replacing them.
        /// FinishLoad then reports Loaded again if all four flags are still set.
        /// </summary>
        private void fileService2_Loaded(DiaryLoadedEventArgs e)
        {
            try
            {
                isLoadingExternal = false;

                foreach (DiaryItem item in e.Data.DiaryList)
                {
                    _data.DiaryList.Add(item);
                }
                foreach (AnyLogItem item in e.Data.AnyLogList)
                {
                    _data.AnyLogList.Add(item);
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
                FinishLoad();
            }

        }

        /// <summary>
        /// Provider-manager callback. At the end of a load it recounts progress and starts a thread
        /// for each kind of data not yet loaded; the diary thread runs as STA. At the end of a save
        /// it marks mission sync done and sets Saved. Before the end it tracks response counts.
        /// </summary>
        private void ResultOfAllLoad(bool isEnd)
        {
            if (isEnd == true)
            {
                Log(string.Format("isEnd({0})", isEnd.ToString()));
                _remainedResponse = 0;
                _totalActionCount = 0;
                InitProgress();
                // A Closing state counts as loading or saving based on the state before it, so
                // finishing work still completes while the service closes.
                if (State == ServiceState.Loading || (State == ServiceState.Closing && PrevState == ServiceState.Loading))
                {
                    if (isDDayLoad == false)
                    {
                        Thread dday_trd = new Thread(new ThreadStart(LoadDDayDataThread));
                        dday_trd.Start();
                    }

                    if (isMissionLoad == false)
                    {
                        Thread mission_trd = new Thread(new ThreadStart(LoadMissionDataThread));
                        mission_trd.Start();
                    }

                    if (isScheduleLoad == false)
                    {
						OBRARENLogger.Log("[jdoe] LoadScheduleDataThread Start");
                        Thread schedule_trd = new Thread(new ThreadStart(LoadScheduleDataThread));
                        schedule_trd.Start();
                    }

                    if (isDiaryLoading == false && isDiaryLoad == false)
                    {
                        Thread diary_trd = new Thread(new ThreadStart(LoadDiaryDataThread));
                        diary_trd.SetApartmentState(ApartmentState.STA);
                        diary_trd.Start();
                    }                    
                }
                else if (State == ServiceState.Saving || (State == ServiceState.Closing && PrevState == ServiceState.Saving))
                {
                     _dataProvider_Mission.SetSyncStatusEnd();
                    State = ServiceState.Saved;
                    
                }
                else
                {
                    WriteLog("[Calendar_Event_DeviceService: Unknown state]" + _state.ToString());
                }
            }
            else
            {                
                // The response is read from the mission provider only, whichever provider raised
                // the callback.
                tagACTION_RESPONSE a = _dataProvider_Mission.LastActionResponse;
                if (a.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.tagACTIONFLAG_TOTAL_RESPONSE_NUMBER)
                {
                    long num = a.response;
                    _totalActionCount = (int)num;
                    _remainedResponse = _totalActionCount;
                    Log(string.Format("itemCount({0})", _remainedResponse));
                    if (_timer != null)
                    {
                        _timer.Stop();
                        _timer = null;
                    }

                    if (_state == ServiceState.Loading)
                    {
                        _timer = new DispatcherTimer();
                        // The timeout is 50 s plus 500 ms per expected response. Example: 20
                        // responses give 60000 ms.
                        _timer.Interval = TimeSpan.FromMilliseconds(5000 * 10 + num * 500);
                        _timer.Tick += new EventHandler(InvokeTimeOverHandler);
                        _timer.Start();
                    }
                }
                else
                {
                    // Any response other than the total count lowers the remaining count by one.
                    _remainedResponse--;
                    Log(string.Format("[{0}/{1}], {2}", _remainedResponse, _totalActionCount, a.ToString()));
                }
            }
        }

        #region dica SIM change
        /// <summary>
        /// Collects the Insert-mode today, diary and any-log items into a new data object. Missions
        /// and decoration items are not included.
        /// </summary>
        private void DataMerge(MyDiaryData data, out MyDiaryData added)
        {
            added = new MyDiaryData();

            foreach (TodayItem item in data.TodayList)
            { 
                if(item.Mode == OperationMode.Insert)
                    added.TodayList.Add(item);
            }

            foreach (DiaryItem item in data.DiaryList)
            {
                if (item.Mode == OperationMode.Insert)
                    added.DiaryList.Add(item);
            }

            foreach (AnyLogItem item in data.AnyLogList)
            {

                if (item.Mode == OperationMode.Insert)
                    added.AnyLogList.Add(item);
            }
        }

        /// <summary>
        /// Returns the drive of the connection for the memory type, with surrounding parentheses
        /// trimmed: "(X:)" becomes "X:". Returns an empty string when no connection matches.
        /// </summary>
        private string GetDrive(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection con, MemoryType type)
        {
            IDeviceConnection connInfo = GetDeviceConnection(con, type);

            if (connInfo == null)
                return string.Empty;
            string drive = connInfo.Drive;

            drive = drive.TrimStart('(', ')');
            drive = drive.TrimEnd('(', ')');
            return drive;
        }

        /// <summary>
        /// Picks the connection for a memory type. Internal means an internal volume, or a single
        /// drive in mass-storage mode. External means an external volume that is browsable and
        /// ready. For a parent whose model name contains the fixed model text, the browsable and
        /// ready checks are skipped. Returns null when nothing matches or an exception is caught.
        /// </summary>
        private IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, MemoryType type)
        {
            IDeviceConnection connection = null;

            try
            {
                if (tempConnection.Parent.ModelName.Contains("W880") == true)
                {
                    foreach (IDeviceConnection item in tempConnection.Parent.DeviceConnectionList)
                    {
                        if(type == MemoryType.Internal)
                        {
                            if (item.VolumeInfo == VolumeInfo.eInternal)
                            {
                                connection = item; // KIESPROJ-4628
                                break;
                            }
                            else if (item.VolumeInfo == VolumeInfo.eSingleDrive && item.ConnectionMode == ConnectionMode.eUMS)
                            {
                                connection = item; // KIESPROJ-4628
                                break;
                            }
                        }
                        else
                        {
                            if (type == MemoryType.External && item.VolumeInfo == VolumeInfo.eExternal)
                            {
                                connection = item; // KIESPROJ-4628
                                break;
                            }
                        }
                    }
                    return connection;
                }

                foreach (IDeviceConnection item in tempConnection.Parent.DeviceConnectionList)
                {
                    if (item.CanBeBrowsed)
                    {
                        if (type == MemoryType.Internal)
                        {
                            if (item.VolumeInfo == VolumeInfo.eInternal)
                            {
                                connection = item; // KIESPROJ-4628
                                break;
                            }
                            else if (item.VolumeInfo == VolumeInfo.eSingleDrive && item.ConnectionMode == ConnectionMode.eUMS)
                            {
                                connection = item; // KIESPROJ-4628
                                break;
                            }
                        }
                        else
                        {
                            if (type == MemoryType.External && item.VolumeInfo == VolumeInfo.eExternal && _deviceHelper.IsDriveReady(item))
                            {
                                connection = item; // KIESPROJ-4628
                                break;
                            }
                        }
                    }

                }
                
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }

            return connection;
        }
        #endregion dica SIM change

        /// <summary>
        /// Converts megabytes to bytes and truncates: 1.5 gives 1572864. Zero or negative input
        /// gives 0.
        /// </summary>
        private long ConvertMByteToByte(double lbValue)
        {
            if (lbValue > 0)
            {
                Int64 llTemp = (Int64)(lbValue * 1024 * 1024);
                return llTemp;
            }
            return 0;
        }

        /// <summary>
        /// Adds up the sizes of all files below a folder recursively. A missing folder gives 0.
        /// After a caught exception it returns the partial sum reached so far.
        /// </summary>
        private Int64 GetDirectorySize(string path)
        {
            Int64 Size = 0;
            try
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                if (!dir.Exists)
                {
                    return 0;
                }

                DirectoryInfo[] dis = dir.GetDirectories();
                foreach (DirectoryInfo d in dis)
                {
                    Size += GetDirectorySize(d.FullName);
                }

                FileInfo[] fis = dir.GetFiles();
                foreach (FileInfo fi in fis)
                {
                    Size += fi.Length;
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            return Size;
        }

        /// <summary>
        /// Returns true only when the target's free space is nonzero and strictly larger than the
        /// size of a backup folder under the user's Personal special folder. The memory type is not
        /// used.
        /// </summary>
        private bool CheckDeviceDiscSpace(IDeviceConnection TargetConnection, MemoryType memoryType)
        {
            bool bResult = false;

            try
            {
                Int64 freeMemory = 0;
                Int64 totalMemory = 0;

                _deviceHelper.GetMemorySize(TargetConnection, ref freeMemory, ref totalMemory);

                string sBkFilePath = string.Format(@"{0}\Quavilor\Kies\MyDiary", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                Int64 Size = GetDirectorySize(sBkFilePath);

                if (freeMemory != 0)
                {
                    if (((freeMemory) - (Size)) > 0)
                    {
                        bResult = true;
                    }

                }
                else
                {
                    bResult = false;
                }

            }
            catch (Exception ex)
            {
                this.WriteError(ex);
            }
            return bResult;
        }

        /// <summary>
        /// Adds up the byte lengths of diary, any-log and decoration items that have bytes. Items
        /// without bytes count as zero.
        /// </summary>
        private Int64 GetFileSize(MyDiaryData data)
        {
            Int64 valueSize = 0;

            foreach (DiaryItem diary in data.DiaryList)
            {
                if (diary.fileByte != null)
                {
                    valueSize += diary.fileByte.Length;
                }
            }

            foreach (AnyLogItem anylog in data.AnyLogList)
            {
                if (anylog.fileByte != null)
                {
                    valueSize += anylog.fileByte.Length;
                }
            }
            foreach (TodayDecoItem deco in data.TodayDecoList)
            {
                if (deco.fileByte != null)
                {
                    valueSize += deco.fileByte.Length;
                }
            }
            return valueSize;
        }
        /// <summary>
        /// Returns false when free space is below the total size of the data to insert. Size stays
        /// 0, so the result is otherwise true exactly when free space is nonzero. Example: 500 free
        /// and 300 needed gives true; 0 free and 0 needed gives false.
        /// </summary>
        private bool CheckDeviceDiscSpace(IDeviceConnection TargetConnection, MemoryType memoryType,MyDiaryData insertData)
        {
            bool bResult = false;

            try
            {
                Int64 freeMemory = 0;
                Int64 totalMemory = 0;

                _deviceHelper.GetMemorySize(TargetConnection, ref freeMemory, ref totalMemory);

                Int64 Size = 0;

                if (freeMemory<GetFileSize(insertData))
                {
                    return false;
                }
                if (freeMemory != 0)
                {
                    if (((freeMemory) - (Size)) > 0)
                    {
                        bResult = true;
                    }

                }
                else
                {
                    bResult = false;
                }

            }
            catch (Exception ex)
            {
                this.WriteError(ex);
            }
            return bResult;
        }
        /// <summary>
        /// Writes a timestamped trace line tagged "MyDiary". The "hh" format gives a 12-hour clock
        /// with no AM/PM marker.
        /// </summary>
        public void WriteLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg));
        }
    }
}
