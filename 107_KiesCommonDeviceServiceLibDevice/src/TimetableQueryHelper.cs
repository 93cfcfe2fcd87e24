/*
 * Builds the SQL text that TimetableDeviceDataStore runs against the local TIMETABLE and
 * TIMETABLE_INFO tables. Each value is placed inside single quotes, and text values first pass
 * through MakeInsertableString so that an embedded quote does not end the literal.
 */
using System;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    class TimetableQueryHelper
    {
        public static string dcaTypeString = string.Empty;
        public static IDeviceConnection _connection = null;

        public static string GetInsertQuery(TimetableItem timetableItem)
        {
            string queryString = string.Empty;
            queryString = CreateAddQuery(timetableItem);
            return queryString;

        }

        public static string GetUpdateQuery(TimetableItem timetableItem)
        {
            string queryString = string.Empty;
            queryString = CreateUpdateQuery(timetableItem);
            return queryString;
        }

        /// <summary>
        /// The record ID is not part of the insert; AddItem reads the new ID back afterwards. The
        /// color is lowercased and every "#ff" is removed; for example, "#FF12AB34" becomes
        /// "12ab34".
        /// </summary>
        private static string CreateAddQuery(TimetableItem Item)
        {
            string queryString = string.Format("INSERT INTO TIMETABLE(CLASS, DAYOFWEEK, SUBJECT, CONTENT, TEACHER, CLASSROOM, COLOR,SUBJECT_ID, ALARM_TYPE, ALARM_VALUE) " +
                                                "VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}')", Item.ClassNumber, MakeInsertableString(Item.DayOfWeek),
                                                MakeInsertableString(Item.Subject), MakeInsertableString(Item.Content), MakeInsertableString(Item.Teacher), MakeInsertableString(Item.Classroom),
                                                MakeInsertableString(Item.Color != null ? Item.Color.ToLower().Replace("#ff", "") : Item.Color), Item.SubjectId, MakeInsertableString(Item.AlarmType), Item.AlarmValue);
            return queryString;
        }

        /// <summary>
        /// Unlike the insert, the color here is only lowercased, with no "#ff" removed. The alarm
        /// columns are appended only for a non-empty AlarmType, so an empty one leaves the stored
        /// alarm values unchanged; the row is matched on RecordID.
        /// </summary>
        private static string CreateUpdateQuery(TimetableItem Item)
        {
            string queryString = string.Format("Update TIMETABLE set CLASS = '{0}', DAYOFWEEK = '{1}', SUBJECT = '{2}', CONTENT = '{3}', TEACHER = '{4}', CLASSROOM = '{5}', COLOR = '{6}' " +
                                                ",SUBJECT_ID = '{7}'", Item.ClassNumber, MakeInsertableString(Item.DayOfWeek), MakeInsertableString(Item.Subject),
                                                MakeInsertableString(Item.Content), MakeInsertableString(Item.Teacher), MakeInsertableString(Item.Classroom), MakeInsertableString(Item.Color != null ? Item.Color.ToLower() : Item.Color), Item.SubjectId);
            if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                queryString = queryString + string.Format(", ALARM_TYPE = '{0}', ALARM_VALUE = '{1}'", MakeInsertableString(Item.AlarmType), (int)Item.AlarmValue);
            queryString = queryString + string.Format(" where id = {0}", Item.RecordID);
            return queryString;
        }

        /// <summary>
        /// StartTime is parsed and written as a full "yyyy-MM-dd HH:mm:ss" value. A value like
        /// "08:00" parses with the current date, and an unparseable one writes DateTime.MinValue;
        /// LoadTimetableSettingFromDB reads back only the hour and minute.
        /// </summary>
        public static string GetUpdateTimetableSetting(TimetableTimeSettingItem Item)
        {
            DateTime start;
            start = DateTime.MinValue;
            start = DateTime.TryParse(Item.StartTime.ToString(), out start) ? start : DateTime.MinValue;

            string queryString = string.Format("Update TIMETABLE_INFO set START_CLASS = '{0}', END_CLASS = '{1}', START_TIME = '{2}', CLASS_TIME = '{3}', REST_TIME = '{4}', " +
                                                "LUNCH_CLASS = '{5}', LUNCH_TIME = '{6}' , PRIMARY_COUNT='{7}'  where id = {8}", Item.StartClass, Item.EndClass, start.ToString("yyyy-MM-dd HH:mm:ss"), Item.LessonMinutes
                                              , Item.BreakMinutes, Item.LunchClass, Item.LunchMinute, Item.PrimaryCount, Item.RecoredID);
            return queryString;
        }

       
        /// <summary>
        /// Null becomes an empty string, and each single quote is doubled; for example, "it's"
        /// becomes "it''s". Text without a quote is returned unchanged.
        /// </summary>
        public static string MakeInsertableString(string strString)
        {
            if (strString == null)
            {
                return "";
            }
            int index = strString.IndexOf("'");

            if (index == -1)
            {
                return strString;
            }

            string tempString = strString;
            tempString = strString.Replace("'", "''");
            return tempString;
        }


        
    }
}
