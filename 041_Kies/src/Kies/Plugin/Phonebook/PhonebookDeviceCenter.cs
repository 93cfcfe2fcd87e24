/*
 * Keeps the device host as shared static state and copies its USB hardware ID into UsbHwId on
 * request, so DeviceHost must be set before SetDeviceUsbHwId runs.
 */
using Kies.Interface.Framework;

namespace Kies.Plugin.Phonebook
{
    public static class PhonebookDeviceCenter
    {
        static PhonebookDeviceCenter()
        {

        }
        public static IDeviceHost DeviceHost { get; set; }

        public static string UsbHwId { get; set; }
        public static void SetDeviceUsbHwId()
        {
            // If any link is null or the ID is empty, UsbHwId keeps its previous value instead of
            // being cleared.
            if (DeviceHost != null
                && DeviceHost.DeviceHelper != null
                && DeviceHost.DeviceHelper.Device != null
                && !string.IsNullOrEmpty(DeviceHost.DeviceHelper.Device.USBHWID))
            {
                UsbHwId = DeviceHost.DeviceHelper.Device.USBHWID;
            }

        }
    }
}
