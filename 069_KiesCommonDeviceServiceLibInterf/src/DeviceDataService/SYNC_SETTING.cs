namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_SETTING
    {
        /// <summary>
        /// NOSYNC is 0, so an unset setting means no sync.
        /// </summary>
        SYNC_SETTING_NOSYNC = 0,
        SYNC_SETTING_TWOWAY = 1,
        SYNC_SETTING_ONEWAY_TO = 2,
        SYNC_SETTING_ONEWAY_FROM = 3,
        // Names that the device data service (024/107) uses.
        SYNC_ENABLE = SYNC_SETTING_TWOWAY,
    };

}
