/*
 * Loads and saves D-Day calendar entries for a device. LoadDataFromDB turns each record from the
 * device's "DDay" stream into a CalendarItem. The save path runs in a fixed order. MakeChangeLog
 * builds a D-Day-only change log and sets _totalCount. SaveDataToDB writes added and updated items
 * into a local per-connection database file and leaves a CalendarCompareResult in ev.Result.
 * RequestSaveToDENG reads that result and passes it, with the deletions, to DeviceActionHelper.
 * OnSavingWorkCompleted then reloads a copy of the data from the device.
 */
using System;
using System.Collections.Generic;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using CalleVex.Common;
using CalleVex.Common.Data;
using DeviceDataServiceLib;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces;
using System.ComponentModel;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    internal class DDayDeviceDataStore : PimsDeviceDataStoreBase<CalendarItems>
    {
        /// <summary>
        /// Holds the worker passed to the most recent RequestSaveToDENG call.
        /// </summary>
        private BackgroundWorker _curBackgroundWorker = null;

        public DDayDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType, IDeviceProfile deviceProfile, bool isForceMakeChangeLog) :
            base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            // The profile and the force flag are only stored here; MakeChangeLog reads
            // _isForceMakeChangeLog to choose how it builds the change log.
            _deviceProfile = deviceProfile;
            _isForceMakeChangeLog = isForceMakeChangeLog;
        }

        /// <summary>
        /// Load items from Device
        /// </summary>
        /// <param name="data">loaded data</param>
        /// <param name="worker">BackgroundWorker for progress reporting</param>
        /// <param name="ev">event args</param>
        /// <returns> default succeed </returns>
        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // On an ApplicationException the work is cancelled and data becomes null; any other
            // exception also nulls data but leaves Cancel untouched.
            try
            {
                // Only D-Day entries are cleared, so other calendar types in the same collection
                // survive the reload.
                data.ClearByType(CalendarEnumType.CALENDARTYPE_DDAY);

                int outVal;
                DateTime dtValue;

                // A null list means nothing is added, but the multi-account step below still runs.
                List<IDataItem> lstDataItem = _deviceDataProvider.GetDataStream("DDay", "DDAY");

                if (lstDataItem != null)
                {
                    Log(lstDataItem.Count.ToString());
                    for (int i = 0; i < lstDataItem.Count; i++)
                    {
                        List<IProperty> lstProperty = lstDataItem[i].PropertyList;
                        CalendarItem conDDay = new CalendarItem();
                        conDDay.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                        for (int j = 0; j < lstProperty.Count; j++)
                        {
                            // Every property value is cast to string, so a non-string value throws
                            // and falls into the catch blocks.
                            string strVal = (string)lstProperty[j].Value; //property value

                            switch (lstProperty[j].Name)
                            {
                                case "ID":
                                    // An empty ID leaves RecordID at the item's initial value,
                                    // while text that fails to parse yields 0.
                                    if (strVal.Length > 0)
                                        conDDay.RecordID = System.Int32.TryParse(strVal, out outVal) == true ? outVal : 0;
                                    break;
                                case "SUID":
                                    if (strVal.Length > 0)
                                        conDDay.SUID = System.Int32.TryParse(strVal, out outVal) == true ? outVal : 0;
                                    break;
                                case "CONTENT":
                                    conDDay.Detail = strVal;
                                    break;
                                case "BASIC_DATE":
                                    // A missing basic date falls back to today, while an
                                    // unparsable one becomes DateTime.MinValue.
                                    if (strVal == null || strVal.Length <= 0)
                                    {
                                        conDDay.BasicDate = DateTime.Today;
                                        break;
                                    }
                                    conDDay.BasicDate = DateTime.TryParse(strVal, out dtValue) == true ? dtValue : DateTime.MinValue;
                                    break;
                                case "BASIC_DATE_TYPE":
                                    conDDay.BasicDateType = strVal;
                                    break;
                                case "TARGET_DATE":
                                    if (strVal == null || strVal.Length <= 0)
                                    {
                                        conDDay.EndTime = DateTime.MinValue;
                                    }
                                    else
                                    {
                                        conDDay.EndTime = DateTime.TryParse(strVal, out dtValue) == true ? dtValue : DateTime.MinValue;
                                    }
                                    // The target date is cut to midnight and spans the whole day.
                                    // For example, an input at 14:30 gives StartTime 00:00:00 and
                                    // EndTime 23:59:59 of that day. An empty or unparsable value
                                    // becomes MinValue, which the start-time fallback below then
                                    // catches.
                                    conDDay.EndTime = new DateTime(conDDay.EndTime.Year, conDDay.EndTime.Month, conDDay.EndTime.Day);
                                    conDDay.StartTime = conDDay.EndTime;
                                    conDDay.EndTime = conDDay.EndTime.Add(new TimeSpan(23, 59, 59));
                                    break;
                                case "TARGET_DATE_TYPE":
                                    // An empty type defaults to "SOLAR", and the same value is
                                    // copied to both TargetDateType and DateType.
                                    conDDay.TargetDateType = (strVal.Length == 0) ? "SOLAR" : strVal;
                                    conDDay.DateType = (strVal.Length == 0) ? "SOLAR" : strVal;

                                    break;
                                case "ALARM_TYPE":
                                    conDDay.AlarmType = strVal;
                                    break;
                                case "ALARM_BEFORETARGET_TIME":
                                    // An unparsable alarm time becomes DateTime.MinValue rather
                                    // than throwing.
                                    conDDay.AlarmBeforeTargetTime = DateTime.TryParse(strVal, out dtValue) == true ? dtValue : DateTime.MinValue;
                                    break;
                                case "ALARM_BEFORETARGET_VALUE":
                                    conDDay.AlarmBeforeTargetValue = System.Int32.TryParse(strVal, out outVal) == true ? outVal : 0;
                                    break;
                                case "SAVE_TIME":
                                    // A missing or unparsable save time becomes MinValue, which
                                    // makes the fallback below skip it.
                                    conDDay.SavedTime = DateTime.TryParse(strVal, out dtValue) == true ? dtValue : DateTime.MinValue;
                                    break;
                                default:
                                    break;
                            }
                        }

                        // 날짜 정보가 없는 경우... 현재 날짜를 기반으로 만든다.
                        if (conDDay.StartTime < new DateTime(1900, 1, 1))
                        {
                            // 날짜 정보가 없다면 저장시간을 사용
                            if (conDDay.SavedTime < new DateTime(1900, 1, 1))
                            {
                                // This is reached when the start time is before 1900 and the save
                                // time is also before 1900, for example when both are MinValue.
                                conDDay.StartTime = DateTime.Today;
                            }
                            else
                            {
                                conDDay.StartTime = conDDay.SavedTime;
                            }
                        }

                        // Loaded items are flagged as saved, and the type is set again because
                        // property parsing does not touch it.
                        conDDay.IsSaved = true;
                        conDDay.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                        conDDay.PriorityType = PriorityEnumType.NoState;

                        data.AddItem(conDDay);
                    }
                }

                // Account info is fetched from the device only for multi-account collections that
                // have no accounts yet.
                if (data.IsSupportMultiAccount && data.AccountList.Count == 0)
                {
                    CalendarDeviceService.SetSyncAccountsInfo(_deviceDataProvider.DeviceConnection, data.AccountList);
                }
            }
            catch (ApplicationException)
            {
                ev.Cancel = true;
                data = null;
            }
            catch (Exception)
            {
                data = null;
            }
            // True is returned even after an exception, so callers must check for a null data
            // reference to detect failure.
            return true;
        }

        /// <summary>
        /// Save the changes to Device.
        /// </summary>
        /// <param name="changeLog">이번 변경로그</param>
        /// <param name="worker">BackgroundWorker for progress reporting</param>
        /// <param name="ev">event args</param>
        /// <returns>true if there are changes to save</returns>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // ev.Argument is expected to be the CalendarItems being saved; the change log passed
            // in is attached to it.
            CalendarItems args = ev.Argument as CalendarItems;

            CalendarCompareResult compareResult = new CalendarCompareResult();

            // The shared static connection on QueryHelper must be set before GetInsertQuery or
            // GetUpdateQuery are called.
            QueryHelper._connection = _connection;
            args.ChangeLog = changeLog as CalendarItems.ChangeLogClass;
            // AddItem runs before UpdateItem, and each added item receives its new RecordID in
            // place.
            compareResult.added = AddItem(args.ChangeLog.Added);
            compareResult.updated = UpdateItem(args.ChangeLog.Updated);
            // RequestSaveToDENG later reads this CalendarCompareResult from ev.Result.
            ev.Result = compareResult;

            // Deletions are only counted here; they are not written locally and are sent to the
            // device later from the change log.
            int deletedNum = args.ChangeLog.Deleted.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY; }).Count;
            // _leftCount restarts from the total computed in MakeChangeLog.
            _leftCount = _totalCount;
            // Add, Update, Delete전부 없는 경우 종료
            if (compareResult.added.Count == 0 &&
                compareResult.updated.Count == 0 &&
                deletedNum == 0)
            {
                // With nothing to add, update or delete, ev.Result holds the original collection
                // instead of a compare result, and false is returned.
                ev.Result = args;
                return false;
            }

            return true;
        }

        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            // The callback and worker are kept on the instance, and OnResponseSaveInternal is
            // given to the helper as its completion handler.
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;
            // This depends on SaveDataToDB having stored a CalendarCompareResult in ev.Result;
            // otherwise compareResult is null and the call below throws.
            CalendarCompareResult compareResult = ev.Result as CalendarCompareResult;
            CalendarItems originalData = ev.Argument as CalendarItems;
            DeviceActionHelper<CalendarItems> deviceActionHelper = new DeviceActionHelper<CalendarItems>(this, OnResponseSaveInternal);
            deviceActionHelper.SaveToDevice(compareResult.added,
                                            compareResult.updated,
                                            originalData.ChangeLog.Deleted,
                                            CalendarEnumType.CALENDARTYPE_DDAY
                                            );
            // After the request is handed to the helper, ev.Result is set back to the original
            // collection.
            ev.Result = originalData;
            return true;
        }

        internal override object MakeChangeLog(CalendarItems oldData, CalendarItems newData)
        {
            CalendarItems.ChangeLogClass changeLogs = new CalendarItems.ChangeLogClass();

            // When the flag is false, every D-Day item in newData is treated as added, because
            // in-memory data carries no change log.
            if (_isForceMakeChangeLog == false) // OriginalData -> MemoryData의 경우
            {// memory Data는 changelog를 가지고 있지 않으므로 모두 변경로그 edit-mode로 설정, 
                foreach (CalendarItem item in newData.Items)
                {
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                        changeLogs.Added.Add(item);// 모두 edit-mode

                }
            }
            else
            {// changelog-data -> original-change일 경우 false
                // When the flag is true, the existing change log is reused and each list is
                // filtered down to D-Day items.
                changeLogs.Added = newData.ChangeLog.Added.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY; });
                changeLogs.Updated = newData.ChangeLog.Updated.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY; });
                changeLogs.Deleted = newData.ChangeLog.Deleted.FindAll(delegate(CalendarItem item) { return item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY; });
            }
            // For example, 2 added, 1 updated and 0 deleted items give a total of 3, which
            // SaveDataToDB copies into _leftCount.
            _totalCount = changeLogs.Added.Count + changeLogs.Updated.Count + changeLogs.Deleted.Count;
            return changeLogs;
        }

        private List<CalendarItem> AddItem(List<CalendarItem> changeLogAddedItems)
        {
            CalendarDBHandler DBhandler = new CalendarDBHandler(_connection, false);
            // The connection ID is zero-padded to eight digits, so ID 42 maps to "\00000042.dat"
            // under the app data path.
            string databasePath = string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string targetPath = PimsEnvironment._appDataPath + databasePath;
            List<CalendarItem> addedItems = new List<CalendarItem>();
            foreach (object listObject in changeLogAddedItems)
            {
                // The database is opened and closed once per item, including items that are not
                // D-Day entries and are skipped.
                DBhandler.OpenDB(targetPath);
                CalendarItem item = (CalendarItem)listObject;
                uint lastID = 0;
                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    string addQuery = QueryHelper.GetInsertQuery(item);
                    DBhandler.ExecuteQuery(addQuery);
                    // The new row ID is read back from the DDAY table and written into the same
                    // item object that is in the change log.
                    lastID = DBhandler.GetLastIDFromTable("DDAY");
                    item.RecordID = (int)lastID;
                    addedItems.Add(item);
                }
                DBhandler.CloseDB();
            }
            return addedItems;
        }


        private List<CalendarItem> UpdateItem(List<CalendarItem> changeLogUpdatedItems)
        {
            CalendarDBHandler DBhandler = new CalendarDBHandler(_connection, false);
            string databasePath = string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string targetPath = PimsEnvironment._appDataPath + databasePath;
            List<CalendarItem> updatedItems = new List<CalendarItem>();
            foreach (object listObject in changeLogUpdatedItems)
            {
                // This follows the same open, execute and close cycle as AddItem, but keeps the
                // existing RecordID.
                DBhandler.OpenDB(targetPath);
                CalendarItem item = (CalendarItem)listObject;
                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    string updateQuery = QueryHelper.GetUpdateQuery(item);
                    DBhandler.ExecuteQuery(updateQuery);
                    updatedItems.Add(item);
                }

                DBhandler.CloseDB();
            }
            return updatedItems;
        }

        /// <summary>
        /// DLL에서는 View를 Refresh하여 UI Thread에서 작업을 수행할 수 있도록 한다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            // A null argument gives an empty collection. Otherwise a clone is reloaded, so its
            // D-Day items are replaced from the device and other types are kept.
            CalendarItems args = ev.Argument as CalendarItems;
            CalendarItems newData = null;
            if (args == null)
                newData = new CalendarItems();
            else
                newData = args.Clone() as CalendarItems;

            // If loading fails, newData becomes null, and that null is what ends up in ev.Result.
            LoadDataFromDB(ref newData, sender as BackgroundWorker, ev);
            ev.Result = newData;

            return true;
        }
    }
}
