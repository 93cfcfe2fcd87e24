/*
 * Loads a device's timetable and its period settings from the data provider into a TimetableItems
 * object, and writes edits to a per-device database file before handing them to a device action
 * helper. TimetableQueryHelper builds the SQL text for those writes. Saving depends on call order.
 * MakeChangeLog copies the change lists and sets _totalCount. SaveDataToDB runs the SQL and leaves
 * a TimetableCompareResult in ev.Result, which RequestSaveToDENG reads to send items and settings
 * to the device; OnSavingWorkCompleted then reloads everything from storage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using DeviceDataServiceLib;
using DeviceManagerLib;
using DevFileServiceLib;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using IDeviceProfile = CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Static builder of SQL statement text for the TIMETABLE and TIMETABLE_INFO tables; values are
    /// placed with string.Format inside single quotes, text values first passing through
    /// MakeInsertableString.
    /// </summary>
    internal class TimetableQueryHelper
    {
        public static string dcaTypeString = string.Empty;
        public static IDeviceConnection _connection = null;

        /// <summary>
        /// Returns the INSERT statement for a new row; RecordID is not part of it, because AddItem
        /// reads the assigned id back after running the statement.
        /// </summary>
        public static string GetInsertQuery(TimetableItem timetableItem)
        {
            string strInsertQuery = string.Empty;
            strInsertQuery = CreateAddQuery(timetableItem);

            return strInsertQuery;
        }
        /// <summary>
        /// Returns an UPDATE aimed at the row whose id equals RecordID, so the item must already
        /// carry the id it got when it was inserted.
        /// </summary>
        public static string GetUpdateQuery(TimetableItem timetableItem)
        {
            string strInsertQuery = string.Empty;
            strInsertQuery = CreateUpdateQuery(timetableItem);

            return strInsertQuery;
        }

        #region QueryFunctions
   
        private static string CreateAddQuery(TimetableItem Item)
        {

            // ClassNumber, SubjectId and AlarmValue are numbers and are formatted directly; Color
            // is lower-cased first, and a null Color becomes an empty string. The alarm columns
            // are always written here, as empty text and the numeric value when AlarmType is null.
            string strQuery = string.Format("INSERT INTO TIMETABLE(" +
               "CLASS, DAYOFWEEK, SUBJECT, CONTENT, TEACHER, CLASSROOM, COLOR,SUBJECT_ID, ALARM_TYPE, ALARM_VALUE" +
               ") VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}')",
                Item.ClassNumber, 
                MakeInsertableString(Item.DayOfWeek), 
                MakeInsertableString(Item.Subject), 
                MakeInsertableString(Item.Content), 
                MakeInsertableString(Item.Teacher), 
                MakeInsertableString(Item.Classroom), 
                MakeInsertableString(Item.Color != null ? Item.Color.ToLower() : Item.Color), 
                Item.SubjectId,
                MakeInsertableString(Item.AlarmType),
                Item.AlarmValue);
            
            return strQuery;
        }
        private static string CreateUpdateQuery(TimetableItem Item)
        {
            string strQuery = string.Format("Update TIMETABLE set " +
                "CLASS = '{0}', DAYOFWEEK = '{1}', SUBJECT = '{2}', CONTENT = '{3}', TEACHER = '{4}', CLASSROOM = '{5}', COLOR = '{6}' ,SUBJECT_ID = '{7}'",
                Item.ClassNumber, 
                MakeInsertableString(Item.DayOfWeek), 
                MakeInsertableString(Item.Subject), 
                MakeInsertableString(Item.Content), 
                MakeInsertableString(Item.Teacher), 
                MakeInsertableString(Item.Classroom), 
                MakeInsertableString(Item.Color != null ? Item.Color.ToLower() : Item.Color), 
                Item.SubjectId);

            // Alarm columns are only set when AlarmType is non-empty, so an item without alarm
            // info keeps the alarm values already stored in its row.
            if(Item.AlarmType != null && Item.AlarmType.Length > 0)
                strQuery += string.Format(", ALARM_TYPE = '{0}', ALARM_VALUE = '{1}'", MakeInsertableString(Item.AlarmType), Item.AlarmValue);

            // The where clause is appended after the optional alarm columns so that it ends the
            // statement.
            strQuery += string.Format(" where id = {0}", Item.RecordID);
            return strQuery;
        }

        /// <summary>
        /// Builds the TIMETABLE_INFO update for the row identified by the setting's RecoredID; all
        /// numeric settings are written as quoted values.
        /// </summary>
        public static string GetUpdateTimetableSetting(TimetableTimeSettingItem Item)
        {
            DateTime tm = new DateTime();
            // StartTime is round-tripped through DateTime: a value such as "08:00" parses to
            // today's date at 08:00 and is written using DateTime.ToString in the current culture,
            // while text that does not parse is written as DateTime.MinValue.
            tm = DateTime.TryParse(Item.StartTime.ToString(), out tm) ? tm : DateTime.MinValue;
            
            string strQuery = string.Format("Update TIMETABLE_INFO set " +
                "START_CLASS = '{0}', END_CLASS = '{1}', START_TIME = '{2}', CLASS_TIME = '{3}', REST_TIME = '{4}', LUNCH_CLASS = '{5}', LUNCH_TIME = '{6}' , PRIMARY_COUNT='{7}' " +
                " where id = {8}",
                Item.StartClass, Item.EndClass, tm.ToString(), Item.LessonMinutes, Item.BreakMinutes, Item.LunchClass, Item.LunchMinute, Item.PrimaryCount, Item.RecoredID);
            return strQuery;
        }


        #endregion

        /// <summary>
        /// Prepares text for a single-quoted SQL literal: null becomes an empty string, text with
        /// no quote comes back unchanged, and each quote is doubled, e.g. O'Neil becomes O''Neil.
        /// </summary>
        public static string MakeInsertableString(string strString)
        {
            if (strString == null)
                return "";

            int index = strString.IndexOf("'");

            if (index == -1)
                return strString;

            string strResultString = strString;

            strResultString = strString.Replace("'", "''");

            return strResultString;
        }


    }


    /// <summary>
    /// Data store bound to one device connection and its profile; the base class drives the load
    /// and save steps that these overrides implement.
    /// </summary>
    internal class TimetableDeviceDataStore : PimsDeviceDataStoreBase<TimetableItems>
    {
        private BackgroundWorker _curBackgroundWorker;

        /// <summary>
        /// The connection and the store and type identifiers go to the base constructor; the
        /// profile is kept in the inherited _deviceProfile field.
        /// </summary>
        public TimetableDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName,
            DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, IDeviceProfile deviceProfile)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceProfile = deviceProfile;
        }

        /// <summary>
        /// Settings are loaded first because the size of the item grid depends on them. Always
        /// returns true; failure shows as data set to null, and an ApplicationException also sets
        /// ev.Cancel.
        /// </summary>
        public override bool LoadDataFromDB(ref TimetableItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            try
            {                
                this.LoadTimetableSettingFromDB(ref data, worker, ev);

                int val;
                var items = _deviceDataProvider.GetDataStream("Timetable", "TIMETABLE");
                // Sizes the grid before rows arrive at (EndClass + 1 - StartClass) * 6 slots, e.g.
                // the default periods 0 to 14 give 15 * 6 = 90. If settings loading had set data
                // to null, this line throws and the general catch sets data to null again.
                data.Items.InitializeItems((double)((data.TimeSetting.EndClass + 1 - data.TimeSetting.StartClass) * 6), data.TimeSetting.StartClass);
                if (items != null)
                {
                    Log(items.Count.ToString());

                    for (int idx = 0; idx < items.Count; idx++)
                    {
                        var fields = items[idx].PropertyList;
                        TimetableItem tableitem = new TimetableItem();
                        for (int colidx = 0; colidx < fields.Count; colidx++)
                        {
                            // Every field value is cast to string; numeric columns fall back to 0
                            // when the text does not parse.
                            var ss = (string)fields[colidx].Value;
                            switch (fields[colidx].Name)
                            {
                                case "ID": tableitem.RecordID = Int32.TryParse(ss, out val) ? val : 0; break;
                                case "CLASS": tableitem.ClassNumber = Int32.TryParse(ss, out val) ? val : 0; break;
                                case "DAYOFWEEK": tableitem.DayOfWeek = ss; break;
                                case "SUBJECT": tableitem.Subject = ss; break;
                                case "CONTENT": tableitem.Content = ss; break;
                                case "TEACHER": tableitem.Teacher = ss; break;
                                case "CLASSROOM": tableitem.Classroom = ss; break;
                                case "COLOR": tableitem.Color = ss; break;
                                case "TYPE": tableitem.Type = ss; break;
                                // An empty SUBJECT_ID leaves SubjectId at its default instead of
                                // assigning 0.
                                case "SUBJECT_ID": if (ss.Length > 0)
                                        tableitem.SubjectId = Int32.TryParse(ss, out val) ? val : 0; break;
                                case "ALARM_TYPE": tableitem.AlarmType = ss; break;
                                case "ALARM_VALUE": tableitem.AlarmValue = Int32.TryParse(ss, out val) ? val : 0; break;
                                default: break;
                            }
                        }
                        // Items read from storage are flagged as already saved.
                        tableitem.IsSaved = true;

                        // Rows whose TYPE is "Secondary" are left out of the collection; every
                        // other row is added, including rows with no TYPE column.
                        if(tableitem.Type != "Secondary")
                            data.Add(tableitem);
                    }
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
            return true;
        }

        /// <summary>
        /// Expects ev.Argument to be the edited TimetableItems and changeLog to be the
        /// ChangeLogClass built by MakeChangeLog. Settings, additions and updates are written to
        /// the database file here; deletions are only counted and are sent to the device later.
        /// </summary>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            TimetableItems timetable = ev.Argument as TimetableItems;

            TimetableCompareResult result = new TimetableCompareResult();
            QueryHelper._connection = this._connection;

            timetable.ChangeLog = changeLog as TimetableItems.ChangeLogClass;

            result.timeTableSetting = UpdateTimetableSetting(timetable.ChangeLog.setting);
            result.added = this.AddItem(timetable.ChangeLog.Added);
            result.updated = this.UpdateItem(timetable.ChangeLog.Updated);

            int cnt3 = timetable.ChangeLog.Deleted.Count;

            ev.Result = result;

            // Resets _leftCount to the total computed in MakeChangeLog, so MakeChangeLog must have
            // run for this save.
            _leftCount = _totalCount;

            // With nothing added, updated, deleted or changed in settings, ev.Result is set to the
            // timetable instead of the compare result and false is returned; RequestSaveToDENG
            // reads ev.Result as a TimetableCompareResult, which this branch does not leave
            // behind.
            if (result.added.Count == 0 && result.updated.Count == 0 && cnt3 == 0 && result.timeTableSetting == null)
            {
                ev.Result = timetable;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends added, updated and deleted items, then any written settings, to the device through
        /// DeviceActionTimetableHelper with OnResponseSaveInternal as its callback; the caller's
        /// handler and worker are kept in fields for that response path.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;

            TimetableCompareResult result = ev.Result as TimetableCompareResult;
            TimetableItems timetable = ev.Argument as TimetableItems;

            DeviceActionTimetableHelper<TimetableItems> actionHelper = new DeviceActionTimetableHelper<TimetableItems>(this, OnResponseSaveInternal);

            actionHelper.SaveToDevice(result.added, result.updated, timetable.ChangeLog.Deleted);

            if (result.timeTableSetting != null)
                actionHelper.SaveSettingToDevice(result.timeTableSetting);

            // Once the requests are issued, ev.Result is replaced by the timetable itself.
            ev.Result = timetable;
            return true;
        }



        /// <summary>
        /// oldData is not consulted; the three lists come straight from newData's own change log
        /// and are shared by reference, not copied.
        /// </summary>
        internal override object MakeChangeLog(TimetableItems oldData, TimetableItems newData)
        {
            TimetableItems.ChangeLogClass changeLog = new TimetableItems.ChangeLogClass();
            changeLog.Added = newData.ChangeLog.Added;
            changeLog.Updated = newData.ChangeLog.Updated;
            changeLog.Deleted = newData.ChangeLog.Deleted;
            if (newData.ChangeLog.setting != null)
                changeLog.setting = newData.ChangeLog.setting;


            // One count per added, updated and deleted item plus one for a settings change, e.g. 2
            // added, 1 updated, 0 deleted and a setting give 4.
            _totalCount = changeLog.Added.Count + changeLog.Updated.Count + changeLog.Deleted.Count + (changeLog.setting == null ? 0 : 1);
            return changeLog;
        }



        /// <summary>
        /// Inserts each new item and writes the id the database assigned back into that same item
        /// object, so later updates can address its row.
        /// </summary>
        private List<TimetableItem> AddItem(List<TimetableItem> changeLogAddedItems)
        { // changeLogAddedItems = 새롭게 추가된 항목

            IDeviceDataService service = ServiceManager.Resolve<IDeviceDataService>();
            IPIMSDBHandler pimsSchema = service.PIMSDBCreater(_connection, false);

            // The file is named after the connection id padded to eight digits, e.g. id 42 gives
            // \00000042.dat under the application data path.
            string deviceDBId = string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string deviceDBPath = PimsEnvironment._appDataPath + deviceDBId;

            List<TimetableItem> addedItems = new List<TimetableItem>();

            foreach (var item in changeLogAddedItems)
            {
                // The database is opened and closed around each item, so GetLastIDFromTable is
                // read right after this item's own insert.
                pimsSchema.OpenDB(deviceDBPath);
                TimetableItem timeTableItem = (TimetableItem)item;
                uint timeTableLastId = 0;

                string strQuery = TimetableQueryHelper.GetInsertQuery(timeTableItem);
                pimsSchema.ExecuteQuery(strQuery);

                timeTableLastId = pimsSchema.GetLastIDFromTable("TIMETABLE");
                timeTableItem.RecordID = (int)timeTableLastId;

                addedItems.Add(timeTableItem);
                pimsSchema.CloseDB();
            }
            return addedItems;
        }
        /// <summary>
        /// Runs one UPDATE per changed item, keyed by its RecordID, opening and closing the
        /// database file for each, and returns the items in the same order.
        /// </summary>
        private List<TimetableItem> UpdateItem(List<TimetableItem> changeLogUpdatedItems)
        {
            IDeviceDataService service = ServiceManager.Resolve<IDeviceDataService>();
            IPIMSDBHandler pimsSchema = service.PIMSDBCreater(_connection, false);

            string deviceDBId = string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string deviceDBPath = PimsEnvironment._appDataPath + deviceDBId;

            List<TimetableItem> updatedItems = new List<TimetableItem>();
            foreach (var item in changeLogUpdatedItems)
            {
                pimsSchema.OpenDB(deviceDBPath);
                TimetableItem timetableItem = (TimetableItem)item;

                string strQuery = TimetableQueryHelper.GetUpdateQuery(timetableItem);
                pimsSchema.ExecuteQuery(strQuery);

                updatedItems.Add(timetableItem);
                pimsSchema.CloseDB();
            }
            return updatedItems;
        }
        /// <summary>
        /// Returns the setting when its update ran, or null when none was given or any step threw
        /// (logged at FATAL); null makes SaveDataToDB count settings as unchanged and
        /// RequestSaveToDENG skip sending them.
        /// </summary>
        private TimetableTimeSettingItem UpdateTimetableSetting(TimetableTimeSettingItem settingItem)
        {
            try
            {
                if (settingItem == null)
                    return null;

                IDeviceDataService service = ServiceManager.Resolve<IDeviceDataService>();
                IPIMSDBHandler pimsSchema = service.PIMSDBCreater(_connection, false);

                string deviceDBId = string.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
                string deviceDBPath = PimsEnvironment._appDataPath + deviceDBId;


                pimsSchema.OpenDB(deviceDBPath);

                string strQuery = TimetableQueryHelper.GetUpdateTimetableSetting(settingItem);
                pimsSchema.ExecuteQuery(strQuery);
                pimsSchema.CloseDB();
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.Message + ex.StackTrace, LOG_LEVEL.FATAL);
                return null;
            }

            return settingItem;
        }



        /// <summary>
        /// Only the first TIMETABLE_INFO row is read. Always returns true; on failure data becomes
        /// null, which LoadDataFromDB then hits when it sizes the grid.
        /// </summary>
        private bool LoadTimetableSettingFromDB(ref TimetableItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            try
            {
                int val;
                var items = _deviceDataProvider.GetDataStream("Timetable", "TIMETABLE_INFO");
                TimetableTimeSettingItem tableitem = new TimetableTimeSettingItem();
                if (items != null && items.Count > 0)
                {
                    var fields = items[0].PropertyList;
                    for (int colidx = 0; colidx < fields.Count; colidx++)
                    {
                        var ss = (string)fields[colidx].Value;
                        switch (fields[colidx].Name)
                        {
                            case "ID": tableitem.RecoredID = Int32.TryParse(ss, out val) ? val : 0; break;
                            case "START_CLASS": tableitem.StartClass = Int32.TryParse(ss, out val) ? val : 0; break;
                            case "END_CLASS": tableitem.EndClass = Int32.TryParse(ss, out val) ? val : 0; break;
                            // START_TIME is normalised to two-digit HH:mm text, e.g. a value
                            // parsing to 9:05 becomes "09:05"; text that does not parse gives
                            // "00:00" from DateTime.MinValue.
                            case "START_TIME":
                                DateTime tm = new DateTime();
                                tm = DateTime.TryParse(ss, out tm) ? tm : DateTime.MinValue;

                                string hour, min;
                                hour = tm.Hour.ToString();
                                min = tm.Minute.ToString();

                                if (hour.Length < 2)
                                    hour = "0" + hour;
                                if (min.Length < 2)
                                    min = "0" + min;

                                string time;
                                time = hour + ":" + min;

                                tableitem.StartTime = time;
                                break;
                            case "CLASS_TIME": tableitem.LessonMinutes = Int32.TryParse(ss, out val) ? val : 0; break;
                            case "REST_TIME": tableitem.BreakMinutes = Int32.TryParse(ss, out val) ? val : 0; break;
                            case "LUNCH_CLASS": tableitem.LunchClass = Int32.TryParse(ss, out val) ? val : 0; break;
                            case "LUNCH_TIME": tableitem.LunchMinute = Int32.TryParse(ss, out val) ? val : 0; break;
                            case "PRIMARY_COUNT": tableitem.PrimaryCount = Int32.TryParse(ss, out val) ? val : 0; break;
                            default: break;
                        }
                    }
                }
                else
                {
                    // Without a settings row the defaults are periods 0 to 14 from 08:00,
                    // 50-minute lessons, 10-minute breaks, LunchClass 4 and a 60-minute lunch;
                    // PrimaryCount and RecoredID keep their defaults.
                    tableitem.StartClass = 0;
                    tableitem.EndClass = 14;
                    tableitem.StartTime = "08:00";
                    tableitem.LessonMinutes = 50;
                    tableitem.BreakMinutes = 10;
                    tableitem.LunchClass = 4;
                    tableitem.LunchMinute = 60;
                }


                data.TimeSetting = tableitem;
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

            return true;
        }

        /// <summary>
        /// Re-reads storage into a clone of the saved argument, or into a new TimetableItems when
        /// there is none, so the result carries the ids and rows now stored; if loading fails,
        /// items becomes null and so does ev.Result.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            TimetableItems argItems = ev.Argument as TimetableItems;
                       
            TimetableItems items = null;
            if (argItems == null)
                items = new TimetableItems();
            else
                items = argItems.CloneItems() as TimetableItems;


            this.LoadDataFromDB(ref items, sender as BackgroundWorker, ev);

            ev.Result = items;
            return true;
        }


    }
}
