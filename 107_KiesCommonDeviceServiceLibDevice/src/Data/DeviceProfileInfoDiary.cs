/*
 * Holds what a connected device supports for calendar events, to-do tasks, D-days, diary and
 * mission data, and fills it in one of two ways. Initialize() stores fixed defaults without asking
 * the device. Initialize(device) reads the device's "MyDiary" profile into DiaryInfo, MissionInfo
 * and MemoColorCount. It then reads the "Calendar" profile three times. The event pass builds one
 * SupportType per category and appends it to SupportDataFields, and the D-day and task passes fill
 * SupportDDayType and SupportTodoType. CodePage is shared state: every charset-bearing field found
 * overwrites it, so the last one read wins. InitializeDiary runs only while CodePage is still 0.
 * Clone returns a shallow copy in which only the diary and mission objects are duplicated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	/// <summary>
	///  Calendar(Event, ToDo DDay), MyDiary, Misson Device Profile
	/// </summary>
	[Serializable]
	public class DeviceProfileInfoDiary : ICloneable
	{
		/// <summary>
		/// Category names passed to GetDeviceProfile in Initialize(device): the calendar name
		/// selects the profile for events, D-days and tasks, and the diary name selects the profile
		/// that also carries the mission and memo fields.
		/// </summary>
		private const string DEVICEPROFILE_EVENT_CATEGORY = "Calendar";
		private const string DEVICEPROFILE_MYDIARY_CATEGORY = "MyDiary";
		/// <summary>
		/// Enum-info ids passed to GetEnumInfo. The general id serves event status, sensitivity,
		/// alarm, repeat and icon lookups, and the task alarm and repeat lookups. The task id
		/// serves task priority, done and sensitivity. The D-day id serves the D-day alarm-time
		/// list.
		/// </summary>
		private const int ENUM_INFO_TYPE = 589929;
		private const int TASK_ENUM_INFO_TYPE = 589930;
		private const int DDAY_ENUM_INFO_TYPE = 589931;
		/// <summary>
		/// Passed straight to CheckItem to test for the holiday category, where every other
		/// category test uses a Fieldtype member.
		/// </summary>
		private const int EVENT_TYPE_HOLIDAY = 589866;
		
		/// <summary>
		/// Backing fields for EventMaxCount and AnniversaryMaxCount. In its fallback branch
		/// InitializeEvent adds the anniversary count onto whatever is already stored in the event
		/// field, so a value left from an earlier call is included in the sum.
		/// </summary>
		int _evnetMaxCount = 0;
		int _annyversaryMaxCount = 0;

		/// <summary>
		/// Model Name
		/// </summary>
		public string ModelName { get; set; }
		/// <summary>
		/// Device Name
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Device Serial No
		/// </summary>
		public string SerialNumber { get; set; }
		/// <summary>
		/// 동기화 여부
		/// </summary>
		public bool IsSynced { get; set; }
		/// <summary>
		/// 공통 Event Type
		/// </summary>
		public List<String> CommonType { get; set; }
		/// <summary>
		/// 지원하는 ToDo Type
		/// </summary>
		public SupportTodoType SupportTodoType { get; set; }
		/// <summary>
		/// 지원하는 DDay Type
		/// </summary>
		public SupportDDayType SupportDDayType { get; set; }
		/// <summary>
		/// 지원하는 그 밖의 Field
		/// </summary>
		public List<SupportDataFieldWrapper> SupportDataFields { get; set; }
		/// <summary>
		/// Code Page
		/// </summary>
		public int CodePage { get; set; }
		/// <summary>
		/// Event Memo Max Bytes
		/// </summary>
		public int EventDiscMaxBytes {  get; set; }
		/// <summary>
		/// Todo Memo Max Bytes
		/// </summary>
		public int TodoDiscMaxBytes {  get; set; }
		/// <summary>
		/// DDay Memo Max Bytes
		/// </summary>
		public int DDayDiscMaxBytes { get; set; }
		/// <summary>
		/// Event Title Max Bytes
		/// </summary>
		public int EventTitlMaxBytes { get; set; }
		/// <summary>
		/// Event Location Max Bytes
		/// </summary>
		public int EventLocationMaxBytes { get; set; }
		/// <summary>
		/// Event Max Count
		/// </summary>
		public int EventMaxCount 
		{
			get { return _evnetMaxCount; }
			set { _evnetMaxCount = value; }
		}
		/// <summary>
		/// Eanniversary Max Count
		/// </summary>
		public int AnniversaryMaxCount 
		{
			get { return _annyversaryMaxCount; }
			set { _annyversaryMaxCount = value; }
		}
		/// <summary>
		/// Task Max Count
		/// </summary>
		public int TaskMaxCount { get; set; }
		/// <summary>
		/// DDay Max Count
		/// </summary>
		public int DDayMaxCount { get; set; }
		/// <summary>
		/// Event의 Total Count 를 반영여부
		/// </summary>
		public bool IsEventAllMaxCount { get; set; }
		/// <summary>
		/// Lunar 지원 여부
		/// </summary>
		public bool IsSupportLunar { get; set; }
		/// <summary>
		/// 동적 EndDate 동기화(동적 EndDate 스케줄의 동기화 가능여부) 지원여부
		/// </summary>
		public bool IsSupportDynamicEndDate { get; set; }
		/// <summary>
		/// 캘린더 기록의 지원 유무
		/// </summary>
		public bool IsSupportEvent { get; set; }
		/// <summary>
		/// 해야할 일의 지원 유무
		/// </summary>
		public bool IsSupportTask { get; set; }
		/// <summary>
		/// Dday의 지원 유무
		/// </summary>
		public bool IsSupportDDay { get; set; }
		/// <summary>
		/// 다이어리 를 구분하는 타입
		/// </summary>
		public bool IsSuperSet { get; set; }
		/// <summary>
		/// Event, Todo, Dday 의 Recurrence Default Type
		/// </summary>
		public string RepeatType { get; set; }
		/// <summary>
		/// Event, Todo, Dday 의 Recurrence Detail Type
		/// </summary>		
		public string RepeatSupportFieldType { get; set; }
		/// <summary>
		/// MyDiary Info
		/// </summary>
		public DeviceProfileInfoMyDiary DiaryInfo { get; set; }
		/// <summary>
		/// Misson Info
		/// </summary>
		public DEviceProfileInfoMission MissionInfo { get; set; }
		/// <summary>
		/// Phone Info
		/// </summary>
		public DiaryPhone PhoneInfo { get; set; }
		/// <summary>
		/// MemoPad Color Count
		/// </summary>
		public int MemoColorCount { get; set; }
		/// <summary>
		/// MemoPad Color List
		/// </summary>
		public List<string> MemocolorTable { get; set; }
		Dictionary<int, string> _colorTable = new Dictionary<int, string>();

		/// <summary>
		/// Contstructor
		/// </summary>
		public DeviceProfileInfoDiary()
		{
			// Sub-objects are created up front so the Initialize methods can assign their members
			// without null checks. PhoneInfo gets an empty model name here, where the other
			// constructor passes the caller's model name.
			SupportDDayType = new SupportDDayType();
			SupportTodoType = new SupportTodoType();
			DiaryInfo = new DeviceProfileInfoMyDiary();
			MissionInfo = new DEviceProfileInfoMission();
			PhoneInfo = new DiaryPhone(string.Empty);

			// Auto-properties start as null, so both lists are created on every construction. This
			// leaves them ready for the Add calls in InitializeEvent and for callers.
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
		/// Contstructor
		/// </summary>
		public DeviceProfileInfoDiary(string modelName)
		{
			// Same setup as the parameterless constructor, except that the model name is handed to
			// the DiaryPhone object.
			SupportDDayType = new SupportDDayType();
			SupportTodoType = new SupportTodoType();
			DiaryInfo = new DeviceProfileInfoMyDiary();
			MissionInfo = new DEviceProfileInfoMission();
			PhoneInfo = new DiaryPhone(modelName);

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
		/// Calendar(Event, ToDo DDay), Diary, Mission 을 Profile 을 세팅한다.
		/// </summary>
		public void Initialize()
		{
			// Stores fixed defaults without querying a device. All four of event, task, D-day and
			// lunar are switched on.
			IsSupportEvent = true;
			IsSupportTask = true;
			IsSupportDDay = true;
			IsSupportLunar = true;

			// A nonzero CodePage here makes a later Initialize(device) skip InitializeDiary, whose
			// body runs only while CodePage is 0.
			CodePage = 1200;
			EventDiscMaxBytes = 0;
			TodoDiscMaxBytes = 0;
			DDayDiscMaxBytes = 0;

			SupportType supportEvent = new SupportType();
			supportEvent.StartDate = true;
			supportEvent.StartTime = true;
			supportEvent.EndDate = true;
			supportEvent.EndTime = true;
			supportEvent.Category = false;
			supportEvent.Subject = true;
			supportEvent.SubjectMaxBytes = 0;
			supportEvent.Location = true;
			supportEvent.LocationMaxBytes = 0;
			supportEvent.Content = true;
			supportEvent.ContentMaxBytes = 0;
			supportEvent.Status = false;
			supportEvent.Sensitivity = false;
			supportEvent.Alarm = true;
			supportEvent.AlarmValue = false;
			supportEvent.IsSupportIconType = true;
			supportEvent.Status = true;
			supportEvent.Sensitivity = true;
			supportEvent.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B;
			supportEvent.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
			supportEvent.Recurrence = true;
			supportEvent.RecurrenceIsPattern = false;
			// The same list instance is given to supportEvent and, further down, to
			// SupportTodoType.RecurrenceTypesArray. Anything added through one reference is
			// visible through the other.
			List<string> types = new List<string>();
			supportEvent.RecurrenceTypesArray = types;

			// D-day defaults: content and begin date are on, end date is off, and alarms use the
			// plain list type with date-and-time scheduling. InitializeDDay later replaces
			// BeginDate and EndDate outright with the profile's CheckItem results.
			SupportDDayType.Content = true;
			SupportDDayType.ContentMaxBytes = 0;
			SupportDDayType.BeginDate = true;
			SupportDDayType.EndDate = false;
			SupportDDayType.Alarm = true;
			SupportDDayType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE;
			SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;

			// To-do defaults. InitializeTask only switches most of these flags on when the device
			// reports the field. Recurrence and Alarm are the exceptions: InitializeTask first
			// resets them to false, so the defaults set here do not survive a device read.
			SupportTodoType.StartDate = true;
			SupportTodoType.StartTime = true;
			SupportTodoType.EndDate = true;
			SupportTodoType.EndTime = true;
			SupportTodoType.Category = false;
			SupportTodoType.Title = true;
			SupportTodoType.TitleMaxBytes = 0;
			SupportTodoType.Content = true;
			SupportTodoType.ContentMaxBytes = 0;
			SupportTodoType.Priority = true;
			SupportTodoType.Sensitivity = true;
			SupportTodoType.Alarm = true;
			SupportTodoType.AlarmValue = false;
			SupportTodoType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B;
			SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
			SupportTodoType.Recurrence = true;
			// InitializeTask appends each repeat type name it reads into this list. After
			// Initialize() has run, those names also land in the list held by supportEvent.
			SupportTodoType.RecurrenceTypesArray = types;
		}

		/// <summary>
		/// calendar(event,todo,dday),diary,misson profile 을 세팅한다.
		/// </summary>
		/// <param name="device"> device information </param>
		public void Initialize(DeviceServiceLib.Interface.DeviceManagement.IDevice device)
		{
			// The cast throws InvalidCastException if the device object does not implement
			// IDeviceInfo. The diary profile is read first because InitializeDiary depends on
			// CodePage still being 0, and the calendar passes below overwrite CodePage from field
			// charsets.
			IDeviceProfile mydiaryprofile = ((IDeviceInfo)device).GetDeviceProfile(DEVICEPROFILE_MYDIARY_CATEGORY);
			InitializeDiary(mydiaryprofile);

			// The same calendar profile feeds three passes in a fixed order: event, then D-day,
			// then task. CodePage therefore ends with the charset of the last task field that
			// carries one. If the task pass finds none, it keeps the D-day content value, and
			// failing that, the last event field's value.
			IDeviceProfile calendarprofile = ((IDeviceInfo)device).GetDeviceProfile(DEVICEPROFILE_EVENT_CATEGORY);
			InitializeEvent(calendarprofile);
			InitializeDDay(calendarprofile);
			InitializeTask(calendarprofile);
		}

		/// <summary>
		/// device profile 복사, 다르면 새로운 dataField로 딥카피(MyDiary, Mission)
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			DeviceProfileInfoDiary profileInfo = new DeviceProfileInfoDiary();
            try
            {
                // MemberwiseClone copies fields by value. Lists, SupportTodoType, SupportDDayType,
                // PhoneInfo and the colour table stay shared with the original, so adding to
                // SupportDataFields on the copy also changes the source.
                profileInfo = this.MemberwiseClone() as DeviceProfileInfoDiary;

                if (profileInfo == null) return null;

                // Only DiaryInfo and MissionInfo are replaced by their own clones, so edits to
                // these two on the copy do not reach the original.
                profileInfo.DiaryInfo = this.DiaryInfo.Clone() as DeviceProfileInfoMyDiary;
                profileInfo.MissionInfo = this.MissionInfo.Clone() as DEviceProfileInfoMission;
            }
			catch (Exception ex) { Trace.WriteLine(ex.Message); }

			// If an exception occurs after MemberwiseClone, the message goes to Trace and the
			// partly built copy is returned. If MemberwiseClone itself throws, the freshly
			// constructed default object is returned instead.
			return profileInfo;
		}

		/// <summary>
		/// MyDiary profile을 세팅한다.
		/// </summary>
		/// <param name="profile"> device profile </param>
		void InitializeDiary(IDeviceProfile profile)
		{
			// This guard means the diary, mission and memo fields load only when no code page has
			// been set yet. That is the case on a fresh object, but not after Initialize().
			if (this.CodePage == 0)
			{
				int value = 0;
				DataFieldInfo dataFieldInfo = null;

				// A null profile leaves every diary and mission value unchanged. For each numeric
				// field, an absent field keeps the previous value, and a present but unparseable
				// one stores 0: "12" gives 12, "abc" gives 0.
				if (profile != null)
				{
					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MYDIARY_VERSION);
					if (dataFieldInfo != null)
						this.DiaryInfo.Version = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MYDIARY_MAX_FILE_TODAY_DECO_COUNT);
					if (dataFieldInfo != null)
						this.DiaryInfo.MaxFileTodayDecoCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MYDIARY_MAX_ITEM_TODAY_DECO_COUNT);
					if (dataFieldInfo != null)
						this.DiaryInfo.MaxItemTodayDecoCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MYDIARY_MAX_ITEM_DIARY_DECO_COUNT);
					if (dataFieldInfo != null)
						this.DiaryInfo.MaxItemDiaryDecoCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					// The three path fields are copied verbatim, with no parsing or checking.
					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MYDIARY_TODAY_DECO_PATH);
					if (dataFieldInfo != null)
						this.DiaryInfo.TodayDecoPath = dataFieldInfo.value;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MYDIARY_DIARY_PATH);
					if (dataFieldInfo != null)
						this.DiaryInfo.DiaryPath = dataFieldInfo.value;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MYDIARY_ANYLONG_PATH);
					if (dataFieldInfo != null)
						this.DiaryInfo.AnylongPath = dataFieldInfo.value;

					// Mission limits come from the diary profile as well; no separate mission
					// profile is fetched.
					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MISSION_VERSION);
					if (dataFieldInfo != null)
						this.MissionInfo.Version = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MISSION_MAX_ITEM_COUNT);
					if (dataFieldInfo != null)
						this.MissionInfo.MaxItemCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MEMO_COLOR_COUNT);
					if (dataFieldInfo != null)
						this.MemoColorCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.MEMO_COLOR);
					if (dataFieldInfo != null)
					{
						List<RGB> rgbList = new List<RGB>();
						// The colour value is split on commas and read as consecutive red, green,
						// blue triples, so "255,0,0,0,128,0,..." yields (255,0,0) and then
						// (0,128,0). The loop runs only when there are at least 11 items.
						// int.Parse throws FormatException on a non-numeric item, and the byte
						// cast keeps only the low 8 bits of each number.
						string[] arrayData = dataFieldInfo.value.ToString().Split(',');
                        if (arrayData.Length > 10) 
						{
                            for (int i = 0; i < arrayData.Length; i = i + 3)
							{
                                byte r = (byte)int.Parse(arrayData[i]);
                                byte g = (byte)int.Parse(arrayData[i + 1]);
                                byte b = (byte)int.Parse(arrayData[i + 2]);
									rgbList.Add(new RGB(r, g, b));
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Event Profile을 세팅한다.
		/// </summary>
		/// <param name="profile"> device profile </param>
		void InitializeEvent(IDeviceProfile profile)
		{
			DataFieldInfo dataFieldInfo = null;

			// These two memo limits are set to 250 and 32 on every call, even when the profile is
			// null.
			this.TodoDiscMaxBytes = 250;
			this.DDayDiscMaxBytes = 32;

			int value = 0;

			if (profile != null)
			{
				// A direct event maximum wins when present. Otherwise the maximum is the alternate
				// event field plus the anniversary field. For example, 500 and 100 give 600. If
				// the alternate field is absent, the anniversary count is added onto the value
				// already stored.
				dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_MAX_COUNT);
				if (dataFieldInfo != null)
					this.EventMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;
				else
				{
					dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_MAX_COUNT_B);
					if (dataFieldInfo != null)
						this.EventMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

					dataFieldInfo = profile.GetFieldInfo(Fieldtype.ANNIVERSARY_MAX_COUNT);
					if (dataFieldInfo != null)
						this.EventMaxCount += int.TryParse(dataFieldInfo.value, out value) ? value : 0;
				}

				// Read regardless of which branch ran above. In the fallback case the anniversary
				// count is therefore counted in EventMaxCount and also stored here, so 500 and 100
				// leave EventMaxCount at 600 and AnniversaryMaxCount at 100.
				dataFieldInfo = profile.GetFieldInfo(Fieldtype.ANNIVERSARY_MAX_COUNT);
				if (dataFieldInfo != null)
					this.AnniversaryMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

				// The comparison ignores case, so "true" and "TRUE" both give true and any other
				// text gives false. An absent field keeps the earlier value.
				dataFieldInfo = profile.GetFieldInfo(Fieldtype.LUNAR_SUPPORT);
				if (dataFieldInfo != null)
				{
					IsSupportLunar = (dataFieldInfo.value.ToUpperInvariant() == "TRUE") ? true : false;
				}

				dataFieldInfo = profile.GetFieldInfo(Fieldtype.DYNAMIC_DATE_SUPPORT);
				if (dataFieldInfo != null)
				{
					// Same case-insensitive rule as lunar support: only "TRUE" in any casing
					// enables dynamic end dates.
					IsSupportDynamicEndDate = (dataFieldInfo.value.ToUpperInvariant() == "TRUE") ? true : false;
				}

				// Every category block below follows the same pattern. The category must exist
				// (CheckItem) and must not be marked "false" (CheckSupportField). Then a fresh
				// SupportType is filled by GetProfileByDataField and wrapped with its display
				// label and schedule type. Block order fixes the order in SupportDataFields. The
				// list is not cleared first, so calling Initialize(device) again appends a second
				// set.
				if (profile.CheckItem(Fieldtype.EVENT_SCHEDULE)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.SCHEDULE))
					{
						SupportType scheduleProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.SCHEDULE, scheduleProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_SCHEDULE), ScheduleEnumType.SCHTYPE_SCHEDULE, scheduleProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_APPOINTMENT)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.APPOINTMENT))
					{
						SupportType entryProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.APPOINTMENT, entryProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_APPOINTMENT), ScheduleEnumType.SCHTYPE_APPOINTMENT, entryProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_MISCELLANEOUS))
				{
					if (CheckSupportField(profile, DataFields.MISCELLANIOUS))
					{ 
					       SupportType profileMemo = new SupportType();
					       GetProfileByDataField(profile, DataFields.MISCELLANIOUS, profileMemo);
					       SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_MISCELLANEOUS), ScheduleEnumType.SCHTYPE_MISCELLANEOUS, profileMemo));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_ANNIVERSARY))
				{
					if (CheckSupportField(profile, DataFields.ANNIVERSARY))
					{
						SupportType aniversalProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.ANNIVERSARY, aniversalProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_ANNIVERSARY), ScheduleEnumType.SCHTYPE_ANNIVERSARY, aniversalProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_BUSINESS)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.BUSINESS))
					{
						SupportType businessProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.BUSINESS, businessProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_BUSINESS), ScheduleEnumType.SCHTYPE_BUSINESS, businessProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_BUSINESS_TRIP)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.BUSSINESSTRIP))
					{
						SupportType tripProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.BUSSINESSTRIP, tripProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_BUSINESSTRIP), ScheduleEnumType.SCHTYPE_BUSINESSTRIP, tripProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_BIRTHDAY))
				{
					if (CheckSupportField(profile, DataFields.BIRTHDAY))
					{
						SupportType birthdayProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.BIRTHDAY, birthdayProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_BIRTHDAY), ScheduleEnumType.SCHTYPE_BIRTHDAY, birthdayProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_CRAMMER))
				{
					if (CheckSupportField(profile, DataFields.CRAMMER))
					{
						SupportType crammerProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.CRAMMER, crammerProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_CRAMMER), ScheduleEnumType.SCHTYPE_CRAMMER, crammerProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_CIRCLE))
				{
					if (CheckSupportField(profile, DataFields.CIRCLE))
					{
						SupportType circleProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.CIRCLE, circleProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_CIRCLE), ScheduleEnumType.SCHTYPE_CIRCLE, circleProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_CLUB))
				{
					if (CheckSupportField(profile, DataFields.CLUB))
					{
						SupportType clubProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.CLUB, clubProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_CLUB), ScheduleEnumType.SCHTYPE_CLUB, clubProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_DRIVE))
				{
					if (CheckSupportField(profile, DataFields.DRIVE))
					{
						SupportType driveProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.DRIVE, driveProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_DRIVE), ScheduleEnumType.SCHTYPE_DRIVE, driveProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_DINNER))
				{
					if (CheckSupportField(profile, DataFields.DINNER))
					{
						SupportType dinnerProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.DINNER, dinnerProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_DINNER), ScheduleEnumType.SCHTYPE_DINNER, dinnerProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_EDUCATION))
				{
					if (CheckSupportField(profile, DataFields.EDUCATION))
					{
						SupportType educationProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.EDUCATION, educationProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_EDUCATION), ScheduleEnumType.SCHTYPE_EDUCATION, educationProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_EXAMINATION))
				{
					if (CheckSupportField(profile, DataFields.EXAMINATION))
					{
						SupportType examinationProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.EXAMINATION, examinationProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_EXAMINATION), ScheduleEnumType.SCHTYPE_EXAMINATION, examinationProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_FEAST))
				{
					if (CheckSupportField(profile, DataFields.FEAST))
					{
						SupportType feastProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.FEAST, feastProfile);
						// The feast category is paired with the SCHTYPE_FEST schedule type.
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_FEST), ScheduleEnumType.SCHTYPE_FEST, feastProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_FAMBLE))
				{
					if (CheckSupportField(profile, DataFields.FAMBLE))
					{
						SupportType famlyProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.FAMBLE, famlyProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_FAMBLE), ScheduleEnumType.SCHTYPE_FAMBLE, famlyProfile));
					}
				}

				// The holiday test uses the class constant rather than a Fieldtype member, while
				// its field lookups still use DataFields.HOLIDAY.
				if (profile.CheckItem(EVENT_TYPE_HOLIDAY)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.HOLIDAY))
					{
						SupportType holidayProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.HOLIDAY, holidayProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_HOLIDAY), ScheduleEnumType.SCHTYPE_HOLIDAY, holidayProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_HOBBY))
				{
					if (CheckSupportField(profile, DataFields.HOBBY))
					{
						SupportType hobbyProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.HOBBY, hobbyProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_HOBBY), ScheduleEnumType.SCHTYPE_HOBBY, hobbyProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_HAIRSALON))
				{
					if (CheckSupportField(profile, DataFields.HAIRSALON))
					{
						SupportType hairSalonProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.HAIRSALON, hairSalonProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_HAIRSALON), ScheduleEnumType.SCHTYPE_HAIRSALON, hairSalonProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_IMPORTANT))
				{
					if (CheckSupportField(profile, DataFields.IMPORTANT))
					{
						SupportType importantProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.IMPORTANT, importantProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_IMPORTANT), ScheduleEnumType.SCHTYPE_IMPORTANT, importantProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_KARAOKE))
				{
					if (CheckSupportField(profile, DataFields.KARAOKE))
					{
						SupportType karaokeProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.KARAOKE, karaokeProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_KARAOKE), ScheduleEnumType.SCHTYPE_KARAOKE, karaokeProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_LESSON))
				{
					if (CheckSupportField(profile, DataFields.LESSON))
					{
						SupportType lessonProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.LESSON, lessonProfile);
						// The lesson category gets a fixed resource label rather than one from
						// CategoryItem, and it is stored under the routines schedule type instead
						// of a lesson type.
						SupportDataFields.Add(new SupportDataFieldWrapper(Locale.Resources.Res.MNU_CalType_Habit, ScheduleEnumType.SCHTYPE_ROUTINES, lessonProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_MEETING))
				{
					if (CheckSupportField(profile, DataFields.MEETING))
					{
						SupportType meetingProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.MEETING, meetingProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_MEETING), ScheduleEnumType.SCHTYPE_MEETING, meetingProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_PERSONAL))
				{
					if (CheckSupportField(profile, DataFields.PERSONAL))
					{
						SupportType personalProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.PERSONAL, personalProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE), ScheduleEnumType.SCHTYPE_PERSONALSCHEDULE, personalProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_PRIVATE))
				{
					if (CheckSupportField(profile, DataFields.PRIVATE))
					{
						SupportType privateProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.PRIVATE, privateProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_PRIVATE), ScheduleEnumType.SCHTYPE_PRIVATE, privateProfile));
					}
				}
				
				if (profile.CheckItem(Fieldtype.EVENT_SPECIAL_OCCASION)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.SPECIALOCCASION))
					{
						SupportType specialProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.SPECIALOCCASION, specialProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_SPECIALOCCASION), ScheduleEnumType.SCHTYPE_SPECIALOCCASION, specialProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_SIDE_JOB))
				{
					if (CheckSupportField(profile, DataFields.SIDEJOB))
					{
						SupportType sideJobProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.SIDEJOB, sideJobProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_SIDEJOB), ScheduleEnumType.SCHTYPE_SIDEJOB, sideJobProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_SPORTS)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.SPORTS))
					{
						SupportType sportProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.SPORTS, sportProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_SPORTS), ScheduleEnumType.SCHTYPE_SPORTS, sportProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_SHOPPING))
				{
					if (CheckSupportField(profile, DataFields.SHOPPING))
					{
						SupportType shopProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.SHOPPING, shopProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_SHOPPING), ScheduleEnumType.SCHTYPE_SHOPPING, shopProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_SICK_DAY))
				{
					if (CheckSupportField(profile, DataFields.SICK_DAY))
					{
						SupportType sickProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.SICK_DAY, sickProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_SICKDAY), ScheduleEnumType.SCHTYPE_SICKDAY, sickProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_TRAVEL)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.TRAVEL))
					{
						SupportType travelProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.TRAVEL, travelProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_TRAVEL), ScheduleEnumType.SCHTYPE_TRAVEL, travelProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_TRAINING))
				{
					if (CheckSupportField(profile, DataFields.TRAINING))
					{
						SupportType trainingProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.TRAINING, trainingProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_TRAINING), ScheduleEnumType.SCHTYPE_TRAINING, trainingProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_VIEWING))
				{
					if (CheckSupportField(profile, DataFields.VIEWING))
					{
						SupportType viewingProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.VIEWING, viewingProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_VIEWING), ScheduleEnumType.SCHTYPE_VIEWING, viewingProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_WEDDING)) //BR39775
				{
					if (CheckSupportField(profile, DataFields.WEDDING))
					{
						SupportType weddingProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.WEDDING, weddingProfile);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_WEDDING), ScheduleEnumType.SCHTYPE_WEDDING, weddingProfile));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_EVENT))
				{
					if (CheckSupportField(profile, DataFields.EVENT))
					{
						SupportType profileEvent = new SupportType();
						GetProfileByDataField(profile, DataFields.EVENT, profileEvent);
						SupportDataFields.Add(new SupportDataFieldWrapper(CategoryItem.GetCategoryString(ScheduleEnumType.SCHTYPE_EVENT), ScheduleEnumType.SCHTYPE_EVENT, profileEvent));
					}
				}

				if (profile.CheckItem(Fieldtype.EVENT_MEMO))
				{
					if (CheckSupportField(profile, DataFields.MEMO))
					{
						SupportType memoProfile = new SupportType();
						GetProfileByDataField(profile, DataFields.MEMO, memoProfile);
						// Memo also takes its label from a fixed resource string rather than from
						// CategoryItem.
						SupportDataFields.Add(new SupportDataFieldWrapper(Locale.Resources.Res.MNU_Memo, ScheduleEnumType.SCHTYPE_MEMO, memoProfile));
					}
				}
			}
		}

		/// <summary>
		/// DDay Profile을 세팅한다.
		/// </summary>
		/// <param name="profile"> device profile </param>
		void InitializeDDay(IDeviceProfile profile)
		{
			DataFieldInfo dataFieldInfo = null;
			int value = 0;

			if (profile != null)
			{
				// Absent keeps the previous maximum, and an unparseable value stores 0.
				dataFieldInfo = profile.GetFieldInfo(Fieldtype.DDAY_MAX_COUNT);
				if (dataFieldInfo != null)
					this.DDayMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;

				// Unlike most flags here, these two are assigned the CheckItem result directly, so
				// a missing item turns them off even after Initialize() turned BeginDate on.
				this.SupportDDayType.BeginDate = profile.CheckItem(Fieldtype.DDAY_BEGINDATE);
				this.SupportDDayType.EndDate = profile.CheckItem(Fieldtype.DDAY_ENDDATE);

				// Content support also overwrites the shared CodePage from this field's charset
				// and takes the byte limit from its maxLength.
				DataFieldInfo dataField = profile.GetFieldInfo(Fieldtype.DDAY_CONTENT);
				if (dataField != null)
				{
					this.SupportDDayType.Content = true;
					string str = dataField.charset;
					this.CodePage = ImportPrePIMSData.Charset2CodePage(str);
					this.SupportDDayType.ContentMaxBytes = dataField.maxLength;
				}

				dataField = profile.GetFieldInfo(Fieldtype.DDAY_ALARM);
				// PIMS 스펙문서 오류(alarm 지원))
				this.SupportDDayType.Alarm = false;

				// AlarmValue is only ever switched on here; an absent field leaves the previous
				// value.
				dataField = profile.GetFieldInfo(Fieldtype.DDAY_ALARM_VALUE);
				if (dataField != null)
				{
					this.SupportDDayType.AlarmValue = true;
				}

				// Enum.Parse needs the dataType text to match an EnumProfileAlarmTimeType member
				// name exactly, case included. A null value throws ArgumentNullException and an
				// unknown name throws ArgumentException. Nothing in this class catches either, so
				// Initialize(device) throws.
				dataField = profile.GetFieldInfo(Fieldtype.DDAY_ALARM_TIME_TYPE);
				if (dataField != null)
				{
					string str = dataField.dataType;
					this.SupportDDayType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)
					Enum.Parse(typeof(EnumProfileAlarmTimeType), str);

					if (this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
						this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE      ||
						this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B||
						this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
					{
						EnumInfo supportDDayAlarmTime = profile.GetEnumInfo(DDAY_ENUM_INFO_TYPE, str);
						foreach (EnumElement element in supportDDayAlarmTime.elements)
						{
							AlarmInfoData data = new AlarmInfoData();
							data.Name = element.name;
							data.Value = element.value.ToString();
							data.Type = element.type;

						}
					}
					else if (this.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_BOOLEAN)
					{
						AlarmInfoData data = new AlarmInfoData();
						data.IsBooleanType = true;
					}

				}
                // Scheduling support follows from which alarm fields exist. Both present gives
                // DateTime, date alone gives DateOnly, time alone gives TimeOnly, and neither
                // gives NotSupport.
                Kies.Interface.Device.DataFieldInfo alarmDate = profile.GetFieldInfo(Fieldtype.DDAY_ALARM_DATE);
                Kies.Interface.Device.DataFieldInfo alarmTime = profile.GetFieldInfo(Fieldtype.DDAY_ALARM_TIME);
                if (alarmDate != null && alarmTime != null) this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
				else if (alarmDate != null && alarmTime == null) this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateOnly;
				else if (alarmDate == null && alarmTime != null) this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.TimeOnly;
				else this.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.NotSupport;

				dataField = profile.GetFieldInfo(Fieldtype.LUNAR);
				if (dataField != null)
				{
					// Lunar is only switched on by a case-insensitive "TRUE"; any other value or
					// an absent field leaves the flag as it was.
					if (dataField.value.ToUpperInvariant() == "TRUE")
						this.SupportDDayType.SuportLunar = true;
				}
			}
		}

		/// <summary>
		/// Task Profile을 세팅한다.
		/// </summary>
		/// <param name="profile"> device profile </param>
		void InitializeTask(IDeviceProfile profile)
		{
			DataFieldInfo dataFieldInfo = null;

			int value = 0;
			if (profile != null)
			{
				// Absent keeps the previous task maximum, and an unparseable value stores 0.
				dataFieldInfo = profile.GetFieldInfo(Fieldtype.TASK_MAX_COUNT);
				if (dataFieldInfo != null)
					this.TaskMaxCount = int.TryParse(dataFieldInfo.value, out value) ? value : 0;


				// Category, title and content each overwrite CodePage when present, so the last
				// one found wins. A title charset followed by a content charset leaves the
				// content's code page.
				DataFieldInfo dataField = profile.GetFieldInfo(Fieldtype.TASK_CATEGORY);
				if (dataField != null)
				{
					this.SupportTodoType.Category = true;
					this.CodePage = ImportPrePIMSData.Charset2CodePage(dataField.charset);
					this.SupportTodoType.CategoryMaxBytes = dataField.maxLength;
				}

				dataField = profile.GetFieldInfo(Fieldtype.TASK_TITLE);
				if (dataField != null)
				{
					this.SupportTodoType.Title = true;
					this.SupportTodoType.TitleMaxBytes = dataField.maxLength;
					this.CodePage = ImportPrePIMSData.Charset2CodePage(dataField.charset);
				}

				dataField = profile.GetFieldInfo(Fieldtype.TASK_CONTENT);
				if (dataField != null)
				{
					this.SupportTodoType.Content = true;
					this.CodePage = ImportPrePIMSData.Charset2CodePage(dataField.charset);
					this.SupportTodoType.ContentMaxBytes = dataField.maxLength;
				}

				// The dataType is compared exactly and with case, against "Date", "Time" or
				// "DateTime". Any other text changes nothing. These flags are only ever set to
				// true here, never cleared.
				dataField = profile.GetFieldInfo(Fieldtype.TASK_START_DATE_TIME);
				if (dataField != null)
				{
					string str = dataField.dataType;
					if (str == "Date")
					{
						this.SupportTodoType.StartDate = true;
					}
					else if (str == "Time")
					{
						this.SupportTodoType.StartTime = true;
					}
					else if (str == "DateTime")
					{
						this.SupportTodoType.StartDate = true;
						this.SupportTodoType.StartTime = true;
					}
				}

				dataField = profile.GetFieldInfo(Fieldtype.TASK_END_DATE_TIME);
				if (dataField != null)
				{
					string str = dataField.dataType;
					if (str == "Date")
					{
						this.SupportTodoType.EndDate = true;
					}
					else if (str == "Time")
					{
						this.SupportTodoType.EndTime = true;
					}
					else if (str == "DateTime")
					{
						this.SupportTodoType.EndDate = true;
						this.SupportTodoType.EndTime = true;
					}
				}

				// priority BR39775
				dataField = profile.GetFieldInfo(Fieldtype.TASK_PRIORITY);
				if (dataField != null)
				{
					// Priority support is decided by the field's presence alone.
					this.SupportTodoType.Priority = true;

					string str = dataField.dataType;
					if (str != null)
					{
						EnumInfo supportTaskPriority = profile.GetEnumInfo(TASK_ENUM_INFO_TYPE, str);
					}
				}
				// done BR39775
				dataField = profile.GetFieldInfo(Fieldtype.TASK_DONE);
				if (dataField != null)
				{
					// Done support is switched on by the field's presence; the element loop below
					// does not change any flag.
					this.SupportTodoType.Done = true;

					string str = dataField.dataType;
					if (str != null)
					{
						EnumInfo supportTaskDone = profile.GetEnumInfo(TASK_ENUM_INFO_TYPE, str);
						if (supportTaskDone != null)
						{
							foreach (EnumElement element in supportTaskDone.elements)
							{
								string type = element.name;
								switch (type)
								{
									case TaskType.Task_DONE:
										break;
									case TaskType.Task_UNDONE:
										break;
								}
							}
						}
					}
				}

				// Todo에서는 Recurrence가 없는 것으로 바뀌었지만, Pims profile문서에 존재하는 항목이다.
				dataField = profile.GetFieldInfo(Fieldtype.TASK_RECURRENCE);
				List<EnumElement> supportRepeatValue = new List<EnumElement>();
				// Recurrence is cleared first, so a device without the field ends with recurrence
				// off even after Initialize() set it on.
				this.SupportTodoType.Recurrence = false;
				if (dataField != null)
				{

					this.SupportTodoType.Recurrence = true;
					// recurrence_type
					EnumInfo reapeatType = profile.GetEnumInfo(ENUM_INFO_TYPE, dataField.dataType);
					// Each element of the repeat enum names one repeat type and points, through
					// its type, at a second enum listing that type's options. For example, a type
					// "R" whose options are "Every" and "ExpiryDate" adds "R" to
					// RecurrenceTypesArray and maps "R" to a RepeatSupportType with those two
					// flags. "Every" also sets RecurrenceIsPattern.
					foreach (EnumElement repeatTypeElement in reapeatType.elements)
					{
						if (repeatTypeElement != null)
						{
							string repeatType = repeatTypeElement.name;
							this.SupportTodoType.RecurrenceTypesArray.Add(repeatType);

							RepeatSupportType repeatSptType = new RepeatSupportType();
							EnumInfo reapeatValueType = profile.GetEnumInfo(ENUM_INFO_TYPE, repeatTypeElement.type);
							// When the options enum is missing, the type name has already been
							// added to RecurrenceTypesArray but gets no repeatInfoDictionary
							// entry.
							if (reapeatValueType == null) continue;
							foreach (EnumElement repeatValueTypeElement in reapeatValueType.elements)
							{
								string type = repeatValueTypeElement.name;
								switch (type)
								{
									case "Every":
										repeatSptType.RecurrenceEvery = true;
										this.SupportTodoType.RecurrenceIsPattern = true;
										break;
									case "ExceptWeekends":
										repeatSptType.RecurrenceExceptWeekend = true;
										break;
									case "DayOfWeek":
										repeatSptType.RecurrenceDayOfWeek = true;
										break;
									case "Week":
										repeatSptType.RecurrenceWeek = true;
										break;
									case "Month":
										repeatSptType.RecurrenceMonth = true;
										break;
									case "Day":
										repeatSptType.RecurrenceDay = true;
										break;
									case "Date":
										repeatSptType.RecurrenceDate = true;
										break;
									case "ExpiryDate":
										repeatSptType.RecurrenceExpiryDate = true;
										break;
								}
							}
							// Dictionary.Add throws ArgumentException if the same repeat type name
							// was already added. That happens when the enum lists a name twice or
							// when a key is left from an earlier call.
							this.SupportTodoType.repeatInfoDictionary.Add(repeatType, repeatSptType);
						}
					}
				}

				dataField = profile.GetFieldInfo(Fieldtype.TASK_ALARM);
				// Alarm support is reset first and then depends only on whether the task alarm
				// field exists.
				this.SupportTodoType.Alarm = false;
				if (dataField != null)
				{
					this.SupportTodoType.Alarm = true;
					string str = dataField.dataType;
					if (str != null)
					{
						EnumInfo supportTaskAlarm = profile.GetEnumInfo(ENUM_INFO_TYPE, str);
					}
				}

				dataField = profile.GetFieldInfo(Fieldtype.TASK_ALARM_VALUE);
				if (dataField != null)
				{
					// AlarmValue is only switched on here; absence leaves the previous value.
					this.SupportTodoType.AlarmValue = true;
				}

				dataField = profile.GetFieldInfo(Fieldtype.TASK_ALARM_TIME_TYPE);
				if (dataField != null)
				{
					string str = dataField.dataType;
					// Same parse rules as the D-day case: the dataType must be an exact
					// EnumProfileAlarmTimeType member name, or Enum.Parse throws out of
					// Initialize(device).
					this.SupportTodoType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)
					Enum.Parse(typeof(EnumProfileAlarmTimeType), str);

					if (this.SupportTodoType.ProfileAlarmTimeType == 
						EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE ||
						this.SupportTodoType.ProfileAlarmTimeType == 
						EnumProfileAlarmTimeType.ALARM_TIME_TYPE      ||
						this.SupportTodoType.ProfileAlarmTimeType == 
						EnumProfileAlarmTimeType.ALARM_TIME_LIST_TYPE_B||
						this.SupportTodoType.ProfileAlarmTimeType == 
						EnumProfileAlarmTimeType.ALARM_TIME_TYPE_B)
						{
							EnumInfo supportTaskAlarmTime = profile.GetEnumInfo(ENUM_INFO_TYPE, str);
							foreach (EnumElement element in supportTaskAlarmTime.elements)
							{
								AlarmInfoData data = new AlarmInfoData();
								data.Name = element.name;
								data.Value = element.value.ToString();
								data.Type = element.type;
							}
						}
					else if (this.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ALARM_TIME_BOOLEAN)
					{
						AlarmInfoData data = new AlarmInfoData();
						data.IsBooleanType = true;
					}

				}

                // Same presence rules as for D-days: date and time give DateTime, date only gives
                // DateOnly, time only gives TimeOnly, neither gives NotSupport.
                Kies.Interface.Device.DataFieldInfo alarmTimeDateField = profile.GetFieldInfo(Fieldtype.TASK_ALARM_DATE);
                Kies.Interface.Device.DataFieldInfo alarmTimeTimeField = profile.GetFieldInfo(Fieldtype.TASK_ALARM_TIME);
				if (alarmTimeDateField != null && alarmTimeTimeField != null) this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateTime;
                else if (alarmTimeDateField != null && alarmTimeTimeField == null) this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.DateOnly;
				else if (alarmTimeDateField == null && alarmTimeTimeField != null) this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.TimeOnly;
				else this.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.NotSupport;

				// Todo에서는 Sensitivity가 없는 것으로 바뀌었지만, Pims profile문서에 존재하는 항목이다.
				dataField = profile.GetFieldInfo(Fieldtype.TASK_SENSITIVITY);
				if (dataField != null)
				{
					// Sensitivity is switched on by the field's presence alone.
					this.SupportTodoType.Sensitivity = true;
					string str = dataField.dataType;
					if (str != null)
					{
						EnumInfo supportTaskPriority = profile.GetEnumInfo(TASK_ENUM_INFO_TYPE, str);
					}
				}
				dataField = profile.GetFieldInfo(Fieldtype.TASK_LUNAR);
				if (dataField != null)
				{
					// As with D-days, only a case-insensitive "TRUE" turns lunar on for tasks.
					if (dataField.value.ToUpperInvariant() == "TRUE")
						this.SupportTodoType.SuportLunar = true;
				}
			}
		}

		/// <summary>
		/// device profile정보로부터 지원하는 데이터 필드를 파싱탠다.
		/// </summary>
		/// <param name="profile"> device profile </param>
		/// <param name="strDataField"> 서브 패스 ex) appointment </param>
		/// <param name="supportType"> 지원 항목 </param>
		void GetProfileByDataField(IDeviceProfile profile, string strDataField, SupportType supportType)
		{
			// Every lookup below is scoped to the category sub path in strDataField. The results
			// fill only the given SupportType, apart from CodePage, which is shared by the whole
			// object. A trace line follows each field, so the last line logged names the last
			// field that finished.
			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField dataField : " + strDataField);
			// 분류
			DataFieldInfo dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_CATEGORY, strDataField);
			if (dataFieldInfo != null)
			{
				// Category support sets the shared CodePage from the field's charset and the
				// per-category byte limit from maxLength.
				supportType.Category = true;

				this.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
				supportType.CategoryMaxBytes = dataFieldInfo.maxLength;
			}
			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Category");
			// 시작일시
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_STARTDATETIME, strDataField);
			if (dataFieldInfo != null)
			{
				// Exact, case-sensitive dataType match, as in the task pass. Flags are only ever
				// set true, and they start false on the new SupportType built for each category.
				string str = dataFieldInfo.dataType;
				if (str == "Date")
				{
					supportType.StartDate = true;
				}
				else if (str == "Time")
				{
					supportType.StartTime = true;
				}
				else if (str == "DateTime")
				{
					supportType.StartDate = true;
					supportType.StartTime = true;
				}
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : StartDateTime");
			// 종료일시
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_ENDDATETIME, strDataField);
			if (dataFieldInfo != null)
			{
				string str = dataFieldInfo.dataType;
				if (str == "Date")
				{
					supportType.EndDate = true;
				}
				else if (str == "Time")
				{
					supportType.EndTime = true;
				}
				else if (str == "DateTime")
				{
                    supportType.EndDate = true;
				    supportType.EndTime = true;
				}
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : EndDateTime");
			// 제목
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_SUBJECT, strDataField);
			if (dataFieldInfo != null)
			{
				// Subject, location and content each overwrite CodePage in turn, so within one
				// category the content charset wins if it is present.
				supportType.Subject = true;

				this.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
				supportType.SubjectMaxBytes = dataFieldInfo.maxLength;
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Subject");
			// 장소
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_LOCATION, strDataField);
			if (dataFieldInfo != null)
			{
				supportType.Location = true;

				this.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
				supportType.LocationMaxBytes = dataFieldInfo.maxLength;
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Location");

			// 내용
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_CONTENT, strDataField);
			if (dataFieldInfo != null)
			{
				supportType.Content = true;

				this.CodePage = ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
				supportType.ContentMaxBytes = dataFieldInfo.maxLength;
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Content");
			// 하룻동안
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_ALLDAY, strDataField);
			if (dataFieldInfo != null)
			{
				// All-day support is decided by the field's presence alone.
				supportType.AllDay = true;
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : AllDay");
			// 상태
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_STATUS, strDataField);
			if (dataFieldInfo != null)
			{
				supportType.Status = true;
				string str = dataFieldInfo.dataType;
				if (str != null)
				{
					EnumInfo supportType_Status = profile.GetEnumInfo(ENUM_INFO_TYPE, str);
					if (supportType_Status != null)
					{
						// Every status enum element is copied into a DetailInfoData and appended
						// to StatusArray, whatever its name.
						foreach (EnumElement element in supportType_Status.elements)
						{
							DetailInfoData data = new DetailInfoData();
							data.Name = element.name;
							data.Value = element.value;
							data.Type = element.type;
							string type = element.name;
							switch (type)
							{
								case SupportStatus.FREE:
									break;
								case SupportStatus.TENTATIVE:
									break;
								case SupportStatus.BUSY:
									break;
								case SupportStatus.OUT_OF_OFFICE:
									break;
							}
							supportType.StatusArray.Add(data);
						}
					}
				}
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Status");
			// 보안
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_SENSITIVITY, strDataField);
			if (dataFieldInfo != null)
			{
				supportType.Sensitivity = true;

				string str = dataFieldInfo.dataType;
				if (str != null)
				{
					EnumInfo supportType_Sensitivity = profile.GetEnumInfo(ENUM_INFO_TYPE, str);
				}
			}
			
			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Sensitivity");
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_HOLIDAY, strDataField);
			if (dataFieldInfo != null)
			{
				// Holiday takes true for a case-insensitive "TRUE" and false for any other value.
				// It is untouched when the field is absent.
				if (dataFieldInfo.value.ToUpperInvariant() == "TRUE")
					supportType.Holiday = true;
				else
					supportType.Holiday = false;
			}
			
			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Holiday");
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_ALARM, strDataField);
			// Alarm is cleared first, so only the presence of the field for this category turns it
			// on.
			supportType.Alarm = false;
			if (dataFieldInfo != null)
			{
				supportType.Alarm = true;
				string str = dataFieldInfo.dataType;
				if (str != null)
				{
					EnumInfo supportType_Alarm = profile.GetEnumInfo(ENUM_INFO_TYPE, str);
				}
			}
			
			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm");
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_ALARM_VALUE, strDataField);
			if (dataFieldInfo != null)
			{
				supportType.AlarmValue = true;
			}
			
			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/Value");
            DataFieldInfo alarmTimeTypeField = profile.GetFieldInfo(Fieldtype.EVENT_ALARM_TIME_TYPE, strDataField);

			// Repeat parsing mirrors InitializeTask. Each repeat type name is appended to
			// RecurrenceTypesArray, its options enum sets flags on a RepeatSupportType, and
			// "Every" marks RecurrenceIsPattern.
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_REPEAT, strDataField);
			List<EnumElement> supportRepeatValue = new List<EnumElement>();
			supportType.Recurrence = false;
			if (dataFieldInfo != null)
			{
				supportType.Recurrence = true;
				// recurrence_type
				EnumInfo repeatTypeInfo = profile.GetEnumInfo(ENUM_INFO_TYPE, dataFieldInfo.dataType);
				foreach (EnumElement repeatTypeElement in repeatTypeInfo.elements)
				{
					if (repeatTypeElement != null)
					{
						string repeatType = repeatTypeElement.name;
						supportType.RecurrenceTypesArray.Add(repeatType);

						RepeatSupportType repeatSptType = new RepeatSupportType();

						EnumInfo reapeatValueType = profile.GetEnumInfo(ENUM_INFO_TYPE, repeatTypeElement.type);
						// If a repeat type has no options enum, its name stays in
						// RecurrenceTypesArray but no repeatInfoDictionary entry is added.
						if (reapeatValueType != null)
						{
							foreach (EnumElement repeatValueTypeElement in reapeatValueType.elements)
							{
								string type = repeatValueTypeElement.name;
								switch (type)
								{
									case "Every":
										repeatSptType.RecurrenceEvery = true;
										supportType.RecurrenceIsPattern = true;
										break;
									case "ExceptWeekends":
										repeatSptType.RecurrenceExceptWeekend = true;
										break;
									case "DayOfWeek":
										repeatSptType.RecurrenceDayOfWeek = true;
										break;
									case "Week":
										repeatSptType.RecurrenceWeek = true;
										break;
									case "Month":
										repeatSptType.RecurrenceMonth = true;
										break;
									case "Day":
										repeatSptType.RecurrenceDay = true;
										break;
									case "Date":
										repeatSptType.RecurrenceDate = true;
										break;
									case "ExpiryDate":
										repeatSptType.RecurrenceExpiryDate = true;
										break;
								}
							}
							// Dictionary.Add throws ArgumentException on a repeat type name seen
							// twice, which stops the whole Initialize(device) call.
							supportType.repeatInfoDictionary.Add(repeatType, repeatSptType);
						}
					}
				}
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Repeat");
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_ICON, strDataField);
			if (dataFieldInfo != null)
			{
				// The "NOTSUPPORT" marker is matched case-insensitively and skips icon parsing
				// entirely.
				if (dataFieldInfo.dataType.ToUpperInvariant() != "NOTSUPPORT")
				{
					string str = dataFieldInfo.dataType;

					EnumInfo iconInfo = profile.GetEnumInfo(ENUM_INFO_TYPE, str);
					if (iconInfo != null)
					{
						supportType.IsSupportIconType = true;

						foreach (EnumElement iconElement in iconInfo.elements)
						{
							// Names are upper-cased before matching the SupportIconType constants,
							// so only upper-case constants can match. An unlisted name sets no
							// flag but leaves IsSupportIconType true.
							switch (iconElement.name.ToUpperInvariant())
							{
								case SupportIconType.CALENDAR:
									supportType.IsSupportCalendarIcon = true;
									break;
								case SupportIconType.REDEXCLAMATIONMARK:
									supportType.IsSupportRedexclamationmark = true;
									break;
								case SupportIconType.GREENEXCLAMATIONMARK:
									supportType.IsSupportGreenexclamationmark = true;
									break;
								case SupportIconType.BLUEEXCLAMATIONMARK:
									supportType.IsSupportBlueexclamationmark = true;
									break;
								case SupportIconType.BOUQUET:
									supportType.IsSupportBouquet = true;
									break;
								case SupportIconType.CAR:
									supportType.IsSupportCar = true;
									break;
								case SupportIconType.HEART:
									supportType.IsSupportHeart = true;
									break;
								case SupportIconType.BEER:
									supportType.IsSupportBeer = true;
									break;
								case SupportIconType.START:
									supportType.IsSupportStart = true;
									break;
								case SupportIconType.BOOK:
									supportType.IsSupportBook = true;
									break;
								case SupportIconType.YELLOWFLOWER:
									supportType.IsSupportYellowflower = true;
									break;
								case SupportIconType.MILK:
									supportType.IsSupportMilk = true;
									break;
								case SupportIconType.BIRTHDAYCAKE:
									supportType.IsSupportbirthdaycake = true;
									break;
								case SupportIconType.PRESENTBOX:
									supportType.IsSupportPresentbox = true;
									break;
								case SupportIconType.REDBOUQUET:
									supportType.IsSupportRedbouquet = true;
									break;
								case SupportIconType.COCKTAIL:
									supportType.IsSupportCocktail = true;
									break;
								case SupportIconType.RABBIT:
									supportType.IsSupportRabbit = true;
									break;
								case SupportIconType.MONKEY:
									supportType.IsSupportMonkey = true;
									break;
								case SupportIconType.BEERBOTTLE:
									supportType.IsSupportBeerbottle = true;
									break;
								case SupportIconType.JOYSTICK:
									supportType.IsSupportJoystick = true;
									break;
							}
						}
					}
				}
			}

			Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Icon");
			dataFieldInfo = profile.GetFieldInfo(Fieldtype.EVENT_LUNAR, strDataField);
			if (dataFieldInfo != null)
			{
				// Lunar for a category is only switched on by a case-insensitive "TRUE".
				if (dataFieldInfo.value.ToUpperInvariant() == "TRUE")
					supportType.IsSupportLunar = true;
			}
		}

		AlarmInfoData GetAlarmInfoData(bool isBoolean, string name, string displayName, string value, string type)
		{
			// Packs the five arguments into a new AlarmInfoData and sets nothing else.
			AlarmInfoData data = new AlarmInfoData();

			data.IsBooleanType = isBoolean;
			data.Name = name;
			data.DisplayName = displayName;
			data.Value = value;
			data.Type = type;

			return data;
		}

		/// <summary>
		/// 지원항목 체크
		/// </summary>
		/// <param name="profile"> device profile </param>
		/// <param name="subPath"> 서브 패스 ex) appointment </param>
		/// <returns></returns>
		bool CheckSupportField(IDeviceProfile profile, string subPath)
		{
			// A category counts as supported unless its support field exists and reads "false" in
			// any casing. For example, "False" gives false, while "no" or a missing field gives
			// true.
			DataFieldInfo profileValue = profile.GetFieldInfo(Fieldtype.EVENT_SUPPORT, subPath);
			if (profileValue != null)
			{
				if (profileValue.value.ToLowerInvariant() == "false")
				{
					return false;
				}
			}
			else
			{
				return true;
			}

			return true;
		}
	}
}
