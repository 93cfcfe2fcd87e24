/*
 * Request kinds that ISystemMetadata.GetFUSInfo takes. The values start at 1, so
 * default(FUSAction), which is 0, matches no member.
 */
namespace Kies.Interface.DeviceDataService
{
    public enum FUSAction
    {
        BatteryLevel = 1,
        SizeCheck = 2,
        SysScope = 3,
        EnterFUSMode =4,
        ExtSDCardEncryptionCheck=5,
    }
}
