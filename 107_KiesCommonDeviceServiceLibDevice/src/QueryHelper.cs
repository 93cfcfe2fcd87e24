/*
 * Builds the text of INSERT and UPDATE statements for calendar events, tasks, DDAY rows, calendar
 * and task groups, and timetable settings, and returns each one as a string. The public
 * GetInsertQuery and GetUpdateQuery overloads first look at the item's CalendarType, then compare
 * the shared dcaTypeString with fixed type names to pick a private builder, and hand anything
 * unmatched to SQLGenerator. Each builder adds columns and single-quoted values one field at a
 * time. It treats null or empty strings and DateTime.MinValue as absent, and sends free text
 * through MakeInsertableString. The three static fields are shared by every caller, so set them
 * before building queries; some builders also change AlarmMinutes on the item they are given.
 */
using System;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Every member is static. Besides the builders, the only state is the three public static
    /// fields below, which callers assign and every query reads.
    /// </summary>
    public class QueryHelper
    {
        /// <summary>
        /// Holds the device type name that picks the builder in GetInsertQuery and GetUpdateQuery.
        /// Only exact whole-name matches count, so any other value, including the empty default,
        /// sends calendar and task items to SQLGenerator. Keep it non-null: the chains mix == with
        /// CompareTo, and CompareTo on a null reference throws NullReferenceException once the ==
        /// tests fail.
        /// </summary>
        public static string dcaTypeString = string.Empty;
        /// <summary>
        /// Turns on the UID, EXTYPE and EXDATE columns added by AddRecurrenceExceptionQuery and
        /// UpdateRecurrenceExceptionQuery. When false, the builders here leave those three columns
        /// out of every statement. The insert fallback also copies this value onto SQLGenerator
        /// just before calling it.
        /// </summary>
        public static bool IsSupportExceptionRecurrence = false;

        /// <summary>
        /// Used only as the first argument to the SQLGenerator fallbacks. Nothing here assigns it,
        /// opens it or checks it for null, so it stays null until a caller sets it.
        /// </summary>
        public static Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection _connection = null;
       
        /// <summary>
        /// Chooses a builder by CalendarType first and by dcaTypeString second. Events and tasks
        /// accept different lists of type names, and DDAY items always use the DU builder whatever
        /// the type string is. Example: with the WM type name a task goes to CreateAddQueryWM, but
        /// with the DU type name a task matches nothing in the task list and falls through to
        /// SQLGenerator.
        /// </summary>
        public static string GetInsertQuery(CalendarItem calendarItem)
        {
            // Stays empty when CalendarType is none of the three kinds handled below, and the
            // caller then gets an empty string back.
            string strSQL=string.Empty;            

            // Copied into a local once, so every comparison in this call sees the same name even
            // if dcaTypeString is reassigned meanwhile.
            string strDCAType = dcaTypeString;
            if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {                
                // The names are tested in this order and the first match wins. The == and
                // CompareTo tests need the full name with matching case, so a shortened or
                // differently cased name reaches the else branch.
                if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataDU")
                    strSQL = CreateAddQueryDU(calendarItem);
                else if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataObex")
                    strSQL = CreateAddQueryObex(calendarItem);
                else if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataFenrilia2Obex")
                    strSQL = CreateAddQuery2Obex(calendarItem);
                else if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataSYM")
                    strSQL = CreateAddQuerySYM(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM") == 0)
                    strSQL = CreateAddQueryWM(calendarItem);
                else if(strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
                    strSQL = CreateAddQueryParagonAT(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataKoreaFenriliaObex") == 0)
                    strSQL = CreateAddQueryKoreaFenriliaObex(calendarItem);
                else
                {
                    // Copies the current exception-recurrence flag onto SQLGenerator right before
                    // asking it for the statement, so both code paths get the same setting for
                    // this call.
                    SQLGenerator.IsSupportExceptionRecurrence = IsSupportExceptionRecurrence;
                    strSQL = SQLGenerator.GenerateCalendarAddQuery(_connection, calendarItem);    
                }
                
            }
            else if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Tasks recognise only four type names. The DU name and the names accepted only
                // for events fall through to SQLGenerator here.
                if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataSYM")
                    strSQL = CreateAddQuerySYM(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM") == 0)
                    strSQL = CreateAddQueryWM(calendarItem);
                else if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataObex")
                    strSQL = CreateAddQueryObex(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
                    strSQL = CreateAddQueryParagonAT(calendarItem);
                else
                {
                    // The task fallback copies the flag in the same way before calling the
                    // generator.
                    SQLGenerator.IsSupportExceptionRecurrence = IsSupportExceptionRecurrence;
                    strSQL = SQLGenerator.GenerateCalendarAddQuery(_connection, calendarItem);  
                }
                
            }
            else if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // DDAY items ignore the type string: CreateAddQueryDU has its own DDAY branch that
                // writes to the DDAY table.
                strSQL = CreateAddQueryDU(calendarItem);
            }
           
            return strSQL;
        }

        /// <summary>
        /// Calendar groups always use the CALENDAR_GROUP insert builder, whatever dcaTypeString
        /// holds.
        /// </summary>
        public static string GetInsertQuery(CalendarGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = CreateAddQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        /// <summary>
        /// Task groups always use the TASK_GROUP insert builder, with no device type check.
        /// </summary>
        public static string GetInsertQuery(TodoGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = CreateAddQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        /// <summary>
        /// Updates a CALENDAR_GROUP row matched by the group's RecordID, with the same columns for
        /// every device type.
        /// </summary>
        public static string GetUpdateQuery(CalendarGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = UpdateQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        /// <summary>
        /// Updates a TASK_GROUP row matched by RecordID, with the same columns for every device
        /// type.
        /// </summary>
        public static string GetUpdateQuery(TodoGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = UpdateQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        /// <summary>
        /// Follows GetInsertQuery, but with its own name lists. Three type names share the Obex
        /// update builder, and two of them are only recognised on this path. The fallback passes an
        /// empty string as its third argument. DDAY items always use the DU update builder, and for
        /// any other CalendarType the result stays empty.
        /// </summary>
        public static string GetUpdateQuery(CalendarItem calendarItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strSQL = CreateUpdateQuery(calendarItem);
                // The type names are tested in order and the first match sets the statement.
                if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataDU")
                    strSQL = CreateUpdateQueryDU(calendarItem);
                else if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataObex" ||
                         strDCAType == "Quavilor.DeviceService.DCA.DeviceDataATOBEX" ||
                         strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonObex")==0 )
                    strSQL = CreateUpdateQueryObex(calendarItem);
                else if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataFenrilia2Obex")
                    strSQL = CreateUpdateQuery2Obex(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM") == 0)
                    strSQL = CreateUpdateQueryWM(calendarItem);
                else if ( strDCAType == "Quavilor.DeviceService.DCA.DeviceDataSYM")
                    strSQL = CreatUpdateQuerySYM(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
                    strSQL = CreateUpdateQueryParagonAT(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataKoreaFenriliaObex") == 0)
                    strSQL = CreateUpdateQueryKoreaFenriliaObex(calendarItem);
                else
                {
                    // Unlike the insert fallback, this call is not preceded by copying
                    // IsSupportExceptionRecurrence onto SQLGenerator.
                    strSQL = SQLGenerator.GenerateCalendarUpdatenQuery(_connection, calendarItem,"");
                    
                }
            }
            else if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // The task update recognises only four names, in a different order from the event
                // list. Any other name, ATOBEX included, goes to SQLGenerator.
                if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataObex")
                    strSQL = CreateUpdateQueryObex(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataWM") == 0)
                    strSQL = CreateUpdateQueryWM(calendarItem);
                else if (strDCAType == "Quavilor.DeviceService.DCA.DeviceDataSYM")
                    strSQL = CreatUpdateQuerySYM(calendarItem);
                else if (strDCAType.CompareTo("Quavilor.DeviceService.DCA.DeviceDataParagonATGM") == 0)
                    strSQL = CreateUpdateQueryParagonAT(calendarItem);
                else
                {
                    strSQL = SQLGenerator.GenerateCalendarUpdatenQuery(_connection, calendarItem,"");   
                }
            }
            else if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // DDAY updates always use the DU builder, which has a DDAY branch ending in the
                // same where clause.
                strSQL = CreateUpdateQueryDU(calendarItem);

            }


            // Empty only when CalendarType is none of the three handled kinds.
            return strSQL;
        }

        /// <summary>
        /// Builds an INSERT for CALENDAR_EVENT or DDAY by growing a column list and a VALUES list
        /// in step. Each column added to one list must get exactly one value in the other, or the
        /// counts stop matching. Both lists stay open until the closing parentheses at the end.
        /// Optional text is skipped when null or empty and optional dates when equal to
        /// DateTime.MinValue, while the recurrence counters and alarm values are always written.
        /// </summary>
        private static string CreateAddQueryDU(CalendarItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strQueryInsert = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // Every date in this class is written with the fixed pattern yyyy-MM-dd HH:mm:ss
                // on a 24-hour clock. Free text goes through MakeInsertableString before it is
                // placed between single quotes.
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // RECURRENCE_TYPE is optional, but the counters after it are not, so a
                // non-recurring item still stores its RecurrenceEvery and RecurrenceFlag values.
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues += ",'" + Item.RecurrenceType + "'";
                }
                // Added unconditionally: whatever RecurrenceEvery's ToString gives is quoted, even
                // for an item that never repeats.
                strQueryInsert += ",RECURRENCE_EVERY";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                // The expire type is optional, while RECURRENCE_EXPIRE_VALUE just below is always
                // written.
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE";
                    strQueryValues += ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                // DateTime.MinValue marks an unset date in every builder here, so a real date at
                // that exact moment cannot be stored through these paths.
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    // OnTime is stored as a Minute alarm with no offset. The builder writes
                    // 'Minute' and sets AlarmMinutes to 0 on the caller's item, and the
                    // ALARM_VALUE step below then reads that 0. Example: OnTime with AlarmMinutes
                    // 15 gives ALARM_TYPE 'Minute' and ALARM_VALUE '0', and the item holds 0
                    // afterwards. Moving ALARM_VALUE above this block would store 15.
                    if (Item.AlarmType == "OnTime")
                    {
                        strQueryValues += ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }

                // The alarm target date is optional and written only when set.
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TARGET_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                
                // ALARM_VALUE must come after the ALARM_TYPE block so an OnTime rewrite is
                // reflected here.
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                // The before-target value is always written; its time is added only when set.
                strQueryInsert += ",ALARM_BEFORETARGET_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_BEFORETARGET_TIME";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

                // ISHOLIDAY and ICON_TYPE take the item's text as it is and are omitted when null
                // or empty.
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    strQueryInsert = strQueryInsert + ",ISHOLIDAY";
                    strQueryValues = strQueryValues + ",'" + Item.IsHoliday + "'";
                }
                if (Item.IconType != null && Item.IconType.Length > 0)
                {
                    strQueryInsert = strQueryInsert + ",ICON_TYPE"; 
                    strQueryValues = strQueryValues + ",'" + Item.IconType + "'";
                }
                // A single DateType fills both START_DATE_TYPE and END_DATE_TYPE, upper-cased, so
                // the two columns always match on this path.
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    strQueryInsert += ",START_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.DateType.ToUpper() + "'";
                    strQueryInsert += ",END_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.DateType.ToUpper() + "'";
                }
                // A null Priority string gives the literal '1', the same text GetPrioritySchedule
                // returns for normal priority. Otherwise PriorityType decides, not the Priority
                // text, and an empty but non-null Priority still goes through GetPrioritySchedule.
                if (Item.Priority == null)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues += ",'1'";
                }
                else
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }

                // Runs after every fixed column and before the closing parentheses, because it
                // appends to the lists while they are still open. It adds nothing unless
                // IsSupportExceptionRecurrence is true.
                AddRecurrenceExceptionQuery(ref strQueryInsert, ref strQueryValues, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // DDAY rows always get CONTENT from Detail, and every other DDAY column is
                // optional.
                strQueryInsert = "INSERT INTO DDAY(CONTENT";
                strQueryValues = string.Format("VALUES('{0}'", MakeInsertableString(Item.Detail));
                if (Item.StartTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",BASIC_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // The date type columns take the text exactly as given, without the upper-casing
                // used for events.
                if (Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    strQueryInsert += ",BASIC_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.BasicDateType + "'";
                }
                if (Item.EndTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",TARGET_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    strQueryInsert += ",TARGET_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.DateType + "'";
                }
                // The four alarm columns are written together, and only when AlarmBeforeTargetTime
                // is set. AlarmType and AlarmAlertType are then quoted even if they are null, and
                // null renders as empty text.
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "','" + Item.AlarmAlertType + "','" + Item.AlarmBeforeTargetValue + "'";
                    strQueryInsert += ",ALARM_BEFORETARGET_TIME";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";

                }
            }
            // Closing both lists here covers both branches. The result puts the column list
            // directly before VALUES: a DDAY item with every optional field unset and Detail x
            // gives INSERT INTO DDAY(CONTENT)VALUES('x').
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }
        /// <summary>
        /// Uses the same in-step column and value construction as the DU builder, for
        /// CALENDAR_EVENT and TASK. For events it writes Subject into SUBJECT and Detail into its
        /// own DETAIL column. It also sets PRIORITY to '1', DONE_STATE to '0' and ISHOLIDAY to
        /// 'UNSET' whatever the item holds.
        /// </summary>
        private static string CreateAddQuerySYM(CalendarItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strQueryInsert = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // Type and dates are always present. Subject goes through MakeInsertableString,
                // and a null Subject renders as '' because string.Format prints null arguments as
                // empty text.
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // DETAIL and LOCATION are optional for events and are omitted when null or empty.
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    strQueryInsert += ",DETAIL";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    strQueryInsert += ",LOCATION";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                // AlarmType is written unchanged here: no OnTime rewrite happens, and no
                // ALARM_VALUE column is written for events on this path.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceType + "'";
                }
                // The trailing space in some column names has no effect, since SQL ignores
                // whitespace between list items.
                strQueryInsert += ",RECURRENCE_EVERY ";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // Fixed values: the item's Priority and DoneState are not read for events on this
                // path.
                strQueryInsert += ",PRIORITY";
                strQueryValues += ",'1'";
                strQueryInsert += ",DONE_STATE";
                strQueryValues += ",'0'";
                strQueryInsert += ",ISALLDAY";
                // ISALLDAY holds the upper-cased ToString of IsAllDay, so a bool true is stored as
                // TRUE.
                strQueryValues = strQueryValues + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    strQueryInsert += ",START_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.DateType.ToUpper() + "'";
                    strQueryInsert += ",END_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.DateType.ToUpper() + "'";
                }
                // ISHOLIDAY is always the literal UNSET here, not the item's IsHoliday.
                strQueryInsert += ",ISHOLIDAY";
                strQueryValues += ",'UNSET'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TARGET_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                strQueryInsert += ",ALARM_BEFORETARGET_VALUE ";
                strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_BEFORETARGET_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // RECURRENCE_EVERY_DATE is written only when set.
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EVERY_DATE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }


                // The exception columns come after all event columns so that they extend the
                // still-open lists.
                AddRecurrenceExceptionQuery(ref strQueryInsert, ref strQueryValues, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // The task table always gets SUBJECT, DETAIL, both dates and ALARM_VALUE. A null
                // Detail becomes '' here rather than being left out as in the event branch.
                strQueryInsert = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                // Task priority uses the word form from GetPriority (High, Low or Normal), while
                // events use the digit form.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                // A missing DoneState defaults to Undone, so every task row gets a DONE_STATE.
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                else
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues += ",'Undone'";
                }
                // Tasks keep AlarmTargetDate in ALARM_TIME, whereas event rows store the same
                // property in ALARM_TARGET_DATE.
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

              
            }
            // Closes both lists for whichever branch ran.
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }
        /// <summary>
        /// The event and task INSERT builder for the Obex type name. Events take DETAIL, LOCATION,
        /// PRIORITY and DONE_STATE from the item when present, get ISALLDAY, the alarm target and
        /// before-target columns and RECURRENCE_EVERY_DATE, and have OnTime alarms rewritten. The
        /// task branch uses the same columns and defaults as the SYM builder's task branch.
        /// </summary>
        private static string CreateAddQueryObex(CalendarItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strQueryInsert = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // A null Subject becomes '' through string.Format, so the SUBJECT column is always
                // filled.
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    strQueryInsert += ",DETAIL";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    strQueryInsert += ",LOCATION";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    // Same OnTime rule as the DU builder: ALARM_TYPE becomes Minute and
                    // AlarmMinutes is zeroed on the caller's item before ALARM_VALUE is appended
                    // on the next step.
                    if (Item.AlarmType == "OnTime")
                    {
                        strQueryValues += ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                // Always written, right after ALARM_TYPE, so an OnTime alarm stores '0'.
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceType + "'";
                }
                strQueryInsert += ",RECURRENCE_EVERY ";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // PRIORITY is left out when the Priority text is null or empty. When present, the
                // digit form from GetPrioritySchedule is written: HIGH gives '2', LOW gives '0',
                // anything else '1'.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                // For events DONE_STATE is optional, unlike tasks, which fall back to Undone.
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                // ISALLDAY is always written, as the upper-cased ToString of IsAllDay.
                strQueryInsert += ",ISALLDAY";
                strQueryValues = strQueryValues + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TARGET_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                strQueryInsert += ",ALARM_BEFORETARGET_VALUE ";
                strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_BEFORETARGET_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EVERY_DATE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // Exception columns are appended last, before the closing parentheses.
                AddRecurrenceExceptionQuery(ref strQueryInsert, ref strQueryValues, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task columns, defaults and alarm handling here match the SYM builder's task
                // branch.
                strQueryInsert = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                else
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues += ",'Undone'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

               
            }
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }
        /// <summary>
        /// Handles events only, and GetInsertQuery calls it only for events. It writes DETAIL,
        /// LOCATION, the alarm type and value, the recurrence set, PRIORITY and DONE_STATE. It
        /// writes no ISALLDAY, alarm target or RECURRENCE_EVERY_DATE columns.
        /// </summary>
        private static string CreateAddQuery2Obex(CalendarItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strQueryInsert = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    strQueryInsert += ",DETAIL";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    strQueryInsert += ",LOCATION";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                // AlarmType is written unchanged, so an OnTime alarm is stored as OnTime with its
                // minute count.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceType + "'";
                }
                strQueryInsert += ",RECURRENCE_EVERY ";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // PRIORITY is optional and uses the digit form when present.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }

                // The exception columns are the last ones appended before the lists close.
                AddRecurrenceExceptionQuery(ref strQueryInsert, ref strQueryValues, Item);
            }
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }
        /// <summary>
        /// Writes the same event columns as the Obex builder, plus STATUS, SENSITIVITY and
        /// CATEGORIES, and gives tasks the full recurrence set. AlarmType is written without an
        /// OnTime rewrite for both events and tasks.
        /// </summary>
        private static string CreateAddQueryWM(CalendarItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strQueryInsert = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // Type, subject and dates open both lists for events.
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    strQueryInsert += ",DETAIL";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    strQueryInsert += ",LOCATION";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                // Unlike the Obex builder, OnTime is passed through unchanged here.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceType + "'";
                }
                strQueryInsert += ",RECURRENCE_EVERY ";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                // ISALLDAY is always written for events on this path.
                strQueryInsert += ",ISALLDAY";
                strQueryValues = strQueryValues + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TARGET_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                strQueryInsert += ",ALARM_BEFORETARGET_VALUE ";
                strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_BEFORETARGET_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EVERY_DATE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // Only a null check: an empty Status is still written as ''. The same holds for
                // Sensitivity and CategoryNames for events.
                if (Item.Status != null)
                {
                    strQueryInsert += ",STATUS ";
                    strQueryValues = strQueryValues + ",'" + Item.Status + "'";
                }
                if (Item.Sensitivity != null)
                {
                    strQueryInsert += ",SENSITIVITY ";
                    strQueryValues = strQueryValues + ",'" + Item.Sensitivity + "'";
                }
                // CategoryNames is free text, so it goes through MakeInsertableString before
                // quoting.
                if (Item.CategoryNames != null)
                {
                    strQueryInsert += ",CATEGORIES ";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }

                // Exception columns are appended for events only. Task rows on this path never get
                // UID, EXTYPE or EXDATE.
                AddRecurrenceExceptionQuery(ref strQueryInsert, ref strQueryValues, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Besides the SYM-style task columns, WM tasks also store the recurrence fields,
                // RECURRENCE_EVERY_DATE, a non-empty SENSITIVITY and CATEGORIES.
                strQueryInsert = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                // Task priority uses the word form from GetPriority.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                // A missing DoneState defaults to Undone, as in the other task branches.
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                else
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues += ",'Undone'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // The recurrence columns for tasks follow the event rules: the type is optional,
                // while the every, flag and expire value columns are always written.
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceType + "'";
                }
                strQueryInsert += ",RECURRENCE_EVERY ";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EVERY_DATE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // For tasks Sensitivity must be non-empty, while for events above a non-null value
                // is enough.
                if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    strQueryInsert += ",SENSITIVITY";
                    strQueryValues = strQueryValues + ",'" + Item.Sensitivity + "'";
                }
                // CATEGORIES is written for any non-null CategoryNames, including an empty one.
                if (Item.CategoryNames != null)
                {
                    strQueryInsert += ",CATEGORIES ";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }
            }
            // Closes both lists; the column and value counts match because every branch above
            // added them in pairs.
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }

        /// <summary>
        /// The builder chosen by the ATGM type name. Event columns run through ALARM_TARGET_DATE
        /// plus an optional ISHOLIDAY taken from the item, with no ISALLDAY, before-target alarm or
        /// RECURRENCE_EVERY_DATE. AlarmType is written unchanged. The task branch matches the Obex
        /// task branch.
        /// </summary>
        private static string CreateAddQueryParagonAT(CalendarItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strQueryInsert = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    strQueryInsert += ",DETAIL";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    strQueryInsert += ",LOCATION";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                // No OnTime rewrite on this path, and ALARM_VALUE is always written after it.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceType + "'";
                }
                strQueryInsert += ",RECURRENCE_EVERY ";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // PRIORITY is optional and uses the digit form.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TARGET_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
               
                // ISHOLIDAY comes from the item and is omitted when null or empty.
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    strQueryInsert = strQueryInsert + ",ISHOLIDAY";
                    strQueryValues = strQueryValues + ",'" + Item.IsHoliday + "'";
                }

                // The recurrence exception columns follow ISHOLIDAY.
                AddRecurrenceExceptionQuery(ref strQueryInsert, ref strQueryValues, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task columns and the Undone default are the same as in the other task builders.
                strQueryInsert = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strQueryInsert += ",PRIORITY";
                    strQueryValues = strQueryValues + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                else
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues += ",'Undone'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

                
            }
            // Closes both lists and joins them into one statement.
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }

        /// <summary>
        /// Builds event inserts only. On top of the usual event columns it records the start and
        /// end date type, the sync account name and attachment paths, and it rewrites OnTime alarms
        /// to Minute with zero minutes. PRIORITY is not written on this path. The attachment
        /// columns come after the recurrence exception columns, and each attachment list is
        /// numbered from 0.
        /// </summary>
        private static string CreateAddQueryKoreaFenriliaObex(CalendarItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strQueryInsert = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));                
                // The date type columns come straight after the dates, upper-cased from the one
                // DateType value.
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    strQueryInsert += ",START_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.DateType.ToUpper() + "'";
                    strQueryInsert += ",END_DATE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.DateType.ToUpper() + "'";
                }
                
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    strQueryInsert += ",DETAIL";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    strQueryInsert += ",LOCATION";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                // OnTime becomes Minute, and AlarmMinutes is set to 0 on the item before
                // ALARM_VALUE reads it.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strQueryInsert += ",ALARM_TYPE";
                    if (Item.AlarmType == "OnTime")
                    {
                        strQueryValues += ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        strQueryValues = strQueryValues + ",'" + Item.AlarmType + "'";
                }
                strQueryInsert += ",ALARM_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_TYPE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceType + "'";
                }
                strQueryInsert += ",RECURRENCE_EVERY ";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceEvery + "'";
                strQueryInsert += ",RECURRENCE_FLAG";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_TYPE ";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireType + "'";
                }
                strQueryInsert += ",RECURRENCE_EXPIRE_VALUE";
                strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",RECURRENCE_EXPIRE_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
               
                // DONE_STATE is optional; there is no Undone default for events.
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strQueryInsert += ",DONE_STATE";
                    strQueryValues = strQueryValues + ",'" + Item.DoneState + "'";
                }
                // ISALLDAY is always written, as the upper-cased ToString of IsAllDay.
                strQueryInsert += ",ISALLDAY";
                strQueryValues = strQueryValues + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_TARGET_DATE";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                strQueryInsert += ",ALARM_BEFORETARGET_VALUE ";
                strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strQueryInsert += ",ALARM_BEFORETARGET_TIME ";
                    strQueryValues = strQueryValues + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // ACCOUNT is free text and goes through MakeInsertableString; it is omitted when
                // null or empty.
                if (Item.SyncAccountName != null && Item.SyncAccountName.Length > 0)
                {
                    strQueryInsert += ",ACCOUNT";
                    strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.SyncAccountName) + "'";
                }


                // The exception columns are added before the attachment columns, so they sit
                // between the alarm and attachment columns in the statement.
                AddRecurrenceExceptionQuery(ref strQueryInsert, ref strQueryValues, Item);


                // Each image gets its own numbered column. With two images the lists gain
                // S_IMAGE_0 and S_IMAGE_1, holding the two FullImagePath texts in list order. The
                // names depend on the list count, so the target table needs a column for every
                // index produced.
                if (Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for (int i = 0; i < Item.S_Image.Count; i++)
                    {
                        strQueryInsert += ",S_IMAGE_" + i;
                        strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'";
                    }

                }
                // Memo entries use the SMEMO2_ prefix and are numbered from 0, separately from the
                // image loop.
                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        strQueryInsert += ",SMEMO2_" + i;
                        strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'";
                    }

                }
                // Note entries use the S_SNOTE_ prefix and also start at index 0.
                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        strQueryInsert += ",S_SNOTE_" + i;
                        strQueryValues = strQueryValues + ",'" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'";
                    }

                }
            }

            // A single closing parenthesis pair ends both lists after any attachment columns.
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }
        /// <summary>
        /// Always writes all four CALENDAR_GROUP columns. AccountName and Name go through
        /// MakeInsertableString, while AccountType and CalendarDisplayColor are quoted with their
        /// ToString. A null name becomes '' because string.Format prints null as empty text.
        /// </summary>
        private static string CreateAddQueryKoreaFenriliaObex(CalendarGroupItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";
            
                strQueryInsert = "INSERT INTO CALENDAR_GROUP(ACCOUNT_NAME,ACCOUNT_TYPE,NAME,CALENDAR_DISPLAYCOLOR";
                strQueryValues = string.Format("VALUES('{0}','{1}','{2}','{3}'",
                    MakeInsertableString(Item.AccountName),
                    Item.AccountType,                    
                    MakeInsertableString(Item.Name),                    
                    Item.CalendarDisplayColor);

            
            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }
        /// <summary>
        /// Always writes NAME, SELECTED and ORDERED as quoted text. Selected and Ordered appear as
        /// their ToString, so a bool true shows as True.
        /// </summary>
        private static string CreateAddQueryKoreaFenriliaObex(TodoGroupItem Item)
        {
            string strSQL = "";
            string strQueryInsert = "";
            string strQueryValues = "";

            // No optional columns here, so the column and value lists always have three entries
            // each.
            strQueryInsert = "INSERT INTO TASK_GROUP(NAME,SELECTED,ORDERED";
            strQueryValues = string.Format("VALUES('{0}','{1}','{2}'",
                MakeInsertableString(Item.Name),
                Item.Selected,
                Item.Ordered);


            strQueryInsert += ")";
            strQueryValues += ")";
            strSQL = strQueryInsert + strQueryValues;
            return strSQL;
        }

        /// <summary>
        /// Updates every CALENDAR_GROUP column, keyed by RecordID. The id is appended without
        /// quotes, so RecordID 7 ends the statement with where ID = 7.
        /// </summary>
        private static string UpdateQueryKoreaFenriliaObex(CalendarGroupItem Item)
        {
            string strSQL = "";

            // Name and account name are escaped as in the insert; type and colour use their
            // ToString.
            strSQL = string.Format("Update CALENDAR_GROUP set ACCOUNT_NAME = '{0}', ACCOUNT_TYPE = '{1}', NAME = '{2}' ,CALENDAR_DISPLAYCOLOR = '{3}'",                
                MakeInsertableString( Item.AccountName),
                    Item.AccountType,                    
                    MakeInsertableString(Item.Name),                    
                    Item.CalendarDisplayColor);

            strSQL += " where ID = " + Item.RecordID.ToString();
            return strSQL;
        }

        /// <summary>
        /// Updates NAME, SELECTED and ORDERED in TASK_GROUP for the row whose ID equals RecordID.
        /// </summary>
        private static string UpdateQueryKoreaFenriliaObex(TodoGroupItem Item)
        {
            string strSQL = "";

            strSQL = string.Format("Update TASK_GROUP set NAME = '{0}', SELECTED = '{1}', ORDERED = '{2}'",
                MakeInsertableString(Item.Name),
                    Item.Selected,
                    Item.Ordered);

            // The where clause is added after the SET list, so it always ends the statement.
            strSQL += " where ID = " + Item.RecordID.ToString();
            return strSQL;
        }

        /// <summary>
        /// Adds recurrence exception columns to an INSERT that is still open. Both strings are ref
        /// parameters because each append makes a new string the caller must receive. UID is added
        /// when non-empty, EXTYPE when ExType is not None, and EXDATE when it is not MinValue. Call
        /// it before the closing parentheses are added.
        /// </summary>
        public static void AddRecurrenceExceptionQuery(ref string strQueryInsert, ref string strQueryValues, CalendarItem Item)
        {
            if (IsSupportExceptionRecurrence)
            {
                // An empty or null UID adds nothing.
                if (Item.UID != null && Item.UID.Length > 0)
                {
                    strQueryInsert = strQueryInsert + ",UID";
                    strQueryValues = strQueryValues + ",'" + Item.UID + "'";
                }
                if (Item.ExType != RecurrenceExcptionType.None)
                {
                    strQueryInsert = strQueryInsert + ",EXTYPE";
                    // The int cast stores the enum's number in quotes: a member whose value is 2
                    // is written as '2'.
                    strQueryValues = strQueryValues + ",'" + (int)Item.ExType + "'";
                }
                // EXDATE uses the same fixed date pattern as every other date column.
                if (Item.ExDate != System.DateTime.MinValue)
                {
                    strQueryInsert = strQueryInsert + ",EXDATE";
                    strQueryValues = strQueryValues + ",'" + Item.ExDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
        }
        /// <summary>
        /// The SET-clause counterpart: under the same three conditions it appends ,UID='…',
        /// ,EXTYPE='n' and ,EXDATE='…'. It therefore needs a SET list already started and must run
        /// before the where clause is attached.
        /// </summary>
        public static void UpdateRecurrenceExceptionQuery(ref string strSQL, CalendarItem Item)
        {
            if (IsSupportExceptionRecurrence)
            {
                if (Item.UID != null && Item.UID.Length > 0)
                {
                    // Each pair begins with a comma, relying on at least one SET assignment being
                    // in place already.
                    strSQL = strSQL + ",UID='" + Item.UID + "'";
                }
                if (Item.ExType != RecurrenceExcptionType.None)
                {
                    // Convert.ToInt32 gives the same number the insert path gets from its int
                    // cast.
                    strSQL = strSQL + ",EXTYPE='" + Convert.ToInt32(Item.ExType).ToString() + "'";
                }
                if (Item.ExDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",EXDATE='" + Item.ExDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
        }
        /// <summary>
        /// Unlike the other update builders, this one writes every column unconditionally: unset
        /// dates go out as DateTime.MinValue and null strings as ''. Each branch writes its own
        /// where clause, so any other CalendarType returns an empty string.
        /// </summary>
        private static string CreateUpdateQuery(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                // The event SET list is built from four fragments, which are then joined with
                // commas into one UPDATE.
                string strTypeSet = string.Format("TYPE = '{0}', SUBJECT = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE='{4}', ALARM_VALUE='{5}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.AlarmType, Item.AlarmMinutes);
                string strRecurrenceSet = string.Format("RECURRENCE_TYPE = '{0}', RECURRENCE_EVERY = '{1}', RECURRENCE_FLAG='{2}', RECURRENCE_EXPIRE_TYPE='{3}'", Item.RecurrenceType, Item.RecurrenceEvery, Item.RecurrenceFlag, Item.RecurrenceExpireType);
                string strExpireSet = string.Format("RECURRENCE_EXPIRE_VALUE = '{0}', RECURRENCE_EXPIRE_DATE = '{1}', PRIORITY='{2}', DONE_STATE='{3}'", Item.RecurrenceExpireValue, Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss"), GetPriority(Item.PriorityType), Item.DoneState);
                string strAllDaySet = string.Format("ISALLDAY = '{0}', ALARM_TARGET_DATE = '{1}', ALARM_BEFORETARGET_VALUE='{2}', ALARM_BEFORETARGET_TIME='{3}', RECURRENCE_EVERY_DATE= '{4}'", Item.IsAllDay.ToString().ToUpper(), Item.AlarmTargetDate, Item.AlarmBeforeTargetValue, Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss"));
                strSQL = string.Format("Update CALENDAR_EVENT set {0},{1},{2},{3} where id = {4}", strTypeSet, strRecurrenceSet, strExpireSet, strAllDaySet, Item.RecordID);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                if (Item.AlarmTargetDate == System.DateTime.MinValue)
                    strSQL = string.Format("Update TASK set SUBJECT = '{0}', DETAIL = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE ='{4}', PRIORITY = '{5}', DONE_STATE = '{6}', ALARM_TIME='{7}' where id = {8}", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.AlarmType, GetPriority(Item.PriorityType), Item.DoneState, Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss"), Item.RecordID);
                else
                    strSQL = string.Format("Update TASK set SUBJECT = '{0}', DETAIL = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE ='{4}', PRIORITY = '{5}', DONE_STATE = '{6}', ALARM_TIME='{7}' where id = {8}", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.AlarmType, GetPriority(Item.PriorityType), Item.DoneState, Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss"), Item.RecordID);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // DDAY updates take BASIC_DATE from StartTime and TARGET_DATE from EndTime,
                // together with their type columns.
                string strContentSet = string.Format("CONTENT = '{0}', BASIC_DATE = '{1}', BASIC_DATE_TYPE = '{2}', TARGET_DATE = '{3}', TARGET_DATE_TYPE = '{4}'", MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.BasicDateType, Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.TargetDateType);
                string strAlarmSet = string.Format("ALARM_TYPE = '{0}', ALARM_VALUE = '{1}', ALARM_ALERTTYPE = '{2}', ALARM_BEFORETARGET_VALUE = '{3}', ALARM_BEFORETARGET_TIME = '{4}'", Item.AlarmType, Item.AlarmMinutes, Item.AlarmAlertType, Item.AlarmBeforeTargetValue, Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // ALERT_TYPE and SAVE_TIME are written only by this builder's DDAY branch.
                string strAlertSet = string.Format("ALERT_TYPE = '{0}', SAVE_TIME = '{1}'", Item.AlertType, Item.SavedTime.ToString("yyyy-MM-dd HH:mm:ss"));
                strSQL = string.Format("Update DDAY set {0}, {1}, {2} where id = {3}", strContentSet, strAlarmSet, strAlertSet, Item.RecordID);
            }
            return strSQL;
        }
        /// <summary>
        /// The UPDATE counterpart of CreateAddQueryDU. It starts a SET list with the always-present
        /// columns, adds a ,COLUMN='value' pair for each optional field that is set, lets
        /// UpdateRecurrenceExceptionQuery add its pairs, and then adds the where clause on
        /// RecordID. Fields that are null, empty or MinValue are not in the SET list, so their
        /// stored values stay as they are.
        /// </summary>
        private static string CreateUpdateQueryDU(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                // The four opening assignments mean every later pair can safely start with a
                // comma.
                strSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    // One DateType updates both the start and end date type columns, upper-cased.
                    strSQL += ",START_DATE_TYPE = '" + Item.DateType.ToUpper() + "'";
                    strSQL += ",END_DATE_TYPE ='" + Item.DateType.ToUpper() + "'";
                }
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE = '" + Item.RecurrenceType + "'";                
                }
                // The recurrence counters are always rewritten, even when RecurrenceType is left
                // out.
                strSQL = strSQL + ",RECURRENCE_EVERY='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG='" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE='" + Item.RecurrenceExpireType + "'";                
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE= '" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                // Same OnTime rule as the insert: ALARM_TYPE becomes Minute and AlarmMinutes is
                // zeroed on the item before ALARM_VALUE is appended two steps later.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmType == "OnTime")
                    {
                        strSQL += ",ALARM_TYPE = 'Minute'";                        
                        Item.AlarmMinutes = 0;
                    }
                    else
                        strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                // ALARM_VALUE and the before-target value are always rewritten.
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                strSQL = strSQL + ",ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    strSQL = strSQL + ",ISHOLIDAY='" + Item.IsHoliday + "'";
                }
                // PRIORITY changes only when the Priority text is present, and then uses the digit
                // form.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if ( Item.IconType != null && Item.IconType.Length > 0)
                {
                    strSQL = strSQL + ",ICON_TYPE='" + Item.IconType+"'";
                }

                // The exception pairs must come before the where clause below.
                UpdateRecurrenceExceptionQuery(ref strSQL, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // CONTENT is always rewritten. The dates, types and alarm columns change only when
                // they are set.
                strSQL = string.Format("Update DDAY set CONTENT ='{0}'", MakeInsertableString(Item.Detail));
                if (Item.StartTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",BASIC_DATE='" + Item.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    strSQL = strSQL + ",BASIC_DATE_TYPE='" + Item.BasicDateType + "'";                
                }
                if (Item.EndTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",TARGET_DATE='" + Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";               
                }
                if (Item.TargetDateType != null && Item.TargetDateType.Length > 0)
                {
                    strSQL = strSQL + ",TARGET_DATE_TYPE='" + Item.TargetDateType + "'";                
                }
                // The four alarm columns are updated together, only when AlarmBeforeTargetTime is
                // set.
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TYPE = '" + Item.AlarmType + "' ,ALARM_ALERTTYPE='" + Item.AlarmAlertType + "' ,ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'";
                    strSQL = strSQL + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";               
                }
            }
            // One where clause serves both branches. RecordID is appended without quotes.
            strSQL = strSQL + " where id = " + Item.RecordID;
            return strSQL;
        }
        /// <summary>
        /// Used for events and tasks. Detail and Location are tested only for null, so an empty
        /// string clears the column, whereas the insert builders omit empty text. For tasks, a set
        /// AlarmTargetDate turns ALARM_TYPE into Time whatever AlarmType says, and the same date
        /// goes into ALARM_TIME.
        /// </summary>
        private static string CreateUpdateQueryObex(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                // The type, subject and both dates are always rewritten.
                strSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    strSQL = strSQL + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    strSQL = strSQL + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    // OnTime becomes Minute with AlarmMinutes zeroed on the item, and the next
                    // step writes that 0 into ALARM_VALUE.
                    if (Item.AlarmType == "OnTime")
                    {
                        strSQL += ",ALARM_TYPE = 'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";                
                }
                strSQL = strSQL + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                                   
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                // PRIORITY and DONE_STATE change only when their text is non-empty.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                // ISALLDAY is always rewritten from the upper-cased ToString of IsAllDay.
                strSQL = strSQL + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                strSQL = strSQL + ",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }

                // The exception pairs come before the shared where clause.
                UpdateRecurrenceExceptionQuery(ref strSQL, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task updates always rewrite the subject, the detail (a null Detail becomes '')
                // and both dates.
                strSQL = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    // This applies only when AlarmType is non-empty. Example: AlarmType Minute
                    // with an AlarmTargetDate set writes ALARM_TYPE='Time', and with no target
                    // date it writes 'Minute'.
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        strSQL += ",ALARM_TYPE='Time'";
                    }
                    else
                        strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                // ALARM_VALUE is always rewritten for tasks, whatever the alarm type.
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }

               
            }
            // RecordID selects the row for both events and tasks.
            strSQL = strSQL + " where id = " + Item.RecordID;
            return strSQL;
        }
        /// <summary>
        /// An event-only update with the same columns as the matching event insert. AlarmType is
        /// written unchanged, and a null Detail or Location leaves that column as it is.
        /// </summary>
        private static string CreateUpdateQuery2Obex(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    strSQL = strSQL + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    strSQL = strSQL + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                // No OnTime rewrite here; the alarm type text is copied as given.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";  
                    
                }
                strSQL = strSQL + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                   
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                   
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }

                // The exception pairs go in before the where clause.
                UpdateRecurrenceExceptionQuery(ref strSQL, Item);
            }
            strSQL = strSQL + " where id = " + Item.RecordID;
            return strSQL;
        }
        /// <summary>
        /// An event and task update that adds STATUS, SENSITIVITY and CATEGORIES. STATUS and
        /// SENSITIVITY need non-empty values, while CATEGORIES needs only a non-null one, so an
        /// empty CategoryNames clears that column. Tasks also rewrite the recurrence fields and use
        /// the Time rule for ALARM_TYPE.
        /// </summary>
        private static string CreateUpdateQueryWM(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    strSQL = strSQL + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    strSQL = strSQL + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
                                      
                }
                strSQL = strSQL + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";                
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                strSQL = strSQL + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                strSQL = strSQL + ",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                // Unlike the WM insert, an empty Status is skipped here rather than written as ''.
                if (Item.Status != null && Item.Status.Length > 0)
                {
                    strSQL = strSQL + ",STATUS = '" + Item.Status + "'";
                }
                if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    strSQL = strSQL + ",SENSITIVITY = '" + Item.Sensitivity + "'";
                }
                if (Item.CategoryNames != null)
                {
                    strSQL = strSQL + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }

                // Exception pairs apply to events only; the task branch below never adds them.
                UpdateRecurrenceExceptionQuery(ref strSQL, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task updates start with the subject, the detail and both dates.
                strSQL = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        strSQL += ",ALARM_TYPE='Time'";
                    }
                    else
                        strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                // The recurrence columns for tasks: the type is optional, while the counters and
                // expire value are always rewritten.
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
                }
                strSQL = strSQL + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // SENSITIVITY needs non-empty text, and CATEGORIES is written for any non-null
                // value.
                if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    strSQL = strSQL + ",SENSITIVITY = '" + Item.Sensitivity + "'";
                }
                if (Item.CategoryNames != null)
                {
                    strSQL = strSQL + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }
            }
            // The where clause closes the statement for both branches.
            strSQL = strSQL + " where id = " + Item.RecordID;
            return strSQL;
        }
        /// <summary>
        /// The event columns follow the Obex update, except that AlarmType goes through
        /// MakeInsertableString, there is no OnTime rewrite and no RECURRENCE_EVERY_DATE. Unlike
        /// the SYM insert, PRIORITY and DONE_STATE come from the item. The task branch uses the
        /// Time rule for ALARM_TYPE.
        /// </summary>
        private static string CreatUpdateQuerySYM(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    strSQL = strSQL + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    strSQL = strSQL + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                // AlarmType is escaped like free text on this path only.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strSQL = strSQL + ",ALARM_TYPE='" + MakeInsertableString(Item.AlarmType) + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";                

                }
                strSQL = strSQL + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";                
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                // ISALLDAY is always rewritten.
                strSQL = strSQL + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                strSQL = strSQL + ",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }


                // The exception pairs come before the where clause.
                UpdateRecurrenceExceptionQuery(ref strSQL, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task updates rewrite the subject, the detail and both dates.
                strSQL = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        strSQL += ",ALARM_TYPE='Time'";
                    }
                    else
                        strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                
            }
            // RecordID is appended without quotes and ends the statement.
            strSQL = strSQL + " where id = " + Item.RecordID;
            return strSQL;
        }
        /// <summary>
        /// Follows the matching insert builder: event columns run through ALARM_TARGET_DATE plus an
        /// optional ISHOLIDAY, with AlarmType unchanged. Tasks use the Time rule for ALARM_TYPE and
        /// write the alarm date into ALARM_TIME.
        /// </summary>
        private static string CreateUpdateQueryParagonAT(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    strSQL = strSQL + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    strSQL = strSQL + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                // No OnTime rewrite for events on this path.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
                }
                strSQL = strSQL + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // ISHOLIDAY changes only when the item's text is non-empty.
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    strSQL = strSQL + ",ISHOLIDAY ='" + Item.IsHoliday + "'";
                }

                // The exception pairs come before the where clause.
                UpdateRecurrenceExceptionQuery(ref strSQL, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // The task branch has the same columns and rules as the Obex task update.
                strSQL = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        strSQL += ",ALARM_TYPE='Time'";
                    }
                    else
                        strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    strSQL = strSQL + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
            // The where clause is shared by both branches.
            strSQL = strSQL + " where id = " + Item.RecordID;
            return strSQL;
        }
        /// <summary>
        /// The update counterpart of the attachment-aware event insert. It rewrites the date types,
        /// applies the OnTime rewrite, writes no PRIORITY, and adds numbered attachment columns
        /// after the exception pairs. Only events are handled; other kinds get just the where
        /// clause.
        /// </summary>
        private static string CreateUpdateQueryKoreaFenriliaObex(CalendarItem Item)
        {
            string strSQL = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));                
                 // The date type pairs come straight after the opening columns, upper-cased from
                 // DateType.
                 if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    strSQL += ",START_DATE_TYPE = '" + Item.DateType.ToUpper() + "'";
                    strSQL += ",END_DATE_TYPE ='" + Item.DateType.ToUpper() + "'";
                }
                
                if (Item.Detail != null)
                {
                    strSQL = strSQL + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    strSQL = strSQL + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                // OnTime becomes Minute, and AlarmMinutes is zeroed on the item before the
                // ALARM_VALUE step reads it.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmType == "OnTime")
                    {
                        strSQL += ",ALARM_TYPE = 'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        strSQL = strSQL + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }               
                strSQL = strSQL + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";                
                }
                strSQL = strSQL + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                strSQL = strSQL + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                }
                strSQL = strSQL + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                               
                // DONE_STATE changes only when the text is non-empty, and PRIORITY is never
                // touched on this path.
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    strSQL = strSQL + ",DONE_STATE='" + Item.DoneState + "'";
                }
                // ISALLDAY is always rewritten.
                strSQL = strSQL + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                strSQL = strSQL + ",ALARM_BEFORETARGET_VALUE ='" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

                // The exception pairs are added before the attachment pairs, matching the insert
                // order.
                UpdateRecurrenceExceptionQuery(ref strSQL, Item);

                if (Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for (int i = 0; i < Item.S_Image.Count; i++)
                    {
                        // Each image becomes its own numbered assignment: one image with path text
                        // p gives ,S_IMAGE_0='p'.
                        strSQL += ",S_IMAGE_" + i + "='" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'";
                    }

                }
                // Memo paths use the SMEMO2_ prefix, numbered from 0.
                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        strSQL += ",SMEMO2_" + i + "='" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'";
                    }

                }
                // Note paths use the S_SNOTE_ prefix, numbered from 0.
                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        strSQL += ",S_SNOTE_" + i + "='" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'";
                    }

                }
            }

            // The where clause comes after all attachment pairs.
            strSQL = strSQL + " where id = " + Item.RecordID;
            return strSQL;


        } 
        /// <summary>
        /// Gives the word form used for task priority: HIGH gives High, LOW gives Low, and any
        /// other value gives Normal through the final else.
        /// </summary>
        private static string GetPriority(PriorityEnumType priotiryType)
        {
            string strPriority = "Normal";
            if (priotiryType == PriorityEnumType.HIGH)
                strPriority = "High";
            else if (priotiryType == PriorityEnumType.LOW)
                strPriority = "Low";
            else
                strPriority = "Normal";
            return strPriority;
        }
        /// <summary>
        /// Builds an UPDATE for the TIMETABLE_INFO row given by RecoredID. StartTime is turned into
        /// text and parsed back into a DateTime with the current culture, so it works with whatever
        /// type StartTime has as long as that text parses. If parsing fails, START_TIME is written
        /// as DateTime.MinValue in the fixed pattern.
        /// </summary>
        public static string GetUpdateTimetableSetting(TimetableTimeSettingItem Item)
        {
            DateTime dtRes = new DateTime();
            if (!DateTime.TryParse(Item.StartTime.ToString(), out dtRes))
                dtRes = DateTime.MinValue;
            // The remaining values are quoted with their ToString, and the id is appended without
            // quotes.
            string strQuery = string.Format("Update TIMETABLE_INFO set START_CLASS = '{0}', END_CLASS = '{1}', START_TIME = '{2}', CLASS_TIME = '{3}', REST_TIME = '{4}', LUNCH_CLASS = '{5}', LUNCH_TIME = '{6}' , PRIMARY_COUNT='{7}'  where id = {8}",
                Item.StartClass, Item.EndClass,
                dtRes.ToString("yyyy-MM-dd HH:mm:ss"), Item.LessonMinutes,
                Item.BreakMinutes, Item.LunchClass, Item.LunchMinute, Item.PrimaryCount, Item.RecoredID);
            return strQuery;



        }
        /// <summary>
        /// Returns null or text without single quotes unchanged. Otherwise each single quote
        /// becomes the sequence '+"'"+', so it's becomes it'+"'"+'s. Callers add the surrounding
        /// single quotes themselves. A null result turns into empty text in both string.Format and
        /// string concatenation.
        /// </summary>
        public static string MakeInsertableString(string strString)
        {
            if (strString == null || strString.IndexOf("'") == -1)
                return strString;
            string strInsertable = string.Empty;
            // Every single quote is replaced, not only the first.
            strInsertable = strString.Replace("'", @"'+""'""+'");
            return strInsertable;
        }

        /// <summary>
        /// Gives the digit form used for event priority: HIGH gives 2, LOW gives 0, and anything
        /// else gives 1, the same 1 that the DU and SYM event inserts write as their fixed default.
        /// </summary>
        public static string GetPrioritySchedule(PriorityEnumType priorityType)
        {
            string strPriority = "1";
            if (priorityType == PriorityEnumType.HIGH)
                strPriority = "2";
            else if (priorityType == PriorityEnumType.LOW)
                strPriority = "0";
            else
                strPriority = "1";
            return strPriority;
        }
    }
}
