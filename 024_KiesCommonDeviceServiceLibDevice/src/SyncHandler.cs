/*
 * Synchronizes the sync manager's enabled targets one after another through COM sync-manager and
 * sync-engine objects, and reports per-target add, remove and update counts to a caller-supplied
 * progress callback. StartSync or StartSync2 first removes device targets that have no model name,
 * then builds the _results report list from the enabled targets, then calls SyncNextTarget, which
 * opens a fresh engine for the current report and steps it through SyncNext. SyncNext recurses
 * while items remain, moves on to the next target when none are left, and after the last target
 * checkEnd decides between another pass and raising EndSync. _syncedTargetCount is a one-based
 * cursor into _results that these methods share, and most remaining public methods forward
 * directly to the sync manager.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Windows;

    public class SyncHandler : IDisposable
    {
        /// <summary>
        /// One report per enabled target, in the manager's index order. Elements are updated by
        /// copying one out, changing it and storing it back, so the change reaches the list whether
        /// or not SYNC_REPORT is a value type.
        /// </summary>
        private List<SYNC_REPORT> _results = new List<SYNC_REPORT>();
        /// <summary>
        /// Name of the report being synced, set by SyncNextTarget as each target starts.
        /// </summary>
        private string m_curTarget = "";
        /// <summary>
        /// Remaining-item count last reported by the engine for the current target. SyncNextTarget
        /// resets it to 1 and EndProgress resets it to 0.
        /// </summary>
        private uint _leftCount;
        /// <summary>
        /// Steps counted for the current target by SetProgressLeftCount. It is reset to 0 per
        /// target, and EndProgress adds the leftover _leftCount to it.
        /// </summary>
        private uint _elapsed;
        private SYNC_PROGRESS_STATE _state;
        /// <summary>
        /// Data store handed to the engine's PrepareSync. SyncNext also casts it into the wParam
        /// argument when it moves to the next target.
        /// </summary>
        private CalleVex.Common.Interfaces.DeviceDataService.SYNC_DATASTORE _syncDataStoreType;
        /// <summary>
        /// Accumulates add, remove and update counts for steps whose result is not marked as
        /// sending, separately from the per-target reports.
        /// </summary>
        private SYNC_REPORT mySelf;
        /// <summary>
        /// One-based cursor: 0 before the first target, k while _results[k-1] is being synced.
        /// EndProgress sets it to Count + 1 so that it reads as past the end.
        /// </summary>
        private uint _syncedTargetCount;
        /// <summary>
        /// Created anew for each target in SyncNextTarget and set to null by EndSyncAction.
        /// SyncNext returns false while it is null.
        /// </summary>
        private SyncServiceLib.NPSSyncEngine _syncEngine;
        /// <summary>
        /// Window handle passed to the engine's RegisterCallbackWindow together with the target ID.
        /// </summary>
        private uint _hwndHandle;
        private int _bIsSlow;
        private bool _isDeleteWarning;
        private uint _targetID;
        private SyncServiceLib.NPSSyncManager _syncManager;
        private string _filter;
        private string _dbPath = "";
        /// <summary>
        /// Counts the checkEnd calls that saw pending changelogs. On the third such call checkEnd
        /// reports finished anyway, so at most two extra passes run. Only the constructors set it
        /// to zero.
        /// </summary>
        private int recurrenceCount;

        /// <summary>
        /// Starts as a no-op handler.
        /// </summary>
        private ActionResultHandler _ResultOfSync = new ActionResultHandler((bool e) => { });
        /// <summary>
        /// Starts as a no-op so that SetProgress can be called before StartSync replaces it with
        /// the caller's handler.
        /// </summary>
        private SyncProgressHandler _ProgressOfSync = new SyncProgressHandler((List<SYNC_REPORT> e) => { });

        /// <summary>
        /// Uses a database file under the roaming application-data folder and creates the
        /// sync-manager COM object that every manager call in this class goes through.
        /// </summary>
        public SyncHandler()
        {
            this.recurrenceCount = 0;
            this._dbPath = @Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies\Guest.dat";
            this._syncManager = new SyncServiceLib.NPSSyncManagerClass();
        }

        /// <summary>
        /// Same as the default constructor, but the caller chooses the database path that
        /// SyncNextTarget later gives to the engine.
        /// </summary>
        public SyncHandler(string dbPath)
        {
            this.recurrenceCount = 0;
            this._dbPath = dbPath;
            this._syncManager = new SyncServiceLib.NPSSyncManagerClass();
        }

        /// <summary>
        /// Drops only the managed reference. Releasing the COM objects is left to Dispose.
        /// </summary>
        ~SyncHandler()
        {
            this._syncManager = null;
        }

        /// <summary>
        /// Raised by EndProgress after EndSyncAction has closed the engine and the manager. An
        /// exception from it is caught there and shown in a message box, and the final progress
        /// update is then skipped.
        /// </summary>
        public event EventHandler EndSync;
        
        /// <summary>
        /// Runs synchronously until the first target finishes or the engine reports a blocked step,
        /// because SyncNextTarget and SyncNext call each other. Any exception closes both
        /// databases, releases the COM objects and propagates to the caller.
        /// </summary>
        public void StartSync(uint targetID, CalleVex.Common.Interfaces.DeviceDataService.SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync, uint hwndHandle)
        {
            this._hwndHandle = hwndHandle;
            this._ProgressOfSync = resultOfSync;
            this._syncDataStoreType = dataStore;
            this._targetID = targetID;
            // Rewinds the cursor so SyncNextTarget begins at the first report.
            this._syncedTargetCount = 0;
            try
            {
                // Pruning comes before InitTargetList, so that removed device targets never get a
                // report.
                this.FixSyncTarget();
                this.InitTargetList();
                this.SyncNextTarget(0, 0);
            }
            catch (Exception exception)
            {
                // Databases are closed before Dispose releases the COM objects that own them.
                this.CloseDB();
                this.CloseSyncEngineDB();
                this.Dispose();
                throw exception;
            }
        }

        /// <summary>
        /// Identical to StartSync except that it stores the filter. A non-empty filter makes
        /// SyncNextTarget call the engine's StartSync2 instead of StartSync.
        /// </summary>
        public void StartSync2(uint targetID, CalleVex.Common.Interfaces.DeviceDataService.SYNC_DATASTORE dataStore, SyncProgressHandler resultOfSync, uint hwndHandle, string filter)
        {
            this._hwndHandle = hwndHandle;
            this._ProgressOfSync = resultOfSync;
            this._syncDataStoreType = dataStore;
            this._targetID = targetID;
            this._syncedTargetCount = 0;
            this._filter = filter;
            try
            {
                this.FixSyncTarget();
                this.InitTargetList();
                this.SyncNextTarget(0, 0);
            }
            catch (Exception exception)
            {
                this.CloseDB();
                this.CloseSyncEngineDB();
                this.Dispose();
                throw exception;
            }
        }

        /// <summary>
        /// Walks every target by index and adds a report only for targets whose setting is
        /// SYNC_ENABLE. Device targets are named by the device's "Name" property, or by "Model
        /// Name" when Name is empty or its lookup threw. Every other target type gets a fixed name,
        /// device ID 0 and the non-device report type. The fallback lookup is not guarded, so its
        /// exception reaches StartSync's cleanup.
        /// </summary>
        private void InitTargetList()
        {
            DeviceManagerLib.DeviceManager manager = new DeviceManagerLib.DeviceManagerClass();
            uint targetCount = this._syncManager.GetTargetCount();
            for (uint i = 0; i < targetCount; i++)
            {
                uint targetID = this._syncManager.FindTargetbyIndex(i);
                CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE target_type;
                CalleVex.Common.Interfaces.DeviceDataService.SYNC_SETTING setting;
                CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESOLVE_TYPE resolve;
                uint deviceID;
                this._syncManager.GetTarget(targetID, out target_type, out setting, out resolve, out deviceID);
                if (setting == CalleVex.Common.Interfaces.DeviceDataService.SYNC_SETTING.SYNC_ENABLE)
                {
                    if (target_type == CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.DEVICE)
                    {
                        string deviceDBProperty = "";
                        try
                        {
                            deviceDBProperty = manager.getDeviceDBProperty(deviceID, "Name");
                        }
                        catch (Exception exception)
                        {
                            Trace.WriteLine(exception.Message);
                        }
                        // deviceDBProperty is still "" here if the Name lookup threw, so a failed
                        // lookup also falls back to the model name.
                        if (deviceDBProperty.Length == 0)
                        {
                            deviceDBProperty = manager.getDeviceDBProperty(deviceID, "Model Name");
                        }
                        this._results.Add(new SYNC_REPORT(deviceDBProperty, deviceID, targetID, SYNC_TARGET_TYPE.TARGET_TYPE_DEVICE));
                    }
                    else
                    {
                        // Non-device targets are marked connected at once, because SyncNextTarget
                        // polls device state only for device reports.
                        this._results.Add(new SYNC_REPORT("Outlook", 0, targetID, SYNC_TARGET_TYPE.TARGET_TYPE_OUTLOOK));
                        SYNC_REPORT report = this._results[this._results.Count - 1];
                        report.connected = 1;
                        this._results[this._results.Count - 1] = report;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the engine's remaining count with the previous one. A rise adopts the new total
        /// without counting a step; a fall counts one step; an unchanged count counts a step only
        /// if this step carried a change. Example: after the reset _leftCount is 1, so a report of
        /// 5 stores 5 with _elapsed 0. A report of 4 then gives _elapsed 1, and a second 4 with
        /// CL_ADD gives 2. A 4 with CL_NONE changes nothing and does not call the progress
        /// callback.
        /// </summary>
        private void SetProgressLeftCount(bool synced, uint leftCount)
        {
            if (leftCount > this._leftCount)
            {
                this._leftCount = leftCount;
                this.SetProgress();
            }
            else if (this._leftCount > leftCount)
            {
                this._elapsed++;
                this._leftCount = leftCount;
                this.SetProgress();
            }
            else if (synced)
            {
                this._elapsed++;
                this.SetProgress();
            }
        }

        private void SetProgress()
        {
            // Hands the live _results list to the callback, not a copy.
            this._ProgressOfSync(_results);
        }

        /// <summary>
        /// Closes the engine and the manager, raises EndSync, moves the cursor past the end, folds
        /// the remaining count into _elapsed, and sends one last progress update. Exceptions are
        /// shown in a message box instead of being rethrown.
        /// </summary>
        private void EndProgress()
        {
            try
            {
                this.EndSyncAction();
                this.EndSync(this, new EventArgs());
                this._syncedTargetCount = (uint)(this._results.Count + 1);
                this._elapsed += this._leftCount;
                this._leftCount = 0;
                this.SetProgress();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Asks the manager for the changelog count of every report whose connected value is zero
        /// or more. Each such report overwrites flag, so only the last one decides. For example,
        /// counts of 3 then 0 give true. With no qualifying reports the result is true.
        /// </summary>
        private bool checkEnd(SyncServiceLib.NPSSyncManager pManager)
        {
            bool flag = true;
            uint num = 0;
            for (int i = 0; i < this._results.Count; i++)
            {
                if (this._results[i].connected >= 0)
                {
                    num = pManager.GetChangelogCount(this._results[i].targetID);
                    if (num > 0)
                    {
                        flag = false;
                    }
                    else
                    {
                        flag = true;
                    }
                }
            }
            // Pending changes cost one retry. The third time, the result is forced to true, which
            // ends the sync.
            if (!flag)
            {
                this.recurrenceCount++;
                if (this.recurrenceCount > 2)
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Performs one engine step and books it in the counters. It returns false when no engine
        /// exists or when anything throws, including exceptions from the nested SyncNextTarget and
        /// SyncNext calls. It returns true after a blocked step, after which progress resumes only
        /// on a further call to this public method.
        /// </summary>
        public bool SyncNext(nuint wParam, nuint lParam)
        {
            // Defaults so that result holds a defined value before the engine call.
            CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESULT result = new CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESULT();
            result.isSending = 0;
            result.luid = 0;
            result.cltype = CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_NONE;
            try
            {
                if (this._syncEngine == null)
                {
                    return false;
                }
                result = this._syncEngine.SyncNext();
                // A conflict is resolved in favor of the recent version and then treated as no
                // change, so it adds no add, remove or update count and SetProgressLeftCount sees
                // it as unsynced.
                if (result.cltype == CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_CONFLICT)
                {
                    result.cltype = CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_NONE;
                    this._syncEngine.resolve(result.luid, CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESOLVE_TYPE.SYNC_RESOLVE_RECENT);
                }
                if (result.isSending == 1)
                {
                    // Steps marked as sending are counted against the current target's report.
                    if (this._state != SYNC_PROGRESS_STATE.STATE_RECEIVING_CHANGES)
                    {
                        this._state = SYNC_PROGRESS_STATE.STATE_RECEIVING_CHANGES;
                    }
                    // Guards the index: with the cursor at 0 the report index would be -1.
                    if (this._syncedTargetCount > 0)
                    {
                        switch (result.cltype)
                        {
                            case CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_ADD:
                                {
                                    SYNC_REPORT sync_report = this._results[(int)this._syncedTargetCount - 1];
                                    sync_report.add++;
                                    this._results[(int)this._syncedTargetCount - 1] = sync_report;
                                    break;
                                }
                            case CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_DELETE:
                                {
                                    SYNC_REPORT sync_report = this._results[(int)this._syncedTargetCount - 1];
                                    sync_report.remove++;
                                    this._results[(int)this._syncedTargetCount - 1] = sync_report;
                                    break;
                                }
                            case CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_UPDATE:
                                {
                                    SYNC_REPORT sync_report = this._results[(int)this._syncedTargetCount - 1];
                                    sync_report.update++;
                                    this._results[(int)this._syncedTargetCount - 1] = sync_report;
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    // Any other step is counted in mySelf. The state changes to sending only while
                    // items remain.
                    if ((this._state != SYNC_PROGRESS_STATE.STATE_SENDING_CHANGES) && (result.leftCount > 0))
                    {
                        this._state = SYNC_PROGRESS_STATE.STATE_SENDING_CHANGES;
                    }
                    switch (result.cltype)
                    {
                        case CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_ADD:
                            this.mySelf.add++;
                            break;

                        case CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_DELETE:
                            this.mySelf.remove++;
                            break;

                        case CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_UPDATE:
                            this.mySelf.update++;
                            break;
                    }
                }
                // Three outcomes: not blocked with nothing left moves to the next target; not
                // blocked with items left recurses for the next item; blocked only records
                // progress and returns.
                if ((result.isBlocked == 0) && (result.leftCount == 0))
                {
                    bool synced = result.cltype != CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_NONE;
                    this.SetProgressLeftCount(synced, (uint)result.leftCount);
                    // The data store value is passed as wParam. If SyncNextTarget throws, for
                    // example because its own first step failed, the catch below turns this into
                    // false.
                    this.SyncNextTarget((nuint)this._syncDataStoreType, 0);
                }
                else if (result.isBlocked == 0)
                {
                    bool synced = result.cltype != CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_NONE;
                    this.SetProgressLeftCount(synced, (uint)result.leftCount);
                    // A false return from deeper in the recursion passes straight back up, so the
                    // caller sees the failure of any later item.
                    if (!this.SyncNext(this._elapsed, (nuint)result.luid))
                    {
                        return false;
                    }
                }
                else
                {
                    bool synced = result.cltype != CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_NONE;
                    // Progress is recorded for the blocked step, and nothing else happens until
                    // SyncNext is called again.
                    this.SetProgressLeftCount(synced, (uint)result.leftCount);
                }
                return true;
            }
            catch (Exception exception)
            {
                // Exceptions are traced and turned into a false return.
                Trace.WriteLine(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts the target after the current one, or finishes once every report has been visited
        /// and checkEnd agrees; while checkEnd still sees pending changes, starts again at the
        /// first target.
        /// </summary>
        private void SyncNextTarget(nuint wParam, nuint lParam)
        {
            // The state reads connecting while this method chooses the next target.
            this._state = SYNC_PROGRESS_STATE.STATE_CONNECTING;
            try
            {
                string pFilterData = "";
                bool finished = false;
                // The cursor has passed the last report. checkEnd either finishes the run or sends
                // the cursor back to 0 for another pass. Example with 3 reports: a cursor of 3 and
                // checkEnd false give 0, then 1 after the increment, so the first report is synced
                // again.
                if (this._syncedTargetCount >= this._results.Count)
                {
                    finished = this.checkEnd(this._syncManager);
                    if (finished)
                    {
                        this._state = SYNC_PROGRESS_STATE.STATE_FINISHED;
                        this.EndProgress();
                        return;
                    }
                    this._syncedTargetCount = 0;
                }
                this._syncedTargetCount++;
                // Per-target progress is reset. _leftCount starts at 1 so that the engine's first
                // count is either adopted as a larger total or counted as one finished step.
                this._elapsed = 0;
                this._leftCount = 1;
                this._state = SYNC_PROGRESS_STATE.STATE_PREPARE_SYNC;
                this.m_curTarget = this._results[(int)this._syncedTargetCount - 1].name;
                uint deviceID = this._results[(int)this._syncedTargetCount - 1].deviceID;
                DeviceManagerLib.DeviceManager manager = new DeviceManagerLib.DeviceManagerClass();
                // Device targets must report the started state before an engine is created for
                // them.
                if (this._results[(int)this._syncedTargetCount - 1].targetType == SYNC_TARGET_TYPE.TARGET_TYPE_DEVICE)
                {
                    // Polls the device state until it is DEVICESTATE_STARTED, which marks the
                    // report connected. If the poll fails or throws while the report's connected
                    // value is 0, the method returns. If the value is already nonzero, for
                    // instance from an earlier pass, polling continues.
                    while (true)
                    {
                        try
                        {
                            DeviceManagerLib.DEVICESTATE gotDeviceState = manager.GetDeviceState(deviceID);
                            if (gotDeviceState == DeviceManagerLib.DEVICESTATE.DEVICESTATE_STARTED)
                            {
                                SYNC_REPORT report = this._results[(int)this._syncedTargetCount - 1];
                                report.connected = 1;
                                this._results[(int)this._syncedTargetCount - 1] = report;
                                break;
                            }
                        }
                        catch (Exception exception)
                        {
                            // Errors from the state query are shown in a message box, and the loop
                            // then goes on to the connected check.
                            MessageBox.Show(exception.StackTrace);
                        }
                        if (this._results[(int)this._syncedTargetCount - 1].connected == 0)
                        {
                            // Returns with the cursor still on this report. No engine is started
                            // on this path and EndSync is not raised.
                            return;
                        }
                    }
                }
                uint targetID = this._results[(int)this._syncedTargetCount - 1].targetID;
                manager = null;
                // Each target gets a new engine. The engine is registered to notify _hwndHandle
                // with the message UM_USER + 1 for this target.
                this._syncEngine = new SyncServiceLib.NPSSyncEngineClass();
                this._syncEngine.RegisterCallbackWindow(targetID, this._hwndHandle, WIN32Message.UM_USER + 1, 0, 0);
                // Opens the engine on _dbPath with an empty filter-data argument and the chosen
                // data store.
                this._syncEngine.PrepareSync(this._dbPath, pFilterData, 1, this._syncDataStoreType);
                // A null or empty filter selects plain StartSync; otherwise the stored filter goes
                // to StartSync2.
                if ((this._filter == null) || (this._filter.Length <= 0))
                {
                    this._bIsSlow = this._syncEngine.StartSync(targetID);
                }
                else
                {
                    this._bIsSlow = this._syncEngine.StartSync2(targetID, this._filter);
                }
                this._state = SYNC_PROGRESS_STATE.STATE_SENDING_CHANGES;
                // A failed first step becomes an exception. Under StartSync this triggers cleanup;
                // under a nested SyncNext it becomes that call's false return.
                if (!this.SyncNext(wParam, lParam))
                {
                    throw new Exception("Sync가 실패 하였습니다.");
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Removes every device target whose "Model Name" is empty or whose lookup throws. The
        /// manager actually used is the one the factory creates for the current process ID. The
        /// loop bound re-reads GetTargetCount on every pass, so removals shrink it. After a removal
        /// i is set to 0, and the loop increment then resumes the scan at index 1. It returns true
        /// whenever it completes; manager exceptions propagate.
        /// </summary>
        private bool FixSyncTarget()
        {
            DeviceManagerLib.DeviceManager manager = new DeviceManagerLib.DeviceManagerClass();
            DeviceManagerLib.DeviceManagerFactory factory = new DeviceManagerLib.DeviceManagerFactoryClass();
            int id = Process.GetCurrentProcess().Id;
            manager = factory.CreateDeviceManager((uint)id);
            for (uint i = 0; i < this._syncManager.GetTargetCount(); i++)
            {

                uint targetID = this._syncManager.FindTargetbyIndex(i);
                CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE target_type;
                CalleVex.Common.Interfaces.DeviceDataService.SYNC_SETTING setting;
                CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESOLVE_TYPE resolve;
                uint deviceID;
                this._syncManager.GetTarget(targetID, out target_type, out setting, out resolve, out deviceID);
                if (target_type == CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.DEVICE)
                {
                    string deviceDBProperty = "";
                    try
                    {
                        deviceDBProperty = manager.getDeviceDBProperty(deviceID, "Model Name");
                    }
                    catch (Exception)
                    {
                    }
                    if (deviceDBProperty.Length == 0)
                    {
                        this._syncManager.RemoveTarget(targetID);
                        i = 0;
                    }
                }
            }
            manager = null;
            return true;
        }

        /// <summary>
        /// Ensures that the sync manager has an OUTLOOK target with device ID 0 and a DEVICE target
        /// for each qualifying device. Each target is first found and then probed with
        /// GetChangelogCount, and AddTarget runs when either call throws. A device qualifies when
        /// its model has a non-empty DCAProgID, and it must also pass the IMEI and type checks
        /// below. It returns true on completion; failures of AddTarget or GetDeviceDBList
        /// propagate.
        /// </summary>
        public bool CheckSyncTarget(SYNC_DATASTORE dsID)
        {
            DeviceManagerLib.DeviceManager manager = new DeviceManagerLib.DeviceManagerClass();
            DeviceManagerLib.DeviceManagerFactory factory = new DeviceManagerLib.DeviceManagerFactoryClass();
            int id = Process.GetCurrentProcess().Id;
            manager = factory.CreateDeviceManager((uint)id);
            DeviceServiceModelDBLib.ModelDB modelDB = new DeviceServiceModelDBLib.ModelDBClass();
            uint targetID = 0;
            try
            {
                targetID = this._syncManager.FindTargetbyType(CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.OUTLOOK, 0);
                try
                {
                    this._syncManager.GetChangelogCount(targetID);
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.Message);
                    targetID = this._syncManager.AddTarget(CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.OUTLOOK, 0);
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                targetID = this._syncManager.AddTarget(CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.OUTLOOK, 0);
            }
            Array gotDeviceDBList = manager.GetDeviceDBList();
            for (int i = 0; i < gotDeviceDBList.Length; i++)
            {
                uint deviceID = (uint)gotDeviceDBList.GetValue(i);
                string modelName = "";
                string deviceType = "";
                string temporaryImei = "";
                string dcaProgID = "";
                string imei = "";
                // Reads stop at the first exception, and the remaining values keep "". For
                // example, if getModel throws, dcaProgID stays "" and the device is skipped.
                try
                {
                    modelName = manager.getDeviceDBProperty(deviceID, "Model Name");
                    imei = manager.getDeviceDBProperty(deviceID, "IMEI");
                    deviceType = manager.getDeviceDBProperty(deviceID, "TYPE");
                    DeviceServiceModelDBLib.model pModel = modelDB.getModel(modelName);
                    dcaProgID = pModel.getProperty("DCAProgID");
                    temporaryImei = manager.getDeviceDBProperty(deviceID, "TEMPORARY_IMEI");
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.Message);
                }
                // dcaProgID is checked for null as well as empty.
                if ((dcaProgID != null) && (dcaProgID.Length != 0))
                {
                    // Without a TEMPORARY_IMEI value the device needs TYPE "PHONE", compared
                    // case-insensitively. An empty TYPE therefore skips it.
                    if (temporaryImei.Length == 0)
                    {
                        if (deviceType.ToUpper() != "PHONE")
                        {
                            continue;
                        }
                    }
                    else if ((temporaryImei == "TRUE") && (imei != "ERROR"))
                    {
                        continue;
                    }
                    try
                    {
                        try
                        {
                            targetID = this._syncManager.FindTargetbyType(CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.DEVICE, deviceID);
                            this._syncManager.GetChangelogCount(targetID);
                        }
                        catch (Exception exception)
                        {
                            Trace.WriteLine(exception.Message);
                            targetID = this._syncManager.AddTarget(CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.DEVICE, deviceID);
                        }
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.Message);
                        targetID = this._syncManager.AddTarget(CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.DEVICE, deviceID);
                    }
                }
            }
            manager = null;
            return true;
        }

        /// <summary>
        /// Ends and closes the engine, closes the manager database and nulls both references. After
        /// this the forwarding methods have no manager to call, and Dispose finds nothing to
        /// release.
        /// </summary>
        public void EndSyncAction()
        {
            if (this._syncEngine != null)
            {
                this._syncEngine.EndSync();
                this._syncEngine.CloseDB();
                this._syncEngine = null;
            }
            if (this._syncManager != null)
            {
                this._syncManager.CloseDB();
                this._syncManager = null;
            }
        }

        /// <summary>
        /// Closes the manager database but keeps the reference, so Dispose can still release it.
        /// </summary>
        public void CloseDB()
        {
            if (this._syncManager != null)
            {
                this._syncManager.CloseDB();
            }
        }

        /// <summary>
        /// Closes the engine database but keeps the reference for Dispose.
        /// </summary>
        public void CloseSyncEngineDB()
        {
            if (this._syncEngine != null)
            {
                this._syncEngine.CloseDB();
            }
        }

        /// <summary>
        /// This method and the forwarders after it convert between this namespace's enums and the
        /// interface enums by casting the underlying value, and they rethrow any manager exception
        /// unchanged.
        /// </summary>
        public void AddChangelog(SYNC_TABLES table, uint luid, SYNC_CHANGELOG_TYPE type, uint parent)
        {
            try
            {
                this._syncManager.AddChangelog((CalleVex.Common.Interfaces.DeviceDataService.SYNC_TABLES)table, luid, (CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE)type, parent);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public uint AddTarget(SYNC_TARGET_TYPE targetType, uint deviceID)
        {
            try
            {
                return this._syncManager.AddTarget((CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE)targetType, deviceID);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public uint FindTargetbyIndex(uint index)
        {
            try
            {
                return this._syncManager.FindTargetbyIndex(index);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public uint FindTargetbyType(SYNC_TARGET_TYPE targetType, uint deviceID)
        {
            try
            {
                return this._syncManager.FindTargetbyType((CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE)targetType, deviceID);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The interface changelog type is read into a local and cast back into this namespace's
        /// enum for the caller.
        /// </summary>
        public uint GetChangelog(SYNC_TABLES table, uint luid, out SYNC_CHANGELOG_TYPE cltype)
        {
            try
            {
                CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE type = CalleVex.Common.Interfaces.DeviceDataService.SYNC_CHANGELOG_TYPE.CL_NONE;
                uint changelog = this._syncManager.GetChangelog((CalleVex.Common.Interfaces.DeviceDataService.SYNC_TABLES)table, luid, out type);
                cltype = (SYNC_CHANGELOG_TYPE)type;
                return changelog;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public uint GetChangelogCount(uint target)
        {
            try
            {
                return this._syncManager.GetChangelogCount(target);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// The locals have defaults so that they are assigned before the call. The out parameters
        /// are converted only after GetTarget returns without throwing.
        /// </summary>
        public void GetTarget(uint targetID, out SYNC_TARGET_TYPE targetType, out SYNC_SETTING setting, out SYNC_RESOLVE_TYPE resolve, out uint deviceID)
        {
            CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE target_type = CalleVex.Common.Interfaces.DeviceDataService.SYNC_TARGET_TYPE.OUTLOOK;
            CalleVex.Common.Interfaces.DeviceDataService.SYNC_SETTING sync_setting = 0;
            CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESOLVE_TYPE sync_resolve = CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESOLVE_TYPE.SYNC_RESOLVE_DEVICE_WIN;
            try
            {
                this._syncManager.GetTarget(targetID, out target_type, out sync_setting, out sync_resolve, out deviceID);
            }
            catch (Exception exception)
            {
                throw exception;
            }
            targetType = (SYNC_TARGET_TYPE)target_type;
            setting = (SYNC_SETTING)sync_setting;
            resolve = (SYNC_RESOLVE_TYPE)sync_resolve;
        }

        public uint GetTargetCount()
        {
            try
            {
                return this._syncManager.GetTargetCount();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public string GetTargetProperty(uint targetID, string propName)
        {
            try
            {
                return this._syncManager.GetTargetProperty(targetID, propName);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Also replaces _dbPath, so engines that SyncNextTarget creates later open this database.
        /// </summary>
        public void PrepareSync(string dbpath, string password, int bEncrypted, SYNC_DATASTORE datastore)
        {
            try
            {
                this._dbPath = dbpath;
                this._syncManager.PrepareSync(dbpath, password, bEncrypted, (CalleVex.Common.Interfaces.DeviceDataService.SYNC_DATASTORE)datastore);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public void RemoveTarget(uint targetID)
        {
            try
            {
                this._syncManager.RemoveTarget(targetID);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public void SetTarget(uint targetID, SYNC_SETTING setting, SYNC_RESOLVE_TYPE resolve)
        {
            try
            {
                this._syncManager.SetTarget(targetID, (CalleVex.Common.Interfaces.DeviceDataService.SYNC_SETTING)setting, (CalleVex.Common.Interfaces.DeviceDataService.SYNC_RESOLVE_TYPE)resolve);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public void SetTargetProperty(uint targetID, string propName, string propValue)
        {
            try
            {
                this._syncManager.SetTargetProperty(targetID, propName, propValue);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Releases the engine and manager COM references that are still held. The fields are not
        /// nulled here.
        /// </summary>
        public void Dispose()
        {
            if (this._syncEngine != null)
            {
                Marshal.ReleaseComObject(this._syncEngine);
            }
            if (this._syncManager != null)
            {
                Marshal.ReleaseComObject(this._syncManager);
            }
        }
    }
}
