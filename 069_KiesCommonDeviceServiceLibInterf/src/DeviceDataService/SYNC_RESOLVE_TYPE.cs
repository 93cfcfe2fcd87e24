namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_RESOLVE_TYPE 
    {
          /// <summary>
          /// Explicit values from 0 upward; PROMPT is the default.
          /// </summary>
          SYNC_RESOLVE_PROMPT = 0,
          SYNC_RESOLVE_CONFLICT = 1,
          SYNC_RESOLVE_REPLACE = 2,
          SYNC_RESOLVE_MAINTAIN = 3,
    };

}
