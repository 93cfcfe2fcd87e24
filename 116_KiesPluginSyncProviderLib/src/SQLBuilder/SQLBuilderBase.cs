/*
 * Moves contact, phonebook group, calendar event, task and memo data between the sync item objects
 * and a device mirror store, which is either an OleDb database or an in-memory MemDB table.
 * Initialize must run first: it keeps the device connection and reads create-table schema text,
 * which the calendar write paths later parse, once per instance, into column-name to column-type
 * dictionaries. InsertData and UpdateData dispatch on the runtime type of the item. Contacts and
 * groups go to cached PhonebookDBHandler instances. Calendar items go either to MemDB records
 * built from parallel field and value lists or to abstract SQL methods that subclasses implement,
 * and memos go to MemDB or to SQL. The Get* methods read rows back, from an OleDbDataReader or a
 * MemDBRecord, into item objects.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;

namespace Kies.Plugin.SyncProviderLib.SQLBuilder
{
	/// <summary>
	/// Subclasses supply the SQL for appointments and their groups; this base keeps per-instance
	/// caches (handlers, schema dictionaries, a MemDB table), so an instance carries state from one
	/// call to the next.
	/// </summary>
	public abstract class SQLBuilderBase
	{
		/// <summary>
		/// Set by Initialize and null before it; the memo and task paths read its Parent for the
		/// device profile and the DCA ProgID.
		/// </summary>
		protected IDeviceConnection _deviceConnection;

		/// <summary>
		/// Each handler is created on first use with the connection of that call; later calls reuse
		/// it and hand it the current connection through SetDbConnection.
		/// </summary>
		private PhonebookDBHandler _phonebookDbHandler;

		private PhonebookDBHandler _groupDbHandler;

		private PhonebookDBHandler _matchDbHandler;

		/// <summary>
		/// Create-table text read in Initialize; it is parsed into CalendarTable_Dic on the first
		/// event write through MemDB.
		/// </summary>
		private string CalendarTable;

		/// <summary>
		/// Create-table text for tasks, parsed into TaskTable_Dic on the first task write through
		/// MemDB.
		/// </summary>
		private string TaskTable;

		private string MemoTable;

		/// <summary>
		/// Filled by the first CreateMemDBSingleData call that finds it null; every later call on
		/// this instance reuses it without fetching again.
		/// </summary>
		private MemDBTable table;

		/// <summary>
		/// Maps each column name in the event schema to its declared type text, for example SUBJECT
		/// to VARCHAR(100).
		/// </summary>
		private Dictionary<string, string> CalendarTable_Dic;

		private Dictionary<string, string> TaskTable_Dic;

		/// <summary>
		/// SQL path for calendar items when MemDB is not chosen; of the insert overloads,
		/// InsertData calls only those that take sSuid.
		/// </summary>
		protected abstract int InsertAppointment(OleDbConnection conn, CalendarItem c);

		protected abstract int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid);

		/// <summary>
		/// Called by UpdateData with the Uri the caller passed in.
		/// </summary>
		protected abstract int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri);

		protected abstract uint InsertAppointmentGroup(OleDbConnection conn, CalendarGroupItem cg);

		protected abstract uint InsertAppointmentGroup(OleDbConnection conn, CalendarGroupItem cg, string sSuid);

		/// <summary>
		/// UpdateData returns whatever these update methods return.
		/// </summary>
		protected abstract int UpdateAppointmentGroup(OleDbConnection conn, CalendarGroupItem cg);

		protected abstract uint InsertTaskGroup(OleDbConnection conn, TodoGroupItem cg);

		protected abstract uint InsertTaskGroup(OleDbConnection conn, TodoGroupItem cg, string sSuid);

		protected abstract int UpdateTaskGroup(OleDbConnection conn, TodoGroupItem cg);

		/// <summary>
		/// Builds parallel lists in which Fields[i] names the column that Values[i] fills. Every
		/// value is a string, and each date is written as "yyyy-MM-dd HH:mm:ss" so
		/// makeFieldValueFromDictionary can parse it back. Events always get a fixed set of columns
		/// plus optional ones that are non-empty; a task column is added only when the schema
		/// dictionary declares it. The method can change the caller's item: an OnTime alarm resets
		/// AlarmMinutes to 0.
		/// </summary>
		private void makeFieldValueForMemDB(CalendarItem Item, Dictionary<string, string> PimsTable_Dic, ref List<string> Fields, ref List<string> Values)
		{
			if (Item.CalendarType == CalendarEnumType.Event)
			{
				Fields.Add("TYPE");
				Values.Add(Item.Type);
				Fields.Add("SUBJECT");
				Values.Add(Item.Subject);
				Fields.Add("START_DATE");
				Values.Add(Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
				Fields.Add("END_DATE");
				Values.Add(Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
				// One DateType value fills both the start and the end type columns, upper-cased.
				if (Item.DateType != null && Item.DateType.Length > 0)
				{
					Fields.Add("START_DATE_TYPE");
					Values.Add(Item.DateType.ToUpperInvariant());
					Fields.Add("END_DATE_TYPE");
					Values.Add(Item.DateType.ToUpperInvariant());
				}
				if (Item.Detail != null && Item.Detail.Length > 0)
				{
					Fields.Add("DETAIL");
					Values.Add(Item.Detail);
				}
				if (Item.Location != null && Item.Location.Length > 0)
				{
					Fields.Add("LOCATION");
					Values.Add(Item.Location);
				}
				if (Item.AlarmType != null && Item.AlarmType.Length > 0)
				{
					Fields.Add("ALARM_TYPE");
					// An OnTime alarm is stored as a Minute alarm with no lead time: AlarmType
					// "OnTime" with AlarmMinutes 15 gives ALARM_TYPE "Minute" and, through the
					// reset below, ALARM_VALUE "0".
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
				// For events ALARM_VALUE is written even when no alarm type was added.
				Fields.Add("ALARM_VALUE");
				Values.Add(Item.AlarmMinutes.ToString());
				if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
				{
					Fields.Add("RECURRENCE_TYPE");
					Values.Add(Item.RecurrenceType);
				}
				Fields.Add("RECURRENCE_EVERY");
				Values.Add(Item.RecurrenceEvery.ToString());
				Fields.Add("RECURRENCE_FLAG");
				Values.Add(Item.RecurrenceFlag.ToString());
				if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
				{
					Fields.Add("RECURRENCE_EXPIRE_TYPE");
					Values.Add(Item.RecurrenceExpireType);
				}
				Fields.Add("RECURRENCE_EXPIRE_VALUE");
				Values.Add(Item.RecurrenceExpireValue.ToString());
				// DateTime.MinValue marks an unset date, and such columns are left out of the
				// lists.
				if (Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					Fields.Add("RECURRENCE_EXPIRE_DATE");
					Values.Add(Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss"));
				}
				if (Item.DoneState != null && Item.DoneState.Length > 0)
				{
					Fields.Add("DONE_STATE");
					Values.Add(Item.DoneState);
				}
				Fields.Add("ISALLDAY");
				Values.Add(Item.IsAllDay.ToString());
				if (Item.AlarmTargetDate != DateTime.MinValue)
				{
					Fields.Add("ALARM_TARGET_DATE");
					Values.Add(Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss"));
				}
				Fields.Add("ALARM_BEFORETARGET_VALUE");
				Values.Add(Item.AlarmBeforeTargetValue.ToString());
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
				// The UID, EXTYPE and EXDATE columns are written only when QueryHelper reports
				// support for exception recurrences.
				if (QueryHelper.IsSupportExceptionRecurrence)
				{
					if (Item.UID != null && Item.UID.Length > 0)
					{
						Fields.Add("UID");
						Values.Add(Item.UID);
					}
					// ExType is stored as its enum integer; GetCalendarFromMirroDB maps "1" back
					// to Delete and "2" to Update.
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
				if (Item.Status != null && Item.Status.Length > 0)
				{
					Fields.Add("STATUS");
					Values.Add(Item.Status);
				}
				if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
				{
					Fields.Add("SENSITIVITY");
					Values.Add(Item.Sensitivity);
				}
				// A group of -1 means the event has no group, so the column is left out.
				if (Item.CalendarGroup != -1)
				{
					Fields.Add("CALENDARGROUP_ID_0");
					Values.Add(Item.CalendarGroup.ToString());
				}
			}
			else
			{
				// A CalendarType other than Event or Task leaves both lists empty.
				if (Item.CalendarType != CalendarEnumType.Task)
				{
					return;
				}
				Fields.Add("SUBJECT");
				// Task subject and detail are stored as given, like event text.
				Values.Add(Item.Subject);
				Fields.Add("DETAIL");
				Values.Add(Item.Detail);
				Fields.Add("START_DATE");
				Values.Add(Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
				Fields.Add("END_DATE");
				Values.Add(Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
				// Each task column after this point depends on the model's TASK schema declaring
				// it, so a model without the column never receives it.
				if (PimsTable_Dic.ContainsKey("START_DATE_TYPE") && Item.DateType != null && Item.DateType.Length > 0)
				{
					Fields.Add("START_DATE_TYPE");
					Values.Add(Item.DateType.ToUpperInvariant());
				}
				if (PimsTable_Dic.ContainsKey("END_DATE_TYPE") && Item.DateType != null && Item.DateType.Length > 0)
				{
					Fields.Add("END_DATE_TYPE");
					Values.Add(Item.DateType.ToUpperInvariant());
				}
				if (PimsTable_Dic.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length > 0)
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
				if (PimsTable_Dic.ContainsKey("ALARM_VALUE"))
				{
					Fields.Add("ALARM_VALUE");
					Values.Add(Item.AlarmMinutes.ToString());
				}
				// Task priority is written as text ("High", "Low" or "Normal") from GetPriority,
				// matching the text cases that the readers handle for tasks.
				if (PimsTable_Dic.ContainsKey("PRIORITY") && Item.PriorityType != PriorityEnumType.None)
				{
					Fields.Add("PRIORITY");
					Values.Add(GetPriority(Item.PriorityType));
				}
				if (PimsTable_Dic.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length > 0)
				{
					Fields.Add("DONE_STATE");
					Values.Add(Item.DoneState);
				}
				// A task's alarm date goes into ALARM_TIME, not the ALARM_TARGET_DATE column that
				// events use.
				if (PimsTable_Dic.ContainsKey("ALARM_TIME") && Item.AlarmTargetDate != DateTime.MinValue)
				{
					Fields.Add("ALARM_TIME");
					Values.Add(Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss"));
				}
				if (PimsTable_Dic.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
				{
					Fields.Add("RECURRENCE_TYPE");
					Values.Add(Item.RecurrenceType);
				}
				if (PimsTable_Dic.ContainsKey("RECURRENCE_EVERY"))
				{
					Fields.Add("RECURRENCE_EVERY");
					Values.Add(Item.RecurrenceEvery.ToString());
				}
				if (PimsTable_Dic.ContainsKey("RECURRENCE_FLAG"))
				{
					Fields.Add("RECURRENCE_FLAG");
					Values.Add(Item.RecurrenceFlag.ToString());
				}
				if (PimsTable_Dic.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
				{
					Fields.Add("RECURRENCE_EXPIRE_TYPE");
					Values.Add(Item.RecurrenceExpireType);
				}
				if (PimsTable_Dic.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
				{
					Fields.Add("RECURRENCE_EXPIRE_VALUE");
					Values.Add(Item.RecurrenceExpireValue.ToString());
				}
				if (PimsTable_Dic.ContainsKey("RECURRENCE_EXPIRE_DATE") && Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					Fields.Add("RECURRENCE_EXPIRE_DATE");
					Values.Add(Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss"));
				}
				if (PimsTable_Dic.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
				{
					Fields.Add("SENSITIVITY");
					Values.Add(Item.Sensitivity);
				}
				if (PimsTable_Dic.ContainsKey("CATEGORIES") && Item.CategoryNames != null && Item.CategoryNames.Length > 0)
				{
					Fields.Add("CATEGORIES");
					Values.Add(MakeInsertableString(Item.CategoryNames));
				}
				// The group id goes through MakeInsertableString like the text fields; digits hold
				// no quote, so it stays the same.
				if (PimsTable_Dic.ContainsKey("TASK_GROUP_ID") && Item.CalendarGroup != -1)
				{
					Fields.Add("TASK_GROUP_ID");
					Values.Add(MakeInsertableString(Item.CalendarGroup.ToString()));
				}
				// Each attachment gets a numbered column that the schema does not gate: two images
				// give S_IMAGE_0 and S_IMAGE_1.
				if (Item.S_Image != null && Item.S_Image.Count > 0)
				{
					for (int i = 0; i < Item.S_Image.Count; i++)
					{
						Fields.Add("S_IMAGE_" + i);
						Values.Add(MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()));
					}
				}
				if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
				{
					for (int j = 0; j < Item.S_SMemo.Count; j++)
					{
						Fields.Add("SMEMO2_" + j);
						Values.Add(MakeInsertableString(Item.S_SMemo[j].FullImagePath.ToString()));
					}
				}
				if (Item.S_Note != null && Item.S_Note.Count > 0)
				{
					for (int k = 0; k < Item.S_Note.Count; k++)
					{
						Fields.Add("S_SNOTE_" + k);
						Values.Add(MakeInsertableString(Item.S_Note[k].FullImagePath.ToString()));
					}
				}
			}
		}

		/// <summary>
		/// Turns the string values into the types that the schema declares, in field order. A type
		/// containing INT goes through int.Parse, VCHAR, MEMO or VARCHAR stay strings, and DATETIME
		/// goes through DateTime.Parse. INT is tested first, so INTEGER also becomes an int, while
		/// DATETIME does not contain INT. A field with no matching column, or with a type that none
		/// of these tests match, adds no value. A parse failure throws: InsertData turns it into
		/// -1, and UpdateData lets it propagate.
		/// </summary>
		private void makeFieldValueFromDictionary(List<string> Fields, List<string> Values, Dictionary<string, string> CalendarTable_Dic, ref List<object> CalendarTable_Fields_Type_Value)
		{
			for (int i = 0; i < Fields.Count; i++)
			{
				// The dictionary is scanned entry by entry for each field, and the break below
				// stops at the first name match.
				foreach (KeyValuePair<string, string> item in CalendarTable_Dic)
				{
					if (!(item.Key == Fields[i]))
					{
						continue;
					}
					string columnType = item.Value.ToUpperInvariant();
					if (columnType.Contains("INT"))
					{
						CalendarTable_Fields_Type_Value.Add(int.Parse(Values[i]));
					}
					else
					{
						if (columnType.Contains("VCHAR") || columnType.Contains("MEMO") || columnType.Contains("VARCHAR"))
						{
							CalendarTable_Fields_Type_Value.Add(Values[i].ToString());
						}
						else
						{
							if (columnType.Contains("DATETIME"))
							{
								CalendarTable_Fields_Type_Value.Add(DateTime.Parse(Values[i]));
							}
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Builds one MemDB record from the item and writes it: status 1 inserts and status 2
		/// updates. Any other status builds the record but writes nothing, yet still returns its
		/// LUID. It returns -1 when no table could be obtained, for example for a CalendarType that
		/// is neither Event nor Task on a first call.
		/// </summary>
		private int CreateMemDBSingleData(CalendarItem item, Dictionary<string, string> CalendarTable_Dic, int status, DeviceDataProvider dataProvider, string sSuid)
		{
			List<string> Fields = new List<string>();
			List<string> Values = new List<string>();
			Fields.Clear();
			Values.Clear();
			int recordID = 0;
			List<object> CalendarTable_Fields_Type_Value = new List<object>();
			CalendarTable_Fields_Type_Value.Clear();
			// Fields and Values must be complete before the typed conversion, which indexes both
			// lists together.
			makeFieldValueForMemDB(item, CalendarTable_Dic, ref Fields, ref Values);
			makeFieldValueFromDictionary(Fields, Values, CalendarTable_Dic, ref CalendarTable_Fields_Type_Value);
			if (table == null)
			{
				if (item.CalendarType == CalendarEnumType.Event)
				{
					table = dataProvider.GetMemDBTable("CALENDAR_EVENT");
				}
				else if (item.CalendarType == CalendarEnumType.Task)
				{
					table = dataProvider.GetMemDBTable("TASK");
				}
			}
			if (table == null)
			{
				return -1;
			}
			ulong num = 0uL;
			// An update keys the record by the item's existing RecordID; an insert passes 0 to
			// NewRecord.
			if (status == 2)
			{
				num = (ulong)item.RecordID;
			}
			MemDBRecord memDBRecord = table.NewRecord(num, Fields, CalendarTable_Fields_Type_Value);
			// SUID is set only on insert. A non-numeric sSuid makes TryParse set result to 0, so
			// SUID 0 is written; only the text "-1" skips SetField.
			if (status == 1 && !string.IsNullOrEmpty(sSuid))
			{
				int result = -1;
				int.TryParse(sSuid, out result);
				if (result != -1)
				{
					memDBRecord.SetField("SUID", result);
				}
			}
			switch (status)
			{
			case 1:
				table.InsertRecord(memDBRecord);
				break;
			case 2:
				table.UpdateRecord(memDBRecord);
				break;
			}
			// The record's LUID is narrowed to int for the caller.
			recordID = (int)memDBRecord.LUID;
			return recordID;
		}

		/// <summary>
		/// Parses create-table text into column-to-type pairs. CR, LF, tab and comma become spaces,
		/// the text is split on spaces, and consecutive tokens pair up as name and type. "ID
		/// INT,\r\nSUBJECT VARCHAR(100)" gives ID to INT and SUBJECT to VARCHAR(100), with
		/// parentheses kept in the type. Each column must be exactly two tokens: an odd count makes
		/// array[i + 1] run past the end and throw, and a repeated name makes Add throw. It always
		/// returns true.
		/// </summary>
		private bool GetModelDB_SchemaTabel(Dictionary<string, string> PimsTable_Dic, string PimsTable)
		{
			PimsTable_Dic.Clear();
			string input = PimsTable;
			string pattern = "[\\r\\n\\t,]";
			string input2 = Regex.Replace(input, pattern, " ");
			string[] separator = new string[1] { " " };
			string[] array = input2.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array.Length; i += 2)
			{
				PimsTable_Dic.Add(array[i], array[i + 1]);
			}
			return true;
		}

		/// <summary>
		/// Must run before any calendar or memo write, because those paths read the schema text and
		/// the connection stored here. The phonebook schema value is read and discarded, and the
		/// method always returns true.
		/// </summary>
		public bool Initialize(IDeviceConnection deviceConnection)
		{
			_deviceConnection = deviceConnection;
			_ = _deviceConnection.Parent.GetModelDBProperty("PhoneBook.schema.PHONEBOOK.createTable");
			CalendarTable = _deviceConnection.Parent.GetModelDBProperty("Schedule.schema.CALENDAR_EVENT.createTable");
			TaskTable = _deviceConnection.Parent.GetModelDBProperty("Task.schema.TASK.createTable");
			MemoTable = _deviceConnection.Parent.GetModelDBProperty("Memo.schema.MEMOS.createTable");
			return true;
		}

		/// <summary>
		/// Contacts only, with progress counts for the handler; any other type returns -1, and
		/// exceptions are not caught here.
		/// </summary>
		public int InsertData(OleDbConnection conn, object data, DeviceDataProvider dataProvider, int TotalChangeCount, int CurrentChangeCount)
		{
			if (data is PhonebookItem)
			{
				if (_phonebookDbHandler == null)
				{
					_phonebookDbHandler = new PhonebookDBHandler("PHONEBOOK", dataProvider, conn);
				}
				_phonebookDbHandler.SetDbConnection(conn);
				return _phonebookDbHandler.CreateItemToMirrorDB((PhonebookItem)data, TotalChangeCount, CurrentChangeCount);
			}
			return -1;
		}

		/// <summary>
		/// Routes one new item with no SUID of its own (the form the phone providers use).
		/// </summary>
		public int InsertData(OleDbConnection conn, object data, DeviceDataProvider dataProvider)
		{
			// The empty SUID fails CreateMemDBSingleData's IsNullOrEmpty check, so no SUID field
			// is set.
			return InsertData(conn, data, dataProvider, "");
		}

		/// <summary>
		/// Main insert dispatcher. It returns the handler's result or the new record's LUID, 1 for
		/// a memo written by SQL, and -1 for an unmatched type or any exception.
		/// </summary>
		public int InsertData(OleDbConnection conn, object data, DeviceDataProvider dataProvider, string sSuid)
		{
			DebugPrint("[JDoe] Start InsertData");
			try
			{
				// Both model flags are read again on each call; only the exact lowercase "true" in
				// strFlag sends calendar items to MemDB.
				string strFlag = dataProvider.GetModelDBProperty("UseMemDBEx");
				string useMessageMemDB = dataProvider.GetModelDBProperty("UseMessageMemDB");
				if (data is PhonebookItem)
				{
					if (_phonebookDbHandler == null)
					{
						_phonebookDbHandler = new PhonebookDBHandler("PHONEBOOK", dataProvider, conn);
					}
					_phonebookDbHandler.SetDbConnection(conn);
					return _phonebookDbHandler.CreateItemToMirrorDB((PhonebookItem)data, sSuid);
				}
				if (data is PhoneBookGroupItem)
				{
					if (_groupDbHandler == null)
					{
						_groupDbHandler = new PhonebookDBHandler("PB_GROUP", dataProvider, conn);
					}
					_groupDbHandler.SetDbConnection(conn);
					return _groupDbHandler.CreateGroupToMirrorDB((PhoneBookGroupItem)data);
				}
				if (data is GroupMacthItem)
				{
					if (_matchDbHandler == null)
					{
						_matchDbHandler = new PhonebookDBHandler("GROUP_MEMBERS", dataProvider, conn);
					}
					_matchDbHandler.SetDbConnection(conn);
					return _matchDbHandler.CreateGroupMembersToMirrorDB((GroupMacthItem)data);
				}
				if (data is CalendarItem)
				{
					DebugPrint("[JDoe] Start Calendar");
					// For tasks the model flag is replaced by an exact, case-sensitive comparison
					// of the device's DCA ProgID with one fixed value; events keep the model flag.
					if ((data as CalendarItem).CalendarType == CalendarEnumType.Task && _deviceConnection != null && _deviceConnection.Parent != null)
					{
						strFlag = ((!(_deviceConnection.Parent.DCAProgID == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX")) ? "false" : "true");
					}
					if (strFlag == "true")
					{
						if ((data as CalendarItem).CalendarType == CalendarEnumType.Event)
						{
							// The schema is parsed once per instance; later inserts and updates
							// reuse the same dictionary.
							if (CalendarTable_Dic == null)
							{
								CalendarTable_Dic = new Dictionary<string, string>();
								DebugPrint("[JDoe] Start CalendarTable_Dic");
								GetModelDB_SchemaTabel(CalendarTable_Dic, CalendarTable);
							}
							DebugPrint("[JDoe] Start CreateMemDBSingleData");
							return CreateMemDBSingleData((CalendarItem)data, CalendarTable_Dic, 1, dataProvider, sSuid);
						}
						if ((data as CalendarItem).CalendarType == CalendarEnumType.Task)
						{
							if (TaskTable_Dic == null)
							{
								TaskTable_Dic = new Dictionary<string, string>();
								DebugPrint("[JDoe] Start TaskTable_Dic");
								GetModelDB_SchemaTabel(TaskTable_Dic, TaskTable);
							}
							DebugPrint("[JDoe] Start CreateMemDBSingleData");
							return CreateMemDBSingleData((CalendarItem)data, TaskTable_Dic, 1, dataProvider, sSuid);
						}
					}
					else
					{
						return InsertAppointment(conn, (CalendarItem)data, sSuid);
					}
				}
				else
				{
					if (data is TodoGroupItem)
					{
						return (int)InsertTaskGroup(conn, (TodoGroupItem)data, sSuid);
					}
					if (data is CalendarGroupItem)
					{
						return (int)InsertAppointmentGroup(conn, (CalendarGroupItem)data, sSuid);
					}
					if (data is MemoItem)
					{
						// The memo profile is fetched through _deviceConnection before the null
						// check further down. A null GetFieldInfo result means the profile lacks
						// that field, which turns CREATE_DATE support off.
						IDeviceProfile deviceProfile = _deviceConnection.Parent.GetDeviceProfile("Memo");
						DataFieldInfo fieldInfo = deviceProfile.GetFieldInfo(1048580);
						bool supportCreateDate = fieldInfo != null;
						MemDBTable memDBTable = dataProvider.GetMemDBTable("MEMOS");
						if (_deviceConnection != null && _deviceConnection.Parent != null)
						{
							// As with tasks, the device ProgID decides, replacing the model's
							// UseMessageMemDB value; the test below ignores case.
							useMessageMemDB = ((!(_deviceConnection.Parent.DCAProgID == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX")) ? "false" : "true");
						}
						if (!string.IsNullOrEmpty(useMessageMemDB) && useMessageMemDB.ToUpperInvariant() == "TRUE")
						{
							// The returned query text is discarded here; the record is built from
							// the static MemoItem.Fields and MemoItem.Values, so this call has to
							// come right before NewRecord.
							MemoItem.CreateMemoQuery((MemoItem)data, supportCreateDate, dataProvider.DeviceConnection, TwoPhoneMode.Basic);
							MemDBRecord memDBRecord = memDBTable.NewRecord(0uL, MemoItem.Fields, (List<object>)MemoItem.Values);
							memDBTable.InsertRecord(memDBRecord);
							return (int)memDBRecord.LUID;
						}
						// The SQL path runs the generated text as it stands and reports 1 without
						// checking the affected row count.
						string sQuery2 = MemoItem.CreateMemoQuery((MemoItem)data, supportCreateDate, dataProvider.DeviceConnection, TwoPhoneMode.Basic);
						OleDbCommand oleDbCommand = new OleDbCommand(sQuery2, conn);
						oleDbCommand.ExecuteNonQuery();
						return 1;
					}
				}
				return -1;
			}
			catch (Exception ex)
			{
				// Any exception, including schema parse or conversion errors, is logged and
				// returned as -1.
				DebugPrint(ex.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Update counterpart of InsertData with the same dispatch and ProgID overrides, but with
		/// no try/catch, so exceptions reach the caller. Contacts return 1 or 0 from the handler; a
		/// phonebook group always returns 1. Calendar items through MemDB use status 2, which keys
		/// the record by RecordID and sets no SUID.
		/// </summary>
		public int UpdateData(OleDbConnection conn, object data, string Uri, DeviceDataProvider dataProvider)
		{
			string strFlag = dataProvider.GetModelDBProperty("UseMemDBEx");
			string useMessageMemDB = dataProvider.GetModelDBProperty("UseMessageMemDB");
			if (data is PhonebookItem)
			{
				if (_phonebookDbHandler == null)
				{
					_phonebookDbHandler = new PhonebookDBHandler("PHONEBOOK", dataProvider, conn);
				}
				_phonebookDbHandler.SetDbConnection(conn);
				if (_phonebookDbHandler.UpdateItemToMirrorDB((PhonebookItem)data, Uri))
				{
					return 1;
				}
				return 0;
			}
			if (data is PhoneBookGroupItem)
			{
				if (_groupDbHandler == null)
				{
					_groupDbHandler = new PhonebookDBHandler("PB_GROUP", dataProvider, conn);
				}
				_groupDbHandler.SetDbConnection(conn);
				_groupDbHandler.UpdateGroupToMirrorDB((PhoneBookGroupItem)data);
				return 1;
			}
			if (data is CalendarItem)
			{
				if ((data as CalendarItem).CalendarType == CalendarEnumType.Task && _deviceConnection != null && _deviceConnection.Parent != null)
				{
					strFlag = ((!(_deviceConnection.Parent.DCAProgID == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX")) ? "false" : "true");
				}
				if (strFlag == "true")
				{
					if ((data as CalendarItem).CalendarType == CalendarEnumType.Event)
					{
						if (CalendarTable_Dic == null)
						{
							CalendarTable_Dic = new Dictionary<string, string>();
							GetModelDB_SchemaTabel(CalendarTable_Dic, CalendarTable);
						}
						return CreateMemDBSingleData((CalendarItem)data, CalendarTable_Dic, 2, dataProvider, "");
					}
					if ((data as CalendarItem).CalendarType == CalendarEnumType.Task)
					{
						if (TaskTable_Dic == null)
						{
							TaskTable_Dic = new Dictionary<string, string>();
							GetModelDB_SchemaTabel(TaskTable_Dic, TaskTable);
						}
						return CreateMemDBSingleData((CalendarItem)data, TaskTable_Dic, 2, dataProvider, "");
					}
				}
				else
				{
					// Uri identifies the row for the SQL update; the MemDB path above does not use
					// it.
					return UpdateAppointment(conn, (CalendarItem)data, Uri);
				}
			}
			else
			{
				if (data is CalendarGroupItem)
				{
					return UpdateAppointmentGroup(conn, (CalendarGroupItem)data);
				}
				if (data is TodoGroupItem)
				{
					return UpdateTaskGroup(conn, (TodoGroupItem)data);
				}
				if (data is MemoItem)
				{
					IDeviceProfile deviceProfile = _deviceConnection.Parent.GetDeviceProfile("Memo");
					DataFieldInfo fieldInfo = deviceProfile.GetFieldInfo(1048580);
					bool supportCreateDate = fieldInfo != null;
					MemDBTable memDBTable = dataProvider.GetMemDBTable("MEMOS");
					if (_deviceConnection != null && _deviceConnection.Parent != null)
					{
						useMessageMemDB = ((!(_deviceConnection.Parent.DCAProgID == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX")) ? "false" : "true");
					}
					if (!string.IsNullOrEmpty(useMessageMemDB) && useMessageMemDB.ToUpperInvariant() == "TRUE")
					{
						MemoItem memoItem = (MemoItem)data;
						// This path uses the item's own SupportCreateDate, whereas the SQL path
						// below uses the flag derived from the profile.
						MemoItem.CreateMemoQuery(memoItem, memoItem.SupportCreateDate, dataProvider.DeviceConnection, TwoPhoneMode.Basic);
						MemDBRecord memDBRecord = memDBTable.NewRecord((ulong)memoItem.RecordID, MemoItem.Fields, (List<object>)MemoItem.Values);
						memDBTable.UpdateRecord(memDBRecord);
						return (int)memDBRecord.LUID;
					}
					return UpdateMemo(conn, (MemoItem)data, Uri, supportCreateDate);
				}
			}
			return -1;
		}

		/// <summary>
		/// Reads only DETAIL and CREATE_DATE, and SupportCreateDate becomes true only when the row
		/// has a CREATE_DATE column. A NULL column arrives as DBNull, whose ToString is empty, so
		/// the text is set to "". MemoType is always Memo.
		/// </summary>
		public MemoItem GetMemoItem(OleDbDataReader reader)
		{
			MemoItem memoItem = new MemoItem();
			memoItem.SupportCreateDate = false;
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string fieldValue = ((reader.GetValue(i) == null) ? null : reader.GetValue(i).ToString());
				switch (reader.GetName(i))
				{
				case "DETAIL":
					memoItem.Content = fieldValue;
					break;
				case "CREATE_DATE":
					memoItem.CreateDate = fieldValue;
					memoItem.SupportCreateDate = true;
					break;
				}
			}
			memoItem.MemoType = MemoEnumType.Memo;
			return memoItem;
		}

		/// <summary>
		/// A null record gives an empty item. Fields whose string form is empty are skipped, so the
		/// item's defaults stay, and DateTime values are formatted before they are mapped.
		/// </summary>
		public MemoItem GetMemoItem(MemDBRecord record)
		{
			MemoItem memoItem = new MemoItem();
			if (record != null)
			{
				foreach (KeyValuePair<string, object> field in record.Fields)
				{
					string value = "";
					if (field.Value is DateTime)
					{
						value = ((DateTime)field.Value).ToString("yyyy-MM-dd HH:mm:ss");
					}
					else if (field.Value == null)
					{
						value = string.Empty;
					}
					else
					{
						value = field.Value.ToString();
					}
					if (!string.IsNullOrEmpty(value))
					{
						string key = field.Key;
						GetMemoFromMirroDB(memoItem, value, key);
					}
				}
			}
			return memoItem;
		}

		/// <summary>
		/// Applies one MemDB column to a memo; an unparseable ID or MEMOTYPE becomes 0, and unknown
		/// names are ignored.
		/// </summary>
		private static void GetMemoFromMirroDB(MemoItem item, string value, string sFieldName)
		{
			int result;
			switch (sFieldName)
			{
			case "ID":
				item.RecordID = ((!int.TryParse(value, out result)) ? 0 : result);
				break;
			case "CREATE_DATE":
				item.CreateDate = value;
				item.SupportCreateDate = true;
				break;
			case "DETAIL":
				item.Content = value;
				break;
			case "MEMOTYPE":
				item.MemoType = (MemoEnumType)((!int.TryParse(value, out result)) ? 0 : result);
				break;
			}
		}

		/// <summary>
		/// Applies one named column to a calendar item. Unparseable numbers become 0, unparseable
		/// dates become DateTime.MinValue, and unknown names are ignored.
		/// GetCalendarItem(MemDBRecord) calls it only with non-empty values.
		/// </summary>
		private static void GetCalendarFromMirroDB(CalendarItem item, string value, string sFieldName, CalendarEnumType calType)
		{
			int result;
			DateTime dateValue;
			bool boolValue;
			switch (sFieldName)
			{
			case "ID":
				item.RecordID = ((!int.TryParse(value, out result)) ? 0 : result);
				break;
			case "SUID":
				item.SUID = ((!int.TryParse(value, out result)) ? 0 : result);
				break;
			case "TYPE":
				item.Type = value;
				break;
			case "SUBJECT":
				item.Subject = value;
				break;
			case "DETAIL":
				item.Detail = value;
				break;
			case "LOCATION":
				item.Location = value;
				break;
			case "START_DATE":
				item.StartTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				break;
			case "END_DATE":
				item.EndTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				break;
			case "ALARM_TYPE":
				item.AlarmType = value;
				break;
			case "ALARM_VALUE":
				if (value.Length > 0)
				{
					item.AlarmMinutes = ((!int.TryParse(value, out result)) ? 0 : result);
				}
				break;
			case "ALARM_TIME":
				if (value != null && value.Length > 0)
				{
					item.AlarmTargetDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				}
				else
				{
					item.AlarmTargetDate = DateTime.MinValue;
				}
				break;
			case "RECURRENCE_TYPE":
				item.RecurrenceType = value;
				break;
			case "RECURRENCE_EVERY":
				if (value.Length > 0)
				{
					item.RecurrenceEvery = ((!int.TryParse(value, out result)) ? 0 : result);
				}
				break;
			case "RECURRENCE_FLAG":
				if (value.Length > 0)
				{
					item.RecurrenceFlag = ((!int.TryParse(value, out result)) ? 0 : result);
				}
				break;
			case "RECURRENCE_EXPIRE_TYPE":
				// Expire type "2" forces the expire date to 2099-12-31, and the
				// RECURRENCE_EXPIRE_DATE case then leaves it alone. If the date column comes
				// first, the date is set and later overwritten, so either column order ends at
				// 2099-12-31.
				item.RecurrenceExpireType = value;
				if (item.RecurrenceExpireType == "2")
				{
					item.RecurrenceExpireDate = new DateTime(2099, 12, 31);
				}
				break;
			case "RECURRENCE_EXPIRE_VALUE":
				if (value.Length > 0)
				{
					item.RecurrenceExpireValue = ((!int.TryParse(value, out result)) ? 0 : result);
				}
				break;
			case "RECURRENCE_EXPIRE_DATE":
				if (item.RecurrenceExpireType != "2")
				{
					if (value != null && value.Length > 0)
					{
						item.RecurrenceExpireDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						item.RecurrenceExpireDate = DateTime.MinValue;
					}
				}
				break;
			// Tasks store priority as text, matched ignoring case; anything unrecognised becomes
			// None. For events "1" maps to Normal, "2" to High, and any other value to None.
			case "PRIORITY":
				if (calType == CalendarEnumType.Task)
				{
					if (value == null)
					{
						item.PriorityType = PriorityEnumType.Normal;
						break;
					}
					switch (value.ToUpperInvariant())
					{
					case "HIGH":
						item.PriorityType = PriorityEnumType.High;
						break;
					case "LOW":
						item.PriorityType = PriorityEnumType.Low;
						break;
					case "NORMAL":
						item.PriorityType = PriorityEnumType.Normal;
						break;
					default:
						item.PriorityType = PriorityEnumType.None;
						break;
					}
				}
				else if (value == "1")
				{
					item.PriorityType = PriorityEnumType.Normal;
				}
				else if (value == "2")
				{
					item.PriorityType = PriorityEnumType.High;
				}
				else
				{
					item.PriorityType = PriorityEnumType.None;
				}
				break;
			case "DONE_STATE":
				item.DoneState = value;
				break;
			// bool.TryParse accepts only "True" or "False", in any case; "1" or "0" gives false.
			case "ISALLDAY":
				if (value.Length > 0)
				{
					item.IsAllDay = ((!bool.TryParse(value, out boolValue)) ? false : boolValue);
				}
				break;
			case "ALARM_TARGET_DATE":
				if (value != null && value.Length > 0)
				{
					item.AlarmTargetDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				}
				else
				{
					item.AlarmTargetDate = DateTime.MinValue;
				}
				break;
			case "ALARM_BEFORETARGET_VALUE":
				if (value != null && value.Length > 0)
				{
					item.AlarmBeforeTargetValue = ((!int.TryParse(value, out result)) ? 0 : result);
				}
				break;
			case "ALARM_BEFORETARGET_TIME":
				if (value != null && value.Length > 0)
				{
					item.AlarmBeforeTargetTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				}
				else
				{
					item.AlarmBeforeTargetTime = DateTime.MinValue;
				}
				break;
			case "RECURRENCE_EVERY_DATE":
				if (value != null && value.Length > 0)
				{
					item.RecurrenceEveryDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				}
				else
				{
					item.RecurrenceEveryDate = DateTime.MinValue;
				}
				break;
			// CATEGORIES, SENSITIVITY and STATUS are copied as strings with no checks.
			case "CATEGORIES":
				item.CategoryNames = value.ToString();
				break;
			case "SENSITIVITY":
				item.Sensitivity = value.ToString();
				break;
			case "STATUS":
				item.Status = value.ToString();
				break;
			// SavedTime and LastModificationTime both take the parsed LAST_MODIFIED value.
			case "LAST_MODIFIED":
				item.SavedTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				item.LastModificationTime = item.SavedTime;
				break;
			case "ICON_TYPE":
				item.IconType = ((value != null) ? value.ToString() : "");
				break;
			case "UID":
				item.UID = ((value != null) ? value.ToString() : "");
				break;
			case "EXTYPE":
				if (value == "1")
				{
					item.ExType = RecurrenceExcptionType.Delete;
				}
				else if (value == "2")
				{
					item.ExType = RecurrenceExcptionType.Update;
				}
				else
				{
					item.ExType = RecurrenceExcptionType.None;
				}
				break;
			case "EXDATE":
				if (value != null && value.Length > 0)
				{
					item.ExDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
				}
				else
				{
					item.ExDate = DateTime.MinValue;
				}
				break;
			// Event and task group ids both end up in CalendarGroup; a bad event id becomes 0, not
			// -1.
			case "CALENDARGROUP_ID_0":
				item.CalendarGroup = ((!int.TryParse(value, out result)) ? 0 : result);
				break;
			case "TASK_GROUP_ID":
				if (value.Length > 0)
				{
					item.CalendarGroup = ((!int.TryParse(value, out result)) ? 0 : result);
				}
				break;
			}
		}

		/// <summary>
		/// CalendarType comes from the argument and is set after the fields, so no column can
		/// override it.
		/// </summary>
		public CalendarItem GetCalendarItem(MemDBRecord record, CalendarEnumType calType)
		{
			CalendarItem calendarItem = new CalendarItem();
			if (record != null)
			{
				foreach (KeyValuePair<string, object> field in record.Fields)
				{
					string value = "";
					if (field.Value is DateTime)
					{
						value = ((DateTime)field.Value).ToString("yyyy-MM-dd HH:mm:ss");
					}
					else if (field.Value == null)
					{
						value = string.Empty;
					}
					else
					{
						value = field.Value.ToString();
					}
					if (!string.IsNullOrEmpty(value))
					{
						string key = field.Key;
						GetCalendarFromMirroDB(calendarItem, value, key, calType);
					}
				}
			}
			calendarItem.CalendarType = calType;
			return calendarItem;
		}

		/// <summary>
		/// Same mapping as GetCalendarFromMirroDB, written inline, with differences. Empty values
		/// are not skipped, so text fields can become "". An empty START_DATE or END_DATE gives
		/// 4501-01-01 instead of MinValue. CALENDARGROUP_ID_0 is not read, and a column with an
		/// empty name sets IconType.
		/// </summary>
		public CalendarItem GetCalendarItem(OleDbDataReader reader, CalendarEnumType calType)
		{
			CalendarItem calendarItem = new CalendarItem();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string value = "";
				// Each DateTime is formatted to the same text pattern the writers use, then parsed
				// again by the cases below.
				if (reader.GetValue(i) is DateTime)
				{
					value = ((DateTime)reader.GetValue(i)).ToString("yyyy-MM-dd HH:mm:ss");
				}
				else if (reader.GetValue(i) == null)
				{
					value = string.Empty;
				}
				else
				{
					value = reader.GetValue(i).ToString();
				}
				int result;
				DateTime dateValue;
				bool boolValue;
				switch (reader.GetName(i))
				{
				case "ID":
					calendarItem.RecordID = ((!int.TryParse(value, out result)) ? 0 : result);
					break;
				case "SUID":
					calendarItem.SUID = ((!int.TryParse(value, out result)) ? 0 : result);
					break;
				case "TYPE":
					calendarItem.Type = value;
					break;
				case "SUBJECT":
					calendarItem.Subject = value;
					break;
				case "DETAIL":
					calendarItem.Detail = value;
					break;
				case "LOCATION":
					calendarItem.Location = value;
					break;
				case "START_DATE":
					if (value != null && value.Length > 0)
					{
						calendarItem.StartTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						// A NULL column reaches here as "" through DBNull.ToString, so a missing
						// start date reads as the year 4501, not as MinValue.
						calendarItem.StartTime = new DateTime(4501, 1, 1);
					}
					break;
				case "END_DATE":
					if (value != null && value.Length > 0)
					{
						calendarItem.EndTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						calendarItem.EndTime = new DateTime(4501, 1, 1);
					}
					break;
				case "ALARM_TYPE":
					calendarItem.AlarmType = value;
					break;
				case "ALARM_VALUE":
					if (value.Length > 0)
					{
						calendarItem.AlarmMinutes = ((!int.TryParse(value, out result)) ? 0 : result);
					}
					break;
				case "ALARM_TIME":
					if (value != null && value.Length > 0)
					{
						calendarItem.AlarmTargetDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						calendarItem.AlarmTargetDate = DateTime.MinValue;
					}
					break;
				case "RECURRENCE_TYPE":
					calendarItem.RecurrenceType = value;
					break;
				case "RECURRENCE_EVERY":
					if (value.Length > 0)
					{
						calendarItem.RecurrenceEvery = ((!int.TryParse(value, out result)) ? 0 : result);
					}
					break;
				case "RECURRENCE_FLAG":
					if (value.Length > 0)
					{
						calendarItem.RecurrenceFlag = ((!int.TryParse(value, out result)) ? 0 : result);
					}
					break;
				case "RECURRENCE_EXPIRE_TYPE":
					calendarItem.RecurrenceExpireType = value;
					if (calendarItem.RecurrenceExpireType == "2")
					{
						calendarItem.RecurrenceExpireDate = new DateTime(2099, 12, 31);
					}
					break;
				case "RECURRENCE_EXPIRE_VALUE":
					if (value.Length > 0)
					{
						calendarItem.RecurrenceExpireValue = ((!int.TryParse(value, out result)) ? 0 : result);
					}
					break;
				case "RECURRENCE_EXPIRE_DATE":
					if (calendarItem.RecurrenceExpireType != "2")
					{
						if (value != null && value.Length > 0)
						{
							calendarItem.RecurrenceExpireDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
						}
						else
						{
							calendarItem.RecurrenceExpireDate = DateTime.MinValue;
						}
					}
					break;
				case "PRIORITY":
					if (calType == CalendarEnumType.Task)
					{
						if (value == null)
						{
							calendarItem.PriorityType = PriorityEnumType.Normal;
							break;
						}
						switch (value.ToUpperInvariant())
						{
						case "HIGH":
							calendarItem.PriorityType = PriorityEnumType.High;
							break;
						case "LOW":
							calendarItem.PriorityType = PriorityEnumType.Low;
							break;
						case "NORMAL":
							calendarItem.PriorityType = PriorityEnumType.Normal;
							break;
						default:
							calendarItem.PriorityType = PriorityEnumType.None;
							break;
						}
					}
					else if (value == "1")
					{
						calendarItem.PriorityType = PriorityEnumType.Normal;
					}
					else if (value == "2")
					{
						calendarItem.PriorityType = PriorityEnumType.High;
					}
					else
					{
						calendarItem.PriorityType = PriorityEnumType.None;
					}
					break;
				case "DONE_STATE":
					calendarItem.DoneState = value;
					break;
				case "ISALLDAY":
					if (value.Length > 0)
					{
						calendarItem.IsAllDay = ((!bool.TryParse(value, out boolValue)) ? false : boolValue);
					}
					break;
				case "ALARM_TARGET_DATE":
					if (value != null && value.Length > 0)
					{
						calendarItem.AlarmTargetDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						calendarItem.AlarmTargetDate = DateTime.MinValue;
					}
					break;
				case "ALARM_BEFORETARGET_VALUE":
					if (value != null && value.Length > 0)
					{
						calendarItem.AlarmBeforeTargetValue = ((!int.TryParse(value, out result)) ? 0 : result);
					}
					break;
				case "ALARM_BEFORETARGET_TIME":
					if (value != null && value.Length > 0)
					{
						calendarItem.AlarmBeforeTargetTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						calendarItem.AlarmBeforeTargetTime = DateTime.MinValue;
					}
					break;
				case "RECURRENCE_EVERY_DATE":
					if (value != null && value.Length > 0)
					{
						calendarItem.RecurrenceEveryDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						calendarItem.RecurrenceEveryDate = DateTime.MinValue;
					}
					break;
				case "CATEGORIES":
					calendarItem.CategoryNames = value.ToString();
					break;
				case "SENSITIVITY":
					calendarItem.Sensitivity = value.ToString();
					break;
				case "STATUS":
					calendarItem.Status = value.ToString();
					break;
				case "LAST_MODIFIED":
					calendarItem.SavedTime = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					calendarItem.LastModificationTime = calendarItem.SavedTime;
					break;
				case "ICON_TYPE":
					calendarItem.IconType = ((value != null) ? value.ToString() : "");
					break;
				case "UID":
					calendarItem.UID = ((value != null) ? value.ToString() : "");
					break;
				case "EXTYPE":
					if (value == "1")
					{
						calendarItem.ExType = RecurrenceExcptionType.Delete;
					}
					else if (value == "2")
					{
						calendarItem.ExType = RecurrenceExcptionType.Update;
					}
					else
					{
						calendarItem.ExType = RecurrenceExcptionType.None;
					}
					break;
				case "EXDATE":
					if (value != null && value.Length > 0)
					{
						calendarItem.ExDate = ((!DateTime.TryParse(value, out dateValue)) ? DateTime.MinValue : dateValue);
					}
					else
					{
						calendarItem.ExDate = DateTime.MinValue;
					}
					break;
				case "TASK_GROUP_ID":
					if (value.Length > 0)
					{
						calendarItem.CalendarGroup = ((!int.TryParse(value, out result)) ? 0 : result);
					}
					break;
				case "":
					calendarItem.IconType = ((value != null) ? value.ToString() : "");
					break;
				}
			}
			calendarItem.CalendarType = calType;
			return calendarItem;
		}

		/// <summary>
		/// Empty values are skipped, so PhonebookParseHelper.SetFields sees only columns that hold
		/// data; DateTimes are formatted first.
		/// </summary>
		public PhonebookItem GetContact(OleDbDataReader reader)
		{
			PhonebookItem phonebookItem = new PhonebookItem();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string fieldValue = "";
				if (reader.GetValue(i) is DateTime)
				{
					fieldValue = ((DateTime)reader.GetValue(i)).ToString("yyyy-MM-dd HH:mm:ss");
				}
				else if (reader.GetValue(i) == null)
				{
					fieldValue = string.Empty;
				}
				else
				{
					fieldValue = reader.GetValue(i).ToString();
				}
				if (fieldValue.Length == 0)
				{
					continue;
				}
				string fieldName = reader.GetName(i);
				PhonebookParseHelper.SetFields(phonebookItem, fieldName, fieldValue);
			}
			return phonebookItem;
		}

		public PhoneBookGroupItem GetGroup(OleDbDataReader reader)
		{
			// GroupName starts as "" so it is not null when no column sets it.
			PhoneBookGroupItem phoneBookGroupItem = new PhoneBookGroupItem();
			phoneBookGroupItem.GroupName = "";
			for (int i = 0; i < reader.FieldCount; i++)
			{
				// GetValue returns DBNull for NULL columns, so fieldValue is an empty string rather than
				// null in that case.
				string fieldValue = ((reader.GetValue(i) == null) ? null : reader.GetValue(i).ToString());
				if (fieldValue.Length != 0)
				{
					string fieldName = reader.GetName(i);
					PhoneBookGroupItem.SetItemField(phoneBookGroupItem, fieldName, fieldValue);
				}
			}
			return phoneBookGroupItem;
		}

		public PhonebookItem GetContact(MemDBRecord record)
		{
			// Name fields start as "" so the contact has non-null names even when the record is
			// null or lacks them.
			PhonebookItem phonebookItem = new PhonebookItem();
			phonebookItem.FirstName = "";
			phonebookItem.LastName = "";
			phonebookItem.DisplayName = "";
			if (record != null)
			{
				foreach (KeyValuePair<string, object> field in record.Fields)
				{
					string value = "";
					if (field.Value is DateTime)
					{
						value = ((DateTime)field.Value).ToString("yyyy-MM-dd HH:mm:ss");
					}
					else if (field.Value == null)
					{
						value = string.Empty;
					}
					else
					{
						value = field.Value.ToString();
					}
					if (!string.IsNullOrEmpty(value))
					{
						string key = field.Key;
						PhonebookParseHelper.SetFields(phonebookItem, key, value);
					}
				}
			}
			return phonebookItem;
		}

		/// <summary>
		/// Same pattern as GetContact(MemDBRecord) without date formatting: values are plain
		/// ToString, and empty ones are skipped.
		/// </summary>
		public PhoneBookGroupItem GetGroup(MemDBRecord record)
		{
			PhoneBookGroupItem phoneBookGroupItem = new PhoneBookGroupItem();
			phoneBookGroupItem.GroupName = "";
			if (record != null)
			{
				foreach (KeyValuePair<string, object> field in record.Fields)
				{
					string value = ((field.Value == null) ? string.Empty : field.Value.ToString());
					if (!string.IsNullOrEmpty(value))
					{
						string key = field.Key;
						PhoneBookGroupItem.SetItemField(phoneBookGroupItem, key, value);
					}
				}
			}
			return phoneBookGroupItem;
		}

		/// <summary>
		/// A null record gives a group whose only set value is the empty Name.
		/// </summary>
		public CalendarGroupItem GetCalendarGroup(MemDBRecord record)
		{
			CalendarGroupItem calendarGroupItem = new CalendarGroupItem();
			calendarGroupItem.Name = "";
			if (record != null)
			{
				foreach (KeyValuePair<string, object> field in record.Fields)
				{
					string value = ((field.Value == null) ? string.Empty : field.Value.ToString());
					if (!string.IsNullOrEmpty(value))
					{
						string key = field.Key;
						CalendarGroupItem.SetItemField(calendarGroupItem, key, value);
					}
				}
			}
			return calendarGroupItem;
		}

		public CalendarGroupItem GetCalendarGroup(OleDbDataReader reader)
		{
			CalendarGroupItem calendarGroupItem = new CalendarGroupItem();
			calendarGroupItem.Name = "";
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string fieldValue = ((reader.GetValue(i) == null) ? null : reader.GetValue(i).ToString());
				if (fieldValue.Length != 0)
				{
					string fieldName = reader.GetName(i);
					CalendarGroupItem.SetItemField(calendarGroupItem, fieldName, fieldValue);
				}
			}
			return calendarGroupItem;
		}

		/// <summary>
		/// Reader counterpart for task groups; SetItemField receives only non-empty values.
		/// </summary>
		public TodoGroupItem GetTaskGroup(OleDbDataReader reader)
		{
			TodoGroupItem todoGroupItem = new TodoGroupItem();
			todoGroupItem.Name = "";
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string fieldValue = ((reader.GetValue(i) == null) ? null : reader.GetValue(i).ToString());
				if (fieldValue.Length != 0)
				{
					string fieldName = reader.GetName(i);
					TodoGroupItem.SetItemField(todoGroupItem, fieldName, fieldValue);
				}
			}
			return todoGroupItem;
		}

		/// <summary>
		/// Exact-name form of AddInsertFieldEx.
		/// </summary>
		public bool AddInsertField(string targetFieldName, string compareFieldName, string value, ref bool isFirstItem, ref string strQueryInsert, ref string strQueryValues)
		{
			return AddInsertFieldEx(targetFieldName, compareFieldName, value, isContains: false, ref isFirstItem, ref strQueryInsert, ref strQueryValues);
		}

		/// <summary>
		/// Adds one column and its quoted value to two parallel SQL fragments when the names match:
		/// exactly, or with isContains, when compareFieldName contains targetFieldName. For a first
		/// call with SUBJECT and It's, the fragments become " SUBJECT" and " 'It''s'", and
		/// isFirstItem turns false so later matches are preceded by ", ". A null value or a
		/// mismatch appends nothing and returns false.
		/// </summary>
		public bool AddInsertFieldEx(string targetFieldName, string compareFieldName, string value, bool isContains, ref bool isFirstItem, ref string strQueryInsert, ref string strQueryValues)
		{
			if (value == null)
			{
				return false;
			}
			if (isContains && compareFieldName.Contains(targetFieldName) || (!isContains && targetFieldName == compareFieldName))
			{
				if (!isFirstItem)
				{
					strQueryInsert += ", ";
					strQueryValues += ", ";
				}
				else
				{
					isFirstItem = false;
				}
				// compareFieldName, not targetFieldName, is the column name written into the
				// query.
				strQueryInsert = strQueryInsert + " " + compareFieldName;
				strQueryValues = strQueryValues + " '" + MakeInsertableString(value) + "'";
				return true;
			}
			return false;
		}

		/// <summary>
		/// Text form used for task priority; None and Normal both give "Normal".
		/// </summary>
		protected string GetPriority(PriorityEnumType priotiryType)
		{
			string result = "Normal";
			switch (priotiryType)
			{
			case PriorityEnumType.High:
				result = "High";
				break;
			case PriorityEnumType.Low:
				result = "Low";
				break;
			default:
				result = "Normal";
				break;
			}
			return result;
		}

		/// <summary>
		/// Digit form of priority: High "2", Low "0", anything else "1".
		/// </summary>
		protected static string GetPrioritySchedule(PriorityEnumType priorityType)
		{
			string result = "1";
			switch (priorityType)
			{
			case PriorityEnumType.High:
				result = "2";
				break;
			case PriorityEnumType.Low:
				result = "0";
				break;
			default:
				result = "1";
				break;
			}
			return result;
		}

		/// <summary>
		/// Doubles single quotes so the text can sit inside a quoted SQL literal: It's becomes
		/// It''s. Null passes through as null, and text without a quote comes back unchanged.
		/// </summary>
		protected string MakeInsertableString(string strString)
		{
			if (strString == null)
			{
				return null;
			}
			int quoteIndex = strString.IndexOf("'");
			if (quoteIndex == -1)
			{
				return strString;
			}
			return strString.Replace("'", "''");
		}

		public void DebugPrint(string msg)
		{
			// The runtime type name is added so log lines show which subclass wrote them.
			SyncHelper.DebugPrint(msg + "-" + GetType(), SYNC_TYPE.common);
		}

		/// <summary>
		/// Updates a memo row by SUID with positional ? parameters, so the AddWithValue calls must
		/// stay in the order DETAIL, CREATE_DATE, SUID. Only MemoType Memo builds a SET clause.
		/// With no parameters the method returns 1 without running anything, and after executing it
		/// returns 1 regardless of the affected row count.
		/// </summary>
		protected int UpdateMemo(OleDbConnection conn, MemoItem item, string Uri, bool SuportCreateTime)
		{
			string cmdText = "";
			OleDbCommand command = new OleDbCommand();
			if (item.MemoType == MemoEnumType.Memo)
			{
				cmdText = $"Update MEMOS set ";
				if (item.Content != null)
				{
					cmdText = cmdText + "DETAIL=?";
					command.Parameters.AddWithValue("DETAIL", item.Content);
				}
				// The leading comma is added only when DETAIL was added first.
				if (item.CreateDate != null && SuportCreateTime)
				{
					cmdText += ((item.Content != null) ? ",CREATE_DATE=" : "CREATE_DATE=");
					cmdText = cmdText + "?";
					command.Parameters.AddWithValue("CREATE_DATE", item.CreateDate);
				}
			}
			if (command.Parameters.Count == 0)
			{
				return 1;
			}
			cmdText = cmdText + " where SUID = ?";
			// A null Uri is bound as DBNull, and SUID = NULL matches no row in SQL, so nothing is
			// updated.
			command.Parameters.AddWithValue("SUID", (object)Uri ?? DBNull.Value);
			command.CommandText = cmdText;
			command.Connection = conn;
			command.ExecuteNonQuery();
			return 1;
		}
	}
}
