/*
 * Schedule numbering schemes held as private enums nested in an internal struct: schedule kinds,
 * recurrence kinds with their every-unit, interval, weekday and week-of-month options, alarm kinds
 * with before-units and before-target offsets, and an icon kind. Being private, the enums are
 * reachable only from inside the struct itself. The schedule kinds match ScheduleEnumType's values
 * 0 to 35, though several names differ at the same number, for example COLLEGE and CRAMMER at 9 or
 * MEAL and DINNER at 13.
 */
using CalleVex.Common.Interfaces;


namespace CalleVex.Common.Data
{
    internal struct NPSSchTYPE
    {
        #region NPSSchEnumType
        /// <summary>
        /// Values skip 2 (ANNIVERSARY is 1, MISCELLANEOUS is 3), so member position and value
        /// differ after the second member; convert by value, not by index.
        /// </summary>
        private enum NPSSchEnumType
        {
            SCHTYPE_SCHEDULE = 0,
            SCHTYPE_ANNIVERSARY = 1,
            SCHTYPE_MISCELLANEOUS = 3,
            SCHTYPE_HOLIDAY = 4,
            SCHTYPE_APPOINTMENT = 5,
            SCHTYPE_BUSINESS = 6,
            SCHTYPE_BUSINESSTRIP = 7,
            SCHTYPE_BIRTHDAY = 8,
            SCHTYPE_COLLEGE = 9,
            SCHTYPE_CIRCLE = 10,
            SCHTYPE_CLUB = 11,
            SCHTYPE_DRIVE = 12,
            SCHTYPE_MEAL = 13,
            SCHTYPE_SCHOOL = 14,
            SCHTYPE_EXAMINATION = 15,
            SCHTYPE_STAFFOUTING = 16,
            SCHTYPE_BETS = 17,
            SCHTYPE_HOBBY = 18,
            SCHTYPE_HAIRDRESSER = 19,
            SCHTYPE_IMPORTANT = 20,
            SCHTYPE_KARAOKE = 21,
            SCHTYPE_ROUTINES = 22,
            SCHTYPE_MEETING = 23,
            SCHTYPE_PERSONALSCHEDULE = 24,
            SCHTYPE_PRIVATE = 25,
            SCHTYPE_PARTTIMEJOB = 26,
            SCHTYPE_SPORTS = 27,
            SCHTYPE_SHOPPING = 28,
            SCHTYPE_HOSPITAL = 29,
            SCHTYPE_TRAVEL = 30,
            SCHTYPE_TRAINING = 31,
            SCHTYPE_VIEWING = 32,
            SCHTYPE_WEDDING = 33,
            SCHTYPE_EVENT = 34,
            SCHTYPE_SPECIALOCCASION = 35,
        }
        #endregion
        #region NPSSchEnumRecurrentType
        /// <summary>
        /// Recurrence kinds 0 to 4; NONE is 0, so a default value means no repeat.
        /// </summary>
        private enum NPSSchEnumRecurrentType
        {
            RECURRENT_TYPE_NONE = 0,
            RECURRENT_TYPE_EVERY = 1,
            RECURRENT_TYPE_YEARLY = 2,
            RECURRENT_TYPE_MONTHLY = 3,
            RECURRENT_TYPE_INTERVAL = 4
        }
        #endregion
        #region NPSSchEnumRecurrentEveryType
        /// <summary>
        /// Repeat units 0 to 3, ordered from day up to year.
        /// </summary>
        private enum NPSSchEnumRecurrentEveryType
        {
            RECURRENT_EVERY_TYPE_DAY = 0,
            RECURRENT_EVERY_TYPE_WEEK = 1,
            RECURRENT_EVERY_TYPE_MONTH = 2,
            RECURRENT_EVERY_TYPE_YEAR = 3
        }
        #endregion
        #region NPSSchEnumRecurrentIntervalType
        /// <summary>
        /// Only two interval choices: the 100-day one at 0 and yearly at 1.
        /// </summary>
        private enum NPSSchEnumRecurrentIntervalType
        {
            RECURRENT_INTERVAL_TYPE_100DAY = 0,
            RECURRENT_INTERVAL_TYPE_YEARLY = 1
        }
        #endregion
        #region NPSSchEnumRecurrentMonthlyDayOfWeek
        /// <summary>
        /// Monday is 0 and Sunday 6, unlike System.DayOfWeek where Sunday is 0, so a plain cast
        /// between the two shifts every day.
        /// </summary>
        private enum NPSSchEnumRecurrentMonthlyDayOfWeek
        {
            RECURRENT_MONTHLY_WEEKDAY_MONDAY = 0,
            RECURRENT_MONTHLY_WEEKDAY_TUESDAY = 1,
            RECURRENT_MONTHLY_WEEKDAY_WEDNESDAY = 2,
            RECURRENT_MONTHLY_WEEKDAY_THURSDAY = 3,
            RECURRENT_MONTHLY_WEEKDAY_FRIDAY = 4,
            RECURRENT_MONTHLY_WEEKDAY_SATURDAY = 5,
            RECURRENT_MONTHLY_WEEKDAY_SUNDAY = 6
        }
        #endregion
        #region NPSSchEnumRecurrentMonthlyWeek
        /// <summary>
        /// Week of month 0 to 4; LAST takes 4, the slot a fifth week would have, so there is no
        /// separate fifth-week value.
        /// </summary>
        private enum NPSSchEnumRecurrentMonthlyWeek
        {
            RECURRENT_MONTHLY_WEEK_FISRT = 0,
            RECURRENT_MONTHLY_WEEK_SECOND = 1,
            RECURRENT_MONTHLY_WEEK_THIRD = 2,
            RECURRENT_MONTHLY_WEEK_FOURTH = 3,
            RECURRENT_MONTHLY_WEEK_LAST = 4
        }
        #endregion

        #region NPSSchEnumAlarmType
        /// <summary>
        /// Alarm kinds 0 to 3; NONE is 0, so a default value means no alarm.
        /// </summary>
        private enum NPSSchEnumAlarmType
        {
            ALARM_TYPE_NONE = 0,
            ALARM_TYPE_TARGET = 1,
            ALARM_TYPE_BEFORE = 2,
            ALARM_TYPE_BEFORETARGET =3
        }
        #endregion
        #region NPSSchEnumAlarmBeforeType
        /// <summary>
        /// Unit of a before-alarm offset, from minute at 0 up to week at 3.
        /// </summary>
        private enum NPSSchEnumAlarmBeforeType
        {
            ALARM_BEFORETYPE_MINUTE = 0,
            ALARM_BEFORETYPE_HOUR = 1,
            ALARM_BEFORETYPE_DAY = 2,
            ALARM_BEFORETYPE_WEEK = 3
        }
        #endregion
        #region NPSSchEnumAlarmBeforeTargetType
        /// <summary>
        /// Offsets of the same day, 1, 3 or 7 days are stored as 0 to 3, so the stored number is
        /// not the day count: 2 means three days.
        /// </summary>
        private enum NPSSchEnumAlarmBeforeTargetType
        {
            ALARM_BEFORETARGETTYPE_THEDAY = 0,
            ALARM_BEFORETARGETTYPE_1DAY = 1,
            ALARM_BEFORETARGETTYPE_3DAY = 2,
            ALARM_BEFORETARGETTYPE_7DAY = 3
        }
        #endregion

        #region NPSSchEnumIconType
        /// <summary>
        /// A single icon kind, ICON_TYPE at 0.
        /// </summary>
        private enum NPSSchEnumIconType
        {
            ICON_TYPE = 0
        }
        #endregion
    }
}
