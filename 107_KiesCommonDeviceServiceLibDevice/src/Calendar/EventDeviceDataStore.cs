namespace Kies.Common.DeviceServiceLib.DeviceDataService.Calendar
{
    using Kies.Common.DeviceServiceLib.DeviceManagement;
    using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
    using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
    using CalleVex.Services.DeviceDataServiceImpl.Calendar;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Kies.Common.DeviceServiceLib.DeviceDataService;
    using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
    using Kies.Interface.Device;
    using Kies.Interface.Util;
#if WISDOM_MTP
    using Kies.Interface.MainUI;
#endif
    public class EventDeviceDataStore : PimsDeviceDataStoreBase<CalendarItems>
    {
        private System.ComponentModel.BackgroundWorker _curBackgroundWorker;
        private List<MemDBRecord> InsertItemList = new List<MemDBRecord>();
        private List<MemDBRecord> UpdateItemList = new List<MemDBRecord>();
        private bool ImportMTPTransfer;
        private List<int> idList = new List<int>();
        private int _IsCurrentInsertCount;
        private string _asyncTargetFolder;

        public EventDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, Kies.Interface.Device.IDeviceProfile deviceProfile, bool isForceMakeChangeLog)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceProfile = deviceProfile;
            _isForceMakeChangeLog = isForceMakeChangeLog;
        }

        public override bool LoadDataFromDB(ref CalendarItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            try
            {
                LoadCalendarDataFromDB(ref data);
                if (data.IsSupportMultiLocalCalendar)
                {
                    LoadCalendarGroupDataFromDB(ref data);
                }
            }
            catch (ApplicationException e)
            {
                this.Log("ApplicationException error: " + e.Message);
                ev.Cancel = true;
                data = null;
                return false;
            }
            catch (Exception e)
            {                
                this.Log("Exception error: " + e.Message);
                data = null;
                return false;
            }
            return true;
        }

        private void LoadCalendarGroupDataFromDB(ref CalendarItems data)
        {
            for (int count = data.GroupItems.Count - 1; count >= 0; count--)
            {
                data.GroupItems.RemoveAt(count);
            }

            object groupObj = GetGroupItemFromDB();

            ObservableCollection<CalendarGroupItem> groupItems = (groupObj as ObservableCollection<CalendarGroupItem>);

            foreach (CalendarGroupItem groupItem in groupItems)
            {
                data.GroupItems.Add(groupItem);
            }

        }

        internal override object GetGroupItemFromDB()
        {
            int num;

            ObservableCollection<CalendarGroupItem> groups = new ObservableCollection<CalendarGroupItem>();


            List<Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IDataItem> groupList;
            try
            {
                groupList = GetFieldValuePairListFromTable("Schedule", "CALENDAR_GROUP");
            }
            catch (Exception e)
            {
                Log(e.Message);
                return null;
            }
            if (groupList != null)
            {
                Log(string.Format("groupList count:{0}", groupList.Count));
                for (int i = 0; i < groupList.Count; i++)
                {
                    List<Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IProperty> property = groupList[i].PropertyList;

                    CalendarGroupItem groups1 = new CalendarGroupItem();

                    for (int j = 0; j < property.Count; j++)
                    {
                        string val = (string)property[j].Value;
                        switch (property[j].Name)
                        {
                            case "ID":
                                groups1.RecordID = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "SUID":
                                groups1.SUID = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "ACCOUNT_NAME":
                                groups1.AccountName = val;
                                break;
                            case "ACCOUNT_TYPE":
                                groups1.AccountType = val;
                                break;
                            case "NAME":
                                groups1.Name = val;
                                break;
                            case "CALENDAR_DISPLAYCOLOR":
                                groups1.CalendarDisplayColor = val;
                                break;
                        }
                    }
                    groups.Add(groups1);
                }
            }
            return groups;
        }

        private void LoadCalendarDataFromDB(ref CalendarItems data)
        {
            data.ClearByType(CalendarEnumType.CALENDARTYPE_SCHEDULE);

            int num; bool b;
            DateTime date;

            List<Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IDataItem> dataList = GetFieldValuePairListFromTable("Schedule", "CALENDAR_EVENT");

            if (dataList != null)
            {
                Log("dataList count: " + dataList.Count.ToString());
                for (int i = 0; i < dataList.Count; i++)
                {
                    List<Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IProperty> property = dataList[i].PropertyList;

                    CalendarItem calendar = new CalendarItem();
                    calendar.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;

                    for (int j = 0; j < property.Count; j++)
                    {
                        string val = (string)property[j].Value;

                        switch (property[j].Name)
                        {
                            case "ID":
                                calendar.RecordID = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "SUID":
                                calendar.SUID = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "TYPE":
                                calendar.Type = val;
                                break;
                            case "SUBJECT":
                                calendar.Subject = val;
                                calendar.Detail = val;
                                break;
                            case "DETAIL":
                                calendar.Detail = val;
                                break;
                            case "LOCATION":
                                calendar.Location = val;
                                break;
                            case "START_DATE":
                                calendar.StartTime = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                break;
                            case "END_DATE":
                                calendar.EndTime = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                break;

                            case "ALARM_TYPE":
                                calendar.AlarmType = val;
                                break;
                            case "ALARM_VALUE":
                                if (val.Length > 0)
                                {
                                    calendar.AlarmMinutes = int.TryParse(val, out num) ? num : 0;
                                    if ((calendar.AlarmMinutes == 0) && (data != null) && (data.SupportDataFields.Count > 0) && (data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE || data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE))
                                    {
                                        if (calendar.AlarmType == "Minute")
                                        {
                                            if (data.SupportDataFields[0].SupportDataField.AlarmInfoDatas.FindAll(item => item.Type == "OnTime").Count > 0)
                                                calendar.AlarmType = "OnTime";
                                        }
                                    }
                                }
                                break;
                            case "RECURRENCE_TYPE":
                                calendar.RecurrenceType = val;
                                break;
                            case "RECURRENCE_EVERY":
                                if (val.Length > 0)
                                    calendar.RecurrenceEvery = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "RECURRENCE_FLAG":
                                if (val.Length > 0)
                                    calendar.RecurrenceFlag = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "RECURRENCE_EXPIRE_TYPE":
                                calendar.RecurrenceExpireType = val;
                                break;
                            case "RECURRENCE_EXPIRE_VALUE":
                                if (val.Length > 0)
                                    calendar.RecurrenceExpireValue = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "RECURRENCE_EXPIRE_DATE":
                                if (val != null && val.Length > 0)
                                    calendar.RecurrenceExpireDate = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                break;
                            case "PRIORITY":
                                if (val == "1")
                                {
                                    calendar.PriorityType = PriorityEnumType.NORMAL;
                                }
                                else if (val == "2")
                                {
                                    calendar.PriorityType = PriorityEnumType.HIGH;
                                }
                                else
                                {
                                    calendar.PriorityType = PriorityEnumType.NONE;
                                }
                                break;
                            case "DONE_STATE":
                                calendar.DoneState = val;
                                break;
                            case "ISALLDAY":
                                if (val.Length > 0)
                                    calendar.IsAllDay = bool.TryParse(val, out b) ? b : false;
                                break;
                            case "ALARM_TARGET_DATE":
                                if (val != null && val.Length > 0)
                                    calendar.AlarmTargetDate = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                else
                                    calendar.AlarmTargetDate = DateTime.MinValue;
                                break;
                            case "ALARM_BEFORETARGET_VALUE":
                                if (val != null && val.Length > 0)
                                    calendar.AlarmBeforeTargetValue = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "ALARM_BEFORETARGET_TIME":
                                if (val != null && val.Length > 0)
                                    calendar.AlarmBeforeTargetTime = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                else
                                    calendar.AlarmBeforeTargetTime = DateTime.MinValue;
                                break;
                            case "RECURRENCE_EVERY_DATE":
                                if (val != null && val.Length > 0)
                                    calendar.RecurrenceEveryDate = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                else
                                    calendar.RecurrenceEveryDate = DateTime.MinValue;
                                break;
                            case "CATEGORIES":
                                calendar.CategoryNames = val.ToString();
                                break;
                            case "SENSITIVITY":
                                calendar.Sensitivity = val.ToString();
                                break;
                            case "STATUS":
                                calendar.Status = val.ToString();
                                break;
                            case "LAST_MODIFIED":
                                calendar.SavedTime = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                break;
                            case "ICON_TYPE":
                                calendar.IconType = val == null ? "" : val.ToString();
                                break;
                            case "START_DATE_TYPE":
                                if (val.ToString() == "LUNAR")
                                {
                                    KoreanLunisolarCalendar cal = new KoreanLunisolarCalendar();
                                    bool IsLeapMonth = false;
                                    int LunYear = 0, LunMonth = 0, LunDay = 0;
                                    SolarLunarConverter.SolarToLunarCalendar(calendar.StartTime.Year, calendar.StartTime.Month, calendar.StartTime.Day, out IsLeapMonth, out LunYear, out LunMonth, out LunDay);

                                    if (IsLeapMonth)
                                        calendar.DateType = "LEAP";
                                    else
                                        calendar.DateType = val.ToString();
                                }
                                else
                                    calendar.DateType = val.ToString();
                                break;
                            case "ISHOLIDAY":
                                calendar.IsHoliday = val.ToString();
                                break;
                            case "ATTENDEES":
                                if (_deviceProfile != null)
                                {
                                    DataFieldInfo info = _deviceProfile.GetFieldInfo(5, null);
                                    if ((info != null) && (info.value.CompareTo("Windows Mobile") == 0))
                                        calendar.Attendees = ParseAttendeesWM(val.ToString());
                                    else if ((info != null) && (info.value.CompareTo("Android") == 0))
                                        calendar.Attendees = ParseAttendeesAndroid(val.ToString());
                                    else
                                        calendar.Attendees = val.ToString();
                                }
                                else
                                    calendar.Attendees = val.ToString();
                                break;
                            case "ACCOUNT":
                                calendar.SyncAccountName = val.ToString();
                                break;
                            case "UID":
                                calendar.UID = val.ToString();
                                break;
                            case "EXTYPE":
                                if (val != null && val.ToString().Length > 0)
                                {
                                    if (val.ToString() == "1")
                                        calendar.ExType = RecurrenceExcptionType.Delete;
                                    else
                                        calendar.ExType = RecurrenceExcptionType.Edit;
                                }
                                else
                                    calendar.ExType = RecurrenceExcptionType.None;
                                break;
                            case "EXDATE":
                                if (val != null && val.ToString().Length > 0)
                                    calendar.ExDate = DateTime.TryParse(val, out date) ? date : DateTime.MinValue;
                                break;
                            case "S_IMAGE_0":
                            case "S_IMAGE_1":
                            case "S_IMAGE_2":
                            case "S_IMAGE_3":
                            case "S_IMAGE_4":
                                if (val.Length > 0)
                                {
                                    bool isImg = false;

                                    if (calendar.S_Image == null)
                                        calendar.S_Image = new List<CalendarSImageData>();
                                    if (_deviceProfile != null)
                                    {
                                        DataFieldInfo info = _deviceProfile.GetFieldInfo((int)DataFieldType.PATH_FORMAT, null);

                                        if ((info != null) && (info.value.ToLowerInvariant() == "true"))
                                            isImg = true;
                                        else
                                            isImg = false;

                                    }
                                    calendar.S_Image.Add(new CalendarSImageData(val.ToString(), isImg));
                                }
                                break;
                            case "S_SNOTE_0":
                            case "S_SNOTE_1":
                            case "S_SNOTE_2":
                            case "S_SNOTE_3":
                            case "S_SNOTE_4":
                                if (val.Length > 0)
                                {
                                    bool isImg = false;

                                    if (calendar.S_Note == null)
                                        calendar.S_Note = new List<CalendarSNoteData>();
                                    if (_deviceProfile != null)
                                    {
                                        DataFieldInfo info = _deviceProfile.GetFieldInfo((int)DataFieldType.PATH_FORMAT, null);
                                        if ((info != null) && (info.value.ToLowerInvariant() == "true"))
                                            isImg = true;
                                        else
                                            isImg = false;
                                    }
                                    calendar.S_Note.Add(new CalendarSNoteData(val.ToString(), isImg));
                                }
                                break;
                            case "CALENDARGROUP_ID_0":
                                if (val.Length > 0)
                                    calendar.CalendarGroup = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "TITLE_STICKER":
                                if (val.Length > 0)
                                    calendar.TitleSticker = int.TryParse(val, out num) ? num : 0;
                                break;

                            case "ALARM_COUNT":
                                calendar.AlarmCount = int.TryParse(val, out num) ? num : 0;
                                break;
                            case "ALARM_TYPE_1":
                                calendar.AlarmType_1 = val;
                                break;
                            case "ALARM_TYPE_2":
                                calendar.AlarmType_2 = val;
                                break;
                            case "ALARM_TYPE_3":
                                calendar.AlarmType_3 = val;
                                break;
                            case "ALARM_TYPE_4":
                                calendar.AlarmType_4 = val;
                                break;
                            case "ALARM_VALUE_1":
                                if (val.Length > 0)
                                {
                                    calendar.AlarmValue_1 = int.TryParse(val, out num) ? num : 0;
                                    if ((calendar.AlarmValue_1 == 0) && (data != null) && (data.SupportDataFields.Count > 0) && (data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE || data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE))
                                    {
                                        if (calendar.AlarmType_1 == "Minute")
                                        {
                                            if (data.SupportDataFields[0].SupportDataField.AlarmInfoDatas.FindAll(item => item.Type == "OnTime").Count > 0)
                                                calendar.AlarmType_1 = "OnTime";
                                        }
                                    }

                                }
                                break;
                            case "ALARM_VALUE_2":
                                if (val.Length > 0)
                                {
                                    calendar.AlarmValue_2 = int.TryParse(val, out num) ? num : 0;
                                    if ((calendar.AlarmValue_2 == 0) && (data != null) && (data.SupportDataFields.Count > 0) && (data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE || data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE))
                                    {
                                        if (calendar.AlarmType_2 == "Minute")
                                        {
                                            if (data.SupportDataFields[0].SupportDataField.AlarmInfoDatas.FindAll(item => item.Type == "OnTime").Count > 0)
                                                calendar.AlarmType_2 = "OnTime";
                                        }
                                    }
                                }
                                break;
                            case "ALARM_VALUE_3":
                                if (val.Length > 0)
                                {
                                    calendar.AlarmValue_3 = int.TryParse(val, out num) ? num : 0;
                                    if ((calendar.AlarmValue_3 == 0) && (data != null) && (data.SupportDataFields.Count > 0) && (data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE || data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE))
                                    {
                                        if (calendar.AlarmType_3 == "Minute")
                                        {
                                            if (data.SupportDataFields[0].SupportDataField.AlarmInfoDatas.FindAll(item => item.Type == "OnTime").Count > 0)
                                                calendar.AlarmType_3 = "OnTime";
                                        }
                                    }
                                }
                                break;
                            case "ALARM_VALUE_4":
                                if (val.Length > 0)
                                {
                                    calendar.AlarmValue_4 = int.TryParse(val, out num) ? num : 0;
                                    if ((calendar.AlarmValue_4 == 0) && (data != null) && (data.SupportDataFields.Count > 0) && (data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE || data.SupportDataFields[0].SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE))
                                    {
                                        if (calendar.AlarmType_4 == "Minute")
                                        {
                                            if (data.SupportDataFields[0].SupportDataField.AlarmInfoDatas.FindAll(item => item.Type == "OnTime").Count > 0)
                                                calendar.AlarmType_4 = "OnTime";
                                        }
                                    }
                                }
                                break;
                            case "SMEMO2_0":
                            case "SMEMO2_1":
                            case "SMEMO2_2":
                            case "SMEMO2_3":
                            case "SMEMO2_4":
                                if (val.Length > 0)
                                {
                                    bool isImg = false;

                                    if (calendar.S_SMemo == null)
                                        calendar.S_SMemo = new List<CalendarSNoteData>();

                                    if (_deviceProfile != null)
                                    {
                                        DataFieldInfo info = _deviceProfile.GetFieldInfo((int)DataFieldType.PATH_FORMAT, null);

                                        if ((info != null) && (info.value.ToLowerInvariant() == "true"))
                                            isImg = true;
                                        else
                                            isImg = false;
                                    }

                                    calendar.S_SMemo.Add(new CalendarSNoteData(val.ToString(), isImg));
                                }
                                break;
                        }
                    }

                    calendar.IsSaved = true;
                    calendar.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;

                    data.AddItem(calendar);
                    calendar.ExItems = new List<CalendarItem>();
                    if (calendar.UID != null && calendar.ExType != RecurrenceExcptionType.None)
                    {
                        CalendarItem parent = data.FindParentItem(calendar.UID);
                        if (parent != null)
                        {
                            if (parent.ExItems == null)
                            {
                                parent.ExItems = new List<CalendarItem>();
                            }
                            parent.ExItems.Add(calendar);
                        }
                    }
                }
            }
        }

        private List<CalendarItem> CreateMemDBData(List<CalendarItem> item, List<string> Fields, List<string> Values, Dictionary<string, string> CalendarTable_Dic, List<object> CalendarTable_Fields_Type_Value, int status)
        {
            MemDBTable table = _deviceDataProvider.GetMemDBTable("CALENDAR_EVENT");
            CalendarItem calItem = null;

            List<CalendarItem> WorkComplItems = new List<CalendarItem>();

            foreach (object obj in item)
            {
                Fields.Clear();
                Values.Clear();
                CalendarTable_Fields_Type_Value.Clear();

                MakeFieldValueForMemDB(obj as CalendarItem, ref Fields, ref Values);

                MakeFieldValueFromDictionary(Fields, Values, CalendarTable_Dic, ref CalendarTable_Fields_Type_Value);

                calItem = (CalendarItem)obj;

                if (table == null)
                {
                    return null;
                }
                uint luid = 0;

                switch (status)
                {
                    case 2:
                        luid = (uint)((CalendarItem)obj).RecordID;
                        break;
                    case 1:
                        break;
                    default:
                        break;
                }

                MemDBRecord record = table.NewRecord(luid, Fields, CalendarTable_Fields_Type_Value);

                switch (status)
                {
                    case 1:
                        {
                            table.InsertRecord(record);

                            calItem.RecordID = (int)record.LUID;
                        }
                        break;
                    case 2:
                        {
                            table.UpdateRecord(record);

                            calItem.RecordID = (int)record.LUID;
                        }
                        break;
                    default:
                        break;
                }
                WorkComplItems.Add(calItem);

                if (_curBackgroundWorker.CancellationPending)
                {
                    throw new ApplicationException("CanceledByUser");
                }
            }
            return WorkComplItems;



        }

        private void MakeFieldValueForMemDB(CalendarItem Item, ref List<string> Fields, ref List<string> Values)
        {

            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // TYPE
                Fields.Add("TYPE");
                Values.Add(Item.Type);

                // SUBJECT
                Fields.Add("SUBJECT");
                Values.Add(Item.Subject);

                // START_DATE
                Fields.Add("START_DATE");
                Values.Add(Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));

                // END_DATE
                Fields.Add("END_DATE");
                Values.Add(Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));

                // DATE_TYPE
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    Fields.Add("START_DATE_TYPE");
                    Values.Add(Item.DateType.ToUpper());

                    Fields.Add("END_DATE_TYPE");
                    Values.Add(Item.DateType.ToUpper());
                }

                // DETAIL
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    Fields.Add("DETAIL");
                    Values.Add(Item.Detail);
                }

                // LOCATION
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    Fields.Add("LOCATION");
                    Values.Add(Item.Location);
                }

                // ALARM_TYPE
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    Fields.Add("ALARM_TYPE");
                    if (Item.AlarmType == "OnTime")
                    {
                        Values.Add("Minute");
                        Item.AlarmMinutes = 0;
                    }
                    else
                    {
                        Values.Add(Item.AlarmType);
                    }
                }
                // ALARM_VALUE
                Fields.Add("ALARM_VALUE");
                Values.Add(Item.AlarmMinutes.ToString());

                // ALARM_COUNT
                if (Item.AlarmCount > 1)
                {
                    Fields.Add("ALARM_COUNT");
                    Values.Add(Item.AlarmCount.ToString());
                }

                // ALARM_TYPE_1
                if (Item.AlarmType_1 != null && Item.AlarmType_1.Length > 0)
                {
                    Fields.Add("ALARM_TYPE_1");
                    if (Item.AlarmType_1 == "OnTime")
                    {
                        Values.Add("Minute");
                        Item.AlarmValue_1 = 0;
                    }
                    else
                    {
                        Values.Add(Item.AlarmType_1);
                    }
                    Fields.Add("ALARM_VALUE_1");
                    Values.Add(Item.AlarmValue_1.ToString());
                }

                // ALARM_TYPE_2
                if (Item.AlarmType_2 != null && Item.AlarmType_2.Length > 0)
                {
                    Fields.Add("ALARM_TYPE_2");
                    if (Item.AlarmType_2 == "OnTime")
                    {
                        Values.Add("Minute");
                        Item.AlarmValue_2 = 0;
                    }
                    else
                    {
                        Values.Add(Item.AlarmType_2);
                    }
                    Fields.Add("ALARM_VALUE_2");
                    Values.Add(Item.AlarmValue_2.ToString());
                }

                // ALARM_TYPE_3
                if (Item.AlarmType_3 != null && Item.AlarmType_3.Length > 0)
                {
                    Fields.Add("ALARM_TYPE_3");
                    if (Item.AlarmType_3 == "OnTime")
                    {
                        Values.Add("Minute");
                        Item.AlarmValue_3 = 0;
                    }
                    else
                    {
                        Values.Add(Item.AlarmType_3);
                    }
                    Fields.Add("ALARM_VALUE_3");
                    Values.Add(Item.AlarmValue_3.ToString());
                }

                // ALARM_TYPE_4
                if (Item.AlarmType_4 != null && Item.AlarmType_4.Length > 0)
                {
                    Fields.Add("ALARM_TYPE_4");
                    if (Item.AlarmType_4 == "OnTime")
                    {
                        Values.Add("Minute");
                        Item.AlarmValue_4 = 0;
                    }
                    else
                    {
                        Values.Add(Item.AlarmType_4);
                    }
                    Fields.Add("ALARM_VALUE_4");
                    Values.Add(Item.AlarmValue_4.ToString());
                }

                // RECURRENCE_TYPE
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    Fields.Add("RECURRENCE_TYPE");
                    Values.Add(Item.RecurrenceType);
                }

                // RECURRENCE_EVERY
                Fields.Add("RECURRENCE_EVERY");
                Values.Add(Item.RecurrenceEvery.ToString());
                // RECURRENCE_FLAG
                Fields.Add("RECURRENCE_FLAG");
                Values.Add(Item.RecurrenceFlag.ToString());


                // RECURRENCE_EXPIRE_TYPE
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    Fields.Add("RECURRENCE_EXPIRE_TYPE");
                    Values.Add(Item.RecurrenceExpireType);
                }
                Fields.Add("RECURRENCE_EXPIRE_VALUE");
                Values.Add(Item.RecurrenceExpireValue.ToString());

                if (Item.RecurrenceExpireDate != DateTime.MinValue)
                {
                    Fields.Add("RECURRENCE_EXPIRE_DATE");
                    Values.Add(Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss"));
                }

                // DONE_STATE
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    Fields.Add("DONE_STATE");
                    Values.Add(Item.DoneState);
                }

                // ISALLDAY
                Fields.Add("ISALLDAY");
                Values.Add(Item.IsAllDay.ToString());

                // ISHOLIDAY
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    Fields.Add("ISHOLIDAY");
                    Values.Add(Item.IsHoliday.ToString());
                }

                // ALARM_TARGET_DATE
                if (Item.AlarmTargetDate != DateTime.MinValue)
                {
                    Fields.Add("ALARM_TARGET_DATE");
                    Values.Add(Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss"));
                }

                // ALARM_BEFORETARGET_VALUE
                Fields.Add("ALARM_BEFORETARGET_VALUE");
                Values.Add(Item.AlarmBeforeTargetValue.ToString());
                // ALARM_BEFORETARGET_TIME
                if (Item.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    Fields.Add("ALARM_BEFORETARGET_TIME");
                    Values.Add(Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }

                if (Item.SyncAccountName != null && Item.SyncAccountName.Length > 0)
                {
                    Fields.Add("ACCOUNT");
                    Values.Add(Item.SyncAccountName);
                }

                if (Item.Attendees != null && Item.Attendees.Length > 0 && _deviceProfile != null)
                {
                    DataFieldInfo info = _deviceProfile.GetFieldInfo((int)DataFieldType.EVENT_ATTENDEES, Item.Type == "0" ? "Schedule" : (Item.Type == "5" ? "Appointment" : null));
                    if (info != null)
                    {
                        Fields.Add("ATTENDEES");
                        Values.Add(Item.Attendees);
                    }

                }

                // Exception Recurrence
                if (QueryHelper.IsSupportExceptionRecurrence)
                {
                    if (Item.UID != null && Item.UID.Length > 0)
                    {
                        Fields.Add("UID");
                        Values.Add(Item.UID);
                    }
                    if (Item.ExType != RecurrenceExcptionType.None)
                    {
                        Fields.Add("EXTYPE");
                        Values.Add(((int)Item.ExType).ToString());
                    }
                    if (Item.ExDate != DateTime.MinValue)
                    {
                        Fields.Add("EXDATE");
                        Values.Add(Item.ExDate.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }

                // Add the image field values
                if ((Item.S_Image != null) && (Item.S_Image.Count > 0))
                {
                    for (int i = 0; i < Item.S_Image.Count; i++)
                    {
                        Fields.Add("S_IMAGE_" + i);
                        Values.Add(Item.S_Image[i].FullImagePath);
                    }
                }

                if ((Item.S_SMemo != null) && (Item.S_SMemo.Count > 0))
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        Fields.Add("SMEMO2_" + i);
                        Values.Add(Item.S_SMemo[i].FullImagePath);
                    }
                }

                // Add the notes
                if ((Item.S_Note != null) && (Item.S_Note.Count > 0))
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        Fields.Add("S_SNOTE_" + i);
                        Values.Add(Item.S_Note[i].FullImagePath);
                    }
                }

                // SENSITIVITY
                if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    Fields.Add("SENSITIVITY");
                    Values.Add(Item.Sensitivity);
                }

                // STATUS
                if (Item.Status != null && Item.Status.Length > 0)
                {
                    Fields.Add("STATUS");
                    Values.Add(Item.Status);
                }
                // TitleSticker
                if (Item.TitleSticker != 0)
                {
                    Fields.Add("TITLE_STICKER");
                    Values.Add(Item.TitleSticker.ToString());
                }
                // Calendar GroupID
                if (Item.CalendarGroup > -1)
                {
                    Fields.Add("CALENDARGROUP_ID_0");
                    Values.Add(Item.CalendarGroup.ToString());
                }
            }
        }

        private void MakeFieldValueFromDictionary(List<string> Fields, List<string> Values, Dictionary<string, string> CalendarTable_Dic, ref List<object> CalendarTable_Fields_Type_Value)
        {

            for (int i = 0; i < Fields.Count; i++)
            {
                foreach (KeyValuePair<string, string> kvp in CalendarTable_Dic)
                {
                    if (kvp.Key == Fields[i])
                    {
                        string ValueType = kvp.Value.ToUpper();
                        //INTEGER,VCHAR64,DATETIME
                        if (ValueType.Contains("INTEGER"))
                        {
                            CalendarTable_Fields_Type_Value.Add(int.Parse(Values[i]));
                            break;
                        }
                        else if (ValueType.Contains("VCHAR") || ValueType.Contains("MEMO") || ValueType.Contains("VARCHAR"))
                        {
                            CalendarTable_Fields_Type_Value.Add(Values[i].ToString());
                            break;
                        }
                        else if (ValueType.Contains("DATETIME"))
                        {
                            CalendarTable_Fields_Type_Value.Add(DateTime.Parse(Values[i]));
                            break;
                        }
                    }
                }
            }
        }
        private bool GetModelDB_SchemaTabel(Dictionary<string, string> CalendarTable_Dic, List<string> CalendarTable_Fields, List<string> CalendarTable_Fields_Type)
        {
            string createString = _connection.Parent.GetModelDBProperty("Schedule.schema.CALENDAR_EVENT.createTable");

            string txt2 = Regex.Replace(createString, "[\\r\\n\\t,]", " ");
            char[] separator = new char[] { ' ' };
            var CalendarTableSchema = txt2.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < CalendarTableSchema.Length; i = i + 2)
            {
                CalendarTable_Fields.Add(CalendarTableSchema[i]);
                CalendarTable_Fields_Type.Add(CalendarTableSchema[i + 1]);
                CalendarTable_Dic.Add(CalendarTableSchema[i], CalendarTableSchema[i + 1]);
            }

            return true;
        }

        public override bool SaveDataToDB(object changeLog, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs ev)
        {
            _curBackgroundWorker = worker;

            CalendarItems data = ev.Argument as CalendarItems;

            if (data == null)
                return false;

            CalendarCompareResult result = new CalendarCompareResult();

            QueryHelper._connection = _connection;
            QueryHelper.dcaTypeString = this._connection.Parent.GetModelDBProperty("DCAProgID");
            QueryHelper.IsSupportExceptionRecurrence = data.IsSupportExceptionRecurrence;

            data.ChangeLog = changeLog as CalendarItems.ChangeLogClass;

            if (data.ChangeLog == null)
            {
                ev.Result = data;
                return false;
            }

            if (_connection.Parent.GetModelDBProperty("UseMemDBEx") == "true")
            {
                Dictionary<string, string> CalendarTable_Dic = new Dictionary<string, string>();
                List<string> CalendarTable_Fields = new List<string>();
                List<string> CalendarTable_Fields_Type = new List<string>();
                List<object> CalendarTable_Fields_Type_Value = new List<object>();

                GetModelDB_SchemaTabel(CalendarTable_Dic, CalendarTable_Fields, CalendarTable_Fields_Type);

                List<string> Field_List = new List<string>();
                List<string> Value_List = new List<string>();

                if (data.ChangeLog.Added.Count > 0)
                {
                    KiesLogger.Log("[EventDeviceDataStore] Enter into CreateMemDBData() for Added");
                    result.added = CreateMemDBData(data.ChangeLog.Added, Field_List, Value_List, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 1) ?? new List<CalendarItem>();
                    KiesLogger.Log("[EventDeviceDataStore] Leave into CreateMemDBData() for Added");
                }
                else
                    result.added = data.ChangeLog.Added;

                Field_List.Clear();
                Value_List.Clear();
                CalendarTable_Fields_Type_Value.Clear();
                if (data.ChangeLog.Updated.Count > 0)
                {
                    KiesLogger.Log("[EventDeviceDataStore] Enter into CreateMemDBData() for Updated");
                    result.updated = CreateMemDBData(data.ChangeLog.Updated, Field_List, Value_List, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 2) ?? new List<CalendarItem>();
                    KiesLogger.Log("[EventDeviceDataStore] Leave into CreateMemDBData() for Updated");
                }
                else
                    result.updated = data.ChangeLog.Updated;

                if (data.ChangeLog.Deleted.Count > 0)
                {
                    KiesLogger.Log("[EventDeviceDataStore] Enter into CreateMemDBData() for Deleted");
                    CreateMemDBData(data.ChangeLog.Deleted, Field_List, Value_List, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 3);
                    KiesLogger.Log("[EventDeviceDataStore] Leave into CreateMemDBData() for Deleted");
                }
            }
            else
            {                
                KiesLogger.Log("[EventDeviceDataStore] Enter into AddItem()");
                result.added = AddItem(data.ChangeLog.Added);
                KiesLogger.Log("[EventDeviceDataStore] Leave into AddItem()");

                KiesLogger.Log("[EventDeviceDataStore] Enter into UpdateItem()");
                result.updated = UpdateItem(data.ChangeLog.Updated);
                KiesLogger.Log("[EventDeviceDataStore] Leave into UpdateItem()");
            }
            if (data.IsSupportMultiLocalCalendar)
            {
                if (data.ChangeLog.AddedGroup.Count > 0)
                {
                    result.addedGroup = AddGroupItem(data.ChangeLog.AddedGroup);
                }
            }
            else
            {
                result.addedGroup = new List<CalendarGroupItem>();
            }
            if (result.addedGroup == null)
                result.addedGroup = new List<CalendarGroupItem>();
            QueryHelper.IsSupportExceptionRecurrence = false;
            ev.Result = result;

            int deleteCalCount = data.ChangeLog.Deleted.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)).Count;

            _leftCount = _totalCount;

            if (result.added.Count == 0 && result.updated.Count == 0 && deleteCalCount == 0 && result.addedGroup.Count == 0)
            {
                ev.Result = data;
                return false;
            }

            return true;
        }

        public override bool RequestSaveToDENG(object changeLog, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;
            _curBackgroundWorker = worker;

            CalendarCompareResult result = ev.Result as CalendarCompareResult;
            CalendarItems data = ev.Argument as CalendarItems;

            if (data == null || result == null)
                return false;
            DeviceActionHelper<CalendarItems> m_deviceActionHelper = new DeviceActionHelper<CalendarItems>(this, new ActionResultHandler(OnResponseSaveInternal));

            m_deviceActionHelper.SaveToDevice(result.added, result.updated, data.ChangeLog.Deleted, data.ChangeLog.AddedGroup, data.ChangeLog.sourceGroupList, CalendarEnumType.CALENDARTYPE_SCHEDULE);

            ev.Result = data;
            return true;
        }

        internal override object MakeChangeLog(CalendarItems oldData, CalendarItems newData)
        {
            CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass();

            if (!_isForceMakeChangeLog)
            {
                foreach (CalendarItem item in newData.Items)
                {
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        changeLog.Added.Add(item);
                    }
                }
            }
            else
            {
                changeLog.Added = newData.ChangeLog.Added.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE));
                changeLog.Updated = newData.ChangeLog.Updated.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE));
                changeLog.Deleted = newData.ChangeLog.Deleted.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE));

                if (newData.IsSupportMultiLocalCalendar)
                {
                    changeLog.AddedGroup = newData.ChangeLog.AddedGroup;
                    changeLog.sourceGroupList = newData.ChangeLog.sourceGroupList;
                }
            }

            this._totalCount = changeLog.Added.Count + changeLog.Updated.Count + changeLog.Deleted.Count + changeLog.AddedGroup.Count;

            return changeLog;
        }

        private string ParseAttendeesWM(string strAttendees)
        {
            string name = "";

            if (!string.IsNullOrEmpty(strAttendees))
            {
                char[] separator = new char[] { '\n' };
                string[] Items = strAttendees.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    int count = int.Parse(Items[0]);
                    int i, j = 0;
                    for (i = 0; i < count; i++)
                    {
                        name += Items[++j];
                        j++;//Skip Unknown
                        name += ";";
                    }
                    int count2 = int.Parse(Items[++j]);

                    for (i = 0; i < count2; i++)
                    {
                        name += Items[++j];
                        j++;
                        name += ";";
                    }

                }
                catch
                {
                    return "";
                }
            }

            return name;
        }

        private string ParseAttendeesAndroid(string strAttendees)
        {
            string name = "";
            int result;

            if (!string.IsNullOrEmpty(strAttendees))
            {
                string[] Items = strAttendees.Split(new char[] { ',' });
                try
                {
                    foreach (var c in Items)
                    {
                        result = -1;
                        do
                        {
                            result = c.IndexOf("\"<", result + 1);
                        } while (result != -1 && !CalendarItem.CheckEmailFormat(c.Substring(result + 1)));
                        if (result <= 0)
                        {
                            name += c.Length > 0 ? c + ", " : null;
                            continue;
                        }
                        char[] charArrayEA = { '<', '>' };
                        string strMail = c.Substring(result + 1).Trim(charArrayEA);
                        string strName = c.Substring(1, result - 1);
                        if (strName.Length == 0)
                            name += strMail+", ";
                        else
                            name += strName+", ";
                    }
                }
                catch
                {
                    return "";
                }
            }

            return name;
        }

        private List<CalendarItem> AddItem(List<CalendarItem> changeLogAddedItems)
        {
            CalendarDBHandler calendarDB = new CalendarDBHandler(_connection, false);
            string CalendarPath = String.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string localDBFileName = String.Concat(PimsEnvironment._appDataPath, CalendarPath);

            List<CalendarItem> WorkComplItems = new List<CalendarItem>();

            try
            {
                calendarDB.OpenDB(localDBFileName);
                foreach (object obj in changeLogAddedItems)
                {
                    if (calendarDB.CurrentDBState() == 0)
                    {
                        calendarDB.OpenDB(localDBFileName);
                    }
                    CalendarItem item = (CalendarItem)obj;
                    uint newItemId = 0;
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        string insertQuery = QueryHelper.GetInsertQuery(item);
                        calendarDB.ExecuteQuery(insertQuery);
                        newItemId = calendarDB.GetLastIDFromTable("CALENDAR_EVENT");
                        item.RecordID = (int)newItemId;
                        WorkComplItems.Add(item);
                    }

                    if (_curBackgroundWorker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }
                }
                calendarDB.CloseDB();
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                calendarDB.CloseDB();
                throw;
            }
            return WorkComplItems;
        }

        private List<CalendarItem> UpdateItem(List<CalendarItem> changeLogUpdatedItems)
        {
            CalendarDBHandler calendarDB = new CalendarDBHandler(_connection, false);
            string CalendarPath = String.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string localDBFileName = String.Concat(PimsEnvironment._appDataPath, CalendarPath);

            List<CalendarItem> WorkComplItems = new List<CalendarItem>();
            try
            {
                calendarDB.OpenDB(localDBFileName);

                foreach (object obj in changeLogUpdatedItems)
                {
                    if (calendarDB.CurrentDBState() == 0)
                    {
                        calendarDB.OpenDB(localDBFileName);
                    }
                    CalendarItem item = (CalendarItem)obj;
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        string updateQuery = QueryHelper.GetUpdateQuery(item);
                        calendarDB.ExecuteQuery(updateQuery);

                        WorkComplItems.Add(item);
                    }

                    if (_curBackgroundWorker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }
                }

                calendarDB.CloseDB();
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                calendarDB.CloseDB();
                throw;
            }
            return WorkComplItems;
        }

        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            this.Log("OnSavingWorkCompleted s");

            CalendarItems data = ev.Argument as CalendarItems;

            CalendarItems loadedData = null;

            if (data == null)
                loadedData = new CalendarItems();
            else
                loadedData = data.Clone() as CalendarItems;            

            if (!_isSupportAsyncObex)
            {
                this.LoadDataFromDB(ref loadedData, sender as BackgroundWorker, ev);
            }

            ev.Result = loadedData;

            this.Log("OnSavingWorkCompleted e");

            return true;
        }

        private List<CalendarGroupItem> AddGroupItem(List<CalendarGroupItem> changeLogAddedGroupItems)
        {
            CalendarDBHandler calendarDB = new CalendarDBHandler(_connection, false);
            string CalendarPath = String.Format("\\{0:D8}.dat", _connection.DeviceConnectionID);
            string localDBFileName = String.Concat(PimsEnvironment._appDataPath, CalendarPath);

            List<CalendarGroupItem> WorkComplItems = new List<CalendarGroupItem>();
            foreach (object obj in changeLogAddedGroupItems)
            {
                calendarDB.OpenDB(localDBFileName);

                CalendarGroupItem item = (CalendarGroupItem)obj;

                uint newItemId = 0;

                string insertQuery = QueryHelper.GetInsertQuery(item);

                calendarDB.ExecuteQuery(insertQuery);

                newItemId = calendarDB.GetLastIDFromTable("CALENDAR_GROUP");

                item.RecordID = (int)newItemId;
                WorkComplItems.Add(item);
                calendarDB.CloseDB();

                if (_curBackgroundWorker.CancellationPending)
                {
                    throw new ApplicationException("CanceledByUser");
                }
            }
            return WorkComplItems;
        }

        internal override object UpdateDataToDB(object list)
        {
            List<CalendarItem> changeLog = list as List<CalendarItem>;
            QueryHelper._connection = _connection;
            QueryHelper.dcaTypeString = this._connection.Parent.GetModelDBProperty("DCAProgID");
            QueryHelper.IsSupportExceptionRecurrence = true;
            Dictionary<string, string> CalendarTable_Dic = new Dictionary<string, string>();
            List<string> CalendarTable_Fields = new List<string>();
            List<string> CalendarTable_Fields_Type = new List<string>();
            List<object> CalendarTable_Fields_Type_Value = new List<object>();

            GetModelDB_SchemaTabel(CalendarTable_Dic, CalendarTable_Fields, CalendarTable_Fields_Type);
            List<string> Field_List = new List<string>();
            List<string> Value_List = new List<string>();
            Field_List.Clear();
            Value_List.Clear();
            CalendarTable_Fields_Type_Value.Clear();
            List<CalendarItem> list1 = CreateMemDBData(changeLog, Field_List, Value_List, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 2);
            QueryHelper.IsSupportExceptionRecurrence = false;
            return list1;
        }

        internal override void TestLoadDataFromDB()
        {
            CalendarItems data = new CalendarItems();

            LoadCalendarDataFromDB(ref data);

            foreach (CalendarItem item in data.Items)
            {
                Log(string.Format("name:{0}, itemid:{1}, groupID:{2}, gourpname:{3}", item.Subject, item.RecordID, item.CalendarGroup, item.CalendarGroupName));
            }
        }

        public int IsCurrentInsertCount
        {
            get { return _IsCurrentInsertCount; }
            set { _IsCurrentInsertCount = value; }
        }

        public override bool SaveDataByMTP(object changeLog, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            _onResponseSave = onResponseSave;
            _onNotifyProgress = onNotifyProgress;
            this._iscalledEndMTPTransfer = false;
            _curBackgroundWorker = worker;

            _leftCount = _totalCount;

            ImportMTPTransfer = false;

            CalendarItems data = ev.Argument as CalendarItems;

            if (data == null)
                return false;

            CalendarCompareResult result = new CalendarCompareResult();

            QueryHelper._connection = _connection;
            QueryHelper.dcaTypeString = this._connection.Parent.GetModelDBProperty("DCAProgID");
            QueryHelper.IsSupportExceptionRecurrence = data.IsSupportExceptionRecurrence;

            data.ChangeLog = changeLog as CalendarItems.ChangeLogClass;

            if (data.ChangeLog == null)
            {
                ev.Result = data;
                return false;
            }


            try
            {
                Log("Added.Count: " + data.ChangeLog.Added.Count.ToString());
                if (data.ChangeLog.Added.Count > 0)
                {
                    //call mtp batchstart
                    Log("AddItemsSessionStartForMTP s");
                    AddItemsSessionStartForMTP(data.ChangeLog.Added.Count, new ActionResultHandler(OnResponseSaveInternalForMTP));
                    Log("AddItemsSessionStartForMTP e");


                    Log("Create DB Data s");
                    if (_connection.Parent.GetModelDBProperty("UseMemDBEx") == "true")
                    {

                        Dictionary<string, string> CalendarTable_Dic = new Dictionary<string, string>();
                        List<string> CalendarTable_Fields = new List<string>();
                        List<string> CalendarTable_Fields_Type = new List<string>();
                        List<object> CalendarTable_Fields_Type_Value = new List<object>();

                        GetModelDB_SchemaTabel(CalendarTable_Dic, CalendarTable_Fields, CalendarTable_Fields_Type);

                        List<string> Field_List = new List<string>();
                        List<string> Value_List = new List<string>();


                        if (data.ChangeLog.Added.Count > 0)
                        {
                            KiesLogger.Log("[EventDeviceDataStore] Enter into CreateMemDBDataForMTP() for Added");
                            result.added = CreateMemDBDataForMTP(data.ChangeLog.Added, Field_List, Value_List, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 1, _curBackgroundWorker);
                            KiesLogger.Log("[EventDeviceDataStore] Leave into CreateMemDBDataForMTP() for Added");
                        }
                        else result.added = data.ChangeLog.Added;
                    }
                    else
                    {
                        KiesLogger.Log("[EventDeviceDataStore] Enter into AddItem()");
                        result.added = AddItem(data.ChangeLog.Added);
                        KiesLogger.Log("[EventDeviceDataStore] Leave into AddItem()");
                    }
                    Log("Create DB Data e");
                    QueryHelper.IsSupportExceptionRecurrence = false;
                    ev.Result = result;

                    int deleteCalCount = data.ChangeLog.Deleted.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)).Count;

                    _leftCount = _totalCount;

                    if (result.added.Count == 0 && result.updated.Count == 0 && deleteCalCount == 0)
                    {
                        ev.Result = data;
                        return false;
                    }

                    // Save
                    Log("SaveItemInDevice s");
                    // Without the memory database, AddItem has given each added item its record ID
                    // in the file database, so the batch starts at the first of them.
                    if (idList.Count == 0)
                        AddCalendarItemBatchForMTP(result.added[0].RecordID, result.added.Count, new ActionResultHandler(OnResponseSaveInternalForMTP));
                    else
                        AddCalendarItemBatchForMTP(idList[0] + 1, idList[1], new ActionResultHandler(OnResponseSaveInternalForMTP));
                    Log("SaveItemInDevice e");
                }
                else
                {
                    onResponseSave(true);
                }
            }
            catch (ApplicationException e)
            {
                Log(e.Message);
                ev.Cancel = true;
                throw e;
            }
            catch (Exception e)
            {
                // Passed on, so a failed write (a bulk insert that returned -1 leaves idList
                // with the count alone) ends the save with an error instead of leaving it
                // waiting for a batch that was never sent.
                this.Log(e.Message);
                throw;
            }

            return true;
        }

        public override bool SaveDataByImportMTP(object changeLog, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            _onResponseSave = onResponseSave;
            _onNotifyProgress = onNotifyProgress;
            this._iscalledEndMTPTransfer = false;
            _curBackgroundWorker = worker;

            _leftCount = _totalCount;

            ImportMTPTransfer = true;
            CalendarItems data = ev.Argument as CalendarItems;

            if (data == null)
                return false;

            CalendarCompareResult result = new CalendarCompareResult();

            QueryHelper._connection = _connection;
            QueryHelper.dcaTypeString = this._connection.Parent.GetModelDBProperty("DCAProgID");
            QueryHelper.IsSupportExceptionRecurrence = data.IsSupportExceptionRecurrence;

            data.ChangeLog = changeLog as CalendarItems.ChangeLogClass;

            if (data.ChangeLog == null)
            {
                ev.Result = data;
                return false;
            }


            try
            {
                if (data.IsSupportMultiLocalCalendar)
                {
                    if (data.ChangeLog.AddedGroup.Count > 0)
                    {
                        result.addedGroup = AddGroupItem(data.ChangeLog.AddedGroup);
                    }
                }
                else result.addedGroup = new List<CalendarGroupItem>();
                if (result.addedGroup == null)
                    result.addedGroup = new List<CalendarGroupItem>();

                List<CalendarItem> ErrorList = new List<CalendarItem>();
                DeviceActionHelper<CalendarItems> m_deviceActionHelper = new DeviceActionHelper<CalendarItems>(this, new ActionResultHandler(OnResponseSaveInternalForMTP));
                m_deviceActionHelper.SaveToDevice(ErrorList, ErrorList, ErrorList, data.ChangeLog.AddedGroup, data.ChangeLog.sourceGroupList, CalendarEnumType.CALENDARTYPE_SCHEDULE);

                Log("Added.Count: " + data.ChangeLog.Added.Count.ToString());
                if (data.ChangeLog.Added.Count + data.ChangeLog.Updated.Count > 0)
                {
                    //call mtp batchstart
                    Log("AddItemsSessionStartForMTP s");
                    AddItemsSessionStartForImportMTP(data.ChangeLog.Added.Count + data.ChangeLog.Updated.Count, new ActionResultHandler(OnResponseSaveInternalForMTP));
                    Log("AddItemsSessionStartForMTP e");


                    Log("Create DB Data s");
                    if (_connection.Parent.GetModelDBProperty("UseMemDBEx") == "true")
                    {

                        Dictionary<string, string> CalendarTable_Dic = new Dictionary<string, string>();
                        List<string> CalendarTable_Fields = new List<string>();
                        List<string> CalendarTable_Fields_Type = new List<string>();
                        List<object> CalendarTable_Fields_Type_Value = new List<object>();

                        GetModelDB_SchemaTabel(CalendarTable_Dic, CalendarTable_Fields, CalendarTable_Fields_Type);

                        List<string> Field_List = new List<string>();
                        List<string> Value_List = new List<string>();

                        if (data.ChangeLog.Added.Count + data.ChangeLog.Updated.Count > 0)
                        {
                            if (data.ChangeLog.Added.Count > 0)
                            {
                                KiesLogger.Log("[EventDeviceDataStore] Enter into CreateMemDBDataForMTP() for Added");
                                result.added = CreateMemDBDataForMTP(data.ChangeLog.Added, Field_List, Value_List, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 1, _curBackgroundWorker);
                            }
                            else result.added = new List<CalendarItem>();
                            if (data.ChangeLog.Updated.Count > 0)
                            {
                                result.updated = CreateMemDBDataForMTP(data.ChangeLog.Updated, Field_List, Value_List, CalendarTable_Dic, CalendarTable_Fields_Type_Value, 2, _curBackgroundWorker);
                                KiesLogger.Log("[EventDeviceDataStore] Leave into CreateMemDBDataForMTP() for Update");
                            }
                            else result.updated = new List<CalendarItem>();

                        }
                        else result.added = data.ChangeLog.Added;
                    }
                    else
                    {
                        KiesLogger.Log("[EventDeviceDataStore] Enter into AddItem()");
                        result.added = AddItem(data.ChangeLog.Added);
                        KiesLogger.Log("[EventDeviceDataStore] Leave into AddItem()");
                        result.updated = UpdateItem(data.ChangeLog.Updated);
                    }
                    Log("Create DB Data e");
                    QueryHelper.IsSupportExceptionRecurrence = false;
                    ev.Result = result;

                    int deleteCalCount = data.ChangeLog.Deleted.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)).Count;

                    _leftCount = _totalCount;

                    if (result.added.Count == 0 && result.updated.Count == 0 && deleteCalCount == 0)
                    {
                        ev.Result = data;
                        return false;
                    }

                    // Save
                    Log("SaveItemInDevice s");
                    string updataite = null;
                    foreach (MemDBRecord rec in UpdateItemList)
                    {
                        if (updataite == null)
                            updataite = rec.LUID.ToString();
                        else
                            updataite = updataite + "," + rec.LUID.ToString();
                    }
                    int startCount = 0;

                    if (idList.Count == 0)
                    {
                        startCount = 0;
                    }
                    else
                        startCount = idList[0] + 1;

                    AddCalendarImportItemBatchForMTP(startCount, result.added.Count, result.updated.Count, updataite, new ActionResultHandler(OnResponseSaveInternalForMTP));
                    Log("SaveItemInDevice e");
                }
                else
                {
                    onResponseSave(true);
                }
            }
            catch (ApplicationException e)
            {
                this.Log(e.Message);
                ev.Cancel = true;

                throw e;
            }
            catch (Exception e)
            {
                this.Log(e.Message);
            }

            return true;

        }

        private bool AddCalendarItemBatchForMTP(int startIndex, int itemcount, ActionResultHandler dengResultHandler)
        {
            _deviceDataProvider.SaveBatchItemInDeviceByMTP(startIndex, itemcount, DeviceDataServiceLib.tagDATATYPE.TYPE_SCHEDULE, dengResultHandler);
            return true;
        }

        private bool AddCalendarImportItemBatchForMTP(int startIndex, int itemcount, int updataitecount, string updatelist, ActionResultHandler dengResultHandler)
        {
            _deviceDataProvider.SaveBatchItemInDeviceByImportMTP(startIndex, itemcount, updataitecount, updatelist, DeviceDataServiceLib.tagDATATYPE.TYPE_SCHEDULE, dengResultHandler);
            return true;
        }

        private List<CalendarItem> CreateMemDBDataForMTP(List<CalendarItem> item, List<string> Fields, List<string> Values, Dictionary<string, string> CalendarTable_Dic, List<object> CalendarTable_Fields_Type_Value, int status, BackgroundWorker worker)
        {
            MemDBTable table = _deviceDataProvider.GetMemDBTable("CALENDAR_EVENT");
            CalendarItem calItem = null;

            List<CalendarItem> WorkComplItems = new List<CalendarItem>();

            int MTPReturnValue = -1;

            InsertItemList.Clear();
            UpdateItemList.Clear();
            if (status == 1)
            {
                idList.Clear();
            }
            foreach (object obj in item)
            {
                Fields.Clear();
                Values.Clear();
                CalendarTable_Fields_Type_Value.Clear();

                MTPReturnValue = -1;

                MakeFieldValueForMemDB(obj as CalendarItem, ref Fields, ref Values);

                MakeFieldValueFromDictionary(Fields, Values, CalendarTable_Dic, ref CalendarTable_Fields_Type_Value);

                calItem = (CalendarItem)obj;

                if (table == null)
                {
                    return null;
                }
                uint luid = 0;

                switch (status)
                {
                    case 2:
                        luid = (uint)((CalendarItem)obj).RecordID;
                        break;
                    case 1:
                        break;
                    default:
                        break;
                }

                MemDBRecord record = table.NewRecord(luid, Fields, CalendarTable_Fields_Type_Value);
                this.IsCurrentInsertCount++;

                switch (status)
                {
                    case 1:
                        {
                            InsertItemList.Add(record);
                        }
                        break;
                    case 2:
                        {
                            UpdateItemList.Add(record);
                        }
                        break;
                    default:
                        break;
                }
                WorkComplItems.Add(calItem);

                if (worker.CancellationPending)
                {
                    throw new ApplicationException("CanceledByUser");
                }
            }
            switch (status)
            {
                case 1:
                    {
                        MTPReturnValue = table.InsertRecord(InsertItemList);

                        if (MTPReturnValue != -1)
                            idList.Add(MTPReturnValue);
                        idList.Add(InsertItemList.Count);
                    }
                    break;
                case 2:
                    {
                        table.UpdateRecord(UpdateItemList);
                    }
                    break;
                default:
                    break;
            }


            return WorkComplItems;
        }

        internal override object MakeMTPData(CalendarItems oldData, ref int totalcount)
        {
            CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass();

            foreach (CalendarItem item in oldData.Items)
            {
                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    changeLog.Added.Add(item);
                }
            }

            int kn = changeLog.Added.Count / 1000;
            int remain = changeLog.Added.Count % 1000;
            if (remain > 0)
                kn++;

            totalcount = this._totalCount = kn;

            return changeLog;
        }

        internal override object MakeImportMTPData(CalendarItems oldData, CalendarItems newData)
        {
            CalendarItems.ChangeLogClass changeLog = new CalendarItems.ChangeLogClass();

            if (!_isForceMakeChangeLog)
            {
                foreach (CalendarItem item in newData.Items)
                {
                    if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        changeLog.Added.Add(item);
                    }
                }
            }
            else
            {
                changeLog.Added = newData.ChangeLog.Added.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE));
                changeLog.Updated = newData.ChangeLog.Updated.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE));
                changeLog.Deleted = newData.ChangeLog.Deleted.FindAll(item => (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE));

                if (newData.IsSupportMultiLocalCalendar)
                {
                    changeLog.AddedGroup = newData.ChangeLog.AddedGroup;
                    changeLog.sourceGroupList = newData.ChangeLog.sourceGroupList;
                }
            }

            List<CalendarItem> listDupl = (List<CalendarItem>)Clone(changeLog.Added);
            List<CalendarItem> listPre = (List<CalendarItem>)Clone(changeLog.Updated);
            List<CalendarItem> listDel = (List<CalendarItem>)Clone(changeLog.Deleted);

            foreach (var itemDel in listDel)
            {
                foreach (var item in listDupl)
                {
                    if (item.Compare(itemDel, CalendarEnumType.CALENDARTYPE_SCHEDULE))
                    {
                        item.RecordID = itemDel.RecordID;
                        listPre.Add((CalendarItem)item.Clone());
                        listDupl.Remove(item);
                        break;
                    }

                }
            }

            changeLog.Added = listDupl;
            changeLog.Updated = listPre;
            changeLog.Deleted = listDel;

            this._totalCount = 1;

            return changeLog;
        }

        public object Clone(List<CalendarItem> Items)
        {
            List<CalendarItem> WI = new List<CalendarItem>();
            foreach (var workItem in Items)
            {
                WI.Add((CalendarItem)workItem.Clone());
            }
            return WI;
        }
        public object Clone(CalendarItem Item)
        {
            CalendarItem WI = new CalendarItem();

            WI = (CalendarItem)Item.Clone();

            return WI;
        }

        public bool CompareItem(CalendarItem src, CalendarItem dst, CalendarEnumType type)
        {
            return dst.Compare(src,type);

        }

        private bool AddItemsSessionStartForMTP(int totalCount, ActionResultHandler dengResultHandler)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }

            bu = _deviceDataProvider.SetMTPTransfer(DeviceDataServiceLib.tagDATATYPE.TYPE_SCHEDULE, dengResultHandler, (uint)totalCount);

            return true;
        }

        private bool AddItemsSessionStartForImportMTP(int totalCount, ActionResultHandler dengResultHandler)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }

            bu = _deviceDataProvider.SetImportMTPTransfer(DeviceDataServiceLib.tagDATATYPE.TYPE_SCHEDULE, dengResultHandler, (uint)totalCount);

            return true;
        }

        protected override void OnResponseSaveInternalForMTP(bool isEnd)
        {
            this.NotifyProgressToService();

            if (isEnd && LeftCount <= 0 && !this._iscalledEndMTPTransfer)
            {
                string FilePath = null;
                if (ImportMTPTransfer == true)
                    FilePath = PimsTempFileFolder + "\\CalendarImport.bin";
                else
                    FilePath = PimsTempFileFolder + "\\CalendarBulk.bin";

                bool isUseAsyncImport = false;

                if (File.Exists(FilePath))
                {
                    DataFieldInfo info = _deviceProfile.GetFieldInfo((int)DataFieldType.ASYNC_OBEX_SUPPORT, null);

                    string AsyncObexFilePath = "";
                    if (info == null)
                    {
                        isUseAsyncImport = false;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(info.value))
                            isUseAsyncImport = false;
                        else
                        {
                            isUseAsyncImport = true;
                            AsyncObexFilePath = _asyncTargetFolder = info.value;
                        }
                    }

                    Log("[AsyncImport CalendarBulk support] = " + isUseAsyncImport);
                    if (isUseAsyncImport == true)
                    {
                        if (AsyncObexFilePath == null)
                        {
                            Log("[AsncObex support AsyncObexFilePath] = null");
                            return;
                        }
                        string TargetFilePath = AsyncObexFilePath.Replace("internal:", "");
                        if(ImportMTPTransfer==true)
                        {
                            Log("[AsyncImport Make CalendarBulk File]");
                            string key = DeviceHelper.Device.GetCurrentSessionKeyFunc();
                            DeviceHelper.MakeImportManifestfile(PimsTempFileFolder, "CalendarImport.bin", "CalendarImport", key);
                            DeviceHelper.MakeImportZIPfile(PimsTempFileFolder, "CalendarImport.bin", "CalendarImport", "CalendarImport.bk");                        
                        }
                        string DesPath = null;
                        if (ImportMTPTransfer == true)
                        {
                            DesPath = DeviceHelper.IsExistFileInDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), TargetFilePath, "CalendarImport.bk", false, false);
                            FilePath = PimsTempFileFolder + "\\CalendarImport.bk";
                        }
                        else
                            DesPath = DeviceHelper.IsExistFileInDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), TargetFilePath, "CalendarBulk.bin", false, false);
                        Log("[AsncObex support AsyncObexFilePath](-) = " + AsyncObexFilePath);
                        if (!string.IsNullOrEmpty(DesPath))
                        {
                            Log("[AsncObex support] Existed File Delete");
                            if (ImportMTPTransfer == true)
                                DeviceHelper.Delete(GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), TargetFilePath + "\\CalendarImport.bk", null, new ExecCallback(OnMTPFileDeleteCallback));
                            else
                                DeviceHelper.Delete(GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), TargetFilePath + "\\CalendarBulk.bin", null, new ExecCallback(OnMTPFileDeleteCallback));
                        }
                        else
                        {
                            Log("[AsncObex support] File Transfer");
                            DeviceHelper.TransferToDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), new string[] { FilePath }, TargetFilePath, "", new ExecCallback(MTPTransferCallback), Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                            this._iscalledEndMTPTransfer = true;
                        }
                    }
                    else
                    {
                        Log("[AsncObex support] = NOT Profile");
                        string DCIM_PATH = "\\DCIM\\Camera";
                        Log("[AsncObex support AsyncObexFilePath] = " + AsyncObexFilePath);
                        DeviceHelper.TransferToDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), new string[] { FilePath }, DCIM_PATH, "", new ExecCallback(MTPTransferCallback), Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                        this._iscalledEndMTPTransfer = true;
                        return;
                    }

                    return;
                }

                Log("[AsncObex support xxxxxxxxxxxxxxxxxx] = " + isUseAsyncImport);
            }
        }

        protected override bool OnMTPFileDeleteCallback(CallbackInfo info)
        {
            Log("");
            if (info.Status == CallStatus.FAIL)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                return false;
            }
            else if (info.Status == CallStatus.SUCCESS)
            {
                string FilePath = null;
                if (ImportMTPTransfer == true)
                    FilePath = PimsTempFileFolder + "\\CalendarImport.bk";
                else
                    FilePath = PimsTempFileFolder + "\\CalendarBulk.bin";
                string TargetFilePath = _asyncTargetFolder.Replace("internal:", "");
                Log("[AsncObex support][OnMTPFileDeleteCallback] File Transfer");
                DeviceHelper.TransferToDevice(GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), new string[] { FilePath }, TargetFilePath, "", new ExecCallback(MTPTransferCallback), Kies.Interface.Device.TransferDeviceSyncFlag.PC_TO_DEVICE_SYNCML);
                this._iscalledEndMTPTransfer = true;
                return true;
            }


            return true;
        }

        protected override bool MTPTransferCallback(CallbackInfo info)
        {
            if (info.Status == CallStatus.FAIL)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                return false;
            }
            else if (info.Status == CallStatus.SUCCESS)
            {
                if (ImportMTPTransfer == true)
                    EndImportMTPTransfer(new ActionResultHandler(OnResponseSaveFileTransfer));
                else
                    EndMTPTransfer(new ActionResultHandler(OnResponseSaveFileTransfer));
            }
            return true;
        }

        private bool EndMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }

            bu = _deviceDataProvider.SetMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.TYPE_SCHEDULE, dengResultHandler, (uint)_totalCount);
            return true;
        }

        private bool EndImportMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (_curBackgroundWorker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }
            _deviceDataProvider._isRebootAfterRestore = _isRebootAfterRestore;

            bu = _deviceDataProvider.SetImportMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.TYPE_SCHEDULE, dengResultHandler, (uint)_totalCount);
            return true;
        }
        public void ItemIDUpdate(List<CalendarItem> data, List<int> CurentNumList)
        {
            int i = 0;
            int ItemID = 0;

            foreach (CalendarItem item in data)
            {
                if (i == 0)
                {
                    ItemID = CurentNumList[0];
                    i++;
                }
                item.RecordID = ++ItemID;
            }
        }
    }

}
