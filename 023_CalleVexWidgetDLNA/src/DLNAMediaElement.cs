/*
 * Holds the data for one device: name, display name, UDN, IP and MAC address strings, and an
 * on/off state. Every property setter raises PropertyChanged, so bound views refresh when a value
 * changes. One constructor turns a native DEVICE_ARG_T record, whose name and UDN arrive as
 * NUL-padded UTF-8 byte arrays, into plain strings. DeviceList is an observable collection of
 * these objects that raises its own change notices as entries are added or removed.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections.ObjectModel;

namespace CalleVex.Widget.DLNA
{
    public class DeviceInformation : INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged with the given property name; when no handler is attached it does
        /// nothing.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        private int id;
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                Notify("ID");
            }
        }
        private String deviceName;
        public String DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                Notify("DeviceName");
            }
        }
        private String _displayName;
        public String DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                Notify("DisplayName");
            }
        }

        private String udn;
        public String UDN
        {
            get { return udn; }
            set
            {
                udn = value;
                Notify("UDN");
            }
        }

        private String ipAddr;
        public String IpAddr
        {
            get { return ipAddr; }
            set
            {
                ipAddr = value;
                Notify("IpAddr");
            }
        }

        private String macAddr;
        public String MacAddr
        {
            get { return macAddr; }
            set
            {
                macAddr = value;
                Notify("MacAddr");
            }
        }

        /// <summary>
        /// The state starts as false until a caller sets it.
        /// </summary>
        private bool deviceState = false;
        public Boolean DeviceState
        {
            get { return deviceState; }
            set
            {
                deviceState = value;
                Notify("DeviceState");
            }
        }

        public DeviceInformation()
        {
            //Do Nothing
        }

        /// <summary>
        /// Only the backing field is written, so no change event fires and DisplayName stays null.
        /// </summary>
        public DeviceInformation(String name)
        {
            deviceName = name;
        }

        /// <summary>
        /// The three fields are written directly and raise no events, but DisplayName goes through
        /// its setter and receives a copy of devName.
        /// </summary>
        public DeviceInformation(String ipAddr, String macAddr, String devName)
        {
            this.ipAddr = ipAddr;
            this.macAddr = macAddr;
            this.deviceName = devName;
            this.DisplayName = deviceName;
        }

        public DeviceInformation(DEVICE_ARG_T device)
        {
            // Splitting on NUL and taking element 0 keeps only the text before the first
            // terminator. For example, bytes for "TV" followed by zero padding decode to
            // "TV\0\0\0", and element 0 is "TV".
            char[] delimiterChars = { '\0' };
            string[] str_array;
            str_array = System.Text.Encoding.UTF8.GetString(device.deviceName).Split(delimiterChars);
            this.DeviceName = str_array[0];

            str_array = System.Text.Encoding.UTF8.GetString(device.UDN).Split(delimiterChars);
            this.UDN = str_array[0];
            // Runs after DeviceName is set, so the display name starts out equal to the decoded
            // device name.
            this.DisplayName = deviceName;
        }
        
        /// <summary>
        /// Returns the device name only, which is null when a constructor left it unset.
        /// </summary>
        public override string ToString()
        {
            return deviceName;
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class DeviceList : ObservableCollection<DeviceInformation>
    {
        
    }

}
