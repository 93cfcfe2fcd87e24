using System;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Builds SQL INSERT and UPDATE text for calendar event, task, DDAY, group and timetable rows.
    /// The static dcaTypeString chooses the builder, so every caller in the process shares one
    /// device choice at a time. Text values are placed in single-quoted literals, dates use
    /// yyyy-MM-dd HH:mm:ss, and record ids are written unquoted.
    /// </summary>
    public class QueryHelper
    {
        /// <summary>
        /// This is compared as exact text against the fully qualified DCA type names below.
        /// Calendar and task items whose value matches none of them fall through to SQLGenerator.
        /// It must not be null: the == tests simply fail on null, but the CompareTo tests would
        /// throw.
        /// </summary>
        public static string dcaTypeString = string.Empty;
        /// <summary>
        /// AddRecurrenceExceptionQuery and UpdateRecurrenceExceptionQuery read this flag. When it
        /// is false, UID, EXTYPE and EXDATE never enter the SQL. The insert path also copies it
        /// into SQLGenerator before each fallback call.
        /// </summary>
        public static bool IsSupportExceptionRecurrence = false;

        /// <summary>
        /// This is passed on only when the SQLGenerator fallback runs. The builders in this class
        /// never use it.
        /// </summary>
        public static Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection _connection = null;
       
        public static string GetInsertQuery(CalendarItem calendarItem)
        {
            string strSQL=string.Empty;            

            // The static is copied once, so every comparison in this call sees the same value even
            // if the static is reassigned meanwhile.
            string strDCAType = dcaTypeString;
            if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {                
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
                    // SQLGenerator keeps its own static flag, so it is refreshed from this class
                    // just before each call. If the assignment were moved after the call, the
                    // query would be built with the previous setting.
                    SQLGenerator.IsSupportExceptionRecurrence = IsSupportExceptionRecurrence;
                    strSQL = SQLGenerator.GenerateCalendarAddQuery(_connection, calendarItem);    
                }
                
            }
            else if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Tasks have fewer device-specific builders than calendar events. DU, 2Obex and
                // KoreaFenriliaObex task inserts go to SQLGenerator.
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
                    SQLGenerator.IsSupportExceptionRecurrence = IsSupportExceptionRecurrence;
                    strSQL = SQLGenerator.GenerateCalendarAddQuery(_connection, calendarItem);  
                }
                
            }
            else if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // DDAY items always use the DU builder, whatever dcaTypeString holds.
                strSQL = CreateAddQueryDU(calendarItem);
            }
           
            return strSQL;
        }

        /// <summary>
        /// Calendar group rows are always built by the KoreaFenriliaObex builder, whatever
        /// dcaTypeString holds.
        /// </summary>
        public static string GetInsertQuery(CalendarGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = CreateAddQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        /// <summary>
        /// Task group rows are always built by the KoreaFenriliaObex builder, whatever
        /// dcaTypeString holds.
        /// </summary>
        public static string GetInsertQuery(TodoGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = CreateAddQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        /// <summary>
        /// Calendar group updates always use the KoreaFenriliaObex builder, whatever dcaTypeString
        /// holds.
        /// </summary>
        public static string GetUpdateQuery(CalendarGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = UpdateQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        /// <summary>
        /// Task group updates always use the KoreaFenriliaObex builder, whatever dcaTypeString
        /// holds.
        /// </summary>
        public static string GetUpdateQuery(TodoGroupItem groupItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            strSQL = UpdateQueryKoreaFenriliaObex(groupItem);

            return strSQL;
        }

        public static string GetUpdateQuery(CalendarItem calendarItem)
        {
            string strSQL = string.Empty;

            string strDCAType = dcaTypeString;
            if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                strSQL = CreateUpdateQuery(calendarItem);
                // The Obex update builder serves three DCA names (DeviceDataObex, DeviceDataATOBEX
                // and DeviceDataParagonObex), while the insert path routes only DeviceDataObex to
                // the Obex builder.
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
                    // The update fallback does not copy IsSupportExceptionRecurrence into
                    // SQLGenerator. SQLGenerator sees whatever value an insert last copied there.
                    strSQL = SQLGenerator.GenerateCalendarUpdatenQuery(_connection, calendarItem,"");
                    
                }
            }
            else if (calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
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
                // DDAY updates always go through the DU builder.
                strSQL = CreateUpdateQueryDU(calendarItem);

            }


            return strSQL;
        }

        /// <summary>
        /// Columns go into str2 and values into str3 in lockstep, so every column appended must be
        /// matched by exactly one value, in the same order. The halves are joined with no space,
        /// e.g. INSERT INTO DDAY(CONTENT,TARGET_DATE)VALUES('x','...'). A CalendarType other than
        /// CALENDAR or DDAY leaves both empty, and the result is just "))".
        /// </summary>
        private static string CreateAddQueryDU(CalendarItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str2 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // For DU, SUBJECT is filled from Item.Detail, not Item.Subject, and the DU update
                // does the same. In the date format, HH is the 24-hour clock and ':' is the
                // current culture's time separator.
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // A null or empty text field leaves its column out of the list, rather than
                // writing ''.
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 += ",'" + Item.RecurrenceType + "'";
                }
                // RECURRENCE_EVERY, RECURRENCE_FLAG and RECURRENCE_EXPIRE_VALUE are always
                // written, as whatever text their values convert to, even when no recurrence type
                // is set.
                str2 += ",RECURRENCE_EVERY";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE";
                    str3 += ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                // DateTime.MinValue is the "unset" marker for every date in this class. On insert,
                // an unset date leaves its column out of the list.
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    // "OnTime" is stored as 'Minute' with AlarmMinutes forced to 0. This changes
                    // the caller's item, not just the SQL. It has to run before ALARM_VALUE is
                    // appended further down, because that step reads AlarmMinutes.
                    if (Item.AlarmType == "OnTime")
                    {
                        str3 += ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        str3 = str3 + ",'" + Item.AlarmType + "'";
                }

                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TARGET_DATE";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                
                // This comes after the AlarmType block so that the 0 set for "OnTime" is the value
                // written.
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                str2 += ",ALARM_BEFORETARGET_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_BEFORETARGET_TIME";
                    str3 = str3 + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    str2 = str2 + ",ISHOLIDAY";
                    str3 = str3 + ",'" + Item.IsHoliday + "'";
                }
                if (Item.IconType != null && Item.IconType.Length > 0)
                {
                    str2 = str2 + ",ICON_TYPE"; 
                    str3 = str3 + ",'" + Item.IconType + "'";
                }
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    // The same upper-cased DateType goes into both START_DATE_TYPE and
                    // END_DATE_TYPE.
                    str2 += ",START_DATE_TYPE";
                    str3 = str3 + ",'" + Item.DateType.ToUpper() + "'";
                    str2 += ",END_DATE_TYPE";
                    str3 = str3 + ",'" + Item.DateType.ToUpper() + "'";
                }
                // Only the null test reads Priority; the value written comes from PriorityType
                // through GetPrioritySchedule ("2", "1" or "0"). A null Priority writes '1', the
                // same as Normal.
                if (Item.Priority == null)
                {
                    str2 += ",PRIORITY";
                    str3 += ",'1'";
                }
                else
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }

                // The exception columns go last and add nothing when IsSupportExceptionRecurrence
                // is false.
                AddRecurrenceExceptionQuery(ref str2, ref str3, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                str2 = "INSERT INTO DDAY(CONTENT";
                str3 = string.Format("VALUES('{0}'", (object)MakeInsertableString(Item.Detail));
                // This column is included when StartTime is set, but the value written is
                // BasicDate, so StartTime only decides whether the column appears.
                if (Item.StartTime != System.DateTime.MinValue)
                {
                    str2 += ",BASIC_DATE";
                    str3 = str3 + ",'" + Item.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    str2 += ",BASIC_DATE_TYPE";
                    str3 = str3 + ",'" + Item.BasicDateType + "'";
                }
                if (Item.EndTime != System.DateTime.MinValue)
                {
                    str2 += ",TARGET_DATE";
                    str3 = str3 + ",'" + Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // The insert fills TARGET_DATE_TYPE from DateType, while the DU update fills it
                // from TargetDateType.
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    str2 += ",TARGET_DATE_TYPE";
                    str3 = str3 + ",'" + Item.DateType + "'";
                }
                // All four alarm columns are added together, and only when AlarmBeforeTargetTime
                // is set. A null AlarmType or AlarmAlertType is then written as ''.
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                    str3 = str3 + ",'" + Item.AlarmType + "','" + Item.AlarmAlertType + "','" + Item.AlarmBeforeTargetValue + "'";
                    str2 += ",ALARM_BEFORETARGET_TIME";
                    str3 = str3 + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";

                }
            }
            // The closing parens are added on every path. For an unhandled CalendarType the whole
            // query is "))".
            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }
        /// <summary>
        /// For calendar events the SYM insert writes fixed values: PRIORITY '1', DONE_STATE '0' and
        /// ISHOLIDAY 'UNSET', whatever the item holds.
        /// </summary>
        private static string CreateAddQuerySYM(CalendarItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str2 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    str2 += ",DETAIL";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    str2 += ",LOCATION";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 = str3 + ",'" + Item.RecurrenceType + "'";
                }
                // A trailing space in a column name such as "RECURRENCE_EVERY " only adds
                // whitespace inside the column list.
                str2 += ",RECURRENCE_EVERY ";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE ";
                    str3 = str3 + ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                str2 += ",PRIORITY";
                str3 += ",'1'";
                str2 += ",DONE_STATE";
                str3 += ",'0'";
                str2 += ",ISALLDAY";
                // bool.ToString gives "True" or "False", so the stored text is "TRUE" or "FALSE".
                str3 = str3 + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    str2 += ",START_DATE_TYPE";
                    str3 = str3 + ",'" + Item.DateType.ToUpper() + "'";
                    str2 += ",END_DATE_TYPE";
                    str3 = str3 + ",'" + Item.DateType.ToUpper() + "'";
                }
                str2 += ",ISHOLIDAY";
                str3 += ",'UNSET'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TARGET_DATE";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                str2 += ",ALARM_BEFORETARGET_VALUE ";
                str3 = str3 + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_BEFORETARGET_TIME ";
                    str3 = str3 + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EVERY_DATE ";
                    str3 = str3 + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }


                AddRecurrenceExceptionQuery(ref str2, ref str3, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Tasks always write SUBJECT and DETAIL; a null value becomes '' through
                // string.Format.
                str2 = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                // Task PRIORITY uses GetPriority's words ("High", "Normal" or "Low"), not the
                // digit codes used for calendar events.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                // A task without a DoneState is inserted as 'Undone', so tasks always carry
                // DONE_STATE.
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                else
                {
                    str2 += ",DONE_STATE";
                    str3 += ",'Undone'";
                }
                // Tasks store the alarm date in ALARM_TIME, while calendar events use
                // ALARM_TARGET_DATE.
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TIME ";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

              
            }
            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }
        /// <summary>
        /// This has the same lockstep shape as DU, but SUBJECT comes from Item.Subject and DETAIL
        /// is a separate optional column. Any other CalendarType gives "))".
        /// </summary>
        private static string CreateAddQueryObex(CalendarItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str2 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    str2 += ",DETAIL";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    str2 += ",LOCATION";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    // This is the same "OnTime" rewrite as the DU builder. ALARM_VALUE is appended
                    // right after and picks up the forced 0.
                    if (Item.AlarmType == "OnTime")
                    {
                        str3 += ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 = str3 + ",'" + Item.RecurrenceType + "'";
                }
                str2 += ",RECURRENCE_EVERY ";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE ";
                    str3 = str3 + ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // PRIORITY is left out when Priority is null or empty, whereas the DU builder
                // writes '1' in that case.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                str2 += ",ISALLDAY";
                str3 = str3 + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TARGET_DATE";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                str2 += ",ALARM_BEFORETARGET_VALUE ";
                str3 = str3 + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_BEFORETARGET_TIME ";
                    str3 = str3 + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EVERY_DATE ";
                    str3 = str3 + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                AddRecurrenceExceptionQuery(ref str2, ref str3, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                str2 = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                else
                {
                    str2 += ",DONE_STATE";
                    str3 += ",'Undone'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TIME ";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

               
            }
            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }
        /// <summary>
        /// 2Obex calendar inserts stop after DONE_STATE and the exception columns, with no
        /// ISALLDAY, alarm dates or RECURRENCE_EVERY_DATE. Tasks and other types get no branch here
        /// and give "))".
        /// </summary>
        private static string CreateAddQuery2Obex(CalendarItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str2 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    str2 += ",DETAIL";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    str2 += ",LOCATION";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                // AlarmType is written as given, with no "OnTime" rewrite.
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 = str3 + ",'" + Item.RecurrenceType + "'";
                }
                str2 += ",RECURRENCE_EVERY ";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE ";
                    str3 = str3 + ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }

                AddRecurrenceExceptionQuery(ref str2, ref str3, Item);
            }
            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }
        /// <summary>
        /// WM calendar inserts add STATUS, SENSITIVITY and CATEGORIES, and WM task inserts also
        /// carry the recurrence columns.
        /// </summary>
        private static string CreateAddQueryWM(CalendarItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str2 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    str2 += ",DETAIL";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    str2 += ",LOCATION";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 = str3 + ",'" + Item.RecurrenceType + "'";
                }
                str2 += ",RECURRENCE_EVERY ";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE ";
                    str3 = str3 + ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                str2 += ",ISALLDAY";
                str3 = str3 + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TARGET_DATE";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                str2 += ",ALARM_BEFORETARGET_VALUE ";
                str3 = str3 + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_BEFORETARGET_TIME ";
                    str3 = str3 + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EVERY_DATE ";
                    str3 = str3 + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // Status and Sensitivity are tested only for null here, so an empty string is
                // stored as ''. The WM task branch below skips an empty Sensitivity.
                if (Item.Status != null)
                {
                    str2 += ",STATUS ";
                    str3 = str3 + ",'" + Item.Status + "'";
                }
                if (Item.Sensitivity != null)
                {
                    str2 += ",SENSITIVITY ";
                    str3 = str3 + ",'" + Item.Sensitivity + "'";
                }
                // Of these three, only CategoryNames goes through MakeInsertableString.
                if (Item.CategoryNames != null)
                {
                    str2 += ",CATEGORIES ";
                    str3 = str3 + ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }

                AddRecurrenceExceptionQuery(ref str2, ref str3, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                str2 = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                else
                {
                    str2 += ",DONE_STATE";
                    str3 += ",'Undone'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TIME ";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 = str3 + ",'" + Item.RecurrenceType + "'";
                }
                str2 += ",RECURRENCE_EVERY ";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE ";
                    str3 = str3 + ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EVERY_DATE ";
                    str3 = str3 + ",'" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // Unlike the calendar branch, the task branch needs a non-empty Sensitivity.
                if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    str2 += ",SENSITIVITY";
                    str3 = str3 + ",'" + Item.Sensitivity + "'";
                }
                if (Item.CategoryNames != null)
                {
                    str2 += ",CATEGORIES ";
                    str3 = str3 + ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }
            }
            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }

        /// <summary>
        /// ParagonAT writes no ISALLDAY and no before-target alarm columns, and ISHOLIDAY comes
        /// from the item rather than a constant.
        /// </summary>
        private static string CreateAddQueryParagonAT(CalendarItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str2 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    str2 += ",DETAIL";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    str2 += ",LOCATION";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 = str3 + ",'" + Item.RecurrenceType + "'";
                }
                str2 += ",RECURRENCE_EVERY ";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE ";
                    str3 = str3 + ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TARGET_DATE";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
               
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    str2 = str2 + ",ISHOLIDAY";
                    str3 = str3 + ",'" + Item.IsHoliday + "'";
                }

                AddRecurrenceExceptionQuery(ref str2, ref str3, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                str2 = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str2 += ",PRIORITY";
                    str3 = str3 + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                else
                {
                    str2 += ",DONE_STATE";
                    str3 += ",'Undone'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TIME ";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

                
            }
            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }

        /// <summary>
        /// This calendar insert writes no PRIORITY column, and ACCOUNT comes from SyncAccountName
        /// when it has text. Any other CalendarType gives "))".
        /// </summary>
        private static string CreateAddQueryKoreaFenriliaObex(CalendarItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str2 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));                
                // The date-type columns come right after the four fixed columns here. Their
                // position in the list is free, because column and value are appended in the same
                // step.
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    str2 += ",START_DATE_TYPE";
                    str3 = str3 + ",'" + Item.DateType.ToUpper() + "'";
                    str2 += ",END_DATE_TYPE";
                    str3 = str3 + ",'" + Item.DateType.ToUpper() + "'";
                }
                
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    str2 += ",DETAIL";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    str2 += ",LOCATION";
                    str3 = str3 + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str2 += ",ALARM_TYPE";
                    if (Item.AlarmType == "OnTime")
                    {
                        str3 += ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        str3 = str3 + ",'" + Item.AlarmType + "'";
                }
                str2 += ",ALARM_VALUE";
                str3 = str3 + ",'" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str2 += ",RECURRENCE_TYPE";
                    str3 = str3 + ",'" + Item.RecurrenceType + "'";
                }
                str2 += ",RECURRENCE_EVERY ";
                str3 = str3 + ",'" + Item.RecurrenceEvery + "'";
                str2 += ",RECURRENCE_FLAG";
                str3 = str3 + ",'" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str2 += ",RECURRENCE_EXPIRE_TYPE ";
                    str3 = str3 + ",'" + Item.RecurrenceExpireType + "'";
                }
                str2 += ",RECURRENCE_EXPIRE_VALUE";
                str3 = str3 + ",'" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str2 += ",RECURRENCE_EXPIRE_DATE";
                    str3 = str3 + ",'" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
               
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str2 += ",DONE_STATE";
                    str3 = str3 + ",'" + Item.DoneState + "'";
                }
                str2 += ",ISALLDAY";
                str3 = str3 + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_TARGET_DATE";
                    str3 = str3 + ",'" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                str2 += ",ALARM_BEFORETARGET_VALUE ";
                str3 = str3 + ",'" + Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str2 += ",ALARM_BEFORETARGET_TIME ";
                    str3 = str3 + ",'" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.SyncAccountName != null && Item.SyncAccountName.Length > 0)
                {
                    str2 += ",ACCOUNT";
                    str3 = str3 + ",'" + Item.SyncAccountName + "'";
                }


                // The exception columns come before the attachment columns. The order only has to
                // match between columns and values, which each step keeps by appending both at
                // once.
                AddRecurrenceExceptionQuery(ref str2, ref str3, Item);


                // There is one indexed column per list element. Two images add
                // ",S_IMAGE_0,S_IMAGE_1" to the columns and two matching values, so the list
                // length decides which indexed columns are named.
                if (Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for (int i = 0; i < Item.S_Image.Count; i++)
                    {
                        str2 += ",S_IMAGE_" + i;
                        str3 = str3 + ",'" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'";
                    }

                }
                // Memo columns use the SMEMO2_ prefix and are indexed from 0, like the images.
                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        str2 += ",SMEMO2_" + i;
                        str3 = str3 + ",'" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'";
                    }

                }
                // Note columns follow the same pattern: S_SNOTE_0, S_SNOTE_1, and so on.
                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        str2 += ",S_SNOTE_" + i;
                        str3 = str3 + ",'" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'";
                    }

                }
            }

            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }
        /// <summary>
        /// The four group columns are always written. AccountType and CalendarDisplayColor go in as
        /// their ToString text, without MakeInsertableString.
        /// </summary>
        private static string CreateAddQueryKoreaFenriliaObex(CalendarGroupItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            
                str2 = "INSERT INTO CALENDAR_GROUP(ACCOUNT_NAME,ACCOUNT_TYPE,NAME,CALENDAR_DISPLAYCOLOR";
                str3 = string.Format("VALUES('{0}','{1}','{2}','{3}'",
                    (object)MakeInsertableString(Item.AccountName),
                    (object)Item.AccountType,                    
                    (object)MakeInsertableString(Item.Name),                    
                    (object)Item.CalendarDisplayColor);

            
            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }
        /// <summary>
        /// Selected and Ordered are written as their ToString text inside quotes.
        /// </summary>
        private static string CreateAddQueryKoreaFenriliaObex(TodoGroupItem Item)
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";

            str2 = "INSERT INTO TASK_GROUP(NAME,SELECTED,ORDERED";
            str3 = string.Format("VALUES('{0}','{1}','{2}'",
                (object)MakeInsertableString(Item.Name),
                (object)Item.Selected,
                (object)Item.Ordered);


            str2 += ")";
            str3 += ")";
            str1 = str2 + str3;
            return str1;
        }

        /// <summary>
        /// Every group column is set each time, so a partly filled item overwrites the stored
        /// values with '' or its defaults.
        /// </summary>
        private static string UpdateQueryKoreaFenriliaObex(CalendarGroupItem Item)
        {
            string str1 = "";

            str1 = string.Format("Update CALENDAR_GROUP set ACCOUNT_NAME = '{0}', ACCOUNT_TYPE = '{1}', NAME = '{2}' ,CALENDAR_DISPLAYCOLOR = '{3}'",                
                MakeInsertableString( Item.AccountName),
                    (object)Item.AccountType,                    
                    (object)MakeInsertableString(Item.Name),                    
                    (object)Item.CalendarDisplayColor);

            // RecordID is appended without quotes, as a bare number.
            str1 += " where ID = " + Item.RecordID.ToString();
            return str1;
        }

        private static string UpdateQueryKoreaFenriliaObex(TodoGroupItem Item)
        {
            string str1 = "";

            str1 = string.Format("Update TASK_GROUP set NAME = '{0}', SELECTED = '{1}', ORDERED = '{2}'",
                MakeInsertableString(Item.Name),
                    (object)Item.Selected,
                    (object)Item.Ordered);

            str1 += " where ID = " + Item.RecordID.ToString();
            return str1;
        }

        /// <summary>
        /// This appends to the column list and the values list together. Callers therefore pass
        /// both halves of an INSERT before the closing parens are added. Nothing is appended when
        /// IsSupportExceptionRecurrence is false.
        /// </summary>
        public static void AddRecurrenceExceptionQuery(ref string strQueryInsert, ref string strQueryValues, CalendarItem Item)
        {
            if (IsSupportExceptionRecurrence)
            {
                if (Item.UID != null && Item.UID.Length > 0)
                {
                    strQueryInsert = strQueryInsert + ",UID";
                    strQueryValues = strQueryValues + ",'" + Item.UID + "'";
                }
                // EXTYPE holds the enum's integer value inside quotes. RecurrenceExcptionType.None
                // leaves the column out.
                if (Item.ExType != RecurrenceExcptionType.None)
                {
                    strQueryInsert = strQueryInsert + ",EXTYPE";
                    strQueryValues = strQueryValues + ",'" + (int)Item.ExType + "'";
                }
                if (Item.ExDate != System.DateTime.MinValue)
                {
                    strQueryInsert = strQueryInsert + ",EXDATE";
                    strQueryValues = strQueryValues + ",'" + Item.ExDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
        }
        /// <summary>
        /// This appends ",COL='v'" pieces, so the SET clause must already hold at least one
        /// assignment. The caller adds the WHERE clause afterwards. Nothing is appended when
        /// IsSupportExceptionRecurrence is false.
        /// </summary>
        public static void UpdateRecurrenceExceptionQuery(ref string strSQL, CalendarItem Item)
        {
            if (IsSupportExceptionRecurrence)
            {
                if (Item.UID != null && Item.UID.Length > 0)
                {
                    strSQL = strSQL + ",UID='" + Item.UID + "'";
                }
                if (Item.ExType != RecurrenceExcptionType.None)
                {
                    // Convert.ToInt32 yields the same integer that the insert path gets from its
                    // (int) cast, so inserted and updated rows agree.
                    strSQL = strSQL + ",EXTYPE='" + Convert.ToInt32(Item.ExType).ToString() + "'";
                }
                if (Item.ExDate != System.DateTime.MinValue)
                {
                    strSQL = strSQL + ",EXDATE='" + Item.ExDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
        }
        /// <summary>
        /// Every column is written each time, so unset dates go in as MinValue; an unset
        /// RecurrenceExpireDate becomes '0001-01-01 00:00:00'. For calendar events this returns the
        /// UPDATE text; for an unhandled CalendarType it returns an empty string.
        /// </summary>
        private static string CreateUpdateQuery(CalendarItem Item)
        {
            string str1 = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                string str2 = string.Format("TYPE = '{0}', SUBJECT = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE='{4}', ALARM_VALUE='{5}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.AlarmType, (object)Item.AlarmMinutes);
                string str3 = string.Format("RECURRENCE_TYPE = '{0}', RECURRENCE_EVERY = '{1}', RECURRENCE_FLAG='{2}', RECURRENCE_EXPIRE_TYPE='{3}'", (object)Item.RecurrenceType, (object)Item.RecurrenceEvery, (object)Item.RecurrenceFlag, (object)Item.RecurrenceExpireType);
                // Priority here uses GetPriority's words, whereas the DCA-specific calendar
                // builders use GetPrioritySchedule's digits.
                string str4 = string.Format("RECURRENCE_EXPIRE_VALUE = '{0}', RECURRENCE_EXPIRE_DATE = '{1}', PRIORITY='{2}', DONE_STATE='{3}'", (object)Item.RecurrenceExpireValue, (object)Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss"), (object)GetPriority(Item.PriorityType), (object)Item.DoneState);
                // ALARM_TARGET_DATE is passed as a DateTime, so its text comes from DateTime's
                // default ToString in the current culture, not from the fixed format used for the
                // other dates.
                string str5 = string.Format("ISALLDAY = '{0}', ALARM_TARGET_DATE = '{1}', ALARM_BEFORETARGET_VALUE='{2}', ALARM_BEFORETARGET_TIME='{3}', RECURRENCE_EVERY_DATE= '{4}'", (object)Item.IsAllDay.ToString().ToUpper(), (object)Item.AlarmTargetDate, (object)Item.AlarmBeforeTargetValue, (object)Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss"));
                // The four SET fragments are joined with commas, and the id is left unquoted.
                str1 = string.Format("Update CALENDAR_EVENT set {0},{1},{2},{3} where id = {4}", (object)str2, (object)str3, (object)str4, (object)str5, (object)Item.RecordID);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                if (Item.AlarmTargetDate == System.DateTime.MinValue)
                    str1 = string.Format("Update TASK set SUBJECT = '{0}', DETAIL = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE ='{4}', PRIORITY = '{5}', DONE_STATE = '{6}', ALARM_TIME='{7}' where id = {8}", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.AlarmType, (object)GetPriority(Item.PriorityType), (object)Item.DoneState, (object)Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.RecordID);
                else
                    str1 = string.Format("Update TASK set SUBJECT = '{0}', DETAIL = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE ='{4}', PRIORITY = '{5}', DONE_STATE = '{6}', ALARM_TIME='{7}' where id = {8}", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.AlarmType, (object)GetPriority(Item.PriorityType), (object)Item.DoneState, (object)Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.RecordID);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // BASIC_DATE takes StartTime here, while the DU builders write BasicDate into the
                // same column.
                string str2 = string.Format("CONTENT = '{0}', BASIC_DATE = '{1}', BASIC_DATE_TYPE = '{2}', TARGET_DATE = '{3}', TARGET_DATE_TYPE = '{4}'", (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.BasicDateType, (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.TargetDateType);
                string str3 = string.Format("ALARM_TYPE = '{0}', ALARM_VALUE = '{1}', ALARM_ALERTTYPE = '{2}', ALARM_BEFORETARGET_VALUE = '{3}', ALARM_BEFORETARGET_TIME = '{4}'", (object)Item.AlarmType, (object)Item.AlarmMinutes, (object)Item.AlarmAlertType, (object)Item.AlarmBeforeTargetValue, (object)Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss"));
                string str4 = string.Format("ALERT_TYPE = '{0}', SAVE_TIME = '{1}'", (object)Item.AlertType, (object)Item.SavedTime.ToString("yyyy-MM-dd HH:mm:ss"));
                str1 = string.Format("Update DDAY set {0}, {1}, {2} where id = {3}", (object)str2, (object)str3, (object)str4, (object)Item.RecordID);
            }
            return str1;
        }
        /// <summary>
        /// One SET list is built, and " where id = RecordID" is appended for every type. An
        /// unhandled CalendarType gives only " where id = N".
        /// </summary>
        private static string CreateUpdateQueryDU(CalendarItem Item)
        {
            string str = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    // One DateType value fills both START_DATE_TYPE and END_DATE_TYPE.
                    str += ",START_DATE_TYPE = '" + Item.DateType.ToUpper() + "'";
                    str += ",END_DATE_TYPE ='" + Item.DateType.ToUpper() + "'";
                }
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE = '" + Item.RecurrenceType + "'";                
                }
                str = str + ",RECURRENCE_EVERY='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG='" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE='" + Item.RecurrenceExpireType + "'";                
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE= '" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmType == "OnTime")
                    {
                        str += ",ALARM_TYPE = 'Minute'";                        
                        // AlarmMinutes is zeroed before ALARM_VALUE is appended further down, so
                        // an "OnTime" alarm stores 0. The change stays on the caller's item.
                        Item.AlarmMinutes = 0;
                    }
                    else
                        str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                str = str + ",ALARM_BEFORETARGET_VALUE='" + (object)Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    str = str + ",ISHOLIDAY='" + Item.IsHoliday + "'";
                }
                // PRIORITY is only set when Priority has text; the DU insert writes '1' for a null
                // Priority instead.
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if ( Item.IconType != null && Item.IconType.Length > 0)
                {
                    str = str + ",ICON_TYPE='" + Item.IconType+"'";
                }

                // The exception assignments must come before the WHERE clause that is appended at
                // the end of the method.
                UpdateRecurrenceExceptionQuery(ref str, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                str = string.Format("Update DDAY set CONTENT ='{0}'", (object)MakeInsertableString(Item.Detail));
                // As in the insert, StartTime only decides whether BASIC_DATE is set; the value
                // comes from BasicDate.
                if (Item.StartTime != System.DateTime.MinValue)
                {
                    str = str + ",BASIC_DATE='" + Item.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    str = str + ",BASIC_DATE_TYPE='" + Item.BasicDateType + "'";                
                }
                if (Item.EndTime != System.DateTime.MinValue)
                {
                    str = str + ",TARGET_DATE='" + Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";               
                }
                // This uses TargetDateType, while the DU insert wrote DateType into the same
                // column.
                if (Item.TargetDateType != null && Item.TargetDateType.Length > 0)
                {
                    str = str + ",TARGET_DATE_TYPE='" + Item.TargetDateType + "'";                
                }
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TYPE = '" + Item.AlarmType + "' ,ALARM_ALERTTYPE='" + Item.AlarmAlertType + "' ,ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'";
                    str = str + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";               
                }
            }
            // This is appended for every CalendarType, with the id unquoted.
            str = str + " where id = " + Item.RecordID;
            return str;
        }
        /// <summary>
        /// Detail and Location are tested only for null, so an empty string clears the column. The
        /// Obex insert leaves empty values out instead.
        /// </summary>
        private static string CreateUpdateQueryObex(CalendarItem Item)
        {
            string str = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    str = str + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    str = str + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmType == "OnTime")
                    {
                        str += ",ALARM_TYPE = 'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";                
                }
                str = str + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                                   
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                str = str + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                str = str + ",ALARM_BEFORETARGET_VALUE ='" + (object)Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }

                UpdateRecurrenceExceptionQuery(ref str, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                str = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    // For tasks with an alarm date, ALARM_TYPE is stored as 'Time' whatever
                    // AlarmType holds. This only happens when AlarmType is non-empty; with an
                    // empty AlarmType no ALARM_TYPE is written even if a date is set.
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        str += ",ALARM_TYPE='Time'";
                    }
                    else
                        str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                // ALARM_VALUE is always set, even when no ALARM_TYPE was written.
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }

               
            }
            str = str + " where id = " + Item.RecordID;
            return str;
        }
        /// <summary>
        /// The update mirrors the 2Obex insert, with no ISALLDAY or alarm date columns. Tasks and
        /// other types get only the WHERE clause.
        /// </summary>
        private static string CreateUpdateQuery2Obex(CalendarItem Item)
        {
            string str = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    str = str + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    str = str + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";  
                    
                }
                str = str + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                   
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                   
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }

                UpdateRecurrenceExceptionQuery(ref str, Item);
            }
            str = str + " where id = " + Item.RecordID;
            return str;
        }
        /// <summary>
        /// The calendar branch needs non-empty Status and Sensitivity here, while the WM calendar
        /// insert writes '' for an empty string. CategoryNames is still written when empty.
        /// </summary>
        private static string CreateUpdateQueryWM(CalendarItem Item)
        {
            string str = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    str = str + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    str = str + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
                                      
                }
                str = str + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";                
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                str = str + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                str = str + ",ALARM_BEFORETARGET_VALUE ='" + (object)Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.Status != null && Item.Status.Length > 0)
                {
                    str = str + ",STATUS = '" + Item.Status + "'";
                }
                if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    str = str + ",SENSITIVITY = '" + Item.Sensitivity + "'";
                }
                if (Item.CategoryNames != null)
                {
                    str = str + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }

                UpdateRecurrenceExceptionQuery(ref str, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                str = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        str += ",ALARM_TYPE='Time'";
                    }
                    else
                        str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
                }
                str = str + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    str = str + ",SENSITIVITY = '" + Item.Sensitivity + "'";
                }
                if (Item.CategoryNames != null)
                {
                    str = str + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }
            }
            str = str + " where id = " + Item.RecordID;
            return str;
        }
        /// <summary>
        /// The SYM calendar update passes AlarmType through MakeInsertableString, which the SYM
        /// insert does not.
        /// </summary>
        private static string CreatUpdateQuerySYM(CalendarItem Item)
        {
            string str = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    str = str + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    str = str + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str = str + ",ALARM_TYPE='" + MakeInsertableString(Item.AlarmType) + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";                

                }
                str = str + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";                
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    // The update takes priority from the item, while the SYM insert always writes
                    // '1'.
                    str = str + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                str = str + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                str = str + ",ALARM_BEFORETARGET_VALUE ='" + (object)Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }


                UpdateRecurrenceExceptionQuery(ref str, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                str = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        str += ",ALARM_TYPE='Time'";
                    }
                    else
                        str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                
            }
            str = str + " where id = " + Item.RecordID;
            return str;
        }
        private static string CreateUpdateQueryParagonAT(CalendarItem Item)
        {
            string str = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.Detail != null)
                {
                    str = str + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    str = str + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";
                }
                str = str + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    str = str + ",ISHOLIDAY ='" + Item.IsHoliday + "'";
                }

                UpdateRecurrenceExceptionQuery(ref str, Item);
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                str = string.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", (object)MakeInsertableString(Item.Subject), (object)MakeInsertableString(Item.Detail), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != System.DateTime.MinValue)
                    {
                        str += ",ALARM_TYPE='Time'";
                    }
                    else
                        str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.Priority != null && Item.Priority.Length > 0)
                {
                    str = str + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TIME ='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
            str = str + " where id = " + Item.RecordID;
            return str;
        }
        /// <summary>
        /// The attachment assignments go after the exception assignments and before the WHERE
        /// clause. The index i names the column, so S_IMAGE_0 takes the first element of the list.
        /// </summary>
        private static string CreateUpdateQueryKoreaFenriliaObex(CalendarItem Item)
        {
            string str = "";
            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_CALENDAR)
            {
                str = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", (object)Item.Type, (object)MakeInsertableString(Item.Subject), (object)Item.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), (object)Item.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));                
                 if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    str += ",START_DATE_TYPE = '" + Item.DateType.ToUpper() + "'";
                    str += ",END_DATE_TYPE ='" + Item.DateType.ToUpper() + "'";
                }
                
                if (Item.Detail != null)
                {
                    str = str + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null)
                {
                    str = str + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    // This is the same "OnTime" rewrite as the insert. It must stay ahead of the
                    // ALARM_VALUE assignment that follows.
                    if (Item.AlarmType == "OnTime")
                    {
                        str += ",ALARM_TYPE = 'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                        str = str + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }               
                str = str + ",ALARM_VALUE='" + (object)Item.AlarmMinutes + "'";
                if (Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    str = str + ",RECURRENCE_TYPE= '" + Item.RecurrenceType + "'";                
                }
                str = str + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                str = str + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                if (Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    str = str + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                }
                str = str + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                if (Item.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";                
                }
                               
                if (Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    str = str + ",DONE_STATE='" + Item.DoneState + "'";
                }
                str = str + ",ISALLDAY='" + Item.IsAllDay.ToString().ToUpper() + "'";
                if (Item.AlarmTargetDate != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                str = str + ",ALARM_BEFORETARGET_VALUE ='" + (object)Item.AlarmBeforeTargetValue + "'";
                if (Item.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    str = str + ",ALARM_BEFORETARGET_TIME ='" + Item.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Item.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    str = str + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

                UpdateRecurrenceExceptionQuery(ref str, Item);

                if (Item.S_Image != null && Item.S_Image.Count > 0)
                {
                    for (int i = 0; i < Item.S_Image.Count; i++)
                    {
                        str += ",S_IMAGE_" + i + "='" + MakeInsertableString(Item.S_Image[i].FullImagePath.ToString()) + "'";
                    }

                }
                if (Item.S_SMemo != null && Item.S_SMemo.Count > 0)
                {
                    for (int i = 0; i < Item.S_SMemo.Count; i++)
                    {
                        str += ",SMEMO2_" + i + "='" + MakeInsertableString(Item.S_SMemo[i].FullImagePath.ToString()) + "'";
                    }

                }
                if (Item.S_Note != null && Item.S_Note.Count > 0)
                {
                    for (int i = 0; i < Item.S_Note.Count; i++)
                    {
                        str += ",S_SNOTE_" + i + "='" + MakeInsertableString(Item.S_Note[i].FullImagePath.ToString()) + "'";
                    }

                }
            }

            str = str + " where id = " + Item.RecordID;
            return str;


        } 
        /// <summary>
        /// HIGH and LOW map to "High" and "Low". Every other value, including any enum value not
        /// named here, gives "Normal".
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
        /// StartTime is turned into text and parsed back into a DateTime, and both steps use the
        /// current culture. If parsing fails, START_TIME is written as '0001-01-01 00:00:00'.
        /// </summary>
        public static string GetUpdateTimetableSetting(TimetableTimeSettingItem Item)
        {
            DateTime dtRes = new DateTime();
            if (!DateTime.TryParse(Item.StartTime.ToString(), out dtRes))
                dtRes = DateTime.MinValue;
            // Class counts and minute values go in as their ToString text inside quotes. RecoredID
            // is written unquoted.
            string strQuery = string.Format("Update TIMETABLE_INFO set START_CLASS = '{0}', END_CLASS = '{1}', START_TIME = '{2}', CLASS_TIME = '{3}', REST_TIME = '{4}', LUNCH_CLASS = '{5}', LUNCH_TIME = '{6}' , PRIMARY_COUNT='{7}'  where id = {8}",
                Item.StartClass, Item.EndClass,
                dtRes.ToString("yyyy-MM-dd HH:mm:ss"), Item.LessonMinutes,
                Item.BreakMinutes, Item.LunchClass, Item.LunchMinute, Item.PrimaryCount, Item.RecoredID);
            return strQuery;



        }
        public static string MakeInsertableString(string strString)
        {
            // A null input comes back as null, and text with no apostrophe comes back unchanged. A
            // null then turns into an empty literal '' when the caller passes it through
            // string.Format or +.
            if (strString == null || strString.IndexOf("'") == -1)
                return strString;
            string strInsertable = string.Empty;
            // Each apostrophe becomes '+"'"+' so that, inside a single-quoted literal, the text
            // reads as concatenated pieces. For example, it's becomes it'+"'"+'s, and wrapping it
            // in quotes gives 'it'+"'"+'s'. The result is only well formed when placed between
            // single quotes, which is how every caller here uses it.
            strInsertable = strString.Replace("'", @"'+""'""+'");
            return strInsertable;
        }

        /// <summary>
        /// HIGH maps to "2", LOW to "0" and any other value to "1". These digit codes go to
        /// calendar-event PRIORITY columns, while task rows use GetPriority's words.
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
