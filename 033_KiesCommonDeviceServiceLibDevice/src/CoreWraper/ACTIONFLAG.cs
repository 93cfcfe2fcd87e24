using System;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    /// <summary>
    /// Values must match the native core's numbering. Note that AF_MAX_ACTIONFLAG is the count of
    /// flags, not a real action.
    /// </summary>
    enum ACTIONFLAG : int
    {
        AF_LOAD = 0,
        AF_CREATE = 1,
        AF_DELETE = 2,
        AF_UPDATE = 3,
        AF_READ = 4,
        AF_MOVE = 5,
        AF_FILE_READ = 6,
        AF_FILE_WRITE = 7,
        AF_RELOAD_DB = 8,
        AF_LOAD_COUNT = 9,
        AF_FILE_SIZE = 10,
        AF_FILE_TRANSFER = 11,
        AF_LOAD_FOLDER = 12,
        AF_ACTION_PUSH = 13,
        AF_CLIENT_ENTER = 14,
        AF_CLIENT_LEAVE = 15,
        AF_CONNECTION = 16,
        AF_CONVERT_START = 17,
        AF_CONVERT_END = 18,
        AF_SUCCEEDED = 19,
        AF_FAILED = 20,
        AF_EXECUTE = 21,
        AF_COPY = 22,
        AF_READ_PROP = 23,
        AF_SECURE_EXECUTE = 24,
        AF_GET_ITEM = 25,
        AF_PUT_ITEM = 26,
        AF_MAX_ACTIONFLAG = 27
    };

    /// <summary>
    /// Layout must match the Win32 COPYDATASTRUCT. lpData is marshalled as an ANSI string.
    /// </summary>
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public Int32 cbData;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string lpData;
    }

    enum DATASTORE : int
    {
        DS_PHONEBOOK = 0,
        DS_CALENDAR = 1,
        DS_TASK = 2,
        DS_MEMO = 3,
        DS_MESSAGE = 4,
        DS_FILE = 5,
        DS_METADATA = 6,
        DS_SIM = 7,
        DS_DDAY = 8,
        DS_MMS = 9,
        DS_SIM2 = 10,
        DS_FILE_OPEN = 11,
        DS_VOICEMEMO = 12,
        DS_TIMETABLE = 13,
        /// <summary>
        /// The two MYDIARY entries come after the MAX marker, so any loop bounded by
        /// DS_MAX_DATASTORE skips them. The same holds for DATATYPE.
        /// </summary>
        DS_MAX_DATASTORE = 14,
        DS_MYDIARY_ANYLOG = 15,
        DS_MYDIARY_DIARY = 16
    };

    enum DATATYPE : int
    {
        DT_PHONEBOOK = 0,
        DT_PHONEBOOK_SIM = 1,
        DT_PHONEBOOK_USIM = 2,
        DT_GROUP = 3,
        DT_GROUP_JOIN = 4,
        DT_SCHEDULE = 5,
        DT_ANNIVERSARY = 6,
        DT_DDAY = 7,
        DT_TASK = 8,
        DT_MEMO = 9,
        DT_SMS = 10,
        DT_MMS = 11,
        DT_EMAIL = 12,
        DT_FILE_INFO = 13,
        DT_FOLDER = 14,
        DT_FILE = 15,
        DT_FILE_TYPE = 16,
        DT_VOICEMEMO = 17,
        DT_TIMETABLE = 18,
        DT_TIMETABLE_INFO = 19,
        DT_MAX_DATATYPE = 20,
        DT_MYDIARY_ANYLOG = 21,
        DT_MYDIARY_DIARY = 22
    };
}
