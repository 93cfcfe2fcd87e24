/*
 * Mutable record of one device registration: service and device type strings, a name, a UID and
 * three integer ids. All are auto-properties with no validation, so unset values stay null or
 * zero.
 */
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.Onlineshop
{
    public class DeviceRegistryInfo
    {
        public string ServiceTypeValue
        {
            get;
            set;
        }

        public string DeviceTypeValue
        {
            get;
            set;
        }

        public string DeviceName
        {
            get;
            set;
        }

        public string DeviceUID
        {
            get;
            set;
        }

        public int DeviceId
        {
            get;
            set;
        }

        public int ExternalDeviceID
        {
            get;
            set;
        }

        public int DeviceSubID
        {
            get;
            set;
        }
    }
}
