/*
 * Backs the restore dialog's ShowLoadingAnimation with a field and raises PropertyChanged only
 * when the value actually changes.
 */
using Kies.Interface.MainUI;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class RestoreDlgVM : ViewModelBase, IShowLoadingAnimation
    {
        private bool _showLoadingAnimation;

        /// <summary>
        /// Whether the restore dialog shows its loading animation (IShowLoadingAnimation).
        /// </summary>
        public bool ShowLoadingAnimation
        {
            get { return _showLoadingAnimation; }
            set
            {
                // Setting the current value again returns here, so bindings get no redundant
                // change notice.
                if (_showLoadingAnimation == value) return;
                _showLoadingAnimation = value;
                OnPropertyChanged("ShowLoadingAnimation");
            }
        }
    }
}
