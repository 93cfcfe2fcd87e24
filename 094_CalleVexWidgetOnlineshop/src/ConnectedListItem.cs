/*
 * Auto-property holder describing one connected device row: name, several integer ids, a checked
 * flag, type, UID, internal and external sub ids, and memory strings, with no logic or validation.
 */
namespace CalleVex.Widget.Onlineshop
{
    internal class ConnectedListItem
    {
        public string DeviceName
        {
            get;
            set;
        }

        public int DeviceID
        {
            get;
            set;
        }

        public int ExternalDeviceID
        {
            get;
            set;
        }

        /// <summary>
        /// Checked is a plain settable flag; the class raises no change notification, so a bound
        /// view will not see updates made from code.
        /// </summary>
        public bool Checked
        {
            get;
            set;
        }

        public string DeviceType
        {
            get;
            set;
        }

        public string DeviceUID
        {
            get;
            set;
        }

        public int DeviceInternalSubID
        {
            get;
            set;
        }

        public int DeviceExternalSubID
        {
            get;
            set;
        }

        public string InternalMem
        {
            get;
            set;
        }

        public string ExternalMem
        {
            get;
            set;
        }
    }
}
