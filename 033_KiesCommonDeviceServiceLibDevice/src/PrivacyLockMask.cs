// Bits of the "UMSLockInfo" mask that an MMDA device stores in its device database (read by
// MmdaCompositeDevice.CheckDULock), and the profile key that DeviceConnection.SetCanbeBrowsed
// reads: one bit for each lock that the callers test.
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    internal enum ContactLockInfo
    {
        CONTACTLOCK_SAVEMASK = 0x0001,
    }

    internal enum CallLogLockInfo
    {
        CALLLOGLOCK_SAVEMASK = 0x0002,
    }

    internal enum ScheduleLockInfo
    {
        SCHEDULELOCK_SAVEMASK = 0x0004,
    }

    internal enum MessageLockInfo
    {
        MESSAGESENDLOCK_IN_MASK = 0x0008,
        MESSAGESENDLOCK_OUT_MASK = 0x0010,
        MESSAGESENDLOCK_MMS_MASK = 0x0020,
    }

    internal enum StorageLockInfo
    {
        STORAGELOCK_SAVE_MASK = 0x0040,
    }

    internal enum PropertyID
    {
        CAN_BE_BROWSED = (int)Constant.Device.eConnectModes_USB_ConnectMode_PCLink_Browsing,
    }
}
