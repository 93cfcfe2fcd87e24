/*
 * Builds a model of what a connected device's calendar, to-do, D-day, diary and mission features
 * accept: field flags, byte limits, item counts, alarm and repeat choices, and one support entry
 * per schedule type. Initialize() fills a fixed default set without any device.
 * Initialize(IDeviceConnection) reads the MyDiary profile and then the Calendar profile, which
 * feeds the event, D-day and to-do readers in that order. Those readers share CodePage, and each
 * text field found overwrites it, so the last one read decides the value. The lists are appended
 * to and never cleared. Clone copies shallowly, except for the diary and mission objects.
 */
namespace CalleVex.Common.Data
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;

    /// <summary>
    /// Class DeviceProfileInfoDiary.
    /// </summary>
    [Serializable]
    public class DeviceProfileInfoDiary : ICloneable
    {
        /// <summary>
        /// The device profile event category
        /// </summary>
        private const string DEVICEPROFILE_EVENT_CATEGORY = "Calendar";

        /// <summary>
        /// The device profile my diary category
        /// </summary>
        private const string DEVICEPROFILE_MYDIARY_CATEGORY = "MyDiary";

        /// <summary>
        /// The _evnet maximum count
        /// </summary>
        private int _evnetMaxCount;

        /// <summary>
        /// The _annyversary maximum count
        /// </summary>
        private int _annyversaryMaxCount;

        /// <summary>
        /// Gets or sets the name of the model.
        /// </summary>
        /// <value>The name of the model.</value>
        public string ModelName { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is synced.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is synced; otherwise, <c>false</c>.
        /// </value>
        public bool IsSynced { get; set; }

        /// <summary>
        /// Gets or sets the type of the common.
        /// </summary>
        /// <value>The type of the common.</value>
        public List<string> CommonType { get; set; }

        /// <summary>
        /// Gets or sets the type of the support todo.
        /// </summary>
        /// <value>The type of the support todo.</value>
        public SupportTodoType SupportTodoType { get; set; }

        /// <summary>
        /// Gets or sets the type of the support d day.
        /// </summary>
        /// <value>The type of the support d day.</value>
        public SupportDDayType SupportDDayType { get; set; }

        /// <summary>
        /// Gets or sets the support type linked list.
        /// </summary>
        /// <value>The support type linked list.</value>
        public List<SupportDataFieldWrapper> SupportDataFields { get; set; }

        /// <summary>
        /// Gets or sets the code page.
        /// </summary>
        /// <value>The code page.</value>
        public int CodePage { get; set; }

        /// <summary>
        /// Gets or sets the event disc maximum bytes.
        /// </summary>
        /// <value>The event disc maximum bytes.</value>
        public int EventDiscMaxBytes { get; set; }

        /// <summary>
        /// Gets or sets the todo disc maximum bytes.
        /// </summary>
        /// <value>The todo disc maximum bytes.</value>
        public int TodoDiscMaxBytes { get; set; }

        /// <summary>
        /// Gets or sets the d day disc maximum bytes.
        /// </summary>
        /// <value>The d day disc maximum bytes.</value>
        public int DDayDiscMaxBytes { get; set; }

        /// <summary>
        /// Gets or sets the event title maximum bytes.
        /// </summary>
        /// <value>The event title maximum bytes.</value>
        public int EventTitlMaxBytes { get; set; }

        /// <summary>
        /// Gets or sets the event location maximum bytes.
        /// </summary>
        /// <value>The event location maximum bytes.</value>
        public int EventLocationMaxBytes { get; set; }

        /// <summary>
        /// Gets or sets the event maximum count.
        /// </summary>
        /// <value>The event maximum count.</value>
        public int EventMaxCount
        {
            get
            {
                // Plain pass-through to _evnetMaxCount with no range check. InitializeEvent stores
                // either the parsed overall count or a sum of two per-type counts here, and 0 when
                // a present value does not parse.
                return _evnetMaxCount;
            }

            set
            {
                _evnetMaxCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the anniversary maximum count.
        /// </summary>
        /// <value>The anniversary maximum count.</value>
        public int AnniversaryMaxCount
        {
            get
            {
                // Backed by _annyversaryMaxCount. InitializeEvent sets it only when the
                // anniversary count field exists, so otherwise the earlier value stays, which is 0
                // on a new instance.
                return _annyversaryMaxCount;
            }

            set
            {
                _annyversaryMaxCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the task maximum count.
        /// </summary>
        /// <value>The task maximum count.</value>
        public int TaskMaxCount { get; set; }

        /// <summary>
        /// Gets or sets the d day maximum count.
        /// </summary>
        /// <value>The d day maximum count.</value>
        public int DDayMaxCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is event all maximum count.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is event all maximum count; otherwise, <c>false</c>.
        /// </value>
        public bool IsEventAllMaxCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is support lunar.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is support lunar; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportLunar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is support dynamic end date.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is support dynamic end date; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportDynamicEndDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is support event.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is support event; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportEvent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is support task.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is support task; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportTask { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is support d day.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is support d day; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportDDay { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is super set.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is super set; otherwise, <c>false</c>.
        /// </value>
        public bool IsSuperSet { get; set; }

        /// <summary>
        /// Gets or sets the type of the repeat.
        /// </summary>
        /// <value>The type of the repeat.</value>
        public string RepeatType { get; set; }

        /// <summary>
        /// Gets or sets the type of the repeat support field.
        /// </summary>
        /// <value>The type of the repeat support field.</value>
        public string RepeatSupportFieldType { get; set; }

        /// <summary>
        /// Gets or sets my diary information.
        /// </summary>
        /// <value>My diary information.</value>
        public DeviceProfileInfoMyDiary DiaryInfo { get; set; }

        /// <summary>
        /// Gets or sets the mission information.
        /// </summary>
        /// <value>The mission information.</value>
        public DEviceProfileInfoMission MissionInfo { get; set; }

        /// <summary>
        /// Gets or sets the phone information.
        /// </summary>
        /// <value>The phone information.</value>
        public DiaryPhone PhoneInfo { get; set; }

        /// <summary>
        /// Gets or sets the memo color count.
        /// </summary>
        /// <value>The memo color count.</value>
        public int MemoColorCount { get; set; }

        /// <summary>
        /// Gets or sets the memocolor table.
        /// </summary>
        /// <value>The memocolor table.</value>
        public List<string> MemocolorTable { get; set; }

        /// <summary>
        /// The _color table
        /// </summary>
        private Dictionary<int, string> _colorTable = new Dictionary<int, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceProfileInfoDiary" /> class.
        /// </summary>
        public DeviceProfileInfoDiary()
        {
            // Both constructors create the same sub-objects, so Initialize and the profile readers
            // can write into SupportDDayType, SupportTodoType, DiaryInfo and MissionInfo without
            // null checks. Only the text handed to DiaryPhone differs between the two
            // constructors.
            this.SupportDDayType = new SupportDDayType();
            this.SupportTodoType = new SupportTodoType();
            DiaryInfo = new DeviceProfileInfoMyDiary();
            MissionInfo = new DEviceProfileInfoMission();
            // The parameterless form passes string.Empty to DiaryPhone. Clone also uses this
            // constructor for the result it starts from before copying.
            PhoneInfo = new DiaryPhone(string.Empty);
            // InitColorTable gives PhoneInfo its starting memo color table. InitializeDiary may
            // later replace that table from the device profile, or call InitColorTable again when
            // the profile has no table field.
            PhoneInfo.InitColorTable();

            // No property initializer runs before this, so CommonType is still null here and each
            // new instance gets its own empty list.
            if (CommonType == null)
            {
                CommonType = new List<string>();
            }

            // SupportDataFields must exist before Initialize() or InitializeEvent runs, since both
            // append wrappers to it without checking for null.
            if (SupportDataFields == null)
            {
                SupportDataFields = new List<SupportDataFieldWrapper>();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceProfileInfoDiary" /> class.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        public DeviceProfileInfoDiary(string modelName)
        {
            this.SupportDDayType = new SupportDDayType();
            this.SupportTodoType = new SupportTodoType();
            DiaryInfo = new DeviceProfileInfoMyDiary();
            MissionInfo = new DEviceProfileInfoMission();
            // Here the model name is handed to DiaryPhone instead of an empty string. The rest of
            // the construction matches the parameterless constructor step for step.
            PhoneInfo = new DiaryPhone(modelName);
            PhoneInfo.InitColorTable();
            if (CommonType == null)
            {
                CommonType = new List<string>();
            }

            if (SupportDataFields == null)
            {
                SupportDataFields = new List<SupportDataFieldWrapper>();
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            IsSupportEvent = true;
            IsSupportTask = true;
            IsSupportDDay = true;
            IsSupportLunar = true;
            // InitializeDiary reads the diary profile only when CodePage equals
            // ShareData.Charsets.CP0000. Whether a later Initialize(conn) on this instance reads
            // diary data therefore depends on whether this value matches CP0000.
            CodePage = Common.Data.ShareData.Charsets.CP1200;
            EventDiscMaxBytes = 0;
            TodoDiscMaxBytes = 0;
            DDayDiscMaxBytes = 0;

            // One SupportType object is built here and handed to every default schedule-type
            // wrapper below. All of them therefore share the same flags, arrays and alarm list,
            // and changing the support type through one wrapper changes it for all.
            SupportType supportType = new SupportType();
            supportType.StartDate = true;
            supportType.StartTime = true;
            supportType.EndDate = true;
            supportType.EndTime = true;
            // Category is off by default. The zero byte limits for subject, location and content
            // are defaults; the profile readers write real maxLength values when they find those
            // fields.
            supportType.Category = false;
            supportType.Subject = true;
            supportType.SubjectMaxBytes = 0;
            supportType.Location = true;
            supportType.LocationMaxBytes = 0;
            supportType.Content = true;
            supportType.ContentMaxBytes = 0;
            supportType.Status = false;
            supportType.Sensitivity = false;
            supportType.Alarm = true;
            supportType.AlarmValue = false;
            supportType.IsSupportIconType = true;
            // Status and Sensitivity were set false above. These later assignments leave both
            // true, which fits the status and sensitivity arrays filled next.
            supportType.Status = true;
            supportType.Sensitivity = true;

            // The four status choices are added in the order free, tentative, busy, out of office.
            // Each pairs a profile label name with a localized display text from Res.
            DetailInfoData d1 = new DetailInfoData();
            d1.Name = STR_PROFILE_FIELD_VALUE.LABLE_FREE;
            d1.DisplayName = Res.SCH_Status_Free;
            supportType.StatusArray.Add(d1);

            DetailInfoData d2 = new DetailInfoData();
            d2.Name = STR_PROFILE_FIELD_VALUE.LABLE_TENTATIVE;
            d2.DisplayName = Res.SCH_Status_Tentative;
            supportType.StatusArray.Add(d2);

            DetailInfoData d3 = new DetailInfoData();
            d3.Name = STR_PROFILE_FIELD_VALUE.LABLE_BUSY;
            d3.DisplayName = Res.SCH_Status_Busy;
            supportType.StatusArray.Add(d3);

            DetailInfoData d4 = new DetailInfoData();
            d4.Name = STR_PROFILE_FIELD_VALUE.LABLE_OUTOFFICE;
            d4.DisplayName = Res.SCH_Status_OutOfOffice;
            supportType.StatusArray.Add(d4);

            // n1 to n5 are the sensitivity choices. The same five objects go into both this
            // SupportType and SupportTodoType.SensitivityArray further down, so editing one object
            // changes that choice in both places.
            DetailInfoData n1 = new DetailInfoData();
            n1.Name = STR_PROFILE_FIELD_VALUE.LABLE_NONE;
            n1.DisplayName = Res.SCH_MainWnd_None;

            DetailInfoData n2 = new DetailInfoData();
            n2.Name = STR_PROFILE_FIELD_VALUE.LABLE_NORMAL;
            n2.DisplayName = Res.SCH_Todo_Normal;

            DetailInfoData n3 = new DetailInfoData();
            n3.Name = STR_PROFILE_FIELD_VALUE.LABLE_PERSONAL;
            n3.DisplayName = Res.SCH_Todo_Personal;

            DetailInfoData n4 = new DetailInfoData();
            n4.Name = STR_PROFILE_FIELD_VALUE.LABLE_PRIVATE;
            n4.DisplayName = Res.SCH_Todo_Private;

            DetailInfoData n5 = new DetailInfoData();
            n5.Name = STR_PROFILE_FIELD_VALUE.LABLE_CONFIDENTIAL;
            n5.DisplayName = Res.SCH_Todo_Contidential;

            supportType.SensitivityArray.Add(n1);
            supportType.SensitivityArray.Add(n2);
            supportType.SensitivityArray.Add(n3);
            supportType.SensitivityArray.Add(n4);
            supportType.SensitivityArray.Add(n5);

            // The default alarm list uses ALARM_TIME_LIST_TYPE_B with seven fixed entries. Each
            // GetAlarmInfoData call takes a Name index, a display text, a Value and a unit Type.
            // For example, the second entry is Value 5 with LABLE_MINUTE, and the fifth is Value 1
            // with LABLE_HOUR.
            supportType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B;
            List<AlarmInfoData> alarmInfoDatas = new List<AlarmInfoData>();
            alarmInfoDatas.Add(GetAlarmInfoData(false, "0", Res.SCH_MainWnd_None, "None", STR_PROFILE_FIELD_VALUE.LABLE_NONE));
            alarmInfoDatas.Add(GetAlarmInfoData(false, "1", Res.MYD_5MinutesAgo, "5", STR_PROFILE_FIELD_VALUE.LABLE_MINUTE));
            alarmInfoDatas.Add(GetAlarmInfoData(false, "2", Res.MYD_15MinutesAgo, "15", STR_PROFILE_FIELD_VALUE.LABLE_MINUTE));
            alarmInfoDatas.Add(GetAlarmInfoData(false, "3", Res.MYD_30MinutesAgo, "30", STR_PROFILE_FIELD_VALUE.LABLE_MINUTE));
            alarmInfoDatas.Add(GetAlarmInfoData(false, "4", Res.MYD_1HourAgo, "1", STR_PROFILE_FIELD_VALUE.LABLE_HOUR));
            alarmInfoDatas.Add(GetAlarmInfoData(false, "5", Res.MYD_2HourAgo, "2", STR_PROFILE_FIELD_VALUE.LABLE_HOUR));
            // The at-the-time entry carries Value "0" with the LABLE_ONTIME type, not a minute
            // count.
            alarmInfoDatas.Add(GetAlarmInfoData(false, "6", Res.SCH_MainWnd_AtTheTime, "0", STR_PROFILE_FIELD_VALUE.LABLE_ONTIME));
            // This same list instance is later assigned to SupportDDayType and SupportTodoType, so
            // all three share one alarm list object. Entries that InitializeDDay or InitializeTask
            // append after this call therefore also appear under the default event types.
            supportType.AlarmInfoDatas = alarmInfoDatas;
            supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
            // Recurrence is on but RecurrenceIsPattern is off. The defaults offer only the five
            // plain repeat texts listed next, and repeatInfoDictionary is not filled here.
            supportType.Recurrence = true;
            supportType.RecurrenceIsPattern = false;
            List<string> listRecurrenceTypes = new List<string>();
            listRecurrenceTypes.Add(Res.IVW_SlideShowRepeat1);
            listRecurrenceTypes.Add(Res.MYD_EveryDay_Repeat);
            listRecurrenceTypes.Add(Res.MYD_EveryWeek_Repeat);
            listRecurrenceTypes.Add(Res.MYD_EveryMonth_Repeat);
            listRecurrenceTypes.Add(Res.MYD_EveryYear_Repeat);
            // This repeat list object is shared with SupportTodoType.RecurrenceTypesArray below,
            // so both see the same texts and any later additions.
            supportType.RecurrenceTypesArray = listRecurrenceTypes;
            // Eleven wrappers are appended, each pairing a localized label with a ScheduleEnumType
            // and the shared supportType. Because the list is appended to, calling Initialize()
            // twice doubles the entries.
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.SCHTYPE_SCHEDULE, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Work, ScheduleEnumType.SCHTYPE_BUSINESS, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Appointment, ScheduleEnumType.SCHTYPE_APPOINTMENT, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Important, ScheduleEnumType.SCHTYPE_IMPORTANT, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Individual, ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Habit, ScheduleEnumType.SCHTYPE_ROUTINES, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.SCHTYPE_SCHEDULE, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Anniversary, ScheduleEnumType.SCHTYPE_ANNIVERSARY, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Holiday, ScheduleEnumType.SCHTYPE_HOLIDAY, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Special, ScheduleEnumType.SCHTYPE_SPECIALOCCASION, supportType));
            this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Other, ScheduleEnumType.SCHTYPE_MISCELLANEOUS, supportType));

            this.SupportDDayType.Content = true;
            this.SupportDDayType.ContentMaxBytes = 0;
            this.SupportDDayType.BeginDate = true;
            this.SupportDDayType.EndDate = false;
            this.SupportDDayType.Alarm = true;
            this.SupportDDayType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE;
            this.SupportDDayType.AlarmInfoDatas = alarmInfoDatas;
            this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;

            // To-do defaults mirror the event defaults: start and end date and time on, category
            // off, and title and content on with zero limits.
            this.SupportTodoType.StartDate = true;
            this.SupportTodoType.StartTime = true;
            this.SupportTodoType.EndDate = true;
            this.SupportTodoType.EndTime = true;
            this.SupportTodoType.Category = false;
            this.SupportTodoType.Title = true;
            this.SupportTodoType.TitleMaxBytes = 0;
            this.SupportTodoType.Content = true;
            this.SupportTodoType.ContentMaxBytes = 0;
            this.SupportTodoType.Priority = true;
            // Priority choices are stored as display texts only, high first. InitializeTask
            // appends to this same list rather than replacing it.
            this.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_High);
            this.SupportTodoType.ProrityArray.Add(Res.VEW_QUALITY_MIDDLE);
            this.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_Low);

            this.SupportTodoType.Sensitivity = true;
            // The same five sensitivity objects built for the event defaults are reused here.
            this.SupportTodoType.SensitivityArray.Add(n1);
            this.SupportTodoType.SensitivityArray.Add(n2);
            this.SupportTodoType.SensitivityArray.Add(n3);
            this.SupportTodoType.SensitivityArray.Add(n4);
            this.SupportTodoType.SensitivityArray.Add(n5);

            this.SupportTodoType.Alarm = true;
            this.SupportTodoType.AlarmValue = false;
            // To-do alarms reuse the event alarm type and the shared alarmInfoDatas list.
            // Recurrence is on and reuses listRecurrenceTypes.
            this.SupportTodoType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B;
            this.SupportTodoType.AlarmInfoDatas = alarmInfoDatas;
            this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
            this.SupportTodoType.Recurrence = true;
            this.SupportTodoType.RecurrenceTypesArray = listRecurrenceTypes;
        }

        /// <summary>
        /// Initializes the specified conn.
        /// </summary>
        /// <param name="conn">The conn.</param>
        public void Initialize(IDeviceConnection conn)
        {
            // Reads two profile categories through one ProfileAccessor: the MyDiary category feeds
            // InitializeDiary, and the Calendar category feeds the event, D-day and task readers.
            // Each reader accepts a null profile and then leaves its settings as they were, apart
            // from the two fixed byte limits InitializeEvent always sets.
            ProfileAccessor profileAccessor = new ProfileAccessor(conn);

            IDeviceProfile deviceProfile = profileAccessor.GetDeviceProfile(DEVICEPROFILE_MYDIARY_CATEGORY);
            InitializeDiary(deviceProfile);

            // The order event, D-day, task matters for CodePage. Each reader overwrites it
            // whenever it finds a text field with a charset, so the task fields, read last, decide
            // the final value when present.
            IDeviceProfile deviceProfile2 = profileAccessor.GetDeviceProfile(DEVICEPROFILE_EVENT_CATEGORY);
            InitializeEvent(deviceProfile2);
            InitializeDDay(deviceProfile2);
            InitializeTask(deviceProfile2);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // A default instance is created first so that the variable holds an object before
            // cloning starts. It is replaced right away by the memberwise copy.
            DeviceProfileInfoDiary result = new DeviceProfileInfoDiary();
            try
            {
                // MemberwiseClone copies field values. The lists, PhoneInfo, SupportTodoType,
                // SupportDDayType and the private color dictionary are therefore the same objects
                // in the copy and the source, and changes through either instance are seen by
                // both.
                result = this.MemberwiseClone() as DeviceProfileInfoDiary;

                // Only DiaryInfo and MissionInfo get their own copies, through their Clone
                // methods. The as casts give null if those methods return another type.
                result.DiaryInfo = this.DiaryInfo.Clone() as DeviceProfileInfoMyDiary;
                result.MissionInfo = this.MissionInfo.Clone() as DEviceProfileInfoMission;
            }
            catch (Exception ex)
            {
                // An exception here is written to Trace and not rethrown. The caller then receives
                // the memberwise copy, with DiaryInfo or MissionInfo still shared if its clone did
                // not complete.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Initializes the diary.
        /// </summary>
        /// <param name="profile">The profile.</param>
        private void InitializeDiary(IDeviceProfile profile)
        {
            // Reads diary and mission limits only when CodePage still equals
            // ShareData.Charsets.CP0000. Initialize(conn) calls this before the event, D-day and
            // task readers, so the test sees the CodePage the instance had before that call, such
            // as the CP1200 set by Initialize() or a value a caller assigned.
            if (this.CodePage == ShareData.Charsets.CP0000)
            {
                int value = 0;
                DataFieldInfo dataInfo = null;
                // Every lookup below follows one rule: a missing field leaves the current value, a
                // present field that does not parse as an int stores 0, and string fields are
                // copied as given.
                if (profile != null)
                {
                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_VERSION);
                    if (dataInfo != null)
                    {
                        // For example, a version value of "3" stores 3, while "3.1" or an empty
                        // value stores 0.
                        DiaryInfo.Version = int.TryParse(dataInfo.value, out value) ? value : 0;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_MAX_DIARY_DECO_TODAY_FILE_COUNT);
                    if (dataInfo != null)
                    {
                        // The deco today file count, the deco today item count and the deco diary
                        // item count use the same parse-or-zero rule as the version.
                        DiaryInfo.MaxFileTodayDecoCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_MAX_DIARY_DECO_TODAY_ITEM_COUNT);
                    if (dataInfo != null)
                    {
                        DiaryInfo.MaxItemTodayDecoCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_MAX_DIARY_DECO_DIARY_ITEM_COUNT);
                    if (dataInfo != null)
                    {
                        DiaryInfo.MaxItemDiaryDecoCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DIARY_DECOTODAY_FOLDER);
                    if (dataInfo != null)
                    {
                        // The three folder strings go into DiaryInfo unchanged; no path checks or
                        // trimming are done here.
                        DiaryInfo.TodayDecoPath = dataInfo.value;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DIARY_DECODIARY_FOLDER);
                    if (dataInfo != null)
                    {
                        DiaryInfo.DiaryPath = dataInfo.value;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DIARY_ANY_FOLDER);
                    if (dataInfo != null)
                    {
                        DiaryInfo.AnylongPath = dataInfo.value;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_VERSION_MISSION);
                    if (dataInfo != null)
                    {
                        // Mission values come from the same MyDiary profile as the diary values,
                        // but are written into MissionInfo.
                        MissionInfo.Version = int.TryParse(dataInfo.value, out value) ? value : 0;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_MAX_DIARY_MISSION);
                    if (dataInfo != null)
                    {
                        MissionInfo.MaxItemCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_MEMO_DECO_COLOR);
                    if (dataInfo != null)
                    {
                        // MemoColorCount is stored as read. It is not derived from the color table
                        // that follows.
                        MemoColorCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                    }

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_MEMO_FONGTCOLOR_TABLE);
                    if (dataInfo != null)
                    {
                        List<RGB> listRGB = new List<RGB>();
                        // The table arrives as one comma-separated string of numbers, read as red,
                        // green, blue triples. For example, "255,0,0,0,255,0,0,0,255,10,10,10"
                        // splits into 12 parts and gives four colors: (255,0,0), (0,255,0),
                        // (0,0,255) and (10,10,10).
                        string[] colors = dataInfo.value.ToString().Split(new char[] { ',' });
                        // Only a split with more than ten parts is used. A table of three colors,
                        // which is nine parts, leaves the existing PhoneInfo table untouched.
                        if (colors.Length > 10)
                        {
                            for (int i = 0; i < colors.Length; i += 3)
                            {
                                // int.Parse throws on a part that is not an integer, and the
                                // exception leaves InitializeDiary and Initialize(conn).
                                int r = int.Parse(colors[i]);
                                int g = int.Parse(colors[i + 1]);
                                int b = int.Parse(colors[i + 2]);
                                // The byte casts run unchecked by default, so values outside 0 to
                                // 255 wrap: 256 becomes 0 and 300 becomes 44.
                                listRGB.Add(new RGB((byte)r, (byte)g, (byte)b));
                            }

                            // SetMemoColorTable receives the parsed colors in their profile order.
                            this.PhoneInfo.SetMemoColorTable(listRGB);
                        }
                    }
                    else
                    {
                        // When the profile has no color table field, PhoneInfo's table is reset
                        // with InitColorTable, as in the constructor.
                        this.PhoneInfo.InitColorTable();
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the event.
        /// </summary>
        /// <param name="profile">The profile.</param>
        private void InitializeEvent(IDeviceProfile profile)
        {
            DataFieldInfo dataInfo = null;
            this.TodoDiscMaxBytes = 250;
            this.DDayDiscMaxBytes = 32;

            int value = 0;
            if (profile != null)
            {
                // If the device gives one overall event count, that count is used. Otherwise the
                // count is the sum of the schedule-type and anniversary-type counts, each counting
                // 0 when absent or not an integer. For example, "300" and "50" give 350, and "300"
                // with no anniversary field gives 300.
                if ((dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_MAX_COUNT)) != null)
                {
                    this.EventMaxCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                }
                else
                {
                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_MAX_COUNT_SCHEDULE_TYPE);
                    // The condition groups as (field present && parse succeeds) ? value : 0,
                    // because the conditional operator binds more loosely than &&.
                    this.EventMaxCount = dataInfo != null && int.TryParse(dataInfo.value, out value) ? value : 0;

                    dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_MAX_COUNT_ANNIVERSARY_TYPE);
                    this.EventMaxCount += dataInfo != null && int.TryParse(dataInfo.value, out value) ? value : 0;
                }

                // AnniversaryMaxCount is read on its own, whether or not the overall count exists.
                // With an overall count of 500 and an anniversary count of 50, EventMaxCount is
                // 500 and AnniversaryMaxCount is 50.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_MAX_COUNT_ANNIVERSARY_TYPE);
                if (dataInfo != null)
                {
                    this.AnniversaryMaxCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_SUPPORT_LUNAR);
                if (dataInfo != null)
                {
                    // Only a value that upper-cases to "TRUE" turns the flag on: "true" and "True"
                    // do, while "1" or "yes" turn it off. A missing field keeps the earlier value.
                    this.IsSupportLunar = dataInfo.value.ToUpper() == "TRUE" ? true : false;
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_SUPPORT_DYNAMIC_END_DATE);
                if (dataInfo != null)
                {
                    // Uses the same TRUE test as the lunar flag, and likewise keeps the earlier
                    // value when the field is missing.
                    this.IsSupportDynamicEndDate = dataInfo.value.ToUpper() == "TRUE" ? true : false;
                }

                // Each schedule type below follows one pattern. The type must be listed as an item
                // and not be marked unsupported by CheckSupportField; a fresh SupportType is then
                // filled from that type's subtree and appended with its label and
                // ScheduleEnumType. The P_EVENTTYPE item, the FieldNames entry and the
                // STR_PROFILE_FIELD subtree for a type must refer to the same type. The order of
                // these blocks is the order of the new SupportDataFields entries, which follow any
                // entries added earlier.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_SCHEDULE) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_SCHEDULER))
                {
                    // Unlike Initialize(), each type gets its own SupportType here, so per-type
                    // limits and choices do not carry over between types.
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_SCHEDULER, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.SCHTYPE_SCHEDULE, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_APPOINTMENT) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_APPOINTMENT))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_APPOINTMENT, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Appointment, ScheduleEnumType.SCHTYPE_APPOINTMENT, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_MISCELLANEOUS) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_MISCELLANEOUS))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_MISCELLANEOUS, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Other, ScheduleEnumType.SCHTYPE_MISCELLANEOUS, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_ANNIVERSARY) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_ANNIVERSARY))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_ANNIVERSARY, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Anniversary, ScheduleEnumType.SCHTYPE_ANNIVERSARY, supportType));
                }

                // The BUSINESS type is stored with the Work label and SCHTYPE_BUSINESS.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_BUSINESS) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_BUSINESS))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_BUSINESS, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Work, ScheduleEnumType.SCHTYPE_BUSINESS, supportType));
                }

                // BUSINESSTRIP and BUSINESS are separate entries, each read from its own subtree,
                // so a device may list either or both.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_BUSINESSTRIP) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_BUSINESSTRIP))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_BUSINESSTRIP, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_TraverlForWork, ScheduleEnumType.SCHTYPE_BUSINESSTRIP, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_BIRTHDAY) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_BIRTHDAY))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_BIRTHDAY, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Birthday, ScheduleEnumType.SCHTYPE_BIRTHDAY, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_CRAMMER) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_CRAMMER))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_CRAMMER, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Arcademy, ScheduleEnumType.SCHTYPE_CRAMMER, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_CIRCLE) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_CIRCLE))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_CIRCLE, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Circle, ScheduleEnumType.SCHTYPE_CIRCLE, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_CLUB) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_CLUB))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_CLUB, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_BigFamily, ScheduleEnumType.SCHTYPE_CLUB, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_DRIVE) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_DRIVE))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_DRIVE, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Driver, ScheduleEnumType.SCHTYPE_DRIVE, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_DINNER) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_DINNER))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_DINNER, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Dinner, ScheduleEnumType.SCHTYPE_DINNER, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_EDUCATION) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_EDUCATION))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_EDUCATION, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_School, ScheduleEnumType.SCHTYPE_EDUCATION, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_EXAMINATION) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_EXAMINATION))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_EXAMINATION, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Test, ScheduleEnumType.SCHTYPE_EXAMINATION, supportType));
                }

                // The feast type is stored as ScheduleEnumType.SCHTYPE_FEST with the Mess label.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_FEAST) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_FEAST))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_FEAST, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Mess, ScheduleEnumType.SCHTYPE_FEST, supportType));
                }

                // Here the item check uses P_EVENTTYPE_FAMBLE, while the supported-field and
                // subtree names use TYPE_GAMBLE, and the entry is tagged SCHTYPE_FAMBLE. Renaming
                // any of these means keeping all three pairings in step.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_FAMBLE) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_GAMBLE))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_GAMBLE, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Bet, ScheduleEnumType.SCHTYPE_FAMBLE, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_HOLIDAY) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_HOLIDAY))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_HOLIDAY, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Holiday, ScheduleEnumType.SCHTYPE_HOLIDAY, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_HOBBY) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_HOBBY))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_HOBBY, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Hobby, ScheduleEnumType.SCHTYPE_HOBBY, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_HAIRSALON) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_HAIRSALON))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_HAIRSALON, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_HairBeautyShop, ScheduleEnumType.SCHTYPE_HAIRSALON, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_IMPORTANT) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_IMPORTANT))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_IMPORTANT, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Important, ScheduleEnumType.SCHTYPE_IMPORTANT, supportType));
                }

                // Karaoke is checked with P_EVENTTYPE_KARAOKE, read from the TYPE_KEONGCHUNG names
                // and stored as SCHTYPE_KARAOKE.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_KARAOKE) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_KEONGCHUNG))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_KEONGCHUNG, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Song, ScheduleEnumType.SCHTYPE_KARAOKE, supportType));
                }

                // Lessons are stored with the Habit label and SCHTYPE_ROUTINES, the same label and
                // type that Initialize() uses for its routines entry.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_LESSON) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_LESSON))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_LESSON, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Habit, ScheduleEnumType.SCHTYPE_ROUTINES, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_MEETING) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_MEETING))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_MEETING, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Metting, ScheduleEnumType.SCHTYPE_MEETING, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_PERSONAL) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_PERSONAL))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_PERSONAL, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Individual, ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_PRIVATE) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_PRIVATE))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_PRIVATE, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Private, ScheduleEnumType.SCHTYPE_PRIVATE, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_SPECIALOCCASION) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_SPECIALOCCASION))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_SPECIALOCCASION, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Special, ScheduleEnumType.SCHTYPE_SPECIALOCCASION, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_SIDEJOB) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_SIDEJOB))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_SIDEJOB, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_, ScheduleEnumType.SCHTYPE_SIDEJOB, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_SPORTS) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_SPORTS))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_SPORTS, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Sports, ScheduleEnumType.SCHTYPE_SPORTS, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_SHOPPING) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_SHOPPING))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_SHOPPING, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Shopping, ScheduleEnumType.SCHTYPE_SHOPPING, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_SICKDAY) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_SICKDAY))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_SICKDAY, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Hospital, ScheduleEnumType.SCHTYPE_SICKDAY, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_TRAVEL) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_TRAVEL))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_TRAVEL, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Travel, ScheduleEnumType.SCHTYPE_TRAVEL, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_TRAINING) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_TRAINING))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_TRAINING, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_1, ScheduleEnumType.SCHTYPE_TRAINING, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_VIEWING) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_VIEWING))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_VIEWING, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_2, ScheduleEnumType.SCHTYPE_VIEWING, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_WEDDING) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_WEDDING))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_WEDDING, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Wedding, ScheduleEnumType.SCHTYPE_WEDDING, supportType));
                }

                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_EVENT) &&
                    CheckSupportField(profile, ShareData.FieldNames.TYPE_EVENT))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_EVENT, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Event, ScheduleEnumType.SCHTYPE_EVENT, supportType));
                }

                // The memo type goes through the same event path and CodePage updates as the
                // others, and is stored with the memo title label and SCHTYPE_MEMO.
                if (profile.CheckItem(ShareData.Enumations.P_EVENTTYPE_MEMO) && CheckSupportField(profile, ShareData.FieldNames.TYPE_MEMO))
                {
                    SupportType supportType = new SupportType();
                    this.GetProfileByDataField(profile, STR_PROFILE_FIELD.TYPE_MEMO, supportType);
                    this.SupportDataFields.Add(new SupportDataFieldWrapper(Res.MEM_MainTitle, ScheduleEnumType.SCHTYPE_MEMO, supportType));
                }
            }
        }

        /// <summary>
        /// Initializes the d day.
        /// </summary>
        /// <param name="profile">The profile.</param>
        private void InitializeDDay(IDeviceProfile profile)
        {
            // Fills SupportDDayType and DDayMaxCount from the Calendar profile. With a null
            // profile, nothing changes.
            DataFieldInfo dataInfo = null;
            int value = 0;
            if (profile != null)
            {
                // An unparsable count stores 0; a missing field keeps the earlier DDayMaxCount.
                if ((dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DURATION_MAX_COUNT)) != null)
                {
                    this.DDayMaxCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                }

                // Begin and end date support are overwritten by the CheckItem results, replacing
                // the defaults from Initialize() (begin on, end off).
                this.SupportDDayType.BeginDate = profile.CheckItem(ShareData.Enumations.P_DURATION_START);
                this.SupportDDayType.EndDate = profile.CheckItem(ShareData.Enumations.P_DURATION_END);

                // Content is switched on only when the subject field exists, and CodePage and the
                // byte limit then come from that field. When the field is missing, the earlier
                // content flag and limit stay.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DURATIONCONTENT_SUBJECT);
                if (dataInfo != null)
                {
                    this.SupportDDayType.Content = true;
                    this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                    this.SupportDDayType.ContentMaxBytes = dataInfo.maxLength;
                }

                // Alarm is cleared before the lookup. Unlike most flags here, a missing alarm type
                // field therefore turns alarm support off, even after Initialize() set it on.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DURATION_ALARM_TYPE);
                this.SupportDDayType.Alarm = false;
                if (dataInfo != null)
                {
                    this.SupportDDayType.Alarm = true;

                    string dataType = dataInfo.dataType;
                    if (dataType != null)
                    {
                        // The unit names come from the E_ALARM_TIME_POINT enum group named by the
                        // field's data type. Names other than none, minute, hour, day and week are
                        // skipped, and matches are appended to AlarmTypesArray as display texts.
                        EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_ALARM_TIME_POINT, dataType);
                        if (enumInfo != null)
                        {
                            foreach (EnumElement element in enumInfo.elements)
                            {
                                switch (element.name)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NONE: this.SupportDDayType.AlarmTypesArray.Add(Res.SCH_MainWnd_None); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE: this.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_HOUR: this.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY: this.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: this.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week); break;
                                    default: break;
                                }
                            }
                        }
                    }
                }

                // AlarmValue is only ever set to true here; a missing field leaves the earlier
                // value.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DURATION_ALARM);
                if (dataInfo != null)
                {
                    this.SupportDDayType.AlarmValue = true;
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DURATION_ALARM_TIME_TYPE);
                if (dataInfo != null)
                {
                    string dataType = dataInfo.dataType;
                    // Enum.Parse without the ignore-case flag accepts a member name in exact case
                    // or a numeric string. Other text throws ArgumentException and null throws
                    // ArgumentNullException, and either propagates out of Initialize(conn).
                    this.SupportDDayType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataType);

                    // The two list types and the two plain types build one AlarmInfoData per
                    // element of the E_ALARM_TIME_POINT group. The list types get full display
                    // texts; the plain types get a unit name only.
                    if (this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
                        this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE ||
                        this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B || 
                        this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
                    {
                        EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_ALARM_TIME_POINT, dataType);

                        foreach (EnumElement element in enumInfo.elements)
                        {
                            var alarmDataInfo = new AlarmInfoData();
                            alarmDataInfo.Name = element.name;
                            // element.value goes through ToString, and this text is what appears
                            // as the number in the list display names below.
                            alarmDataInfo.Value = element.value.ToString();
                            alarmDataInfo.Type = element.type;

                            if (this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
                                this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B)
                            {
                                switch (alarmDataInfo.Type)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE:
                                        // A list entry reads as value, unit text and before text.
                                        // For example, Value "15" with the minute type gives "15
                                        // <minute text> <before text>".
                                        alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_HOUR:
                                        alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY:
                                        alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NONE:
                                        alarmDataInfo.DisplayName = Res.SCH_MainWnd_None;
                                        break;

                                    // At-the-time entries show the at-the-day text under
                                    // ALARM_TIME_LIST_TYPE_B and the at-the-time text under
                                    // ALARM_TIME_LIST_TYPE.
                                    case STR_PROFILE_FIELD_VALUE.LABLE_ONTIME:
                                        if (this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B)
                                        {
                                            alarmDataInfo.DisplayName = Res.SCH_Recurrence_AtTheDay;
                                        }
                                        else
                                        {
                                            alarmDataInfo.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                        }

                                        break;
                                    default: break;
                                }
                            }
                            else if (this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE ||
                                    this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
                            {
                                // For the plain time types, the display name is the unit text
                                // alone, without the value or the before text.
                                switch (alarmDataInfo.Type)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Week; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Day; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Minute; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_HOUR: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Hour; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NONE: alarmDataInfo.DisplayName = Res.SCH_MainWnd_None; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_ONTIME: alarmDataInfo.DisplayName = Res.SCH_MainWnd_AtTheTime; break;
                                    default: break;
                                }
                            }

                            this.SupportDDayType.AlarmInfoDatas.Add(alarmDataInfo);
                        }
                    }
                    else if (this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME)
                    {
                        AlarmInfoData alarmDataInfo = new AlarmInfoData();
                        alarmDataInfo.IsBooleanType = true;
                    }
                }

                // Alarm date and time support follows from which of the two fields exist: both
                // give DateTime, date alone gives DateOnly, time alone gives TimeOnly, and neither
                // gives NotSupport. Unlike the event reader, this one does not check the time
                // field's data type for NOTSUPPORT.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DURATION_ALARM_DATE);
                DataFieldInfo dataInfo2 = profile.GetFieldInfo(ShareData.Enumations.P_DURATION_ALARM_TIME);
                if (dataInfo != null && dataInfo2 != null)
                {
                    this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
                }
                else if (dataInfo != null && dataInfo2 == null)
                {
                    this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateOnly;
                }
                else if (dataInfo == null && dataInfo2 != null)
                {
                    this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.TimeOnly;
                }
                else
                {
                    this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.NotSupport;
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_DURATION_FIELD18);
                // Only a value that upper-cases to "TRUE" sets SuportLunar; this method never
                // clears it.
                if (dataInfo != null && dataInfo.value.ToUpper() == "TRUE")
                {
                    this.SupportDDayType.SuportLunar = true;
                }
            }
        }

        /// <summary>
        /// Initializes the task.
        /// </summary>
        /// <param name="profile">The profile.</param>
        private void InitializeTask(IDeviceProfile profile)
        {
            // Fills TaskMaxCount and SupportTodoType from the Calendar profile. As the last reader
            // called by Initialize(conn), it sets the final CodePage whenever any of its three
            // text fields exists.
            DataFieldInfo dataInfo = null;
            int value = 0;

            if (profile != null)
            {
                // As with the other counts, a present but unparsable value stores 0, and a missing
                // one keeps the earlier count.
                if ((dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODO_MAX_COUNT)) != null)
                {
                    this.TaskMaxCount = int.TryParse(dataInfo.value, out value) ? value : 0;
                }

                // Category, subject and memo each switch their flag on and take CodePage and a
                // byte limit from their field. When all three exist, the memo field, read last,
                // decides CodePage.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_CATEGORY);
                if (dataInfo != null)
                {
                    this.SupportTodoType.Category = true;
                    this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                    this.SupportTodoType.CategoryMaxBytes = dataInfo.maxLength;
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_SUBJECT);
                if (dataInfo != null)
                {
                    this.SupportTodoType.Title = true;
                    this.SupportTodoType.TitleMaxBytes = dataInfo.maxLength;
                    this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_MEMO);
                if (dataInfo != null)
                {
                    this.SupportTodoType.Content = true;
                    this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                    this.SupportTodoType.ContentMaxBytes = dataInfo.maxLength;
                }

                // Start support comes from the field's data type: date sets StartDate, time sets
                // StartTime, and datetime sets both. Other data types, or a missing field, change
                // nothing. No flag is cleared here, so the defaults from Initialize() stay on.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_STARTTIME);
                if (dataInfo != null)
                {
                    string dateType = dataInfo.dataType;
                    if (dateType == ShareData.Enumations.TIME_TYPE_DATE)
                    {
                        this.SupportTodoType.StartDate = true;
                    }
                    else if (dateType == ShareData.Enumations.TIME_TYPE_TIME)
                    {
                        this.SupportTodoType.StartTime = true;
                    }
                    else if (dateType == ShareData.Enumations.TIME_TYPE_DATETIME)
                    {
                        this.SupportTodoType.StartDate = true;
                        this.SupportTodoType.StartTime = true;
                    }
                }

                // End support follows the same date, time and datetime rule as the start field.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_ENDTIME);
                if (dataInfo != null)
                {
                    string dateType = dataInfo.dataType;
                    if (dateType == ShareData.Enumations.TIME_TYPE_DATE)
                    {
                        this.SupportTodoType.EndDate = true;
                    }
                    else if (dateType == ShareData.Enumations.TIME_TYPE_TIME)
                    {
                        this.SupportTodoType.EndTime = true;
                    }
                    else if (dateType == ShareData.Enumations.TIME_TYPE_DATETIME)
                    {
                        this.SupportTodoType.EndDate = true;
                        this.SupportTodoType.EndTime = true;
                    }
                }

                // Priority names low, normal and high map to display texts, appended to
                // ProrityArray in enum element order after any texts it already holds.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_PRIORITY);
                if (dataInfo != null)
                {
                    this.SupportTodoType.Priority = true;
                    string dataType = dataInfo.dataType;
                    if (dataType != null)
                    {
                        EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_STATUS_PRIORITY, dataType);
                        if (enumInfo != null)
                        {
                            foreach (EnumElement element in enumInfo.elements)
                            {
                                switch (element.name)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_LOW: this.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_Low); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NORMAL: this.SupportTodoType.ProrityArray.Add(Res.VEW_QUALITY_MIDDLE); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_HIGH: this.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_High); break;
                                    default: break;
                                }
                            }
                        }
                    }
                }

                // Done support is flagged when the expired field exists. Its done and undone
                // choices are looked up in the E_STATUS_PRIORITY enum group by the field's data
                // type, like priority and sensitivity.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_EXPIRED);
                if (dataInfo != null)
                {
                    this.SupportTodoType.Done = true;

                    string dataType = dataInfo.dataType;
                    if (dataType != null)
                    {
                        EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_STATUS_PRIORITY, dataType);
                        if (enumInfo != null)
                        {
                            foreach (EnumElement element in enumInfo.elements)
                            {
                                switch (element.name)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DONE: this.SupportTodoType.DoneArray.Add(Res.SCH_MainWnd_Done); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_UNDONE: this.SupportTodoType.DoneArray.Add(Res.SCH_MainWnd_UnDone); break;
                                    default: break;
                                }
                            }
                        }
                    }
                }

                // Recurrence is cleared first and set again only when the repeat field exists, so
                // a device without that field loses the default repeat support.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_REPEAT_INFO);
                this.SupportTodoType.Recurrence = false;
                if (dataInfo != null)
                {
                    this.SupportTodoType.Recurrence = true;
                    EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataInfo.dataType);
                    foreach (EnumElement element in enumInfo.elements)
                    {
                        if (element != null)
                        {
                            string type = string.Empty;

                            // Each repeat element maps to a display text. Names outside the switch
                            // give string.Empty, which is still added to RecurrenceTypesArray.
                            switch (element.name)
                            {
                                case STR_PROFILE_FIELD_VALUE.LABLE_NONE: type = Res.SCH_MainWnd_None; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_DAILY: type = Res.SCH_Recurrence_Daily; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_WEEKLY: type = Res.SCH_Recurrence_Weekly; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_BYWEEKLY: type = Res.SCH_MainWnd_Repeat_EveryTwoWeeks; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_MONTHLY: type = Res.SCH_Recurrence_Monthly; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_YEARLY: type = Res.SCH_Recurrence_Yearly; break;
                                default: break;
                            }

                            this.SupportTodoType.RecurrenceTypesArray.Add(type);

                            RepeatSupportType repeatSupportType = new RepeatSupportType();
                            EnumInfo typeEnumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, element.type);
                            if (typeEnumInfo != null)
                            {
                                foreach (EnumElement typeElement in typeEnumInfo.elements)
                                {
                                    switch (typeElement.name)
                                    {
                                        case STR_PROFILE_FIELD_VALUE.LABLE_EVERY:
                                            repeatSupportType.RecurrenceEvery = true;
                                            this.SupportTodoType.RecurrenceIsPattern = true;
                                            break;
                                        case STR_PROFILE_FIELD_VALUE.LABLE_EXCEPT_WEEKEND: repeatSupportType.RecurrenceExceptWeekend = true; break;
                                        case STR_PROFILE_FIELD_VALUE.LABLE_DAY_OF_WEEK: repeatSupportType.RecurrenceDayOfWeek = true; break;
                                        case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: repeatSupportType.RecurrenceWeek = true; break;
                                        case STR_PROFILE_FIELD_VALUE.LABLE_MONTH: repeatSupportType.RecurrenceMonth = true; break;
                                        case STR_PROFILE_FIELD_VALUE.LABLE_DAY: repeatSupportType.RecurrenceDay = true; break;
                                        case STR_PROFILE_FIELD_VALUE.LABLE_DATE: repeatSupportType.RecurrenceDate = true; break;
                                        case STR_PROFILE_FIELD_VALUE.LABLE_EXPIRYDATE: repeatSupportType.RecurrenceExpiryDate = true; break;
                                        default: break;
                                    }
                                }

                                // repeatInfoDictionary is keyed by the display text, and
                                // Dictionary.Add throws ArgumentException when a key is already
                                // present. Each repeat kind with a detail group must therefore map
                                // to a distinct text. An element without a detail group gets a
                                // list entry but no dictionary entry.
                                this.SupportTodoType.repeatInfoDictionary.Add(type, repeatSupportType);
                            }
                        }
                    }
                }

                // Alarm follows the D-day rule: it is cleared first, then set when the field
                // exists. Here the unit names are looked up in the E_REPEAT_INFO group.
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODO_ALARM);
                this.SupportTodoType.Alarm = false;
                if (dataInfo != null)
                {
                    this.SupportTodoType.Alarm = true;

                    string dataType = dataInfo.dataType;
                    if (dataType != null)
                    {
                        EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataType);
                        if (enumInfo != null)
                        {
                            foreach (EnumElement element in enumInfo.elements)
                            {
                                switch (element.name)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NONE: this.SupportTodoType.AlarmTypesArray.Add(Res.SCH_MainWnd_None); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE: this.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_HOUR: this.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY: this.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day); break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: this.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week); break;
                                    default: break;
                                }
                            }
                        }
                    }
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODO_ALARMVALUE);
                if (dataInfo != null)
                {
                    this.SupportTodoType.AlarmValue = true;
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODO_ALARMTIMETYPE);
                if (dataInfo != null)
                {
                    string data = dataInfo.dataType;
                    // The same Enum.Parse rule applies as for D-days: an unknown or null data type
                    // throws out of Initialize(conn).
                    this.SupportTodoType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), data);

                    if (this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
                        this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE ||
                        this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B ||
                        this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
                    {
                        EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, data);

                        // The alarm choices are built as for D-days but from the E_REPEAT_INFO
                        // group. They are appended to SupportTodoType.AlarmInfoDatas, which after
                        // Initialize() is the same list that the D-day type and default event
                        // types hold.
                        foreach (EnumElement element in enumInfo.elements)
                        {
                            AlarmInfoData alarmDataInfo = new AlarmInfoData();
                            alarmDataInfo.Name = element.name;
                            alarmDataInfo.Value = element.value.ToString();
                            alarmDataInfo.Type = element.type;

                            if (this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
                                this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B)
                            {
                                switch (alarmDataInfo.Type)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE:
                                        alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_HOUR:
                                        alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY:
                                        alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NONE:
                                        alarmDataInfo.DisplayName = Res.SCH_MainWnd_None;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_ONTIME:
                                        if (this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B)
                                        {
                                            alarmDataInfo.DisplayName = Res.SCH_Recurrence_AtTheDay;
                                        }
                                        else
                                        {
                                            alarmDataInfo.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                        }

                                        break;
                                    default: break;
                                }
                            }
                            else if (this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE ||
                                     this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
                            {
                                switch (alarmDataInfo.Type)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Week; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Day; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Minute; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_HOUR: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Hour; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NONE: alarmDataInfo.DisplayName = Res.SCH_MainWnd_None; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_ONTIME: alarmDataInfo.DisplayName = Res.SCH_MainWnd_AtTheTime; break;
                                    default: break;
                                }
                            }

                            this.SupportTodoType.AlarmInfoDatas.Add(alarmDataInfo);
                        }
                    }
                    else if (this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME)
                    {
                        AlarmInfoData alarmDataInfo = new AlarmInfoData();
                        alarmDataInfo.IsBooleanType = true;
                    }
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODO_ALARMDATE);
                DataFieldInfo dataInfo2 = profile.GetFieldInfo(ShareData.Enumations.P_TODO_ALARMTIME);
                if (dataInfo != null && dataInfo2 != null)
                {
                    this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
                }
                else if (dataInfo != null && dataInfo2 == null)
                {
                    this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateOnly;
                }
                else if (dataInfo == null && dataInfo2 != null)
                {
                    this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.TimeOnly;
                }
                else
                {
                    this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.NotSupport;
                }

                // Sensitivity choices keep the device's name and value, and only normal, personal,
                // private and confidential get a display text. Each choice is appended after any
                // objects already present, such as the five defaults from Initialize().
                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_FIELD12);
                if (dataInfo != null)
                {
                    this.SupportTodoType.Sensitivity = true;

                    string dataType = dataInfo.dataType;
                    if (dataType != null)
                    {
                        EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_STATUS_PRIORITY, dataType);
                        if (enumInfo != null)
                        {
                            foreach (EnumElement element in enumInfo.elements)
                            {
                                DetailInfoData detailInfo = new DetailInfoData();
                                detailInfo.Name = element.name;
                                // Value is copied as is here, whereas alarm entries turn it into a
                                // string.
                                detailInfo.Value = element.value;

                                switch (element.name)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_NORMAL:
                                        detailInfo.DisplayName = Res.SCH_Todo_Normal;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_PERSONAL:
                                        detailInfo.DisplayName = Res.SCH_Todo_Personal;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_PRIVATE:
                                        detailInfo.DisplayName = Res.SCH_Todo_Private;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_CONFIDENTIAL:
                                        detailInfo.DisplayName = Res.SCH_Todo_Contidential;
                                        break;
                                    default: break;
                                }

                                this.SupportTodoType.SensitivityArray.Add(detailInfo);
                            }
                        }
                    }
                }

                dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_TODOCONTENT_FIELD18);
                // Uses the same TRUE test as for D-days; SuportLunar is only ever turned on here.
                if (dataInfo != null && dataInfo.value.ToUpper() == "TRUE")
                {
                    this.SupportTodoType.SuportLunar = true;
                }
            }
        }

        /// <summary>
        /// Gets the profile by data field.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="strDataField">The data field.</param>
        /// <param name="supportType">Type of the support.</param>
        private void GetProfileByDataField(IDeviceProfile profile, string strDataField, SupportType supportType)
        {
            // Fills one SupportType from the subtree named by strDataField, reading each field by
            // its id plus the subtree. Flags are only turned on, except Alarm and Recurrence,
            // which are cleared before their lookups. Text fields also overwrite this.CodePage, so
            // across all event types, the last text field found sets it before InitializeDDay and
            // InitializeTask run.
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField dataField : " + strDataField);

            DataFieldInfo dataInfo = null;
            // Category sets its flag, CodePage and byte limit together.
            if ((dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_CATEGORY, strDataField)) != null)
            {
                supportType.Category = true;
                this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                supportType.CategoryMaxBytes = dataInfo.maxLength;
            }

            // Each Trace line records which field was just processed, so the last logged field
            // shows how far a read got before an exception.
            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Category");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_STARTTIME, strDataField);
            if (dataInfo != null)
            {
                string dateType = dataInfo.dataType;
                if (dateType == ShareData.Enumations.TIME_TYPE_DATE)
                {
                    supportType.StartDate = true;
                }
                else if (dateType == ShareData.Enumations.TIME_TYPE_TIME)
                {
                    supportType.StartTime = true;
                }
                else if (dateType == ShareData.Enumations.TIME_TYPE_DATETIME)
                {
                    supportType.StartDate = true;
                    supportType.StartTime = true;
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "StartDateTime");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ENDTIME, strDataField);
            if (dataInfo != null)
            {
                string dateType = dataInfo.dataType;
                if (dateType == ShareData.Enumations.TIME_TYPE_DATE)
                {
                    supportType.EndDate = true;
                }
                else if (dateType == ShareData.Enumations.TIME_TYPE_TIME)
                {
                    supportType.EndTime = true;
                }
                else if (dateType == ShareData.Enumations.TIME_TYPE_DATETIME)
                {
                    supportType.EndDate = true;
                    supportType.EndTime = true;
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "EndDateTime");

            // Subject, location and content each set their flag, byte limit and CodePage from
            // their field. When all three are present, the content field, read last, decides
            // CodePage for this type.
            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_SUBJECT, strDataField);
            if (dataInfo != null)
            {
                supportType.Subject = true;
                this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                supportType.SubjectMaxBytes = dataInfo.maxLength;
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Subject");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_LOCATION, strDataField);
            if (dataInfo != null)
            {
                supportType.Location = true;
                this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                supportType.LocationMaxBytes = dataInfo.maxLength;
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Location");

            // The content field is looked up by the numeric id given here, with the same subtree,
            // and is handled like subject and location.
            dataInfo = profile.GetFieldInfo(589839, strDataField);
            if (dataInfo != null)
            {
                supportType.Content = true;
                this.CodePage = ImportPrePIMSData.Charset2CodePage(dataInfo.charset);
                supportType.ContentMaxBytes = dataInfo.maxLength;
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Content");

            // All-day support is a presence flag; the field's value is not read.
            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ALLDAY, strDataField);
            if (dataInfo != null)
            {
                supportType.AllDay = true;
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "AllDay");

            // Status choices come from the E_REPEAT_INFO group named by the field's data type.
            // Each keeps the device's name, value and type, and free, tentative, busy and out of
            // office also get display texts.
            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_STATUS, strDataField);
            if (dataInfo != null)
            {
                supportType.Status = true;

                string dataType = dataInfo.dataType;
                if (dataType != null)
                {
                    EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataType);
                    if (enumInfo != null)
                    {
                        foreach (EnumElement element in enumInfo.elements)
                        {
                            DetailInfoData detailInfo = new DetailInfoData();
                            detailInfo.Name = element.name;
                            detailInfo.Value = element.value;
                            // Status entries keep the element type, which the sensitivity entries
                            // below do not.
                            detailInfo.Type = element.type;

                            switch (element.name)
                            {
                                case STR_PROFILE_FIELD_VALUE.LABLE_FREE:
                                    detailInfo.DisplayName = Res.SCH_Status_Free;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_TENTATIVE:
                                    detailInfo.DisplayName = Res.SCH_Status_Tentative;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_BUSY:
                                    detailInfo.DisplayName = Res.SCH_Status_Busy;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_OUTOFFICE:
                                    detailInfo.DisplayName = Res.SCH_Status_OutOfOffice;
                                    break;
                                default: break;
                            }

                            supportType.StatusArray.Add(detailInfo);
                        }
                    }
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Status");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_SESSION, strDataField);
            if (dataInfo != null)
            {
                supportType.Sensitivity = true;

                string dataType = dataInfo.dataType;
                if (dataType != null)
                {
                    EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataType);
                    if (enumInfo != null)
                    {
                        foreach (EnumElement element in enumInfo.elements)
                        {
                            DetailInfoData detailInfo = new DetailInfoData();
                            detailInfo.Name = element.name;
                            detailInfo.Value = element.value;

                            switch (element.name)
                            {
                                case STR_PROFILE_FIELD_VALUE.LABLE_NORMAL:
                                    detailInfo.DisplayName = Res.SCH_Todo_Normal;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_PERSONAL:
                                    detailInfo.DisplayName = Res.SCH_Todo_Personal;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_PRIVATE:
                                    detailInfo.DisplayName = Res.SCH_Todo_Private;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_CONFIDENTIAL:
                                    detailInfo.DisplayName = Res.SCH_Todo_Contidential;
                                    break;
                                default: break;
                            }

                            supportType.SensitivityArray.Add(detailInfo);
                        }
                    }
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Sensitivity");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_HOLIDAY, strDataField);
            if (dataInfo != null)
            {
                // Holiday takes the field's value, true only when it upper-cases to "TRUE". Unlike
                // the other flags in this method, it can be set to false.
                supportType.Holiday = dataInfo.value.ToUpper() == "TRUE" ? true : false;
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Holiday");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ALARM_TYPE, strDataField);
            // Alarm is cleared before the lookup, so a type without an alarm type field has no
            // alarm support. Unit names go to AlarmTypesArray as display texts.
            supportType.Alarm = false;
            if (dataInfo != null)
            {
                supportType.Alarm = true;

                string dataType = dataInfo.dataType;
                if (dataType != null)
                {
                    EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataType);
                    if (enumInfo != null)
                    {
                        foreach (EnumElement element in enumInfo.elements)
                        {
                            switch (element.name)
                            {
                                case STR_PROFILE_FIELD_VALUE.LABLE_NONE: supportType.AlarmTypesArray.Add(Res.SCH_MainWnd_None); break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE: supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute); break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_HOUR: supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour); break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_DAY: supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day); break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week); break;
                                default: break;
                            }
                        }
                    }
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Alarm");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ALARM, strDataField);
            if (dataInfo != null)
            {
                supportType.AlarmValue = true;
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Alarm/Value");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ALARM_TIME_TYPE, strDataField);
            if (dataInfo != null)
            {
                string dataType = dataInfo.dataType;
                // The raw data type is logged before Enum.Parse, so a value that fails to parse
                // still shows in the trace.
                Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Alarm/AlarmTime ==> " + dataType);

                supportType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataType);

                if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
                    supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE ||
                    supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B ||
                    supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
                {
                    EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataType);

                    foreach (EnumElement element in enumInfo.elements)
                    {
                        AlarmInfoData alarmDataInfo = new AlarmInfoData();
                        alarmDataInfo.Name = element.name;
                        alarmDataInfo.Value = element.value.ToString();
                        alarmDataInfo.Type = element.type;

                        if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
                            supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B)
                        {
                            switch (alarmDataInfo.Type)
                            {
                                case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE:
                                    if (alarmDataInfo.Value == "0")
                                    {
                                        alarmDataInfo.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                    }
                                    else
                                    {
                                        alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
                                    }

                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_HOUR:
                                    alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_DAY:
                                    alarmDataInfo.DisplayName = alarmDataInfo.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_NONE:
                                    alarmDataInfo.DisplayName = Res.SCH_MainWnd_None;
                                    break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_ONTIME:
                                    if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B)
                                    {
                                        alarmDataInfo.DisplayName = Res.SCH_Recurrence_AtTheDay;
                                    }
                                    else
                                    {
                                        alarmDataInfo.DisplayName = Res.SCH_MainWnd_AtTheTime;
                                    }

                                    break;
                                default: break;
                            }
                        }
                        else if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE ||
                                supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
                        {
                            switch (alarmDataInfo.Type)
                            {
                                case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Week; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_DAY: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Day; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_MINUTE: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Minute; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_HOUR: alarmDataInfo.DisplayName = Res.SCH_DetailWindow_Hour; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_NONE: alarmDataInfo.DisplayName = Res.SCH_MainWnd_None; break;
                                case STR_PROFILE_FIELD_VALUE.LABLE_ONTIME: alarmDataInfo.DisplayName = Res.SCH_MainWnd_AtTheTime; break;
                                default: break;
                            }
                        }

                        // Every element is appended, including ones whose type matched no case and
                        // so have no DisplayName set here.
                        supportType.AlarmInfoDatas.Add(alarmDataInfo);
                    }
                }
                else if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME)
                {
                    AlarmInfoData alarmDataInfo = new AlarmInfoData();
                    alarmDataInfo.IsBooleanType = true;
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Alarm/AlarmTime");

            DataFieldInfo dataInfoAlarmDate = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ALARM_DATE, strDataField);
            DataFieldInfo dataInfoAlarmTime = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ALARM_TIME, strDataField);
            // The time field counts only when its data type is not NOTSUPPORT after upper-casing.
            // If the date is present and the time field is present but marked NOTSUPPORT, the
            // result is DateOnly.
            if (dataInfoAlarmDate != null && dataInfoAlarmTime != null && dataInfoAlarmTime.dataType.ToUpper() != ShareData.Enumations.NOTSUPPORT)
            {
                supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
            }
            else if (dataInfoAlarmDate != null)
            {
                supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateOnly;
            }
            else if (dataInfoAlarmDate == null && dataInfoAlarmTime != null && dataInfoAlarmTime.dataType.ToUpper() != ShareData.Enumations.NOTSUPPORT)
            {
                supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.TimeOnly;
            }
            else
            {
                // NotSupport results when there is no date field and the time field is either
                // missing or marked NOTSUPPORT.
                supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.NotSupport;
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Alarm/DateTime");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_REPEAT, strDataField);
            supportType.Recurrence = false;
            if (dataInfo != null)
            {
                supportType.Recurrence = true;

                EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataInfo.dataType);
                foreach (EnumElement element in enumInfo.elements)
                {
                    if (element != null)
                    {
                        string type = string.Empty;

                        switch (element.name)
                        {
                            case STR_PROFILE_FIELD_VALUE.LABLE_NONE: type = Res.SCH_MainWnd_None; break;
                            case STR_PROFILE_FIELD_VALUE.LABLE_DAILY: type = Res.SCH_Recurrence_Daily; break;
                            case STR_PROFILE_FIELD_VALUE.LABLE_WEEKLY: type = Res.SCH_Recurrence_Weekly; break;
                            case STR_PROFILE_FIELD_VALUE.LABLE_BYWEEKLY: type = Res.SCH_MainWnd_Repeat_EveryTwoWeeks; break;
                            case STR_PROFILE_FIELD_VALUE.LABLE_MONTHLY: type = Res.SCH_Recurrence_Monthly; break;
                            case STR_PROFILE_FIELD_VALUE.LABLE_YEARLY: type = Res.SCH_Recurrence_Yearly; break;
                            case "EveryHundred": type = Res.SCH_EveryHundred; break;
                            default: break;
                        }

                        supportType.RecurrenceTypesArray.Add(type);

                        RepeatSupportType repeatSupportType = new RepeatSupportType();
                        EnumInfo typeEnumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, element.type);
                        if (typeEnumInfo != null)
                        {
                            foreach (EnumElement typeElement in typeEnumInfo.elements)
                            {
                                switch (typeElement.name)
                                {
                                    case STR_PROFILE_FIELD_VALUE.LABLE_EVERY:
                                        repeatSupportType.RecurrenceEvery = true;
                                        supportType.RecurrenceIsPattern = true;
                                        break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_EXCEPT_WEEKEND: repeatSupportType.RecurrenceExceptWeekend = true; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY_OF_WEEK: repeatSupportType.RecurrenceDayOfWeek = true; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_WEEK: repeatSupportType.RecurrenceWeek = true; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_MONTH: repeatSupportType.RecurrenceMonth = true; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DAY: repeatSupportType.RecurrenceDay = true; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_DATE: repeatSupportType.RecurrenceDate = true; break;
                                    case STR_PROFILE_FIELD_VALUE.LABLE_EXPIRYDATE: repeatSupportType.RecurrenceExpiryDate = true; break;
                                    default: break;
                                }
                            }

                            supportType.repeatInfoDictionary.Add(type, repeatSupportType);
                        }
                    }
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Repeat");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_ICON, strDataField);
            // Icons are read only when the field exists and its data type is not "NOTSUPPORT"
            // after upper-casing. IsSupportIconType is set once the enum group is found, even if
            // no element matches a known icon.
            if (dataInfo != null && dataInfo.dataType.ToUpper() != "NOTSUPPORT")
            {
                string dataType = dataInfo.dataType;
                if (dataType != null)
                {
                    EnumInfo enumInfo = profile.GetEnumInfo(ShareData.Enumations.E_REPEAT_INFO, dataType);
                    if (enumInfo != null)
                    {
                        supportType.IsSupportIconType = true;

                        foreach (EnumElement element in enumInfo.elements)
                        {
                            // Element names are upper-cased before matching, so a
                            // STR_PROFILE_FIELD_VALUE_ICON_TYPE constant can only match if it is
                            // written in upper case. Unknown names are skipped.
                            switch (element.name.ToUpper())
                            {
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_LABLE_CALENDAR:
                                    supportType.IsSupportCalendarIcon = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_REDEXCLAMATIONMARK:
                                    supportType.IsSupportRedexclamationmark = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_GREENEXCLAMATIONMARK:
                                    supportType.IsSupportGreenexclamationmark = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BLUEEXCLAMATIONMARK:
                                    supportType.IsSupportBlueexclamationmark = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BOUQUET:
                                    supportType.IsSupportBouquet = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_CAR:
                                    supportType.IsSupportCar = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_HEART:
                                    supportType.IsSupportHeart = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BEER:
                                    supportType.IsSupportBeer = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_START:
                                    supportType.IsSupportStart = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BOOK:
                                    supportType.IsSupportBook = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_YELLOWFLOWER:
                                    supportType.IsSupportYellowflower = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_MILK:
                                    supportType.IsSupportMilk = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BIRTHDAYCAKE:
                                    supportType.IsSupportbirthdaycake = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_PRESENTBOX:
                                    supportType.IsSupportPresentbox = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_REDBOUQUET:
                                    supportType.IsSupportRedbouquet = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_COCKTAIL:
                                    supportType.IsSupportCocktail = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_RABBIT:
                                    supportType.IsSupportRabbit = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_MONKEY:
                                    supportType.IsSupportMonkey = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BEERBOTTLE:
                                    supportType.IsSupportBeerbottle = true;
                                    break;
                                case STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_JOYSTICK:
                                    supportType.IsSupportJoystick = true;
                                    break;
                                default: break;
                            }
                        }
                    }
                }
            }

            Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : " + "Icon");

            dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_LUNAR, strDataField);
            // Lunar support is set only for a value that upper-cases to "TRUE", and this method
            // never clears it.
            if (dataInfo != null && dataInfo.value.ToUpper() == "TRUE")
            {
                supportType.IsSupportLunar = true;
            }
        }

        /// <summary>
        /// Gets the alarm information data.
        /// </summary>
        /// <param name="isBoolean">if set to <c>true</c> [is boolean].</param>
        /// <param name="name">The name.</param>
        /// <param name="displayName">Display name of the.</param>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        /// <returns>AlarmInfoData.</returns>
        private AlarmInfoData GetAlarmInfoData(bool isBoolean, string name, string displayName, string value, string type)
        {
            // Builds one AlarmInfoData with all five values set. Initialize() uses it for its
            // fixed alarm list and passes isBoolean false for every entry.
            return new AlarmInfoData { IsBooleanType = isBoolean, Name = name, DisplayName = displayName, Value = value, Type = type };
        }

        /// <summary>
        /// Checks the support field.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="subPath">The sub path.</param>
        /// <returns><c>true</c> if the field is supported, <c>false</c> otherwise.</returns>
        private bool CheckSupportField(IDeviceProfile profile, string subPath)
        {
            // A type counts as supported unless its P_EVENT_SUPPORTED_TYPE field exists and its
            // lower-cased value equals ShareData.FieldValues.FALSE; a missing field means
            // supported. Because the value is lower-cased first, the test can only return false
            // when that constant is lower case.
            DataFieldInfo dataInfo = profile.GetFieldInfo(ShareData.Enumations.P_EVENT_SUPPORTED_TYPE, subPath);
            if (dataInfo != null && dataInfo.value.ToLower() == ShareData.FieldValues.FALSE)
            {
                return false;
            }

            return true;
        }
    }
}
