namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_DATASTORE
    {
        SYNC_DS_PHONEBOOK = 0,
        SYNC_DS_CALENDAR = 1,
        SYNC_DS_TASK = 2,
        SYNC_DS_MEMO = 3,
        SYNC_DS_MESSAGE = 4,
        SYNC_DS_FILE = 5,
        SYNC_DS_DDAY = 6,
        SYNC_DS_MMS = 7,
        /// <summary>
        /// MAX is 8, but 9 and 10 follow it; a loop bounded by MAX never reaches them.
        /// </summary>
        SYNC_DS_MAX = 8,
        SYNC_DS_MYDIARY_ANYLOG = 9,
        SUNC_DS_MYDIARY_DIARY = 10,
        // Names that the device data service (024/107) uses.
        SYNC_DATASTORE_PHONEBOOK = SYNC_DS_PHONEBOOK,
        SYNC_DATASTORE_CALENDAR = SYNC_DS_CALENDAR,
        // Names that the sync providers (116) use: the phone's stores, which the Outlook contacts
        // and the Quavilor contacts share with the phonebook.
        PHONEBOOK = SYNC_DS_PHONEBOOK,
        CONTACT = SYNC_DS_PHONEBOOK,
        OUTLOOK = SYNC_DS_PHONEBOOK,
        DATASTORE_TYPE_QUAVILOR = SYNC_DS_PHONEBOOK,
        SCHEDULE = SYNC_DS_CALENDAR,
        CALENDAR = SYNC_DS_CALENDAR,
        TODO = SYNC_DS_TASK,
        MEMO = SYNC_DS_MEMO,
        MESSAGE = SYNC_DS_MESSAGE,
        // Names that the device host (071) uses.
        SYNC_CALENDARPRIVATE = 11,
        SYNC_TASKPRIVATE = 12
    };

}
