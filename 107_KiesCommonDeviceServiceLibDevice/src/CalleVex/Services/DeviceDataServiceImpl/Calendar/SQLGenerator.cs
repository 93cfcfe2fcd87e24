/*
 * Turns a CalendarItem into the text of one SQL INSERT or UPDATE statement for one of three
 * tables: CALENDAR_EVENT for CALENDARTYPE_ANNIVERSARY, TASK for CALENDARTYPE_TODO, and DDAY for
 * CALENDARTYPE_DDAY. Each generator first asks PIMSDBHandler.GetSchemaDictionary to fill one
 * dictionary per table for the given connection, then adds most optional columns only when their
 * key is present and the item's value is non-empty or not DateTime.MinValue. Text passes through
 * MakeInsertableString or MakeInsertableValue, dates are formatted "yyyy-MM-dd HH:mm:ss", and
 * priority becomes words for tasks and digits for events. Both generators can write back into the
 * item they are given, zeroing alarm values whose type is "OnTime". The static
 * IsSupportExceptionRecurrence flag is shared by every caller and only gates three columns on
 * event inserts.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.Common;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace CalleVex.Services.DeviceDataServiceImpl.Calendar
{
    /// <summary>
    /// Has only static members and no per-instance state, so callers invoke the generators directly
    /// on the type; the public flag below is the only shared state.
    /// </summary>
    public class SQLGenerator
    {
		/// <summary>
		/// Process-wide switch, true by default and settable by any caller. Only the CALENDAR_EVENT
		/// insert reads it, where it decides whether UID, EXTYPE and EXDATE may be added. Updates
		/// never write those three columns whatever its value.
		/// </summary>
		public static bool IsSupportExceptionRecurrence = true;
		
        /// <summary>
        /// Passes an empty SUID, so for event items string.IsNullOrEmpty takes the branch that
        /// leaves the SUID column out of the insert. Task and d-day inserts never read the SUID, so
        /// this overload and the three-argument one give the same text for them.
        /// </summary>
        public static string GenerateCalendarAddQuery(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection, CalendarItem Item)
        {
            return GenerateCalendarAddQuery(connection, Item, "");
        }
        /// <summary>
        /// Builds the insert as two parallel strings, a column list and a VALUES list, closes both
        /// with ")" and joins them with nothing between, giving text such as INSERT INTO
        /// TASK(SUBJECT,...)VALUES('a',...). When CalendarType matches none of the three branches,
        /// both strings stay empty and the result is just "))". The item may be changed along the
        /// way, because "OnTime" alarm types zero their matching alarm value fields.
        /// </summary>
        public static string GenerateCalendarAddQuery(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection, CalendarItem Item, string sSuid)
        {
            // One dictionary per table. All three are filled on every call, even though each
            // branch below consults only one of them.
            Dictionary<string, bool> dicCalendar = new Dictionary<string, bool>();
            Dictionary<string, bool> dicTask = new Dictionary<string, bool>();
            Dictionary<string, bool> dicDDay = new Dictionary<string, bool>();

            // After these calls the dictionary keys are tested as column names. Every optional
            // column below is emitted only when its exact key is present, so the statement adapts
            // to whatever columns the connected database reports.
            Kies.Common.DeviceServiceLib.DeviceDataService.PIMSDBHandler.GetSchemaDictionary(connection, "Schedule", "CALENDAR_EVENT", dicCalendar);
            Kies.Common.DeviceServiceLib.DeviceDataService.PIMSDBHandler.GetSchemaDictionary(connection, "TASK", "TASK", dicTask);
            Kies.Common.DeviceServiceLib.DeviceDataService.PIMSDBHandler.GetSchemaDictionary(connection, "Dday", "DDAY", dicDDay);

            // Every optional block appends its column name to Front and its quoted value to Rear
            // together. Keeping the two in step is what pairs column n with value n. Adding one
            // without the other would shift every later value into the wrong column.
            string sSQLCmdBase = "";
            string sSQLCmdFront = "";
            string sSQLCmdRear = "";

            // Event branch. The mandatory columns are written without a schema check. Every later
            // column starts with a comma because something is already in the list.
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_ANNIVERSARY)
            {
                // A null or empty SUID leaves the column out entirely. Otherwise the SUID becomes
                // the first column and value, so the positional indices in the format string shift
                // by one between the two forms.
                if (string.IsNullOrEmpty(sSuid))
                {
                    sSQLCmdFront = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                    // TYPE goes through MakeInsertableValue, so a null Type becomes an empty
                    // literal. Both dates use the 24-hour pattern with seconds, so an hour of 14
                    // and a minute of 5 are written as 14:05:00.
                    sSQLCmdRear = string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableValue(Item.Type), MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    sSQLCmdFront = "INSERT INTO CALENDAR_EVENT(SUID,TYPE,SUBJECT,START_DATE,END_DATE";
                    sSQLCmdRear = string.Format("VALUES('{0}','{1}','{2}','{3}','{4}'", MakeInsertableString(sSuid), MakeInsertableValue(Item.Type), MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                
                // DETAIL is added only when the column exists and the text is non-empty. An empty
                // detail leaves DETAIL out of the statement instead of writing an empty literal.
                if(dicCalendar.ContainsKey("DETAIL") && Item.Detail != null && Item.Detail.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",DETAIL";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.Detail)+"'";
                }
                if (dicCalendar.ContainsKey("LOCATION") && Item.Location != null && Item.Location.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",LOCATION";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                // The alarm type "OnTime" is stored as 'Minute' together with a zero offset. The
                // zero is written into Item.AlarmMinutes itself, and ALARM_VALUE is appended
                // further down from that field. For example, type "OnTime" with AlarmMinutes 15
                // yields ALARM_TYPE 'Minute' and ALARM_VALUE '0'. Moving the ALARM_VALUE block
                // above this one would write 15 instead.
                if (dicCalendar.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_TYPE";
                    if (Item.AlarmType == "OnTime")
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.AlarmType) + "'";
                    }
                }
                // Same "OnTime" rule for the second alarm slot. It zeroes Item.AlarmValue_1, which
                // the ALARM_VALUE_1 block below then writes. Slots 2 to 4 follow the same pattern
                // with their own fields.
                if (dicCalendar.ContainsKey("ALARM_TYPE_1") && Item.AlarmType_1 != null && Item.AlarmType_1.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_TYPE_1";
                    if (Item.AlarmType_1 == "OnTime")
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'Minute'";
                        Item.AlarmValue_1 = 0;
                    }
                    else
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.AlarmType_1) + "'";
                    }
                }
                if (dicCalendar.ContainsKey("ALARM_TYPE_2") && Item.AlarmType_2 != null && Item.AlarmType_2.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_TYPE_2";
                    if (Item.AlarmType_2 == "OnTime")
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'Minute'";
                        Item.AlarmValue_2 = 0;
                    }
                    else
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.AlarmType_2) + "'";
                    }
                }
                if (dicCalendar.ContainsKey("ALARM_TYPE_3") && Item.AlarmType_3 != null && Item.AlarmType_3.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_TYPE_3";
                    if (Item.AlarmType_3 == "OnTime")
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'Minute'";
                        Item.AlarmValue_3 = 0;
                    }
                    else
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.AlarmType_3) + "'";
                    }
                }
                if (dicCalendar.ContainsKey("ALARM_TYPE_4") && Item.AlarmType_4 != null && Item.AlarmType_4.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_TYPE_4";
                    if (Item.AlarmType_4 == "OnTime")
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'Minute'";
                        Item.AlarmValue_4 = 0;
                    }
                    else
                    {
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.AlarmType_4) + "'";
                    }
                }
                // Unlike the type columns, the five value columns are written whenever they exist,
                // even with no alarm type set. Each is the field's ToString text in quotes, so an
                // untouched numeric field is written as '0'.
                if (dicCalendar.ContainsKey("ALARM_VALUE"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_VALUE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmMinutes + "'";
                }
                if (dicCalendar.ContainsKey("ALARM_VALUE_1"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_VALUE_1";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmValue_1 + "'";
                }
                if (dicCalendar.ContainsKey("ALARM_VALUE_2"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_VALUE_2";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmValue_2 + "'";
                }
                if (dicCalendar.ContainsKey("ALARM_VALUE_3"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_VALUE_3";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmValue_3 + "'";
                }
                if (dicCalendar.ContainsKey("ALARM_VALUE_4"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_VALUE_4";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmValue_4 + "'";
                }
                if (dicCalendar.ContainsKey("ALARM_COUNT"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_COUNT";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmCount + "'";
                }
                // DateTime.MinValue serves as "not set" throughout. A target date equal to it
                // leaves ALARM_TARGET_DATE out rather than writing year one.
                if (dicCalendar.ContainsKey("ALARM_TARGET_DATE"))
                {
                    if (Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",ALARM_TARGET_DATE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                // The before-target value is gated on AlarmTargetDate, not on its own value. It is
                // therefore only written alongside a target date, and dropped whenever the target
                // date is MinValue.
                if (dicCalendar.ContainsKey("ALARM_BEFORETARGET_VALUE"))
                {
                    if (Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",ALARM_BEFORETARGET_VALUE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmBeforeTargetValue + "'";
                    }
                }
                if (dicCalendar.ContainsKey("ALARM_BEFORETARGET_TIME"))
                {
                    if (Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",ALARM_BEFORETARGET_TIME";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                if (dicCalendar.ContainsKey("ISHOLIDAY") && Item.IsHoliday != null && Item.IsHoliday.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ISHOLIDAY";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.IsHoliday) + "'";
                }
                if (dicCalendar.ContainsKey("ICON_TYPE") && Item.IconType != null && Item.IconType.Length > 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ICON_TYPE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.IconType) + "'";
                }
                // A single DateType feeds both START_DATE_TYPE and END_DATE_TYPE, upper-cased.
                // Each column is checked separately, so a schema holding only one of them still
                // gets that one.
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    if (dicCalendar.ContainsKey("START_DATE_TYPE"))
                    {
                        sSQLCmdFront = sSQLCmdFront + ",START_DATE_TYPE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.DateType.ToUpper()) + "'";
                    }
                    if (dicCalendar.ContainsKey("END_DATE_TYPE"))
                    {
                        sSQLCmdFront = sSQLCmdFront + ",END_DATE_TYPE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.DateType.ToUpper()) + "'";
                    }
                }
                if (dicCalendar.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_TYPE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.RecurrenceType) + "'";
                }
                if(dicCalendar.ContainsKey("RECURRENCE_EVERY"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EVERY ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceEvery + "'";
                }
                if(dicCalendar.ContainsKey("RECURRENCE_FLAG"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_FLAG";
                    // A null RecurrenceFlag becomes an empty literal here rather than leaving the
                    // column out, because the only condition is the schema key.
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableValue(Item.RecurrenceFlag) + "'";
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EXPIRE_TYPE ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.RecurrenceExpireType) + "'";
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EXPIRE_VALUE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceExpireValue + "'";
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EXPIRE_DATE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EVERY_DATE"))
                {
                    if (Item.RecurrenceEveryDate != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EVERY_DATE ";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                // The condition tests the Priority string, but the value written comes from
                // PriorityType through GetPrioritySchedule. For example, Priority "x" with
                // PriorityType HIGH writes '2'. An empty Priority leaves the column out whatever
                // PriorityType holds.
                if (dicCalendar.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",PRIORITY";
                    sSQLCmdRear = sSQLCmdRear + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (dicCalendar.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",DONE_STATE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.DoneState) + "'"; 
                }
                // Written whenever the column exists, as the upper-cased ToString text of
                // IsAllDay. A true bool, for example, becomes 'TRUE'.
                if (dicCalendar.ContainsKey("ISALLDAY"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ISALLDAY";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                }
                if(dicCalendar.ContainsKey("STATUS") && Item.Status != null && Item.Status.Length > 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",STATUS ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.Status) + "'";

                }
                if (dicCalendar.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",SENSITIVITY ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.Sensitivity) + "'";

                }
                if (dicCalendar.ContainsKey("CATEGORIES") && Item.CategoryNames != null && Item.CategoryNames.Length > 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",CATEGORIES ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.CategoryNames) + "'";

                }

                // Written whenever the column exists; a null list is written empty.
                if (dicCalendar.ContainsKey("ATTENDEES"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ATTENDEES ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.Attendees)+ "'";
                }

				// When the flag is false, none of UID, EXTYPE or EXDATE is added, even if the
				// schema has them.
				if(IsSupportExceptionRecurrence)
                {
					if (dicCalendar.ContainsKey("UID") && Item.UID != null && Item.UID.Length != 0)
					{
						sSQLCmdFront = sSQLCmdFront + ",UID";
						sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.UID) + "'";
					}
					// ExType is written as its integer value through Convert.ToInt32. NONE is
					// skipped, so only non-NONE exception kinds reach the table.
					if (dicCalendar.ContainsKey("EXTYPE") && Item.ExType != RecurrenceExcptionType.NONE)
					{
						sSQLCmdFront = sSQLCmdFront + ",EXTYPE";
						sSQLCmdRear = sSQLCmdRear + ",'" + Convert.ToInt32(Item.ExType).ToString() + "'";
					}
					if (dicCalendar.ContainsKey("EXDATE"))
					{
						if (Item.ExDate != DateTime.MinValue)
						{
							sSQLCmdFront = sSQLCmdFront + ",EXDATE";
							sSQLCmdRear = sSQLCmdRear + ",'" + Item.ExDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
						}
					}
				}
                // List index i maps to column S_IMAGE_i. Entries with no matching column are
                // skipped without notice. For example, three images against a schema with
                // S_IMAGE_0 and S_IMAGE_1 write two columns and drop the third. Each value is the
                // entry's FullImagePath as text.
                if (Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for (int i = 0; i < Item.S_Image.Count; i++)
                    {
                        if (dicCalendar.ContainsKey("S_IMAGE_" + i))
                        {
                            sSQLCmdFront = sSQLCmdFront + ",S_IMAGE_" + i;
                            sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'";
                        }
                    }
                }


                // Same index-to-column mapping for memo entries, using the SMEMO2_ prefix.
                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        if (dicCalendar.ContainsKey("SMEMO2_" + i))
                        {
                            sSQLCmdFront = sSQLCmdFront + ",SMEMO2_" + i;
                            sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'";
                        }
                    }
                }


                // Same mapping for note entries, using the S_SNOTE_ prefix.
                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        if (dicCalendar.ContainsKey("S_SNOTE_" + i))
                        {
                            sSQLCmdFront = sSQLCmdFront + ",S_SNOTE_" + i;
                            sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'";
                        }
                    }
                }

                // A TitleSticker of 0 counts as "none" and leaves the column out. Any other value
                // is written as quoted text.
                if (dicCalendar.ContainsKey("TITLE_STICKER") && Item.TitleSticker != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",TITLE_STICKER";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.TitleSticker + "'";
                }

            }

            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task branch. SUBJECT and DETAIL are always present, so a null detail is written
                // as an empty literal here, whereas the event insert would leave DETAIL out.
                sSQLCmdFront = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                sSQLCmdRear = string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // Tasks write the alarm type text as given. The "OnTime" to 'Minute' mapping used
                // for events does not apply, and AlarmMinutes is not touched.
                if(dicTask.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_TYPE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.AlarmType) + "'";
                }
                if (dicTask.ContainsKey("ALARM_VALUE"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",ALARM_VALUE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmMinutes + "'";
                }
                // Written whenever the column exists. GetPriority turns PriorityType into words,
                // and NONE falls through to "Normal".
                if (dicTask.ContainsKey("PRIORITY"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",PRIORITY";
                    sSQLCmdRear = sSQLCmdRear + ",'" + GetPriority(Item.PriorityType) + "'"; 
                }

                // A missing done state is not left out. When the column exists, an empty or null
                // DoneState is written as 'Undone', so every new task row carries an explicit
                // state.
                if (dicTask.ContainsKey("DONE_STATE"))
                {
                    if (Item.DoneState != null && Item.DoneState.Length != 0)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",DONE_STATE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.DoneState) + "'"; 
                    }
                    else
                    {
                        sSQLCmdFront = sSQLCmdFront + ",DONE_STATE" ;
                        sSQLCmdRear = sSQLCmdRear + ",'Undone'"; 
                    }
                }
                // The task alarm moment reuses AlarmTargetDate under the column name ALARM_TIME.
                // It is left out when that date is MinValue.
                if (dicTask.ContainsKey("ALARM_TIME"))
                {
                    if (Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",ALARM_TIME ";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }
               
                if (dicTask.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_TYPE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.RecurrenceType) + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EVERY"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EVERY ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceEvery + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_FLAG"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_FLAG";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableValue(Item.RecurrenceFlag) + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EXPIRE_TYPE ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.RecurrenceExpireType) + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EXPIRE_VALUE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceExpireValue + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EXPIRE_DATE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }
                if (dicTask.ContainsKey("RECURRENCE_EVERY_DATE"))
                {
                    if (Item.RecurrenceEveryDate != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",RECURRENCE_EVERY_DATE ";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }
               
                if (dicTask.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",SENSITIVITY";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.Sensitivity) + "'"; 
                }
                // Only null is checked here. An empty CategoryNames is written as '', unlike the
                // event branch, which requires a non-empty string.
                if (dicTask.ContainsKey("CATEGORIES") && Item.CategoryNames != null)
                {
                    sSQLCmdFront = sSQLCmdFront + ",CATEGORIES ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.CategoryNames) + "'"; 
                }

                if(Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for(int i = 0; i<Item.S_Image.Count;i++)
                    {
                        if(dicTask.ContainsKey("S_IMAGE_" + i))
                        {
                            sSQLCmdFront = sSQLCmdFront + ",S_IMAGE_" + i;
                            sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'";
                        }
                    }
                }


                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        if (dicTask.ContainsKey("SMEMO2_" + i))
                        {
                            sSQLCmdFront = sSQLCmdFront + ",SMEMO2_" + i;
                            sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'";
                        }
                    }
                }


                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        if (dicTask.ContainsKey("S_SNOTE_" + i))
                        {
                            sSQLCmdFront = sSQLCmdFront + ",S_SNOTE_" + i;
                            sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'";
                        }
                    }
                }

                // A group above zero is written without a schema check, as quoted text. For
                // example, group 3 gives TASK_GROUP_ID value '3'. Zero or negative groups leave
                // the column out.
                if (Item.CalendarGroup > 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",TASK_GROUP_ID ";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.CalendarGroup.ToString()) + "'";
                }

            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // D-day branch. CONTENT is the only mandatory column and is filled from Detail. A
                // null Detail becomes ''.
                sSQLCmdFront = "INSERT INTO DDAY(CONTENT";
                sSQLCmdRear = string.Format("VALUES('{0}'", MakeInsertableString(Item.Detail));

                if(dicDDay.ContainsKey("BASIC_DATE"))
                {
                    // The guard tests StartTime, but the value written comes from BasicDate.
                    // BASIC_DATE therefore appears only when StartTime is set, whatever BasicDate
                    // holds.
                    if (Item.StartTime != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",BASIC_DATE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                if (dicDDay.ContainsKey("BASIC_DATE_TYPE") && Item.BasicDateType != null && Item.BasicDateType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",BASIC_DATE_TYPE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.BasicDateType) + "'";
                }


                // TARGET_DATE is filled from EndTime and left out when EndTime is MinValue.
                if (dicDDay.ContainsKey("TARGET_DATE"))
                {
                    if (Item.EndTime != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",TARGET_DATE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                // The insert takes the target date type from DateType. The update method uses
                // TargetDateType for the same column.
                if (dicDDay.ContainsKey("TARGET_DATE_TYPE") && Item.DateType != null && Item.DateType.Length != 0)
                {
                    sSQLCmdFront = sSQLCmdFront + ",TARGET_DATE_TYPE";
                    sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableString(Item.DateType) + "'";
                }

                // One key check on ALARM_BEFORETARGET_VALUE adds four columns at once: ALARM_TYPE,
                // ALARM_ALERTTYPE, the before-target value and the before-target time. All four
                // appear only when AlarmBeforeTargetTime is set. Null alarm types become empty
                // literals through MakeInsertableValue.
                if (dicDDay.ContainsKey("ALARM_BEFORETARGET_VALUE"))
                {
                    if (Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        sSQLCmdFront = sSQLCmdFront + ",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                        sSQLCmdRear = sSQLCmdRear + ",'" + MakeInsertableValue(Item.AlarmType) + "','" + MakeInsertableValue(Item.AlarmAlertType) + "','" + Item.AlarmBeforeTargetValue + "'";

                        sSQLCmdFront = sSQLCmdFront + ",ALARM_BEFORETARGET_TIME";
                        sSQLCmdRear = sSQLCmdRear + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
            }

            // Both lists are closed only here, after every branch. Whichever branch ran, the
            // column list and the VALUES list each end with exactly one ")".
            sSQLCmdFront += ")";
            sSQLCmdRear += ")";

            // The join adds no space, so the result reads ...END_DATE)VALUES('...'). Callers
            // receive the whole statement as a single string.
            sSQLCmdBase = sSQLCmdFront + sSQLCmdRear;

            return sSQLCmdBase;
        }


        /// <summary>
        /// Builds "Update &lt;table&gt; set col='v',..." followed by a WHERE clause. It loads the
        /// same three schema dictionaries as the insert, but several columns are written with
        /// different conditions, noted below. When CalendarType matches no branch, the result is
        /// just the WHERE clause with a leading space. Like the insert, it can zero
        /// Item.AlarmMinutes.
        /// </summary>
        public static string GenerateCalendarUpdatenQuery(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection, CalendarItem Item, string uri)
        {
            Dictionary<string, bool> dicCalendar = new Dictionary<string, bool>();
            Dictionary<string, bool> dicTask = new Dictionary<string, bool>();
            Dictionary<string, bool> dicDDay = new Dictionary<string, bool>();
            Kies.Common.DeviceServiceLib.DeviceDataService.PIMSDBHandler.GetSchemaDictionary(connection, "Schedule", "CALENDAR_EVENT", dicCalendar);
            Kies.Common.DeviceServiceLib.DeviceDataService.PIMSDBHandler.GetSchemaDictionary(connection, "TASK", "TASK", dicTask);
            Kies.Common.DeviceServiceLib.DeviceDataService.PIMSDBHandler.GetSchemaDictionary(connection, "Dday", "DDAY", dicDDay);


            string sSqlCmdBase = "";

            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_ANNIVERSARY)
            {
                // The four mandatory assignments come first, so every optional part below can
                // start with a comma.
                sSqlCmdBase = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", MakeInsertableValue(Item.Type), MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                
                // Here DETAIL is written whenever Detail is non-null, without a schema check. An
                // empty string therefore clears the stored detail, whereas the insert would leave
                // the column out.
                if (Item.Detail != null)
                {
                    sSqlCmdBase = sSqlCmdBase + ",DETAIL='" + MakeInsertableString(Item.Detail)+ "'";
                }
                // Only null is excluded, so an empty Location overwrites the stored one with ''.
                if (dicCalendar.ContainsKey("LOCATION") && Item.Location != null)
                {
                    sSqlCmdBase = sSqlCmdBase + ",LOCATION='" + MakeInsertableString(Item.Location) + "'"; 
                }
                // Both date-type columns must exist, unlike the insert, which checks each one
                // separately. With only one present, neither is updated.
                if (dicCalendar.ContainsKey("START_DATE_TYPE") && dicCalendar.ContainsKey("END_DATE_TYPE") && Item.DateType != null && Item.DateType.Length > 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",START_DATE_TYPE = '" + MakeInsertableString(Item.DateType.ToUpper()) + "'"; 
                    sSqlCmdBase = sSqlCmdBase + ",END_DATE_TYPE ='" + MakeInsertableString(Item.DateType.ToUpper()) + "'"; 
                }
                // Applies the same "OnTime" mapping as the insert and zeroes Item.AlarmMinutes in
                // place. ALARM_VALUE is then appended unconditionally, so "OnTime" always sets
                // ALARM_VALUE to '0'.
                if (Item.AlarmType != null && Item.AlarmType.Length != 0)
                {
                    if (Item.AlarmType == "OnTime")
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_TYPE = 'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_TYPE='" + MakeInsertableString(Item.AlarmType) + "'";
                    }
                }

                 // Written without a schema check and whether or not an alarm type is set.
                 sSqlCmdBase = sSqlCmdBase + ",ALARM_VALUE='" + Item.AlarmMinutes +"'"; 


                if (dicCalendar.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_TYPE = '" + MakeInsertableString(Item.RecurrenceType) + "'"; 
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EVERY"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EVERY='" + Item.RecurrenceEvery + "'"; 
                }
                if (dicCalendar.ContainsKey("RECURRENCE_FLAG"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_FLAG='" + MakeInsertableValue(Item.RecurrenceFlag) + "'"; 
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EXPIRE_TYPE='" + MakeInsertableString(Item.RecurrenceExpireType) + "'"; 
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EXPIRE_VALUE= '" + Item.RecurrenceExpireValue + "'"; 
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                if (dicCalendar.ContainsKey("RECURRENCE_EVERY_DATE") && Item.RecurrenceEveryDate != DateTime.MinValue)
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                }

                if (dicCalendar.ContainsKey("ALARM_TARGET_DATE"))
                {
                    if (Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'" ; 
                    }
                }
                // Unlike the insert, the before-target value is written whenever the column
                // exists, regardless of AlarmTargetDate.
                if (dicCalendar.ContainsKey("ALARM_BEFORETARGET_VALUE"))
                {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'"; 
                }

                if (dicCalendar.ContainsKey("ALARM_BEFORETARGET_TIME"))
                {
                    if (Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }
                if (dicCalendar.ContainsKey("ISHOLIDAY") && Item.IsHoliday != null && Item.IsHoliday.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",ISHOLIDAY='" + MakeInsertableString(Item.IsHoliday) + "'"; 
                }
                if (dicCalendar.ContainsKey("ICON_TYPE") && Item.IconType != null && Item.IconType.Length > 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",ICON_TYPE='" + MakeInsertableString(Item.IconType) + "'";
                }
                // This gate uses PriorityType, not the Priority string the insert checks. A NONE
                // priority leaves the stored value unchanged. HIGH writes '2' and LOW writes '0'.
                if (dicCalendar.ContainsKey("PRIORITY") && Item.PriorityType != PriorityEnumType.NONE)
                {
                    sSqlCmdBase = sSqlCmdBase + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'"; 
                }
                if (dicCalendar.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",DONE_STATE='" + MakeInsertableString(Item.DoneState) + "'"; 
                }
                if (dicCalendar.ContainsKey("ISALLDAY"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",ISALLDAY = '" + Item.IsAllDay.ToString().ToUpper() + "'";
                }
                if (dicCalendar.ContainsKey("STATUS") && Item.Status != null && Item.Status.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",STATUS = '" + MakeInsertableString(Item.Status) + "'";
                }
                if (dicCalendar.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",SENSITIVITY = '" + MakeInsertableString(Item.Sensitivity) + "'"; 
                }
                if (dicCalendar.ContainsKey("CATEGORIES") && Item.CategoryNames != null && Item.CategoryNames.Length > 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }
                // Attendees are updated only when non-empty, so a null or empty list keeps the
                // stored attendees. This differs from the insert, which writes the column whenever
                // it exists.
                if (dicCalendar.ContainsKey("ATTENDEES") && Item.Attendees != null && Item.Attendees.Length > 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",ATTENDEES = '" + MakeInsertableString(Item.Attendees) + "'";
                }
                // ACCOUNT appears only in event updates and is set from SyncAccountName when that
                // name is non-empty.
                if (dicCalendar.ContainsKey("ACCOUNT") && Item.SyncAccountName != null && Item.SyncAccountName.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",ACCOUNT = '" + MakeInsertableString(Item.SyncAccountName) + "'";
                }

                // As in the insert, index i maps to S_IMAGE_i and entries without a matching
                // column are skipped. Slots beyond the list's length are not cleared by this
                // statement.
                if (Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for (int i = 0; i < Item.S_Image.Count; i++)
                    {
                        if (dicCalendar.ContainsKey("S_IMAGE_" + i))
                        {
                            sSqlCmdBase = sSqlCmdBase + ",S_IMAGE_" + i + "='" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'";                           
                        }
                    }
                }


                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        if (dicCalendar.ContainsKey("SMEMO2_" + i))
                        {
                            sSqlCmdBase = sSqlCmdBase + ",SMEMO2_" + i + "='" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'"; 
                            
                        }
                    }
                }


                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        if (dicCalendar.ContainsKey("S_SNOTE_" + i))
                        {
                            sSqlCmdBase = sSqlCmdBase + ",S_SNOTE_" + i + "='" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'"; 
                        }
                    }
                }

            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task update. SUBJECT, DETAIL and both dates are always set, and a null Detail
                // becomes ''.
                sSqlCmdBase = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // When AlarmTargetDate is set, ALARM_TYPE is forced to 'Time' and the item's own
                // AlarmType text is ignored. Otherwise that text is written as is. Both cases
                // still require a non-empty AlarmType.
                if (dicTask.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length != 0)
                {
                    if (Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_TYPE='Time'";
                        
                    }
                    else
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_TYPE='" + MakeInsertableString(Item.AlarmType) + "'"; 
                    }
                }
                if (dicTask.ContainsKey("ALARM_VALUE"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",ALARM_VALUE='" + Item.AlarmMinutes + "'"; 
                }
                // A NONE priority leaves the stored task priority unchanged. Otherwise GetPriority
                // writes "High", "Low" or "Normal".
                if (dicTask.ContainsKey("PRIORITY") && Item.PriorityType != PriorityEnumType.NONE)
                {
                    sSqlCmdBase = sSqlCmdBase + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'"; 
                }
                // Unlike the insert, there is no 'Undone' default, so an empty DoneState keeps the
                // stored state.
                if (dicTask.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",DONE_STATE='" + MakeInsertableString(Item.DoneState) + "'"; 
                }
                if (dicTask.ContainsKey("ALARM_TIME"))
                {
                    if (Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }
                if (dicTask.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_TYPE= '" + MakeInsertableString(Item.RecurrenceType) + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EVERY"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_FLAG"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_FLAG= '" + MakeInsertableValue(Item.RecurrenceFlag) + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EXPIRE_TYPE ='" + MakeInsertableString(Item.RecurrenceExpireType) + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'"; 
                }
                if (dicTask.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                if (dicTask.ContainsKey("RECURRENCE_EVERY_DATE"))
                {
                    if (Item.RecurrenceEveryDate != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                if (dicTask.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",SENSITIVITY = '" + MakeInsertableString(Item.Sensitivity) + "'"; 
                }
                // Only null is excluded, so an empty CategoryNames clears the task's categories.
                if (dicTask.ContainsKey("CATEGORIES") && Item.CategoryNames != null)
                {
                    sSqlCmdBase = sSqlCmdBase + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'"; 
                }

                if(Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for(int i=0; i< Item.S_Image.Count; i++)
                    {
                        if(dicTask.ContainsKey("S_IMAGE_" + i))
                        {
                            sSqlCmdBase = sSqlCmdBase + ",S_IMAGE_" + i + "='" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'"; 
                        }
                    }
                }


                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        if (dicTask.ContainsKey("SMEMO2_" + i))
                        {
                            sSqlCmdBase = sSqlCmdBase + ",SMEMO2_" + i + "='" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'";                        
                        }
                    }
                }


                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        if (dicTask.ContainsKey("S_SNOTE_" + i))
                        {
                            sSqlCmdBase = sSqlCmdBase + ",S_SNOTE_" + i + "='" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'"; 
                        }
                    }
                }

                // Same group rule as the insert. It has no schema check, and a group of zero or
                // below leaves TASK_GROUP_ID as it is.
                if (Item.CalendarGroup > 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",TASK_GROUP_ID = '" + MakeInsertableString(Item.CalendarGroup.ToString()) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // D-day update. CONTENT is always overwritten from Detail, and null becomes ''.
                sSqlCmdBase = string.Format("Update DDAY set CONTENT ='{0}'", MakeInsertableString(Item.Detail));

                if(dicDDay.ContainsKey("BASIC_DATE"))
                {
                    // As in the insert, StartTime decides whether BASIC_DATE is written, while
                    // BasicDate supplies the value.
                    if (Item.StartTime != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",BASIC_DATE='" + Item.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }
                if (dicDDay.ContainsKey("BASIC_DATE_TYPE") && Item.BasicDateType != null && Item.BasicDateType.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",BASIC_DATE_TYPE='" + MakeInsertableString(Item.BasicDateType) + "'"; 
                }
                if(dicDDay.ContainsKey("TARGET_DATE"))
                {
                    if (Item.EndTime != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",TARGET_DATE='" + Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }
                // The update reads TargetDateType here, while the insert reads DateType for the
                // same column.
                if (dicDDay.ContainsKey("TARGET_DATE_TYPE") && Item.TargetDateType != null && Item.TargetDateType.Length != 0)
                {
                    sSqlCmdBase = sSqlCmdBase + ",TARGET_DATE_TYPE='" + MakeInsertableString(Item.TargetDateType)+ "'"; 
                }
                // The update checks for the ALARM_BEFORETARGET_TIME key, while the insert checks
                // for ALARM_BEFORETARGET_VALUE. Either way, the four alarm columns are set
                // together only when AlarmBeforeTargetTime is not MinValue.
                if (dicDDay.ContainsKey("ALARM_BEFORETARGET_TIME"))
                {
                    if (Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        sSqlCmdBase = sSqlCmdBase + ",ALARM_TYPE = '" + MakeInsertableValue(Item.AlarmType) + 
                                                "' ,ALARM_ALERTTYPE='" + MakeInsertableValue(Item.AlarmAlertType) + 
                                                "' ,ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'"; 

                        sSqlCmdBase = sSqlCmdBase + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'"; 
                    }
                }

            }

            // A non-empty uri selects the row by SUID as a quoted, escaped string. Otherwise
            // RecordID is appended unquoted. For example, RecordID 42 gives " where id = 42", and
            // uri "ab" gives " where SUID = 'ab'".
            if (uri != null && uri.Length > 0)
                sSqlCmdBase = sSqlCmdBase + " where SUID = '" + MakeInsertableString(uri) + "'";
            else
                sSqlCmdBase = sSqlCmdBase + " where id = " + Item.RecordID;
            return sSqlCmdBase;
        }


        /// <summary>
        /// Normalises CRLF to LF and doubles single quotes for a SQL string literal, for example
        /// "It's" becomes "It''s". Null becomes an empty string.
        /// </summary>
        private static string MakeInsertableString(string strString)
        {
            if (strString == null)
                return "";
            // CRLF is collapsed before escaping, so "a\r\nb" becomes "a\nb". A lone "\r" or "\n"
            // is left as it is.
            strString = strString.Replace("\r\n", "\n");
            // When there is no quote, the line-normalised string is returned at once, without the
            // replace call.
            int findIndex = strString.IndexOf("'");
            if (findIndex == -1)
            {
                return strString;
            }
            string sConvertString = strString;
            // "\'" and "'" are the same one-character string in C#. Every quote is doubled, so
            // "a'b'c" becomes "a''b''c".
            sConvertString = strString.Replace("\'", "\'\'");

            return sConvertString;
        }

        /// <summary>
        /// Lets non-string fields such as enums or flags be written as their ToString text with the
        /// same escaping and line normalisation. A null object becomes an empty string rather than
        /// throwing.
        /// </summary>
        private static string MakeInsertableValue(object value)
        {
            return value == null ? "" : MakeInsertableString(value.ToString());
        }



        /// <summary>
        /// Maps task priority to words: HIGH gives "High", LOW gives "Low", and every other value,
        /// NONE included, gives "Normal". The initial "Normal" is always overwritten by one of the
        /// branches. Only the TASK paths call it.
        /// </summary>
        private static string GetPriority(PriorityEnumType priotiryType)
        {
            string result = "Normal";
            if (priotiryType == PriorityEnumType.HIGH)
            {
                result = "High";
            }
            else if (priotiryType == PriorityEnumType.LOW)
            {
                result = "Low";
            }
            else
            {
                result = "Normal";
            }
            return result;
        }

        /// <summary>
        /// Event counterpart of GetPriority, used by the CALENDAR_EVENT paths. HIGH gives "2", LOW
        /// gives "0", and every other value, NONE included, gives "1". It is public, unlike the
        /// other helpers, so other code can reuse the same mapping.
        /// </summary>
        public static string GetPrioritySchedule(PriorityEnumType priorityType)
        {
            string result = "1";
            if (priorityType == PriorityEnumType.HIGH)
            {
                result = "2";
            }
            else if (priorityType == PriorityEnumType.LOW)
            {
                result = "0";
            }
            else
            {
                result = "1";
            }
            return result;
        }


       }
    }
