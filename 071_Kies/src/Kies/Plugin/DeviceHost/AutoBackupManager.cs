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

        /// <summary>
        /// Raised when the bundle being backed up finishes, with its result (the auto-backup queue
        /// popup listens).
        /// </summary>
        public event BatchServiceEventHandler AutoSyncCheck_Handler;

        public BatchServiceBundle CurrentBackupService
        {
            get { return _currentBackupService; }
            set
            {
                if (_currentBackupService == value) return;
                if (_currentBackupService != null)
                    _currentBackupService.BatchItemImportExport_Finished -= CurrentBackupServiceFinished;
                _currentBackupService = value;
                if (_currentBackupService != null)
                    _currentBackupService.BatchItemImportExport_Finished += CurrentBackupServiceFinished;
                OnPropertyChanged("CurrentBackupService");
            }
        }

        private void CurrentBackupServiceFinished(BatchServiceResultState resultState, BatchServiceSaveFailReason saveFailReason)
        {
            BatchServiceEventHandler handler = AutoSyncCheck_Handler;
            if (handler != null)
                handler(resultState, saveFailReason);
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
