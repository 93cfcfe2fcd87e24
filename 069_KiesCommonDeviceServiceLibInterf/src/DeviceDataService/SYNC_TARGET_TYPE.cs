/*
 * Sync target kinds: the phone is 0 and Outlook is 1, and each has two extra alias names.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_TARGET_TYPE
    {
        SYNC_TARGET_PHONE = 0,
        SYNC_TARGET_OUTLOOK = 1,
        // Names that the device data service (024/107) uses.
        DEVICE = SYNC_TARGET_PHONE,
        OUTLOOK = SYNC_TARGET_OUTLOOK,
        TARGET_TYPE_DEVICE = SYNC_TARGET_PHONE,
        TARGET_TYPE_OUTLOOK = SYNC_TARGET_OUTLOOK,
    };

}
