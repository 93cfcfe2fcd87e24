/*
 * Holds the install flag and the text shown by a popup about an unsupported device. The
 * constructor sets the flag, and the five strings start empty and are filled in afterwards. Every
 * setter stores its value and then passes its own property name to OnPropertyChanged, so a bound
 * view can pick up the change.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.MVVM;

namespace Kies.UI.Dialogs.CommonPopup
{
    public class DeviceUnsupportedPopupVM : ViewModelBase
    {
     
        /// <summary>
        /// The constructor overwrites this default right away.
        /// </summary>
        private bool _installWhether = false;
        /// <summary>
        /// Strings start as empty rather than null, so reading one before it is assigned yields
        /// empty text.
        /// </summary>
        private string _NotsupportDeviceString = string.Empty;
        private string _ExitKiesString = string.Empty;
        private string _InstallKiesString = string.Empty;
        private string _ExcuteKiesString = string.Empty;
        private string _HyperlinkString = string.Empty;

        public DeviceUnsupportedPopupVM(bool KiesInstallWhether)
        {
            // Goes through the setter rather than the field, so the change notification also fires
            // during construction.
            this.InstallWhether = KiesInstallWhether;
        }

        public bool InstallWhether
        {
            get
            {
                return _installWhether;
            }
            set
            {
                // There is no equality check, so every assignment raises a notification, even of
                // an unchanged value.
                _installWhether = value;
                OnPropertyChanged("InstallWhether");
            }
        }

        public string NotSupportDeviceString
        {
            get
            {
                return _NotsupportDeviceString;
            }
            set
            {
                _NotsupportDeviceString = value;
                OnPropertyChanged("NotSupportDeviceString");
            }
        }

        public string ExitKiesString
        {
            get
            {
                return _ExitKiesString;
            }
            set
            {
                _ExitKiesString = value;
                OnPropertyChanged("ExitKiesString");
            }
        }

        public string InstallKiesString
        {
            get
            {
                return _InstallKiesString;
            }
            set
            {
                _InstallKiesString = value;
                OnPropertyChanged("InstallKiesString");
            }
        }

        public string ExcuteKiesString
        {
            get
            {
                return _ExcuteKiesString;
            }
            set
            {
                _ExcuteKiesString = value;
                // The name passed must match the property name, spelled ExcuteKiesString here, and
                // must change with it on any rename.
                OnPropertyChanged("ExcuteKiesString");
            }
        }

        public string HyperlinkString
        {
            get
            {
                return _HyperlinkString;
            }
            set
            {
                _HyperlinkString = value;
                OnPropertyChanged("HyperlinkString");
            }
        }
    }
}
