/*
 * Numeric action codes (AF_LOAD = 0 through AF_PUT_ITEM = 26), followed by a struct laid out like
 * the Win32 COPYDATASTRUCT. In that struct, the payload is marshalled as a pointer to an ANSI
 * string.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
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
        /// <summary>
        /// AF_MAX_ACTIONFLAG comes one past the last real action, so it equals the number of flags
        /// declared before it (27).
        /// </summary>
        AF_MAX_ACTIONFLAG = 27
    };

    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public Int32 cbData;
        /// <summary>
        /// LPStr marshals the managed string as a null-terminated ANSI pointer in the native
        /// structure.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string lpData;
    }
}
