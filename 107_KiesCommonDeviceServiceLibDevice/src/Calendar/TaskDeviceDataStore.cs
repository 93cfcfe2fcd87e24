namespace Kies.Common.DeviceServiceLib.DeviceDataService.Calendar
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
    using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
    using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
    using Kies.Interface.Device;
    using CalleVex.Services.DeviceDataServiceImpl.Calendar;

    // The calendar's to-do store: loads the TASK table of the "Task" database into CalendarItems
    // as CALENDARTYPE_TODO items and writes added and changed to-dos back.
    public class TaskDeviceDataStore : PimsDeviceDataStoreBase<CalendarItems>
    {
        private BackgroundWorker _curBackgroundWorker;

        public TaskDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, IDeviceProfile deviceProfile, bool isForceMakeChangeLog)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceProfile = deviceProfile;
            _isForceMakeChangeLog = isForceMakeChangeLog;
        }

        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            try
            {
                // Only to-dos are cleared, so items of other calendar types survive a reload.
                data.ClearByType(CalendarEnumType.CALENDARTYPE_TODO);

                int intResult;
                DateTime dt;
                List<IDataItem> taskList = GetFieldValuePairListFromTable("Task", "TASK", Debug_TableState.LOAD);
                if (taskList != null)
                {
                    Log(taskList.Count.ToString());
                    for (int i = 0; i < taskList.Count; i++)
                    {
                        List<IProperty> columnList = taskList[i].PropertyList;
                        CalendarItem item = new CalendarItem();
                        item.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;

                        for (int j = 0; j < columnList.Count; j++)
                        {
                            string value = (string)columnList[j].Value;
                            switch (columnList[j].Name)
                            {
                                case "ID":
                                    if (value.Length > 0)
                                        item.RecordID = int.TryParse(value, out intResult) ? intResult : 0;
                                    break;
                                case "SUID":
                                    if (value.Length > 0)
                                        item.SUID = int.TryParse(value, out intResult) ? intResult : 0;
                                    break;
                                case "SUBJECT":
                                    item.Subject = value;
                                    break;
                                case "DETAIL":
                                    item.Detail = value;
                                    break;
                                case "START_DATE":
                                    item.StartTime = ParseTaskDate(value, data.Platform);
                                    break;
                                case "END_DATE":
                                    item.EndTime = ParseTaskDate(value, data.Platform);
                                    break;
                                case "ALARM_TYPE":
                                    item.AlarmType = value;
                                    break;
                                case "ALARM_VALUE":
                                    if (value.Length > 0)
                                        item.AlarmMinutes = int.TryParse(value, out intResult) ? intResult : 0;
                                    break;
                                case "PRIORITY":
                                    item.Priority = value;
                                    if (value == null)
                                    {
                                        item.PriorityType = PriorityEnumType.NORMAL;
                                        break;
                                    }
                                    switch (value.ToUpper())
                                    {
                                        case "HIGH":
                                            item.PriorityType = PriorityEnumType.HIGH;
                                            break;
                                        case "LOW":
                                            item.PriorityType = PriorityEnumType.LOW;
                                            break;
                                        case "NORMAL":
                                            item.PriorityType = PriorityEnumType.NORMAL;
                                            break;
                                        default:
                                            item.PriorityType = PriorityEnumType.Unknown;
                                            break;
                                    }
                                    break;
                                case "DONE_STATE":
                                    item.DoneState = value;
                                    break;
                                case "ALARM_TIME":
                                    item.AlarmTargetDate = (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, out dt)) ? dt : DateTime.MinValue;
                                    break;
                                case "SENSITIVITY":
                                    item.Sensitivity = value;
                                    break;
                                case "LAST_MODIFIED":
                                    item.SavedTime = DateTime.TryParse(value, out dt) ? dt : DateTime.MinValue;
                                    break;
                                case "RECURRENCE_TYPE":
                                    item.RecurrenceType = value;
                                    break;
                                case "RECURRENCE_EVERY":
                                    if (value.Length > 0)
                                        item.RecurrenceEvery = int.TryParse(value, out intResult) ? intResult : 0;
                                    break;
                                case "RECURRENCE_FLAG":
                                    if (value.Length > 0)
                                        item.RecurrenceFlag = int.TryParse(value, out intResult) ? intResult : 0;
                                    break;
                                case "RECURRENCE_EXPIRE_TYPE":
                                    item.RecurrenceExpireType = value;
                                    // A repeating to-do whose expiry type is "2" runs until
                                    // 2099-12-30 unless RECURRENCE_EXPIRE_DATE gives a date.
                                    if (item.RecurrenceType != "0" && value == "2")
                                    {
                                        item.RecurrenceExpireDate = new DateTime(2099, 12, 30);
                                    }
                                    break;
                                case "RECURRENCE_EXPIRE_VALUE":
                                    if (value.Length > 0)
                                        item.RecurrenceExpireValue = int.TryParse(value, out intResult) ? intResult : 0;
                                    break;
                                case "RECURRENCE_EXPIRE_DATE":
                                    if (!string.IsNullOrEmpty(value))
                                        item.RecurrenceExpireDate = DateTime.TryParse(value, out dt) ? dt : DateTime.MinValue;
                                    break;
                                case "CATEGORIES":
                                    item.CategoryNames = value;
                                    break;
                            }
                        }

                        // Rows read back from the device count as saved.
                        item.IsSaved = true;
                        data.AddItem(item);
                    }
                }
            }
            catch (ApplicationException e)
            {
                Log("ApplicationException error: " + e.Message);
                ev.Cancel = true;
                data = null;
            }
            catch (Exception e)
            {
                Log("Exception error: " + e.Message);
                data = null;
            }
            return true;
        }

        // An empty date is today on Windows Mobile and DateTime.MinValue ("no date") elsewhere.
        private static DateTime ParseTaskDate(string value, string platform)
        {
            DateTime dt;
            if (string.IsNullOrEmpty(value))
            {
                return (platform != null && platform.CompareTo("Windows Mobile") == 0) ? DateTime.Now.Date : DateTime.MinValue;
            }
            return DateTime.TryParse(value, out dt) ? dt : DateTime.MinValue;
        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            _curBackgroundWorker = worker;
            CalendarItems calendarItems = ev.Argument as CalendarItems;
            CalendarCompareResult res = new CalendarCompareResult();

            QueryHelper._connection = _connection;

            if (calendarItems == null)
            {
                return false;
            }

            calendarItems.ChangeLog = changeLog as CalendarItems.ChangeLogClass;
            if (calendarItems.ChangeLog == null)
            {
                ev.Result = calendarItems;
                return false;
            }

            res.added = AddItem(calendarItems.ChangeLog.Added);
            res.updated = UpdateItem(calendarItems.ChangeLog.Updated);
            ev.Result = res;

            // Deleted to-dos are only counted: the phone deletes them in RequestSaveToDENG.
            int deletedCount = calendarItems.ChangeLog.Deleted.FindAll(item => item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO).Count;
            _leftCount = _totalCount;

            // Nothing to send: the items go back as the result and the save ends here.
            if (res.added.Count == 0 && res.updated.Count == 0 && deletedCount == 0)
            {
                ev.Result = calendarItems;
                return false;
            }
            return true;
        }

        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;

            // SaveDataToDB leaves the compare result in ev.Result.
            CalendarCompareResult res = ev.Result as CalendarCompareResult;
            CalendarItems calendarItems = ev.Argument as CalendarItems;
            if (res == null || calendarItems == null)
            {
                return false;
            }

            DeviceActionHelper<CalendarItems> helper = new DeviceActionHelper<CalendarItems>(this, new ActionResultHandler(OnResponseSaveInternal));
            helper.SaveToDevice(res.added, res.updated, calendarItems.ChangeLog.Deleted, CalendarEnumType.CALENDARTYPE_TODO);

            ev.Result = calendarItems;
            return true;
        }

        internal override object MakeChangeLog(CalendarItems oldData, CalendarItems newData)
        {
            CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass();

            // Without the force flag every to-do of newData is new; with it, the to-do part of
            // newData's own change log is taken.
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
                changeLog.Added = newData.ChangeLog.Added.FindAll(item => item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO);
                changeLog.Updated = newData.ChangeLog.Updated.FindAll(item => item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO);
                changeLog.Deleted = newData.ChangeLog.Deleted.FindAll(item => item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO);
            }

            _totalCount = changeLog.Added.Count + changeLog.Updated.Count + changeLog.Deleted.Count;
            return changeLog;
        }

        private List<CalendarItem> AddItem(List<CalendarItem> changeLogAddedItems)
        {
            return WriteItems(changeLogAddedItems, true);
        }

        private List<CalendarItem> UpdateItem(List<CalendarItem> changeLogUpdatedItems)
        {
            return WriteItems(changeLogUpdatedItems, false);
        }

        // Writes the to-dos of the list to the TASK table; an inserted row's ID becomes the item's
        // RecordID. Items of other calendar types are skipped and left out of the result.
        private List<CalendarItem> WriteItems(List<CalendarItem> items, bool insert)
        {
            CalendarDBHandler dbHandler = new CalendarDBHandler(_connection, false);
            string dbPath = PimsEnvironment._appDataPath + string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            List<CalendarItem> result = new List<CalendarItem>();

            try
            {
                dbHandler.OpenDB(dbPath);
                foreach (CalendarItem item in items)
                {
                    if (dbHandler.CurrentDBState() == (int)DBState.Closed)
                    {
                        dbHandler.OpenDB(dbPath);
                    }

                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        if (insert)
                        {
                            dbHandler.ExecuteQuery(QueryHelper.GetInsertQuery(item));
                            item.RecordID = (int)dbHandler.GetLastIDFromTable("TASK");
                        }
                        else
                        {
                            dbHandler.ExecuteQuery(QueryHelper.GetUpdateQuery(item));
                        }
                        result.Add(item);
                    }

                    if (_curBackgroundWorker != null && _curBackgroundWorker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }
                }
                dbHandler.CloseDB();
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                dbHandler.CloseDB();
            }
            return result;
        }

        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            CalendarItems calendarItems = ev.Argument as CalendarItems;
            CalendarItems newItems = (calendarItems == null) ? new CalendarItems() : calendarItems.Clone() as CalendarItems;

            // The to-dos are read again so the result carries the stored rows and their IDs.
            LoadDataFromDB(ref newItems, sender as BackgroundWorker, ev);
            ev.Result = newItems;
            return true;
        }
    }
}
