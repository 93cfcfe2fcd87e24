using Kies.MVVM;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Runs the automatic backup: the bundle being backed up now (CurrentBackupService, watched by
    /// the auto-backup queue popup) and the two ways to stop it.
    /// </summary>
    public class AutoBackupManager : ViewModelBase
    {
        private BatchServiceBundle _currentBackupService;

        public BatchServiceBundle CurrentBackupService
        {
            get { return _currentBackupService; }
            set
            {
                if (_currentBackupService == value) return;
                _currentBackupService = value;
                OnPropertyChanged("CurrentBackupService");
            }
        }

        /// <summary>
        /// Stops the whole automatic backup: the running bundle is cancelled as a user cancel and
        /// no bundle stays current.
        /// </summary>
        public void Cancel()
        {
            CancelCurrentAutobackup();
            CurrentBackupService = null;
        }

        /// <summary>
        /// Cancels only the bundle being backed up now.
        /// </summary>
        public void CancelCurrentAutobackup()
        {
            if (_currentBackupService != null)
            {
                _currentBackupService.Cancel(true);
            }
        }
    }
}
