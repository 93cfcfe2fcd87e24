/*
 * Maps each row of the device's TASK table, read as a list of named properties, onto a
 * CalendarItem by column name, and ignores unknown columns. Numbers that fail to parse become 0
 * and dates become DateTime.MinValue, while empty numeric columns keep the new item's value. Any
 * exception sets the caller's data to null. The base class calls LoadDataFromDB after a save to
 * reload the table.
 */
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
    // as CALENDARTYPE_TODO items; CalendarTypeDeviceDataStore writes added and changed to-dos back.
    public class TaskDeviceDataStore : CalendarTypeDeviceDataStore
    {
        /// <summary>
        /// The fixed type and table name tell the base class which items to write and which table
        /// to read new row IDs from.
        /// </summary>
        public TaskDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, IDeviceProfile deviceProfile, bool isForceMakeChangeLog)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType, deviceProfile, isForceMakeChangeLog, CalendarEnumType.CALENDARTYPE_TODO, "TASK")
        {
        }

        /// <summary>
        /// Always returns true. Success shows only in data being non-null, since both catch blocks
        /// set it to null.
        /// </summary>
        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            try
            {
                // Only to-dos are cleared, so items of other calendar types survive a reload.
                data.ClearByType(CalendarEnumType.CALENDARTYPE_TODO);

                int intResult;
                DateTime dt;
                // A null list leaves data with its to-dos cleared and none added.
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
                            // Every column value is cast to string. A value of another type throws
                            // InvalidCastException, which the outer catch turns into a null
                            // result.
                            string value = (string)columnList[j].Value;
                            switch (columnList[j].Name)
                            {
                                case "ID":
                                    // Example for the numeric columns: "17" gives 17, "17a" gives
                                    // 0, and an empty value leaves the property as the new item
                                    // had it.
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
                                    // Dates go through ParseTaskDate with the platform, so what an
                                    // empty date becomes depends on the device.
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
                                // The raw text stays in Priority, while PriorityType is matched
                                // after upper-casing: "high" gives HIGH, "urgent" gives Unknown,
                                // and null gives NORMAL.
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
                                    // DateTime.TryParse fails on null or empty text, so a missing
                                    // timestamp also gives DateTime.MinValue.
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
                                    // The test below reads RecurrenceType as set so far, so it
                                    // relies on RECURRENCE_TYPE coming earlier in the column list;
                                    // before that, the item still has its initial value. A
                                    // RECURRENCE_EXPIRE_DATE column read earlier is overwritten by
                                    // the fixed date.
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
                                    // An empty expire date keeps whatever is already set, such as
                                    // the fixed end date above. Text that fails to parse replaces
                                    // it with DateTime.MinValue.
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
                // An ApplicationException, the type the save loops throw on user cancellation,
                // also sets ev.Cancel. Any other exception only clears data.
                Log("ApplicationException error: " + e.Message);
                ev.Cancel = true;
                data = null;
            }
            catch (Exception e)
            {
                Log("Exception error: " + e.Message);
                data = null;
            }
            // Callers must check data, not the return value: OnSavingWorkCompleted puts a null
            // data straight into ev.Result.
            return true;
        }

        // An empty date is today on Windows Mobile and DateTime.MinValue ("no date") elsewhere.
        private static DateTime ParseTaskDate(string value, string platform)
        {
            DateTime dt;
            if (string.IsNullOrEmpty(value))
            {
                // CompareTo is a culture-aware comparison with the exact platform name.
                // DateTime.Now.Date is local midnight, so an empty date read at 15:30 on Windows
                // Mobile gives today at 00:00.
                return (platform != null && platform.CompareTo("Windows Mobile") == 0) ? DateTime.Now.Date : DateTime.MinValue;
            }
            // Non-empty text that does not parse as a date also gives DateTime.MinValue.
            return DateTime.TryParse(value, out dt) ? dt : DateTime.MinValue;
        }
    }
}
