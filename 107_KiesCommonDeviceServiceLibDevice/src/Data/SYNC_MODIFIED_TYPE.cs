namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// A device record's SYNC_MODIFIED_TYPE column: how the record changed since the last sync, in
    /// the order of the sync change log (SYNC_CHANGELOG_TYPE): none, conflict, added, deleted.
    /// </summary>
    public enum SYNC_MODIFIED_TYPE
    {
        TYPE_UNMODIFIED = 0,
        TYPE_DELETED = 3
    }
}
