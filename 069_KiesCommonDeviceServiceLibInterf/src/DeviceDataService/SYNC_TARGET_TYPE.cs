namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_TARGET_TYPE
    {
        /// <summary>
        /// PHONE is 0 and is the default.
        /// </summary>
        SYNC_TARGET_PHONE = 0,
        SYNC_TARGET_OUTLOOK = 1,
    };

}
