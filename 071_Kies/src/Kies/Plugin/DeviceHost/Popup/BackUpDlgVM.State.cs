namespace Kies.Plugin.DeviceHost.Popup
{
    // The backup view model's run state that its pieces share (written from their uses).
    public partial class BackUpDlgVM
    {
        /// <summary>The size of the applications that the device excluded for lack of memory (0 when none).</summary>
        private uint memoryLack;

        /// <summary>Applications whose backup failed, and the retries of the application start.</summary>
        private int _numberOfAppFail;
        private int _applicationStartRetry;

        /// <summary>Files sent over MTP, and the volumes listed.</summary>
        private int _mtpFileCount;
        private int volumeCount;

        /// <summary>The backup is retried once more.</summary>
        private bool _backupRetry;

        /// <summary>A backup was asked for while the application list was still loading; it starts once listing ends.</summary>
        private bool _bBackupRequested;

        /// <summary>The backup is required (it cannot be declined).</summary>
        private bool _isMustBackup;

        /// <summary>The backup was canceled from a popup.</summary>
        private bool _isCanceledByPopup;

        /// <summary>The bookmark category's total size.</summary>
        private ulong _bookmarkTotalSize;

        /// <summary>The device's profile declares S Memo 2 and e-book backup.</summary>
        private bool _bSupportSmemo2;
        private bool _bSupportEbook;

        private bool _cancelEnable = true;
        /// <summary>The Cancel button can be pressed.</summary>
        public bool CancelEnable
        {
            get { return _cancelEnable; }
            set { _cancelEnable = value; OnPropertyChanged("CancelEnable"); }
        }

        private bool _isAppListLoading;
        /// <summary>The application list is being read from the device.</summary>
        public bool IsAppListLoading
        {
            get { return _isAppListLoading; }
            set { _isAppListLoading = value; OnPropertyChanged("IsAppListLoading"); }
        }
    }
}
