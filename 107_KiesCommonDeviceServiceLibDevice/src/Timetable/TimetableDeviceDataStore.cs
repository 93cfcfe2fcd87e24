/*
 * Moves timetable data between a local database file and the device through a sequence of
 * overridable steps. Loading reads the TIMETABLE_INFO settings row first, because its start and
 * end class numbers size the item grid, and then fills that grid from TIMETABLE rows. A save
 * begins with MakeChangeLog, which records a total step count. SaveDataToDB then writes the
 * setting, additions and updates to the local file and leaves a TimetableCompareResult in
 * ev.Result for RequestSaveToDENG to send to the device. Deletions are sent first, and the sending
 * thread waits on an event that OnResponseSaveInternal signals once each delete has been answered;
 * OnSavingWorkCompleted then reloads everything from the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService.Timetable;
using Kies.Interface.Device;
using System.ComponentModel;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Threading;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Timetable
{
    public class TimetableDeviceDataStore : PimsDeviceDataStoreBase<TimetableItems>
    {
        /// <summary>
        /// Starts unsignaled; RequestSaveToDENG waits on it after sending deletions, and
        /// OnResponseSaveInternal sets it when the last delete response comes in.
        /// </summary>
        private AutoResetEvent _autoDeleteResetEvent;
        private BackgroundWorker _curBackgroundWorker = null;
        /// <summary>
        /// _isRemoving and _removeItemCnt matter only while a delete batch is in flight: the flag
        /// routes device responses into the countdown, and the count holds how many delete
        /// responses are still due.
        /// </summary>
        private bool _isRemoving = false;
        private int _removeItemCnt = 0;

        public TimetableDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, IDeviceProfile deviceProfile)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceProfile = deviceProfile;
            _autoDeleteResetEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Always returns true, so a failure shows up only as data set to null; ev.Cancel is also
        /// set when the exception is an ApplicationException.
        /// </summary>
        public override bool LoadDataFromDB(ref TimetableItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            try
            {
                // Must run first, because the grid size below is computed from TimeSetting's class
                // range.
                LoadTimetableSettingFromDB(ref data, worker, ev);

                int Result = 0;

                List<IDataItem> items = GetFieldValuePairListFromTable("Timetable", "TIMETABLE", Debug_TableState.DB_READ);
                // Six slots per class number over the inclusive range; with the default range 0 to
                // 14 this is (14 + 1 - 0) * 6 = 90 slots, starting at class 0.
                data.Items.InitializeItems((data.TimeSetting.EndClass + 1 - data.TimeSetting.StartClass) * 6, data.TimeSetting.StartClass);

                if (items != null)
                {
                    Log(items.Count.ToString());
                    for (int count = 0; count < items.Count; count++)
                    {
                        List<IProperty> property = items[count].PropertyList;
                        TimetableItem item = new TimetableItem();

                        for (int i = 0; i < property.Count; i++)
                        {
                            // Every property value is cast to string, so a non-string value throws
                            // here and ends the whole load through the catch blocks.
                            string strValue = (string)(property[i].Value);
                            switch (property[i].Name)
                            {
                                case "ID":
                                    // Numeric columns that fail to parse become 0 rather than
                                    // stopping the load.
                                    item.RecordID = int.TryParse(strValue, out Result) ? Result : 0;
                                    break;
                                case "CLASS":
                                    item.ClassNumber = int.TryParse(strValue, out Result) ? Result : 0;
                                    break;
                                case "DAYOFWEEK":
                                    item.DayOfWeek = strValue;
                                    break;
                                case "SUBJECT":
                                    item.Subject = strValue;
                                    break;
                                case "CONTENT":
                                    item.Content = strValue;
                                    break;
                                case "TEACHER":
                                    item.Teacher = strValue;
                                    break;
                                case "CLASSROOM":
                                    item.Classroom = strValue;
                                    break;
                                case "COLOR":
                                    item.Color = strValue;
                                    break;
                                case "TYPE":
                                    item.Type = strValue;
                                    break;
                                case "SUBJECT_ID":
                                    // An empty SUBJECT_ID leaves SubjectId at TimetableItem's
                                    // initial value instead of forcing 0.
                                    if (strValue.Length > 0)
                                        item.SubjectId = int.TryParse(strValue, out Result) ? Result : 0;
                                    break;
                                case "ALARM_TYPE":
                                    item.AlarmType = strValue;
                                    break;
                                case "ALARM_VALUE":
                                    item.AlarmValue = int.TryParse(strValue, out Result) ? Result : 0;
                                    break;
                            }
                        }

                        // Marked as saved because it came straight from the database.
                        item.IsSaved = true;

                        // Rows whose TYPE is exactly "Secondary" are read but left out of the
                        // returned data.
                        if (item.Type != "Secondary")
                        {
                            data.Add(item);
                        }
                    }
                }

            }
            catch (ApplicationException e)
            {
                ev.Cancel = true;
                data = null;
            }
            catch (Exception e)
            {
                data = null;
            }

            return true;
        }

        /// <summary>
        /// Performs the local-database part of a save and reports whether a device save is needed.
        /// True means there is work and ev.Result holds a TimetableCompareResult; false means
        /// ev.Result holds the plain argument. changeLog is expected to be the object built by
        /// MakeChangeLog.
        /// </summary>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            TimetableItems argumentInfo = ev.Argument as TimetableItems;
            TimetableCompareResult Result = new TimetableCompareResult();
            QueryHelper._connection = this._connection;

            if (argumentInfo == null)
                return false;

            argumentInfo.ChangeLog = changeLog as TimetableItems.ChangeLogClass;

            if (argumentInfo.ChangeLog == null)
            {
                ev.Result = argumentInfo;
                return false;
            }

            // Each step returns only what it actually wrote: UpdateTimetableSetting gives null for
            // no setting or a failed write, and AddItem and UpdateItem stop at the first exception
            // and return the items written before it.
            Result.timeTableSetting = UpdateTimetableSetting(argumentInfo.ChangeLog.setting);
            Result.added = AddItem(argumentInfo.ChangeLog.Added);
            Result.updated = UpdateItem(argumentInfo.ChangeLog.Updated);
            // RequestSaveToDENG reads this compare result back, so this method must run before it.
            ev.Result = Result;

            // Deletions are not written to the local file here; they are only counted, so a
            // delete-only change still counts as work.
            int _deleteCount = argumentInfo.ChangeLog.Deleted.Count;
            // _totalCount was set by MakeChangeLog and is copied to _leftCount as the number of
            // steps still to go.
            _leftCount = _totalCount;

            // For example, one added item whose insert failed, with no updates, deletions or
            // setting, leaves an empty added list, so this returns false.
            if ((Result.added.Count == 0) && (Result.updated.Count == 0) && (_deleteCount == 0) && (Result.timeTableSetting == null))
            {
                ev.Result = argumentInfo;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the compare result left by SaveDataToDB to the device through
        /// DeviceActionTimetableHelper, whose responses come back through OnResponseSaveInternal.
        /// Returns false without sending when ev.Result or ev.Argument has the wrong type.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;
            TimetableCompareResult result = ev.Result as TimetableCompareResult;
            if (result == null)
            {
                return false;
            }

            TimetableItems argumentInfo = ev.Argument as TimetableItems;

            if (argumentInfo == null)
                return false;

            DeviceActionTimetableHelper<TimetableItems> helper = new DeviceActionTimetableHelper<TimetableItems>(this, OnResponseSaveInternal);
           
            // With deletions pending, the deletes go out alone first, and additions and updates
            // follow only after every delete has been answered, so the two batches are never in
            // flight together.
            if(argumentInfo.ChangeLog.Deleted.Count > 0)
            {
                this._isRemoving = true;
                // Set before sending, so that responses arriving during SaveToDevice are already
                // counted.
                this._removeItemCnt = argumentInfo.ChangeLog.Deleted.Count;
                helper.SaveToDevice(null, null,  argumentInfo.ChangeLog.Deleted);
                // Blocks this worker thread with no timeout; it returns only after
                // OnResponseSaveInternal has counted one response per deleted item, so those
                // responses must be delivered on another thread.
                this._autoDeleteResetEvent.WaitOne();
                helper.SaveToDevice(result.added, result.updated, null);
            }
            else
            {
                helper.SaveToDevice(result.added, result.updated, argumentInfo.ChangeLog.Deleted);
            }

            // The setting goes out after the items, whichever branch ran.
            if (result.timeTableSetting != null)
            {
                helper.SaveSettingToDevice(result.timeTableSetting);
            }

            // Replaces the compare result with the argument for the next step.
            ev.Result = argumentInfo;
            return true;
        }

        /// <summary>
        /// Copies the three list references and the setting from newData's own change log, so the
        /// lists are shared with newData rather than duplicated.
        /// </summary>
        internal override object MakeChangeLog(TimetableItems oldData, TimetableItems newData)
        {
            TimetableItems.ChangeLogClass argInfo = new TimetableItems.ChangeLogClass();

            argInfo.Added = newData.ChangeLog.Added;
            argInfo.Updated = newData.ChangeLog.Updated;
            argInfo.Deleted = newData.ChangeLog.Deleted;

            if (newData.ChangeLog.setting != null)
            {
                argInfo.setting = newData.ChangeLog.setting;
            }

            // One step per item plus one for a setting; for example, 2 added, 1 updated, 3 deleted
            // and a setting give 7.
            _totalCount = argInfo.Added.Count + argInfo.Updated.Count + argInfo.Deleted.Count + (argInfo.setting == null ? 0 : 1);

            return argInfo;
        }

        /// <summary>
        /// Called once per device response; outside a delete batch it only passes the response
        /// through to the base class.
        /// </summary>
        protected override void OnResponseSaveInternal(bool isEnd)
        {
            if (this._isRemoving)
            {
                this._removeItemCnt = this._removeItemCnt - 1;
                // At zero, the thread waiting in RequestSaveToDENG is released and the batch state
                // is reset; the base handling still runs for this last response.
                if (_removeItemCnt == 0)
                {
                    this._autoDeleteResetEvent.Set();
                    this._isRemoving = false;
                    this._removeItemCnt = 0;
                }
            }
            base.OnResponseSaveInternal(isEnd);
        }

        /// <summary>
        /// Inserts each added item into the local database and returns the items inserted, each
        /// carrying the record ID the database assigned.
        /// </summary>
        private List<TimetableItem> AddItem(List<TimetableItem> changeLogAddedItems)
        {
            TimeTableDBHandler _timeTableDBHandler = new TimeTableDBHandler(_connection, false);
            // The database file is named after the connection ID padded to eight digits; for
            // example, ID 42 gives \00000042.dat under the app data path. UpdateItem and
            // UpdateTimetableSetting build the same path.
            string strFilePath = string.Format(@"\{0:D8}.dat", _connection.DeviceConnectionID);
            string strFileName = PimsEnvironment._appDataPath + strFilePath;
            List<TimetableItem> added = new List<TimetableItem>();

            try
            {
                _timeTableDBHandler.OpenDB(strFileName);
                foreach (object item in changeLogAddedItems)
                {
                    // Reopens the file if it was closed between items.
                    if (_timeTableDBHandler.CurrentDBState() == (int)DBState.Closed)
                    {
                        _timeTableDBHandler.OpenDB(strFileName);
                    }

                    TimetableItem timeTableItem = (TimetableItem)item;
                    UInt32 lastID = 0;

                    string queryString = TimetableQueryHelper.GetInsertQuery(timeTableItem);
                    _timeTableDBHandler.ExecuteQuery(queryString);

                    // The insert query sends no ID, so the new row's ID is read back here and
                    // stored on the item; the item sent to the device therefore carries its
                    // database ID.
                    lastID = _timeTableDBHandler.GetLastIDFromTable("TIMETABLE");
                    timeTableItem.RecordID = (int)lastID;
                    added.Add(timeTableItem);
                }

                _timeTableDBHandler.CloseDB();
            }
            catch (Exception ex)
            {
                // On any failure the file is closed and the items inserted so far are returned, so
                // the caller receives a partial list instead of an exception.
                Log(ex.Message);
                _timeTableDBHandler.CloseDB();
            }

            return added;
        }

        /// <summary>
        /// Same flow as AddItem, but with update queries matched on RecordID, and no ID is read
        /// back.
        /// </summary>
        private List<TimetableItem> UpdateItem(List<TimetableItem> changeLogUpdatedItems)
        {
            TimeTableDBHandler _timeTableDBHandler = new TimeTableDBHandler(_connection, false);            
            string strFilePath = string.Format(@"\{0:D8}.dat", _connection.DeviceConnectionID);
            string strFileName = PimsEnvironment._appDataPath + strFilePath;
            List<TimetableItem> updated = new List<TimetableItem>();
                       
            try
            {
                _timeTableDBHandler.OpenDB(strFileName);
                foreach (object item in changeLogUpdatedItems)
                {
                    if (_timeTableDBHandler.CurrentDBState() == (int)DBState.Closed)
                    {
                        _timeTableDBHandler.OpenDB(strFileName);
                    }

                    TimetableItem timeTableItem = (TimetableItem)item;
                    string queryString = TimetableQueryHelper.GetUpdateQuery(timeTableItem);
                    _timeTableDBHandler.ExecuteQuery(queryString);

                    updated.Add(timeTableItem);
                }
                _timeTableDBHandler.CloseDB();
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                _timeTableDBHandler.CloseDB();
            }

            return updated;
        }

        /// <summary>
        /// Returns the setting it wrote, or null when there is nothing to write or the write fails;
        /// SaveDataToDB treats null as no setting change.
        /// </summary>
        private TimetableTimeSettingItem UpdateTimetableSetting(TimetableTimeSettingItem settingItem)
        {
            try
            {

                if (settingItem == null)
                {
                    return null;
                }

                TimeTableDBHandler _timeTableDBHandler = new TimeTableDBHandler(_connection, false);
                string strFilePath = string.Format(@"\{0:D8}.dat", _connection.DeviceConnectionID);
                string strFileName = PimsEnvironment._appDataPath + strFilePath;
                _timeTableDBHandler.OpenDB(strFileName);
                string queryString = TimetableQueryHelper.GetUpdateTimetableSetting(settingItem);
                _timeTableDBHandler.ExecuteQuery(queryString);
                _timeTableDBHandler.CloseDB();
            }
            catch (Exception e)
            {
                Kies.Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.L_ERROR);
                return null;
            }
            return settingItem;
        }

        /// <summary>
        /// Reads the first TIMETABLE_INFO row into data.TimeSetting, or uses defaults when the
        /// table has no rows. Always returns true; a failure nulls data, as in LoadDataFromDB.
        /// </summary>
        private bool LoadTimetableSettingFromDB(ref TimetableItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            try
            {
                int Result = 0;

                List<IDataItem> items = GetFieldValuePairListFromTable("Timetable", "TIMETABLE_INFO", Debug_TableState.DB_READ);
                TimetableTimeSettingItem settingItem = new TimetableTimeSettingItem();
            
                // Only the first row is used, even when more are returned.
                if (items != null && items.Count > 0)
                {
                    List<IProperty> property = items[0].PropertyList;

                    for (int i = 0; i < property.Count; i++)
                    {
                        string strValue = (string)(property[i].Value);
                        switch (property[i].Name)
                        {
                            case "ID":
                                settingItem.RecoredID = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                            case "START_CLASS":
                                settingItem.StartClass = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                            case "END_CLASS":
                                settingItem.EndClass = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                            case "START_TIME":
                                DateTime dateTime;
                                // The stored value is reduced to a zero-padded hour and minute;
                                // for example, a time of 8 hours 5 minutes becomes "08:05", and an
                                // unparseable value falls back to DateTime.MinValue and gives
                                // "00:00".
                                DateTime svalue = DateTime.TryParse(strValue, out dateTime) ? dateTime : DateTime.MinValue;

                                string hour = svalue.Hour.ToString();
                                if(hour.Length < 2)
                                    hour="0"+hour;

                                string minit = svalue.Minute.ToString();
                                if (minit.Length < 2)
                                    minit = "0" + minit;

                                string time = hour + ":" + minit;

                                settingItem.StartTime = time;
                                break;
                            case "CLASS_TIME":
                                settingItem.LessonMinutes = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                            case "REST_TIME":
                                settingItem.BreakMinutes = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                            case "LUNCH_CLASS":
                                settingItem.LunchClass = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                            case "LUNCH_TIME":
                                settingItem.LunchMinute = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                            case "PRIMARY_COUNT":
                                settingItem.PrimaryCount = int.TryParse(strValue, out Result) ? Result : 0;
                                break;
                        }

                       

                    }
                }
                else
                {
                    // Defaults for when no settings row exists; PrimaryCount and the record ID
                    // keep TimetableTimeSettingItem's initial values.
                    settingItem.StartClass = 0;
                    settingItem.EndClass = 14;
                    settingItem.StartTime = "08:00";
                    settingItem.LessonMinutes = 50;
                    settingItem.BreakMinutes = 10;
                    settingItem.LunchClass = 4;
                    settingItem.LunchMinute = 60;
                }

                data.TimeSetting = settingItem;
            }
            catch (ApplicationException e)
            {
                ev.Cancel = true;
                data = null;
            }
            catch (Exception e)
            {
                data = null;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the result after a save by reloading from the database, so IDs assigned by
        /// AddItem appear in ev.Result. The load goes into a clone of the argument rather than the
        /// argument itself; with no argument, a fresh TimetableItems is used.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev )
        {
            TimetableItems argInfo = ev.Argument as TimetableItems;
            TimetableItems outInfo = null;

            if (argInfo == null)
            {
                outInfo = new TimetableItems();
            }
            else
            {
                outInfo = argInfo.CloneItems() as TimetableItems;
            }

            // If the load fails, outInfo becomes null, ev.Result receives that null, and the
            // method still returns true.
            LoadDataFromDB(ref outInfo, sender as BackgroundWorker, ev);

            ev.Result = outInfo;
            return true;
        }   
    }
}
