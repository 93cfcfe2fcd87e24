/*
 * Table IDs for sync change logs. Contacts, SIM contacts, groups, schedules, tasks, memos,
 * messages, mail and files are 0 to 16. The diary tables are 18 and 19, and the schedule and task
 * groups are 20 and 21. Many alias names follow for those values.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_TABLES
    {
        SYNCTB_PHONEBOOK = 0,
        SYNCTB_PHONEBOOK_SIM = 1,
        SYNCTB_PHONEBOOK_USIM = 2,
        SYNCTB_GROUP = 3,
        SYNCTB_GROUP_JOIN = 4, /* GroupChange*/
        SYNCTB_SCHEDULE = 5,
        SYNCTB_ANNIVERSARY = 6,
        SYNCTB_DDAY = 7,
        SYNCTB_TASK = 8,
        SYNCTB_MEMO = 9,
        SYNCTB_SMS = 10,
        SYNCTB_MMS = 11,
        SYNCTB_EMAIL = 12,
        SYNCTB_FILE_INFO = 13,
        SYNCTB_FOLDER = 14,
        SYNCTB_FILE = 15,
        SYNCTB_FILE_TYPE = 16,
        /// <summary>
        /// SYNCTB_MAX is 17 but is not the largest value. The diary and group tables come after it,
        /// so a loop that stops at SYNCTB_MAX skips them.
        /// </summary>
        SYNCTB_MAX = 17,
        SYNCTB_MYDIARY_ANYLOG = 18,
        SYNCTB_MYDIARY_DIARY = 19,

        SYNCTB_SCHEDULE_GROUP = 20,
        SYNCTB_TASK_GROUP = 21,
        // Names that the sync providers (116) use.
        PHONEBOOK = SYNCTB_PHONEBOOK,
        CONTACT = SYNCTB_PHONEBOOK,
        eSYNCTABLE_PIM_CONTACT = SYNCTB_PHONEBOOK,
        PB_GROUP = SYNCTB_GROUP,
        GROUP = SYNCTB_GROUP,
        /// <summary>
        /// Group and GROUP differ only in case, and both equal 3.
        /// </summary>
        Group = SYNCTB_GROUP,
        PHONEBOOK_GROUPS = SYNCTB_GROUP,
        GROUP_MEMBERS = SYNCTB_GROUP_JOIN,
        CALENDAR = SYNCTB_SCHEDULE,
        CALENDAR_EVENT = SYNCTB_SCHEDULE,
        eSYNCTABLE_PIM_SCHEDULE = SYNCTB_SCHEDULE,
        /// <summary>
        /// CALENDAR_GROUP, CATEGORY and the rest of this run all equal 20, not the schedule table's
        /// 5.
        /// </summary>
        CALENDAR_GROUP = SYNCTB_SCHEDULE_GROUP,
        CAL_GROUP = SYNCTB_SCHEDULE_GROUP,
        CalendarGroup = SYNCTB_SCHEDULE_GROUP,
        CATEGORY = SYNCTB_SCHEDULE_GROUP,
        eSYNCTABLE_PIM_CATEGORY = SYNCTB_SCHEDULE_GROUP,
        TASK_GROUP = SYNCTB_TASK_GROUP,
        TODOGROUP = SYNCTB_TASK_GROUP,
        TaskGroup = SYNCTB_TASK_GROUP,
        MEMO = SYNCTB_MEMO,
        MEMOS = SYNCTB_MEMO,
        // Names that the Google contacts provider (116) uses.
        Contact = SYNCTB_PHONEBOOK,
        // Names that the Yahoo contacts provider (116) uses.
        WORK_CALENDER = SYNCTB_GROUP
    }

}
