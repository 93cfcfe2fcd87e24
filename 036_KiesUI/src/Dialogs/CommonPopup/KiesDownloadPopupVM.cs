/*
 * Bindable texts for the download failure popup. Each setter stores the value and then raises the
 * change notification under the property's name.
 */
using Kies.MVVM;

namespace Kies.UI.Dialogs.CommonPopup
{
    /// <summary>
    /// Texts of the popup shown when a download of the program fails.
    /// </summary>
    public class KiesDownloadPopupVM : ViewModelBase
    {
        /// <summary>
        /// Both texts start empty rather than null, so bound text shows blank until set.
        /// </summary>
        private string _ErrorDescriptionString = string.Empty;
        private string _DownloadString = string.Empty;

        public string ErrorDescriptionString
        {
            get
            {
                return _ErrorDescriptionString;
            }
            set
            {
                _ErrorDescriptionString = value;
                // The notification comes after the store, so bound views read the new text.
                OnPropertyChanged("ErrorDescriptionString");
            }
        }

        public string DownloadString
        {
            get
            {
                return _DownloadString;
            }
            set
            {
                _DownloadString = value;
                OnPropertyChanged("DownloadString");
            }
        }
    }
}
