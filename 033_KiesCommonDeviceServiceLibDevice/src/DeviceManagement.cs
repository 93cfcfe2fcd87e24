// The device manager root that owns the core event handler (CoreDeviceManagerHandler._Parent):
// written for the gap in this part, with the members that the handler calls. The flags come from
// the per-device registry key that the device core fills (HKCU\Software\Quavilor\Kies\DeviceDB\<did>).
using System;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    public class DeviceManagement
    {
        private CoreDeviceManagerHandler _deviceManagerCore;

        /// <summary>
        /// USB hardware id tail of the device closed for the firmware update; the handler clears it
        /// when the device comes back in firmware mode.
        /// </summary>
        public string _fusUSBHWID = "";

        public DeviceManagement()
        {
            _deviceManagerCore = new CoreDeviceManagerHandler();
            _deviceManagerCore._Parent = this;
        }

        /// <summary>
        /// Last backslash-separated segment of the device's USBHARDWAREID ("" when there is none).
        /// </summary>
        public string EndOfUSBHWID(int did)
        {
            string composite = CDeviceInfo.GetDBProperty(did, "USBHARDWAREID") ?? "";
            string[] parts = composite.Split('\\');
            return parts[parts.Length - 1];
        }

        public bool IsCompositeDevice(int did)
        {
            return CDeviceInfo.GetDBProperty(did, "IsComposite") == "true";
        }

        public bool IsKookpanMMDA(int did)
        {
            return CDeviceInfo.GetDBProperty(did, "CONNECTIONTYPE") == "UMS_MMDA";
        }

        /// <summary>
        /// A modem connection of a model whose DCA ProgID names the DU (on board mode) module.
        /// </summary>
        public bool IsKookpanModem(int did)
        {
            if (CDeviceInfo.GetDBProperty(did, "CONNECTIONTYPE") != "MODEM")
                return false;
            string dcaProg = new CDeviceInfo(did).GetModelDBProperty("DCAProgID");
            return dcaProg != null && dcaProg.Contains("DU");
        }
    }
}
