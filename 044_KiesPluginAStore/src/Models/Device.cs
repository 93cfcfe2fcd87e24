/*
 * Describes one phone for device selection: its IDs, name, image, platform, type and test flag,
 * plus its selection state CurrentDeviceStatus. Each of these raises PropertyChanged on set. The
 * parameterless constructor gives empty IDs and name, the NoneOrAll status and a packaged default
 * phone image, and leaves platform, type and test flag null. The other two constructors store what
 * they are given, and the longer one chains to the shorter before setting the three extra fields.
 */
using System.ComponentModel;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Models
{
    public class Device : AStoreModelBase, INotifyPropertyChanged
    {
        private string deviceId;
        public string DeviceID
        {
            get { return deviceId; }
            set { deviceId = value; OnPropertyChanged("DeviceID"); }
        }

        private string deviceGroupId;
        public string DeviceGroupID
        {
            get { return deviceGroupId; }
            set { deviceGroupId = value; OnPropertyChanged("DeviceGroupID"); }
        }

        private string deviceName;
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; OnPropertyChanged("DeviceName"); }
        }

        private string deviceImg;
        public string DeviceImg
        {
            get { return deviceImg; }
            set { deviceImg = value; OnPropertyChanged("DeviceImg"); }
        }

        private SelectedPhoneStatus currentDeviceStatus;
        public SelectedPhoneStatus CurrentDeviceStatus
        {
            get { return currentDeviceStatus; }
            set { currentDeviceStatus = value; OnPropertyChanged("CurrentDeviceStatus"); }
        }

        private string devicePlatform;
        public string DevicePlatform
        {
            get { return devicePlatform; }
            set { devicePlatform = value; OnPropertyChanged("DevicePlatform"); }
        }

        private string deviceType;
        public string DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; OnPropertyChanged("DeviceType"); }
        }

        /// <summary>
        /// Kept as a string; nothing here turns it into a bool.
        /// </summary>
        private string isTestDevice;
        public string IsTestDevice
        {
            get { return isTestDevice; }
            set { isTestDevice = value; OnPropertyChanged("IsTestDevice"); }
        }

        public Device()
        {
            // Setting through the properties raises PropertyChanged here too, but no handler can
            // be attached yet, so the null check in OnPropertyChanged makes each call a no-op.
            DeviceID = string.Empty;
            DeviceGroupID = string.Empty;
            DeviceName = string.Empty;
            CurrentDeviceStatus = SelectedPhoneStatus.NoneOrAll;
            // A WPF pack URI into the AStorePlugin assembly's Images folder, shown until a real
            // image is set.
            DeviceImg = @"pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png";
        }

        /// <summary>
        /// Arguments are stored as given, nulls included; none of the parameterless constructor's
        /// defaults apply.
        /// </summary>
        public Device(SelectedPhoneStatus currentDeviceStatus, string deviceID, string deviceGroupID, string deviceName, string deviceImg)
        {
            CurrentDeviceStatus = currentDeviceStatus;
            DeviceID = deviceID;
            DeviceGroupID = deviceGroupID;
            DeviceName = deviceName;
            DeviceImg = deviceImg;
        }

        public Device(SelectedPhoneStatus currentDeviceStatus, string deviceID, string deviceGroupID, string deviceName, string deviceImg,
            string devicePlatform, string deviceType, string isTestDevice)
            : this(currentDeviceStatus, deviceID, deviceGroupID, deviceName, deviceImg)
        {
            DevicePlatform = devicePlatform;
            DeviceType = deviceType;
            IsTestDevice = isTestDevice;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Subclasses may override this to intercept every notification.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
