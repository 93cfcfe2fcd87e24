/*
 * Conflict resolution choices for a sync target, numbered 0 to 5, with no shared values.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_RESOLVE_TYPE 
    {
          SYNC_RESOLVE_PROMPT = 0,
          SYNC_RESOLVE_CONFLICT = 1,
          SYNC_RESOLVE_REPLACE = 2,
          SYNC_RESOLVE_MAINTAIN = 3,
          // Names that the device data service (024/107) uses.
          SYNC_RESOLVE_RECENT = 4,
          SYNC_RESOLVE_DEVICE_WIN = 5,
    };

}
