/*
 * Holds one entry for the lite-mode device picker, pairing the text shown in the list with the
 * device object that a selection resolves to.
 */
using Kies.Interface.Device;
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    public class LiteDeviceInfo : ViewModelBase
    {
        /// <summary>
        /// Starts empty, so a binding has no null text before the constructor assigns the real
        /// name.
        /// </summary>
        private string _DeviceName = string.Empty;
        public string DeviceName
        {
            set
            {
                _DeviceName = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("DeviceName");
            }
            get
            {
                return _DeviceName;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so replacing the device after
        /// construction does not refresh bindings.
        /// </summary>
        public IDeviceInfo InfoLiteDevice { set; get; }


        public LiteDeviceInfo(string _DeviceName, IDeviceInfo Info)
        {
            // The parameter shadows the backing field, but this assigns through the property, so
            // the change notification fires once here.
            DeviceName = _DeviceName;
           InfoLiteDevice = Info;
        }
    }
}
