/*
 * Declares two integer enums: DEVICETYPE numbers device kinds from 0 to 11 with -1 kept for
 * invalid, and NPSDENG_NOTI_MASK holds single-bit flags suited to bitwise combination.
 */
namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    enum DEVICETYPE
    {
        DEVICE_TYPE_PHONE = 0,
        DEVICE_TYPE_MP3 = 1,
        DEVICE_TYPE_CAMERA = 2,
        DEVICE_TYPE_PDA = 3,
        DEVICE_TYPE_ETC = 4,
        DEVICE_TYPE_PHONE_HOME = 5,
        DEVICE_TYPE_PHONE_BUSINESS = 6,
        DEVICE_TYPE_PHONE_MODEM = 7,
        DEVICE_TYPE_PHONE_MUSIC = 8,
        DEVICE_TYPE_PHONE_MTP = 9,
        DEVICE_TYPE_PHONE_PC = 10,
        DEVICE_TYPE_PHONE_STORAGE = 11,
        // The id the core handler stores for a device that it cannot classify.
        DEVICE_TYPE_INVALID = -1,
    };

    enum NPSDENG_NOTI_MASK
    {
        NPSDENG_NOTI_MASK_ACTION = 0x1,
        NPSDENG_NOTI_MASK_PUSH = 0x2,
        NPSDENG_NOTI_MASK_TRANSFER = 0x4,
        NPSDENG_NOTI_MASK_CLIENT = 0x8,
        NPSDENG_NOTI_MASK_CONNECTION = 0x10,
        /// <summary>
        /// In two's complement -1 has every bit set, so ANDing it with any single flag keeps that
        /// flag.
        /// </summary>
        NPSDENG_NOTI_MASK_ALL = -1
    };
}
