/*
 * Loads to-do items from a per-connection device database into a shared CalendarItems collection,
 * and writes to-do changes back to that database and on to the device. A save runs in steps that
 * share state through DoWorkEventArgs. MakeChangeLog builds a to-do-only change log and sets
 * _totalCount. SaveDataToDB writes added and updated rows and leaves a CalendarCompareResult in
 * ev.Result. RequestSaveToDENG reads that result and hands it, with the deleted items, to
 * DeviceActionHelper. OnSavingWorkCompleted then reloads a copy of the collection through
 * LoadDataFromDB, so the steps must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.Common.Interfaces.DeviceManagement;
using DeviceDataServiceLib;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using System.ComponentModel;
using CalleVex.Common.Interfaces;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Each operation filters on CALENDARTYPE_TODO, so items of other calendar types in the same
    /// CalendarItems are left as they are.
    /// </summary>
    class TaskDeviceDataStore : PimsDeviceDataStoreBase<CalendarItems>
    {
        /// <summary>
        /// Set by RequestSaveToDENG to the worker of the save in progress; this class only stores
        /// it.
        /// </summary>
        BackgroundWorker _curBackgroundWorker;

        public TaskDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType, IDeviceProfile deviceProfile, bool isForceMakeChangeLog)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            this._deviceProfile = deviceProfile;
            // The flag picks the branch in MakeChangeLog: false puts every loaded to-do into
            // Added, and true copies the to-do entries of newData's own change log.
            this._isForceMakeChangeLog = isForceMakeChangeLog;
        }

        #region PimsDeviceDataStoreBase event handlers

        /// <summary>
        /// 장치에서 데이터를 읽어온다.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="worker"></param>
        /// <param name="ev"></param>
        /// <returns></returns>
        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // Returns true in every case. A failure shows as data set to null, and an
            // ApplicationException also cancels the worker through ev.Cancel.
            try
            {
                
                    #region DB 테이블에서 태스크 아이템을 읽어 CalendarInfo List에 담는다.
                    // Only to-do items are cleared before the reload, so reloading does not
                    // duplicate tasks and other calendar types survive.
                    data.ClearByType(CalendarEnumType.CALENDARTYPE_TODO);

                    int intResult;

                    DateTime dt;
                    // Each returned item is one table row whose PropertyList holds column name and
                    // value pairs; a null list skips the read loop but the account step below
                    // still runs.
                    List<IDataItem> calendarDBList = _deviceDataProvider.GetDataStream("Task", "TASK");
                    if (calendarDBList != null)
                    {
                        Log(calendarDBList.Count.ToString());

                        for (int i = 0; i < calendarDBList.Count; i++)
                        {
                            List<IProperty> columnList = calendarDBList[i].PropertyList;
                            CalendarItem calendarInfo = new CalendarItem();
                            calendarInfo.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;

                            for (int j = 0; j < columnList.Count; j++)
                            {
                                // Every column value is cast to string, so a value of another type
                                // throws and ends in the general catch, which nulls data.
                                string value = (string)columnList[j].Value;
                                switch (columnList[j].Name)
                                {
                                    // The integer columns share one rule: an empty value leaves
                                    // the property at its current value, and unparsable text gives
                                    // 0, e.g. "12a" becomes 0 and "12" becomes 12.
                                    case "ID":
                                        if (!string.IsNullOrEmpty(value))
                                            calendarInfo.RecordID = int.TryParse(value, out intResult) ? intResult : 0;
                                        break;
                                    case "SUID":
                                        if (!string.IsNullOrEmpty(value))
                                            calendarInfo.SUID = int.TryParse(value, out intResult) ? intResult : 0;
                                        break;
                                    case "SUBJECT":
                                        calendarInfo.Subject = value;
                                        break;
                                    case "DETAIL":
                                        calendarInfo.Detail = value;
                                        break;
                                    case "START_DATE":
                                        // An empty start date becomes today at midnight when
                                        // data.Platform equals the one platform string tested
                                        // here, and DateTime.MinValue otherwise; non-empty text
                                        // that does not parse also gives MinValue.
                                        if (value == null || value.Length <= 0)
                                        {
                                            if (data.Platform !=null && data.Platform.CompareTo("Windows Mobile") == 0)
                                            {
                                                calendarInfo.StartTime = DateTime.Now.Date;
                                            }
                                            else
                                                calendarInfo.StartTime = DateTime.MinValue;
                                        }
                                        else
                                        {
                                            calendarInfo.StartTime = (DateTime.TryParse(value, out dt)) ? dt : DateTime.MinValue;
                                        }
                                        break;
                                    case "END_DATE":
                                        // Same empty-value and parse rules as START_DATE, applied
                                        // to EndTime.
                                        if (value == null || value.Length <= 0)
                                        {
                                            if (data.Platform != null && data.Platform.CompareTo("Windows Mobile") == 0)
                                            {
                                                calendarInfo.EndTime = DateTime.Now.Date;
                                            }
                                            else
                                                calendarInfo.EndTime = DateTime.MinValue;
                                        }
                                        else
                                        {
                                            calendarInfo.EndTime = (DateTime.TryParse(value, out dt)) ? dt : DateTime.MinValue;
                                        }
                                        break;
                                    case "ALARM_TYPE":
                                        calendarInfo.AlarmType = value;
                                        break;
                                    case "ALARM_VALUE":
                                        if (!string.IsNullOrEmpty(value))
                                            calendarInfo.AlarmMinutes = int.TryParse(value, out intResult) ? intResult : 0;
                                        break;
                                    case "PRIORITY":
                                        // The raw text is kept in Priority. A null value gives
                                        // NORMAL, and other text is matched without regard to
                                        // case, e.g. "high" gives HIGH and "urgent" gives Unknown.
                                        calendarInfo.Priority = value;
                                        if (calendarInfo.Priority == null)
                                        {
                                            calendarInfo.PriorityType = PriorityEnumType.NORMAL;
                                            break;
                                        }
                                        switch (calendarInfo.Priority.ToUpper())
                                        {
                                            case "HIGH":
                                                calendarInfo.PriorityType = PriorityEnumType.HIGH;
                                                break;
                                            case "LOW":
                                                calendarInfo.PriorityType = PriorityEnumType.LOW;
                                                break;
                                            case "NORMAL":
                                                calendarInfo.PriorityType = PriorityEnumType.NORMAL;
                                                break;
                                            default:
                                                calendarInfo.PriorityType = PriorityEnumType.Unknown;
                                                break;
                                        }
                                        break;
                                    case "DONE_STATE":
                                        calendarInfo.DoneState = value;
                                        break;
                                    case "ALARM_TIME":
                                        if (value == null || value.Length <= 0)
                                        {
                                            // Unlike the start and end dates, an empty alarm time
                                            // is MinValue on every platform.
                                            calendarInfo.AlarmTargetDate = DateTime.MinValue;
                                        }
                                        else
                                        {
                                            calendarInfo.AlarmTargetDate = (DateTime.TryParse(value, out dt)) ? dt : DateTime.MinValue;
                                        }
                                        break;
                                    case "SENSITIVITY":
                                        calendarInfo.Sensitivity = value;
                                        break;
                                    case "LAST_MODIFIED":
                                        // There is no empty check here; TryParse returns false for
                                        // null or empty text, so those also give MinValue.
                                        calendarInfo.SavedTime = (DateTime.TryParse(value, out dt)) ? dt : DateTime.MinValue;
                                        break;
                                    case "RECURRENCE_TYPE":
                                        calendarInfo.RecurrenceType = value;
                                        break;
                                    case "RECURRENCE_EVERY":
                                        if (!string.IsNullOrEmpty(value))
                                            calendarInfo.RecurrenceEvery = int.TryParse(value, out intResult) ? intResult : 0;
                                        break;
                                    case "RECURRENCE_FLAG":
                                        if (!string.IsNullOrEmpty(value))
                                            calendarInfo.RecurrenceFlag = int.TryParse(value, out intResult) ? intResult : 0;
                                        break;
                                    case "RECURRENCE_EXPIRE_TYPE":
                                        calendarInfo.RecurrenceExpireType = value;

                                        // This depends on column order, because RecurrenceType is
                                        // only set once its own column has been read. When the
                                        // type is not "0" and this value is "2", a fixed expire
                                        // date is set, and a later non-empty
                                        // RECURRENCE_EXPIRE_DATE column overwrites it.
                                        if (calendarInfo.RecurrenceType != "0" && value == "2")
                                        {
                                            calendarInfo.RecurrenceExpireDate = new DateTime(2099, 12, 30);
                                        }
                                        break;
                                    case "RECURRENCE_EXPIRE_VALUE":
                                        if (!string.IsNullOrEmpty(value))
                                            calendarInfo.RecurrenceExpireValue = int.TryParse(value, out intResult) ? intResult : 0;
                                        break;
                                    case "RECURRENCE_EXPIRE_DATE":
                                        // An empty expire date keeps whatever value was set
                                        // earlier, including the fixed date from the expire-type
                                        // case.
                                        if (value == null || value.Length <= 0)
                                        {
                                            DateTime dt1 = calendarInfo.RecurrenceExpireDate;
                                            // nothing to do
                                        }
                                        else {
                                            calendarInfo.RecurrenceExpireDate = (DateTime.TryParse(value, out dt)) ? dt : DateTime.MinValue;
                                        }
                                        break;
                                    case "CATEGORIES":
                                        calendarInfo.CategoryNames = value;
                                        break;
                                    default:
                                        break;

                                }
                            }
                            // Marks the item as matching the stored row before it joins the
                            // collection.
                            calendarInfo.IsSaved = true;

                            calendarInfo.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;
                            data.AddItem(calendarInfo);
                        }
                    }
                    #endregion

                // The account list is filled from the device connection only while it is empty, so
                // a repeated load does not query the accounts again.
                if (data.IsSupportMultiAccount && data.AccountList.Count == 0)
                {
                    CalendarDeviceService.SetSyncAccountsInfo(_deviceDataProvider.DeviceConnection, data.AccountList);
                }

            }
            catch (ApplicationException e)
            {
                // An ApplicationException cancels the worker, while other exceptions null the data
                // without cancelling.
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
        /// 디비에 저장하는 코드를 넣는다.
        /// </summary>
        /// <param name="changeLog"></param>
        /// <param name="worker"></param>
        /// <param name="ev"></param>
        /// <returns></returns>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            #region DB에 저장
            // Preconditions: ev.Argument must be a CalendarItems and changeLog a ChangeLogClass;
            // otherwise calendarItems or its ChangeLog is null and the next lines throw.
            CalendarItems calendarItems = ev.Argument as CalendarItems;
            CalendarCompareResult resultData = new CalendarCompareResult();

            // QueryHelper keeps the connection in a static field, so it is set before any query is
            // built from the items.
            QueryHelper._connection = this._connection;

            // The change log is attached to the items so that RequestSaveToDENG can later take the
            // Deleted list from ev.Argument.
            calendarItems.ChangeLog = changeLog as CalendarItems.ChangeLogClass;

            // Both lists hold only the to-do items that were written, and AddItem gives each added
            // item the row ID the insert produced.
            resultData.added = AddItem(calendarItems.ChangeLog.Added);
            resultData.updated = UpdateItem(calendarItems.ChangeLog.Updated);
            
            ev.Result = resultData;

            // Deleted to-dos are only counted here, not removed from the database; they reach the
            // device through RequestSaveToDENG.
            int deletedCount = (changeLog as CalendarItems.ChangeLogClass).Deleted.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO; }).Count;

            // _totalCount comes from MakeChangeLog, so the remaining count starts at the full
            // number of changes.
            this._leftCount = this._totalCount;

            // Example: 0 added, 0 updated and 0 deleted to-dos return false with ev.Result set to
            // the items. Deleted items of other types do not count, so they alone also give false.
            if (resultData.added.Count == 0 && resultData.updated.Count == 0 && deletedCount == 0)
            {
                ev.Result = calendarItems; //처리할 데이타가 없으면 이 DoWork 종료함
                return false;
            }
            else 
                return true;

            #endregion
        }

        /// <summary>
        /// 엔진에 저장하는 코드를 넣는다.
        /// </summary>
        /// <param name="changeLog"></param>
        /// <param name="worker"></param>
        /// <param name="ev"></param>
        /// <param name="onResponseSave"></param>
        /// <returns></returns>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;

            // This must follow SaveDataToDB, whose CalendarCompareResult is read from ev.Result
            // and whose attached change log supplies the deleted items.
            CalendarCompareResult resultData = ev.Result as CalendarCompareResult;
            CalendarItems calendarItemsData = ev.Argument as CalendarItems;

            // The helper is given this store and OnResponseSaveInternal as its result callback.
            // The added items passed to it carry the row IDs assigned by AddItem.
            DeviceActionHelper<CalendarItems> helper = new DeviceActionHelper<CalendarItems>(this, new ActionResultHandler(OnResponseSaveInternal));
            helper.SaveToDevice(resultData.added, resultData.updated, calendarItemsData.ChangeLog.Deleted, CalendarEnumType.CALENDARTYPE_TODO);

            // ev.Result is overwritten with the collection, so the compare result no longer
            // appears there after this step.
            ev.Result = calendarItemsData;

            return true;

        }

        /// <summary>
        /// 엔진 저장된 내역을 바탕으로 changlog를 생성
        /// </summary>
        /// <param name="oldData">로컬 엔진의 Data가 복사된 오브젝트</param>
        /// <param name="newData">로컬 엔진에 방금 저장된 xml</param>
        /// <returns></returns>
        internal override object MakeChangeLog(CalendarItems oldData, CalendarItems newData)
        {
            CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass();

            // With the flag false, every to-do in newData becomes an Added entry and Updated and
            // Deleted stay empty. With it true, only the to-do entries of newData's existing
            // change log are copied.
            if (!_isForceMakeChangeLog)
            {
                foreach (CalendarItem item in newData.Items)
                {
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        changeLog.Added.Add(item);
                    }
                }
            }
            else
            {
                changeLog.Added = newData.ChangeLog.Added.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO; });
                changeLog.Updated = newData.ChangeLog.Updated.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO; });
                changeLog.Deleted = newData.ChangeLog.Deleted.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO; });
            }

            // Example: 3 added, 1 updated and 2 deleted give 6; SaveDataToDB later copies this
            // into _leftCount.
            this._totalCount = changeLog.Added.Count + changeLog.Updated.Count + changeLog.Deleted.Count;
            return changeLog;
        }

        #endregion

        #region private methods

        private void DeleteItemFromDevice(List<CalendarItem> deleteItems)
        {
            // Only to-dos are counted for the session size, e.g. 5 items of which 3 are to-dos
            // open a session for 3.
            int count = deleteItems.Count(item => item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO);

            ulong groupID = this.StartSession(2u, (uint)count);
            foreach (CalendarItem task in deleteItems)
            {
                if (task.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    // RecordID is cast to uint for the delete call, and each delete reports
                    // through OnResponseSaveInternal.
                    _deviceDataProvider.DeleteItem((uint)task.RecordID, OnResponseSaveInternal);
                }
            }
            // Closes the group whose ID StartSession returned, after every delete call has been
            // issued.
            this.EndSession(groupID);
        }

        private List<CalendarItem> AddItem(List<CalendarItem> changeLogAddedItems)
        {
            CalendarDBHandler dbHandler = new CalendarDBHandler(_connection,false);
            // The database file name is the connection ID padded to eight digits, e.g. ID 42 gives
            // "\00000042.dat", appended to the application data path.
            string deviceConnectionID = string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string dbPath = PimsEnvironment._appDataPath + deviceConnectionID;
            List<CalendarItem> result = new List<CalendarItem>();

            foreach (object addedItem in changeLogAddedItems)
            {
                // The database is opened and closed once per item, including items that are
                // skipped because they are not to-dos.
                dbHandler.OpenDB(dbPath);
                CalendarItem item = (CalendarItem)addedItem;
                uint insertedRowID = 0;

                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    string insertQuery = QueryHelper.GetInsertQuery(item);
                    dbHandler.ExecuteQuery(insertQuery);
                    // The last ID is read from TASK while the same connection is still open, so it
                    // matches the row just inserted and becomes the item's RecordID.
                    insertedRowID = dbHandler.GetLastIDFromTable("TASK");
                    item.RecordID = (int)insertedRowID;

                    // Only inserted to-dos are returned; SaveDataToDB and RequestSaveToDENG use
                    // this list in place of the raw Added list.
                    result.Add(item);
                }
                dbHandler.CloseDB();
            }
            return result;
        }


        private List<CalendarItem> UpdateItem(List<CalendarItem> changeLogUpdatedItems)
        {
            // Uses the same database path and per-item open and close as AddItem.
            CalendarDBHandler dbHandler = new CalendarDBHandler(_connection,false);
            string deviceConnectionID = string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string dbPath = PimsEnvironment._appDataPath + deviceConnectionID;
            List<CalendarItem> result = new List<CalendarItem>();

            foreach (object updatedItem in changeLogUpdatedItems)
            {
                dbHandler.OpenDB(dbPath);
                CalendarItem item = (CalendarItem)updatedItem;

                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    string updateQuery = QueryHelper.GetUpdateQuery(item);
                    dbHandler.ExecuteQuery(updateQuery);
                    // Updated items are returned as they are, with no new ID, and only to-dos are
                    // included.
                    result.Add(item);
                }
                dbHandler.CloseDB();
            }

            return result;
        }

        #endregion

        #region virtual Method
        /// <summary>
        /// device data store의 async task가 완료되면 호출되는 이벤트 핸들러.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        /// <returns></returns>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            CalendarItems calendarItems = ev.Argument as CalendarItems;
            CalendarItems newCalendarItems = null;
            
            // A null argument gives an empty collection to reload into. Otherwise the reload works
            // on the Clone() result rather than on the argument object.
            if(calendarItems == null)
            {
                newCalendarItems = new CalendarItems();
            }
            else
            {
                newCalendarItems = calendarItems.Clone() as CalendarItems;    
            }


            // LoadDataFromDB may set newCalendarItems to null on an exception, so ev.Result can be
            // null here even though true is returned.
            LoadDataFromDB(ref newCalendarItems, sender as BackgroundWorker, ev);
            ev.Result = newCalendarItems;
            return true;
        }
        #endregion

    }


}
