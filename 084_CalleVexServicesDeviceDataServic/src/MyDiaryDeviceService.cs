/*
 * Keeps a cached copy of one phone's diary data (today items, missions, diary and anylog files,
 * today decorations) and writes edits from the UI back to the device. A load starts through the
 * provider manager. When the manager reports the end, ResultOfAllLoad starts worker threads for
 * the D-day, mission, schedule and diary file loads. Each worker sets its flag and calls
 * FinishLoad, which posts the Loaded state to the WPF dispatcher once all four flags are set and
 * no cancel is pending. A save runs on an STA thread that merges the incoming MyDiaryData into the
 * cache, writes today and mission records through the mirror database and the data providers, then
 * copies diary, anylog and decoration files. After each file copy that thread blocks on the shared
 * FileJob event. Both the load and save paths poll isCanceled between steps, and Completed posts
 * the final response and the UPDATED state back to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Data;
using System.IO;

namespace CalleVex.Services.DeviceDataServiceImpl
{    
    /// <summary>
    /// State, PrevState, Log, _deviceProviders, _deviceDataService, _autoResetEvent, _timer and the
    /// other members used here but not declared here come from PimsDeviceServiceBase.
    /// </summary>
    public class MyDiaryDeviceService : PimsDeviceServiceBase<MyDiaryData>
    {
        /// <summary>
        /// Result of the save in progress. Each save thread creates a new one, the Apply methods
        /// raise its per-type Success, Failed, Insert and Delete counters, and Completed sets its
        /// final Response. Several Apply methods dereference it or its per-type parts directly, so
        /// they expect a save thread to have built it first.
        /// </summary>
        DiarySavedEventArgs savedResult;
        /// <summary>
        /// Created once on the first save and then reused as the Args of every later savedResult.
        /// </summary>
        ServiceEventArgs serviceEvent;
        /// <summary>
        /// Created on the first diary load and kept for later ones. RequestCancelData cancels it
        /// while a load is running.
        /// </summary>
        MyDiaryFileService fileService;

        /// <summary>
        /// The data being saved, set at the top of each save thread. CreateDefaultDirectory and
        /// ApplyDiaryFile take no parameter and read the lists and target memory from here, so this
        /// field must be set before either of them runs.
        /// </summary>
        MyDiaryData newData;
        /// <summary>
        /// Cleared right before each file job begins and set to true only by a JobEnd handler that
        /// sees a success result. The waiting thread reads it once FileJob is signalled.
        /// </summary>
        bool isSuccess;
        /// <summary>
        /// Set by RequestCancelData and cleared at the start of RequestLoadData, RequestSaveData
        /// and RequestSaveDB. The load and save workers check it between items and between stages,
        /// so a cancel takes effect at the next check, not in the middle of a device write.
        /// </summary>
        bool isCanceled;

        /// <summary>
        /// The cached device data. The constructor replaces this default instance with a
        /// model-named one when the device is supported. GetItems hands out only Clone results, and
        /// edits come back as a separate MyDiaryData through the save requests.
        /// </summary>
        MyDiaryData _data = new MyDiaryData();
        /// <summary>
        /// Local folder that the constructor creates if it is missing, whether or not the device is
        /// supported.
        /// </summary>
        string _tempDeviceImagePath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + "\\Quavilor\\Kies";
        /// <summary>
        /// Turns each asynchronous file job into a blocking call. The caller subscribes a JobEnd
        /// handler and calls Begin, then waits here. The handler sets the event, and the caller
        /// resets it so the next WaitOne blocks again. Because this single event is shared, file
        /// jobs started from this class are awaited one after another.
        /// </summary>
        ManualResetEvent FileJob = new ManualResetEvent(false);
        /// <summary>
        /// The schedule and D-day loaders run on separate threads and both add to _data.TodayList.
        /// Each holds this lock for its whole add loop, so their inserts never interleave.
        /// </summary>
        private readonly object _todayListLock = new object();

        /// <summary>
        /// Stored from the constructor. The three-argument constructor passes DST_MYDAIRY.
        /// </summary>
        DeviceDataServiceLib.tagDATASTORE _dataStore;
        /// <summary>
        /// Three data providers, created only when the connection is non-null and the device is
        /// supported. Otherwise they stay null. The finalizer disposes any that exist.
        /// </summary>
        protected DeviceDataProvider _dataProvider_Mission = null;
        protected DeviceDataProvider _dataProvider_Calendar = null;
        protected DeviceDataProvider _dataProvider_DDay = null;

        /// <summary>
        /// Result callbacks passed along with each device write: schedule writes use the first,
        /// D-day writes the second and mission writes the third.
        /// </summary>
        public event ActionResultHandler _actionScheduleResultHandler;
        public event ActionResultHandler _actionDdayResultHandler;
        public event ActionResultHandler _actionMissionResultHandler;

        /// <summary>
        /// Signature used by ApplyTodayToDevice to report progress: the item total, the count
        /// finished so far, and the data category.
        /// </summary>
        public delegate void NotifyProgressHandler(int totalCount, int remainCount, SerivceErrorReason reason);
        public delegate void NotifyCountHandler(int totalCount);

        /// <summary>
        /// Rebuilt at the start of each non-empty ApplyTodayToDevice call and bound to the
        /// inherited OnNotifyProgress.
        /// </summary>
        NotifyProgressHandler _onNotifyProgress;

        /// <summary>
        /// Convenience constructor that fixes the data store to DST_MYDAIRY.
        /// </summary>
        public MyDiaryDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : this(deviceConnection, DeviceDataServiceLib.tagDATASTORE.DST_MYDAIRY, stateChanged, isSupportedDevice)
        {
        }

        /// <summary>
        /// With a live connection and a supported device, creates the mission, calendar and D-day
        /// providers, calls Init on each and registers them with the provider manager in that
        /// order. The cache becomes a MyDiaryData named after the model, with device info
        /// initialised from the connection. In any other case the providers stay null and _data
        /// stays the empty default, so a later RequestLoadData would reach a null _deviceProviders.
        /// </summary>
        public MyDiaryDeviceService(IDeviceConnection deviceConnection, DeviceDataServiceLib.tagDATASTORE dataStore, OnStateChanged stateChanged, bool isSupportedDevice)
        {
            _isSupportDevice = isSupportedDevice;
            _dataStore = dataStore;
            _deviceConnection = deviceConnection;

            if (deviceConnection != null && _isSupportDevice)
            {
                // The manager reports every provider progress step and the final end to
                // ResultOfAllLoad. That callback drives both load and save completion.
                _deviceProviders = new DeviceProvidersManager(ResultOfAllLoad);

                _deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
                _dataProvider_Mission = DeviceDataProvider.CreateInstance(deviceConnection, "MyDiary_Mission", "MyDiary_Mission", DeviceDataServiceLib.tagDATASTORE.DST_MYDIARY_MISSION, DeviceDataServiceLib.tagDATATYPE.DT_MYDIARY_MISSION);
                _dataProvider_Mission.Init(deviceConnection);
                _deviceProviders.AddProviderLoad(_dataProvider_Mission);

                _dataProvider_Calendar = DeviceDataProvider.CreateInstance(deviceConnection, "Calendar", "Calendar", DeviceDataServiceLib.tagDATASTORE.DST_CALENDAR, DeviceDataServiceLib.tagDATATYPE.DT_CALENDAR);
                _dataProvider_Calendar.Init(deviceConnection);
                _deviceProviders.AddProviderLoad(_dataProvider_Calendar);

                _dataProvider_DDay = DeviceDataProvider.CreateInstance(deviceConnection, "Dday", "Dday", DeviceDataServiceLib.tagDATASTORE.DST_MYDAIRY, DeviceDataServiceLib.tagDATATYPE.DT_DDAY);
                _dataProvider_DDay.Init(deviceConnection);
                _deviceProviders.AddProviderLoad(_dataProvider_DDay);

                // Replaces the field initialiser's empty instance, so anything read from _data
                // before this point is discarded.
                _data = new MyDiaryData(_deviceConnection.ModelName);
                _data.DeviceInfo.Initialize(_deviceConnection);
            }

            if (!Directory.Exists(_tempDeviceImagePath))
            {
                Directory.CreateDirectory(_tempDeviceImagePath);
            }
        }

        /// <summary>
        /// Disposes the three providers and clears the references so nothing is disposed twice,
        /// drops the file service, then runs the base disposal with isDisposing false.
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

            if(fileService != null)
            {
                fileService = null;
            }
            Dispose(false);
        }

        #region Communications with VM.

        /// <summary>
        /// Only a Loaded or UPDATED service has a complete cache. Any other state, including
        /// Loading, Saving and PRIVACYLOCK, throws InvalidOperationException. A clone is returned
        /// so the caller's edits do not change the cache before a save applies them.
        /// </summary>
        public override object GetItems()
        {
            if (State != ServiceState.Loaded && 
                State != ServiceState.UPDATED)
            {
                throw new System.InvalidOperationException("DB isn't loaded yet!");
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

        /// <summary>
        /// Starts a full reload. It clears the cancel and diary-loading flags, refuses while a load
        /// or save is running, and stops at a privacy lock. Otherwise it empties the cache, clears
        /// the four completion flags and asks the provider manager to load. The data itself arrives
        /// later through ResultOfAllLoad and the loader threads.
        /// </summary>
        public override void RequestLoadData()
        {
            try
            {
                isCanceled = false;
                isDiaryLoading = false;
                // These returns leave the method before the final State assignment, so a busy
                // service or one without _deviceDataService keeps its current state.
                if (State == ServiceState.Loading || State == ServiceState.Saving) return;
                if (_deviceDataService == null)
                {
                    return;
                }

                IPrivacyLock privacyLock = _deviceDataService.PrivacyLock(_deviceConnection);
                // If Init fails, the lock checks are skipped and the load goes ahead as if
                // unlocked.
                if (privacyLock.Init(_deviceConnection))
                {
                    // A lock on either the MyDiary widget or the MY_SPACE widget blocks the load.
                    // In that case the initialised lock object is kept in PrivacyLcok and DeInit
                    // is not called here. DeInit runs only on the unlocked path.
                    if (privacyLock.CheckPrivacyLock(PrivacyWidgetType.MyDiary)
                         || privacyLock.CheckPrivacyLock(PrivacyWidgetType.MY_SPACE_WIDGET))
                    {
                        Log("Mydiary is Locked.");
                        PrivacyLcok = privacyLock; 
                        State = ServiceState.PRIVACYLOCK;
                        return;
                    }
                    privacyLock.DeInit();
                }

                // The cache is cleared and every completion flag reset, so ResultOfAllLoad starts
                // all four loaders again and FinishLoad waits for all of them.
                _data.Init();
                this.isMissionLoad = false;
                this.isDDayLoad = false;
                this.isScheduleLoad = false;
                this.isDiaryLoad = false;
                _deviceProviders.ProcessProviderLoadData();
            }

            catch (Exception e)
            {
                this.WriteError(e);
            }
            // State becomes LOADING even when the provider start threw, because WriteError
            // only logs. On a normal path this always runs last.
            State = ServiceState.Loading;
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
        }


        public override void OnDispose()
        {
            base.OnDispose();
        }
        #endregion


        #region Save Function

        /// <summary>
        /// Validates the state, then hands the save to an STA thread running
        /// ApppyChangeToPhoneThread with obj, and marks the service Saving. UNKNOWN is returned
        /// only for the busy case. Success is returned even if starting the thread threw, because
        /// the catch only logs.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            Log("");
            try
            {
                isCanceled = false;
                if (State == ServiceState.Loading || this.State == ServiceState.Saving)
                { 
                    return SaveFailReason.UNKNOWN;
                }
               
                // The save thread is STA because its file jobs may need a single-threaded
                // apartment, the same reason the diary load thread is given one.
                Thread thread = new Thread(new ParameterizedThreadStart(ApppyChangeToPhoneThread));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start(obj);
                State = ServiceState.Saving;
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }
            
            return SaveFailReason.Success;
        }

        /// <summary>
        /// Saves only the today and mission lists, on the caller's thread, without DataMerge,
        /// without a new savedResult and without any state change. The Apply methods therefore
        /// update whatever savedResult the last save thread left behind.
        /// </summary>
        public SaveFailReason RequestSaveDB(object obj)
        {
            Log("");
            try
            {
                isCanceled = false;
                if (State == ServiceState.Loading || this.State == ServiceState.Saving)
                {
                    return SaveFailReason.UNKNOWN;
                }

                // If obj is not a MyDiaryData, newData is null and the next line throws. The
                // exception is logged and Success is still returned.
                var newData = obj as MyDiaryData;
                ApplyTodayToDevice(newData.TodayList);
                ApplyMissionToDevice(newData.MissionList);
            }

            catch (Exception e)
            {
                this.WriteError(e);
            }

            return SaveFailReason.Success;
        }

        /// <summary>
        /// Always raises the cancel flag, so a running save stops at its next check and reports
        /// USERCANCEL through Completed. Only a running load is also torn down here: the diary file
        /// service and all provider requests are cancelled and the state drops back to CREATED.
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
                    this._deviceProviders.CancelAllRequest();
                    State = ServiceState.CREATED;
                }
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }
        }

        /// <summary>
        /// Database-only variant of the save thread. It merges, builds savedResult, then writes
        /// today and mission items. It reports SUCCESS even when a cancel skipped those writes, and
        /// FAIL only when an exception escapes.
        /// </summary>
        void ApplyChangeToDB_Thread(object obj)
        {
           

            this._autoResetEvent.Reset();
            newData = null;
            newData = obj as MyDiaryData;
            if (serviceEvent == null)
            {
                serviceEvent = new ServiceEventArgs();
            }
            
            try
            { 
                MyDiaryData added;
                // Marks requested deletions in the cache and collects newly inserted items into
                // added. This variant does not read added.
                this.DataMerge(newData, out added);

                // The result starts as OK. Completed later overwrites Response with the final
                // outcome on the dispatcher thread.
                savedResult = new DiarySavedEventArgs(newData);
                savedResult.Args = serviceEvent;
                savedResult.Response = ServiceResponseType.OK;
                // Publishes the result through the inherited DiaryResult before any device write
                // starts, so observers see the same object whose counters fill in as the save
                // proceeds.
                DiaryResult = savedResult;
                if (!isCanceled)
                {
                    if (newData.TodayCount > 0)
                        this.ApplyTodayToDevice(newData.TodayList);
                }

                if (!isCanceled)
                {
                    if (newData.MissionList.Count > 0)
                        this.ApplyMissionToDevice(newData.MissionList);
                }

                Completed(ServiceResponseType.SUCCESS);
               
            }
            catch (Exception e)
            {
                this.WriteError(e);
                Completed(ServiceResponseType.FAIL);
            }
        }

        /// <summary>
        /// Full save entry point, running on the STA thread from RequestSaveData. The order is
        /// fixed: merge into the cache, write today items, write missions, then the file-based
        /// lists. New files first require a free-space check and a copy of the widget's Temp
        /// folder, after which ApplyDiaryFile writes the files and reports. Updates and deletes
        /// alone skip straight to the file writes here. Every path ends in exactly one Completed
        /// call, or an exception that reports FAIL.
        /// </summary>
        void ApppyChangeToPhoneThread(object obj)
        {
           
            this._autoResetEvent.Reset();
            newData = null;
            newData = obj as MyDiaryData;
            if (serviceEvent == null)
            {
                serviceEvent = new ServiceEventArgs();
            }
            
            try
            {
                MyDiaryData added;
                this.DataMerge(newData, out added);

                savedResult = new DiarySavedEventArgs(newData);
                savedResult.Args = serviceEvent;
                savedResult.Response = ServiceResponseType.OK;
                DiaryResult = savedResult;
                if (!isCanceled)
                {
                    if (newData.TodayCount > 0)
                        this.ApplyTodayToDevice(newData.TodayList);
                }

                if (!isCanceled)
                {
                    if (newData.MissionList.Count > 0)
                        this.ApplyMissionToDevice(newData.MissionList);
                }

                // File work is considered only when the request has at least one diary, anylog or
                // decoration item. Otherwise the save ends here with SUCCESS or USERCANCEL.
                if (!isCanceled &&
                    (newData.DiaryCount > 0 ||
                    newData.AnylogCount > 0 ||
                    newData.TodayDecoList.Count > 0))
                {                        
                    // added holds only Insert-mode diary and anylog items plus every decoration.
                    // For example, one inserted diary gives added.DiaryList.Count = 1, which sends
                    // the save through the space check. A request holding only deleted diaries has
                    // an empty added set and goes to the else branch.
                    if (added.DiaryList.Count > 0 || added.AnyLogList.Count > 0 || added.TodayDecoList.Count > 0)
                    {
                        // Both calls resolve the volume for the request's TargetMemory. The space
                        // check compares that volume's free space with the size of the local Send
                        // folder the files will be copied from.
                        if (CheckDeviceDiscSpace(GetDeviceConnection(this.DeviceConnection, this.newData.TargetMemory),
                                                 this.newData.TargetMemory))
                        {
                            CreateDefaultDirectory(GetDeviceConnection(this.DeviceConnection, this.newData.TargetMemory), this.newData.TargetMemory);
                        }
                        else
                        {
                            // Too little space, or a failed check, ends the save with FAIL before
                            // any file is touched. Today and mission writes made above remain.
                            Completed(ServiceResponseType.FAIL);
                            return;
                        }
                    }
                    else
                    {
                        if (!isCanceled)
                        {
                            // Without new files no directory setup is needed. The three lists run
                            // in order, each skipped once a cancel is seen, and a cancel anywhere
                            // turns the final report into USERCANCEL.
                            ApplyDiaryToDevice(newData.DiaryList);
                        }
                        if (!isCanceled)
                        {
                            ApplyAnylogToDevice(newData.AnyLogList);
                        }
                        if (!isCanceled)
                        {
                            ApplyTodayMemoToDevice(newData.TodayDecoList);
                        }

                        if (isCanceled)
                        {
                            Completed(ServiceResponseType.USERCANCEL);
                        }
                        else
                        {
                            Completed(ServiceResponseType.SUCCESS);
                        }
                    }
                }
                else
                {
                    if (isCanceled)
                    {
                        Completed(ServiceResponseType.USERCANCEL);
                    }
                    else
                    {
                        Completed(ServiceResponseType.SUCCESS);
                    }
                }

               
            }
            catch (Exception e)
            {
                this.WriteError(e);
                Completed(ServiceResponseType.FAIL);
            }
        }

    

        /// <summary>
        /// Copies the local "&lt;WidgetPath&gt;\Temp" folder onto the root of the target volume's
        /// drive and waits for the copy. On success ApplyDiaryFile performs the actual file writes
        /// and the final Completed. On failure the save reports FAIL. Because of this, the caller's
        /// branch calls Completed only when the space check fails.
        /// </summary>
        private void CreateDefaultDirectory(IDeviceConnection dc, MemoryType memorytype)
        {
            // GetDrive strips surrounding parentheses from the volume's Drive string so it can be
            // used as a path prefix.
            string strDrive = GetDrive(dc, memorytype);
            string strSrcPath = string.Format("{0}\\Temp", newData.WidgetPath);

            LocalFolder_ srcPath = FileService_.CreateLocalFolderNode(strSrcPath, "system");

            DeviceFolder_ root = new DeviceFolder_(dc);
            root.ParentPath = string.Format("{0}", strDrive);
            root.Name = "\\";

            IFileJob_ job = new FileJob_();
            srcPath.CopyTo(root, ref job);
            // The handler is attached after CopyTo has queued the work but before Begin, and
            // isSuccess is cleared before Begin, so the handler's result is the only thing that
            // can set it.
            job.JobEnd += fileJob_JobEnd;
            isSuccess = false;
            job.Begin();
            // Blocks this save thread until fileJob_JobEnd sets the event. The wait has no
            // timeout. The reset re-arms the shared event for the next job, and the handler is
            // detached so a later job on this object would not call it twice.
            FileJob.WaitOne();
            FileJob.Reset();
            job.JobEnd -= fileJob_JobEnd;

            if (isSuccess)
            {
                ApplyDiaryFile();
            }
            else
            {
                Completed(ServiceResponseType.FAIL);
            }
        }

        ///////////////////// FileJobEnd ////////////////////////////
        void fileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            // Logs the job's error value and file name, and treats the job as successful only when
            // that value, lowercased, reads "success". The finally block sets FileJob even when
            // reading JobInfo throws, so the waiting save thread is always released.
            try
            {
                this.WriteLog(string.Format("{0} - {1}", e.JobInfo.Error.ToString(), e.JobInfo.FileName));
                if (e.JobInfo.Error.ToString().ToLower().Equals("success"))
                {
                    isSuccess = true;
                }
            }
            catch (Exception exc)
            {
                WriteError(exc);
            }
            finally
            {
                this.WriteLog("End FileJob");
                FileJob.Set();
            }
        }

        /// <summary>
        /// Writes diaries, then anylogs, then decorations, skipping each remaining step once a
        /// cancel is seen. It reports USERCANCEL if cancelled at any point and SUCCESS otherwise.
        /// An escaping exception reports FAIL.
        /// </summary>
        private void ApplyDiaryFile()
        {
            try
            {
                if (!isCanceled)
                {
                    ApplyDiaryToDevice(newData.DiaryList);
                }
                if (!isCanceled)
                {
                    ApplyAnylogToDevice(newData.AnyLogList);
                }
                if (!isCanceled)
                {
                    ApplyTodayMemoToDevice(newData.TodayDecoList);
                }

                if (isCanceled)
                {
                    Completed(ServiceResponseType.USERCANCEL);
                }
                else
                {
                    Completed(ServiceResponseType.SUCCESS);
                }
            }
            catch (Exception e)
            {
                this.WriteError(e);
                Completed(ServiceResponseType.FAIL);
            }
        }

        /// <summary>
        /// Posts the final response and the UPDATED state to the application's dispatcher instead
        /// of setting them on the worker thread, so state-change listeners run on the UI thread.
        /// BeginInvoke returns at once, so the worker finishes before the state changes. Without
        /// Application.Current the access throws, the exception is logged and no state is posted.
        /// </summary>
        private void Completed(ServiceResponseType type)
        {
            try
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    savedResult.Response = type;
                    this.State = ServiceState.UPDATED;
                }));
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }
        }

        /// <summary>
        /// Writes each today item to the device according to its Mode and mirrors successful writes
        /// into the cache. Insert first adds a row to the mirror database to obtain a record id,
        /// then saves it through the D-day or calendar provider. Update changes the mirror row,
        /// then updates on the device. Delete goes to the device directly. A non-zero request id
        /// from the provider counts as success. A cancel returns false at the next item. Otherwise
        /// the result is true whatever the individual outcomes.
        /// </summary>
        private bool ApplyTodayToDevice(TodayItems items)
        {
            // An empty list resets the Today counters to zero only when a save result exists. With
            // no savedResult, the loop simply runs zero times.
            if (items.Count == 0 && savedResult != null)
            {
                savedResult.Today = new SavedEventArgs(DiaryType.Today, items.Count, 0, 0);
                return true;
            }

            _onNotifyProgress = new NotifyProgressHandler(this.OnNotifyProgress);
            // The first progress report gives the total with zero done, before any write.
            _onNotifyProgress(items.Count, 0, SerivceErrorReason.Calendar);
            foreach (TodayItem item in items)
            {
                if (isCanceled)
                {
                    return false;
                }

                // Reset for every item. Zero means no provider request was made or the provider
                // refused it, so the counters and progress below are left alone.
                ulong requestTargetID = 0;

                switch (item.Mode)
                {
                    // Unchanged items are skipped but still decrement Failed, and they never reach
                    // the progress and counter update at the bottom of the loop.
                    case OperationMode.Preserve :
                        savedResult.Today.Failed--;
                        continue;
                    case OperationMode.Insert :
                        // The mirror database returns the new row id, or -1 when the insert threw.
                        // That id becomes the item's record id and is the key the provider saves
                        // on the device.
                        int id = InsertTodayToMirrorDB(item);
                        if (id > -1)
                        {
                            if (item.Type == TodayType.DDay)
                            {
                                item.DDay.RecordID = id;
                                requestTargetID = _dataProvider_DDay.SaveItemInDevice((uint)item.DDay.RecordID, _actionDdayResultHandler);
                            }
                            else
                            {
                                item.Calendar.RecordID = id;
                                requestTargetID = _dataProvider_Calendar.SaveItemInDevice((uint)item.Calendar.RecordID, _actionScheduleResultHandler);
                            }

                            if (requestTargetID > 0)
                            {
                                // A confirmed insert is stored in the cache as a clean, unchecked,
                                // undeleted Preserve item. The cache receives a Clone, while the
                                // caller's item is reset to Preserve as well.
                                item.Mode = OperationMode.Preserve;
                                item.IsChecked = false;
                                item.IsDeleted = false;
                                _data.TodayList.Add(item.Clone() as TodayItem);
                            }
                        }
                        break;
                    case OperationMode.Update :
                        if (ApplyTodayToMirrorDB(item))
                        {
                            if (item.Type == TodayType.DDay)
                            {
                                requestTargetID = _dataProvider_DDay.UpdateItem((uint)item.DDay.RecordID, _actionDdayResultHandler);
                            }
                            else
                            {
                                requestTargetID = _dataProvider_Calendar.UpdateItem((uint)item.Calendar.RecordID, _actionScheduleResultHandler);
                            }
                        }
                        // The cached entry is found by item.ID and swapped for the caller's item
                        // object itself. If no entry with that ID is cached, the device was
                        // updated but the cache keeps no copy.
                        if (requestTargetID > 0)
                        {
                            TodayItem existing = _data.GetTodayItem(item.ID);
                            if (existing != null)
                            {
                                item.Mode = OperationMode.Preserve;
                                item.IsChecked = false;
                                item.IsDeleted = false;
                                _data.TodayList.Remove(existing);
                                _data.TodayList.Add(item);
                            }
                        }
                        break;
                    case OperationMode.Delete :
                        if (item.Type == TodayType.DDay)
                        {
                            requestTargetID = _dataProvider_DDay.DeleteItem((uint)item.DDay.RecordID, _actionDdayResultHandler);
                        }
                        else
                        {
                            requestTargetID = _dataProvider_Calendar.DeleteItem((uint)item.Calendar.RecordID, _actionScheduleResultHandler);
                        }

                        if (requestTargetID > 0)
                        {
                            // Deletions look the cached entry up by the item object rather than by
                            // ID. A device delete with no cached match leaves the cache as it is.
                            TodayItem removed = _data.GetTodayItem(item);
                            if (removed != null)
                            {
                                _data.TodayList.Remove(removed);
                            }
                        }
                        break;
                }

                // Progress is reported with the success count before it is raised. For three items
                // that all succeed, the reports are (3,0), (3,1) and (3,2) after the initial
                // (3,0), and Today.Success ends at 3.
                if (requestTargetID > 0 && savedResult != null)
                {
                    _onNotifyProgress(items.Count, savedResult.Today.Success, SerivceErrorReason.Calendar);
                    savedResult.Today.Success++;
                    savedResult.Today.Failed--;
                }
            }

            return true;
        }

    

        /// <summary>
        /// The mission record on the device is one entry keyed by the first cached mission's ID. An
        /// empty cache yields -1, which ApplyMissionToDevice treats as "nothing to update".
        /// </summary>
        private int GetCurrentMissionID()
        {
            if (_data.MissionList.Count <= 0)
            {
                return -1;
            }
            
            return _data.MissionList[0].ID;
        }

        /// <summary>
        /// Deletes a mission's image from the phone's system volume, working through the mounted
        /// drive. The path is the drive string plus ImagePath with forward slashes turned into
        /// backslashes and any "pcsync\" or "mmda\" segment removed. For example, drive "E:\" and
        /// "pcsync/img/a.jpg" become "E:\img\a.jpg". Nothing is deleted unless the mission has both
        /// a path and image bytes. Errors are logged and swallowed.
        /// </summary>
        private void DeleteMissionImage(Mission mis)
        {
            try
            {
                IDeviceConnection dc = MyDiaryFileService.GetSystemDrive(this.DeviceConnection);
                string drive = MyDiaryFileService.GetDrive(dc);
                if (!string.IsNullOrEmpty(mis.ImagePath) && mis.ImageByte != null)
                {
                    mis.ImageFullPath = string.Format("{0}{1}", drive, mis.ImagePath.Replace("/", "\\").Replace("pcsync\\", "").Replace("mmda\\", ""));
                    FileInfo fi = new FileInfo(mis.ImageFullPath);
                    if (Directory.Exists(fi.DirectoryName) && fi.Exists)
                    {
                        File.Delete(mis.ImageFullPath);
                    }
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }
        }

        /// <summary>
        /// Writes a version-2 mission's image bytes to the phone's system volume under a generated
        /// name. The directory is created if needed. On Update the old file is deleted unless an
        /// Insert in the same batch now owns that path. Both ImageFullPath and ImagePath are
        /// rewritten to the new name before writing. The mission passed in is mutated and returned,
        /// so a caller assigning the result gets back that same item. Errors are logged and the
        /// mission is still returned.
        /// </summary>
        private Mission SaveMissionImage(Mission mis, MissionItems items)
        {
            try
            {
                IDeviceConnection dc = MyDiaryFileService.GetSystemDrive(this.DeviceConnection);
                string drive = MyDiaryFileService.GetDrive(dc);
                if (!string.IsNullOrEmpty(mis.ImagePath) && mis.ImageByte != null && mis.Version == 2)
                {
                    mis.ImageFullPath = string.Format("{0}{1}", drive, mis.ImagePath.Replace("/", "\\").Replace("pcsync\\", "").Replace("mmda\\", ""));
                    FileInfo fi = new FileInfo(mis.ImageFullPath);
                    if (!Directory.Exists(fi.DirectoryName))
                    {
                        Directory.CreateDirectory(fi.DirectoryName);
                    }

                    if (mis.Mode == OperationMode.Update)
                    {
                        
                        if (IsExistImage(mis, items))
                        {
                            File.Delete(mis.ImageFullPath);
                        }
                    }

                    // The original file name is the last backslash-separated segment of the full
                    // path. Replace swaps every occurrence of that name in both paths, not only
                    // the final segment.
                    string[] strArr = mis.ImageFullPath.Split('\\');
                    string oriFileName = strArr[strArr.Length - 1];
                    string fileName = "mission";
                    // The file is renamed from its write time and slot. For example, a mission
                    // written at 14:05:30 in slot 3 becomes "mission" + the short date without '-'
                    // and '/' + "140530_3.jpg". The date part depends on the current culture.
                    fileName += mis.WriteDate.ToShortDateString().Replace("-", "").Replace("/", "") + mis.WriteDate.TimeOfDay.ToString().Replace(":", "") + "_" + mis.MissionIndex.ToString() + ".jpg";

                    mis.ImageFullPath = mis.ImageFullPath.Replace(oriFileName, fileName);
                    mis.ImagePath = mis.ImagePath.Replace(oriFileName, fileName);

                    ImageHelper.SaveImage(mis.ImageByte, mis.ImageFullPath);
                }
                
            }
            catch (Exception e)
            {
                WriteError(e);
            }

            return mis;
        }

        /// <summary>
        /// Returns false when some Insert-mode mission in the batch has the same non-empty
        /// ImageFullPath as item. That means the new insert is reusing the file, so an Update must
        /// not delete it. Every other case returns true, including an empty batch.
        /// </summary>
        private bool IsExistImage(Mission item, MissionItems items)
        {
            bool isExist = true;
            for (int i = 0; i < items.Count; i++)
            {
                Mission mis = items[i];
                if (OperationMode.Insert == mis.Mode)
                {
                    if (!string.IsNullOrEmpty(mis.ImageFullPath) && mis.ImageFullPath.Equals(item.ImageFullPath))
                    {
                        isExist = false;
                        break;
                    }
                }
            }

            return isExist;
        }

        /// <summary>
        /// Rewrites the stored image paths of every mission that has both a path and image bytes
        /// into the form the device's operator profile expects, before the missions are copied into
        /// the cache. A device whose profile is not a DeviceProfileInfo makes the cast produce
        /// null, and the Operator access then throws.
        /// </summary>
        private void ReplaceMissionFileName(MissionItems items)
        {
            DeviceProfileInfo dfi = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
            foreach (Mission mis in items)
            {
                if (!string.IsNullOrEmpty(mis.ImagePath) && mis.ImageByte != null)
                {
                    // Operator names select the path style. A name with "skt" gets "mmda" and
                    // backslashes, one with "renlenix" gets "pcsync" and forward slashes, and any other
                    // leaves the path as it is.
                    if (dfi.Operator.ToLower().Contains("skt"))
                    {
                        mis.ImagePath = mis.ImagePath.Replace("pcsync", "mmda");
                        mis.ImagePath = mis.ImagePath.Replace("/", "\\");
                    }
                    else if (dfi.Operator.ToLower().Contains("renlenix"))
                    {
                        mis.ImagePath = mis.ImagePath.Replace("mmda", "pcsync");
                        mis.ImagePath = mis.ImagePath.Replace("\\", "/");
                    }
                }
            }
        }

        /// <summary>
        /// Applies a batch of mission edits to the cached mission slots and then saves the whole
        /// mission record once. It returns false on cancel or when no mission is cached. It returns
        /// true without any write for an empty batch (after resetting the counters) or a batch that
        /// is all Preserve. Otherwise it copies each changed item into its cached slot, stores or
        /// deletes images, renumbers titles, updates the mirror database and asks the mission
        /// provider to save the record under the current ID.
        /// </summary>
        private bool ApplyMissionToDevice(MissionItems items)
        {
            if (isCanceled)
            {
                return false;
            }

            if (items.Count == 0 && savedResult != null)
            {
                savedResult.Mission = new SavedEventArgs(DiaryType.Mission, items.Count, 0, 0);
                return true;
            }

            // A single non-Preserve item is enough to go on. An all-Preserve batch avoids a device
            // write entirely.
            bool checkExist = false;
            foreach (Mission mis in items)
            {
                if (mis.Mode != OperationMode.Preserve)
                {
                    checkExist = true;
                    break;
                }
            }

            if (!checkExist)
            {
                return true;
            }
           
            // The ID is captured before any slot is replaced, because replacing slot 1 could
            // change what GetCurrentMissionID would return later.
            int missionID = GetCurrentMissionID();
            if (missionID < 0)
            {
                return false;
            }

            ReplaceMissionFileName(items);
            Mission header = items[0];
            // The batch is walked from last to first. Preserve items, and items with no cached
            // counterpart, are skipped without touching any counter.
            for (int index = items.Count - 1; index >= 0; index--)
            {
                Mission item = items[index];
                if (item.Mode == OperationMode.Preserve) continue;

                Mission target = _data.GetMissionItem(item);
                if (target == null) continue;

                switch (item.Mode)
                {
                    case OperationMode.Insert:
                        target.IsDeleted = false;
                        target.IsChecked = false;
                        target.Content = item.Content;
                        target.ID = item.ID;
                        target.ImagePath = item.ImagePath;
                        target.ImageByte = item.ImageByte;
                        target.ImageFullPath = item.ImageFullPath;
                        target.Level = item.Level;
                        target.MissionIndex = item.MissionIndex;
                        target.MissionTabIndex = item.MissionTabIndex;
                        target.ScheduleTabIndex = item.ScheduleTabIndex;
                        target.TabIndex = item.TabIndex;
                        target.Title = item.Title;
                        target.Type = item.Type;
                        target.Version = item.Version;
                        target.WriteDate = item.WriteDate;
                        target.WriteDateSeconds = item.WriteDateSeconds;
                        target.CompleteDateSeconds = item.CompleteDateSeconds;

                        target.Mode = OperationMode.Preserve;

                        target = SaveMissionImage(item, items);

                        // MissionIndex is 1-based: a mission with MissionIndex 3 replaces list
                        // position 2. An index outside 1..Count throws, and the exception leaves
                        // this method.
                        _data.MissionList.RemoveAt(target.MissionIndex - 1);
                        _data.MissionList.Insert(target.MissionIndex - 1, target);
                            
                        // Replacing slot 1 can bring in the edited item's own ID. Restoring the
                        // captured missionID keeps the head of the list and the saved record key
                        // the same.
                        _data.MissionList[0].ID = missionID;

                        if (savedResult != null)
                        {
                            savedResult.Mission.Success++;
                            savedResult.Mission.Failed--;
                        }
                        break;
                    case OperationMode.Delete:
                        // A deleted mission keeps its slot but is emptied and flagged deleted and
                        // checked. Its image file is removed from the device drive.
                        target.Content = "";
                        target.IsDeleted = true;
                        target.IsChecked = true;

                        DeleteMissionImage(item);
                        target.Mode = OperationMode.Preserve;

                        if (savedResult != null)
                        {
                            savedResult.Mission.Success++;
                            savedResult.Mission.Failed--;
                        }

                        _data.MissionList.Insert(target.MissionIndex, new Mission());
                        _data.MissionList.RemoveAt(target.MissionIndex);

                        break;
                    case OperationMode.Update:
                        target.Mode = OperationMode.Preserve;
                        target.ID = item.ID;
                        target.Content = item.Content;
                        target.ImagePath = item.ImagePath;
                        target.ImageByte = item.ImageByte;
                        target.ImageFullPath = item.ImageFullPath;
                        target.Level = item.Level;
                        target.MissionTabIndex = item.MissionTabIndex;
                        target.ScheduleTabIndex = item.ScheduleTabIndex;
                        target.TabIndex = item.TabIndex;
                        target.ThemeIndex = item.ThemeIndex;
                        target.Title = item.Title;
                        target.Type = item.Type;
                        target.Version = item.Version;
                        target.WriteDate = item.WriteDate;
                        target.WriteDateSeconds = item.WriteDateSeconds;
                        target.CompleteDateSeconds = item.CompleteDateSeconds;
                        target.IsDeleted = false;
                        target.IsChecked = false;

                       
                        // Update copies the same fields as Insert, except MissionIndex, and adds
                        // ThemeIndex. It then stores the image and replaces the slot in the same
                        // 1-based way.
                        target = SaveMissionImage(item, items);
                        
                        _data.MissionList.RemoveAt(target.MissionIndex - 1);
                        _data.MissionList.Insert(target.MissionIndex - 1, target);
                            
                        _data.MissionList[0].ID = missionID;
                        break;
                }
            }

            // Renumbers titles over the cache after all edits. Each mission with non-empty Content
            // gets the localized mission label plus a running number from 1, and empty slots keep
            // their title and take no number. Contents "a", "", "b" give titles 1, unchanged and
            // 2.
            int count = 1;
            // reload Index
            foreach (Mission mis in _data.MissionList)
            {
                if (!mis.Content.Equals(""))
                {
                    mis.Title = Res.MYD_TT_Mission + " " + count.ToString();
                    count++;
                }
            }

            
            // The mirror database is updated before the device save, and both use the ID captured
            // above. The provider reports its result through _actionMissionResultHandler.
            ApplyMissionToMirrorDB(items, missionID);
            _dataProvider_Mission.SaveItemInDevice((uint)missionID, _actionMissionResultHandler);            

            return true;
        }

        /// <summary>
        /// Writes diary files one at a time. Delete builds a device delete job. Insert and Update
        /// build a copy job from the local Send folder. Preserve builds none and is skipped. Each
        /// job is run to completion through FileJob before the next item starts. Only successful
        /// jobs change the cache and counters. A cancel stops the loop, an exception is logged, and
        /// the method returns true in every case.
        /// </summary>
        private bool ApplyDiaryToDevice(DiaryItems items)
        {
            try
            {
                // An empty list resets the Diary counters. This dereferences savedResult, so a
                // save thread must have created it.
                if (items.Count == 0)
                {
                    savedResult.Diary = new SavedEventArgs(DiaryType.Diary, items.Count, 0, 0);
                    return true;
                }

                WriteLog(string.Format("ApplyDiary Count - {0}", items.Count));
                foreach (DiaryItem item in items)
                {
                    if (isCanceled)
                    {
                        break;
                    }

                    IFileJob_ job = null;
                    if (item.Mode == OperationMode.Delete)
                    {
                        job = this.DeleteDiary(item);
                    }
                    else if (item.Mode == OperationMode.Update)
                    {
                        job = this.CreateDiary(item);
                    }
                    else if (item.Mode == OperationMode.Insert)
                    {
                        job = this.CreateDiary(item);
                    }

                    WriteLog(string.Format("Mode={0}, FileName : {1}", item.Mode.ToString(), item.FileName));
                    if (job != null)
                    {
                        // isSuccess is cleared before Begin so a result from an earlier job cannot
                        // count for this one.
                        isSuccess = false;
                        WriteLog(string.Format("Begin FileJob - {0}", item.FileName));
                        job.JobEnd += job_JobEnd;
                        job.Begin();
                        FileJob.WaitOne();
                        FileJob.Reset();
                        // On success an Insert joins the cache as a clean Preserve item and counts
                        // as an insert, and a Delete removes the cached match and counts as a
                        // delete. An Update counts only toward Success and Failed. For example,
                        // one insert and one delete that both succeed give Insert 1, Delete 1,
                        // Success +2 and Failed -2.
                        if (isSuccess)
                        {
                            if (item.Mode == OperationMode.Insert)
                            {
                                item.Mode = OperationMode.Preserve;
                                item.IsChecked = false;
                                item.IsDeleted = false;
                                _data.DiaryList.Add(item);
                                savedResult.Diary.Insert++;
                            }
                            else if (item.Mode == OperationMode.Delete)
                            {
                                DiaryItem existing = _data.GetDiaryItem(item);
                                if (existing != null)
                                {
                                    _data.DiaryList.Remove(existing);
                                }
                                savedResult.Diary.Delete++;
                            }
                            savedResult.Diary.Success++;
                            savedResult.Diary.Failed--;
                        }
                        // The handler is detached after each job, so it is attached exactly once
                        // per running job.
                        job.JobEnd -= job_JobEnd;
                    }
                }
           }
            catch (Exception e)
            {
                WriteError(e);
            }

            return true;
        }


        /// <summary>
        /// Replaces cached decorations date by date and copies newly added decoration files to the
        /// device. A first pass removes every cached decoration that shares a date with any
        /// incoming item. A second pass copies each item flagged IsAddedDeco and adds it to the
        /// cache. This method does not check isCanceled, and an exception on any item returns false
        /// and skips the rest.
        /// </summary>
        private bool ApplyTodayMemoToDevice(TodayDecoItems items)
        {
            // <----------- Insert -------------->

            IFileJob_ job = null;
            foreach (TodayDecoItem item in items)
            {
                // prevDay is a new default DateTime on every pass, so each item whose Date is not
                // the default clears the cached decorations for its date.
                DateTime prevDay = new DateTime();
                if (!prevDay.Equals(item.Date))
                {
                    prevDay = item.Date;

                    // insert before Deleting all Decos from same of item date.
                    for (int index = _data.TodayDecoList.Count - 1; index >= 0; index--)
                    {
                        if (_data.TodayDecoList[index].Date.Equals(prevDay))
                        {
                            _data.TodayDecoList.RemoveAt(index);
                        }
                    }
                }
            }

            foreach (TodayDecoItem item in items)
            {
                try
                {
                    if (item.IsAddedDeco)
                    {
                        LocalFile_ srcFile;
                        DeviceFolder_ dstFolder;

                        // The srcFile and dstFolder outputs are not read here. The item joins the
                        // cache before its copy runs, and IsAddedDeco is cleared once the job has
                        // ended.
                        job = CreateTodayDeco(item, out srcFile, out dstFolder);
                        _data.TodayDecoList.Add(item);
                        job.JobEnd += job_JobEnd;
                        job.Begin();
                        FileJob.WaitOne();
                        FileJob.Reset();
                        job.JobEnd -= job_JobEnd;
                        item.IsAddedDeco = false;
                    }
                }
                catch (Exception e)
                {
                    WriteError(e);
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Builds a copy job for one decoration file. The source is "&lt;short date&gt;.dco" in the
        /// internal-memory "MYD\today" folder under the model's Send directory in the user's
        /// Personal folder. The destination is the system\MYD\today folder on the internal volume.
        /// ToShortDateString follows the current culture, so the file name's form depends on it.
        /// Both nodes are also handed back through the out parameters.
        /// </summary>
        private IFileJob_ CreateTodayDeco(TodayDecoItem item, out LocalFile_ localFile, out DeviceFolder_ devFolder)
        {
            IFileJob_ job = new FileJob_();

            string basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";
            IDeviceConnection con = GetDeviceConnection(_deviceConnection, MemoryType.Internal);
            string yearMonth = item.Date.ToString("yyyy-MM");

            string strDrive = GetDrive(_deviceConnection, MemoryType.Internal);
            string strPath = string.Format("{0}system\\MYD\\today", strDrive);
            string strSrcPath = string.Format("{0}\\Send\\{1}\\{2}\\MYD\\today", basePath, con.ModelName, "Internal");

            localFile = null;
            localFile = FileService_.CreateLocalFileNode(strSrcPath, item.Date.ToShortDateString() + ".dco");

            devFolder = new DeviceFolder_(con);
            devFolder.ParentPath = strPath;
            localFile.CopyTo(devFolder, ref job);

            return job;
        }


        /// <summary>
        /// Runs the same one-job-at-a-time loop as ApplyDiaryToDevice, but for anylog files. Delete
        /// removes the file from system\MYD\anylog, and Insert or Update copies the local file into
        /// the "Anylog" folder under system\MYD. The cache and Anylog counters change only after a
        /// successful job. The method returns true even after a cancel or an exception.
        /// </summary>
        private bool ApplyAnylogToDevice(AnylogItems items)
        {

            try
            {
                if (items.Count == 0)
                {
                    savedResult.Anylog = new SavedEventArgs(DiaryType.Anylog, items.Count, 0, 0);
                    return true;
                }

                WriteLog(string.Format("ApplyAnylog Count - {0}", items.Count));
                // iTotal is not read later in this method.
                int iTotal = items.Count;
                foreach (AnyLogItem item in items)
                {
                    if (isCanceled)
                    {
                        break;
                    }

                    IFileJob_ job = null;
                    if (item.Mode == OperationMode.Delete)
                    {
                        job = this.DeleteAnylog(item);
                    }
                    else if (item.Mode == OperationMode.Update)
                    {
                        job = this.CreateAnylog(item);
                    }
                    else if (item.Mode == OperationMode.Insert)
                    {
                        job = this.CreateAnylog(item);
                    }

                    WriteLog(string.Format("Mode={0}, FileName : {1}", item.Mode.ToString(), item.FileName));
                    if (job != null)
                    {
                        isSuccess = false;
                        WriteLog(string.Format("Begin FileJob - {0}", item.FileName));
                        job.JobEnd += job_JobEnd;
                        job.Begin();
                        FileJob.WaitOne();
                        FileJob.Reset();
                        if (isSuccess)
                        {
                            if (item.Mode == OperationMode.Insert)
                            {
                                item.Mode = OperationMode.Preserve;
                                item.IsChecked = false;
                                item.IsDeleted = false;
                                _data.AnyLogList.Add(item);
                                savedResult.Anylog.Insert++;
                            }
                            else if (item.Mode == OperationMode.Delete)
                            {
                                AnyLogItem existing = _data.GetAnylogItem(item);
                                if (existing != null)
                                {
                                    _data.AnyLogList.Remove(existing);
                                }
                                savedResult.Anylog.Delete++;
                            }
                            savedResult.Anylog.Failed--;
                            savedResult.Anylog.Success++;
                        }
                        job.JobEnd -= job_JobEnd;
                    }
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }
           
            return true;
        }

        /// <summary>
        /// Shared JobEnd handler for diary, anylog and decoration jobs. It applies the same success
        /// rule as fileJob_JobEnd, and its finally block always releases the thread waiting on
        /// FileJob.
        /// </summary>
        void job_JobEnd(object sender, JobEndEventArgs e)
        {
            try
            {
                this.WriteLog(string.Format("{0} - {1}", e.JobInfo.Error.ToString(), e.JobInfo.FileName));
                if (e.JobInfo.Error.ToString().ToLower().Equals("success"))
                {
                    isSuccess = true;
                }
            }
            catch (Exception exc)
            {
                WriteError(exc);
            }
            finally
            {
                this.WriteLog("End FileJob");
                FileJob.Set();
            }
        }

        /// <summary>
        /// Builds a device delete job for a diary in system\MYD\diary\&lt;yyyy-MM&gt; on the item's
        /// memory volume. Without a stored file name, the name is rebuilt as
        /// "&lt;yyyy-MM-dd&gt;;&lt;HH-mm-ss&gt;;&lt;Title&gt;.dry". A diary written at 09:15:00 and
        /// titled Trip gives "&lt;its date&gt;;09-15-00;Trip.dry".
        /// </summary>
        private IFileJob_ DeleteDiary(DiaryItem item)
        {
            IDeviceConnection con = GetDeviceConnection(_deviceConnection, item.MemoryType);
            string strDrive = GetDrive(_deviceConnection, item.MemoryType);
            string strPath = string.Format("{0}system\\MYD\\diary\\{1}", strDrive, item.Date.ToString("yyyy-MM"));
            string fileName = item.FileName;
            if (string.IsNullOrEmpty(item.FileName))
            {
                fileName = string.Format("{0};{1};{2}.dry", item.Date.ToString("yyyy-MM-dd"), item.Date.ToString("HH-mm-ss"), item.Title);
            }
            DeviceFile_ localFile = FileService_.CreateDeviceFileNode(strPath, fileName, con);
            IFileJob_ job = new FileJob_();
            localFile.Delete(ref job);

            return job;
        }

        /// <summary>
        /// Builds a delete job for an anylog file in system\MYD\anylog on the item's memory volume.
        /// Unlike diaries there is no fallback name, so the item's FileName must be set.
        /// </summary>
        private IFileJob_ DeleteAnylog(AnyLogItem item)
        {
            IDeviceConnection con = GetDeviceConnection(_deviceConnection, item.MemoryType);
            string strDrive = GetDrive(_deviceConnection, item.MemoryType);
            string strPath = string.Format("{0}system\\MYD\\anylog", strDrive);
            string fileName = item.FileName;
            DeviceFile_ localFile = FileService_.CreateDeviceFileNode(strPath, fileName, con);
            IFileJob_ job = new FileJob_();
            localFile.Delete(ref job);

            return job;
        }

        /// <summary>
        /// Builds a copy job for one diary file. The source is the item's file in
        /// "Send\&lt;model&gt;\Internal|External\MYD\Diary\&lt;yyyy-MM&gt;" under the user's
        /// MyDiary folder, and the destination is a "&lt;yyyy-MM&gt;" folder under system\MYD\diary
        /// on the matching volume. If building the nodes throws, the error is logged and the
        /// untouched job created at the top is returned. The caller still begins and waits on that
        /// job.
        /// </summary>
        private IFileJob_ CreateDiary(DiaryItem item)
        {
            IFileJob_ job = new FileJob_();
            try
            {
                string basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";
                IDeviceConnection con = GetDeviceConnection(_deviceConnection, item.MemoryType);
                string yearMonth = item.Date.ToString("yyyy-MM");

                string strDrive = GetDrive(_deviceConnection, item.MemoryType);
                string strPath = string.Format("{0}system\\MYD\\diary", strDrive);
                string strSrcPath = string.Format("{0}\\Send\\{1}\\{2}\\MYD\\Diary\\{3}", basePath, con.ModelName, item.MemoryType == MemoryType.Internal ? "Internal" : "External", yearMonth);

                LocalFile_ srcFile = null;
                srcFile = FileService_.CreateLocalFileNode(strSrcPath, item.FileName);

                DeviceFolder_ dstFolder = new DeviceFolder_(con);
                dstFolder.ParentPath = strPath;
                dstFolder.Name = yearMonth;
                srcFile.CopyTo(dstFolder, ref job);
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }
            return job;
        }

        /// <summary>
        /// Builds a copy job for a decoration whose local file name is its Title. The source is the
        /// internal Send folder, and the destination is a "&lt;yyyy-MM&gt;" folder under
        /// system\MYD\today. The same fallback to an untouched job applies on an exception.
        /// </summary>
        private IFileJob_ CreateTodayMemoDeco(TodayDecoItem item)
        {
            IFileJob_ job = new FileJob_();
            try
            {
                string basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";
                IDeviceConnection con = GetDeviceConnection(_deviceConnection, MemoryType.Internal);
                string yearMonth = item.Date.ToString("yyyy-MM");

                string strDrive = GetDrive(_deviceConnection, MemoryType.Internal);
                string strPath = string.Format("{0}system\\MYD\\today", strDrive);
                string strSrcPath = string.Format("{0}\\Send\\{1}\\{2}\\MYD\\today", basePath, con.ModelName, "Internal");

                LocalFile_ srcFile = null;
                srcFile = FileService_.CreateLocalFileNode(strSrcPath, ((DecoItem)item).Title);

                DeviceFolder_ dstFolder = new DeviceFolder_(con);
                dstFolder.ParentPath = strPath;
                dstFolder.Name = yearMonth;
                srcFile.CopyTo(dstFolder, ref job);
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }
            return job;
        }

        /// <summary>
        /// Builds a copy job for one anylog file from the matching Internal or External Send folder
        /// into the "Anylog" folder under system\MYD on that volume. An exception leaves the
        /// untouched job to be returned.
        /// </summary>
        private IFileJob_ CreateAnylog(AnyLogItem item)
        {
            IFileJob_ job = new FileJob_();
            try
            {
                string basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";
                IDeviceConnection con = GetDeviceConnection(_deviceConnection, item.MemoryType);

                string strDrive = GetDrive(_deviceConnection, item.MemoryType);
                string strPath = string.Format("{0}system\\MYD\\anylog", strDrive);
                string strSrcPath = string.Format("{0}\\Send\\{1}\\{2}\\MYD\\anylog", basePath, con.ModelName, item.MemoryType == MemoryType.Internal ? "Internal" : "External");

                LocalFile_ srcFile = null;
                srcFile = FileService_.CreateLocalFileNode(strSrcPath, item.FileName);

                DeviceFolder_ dstFolder = new DeviceFolder_(con);
                dstFolder.ParentPath = string.Format("{0}system\\MYD", strDrive);
                dstFolder.Name = "Anylog";
                srcFile.CopyTo(dstFolder, ref job);
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }
            return job;
        }

        /// <summary>
        /// Adds a today item to the local mirror database and returns the new row id, or -1 if
        /// opening or inserting throws. The database file is named after the connection ID, padded
        /// to eight digits: connection 42 uses "\00000042.dat" under the application data path. The
        /// database is closed in every case.
        /// </summary>
        private int InsertTodayToMirrorDB(TodayItem item)
        {
            int ID = -1;
            MyDiaryDBHandler dbHandler = new MyDiaryDBHandler();
            string strFileName = string.Format("\\{0:D8}.dat", _deviceConnection.DeviceConnectionID);
            string strDBPath = CalleVex.Common.PimsEnvironment._appDataPath + strFileName;
            try
            {
                dbHandler.OpenDB(strDBPath);

				ID = dbHandler.Insert(item);
            }
            catch (Exception e)
            {
                this.Log(e.Message + e.StackTrace);
            }
            finally
            {
                dbHandler.CloseDB();
            }

            return ID;
        }

        /// <summary>
        /// Updates or deletes a today item's row in the same per-connection mirror database,
        /// according to its Mode. Any other mode, or an exception, returns false. In this class it
        /// is called only for Update items, and a false result keeps ApplyTodayToDevice from
        /// sending the update to the device.
        /// </summary>
        private bool ApplyTodayToMirrorDB(TodayItem item)
        {
            bool check = false;

            MyDiaryDBHandler dbHandler = new MyDiaryDBHandler();
            string strFileName = string.Format("\\{0:D8}.dat", _deviceConnection.DeviceConnectionID);
            string strDBPath = CalleVex.Common.PimsEnvironment._appDataPath + strFileName;
            try
            {                
                dbHandler.OpenDB(strDBPath);

                switch (item.Mode)
                {
                    case OperationMode.Update:
                        check = dbHandler.Update(item);
                        break;                        
                    case OperationMode.Delete:
                        check = dbHandler.Delete(item);
                        break;
                }               
            }
            catch (Exception e)
            {
                this.Log(e.Message + e.StackTrace);
            }
            finally
            {
                dbHandler.CloseDB();
            }

            return check;
        }

        /// <summary>
        /// Writes the whole mission batch under the given mission ID to the per-connection mirror
        /// database, closing it in every case. The result is false on an exception.
        /// </summary>
        private bool ApplyMissionToMirrorDB(MissionItems items, int ID)
        {
            bool check = false;

            MyDiaryDBHandler dbHandler = new MyDiaryDBHandler();
            string strFileName = string.Format("\\{0:D8}.dat", _deviceConnection.DeviceConnectionID);
            string strDBPath = CalleVex.Common.PimsEnvironment._appDataPath + strFileName;
            try
            {                
                dbHandler.OpenDB(strDBPath);

                check = dbHandler.UpdateMission(items, ID);
            }
            catch (Exception e)
            {
                this.Log(e.Message + e.StackTrace);
            }
            finally
            {
                dbHandler.CloseDB();
            }

            return check;
        }

        #endregion


        #region Backup
        /// <summary>
        /// Restarts the provider load without clearing the cache or the diary flag. Because
        /// isDiaryLoad keeps its value, ResultOfAllLoad does not reload diary files that are
        /// already loaded.
        /// </summary>
        private void LoadPimsData()
        {
            try
            {
                isMissionLoad = false;
                this.isDDayLoad = false;
                this.isScheduleLoad = false;
                _deviceProviders.ProcessProviderLoadData();
            }
            catch (Exception e)
            {
                this.WriteError(e);
                State = ServiceState.Loaded;
            }
            State = ServiceState.Loading;
        }

        /// <summary>
        /// Worker started by ResultOfAllLoad. It reads calendar events from the calendar provider
        /// and turns each into a Schedule today item under the shared list lock. A cancel clears
        /// the whole TodayList, including D-day items the other loader may already have added. The
        /// finally block always marks the schedule load done and calls FinishLoad, even after an
        /// error, and FinishLoad then checks whether the other loaders are finished too.
        /// </summary>
        void LoadScheduleDataThread()
        {
            try
            {
                this.WriteLog("Start Schedule DataProvider.");
                MyDiaryHelper helper = new MyDiaryHelper();
                List<IDataItem> ScheduleList = this._dataProvider_Calendar.GetDataStream("Schedule", "CALENDAR_EVENT");
                this.WriteLog(string.Format("Schedule Count={0:d}", ScheduleList.Count));
                lock (_todayListLock)
                {
                    foreach (IDataItem item in ScheduleList)
                    {
                        if (isCanceled)
                        {
                            _data.TodayList.Clear();
                            break;
                        }

                        helper.AddTodayList(_data, item, TodayType.Schedule);
                    }
                }

                ScheduleList.Clear();
            }
            catch (Exception e)
            {
                this.WriteError(e);
                State = ServiceState.Loaded;
            }
            finally
            {
                this.WriteLog("End Schedule DataProvider.");
                isScheduleLoad = true;
                FinishLoad();
            }
        }

        /// <summary>
        /// Same pattern as the schedule loader, for D-day records from the D-day provider. It holds
        /// the same lock, so the two loaders fill TodayList one after the other.
        /// </summary>
        void LoadDDayDataThread()
        {
            try
            {
                this.WriteLog("Start DDay DataProvider.");
                MyDiaryHelper helper = new MyDiaryHelper();
                List<IDataItem> DDayList = this._dataProvider_DDay.GetDataStream("DDay", "DDAY");
                this.WriteLog(string.Format("DDay Count={0:d}", DDayList.Count));
                lock (_todayListLock)
                {
                    foreach (IDataItem item in DDayList)
                    {
                        if (isCanceled)
                        {
                            _data.TodayList.Clear();
                            break;
                        }

                        helper.AddTodayList(_data, item, TodayType.DDay);
                    }
                }

                DDayList.Clear();
            }
            catch (Exception e)
            {
                this.WriteError(e);
                State = ServiceState.Loaded;
            }
            finally
            {
                this.WriteLog("End DDay DataProvider.");
                isDDayLoad = true;
                FinishLoad();
            }
        }

        /// <summary>
        /// Reads the mission record from the mission provider into the cache, then loads each
        /// mission's image bytes from the phone's system volume. The local path is built the same
        /// way as in DeleteMissionImage: the drive string, then the image path with slashes flipped
        /// and the "pcsync\" and "mmda\" segments removed. This list is filled without the
        /// today-list lock. The finally block always marks the mission load done and calls
        /// FinishLoad.
        /// </summary>
        void LoadMissionDataThread()
        {
            try
            {
                this.WriteLog("Start Mission DataProvider.");
                MyDiaryHelper helper = new MyDiaryHelper();
                List<IDataItem> MissionList = _dataProvider_Mission.GetDataStream("Mydiary_Mission", "MYDIARY_MISSION");
                WriteLog(string.Format("Mission Count={0:d}", MissionList.Count));
                foreach (IDataItem item in MissionList)
                {
                    if (isCanceled)
                    {
                        _data.MissionList.Clear();
                        break;
                    }

                    helper.AddMissionList(_data, item);
                }

                IDeviceConnection dc = MyDiaryFileService.GetSystemDrive(this.DeviceConnection);
                string drive = MyDiaryFileService.GetDrive(dc);

                foreach(Mission item in _data.MissionList)
                {
                    if (!string.IsNullOrEmpty(item.ImagePath))
                    {
                        item.ImageFullPath = string.Format("{0}{1}", drive, item.ImagePath.Replace("/", "\\").Replace("pcsync\\", "").Replace("mmda\\", ""));
                        item.ImageByte = ImageHelper.ImageToBinary(item.ImageFullPath);
                    }
                }
            }
            catch (Exception e)
            {
                this.WriteError(e);
                State = ServiceState.Loaded;
            }
            finally
            {
                this.WriteLog("End Mission DataProvider.");
                isMissionLoad = true;
                FinishLoad();
            }
        }

        /// <summary>
        /// Starts the asynchronous diary and anylog file load. This thread returns right after
        /// calling Load. Completion is signalled only by fileService_Loaded, which sets
        /// isDiaryLoad. The same file service instance is reused across loads and is built over the
        /// current cache.
        /// </summary>
        void LoadDiaryDataThread()
        {
            try
            {
                if (!isDiaryLoading)
                {
                    isDiaryLoading = true;
                }
                WriteLog("Start Diary Load");
                if (fileService == null)
                {
                    fileService = new MyDiaryFileService(_deviceConnection, _data);
                }
                // The handler is added on every load and removes itself when it runs, so each load
                // gets exactly one callback.
                fileService.Loaded += new DiaryLoadedHandler(this.fileService_Loaded);
                fileService.Load();
            }
            catch (Exception e)
            {
                this.WriteError(e);
                State = ServiceState.Loaded;
            }
            finally
            {
                WriteLog("End Diary Load");
            }
        }

        /// <summary>
        /// isLoadingExternal prevents overlapping external-memory reloads. conn passes the
        /// connection to ReloadThread, which takes no parameter.
        /// </summary>
        bool isLoadingExternal = false;
        IDeviceConnection conn = null;
        /// <summary>
        /// Copies the memory-loaded flags and replaces the cached diary and anylog lists wholesale
        /// with the loaded ones. It then marks the diary load done in finally, whatever happened,
        /// and lets FinishLoad decide whether the whole load is complete.
        /// </summary>
        void fileService_Loaded(DiaryLoadedEventArgs e)
        {
            try
            {
                isLoadingExternal = false;
                _data.IsLoadedExternalMemory = e.Data.IsLoadedExternalMemory;
                _data.IsLoadedInternalMemory = e.Data.IsLoadedInternalMemory;
                _data.DiaryList = e.Data.DiaryList;
                _data.AnyLogList = e.Data.AnyLogList;

                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                fileService.Loaded -= new DiaryLoadedHandler(this.fileService_Loaded);
            }
            catch (Exception ex)
            {
                this.WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
                isDiaryLoad = true;
                FinishLoad();
            }
        }

        /// <summary>
        /// Per-source completion flags. Each is set by its loader's finally block or callback and
        /// cleared by RequestLoadData. FinishLoad requires all four. isDiaryLoading only keeps
        /// ResultOfAllLoad from starting a second diary thread while one is running.
        /// </summary>
        bool isScheduleLoad = false;
        bool isDDayLoad = false;
        bool isMissionLoad = false;
        bool isDiaryLoading = false;
        bool isDiaryLoad = false;

        /// <summary>
        /// Called by every loader when it finishes. Only a call that sees all four flags set, with
        /// no cancel pending, posts the Loaded state to the UI dispatcher. That same post enables
        /// ReLoadDrive through InternalMemoryLoad.
        /// </summary>
        private void FinishLoad()
        {
            if (isScheduleLoad && isDDayLoad && isMissionLoad && isDiaryLoad && !isCanceled)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    State = ServiceState.Loaded;
                    InternalMemoryLoad = true;
                }));
            }
        }

        /// <summary>
        /// False until the first full load has posted Loaded. ReLoadDrive starts an external reload
        /// only after that.
        /// </summary>
        private bool InternalMemoryLoad { get; set; }
        /// <summary>
        /// Reloads external-memory diaries for a newly reported connection. A reload already in
        /// progress makes this return at once. Otherwise the connection is stored for the worker,
        /// and only when the internal load has completed is an STA thread started and the state set
        /// to Loading.
        /// </summary>
        public override void ReLoadDrive(IDeviceConnection con)
        {

            if (isLoadingExternal)
            {
                return;
            }
            isLoadingExternal = true;
            try
            {
                conn = con;
                if (InternalMemoryLoad)
                {
                    Thread thread = new Thread(new ThreadStart(ReloadThread));
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    State = ServiceState.Loading;
                }
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }
        }

        /// <summary>
        /// Loads diaries and anylogs from external memory only, on the connection stored by
        /// ReLoadDrive, and reports through fileService2_Loaded.
        /// </summary>
        void ReloadThread()
        {
            MyDiaryFileService2 service2 = new MyDiaryFileService2(conn, MemoryType.External);
            service2.Loaded += new DiaryLoadedHandler(this.fileService2_Loaded);
            service2.Load();
        }

        /// <summary>
        /// Appends the external items to the cached lists instead of replacing them, and updates
        /// only the external-memory flag. Since the four load flags are still set from the internal
        /// load, FinishLoad posts Loaded again unless a cancel is pending.
        /// </summary>
        void fileService2_Loaded(DiaryLoadedEventArgs e)
        {
            try
            {
                isLoadingExternal = false;
                _data.IsLoadedExternalMemory = e.Data.IsLoadedExternalMemory;

                foreach (DiaryItem item in e.Data.DiaryList)
                {
                    _data.DiaryList.Add(item);
                }

                foreach (AnyLogItem anl in e.Data.AnyLogList)
                {
                    _data.AnyLogList.Add(anl);
                }
            }
            catch (Exception ex)
            {
                this.WriteError(ex);
                State = ServiceState.Loaded;
            }
            finally
            {
                FinishLoad();
            }
        }

        #endregion

        #region ResultHandler

        /// <summary>
        /// Provider-manager callback. On the final report it resets the counters and acts on the
        /// state. During a load, or right after changes were saved while loading, it starts a
        /// thread for each source whose flag is not set. During a save, or right after changes were
        /// saved while saving, it ends the mission provider's sync and marks the service UPDATED.
        /// Progress reports read the mission provider's last response: an item-count response sets
        /// the totals and restarts the timeout, and any other response counts one down.
        /// </summary>
        private void ResultOfAllLoad(bool isEnd)
        {
            if (isEnd)
            {
                this.Log(string.Format("isEnd({0})", isEnd.ToString()));

                this._remainedResponse = 0;
                this._totalActionCount = 0;

                if (this.State == ServiceState.Loading ||
                    (
                        this.State == ServiceState.CHANGES_SAVED &&
                        this.PrevState == ServiceState.Loading
                    )
                   )
                {
                    if (!isDDayLoad)
                    {
                        Thread loadDDay = new Thread(new ThreadStart(this.LoadDDayDataThread));
                        loadDDay.Start();
                    }
                    if (!isMissionLoad)
                    {
                        Thread loadMission = new Thread(new ThreadStart(this.LoadMissionDataThread));
                        loadMission.Start();
                    }
                    if (!isScheduleLoad)
                    {
                        Thread loadSchedule = new Thread(new ThreadStart(this.LoadScheduleDataThread));
                        loadSchedule.Start();
                    }
                    // The diary thread is skipped if a diary load is still running or already
                    // finished, and isDiaryLoading is set by the thread itself. The three
                    // data-provider loaders use no such running flag.
                    if (!isDiaryLoading && !isDiaryLoad)
                    {
                        // Thread drive load have to be STA.
                        Thread loadDiary = new Thread(new ThreadStart(this.LoadDiaryDataThread));
                        loadDiary.SetApartmentState(ApartmentState.STA);
                        loadDiary.Start();
                    }
                }
                else if (this.State == ServiceState.Saving ||
                    (
                    this.State == ServiceState.CHANGES_SAVED &&
                        this.PrevState == ServiceState.Saving
                    ))
                {
                    _dataProvider_Mission.SetSyncStatusEnd();
                    this.State = ServiceState.UPDATED;
                }

                else
                {
                    this.WriteLog("[Calendar_Event_DeviceService: Unknown state]" + _state);
                }
            }
            else
            {
                DeviceDataServiceLib.tagACTION_RESPONSE response = _dataProvider_Mission.LastActionResponse;
                if (response.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACT_DATA_ITEM_COUNT)
                {
                    long responeValue = response.response;
                    this._totalActionCount = (int)responeValue;
                    this._remainedResponse = this._totalActionCount;
                    this.Log(string.Format("itemCount({0})", this._remainedResponse));

                    // Any earlier timeout timer is stopped first, so a new item count never leaves
                    // two timeouts armed.
                    if (this._timer != null)
                    {
                        this._timer.Stop();
                        this._timer = null;
                    }

                    if (this._state == ServiceState.Loading)
                    {
                        this._timer = new DispatcherTimer();
                        // The timeout grows with the reported item count: 50 seconds plus half a
                        // second per item. For 20 items that is 50000 + 20 × 500 = 60000 ms, one
                        // minute, before InvokeTimeOverHandler fires. DispatcherTimer ticks on the
                        // dispatcher of the thread that creates it.
                        this._timer.Interval = TimeSpan.FromMilliseconds(50000 + responeValue * 500);
                        this._timer.Tick += new EventHandler(this.InvokeTimeOverHandler);
                        this._timer.Start();
                    }
                }
                else
                {
                    this._remainedResponse--;
                    this.Log(string.Format("[{0}/{1}], {2}", this._remainedResponse, this._totalActionCount, response.ToString()));
                }
            }
          

        }

        #endregion

        

        #region DataMerge
        /// <summary>
        /// Prepares a save against the cache. For today items, missions, diaries and anylogs, an
        /// item that is both in Delete mode and flagged IsDeleted marks its cached counterpart as
        /// deleted. Insert-mode missions, diaries and anylogs are collected into added, today
        /// inserts are not, and every decoration is collected. The save thread uses added only to
        /// decide whether new files need the space check and directory setup.
        /// </summary>
        private void DataMerge(MyDiaryData data, out MyDiaryData added)
        {
            added = new MyDiaryData();

            foreach (TodayItem item in data.TodayList)
            {
                if (item.Mode == OperationMode.Delete && item.IsDeleted)
                {
                    TodayItem existing = _data.GetTodayItem(item);
                    if (existing != null)
                    {
                        existing.IsDeleted = true;
                    }
                }
            }

            foreach (TodayDecoItem item in data.TodayDecoList)
            {
                added.TodayDecoList.Add(item);
            }

            foreach (Mission item in data.MissionList)
            {
                if (item.Mode == OperationMode.Delete && item.IsDeleted)
                {
                    Mission existing = _data.GetMissionItem(item);
                    if (existing != null)
                    {
                        existing.IsDeleted = true;
                    }
                }
                else if (item.Mode == OperationMode.Insert)
                {
                    added.MissionList.Add(item);
                }
            }

            foreach (DiaryItem item in data.DiaryList)
            {
                if (item.Mode == OperationMode.Delete && item.IsDeleted)
                {
                    DiaryItem existing = _data.GetDiaryItem(item);
                    if (existing != null)
                    {
                        existing.IsDeleted = true;
                    }
                }
                else if (item.Mode == OperationMode.Insert)
                {
                    added.DiaryList.Add(item);
                }
            }

            foreach (AnyLogItem item in data.AnyLogList)
            {
                if (item.Mode == OperationMode.Delete && item.IsDeleted)
                {
                    AnyLogItem existing = _data.GetAnylogItem(item);
                    if (existing != null)
                    {
                        existing.IsDeleted = true;
                    }
                }
                else if (item.Mode == OperationMode.Insert)
                {
                    added.AnyLogList.Add(item);
                }
            }
        }
        #endregion

        #region Util
        /// <summary>
        /// Returns the matching volume's Drive string with any leading or trailing parentheses
        /// removed, so "(E:\)" becomes "E:\". Every path built in this class puts this string
        /// directly in front of a relative segment such as "system\MYD".
        /// </summary>
        private string GetDrive(IDeviceConnection con, MemoryType type)
        {
            IDeviceConnection dc = GetDeviceConnection(con, type);
            string drive = dc.Drive;
            drive = drive.TrimStart('(', ')');
            drive = drive.TrimEnd('(', ')');

            return drive;
        }

        /// <summary>
        /// Finds, among the sibling connections of the device's parent, the volume for the
        /// requested memory type. Internal prefers nothing between its two rules: the first
        /// connection in list order that is either a mass-storage system volume or an etc volume
        /// wins. External takes the first external memory volume. Models whose name contains the
        /// given string are searched without the CanBeBrowsed filter. The result is null when
        /// nothing matches or the search throws.
        /// </summary>
        private IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, MemoryType type)
        {
            IDeviceConnection findDC = null;
            try
            {
                if (tempConnection.ModelName.Contains("W880"))
                {
                    foreach (IDeviceConnection dc in tempConnection.Parent.DeviceConnectionList)
                    {
                        if (type == MemoryType.Internal)
                        {
                            if (dc.VolumeInfo == VolumeInfo.System &&
                                dc.ConnectionMode == ConnectionMode.MassStorage)
                            {
                                findDC = dc;
                                break;
                            }
                            else if (dc.VolumeInfo == VolumeInfo.EtcVolume)
                            {
                                // PhoneChild Mode..
                                findDC = dc;
                                break;
                            }
                        }
                        else if (type == MemoryType.External)
                        {
                            if (dc.VolumeInfo == VolumeInfo.ExternalMemoryVolume)
                            {
                                findDC = dc;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (IDeviceConnection dc in tempConnection.Parent.DeviceConnectionList)
                    {
                        if (dc.CanBeBrowsed)
                        {
                            if (type == MemoryType.Internal)
                            {
                                if (dc.VolumeInfo == VolumeInfo.System &&
                                    dc.ConnectionMode == ConnectionMode.MassStorage)
                                {
                                    findDC = dc;
                                    break;
                                }
                                else if (dc.VolumeInfo == VolumeInfo.EtcVolume)
                                {
                                    // PhoneChild Mode..
                                    findDC = dc;
                                    break;
                                }
                            }
                            else if (type == MemoryType.External)
                            {
                                if (dc.VolumeInfo == VolumeInfo.ExternalMemoryVolume)
                                {
                                    findDC = dc;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }

            return findDC;
        }

        /// <summary>
        /// Turns megabytes into bytes, and returns 0 for zero or negative input. For example, 3 MB
        /// becomes 3 × 1024 × 1024 = 3145728 bytes.
        /// </summary>
        private long ConvertMByteToByte(double lbValue)
        {
            if (lbValue > 0)
            {
                double d = 1024;
                long ilByte = (long)(lbValue * d * d);

                return ilByte;
            }

            return 0;
        }

        /// <summary>
        /// Sums the length of every file under path, recursing into subfolders. A missing folder
        /// gives 0. An access error is logged and the sum gathered before it is returned.
        /// </summary>
        private long GetDirectorySize(string path)
        {
            long size = 0;
            try
            {
                DirectoryInfo di = new DirectoryInfo(path);
                if (!di.Exists)
                {
                    return 0;
                }

                DirectoryInfo[] dis = di.GetDirectories();
                foreach (DirectoryInfo child in dis)
                    size += GetDirectorySize(child.FullName);

                FileInfo[] files = di.GetFiles();
                foreach (FileInfo file in files)
                {
                    size += file.Length;
                }
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }

            return size;
        }

        /// <summary>
        /// Returns true only when the target volume's free space, in whole megabytes, is non-zero
        /// and at least the size of the local Send folder that holds this memory type's outgoing
        /// files. Any exception returns false, and the save then ends with FAIL.
        /// </summary>
        private bool CheckDeviceDiscSpace(IDeviceConnection TargetConnection, MemoryType memoryType)
        {
            bool ret = false;
            try
            {
                ulong remainB = FileService_.GetDriveFreeSpace(TargetConnection, (uint)TargetConnection.HarewareIndex);
                // Integer division floors the free space to whole megabytes before it is converted
                // back. For example, 1.9 MB free counts as 1048576 bytes, so a 1.5 MB folder fails
                // the check.
                ulong remain = remainB / (1024 * 1024);
                ulong totalB = FileService_.GetDriveTotalSpace(TargetConnection, (uint)TargetConnection.HarewareIndex);
                ulong total = totalB / (1024 * 1024);

                string basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";
                string strSrcPath = string.Format("{0}\\Send\\{1}\\{2}\\MYD", basePath, TargetConnection.ModelName, memoryType == MemoryType.Internal ? "Internal" : "External");

                long folderSize = GetDirectorySize(strSrcPath);

                if (remain == 0 || ConvertMByteToByte(remain) < folderSize)
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                this.WriteError(e);
            }

            return ret;
        }

        /// <summary>
        /// Reports whether data already appears in dst's lists. A D-day item matches on the same
        /// content and the same TargetDate as a short-date string, so the time of day is ignored.
        /// Other today items match on the same type, detail and start time. Diaries and anylogs
        /// match on GetFileName. Other types, or any exception, give false.
        /// </summary>
        private bool CheckDuplication(DiaryType type, object data, object dst)
        {
            bool ret = false;
            try
            {
                switch (type)
                {
                    case DiaryType.Today:
                        TodayItem item = data as TodayItem;

                        foreach (TodayItem title in (dst as MyDiaryData).TodayList)
                        {
                            if (item.Type == TodayType.DDay)
                            {
                                if (title.Type != TodayType.DDay) continue;
                                if (!item.DDay.Content.Equals(title.DDay.Content)) continue;
                                if (!item.DDay.TargetDate.ToShortDateString().Equals(title.DDay.TargetDate.ToShortDateString())) continue;                                

                                ret = true;
                                break;
                            }
                            else
                            {
                                if (item.Type != title.Type) continue;
                                if (!item.Calendar.Detail.Equals(title.Calendar.Detail)) continue;
                                if (!item.Calendar.StartTime.Equals(title.Calendar.StartTime)) continue;

                                ret = true;
                                break;
                            }
                        }
                        break;

                    case DiaryType.Diary:
                        DiaryItem diaryItem = data as DiaryItem;

                        foreach (DiaryItem diary in (dst as MyDiaryData).DiaryList)
                        {                           
                            if (diaryItem.GetFileName() != diary.GetFileName()) continue;

                            ret = true;
                            break;
                        }
                        break;

                    case DiaryType.Anylog:
                        AnyLogItem anylogItem = data as AnyLogItem;

                        foreach (AnyLogItem diary in (dst as MyDiaryData).AnyLogList)
                        {
                            if (anylogItem.GetFileName() != diary.GetFileName()) continue;

                            ret = true;
                            break;
                        }
                        break;
                }

            }
            catch (Exception e)
            {
                this.WriteError(e);
            }

            return ret;
        }

        /// <summary>
        /// True when any app listed in the device profile has a name containing "MYDIARY", compared
        /// in upper case.
        /// </summary>
        public bool GetSupportMyDiary()
        {
            DeviceProfileInfo dfi = DeviceConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

            foreach (SupportAppInfo app in dfi._supportApp)
            {
                if (app.AppName.ToUpper().Contains("MYDIARY"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the device label. The model name gets " / " and the not-supported text in the
        /// None and INVALID states, or " (phone" when a phone number is known. When both storage
        /// locations are used, the SIM type is appended after " (" or "/" and a closing ")" is
        /// added whenever the text contains "(". For example, model X with phone 123, both
        /// locations and SIM1 gives "X (123/SIM1)", and model X alone gives "X".
        /// </summary>
        public string DisplayNameWithSupportMode
        {
            get
            {
                string realName = this.ModelName;

                if (State == ServiceState.None || State == ServiceState.INVALID)
                {
                    realName += " / ";
                    realName += Res.CMN_NotSupport;
                }
                else if (!string.IsNullOrEmpty(this.PhoneNumber))
                {
                    realName += " (";
                    realName += this.PhoneNumber;
                }

                if (StorageLocation == StorageLocationType.Both)
                {
                    if (!realName.Contains("("))
                    {
                        realName += " (";
                    }
                    else
                    {
                        realName += "/";
                    }

                    if (_simType == SIMType.SIM1)
                        realName += "SIM1";
                    else
                        realName += this._simType;
                }

                if (realName.Contains("("))
                {
                    realName += ")";
                }
   
                return realName;
            }
        }
        #endregion

        #region Log 

        /// <summary>
        /// Sends a two-line error entry, with message and stack trace and each line stamped and
        /// tagged, to the inherited Log and to the trace output. The "hh" format is a 12-hour clock
        /// with no AM/PM marker.
        /// </summary>
        public void WriteError(Exception e)
        {
            string log = string.Format("{0} : [{1}]-Message:{2}\r\n{0} : [{1}]-StacTrace:{3}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", e.Message, e.StackTrace);
            this.Log(log);
            WriteLog(log);
        }

        /// <summary>
        /// Writes one stamped, tagged line to System.Diagnostics.Trace listeners. WriteError passes
        /// already-stamped text, so those lines carry two stamps.
        /// </summary>
        public void WriteLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg));
        }
        #endregion
    }
}
