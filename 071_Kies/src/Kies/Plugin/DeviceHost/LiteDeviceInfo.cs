/*
 * Pairs a display name with a device info object for binding. Only DeviceName raises change
 * notifications; replacing InfoLiteDevice does not.
 */
using Kies.Interface.Device;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost
{
    public class LiteDeviceInfo : ViewModelBase
    {
        private string _DeviceName = string.Empty;

        public LiteDeviceInfo(string _DeviceName, IDeviceInfo Info)
        {
            // The parameter hides the field, so the name is set through the property and raises
            // its notification.
            DeviceName = _DeviceName;
            InfoLiteDevice = Info;
        }

        public string DeviceName
        {
            get
            {
                return _DeviceName;
            }
            set
            {
                _DeviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }
 
        public IDeviceInfo InfoLiteDevice { get; set; }

    }

}
