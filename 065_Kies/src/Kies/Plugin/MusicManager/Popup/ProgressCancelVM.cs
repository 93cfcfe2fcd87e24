/*
 * Holds the progress value for a progress popup and raises a change notification on every set, so
 * a bound view can update.
 */
using Kies.MVVM;
using Kies.Plugin.MusicManager.Popup;
using Kies.Locale.Resources;

namespace Kies.Plugin.MusicManager.Popup
{
    class ProgressCancelVM : ViewModelBase
    {
        private int _ProgressValue;
        public int ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }
        public ProgressCancelVM()
        {}
    }

}
