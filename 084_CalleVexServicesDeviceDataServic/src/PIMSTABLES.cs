
namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Data tables on the phone. Members have no explicit values, so each takes its position from
    /// zero: CALENDAR_EVENT is 0, PHONEBOOK is 5 and VOICEMEMO is 14. Inserting, removing or
    /// reordering members shifts every later number, so append new tables at the end if values are
    /// ever cast to int or stored.
    /// </summary>
    public enum PIMSTABLES
    {
        /// <summary>
        /// Calendar_Event
        /// </summary>
        CALENDAR_EVENT,

        /// <summary>
        /// DDay
        /// </summary>
        DDAY,

        /// <summary>
        /// File
        /// </summary>
        FILE,

        /// <summary>
        /// Folder
        /// </summary>
        FOLDER,

        /// <summary>
        /// Group_Members
        /// </summary>
        GROUP_MEMBERS,

        /// <summary>
        /// PhoneBook
        /// </summary>
        PHONEBOOK,

        /// <summary>
        /// Memos
        /// </summary>
        MEMOS,

        /// <summary>
        /// Message
        /// </summary>
        MESSAGE,

        /// <summary>
        /// Message_MyFolder
        /// </summary>
        MESSAGE_MYFOLDER,

        /// <summary>
        /// SIM_PhoneBook
        /// </summary>
        SIM_PHONEBOOK,

        /// <summary>
        /// Task
        /// </summary>
        TASK,

        /// <summary>
        /// TimeTable
        /// </summary>
        TIMETABLE,

        /// <summary>
        /// TimeTable_info
        /// </summary>
        TIMETABLE_INFO,

        /// <summary>
        /// PB_Group
        /// </summary>
        PB_GROUP,

        /// <summary>
        /// VoiceMemo
        /// </summary>
        VOICEMEMO
    }
}
