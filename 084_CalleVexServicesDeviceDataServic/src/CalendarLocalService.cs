/*
 * Loads and saves one calendar data set for a local file on background threads. The reader is
 * chosen by file extension: an encrypted XML container (.ssc), three kinds of database table
 * (.nsf/.ntf/.naf), or a legacy import (.dif). Every reader fills the single shared _data
 * collection that GetItems hands out. RequestLoadData and RequestSaveData check the inherited
 * State, start a worker thread and set State, and the worker reports its outcome by setting State
 * again. After loading, the service describes what the calendar supports (fields, alarm choices,
 * recurrence labels, icons), either from a built-in default set or from a device profile XML found
 * by model name. Saving writes only .ssc files: _data is serialized to XML and passed with a
 * version/password header to StreamCrypto.
 */
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Xml.Serialization;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	/// <summary>
	/// Keeps one in-memory CalendarItems per file path; the base class provides the file path,
	/// State, the reset event and the event-args slot that these methods use.
	/// </summary>
	public class CalendarLocalService : PimsLocalServiceBase
	{
		private const string _rgbKey = "<encryption-key>";

		private const string _rgbIV = "<encryption-iv>";

		/// <summary>
		/// The one collection shared by the load threads, the save thread and GetItems. Only the
		/// four-argument constructor creates it; with the three-argument constructor it stays null
		/// until RequestSaveData assigns a clone.
		/// </summary>
		private CalendarItems _data;

		private string _guestDBPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\Guest.dat";

		/// <summary>
		/// Written into the header of every saved .ssc file and compared with the header on load; a
		/// file whose header carries any other version is loaded with the default capability set
		/// instead of the capabilities stored in it.
		/// </summary>
		private string _currentDBVersion = "Version:1.15;";

		/// <summary>
		/// Passed as the third HeaderData argument when an .ssc file is written.
		/// </summary>
		private string _superKey = "<super-key>";

		/// <summary>
		/// Leaves _data unassigned, so loading through an instance built this way has no collection
		/// to fill.
		/// </summary>
		public CalendarLocalService(string filePath, string modelName, OnStateChanged stateChanged)
			: base(filePath, modelName, stateChanged)
		{
		}

		/// <summary>
		/// The password is kept in InputPassword, which LoadSSCThread compares with a file's stored
		/// password and SaveSSCFile writes into the new header.
		/// </summary>
		public CalendarLocalService(string filePath, string modelName, OnStateChanged stateChanged, string password)
			: this(filePath, modelName, stateChanged)
		{
			base.InputPassword = password;
			this._data = new CalendarItems();
		}

		/// <summary>
		/// Returns the live collection, not a copy; the worker threads clear and refill this same
		/// object, so a caller reading it while State is Loading can see partial content.
		/// </summary>
		public override object GetItems()
		{
			return this._data;
		}

		/// <summary>
		/// Refuses to start while a load or save is in progress (asserting in debug builds and
		/// returning). Otherwise it resets the event, starts the worker and only then sets State to
		/// Loading.
		/// </summary>
		public override void RequestLoadData()
		{
			if (base.State == ServiceState.Loading || base.State == ServiceState.Saving)
			{
				Trace.Assert(condition: false, "Exceptional case");
				return;
			}
			// A background thread does not keep the process alive if the application exits while
			// the file is being read.
			Thread thread = new Thread(LoadFileThread);
			thread.IsBackground = true;
			// The event is reset before the thread starts; if the worker runs before State has
			// become Loading it waits on this event for at most 10 seconds, giving this method
			// time to set the state.
			base._autoResetEvent.Reset();
			thread.Start();
			base.State = ServiceState.Loading;
		}

		/// <summary>
		/// Worker for RequestLoadData: clears the previous items, dispatches to the reader matching
		/// the extension and publishes the result through State. Every failure, including an
		/// unknown extension, ends in State Failed.
		/// </summary>
		private void LoadFileThread()
		{
			// Clearing first makes a reload replace the previous contents instead of appending to
			// them.
			_data.Items.Clear();
			if (base.State != ServiceState.Loading)
			{
				// Covers the case where this thread runs before RequestLoadData has set State to
				// Loading; after the 10-second timeout it continues regardless.
				_autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
			}
			FileInfo fileInfo = new FileInfo(base._filePath);
			ServiceState serviceState = default(ServiceState);
			try
			{
				// Only the .ssc branch turns this back on, since .ssc is the only format
				// SaveFileThread writes back.
				SaveButtonActive = false;
				// Extensions are compared lower-cased, so ".SSC" and ".ssc" take the same branch.
				if (fileInfo.Extension.ToLower() == ".ssc")
				{
					SaveButtonActive = true;
					serviceState = LoadSSCThread();
				}
				else if (fileInfo.Extension.ToLower() == ".nsf")
				{
					// The three database extensions share one reader; the extension only selects
					// which table is read.
					serviceState = LoadNPSFileThread(CalendarEnumType.CALENDARTYPE_SCHEDULE);
				}
				else if (fileInfo.Extension.ToLower() == ".ntf")
				{
					serviceState = LoadNPSFileThread(CalendarEnumType.CALENDARTYPE_TODO);
				}
				else if (fileInfo.Extension.ToLower() == ".naf")
				{
					serviceState = LoadNPSFileThread(CalendarEnumType.CALENDARTYPE_DDAY);
				}
				else
				{
					// Any extension other than the five handled ones throws here, and the catch
					// below turns that into Failed.
					if (!(fileInfo.Extension.ToLower() == ".dif"))
					{
						throw new InvalidDataException();
					}
					// This reader returns nothing, so serviceState keeps its default value and the
					// state below becomes Loaded unless the reader throws.
					LoadDIFThread();
				}
				// A reader result equal to the enum's zero value falls back to Loaded; any other
				// result, such as Failed or RequestPassword, is published as returned.
				if (serviceState != 0)
				{
					base.State = serviceState;
				}
				else
				{
					base.State = ServiceState.Loaded;
				}
			}
			catch
			{
				// Exceptions from every reader end here; LoadDIFThread has no handler of its own,
				// so its failures arrive only through this catch.
				base.State = ServiceState.Failed;
			}
		}

		/// <summary>
		/// Checks permissions on the calling thread and returns a reason at once; OK means the save
		/// thread was started, and the final outcome arrives later as State Saved or Failed. While
		/// a load or save is running it asserts and returns the enum's default value.
		/// </summary>
		public override SaveFailReason RequestSaveData(object obj)
		{
			if (base.State == ServiceState.Loading || base.State == ServiceState.Saving)
			{
				Trace.Assert(condition: false, "Exceptional case");
				return default(SaveFailReason);
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(base._filePath);
			// For an existing target, protected access rules (inheritance from the parent blocked)
			// or the read-only flag stop the save before any thread is started.
			if (Directory.Exists(base._filePath) || File.Exists(base._filePath))
			{
				DirectorySecurity accessControl = directoryInfo.GetAccessControl();
				if (accessControl.AreAccessRulesProtected)
				{
					return SaveFailReason.SeucrityCommitFail;
				}
				FileInfo fileInfo = new FileInfo(base._filePath);
				if (fileInfo.IsReadOnly)
				{
					return SaveFailReason.ReadonlyCommitFail;
				}
			}
			else
			{
				// For a target that does not exist yet, the parent folder's attributes and access
				// rules are checked instead.
				FileInfo fileInfo = new FileInfo(base._filePath);
				if (fileInfo.Directory.Attributes == FileAttributes.ReadOnly)
				{
					return SaveFailReason.ReadonlyCommitFail;
				}
				directoryInfo = new DirectoryInfo(fileInfo.Directory.FullName);
				DirectorySecurity accessControl = directoryInfo.GetAccessControl();
				if (accessControl.AreAccessRulesProtected)
				{
					return SaveFailReason.SeucrityCommitFail;
				}
			}
			// The caller's object is cloned so that edits made after this call do not reach the
			// save thread. An argument that is not a CalendarItems becomes null through "as" and
			// the Clone call throws here, on the calling thread.
			_data = (obj as CalendarItems).Clone() as CalendarItems;
			Thread thread = new Thread(SaveFileThread);
			thread.IsBackground = true;
			// Same order as RequestLoadData: reset the event, start the worker, then set State so
			// the worker's wait can end.
			_autoResetEvent.Reset();
			thread.Start();
			base.State = ServiceState.Saving;
			return SaveFailReason.OK;
		}

		/// <summary>
		/// Reads an .ssc container: opens StreamCrypto, reads its header, deserializes the XML
		/// body, copies metadata and capabilities into _data and then appends the items. Returns
		/// RequestPassword when a stored password does not match, Failed on any exception,
		/// otherwise Loaded.
		/// </summary>
		private ServiceState LoadSSCThread()
		{
			StreamCrypto streamCrypto = null;
			try
			{
				streamCrypto = new StreamCrypto(base._filePath);
				streamCrypto.Initialize();
				HeaderData headerData = streamCrypto.GetHeaderData();
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(CalendarItems));
				// The decrypted stream from StreamCrypto is deserialized as CalendarItems, the
				// same type SaveSSCFile serializes.
				CalendarItems calendarItems = (CalendarItems)xmlSerializer.Deserialize(streamCrypto.LoadStream());
				// The profile path stored in the file is resolved now; GetDeviceProfileFromFile
				// returns null when that file is absent, which selects the fallbacks further down.
				IDeviceProfile deviceProfileFromFile = GetDeviceProfileFromFile(calendarItems.GetProfileContent());
				// Items are cleared and ModelName copied before the password check, so a
				// RequestPassword result leaves _data empty apart from the model name.
				_data.Items.Clear();
				_data.ModelName = calendarItems.ModelName;
				if (headerData.version == _currentDBVersion)
				{
					// A non-empty stored password must equal InputPassword exactly. Example:
					// stored "abc" with InputPassword null or "ABC" returns RequestPassword;
					// InputPassword "abc" continues loading.
					if (!string.IsNullOrEmpty(headerData.password) && (base.InputPassword == null || base.InputPassword != headerData.password))
					{
						ServiceEventArgs serviceEventArgs = new ServiceEventArgs();
						serviceEventArgs.Password = headerData.password;
						// The expected password is placed in the inherited event-args slot before
						// returning RequestPassword.
						base._eventArgs = serviceEventArgs;
						return ServiceState.RequestPassword;
					}
					_data.SerialNumber = calendarItems.SerialNumber;
					_data.CodePage = calendarItems.CodePage;
					_data.EventDiscMaxBytes = calendarItems.EventDiscMaxBytes;
					_data.DDayDiscMaxBytes = calendarItems.DDayDiscMaxBytes;
					_data.TodoDiscMaxBytes = calendarItems.TodoDiscMaxBytes;
					_data.IsSupportEvent = calendarItems.IsSupportEvent;
					_data.IsSupportTask = calendarItems.IsSupportTask;
					_data.IsSupportDDay = calendarItems.IsSupportDDay;
					_data.IsSupportLunar = calendarItems.IsSupportLunar;
					_data.IsSuperSet = calendarItems.IsSuperSet;
					_data.IsSupportMultiAccount = calendarItems.IsSupportMultiAccount;
					_data.Platform = calendarItems.Platform;
					_data.ProfileContent = calendarItems.ProfileContent;
					if (deviceProfileFromFile == null)
					{
						if (_data.IsSuperSet)
						{
							DefaultSupportSetting();
						}
						else
						{
							_data.SupportDataFields = calendarItems.SupportDataFields;
							_data.SupportTodoType = calendarItems.SupportTodoType;
							_data.SupportDDayType = calendarItems.SupportDDayType;
						}
					}
					else
					{
						GetProfileFromFile(deviceProfileFromFile);
					}
				}
				else
				{
					// A header with another version keeps the items but marks the data as superset
					// and rebuilds the default capabilities, ignoring what the file stored.
					_data.IsSuperSet = true;
					DefaultSupportSetting();
				}
				// Runs on the deserialized set before its items are moved, so the items arrive in
				// _data already in that cleared state.
				calendarItems.ClearFlags();
				foreach (CalendarItem item in calendarItems.Items)
				{
					_data.AddItem(item);
				}
				// The sync flag is copied last, after all items have been added.
				_data.IsSynced = calendarItems.IsSynced;
				streamCrypto.Close();
			}
			catch (Exception ex)
			{
				// The stream is closed on failure too, and Failed is returned so LoadFileThread
				// publishes it.
				streamCrypto.Close();
				Trace.WriteLine(ex.StackTrace);
				return ServiceState.Failed;
			}
			return ServiceState.Loaded;
		}

		/// <summary>
		/// Reads one table through CalendarDBHandler, appends its items to _data and always applies
		/// the default superset capabilities, because these database files carry no capability
		/// description.
		/// </summary>
		private ServiceState LoadNPSFileThread(CalendarEnumType type)
		{
			try
			{
				CalendarDBHandler calendarDBHandler = new CalendarDBHandler(null, true);
				string sourceFileName = _filePath;
				calendarDBHandler.OpenDB(sourceFileName);
				// These initial values equal the schedule case; the switch below sets them for
				// every accepted type.
				string appName = "Calendar";
				string tableName = "CALENDAR_EVENT";
				switch (type)
				{
				case CalendarEnumType.CALENDARTYPE_SCHEDULE:
					appName = "Calendar";
					tableName = "CALENDAR_EVENT";
					break;
				case CalendarEnumType.CALENDARTYPE_TODO:
					appName = "TASK";
					tableName = "TASK";
					break;
				case CalendarEnumType.CALENDARTYPE_DDAY:
					appName = "Dday";
					tableName = "DDAY";
					break;
				// Any other type returns Failed before anything is read.
				default:
					return ServiceState.Failed;
				}
				// The handler's result is cast with "as", so a result of another type is treated
				// like a missing result.
				CalendarItems value = calendarDBHandler.readCalendarDataFromTable(appName, tableName) as CalendarItems;
				if (value != null)
				{
					foreach (CalendarItem item in value.Items)
					{
						_data.AddItem(item);
					}
				}
				calendarDBHandler.CloseDB();
				// Defaults are applied even when the read returned nothing; in that case the
				// method still returns Failed below.
				_data.IsSuperSet = true;
				DefaultSupportSetting();
				if (value == null)
				{
					return ServiceState.Failed;
				}
				return ServiceState.Loaded;
			}
			catch (Exception ex)
			{
				// Exceptions are logged and reported as Failed, so LoadFileThread never sees them.
				ExecptionLog(ex.Message, ex.StackTrace);
				return ServiceState.Failed;
			}
		}

		private void LoadDIFThread()
		{
			ImportPrePIMSData importPrePIMSData = new ImportPrePIMSData(base._filePath);
			List<object> list = new List<object>();
			importPrePIMSData.LoadPMPFile(PIMSType.PIMS_SCHEDULER, list);
			importPrePIMSData.LoadPMPFile(PIMSType.PIMS_TODO, list);
			// The foreach casts each element to CalendarItem, so an element of another type throws
			// InvalidCastException and the load ends as Failed.
			foreach (CalendarItem item in list)
			{
				_data.AddItem(item);
			}
			_data.IsSuperSet = true;
			DefaultSupportSetting();
		}

		private void DefaultSupportSetting()
		{
			if (_data != null)
			{
				_data.IsSupportEvent = true;
				_data.IsSupportTask = true;
				_data.IsSupportDDay = true;
				_data.IsSupportLunar = true;
				// One SupportType instance is built here and handed to every schedule wrapper
				// below, so all schedule categories share, and would all see changes to, the same
				// settings.
				SupportType supportType = new SupportType();
				supportType.StartDate = true;
				supportType.StartTime = true;
				supportType.EndDate = true;
				supportType.EndTime = true;
				// Status and Sensitivity are set false here and true again further down, so both
				// end up true.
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
				supportType.Status = true;
				supportType.Sensitivity = true;
				supportType.IsSupportCalendarIcon = true;
				supportType.IsSupportRedexclamationmark = true;
				supportType.IsSupportGreenexclamationmark = true;
				supportType.IsSupportBlueexclamationmark = true;
				supportType.IsSupportBouquet = true;
				supportType.IsSupportCar = true;
				supportType.IsSupportHeart = true;
				supportType.IsSupportBeer = true;
				supportType.IsSupportStart = true;
				supportType.IsSupportBook = true;
				supportType.IsSupportYellowflower = true;
				supportType.IsSupportMilk = true;
				supportType.IsSupportbirthdaycake = true;
				supportType.IsSupportPresentbox = true;
				supportType.IsSupportRedbouquet = true;
				supportType.IsSupportCocktail = true;
				supportType.IsSupportRabbit = true;
				supportType.IsSupportMonkey = true;
				supportType.IsSupportBeerbottle = true;
				supportType.IsSupportJoystick = true;
				// Each status entry pairs a fixed Name, used as the key, with a localized
				// DisplayName for the UI.
				DetailInfoData statusFree = new DetailInfoData();
				statusFree.Name = "Free";
				statusFree.DisplayName = Res.SCH_Status_Free;
				supportType.StatusArray.Add(statusFree);
				DetailInfoData statusTentative = new DetailInfoData();
				statusTentative.Name = "Tentative";
				statusTentative.DisplayName = Res.SCH_Status_Tentative;
				supportType.StatusArray.Add(statusTentative);
				DetailInfoData statusBusy = new DetailInfoData();
				statusBusy.Name = "Busy";
				statusBusy.DisplayName = Res.SCH_Status_Busy;
				supportType.StatusArray.Add(statusBusy);
				DetailInfoData statusOutOfOffice = new DetailInfoData();
				statusOutOfOffice.Name = "OutofOffice";
				statusOutOfOffice.DisplayName = Res.SCH_Status_OutOfOffice;
				supportType.StatusArray.Add(statusOutOfOffice);
				DetailInfoData sensitivityNone = new DetailInfoData();
				sensitivityNone.Name = "None";
				sensitivityNone.DisplayName = Res.SCH_MainWnd_None;
				DetailInfoData sensitivityNormal = new DetailInfoData();
				sensitivityNormal.Name = "Normal";
				sensitivityNormal.DisplayName = Res.SCH_Todo_Normal;
				DetailInfoData sensitivityPersonal = new DetailInfoData();
				sensitivityPersonal.Name = "Personal";
				sensitivityPersonal.DisplayName = Res.SCH_Todo_Personal;
				DetailInfoData sensitivityPrivate = new DetailInfoData();
				sensitivityPrivate.Name = "Private";
				sensitivityPrivate.DisplayName = Res.SCH_Todo_Private;
				DetailInfoData sensitivityConfidential = new DetailInfoData();
				sensitivityConfidential.Name = "Confidential";
				sensitivityConfidential.DisplayName = Res.SCH_Todo_Contidential;
				supportType.SensitivityArray.Add(sensitivityNone);
				supportType.SensitivityArray.Add(sensitivityNormal);
				supportType.SensitivityArray.Add(sensitivityPersonal);
				supportType.SensitivityArray.Add(sensitivityPrivate);
				supportType.SensitivityArray.Add(sensitivityConfidential);
				supportType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.OnBefore;
				List<AlarmInfoData> alarmInfos = new List<AlarmInfoData>();
				// Arguments are: not boolean, list index as Name, label, amount as Value and unit
				// as Type. Example: the third entry has Name "2", Value "1", Type "Day", and a
				// label of "1", the localized day word and the localized "before" word.
				alarmInfos.Add(ReturnAlarmInfoData(booleanType: false, "0", Res.SCH_MainWnd_None, "None", "None"));
				alarmInfos.Add(ReturnAlarmInfoData(booleanType: false, "1", Res.SCH_Recurrence_AtTheDay, "0", "OnTime"));
				alarmInfos.Add(ReturnAlarmInfoData(booleanType: false, "2", "1 " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before, "1", "Day"));
				alarmInfos.Add(ReturnAlarmInfoData(booleanType: false, "3", "3 " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before, "3", "Day"));
				alarmInfos.Add(ReturnAlarmInfoData(booleanType: false, "4", "7 " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before, "7", "Day"));
				supportType.AlarmInfoDatas = alarmInfos;
				supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.BothAll;
				supportType.Recurrence = true;
				supportType.RecurrenceIsPattern = true;
				// Eight localized recurrence labels, used both as the displayed choices and as
				// keys in repeatInfoDictionary.
				List<string> recurrenceTypes = new List<string>();
				recurrenceTypes.Add(Res.SCH_MainWnd_Repeat_Off);
				recurrenceTypes.Add(Res.SCH_MainWnd_Repeat_EveryDay);
				recurrenceTypes.Add(Res.SCH_MainWnd_Repeat_EveryWeek);
				recurrenceTypes.Add(Res.SCH_MainWnd_Repeat_EveryTwoWeeks);
				recurrenceTypes.Add(Res.SCH_MainWnd_Repeat_EveryMonth);
				recurrenceTypes.Add(Res.SCH_EveryHundred);
				recurrenceTypes.Add(Res.SCH_MainWnd_Repeat_EveryYear);
				recurrenceTypes.Add(Res.SCH_PatternEdit);
				supportType.RecurrenceTypesArray = recurrenceTypes;
				RepeatSupportType repeatSupportType = new RepeatSupportType();
				repeatSupportType.RecurrenceExpiryDate = true;
				repeatSupportType.RecurrenceNoEndDate = true;
				foreach (string recurrenceType in recurrenceTypes)
				{
					supportType.repeatInfoDictionary.Add(recurrenceType, repeatSupportType);
				}
				// 1200 is the Windows code-page number for UTF-16 little-endian.
				_data.CodePage = 1200;
				_data.EventDiscMaxBytes = 0;
				_data.TodoDiscMaxBytes = 0;
				_data.DDayDiscMaxBytes = 0;
				// Adds the schedule categories offered for superset data; each wrapper pairs a
				// localized label with a ScheduleEnumType and the shared supportType.
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.SCHTYPE_SCHEDULE, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Work, ScheduleEnumType.SCHTYPE_BUSINESS, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Appointment, ScheduleEnumType.SCHTYPE_APPOINTMENT, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Important, ScheduleEnumType.SCHTYPE_IMPORTANT, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Individual, ScheduleEnumType.Personal, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Habit, ScheduleEnumType.Lesson, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.SCHTYPE_SCHEDULE, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Anniversary, ScheduleEnumType.SCHTYPE_ANNIVERSARY, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Holiday, ScheduleEnumType.SCHTYPE_HOLIDAY, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Special, ScheduleEnumType.SCHTYPE_SPECIALOCCASION, supportType));
				_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Other, ScheduleEnumType.SCHTYPE_MISCELLANEOUS, supportType));
				_data.SupportTodoType.StartDate = true;
				_data.SupportTodoType.StartTime = true;
				_data.SupportTodoType.EndDate = true;
				_data.SupportTodoType.EndTime = true;
				_data.SupportTodoType.Category = false;
				_data.SupportTodoType.Title = true;
				_data.SupportTodoType.TitleMaxBytes = 0;
				_data.SupportTodoType.Content = true;
				_data.SupportTodoType.ContentMaxBytes = 0;
				_data.SupportTodoType.Priority = true;
				_data.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_High);
				_data.SupportTodoType.ProrityArray.Add(Res.VEW_QUALITY_MIDDLE);
				_data.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_Low);
				_data.SupportTodoType.Sensitivity = true;
				_data.SupportTodoType.SensitivityArray.Add(sensitivityNone);
				_data.SupportTodoType.SensitivityArray.Add(sensitivityNormal);
				_data.SupportTodoType.SensitivityArray.Add(sensitivityPersonal);
				_data.SupportTodoType.SensitivityArray.Add(sensitivityPrivate);
				_data.SupportTodoType.SensitivityArray.Add(sensitivityConfidential);
				_data.SupportTodoType.Alarm = true;
				_data.SupportTodoType.AlarmValue = false;
				_data.SupportTodoType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.OnBefore;
				_data.SupportTodoType.AlarmInfoDatas = alarmInfos;
				_data.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.BothAll;
				_data.SupportTodoType.Recurrence = true;
				_data.SupportTodoType.RecurrenceTypesArray = recurrenceTypes;
				foreach (string recurrenceType in recurrenceTypes)
				{
					_data.SupportTodoType.repeatInfoDictionary.Add(recurrenceType, repeatSupportType);
				}
				// D-day settings: content, begin and end date, and alarms using the shared alarm
				// list, with BeforeOnTime as the alarm time type.
				_data.SupportDDayType.Content = true;
				_data.SupportDDayType.ContentMaxBytes = 0;
				_data.SupportDDayType.BeginDate = true;
				_data.SupportDDayType.EndDate = true;
				_data.SupportDDayType.Alarm = true;
				_data.SupportDDayType.ProfileAlarmTimeType = EnumProfileAlarmTimeType.BeforeOnTime;
				_data.SupportDDayType.AlarmInfoDatas = alarmInfos;
				_data.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.BothAll;
			}
		}

		/// <summary>
		/// Builds one AlarmInfoData from its five parts; used only by DefaultSupportSetting.
		/// </summary>
		private AlarmInfoData ReturnAlarmInfoData(bool booleanType, string name, string displayName, string value, string type)
		{
			AlarmInfoData alarmInfoData = new AlarmInfoData();
			alarmInfoData.IsBooleanType = booleanType;
			alarmInfoData.Name = name;
			alarmInfoData.DisplayName = displayName;
			alarmInfoData.Value = value;
			alarmInfoData.Type = type;
			return alarmInfoData;
		}

		/// <summary>
		/// Worker for RequestSaveData. Only .ssc targets are written; for any other extension
		/// nothing is written and the state still becomes Saved.
		/// </summary>
		private void SaveFileThread()
		{
			if (base.State != ServiceState.Saving)
			{
				// Same guard as the load worker: waits at most 10 seconds for RequestSaveData to
				// set State to Saving.
				_autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
			}
			FileInfo fileInfo = new FileInfo(base._filePath);
			try
			{
				if (fileInfo.Extension.ToLower() == ".ssc")
				{
					SaveButtonActive = true;
					SaveSSCFile();
				}
				base.State = ServiceState.Saved;
			}
			catch
			{
				// Every exception is reported with the error reason NotFound, whatever its cause.
				ServiceEventArgs serviceEventArgs = new ServiceEventArgs();
				serviceEventArgs.err = SerivceErrorReason.NotFound;
				base._eventArgs = serviceEventArgs;
				// PrevState records the state before the switch to Failed, normally Saving.
				serviceEventArgs.PrevState = base.State;
				base.State = ServiceState.Failed;
			}
		}

		/// <summary>
		/// Returns the last backslash-separated segment of a path. Examples: "C:\Data\cal.ssc"
		/// gives "cal.ssc"; "C:\Data\" gives "Data" because empty segments are dropped; a path
		/// using forward slashes is returned whole; null or "" gives "".
		/// </summary>
		public string GetFileNameWithExt(string filename)
		{
			if (filename == null || filename == "")
			{
				return "";
			}
			char[] separator = new char[1]
			{
				'\\'
			};
			string[] pathParts = filename.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			string result = "";
			if (pathParts.Length > 0)
			{
				result = pathParts[pathParts.Length - 1];
			}
			return result;
		}

		/// <summary>
		/// Serializes _data to XML in memory and has StreamCrypto write it with a header of the
		/// current version, InputPassword and the super key. A false result from StreamCrypto is
		/// turned into an exception so that SaveFileThread reports Failed.
		/// </summary>
		private void SaveSSCFile()
		{
			MemoryStream memoryStream = new MemoryStream();
			// Every item is marked saved before serialization so the flag is stored in the file.
			foreach (CalendarItem item in _data.Items)
			{
				item.IsSaved = true;
			}
			// The stored Name is the file name with extension, taken from the target path.
			_data.Name = GetFileNameWithExt(_filePath);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(CalendarItems));
			xmlSerializer.Serialize(memoryStream, _data);
			StreamCrypto streamCrypto = new StreamCrypto(_filePath);
			HeaderData headerData = new HeaderData(_currentDBVersion, base.InputPassword, _superKey, null);
			new FileInfo(_filePath);
			// Both streams are closed before throwing, so a failed write does not leave them open.
			if (!streamCrypto.SaveToFileStream(headerData, memoryStream))
			{
				streamCrypto.Close();
				memoryStream.Close();
				throw new InvalidDataException();
			}
			streamCrypto.Close();
			memoryStream.Close();
		}

		/// <summary>
		/// Same as the two-argument overload with the existence check enabled.
		/// </summary>
		public static string GetDeviceProfileFilePath(string modelName)
		{
			return GetDeviceProfileFilePath(modelName, doCheckExist: true);
		}

		/// <summary>
		/// Builds the calendar profile path under the common application-data folder: a Cache
		/// folder first, then a Static folder. An empty model name returns "", while a profile
		/// found in neither place returns null, so callers must handle both.
		/// </summary>
		public static string GetDeviceProfileFilePath(string modelName, bool doCheckExist)
		{
			if (modelName == null || modelName.Length == 0)
			{
				return "";
			}
			string result = null;
			string validModelName = modelName;
			// ToString on an enum member yields the member's name, so the file is named after
			// PROFILECATEGORY_DEVICE_CALENDAR.
			string categoryName = PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_CALENDAR.ToString();
			// Model-name suffixes are stripped before building the path, so "ABC(SIM1)" and "ABC"
			// share one profile folder.
			validModelName = GetValidModelName(modelName);
			string modelFolder = "";
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			string profilePath = folderPath + "\\Quavilor\\DeviceProfile\\Cache\\";
			profilePath += validModelName;
			modelFolder = profilePath;
			profilePath += "\\";
			profilePath += categoryName;
			profilePath += ".xml";
			// With doCheckExist false the cache path is returned without checking that the file
			// exists.
			if (File.Exists(profilePath) || !doCheckExist)
			{
				// If the model has no cache folder at all, the Static path is returned instead,
				// still without checking that file.
				if (!Directory.Exists(modelFolder))
				{
					profilePath = profilePath.Replace("Cache\\", "Static\\");
				}
				return profilePath;
			}
			// The cached profile is absent: the Static copy is used only if it exists, otherwise
			// null is returned.
			profilePath = profilePath.Replace("Cache\\", "Static\\");
			if (File.Exists(profilePath))
			{
				result = profilePath;
			}
			return result;
		}

		/// <summary>
		/// Removes "()", "(SIM)", "(SIM1)" and "(SIM2)" wherever they occur. Example: "ABC(SIM2)"
		/// gives "ABC"; "ABC (SIM)" gives "ABC " with the space kept.
		/// </summary>
		private static string GetValidModelName(string inputPath)
		{
			string text = inputPath;
			text = text.Replace("()", "");
			text = text.Replace("(SIM)", "");
			text = text.Replace("(SIM1)", "");
			text = text.Replace("(SIM2)", "");
			return text;
		}

		/// <summary>
		/// Returns null when the file does not exist; otherwise it asks the IDeviceManagement
		/// service registered with ServiceManager to parse the file, and returns whatever profile
		/// that call produces, which may also be null.
		/// </summary>
		public static IDeviceProfile GetDeviceProfileFromFile(string filePath)
		{
			if (!File.Exists(filePath))
			{
				return null;
			}
			IDeviceProfile result = null;
			IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
			deviceManagement.GetDeviceProfile(-1, filePath, out result);
			return result;
		}

		public void GetProfileFromFile(IDeviceProfile profile)
		{
			try
			{
				if (profile != null)
				{
					DataFieldInfo fieldInfo = profile.GetFieldInfo(589824);
					if (fieldInfo != null)
					{
						// A missing field leaves EventMaxCount unchanged; a value that is not an
						// integer becomes 0. Example: "500" gives 500, "abc" gives 0.
						_data.EventMaxCount = ((!int.TryParse(fieldInfo.value, out int result)) ? new int() : result);
					}
					fieldInfo = profile.GetFieldInfo(589914);
					if (fieldInfo != null)
					{
						// Compared case-insensitively with "TRUE"; any other text, or a missing
						// field, means false.
						_data.IsSupportLunar = (fieldInfo.value.ToUpper() == "TRUE");
					}
					else
					{
						_data.IsSupportLunar = false;
					}
					fieldInfo = profile.GetFieldInfo(589915);
					if (fieldInfo != null)
					{
						_data.IsSupportDynamicEndDate = (fieldInfo.value.ToUpper() == "TRUE");
					}
					else
					{
						_data.IsSupportDynamicEndDate = false;
					}
					fieldInfo = profile.GetFieldInfo(589922);
					// Only the presence of this field counts; its value is not read.
					_data.IsSupportMultiAccount = (fieldInfo != null);
					for (int num = _data.SupportDataFields.Count - 1; num >= 0; num--)
					{
						_data.SupportDataFields.RemoveAt(num);
					}
					_data.SupportDataFields = new List<SupportDataFieldWrapper>();
					_data.SupportDDayType = new SupportDDayType();
					_data.SupportTodoType = new SupportTodoType();
					// A category is added only when the profile lists its item and
					// CheckSupportField does not report an explicit "false". The order of these
					// blocks sets the order of SupportDataFields.
					if (profile.CheckItem(589854) && CheckSupportField(profile, "Schedule"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Schedule", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Scheduler, ScheduleEnumType.SCHTYPE_SCHEDULE, supportType));
					}
					if (profile.CheckItem(589858) && CheckSupportField(profile, "Appointment"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Appointment", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Appointment, ScheduleEnumType.SCHTYPE_APPOINTMENT, supportType));
					}
					if (profile.CheckItem(589856) && CheckSupportField(profile, "Miscellaneous"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Miscellaneous", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Other, ScheduleEnumType.SCHTYPE_MISCELLANEOUS, supportType));
					}
					if (profile.CheckItem(589855) && CheckSupportField(profile, "Anniversary"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Anniversary", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Anniversary, ScheduleEnumType.SCHTYPE_ANNIVERSARY, supportType));
					}
					if (profile.CheckItem(589859) && CheckSupportField(profile, "Business"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Business", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Work, ScheduleEnumType.SCHTYPE_BUSINESS, supportType));
					}
					if (profile.CheckItem(589860) && CheckSupportField(profile, "BussinessTrip"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "BussinessTrip", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_TraverlForWork, ScheduleEnumType.SCHTYPE_BUSINESSTRIP, supportType));
					}
					if (profile.CheckItem(589861) && CheckSupportField(profile, "Birthday"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Birthday", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Birthday, ScheduleEnumType.SCHTYPE_BIRTHDAY, supportType));
					}
					if (profile.CheckItem(589862) && CheckSupportField(profile, "Crammer"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Crammer", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Arcademy, ScheduleEnumType.Cramschool, supportType));
					}
					if (profile.CheckItem(589863) && CheckSupportField(profile, "Circle"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Circle", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Circle, ScheduleEnumType.SCHTYPE_CIRCLE, supportType));
					}
					if (profile.CheckItem(589864) && CheckSupportField(profile, "Club"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Club", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_BigFamily, ScheduleEnumType.SCHTYPE_CLUB, supportType));
					}
					if (profile.CheckItem(589865) && CheckSupportField(profile, "Drive"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Drive", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Driver, ScheduleEnumType.DrivingTest, supportType));
					}
					if (profile.CheckItem(589866) && CheckSupportField(profile, "Dinner"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Dinner", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Dinner, ScheduleEnumType.SCHTYPE_DINNER, supportType));
					}
					if (profile.CheckItem(589867) && CheckSupportField(profile, "Education"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Education", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_School, ScheduleEnumType.Education, supportType));
					}
					if (profile.CheckItem(589868) && CheckSupportField(profile, "Examination"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Examination", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Test, ScheduleEnumType.Examination, supportType));
					}
					if (profile.CheckItem(589869) && CheckSupportField(profile, "Feast"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Feast", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Mess, ScheduleEnumType.Feast, supportType));
					}
					if (profile.CheckItem(589870) && CheckSupportField(profile, "Famble"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Famble", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Bet, ScheduleEnumType.Gambling, supportType));
					}
					if (profile.CheckItem(589857) && CheckSupportField(profile, "Holiday"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Holiday", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Holiday, ScheduleEnumType.SCHTYPE_HOLIDAY, supportType));
					}
					if (profile.CheckItem(589871) && CheckSupportField(profile, "Hobby"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Hobby", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Hobby, ScheduleEnumType.SCHTYPE_HOBBY, supportType));
					}
					if (profile.CheckItem(589872) && CheckSupportField(profile, "HairSalon"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "HairSalon", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_HairBeautyShop, ScheduleEnumType.BeautyShop, supportType));
					}
					if (profile.CheckItem(589873) && CheckSupportField(profile, "Important"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Important", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Important, ScheduleEnumType.SCHTYPE_IMPORTANT, supportType));
					}
					if (profile.CheckItem(589874) && CheckSupportField(profile, "Karaoke"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Karaoke", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Song, ScheduleEnumType.SCHTYPE_KARAOKE, supportType));
					}
					if (profile.CheckItem(589875) && CheckSupportField(profile, "Lesson"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Lesson", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Habit, ScheduleEnumType.Lesson, supportType));
					}
					if (profile.CheckItem(589876) && CheckSupportField(profile, "Meeting"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Meeting", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Metting, ScheduleEnumType.SCHTYPE_MEETING, supportType));
					}
					if (profile.CheckItem(589877) && CheckSupportField(profile, "Personal"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Personal", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Individual, ScheduleEnumType.Personal, supportType));
					}
					if (profile.CheckItem(589878) && CheckSupportField(profile, "Private"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Private", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Private, ScheduleEnumType.SCHTYPE_PRIVATE, supportType));
					}
					if (profile.CheckItem(589888) && CheckSupportField(profile, "SpecialOccasion"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "SpecialOccasion", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Special, ScheduleEnumType.SCHTYPE_SPECIALOCCASION, supportType));
					}
					if (profile.CheckItem(589879) && CheckSupportField(profile, "SideJob"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "SideJob", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_, ScheduleEnumType.SpareTimeJob, supportType));
					}
					if (profile.CheckItem(589880) && CheckSupportField(profile, "Sports"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Sports", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Sports, ScheduleEnumType.SCHTYPE_SPORTS, supportType));
					}
					if (profile.CheckItem(589881) && CheckSupportField(profile, "Shopping"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Shopping", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Shopping, ScheduleEnumType.SCHTYPE_SHOPPING, supportType));
					}
					if (profile.CheckItem(589882) && CheckSupportField(profile, "SickDay"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "SickDay", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Hospital, ScheduleEnumType.SCHTYPE_SICKDAY, supportType));
					}
					if (profile.CheckItem(589883) && CheckSupportField(profile, "Travel"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Travel", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Travel, ScheduleEnumType.SCHTYPE_TRAVEL, supportType));
					}
					if (profile.CheckItem(589884) && CheckSupportField(profile, "Training"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Training", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_1, ScheduleEnumType.SCHTYPE_TRAINING, supportType));
					}
					if (profile.CheckItem(589885) && CheckSupportField(profile, "Viewing"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Viewing", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_2, ScheduleEnumType.SCHTYPE_VIEWING, supportType));
					}
					if (profile.CheckItem(589886) && CheckSupportField(profile, "Wedding"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Wedding", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Wedding, ScheduleEnumType.SCHTYPE_WEDDING, supportType));
					}
					if (profile.CheckItem(589887) && CheckSupportField(profile, "Event"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Event", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.SCH_MainWnd_CalTye_Event, ScheduleEnumType.Event, supportType));
					}
					if (profile.CheckItem(589889) && CheckSupportField(profile, "Memo"))
					{
						SupportType supportType = new SupportType();
						GetProfileByDataField(profile, "Memo", supportType);
						_data.SupportDataFields.Add(new SupportDataFieldWrapper(Res.MEM_MainTitle, ScheduleEnumType.SCHTYPE_MEMO, supportType));
					}
					// Same parsing rule as the event count: absent leaves the value, non-numeric
					// gives 0.
					fieldInfo = profile.GetFieldInfo(589830);
					if (fieldInfo != null)
					{
						_data.TaskMaxCount = ((!int.TryParse(fieldInfo.value, out int taskMaxCount)) ? new int() : taskMaxCount);
					}
					fieldInfo = profile.GetFieldInfo(589890);
					if (fieldInfo != null)
					{
						// CodePage is overwritten by every text field found here and in
						// GetProfileByDataField, so the last text field read decides the final
						// code page.
						_data.SupportTodoType.Category = true;
						_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
						_data.SupportTodoType.CategoryMaxBytes = fieldInfo.maxLength;
					}
					fieldInfo = profile.GetFieldInfo(589891);
					if (fieldInfo != null)
					{
						_data.SupportTodoType.Title = true;
						_data.SupportTodoType.TitleMaxBytes = fieldInfo.maxLength;
						_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
					}
					fieldInfo = profile.GetFieldInfo(589892);
					if (fieldInfo != null)
					{
						_data.SupportTodoType.Content = true;
						_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
						_data.SupportTodoType.ContentMaxBytes = fieldInfo.maxLength;
					}
					fieldInfo = profile.GetFieldInfo(589893);
					if (fieldInfo != null)
					{
						// "Date" enables the date part, "Time" the time part, "DateTime" both; any
						// other data type leaves both flags untouched.
						string dataType = fieldInfo.dataType;
						if (dataType == "Date")
						{
							_data.SupportTodoType.StartDate = true;
						}
						else if (dataType == "Time")
						{
							_data.SupportTodoType.StartTime = true;
						}
						else if (dataType == "DateTime")
						{
							_data.SupportTodoType.StartDate = true;
							_data.SupportTodoType.StartTime = true;
						}
					}
					fieldInfo = profile.GetFieldInfo(589894);
					if (fieldInfo != null)
					{
						string dataType = fieldInfo.dataType;
						if (dataType == "Date")
						{
							_data.SupportTodoType.EndDate = true;
						}
						else if (dataType == "Time")
						{
							_data.SupportTodoType.EndTime = true;
						}
						else if (dataType == "DateTime")
						{
							_data.SupportTodoType.EndDate = true;
							_data.SupportTodoType.EndTime = true;
						}
					}
					fieldInfo = profile.GetFieldInfo(589895);
					if (fieldInfo != null)
					{
						_data.SupportTodoType.Priority = true;
						string dataType = fieldInfo.dataType;
						if (dataType != null)
						{
							// The field's data type names an enum list under id 589920; its
							// elements are added as localized priorities in profile order, and
							// names other than Low, Normal and High are skipped.
							EnumInfo enumInfo = profile.GetEnumInfo(589920, dataType);
							if (enumInfo != null)
							{
								foreach (EnumElement element in enumInfo.elements)
								{
									switch (element.name)
									{
									case "Low":
										_data.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_Low);
										break;
									case "Normal":
										_data.SupportTodoType.ProrityArray.Add(Res.VEW_QUALITY_MIDDLE);
										break;
									case "High":
										_data.SupportTodoType.ProrityArray.Add(Res.SCH_MainWnd_Priority_High);
										break;
									}
								}
							}
						}
					}
					fieldInfo = profile.GetFieldInfo(589896);
					if (fieldInfo != null)
					{
						// Done and Undone labels are collected the same way as priorities; other
						// element names are ignored.
						_data.SupportTodoType.Done = true;
						string dataType = fieldInfo.dataType;
						if (dataType != null)
						{
							EnumInfo enumInfo = profile.GetEnumInfo(589920, dataType);
							if (enumInfo != null)
							{
								foreach (EnumElement element in enumInfo.elements)
								{
									switch (element.name)
									{
									case "Done":
										_data.SupportTodoType.DoneArray.Add(Res.SCH_MainWnd_Done);
										break;
									case "Undone":
										_data.SupportTodoType.DoneArray.Add(Res.SCH_MainWnd_UnDone);
										break;
									}
								}
							}
						}
					}
					fieldInfo = profile.GetFieldInfo(589897);
					new List<EnumElement>();
					// Recurrence is reset to false and only switched on when the profile has the
					// field.
					_data.SupportTodoType.Recurrence = false;
					if (fieldInfo != null)
					{
						_data.SupportTodoType.Recurrence = true;
						// Each element of the recurrence enum becomes a localized label; names
						// without a case get an empty label and are still added.
						EnumInfo enumInfo = profile.GetEnumInfo(589919, fieldInfo.dataType);
						foreach (EnumElement element in enumInfo.elements)
						{
							if (element != null)
							{
								string recurrenceName = "";
								switch (element.name)
								{
								case "None":
									recurrenceName = Res.SCH_MainWnd_None;
									break;
								case "Daily":
									recurrenceName = Res.SCH_Recurrence_Daily;
									break;
								case "Weekly":
									recurrenceName = Res.SCH_Recurrence_Weekly;
									break;
								case "ByWeekly":
									recurrenceName = Res.SCH_MainWnd_Repeat_EveryTwoWeeks;
									break;
								case "Monthly":
									recurrenceName = Res.SCH_Recurrence_Monthly;
									break;
								case "Yearly":
									recurrenceName = Res.SCH_Recurrence_Yearly;
									break;
								}
								_data.SupportTodoType.RecurrenceTypesArray.Add(recurrenceName);
								RepeatSupportType repeatSupportType = new RepeatSupportType();
								string type = element.type;
								EnumInfo repeatOptions = profile.GetEnumInfo(589919, type);
								foreach (EnumElement repeatOption in repeatOptions.elements)
								{
									switch (repeatOption.name)
									{
									case "Every":
										repeatSupportType.RecurrenceEvery = true;
										_data.SupportTodoType.RecurrenceIsPattern = true;
										break;
									case "ExceptWeekends":
										repeatSupportType.RecurrenceExceptWeekend = true;
										break;
									case "DayOfWeek":
										repeatSupportType.RecurrenceDayOfWeek = true;
										break;
									case "Week":
										repeatSupportType.RecurrenceWeek = true;
										break;
									case "Month":
										repeatSupportType.RecurrenceMonth = true;
										break;
									case "Day":
										repeatSupportType.RecurrenceDay = true;
										break;
									case "Date":
										repeatSupportType.RecurrenceDate = true;
										break;
									case "ExpiryDate":
										repeatSupportType.RecurrenceExpiryDate = true;
										break;
									case "NoEndDate":
										repeatSupportType.RecurrenceNoEndDate = true;
										break;
									}
								}
								// The label is the key under which the repeat options for that
								// recurrence kind are stored.
								_data.SupportTodoType.repeatInfoDictionary.Add(recurrenceName, repeatSupportType);
							}
						}
					}
					fieldInfo = profile.GetFieldInfo(589898);
					// Alarm starts false and is set true only when the field exists; its enum
					// elements become localized unit names.
					_data.SupportTodoType.Alarm = false;
					if (fieldInfo != null)
					{
						_data.SupportTodoType.Alarm = true;
						string dataType = fieldInfo.dataType;
						if (dataType != null)
						{
							EnumInfo enumInfo = profile.GetEnumInfo(589919, dataType);
							if (enumInfo != null)
							{
								foreach (EnumElement element in enumInfo.elements)
								{
									switch (element.name)
									{
									case "None":
										_data.SupportTodoType.AlarmTypesArray.Add(Res.SCH_MainWnd_None);
										break;
									case "Minute":
										_data.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute);
										break;
									case "Hour":
										_data.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour);
										break;
									case "Day":
										_data.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day);
										break;
									case "Week":
										_data.SupportTodoType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week);
										break;
									}
								}
							}
						}
					}
					fieldInfo = profile.GetFieldInfo(589903);
					if (fieldInfo != null)
					{
						// Only the presence of this field is checked.
						_data.SupportTodoType.AlarmValue = true;
					}
					fieldInfo = profile.GetFieldInfo(589900);
					if (fieldInfo != null)
					{
						string dataType = fieldInfo.dataType;
						// The data type must name an EnumProfileAlarmTimeType member; any other
						// text makes Enum.Parse throw, which ends the whole profile read in the
						// outer catch.
						_data.SupportTodoType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataType);
						if (_data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnBefore || _data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.After || _data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime || _data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.AfterOnTime || _data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.Integrated)
						{
							EnumInfo enumInfo = profile.GetEnumInfo(589919, dataType);
							foreach (EnumElement element in enumInfo.elements)
							{
								AlarmInfoData alarmInfoData = new AlarmInfoData();
								alarmInfoData.Name = element.name;
								alarmInfoData.Value = element.value.ToString();
								alarmInfoData.Type = element.type;
								// Before-style types build labels from the value and unit.
								// Example: an element with type "Hour" and value 2 gets "2", the
								// localized hour word and the localized "before" word.
								if (_data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnBefore || _data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime || _data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.Integrated)
								{
									switch (alarmInfoData.Type)
									{
									case "Minute":
										alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
										break;
									case "Hour":
										alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
										break;
									case "None":
										alarmInfoData.DisplayName = Res.SCH_MainWnd_None;
										break;
									// "OnTime" reads as "at the day" for OnBefore and as "at the
									// time" for BeforeOnTime and Integrated.
									case "OnTime":
										if (_data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnBefore)
										{
											alarmInfoData.DisplayName = Res.SCH_Recurrence_AtTheDay;
										}
										else
										{
											alarmInfoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
										}
										break;
									case "DueTime":
										alarmInfoData.DisplayName = Res.SCH_MainWnd_OnDueDate;
										break;
									case "Day":
										alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
										break;
									case "Week":
										alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Week + " " + Res.SCH_Before;
										break;
									case "StartDate":
										alarmInfoData.DisplayName = Res.SCH_StartDate;
										break;
									case "EndDate":
										alarmInfoData.DisplayName = Res.SCH_EndDate;
										break;
									case "DirectInput":
										alarmInfoData.DisplayName = Res.CMN_DirectInput;
										break;
									}
								}
								else if (_data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.After || _data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.AfterOnTime)
								{
									// After-style types use fixed localized labels that do not
									// include the element's value.
									switch (alarmInfoData.Type)
									{
									case "Week":
										alarmInfoData.DisplayName = Res.SCH_Alarm_WeekBefore;
										break;
									case "Day":
										alarmInfoData.DisplayName = Res.SCH_Alarm_DayBefore;
										break;
									case "Minute":
										alarmInfoData.DisplayName = Res.SCH_Alarm_MinuteBefore;
										break;
									case "Hour":
										alarmInfoData.DisplayName = Res.SCH_Alarm_HourBefore;
										break;
									case "None":
										alarmInfoData.DisplayName = Res.SCH_MainWnd_None;
										break;
									case "OnTime":
										alarmInfoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
										break;
									}
								}
								_data.SupportTodoType.AlarmInfoDatas.Add(alarmInfoData);
							}
						}
						else if (_data.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnlyCustom)
						{
							AlarmInfoData alarmInfoData = new AlarmInfoData();
							alarmInfoData.IsBooleanType = true;
						}
					}
					// Two fields decide the alarm support: both present gives BothAll, only the
					// first gives Date, only the second gives Time, neither gives Undefined.
					fieldInfo = profile.GetFieldInfo(589901);
					DataFieldInfo todoAlarmTimeField = profile.GetFieldInfo(589902);
					if (fieldInfo != null && todoAlarmTimeField != null)
					{
						_data.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.BothAll;
					}
					else if (fieldInfo != null && todoAlarmTimeField == null)
					{
						_data.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Date;
					}
					else if (fieldInfo == null && todoAlarmTimeField != null)
					{
						_data.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Time;
					}
					else
					{
						_data.SupportTodoType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Undefined;
					}
					fieldInfo = profile.GetFieldInfo(589899);
					if (fieldInfo != null)
					{
						_data.SupportTodoType.Sensitivity = true;
						string dataType = fieldInfo.dataType;
						if (dataType != null)
						{
							EnumInfo enumInfo = profile.GetEnumInfo(589920, dataType);
							if (enumInfo != null)
							{
								foreach (EnumElement element in enumInfo.elements)
								{
									// Every element is added, but only Normal, Personal, Private
									// and Confidential receive a DisplayName here.
									DetailInfoData detailInfoData = new DetailInfoData();
									detailInfoData.Name = element.name;
									detailInfoData.Value = element.value;
									switch (element.name)
									{
									case "Normal":
										detailInfoData.DisplayName = Res.SCH_Todo_Normal;
										break;
									case "Personal":
										detailInfoData.DisplayName = Res.SCH_Todo_Personal;
										break;
									case "Private":
										detailInfoData.DisplayName = Res.SCH_Todo_Private;
										break;
									case "Confidential":
										detailInfoData.DisplayName = Res.SCH_Todo_Contidential;
										break;
									}
									_data.SupportTodoType.SensitivityArray.Add(detailInfoData);
								}
							}
						}
					}
					fieldInfo = profile.GetFieldInfo(589904);
					if (fieldInfo != null && fieldInfo.value.ToUpper() == "TRUE")
					{
						_data.SupportTodoType.SuportLunar = true;
					}
					fieldInfo = profile.GetFieldInfo(589831);
					if (fieldInfo != null)
					{
						// D-day count uses the same rule: absent leaves the value, non-numeric
						// gives 0.
						_data.DDayMaxCount = ((!int.TryParse(fieldInfo.value, out int ddayMaxCount)) ? new int() : ddayMaxCount);
					}
					fieldInfo = profile.GetFieldInfo(589906);
					// Begin date is supported unless the field is absent or its data type is
					// "NONE" in any letter case.
					if (fieldInfo != null && fieldInfo.dataType.ToUpper() != "NONE")
					{
						_data.SupportDDayType.BeginDate = true;
					}
					// End-date support comes from the item check alone, with no field details
					// read.
					_data.SupportDDayType.EndDate = profile.CheckItem(589907);
					fieldInfo = profile.GetFieldInfo(589905);
					if (fieldInfo != null)
					{
						_data.SupportDDayType.Content = true;
						_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
						_data.SupportDDayType.ContentMaxBytes = fieldInfo.maxLength;
					}
					fieldInfo = profile.GetFieldInfo(589908);
					_data.SupportDDayType.Alarm = false;
					if (fieldInfo != null)
					{
						_data.SupportDDayType.Alarm = true;
						string dataType = fieldInfo.dataType;
						if (dataType != null)
						{
							EnumInfo enumInfo = profile.GetEnumInfo(589921, dataType);
							if (enumInfo != null)
							{
								foreach (EnumElement element in enumInfo.elements)
								{
									switch (element.name)
									{
									case "None":
										_data.SupportDDayType.AlarmTypesArray.Add(Res.SCH_MainWnd_None);
										break;
									case "Minute":
										_data.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute);
										break;
									case "Hour":
										_data.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour);
										break;
									case "Day":
										_data.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day);
										break;
									case "Week":
										_data.SupportDDayType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week);
										break;
									}
								}
							}
						}
					}
					fieldInfo = profile.GetFieldInfo(589912);
					if (fieldInfo != null)
					{
						_data.SupportDDayType.AlarmValue = true;
					}
					fieldInfo = profile.GetFieldInfo(589909);
					if (fieldInfo != null)
					{
						string dataType = fieldInfo.dataType;
						_data.SupportDDayType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataType);
						// D-day accepts four alarm time types; Integrated parses but adds no
						// choices here.
						if (_data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnBefore || _data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.After || _data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime || _data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.AfterOnTime)
						{
							EnumInfo enumInfo = profile.GetEnumInfo(589921, dataType);
							foreach (EnumElement element in enumInfo.elements)
							{
								AlarmInfoData alarmInfoData = new AlarmInfoData();
								alarmInfoData.Name = element.name;
								alarmInfoData.Value = element.value.ToString();
								alarmInfoData.Type = element.type;
								if (_data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnBefore || _data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime)
								{
									switch (alarmInfoData.Type)
									{
									case "Minute":
										alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
										break;
									case "Hour":
										alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
										break;
									case "None":
										alarmInfoData.DisplayName = Res.SCH_MainWnd_None;
										break;
									case "OnTime":
										if (_data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime)
										{
											alarmInfoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
										}
										else
										{
											alarmInfoData.DisplayName = Res.SCH_Recurrence_AtTheDay;
										}
										break;
									case "Day":
										alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
										break;
									}
								}
								else if (_data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.After || _data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.AfterOnTime)
								{
									switch (alarmInfoData.Type)
									{
									case "Week":
										alarmInfoData.DisplayName = Res.SCH_Alarm_WeekBefore;
										break;
									case "Day":
										alarmInfoData.DisplayName = Res.SCH_Alarm_DayBefore;
										break;
									case "Minute":
										alarmInfoData.DisplayName = Res.SCH_Alarm_MinuteBefore;
										break;
									case "Hour":
										alarmInfoData.DisplayName = Res.SCH_Alarm_HourBefore;
										break;
									case "None":
										alarmInfoData.DisplayName = Res.SCH_MainWnd_None;
										break;
									case "OnTime":
										alarmInfoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
										break;
									}
								}
								_data.SupportDDayType.AlarmInfoDatas.Add(alarmInfoData);
							}
						}
						else if (_data.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnlyCustom)
						{
							AlarmInfoData alarmInfoData = new AlarmInfoData();
							alarmInfoData.IsBooleanType = true;
						}
					}
					fieldInfo = profile.GetFieldInfo(589910);
					DataFieldInfo ddayAlarmTimeField = profile.GetFieldInfo(589911);
					if (fieldInfo != null && ddayAlarmTimeField != null)
					{
						_data.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.BothAll;
					}
					else if (fieldInfo != null && ddayAlarmTimeField == null)
					{
						_data.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Date;
					}
					else if (fieldInfo == null && ddayAlarmTimeField != null)
					{
						_data.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Time;
					}
					else
					{
						_data.SupportDDayType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Undefined;
					}
					fieldInfo = profile.GetFieldInfo(589913);
					if (fieldInfo != null && fieldInfo.value.ToUpper() == "TRUE")
					{
						_data.SupportDDayType.SuportLunar = true;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine($"[DeviceInfoCalendar] {ex.StackTrace}");
			}
		}

		/// <summary>
		/// Fills one SupportType from the profile fields scoped to one schedule category
		/// (strDataField) and overwrites _data.CodePage for each text field found. It has no
		/// handler of its own, so an exception reaches the catch in GetProfileFromFile; the trace
		/// lines show which section was reached last.
		/// </summary>
		private void GetProfileByDataField(IDeviceProfile profile, string strDataField, SupportType supportType)
		{
			if (profile != null)
			{
				// Every lookup in this method passes the category sub-path, so the same field ids
				// give per-category answers.
				DataFieldInfo fieldInfo = profile.GetFieldInfo(589836, strDataField);
				if (fieldInfo != null)
				{
					supportType.Category = true;
					_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
					supportType.CategoryMaxBytes = fieldInfo.maxLength;
				}
				fieldInfo = profile.GetFieldInfo(589832, strDataField);
				if (fieldInfo != null)
				{
					string dataType = fieldInfo.dataType;
					if (dataType == "Date")
					{
						supportType.StartDate = true;
					}
					else if (dataType == "Time")
					{
						supportType.StartTime = true;
					}
					else if (dataType == "DateTime")
					{
						supportType.StartDate = true;
						supportType.StartTime = true;
					}
				}
				fieldInfo = profile.GetFieldInfo(589833, strDataField);
				if (fieldInfo != null)
				{
					string dataType = fieldInfo.dataType;
					if (dataType == "Date")
					{
						supportType.EndDate = true;
					}
					else if (dataType == "Time")
					{
						supportType.EndTime = true;
					}
					else if (dataType == "DateTime")
					{
						supportType.EndDate = true;
						supportType.EndTime = true;
					}
				}
				fieldInfo = profile.GetFieldInfo(589837, strDataField);
				if (fieldInfo != null)
				{
					supportType.Subject = true;
					_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
					supportType.SubjectMaxBytes = fieldInfo.maxLength;
				}
				fieldInfo = profile.GetFieldInfo(589838, strDataField);
				if (fieldInfo != null)
				{
					supportType.Location = true;
					_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
					supportType.LocationMaxBytes = fieldInfo.maxLength;
				}
				fieldInfo = profile.GetFieldInfo(589839, strDataField);
				if (fieldInfo != null)
				{
					supportType.Content = true;
					_data.CodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
					supportType.ContentMaxBytes = fieldInfo.maxLength;
				}
				fieldInfo = profile.GetFieldInfo(589840, strDataField);
				if (fieldInfo != null)
				{
					supportType.AllDay = true;
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : AllDay");
				fieldInfo = profile.GetFieldInfo(589841, strDataField);
				if (fieldInfo != null)
				{
					supportType.Status = true;
					string dataType = fieldInfo.dataType;
					if (dataType != null)
					{
						// Status entries keep the element's Name, Value and Type; only Free,
						// Tentative, Busy and OutofOffice get a DisplayName.
						EnumInfo enumInfo = profile.GetEnumInfo(589919, dataType);
						if (enumInfo != null)
						{
							foreach (EnumElement element in enumInfo.elements)
							{
								DetailInfoData detailInfoData = new DetailInfoData();
								detailInfoData.Name = element.name;
								detailInfoData.Value = element.value;
								detailInfoData.Type = element.type;
								switch (element.name)
								{
								case "Free":
									detailInfoData.DisplayName = Res.SCH_Status_Free;
									break;
								case "Tentative":
									detailInfoData.DisplayName = Res.SCH_Status_Tentative;
									break;
								case "Busy":
									detailInfoData.DisplayName = Res.SCH_Status_Busy;
									break;
								case "OutofOffice":
									detailInfoData.DisplayName = Res.SCH_Status_OutOfOffice;
									break;
								}
								supportType.StatusArray.Add(detailInfoData);
							}
						}
					}
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Status");
				fieldInfo = profile.GetFieldInfo(589842, strDataField);
				if (fieldInfo != null)
				{
					supportType.Sensitivity = true;
					string dataType = fieldInfo.dataType;
					if (dataType != null)
					{
						EnumInfo enumInfo = profile.GetEnumInfo(589919, dataType);
						if (enumInfo != null)
						{
							foreach (EnumElement element in enumInfo.elements)
							{
								DetailInfoData detailInfoData = new DetailInfoData();
								detailInfoData.Name = element.name;
								detailInfoData.Value = element.value;
								switch (element.name)
								{
								case "Normal":
									detailInfoData.DisplayName = Res.SCH_Todo_Normal;
									break;
								case "Personal":
									detailInfoData.DisplayName = Res.SCH_Todo_Personal;
									break;
								case "Private":
									detailInfoData.DisplayName = Res.SCH_Todo_Private;
									break;
								case "Confidential":
									detailInfoData.DisplayName = Res.SCH_Todo_Contidential;
									break;
								}
								supportType.SensitivityArray.Add(detailInfoData);
							}
						}
					}
				}
				fieldInfo = profile.GetFieldInfo(589843, strDataField);
				if (fieldInfo != null)
				{
					// Holiday is set from the field's text, true only for "TRUE" in any letter
					// case; a missing field leaves it unchanged.
					supportType.Holiday = (fieldInfo.value.ToUpper() == "TRUE");
				}
				fieldInfo = profile.GetFieldInfo(589850, strDataField);
				if (fieldInfo != null)
				{
					// The attendee limit is the field's maxLength.
					supportType.Attendees = true;
					supportType.AttendeesMaxBytes = fieldInfo.maxLength;
				}
				fieldInfo = profile.GetFieldInfo(589851, strDataField);
				if (fieldInfo != null)
				{
					supportType.Priority = true;
				}
				fieldInfo = profile.GetFieldInfo(589845, strDataField);
				// Reset first, so a category without the alarm field ends with alarms off.
				supportType.Alarm = false;
				if (fieldInfo != null)
				{
					supportType.Alarm = true;
					string dataType = fieldInfo.dataType;
					if (dataType != null)
					{
						EnumInfo enumInfo = profile.GetEnumInfo(589919, dataType);
						if (enumInfo != null)
						{
							foreach (EnumElement element in enumInfo.elements)
							{
								switch (element.name)
								{
								case "None":
									supportType.AlarmTypesArray.Add(Res.SCH_MainWnd_None);
									break;
								case "Minute":
									supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Minute);
									break;
								case "Hour":
									supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Hour);
									break;
								case "Day":
									supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Day);
									break;
								case "Week":
									supportType.AlarmTypesArray.Add(Res.SCH_DetailWindow_Week);
									break;
								}
							}
						}
					}
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm");
				fieldInfo = profile.GetFieldInfo(589849, strDataField);
				if (fieldInfo != null)
				{
					supportType.AlarmValue = true;
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/Value");
				fieldInfo = profile.GetFieldInfo(589846, strDataField);
				if (fieldInfo != null)
				{
					string dataType = fieldInfo.dataType;
					Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/AlarmTime ==> " + dataType);
					supportType.ProfileAlarmTimeType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataType);
					if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnBefore || supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.After || supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime || supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.AfterOnTime)
					{
						EnumInfo enumInfo = profile.GetEnumInfo(589919, dataType);
						foreach (EnumElement element in enumInfo.elements)
						{
							AlarmInfoData alarmInfoData = new AlarmInfoData();
							alarmInfoData.Name = element.name;
							alarmInfoData.Value = element.value.ToString();
							alarmInfoData.Type = element.type;
							if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnBefore || supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime)
							{
								switch (alarmInfoData.Type)
								{
								case "Minute":
									// A zero-minute alarm is shown as "at the time". Example:
									// value "0" gives the at-the-time label, value "15" gives
									// "15", the minute word and the "before" word.
									if (alarmInfoData.Value == "0")
									{
										alarmInfoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
										break;
									}
									alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Minute + " " + Res.SCH_Before;
									break;
								case "Hour":
									alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Hour + " " + Res.SCH_Before;
									break;
								case "Day":
									alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Day + " " + Res.SCH_Before;
									break;
								case "Week":
									alarmInfoData.DisplayName = alarmInfoData.Value + " " + Res.SCH_DetailWindow_Week + " " + Res.SCH_Before;
									break;
								case "None":
									alarmInfoData.DisplayName = Res.SCH_MainWnd_None;
									break;
								case "OnTime":
									if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.BeforeOnTime)
									{
										alarmInfoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
									}
									else
									{
										alarmInfoData.DisplayName = Res.SCH_Recurrence_AtTheDay;
									}
									break;
								}
							}
							else if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.After || supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.AfterOnTime)
							{
								switch (alarmInfoData.Type)
								{
								case "Week":
									alarmInfoData.DisplayName = Res.SCH_Alarm_WeekBefore;
									break;
								case "Day":
									alarmInfoData.DisplayName = Res.SCH_Alarm_DayBefore;
									break;
								case "Minute":
									alarmInfoData.DisplayName = Res.SCH_Alarm_MinuteBefore;
									break;
								case "Hour":
									alarmInfoData.DisplayName = Res.SCH_Alarm_HourBefore;
									break;
								case "None":
									alarmInfoData.DisplayName = Res.SCH_MainWnd_None;
									break;
								case "OnTime":
									alarmInfoData.DisplayName = Res.SCH_MainWnd_AtTheTime;
									break;
								}
							}
							supportType.AlarmInfoDatas.Add(alarmInfoData);
						}
					}
					else if (supportType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.OnlyCustom)
					{
						AlarmInfoData alarmInfoData = new AlarmInfoData();
						alarmInfoData.IsBooleanType = true;
					}
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/AlarmTime");
				DataFieldInfo alarmField = profile.GetFieldInfo(589847, strDataField);
				DataFieldInfo alarmTimeField = profile.GetFieldInfo(589848, strDataField);
				// A time field whose data type is "NOTSUPPORT" counts as present for the Date test
				// but fails the BothAll and Time tests. Example: both fields present with the time
				// field "NOTSUPPORT" gives Undefined, not Date.
				if (alarmField != null && alarmTimeField != null && alarmTimeField.dataType.ToUpper() != "NOTSUPPORT")
				{
					supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.BothAll;
				}
				else if (alarmField != null && alarmTimeField == null)
				{
					supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Date;
				}
				else if (alarmField == null && alarmTimeField != null && alarmTimeField.dataType.ToUpper() != "NOTSUPPORT")
				{
					supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Time;
				}
				else
				{
					supportType.ProfileAlarmSupportDate = EnumProfileAlarmSupportDate.Undefined;
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Alarm/DateTime");
				fieldInfo = profile.GetFieldInfo(589834, strDataField);
				new List<EnumElement>();
				supportType.Recurrence = false;
				if (fieldInfo != null)
				{
					supportType.Recurrence = true;
					EnumInfo enumInfo = profile.GetEnumInfo(589919, fieldInfo.dataType);
					foreach (EnumElement element in enumInfo.elements)
					{
						if (element != null)
						{
							string recurrenceName = "";
							switch (element.name)
							{
							case "None":
								recurrenceName = Res.SCH_MainWnd_None;
								break;
							case "Daily":
								recurrenceName = Res.SCH_Recurrence_Daily;
								break;
							case "Workday":
								recurrenceName = Res.SCH_Recurrence_Daily + "(" + Res.SCH_ExceptWeekend + ")";
								break;
							case "Weekly":
								recurrenceName = Res.SCH_Recurrence_Weekly;
								break;
							case "Fortnightly":
							case "ByWeekly":
								recurrenceName = Res.SCH_MainWnd_Repeat_EveryTwoWeeks;
								break;
							case "Monthly":
								recurrenceName = Res.SCH_Recurrence_Monthly;
								break;
							case "MonthlyNth":
								recurrenceName = Res.SCH_Recurrence_Monthly;
								break;
							case "Yearly":
								recurrenceName = Res.SCH_Recurrence_Yearly;
								break;
							case "EveryHundred":
								recurrenceName = Res.SCH_EveryHundred;
								break;
							}
							supportType.RecurrenceTypesArray.Add(recurrenceName);
							RepeatSupportType repeatSupportType = new RepeatSupportType();
							string type = element.type;
							EnumInfo repeatOptions = profile.GetEnumInfo(589919, type);
							// When the repeat options enum is missing, the label has already been
							// added to RecurrenceTypesArray but no repeat options are stored for
							// it.
							if (repeatOptions == null)
							{
								continue;
							}
							foreach (EnumElement repeatOption in repeatOptions.elements)
							{
								switch (repeatOption.name)
								{
								case "Every":
									repeatSupportType.RecurrenceEvery = true;
									supportType.RecurrenceIsPattern = true;
									break;
								case "ExceptWeekends":
									repeatSupportType.RecurrenceExceptWeekend = true;
									break;
								case "DayOfWeek":
									repeatSupportType.RecurrenceDayOfWeek = true;
									break;
								case "Week":
									repeatSupportType.RecurrenceWeek = true;
									break;
								case "Month":
									repeatSupportType.RecurrenceMonth = true;
									break;
								case "Day":
									repeatSupportType.RecurrenceDay = true;
									break;
								case "Date":
									repeatSupportType.RecurrenceDate = true;
									break;
								case "ExpiryDate":
									repeatSupportType.RecurrenceExpiryDate = true;
									break;
								case "NoEndDate":
									repeatSupportType.RecurrenceNoEndDate = true;
									break;
								}
							}
							supportType.repeatInfoDictionary.Add(recurrenceName, repeatSupportType);
						}
					}
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Repeat");
				fieldInfo = profile.GetFieldInfo(589844, strDataField);
				// Icon support needs the field, a data type other than "NOTSUPPORT" and a
				// resolvable enum; IsSupportIconType is set only then, and each element name,
				// upper-cased, enables one icon.
				if (fieldInfo != null && fieldInfo.dataType.ToUpper() != "NOTSUPPORT")
				{
					string dataType = fieldInfo.dataType;
					if (dataType != null)
					{
						EnumInfo enumInfo = profile.GetEnumInfo(589919, dataType);
						if (enumInfo != null)
						{
							supportType.IsSupportIconType = true;
							foreach (EnumElement element in enumInfo.elements)
							{
								switch (element.name.ToUpper())
								{
								case "CALENDAR":
									supportType.IsSupportCalendarIcon = true;
									break;
								case "REDEXCLAMATIONMARK":
									supportType.IsSupportRedexclamationmark = true;
									break;
								case "GREENEXCLAMATIONMARK":
									supportType.IsSupportGreenexclamationmark = true;
									break;
								case "BLUEEXCLAMATIONMARK":
									supportType.IsSupportBlueexclamationmark = true;
									break;
								case "BOUQUET":
									supportType.IsSupportBouquet = true;
									break;
								case "CAR":
									supportType.IsSupportCar = true;
									break;
								case "HEART":
									supportType.IsSupportHeart = true;
									break;
								case "BEER":
									supportType.IsSupportBeer = true;
									break;
								case "START":
									supportType.IsSupportStart = true;
									break;
								case "BOOK":
									supportType.IsSupportBook = true;
									break;
								case "YELLOWFLOWER":
									supportType.IsSupportYellowflower = true;
									break;
								case "MILK":
									supportType.IsSupportMilk = true;
									break;
								case "BIRTHDAYCAKE":
									supportType.IsSupportbirthdaycake = true;
									break;
								case "PRESENTBOX":
									supportType.IsSupportPresentbox = true;
									break;
								case "REDBOUQUET":
									supportType.IsSupportRedbouquet = true;
									break;
								case "COCKTAIL":
									supportType.IsSupportCocktail = true;
									break;
								case "RABBIT":
									supportType.IsSupportRabbit = true;
									break;
								case "MONKEY":
									supportType.IsSupportMonkey = true;
									break;
								case "BEERBOTTLE":
									supportType.IsSupportBeerbottle = true;
									break;
								case "JOYSTICK":
									supportType.IsSupportJoystick = true;
									break;
								}
							}
						}
					}
				}
				Trace.WriteLine("[DeviceInfoCalendar] GetProfileByDataField field : Icon");
				fieldInfo = profile.GetFieldInfo(589853, strDataField);
				// Category-level lunar support is switched on only by a value equal to "TRUE"
				// ignoring case; otherwise it is left unchanged.
				if (fieldInfo != null && fieldInfo.value.ToUpper() == "TRUE")
				{
					supportType.IsSupportLunar = true;
				}
			}
		}

		/// <summary>
		/// A category counts as supported unless its field exists with the value "false" in any
		/// letter case. Example: "False" returns false; "no", "true" or a missing field return
		/// true.
		/// </summary>
		public bool CheckSupportField(IDeviceProfile profile, string subPath)
		{
			DataFieldInfo fieldInfo = profile.GetFieldInfo(589852, subPath);
			if (fieldInfo != null && fieldInfo.value.ToLower() == "false")
			{
				return false;
			}
			return true;
		}
	}
}
