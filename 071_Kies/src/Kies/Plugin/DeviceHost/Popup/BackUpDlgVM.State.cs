using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    // The backup view model's run state that its pieces share.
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

        /// <summary>The tray's backup request (BAT) that started this run; null for a backup asked from the dialog.</summary>
        private KiesTrayBATReq curBATreq;

        /// <summary>The root key (\BnR\) of the last backup's date, beside the backup file's own key (_regRoot).</summary>
        private string _regBnRRoot = @"\BnR\";

        /// <summary>The device's hidden volume that the application data (OSP) is read from.</summary>
        private IDeviceConnectionInfo _deviceConnectionOSP;

        /// <summary>The music playlists of the backup, and the playlist files found while listing ("drive::path").</summary>
        private PlayListManager _playListManager = new PlayListManager();
        private List<string> _listPlaylistFiles = new List<string>();

        /// <summary>Files of a \br\ folder that are not backup files and stay out of the backup.</summary>
        private List<string> excludePaths = new List<string>();

        /// <summary>Files of each list that sit on a hidden volume (one counter a TargetFileListIndex).</summary>
        private int[] _transferHiddenCount = new int[Enum.GetValues(typeof(TargetFileListIndex)).Length - 1];

        /// <summary>The size of each kind's backup (.bk) file, one a BnRIndex.</summary>
        private ulong[] _transferTotalSIze_bk = new ulong[Enum.GetValues(typeof(BnRIndex)).Length];

        /// <summary>The window message that the PIMS export posts its counts with, and the main window that receives it.</summary>
        private uint regmessage;
        private HwndSource _hWndSource;
        private IntPtr mainWndPtr;

        /// <summary>The transfers of the listed files have started (they start once, when the listing ends).</summary>
        private bool _bTransferStarted;

        /// <summary>The dialog's answer: false once the backup is canceled.</summary>
        public bool dialogResult = true;

        /// <summary>The popup that shows this view model (its X button is locked while the backup runs).</summary>
        public IPopupFrameXButton BackupUI { get; set; }

        private string _selctedDrivestr = "";
        /// <summary>The drive chosen for the backup ("D:\"); the backup goes to its Quavilor Kies\Backup folder.</summary>
        public string SelctedDrivestr
        {
            get { return _selctedDrivestr; }
            set { _selctedDrivestr = value; OnPropertyChanged("SelctedDrivestr"); }
        }

        private string _backupFilePath = "";
        /// <summary>The folder the backup file is written to.</summary>
        public string BackupFilePath
        {
            get { return _backupFilePath; }
            set { _backupFilePath = value; OnPropertyChanged("BackupFilePath"); }
        }

        private string _notifyBackupTransfer = "";
        /// <summary>What is being backed up now, shown above the progress bar.</summary>
        public string NotifyBackupTransfer
        {
            get { return _notifyBackupTransfer; }
            set { _notifyBackupTransfer = value; OnPropertyChanged("NotifyBackupTransfer"); }
        }

        private string _discardBackupItemsString = "";
        /// <summary>The names of the kinds dropped from the backup, for the result step.</summary>
        public string DiscardBackupItemsString
        {
            get { return _discardBackupItemsString; }
            set { _discardBackupItemsString = value; OnPropertyChanged("DiscardBackupItemsString"); }
        }

        private bool _isPartialTransferred;
        /// <summary>Only part of the checked kinds went into the backup file.</summary>
        public bool IsPartialTransferred
        {
            get { return _isPartialTransferred; }
            set { _isPartialTransferred = value; OnPropertyChanged("IsPartialTransferred"); }
        }

        private SbuPackaging _sbuPackageState = SbuPackaging.NotStarted;
        /// <summary>How far the backup file's packaging has got.</summary>
        public SbuPackaging SbuPackageState
        {
            get { return _sbuPackageState; }
            set { _sbuPackageState = value; OnPropertyChanged("SbuPackageState"); }
        }

        private string _fileDate = "";
        /// <summary>When the backup file was made, shown in the UI language's date format (the raw text when it does not parse).</summary>
        public string FileDate
        {
            get { return _fileDate; }
            set
            {
                _fileDate = value;
                DateTime time;
                if (DateTime.TryParse(value, out time))
                {
                    _fileDate = time.ToString(Res.Culture);
                }
                OnPropertyChanged("FileDate");
            }
        }

        /// <summary>The backup file's size in bytes.</summary>
        public long FileSize { get; set; }

        private Visibility _visiBilityStep2Prg = Visibility.Collapsed;
        /// <summary>The progress bar of the transfer step shows.</summary>
        public Visibility VisiBilityStep2Prg
        {
            get { return _visiBilityStep2Prg; }
            set { _visiBilityStep2Prg = value; OnPropertyChanged("VisiBilityStep2Prg"); }
        }

        private Visibility _visiBilityStep2PrgCross = Visibility.Collapsed;
        /// <summary>The waiting bar of the transfer step shows (while the backup file is packed).</summary>
        public Visibility VisiBilityStep2PrgCross
        {
            get { return _visiBilityStep2PrgCross; }
            set { _visiBilityStep2PrgCross = value; OnPropertyChanged("VisiBilityStep2PrgCross"); }
        }
    }
}
