/*
 * Moves calendar schedule events between a connected device and the application. LoadDataFromDB
 * reads the "Schedule"/"CALENDAR_EVENT" data stream and turns each record's named properties into
 * CalendarItem objects, normalizing alarm, recurrence, priority, lunar-date and attendee values on
 * the way. Saving runs in stages that share state through the DoWorkEventArgs and instance fields.
 * MakeChangeLog picks the schedule items to send and counts them. SaveDataToDB writes them to a
 * local store, either an in-memory table when the model DB enables UseMemDBEx or a per-device .dat
 * database, and leaves a CalendarCompareResult in ev.Result. RequestSaveToDENG then hands the
 * added, updated and deleted lists to a DeviceActionHelper, and OnSavingWorkCompleted reloads the
 * device data into a copy of the saved collection.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using DeviceDataServiceLib;
using System.ComponentModel;


#endregion

namespace CalleVex.Services.DeviceDataServiceImpl {
    /// <summary>
    /// Works on a CalendarItems collection that can also hold other calendar types; loading,
    /// building the change log and the file-database save path touch only CALENDARTYPE_SCHEDULE
    /// entries.
    /// </summary>
    internal class EventDeviceDataStore : PimsDeviceDataStoreBase<CalendarItems> {
        private BackgroundWorker _curBackgroundWorker;

        public EventDeviceDataStore(
            IDeviceConnection connection,
            string appNameForDataEngine,
            string appName,
            tagDATASTORE dataStore,
            tagDATATYPE itemType,
            IDeviceProfile deviceProfile,
            bool isForceMakeChangeLog)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType) {
            // The profile decides how ATTENDEES text is parsed in LoadDataFromDB. The flag decides
            // in MakeChangeLog whether every schedule item or only the recorded changes are sent.
            _deviceProfile = deviceProfile;
            _isForceMakeChangeLog = isForceMakeChangeLog;
        }

        #region ILoad 멤버

        /// <summary>            
        /// 일정 정보를 DENGAPI를 통해 Get하고 로딩한다.
        /// </summary>
        /// <param name="data">return되는 Data</param>
        /// <param name="worker">대상 그룹업무를 Background로 수행하는 BackgroundWorker</param>
        /// <param name="ev">DoWorkEventArgs</param>
        /// <returns>성공하면 true, 실패하면 false</returns>
        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev) {
            // Any exception in the body ends the load. The catches below set data to null through
            // the ref parameter and return false, so the caller's reference is cleared rather than
            // left on a partly filled collection.
            try {
                // Only schedule-type items are removed first, so a reload replaces this store's
                // events while other calendar types already in the collection remain.
                data.ClearByType((CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE);
                int outValue;
                DateTime outTime;
                bool outPreDay;

                // Each returned IDataItem is one event whose PropertyList holds name/value pairs.
                // A null list leaves the collection with its schedule items cleared and nothing
                // added.
                List<IDataItem> dataList = _deviceDataProvider.GetDataStream(
                    "Schedule",
                    "CALENDAR_EVENT");

                if (dataList != null) {
                    Log(dataList.Count.ToString());

                    for (int i = 0; i < dataList.Count; i++) {
                        IDataItem dataItem = dataList[i];

                        List<IProperty> propertyItems = dataItem.PropertyList;

                        // One CalendarItem per record. Properties whose names match no case below
                        // are ignored, and fields without a matching property keep the
                        // CalendarItem defaults.
                        CalendarItem dataSoltServ = new CalendarItem();
                        dataSoltServ.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;

                        for (int j = 0; j < propertyItems.Count; j++) {
                            // Every value is cast to string, so a value of another type throws
                            // InvalidCastException. A null value passes the cast, but the cases
                            // that call Length or ToString on it then throw, and the catch below
                            // abandons the whole load.
                            string txtValue = (string)propertyItems[j].Value;

                            // Properties are handled in the order the device lists them, and some
                            // cases read fields set by earlier ones. ALARM_VALUE reads AlarmType,
                            // RECURRENCE_EXPIRE_TYPE reads RecurrenceType, and START_DATE_TYPE
                            // reads StartTime, so each sees its source only when that property
                            // came first.
                            switch (propertyItems[j].Name) {
                                case "ID":
                                    // Text that is not an integer gives 0 instead of failing the
                                    // record; SUID below does the same.
                                    dataSoltServ.RecordID = (int.TryParse(txtValue, out outValue)) ? outValue : 0;
                                    break;

                                case "SUID":
                                    dataSoltServ.SUID = (int.TryParse(txtValue, out outValue)) ? outValue : 0;
                                    break;

                                case "TYPE":
                                    dataSoltServ.Type = txtValue;
                                    break;

                                case "SUBJECT":
                                    // Detail starts as a copy of the subject. A DETAIL property
                                    // handled after this replaces it, while one handled before is
                                    // overwritten here.
                                    dataSoltServ.Subject = txtValue;
                                    dataSoltServ.Detail = txtValue;
                                    break;

                                case "DETAIL":
                                    dataSoltServ.Detail = txtValue;
                                    break;

                                case "LOCATION":
                                    dataSoltServ.Location = txtValue;
                                    break;

                                case "START_DATE":
                                    // DateTime.TryParse reads the text with the current culture.
                                    // Text it can't read gives DateTime.MinValue, here and in the
                                    // other date cases.
                                    dataSoltServ.StartTime = (DateTime.TryParse(txtValue, out outTime)) ? outTime : DateTime.MinValue;
                                    break;

                                case "END_DATE":
                                    dataSoltServ.EndTime = (DateTime.TryParse(txtValue, out outTime)) ? outTime : DateTime.MinValue;
                                    break;

                                case "ALARM_TYPE":
                                    dataSoltServ.AlarmType = txtValue;
                                    break;

                                case "ALARM_VALUE":
                                    // An empty value leaves AlarmMinutes and AlarmType as they
                                    // were.
                                    if (txtValue.Length > 0) {
                                        dataSoltServ.AlarmMinutes = (int.TryParse(txtValue, out outValue)) ? outValue : 0;

                                        // A zero offset typed "Minute" is relabelled "OnTime"
                                        // under three conditions: the first supported field set
                                        // has profile alarm type OnTime or Minute, AlarmType is
                                        // "Minute", and its AlarmInfoDatas contain an entry of
                                        // type "OnTime". For example, ALARM_TYPE "Minute" with
                                        // ALARM_VALUE "0" becomes OnTime.
                                        if (dataSoltServ.AlarmMinutes == 0 && data != null) {
                                            if (data.SupportDataFields.Count > 0) {
                                                if (data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType ==
                                                    EnumProfileAlarmTimeType.OnTime
                                                    || data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType ==
                                                       EnumProfileAlarmTimeType.Minute) {
                                                    if (dataSoltServ.AlarmType == "Minute") {
                                                        if (
                                                            data.SupportDataFields[0].SupportDataField.AlarmInfoDatas.FindAll(
                                                                item => item.Type == "OnTime").Count > 0) // 단말에 ONTIME 타입이 포함되어 있으면 
                                                        {
                                                            dataSoltServ.AlarmType = "OnTime";
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // 24 Hour 인경우 Day로 타입변환
                                        if ((dataSoltServ.AlarmMinutes == 24 &&
                                             data.SupportDataFields.Count > 0 &&
                                             data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType ==
                                             EnumProfileAlarmTimeType.Minute &&
                                             dataSoltServ.AlarmType == "Hour")) {
                                            // AlarmMinutes here carries a count in AlarmType's
                                            // unit, so both are rewritten together: 24 Hour
                                            // becomes 1 Day. Other hour counts, such as 12, keep
                                            // Hour. The SupportDataFields.Count check guards the
                                            // [0] index.
                                            dataSoltServ.AlarmMinutes = 1;
                                            dataSoltServ.AlarmType = "Day";
                                        }
                                    }

                                    break;

                                case "RECURRENCE_TYPE":
                                    dataSoltServ.RecurrenceType = txtValue;
                                    break;

                                case "RECURRENCE_EVERY":
                                    if (txtValue.Length > 0) {
                                        // Empty text leaves the field unchanged and non-numeric
                                        // text gives 0. RECURRENCE_FLAG and
                                        // RECURRENCE_EXPIRE_VALUE below behave the same way.
                                        dataSoltServ.RecurrenceEvery = (int.TryParse(txtValue, out outValue))
                                                                           ? outValue
                                                                           : 0;
                                    }
                                    break;

                                case "RECURRENCE_FLAG":
                                    if (txtValue.Length > 0) {
                                        dataSoltServ.RecurrenceFlag = (int.TryParse(txtValue, out outValue))
                                                                          ? outValue
                                                                          : 0;
                                    }
                                    break;

                                case "RECURRENCE_EXPIRE_TYPE":
                                    dataSoltServ.RecurrenceExpireType = txtValue;
                                    //Event, Todo에서 매년은 EXPIRE 이 없기 때문에 Nvl에서 처리하지 않을때 등록날짜 다음 달의 30일로
                                    // EXPIRE 타입 설정.
                                    if (dataSoltServ.RecurrenceType != "0" && txtValue == "2") {
                                        // A recurring item with expire type "2" gets the fixed
                                        // expiry date below, while RecurrenceType "0" skips it. A
                                        // RECURRENCE_EXPIRE_DATE property handled later overwrites
                                        // the date.
                                        dataSoltServ.RecurrenceExpireDate = new DateTime(2099, 12, 30);
                                    }
                                    break;

                                case "RECURRENCE_EXPIRE_VALUE":
                                    if (txtValue.Length > 0) {
                                        dataSoltServ.RecurrenceExpireValue = (int.TryParse(txtValue, out outValue))
                                                                                  ? outValue
                                                                                  : 0;
                                    }
                                    break;

                                case "RECURRENCE_EXPIRE_DATE":
                                    if (txtValue != null && txtValue.Length > 0) {
                                        // Null or empty text leaves the expiry unchanged,
                                        // including any date already set by
                                        // RECURRENCE_EXPIRE_TYPE.
                                        dataSoltServ.RecurrenceExpireDate = (DateTime.TryParse(txtValue, out outTime))
                                                                                ? outTime
                                                                                : DateTime.MinValue;
                                    }

                                    break;

                                // Device codes are mapped as follows: "1" is PRIORITY_IMPORT, "2"
                                // is NORMAL, and anything else, including empty text, is LOW.
                                case "PRIORITY":
                                    //우선순위 값을 통일
                                    if ((txtValue == "1"))
                                        dataSoltServ.PriorityType = PriorityEnumType.PRIORITY_IMPORT;
                                    else if ((txtValue == "2"))
                                        dataSoltServ.PriorityType = PriorityEnumType.NORMAL;
                                    else
                                        dataSoltServ.PriorityType = PriorityEnumType.LOW;
                                    break;

                                case "DONE_STATE":
                                    dataSoltServ.DoneState = txtValue;
                                    break;

                                case "ISALLDAY":
                                    if (txtValue.Length > 0) {
                                        // bool.TryParse accepts only "True" or "False" in any
                                        // letter case, so text such as "1" gives false.
                                        dataSoltServ.IsAllDay = (bool.TryParse(txtValue, out outPreDay))
                                                                    ? outPreDay
                                                                    : false;
                                    }
                                    break;

                                case "ALARM_TARGET_DATE":
                                    if (txtValue == null || txtValue.Length == 0) {
                                        // Null or empty text resets the alarm target to
                                        // DateTime.MinValue instead of leaving the earlier value.
                                        // The two date cases below do the same.
                                        dataSoltServ.AlarmTargetDate = DateTime.MinValue;
                                    }
                                    else {
                                        dataSoltServ.AlarmTargetDate = (DateTime.TryParse(txtValue, out outTime))
                                                                           ? outTime
                                                                           : DateTime.MinValue;
                                    }

                                    break;

                                case "ALARM_BEFORETARGET_VALUE":
                                    if (txtValue != null && txtValue.Length > 0) {
                                        dataSoltServ.AlarmBeforeTargetValue = (int.TryParse(txtValue, out outValue))
                                                                                  ? outValue
                                                                                  : 0;
                                    }

                                    break;

                                case "ALARM_BEFORETARGET_TIME":
                                    if (txtValue == null || txtValue.Length == 0) {
                                        dataSoltServ.AlarmBeforeTargetTime = DateTime.MinValue;
                                    }
                                    else {
                                        dataSoltServ.AlarmBeforeTargetTime = (DateTime.TryParse(txtValue, out outTime))
                                                                                 ? outTime
                                                                                 : DateTime.MinValue;
                                    }

                                    break;

                                case "RECURRENCE_EVERY_DATE":
                                    if (txtValue == null || txtValue.Length == 0) {
                                        dataSoltServ.RecurrenceEveryDate = DateTime.MinValue;
                                    }
                                    else {
                                        dataSoltServ.RecurrenceEveryDate = (DateTime.TryParse(txtValue, out outTime))
                                                                               ? outTime
                                                                               : DateTime.MinValue;
                                    }

                                    break;

                                case "CATEGORIES":
                                    // ToString on a string returns the same text, so this case and
                                    // the next two copy the value as is. A null value throws here.
                                    dataSoltServ.CategoryNames = txtValue.ToString();
                                    break;

                                case "SENSITIVITY":
                                    dataSoltServ.Sensitivity = txtValue.ToString();
                                    break;

                                case "STATUS":
                                    dataSoltServ.Status = txtValue.ToString();
                                    break;

                                case "LAST_MODIFIED":
                                    dataSoltServ.SavedTime = (DateTime.TryParse(txtValue, out outTime))
                                                                 ? outTime
                                                                 : DateTime.MinValue;
                                    break;

                                case "ICON_TYPE":
                                    // This case alone turns a null value into an empty string.
                                    dataSoltServ.IconType = (txtValue == null) ? "" : txtValue.ToString();
                                    break;

                                case "START_DATE_TYPE":
                                    if (txtValue.ToString() == "LUNAR") {
                                        //음력으로 저장된것을 보고 윤달(Leap)인지 아닌지 체크해서 별도의 필드에 저장한다
                                        //음력을 양력으로 변환하게되면 음력에서는 구분할수있었던 평달,윤달의 구분이 있었지만
                                        //양력으로 변경된 다음에는 체크하지 못하게 된다 그러면 생일 일정중에 윤달생일 일정이
                                        //함께 표시될수 있기때문에 원래 았던 날짜를 체크해서 별도로 저장한다

                                        KoreanLunisolarCalendar korCalendar = new KoreanLunisolarCalendar();

                                        bool bIsLeapMonth = false;
                                        int LunarYear = 0;
                                        int LunarMonth = 0;
                                        int LunarDay = 0;

                                        // The conversion uses whatever StartTime holds at this
                                        // point, so the result depends on START_DATE having been
                                        // handled earlier. StartTime itself is not changed.
                                        SolarLunarConverter.SolarToLunarCalendar(dataSoltServ.StartTime.Year, dataSoltServ.StartTime.Month, dataSoltServ.StartTime.Day,
                                                                    out bIsLeapMonth, out LunarYear, out LunarMonth, out LunarDay);

                                        // Only the leap flag affects the result: a leap month
                                        // gives "LEAP", and otherwise DateType keeps "LUNAR".
                                        if (bIsLeapMonth) {
                                            dataSoltServ.DateType = "LEAP";
                                        }
                                        else {
                                            dataSoltServ.DateType = txtValue.ToString();
                                        }
                                    }
                                    else {
                                        dataSoltServ.DateType = txtValue.ToString();
                                    }
                                    break;

                                case "ISHOLIDAY":
                                    dataSoltServ.IsHoliday = txtValue.ToString();
                                    break;

                                case "ATTENDEES":
                                    if (_deviceProfile != null) {
                                        // The platform entry of the device profile picks the
                                        // attendee format. With no profile, no platform entry or
                                        // any other platform name, the raw text is stored.
                                        DataFieldInfo targetProfile = _deviceProfile.GetFieldInfo((int)CalleVex.Common.Util.PROFILECATEGORY_DEVICE.Platform);

                                        if (targetProfile != null && targetProfile.value.CompareTo("Windows Mobile") == 0) {
                                            dataSoltServ.Attendees = ParseAttendeesWM(txtValue.ToString());
                                        }
                                        else if (targetProfile != null && targetProfile.value.CompareTo("Android") == 0) {
                                            dataSoltServ.Attendees = ParseAttendeesAndroid(txtValue.ToString());
                                        }
                                        else {
                                            dataSoltServ.Attendees = txtValue.ToString();
                                        }
                                    }
                                    else {
                                        dataSoltServ.Attendees = txtValue.ToString();
                                    }

                                    break;

                                case "ACCOUNT":
                                    dataSoltServ.SyncAccountName = txtValue.ToString();
                                    break;
                            }
                        }

                        // Items read from the device are marked as already saved.
                        dataSoltServ.IsSaved = true;
                        dataSoltServ.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
                        data.AddItem(dataSoltServ);
                    }
                }

                // With multi-account support, the collection's account list is passed to the
                // device connection once every item has been added.
                if (data.IsSupportMultiAccount) {
                    CalendarDeviceService.SetSyncAccountsInfo(_deviceDataProvider.DeviceConnection, data.AccountList);
                }
            }
            catch (ApplicationException) {
                ev.Cancel = true;
                data = null;
                return false;
            }
            catch (Exception) {
                data = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes each item into the in-memory CALENDAR_EVENT table by building SQL insert text
        /// with QueryHelper and splitting it back into field names and values. status picks the
        /// operation: 1 inserts, 2 updates the record keyed by UniqueID + 1, and 3 stores nothing
        /// and sets RecordID to UniqueID + 1. Fields, Values and the value list are caller-owned
        /// scratch lists cleared for each item.
        /// </summary>
        private List<CalendarItem> CreateMemDBData(List<CalendarItem> item, List<string> Fields, List<string> Values, Dictionary<string, string> CalendarTable_Dic, List<object> CalendarTable_Fields_Type_Value, int status)
        {
            int Index = 0;
            string Query = null;
            MemDBTable CalendarTable = _deviceDataProvider.GetMemDBTable("CALENDAR_EVENT");
            CalendarItem duplicate = null;

            List<CalendarItem> insertCompleteList = new List<CalendarItem>();

            foreach (CalendarItem aa in item)
            {
                Fields.Clear();
                Values.Clear();
                CalendarTable_Fields_Type_Value.Clear();

                duplicate = (CalendarItem)aa;
                // SaveDataToDB sets QueryHelper's static connection and DCA type before any call
                // reaches here.
                Query = QueryHelper.GetInsertQuery(aa);

                // The offsets take the text from just after "CALENDAR_EVENT(" (15 characters) up
                // to, but not including, the character right before "VALUES(". For example,
                // "CALENDAR_EVENT(A,B,C) VALUES(" yields "A,B,C)".
                string temp = Query.Substring(Query.IndexOf(@"CALENDAR_EVENT(") + 15, Query.IndexOf(@"VALUES(") - (Query.IndexOf(@"CALENDAR_EVENT(") + 16));
                temp.Replace(" ", "");
                Index = 0;
                // Splits at each comma. Because Index moves onto the comma, the next piece starts
                // with it and Replace strips it. The last character of the text is never copied,
                // which drops the ")" in the example.
                for (int i = 0; i < temp.Length; ++i)
                {
                    if (temp[i] == ',' || i == temp.Length - 1)
                    {
                        Fields.Add(temp.Substring(Index, i - Index).Replace(",", "").Replace(" ", ""));
                        Index = i;
                    }
                }
                temp = Query.Substring(Query.IndexOf(@"VALUES(") + 7, Query.LastIndexOf(@")") - (Query.IndexOf(@"VALUES(") + 7));
                Index = 0;
                bool inQuote = false;
                // Commas inside single quotes do not split, so a quoted value may contain commas,
                // and every quote mark is then removed. For example, "1,'a,b','x'" gives 1, a,b
                // and x; the final character, here the closing quote, is not copied.
                for (int i = 0; i < temp.Length; ++i)
                {
                    if (temp[i] == '\'')
                        inQuote = !inQuote;
                    if ((temp[i] == ',' && !inQuote) || i == temp.Length - 1)
                    {
                        Values.Add(temp.Substring(Index, i - Index).TrimStart(',').Replace(@"'", ""));
                        Index = i;
                    }
                }
                // Converts each value by the schema type of its field name. A field missing from
                // the schema, or of another type, adds nothing, so positions in the value list
                // match Fields only when every field is covered.
                for (int i = 0; i < Fields.Count; ++i)
                {
                    foreach (KeyValuePair<string, string> item_temp in CalendarTable_Dic)
                    {
                        if (item_temp.Key == Fields[i])
                        {
                            string fieldType = item_temp.Value.ToUpper();
                            // Contains also matches types with extra words, such as "INTEGER
                            // PRIMARY KEY". int.Parse and DateTime.Parse throw on text they can't
                            // read, and nothing in this method or SaveDataToDB catches that.
                            if (fieldType.Contains("INTEGER"))
                            {
                                CalendarTable_Fields_Type_Value.Add(int.Parse(Values[i]));
                            }
                            else if (fieldType.Contains("VCHAR") || fieldType.Contains("MEMO") || fieldType.Contains("VARCHAR"))
                            {
                                CalendarTable_Fields_Type_Value.Add(Values[i].ToString());
                            }
                            else if (fieldType.Contains("DATETIME"))
                            {
                                CalendarTable_Fields_Type_Value.Add(DateTime.Parse(Values[i]));
                            }
                            break;
                        }
                    }
                }

                // If the in-memory table is missing, the method returns an empty list at the first
                // item and nothing is written.
                if (CalendarTable == null)
                    return insertCompleteList;

                int id = 0;
                if (status == 2)
                {
                    // For example, UniqueID 41 makes the update target record 42. Inserts pass 0,
                    // and the record's LUID is read back into RecordID below.
                    id = aa.UniqueID + 1;
                }
                MemDBRecord rec = CalendarTable.NewRecord((ulong)id, Fields, CalendarTable_Fields_Type_Value);
                switch (status)
                {
                    case 1:
                        CalendarTable.InsertRecord(rec);
                        break;
                    case 2:
                        CalendarTable.UpdateRecord(rec);
                        break;
                }

                // For status 3 the record is never stored, and RecordID is replaced just below by
                // UniqueID + 1.
                aa.RecordID = (int)rec.LUID;

                if (status == 3)
                {
                    aa.RecordID = aa.UniqueID + 1;
                }
                // Returned items are the same objects as the input, with RecordID changed in
                // place.
                insertCompleteList.Add(aa);
            }
            return insertCompleteList;
        }

        /// <summary>
        /// Parses the model DB's create-table text, a comma-separated list of "name type"
        /// definitions, into parallel name and type lists plus a name-to-type dictionary. Each
        /// piece loses commas and CR/LF, gets tabs turned into spaces, and is trimmed. The name is
        /// the text before the first space and the type is the rest. For example, "ID INTEGER,NAME
        /// VARCHAR)" gives ID→INTEGER and NAME→VARCHAR, with the final character skipped.
        /// </summary>
        private bool GetModelDB_SchemaTabel(Dictionary<string, string> CalendarTable_Dic, List<string> CalendarTable_Fields, List<string> CalendarTable_Fields_Type)
        {
            string Create_Calendar_Table = _connection.GetModelDBProperty("Schedule.schema.CALENDAR_EVENT.createTable");
            int Index = 0;
            int temp_int = 0;
            for (int i = 0; i < Create_Calendar_Table.Length; ++i)
            {
                if (Create_Calendar_Table[i] == ',' || i == Create_Calendar_Table.Length - 1)
                {
                    string temp = Create_Calendar_Table.Substring(Index, i - Index).Replace(",", "").Replace("\r\n", "").Replace("\t", " ");
                    // A piece made only of spaces, or one with no space between name and type,
                    // throws here or at the IndexOf below.
                    while (temp[0] == ' ')
                    {
                        temp = temp.Remove(0, 1);
                    }
                    while (temp[temp.Length - 1] == ' ')
                    {
                        temp = temp.Remove(temp.Length - 1, 1);
                    }

                    CalendarTable_Fields.Add(temp.Substring(0, temp.IndexOf(" ")));

                    temp = temp.Substring(temp.IndexOf(" "), temp.Length - temp.IndexOf(" "));

                    while (temp[0] == ' ')
                    {
                        temp = temp.Remove(0, 1);
                    }
                    while (temp[temp.Length - 1] == ' ')
                    {
                        temp = temp.Remove(temp.Length - 1, 1);
                    }

                    CalendarTable_Fields_Type.Add(temp);
                    // temp_int pairs each dictionary entry with the name and type just added at
                    // the same index. A repeated field name makes Dictionary.Add throw.
                    CalendarTable_Dic.Add(CalendarTable_Fields[temp_int], CalendarTable_Fields_Type[temp_int++]);
                    Index = i;
                }
            }

            return true;
        }

        #endregion

        #region ISave 멤버

        /// <summary>            
        /// 변경된 일정 정보를 DENGAPI를 통해 Put하기 위해 ChangeLog에 Added, Deleted, Updated 정보를 넣는다.
        /// </summary>
        /// <param name="changeLog">변경된 정보, ChangeLogClass</param>
        /// <param name="worker">대상 그룹업무를 Background로 수행하는 BackgroundWorker</param>        
        /// <param name="ev">DoWorkEventArgs</param>
        /// <returns>성공하면 true, 실패하면 false</returns>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker,
                DoWorkEventArgs ev) {
            // ev.Argument must be the CalendarItems being saved. Its ChangeLog is replaced with
            // the change log passed in, and RequestSaveToDENG later reads the deleted items from
            // it.
            CalendarItems newData = ev.Argument as CalendarItems;
            CalendarCompareResult result = new CalendarCompareResult();

            // QueryHelper keeps static state, so the connection and DCA type are set before either
            // save path builds query text.
            QueryHelper._connection = _connection;
            QueryHelper.dcaTypeString = _connection.GetModelDBProperty("DCAProgID");

            newData.ChangeLog = changeLog as CalendarItems.ChangeLogClass;

            // The model DB property chooses the store: exactly "true" uses the in-memory table,
            // and anything else uses the per-device file database.
            if (_connection.GetModelDBProperty("UseMemDBEx") == "true")
            {
                Dictionary<string, string> CalendarTable_Dic = new Dictionary<string, string>();
                List<string> CalendarTable_Fields = new List<string>();        // 모델DB의 calendarTable 필드명 저장
                List<string> CalendarTable_Fields_Type = new List<string>();   // 모델DB의 calendarTable 필드 타입 저장
                List<object> CalendarTable_Fields_Type_Value = new List<object>(); // 실제 필드에 추가될 값

                // The schema is parsed once per save, and its dictionary drives value conversion
                // for every item.
                GetModelDB_SchemaTabel(CalendarTable_Dic, CalendarTable_Fields, CalendarTable_Fields_Type);

                List<string> Fields = new List<string>();
                List<string> Values = new List<string>();

                // Empty lists are passed through as the result unchanged instead of calling
                // CreateMemDBData.
                if (newData.ChangeLog.Added.Count > 0)
                {
                    result.added = CreateMemDBData(newData.ChangeLog.Added, Fields, Values, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 1);
                }
                else
                    result.added = newData.ChangeLog.Added;

                Fields.Clear();
                Values.Clear();
                CalendarTable_Fields_Type_Value.Clear();

                if (newData.ChangeLog.Updated.Count > 0)
                {
                    result.updated = CreateMemDBData(newData.ChangeLog.Updated, Fields, Values, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 2);
                }
                else
                    result.updated = newData.ChangeLog.Updated;

                // Deletions only need CreateMemDBData's side effect: each deleted item's RecordID
                // becomes UniqueID + 1. Those same objects reach the device from
                // newData.ChangeLog.Deleted in RequestSaveToDENG, and the returned list is not
                // kept.
                if (newData.ChangeLog.Deleted.Count > 0)
                {
                    CreateMemDBData(newData.ChangeLog.Deleted, Fields, Values, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 3);
                }
            }
            else
            {
                // This path writes only added and updated items locally; deleted ones reach the
                // device through the change log alone.
                result.added = AddItem(newData.ChangeLog.Added);
                result.updated = UpdateItem(newData.ChangeLog.Updated);
            }

            // RequestSaveToDENG reads this CalendarCompareResult back from ev.Result.
            ev.Result = result;

            // Only schedule-type deletions count toward deciding whether anything changed.
            int deleteCount = newData.ChangeLog.Deleted.FindAll(item => item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE).Count;
            // _totalCount is set by MakeChangeLog, which therefore has to run first; here it seeds
            // _leftCount.
            _leftCount = _totalCount;
            // With nothing added, updated or deleted, ev.Result is set back to the input
            // collection and false is returned.
            if (result.added.Count == 0 && result.updated.Count == 0 && deleteCount == 0) {
                ev.Result = newData;
                return false;
            }

            return true;
        }

        /// <summary>            
        /// 변경된 일정 정보를 DENGAPI를 통해 Put한다.
        /// </summary>
        /// <param name="changeLog">변경된 정보, ChangeLogClass</param>                
        /// <param name="ev">DoWorkEventArgs</param>
        /// <returns>성공하면 true, 실패하면 false</returns>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker,
                    DoWorkEventArgs ev, ActionResultHandler onResponseSave) {
            // The callback and worker are kept in fields, and the helper gets
            // OnResponseSaveInternal as its response handler.
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;

            // This requires SaveDataToDB to have returned true, since only then is ev.Result a
            // CalendarCompareResult. After a false return it holds CalendarItems, the cast gives
            // null, and the SaveToDevice call below throws.
            CalendarCompareResult result = ev.Result as CalendarCompareResult;
            CalendarItems newData = ev.Argument as CalendarItems;

            DeviceActionHelper<CalendarItems> actionHelper = new DeviceActionHelper<CalendarItems>(this, OnResponseSaveInternal);
            // Added and updated items come from the local save with their RecordIDs set there;
            // deletions come from the change log stored on newData.
            actionHelper.SaveToDevice(result.added, result.updated, newData.ChangeLog.Deleted, CalendarEnumType.CALENDARTYPE_SCHEDULE);
            // ev.Result is switched back to the collection, so the compare result is no longer
            // reachable from it after this call, and true is returned regardless of the helper.
            ev.Result = newData;

            return true;
        }

        /// <summary>
        /// Without the force flag, every schedule item in newData.Items goes into Added, so the
        /// whole set is sent. With it, only the schedule entries of newData's own change log are
        /// kept, split into added, updated and deleted.
        /// </summary>
        internal override object MakeChangeLog(CalendarItems oldData, CalendarItems newData) {
            CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass();


            if (!_isForceMakeChangeLog) {
                foreach (CalendarItem item in newData.Items) {
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE) {
                        changeLog.Added.Add(item);
                    }
                }
            }
            else {
                changeLog.Added = newData.ChangeLog.Added.FindAll(
                    item => item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE);
                changeLog.Updated = newData.ChangeLog.Updated.FindAll(
                    item => item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE);
                changeLog.Deleted = newData.ChangeLog.Deleted.FindAll(
                    item => item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE);
            }

            // For example, 3 added, 1 updated and 2 deleted schedule entries give _totalCount 6,
            // which SaveDataToDB copies into _leftCount.
            _totalCount = changeLog.Added.Count + changeLog.Updated.Count + changeLog.Deleted.Count;

            return changeLog;
        }

        private string ParseAttendeesWM(string strAttendees) {
            string strRetAttendees = "";

            if (strAttendees != null && strAttendees.Length > 0) {
                string[] totalToken = strAttendees.Split(new string[] { "\n" },
                        StringSplitOptions.RemoveEmptyEntries);

                try {
                    int requiredNum = int.Parse(totalToken[0]);
                    int position = 0;
                    for (int i = 0; i < requiredNum; i++) {
                        // ++position lands on the kept line and position++ skips its partner,
                        // leaving position on the last line consumed.
                        strRetAttendees += totalToken[++position] + ";";
                        position++;
                    }

                    int optionalNum = int.Parse(totalToken[++position]);

                    for (int i = 0; i < optionalNum; i++) {
                        strRetAttendees += totalToken[++position] + ";";
                        position++;
                    }

                    return strRetAttendees;
                }
                catch {
                    return "";
                }
            }

            return strRetAttendees;
        }

        /// <summary>
        /// Splits on commas and keeps one display entry per piece, each followed by ", ". A quoted
        /// name followed by an address in angle brackets yields the name, or the address when the
        /// name is empty. Pieces without that form are copied whole, and any exception returns an
        /// empty string.
        /// </summary>
        private string ParseAttendeesAndroid(string strAttendees) {
            string strRetAttendees = "";

            if (strAttendees != null && strAttendees.Length > 0) {
                string[] totalToken = strAttendees.Split(',');

                try {
                    foreach (string s in totalToken) {
                        int nPos = -1;

                        do {
                            // Each search starts one past the previous hit, so a failed
                            // CheckEmailFormat on the text from '<' onward moves on to the next
                            // '"<' in the piece. Running out of hits ends the loop with nPos at
                            // -1.
                            nPos = s.IndexOf("\"<", nPos + 1);

                            if (nPos == -1)
                                break;

                        }
                        while (PhonebookItem.CheckEmailFormat(s.Substring(nPos + 1)) == false);

                        // A hit at position 0 has no room for a name, so such a piece falls to the
                        // whole-copy branch like a piece with no hit.
                        if (nPos > 0) {
                            char[] trim_Char = new char[] { '<', '>' };
                            string email = s.Substring(nPos + 1).Trim(trim_Char);
                            // Substring(1, nPos - 1) skips the first character. For the piece
                            // '"Name"<mail>', with the quote before '<' at index 5, the name is
                            // "Name", and the email is "mail" once '<' and '>' are trimmed.
                            string name = s.Substring(1, nPos - 1);

                            if (name.Length == 0) {
                                strRetAttendees += email + ", ";
                            }
                            else {
                                strRetAttendees += name + ", ";
                            }
                        }
                        else {
                            // Concatenating null adds nothing, so empty pieces leave no separator.
                            strRetAttendees += (s.Length > 0) ? s + ", " : null;
                        }
                    }

                    return strRetAttendees;
                }
                catch {
                    return "";
                }
            }

            return strRetAttendees;
        }

        /// <summary>
        /// Opens and closes the file database once per item. The file is a backslash plus the
        /// connection ID padded to eight digits plus ".dat" under the app data path; for example,
        /// ID 123 gives \00000123.dat.
        /// </summary>
        private List<CalendarItem> AddItem(List<CalendarItem> changeLogAddedItems) {
            ServiceManager.Resolve<IDeviceDataService>();
            CalendarDBHandler handler = new CalendarDBHandler(_connection, false);
            string pimDBFileName = string.Format(@"\{0:D8}.dat", _connection.DeviceConnectionID);
            string pimDBFullPath = PimsEnvironment._appDataPath + pimDBFileName;
            List<CalendarItem> addedList = new List<CalendarItem>();

            foreach (CalendarItem changedItem in changeLogAddedItems) {
                // If the database fails to open, that item is left out of the returned list. Items
                // of other calendar types are left out as well.
                if (handler.OpenDB(pimDBFullPath)) {
                    uint OutID = 0;
                    CalendarItem item = (CalendarItem)changedItem;

                    if (item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE) {
                        string qry = QueryHelper.GetInsertQuery(item);

                        // On success RecordID becomes the last ID in CALENDAR_EVENT. A failed
                        // insert still adds the item, which keeps its previous RecordID.
                        if (handler.ExecuteQuery(qry)) {
                            OutID = handler.GetLastIDFromTable("CALENDAR_EVENT");
                            item.RecordID = (int)OutID;
                        }

                        addedList.Add(item);
                    }

                    handler.CloseDB();
                }
            }


            return addedList;
        }

        private List<CalendarItem> UpdateItem(List<CalendarItem> changeLogUpdatedItems) {
            CalendarDBHandler handler = new CalendarDBHandler(_connection, false);
            string pimDBFileName = string.Format(@"\{0:D8}.dat", _connection.DeviceConnectionID);
            string pimDBFullPath = PimsEnvironment._appDataPath + pimDBFileName;
            List<CalendarItem> updatedList = new List<CalendarItem>();

            foreach (CalendarItem changedItem in changeLogUpdatedItems) {
                // Neither the open result nor the query result is used here, so every schedule
                // item in the input is returned whether or not its update ran.
                handler.OpenDB(pimDBFullPath);

                CalendarItem item = (CalendarItem)changedItem;

                if (item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE) {
                    string qry = QueryHelper.GetUpdateQuery(item);

                    handler.ExecuteQuery(qry);

                    updatedList.Add(item);
                }

                handler.CloseDB();
            }

            return updatedList;
        }

        #endregion

        #region ISave 멤버

        /// <summary>
        /// Runs after saving. It clones the saved collection, or starts from an empty one when
        /// ev.Argument is not CalendarItems, and reloads the device data into it through
        /// LoadDataFromDB, which replaces only schedule items. If that load fails, oldData becomes
        /// null through ref and so does ev.Result, yet true is returned either way.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev) {
            CalendarItems newData = ev.Argument as CalendarItems;
            CalendarItems oldData = null;
            if (newData == null) {
                oldData = new CalendarItems();
            }
            else {
                oldData = newData.Clone() as CalendarItems;
            }

            LoadDataFromDB(ref oldData, sender as BackgroundWorker, ev);

            ev.Result = oldData;
            return true;
        }

        #endregion
    }
}
