/*
 * Turns one CalendarItem into the text of one SQL INSERT or UPDATE for the CALENDAR_EVENT, TASK or
 * DDAY tables. GetInsertQuery and GetUpdateQuery branch on the item's CalendarType, then compare
 * the static dcaTypeString with a fixed list of device names and hand the item to one private
 * builder. Schedule and to-do items whose name is not listed go to Calendar.SQLGenerator instead,
 * together with the static _connection. Both statics are shared by every caller: dcaTypeString
 * picks the builder, and _connection is needed only by that fallback. The builders concatenate
 * quoted values straight into the text, pass free text through MakeInsertableString, and pass
 * priorities through GetPriority or GetPrioritySchedule.
 */
#region Using Directives

using System;

using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Data;



#endregion

namespace CalleVex.Services.DeviceDataServiceImpl
{	
	/// <summary>
	/// Has only static members, so there is no per-instance state. The two public fields below act
	/// as process-wide settings, and every query built by any caller reads them. Changing
	/// dcaTypeString between two calls changes which column layout the second call produces.
	/// </summary>
	internal class QueryHelper
	{
		/// <summary>
		/// Holds the device type name that selects a builder. It is compared against the literal
		/// names in GetInsertQuery and GetUpdateQuery. The empty default matches none of them, so
		/// schedule and to-do items fall back to SQLGenerator. It must not be null: the == tests
		/// only return false for null, but the first CompareTo in the schedule and to-do branches
		/// would then throw NullReferenceException.
		/// </summary>
		public static string dcaTypeString = string.Empty;
		/// <summary>
		/// Read only on the SQLGenerator fallback paths, where it is passed through unchanged. No
		/// builder in this class reads it, so it may stay null as long as dcaTypeString always
		/// matches a listed name or the item is a Today item.
		/// </summary>
		public static IDeviceConnection _connection =null;
		/// <summary>
		/// Returns the INSERT text for one item. Schedules have seven device-specific builders and
		/// to-do items have four. Today items always use CreateAddQueryDU, whatever dcaTypeString
		/// holds. Any other CalendarType value matches no branch, and the empty string is returned.
		/// </summary>
		public static string GetInsertQuery(CalendarItem calendarItem)
		{
			string strQuery = string.Empty;

			// Reads the shared setting once into a local, so every comparison in this call tests
			// the same value even if the static field is reassigned while the method runs.
			string dcaType = dcaTypeString;

			if(calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				
				// The first name that matches returns at once, so the SQLGenerator call below runs
				// only when all seven schedule names fail. For example, with dcaTypeString set to
				// the DeviceDataWM name, the four == tests are false, the CompareTo for WM returns
				// 0, and CreateAddQueryWM's text is returned without reaching the fallback.
				if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataDU")
				{
					strQuery = QueryHelper.CreateAddQueryDU(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataObex")
				{
					strQuery = QueryHelper.CreateAddQueryObex(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataFenrilia2Obex")
				{
					strQuery = QueryHelper.CreateAddQuery2Obex(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataSYM")
				{
					strQuery = QueryHelper.CreateAddQuerySYM(calendarItem);
					return strQuery;
				}
				else if(dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM")==0)
				{
					strQuery = QueryHelper.CreateAddQueryWM(calendarItem);
					return strQuery;
				}
				else if (dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
				{
					strQuery = QueryHelper.CreateAddQueryParagonAT(calendarItem);
					return strQuery;
				}
				else if (dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataKoreaFenriliaObex") == 0)
				{
					strQuery = QueryHelper.CreateAddQueryKoreaFenriliaObex(calendarItem);
					return strQuery;
				}
			
				// Reached only when no name above matched, which includes the empty default. The
				// generated text stays in strQuery and is returned at the end of the method, after
				// the CalendarType chain.
				strQuery = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarAddQuery(_connection, calendarItem);
			
			}
			else if(calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				// To-do items check a shorter list. The DU, Fenrilia2Obex and KoreaFenriliaObex
				// names are absent here, so for to-do items those device types get the
				// SQLGenerator text. The listed builders are also the only ones with a TASK
				// branch.
				if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataSYM")
				{
					strQuery = QueryHelper.CreateAddQuerySYM(calendarItem);
					return strQuery;
				}
				else if(dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM")==0)
				{
					strQuery = QueryHelper.CreateAddQueryWM(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataObex")
				{
					strQuery = QueryHelper.CreateAddQueryObex(calendarItem);
					return strQuery;
				}
				else if (dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
				{
					strQuery = QueryHelper.CreateAddQueryParagonAT(calendarItem);
					return strQuery;
				}

				// The to-do fallback has the same form as the schedule one. It is reached when
				// dcaTypeString is none of the four to-do names.
				strQuery = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarAddQuery(_connection, calendarItem);
			}
			else if(calendarItem.CalendarType == CalendarEnumType.Today)
			{
				// Today items never read dcaType. CreateAddQueryDU has its own Today branch that
				// writes to the DDAY table, so every device type shares that layout.
				strQuery = QueryHelper.CreateAddQueryDU(calendarItem);
			}
				
			// Reached by the fallback results, by Today items, and by any CalendarType not listed
			// above. In that last case strQuery is still the empty string, and callers receive
			// that.
			return strQuery;
		}

		/// <summary>
		/// Returns the UPDATE text for one item, with the same dispatch shape as GetInsertQuery.
		/// For schedules, the Obex builder also serves the DeviceDataATOBEX name and SYM uses
		/// CreatUpdateQuerySYM. The SQLGenerator fallback receives an empty string as its third
		/// argument. Today items always go to CreateUpdateQueryDU.
		/// </summary>
		public static string GetUpdateQuery(CalendarItem calendarItem)
		{
			string strQuery = string.Empty;
			string dcaType = dcaTypeString;
			if(calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				
				strQuery = QueryHelper.CreateUpdateQuery(calendarItem);

				if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataDU")
				{
					strQuery = QueryHelper.CreateUpdateQueryDU(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataObex" || dcaType=="Quavilor.DeviceService.DCA.DeviceDataATOBEX" )
				{
					// The ATOBEX name shares the Obex builder for schedules only. The to-do list
					// further down checks only the DeviceDataObex name, so an ATOBEX to-do item
					// takes the SQLGenerator path.
					strQuery = QueryHelper.CreateUpdateQueryObex(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataFenrilia2Obex")
				{
					strQuery = QueryHelper.CreateUpdateQuery2Obex(calendarItem);
					return strQuery;
				}
				else if(dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM")==0)
				{
					strQuery = QueryHelper.CreateUpdateQueryWM(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataSYM")
				{
					strQuery = QueryHelper.CreatUpdateQuerySYM(calendarItem);
					return strQuery;
				}
				else if (dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
				{
					strQuery = QueryHelper.CreateUpdateQueryParagonAT(calendarItem);
					return strQuery;
				}
				else if (dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataKoreaFenriliaObex") == 0)
				{
					strQuery = QueryHelper.CreateUpdateQueryKoreaFenriliaObex(calendarItem);
					return strQuery;
				}

				// Reached when none of the seven schedule names matched. Its result replaces
				// whatever strQuery held before and is returned at the end.
				strQuery = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarUpdatenQuery(_connection, calendarItem, "");
			}
			else if(calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				// The to-do dispatch covers Obex, WM, SYM and ParagonATGM. Their update builders
				// each have a TASK branch, so the text starts with Update TASK.
				if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataObex")
				{
					strQuery = QueryHelper.CreateUpdateQueryObex(calendarItem);
					return strQuery;
				}
				else if(dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM")==0)
				{
					strQuery = QueryHelper.CreateUpdateQueryWM(calendarItem);
					return strQuery;
				}
				else if(dcaType=="Quavilor.DeviceService.DCA.DeviceDataSYM")
				{
					strQuery = QueryHelper.CreatUpdateQuerySYM(calendarItem);
					return strQuery;
				}
				else if (dcaType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
				{
					strQuery = QueryHelper.CreateUpdateQueryParagonAT(calendarItem);
					return strQuery;
				}

				// This is the to-do fallback, for device names outside the four listed just above.
				strQuery = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarUpdatenQuery(_connection, calendarItem, "");
			}
			else if(calendarItem.CalendarType == CalendarEnumType.Today)
			{
				// Today updates, like Today inserts, ignore dcaType and always use the DU
				// builder's DDAY branch.
				strQuery = QueryHelper.CreateUpdateQueryDU(calendarItem);
			}

			return strQuery;
		}

		#region functions related to CalendarItem
		/// <summary>
		/// SCH/TSK 기존 type에 대해 INSERT 용 SQL CommandText를 작성해주는 함수
		/// </summary>
		/// <param name="Item">database implementation 객체를 만들기 위한 CalendarItem</param>
		/// <returns></returns>
		private static string CreateAddQueryDU(CalendarItem Item)
		{
			// Builds the statement in two halves that are joined at the end. strInsertColume
			// gathers "INSERT INTO table(col,..." and strInsertValue gathers "VALUES(v,...". Every
			// column added to one half must get exactly one value added to the other, in the same
			// order, or the column and value counts stop matching. Schedules go to CALENDAR_EVENT
			// and Today items to DDAY.
			string strQuery = "";
            string strInsertColume = "";
			string strInsertValue = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				//SCH에 대해서는 일단 반복설정/Flag 값이 없는 경우는 넣지 않았을때의 처리는 고려하지 않는다.
				strInsertColume = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				// In this builder SUBJECT is filled from Item.Detail, whereas the other insert
				// builders use Item.Subject. string.Format renders StartTime and EndTime with the
				// current culture, so the date text depends on the thread's culture settings.
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",Item.Type, QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				// Optional string fields are added only when they are non-null and non-empty.
				// RECURRENCE_EVERY and RECURRENCE_FLAG right after are not checked: they are
				// always written, each value wrapped in single quotes.
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				// Here DateTime.MinValue means the date is not set. Such a date leaves its column
				// out of the statement instead of writing the minimum date, and the same rule is
				// used for every date field in this class.
				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.AlarmType != null && Item.AlarmType.Length!=0)
				{
					strInsertColume +=",ALARM_TYPE";
					// 'OnTime' is stored as ALARM_TYPE 'Minute' with a zero value. The zero is
					// written into the caller's item, and it also reaches the statement because
					// ALARM_VALUE is appended later. Example: AlarmType 'OnTime' and AlarmMinutes
					// 15 give ALARM_TYPE 'Minute' and ALARM_VALUE '0', and the item keeps
					// AlarmMinutes 0 after the call.
					if(Item.AlarmType == "OnTime")
					{
						strInsertValue +=",'Minute'";
						Item.AlarmMinutes=0;
					}
					else
						strInsertValue +=",'" + Item.AlarmType + "'";
				}

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TARGET_DATE";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}

				// Always written, and only after the OnTime block above. If it were moved before
				// that block, the statement would carry the minutes the item arrived with instead
				// of 0, while the item itself would still be reset.
				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";

				strInsertColume +=",ALARM_BEFORETARGET_VALUE";
				strInsertValue +=",'" + Item.AlarmBeforeTargetValue + "'";

				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_BEFORETARGET_TIME";
					strInsertValue +=",'" + Item.AlarmBeforeTargetTime + "'";
				}

				// ISHOLIDAY and ICON_TYPE are copied as given, without MakeInsertableString, and
				// only when they have text.
				if(Item.IsHoliday != null && Item.IsHoliday.Length != 0)
				{
					strInsertColume +=",ISHOLIDAY";
					strInsertValue +=",'" + Item.IsHoliday + "'";
				}

				if(Item.IconType != null && Item.IconType.Length>0)
				{
					strInsertColume +=",ICON_TYPE";
					strInsertValue +=",'" + Item.IconType + "'";
				}
				// A single DateType value is upper-cased and used for both START_DATE_TYPE and
				// END_DATE_TYPE. Start and end therefore cannot differ through this builder.
				if(Item.DateType!= null && Item.DateType.Length>0)
				{
					strInsertColume += ",START_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";

					strInsertColume += ",END_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";
				}

				// PRIORITY is always present in a DU schedule insert. A null Priority string
				// writes '1'. Any non-null value, even an empty one, maps PriorityType through
				// GetPrioritySchedule, so Priority decides only whether the mapping runs, and
				// PriorityType decides the digit.
				if(Item.Priority == null)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'1'";
				}
				else
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'";
				}
			}
			else if(Item.CalendarType == CalendarEnumType.Today)
			{
				// Today items build a DDAY row in which only CONTENT, taken from Detail, is
				// mandatory. Each other column depends on its own field being set.
				strInsertColume = "INSERT INTO DDAY(CONTENT";
				strInsertValue = string.Format("VALUES('{0}'", QueryHelper.MakeInsertableString(Item.Detail));

				if(Item.StartTime != DateTime.MinValue)
				{
					strInsertColume +=",BASIC_DATE";
					strInsertValue +=",'" + Item.BasicDate + "'";
				}
				
				if(Item.BasicDateType != null && Item.BasicDateType.Length != 0)
				{
					strInsertColume +=",BASIC_DATE_TYPE";
					strInsertValue +=",'" + Item.BasicDateType + "'";
				}
				
				if(Item.EndTime != DateTime.MinValue)
				{
					strInsertColume +=",TARGET_DATE";
					// ToShortDateString keeps only the date part, in the current culture's short
					// pattern. The other dates in this class are concatenated with their full
					// ToString text, including the time.
					strInsertValue +=",'" + Item.EndTime.ToShortDateString() + "'"; 
				}
				
				// For DDAY the DateType value goes into TARGET_DATE_TYPE as given. Unlike the
				// schedule branch, it is not upper-cased.
				if(Item.DateType != null && Item.DateType.Length != 0)
				{
					strInsertColume +=",TARGET_DATE_TYPE";
					strInsertValue +=",'" + Item.DateType + "'";
				}

				// The four alarm columns are added together, and only when AlarmBeforeTargetTime
				// is set. AlarmType and AlarmAlertType are then written even if null, because a
				// null string concatenates as empty and yields ''.
				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
					strInsertValue +=",'" + Item.AlarmType + "','" + Item.AlarmAlertType + "','" + Item.AlarmBeforeTargetValue + "'";

					strInsertColume +=",ALARM_BEFORETARGET_TIME";
					strInsertValue +=",'" + Item.AlarmBeforeTargetTime + "'";
				}
			}
			// Both halves are closed on every path. For a CalendarType that is neither schedule
			// nor Today, both halves are still empty, so the method returns just the two closing
			// parentheses.
			strInsertColume += ")";
			strInsertValue += ")";

			// Example: a DU schedule item with no optional fields set yields INSERT INTO
			// CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE,RECURRENCE_EVERY,RECURRENCE_FLAG,RECURRENCE_EXPIRE_VALUE,ALARM_VALUE,ALARM_BEFORETARGET_VALUE,PRIORITY)VALUES(...).
			// The ten values line up with the ten columns, and no space separates the two halves.
			strQuery = strInsertColume + strInsertValue;
			return strQuery;
		}
		/// <summary>
		/// SCH/TSK 기존 type에 대해 INSERT 용 SQL CommandText를 작성해주는 함수
		/// </summary>
		/// <param name="Item">database implementation 객체를 만들기 위한 CalendarItem</param>
		/// <returns></returns>
		private static string CreateAddQuerySYM(CalendarItem Item)
		{
			// Uses the same two-half construction as CreateAddQueryDU. Schedules go to
			// CALENDAR_EVENT and to-do items to TASK, and any other type yields only the two
			// closing parentheses.
			string strQuery = "";
            string strInsertColume = "";
			string strInsertValue = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				//SCH에 대해서는 일단 반복설정/Flag 값이 없는 경우는 넣지 않았을때의 처리는 고려하지 않는다.
				strInsertColume = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				// Here SUBJECT takes Item.Subject. Detail and Location get their own columns, each
				// passed through MakeInsertableString and left out when null or empty.
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

				if(Item.Detail != null && Item.Detail.Length != 0)
				{
					strInsertColume +=",DETAIL";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Detail) + "'";
				}
				
				if(Item.Location != null && Item.Location.Length != 0)
				{
					strInsertColume +=",LOCATION";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Location) + "'";
				}

				// ALARM_TYPE is copied as given, with no OnTime rewrite. This schedule branch
				// writes no ALARM_VALUE column at all, so AlarmMinutes is not stored for SYM
				// schedules.
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY ";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE ";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				// Schedule priority is fixed at NORMAL, which GetPrioritySchedule turns into '1'.
				// The item's Priority and PriorityType are not read. DONE_STATE is fixed at '0'
				// and ISHOLIDAY at 'UNSET' a few steps further on, whatever the item holds.
				strInsertColume +=",PRIORITY";
				strInsertValue +=",'" + QueryHelper.GetPrioritySchedule(PriorityEnumType.NORMAL) + "'";

				strInsertColume +=",DONE_STATE";
				strInsertValue +=",'0'";

				strInsertColume +=",ISALLDAY";
				// The stored text is the upper-cased result of IsAllDay.ToString(). Every schedule
				// builder except DU and 2Obex writes ISALLDAY this way, without a check.
				strInsertValue +=",'" + Item.IsAllDay.ToString().ToUpper() + "'";

				if(Item.DateType!= null && Item.DateType.Length>0)
				{
					strInsertColume += ",START_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";

					strInsertColume += ",END_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";
				}

				strInsertColume +=",ISHOLIDAY";
				strInsertValue +=",'" + "UNSET'";

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TARGET_DATE";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}

				strInsertColume +=",ALARM_BEFORETARGET_VALUE ";
				strInsertValue +=",'" + Item.AlarmBeforeTargetValue + "'";



				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_BEFORETARGET_TIME ";
					strInsertValue +=",'" + Item.AlarmBeforeTargetTime + "'";
				}

				// RECURRENCE_EVERY_DATE is added only when set, and it comes last in this schedule
				// layout.
				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EVERY_DATE ";
					strInsertValue +=",'" + Item.RecurrenceEveryDate + "'";
				}

			}
			else if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				// Task rows always carry SUBJECT and DETAIL. Both go through MakeInsertableString,
				// which turns null into '', so these two values are never left out.
				strInsertColume = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";

				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",QueryHelper.MakeInsertableString(Item.Subject) , QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}

				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";

				// For tasks, PRIORITY holds GetPriority's words ('High', 'Low' or 'Normal') rather
				// than the digits used for schedules. It is written only when Priority has text.
				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}

				// DONE_STATE falls back to 'Undone' when the item has none, so every task row from
				// this builder has a DONE_STATE value.
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}
				else
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" +"Undone"+ "'";
				}

				// In TASK the alarm date goes into ALARM_TIME, whereas schedules store it in
				// ALARM_TARGET_DATE.
				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TIME ";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}

			}
			strInsertColume +=")";
			strInsertValue +=")";

			strQuery = strInsertColume+strInsertValue;

			return strQuery;
		}


		private static string CreateAddQueryObex(CalendarItem Item)
		{
			// The schedule branch differs from CreateAddQuerySYM: it rewrites OnTime, writes
			// ALARM_VALUE, takes PRIORITY and DONE_STATE from the item only when present, copies
			// ISHOLIDAY when set, and has no date-type columns. The to-do branch builds the same
			// TASK columns as SYM's.
			string strQuery = "";
			string strInsertColume = "";
			string strInsertValue = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				//SCH에 대해서는 일단 반복설정/Flag 값이 없는 경우는 넣지 않았을때의 처리는 고려하지 않는다.
				strInsertColume = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

				if(Item.Detail != null && Item.Detail.Length != 0)
				{
					strInsertColume +=",DETAIL";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Detail) + "'";
				}
				
				if(Item.Location != null && Item.Location.Length != 0)
				{
					strInsertColume +=",LOCATION";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Location) + "'";
				}

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					// This is the same OnTime rewrite as the DU builder, and it also changes the
					// caller's item. The zero lands in ALARM_VALUE because that column is appended
					// right after this block. Example: AlarmMinutes 30 with AlarmType 'OnTime'
					// gives ,'Minute' and then ,'0'.
					if(Item.AlarmType=="OnTime")
					{
						strInsertValue +=",'Minute'";
						Item.AlarmMinutes=0;
					}
					else
						strInsertValue +=",'" + Item.AlarmType + "'";
				}


				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY ";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE ";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				// PRIORITY is left out entirely when Priority is null or empty. When present, it
				// uses the schedule digits from PriorityType.
				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}

				// DONE_STATE is copied only when present. Unlike the task branch, schedules get no
				// 'Undone' default.
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}

				strInsertColume +=",ISALLDAY";
				strInsertValue +=",'" + Item.IsAllDay.ToString().ToUpper() + "'";

				if(Item.IsHoliday != null && Item.IsHoliday.Length != 0)
				{
					strInsertColume +=",ISHOLIDAY";
					strInsertValue +=",'" + Item.IsHoliday + "'";
				}

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TARGET_DATE";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}

				strInsertColume +=",ALARM_BEFORETARGET_VALUE ";
				strInsertValue +=",'" + Item.AlarmBeforeTargetValue + "'";



				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_BEFORETARGET_TIME ";
					strInsertValue +=",'" + Item.AlarmBeforeTargetTime + "'";
				}

				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EVERY_DATE ";
					strInsertValue +=",'" + Item.RecurrenceEveryDate + "'";
				}
			}
			else if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				strInsertColume = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";

				// Task values match CreateAddQuerySYM's to-do branch step for step, including the
				// 'Undone' default and ALARM_TIME.
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}
				
				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}
				else
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" +"Undone"+ "'";
				}

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TIME ";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}
			}
			strInsertColume +=")";
			strInsertValue +=")";

			strQuery = strInsertColume+strInsertValue;

			return strQuery;
		}

		private static string CreateAddQuery2Obex(CalendarItem Item)
		{
			// Only schedules produce columns here, and GetInsertQuery calls this builder only for
			// schedule items. The columns are a subset of the Obex layout: there is no OnTime
			// rewrite, and nothing follows DONE_STATE, so all-day, holiday and target alarm fields
			// are not written.
			string strQuery = "";
			string strInsertColume = "";
			string strInsertValue = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				//SCH에 대해서는 일단 반복설정/Flag 값이 없는 경우는 넣지 않았을때의 처리는 고려하지 않는다.
				strInsertColume = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

				if(Item.Detail != null && Item.Detail.Length != 0)
				{
					strInsertColume +=",DETAIL";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Detail) + "'";
				}
				
				if(Item.Location != null && Item.Location.Length != 0)
				{
					strInsertColume +=",LOCATION";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Location) + "'";
				}

				// ALARM_TYPE is written as given, so an 'OnTime' value reaches the table as it is,
				// together with the item's current AlarmMinutes.
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}


				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY ";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE ";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}

				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}
			}
			// For any non-schedule item both halves are still empty at this point, and the result
			// is only the closing parentheses.
			strInsertColume +=")";
			strInsertValue +=")";

			strQuery = strInsertColume+strInsertValue;

			return strQuery;
		}

		private static string CreateAddQueryWM(CalendarItem Item)
		{
			// Beyond the Obex schedule layout, this builder adds START/END_DATE_TYPE, STATUS,
			// SENSITIVITY and CATEGORIES, and leaves out ISHOLIDAY and the OnTime rewrite. Its
			// task branch also carries recurrence, sensitivity and category columns, which the
			// other task layouts do not.
			string strQuery = "";
			string strInsertColume = "";
			string strInsertValue = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				//SCH에 대해서는 일단 반복설정/Flag 값이 없는 경우는 넣지 않았을때의 처리는 고려하지 않는다.
				strInsertColume = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);
				// Date types come first here, right after the four base columns. Column order has
				// no effect on the result, provided each value is appended alongside its column.
				if(Item.DateType!= null && Item.DateType.Length>0)
				{
					strInsertColume += ",START_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";

					strInsertColume += ",END_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";
				}
				if(Item.Detail != null && Item.Detail.Length != 0)
				{
					strInsertColume +=",DETAIL";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Detail) + "'";
				}
				
				if(Item.Location != null && Item.Location.Length != 0)
				{
					strInsertColume +=",LOCATION";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Location) + "'";
				}

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}


				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY ";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE ";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}

				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}

				strInsertColume +=",ISALLDAY";
				strInsertValue +=",'" + Item.IsAllDay.ToString().ToUpper() + "'";

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TARGET_DATE";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}

				strInsertColume +=",ALARM_BEFORETARGET_VALUE ";
				strInsertValue +=",'" + Item.AlarmBeforeTargetValue + "'";



				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_BEFORETARGET_TIME ";
					strInsertValue +=",'" + Item.AlarmBeforeTargetTime + "'";
				}

				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EVERY_DATE ";
					strInsertValue +=",'" + Item.RecurrenceEveryDate + "'";
				}

				// STATUS and SENSITIVITY are tested only for null, so an empty string still adds
				// the column with ''. CategoryNames goes through MakeInsertableString, while
				// Status and Sensitivity are concatenated as they are.
				if(Item.Status != null)
				{
					strInsertColume +=",STATUS ";
					strInsertValue +=",'" + Item.Status + "'";
				}

				if(Item.Sensitivity != null)
				{
					strInsertColume +=",SENSITIVITY ";
					strInsertValue +=",'" + Item.Sensitivity + "'";
				}

				if(Item.CategoryNames != null)
				{
					strInsertColume +=",CATEGORIES ";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.CategoryNames) + "'";
				}
			}
			else if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				strInsertColume = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";

				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}
				
				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}
				else
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" +"Undone"+ "'";
				}

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TIME ";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}
				// Task recurrence follows the schedule pattern. Type and expire type are written
				// only when they have text, while RECURRENCE_EVERY, RECURRENCE_FLAG and
				// RECURRENCE_EXPIRE_VALUE are always written.
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY ";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE ";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EVERY_DATE ";
					strInsertValue +=",'" + Item.RecurrenceEveryDate + "'";
				}

				// Unlike the schedule branch, the task branch also requires SENSITIVITY to be
				// non-empty. CATEGORIES is still added for any non-null value.
				if(Item.Sensitivity != null && Item.Sensitivity.Length!=0)
				{
					strInsertColume +=",SENSITIVITY";
					strInsertValue +=",'" + Item.Sensitivity + "'";
				}

				if(Item.CategoryNames != null)
				{
					strInsertColume +=",CATEGORIES ";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.CategoryNames) + "'";
				}
			}
			strInsertColume +=")";
			strInsertValue +=")";

			strQuery = strInsertColume+strInsertValue;

			return strQuery;
		}

		/// <summary>
		/// SCH/TSK 기존 type에 대해 INSERT 용 SQL CommandText를 작성해주는 함수
		/// </summary>
		/// <param name="Item">database implementation 객체를 만들기 위한 CalendarItem</param>
		/// <returns></returns>
		private static string CreateAddQueryParagonAT(CalendarItem Item)
		{
			// Schedule columns here are Detail, Location, alarm type without the OnTime rewrite,
			// ALARM_VALUE, recurrence, PRIORITY, DONE_STATE, ISHOLIDAY and ALARM_TARGET_DATE.
			// There are no ISALLDAY or before-target alarm columns. The task branch matches the
			// SYM and Obex TASK layout.
			string strQuery = "";
			string strInsertColume = "";
			string strInsertValue = "";

			if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				strInsertColume = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

				if (Item.Detail != null && Item.Detail.Length != 0)
				{
					strInsertColume +=",DETAIL";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Detail) + "'";
				}
				
				if (Item.Location != null && Item.Location.Length != 0)
				{
					strInsertColume +=",LOCATION";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Location) + "'";
				}

				if (Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}

				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";
				if (Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY ";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE ";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				if (Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				if (Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}

				if (Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}

				if (Item.IsHoliday != null && Item.IsHoliday.Length != 0)
				{
					strInsertColume +=",ISHOLIDAY";
					strInsertValue +=",'" + Item.IsHoliday + "'";
				}
				
				if (Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TARGET_DATE";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}
			}
			else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				strInsertColume = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if (Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					strInsertValue +=",'" + Item.AlarmType + "'";
				}
				
				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";

				if (Item.Priority != null && Item.Priority.Length!=0)
				{
					strInsertColume +=",PRIORITY";
					strInsertValue +=",'" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}
				
				// A task without a DONE_STATE value is inserted as 'Undone', as in the other task
				// builders.
				if (Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}
				else
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + "Undone" + "'";
				}

				if (Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TIME ";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}
			}
			strInsertColume +=")";
			strInsertValue +=")";

			strQuery = strInsertColume+strInsertValue;

			return strQuery;
		}

		private static string CreateAddQueryKoreaFenriliaObex(CalendarItem Item)
		{
			// Handles schedules only, and GetInsertQuery calls it only for them. It adds date-type
			// columns, applies the OnTime rewrite to the caller's item, never writes PRIORITY, and
			// adds ACCOUNT from SyncAccountName.
			string strQuery = "";
			string strInsertColume = "";
			string strInsertValue = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				//SCH에 대해서는 일단 반복설정/Flag 값이 없는 경우는 넣지 않았을때의 처리는 고려하지 않는다.
				strInsertColume = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				strInsertValue = string.Format("VALUES('{0}','{1}','{2}','{3}'",Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);
				if(Item.DateType!= null && Item.DateType.Length>0)
				{
					strInsertColume += ",START_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";

					strInsertColume += ",END_DATE_TYPE";
					strInsertValue += ",'"+ Item.DateType.ToUpper()+"'";
				}

				if(Item.Detail != null && Item.Detail.Length != 0)
				{
					strInsertColume +=",DETAIL";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Detail) + "'";
				}
				
				if(Item.Location != null && Item.Location.Length != 0)
				{
					strInsertColume +=",LOCATION";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.Location) + "'";
				}

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strInsertColume +=",ALARM_TYPE";
					// Rewrites OnTime to 'Minute' and zeroes the item's AlarmMinutes before
					// ALARM_VALUE is appended, so the statement carries '0'.
					if(Item.AlarmType=="OnTime")
					{
						strInsertValue +=",'Minute'";
						Item.AlarmMinutes=0;
					}
					else
						strInsertValue +=",'" + Item.AlarmType + "'";
				}


				strInsertColume +=",ALARM_VALUE";
				strInsertValue +=",'" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length!=0)
				{
					strInsertColume +=",RECURRENCE_TYPE";
					strInsertValue +=",'" + Item.RecurrenceType + "'";
				}
				strInsertColume +=",RECURRENCE_EVERY ";
				strInsertValue +=",'" + Item.RecurrenceEvery + "'";
				
				strInsertColume +=",RECURRENCE_FLAG";
				strInsertValue +=",'" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length!=0)
				{	
					strInsertColume +=",RECURRENCE_EXPIRE_TYPE ";
					strInsertValue +=",'" + Item.RecurrenceExpireType + "'";
				}
				strInsertColume +=",RECURRENCE_EXPIRE_VALUE";
				strInsertValue +=",'" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strInsertColume +=",RECURRENCE_EXPIRE_DATE";
					strInsertValue +=",'" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strInsertColume +=",DONE_STATE";
					strInsertValue +=",'" + Item.DoneState + "'";
				}

				strInsertColume +=",ISALLDAY";
				strInsertValue +=",'" + Item.IsAllDay.ToString().ToUpper() + "'";

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_TARGET_DATE";
					strInsertValue +=",'" + Item.AlarmTargetDate + "'";
				}

				strInsertColume +=",ALARM_BEFORETARGET_VALUE ";
				strInsertValue +=",'" + Item.AlarmBeforeTargetValue + "'";



				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strInsertColume +=",ALARM_BEFORETARGET_TIME ";
					strInsertValue +=",'" + Item.AlarmBeforeTargetTime + "'";
				}

				// ACCOUNT is written only for a non-empty SyncAccountName, passed through
				// MakeInsertableString. No other builder in this class writes that column.
				if( (Item.SyncAccountName != null) && (Item.SyncAccountName.Length != 0) )
				{
					strInsertColume +=",ACCOUNT";
					strInsertValue +=",'" + QueryHelper.MakeInsertableString(Item.SyncAccountName) + "'"; 
				}
			}

			strInsertColume +=")";
			strInsertValue +=")";

			strQuery = strInsertColume+strInsertValue;

			return strQuery;
		}

		/// <summary>
		/// SCH/TSK 기존 type에 대해 UPDATE 용 SQL CommandText를 작성해주는 함수
		/// </summary>
		/// <param name="Item">database implementation 객체를 만들기 위한 CalendarItem</param>
		/// <returns></returns>
		private static string CreateUpdateQuery(CalendarItem Item)
		{
			string strQuery = "";
			
			if( Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE )
			{
				string calendarType = string.Format("TYPE = '{0}', SUBJECT = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE='{4}', ALARM_VALUE='{5}'",
					Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime, Item.AlarmType, Item.AlarmMinutes);

				string recurrenceType = string.Format("RECURRENCE_TYPE = '{0}', RECURRENCE_EVERY = '{1}', RECURRENCE_FLAG='{2}', RECURRENCE_EXPIRE_TYPE='{3}'", Item.RecurrenceType, Item.RecurrenceEvery, Item.RecurrenceFlag, Item.RecurrenceExpireType);

				string priorityDoneStateType = string.Format("RECURRENCE_EXPIRE_VALUE = '{0}', RECURRENCE_EXPIRE_DATE = '{1}', PRIORITY='{2}', DONE_STATE='{3}'",
					Item.RecurrenceExpireValue, Item.RecurrenceExpireDate, QueryHelper.GetPriority(Item.PriorityType), Item.DoneState);

				string commonType = string.Format("ISALLDAY = '{0}', ALARM_TARGET_DATE = '{1}', ALARM_BEFORETARGET_VALUE='{2}', ALARM_BEFORETARGET_TIME='{3}', RECURRENCE_EVERY_DATE= '{4}'",
                    Item.IsAllDay.ToString().ToUpper(), Item.AlarmTargetDate, Item.AlarmBeforeTargetValue, Item.AlarmBeforeTargetTime, Item.RecurrenceEveryDate); 

				strQuery = string.Format("Update CALENDAR_EVENT set {0},{1},{2},{3} where id = {4}", calendarType, recurrenceType, priorityDoneStateType, commonType, Item.RecordID); 
			}
			else if( Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO )
			{
				strQuery = string.Format("Update TASK set SUBJECT = '{0}', DETAIL = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE ='{4}', PRIORITY = '{5}', DONE_STATE = '{6}', ALARM_TIME='{7}' where id = {8}",
					QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime, Item.AlarmType, QueryHelper.GetPriority(Item.PriorityType), Item.DoneState, Item.AlarmTargetDate, Item.RecordID);
			}
			else if(Item.CalendarType == CalendarEnumType.Today)
			{
				string cntTypeArd = string.Format("CONTENT = '{0}', BASIC_DATE = '{1}', BASIC_DATE_TYPE = '{2}', TARGET_DATE = '{3}', TARGET_DATE_TYPE = '{4}'",
					QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.BasicDateType, Item.EndTime, Item.TargetDateType);

				string ddayAlarmType = string.Format("ALARM_TYPE = '{0}', ALARM_VALUE = '{1}', ALARM_ALERTTYPE = '{2}', ALARM_BEFORETARGET_VALUE = '{3}', ALARM_BEFORETARGET_TIME = '{4}'", 
					Item.AlarmType, Item.AlarmMinutes, Item.AlarmAlertType, Item.AlarmBeforeTargetValue, Item.AlarmBeforeTargetTime);

				string alertType = string.Format("ALERT_TYPE = '{0}', SAVE_TIME = '{1}'", Item.AlertType, Item.SavedTime);

				strQuery = string.Format("Update DDAY set {0}, {1}, {2} where id = {3}", cntTypeArd, ddayAlarmType, alertType, Item.RecordID); 
			}

			return strQuery;
		}

		/// <summary>
		/// SCH/TSK 기존 type에 대해 UPDATE 용 SQL CommandText를 작성해주는 함수
		/// </summary>
		/// <param name="Item">database implementation 객체를 만들기 위한 CalendarItem</param>
		/// <returns></returns>
		private static string CreateUpdateQueryDU(CalendarItem Item)
		{
			// Builds "Update table set col=val,..." and then appends " where id = RecordID" on
			// every path, with RecordID unquoted. Schedules update CALENDAR_EVENT and Today items
			// update DDAY. Columns whose field is unset are not mentioned, so their stored values
			// stay as they are.
			string strQuery = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				// As in the DU insert, SUBJECT is taken from Item.Detail, not Item.Subject.
				strQuery = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if(Item.DateType!= null && Item.DateType.Length>0)
				{
					strQuery +=",START_DATE_TYPE = '" + Item.DateType.ToUpper() + "'";
					strQuery +=",END_DATE_TYPE ='" + Item.DateType.ToUpper()  + "'";
				}

				if(Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE = '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG='" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE= '" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					// Rewrites OnTime as in the DU insert and also zeroes the caller's
					// AlarmMinutes. An empty AlarmType leaves ALARM_TYPE unchanged in the table.
					if(Item.AlarmType == "OnTime")
					{
						strQuery +=",ALARM_TYPE = 'Minute'";
						Item.AlarmMinutes=0;
					}
					else
					{
						strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
					}
				}
				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'"; 
				}
				// ALARM_VALUE and ALARM_BEFORETARGET_VALUE are always set. Because ALARM_VALUE is
				// placed after the alarm type block, an OnTime item stores 0. Example: OnTime with
				// 10 minutes yields ,ALARM_TYPE = 'Minute' and later ,ALARM_VALUE='0'.
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";
				strQuery +=",ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'"; 
				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strQuery +=",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime + "'"; 
				}
				if(Item.IsHoliday != null && Item.IsHoliday.Length != 0)
				{
					strQuery +=",ISHOLIDAY='" + Item.IsHoliday + "'";
				}
				// The DU insert writes '1' for a null Priority, but this update leaves PRIORITY
				// untouched when Priority is null or empty.
				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'";
				}

				if(Item.IconType != null && Item.IconType.Length>0)
				{
					strQuery +=",ICON_TYPE='" + Item.IconType + "'";
				}
			}
			else if(Item.CalendarType == CalendarEnumType.Today)
			{
				// Each optional DDAY column is updated only when its field is set. Unset fields
				// leave the stored value alone rather than clearing it.
				strQuery = string.Format("Update DDAY set CONTENT ='{0}'", QueryHelper.MakeInsertableString(Item.Detail)); 

				if(Item.StartTime != DateTime.MinValue)
				{
					strQuery +=",BASIC_DATE='" + Item.BasicDate + "'"; 
				}
				if(Item.BasicDateType != null && Item.BasicDateType.Length != 0)
				{
					strQuery +=",BASIC_DATE_TYPE='" + Item.BasicDateType + "'";
				}
				if(Item.EndTime != DateTime.MinValue)
				{
					strQuery +=",TARGET_DATE='" + Item.EndTime.ToShortDateString() + "'"; 
				}
				// TARGET_DATE_TYPE comes from TargetDateType here, whereas the DU insert fills it
				// from DateType.
				if(Item.TargetDateType != null && Item.TargetDateType.Length != 0)
				{
					strQuery +=",TARGET_DATE_TYPE='" + Item.TargetDateType + "'";
				}

				// The four alarm columns are updated together, only when AlarmBeforeTargetTime is
				// set, and a null AlarmType or AlarmAlertType is written as ''.
				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strQuery +=",ALARM_TYPE = '" + Item.AlarmType + "' ,ALARM_ALERTTYPE='" + Item.AlarmAlertType + "' ,ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue+ "'";
					strQuery +=",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime + "'";
				}
				
			}

			// Example: a Today item with Detail 'Trip', only EndTime set and RecordID 7 gives
			// Update DDAY set CONTENT ='Trip',TARGET_DATE='<short date>' where id = 7.
			strQuery += " where id = " + Item.RecordID;
					
			return strQuery;
		}

		private static string CreateUpdateQueryObex(CalendarItem Item)
		{
			// Builds schedule and to-do update text for the Obex and ATOBEX names. Detail and
			// Location are tested only for null, so an empty string overwrites the stored value
			// with '', while the insert builders leave empty values out.
			string strQuery = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				strQuery = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);


				if(Item.Detail != null)
				{
					strQuery +=",DETAIL='" + QueryHelper.MakeInsertableString(Item.Detail) + "'"; 
				}
				if(Item.Location != null)
				{
					strQuery +=",LOCATION='" + QueryHelper.MakeInsertableString(Item.Location) + "'"; 
				}
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					// This OnTime branch also zeroes the caller's AlarmMinutes. ALARM_VALUE is
					// appended right after it, so the statement stores 0.
					if(Item.AlarmType=="OnTime")
					{
						strQuery +=",ALARM_TYPE = 'Minute'";
						Item.AlarmMinutes=0;
					}
					else
					{
						strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
					}
				}
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}

				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				strQuery +=",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";

				if(Item.IsHoliday != null && Item.IsHoliday.Length != 0)
				{
					strQuery +=",ISHOLIDAY='" + Item.IsHoliday + "'";
				}

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'"; 
				}
				strQuery +=",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'"; 
			

				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strQuery +=",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime + "'"; 
				}

				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'"; 
				}
			}
			else if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				// SUBJECT and DETAIL are always overwritten. A null in either becomes '' through
				// MakeInsertableString.
				strQuery = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					// When the task has an alarm date, ALARM_TYPE becomes 'Time' whatever
					// AlarmType says; otherwise AlarmType is copied. Example: AlarmType 'Minute'
					// with a set AlarmTargetDate gives ALARM_TYPE='Time' and then ALARM_TIME set
					// to that date.
					if(Item.AlarmTargetDate != DateTime.MinValue)
						strQuery +=",ALARM_TYPE='Time'";
					else
						strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
				}
				
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TIME ='" + Item.AlarmTargetDate + "'";
				}
			}

			// The where clause is appended for both branches. An item of any other type yields
			// only this clause.
			strQuery += " where id = " + Item.RecordID; // 수정하려는ID

			return strQuery;
		}

		private static string CreateUpdateQuery2Obex(CalendarItem Item)
		{
			// Handles schedules only, with the same columns as CreateAddQuery2Obex. It applies no
			// OnTime rewrite and writes nothing after DONE_STATE. For another type the text is
			// only the where clause, but GetUpdateQuery calls this builder just for schedules.
			string strQuery = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				strQuery = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);


				if(Item.Detail != null)
				{
					strQuery +=",DETAIL='" + QueryHelper.MakeInsertableString(Item.Detail) + "'"; 
				}
				if(Item.Location != null)
				{
					strQuery +=",LOCATION='" + QueryHelper.MakeInsertableString(Item.Location) + "'"; 
				}
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					// ALARM_TYPE is copied as given, so 'OnTime' is stored as it is, with the
					// item's unchanged AlarmMinutes.
					strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
				}
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}		

				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
			}

			strQuery += " where id = " + Item.RecordID; // 수정하려는ID

			return strQuery;
		}

		private static string CreateUpdateQueryWM(CalendarItem Item)		
		{
			// This is the update counterpart of CreateAddQueryWM. Here STATUS and SENSITIVITY need
			// non-empty values, where the insert tested schedules only for null. CATEGORIES is
			// written for any non-null value, including ''.
			string strQuery = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				strQuery = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

				if(Item.DateType!= null && Item.DateType.Length>0)
				{
					strQuery +=",START_DATE_TYPE = '" + Item.DateType.ToUpper() + "'";
					strQuery +=",END_DATE_TYPE ='" + Item.DateType.ToUpper()  + "'";
				}

				// Unlike the insert, a non-null but empty Detail or Location is written and clears
				// the stored text.
				if(Item.Detail != null)
				{
					strQuery +=",DETAIL='" + QueryHelper.MakeInsertableString(Item.Detail) + "'"; 
				}
				if(Item.Location != null)
				{
					strQuery +=",LOCATION='" + QueryHelper.MakeInsertableString(Item.Location) + "'"; 
				}
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
				}
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				strQuery +=",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'"; 
				}
				strQuery +=",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'"; 
			

				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strQuery +=",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime + "'"; 
				}

				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'"; 
				}

				if(Item.Status != null && Item.Status.Length!=0)
				{
					strQuery +=",STATUS = '" + Item.Status + "'"; 
				}

				if(Item.Sensitivity != null && Item.Sensitivity.Length!=0)
				{
					strQuery +=",SENSITIVITY = '" + Item.Sensitivity + "'"; 
				}

				if(Item.CategoryNames != null )
				{
					strQuery +=",CATEGORIES = '" + QueryHelper.MakeInsertableString(Item.CategoryNames) + "'"; 
				}
			}
			else if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				strQuery = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					if(Item.AlarmTargetDate != DateTime.MinValue)
						strQuery +=",ALARM_TYPE='Time'";
					else
						strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
				}
				
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TIME ='" + Item.AlarmTargetDate + "'";
				}
				
				// Task recurrence updates follow the schedule rules: type and expire type only
				// when they have text, every, flag and expire value always, and dates only when
				// set.
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'"; 
				}

				if(Item.Sensitivity != null && Item.Sensitivity.Length!=0)
				{
					strQuery +=",SENSITIVITY = '" + Item.Sensitivity + "'"; 
				}

				if(Item.CategoryNames != null )
				{
					strQuery +=",CATEGORIES = '" + QueryHelper.MakeInsertableString(Item.CategoryNames) + "'"; 
				}
			}

			strQuery += " where id = " + Item.RecordID; // 수정하려는ID

			return strQuery;
		}

		private static string CreatUpdateQuerySYM(CalendarItem Item)
		{
			// Unlike CreateAddQuerySYM, which fixes schedule priority at NORMAL and DONE_STATE at
			// '0', this update maps the item's PriorityType and copies DONE_STATE when present. It
			// never touches ISHOLIDAY, date types or RECURRENCE_EVERY_DATE.
			string strQuery = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				strQuery = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);


				if(Item.Detail != null)
				{
					strQuery +=",DETAIL='" + MakeInsertableString(Item.Detail) + "'"; 
				}
				if(Item.Location != null)
				{
					strQuery +=",LOCATION='" + QueryHelper.MakeInsertableString(Item.Location) + "'"; 
				}
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					// Here AlarmType goes through MakeInsertableString before quoting, so a quote
					// inside it is rewritten like other free text.
					strQuery +=",ALARM_TYPE='" + QueryHelper.MakeInsertableString(Item.AlarmType) + "'";
				}
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}

				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				strQuery +=",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";


				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'"; 
				}
				strQuery +=",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'"; 
			

				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strQuery +=",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime + "'"; 
				}

			}
			else if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				// Task updates match the Obex task branch, including the rule that forces
				// ALARM_TYPE to 'Time' when an alarm date is set.
				strQuery = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					if(Item.AlarmTargetDate != DateTime.MinValue)
						strQuery +=",ALARM_TYPE='Time'";
					else
						strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
				}
				
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";

				if(Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}
				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TIME ='" + Item.AlarmTargetDate + "'";
				}

			}

			strQuery += " where id = " + Item.RecordID; // 수정하려는ID

			return strQuery;
		}

		private static string CreateUpdateQueryParagonAT(CalendarItem Item)
		{
			// This is the update counterpart of CreateAddQueryParagonAT, with the same schedule
			// column groups. For tasks, ALARM_TYPE becomes 'Time' when AlarmTargetDate is set, and
			// ALARM_TIME carries that date.
			string strQuery = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				strQuery = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

				if (Item.Detail != null)
				{
					strQuery +=",DETAIL='" + QueryHelper.MakeInsertableString(Item.Detail) + "'"; 
				}
				if (Item.Location != null)
				{
					strQuery +=",LOCATION='" + QueryHelper.MakeInsertableString(Item.Location) + "'"; 
				}
				if (Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
				}
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";
				if (Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";

				if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";

				if (Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}

				if (Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPrioritySchedule(Item.PriorityType) + "'"; 
				}		

				if (Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}

				// ISHOLIDAY is updated only when the item has text for it. Among the update
				// builders, only this one, DU and Obex write ISHOLIDAY.
				if (Item.IsHoliday != null && Item.IsHoliday.Length != 0)
				{
					strQuery +=",ISHOLIDAY='" + Item.IsHoliday + "'";
				}
				
				if (Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'"; 
				}
			}
			else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
			{
				strQuery = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", QueryHelper.MakeInsertableString(Item.Subject), QueryHelper.MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

				if (Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					if (Item.AlarmTargetDate != DateTime.MinValue)
						strQuery +=",ALARM_TYPE='Time'";
					else
						strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
				}
				
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";

				if (Item.Priority != null && Item.Priority.Length!=0)
				{
					strQuery +=",PRIORITY='" + QueryHelper.GetPriority(Item.PriorityType) + "'"; 
				}
				
				if (Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				
				if (Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TIME ='" + Item.AlarmTargetDate + "'";
				}
			}

			strQuery += " where id = " + Item.RecordID; // 수정하려는ID

			return strQuery;
		}

		private static string CreateUpdateQueryKoreaFenriliaObex(CalendarItem Item)
		{
			// Handles schedules only. Like its insert, it never writes PRIORITY and it applies the
			// OnTime rewrite. It updates RECURRENCE_EVERY_DATE, which the insert does not write,
			// and it has no ACCOUNT column.
			string strQuery = "";

			if(Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				strQuery = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, QueryHelper.MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);
				if(Item.DateType!= null && Item.DateType.Length>0)
				{
					strQuery +=",START_DATE_TYPE = '" + Item.DateType.ToUpper() + "'";
					strQuery +=",END_DATE_TYPE ='" + Item.DateType.ToUpper()  + "'";
				}

				if(Item.Detail != null)
				{
					strQuery +=",DETAIL='" + QueryHelper.MakeInsertableString(Item.Detail) + "'"; 
				}
				if(Item.Location != null)
				{
					strQuery +=",LOCATION='" + QueryHelper.MakeInsertableString(Item.Location) + "'"; 
				}
				if(Item.AlarmType != null && Item.AlarmType.Length != 0)
				{
					// Changes the caller's AlarmMinutes to 0 for OnTime. The ALARM_VALUE appended
					// next therefore stores 0.
					if(Item.AlarmType=="OnTime")
					{
						strQuery +=",ALARM_TYPE = 'Minute'";
						Item.AlarmMinutes=0;
					}
					else
					{
						strQuery +=",ALARM_TYPE='" + Item.AlarmType + "'";
					}
				}
				strQuery +=",ALARM_VALUE='" + Item.AlarmMinutes + "'";
				if(Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
				{
					strQuery +=",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
				}
				strQuery +=",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
			
				strQuery +=",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";

				if(Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
				{
					strQuery +=",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
				}
				strQuery +=",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";

				if(Item.RecurrenceExpireDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
				}

				if(Item.DoneState != null && Item.DoneState.Length != 0)
				{
					strQuery +=",DONE_STATE='" + Item.DoneState + "'";
				}
				strQuery +=",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";

				if(Item.AlarmTargetDate != DateTime.MinValue)
				{
					strQuery +=",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'"; 
				}
				strQuery +=",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'"; 
			

				if(Item.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					strQuery +=",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime + "'"; 
				}

				if(Item.RecurrenceEveryDate != DateTime.MinValue)
				{
					strQuery +=",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'"; 
				}
			}

			strQuery += " where id = " + Item.RecordID; // 수정하려는ID

			return strQuery;
		}


		/// <summary>
		/// Returns the words stored in TASK rows. HIGH gives 'High' and LOW gives 'Low'. Any other
		/// value, whether NORMAL or an undefined enum value, gives 'Normal'.
		/// </summary>
		private static string GetPriority(PriorityEnumType priotiryType)
		{
			string priority = "Normal";//Normal

			if(priotiryType == PriorityEnumType.HIGH)//High
			{
				priority = "High";
			}
			else if(priotiryType == PriorityEnumType.LOW)//Low
			{
				priority = "Low";
			}
			else
			{
				priority = "Normal";
			}
			return priority;
		}

		/// <summary>
		/// Null becomes the empty string, and text without a single quote is returned as it is.
		/// Otherwise every single quote is replaced by the seven characters '+"'"+'. For example,
		/// it's becomes it'+"'"+'s, which the builders then place inside their own surrounding
		/// quotes.
		/// </summary>
		public static string MakeInsertableString(string strString)
		{
			if(strString == null)
				return string.Empty;

			// The IndexOf test returns the input unchanged when it holds no single quote, so
			// Replace runs only when there is something to replace.
			int index = strString.IndexOf("\'");
			
			if(index == -1)
				return strString;

			string strModifiling = strString;
			strModifiling = strString.Replace("\'", "\'+\"\'\"+\'");

			return strModifiling;
		}

		/*
		 * Description : PriorityEnumType를 MOBEX의 PRIORITY의 값(0, 1, 2)으로 뱉어주는 함수
		 */
		public static string GetPrioritySchedule(PriorityEnumType priorityType)
		{
		
			// Mapping: HIGH gives '2', LOW gives '0', and every other value gives '1'. Schedule
			// builders use these digits, and task builders use GetPriority's words. The '1' that
			// CreateAddQueryDU writes directly for a null Priority is the same value NORMAL
			// produces here.
			string priority = "1";

			if(priorityType == PriorityEnumType.HIGH)//High
			{
				priority = "2";
			}
			else if(priorityType == PriorityEnumType.LOW)//Low
			{
				priority = "0";
			}
			else
			{
				priority = "1";
			}
		
			//Normal
			return priority;
		}

		#endregion

	}
}
