/*
 * Change log entry kinds numbered 0 to 7, with shorter CL_ aliases that share the same values.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    /// <summary>
    /// 동기화 아이템 변경작업 종류
    /// </summary>
    public enum SYNC_CHANGELOG_TYPE
    {
        SYNC_CHANGELOG_NONE = 0,
        SYNC_CHANGELOG_CONFLICT = 1,
        SYNC_CHANGELOG_ADD = 2,
        SYNC_CHANGELOG_DELETE = 3,
        SYNC_CHANGELOG_REPLACE = 4,
        SYNC_CHANGELOG_MOVE = 5,
        SYNC_CHANGELOG_MERGE = 6,
        SYNC_CHANGELOG_ESTIMATION = 7,
        // Names that the device data service (024/107) uses.
        CL_NONE = SYNC_CHANGELOG_NONE,
        /// <summary>
        /// Aliases share values, so CL_UPDATE is 4, the same as SYNC_CHANGELOG_REPLACE. A switch
        /// statement cannot list both names as separate cases.
        /// </summary>
        CL_UPDATE = SYNC_CHANGELOG_REPLACE,
        CL_DELETE = SYNC_CHANGELOG_DELETE,
        CL_ADD = SYNC_CHANGELOG_ADD,
        CL_CONFLICT = SYNC_CHANGELOG_CONFLICT,
    }

}
