/*
 * Result of one sync change: action ID, change type, table, isBlocked and isSending held as Int64,
 * the remaining count, and local IDs.
 */
using System;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    /// <summary>
    /// 동기화 결과 구조체
    /// </summary>
    public struct SYNC_RESULT
    {
        public ulong actionID;
        public SYNC_CHANGELOG_TYPE cltype;
        public SYNC_TABLES dataType;
        public Int64 isBlocked;
        public Int64 isSending;
        public ulong leftCount;
        public ulong luid;
        public ulong tempLUID;
    }

}
